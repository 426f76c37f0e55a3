/*
 * Menu, keyboard and activation handlers of the main model view. Each handler reads the current
 * selection from PmxDraw and records an undo entry through m_undoManager before or after changing
 * the PMX data. It then asks PmxDraw to refresh the affected update group and redraw. Most
 * handlers run inside a try block whose empty catch ends the handler without a message. Shared
 * state here includes m_updateFlag, which RegisterUpdate sets and activation consumes, m_vmdView,
 * which holds the single motion-view window, and m_effectCount, which carries the mirror-weight
 * dialog setting from one run to the next.
 */
namespace PmxViewForm
{
    #region
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using PEPlugin.View;
    using PmxEditor;
    using PmxLib;
    using SlimDX.Direct3D9;
    using VmdViewLib;
    #endregion

    #region メインビュー
    internal partial class PMXView :
        Form,
        IPXPmxViewConnector, IPEPMDViewConnector, IPESizableWindowConnector, IPEBaseWindowConnector, IPXBodyJointVisibleChange
    {
        #region モデル表示操作メニュー

        /// <summary>
        /// エディタサブメニュークリック：既定のエッジサイズ以外の頂点をマスキング表示.
        /// </summary>
        private void MenuItem_ShowNonEdge_Click(object sender, EventArgs e)
        {
            // The masking set holds every vertex whose EdgeScale is not exactly 1.0, using an
            // exact float comparison. For scales {1.0, 0.5, 0, 1.0} the masked indices are {1, 2};
            // if no vertex qualifies, an empty array is passed, so the masking holds no vertices.
            try
            {
                if (PmxDraw.Pmx == null) { return; }
                List<int> ix = new List<int>();
                for (int i = 0, max = PmxDraw.Pmx.VertexList.Count; i < max; i++)
                {
                    if (PmxDraw.Pmx.VertexList[i].EdgeScale != 1.0f) { ix.Add(i); }
                }
                // The mask only changes what is drawn, so no undo entry is recorded and no model
                // update group is raised, only a redraw.
                PmxDraw.SetMaskingVertexIndex(ix.ToArray());
                PmxDraw.UpdateDraw();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Shared by the three edge-scale menu items. It records the selected vertices in an undo
        /// buffer before writing, then sets the same scale on every index in ix and raises the
        /// Vertex update group so the change reaches the drawn mesh. The undo buffer must be
        /// created before the loop; otherwise it would capture the new values instead of the old
        /// ones.
        /// </summary>
        private void SetEdgeScale(int[] ix, float s)
        {
            m_undoManager.SetUndo(m_undoManager.CreateVertexsBuffer(ix, false));
            // Indices come straight from the selection and are not range-checked here, so the
            // selection must refer to vertices of the current model.
            for (int i = 0; i < ix.Length; i++) { PmxDraw.Pmx.VertexList[ix[i]].EdgeScale = s; }
            PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Vertex = true });
            PmxDraw.UpdateDraw();
        }

        /// <summary>
        /// エディタサブメニュークリック：選択頂点のエッジ倍率を0にする.
        /// </summary>
        private void MenuItem_EdgeScale_Set0_Click(object sender, EventArgs e)
        {
            // Both the model check and the empty-selection check return without recording an undo
            // entry, so a click with nothing selected leaves the undo history unchanged.
            try
            {
                if (PmxDraw.Pmx == null) { return; }
                var ix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (ix.Length == 0) { return; }
                SetEdgeScale(ix, 0.0f);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// エディタサブメニュークリック：選択頂点のエッジ倍率を1にする.
        /// </summary>
        private void MenuItem_EdgeScale_Set1_Click(object sender, EventArgs e)
        {
            try
            {
                if (PmxDraw.Pmx == null) { return; }
                var ix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (ix.Length == 0) { return; }
                SetEdgeScale(ix, 1.0f);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// エディタサブメニュークリック：選択頂点のエッジ倍率を入力値にする.
        /// </summary>
        private void MenuItem_EdgeScale_Set_Click(object sender, EventArgs e)
        {
            // The dialog is only opened once there is at least one selected vertex, so cancelling
            // or typing text that does not parse leaves both the model and the undo history
            // unchanged.
            try
            {
                if (PmxDraw.Pmx == null) { return; }
                var ix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (ix.Length == 0) { return; }

                using (var dlg = new InputDialog())
                {
                    dlg.Text = "エッジ倍率)";
                    dlg.Width = 170;
                    // This is the value shown when the dialog opens, not a fallback; a value that
                    // does not parse as a float applies nothing.
                    dlg.TextMessage.Text = "1.0";

                    float s;
                    // float.TryParse uses the current culture, so the decimal separator the user
                    // must type follows the system locale; a negative or very large value is
                    // applied as typed.
                    if (dlg.ShowDialog(this) == DialogResult.OK && float.TryParse(dlg.TextString, out s))
                    {
                        SetEdgeScale(ix, s);
                    }
                }
            }
            catch (Exception) { }
        }
        #endregion

        #region アクティブ制御
        /// <summary>
        /// フォームアクティブ化時の処理 (遅延アクティブトランスフォーム)
        /// </summary>
        private void PMXView_Activated(object sender, EventArgs e)
        {
            // The finally block clears m_updateFlag on every path, including the early returns in
            // transform-sync mode and any exception. An update registered while the view is in
            // that mode is therefore dropped rather than kept for a later activation.
            try
            {
                //こちらがアクティブの場合
                if (this.ExEditState == ExEditMode.TransformSync )
                {
                    // In transform-sync mode only activations whose sender is a PMXView are acted
                    // on, and in that mode the model reload below is always skipped.
                    if (!(sender is PMXView)) { return; }
                    // With asynchronous syncing off, the transform sync is pulled in here on
                    // activation; with it on, nothing is done at this point.
                    if (TransformSync.AsyncUpdate == false)
                    {
                        this.UpdateTransSync();
                    }
                    return;
                }

                //モデル状態の読み込み
                if (m_updateFlag)
                {
                    // The reload is done under a lock on PmxDraw, so it cannot overlap other code
                    // that locks the same object while it reads or replaces the model.
                    lock (PmxDraw)
                    {
                        PmxDraw.UpdateModel();
                    }
                }
            }
            catch (Exception) { }
            finally
            {
                m_updateFlag = false;
            }
        }

        /// <summary>
        /// Marks the model as needing a reload. The actual reload is deferred until the form is
        /// next activated, and the request is also forwarded to the TransView.
        /// </summary>
        public void RegisterUpdate()
        {
            m_updateFlag = true;
            this.TransView.RegisterUpdate();
        }
        #endregion

        #region キー操作
        private void PMXView_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // An external PreKeyDown handler gets the first look at every key. Setting
                // e.Handled stops the built-in shortcuts below from running.
                if (PreKeyDown != null)
                {
                    PreKeyDown(sender, e);
                    if (e.Handled) { return; }
                }

                // Shortcuts are single unmodified keys only. Any press with Ctrl, Shift or Alt is
                // left to other handlers and causes no redraw.
                if (e.Control || e.Shift || e.Alt) { return; }

                switch(e.KeyCode)
                {
                    case Keys.H: //ハンドル切り替え
                        // Toggle shortcuts only act when their toolbar button is enabled, so a key
                        // press can never switch on a mode that the toolbar currently disallows.
                        if (this.tbOpC1_Handle.Enabled) { this.tbOpC1_Handle.Checked = !this.tbOpC1_Handle.Checked;}
                        break;

                    case Keys.A: //軸表示切り替え
                        if (this.tbOpC4_VAxis.Enabled) { this.tbOpC4_VAxis.Checked = !this.tbOpC4_VAxis.Checked; }
                        break;

                    case Keys.E: //エフェクト描画切り替え
                        this.tbOpC3_EffectDraw.Checked = !this.tbOpC3_EffectDraw.Checked;
                        break;

                    case Keys.D1: //強制セレクタ設定 ポイント
                        if (this.tbRegion1_Point.Enabled) { PmxDraw.SelectMode = PMXDraw.SelectModeType.Point; }
                        break;

                    case Keys.D2: //強制セレクタ設定 ボックス
                        if (this.tbRegion2_Box.Enabled) { PmxDraw.SelectMode = PMXDraw.SelectModeType.Box; }
                        break;

                    case Keys.D3: //強制セレクタ設定 一致アーク
                        // Keys 3 and 4 both depend on the enabled state of tbRegion4_Arc, but
                        // select different modes (Free and Arc).
                        if (this.tbRegion4_Arc.Enabled) { PmxDraw.SelectMode = PMXDraw.SelectModeType.Free; }
                        break;

                    case Keys.D4: //強制セレクタ設定 ラバーアーク
                        if (this.tbRegion4_Arc.Enabled) { PmxDraw.SelectMode = PMXDraw.SelectModeType.Arc; }
                        break;

                    case Keys.D5: //強制セレクタ設定 面
                        if (this.tbRegion5_Face.Enabled) { PmxDraw.SelectMode = PMXDraw.SelectModeType.Face; }
                        break;

                    case Keys.D6: //強制セレクタ設定 フェイ
                        if (this.tbRegion6_Phi.Enabled) { PmxDraw.SelectMode = PMXDraw.SelectModeType.Phi; }
                        break;

                    case Keys.D0: //強制セレクタ設定 なし
                        if (this.tbRegion0_None.Enabled) { PmxDraw.SelectMode = PMXDraw.SelectModeType.None; }
                        break;

                    case Keys.V: //強制モード設定 頂点モード
                        if (this.tbObj1_Vertex.Enabled) { this.tbObj1_Vertex.Checked = !this.tbObj1_Vertex.Checked; }
                        break;

                    case Keys.F: //強制モード設定 面モード
                        if (this.tbObj2_Face.Enabled) { this.tbObj2_Face.Checked = !this.tbObj2_Face.Checked; }
                        break;

                    case Keys.B: //強制モード設定 ボーンモード
                        if (this.tbObj3_Bone.Enabled) { this.tbObj3_Bone.Checked = !this.tbObj3_Bone.Checked; }
                        break;

                    case Keys.D: //強制モード設定 剛体モード
                        if (this.tbObj4_Body.Enabled) { this.tbObj4_Body.Checked = !this.tbObj4_Body.Checked; }
                        break;

                    case Keys.J: //強制モード設定 ジョイントモード
                        if (this.tbObj5_Joint.Enabled) { this.tbObj5_Joint.Checked = !this.tbObj5_Joint.Checked; }
                        break;

                    case Keys.X: //表示設定 頂点表示
                        PmxDraw.Option_VertexEf.EnableVertex = !PmxDraw.Option_VertexEf.EnableVertex;
                        break;

                    case Keys.N: //表示設定 法線表示
                        PmxDraw.Option_VertexEf.EnableNormal = !PmxDraw.Option_VertexEf.EnableNormal;
                        // The selected-normal display always follows the general normal flag, so
                        // one key switches both on or off together.
                        PmxDraw.Option_VertexEf.EnableSelectedNormal = PmxDraw.Option_VertexEf.EnableNormal;
                        break;

                    case Keys.Z: //表示設定 外面のみに切り替え
                        this.vtCtrl.TB_FrontVertex.Checked = !this.vtCtrl.TB_FrontVertex.Checked;
                        break;

                    case Keys.W: //表示設定 ワイヤフレーム
                    {
                        PmxDraw.ShowWirePlus = !PmxDraw.ShowWirePlus;
                        // Changing the wire overlay also reinitializes the settings view, so that
                        // its controls show the new state.
                        SettingView.InitializeView();
                    }
                    break;

                    case Keys.O: //表示設定 射影設定
                        this.vtCtrl.TB_PerseOff.Checked = !this.vtCtrl.TB_PerseOff.Checked;
                        break;

                    case Keys.M: //表示モードドロップダウン
                        this.vtCtrl.TB_ShowMode.ShowDropDown();
                        break;

                    default:
                        // An unhandled key returns here and skips the redraw. Every case that
                        // breaks out of the switch reaches UpdateDraw below.
                        return;
                }
                PmxDraw.UpdateDraw();
            }
            catch (Exception) { }
        }

        private void PMXView_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Key release has no built-in shortcuts; it only forwards to the optional PreKeyUp
                // handler.
                if (PreKeyUp != null)
                {
                    PreKeyUp(sender, e);
                    if (e.Handled) { return; }
                }
            }
            catch (Exception) { }
        }

        #endregion

        #region カメラ操作
        /// <summary>
        /// エディタサブメニュークリック：カメラ基準点を初期状態.
        /// </summary>
        private void MenuItem_CameraRotateOrg_Init_Click(object sender, EventArgs e)
        {
            try { PmxDraw.SetCameraOrigin(PMXDraw.CameraOriginType.Init); }
            catch (Exception) { }
        }

        /// <summary>
        /// エディタサブメニュークリック：カメラ基準点を選択頂点に設定.
        /// </summary>
        private void MenuItem_CameraRotateOrg_Vertex_Click(object sender, EventArgs e)
        {
            try { PmxDraw.SetCameraOrigin(PMXDraw.CameraOriginType.Vertex); }
            catch (Exception) { }
        }

        /// <summary>
        /// エディタサブメニュークリック：カメラ基準点を選択ボーンに設定.
        /// </summary>
        private void MenuItem_CameraRotateOrg_Bone_Click(object sender, EventArgs e)
        {
            try { PmxDraw.SetCameraOrigin(PMXDraw.CameraOriginType.Bone); }
            catch (Exception) { }
        }

        /// <summary>
        /// エディタサブメニュークリック：カメラ基準点を選択面に設定.
        /// </summary>
        private void MenuItem_CameraRotateOrg_Face_Click(object sender, EventArgs e)
        {
            try 
            { 
                // Besides moving the rotation origin to the selected face, the camera is also
                // fitted to that face, which the vertex and bone variants do not do.
                PmxDraw.SetCameraOrigin(PMXDraw.CameraOriginType.Face);
                PmxDraw.FitCamera_SelectedFace();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// エディタサブメニュークリック：カメラ基準点をVコピー場所に設定.
        /// </summary>
        private void MenuItem_CameraRotateOrg_VCopy_Click(object sender, EventArgs e)
        {
            // The origin is taken from the vector currently held by the vector-copy state, not
            // from the selection.
            try { PmxDraw.SetCameraOrigin(PmxVectorCopy.State.GetValue_Vector3()); }
            catch (Exception) { }
        }

        /// <summary>
        /// エディタサブメニュークリック：カメラ基準点UI表示設定
        /// </summary>
        private void MenuItem_CameraRotateOrg_ShowUI_Click(object sender, EventArgs e)
        {
            try { PmxDraw.CameraOriginUImVisible = !PmxDraw.CameraOriginUImVisible; }
            catch (Exception) { }
        }

        /// <summary>
        /// エディタサブメニュークリック：カメラ同期ON/OFF.
        /// </summary>
        private void MenuItem_CameraSync_Click(object sender, EventArgs e)
        {
            try { ViewCameraSync = !ViewCameraSync; }
            catch (Exception) { }
        }
        #endregion


        #region 編集メニュー
        /// <summary>
        /// メニュークリック：モデルを左右反転.
        /// </summary>
        private void MenuItem_MirrorModel_Click(object sender, EventArgs e)
        {
            try 
            {
                // Any answer other than Yes leaves the model untouched.
                if (MessageBox.Show("モデルを鏡像化します." + Environment.NewLine +
                    "モデル形状だけでなく各部名称の左右も入れ替えます." + Environment.NewLine +
                    Environment.NewLine + "よろしいですか？", "確認",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }
                // The mirrored model is built first, and the undo entry is recorded while PmxDraw
                // still holds the unmirrored model. Only then is the new model swapped in.
                var pmxs = CE.CreateMirrorModel(PmxDraw.Pmx);
                m_undoManager.SetUndo(LegacyUndoType.MirrorModel, -1);
                PmxDraw.UpdateModel(pmxs);
                // After the swap, the vertex, bone, IK, rigid body and joint update flags are all
                // raised, because mirroring changes positions and left/right names in every one of
                // these groups.
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Vertex, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Bone, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.IK, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Body, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Joint, true);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// エディタサブメニュークリック：モデル全頂点の変形初期化.
        /// </summary>
        private void MenuItem_Weight_Init_Click(object sender, EventArgs e)
        {
            try 
            {
                // Resets the weights of every vertex in the model, whatever the current selection.
                if (MessageBox.Show("全てのウェイト設定を初期化しますか？" , "確認",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                // A whole-model weight undo entry is recorded before any vertex is cleared, so one
                // undo restores all weights.
                m_undoManager.SetUndo(LegacyUndoType.ModelWeight, 0);
                for (int i = 0, max = PmxDraw.Pmx.VertexList.Count; i < max; i++) { PmxDraw.Pmx.VertexList[i].ClearWeight(); }
                PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Weight = true });
            }
            catch (Exception) { }
        }

        /// <summary>
        /// エディタサブメニュークリック：選択中の頂点の変形初期化.
        /// </summary>
        private void MenuItem_Weight_SelectedInit_Click(object sender, EventArgs e)
        {
            try
            {
                // The selection is checked before the confirmation, so no dialog appears when no
                // vertices are selected.
                var ix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (ix.Length == 0) { return; }
                if (MessageBox.Show("選択範囲のウェイト設定を初期化しますか？","確認",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                // Only the selected vertices are captured for undo, unlike the whole-model variant
                // above.
                m_undoManager.SetUndo(m_undoManager.CreateVertexsBuffer(ix, true));
                for (int i = 0; i < ix.Length; i++) { PmxDraw.Pmx.VertexList[ix[i]].ClearWeight(); }
                PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Weight = true });
            }
            catch (Exception) { }
        }

        /// <summary>
        /// エディタサブメニュークリック：右半モデルを選択.
        /// </summary>
        private void MenuItem_SelectHalfModel_Right_Click(object sender, EventArgs e)
        {
            try
            {
                // The candidates are the keys of PmxDraw.VertexIndexTable. The right-half item
                // passes false and the left-half item passes true. The resulting indices replace
                // the vertex selection.
                var ix = MirrorWeight.GetHalfModel_VertexIndex(
                    PmxDraw.Pmx, PmxDraw.VertexIndexTable.Keys.ToArray(), false);
                PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, ix, true);
                PmxDraw.UpdateDraw();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// エディタサブメニュークリック：左半モデルを選択.
        /// </summary>
        private void MenuItem_SelectHalfModel_Left_Click(object sender, EventArgs e)
        {
            try
            {
                var ix = MirrorWeight.GetHalfModel_VertexIndex(
                    PmxDraw.Pmx, PmxDraw.VertexIndexTable.Keys.ToArray(), true);
                PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, ix, true);
                PmxDraw.UpdateDraw();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// エディタサブメニュークリック：ウェイト設定をミラーリング(鏡面).
        /// </summary>
        private void MenuItem_Weight_MirrorVertex_Click(object sender, EventArgs e)
        {
            try
            {
                var ix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (ix.Length == 0) { return; }

                // The undo snapshot is taken before the dialog opens, because the dialog may
                // change the weights itself. It is only registered if the dialog closes with Exec;
                // any other close discards the snapshot.
                var undata = m_undoManager.ConvertUndoBuffer(LegacyUndoType.ModelWeight, -1, true);
                using (var dlg = new MirrorWeightView())
                {
                    dlg.InitializeView(PmxDraw.Pmx, ix, m_effectCount);
                    dlg.ShowDialog(this);
                    if (dlg.CloseState == MirrorWeightView.CloseStateType.Exec)
                    {
                        m_undoManager.SetUndo(undata);
                        // The effect count the user set is remembered only after an executed run
                        // and is used to initialize the next dialog.
                        m_effectCount = dlg.EffectCount;
                        PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Weight = true });
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// ウェイト設定対象ボーンの取得.
        /// </summary>
        private int[] GetWeightSetToBone(bool errMsg = true)
        {
            // The menu check state chooses the bone set. When it is checked, only the selected
            // bones are used, and an empty selection gives an empty array plus an optional
            // warning. When it is unchecked, every bone index is used; for three bones the result
            // is {0, 1, 2}.
            bool onlyselectedbone = MenuItem_Weight_Set_OnlySelectedBone.Checked;
            int[] bix = null;

            if (onlyselectedbone)
            {
                bix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
                if (errMsg && bix.Length == 0)
                {
                    MessageBox.Show("選択ボーンがありません.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                bix = Enumerable.Range(0, PmxDraw.Pmx.BoneList.Count).ToArray();
            }
            return bix;
        }

        private void MenuItem_Weight_SetAtPosition_Click(object sender, EventArgs e)
        {
            try
            {
                var vtx = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (vtx.Length == 0) { return; }
                // The undo buffer is captured before any vertex changes, but it is only registered
                // after the loop. Returning because no target bones were found therefore records
                // nothing.
                var undata = m_undoManager.CreateVertexsBuffer(vtx, true);

                int[] bix = GetWeightSetToBone(true);
                if (bix == null || bix.Length == 0) { return; }

                var pmx = PmxDraw.Pmx;

                int msgcnt = 0;
                if (MenuItem_Weight_Set_AtFace.Checked)
                {
                    // In face mode, the returned array is read in step with vtx, so nix[i] is the
                    // bone chosen for vertex vtx[i]. Entries that are not valid bone indices leave
                    // that vertex unchanged.
                    var nix = CE.GetNearBoneAtFace(pmx, vtx, bix, 5.0f);
                    for (int i = 0; i < nix.Length; i++)
                    {
                        if (CP.InRange(pmx.BoneList, nix[i]))
                        {
                            var v = CP.SafeGet(pmx.VertexList, vtx[i]);
                            if (v != null)
                            {
                                // Each accepted vertex ends up fully bound to one bone: its
                                // weights are cleared, slot 0 is set to that bone with weight 1,
                                // and the weights are normalized.
                                v.ClearWeight();
                                v.Weight[0].Bone = nix[i];
                                v.Weight[0].Value = 1f;
                                v.NormalizeWeight(false);
                                // msgcnt counts only the vertices actually rewritten, so the
                                // result message can be smaller than the selection.
                                ++msgcnt;
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < vtx.Length; i++)
                    {
                        var v = CP.SafeGet(pmx.VertexList, vtx[i]);
                        if (v != null)
                        {
                            // Without face mode, each vertex is matched on its own, by its
                            // position, to the nearest bone among bix.
                            var b = CE.GetNearBone(pmx.BoneList, v.Position, bix);
                            if (CP.InRange(pmx.BoneList, b))
                            {
                                v.ClearWeight();
                                v.Weight[0].Bone = b;
                                v.Weight[0].Value = 1.0f;
                                v.NormalizeWeight(false);
                                ++msgcnt;
                            }
                        }
                    }
                }
                // The undo entry is registered even when no vertex was changed, so an undo step
                // appears with a count of zero.
                m_undoManager.SetUndo(undata);
                PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Weight = true });
                MessageBox.Show(msgcnt.ToString() + " 件の頂点をウェイト設定しました.", "結果", MessageBoxButtons.OK);
            }
            catch (Exception) { }
        }

        private void MenuItem_Weight_SetAtAxis_Click(object sender, EventArgs e)
        {
            try
            {
                var vtx = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (vtx.Length == 0) { return; }
                var undata = m_undoManager.CreateVertexsBuffer(vtx,true);

                int[] bix = GetWeightSetToBone(true);
                if (bix == null || bix.Length == 0) { return; }

                var pmx = PmxDraw.Pmx;

                int msgcnt = 0;
                // Bone axes are built once from the target bones and then reused for every vertex.
                // This is the only difference from the position-based variant above.
                var axis = CE.BoneAxis.FromPmx(pmx, bix);
                if (MenuItem_Weight_Set_AtFace.Checked)
                {
                    // In face mode nix[i] again belongs to vtx[i], and invalid bone indices skip
                    // that vertex.
                    var nix = CE.GetNearBoneAxisAtFace(pmx, vtx, axis, 5.0f);
                    for (int i = 0; i < nix.Length; i++)
                    {
                        if (CP.InRange(pmx.BoneList, nix[i]))
                        {
                            var v = CP.SafeGet(pmx.VertexList, vtx[i]);
                            if (v != null)
                            {
                                v.ClearWeight();
                                v.Weight[0].Bone = nix[i];
                                v.Weight[0].Value = 1f;
                                v.NormalizeWeight(false);
                                ++msgcnt;
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < vtx.Length; i++)
                    {
                        var v = CP.SafeGet(pmx.VertexList, vtx[i]);
                        if (v != null)
                        {
                            // Without face mode, each vertex is matched by its position to the
                            // nearest of the precomputed bone axes.
                            var b = CE.GetNearBoneAxis(axis, v.Position);
                            if (CP.InRange(pmx.BoneList, b))
                            {
                                v.ClearWeight();
                                v.Weight[0].Bone = b;
                                v.Weight[0].Value = 1.0f;
                                v.NormalizeWeight(false);
                                ++msgcnt;
                            }
                        }
                    }
                }
                // As in the position variant, the undo entry is registered before the update, and
                // the message reports only the vertices that were rewritten.
                m_undoManager.SetUndo(undata);
                PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Weight = true });
                MessageBox.Show(msgcnt.ToString() + " 件の頂点をウェイト設定しました.", "結果", MessageBoxButtons.OK);
            }
            catch (Exception) { }
        }
        #endregion

        #region VMD
        /// <summary>
        /// エディタサブメニュークリック：VMDビューを表示(子ウィンドウ).
        /// </summary>
        private void MenuItem_ShowVmdView_Slave_Click(object sender, EventArgs e)
        {
            try 
            {
                // Both menu items pass the current model to ShowVmdView and differ only in the
                // slave flag given to the new window.
                ShowVmdView(new PmxS(PmxDraw.Pmx, false), true, null, null);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// エディタサブメニュークリック：VMDビューを表示(通常ウィンドウ).
        /// </summary>
        private void MenuItem_ShowVmdView_Normal_Click(object sender, EventArgs e)
        {
            try 
            {
                ShowVmdView(new PmxS(PmxDraw.Pmx, false), false,null,null);
            }
            catch (Exception) { }
        }

        private void VmdView_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // Unhooking the handler and clearing m_vmdView in finally ensures that the next
                // ShowVmdView builds a fresh window instead of reusing a closed one.
                m_vmdView.FormClosed -= VmdView_FormClosed;
            }
            catch (Exception) { }
            finally
            {
                m_vmdView = null;
            }
        }

        /// <summary>
        /// Keeps at most one motion view. The first call creates it with this view's device options
        /// and hooks its close event. Later calls reuse it, show it again if hidden, and load the
        /// new model and motion into it. A null pmx or vmd leaves that part of the window as it
        /// was.
        /// </summary>
        public void ShowVmdView(PmxS pmx, bool slave, Vmd vmd, string vmdPath)
        {
            if (m_vmdView == null)
            {
                m_vmdView = new VMDViewForm(this.GetDevicePara(), slave);
                m_vmdView.FormClosed += VmdView_FormClosed;
                if (pmx != null) { m_vmdView.OpenPMX(pmx); }
                if (vmd != null) { m_vmdView.SetBuf(vmd, vmdPath); }
                m_vmdView.Show();
                m_vmdView.Focus();
            }
            else
            {
                if (m_vmdView.Visible == false) { m_vmdView.Show(); }
                m_vmdView.Focus();
                // Playback is stopped and the thread waits 100 ms before new data is loaded, so
                // that the model or motion is not replaced while a frame is being played.
                if (m_vmdView.IsPlaying)
                {
                    m_vmdView.PlayStop();
                    Thread.Sleep(100);
                }
                if (pmx != null) { m_vmdView.OpenPMX(pmx); }
                if (vmd != null) { m_vmdView.SetBuf(vmd, vmdPath); }
            }
        }


        /// <summary>
        /// Turns the current Direct3D device settings into command-line style options for the
        /// motion view. For example, Hardware device with SoftwareVertexProcessing gives {"-d0",
        /// "-v2"}. The create-flags switch matches exact values only, so a combined flag value
        /// matches no case and adds no "-v" option. If neither setting matches, the array is empty.
        /// </summary>
        private string[] GetDevicePara()
        {
            var deviceType = "";
            switch(PmxDraw.Manager.DeviceType)
            {
                case DeviceType.Hardware: deviceType = "-d0"; break;
                case DeviceType.Reference: deviceType = "-d1"; break;
                case DeviceType.Software: deviceType = "-d2"; break;
            }

            var createFlags = "";
            switch(PmxDraw.Manager.CreateFlags)
            {
                case CreateFlags.HardwareVertexProcessing: createFlags = "-v0"; break;
                case CreateFlags.MixedVertexProcessing: createFlags = "-v1"; break;
                case CreateFlags.SoftwareVertexProcessing: createFlags = "-v2"; break;
            }

            var ret = new List<string>();
            if (deviceType != "") { ret.Add(deviceType); }
            if (createFlags != "") { ret.Add(createFlags); }
            return ret.ToArray();
        }
        #endregion

        #region ウェイト設定
        /// <summary>
        /// エディタサブメニュークリック：直近ボーンの既存ウェイト範囲平均化.
        /// </summary>
        private void MenuItem_Weight_Average_Click(object sender, EventArgs e)
        {
            try
            {
                // Both a vertex selection and a bone selection are required, and only the first
                // selected bone is used as the reference bone for averaging.
                var vix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (vix.Length == 0) { return; }

                var bix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
                if (bix.Length == 0) { return; }

                int bn = bix[0];
                if (MessageBox.Show("選択範囲のウェイト値を平均化します.よろしいですか？","確認",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                { 
                    return;
                }

                // A factor of 1 is passed here, and the weaker variant below passes 0.5. The
                // dialog label describes 1.0 as full averaging and 0.0 as no change.
                this.WeightSmooth_SelectedVertex(vix, bn,  1f);
                PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Vertex = true });
            }
            catch (Exception) { }
        }

        /// <summary>
        /// エディタサブメニュークリック：直近ボーンの既存ウェイト範囲平滑化.
        /// </summary>
        private void MenuItem_Weight_AverageWeek_Click(object sender, EventArgs e)
        {
            try
            {
                var vix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (vix.Length == 0) { return; }

                var bix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
                if (bix.Length == 0) { return; }

                int bn = bix[0];
                if (MessageBox.Show("選択範囲のウェイト値を平滑化します.よろしいですか？", "確認",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                // Same flow as the averaging item, with a factor of 0.5.
                this.WeightSmooth_SelectedVertex(vix,bn, 0.5f);
                PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Vertex = true });
            }
            catch (Exception) { }
        }

        /// <summary>
        /// エディタサブメニュークリック：直近ボーンの既存ウェイト範囲を係数指定で平滑化.
        /// </summary>
        private void MenuItem_Weight_AverageWeekValue_Click(object sender, EventArgs e)
        {
            try
            {
                var vix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (vix.Length == 0) { return; }

                var bix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
                if (bix.Length == 0) { return; }

                int bn = bix[0];
                using (var dlg = new InputDialog())
                {
                    // The taller label holds the two-line explanation of the factor range, and the
                    // dialog is made 30 pixels wider to fit it.
                    dlg.SetLabelHeight(40, 40);
                    
                    dlg.LabelText = Environment.NewLine + "■平滑化係数 : 0.0～1.0" + Environment.NewLine + 
                        " 0.0 -> 変化なし | 0.5 -> 同平滑化 | 1.0 -> 同平均化";
                    dlg.Text = "平滑化係数設定";
                    dlg.TextString = "0.0";

                    dlg.Size = new Size(dlg.Width + 30, dlg.Height);

                    float cf;
                    // The parsed factor is passed to WeightSmoothing as is; cancelling or entering
                    // text that does not parse changes nothing.
                    if (dlg.ShowDialog(this) == DialogResult.OK && float.TryParse(dlg.TextString, out cf))
                    {                  
                        this.WeightSmooth_SelectedVertex(vix,bn, cf);
                        PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Vertex = true });
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Collects the PmxVertex objects for the given indices, records a whole-model weight undo
        /// entry, and then lets CE.WeightSmoothing adjust those vertices relative to boneIndex with
        /// factor cf. The undo entry must be recorded before the smoothing call, because the
        /// smoothing edits the vertices in place.
        /// </summary>
        private void WeightSmooth_SelectedVertex(int[] vertexIndex, int boneIndex, float cf)
        {
            var list = new List<PmxVertex>();
            for(int i = 0, max = vertexIndex.Length; i < max; i++)
            {
                list.Add(PmxDraw.Pmx.VertexList[vertexIndex[i]]);
            }

            m_undoManager.SetUndo(LegacyUndoType.ModelWeight, -1);

            CE.WeightSmoothing(list, boneIndex, cf);
        }

        #endregion
        #region トランスビュー
        /// <summary>
        /// エディタサブメニュークリック：コピー用TransViewにコピー.
        /// </summary>
        private void MenuItem_TransSync_SendSnapshot_Click(object sender, EventArgs e)
        {
            // This handler has no try block, so an exception thrown by SendExEditShapeToShanpshot
            // is not caught here.
            this.SendExEditShapeToShanpshot(0, true);
        }
        #endregion
        #region 法線設定

        /// <summary>
        /// エディタサブメニュークリック：法線平均化.
        /// </summary>
        private void MenuItem_Normal_Avg_Click(object sender, EventArgs e)
        {
            try
            {
                var ix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (ix.Length == 0) { return; }

                // Only the selected vertices are captured for undo before their normals are
                // averaged.
                m_undoManager.SetUndo(m_undoManager.CreateVertexsBuffer(ix, false));
                CE.AverageNormals(PmxDraw.Pmx.VertexList, ix);
                PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Vertex = true });
            }
            catch (Exception) { }
        }

        /// <summary>
        /// エディタサブメニュークリック：法線近傍平均化.
        /// </summary>
        private void MenuItem_Normal_NearAvg_Click(object sender, EventArgs e)
        {
            try
            {
                var ix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (ix.Length == 0) { return; }

                // This default distance is pre-filled in the dialog. Cancelling the dialog ends
                // the operation without changes.
                float f = 0.001f;
                bool flag = false;
                using (var dlg = new InputDialog())
                {
                    dlg.TextString = f.ToString();
                    dlg.Text = "近傍頂点距離";

                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        // A failed parse only sets flag here; the error message is shown after the
                        // dialog has been disposed.
                        if (float.TryParse(dlg.TextString, out f) == false) { flag = true; }
                    }
                    else { return; }
                }
                if (flag)
                {
                    MessageBox.Show("近傍頂点の指定が正しくありません.", "エラー",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // The undo entry is recorded only after the distance has been validated, so
                // cancelling or entering bad input leaves the undo history unchanged.
                m_undoManager.SetUndo(LegacyUndoType.ModelWeight,-1);

                //法線平均化
                int cnt = CE.AverageNormals_NearVertex(PmxDraw.Pmx.VertexList, ix, f);
                string msg = "";
                // The returned count drives the result message; zero means no vertex within the
                // distance was found, but the update group is still raised afterwards.
                if (cnt > 0) { msg = cnt.ToString() + " 個の法線を平均化しました."; }
                else { msg = "近傍頂点が見つかりませんでした."; }
                MessageBox.Show(msg, "結果", MessageBoxButtons.OK);

                PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Vertex = true });
            }
            catch (Exception) { }
        }

        /// <summary>
        /// エディタサブメニュークリック：法線平均化(面法線).
        /// </summary>
        private void MenuItem_Normal_AvgFaceNormal_Click(object sender, EventArgs e)
        {
            try
            {
                var ix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (ix.Length == 0) { return; }

                // Declining the confirmation returns before any undo entry is recorded.
                if (DlgProc.AskYN("選択法線を関連した面の面法線で平均化設定します.よろしいですか？") == false) { return; }

                m_undoManager.SetUndo(m_undoManager.CreateVertexsBuffer(ix, false));
                // Takes the whole model, not just the vertex list, because the normals are derived
                // from the faces that use the selected vertices.
                CE.AverageNormals_FaceNromal(PmxDraw.Pmx, ix);
                PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Vertex = true });
            }
            catch (Exception) { }
        }

        #endregion

    }
    #endregion
}
