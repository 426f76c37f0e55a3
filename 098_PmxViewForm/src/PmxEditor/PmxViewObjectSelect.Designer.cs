namespace PmxEditor
{
    partial class PmxViewObjectSelect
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
            this.gp1_Object = new System.Windows.Forms.GroupBox();
            this.chkObj5_Joint = new System.Windows.Forms.CheckBox();
            this.chkObj4_Body = new System.Windows.Forms.CheckBox();
            this.chkObj3_Bone = new System.Windows.Forms.CheckBox();
            this.chkObj2_Face = new System.Windows.Forms.CheckBox();
            this.chkObj1_Vertex = new System.Windows.Forms.CheckBox();
            this.gp2_Region = new System.Windows.Forms.GroupBox();
            this.chkFrontFace = new System.Windows.Forms.CheckBox();
            this.chkEnableFace = new System.Windows.Forms.CheckBox();
            this.cmbArcSize = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.rd2_Face = new System.Windows.Forms.RadioButton();
            this.rd5_Free = new System.Windows.Forms.RadioButton();
            this.rd4_Phi = new System.Windows.Forms.RadioButton();
            this.rd3_Arc = new System.Windows.Forms.RadioButton();
            this.rd10_None = new System.Windows.Forms.RadioButton();
            this.rd0_Point = new System.Windows.Forms.RadioButton();
            this.rd1_Box = new System.Windows.Forms.RadioButton();
            this.chkEnableHandle = new System.Windows.Forms.CheckBox();
            this.grpHandle = new System.Windows.Forms.GroupBox();
            this.cmbHandleMode = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lblHandleSize = new System.Windows.Forms.Label();
            this.trkHandleSize = new System.Windows.Forms.TrackBar();
            this.chkHandleHide_OnEdit = new System.Windows.Forms.CheckBox();
            this.gp1_Object.SuspendLayout();
            this.gp2_Region.SuspendLayout();
            this.grpHandle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trkHandleSize)).BeginInit();
            this.SuspendLayout();
            // 
            // gp1_Object
            // 
            this.gp1_Object.Controls.Add(this.chkObj5_Joint);
            this.gp1_Object.Controls.Add(this.chkObj4_Body);
            this.gp1_Object.Controls.Add(this.chkObj3_Bone);
            this.gp1_Object.Controls.Add(this.chkObj2_Face);
            this.gp1_Object.Controls.Add(this.chkObj1_Vertex);
            this.gp1_Object.Location = new System.Drawing.Point(10, 12);
            this.gp1_Object.Name = "gp1_Object";
            this.gp1_Object.Size = new System.Drawing.Size(167, 80);
            this.gp1_Object.TabIndex = 0;
            this.gp1_Object.TabStop = false;
            this.gp1_Object.Text = "対象";
            // 
            // chkObj5_Joint
            // 
            this.chkObj5_Joint.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkObj5_Joint.AutoSize = true;
            this.chkObj5_Joint.Location = new System.Drawing.Point(60, 48);
            this.chkObj5_Joint.Name = "chkObj5_Joint";
            this.chkObj5_Joint.Size = new System.Drawing.Size(41, 22);
            this.chkObj5_Joint.TabIndex = 4;
            this.chkObj5_Joint.Text = "Joint";
            this.chkObj5_Joint.UseVisualStyleBackColor = true;
            this.chkObj5_Joint.CheckedChanged += new System.EventHandler(this.chkObj5_Joint_CheckedChanged);
            // 
            // chkObj4_Body
            // 
            this.chkObj4_Body.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkObj4_Body.AutoSize = true;
            this.chkObj4_Body.Location = new System.Drawing.Point(15, 48);
            this.chkObj4_Body.Name = "chkObj4_Body";
            this.chkObj4_Body.Size = new System.Drawing.Size(39, 22);
            this.chkObj4_Body.TabIndex = 3;
            this.chkObj4_Body.Text = "剛体";
            this.chkObj4_Body.UseVisualStyleBackColor = true;
            this.chkObj4_Body.CheckedChanged += new System.EventHandler(this.chkObj4_Body_CheckedChanged);
            // 
            // chkObj3_Bone
            // 
            this.chkObj3_Bone.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkObj3_Bone.AutoSize = true;
            this.chkObj3_Bone.Location = new System.Drawing.Point(100, 20);
            this.chkObj3_Bone.Name = "chkObj3_Bone";
            this.chkObj3_Bone.Size = new System.Drawing.Size(44, 22);
            this.chkObj3_Bone.TabIndex = 2;
            this.chkObj3_Bone.Text = "ボーン";
            this.chkObj3_Bone.UseVisualStyleBackColor = true;
            this.chkObj3_Bone.CheckedChanged += new System.EventHandler(this.chkObj3_Bone_CheckedChanged);
            // 
            // chkObj2_Face
            // 
            this.chkObj2_Face.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkObj2_Face.AutoSize = true;
            this.chkObj2_Face.Location = new System.Drawing.Point(60, 20);
            this.chkObj2_Face.Name = "chkObj2_Face";
            this.chkObj2_Face.Size = new System.Drawing.Size(27, 22);
            this.chkObj2_Face.TabIndex = 1;
            this.chkObj2_Face.Text = "面";
            this.chkObj2_Face.UseVisualStyleBackColor = true;
            this.chkObj2_Face.CheckedChanged += new System.EventHandler(this.chkObj2_Face_CheckedChanged);
            // 
            // chkObj1_Vertex
            // 
            this.chkObj1_Vertex.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkObj1_Vertex.AutoSize = true;
            this.chkObj1_Vertex.Location = new System.Drawing.Point(15, 20);
            this.chkObj1_Vertex.Name = "chkObj1_Vertex";
            this.chkObj1_Vertex.Size = new System.Drawing.Size(39, 22);
            this.chkObj1_Vertex.TabIndex = 0;
            this.chkObj1_Vertex.Text = "頂点";
            this.chkObj1_Vertex.UseVisualStyleBackColor = true;
            this.chkObj1_Vertex.CheckedChanged += new System.EventHandler(this.chkObj1_Vertex_CheckedChanged);
            // 
            // gp2_Region
            // 
            this.gp2_Region.Controls.Add(this.chkFrontFace);
            this.gp2_Region.Controls.Add(this.chkEnableFace);
            this.gp2_Region.Controls.Add(this.cmbArcSize);
            this.gp2_Region.Controls.Add(this.label1);
            this.gp2_Region.Controls.Add(this.rd2_Face);
            this.gp2_Region.Controls.Add(this.rd5_Free);
            this.gp2_Region.Controls.Add(this.rd4_Phi);
            this.gp2_Region.Controls.Add(this.rd3_Arc);
            this.gp2_Region.Controls.Add(this.rd10_None);
            this.gp2_Region.Controls.Add(this.rd0_Point);
            this.gp2_Region.Controls.Add(this.rd1_Box);
            this.gp2_Region.Location = new System.Drawing.Point(10, 98);
            this.gp2_Region.Name = "gp2_Region";
            this.gp2_Region.Size = new System.Drawing.Size(167, 163);
            this.gp2_Region.TabIndex = 1;
            this.gp2_Region.TabStop = false;
            this.gp2_Region.Text = "選択方式";
            // 
            // chkFrontFace
            // 
            this.chkFrontFace.AutoSize = true;
            this.chkFrontFace.Location = new System.Drawing.Point(96, 40);
            this.chkFrontFace.Name = "chkFrontFace";
            this.chkFrontFace.Size = new System.Drawing.Size(69, 16);
            this.chkFrontFace.TabIndex = 7;
            this.chkFrontFace.Text = "正面のみ";
            this.chkFrontFace.UseVisualStyleBackColor = true;
            this.chkFrontFace.CheckedChanged += new System.EventHandler(this.chkFrontFace_CheckedChanged);
            // 
            // chkEnableFace
            // 
            this.chkEnableFace.AutoSize = true;
            this.chkEnableFace.Location = new System.Drawing.Point(96, 59);
            this.chkEnableFace.Name = "chkEnableFace";
            this.chkEnableFace.Size = new System.Drawing.Size(60, 16);
            this.chkEnableFace.TabIndex = 8;
            this.chkEnableFace.Text = "面有効";
            this.chkEnableFace.UseVisualStyleBackColor = true;
            this.chkEnableFace.CheckedChanged += new System.EventHandler(this.chkEnableFace_CheckedChanged);
            // 
            // cmbArcSize
            // 
            this.cmbArcSize.FormattingEnabled = true;
            this.cmbArcSize.Location = new System.Drawing.Point(60, 113);
            this.cmbArcSize.Name = "cmbArcSize";
            this.cmbArcSize.Size = new System.Drawing.Size(84, 20);
            this.cmbArcSize.TabIndex = 5;
            this.cmbArcSize.SelectedIndexChanged += new System.EventHandler(this.cmbArcSize_SelectedIndexChanged);
            this.cmbArcSize.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmbArcSize_KeyDown);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(25, 116);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 12);
            this.label1.TabIndex = 4;
            this.label1.Text = "範囲";
            // 
            // rd2_Face
            // 
            this.rd2_Face.AutoSize = true;
            this.rd2_Face.Location = new System.Drawing.Point(86, 21);
            this.rd2_Face.Name = "rd2_Face";
            this.rd2_Face.Size = new System.Drawing.Size(75, 16);
            this.rd2_Face.TabIndex = 6;
            this.rd2_Face.TabStop = true;
            this.rd2_Face.Text = "△ 面単位";
            this.rd2_Face.UseVisualStyleBackColor = true;
            this.rd2_Face.CheckedChanged += new System.EventHandler(this.rd2_Face_CheckedChanged);
            // 
            // rd5_Free
            // 
            this.rd5_Free.AutoSize = true;
            this.rd5_Free.Location = new System.Drawing.Point(11, 68);
            this.rd5_Free.Name = "rd5_Free";
            this.rd5_Free.Size = new System.Drawing.Size(63, 16);
            this.rd5_Free.TabIndex = 2;
            this.rd5_Free.TabStop = true;
            this.rd5_Free.Text = "δ 自由";
            this.rd5_Free.UseVisualStyleBackColor = true;
            this.rd5_Free.CheckedChanged += new System.EventHandler(this.rd5_Free_CheckedChanged);
            // 
            // rd4_Phi
            // 
            this.rd4_Phi.AutoSize = true;
            this.rd4_Phi.Location = new System.Drawing.Point(86, 91);
            this.rd4_Phi.Name = "rd4_Phi";
            this.rd4_Phi.Size = new System.Drawing.Size(75, 16);
            this.rd4_Phi.TabIndex = 9;
            this.rd4_Phi.TabStop = true;
            this.rd4_Phi.Text = "Φ 円中央";
            this.rd4_Phi.UseVisualStyleBackColor = true;
            this.rd4_Phi.CheckedChanged += new System.EventHandler(this.rd4_Phi_CheckedChanged);
            // 
            // rd3_Arc
            // 
            this.rd3_Arc.AutoSize = true;
            this.rd3_Arc.Location = new System.Drawing.Point(11, 91);
            this.rd3_Arc.Name = "rd3_Arc";
            this.rd3_Arc.Size = new System.Drawing.Size(63, 16);
            this.rd3_Arc.TabIndex = 3;
            this.rd3_Arc.TabStop = true;
            this.rd3_Arc.Text = "○ 円形";
            this.rd3_Arc.UseVisualStyleBackColor = true;
            this.rd3_Arc.CheckedChanged += new System.EventHandler(this.rd3_Arc_CheckedChanged);
            // 
            // rd10_None
            // 
            this.rd10_None.AutoSize = true;
            this.rd10_None.Location = new System.Drawing.Point(11, 139);
            this.rd10_None.Name = "rd10_None";
            this.rd10_None.Size = new System.Drawing.Size(65, 16);
            this.rd10_None.TabIndex = 0;
            this.rd10_None.TabStop = true;
            this.rd10_None.Text = "・×無効";
            this.rd10_None.UseVisualStyleBackColor = true;
            this.rd10_None.CheckedChanged += new System.EventHandler(this.rd10_None_CheckedChanged);
            // 
            // rd0_Point
            // 
            this.rd0_Point.AutoSize = true;
            this.rd0_Point.Location = new System.Drawing.Point(11, 21);
            this.rd0_Point.Name = "rd0_Point";
            this.rd0_Point.Size = new System.Drawing.Size(69, 16);
            this.rd0_Point.TabIndex = 0;
            this.rd0_Point.TabStop = true;
            this.rd0_Point.Text = "・ ポイント";
            this.rd0_Point.UseVisualStyleBackColor = true;
            this.rd0_Point.CheckedChanged += new System.EventHandler(this.rd0_Point_CheckedChanged);
            // 
            // rd1_Box
            // 
            this.rd1_Box.AutoSize = true;
            this.rd1_Box.Location = new System.Drawing.Point(11, 44);
            this.rd1_Box.Name = "rd1_Box";
            this.rd1_Box.Size = new System.Drawing.Size(62, 16);
            this.rd1_Box.TabIndex = 1;
            this.rd1_Box.TabStop = true;
            this.rd1_Box.Text = "□ BOX";
            this.rd1_Box.UseVisualStyleBackColor = true;
            this.rd1_Box.CheckedChanged += new System.EventHandler(this.rd1_Box_CheckedChanged);
            // 
            // chkEnableHandle
            // 
            this.chkEnableHandle.AutoSize = true;
            this.chkEnableHandle.Checked = true;
            this.chkEnableHandle.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEnableHandle.Location = new System.Drawing.Point(13, 24);
            this.chkEnableHandle.Name = "chkEnableHandle";
            this.chkEnableHandle.Size = new System.Drawing.Size(48, 16);
            this.chkEnableHandle.TabIndex = 0;
            this.chkEnableHandle.Text = "有効";
            this.chkEnableHandle.UseVisualStyleBackColor = true;
            this.chkEnableHandle.CheckedChanged += new System.EventHandler(this.chkShowHandle_CheckedChanged);
            // 
            // grpHandle
            // 
            this.grpHandle.Controls.Add(this.cmbHandleMode);
            this.grpHandle.Controls.Add(this.label2);
            this.grpHandle.Controls.Add(this.lblHandleSize);
            this.grpHandle.Controls.Add(this.trkHandleSize);
            this.grpHandle.Controls.Add(this.chkHandleHide_OnEdit);
            this.grpHandle.Controls.Add(this.chkEnableHandle);
            this.grpHandle.Location = new System.Drawing.Point(10, 267);
            this.grpHandle.Name = "grpHandle";
            this.grpHandle.Size = new System.Drawing.Size(167, 123);
            this.grpHandle.TabIndex = 2;
            this.grpHandle.TabStop = false;
            this.grpHandle.Text = "ハンドル操作";
            // 
            // cmbHandleMode
            // 
            this.cmbHandleMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbHandleMode.FormattingEnabled = true;
            this.cmbHandleMode.Location = new System.Drawing.Point(12, 49);
            this.cmbHandleMode.Name = "cmbHandleMode";
            this.cmbHandleMode.Size = new System.Drawing.Size(144, 20);
            this.cmbHandleMode.TabIndex = 1;
            this.cmbHandleMode.SelectedIndexChanged += new System.EventHandler(this.cmbHandleMode_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(4, 99);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(34, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "サイズ";
            // 
            // lblHandleSize
            // 
            this.lblHandleSize.AutoSize = true;
            this.lblHandleSize.Location = new System.Drawing.Point(139, 99);
            this.lblHandleSize.Name = "lblHandleSize";
            this.lblHandleSize.Size = new System.Drawing.Size(25, 12);
            this.lblHandleSize.TabIndex = 5;
            this.lblHandleSize.Text = "1.00";
            // 
            // trkHandleSize
            // 
            this.trkHandleSize.AutoSize = false;
            this.trkHandleSize.Location = new System.Drawing.Point(41, 99);
            this.trkHandleSize.Maximum = 100;
            this.trkHandleSize.Minimum = -100;
            this.trkHandleSize.Name = "trkHandleSize";
            this.trkHandleSize.Size = new System.Drawing.Size(99, 18);
            this.trkHandleSize.TabIndex = 4;
            this.trkHandleSize.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trkHandleSize.ValueChanged += new System.EventHandler(this.trkHandleSize_ValueChanged);
            // 
            // chkHandleHide_OnEdit
            // 
            this.chkHandleHide_OnEdit.AutoSize = true;
            this.chkHandleHide_OnEdit.Location = new System.Drawing.Point(60, 77);
            this.chkHandleHide_OnEdit.Name = "chkHandleHide_OnEdit";
            this.chkHandleHide_OnEdit.Size = new System.Drawing.Size(96, 16);
            this.chkHandleHide_OnEdit.TabIndex = 2;
            this.chkHandleHide_OnEdit.Text = "操作時非表示";
            this.chkHandleHide_OnEdit.UseVisualStyleBackColor = true;
            this.chkHandleHide_OnEdit.CheckedChanged += new System.EventHandler(this.chkHandleHide_OnEdit_CheckedChanged);
            // 
            // PmxViewObjectSelect
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(189, 403);
            this.Controls.Add(this.grpHandle);
            this.Controls.Add(this.gp2_Region);
            this.Controls.Add(this.gp1_Object);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PmxViewObjectSelect";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "選択オブジェクト管理";
            this.Activated += new System.EventHandler(this.PmxViewObjectSelect_Activated);
            this.gp1_Object.ResumeLayout(false);
            this.gp1_Object.PerformLayout();
            this.gp2_Region.ResumeLayout(false);
            this.gp2_Region.PerformLayout();
            this.grpHandle.ResumeLayout(false);
            this.grpHandle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trkHandleSize)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox gp1_Object;
        private System.Windows.Forms.CheckBox chkObj5_Joint;
        private System.Windows.Forms.CheckBox chkObj4_Body;
        private System.Windows.Forms.CheckBox chkObj3_Bone;
        private System.Windows.Forms.CheckBox chkObj2_Face;
        private System.Windows.Forms.CheckBox chkObj1_Vertex;
        private System.Windows.Forms.GroupBox gp2_Region;
        private System.Windows.Forms.RadioButton rd2_Face;
        private System.Windows.Forms.RadioButton rd3_Arc;
        private System.Windows.Forms.RadioButton rd1_Box;
        private System.Windows.Forms.ComboBox cmbArcSize;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkEnableHandle;
        private System.Windows.Forms.CheckBox chkEnableFace;
        private System.Windows.Forms.GroupBox grpHandle;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblHandleSize;
        private System.Windows.Forms.TrackBar trkHandleSize;
        private System.Windows.Forms.CheckBox chkHandleHide_OnEdit;
        private System.Windows.Forms.ComboBox cmbHandleMode;
        private System.Windows.Forms.RadioButton rd0_Point;
        private System.Windows.Forms.CheckBox chkFrontFace;
        private System.Windows.Forms.RadioButton rd4_Phi;
        private System.Windows.Forms.RadioButton rd5_Free;
        private System.Windows.Forms.RadioButton rd10_None;
    }
}
