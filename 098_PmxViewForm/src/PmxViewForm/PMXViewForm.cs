/*
 * Menu handlers and plugin interface members of the PMX view form, all working on the model held
 * by PmxDraw. Most edit handlers follow one sequence: read the current selection, return early if
 * it is empty, ask for confirmation, register undo, change the model through CE or directly, then
 * refresh with UpdateModel, SetUpdateTypeFlag and UpdateDraw. The effect handlers share the
 * EffectDraw state, the FxView settings dialog and the FxWatcher file watcher, which restarts or
 * stops effect drawing when the watched fx file changes. The connector members mostly forward
 * plugin calls to PmxDraw selection, visibility, camera and update methods. Handler exceptions are
 * caught and ignored, so a failure simply leaves the action unfinished.
 */
namespace PmxViewForm
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Microsoft.CSharp;
    using PEPlugin;
    using PEPlugin.Pmd;
    using PEPlugin.SDX;
    using PEPlugin.View;
    using PmxEditor;
    using PmxLib;
    using SDXLib;
    using SlimDX;

    /// <summary>
    /// PMX専用の3D表示クラスのビュー(Form)
    /// </summary>
    internal partial class PMXView : Form, IPXPmxViewConnector, IPEPMDViewConnector, IPESizableWindowConnector, IPEBaseWindowConnector, IPXBodyJointVisibleChange
    {
        /// <summary>
        /// ローカル軸の初期化
        /// </summary>
        private void MenuItem_Bone_ResetLocal_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty bone selection returns before any dialog is shown.
                int[] selected = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
                if (selected.Length == 0) return;
                if (!DlgProc.AskYN("選択ボーンのローカル軸を初期化します.よろしいですか？")) return;

                // アンドゥ登録
                LegacyUndoBuffer ub = this.m_undoManager.ConvertUndoBuffer(LegacyUndoType.Bone等複数, -1, true);

                // The undo buffer is captured before the edit but registered only when at least
                // one bone changed, so a run that changes nothing adds no undo entry.
                int res = CE.ResetBoneLocalAxis(PmxDraw.Pmx, selected);
                if (res == 0)
                {
                    MessageBox.Show("対象のボーンはありませんでした.", "結果");
                }
                else
                {
                    this.m_undoManager.SetUndo(ub);
                    MessageBox.Show(res.ToString() + " 件のボーンを変更しました.", "結果");
                }
                // The model and bone display are refreshed in both branches, including when
                // nothing changed.
                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Bone, true);
                PmxDraw.UpdateDraw();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// 軸制限を掛ける
        /// </summary>
        private void MenuItem_Bone_FixAxis_Click(object sender, EventArgs e)
        {
            try
            {
                int[] selected = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
                if (selected.Length == 0) return;

                if (!DlgProc.AskYN("選択ボーンを表示先方向で軸制限します.よろしいですか？")) return;

                // アンドゥ登録
                LegacyUndoBuffer ub = this.m_undoManager.ConvertUndoBuffer(LegacyUndoType.Bone等複数, -1, true);

                // Same flow as the local-axis reset: the undo snapshot is taken first and kept
                // only if the returned count is non-zero.
                int res = CE.SetBoneFixAxis(PmxDraw.Pmx, selected);
                if (res == 0)
                {
                    MessageBox.Show("対象のボーンはありませんでした.", "結果");
                }
                else
                {
                    this.m_undoManager.SetUndo(ub);
                    MessageBox.Show(res.ToString() + " 件のボーンを変更しました.", "結果");
                }
                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Bone, true);
                PmxDraw.UpdateDraw();
            }
            catch (Exception) { }
        }


        /// <summary>
        /// ローカル軸セットする為、選択ボーンの向きを単位ベクトルでコピー 根元に対して
        /// </summary>
        private void MenuItem_Bone_DirCopy_To_Click(object sender, EventArgs e)
        {
            try
            {
                int bi = PmxDraw.GetSelectedIndex(PMXDraw.SelectObjectType.Bone);
                // Direction from the selected bone toward its display target, normalized to unit
                // length before copying.
                Vector3 v = CE.GetBoneToAxis(PmxDraw.Pmx.BoneList, bi);
                v.Normalize();
                // The vector goes to PmxVectorCopy, so another field can paste it as a local axis
                // value.
                PmxVectorCopy.Copy(new PmxEditor.PmxValueData(v));
            }
            catch (Exception) { }
        }
        /// <summary>
        /// ローカル軸セットする為、選択ボーンの向きを単位ベクトルでコピー 親ボーンに対して
        /// </summary>
        private void MenuItem_Bone_DirCopy_Parent_Click(object sender, EventArgs e)
        {
            try
            {
                int bi = PmxDraw.GetSelectedIndex(PMXDraw.SelectObjectType.Bone);
                Vector3 v = Vector3.Zero;
                PmxS pmx = PmxDraw.Pmx;
                // If the selection index or the parent index finds no bone, v stays zero and a
                // zero vector is still copied.
                PmxBone bone = CP.SafeGet(pmx.BoneList, bi);
                if (bone != null)
                {
                    PmxBone pb = CP.SafeGet(pmx.BoneList, bone.Parent);
                    if (pb != null)
                    {
                        // Points from the bone toward its parent: bone at (0,10,0) and parent at
                        // (0,12,0) give (0,2,0), normalized to (0,1,0).
                        v = pb.Position - bone.Position;
                        v.Normalize();
                    }
                }
                PmxVectorCopy.Copy(new PmxValueData(v));
            }
            catch (Exception) { }
        }
        /// <summary>
        /// 選択ボーンの向きを取得する
        /// </summary>
        private void CopyBoneDir(Func<PmxBone, Vector3> proc)
        {
            try
            {
                int bi = PmxDraw.GetSelectedIndex(PMXDraw.SelectObjectType.Bone);
                Vector3 v = Vector3.Zero;
                PmxBone bone = CP.SafeGet(PmxDraw.Pmx.BoneList, bi);
                // The selector runs only when a bone was found, and its result is copied as
                // stored, without normalizing; otherwise zero is copied.
                if (bone != null) v = proc(bone);
                PmxVectorCopy.Copy(new PmxValueData(v));
            }
            catch (Exception) { }
        }
        /// <summary>
        /// These four handlers differ only in which stored bone vector the selector returns to
        /// CopyBoneDir.
        /// </summary>
        private void MenuItem_Bone_DirCopy_Fix_Click(object sender, EventArgs e)
        {
            CopyBoneDir((bone) => bone.Axis);
        }
        private void MenuItem_Bone_DirCopy_LocalX_Click(object sender, EventArgs e)
        {
            CopyBoneDir((bone) => bone.LocalX);
        }
        private void MenuItem_Bone_DirCopy_LocalY_Click(object sender, EventArgs e)
        {
            CopyBoneDir((bone) => bone.LocalY);
        }
        private void MenuItem_Bone_DirCopy_LocalZ_Click(object sender, EventArgs e)
        {
            CopyBoneDir((bone) => bone.LocalZ);
        }

        /// <summary>
        /// 鏡像要素を追加する
        /// </summary>
        private void MenuItem_CreateMirrorObject_Click(object sender, EventArgs e)
        {
            try
            {
                // The handler continues only if at least one of the five selection kinds has
                // something selected.
                if (PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Vertex) <= 0
                    && PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Face) <= 0
                    && PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Bone) <= 0
                    && PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Body) <= 0
                    && PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Joint) <= 0) return;
                if (MessageBox.Show("選択対象の鏡像オブジェクトを作成します.よろしいですか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
                PmxDraw.CreateSelectedMirrorObject();
                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.All, true);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// 最近傍の点を選択する
        /// </summary>
        private void MenuItem_SelectMostNear_Click(object sender, EventArgs e)
        {
            try
            {
                // The argument picks between the two selection modes behind the two menu items;
                // the view is redrawn to show the new selection.
                PmxDraw.SelectNearObject(true);
                PmxDraw.UpdateDraw();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// 近傍の点を選択する
        /// </summary>
        private void MenuItem_SelectNear_Click(object sender, EventArgs e)
        {
            try
            {
                PmxDraw.SelectNearObject(false);
                PmxDraw.UpdateDraw();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// 変形方式の設定
        /// </summary>
        private void MenuItem_Weight_SDEF_Click(object sender, EventArgs e)
        {
            try
            {
                int[] indices = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (indices.Length <= 0) return;
                if (MessageBox.Show("選択頂点の変形方式をSDEFへ設定します.よろしいですか？" +
                    Environment.NewLine + "(対象外の頂点は変更されません)", "確認",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
                // Undo is registered before the change and without checking whether any vertex
                // will actually change.
                PmxDraw.UndoManager.SetUndo(LegacyUndoType.頂点モーフ, -1);
                // Per the confirmation text, CE.SetSDEF leaves vertices it does not apply to
                // unchanged.
                CE.SetSDEF(PmxDraw.Pmx, indices);
                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.All, true);
                MessageBox.Show("変更しました.", "結果", MessageBoxButtons.OK);
            }
            catch (Exception) { }
        }
        private void MenuItem_Weight_QDEF_Click(object sender, EventArgs e)
        {
            try
            {
                int[] indices = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (indices.Length <= 0) return;
                if (MessageBox.Show("選択頂点の変形方式をQDEFへ設定します.よろしいですか？" +
                    Environment.NewLine + "(対象外の頂点は変更されません)", "確認",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
                PmxDraw.UndoManager.SetUndo(LegacyUndoType.頂点モーフ, -1);
                CE.SetQDEF(PmxDraw.Pmx, indices);
                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.All, true);
                MessageBox.Show("変更しました.", "結果", MessageBoxButtons.OK);
            }
            catch (Exception) { }
        }
        private void MenuItem_Weight_BDEF_Click(object sender, EventArgs e)
        {
            try
            {
                int[] indices = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (indices.Length <= 0) return;
                if (MessageBox.Show("選択頂点の変形方式をBDEFへ設定します.よろしいですか？", "確認",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

                var pmx = PmxDraw.Pmx;

                PmxDraw.UndoManager.SetUndo(LegacyUndoType.頂点モーフ, -1);
                // For each selected vertex the SDEF flag is cleared first; only a non-SDEF vertex
                // with QDEF is switched to BDEF4, and other deform types keep their type.
                foreach (var i in indices)
                {
                    var vert = pmx.VertexList[i];
                    if (vert.SDEF) vert.SDEF = false;
                    else if (vert.Deform == PmxVertex.DeformType.QDEF) vert.Deform = PmxVertex.DeformType.BDEF4;
                    // Weights are normalized for every selected vertex, including those whose
                    // deform type did not change.
                    vert.NormalizeWeight(false);
                }
                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.All, true);
                MessageBox.Show("変更しました.", "結果", MessageBoxButtons.OK);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// 選択頂点を示すボーンを追加する
        /// </summary>
        private void AddBoneInVertex(int[] vx, bool weight)
        {
            PmxS pmx1 = PmxDraw.Pmx;
            if (pmx1 == null) return;
            if (vx == null || vx.Length == 0) return;
            // The bone count before Add is the index the new bone will get: with 50 bones the new
            // bone is index 50, which the weight loop writes into the vertices.
            int pos = pmx1.BoneList.Count;
            // min starts at the largest and max at the smallest value, so the first vertex sets
            // both bounds.
            V3 min = V3.MaxValue;
            V3 max = V3.MinValue;
            foreach (int t in vx)
            {
                PmxVertex v = pmx1.VertexList[t];
                min = V3.Min(min, v.Position);
                max = V3.Max(max, v.Position);
            }
            // The bone is placed at the bounding-box center of the selected vertices, e.g. x from
            // 2 to 6 gives x = 4.
            V3 p = (min + max) * 0.5f;
            // アンドゥ登録
            LegacyUndoBuffer ub = this.m_undoManager.ConvertUndoBuffer(LegacyUndoType.Bone等複数, 0, true);
            // ボーン要素
            PmxBone bb = new PmxBone();
            bb.Name = CE.GetNewBoneName(pmx1.BoneList);
            bb.SetFlag(PmxBone.BoneFlags.Translation, true);
            bb.Position = p;
            pmx1.BoneList.Add(bb);
            // ウエイトを上書きする
            if (weight)
            {
                // With weights, the bone undo and a vertex undo are grouped so one undo step
                // removes the bone and restores the old weights together.
                ub = this.m_undoManager.CreateGroupBuffer(new LegacyUndoBuffer[]{
                    ub, this.m_undoManager.CreateVertexsBuffer(vx, true)
                });
                foreach (var i in vx)
                {
                    PmxVertex v = pmx1.VertexList[i];
                    // Each vertex is reset so weight slot 0 points at the new bone and the deform
                    // type becomes BDEF1.
                    v.ClearWeightValue();
                    v.Weight[0].Bone = pos;
                    v.Deform = PmxVertex.DeformType.BDEF1;
                }
            }
            // Registered after the edits, with the snapshots taken before them.
            this.m_undoManager.SetUndo(ub);
            //
            PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Bone = true, Vertex = weight });
            PmxDraw.UpdateDraw();
            PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Bone, true);
            PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Vertex, true);
        }
        /// <summary>
        /// 選択対象に関わるボーンを追加する
        /// </summary>
        private void MenuItem_Vertex_AddObject_Bone_Click(object sender, EventArgs e)
        {
            // ウエイト無し
            try
            {
                int[] vx = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (vx.Length == 0) return;
                AddBoneInVertex(vx, false);
            }
            catch (Exception) { }
        }
        private void MenuItem_Vertex_AddObject_WeightBone_Click(object sender, EventArgs e)
        {
            // ウエイト有り
            try
            {
                int[] vx = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (vx.Length == 0) return;
                AddBoneInVertex(vx, true);
            }
            catch (Exception) { }
        }
        private void AddBodyInVertex(int[] vx, bool box)
        {
            // 剛体を追加する
            PmxS pmx1 = PmxDraw.Pmx;
            // A missing model or an empty index list returns before undo is registered.
            if (pmx1 == null) return;
            if (vx == null || vx.Length == 0) return;

            V3 min = V3.MaxValue;
            V3 max = V3.MinValue;
            foreach (int t in vx)
            {
                PmxVertex v = pmx1.VertexList[t];
                min = V3.Min(min, v.Position);
                max = V3.Max(max, v.Position);
            }
            // Body center is the bounding-box center of the selected vertices, computed as in
            // AddBoneInVertex.
            V3 p = (min + max) * 0.5f;
            // アンドゥ登録
            this.m_undoManager.SetUndo(LegacyUndoType.剛体, 0);
            // 剛体要素
            PmxBody bb = new PmxBody();
            bb.Name = CE.GetNewBodyName(pmx1.BodyList);
            bb.Position = p;
            if (box)
            {
                // Each box size component is the distance from the center to the box maximum, i.e.
                // half the extent: x from 2 to 6 gives center 4 and sx = 2.
                var sx = Math.Abs(max.X - p.X);
                var sy = Math.Abs(max.Y - p.Y);
                var sz = Math.Abs(max.Z - p.Z);
                bb.BoxSize = new Vector3(sx, sy, sz);
                bb.BoxType = PmxBody.BoxKind.Box;
            }
            else
            {
                // The sphere radius is the largest distance from the center to any selected
                // vertex; squared distances are compared and one square root is taken at the end,
                // e.g. a largest squared distance of 9 gives radius 3.
                float d = 0;
                foreach (int t in vx)
                {
                    d = Math.Max(Vector3.DistanceSquared(pmx1.VertexList[t].Position, p), d);
                }
                // Only the X component is written; for a sphere it holds the radius.
                bb.BoxSize.X = (float)Math.Sqrt(d);
                bb.BoxType = PmxBody.BoxKind.Sphere;
            }
            pmx1.BodyList.Add(bb);
            //
            PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Body = true });
            PmxDraw.UpdateDraw();
            PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Body, true);
        }
        /// <summary>
        /// 剛体を追加
        /// </summary>
        private void MenuItem_Vertex_AddObject_Body_Sphere_Click(object sender, EventArgs e)
        {
            try
            {
                int[] vx = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (vx.Length == 0) return;
                AddBodyInVertex(vx, false);
            }
            catch (Exception) { }
        }
        private void MenuItem_Vertex_AddObject_Body_Box_Click(object sender, EventArgs e)
        {
            try
            {
                int[] vx = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (vx.Length == 0) return;
                AddBodyInVertex(vx, true);
            }
            catch (Exception) { }
        }


        /// <summary>
        /// メニューから再生する時
        /// </summary>
        private void MenuItem_EffectDraw_Click(object sender, EventArgs e)
        {
            try
            {
                // The menu item flips effect drawing; the checkbox handler below sets it from the
                // checked state instead.
                EffectDraw = !EffectDraw;
                PmxDraw.UpdateDraw();
            }
            catch (Exception) { }
        }
        private void tbOpC3_EffectDraw_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                EffectDraw = tbOpC3_EffectDraw.Checked;
                PmxDraw.UpdateDraw();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// fx更新監視の初期化
        /// </summary>
        private void InitializeFxWatcher()
        {
            // The watcher is created once here and later pointed at a file or released by
            // BeginEffectDraw.
            FxWatcher = new FileUpdateSync();
            FxWatcher.IsStopAtRemoveFile = true;
            // Invoke runs each handler body on the form's UI thread, so effect state and redraws
            // are not touched from the watcher's callback thread.
            FxWatcher.Updated += (sender, e) =>
            {
                try
                {
                    // 再読込処理
                    Invoke(new Action(() =>
                    {
                        if (!EffectDraw) return;
                        // Turning effect drawing off and on again reloads the changed fx file;
                        // nothing happens when effect drawing is already off.
                        EffectDraw = false;
                        EffectDraw = true;
                        PmxDraw.UpdateDraw();
                    }));
                }
                catch (Exception) { }
            };
            // A rename or a delete of the watched file stops effect drawing rather than trying to
            // reload.
            FxWatcher.Renamed += (sender, e) =>
            {
                try
                {
                    Invoke(new Action(() =>
                    {
                        EffectDraw = false;
                        PmxDraw.UpdateDraw();
                    }));
                }
                catch (Exception) { }
            };
            FxWatcher.Deleted += (sender, e) =>
            {
                try
                {
                    Invoke(new Action(() =>
                    {
                        EffectDraw = false;
                        PmxDraw.UpdateDraw();
                    }));
                }
                catch (Exception) { }
            };
        }
        /// <summary>
        /// 指定エフェクトを表示に加える
        /// </summary>
        public void AddEffect(string path)
        {
            // Effect drawing is disabled before the path list changes, then BeginEffectDraw
            // restarts it with the new settings.
            if (this.EffectDraw) PmxDraw.EnableEffectDraw = false;
            FxView.AddFxPath(path);
            BeginEffectDraw();
        }
        /// <summary>
        /// エフェクトの描画を開始する
        /// </summary>
        private void BeginEffectDraw()
        {
            // The default effect is selected by an empty EffectFilePath.
            if (FxView.IsDefaultEffect)
            {
                PmxDraw.EffectFilePath = "";
            }
            else
            {
                string path = FxView.EffectPath;
                // A missing fx file shows a warning, turns effect drawing off and returns before
                // the watcher is touched.
                if (!File.Exists(path))
                {
                    MessageBox.Show("エフェクトファイルが見付かりません.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    EffectDraw = false;
                    return;
                }
                else
                {
                    // The watcher below is set to this path only when fx checking is on and the
                    // effect is not the default one; otherwise watching is released.
                    PmxDraw.EffectFilePath = path;
                }
            }
            // 監視の登録
            if (FxView.IsCheckFx && (!FxView.IsDefaultEffect)) FxWatcher.SetSyncFile(PmxDraw.EffectFilePath);
            else FxWatcher.ReleaseSync();
            // エフェクト描画開始
            this.EffectDraw = true;
            // エッジ無効時
            if (!FxView.IsEdgeDraw)
            {
                // With edge drawing disabled, every non-null draw entry of every loaded effect
                // stops drawing edges as basic.
                foreach (var einfo in PmxDraw.EffectDrawManager.EffectList)
                {
                    foreach (var draw in einfo.DrawList)
                    {
                        if (draw != null) draw.EdgeDrawAsBasic = false;
                    }
                }
            }
            // テクニック更新
            PmxDraw.UpdateDraw();
        }
        /// <summary>
        /// エフェクトの設定
        /// </summary>
        private void MenuItem_EffectSetting_Click(object sender, EventArgs e)
        {
            try
            {
                // The current settings are saved so that cancelling the dialog restores them.
                var last = FxView.GetEffectInfo();
                // The dialog opens showing whether effect drawing is currently on.
                FxView.EffectEnable = this.EffectDraw;
                if (FxView.ShowDialog() == DialogResult.OK)
                {
                    // エフェクトパスを変更する為エフェクトの描画を停止
                    if (this.EffectDraw) PmxDraw.EnableEffectDraw = false;
                    BeginEffectDraw();
                }
                else
                {
                    FxView.SetEffectInfo(last);
                }
            }
            catch (Exception) { }
        }
        private void MenuItem_ReloadEffect_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 指定の表示ウインドウのサイズを返す(PEPlugin用)
        /// </summary>
        public Size GetClientSize(int w = 0)
        {
            // Indices 0 to 3 select pict1 to pict4; any other value returns an empty size.
            Size size = new Size();
            switch (w)
            {
                case 0: size = pict1.ClientSize; break;
                case 1: size = pict2.ClientSize; break;
                case 2: size = pict3.ClientSize; break;
                case 3: size = pict4.ClientSize; break;
                default: break;
            }
            return size;
        }
        /// <summary>
        /// 指定の表示ウインドウの位置を返す(PEPlugin用)
        /// </summary>
        public Point GetScreenPosition(int w = 0)
        {
            // Indices 0 to 3 select pict1 to pict4; for any other value the point stays (0,0), so
            // the screen position of the form's client origin is returned.
            Point point = new Point();
            switch (w)
            {
                case 0: point = pict1.Location; break;
                case 1: point = pict2.Location; break;
                case 2: point = pict3.Location; break;
                case 3: point = pict4.Location; break;
                default: break;
            }
            // The control location is converted to screen coordinates through the form's
            // PointToScreen.
            return this.PointToScreen(point);
        }

        /// <summary>
        /// ナビゲーションメニューの有効・無効化する
        /// </summary>
        private void MenuItem_EnableChangeNavi_Click(object sender, EventArgs e)
        {
            try
            {
                // Each click flips whether the navigation combo menu item is enabled.
                this.MenuItem_cmbNavi.Enabled = !this.MenuItem_cmbNavi.Enabled;
            }
            catch (Exception) { }
        }


        // テスト専用
        private void MenuItem_Test_Click(object sender, EventArgs e)
        {
        }


        #region IPEPMDViewConnector メンバ -------------
        /// <summary>
        /// The plugin members below forward to PmxDraw; the UpdateModel_* variants refresh one part
        /// of the model through a single flag.
        /// </summary>
        void IPEPMDViewConnector.UpdateView()
        {
            PmxDraw.UpdateDraw();
        }
        void IPEPMDViewConnector.UpdateModel()
        {
            // The texture cache is cleared before the full update, so the update does not reuse
            // cached textures.
            PmxDraw.Manager.TextureManager.Clear();
            PmxDraw.UpdateModel();
        }
        void IPEPMDViewConnector.UpdateModel_Vertex()
        {
            PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Vertex = true });
        }
        void IPEPMDViewConnector.UpdateModel_Bone()
        {
            PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Bone = true });
        }
        void IPEPMDViewConnector.UpdateModel_Weight()
        {
            PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Weight = true });
        }
        void IPEPMDViewConnector.UpdateModel_Body()
        {
            PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Body = true });
        }
        void IPEPMDViewConnector.UpdateModel_Joint()
        {
            PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Joint = true });
        }
        void IPEPMDViewConnector.UpdateModel_Material(int index)
        {
            // A hidden view does not redraw now; RegisterUpdate records the change instead, while
            // SubView and TransView are each refreshed only if they are visible.
            if (this.Visible)
            {
                PmxDraw.PmxModel.UpdateModel(PmxModel.UpdateType.Material, index);
                PmxDraw.UpdateDraw();
            }
            else
            {
                this.RegisterUpdate();
            }
            if (this.SubView.Visible)
            {
                SubView.PmxDraw.PmxModel.UpdateModel(PmxModel.UpdateType.Material, index);
                SubView.PmxDraw.UpdateDraw();
            }
            if (this.TransView.Visible)
            {
                TransView.TransDraw.PmxModel.UpdateModel(PmxModel.UpdateType.Material, index);
                TransView.TransDraw.UpdateDraw();
            }
        }
        /// <summary>
        /// The single-argument overload calls the two-argument one with edge set to true.
        /// </summary>
        void IPEPMDViewConnector.UpdateModelSize(float scale)
        {
            ((IPEPMDViewConnector)this).UpdateModelSize(scale, true);
        }
        void IPEPMDViewConnector.UpdateModelSize(float scale, bool edge)
        {
            // Undo is registered before scaling; the edge flag is passed to ChangeModelSize
            // inverted.
            this.m_undoManager.SetUndo(LegacyUndoType.モデルサイズ, 0);
            CE.ChangeModelSize(PmxDraw.Pmx, scale, !edge);
            PmxDraw.UpdateModel();
            PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Vertex, true);
            PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Body, true);
            PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Joint, true);
        }
        int[] IPEPMDViewConnector.GetVertexIndices()
        {
            // Returns the keys of the vertex index table as an array.
            return PmxDraw.VertexIndexTable.Keys.ToArray();
        }
        void IPEPMDViewConnector.SetVertexIndices(int[] indices)
        {
            PmxDraw.SetMaskingVertexIndex(indices);
        }
        int[] IPEPMDViewConnector.GetSelectedVertexIndices()
        {
            return PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
        }
        void IPEPMDViewConnector.SetSelectedVertexIndices(int[] indices)
        {
            PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, indices, true);
        }
        int[] IPEPMDViewConnector.GetSelectedFaceIndices()
        {
            // Clone returns a copy, so a caller that edits the array leaves the draw's own face
            // indices untouched.
            return (int[])PmxDraw.Option_SelectedFace.FaceIndex.Clone();
        }
        void IPEPMDViewConnector.SetSelectedFaceIndices(int[] indices)
        {
            // The incoming indices pass through CloneArray_ValueType before being stored.
            var ci = PmxLib.CP.CloneArray_ValueType(indices);
            PmxDraw.Option_SelectedFace.SetFaceIndex(ci);
        }
        int[] IPEPMDViewConnector.GetSelectedBoneIndices()
        {
            return PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
        }
        void IPEPMDViewConnector.SetSelectedBoneIndices(int[] indices)
        {
            PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Bone, indices, true);
        }
        int[] IPEPMDViewConnector.GetSelectedBodyIndices()
        {
            return PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Body, true);
        }
        void IPEPMDViewConnector.SetSelectedBodyIndices(int[] indices)
        {
            PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Body, indices, true);
        }
        int[] IPEPMDViewConnector.GetSelectedJointIndices()
        {
            return PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Joint, true);
        }
        void IPEPMDViewConnector.SetSelectedJointIndices(int[] indices)
        {
            PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Joint, indices, true);
        }

        /// <summary>
        /// One entry per body: the array length equals the model's body count at the time of the
        /// call.
        /// </summary>
        bool[] IPEPMDViewConnector.BodyVisible
        {
            get { return GetBodyVisibles(PmxDraw); }
        }
        public static bool[] GetBodyVisibles(PMXDraw pmxDraw)
        {
            bool[] vs = new bool[pmxDraw.Pmx.BodyList.Count];
            for (int i = 0; i < vs.Length; i++)
            {
                vs[i] = pmxDraw.Option_Body.GetBodyVisible(i);
            }
            return vs;
        }
        /// <summary>
        /// Entries are set by index for every element of v; the array length decides how many
        /// bodies are visited.
        /// </summary>
        public static void SetBodyVisibles(PMXDraw pmxDraw, bool[] v)
        {
            for (int i = 0; i < v.Length; i++)
            {
                pmxDraw.Option_Body.SetBodyVisible(i, v[i]);
            }
        }
        /// <summary>
        /// Same layout as the body array, one entry per joint.
        /// </summary>
        public static bool[] GetJointVisibles(PMXDraw pmxDraw)
        {
            bool[] vs = new bool[pmxDraw.Pmx.JointList.Count];
            for (int i = 0; i < vs.Length; i++)
            {
                vs[i] = pmxDraw.Option_Joint.GetJointVisible(i);
            }
            return vs;
        }
        public static void SetJointVisibles(PMXDraw pmxDraw, bool[] v)
        {
            for (int i = 0; i < v.Length; i++)
            {
                pmxDraw.Option_Joint.SetJointVisible(i, v[i]);
            }
        }
        
                /// <summary>
                /// The interface members reuse the static helpers; the setters also refresh the
                /// check states in SelectView.
                /// </summary>
                bool[] IPXBodyJointVisibleChange.GetBodyVisibles()
        {
            return GetBodyVisibles(this.PmxDraw);
        }
        void IPXBodyJointVisibleChange.SetBodyVisibles(bool[] v)
        {
            SetBodyVisibles(PmxDraw, v);
            this.SelectView.UpdateBodyChecked();
        }
        bool[] IPXBodyJointVisibleChange.GetJointVisibles()
        {
            return GetJointVisibles(PmxDraw);
        }
        void IPXBodyJointVisibleChange.SetJointVisibles(bool[] v)
        {
            SetJointVisibles(PmxDraw, v);
            this.SelectView.UpdateJointChecked();
        }
        /// <summary>
        /// Selected body and joint indices are read from and written to PmxDraw's selection.
        /// </summary>
        int IPEPMDViewConnector.SelectedBodyIndex
        {
            get
            {
                return PmxDraw.GetSelectedIndex(PMXDraw.SelectObjectType.Body);
            }
            set
            {
                PmxDraw.SetSelectedIndex(PMXDraw.SelectObjectType.Body, value, true);
            }
        }
        int IPEPMDViewConnector.SelectedJointIndex
        {
            get
            {
                return PmxDraw.GetSelectedIndex(PMXDraw.SelectObjectType.Joint);
            }
            set
            {
                PmxDraw.SetSelectedIndex(PMXDraw.SelectObjectType.Joint, value, true);
            }
        }
        /// <summary>
        /// The getter wraps the rotation origin in a plugin vector; the setter goes through
        /// SetCameraOrigin.
        /// </summary>
        IPEVector3 IPEPMDViewConnector.CameraRotateCenter
        {
            get
            {
                return new PEPlugin.SDX.V3(PmxDraw.PrimaryCC.RotateOrg);
            }
            set
            {
                PmxDraw.SetCameraOrigin(new Vector3(value.X, value.Y, value.Z));
            }
        }
        IPEVector3 IPEPMDViewConnector.CameraTarget
        {
            get
            {
                return new PEPlugin.SDX.V3(PmxDraw.PrimaryCC.Camera.CameraTarget);
            }
            set
            {
                // The new target takes effect only after Update(false) is called on the camera
                // controller.
                PmxDraw.PrimaryCC.Camera.CameraTarget = new Vector3(value.X, value.Y, value.Z);
                PmxDraw.PrimaryCC.Update(false);
            }
        }
        void IPEPMDViewConnector.BootupVmdView(IPEPmd pmd, PEPlugin.Vmd.IPEVmd vmd)
        {
            // A PMD model is converted to PMX before the motion view is opened; a null vmd is
            // passed on as null.
            PmxS pmx = PmxConvert.PmdToPmx((pmd as PEPlugin.Pmd.PEPmd).ToPmd());
            ShowVmdView(pmx, false, (vmd == null) ? null : (vmd as PEPlugin.Vmd.PEVmdClass).ToVmd(), null);
        }
        void IPEPMDViewConnector.BootupVmdView(PEPlugin.Pmx.IPXPmx pmx, PEPlugin.Vmd.IPEVmd vmd)
        {
            // The plugin side model is written back to its base before it is shown.
            var px = pmx as PEPlugin.Pmx.PXPmx;
            px.ConvertToBase(PEPlugin.Pmx.PmxUpdateObject.All);
            // The written-back plugin model is wrapped in a new PmxS for the motion view.
            ShowVmdView(new PmxS(px, false), false, (vmd == null) ? null : (vmd as PEPlugin.Vmd.PEVmdClass).ToVmd(), null);
        }
        void IPEPMDViewConnector.SetVmeEvent(PEPlugin.Vme.IPEVme vme, int begin, int end)
        {
            // The vme is run over the begin to end range and the resulting motion is kept in
            // m_vmeVmd for PlayVmdView.
            m_vmeVmd = (vme.Run(begin, end).ToMotionVmd() as PEPlugin.Vmd.PEVmdClass).ToVmd();
        }
        bool IPEPMDViewConnector.ShowBoneVmdView { get; set; }
        void IPEPMDViewConnector.PlayVmdView()
        {
            // Plays the motion stored by SetVmeEvent with no model argument; if SetVmeEvent has
            // not run, null is passed.
            ShowVmdView(null, false, m_vmeVmd, null);
        }
        /// <summary> SetVmeEvent で作成したモーション </summary>
        Vmd m_vmeVmd;
        #endregion

        #region IPXPmxViewConnector メンバ -------------
        V3 IPXPmxViewConnector.CameraPosition
        {
            // Returns the primary camera's position wrapped as a V3.
            get { return new V3(PmxDraw.PrimaryCC.Camera.CameraPosition); }
        }
        void IPXPmxViewConnector.SetCameraView(V3 target, V3 position, V3 up)
        {
            // All three camera vectors are set first and applied together by the single
            // Update(false) call.
            PmxDraw.PrimaryCC.Camera.CameraTarget = target;
            PmxDraw.PrimaryCC.Camera.CameraPosition = position;
            PmxDraw.PrimaryCC.Camera.CameraUpVector = up;
            PmxDraw.PrimaryCC.Update(false);
        }
        #endregion
    }
}
