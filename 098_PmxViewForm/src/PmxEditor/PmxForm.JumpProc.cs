/*
 * Wires the list panes of the PMX editor form to keyboard and mouse navigation. Jump boxes move a
 * list to a typed index, or reapply its current selection, when Enter is pressed. Find boxes
 * search item names forward or backward from the current selection and wrap around the ends.
 * Helpers restore a list's selection after its contents are refreshed or an item is removed, and a
 * right-click moves the selection to the clicked row. Setting SelectedIndex to -1 just before the
 * real index makes the change event fire even when the index is unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

using PmxLib;


namespace PmxEditor
{
    internal partial class PmxForm : Form, PEPlugin.Pmx.IPXPmxConnector, PEPlugin.Pmd.IPEPmdConnector, PEPlugin.Form.IPEFormConnector
    {
        #region JumpProc

        #region Find
        /// <summary>
        /// Returns the first index, taken in the order CP.RotateListIndex yields from st in
        /// direction down, whose NXName contains name; an empty list or no match gives -1. Matching
        /// is a case-sensitive substring test.
        /// </summary>
        private int FindIndexContainsName<T>(List<T> list, string name, int st = 0, bool down = true)
            where T : INXName
        {
            if (list.Count <= 0) return -1;

            foreach (var i in CP.RotateListIndex(list, st, down))
            {
                if (list[i].NXName.Contains(name))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Builds a KeyDown handler for a find box; listProc is called on each key press, so the
        /// handler reads the model's current list rather than a copy taken at setup.
        /// </summary>
        private KeyEventHandler FindListProc<T>(TextBox txtCtrl, ListBox lstCtrl, Func<List<T>> listProc)
             where T : INXName
        {
            return (sender, e) =>
            {
                try
                {
                    bool down = true;
                    var list = listProc();
                    if (list == null) return;
                    // Enter and Down search forward, Shift+Enter and Up search backward, and every
                    // other key leaves the selection alone.
                    if (e.KeyCode == Keys.Return)
                    {
                        if (e.Shift) down = false; // 逆方向検索
                    }
                    else if (e.KeyCode == Keys.Up)
                    {
                        down = false;
                    }
                    else if (e.KeyCode == Keys.Down)
                    {
                    }
                    else return;

                    string text = txtCtrl.Text;
                    if (String.IsNullOrEmpty(text)) return;

                    // The search starts one step past the selection so that repeated presses move
                    // on to the next match. With 5 items and row 4 selected, forward gives 5 and
                    // wraps to 0; with row 0 selected, backward gives -1 and wraps to 4.
                    var st = lstCtrl.SelectedIndex;
                    if (st < 0) st = 0;

                    if (down)
                    {
                        ++st;
                        if (st >= list.Count) st = 0; // 順環検索
                    }
                    else
                    {
                        down = false;
                        --st;
                        if (st < 0) st = list.Count - 1;  // 逆環検索
                    }
                    var index = FindIndexContainsName(list, text, st, down);
                    if (index >= 0)
                    {
                        // The reset to -1 makes the selection-changed event fire even when the
                        // match is the row already selected.
                        lstCtrl.SelectedIndex = -1;
                        lstCtrl.SelectedIndex = index;
                    }
                }
                catch (Exception) { }
            };
        }

        /// <summary>
        /// 指定インデックスをリストの範囲内に収めて選択する
        /// 失敗した場合は1つ前を選択し、それも失敗した場合は選択を解除
        /// </summary>
        public static void SetListSelected_AfterRemove(dynamic lstCtrl, int index)
        {
            // lstCtrl is dynamic, so any control with Items.Count and SelectedIndex works. The
            // index is clamped into range: with 3 items an index of 5 selects 2, and -4 selects 0.
            try
            {
                var n = index;
                if (n < 0)
                {
                    n = 0;
                }
                else if (n >= lstCtrl.Items.Count)
                {
                    n = lstCtrl.Items.Count - 1;
                }
                lstCtrl.SelectedIndex = n;
            }
            catch
            {
                // If setting the clamped index throws, the row before index is tried, then -1 to
                // clear the selection.
                try
                {
                    lstCtrl.SelectedIndex = index - 1;
                }
                catch
                {
                    lstCtrl.SelectedIndex = -1;
                }
            }
        }
        #endregion

        #region Jump
        /// <summary>
        /// Hooks up the jump boxes, which fire on Enter, and the find boxes, which fire on KeyDown.
        /// The vertex, face, morph-offset and node-element panes get a jump box but no find box.
        /// </summary>
        private void InitializeJumpCtrl()
        {
            txtVertex_Jump.KeyDown_Enter += JumpCtrlProc(txtVertex_Jump, lstVertex);
            txtFace_Jump.KeyDown_Enter += JumpCtrlProc(txtFace_Jump, lstFace);
            txtMaterial_Jump.KeyDown_Enter += JumpCtrlProc(txtMaterial_Jump, lstMaterial);
            txtBone_Jump.KeyDown_Enter += JumpCtrlProc(txtBone_Jump, lstBone);
            txtMorph_Jump.KeyDown_Enter += JumpCtrlProc(txtMorph_Jump, lstMorph);
            txtMorphOffset_Jump.KeyDown_Enter += JumpCtrlProc(txtMorphOffset_Jump, lstMorphOffset);
            txtNode_Jump.KeyDown_Enter += JumpCtrlProc(txtNode_Jump, lstNode);
            txtNodeElement_Jump.KeyDown_Enter += JumpCtrlProc(txtNodeElement_Jump, lstNodeElement);
            txtBody_Jump.KeyDown_Enter += JumpCtrlProc(txtBody_Jump, lstBody);
            txtJoint_Jump.KeyDown_Enter += JumpCtrlProc(txtJoint_Jump, lstJoint);
            txtSoftBody_Jump.KeyDown_Enter += JumpCtrlProc(txtSoftBody_Jump, lstSoftBody);

            // Find系のイベント登録
            txtMaterial_Find.KeyDown += FindListProc(txtMaterial_Find, lstMaterial, () => Pmx.MaterialList);
            txtBone_Find.KeyDown += FindListProc(txtBone_Find, lstBone, () => Pmx.BoneList);
            txtMorph_Find.KeyDown += FindListProc(txtMorph_Find, lstMorph, () => Pmx.MorphList);
            txtNode_Find.KeyDown += FindListProc(txtNode_Find, lstNode, () => Pmx.NodeList);
            txtBody_Find.KeyDown += FindListProc(txtBody_Find, lstBody, () => Pmx.BodyList);
            txtJoint_Find.KeyDown += FindListProc(txtJoint_Find, lstJoint, () => Pmx.JointList);
            txtSoftBody_Find.KeyDown += FindListProc(txtSoftBody_Find, lstSoftBody, () => Pmx.SoftBodyList);
        }

        /// <summary>
        /// ジャンプ用テキストボックスでEnterが押された時の処理を生成する
        /// </summary>
        private EventHandler<KeyEventArgs> JumpCtrlProc(ETextBox txtCtrl, ListBox lstCtrl)
        {
            // The returned handler ignores an empty list. Any exception is swallowed, so a failed
            // jump leaves the selection as it was.
            return (sender, e) =>
            {
                try
                {
                    int listCount = lstCtrl.Items.Count;
                    if (listCount <= 0) return;

                    int[] indices = null;
                    bool multiselect = false;

                    // A negative TextCount means there is no single index to use. When IsMultiText
                    // is true, the current selection is reapplied instead, and the first selected
                    // row is kept for the range check.
                    int index = txtCtrl.TextCount;
                    if (index < 0)
                    {
                        if (txtCtrl.IsMultiText)
                        {
                            indices = GetSelectedIndices(lstCtrl, true);
                            if (indices.Length == 0) return;
                            index = indices[0];
                            multiselect = true;
                        }
                        else
                        {
                            return;
                        }
                    }
                    // Indices past the end go to the last row: with 10 items, 100 becomes 9.
                    if (listCount <= index) index = listCount - 1;

                    if (0 <= index && index < listCount)
                    {
                        if (multiselect == false)
                        {
                            lstCtrl.SelectedIndex = -1;
                            lstCtrl.SelectedIndex = index;
                        }
                        else
                        {
                            // In multi-select mode, the saved indices are written back as they
                            // were, rather than selecting a single row.
                            SetSelectedIndices(lstCtrl, indices);
                        }
                    }
                }
                catch (Exception) { }
            };
        }

        /// <summary>
        /// Same as the WinForms overload, but for a WPF ListBox. UnselectAll clears the old
        /// selection, and the result is scrolled into view. In multi-select mode the selection is
        /// not changed and only its SelectedItem is scrolled to.
        /// </summary>
        private EventHandler<KeyEventArgs> JumpCtrlProc(ETextBox txtCtrl, System.Windows.Controls.ListBox lstCtrl)
        {
            return (sender, e) =>
            {
                try
                {
                    int listCount = lstCtrl.Items.Count;
                    if (listCount <= 0) return;

                    bool multiselect = false;

                    int index = txtCtrl.TextCount;
                    if (index < 0)
                    {
                        if (txtCtrl.IsMultiText)
                        {
                            var indices = GetSelectedIndices(lstCtrl, true);
                            if (indices.Length == 0) return;
                            index = indices[0];
                            multiselect = true;
                        }
                        else
                        {
                            return;
                        }
                    }
                    if (listCount <= index) index = listCount - 1;

                    if (0 <= index && index < listCount)
                    {
                        if (multiselect == false)
                        {
                            lstCtrl.UnselectAll();
                            lstCtrl.SelectedIndex = index;
                        }
                        // When nothing is selected, SelectedItem is null. Any exception from
                        // ScrollIntoView is swallowed by the catch below.
                        lstCtrl.ScrollIntoView(lstCtrl.SelectedItem);
                    }
                }
                catch (Exception) { }
            };
        }
        #endregion
        #endregion

        #region public static void ReSelectListCtrl(ListBox lstCtrl, Action listUpdate = null)
        /// <summary>
        /// Saves the selection, runs listUpdate, then selects the same rows again so that views
        /// bound to the selection refresh. Saving first matters because listUpdate may clear or
        /// shift the selection. With nothing selected, listUpdate is not run at all.
        /// </summary>
        public static void ReSelectListCtrl(ListBox lstCtrl, Action listUpdate = null)
        {
            if (lstCtrl.SelectedItems.Count == 1)
            {
                int index = lstCtrl.SelectedIndex;
                if (listUpdate != null) listUpdate(); // list と selectindexの更新がトリガでViewModelの更新がトリガされる.
                lstCtrl.SelectedIndex = -1;
                lstCtrl.SelectedIndex = index;
            }
            else if (lstCtrl.SelectedItems.Count >= 1)
            {
                // With several rows selected, every index is saved so that the whole selection can
                // be restored after ClearSelected.
                var indices = GetSelectedIndices(lstCtrl, true);
                if (listUpdate != null) listUpdate(); // list と selectindexの更新がトリガでViewModelの更新がトリガされる.
                lstCtrl.ClearSelected();
                SetSelectedIndices(lstCtrl, indices);
            }
        }

        /// <summary>
        /// Dynamic variant for controls exposing SelectedIndex. Unlike the ListBox overload, it
        /// always runs listUpdate and keeps only one index. afterProc runs after the index has been
        /// restored.
        /// </summary>
        public static void ReSelectListCtrl(dynamic lstCtrl, Action listUpdate = null, Action afterProc = null)
        {
            int index = lstCtrl.SelectedIndex;
            if (listUpdate != null) listUpdate(); // list と selectindexの更新がトリガでViewModelの更新がトリガされる.
            lstCtrl.SelectedIndex = -1;
            lstCtrl.SelectedIndex = index;
            if (afterProc != null) afterProc();
        }
        #endregion


        // ListBox rightCtrlSelect
        private void Event_ListBoxRightClickSelected(object sender, MouseEventArgs e)
        {
            try
            {
                // Only right clicks on a ListBox are handled. IndexFromPoint returns a negative
                // value when the click is below the last item, so such clicks are ignored.
                var lst = sender as ListBox;
                if (lst == null) return;
                if (e.Button == MouseButtons.Right)
                {
                    int index = lst.IndexFromPoint(e.Location);
                    if (index >= 0)
                    {
                        // With one row or none selected, the selection is reset before the clicked
                        // row is selected, so the row becomes the only selection. With several
                        // rows selected, the existing selection is not cleared first.
                        if (lst.SelectedIndices.Count <= 1)
                        {
                            lst.SelectedIndex = -1;
                        }
                        lst.SelectedIndex = index;
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Attaches the right-click selection to the material, bone, morph, node, node-element,
        /// body, joint and soft-body lists, but not to the vertex, face or morph-offset lists.
        /// </summary>
        private void SetEvent_ListRightClick()
        {
            lstMaterial.MouseDown += Event_ListBoxRightClickSelected;
            lstBone.MouseDown += Event_ListBoxRightClickSelected;
            lstMorph.MouseDown += Event_ListBoxRightClickSelected;
            lstNode.MouseDown += Event_ListBoxRightClickSelected;
            lstNodeElement.MouseDown += Event_ListBoxRightClickSelected;
            lstBody.MouseDown += Event_ListBoxRightClickSelected;
            lstJoint.MouseDown += Event_ListBoxRightClickSelected;
            lstSoftBody.MouseDown += Event_ListBoxRightClickSelected;
        }
    }
}
