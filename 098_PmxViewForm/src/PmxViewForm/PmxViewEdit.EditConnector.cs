/*
 * Implements three groups of behaviour on the editor form, all acting on the shared model view
 * m_pmxDraw. The first stores model snapshots in m_memoryList, mirrors them as text in lstMemory
 * by index, and restores a chosen snapshot with undo buffers recorded before the restore. The
 * second wires one VFrameAxis helper to drawing events, menu items, text boxes and buttons for the
 * virtual axis frame; m_initFlag keeps change handlers quiet while controls are being set in code.
 * The third implements IPEVertexEditConnector, which reads and writes the transform text boxes and
 * runs move, rotate, scale and normal operations. Each of those operations brackets its change
 * with BeginSeq, CreatePreUndoBuffer and SetPreUndoBuffer.
 */
using PEPlugin.Pmd;
using PEPlugin.View;
using PmxEditor;
using PmxLib;
using SDXLib;
using SlimDX;
using System;
using System.Collections.Generic;
using System.Windows.Forms;



#region PmxView_VertexEdit Method

namespace PmxViewForm
{
	internal partial class PmxViewEdit : Form, IPEVertexEditConnector, IPEBaseWindowConnector
	{
		#region Snapshot

		/// <summary>
		/// Unticks the first cell of every row in gridMemoryKind. The row count is read once before
		/// the loop, and any exception is swallowed.
		/// </summary>
		private void btnMemory_CheckClear_Click(object sender, EventArgs e)
		{
			try
			{
                for (int row = gridMemoryKind.Rows.Count, i = 0; i < row; i++)
                {
                    gridMemoryKind.Rows[i].Cells[0].Value = false;
                }
            }
			catch (Exception ex)
			{
				// エラー回避
			}
		}

        /// <summary>
        /// Builds an UpdateAttribute from the checked entries of m_checkedTable, after calling
        /// UpdateCheckedTable(true) first when update is true. An entry with CoAttribute &lt;= 0
        /// adds its root flag to Attr. Otherwise its sub-attribute is ORed into the matching
        /// category field and Attr is left alone. Example: a checked Vertex row with CoAttribute 0
        /// sets Attr |= Vertex, while a checked Bone row with CoAttribute 4 only sets Bone |= 4.
        /// </summary>
        private PmxSnapshot.UpdateAttribute GetUpdateAttribute(bool update = true)
        {
            if (update) UpdateCheckedTable(true);

            PmxSnapshot.UpdateAttribute attr_result = new PmxSnapshot.UpdateAttribute(PmxSnapshot.RootAttribute.None);
            foreach (PmxSnapshotCheckedData chkdat in m_checkedTable)
            {
                if (!chkdat.Checked) continue;
                PmxSnapshot.RootAttribute root = (PmxSnapshot.RootAttribute)chkdat.RootAttribute;

                if (chkdat.CoAttribute <= 0)
                {
                    attr_result.Attr |= root;
                    continue;
                }

                // A positive CoAttribute on any root other than these five adds nothing to the
                // result.
                switch (root)
                {
                    case PmxSnapshot.RootAttribute.Vertex:
                        attr_result.Vertex |= (PmxSnapshot.VertexAttribute)chkdat.CoAttribute;
                        break;
                    case PmxSnapshot.RootAttribute.Material:
                        attr_result.Material |= (PmxSnapshot.MaterialAttribute)chkdat.CoAttribute;
                        break;
                    case PmxSnapshot.RootAttribute.Bone:
                        attr_result.Bone |= (PmxSnapshot.BoneAttribute)chkdat.CoAttribute;
                        break;
                    case PmxSnapshot.RootAttribute.Body:
                        attr_result.Body |= (PmxSnapshot.BodyAttribute)chkdat.CoAttribute;
                        break;
                    case PmxSnapshot.RootAttribute.Joint:
                        attr_result.Joint |= (PmxSnapshot.JointAttribute)chkdat.CoAttribute;
                        break;
                }
            }

            return attr_result;
        }

		/// <summary>
		/// A plain click stores the whole model (RootAttribute.Pmx). Holding Shift builds the
		/// stored categories from the checked table instead.
		/// </summary>
		private void btnStore_Click(object sender, EventArgs e)
		{
			try
			{
                // Shiftキーが押された場合は、任意指定の記憶を実行する
                PmxSnapshot.UpdateAttribute attr = new PmxSnapshot.UpdateAttribute(PmxSnapshot.RootAttribute.Pmx);
                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    attr = GetUpdateAttribute(true);

                    // GetUpdateAttribute leaves Attr untouched for entries that carry
                    // sub-attributes, so those categories are promoted to root flags here. Without
                    // this, a selection made only of sub-attributes would stay None and be
                    // rejected. Only Attr reaches AddPmxSnapshot, so the sub-attribute fields
                    // themselves are not stored.
                    if (attr.IsCoVertex) attr.Attr |= PmxSnapshot.RootAttribute.Vertex;
                    if (attr.IsCoMaterial) attr.Attr |= PmxSnapshot.RootAttribute.Material;
                    if (attr.IsCoBone) attr.Attr |= PmxSnapshot.RootAttribute.Bone;
                    if (attr.IsCoBody) attr.Attr |= PmxSnapshot.RootAttribute.Body;
                    if (attr.IsCoJoint) attr.Attr |= PmxSnapshot.RootAttribute.Joint;

                    // Nothing selected after promotion: warn and store nothing.
                    if (attr.Attr == PmxSnapshot.RootAttribute.None)
                    {
                        MessageBox.Show("保存対象がありません.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                }

                AddPmxSnapshot(m_pmxDraw.Pmx, attr.Attr, txtMemoryDataName.Text);
			}
			catch (Exception ex)
			{
				// エラー回避
			}
		}

		/// <summary>
		/// Builds a PmxSnapshot of the given model for the given root categories, then delegates to
		/// the other overload.
		/// </summary>
		public void AddPmxSnapshot(PmxLib.Pmx pmx, PmxSnapshot.RootAttribute attr, string name) { AddPmxSnapshot(new PmxSnapshot(pmx, attr), name); }

		/// <summary>
		/// Appends the snapshot under the given name and rebuilds the list box from m_memoryList,
		/// so the item indices match the list. When the list box then reports no selection, the
		/// first entry is selected.
		/// </summary>
		public void AddPmxSnapshot(PmxSnapshot snap, string name)
		{
			SnapshotMemoryData mdata = new SnapshotMemoryData(snap, name);
			m_memoryList.Add(mdata);

            UpdateMemoryList();
			if (lstMemory.SelectedIndex < 0) lstMemory.SelectedIndex = 0;
		}

		/// <summary>
		/// Writes the selected snapshot back into the current model. Undo entries are registered
		/// only for the lists the restore actually changed.
		/// </summary>
		private void btnRestore_Click(object sender, EventArgs e)
		{
			try
			{
				int	dIdx = lstMemory.SelectedIndex;
				if (!CP.InRange(m_memoryList, dIdx)) return;

                // Nothing ticked in the table: after a Yes confirmation, restore every category
                // that the snapshot itself holds.
                PmxSnapshot.UpdateAttribute attr = GetUpdateAttribute(true);
                if (attr.IsNone)
                {
                    if (MessageBox.Show("復元先の対象が指定されていません."+Environment.NewLine+ "記憶元の状態で復元しますか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
                    attr.Attr = PmxSnapshot.RootAttribute.Pmx;
                }

				// The undo buffers are captured before UpdateTo runs, so they hold the state
				// before the restore. There is one whole-model buffer and eight per-list buffers
				// in a fixed order: Vertex, Material, Bone, Node, Morph, Body, Joint, SoftBody.
				// The trimming below depends on that order.
				LegacyUndoBuffer undo = m_undoManager.ConvertUndoBuffer(LegacyUndoType.All, -1);
				List<LegacyUndoBuffer> undoL = new List<LegacyUndoBuffer>();
				undoL.Add(m_undoManager.ConvertUndoBuffer(LegacyUndoType.VertexList, -1));
				undoL.Add(m_undoManager.ConvertUndoBuffer(LegacyUndoType.MaterialList, -1));
				undoL.Add(m_undoManager.ConvertUndoBuffer(LegacyUndoType.BoneList, -1));
				undoL.Add(m_undoManager.ConvertUndoBuffer(LegacyUndoType.NodeList, -1));
				undoL.Add(m_undoManager.ConvertUndoBuffer(LegacyUndoType.MorphList, -1));
				undoL.Add(m_undoManager.ConvertUndoBuffer(LegacyUndoType.BodyList, -1));
				undoL.Add(m_undoManager.ConvertUndoBuffer(LegacyUndoType.JointList, -1));
				undoL.Add(m_undoManager.ConvertUndoBuffer(LegacyUndoType.SoftBodyList, -1));

                // indices stays null unless chkMemorySelected is ticked. In that case it carries
                // the selected vertices, bones, bodies and joints, plus the materials whose
                // EnableParts flag is set. Any empty array becomes null.
                PmxSnapshot.Indices indices = null;
                if (chkMemorySelected.Checked)
                {
                    int[] ary = m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex);
                    indices = new PmxSnapshot.Indices();
                    indices.SetVertex((ary.Length == 0 ? null : ary));

                    // Collects the positions of true flags. Example: EnableParts {true, false,
                    // true} gives [0, 2].
                    int len = m_pmxDraw.PmxModel.EnableParts.Length;
                    List<int> enableMat = new List<int>(len);
                    for (int i = 0; i < len; i++)
                    {
                        if (m_pmxDraw.PmxModel.EnableParts[i])
                        {
                            enableMat.Add(i);
                        }
                    }
                    ary = enableMat.ToArray();
                    indices.SetMaterial((ary.Length == 0 ? null : ary));

                    ary = m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone);
                    indices.SetBone((ary.Length == 0 ? null : ary));

                    ary = m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Body);
                    indices.SetBody((ary.Length == 0 ? null : ary));

                    ary = m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Joint);
                    indices.SetJoint((ary.Length == 0 ? null : ary));
                }

				// 戻す
			    var snap = m_memoryList[dIdx].Data;
				// A snapshot entry without data throws here and ends in the failure message below.
				if (snap == null) throw new Exception();
                PmxSnapshot.UpdateCount count = snap.UpdateTo(m_pmxDraw.Pmx, attr, indices);
				// A full update registers the single whole-model buffer captured earlier.
				if (count.All)
				{
					m_undoManager.SetUndo(undo);
					m_pmxDraw.UpdateModel();
					m_pmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.All, true);
				}
				else
				{
					// Walks the categories from last to first. p counts the kept entries at the
					// tail plus one, so RemoveAt(Count - p) always hits the category being
					// checked. Example: only Bone and Vertex changed. SoftBody through Node are
					// removed, leaving [V, M, B] with p = 1. Bone is kept, so p becomes 2.
					// Material is removed at index 3 - 2 = 1, leaving [V, B], and Vertex is kept.
					int	p = 1;
					if (count.SoftBody <= 0)	{ undoL.RemoveAt(undoL.Count - p); }	else { p++; }
					if (count.Joint <= 0)		{ undoL.RemoveAt(undoL.Count - p); }	else { p++; }
					if (count.Body <= 0)		{ undoL.RemoveAt(undoL.Count - p); }	else { p++; }
					if (count.Morph <= 0)		{ undoL.RemoveAt(undoL.Count - p); }	else { p++; }
					if (count.Node <= 0)		{ undoL.RemoveAt(undoL.Count - p); }	else { p++; }
					if (count.Bone <= 0)		{ undoL.RemoveAt(undoL.Count - p); }	else { p++; }
					if (count.Material <= 0)	{ undoL.RemoveAt(undoL.Count - p); }	else { p++; }
					if (count.Vertex <= 0)		{ undoL.RemoveAt(undoL.Count - p); }
					// Registers the remaining per-list buffers as one undo step. If no counts were
					// positive, the user is only told that nothing was restored.
					if (undoL.Count > 0)
					{
						m_undoManager.SetUndo(undoL.ToArray());
						m_pmxDraw.UpdateModel();
						m_pmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.All, true);
					}
                    else
                    {
                        MessageBox.Show("復元対象はありませんでした.", "結果", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
				}
			}
			catch (Exception ex)
			{
				// Any exception, including the null-data case above, is reported as a failed
				// restore.
				MessageBox.Show("復元に失敗しました.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

        /// <summary>
        /// Shows the selected entry's name in the name box, or clears the box when the index is out
        /// of range (for example -1).
        /// </summary>
        private void lstMemory_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				int	dIdx = lstMemory.SelectedIndex;
				if (CP.InRange(m_memoryList, dIdx))
				{
					txtMemoryDataName.Text = m_memoryList[dIdx].Name;
				}
				else
				{
					txtMemoryDataName.Text = "";
				}
			}
			catch (Exception ex)
			{
				// エラー回避
			}
		}

		/// <summary>
		/// Enter renames the selected entry and rewrites only that list box item, not the whole
		/// list. Other keys and an out-of-range selection do nothing.
		/// </summary>
		private void txtMemoryDataName_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.KeyCode != Keys.Return) return;

				int	dIdx = lstMemory.SelectedIndex;
				if (!CP.InRange(m_memoryList, dIdx)) return;

				m_memoryList[dIdx].Name = txtMemoryDataName.Text;
				lstMemory.Items[dIdx] = m_memoryList[dIdx].ToString();
			}
			catch (Exception ex)
			{
				// エラー回避
			}
		}

		/// <summary>
		/// Rebuilds every list box item from m_memoryList in order, using each entry's ToString.
		/// This keeps item i tied to m_memoryList[i] for all index lookups in this region.
		/// </summary>
		private void UpdateMemoryList()
		{
           	lstMemory.Items.Clear();
            lstMemory.BeginUpdate();
			foreach (SnapshotMemoryData m in m_memoryList)
			{
				lstMemory.Items.Add(m.ToString());
			}
            lstMemory.EndUpdate();
		}

		/// <summary>
		/// After a Yes confirmation, removes the selected entry, rebuilds the list box, clears the
		/// name box and forces a garbage collection once the snapshot is dropped.
		/// </summary>
		private void CMenuItem_MemoryRemove_Click(object sender, EventArgs e)
		{
			try
			{
				int	dIdx = lstMemory.SelectedIndex;
				if (CP.InRange(m_memoryList, dIdx))
				{
                    if (MessageBox.Show("選択対象を削除します.よろしいですか?", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

					m_memoryList.RemoveAt(dIdx);
					UpdateMemoryList();
					txtMemoryDataName.Text = "";
					GC.Collect();
				}
			}
			catch (Exception ex)
			{
				// エラー回避
			}
		}

		/// <summary>
		/// Does nothing when the list is empty. Otherwise, after confirmation, clears every stored
		/// snapshot and refreshes the UI the same way as a single removal.
		/// </summary>
		private void CMenuItem_MemoryRemoveAll_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_memoryList.Count <= 0) return;

                if (MessageBox.Show("全ての記憶データを削除します.よろしいですか?", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

				m_memoryList.Clear();
				UpdateMemoryList();
				txtMemoryDataName.Text = "";
				GC.Collect();
			}
			catch (Exception ex)
			{
				// エラー回避
			}
		}

		#endregion

        #region VAxisControl

        // FrameAxis用クラス
        private partial class VFrameAxis
        {
            /// <summary>
            /// Back-reference to the form that owns this axis helper.
            /// </summary>
            public PmxViewEdit Owner;
            public PMXDrawEdit draw;
            /// <summary>
            /// The three axis fields start as the unit X, Y and Z vectors, set in
            /// InitializeVAxisCtrl.
            /// </summary>
            public Vector3 axis_x;
            public Vector3 axis_y;
            public Vector3 axis_z;
        }

        /// <summary>
        /// Creates one VFrameAxis that all the axis controls share. Its handlers are subscribed to
        /// the drawing events, menus, text boxes and buttons. Only after that are the initial
        /// EnableVFrame, VFrameHandleSync and VFrameFromSelected values assigned.
        /// </summary>
        private void InitializeVAxisCtrl()
        {
            VFrameAxis vaxis = new VFrameAxis();
            vaxis.Owner = this;
            vaxis.draw = m_pmxDraw;
            vaxis.draw.UpdatedVFrameAxis += new EventHandler(vaxis.draw_UpdatedVFrameAxis);
            vaxis.draw.EnableVFrameChanged += new EventHandler(vaxis.draw_EnableVFrameChanged);
            vaxis.draw.VFrameHandleSyncChanged += new EventHandler(vaxis.draw_VFrameHandleSyncChanged);
            vaxis.draw.VFrameFromSelectedChanged += new EventHandler(vaxis.draw_VFrameFromSelectedChanged);
            vaxis.draw.VFrameAxisUIModeChanged += new EventHandler(vaxis.draw_VFrameAxisUIModeChanged);
            vaxis.draw.UpdatedVFrameOrg += new EventHandler(vaxis.draw_UpdatedVFrameOrg);
            vaxis.draw.VFrameSelected_Bone_Changed += new EventHandler(vaxis.draw_VFrameSelected_Bone_Changed);

            // BST builds one click handler per bone-axis type. Cmp starts as the checked item.
            MenuItem_VAxis_BoneAxis_Cmp.Click += vaxis.BST(PMXDrawEdit.VFrameSelected_BoneType.Cmp);
            MenuItem_VAxis_BoneAxis_To.Click += vaxis.BST(PMXDrawEdit.VFrameSelected_BoneType.To);
            MenuItem_VAxis_BoneAxis_Parent.Click += vaxis.BST(PMXDrawEdit.VFrameSelected_BoneType.Parent);
            MenuItem_VAxis_BoneAxis_Fix.Click += vaxis.BST(PMXDrawEdit.VFrameSelected_BoneType.Fix);
            MenuItem_VAxis_BoneAxis_Local.Click += vaxis.BST(PMXDrawEdit.VFrameSelected_BoneType.Local);
            MenuItem_VAxis_BoneAxis_Cmp.Checked = true;

            vaxis.axis_x = Vector3.UnitX;
            vaxis.axis_y = Vector3.UnitY;
            vaxis.axis_z = Vector3.UnitZ;
            // Editable pairs the forward and reverse apply methods for one axis. The resulting
            // handler is shared by that axis's three text boxes and by its Evnet_VAxis_SetAxis
            // event.
            KeyEventHandler k1 = vaxis.Editable(vaxis.Apply_VAxisX, vaxis.Apply_VAxisX_Rev);
            KeyEventHandler k2 = vaxis.Editable(vaxis.Apply_VAxisY, vaxis.Apply_VAxisY_Rev);
            KeyEventHandler k3 = vaxis.Editable(vaxis.Apply_VAxisZ, vaxis.Apply_VAxisZ_Rev);
            txtVAxisX_X.KeyDown += k1;
            txtVAxisX_Y.KeyDown += k1;
            txtVAxisX_Z.KeyDown += k1;
            txtVAxisY_X.KeyDown += k2;
            txtVAxisY_Y.KeyDown += k2;
            txtVAxisY_Z.KeyDown += k2;
            txtVAxisZ_X.KeyDown += k3;
            txtVAxisZ_Y.KeyDown += k3;
            txtVAxisZ_Z.KeyDown += k3;
            Evnet_VAxis_SetAxisX += k1;
            Evnet_VAxis_SetAxisY += k2;
            Evnet_VAxis_SetAxisZ += k3;

            KeyEventHandler k4 = new KeyEventHandler(vaxis.Apply_VAxisOrg);
            txtVAxisOrg_X.KeyDown += k4;
            txtVAxisOrg_Y.KeyDown += k4;
            txtVAxisOrg_Z.KeyDown += k4;
            Evnet_VAxis_SetAxisOrg += k4;

            btnVAxis_VCopy_X.Click += vaxis.VCopy(vaxis.VCopy_X);
            btnVAxis_VCopy_Y.Click += vaxis.VCopy(vaxis.VCopy_Y);
            btnVAxis_VCopy_Z.Click += vaxis.VCopy(vaxis.VCopy_Z);
            // Picks the axis button matching the copied vector. A GetNearAxis result of 0, 1 or 2
            // clicks the X, Y or Z button; any other value does nothing.
            btnVAxis_VCopy_Near.Click += delegate
            {
                try
                {
                    // コピー値に最も近い軸へ設定
                    int near = CMath.GetNearAxis(PmxVectorCopy.State.GetValue_Vector3());
                    if (near == 0) btnVAxis_VCopy_X.PerformClick();
                    else if (near == 1) btnVAxis_VCopy_Y.PerformClick();
                    else if (near == 2) btnVAxis_VCopy_Z.PerformClick();
                }
                catch (Exception ex)
                {
                    // エラー回避
                }
            };

            vaxis.EVFrameFromSelectedChange();
            vaxis.EVFrameBoneAxisTypeChange();

            vaxis.draw.EnableVFrame = false;
            vaxis.draw.VFrameHandleSync = true;
            vaxis.draw.VFrameFromSelected = true;

            // m_initFlag makes cmbVAxisVisibleType_SelectedIndexChanged return early while index 0
            // is set here. The finally block resets the flag even if the assignment throws.
            try
            {
                m_initFlag = true;
                cmbVAxisVisibleType.SelectedIndex = 0;
            }
            finally { m_initFlag = false; }

            m_tip.SetToolTip(lblVAxisNormalize, "■軸正規化 [Enter/Shift+Enter 確定対象で変化]" + Environment.NewLine +
                                                " X軸 : XY軸面基準 | Z算出後 Y再計算" + Environment.NewLine +
                                                " Y軸 : YZ軸面基準 | X算出後 Z再計算" + Environment.NewLine +
                                                " Y軸 : ZX軸面基準 | Y算出後 X再計算" + Environment.NewLine +
                                                "※Shift+Enter ->軸参照逆順 | X->XZ軸面基準");
            m_tip.SetToolTip(lblVAxis_VCopy_Shift, "■軸設定時の軸向き計算" + Environment.NewLine +
                                                " X軸 : Y軸=Y方向に固定 / Z軸を算出" + Environment.NewLine +
                                                " Y軸 : Z軸=Z方向に固定 / X軸を算出" + Environment.NewLine +
                                                " Z軸 : X軸=X方向に固定 / Y軸を算出" + Environment.NewLine +
                                                "※Shift+ -> 固定対象軸と算出軸を反転");
        }

        /// <summary>
        /// Skipped while m_initFlag is set; otherwise mirrors the check box into EnableVFrame.
        /// </summary>
        private void chkVAxisEnable_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) return;

                m_pmxDraw.EnableVFrame = chkVAxisEnable.Checked;
            }
            catch (Exception ex)
            {
                // エラー回避
            }
        }

        private void chkVAxisSyncHandle_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) return;

                m_pmxDraw.VFrameHandleSync = chkVAxisSyncHandle.Checked;
            }
            catch (Exception ex)
            {
                // エラー回避
            }
        }

        /// <summary>
        /// CheckedChanged fires for both radio buttons of the pair. The Checked test lets only the
        /// newly checked one act, so this one sets VFrameFromSelected to false and its partner sets
        /// it to true.
        /// </summary>
        private void rdVAxis1_Val_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) return;
                if (!rdVAxis1_Val.Checked) return;

                m_pmxDraw.VFrameFromSelected = false;
            }
            catch (Exception ex)
            {
                // エラー回避
            }
        }

        private void rdVAxis2_Selected_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) return;
                if (!rdVAxis2_Selected.Checked) return;

                m_pmxDraw.VFrameFromSelected = true;
            }
            catch (Exception ex)
            {
                // エラー回避
            }
        }

        /// <summary>
        /// Resets the frame axes and then pushes the update to the view.
        /// </summary>
        private void btnVAxis_Init_Click(object sender, EventArgs e)
        {
            try
            {
                m_pmxDraw.VFrameAxis.Clear();
                m_pmxDraw.UpdateVFrameAxis(true);
            }
            catch (Exception ex)
            {
                // エラー回避
            }
        }

        /// <summary>
        /// A negative index (no selection) is ignored. Otherwise the combo box index is passed
        /// directly as the axis UI mode.
        /// </summary>
        private void cmbVAxisVisibleType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) return;

                int idx = cmbVAxisVisibleType.SelectedIndex;
                if (idx < 0) return;

                m_pmxDraw.SetVFrameAxisUIMode(idx);
            }
            catch (Exception ex)
            {
                // エラー回避
            }
        }

        /// <summary>
        /// Negating Z together with exactly one other axis keeps the frame's handedness, which
        /// amounts to a half turn about the remaining axis. Without Shift the second axis is Y;
        /// with Shift it is X.
        /// </summary>
        private void MenuItem_VAxis_RevZ_Click(object sender, EventArgs e)
        {
            try
            {
                FrameAxis frame = m_pmxDraw.VFrameAxis;
                Vector3 vx = frame.X;
                Vector3 vy = frame.Y;
                Vector3 vz = frame.Z;

                // Z軸と共に反転する軸 : 通常はY軸、Shift押下時はX軸
                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    vz = -vz;
                    vx = -vx;
                }
                else
                {
                    vz = -vz;
                    vy = -vy;
                }

                frame.SetAxis(ref vx, ref vy, ref vz);
                m_pmxDraw.UpdateVFrameAxis(true);
            }
            catch (Exception ex)
            {
                // エラー回避
            }
        }

        /// <summary>
        /// Copies the menu item's checked state into VFrameSelected_LimitX.
        /// </summary>
        private void MenuItem_VAxis_LimitX_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                m_pmxDraw.VFrameSelected_LimitX = MenuItem_VAxis_LimitX.Checked;
            }
            catch (Exception ex)
            {
                // エラー回避
            }
        }

        /// <summary>
        /// Keeps the camera's current distance to its target and moves it onto the frame's negative
        /// Z side, with the frame's Y as the up vector. Example: target at the origin, distance 10
        /// and Z = (0,0,1) put the camera at (0,0,-10).
        /// </summary>
        private void MenuItem_VAxis_SetCameraDir_Click(object sender, EventArgs e)
        {
            try
            {
                PMXDrawEdit pdraw = m_pmxDraw;

                float dist = Vector3.Distance(pdraw.CC.Camera.CameraTarget, pdraw.CC.Camera.CameraPosition);
                pdraw.CC.Camera.CameraPosition = pdraw.CC.Camera.CameraTarget + dist * -pdraw.VFrameAxis.Z;
                pdraw.CC.Camera.CameraUpVector = pdraw.VFrameAxis.Y;
                pdraw.UpdateDraw();
            }
            catch (Exception ex)
            {
                // エラー回避
            }
        }

        /// <summary>
        /// Only a right click with Ctrl held resets the axis origin to zero. Every other click is
        /// ignored.
        /// </summary>
        private void lblVAxisOrg_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right && (Control.ModifierKeys & Keys.Control) == Keys.Control)
                {
                    // 軸原点リセット
                    PMXDrawEdit pdraw = m_pmxDraw;
                    pdraw.VFrameOrg = Vector3.Zero;
                    pdraw.UpdateVFrameOrg(true);
                }
            }
            catch (Exception ex)
            {
                // エラー回避
            }
        }

        #endregion

        #region VertexEdit

        #region PropertyAccesser (IPEVertexEditConnector)
        /// <summary>
        /// Always reports Vertex as the edit object. Assignments are ignored.
        /// </summary>
        VertexEditObject IPEVertexEditConnector.EditObject
		{
			get { return VertexEditObject.Vertex; }
			set { }
		}

		/// <summary>
		/// Reads the offset from its text box. TryParse leaves 0 when the text does not parse, so
		/// bad input yields 0. The setter writes value.ToString().
		/// </summary>
		float IPEVertexEditConnector.MoveOffset
		{
			get
			{
				float moveS = 0.0f;
				float.TryParse(txtSizeMove.Text, out moveS);
				return moveS;
			}
			set
			{
				txtSizeMove.Text = value.ToString();
			}
		}

		float IPEVertexEditConnector.RotateOffset
		{
			get
			{
				float rotateS = 0.0f;
				float.TryParse(txtSizeRotate.Text, out rotateS);
				return rotateS;
			}
			set
			{
				txtSizeRotate.Text = value.ToString();
			}

		}
		
		float IPEVertexEditConnector.ScaleOffset
		{
			get
			{
				float scaleS = 0.0f;
				float.TryParse(txtSizeScale.Text, out scaleS);
				return scaleS;
			}
			set
			{
				txtSizeScale.Text = value.ToString();
			}
		}

		float IPEVertexEditConnector.RotateNormalOffset
		{
			get
			{
				float rotateSN = 0.0f;
				float.TryParse(txtSizeNormal.Text, out rotateSN);
				return rotateSN;
			}
			set
			{
				txtSizeNormal.Text = value.ToString();
			}
		}

		float IPEVertexEditConnector.NormalAxisMoveOffset
		{
			get
			{
				float moveNAx = 0.0f;
				float.TryParse(txtSizeNAxis.Text, out moveNAx);
				return moveNAx;
			}
			set
			{
				txtSizeNAxis.Text = value.ToString();
			}
		}

		/// <summary>
		/// This property and NormalControlXDirection both map to MenuItem_LegacyMode, so setting
		/// either one changes the other as well.
		/// </summary>
		bool IPEVertexEditConnector.ControlYDirection
		{
			get { return MenuItem_LegacyMode.Checked; }
			set { MenuItem_LegacyMode.Checked = value; }
		}

		bool IPEVertexEditConnector.NormalControlXDirection
		{
			get { return MenuItem_LegacyMode.Checked; }
			set { MenuItem_LegacyMode.Checked = value; }
		}

		/// <summary>
		/// True when the rdOrigin_GC radio button is checked.
		/// </summary>
		bool IPEVertexEditConnector.CenterOrigin
		{
			get { return rdOrigin_GC.Checked; }
			set { rdOrigin_GC.Checked = value; }
		}

		bool IPEVertexEditConnector.MirrorMode
		{
			get { return chkMirrorEdit.Checked; }
			set { chkMirrorEdit.Checked = value; }
		}

		/// <summary>
		/// Parses each component on its own, with any unparsable component becoming 0, and returns
		/// a new V3 on each read. The setter writes the three components back to the text boxes.
		/// </summary>
		IPEVector3 IPEVertexEditConnector.MoveValue
		{
			get
			{
				float f1 = 0.0f;
				float.TryParse(txtIMoveX.Text, out f1);
				float f2 = 0.0f;
				float.TryParse(txtIMoveY.Text, out f2);
				float f3 = 0.0f;
				float.TryParse(txtIMoveZ.Text, out f3);

				return new PEPlugin.SDX.V3(f1, f2, f3);
			}
			set
			{
				txtIMoveX.Text = value.X.ToString();
				txtIMoveY.Text = value.Y.ToString();
				txtIMoveZ.Text = value.Z.ToString();
			}
		}

		IPEVector3 IPEVertexEditConnector.RotateValue
		{
			get
			{
				float f1 = 0.0f;
				float.TryParse(txtIRotateX.Text, out f1);
				float f2 = 0.0f;
				float.TryParse(txtIRotateY.Text, out f2);
				float f3 = 0.0f;
				float.TryParse(txtIRotateZ.Text, out f3);

				return new PEPlugin.SDX.V3(f1, f2, f3);
			}
			set
			{
				txtIRotateX.Text = value.X.ToString();
				txtIRotateY.Text = value.Y.ToString();
				txtIRotateZ.Text = value.Z.ToString();
			}
		}

		IPEVector3 IPEVertexEditConnector.ScaleValue
		{
			get
			{
				float f1 = 0.0f;
				float.TryParse(txtIScaleX.Text, out f1);
				float f2 = 0.0f;
				float.TryParse(txtIScaleY.Text, out f2);
				float f3 = 0.0f;
				float.TryParse(txtIScaleZ.Text, out f3);

				return new PEPlugin.SDX.V3(f1, f2, f3);
			}
			set
			{
				txtIScaleX.Text = value.X.ToString();
				txtIScaleY.Text = value.Y.ToString();
				txtIScaleZ.Text = value.Z.ToString();
			}
		}

		IPEVector3 IPEVertexEditConnector.CenterValue
		{
			get
			{
				float f1 = 0.0f;
				float.TryParse(txtIOriginX.Text, out f1);
				float f2 = 0.0f;
				float.TryParse(txtIOriginY.Text, out f2);
				float f3 = 0.0f;
				float.TryParse(txtIOriginZ.Text, out f3);

				return new PEPlugin.SDX.V3(f1, f2, f3);
			}
			set
			{
				txtIOriginX.Text = value.X.ToString();
				txtIOriginY.Text = value.Y.ToString();
				txtIOriginZ.Text = value.Z.ToString();
			}
		}

		/// <summary>
		/// The parameterless operations run the matching button handler, which uses the values
		/// currently in the form. The overloads take explicit values instead.
		/// </summary>
		void IPEVertexEditConnector.Move() { btnIMove_Click(this, EventArgs.Empty); }

		/// <summary>
		/// Starts a sequence and records the undo state before the translation. SetPreUndoBuffer
		/// afterwards registers the change. No origin is set for a move.
		/// </summary>
		void IPEVertexEditConnector.Move(IPEVector3 val)
		{
			this.m_pmxDraw.BeginSeq();
			this.m_pmxDraw.CreatePreUndoBuffer();
			Vector3 v3 = new Vector3(val.X, val.Y, val.Z);
			this.m_pmxDraw.SeqTranslatePosition(ref v3, true);
            this.m_pmxDraw.SetPreUndoBuffer();
        }

        void IPEVertexEditConnector.Rotate() { btnIRotate_Click(this, EventArgs.Empty); }

		/// <summary>
		/// Input angles are in degrees. Y feeds yaw, X feeds pitch and Z feeds roll. The origin
		/// from GetIOringin is set after BeginSeq and before the rotation.
		/// </summary>
		void IPEVertexEditConnector.Rotate(IPEVector3 rot)
		{
			var rotm = Matrix.RotationYawPitchRoll(Geometry.DegreeToRadian(rot.Y),
												   Geometry.DegreeToRadian(rot.X),
												   Geometry.DegreeToRadian(rot.Z));
			Vector3 offset = GetIOringin();

			this.m_pmxDraw.BeginSeq();
			this.m_pmxDraw.SequenceOrigin.SetOrigin(ref offset);
			this.m_pmxDraw.CreatePreUndoBuffer();
			this.m_pmxDraw.SeqRotatePosition(ref rotm, true);
            this.m_pmxDraw.SetPreUndoBuffer();
        }

        void IPEVertexEditConnector.Scaling() { btnIScale_Click(this, EventArgs.Empty); }

		/// <summary>
		/// Scales each axis by the matching component, about the same origin the rotation uses.
		/// </summary>
		void IPEVertexEditConnector.Scaling(IPEVector3 val)
		{
			var scale = Matrix.Scaling(val.X, val.Y, val.Z);
			Vector3 offset = GetIOringin();

			this.m_pmxDraw.BeginSeq();
			this.m_pmxDraw.SequenceOrigin.SetOrigin(ref offset);
			this.m_pmxDraw.CreatePreUndoBuffer();
			this.m_pmxDraw.SeqScalingPosition(ref scale, true);
            this.m_pmxDraw.SetPreUndoBuffer();
        }

		/// <summary>
		/// Read and written like the other vector properties, using the txtINormal boxes.
		/// </summary>
		IPEVector3 IPEVertexEditConnector.RotateNormalValue
		{
			get
			{
				float f1 = 0.0f;
				float.TryParse(txtINormalX.Text, out f1);
				float f2 = 0.0f;
				float.TryParse(txtINormalY.Text, out f2);
				float f3 = 0.0f;
				float.TryParse(txtINormalZ.Text, out f3);

				return new PEPlugin.SDX.V3(f1, f2, f3);
			}
			set
			{
				txtINormalX.Text = value.X.ToString();
				txtINormalY.Text = value.Y.ToString();
				txtINormalZ.Text = value.Z.ToString();
			}
		}

		void IPEVertexEditConnector.RotateNormal() { btnINormal_Click(this, EventArgs.Empty); }

		/// <summary>
		/// Same angle mapping as Rotate, but applied to normals and with no origin set.
		/// </summary>
		void IPEVertexEditConnector.RotateNormal(IPEVector3 rot)
		{
			var rotm = Matrix.RotationYawPitchRoll(Geometry.DegreeToRadian(rot.Y),
												   Geometry.DegreeToRadian(rot.X),
												   Geometry.DegreeToRadian(rot.Z));

			this.m_pmxDraw.BeginSeq();
			this.m_pmxDraw.CreatePreUndoBuffer();
			this.m_pmxDraw.SeqRotateNormal(ref rotm, true);
            this.m_pmxDraw.SetPreUndoBuffer();
        }

        /// <summary>
        /// A single float parsed from txtINAxisV, which gives 0 when the text does not parse.
        /// </summary>
        float IPEVertexEditConnector.MoveNormalAxisValue
		{
			get
			{
				float f = 0.0f;
				float.TryParse(txtINAxisV.Text, out f);
				return f;
			}
			set
			{
				txtINAxisV.Text = value.ToString();
			}
		}

		void IPEVertexEditConnector.MoveNormalAxis() { btnINAxis_Click(this, EventArgs.Empty); }

		/// <summary>
		/// Moves the selection along its normal axis by val, inside the same undo bracket as the
		/// other operations.
		/// </summary>
		void IPEVertexEditConnector.MoveNormalAxis(float val)
		{
			this.m_pmxDraw.BeginSeq();
			this.m_pmxDraw.CreatePreUndoBuffer();
			this.m_pmxDraw.SeqMoveNAxis(val, false, true);
            this.m_pmxDraw.SetPreUndoBuffer();
        }

        /// <summary>
        /// Returns the vertex index array stored in memory slot num.
        /// </summary>
        int[] IPEVertexEditConnector.GetVertexMemory(int num) { return m_memory[num].Vertex; }

		/// <summary>
		/// Ignores slots outside m_memory. A null indices value is stored as an empty array and
		/// disables both of that slot's buttons. Any non-null array enables them, even an empty
		/// one.
		/// </summary>
		void IPEVertexEditConnector.SetVertexMemory(int num, int[] indices)
		{
			if (num < 0 || m_memory.Length <= num) return;

			bool	flg = true;
			if (indices == null)
			{
				flg = false;
				indices = new int[0];
			}
			m_memory[num].SetVertex(indices);
			SetButtonViewEnable(m_btnMS[num], flg);
			m_btnMR[num].Enabled = flg;
		}
		#endregion

		#endregion
	}
}

#endregion
