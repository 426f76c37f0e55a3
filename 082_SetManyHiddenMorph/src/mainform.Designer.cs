namespace SetManyHiddenMorph
{
    partial class MainForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.exec = new System.Windows.Forms.Button();
            this.MorphList = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.UpdateMorphList = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // exec
            // 
            this.exec.Location = new System.Drawing.Point(228, 39);
            this.exec.Name = "exec";
            this.exec.Size = new System.Drawing.Size(162, 59);
            this.exec.TabIndex = 0;
            this.exec.Text = "選択したモーフを隠しモーフに";
            this.exec.UseVisualStyleBackColor = true;
            this.exec.Click += new System.EventHandler(this.exec_Click);
            // 
            // MorphList
            // 
            this.MorphList.FormattingEnabled = true;
            this.MorphList.ItemHeight = 12;
            this.MorphList.Location = new System.Drawing.Point(12, 39);
            this.MorphList.Name = "MorphList";
            this.MorphList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.MorphList.Size = new System.Drawing.Size(210, 388);
            this.MorphList.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(82, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "モーフリスト";
            // 
            // UpdateMorphList
            // 
            this.UpdateMorphList.Location = new System.Drawing.Point(229, 105);
            this.UpdateMorphList.Name = "UpdateMorphList";
            this.UpdateMorphList.Size = new System.Drawing.Size(161, 60);
            this.UpdateMorphList.TabIndex = 3;
            this.UpdateMorphList.Text = "モーフリストの更新";
            this.UpdateMorphList.UseVisualStyleBackColor = true;
            this.UpdateMorphList.Click += new System.EventHandler(this.UpdateMorphList_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(396, 439);
            this.Controls.Add(this.UpdateMorphList);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.MorphList);
            this.Controls.Add(this.exec);
            this.Name = "MainForm";
            this.Text = "MainForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button exec;
        private System.Windows.Forms.ListBox MorphList;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button UpdateMorphList;


    }
}
