namespace PmxViewUI
{
    partial class ImportForm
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
            this.grpMode = new System.Windows.Forms.GroupBox();
            this.rdoNew = new System.Windows.Forms.RadioButton();
            this.rdoAdd = new System.Windows.Forms.RadioButton();
            this.rdoVertexPN = new System.Windows.Forms.RadioButton();
            this.rdoVertexUV = new System.Windows.Forms.RadioButton();
            this.lblModelScale = new System.Windows.Forms.Label();
            this.numModelScale = new System.Windows.Forms.NumericUpDown();
            this.chkEdgeScale = new System.Windows.Forms.CheckBox();
            this.chkEmissiveAmbient = new System.Windows.Forms.CheckBox();
            this.chkAutoBoneName = new System.Windows.Forms.CheckBox();
            this.chkBonePosition = new System.Windows.Forms.CheckBox();
            this.chkMergeBone = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpMode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numModelScale)).BeginInit();
            this.SuspendLayout();
            // 
            // grpMode
            // 
            this.grpMode.Controls.Add(this.rdoNew);
            this.grpMode.Controls.Add(this.rdoAdd);
            this.grpMode.Controls.Add(this.rdoVertexPN);
            this.grpMode.Controls.Add(this.rdoVertexUV);
            this.grpMode.Location = new System.Drawing.Point(12, 12);
            this.grpMode.Name = "grpMode";
            this.grpMode.Size = new System.Drawing.Size(260, 108);
            this.grpMode.TabIndex = 0;
            this.grpMode.TabStop = false;
            this.grpMode.Text = "読み込み方法";
            // 
            // rdoNew
            // 
            this.rdoNew.AutoSize = true;
            this.rdoNew.Checked = true;
            this.rdoNew.Location = new System.Drawing.Point(12, 18);
            this.rdoNew.Name = "rdoNew";
            this.rdoNew.TabIndex = 0;
            this.rdoNew.TabStop = true;
            this.rdoNew.Text = "新規";
            this.rdoNew.UseVisualStyleBackColor = true;
            this.rdoNew.CheckedChanged += new System.EventHandler(this.rdoMode_CheckedChanged);
            // 
            // rdoAdd
            // 
            this.rdoAdd.AutoSize = true;
            this.rdoAdd.Location = new System.Drawing.Point(12, 40);
            this.rdoAdd.Name = "rdoAdd";
            this.rdoAdd.TabIndex = 1;
            this.rdoAdd.Text = "追加 (モデルに結合)";
            this.rdoAdd.UseVisualStyleBackColor = true;
            this.rdoAdd.CheckedChanged += new System.EventHandler(this.rdoMode_CheckedChanged);
            // 
            // rdoVertexPN
            // 
            this.rdoVertexPN.AutoSize = true;
            this.rdoVertexPN.Location = new System.Drawing.Point(12, 62);
            this.rdoVertexPN.Name = "rdoVertexPN";
            this.rdoVertexPN.TabIndex = 2;
            this.rdoVertexPN.Text = "頂点の位置/法線を置き換え";
            this.rdoVertexPN.UseVisualStyleBackColor = true;
            this.rdoVertexPN.CheckedChanged += new System.EventHandler(this.rdoMode_CheckedChanged);
            // 
            // rdoVertexUV
            // 
            this.rdoVertexUV.AutoSize = true;
            this.rdoVertexUV.Location = new System.Drawing.Point(12, 84);
            this.rdoVertexUV.Name = "rdoVertexUV";
            this.rdoVertexUV.TabIndex = 3;
            this.rdoVertexUV.Text = "頂点のUVを置き換え";
            this.rdoVertexUV.UseVisualStyleBackColor = true;
            this.rdoVertexUV.CheckedChanged += new System.EventHandler(this.rdoMode_CheckedChanged);
            // 
            // lblModelScale
            // 
            this.lblModelScale.AutoSize = true;
            this.lblModelScale.Location = new System.Drawing.Point(12, 131);
            this.lblModelScale.Name = "lblModelScale";
            this.lblModelScale.TabIndex = 1;
            this.lblModelScale.Text = "モデル倍率";
            // 
            // numModelScale
            // 
            this.numModelScale.DecimalPlaces = 4;
            this.numModelScale.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.numModelScale.Location = new System.Drawing.Point(90, 128);
            this.numModelScale.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numModelScale.Minimum = new decimal(new int[] { 1, 0, 0, 262144 });
            this.numModelScale.Name = "numModelScale";
            this.numModelScale.Size = new System.Drawing.Size(90, 19);
            this.numModelScale.TabIndex = 2;
            this.numModelScale.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // chkEdgeScale
            // 
            this.chkEdgeScale.AutoSize = true;
            this.chkEdgeScale.Checked = true;
            this.chkEdgeScale.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEdgeScale.Location = new System.Drawing.Point(12, 156);
            this.chkEdgeScale.Name = "chkEdgeScale";
            this.chkEdgeScale.TabIndex = 3;
            this.chkEdgeScale.Text = "エッジ幅も倍率に合わせる";
            this.chkEdgeScale.UseVisualStyleBackColor = true;
            // 
            // chkEmissiveAmbient
            // 
            this.chkEmissiveAmbient.AutoSize = true;
            this.chkEmissiveAmbient.Checked = true;
            this.chkEmissiveAmbient.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEmissiveAmbient.Location = new System.Drawing.Point(12, 178);
            this.chkEmissiveAmbient.Name = "chkEmissiveAmbient";
            this.chkEmissiveAmbient.TabIndex = 4;
            this.chkEmissiveAmbient.Text = "Emissive を Ambient として扱う (Xファイル)";
            this.chkEmissiveAmbient.UseVisualStyleBackColor = true;
            // 
            // chkAutoBoneName
            // 
            this.chkAutoBoneName.AutoSize = true;
            this.chkAutoBoneName.Location = new System.Drawing.Point(12, 200);
            this.chkAutoBoneName.Name = "chkAutoBoneName";
            this.chkAutoBoneName.TabIndex = 5;
            this.chkAutoBoneName.Text = "ボーン名をファイル名にする (Xファイル)";
            this.chkAutoBoneName.UseVisualStyleBackColor = true;
            // 
            // chkBonePosition
            // 
            this.chkBonePosition.AutoSize = true;
            this.chkBonePosition.Location = new System.Drawing.Point(12, 222);
            this.chkBonePosition.Name = "chkBonePosition";
            this.chkBonePosition.TabIndex = 6;
            this.chkBonePosition.Text = "ボーン位置を頂点の中心にする (Xファイル)";
            this.chkBonePosition.UseVisualStyleBackColor = true;
            // 
            // chkMergeBone
            // 
            this.chkMergeBone.AutoSize = true;
            this.chkMergeBone.Location = new System.Drawing.Point(12, 244);
            this.chkMergeBone.Name = "chkMergeBone";
            this.chkMergeBone.TabIndex = 7;
            this.chkMergeBone.Text = "同名ボーンを統合する";
            this.chkMergeBone.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(116, 272);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(197, 272);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // ImportForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(284, 307);
            this.Controls.Add(this.grpMode);
            this.Controls.Add(this.lblModelScale);
            this.Controls.Add(this.numModelScale);
            this.Controls.Add(this.chkEdgeScale);
            this.Controls.Add(this.chkEmissiveAmbient);
            this.Controls.Add(this.chkAutoBoneName);
            this.Controls.Add(this.chkBonePosition);
            this.Controls.Add(this.chkMergeBone);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "読み込み設定";
            this.grpMode.ResumeLayout(false);
            this.grpMode.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numModelScale)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox grpMode;
        private System.Windows.Forms.RadioButton rdoNew;
        private System.Windows.Forms.RadioButton rdoAdd;
        private System.Windows.Forms.RadioButton rdoVertexPN;
        private System.Windows.Forms.RadioButton rdoVertexUV;
        private System.Windows.Forms.Label lblModelScale;
        private System.Windows.Forms.NumericUpDown numModelScale;
        private System.Windows.Forms.CheckBox chkEdgeScale;
        private System.Windows.Forms.CheckBox chkEmissiveAmbient;
        private System.Windows.Forms.CheckBox chkAutoBoneName;
        private System.Windows.Forms.CheckBox chkBonePosition;
        private System.Windows.Forms.CheckBox chkMergeBone;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
