/*
 * A progress window with a status label, a bar and a cancel button. State, MaxCount and Count pass
 * straight through to the label and the bar. Pressing cancel raises Canceled first, then closes
 * the window only when CloseOnCalnce is true, which is the default.
 */
using System;
using System.Windows.Forms;

namespace PmxEditor
{
    /// <summary>
    /// CountProgress の進捗表示ウィンドウ
    /// </summary>
    internal class CountProgressForm : Form
    {
        /// <summary> キャンセルボタンが押された </summary>
        public event EventHandler Canceled;

        /// <summary> キャンセルボタンで閉じるか </summary>
        public bool CloseOnCalnce { get; set; }

        public string State
        {
            get { return lblState.Text; }
            set { lblState.Text = value; }
        }
        public int MaxCount
        {
            get { return pgBar.Maximum; }
            set { pgBar.Maximum = value; }
        }
        /// <summary>
        /// The bar's Value throws ArgumentOutOfRangeException outside its Minimum..Maximum range,
        /// so set MaxCount before raising Count.
        /// </summary>
        public int Count
        {
            get { return pgBar.Value; }
            set { pgBar.Value = value; }
        }

        public CountProgressForm()
        {
            this.InitializeComponent();
            this.CloseOnCalnce = true;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Canceled is null when nothing has subscribed.
            if (Canceled != null)
                Canceled(this, EventArgs.Empty);
            if (CloseOnCalnce)
                this.Close();
        }

        #region Win Form

        private Label lblState;
        private ProgressBar pgBar;
        private Button btnCancel;

        /// <summary>
        /// Because ControlBox is false, the window has no close box, and the cancel button is the
        /// user's only way to close it.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblState = new Label();
            this.pgBar = new ProgressBar();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblState
            // 
            this.lblState.AutoSize = true;
            this.lblState.Location = new System.Drawing.Point(12, 9);
            // 
            // pgBar
            // 
            this.pgBar.Location = new System.Drawing.Point(12, 28);
            this.pgBar.Size = new System.Drawing.Size(260, 20);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(197, 56);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // CountProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 88);
            this.ControlBox = false;
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.pgBar);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "CountProgressForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "処理中";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
