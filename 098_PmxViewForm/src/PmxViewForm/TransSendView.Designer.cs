namespace PmxViewForm
{
    partial class TransSendView
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows フォーム デザイナで生成されたコード

        private void InitializeComponent()
        {
            this.btnSend = new System.Windows.Forms.Button();
            this.chkVmdMorph = new System.Windows.Forms.CheckBox();
            this.chkVmdBone = new System.Windows.Forms.CheckBox();
            this.chkVmd = new System.Windows.Forms.CheckBox();
            this.chkVmdCamera = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkVpdBoneAll = new System.Windows.Forms.CheckBox();
            this.chkVpdBone = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.clNonIK = new System.Windows.Forms.CheckedListBox();
            this.chkNonIK = new System.Windows.Forms.CheckBox();
            this.txtSendWait = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnRecModels = new System.Windows.Forms.Button();
            this.cmbModelName = new System.Windows.Forms.ComboBox();
            this.grpRec = new System.Windows.Forms.GroupBox();
            this.chkGetBone = new System.Windows.Forms.CheckBox();
            this.chkGetMorph = new System.Windows.Forms.CheckBox();
            this.btnRec = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pnlRec = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.grpRec.SuspendLayout();
            this.pnlRec.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSend
            // 
            this.btnSend.Location = new System.Drawing.Point(175, 13);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(102, 30);
            this.btnSend.TabIndex = 2;
            this.btnSend.Text = "外部へ送信 ->>>";
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // chkVmdMorph
            // 
            this.chkVmdMorph.AutoSize = true;
            this.chkVmdMorph.Location = new System.Drawing.Point(10, 43);
            this.chkVmdMorph.Name = "chkVmdMorph";
            this.chkVmdMorph.Size = new System.Drawing.Size(51, 16);
            this.chkVmdMorph.TabIndex = 1;
            this.chkVmdMorph.Text = "モーフ";
            this.chkVmdMorph.UseVisualStyleBackColor = true;
            // 
            // chkVmdBone
            // 
            this.chkVmdBone.AutoSize = true;
            this.chkVmdBone.Location = new System.Drawing.Point(10, 21);
            this.chkVmdBone.Name = "chkVmdBone";
            this.chkVmdBone.Size = new System.Drawing.Size(53, 16);
            this.chkVmdBone.TabIndex = 0;
            this.chkVmdBone.Text = "ボーン";
            this.chkVmdBone.UseVisualStyleBackColor = true;
            // 
            // chkVmd
            // 
            this.chkVmd.AutoSize = true;
            this.chkVmd.Location = new System.Drawing.Point(10, 65);
            this.chkVmd.Name = "chkVmd";
            this.chkVmd.Size = new System.Drawing.Size(94, 16);
            this.chkVmd.TabIndex = 2;
            this.chkVmd.Text = "ボーン + モーフ";
            this.chkVmd.UseVisualStyleBackColor = true;
            this.chkVmd.CheckedChanged += new System.EventHandler(this.chkVmd_CheckedChanged);
            // 
            // chkVmdCamera
            // 
            this.chkVmdCamera.AutoSize = true;
            this.chkVmdCamera.Location = new System.Drawing.Point(10, 90);
            this.chkVmdCamera.Name = "chkVmdCamera";
            this.chkVmdCamera.Size = new System.Drawing.Size(99, 16);
            this.chkVmdCamera.TabIndex = 3;
            this.chkVmdCamera.Text = "カメラ(±180度)";
            this.chkVmdCamera.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkVpdBoneAll);
            this.groupBox1.Controls.Add(this.chkVpdBone);
            this.groupBox1.Location = new System.Drawing.Point(12, 34);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(136, 66);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "姿勢(vpd)";
            // 
            // chkVpdBoneAll
            // 
            this.chkVpdBoneAll.AutoSize = true;
            this.chkVpdBoneAll.Location = new System.Drawing.Point(10, 41);
            this.chkVpdBoneAll.Name = "chkVpdBoneAll";
            this.chkVpdBoneAll.Size = new System.Drawing.Size(82, 16);
            this.chkVpdBoneAll.TabIndex = 1;
            this.chkVpdBoneAll.Text = "ボーン(全て)";
            this.chkVpdBoneAll.UseVisualStyleBackColor = true;
            // 
            // chkVpdBone
            // 
            this.chkVpdBone.AutoSize = true;
            this.chkVpdBone.Checked = true;
            this.chkVpdBone.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkVpdBone.Location = new System.Drawing.Point(10, 19);
            this.chkVpdBone.Name = "chkVpdBone";
            this.chkVpdBone.Size = new System.Drawing.Size(118, 16);
            this.chkVpdBone.TabIndex = 0;
            this.chkVpdBone.Text = "ボーン(変形分のみ)";
            this.chkVpdBone.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.chkVmdCamera);
            this.groupBox2.Controls.Add(this.chkVmdBone);
            this.groupBox2.Controls.Add(this.chkVmd);
            this.groupBox2.Controls.Add(this.chkVmdMorph);
            this.groupBox2.Location = new System.Drawing.Point(12, 106);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(136, 111);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "モーションキー(vmd)";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.clNonIK);
            this.groupBox3.Controls.Add(this.chkNonIK);
            this.groupBox3.Controls.Add(this.txtSendWait);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Location = new System.Drawing.Point(155, 49);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(122, 168);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "設定";
            // 
            // clNonIK
            // 
            this.clNonIK.CheckOnClick = true;
            this.clNonIK.Enabled = false;
            this.clNonIK.FormattingEnabled = true;
            this.clNonIK.Location = new System.Drawing.Point(8, 59);
            this.clNonIK.Name = "clNonIK";
            this.clNonIK.Size = new System.Drawing.Size(106, 102);
            this.clNonIK.TabIndex = 3;
            // 
            // chkNonIK
            // 
            this.chkNonIK.AutoSize = true;
            this.chkNonIK.Location = new System.Drawing.Point(8, 42);
            this.chkNonIK.Name = "chkNonIK";
            this.chkNonIK.Size = new System.Drawing.Size(58, 16);
            this.chkNonIK.TabIndex = 2;
            this.chkNonIK.Text = "非IK化";
            this.chkNonIK.UseVisualStyleBackColor = true;
            this.chkNonIK.CheckedChanged += new System.EventHandler(this.chkNonIK_CheckedChanged);
            // 
            // txtSendWait
            // 
            this.txtSendWait.Location = new System.Drawing.Point(79, 16);
            this.txtSendWait.Name = "txtSendWait";
            this.txtSendWait.Size = new System.Drawing.Size(37, 19);
            this.txtSendWait.TabIndex = 1;
            this.txtSendWait.Text = "200";
            this.txtSendWait.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(68, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "送信ウェイト :";
            // 
            // btnRecModels
            // 
            this.btnRecModels.Location = new System.Drawing.Point(8, 257);
            this.btnRecModels.Name = "btnRecModels";
            this.btnRecModels.Size = new System.Drawing.Size(96, 23);
            this.btnRecModels.TabIndex = 4;
            this.btnRecModels.Text = "モデル情報取得";
            this.btnRecModels.UseVisualStyleBackColor = true;
            this.btnRecModels.Visible = false;
            this.btnRecModels.Click += new System.EventHandler(this.btnRecModels_Click);
            // 
            // cmbModelName
            // 
            this.cmbModelName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbModelName.FormattingEnabled = true;
            this.cmbModelName.Location = new System.Drawing.Point(110, 259);
            this.cmbModelName.Name = "cmbModelName";
            this.cmbModelName.Size = new System.Drawing.Size(173, 20);
            this.cmbModelName.TabIndex = 5;
            this.cmbModelName.Visible = false;
            // 
            // grpRec
            // 
            this.grpRec.Controls.Add(this.chkGetBone);
            this.grpRec.Controls.Add(this.chkGetMorph);
            this.grpRec.Location = new System.Drawing.Point(4, 5);
            this.grpRec.Name = "grpRec";
            this.grpRec.Size = new System.Drawing.Size(136, 45);
            this.grpRec.TabIndex = 7;
            this.grpRec.TabStop = false;
            this.grpRec.Text = "対象";
            // 
            // chkGetBone
            // 
            this.chkGetBone.AutoSize = true;
            this.chkGetBone.Checked = true;
            this.chkGetBone.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkGetBone.Location = new System.Drawing.Point(17, 19);
            this.chkGetBone.Name = "chkGetBone";
            this.chkGetBone.Size = new System.Drawing.Size(53, 16);
            this.chkGetBone.TabIndex = 0;
            this.chkGetBone.Text = "ボーン";
            this.chkGetBone.UseVisualStyleBackColor = true;
            // 
            // chkGetMorph
            // 
            this.chkGetMorph.AutoSize = true;
            this.chkGetMorph.Checked = true;
            this.chkGetMorph.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkGetMorph.Location = new System.Drawing.Point(77, 19);
            this.chkGetMorph.Name = "chkGetMorph";
            this.chkGetMorph.Size = new System.Drawing.Size(51, 16);
            this.chkGetMorph.TabIndex = 1;
            this.chkGetMorph.Text = "モーフ";
            this.chkGetMorph.UseVisualStyleBackColor = true;
            // 
            // btnRec
            // 
            this.btnRec.Location = new System.Drawing.Point(186, 16);
            this.btnRec.Name = "btnRec";
            this.btnRec.Size = new System.Drawing.Size(83, 30);
            this.btnRec.TabIndex = 2;
            this.btnRec.Text = "->>> 受信";
            this.btnRec.UseVisualStyleBackColor = true;
            this.btnRec.Click += new System.EventHandler(this.btnRec_Click);
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Location = new System.Drawing.Point(6, 231);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(277, 1);
            this.panel1.TabIndex = 8;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 238);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 12);
            this.label3.TabIndex = 9;
            this.label3.Text = "■受信";
            this.label3.Visible = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 13);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(41, 12);
            this.label4.TabIndex = 11;
            this.label4.Text = "■送信";
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Location = new System.Drawing.Point(6, 6);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(277, 1);
            this.panel2.TabIndex = 10;
            // 
            // pnlRec
            // 
            this.pnlRec.Controls.Add(this.btnRec);
            this.pnlRec.Controls.Add(this.grpRec);
            this.pnlRec.Location = new System.Drawing.Point(8, 281);
            this.pnlRec.Name = "pnlRec";
            this.pnlRec.Size = new System.Drawing.Size(274, 60);
            this.pnlRec.TabIndex = 12;
            this.pnlRec.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.Blue;
            this.label2.Location = new System.Drawing.Point(75, 238);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(206, 12);
            this.label2.TabIndex = 13;
            this.label2.Text = "※同一構造以外は形状を復元できません.";
            this.label2.Visible = false;
            // 
            // TransSendView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(293, 224);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pnlRec);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cmbModelName);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnRecModels);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnSend);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TransSendView";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "送信関連";
            this.Load += new System.EventHandler(this.TransSendView_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TransSendView_KeyDown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.grpRec.ResumeLayout(false);
            this.grpRec.PerformLayout();
            this.pnlRec.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }




        #endregion

        private System.Windows.Forms.Button btnSend;
        private System.Windows.Forms.CheckBox chkVmdMorph;
        private System.Windows.Forms.CheckBox chkVmdBone;
        private System.Windows.Forms.CheckBox chkVmd;
        private System.Windows.Forms.CheckBox chkVmdCamera;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckedListBox clNonIK;
        private System.Windows.Forms.CheckBox chkNonIK;
        private System.Windows.Forms.TextBox txtSendWait;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkVpdBoneAll;
        private System.Windows.Forms.CheckBox chkVpdBone;
        private System.Windows.Forms.Button btnRecModels;
        private System.Windows.Forms.ComboBox cmbModelName;
        private System.Windows.Forms.GroupBox grpRec;
        private System.Windows.Forms.CheckBox chkGetMorph;
        private System.Windows.Forms.CheckBox chkGetBone;
        private System.Windows.Forms.Button btnRec;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel pnlRec;
        private System.Windows.Forms.Label label2;
    }
}
