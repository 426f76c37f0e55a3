/*
 * Keeps a saved list of VMD files: the constructor reads paths from CommonPath.VmdListPath, and
 * each add or remove rewrites that file in list order. Playing is left to subscribers: RunVmd
 * selects an entry and raises Run with it, while btnAdd_Click raises OpenDlgInitialize so a
 * subscriber can set up the file dialog before it opens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PmxEditor;
using PmxLib;

namespace PmxViewForm
{
    /// <summary>
    /// VMDリスト (一覧は CommonPath.VmdListPath に1行1パスで保存)
    /// </summary>
    internal class VmdListView : Form
    {
        public class VmdInfo
        {
            public string VmdPath { get; private set; }
            public Vmd Vmd { get; private set; }

            public VmdInfo(string path)
            {
                this.VmdPath = path;
                this.Vmd = new Vmd(path);
            }

            public override string ToString()
            {
                // The list box shows only the file name, so two paths with the same file name look
                // identical in the list.
                return Path.GetFileName(this.VmdPath);
            }
        }

        public class OpenDlgInitializedEventArgs : EventArgs
        {
            public OpenFileDialog Dialog { get; private set; }
            public OpenDlgInitializedEventArgs(OpenFileDialog dlg) { this.Dialog = dlg; }
        }

        public class RunEventArgs : EventArgs
        {
            public VmdInfo Info { get; private set; }
            public RunEventArgs(VmdInfo info) { this.Info = info; }
        }

        /// <summary> 追加ダイアログを開く前 </summary>
        public event EventHandler<OpenDlgInitializedEventArgs> OpenDlgInitialize;
        /// <summary> VMDの再生指示 </summary>
        public event EventHandler<RunEventArgs> Run;

        public int VmdCount { get { return lstVmd.Items.Count; } }

        public VmdListView()
        {
            this.InitializeComponent();
            new FormCloseHide(this);

            if (File.Exists(CommonPath.VmdListPath))
            {
                foreach (var path in File.ReadAllLines(CommonPath.VmdListPath, Encoding.UTF8))
                {
                    // Paths whose file no longer exists are dropped here, and the next SaveList
                    // removes them from the saved file as well.
                    if (File.Exists(path))
                        lstVmd.Items.Add(new VmdInfo(path));
                }
            }
        }

        /// <summary>
        /// VMDを一覧に追加
        /// </summary>
        /// <param name="run">追加したVMDを再生する</param>
        public void AddVmd(string path, bool run)
        {
            lstVmd.Items.Add(new VmdInfo(path));
            // Saving comes before running, so the list file already holds the new path even if a
            // Run handler throws.
            SaveList();
            if (run)
                RunVmd(lstVmd.Items.Count - 1);
        }

        public void RunVmd(int index)
        {
            // The index must be in range, or setting SelectedIndex throws before Run is raised.
            lstVmd.SelectedIndex = index;
            if (Run != null)
                Run(this, new RunEventArgs((VmdInfo)lstVmd.Items[index]));
        }

        private void SaveList()
        {
            // Writes one path per line in UTF-8, overwriting the file, which is the format the
            // constructor reads back.
            File.WriteAllLines(CommonPath.VmdListPath, lstVmd.Items.Cast<VmdInfo>().Select(x => x.VmdPath).ToArray(), Encoding.UTF8);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The empty catch swallows any error from the dialog, from loading or from saving, so
            // the user sees no message.
            try
            {
                using (var dlg = new OpenFileDialog())
                {
                    dlg.Filter = "VMDファイル(*.vmd)|*.vmd";
                    if (OpenDlgInitialize != null)
                        OpenDlgInitialize(this, new OpenDlgInitializedEventArgs(dlg));
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                        AddVmd(dlg.FileName, true);
                }
            }
            catch (Exception) { }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // No selection gives -1, so there is nothing to remove.
            if (lstVmd.SelectedIndex < 0) return;
            lstVmd.Items.RemoveAt(lstVmd.SelectedIndex);
            SaveList();
        }

        private void lstVmd_DoubleClick(object sender, EventArgs e)
        {
            if (lstVmd.SelectedIndex < 0) return;
            // A double-click plays the selected entry through the same RunVmd path that AddVmd
            // uses when run is true.
            RunVmd(lstVmd.SelectedIndex);
        }

        #region Win Form

        private ListBox lstVmd;
        private Button btnAdd;
        private Button btnRemove;

        private void InitializeComponent()
        {
            this.lstVmd = new ListBox();
            this.btnAdd = new Button();
            this.btnRemove = new Button();
            this.SuspendLayout();
            // 
            // lstVmd
            // 
            this.lstVmd.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lstVmd.IntegralHeight = false;
            this.lstVmd.Location = new System.Drawing.Point(4, 4);
            this.lstVmd.Size = new System.Drawing.Size(232, 160);
            this.lstVmd.DoubleClick += new EventHandler(this.lstVmd_DoubleClick);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnAdd.Location = new System.Drawing.Point(4, 170);
            this.btnAdd.Size = new System.Drawing.Size(60, 23);
            this.btnAdd.Text = "追加";
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnRemove.Location = new System.Drawing.Point(70, 170);
            this.btnRemove.Size = new System.Drawing.Size(60, 23);
            this.btnRemove.Text = "削除";
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            // 
            // VmdListView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(240, 198);
            this.Controls.Add(this.lstVmd);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnRemove);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Name = "VmdListView";
            this.ShowInTaskbar = false;
            this.Text = "VMDリスト";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
