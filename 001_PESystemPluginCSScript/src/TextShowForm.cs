/*
 * A resizable text box with OK and Cancel buttons; their DialogResult values end a ShowDialog call
 * with that result. ViewText reads and writes the box directly, and EnableOK and EnableCancel
 * switch the buttons. When CloseHide is true, a close by the user hides the form instead of
 * closing it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PESystemPlugin.CSScript
{
    /// <summary>
    /// テキスト表示/編集フォーム
    /// </summary>
    class TextShowForm : Form
    {
        private TextBox txtView;
        private Button btnOK;
        private Button btnCancel;

        public string ViewText
        {
            get { return txtView.Text; }
            set { txtView.Text = value; }
        }

        /// <summary>
        /// Counts the lines as TextBox.Lines splits the current text.
        /// </summary>
        public int ViewTextLines
        {
            get { return txtView.Lines.Length; }
        }

        public bool CloseHide { get; set; }

        public bool EnableOK
        {
            get { return btnOK.Enabled; }
            set { btnOK.Enabled = value; }
        }

        public bool EnableCancel
        {
            get { return btnCancel.Enabled; }
            set { btnCancel.Enabled = value; }
        }

        public TextShowForm()
        {
            InitializeComponent();
        }

        private void TextShowForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Other close reasons, such as closing through the buttons' dialog result, are not
            // cancelled.
            if (CloseHide && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Visible = false;
            }
        }

        private void InitializeComponent()
        {
            this.txtView = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // txtView
            // 
            this.txtView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtView.Location = new Point(12, 12);
            this.txtView.Multiline = true;
            this.txtView.Name = "txtView";
            this.txtView.ScrollBars = ScrollBars.Both;
            this.txtView.AcceptsTab = true;
            this.txtView.WordWrap = false;
            this.txtView.Size = new Size(460, 300);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(316, 322);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(397, 322);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "キャンセル";
            // 
            // TextShowForm
            // 
            this.ClientSize = new Size(484, 357);
            this.Controls.Add(this.txtView);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Name = "TextShowForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new FormClosingEventHandler(this.TextShowForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
