/*
 * User control with two button-style radio buttons, 日 and 英, that switch between Japanese and the
 * other language; 日 starts checked.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PmxEditor
{
    /// <summary>
    /// 英・日検索スイッチ用
    /// </summary>
    class JESelect : UserControl
    {
        private IContainer components;
        private RadioButton rdEN;
        private RadioButton rdJP;

        public RadioButton JP { get { return rdJP; } }

        public RadioButton EN { get { return rdEN; } }

        public bool IsJP { get { return rdJP.Checked; } }

        /// <summary>
        /// True whenever the 日 button is unchecked, so it follows the 英 button through the radio
        /// group.
        /// </summary>
        public bool IsEX { get { return !IsJP; } }

        public JESelect()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 後始末
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true。それ以外の場合は false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// このメソッドの内容をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.rdEN = new System.Windows.Forms.RadioButton();
            this.rdJP = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // rdEN
            // 
            this.rdEN.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdEN.AutoSize = true;
            this.rdEN.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.rdEN.Location = new System.Drawing.Point(24, -1);
            this.rdEN.Margin = new System.Windows.Forms.Padding(0);
            this.rdEN.Name = "rdEN";
            this.rdEN.Size = new System.Drawing.Size(26, 21);
            this.rdEN.TabIndex = 14;
            this.rdEN.Text = "英";
            this.rdEN.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdEN.UseVisualStyleBackColor = true;
            // 
            // rdJP
            // 
            this.rdJP.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdJP.AutoSize = true;
            this.rdJP.Checked = true;
            this.rdJP.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.rdJP.Location = new System.Drawing.Point(-1, -1);
            this.rdJP.Margin = new System.Windows.Forms.Padding(0);
            this.rdJP.Name = "rdJP";
            this.rdJP.Size = new System.Drawing.Size(26, 21);
            this.rdJP.TabIndex = 13;
            this.rdJP.TabStop = true;
            this.rdJP.Text = "日";
            this.rdJP.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdJP.UseVisualStyleBackColor = true;
            // 
            // JESelect
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.rdEN);
            this.Controls.Add(this.rdJP);
            this.Name = "JESelect";
            this.Size = new System.Drawing.Size(50, 20);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
