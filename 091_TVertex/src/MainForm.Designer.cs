using System.Windows.Forms;

namespace TVertex
{
    partial class MainForm
    {
        #region Windows フォーム デザイナーで生成されたコード

        #region IDisposable サポート

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region MainForm 初期化
        /// <summary>
        /// MainForm 初期化
        /// </summary>
        private void InitializeComponent()
        {
            this.B_Y = new System.Windows.Forms.Button();
            this.B_NY = new System.Windows.Forms.Button();
            this.B_Z = new System.Windows.Forms.Button();
            this.B_NZ = new System.Windows.Forms.Button();
            this.B_X = new System.Windows.Forms.Button();
            this.B_NX = new System.Windows.Forms.Button();
            this.B_N = new System.Windows.Forms.Button();
            this.B_NN = new System.Windows.Forms.Button();
            this.C_Offset = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ChangeMirrorVertexNormalL = new System.Windows.Forms.Button();
            this.ChangeMirrorVertexNormalR = new System.Windows.Forms.Button();
            this.ChangeMirrorVertexPositionR = new System.Windows.Forms.Button();
            this.ChangeMirrorVertexPositionL = new System.Windows.Forms.Button();
            this.SelectMirrorVertex = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.C_Offset)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // B_Y
            // 
            this.B_Y.Font = new System.Drawing.Font("MS UI Gothic", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.B_Y.ForeColor = System.Drawing.Color.Green;
            this.B_Y.Location = new System.Drawing.Point(134, 14);
            this.B_Y.Name = "B_Y";
            this.B_Y.Size = new System.Drawing.Size(75, 75);
            this.B_Y.TabIndex = 0;
            this.B_Y.Text = "Y";
            this.B_Y.UseVisualStyleBackColor = true;
            this.B_Y.Click += new System.EventHandler(this.B_Y_Click);
            // 
            // B_NY
            // 
            this.B_NY.Font = new System.Drawing.Font("MS UI Gothic", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.B_NY.ForeColor = System.Drawing.Color.Green;
            this.B_NY.Location = new System.Drawing.Point(134, 176);
            this.B_NY.Name = "B_NY";
            this.B_NY.Size = new System.Drawing.Size(75, 75);
            this.B_NY.TabIndex = 1;
            this.B_NY.Text = "-Y";
            this.B_NY.UseVisualStyleBackColor = true;
            this.B_NY.Click += new System.EventHandler(this.B_NY_Click);
            // 
            // B_Z
            // 
            this.B_Z.Font = new System.Drawing.Font("MS UI Gothic", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.B_Z.ForeColor = System.Drawing.Color.Blue;
            this.B_Z.Location = new System.Drawing.Point(174, 95);
            this.B_Z.Name = "B_Z";
            this.B_Z.Size = new System.Drawing.Size(75, 75);
            this.B_Z.TabIndex = 3;
            this.B_Z.Text = "Z";
            this.B_Z.UseVisualStyleBackColor = true;
            this.B_Z.Click += new System.EventHandler(this.B_Z_Click);
            // 
            // B_NZ
            // 
            this.B_NZ.Font = new System.Drawing.Font("MS UI Gothic", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.B_NZ.ForeColor = System.Drawing.Color.Blue;
            this.B_NZ.Location = new System.Drawing.Point(93, 95);
            this.B_NZ.Name = "B_NZ";
            this.B_NZ.Size = new System.Drawing.Size(75, 75);
            this.B_NZ.TabIndex = 2;
            this.B_NZ.Text = "-Z";
            this.B_NZ.UseVisualStyleBackColor = true;
            this.B_NZ.Click += new System.EventHandler(this.B_NZ_Click);
            // 
            // B_X
            // 
            this.B_X.Font = new System.Drawing.Font("MS UI Gothic", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.B_X.ForeColor = System.Drawing.Color.Red;
            this.B_X.Location = new System.Drawing.Point(255, 95);
            this.B_X.Name = "B_X";
            this.B_X.Size = new System.Drawing.Size(75, 75);
            this.B_X.TabIndex = 5;
            this.B_X.Text = "X";
            this.B_X.UseVisualStyleBackColor = true;
            this.B_X.Click += new System.EventHandler(this.B_X_Click);
            // 
            // B_NX
            // 
            this.B_NX.Font = new System.Drawing.Font("MS UI Gothic", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.B_NX.ForeColor = System.Drawing.Color.Red;
            this.B_NX.Location = new System.Drawing.Point(12, 95);
            this.B_NX.Name = "B_NX";
            this.B_NX.Size = new System.Drawing.Size(75, 75);
            this.B_NX.TabIndex = 4;
            this.B_NX.Text = "-X";
            this.B_NX.UseVisualStyleBackColor = true;
            this.B_NX.Click += new System.EventHandler(this.B_NX_Click);
            // 
            // B_N
            // 
            this.B_N.Font = new System.Drawing.Font("MS UI Gothic", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.B_N.Location = new System.Drawing.Point(93, 290);
            this.B_N.Name = "B_N";
            this.B_N.Size = new System.Drawing.Size(75, 75);
            this.B_N.TabIndex = 7;
            this.B_N.Text = "N";
            this.B_N.UseVisualStyleBackColor = true;
            this.B_N.Click += new System.EventHandler(this.B_N_Click);
            // 
            // B_NN
            // 
            this.B_NN.Font = new System.Drawing.Font("MS UI Gothic", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.B_NN.Location = new System.Drawing.Point(12, 290);
            this.B_NN.Name = "B_NN";
            this.B_NN.Size = new System.Drawing.Size(75, 75);
            this.B_NN.TabIndex = 6;
            this.B_NN.Text = "-N";
            this.B_NN.UseVisualStyleBackColor = true;
            this.B_NN.Click += new System.EventHandler(this.B_NN_Click);
            // 
            // C_Offset
            // 
            this.C_Offset.DecimalPlaces = 4;
            this.C_Offset.Font = new System.Drawing.Font("MS UI Gothic", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.C_Offset.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.C_Offset.Location = new System.Drawing.Point(174, 310);
            this.C_Offset.Name = "C_Offset";
            this.C_Offset.Size = new System.Drawing.Size(156, 55);
            this.C_Offset.TabIndex = 8;
            this.C_Offset.Value = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("MS UI Gothic", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1.Location = new System.Drawing.Point(174, 283);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(82, 24);
            this.label1.TabIndex = 9;
            this.label1.Text = "変形量";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.SelectMirrorVertex);
            this.groupBox1.Controls.Add(this.ChangeMirrorVertexPositionR);
            this.groupBox1.Controls.Add(this.ChangeMirrorVertexPositionL);
            this.groupBox1.Controls.Add(this.ChangeMirrorVertexNormalR);
            this.groupBox1.Controls.Add(this.ChangeMirrorVertexNormalL);
            this.groupBox1.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.groupBox1.Location = new System.Drawing.Point(336, 14);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(343, 360);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "頂点操作";
            // 
            // ChangeMirrorVertexNormalL
            // 
            this.ChangeMirrorVertexNormalL.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.ChangeMirrorVertexNormalL.ForeColor = System.Drawing.Color.Black;
            this.ChangeMirrorVertexNormalL.Location = new System.Drawing.Point(7, 156);
            this.ChangeMirrorVertexNormalL.Name = "ChangeMirrorVertexNormalL";
            this.ChangeMirrorVertexNormalL.Size = new System.Drawing.Size(330, 61);
            this.ChangeMirrorVertexNormalL.TabIndex = 11;
            this.ChangeMirrorVertexNormalL.Text = "選択2頂点の法線鏡像コピー（左側基準）";
            this.ChangeMirrorVertexNormalL.UseVisualStyleBackColor = true;
            this.ChangeMirrorVertexNormalL.Click += new System.EventHandler(this.ChangeMirrorVertexNormalL_Click);
            // 
            // ChangeMirrorVertexNormalR
            // 
            this.ChangeMirrorVertexNormalR.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.ChangeMirrorVertexNormalR.ForeColor = System.Drawing.Color.Black;
            this.ChangeMirrorVertexNormalR.Location = new System.Drawing.Point(6, 223);
            this.ChangeMirrorVertexNormalR.Name = "ChangeMirrorVertexNormalR";
            this.ChangeMirrorVertexNormalR.Size = new System.Drawing.Size(330, 61);
            this.ChangeMirrorVertexNormalR.TabIndex = 12;
            this.ChangeMirrorVertexNormalR.Text = "選択2頂点の法線鏡像コピー（右側基準）";
            this.ChangeMirrorVertexNormalR.UseVisualStyleBackColor = true;
            this.ChangeMirrorVertexNormalR.Click += new System.EventHandler(this.ChangeMirrorVertexNormalR_Click);
            // 
            // ChangeMirrorVertexPositionR
            // 
            this.ChangeMirrorVertexPositionR.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.ChangeMirrorVertexPositionR.ForeColor = System.Drawing.Color.Black;
            this.ChangeMirrorVertexPositionR.Location = new System.Drawing.Point(6, 89);
            this.ChangeMirrorVertexPositionR.Name = "ChangeMirrorVertexPositionR";
            this.ChangeMirrorVertexPositionR.Size = new System.Drawing.Size(330, 61);
            this.ChangeMirrorVertexPositionR.TabIndex = 14;
            this.ChangeMirrorVertexPositionR.Text = "選択2頂点の位置鏡像コピー（右側基準）";
            this.ChangeMirrorVertexPositionR.UseVisualStyleBackColor = true;
            this.ChangeMirrorVertexPositionR.Click += new System.EventHandler(this.ChangeMirrorVertexPositionR_Click);
            // 
            // ChangeMirrorVertexPositionL
            // 
            this.ChangeMirrorVertexPositionL.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.ChangeMirrorVertexPositionL.ForeColor = System.Drawing.Color.Black;
            this.ChangeMirrorVertexPositionL.Location = new System.Drawing.Point(6, 22);
            this.ChangeMirrorVertexPositionL.Name = "ChangeMirrorVertexPositionL";
            this.ChangeMirrorVertexPositionL.Size = new System.Drawing.Size(330, 61);
            this.ChangeMirrorVertexPositionL.TabIndex = 13;
            this.ChangeMirrorVertexPositionL.Text = "選択2頂点の位置鏡像コピー（左側基準）";
            this.ChangeMirrorVertexPositionL.UseVisualStyleBackColor = true;
            this.ChangeMirrorVertexPositionL.Click += new System.EventHandler(this.ChangeMirrorVertexPositionL_Click);
            // 
            // SelectMirrorVertex
            // 
            this.SelectMirrorVertex.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.SelectMirrorVertex.ForeColor = System.Drawing.Color.Black;
            this.SelectMirrorVertex.Location = new System.Drawing.Point(7, 290);
            this.SelectMirrorVertex.Name = "SelectMirrorVertex";
            this.SelectMirrorVertex.Size = new System.Drawing.Size(331, 61);
            this.SelectMirrorVertex.TabIndex = 15;
            this.SelectMirrorVertex.Text = "選択頂点の鏡像頂点選択";
            this.SelectMirrorVertex.UseVisualStyleBackColor = true;
            this.SelectMirrorVertex.Click += new System.EventHandler(this.SelectMirrorVertex_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(684, 383);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.C_Offset);
            this.Controls.Add(this.B_N);
            this.Controls.Add(this.B_NN);
            this.Controls.Add(this.B_X);
            this.Controls.Add(this.B_NX);
            this.Controls.Add(this.B_Z);
            this.Controls.Add(this.B_NZ);
            this.Controls.Add(this.B_NY);
            this.Controls.Add(this.B_Y);
            this.Name = "MainForm";
            this.Text = "MainForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.C_Offset)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Button B_Y;
        private Button B_NY;
        private Button B_Z;
        private Button B_NZ;
        private Button B_X;
        private Button B_NX;
        private Button B_N;
        private Button B_NN;
        private NumericUpDown C_Offset;
        private Label label1;
        private GroupBox groupBox1;
        private Button SelectMirrorVertex;
        private Button ChangeMirrorVertexPositionR;
        private Button ChangeMirrorVertexPositionL;
        private Button ChangeMirrorVertexNormalR;
        private Button ChangeMirrorVertexNormalL;

        #endregion

    }
}
