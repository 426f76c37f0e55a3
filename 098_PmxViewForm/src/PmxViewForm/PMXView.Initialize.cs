/*
 * Builds the main PMX viewer window. The constructor puts one PMXDrawEdit renderer over four
 * picture panels, creates and wires every tool window, joins three camera controllers into one
 * sync group, and loads the default settings, in an order where later steps rely on objects made
 * by earlier ones. The field m_initFlag is shared by all handlers: the VisibleChanged handlers set
 * it while they change toolbar check states, and the toolbar lambdas return early while it is set,
 * so no change loops back. ReleaseView tears everything down, and InitializeMultiView and
 * InitializeNavi set up the split view and the mode combo box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;


using SlimDX;
using SlimDX.Direct3D9;

using PmxLib;

using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.View;

using System.Windows.Input;

using SkeletonIndex = System.UInt16;

using SDXLib;


using System.Runtime.CompilerServices;
using System.Xml.Serialization;


namespace PmxViewForm
{
    #region PMXを見る ～Viewer～
    internal partial class PMXView : Form, IPXPmxViewConnector, IPEPMDViewConnector, IPESizableWindowConnector, IPEBaseWindowConnector, IPXBodyJointVisibleChange
    {
        /// <summary>
        /// Builds the form in dependency order. PmxDraw is created before any tool window calls
        /// Initialize(PmxDraw). InitializeDevice runs before the shadow settings and before
        /// InitializeExEdit. TransView and SubView must exist before the camera sync dereferences
        /// their renderers. Settings are loaded near the end, and the toolbar is synced last.
        /// </summary>
        public PMXView()
        {
            // Creates pict1 to pict4, cmCtrl1 to cmCtrl4, the menus and the toolbar buttons that
            // every later line uses.
            InitializeComponent();

            //*******************************
            // 表示準備
            //*******************************
            CloseHide = new FormCloseHide(this);
            // Keeps the title as set by InitializeComponent.
            DefaultFormText = this.Text;

            //DirectX初期化
            PmxDraw = new PMXDrawEdit(this, new Control[] { pict1, pict2, pict3, pict4 });
            PmxDraw.EnableSelectObject = true;
            PmxDraw.EnableHandleEdit = true;
            PmxDraw.OperateModeChanged += Event_OperateModeChanged;
            // Bone selection from the menu is unavailable while weight mapping is on. It comes
            // back when mapping turns off.
            PmxDraw.Mapping.EnableChanged += (sender, e) =>
            {
                try
                {
                    MenuItem_Bone_Selecting.Enabled = !PmxDraw.Mapping.Enable;
                }
                catch (Exception)
                {
                    return;
                }
            };
            // With effect drawing on, the light colour comes from the MME effect manager default.
            // Otherwise it falls back to the initial colour the settings window holds. SettingView
            // is only assigned further down, so if this event fired before then, the null access
            // would land in the empty catch.
            PmxDraw.EnableEffectDrawChanged += (sender, e) =>
            {
                try
                {
                    Color lc;
                    if (PmxDraw.EnableEffectDraw)
                    {
                        lc = (Color)MMEEffectClass.MMEEffectDrawManager.GetDefaultLightColor();
                    }
                    else
                    {
                        lc = SettingView.InitialLightColor;
                    }
                    ((IPEViewSettingConnector)SettingView).LightColor = lc;
                }
                catch (Exception)
                {
                }
            };

            // Counts model updates only in TransformSync extended-edit mode, and only while
            // m_transUpdated is false. The transformed model is rebuilt immediately only when sync
            // updating is on and the transform view is shown.
            PmxDraw.UpdatedModel += (sender, e) =>
            {
                try
                {
                    if(this.ExEditState == ExEditMode.TransformSync && !m_transUpdated)
                    {
                        // 変形変更カウント
                        this.TransformSync.TransUpdateCount++;
                        // 変形を反映
                        if (this.TransformSync.SyncTransUpdate && this.TransView.Visible)
                            this.TransView.UpdateTransformedModel();
                    }
                }
                catch (Exception)
                {
                }
            };

            //****************************
            // 表示初期化
            //****************************
            //分割画面
            InitializeMultiView();
            // Allows the split borders to be dragged. The BeginBorderChange and EndBorderChange
            // handlers further down pause rendering for the length of a drag.
            ViewSplitter.EnableBorderChange = true;

            //詳細設定・オプションウィンドウ ビュー設定として分離
            SettingView = new PmxViewSetting();
            SettingView.Owner = this;
            SettingView.ViewSetting_DefaultFileName = "_PmxView.vdt";
            SettingView.Initialize(PmxDraw);
            SettingView.VisibleChanged += Event_SettingView_VisibleChanged;
            SettingView.Activated += PMXView_Activated;
            SettingView.LightUImEnable = true;
            // vtCtrl is the bottom control strip. InitializeMultiView subtracts its height from
            // the area given to the views.
            SettingView.SetViewToolControl(vtCtrl);


            MenuItem_OptionVisible.Checked = true;

            //表示頂点ウィンドウ
            ObjectSelect = new PmxEditor.PmxViewObjectSelect(true);
            ObjectSelect.Owner = this;
            ObjectSelect.Initialize(PmxDraw);
            ObjectSelect.VisibleChanged += Event_ObjectSelectView_VisibleChanged;
            ObjectSelect.Activated += PMXView_Activated;

            //頂点選択ウィンドウ
            SelectView = new PmxViewSelector();
            SelectView.Owner = this;
            SelectView.Initialize(PmxDraw);
            SelectView.VisibleChanged += Event_SelectView_VisibleChanged;
            // Material changes picked in the selector window are forwarded to this form's handler.
            SelectView.MaterialChanged += Event_MaterialChanged;
            SelectView.Activated += PMXView_Activated;

            //編集ウィンドウ
            EditView = new PmxViewEdit();
            EditView.Owner = this;
            EditView.Initialize(PmxDraw);
            EditView.VisibleChanged += Event_EditView_VisibleChanged;
            // When the edit window changes what is shown, the settings window re-reads the view
            // state so its options match.
            EditView.ShowStateChanged += Event_ShowStateChanged;
            EditView.Activated += PMXView_Activated;

            //拡張編集ウィンドウ
            EditExtensionView = new PmxViewEditExtension();
            EditExtensionView.Owner = this;
            EditExtensionView.Initialize(PmxDraw);
            EditExtensionView.VisibleChanged += Event_EditExtensionView_VisibleChanged;

            // ガイドウィンドウ
            GuideView = new PmxViewGuide();
            GuideView.Owner = this;
            GuideView.Initialize(PmxDraw);
            GuideView.VisibleChanged += Event_GuideView_VisibleChanged;
            GuideView.Activated += PMXView_Activated;

            

            //デフォルトの初期化実行(遅延初期化にする場合は削除 InitializeDeviceだけ先にやらないと3Dで何も表示されない気がする)
            PmxDraw.InitializeDevice();

            //影設定
            PmxDraw.PmxModel.EnableShadow = true;
            // Shadows are on, with only the floor shadow shown and the self shadow hidden.
            PmxDraw.PmxModel.ShowSelfShadow = false;
            PmxDraw.PmxModel.ShowFloorShadow = true;

            //拡張編集の初期化
            InitializeExEdit();
            // 変形ビュー初期化
            TransView = new TransformView(this);
            TransView.VisibleChanged += Event_TransView_VisibleChanged;

            // サブウィンドウ初期化
            SubView = new PmxSubView(this);
            SubView.Owner = this;
            SubView.VisibleChanged += Event_SubView_VisibleChanged;
            SubView.Activated += PMXView_Activated;

            // Mirrors bone selection from the sub view into the transform view. The selected bone
            // indices come from the sub view's own renderer. An empty selection is ignored, so
            // picking nothing does not clear the transform view. The copy is made only while the
            // transform view is visible.
            SubView.ObjectSelected += (sender, e) =>
                {
                    try
                    {
                        var ids = SubView.PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
                        // サブビューから選択するとき
                        if(ids.Length == 0)
                            return;
                        if (this.TransView.Visible)
                            this.TransView.TransDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Bone, ids, true);
                    }
                    catch(Exception){
                        return;
                    }                
                };


            

            // マッピングウィンドウ
            MappingView = new MappingEdit(this);
            MappingView.Owner = this;
            MappingView.VisibleChanged += Event_MappingView_VisibleChanged;
            MappingView.Activated += PMXView_Activated;

			// プリミティブファイル
            PrimitiveView = new PmxEditor.PrimitiveForm();
            PrimitiveView.Owner = this;
            PrimitiveView.Initialize(this);
            PrimitiveView.VisibleChanged += Event_PrimitiveView_VisibleChanged;

            // 骨格ビュー
            SkeletonView = new PmxSkeletonView();
            SkeletonView.Owner = this;
            SkeletonView.Initialize(this);
            SkeletonView.VisibleChanged += Event_SkeletonView_VisibleChanged;

            // モーフ編集
            this.MorphEditView = new MorphEditView();
            this.MorphEditView.Owner = this;
            this.MorphEditView.Initialize(this);
            this.MorphEditView.VisibleChanged += Event_MorphEditView_VisibleChanged;

            // UVスキン
            UVSkinView = new UVSkinForm();
            UVSkinView.Owner = this;
            UVSkinView.Initialize(this);
            UVSkinView.VisibleChanged += Event_UVSkinView_VisibleChanged;

            //詳細設定の初期化
            SettingView.InitializeView();

            //エフェクト設定の初期化と追従設定
            FxView = new EffectView();
            InitializeFxWatcher();

            

            //カメラサブコントロール
            cmCtrl1.SetPmxDraw(PmxDraw, 0);
            cmCtrl2.SetPMXDraw(PmxDraw, 1);
            cmCtrl3.SetPMXDraw(PmxDraw, 2);
            cmCtrl4.SetPMXDraw(PmxDraw, 3);
            ExpandCameraCtrl();
            cmCtrl2.SetPlaneType(PmxDrawOrthoCameraPlaneType.XZ);
            cmCtrl3.SetPlaneType(PmxDrawOrthoCameraPlaneType.YZ);
            cmCtrl4.SetPlaneType(PmxDrawOrthoCameraPlaneType.XY);

            //ビューサイズの変更イベント
            pict1.SizeChanged += Event_ViewSizeChanged;
            pict2.SizeChanged += Event_ViewSizeChanged;
            pict3.SizeChanged += Event_ViewSizeChanged;
            pict4.SizeChanged += Event_ViewSizeChanged;

            //ビューの最小サイズ
            int minSize = cmCtrl1.Width + 10;
            pict1.MinimumSize = new Size(minSize, 60);
            pict2.MinimumSize = new Size(minSize, 60);
            pict3.MinimumSize = new Size(minSize, 60);
            pict4.MinimumSize = new Size(minSize, 60);

            //分割表示トグルボタンのイメージ
            this.tbOpC1_Handle.Image = PmxEditorLib.Properties.Resources.ic14_handle;
            this.tbOpC2_MultiView.Image = PmxEditorLib.Properties.Resources.ic15_4g;

            //(重要)選択状態(分割画面、表示位置、編集地点、ビュー選択、オブジェクト選択状態)の更新イベント登録
            PmxDraw.SelectModeChanged += Event_SelectChanged;
            PmxDraw.EnableSelectChanged += Event_SelectChanged;
            PmxDraw.EnableHandleEditChanged += Event_SelectChanged;
            PmxDraw.EnableVFrameChanged += Event_SelectChanged;
            PmxDraw.OperateModeChanged += Event_SelectChanged;

            //上コントロールの初期化
            tbObj1_Vertex.CheckedChanged += Event_tbOnj_CheckedChanged;
            tbObj2_Face.CheckedChanged += Event_tbOnj_CheckedChanged;
            tbObj3_Bone.CheckedChanged += Event_tbOnj_CheckedChanged;
            tbObj4_Body.CheckedChanged += Event_tbOnj_CheckedChanged;
            tbObj5_Joint.CheckedChanged += Event_tbOnj_CheckedChanged;

            tbRegion1_Point.Click += Event_tbRegion_Click;
            tbRegion2_Box.Click += Event_tbRegion_Click;
            tbRegion3_Free.Click += Event_tbRegion_Click;
            tbRegion4_Arc.Click += Event_tbRegion_Click;
            tbRegion5_Face.Click += Event_tbRegion_Click;
            tbRegion6_Phi.Click += Event_tbRegion_Click;
            tbRegion0_None.Click += Event_tbRegion_Click;

            tbOp1_Setting.CheckedChanged += Event_tbOp_CheckedChanged;
            tbOp2_Object.CheckedChanged += Event_tbOp_CheckedChanged;
            tbOp3_Mask.CheckedChanged += Event_tbOp_CheckedChanged;
            tbOp4_Edit.CheckedChanged += Event_tbOp_CheckedChanged;
            tbOp5_Weight.CheckedChanged += Event_tbOp_CheckedChanged;
            tbOp6_Guide.CheckedChanged += Event_tbOp_CheckedChanged;
            tbOp7_Sub.CheckedChanged += Event_tbOp_CheckedChanged;
            tbOp8_Transform.CheckedChanged += Event_tbOp_CheckedChanged;
            tbOp9_EditExtension.CheckedChanged += Event_tbOp_CheckedChanged;

            //変形トグルボタン
            tbOpC1_Handle.CheckedChanged += (sender, e) =>
                {
                    try
                    {
                        if (this.m_initFlag)
                            return;
                        PmxDraw.EnableHandleEdit = tbOpC1_Handle.Checked;
                        if (PmxDraw.EnableHandleEdit)
                        {
                            PmxDraw.ShowHandle(false);
                        }
                        else
                        {
                            PmxDraw.HideHandle(true);
                            PmxDraw.UpdateDraw();
                        }
                    }
                    catch (Exception)
                    {
                        return;
                    }
                };

            //VAXIS表示のオンオフ
            tbOpC4_VAxis.CheckedChanged += (sender, e) =>
            {
                try
                {
                    if (this.m_initFlag)
                        return;
                    PmxDraw.EnableVFrame = tbOpC4_VAxis.Checked;
                }
                catch (Exception)
                {
                    return;
                }
            };

            //分割表示小画面トグルボタン
            tbOpC2_MultiView.CheckedChanged += (sender, e) =>
                {
                    try
                    {
                        if (this.m_initFlag)
                            return;

                        // 表示設定
                        this.ViewSplitter.SplitShow = tbOpC2_MultiView.Checked;
                    }
                    catch (Exception)
                    {
                        return;
                    }
                };

            {
                // コントロールの境界変更による描画処理への制限
                var preShow = new bool[4];
                // During a drag, mouse selection, rendering and resize handling are all paused.
                // The camera overlays are hidden, so no frame is drawn for each intermediate size.
                this.ViewSplitter.BeginBorderChange += (sender2, e2) =>
                    {
                        PmxDraw.EnableMouseSelect = false;
                        PmxDraw.Manager.EnableRender = false;
                        PmxDraw.Manager.ResizeSkip = true;

                        // 代替表示
                        preShow[0] = this.cmCtrl1.Visible;
                        preShow[1] = this.cmCtrl2.Visible;
                        preShow[2] = this.cmCtrl3.Visible;
                        preShow[3] = this.cmCtrl4.Visible;
                        this.cmCtrl1.Visible = false;
                        this.cmCtrl2.Visible = false;
                        this.cmCtrl3.Visible = false;
                        this.cmCtrl4.Visible = false;
                    };
                // Resize handling is turned back on before OnResizeEvent, so the final size is
                // applied exactly once. Rendering is enabled only after the overlays are restored,
                // so the redraw uses the new layout.
                this.ViewSplitter.EndBorderChange += (sender3, e3) =>
                    {
                        PmxDraw.EnableMouseSelect = true;
                        PmxDraw.Manager.ResizeSkip = false;
                        PmxDraw.Manager.OnResizeEvent();

                        // 代替表示の復元
                        this.cmCtrl1.Visible = preShow[0];
                        this.cmCtrl2.Visible = preShow[1];
                        this.cmCtrl3.Visible = preShow[2];
                        this.cmCtrl4.Visible = preShow[3];

                        // 再描画
                        PmxDraw.Manager.EnableRender = true;
                        PmxDraw.UpdateDraw();
                    };
            }

            //追従コントローラを生成する。
            m_followCtrl = new PmxEditor.FollowCtrl(this);
            m_followCtrl.SetLocationChangedEvant();

            //子フォームとして登録する。
            m_followCtrl.CreateChild(SettingView);
            m_followCtrl.CreateChild(ObjectSelect);
            m_followCtrl.CreateChild(SelectView);
            m_followCtrl.CreateChild(EditView);
            m_followCtrl.CreateChild(GuideView);
            m_followCtrl.CreateChild(MappingView);
            m_followCtrl.CreateChild(SubView);
            m_followCtrl.CreateChild(PrimitiveView);
            m_followCtrl.CreateChild(SkeletonView);
            m_followCtrl.CreateChild(EditExtensionView);
            m_followCtrl.CreateChild(MorphEditView);
            m_followCtrl.CreateChild(UVSkinView);
            m_followCtrl.CreateChild(FxView);

            //ビュー上のマウスカーソル移動(最大化 or ウィンドウ同士の切り替えイベント)
            SetEvent_CursorPosOnView(SettingView);
            SetEvent_CursorPosOnView(ObjectSelect);
            SetEvent_CursorPosOnView(SelectView);
            SetEvent_CursorPosOnView(EditView);
            SetEvent_CursorPosOnView(EditExtensionView);

            SetEvent_CursorPosOnView(SubView);
            SetEvent_CursorPosOnView(TransView);
            SetEvent_CursorPosOnView(GuideView);
            SetEvent_CursorPosOnView(MappingView);
            
            SetEvent_CursorPosOnView(PrimitiveView);
            SetEvent_CursorPosOnView(SkeletonView);

            // ビューの連係
            m_ccSync = new SDXLib.CameraControler.Sync();
            m_ccSync.AddCameraControler(PmxDraw.CC);
            m_ccSync.AddCameraControler(SubView.PmxDraw.CC);
            m_ccSync.AddCameraControler(TransView.TransDraw.CC);
            PmxDraw.CC.CCSync = m_ccSync;
            SubView.PmxDraw.CC.CCSync = m_ccSync;
            TransView.TransDraw.CC.CCSync = m_ccSync;


            // ナビゲータの初期化
            InitializeNavi();

            //デフォルト設定の読み込み
            SettingView.LoadDefaultSetting();

            //ウィンドウ状態の転記
            RefferToolState();
        }

        /// <summary>
        /// Restores the saved effect options once the form is shown. When an effect is enabled, the
        /// effect file is watched only if file checking is on and the effect is not the default
        /// one. Effect drawing is then turned on and a redraw is forced. Failures are swallowed, so
        /// startup continues without effects.
        /// </summary>
        private void PMXView_Shown(object sender, EventArgs e)
        {
            try
            {
                // エフェクトオプションの状態を復元(初期化前だとロードできない)
                if (FxView.ExistDefaultSetting())
                {
                    FxView.LoadDefaultSetting(true);
                    if (FxView.EffectEnable)
                    {
                        if (FxView.IsCheckFx && !FxView.IsDefaultEffect)
                            FxWatcher.SetSyncFile(PmxDraw.EffectFilePath);
                        this.EffectDraw = true;

                        // 再描画
                        this.PmxDraw.UpdateDraw();
                    }
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        private void Event_SelectChanged(object sender, EventArgs e)
        {
            RefferToolState();
        }

        /// <summary>
        /// Adds camera-origin items to cmCtrl1's context menu, with entries that pass a null
        /// handler acting as separators.
        /// </summary>
        private void ExpandCameraCtrl()
        {
            ToolStripItem[] tsis = this.cmCtrl1.AppendContextMenuItems(
                new CameraCtrl.ContextMenuItem(MenuItem_CameraRotateOrg, null),
                new CameraCtrl.ContextMenuItem(MenuItem_CameraRotateOrg_Init, MenuItem_CameraRotateOrg_Init_Click),
                new CameraCtrl.ContextMenuItem(MenuItem_CameraRotate_Sep1, null),
                new CameraCtrl.ContextMenuItem(MenuItem_CameraRotateOrg_Vertex, MenuItem_CameraRotateOrg_Vertex_Click),
                new CameraCtrl.ContextMenuItem(MenuItem_CameraRotateOrg_Bone, MenuItem_CameraRotateOrg_Bone_Click),
                new CameraCtrl.ContextMenuItem(MenuItem_CameraRotateOrg_Face, MenuItem_CameraRotateOrg_Face_Click),
                new CameraCtrl.ContextMenuItem(MenuItem_CameraRotate_Sep2, null),
                new CameraCtrl.ContextMenuItem(MenuItem_CameraRotateOrg_VCopy, MenuItem_CameraRotateOrg_VCopy_Click),
                new CameraCtrl.ContextMenuItem(MenuItem_CameraRotate_Sep3, null),
                new CameraCtrl.ContextMenuItem(MenuItem_CameraRotateOrg_ShowUI, MenuItem_CameraRotateOrg_ShowUI_Click));
            // Takes the last item returned, which pairs with the last entry passed, the origin-UI
            // toggle. It is kept as a ToolStripMenuItem so its check can be updated.
            ToolStripMenuItem orgMenu = tsis[tsis.Length - 1] as ToolStripMenuItem;
            // 回転中心UI表示イベント
            this.PmxDraw.CameraOriginUImVisibleChanged += (sender, e) =>
                {
                    try
                    {
                        MenuItem_CameraRotateOrg_ShowUI.Checked = PmxDraw.CameraOriginUImVisible;
                        orgMenu.Checked = PmxDraw.CameraOriginUImVisible;
                    }
                    catch (Exception)
                    {
                        return;
                    }
                };
        }
        
        #region 表示ナビゲータ
        /// <summary>
        /// Fills the mode combo box and maps each entry to an operate mode. m_preVisible remembers
        /// whether the mapping and extension windows were open before a mode forced them visible;
        /// only slots 0 and 1 are used here.
        /// </summary>
        private void InitializeNavi()
        {
            m_preVisible = new bool[3];

            // 下のコンボが消える現象の対処
            this.MenuItem_cmbNavi.KeyPress += (sender, e) =>
                {
                    try
                    {
                        // キー入力は無効化する
                        e.Handled = true;
                    }
                    catch (Exception)
                    {
                        return;
                    }
                };

            // The four entries match switch cases 0 to 3 below: select, weight/UV mapping, knife
            // and extended edit.
            this.MenuItem_cmbNavi.Items.AddRange(new string[] { "1: 選択／基本編集",
            "2: ウェイト／UV描画",
            "3: 面切断(ナイフ)",
            "4: 拡張編集(オブジェクト追加)"});
            this.MenuItem_cmbNavi.SelectedIndex = 0;
            // Gives focus back to the first view once a choice is made, so keys go to the
            // viewport.
            this.MenuItem_cmbNavi.DropDownClosed += (sender, e) =>
                {
                    try
                    {
                        // 選択が終わったと同時にフォーカスを開放する
                        this.pict1.Focus();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                };
            // noAct is set when the chosen mode is already active. The knife and extended-edit
            // modes count as one group. For example, in EditKnife, choosing index 3 sets noAct,
            // yet OperateMode still becomes EditExtension before the early return, and the windows
            // are left untouched.
            this.MenuItem_cmbNavi.SelectedIndexChanged += (sender, e) =>
                {
                    try
                    {
                        if (m_initFlag)
                            return;

                        bool noAct = false;
                        bool map = false;
                        bool ext = false;

                        switch (this.MenuItem_cmbNavi.SelectedIndex)
                        {
                            case 0:
                                {
                                    if (PmxDraw.OperateMode == PMXDrawEdit.OperateModeType.Select)
                                        noAct = true;
                                    PmxDraw.OperateMode = PMXDrawEdit.OperateModeType.Select;
                                }
                                break;
                            case 1:
                                {
                                    if (PmxDraw.OperateMode == PMXDrawEdit.OperateModeType.WeightMapping)
                                        noAct = true;
                                    PmxDraw.OperateMode = PMXDrawEdit.OperateModeType.WeightMapping;
                                    map = true;
                                }
                                break;
                            case 2:
                                {
                                    if (PmxDraw.OperateMode == PMXDrawEdit.OperateModeType.EditKnife ||
                                        PmxDraw.OperateMode == PMXDrawEdit.OperateModeType.EditExtension)
                                        noAct = true;
                                    PmxDraw.OperateMode = PMXDrawEdit.OperateModeType.EditKnife;
                                    ext = true;
                                }
                                break;
                            case 3:
                                {
                                    if (PmxDraw.OperateMode == PMXDrawEdit.OperateModeType.EditExtension ||
                                        PmxDraw.OperateMode == PMXDrawEdit.OperateModeType.EditKnife)
                                        noAct = true;
                                    PmxDraw.OperateMode = PMXDrawEdit.OperateModeType.EditExtension;
                                    ext = true;
                                }
                                break;
                            default:
                                {
                                    noAct = true;
                                }
                                break;
                        }
                        // Returning here keeps a reselected or same-group mode from overwriting
                        // m_preVisible.
                        if (noAct)
                        {
                            return;
                        }

                        // Entering mapping mode saves the mapping window's visibility and shows
                        // it. Leaving mapping mode hides it only if it was hidden before. For
                        // example, with the window closed, choosing 1 opens it and choosing 0
                        // closes it again; if the user had it open, it stays open.
                        if (map)
                        {
                            this.m_preVisible[0] = this.MappingView.Visible;
                            this.MappingView.Visible = true;
                        }
                        else
                        {
                            if (!this.m_preVisible[0])
                                this.MappingView.Visible = false;
                        }

                        // The same save-and-restore logic applies to the extension window for the
                        // knife and extension modes, using slot 1.
                        if (ext)
                        {
                            this.m_preVisible[1] = this.EditExtensionView.Visible;
                            this.EditExtensionView.Visible = true;
                        }
                        else
                        {
                            if (!this.m_preVisible[1])
                                this.EditExtensionView.Visible = false;
                        }

                    }
                    catch (Exception)
                    {

                    }
                };
        }
        #endregion
        //--------------- ↑呼び出し固定の基底メソッド ---------------//

        //--------------- ↓処理分類 ---------------//
        #region BaseMethod
        /// <summary>
        /// 開放処理
        /// </summary>
        public void ReleaseView()
        {
            // Closes the VMD view, the effect watcher and the effect view first. Each child window
            // then has CloseHide.Enable set to false before Close, and TransView is the last
            // window closed. Every field is nulled after use, so a second call skips it. PmxDraw
            // is disposed last, after all windows bound to it are gone.
            if (this.m_vmdView != null)
            {
                this.m_vmdView.Close();
                this.m_vmdView = null;
            }

            if (FxWatcher != null)
            {
                FxWatcher.Dispose();
                FxWatcher = null;
            }
            if (FxView != null)
            {
                FxView.Close();
                FxView = null;
            }

            if (UVSkinView != null)
            {
                UVSkinView.CloseHide.Enable = false;
                UVSkinView.Close();
                UVSkinView = null;
            }
            if (MorphEditView != null)
            {
                MorphEditView.CloseHide.Enable = false;
                MorphEditView.Close();
                MorphEditView = null;
            }
            if (SkeletonView != null)
            {
                SkeletonView.CloseHide.Enable = false;
                SkeletonView.Close();
                SkeletonView = null;
            }
            if (PrimitiveView != null)
            {
                PrimitiveView.CloseHide.Enable = false;
                PrimitiveView.Close();
                PrimitiveView = null;
            }
            if (MappingView != null)
            {
                MappingView.CloseHide.Enable = false;
                MappingView.Close();
                MappingView = null;
            }
            if (GuideView != null)
            {
                GuideView.CloseHide.Enable = false;
                GuideView.Close();
                GuideView = null;
            }
            if (EditExtensionView != null)
            {
                EditExtensionView.CloseHide.Enable = false;
                EditExtensionView.Close();
                EditExtensionView = null;
            }
            if (EditView != null)
            {
                EditView.CloseHide.Enable = false;
                EditView.Close();
                EditView = null;
            }
            if (SelectView != null)
            {
                SelectView.CloseHide.Enable = false;
                SelectView.Close();
                SelectView = null;
            }
            if (ObjectSelect != null)
            {
                ObjectSelect.CloseHide.Enable = false;
                ObjectSelect.Close();
                ObjectSelect = null;
            }
            if (SettingView != null)
            {
                SettingView.CloseHide.Enable = false;
                SettingView.Close();
                SettingView = null;
            }
            if (SubView != null)
            {
                SubView.CloseHide.Enable = false;
                SubView.Close();
                SubView = null;
            }
            if (TransView != null)
            {
                TransView.CloseHide.Enable = false;
                TransView.Close();
                TransView = null;
            }

            //post 自フォーム

            if (this.PmxDraw != null)
            {
                // Disposed after every window that was initialized with this renderer has been
                // closed.
                this.PmxDraw.Dispose();
                this.PmxDraw = null;
            }
        }

        //マウスカーソルの移動
        private void SetCursorPosOnView(Control ctrl)
        {
            if (!ctrl.Visible)
                return;
            if (!MenuItem_MoveCursor.Checked)
                return;

            // 右クリック中により形成されたコンテキストメニュー上
            if ((Control.MouseButtons & MouseButtons.Right) == MouseButtons.Right)
            {
                System.Windows.Forms.Cursor.Position = ctrl.Location + new Size(20, 10);
            }
        }

        /// <summary>
        /// Runs on both show and hide. Hide does nothing because SetCursorPosOnView returns when
        /// the window is not visible.
        /// </summary>
        private void SetEvent_CursorPosOnView(Control ctrl)
        {
            ctrl.VisibleChanged += (sender, e) =>
            {
                try
                {
                    SetCursorPosOnView(ctrl);
                }
                catch (Exception)
                {
                    return;
                }
            };
        }
        #endregion

        #region ControlEvent
        /// <summary>
        /// Every window visibility handler follows this pattern. The menu check is set directly.
        /// m_initFlag is raised only around the toolbar button change so the toolbar handlers
        /// ignore it, and finally clears the flag even if the assignment throws.
        /// </summary>
        private void Event_SettingView_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                MenuItem_Config.Checked = SettingView.Visible;
                
                this.m_initFlag = true;
                this.tbOp1_Setting.Checked = SettingView.Visible;
            }
            catch (Exception)
            {
            }
            finally
            {
                this.m_initFlag = false;
            }
        }
        private void Event_ObjectSelectView_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                MenuItem_ObjectSelect.Checked = ObjectSelect.Visible;

                this.m_initFlag = true;
                this.tbOp2_Object.Checked = ObjectSelect.Visible;
            }
            catch (Exception)
            {
            }
            finally
            {
                this.m_initFlag = false;
            }
        }
        private void Event_SelectView_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                MenuItem_VertexShow.Checked = SelectView.Visible;

                this.m_initFlag = true;
                this.tbOp3_Mask.Checked = SelectView.Visible;
            }
            catch (Exception)
            {
            }
            finally
            {
                this.m_initFlag = false;
            }
        }
        private void Event_EditView_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                MenuItem_ObjectEdit.Checked = EditView.Visible;

                this.m_initFlag = true;
                this.tbOp4_Edit.Checked = EditView.Visible;
            }
            catch (Exception)
            {
            }
            finally
            {
                this.m_initFlag = false;
            }
        }
        private void Event_EditExtensionView_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                MenuItem_ExtensionEdit.Checked = EditExtensionView.Visible;

                this.m_initFlag = true;
                this.tbOp9_EditExtension.Checked = EditExtensionView.Visible;
            }
            catch (Exception)
            {
            }
            finally
            {
                this.m_initFlag = false;
            }
        }
        private void Event_SubView_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                MenuItem_SubView.Checked = SubView.Visible;

                this.m_initFlag = true;
                this.tbOp7_Sub.Checked = SubView.Visible;
            }
            catch (Exception)
            {
            }
            finally
            {
                this.m_initFlag = false;
            }
        }
        private void Event_TransView_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                MenuItem_TransformView.Checked = TransView.Visible;

                this.m_initFlag = true;
                this.tbOp8_Transform.Checked = TransView.Visible;
            }
            catch (Exception)
            {
            }
            finally
            {
                this.m_initFlag = false;
            }
        }
        private void Event_GuideView_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                MenuItem_VertexGuide.Checked = GuideView.Visible;

                this.m_initFlag = true;
                this.tbOp6_Guide.Checked = GuideView.Visible;
            }
            catch (Exception)
            {
            }
            finally
            {
                this.m_initFlag = false;
            }
        }
        private void Event_MappingView_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                MenuItem_WeightMapping.Checked = MappingView.Visible;

                this.m_initFlag = true;
                this.tbOp5_Weight.Checked = MappingView.Visible;
            }
            catch (Exception)
            {
            }
            finally
            {
                this.m_initFlag = false;
            }
        }
        /// <summary>
        /// These four windows have only a menu item, so no m_initFlag guard is needed.
        /// </summary>
        private void Event_PrimitiveView_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                MenuItem_PrimitiveView.Checked = PrimitiveView.Visible;
            }
            catch (Exception)
            {
            }
        }

        private void Event_SkeletonView_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                MenuItem_EditAnchor.Checked = SkeletonView.Visible;
            }
            catch (Exception)
            {
            }
        }

        private void Event_MorphEditView_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                MenuItem_MorphEdit.Checked = MorphEditView.Visible;
            }
            catch (Exception)
            {

            }
        }

        private void Event_UVSkinView_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                MenuItem_UVSkinCreate.Checked = UVSkinView.Visible;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Makes the settings window reflect a show-state change made in the edit window.
        /// </summary>
        private void Event_ShowStateChanged(object sender, EventArgs e)
        {
            try
            {
                // 設定のオプション追従
                this.SettingView.InitializeView();
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region ViewerEvent
        /// <summary>
        /// Split view always starts off on load.
        /// </summary>
        private void PMXView_Load(object sender, EventArgs e)
        {
            try
            {
                // 起動時は分割表示できない
                ViewSplitter.SplitShow = false;
            }
            catch (Exception)
            {
            }
        }
        #endregion
        #region Multiview

        /// <summary>
        /// Creates the split manager over the same four panels as the renderer. It runs early in
        /// the constructor, so the split handlers are attached before any window or camera sync
        /// exists.
        /// </summary>
        private void InitializeMultiView()
        {
            ViewSplitter = new SplitViewManager(this, new Control[] { pict1, pict2, pict3, pict4 });
            // The view area starts below the visible menu and toolbar and ends above the bottom
            // control. For example, with a client height of 800, a menu of 24, a toolbar of 25 and
            // vtCtrl at 30, the rectangle starts at y = 49 with a height of 800 − 30 − 49 = 721.
            // If reading a size throws, the heights summed so far are used.
            ViewSplitter.ClientRectangle += () =>
            {
                // メインメニューとツールメニューの高さ分
                int vHeight = 0;

                // 下コントロールの高さ分調整
                int uvHeight = this.ClientSize.Height;

                // エラーは隠す
                try
                {
                    if (this.menuStrip1.Visible)
                        vHeight += this.menuStrip1.Size.Height;
                    if (this.tsOperate.Visible)
                        vHeight += this.tsOperate.Size.Height;
                    if (this.vtCtrl.Visible)
                    {
                        uvHeight -= this.vtCtrl.Size.Height;
                    }
                }
                catch (Exception)
                {
                }
                return new Rectangle(0, vHeight, this.ClientSize.Width, uvHeight - vHeight);
            };

            // Camera slots 1 and above, and swap chain i − 1 for each slot i, are turned on or off
            // together to match IsSplit; slot 0 is never touched. Rendering stays off until
            // SplitShowChanged turns it back on.
            ViewSplitter.SplitShowChanging += (sender, e) =>
            {
                try
                {
                    // 分割が設定されようとしている時は有効化
                    for (int i = 1; i < this.PmxDraw.CameraPara.Length; i++)
                    {
                        bool val = this.ViewSplitter.IsSplit;
                        this.PmxDraw.CameraPara[i].Enable = val;
                        this.PmxDraw.Manager.SwapChains[i - 1].Enable = val;
                    }
                    this.PmxDraw.Manager.EnableRender = false;
                }
                catch (Exception)
                {
                }
            };

            // Updates the menu check, toolbar and camera icons, applies the new sizes and then
            // turns rendering back on. When at most one target renders, MultiRenderTarget is reset
            // to −1 before the redraw.
            ViewSplitter.SplitShowChanged += (sender, e) =>
            {
                try
                {
                    // トグルボタンのチェック状態
                    this.MenuItem_MultiView.Checked = this.ViewSplitter.IsSplit;

                    // ツールボタンの状態更新
                    RefferToolState();

                    // カメラ画像を更新
                    UpdateCameraIconState();

                    // 変更を反映
                    this.PmxDraw.Manager.OnResizeEvent();
                    this.PmxDraw.Manager.EnableRender = true;
                    if (this.PmxDraw.Manager.EnableRenderCount <= 1)
                        this.PmxDraw.Manager.MultiRenderTarget = -1;
                    this.PmxDraw.UpdateDraw();
                }
                catch (Exception)
                {
                }
            };

            // Same size and target handling as above, except the redraw here comes before the
            // MultiRenderTarget reset.
            ViewSplitter.Resized += (sender, e) =>
            {
                try
                {
                    this.PmxDraw.Manager.OnResizeEvent();
                    this.PmxDraw.UpdateDraw();
                    if (this.PmxDraw.Manager.EnableRenderCount <= 1)
                        this.PmxDraw.Manager.MultiRenderTarget = -1;
                }
                catch (Exception)
                {
                }
            };
        }
        #endregion

        /// <summary>
        /// The UV image path starts empty, the effect counter starts at 1, and the decal range
        /// spans the full 0-to-1 square from (0, 0) to (1, 1).
        /// </summary>
        string m_uvLoadImage = "";
        int m_effectCount = 1;
        Vector2 m_decalSt = new Vector2(0f, 0f),
            m_decalEd = new Vector2(1f, 1f);
    }
    #endregion

}
