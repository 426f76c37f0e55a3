/*
 * Numeric-input handlers for a model-editing form: they read values typed into text boxes, adjust
 * them by the Ctrl and Shift keys, and apply scaling, normal rotation, normal-axis moves and UV
 * edits to the current selection through m_pmxDraw. Most edits follow the same order: BeginSeq,
 * CreatePreUndoBuffer, the Seq operation, then SetPreUndoBuffer. Mirror-editing toggles build the
 * mirror index when it is first needed and keep the mirror-edit checkbox in step with the fix
 * checkbox. The memory-tab region builds a checked table of snapshot attributes, shows it in a
 * grid and links each parent row to its child rows. Checking a parent row locks its child rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PmxEditor;
using PmxLib;
using SlimDX;


namespace PmxViewForm
{
	internal partial class PmxViewEdit : Form, PEPlugin.View.IPEVertexEditConnector, PEPlugin.View.IPEBaseWindowConnector
	{
		private void btnIScale_Click(object sender, EventArgs e)
		{
			try {
				// 変化率を読み取り
				Vector3 v = new Vector3(1, 1, 1);
				float.TryParse(txtIScaleX.Text, out v.X);
				float.TryParse(txtIScaleY.Text, out v.Y);
				float.TryParse(txtIScaleZ.Text, out v.Z);

				// Reading exactly 1 on all three axes would change nothing, so the click returns
				// before any undo step is recorded.
				if(v.X == 1 && v.Y == 1 && v.Z == 1) return;
				if((Control.ModifierKeys & Keys.Control) == Keys.Control) {
					v.X = CE.NearScaleOne(v.X, 0.1f);
					v.Y = CE.NearScaleOne(v.Y, 0.1f);
					v.Z = CE.NearScaleOne(v.Z, 0.1f);
				}
				// With Shift the reciprocal of each axis is used, so typing 2 shrinks that axis to
				// 0.5; a zero axis is skipped to avoid dividing by zero.
				if((Control.ModifierKeys & Keys.Shift) == Keys.Shift) {
					if(v.X != 0) v.X = 1 / v.X;
					if(v.Y != 0) v.Y = 1 / v.Y;
					if(v.Z != 0) v.Z = 1 / v.Z;
				}

				Matrix sMat = Matrix.Scaling(v.X, v.Y, v.Z);
				Matrix offMat = sMat;

				// 基準位置
				Vector3 orgPos = GetIOringin();
				// When the vertex frame is on, the scale is placed between the inverse frame
				// rotation and the rotation itself, so the scaling axes follow that rotation
				// instead of the world axes.
				if(m_pmxDraw.EnableVFrame) {
					// 頂点フレーム有効時はその逆行列を掛ける
					Matrix fMat;
					m_pmxDraw.VFrameAxis.GetFrameRotation(out fMat);
					Matrix fInv = Matrix.Invert(fMat);
					offMat = fInv * offMat * fMat;
				}

				// The origin is set after BeginSeq, and the pre-undo buffer is taken before the
				// scaling, so the saved state is the unscaled one.
				m_pmxDraw.BeginSeq();
				m_pmxDraw.SequenceOrigin.SetOrigin(ref orgPos);
				m_pmxDraw.CreatePreUndoBuffer();
				m_pmxDraw.SeqScalingPosition(ref offMat, true);
				m_pmxDraw.SetPreUndoBuffer();
			}
			catch(Exception) {
			}
		}
		/// <summary>
		/// Writes the three origin values with two decimals, for example 1.234 becomes "1.23". The
		/// text follows the current culture's decimal separator.
		/// </summary>
		private void SetIOriginText(Vector3 origin)
		{
			try {
				string fmt = "0.00";
				txtIOriginX.Text = origin.X.ToString(fmt);
				txtIOriginY.Text = origin.Y.ToString(fmt);
				txtIOriginZ.Text = origin.Z.ToString(fmt);
			}
			catch(Exception) {
			}
		}
		private void btnIOrigin0_Click(object sender, EventArgs e)
		{
			try {
				m_pmxDraw.BeginSeq();
				SetIOriginText(new Vector3(0, 0, 0));
			}
			catch(Exception) {
			}
		}
		/// <summary>
		/// BeginSeq runs before the selection centre is read, so the centre comes from the sequence
		/// state that BeginSeq prepares.
		/// </summary>
		private void btnIOrigin1_G1_Click(object sender, EventArgs e)
		{
			try {
				m_pmxDraw.BeginSeq();
				SetIOriginText(m_pmxDraw.GetSeqSelectedCenter_Gravity());
			}
			catch(Exception) {
			}
		}
		private void btnIOrigin2_G2_Click(object sender, EventArgs e)
		{
			try {
				m_pmxDraw.BeginSeq();
				SetIOriginText(m_pmxDraw.GetSeqSelectedCenter());
			}
			catch(Exception) {
			}
		}
		/// <summary>
		/// A plain left click runs the button's Click handler; only a right press held with Ctrl
		/// resets the move input texts.
		/// </summary>
		private void btnIMove_MouseDown(object sender, MouseEventArgs e)
		{
			try {
				if(e.Button == MouseButtons.Right && (Control.ModifierKeys & Keys.Control) == Keys.Control)
					InitializeValueText_Move();
			}
			catch(Exception) {
			}
		}
		private void btnIRotate_MouseDown(object sender, MouseEventArgs e)
		{
			try {
				if(e.Button == MouseButtons.Right && (Control.ModifierKeys & Keys.Control) == Keys.Control)
					InitializeValueText_Rotate();
			}
			catch(Exception) {
			}
		}
		private void btnIScale_MouseDown(object sender, MouseEventArgs e)
		{
			try {
				if(e.Button == MouseButtons.Right && (Control.ModifierKeys & Keys.Control) == Keys.Control)
					InitializeValueText_Scale();
			}
			catch(Exception) {
			}
		}
		private void btnINormal_Click(object sender, EventArgs e)
		{
			try {
				// An axis that fails to parse stays at zero and adds no rotation; each axis that
				// parses is passed through Q.D2R before use.
				Vector3 val = Vector3.Zero;
				if(float.TryParse(txtINormalX.Text, out val.X)) val.X = PEPlugin.SDX.Q.D2R(val.X);
				if(float.TryParse(txtINormalY.Text, out val.Y)) val.Y = PEPlugin.SDX.Q.D2R(val.Y);
				if(float.TryParse(txtINormalZ.Text, out val.Z)) val.Z = PEPlugin.SDX.Q.D2R(val.Z);
				// All-zero input means no rotation, so the undo buffer is not touched.
				if(val.X == 0 && val.Y == 0 && val.Z == 0) return;
				CE.OffsetValue_KeyState(ref val, 1, 0.1f, 1);
				// SlimDX takes yaw, pitch and roll in that order, so the Y text becomes the yaw
				// about Y, X the pitch and Z the roll.
				Matrix rot = Matrix.RotationYawPitchRoll(val.Y, val.X, val.Z);
				// With Shift the inverted matrix is used, which turns the normals back by the same
				// angles.
				if((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
					rot.Invert();
				m_pmxDraw.BeginSeq();
				m_pmxDraw.CreatePreUndoBuffer();
				m_pmxDraw.SeqRotateNormal(ref rot, true);
				m_pmxDraw.SetPreUndoBuffer();
			}
			catch(Exception) {
			}
		}
		private void btnINormal_MouseDown(object sender, MouseEventArgs e)
		{
			try {
				if(e.Button == MouseButtons.Right && (Control.ModifierKeys & Keys.Control) == Keys.Control)
					InitializeValueText_Normal();
			}
			catch(Exception) {
			}
		}
		private void btnINAxis_Click(object sender, EventArgs e)
		{
			try {
				float offset = 0;
				float.TryParse(txtINAxisV.Text, out offset);
				if(offset == 0.0f) return;
				// Ctrl 0.1倍 shift 10倍
				Vector3 mvv = new Vector3(offset, 1, 1);
				CE.OffsetValue_KeyState(ref mvv, -1, 0.1f, 10);
				offset = mvv.X;
				// The checkbox state is kept in m_fixNAxis and passed to SeqMoveNAxis; SetFixNAxis
				// runs first whenever it is checked.
				m_fixNAxis = chkFixINAxis.Checked;
				if(m_fixNAxis) {
					SetFixNAxis();
				}

				m_pmxDraw.BeginSeq();
				m_pmxDraw.CreatePreUndoBuffer();
				m_pmxDraw.SeqMoveNAxis(offset, m_fixNAxis, true);
				m_pmxDraw.SetPreUndoBuffer();
			}
			catch(Exception) {
			}
		}
		private void btnINAxis_MouseDown(object sender, MouseEventArgs e)
		{
			try {
				if(e.Button == MouseButtons.Right && (Control.ModifierKeys & Keys.Control) == Keys.Control) {
					InitializeValueText_NAxis();
				}
			}
			catch(Exception) {
			}
		}
		private void MenuItem_MirrorInit_Click(object sender, EventArgs e)
		{
			try {
				if(MessageBox.Show("現在の形状で頂点間の鏡像関係を初期化します.よろしいですか？",
					"確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
					!= DialogResult.Yes) return;
				// Rebuilds the mirror pairing from the model's current shape, and only after the
				// user answers Yes.
				m_pmxDraw.MirrorIndex.Create(m_pmxDraw.Pmx);
			}
			catch(Exception) {
			}
		}
		private void MenuItem_MirrorRange_Click(object sender, EventArgs e)
		{
			try {
				bool rfresh = false;
				using(InputDialog input = new InputDialog()) {
					// The range is changed only when the dialog returns OK and the parsed value
					// differs from the old one; only then is a rebuild of the index offered.
					float org = m_pmxDraw.MirrorIndex.MirrorRange;
					float old = org;
					input.TextString = org.ToString();
					input.Text = "鏡像判定距離";
					if(input.ShowDialog(this) == DialogResult.OK) {
						float.TryParse(input.TextString, out org);
						if(org != old) {
							m_pmxDraw.MirrorIndex.MirrorRange = org;
							rfresh = true;
						}
					}
				}
				if(rfresh &&
					MessageBox.Show("引き続き 鏡像関係の初期化を行います.よろしいですか？(領域判定では不要です)",
					"確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
					== DialogResult.Yes) {
					m_pmxDraw.MirrorIndex.Create(m_pmxDraw.Pmx);
				}
			}
			catch(Exception) {
			}
		}
		private void MenuItem_FixMirrorVisible_Click(object sender, EventArgs e)
		{
			try {
				// Flips the visible-only setting, mirrors it in the menu check and then reapplies
				// the fix or release through UpdateMirrorFix.
				m_pmxDraw.RegionMirrorOnlyVisible = !m_pmxDraw.RegionMirrorOnlyVisible;
				MenuItem_FixMirrorVisible.Checked = m_pmxDraw.RegionMirrorOnlyVisible;
				UpdateMirrorFix();
			}
			catch(Exception) {
			}
		}
		private void MenuItem_MirrorRegion_CheckedChanged(object sender, EventArgs e)
		{
			try {
				// The slow-operation warning appears only the first time region mode is turned on,
				// because m_mirrorWarningFlag then stays set for this form.
				if(MenuItem_MirrorRegion.Checked && !m_mirrorWarningFlag) {
					MessageBox.Show("鏡像対象の領域判定を操作直前に実行します.\r\nオブジェクト数によっては非常に時間がかかります. ご注意ください.",
						"警告", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					m_mirrorWarningFlag = true;
				}
				m_pmxDraw.RegionMirrorMode = MenuItem_MirrorRegion.Checked;
			}
			catch(Exception) {
			}
		}
		private void chkMirrorEdit_CheckedChanged(object sender, EventArgs e)
		{
			try {
				// The mirror index is built lazily, the first time mirror editing is switched on
				// without one.
				if(chkMirrorEdit.Checked && !m_pmxDraw.MirrorIndex.Created) {
					m_pmxDraw.MirrorIndex.Create(m_pmxDraw.Pmx);
				}
				m_pmxDraw.EnableMirrorSequence = chkMirrorEdit.Checked;
			}
			catch(Exception) {
			}
		}
		/// <summary>
		/// Has no try block of its own; both callers catch its exceptions. Setting
		/// chkMirrorEdit.Checked here raises chkMirrorEdit_CheckedChanged, which may build the
		/// mirror index.
		/// </summary>
		private void UpdateMirrorFix()
		{
			if(chkMirrorFix.Checked == true) {
				// When fixing, mirror editing is turned on before FixRegionMirror runs; when
				// releasing, the release comes first and mirror editing is turned off after it.
				// Both happen only while MenuItem_FixMirrorModeSet is checked.
				if(MenuItem_FixMirrorModeSet.Checked && !this.chkMirrorEdit.Checked) chkMirrorEdit.Checked = true;
				m_pmxDraw.FixRegionMirror();
			}
			else {
				m_pmxDraw.ReleaseRegionMirror();
				if(MenuItem_FixMirrorModeSet.Checked && this.chkMirrorEdit.Checked) chkMirrorEdit.Checked = false;
			}
		}
		private void chkMirrorFix_CheckedChanged(object sender, EventArgs e)
		{
			try {
				UpdateMirrorFix();
			}
			catch(Exception) {
			}
		}

		private void MenuItem_UVEditLoop_Click(object sender, EventArgs e)
		{
			try {
				// Only the check mark is flipped here; nothing else in this code reads it.
				MenuItem_UVEditLoop.Checked = !MenuItem_UVEditLoop.Checked;
			}
			catch(Exception) {
			}
		}

		private void MenuItem_UVRangeExpand_Click(object sender, EventArgs e)
		{
			try {
				MenuItem_UVRangeExpand.Checked = !MenuItem_UVRangeExpand.Checked;
			}
			catch(Exception) {
			}
		}
		private void MenuItem_UV_AutoOrg_CheckedChanged(object sender, EventArgs e)
		{
			try {
				// An automatic origin turns off the manual origin boxes, and a manual origin turns
				// them back on.
				bool fg = !MenuItem_UV_AutoOrg.Checked;
				txtUV_OrgU.Enabled = fg;
				txtUV_OrgV.Enabled = fg;
			}
			catch(Exception) {
			}
		}
		private void cmbUV_Kind_SelectedIndexChanged(object sender, EventArgs e)
		{
			try {
				int ix = cmbUV_Kind.SelectedIndex;
				// SelectedIndex is -1 when nothing is selected, so it is clamped to 0 before the
				// cast to UVObjectType.
				ix = Math.Max(0, ix);
				m_pmxDraw.UVAObject = (PMXDrawEdit.UVObjectType)ix;
			}
			catch(Exception) {
			}
		}
		private void cmbUV_SetType_SelectedIndexChanged(object sender, EventArgs e)
		{
			try {
				InitailzeUVSetValue(cmbUV_SetType.SelectedIndex);
			}
			catch(Exception) {
			}
		}
		/// <summary>
		/// Resets the UV input texts for set type t: type 2 starts at 1.00 so scaling is neutral,
		/// and the other types start at 0.00. Type 1 disables the V box because rotation reads only
		/// U. Type 4 returns before anything changes, so its texts and V box stay as they were.
		/// </summary>
		private void InitailzeUVSetValue(int t)
		{
			float x = 0.0f;
			if(t == 2) x = 1.0f;
			else if(t == 4) return;	// 個定義動作
			if(t == 1) txtUV_V.Enabled = false;
			else txtUV_V.Enabled = true;
			txtUV_U.Text = x.ToString("0.00");
			txtUV_V.Text = x.ToString("0.00");
		}
		private void btnUV_Set_Click(object sender, EventArgs e)
		{
			try {
				// 移動量を読み取り
				int ix = cmbUV_SetType.SelectedIndex;
				// No selected set type means no operation and no undo step.
				if(ix < 0) return;
				SetUV_ValueInput(ix);
			}
			catch(Exception) { }
		}
		/// <summary>
		/// The undo buffer is taken before SetUVOrg and before the switch, so every case is undone
		/// as one step. An index outside 0 to 3 changes nothing, but its undo calls still run.
		/// </summary>
		private void SetUV_ValueInput(int ix)
		{
			float fx = 0, fy = 0;
			float.TryParse(txtUV_U.Text, out fx);
			float.TryParse(txtUV_V.Text, out fy);
			// 相対移動(正確には絶対変化量)
			m_pmxDraw.BeginSeq();
			m_pmxDraw.CreatePreUndoBuffer();
			SetUVOrg();
			Vector3 v = new Vector3(fx, fy, 0);
			switch(ix) {
				case 0:
					CE.OffsetValue_KeyState(ref v, -1, 0.1f, 10);
					m_pmxDraw.SeqMoveUV(new Vector2(v.X, v.Y), true);
					break;
				case 1:
					CE.OffsetValue_KeyState(ref v, -1, 0.1f, 10);
					// The U value is read as degrees and turned into radians here, so 90 becomes
					// about 1.5708, and the rotation is made around m_uvOrg.
					float rot = (float)(v.X * Math.PI / 180);
					m_pmxDraw.SeqRotateUV(rot, m_uvOrg, true);
					break;
				case 2:
					if((Control.ModifierKeys & Keys.Control) == Keys.Control) {
						v.X = CE.NearScaleOne(v.X, 0.1f);
						v.Y = CE.NearScaleOne(v.Y, 0.1f);
					}
					// Shift turns each factor into its reciprocal, so 4 becomes 0.25; zero factors
					// are left as they are.
					if((Control.ModifierKeys & Keys.Shift) == Keys.Shift) {
						if(v.X != 0) v.X = 1 / v.X;
						if(v.Y != 0) v.Y = 1 / v.Y;
					}
					m_pmxDraw.SeqScalingUV(new Vector2(v.X, v.Y), m_uvOrg, true);
					break;
				case 3:		// 頂点
					// Absolute set: the raw parsed U and V are written to every selected vertex
					// with no key-state adjustment.
					this.SetUV(fx, fy);
					break;
			}
			m_pmxDraw.SetPreUndoBuffer();
		}
		/// <summary>
		/// 選択状態のUVを一斉に同値に
		/// </summary>
		private void SetUV(float u, float v)
		{
			// Each selected vertex gets the same UV; the model update is raised once after the
			// loop, not once per vertex.
			int[] idxs = m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
			foreach(int ix in idxs) {
				m_pmxDraw.SetCurUV(ix, new Vector2(u, v));
			}
			m_pmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Vertex = true });
		}
		private void btnUV_Set_MouseDown(object sender, MouseEventArgs e)
		{
			try {
				if(e.Button == MouseButtons.Right) {
					int ix = cmbUV_SetType.SelectedIndex;
					// A right press with Ctrl resets the texts for the current set type; with
					// nothing selected the index is -1, which gives 0.00 in both boxes.
					if((Control.ModifierKeys & Keys.Control) == Keys.Control) {
						InitailzeUVSetValue(ix);
					}
				}
			}
			catch(Exception) { }
		}
		private void ReverseUV(bool revU, bool revV)
		{
			// With no selected vertices it returns before an undo entry is made.
			if(m_pmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Vertex) <= 0) return;
			int[] ixs = m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
			// This path records undo through m_undoManager with a vertex buffer taken before any
			// UV changes, instead of the pre-undo buffer calls used elsewhere.
			m_undoManager.SetUndo(m_undoManager.CreateVertexsBuffer(ixs, false));
			SetUVOrg();
			for(int i = 0; i < ixs.Length; i++) {
				int ix = ixs[i];
				Vector2 v = m_pmxDraw.GetCurUV(ix);
				float u = v.X, w = v.Y;
				// Reflects about the UV origin: u becomes 2·org − u, so with an origin U of 0.5 a
				// value of 0.2 becomes 0.8.
				if(revU) u = -(u - m_uvOrg.X) + m_uvOrg.X;
				if(revV) w = -(w - m_uvOrg.Y) + m_uvOrg.Y;
				m_pmxDraw.SetCurUV(ix, new Vector2(u, w));
			}
			m_pmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Vertex = true });
		}
		private void MenuItem_UVReverse_UV_Click(object sender, EventArgs e)
		{
			try {
				ReverseUV(true, true);
			}
			catch(Exception) { }
		}
		private void MenuItem_UVReverse_U_Click(object sender, EventArgs e)
		{
			try {
				ReverseUV(true, false);
			}
			catch(Exception) { }
		}
		private void MenuItem_UVReverse_V_Click(object sender, EventArgs e)
		{
			try {
				ReverseUV(false, true);
			}
			catch(Exception) { }
		}
		#region メモリタブ
		/// <summary>
		/// Builds the ordered list of snapshot attributes that becomes the memory grid. Each root
		/// has a parent entry whose CoAttribute is VertexAttribute.None cast to int, followed by
		/// that root's sub-attributes. Morph, DispFrame and SoftBody have no child entries. The
		/// list order becomes the grid row order. 51 is only the initial capacity.
		/// </summary>
		private void InitializeCheckedTable()
		{
			List<PmxSnapshotCheckedData> data = new List<PmxSnapshotCheckedData>(51);
			
			data.Add(new PmxSnapshotCheckedData() {
				RootAttribute = (int)PmxSnapshot.RootAttribute.Pmx,
				CoAttribute = (int)PmxSnapshot.VertexAttribute.None
			});
			data.Add(new PmxSnapshotCheckedData() {
				RootAttribute = (int)PmxSnapshot.RootAttribute.Vertex,
				CoAttribute = (int)PmxSnapshot.VertexAttribute.None
			});
			foreach(var attr in PmxSnapshot.EnumAttribute<PmxSnapshot.VertexAttribute>(PmxSnapshot.VertexAttribute.None)) {
				data.Add(new PmxSnapshotCheckedData() {
					RootAttribute = (int)PmxSnapshot.RootAttribute.Vertex,
					CoAttribute = (int)attr
				});
			}
			data.Add(new PmxSnapshotCheckedData() {
				RootAttribute = (int)PmxSnapshot.RootAttribute.Material,
				CoAttribute = (int)PmxSnapshot.VertexAttribute.None
			});
			foreach(var attr in PmxSnapshot.EnumAttribute<PmxSnapshot.MaterialAttribute>(PmxSnapshot.MaterialAttribute.None)) {
				data.Add(new PmxSnapshotCheckedData() {
					RootAttribute = (int)PmxSnapshot.RootAttribute.Material,
					CoAttribute = (int)attr
				});
			}
			data.Add(new PmxSnapshotCheckedData() {
				RootAttribute = (int)PmxSnapshot.RootAttribute.Bone,
				CoAttribute = (int)PmxSnapshot.VertexAttribute.None
			});
			foreach(var attr in PmxSnapshot.EnumAttribute<PmxSnapshot.BoneAttribute>(PmxSnapshot.BoneAttribute.None)) {
				data.Add(new PmxSnapshotCheckedData() {
					RootAttribute = (int)PmxSnapshot.RootAttribute.Bone,
					CoAttribute = (int)attr
				});
			}
			data.Add(new PmxSnapshotCheckedData() {
				RootAttribute = (int)PmxSnapshot.RootAttribute.Morph,
				CoAttribute = (int)PmxSnapshot.VertexAttribute.None
			});
			data.Add(new PmxSnapshotCheckedData() {
				RootAttribute = (int)PmxSnapshot.RootAttribute.DispFrame,
				CoAttribute = (int)PmxSnapshot.VertexAttribute.None
			});
			data.Add(new PmxSnapshotCheckedData() {
				RootAttribute = (int)PmxSnapshot.RootAttribute.Body,
				CoAttribute = (int)PmxSnapshot.VertexAttribute.None
			});
			foreach(var attr in PmxSnapshot.EnumAttribute<PmxSnapshot.BodyAttribute>(PmxSnapshot.BodyAttribute.None)) {
				data.Add(new PmxSnapshotCheckedData() {
					RootAttribute = (int)PmxSnapshot.RootAttribute.Body,
					CoAttribute = (int)attr
				});
			}
			data.Add(new PmxSnapshotCheckedData() {
				RootAttribute = (int)PmxSnapshot.RootAttribute.Joint,
				CoAttribute = (int)PmxSnapshot.VertexAttribute.None
			});
			foreach(var attr in PmxSnapshot.EnumAttribute<PmxSnapshot.JointAttribute>(PmxSnapshot.JointAttribute.None)) {
				data.Add(new PmxSnapshotCheckedData() {
					RootAttribute = (int)PmxSnapshot.RootAttribute.Joint,
					CoAttribute = (int)attr
				});
			}
			data.Add(new PmxSnapshotCheckedData() {
				RootAttribute = (int)PmxSnapshot.RootAttribute.SoftBody,
				CoAttribute = (int)PmxSnapshot.VertexAttribute.None
			});
			// Display names are filled in after the list is complete, from each entry's root and
			// sub-attribute.
			foreach(var p in data) {
				p.Name = PmxSnapshot.GetAttributeName((PmxSnapshot.RootAttribute)p.RootAttribute, p.CoAttribute);
			}
			m_checkedTable = data;
		}
		/// <summary>
		/// メモリタブのリストの表示状態を元データに更新
		/// </summary>
		/// <param name="dir"></param>
		private void UpdateCheckedTable(bool dir = true)
		{
			if(dir) {
				int cn = this.gridMemoryKind.Rows.Count;
				for(int ix = 0; ix < cn; ix++) {
					bool val = (bool)gridMemoryKind.Rows[ix].Cells[0].Value;
					m_checkedTable.First(a => { return a.RowIndex == ix; }).Checked = val;
				}
			}
			else {
				foreach(var data in m_checkedTable) {
					gridMemoryKind.Rows[data.RowIndex].Cells[0].Value = data.Checked;
				}
			}
		}
		private void InitializeMemory()
		{
			gridMemoryKind.CellBorderStyle = DataGridViewCellBorderStyle.None;
			//テキストのフォントサイズを小さくする
			gridMemoryKind.DefaultCellStyle.Font
				= new Font(gridMemoryKind.DefaultCellStyle.Font.Name, 9);
			gridMemoryKind.RowTemplate.DefaultCellStyle.Padding = new Padding(0, 0, 0, 0);
			gridMemoryKind.RowTemplate.Height = 17;

			// The checkbox column's selection colours equal its normal colours, so a selected row
			// shows no highlight in that column.
			gridMemoryKind.Columns[0].DefaultCellStyle.SelectionForeColor = gridMemoryKind.DefaultCellStyle.ForeColor;
			gridMemoryKind.Columns[0].DefaultCellStyle.SelectionBackColor = gridMemoryKind.DefaultCellStyle.BackColor;
			InitializeCheckedTable();
			int ix = 0;
			foreach(var val in m_checkedTable) {
				string name = val.Name;
				// Parent rows, whose CoAttribute is 0 or less, are bracketed; child rows are
				// indented by one space. RowIndex records each entry's grid row.
				if(val.CoAttribute <= 0) name = "[" + name + "]";
				else name = " " + name;
				gridMemoryKind.Rows.Add(new object[] { false, name });
				val.RowIndex = ix++;
			}

			// 入力不可リストを作る
			m_memoryUnenableIndices = new Dictionary<int, int[]>();
			var pv = m_checkedTable.First(a => {
				return a.RootAttribute == (int)PmxSnapshot.RootAttribute.Pmx
				&& a.CoAttribute == (int)PmxSnapshot.VertexAttribute.None;
			});
			// The PMX row locks every other row, because Except removes only the PMX row from the
			// full range.
			m_memoryUnenableIndices.Add(pv.RowIndex,	// PMX
				Enumerable.Range(0, gridMemoryKind.RowCount).Except(new int[] { pv.RowIndex }).ToArray());
			// Every other parent row locks the rows that share its root and have a sub-attribute;
			// a parent without children maps to an empty array.
			foreach(var parent in m_checkedTable.Where(a => { return a.CoAttribute == 0 && a.RootAttribute != (int)PmxSnapshot.RootAttribute.Pmx; })) {
				var cos = m_checkedTable.Where(a => { return a.CoAttribute != (int)PmxSnapshot.VertexAttribute.None
					&& a.RootAttribute == parent.RootAttribute; });
				m_memoryUnenableIndices.Add(parent.RowIndex, cos.Select(a => a.RowIndex).ToArray());
			}

			gridMemoryKind.CellClick += Event_gridMemoryKind_CellClick;
			gridMemoryKind.CellValueChanged += Event_gridMemoryKind_CellValueChanged;
			// Commits a dirty checkbox at once, so CellValueChanged fires on each click rather
			// than only when the cell loses focus.
			gridMemoryKind.CurrentCellDirtyStateChanged += (sender, e) => {
				try {
					if(gridMemoryKind.IsCurrentCellDirty)
						gridMemoryKind.CommitEdit(DataGridViewDataErrorContexts.Commit);
				}
				catch(Exception) {
				}
			};
			InitializeMemoryJump();
			m_memoryList = new List<SnapshotMemoryData>();
			// The handlers are attached before this line, so checking the PMX row, which is row 0
			// because it was added first, starts the grid with every other row locked.
			gridMemoryKind.Rows[0].Cells[0].Value = true;

			m_tip.SetToolTip(this.btnStore, "Shift+:復元対象の指定状態からオブジェクト毎にリスト保存");
			m_tip.SetToolTip(this.cmbMemory_Jump, "Shift+:ジャンプと同時にチェックON");
			m_tip.SetToolTip(this.chkMemorySelected, "Viewで現在選択されている対象のみへ復元");
		}
		private void Event_gridMemoryKind_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			try {
				// Clicking the name column toggles the checkbox in column 0 of that row. The click
				// is ignored when that checkbox is shown in the locked colour. A header click has
				// row index -1, and the resulting exception is swallowed.
				if(e.ColumnIndex == 1) {
					var cell = gridMemoryKind.Rows[e.RowIndex].Cells[0];
					if(cell.Style.BackColor == m_memoryUnenableColor) return;	// 禁止下
					cell.Value = !(bool)cell.Value;
				}
			}
			catch(Exception) {
			}
		}
		private void Event_gridMemoryKind_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			try {
				// 色かえ
				if(e.ColumnIndex == 0) {
					int gridN = gridMemoryKind.RowCount;
					// 入力可能にセット
					for(int i = 0; i < gridN; i++) {
						gridMemoryKind.Rows[i].Cells[0].ReadOnly = false;
						gridMemoryKind.Rows[i].Cells[0].Style.BackColor = Color.Empty;
						gridMemoryKind.Rows[i].Cells[0].Style.SelectionBackColor = Color.Empty;
						gridMemoryKind.Rows[i].Cells[0].Style.SelectionForeColor = Color.Empty;
						gridMemoryKind.Rows[i].Cells[1].Style.BackColor = Color.Empty;
						gridMemoryKind.Rows[i].Cells[1].Style.SelectionBackColor = Color.Empty;
						gridMemoryKind.Rows[i].Cells[1].Style.SelectionForeColor = Color.Empty;
					}
					foreach(int px in m_memoryUnenableIndices.Keys) {
						if((bool)gridMemoryKind.Rows[px].Cells[0].Value == true) {
							Color unEnable = Color.LightGray;
							foreach(var cix in m_memoryUnenableIndices[px]) {
								gridMemoryKind.Rows[cix].Cells[0].ReadOnly = true;
								// CellClick recognises a locked row by comparing this back colour
								// with m_memoryUnenableColor, so the two must stay the same value.
								gridMemoryKind.Rows[cix].Cells[0].Style.BackColor = m_memoryUnenableColor;
								gridMemoryKind.Rows[cix].Cells[0].Style.SelectionBackColor = m_memoryUnenableColor;
								gridMemoryKind.Rows[cix].Cells[0].Style.SelectionForeColor = gridMemoryKind.DefaultCellStyle.ForeColor;
								gridMemoryKind.Rows[cix].Cells[1].Style.BackColor = unEnable;
								gridMemoryKind.Rows[cix].Cells[1].Style.SelectionBackColor = m_memoryUnenableColor;
								gridMemoryKind.Rows[cix].Cells[1].Style.SelectionForeColor = gridMemoryKind.DefaultCellStyle.ForeColor;
							}
						}
					}
				}
			}
			catch(Exception) {
			}
		}
		private void InitializeMemoryJump()
		{
			// Entry 0 of the jump table is the placeholder item and maps to -1. Each later entry
			// maps a root attribute to the grid row of its parent entry, so combo positions and
			// table positions match.
			List<int> jumptable = new List<int>(10);
			jumptable.Add(-1);
			cmbMemory_Jump.Items.Add("-Jump先を選択-");
			foreach(var attr in PmxSnapshot.EnumRootAttribute()) {
				cmbMemory_Jump.Items.Add(PmxSnapshot.GetAttributeName(attr, (int)PmxSnapshot.VertexAttribute.None));
				jumptable.Add(m_checkedTable.First(a => {
					return a.RootAttribute == (int)attr
					&& a.CoAttribute == (int)PmxSnapshot.VertexAttribute.None;
				}).RowIndex);
			}
			m_memoryJumpIndex = jumptable.ToArray();
			// The handler is attached before SelectedIndex is set to 0, so that call runs it, and
			// it returns at once.
			cmbMemory_Jump.SelectedIndexChanged += Event_Jump_SelectedIndexChanged;
			cmbMemory_Jump.SelectedIndex = 0;
		}
		private void Event_Jump_SelectedIndexChanged(object sender, EventArgs e)
		{
			try {
				int ix = cmbMemory_Jump.SelectedIndex;
				if(ix == 0) return;
				int p = m_memoryJumpIndex[ix];
				// Scrolls the chosen parent row to the top. It then resets the combo to the
				// placeholder, which runs this handler again; that second call returns at the ix
				// == 0 check.
				gridMemoryKind.FirstDisplayedScrollingRowIndex = p;
				cmbMemory_Jump.SelectedIndex = 0;
				if((Control.ModifierKeys & Keys.Shift) == Keys.Shift) {
					gridMemoryKind.Rows[p].Cells[0].Value = true;
				}
			}
			catch(Exception) { }
		}

		#endregion
	}
}
