/*
 * Forwards each list edit on the loaded model to a matching PmxEdit method, passing the shared
 * m_pmx model and UndoManager, and then brings the form back in line with the changed model. It
 * covers materials, bones, IK links, morphs and their offsets, nodes and their elements, bodies,
 * joints, soft bodies and their anchor bodies. Every wrapper checks the edit's result first:
 * false, a negative index or a non-positive count means it returns without touching any control.
 * Otherwise it rebuilds the affected lists, then sets a selection that points at the edited rows,
 * and then refreshes the view. The selection step must come after the rebuild, because the indexes
 * it uses are only valid for the rebuilt rows.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PmxEditor
{
    /// <summary>
    /// PMXEditor メインフォームクラス
    /// </summary>
    internal partial class PmxForm : Form, PEPlugin.Pmx.IPXPmxConnector, PEPlugin.Pmd.IPEPmdConnector, PEPlugin.Form.IPEFormConnector
    {
        /// <summary>
        /// Maps a control to a PmxEditItem. Outside code can read the dictionary and change its
        /// entries, but only this class can replace the dictionary.
        /// </summary>
        public Dictionary<Control, PmxEditItem> CtrlToEditTable { get; private set; }
        /// <summary>
        /// Maps a control to a factory that returns a PmxEditItem on demand, rather than storing
        /// one fixed item as CtrlToEditTable does.
        /// </summary>
        public Dictionary<Control, Func<PmxEditItem>> CtrlToEditSelectTable { get; private set; }

        /* ##### 共通処理系メソッド ##### */

        // 編集

        #region 材質編集系
        public void JoinMaterials(int[] ix) {	// 材質結合
            // A false result means nothing changed, so the lists and view are left as they were.
            if (!PmxEdit.JoinMaterials(m_pmx, ix, UndoManager)) {
                return;
            }
            UpdateList_Material();
            UpdateView();
        }
        public void JoinSameMaterial(float col, bool msg = true) {	// 材質結合(同一質感結合)
            if (!PmxEdit.JoinSameMaterial(m_pmx, col, msg, UndoManager)) {
                return;
            }
            UpdateList_Material();
            UpdateView();
        }
        public void RemoveMaterials(int[] ix) {	// 材質削除
            // The third argument is always true from this wrapper. After a removal, the morph and
            // node lists are rebuilt as well as the material list.
            if (!PmxEdit.RemoveMaterials(m_pmx, ix, true, UndoManager)) {
                return;
            }
            UpdateList_Morph();
            UpdateList_Node();
            UpdateList_Material();
            UpdateView();
        }
        public void SwapMaterial(int ix1, int ix2) {	// 材質入れ替え
            if (!PmxEdit.SwapMaterial(m_pmx, ix1, ix2, UndoManager)) {
                return;
            }
            UpdateList_Material();
            // The selection follows the moved item to its new position ix2. It is set only after
            // the rebuild, so it applies to the new rows.
            lstMaterial.SelectedIndex = ix2;
            RegisterViewUpdate();
        }
        public void SwapRangeMaterial(int[] ix, bool up, bool edge) {	// 材質入れ替え(範囲)
            // An empty selection returns before PmxEdit is called. A null array would throw here,
            // since only DuplicateMorph checks for null.
            if (ix.Length == 0) {
                return;
            }

            // top is the first index of the moved block, and a negative value means the move did
            // not happen.
            int top = PmxEdit.SwapRangeMaterial(m_pmx, ix, up, edge, UndoManager);
            if (top < 0) {
                return;
            }

            UpdateList_Material();
            // The new selection is ix.Length consecutive indexes starting at top. For example, top
            // 2 with three moved items selects 2, 3 and 4, so this assumes the moved items sit
            // together after the move.
            SetSelectedIndices(lstMaterial, Enumerable.Range(top, ix.Length).ToArray());
            RegisterViewUpdate();
        }
        public void DuplicateMaterialParts(int[] mx, bool vertex, bool morph) {	// 材質複製(頂点/モーフ)
            // The result of this call is not checked. The material and face lists are always
            // rebuilt, while the vertex and morph lists are rebuilt only when the matching flag
            // was passed.
            PmxEdit.DuplicateMaterialParts(m_pmx, mx, vertex, morph, UndoManager);
            UpdateList_Material();
            UpdateList_Face();
            if (vertex) {
                UpdateList_Vertex();
            }
            if (morph) {
                UpdateList_Morph();
            }
            RegisterViewUpdate();
        }
        #endregion

        #region ボーン編集系
        public void InsertBone(PmxLib.PmxBone bone, int index) {	// ボーン 挿入
            if (!PmxEdit.InsertBone(m_pmx, bone, index, UndoManager)) {
                return;
            }
            UpdateList_Bone();
            // The inserted bone is selected at the position it was inserted at.
            lstBone.SelectedIndex = index;
            UpdateView_Bone();
            RegisterViewUpdate();
        }
        public void RemoveBones(int[] ix, bool transWeight = true, bool undo = true) {	// ボーン 削除
            // When undo is false, null is passed in place of UndoManager. transWeight is forwarded
            // unchanged and defaults to true.
            if (!PmxEdit.RemoveBones(m_pmx, ix, transWeight, undo ? UndoManager : null)) {
                return;
            }
            UpdateList_Bone();
            // The first removed index is the anchor for the selection after removal.
            SetListSelected_AfterRemove(lstBone, ix[0]);
            // After the bone indexes change, the node list's selection is redone.
            ReSelectListCtrl(lstNode);
            UpdateView_Bone();
            RegisterViewUpdate();
        }
        public void SwapBone(int ix1, int ix2) {	// ボーン 入れ替え
            if (!PmxEdit.SwapBone(m_pmx, ix1, ix2, UndoManager)) {
                return;
            }
            UpdateList_Bone();
            lstBone.SelectedIndex = ix2;
            ReSelectListCtrl(lstNode);
            RegisterViewUpdate();
        }
        public void SwapRangeBone(int[] ix, bool up, bool edge) {	// ボーン入れ替え(範囲)
            if (ix.Length == 0) {
                return;
            }

            int top = PmxEdit.SwapRangeBone(m_pmx, ix, up, edge, UndoManager);
            if (top < 0) {
                return;
            }

            UpdateList_Bone();
            SetSelectedIndices(lstBone, Enumerable.Range(top, ix.Length).ToArray());
            ReSelectListCtrl(lstNode);
            RegisterViewUpdate();
        }
        public void SetFromPmdBoneKind(int[] ix, PMD_Bone.KindType kind) {	// PMDボーン種類設定
            if (!PmxEdit.SetFromPmdBoneKind(m_pmx, ix, kind, UndoManager)) {
                return;
            }

            UpdateList_Bone();
            // Selects the first bone whose kind was set.
            lstBone.SelectedIndex = ix[0];
            ReSelectListCtrl(lstNode);
            RegisterViewUpdate();
        }

        public void RemoveIKLinks(int boneIx, int[] ix) {	// リンク削除
            if (!PmxEdit.RemoveIKLinks(m_pmx, boneIx, ix, UndoManager)) {
                return;
            }
            // The bone's controls are reloaded from the bone still found at boneIx, and then a
            // selection is set in the IK link list near the first removed link.
            SetCtrl_Bone(m_pmx.BoneList[boneIx], boneIx);
            SetListSelected_AfterRemove(lstIKLink, ix[0]);
            UpdateView_Bone();
            RegisterViewUpdate();
        }
        public void SwapIKLink(int boneIx, int ix1, int ix2) {	// リンク入れ替え
            if (!PmxEdit.SwapIKLink(m_pmx, boneIx, ix1, ix2, UndoManager)) {
                return;
            }

            // Only the IK link list of this bone is rebuilt, not the whole bone list.
            UpdateList_IKLink(m_pmx.BoneList[boneIx]);
            lstIKLink.SelectedIndex = ix2;
            RegisterViewUpdate();
        }
        public void SwapRangeIKLink(int boneIx, int[] ix, bool up, bool edge) {	// リンク入れ替え(範囲)
            if (ix.Length == 0) {
                return;
            }

            int top = PmxEdit.SwapRangeIKLink(m_pmx, boneIx, ix, up, edge, UndoManager);
            if (top < 0) {
                return;
            }

            UpdateList_IKLink(m_pmx.BoneList[boneIx]);
            SetSelectedIndices(lstIKLink, Enumerable.Range(top, ix.Length).ToArray());
            RegisterViewUpdate();
        }

        public void AddIKLinkFromIndex(int boneIx, int[] ix) {	// リンク追加(複数)
            if (!PmxEdit.AddIKLinkFromIndex(m_pmx, boneIx, ix, UndoManager)) {
                return;
            }
            // Adding links rebuilds the whole bone list and reselects the target bone, instead of
            // rebuilding only its IK link list.
            UpdateList_Bone();
            lstBone.SelectedIndex = boneIx;
            UpdateView_Bone();
            RegisterViewUpdate();
        }
        #endregion

        #region モーフ編集系
        // モーフ編集切り替え
        public void EditVertexMorph(int index) {
            // An index outside MorphList, such as -1 or MorphList.Count, puts the editor in New
            // mode and leaves SelectedMorphIndex unchanged. A valid index selects Update mode for
            // that morph.
            if (!PmxLib.CP.InRange(m_pmx.MorphList, index))
            {
                PmxView.MorphEditView.CurrentEditType = PmxViewForm.MorphEditView.MorphEditType.New;
            }
            else
            {
                PmxView.MorphEditView.CurrentEditType = PmxViewForm.MorphEditView.MorphEditType.Update;
                PmxView.MorphEditView.SelectedMorphIndex = index;
            }
            // The morph edit panel is shown, the view is switched to its morph-edit mode, and the
            // view takes focus so it receives input next.
            PmxView.MorphEditView.Visible = true;
            PmxView.ExEditState = PmxViewForm.PMXView.ExEditMode.MorphEdit;
            PmxView.Focus();
        }

        public void InsertMorph(PmxLib.PmxMorph morph, int index) {	// モーフ追加
            // The inserted morph is selected at its insertion index.
            if (!PmxEdit.InsertMorph(m_pmx, morph, index, UndoManager)) {
                return;
            }
            UpdateList_Morph();
            lstMorph.SelectedIndex = index;
            RegisterViewUpdate();
        }
        public void JoinToGroupMorph(int[] ix, bool table) {	// モーフ置換
            if (!PmxEdit.JoinToGroupMorph(m_pmx, ix, table, UndoManager)) {
                return;
            }
            UpdateList_Morph();
            // The last row of the rebuilt morph list is selected.
            lstMorph.SelectedIndex = lstMorph.Items.Count - 1;
            RegisterViewUpdate();
        }
        public int JoinMorph(int[] ix, bool add = true) {	// モーフ結合
            // ret is returned to the caller in every case. Zero and negative values return before
            // any refresh, so zero is handled the same way as a failure.
            int ret = PmxEdit.JoinMorph(m_pmx, ix, add, UndoManager);
            if (ret <= 0) {
                return ret;
            }
            UpdateList_Morph();
            ReSelectListCtrl(lstNode);
            RegisterViewUpdate();
            return ret;
        }
        public void DuplicateMorph(int[] ix) {	// モーフを複製
            // This is the only wrapper here that guards against a null array as well as an empty
            // one.
            if (ix == null || ix.Length == 0) {
                return;
            }

            bool multi = false;
            // The morph count is captured before duplication, so the rows added by the multi-item
            // path can be found afterwards.
            int count = m_pmx.MorphList.Count;
            if (ix.Length == 1) {
                // A single index uses the one-index overload, and two or more use the array
                // overload. multi records which path ran.
                if (!PmxEdit.DuplicateMorph(m_pmx, ix[0], UndoManager)) {
                    return;
                }
            }
            else {
                if (!PmxEdit.DuplicateMorph(m_pmx, ix, UndoManager)) {
                    return;
                }
                multi = true;
            }

            UpdateList_Morph();
            if (multi) {
                // Selects every row added since count. For example, with 10 morphs before and 12
                // after, it selects 10 and 11.
                SetSelectedIndices(lstMorph, Enumerable.Range(count, m_pmx.MorphList.Count - count).ToArray());
            }
            else {
                // The single copy is anchored one row below the source morph.
                SetListSelected_AfterRemove(lstMorph, ix[0] + 1);
            }
            ReSelectListCtrl(lstNode);
            RegisterViewUpdate();
        }
        public void RemoveMorphs(int[] ix) {	// モーフ削除
            if (!PmxEdit.RemoveMorphs(m_pmx, ix, UndoManager)) {
                return;
            }
            UpdateList_Morph();
            SetListSelected_AfterRemove(lstMorph, ix[0]);
            // Unlike a morph swap, a removal reselects the offset list rather than the node list.
            ReSelectListCtrl(lstMorphOffset);
            RegisterViewUpdate();
        }
        public void SwapMorph(int ix1, int ix2) {	// モーフ入れ替え
            if (!PmxEdit.SwapMorph(m_pmx, ix1, ix2, UndoManager)) {
                return;
            }
            UpdateList_Morph();
            lstMorph.SelectedIndex = ix2;
            ReSelectListCtrl(lstNode);
            RegisterViewUpdate();
        }
        public void SwapRangeMorph(int[] ix, bool up, bool edge) {	// モーフ入れ替え(範囲)
            if (ix.Length == 0) {
                return;
            }

            int top = PmxEdit.SwapRangeMorph(m_pmx, ix, up, edge, UndoManager);
            if (top < 0) {
                return;
            }

            UpdateList_Morph();
            SetSelectedIndices(lstMorph, Enumerable.Range(top, ix.Length).ToArray());
            ReSelectListCtrl(lstNode);
            RegisterViewUpdate();
        }

        public void AddMorphOffsets(int morphIx) {	// 空オフセット追加
            if (!PmxEdit.AddMorphOffsets(m_pmx, morphIx, UndoManager)) {
                return;
            }
            // The morph's controls are reloaded, the offset list is rebuilt, and the last offset
            // row is selected.
            SetCtrl_Morph(m_pmx.MorphList[morphIx], morphIx);
            UpdateList_MorphOffset(m_pmx.MorphList[morphIx]);
            lstMorphOffset.SelectedIndex = lstMorphOffset.Items.Count - 1;
            RegisterViewUpdate();
        }
        public void DuplicateMorphOffsets(int morphIx, int[] ix) {	// オフセット複製
            if (!PmxEdit.DuplicateMorphOffsets(m_pmx, morphIx, ix, UndoManager)) {
                return;
            }
            SetCtrl_Morph(m_pmx.MorphList[morphIx], morphIx);
            // The first of the duplicated offsets is used as the selection anchor.
            SetListSelected_AfterRemove(lstMorphOffset, ix[0]);
            RegisterViewUpdate();
        }
        public void RemoveMorphOffsets(int morphIx, int[] ix) {	// オフセット 削除
            if (!PmxEdit.RemoveMorphOffsets(m_pmx, morphIx, ix, UndoManager)) {
                return;
            }
            SetCtrl_Morph(m_pmx.MorphList[morphIx], morphIx);
            // The anchor is clamped to the last row when the removal took the tail. For example,
            // with 5 offsets and 3 and 4 removed, 3 rows remain, so the anchor moves from 3 to 2.
            // The count is read after SetCtrl_Morph has run, and an empty list gives -1.
            int tmp = ix[0];
            if (tmp >= lstMorphOffset.Items.Count) {
                tmp = lstMorphOffset.Items.Count - 1;
            }
            SetListSelected_AfterRemove(lstMorphOffset, tmp);
            RegisterViewUpdate();
        }
        public void SwapMorphOffset(int morphIx, int ix1, int ix2) {	// オフセット 入れ替え
            if (!PmxEdit.SwapMorphOffset(m_pmx, morphIx, ix1, ix2, UndoManager)) {
                return;
            }
            // Only the offset list of this morph is rebuilt, and the moved offset is selected at
            // ix2.
            UpdateList_MorphOffset(m_pmx.MorphList[morphIx]);
            lstMorphOffset.SelectedIndex = ix2;
            RegisterViewUpdate();
        }
        public void SwapRangeMorphOffset(int morphIx, int[] ix, bool up, bool edge) {	// オフセット 入れ替え(範囲)
            if (ix.Length == 0) {
                return;
            }

            int top = PmxEdit.SwapRangeMorphOffset(m_pmx, morphIx, ix, up, edge, UndoManager);
            if (top < 0) {
                return;
            }

            // The moved block is selected starting at top, in the same way as the other range
            // swaps.
            UpdateList_MorphOffset(m_pmx.MorphList[morphIx]);
            SetSelectedIndices(lstMorphOffset, Enumerable.Range(top, ix.Length).ToArray());
            RegisterViewUpdate();
        }
        public void AddMorphOffsetFromIndex(int morphIx, int[] ix, int kind) {	// オフセット追加(複数)
            if (!PmxEdit.AddMorphOffsetFromIndex(m_pmx, morphIx, ix, kind, UndoManager)) {
                return;
            }
            // kind is forwarded to PmxEdit unchanged. This wrapper calls UpdateView_Bone in place
            // of RegisterViewUpdate.
            UpdateList_MorphOffset(m_pmx.MorphList[morphIx]);
            UpdateView_Bone();
        }
        #endregion

        #region ノード編集系
        public void InsertNode(PmxLib.PmxNode node, int index) {	// ノード 挿入
            if (!PmxEdit.InsertNode(m_pmx, node, index, UndoManager)) {
                return;
            }
            UpdateList_Node();
            lstNode.SelectedIndex = index;
            RegisterViewUpdate();    // 表情枠変更でも更新
        }
        public void RemoveNodes(int[] ix) {	// ノード 削除
            // This wrapper always passes false as the third argument.
            if (!PmxEdit.RemoveNodes(m_pmx, ix, false, UndoManager)) {
                return;
            }
            UpdateList_Node();
            // The node-morph and node-bone combo boxes are refreshed before the node selection is
            // set.
            UpdateCtrl_cmbNodeMorph();
            UpdateCtrl_cmbNodeBone();
            SetListSelected_AfterRemove(lstNode, ix[0]);
            RegisterViewUpdate();
        }
        public void SwapNode(int ix1, int ix2) {	// ノード 入れ替え
            if (!PmxEdit.SwapNode(m_pmx, ix1, ix2, UndoManager)) {
                return;
            }
            UpdateList_Node();
            lstNode.SelectedIndex = ix2;
            RegisterViewUpdate();
        }
        public void SwapRangeNode(int[] ix, bool up, bool edge) {	// ノード入れ替え(範囲)
            if (ix.Length == 0) {
                return;
            }

            int top = PmxEdit.SwapRangeNode(m_pmx, ix, up, edge, UndoManager);
            if (top < 0) {
                return;
            }

            UpdateList_Node();
            SetSelectedIndices(lstNode, Enumerable.Range(top, ix.Length).ToArray());
            RegisterViewUpdate();
        }

        public void AddNodeElements(int nodeIx, int[] ix, PmxLib.PmxNode.ElementType elType) {
            if (!PmxEdit.AddNodeElements(m_pmx, nodeIx, ix, elType, UndoManager)) {
                return;
            }
            // The node's controls and both combo boxes are refreshed, but no element row is
            // selected.
            SetCtrl_Node(m_pmx.NodeList[nodeIx], nodeIx);
            UpdateCtrl_cmbNodeMorph();
            UpdateCtrl_cmbNodeBone();

            RegisterViewUpdate();    // 表情枠変更でも更新
        }
        public void RemoveNodeElements(int nodeIx, int[] ix) {
            if (!PmxEdit.RemoveNodeElements(m_pmx, nodeIx, ix, UndoManager)) {
                return;
            }
            // The node's controls and both combo boxes are refreshed before the first removed
            // element is used as the selection anchor.
            SetCtrl_Node(m_pmx.NodeList[nodeIx], nodeIx);
            UpdateCtrl_cmbNodeMorph();
            UpdateCtrl_cmbNodeBone();
            SetListSelected_AfterRemove(lstNodeElement, ix[0]);
            RegisterViewUpdate();
        }
        public void SwapNodeElement(int nodeIx, int ix1, int ix2) {
            if (!PmxEdit.SwapNodeElement(m_pmx, nodeIx, ix1, ix2, UndoManager)) {
                return;
            }
            // Only the element list of this node is rebuilt, and the moved element is selected at
            // ix2.
            UpdateList_NodeElement(m_pmx.NodeList[nodeIx]);
            lstNodeElement.SelectedIndex = ix2;
            RegisterViewUpdate();
        }
        public void SwapRangeNodeElement(int nodeIx, int[] ix, bool up, bool edge) {
            if (ix.Length == 0) {
                return;
            }

            int top = PmxEdit.SwapRangeNodeElement(m_pmx, nodeIx, ix, up, edge, UndoManager);
            if (top < 0) {
                return;
            }

            // The moved block of elements is selected starting at top.
            UpdateList_NodeElement(m_pmx.NodeList[nodeIx]);
            SetSelectedIndices(lstNodeElement, Enumerable.Range(top, ix.Length).ToArray());
            RegisterViewUpdate();
        }
        #endregion

        #region 剛体/ジョイント編集系
        public void InsertBody(PmxLib.PmxBody body, int index) {	// 剛体 追加
            if (!PmxEdit.InsertBody(m_pmx, body, index, UndoManager)) {
                return;
            }
            // Body and joint edits end with UpdateView_Body or UpdateView_Joint, and they never
            // call RegisterViewUpdate.
            UpdateList_Body();
            lstBody.SelectedIndex = index;
            UpdateView_Body();
        }
        public void RemoveBodys(int[] ix) {	// 剛体 削除
            if (!PmxEdit.RemoveBodys(m_pmx, ix, UndoManager)) {
                return;
            }
            UpdateList_Body();
            SetListSelected_AfterRemove(lstBody, ix[0]);
            // After the body indexes change, the joint list's selection is redone.
            ReSelectListCtrl(lstJoint);
            UpdateView_Body();
        }
        public void SwapBody(int ix1, int ix2) {	// 剛体 入れ替え
            if (!PmxEdit.SwapBody(m_pmx, ix1, ix2, UndoManager)) {
                return;
            }
            UpdateList_Body();
            lstBody.SelectedIndex = ix2;
            // The joint list is reselected here too, because a swap also changes body order.
            ReSelectListCtrl(lstJoint);
            UpdateView_Body();
        }
        public void SwapRangeBody(int[] ix, bool up, bool edge) {	// 剛体入れ替え(範囲)
            if (ix.Length == 0) {
                return;
            }

            int top = PmxEdit.SwapRangeBody(m_pmx, ix, up, edge, UndoManager);
            if (top < 0) {
                return;
            }

            UpdateList_Body();
            SetSelectedIndices(lstBody, Enumerable.Range(top, ix.Length).ToArray());
            // The joint list is reselected after a range move of bodies, in the same way as after
            // a single swap.
            ReSelectListCtrl(lstJoint);
            UpdateView_Body();
        }

        public void InsertJoint(PmxLib.PmxJoint joint, int index) {	// ジョイント 追加
            if (!PmxEdit.InsertJoint(m_pmx, joint, index, UndoManager)) {
                return;
            }
            UpdateList_Joint();
            // Unlike the other inserts, the new joint is selected through
            // SetListSelected_AfterRemove at the insertion index, instead of by setting
            // SelectedIndex directly.
            SetListSelected_AfterRemove(lstJoint, index);
            UpdateView_Joint();
        }
        public void RemoveJoints(int[] ix) {	// ジョイント 削除
            if (!PmxEdit.RemoveJoints(m_pmx, ix, UndoManager)) {
                return;
            }
            UpdateList_Joint();
            // The first removed joint is the anchor for the selection after removal.
            SetListSelected_AfterRemove(lstJoint, ix[0]);
            UpdateView_Joint();
        }
        public void SwapJoint(int ix1, int ix2) {	// ジョイント 入れ替え
            if (!PmxEdit.SwapJoint(m_pmx, ix1, ix2, UndoManager)) {
                return;
            }
            UpdateList_Joint();
            lstJoint.SelectedIndex = ix2;
            UpdateView_Joint();
        }
        public void SwapRangeJoint(int[] ix, bool up, bool edge) {	// ジョイント入れ替え(範囲)
            if (ix.Length == 0) {
                return;
            }

            int top = PmxEdit.SwapRangeJoint(m_pmx, ix, up, edge, UndoManager);
            if (top < 0) {
                return;
            }

            UpdateList_Joint();
            SetSelectedIndices(lstJoint, Enumerable.Range(top, ix.Length).ToArray());
            UpdateView_Joint();
        }
        #endregion

        #region ソフトボディ編集系
        public void InsertSoftBody(PmxLib.PmxSoftBody sbody, int index) {	// ソフトボディ 追加
            if (!PmxEdit.InsertSoftBody(m_pmx, sbody, index, UndoManager)) {
                return;
            }
            // Soft body edits refresh only the lists and controls, and never call a view update.
            UpdateList_SoftBody();
            lstSoftBody.SelectedIndex = index;
        }
        public void RemoveSoftBodys(int[] ix) {	// ソフトボディ 削除
            if (!PmxEdit.RemoveSoftBodys(m_pmx, ix, UndoManager)) {
                return;
            }
            UpdateList_SoftBody();
            // The first removed soft body is the anchor for the selection after removal.
            SetListSelected_AfterRemove(lstSoftBody, ix[0]);
        }
        public void SwapSoftBody(int ix1, int ix2) {	// ソフトボディ 入れ替え
            if (!PmxEdit.SwapSoftBody(m_pmx, ix1, ix2, UndoManager)) {
                return;
            }
            UpdateList_SoftBody();
            // The moved soft body is selected at its new position ix2.
            lstSoftBody.SelectedIndex = ix2;
        }
        public void SwapRangeSoftBody(int[] ix, bool up, bool edge) {	// ソフトボディ入れ替え(範囲)
            if (ix.Length == 0) {
                return;
            }

            int top = PmxEdit.SwapRangeSoftBody(m_pmx, ix, up, edge, UndoManager);
            if (top < 0) {
                return;
            }

            // Unlike the other range swaps, this one only checks top and rebuilds the list,
            // without restoring a selection.
            UpdateList_SoftBody();
        }

        public void AddSoftBody_AnchorBody(int sbodyIx, PmxLib.PmxSoftBody.BodyAnchor[] ac) {	// アンカー剛体 追加
            if (!PmxEdit.AddSoftBody_AnchorBody(m_pmx, sbodyIx, ac, UndoManager)) {
                return;
            }
            // Only the soft body's controls are reloaded, and no anchor row is selected.
            SetCtrl_SoftBody(m_pmx.SoftBodyList[sbodyIx], sbodyIx);
        }
        public void RemoveSoftBody_AnchorBody(int sbodyIx, int[] ix) {	// アンカー剛体 削除
            if (!PmxEdit.RemoveSoftBody_AnchorBody(m_pmx, sbodyIx, ix, UndoManager)) {
                return;
            }
            // The soft body's controls are reloaded before the first removed anchor is used as the
            // selection anchor.
            SetCtrl_SoftBody(m_pmx.SoftBodyList[sbodyIx], sbodyIx);
            SetListSelected_AfterRemove(lstSoftBody_AnchorBody, ix[0]);
        }
        public void SwapSoftBody_AnchorBody(int sbodyIx, int ix1, int ix2) {	// アンカー剛体 入れ替え
            if (!PmxEdit.SwapSoftBody_AnchorBody(m_pmx, sbodyIx, ix1, ix2, UndoManager)) {
                return;
            }
            // Only the anchor list of this soft body is rebuilt, and the moved anchor is selected
            // at ix2.
            UpdateList_SoftBody_AnchorBody(m_pmx.SoftBodyList[sbodyIx]);
            lstSoftBody_AnchorBody.SelectedIndex = ix2;
        }
        public void SwapRangeSoftBody_AnchorBody(int sbodyIx, int[] ix, bool up, bool edge) {	// アンカー剛体入れ替え(範囲)
            if (ix.Length == 0) {
                return;
            }

            int top = PmxEdit.SwapRangeSoftBody_AnchorBody(m_pmx, sbodyIx, ix, up, edge, UndoManager);
            if (top < 0) {
                return;
            }

            // The anchor list is rebuilt, and the moved anchors are selected as a consecutive
            // block starting at top.
            UpdateList_SoftBody_AnchorBody(m_pmx.SoftBodyList[sbodyIx]);
            SetSelectedIndices(lstSoftBody_AnchorBody, Enumerable.Range(top, ix.Length).ToArray());
        }
        #endregion
    }
}
