/*
 * Hosts a model pose-transform window that shows and edits its own copy of the main view's PMX
 * model. The constructor builds a PMXDrawTransform renderer on pict1 that shares the main drawer's
 * Manager, creates the setting, select, send, slider and morph-slider windows, chains them to this
 * form with FollowCtrl, and wires menu and toolbar items to the renderer's change events. The main
 * PMXView's InitializedModel and ExEditStateChanged events lead to SetPmx through UpdateTransDraw
 * or UpdateTransformedModel, which saves the current pose and selection around the reload. While
 * the form is hidden, reloads are only recorded in m_initPmxFlag or m_updateFlag and are applied
 * when it is shown or activated. m_initFlag is raised while code sets control states, so the
 * CheckedChanged handlers do not write those values back to the renderer.
 */
using PmxEditor;
using PmxLib;
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace PmxViewForm {
	/** Transform表示ウィンドウ */
	partial class TransformView : Form, PEPlugin.View.IPETransformViewConnector, PEPlugin.View.IPESizableWindowConnector, PEPlugin.View.IPEBaseWindowConnector, PEPlugin.View.IPXBodyJointVisibleChange {

		// ---------------------------------------------------
		// フィールド

		private bool m_ctrlPanelState = true;
		private int m_index = -1;

		/// <summary>
		/// Slot 0 is set true in the constructor. Slots 1–3 hold the Send, Slider and MorphSlider
		/// window visibility while this form is hidden. Slot 4 holds the send-selected-bone menu
		/// check while TransformSync mode forces it off.
		/// </summary>
		private bool[] m_visibleFlag = new bool[5];

		// ---------------------------------------------------
		// コンストラクタ

		public TransformView(PMXView view) {
			InitializeComponent();

			this.CloseHide = new FormCloseHide(this);

			// 正規化非表示
			this.MenuItem_SaveModel.ToolTipText = "Shift+ : 正規化有効反転";
			this.MenuItem_PushArchive.ToolTipText = "Shift+ : 正規化有効反転";
			this.MenuItem_SetupCurrentPose.ToolTipText = "Shift+ : 正規化有効反転";

			this.PmxView = view;
			// InitializedModel can trigger a reload right away, while UpdatedModel only raises
			// m_updateFlag so the reload waits for activation or showing.
			this.PmxView.PmxDraw.InitializedModel += new EventHandler<PMXDraw.PmxEventArgs>(Event_InitializedModel);
			this.PmxView.PmxDraw.UpdatedModel += new EventHandler<PMXDraw.UpdatedEventArgs>(Event_UpdatedModel);

			// Panel2's minimum width is fixed at its designer width and it is the FixedPanel, so
			// resizing the form only changes Panel1 (the one holding the render view), which may
			// shrink down to 1 pixel.
			this.Panel2_Width = this.panel2.Width;
			this.splitContainer1.Panel1MinSize = 1;
			this.splitContainer1.Panel2MinSize = this.Panel2_Width;
			this.splitContainer1.FixedPanel = FixedPanel.Panel2;

			// 描画クラス
			this.TransDraw = new PMXDrawTransform(this, pict1, PmxView.PmxDraw.Manager);
			this.MenuItem_EnableHandleCenter.Checked = this.TransDraw.EnableHandleCenter;

			// 設定ビュー
			this.SettingView = new PmxViewSetting();
			this.SettingView.Owner = this;
			this.SettingView.ViewSetting_DefaultFileName = "_TransView.vdt";
			this.SettingView.Initialize(this.TransDraw);
			this.SettingView.Activated += Event_Activated;

			// ツール追加.
			this.SettingView.SetViewToolControl(this.vtCtrl);

			// セレクトビュー
			this.SelectView = new PmxViewSelector();
			this.SelectView.Owner = this;
			this.SelectView.Initialize(this.TransDraw);
			this.SelectView.SetNonEditMode();
			this.SelectView.VisibleChanged += Event_SelectView_VisibleChanged;

			this.TransDraw.InitializeDevice();
			this.TransDraw.SelectedChanged += new EventHandler<PMXDraw.SelectedChangedEventArgs>(Event_SelectedChanged);

			// 初期設定
			this.TransDraw.PmxModel.EnableShadow = true;
			this.TransDraw.PmxModel.ShowSelfShadow = false;
			this.TransDraw.PmxModel.ShowFloorShadow = true;

			this.SettingView.InitializeView();
			this.PmxView.ExEditStateChanged += new EventHandler(Event_ExEditStateChanged);

			// デフォルトラベル表示
			SetDefaultLabel(this.dlMoveX, DragLabelAxis.X);
			SetDefaultLabel(this.dlMoveY, DragLabelAxis.Y);
			SetDefaultLabel(this.dlMoveZ, DragLabelAxis.Z);
			SetDefaultLabel(this.dlRotateX, DragLabelAxis.X);
			SetDefaultLabel(this.dlRotateY, DragLabelAxis.Y);
			SetDefaultLabel(this.dlRotateZ, DragLabelAxis.Z);

			// IValue Lock
			SetIValueLock(false, false);

			this.InitializeCtrlEvent();

			this.m_visibleFlag[0] = true;

			// 物理パラメータ表示
			this.TransDraw.EnablePhysicsChanged += (sender, e) => {
				try {
					this.MenuItem_Physics.Checked = TransDraw.EnablePhysics;
					this.tbPhysics.Checked = TransDraw.EnablePhysics;
				} catch (Exception) { }
			};

			// リアルタイム更新
			this.TransDraw.RealtimeUpdateChanged += (sender, e) => {
				try {
					this.MenuItem_RealtimeMode.Checked = this.TransDraw.RealtimeUpdate;
					this.tbRealtime.Checked = this.TransDraw.RealtimeUpdate;
				} catch (Exception) { }
			};

			// FPS表示
			this.TransDraw.ShowFPSChanged += (sender, e) => {
				try {
					this.MenuItem_FPS_Visible.Checked = this.TransDraw.ShowFPS;
				} catch (Exception) { }
			};

			// モーション再生
			this.TransDraw.EnableMotionChanged += (sender, e) => {
				try {
					// The motion list window is created lazily on the first switch to motion on;
					// m_vmdList stays null until then, and ReleaseView closes it and sets it back
					// to null.
					if (this.TransDraw.EnableMotion && m_vmdList == null) { // 最初のON
						// 初回作成.
						this.InitializeVmdList();
					}
					this.MenuItem_MotionPlay.Checked = this.TransDraw.EnableMotion;
					this.tbMotion.Checked = this.TransDraw.EnableMotion;
				} catch (Exception) { }
			};

			// IK有効状態
			this.TransDraw.IKEnableChanged += (sender, e) => {
				try {
					this.RefferIKState();
				} catch (Exception) { }
			};

			// モーション転送から除外
			this.TransDraw.ExcludeTransformedChanged += (sender, e) => {
				try {
					this.MenuItem_ExcludeMotion.Checked = this.TransDraw.ExcludeTransformed;
				} catch (Exception) { }
			};

			// ノード選択
			this.InitializeNodeSelector();

			// コンポーネント群.
			this.SendView = new TransSendView();
			this.SendView.SetParentView(this);
			this.SendView.VisibleChanged += (sender, e) => {
				try {
					this.MenuItem_Send.Checked = this.SendView.Visible;
					this.tbOp2_Send.Checked = this.SendView.Visible;
					if (this.SendView.Visible) {
						// m_sendVisible is only ever set to true here, so it records that the Send
						// window has been shown at least once.
						m_sendVisible = true;
					}
				} catch (Exception) { }
			};
			this.SendView.Activated += Event_Activated;
			// One toggle handler is shared by the menu item and the toolbar button, so both flip
			// the same window's visibility.
			EventHandler SendFormShowHide = (sender, e) => {
				try {
					this.SendView.Visible = !this.SendView.Visible;
				} catch (Exception) { }
			};
			this.MenuItem_Send.Click += SendFormShowHide;
			this.tbOp2_Send.Click += SendFormShowHide;
			// Slots 2 and 3 also start false by default, so the first time this form becomes
			// visible the restore step in TransformView_VisibleChanged keeps the Send, Slider and
			// MorphSlider windows hidden.
			this.m_visibleFlag[1] = false; // この時点では非表示にしておく

			// スライダー
			this.SliderView = new TransSlider();
			this.SliderView.SetParentView(this);
			this.SliderView.VisibleChanged += (sender, e) => {
				try {
					this.MenuItem_Slider.Checked = this.SliderView.Visible;
					this.tbOp3_PoseSlider.Checked = this.SliderView.Visible;
					if (this.SliderView.Visible) {
						m_sliderVisible = true;
					}
				} catch (Exception) { }
			};
			this.SliderView.Activated += Event_Activated;
			EventHandler SliderFormShowHide = (sender, e) => {
				try {
					this.SliderView.Visible = !this.SliderView.Visible;
				} catch (Exception) { }
			};
			this.MenuItem_Slider.Click += SliderFormShowHide;
			this.tbOp3_PoseSlider.Click += SliderFormShowHide;

			// モーフスライダー
			this.MorphSliderView = new TransMorphSlider();
			this.MorphSliderView.SetParentView(this);
			this.MorphSliderView.VisibleChanged += (sender, e) => {
				try {
					this.MenuItem_MorphSlider.Checked = this.MorphSliderView.Visible;
					this.tbOp4_MorphSlider.Checked = this.MorphSliderView.Visible;
					if (this.MorphSliderView.Visible) {
						m_mSliderVisible = true;
					}
				} catch (Exception) { }
			};
			this.MorphSliderView.Activated += Event_Activated;
			EventHandler MorphSliderFormShowHide = (sender, e) => {
				try {
					this.MorphSliderView.Visible = !this.MorphSliderView.Visible;
				} catch (Exception) { }
			};
			this.MenuItem_MorphSlider.Click += MorphSliderFormShowHide;
			this.tbOp4_MorphSlider.Click += MorphSliderFormShowHide;

			// カメラコントロール
			this.cmCtrl.SetPmxDraw(this.TransDraw);
			ExpandCameraCtrl();
			this.tbOpC1_Handle.Image = PmxEditorLib.Properties.Resources.ic14_handle;
			this.tbRealtime.Image = PmxEditorLib.Properties.Resources.ic16_rl;

			// ツールチェック外部反映
			this.TransDraw.SelectModeChanged += Event_SelectChanged;
			this.TransDraw.EnableSelectChanged += Event_SelectChanged;

			// 選択チェック変更
			this.tbObj1_Vertex.CheckedChanged += Event_tbOnj_CheckedChanged;
			this.tbObj2_Face.CheckedChanged += Event_tbOnj_CheckedChanged;
			this.tbObj3_Bone.CheckedChanged += Event_tbOnj_CheckedChanged;
			this.tbObj4_Body.CheckedChanged += Event_tbOnj_CheckedChanged;
			this.tbObj5_Joint.CheckedChanged += Event_tbOnj_CheckedChanged;
			this.tbRegion1_Point.Click       += Event_tbRegion_Click;
			this.tbRegion2_Box.Click         += Event_tbRegion_Click;
			this.tbRegion4_Arc.Click         += Event_tbRegion_Click;
			this.tbRegion5_Face.Click        += Event_tbRegion_Click;
			this.tbRegion6_Phi.Click         += Event_tbRegion_Click;
			this.tbRegion3_Free.Click        += Event_tbRegion_Click;
			this.tbOpC1_Handle.CheckedChanged += (sender, e) => {
				try {
					// RefferToolState sets Checked under m_initFlag; returning here keeps that
					// sync from being pushed back into the renderer.
					if (this.m_initFlag) {
						return;
					}
					this.TransDraw.ShowTransformHandle = this.tbOpC1_Handle.Checked;
					// Reapplying the bone handle to the currently selected bone makes the
					// show/hide change take effect on the handle that is already displayed.
					this.TransDraw.SetBoneHandle( this.TransDraw.GetSelectedIndex(PMXDraw.SelectObjectType.Bone), false );
					this.TransDraw.UpdateDraw();
				} catch (Exception) {
				}
			};
			this.TransDraw.TransUndoManager.UndoCountChanged += (sender, e) => {
				try {
					// Undo and Redo are enabled only while their counts are nonzero, updated
					// whenever the undo manager reports a count change.
					this.MenuItem_Undo.Enabled = this.TransDraw.TransUndoManager.UndoCount != 0;
				} catch (Exception) {
				}
			};
			this.TransDraw.TransUndoManager.RedoCountChanged += (sender, e) => {
				try {
					this.MenuItem_Redo.Enabled = this.TransDraw.TransUndoManager.RedoCount != 0;
				} catch (Exception) {
				}
			};

			m_followCtrl = new FollowCtrl(this, null); // 作成のみ行い、オーナーはセットしない.
			m_followCtrl.SetLocationChangedEvant(); // LocationChangedの後にフォローさせる.
			// All five child windows are registered with the follow controller so they move with
			// this form.
			m_followCtrl.CreateChild(SettingView);
			m_followCtrl.CreateChild(SelectView);
			m_followCtrl.CreateChild(SendView);
			m_followCtrl.CreateChild(SliderView);
			m_followCtrl.CreateChild(MorphSliderView);

			// セレクタの読み込み.
			this.TransDraw.SelectMode = PMXDraw.SelectModeType.Phi;
			this.TransDraw.SetAllEnableSelect(false);
			this.TransDraw.EnableSelect_Bone = true;
			this.SettingView.LoadDefaultSetting();
			RefferToolState();

			// ドラッグアンドドロップ
			this.AllowDrop = true;
			this.DragEnter += (Event_DragEnter);
			this.DragDrop += (Event_DragDrop);

			// テキストボックスフォーカス管理
			txtIRotateX.Enter += Event_TextCtrl_Enter;
			txtIRotateX.Leave += Event_TextCtrl_Leave;
			txtIRotateY.Enter += Event_TextCtrl_Enter;
			txtIRotateY.Leave += Event_TextCtrl_Leave;
			txtIRotateZ.Enter += Event_TextCtrl_Enter;
			txtIRotateZ.Leave += Event_TextCtrl_Leave;
			txtIMoveX.Enter   += Event_TextCtrl_Enter;
			txtIMoveX.Leave   += Event_TextCtrl_Leave;
			txtIMoveY.Enter   += Event_TextCtrl_Enter;
			txtIMoveY.Leave   += Event_TextCtrl_Leave;
			txtIMoveZ.Enter   += Event_TextCtrl_Enter;
			txtIMoveZ.Leave   += Event_TextCtrl_Leave;
			txtIScaleX.Enter  += Event_TextCtrl_Enter;
			txtIScaleX.Leave  += Event_TextCtrl_Leave;
			txtIScaleY.Enter  += Event_TextCtrl_Enter;
			txtIScaleY.Leave  += Event_TextCtrl_Leave;
			txtIScaleZ.Enter  += Event_TextCtrl_Enter;
			txtIScaleZ.Leave  += Event_TextCtrl_Leave;
			txtMorphValue.Enter += Event_TextCtrl_Enter;
			txtMorphValue.Leave += Event_TextCtrl_Leave;

			m_tip = new System.Windows.Forms.ToolTip();
			CE.SetToolTipParam(m_tip, true, 300, 10);
			m_tip.SetToolTip(this.btnSetMotionMorph, "ﾓｰｼｮﾝ変形の現ﾌﾚｰﾑﾓｰﾌ量を取得設定(取得対象はﾓｰｼｮﾝによるﾓｰﾌ変形が固定されるので注意／ﾘｾｯﾄで復元可).");
			m_tip.SetToolTip(this.chkMorphCheck, "モーフ選択対象を即時変形適用します.");
			m_tip.SetToolTip(this.btnMorphValue_Offset, "左クリック(←:-0.1) | 右クリック(→:+0.1) ※Ctrl+:±0.05／Shift+:±0.2");

			// Morphリストでドラッグでモーフ値変更.
			m_morphDrag = new DragEventManager( this.lstMorph );
			// Horizontal drags on the morph list adjust the morph trackbar by twice the mouse
			// step, clamped to its range. For example, with value 500 and a step of 10 the result
			// is 520; with Maximum 1000, value 995 and a step of 5 it becomes 1005 and clamps to
			// 1000. Drags do nothing when no morph is selected.
			m_morphDrag.Event_Drag += (sender, e) => {
				try {
					if( this.lstMorph.SelectedIndex < 0 ) {
						return;
					}
					int morphVal = this.trkMorphValue.Value;
					morphVal += e.GapOnce.X * 2;
					morphVal = morphVal < this.trkMorphValue.Minimum ? this.trkMorphValue.Minimum : morphVal;
					morphVal = morphVal > this.trkMorphValue.Maximum ? this.trkMorphValue.Maximum : morphVal;
					this.trkMorphValue.Value = morphVal;
				} catch( Exception ) {
				}
			};

			// Morphボタンをリピートボタンに.
			m_repeat = new MouseRepeater( this.btnMorphValue_Offset, Event_btnMorphValue_Offset_MouseDown );

		}

		// カメラコントロールメニュー拡張.
		private void ExpandCameraCtrl() {
			// The items are appended to the camera control's context menu in this order; entries
			// paired with null get no click handler, and the same separator item is passed twice.
			this.cmCtrl.AppendContextMenuItems(
				new CameraCtrl.ContextMenuItem( MenuItem_CameraRotateOrg, null ),
				new CameraCtrl.ContextMenuItem( MenuItem_CameraRotateOrg_Init, MenuItem_CameraRotateOrg_Init_Click ),
				new CameraCtrl.ContextMenuItem( MenuItem_CameraRotate_Sep2, null ),
				new CameraCtrl.ContextMenuItem( MenuItem_CameraRotateOrg_Vertex, MenuItem_CameraRotateOrg_Vertex_Click ),
				new CameraCtrl.ContextMenuItem( MenuItem_CameraRotateOrg_Bone, MenuItem_CameraRotateOrg_Bone_Click ),
				new CameraCtrl.ContextMenuItem( MenuItem_CameraRotateOrg_Face, MenuItem_CameraRotateOrg_Face_Click ),
				new CameraCtrl.ContextMenuItem( MenuItem_CameraRotate_Sep2, null ),
				new CameraCtrl.ContextMenuItem( MenuItem_CameraRotateOrg_VCopy, MenuItem_CameraRotateOrg_VCopy_Click )
			);
		}

		// 何かを開放する
		public void ReleaseView() {
			// Each child window has CloseHide.Enable turned off before Close. Its field is then
			// set to null, so a second call skips it, and the renderer is disposed last.
			if( m_physicsSetting != null ) {
				m_physicsSetting.CloseHide.Enable = false;
				m_physicsSetting.Close();
				m_physicsSetting = null;
			}
			if( m_vmdList != null ) {
				m_vmdList.Close();
				m_vmdList = null;
			}
			if( this.SelectView != null ) {
				this.SelectView.CloseHide.Enable = false;
				this.SelectView.Close();
				this.SelectView = null;
			}
			if( this.SettingView != null ) {
				this.SettingView.CloseHide.Enable = false;
				this.SettingView.Close();
				this.SettingView = null;
			}
			if( this.MorphSliderView != null ) {
				this.MorphSliderView.CloseHide.Enable = false;
				this.MorphSliderView.Close();
				this.MorphSliderView = null;
			}
			if( this.SliderView != null ) {
				this.SliderView.CloseHide.Enable = false;
				this.SliderView.Close();
				this.SliderView = null;
			}
			if( this.SendView != null ) {
				this.SendView.CloseHide.Enable = false;
				this.SendView.Close();
				this.SendView = null;
			}
			if( this.TransDraw != null ) {
				this.TransDraw.Dispose();
				this.TransDraw = null;
			}
		}

		// --------------------------------------------------

		private void Event_Activated( object sender, EventArgs e ) {
			try {
				// Forwarding a child window's activation to OnActivated raises this form's
				// Activated event. Handlers such as the pending-update check in
				// TransformView_Activated therefore also run when a child window is focused.
				this.OnActivated( e );
			} catch( Exception ) {
			}
		}

		/// <summary>
		/// Selection changes arriving while the form is hidden are ignored. For bones, the first
		/// selected bone is sent to the main view and becomes BoneIndex. If several bones were
		/// selected, or BoneIndex did not take that value, the selection is reduced to the first
		/// bone; for example, selecting bones 3 and 7 leaves only bone 3 selected.
		/// </summary>
		private void Event_SelectedChanged( object sender, PMXDraw.SelectedChangedEventArgs e ) {
			if( ! this.Visible ) {
				return;
			}
			try {
				if( e.SelectObject == PMXDraw.SelectObjectType.Bone ) {
					int[] boneList = this.TransDraw.GetSelectedIndices( PMXDraw.SelectObjectType.Bone, true );
					if( boneList.Length == 0 ) {
						return;
					}
					this.SendSelectedBone( boneList[0] );

					try {
						// m_initFlag is held while BoneIndex and the locked controls change, so
						// their change handlers do not treat this as a user edit; finally clears
						// it even if LockControl throws.
						this.m_initFlag = true;
						this.BoneIndex = boneList[0];
						this.LockControl( this.TransDraw.Pmx.BoneList[boneList[0]] );
					} finally {
						this.m_initFlag = false;
					}

					// １つだった または 既にインデックスが選択だった
					if( boneList.Length == 1 && this.BoneIndex == boneList[0] ) {
						// なにもしない.
					} else {
						// 選択を先頭の一つに戻す.
						this.TransDraw.SetSelectedIndex( PMXDraw.SelectObjectType.Bone, boneList[0], true );
					}
				}
			} catch( Exception ) {
			}
		}

		private void SendSelectedBone( int bx ) {
			// Selection is sent to the main window only when this menu option is checked; the main
			// drawer is redrawn so the new selection shows there immediately.
			if( ! MenuItem_SendSelectBone.Checked ) {
				return;
			}
			this.PmxView.PmxDraw.SetSelectedIndex( PMXDraw.SelectObjectType.Bone, bx, true );
			this.PmxView.PmxDraw.UpdateDraw();
		}

		private void SendSelectedMorph( int mx ) {
			if( ! MenuItem_SendSelectMorph.Checked ) {
				return;
			}
			this.PmxView.MorphEditView.SelectedMorphIndex = mx;
		}

		// ツールの状態を反映.
		private void RefferToolState() {
			try {
				// m_initFlag keeps the CheckedChanged handlers from writing these values back to
				// the renderer; the finally block clears it on every path.
				this.m_initFlag = true;

				this.tbObj1_Vertex.Checked = this.TransDraw.EnableSelect_Vertex;
				this.tbObj2_Face.Checked   = this.TransDraw.EnableSelect_Face;
				this.tbObj3_Bone.Checked   = this.TransDraw.EnableSelect_Bone;
				this.tbObj4_Body.Checked   = this.TransDraw.EnableSelect_Body;
				this.tbObj5_Joint.Checked  = this.TransDraw.EnableSelect_Joint;

				// モードはまず全部外してからON.
				this.tbRegion1_Point.Checked = false;
				this.tbRegion2_Box.Checked   = false;
				this.tbRegion4_Arc.Checked   = false;
				this.tbRegion5_Face.Checked  = false;
				this.tbRegion6_Phi.Checked   = false;
				this.tbRegion3_Free.Checked  = false;
				switch( this.TransDraw.SelectMode ) {
					case PMXDraw.SelectModeType.Point: this.tbRegion1_Point.Checked = true; break;
					case PMXDraw.SelectModeType.Box  : this.tbRegion2_Box.Checked   = true; break;
					case PMXDraw.SelectModeType.Arc  : this.tbRegion4_Arc.Checked   = true; break;
					case PMXDraw.SelectModeType.Face : this.tbRegion5_Face.Checked  = true; break;
					case PMXDraw.SelectModeType.Phi  : this.tbRegion6_Phi.Checked   = true; break;
					case PMXDraw.SelectModeType.Free : this.tbRegion3_Free.Checked  = true; break;
				}

				// ハンドル
				this.tbOpC1_Handle.Checked = this.TransDraw.ShowTransformHandle;

				// 全部使用可能にする.
				this.tbTitle1_Select.Enabled = true;
				this.tbObj1_Vertex.Enabled = true;
				this.tbObj2_Face.Enabled = true;
				this.tbObj3_Bone.Enabled = true;
				this.tbObj4_Body.Enabled = true;
				this.tbObj5_Joint.Enabled = true;
				this.tbTitle2_Region.Enabled = true;
				this.tbRegion1_Point.Enabled = true;
				this.tbRegion2_Box.Enabled = true;
				this.tbRegion4_Arc.Enabled = true;
				this.tbRegion5_Face.Enabled = true;
				this.tbRegion6_Phi.Enabled = true;
				this.tbRegion3_Free.Enabled = true;

			} catch(Exception) { 
			} finally {
				this.m_initFlag = false;
			}
		}

		// ツールチェックが変わった.
		private void Event_SelectChanged(object sender, EventArgs e) {
			// Runs on both SelectModeChanged and EnableSelectChanged of the renderer, so toolbar
			// buttons follow changes made from other windows.
			this.RefferToolState();
		}

		// ツール - オブジェクト種類.
		private void Event_tbOnj_CheckedChanged( object sender, EventArgs e ) {
			try {
				if( this.m_initFlag ) {
					return;
				}

				ToolStripButton ctrl = sender as ToolStripButton;
				if( ctrl == null ) {
					return;
				}

				// Object-type buttons are independent toggles; each sets only its own
				// selection-enable flag on the renderer.
				if( ctrl == this.tbObj1_Vertex ) {
					this.TransDraw.EnableSelect_Vertex = this.tbObj1_Vertex.Checked;
				} else if( ctrl == this.tbObj2_Face ) {
					this.TransDraw.EnableSelect_Face = this.tbObj2_Face.Checked;
				} else if( ctrl == this.tbObj3_Bone ) {
					this.TransDraw.EnableSelect_Bone = this.tbObj3_Bone.Checked;
				} else if( ctrl == this.tbObj4_Body ) {
					this.TransDraw.EnableSelect_Body = this.tbObj4_Body.Checked;
				} else if( ctrl == this.tbObj5_Joint ) {
					this.TransDraw.EnableSelect_Joint = this.tbObj5_Joint.Checked;
				}

			} catch(Exception) {
			}
		}

		// ツール - 範囲種類.
		private void Event_tbRegion_Click( object sender, EventArgs e ) {
			try {
				if( this.m_initFlag ) {
					return;
				}
				ToolStripButton ctrl = sender as ToolStripButton;
				if( ctrl == null) {
					return;
				}

				// Region buttons act as a radio group: all are cleared, then the clicked one is
				// checked and its mode set. The handler uses Click rather than CheckedChanged, so
				// these assignments do not re-enter it.
				this.tbRegion1_Point.Checked = false;
				this.tbRegion2_Box.Checked = false;
				this.tbRegion4_Arc.Checked = false;
				this.tbRegion5_Face.Checked = false;
				this.tbRegion6_Phi.Checked = false;
				this.tbRegion3_Free.Checked = false;

				if( ctrl == this.tbRegion1_Point ) {
					this.TransDraw.SelectMode = PMXDraw.SelectModeType.Point;
					this.tbRegion1_Point.Checked = true;
				} else if( ctrl == this.tbRegion2_Box ) {
					this.TransDraw.SelectMode = PMXDraw.SelectModeType.Box;
					this.tbRegion2_Box.Checked = true;
				} else if( ctrl == this.tbRegion4_Arc ) {
					this.TransDraw.SelectMode = PMXDraw.SelectModeType.Arc;
					this.tbRegion4_Arc.Checked = true;
				} else if( ctrl == this.tbRegion5_Face ) {
					this.TransDraw.SelectMode = PMXDraw.SelectModeType.Face;
					this.tbRegion5_Face.Checked = true;
				} else if( ctrl == this.tbRegion6_Phi ) {
					this.TransDraw.SelectMode = PMXDraw.SelectModeType.Phi;
					this.tbRegion6_Phi.Checked = true;
				} else if( ctrl == this.tbRegion3_Free ) {
					this.TransDraw.SelectMode = PMXDraw.SelectModeType.Free;
					this.tbRegion3_Free.Checked = true;
				}
			} catch(Exception) {
			}
		}

		// セレクトビュー追跡
		private void Event_SelectView_VisibleChanged( object sender, EventArgs e ) {
			try {
				this.MenuItem_VertexShow.Checked = this.SelectView.Visible;
				this.m_initFlag = true;
			} catch( Exception ) {
			} finally {
				this.m_initFlag = false;
			}
		}

		// PMX情報更新
		public void SetPmx( PmxEditor.PmxS pmx, bool first ) {
			// In TransformSync mode the passed pmx is ignored and the model is taken from
			// TransformSync, with its update count reset. If the bone and morph counts still equal
			// the list item counts, the object lists are assumed unchanged and the rebuild below
			// is skipped.
			if( this.PmxView.ExEditState == PMXView.ExEditMode.TransformSync ) {
				this.TransDraw.SetPMX( this.PmxView.TransformSync.GetTransformPmx(null) );
				this.PmxView.TransformSync.TransUpdateCount = 0;
				if( this.TransDraw.Pmx.BoneList.Count == this.lstBone.Items.Count
				 && this.TransDraw.Pmx.MorphList.Count == this.lstMorph.Items.Count ) {
					return;
				}
			} else if( this.PmxView.ExEditState == PMXView.ExEditMode.MorphEdit ) {
				// In MorphEdit mode a clone is shown whose vertices are overwritten from the
				// pre-edit model, up to the smaller vertex count. For example, with 1000 original
				// and 1200 new vertices, the first 1000 are copied and the last 200 keep the new
				// values. Without an original model, pmx is used as is.
				PmxS orgPmx = this.PmxView.MorphEditOrgPmx;
				if( orgPmx != null ) {
					PmxS newPmx = pmx.Clone();
					int vertNum = Math.Min( orgPmx.VertexList.Count, newPmx.VertexList.Count );
					for( int i=0; i<vertNum; i++ ) {
						newPmx.VertexList[i].FromPmxVertex( orgPmx.VertexList[i] );
					}
					this.TransDraw.SetPMX( newPmx );
				} else {
					this.TransDraw.SetPMX( pmx );
				}
			} else {
				this.TransDraw.SetPMX( pmx );
			}

			this.InitializeObjectList();
			this.SendView.InitializeList();
			// On reloads that are not the first, node expansion and IK check states are saved
			// before the lists are rebuilt and restored after. A first load instead clears the
			// pose sliders.
			if( !first ) {
				this.BackupNodeExpand();
			}
			this.UpdateCtrl();
			if( !first ) {
				this.RestoreNodeExpand();
			}
			if( !first ) {
				this.IKList_StoreCheckState();
			}
			this.InitializeIKList();
			if( !first ) {
				this.IKList_RestoreCheckState();
			}
			if( first ) {
				this.SliderView.Clear();
			}
			this.SliderView.UpdateSliderCtrl();
			this.MorphSliderView.UpdateSliderCtrl();
		}

		// PMX情報を削除する
		public void ClearPmx() {
			// Loads an empty model as a first load, then marks m_initPmxFlag so the next showing
			// of the form runs a full initialization again.
			this.SetPmx( new PmxEditor.PmxS(), true );
			this.m_initPmxFlag = true;
		}

		// 初期化
		private void Event_InitializedModel( object sender, PMXDraw.PmxEventArgs e ) {
			try {
				// Reset events and any event during TransformSync mode change nothing. A first
				// open does a full load through UpdateTransDraw(true); other initializations
				// reload while keeping the current pose.
				if( e.Reset ) {
					// 今は何もやってない
				} else {
					if( this.PmxView.ExEditState == PMXView.ExEditMode.TransformSync ) {
						// 転送モード中は何もしない.
					} else {
						if( e.FirstOpen ) {
							this.UpdateTransDraw( e.FirstOpen );
						} else {
							this.UpdateTransformedModel();
						}
					}
				}
			} catch( Exception ) {
			}
		}

		// モデル更新
		private void Event_UpdatedModel( object sender, PMXDraw.UpdatedEventArgs e ) {
			try {
				// Only marks the model as changed; UpdateTransformedModel runs later when the form
				// is activated or shown.
				this.m_updateFlag = true;
			} catch( Exception ) {
			}
		}

		// 編集モード切り替え.
		private void Event_ExEditStateChanged(object sender, EventArgs e) {
			try {
				// On entering TransformSync, the transform is pulled in, and a pending
				// initialization is turned into a pending update. The send-selected-bone check is
				// saved in slot 4 and forced off. On leaving that mode, slot 4 is written back to
				// the check.
				if( this.PmxView.ExEditState == PMXView.ExEditMode.TransformSync ) {
					this.UpdateTransformedModel();   // 拡張編集から変形情報を引き取る
					if( this.m_initPmxFlag ) {
						this.m_updateFlag = true;
						this.m_initPmxFlag = false;
					}
					this.m_visibleFlag[4] = MenuItem_SendSelectBone.Checked;
					this.MenuItem_SendSelectBone.Checked = false; // 強制転送中はボーン選択送信を強制OFF
				}
				if( this.PmxView.PreExEditState == PMXView.ExEditMode.TransformSync ) {
					this.MenuItem_SendSelectBone.Checked = this.m_visibleFlag[4];
				}
			} catch( Exception ) {
			}
		}

		public void SetUpdateFlag( bool f ) {
			this.m_updateFlag = f;
		}

		// 変形表示更新
		private void UpdateTransDraw( bool first = false ) {
			// While hidden, nothing is loaded; the flag makes TransformView_VisibleChanged run the
			// initialization when the form is shown.
			if( ! this.Visible ) {
				this.m_initPmxFlag = true;
				return;
			}
			this.SetPmx( this.PmxView.PmxDraw.Pmx, first );
			this.TransDraw.UpdateTransform();
		}

		// モデル更新
		public void UpdateTransformedModel() {
			try {
				// Rendering is paused while the pose, selected indices and handle enable state are
				// saved, the model is reloaded, and they are restored. The finally block
				// re-enables rendering and recomputes the transform even if the reload throws.
				this.TransDraw.Manager.EnableRender = false;
				bool ikEnableState = this.TransDraw.TransformHandle.Enable;
				this.TransDraw.StoreTransform();
				this.BackupIndex();
				this.UpdateTransDraw( false );
				this.TransDraw.RestoreTransform();
				this.RestoreIndex();
				this.TransDraw.TransformHandle.Enable = ikEnableState;
			} catch( Exception ) {
			} finally {
				this.TransDraw.Manager.EnableRender = true;
				this.TransDraw.UpdateTransform();
			}
		}

		// 最新の情報に更新
		private void MenuItem_Update_Click( object sender, EventArgs e ) {
			try {
				this.UpdateTransformedModel();
			} catch( Exception ) {
			}
		}

		private void MenuItem_Undo_Click( object sender, EventArgs e ) {
			try {
				this.TransDraw.TransUndoManager.Undo();
			} catch( Exception ) {
			}
		}

		private void MenuItem_Redo_Click( object sender, EventArgs e ) {
			try {
				this.TransDraw.TransUndoManager.Redo();
			} catch( Exception ) {
			}
		}

		// 表示が変わた
		private void TransformView_VisibleChanged( object sender, EventArgs e ) {
			try {
				// On hide, the current visibility of the Send, Slider and MorphSlider windows is
				// stored in slots 1–3. Every child window is then hidden, since vis is false in
				// this branch, and realtime updating is suspended.
				if( ! this.Visible ) {
					// ウィンドウ消滅中
					// Send/Sliderの表示状態は記録しておき、全て非表示にする.
					this.m_visibleFlag[1] = this.SendView.Visible;
					this.m_visibleFlag[2] = this.SliderView.Visible;
					this.m_visibleFlag[3] = this.MorphSliderView.Visible;

					bool vis = this.Visible;
					this.SettingView.Visible = vis;
					this.SelectView.Visible = vis;
					this.SendView.Visible = vis;
					this.SliderView.Visible = vis;
					this.MorphSliderView.Visible = vis;
					if( this.m_physicsSetting != null ) {
						this.m_physicsSetting.Visible = vis;
					}
					if( m_vmdList != null ) {
						m_vmdList.Visible = vis;
					}
					if( this.TransDraw.RealtimeUpdate ) {
						this.TransDraw.Suspend();
					}
				} else {
					// ウィンドウ復活
					// 記録してた情報を戻す
					if( m_initPmxFlag ) {
						// A pending full initialization takes precedence over a pending update,
						// and the flag is cleared even if the initialization throws. When it runs,
						// m_updateFlag is left as is.
						try {
							this.Event_InitializedModel( this, new PMXDraw.PmxEventArgs() );
						} finally {
							m_initPmxFlag = false;
						}
					} else if( m_updateFlag ) {
						this.UpdateTransformedModel();
						m_updateFlag = false;
					}
					// Windows are restored only after the model reload, and realtime updating
					// resumes only if it is enabled.
					this.SendView.Visible = m_visibleFlag[1];
					this.SliderView.Visible = m_visibleFlag[2];
					this.MorphSliderView.Visible = m_visibleFlag[3];
					if( this.TransDraw.RealtimeUpdate ) {
						this.TransDraw.Resume();
					}
				}
			} catch( Exception ) {
			}
		}

		// ウィンドウをアクティブにした
		private void TransformView_Activated( object sender, EventArgs e ) {
			try {
				// The flag is cleared before the update, so an exception inside
				// UpdateTransformedModel does not make the update repeat on every activation.
				if (m_updateFlag)
				{
					m_updateFlag = false;
					this.UpdateTransformedModel();
				}
			} catch( Exception ) {
			}
		}

		// ウィンドウサイズが変わった
		private void TransformView_Resize( object sender, EventArgs e ) {
			if( this.TransDraw.RealtimeUpdate ) {
				// With realtime updating on, rendering is suspended only on the change into
				// Minimized and resumed only on the change out of it. For example, Normal to
				// Minimized suspends, Minimized to Maximized resumes, and Normal to Maximized does
				// neither. m_preState is updated on every resize.
				if( this.m_preState != FormWindowState.Minimized && this.WindowState == FormWindowState.Minimized ) {
					this.TransDraw.Suspend();
				} else {
					if( this.m_preState == FormWindowState.Minimized && this.WindowState != FormWindowState.Minimized ) {
						this.TransDraw.Resume();
					}
				}
			}
			this.m_preState = this.WindowState;
		}

		// -----------------------------------------------

		// 現在モデルが正規化対象かを取得.
		private bool EnableSaveNormalize() {
			// The result is the menu check inverted while Shift is held: checked with Shift gives
			// false, and unchecked with Shift gives true.
			bool scheck = this.MenuItem_SaveNormalize.Checked;
			// Shift キーが押されてたら reverse
			if( (Control.ModifierKeys & Keys.Shift) == Keys.Shift ) {
				scheck = !scheck;
			}
			return scheck;
		}

		private void NormalizeTransPmx_PreUpdate( PmxS pmx ) {
			// SDEF/C0 は UpdateBoneValue を呼び出すとC0の値がバグるので
			// ここだけ保存更新を事前にかける.
			pmx.NormalizeVertex_SDEF_C0();
		}
	}
}
