/*
 * Handles anchor edits made in the skeleton view's side panel: a guide-type combo, a radius check
 * box and a set of text boxes that apply their value when Enter is pressed. Each handler finds the
 * anchor selected in the bone/anchor tree and records undo state before changing it. It then
 * writes the new value and refreshes the tree label, the drawing, or both. A guide-type change can
 * also be copied to the mirror anchor when mirror-edit sync is on. The text boxes respond to Enter
 * only after InitailizeTextEvent has run.
 */
using PmxEditor;
using PmxLib;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SlimDX;

namespace PmxViewForm
{
    internal partial class PmxSkeletonView : Form
    {
        #region ハンドラ
        /// <summary>
        /// The combo's SelectedIndex is cast straight to AnchorGuideType, so the combo items must
        /// stay in the same order as the enum. This handler relabels tree nodes but asks PmxDraw
        /// for no redraw.
        /// </summary>
        private void cmbWeightGuide_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Changes raised while the panel is being filled are skipped, so they neither
                // modify the anchor nor record undo.
                if (m_initFlag) // 初期化中
                    return;
                if (PmxDraw == null || Pmx.Skeleton == null)
                    return;

                int selectIndex;
                Anchor anchor = GetNodeSelectedAnchor(out selectIndex);
                if (anchor == null)
                    return;

                // Sync needs both an existing mirror and the menu check. The undo type is chosen
                // so that an undo restores both anchors together.
                bool syncFlag = Pmx.Skeleton.AnchorManager.ContainsMirrorAnchor(anchor) && MenuItem_MirrorEditSync.Checked;
                if (syncFlag)
                    UndoManager.SetUndo(LegacyUndoType.AnchorWithMirror, selectIndex);
                else
                    UndoManager.SetUndo(LegacyUndoType.Anchor, selectIndex);

                int mirrorIndex;
                // mirrorAnchor is only dereferenced when syncFlag is true, and
                // ContainsMirrorAnchor has then confirmed that a mirror exists.
                Anchor mirrorAnchor = Pmx.Skeleton.AnchorManager.GetMirrorAnchor(anchor, out mirrorIndex);

                anchor.GuideType = (AnchorGuideType)cmbWeightGuide.SelectedIndex;
                if (syncFlag)
                    mirrorAnchor.GuideType = (AnchorGuideType)cmbWeightGuide.SelectedIndex;

                TreeNode node = tvBoneAnchor.SelectedNode;

                if (node != null)
                {
                    SetNodeName_AnchorList(node, anchor, selectIndex);

                    // The mirror's label is refreshed only when the mirror has a node in
                    // m_acToNodeTable.
                    if (syncFlag && m_acToNodeTable.ContainsKey(mirrorIndex))
                    {
                        TreeNode node2 = m_acToNodeTable[mirrorIndex];
                        SetNodeName_AnchorList(node2, mirrorAnchor, mirrorIndex);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// FixR is stored as the inverse of the check box, so a checked box sets FixR to false.
        /// </summary>
        private void chkFixR_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) // 初期化中
                    return;
                if (PmxDraw == null || Pmx.Skeleton == null)
                    return;

                int index;
                Anchor anchor = GetNodeSelectedAnchor(out index);
                if (anchor == null)
                    return;
                // Undo is recorded before the IRAnchor test, so it is pushed even when the method
                // then returns without a change.
                UndoManager.SetUndo(LegacyUndoType.Anchor, index);

                if (anchor is IRAnchor)
                    (anchor as IRAnchor).FixR = !chkFixR.Checked;
                else
                    return;

                // The anchor drawing is rebuilt so the new radius mode shows at once.
                PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });

                // チェック状態の変更は半径テキストに反映させなければならない
                TreeNode node = tvBoneAnchor.SelectedNode;
                // Clearing SelectedNode and then restoring it makes the tree raise its selection
                // change again, which reloads the panel from the anchor.
                tvBoneAnchor.SelectedNode = null;
                tvBoneAnchor.SelectedNode = node;
            }
            catch (Exception)
            {
            }
        }
        #endregion



        #region テキストイベント
        /// <summary>
        /// Each call adds the handler again, so calling this twice would run every Enter edit
        /// twice.
        /// </summary>
        void InitailizeTextEvent()
        {
            txtAnchorName.KeyDown += Event_Text_KeyDown;
            txtVertex_PosX.KeyDown += Event_Text_KeyDown;
            txtVertex_PosY.KeyDown += Event_Text_KeyDown;
            txtVertex_PosZ.KeyDown += Event_Text_KeyDown;
            txtVertex_R.KeyDown += Event_Text_KeyDown;
            txtMaskMaterial.KeyDown += Event_Text_KeyDown;
            txtExceptMaterial.KeyDown += Event_Text_KeyDown;
            txtMaskVertex.KeyDown += Event_Text_KeyDown;
            txtExceptVertex.KeyDown += Event_Text_KeyDown;
        }

        /// <summary>
        /// Pressing Enter commits the box's text to the selected anchor. Any other key is ignored
        /// here.
        /// </summary>
        void Event_Text_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (PmxDraw == null || Pmx.Skeleton == null)
                    return;
                if (e.KeyCode != Keys.Enter)
                    return;

                TextBox txt = sender as TextBox;
                if (txt == null)
                    return;

                int selectIndex;
                PmxEditor.Anchor anchor = GetNodeSelectedAnchor(out selectIndex);
                if (anchor == null)
                    return;
                // The undo snapshot is taken before any edit but is pushed only later when flag is
                // set. A rejected or unchanged edit therefore leaves no undo entry.
                LegacyUndoBuffer undoBuffer = UndoManager.ConvertUndoBuffer(LegacyUndoType.Anchor, selectIndex, true);

                bool flag = false;
                bool flag_name = false;
                float val;

                if (txt == txtAnchorName) // アンカー名
                {
                    // 名前に * が付くので TreeNode.Text は使用しない
                    string text = txtAnchorName.Text;

                    // 空で無いか
                    if (string.IsNullOrEmpty(text))
                    {
                        MessageBox.Show("空名は設定できません."
                            , "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        txtAnchorName.Text = anchor.Name;
                        return;
                    }

                    // 重複しないか
                    var table = Pmx.Skeleton.AnchorManager.AnchorList.ListToTable(index => Pmx.Skeleton.AnchorManager.AnchorList[index].Name);
                    if (table.ContainsKey(text))
                    {
                        MessageBox.Show("別アンカーと同じ名称は設定できません."
                            , "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        txtAnchorName.Text = anchor.Name;
                        return;
                    }

                    anchor.Name = text;
                    flag = true;
                    flag_name = true;
                }
                else if (txt == txtVertex_PosX || txt == txtVertex_PosY || txt == txtVertex_PosZ)
                {
                    // Any of the three boxes re-parses all three. A component whose text fails
                    // float.TryParse keeps its old value. An out-of-range index from
                    // cmbVertexIndex changes nothing and records no undo.
                    int index = cmbVertexIndex.SelectedIndex;
                    if (anchor.Position.InRange(index))
                    {
                        if (float.TryParse(txtVertex_PosX.Text, out val))
                        {
                            anchor.Position[index].X = val;
                            flag = true;
                        }

                        if (float.TryParse(txtVertex_PosY.Text, out val))
                        {
                            anchor.Position[index].Y = val;
                            flag = true;
                        }

                        if (float.TryParse(txtVertex_PosZ.Text, out val))
                        {
                            anchor.Position[index].Z = val;
                            flag = true;
                        }
                    }
                }
                else if (txt == txtVertex_R)
                {
                    // Radius text is applied only to IRAnchor instances through SetR. For other
                    // anchors, or for unparseable text, nothing changes.
                    if (anchor is IRAnchor && float.TryParse(txtVertex_R.Text, out val))
                    {
                        (anchor as IRAnchor).SetR(val);
                        flag = true;
                    }
                }
                else if (txt == txtMaskMaterial)
                {
                    // The list is replaced wholesale by the numbers parsed from the box. An empty
                    // box leaves an empty list, and that still counts as a change.
                    anchor.MaskMaterialList.Clear();
                    if (txtMaskMaterial.Text.Length > 0)
                        anchor.MaskMaterialList.AddRange(CE.SeparateTextToNum(txtMaskMaterial.Text));

                    flag = true;
                }
                else if (txt == txtExceptMaterial)
                {
                    // Works like the mask-material case, but on the except-material list.
                    anchor.ExceptMaterialList.Clear();
                    if (txtExceptMaterial.Text.Length > 0)
                        anchor.ExceptMaterialList.AddRange(CE.SeparateTextToNum(txtExceptMaterial.Text));

                    flag = true;
                }
                else if (txt == txtMaskVertex)
                {
                    // Works like the material cases, but on the mask-vertex list.
                    anchor.MaskVertexList.Clear();
                    if (txtMaskVertex.Text.Length > 0)
                        anchor.MaskVertexList.AddRange(CE.SeparateTextToNum(txtMaskVertex.Text));

                    flag = true;
                }
                else if (txt == txtExceptVertex)
                {
                    // Works like the material cases, but on the except-vertex list.
                    anchor.ExceptVertexList.Clear();
                    if (txtExceptVertex.Text.Length > 0)
                        anchor.ExceptVertexList.AddRange(CE.SeparateTextToNum(txtExceptVertex.Text));

                    flag = true;
                }

                // All accepted edits share this commit: push the snapshot, relabel if needed, then
                // redraw the anchors.
                if (flag)
                {
                    UndoManager.SetUndo(undoBuffer);

                    // Only a name change alters the tree label, so other fields skip the relabel.
                    if (flag_name)
                    {
                        TreeNode node = tvBoneAnchor.SelectedNode;
                        if (node != null)
                            SetNodeName_AnchorList(node, anchor, selectIndex);
                    }

                    PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
