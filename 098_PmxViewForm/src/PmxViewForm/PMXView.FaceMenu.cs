/*
 * Handles the editor window's menu commands: it toggles the tool windows, changes the selection,
 * edits the selected triangles, runs undo and redo, and masks vertices. The editing handlers share
 * one pattern. They read the selection from PmxDraw and push an undo entry to m_undoManager before
 * changing pmx. They then call a PmxEditor helper, rebuild with UpdateModel, raise the matching
 * SetUpdateTypeFlag flags, restore the selection and redraw. Selected face indices are positions
 * in the flat FaceList, with three consecutive positions per triangle. Every handler wraps its
 * body in try/catch, so a thrown exception silently ends the command.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PmxLib;

namespace PmxViewForm
{
    internal partial class PMXView : Form
        , PEPlugin.View.IPXPmxViewConnector
        , PEPlugin.View.IPEPMDViewConnector
        , PEPlugin.View.IPESizableWindowConnector
        , PEPlugin.View.IPEBaseWindowConnector
        , PEPlugin.View.IPXBodyJointVisibleChange
    {
        /// <summary>
        /// Pairs each camera control with the picture control of the same number, so camera icons 1
        /// to 4 are shown exactly when their picture is shown.
        /// </summary>
        private void UpdateCameraIconState()
        {
            this.cmCtrl1.Visible = this.pict1.Visible;
            this.cmCtrl2.Visible = this.pict2.Visible;
            this.cmCtrl3.Visible = this.pict3.Visible;
            this.cmCtrl4.Visible = this.pict4.Visible;
        }

        private void Event_MaterialChanged(object sender, EventArgs e)
        {
            // Re-raises the event with this form as sender and empty arguments; the null check
            // skips the call when nothing has subscribed.
            if (MaterialChanged != null)
                MaterialChanged(this, EventArgs.Empty);
        }

        #region メニュー操作イベント

        #region 表示

        private void MenuItem_Update_Click(object sender, EventArgs e)
        {
            try
            {
                // The texture cache is cleared and texture paths reloaded before the main and sub
                // views rebuild their models, so the rebuilds run against the fresh texture state;
                // the transformed view is refreshed last. An exception in any step stops the
                // remaining steps.
                PmxDraw.Manager.TextureManager.Clear();
                PmxEditor.UVTexLoader.ReloadPath();
                PmxDraw.UpdateModel();
                SubView.PmxDraw.UpdateModel();
                this.TransView.UpdateTransformedModel();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// レンダリングサイズ表示
        /// </summary>
        private void MenuItem_Config_Click(object sender, EventArgs e)
        {
            try
            {
                // Each toggle handler flips the current visibility, so a second click on the same
                // menu item hides the window again.
                this.SettingView.Visible = !this.SettingView.Visible;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// オブジェクト選択
        /// </summary>
        private void MenuItem_ObjectSelect_Click(object sender, EventArgs e)
        {
            try
            {
                ObjectSelect.Visible = !ObjectSelect.Visible;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 一括編集ツール
        /// </summary>
        private void MenuItem_VertexShow_Click(object sender, EventArgs e)
        {
            try
            {
                SelectView.Visible = !SelectView.Visible;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// オブジェクト編集
        /// </summary>
        private void MenuItem_ObjectEdit_Click(object sender, EventArgs e)
        {
            try
            {
                // The snapshot frame is switched off before the visibility toggle, so the frame
                // mode is set even when this click hides the window; the snapshot variant below
                // does the same with true.
                this.EditView.ShowSnapshotFrame(false);
                this.EditView.Visible = !this.EditView.Visible;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// オブジェクト編集(スナップショット化付き)
        /// </summary>
        private void MenuItem_ObjectEdit_Snapshot_Click(object sender, EventArgs e)
        {
            try
            {
                this.EditView.ShowSnapshotFrame(true);
                this.EditView.Visible = !this.EditView.Visible;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 拡張編集
        /// </summary>
        private void MenuItem_ExtensionEdit_Click(object sender, EventArgs e)
        {
            try
            {
                this.EditExtensionView.Visible = !this.EditExtensionView.Visible;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// サブウィンドゥ
        /// </summary>
        private void MenuItem_SubView_Click(object sender, EventArgs e)
        {
            try
            {
                SubView.Visible = !SubView.Visible;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// 変形結果
        /// </summary>
        private void MenuItem_TransformView_Click(object sender, EventArgs e)
        {
            try
            {
                TransView.Visible = !TransView.Visible;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 頂点ガイド
        /// </summary>
        private void MenuItem_VertexGuide_Click(object sender, EventArgs e)
        {
            try
            {
                GuideView.Visible = !GuideView.Visible;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// ウエイトマッピング
        /// </summary>
        private void MenuItem_WeightMapping_Click(object sender, EventArgs e)
        {
            try
            {
                MappingView.Visible = !MappingView.Visible;
                // ExpandFrame is set only when the toggle leaves the view visible; hiding it keeps
                // whatever frame mode it had. The linked-transform variant below sets true instead
                // of false.
                if (MappingView.Visible == true)
                {
                    MappingView.ExpandFrame = false;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// ウエイトマッピング(変形と連動編集)
        /// </summary>
        private void MenuItem_WeightMapping_TransSync_Click(object sender, EventArgs e)
        {
            try
            {
                MappingView.Visible = !MappingView.Visible;
                if (MappingView.Visible == true)
                {
                    MappingView.ExpandFrame = true;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// プリミティブ追加
        /// </summary>
        private void MenuItem_PrimitiveView_Click(object sender, EventArgs e)
        {
            try
            {
                PrimitiveView.Visible = !PrimitiveView.Visible;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 補助ボーン編集
        /// </summary>
        private void MenuItem_EditAnchor_Click(object sender, EventArgs e)
        {
            try
            {
                SkeletonView.Visible = !SkeletonView.Visible;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// モーフ編集
        /// </summary>
        private void MenuItem_MorphEdit_Click(object sender, EventArgs e)
        {
            try
            {
                // While the morph edit view is shown and the editor is in morph edit mode, the
                // click does nothing, so this menu item cannot hide the view in that mode.
                if (MorphEditView.Visible &&
                    ExEditState == ExEditMode.MorphEdit) return;

                this.MorphEditView.Visible = !this.MorphEditView.Visible;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// UVスキンを作成
        /// </summary>
        private void MenuItem_UVSkinCreate_Click(object sender, EventArgs e)
        {
            try
            {
                UVSkinView.Visible = !UVSkinView.Visible;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// テクスチャ結合
        /// </summary>
        private void MenuItem_UVSkin_JoinTex_Click(object sender, EventArgs e)
        {
            try
            {
                // Initialize must run before ShowDialog; the using block disposes the modal form
                // once the dialog returns.
                using (var frm = new UVSkinTexForm())
                {
                    frm.Initialize(this);
                    frm.ShowDialog(this);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 従ボーン自動追従
        /// </summary>
        private void MenuItem_FollowChild_Click(object sender, EventArgs e)
        {
            try
            {
                // The menu check mark is copied from the state after the flip, so it stays in step
                // with m_followCtrl even when the flag was changed elsewhere.
                this.m_followCtrl.Enable = !this.m_followCtrl.Enable;
                this.MenuItem_FollowChild.Checked = this.m_followCtrl.Enable;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// ボーン回転角制限
        /// </summary>
        private void MenuItem_LimitChild_Click(object sender, EventArgs e)
        {
            try
            {
                // Same pattern as above for the InnerAdjust flag and its own menu item.
                this.m_followCtrl.InnerAdjust = !this.m_followCtrl.InnerAdjust;
                this.MenuItem_LimitChild.Checked = this.m_followCtrl.InnerAdjust;
            }
            catch (Exception) { }
        }

        #endregion

        #region 処理

        /// <summary>
        /// 表示状態通知
        /// </summary>
        private void PMXView_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                // Only hiding is propagated: when this form is hidden, the listed tool windows are
                // hidden with it. When it becomes visible again, they stay hidden until reopened
                // from the menu.
                if (this.Visible == false)
                {
                    // vis is always false inside this branch, so every assignment below hides a
                    // window.
                    bool vis = this.Visible;
                    this.SettingView.Visible = vis;
                    this.ObjectSelect.Visible = vis;
                    this.SelectView.Visible = vis;
                    this.EditView.Visible = vis;
                    this.EditExtensionView.Visible = vis;
                    this.SubView.Visible = vis;
                    this.MappingView.Visible = vis;
                    this.GuideView.Visible = vis;
                    this.PrimitiveView.Visible = vis;
                    this.UVSkinView.Visible = vis;
                    this.MorphEditView.Visible = vis;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 面選択を全選択
        /// </summary>
        private void MenuItem_SelectAllObject_Click(object sender, EventArgs e)
        {
            try
            {
                this.PmxDraw.SelectAllObject(true);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 非選択反転
        /// </summary>
        private void MenuItem_SelectReverse_Click(object sender, EventArgs e)
        {
            try
            {
                // The current selection is snapshotted before SelectAllObject(false) changes it.
                // After that call, the objects now selected minus the snapshotted ones are
                // applied. When nothing was selected before, the state left by
                // SelectAllObject(false) is kept as is.
                var prevSelectBuffer = SelectedObjectBuffer.CreateSelected(this.PmxDraw);

                this.PmxDraw.SelectAllObject(false);

                if (!prevSelectBuffer.IsEmpty)
                {
                    var newBuffer = SelectedObjectBuffer.CreateSelected(this.PmxDraw);
                    newBuffer.Except(prevSelectBuffer);
                    newBuffer.SelectObject(this.PmxDraw);
                }

                // The edit handle is hidden whenever handle editing is enabled, so it does not
                // stay at the position of the old selection, and then the view is redrawn.
                if (this.PmxDraw.EnableHandleEdit) this.PmxDraw.ShowHandle(false);
                this.PmxDraw.UpdateDraw();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 選択面に含まれる頂点を抽出
        /// </summary>
        private void MenuItem_SelectFace_Click(object sender, EventArgs e)
        {
            try
            {
                this.PmxDraw.SelectFace_SelectVertex();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 表裏反転
        /// </summary>
        private void MenuItem_SelectFace_Reverse_Click(object sender, EventArgs e)
        {
            try
            {
                // facelist holds FaceList positions, three per selected triangle; an empty
                // selection returns before any undo entry is made.
                var facelist = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
                if (facelist.Length == 0)
                {
                    return;
                }
                // mark records FaceList positions that have already been flipped, so a triangle
                // whose positions appear several times in the selection is flipped only once.
                var mark = new Dictionary<int, int>();

                // The face list is recorded before the loop changes any face in place.
                m_undoManager.SetUndo(PmxEditor.LegacyUndoType.FaceList, -1);

                for (int i = 0; i < facelist.Length; i++)
                {
                    // Rounds a position down to the first corner of its triangle. For example,
                    // position 7 gives 7 / 3 * 3 = 6, so the triangle occupies positions 6, 7 and
                    // 8.
                    var fi = facelist[i] / 3 * 3;
                    if (mark.ContainsKey(fi) || mark.ContainsKey(fi + 1) || mark.ContainsKey(fi + 2)) continue;

                    // Swapping the second and third corners reverses the winding order. For
                    // example, (a, b, c) becomes (a, c, b), which turns the face to its other
                    // side.
                    var t = PmxDraw.Pmx.FaceList[fi + 1];
                    PmxDraw.Pmx.FaceList[fi + 1] = PmxDraw.Pmx.FaceList[fi + 2];
                    PmxDraw.Pmx.FaceList[fi + 2] = t;

                    if (mark.ContainsKey(fi) == false) mark.Add(fi, 0);
                    if (mark.ContainsKey(fi + 1) == false) mark.Add(fi + 1, 0);
                    if (mark.ContainsKey(fi + 2) == false) mark.Add(fi + 2, 0);
                }

                // The vertex selection is read before UpdateModel and reapplied afterwards
                // together with the face positions, so the user's selection survives the rebuild.
                // FaceList keeps its length here, so the same positions still name the same
                // triangles.
                var vertices = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);

                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Face, true);

                PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, vertices, true);
                PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Face, facelist, true);

                PmxDraw.UpdateDraw();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 対角反転
        /// </summary>
        private void MenuItem_SelectFace_SwapDiag_Click(object sender, EventArgs e)
        {
            try
            {
                var facelist = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
                if (facelist.Length == 0)
                {
                    return;
                }
                var pmx = PmxDraw.Pmx;
                // Exactly six positions, that is two triangles, are required. Entries 0–2 are
                // treated as the first triangle and entries 3–5 as the second.
                if (facelist.Length != 2 * 3)
                {
                    MessageBox.Show("2つの隣接面を選択して下さい.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                var mark = new Dictionary<int, int>(3);
                var verticiesList = new int[2 * 3];
                for (int i = 0; i < 2 * 3; i++)
                {
                    // Each selected position is turned into the vertex index stored there. An
                    // out-of-range position aborts with a message before anything is changed.
                    if (PmxLib.CP.InRange(pmx.FaceList, facelist[i]))
                    {
                        verticiesList[i] = pmx.FaceList[facelist[i]];
                    }
                    else
                    {
                        verticiesList[i] = -1;

                        MessageBox.Show("面データが不正です.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }

                var leftIndex1 = new List<int>(2);
                var leftIndex2 = new List<int>(2);
                bool isErr = false;
                // mark maps each vertex of the first triangle to its corner number 0–2; a vertex
                // repeated within that triangle counts as an error.
                for (int i = 0; i < 3; i++)
                {
                    if (mark.ContainsKey(verticiesList[i]) == false)
                    {
                        mark.Add(verticiesList[i], i);
                    }
                    else
                    {
                        isErr = true;
                        break;
                    }
                }
                int sumCommon = 0;
                // Finds the vertices of the second triangle that also appear in the first.
                // leftIndex1 collects their corner numbers in the first triangle and leftIndex2
                // their slots 3–5. Adjacent triangles must share exactly two vertices.
                for (int i = 3; i < 2 * 3; i++)
                {
                    if (mark.ContainsKey(verticiesList[i]))
                    {
                        sumCommon++;

                        leftIndex1.Add(mark[verticiesList[i]]);
                        leftIndex2.Add(i);
                    }
                }
                if (sumCommon != 2) isErr = true;
                if (isErr)
                {
                    MessageBox.Show("選択面が隣接していません.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Appends the one unshared corner of each triangle, so that leftIndex1[2] and
                // leftIndex2[2] are the two vertices opposite the shared edge.
                for (int i = 0; i < 3; i++)
                {
                    if (!leftIndex1.Contains(i))
                    {
                        leftIndex1.Add(i);
                        break;
                    }
                }
                for (int i = 3; i < 2 * 3; i++)
                {
                    if (!leftIndex2.Contains(i))
                    {
                        leftIndex2.Add(i);
                        break;
                    }
                }

                // sumCommon is 2 here, so mapping has four slots. Example: the first triangle is
                // (A,B,C) and the second is (C,B,D). The shared vertices are B at corner 1 and C
                // at corner 2; the unshared ones are A at corner 0 and D at slot 5. This gives
                // mapping = [0,1,5,2].
                var mapping = new int[sumCommon + 2];
                mapping[0] = leftIndex1[sumCommon];
                mapping[1] = (mapping[0] + 1) % 3;
                mapping[2] = leftIndex2[sumCommon];
                mapping[3] = (mapping[1] + 1) % 3;

                // One undo entry per FaceList position about to be overwritten; all six are pushed
                // as a single step before any write.
                var ul = new List<PmxEditor.LegacyUndoBuffer>(6);
                for (int i = 0; i < 2 * 3; i++) ul.Add(m_undoManager.ConvertUndoBuffer(PmxEditor.LegacyUndoType.Face, facelist[i]));
                m_undoManager.SetUndo(ul.ToArray());

                // With the example mapping the first face becomes (A,B,D) and the second (D,C,A),
                // so the shared diagonal moves from B–C to A–D.
                pmx.FaceList[facelist[0]] = verticiesList[mapping[0]];
                pmx.FaceList[facelist[1]] = verticiesList[mapping[1]];
                pmx.FaceList[facelist[2]] = verticiesList[mapping[2]];

                pmx.FaceList[facelist[3]] = verticiesList[mapping[2]];
                pmx.FaceList[facelist[4]] = verticiesList[mapping[3]];
                pmx.FaceList[facelist[5]] = verticiesList[mapping[0]];

                var vertices = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);

                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Face, true);

                PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, vertices, true);
                PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Face, facelist, true);

                PmxDraw.UpdateDraw();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 選択面を削除
        /// </summary>
        private void MenuItem_SelectFace_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                var facelist = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
                if (facelist.Length == 0)
                {
                    return;
                }
                // Deletion asks for confirmation first; declining leaves the model and undo
                // history untouched.
                if (MessageBox.Show("選択面を削除してもよろしいですか？(頂点は残ります)", "確認",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                // The vertex list, material and morph list are recorded as one grouped undo step
                // before RemoveFaces changes the model.
                m_undoManager.SetUndo(m_undoManager.CreateGroupBuffer(
                    m_undoManager.ConvertUndoBuffer(PmxEditor.LegacyUndoType.VertexList, -1),
                    m_undoManager.ConvertUndoBuffer(PmxEditor.LegacyUndoType.Matetial, 0),
                    m_undoManager.ConvertUndoBuffer(PmxEditor.LegacyUndoType.MorphList, -1)));

                PmxEditor.CE.RemoveFaces(PmxDraw.Pmx, facelist);

                var vertices = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);

                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Face, true);

                PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, vertices, true);
                // The face selection is reset with index -1 instead of reapplying facelist,
                // because the old positions are not reused after removal; the vertex selection is
                // still restored.
                PmxDraw.SetSelectedIndex(PMXDraw.SelectObjectType.Face, -1, true);

                PmxDraw.UpdateDraw();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 不正面を削除
        /// </summary>
        private void MenuItem_SelectFace_DeleteNG_Click(object sender, EventArgs e)
        {
            try
            {
                var facelist = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
                if (facelist.Length == 0)
                {
                    return;
                }
                if (MessageBox.Show("不正面を削除しますか？", "確認",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                // The grouped undo buffer is built before the search but pushed only after bad
                // faces are found, so a search that finds nothing adds no undo step.
                var undo = m_undoManager.CreateGroupBuffer(
                    m_undoManager.ConvertUndoBuffer(PmxEditor.LegacyUndoType.VertexList, -1),
                    m_undoManager.ConvertUndoBuffer(PmxEditor.LegacyUndoType.Matetial, 0),
                    m_undoManager.ConvertUndoBuffer(PmxEditor.LegacyUndoType.MorphList, -1));

                var badlist = PmxEditor.CE.GetBadFaceIndices(PmxDraw.Pmx, facelist);
                if (badlist.Length == 0)
                {
                    MessageBox.Show("不正面は見付かりませんでした.", "結果", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                m_undoManager.SetUndo(undo);

                PmxEditor.CE.RemoveFaces(PmxDraw.Pmx, badlist);

                var vertices = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);

                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Face, true);

                PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, vertices, true);
                PmxDraw.SetSelectedIndex(PMXDraw.SelectObjectType.Face, -1, true);

                PmxDraw.UpdateDraw();
                // The report counts faces, not positions: for example, 9 removed positions give 9
                // / 3 = 3 faces.
                MessageBox.Show((badlist.Length / 3) + " 件の面を削除しました.", "結果", MessageBoxButtons.OK);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 重複面を削除
        /// </summary>
        private void MenuItem_SelectFace_DeleteSame_Click(object sender, EventArgs e)
        {
            try
            {
                var facelist = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
                if (facelist.Length == 0)
                {
                    return;
                }
                if (MessageBox.Show("重複面を削除しますか？", "確認",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                var undo = m_undoManager.CreateGroupBuffer(
                    m_undoManager.ConvertUndoBuffer(PmxEditor.LegacyUndoType.VertexList, -1),
                    m_undoManager.ConvertUndoBuffer(PmxEditor.LegacyUndoType.Matetial, 0),
                    m_undoManager.ConvertUndoBuffer(PmxEditor.LegacyUndoType.MorphList, -1));

                // The face list is normalized before duplicates are searched, while the undo
                // buffer built above already holds the state from before normalization. The buffer
                // is pushed only when duplicates are found.
                PmxEditor.CE.NormalizeFaceList(PmxDraw.Pmx);

                var duplist = PmxEditor.CE.GetDuplicateFaceIndices(PmxDraw.Pmx, facelist);
                if (duplist.Length == 0)
                {
                    MessageBox.Show("重複面は見付かりませんでした.", "結果", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                m_undoManager.SetUndo(undo);

                PmxEditor.CE.RemoveFaces(PmxDraw.Pmx, duplist);

                var vertices = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);

                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Face, true);

                PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, vertices, true);
                PmxDraw.SetSelectedIndex(PMXDraw.SelectObjectType.Face, -1, true);

                PmxDraw.UpdateDraw();
                MessageBox.Show((duplist.Length / 3) + " 件の面を削除しました.", "結果", MessageBoxButtons.OK);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 重複面を削除(材質単位)
        /// </summary>
        private void MenuItem_SelectFace_DeleteSame_Material_Click(object sender, EventArgs e)
        {
            try
            {
                var facelist = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
                if (facelist.Length == 0)
                {
                    return;
                }
                if (MessageBox.Show("材質単位で重複面を削除しますか？", "確認",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                var undo = m_undoManager.CreateGroupBuffer(
                    m_undoManager.ConvertUndoBuffer(PmxEditor.LegacyUndoType.VertexList, -1),
                    m_undoManager.ConvertUndoBuffer(PmxEditor.LegacyUndoType.Matetial, 0),
                    m_undoManager.ConvertUndoBuffer(PmxEditor.LegacyUndoType.MorphList, -1));

                PmxEditor.CE.NormalizeFaceList(PmxDraw.Pmx);

                // Same flow as the handler above, but uses the CE search that takes the material
                // into account.
                var duplist = PmxEditor.CE.GetDuplicateFaceIndices_SameMaterial(PmxDraw.Pmx, facelist);
                if (duplist.Length == 0)
                {
                    MessageBox.Show("重複面は見付かりませんでした.", "結果", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                m_undoManager.SetUndo(undo);

                PmxEditor.CE.RemoveFaces(PmxDraw.Pmx, duplist);

                var vertices = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);

                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Face, true);

                PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, vertices, true);
                PmxDraw.SetSelectedIndex(PMXDraw.SelectObjectType.Face, -1, true);

                PmxDraw.UpdateDraw();
                MessageBox.Show((duplist.Length / 3) + " 件の面を削除しました.", "結果", MessageBoxButtons.OK);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 選択面を新規材質へ取り出し(面属性のみ)
        /// </summary>
        private void MenuItem_SelectFace_Truncate_Click(object sender, EventArgs e)
        {
            try
            {
                var facelist = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
                if (facelist.Length == 0)
                {
                    return;
                }
                if (MessageBox.Show("選択面を新規材質へ取り出しますか？", "確認",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                m_undoManager.SetUndo(m_undoManager.CreateGroupBuffer(
                    m_undoManager.ConvertUndoBuffer(PmxEditor.LegacyUndoType.VertexList, -1),
                    m_undoManager.ConvertUndoBuffer(PmxEditor.LegacyUndoType.Matetial, 0),
                    m_undoManager.ConvertUndoBuffer(PmxEditor.LegacyUndoType.MorphList, -1)));

                // A new material name is generated from the existing list, and TruncateFaces then
                // moves the selected faces under that name. Only update flags are raised here; no
                // explicit redraw follows.
                string name = PmxEditor.CE.GetNewMaterialName(PmxDraw.Pmx.MaterialList);
                PmxEditor.CE.TruncateFaces(PmxDraw.Pmx, facelist, name);                

                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Face, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Matetial, true);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 選択面を新規材質へ取り出し(頂点を分離)
        /// </summary>
        private void MenuItem_SelectFace_Truncate_SeparateVertex_Click(object sender, EventArgs e)
        {
            try
            {
                // Fewer than three selected face positions, that is less than one triangle, ends
                // the command before any prompt.
                if (PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Face) < 3)
                {
                    return;
                }
                if (MessageBox.Show("選択面(及び頂点)を新規材質へ取り出しますか？", "確認",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                // A Clone-type undo entry is recorded, because this command changes vertices,
                // faces, materials and morphs together.
                m_undoManager.SetUndo(PmxEditor.LegacyUndoType.Clone, -1);

                var facelist = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);

                string name = PmxEditor.CE.GetNewMaterialName(PmxDraw.Pmx.MaterialList);
                PmxEditor.CE.TruncateFaces(PmxDraw.Pmx, facelist, name);

                // The extracted faces are looked up through the last material, MaterialList.Count
                // - 1, which this code treats as the one TruncateFaces just added. Their shared
                // vertices are then separated so they no longer belong to other materials.
                var indexlist = PmxEditor.CE.GetFaceIndex_Material(
                        PmxDraw.Pmx.MaterialList, PmxDraw.Pmx.MaterialList.Count - 1);

                PmxEditor.CE.SeparateShareVertex(PmxDraw.Pmx, indexlist.ToArray(), true);

                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Vertex, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Face, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Matetial, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Morph, true);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 選択面に含まれる頂点を抽出
        /// </summary>
        private void MenuItem_SelectFace_SelectVertex_Click(object sender, EventArgs e)
        {
            try
            {
                var facelist = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
                // Converts the selected face positions into the vertex indices they reference.
                // There is no empty check, so an empty face selection passes an empty list.
                var indexes = PmxEditor.CE.GetVertexIndex_Face(
                    PmxDraw.Pmx.FaceList, new List<int>(facelist));

                PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, indexes.ToArray(), true);

                PmxDraw.UpdateDraw();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 選択面に含まれる頂点を削除
        /// </summary>
        private void MenuItem_SelectFace_Exclude_Click(object sender, EventArgs e)
        {
            try
            {
                var facelist = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
                if (facelist.Length == 0)
                {
                    return;
                }

                // The vertex indices are taken before Exclude changes the model. They are used
                // afterwards to reselect the vertices and to find the faces that now use them.
                var indexes = PmxEditor.CE.GetVertexIndex_Face(
                    PmxDraw.Pmx.FaceList, new List<int>(facelist)).ToArray();

                // Material, vertex-face and morph state are grouped into one undo step before the
                // exclusion.
                m_undoManager.SetUndo(m_undoManager.CreateGroupBuffer(
                    m_undoManager.ConvertUndoBuffer(PmxEditor.LegacyUndoType.Material, 0),
                    m_undoManager.ConvertUndoBuffer(PmxEditor.LegacyUndoType.VertexFace, 0),
                    m_undoManager.ConvertUndoBuffer(PmxEditor.LegacyUndoType.Morph, 0)));

                PmxEditor.PmxExclude.Exclude(this.PmxDraw.Pmx, facelist);

                this.PmxDraw.UpdateModel();
                this.PmxDraw.UpdateDraw();

                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Vertex, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Face, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Matetial, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Morph, true);

                // Each selection is restored only while that selection mode is enabled; faces are
                // found again from the vertices because the old positions may no longer match.
                if (PmxDraw.EnableSelect_Vertex)
                    PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, indexes, true);

                if (PmxDraw.EnableSelect_Face)
                {
                    var facelist2 = PmxEditor.CE.GetFaceIndex_Vertex(this.PmxDraw.Pmx, indexes);
                    PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Face, facelist2, true);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 面法線を値コピー
        /// </summary>
        private void MenuItem_SelectFace_Normal_Copy_Click(object sender, EventArgs e)
        {
            try
            {
                // The guard checks the vertex selection, while the normal itself is computed from
                // the selected faces below.
                if (PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true).Length == 0) return;

                SlimDX.Vector3 normal = SlimDX.Vector3.Zero;
                var pmx = PmxDraw.Pmx;

                var facelist = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
                var flist = pmx.FaceList;
                var vxlist = pmx.VertexList;

                int count = 0;
                // Steps through the selection three positions at a time and adds up each
                // triangle's normal from its three corner positions.
                for (int i = 0; i < facelist.Length; i += 3)
                {
                    normal += PmxLib.CMath.GetFaceNormal(
                        ref vxlist[flist[facelist[i]]].Position,
                        ref vxlist[flist[facelist[i + 1]]].Position,
                        ref vxlist[flist[facelist[i + 2]]].Position);

                    count++;
                }
                // The average only scales the summed vector, and Normalize then fixes its length.
                // Example: normals (0,0,1) and (0,1,0) sum to (0,1,1), give (0,0.5,0.5) after
                // dividing, and (0,0.707,0.707) once normalized.
                if (count > 1)
                {
                    normal /= count;
                }
                normal.Normalize();

                // The resulting unit vector is placed in the value-copy buffer for later pasting.
                PmxEditor.PmxVectorCopy.Copy(new PmxEditor.PmxValueData(normal));
            }
            catch (Exception) { }
        }


        /// <summary>
        /// 隣接面に拡張
        /// </summary>
        private void MenuItem_SelectFace_ExpandSharedFaces_Click(object sender, EventArgs e)
        {
            try
            {
                // When face selection is off, faces are first derived from the selected vertices
                // so there is something to expand from.
                if (!PmxDraw.EnableSelect_Face)
                {
                    if (PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true).Length != 0)
                    {
                        PmxDraw.SelectFace_SelectVertex();
                    }
                }

                var faceList = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
                if (faceList.Length == 0)
                {
                    return;
                }

                // GetSharedFaces returns the cluster of faces linked to the selection. Only faces
                // that IsEnableFace accepts are kept, so the new selection holds only enabled
                // faces.
                var clusterList = PmxEditor.PmxFaceCluster.GetSharedFaces(this.PmxDraw.Pmx, faceList);
                var newList = new List<int>(clusterList.Length);
                for (int i = 0; i < clusterList.Length; i++) if (PmxDraw.IsEnableFace(PmxDraw.Pmx, clusterList[i])) newList.Add(clusterList[i]);
                PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Face, newList.ToArray(), true);

                // With vertex selection enabled, the vertex selection is rebuilt from the expanded
                // face selection so both stay consistent.
                if (PmxDraw.EnableSelect_Vertex)
                {
                    var facelist = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
                    var indexlist = PmxEditor.CE.GetVertexIndex_Face(
                        PmxDraw.Pmx.FaceList, new List<int>(facelist));
                    PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, indexlist.ToArray(), true);
                }

                PmxDraw.UpdateDraw();
            }
            catch (Exception) { }
        }


        /// <summary>
        /// 元に戻す
        /// </summary>
        private void MenuItem_Undo_Click(object sender, EventArgs e)
        {
            try
            {
                // The null check lets the menu items run before an undo manager exists.
                if (m_undoManager != null) m_undoManager.Undo();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// やり直し
        /// </summary>
        private void MenuItem_Redo_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_undoManager != null) m_undoManager.Redo();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 非表示状態を全て表示状態に変更モード切替
        /// </summary>
        private void MenuItem_ShowAllVertex_Click(object sender, EventArgs e)
        {
            try
            {
                // This command is handed to the bulk edit window, which updates its vertex and
                // material state.
                this.SelectView.VertexMaterial_UpdateState();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 選択頂点を可視化
        /// </summary>
        private void MenuItem_CollectVertex_Click(object sender, EventArgs e)
        {
            try
            {
                var vertices = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                // An empty vertex selection leaves the current mask unchanged.
                if (vertices.Length == 0) return;

                PmxDraw.SetMaskingVertexIndex(vertices);
                PmxDraw.UpdateDraw();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 選択頂点を非表示にする
        /// </summary>
        private void MenuItem_UnvisibleVertex_Click(object sender, EventArgs e)
        {
            try
            {
                var vertices = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (vertices.Length == 0) return;

                // Redraws only when ExtractMaskingVertex returns true, so a call that reports no
                // change causes no repaint.
                if (PmxDraw.ExtractMaskingVertex(vertices, true)) PmxDraw.UpdateDraw();
            }
            catch (Exception) { }
        }

        #endregion

        #endregion
    }
}
