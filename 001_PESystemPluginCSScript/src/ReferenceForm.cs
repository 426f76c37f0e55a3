/*
 * Dialog that edits the list of assembly paths a script references. The caller supplies a
 * GACEnumHelper and the ReferenceAssemblyList to edit. When the form is shown it can scan the
 * cache with a progress bar, and it then lists the helper's AssemblyData. Users add cache entries
 * by button or double-click, import any loadable DLL through a file dialog, or remove entries from
 * the context menu. Every change edits ReferenceAssemblyList in place and then rebuilds the list
 * box. List view rows stay index-aligned with AssemblyData, and list box rows with
 * ReferenceAssemblyList; the add and remove handlers depend on this.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using PeUtility = PEPlugin.Pmx;

using System.IO;

using System.Reflection;

namespace PESystemPlugin.CSScript
{
    /// <summary>
    /// 参照設定フォーム
    /// </summary>
    class ReferenceForm : Form
    {
        private System.ComponentModel.IContainer components;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem MenuItem_File;
        private ToolStripMenuItem MenuItem_Import;
        private ListView lvGacAssembly;
        private StatusStrip statusStrip1;
        private ToolStripProgressBar tsProgress;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListBox lstReference;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem MenuItem_RemoveItem;

        /// <summary>
        /// GAC情報
        /// </summary>
        public GACEnumHelper GACHelper
        {
            get;
            set;
        }

        /// <summary>
        /// 最初に開いた時にGACを走査するか否か
        /// </summary>
        public bool EnumAssembly
        {
            get;
            set;
        }

        /// <summary>
        /// 参照しているアセンブリリストへの参照．
        /// </summary>
        public List<string> ReferenceAssemblyList
        {
            // Edited in place, so the caller's list reflects additions and removals whichever
            // button closes the dialog.
            get;
            set;
        }


        /// <summary>
        /// Both flags start off, so the caller must set EnumAssembly, ReferenceAssemblyList and
        /// GACHelper before showing the form.
        /// </summary>
        public ReferenceForm()
        {
            InitializeComponent();


            lvGacAssembly.Items.Clear();
            lvGacAssembly.Columns.Clear();
            lvGacAssembly.Columns.Add("アセンブリ名", 250);
            lvGacAssembly.Columns.Add("Version", 150);
            lvGacAssembly.Columns.Add("パス", 200);


            EnumAssembly = false;
            ReferenceAssemblyList = null;
        }

        /// <summary>
        /// ウィンドウを開いたときにGACを走査する. ** 遅いので徐々に表示すよ **
        /// </summary>
        private void ReferenceForm_Shown(object sender, EventArgs e)
        {
            try
            {
                //
                // GACの列挙
                //

                if (EnumAssembly)
                {
                    // Disabling the form keeps clicks delivered during DoEvents away from the
                    // controls; the finally block re-enables it even if the scan throws.
                    this.Enabled = false;
                    string tmpTitle = this.Text;
                    this.Text = this.Text + " - アセンブリ読み込み中";

                    GACHelper.CheckAssembly();

                    double prog = 0.0;
                    // Each callback moves the bar by 100 divided by the file count. For example,
                    // 400 files give dx = 0.25, so the bar reads 25 after 100 files. Each call
                    // shows the value before adding dx, clamped at 100.
                    double dx = 100.0 / GACHelper.AssemblyCount;

                    Action<int> loopProc = delegate(int i)
                    {
                        tsProgress.Value = Math.Min((int)prog, 100);
                        prog += dx;

                        // The scan runs on the UI thread, so this lets the window repaint the
                        // progress bar between files.
                        Application.DoEvents();
                    };

                    tsProgress.Value = 0;
                    GACHelper.EnumAssemblies(loopProc);
                    tsProgress.Value = 0;

                    this.Enabled = true;
                    // Reached only if the scan succeeds; after an exception the title keeps its
                    // loading suffix, while finally still re-enables the form.
                    this.Text = tmpTitle;
                }


                //
                // ListViewに表示
                //
                lvGacAssembly.Items.Clear();

                // Rows are added in AssemblyData order, so a list view index equals an
                // AssemblyData index, which btnAdd_Click relies on.
                int count = GACHelper.AssemblyData.Length;
                for (int i = 0; i < count; i++)
                {
                    GACEnumHelper.GACDataType tmpData = GACHelper.AssemblyData[i];

                    ListViewItem item = lvGacAssembly.Items.Add(tmpData.Name);
                    item.SubItems.Add(tmpData.Version.ToString());
                    item.SubItems.Add(tmpData.DllName);
                }

                UpdateReferenceList();
            }
            catch (Exception)
            {
            }
            finally
            {
                this.Enabled = true;
            }

        }


        /// <summary>
        /// 参照アセンブリ一覧をlistboxに反映させる
        /// </summary>
        private void UpdateReferenceList()
        {
            // With no list supplied, the list box is left unchanged.
            if (ReferenceAssemblyList == null)
                return;

            lstReference.Items.Clear();

            foreach (string path in ReferenceAssemblyList)
            {
                // Rooted paths show only the file name, while relative entries show exactly as
                // stored.
                if (Path.IsPathRooted(path))
                    lstReference.Items.Add(Path.GetFileName(path));
                else
                    lstReference.Items.Add(path);
            }
        }

        /// <summary>
        /// アセンブリを参照設定に追加する
        /// </summary>
        /// <param name="dllPath"></param>
        public void AddReferenceAssemblies(string[] dllPath)
        {

            // 重複チェック用のテーブルを作成
            Dictionary<string, int> tableTmp = new Dictionary<string, int>();
            // Requires ReferenceAssemblyList to be set. The table uses case-sensitive ordinal
            // keys, and Dictionary.Add throws if the list already holds the same string twice.
            foreach (string path in ReferenceAssemblyList)
                tableTmp.Add(path, 0);

            int count = dllPath.Length;
            for (int i = 0; i < count; i++)
            {
                string item = dllPath[i];

                // Skips paths that are already referenced or repeated within dllPath, and keeps
                // input order. For example, existing [a.dll] plus input [b.dll, a.dll, b.dll]
                // gives [a.dll, b.dll].
                if (tableTmp.ContainsKey(item) == false)
                {
                    ReferenceAssemblyList.Add(item);
                    tableTmp.Add(item, 0);
                }
            }



        }


        /// <summary>
        /// ボタン[←追加]
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                int selCount = lvGacAssembly.SelectedIndices.Count;
                if (selCount <= 0)
                    return;

                int[] index = new int[selCount];
                lvGacAssembly.SelectedIndices.CopyTo(index, 0);

                string[] path = new string[selCount];

                for (int i = 0; i < selCount; i++)
                {
                    // The full Location path is stored, and the list box then shortens it to a
                    // file name.
                    path[i] = GACHelper.AssemblyData[index[i]].Location;
                }

                // 追加
                AddReferenceAssemblies(path);

                // 更新
                UpdateReferenceList();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 選択したアセンブリを削除する
        /// </summary>
        private void MenuItem_RemoveItem_Click(object sender, EventArgs e)
        {
            try
            {
                int selCount = lstReference.SelectedIndices.Count;
                if (selCount <= 0)
                    return;

                int[] index = new int[selCount];
                lstReference.SelectedIndices.CopyTo(index, 0);

                // SelectedIndices is ascending, so removing from the last index down keeps the
                // remaining indices valid; with 1 and 3 selected, entry 3 goes first and then
                // entry 1.
                for (int i = selCount - 1; i >= 0; i--)
                    ReferenceAssemblyList.RemoveAt(index[i]);

                UpdateReferenceList();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ファイル選択して読み込む
        /// </summary>
        private void MenuItem_Import_Click(object sender, EventArgs e)
        {
            try
            {
                // This notice appears every time before the file dialog opens.
                MessageBox.Show("参照DLLはプラグインが読み込み可能な場所(Lib以下など)に配置されている必要があります.", "注意", 
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                using (OpenFileDialog fDlg = new OpenFileDialog())
                {
                    fDlg.Filter = "dllファイル (*.dll)|*.dll|すべてのファイル (*.*)|*.*";
                    fDlg.AddExtension = true;

                    if (fDlg.ShowDialog() == DialogResult.OK)
                    {
                        string path = fDlg.FileName;

                        // 読み込み試行
                        try
                        {
                            // The load serves only as a check that the file is an assembly. If it
                            // fails, the error message appears and nothing is added; otherwise the
                            // chosen rooted path is added as is.
                            Assembly a = Assembly.LoadFrom(path);

                            AddReferenceAssemblies(new string[] { path });

                            UpdateReferenceList();

                        }
                        catch
                        {
                            MessageBox.Show("読み込み可能なアセンブリではありません.", "エラー",
                                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void lvGacAssembly_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                // A left double-click reuses the add handler, which acts on every selected row.
                if (e.Button == MouseButtons.Left)
                    btnAdd_Click(sender, EventArgs.Empty);
            }
            catch (Exception)
            {
            }
        }

        private void lstReference_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                ListBox listBox = (ListBox)sender;

                if (e.Button == MouseButtons.Right)
                {
                    // IndexFromPoint returns -1 off any item, and then the selection stays as it
                    // is. Otherwise the clicked row is selected so that the context menu's remove
                    // acts on it. When several rows are already selected, they are kept and the
                    // clicked row is added.
                    int index = listBox.IndexFromPoint(e.Location);
                    if (index >= 0)
                    {
                        // 既に選択しているものを選択してた場合の例外回避対策
                        if (listBox.SelectedIndices.Count <= 1)
                            listBox.SelectedIndex = -1;

                        listBox.SelectedIndex = index;
                    }
                }
            }
            catch (Exception)
            {
            }

        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires the events. Shown starts the scan, the remove item carries
        /// the Delete shortcut, the list box allows extended multi-selection, and OK and Cancel
        /// close the dialog through their DialogResult values.
        /// </summary>
        private void InitializeComponent()
        {

            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.MenuItem_File = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Import = new System.Windows.Forms.ToolStripMenuItem();
            this.lvGacAssembly = new System.Windows.Forms.ListView();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsProgress = new System.Windows.Forms.ToolStripProgressBar();
            this.label1 = new System.Windows.Forms.Label();
            this.lstReference = new System.Windows.Forms.ListBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MenuItem_RemoveItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_File});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(659, 26);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // MenuItem_File
            // 
            this.MenuItem_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Import});
            this.MenuItem_File.Name = "MenuItem_File";
            this.MenuItem_File.Size = new System.Drawing.Size(85, 22);
            this.MenuItem_File.Text = "ファイル(&F)";
            // 
            // MenuItem_Import
            // 
            this.MenuItem_Import.Name = "MenuItem_Import";
            this.MenuItem_Import.Size = new System.Drawing.Size(211, 22);
            this.MenuItem_Import.Text = "外部アセンブリの追加(&I)";
            this.MenuItem_Import.Click += new System.EventHandler(this.MenuItem_Import_Click);
            // 
            // lvGacAssembly
            // 
            this.lvGacAssembly.FullRowSelect = true;
            this.lvGacAssembly.GridLines = true;
            this.lvGacAssembly.Location = new System.Drawing.Point(12, 29);
            this.lvGacAssembly.Name = "lvGacAssembly";
            this.lvGacAssembly.Size = new System.Drawing.Size(635, 344);
            this.lvGacAssembly.TabIndex = 5;
            this.lvGacAssembly.UseCompatibleStateImageBehavior = false;
            this.lvGacAssembly.View = System.Windows.Forms.View.Details;
            this.lvGacAssembly.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvGacAssembly_MouseDoubleClick);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsProgress});
            this.statusStrip1.Location = new System.Drawing.Point(0, 531);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(659, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 7;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tsProgress
            // 
            this.tsProgress.Name = "tsProgress";
            this.tsProgress.Size = new System.Drawing.Size(100, 16);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 390);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(73, 12);
            this.label1.TabIndex = 8;
            this.label1.Text = "参照アセンブリ";
            // 
            // lstReference
            // 
            this.lstReference.ContextMenuStrip = this.contextMenuStrip1;
            this.lstReference.FormattingEnabled = true;
            this.lstReference.ItemHeight = 12;
            this.lstReference.Location = new System.Drawing.Point(14, 405);
            this.lstReference.Name = "lstReference";
            this.lstReference.ScrollAlwaysVisible = true;
            this.lstReference.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstReference.Size = new System.Drawing.Size(403, 112);
            this.lstReference.TabIndex = 9;
            this.lstReference.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lstReference_MouseDown);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_RemoveItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(147, 26);
            // 
            // MenuItem_RemoveItem
            // 
            this.MenuItem_RemoveItem.Name = "MenuItem_RemoveItem";
            this.MenuItem_RemoveItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.MenuItem_RemoveItem.Size = new System.Drawing.Size(146, 22);
            this.MenuItem_RemoveItem.Text = "削除(&D)";
            this.MenuItem_RemoveItem.Click += new System.EventHandler(this.MenuItem_RemoveItem_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(433, 390);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 10;
            this.btnAdd.Text = "←追加";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(572, 494);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(491, 494);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 11;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // ReferenceForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(659, 553);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lstReference);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.lvGacAssembly);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ReferenceForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "参照設定";
            this.Shown += new System.EventHandler(this.ReferenceForm_Shown);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }




}
