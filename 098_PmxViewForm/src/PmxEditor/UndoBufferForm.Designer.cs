namespace PmxEditor
{
    partial class UndoBufferForm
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
            this.lblUndoCount = new System.Windows.Forms.Label();
            this.lblRedoCount = new System.Windows.Forms.Label();
            this.btnClear = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblUndoCount
            // 
            this.lblUndoCount.AutoSize = true;
            this.lblUndoCount.Location = new System.Drawing.Point(12, 12);
            this.lblUndoCount.Name = "lblUndoCount";
            this.lblUndoCount.Size = new System.Drawing.Size(50, 12);
            this.lblUndoCount.TabIndex = 0;
            this.lblUndoCount.Text = "Undo : 0";
            // 
            // lblRedoCount
            // 
            this.lblRedoCount.AutoSize = true;
            this.lblRedoCount.Location = new System.Drawing.Point(12, 32);
            this.lblRedoCount.Name = "lblRedoCount";
            this.lblRedoCount.Size = new System.Drawing.Size(50, 12);
            this.lblRedoCount.TabIndex = 1;
            this.lblRedoCount.Text = "Redo : 0";
            // 
            // btnClear
            // 
            this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClear.Location = new System.Drawing.Point(97, 56);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(105, 23);
            this.btnClear.TabIndex = 2;
            this.btnClear.Text = "バッファ破棄";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // UndoBufferForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(214, 91);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.lblRedoCount);
            this.Controls.Add(this.lblUndoCount);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UndoBufferForm";
            this.ShowInTaskbar = false;
            this.Text = "Undoバッファ管理";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblUndoCount;
        private System.Windows.Forms.Label lblRedoCount;
        private System.Windows.Forms.Button btnClear;
    }
}
