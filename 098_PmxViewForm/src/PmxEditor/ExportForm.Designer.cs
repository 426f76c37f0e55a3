namespace PmxViewUI
{
    partial class ExportForm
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
            this.lblModelScale = new System.Windows.Forms.Label();
            this.numModelScale = new System.Windows.Forms.NumericUpDown();
            this.chkEdgeScale = new System.Windows.Forms.CheckBox();
            this.grpXFile = new System.Windows.Forms.GroupBox();
            this.chkXBinary = new System.Windows.Forms.CheckBox();
            this.chkEmissiveAmbient = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numModelScale)).BeginInit();
            this.grpXFile.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblModelScale
            // 
            this.lblModelScale.AutoSize = true;
            this.lblModelScale.Location = new System.Drawing.Point(12, 15);
            this.lblModelScale.Name = "lblModelScale";
            this.lblModelScale.TabIndex = 0;
            this.lblModelScale.Text = "モデル倍率";
            // 
            // numModelScale
            // 
            this.numModelScale.DecimalPlaces = 4;
            this.numModelScale.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.numModelScale.Location = new System.Drawing.Point(90, 12);
            this.numModelScale.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numModelScale.Minimum = new decimal(new int[] { 1, 0, 0, 262144 });
            this.numModelScale.Name = "numModelScale";
            this.numModelScale.Size = new System.Drawing.Size(90, 19);
            this.numModelScale.TabIndex = 1;
            this.numModelScale.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // chkEdgeScale
            // 
            this.chkEdgeScale.AutoSize = true;
            this.chkEdgeScale.Checked = true;
            this.chkEdgeScale.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEdgeScale.Location = new System.Drawing.Point(12, 40);
            this.chkEdgeScale.Name = "chkEdgeScale";
            this.chkEdgeScale.TabIndex = 2;
            this.chkEdgeScale.Text = "エッジ幅も倍率に合わせる";
            this.chkEdgeScale.UseVisualStyleBackColor = true;
            // 
            // grpXFile
            // 
            this.grpXFile.Controls.Add(this.chkXBinary);
            this.grpXFile.Controls.Add(this.chkEmissiveAmbient);
            this.grpXFile.Location = new System.Drawing.Point(12, 64);
            this.grpXFile.Name = "grpXFile";
            this.grpXFile.Size = new System.Drawing.Size(260, 66);
            this.grpXFile.TabIndex = 3;
            this.grpXFile.TabStop = false;
            this.grpXFile.Text = "Xファイル";
            // 
            // chkXBinary
            // 
            this.chkXBinary.AutoSize = true;
            this.chkXBinary.Location = new System.Drawing.Point(12, 18);
            this.chkXBinary.Name = "chkXBinary";
            this.chkXBinary.TabIndex = 0;
            this.chkXBinary.Text = "バイナリ形式で出力";
            this.chkXBinary.UseVisualStyleBackColor = true;
            // 
            // chkEmissiveAmbient
            // 
            this.chkEmissiveAmbient.AutoSize = true;
            this.chkEmissiveAmbient.Checked = true;
            this.chkEmissiveAmbient.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEmissiveAmbient.Location = new System.Drawing.Point(12, 40);
            this.chkEmissiveAmbient.Name = "chkEmissiveAmbient";
            this.chkEmissiveAmbient.TabIndex = 1;
            this.chkEmissiveAmbient.Text = "Emissive を Ambient として扱う";
            this.chkEmissiveAmbient.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(116, 140);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(197, 140);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // ExportForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(284, 175);
            this.Controls.Add(this.lblModelScale);
            this.Controls.Add(this.numModelScale);
            this.Controls.Add(this.chkEdgeScale);
            this.Controls.Add(this.grpXFile);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "出力設定";
            ((System.ComponentModel.ISupportInitialize)(this.numModelScale)).EndInit();
            this.grpXFile.ResumeLayout(false);
            this.grpXFile.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblModelScale;
        private System.Windows.Forms.NumericUpDown numModelScale;
        private System.Windows.Forms.CheckBox chkEdgeScale;
        private System.Windows.Forms.GroupBox grpXFile;
        private System.Windows.Forms.CheckBox chkXBinary;
        private System.Windows.Forms.CheckBox chkEmissiveAmbient;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
