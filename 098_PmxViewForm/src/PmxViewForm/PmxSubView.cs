/*
 * Shows the parent view's model in a second window with its own PMXDraw, drawn into pict1 and
 * sharing the parent's Manager, and keeps a separate selection that can be pushed to or pulled
 * from the parent. The constructor subscribes to the parent PmxDraw's InitializedModel and
 * UpdatedModel events; while this window is hidden it only sets m_initPmxFlag, and
 * PmxSubView_VisibleChanged reloads the model on the next show. Toolbar buttons, menu items and
 * plain keys write selection targets and region modes into PmxDraw, and PmxDraw's mode events call
 * RefferToolState to write them back into the buttons, with m_initFlag stopping that echo from
 * looping. Four owned helper windows follow this window through FollowCtrl, and each keeps its
 * menu check and toolbar button in step with its visibility. m_updateCancel blocks the selection
 * push to the parent while a parent update or a pull from the parent is running.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using PEPlugin.View;

using PmxLib;
using PmxEditor;
using PmxViewForm;

namespace PmxViewForm
{
    internal partial class PmxSubView : Form, IPESubViewConnector, IPESizableWindowConnector, IPEBaseWindowConnector, IPXBodyJointVisibleChange
    {
        #region Properity
        /// <summary>PMXハンドラ</summary>
        public PMXView PmxView { get; private set; }
        /// <summary>表示設定補助</summary>
        public PmxViewSetting SettingView { get; private set; }
        /// <summary>オブジェクト表示補助</summary>
        public PmxViewObjectSelect ObjectSelect { get; private set; }
        /// <summary>選択用ツール補助</summary>
        public PmxViewSelector SelectView { get; private set; }
        /// <summary>頂点強調ガイド表示補助</summary>
        public PmxViewGuide GuideView { get; private set; }
        /// <summary>子窓制御</summary>
        FollowCtrl m_followCtrl;
        /// <summary>終了禁止補助</summary>
        public PmxLib.FormCloseHide CloseHide { get; private set; }
        /// <summary>PMXハンドラ</summary>
        public PMXDraw PmxDraw { get; private set; }

        /// <summary>選択状態を親ビューへ通知した</summary>
        public event EventHandler ObjectSelected;

        /// <summary>追加オプションの表示可能性</summary>
        public bool OptionVisible
        {
            // The getter reads only vtCtrl; the setter changes vtCtrl, tsOperate and the menu
            // check together, so the three stay in step as long as they are only changed here.
            get { return vtCtrl.Visible; }
            set
            {
                vtCtrl.Visible = value;
                tsOperate.Visible = value;
                MenuItem_OptionVisible.Checked = value;
            }
        }

        /// <summary>
        /// True while code sets button Checked states itself. The CheckedChanged and Click handlers
        /// return at once while it is set, so copying state from PmxDraw into the buttons does not
        /// write back into PmxDraw.
        /// </summary>
        private bool m_initFlag;
        /// <summary>
        /// Set when the parent's model was initialized while this window was hidden, or by
        /// ClearPmx. The next show then loads the parent's Pmx and clears the flag.
        /// </summary>
        private bool m_initPmxFlag;
        /// <summary>
        /// True while a parent-driven model update or a pull of the parent's selection is running.
        /// UpdateSelectObject returns at once while it is set, so selection changes caused by those
        /// steps are not sent back to the parent.
        /// </summary>
        private bool m_updateCancel;
        #endregion

        #region
        /// <summary>
        /// Order matters here: InitializeComponent must run before any control is used, and PmxDraw
        /// must exist before the helper windows are initialized with it. The selection handlers are
        /// attached before the initial selection is set at the end, so any change events raised by
        /// those assignments reach RefferToolState.
        /// </summary>
        public PmxSubView(PMXView view)
        {
            //ビュー設定
            InitializeComponent();
            //ウィンドウ初期化
            CloseHide = new PmxLib.FormCloseHide(this);

            // 親の初期化
            PmxView = view;
            // 親の描写更新イベント
            PmxView.PmxDraw.InitializedModel += this.Event_InitializedModel;
            // Both handlers return early during morph editing, so this window does not follow the
            // parent's model while ExEditState is MorphEdit.
            PmxView.PmxDraw.UpdatedModel += this.Event_UpdatedModel;

            //独立描画システムの初期化
            PmxDraw = new PMXDraw(this, pict1, PmxView.PmxDraw.Manager);
            //表示設定メニュー
            SettingView = new PmxViewSetting();
            SettingView.Owner = this;
            // A file name of its own, so this window's display settings are kept apart from the
            // parent's.
            SettingView.ViewSetting_DefaultFileName = "_SubView.vdt";
            SettingView.Initialize(PmxDraw);
            SettingView.VisibleChanged += this.Event_SettingView_VisibleChanged;
            SettingView.SetViewToolControl(vtCtrl);
            // Starts checked, matching vtCtrl and tsOperate, which are visible as the designer
            // leaves them.
            MenuItem_OptionVisible.Checked = true;
            //オブジェクト表示メニュー
            ObjectSelect = new PmxViewObjectSelect(false); // 連動しない
            ObjectSelect.Owner = this;
            ObjectSelect.Initialize(PmxDraw);
            ObjectSelect.VisibleChanged += this.Event_ObjectSelectView_VisibleChanged;
            // This event drives the automatic push of this window's selection to the parent
            // through Event_SelectedChanged.
            PmxDraw.SelectedChanged += this.Event_SelectedChanged;
            //拡張選択メニュー
            SelectView = new PmxViewSelector();
            SelectView.Owner = this;
            SelectView.Initialize(PmxDraw);
            SelectView.SetNonEditMode();
            SelectView.VisibleChanged += this.Event_SelectView_VisibleChanged;
            //頂点強調ガイド
            GuideView = new PmxViewGuide();
            GuideView.Owner = this;
            GuideView.Initialize(PmxDraw);
            GuideView.VisibleChanged += this.Event_GuideView_VisibleChanged;
            //ボーン・頂点表示を無効にして初期化
            PmxDraw.InitializeDevice();
            PmxDraw.Option_Bone.Enable = false;
            PmxDraw.Option_VertexEf.EnableVertex = false;
            PmxDraw.Option_VertexEf.EnableVertexIndex = false;
            PmxDraw.Option_VertexEf.EnableSelectedVertex = false;
            PmxDraw.Option_SelectedFace.Enable = false;
            //表示設定
            SettingView.InitializeView();
            //描写制御
            cmCtrl.SetPmxDraw(PmxDraw);
            // Runs after SetPmxDraw, so the rotation-origin items added to the camera control's
            // menu act on this window's PmxDraw.
            ExpandCameraCtrl();
            //選択システムの初期化
            PmxDraw.SelectModeChanged += this.Event_SelectChanged;
            // Both a mode change and a target-enable change refresh every button through
            // RefferToolState.
            PmxDraw.EnableSelectChanged += this.Event_SelectChanged;
            // All five target buttons share one handler that tells them apart by sender.
            tbObj1_Vertex.CheckedChanged += this.Event_tbOnj_CheckedChanged;
            tbObj2_Face.CheckedChanged += this.Event_tbOnj_CheckedChanged;
            tbObj3_Bone.CheckedChanged += this.Event_tbOnj_CheckedChanged;
            tbObj4_Body.CheckedChanged += this.Event_tbOnj_CheckedChanged;
            tbObj5_Joint.CheckedChanged += this.Event_tbOnj_CheckedChanged;
            // The region buttons use Click rather than CheckedChanged, because they do not check
            // on click and Event_tbRegion_Click sets their Checked state itself to keep them
            // exclusive.
            tbRegion1_Point.Click += this.Event_tbRegion_Click;
            tbRegion2_Box.Click += this.Event_tbRegion_Click;
            tbRegion4_Arc.Click += this.Event_tbRegion_Click;
            tbRegion5_Face.Click += this.Event_tbRegion_Click;
            tbRegion6_Phi.Click += this.Event_tbRegion_Click;
            tbRegion3_Free.Click += this.Event_tbRegion_Click;
            tbOp1_Setting.CheckedChanged += this.Event_tbOp_CheckedChanged;
            tbOp2_Object.CheckedChanged += this.Event_tbOp_CheckedChanged;
            tbOp3_Mask.CheckedChanged += this.Event_tbOp_CheckedChanged;
            tbOp6_Guide.CheckedChanged += this.Event_tbOp_CheckedChanged;
            // The four helper windows are registered as children of m_followCtrl, whose Enable and
            // InnerAdjust flags are switched from the child-window menu.
            m_followCtrl = new FollowCtrl(this, null);
            m_followCtrl.SetLocationChangedEvant();
            m_followCtrl.CreateChild(SettingView);
            m_followCtrl.CreateChild(ObjectSelect);
            m_followCtrl.CreateChild(SelectView);
            m_followCtrl.CreateChild(GuideView);
            // When a helper window is shown, the cursor may jump onto it; see SetCursorPosOnView.
            SetEvent_CursorPosOnView(SettingView);
            SetEvent_CursorPosOnView(ObjectSelect);
            SetEvent_CursorPosOnView(SelectView);
            SetEvent_CursorPosOnView(GuideView);
            //表示設定を読み込み
            SettingView.LoadDefaultSetting();
            // Runs after the saved settings are loaded, so the buttons reflect the loaded state.
            RefferToolState();
            //初期選択
            PmxDraw.EnableSelectObject = true;
            PmxDraw.SelectMode = PMXDraw.SelectModeType.Box;
            PmxDraw.SetAllEnableSelect(false);
            PmxDraw.EnableSelect_Vertex = true;
        }

        /// <summary>
        /// Loads the model into this window's own PmxDraw and redraws; the parent's draw state is
        /// not touched.
        /// </summary>
        public void SetPmx(PmxS pmx)
        {
            PmxDraw.SetPMX(pmx, null);
            PmxDraw.UpdateDraw();
        }
        /// <summary>
        /// Shows an empty PmxS and sets m_initPmxFlag, so the next time the window is shown the
        /// parent's model is loaded again instead of keeping the empty one.
        /// </summary>
        public void ClearPmx()
        {
            SetPmx(new PmxS());
            m_initPmxFlag = true;
        }
        /// <summary>
        /// Hidden windows only note that a reload is pending; the load happens in
        /// PmxSubView_VisibleChanged.
        /// </summary>
        private void Event_InitializedModel(object sender, PMXDraw.PmxEventArgs e)
        {
            if (PmxView.ExEditState == PMXView.ExEditMode.MorphEdit)
            {
                // 頂点モーフ編集とは関係のない子窓での頂点モーフプレビューはありえない
                return;
            }

            if (!this.Visible)
            {
                m_initPmxFlag = true;
                return;
            }

            // Visible and not in morph editing, so the parent's current Pmx is loaded and redrawn
            // now.
            SetPmx(PmxView.PmxDraw.Pmx);
        }
        /// <summary>
        /// Applies a parent model update to this window. Exceptions are swallowed and the finally
        /// resets m_updateCancel on every path, including the early morph-edit return.
        /// </summary>
        private void Event_UpdatedModel(object sender, PMXDraw.UpdatedEventArgs e)
        {
            try
            {
                //モデルの編集
                if (PmxView.ExEditState == PMXView.ExEditMode.MorphEdit)
                {
                    // 頂点モーフ編集とは関係のない子窓での頂点モーフプレビューはありえない
                    return;
                }

                // Set before UpdateModel_Group, so any selection change it raises is not pushed
                // back to the parent.
                m_updateCancel = true;

                //表示状態なら表示を更新
                if (this.Visible)
                    PmxDraw.UpdateModel_Group(e);
            }
            catch (Exception) { }
            finally { m_updateCancel = false; }
        }
        #endregion

        #region イベント処理
        //選択の連携
        private void Event_SelectedChanged(object sender, PMXDraw.SelectedChangedEventArgs e)
        {
            // Pushes this window's selection to the parent only when the sync menu item is checked
            // and this window is visible; errors are swallowed.
            try
            {
                if (!MenuItem_SyncSelect.Checked)
                    return; //連動を無効にしていたらしない
                if (!this.Visible)
                    return; //表示状態ではない場合はしない
                UpdateSelectObject();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Copies the selected indices of all five object types from this PmxDraw into the parent's
        /// PmxDraw, one SetSelectedIndices call per type, then redraws the parent. It does nothing
        /// while m_updateCancel is set.
        /// </summary>
        private void UpdateSelectObject()
        {
            if (m_updateCancel) return;

            PmxView.PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex,
                PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true), true);
            PmxView.PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Face,
                PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true), true);
            PmxView.PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Bone,
                PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true), true);
            PmxView.PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Body,
                PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Body, true), true);
            PmxView.PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Joint,
                PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Joint, true), true);
            PmxView.PmxDraw.UpdateDraw();

            // Raised only after the parent has been updated and redrawn, and never when the push
            // was blocked.
            if (ObjectSelected != null) ObjectSelected(this, EventArgs.Empty);
        }

        #region カメラ拡張メニュー
        /// <summary>
        /// Adds the rotation-origin menu items to the camera control's context menu and wires them
        /// to the same click handlers as the View menu; the submenu header and separators get null
        /// handlers.
        /// </summary>
        private void ExpandCameraCtrl()
        {
            cmCtrl.AppendContextMenuItems(new CameraCtrl.ContextMenuItem(MenuItem_CameraRotateOrg, null),
                new CameraCtrl.ContextMenuItem(MenuItem_CameraRotateOrg_Init, MenuItem_CameraRotateOrg_Init_Click),
                new CameraCtrl.ContextMenuItem(MenuItem_CameraRotate_Sep1, null),
                new CameraCtrl.ContextMenuItem(MenuItem_CameraRotateOrg_Vertex, MenuItem_CameraRotateOrg_Vertex_Click),
                new CameraCtrl.ContextMenuItem(MenuItem_CameraRotateOrg_Bone, MenuItem_CameraRotateOrg_Bone_Click),
                new CameraCtrl.ContextMenuItem(MenuItem_CameraRotateOrg_Face, MenuItem_CameraRotateOrg_Face_Click),
                new CameraCtrl.ContextMenuItem(MenuItem_CameraRotate_Sep2, null),
                new CameraCtrl.ContextMenuItem(MenuItem_CameraRotateOrg_VCopy, MenuItem_CameraRotateOrg_VCopy_Click)
                );
        }
        /// <summary>
        /// Resets the rotation origin to its initial kind; failures are ignored, as in the sibling
        /// handlers.
        /// </summary>
        private void MenuItem_CameraRotateOrg_Init_Click(object sender, EventArgs e)
        {
            try
            {
                PmxDraw.SetCameraOrigin(PMXDraw.CameraOriginType.Init);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Uses the selected vertices as the rotation origin.
        /// </summary>
        private void MenuItem_CameraRotateOrg_Vertex_Click(object sender, EventArgs e)
        {
            try
            {
                PmxDraw.SetCameraOrigin(PMXDraw.CameraOriginType.Vertex);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Uses the selected bones as the rotation origin.
        /// </summary>
        private void MenuItem_CameraRotateOrg_Bone_Click(object sender, EventArgs e)
        {
            try
            {
                PmxDraw.SetCameraOrigin(PMXDraw.CameraOriginType.Bone);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Sets the origin to the selected face first, then fits the camera to that face.
        /// </summary>
        private void MenuItem_CameraRotateOrg_Face_Click(object sender, EventArgs e)
        {
            try
            {
                PmxDraw.SetCameraOrigin(PMXDraw.CameraOriginType.Face);
                PmxDraw.FitCamera_SelectedFace();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Rotates around the vector currently held by PmxVectorCopy.State rather than around a
        /// selection.
        /// </summary>
        private void MenuItem_CameraRotateOrg_VCopy_Click(object sender, EventArgs e)
        {
            try
            {
                PmxDraw.SetCameraOrigin(PmxVectorCopy.State.GetValue_Vector3());
            }
            catch (Exception) { }
        }
        #endregion
        //操作ツールの更新
        private void RefferToolState()
        {
            // m_initFlag is set for the whole refresh, so the Checked changes below do not reach
            // the button handlers; the finally clears it even if reading PmxDraw throws.
            try
            {
                m_initFlag = true;
                //対象
                tbObj1_Vertex.Checked = PmxDraw.EnableSelect_Vertex;
                tbObj2_Face.Checked = PmxDraw.EnableSelect_Face;
                tbObj3_Bone.Checked = PmxDraw.EnableSelect_Bone;
                tbObj4_Body.Checked = PmxDraw.EnableSelect_Body;
                tbObj5_Joint.Checked = PmxDraw.EnableSelect_Joint;
                //範囲
                tbRegion1_Point.Checked = false;
                tbRegion2_Box.Checked = false;
                tbRegion4_Arc.Checked = false;
                tbRegion5_Face.Checked = false;
                tbRegion6_Phi.Checked = false;
                tbRegion3_Free.Checked = false;
                // Exactly one region button ends up checked for the six listed modes, and none for
                // any other value. Example: SelectMode Arc leaves only tbRegion4_Arc checked.
                switch (PmxDraw.SelectMode)
                {
                    case PMXDraw.SelectModeType.Point:
                        tbRegion1_Point.Checked = true;
                        break;
                    case PMXDraw.SelectModeType.Box:
                        tbRegion2_Box.Checked = true;
                        break;
                    case PMXDraw.SelectModeType.Arc:
                        tbRegion4_Arc.Checked = true;
                        break;
                    case PMXDraw.SelectModeType.Face:
                        tbRegion5_Face.Checked = true;
                        break;
                    case PMXDraw.SelectModeType.Phi:
                        tbRegion6_Phi.Checked = true;
                        break;
                    case PMXDraw.SelectModeType.Free:
                        tbRegion3_Free.Checked = true;
                        break;
                }
                //ツールストリップ
                tbTitle1_Select.Enabled = true;
                tbObj1_Vertex.Enabled = true;
                tbObj2_Face.Enabled = true;
                tbObj3_Bone.Enabled = true;
                tbObj4_Body.Enabled = true;
                tbObj5_Joint.Enabled = true;
                tbTitle2_Region.Enabled = true;
                tbRegion1_Point.Enabled = true;
                tbRegion2_Box.Enabled = true;
                tbRegion4_Arc.Enabled = true;
                tbRegion5_Face.Enabled = true;
                tbRegion6_Phi.Enabled = true;
                tbRegion3_Free.Enabled = true;
            }
            catch (Exception) { return; }
            finally { m_initFlag = false; }
        }
        //操作ツールの選択状態を更新
        private void Event_SelectChanged(object sender, EventArgs e)
        {
            // Handles both SelectModeChanged and EnableSelectChanged.
            RefferToolState();
        }

        #region 選択対象
        //選択対象の変更
        private void Event_tbOnj_CheckedChanged(object sender, EventArgs e)
        {
            // Copies the clicked target button's new Checked state into the matching EnableSelect_
            // property. It is ignored during RefferToolState and for any sender that is not a
            // ToolStripButton.
            try
            {
                if (m_initFlag)
                    return;
                ToolStripButton tmp = sender as ToolStripButton;
                if (tmp == null)
                    return;

                if (tmp == tbObj1_Vertex)
                    PmxDraw.EnableSelect_Vertex = tbObj1_Vertex.Checked;
                else if (tmp == tbObj2_Face)
                    PmxDraw.EnableSelect_Face = tbObj2_Face.Checked;
                else if (tmp == tbObj3_Bone)
                    PmxDraw.EnableSelect_Bone = tbObj3_Bone.Checked;
                else if (tmp == tbObj4_Body)
                    PmxDraw.EnableSelect_Body = tbObj4_Body.Checked;
                else if (tmp == tbObj5_Joint)
                    PmxDraw.EnableSelect_Joint = tbObj5_Joint.Checked;
            }
            catch (Exception) { }
        }
        #endregion
        #region 選択範囲
        //選択範囲の種類
        private void Event_tbRegion_Click(object sender, EventArgs e)
        {
            // Makes the region buttons act as a radio group: all six are cleared, then the clicked
            // one sets SelectMode and is checked again. Example: clicking Box while Arc is active
            // sets SelectMode Box and leaves only tbRegion2_Box checked.
            try
            {
                if (m_initFlag)
                    return;
                ToolStripButton tmp = sender as ToolStripButton;
                if (tmp == null)
                    return;

                tbRegion1_Point.Checked = false;
                tbRegion2_Box.Checked = false;
                tbRegion4_Arc.Checked = false;
                tbRegion5_Face.Checked = false;
                tbRegion6_Phi.Checked = false;
                tbRegion3_Free.Checked = false;

                if (tmp == tbRegion1_Point)
                {
                    PmxDraw.SelectMode = PMXDraw.SelectModeType.Point;
                    tbRegion1_Point.Checked = true;
                }
                else if (tmp == tbRegion2_Box)
                {
                    PmxDraw.SelectMode = PMXDraw.SelectModeType.Box;
                    tbRegion2_Box.Checked = true;
                }
                else if (tmp == tbRegion4_Arc)
                {
                    PmxDraw.SelectMode = PMXDraw.SelectModeType.Arc;
                    tbRegion4_Arc.Checked = true;
                }
                else if (tmp == tbRegion5_Face)
                {
                    PmxDraw.SelectMode = PMXDraw.SelectModeType.Face;
                    tbRegion5_Face.Checked = true;
                }
                else if (tmp == tbRegion6_Phi)
                {
                    PmxDraw.SelectMode = PMXDraw.SelectModeType.Phi;
                    tbRegion6_Phi.Checked = true;
                }
                else if (tmp == tbRegion3_Free)
                {
                    PmxDraw.SelectMode = PMXDraw.SelectModeType.Free;
                    tbRegion3_Free.Checked = true;
                }
            }
            catch (Exception) { }
        }
        #endregion 

        //描画更新
        private void MenuItem_UpdateModel_Click(object sender, EventArgs e)
        {
            // Rebuilds this window's model display on request (Ctrl+U).
            try { PmxDraw.UpdateModel(); }
            catch (Exception) { }
        }

        //表示開始
        private void PmxSubView_VisibleChanged(object sender, EventArgs e)
        {
            // On hide, all four helper windows are hidden with it; visible is always false on this
            // branch.
            if (!this.Visible)
            {
                bool visible = this.Visible;
                SettingView.Visible = visible; ObjectSelect.Visible = visible;
                SelectView.Visible = visible; GuideView.Visible = visible;
                return;
            }

            // On show, a pending reload loads the parent's Pmx unless morph editing is active. The
            // flag is cleared in finally either way, so the reload is tried once per pending
            // change.
            if (m_initPmxFlag)
            {
                try
                {
                    if (PmxView.ExEditState != PMXView.ExEditMode.MorphEdit)
                        PmxDraw.SetPMX(PmxView.PmxDraw.Pmx, null);
                }
                finally { m_initPmxFlag = false; }
            }
            // The model is always refreshed on show, because updates from the parent are skipped
            // while the window is hidden.
            PmxDraw.UpdateModel();
        }

        //サイズ調整
        private void pict1_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                // Keeps the camera control's top edge level with the picture box's top and leaves
                // its X alone; the right anchor handles horizontal resizing.
                cmCtrl.Location = new Point(cmCtrl.Location.X, pict1.Location.Y);
                PmxDraw.UpdateDraw();
            }
            catch (Exception) { }
        }
        #endregion

        #region メニュー
        #region 表示
        //設定表示
        private void MenuItem_Config_Click(object sender, EventArgs e)
        {
            // Only toggles visibility; the menu check and toolbar button follow through
            // Event_SettingView_VisibleChanged.
            try
            { SettingView.Visible = !SettingView.Visible; }
            catch (Exception) { }
        }
        //追加ボタンの表示設定
        private void MenuItem_OptionVisible_Click(object sender, EventArgs e)
        {
            // Toggles the extra toolbar and view-tool bar together through OptionVisible.
            try { OptionVisible = !OptionVisible; }
            catch (Exception) { }
        }
        #endregion
        #region 編集
        //全選択
        private void MenuItem_SelectAllObject_Click(object sender, EventArgs e)
        {
            // Selects all objects in this window only; the parent follows through SelectedChanged
            // if sync is on.
            try { PmxDraw.SelectAllObject(true); }
            catch (Exception) { }
        }
        //反転
        private void MenuItem_SelectReverse_Click(object sender, EventArgs e)
        {
            try
            {
                // Snapshots the current selection, calls SelectAllObject(false), then if the
                // snapshot was not empty takes a new snapshot, removes the old entries with Except
                // and applies the rest. With an empty original, only the effect of
                // SelectAllObject(false) remains.
                SelectedObjectBuffer org = SelectedObjectBuffer.CreateSelected(PmxDraw);
                PmxDraw.SelectAllObject(false);
                if (!org.IsEmpty)
                {
                    SelectedObjectBuffer ex = SelectedObjectBuffer.CreateSelected(PmxDraw);
                    ex.Except(org);
                    ex.SelectObject(PmxDraw);
                }
                PmxDraw.UpdateDraw();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Restores this window's previous selection state and redraws.
        /// </summary>
        private void MenuItem_UndoSelectObject_Click(object sender, EventArgs e)
        {
            try
            { PmxDraw.UndoSelected(); PmxDraw.UpdateDraw(); }
            catch (Exception) { }
        }
        //親ビューと選択を連動
        private void MenuItem_SyncSelect_Click(object sender, EventArgs e)
        {
            // The item does not check on click, so the check is toggled here. Turning sync on
            // pushes the current selection at once, so the parent does not wait for the next
            // selection change.
            try
            {
                MenuItem_SyncSelect.Checked = ! MenuItem_SyncSelect.Checked;
                if (MenuItem_SyncSelect.Checked)
                    UpdateSelectObject();
            }
            catch (Exception) { }
        }
        //親ビューに選択を通知する
        private void MenuItem_UpdateSelect_Click(object sender, EventArgs e)
        {
            // Manual push to the parent (Ctrl+X); works even when automatic sync is off.
            try { this.UpdateSelectObject(); }
            catch (Exception) { }
        }
        //親ビューの選択に更新する
        private void MenuItem_UpdateSelectFrom_Click(object sender, EventArgs e)
        {
            // Copies all five selection types from the parent into this window. m_updateCancel is
            // set so the SelectedChanged events this raises are not sent straight back to the
            // parent, and finally clears it.
            try
            {
                m_updateCancel = true;
                PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex,
                    PmxView.PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true), true);
                PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Face,
                    PmxView.PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true), true);
                PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Bone,
                    PmxView.PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true), true);
                PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Body,
                    PmxView.PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Body, true), true);
                PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Joint,
                    PmxView.PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Joint, true), true);
                PmxDraw.UpdateDraw();
            }
            catch (Exception) { }
            finally { m_updateCancel = false; }
        }

        //選択表示 - ボーンを維持
        private void MenuItem_Bone_Selecting_Click(object sender, EventArgs e)
        {
            // Does nothing without a model. Otherwise it flips CancelNonBoneSelect and copies the
            // new value into the menu check.
            try
            {
                if (PmxDraw == null || PmxDraw.Pmx == null ) return;
                PmxDraw.CancelNonBoneSelect = !PmxDraw.CancelNonBoneSelect;
                MenuItem_Bone_Selecting.Checked = PmxDraw.CancelNonBoneSelect;
            }
            catch (Exception) { }
        }
        //絞込み表示の解除
        private void MenuItem_ShowAllVertex_Click(object sender, EventArgs e)
        {
            // Hands the request to SelectView's VertexMaterial_UpdateState.
            try { SelectView.VertexMaterial_UpdateState(); }
            catch (Exception) { }
        }
        //選択オブジェクトの情報をコピー
        private void MenuItem_Object_CopyPos_Click(object sender, EventArgs e)
        {
            try
            {
                // Works out the center of the current selection through an EditSequenceParameter
                // begun on this PmxDraw, then wraps it in PmxValueData for PmxVectorCopy.Copy.
                EditSequenceParameter seq = new EditSequenceParameter();
                seq.BeginSelected(PmxDraw, false);
                PmxVectorCopy.Copy(new PmxValueData(seq.GetSeqSelectedCenter()));
            }
            catch (Exception) { }
        }
        //選択頂点を元に絞る
        private void MenuItem_CollectVertex_Click(object sender, EventArgs e)
        {
            try
            {
                // With no vertex selected it returns before SetMaskingVertexIndex, so the current
                // mask is not replaced by an empty one.
                int[] indices = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (indices.Length == 0) return;

                //絞り込み
                PmxDraw.SetMaskingVertexIndex(indices);
                PmxDraw.UpdateDraw();
            }
            catch (Exception) { }
        }
        //選択頂点のマスク
        private void MenuItem_UnvisibleVertex_Click(object sender, EventArgs e)
        {
            try
            {
                int[] indices = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (indices.Length == 0) return;

                // Redraws only when ExtractMaskingVertex reports true.
                if (PmxDraw.ExtractMaskingVertex(indices, true))
                    PmxDraw.UpdateDraw();
            }
            catch (Exception) { }
        }
        //選択頂点に関連する面の表示
        private void MenuItem_SelectFace_Click(object sender, EventArgs e)
        {
            // Wired in the designer to MenuItem_VertexSelectFace (Ctrl+F under the vertex
            // submenu), not to MenuItem_SelectFace.
            try { PmxDraw.SelectFace_SelectVertex(); }
            catch (Exception) { }
        }
        //選択面の関連頂点を選択
        private void MenuItem_SelectFace_SelectVertex_Click(object sender, EventArgs e)
        {
            try
            {
                // Maps the selected faces to their vertex indices with CE.GetVertexIndex_Face and
                // sets those as the vertex selection. With no face selected, an empty list is
                // passed on.
                int[] selectFaces = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
                List<int> selectVertexs = CE.GetVertexIndex_Face(PmxDraw.Pmx.FaceList, new List<int>(selectFaces));
                PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, selectVertexs.ToArray(), true);
                PmxDraw.UpdateDraw();
            }
            catch (Exception) { }
        }
        #endregion
        #endregion
        #region 窓表示
        //窓ボタンの変更
        private void Event_tbOp_CheckedChanged(object sender, EventArgs e)
        {
            // Shows or hides the helper window matching the toggled button. The m_initFlag check
            // skips button changes made by the VisibleChanged handlers below, so they do not set
            // Visible a second time.
            try
            {
                if (m_initFlag)
                    return;
                ToolStripButton tmp = sender as ToolStripButton;
                if (tmp == null)
                    return;

                if (tmp == tbOp1_Setting)
                    SettingView.Visible = tbOp1_Setting.Checked;
                else if (tmp == tbOp2_Object)
                    ObjectSelect.Visible = tbOp2_Object.Checked;
                else if (tmp == tbOp3_Mask)
                    SelectView.Visible = tbOp3_Mask.Checked;
                else if (tmp == tbOp6_Guide)
                    GuideView.Visible = tbOp6_Guide.Checked;
            }
            catch (Exception) { }
        }

        #region 窓表示に付随する処理
        /// <summary> ウィンドウの起動に際してポインタを移動 </summary>
        private void SetCursorPosOnView(Control ctrl)
        {
            // Moves the cursor only when the window has just become visible, the MoveCursor menu
            // item is checked and the right mouse button is held. Example: a window at (300, 200)
            // puts the cursor at (320, 210).
            if (!ctrl.Visible)
                return;
            if (! MenuItem_MoveCursor.Checked)
                return;
            if( (Control.MouseButtons & MouseButtons.Right) == MouseButtons.Right)
                Cursor.Position = ctrl.Location + new System.Drawing.Size(20, 10);
        }
        private void SetEvent_CursorPosOnView(Control ctrl)
        {
            // The lambda captures ctrl, so each helper window moves the cursor to itself; errors
            // are swallowed.
            ctrl.VisibleChanged += (sender, e) =>
            {
                try { SetCursorPosOnView(ctrl); }
                catch (Exception) { }
            };
        }
        #endregion
        #region 個別窓への対応
        //表示設定
        private void Event_SettingView_VisibleChanged(object sender, EventArgs e)
        {
            // Copies SettingView's visibility into the menu check and toolbar button. m_initFlag
            // is set only around the button change, so Event_tbOp_CheckedChanged ignores it. The
            // three handlers below follow the same pattern.
            try
            {
                MenuItem_Config.Checked = SettingView.Visible;
                m_initFlag = true;
                tbOp1_Setting.Checked = SettingView.Visible;
            }
            catch (Exception) { return; }
            finally { m_initFlag = false; }
        }
        //選択オブジェクト
        private void Event_ObjectSelectView_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                MenuItem_ObjectSelect.Checked = ObjectSelect.Visible;
                m_initFlag = true;
                tbOp2_Object.Checked = ObjectSelect.Visible;
            }
            catch (Exception) { return; }
            finally { m_initFlag = false; }
        }
        //絞込み表示
        private void Event_SelectView_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                MenuItem_VertexShow.Checked = SelectView.Visible;
                m_initFlag = true;
                tbOp3_Mask.Checked = SelectView.Visible;
            }
            catch (Exception) { return; }
            finally { m_initFlag = false; }
        }
        //選択ガイド
        private void Event_GuideView_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                MenuItem_VertexGuide.Checked = GuideView.Visible;
                m_initFlag = true;
                tbOp6_Guide.Checked = GuideView.Visible;
            }
            catch (Exception) { return; }
            finally { m_initFlag = false; }
        }
        #endregion
        #region 窓表示切り替え
        //選択オブジェクト
        private void MenuItem_ObjectSelect_Click(object sender, EventArgs e)
        {
            // Toggles only visibility; the check marks follow through the VisibleChanged handler.
            try { ObjectSelect.Visible = !ObjectSelect.Visible; }
            catch (Exception) { }
        }
        //絞込み表示
        private void MenuItem_VertexShow_Click(object sender, EventArgs e)
        {
            try { SelectView.Visible = !SelectView.Visible; }
            catch (Exception) { }
        }
        //選択ガイド窓
        private void MenuItem_VertexGuide_Click(object sender, EventArgs e)
        {
            try { GuideView.Visible = !GuideView.Visible; }
            catch (Exception) { }
        }
        #endregion
        #endregion
        #region ショートカットキー
        /// <summary>
        /// KeyPreview is on in the designer, so this sees keys before child controls. Any Ctrl,
        /// Shift or Alt combination returns at once, leaving those to the menu shortcuts. Digits
        /// follow the toolbar's region order: 1 Point, 2 Box, 3 Free, 4 Arc, 5 Face, 6 Phi.
        /// </summary>
        private void PmxSubView_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Control || e.Shift || e.Alt)
                    return;
                switch (e.KeyCode)
                {
                    //選択範囲タイプの切り替え
                    case Keys.D1: PmxDraw.SelectMode = PMXDraw.SelectModeType.Point; break;
                    case Keys.D2: PmxDraw.SelectMode = PMXDraw.SelectModeType.Box; break;
                    case Keys.D3: PmxDraw.SelectMode = PMXDraw.SelectModeType.Free; break;
                    case Keys.D4: PmxDraw.SelectMode = PMXDraw.SelectModeType.Arc; break;
                    case Keys.D5: PmxDraw.SelectMode = PMXDraw.SelectModeType.Face; break;
                    case Keys.D6: PmxDraw.SelectMode = PMXDraw.SelectModeType.Phi; break;
                    //選択種類切り替え
                    case Keys.V: tbObj1_Vertex.Checked = !tbObj1_Vertex.Checked; break;
                    case Keys.F: tbObj2_Face.Checked = !tbObj2_Face.Checked; break;
                    case Keys.B: tbObj3_Bone.Checked = !tbObj3_Bone.Checked; break;
                    case Keys.D: tbObj4_Body.Checked = !tbObj4_Body.Checked; break;
                    case Keys.J: tbObj5_Joint.Checked = !tbObj5_Joint.Checked; break;
                    //頂点表示切り替え
                    case Keys.X: PmxDraw.Option_VertexEf.EnableVertex = !PmxDraw.Option_VertexEf.EnableVertex; break;
                    // Selected-normal display is set to the same value as normal display, so the
                    // two always end up equal.
                    case Keys.N:
                        PmxDraw.Option_VertexEf.EnableNormal = !PmxDraw.Option_VertexEf.EnableNormal;
                        PmxDraw.Option_VertexEf.EnableSelectedNormal = PmxDraw.Option_VertexEf.EnableNormal;
                        break;
                    //フリップ
                    case Keys.Z: vtCtrl.TB_FrontVertex.Checked = !vtCtrl.TB_FrontVertex.Checked; break;
                    //ワイヤーフレーム表示切り替え
                    case Keys.W:
                        // After flipping ShowWirePlus, SettingView.InitializeView is run again.
                        PmxDraw.ShowWirePlus = !PmxDraw.ShowWirePlus;
                        SettingView.InitializeView();
                        break;
                    //透視投影の切り替え
                    case Keys.O: vtCtrl.TB_PerseOff.Checked = !vtCtrl.TB_PerseOff.Checked; break;
                    //カメラコントロールドロップダウン
                    case Keys.M: vtCtrl.TB_ShowMode.ShowDropDown(); break;
                    // Unlisted keys return here and skip the redraw below.
                    default: return;
                }
                //切り替えの反映
                PmxDraw.UpdateDraw();
            }
            catch (Exception) { }
        }
        #endregion

        #region メニューイベント
        //表示の追随FLAG
        private void MenuItem_FollowChild_Click(object sender, EventArgs e)
        {
            // Flips whether helper windows keep their position relative to this window, and copies
            // the result into the check mark.
            try { m_followCtrl.Enable = !m_followCtrl.Enable; MenuItem_FollowChild.Checked = m_followCtrl.Enable; }
            catch (Exception) { }
        }
        //子窓に対して位置制限を付けるか
        private void MenuItem_LimitChild_Click(object sender, EventArgs e)
        {
            // Flips whether helper windows are kept inside the screen, and copies the result into
            // the check mark.
            try { m_followCtrl.InnerAdjust = !m_followCtrl.InnerAdjust; MenuItem_LimitChild.Checked = m_followCtrl.InnerAdjust; }
            catch (Exception) { }
        }

        #endregion
        #region IPESubViewConnector
        /// <summary>
        /// The host's view refresh request rebuilds this window's model display.
        /// </summary>
        void IPESubViewConnector.UpdateView()
        {
            PmxDraw.UpdateModel();
        }
        #endregion

        #region IPEBaseWindowConnector
        bool IPEBaseWindowConnector.Visible
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }
        Point IPEBaseWindowConnector.Location
        {
            get { return this.Location; }
            // Locations set through the interface are clamped with CE.LimitPos_ScreenSize using
            // 10, 10.
            set { this.Location = CE.LimitPos_ScreenSize(this, value, 10, 10); }
        }

        bool IPEBaseWindowConnector.Focus()
        {
            return base.Focus();
        }
        #endregion
        #region IPESizableWindowConnector
        Size IPESizableWindowConnector.Size
        {
            get { return this.Size; }
            set
            {
                // Width and height are raised to at least 10 pixels each. Example: (5, 300)
                // becomes (10, 300).
                Size size = value;

                size.Width = Math.Max(size.Width, 10);
                size.Height = Math.Max(size.Height, 10);

                this.Size = size;
            }
        }
        FormWindowState IPESizableWindowConnector.WindowState
        {
            get { return this.WindowState; }
            set { this.WindowState = value; }
        }
        #endregion

        #region IPXBodyJointVisibleChange
        /// <summary> ビュー表示状態の剛体表示フラグリストを取得 </summary>
        bool[] IPXBodyJointVisibleChange.GetBodyVisibles()
        {
            // Reads body visibility flags from this window's PmxDraw using PMXView's static
            // helpers.
            return PMXView.GetBodyVisibles(PmxDraw);
        }
        /// <summary> ビュー表示状態の剛体表示フラグリストを設定 </summary>
        void IPXBodyJointVisibleChange.SetBodyVisibles(bool[] v)
        {
            PMXView.SetBodyVisibles(PmxDraw, v);
            // After the flags change, SelectView refreshes its body check list so it matches.
            SelectView.UpdateBodyChecked();
        }
        /// <summary> ビュー表示状態のジョイント表示フラグリストを取得 </summary>
        bool[] IPXBodyJointVisibleChange.GetJointVisibles()
        {
            // Reads joint visibility flags from this window's PmxDraw using PMXView's static
            // helpers.
            return PMXView.GetJointVisibles(PmxDraw);
        }
        /// <summary> ビュー表示状態のジョイント表示フラグリストを設定 </summary>
        void IPXBodyJointVisibleChange.SetJointVisibles(bool[] v)
        {
            PMXView.SetJointVisibles(PmxDraw, v);
            // After the flags change, SelectView refreshes its joint check list so it matches.
            SelectView.UpdateJointChecked();
        }
        #endregion


        //終了に際して後始末する
        protected override void Dispose(bool disposing)
        {
            // SettingView has its CloseHide helper turned off before Close is called. Both it and
            // PmxDraw are set to null after release, so a second Dispose call skips them.
            if (SettingView != null)
            {
                SettingView.CloseHide.Enable = false;
                SettingView.Close();
                SettingView = null;
            }
            if (PmxDraw != null)
            {
                PmxDraw.Dispose();
                PmxDraw = null;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
