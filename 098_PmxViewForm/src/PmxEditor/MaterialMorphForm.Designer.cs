namespace PmxEditor.Dialog
{
    partial class MaterialMorphForm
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
            this.cmbOp = new System.Windows.Forms.ComboBox();
            this.lblOp = new System.Windows.Forms.Label();
            this.lblR = new System.Windows.Forms.Label();
            this.lblG = new System.Windows.Forms.Label();
            this.lblB = new System.Windows.Forms.Label();
            this.lblA = new System.Windows.Forms.Label();
            this.lblDif = new System.Windows.Forms.Label();
            this.lblSpe = new System.Windows.Forms.Label();
            this.lblSpePw = new System.Windows.Forms.Label();
            this.lblAmb = new System.Windows.Forms.Label();
            this.lblEdgeCol = new System.Windows.Forms.Label();
            this.lblEdgeSize = new System.Windows.Forms.Label();
            this.lblTex = new System.Windows.Forms.Label();
            this.lblSph = new System.Windows.Forms.Label();
            this.lblToon = new System.Windows.Forms.Label();
            this.txtDif_R = new System.Windows.Forms.TextBox();
            this.txtDif_G = new System.Windows.Forms.TextBox();
            this.txtDif_B = new System.Windows.Forms.TextBox();
            this.txtDif_A = new System.Windows.Forms.TextBox();
            this.txtSpe_R = new System.Windows.Forms.TextBox();
            this.txtSpe_G = new System.Windows.Forms.TextBox();
            this.txtSpe_B = new System.Windows.Forms.TextBox();
            this.txtSpe_Pw = new System.Windows.Forms.TextBox();
            this.txtAmb_R = new System.Windows.Forms.TextBox();
            this.txtAmb_G = new System.Windows.Forms.TextBox();
            this.txtAmb_B = new System.Windows.Forms.TextBox();
            this.txtEdgeCol_R = new System.Windows.Forms.TextBox();
            this.txtEdgeCol_G = new System.Windows.Forms.TextBox();
            this.txtEdgeCol_B = new System.Windows.Forms.TextBox();
            this.txtEdgeCol_A = new System.Windows.Forms.TextBox();
            this.txtEdgeSize = new System.Windows.Forms.TextBox();
            this.txtTex_R = new System.Windows.Forms.TextBox();
            this.txtTex_G = new System.Windows.Forms.TextBox();
            this.txtTex_B = new System.Windows.Forms.TextBox();
            this.txtTex_A = new System.Windows.Forms.TextBox();
            this.txtSph_R = new System.Windows.Forms.TextBox();
            this.txtSph_G = new System.Windows.Forms.TextBox();
            this.txtSph_B = new System.Windows.Forms.TextBox();
            this.txtSph_A = new System.Windows.Forms.TextBox();
            this.txtToon_R = new System.Windows.Forms.TextBox();
            this.txtToon_G = new System.Windows.Forms.TextBox();
            this.txtToon_B = new System.Windows.Forms.TextBox();
            this.txtToon_A = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cmbOp
            // 
            this.cmbOp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOp.Items.AddRange(new object[] {
            "乗算",
            "加算"});
            this.cmbOp.Location = new System.Drawing.Point(110, 12);
            this.cmbOp.Name = "cmbOp";
            this.cmbOp.Size = new System.Drawing.Size(114, 20);
            this.cmbOp.TabIndex = 0;
            // 
            // lblOp
            // 
            this.lblOp.Location = new System.Drawing.Point(12, 15);
            this.lblOp.Name = "lblOp";
            this.lblOp.Size = new System.Drawing.Size(90, 12);
            this.lblOp.Text = "演算";
            // 
            // lblR
            // 
            this.lblR.Location = new System.Drawing.Point(110, 42);
            this.lblR.Name = "lblR";
            this.lblR.Size = new System.Drawing.Size(54, 12);
            this.lblR.Text = "R";
            // 
            // lblG
            // 
            this.lblG.Location = new System.Drawing.Point(170, 42);
            this.lblG.Name = "lblG";
            this.lblG.Size = new System.Drawing.Size(54, 12);
            this.lblG.Text = "G";
            // 
            // lblB
            // 
            this.lblB.Location = new System.Drawing.Point(230, 42);
            this.lblB.Name = "lblB";
            this.lblB.Size = new System.Drawing.Size(54, 12);
            this.lblB.Text = "B";
            // 
            // lblA
            // 
            this.lblA.Location = new System.Drawing.Point(290, 42);
            this.lblA.Name = "lblA";
            this.lblA.Size = new System.Drawing.Size(54, 12);
            this.lblA.Text = "A";
            // 
            // lblDif
            // 
            this.lblDif.Location = new System.Drawing.Point(12, 63);
            this.lblDif.Name = "lblDif";
            this.lblDif.Size = new System.Drawing.Size(95, 12);
            this.lblDif.Text = "拡散色";
            // 
            // lblSpe
            // 
            this.lblSpe.Location = new System.Drawing.Point(12, 88);
            this.lblSpe.Name = "lblSpe";
            this.lblSpe.Size = new System.Drawing.Size(95, 12);
            this.lblSpe.Text = "反射色";
            // 
            // lblSpePw
            // 
            this.lblSpePw.Location = new System.Drawing.Point(12, 113);
            this.lblSpePw.Name = "lblSpePw";
            this.lblSpePw.Size = new System.Drawing.Size(95, 12);
            this.lblSpePw.Text = "反射強度";
            // 
            // lblAmb
            // 
            this.lblAmb.Location = new System.Drawing.Point(12, 138);
            this.lblAmb.Name = "lblAmb";
            this.lblAmb.Size = new System.Drawing.Size(95, 12);
            this.lblAmb.Text = "環境色";
            // 
            // lblEdgeCol
            // 
            this.lblEdgeCol.Location = new System.Drawing.Point(12, 163);
            this.lblEdgeCol.Name = "lblEdgeCol";
            this.lblEdgeCol.Size = new System.Drawing.Size(95, 12);
            this.lblEdgeCol.Text = "エッジ色";
            // 
            // lblEdgeSize
            // 
            this.lblEdgeSize.Location = new System.Drawing.Point(12, 188);
            this.lblEdgeSize.Name = "lblEdgeSize";
            this.lblEdgeSize.Size = new System.Drawing.Size(95, 12);
            this.lblEdgeSize.Text = "エッジサイズ";
            // 
            // lblTex
            // 
            this.lblTex.Location = new System.Drawing.Point(12, 213);
            this.lblTex.Name = "lblTex";
            this.lblTex.Size = new System.Drawing.Size(95, 12);
            this.lblTex.Text = "テクスチャ係数";
            // 
            // lblSph
            // 
            this.lblSph.Location = new System.Drawing.Point(12, 238);
            this.lblSph.Name = "lblSph";
            this.lblSph.Size = new System.Drawing.Size(95, 12);
            this.lblSph.Text = "スフィア係数";
            // 
            // lblToon
            // 
            this.lblToon.Location = new System.Drawing.Point(12, 263);
            this.lblToon.Name = "lblToon";
            this.lblToon.Size = new System.Drawing.Size(95, 12);
            this.lblToon.Text = "Toon係数";
            // 
            // txtDif_R
            // 
            this.txtDif_R.Location = new System.Drawing.Point(110, 60);
            this.txtDif_R.Name = "txtDif_R";
            this.txtDif_R.Size = new System.Drawing.Size(54, 19);
            this.txtDif_R.TabIndex = 1;
            this.txtDif_R.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtDif_G
            // 
            this.txtDif_G.Location = new System.Drawing.Point(170, 60);
            this.txtDif_G.Name = "txtDif_G";
            this.txtDif_G.Size = new System.Drawing.Size(54, 19);
            this.txtDif_G.TabIndex = 2;
            this.txtDif_G.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtDif_B
            // 
            this.txtDif_B.Location = new System.Drawing.Point(230, 60);
            this.txtDif_B.Name = "txtDif_B";
            this.txtDif_B.Size = new System.Drawing.Size(54, 19);
            this.txtDif_B.TabIndex = 3;
            this.txtDif_B.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtDif_A
            // 
            this.txtDif_A.Location = new System.Drawing.Point(290, 60);
            this.txtDif_A.Name = "txtDif_A";
            this.txtDif_A.Size = new System.Drawing.Size(54, 19);
            this.txtDif_A.TabIndex = 4;
            this.txtDif_A.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtSpe_R
            // 
            this.txtSpe_R.Location = new System.Drawing.Point(110, 85);
            this.txtSpe_R.Name = "txtSpe_R";
            this.txtSpe_R.Size = new System.Drawing.Size(54, 19);
            this.txtSpe_R.TabIndex = 5;
            this.txtSpe_R.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtSpe_G
            // 
            this.txtSpe_G.Location = new System.Drawing.Point(170, 85);
            this.txtSpe_G.Name = "txtSpe_G";
            this.txtSpe_G.Size = new System.Drawing.Size(54, 19);
            this.txtSpe_G.TabIndex = 6;
            this.txtSpe_G.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtSpe_B
            // 
            this.txtSpe_B.Location = new System.Drawing.Point(230, 85);
            this.txtSpe_B.Name = "txtSpe_B";
            this.txtSpe_B.Size = new System.Drawing.Size(54, 19);
            this.txtSpe_B.TabIndex = 7;
            this.txtSpe_B.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtSpe_Pw
            // 
            this.txtSpe_Pw.Location = new System.Drawing.Point(110, 110);
            this.txtSpe_Pw.Name = "txtSpe_Pw";
            this.txtSpe_Pw.Size = new System.Drawing.Size(54, 19);
            this.txtSpe_Pw.TabIndex = 8;
            this.txtSpe_Pw.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtAmb_R
            // 
            this.txtAmb_R.Location = new System.Drawing.Point(110, 135);
            this.txtAmb_R.Name = "txtAmb_R";
            this.txtAmb_R.Size = new System.Drawing.Size(54, 19);
            this.txtAmb_R.TabIndex = 9;
            this.txtAmb_R.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtAmb_G
            // 
            this.txtAmb_G.Location = new System.Drawing.Point(170, 135);
            this.txtAmb_G.Name = "txtAmb_G";
            this.txtAmb_G.Size = new System.Drawing.Size(54, 19);
            this.txtAmb_G.TabIndex = 10;
            this.txtAmb_G.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtAmb_B
            // 
            this.txtAmb_B.Location = new System.Drawing.Point(230, 135);
            this.txtAmb_B.Name = "txtAmb_B";
            this.txtAmb_B.Size = new System.Drawing.Size(54, 19);
            this.txtAmb_B.TabIndex = 11;
            this.txtAmb_B.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtEdgeCol_R
            // 
            this.txtEdgeCol_R.Location = new System.Drawing.Point(110, 160);
            this.txtEdgeCol_R.Name = "txtEdgeCol_R";
            this.txtEdgeCol_R.Size = new System.Drawing.Size(54, 19);
            this.txtEdgeCol_R.TabIndex = 12;
            this.txtEdgeCol_R.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtEdgeCol_G
            // 
            this.txtEdgeCol_G.Location = new System.Drawing.Point(170, 160);
            this.txtEdgeCol_G.Name = "txtEdgeCol_G";
            this.txtEdgeCol_G.Size = new System.Drawing.Size(54, 19);
            this.txtEdgeCol_G.TabIndex = 13;
            this.txtEdgeCol_G.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtEdgeCol_B
            // 
            this.txtEdgeCol_B.Location = new System.Drawing.Point(230, 160);
            this.txtEdgeCol_B.Name = "txtEdgeCol_B";
            this.txtEdgeCol_B.Size = new System.Drawing.Size(54, 19);
            this.txtEdgeCol_B.TabIndex = 14;
            this.txtEdgeCol_B.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtEdgeCol_A
            // 
            this.txtEdgeCol_A.Location = new System.Drawing.Point(290, 160);
            this.txtEdgeCol_A.Name = "txtEdgeCol_A";
            this.txtEdgeCol_A.Size = new System.Drawing.Size(54, 19);
            this.txtEdgeCol_A.TabIndex = 15;
            this.txtEdgeCol_A.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtEdgeSize
            // 
            this.txtEdgeSize.Location = new System.Drawing.Point(110, 185);
            this.txtEdgeSize.Name = "txtEdgeSize";
            this.txtEdgeSize.Size = new System.Drawing.Size(54, 19);
            this.txtEdgeSize.TabIndex = 16;
            this.txtEdgeSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtTex_R
            // 
            this.txtTex_R.Location = new System.Drawing.Point(110, 210);
            this.txtTex_R.Name = "txtTex_R";
            this.txtTex_R.Size = new System.Drawing.Size(54, 19);
            this.txtTex_R.TabIndex = 17;
            this.txtTex_R.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtTex_G
            // 
            this.txtTex_G.Location = new System.Drawing.Point(170, 210);
            this.txtTex_G.Name = "txtTex_G";
            this.txtTex_G.Size = new System.Drawing.Size(54, 19);
            this.txtTex_G.TabIndex = 18;
            this.txtTex_G.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtTex_B
            // 
            this.txtTex_B.Location = new System.Drawing.Point(230, 210);
            this.txtTex_B.Name = "txtTex_B";
            this.txtTex_B.Size = new System.Drawing.Size(54, 19);
            this.txtTex_B.TabIndex = 19;
            this.txtTex_B.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtTex_A
            // 
            this.txtTex_A.Location = new System.Drawing.Point(290, 210);
            this.txtTex_A.Name = "txtTex_A";
            this.txtTex_A.Size = new System.Drawing.Size(54, 19);
            this.txtTex_A.TabIndex = 20;
            this.txtTex_A.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtSph_R
            // 
            this.txtSph_R.Location = new System.Drawing.Point(110, 235);
            this.txtSph_R.Name = "txtSph_R";
            this.txtSph_R.Size = new System.Drawing.Size(54, 19);
            this.txtSph_R.TabIndex = 21;
            this.txtSph_R.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtSph_G
            // 
            this.txtSph_G.Location = new System.Drawing.Point(170, 235);
            this.txtSph_G.Name = "txtSph_G";
            this.txtSph_G.Size = new System.Drawing.Size(54, 19);
            this.txtSph_G.TabIndex = 22;
            this.txtSph_G.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtSph_B
            // 
            this.txtSph_B.Location = new System.Drawing.Point(230, 235);
            this.txtSph_B.Name = "txtSph_B";
            this.txtSph_B.Size = new System.Drawing.Size(54, 19);
            this.txtSph_B.TabIndex = 23;
            this.txtSph_B.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtSph_A
            // 
            this.txtSph_A.Location = new System.Drawing.Point(290, 235);
            this.txtSph_A.Name = "txtSph_A";
            this.txtSph_A.Size = new System.Drawing.Size(54, 19);
            this.txtSph_A.TabIndex = 24;
            this.txtSph_A.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtToon_R
            // 
            this.txtToon_R.Location = new System.Drawing.Point(110, 260);
            this.txtToon_R.Name = "txtToon_R";
            this.txtToon_R.Size = new System.Drawing.Size(54, 19);
            this.txtToon_R.TabIndex = 25;
            this.txtToon_R.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtToon_G
            // 
            this.txtToon_G.Location = new System.Drawing.Point(170, 260);
            this.txtToon_G.Name = "txtToon_G";
            this.txtToon_G.Size = new System.Drawing.Size(54, 19);
            this.txtToon_G.TabIndex = 26;
            this.txtToon_G.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtToon_B
            // 
            this.txtToon_B.Location = new System.Drawing.Point(230, 260);
            this.txtToon_B.Name = "txtToon_B";
            this.txtToon_B.Size = new System.Drawing.Size(54, 19);
            this.txtToon_B.TabIndex = 27;
            this.txtToon_B.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtToon_A
            // 
            this.txtToon_A.Location = new System.Drawing.Point(290, 260);
            this.txtToon_A.Name = "txtToon_A";
            this.txtToon_A.Size = new System.Drawing.Size(54, 19);
            this.txtToon_A.TabIndex = 28;
            this.txtToon_A.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(194, 293);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 29;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(275, 293);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 30;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // MaterialMorphForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(356, 328);
            this.Controls.Add(this.cmbOp);
            this.Controls.Add(this.lblOp);
            this.Controls.Add(this.lblR);
            this.Controls.Add(this.lblG);
            this.Controls.Add(this.lblB);
            this.Controls.Add(this.lblA);
            this.Controls.Add(this.lblDif);
            this.Controls.Add(this.lblSpe);
            this.Controls.Add(this.lblSpePw);
            this.Controls.Add(this.lblAmb);
            this.Controls.Add(this.lblEdgeCol);
            this.Controls.Add(this.lblEdgeSize);
            this.Controls.Add(this.lblTex);
            this.Controls.Add(this.lblSph);
            this.Controls.Add(this.lblToon);
            this.Controls.Add(this.txtDif_R);
            this.Controls.Add(this.txtDif_G);
            this.Controls.Add(this.txtDif_B);
            this.Controls.Add(this.txtDif_A);
            this.Controls.Add(this.txtSpe_R);
            this.Controls.Add(this.txtSpe_G);
            this.Controls.Add(this.txtSpe_B);
            this.Controls.Add(this.txtSpe_Pw);
            this.Controls.Add(this.txtAmb_R);
            this.Controls.Add(this.txtAmb_G);
            this.Controls.Add(this.txtAmb_B);
            this.Controls.Add(this.txtEdgeCol_R);
            this.Controls.Add(this.txtEdgeCol_G);
            this.Controls.Add(this.txtEdgeCol_B);
            this.Controls.Add(this.txtEdgeCol_A);
            this.Controls.Add(this.txtEdgeSize);
            this.Controls.Add(this.txtTex_R);
            this.Controls.Add(this.txtTex_G);
            this.Controls.Add(this.txtTex_B);
            this.Controls.Add(this.txtTex_A);
            this.Controls.Add(this.txtSph_R);
            this.Controls.Add(this.txtSph_G);
            this.Controls.Add(this.txtSph_B);
            this.Controls.Add(this.txtSph_A);
            this.Controls.Add(this.txtToon_R);
            this.Controls.Add(this.txtToon_G);
            this.Controls.Add(this.txtToon_B);
            this.Controls.Add(this.txtToon_A);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MaterialMorphForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "材質モーフ";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox cmbOp;
        private System.Windows.Forms.Label lblOp;
        private System.Windows.Forms.Label lblR;
        private System.Windows.Forms.Label lblG;
        private System.Windows.Forms.Label lblB;
        private System.Windows.Forms.Label lblA;
        private System.Windows.Forms.Label lblDif;
        private System.Windows.Forms.Label lblSpe;
        private System.Windows.Forms.Label lblSpePw;
        private System.Windows.Forms.Label lblAmb;
        private System.Windows.Forms.Label lblEdgeCol;
        private System.Windows.Forms.Label lblEdgeSize;
        private System.Windows.Forms.Label lblTex;
        private System.Windows.Forms.Label lblSph;
        private System.Windows.Forms.Label lblToon;
        private System.Windows.Forms.TextBox txtDif_R;
        private System.Windows.Forms.TextBox txtDif_G;
        private System.Windows.Forms.TextBox txtDif_B;
        private System.Windows.Forms.TextBox txtDif_A;
        private System.Windows.Forms.TextBox txtSpe_R;
        private System.Windows.Forms.TextBox txtSpe_G;
        private System.Windows.Forms.TextBox txtSpe_B;
        private System.Windows.Forms.TextBox txtSpe_Pw;
        private System.Windows.Forms.TextBox txtAmb_R;
        private System.Windows.Forms.TextBox txtAmb_G;
        private System.Windows.Forms.TextBox txtAmb_B;
        private System.Windows.Forms.TextBox txtEdgeCol_R;
        private System.Windows.Forms.TextBox txtEdgeCol_G;
        private System.Windows.Forms.TextBox txtEdgeCol_B;
        private System.Windows.Forms.TextBox txtEdgeCol_A;
        private System.Windows.Forms.TextBox txtEdgeSize;
        private System.Windows.Forms.TextBox txtTex_R;
        private System.Windows.Forms.TextBox txtTex_G;
        private System.Windows.Forms.TextBox txtTex_B;
        private System.Windows.Forms.TextBox txtTex_A;
        private System.Windows.Forms.TextBox txtSph_R;
        private System.Windows.Forms.TextBox txtSph_G;
        private System.Windows.Forms.TextBox txtSph_B;
        private System.Windows.Forms.TextBox txtSph_A;
        private System.Windows.Forms.TextBox txtToon_R;
        private System.Windows.Forms.TextBox txtToon_G;
        private System.Windows.Forms.TextBox txtToon_B;
        private System.Windows.Forms.TextBox txtToon_A;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
