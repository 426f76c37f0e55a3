/*
 * Shows one assembly's types as a tree, the selected type's members as a list, and explanation
 * text below them. On a double-click it raises an event that carries a name to paste. Initialize
 * loads the DLL through ElementLoader, resets the selection state and puts the loader's root node
 * in the tree. Selecting a tree node stores its element info in m_info, and the member handlers
 * index into that info. When CanUserClose is false, a close by the user only hides the form so it
 * can be shown again.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace PESystemPlugin.CSScript
{
    /// <summary>
    /// プラグインデータ一覧: DLLの型(ツリー)とそのメンバ(リスト)、説明を表示し、ダブルクリックで名前を貼り付ける
    /// </summary>
    class DllElementView : Form
    {
        public class PasteEventArgs : EventArgs
        {
            public string PasteText { get; set; }
        }

        private SplitContainer splitContainer1;
        private TreeView treeElement;
        private ListBox lstMember;
        private TextBox txtExplain;

        /// <summary>
        /// Info for the selected tree node, or null when nothing is selected or the node has no
        /// info; the member handlers return early while it is null.
        /// </summary>
        private AssemblyElementInfo m_info;

        public DllElementLoader ElementLoader { get; private set; }

        public bool CanUserClose { get; set; }

        public event EventHandler<PasteEventArgs> ElementPasted;

        public event EventHandler<PasteEventArgs> MemberPasted;

        public DllElementView()
        {
            InitializeComponent();
            ElementLoader = new DllElementLoader();
            CanUserClose = true;
        }

        public void Initialize(string dllPath)
        {
            ElementLoader.LoadFromAssembly(dllPath);

            // Clears the previous DLL's selection, members and text so that no list index points
            // into stale member data.
            m_info = null;
            lstMember.Items.Clear();
            txtExplain.Text = "";

            // The root shows only the file name, so "C:\x\Foo.dll" gives "Foo.dll".
            ElementLoader.RootNode.Text = Path.GetFileName(dllPath);
            treeElement.Nodes.Clear();
            treeElement.Nodes.Add(ElementLoader.RootNode);
            ElementLoader.RootNode.Expand();
        }

        private void treeElement_AfterSelect(object sender, TreeViewEventArgs e)
        {
            m_info = ElementLoader.GetElementInfo(e.Node);

            lstMember.Items.Clear();
            txtExplain.Text = "";
            if (m_info == null)
                return;

            // Names are added in Members order, so list index i is m_info.Members[i], which both
            // member handlers rely on.
            foreach (var member in m_info.Members)
                lstMember.Items.Add(member.Name);

            txtExplain.Text = ElementLoader.GetElementExplain(m_info);
        }

        private void lstMember_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 after the list is cleared or when no row is selected.
            if (m_info == null || lstMember.SelectedIndex < 0)
                return;

            AssemblyElementInfo.MemberData member;
            txtExplain.Text = ElementLoader.GetMemberExplain(m_info, lstMember.SelectedIndex, out member);
        }

        private void treeElement_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            var info = ElementLoader.GetElementInfo(e.Node);
            // Nodes without element info paste nothing, and nothing is raised without a
            // subscriber.
            if (info != null && ElementPasted != null)
                ElementPasted(this, new PasteEventArgs() { PasteText = info.Name });
        }

        private void lstMember_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (m_info == null || lstMember.SelectedIndex < 0)
                return;

            if (MemberPasted != null)
                MemberPasted(this, new PasteEventArgs() { PasteText = m_info.Members[lstMember.SelectedIndex].Name });
        }

        private void DllElementView_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only closes started by the user are turned into a hide; other close reasons still
            // close the form.
            if (!CanUserClose && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Visible = false;
            }
        }

        private void InitializeComponent()
        {
            this.splitContainer1 = new SplitContainer();
            this.treeElement = new TreeView();
            this.lstMember = new ListBox();
            this.txtExplain = new TextBox();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.treeElement);
            this.splitContainer1.Panel2.Controls.Add(this.lstMember);
            this.splitContainer1.Panel2.Controls.Add(this.txtExplain);
            this.splitContainer1.Size = new Size(600, 450);
            this.splitContainer1.SplitterDistance = 250;
            // 
            // treeElement
            // 
            this.treeElement.Dock = DockStyle.Fill;
            this.treeElement.Name = "treeElement";
            this.treeElement.AfterSelect += new TreeViewEventHandler(this.treeElement_AfterSelect);
            this.treeElement.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(this.treeElement_NodeMouseDoubleClick);
            // 
            // lstMember
            // 
            this.lstMember.Dock = DockStyle.Fill;
            this.lstMember.Name = "lstMember";
            this.lstMember.SelectedIndexChanged += new EventHandler(this.lstMember_SelectedIndexChanged);
            this.lstMember.MouseDoubleClick += new MouseEventHandler(this.lstMember_MouseDoubleClick);
            // 
            // txtExplain
            // 
            this.txtExplain.Dock = DockStyle.Bottom;
            this.txtExplain.Multiline = true;
            this.txtExplain.Name = "txtExplain";
            this.txtExplain.ReadOnly = true;
            this.txtExplain.ScrollBars = ScrollBars.Vertical;
            this.txtExplain.Size = new Size(346, 150);
            // 
            // DllElementView
            // 
            this.ClientSize = new Size(600, 450);
            this.Controls.Add(this.splitContainer1);
            this.Name = "DllElementView";
            this.ShowInTaskbar = false;
            this.FormClosing += new FormClosingEventHandler(this.DllElementView_FormClosing);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
