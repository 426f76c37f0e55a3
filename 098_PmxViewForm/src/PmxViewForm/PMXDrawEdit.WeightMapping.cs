/*
 * Wires the handle right-click menu, runs the vertex knife and drives weight mapping from mouse
 * input for the PMX edit view. The handle menu maps each item to a handle mode, or to vector copy
 * and paste through the clipboard state held by PmxVectorCopy. The knife and weight mapping each
 * follow a press, move and release sequence. The press records a start point or draws a first
 * stamp, the move redraws the line or continues painting, and the release applies the change and
 * pushes one undo entry. Both modes save the display and selection settings they change, in
 * m_preVisible and related fields, when they start, and restore them when they end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using PmxLib;
using SlimDX;
using SlimDX.Direct3D9;

namespace PmxViewForm
{
    /// <summary>
    /// PMX表示編集用クラス
    /// </summary>
    internal partial class PMXDrawEdit : global::PmxViewForm.PMXDraw
    {
        #region ハンドル関係
        /// <summary>
        /// ハンドルコンテキストメニュー初期化
        /// </summary>
        private void InitializeHandleContext()
        {
            // The menu object is created before any handler is attached, because every
            // subscription below dereferences it.
            HandleContextMenu = new PmxEditor.HandleContext();

            //#### 表示メニュー ####

            //[表示状態選択前]
            this.HandleContextMenu.DropMenu.Opening += (object sender, CancelEventArgs e) =>
            {
                // Opening first clears all checks and then checks the one item matching the
                // current HandleMode. A mode without a case here leaves every item unchecked.
                HandleContextMenu.SetAllChecked(false);
                switch (HandleMode)
                {
                    case HandleModeType.MRS_Move: HandleContextMenu.MenuItem_MRS_Move.Checked = true; break;
                    case HandleModeType.MRS_Rotate: HandleContextMenu.MenuItem_MRS_Rotate.Checked = true; break;
                    case HandleModeType.MRS_Scale: HandleContextMenu.MenuItem_MRS_Scale.Checked = true; break;
                    case HandleModeType.Move: HandleContextMenu.MenuItem_Move.Checked = true; break;
                    case HandleModeType.Rotate: HandleContextMenu.MenuItem_Rotate.Checked = true; break;
                    case HandleModeType.Rotate_Org: HandleContextMenu.MenuItem_Rotate_Org.Checked = true; break;
                    case HandleModeType.Scale: HandleContextMenu.MenuItem_Scale.Checked = true; break;
                    case HandleModeType.Scale_Org: HandleContextMenu.MenuItem_Scale_Org.Checked = true; break;
                    case HandleModeType.UbMove: HandleContextMenu.MenuItem_UbMove.Checked = true; break;
                    case HandleModeType.UbMoveA: HandleContextMenu.MenuItem_UbMoveA.Checked = true; break;
                    case HandleModeType.UbMoveB: HandleContextMenu.MenuItem_UbMoveB.Checked = true; break;
                }
            };
            //[隠す]
            this.HandleContextMenu.MenuItem_Invisible.Click += (object sender, EventArgs e) =>
            {
                try
                {
                    // HideHandle is followed by UpdateDraw so the handle disappears at once. An
                    // exception from either call is caught and dropped.
                    this.HideHandle(true);
                    this.UpdateDraw();
                }
                catch (Exception)
                {
                }
            };
            //[全移動ハンドル]
            this.HandleContextMenu.MenuItem_MRS_Move.Click += CreateHandleModeHandler(HandleModeType.MRS_Move);
            //[全回転ハンドル]
            this.HandleContextMenu.MenuItem_MRS_Rotate.Click += CreateHandleModeHandler(HandleModeType.MRS_Rotate);
            //[全拡大縮小ハンドル]
            this.HandleContextMenu.MenuItem_MRS_Scale.Click += CreateHandleModeHandler(HandleModeType.MRS_Scale);
            //[移動]
            this.HandleContextMenu.MenuItem_Move.Click += CreateHandleModeHandler(HandleModeType.Move);
            //[回転]
            HandleContextMenu.MenuItem_Rotate.Click += CreateHandleModeHandler(HandleModeType.Rotate);
            //[原点回転]
            HandleContextMenu.MenuItem_Rotate_Org.Click += CreateHandleModeHandler(HandleModeType.Rotate_Org);
            //[拡大縮小]
            this.HandleContextMenu.MenuItem_Scale.Click += CreateHandleModeHandler(HandleModeType.Scale);
            //[原点拡大縮小]
            this.HandleContextMenu.MenuItem_Scale_Org.Click += CreateHandleModeHandler(HandleModeType.Scale_Org);
            //[Ub-Move]
            this.HandleContextMenu.MenuItem_UbMove.Click += CreateHandleModeHandler(HandleModeType.UbMove);
            //[Ub-MoveA]
            HandleContextMenu.MenuItem_UbMoveA.Click += CreateHandleModeHandler(HandleModeType.UbMoveA);
            //[Ub-MoveB]
            HandleContextMenu.MenuItem_UbMoveB.Click += CreateHandleModeHandler(HandleModeType.UbMoveB);

            //#### コピーメニュー ####

            //[位置copy]
            this.HandleContextMenu.MenuItem_VCopy_Pos.Click += (object sender, EventArgs e) =>
            {
                try
                {
                    // The handle's current position is stored in PmxVectorCopy as a single vector
                    // value.
                    PmxEditor.PmxVectorCopy.Copy(new PmxEditor.PmxValueData(this.HandleObject.Position));
                }
                catch (Exception) { }
            };
            //[回転copy]
            this.HandleContextMenu.MenuItem_VCopy_Rot.Click += (object sender, EventArgs e) =>
            {
                try
                {
                    Matrix rot = this.HandleObject.Rotation;
                    // The rotation matrix is converted to Z-X-Y Euler angles. Each angle then
                    // passes through Q.R2D, and the results are copied as one vector in X, Y, Z
                    // order.
                    var pos = PmxLib.CMath.MatrixToEuler_ZXY(ref rot);
                    PmxEditor.PmxVectorCopy.Copy(new PmxEditor.PmxValueData(
                        new Vector3(
                            PEPlugin.SDX.Q.R2D(pos.X), 
                            PEPlugin.SDX.Q.R2D(pos.Y), 
                            PEPlugin.SDX.Q.R2D(pos.Z))));
                }
                catch (Exception) { }
            };
            //--
            this.HandleContextMenu.MenuItem_VCopy_X.Click
                += CreateVectorCopyHandler(Vector3.UnitX);
            // The Y and Z items use the same handler factory as X. They differ only in the unit
            // vector passed.
            this.HandleContextMenu.MenuItem_VCopy_Y.Click
                += CreateVectorCopyHandler(Vector3.UnitY);
            this.HandleContextMenu.MenuItem_VCopy_Z.Click
                += CreateVectorCopyHandler(Vector3.UnitZ);

            //#### 貼り付けメニュー ####

            //[位置貼り付けセット]
            this.HandleContextMenu.MenuItem_VCopySet_Pos.Click += (object sender, EventArgs e) =>
            {
                try
                {
                    // The clipboard is read into PmxVectorCopy.State first. The position is then
                    // taken from that state as a Vector3 and applied to the handle, and the view
                    // is redrawn.
                    PmxEditor.PmxVectorCopy.CopyFromClipboard();
                    this.HandleObject.Position = PmxEditor.PmxVectorCopy.State.GetValue_Vector3();
                    this.UpdateDraw();
                }
                catch (Exception) { }
            };
            //[回転貼り付けセット]
            this.HandleContextMenu.MenuItem_VCopySet_Rot.Click += (object sender, EventArgs e) =>
            {
                try
                {
                    //仮想軸が有効ではないかハンドル同期しない時は無効
                    if (!EnableVFrame || !VFrameHandleSync)
                    {
                        // Pasting a rotation changes the virtual frame axis, not the handle
                        // directly. It is therefore refused with a message unless the virtual
                        // frame is enabled and synced to the handle.
                        MessageBox.Show("仮想軸有効及びハンドル同期時以外ハンドル向きは変更できません.", "エラー",
                            System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                    PmxEditor.PmxVectorCopy.CopyFromClipboard();
                    Vector3 v = PmxEditor.PmxVectorCopy.State.GetValue_Vector3();
                    // Each pasted component passes through Q.D2R before it is used as an angle.
                    v.X = PEPlugin.SDX.Q.D2R(v.X);
                    v.Y = PEPlugin.SDX.Q.D2R(v.Y);
                    v.Z = PEPlugin.SDX.Q.D2R(v.Z);
                    // Matrix.RotationYawPitchRoll takes yaw about Y, pitch about X and roll about
                    // Z, so the vector's Y, X and Z components are passed in that order.
                    var rot = Matrix.RotationYawPitchRoll(v.Y, v.X, v.Z);
                    // Clearing first means the rotation is applied to a reset axis rather than
                    // added to the current orientation. UpdateVFrameAxis(true) then applies the
                    // new axis.
                    VFrameAxis.Clear();
                    VFrameAxis.RotateAxis(ref rot);
                    UpdateVFrameAxis(true);
                }
                catch (Exception) { }
            };

        }

        /// <summary>
        /// ハンドルコンテキストメニューを開く
        /// </summary>
        /// <param name="p">開く座標</param>
        private void OpenHandleContext(Point p)
        {
            try
            {
                // The menu is shown only when ControlView is set, at point p relative to
                // CurrentTargetView. Any exception is caught, so a right click does not throw out
                // of this method.
                if (this.ControlView != null)
                {
                    this.HandleContextMenu.DropMenu.Show(this.CurrentTargetView, p);
                }
            }
            catch (Exception)
            { }
        }
        #endregion
        #region ***** バーテックスナイフ関連 ************************************
        /// <summary>
        /// バーテックスナイフ編集有効
        /// </summary>
        public bool EnableKnifeEdit
        {
            get
            {
                return this.m_enableKnife;
            }
            private set
            {
                // The change is detected before storing, so Begin/End and the event run only on a
                // real transition. Assigning the current value again does nothing.
                bool b = (this.m_enableKnife != value);
                this.m_enableKnife = value;
                if (b)
                {
                    if (this.m_enableKnife) this.BeginKnifeEdit();
                    else this.EndKnifeEdit();

                    if (EnableKnifeEditChanged != null)
                    {
                        EnableKnifeEditChanged(this, EventArgs.Empty);
                    }
                }
            }
        }
        /// <summary>
        /// Raised only from the EnableKnifeEdit setter, after BeginKnifeEdit or EndKnifeEdit has
        /// run for the change.
        /// </summary>
        private event EventHandler EnableKnifeEditChanged;
        /// <summary>
        /// 面選択中のみ
        /// </summary>
        public bool KnifeEdit_OnlyFaced
        {
            get;
            set;
        }
        /// <summary>
        /// モーフ頂点追加を行う
        /// </summary>
        public bool KnifeEdit_EnableMorph
        {
            get;
            set;
        }
        /// <summary>
        /// バーテックスナイフ編集の開始
        /// </summary>
        public void BeginKnifeEdit()
        {
            // The current selection mode is saved in m_preMode so EndKnifeEdit can restore it. The
            // knife reuses BoxFrame in line mode to draw its cut line.
            this.m_preMode = this.SelectMode;
            this.SelectMode = SelectModeType.Box;
            this.BoxFrame.LineMode = true;
            this.HandleObject.Enable = false;
            // Slot 8 of m_preVisible keeps the handle-edit state. Weight mapping writes the same
            // slot when it starts, so starting one mode while the other is active overwrites the
            // saved value.
            this.m_preVisible[8] = this.EnableHandleEdit;
            this.EnableHandleEdit = false;
            // Setting the field rather than the property keeps the flag consistent when this
            // method is called on its own, without raising EnableKnifeEditChanged.
            this.m_enableKnife = true;
        }
        /// <summary>
        /// バーテックスナイフの編集終了
        /// </summary>
        public void EndKnifeEdit()
        {
            // Restores the selection mode and handle-edit state that BeginKnifeEdit saved, and
            // turns the box line mode off.
            this.BoxFrame.LineMode = false;
            this.m_enableKnife = false;
            this.SelectMode = m_preMode;
            this.EnableHandleEdit = m_preVisible[8];
        }
        /// <summary>
        /// ナイフ開始終了時
        /// </summary>
        void Event_KnifeEdit_MouseDown(object sender, MouseEventArgs e)
        {
            if (!this.EnableKnifeEdit) return;
            
            // A left press starts a cut at the press point. A right press while a cut is in
            // progress cancels it, collapsing the line to the origin and redrawing.
            if (!this.m_knifeStart && e.Button == MouseButtons.Left)
            {
                this.m_kifeStartPos = e.Location;
                this.m_knifeStart = true;
            }
            else if (this.m_knifeStart && e.Button == MouseButtons.Right)
            {
                this.BoxFrame.P0 = new Point(0, 0);
                this.BoxFrame.P1 = new Point(0, 0);
                this.UpdateDraw();
                this.m_knifeStart = false;
            }
        }
        /// <summary>
        /// ナイフ編集用マウス移動
        /// </summary>
        void Event_KnifeEdit_MouseMove(object sender, MouseEventArgs e)
        {
            //選択ドラッグ中はナイフ編集中
            if (!this.EnableKnifeEdit || !this.m_knifeStart) return;
            // Only a left drag extends the line. BoxFrame is enabled here, on the first move, so a
            // press without movement draws nothing.
            if (e.Button != MouseButtons.Left) return;
            this.BoxFrame.Enable = true;

            //描画
            Point p0, p1;
            // The returned points are not needed during the drag. The call matters because it
            // updates BoxFrame, so the redraw shows the line.
            this.DrawKnifeLine(e, out p0, out p1);
            this.UpdateDraw(); //表示更新
        }
        /// <summary>
        /// ナイフ編集用マウスアップ
        /// </summary>
        void Event_KnifeEdit_MouseUp(object sender, MouseEventArgs e)
        {
            //選択ドラッグ中はナイフ編集中
            if (!this.EnableKnifeEdit || !this.m_knifeStart) return;
            if (e.Button != MouseButtons.Left) return;
            Point p0, p1;
            this.DrawKnifeLine(e, out p0, out p1);

            // A click without movement gives identical points, which define no line. The cut is
            // abandoned and only the start flag is cleared.
            if (p0 == p1)
            {
                this.m_knifeStart = false;
                return;
            }

            // The whole cut is wrapped in one action so it can run either directly or under
            // OutMsgForm.ShowProc below.
            Action action = () =>
            {
                //表示ラインを削除及び非表示設定
                this.BoxFrame.Enable = false;
                this.BoxFrame.P0 = new Point(0, 0);
                this.BoxFrame.P1 = new Point(0, 0);

                //アンドゥバッファ取得
                var undoBuffer = this.m_undoManager.ConvertUndoBuffer(PmxEditor.LegacyUndoType.Index, -1, true);
                //ナイフ編集前の頂点数
                int preVSize = ((Pmx)this.m_pmx).VertexList.Count;

                //ナイフ編集実行
                this.m_pPosManager.CreateVertexPosition();
                // indices and preIndices stay null when no face is selected, and CutFaces is then
                // called with a null index array.
                int[] indices = null;
                List<int> preIndices = null;
                bool selectFace = false;
                // With faces selected, their indices are kept together with the vertices those
                // faces use, so the face selection can be rebuilt after the cut adds vertices.
                if (this.EnableSelect_Face && this.GetSelectedCount(SelectObjectType.Face) > 0)
                {
                    indices = this.GetSelectedIndices(SelectObjectType.Face, true);
                    preIndices = PmxEditor.CE.GetVertexIndex_Face(((Pmx)this.m_pmx).FaceList, new List<int>(indices));
                    selectFace = true;
                }

                // CutFaces takes the screen-space vertex positions built by CreateVertexPosition,
                // which is why that call comes first. New vertices end up after the old ones in
                // VertexList, as the index arithmetic below relies on.
                PmxEditor.PmxEdgeInfo[] edgeInfo = PmxEditor.PmxKnife.CutFaces(this.m_pmx,
                    this.m_pPosManager.VertexPosition, new Vector2(p0.X, p0.Y), new Vector2(p1.X, p1.Y),
                    indices, this.KnifeEdit_OnlyFaced);

                //追加された頂点がある場合
                int appendMorph = 0;
                // Comparing the vertex count with preVSize is the only test of whether the cut did
                // anything. When no vertex was added, no undo entry is set and nothing is
                // refreshed.
                if (((Pmx)this.m_pmx).VertexList.Count > preVSize)
                {
                    // モーフ頂点追加・・・「頂点追加先」&「共有頂点なし」のみを対象とする
                    if (this.KnifeEdit_EnableMorph)
                    {
                        // The morph data, with each entry's MorphIndex, Kind and a VertexTable
                        // keyed by vertex, is built once and shared by every edge in the loop.
                        var mData = KnifeEditMorphData.CreateData(this.m_pmx);
                        foreach (var edge in edgeInfo)
                        {
                            // The number of offsets appended here later decides whether morph data
                            // is flagged for refresh.
                            if (edge.CrossVertex != null && edge.ShareParent == null)
                            {
                                appendMorph += KnifeEdit_MorphVertexAppend(this.m_pmx, edge, mData);
                            }
                        }
                    }

                    //頂点数が変化した場合はアンドゥ追加
                    this.m_undoManager.SetUndo(undoBuffer);//アンドゥ設定

                    //モデル表示情報を更新
                    this.UpdateModel();

                    //面選択状態なら選択を引継
                    if (selectFace)
                    {
                        // The dictionary serves only as a set of the vertices already in
                        // preIndices, so each new vertex is added once. Add would throw if
                        // preIndices held a duplicate.
                        Dictionary<int, int> dic = new Dictionary<int, int>(preIndices.Count);
                        for (int i = 0; i < preIndices.Count; i++)
                        {
                            dic.Add(preIndices[i], 0);
                        }

                        //頂点非削除＆面出力のみだと編集前の選択状態面を出力してしまうので修正
                        for (int i = 0; i < ((Pmx)this.m_pmx).VertexList.Count - preVSize; i++)
                        {
                            // New vertices occupy the indices from preVSize up to the new count
                            // minus one. With preVSize 100 and 104 vertices after the cut, indices
                            // 100 to 103 are appended.
                            int vindex = preVSize + i;
                            if (!dic.ContainsKey(vindex))
                            {
                                preIndices.Add(vindex);
                            }
                        }

                        // Faces are looked up from the extended vertex list and selected, so faces
                        // built from cut pieces stay in the selection.
                        int[] faces = PmxEditor.CE.GetFaceIndex_Vertex((Pmx)this.m_pmx, preIndices.ToArray());
                        this.SetSelectedIndices(SelectObjectType.Face, faces, true);
                    }

                    //再描画
                    this.SetUpdateTypeFlag(UpdateType.Vertex, true);
                    this.SetUpdateTypeFlag(UpdateType.Face, true);
                    this.SetUpdateTypeFlag(UpdateType.Matetial, true);
                    // Morph data is flagged only when at least one offset was appended.
                    if (appendMorph > 0)
                    {
                        this.SetUpdateTypeFlag(UpdateType.Morph, true);
                    }
                }
            };

            //表示実行
            if (this.m_knifeShowDlg)
            {
                // With m_knifeShowDlg set, the action runs through OutMsgForm.ShowProc with
                // ControlForm. Otherwise it runs inline.
                PmxEditor.OutMsgForm.ShowProc(this.ControlForm, action);
            }
            else
            {
                action();
            }

            //ナイフライン表示を消す
            this.UpdateDraw();
            //開始フラグを下す
            this.m_knifeStart = false;
        }
        /// <summary>
        /// ナイフ編集用ライン描画
        /// </summary>
        private void DrawKnifeLine(MouseEventArgs e, out Point p0, out Point p1)
        {
            // p0 is the press point saved in MouseDown, and p1 is the current mouse position.
            // MouseMove and MouseUp both call this method, so the line shown and the line cut use
            // the same snapped end point.
            p1 = e.Location;
            p0 = this.m_kifeStartPos;

            //シフトキーを押している時はp0からの垂直or水平位置に補正
            if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
            {
                p1 = PmxEditor.CE.GetFixDictionalPoint(p0, p1);
            }

            this.BoxFrame.P0 = p0;
            this.BoxFrame.P1 = p1;
        }
        /// <summary>
        /// モーフ対象の2点が存在する場合、新生成された頂点のモーフオフセットを作成し、
        /// モーフ配列に追加する
        /// </summary>
        /// <param name="pmx">PMX</param>
        /// <param name="edge">辺情報</param>
        /// <param name="data">モーフデータ</param>
        /// <returns>追加したオフセット数</returns>
        private int KnifeEdit_MorphVertexAppend(Pmx pmx, PmxEditor.PmxEdgeInfo edge, KnifeEditMorphData[] data)
        {
            // The cross vertex's index is looked up once. Every morph in data that holds both end
            // vertices of the cut edge gets one new offset for that vertex, and morphs missing
            // either end are skipped.
            var v0 = edge.Vertex0;
            var v1 = edge.Vertex1;
            int vindex = pmx.VertexList.IndexOf(edge.CrossVertex);
            int appendCount = 0;
            //モーフ種別取得
            foreach (var mp in data)
            {
                if(mp.VertexTable.ContainsKey(v0) && mp.VertexTable.ContainsKey(v1))
                {
                    var morph = pmx.MorphList[mp.MorphIndex];

                    Vector3 t0 = Vector3.Zero, t1 = Vector3.Zero;
                    Vector4 c0 = Vector4.Zero, c1 = Vector4.Zero;
                    // o0 and o1 are the end vertices' indices as stored in VertexTable. They are
                    // matched against each offset's Index.
                    int o0 = mp.VertexTable[v0], o1 = mp.VertexTable[v1];
                    switch (mp.Kind)
                    {
                        case PmxMorph.OffsetKind.Vertex:
                            // All offsets of the morph for an end are summed, so an end listed
                            // twice counts both entries. An end with no offset contributes zero.
                            foreach (PmxVertexMorph om in morph.OffsetList)
                            {
                                if (om.Index == o0) t0 += om.Offset;
                                else if (om.Index == o1) t1 += om.Offset;
                            }
                            // The offset is linear interpolation along the edge. With t0 (0,0,0),
                            // t1 (2,0,0) and CrossRate 0.25, the new offset is (0.5,0,0).
                            var offset = new PmxVertexMorph()
                            {
                                Index = vindex,
                                Offset = t0 + edge.CrossRate * (t1 - t0)
                            };
                            morph.OffsetList.Add(offset);
                            appendCount++;
                            break;
                        case PmxMorph.OffsetKind.UV: case PmxMorph.OffsetKind.UV1:
                        case PmxMorph.OffsetKind.UV2: case PmxMorph.OffsetKind.UV3: case PmxMorph.OffsetKind.UV4:
                            // UV and additional-UV morphs are handled the same way with Vector4
                            // offsets. For example, c0 (0,0,0,0), c1 (0.4,0,0,0) and CrossRate 0.5
                            // give (0.2,0,0,0).
                            foreach (PmxUVMorph om in morph.OffsetList)
                            {
                                if (om.Index == o0) c0 += om.Offset;
                                else if (om.Index == o1) c1 += om.Offset;
                            }
                            var uvOffset = new PmxUVMorph()
                            {
                                Index = vindex,
                                Offset = c0 + edge.CrossRate * (c1 - c0)
                            };
                            morph.OffsetList.Add(uvOffset);
                            appendCount++;
                            break;
                        // Other morph kinds add no offset and are not counted.
                        default:
                            break;
                    }
                }
            }
            // The count covers every morph given an offset for this edge. It is summed by the
            // caller into appendMorph.
            return appendCount;
        }
        #endregion
        #region ***** ウエイトマッピング ************************************
        /// <summary>
        /// ウエイトマッピング有効通知
        /// </summary>
        private void Event_Mapping_EnableChanged(object sender, EventArgs e)
        {
            try
            {
                // Starting mapping saves each setting it changes into m_preVisible slots 5 to 9,
                // m_lineCol and m_preSelectMode. The else branch restores them, so the two
                // branches must stay in step.
                if (this.Mapping.Enable)
                {
                    //--ウエイトマッピングを開始
                    if (this.Mapping.MappingMode != WeightMapping.MappingModeType.Blend
                        && this.Option_Bone.SelectedIndices.Length > 1)
                    {
                        // Modes other than Blend act on a single bone, so a multi-bone selection
                        // is cut down to the first selected bone.
                        this.SetSelectedIndex(SelectObjectType.Bone, this.Option_Bone.SelectedIndices[0], true);
                    }
                    // Face, body and joint selections are cleared so only vertex and bone
                    // selections remain.
                    this.SetSelectedIndex(SelectObjectType.Face, -1, true);
                    this.SetSelectedIndex(SelectObjectType.Body, -1, true);
                    this.SetSelectedIndex(SelectObjectType.Joint, -1, true);
                    if (this.Mapping.MappingMode == WeightMapping.MappingModeType.UV)
                    {
                        //UVの時はボーン選択解除
                        this.SetSelectedIndex(SelectObjectType.Bone, -1, true);
                    }
                    // The user's OnlySelected choice is saved first. When vertices are already
                    // selected it is forced on and those vertices become the mapping target, and
                    // the saved choice is restored on exit.
                    this.m_preVisible[7] = this.Mapping.Parameter.OnlySelected;
                    if (this.GetSelectedCount(SelectObjectType.Vertex) > 0)
                    {
                        //頂点が何かしら選択されているのでチェック処理のみ有効に
                        this.Mapping.Parameter.OnlySelected = true;
                        this.Mapping.SetSelectedVertex(this.GetSelectedIndices(SelectObjectType.Vertex, true));
                    }

                    this.HandleObject.Enable = false;
                    this.MaskingWeightVertexIndex();
                    this.m_preSelectMode = this.SelectMode;

                    // Vertex and bone-weight display states are saved before weight modes force
                    // them on. UV mode leaves these display options untouched.
                    this.m_preVisible[5] = this.Option_VertexEf.EnableVertex;
                    this.m_preVisible[6] = this.Option_VertexEf.EnableBoneWeight;
                    this.m_preVisible[9] = this.CancelNonBoneSelect;
                    if (this.Mapping.MappingMode != WeightMapping.MappingModeType.UV)
                    {
                        this.Option_VertexEf.EnableVertex = true;
                        this.Option_VertexEf.WeightColorOver = true;
                        this.Option_VertexEf.EnableBoneWeight = true;
                        //ウエイト表示する場合は選択中ボーンのみを有効とする
                        if (this.GetSelectedIndex(SelectObjectType.Bone) == -1 && ((Pmx)this.m_pmx).BoneList.Count > 0)
                        {
                            // If no bone is selected and the model has bones, bone 0 is selected
                            // so the weight colours have a bone to show.
                            this.SetSelectedIndex(SelectObjectType.Bone, 0, true);
                        }
                        this.CancelNonBoneSelect = true;
                    }

                    //選択ラインの色変更
                    this.m_lineCol = this.BoxFrame.LineColor;
                    // The previous line colour is kept in m_lineCol before the box line takes
                    // WeightMapping_DirGradLineColor.
                    this.BoxFrame.LineColor = this.WeightMapping_DirGradLineColor;
                    //円形の領域選択モードに変更
                    this.SelectMode = SelectModeType.Arc;

                    // Same slot 8 as the knife uses, so the handle-edit state saved here is what
                    // the exit branch restores.
                    this.m_preVisible[8] = this.EnableHandleEdit;
                    this.EnableHandleEdit = false;
                }
                else
                {
                    //--ウエイトマッピング解除
                    //ウエイトチェック機能を閉じる
                    if (!this.m_preVisible[5])
                        this.Option_VertexEf.EnableVertex = false;
                    // Display options are turned off only if they were off before mapping started.
                    // WeightColorOver is cleared whatever its earlier state.
                    if (!this.m_preVisible[6])
                        this.Option_VertexEf.EnableBoneWeight = false;
                    this.Option_VertexEf.WeightColorOver = false;
                    //開始時の表示状態に戻す
                    this.BoxFrame.LineColor = this.m_lineCol;
                    // LineMode is reset because the mode-change handler may have turned it on for
                    // DirGrad or Blend.
                    this.BoxFrame.LineMode = false;
                    this.SelectMode = this.m_preSelectMode;
                    //選択頂点のみ有効フラグを元に戻す
                    this.Mapping.Parameter.OnlySelected = this.m_preVisible[7];
                    
                    this.EnableHandleEdit = m_preVisible[8];
                    this.CancelNonBoneSelect = this.m_preVisible[9];
                }

                this.UpdateDraw();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// マッピング種別が変更された
        /// </summary>
        private void Event_Mapping_MappingModeChenged(object sender, EventArgs e)
        {
            try
            {
                // While mapping is off, mode changes leave the selection mode alone.
                if (!this.Mapping.Enable) return;
                if (this.Mapping.MappingMode == WeightMapping.MappingModeType.DirGrad
                    || this.Mapping.MappingMode == WeightMapping.MappingModeType.Blend)
                {
                    //カーソルの選択モードを矩形にしボックスを表示する
                    this.SelectMode = SelectModeType.Box;
                    this.BoxFrame.LineMode = true;
                }
                else
                {
                    this.SelectMode = SelectModeType.Arc;
                    this.BoxFrame.LineMode = false;
                }
            }
            catch (Exception) { }
        }
#pragma warning disable 1591
        /// <summary>
        /// Holds the mapping mode, parameters, range, counters and spray state that the mouse
        /// handlers below read and update.
        /// </summary>
        public WeightMapping Mapping { get; private set; }
#pragma warning restore 1591
        private void Event_Mapping_SprayProc(object sender, EventArgs e)
        {
            try
            {
                // Refreshes weight-dependent model data and redraws, with no mapping logic of its
                // own.
                this.UpdateModel_Group(new UpdatedEventArgs() { Weight = true });
                this.UpdateDraw();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// UV編集用の状態にのみ必要な初期化処理の通知
        /// </summary>
        public event EventHandler BeginDrawUV;

        /// <summary>
        /// ウエイトマッピング有効モードか
        /// </summary>
        public bool IsWeightMapping
        {
            get { return this.Mapping.Enable; }
        }
        /// <summary>
        /// ウエイトマッピング開始時に取得したボーン番号
        /// </summary>
        public int WeightMappingBone
        {
            // Set from the selected bone at the start of every mapping mouse press. A value below
            // 0 means no bone, which blocks bone-based modes.
            get;
            private set;
        }
        /// <summary>
        /// ウエイトマッピング>[単一方向グラデーション]の選択ライン色
        /// </summary>
        public Color WeightMapping_DirGradLineColor
        {
            get;
            set;
        }
        /// <summary>
        /// 次に編集が必要な4BoneWeightに該当するレイヤー番号を取得(0～3)
        /// </summary>
        /// <param name="nextStep">trueの時、次のステップも経由する</param>
        /// <returns>0～3</returns>
        public int GetNextB4FrameIndex(bool nextStep = true)
        {
            // m_b4SetIndex cycles through the four BDEF4 layers, or only the first two when
            // OnlyBDEF2 is set, and an out-of-range stored value wraps to 0. With 3 stored and
            // OnlyBDEF2 off, the call returns 3 and stores 4, and the next call returns 0 and
            // stores 1. With OnlyBDEF2 on and 2 stored, it returns 0.
            int b4index = this.m_b4SetIndex;
            if (b4index >= 4) b4index = 0;
            if (this.Mapping.Parameter.B4.OnlyBDEF2)
            {
                if (b4index >= 2) b4index = 0;
            }

            // With nextStep false the layer is only read, and the counter stays.
            if (nextStep)
            {
                this.m_b4SetIndex = b4index + 1; ;
            }
            return b4index;
        }
        /// <summary>
        /// 次に編集する4BoneWeigntのレイヤー番号を設定(0～3)
        /// </summary>
        /// <param name="bx"></param>
        public void SetNextB4FrameIndex(int bx)
        {
            // No range check here. Values of 4 or more, or 2 or more with OnlyBDEF2, are wrapped
            // to 0 by the next GetNextB4FrameIndex.
            this.m_b4SetIndex = bx;
        }

        /// <summary>
        /// ウエイトマッピング用マウスダウン、開始時の処理
        /// </summary>
        private void MappingProc_MouseDown(MouseEventArgs e)
        {
            //ウエイトマッピング用ボーン
            this.WeightMappingBone = this.GetSelectedIndex(SelectObjectType.Bone);

            // GetAppendState splits the press into three actions. Add picks a bone, Remove samples
            // a value from the nearest vertex in range, and any other state starts mapping.
            var objType = this.GetAppendState();
            if (objType == AppendObject.Add)
            {
                // UV mode has no bone to pick, so Add returns at once, without a redraw.
                if (this.Mapping.MappingMode == WeightMapping.MappingModeType.UV) return;

                //最初にクリックだけマッピングボーンを選択
                this.ArcSelect_Bone(e.Location, SelectArcSize, AppendObject.New, true);

                //4ウエイトの場合は上書き
                if (this.Mapping.MappingMode == WeightMapping.MappingModeType.BDEF4)
                {
                    // In BDEF4 mode the picked bone goes into the layer given by
                    // GetNextB4FrameIndex, so repeated clicks fill Weight0, Weight1 and so on in
                    // turn.
                    int bindex = this.GetSelectedIndex(SelectObjectType.Bone);
                    if (bindex >= 0)
                    {
                        int i = this.GetNextB4FrameIndex(true);
                        switch (i)
                        {
                            case 0: this.Mapping.Parameter.B4.Weight0.Bone = bindex; break;
                            case 1: this.Mapping.Parameter.B4.Weight1.Bone = bindex; break;
                            case 2: this.Mapping.Parameter.B4.Weight2.Bone = bindex; break;
                            case 3: this.Mapping.Parameter.B4.Weight3.Bone = bindex; break;
                        }
                        this.Mapping.OnMappingParameterChanged();
                    }
                }
            }
            else if (objType == AppendObject.Remove)
            {
                // Remove works as a sampler. Outside BDEF4 and UV it needs a selected bone and
                // takes that bone's weight from the nearest vertex that uses it. BDEF4 and UV take
                // the nearest vertex in range regardless of bone.
                bool boneMode = (this.Mapping.MappingMode != WeightMapping.MappingModeType.BDEF4);
                if (this.Mapping.MappingMode == WeightMapping.MappingModeType.UV)
                {
                    boneMode = false;
                }
                else if (boneMode && this.WeightMappingBone < 0)
                {
                    return;
                }

                // Screen positions are rebuilt before SetMappingRange so the range test uses the
                // current vertex positions.
                this.m_pPosManager.CreateVertexPosition();
                this.Mapping.SetMappingRange(e.Location, this.ArcFrame.Size, this.m_pPosManager.VertexPosition);

                float weight = 0;
                bool find = false;
                float minD2 = float.MaxValue;
                PmxVertex minVertex = null;
                var vArray = this.Mapping.RangeVertexList;
                // The range entry with the smallest D2 wins, and ties keep the earliest entry. If
                // no entry qualifies, find stays false and no parameter is touched.
                for (int i = 0, imax = vArray.Count; i < imax; i++)
                {
                    var avi = vArray[i];
                    int vindex = avi.Index;
                    var v = ((Pmx)this.m_pmx).VertexList[vindex];

                    //選択ボーンのウエイトを吸い取る
                    if (boneMode)
                    {
                        // All four weight slots are checked. A vertex naming the bone in more than
                        // one slot keeps the first slot's value, because D2 must strictly decrease
                        // to replace it.
                        for (int j = 0; j < 4; j++)
                        {
                            var w = v.Weight[j]; //ウエイトで一番近いのを使う
                            if (w.Bone == this.WeightMappingBone)
                            {
                                if (avi.D2 < minD2)
                                {
                                    minD2 = avi.D2;
                                    weight = w.Value;
                                    minVertex = v;
                                    find = true;
                                }
                            }
                        }
                    }
                    else if (avi.D2 < minD2)
                    {
                        minD2 = avi.D2;
                        // Without a bone filter the value of the first weight slot is taken.
                        weight = v.Weight[0].Value;
                        minVertex = v;
                        find = true;
                    }
                }

                if(find)
                {
                    // UV index 0 samples the base UV as (U, V, 0, 1). For index n the additional
                    // UV UVA[n-1] is taken, so UV 2 reads UVA[1]. Any other index samples nothing.
                    if (this.Mapping.MappingMode == WeightMapping.MappingModeType.UV)
                    {
                        if (this.Mapping.Parameter.UV == 0)
                        {
                            this.Mapping.Parameter.UVValue = new Vector4(minVertex.UV.X, minVertex.UV.Y, 0f, 1f);
                            this.Mapping.OnMappingParameterChanged();
                        }
                        else if (CP.InRange(1, 4, this.Mapping.Parameter.UV))
                        {
                            this.Mapping.Parameter.UVValue = minVertex.UVA[this.Mapping.Parameter.UV - 1];
                            this.Mapping.OnMappingParameterChanged();
                        }
                    }
                    else
                    {
                        // Weight modes copy the matched value and all four weight slots of the
                        // vertex into the parameters. OnlyBDEF2 is set for BDEF2 and SDEF
                        // vertices, then UpdatePos and OnMappingParameterChanged apply the new
                        // parameters.
                        this.Mapping.Parameter.WeightValue = weight;
                        this.Mapping.Parameter.B4.Weight0 = minVertex.Weight[0];
                        this.Mapping.Parameter.B4.Weight1 = minVertex.Weight[1];
                        this.Mapping.Parameter.B4.Weight2 = minVertex.Weight[2];
                        this.Mapping.Parameter.B4.Weight3 = minVertex.Weight[3];
                        this.Mapping.Parameter.B4.OnlyBDEF2 = (minVertex.Deform == PmxVertex.DeformType.Bdef2 || minVertex.Deform == PmxVertex.DeformType.Sdef);
                        this.Mapping.Parameter.B4.UpdatePos();
                        this.Mapping.OnMappingParameterChanged();
                    }
                }
            }
            else
            {
                //UV以外でボーン未選択ならば処理なし
                if (this.Mapping.MappingMode != WeightMapping.MappingModeType.UV && this.WeightMappingBone < 0) return;

                // DirGrad and Blend only record the drag start here. The mapping is done in
                // MouseUp, once the end point is known.
                if (this.Mapping.MappingMode == WeightMapping.MappingModeType.DirGrad
                    || this.Mapping.MappingMode == WeightMapping.MappingModeType.Blend)
                {
                    //単一方向グラデーション or Blend
                    if (e.Button == MouseButtons.Left)
                    {
                        this.m_dirStartPos = e.Location;
                        this.m_weightMapStart = true;
                        this.BoxFrame.Enable = true;
                    }
                }
                else
                {
                    //アンドゥ追加
                    this.m_pPosManager.CreateVertexPosition();
                    // The undo buffer is captured before the first stamp, so a whole stroke from
                    // press to release becomes one undo entry. MouseUp narrows it to the vertices
                    // actually drawn.
                    this.m_mappingUndoBuf = this.m_undoManager.ConvertUndoBuffer(
                        PmxEditor.LegacyUndoType.WeightMapping, -1, true);

                    //カウンタを初期化
                    this.Mapping.ResetMappingCount();
                    // Together with ResetMappingCount above, clearing the vertex table means
                    // MappingCount and GetDrawVertexIndices at release reflect only this stroke.
                    this.Mapping.ResetVertexTable();
                    //対象頂点を選定しておく
                    this.Mapping.SetMappingRange(e.Location, this.ArcFrame.Size, this.m_pPosManager.VertexPosition);

                    //選択状態からのみの場合は選択のみを対象とする
                    if (this.Mapping.Parameter.OnlySelected)
                    {
                        // The selected vertices are read again on each press, because the
                        // selection can change between strokes.
                        this.Mapping.SetSelectedVertex(this.GetSelectedIndices(SelectObjectType.Vertex, true));
                    }
                    //最初の一回を処理して編集モードに変更
                    if (this.Mapping.MappingMode == WeightMapping.MappingModeType.BDEF4)
                    {
                        // The first stamp is drawn on the press, so a click without moving still
                        // maps once.
                        this.Mapping.DrawMapping_B4();
                        this.UpdateModel_Group(new UpdatedEventArgs() { Weight = true });
                    }
                    else if (this.Mapping.MappingMode == WeightMapping.MappingModeType.UV)
                    {
                        // BeginDrawUV is raised before the first UV stamp. UV updates refresh
                        // vertex data and keep the position manager, because PosManagerReset is
                        // false.
                        if (this.BeginDrawUV != null) this.BeginDrawUV(this, EventArgs.Empty);
                        this.Mapping.DrawMapping_UV();
                        this.UpdateModel_Group(new UpdatedEventArgs()
                        {
                            Vertex = true,
                            PosManagerReset = false,
                        });
                    }
                    else
                    {
                        this.Mapping.DrawMapping(this.WeightMappingBone);
                        // With spray enabled, the first stamp is drawn but the weight refresh is
                        // not done here.
                        if (!this.Mapping.Spray.Enable)
                        {
                            this.UpdateModel_Group(new UpdatedEventArgs()
                            {
                                Weight = true
                            });
                        }
                    }
                    // m_weightMapStart gates MouseMove and MouseUp. It is set only after the first
                    // stamp has been handled.
                    this.m_weightMapStart = true;
                }
            }

            this.UpdateDraw(); //表示更新
        }
        /// <summary>
        /// ウエイトマッピング用マウスダウンのキャンセル処理
        /// </summary>
        private void MappingProc_MouseDown_Cancel(MouseEventArgs e)
        {
            // A right press during a DirGrad or Blend drag cancels it. Other modes ignore the
            // cancel.
            if (this.Mapping.MappingMode == WeightMapping.MappingModeType.DirGrad
                || this.Mapping.MappingMode == WeightMapping.MappingModeType.Blend)
            {
                //単一方向グラデーションorBlend
                if (this.m_weightMapStart && e.Button == MouseButtons.Right)
                {
                    //開始を解除
                    this.BoxFrame.P0 = new Point(0, 0);
                    this.BoxFrame.P1 = new Point(0, 0);
                    this.m_weightMapStart = false;
                }
            }
        }
        /// <summary>
        /// ウエイトマッピング用マウスムーブ処理
        /// </summary>
        /// <returns>ウエイト表示を実行したかどうか</returns>
        private bool MappingProc_MouseMove(MouseEventArgs e)
        {
            // v starts true and becomes false only after a UV stamp, or while spray is enabled and
            // executing. With no drag in progress it stays true.
            bool v = true;
            //最初にウエイトマッピングを行わないと移動操作には進めない
            if (this.m_weightMapStart)
            {
                if (this.Mapping.MappingMode == WeightMapping.MappingModeType.DirGrad
                    || this.Mapping.MappingMode == WeightMapping.MappingModeType.Blend)
                {
                    //単一方向グラデーションorBlend
                    var s = this.m_dirStartPos;
                    var p = e.Location;
                    //シフトキーを押している時はp0からの垂直or水平位置に補正
                    if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                    {
                        p = PmxEditor.CE.GetFixDictionalPoint(s, p);
                    }
                    this.BoxFrame.P0 = s;
                    this.BoxFrame.P1 = p;
                    this.UpdateDraw(); //表示更新
                }
                else
                {
                    // Painting modes reuse the vertex positions built at the press, so the range
                    // follows the cursor without rebuilding them.
                    this.Mapping.SetMappingRange(e.Location, this.ArcFrame.Size, this.m_pPosManager.VertexPosition);
                    if (this.Mapping.MappingMode == WeightMapping.MappingModeType.BDEF4)
                    {
                        this.Mapping.DrawMapping_B4();
                        this.UpdateModel_Group(new UpdatedEventArgs() { Weight = true });
                    }
                    else if (this.Mapping.MappingMode == WeightMapping.MappingModeType.UV)
                    {
                        this.Mapping.DrawMapping_UV();
                        this.UpdateModel_Group(new UpdatedEventArgs()
                        {
                            Vertex = true,
                            PosManagerReset = false,
                        });
                        v = false;
                    }
                    else
                    {
                        // With spray enabled, no stamp is drawn here. Application.DoEvents
                        // processes pending window messages instead.
                        if (!this.Mapping.Spray.Enable)
                        {
                            this.Mapping.DrawMapping(this.WeightMappingBone);
                            this.UpdateModel_Group(new UpdatedEventArgs() { Weight = true });
                        }
                        else
                        {
                            Application.DoEvents();
                        }
                        v = (!this.Mapping.Spray.Enable || !this.Mapping.Spray.Exec);
                    }
                }
            }
            return v;
        }
        /// <summary>
        /// ウエイトマッピング用マウスアップ処理
        /// </summary>
        private void MappingProc_MouseUp(MouseEventArgs e)
        {
            // The flag is cleared first, so the drag ends even when nothing below is applied.
            if (!this.m_weightMapStart) return;

            this.m_weightMapStart = false;
            if (this.Mapping.MappingMode == WeightMapping.MappingModeType.DirGrad
                    || this.Mapping.MappingMode == WeightMapping.MappingModeType.Blend)
            {
                //単一方向グラデーションorBlend
                var s = this.m_dirStartPos;
                var p = e.Location;
                List<int> selectedBoneIndexList = null;
                // A release at the start point applies nothing, but the line is still cleared
                // below.
                if (s != p)
                {
                    //シフトキーを押している時はp0からの垂直or水平位置に補正
                    if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                    {
                        p = PmxEditor.CE.GetFixDictionalPoint(s, p);
                    }
                    // The full undo buffer is taken before SetMapping_DirGrad or SetMapping_Blend
                    // changes vertices, then cut down to the returned indices. No undo entry is
                    // set when no index is returned.
                    var undoBuffer = this.m_undoManager.ConvertUndoBuffer(
                        PmxEditor.LegacyUndoType.WeightMapping, -1, true);

                    this.m_pPosManager.CreateVertexPosition();

                    //選択状態からのみの場合は選択のみを対象とする
                    if (this.Mapping.Parameter.OnlySelected)
                    {
                        this.Mapping.SetSelectedVertex(this.GetSelectedIndices(SelectObjectType.Vertex, true));
                    }

                    int[] indices = null;
                    if (this.Mapping.MappingMode == WeightMapping.MappingModeType.DirGrad)
                    {
                        indices = this.Mapping.SetMapping_DirGrad(
                            this.WeightMappingBone, s, p, this.m_pPosManager.VertexPosition);
                    }
                    else if (this.Mapping.MappingMode == WeightMapping.MappingModeType.Blend)
                    {
                        // Blend also reports the bones it used, so they can be selected once the
                        // line is cleared.
                        indices = this.Mapping.SetMapping_Blend(s, p, this.m_pPosManager.VertexPosition,
                            out selectedBoneIndexList);
                    }
                    if (indices != null && indices.Length > 0)
                    {
                        var undoBuffer2 = this.m_undoManager.CreateVertexsBuffer((List<PmxVertex>)undoBuffer.Data, indices, true);
                        this.m_undoManager.SetUndo(undoBuffer2); //アンドゥ設定
                        this.UpdateModel_Group(new UpdatedEventArgs() { Weight = true });
                    }
                }

                //表示ラインを削除及び非表示設定
                this.BoxFrame.Enable = false;
                this.BoxFrame.P0 = new Point(0, 0);
                this.BoxFrame.P1 = new Point(0, 0);
                //Blendの時は選択に追加されたボーンを選択状態にする
                if (selectedBoneIndexList != null)
                {
                    this.SetSelectedIndices(SelectObjectType.Bone, selectedBoneIndexList.ToArray(), true);
                }

                this.UpdateDraw(); //表示更新
            }
            else
            {
                // EndDrawMapping runs for every painting mode except BDEF4.
                if (this.Mapping.MappingMode != WeightMapping.MappingModeType.BDEF4)
                    this.Mapping.EndDrawMapping();

                // An undo entry is set only if at least one stamp was counted and a buffer was
                // captured at the press.
                if (this.Mapping.MappingCount > 0 && this.m_mappingUndoBuf != null)
                {
                    var indices = this.Mapping.GetDrawVertexIndices(true);
                    bool nWeight = (this.Mapping.MappingMode != WeightMapping.MappingModeType.UV);
                    if (nWeight)
                    {
                        // Weights of the touched vertices are normalized once, at the end of the
                        // stroke. UV strokes skip this, and the same flag is passed to
                        // CreateVertexsBuffer.
                        for (int i = 0; i < indices.Length; i++)
                        {
                            var v = ((Pmx)this.m_pmx).VertexList[indices[i]];
                            v.NormalizeWeight(false);
                        }
                    }
                    var undoBuffer = this.m_undoManager.CreateVertexsBuffer((List<PmxVertex>)this.m_mappingUndoBuf.Data, indices, nWeight);
                    this.m_undoManager.SetUndo(undoBuffer); //アンドゥ設定
                }
            }
        }
        #endregion
    }
}
