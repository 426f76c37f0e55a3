namespace PmxEditor
{
    partial class TagEditForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.grpComment = new System.Windows.Forms.GroupBox();
            this.txtComment = new System.Windows.Forms.TextBox();
            this.btnApplyComment = new System.Windows.Forms.Button();
            this.grpMemo = new System.Windows.Forms.GroupBox();
            this.txtMemo = new System.Windows.Forms.TextBox();
            this.btnApplyMemo = new System.Windows.Forms.Button();
            this.btnLoad = new System.Windows.Forms.Button();
            this.grpComment.SuspendLayout();
            this.grpMemo.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpComment
            // 
            this.grpComment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpComment.Controls.Add(this.txtComment);
            this.grpComment.Controls.Add(this.btnApplyComment);
            this.grpComment.Location = new System.Drawing.Point(12, 12);
            this.grpComment.Name = "grpComment";
            this.grpComment.Size = new System.Drawing.Size(360, 150);
            this.grpComment.TabIndex = 0;
            this.grpComment.TabStop = false;
            this.grpComment.Text = "モデルコメント";
            // 
            // txtComment
            // 
            this.txtComment.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtComment.Location = new System.Drawing.Point(6, 18);
            this.txtComment.MaxLength = 0;
            this.txtComment.Multiline = true;
            this.txtComment.Name = "txtComment";
            this.txtComment.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtComment.Size = new System.Drawing.Size(348, 97);
            this.txtComment.TabIndex = 0;
            // 
            // btnApplyComment
            // 
            this.btnApplyComment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnApplyComment.Location = new System.Drawing.Point(279, 121);
            this.btnApplyComment.Name = "btnApplyComment";
            this.btnApplyComment.Size = new System.Drawing.Size(75, 23);
            this.btnApplyComment.TabIndex = 1;
            this.btnApplyComment.Text = "反映";
            this.btnApplyComment.UseVisualStyleBackColor = true;
            this.btnApplyComment.Click += new System.EventHandler(this.btnApplyComment_Click);
            // 
            // grpMemo
            // 
            this.grpMemo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpMemo.Controls.Add(this.txtMemo);
            this.grpMemo.Controls.Add(this.btnApplyMemo);
            this.grpMemo.Location = new System.Drawing.Point(12, 168);
            this.grpMemo.Name = "grpMemo";
            this.grpMemo.Size = new System.Drawing.Size(360, 150);
            this.grpMemo.TabIndex = 1;
            this.grpMemo.TabStop = false;
            this.grpMemo.Text = "材質メモ (選択材質すべてに反映)";
            // 
            // txtMemo
            // 
            this.txtMemo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMemo.Location = new System.Drawing.Point(6, 18);
            this.txtMemo.MaxLength = 0;
            this.txtMemo.Multiline = true;
            this.txtMemo.Name = "txtMemo";
            this.txtMemo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtMemo.Size = new System.Drawing.Size(348, 97);
            this.txtMemo.TabIndex = 0;
            // 
            // btnApplyMemo
            // 
            this.btnApplyMemo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnApplyMemo.Location = new System.Drawing.Point(279, 121);
            this.btnApplyMemo.Name = "btnApplyMemo";
            this.btnApplyMemo.Size = new System.Drawing.Size(75, 23);
            this.btnApplyMemo.TabIndex = 1;
            this.btnApplyMemo.Text = "反映";
            this.btnApplyMemo.UseVisualStyleBackColor = true;
            this.btnApplyMemo.Click += new System.EventHandler(this.btnApplyMemo_Click);
            // 
            // btnLoad
            // 
            this.btnLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLoad.Location = new System.Drawing.Point(297, 326);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(75, 23);
            this.btnLoad.TabIndex = 2;
            this.btnLoad.Text = "再読込";
            this.btnLoad.UseVisualStyleBackColor = true;
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // TagEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 361);
            this.Controls.Add(this.btnLoad);
            this.Controls.Add(this.grpMemo);
            this.Controls.Add(this.grpComment);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "TagEditForm";
            this.ShowInTaskbar = false;
            this.Text = "タグ編集";
            this.grpComment.ResumeLayout(false);
            this.grpComment.PerformLayout();
            this.grpMemo.ResumeLayout(false);
            this.grpMemo.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox grpComment;
        private System.Windows.Forms.TextBox txtComment;
        private System.Windows.Forms.Button btnApplyComment;
        private System.Windows.Forms.GroupBox grpMemo;
        private System.Windows.Forms.TextBox txtMemo;
        private System.Windows.Forms.Button btnApplyMemo;
        private System.Windows.Forms.Button btnLoad;
    }
}
