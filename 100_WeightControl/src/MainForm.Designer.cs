namespace WeightControl
{
    partial class MainForm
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

        #region Windows フォーム デザイナーで生成されたコード

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.VertexListBox = new System.Windows.Forms.ListBox();
            this.cBone1 = new System.Windows.Forms.ComboBox();
            this.cBone2 = new System.Windows.Forms.ComboBox();
            this.cBone4 = new System.Windows.Forms.ComboBox();
            this.cBone3 = new System.Windows.Forms.ComboBox();
            this.tWeight1 = new System.Windows.Forms.TextBox();
            this.tWeight2 = new System.Windows.Forms.TextBox();
            this.tWeight4 = new System.Windows.Forms.TextBox();
            this.tWeight3 = new System.Windows.Forms.TextBox();
            this.bGetSelectedVertex = new System.Windows.Forms.Button();
            this.bUpdate = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.VertexInfo = new System.Windows.Forms.Label();
            this.gWeightType = new System.Windows.Forms.GroupBox();
            this.rSDEF = new System.Windows.Forms.RadioButton();
            this.rBDEF1 = new System.Windows.Forms.RadioButton();
            this.rBDEF4 = new System.Windows.Forms.RadioButton();
            this.rBDEF3 = new System.Windows.Forms.RadioButton();
            this.rBDEF2 = new System.Windows.Forms.RadioButton();
            this.bUNDO = new System.Windows.Forms.Button();
            this.bNormalize = new System.Windows.Forms.Button();
            this.bReload = new System.Windows.Forms.Button();
            this.bCameraReset = new System.Windows.Forms.Button();
            this.bGetSelectedVertex4TransFormView = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.tCX = new System.Windows.Forms.TextBox();
            this.tCY = new System.Windows.Forms.TextBox();
            this.tCZ = new System.Windows.Forms.TextBox();
            this.tR0Z = new System.Windows.Forms.TextBox();
            this.tR0Y = new System.Windows.Forms.TextBox();
            this.tR0X = new System.Windows.Forms.TextBox();
            this.tR1Z = new System.Windows.Forms.TextBox();
            this.tR1Y = new System.Windows.Forms.TextBox();
            this.tR1X = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.tBarBone1 = new System.Windows.Forms.TrackBar();
            this.tBarBone2 = new System.Windows.Forms.TrackBar();
            this.tBarBone3 = new System.Windows.Forms.TrackBar();
            this.tBarBone4 = new System.Windows.Forms.TrackBar();
            this.tBarBone1N = new System.Windows.Forms.Button();
            this.tBarBone2N = new System.Windows.Forms.Button();
            this.tBarBone4N = new System.Windows.Forms.Button();
            this.tBarBone3N = new System.Windows.Forms.Button();
            this.tBarBone4P = new System.Windows.Forms.Button();
            this.tBarBone3P = new System.Windows.Forms.Button();
            this.tBarBone2P = new System.Windows.Forms.Button();
            this.tBarBone1P = new System.Windows.Forms.Button();
            this.label14 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.pBone1 = new System.Windows.Forms.Panel();
            this.pBone2 = new System.Windows.Forms.Panel();
            this.pBone3 = new System.Windows.Forms.Panel();
            this.pBone4 = new System.Windows.Forms.Panel();
            this.tBarBone4NA = new System.Windows.Forms.Button();
            this.tBarBone3NA = new System.Windows.Forms.Button();
            this.tBarBone2NA = new System.Windows.Forms.Button();
            this.tBarBone1NA = new System.Windows.Forms.Button();
            this.tBarBone4PA = new System.Windows.Forms.Button();
            this.tBarBone3PA = new System.Windows.Forms.Button();
            this.tBarBone2PA = new System.Windows.Forms.Button();
            this.tBarBone1PA = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.bTop = new System.Windows.Forms.Button();
            this.bUpdateTransFormView = new System.Windows.Forms.Button();
            this.cLock1 = new System.Windows.Forms.CheckBox();
            this.cLock2 = new System.Windows.Forms.CheckBox();
            this.cLock4 = new System.Windows.Forms.CheckBox();
            this.cLock3 = new System.Windows.Forms.CheckBox();
            this.gWeightType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tBarBone1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tBarBone2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tBarBone3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tBarBone4)).BeginInit();
            this.SuspendLayout();
            // 
            // VertexListBox
            // 
            this.VertexListBox.DisplayMember = "Name";
            this.VertexListBox.FormattingEnabled = true;
            this.VertexListBox.HorizontalScrollbar = true;
            this.VertexListBox.ItemHeight = 12;
            this.VertexListBox.Location = new System.Drawing.Point(12, 44);
            this.VertexListBox.Name = "VertexListBox";
            this.VertexListBox.ScrollAlwaysVisible = true;
            this.VertexListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.VertexListBox.Size = new System.Drawing.Size(231, 268);
            this.VertexListBox.TabIndex = 0;
            this.toolTip1.SetToolTip(this.VertexListBox, "頂点番号/ウェイト種別/ボーン1/ボーン2/ボーン3/ボーン4");
            this.VertexListBox.ValueMember = "Item";
            this.VertexListBox.SelectedIndexChanged += new System.EventHandler(this.VertexListBox_SelectedIndexChanged);
            // 
            // cBone1
            // 
            this.cBone1.DisplayMember = "Name";
            this.cBone1.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.cBone1.ForeColor = System.Drawing.Color.Red;
            this.cBone1.FormattingEnabled = true;
            this.cBone1.Location = new System.Drawing.Point(333, 49);
            this.cBone1.Name = "cBone1";
            this.cBone1.Size = new System.Drawing.Size(133, 20);
            this.cBone1.TabIndex = 1;
            this.cBone1.ValueMember = "Item";
            // 
            // cBone2
            // 
            this.cBone2.DisplayMember = "Name";
            this.cBone2.Enabled = false;
            this.cBone2.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.cBone2.ForeColor = System.Drawing.Color.Green;
            this.cBone2.FormattingEnabled = true;
            this.cBone2.Location = new System.Drawing.Point(333, 85);
            this.cBone2.Name = "cBone2";
            this.cBone2.Size = new System.Drawing.Size(133, 20);
            this.cBone2.TabIndex = 2;
            this.cBone2.ValueMember = "Item";
            // 
            // cBone4
            // 
            this.cBone4.DisplayMember = "Name";
            this.cBone4.Enabled = false;
            this.cBone4.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.cBone4.FormattingEnabled = true;
            this.cBone4.Location = new System.Drawing.Point(333, 157);
            this.cBone4.Name = "cBone4";
            this.cBone4.Size = new System.Drawing.Size(133, 20);
            this.cBone4.TabIndex = 4;
            this.cBone4.ValueMember = "Item";
            // 
            // cBone3
            // 
            this.cBone3.DisplayMember = "Name";
            this.cBone3.Enabled = false;
            this.cBone3.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.cBone3.ForeColor = System.Drawing.Color.Blue;
            this.cBone3.FormattingEnabled = true;
            this.cBone3.Location = new System.Drawing.Point(333, 121);
            this.cBone3.Name = "cBone3";
            this.cBone3.Size = new System.Drawing.Size(133, 20);
            this.cBone3.TabIndex = 3;
            this.cBone3.ValueMember = "Item";
            // 
            // tWeight1
            // 
            this.tWeight1.BackColor = System.Drawing.SystemColors.Window;
            this.tWeight1.Enabled = false;
            this.tWeight1.Font = new System.Drawing.Font("MS UI Gothic", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.tWeight1.ForeColor = System.Drawing.Color.Red;
            this.tWeight1.Location = new System.Drawing.Point(471, 49);
            this.tWeight1.Name = "tWeight1";
            this.tWeight1.Size = new System.Drawing.Size(83, 21);
            this.tWeight1.TabIndex = 8;
            this.tWeight1.Text = "0";
            this.tWeight1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tWeight2
            // 
            this.tWeight2.Enabled = false;
            this.tWeight2.Font = new System.Drawing.Font("MS UI Gothic", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.tWeight2.ForeColor = System.Drawing.Color.Green;
            this.tWeight2.Location = new System.Drawing.Point(471, 85);
            this.tWeight2.Name = "tWeight2";
            this.tWeight2.Size = new System.Drawing.Size(83, 21);
            this.tWeight2.TabIndex = 9;
            this.tWeight2.Text = "0";
            this.tWeight2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tWeight4
            // 
            this.tWeight4.Enabled = false;
            this.tWeight4.Font = new System.Drawing.Font("MS UI Gothic", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.tWeight4.ForeColor = System.Drawing.Color.Black;
            this.tWeight4.Location = new System.Drawing.Point(471, 157);
            this.tWeight4.Name = "tWeight4";
            this.tWeight4.Size = new System.Drawing.Size(83, 21);
            this.tWeight4.TabIndex = 11;
            this.tWeight4.Text = "0";
            this.tWeight4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tWeight3
            // 
            this.tWeight3.Enabled = false;
            this.tWeight3.Font = new System.Drawing.Font("MS UI Gothic", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.tWeight3.ForeColor = System.Drawing.Color.Blue;
            this.tWeight3.Location = new System.Drawing.Point(471, 121);
            this.tWeight3.Name = "tWeight3";
            this.tWeight3.Size = new System.Drawing.Size(83, 21);
            this.tWeight3.TabIndex = 10;
            this.tWeight3.Text = "0";
            this.tWeight3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // bGetSelectedVertex
            // 
            this.bGetSelectedVertex.Location = new System.Drawing.Point(332, 185);
            this.bGetSelectedVertex.Name = "bGetSelectedVertex";
            this.bGetSelectedVertex.Size = new System.Drawing.Size(75, 35);
            this.bGetSelectedVertex.TabIndex = 12;
            this.bGetSelectedVertex.Text = "2.頂点取得\r\n (取得)";
            this.toolTip1.SetToolTip(this.bGetSelectedVertex, "PMXViewで選択した頂点を取得して左側のリストに表示します。");
            this.bGetSelectedVertex.UseVisualStyleBackColor = true;
            this.bGetSelectedVertex.Click += new System.EventHandler(this.bGetSelectedVertex_Click);
            // 
            // bUpdate
            // 
            this.bUpdate.Location = new System.Drawing.Point(415, 186);
            this.bUpdate.Name = "bUpdate";
            this.bUpdate.Size = new System.Drawing.Size(75, 35);
            this.bUpdate.TabIndex = 15;
            this.bUpdate.Text = "更新";
            this.toolTip1.SetToolTip(this.bUpdate, "指定したボーン/ウェイト値を設定します。");
            this.bUpdate.UseVisualStyleBackColor = true;
            this.bUpdate.Click += new System.EventHandler(this.bUpdate_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(247, 29);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 12);
            this.label1.TabIndex = 16;
            this.label1.Text = "頂点情報：";
            // 
            // VertexInfo
            // 
            this.VertexInfo.AutoSize = true;
            this.VertexInfo.Location = new System.Drawing.Point(312, 29);
            this.VertexInfo.Name = "VertexInfo";
            this.VertexInfo.Size = new System.Drawing.Size(0, 12);
            this.VertexInfo.TabIndex = 17;
            // 
            // gWeightType
            // 
            this.gWeightType.Controls.Add(this.rSDEF);
            this.gWeightType.Controls.Add(this.rBDEF1);
            this.gWeightType.Controls.Add(this.rBDEF4);
            this.gWeightType.Controls.Add(this.rBDEF3);
            this.gWeightType.Controls.Add(this.rBDEF2);
            this.gWeightType.Location = new System.Drawing.Point(249, 44);
            this.gWeightType.Name = "gWeightType";
            this.gWeightType.Size = new System.Drawing.Size(78, 125);
            this.gWeightType.TabIndex = 18;
            this.gWeightType.TabStop = false;
            this.gWeightType.Text = "WeightType";
            this.toolTip1.SetToolTip(this.gWeightType, "ウェイト種別を選択します。");
            // 
            // rSDEF
            // 
            this.rSDEF.AutoSize = true;
            this.rSDEF.Location = new System.Drawing.Point(10, 101);
            this.rSDEF.Name = "rSDEF";
            this.rSDEF.Size = new System.Drawing.Size(52, 16);
            this.rSDEF.TabIndex = 4;
            this.rSDEF.Text = "SDEF";
            this.rSDEF.UseVisualStyleBackColor = true;
            this.rSDEF.CheckedChanged += new System.EventHandler(this.rSDEF_CheckedChanged);
            // 
            // rBDEF1
            // 
            this.rBDEF1.AutoSize = true;
            this.rBDEF1.Checked = true;
            this.rBDEF1.Location = new System.Drawing.Point(10, 18);
            this.rBDEF1.Name = "rBDEF1";
            this.rBDEF1.Size = new System.Drawing.Size(59, 16);
            this.rBDEF1.TabIndex = 3;
            this.rBDEF1.TabStop = true;
            this.rBDEF1.Text = "BDEF1";
            this.rBDEF1.UseVisualStyleBackColor = true;
            this.rBDEF1.CheckedChanged += new System.EventHandler(this.rBDEF1_CheckedChanged);
            // 
            // rBDEF4
            // 
            this.rBDEF4.AutoSize = true;
            this.rBDEF4.Location = new System.Drawing.Point(10, 80);
            this.rBDEF4.Name = "rBDEF4";
            this.rBDEF4.Size = new System.Drawing.Size(59, 16);
            this.rBDEF4.TabIndex = 2;
            this.rBDEF4.Text = "BDEF4";
            this.rBDEF4.UseVisualStyleBackColor = true;
            this.rBDEF4.CheckedChanged += new System.EventHandler(this.rBDEF4_CheckedChanged);
            // 
            // rBDEF3
            // 
            this.rBDEF3.AutoSize = true;
            this.rBDEF3.Location = new System.Drawing.Point(10, 59);
            this.rBDEF3.Name = "rBDEF3";
            this.rBDEF3.Size = new System.Drawing.Size(59, 16);
            this.rBDEF3.TabIndex = 1;
            this.rBDEF3.Text = "BDEF3";
            this.rBDEF3.UseVisualStyleBackColor = true;
            this.rBDEF3.CheckedChanged += new System.EventHandler(this.rBDEF3_CheckedChanged);
            // 
            // rBDEF2
            // 
            this.rBDEF2.AutoSize = true;
            this.rBDEF2.Location = new System.Drawing.Point(10, 39);
            this.rBDEF2.Name = "rBDEF2";
            this.rBDEF2.Size = new System.Drawing.Size(59, 16);
            this.rBDEF2.TabIndex = 0;
            this.rBDEF2.Text = "BDEF2";
            this.rBDEF2.UseVisualStyleBackColor = true;
            this.rBDEF2.CheckedChanged += new System.EventHandler(this.rBDEF2_CheckedChanged);
            // 
            // bUNDO
            // 
            this.bUNDO.Location = new System.Drawing.Point(498, 186);
            this.bUNDO.Name = "bUNDO";
            this.bUNDO.Size = new System.Drawing.Size(75, 35);
            this.bUNDO.TabIndex = 19;
            this.bUNDO.Text = "UNDO";
            this.bUNDO.UseVisualStyleBackColor = true;
            this.bUNDO.Click += new System.EventHandler(this.bUNDO_Click);
            // 
            // bNormalize
            // 
            this.bNormalize.Enabled = false;
            this.bNormalize.Location = new System.Drawing.Point(660, 185);
            this.bNormalize.Name = "bNormalize";
            this.bNormalize.Size = new System.Drawing.Size(75, 35);
            this.bNormalize.TabIndex = 20;
            this.bNormalize.Text = "正規化";
            this.bNormalize.UseVisualStyleBackColor = true;
            this.bNormalize.Click += new System.EventHandler(this.bNormalize_Click);
            // 
            // bReload
            // 
            this.bReload.Location = new System.Drawing.Point(498, 227);
            this.bReload.Name = "bReload";
            this.bReload.Size = new System.Drawing.Size(121, 38);
            this.bReload.TabIndex = 35;
            this.bReload.Text = "RELOAD";
            this.toolTip1.SetToolTip(this.bReload, "頂点リストを再取得します。");
            this.bReload.UseVisualStyleBackColor = true;
            this.bReload.Click += new System.EventHandler(this.bReload_Click);
            // 
            // bCameraReset
            // 
            this.bCameraReset.Location = new System.Drawing.Point(579, 185);
            this.bCameraReset.Name = "bCameraReset";
            this.bCameraReset.Size = new System.Drawing.Size(75, 35);
            this.bCameraReset.TabIndex = 48;
            this.bCameraReset.Text = "正面";
            this.bCameraReset.UseVisualStyleBackColor = true;
            this.bCameraReset.Click += new System.EventHandler(this.bCameraReset_Click);
            // 
            // bGetSelectedVertex4TransFormView
            // 
            this.bGetSelectedVertex4TransFormView.Location = new System.Drawing.Point(249, 185);
            this.bGetSelectedVertex4TransFormView.Name = "bGetSelectedVertex4TransFormView";
            this.bGetSelectedVertex4TransFormView.Size = new System.Drawing.Size(75, 35);
            this.bGetSelectedVertex4TransFormView.TabIndex = 49;
            this.bGetSelectedVertex4TransFormView.Text = "1.頂点選択\r\n (転送)";
            this.toolTip1.SetToolTip(this.bGetSelectedVertex4TransFormView, "TransFormViewで選択した頂点をPMXViewで選択します。");
            this.bGetSelectedVertex4TransFormView.UseVisualStyleBackColor = true;
            this.bGetSelectedVertex4TransFormView.Click += new System.EventHandler(this.bGetSelectedVertex4TransFormView_Click);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(12, 29);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(77, 12);
            this.label9.TabIndex = 54;
            this.label9.Text = "取得頂点リスト";
            // 
            // tCX
            // 
            this.tCX.Enabled = false;
            this.tCX.Location = new System.Drawing.Point(290, 246);
            this.tCX.Name = "tCX";
            this.tCX.Size = new System.Drawing.Size(63, 19);
            this.tCX.TabIndex = 55;
            this.tCX.Text = "0";
            this.tCX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tCY
            // 
            this.tCY.Enabled = false;
            this.tCY.Location = new System.Drawing.Point(362, 246);
            this.tCY.Name = "tCY";
            this.tCY.Size = new System.Drawing.Size(63, 19);
            this.tCY.TabIndex = 56;
            this.tCY.Text = "0";
            this.tCY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tCZ
            // 
            this.tCZ.Enabled = false;
            this.tCZ.Location = new System.Drawing.Point(433, 246);
            this.tCZ.Name = "tCZ";
            this.tCZ.Size = new System.Drawing.Size(63, 19);
            this.tCZ.TabIndex = 57;
            this.tCZ.Text = "0";
            this.tCZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tR0Z
            // 
            this.tR0Z.Enabled = false;
            this.tR0Z.Location = new System.Drawing.Point(431, 270);
            this.tR0Z.Name = "tR0Z";
            this.tR0Z.Size = new System.Drawing.Size(63, 19);
            this.tR0Z.TabIndex = 60;
            this.tR0Z.Text = "0";
            this.tR0Z.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tR0Y
            // 
            this.tR0Y.Enabled = false;
            this.tR0Y.Location = new System.Drawing.Point(361, 270);
            this.tR0Y.Name = "tR0Y";
            this.tR0Y.Size = new System.Drawing.Size(63, 19);
            this.tR0Y.TabIndex = 59;
            this.tR0Y.Text = "0";
            this.tR0Y.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tR0X
            // 
            this.tR0X.Enabled = false;
            this.tR0X.Location = new System.Drawing.Point(290, 270);
            this.tR0X.Name = "tR0X";
            this.tR0X.Size = new System.Drawing.Size(63, 19);
            this.tR0X.TabIndex = 58;
            this.tR0X.Text = "0";
            this.tR0X.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tR1Z
            // 
            this.tR1Z.Enabled = false;
            this.tR1Z.Location = new System.Drawing.Point(431, 295);
            this.tR1Z.Name = "tR1Z";
            this.tR1Z.Size = new System.Drawing.Size(63, 19);
            this.tR1Z.TabIndex = 63;
            this.tR1Z.Text = "0";
            this.tR1Z.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tR1Y
            // 
            this.tR1Y.Enabled = false;
            this.tR1Y.Location = new System.Drawing.Point(361, 295);
            this.tR1Y.Name = "tR1Y";
            this.tR1Y.Size = new System.Drawing.Size(63, 19);
            this.tR1Y.TabIndex = 62;
            this.tR1Y.Text = "0";
            this.tR1Y.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tR1X
            // 
            this.tR1X.Enabled = false;
            this.tR1X.Location = new System.Drawing.Point(290, 295);
            this.tR1X.Name = "tR1X";
            this.tR1X.Size = new System.Drawing.Size(63, 19);
            this.tR1X.TabIndex = 61;
            this.tR1X.Text = "0";
            this.tR1X.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(257, 248);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(19, 12);
            this.label10.TabIndex = 64;
            this.label10.Text = "C :";
            this.label10.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(251, 274);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(25, 12);
            this.label11.TabIndex = 65;
            this.label11.Text = "R0 :";
            this.label11.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(251, 298);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(25, 12);
            this.label12.TabIndex = 66;
            this.label12.Text = "R1 :";
            this.label12.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(251, 226);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(198, 12);
            this.label13.TabIndex = 67;
            this.label13.Text = "------------- SDEF -------------";
            this.label13.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tBarBone1
            // 
            this.tBarBone1.Enabled = false;
            this.tBarBone1.LargeChange = 100;
            this.tBarBone1.Location = new System.Drawing.Point(600, 48);
            this.tBarBone1.Maximum = 10000000;
            this.tBarBone1.Name = "tBarBone1";
            this.tBarBone1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.tBarBone1.RightToLeftLayout = true;
            this.tBarBone1.Size = new System.Drawing.Size(124, 45);
            this.tBarBone1.SmallChange = 10000;
            this.tBarBone1.TabIndex = 69;
            this.tBarBone1.TickStyle = System.Windows.Forms.TickStyle.None;
            this.tBarBone1.Scroll += new System.EventHandler(this.tBarBone1_Scroll);
            // 
            // tBarBone2
            // 
            this.tBarBone2.Enabled = false;
            this.tBarBone2.LargeChange = 100;
            this.tBarBone2.Location = new System.Drawing.Point(600, 83);
            this.tBarBone2.Maximum = 10000000;
            this.tBarBone2.Name = "tBarBone2";
            this.tBarBone2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.tBarBone2.RightToLeftLayout = true;
            this.tBarBone2.Size = new System.Drawing.Size(124, 45);
            this.tBarBone2.SmallChange = 10000;
            this.tBarBone2.TabIndex = 70;
            this.tBarBone2.TickStyle = System.Windows.Forms.TickStyle.None;
            this.tBarBone2.Scroll += new System.EventHandler(this.tBarBone2_Scroll);
            // 
            // tBarBone3
            // 
            this.tBarBone3.Enabled = false;
            this.tBarBone3.LargeChange = 100;
            this.tBarBone3.Location = new System.Drawing.Point(600, 119);
            this.tBarBone3.Maximum = 10000000;
            this.tBarBone3.Name = "tBarBone3";
            this.tBarBone3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.tBarBone3.RightToLeftLayout = true;
            this.tBarBone3.Size = new System.Drawing.Size(124, 45);
            this.tBarBone3.SmallChange = 10000;
            this.tBarBone3.TabIndex = 71;
            this.tBarBone3.TickStyle = System.Windows.Forms.TickStyle.None;
            this.tBarBone3.Scroll += new System.EventHandler(this.tBarBone3_Scroll);
            // 
            // tBarBone4
            // 
            this.tBarBone4.Enabled = false;
            this.tBarBone4.LargeChange = 100;
            this.tBarBone4.Location = new System.Drawing.Point(600, 155);
            this.tBarBone4.Maximum = 10000000;
            this.tBarBone4.Name = "tBarBone4";
            this.tBarBone4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.tBarBone4.RightToLeftLayout = true;
            this.tBarBone4.Size = new System.Drawing.Size(124, 45);
            this.tBarBone4.SmallChange = 10000;
            this.tBarBone4.TabIndex = 72;
            this.tBarBone4.TickStyle = System.Windows.Forms.TickStyle.None;
            this.tBarBone4.Scroll += new System.EventHandler(this.tBarBone4_Scroll);
            // 
            // tBarBone1N
            // 
            this.tBarBone1N.AccessibleDescription = "";
            this.tBarBone1N.Location = new System.Drawing.Point(586, 46);
            this.tBarBone1N.Name = "tBarBone1N";
            this.tBarBone1N.Size = new System.Drawing.Size(18, 23);
            this.tBarBone1N.TabIndex = 73;
            this.tBarBone1N.Text = "<";
            this.toolTip1.SetToolTip(this.tBarBone1N, "-0.01");
            this.tBarBone1N.UseVisualStyleBackColor = true;
            this.tBarBone1N.Click += new System.EventHandler(this.tBarBone1N_Click);
            // 
            // tBarBone2N
            // 
            this.tBarBone2N.AccessibleDescription = "";
            this.tBarBone2N.Enabled = false;
            this.tBarBone2N.Location = new System.Drawing.Point(586, 82);
            this.tBarBone2N.Name = "tBarBone2N";
            this.tBarBone2N.Size = new System.Drawing.Size(18, 23);
            this.tBarBone2N.TabIndex = 74;
            this.tBarBone2N.Text = "<";
            this.toolTip1.SetToolTip(this.tBarBone2N, "-0.01");
            this.tBarBone2N.UseVisualStyleBackColor = true;
            this.tBarBone2N.Click += new System.EventHandler(this.tBarBone2N_Click);
            // 
            // tBarBone4N
            // 
            this.tBarBone4N.AccessibleDescription = "";
            this.tBarBone4N.Enabled = false;
            this.tBarBone4N.Location = new System.Drawing.Point(586, 154);
            this.tBarBone4N.Name = "tBarBone4N";
            this.tBarBone4N.Size = new System.Drawing.Size(18, 23);
            this.tBarBone4N.TabIndex = 76;
            this.tBarBone4N.Text = "<";
            this.toolTip1.SetToolTip(this.tBarBone4N, "-0.01");
            this.tBarBone4N.UseVisualStyleBackColor = true;
            this.tBarBone4N.Click += new System.EventHandler(this.tBarBone4N_Click);
            // 
            // tBarBone3N
            // 
            this.tBarBone3N.AccessibleDescription = "";
            this.tBarBone3N.Enabled = false;
            this.tBarBone3N.Location = new System.Drawing.Point(586, 118);
            this.tBarBone3N.Name = "tBarBone3N";
            this.tBarBone3N.Size = new System.Drawing.Size(18, 23);
            this.tBarBone3N.TabIndex = 75;
            this.tBarBone3N.Text = "<";
            this.toolTip1.SetToolTip(this.tBarBone3N, "-0.01");
            this.tBarBone3N.UseVisualStyleBackColor = true;
            this.tBarBone3N.Click += new System.EventHandler(this.tBarBone3N_Click);
            // 
            // tBarBone4P
            // 
            this.tBarBone4P.AccessibleDescription = "";
            this.tBarBone4P.Enabled = false;
            this.tBarBone4P.Location = new System.Drawing.Point(721, 154);
            this.tBarBone4P.Name = "tBarBone4P";
            this.tBarBone4P.Size = new System.Drawing.Size(18, 23);
            this.tBarBone4P.TabIndex = 80;
            this.tBarBone4P.Text = ">";
            this.toolTip1.SetToolTip(this.tBarBone4P, "-0.01");
            this.tBarBone4P.UseVisualStyleBackColor = true;
            this.tBarBone4P.Click += new System.EventHandler(this.tBarBone4P_Click);
            // 
            // tBarBone3P
            // 
            this.tBarBone3P.AccessibleDescription = "";
            this.tBarBone3P.Enabled = false;
            this.tBarBone3P.Location = new System.Drawing.Point(721, 118);
            this.tBarBone3P.Name = "tBarBone3P";
            this.tBarBone3P.Size = new System.Drawing.Size(18, 23);
            this.tBarBone3P.TabIndex = 79;
            this.tBarBone3P.Text = ">";
            this.toolTip1.SetToolTip(this.tBarBone3P, "-0.01");
            this.tBarBone3P.UseVisualStyleBackColor = true;
            this.tBarBone3P.Click += new System.EventHandler(this.tBarBone3P_Click);
            // 
            // tBarBone2P
            // 
            this.tBarBone2P.AccessibleDescription = "";
            this.tBarBone2P.Enabled = false;
            this.tBarBone2P.Location = new System.Drawing.Point(721, 82);
            this.tBarBone2P.Name = "tBarBone2P";
            this.tBarBone2P.Size = new System.Drawing.Size(18, 23);
            this.tBarBone2P.TabIndex = 78;
            this.tBarBone2P.Text = ">";
            this.toolTip1.SetToolTip(this.tBarBone2P, "-0.01");
            this.tBarBone2P.UseVisualStyleBackColor = true;
            this.tBarBone2P.Click += new System.EventHandler(this.tBarBone2P_Click);
            // 
            // tBarBone1P
            // 
            this.tBarBone1P.AccessibleDescription = "";
            this.tBarBone1P.Location = new System.Drawing.Point(721, 46);
            this.tBarBone1P.Name = "tBarBone1P";
            this.tBarBone1P.Size = new System.Drawing.Size(18, 23);
            this.tBarBone1P.TabIndex = 77;
            this.tBarBone1P.Text = ">";
            this.toolTip1.SetToolTip(this.tBarBone1P, "-0.01");
            this.tBarBone1P.UseVisualStyleBackColor = true;
            this.tBarBone1P.Click += new System.EventHandler(this.tBarBone1P_Click);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(608, 30);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(11, 12);
            this.label14.TabIndex = 81;
            this.label14.Text = "0";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(709, 30);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(11, 12);
            this.label16.TabIndex = 83;
            this.label16.Text = "1";
            // 
            // pBone1
            // 
            this.pBone1.BackColor = System.Drawing.Color.Red;
            this.pBone1.Location = new System.Drawing.Point(560, 12);
            this.pBone1.Name = "pBone1";
            this.pBone1.Size = new System.Drawing.Size(38, 8);
            this.pBone1.TabIndex = 84;
            // 
            // pBone2
            // 
            this.pBone2.BackColor = System.Drawing.Color.Green;
            this.pBone2.Location = new System.Drawing.Point(597, 12);
            this.pBone2.Name = "pBone2";
            this.pBone2.Size = new System.Drawing.Size(38, 8);
            this.pBone2.TabIndex = 85;
            // 
            // pBone3
            // 
            this.pBone3.BackColor = System.Drawing.Color.Blue;
            this.pBone3.Location = new System.Drawing.Point(634, 12);
            this.pBone3.Name = "pBone3";
            this.pBone3.Size = new System.Drawing.Size(38, 8);
            this.pBone3.TabIndex = 86;
            // 
            // pBone4
            // 
            this.pBone4.BackColor = System.Drawing.Color.Black;
            this.pBone4.Location = new System.Drawing.Point(672, 12);
            this.pBone4.Name = "pBone4";
            this.pBone4.Size = new System.Drawing.Size(38, 8);
            this.pBone4.TabIndex = 87;
            // 
            // tBarBone4NA
            // 
            this.tBarBone4NA.AccessibleDescription = "";
            this.tBarBone4NA.Enabled = false;
            this.tBarBone4NA.Location = new System.Drawing.Point(560, 154);
            this.tBarBone4NA.Name = "tBarBone4NA";
            this.tBarBone4NA.Size = new System.Drawing.Size(25, 23);
            this.tBarBone4NA.TabIndex = 91;
            this.tBarBone4NA.Text = "<<";
            this.toolTip1.SetToolTip(this.tBarBone4NA, "-0.1");
            this.tBarBone4NA.UseVisualStyleBackColor = true;
            this.tBarBone4NA.Click += new System.EventHandler(this.tBarBone4NA_Click);
            // 
            // tBarBone3NA
            // 
            this.tBarBone3NA.AccessibleDescription = "";
            this.tBarBone3NA.Enabled = false;
            this.tBarBone3NA.Location = new System.Drawing.Point(560, 118);
            this.tBarBone3NA.Name = "tBarBone3NA";
            this.tBarBone3NA.Size = new System.Drawing.Size(25, 23);
            this.tBarBone3NA.TabIndex = 90;
            this.tBarBone3NA.Text = "<<";
            this.toolTip1.SetToolTip(this.tBarBone3NA, "-0.1");
            this.tBarBone3NA.UseVisualStyleBackColor = true;
            this.tBarBone3NA.Click += new System.EventHandler(this.tBarBone3NA_Click);
            // 
            // tBarBone2NA
            // 
            this.tBarBone2NA.AccessibleDescription = "";
            this.tBarBone2NA.Enabled = false;
            this.tBarBone2NA.Location = new System.Drawing.Point(560, 82);
            this.tBarBone2NA.Name = "tBarBone2NA";
            this.tBarBone2NA.Size = new System.Drawing.Size(25, 23);
            this.tBarBone2NA.TabIndex = 89;
            this.tBarBone2NA.Text = "<<";
            this.toolTip1.SetToolTip(this.tBarBone2NA, "-0.1");
            this.tBarBone2NA.UseVisualStyleBackColor = true;
            this.tBarBone2NA.Click += new System.EventHandler(this.tBarBone2NA_Click);
            // 
            // tBarBone1NA
            // 
            this.tBarBone1NA.AccessibleDescription = "";
            this.tBarBone1NA.Location = new System.Drawing.Point(560, 46);
            this.tBarBone1NA.Name = "tBarBone1NA";
            this.tBarBone1NA.Size = new System.Drawing.Size(25, 23);
            this.tBarBone1NA.TabIndex = 88;
            this.tBarBone1NA.Text = "<<";
            this.toolTip1.SetToolTip(this.tBarBone1NA, "-0.1");
            this.tBarBone1NA.UseVisualStyleBackColor = true;
            this.tBarBone1NA.Click += new System.EventHandler(this.tBarBone1NA_Click);
            // 
            // tBarBone4PA
            // 
            this.tBarBone4PA.AccessibleDescription = "";
            this.tBarBone4PA.Enabled = false;
            this.tBarBone4PA.Location = new System.Drawing.Point(740, 154);
            this.tBarBone4PA.Name = "tBarBone4PA";
            this.tBarBone4PA.Size = new System.Drawing.Size(25, 23);
            this.tBarBone4PA.TabIndex = 95;
            this.tBarBone4PA.Text = ">>";
            this.toolTip1.SetToolTip(this.tBarBone4PA, "0.1");
            this.tBarBone4PA.UseVisualStyleBackColor = true;
            this.tBarBone4PA.Click += new System.EventHandler(this.tBarBone4PA_Click);
            // 
            // tBarBone3PA
            // 
            this.tBarBone3PA.AccessibleDescription = "";
            this.tBarBone3PA.Enabled = false;
            this.tBarBone3PA.Location = new System.Drawing.Point(740, 118);
            this.tBarBone3PA.Name = "tBarBone3PA";
            this.tBarBone3PA.Size = new System.Drawing.Size(25, 23);
            this.tBarBone3PA.TabIndex = 94;
            this.tBarBone3PA.Text = ">>";
            this.toolTip1.SetToolTip(this.tBarBone3PA, "0.1");
            this.tBarBone3PA.UseVisualStyleBackColor = true;
            this.tBarBone3PA.Click += new System.EventHandler(this.tBarBone3PA_Click);
            // 
            // tBarBone2PA
            // 
            this.tBarBone2PA.AccessibleDescription = "";
            this.tBarBone2PA.Enabled = false;
            this.tBarBone2PA.Location = new System.Drawing.Point(740, 82);
            this.tBarBone2PA.Name = "tBarBone2PA";
            this.tBarBone2PA.Size = new System.Drawing.Size(25, 23);
            this.tBarBone2PA.TabIndex = 93;
            this.tBarBone2PA.Text = ">>";
            this.toolTip1.SetToolTip(this.tBarBone2PA, "0.1");
            this.tBarBone2PA.UseVisualStyleBackColor = true;
            this.tBarBone2PA.Click += new System.EventHandler(this.tBarBone2PA_Click);
            // 
            // tBarBone1PA
            // 
            this.tBarBone1PA.AccessibleDescription = "";
            this.tBarBone1PA.Location = new System.Drawing.Point(740, 46);
            this.tBarBone1PA.Name = "tBarBone1PA";
            this.tBarBone1PA.Size = new System.Drawing.Size(25, 23);
            this.tBarBone1PA.TabIndex = 92;
            this.tBarBone1PA.Text = ">>";
            this.toolTip1.SetToolTip(this.tBarBone1PA, "0.1");
            this.tBarBone1PA.UseVisualStyleBackColor = true;
            this.tBarBone1PA.Click += new System.EventHandler(this.tBarBone1PA_Click);
            // 
            // bTop
            // 
            this.bTop.Location = new System.Drawing.Point(498, 276);
            this.bTop.Name = "bTop";
            this.bTop.Size = new System.Drawing.Size(121, 38);
            this.bTop.TabIndex = 96;
            this.bTop.Text = "最前面へ";
            this.toolTip1.SetToolTip(this.bTop, "ウィンドウを最善面にします。");
            this.bTop.UseVisualStyleBackColor = true;
            this.bTop.Click += new System.EventHandler(this.bTop_Click);
            // 
            // bUpdateTransFormView
            // 
            this.bUpdateTransFormView.Location = new System.Drawing.Point(625, 226);
            this.bUpdateTransFormView.Name = "bUpdateTransFormView";
            this.bUpdateTransFormView.Size = new System.Drawing.Size(140, 88);
            this.bUpdateTransFormView.TabIndex = 101;
            this.bUpdateTransFormView.Text = "TransFormView更新";
            this.toolTip1.SetToolTip(this.bUpdateTransFormView, "TransFormViewを更新します。\r\nPMXView上でウェイト塗りをする際に押すとTransFormViewで変形の確認を行いながらウェイトの調節ができます。");
            this.bUpdateTransFormView.UseVisualStyleBackColor = true;
            this.bUpdateTransFormView.Click += new System.EventHandler(this.bUpdateTransFormView_Click);
            // 
            // cLock1
            // 
            this.cLock1.AutoSize = true;
            this.cLock1.Location = new System.Drawing.Point(771, 51);
            this.cLock1.Name = "cLock1";
            this.cLock1.Size = new System.Drawing.Size(15, 14);
            this.cLock1.TabIndex = 97;
            this.cLock1.UseVisualStyleBackColor = true;
            this.cLock1.CheckedChanged += new System.EventHandler(this.cLock1_CheckedChanged);
            // 
            // cLock2
            // 
            this.cLock2.AutoSize = true;
            this.cLock2.Location = new System.Drawing.Point(771, 89);
            this.cLock2.Name = "cLock2";
            this.cLock2.Size = new System.Drawing.Size(15, 14);
            this.cLock2.TabIndex = 98;
            this.cLock2.UseVisualStyleBackColor = true;
            this.cLock2.CheckedChanged += new System.EventHandler(this.cLock2_CheckedChanged);
            // 
            // cLock4
            // 
            this.cLock4.AutoSize = true;
            this.cLock4.Location = new System.Drawing.Point(771, 159);
            this.cLock4.Name = "cLock4";
            this.cLock4.Size = new System.Drawing.Size(15, 14);
            this.cLock4.TabIndex = 100;
            this.cLock4.UseVisualStyleBackColor = true;
            this.cLock4.CheckedChanged += new System.EventHandler(this.cLock4_CheckedChanged);
            // 
            // cLock3
            // 
            this.cLock3.AutoSize = true;
            this.cLock3.Location = new System.Drawing.Point(771, 123);
            this.cLock3.Name = "cLock3";
            this.cLock3.Size = new System.Drawing.Size(15, 14);
            this.cLock3.TabIndex = 99;
            this.cLock3.UseVisualStyleBackColor = true;
            this.cLock3.CheckedChanged += new System.EventHandler(this.cLock3_CheckedChanged);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(793, 321);
            this.Controls.Add(this.bUpdateTransFormView);
            this.Controls.Add(this.cLock4);
            this.Controls.Add(this.cLock3);
            this.Controls.Add(this.cLock2);
            this.Controls.Add(this.cLock1);
            this.Controls.Add(this.bTop);
            this.Controls.Add(this.bCameraReset);
            this.Controls.Add(this.tBarBone4PA);
            this.Controls.Add(this.tBarBone3PA);
            this.Controls.Add(this.tBarBone2PA);
            this.Controls.Add(this.tBarBone1PA);
            this.Controls.Add(this.tBarBone4NA);
            this.Controls.Add(this.tBarBone3NA);
            this.Controls.Add(this.tBarBone2NA);
            this.Controls.Add(this.tBarBone1NA);
            this.Controls.Add(this.pBone4);
            this.Controls.Add(this.pBone3);
            this.Controls.Add(this.pBone2);
            this.Controls.Add(this.pBone1);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.tBarBone4P);
            this.Controls.Add(this.tBarBone3P);
            this.Controls.Add(this.tBarBone2P);
            this.Controls.Add(this.tBarBone1P);
            this.Controls.Add(this.tBarBone4N);
            this.Controls.Add(this.tBarBone3N);
            this.Controls.Add(this.tBarBone2N);
            this.Controls.Add(this.tBarBone1N);
            this.Controls.Add(this.bNormalize);
            this.Controls.Add(this.bUNDO);
            this.Controls.Add(this.tBarBone4);
            this.Controls.Add(this.tBarBone3);
            this.Controls.Add(this.tBarBone2);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.tR1Z);
            this.Controls.Add(this.tR1Y);
            this.Controls.Add(this.tR1X);
            this.Controls.Add(this.tR0Z);
            this.Controls.Add(this.tR0Y);
            this.Controls.Add(this.tR0X);
            this.Controls.Add(this.tCZ);
            this.Controls.Add(this.tCY);
            this.Controls.Add(this.tCX);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.bGetSelectedVertex4TransFormView);
            this.Controls.Add(this.bReload);
            this.Controls.Add(this.gWeightType);
            this.Controls.Add(this.VertexInfo);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.bUpdate);
            this.Controls.Add(this.bGetSelectedVertex);
            this.Controls.Add(this.tWeight4);
            this.Controls.Add(this.tWeight3);
            this.Controls.Add(this.tWeight2);
            this.Controls.Add(this.tWeight1);
            this.Controls.Add(this.cBone4);
            this.Controls.Add(this.cBone3);
            this.Controls.Add(this.cBone2);
            this.Controls.Add(this.cBone1);
            this.Controls.Add(this.VertexListBox);
            this.Controls.Add(this.tBarBone1);
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Text = "ウェイト調整";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.gWeightType.ResumeLayout(false);
            this.gWeightType.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tBarBone1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tBarBone2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tBarBone3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tBarBone4)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListBox VertexListBox;
        private System.Windows.Forms.ComboBox cBone1;
        private System.Windows.Forms.ComboBox cBone2;
        private System.Windows.Forms.ComboBox cBone4;
        private System.Windows.Forms.ComboBox cBone3;
        private System.Windows.Forms.TextBox tWeight1;
        private System.Windows.Forms.TextBox tWeight2;
        private System.Windows.Forms.TextBox tWeight4;
        private System.Windows.Forms.TextBox tWeight3;
        private System.Windows.Forms.Button bGetSelectedVertex;
        private System.Windows.Forms.Button bUpdate;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label VertexInfo;
        private System.Windows.Forms.GroupBox gWeightType;
        private System.Windows.Forms.RadioButton rBDEF1;
        private System.Windows.Forms.RadioButton rBDEF4;
        private System.Windows.Forms.RadioButton rBDEF3;
        private System.Windows.Forms.RadioButton rBDEF2;
        private System.Windows.Forms.RadioButton rSDEF;
        private System.Windows.Forms.Button bUNDO;
        private System.Windows.Forms.Button bNormalize;
        private System.Windows.Forms.Button bReload;
        private System.Windows.Forms.Button bCameraReset;
        private System.Windows.Forms.Button bGetSelectedVertex4TransFormView;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox tCX;
        private System.Windows.Forms.TextBox tCY;
        private System.Windows.Forms.TextBox tCZ;
        private System.Windows.Forms.TextBox tR0Z;
        private System.Windows.Forms.TextBox tR0Y;
        private System.Windows.Forms.TextBox tR0X;
        private System.Windows.Forms.TextBox tR1Z;
        private System.Windows.Forms.TextBox tR1Y;
        private System.Windows.Forms.TextBox tR1X;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TrackBar tBarBone1;
        private System.Windows.Forms.TrackBar tBarBone2;
        private System.Windows.Forms.TrackBar tBarBone3;
        private System.Windows.Forms.TrackBar tBarBone4;
        private System.Windows.Forms.Button tBarBone1N;
        private System.Windows.Forms.Button tBarBone2N;
        private System.Windows.Forms.Button tBarBone4N;
        private System.Windows.Forms.Button tBarBone3N;
        private System.Windows.Forms.Button tBarBone4P;
        private System.Windows.Forms.Button tBarBone3P;
        private System.Windows.Forms.Button tBarBone2P;
        private System.Windows.Forms.Button tBarBone1P;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Panel pBone1;
        private System.Windows.Forms.Panel pBone2;
        private System.Windows.Forms.Panel pBone3;
        private System.Windows.Forms.Panel pBone4;
        private System.Windows.Forms.Button tBarBone4NA;
        private System.Windows.Forms.Button tBarBone3NA;
        private System.Windows.Forms.Button tBarBone2NA;
        private System.Windows.Forms.Button tBarBone1NA;
        private System.Windows.Forms.Button tBarBone4PA;
        private System.Windows.Forms.Button tBarBone3PA;
        private System.Windows.Forms.Button tBarBone2PA;
        private System.Windows.Forms.Button tBarBone1PA;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button bTop;
        private System.Windows.Forms.CheckBox cLock1;
        private System.Windows.Forms.CheckBox cLock2;
        private System.Windows.Forms.CheckBox cLock4;
        private System.Windows.Forms.CheckBox cLock3;
        private System.Windows.Forms.Button bUpdateTransFormView;
    }
}
