namespace PmxViewForm
{
	partial class MorphEditView
	{
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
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
			this.rdMorpyType1_New = new System.Windows.Forms.RadioButton();
			this.rdMorpyType2_Update = new System.Windows.Forms.RadioButton();
			this.grpPara = new System.Windows.Forms.GroupBox();
			this.cmbMoprhKind = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.cmbMoprhPanel = new System.Windows.Forms.ComboBox();
			this.label47 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.txtMorphName = new System.Windows.Forms.TextBox();
			this.grpTest = new System.Windows.Forms.GroupBox();
			this.lblShowSubView = new System.Windows.Forms.Label();
			this.txtMorphValue = new System.Windows.Forms.TextBox();
			this.btnMorphValue_1 = new System.Windows.Forms.Button();
			this.btnMorphValue_0 = new System.Windows.Forms.Button();
			this.txtLimitValue = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.lblDiffVertexCount = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.btnTestUpdate = new System.Windows.Forms.Button();
			this.trkMorphValue = new System.Windows.Forms.TrackBar();
			this.btnMorphEditUpdate = new System.Windows.Forms.Button();
			this.label6 = new System.Windows.Forms.Label();
			this.lblEditMorphName = new System.Windows.Forms.Label();
			this.chkMorphEditStart = new System.Windows.Forms.CheckBox();
			this.chkCameraSync = new System.Windows.Forms.CheckBox();
			this.chkSelectMorph = new System.Windows.Forms.CheckBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.menuStrip1 = new System.Windows.Forms.ExtMenuStrip();
			this.MenuItem_Edit = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_SelectVertex = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_CollectVertex = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItem_AutoCollectVertex_SubView = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItem_MirrorEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_MirrorEdit_All = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_MirrorEdit_Selected = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItem_InitializeEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_InitializeEdit_Selected = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_SetOrgPos = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItem_CreateMatrerialMorph = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_MaterialMorphMode = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_MaterialMorphMode1_MulZeroAdd = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_MaterialMorphMode2_Add = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItem_LoadFromFile = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_SendSnapshot = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItem_OffsetNormalize = new System.Windows.Forms.ToolStripMenuItem();
			this.pnlSelector = new System.Windows.Forms.Panel();
			this.btnMorphAppend = new System.Windows.Forms.Button();
			this.grpPara.SuspendLayout();
			this.grpTest.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trkMorphValue)).BeginInit();
			((System.Windows.Forms.Control)this.menuStrip1).SuspendLayout();
			this.SuspendLayout();
			// 
			// rdMorpyType1_New
			// 
			this.rdMorpyType1_New.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdMorpyType1_New.Location = new System.Drawing.Point(9, 76);
			this.rdMorpyType1_New.Name = "rdMorpyType1_New";
			this.rdMorpyType1_New.Size = new System.Drawing.Size(85, 26);
			this.rdMorpyType1_New.TabIndex = 0;
			this.rdMorpyType1_New.TabStop = true;
			this.rdMorpyType1_New.Text = "新規モーフ";
			this.rdMorpyType1_New.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.rdMorpyType1_New.UseVisualStyleBackColor = true;
			this.rdMorpyType1_New.CheckedChanged += new System.EventHandler(this.rdMorpyType1_New_CheckedChanged);
			// 
			// rdMorpyType2_Update
			// 
			this.rdMorpyType2_Update.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdMorpyType2_Update.Location = new System.Drawing.Point(105, 76);
			this.rdMorpyType2_Update.Name = "rdMorpyType2_Update";
			this.rdMorpyType2_Update.Size = new System.Drawing.Size(85, 26);
			this.rdMorpyType2_Update.TabIndex = 0;
			this.rdMorpyType2_Update.TabStop = true;
			this.rdMorpyType2_Update.Text = "既存モーフ";
			this.rdMorpyType2_Update.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.rdMorpyType2_Update.UseVisualStyleBackColor = true;
			this.rdMorpyType2_Update.CheckedChanged += new System.EventHandler(this.rdMorpyType2_Update_CheckedChanged);
			// 
			// grpPara
			// 
			this.grpPara.Controls.Add(this.cmbMoprhKind);
			this.grpPara.Controls.Add(this.label5);
			this.grpPara.Controls.Add(this.cmbMoprhPanel);
			this.grpPara.Controls.Add(this.label47);
			this.grpPara.Controls.Add(this.label1);
			this.grpPara.Controls.Add(this.txtMorphName);
			this.grpPara.Location = new System.Drawing.Point(6, 131);
			this.grpPara.Name = "grpPara";
			this.grpPara.Size = new System.Drawing.Size(184, 106);
			this.grpPara.TabIndex = 1;
			this.grpPara.TabStop = false;
			this.grpPara.Text = "パラメータ";
			// 
			// cmbMoprhKind
			// 
			this.cmbMoprhKind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbMoprhKind.FormattingEnabled = true;
			this.cmbMoprhKind.Location = new System.Drawing.Point(63, 46);
			this.cmbMoprhKind.Name = "cmbMoprhKind";
			this.cmbMoprhKind.Size = new System.Drawing.Size(101, 20);
			this.cmbMoprhKind.TabIndex = 5;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(21, 49);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(35, 12);
			this.label5.TabIndex = 4;
			this.label5.Text = "種類 :";
			// 
			// cmbMoprhPanel
			// 
			this.cmbMoprhPanel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbMoprhPanel.FormattingEnabled = true;
			this.cmbMoprhPanel.Location = new System.Drawing.Point(63, 72);
			this.cmbMoprhPanel.Name = "cmbMoprhPanel";
			this.cmbMoprhPanel.Size = new System.Drawing.Size(101, 20);
			this.cmbMoprhPanel.TabIndex = 5;
			// 
			// label47
			// 
			this.label47.AutoSize = true;
			this.label47.Location = new System.Drawing.Point(15, 75);
			this.label47.Name = "label47";
			this.label47.Size = new System.Drawing.Size(41, 12);
			this.label47.TabIndex = 4;
			this.label47.Text = "パネル :";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(21, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(35, 12);
			this.label1.TabIndex = 2;
			this.label1.Text = "名称 :";
			// 
			// txtMorphName
			// 
			this.txtMorphName.Location = new System.Drawing.Point(63, 21);
			this.txtMorphName.Name = "txtMorphName";
			this.txtMorphName.Size = new System.Drawing.Size(100, 19);
			this.txtMorphName.TabIndex = 3;
			this.txtMorphName.Text = "新規モーフ";
			// 
			// grpTest
			// 
			this.grpTest.Controls.Add(this.lblShowSubView);
			this.grpTest.Controls.Add(this.txtMorphValue);
			this.grpTest.Controls.Add(this.btnMorphValue_1);
			this.grpTest.Controls.Add(this.btnMorphValue_0);
			this.grpTest.Controls.Add(this.txtLimitValue);
			this.grpTest.Controls.Add(this.label4);
			this.grpTest.Controls.Add(this.lblDiffVertexCount);
			this.grpTest.Controls.Add(this.label3);
			this.grpTest.Controls.Add(this.btnTestUpdate);
			this.grpTest.Controls.Add(this.trkMorphValue);
			this.grpTest.Location = new System.Drawing.Point(6, 243);
			this.grpTest.Name = "grpTest";
			this.grpTest.Size = new System.Drawing.Size(184, 134);
			this.grpTest.TabIndex = 3;
			this.grpTest.TabStop = false;
			this.grpTest.Text = "動作確認";
			// 
			// lblShowSubView
			// 
			this.lblShowSubView.AutoSize = true;
			this.lblShowSubView.ForeColor = System.Drawing.Color.Blue;
			this.lblShowSubView.Location = new System.Drawing.Point(8, 112);
			this.lblShowSubView.Name = "lblShowSubView";
			this.lblShowSubView.Size = new System.Drawing.Size(94, 12);
			this.lblShowSubView.TabIndex = 9;
			this.lblShowSubView.Text = "※SubViewに表示";
			this.lblShowSubView.Click += new System.EventHandler(this.lblShowSubView_Click);
			// 
			// txtMorphValue
			// 
			this.txtMorphValue.Location = new System.Drawing.Point(132, 80);
			this.txtMorphValue.Name = "txtMorphValue";
			this.txtMorphValue.Size = new System.Drawing.Size(40, 19);
			this.txtMorphValue.TabIndex = 8;
			this.txtMorphValue.Text = "0.00";
			this.txtMorphValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtMorphValue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtMorphValue_KeyDown);
			// 
			// btnMorphValue_1
			// 
			this.btnMorphValue_1.Location = new System.Drawing.Point(154, 105);
			this.btnMorphValue_1.Name = "btnMorphValue_1";
			this.btnMorphValue_1.Size = new System.Drawing.Size(24, 20);
			this.btnMorphValue_1.TabIndex = 7;
			this.btnMorphValue_1.Text = "1";
			this.btnMorphValue_1.UseVisualStyleBackColor = true;
			this.btnMorphValue_1.Click += new System.EventHandler(this.btnMorphValue_1_Click);
			// 
			// btnMorphValue_0
			// 
			this.btnMorphValue_0.Location = new System.Drawing.Point(126, 105);
			this.btnMorphValue_0.Name = "btnMorphValue_0";
			this.btnMorphValue_0.Size = new System.Drawing.Size(24, 20);
			this.btnMorphValue_0.TabIndex = 6;
			this.btnMorphValue_0.Text = "0";
			this.btnMorphValue_0.UseVisualStyleBackColor = true;
			this.btnMorphValue_0.Click += new System.EventHandler(this.btnMorphValue_0_Click);
			// 
			// txtLimitValue
			// 
			this.txtLimitValue.Location = new System.Drawing.Point(110, 34);
			this.txtLimitValue.Name = "txtLimitValue";
			this.txtLimitValue.Size = new System.Drawing.Size(59, 19);
			this.txtLimitValue.TabIndex = 2;
			this.txtLimitValue.Text = "0.00001";
			this.txtLimitValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(108, 19);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(29, 12);
			this.label4.TabIndex = 1;
			this.label4.Text = "閾値";
			// 
			// lblDiffVertexCount
			// 
			this.lblDiffVertexCount.Location = new System.Drawing.Point(90, 58);
			this.lblDiffVertexCount.Name = "lblDiffVertexCount";
			this.lblDiffVertexCount.Size = new System.Drawing.Size(78, 12);
			this.lblDiffVertexCount.TabIndex = 5;
			this.lblDiffVertexCount.Text = "0";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(15, 58);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(75, 12);
			this.label3.TabIndex = 4;
			this.label3.Text = "相違頂点数 : ";
			// 
			// btnTestUpdate
			// 
			this.btnTestUpdate.Location = new System.Drawing.Point(17, 26);
			this.btnTestUpdate.Name = "btnTestUpdate";
			this.btnTestUpdate.Size = new System.Drawing.Size(75, 23);
			this.btnTestUpdate.TabIndex = 0;
			this.btnTestUpdate.Text = "反映";
			this.btnTestUpdate.UseVisualStyleBackColor = true;
			this.btnTestUpdate.Click += new System.EventHandler(this.btnTestUpdate_Click);
			// 
			// trkMorphValue
			// 
			this.trkMorphValue.AutoSize = false;
			this.trkMorphValue.Location = new System.Drawing.Point(8, 81);
			this.trkMorphValue.Maximum = 100;
			this.trkMorphValue.Name = "trkMorphValue";
			this.trkMorphValue.Size = new System.Drawing.Size(118, 18);
			this.trkMorphValue.TabIndex = 3;
			this.trkMorphValue.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trkMorphValue.ValueChanged += new System.EventHandler(this.trkMorphValue_ValueChanged);
			// 
			// btnMorphEditUpdate
			// 
			this.btnMorphEditUpdate.Location = new System.Drawing.Point(120, 383);
			this.btnMorphEditUpdate.Name = "btnMorphEditUpdate";
			this.btnMorphEditUpdate.Size = new System.Drawing.Size(71, 28);
			this.btnMorphEditUpdate.TabIndex = 4;
			this.btnMorphEditUpdate.Text = "更新";
			this.btnMorphEditUpdate.UseVisualStyleBackColor = true;
			this.btnMorphEditUpdate.Click += new System.EventHandler(this.btnMorphEditUpdate_Click);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(10, 112);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(62, 12);
			this.label6.TabIndex = 7;
			this.label6.Text = "モーフ対象 :";
			// 
			// lblEditMorphName
			// 
			this.lblEditMorphName.Location = new System.Drawing.Point(78, 112);
			this.lblEditMorphName.Name = "lblEditMorphName";
			this.lblEditMorphName.Size = new System.Drawing.Size(113, 12);
			this.lblEditMorphName.TabIndex = 8;
			this.lblEditMorphName.Text = "-";
			// 
			// chkMorphEditStart
			// 
			this.chkMorphEditStart.Appearance = System.Windows.Forms.Appearance.Button;
			this.chkMorphEditStart.Location = new System.Drawing.Point(8, 33);
			this.chkMorphEditStart.Name = "chkMorphEditStart";
			this.chkMorphEditStart.Size = new System.Drawing.Size(82, 24);
			this.chkMorphEditStart.TabIndex = 9;
			this.chkMorphEditStart.Text = "編集開始";
			this.chkMorphEditStart.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.chkMorphEditStart.UseVisualStyleBackColor = true;
			this.chkMorphEditStart.CheckedChanged += new System.EventHandler(this.chkMorphEditStart_CheckedChanged);
			// 
			// chkCameraSync
			// 
			this.chkCameraSync.AutoSize = true;
			this.chkCameraSync.Checked = true;
			this.chkCameraSync.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkCameraSync.Location = new System.Drawing.Point(98, 29);
			this.chkCameraSync.Name = "chkCameraSync";
			this.chkCameraSync.Size = new System.Drawing.Size(89, 16);
			this.chkCameraSync.TabIndex = 10;
			this.chkCameraSync.Text = "カメラ同期ON";
			this.chkCameraSync.UseVisualStyleBackColor = true;
			// 
			// chkSelectMorph
			// 
			this.chkSelectMorph.AutoSize = true;
			this.chkSelectMorph.Location = new System.Drawing.Point(98, 47);
			this.chkSelectMorph.Name = "chkSelectMorph";
			this.chkSelectMorph.Size = new System.Drawing.Size(99, 16);
			this.chkSelectMorph.TabIndex = 11;
			this.chkSelectMorph.Text = "モーフ選択無効";
			this.chkSelectMorph.UseVisualStyleBackColor = true;
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Location = new System.Drawing.Point(6, 69);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(185, 1);
			this.panel1.TabIndex = 12;
			// 
			// menuStrip1
			// 
			((System.Windows.Forms.ToolStrip)(this.menuStrip1)).Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Edit});
			((System.Windows.Forms.Control)(this.menuStrip1)).Location = new System.Drawing.Point(0, 0);
			((System.Windows.Forms.Control)(this.menuStrip1)).Name = "menuStrip1";
			((System.Windows.Forms.Control)(this.menuStrip1)).Size = new System.Drawing.Size(196, 24);
			((System.Windows.Forms.Control)(this.menuStrip1)).TabIndex = 13;
			((System.Windows.Forms.Control)(this.menuStrip1)).Text = "menuStrip1";
			// 
			// MenuItem_Edit
			// 
			this.MenuItem_Edit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_SelectVertex,
            this.MenuItem_CollectVertex,
            this.toolStripMenuItem1,
            this.MenuItem_AutoCollectVertex_SubView,
            this.toolStripMenuItem2,
            this.MenuItem_MirrorEdit,
            this.toolStripMenuItem5,
            this.MenuItem_InitializeEdit,
            this.MenuItem_InitializeEdit_Selected,
            this.MenuItem_SetOrgPos,
            this.toolStripMenuItem4,
            this.MenuItem_CreateMatrerialMorph,
            this.MenuItem_MaterialMorphMode,
            this.toolStripMenuItem6,
            this.MenuItem_LoadFromFile,
            this.MenuItem_SendSnapshot,
            this.toolStripMenuItem3,
            this.MenuItem_OffsetNormalize});
			this.MenuItem_Edit.Name = "MenuItem_Edit";
			this.MenuItem_Edit.Size = new System.Drawing.Size(57, 20);
			this.MenuItem_Edit.Text = "編集(&E)";
			// 
			// MenuItem_SelectVertex
			// 
			this.MenuItem_SelectVertex.Name = "MenuItem_SelectVertex";
			this.MenuItem_SelectVertex.Size = new System.Drawing.Size(295, 22);
			this.MenuItem_SelectVertex.Text = "相違頂点を選択(&S)";
			this.MenuItem_SelectVertex.Click += new System.EventHandler(this.MenuItem_SelectVertex_Click);
			// 
			// MenuItem_CollectVertex
			// 
			this.MenuItem_CollectVertex.Name = "MenuItem_CollectVertex";
			this.MenuItem_CollectVertex.Size = new System.Drawing.Size(295, 22);
			this.MenuItem_CollectVertex.Text = "相違頂点で頂点絞込み(&K)";
			this.MenuItem_CollectVertex.Click += new System.EventHandler(this.MenuItem_CollectVertex_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(292, 6);
			// 
			// MenuItem_AutoCollectVertex_SubView
			// 
			this.MenuItem_AutoCollectVertex_SubView.Checked = true;
			this.MenuItem_AutoCollectVertex_SubView.CheckOnClick = true;
			this.MenuItem_AutoCollectVertex_SubView.CheckState = System.Windows.Forms.CheckState.Checked;
			this.MenuItem_AutoCollectVertex_SubView.Name = "MenuItem_AutoCollectVertex_SubView";
			this.MenuItem_AutoCollectVertex_SubView.Size = new System.Drawing.Size(295, 22);
			this.MenuItem_AutoCollectVertex_SubView.Text = "自動的に相違頂点絞込み(SubView)(&J)";
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(292, 6);
			// 
			// MenuItem_MirrorEdit
			// 
			this.MenuItem_MirrorEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_MirrorEdit_All,
            this.MenuItem_MirrorEdit_Selected});
			this.MenuItem_MirrorEdit.Name = "MenuItem_MirrorEdit";
			this.MenuItem_MirrorEdit.Size = new System.Drawing.Size(295, 22);
			this.MenuItem_MirrorEdit.Text = "編集頂点の鏡像適用(&M)";
			// 
			// MenuItem_MirrorEdit_All
			// 
			this.MenuItem_MirrorEdit_All.Name = "MenuItem_MirrorEdit_All";
			this.MenuItem_MirrorEdit_All.Size = new System.Drawing.Size(192, 22);
			this.MenuItem_MirrorEdit_All.Text = "全ての編集済み頂点(&A)";
			this.MenuItem_MirrorEdit_All.Click += new System.EventHandler(this.MenuItem_MirrorEdit_All_Click);
			// 
			// MenuItem_MirrorEdit_Selected
			// 
			this.MenuItem_MirrorEdit_Selected.Name = "MenuItem_MirrorEdit_Selected";
			this.MenuItem_MirrorEdit_Selected.Size = new System.Drawing.Size(192, 22);
			this.MenuItem_MirrorEdit_Selected.Text = "選択頂点(&V)";
			this.MenuItem_MirrorEdit_Selected.Click += new System.EventHandler(this.MenuItem_MirrorEdit_Selected_Click);
			// 
			// toolStripMenuItem5
			// 
			this.toolStripMenuItem5.Name = "toolStripMenuItem5";
			this.toolStripMenuItem5.Size = new System.Drawing.Size(292, 6);
			// 
			// MenuItem_InitializeEdit
			// 
			this.MenuItem_InitializeEdit.Name = "MenuItem_InitializeEdit";
			this.MenuItem_InitializeEdit.Size = new System.Drawing.Size(295, 22);
			this.MenuItem_InitializeEdit.Text = "頂点編集の初期化(I)";
			this.MenuItem_InitializeEdit.Click += new System.EventHandler(this.MenuItem_InitializeEdit_Click);
			// 
			// MenuItem_InitializeEdit_Selected
			// 
			this.MenuItem_InitializeEdit_Selected.Name = "MenuItem_InitializeEdit_Selected";
			this.MenuItem_InitializeEdit_Selected.Size = new System.Drawing.Size(295, 22);
			this.MenuItem_InitializeEdit_Selected.Text = "頂点編集の初期化-選択頂点のみ(L)";
			this.MenuItem_InitializeEdit_Selected.Click += new System.EventHandler(this.MenuItem_InitializeEdit_Selected_Click);
			// 
			// MenuItem_SetOrgPos
			// 
			this.MenuItem_SetOrgPos.Name = "MenuItem_SetOrgPos";
			this.MenuItem_SetOrgPos.Size = new System.Drawing.Size(295, 22);
			this.MenuItem_SetOrgPos.Text = "選択頂点をモデル形状位置へ移動(B)";
			this.MenuItem_SetOrgPos.Click += new System.EventHandler(this.MenuItem_SetOrgPos_Click);
			// 
			// toolStripMenuItem4
			// 
			this.toolStripMenuItem4.Name = "toolStripMenuItem4";
			this.toolStripMenuItem4.Size = new System.Drawing.Size(292, 6);
			// 
			// MenuItem_CreateMatrerialMorph
			// 
			this.MenuItem_CreateMatrerialMorph.Name = "MenuItem_CreateMatrerialMorph";
			this.MenuItem_CreateMatrerialMorph.Size = new System.Drawing.Size(295, 22);
			this.MenuItem_CreateMatrerialMorph.Text = "材質モーフの新規作成(&M)";
			this.MenuItem_CreateMatrerialMorph.Click += new System.EventHandler(this.MenuItem_CreateMatrerialMorph_Click);
			// 
			// MenuItem_MaterialMorphMode
			// 
			this.MenuItem_MaterialMorphMode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_MaterialMorphMode1_MulZeroAdd,
            this.MenuItem_MaterialMorphMode2_Add});
			this.MenuItem_MaterialMorphMode.Name = "MenuItem_MaterialMorphMode";
			this.MenuItem_MaterialMorphMode.Size = new System.Drawing.Size(295, 22);
			this.MenuItem_MaterialMorphMode.Text = "材質モーフ作成時の演算方式(&C)";
			// 
			// MenuItem_MaterialMorphMode1_MulZeroAdd
			// 
			this.MenuItem_MaterialMorphMode1_MulZeroAdd.Checked = true;
			this.MenuItem_MaterialMorphMode1_MulZeroAdd.CheckState = System.Windows.Forms.CheckState.Checked;
			this.MenuItem_MaterialMorphMode1_MulZeroAdd.Name = "MenuItem_MaterialMorphMode1_MulZeroAdd";
			this.MenuItem_MaterialMorphMode1_MulZeroAdd.Size = new System.Drawing.Size(151, 22);
			this.MenuItem_MaterialMorphMode1_MulZeroAdd.Text = "0乗算+加算(&Z)";
			this.MenuItem_MaterialMorphMode1_MulZeroAdd.Click += new System.EventHandler(this.MenuItem_MaterialMorphMode1_MulZeroAdd_Click);
			// 
			// MenuItem_MaterialMorphMode2_Add
			// 
			this.MenuItem_MaterialMorphMode2_Add.Name = "MenuItem_MaterialMorphMode2_Add";
			this.MenuItem_MaterialMorphMode2_Add.Size = new System.Drawing.Size(151, 22);
			this.MenuItem_MaterialMorphMode2_Add.Text = "加算(&A)";
			this.MenuItem_MaterialMorphMode2_Add.Click += new System.EventHandler(this.MenuItem_MaterialMorphMode2_Add_Click);
			// 
			// toolStripMenuItem6
			// 
			this.toolStripMenuItem6.Name = "toolStripMenuItem6";
			this.toolStripMenuItem6.Size = new System.Drawing.Size(292, 6);
			// 
			// MenuItem_LoadFromFile
			// 
			this.MenuItem_LoadFromFile.Name = "MenuItem_LoadFromFile";
			this.MenuItem_LoadFromFile.Size = new System.Drawing.Size(295, 22);
			this.MenuItem_LoadFromFile.Text = "モデルファイルから形状読み込み(&O)";
			this.MenuItem_LoadFromFile.Click += new System.EventHandler(this.MenuItem_LoadFromFile_Click);
			// 
			// MenuItem_SendSnapshot
			// 
			this.MenuItem_SendSnapshot.Name = "MenuItem_SendSnapshot";
			this.MenuItem_SendSnapshot.Size = new System.Drawing.Size(295, 22);
			this.MenuItem_SendSnapshot.Text = "モーフ編集開始時の形状を個別記憶へ送る(&E)";
			this.MenuItem_SendSnapshot.Click += new System.EventHandler(this.MenuItem_SendSnapshot_Click);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new System.Drawing.Size(292, 6);
			// 
			// MenuItem_OffsetNormalize
			// 
			this.MenuItem_OffsetNormalize.Name = "MenuItem_OffsetNormalize";
			this.MenuItem_OffsetNormalize.Size = new System.Drawing.Size(295, 22);
			this.MenuItem_OffsetNormalize.Text = "オフセット値を現在のモーフ変形量に調整(&D)";
			this.MenuItem_OffsetNormalize.Click += new System.EventHandler(this.MenuItem_OffsetNormalize_Click);
			// 
			// pnlSelector
			// 
			this.pnlSelector.BackColor = System.Drawing.Color.Red;
			this.pnlSelector.Location = new System.Drawing.Point(0, 76);
			this.pnlSelector.Name = "pnlSelector";
			this.pnlSelector.Size = new System.Drawing.Size(13, 24);
			this.pnlSelector.TabIndex = 14;
			// 
			// btnMorphAppend
			// 
			this.btnMorphAppend.Location = new System.Drawing.Point(43, 383);
			this.btnMorphAppend.Name = "btnMorphAppend";
			this.btnMorphAppend.Size = new System.Drawing.Size(71, 28);
			this.btnMorphAppend.TabIndex = 4;
			this.btnMorphAppend.Text = "追加";
			this.btnMorphAppend.UseVisualStyleBackColor = true;
			this.btnMorphAppend.Click += new System.EventHandler(this.btnMorphAppend_Click);
			// 
			// MorphEditView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(196, 417);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.chkSelectMorph);
			this.Controls.Add(this.chkCameraSync);
			this.Controls.Add(this.chkMorphEditStart);
			this.Controls.Add(this.lblEditMorphName);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.btnMorphAppend);
			this.Controls.Add(this.btnMorphEditUpdate);
			this.Controls.Add(this.grpTest);
			this.Controls.Add(this.grpPara);
			this.Controls.Add(this.rdMorpyType2_Update);
			this.Controls.Add(this.rdMorpyType1_New);
			this.Controls.Add(this.menuStrip1);
			this.Controls.Add(this.pnlSelector);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MainMenuStrip = this.menuStrip1;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MorphEditView";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "モーフ編集";
			this.VisibleChanged += new System.EventHandler(this.MorphEditView_VisibleChanged);
			this.grpPara.ResumeLayout(false);
			this.grpPara.PerformLayout();
			this.grpTest.ResumeLayout(false);
			this.grpTest.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.trkMorphValue)).EndInit();
			((System.Windows.Forms.Control)this.menuStrip1).ResumeLayout(false);
			((System.Windows.Forms.Control)this.menuStrip1).PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.RadioButton rdMorpyType1_New;
		private System.Windows.Forms.RadioButton rdMorpyType2_Update;
		private System.Windows.Forms.GroupBox grpPara;
		private System.Windows.Forms.ComboBox cmbMoprhKind;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox cmbMoprhPanel;
		private System.Windows.Forms.Label label47;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtMorphName;
		private System.Windows.Forms.GroupBox grpTest;
		private System.Windows.Forms.TextBox txtLimitValue;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label lblDiffVertexCount;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button btnTestUpdate;
		private System.Windows.Forms.TrackBar trkMorphValue;
		private System.Windows.Forms.Button btnMorphEditUpdate;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label lblEditMorphName;
		private System.Windows.Forms.CheckBox chkMorphEditStart;
		private System.Windows.Forms.CheckBox chkCameraSync;
		private System.Windows.Forms.CheckBox chkSelectMorph;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ExtMenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_Edit;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectVertex;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_CollectVertex;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_AutoCollectVertex_SubView;
		private System.Windows.Forms.Button btnMorphValue_0;
		private System.Windows.Forms.Button btnMorphValue_1;
		private System.Windows.Forms.Panel pnlSelector;
		private System.Windows.Forms.TextBox txtMorphValue;
		private System.Windows.Forms.Label lblShowSubView;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_OffsetNormalize;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_LoadFromFile;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_MirrorEdit;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_MirrorEdit_All;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_MirrorEdit_Selected;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_InitializeEdit_Selected;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_InitializeEdit;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_CreateMatrerialMorph;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_MaterialMorphMode;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_MaterialMorphMode2_Add;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_MaterialMorphMode1_MulZeroAdd;

		private System.Windows.Forms.ToolStripMenuItem MenuItem_SendSnapshot;

		private System.Windows.Forms.ToolStripMenuItem MenuItem_SetOrgPos;
		private System.Windows.Forms.Button btnMorphAppend;

	}
}
