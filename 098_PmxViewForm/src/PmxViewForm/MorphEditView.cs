/*
 * Provides a tool window for creating and editing morphs on the model held by a PMXView. Entering
 * edit mode clones the model into PmxView.MorphEditOrgPmx as a baseline, and the user then
 * reshapes the live model by other means. The nested MorphParameter diffs the live model against
 * that baseline, or loads an existing morph's offsets, and the result is previewed on a cloned
 * SubView model at the slider weight. The result can then be appended as a new morph or written
 * over the selected one. Undo counters m_undoCountSt and m_undoCountEd mark which edits are
 * already registered, so hiding or closing the window can ask about unregistered changes.
 * Initialize must run before any handler that touches PmxView.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Drawing;

using SlimDX;

using PmxLib;
using SDXLib;
using PmxEditor;
using System.IO;

namespace PmxViewForm
{
	partial class MorphEditView : Form
	{
		/// <summary>
		/// Set only by Initialize; most members dereference it without a null check.
		/// </summary>
		public PMXView PmxView { get; private set; }
		/// <summary>
		/// Created in the constructor with AskEditFinishCancel as its cancel check, so a user close
		/// can be refused while unregistered edits remain.
		/// </summary>
		public FormCloseHideC CloseHide { get; private set; }

		/// <summary>
		/// Turns a user close into a hide, unless the supplied check asks to keep the window open.
		/// </summary>
		public class FormCloseHideC : FormCloseHide
		{
			/// <summary>
			/// Returns true when the window should stay visible.
			/// </summary>
			public Func<bool> VisibleCancelProc { get; private set; }

			public FormCloseHideC(Form f, Func<bool> cf)
				: base(f)
			{
				VisibleCancelProc = cf;
			}

			/// <summary>
			/// The close is cancelled only when Enable is set and the user closed the window; other
			/// close reasons pass through unchanged. If VisibleCancelProc returns true, the window
			/// keeps both its open state and its visibility. Exceptions are swallowed so a failing
			/// check cannot break form shutdown.
			/// </summary>
			protected override void Event_FormClosing(object sender, FormClosingEventArgs e)
			{
				try
				{
					if (this.Enable && e.CloseReason == CloseReason.UserClosing)
					{
						e.Cancel = true;
						bool visibleFalse = true;
						if (this.VisibleCancelProc != null)
						{
							if (this.VisibleCancelProc())
							{
								visibleFalse = false;
							}
						}

						if (visibleFalse)
						{
							(sender as Form).Visible = false;
						}
					}
				}
				catch (Exception) { }
			}
		}

		/// <summary>
		/// Re-entrancy guard, set while the code itself changes chkMorphEditStart or trkMorphValue
		/// so their change handlers do not act on those changes.
		/// </summary>
		bool m_initFlag;

		/// <summary>
		/// SubView visibility before editing began, restored by EndMorphEdit.
		/// </summary>
		bool m_preSubViewVisible;
		/// <summary>
		/// ViewCameraSync value before editing, restored only when camera sync was checked at both
		/// start and end.
		/// </summary>
		bool m_preCameraSync;

		/// <summary>
		/// Working offsets; all diff, preview, mirror and registration steps read or refill this
		/// one instance.
		/// </summary>
		MorphParameter m_para;

		int m_selectedMorphIndex;

		/// <summary>
		/// Undo count at the last pose snapshot; SaveLastPoseToUndo uses it to avoid pushing a
		/// second snapshot when nothing changed since the last one.
		/// </summary>
		int m_undoCountSt = -1;
		/// <summary>
		/// Undo count at the last point that counts as registered; AskEditFinishCancel treats any
		/// other count as possibly unsaved work.
		/// </summary>
		int m_undoCountEd = -1;

		int m_stIndex;

		/// <summary>
		/// Morph list index followed by Update mode; set from outside and read through SafeGet, so
		/// an out-of-range value yields no morph rather than an exception.
		/// </summary>
		public int SelectedMorphIndex
		{
			get { return m_selectedMorphIndex; }
			set
			{
				// Assigning the same index again does nothing, so no undo snapshot or reload
				// happens.
				if (m_selectedMorphIndex == value)
				{
					return;
				}

				// While editing with the lock checkbox ticked, outside selections are ignored and
				// the morph being edited stays fixed.
				if (this.PmxView.ExEditState == PMXView.ExEditMode.MorphEdit 
					&& this.chkSelectMorph.Checked)
				{
					return;
				}

				m_selectedMorphIndex = value;

				// The index is still stored while hidden; VisibleChanged loads it when the window
				// is shown.
				if (!this.Visible)
				{
					return;
				}

				// 編集終了時にUndo確定
				if (this.PmxView.ExEditState == PMXView.ExEditMode.MorphEdit)
				{
					// Before switching morphs, the current pose is pushed to undo so edits made
					// for the previous morph can be recovered.
					int undo = this.SaveLastPoseToUndo(m_undoCountSt);
					if (undo >= 0)
					{
						m_undoCountSt = undo;
					}
				}

				SetCurrentMorph(m_selectedMorphIndex);
			}
		}

		/// <summary>
		/// Preview weight applied to the SubView model; the slider sets it in steps of 0.01 from 0
		/// to 1, while text entry can store values outside that range.
		/// </summary>
		public float MorphValue { get; set; }

		/// <summary>
		/// Counts registrations in this edit session; EndMorphEdit copies morphs and frames back
		/// into the baseline only when it is above zero.
		/// </summary>
		public int UpdatedCount { get; private set; }

		public enum MorphEditType
		{
			New, Update
		}

		/// <summary>
		/// Reads and writes the two radio buttons; setting a value checks the matching button,
		/// which runs its CheckedChanged handler.
		/// </summary>
		public MorphEditType CurrentEditType
		{
			get { return this.rdMorpyType1_New.Checked ? MorphEditType.New : MorphEditType.Update; }

			set
			{
				switch (value)
				{
					case MorphEditType.New:
						this.rdMorpyType1_New.Checked = true;
						break;
					case MorphEditType.Update:
						this.rdMorpyType2_Update.Checked = true;
						break;
				}
			}

		}

		private const string NewMorphName = "新規モーフ";

		private ToolTip m_tip;

		/// <summary>
		/// Combo item order must stay aligned with the 0 to 5 indices of GetMorphKind,
		/// CreateDiffMorph and SetDiffVertexCount.
		/// </summary>
		public MorphEditView()
		{
			InitializeComponent();
			
			this.CloseHide = new FormCloseHideC(this, () =>
			{
				return this.AskEditFinishCancel();
			});

			this.DragEnter += Event_DragEnter;
			this.DragDrop += Event_DragDrop;
			this.AllowDrop = true;

			// 種類設定

			var kind = new string[] { "頂点", "UV", "追加UV1", "追加UV2", "追加UV3", "追加UV4" };
			this.cmbMoprhKind.Items.AddRange(kind);
			this.cmbMoprhKind.SelectedIndex = 0;

			// パネル設定

			var panel = new string[] { "左下(まゆ)", "左上(目)", "右上(ﾘｯﾌﾟ)", "右下(その他)" };
			this.cmbMoprhPanel.Items.AddRange(panel);
			// Index 3 is the fourth panel, stored as panel 4 because CreateDiffMorph adds 1.
			this.cmbMoprhPanel.SelectedIndex = 3;

			// パラメータ初期化

			this.rdMorpyType1_New.Checked = true;
			this.rdMorpyType2_Update.Checked = false;

			m_para = new MorphParameter();
			this.MorphValue = 0;

			// コントロール状態

			this.SetCtrlState();

			this.UpdatedCount = 0;

			// ツールチップ

			m_tip = new ToolTip();
			// Tooltip on the SubView hint label explains where the preview is drawn.
			PmxEditor.CE.SetToolTipParam(m_tip, true, 300, 10);
			m_tip.SetToolTip(this.lblShowSubView,
				"変形結果はSubViewに表示されます." + Environment.NewLine 
				+ "注意: TransformViewではモーフ編集状態から重ねて" + Environment.NewLine 
				+ " モーフ変形が行われるので正常に表示されません.");
			m_tip.SetToolTip(this.rdMorpyType2_Update, "対象モーフはPmx編集のモーフリストまたはTransformViewから選択可.");
		}
		
		/// <summary>
		/// Subscribes to edit-state changes so entering and leaving MorphEdit mode drives
		/// StartMorphEdit and EndMorphEdit.
		/// </summary>
		public void Initialize(PMXView view)
		{
			this.PmxView = view;
			this.PmxView.ExEditStateChanged += this.Event_ExEditStateChanged;
		}

		/// <summary>
		/// Showing the window loads the selected morph; hiding it while editing leaves MorphEdit
		/// mode, which restores the model through EndMorphEdit.
		/// </summary>
		private void MorphEditView_VisibleChanged(object sender, EventArgs e)
		{
			try
			{
				if (m_initFlag)
				{
					return;
				}

				if (this.Visible)
				{
					this.SetCurrentMorph(this.SelectedMorphIndex);
				}
				else
				{
					if (this.PmxView.ExEditState == PMXView.ExEditMode.MorphEdit)
					{
						this.PmxView.ExEditState = PMXView.ExEditMode.None;
					}
				}
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Called on every change of the view's edit state. Controls are refreshed first; the start
		/// or end routine then runs, chosen by whether MorphEdit is the new state or was the
		/// previous one.
		/// </summary>
		private void Event_ExEditStateChanged(object sender, EventArgs e)
		{
			try
			{
				this.SetCtrlState();

				if (this.PmxView.ExEditState == PMXView.ExEditMode.MorphEdit)
				{
					// 編集モードになった
					this.StartMorphEdit();

					this.chkMorphEditStart.Text = "編集中";
					this.chkMorphEditStart.ForeColor = Color.Red;
				}
				else if (this.PmxView.PreExEditState == PMXView.ExEditMode.MorphEdit)
				{
					// 編集モードから抜けた
					this.EndMorphEdit();

					this.chkMorphEditStart.Text = "編集開始";
					this.chkMorphEditStart.ForeColor = SystemColors.ControlText;
				}

				// The checkbox is synced under the guard so its handler does not set the edit
				// state again; finally clears the guard on both paths.
				this.m_initFlag = true;
				this.chkMorphEditStart.Checked 
					= (this.PmxView.ExEditState == PMXView.ExEditMode.MorphEdit);
				return;
			}
			catch (Exception) { return; }
			finally{ this.m_initFlag = false; }
		}

		/// <summary>
		/// Called on entering MorphEdit mode. The baseline clone taken here is what all diffs,
		/// clears and resets compare against until EndMorphEdit discards it.
		/// </summary>
		private void StartMorphEdit()
		{
			// 編集開始

			PMXDrawEdit draw = this.PmxView.PmxDraw;

			// 元ファイルを記録
			this.PmxView.MorphEditOrgPmx = draw.Pmx.Clone();

			// Both undo markers start at the current count, so nothing counts as unregistered
			// right after the start.
			m_stIndex = this.SelectedMorphIndex;

			// 編集数は0
			this.UpdatedCount = 0;

			// Undo確定
			m_undoCountEd = m_undoCountSt = PmxView.PmxDraw.UndoManager.UndoCount;

			// カメラ同期設定

			this.chkCameraSync.Enabled = false;
			if (this.chkCameraSync.Checked)
			{
				m_preCameraSync = this.PmxView.ViewCameraSync;
				this.PmxView.ViewCameraSync = true;
				this.PmxView.PmxDraw.CC.SetCameraParameter(
					this.PmxView.PmxDraw.CC.Camera,
					true,
					true);
			}

			// サブビュー表示
			var subView = this.PmxView.SubView;
			// The SubView receives its own clone, so preview transforms never touch the live
			// model.
			subView.PmxDraw.SetPMX(draw.Pmx.Clone());
			m_preSubViewVisible = subView.Visible;
			subView.Visible = true;

			// 更新を反映させる
			if (this.CurrentEditType == MorphEditType.Update)
			{
				this.SetCurrentMorph(this.SelectedMorphIndex);
			}
		}

		/// <summary>
		/// Called on leaving MorphEdit mode. The live model is reset to the baseline, so shape
		/// edits that were not registered as morphs are discarded.
		/// </summary>
		private void EndMorphEdit()
		{
			// 編集終了時

			PMXDrawEdit draw = this.PmxView.PmxDraw;

			// Registered morphs and display frames are copied into the baseline first; otherwise
			// the restore below would drop them.
			if (this.UpdatedCount > 0)
			{
				// 更新した場合、登録更新後の状態を記録して保存時に利用する
				this.PmxView.MorphEditOrgPmx.MorphList.Clear();
				this.PmxView.MorphEditOrgPmx.MorphList.AddRange(
					CP.CloneList(draw.Pmx.MorphList));

				this.PmxView.MorphEditOrgPmx.NodeList.Clear();
				this.PmxView.MorphEditOrgPmx.NodeList.AddRange(
					CP.CloneList(draw.Pmx.NodeList));

				this.PmxView.MorphEditOrgPmx.UpdateSystemNode();
			}


			// 形状を元に戻す
			draw.UpdateModel(this.PmxView.MorphEditOrgPmx);
			// Null marks that no edit is active; baseline readers are reached only through
			// controls enabled in edit mode.
			this.PmxView.MorphEditOrgPmx = null;

			// サブビューを元に戻す

			var subView = this.PmxView.SubView;
			subView.PmxDraw.SetPMX(draw.Pmx);

			// カメラ同期設定
			this.chkCameraSync.Enabled = true;
			if (this.chkCameraSync.Checked)
			{
				this.PmxView.ViewCameraSync = m_preCameraSync;
			}

			// Visibility is restored last, after the SubView has been pointed back at the live
			// model.
			subView.Visible = m_preSubViewVisible;
		}

		/// <summary>
		/// Loads the state for the current mode. In New mode the index is not used: the live shape
		/// returns to the baseline and the preview is recomputed. In Update mode the morph's fields
		/// fill the form and, while editing, its offsets are applied to the live model.
		/// </summary>
		private void SetCurrentMorph(int index)
		{
			this.SetCtrlState();

			if (this.CurrentEditType == MorphEditType.New)
			{
				// 新規作成時

				// 表示のみ変更
				this.lblEditMorphName.Text = NewMorphName;

				// 形状を基本へ戻す
				if (this.PmxView != null
					&& this.PmxView.ExEditState == PMXView.ExEditMode.MorphEdit)
				{
					this.ClearMorphShape();
					this.UpdateEditModel_Vertex();
				}
			}
			else if (this.CurrentEditType == MorphEditType.Update)
			{
				// 更新時
				var m = this.GetCurrentMorph();
				if (m == null)
				{
					return;
				}

				var kindIndex = this.GetMorphKind(m);

				// 表示更新
				this.lblEditMorphName.Text = index.ToString() + ": " + m.Name;
				this.txtMorphName.Text = m.Name;
				this.cmbMoprhKind.SelectedIndex = kindIndex;
				// Panels 1 to 4 map to combo items 0 to 3.
				this.cmbMoprhPanel.SelectedIndex = m.Panel - 1;

				// 形状の更新
				if (this.PmxView != null
					&& this.PmxView.ExEditState == PMXView.ExEditMode.MorphEdit)
				{
					// Group, material, flip and impulse morphs have no index here; the shape is
					// only reset to the baseline, and SetCtrlState leaves editing disabled.
					if (kindIndex < 0)
					{
						this.ClearMorphShape();
						this.UpdateEditModel_Vertex(false);
					}
					else
					{
						// The morph's offsets are loaded into m_para and applied at weight 1 from
						// the baseline. Passing false keeps m_para as loaded instead of re-diffing
						// it from the shape.
						this.UpdateMorphParameter(this.SelectedMorphIndex);
						this.TransformShape();
						this.UpdateEditModel_Vertex(false);
					}

					this.TransformTestModel();
				}
			}
		}

		/// <summary>
		/// Reads the selected morph from the live model unless another list is given; SafeGet's
		/// result is checked for null by callers.
		/// </summary>
		private PmxMorph GetCurrentMorph(List<PmxMorph> list = null)
		{
			if (list == null)
			{
				list = this.PmxView.PmxDraw.Pmx.MorphList;
			}
			return list.SafeGet(this.SelectedMorphIndex);
		}

		/// <summary>
		/// Maps a morph kind to its combo index: VERTEX 0, UV 1, UVA1 to UVA4 as 2 to 5; all other
		/// kinds and null give -1.
		/// </summary>
		private int GetMorphKind(PmxMorph m)
		{
			int kindIndex = -1;
			if (m == null)
			{
				return kindIndex;
			}

			switch (m.Kind)
			{
				case PmxMorph.OffsetKind.VERTEX: kindIndex = 0; break;
				case PmxMorph.OffsetKind.UV: kindIndex = 1; break;
				case PmxMorph.OffsetKind.UVA1: kindIndex = 2; break;
				case PmxMorph.OffsetKind.UVA2: kindIndex = 3; break;
				case PmxMorph.OffsetKind.UVA3: kindIndex = 4; break;
				case PmxMorph.OffsetKind.UVA4: kindIndex = 5; break;
				case PmxMorph.OffsetKind.GROUP: break;
				case PmxMorph.OffsetKind.MATERIAL: break;
				case PmxMorph.OffsetKind.FLIP: break;
				case PmxMorph.OffsetKind.IMPULSE: break;
			}

			return kindIndex;
		}

		/// <summary>
		/// Disables everything, then enables by state. A missing PmxView, or an Update target whose
		/// kind is not editable, keeps everything off. In edit mode the test group, append button
		/// and vertex menus turn on. Material-morph items are enabled only in New mode and the
		/// update button only in Update mode.
		/// </summary>
		private void SetCtrlState()
		{
			this.SuspendLayout();

			this.cmbMoprhKind.Enabled = true;
			this.grpTest.Enabled = false;
			this.btnMorphAppend.Enabled = false;
			this.btnMorphEditUpdate.Enabled = false;

			this.MenuItem_SelectVertex.Enabled = false;
			this.MenuItem_CollectVertex.Enabled = false;
			this.MenuItem_MirrorEdit.Enabled = false;
			this.MenuItem_InitializeEdit_Selected.Enabled = false;
			this.MenuItem_InitializeEdit.Enabled = false;
			this.MenuItem_SetOrgPos.Enabled = false;
			this.MenuItem_LoadFromFile.Enabled = false;
			this.MenuItem_OffsetNormalize.Enabled = false;
			this.MenuItem_CreateMatrerialMorph.Enabled = false;
			this.MenuItem_MaterialMorphMode.Enabled = false;

			if (this.PmxView == null)
			{
				this.ResumeLayout();
				return;
			}

			// 編集可能なモーフか
			if (this.CurrentEditType == MorphEditType.Update)
			{
				this.cmbMoprhKind.Enabled = false;

				var m = GetCurrentMorph();
				if (GetMorphKind(m) < 0)
				{
					this.ResumeLayout();
					return;
				}
			}

			// 状態の再設定
			if (this.PmxView.ExEditState == PMXView.ExEditMode.MorphEdit)
			{
				this.grpTest.Enabled = true;
				this.btnMorphAppend.Enabled = true;

				this.MenuItem_SelectVertex.Enabled = true;
				this.MenuItem_CollectVertex.Enabled = true;
				this.MenuItem_MirrorEdit.Enabled = true;
				this.MenuItem_InitializeEdit_Selected.Enabled = true;
				this.MenuItem_InitializeEdit.Enabled = true;
				this.MenuItem_SetOrgPos.Enabled = true;
				this.MenuItem_LoadFromFile.Enabled = true;
				this.MenuItem_OffsetNormalize.Enabled = true;

				if (this.CurrentEditType == MorphEditType.New)
				{
					this.MenuItem_CreateMatrerialMorph.Enabled = true;
					this.MenuItem_MaterialMorphMode.Enabled = true;
				}
				else
				{
					this.btnMorphEditUpdate.Enabled = true;
				}
			}

			this.ResumeLayout();
		}

		/// <summary>
		/// Pushes a vertex-list undo entry holding the current pose and returns the new undo count.
		/// Returns -1 when not editing or when the count already equals notCount, which means
		/// nothing changed since the last snapshot. Example: with notCount 12 and count 12, nothing
		/// is pushed; after one edit, count 13, an entry is pushed and 14 is returned.
		/// </summary>
		private int SaveLastPoseToUndo(int notCount)
		{
			// Undo更新
			// 更新前に最新の変形状態を記録する.

			if (this.PmxView == null
				|| this.PmxView.ExEditState != PMXView.ExEditMode.MorphEdit)
			{
				return -1;
			}

			var undoManager = this.PmxView.PmxDraw.UndoManager;
			if (undoManager.UndoCount == notCount)
			{
				return -1;
			}

			undoManager.SetUndo(LegacyUndoType.VertexList, 0);
			return undoManager.UndoCount;
		}

		/// <summary>
		/// Runs on both check and uncheck; only the newly checked side acts.
		/// </summary>
		private void rdMorpyType1_New_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (!this.rdMorpyType1_New.Checked)
				{
					return;
				}

				var undo = SaveLastPoseToUndo(m_undoCountSt);
				if (undo >= 0)
				{
					m_undoCountSt = undo;
				}

				if (this.PmxView != null
					&& this.PmxView.ExEditState == PMXView.ExEditMode.MorphEdit)
				{
					// Resetting the registered marker means switching modes alone does not trigger
					// the unsaved-changes prompt.
					m_undoCountEd = this.PmxView.PmxDraw.UndoManager.UndoCount;
				}

				// 表示更新
				this.txtMorphName.Text = NewMorphName;
				this.SetCurrentMorph(-1);

				// 形状の更新
				if (this.cmbMoprhKind.SelectedIndex < 0)
					this.cmbMoprhKind.SelectedIndex = 0;

				if (this.PmxView != null
					&& this.PmxView.ExEditState == PMXView.ExEditMode.MorphEdit)
				{
					this.ClearMorphShape();
					this.UpdateEditModel_Vertex();
				}

				// Moves the red marker beside the button: its location (9, 76) plus (-3, 1) gives
				// (6, 77).
				var pt = this.rdMorpyType1_New.Location + new Size(-3, 1);
				this.pnlSelector.Location = pt;
			}
			catch (Exception) { }
		}

		private void rdMorpyType2_Update_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (!this.rdMorpyType2_Update.Checked)
				{
					return;
				}

				var undo = SaveLastPoseToUndo(m_undoCountSt);
				if (undo >= 0)
				{
					m_undoCountSt = undo;
				}

				if (this.PmxView != null
					&& this.PmxView.ExEditState == PMXView.ExEditMode.MorphEdit)
				{
					m_undoCountEd = this.PmxView.PmxDraw.UndoManager.UndoCount;
				}

				this.SetCurrentMorph(this.SelectedMorphIndex);

				// Same offset as for the New button: (105, 76) gives (102, 77).
				var pt = this.rdMorpyType2_Update.Location + new Size(-3, 1);
				this.pnlSelector.Location = pt;
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Returns true when the close or stop should be refused. That needs edit mode, an undo
		/// count different from m_undoCountEd, and the user not answering Yes. Short-circuit
		/// evaluation shows the dialog only when the first two hold.
		/// </summary>
		private bool AskEditFinishCancel()
		{
			return this.PmxView.ExEditState == PMXView.ExEditMode.MorphEdit
						&& this.PmxView.PmxDraw.UndoManager.UndoCount != m_undoCountEd
						&& MessageBox.Show(
							"編集内容が残っている可能性があります. "
								+ Environment.NewLine
								+ "モーフ編集を終了してもよろしいですか？",
							"確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question
						) != DialogResult.Yes;
		}

		/// <summary>
		/// Checking requests edit mode; the state-change event then does the work. Unchecking asks
		/// first and may revert the checkbox.
		/// </summary>
		private void chkMorphEditStart_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (m_initFlag)
				{
					return;
				}

				if (this.chkMorphEditStart.Checked)
				{
					this.PmxView.ExEditState = PMXView.ExEditMode.MorphEdit;
				}
				else
				{
					// 編集中に内容が変わっていないかどうか確認する
					if (AskEditFinishCancel())
					{
						try
						{
							// The guard keeps the revert from re-entering this handler.
							m_initFlag = true;
							this.chkMorphEditStart.Checked = true;
							return;
						}
						finally
						{
							m_initFlag = false;
						}
					}

					this.PmxView.ExEditState = PMXView.ExEditMode.None;
				}
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Refreshes the live model's vertex data. With updateTest, it also re-diffs m_para from
		/// the live shape and redraws the preview; false keeps m_para unchanged.
		/// </summary>
		private void UpdateEditModel_Vertex(bool updateTest = true)
		{
			this.PmxView.PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs { Vertex = true });
			this.PmxView.PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Vertex, true);

			if (updateTest)
			{
				UpdateTestParameter();
				TransformTestModel();
			}
		}

		/// <summary>
		/// Copies position, UV and the four additional UVs from the baseline onto the live model,
		/// or onto the given model, for indices present in both.
		/// </summary>
		private void ClearMorphShape(Pmx pmx = null)
		{
			if (pmx == null)
			{
				pmx = this.PmxView.PmxDraw.Pmx;
			}

			MorphParameter.ClearShape(
				pmx,
				this.PmxView.MorphEditOrgPmx);
		}

		/// <summary>
		/// With clear set, resets the target to the baseline and then adds m_para's offsets scaled
		/// by value. For example, value 0.5 moves a vertex with offset (0, 2, 0) up by 1.
		/// </summary>
		private void TransformShape(Pmx pmx = null, float value = 1, bool clear = true)
		{
			if (pmx == null)
			{
				pmx = this.PmxView.PmxDraw.Pmx;
			}

			m_para.TransformShape(
				pmx,
				value,
				clear ? this.PmxView.MorphEditOrgPmx : null);
		}

		/// <summary>
		/// Masks the SubView to vertices touched by any offset when the auto menu item is checked;
		/// an empty set is passed as null.
		/// </summary>
		private void CollectVertexSubView(bool collectMenu = true)
		{
			if(collectMenu && !this.MenuItem_AutoCollectVertex_SubView.Checked)
			{
				// 頂点自動絞込みのチェックがなければ更新しない
				return;
			}

			var indices = m_para.GetContainIndices().ToArray();
			if (indices.Length == 0)
				indices = null;

			this.PmxView.SubView.PmxDraw.SetMaskingVertexIndex(indices);
			this.PmxView.SubView.PmxDraw.UpdateDraw();
		}

		/// <summary>
		/// Replaces m_para with copies of the indexed morph's offsets; an index without a morph
		/// leaves m_para unchanged.
		/// </summary>
		private void UpdateMorphParameter(int index, bool subCollect = true)
		{
			var m = this.PmxView.PmxDraw.Pmx.MorphList.SafeGet(index);
			if (m == null)
			{
				return;
			}

			m_para.UpdateFromMorph(m);
			this.SetDiffVertexCount();

			if (subCollect)
			{
				this.CollectVertexSubView();
			}
		}

		/// <summary>
		/// Picks a kind index that has offsets. The requested kind is kept if its array is
		/// non-empty. Otherwise the checks run from UVA4 down to Vertex, so the last match, the
		/// lowest non-empty kind, wins. Example: request 0 with Vertex and UV empty but UVA1 and
		/// UVA2 filled gives 2. Returns -1 when every array is empty.
		/// </summary>
		private int NormalizeKindIndex(int kindIx, MorphParameter para = null)
		{
			if(para == null)
			{
				para = m_para;
			}

			int index = -1;
			if (kindIx == 0 && para.Vertex.Length > 0)
			{
				// 変更前Index 0
				index = 0;
			}
			else if (kindIx == 1 && para.UV.Length > 0)
			{
				// 変更前Index 1
				index = 1;
			}
			else if (kindIx == 2 && para.UVA1.Length > 0)
			{
				// 変更前Index 2
				index = 2;
			}
			else if (kindIx == 3 && para.UVA2.Length > 0)
			{
				// 変更前Index 3
				index = 3;
			}
			else if (kindIx == 4 && para.UVA3.Length > 0)
			{
				// 変更前Index 4
				index = 4;
			}
			else if (kindIx == 5 && para.UVA4.Length > 0)
			{
				// 変更前Index 5
				index = 5;
			}
			else
			{
				// 高いものから調べて存在するキーの変更先へ変更する
				if (para.UVA4.Length > 0)
					index = 5;
				if (para.UVA3.Length > 0)
					index = 4;
				if (para.UVA2.Length > 0)
					index = 3;
				if (para.UVA1.Length > 0)
					index = 2;
				if (para.UV.Length > 0)
					index = 1;
				if (para.Vertex.Length > 0)
					index = 0;
			}

			return index;
		}

		/// <summary>
		/// Re-diffs m_para as baseline against live model using the threshold. In Update mode UV
		/// channels are diffed only when the combo holds a UV kind (1 to 5), so a vertex morph
		/// update ignores UV changes. New mode always diffs all channels.
		/// </summary>
		private void UpdateMorphParameter(float limit, bool subCollect = true)
		{
			// 種類を選択肢から変更しない
			bool uv = true;
			var kind = this.cmbMoprhKind.SelectedIndex;
			if (CurrentEditType != MorphEditType.New)
			{
				if (kind < 1 || kind > 5)
				{
					uv = false;
				}
			}

			m_para.UpdateOffset(
				this.PmxView.MorphEditOrgPmx,
				this.PmxView.PmxDraw.Pmx,
				limit,
				uv);

			// In New mode the kind combo follows the data, so a UV-only edit switches the kind
			// away from vertex automatically.
			if (CurrentEditType == MorphEditType.New)
			{
				// 新規作成時は自動的に変更できる編集全てを登録OKにする

				int index = NormalizeKindIndex(kind);
				if(index >= 0)
				{
					cmbMoprhKind.SelectedIndex = index;
				}
			}

			// 相違頂点数とSubView表示を更新する.
			SetDiffVertexCount();

			if (subCollect)
			{
				this.CollectVertexSubView();
			}
		}

		/// <summary>
		/// 閾値を参考にパラメータを更新する.
		/// </summary>
		private void UpdateTestParameter()
		{
			// The default matches the threshold box's initial text.
			float limit = 0.00001f;
			float.TryParse(this.txtLimitValue.Text, out limit);

			this.UpdateMorphParameter(limit);
		}

		/// <summary>
		/// Shows the offset count for the combo's kind; no selection shows 0.
		/// </summary>
		private void SetDiffVertexCount()
		{
			int count = 0;
			switch (this.cmbMoprhKind.SelectedIndex)
			{
				case 0:
					count = this.m_para.Vertex.Length;
					break;
				case 1:
					count = this.m_para.UV.Length;
					break;
				case 2:
					count = this.m_para.UVA1.Length;
					break;
				case 3:
					count = this.m_para.UVA2.Length;
					break;
				case 4:
					count = this.m_para.UVA3.Length;
					break;
				case 5:
					count = this.m_para.UVA4.Length;
					break;
			}

			this.lblDiffVertexCount.Text = count.ToString();
		}

		private void btnTestUpdate_Click(object sender, EventArgs e)
		{
			// 動作確認用パラメータ出力.
			try
			{
				UpdateTestParameter();
				TransformTestModel();

			}
			catch (Exception) { }
		}

		/// <summary>
		/// Previews on the SubView clone: resets it to the baseline and applies m_para at
		/// MorphValue.
		/// </summary>
		private void TransformTestModel()
		{
			var subView = this.PmxView.SubView;
			this.TransformShape(subView.PmxDraw.Pmx, this.MorphValue);
			subView.PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs { Vertex = true });
		}

		private void trkMorphValue_ValueChanged(object sender, EventArgs e)
		{
			try
			{
				if (m_initFlag)
				{
					return;
				}

				// Slider 0 to 100 maps to weight 0.00 to 1.00, for example 37 gives 0.37.
				this.MorphValue = (float)((float)this.trkMorphValue.Value / 100.0f);
				this.TransformTestModel();

				var val = (float)((float)this.trkMorphValue.Value / 100.0f);
				this.txtMorphValue.Text = val.ToString("0.00");
			}
			catch (Exception) { }
		}

		private void btnMorphValue_0_Click(object sender, EventArgs e)
		{
			try
			{
				// Setting Value runs trkMorphValue_ValueChanged, which updates MorphValue and the
				// preview.
				this.trkMorphValue.Value = 0;
			}
			catch (Exception) { }
		}

		private void btnMorphValue_1_Click(object sender, EventArgs e)
		{
			try
			{
				this.trkMorphValue.Value = 100;
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Enter applies the typed weight. MorphValue keeps the exact value while the slider shows
		/// it rounded and clamped to 0..100.
		/// </summary>
		private void txtMorphValue_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.KeyCode == Keys.Return)
				{
					float val = 0;
					if (float.TryParse(this.txtMorphValue.Text, out val))
					{
						this.MorphValue = val;

						// Rounds to the nearest step: 0.456 gives 46.1, truncated to 46. 1.5 gives
						// 155 and is clamped to 100; -0.3 gives -29 and is clamped to 0.
						var intVal = (int)((val + 0.005f) * 100);
						intVal = intVal < 0 ? 0 : intVal;
						intVal = intVal > 100 ? 100 : intVal;

						// Guarded so the slider handler does not overwrite MorphValue with the
						// clamped value.
						m_initFlag = true;
						this.trkMorphValue.Value = intVal;
						m_initFlag = false;

						this.TransformTestModel();
					}
				}
			}
			catch (Exception) { return; }
			finally { m_initFlag = false; }
		}

		// モーフ編集---------------------------------

		/// <summary>
		/// 更新用モーフを作成する.
		/// </summary>
		/// <returns></returns>
		private PmxMorph CreateDiffMorph()
		{
			// Builds the morph from the form's name, panel and kind with the current m_para; no
			// kind selected returns null.
			int kindIndex = this.cmbMoprhKind.SelectedIndex;
			if (kindIndex < 0)
			{
				return null;
			}

			return CreateDiffMorph(
				this.txtMorphName.Text,
				this.cmbMoprhPanel.SelectedIndex + 1,
				kindIndex,
				m_para);
		}

		/// <summary>
		/// Sets Kind and fills offsets from the m_para array matching kindIndex 0 to 5; any other
		/// index leaves the offset list empty.
		/// </summary>
		private PmxMorph CreateDiffMorph(
			string name,
			int panel,
			int kindIndex,
			MorphParameter para)
		{
			// 新規モーフ作成
			var m = new PmxMorph
			{
				Name = name,
				Panel = panel,
			};

			// 種類に応じた内容を追加
			switch (kindIndex)
			{
				case 0:
					m.Kind = PmxMorph.OffsetKind.VERTEX;
					m.OffsetList.AddRange(para.Vertex.CloneArray());
					break;
				case 1:
					m.Kind = PmxMorph.OffsetKind.UV;
					m.OffsetList.AddRange(para.UV.CloneArray());
					break;
				case 2:
					m.Kind = PmxMorph.OffsetKind.UVA1;
					m.OffsetList.AddRange(para.UVA1.CloneArray());
					break;
				case 3:
					m.Kind = PmxMorph.OffsetKind.UVA2;
					m.OffsetList.AddRange(para.UVA2.CloneArray());
					break;
				case 4:
					m.Kind = PmxMorph.OffsetKind.UVA3;
					m.OffsetList.AddRange(para.UVA3.CloneArray());
					break;
				case 5:
					m.Kind = PmxMorph.OffsetKind.UVA4;
					m.OffsetList.AddRange(para.UVA4.CloneArray());
					break;
			}

			return m;
		}

		/// <summary>
		/// Adds the diffed morph as a new morph at the end of the list. Empty diffs are refused
		/// with a message, and the user must confirm.
		/// </summary>
		private void AppendNewMorph()
		{
			PmxMorph m = this.CreateDiffMorph();
			if (m == null || m.OffsetList.Count <= 0)
			{
				MessageBox.Show("登録対象(相違頂点)がありません.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			if (MessageBox.Show("新規モーフを追加します.よろしいですか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
				!= DialogResult.Yes)
			{
				return;
			}

			var undoManager = PmxView.PmxDraw.UndoManager;
			// The morph list and expression frame are snapshotted before they change, so one undo
			// removes both additions.
			undoManager.SetUndo(
				undoManager.ConvertUndoBuffer(LegacyUndoType.MorphList, -1),
				undoManager.ConvertUndoBuffer(LegacyUndoType.ExpList, -1));

			var pmx = this.PmxView.PmxDraw.Pmx;
			pmx.MorphList.Add(m);

			// 表示枠へ追加
			pmx.ExpNode.ElementList.Add(new PmxNode.NodeElement
			{
				ElementType = PmxNode.ElementType.Morph,
				Index = pmx.MorphList.Count - 1
			});

			this.UpdatedCount++;

			// What was just registered no longer counts as unsaved for the close prompt.
			m_undoCountEd = undoManager.UndoCount;

			this.PmxView.PmxDraw.UpdateModel();
			this.PmxView.PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Morph, true);
			this.PmxView.PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.FrameNode, true);
		}

		/// <summary>
		/// Writes the diffed offsets, name and panel over the selected morph after confirmation.
		/// The message mentions the extra change when name or panel differ from the stored morph.
		/// </summary>
		private void UpdateEditMorph()
		{
			PmxLib.PmxMorph m = this.CreateDiffMorph();
			if (m == null || m.OffsetList.Count <= 0)
			{
				MessageBox.Show("オフセット対象がなくなりました.削除はリストから実行してください.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			var currentMorph = this.GetCurrentMorph();
			if (currentMorph == null)
			{
				return;
			}

			string msg = "";
			msg = "対象モーフを更新します.よろしいですか？";
			if (currentMorph.Name != m.Name || currentMorph.Panel != m.Panel)
			{
				msg += Environment.NewLine + "(モーフパラメータに変更点があります. 合わせて変更されます.)";
			}

			if (MessageBox.Show(msg, "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			{
				return;
			}

			// 復帰用記録
			var idxBak = this.SelectedMorphIndex;

			var undoManager = PmxView.PmxDraw.UndoManager;
			undoManager.SetUndo(
				undoManager.ConvertUndoBuffer(LegacyUndoType.MorphList, -1),
				undoManager.ConvertUndoBuffer(LegacyUndoType.ExpList, -1));

			currentMorph.FromPmxMorph(m, false);

			this.UpdatedCount++;

			m_undoCountEd = undoManager.UndoCount;

			this.PmxView.PmxDraw.UpdateModel();
			this.PmxView.PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Morph, true);
			this.PmxView.PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.FrameNode, true);

			this.SelectedMorphIndex = idxBak;
		}

		/// <summary>
		/// Re-diffs from the current shape first so the appended morph reflects the latest edits.
		/// </summary>
		private void btnMorphAppend_Click(object sender, EventArgs e)
		{
			// モーフ追加処理.
			try
			{
				UpdateTestParameter();

				AppendNewMorph();
			}
			catch (Exception) { }
		}

		private void btnMorphEditUpdate_Click(object sender, EventArgs e)
		{
			// モーフ更新処理.
			try
			{
				// The update button is only enabled in Update mode; this check covers a click in
				// New mode anyway.
				if (CurrentEditType == MorphEditType.New)
				{
					return;
				}

				UpdateTestParameter();
				UpdateEditMorph();
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Selects every vertex that has any offset, vertex or UV, in the main view.
		/// </summary>
		private void MenuItem_SelectVertex_Click(object sender, EventArgs e)
		{
			// 頂点選択
			try
			{
				var indices = m_para.GetContainIndices().ToArray();
				this.PmxView.PmxDraw.SetSelectedIndices(
					PMXDraw.SelectObjectType.Vertex,
					indices,
					true);
				this.PmxView.PmxDraw.UpdateDraw();
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Masks the main view to offset vertices; no offsets passes null.
		/// </summary>
		private void MenuItem_CollectVertex_Click(object sender, EventArgs e)
		{
			// 頂点絞込み
			try
			{
				var indices = m_para.GetContainIndices().ToArray();
				if (indices.Length == 0)
					indices = null;

				this.PmxView.PmxDraw.SetMaskingVertexIndex(indices);
				this.PmxView.PmxDraw.UpdateDraw();
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Bakes the preview weight into the offsets. Every offset is scaled by MorphValue and
		/// applied at weight 1 to the live model, and the slider returns to 1. Example: offset 0.4
		/// previewed at 0.5 becomes 0.2, so the live shape matches the previewed one. A weight of 0
		/// is refused because it would zero every offset.
		/// </summary>
		private void MenuItem_OffsetNormalize_Click(object sender, EventArgs e)
		{
			// 現在の変形を編集状態へ反映する
			try
			{
				if (m_para == null)
				{
					return;
				}
				if(this.MorphValue == 0)
				{
					MessageBox.Show("モーフ変形量が 0 になっています.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}

				MessageBox.Show("現在の変形量で編集形状を更新します." + Environment.NewLine
					+ "モーフに反映する場合は続けて追加／更新をおこなってください.", "確認", MessageBoxButtons.OK);

				m_para.OffsetScaling(this.MorphValue);

				var undoManager = this.PmxView.PmxDraw.UndoManager;
				// The vertices are captured before TransformShape moves them, so undo restores the
				// pre-scaling shape.
				undoManager.SetUndo(undoManager.CreateVertexsBuffer(m_para.GetContainIndices().ToArray(), false));

				this.TransformShape(null, 1);

				this.UpdateEditModel_Vertex(false);

				// Setting 100 runs the slider handler, which sets MorphValue to 1 and redraws the
				// preview.
				this.trkMorphValue.Value = 100;
			}
			catch (Exception) { }
		}

		/// <summary>
		/// 編集済み頂点の鏡像
		/// </summary>
		/// <param name="selected"></param>
		/// <param name="showDlg"></param>
		private void VertexMirroring(bool selected = false, bool showDlg = true)
		{
			// Copies edits to the mirrored side. For each unedited vertex near the X-mirrored
			// region of the edited ones, the nearest vertex at its mirrored position is found. If
			// that vertex was edited, its movement with X negated is added to the unedited vertex.
			int editCount = 0;

			var act = new Action(() =>
			{
				// Source set: vertices with position offsets in m_para, optionally narrowed to the
				// selection.
				var vexIndices = this.m_para.Vertex.Select(v => v.Index).ToArray();

				var draw = this.PmxView.PmxDraw;
				// Undo buffer taken before any change and registered only if at least one vertex
				// moved.
				var undoBuf = draw.UndoManager.ConvertUndoBuffer(LegacyUndoType.VertexList, -1);

				if (selected)
				{
					var selIndices = draw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
					vexIndices = vexIndices.Intersect(selIndices).ToArray();
				}

				// 編集済み頂点を検索
				const float addRule = 1;
				var editedVertex = new Dictionary<int, int>();
				var basePos = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
				var basePos2 = new Vector3(float.MinValue, float.MinValue, float.MinValue);

				var orgPmx = this.PmxView.MorphEditOrgPmx;

				int count = vexIndices.Length;
				for (int i = 0; i < count; ++i)
				{
					var vIndex = vexIndices[i];
					editedVertex.Add(vIndex, 0);

					var mPos = orgPmx.VertexList[vIndex].Position;
					// Positions are mirrored across X = 0 before the box is built, so the box
					// covers the opposite side.
					mPos.X = -mPos.X;

					basePos.X = Math.Min(basePos.X, mPos.X);
					basePos.Y = Math.Min(basePos.Y, mPos.Y);
					basePos.Z = Math.Min(basePos.Z, mPos.Z);

					basePos2.X = Math.Max(basePos2.X, mPos.X);
					basePos2.Y = Math.Max(basePos2.Y, mPos.Y);
					basePos2.Z = Math.Max(basePos2.Z, mPos.Z);
				}
				
				// Example: mirrored X from 2 to 5 widens to 1 to 6 after the margin.
				basePos -= new Vector3(addRule, addRule, addRule);
				basePos2 += new Vector3(addRule, addRule, addRule);

				// 範囲内にある、編集済みでない頂点を抽出する
				var selIndexOrg = new List<int>();
				var selVexPos = new List<Vector3>();

				// Candidates are unedited baseline vertices inside the box; all baseline positions
				// feed the nearest-vertex search.
				count = orgPmx.VertexList.Count;
				for (int i = 0; i < count; ++i)
				{
					var pos = orgPmx.VertexList[i].Position;
					selVexPos.Add(pos);

					if (!editedVertex.ContainsKey(i)
						&& basePos.X <= pos.X && pos.X <= basePos2.X
						&& basePos.Y <= pos.Y && pos.Y <= basePos2.Y
						&& basePos.Z <= pos.Z && pos.Z <= basePos2.Z)
					{
						selIndexOrg.Add(i);
					}
				}

				var nearer = new CE.FindNearVertex(selVexPos);

				var mirrorVertex = draw.Pmx.VertexList;
				PmxVertex mirVex, mirVex2;
				Vector3 movDist;

				count = selIndexOrg.Count;
				
				// 編集済み頂点の鏡像検索用辞書
				var fileteredMirror = new Dictionary<int, int>(count);

				for (int i = 0; i < count; ++i)
				{
					var orgIndex = selIndexOrg[i];

					var pos = orgPmx.VertexList[orgIndex].Position;
					pos.X = -pos.X;

					// The radius doubles after each miss. Queries run at 1, 2, 4, 8, 16 and 32,
					// then the loop stops once tryCount exceeds 5.
					float radius = 1;
					int mirIndex = -1;

					int tryCount = 0;
					int tryMax = 5;
					while (mirIndex < 0)
					{
						mirIndex = nearer.GetNearIndex(pos, radius);
						
						if(mirIndex >= 0)
						{
							break;
						}
						else
						{
							radius *= 2;
							tryCount++;
							if(tryCount > tryMax)
							{
								break;
							}
						}
					}

					// Only a match that is itself an edited vertex contributes; a match on another
					// unedited vertex is ignored.
					if (mirIndex >= 0 && editedVertex.ContainsKey(mirIndex))
					{
						// original to editing
						mirVex = mirrorVertex[mirIndex];
						mirVex2 = orgPmx.VertexList[mirIndex];

						// Movement of the edited partner from baseline to live shape, with X
						// flipped. A partner moved +0.3 in X and +0.1 in Y moves this vertex -0.3
						// in X and +0.1 in Y.
						movDist = (mirVex.Position - mirVex2.Position);
						movDist.X = -movDist.X;

						// final result
						mirrorVertex[orgIndex].Position += movDist;
						editCount++;

						if(!fileteredMirror.ContainsKey(orgIndex))
						{
							fileteredMirror.Add(orgIndex, 0);
						}
					}
				}

				if (editCount > 0)
				{
					draw.UndoManager.SetUndo(undoBuf);

					draw.UpdateModel();
					draw.SetUpdateTypeFlag(PMXDraw.UpdateType.Vertex, true);

					// 形状以外は(Sub)Viewを操作しない
					UpdateEditModel_Vertex(true);

					// The vertices that received mirrored edits become the selection.
					var selVexDicKeys = fileteredMirror.Keys.ToArray();
					draw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, selVexDicKeys, true);
					draw.UpdateDraw();
				}
			});

			if (showDlg)
			{
				// With showDlg the work is handed to OutMsgForm.ShowProc with the captured action.
				OutMsgForm.ShowProc(this.PmxView, act, "出力中");
			}
			else
			{
				act();
			}

			MessageBox.Show(editCount.ToString() + " 件の頂点位置を変更しました.", "結果");
		}

		/// <summary>
		/// Re-diffs first so the mirror source is the current set of edited vertices.
		/// </summary>
		private void MenuItem_MirrorEdit_All_Click(object sender, EventArgs e)
		{
			// 対称位置編集(全体)
			try
			{
				UpdateTestParameter();
				VertexMirroring(false);
			}
			catch (Exception) { }
		}

		private void MenuItem_MirrorEdit_Selected_Click(object sender, EventArgs e)
		{
			// 対称位置編集(選択分)
			try
			{
				this.UpdateTestParameter();
				this.VertexMirroring(true);
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Restores vertices from a reference shape, either all or the given indices. In Update
		/// mode without reset, the reference is the baseline plus the selected morph's offsets, so
		/// the morph's stored shape is restored. With reset, the plain baseline is used.
		/// FromPmxVertex copies the whole vertex, not only the morphable fields.
		/// </summary>
		private void ResetVertex(int[] vx = null, bool reset = false, bool msg = true)
		{
			// 通常は編集前の状態に戻す.
			// "reset" は形状位置を優先する.
			// msg は確認及び結果メッセージボックスを表示する

			if (msg && MessageBox.Show("編集された頂点を初期状態へ戻します.よろしいですか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
				!= DialogResult.Yes)
			{
				return;
			}

			var pmx = this.PmxView.PmxDraw.Pmx;
			var orgPmx = this.PmxView.MorphEditOrgPmx;

			if (this.CurrentEditType == MorphEditType.Update && !reset)
			{
				// 編集中モーフのオフセットで変形しておく

				var m = this.GetCurrentMorph();
				if (m != null)
				{
					var para = new MorphParameter();
					para.UpdateFromMorph(m);

					orgPmx = this.PmxView.MorphEditOrgPmx.Clone();
					para.TransformShape(orgPmx, 1, this.PmxView.MorphEditOrgPmx);
				}
			}

			// Null vx covers every index that both models have.
			int count = Math.Min(orgPmx.VertexList.Count, pmx.VertexList.Count);

			// 全指定時
			if (vx == null)
			{
				vx = Enumerable.Range(0, count).ToArray();
			}

			// Undo

			var undoManager = this.PmxView.PmxDraw.UndoManager;
			// Only the affected vertices go into the undo entry.
			undoManager.SetUndo(undoManager.CreateVertexsBuffer(vx, false));

			for (int i = 0; i < vx.Length; ++i)
				{
					var index = vx[i];

					if (CP.InRange(pmx.VertexList, index)
						&& CP.InRange(orgPmx.VertexList, index))
					{
						pmx.VertexList[index].FromPmxVertex(orgPmx.VertexList[index]);
					}
				}
				
			// 形状以外は(Sub)Viewを操作しない
			UpdateEditModel_Vertex(true);
		}

		/// <summary>
		/// Restores only the selected vertices; an empty selection does nothing.
		/// </summary>
		private void MenuItem_InitializeEdit_Selected_Click(object sender, EventArgs e)
		{
			// 編集中のモーフの編集位置まで戻す(かも)
			try
			{
				var indices = this.PmxView.PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
				if (indices.Length == 0)
				{
					return;
				}

				ResetVertex(indices);
			}
			catch (Exception) { }
		}

		private void MenuItem_InitializeEdit_Click(object sender, EventArgs e)
		{
			// 編集中モーフの初期化
			try
			{
					ResetVertex();
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Moves the selected vertices to the plain baseline with no dialogs, even in Update mode.
		/// </summary>
		private void MenuItem_SetOrgPos_Click(object sender, EventArgs e)
		{
			// 選択されている頂点をモデル位置へ移動
			try
			{
				var indices = this.PmxView.PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
				if (indices.Length == 0)
				{
					return;
				}

				ResetVertex(indices, true, false);
			}
			catch (Exception) { }
		}

		/// <summary>
		/// 指定されたファイルから形状を読み込む.
		/// </summary>
		/// <param name="path">モデルファイルのパス</param>
		public void LoadShapeFromFile(string path)
		{
			// Loads by extension: PMX directly, PMD through conversion; other paths are ignored.
			PmxS pmx = null;
			if(path.IsPmxPath())
			{
				pmx = new PmxS(path);
			}
			else if (path.IsPmdPath())
			{
				pmx = PmxConvert.PmdToPmx(new MMD_Pmd(path));
			}

			if(pmx != null)
			{
				LoadShape(pmx);
			}
		}

		/// <summary>
		/// Pushes a model undo by default, applies the loaded model's vertex data to the live model
		/// through a PmxSnapshot, then re-diffs so the loaded shape becomes the pending edit.
		/// </summary>
		public void LoadShape(PmxS pmx, bool undo = true)
		{
			if(undo)
			{
				this.PmxView.PmxDraw.UndoManager.SetUndo(LegacyUndoType.Model, 0);
			}

			var ss = new PmxSnapshot(pmx, PmxSnapshot.RootAttribute.Vertex);
			
			ss.UpdateTo(this.PmxView.PmxDraw.Pmx, 
				new PmxSnapshot.UpdateAttribute(PmxSnapshot.RootAttribute.Model), null, true);

			this.PmxView.PmxDraw.UpdateModel();
			this.PmxView.PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.All, true);

			this.UpdateEditModel_Vertex(true);
		}

		private void MenuItem_LoadFromFile_Click(object sender, EventArgs e)
		{
			// ファイルから形状読み込み
			try
			{
				using (var o = new OpenFileDialog())
				{
					// Starts the dialog at the current model's path when it has one.
					string path = ((Pmx)this.PmxView.PmxDraw.Pmx).FilePath;
					if (!string.IsNullOrEmpty(path))
					{
						o.FileName = path;
					}
					o.Filter = "PMX／PMD (*.pmx;*.pmd)|*.pmx;*.pmd|すべてのファイル (*.*)|*.*";

					if (o.ShowDialog(this) == DialogResult.OK)
					{
						path = o.FileName;
						LoadShapeFromFile(path);
					}
				}

			}
			catch (Exception) { }
		}

		private void MenuItem_SendSnapshot_Click(object sender, EventArgs e)
		{
			// モーフ編集開始時の形状を個別記憶モーフへ送る

			try
			{
				this.PmxView.SendExEditShapeToShanpshot(
					1,
					true);
			}
			catch (Exception) { }
		}

		public static string WarningMsg = "モーフ編集中は現在編集している形状で保存が行われます." + Environment.NewLine + "継続してもよろしいですか？";
		/// <summary>
		/// Shows the save warning; returns true only on Yes.
		/// </summary>
		public static bool WarningMsgOut()
		{
			return MessageBox.Show(WarningMsg, "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
				== DialogResult.Yes;
		}

		#region D&D

		/// <summary>
		/// Accepts any file drop for the drag cursor; file types are checked on drop.
		/// </summary>
		private void Event_DragEnter(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				e.Effect = DragDropEffects.Copy;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		/// <summary>
		/// Batch-creates morphs from dropped model files. At least one PMX, PMD or X path is
		/// required. If edit mode is off, it is turned on after confirmation and turned off again
		/// at the end.
		/// </summary>
		private void Event_DragDrop(object sender, DragEventArgs e)
		{
			try
			{
				var fileNames = (string[])e.Data.GetData(DataFormats.FileDrop, false);

				int count = fileNames.Length;
				bool update = false;
				for(int i = 0; i < count; ++i)
				{
					var path = fileNames[i];
					if (path.IsPmxPath() || path.IsPmdPath() || path.IsXPath())
					{
						update = true;
						break;
					}
				}

				if (!update)
				{
					return;
				}

				if (MessageBox.Show("一括でモーフを作成しますか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				{
					return;
				}

				bool editModeRecover = false;
				if (PmxView.ExEditState != PMXView.ExEditMode.MorphEdit)
				{
					if (MessageBox.Show("モーフ編集が開始されていません.有効にしてもよろしいですか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
					{
						return;
					}

					PmxView.ExEditState = PMXView.ExEditMode.MorphEdit;
					editModeRecover = true;
				}

				// 表示用モデルの倍率設定
				float scale = 1.0f;
				// Cancelling the scale dialog keeps 1.0.
				using (var d = new InputDialog())
				{
					d.Text = "モデルの倍率変更";
					d.TextString = "1.0";

					if(d.ShowDialog(this) == DialogResult.OK)
					{
						float.TryParse(d.TextString, out scale);
					}
				}

				// 出力
				var createdCount = ImportCreate(fileNames, scale);
				if (createdCount >= 0)
				{
					MessageBox.Show(createdCount.ToString() + " 件のモーフを作成しました.", "確認");
				}
				else
				{
					MessageBox.Show("モーフの作成に失敗しました.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}

				// モーフ編集を戻す
				if (editModeRecover)
				{
					PmxView.ExEditState = PMXView.ExEditMode.None;
				}
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Diffs each readable file against the baseline and adds one morph per file, named after
		/// the file without extension. Unreadable files are skipped. Returns the number of morphs
		/// added, or -1 when an exception escapes.
		/// </summary>
		private int ImportCreate(string[] paths, float scale)
		{
			try
			{
				int count = paths.Length;
				var pmxList = new List<PmxS>(count);
				var nameList = new List<string>(count);

				// 入力ファイル読み込み.
				for (int i = 0; i < count; ++i)
				{
					string path = paths[i];

					PmxS add = null;
					bool read = false;
					if (path.IsPmxPath())
					{
						try
						{
							add = new PmxS(path);
							read = true; // ReadError時skip
						}
						catch { }
					}
					else if (path.IsPmdPath())
					{
						try
						{
							add = PmxConvert.PmdToPmx(new MMD_Pmd(path));
							read = true; // ReadError時skip
						}
						catch { }
					}
					else if (path.IsXPath())
					{
						try
						{
							add = this.PmxView.PmxDraw.FromXFile(path);
							read = true; // ReadError時skip
						}
						catch { }
					}

					if (read && add != null)
					{
						pmxList.Add(add);
						nameList.Add(Path.GetFileNameWithoutExtension(path));
					}
				}

				count = pmxList.Count;
				// Scaling is skipped at 1, which leaves loaded models unchanged.
				if (scale != 1)
				{
					for (int i = 0; i < count; ++i)
					{
						CE.ChangeModelSize(pmxList[i], scale);
					}
				}

				float limit = 0.00001f;
				float.TryParse(this.txtLimitValue.Text, out limit);

				int addPanel = this.cmbMoprhPanel.SelectedIndex + 1;
				
				var morphs = new List<PmxMorph>(count);

				for (int i = 0; i < count; ++i)
				{
					MorphParameter para = new MorphParameter();
					para.UpdateOffset(this.PmxView.MorphEditOrgPmx, pmxList[i], limit, true);

					// Vertex kind is preferred; a file with only UV changes gets its lowest
					// non-empty UV kind.
					int normalType = NormalizeKindIndex(0, para); 
					var m = this.CreateDiffMorph(
						nameList[i],
						addPanel,
						normalType,
						para);

					if (m != null)
					{
						morphs.Add(m);
					}
				}
				
				if (morphs.Count > 0)
				{
					// 作成用出力.
					var undoManager = PmxView.PmxDraw.UndoManager;
					// One undo entry covers the whole batch.
					undoManager.SetUndo(
						undoManager.ConvertUndoBuffer(LegacyUndoType.MorphList, -1),
						undoManager.ConvertUndoBuffer(LegacyUndoType.ExpList, -1));

					var pmx = this.PmxView.PmxDraw.Pmx;

					int pre = pmx.MorphList.Count;
					pmx.MorphList.AddRange(morphs);

					count = morphs.Count;
					for (int i = 0; i < count; ++i)
					{
						// 表示枠へ追加
						pmx.ExpNode.ElementList.Add(new PmxNode.NodeElement
						{
							ElementType = PmxNode.ElementType.Morph,
							Index = pre + i
						});
					}

					// One increment per batch is enough, since EndMorphEdit only checks for a
					// count above zero.
					UpdatedCount++;

					PmxView.PmxDraw.UpdateModel();
					PmxView.PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Morph, true);
					PmxView.PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.FrameNode, true);
				}

				return count;
			}
			catch { return -1; }
		}
		
		#endregion

		/// <summary>
		/// 0 selects the two-entry multiply-then-add form, 1 the single difference-add form.
		/// </summary>
		private int m_matrerialMorphMode = 0;
		/// <summary>
		/// Builds a material morph from materials whose diffuse, ambient, specular, power, edge
		/// size or edge color differ from the baseline. Only indices present in both models are
		/// compared.
		/// </summary>
		private void MenuItem_CreateMatrerialMorph_Click(object sender, EventArgs e)
		{
			// 現モデルを元にした材質モーフの新規作成
			try
			{
				// 材質変形しているものを調べる.

				var pmx = this.PmxView.PmxDraw.Pmx;
				var orgPmx = this.PmxView.MorphEditOrgPmx;

				int count = Math.Min(pmx.MaterialList.Count, orgPmx.MaterialList.Count);
				var materialIndices = new List<int>(count);
				for (int i = 0; i < count; ++i)
				{
					var mOrg = orgPmx.MaterialList[i];
					var m = pmx.MaterialList[i];

					if (mOrg.Diffuse != m.Diffuse ||
						mOrg.Ambient != m.Ambient ||
						mOrg.Specular != m.Specular ||
						mOrg.Power != m.Power ||
						mOrg.EdgeSize != m.EdgeSize ||
						mOrg.EdgeColor != m.EdgeColor)
					{
						materialIndices.Add(i);
					}
				}

				if (materialIndices.Count <= 0)
				{
					MessageBox.Show("モーフ対象材質がありません.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}

				if (MessageBox.Show("現在状態へ変化する材質モーフを新規追加します.よろしいですか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
					!= DialogResult.Yes)
				{
					return;
				}

				// 作成.

				var morphData 
					= new List<PmxMaterialMorph>(materialIndices.Count 
					*
					(m_matrerialMorphMode == 0 ? 2 : 1));

				for (int i = 0; i < materialIndices.Count; ++i)
				{
					PmxMaterialMorph.MorphData md;
					md = new PmxMaterialMorph.MorphData();

					int index = materialIndices[i];

					var mOrg = orgPmx.MaterialList[index];
					var m = pmx.MaterialList[index];

					switch (m_matrerialMorphMode)
					{
						// A MUL entry built from Clear with the ADD op type, with tex, sphere and
						// toon factors set to 1, then an ADD entry holding the current absolute
						// values. Specular W carries Power.
						case 0: // 0乗算 + 加算
							md.Diffuse = m.Diffuse.ToVector4();
							md.Ambient = new Color4(m.Ambient).ToVector3();
							md.Specular = new Color4(m.Specular).ToVector4();
							md.Specular.W = m.Power;
							md.EdgeSize = m.EdgeSize;
							md.EdgeColor = m.EdgeColor.ToVector4();
							md.Tex = Vector4.Zero;
							md.Sphere = Vector4.Zero;
							md.Toon = Vector4.Zero;

							var mdMul = new PmxMaterialMorph.MorphData();
							mdMul.Clear(PmxMaterialMorph.OpType.ADD);
							mdMul.Tex = new Vector4(1, 1, 1, 1);
							mdMul.Sphere = new Vector4(1, 1, 1, 1);
							mdMul.Toon = new Vector4(1, 1, 1, 1);

							morphData.Add(new PmxMaterialMorph(index, mdMul, PmxMaterialMorph.OpType.MUL));
							morphData.Add(new PmxMaterialMorph(index, md, PmxMaterialMorph.OpType.ADD));

							break;

						// A single ADD entry with the difference: diffuse alpha changing from 1.0
						// to 0.4 is stored as -0.6.
						case 1: // 加算
							md.Diffuse = m.Diffuse.ToVector4() - mOrg.Diffuse.ToVector4();
							md.Ambient = new Color4(m.Ambient).ToVector3() - new Color4(mOrg.Ambient).ToVector3();
							md.Specular = new Color4(m.Specular).ToVector4() - new Color4(mOrg.Specular).ToVector4();
							md.Specular.W = m.Power - mOrg.Power;
							md.EdgeSize = m.EdgeSize - mOrg.EdgeSize;
							md.EdgeColor = m.EdgeColor.ToVector4() - mOrg.EdgeColor.ToVector4();
							md.Tex = Vector4.Zero;
							md.Sphere = Vector4.Zero;
							md.Toon = Vector4.Zero;

							morphData.Add(new PmxMaterialMorph(index, md, PmxMaterialMorph.OpType.ADD));
							break;
					}
				}

				// モーフとしてコレクションに格納する
				var m2 = new PmxMorph();
				// Name and panel come from the form, as for vertex morphs.
				m2.Name = this.txtMorphName.Text;
				m2.Panel = this.cmbMoprhPanel.SelectedIndex + 1;
				m2.Kind = PmxMorph.OffsetKind.MATERIAL;
				m2.OffsetList.AddRange(morphData);

				var undoManager = this.PmxView.PmxDraw.UndoManager;
				undoManager.SetUndo(
					undoManager.ConvertUndoBuffer(LegacyUndoType.MorphList, -1),
					undoManager.ConvertUndoBuffer(LegacyUndoType.ExpList, -1));

				pmx.MorphList.Add(m2);

				// 表示枠へ追加
				pmx.ExpNode.ElementList.Add(new PmxNode.NodeElement
				{
					ElementType = PmxNode.ElementType.Morph,
					Index = pmx.MorphList.Count - 1
				});

				this.UpdatedCount++;

				this.PmxView.PmxDraw.UpdateModel();
				this.PmxView.PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Morph, true);
				this.PmxView.PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.FrameNode, true);

				MessageBox.Show("追加しました.", "結果", MessageBoxButtons.OK);
			}
			catch (Exception) { }
		}

		// 材質モーフの加算方式

		private void MenuItem_MaterialMorphMode1_MulZeroAdd_Click(object sender, EventArgs e)
		{
			try
			{
				this.m_matrerialMorphMode = 0;
				this.MenuItem_MaterialMorphMode1_MulZeroAdd.Checked = true;
				this.MenuItem_MaterialMorphMode2_Add.Checked = false;
			}
			catch (Exception) { }
		}

		private void MenuItem_MaterialMorphMode2_Add_Click(object sender, EventArgs e)
		{
			try
			{
				this.m_matrerialMorphMode = 1;
				this.MenuItem_MaterialMorphMode1_MulZeroAdd.Checked = false;
				this.MenuItem_MaterialMorphMode2_Add.Checked = true;
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Only shows the SubView; it is never hidden from here.
		/// </summary>
		private void lblShowSubView_Click(object sender, EventArgs e)
		{
			try
			{
				if (!this.PmxView.SubView.Visible)
				{
					this.PmxView.SubView.Visible = true;
				}
			}
			catch (Exception) { }
		}
		
		/// <summary>
		/// Holds one offset array per channel: position, UV and four additional UVs. Clear keeps
		/// every array non-null, so length checks never fail.
		/// </summary>
		private class MorphParameter
		{
			public PmxVertexMorph[] Vertex { get; private set; }
			public PmxUVMorph[] UV { get; private set; }
			public PmxUVMorph[] UVA1 { get; private set; }
			public PmxUVMorph[] UVA2 { get; private set; }
			public PmxUVMorph[] UVA3 { get; private set; }
			public PmxUVMorph[] UVA4 { get; private set; }

			public bool ContainVertex { get { return (this.Vertex.Length > 0); } }
			public bool ContainUV { get { return (this.UV.Length > 0); } }
			public bool ContainUVA1 { get { return (this.UVA1.Length > 0); } }
			public bool ContainUVA2 { get { return (this.UVA2.Length > 0); } }
			public bool ContainUVA3 { get { return (this.UVA3.Length > 0); } }
			public bool ContainUVA4 { get { return (this.UVA4.Length > 0); } }

			public MorphParameter()
			{
				this.Clear();
			}

			public void Clear()
			{
				this.Vertex = new PmxVertexMorph[0];
				this.UV = new PmxUVMorph[0];
				this.UVA1 = new PmxUVMorph[0];
				this.UVA2 = new PmxUVMorph[0];
				this.UVA3 = new PmxUVMorph[0];
				this.UVA4 = new PmxUVMorph[0];
			}

			/// <summary>
			/// Vertex diffs are always taken; the five UV channels only with uv set. Channel 0 is
			/// the main UV and 1 to 4 the additional ones. Offsets smaller than limit are left out,
			/// per the CE helpers it calls.
			/// </summary>
			public void UpdateOffset(Pmx org, Pmx pmx, float limit, bool uv = false)
			{
				this.Clear();

				this.Vertex = CE.GetVertexMorph_DifferVertex(org.VertexList, pmx.VertexList, limit).ToArray();
				
				if(uv)
				{
					this.UV = CE.GetUVMorph_DifferVertex(org.VertexList, pmx.VertexList, 0, limit).ToArray();
					this.UVA1 = CE.GetUVMorph_DifferVertex(org.VertexList, pmx.VertexList, 1, limit).ToArray();
					this.UVA2 = CE.GetUVMorph_DifferVertex(org.VertexList, pmx.VertexList, 2, limit).ToArray();
					this.UVA3 = CE.GetUVMorph_DifferVertex(org.VertexList, pmx.VertexList, 3, limit).ToArray();
					this.UVA4 = CE.GetUVMorph_DifferVertex(org.VertexList, pmx.VertexList, 4, limit).ToArray();
				}
			}

			/// <summary>
			/// Only the array matching the morph's kind is filled; other kinds leave every array
			/// empty. Each slot is written by one Parallel.For iteration.
			/// </summary>
			public void UpdateFromMorph(PmxMorph m)
			{
				this.Clear();

				int count = m.OffsetList.Count;
				switch (m.Kind)
				{
					case PmxMorph.OffsetKind.VERTEX:
						this.Vertex = new PmxVertexMorph[m.OffsetList.Count];
						Parallel.For(0, count, i =>
						{
							this.Vertex[i] = (PmxVertexMorph)((m.OffsetList[i] as PmxVertexMorph).Clone());
						});
						break;

					case PmxMorph.OffsetKind.UV:
						this.UV = new PmxUVMorph[m.OffsetList.Count];
						Parallel.For(0, count, i =>
						{
							this.UV[i] = (PmxUVMorph)((m.OffsetList[i] as PmxUVMorph).Clone());
						});
						break;

					case PmxMorph.OffsetKind.UVA1:
						this.UVA1 = new PmxUVMorph[m.OffsetList.Count];
						Parallel.For(0, count, i =>
						{
							this.UVA1[i] = (PmxUVMorph)((m.OffsetList[i] as PmxUVMorph).Clone());
						});
						break;

					case PmxMorph.OffsetKind.UVA2:
						this.UVA2 = new PmxUVMorph[m.OffsetList.Count];
						Parallel.For(0, count, i =>
						{
							this.UVA2[i] = (PmxUVMorph)((m.OffsetList[i] as PmxUVMorph).Clone());
						});
						break;

					case PmxMorph.OffsetKind.UVA3:
						this.UVA3 = new PmxUVMorph[m.OffsetList.Count];
						Parallel.For(0, count, i =>
						{
							this.UVA3[i] = (PmxUVMorph)((m.OffsetList[i] as PmxUVMorph).Clone());
						});
						break;

					case PmxMorph.OffsetKind.UVA4:
						this.UVA4 = new PmxUVMorph[m.OffsetList.Count];
						Parallel.For(0, count, i =>
						{
							this.UVA4[i] = (PmxUVMorph)((m.OffsetList[i] as PmxUVMorph).Clone());
						});
						break;
				}
			}

			/// <summary>
			/// Sorted, duplicate-free union of vertex indices across all six arrays.
			/// </summary>
			public IEnumerable<int> GetContainIndices()
			{
				return Vertex.Select(m => m.Index).Union(
					UV.Select(m => m.Index)).Union(
					UVA1.Select(m => m.Index)).Union(
					UVA2.Select(m => m.Index)).Union(
					UVA3.Select(m => m.Index)).Union(
					UVA4.Select(m => m.Index)).OrderBy(i => i);
			}

			/// <summary>
			/// Same union as GetContainIndices without position offsets.
			/// </summary>
			public IEnumerable<int> GetContainUVIndices()
			{
				return UV.Select(m => m.Index).Union(
					UVA1.Select(m => m.Index)).Union(
					UVA2.Select(m => m.Index)).Union(
					UVA3.Select(m => m.Index)).Union(
					UVA4.Select(m => m.Index)).OrderBy(i => i);
			}

			/// <summary>
			/// Multiplies every offset in place; scaling by 0.5 halves each movement.
			/// </summary>
			public void OffsetScaling(float val)
			{
				int count = this.Vertex.Length;
				Parallel.For(0, count, i =>
				{
					this.Vertex[i].Offset *= val;
				});

				count = this.UV.Length;
				Parallel.For(0, count, i =>
				{
					this.UV[i].Offset *= val;
				});
				count = this.UVA1.Length;
				Parallel.For(0, count, i =>
				{
					this.UVA1[i].Offset *= val;
				});
				count = this.UVA2.Length;
				Parallel.For(0, count, i =>
				{
					this.UVA2[i].Offset *= val;
				});
				count = this.UVA3.Length;
				Parallel.For(0, count, i =>
				{
					this.UVA3[i].Offset *= val;
				});
				count = this.UVA4.Length;
				Parallel.For(0, count, i =>
				{
					this.UVA4[i].Offset *= val;
				});
			}

			/// <summary>
			/// Copies only position, UV and the four additional UVs, for indices present in both
			/// models.
			/// </summary>
			public static void ClearShape(Pmx pmx, Pmx org)
			{
				int count = Math.Min(org.VertexList.Count, pmx.VertexList.Count);
				Parallel.For(0, count, i =>
				{
					pmx.VertexList[i].Position = org.VertexList[i].Position;
					pmx.VertexList[i].UV = org.VertexList[i].UV;
					for (int x = 0; x < 4; ++x)
					{
						pmx.VertexList[i].UVA[x] = org.VertexList[i].UVA[x];
					}
				});
			}

			/// <summary>
			/// Optionally resets the target to org first, then adds each offset times value.
			/// Indices outside the target's vertex list are skipped. For the main UV only the X and
			/// Y of the offset are applied.
			/// </summary>
			public void TransformShape(Pmx pmx, float value = 1, Pmx org = null)
			{
				if (org != null)
				{
					ClearShape(pmx, org);
				}

				int count = this.Vertex.Length;
				Parallel.For(0, count, i =>
				{
					int index = this.Vertex[i].Index;
					if (!CP.InRange(pmx.VertexList, index))
					{
						return;
					}

					pmx.VertexList[index].Position
						+= (Vertex[i].Offset * value);
				});

				count = this.UV.Length;
				Parallel.For(0, count, i =>
				{
					int index = this.UV[i].Index;
					if (!CP.InRange(pmx.VertexList, index))
					{
						return;
					}

					pmx.VertexList[index].UV.X
						+= (UV[i].Offset.X * value);
					pmx.VertexList[index].UV.Y
						+= (UV[i].Offset.Y * value);
				});

				count = this.UVA1.Length;
				Parallel.For(0, count, i =>
				{
					int index = this.UVA1[i].Index;
					if (!CP.InRange(pmx.VertexList, index))
					{
						return;
					}

					pmx.VertexList[index].UVA[0]
						+= (UVA1[i].Offset * value);
				});

				count = this.UVA2.Length;
				Parallel.For(0, count, i =>
				{
					int index = this.UVA2[i].Index;
					if (!CP.InRange(pmx.VertexList, index))
					{
						return;
					}

					pmx.VertexList[index].UVA[1]
						+= (UVA2[i].Offset * value);
				});

				count = this.UVA3.Length;
				Parallel.For(0, count, i =>
				{
					int index = this.UVA3[i].Index;
					if (!CP.InRange(pmx.VertexList, index))
					{
						return;
					}

					pmx.VertexList[index].UVA[2]
						+= (UVA3[i].Offset * value);
				});

				count = this.UVA4.Length;
				Parallel.For(0, count, i =>
				{
					int index = this.UVA4[i].Index;
					if (!CP.InRange(pmx.VertexList, index))
					{
						return;
					}

					pmx.VertexList[index].UVA[3]
						+= (UVA4[i].Offset * value);
				});
			}
		}
	}
}
