/*
 * Handles mouse input for the model-editing view by first offering each click, press, move,
 * release and double-click to the plugin event manager, then carrying out the editor's own work
 * for the current operate mode. Plugin dispatch goes to UI-model material events first and then to
 * view listeners; when PXMouseEventCancel is set, a positive return from either stops the handler.
 * The editor then selects objects (point, box, arc, phi, face or free-hand), drives handle
 * editing, weight mapping, knife and extension editing, or drags the selection directly. Down,
 * move and up share m_dragFlag, m_dragStartPos, m_freePosList and the m_dragEdit fields. MouseDown
 * starts a gesture, MouseMove updates frames or geometry, and MouseUp commits the result and
 * always clears m_dragFlag.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SlimDX;
using System.Drawing;
using PXCPlugin.Event;

using PEPlugin;
using PEPlugin.Pmx;

namespace PmxViewForm
{
    /// <summary>
    /// モデル編集モードの時のイベント処理。
    /// </summary>
    partial class PMXDrawEdit : PMXDraw
    {
        /// <summary>
        /// Plugin event manager set through SetPXEventManager; while it is null every handler skips
        /// plugin dispatch entirely and goes straight to the editor's own processing.
        /// </summary>
        PXEventManager m_evManager;

        /// <summary>
        /// PXCPluginのイベントマネージャを指定する
        /// </summary>
        /// <param name="m"></param>
        public void SetPXEventManager(PXEventManager m)
        {
            // The manager can be replaced at any time; the next mouse event uses whichever
            // instance is stored here.
            m_evManager = m;
        }

        #region 視点後退距離変更用カーソル

        bool m_enableVFrame = false;
        bool m_vframeHandleSync = false;
        bool m_vframeFromSelected = false;
        DragUIModel m_vfAxisUIm;
        static IPXPmx g_vfAxisUImPmx;

        #endregion

        /// <summary>操作モード </summary>
        OperateModeType m_operateMode = OperateModeType.Select;

        /// <summary>
        /// Virtual-cursor position at the moment a phi drag-edit starts, projected relative to
        /// m_dragEditOrigin; MouseMove subtracts it from the current projection to get the
        /// accumulated displacement.
        /// </summary>
        protected Vector3 m_dragEditSt = Vector3.Zero;
        /// <summary>
        /// Centre of the selected items taken from GetSeqSelectedCenter when the drag-edit begins;
        /// it anchors both the start and the current cursor projections so their difference is
        /// measured in the same plane.
        /// </summary>
        protected Vector3 m_dragEditOrigin = Vector3.Zero;
        /// <summary>
        /// Becomes true once SeqTranslatePosition reports a real move; MouseUp uses it to tell a
        /// plain click (show the handle) from an edit (commit the pre-undo buffer).
        /// </summary>
        protected bool m_dragEditChange = false;

        #region Seq関係


        EditSequenceParameter m_seq = null;
        EditSequenceParameter m_seqMirror = null;
        bool m_fixMirrorFlag = false;

        #endregion
        #region Mapping(Undo)関係

        /// <summary>
        /// Undo history is capped at 100 entries through MaxUndoSize.
        /// </summary>
        PmxEditor.LegacyUndoManager m_undoManager = new PmxEditor.LegacyUndoManager(null) { MaxUndoSize = 100 };

        PmxEditor.LegacyUndoBuffer m_undoBuffer = new PmxEditor.LegacyUndoBuffer();


        #endregion


        #region ExtensionModel

        bool m_enableExtension = false;
        ExtensionModeType m_extensionMode = ExtensionModeType.Wind;
        ExtensionEditParameter m_exPara = new ExtensionEditParameter();


        #endregion
        #region ハンドルモデル

        bool m_enableHandleEdit = false;
        HandleModeType m_handleMode = HandleModeType.Rotate;
        /// <summary>ハンドル操作開始時のハンドル位置</summary>
        protected Vector3 m_stHandlePos = Vector3.Zero;
        /// <summary>ハンドル操作開始時の視点指定位置</summary>
        protected Vector3 m_stCrossPos = Vector3.Zero;
        /// <summary>ハンドル操作開始時の視点指定位置と選択先頂点の座標の差分</summary>
        protected Vector3 m_stPosOffset = Vector3.Zero;
        /// <summary>ハンドル操作時の行列情報</summary>
        protected Matrix m_stWVP = Matrix.Identity;
        /// <summary>ハンドル操作時の行列情報</summary>
        protected Matrix m_stIWVP = Matrix.Identity;
        /// <summary>ハンドル操作時の行列情報</summary>
        protected Matrix m_stIVP = Matrix.Identity;

        Vector3 m_axisX_vf, m_axisY_vf, m_axisZ_vf;
        #endregion
        #region 裏メニューで操作
        bool m_editChangeFlag = false;
        #endregion
        #region 裏メニュー、ナイフ関係
        bool m_enableKnife = false;
        bool m_knifeStart = false;
        Point m_kifeStartPos = new Point();
        #endregion
        #region 裏メニュー、ウェイトマッピング
        bool m_weightMapStart = false;
        PmxEditor.LegacyUndoBuffer m_mappingUndoBuf;
        #endregion

        protected Point m_dirStartPos = new Point();

        private Color m_lineCol;

        private int m_b4SetIndex = -1;

        #region PXMouseEvent

        /// <summary>プラグインによりマウスイベントがキャンセルされる時に強制キャンセルを有効にする</summary>
        public bool PXMouseEventCancel
        {
            // Only takes effect together with a positive plugin return value; when false, plugin
            // results are ignored and the editor always continues with its own processing.
            set;
            get;
        }
        /// <summary>PXドラッグイベント中(Event_MouseMove, Event_MouseDown, Event_MouseUp)</summary>
        public bool IsPXEventCalled
        {
            // Set true just before plugin dispatch and reset on every exit path, including each
            // handler's finally block, so it reads true only while a plugin callback is running.
            private set;
            get;
        }

        /// <summary>
        /// マウスクリックイベント。 
        /// </summary>
        protected override void Event_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                // With mouse selection disabled the click reaches neither plugins nor the editor.
                if (!EnableMouseSelect) return;
                if (m_evManager != null)
                {
                    // The view that raised the event becomes the current edit target before
                    // plugins are called, so their callbacks see the view that was clicked.
                    SetCurrentEditTarget(sender, true);

                    this.IsPXEventCalled = true;
                    Vector3 vp = Vector3.Zero;
                    bool vpf = false;
                    // Computes the virtual-cursor location at most once per event; vpf records
                    // that vp is already filled, so the UI-model call and the view-listener call
                    // share one projection unless a handler clears vpf.
                    Action getVFP = delegate
                    {
                        if (!vpf)
                        {
                            vp = this.CalcVCursorLocation(e.Location, this.VCursorOrigin);
                            vpf = true;
                        }
                    };
                    // UI-model material events come first; the material key under the cursor
                    // decides whether any UI model was hit at all.
                    if (m_evManager.UIModelEventEnable())
                    {
                        var uimatkey = m_evManager.GetUIModelMaterialKey(e.Location);
                        if (uimatkey.Enable)
                        {
                            getVFP.Invoke();
                            var uret = m_evManager.CallEvent_UIModelMouseProc(uimatkey, PXEventType.UIModelClick, e, ref vp);
                            // A plugin that returns a positive value cancels the rest of the click
                            // only when PXMouseEventCancel is on; for example a return of 1 with
                            // the flag set ends the handler, while a return of 0 lets view
                            // listeners run.
                            if (this.PXMouseEventCancel && uret > 0)
                            {
                                this.IsPXEventCalled = false;
                                return;
                            }
                        }
                    }
                    // View listeners are called only when at least one is registered, so the
                    // cursor projection is skipped when no one needs it.
                    if (m_evManager.ViewListenerCount > 0)
                    {
                        getVFP.Invoke();
                        var cret = m_evManager.CallEvent_ViewMouseProc(PXEventType.ViewClick, e, ref vp);
                        if (this.PXMouseEventCancel && cret > 0)
                        {
                            this.IsPXEventCalled = false;
                            return;
                        }
                    }
                    this.IsPXEventCalled = false;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Guarantees the flag is cleared even after an early return or an exception, which
                // the empty catch swallows.
                this.IsPXEventCalled = false;
            }
        }

        /// <summary>マウスダウン時のイベント </summary>
        protected override void Event_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // Disabled mouse selection blocks plugins and editing alike.
                if (!EnableMouseSelect) return;
                #region PXMouseEvent
                if (m_evManager != null)
                {
                    this.IsPXEventCalled = true;
                    Vector3 vp = Vector3.Zero;
                    bool vpf = false;
                    Action getVFP = delegate
                    {
                        if (!vpf)
                        {
                            vp = this.CalcVCursorLocation(e.Location, this.VCursorOrigin);
                            vpf = true;
                        }
                    };
                    if (m_evManager.UIModelEventEnable())
                    {
                        var uimatkey = m_evManager.GetUIModelMaterialKey(e.Location);
                        if (uimatkey.Enable)
                        {
                            getVFP.Invoke();
                            // The virtual-cursor origin is remembered because a plugin handling
                            // the UI-model press may move it.
                            Vector3 prevVCur = this.VCursorOrigin;
                            
                            var uret = m_evManager.CallEvent_UIModelMouseProc(uimatkey, PXEventType.UIModelMouseDown, e, ref vp);
                            if (this.PXMouseEventCancel && uret > 0)
                            {
                                return;
                            }
                            // If the origin moved, the cached projection is stale, so vpf is
                            // cleared and the drag-start position passed to UIModelDrag_MouseDown
                            // is recomputed against the new origin.
                            if (prevVCur != this.VCursorOrigin)//モデルのクリックで視点原点が移動した場合
                            {
                                vpf = false;
                            }
                            getVFP.Invoke();
                            // Starts a plugin-side drag on the hit UI model; later moves and
                            // releases are routed to UIModelDrag_MouseMove and
                            // UIModelDrag_MouseUp.
                            m_evManager.UIModelDrag_MouseDown(uimatkey, e, ref vp);
                        }
                    }
                    if (m_evManager.ViewListenerCount > 0)
                    {
                        getVFP.Invoke();
                        var mcret = m_evManager.CallEvent_ViewMouseProc(PXEventType.MouseDown, e, ref vp);
                        if (this.PXMouseEventCancel && mcret > 0)
                        {
                            this.IsPXEventCalled = false;
                            return;
                        }
                    }
                    // A plugin drag is now in progress, so the editor's own selection or editing
                    // must not start on this press.
                    if (m_evManager.EnableDragFlag)
                    {
                        this.IsPXEventCalled = false;
                        return;
                    }
                    this.IsPXEventCalled = false;
                }
                #endregion

                //表示ハンドルのコンテキストが表示されている場合はハンドル座標にマウスを移動
                if (HandleContextMenu.Visible)
                {
                    // While the handle context menu is open, the press re-targets the handle part
                    // under the cursor so the menu acts on it.
                    HandleObject.SelectPoint(e.Location);
                }

                if (e.Button == MouseButtons.Left)
                {
                    // 1.モデリングモードハンドル操作
                    // 2.通常モードハンドル操作
                    // 3.内部モードハンドル操作
                    bool existsHandle = EnableHandleEdit && HandleObject.Enable;

                    // Hides the display handle before the mode-specific work; Select mode shows it
                    // again later through ShowHandle.
                    HideHandle(false);

                    switch (OperateMode)
                    {
                        //通常選択
                        case OperateModeType.Select:
                            #region
                            
                            //対象が選択済みの場合はハンドル操作
                            if (existsHandle && HandleObject.ExistSelected)
                            {
                                UpdateHandleState(sender);
                                HandleEditEvent_MouseDown(sender, e);
                                break;
                            }
                            
                            //選択対象がなければ何もしない
                            if (!EnableSelectObject) return;

                            //すでに選択されている項目を消す
                            ClearNonSelect();

                            //ハンドル＆座標を消す
                            HandleObject.Enable = false;

                            // A one-pixel rectangle at the press point.
                            var dragRect = new Rectangle(e.X, e.Y, 1, 1);

                            //フレームを非表示
                            BoxFrame.ClearFrame();

                            // 1.追加処理
                            // 2.削除処理
                            // 3.無処理
                            AppendObject apState = GetAppendState();

                            // Without multi-select, pressing with an add or remove modifier does
                            // nothing at all.
                            if (MultiSelect == false && apState != AppendObject.None)
                            {
                                return;
                            }
                            
                            switch (SelectMode)
                            {
                                //選択ボタン1つ(単クリック)
                                case SelectModeType.Point:
                                    // Each enabled object type is tested at the press point
                                    // independently, so one click can select a vertex and a bone
                                    // together.
                                    if (EnableSelect_Vertex) PointSelect_Vertex(e.Location, apState);
                                    if (EnableSelect_Bone) PointSelect_Bone(e.Location, apState);
                                    if (EnableSelect_Body) PointSelect_Body(e.Location, apState);
                                    if (EnableSelect_Joint) PointSelect_Joint(e.Location, apState);
                                    if (EnableSelect_Anchor) PointSelect_Anchor(e.Location, apState);

                                    // In handle-edit mode the handle is rebuilt around the new
                                    // selection so the user can grab it without a second click.
                                    if (EnableHandleEdit)//ハンドル編集モード
                                    {
                                        //ハンドルを選択を待機するために表示する
                                        ShowHandle(true);

                                        if (HandleObject.Enable)//ハンドルが作成された場合
                                        {
                                            UpdateHandleState(sender);

                                            // The screen-to-world matrix is inverted to turn the
                                            // handle's world position into a pixel position in the
                                            // view.
                                            var mat = PmxEditor.CE.GetScreenToWorldMatrix(this.Manager.Direct3DDevice);
                                            Vector3 workPos = Vector3.TransformCoordinate(HandleObject.Position, Matrix.Invert(mat));
                                            var cursorPos = new Point((int)workPos.X, (int)workPos.Y);
                                            //マウスカーソル移動
                                            Cursor.Position = this.CurrentTargetView.PointToScreen(cursorPos);
                                            HandleObject.SelectPoint(cursorPos);

                                            if (HandleObject.ExistSelected)//すでに選択されていれば処理する
                                            {
                                                HandleEditEvent_MouseDown(sender, e);
                                            }
                                        }
                                    }
                                    break;
                                //矩形選択
                                case SelectModeType.Box:
                                    // Box mode checks vertices at the press point, so a click
                                    // without dragging can still pick one; the box area itself is
                                    // applied in MouseUp.
                                    if (EnableSelect_Vertex) PointSelect_Vertex(e.Location, apState);

                                    //頂点未選択＆面を選択する場合は接続する頂点も選択する
                                    if (EnableSelect_Face)
                                    {
                                        // When face selection is on and no vertex was hit, the
                                        // vertices belonging to selected faces are selected
                                        // instead.
                                        if (GetSelectedCount(SelectObjectType.Vertex) <= 0)
                                        {
                                            SelectFace_SelectVertex();
                                        }
                                    }

                                    if (EnableSelect_Bone) PointSelect_Bone(e.Location, apState);
                                    if (EnableSelect_Body) PointSelect_Body(e.Location, apState);
                                    if (EnableSelect_Joint) PointSelect_Joint(e.Location, apState);
                                    if (EnableSelect_Anchor) PointSelect_Anchor(e.Location, apState);
                                    break;
                        
                                //三角ボタン(ドラッグ)
                                case SelectModeType.Arc:
                                // Phi mode either paints a selection like Arc when a handle
                                // exists, or, with edit-drag enabled and a non-empty selection,
                                // switches to EditDrag so the drag moves the selection; in any
                                // other case it does nothing on press.
                                case SelectModeType.Phi:
                                    #region vertex
                                    bool execArc = true;
                                    bool isPhi = false;
                                    if(SelectMode== SelectModeType.Phi)
                                    {
                                        execArc = false;
                                        if (existsHandle)
                                        {
                                            execArc = true;
                                            isPhi = true;
                                        }
                                        else if (this.EnableEditDrag && !SelectedObjectBuffer.IsSelectedEmptyForEdit(this))
                                        {
                                            // Order matters: the sequence begins, its selected
                                            // centre becomes the drag origin, the press point is
                                            // projected against that origin, and the pre-undo
                                            // snapshot is taken before any position changes.
                                            this.OperateMode = OperateModeType.EditDrag;
                                            this.BeginSeq();
                                            m_dragEditOrigin = GetSeqSelectedCenter();
                                            m_dragEditSt = this.CalcVCursorLocation(e.Location, m_dragEditOrigin);
                                            CreatePreUndoBuffer();
                                            m_dragEditChange = false;
                                        }
                                    }
                                    if(execArc)
                                    {
                                        // The arc brush of radius SelectArcSize is applied at the
                                        // press point; isPhi tells the selectors that this is a
                                        // phi stroke.
                                        if (EnableSelect_Vertex) ArcSelect_Vertex(e.Location, SelectArcSize, apState, isPhi);
                                        if (EnableSelect_Bone) ArcSelect_Bone(e.Location, SelectArcSize, apState, isPhi);
                                        if (EnableSelect_Body) ArcSelect_Body(e.Location, SelectArcSize, apState, isPhi);
                                        if (EnableSelect_Joint) ArcSelect_Joint(e.Location, SelectArcSize, apState,isPhi);
                                        if (EnableSelect_Anchor) ArcSelect_Anchor(e.Location, SelectArcSize, apState, isPhi);
                                    }
                                    #endregion phi/arc
                                    break;
                                //選択ボタン1つ(単クリック:面)
                                case SelectModeType.Face:
                                    if (EnableSelect_Face)
                                    {
                                        // Selects the face under the cursor; the vertex step below
                                        // then follows the face result.
                                        PointSelect_Face(e.Location, apState);
                                    }

                                    if (EnableSelect_Vertex)
                                    {
                                        if (GetSelectedCount(SelectObjectType.Face) > 0)
                                        {
                                            // Vertices of the selected face replace the vertex
                                            // selection; when no face is selected, passing null
                                            // clears it, so vertices always match the face pick.
                                            this.SetSelectedIndices(SelectObjectType.Vertex, GetVertexFromFace(Option_SelectedFace.FaceIndex), true);
                                        }
                                        else
                                        {
                                            SetSelectedIndices(SelectObjectType.Vertex, null, true);
                                        }
                                    }

                                    //他は未選択に
                                    if (Option_Bone.SelectedIndices.Length != 0)
                                    {
                                        SetSelectedIndex(SelectObjectType.Bone, -1, true);
                                    }
                                    if (Option_Body.SelectedIndices.Length != 0)
                                    {
                                        SetSelectedIndex(SelectObjectType.Body, -1, true);
                                    }
                                    if (Option_Joint.SelectedIndices.Length != 0)
                                    {
                                        SetSelectedIndex(SelectObjectType.Joint, -1, true);
                                    }
                                    break;
                                case SelectModeType.Free:
                                    // The free-hand point list is created once with room for 10000
                                    // points, then cleared and seeded with the press point;
                                    // MouseUp sets it back to null after use.
                                    if (this.m_freePosList == null)
                                    {
                                        m_freePosList = new List<Point>(10000);
                                    }
                                    m_freePosList.Clear();
                                    m_freePosList.Add(e.Location);
                                    break;
                                default:
                                    break;
                            }
                            // Common tail of Select mode: redraw with the new selection and mark
                            // the start of a drag; m_dragStartPos is the reference point for box,
                            // free and EditDrag processing.
                            Manager.ResetRenderTarget(true, true, true);
                            UpdateDraw();
                            m_dragFlag = true;

                            m_dragStartPos = e.Location;
                            #endregion
                            break;

                        //ウェイトマッピング
                        case OperateModeType.WeightMapping:
                            #region
                            // Weight mapping works without the handle, so it is hidden before the
                            // mapping stroke starts.
                            HideHandle(true);

                            MappingProc_MouseDown(e);
                            #endregion
                            break;

                        //ナイフ
                        case OperateModeType.EditKnife:
                            #region
                            Event_KnifeEdit_MouseDown(this, e);
                            #endregion
                            break;

                        //リボンによるモデリング
                        case OperateModeType.EditExtension:
                            #region
                            Event_ExtensionEdit_MouseDown(this, e);
                            #endregion
                            break;
                    }
                }
                else if (e.Button == MouseButtons.Right)
                {
                    // In weight mapping the right button cancels the current mapping stroke.
                    if (OperateMode == OperateModeType.WeightMapping)
                    {
                        #region
                        MappingProc_MouseDown_Cancel(e);
                        #endregion
                    }
                    else if (OperateMode == OperateModeType.EditKnife)
                    {
                        Event_KnifeEdit_MouseDown(this, e);
                    }
                    else if (OperateMode == OperateModeType.EditExtension)
                    {
                        Event_ExtensionEdit_MouseDown(this, e);
                    }
                    else if (OperateMode == OperateModeType.Select && EnableHandleEdit && HandleObject.Enable && HandleObject.ExistSelected)
                    {
                        // In Select mode the right button opens the handle menu only when a handle
                        // part is selected under handle editing.
                        OpenHandleContext(e.Location);
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                this.IsPXEventCalled = false;
            }
        }
        /// <summary>マウス移動時のイベント </summary>
        protected override void Event_MouseMove(object sender, MouseEventArgs e)
        {
            // Collects whether anything visible changed; the single redraw at the end happens only
            // when it is true.
            bool draw = false;
            try
            {
                if (!EnableMouseSelect) return;
                //e.Location は picture が書き換わっていない座標のため、書き換え後座標を設定する（irit更新）
                this.SetVCursorLocation(e.Location, false);

                #region PXMouseEvent
                this.SetCurrentEditTarget(sender, false);
                if (m_evManager != null)
                {
                    // Plugins receive moves only while the editor is not running its own drag,
                    // unless a plugin drag is active, which always takes the moves.
                    if (!m_dragFlag || (m_evManager.EnableDragFlag))
                    {
                        this.IsPXEventCalled = true;
                        Vector3 vp = Vector3.Zero;
                        bool vpf = false;
                        Action getVFP = delegate
                        {
                            if (!vpf)
                            {
                                vp = this.CalcVCursorLocation(e.Location, this.VCursorOrigin);
                                vpf = true;
                            }
                        };
                        int cret = 0;
                        if (m_evManager.UIModelEventEnable())
                        {
                            var uimatkey = m_evManager.GetUIModelMaterialKey(e.Location);
                            // During a plugin drag the move goes only to UIModelDrag_MouseMove;
                            // enter, leave and in-move events are not raised.
                            if (m_evManager.EnableDragFlag)
                            {
                                getVFP.Invoke();
                                cret += m_evManager.UIModelDrag_MouseMove(uimatkey, e, ref vp, true);
                            }
                            else
                            {
                                if (uimatkey.Enable)
                                {
                                    getVFP.Invoke();
                                    cret += m_evManager.CallEvent_UIModelMouseProc(uimatkey, PXEventType.UIModelInMove, e, ref vp);
                                    
                                }
                                // Enter and leave are raised only when the material under the
                                // cursor changes; for example moving from nothing onto a UI model
                                // raises one enter, and moving from one UI model straight onto
                                // another raises a leave for the old key followed by an enter for
                                // the new one.
                                if (m_evManager.UIModelPrePosKey.MaterialKey != uimatkey.MaterialKey)
                                {
                                    if (m_evManager.UIModelPrePosKey.Enable && !uimatkey.Enable)
                                    {
                                        getVFP.Invoke();
                                        cret += m_evManager.CallEvent_UIModelMouseProc(m_evManager.UIModelPrePosKey, PXEventType.UIModelMouseLeave, e, ref vp);
                                    }
                                    else if (!m_evManager.UIModelPrePosKey.Enable && uimatkey.Enable)
                                    {
                                        getVFP.Invoke();
                                        cret += m_evManager.CallEvent_UIModelMouseProc(uimatkey, PXEventType.UIModelMouseEnter, e, ref vp);
                                    }
                                    else
                                    {
                                        getVFP.Invoke();
                                        cret += m_evManager.CallEvent_UIModelMouseProc(m_evManager.UIModelPrePosKey, PXEventType.UIModelMouseLeave, e, ref vp);
                                        cret += m_evManager.CallEvent_UIModelMouseProc(uimatkey, PXEventType.UIModelMouseEnter, e, ref vp);
                                    }

                                }
                            }

                            // The current key is stored every time so the next move compares
                            // against it.
                            m_evManager.UIModelPrePosKey = uimatkey;

                            if (this.PXMouseEventCancel && cret > 0)
                            {
                                this.IsPXEventCalled = false;
                                return;
                            }
                        }
                        if (m_evManager.ViewListenerCount > 0)
                        {
                            getVFP.Invoke();
                            // Unlike the UI-model section, the view-listener result replaces cret
                            // rather than adding to it, so only the listener's own return decides
                            // cancellation here.
                            cret = m_evManager.CallEvent_ViewMouseProc(PXEventType.MouseMove, e, ref vp);
                            if (this.PXMouseEventCancel && cret > 0)
                            {
                                return;
                            }
                        }
                        if (m_evManager.EnableDragFlag)
                        {
                            if (ArcFrame.Enable)
                            {
                                // The arc brush is parked outside the view at (-100, -100) so it
                                // is not drawn at the cursor during a plugin drag.
                                ArcFrame.Position = new Point(-100, -100);
                            }
                            this.IsPXEventCalled = false;
                            return;
                        }
                    this.IsPXEventCalled = false;
                    }
                }
                #endregion

                if (ArcFrame.Enable)
                {
                    // The arc brush follows the pointer and forces a redraw.
                    ArcFrame.Position = e.Location;
                    draw = true;
                }

                if (HandleObject.Enable && OperateMode != OperateModeType.EditHandle)
                {
                    // Outside handle editing, hovering over the handle highlights the part under
                    // the pointer; SelectPoint reports whether that highlight changed.
                    this.UpdateHandleState(sender);
                    draw |= HandleObject.SelectPoint(e.Location);
                }

                switch (OperateMode)
                {
                    case OperateModeType.Select:
                        // Phi mode acts on every move, even without a button pressed; the other
                        // modes act only while a Select drag is in progress.
                        if (m_dragFlag || this.SelectMode == SelectModeType.Phi)
                        {
                            if (EnableSelectObject)
                            {
                                // Rectangle spanning the press point and the current pointer; it
                                // is used for the live box preview.
                                Rectangle dRect = GetSelectArea(m_dragStartPos, e.Location);

                                draw = true;

                                AppendObject apState = GetAppendState();
                                // Same rule as on press: without multi-select an add or remove
                                // modifier disables selection.
                                if (MultiSelect == true || apState == AppendObject.None)
                                {
                                    switch (SelectMode)
                                    {
                                        case SelectModeType.Point:
                                            break;

                                        //Boxフレームを表示
                                        case SelectModeType.Box:
                                            //Boxフレーム表示
                                            BoxFrame.Enable = true;
                                            BoxFrame.ClearFrame();

                                            // Bones, bodies and joints are box-selected live
                                            // during the drag; vertices and anchors are selected
                                            // only when the button is released.
                                            if (EnableSelect_Bone) BoxSelect_Bone(dRect, apState);
                                            if (EnableSelect_Body) BoxSelect_Body(dRect, apState);
                                            if (EnableSelect_Joint) BoxSelect_Joint(dRect, apState);

                                            // LineMode draws the frame from the two raw corner
                                            // points, otherwise the normalized rectangle is drawn.
                                            if (this.BoxFrame.LineMode)
                                            {
                                                BoxFrame.P0 = m_dragStartPos;
                                                BoxFrame.P1 = e.Location;
                                            }
                                            else
                                            {
                                                BoxFrame.FrameRectangle = dRect;
                                            }

                                            break;

                                        //Arcフレーム表示
                                        case SelectModeType.Arc:
                                        case SelectModeType.Phi:
                                            #region
                                            bool isPhi = false;
                                            bool execArc = true;
                                            if(SelectMode==SelectModeType.Phi)
                                            {
                                                isPhi = true;
                                                // Phi painting stops when phi selection is cancelled
                                                // or a handle is shown, so a phi stroke cannot
                                                // change the selection while the handle is in use.
                                                if (PhiSelectCancel || (EnableHandleEdit && HandleObject.Enable))
                                                {
                                                    execArc = false;
                                                }
                                            }
                                            if(execArc)
                                            {
                                                if (EnableSelect_Vertex) ArcSelect_Vertex(e.Location, SelectArcSize, apState, isPhi);
                                                if (EnableSelect_Bone) ArcSelect_Bone(e.Location, SelectArcSize, apState, isPhi);
                                                if (EnableSelect_Body) ArcSelect_Body(e.Location, SelectArcSize, apState, isPhi);
                                                if (EnableSelect_Joint) ArcSelect_Joint(e.Location, SelectArcSize, apState, isPhi);
                                                if (EnableSelect_Anchor) ArcSelect_Anchor(e.Location, SelectArcSize, apState, isPhi);
                                            }
                                            #endregion
                                            break;

                                        case SelectModeType.Face:
                                            if (EnableSelect_Face)
                                            {
                                                PointSelect_Face(e.Location, apState);
                                            }

                                            if (EnableSelect_Vertex)
                                            {
                                                //面選択
                                                this.SetSelectedIndices(SelectObjectType.Vertex, GetVertexFromFace(Option_SelectedFace.FaceIndex), true);
                                            }
                                            break;

                                        //自由選択
                                        case SelectModeType.Free:
                                            PictureBox pctBox = sender as PictureBox;
                                            if (m_freePosList != null && pctBox != null)
                                            {
                                                // The scene is redrawn first to erase the previous
                                                // stroke, and draw is cleared so the final redraw
                                                // does not paint over the outline drawn straight
                                                // onto the picture box.
                                                UpdateDraw();
                                                draw = false;

                                                m_freePosList.Add(e.Location);
                                                using (Graphics g = pctBox.CreateGraphics())
                                                {
                                                    // The stroke is drawn in red, then a closing segment
                                                    // from the last point back to the first shows the
                                                    // area the lasso will cover.
                                                    g.DrawLines(Pens.Red, m_freePosList.ToArray());

                                                    Point[] joint = new Point[2];
                                                    joint[0] = m_freePosList[m_freePosList.Count - 1];
                                                    joint[1] = m_freePosList[0];

                                                    // The closing segment is black on a gray background
                                                    // and gray otherwise, so it stays visible.
                                                    Pen em = new Pen((Manager.BackColor == Color.Gray)
                                                                          ? Color.Black
                                                                          : Color.Gray);
                                                    g.DrawLines(em, joint);
                                                    em.Dispose();
                                                }
                                            }

                                            break;
                                    }

                                }
                            }
                        }
                        break;

                    case OperateModeType.EditHandle:
                        this.UpdateHandleState(sender);
                        HandleEditEvent_MouseMove(sender, e);
                        draw = true;
                        break;

                    case OperateModeType.WeightMapping:
                        draw |= MappingProc_MouseMove(e);
                        break;

                    case OperateModeType.EditKnife:
                        Event_KnifeEdit_MouseMove(this, e);
                        break;

                    case OperateModeType.EditExtension:
                        Event_ExtensionEdit_MouseMove(this, e);
                        break;

                    case OperateModeType.EditDrag:
                        if (EnableEditDrag)
                        {
                            // Displacement is the current projection minus the start projection,
                            // both relative to the same origin; for example a start of (1, 0, 0)
                            // and a current projection of (3, 0.5, 0) give (2, 0.5, 0).
                            Vector3 dist = this.CalcVCursorLocation(e.Location, m_dragEditOrigin) - m_dragEditSt;
                            var result = SeqTranslatePosition(ref dist, true);
                            // Only a successful translation marks the drag as an edit and requests
                            // a redraw, so a move that changed nothing still counts as a click on
                            // release.
                            if (result.IsFalse == false)
                            {
                                m_dragEditChange = true;
                                draw = true;
                            }
                        }
                        break;
                }

                if (draw)
                {
                    // Render targets are reset before drawing so the frames and new positions show
                    // in the next frame.
                    Manager.ResetRenderTarget(true, true, true);
                    UpdateDraw();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Ensures the plugin flag is cleared even when the view-listener cancel path
                // returns without resetting it.
                this.IsPXEventCalled = false;
            }
        }

        /// <summary>マウスアップ時のイベント </summary>
        protected override void Event_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                // Plugin release handling follows the same cancellation rules as the other
                // handlers.
                if (!EnableMouseSelect) return;
                this.SetCurrentEditTarget(sender, false);
                #region PXMouseEvent
                if (m_evManager != null)
                {
                    this.IsPXEventCalled = true;
                    Vector3 vp = Vector3.Zero;
                    bool vpf = false;
                    Action getVFP = delegate
                    {
                        if (!vpf)
                        {
                            vp = this.CalcVCursorLocation(e.Location, this.VCursorOrigin);
                            vpf = true;
                        }
                    };
                    if (m_evManager.UIModelEventEnable())
                    {
                        int cret = 0;
                        PXCPlugin.Event.UIModelMaterialKey uimatkey = m_evManager.GetUIModelMaterialKey(e.Location);

                        // The projection is taken before the release is passed on, because
                        // UIModelDrag_MouseUp may move the cursor origin.
                        getVFP.Invoke();
                        var prevVCur = this.VCursorOrigin;
                        // The drag release is sent even when no UI model is under the pointer, so
                        // a plugin drag ends wherever the button is let go.
                        cret += m_evManager.UIModelDrag_MouseUp(uimatkey, e, ref vp, true);
                        if (uimatkey.Enable)
                        {
                            // If ending the drag moved the origin, the projection is recomputed
                            // before the UI-model MouseUp event is raised.
                            if (prevVCur != this.VCursorOrigin)//ドラッグで視点原点が移動した場合
                            {
                                vpf = false;
                            }
                            getVFP.Invoke();
                            cret += m_evManager.CallEvent_UIModelMouseProc(uimatkey, PXEventType.UIModelMouseUp, e, ref vp);
                        }
                        if (this.PXMouseEventCancel && cret > 0)
                        {
                            this.IsPXEventCalled = false;
                            return;
                        }
                    }
                    if (m_evManager.ViewListenerCount > 0)
                    {
                        getVFP.Invoke();
                        var cret = m_evManager.CallEvent_ViewMouseProc(PXEventType.MouseUp, e, ref vp);
                        if (this.PXMouseEventCancel && cret > 0)
                        {
                            this.IsPXEventCalled = false;
                            return;
                        }
                    }
                    this.IsPXEventCalled = false;
                }
                #endregion

                // Only the left button completes editor gestures; right-button actions finish on
                // press.
                if (e.Button != MouseButtons.Left) return;

                // Stays true in this handler, so Select mode always shows the handle again under
                // handle editing.
                bool reDraw = true;
                
                switch (OperateMode)
                {
                    case OperateModeType.Select:
                        if (this.EnableSelectObject)
                        {
                            if (m_dragFlag)
                            {
                                bool select = true;
                                // With face selection off and outside free-hand mode, a release at
                                // the press point counts as a click and skips area selection; for
                                // example pressing and releasing at (100, 50) gives select =
                                // false, while any movement applies the area.
                                if (!EnableSelect_Face && SelectMode != SelectModeType.Free)
                                {
                                    //面選択時は動かしただけではボーンが解除されないので、矩形選択と処理を分離する
                                    select = (m_dragStartPos != e.Location);
                                }
                                if (select)
                                {
                                    Rectangle selRect = GetSelectArea(m_dragStartPos, e.Location);

                                    // 1.追加処理
                                    // 2.削除処理
                                    // 3.無処理
                                    AppendObject apState = GetAppendState();

                                    // Checked again on release because the modifiers may have
                                    // changed during the drag.
                                    if (MultiSelect == false && apState != AppendObject.None)
                                    {
                                        return;
                                    }
                                    switch (SelectMode)
                                    {
                                        case SelectModeType.Box:
                                            //Boxフレーム非表示
                                            BoxFrame.Enable = false;
                                            BoxFrame.ClearFrame();


                                            // Vertices are box-selected first so that
                                            // SelectFace_SelectVertex can add the vertices of
                                            // selected faces on top of them.
                                            if (EnableSelect_Vertex) BoxSelect_Vertex(selRect, apState);
                                            if (EnableSelect_Face)
                                            {
                                                SelectFace_SelectVertex();
                                            }
                                            if (EnableSelect_Bone) BoxSelect_Bone(selRect, apState);
                                            if (EnableSelect_Body) BoxSelect_Body(selRect, apState);
                                            if (EnableSelect_Joint) BoxSelect_Joint(selRect, apState);
                                            if (EnableSelect_Anchor) BoxSelect_Anchor(selRect, apState);
                                            break;
                                        case SelectModeType.Free:
                                            PictureBox pctBox = sender as PictureBox;
                                            if (pctBox == null) return;

                                            // Free-hand selection rasterizes the lasso into a
                                            // bitmap the size of the view; FreeSelect_* then test
                                            // object positions against the black filled area on
                                            // the white background.
                                            Bitmap bitmap = new Bitmap(
                                                pctBox.ClientRectangle.Width,
                                                pctBox.ClientRectangle.Height);
                                            try
                                            {
                                                using (Graphics g = Graphics.FromImage(bitmap))
                                                {
                                                    g.Clear(Color.White);

                                                    // A polygon needs at least two points; with fewer,
                                                    // the bitmap stays white and the free-hand selectors
                                                    // receive an empty mask.
                                                    if (m_freePosList != null && m_freePosList.Count > 1)
                                                    {
                                                        byte[] pathPoint = new byte[m_freePosList.Count];
                                                        for (int i = 0; i < pathPoint.Length; i++)
                                                        {
                                                            pathPoint[i] = (byte)System.Drawing.Drawing2D.PathPointType.Line;
                                                        }

                                                        // Every point is marked as a line point and filled
                                                        // with the winding rule, so self-crossing strokes
                                                        // still fill every enclosed region.
                                                        var path = new System.Drawing.Drawing2D.GraphicsPath(m_freePosList.ToArray(), pathPoint, System.Drawing.Drawing2D.FillMode.Winding);
                                                        Brush br = new SolidBrush(Color.Black);
                                                        g.FillPath(br, path);

                                                        br.Dispose(); br = null;
                                                        path.Dispose(); path = null;
                                                    }

                                                    if (EnableSelect_Vertex) FreeSelect_Vertex(bitmap, apState);
                                                    if (EnableSelect_Face)
                                                    {
                                                        SelectFace_SelectVertex();
                                                    }
                                                    if (EnableSelect_Bone) FreeSelect_Bone(bitmap, apState);
                                                    if (EnableSelect_Body) FreeSelect_Body(bitmap, apState);
                                                    if (EnableSelect_Joint) FreeSelect_Joint(bitmap, apState);
                                                    if (EnableSelect_Anchor) FreeSelect_Anchor(bitmap, apState);
                                                }
                                            }
                                            finally
                                            {
                                                // The bitmap is released even when a selector
                                                // throws.
                                                if (bitmap != null) bitmap.Dispose();
                                            }
                                            // Clearing the list makes the next free-hand press
                                            // start a fresh stroke.
                                            m_freePosList = null;
                                            break;

                                        case SelectModeType.Point:
                                            break;
                                    }

                                    UpdateDraw();
                                }
                            }
                            
                            if (EnableHandleEdit && reDraw)
                            {
                                // After selection changes the handle is rebuilt to fit the new
                                // selection.
                                ShowHandle(true);
                            }
                        }
                        break;

                    case OperateModeType.EditHandle:
                        // Handle drags are finished in HandleEditEvent_MouseUp and the view is
                        // redrawn with the final handle position.
                        UpdateHandleState(sender);
                        HandleEditEvent_MouseUp(sender, e);
                        UpdateDraw();
                        break;

                    case OperateModeType.WeightMapping:
                        MappingProc_MouseUp(e);
                        break;

                    case OperateModeType.EditKnife:
                        Event_KnifeEdit_MouseUp(this, e);
                        break;

                    case OperateModeType.EditExtension:
                        Event_ExtensionEdit_MouseUp(this, e);
                        break;

                    case OperateModeType.EditDrag:
                        if (EnableEditDrag)
                        {
                            // A release at the press point with no position change is treated as a
                            // click: the handle is shown instead of committing an edit.
                            if (e.Location == m_dragStartPos && m_dragEditChange == false)
                            {
                                //handle は ShowHandleでのみ更新される
                                if (EnableHandleEdit)
                                {
                                    var eh = HandleObject.Enable;
                                    ShowHandle(true);
                                    // When the handle was hidden and has just appeared, the cursor
                                    // is moved onto its projected screen position so the user can
                                    // grab it straight away.
                                    if (!eh && HandleObject.Enable)
                                    {
                                        //ハンドルマウスカーソル移動
                                        var vps = PmxEditor.CE.GetProjectedPosition(new Vector3[] { HandleObject.Position }, this.Manager.Direct3DDevice);
                                        var cursorPos = new Point((int)vps[0].X, (int)vps[0].Y);
                                        Cursor.Position = this.CurrentTargetView.PointToScreen(cursorPos);
                                    }
                                }
                            }
                            else if (m_dragEditChange)
                            {
                                // Commits the snapshot taken by CreatePreUndoBuffer on press, so
                                // the whole drag can be undone in one step.
                                SetPreUndoBuffer();
                            }

                            m_dragEditChange = false;
                            // Whatever the outcome, drag-edit ends and the view returns to Select
                            // mode.
                            this.OperateMode = OperateModeType.Select;
                        }
                        break;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                this.IsPXEventCalled = false;
                // The drag flag is cleared on every exit, including early returns and exceptions,
                // so the next move is not treated as part of a drag.
                m_dragFlag = false;
            }
        }

        /// <summary>マウスダブルクリック時のイベント </summary>
        protected override void Event_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                if (!EnableMouseSelect) return;

                this.SetCurrentEditTarget(sender, false);
                #region PXMouseEvent
                if (m_evManager != null)
                {
                    this.IsPXEventCalled = true;
                    Vector3 vp = Vector3.Zero;
                    bool vpf = false;
                    Action getVFP = delegate
                    {
                        if (!vpf)
                        {
                            vp = this.CalcVCursorLocation(e.Location, this.VCursorOrigin);
                            vpf = true;
                        }
                    };
                    if (m_evManager.UIModelEventEnable())
                    {
                        var uimatkey = m_evManager.GetUIModelMaterialKey(e.Location);
                        // Here the projection is computed whenever UI-model events are enabled,
                        // even if no UI model lies under the pointer.
                        getVFP.Invoke();
                        if (uimatkey.Enable)
                        {
                            var uret = m_evManager.CallEvent_UIModelMouseProc(uimatkey, PXEventType.UIModelDoubleClick, e, ref vp);
                            if (this.PXMouseEventCancel && uret > 0)
                            {
                                this.IsPXEventCalled = false;
                                return;
                            }
                        }
                    }
                    if (m_evManager.ViewListenerCount > 0)
                    {
                        getVFP.Invoke();
                        var cret = m_evManager.CallEvent_ViewMouseProc(PXEventType.ViewDoubleClick, e, ref vp);
                        if (this.PXMouseEventCancel && cret > 0)
                        {
                            this.IsPXEventCalled = false;
                            return;
                        }
                    }
                    this.IsPXEventCalled = false;
                }
                #endregion

                
                if (e.Button == MouseButtons.Right)
                {
                    //頂点座標取得
                    if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                    {
                        UpdateDraw();

                        Vector3 nearPos, farPos;
                        // A ray from the near to the far plane through the pointer is cast against
                        // the current faces using the transformed, posed vertex positions, and
                        // OnlyFrontFaceSelect decides whether back faces can be hit.
                        PmxEditor.CE.GetScreenZRay(Manager.Direct3DDevice, e.Location, out nearPos, out farPos);
                        Vector3[] positions = TransformedVertex.GetCurrentPostion();
                        Vector3 p;
                        // A positive result means a face was hit and p holds the hit point; with
                        // no hit the camera origin falls back to its initial setting.
                        if (PmxEditor.CE.GetRayCrossFacePoint((PmxLib.Pmx)m_pmx, nearPos, farPos, CurrentFaces, OnlyFrontFaceSelect, out p, positions) > 0)
                        {
                            this.SetCameraOrigin(p);
                        }
                        else
                        {
                            this.SetCameraOrigin(CameraOriginType.Init);
                        }
                    }
                }
                else
                {


                    // Alt+middle double-click in arc or phi mode sets the brush radius back to 20
                    // pixels.
                    if ((SelectMode == SelectModeType.Arc || SelectMode == SelectModeType.Phi) && e.Button == MouseButtons.Middle)
                    {
                        if ((Control.ModifierKeys & Keys.Alt) == Keys.Alt)
                        {
                            SelectArcSize = 20;
                        }
                    }
                                   
                    // The size reset above still happens without multi-select; only the
                    // left-button bone action below needs it.
                    if (MultiSelect == false) return;

                    if (e.Button == MouseButtons.Left)
                    {
                        if (!EnableSelectObject) return;

                        if (Option_Bone.Enable && EnableSelect_Bone)
                        {
                            // Extending to child bones works only without add or remove modifiers
                            // and only when a bone is already selected.
                            if (GetAppendState() != AppendObject.None) return;
                            if (GetSelectedIndex(SelectObjectType.Bone) >= 0)
                            {
                                SelectBone_Child();
                            }
                        }
                    }
                }

            }
            catch (Exception )
            {
            }
            finally
            {
                // Clears the plugin flag on every path out of the double-click handler.
                this.IsPXEventCalled = false;
            }
        }
        #endregion
    }
}
