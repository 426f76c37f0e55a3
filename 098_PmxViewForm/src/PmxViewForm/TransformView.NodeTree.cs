/*
 * Connects a TransformView's IK checklist, display-node tree and bone tree to the current model.
 * The IK list mirrors TransformModel.EnumIKBone by position. While m_eventFlag is set,
 * programmatic check changes are kept from being written back to the IK enable flags.
 * UpdateTreeNode rebuilds both trees through NodeSelector, then fills reverse tables from bone
 * index to tree node. Selecting a tree entry calls SetBoneSelected or SetMorphSelected.
 * InitializeNodeSelector must run first, because it creates the shared image list and every table
 * the other methods clear and fill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Form;
using PEPlugin.Pmd;
using PEPlugin.View;
using PEPlugin.Pmx;
using InputTextMaterial = System.Windows.Forms.TextBox;
using InputTextRigid = System.Windows.Forms.TextBox;
using InputTextBone = System.Windows.Forms.TextBox;
using InputTextBoard = System.Windows.Forms.TextBox;
using InputTextMorph = System.Windows.Forms.TextBox;
using PmxLib;
using PmxEditor;
using InputTextJoint = System.Windows.Forms.TextBox;
using System.Diagnostics;
using SlimDX;
using VectorCopyOption = PmxEditor.VectorCopyContextMenu.ContextMenu;

namespace PmxViewForm
{
    partial class TransformView : IPETransformViewConnector
    {
        #region [HandleEvent]

        /// <summary>
        /// IK bones shown in clIK; item i of the checklist corresponds to IK[i].
        /// </summary>
        public PmxEditor.TransformBoneData[] IK
        {
            get;
            private set;
        }

        /// <summary>
        /// Initialize IK list
        /// </summary>
        public void InitializeIKList()
        {
            var pmx = TransDraw.Pmx;
            clIK.Items.Clear();
            // Rebuilt on every call, so check states must be re-read from the new array by
            // RefferIKState.
            IK = TransDraw.TransformModel.EnumIKBone();

            for (int i = 0; i < IK.Length; i++)
            {
                string iitm = string.Format("{0} : {1}", i, IK[i].Bone.Name);
                clIK.Items.Add(iitm);
            }

            RefferIKState();
            clIK.SelectedIndex = -1;
        }

        /// <summary>
        /// Referrence IK list check state
        /// </summary>
        public void RefferIKState()
        {
            // Clears all checks without touching the model (init is false). The loop then copies
            // each IK bone's Enable flag into its item while m_eventFlag keeps clIK_ItemCheck from
            // writing back. Exceptions are swallowed, and finally re-arms the handler.
            CheckAllItemCheck(false, false);
            try
            {
                m_eventFlag = true;
                for (int i = 0; i < IK.Length; i++)
                {
                    clIK.SetItemChecked(i, IK[i].IK.Enable);
                }                
            }
            catch
            {
            }
            finally
            {
                m_eventFlag = false;
            }
        }

        /// <summary>
        /// Check IK items
        /// </summary>
        /// <param name="flag"></param>
        /// <param name="init"></param>
        private void CheckAllItemCheck(bool flag, bool init)
        {
            // Sets every item to flag with ItemCheck suppressed. When init is true, it also writes
            // flag straight into every IK bone's Enable, because the suppressed handler will not
            // do it.
            try
            {
                m_eventFlag = true;
                int cnt = clIK.Items.Count;
                for (int i = 0; i < cnt; i++)
                {
                    clIK.SetItemChecked(i, flag);
                }

                if (init)
                {
                    m_eventFlag = false;
                    for (int i = 0; i < IK.Length; i++)
                    {
                        IK[i].IK.Enable = flag;
                    }
                }

            }
            catch
            {
            }
            finally
            {
                m_eventFlag = false;
            }
        }

        /// <summary>
        /// Writes a user's check change into the matching IK bone. Any state other than Checked,
        /// such as Indeterminate, disables it.
        /// </summary>
        private void clIK_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            try
            {
                if(m_eventFlag)
                    return;
                bool flag = false;
                if (e.NewValue == CheckState.Checked)
                {
                    flag = true;
                }
                else if (e.NewValue == CheckState.Unchecked)
                {
                    flag = false;
                }
                IK[e.Index].IK.Enable = flag;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("[{0}] {1}", MethodBase.GetCurrentMethod().Name, ex.Message);
            }
        }

        private void CMenuItem_IKOn_Click(object sender, EventArgs e)
        {
            try
            {
                CheckAllItemCheck(true, true);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("[{0}] {1}", MethodBase.GetCurrentMethod().Name, ex.Message);
            }
        }
        private void CMenuItem_IKOff_Click(object sender, EventArgs e)
        {
            try
            {
                CheckAllItemCheck(false, true);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("[{0}] {1}", MethodBase.GetCurrentMethod().Name, ex.Message);
            }
        }

        /// <summary>
        /// Maps bone name to index; when names repeat, the lowest index is kept.
        /// </summary>
        private Dictionary<string, int> GetTable_BoneNameToIndex(PmxEditor.PmxS pmx)
        {
            Dictionary<string, int> nametable = new Dictionary<string, int>();
            for (int i = 0, c = pmx.BoneList.Count; i < c; i++)
            {
                string bname = pmx.BoneList[i].Name;
                if (!nametable.ContainsKey(bname))
                {
                    nametable.Add(bname, i);
                }
            }
            return nametable;
        }

        /// <summary>
        /// Snapshot of check states by position, for IKList_RestoreCheckState.
        /// </summary>
        public void IKList_StoreCheckState()
        {
            int c = clIK.Items.Count;
            m_chkState = new bool[c];
            for (int i = 0; i < c; i++)
            {
                m_chkState[i] = clIK.GetItemChecked(i);
            }
        }
        /// <summary>
        /// Restores only when the item count still matches the snapshot. m_eventFlag is not set
        /// here, so each SetItemChecked raises ItemCheck and also writes the state into
        /// IK[i].IK.Enable.
        /// </summary>
        public void IKList_RestoreCheckState()
        {
            if (m_chkState == null)
                return;
            if (clIK.Items.Count != m_chkState.Length)
                return;
            int c = Math.Min(clIK.Items.Count, m_chkState.Length);
            for (int i = 0; i < c; i++)
            {
                clIK.SetItemChecked(i, m_chkState[i]);
            }
        }

        #endregion [HandleEvent]

        #region extFunc(ノード/ボーンツリー)

        //----------------------------------------
        // [ノード選択/ボーンツリー用ファンクション]

        #region [ノードtvNode]

        public void InitializeNodeSelector()
        {
            // One image list serves both tree views, so icon indices mean the same in each.
            m_imagList = NodeSelector.CreateNodeImag();
            tvNode.ImageList = m_imagList;
            tvBoneTree.ImageList = m_imagList;
            m_nodeTable = new Dictionary<TreeNode, NodeSelector.NodeItem>();
            m_nodeToBoneTable = new Dictionary<TreeNode, int>();
            m_bxToNodeTable = new Dictionary<int, TreeNode>();
            m_bxToTreeNodeTable = new Dictionary<int, TreeNode>();
            m_exNodeStoreTable = new Dictionary<string, int>();
        }

        private void MenuItem_Node_Update_Click(object sender, EventArgs e)
        {
            try
            {
                UpdateTreeNode();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("[{0}] {1}", MethodBase.GetCurrentMethod().Name, ex.Message);
            }
        }

        /// <summary>
        /// ツリーを全展開
        /// </summary>
        private void MenuItem_Expand_Click(object sender, EventArgs e)
        {
            try
            {
                // Tab 1 holds the node tree and tab 2 the bone tree; other tabs do nothing.
                if (tabBoneNode.SelectedIndex == 1)
                {
                    tvNode.ExpandAll();
                }
                else if (tabBoneNode.SelectedIndex == 2)
                {
                    tvBoneTree.ExpandAll();
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("[{0}] {1}", MethodBase.GetCurrentMethod().Name, ex.Message);
            }
        }

        /// <summary>
        /// ツリーを更新
        /// </summary>
        public void UpdateCtrl()
        {
            // Skipped entirely when auto-update is off; the Update menu item calls UpdateTreeNode
            // directly.
            if (!this.MenuItem_AutoUpdate.Checked)
                return;

            UpdateTreeNode();
        }
        private void UpdateTreeNode()
        {
            // The trees are built from FixPmx, but the selection handlers range-check indices
            // against TransDraw.Pmx.
            var pmx = TransDraw.FixPmx;
            m_nodeTable.Clear();
            TreeNode rootNode = NodeSelector.CreatePmxNode(pmx, m_nodeTable, MenuItem_Unreg.Checked);
            tvNode.Nodes.Clear();
            tvNode.Nodes.Add(rootNode);
            rootNode.Expand();

            // A bone listed in several display nodes maps to whichever of its tree nodes the
            // dictionary enumerates first.
            m_bxToNodeTable.Clear();
            foreach (var tn in m_nodeTable.Keys)
            {
                NodeSelector.NodeItem itm = m_nodeTable[tn];
                if (!itm.IsBone)
                    continue;
                if (!m_bxToNodeTable.ContainsKey(itm.Item))
                {
                    m_bxToNodeTable.Add(itm.Item, tn);
                }
            }

            m_nodeToBoneTable.Clear();
            TreeNode boneRoot = NodeSelector.CreateTransBoneTreeNode(pmx,TransDraw.TransformModel, m_nodeToBoneTable);
            tvBoneTree.Nodes.Clear();
            tvBoneTree.Nodes.Add(boneRoot);
            tvBoneTree.ExpandAll();

            m_bxToTreeNodeTable.Clear();
            foreach (var tn in m_nodeToBoneTable.Keys)
            {
                int bx = m_nodeToBoneTable[tn];
                if (!m_bxToTreeNodeTable.ContainsKey(bx))
                {
                    m_bxToTreeNodeTable.Add(bx, tn);
                }
            }
        }

        /// <summary>
        /// Ignored while m_initFlag is set and for group entries, which carry Item = -1.
        /// </summary>
        private void SelectFromNodeElement(NodeSelector.NodeItem item)
        {
            if (m_initFlag)
                return;

            if (item.Item < 0)
                return;

            var pmx = TransDraw.Pmx;
            if (item.IsBone)
            {
                if (CP.InRange(pmx.BoneList, item.Item))
                {
                    SetBoneSelected(item.Item);
                }
            }
            else
            {
                if (CP.InRange(pmx.MorphList, item.Item))
                {
                    SetMorphSelected(item.Item);
                }
            }
        }

        private void tvNode_SelectNode(TreeNode node)
        {
            if (node == null)
                return;

            if (m_nodeTable.ContainsKey(node))
            {
                SelectFromNodeElement(m_nodeTable[node]);
            }
        }
        private void tvNode_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                TreeNode selnode = tvNode.SelectedNode;
                if (selnode == null)
                    return;
                tvNode_SelectNode(selnode);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("[{0}] {1}", MethodBase.GetCurrentMethod().Name, ex.Message);
            }
        }

        /// <summary>
        /// ノードツリーのマウスクリック
        /// </summary>
        private void tvNode_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            try
            {
                // Acts only on a click on the node that is already selected. AfterSelect does not
                // fire when the selection is unchanged, so a second click re-applies the
                // selection.
                if (e.Node != tvNode.SelectedNode)
                    return;

                TreeNode selnode = e.Node;
                if (selnode == null)
                    return;
                tvNode_SelectNode(selnode);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("[{0}] {1}", MethodBase.GetCurrentMethod().Name, ex.Message);
            }
        }

        /// <summary>
        /// ルート直下ノードの
        /// 展開状態を記憶
        /// </summary>
        public void BackupNodeExpand()
        {
            // Records the text of each expanded top-level group; the stored index is not read
            // back. Restoring matches by text, so groups with the same name all expand.
            m_exNodeStoreTable.Clear();
            if (tvNode.Nodes.Count <= 0)
                return;
            TreeNode rootNode = tvNode.Nodes[0];

            for (int i = 0; i < rootNode.Nodes.Count; i++)
            {
                string tkey = rootNode.Nodes[i].Text;
                if (string.IsNullOrEmpty(tkey))
                    continue;

                if(!m_exNodeStoreTable.ContainsKey(tkey) && rootNode.Nodes[i].IsExpanded)
                {
                    m_exNodeStoreTable.Add(tkey, i);
                }
            }
        }
        /// <summary>
        /// ノードを記憶状態に復帰
        /// </summary>
        public void RestoreNodeExpand()
        {
            if (tvNode.Nodes.Count <= 0)
                return;
            TreeNode rootNode = tvNode.Nodes[0];
            for (int i = 0; i < rootNode.Nodes.Count; i++)
            {
                string tkey = rootNode.Nodes[i].Text;
                if (m_exNodeStoreTable.ContainsKey(tkey))
                {
                    rootNode.Nodes[i].Expand();
                }
            }
        }

        #endregion [ノードtvNode]

        #region [ボーンツリーtvBoneTree]

        private void tvBoneTree_SelectNode(TreeNode node)
        {
            if (node == null)
                return;

            string nodetxt = node.Text;
            if (node.ImageIndex == (int)NodeSelector.NodeImagIndex.Bone_Bad1)
            {
                nodetxt += " - ボーン順が不正(親子系列で正しく変形できません)";
            }

            // Maps the clicked bone-tree node to its bone index and selects that bone if the index
            // is in range.
            if (m_nodeToBoneTable.ContainsKey(node))
            {
                int boneindex = m_nodeToBoneTable[node];
                if (CP.InRange(TransDraw.Pmx.BoneList, boneindex))
                {
                    SetBoneSelected(boneindex);
                }
            }
        }
        private void tvBoneTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                TreeNode selnode = tvBoneTree.SelectedNode;
                if (selnode == null)
                    return;

                tvBoneTree_SelectNode(selnode);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("[{0}] {1}", MethodBase.GetCurrentMethod().Name, ex.Message);
            }
        }

        /// <summary>
        /// ツリーのマウスクリック
        /// </summary>
        private void tvBoneTree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            try
            {
                if (e.Node != tvBoneTree.SelectedNode)
                    return;
                TreeNode selnode = e.Node;
                if (selnode == null)
                    return;
                tvBoneTree_SelectNode(selnode);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("[{0}] {1}", MethodBase.GetCurrentMethod().Name, ex.Message);
            }
        }

        #endregion [ボーンツリーtvBoneTree]

        private void ReleaseNodeImag()
        {
            // Nulls the field so a second call does nothing.
            if (m_imagList != null)
            {
                NodeSelector.ReleaseImageList(m_imagList);
                m_imagList = null;
            }
        }

        private void MenuItem_Unreg_Click(object sender, EventArgs e)
        {
            try
            {
                MenuItem_Unreg.Checked = !MenuItem_Unreg.Checked;
                // Expansion is saved before and restored after the rebuild, because UpdateTreeNode
                // replaces every TreeNode and would leave all groups collapsed.
                BackupNodeExpand();
                UpdateTreeNode();
                RestoreNodeExpand();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("[{0}] {1}", MethodBase.GetCurrentMethod().Name, ex.Message);
            }
        }

        #endregion [extFunc(ノード/ボーンツリー)]

        #region [Static]

        internal static PmxEditor.VectorCopyContextMenu.EventObjcet AsControls(TextBox[] ctrls)
        {
            // Wraps the text boxes for PmxEditor's vector copy context menu with Cancel_Ctrl set;
            // the two other constructor arguments are null.
            return new VectorCopyContextMenu.EventObjcet(ctrls, null, null) { Cancel_Ctrl = true };
        }
        #endregion [Static]

        #region [列挙型]

        private enum BoneEditType
        {
            Move = 0,
            Rotate = 1,
        }

        private enum DragLabelAxis
        {
            X = 0,
            Y = 1,
            Z = 2,
        }

        #endregion [列挙型]
    }
}
