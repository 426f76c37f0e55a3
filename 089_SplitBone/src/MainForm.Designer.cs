namespace SplitBone
{
    partial class MainForm
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.SplitBoneNum = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.GetBoneName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btGetBone = new System.Windows.Forms.Button();
            this.btSplitBone = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.SplitBoneNum)).BeginInit();
            this.SuspendLayout();
            // 
            // SplitBoneNum
            // 
            this.SplitBoneNum.Location = new System.Drawing.Point(127, 107);
            this.SplitBoneNum.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.SplitBoneNum.Name = "SplitBoneNum";
            this.SplitBoneNum.Size = new System.Drawing.Size(120, 19);
            this.SplitBoneNum.TabIndex = 0;
            this.SplitBoneNum.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(47, 107);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "分割数";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(47, 57);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(58, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "選択ボーン";
            // 
            // GetBoneName
            // 
            this.GetBoneName.Location = new System.Drawing.Point(127, 54);
            this.GetBoneName.Name = "GetBoneName";
            this.GetBoneName.Size = new System.Drawing.Size(120, 19);
            this.GetBoneName.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(48, 20);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(353, 24);
            this.label3.TabIndex = 4;
            this.label3.Text = "分割したいボーンをPMDViewで選択してボーン取得ボタンを押して下さい。\r\nまた、分割数は２以上を指定してください。";
            // 
            // btGetBone
            // 
            this.btGetBone.Location = new System.Drawing.Point(253, 54);
            this.btGetBone.Name = "btGetBone";
            this.btGetBone.Size = new System.Drawing.Size(137, 47);
            this.btGetBone.TabIndex = 5;
            this.btGetBone.Text = "ボーン取得";
            this.btGetBone.UseVisualStyleBackColor = true;
            this.btGetBone.Click += new System.EventHandler(this.btGetBone_Click);
            // 
            // btSplitBone
            // 
            this.btSplitBone.Location = new System.Drawing.Point(253, 107);
            this.btSplitBone.Name = "btSplitBone";
            this.btSplitBone.Size = new System.Drawing.Size(137, 47);
            this.btSplitBone.TabIndex = 6;
            this.btSplitBone.Text = "ボーン分割実行";
            this.btSplitBone.UseVisualStyleBackColor = true;
            this.btSplitBone.Click += new System.EventHandler(this.btSplitBone_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(457, 188);
            this.Controls.Add(this.btSplitBone);
            this.Controls.Add(this.btGetBone);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.GetBoneName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.SplitBoneNum);
            this.Name = "MainForm";
            this.Text = "MainForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.SplitBoneNum)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.NumericUpDown SplitBoneNum;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox GetBoneName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btGetBone;
        private System.Windows.Forms.Button btSplitBone;
    }
}
