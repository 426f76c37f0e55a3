/*
 * Shows the current model's bones as a parent-child tree and makes the bone clicked in the tree
 * the view's only selected bone. ReadTree works in two passes. First it creates one node per bone,
 * keyed by the bone object, with the bone index in Tag. Then it hangs each node under its parent's
 * node, or at the root. Tags hold indices, so the tree must be rebuilt with the update button
 * after bones are added, removed or reordered.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmx;

namespace ViewBoneTree
{
    /// <summary>
    /// ボーン選択表示: ボーンを親子のツリーで表示し、選んだボーンをビューで選択する
    /// </summary>
    public class MainForm : Form
    {
        private IPERunArgs args;
        private TreeView BoneTree;
        private Button UpdateTree;

        public MainForm()
        {
            this.BoneTree = new TreeView();
            this.BoneTree.Name = "BoneTree";
            // The highlight stays visible while focus is in the main view.
            this.BoneTree.HideSelection = false;
            this.BoneTree.Location = new Point(12, 12);
            this.BoneTree.Size = new Size(220, 320);
            this.BoneTree.AfterSelect += new TreeViewEventHandler(this.BoneTree_AfterSelect);

            this.UpdateTree = new Button();
            this.UpdateTree.Name = "UpdateTree";
            this.UpdateTree.Text = "更新";
            this.UpdateTree.Location = new Point(157, 340);
            this.UpdateTree.Size = new Size(75, 23);
            this.UpdateTree.Click += new EventHandler(this.UpdateTree_Click);

            this.Controls.Add(this.BoneTree);
            this.Controls.Add(this.UpdateTree);
            this.ClientSize = new Size(244, 375);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Text = "ボーン選択";
            this.FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
        }

        public void SetHostArgs(IPERunArgs args)
        {
            this.args = args;
            ReadTree();
        }

        /// <summary>
        /// モデルのボーンで親子ツリーを作り直す(ノードのTagはボーンのインデックス)
        /// </summary>
        private void ReadTree()
        {
            IPXPmx pmx = args.Host.Connector.Pmx.GetCurrentState();
            // Nodes are keyed by bone object because Parent gives an object, not an index. All
            // nodes exist before linking, so a parent listed after its child can still be found.
            Dictionary<IPXBone, TreeNode> nodes = new Dictionary<IPXBone, TreeNode>();
            for (int i = 0; i < pmx.Bone.Count; i++)
            {
                TreeNode node = new TreeNode(pmx.Bone[i].Name);
                node.Tag = i;
                nodes.Add(pmx.Bone[i], node);
            }

            // Redrawing is suspended while the tree is cleared, rebuilt and expanded, then resumed
            // by EndUpdate.
            this.BoneTree.BeginUpdate();
            this.BoneTree.Nodes.Clear();
            for (int i = 0; i < pmx.Bone.Count; i++)
            {
                IPXBone parent = pmx.Bone[i].Parent;
                if (parent != null)
                {
                    // nodes[parent] throws KeyNotFoundException if the parent is not one of this
                    // model's bones.
                    nodes[parent].Nodes.Add(nodes[pmx.Bone[i]]);
                }
                else
                {
                    this.BoneTree.Nodes.Add(nodes[pmx.Bone[i]]);
                }
            }
            this.BoneTree.ExpandAll();
            this.BoneTree.EndUpdate();
        }

        private void BoneTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The view's bone selection is replaced by this single index; for example, Tag 5
            // selects only bone 5.
            args.Host.Connector.View.PmxView.SetSelectedBoneIndices(new int[] { (int)e.Node.Tag });
            args.Host.Connector.View.PmxView.UpdateView();
        }

        private void UpdateTree_Click(object sender, EventArgs e)
        {
            ReadTree();
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // ×で閉じても破棄せずに隠す(プラグイン側で表示を切り替える)
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Visible = false;
            }
        }
    }
}
