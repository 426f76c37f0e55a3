/*
 * Implements the right-click menu actions of the PMX view window that move, merge, split or
 * otherwise edit the selected vertices, bones, rigid bodies, joints, weight anchors and faces,
 * plus a few split-view toggles. Most position edits share one pattern: read the selection from
 * PmxDraw, record an undo buffer through m_undoManager before writing, change the model lists in
 * place, then set update flags in a PMXDraw.UpdatedEventArgs and call UpdateModel_Group followed
 * by UpdateDraw. The structural vertex and bone edits instead push an UnableRedo undo entry, hand
 * the selected indices to the CE methods, and refresh with UpdateModel plus update-type flags.
 * Each click handler wraps its work in a try with an empty catch, so any exception ends the action
 * silently with no message.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using PEPlugin.View;
using PmxLib;
using SlimDX;

using PmxEditor;

namespace PmxViewForm
{
    internal partial class PMXView : Form, IPXPmxViewConnector, IPEPMDViewConnector, IPESizableWindowConnector, IPEBaseWindowConnector, IPXBodyJointVisibleChange
    {
        #region [Menu Event Function]

        #region [Object Pos]
        /// <summary>
        /// ガイド位置を選択オブジェクトへ反映
        /// </summary>
        /// <param name="src">使用値 0:選択オブジェクト, 1:ガイド</param>
        /// <param name="x">X反映フラグ</param>
        /// <param name="y">Y反映フラグ</param>
        /// <param name="z">Z反映フラグ</param>
        private void SetGuidPos(int src, bool x, bool y, bool z)
        {
            // Starts the undo chain from a None-type buffer; each enabled object category below
            // wraps the current chain and its own buffer into a new group, so one SetUndo at the
            // end covers every category this call edits.
            LegacyUndoBuffer ub = m_undoManager.ConvertUndoBuffer(LegacyUndoType.None, 0, true);
            bool undoDone = false;

            // Collects which object categories were edited, so that UpdateModel_Group refreshes
            // only those.
            PMXDraw.UpdatedEventArgs ua = new PMXDraw.UpdatedEventArgs();

            int[] idxa = null;
            int[] idxb = null;

            // The target position shared by all categories; with src 1 it is the guide position
            // for every section, with src 0 each category section overwrites it with the position
            // of its own first guide-selected object.
            Vector3 v = Vector3.Zero;

            // Any src value other than 0 or 1 leaves every resolve flag false and skips the anchor
            // section, so nothing changes beyond the closing refresh calls.
            if (src == 1)
                v = this.GuideView.GetGuidePosition();

            bool resolve;

            #region [Set Vertex]
            if (PmxDraw.EnableSelect_Vertex)
            {
                resolve = false;
                // With src 0 the source is the first index of this category in
                // GuideView.SelectedObject, and the copy only happens when that list is non-empty
                // and PmxDraw also has at least one vertex selected.
                if (src == 0)
                {
                    idxb = this.GuideView.SelectedObject.Vertex;
                    if (idxb.Length > 0 && PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Vertex) > 0)
                    {
                        // Example: if guide-selected vertex 7 sits at (1, 2, 3) and only x is set,
                        // every selected vertex gets X = 1 while its Y and Z stay as they were.
                        v = ((Pmx)PmxDraw.Pmx).VertexList[idxb[0]].Position;
                        resolve = true;
                    }
                }
                else if (src == 1)
                    resolve = true;

                if (resolve)
                {
                    idxa = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);

                    // The vertex buffer is built from the selected indices before the loop writes
                    // to them, so the recorded state is the one before this edit.
                    ub = m_undoManager.CreateGroupBuffer(new LegacyUndoBuffer[] { ub, m_undoManager.CreateVertexsBuffer(idxa, false) });
                    undoDone = true;
                    // Each axis is written separately so that unchecked axes keep the object's own
                    // coordinate.
                    for (int i = 0; i < idxa.Length; i++)
                    {
                        if (x)
                            ((Pmx)PmxDraw.Pmx).VertexList[idxa[i]].Position.X = v.X;
                        if (y)
                            ((Pmx)PmxDraw.Pmx).VertexList[idxa[i]].Position.Y = v.Y;
                        if (z)
                            ((Pmx)PmxDraw.Pmx).VertexList[idxa[i]].Position.Z = v.Z;
                    }

                    ua.Vertex = true;
                }
            }
            #endregion

            #region [Set Bone]
            if (PmxDraw.EnableSelect_Bone)
            {
                resolve = false;
                if (src == 0)
                {
                    // Same source rule as for vertices, using the first guide-selected bone; this
                    // replaces any position the vertex section put into v.
                    idxb = this.GuideView.SelectedObject.Bone;
                    if (idxb.Length > 0 && PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Bone) > 0)
                    {
                        v = ((Pmx)PmxDraw.Pmx).BoneList[idxb[0]].Position;
                        resolve = true;
                    }
                }
                else if (src == 1)
                    resolve = true;

                if (resolve)
                {
                    idxa = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);

                    // Bones use a ChangeBoneState buffer rather than a per-index buffer; it is
                    // grouped with the chain before any bone position is written.
                    ub = m_undoManager.CreateGroupBuffer(new LegacyUndoBuffer[] { ub, m_undoManager.ConvertUndoBuffer(LegacyUndoType.ChangeBoneState, 0, true) });
                    undoDone = true;
                    for (int i = 0; i < idxa.Length; i++)
                    {
                        if (x)
                            ((Pmx)PmxDraw.Pmx).BoneList[idxa[i]].Position.X = v.X;
                        if (y)
                            ((Pmx)PmxDraw.Pmx).BoneList[idxa[i]].Position.Y = v.Y;
                        if (z)
                            ((Pmx)PmxDraw.Pmx).BoneList[idxa[i]].Position.Z = v.Z;
                    }

                    ua.Bone = true;
                }
            }
            #endregion

            #region [Set Rigidbody]
            if (PmxDraw.EnableSelect_Body)
            {
                resolve = false;
                if (src == 0)
                {
                    // Same source rule, using the first guide-selected rigid body.
                    idxb = this.GuideView.SelectedObject.Body;
                    if (idxb.Length > 0 && PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Body) > 0)
                    {
                        v = ((Pmx)PmxDraw.Pmx).BodyList[idxb[0]].Position;
                        resolve = true;
                    }
                }
                else if (src == 1)
                    resolve = true;

                if (resolve)
                {
                    idxa = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Body, true);

                    // Rigid bodies are recorded with a ChangeBodyState buffer taken before the
                    // loop below writes.
                    ub = m_undoManager.CreateGroupBuffer(new LegacyUndoBuffer[] { ub, m_undoManager.ConvertUndoBuffer(LegacyUndoType.ChangeBodyState, 0, true) });
                    undoDone = true;
                    for (int i = 0; i < idxa.Length; i++)
                    {
                        if (x)
                            ((Pmx)PmxDraw.Pmx).BodyList[idxa[i]].Position.X = v.X;
                        if (y)
                            ((Pmx)PmxDraw.Pmx).BodyList[idxa[i]].Position.Y = v.Y;
                        if (z)
                            ((Pmx)PmxDraw.Pmx).BodyList[idxa[i]].Position.Z = v.Z;
                    }

                    ua.Body = true;
                }
            }
            #endregion

            #region [Set Joint]
            if (PmxDraw.EnableSelect_Joint)
            {
                resolve = false;
                if (src == 0)
                {
                    // Same source rule, using the first guide-selected joint.
                    idxb = this.GuideView.SelectedObject.Joint;
                    if (idxb.Length > 0 && PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Joint) > 0)
                    {
                        v = ((Pmx)PmxDraw.Pmx).JointList[idxb[0]].Position;
                        resolve = true;
                    }
                }
                else if (src == 1)
                    resolve = true;

                if (resolve)
                {
                    idxa = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Joint, true);

                    // Joints are recorded with a ChangeJointState buffer taken before the loop
                    // below writes.
                    ub = m_undoManager.CreateGroupBuffer(new LegacyUndoBuffer[] { ub, m_undoManager.ConvertUndoBuffer(LegacyUndoType.ChangeJointState, 0, true) });
                    undoDone = true;
                    for (int i = 0; i < idxa.Length; i++)
                    {
                        if (x)
                            ((Pmx)PmxDraw.Pmx).JointList[idxa[i]].Position.X = v.X;
                        if (y)
                            ((Pmx)PmxDraw.Pmx).JointList[idxa[i]].Position.Y = v.Y;
                        if (z)
                            ((Pmx)PmxDraw.Pmx).JointList[idxa[i]].Position.Z = v.Z;
                    }

                    ua.Joint = true;
                }
            }
            #endregion

            #region [Set Anchor]
            // Anchors are only moved to the guide position (src 1) and only when the model has a
            // Skeleton; with src 0 they are left unchanged.
            if (PmxDraw.Pmx.Skeleton != null && PmxDraw.EnableSelect_Anchor && src == 1)
            {
                idxa = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.AnchorVertex, true);
                ub = m_undoManager.CreateGroupBuffer(new LegacyUndoBuffer[] { ub, m_undoManager.ConvertUndoBuffer(LegacyUndoType.ModifyWeightAnchor, 0, true) });
                undoDone = true;
                WeightAnchorManager anc = PmxDraw.Pmx.Skeleton.AnchorManager;
                for (int i = 0; i < idxa.Length; i++)
                {
                    int idx1, idx2;
                    // A selected anchor vertex index is split into an anchor index (idx1) and a
                    // slot in that anchor's Position array (idx2).
                    WeightAnchorManager.FromAnchorVertexIndex(idxa[i], out idx1, out idx2);

                    if (x) anc.AnchorList[idx1].Position[idx2].X = v.X;
                    if (y) anc.AnchorList[idx1].Position[idx2].Y = v.Y;
                    if (z) anc.AnchorList[idx1].Position[idx2].Z = v.Z;

                    // UpdatePosition is called after each slot write so the anchor reflects its
                    // edited slot before the next index is processed.
                    anc.AnchorList[idx1].UpdatePosition();
                }

                ua.Anchor = true;
            }
            #endregion

            // The undo entry is pushed only when some category was edited, so a call that changed
            // nothing adds no undo step.
            if (undoDone)
                m_undoManager.SetUndo(ub);

            // The model is refreshed for the flagged categories first, then the view is redrawn.
            PmxDraw.UpdateModel_Group(ua);
            PmxDraw.UpdateDraw();
        }

        // 右クリメニュー関係
        // [選択オブジェクトへガイド位置を反映] &#x2192; クリック

        private void MenuItem_SetObjectPos_Guid_XYZ_Click(object sender, EventArgs e)
        {
            try {
                // Sets all three axes of the selected objects; the single-axis handlers below pass
                // exactly one true flag.
                SetObjectPos_Guid(true, true, true);
            } catch (Exception) { 
            }
        }
        private void MenuItem_SetObjectPos_Guid_X_Click(object sender, EventArgs e)
        {
            try {
                SetObjectPos_Guid(true, false, false);
            } catch (Exception) { 
            }
        }
        private void MenuItem_SetObjectPos_Guid_Y_Click(object sender, EventArgs e)
        {
            try {
                SetObjectPos_Guid(false, true, false);
            } catch (Exception) { 
            }
        }
        private void MenuItem_SetObjectPos_Guid_Z_Click(object sender, EventArgs e)
        {
            try {
                SetObjectPos_Guid(false, false, true);
            } catch (Exception) { 
            }
        }


        // [選択オブジェクトへガイド位置を反映(間引き)] &#x2192; クリック
        private void MenuItem_SetObjectPos_GuidPos_XYZ_Click(object sender, EventArgs e)
        {
            try {
                // Same axis pattern as the handlers above, forwarded to SetObjectPos_GuidPos
                // instead of SetObjectPos_Guid.
                SetObjectPos_GuidPos(true, true, true);
            } catch (Exception) { 
            }
        }
        private void MenuItem_SetObjectPos_GuidPos_X_Click(object sender, EventArgs e)
        {
            try {
                SetObjectPos_GuidPos(true, false, false);
            } catch (Exception) { 
            }
        }
        private void MenuItem_SetObjectPos_GuidPos_Y_Click(object sender, EventArgs e)
        {
            try {
                SetObjectPos_GuidPos(false, true, false);
            } catch (Exception) { 
            }
        }
        private void MenuItem_SetObjectPos_GuidPos_Z_Click(object sender, EventArgs e)
        {
            try {
                SetObjectPos_GuidPos(false, false, true);
            } catch (Exception) { 
            }
        }
        /// <summary>
        /// 指定位置を選択オブジェクトへ反映
        /// </summary>
        /// <param name="pos">座標</param>
        private void SetObjectPos(Vector3 pos)
        {
            // Follows the same grouped-undo pattern as SetGuidPos, but writes the whole vector pos
            // to every selected object of each enabled category.
            LegacyUndoBuffer ub = m_undoManager.ConvertUndoBuffer(LegacyUndoType.None, 0, true);
            bool undoDone = false;

            PMXDraw.UpdatedEventArgs ua = new PMXDraw.UpdatedEventArgs();

            int[] idxa = null;
            // Unlike SetGuidPos there is no source check: each enabled category is recorded and
            // written even when its selection is empty, in which case the loop does nothing.
            if (PmxDraw.EnableSelect_Vertex)
            {
                idxa = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);

                ub = m_undoManager.CreateGroupBuffer(new LegacyUndoBuffer[] { ub, m_undoManager.CreateVertexsBuffer(idxa, false) });
                undoDone = true;
                // Every selected vertex receives the same point, so selecting three vertices and
                // pasting (0, 10, 0) stacks all three at that point.
                for (int i = 0; i < idxa.Length; i++)
                    ((Pmx)PmxDraw.Pmx).VertexList[idxa[i]].Position = pos;

                ua.Vertex = true;
            }

            if (PmxDraw.EnableSelect_Bone)
            {
                idxa = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);

                ub = m_undoManager.CreateGroupBuffer(new LegacyUndoBuffer[] { ub, m_undoManager.ConvertUndoBuffer(LegacyUndoType.ChangeBoneState, 0, true) });
                undoDone = true;
                for (int i = 0; i < idxa.Length; i++)
                    ((Pmx)PmxDraw.Pmx).BoneList[idxa[i]].Position = pos;

                ua.Bone = true;
            }

            if (PmxDraw.EnableSelect_Body)
            {
                idxa = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Body, true);

                ub = m_undoManager.CreateGroupBuffer(new LegacyUndoBuffer[] { ub, m_undoManager.ConvertUndoBuffer(LegacyUndoType.ChangeBodyState, 0, true) });
                undoDone = true;
                for (int i = 0; i < idxa.Length; i++)
                    ((Pmx)PmxDraw.Pmx).BodyList[idxa[i]].Position = pos;

                ua.Body = true;
            }

            if (PmxDraw.EnableSelect_Joint)
            {
                idxa = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Joint, true);

                ub = m_undoManager.CreateGroupBuffer(new LegacyUndoBuffer[] { ub, m_undoManager.ConvertUndoBuffer(LegacyUndoType.ChangeJointState, 0, true) });
                undoDone = true;
                for (int i = 0; i < idxa.Length; i++)
                    ((Pmx)PmxDraw.Pmx).JointList[idxa[i]].Position = pos;

                ua.Joint = true;
            }

            // Anchors are included whenever anchor selection is enabled and a Skeleton exists,
            // with no src condition as in SetGuidPos.
            if (PmxDraw.Pmx.Skeleton != null && PmxDraw.EnableSelect_Anchor)
            {
                idxa = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.AnchorVertex, true);
                ub = m_undoManager.CreateGroupBuffer(new LegacyUndoBuffer[] { ub, m_undoManager.ConvertUndoBuffer(LegacyUndoType.ModifyWeightAnchor, 0, true) });
                undoDone = true;
                WeightAnchorManager anc = PmxDraw.Pmx.Skeleton.AnchorManager;
                for (int i = 0; i < idxa.Length; i++)
                {
                    int idx1, idx2;
                    WeightAnchorManager.FromAnchorVertexIndex(idxa[i], out idx1, out idx2);

                    // The whole Vector3 replaces the anchor slot, then UpdatePosition runs for
                    // that anchor.
                    anc.AnchorList[idx1].Position[idx2] = pos;

                    anc.AnchorList[idx1].UpdatePosition();
                }

                ua.Anchor = true;
            }

            // undoDone is true as soon as any category is enabled, even if nothing in it was
            // selected.
            if (undoDone)
                m_undoManager.SetUndo(ub);

            PmxDraw.UpdateModel_Group(ua);
            PmxDraw.UpdateDraw();
        }

        // 右クリメニュー関係
        // [座標コピー] &#x2192; クリック
        private void MenuItem_Object_CopyPos_Click(object sender, EventArgs e)
        {
            try {
                // BeginSeq is called before GetSeqSelectedCenter, and the returned centre point is
                // stored in PmxVectorCopy for the paste handlers.
                PmxDraw.BeginSeq();
                PmxVectorCopy.Copy(new PmxValueData(PmxDraw.GetSeqSelectedCenter()));
            } catch (Exception) { 
            }
        }
        // [座標を貼り付け] &#x2192; クリック
        private void MenuItem_Object_SetPos_Click(object sender, EventArgs e)
        {
            try {
                // Pastes the vector last stored in PmxVectorCopy; all selected objects receive
                // that same point.
                SetObjectPos(PmxVectorCopy.State.GetValue_Vector3());
            } catch (Exception) { 
            }
        }

        // [クリップボードから設定] &#x2192; クリック
        private void MenuItem_Object_SetPosFromClip_Click(object sender, EventArgs e)
        {
            try {
                // Loads PmxVectorCopy from the clipboard first, so the following read returns the
                // clipboard value rather than the last internal copy.
                PmxVectorCopy.CopyFromClipboard();
                SetObjectPos(PmxVectorCopy.State.GetValue_Vector3());
            } catch (Exception) { 
            }
        }
        #endregion

        #endregion // Menu Event Function.

        #region [Vertex Menu Click Function]

        // 右クリメニュー関係
        // [頂点を結合] &#x2192; クリック
        private void MenuItem_VertexJoin_Click(object sender, EventArgs e)
        {
            try {

                // At least two vertices must be selected; with one or none the handler returns
                // before recording undo.
                if (PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Vertex) <= 1)
                    return;

                // The undo entry is pushed before CE.JoinVertex runs, so it is recorded even when
                // the join returns no new index.
                m_undoManager.SetUndo(LegacyUndoType.UnableRedo, -1);

                int[] idxa = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);

                // The AvgNormal menu check state is passed through as the last argument.
                int newidx = CE.JoinVertex(PmxDraw.Pmx, idxa, MenuItem_VertexJoin_AvgNormal.Checked);

                // A non-negative result is made the new vertex selection; a negative one leaves
                // the selection as CE.JoinVertex left it.
                if (newidx >= 0)
                    PmxDraw.SetSelectedIndex(PMXDraw.SelectObjectType.Vertex, newidx, true);

                // Besides vertices, faces, materials, morphs and frame nodes are also flagged for
                // update after the join.
                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Vertex, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Face, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Matetial, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Morph, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.FrameNode, true);
            } catch (Exception) { 
            }
        }
        // [近い頂点を結合] &#x2192; クリック
        private void MenuItem_NearVertexJoin_Click(object sender, EventArgs e)
        {
            OutMsgForm outmsg = null;
            try {

                if (PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Vertex) <= 1)
                    return;

                // Default distance offered in the dialog; the dialog text is prefilled from it.
                float length = 0.001f;
                #region [入力]
                bool input = false;
                using (InputDialog d = new InputDialog())
                {
                    d.TextString = length.ToString();
                    d.Text = "対象距離";

                    if (d.ShowDialog(this) == DialogResult.OK)
                    {
                        input = true;
                        // If the text does not parse, TryParse sets length to 0, which passes the
                        // negative check below and is used as the distance.
                        float.TryParse(d.TextString, out length);
                    }
                } 
                #endregion
                // Cancelling the dialog ends the action without any change.
                if (!input)
                    return;

                // Only negative distances are rejected with a message; zero is accepted.
                if (length < 0f)
                {
                    MessageBox.Show("距離設定が正しくありません", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                // A wait form is shown while the join runs; DoEvents lets it paint before the
                // blocking call below.
                outmsg = new OutMsgForm();
                outmsg.TextLabel.Text = "処理中";
                outmsg.SetPosition(this);
                outmsg.Cursor = Cursors.WaitCursor;
                outmsg.Size = new Size(171, 95);
                outmsg.Show(this);
                Application.DoEvents();

                // The undo buffer is captured before the join but pushed only if CE.JoinNearVertex
                // returns a count above zero.
                LegacyUndoBuffer ub = m_undoManager.ConvertUndoBuffer(LegacyUndoType.UnableRedo, -1, true);

                int[] idxa = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                int n = CE.JoinNearVertex(PmxDraw.Pmx, idxa, length, MenuItem_VertexJoin_AvgNormal.Checked);
                // When the count is zero the method returns without pushing undo or refreshing;
                // the finally block still closes the wait form.
                if (n > 0)
                    m_undoManager.SetUndo(ub);
                else
                    return;

                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Vertex, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Face, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Matetial, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Morph, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.FrameNode, true);
            } catch (Exception) {
            }
            finally
            {
                // outmsg is null when the method returned before the wait form was created, such
                // as on cancel or a rejected distance.
                if (outmsg != null)
                {
                    outmsg.Cursor = Cursors.Default;
                    outmsg.Close();
                }
                this.Cursor = Cursors.Default;
            }
        }

        // [頂点削除] &#x2192; クリック
        private void MenuItem_RemoveVertex_Click(object sender, EventArgs e)
        {
            try {

                // Returns when no vertex is selected; otherwise the user must confirm, since the
                // message states that related faces, materials and morphs are removed too.
                if (PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Vertex) <= 0)
                    return;

                if (MessageBox.Show("選択頂点を削除してもよろしいですか？" + Environment.NewLine + "(関連した面／材質／モーフも自動的に削除されます)",
                    "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;

                // Undo is pushed after the confirmation and before CE.RemoveVertex changes the
                // model.
                m_undoManager.SetUndo(LegacyUndoType.UnableRedo, -1);
                int[] idxa = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                CE.RemoveVertex(PmxDraw.Pmx, idxa);
                // The face selection is cleared (set to null) after removal, and the vertex
                // selection is reset to -1 below after the model update.
                PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Face, null, true);

                PmxDraw.UpdateModel();
                PmxDraw.HideHandle(false);
                PmxDraw.SetSelectedIndex(PMXDraw.SelectObjectType.Vertex, -1, true);

                PmxDraw.UpdateDraw();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Vertex, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Face, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Matetial, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Morph, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.FrameNode, true);
            } catch (Exception) { 
            }
        }

        // [面の共有頂点を離す] &#x2192; クリック
        private void MenuItem_SeparateShareVertex_Click(object sender, EventArgs e)
        {
            try {

                // Fewer than three selected faces in the selection count ends the handler before
                // the confirmation dialog.
                if (PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Face) < 3)
                    return;

                if (MessageBox.Show("選択面の共有頂点を分離しますか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;

                m_undoManager.SetUndo(LegacyUndoType.UnableRedo, -1);
                int[] idxa = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
                // The same face index array is reused below to restore the face selection after
                // the model is updated.
                CE.SeparateShareVertex(PmxDraw.Pmx, idxa, false);
                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Vertex, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Face, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Morph, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.FrameNode, true);

                // Face and vertex selections are restored only for categories whose selection is
                // enabled.
                if (PmxDraw.EnableSelect_Face)
                    PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Face, idxa, true);

                if (PmxDraw.EnableSelect_Vertex)
                {
                    // The vertex selection is rebuilt from CE.GetVertexIndex_Face applied to the
                    // face list and the face indices now held in Option_SelectedFace.
                    List<int> idx = CE.GetVertexIndex_Face(((Pmx)PmxDraw.Pmx).FaceList, new List<int>(PmxDraw.Option_SelectedFace.FaceIndex));
                    PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, idx.ToArray(), true);
                }

                PmxDraw.UpdateDraw();
            } catch (Exception){ 
            }
        }

        // [選択面の頂点法線を面法線化] &#x2192; クリック
        private void MenuItem_SelectFace_SetVertex_FaceNormal_Click(object sender, EventArgs e)
        {
            try {

                if (PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Face) < 3)
                    return;

                if (MessageBox.Show("選択面の頂点法線を面法線化しますか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;

                // This edit is recorded as a ChangeVertexNormal undo entry, and only the vertex
                // update flag is set afterward.
                m_undoManager.SetUndo(LegacyUndoType.ChangeVertexNormal, -1);
                int[] idxa = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
                // Applies CE.SetVertexNormal_FaceNormal to the selected faces, then restores face
                // and vertex selections as in the separate-vertex handler.
                CE.SetVertexNormal_FaceNormal((Pmx)PmxDraw.Pmx, idxa);
                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Vertex, true);

                if (PmxDraw.EnableSelect_Face)
                    PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Face, idxa, true);

                if (PmxDraw.EnableSelect_Vertex)
                {
                    List<int> idx = CE.GetVertexIndex_Face(((Pmx)PmxDraw.Pmx).FaceList, new List<int>(PmxDraw.Option_SelectedFace.FaceIndex));
                    PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, idx.ToArray(), true);
                }

                PmxDraw.UpdateDraw();
            } catch (Exception){ 
            }
        }

        // [UVコピー] &#x2192; クリック
        private void MenuItem_VertexUVCopy_Click(object sender, EventArgs e)
        {
            try {

                #region [選択要素を整理]
                int[] idxa = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                // With no selected vertices the handler returns before the dialog is shown.
                if (idxa.Length == 0)
                    return; 
                #endregion

                using (UVCopyForm ucf = new UVCopyForm())
                {
                    if (ucf.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                        return;

                    int actionFrom = ucf.UVFrom;
                    int actionTo = ucf.UVTo;
                    // Copying a slot onto itself is skipped, and no undo entry is recorded.
                    if (actionFrom == actionTo)
                        return;

                    // undo
                    m_undoManager.SetUndo(m_undoManager.CreateVertexsBuffer(idxa, false));

                    #region [copy]
                    Pmx pmx = (Pmx)PmxDraw.Pmx;
                    for (int i = 0; i < idxa.Length; i++)
                    {
                        Vector4 got = Vector4.Zero;
                        int idxv = idxa[i];
                        // Source slots: 0 is UV (X, Y), 1 to 4 are UVA[0] to UVA[3] as full
                        // four-component vectors, and 5 to 8 are the Z and W parts of UVA[0] to
                        // UVA[3] moved into X and Y of got.
                        switch (actionFrom)
                        {
                            case 0:
                                got.X = pmx.VertexList[idxv].UV.X; got.Y = pmx.VertexList[idxv].UV.Y;
                                break;
                            case 1:
                                got = pmx.VertexList[idxv].UVA[0];
                                break;
                            case 2:
                                got = pmx.VertexList[idxv].UVA[1];
                                break;
                            case 3:
                                got = pmx.VertexList[idxv].UVA[2];
                                break;
                            case 4:
                                got = pmx.VertexList[idxv].UVA[3];
                                break;
                            case 5:
                                // Example for source 5: UVA[0] = (1, 2, 3, 4) gives got = (3, 4,
                                // 0, 0), so copying it to target 2 sets UVA[1] to (3, 4, 0, 0).
                                got.X = pmx.VertexList[idxv].UVA[0].Z; got.Y = pmx.VertexList[idxv].UVA[0].W;
                                break;
                            case 6:
                                got.X = pmx.VertexList[idxv].UVA[1].Z; got.Y = pmx.VertexList[idxv].UVA[1].W;
                                break;
                            case 7:
                                got.X = pmx.VertexList[idxv].UVA[2].Z; got.Y = pmx.VertexList[idxv].UVA[2].W;
                                break;
                            case 8:
                                got.X = pmx.VertexList[idxv].UVA[3].Z; got.Y = pmx.VertexList[idxv].UVA[3].W;
                                break;
                        }
                        // Target slots are 0 for UV (only X and Y are taken) and 1 to 4 for a
                        // whole UVA vector; any other target value writes nothing, and a UV source
                        // copied into a UVA slot sets that slot's Z and W to zero.
                        switch (actionTo)
                        {
                            case 0:
                                pmx.VertexList[idxv].UV.X = got.X; pmx.VertexList[idxv].UV.Y = got.Y;
                                break;
                            case 1:
                                pmx.VertexList[idxv].UVA[0] = got;
                                break;
                            case 2:
                                pmx.VertexList[idxv].UVA[1] = got;
                                break;
                            case 3:
                                pmx.VertexList[idxv].UVA[2] = got;
                                break;
                            case 4:
                                pmx.VertexList[idxv].UVA[3] = got;
                                break;
                        }
                    } 
                    #endregion

                    // 更新
                    PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Vertex, true);
                    // Only the vertex category is refreshed, since only vertex UV data changed.
                    PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Vertex = true });
                    PmxDraw.UpdateDraw();

                    MessageBox.Show("コピーしました.", "結果", MessageBoxButtons.OK);
                }
            } catch (Exception) {
            }
        }

        private void MenuItem_MultiView_Click(object sender, EventArgs e)
        {
            try {
                // Shows the split view when the menu item is currently unchecked and hides it when
                // checked, using the Checked value read at click time.
                ViewSplitter.SplitShow = !MenuItem_MultiView.Checked;
            } catch (Exception) { 
            }
        }

        private void MenuItem_InitSplit_Click(object sender, EventArgs e)
        {
            try {
                // Resets the split layout, passing true to ResetSplit.
                ViewSplitter.ResetSplit(true);
            } catch (Exception) { 
            }
        }

        private void MenuItem_FixSplitBorder_Click(object sender, EventArgs e)
        {
            try {
                // Border dragging is enabled exactly when the fix-border item is unchecked.
                ViewSplitter.EnableBorderChange = !MenuItem_FixSplitBorder.Checked;
            } catch (Exception) { 
            }
        }

        private void MenuItem_SyncMultiOrtho_Click(object sender, EventArgs e)
        {
            try {
                // Unlike the two toggles above, this copies the Checked value directly rather than
                // its negation.
                PmxDraw.EnableOrthoSync = MenuItem_SyncMultiOrtho.Checked;
            } catch (Exception) { 
            }
        }

        private void MenuItem_Bone_Middle_Click(object sender, EventArgs e)
        {
            try
            {
                int[] idxa = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);

                // At least two selected bones are needed; the confirmation asks about creating an
                // intermediate bone.
                if (idxa.Length <= 1)
                    return;

                if (MessageBox.Show("中間ボーンを作成します.よろしいですか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;

                // Undo is pushed before CE.CreateInterBone, and all update types are flagged
                // because the bone set changes.
                m_undoManager.SetUndo(LegacyUndoType.UnableRedo, -1);
                CE.CreateInterBone(PmxDraw.Pmx, idxa);
                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.All, true);
                PmxDraw.UpdateDraw();
            }
            catch (Exception) { 
            }
        }

        /// <summary>
        /// Shared by the two duplicate handlers below; parent is true from the Duplicate item and
        /// false from the DuplicateChild item, and is passed through to CE.DuplicateBone.
        /// </summary>
        private void DuplicateBone(bool parent)
        {
            int[] idxa = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
            if (idxa.Length == 0)
                return;

            // The user must confirm through DlgProc.AskYN before undo is recorded and the model
            // changes.
            if (!DlgProc.AskYN("選択ボーンを多段化します.よろしいですか？"))
                return;

            m_undoManager.SetUndo(LegacyUndoType.UnableRedo, -1);
            CE.DuplicateBone(PmxDraw.Pmx, idxa, parent);

            PmxDraw.UpdateModel();
            PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.All, true);
            PmxDraw.UpdateDraw();
        }
        private void MenuItem_Bone_Duplicate_Click(object sender, EventArgs e)
        {
            try
            {
                DuplicateBone(true);
            }
            catch (Exception)
            {
            }
        }
        private void MenuItem_Bone_DuplicateChild_Click(object sender, EventArgs e)
        {
            try
            {
                DuplicateBone(false);
            }
            catch (Exception)
            {
            }
        }

        private void MenuItem_Bone_LinkOp_Click(object sender, EventArgs e)
        {
            try
            {
                int[] idxa = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
                if (idxa.Length == 0)
                    return;
                // The prompt notes that bones already linked this way are not given another one;
                // that rule is applied inside CE.LinkOpBone.
                if (!DlgProc.AskYN("選択ボーンに操作(付与)ボーンを追加します.よろしいですか？" + Environment.NewLine + "※既に付与接続されている場合は追加されません."))
                    return;

                m_undoManager.SetUndo(LegacyUndoType.UnableRedo, -1);
                CE.LinkOpBone(PmxDraw.Pmx, idxa);

                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.All, true);
                PmxDraw.UpdateDraw();
            }
            catch (Exception) { 
            }
        }

        private void MenuItem_Bone_SetLocal_Click(object sender, EventArgs e)
        {
            try
            {
                int[] idxa = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
                if (idxa.Length == 0)
                    return;
                if (!DlgProc.AskYN("選択ボーンのローカル軸を簡易設定します.よろしいですか？"))
                    return;

                // The bone state is captured before CE.SetBoneLocalAxis runs but pushed only when
                // it reports at least one changed bone.
                LegacyUndoBuffer backup = m_undoManager.ConvertUndoBuffer(LegacyUndoType.ChangeBoneState, -1, true);
                int c = CE.SetBoneLocalAxis((Pmx)PmxDraw.Pmx, idxa);
                // A count of zero shows a no-target message and adds no undo entry; otherwise the
                // count is shown, for example "3 件" for three changed bones.
                if (c == 0)
                    MessageBox.Show("対象のボーンはありませんでした.", "結果");
                else
                {
                    m_undoManager.SetUndo(backup);
                    MessageBox.Show(c.ToString() + " 件のボーンを変更しました.", "結果");
                }

                // The model is refreshed and bones flagged for update whether or not any bone
                // changed.
                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Bone, true);
                PmxDraw.UpdateDraw();
            }
            catch (Exception) { 
            }
        }
        #endregion

    }
}
