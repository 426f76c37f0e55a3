/*
 * Lists sample script files from one folder and raises OpenScript with the full path of the one
 * the user double-clicks. SetSamplesFolder remembers the folder and refills the list with file
 * names, and the double-click joins the chosen name back onto that folder. When CanUserClose is
 * false, a close by the user only hides the form.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace PESystemPlugin.CSScript
{
    /// <summary>
    /// サンプルスクリプト一覧
    /// </summary>
    class SampleView : Form
    {
        public class OpenScriptEventArgs : EventArgs
        {
            public string Path { get; set; }
        }

        private ListBox lstSample;
        /// <summary>
        /// Stays empty until SetSamplesFolder is called.
        /// </summary>
        private string m_folder = "";

        public event EventHandler<OpenScriptEventArgs> OpenScript;

        public bool CanUserClose { get; set; }

        public SampleView()
        {
            InitializeComponent();
            CanUserClose = true;
        }

        public void SetSamplesFolder(string path)
        {
            m_folder = path;

            lstSample.Items.Clear();
            // Only files directly in the folder are listed; subfolders are not searched.
            foreach (string file in Directory.GetFiles(path))
            {
                // Lower-casing makes the check ignore case, so "A.CX" is listed too.
                string ext = Path.GetExtension(file).ToLower();
                if (ext == ".cx" || ext == ".xml" || ext == ".txt")
                    lstSample.Items.Add(Path.GetFileName(file));
            }
        }

        private void lstSample_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (lstSample.SelectedIndex < 0)
                return;

            if (OpenScript != null)
                OpenScript(this, new OpenScriptEventArgs() { Path = Path.Combine(m_folder, lstSample.SelectedItem.ToString()) });
        }

        private void SampleView_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!CanUserClose && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Visible = false;
            }
        }

        private void InitializeComponent()
        {
            this.lstSample = new ListBox();
            this.SuspendLayout();
            // 
            // lstSample
            // 
            this.lstSample.Dock = DockStyle.Fill;
            this.lstSample.Name = "lstSample";
            this.lstSample.MouseDoubleClick += new MouseEventHandler(this.lstSample_MouseDoubleClick);
            // 
            // SampleView
            // 
            this.ClientSize = new Size(260, 400);
            this.Controls.Add(this.lstSample);
            this.Name = "SampleView";
            this.ShowInTaskbar = false;
            this.FormClosing += new FormClosingEventHandler(this.SampleView_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
