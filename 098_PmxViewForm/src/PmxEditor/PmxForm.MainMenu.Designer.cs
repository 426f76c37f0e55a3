using System;
using System.Windows.Forms;
using System.Drawing;
using PEPlugin.Pmx;
using PEPlugin.Pmd;
using PEPlugin.Form;

namespace PmxEditor
{
    partial class PmxForm : IPXPmxConnector, IPEPmdConnector, IPEFormConnector
    {

        private void InitializeComponentPart2()
        {
            this.CMenuItem_Joint_SelectView = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_Joint_NameEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem60 = new System.Windows.Forms.ToolStripSeparator();
            this.CMenuItem_Joint_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_Joint_Load = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.CMenuItem_Joint_SaveClip = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_Joint_LoadClip = new System.Windows.Forms.ToolStripMenuItem();
            this.lblJoint_Count = new System.Windows.Forms.Label();
            this.txtJoint_Jump = new ETextBox();
            this.tabPage11 = new System.Windows.Forms.TabPage();
            this.txtSoftBody_Find = new System.Windows.Forms.TextBox();
            this.chkSoftBody_MaterialSelector = new System.Windows.Forms.CheckBox();
            this.btnSoftBody_ShowConfigPanel = new System.Windows.Forms.Button();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.btnSoftBody_InitPinVertex = new System.Windows.Forms.Button();
            this.btnSoftBody_SelectPinVertex = new System.Windows.Forms.Button();
            this.txtSoftBody_PinVertex = new System.Windows.Forms.TextBox();
            this.btnSoftBody_AddSelectedPinVertex = new System.Windows.Forms.Button();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.chkSoftBody_AnchorBodyNear = new System.Windows.Forms.CheckBox();
            this.btnSoftBody_SetSelectedVertex = new System.Windows.Forms.Button();
            this.lstSoftBody_AnchorBody = new System.Windows.Forms.ListBox();
            this.contextSoftBodyAnchor = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.CMenuItem_SoftBodyAnchor_Remove = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator20 = new System.Windows.Forms.ToolStripSeparator();
            this.CMenuItem_SoftBodyAnchor_Up = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_SoftBodyAnchor_Down = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator21 = new System.Windows.Forms.ToolStripSeparator();
            this.CMenuItem_SoftBodyAnchor_SelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.cmbSoftBody_AnchorBody = new System.Windows.Forms.ComboBox();
            this.btnSoftBody_UpdateAnchorBody = new System.Windows.Forms.Button();
            this.btnSoftBody_AddAnchorBody = new System.Windows.Forms.Button();
            this.label37 = new System.Windows.Forms.Label();
            this.txtSoftBody_AnchorBody_Vertex = new System.Windows.Forms.TextBox();
            this.label38 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.txtSoftBody_Margin = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.lblSoftBodyG16 = new System.Windows.Forms.Label();
            this.lblSoftBodyG8 = new System.Windows.Forms.Label();
            this.lblSoftBodyG15 = new System.Windows.Forms.Label();
            this.lblSoftBodyG7 = new System.Windows.Forms.Label();
            this.txtSoftBody_PassGroups = new System.Windows.Forms.TextBox();
            this.lblSoftBodyG14 = new System.Windows.Forms.Label();
            this.lblSoftBodyG6 = new System.Windows.Forms.Label();
            this.lblSoftBodyG13 = new System.Windows.Forms.Label();
            this.lblSoftBodyG5 = new System.Windows.Forms.Label();
            this.lblSoftBodyG12 = new System.Windows.Forms.Label();
            this.lblSoftBodyG4 = new System.Windows.Forms.Label();
            this.lblSoftBodyG11 = new System.Windows.Forms.Label();
            this.lblSoftBodyG3 = new System.Windows.Forms.Label();
            this.lblSoftBodyG10 = new System.Windows.Forms.Label();
            this.lblSoftBodyG2 = new System.Windows.Forms.Label();
            this.lblSoftBodyG9 = new System.Windows.Forms.Label();
            this.lblSoftBodyG1 = new System.Windows.Forms.Label();
            this.chkSoftBody_PassGroup16 = new System.Windows.Forms.CheckBox();
            this.chkSoftBody_PassGroup8 = new System.Windows.Forms.CheckBox();
            this.chkSoftBody_PassGroup15 = new System.Windows.Forms.CheckBox();
            this.chkSoftBody_PassGroup7 = new System.Windows.Forms.CheckBox();
            this.chkSoftBody_PassGroup14 = new System.Windows.Forms.CheckBox();
            this.chkSoftBody_PassGroup6 = new System.Windows.Forms.CheckBox();
            this.chkSoftBody_PassGroup13 = new System.Windows.Forms.CheckBox();
            this.chkSoftBody_PassGroup5 = new System.Windows.Forms.CheckBox();
            this.chkSoftBody_PassGroup12 = new System.Windows.Forms.CheckBox();
            this.chkSoftBody_PassGroup4 = new System.Windows.Forms.CheckBox();
            this.chkSoftBody_PassGroup11 = new System.Windows.Forms.CheckBox();
            this.chkSoftBody_PassGroup3 = new System.Windows.Forms.CheckBox();
            this.chkSoftBody_PassGroup10 = new System.Windows.Forms.CheckBox();
            this.chkSoftBody_PassGroup2 = new System.Windows.Forms.CheckBox();
            this.chkSoftBody_PassGroup9 = new System.Windows.Forms.CheckBox();
            this.chkSoftBody_PassGroup1 = new System.Windows.Forms.CheckBox();
            this.cmbSoftBody_Shape = new System.Windows.Forms.ComboBox();
            this.cmbSoftBody_Preset = new System.Windows.Forms.ComboBox();
            this.cmbSoftBody_Material = new System.Windows.Forms.ComboBox();
            this.cmbSoftBody_Group = new System.Windows.Forms.ComboBox();
            this.label75 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.lblSoftBody_Preset = new System.Windows.Forms.Label();
            this.contextSoftBodyPreset = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.CMenuItem_SoftBodyPreset_Copy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem70 = new System.Windows.Forms.ToolStripSeparator();
            this.CMenuItem_SoftBodyPreset_Open = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_SoftBodyPreset_Reload = new System.Windows.Forms.ToolStripMenuItem();
            this.txtSoftBody_Mass = new System.Windows.Forms.TextBox();
            this.lblSoftBody_Material = new System.Windows.Forms.Label();
            this.txtSoftBody_Name = new System.Windows.Forms.TextBox();
            this.label80 = new System.Windows.Forms.Label();
            this.ledSoftBody = new PmxEditorLib.Ctrl.ListEditCtrl();
            this.jeSoftBodyName = new PmxEditor.JESelect();
            this.lstSoftBody = new System.Windows.Forms.ListBox();
            this.contextSoftBody = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.CMenuItem_SoftBody_Add = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_SoftBody_AddTail = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.CMenuItem_SoftBody_Remove = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
            this.CMenuItem_SoftBody_Up = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_SoftBody_Down = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
            this.CMenuItem_SoftBody_SelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem85 = new System.Windows.Forms.ToolStripSeparator();
            this.CMenuItem_SoftBody_NameEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator18 = new System.Windows.Forms.ToolStripSeparator();
            this.CMenuItem_SoftBody_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_SoftBody_Load = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator19 = new System.Windows.Forms.ToolStripSeparator();
            this.CMenuItem_SoftBody_SaveClip = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_SoftBody_LoadClip = new System.Windows.Forms.ToolStripMenuItem();
            this.lblSoftBody_Count = new System.Windows.Forms.Label();
            this.txtSoftBody_Jump = new ETextBox();
            this.menuStrip1.SuspendLayout();
            this.tabPmxData.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.grpInfo.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.contextVertex.SuspendLayout();
            this.grpVertex_Edge.SuspendLayout();
            this.grpVertex_Common.SuspendLayout();
            this.grpVertex_UV.SuspendLayout();
            this.grpVertex_Weight.SuspendLayout();
            this.pnlVertex_BonePara.SuspendLayout();
            this.pnlVertex_SDEF.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.grpFaceProc.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictToon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictSph)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictTex)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictMaterial_EdgeCol)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictMaterial_Amb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictMaterial_Spe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictMaterial_Dif)).BeginInit();
            this.contextMaterial.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.grpBone_IK.SuspendLayout();
            this.pnlIKLink.SuspendLayout();
            this.contextIKLink.SuspendLayout();
            this.grpBone_To.SuspendLayout();
            this.contextBone.SuspendLayout();
            this.tabPage7.SuspendLayout();
            this.pnlMorph_Index.SuspendLayout();
            this.grpMorph_Offset.SuspendLayout();
            this.contextMorphOffset.SuspendLayout();
            this.contextMorph.SuspendLayout();
            this.tabPage8.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlNode_AddBone.SuspendLayout();
            this.grpNode_BoneMask.SuspendLayout();
            this.grpNode_MorphMask.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.contextNode.SuspendLayout();
            this.panel2.SuspendLayout();
            this.contextNodeElement.SuspendLayout();
            this.tabPage9.SuspendLayout();
            this.groupBox18.SuspendLayout();
            this.groupBox17.SuspendLayout();
            this.pnlBody_BodyType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictBodyMode3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictBodyMode2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictBodyMode1)).BeginInit();
            this.groupBox16.SuspendLayout();
            this.groupBox15.SuspendLayout();
            this.contextBody.SuspendLayout();
            this.tabPage10.SuspendLayout();
            this.grpJoint_Limit.SuspendLayout();
            this.grpJoint_Sp.SuspendLayout();
            this.grpJoint_PosRot.SuspendLayout();
            this.contextJoint.SuspendLayout();
            this.tabPage11.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.contextSoftBodyAnchor.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.contextSoftBodyPreset.SuspendLayout();
            this.contextSoftBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_File,
            this.MenuItem_Edit,
            this.MenuItem_View,
            this.MenuItem_Info});
            this.menuStrip1.Location = new System.Drawing.Point( 0, 0 );
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size( 644, 24 );
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // MenuItem_File
            // 
            this.MenuItem_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_New,
            this.MenuItem_Open,
            this.toolStripSeparator1,
            this.MenuItem_SaveAs,
            this.MenuItem_Save,
            this.toolStripMenuItem33,
            this.MenuItem_AtSave,
            this.toolStripMenuItem28,
            this.MenuItem_Import,
            this.MenuItem_Export,
            this.toolStripMenuItem54,
            this.MenuItem_AutoAnchorLoadSave,
            this.toolStripMenuItem67,
            this.MenuItem_DuplicateOpen,
            this.MenuItem_Folder,
            this.toolStripMenuItem74,
            this.MenuItem_TextInOut,
            this.toolStripMenuItem25,
            this.MenuItem_PmxInfo});
            this.MenuItem_File.Name = "MenuItem_File";
            this.MenuItem_File.Size = new System.Drawing.Size( 66, 20 );
            this.MenuItem_File.Text = "ファイル(&F)";
            // 
            // MenuItem_New
            // 
            this.MenuItem_New.Name = "MenuItem_New";
            this.MenuItem_New.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.MenuItem_New.Size = new System.Drawing.Size( 267, 22 );
            this.MenuItem_New.Text = "新規作成(&P)";
            this.MenuItem_New.Click += new System.EventHandler( this.MenuItem_New_Click );
            // 
            // MenuItem_Open
            // 
            this.MenuItem_Open.Name = "MenuItem_Open";
            this.MenuItem_Open.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.MenuItem_Open.Size = new System.Drawing.Size( 267, 22 );
            this.MenuItem_Open.Text = "開く(&O)";
            this.MenuItem_Open.Click += new System.EventHandler( this.MenuItem_Open_Click );
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size( 264, 6 );
            // 
            // MenuItem_SaveAs
            // 
            this.MenuItem_SaveAs.Name = "MenuItem_SaveAs";
            this.MenuItem_SaveAs.Size = new System.Drawing.Size( 267, 22 );
            this.MenuItem_SaveAs.Text = "名前を付けて保存(&S)";
            this.MenuItem_SaveAs.Click += new System.EventHandler( this.MenuItem_SaveAs_Click );
            // 
            // MenuItem_Save
            // 
            this.MenuItem_Save.Name = "MenuItem_Save";
            this.MenuItem_Save.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.MenuItem_Save.Size = new System.Drawing.Size( 267, 22 );
            this.MenuItem_Save.Text = "上書き保存(&U)";
            this.MenuItem_Save.Click += new System.EventHandler( this.MenuItem_Save_Click );
            // 
            // toolStripMenuItem33
            // 
            this.toolStripMenuItem33.Name = "toolStripMenuItem33";
            this.toolStripMenuItem33.Size = new System.Drawing.Size( 264, 6 );
            // 
            // MenuItem_AtSave
            // 
            this.MenuItem_AtSave.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_SaveVersion,
            this.MenuItem_Save_AutoSelectUVA});
            this.MenuItem_AtSave.Name = "MenuItem_AtSave";
            this.MenuItem_AtSave.Size = new System.Drawing.Size( 267, 22 );
            this.MenuItem_AtSave.Text = "保存時処理(&M)";
            // 
            // MenuItem_SaveVersion
            // 
            this.MenuItem_SaveVersion.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_SaveVersion_Auto,
            this.toolStripMenuItem68,
            this.MenuItem_SaveVersion_20,
            this.MenuItem_SaveVersion_21});
            this.MenuItem_SaveVersion.Name = "MenuItem_SaveVersion";
            this.MenuItem_SaveVersion.Size = new System.Drawing.Size( 189, 22 );
            this.MenuItem_SaveVersion.Text = "PMXバージョン選択(&V)";
            // 
            // MenuItem_SaveVersion_Auto
            // 
            this.MenuItem_SaveVersion_Auto.Checked = true;
            this.MenuItem_SaveVersion_Auto.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_SaveVersion_Auto.Name = "MenuItem_SaveVersion_Auto";
            this.MenuItem_SaveVersion_Auto.Size = new System.Drawing.Size( 138, 22 );
            this.MenuItem_SaveVersion_Auto.Text = "自動選択(&A)";
            // 
            // toolStripMenuItem68
            // 
            this.toolStripMenuItem68.Name = "toolStripMenuItem68";
            this.toolStripMenuItem68.Size = new System.Drawing.Size( 135, 6 );
            // 
            // MenuItem_SaveVersion_20
            // 
            this.MenuItem_SaveVersion_20.Name = "MenuItem_SaveVersion_20";
            this.MenuItem_SaveVersion_20.Size = new System.Drawing.Size( 138, 22 );
            this.MenuItem_SaveVersion_20.Text = "2.0(&L)";
            // 
            // MenuItem_SaveVersion_21
            // 
            this.MenuItem_SaveVersion_21.Name = "MenuItem_SaveVersion_21";
            this.MenuItem_SaveVersion_21.Size = new System.Drawing.Size( 138, 22 );
            this.MenuItem_SaveVersion_21.Text = "2.1(&N)";
            // 
            // MenuItem_Save_AutoSelectUVA
            // 
            this.MenuItem_Save_AutoSelectUVA.Checked = true;
            this.MenuItem_Save_AutoSelectUVA.CheckOnClick = true;
            this.MenuItem_Save_AutoSelectUVA.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_Save_AutoSelectUVA.Name = "MenuItem_Save_AutoSelectUVA";
            this.MenuItem_Save_AutoSelectUVA.Size = new System.Drawing.Size( 189, 22 );
            this.MenuItem_Save_AutoSelectUVA.Text = "追加UV数自動設定(&U)";
            // 
            // toolStripMenuItem28
            // 
            this.toolStripMenuItem28.Name = "toolStripMenuItem28";
            this.toolStripMenuItem28.Size = new System.Drawing.Size( 264, 6 );
            // 
            // MenuItem_Import
            // 
            this.MenuItem_Import.Name = "MenuItem_Import";
            this.MenuItem_Import.Size = new System.Drawing.Size( 267, 22 );
            this.MenuItem_Import.Text = "インポート(&I)";
            this.MenuItem_Import.Click += new System.EventHandler( this.MenuItem_Import_Click );
            // 
            // MenuItem_Export
            // 
            this.MenuItem_Export.Name = "MenuItem_Export";
            this.MenuItem_Export.Size = new System.Drawing.Size( 267, 22 );
            this.MenuItem_Export.Text = "エクスポート(&X)";
            this.MenuItem_Export.Click += new System.EventHandler( this.MenuItem_Export_Click );
            // 
            // toolStripMenuItem54
            // 
            this.toolStripMenuItem54.Name = "toolStripMenuItem54";
            this.toolStripMenuItem54.Size = new System.Drawing.Size( 264, 6 );
            // 
            // MenuItem_AutoAnchorLoadSave
            // 
            this.MenuItem_AutoAnchorLoadSave.Checked = true;
            this.MenuItem_AutoAnchorLoadSave.CheckOnClick = true;
            this.MenuItem_AutoAnchorLoadSave.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_AutoAnchorLoadSave.Name = "MenuItem_AutoAnchorLoadSave";
            this.MenuItem_AutoAnchorLoadSave.Size = new System.Drawing.Size( 267, 22 );
            this.MenuItem_AutoAnchorLoadSave.Text = "アンカーデータの自動読み込み／保存(&A)";
            // 
            // toolStripMenuItem67
            // 
            this.toolStripMenuItem67.Name = "toolStripMenuItem67";
            this.toolStripMenuItem67.Size = new System.Drawing.Size( 264, 6 );
            // 
            // MenuItem_DuplicateOpen
            // 
            this.MenuItem_DuplicateOpen.Name = "MenuItem_DuplicateOpen";
            this.MenuItem_DuplicateOpen.Size = new System.Drawing.Size( 267, 22 );
            this.MenuItem_DuplicateOpen.Text = "別窓を開く(&D)";
            this.MenuItem_DuplicateOpen.Click += new System.EventHandler( this.MenuItem_DuplicateOpen_Click );
            // 
            // MenuItem_Folder
            // 
            this.MenuItem_Folder.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Folder_Root,
            this.MenuItem_Folder_Plugin,
            this.toolStripMenuItem38,
            this.MenuItem_Folder_ShowReadme});
            this.MenuItem_Folder.Name = "MenuItem_Folder";
            this.MenuItem_Folder.Size = new System.Drawing.Size( 267, 22 );
            this.MenuItem_Folder.Text = "フォルダ関係(&F)";
            // 
            // MenuItem_Folder_Root
            // 
            this.MenuItem_Folder_Root.Name = "MenuItem_Folder_Root";
            this.MenuItem_Folder_Root.Size = new System.Drawing.Size( 199, 22 );
            this.MenuItem_Folder_Root.Text = "ルートフォルダ(&R)";
            this.MenuItem_Folder_Root.Click += new System.EventHandler( this.MenuItem_Folder_Root_Click );
            // 
            // MenuItem_Folder_Plugin
            // 
            this.MenuItem_Folder_Plugin.Name = "MenuItem_Folder_Plugin";
            this.MenuItem_Folder_Plugin.Size = new System.Drawing.Size( 199, 22 );
            this.MenuItem_Folder_Plugin.Text = "プラグインフォルダ(&P)";
            this.MenuItem_Folder_Plugin.Click += new System.EventHandler( this.MenuItem_Folder_Plugin_Click );
            // 
            // toolStripMenuItem38
            // 
            this.toolStripMenuItem38.Name = "toolStripMenuItem38";
            this.toolStripMenuItem38.Size = new System.Drawing.Size( 196, 6 );
            // 
            // MenuItem_Folder_ShowReadme
            // 
            this.MenuItem_Folder_ShowReadme.Name = "MenuItem_Folder_ShowReadme";
            this.MenuItem_Folder_ShowReadme.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F1)));
            this.MenuItem_Folder_ShowReadme.Size = new System.Drawing.Size( 199, 22 );
            this.MenuItem_Folder_ShowReadme.Text = "readme.txt を表示(&S)";
            this.MenuItem_Folder_ShowReadme.Click += new System.EventHandler( this.MenuItem_Folder_ShowReadme_Click );
            // 
            // toolStripMenuItem74
            // 
            this.toolStripMenuItem74.Name = "toolStripMenuItem74";
            this.toolStripMenuItem74.Size = new System.Drawing.Size( 264, 6 );
            // 
            // MenuItem_TextInOut
            // 
            this.MenuItem_TextInOut.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_TextSave,
            this.MenuItem_TextLoad,
            this.toolStripSeparator12,
            this.MenuItem_TextSaveClip,
            this.MenuItem_TextLoadClip});
            this.MenuItem_TextInOut.Name = "MenuItem_TextInOut";
            this.MenuItem_TextInOut.Size = new System.Drawing.Size( 267, 22 );
            this.MenuItem_TextInOut.Text = "テキスト(CSV)変換(&T)";
            // 
            // MenuItem_TextSave
            // 
            this.MenuItem_TextSave.Name = "MenuItem_TextSave";
            this.MenuItem_TextSave.Size = new System.Drawing.Size( 227, 22 );
            this.MenuItem_TextSave.Text = "CSVファイルへ出力(&S)";
            // 
            // MenuItem_TextLoad
            // 
            this.MenuItem_TextLoad.Name = "MenuItem_TextLoad";
            this.MenuItem_TextLoad.Size = new System.Drawing.Size( 227, 22 );
            this.MenuItem_TextLoad.Text = "CSVファイルから追加／更新(&O)";
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size( 224, 6 );
            // 
            // MenuItem_TextSaveClip
            // 
            this.MenuItem_TextSaveClip.Name = "MenuItem_TextSaveClip";
            this.MenuItem_TextSaveClip.Size = new System.Drawing.Size( 227, 22 );
            this.MenuItem_TextSaveClip.Text = "クリップボードへCSVコピー(&C)";
            // 
            // MenuItem_TextLoadClip
            // 
            this.MenuItem_TextLoadClip.Name = "MenuItem_TextLoadClip";
            this.MenuItem_TextLoadClip.Size = new System.Drawing.Size( 227, 22 );
            this.MenuItem_TextLoadClip.Text = "クリップボードから追加／更新(&V)";
            // 
            // toolStripMenuItem25
            // 
            this.toolStripMenuItem25.Name = "toolStripMenuItem25";
            this.toolStripMenuItem25.Size = new System.Drawing.Size( 264, 6 );
            // 
            // MenuItem_PmxInfo
            // 
            this.MenuItem_PmxInfo.Name = "MenuItem_PmxInfo";
            this.MenuItem_PmxInfo.Size = new System.Drawing.Size( 267, 22 );
            this.MenuItem_PmxInfo.Text = "PMXデータの状態検証(&F)";
            this.MenuItem_PmxInfo.Click += new System.EventHandler( this.MenuItem_PmxInfo_Click );
            // 
            // MenuItem_Edit
            // 
            this.MenuItem_Edit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_List,
            this.toolStripMenuItem3,
            this.MenuItem_Undo,
            this.MenuItem_Redo,
            this.toolStripMenuItem1,
            this.MenuItem_UndoBufManage,
            this.toolStripMenuItem48,
            this.MenuItem_Archive,
            this.toolStripMenuItem31,
            this.MenuItem_TagEdit,
            this.MenuItem_NameEdit,
            this.toolStripMenuItem62,
            this.MenuItem_Vertex,
            this.MenuItem_Face,
            this.MenuItem_Material,
            this.MenuItem_Bone,
            this.MenuItem_Morph,
            this.toolStripMenuItem32,
            this.MenuItem_RunPlugin,
            this.MenuItem_Plugin});
            this.MenuItem_Edit.Name = "MenuItem_Edit";
            this.MenuItem_Edit.Size = new System.Drawing.Size( 57, 20 );
            this.MenuItem_Edit.Text = "編集(&E)";
            // 
            // MenuItem_List
            // 
            this.MenuItem_List.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_UpdateList,
            this.toolStripMenuItem80,
            this.MenuItem_EnableMultiListSelect,
            this.MenuItem_MultiSelectFromView,
            this.toolStripMenuItem20,
            this.MenuItem_UnenableJump,
            this.MenuItem_ReJump});
            this.MenuItem_List.Name = "MenuItem_List";
            this.MenuItem_List.Size = new System.Drawing.Size( 211, 22 );
            this.MenuItem_List.Text = "リスト関係(&L)";
            // 
            // MenuItem_UpdateList
            // 
            this.MenuItem_UpdateList.Name = "MenuItem_UpdateList";
            this.MenuItem_UpdateList.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.U)));
            this.MenuItem_UpdateList.Size = new System.Drawing.Size( 292, 22 );
            this.MenuItem_UpdateList.Text = "リストの表示更新(&U)";
            this.MenuItem_UpdateList.Click += new System.EventHandler( this.MenuItem_UpdateList_Click );
            // 
            // toolStripMenuItem80
            // 
            this.toolStripMenuItem80.Name = "toolStripMenuItem80";
            this.toolStripMenuItem80.Size = new System.Drawing.Size( 289, 6 );
            // 
            // MenuItem_EnableMultiListSelect
            // 
            this.MenuItem_EnableMultiListSelect.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_EnableMultiListSelect_Vertex,
            this.MenuItem_EnableMultiListSelect_Face,
            this.toolStripMenuItem69,
            this.MenuItem_EnableMultiListSelect_Bone,
            this.MenuItem_EnableMultiListSelect_Body,
            this.MenuItem_EnableMultiListSelect_Joint});
            this.MenuItem_EnableMultiListSelect.Name = "MenuItem_EnableMultiListSelect";
            this.MenuItem_EnableMultiListSelect.Size = new System.Drawing.Size( 292, 22 );
            this.MenuItem_EnableMultiListSelect.Text = "View選択対象(複数)のリスト選択(&M)";
            // 
            // MenuItem_EnableMultiListSelect_Vertex
            // 
            this.MenuItem_EnableMultiListSelect_Vertex.CheckOnClick = true;
            this.MenuItem_EnableMultiListSelect_Vertex.Name = "MenuItem_EnableMultiListSelect_Vertex";
            this.MenuItem_EnableMultiListSelect_Vertex.Size = new System.Drawing.Size( 116, 22 );
            this.MenuItem_EnableMultiListSelect_Vertex.Text = "頂点(&V)";
            // 
            // MenuItem_EnableMultiListSelect_Face
            // 
            this.MenuItem_EnableMultiListSelect_Face.CheckOnClick = true;
            this.MenuItem_EnableMultiListSelect_Face.Name = "MenuItem_EnableMultiListSelect_Face";
            this.MenuItem_EnableMultiListSelect_Face.Size = new System.Drawing.Size( 116, 22 );
            this.MenuItem_EnableMultiListSelect_Face.Text = "面(&F)";
            // 
            // toolStripMenuItem69
            // 
            this.toolStripMenuItem69.Name = "toolStripMenuItem69";
            this.toolStripMenuItem69.Size = new System.Drawing.Size( 113, 6 );
            // 
            // MenuItem_EnableMultiListSelect_Bone
            // 
            this.MenuItem_EnableMultiListSelect_Bone.Checked = true;
            this.MenuItem_EnableMultiListSelect_Bone.CheckOnClick = true;
            this.MenuItem_EnableMultiListSelect_Bone.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_EnableMultiListSelect_Bone.Name = "MenuItem_EnableMultiListSelect_Bone";
            this.MenuItem_EnableMultiListSelect_Bone.Size = new System.Drawing.Size( 116, 22 );
            this.MenuItem_EnableMultiListSelect_Bone.Text = "ボーン(&B)";
            // 
            // MenuItem_EnableMultiListSelect_Body
            // 
            this.MenuItem_EnableMultiListSelect_Body.Checked = true;
            this.MenuItem_EnableMultiListSelect_Body.CheckOnClick = true;
            this.MenuItem_EnableMultiListSelect_Body.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_EnableMultiListSelect_Body.Name = "MenuItem_EnableMultiListSelect_Body";
            this.MenuItem_EnableMultiListSelect_Body.Size = new System.Drawing.Size( 116, 22 );
            this.MenuItem_EnableMultiListSelect_Body.Text = "剛体(&P)";
            // 
            // MenuItem_EnableMultiListSelect_Joint
            // 
            this.MenuItem_EnableMultiListSelect_Joint.Checked = true;
            this.MenuItem_EnableMultiListSelect_Joint.CheckOnClick = true;
            this.MenuItem_EnableMultiListSelect_Joint.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_EnableMultiListSelect_Joint.Name = "MenuItem_EnableMultiListSelect_Joint";
            this.MenuItem_EnableMultiListSelect_Joint.Size = new System.Drawing.Size( 116, 22 );
            this.MenuItem_EnableMultiListSelect_Joint.Text = "Joint(&J)";
            // 
            // MenuItem_MultiSelectFromView
            // 
            this.MenuItem_MultiSelectFromView.Name = "MenuItem_MultiSelectFromView";
            this.MenuItem_MultiSelectFromView.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.L)));
            this.MenuItem_MultiSelectFromView.Size = new System.Drawing.Size( 292, 22 );
            this.MenuItem_MultiSelectFromView.Text = "現在のView選択対象をリスト選択(&L)";
            // 
            // toolStripMenuItem20
            // 
            this.toolStripMenuItem20.Name = "toolStripMenuItem20";
            this.toolStripMenuItem20.Size = new System.Drawing.Size( 289, 6 );
            // 
            // MenuItem_UnenableJump
            // 
            this.MenuItem_UnenableJump.CheckOnClick = true;
            this.MenuItem_UnenableJump.Name = "MenuItem_UnenableJump";
            this.MenuItem_UnenableJump.Size = new System.Drawing.Size( 292, 22 );
            this.MenuItem_UnenableJump.Text = "ラベルジャンプの抑制(&R)";
            // 
            // MenuItem_ReJump
            // 
            this.MenuItem_ReJump.Name = "MenuItem_ReJump";
            this.MenuItem_ReJump.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Q)));
            this.MenuItem_ReJump.Size = new System.Drawing.Size( 292, 22 );
            this.MenuItem_ReJump.Text = "ラベルジャンプ元へ復帰(&M)";
            this.MenuItem_ReJump.Click += new System.EventHandler( this.MenuItem_ReJump_Click );
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size( 208, 6 );
            // 
            // MenuItem_Undo
            // 
            this.MenuItem_Undo.Name = "MenuItem_Undo";
            this.MenuItem_Undo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this.MenuItem_Undo.Size = new System.Drawing.Size( 211, 22 );
            this.MenuItem_Undo.Text = "元に戻す(&U)";
            this.MenuItem_Undo.Click += new System.EventHandler( this.MenuItem_Undo_Click );
            // 
            // MenuItem_Redo
            // 
            this.MenuItem_Redo.Name = "MenuItem_Redo";
            this.MenuItem_Redo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y)));
            this.MenuItem_Redo.Size = new System.Drawing.Size( 211, 22 );
            this.MenuItem_Redo.Text = "やり直し(&R)";
            this.MenuItem_Redo.Click += new System.EventHandler( this.MenuItem_Redo_Click );
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size( 208, 6 );
            // 
            // MenuItem_UndoBufManage
            // 
            this.MenuItem_UndoBufManage.Name = "MenuItem_UndoBufManage";
            this.MenuItem_UndoBufManage.Size = new System.Drawing.Size( 211, 22 );
            this.MenuItem_UndoBufManage.Text = "Undoバッファ管理(&B)";
            this.MenuItem_UndoBufManage.Click += new System.EventHandler( this.MenuItem_UndoBufManage_Click );
            // 
            // toolStripMenuItem48
            // 
            this.toolStripMenuItem48.Name = "toolStripMenuItem48";
            this.toolStripMenuItem48.Size = new System.Drawing.Size( 208, 6 );
            // 
            // MenuItem_Archive
            // 
            this.MenuItem_Archive.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Archive_Select,
            this.MenuItem_Archive_Push,
            this.toolStripMenuItem49,
            this.MenuItem_Archive_OpenInit,
            this.MenuItem_Archive_AutoPush,
            this.toolStripMenuItem61,
            this.MenuItem_Archive_ResetPath});
            this.MenuItem_Archive.Name = "MenuItem_Archive";
            this.MenuItem_Archive.Size = new System.Drawing.Size( 211, 22 );
            this.MenuItem_Archive.Text = "アーカイブ管理(&A)";
            // 
            // MenuItem_Archive_Select
            // 
            this.MenuItem_Archive_Select.Name = "MenuItem_Archive_Select";
            this.MenuItem_Archive_Select.Size = new System.Drawing.Size( 239, 22 );
            this.MenuItem_Archive_Select.Text = "アーカイブから選択(&S)";
            this.MenuItem_Archive_Select.Click += new System.EventHandler( this.MenuItem_Archive_Select_Click );
            // 
            // MenuItem_Archive_Push
            // 
            this.MenuItem_Archive_Push.Name = "MenuItem_Archive_Push";
            this.MenuItem_Archive_Push.Size = new System.Drawing.Size( 239, 22 );
            this.MenuItem_Archive_Push.Text = "アーカイブへ追加保存(&P)";
            this.MenuItem_Archive_Push.Click += new System.EventHandler( this.MenuItem_Archive_Push_Click );
            // 
            // toolStripMenuItem49
            // 
            this.toolStripMenuItem49.Name = "toolStripMenuItem49";
            this.toolStripMenuItem49.Size = new System.Drawing.Size( 236, 6 );
            // 
            // MenuItem_Archive_OpenInit
            // 
            this.MenuItem_Archive_OpenInit.Checked = true;
            this.MenuItem_Archive_OpenInit.CheckOnClick = true;
            this.MenuItem_Archive_OpenInit.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_Archive_OpenInit.Name = "MenuItem_Archive_OpenInit";
            this.MenuItem_Archive_OpenInit.Size = new System.Drawing.Size( 239, 22 );
            this.MenuItem_Archive_OpenInit.Text = "オープン時初期化(&I)";
            // 
            // MenuItem_Archive_AutoPush
            // 
            this.MenuItem_Archive_AutoPush.Checked = true;
            this.MenuItem_Archive_AutoPush.CheckOnClick = true;
            this.MenuItem_Archive_AutoPush.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_Archive_AutoPush.Name = "MenuItem_Archive_AutoPush";
            this.MenuItem_Archive_AutoPush.Size = new System.Drawing.Size( 239, 22 );
            this.MenuItem_Archive_AutoPush.Text = "オープン時自動保存(&A)";
            // 
            // toolStripMenuItem61
            // 
            this.toolStripMenuItem61.Name = "toolStripMenuItem61";
            this.toolStripMenuItem61.Size = new System.Drawing.Size( 236, 6 );
            // 
            // MenuItem_Archive_ResetPath
            // 
            this.MenuItem_Archive_ResetPath.Checked = true;
            this.MenuItem_Archive_ResetPath.CheckOnClick = true;
            this.MenuItem_Archive_ResetPath.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_Archive_ResetPath.Name = "MenuItem_Archive_ResetPath";
            this.MenuItem_Archive_ResetPath.Size = new System.Drawing.Size( 239, 22 );
            this.MenuItem_Archive_ResetPath.Text = "入れ替え時にファイルパスを復元(&R)";
            // 
            // toolStripMenuItem31
            // 
            this.toolStripMenuItem31.Name = "toolStripMenuItem31";
            this.toolStripMenuItem31.Size = new System.Drawing.Size( 208, 6 );
            // 
            // MenuItem_TagEdit
            // 
            this.MenuItem_TagEdit.CheckOnClick = true;
            this.MenuItem_TagEdit.Name = "MenuItem_TagEdit";
            this.MenuItem_TagEdit.Size = new System.Drawing.Size( 211, 22 );
            this.MenuItem_TagEdit.Text = "タグ編集(&T)";
            this.MenuItem_TagEdit.Click += new System.EventHandler( this.MenuItem_TagEdit_Click );
            // 
            // MenuItem_NameEdit
            // 
            this.MenuItem_NameEdit.Name = "MenuItem_NameEdit";
            this.MenuItem_NameEdit.Size = new System.Drawing.Size( 211, 22 );
            this.MenuItem_NameEdit.Text = "名称の一括編集(&N)";
            this.MenuItem_NameEdit.Click += new System.EventHandler( this.MenuItem_NameEdit_Click );
            // 
            // toolStripMenuItem62
            // 
            this.toolStripMenuItem62.Name = "toolStripMenuItem62";
            this.toolStripMenuItem62.Size = new System.Drawing.Size( 208, 6 );
            // 
            // MenuItem_Vertex
            // 
            this.MenuItem_Vertex.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_VertexRepairBone,
            this.MenuItem_VertexRepairInvalidNormal,
            this.MenuItem_Vertex_SelectNonRefFace,
            this.toolStripMenuItem59,
            this.MenuItem_Vertex_Normalize,
            this.MenuItem_Vertex_Normalize_WeightSum,
            this.toolStripMenuItem63,
            this.MenuItem_Vertex_NormalizeSDEF_C,
            this.MenuItem_Vertex_BadSDEF_To});
            this.MenuItem_Vertex.Name = "MenuItem_Vertex";
            this.MenuItem_Vertex.Size = new System.Drawing.Size( 211, 22 );
            this.MenuItem_Vertex.Text = "頂点(&V)";
            // 
            // MenuItem_VertexRepairBone
            // 
            this.MenuItem_VertexRepairBone.Name = "MenuItem_VertexRepairBone";
            this.MenuItem_VertexRepairBone.Size = new System.Drawing.Size( 228, 22 );
            this.MenuItem_VertexRepairBone.Text = "未参照ボーンの修正(&B)";
            this.MenuItem_VertexRepairBone.Click += new System.EventHandler( this.MenuItem_VertexRepairBone_Click );
            // 
            // MenuItem_VertexRepairInvalidNormal
            // 
            this.MenuItem_VertexRepairInvalidNormal.Name = "MenuItem_VertexRepairInvalidNormal";
            this.MenuItem_VertexRepairInvalidNormal.Size = new System.Drawing.Size( 228, 22 );
            this.MenuItem_VertexRepairInvalidNormal.Text = "不正法線の修正(&R)";
            this.MenuItem_VertexRepairInvalidNormal.Click += new System.EventHandler( this.MenuItem_VertexRepairInvalidNormal_Click );
            // 
            // MenuItem_Vertex_SelectNonRefFace
            // 
            this.MenuItem_Vertex_SelectNonRefFace.Name = "MenuItem_Vertex_SelectNonRefFace";
            this.MenuItem_Vertex_SelectNonRefFace.Size = new System.Drawing.Size( 228, 22 );
            this.MenuItem_Vertex_SelectNonRefFace.Text = "単独(面非参照)頂点を選択(&F)";
            this.MenuItem_Vertex_SelectNonRefFace.Click += new System.EventHandler( this.MenuItem_Vertex_SelectNonRefFace_Click );
            // 
            // toolStripMenuItem59
            // 
            this.toolStripMenuItem59.Name = "toolStripMenuItem59";
            this.toolStripMenuItem59.Size = new System.Drawing.Size( 225, 6 );
            // 
            // MenuItem_Vertex_Normalize
            // 
            this.MenuItem_Vertex_Normalize.Name = "MenuItem_Vertex_Normalize";
            this.MenuItem_Vertex_Normalize.Size = new System.Drawing.Size( 228, 22 );
            this.MenuItem_Vertex_Normalize.Text = "ウェイト正規化(&N)";
            this.MenuItem_Vertex_Normalize.Click += new System.EventHandler( this.MenuItem_Vertex_Normalize_Click );
            // 
            // MenuItem_Vertex_Normalize_WeightSum
            // 
            this.MenuItem_Vertex_Normalize_WeightSum.Checked = true;
            this.MenuItem_Vertex_Normalize_WeightSum.CheckOnClick = true;
            this.MenuItem_Vertex_Normalize_WeightSum.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_Vertex_Normalize_WeightSum.Name = "MenuItem_Vertex_Normalize_WeightSum";
            this.MenuItem_Vertex_Normalize_WeightSum.Size = new System.Drawing.Size( 228, 22 );
            this.MenuItem_Vertex_Normalize_WeightSum.Text = "正規化時のウェイト合計1化(&W)";
            // 
            // toolStripMenuItem63
            // 
            this.toolStripMenuItem63.Name = "toolStripMenuItem63";
            this.toolStripMenuItem63.Size = new System.Drawing.Size( 225, 6 );
            // 
            // MenuItem_Vertex_NormalizeSDEF_C
            // 
            this.MenuItem_Vertex_NormalizeSDEF_C.Name = "MenuItem_Vertex_NormalizeSDEF_C";
            this.MenuItem_Vertex_NormalizeSDEF_C.Size = new System.Drawing.Size( 228, 22 );
            this.MenuItem_Vertex_NormalizeSDEF_C.Text = "SDEF-C値の正規化(&C)";
            this.MenuItem_Vertex_NormalizeSDEF_C.Click += new System.EventHandler( this.MenuItem_Vertex_NormalizeSDEF_C_Click );
            // 
            // MenuItem_Vertex_BadSDEF_To
            // 
            this.MenuItem_Vertex_BadSDEF_To.Name = "MenuItem_Vertex_BadSDEF_To";
            this.MenuItem_Vertex_BadSDEF_To.Size = new System.Drawing.Size( 228, 22 );
            this.MenuItem_Vertex_BadSDEF_To.Text = "不正なSDEF頂点をBDEF2化(&D)";
            this.MenuItem_Vertex_BadSDEF_To.Click += new System.EventHandler( this.MenuItem_Vertex_BadSDEF_To_Click );
            // 
            // MenuItem_Face
            // 
            this.MenuItem_Face.Enabled = false;
            this.MenuItem_Face.Name = "MenuItem_Face";
            this.MenuItem_Face.Size = new System.Drawing.Size( 211, 22 );
            this.MenuItem_Face.Text = "面(&F)";
            // 
            // MenuItem_Material
            // 
            this.MenuItem_Material.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Material_JoinMono,
            this.toolStripMenuItem51,
            this.MenuItem_Material_JoinSame,
            this.MenuItem_Material_JoinSameC,
            this.toolStripMenuItem78,
            this.MenuItem_Material_ColorLimit,
            this.toolStripMenuItem52,
            this.MenuItem_Material_SelectMask,
            this.toolStripMenuItem75,
            this.MenuItem_Material_ShowTexture,
            this.MenuItem_Material_ShowSphereTexture,
            this.MenuItem_Material_ShowToonTexture,
            this.toolStripMenuItem53,
            this.MenuItem_Material_WatchTexFile});
            this.MenuItem_Material.Name = "MenuItem_Material";
            this.MenuItem_Material.Size = new System.Drawing.Size( 211, 22 );
            this.MenuItem_Material.Text = "材質(&M)";
            // 
            // MenuItem_Material_JoinMono
            // 
            this.MenuItem_Material_JoinMono.Name = "MenuItem_Material_JoinMono";
            this.MenuItem_Material_JoinMono.Size = new System.Drawing.Size( 252, 22 );
            this.MenuItem_Material_JoinMono.Text = "材質の単一化(&M)";
            this.MenuItem_Material_JoinMono.Click += new System.EventHandler( this.MenuItem_Material_JoinMono_Click );
            // 
            // toolStripMenuItem51
            // 
            this.toolStripMenuItem51.Name = "toolStripMenuItem51";
            this.toolStripMenuItem51.Size = new System.Drawing.Size( 249, 6 );
            // 
            // MenuItem_Material_JoinSame
            // 
            this.MenuItem_Material_JoinSame.Name = "MenuItem_Material_JoinSame";
            this.MenuItem_Material_JoinSame.Size = new System.Drawing.Size( 252, 22 );
            this.MenuItem_Material_JoinSame.Text = "同一材質の結合(&K)";
            this.MenuItem_Material_JoinSame.Click += new System.EventHandler( this.MenuItem_Material_JoinSame_Click );
            // 
            // MenuItem_Material_JoinSameC
            // 
            this.MenuItem_Material_JoinSameC.Name = "MenuItem_Material_JoinSameC";
            this.MenuItem_Material_JoinSameC.Size = new System.Drawing.Size( 252, 22 );
            this.MenuItem_Material_JoinSameC.Text = "任意の色幅で同一材質の結合(&L)";
            this.MenuItem_Material_JoinSameC.Click += new System.EventHandler( this.MenuItem_Material_JoinSameC_Click );
            // 
            // toolStripMenuItem78
            // 
            this.toolStripMenuItem78.Name = "toolStripMenuItem78";
            this.toolStripMenuItem78.Size = new System.Drawing.Size( 249, 6 );
            // 
            // MenuItem_Material_ColorLimit
            // 
            this.MenuItem_Material_ColorLimit.Checked = true;
            this.MenuItem_Material_ColorLimit.CheckOnClick = true;
            this.MenuItem_Material_ColorLimit.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_Material_ColorLimit.Name = "MenuItem_Material_ColorLimit";
            this.MenuItem_Material_ColorLimit.Size = new System.Drawing.Size( 252, 22 );
            this.MenuItem_Material_ColorLimit.Text = "色値の[0-1]制限(&Z)";
            // 
            // toolStripMenuItem52
            // 
            this.toolStripMenuItem52.Name = "toolStripMenuItem52";
            this.toolStripMenuItem52.Size = new System.Drawing.Size( 249, 6 );
            // 
            // MenuItem_Material_SelectMask
            // 
            this.MenuItem_Material_SelectMask.Name = "MenuItem_Material_SelectMask";
            this.MenuItem_Material_SelectMask.Size = new System.Drawing.Size( 252, 22 );
            this.MenuItem_Material_SelectMask.Text = "View絞込み対象を選択(&V)";
            this.MenuItem_Material_SelectMask.Click += new System.EventHandler( this.MenuItem_Material_SelectMask_Click );
            // 
            // toolStripMenuItem75
            // 
            this.toolStripMenuItem75.Name = "toolStripMenuItem75";
            this.toolStripMenuItem75.Size = new System.Drawing.Size( 249, 6 );
            // 
            // MenuItem_Material_ShowTexture
            // 
            this.MenuItem_Material_ShowTexture.Name = "MenuItem_Material_ShowTexture";
            this.MenuItem_Material_ShowTexture.Size = new System.Drawing.Size( 252, 22 );
            this.MenuItem_Material_ShowTexture.Text = "テクスチャ表示(&X)";
            // 
            // MenuItem_Material_ShowSphereTexture
            // 
            this.MenuItem_Material_ShowSphereTexture.Name = "MenuItem_Material_ShowSphereTexture";
            this.MenuItem_Material_ShowSphereTexture.Size = new System.Drawing.Size( 252, 22 );
            this.MenuItem_Material_ShowSphereTexture.Text = "スフィアテクスチャ表示(&S)";
            // 
            // MenuItem_Material_ShowToonTexture
            // 
            this.MenuItem_Material_ShowToonTexture.Name = "MenuItem_Material_ShowToonTexture";
            this.MenuItem_Material_ShowToonTexture.Size = new System.Drawing.Size( 252, 22 );
            this.MenuItem_Material_ShowToonTexture.Text = "Toonテクスチャ表示(&T)";
            // 
            // toolStripMenuItem53
            // 
            this.toolStripMenuItem53.Name = "toolStripMenuItem53";
            this.toolStripMenuItem53.Size = new System.Drawing.Size( 249, 6 );
            // 
            // MenuItem_Material_WatchTexFile
            // 
            this.MenuItem_Material_WatchTexFile.Name = "MenuItem_Material_WatchTexFile";
            this.MenuItem_Material_WatchTexFile.Size = new System.Drawing.Size( 252, 22 );
            this.MenuItem_Material_WatchTexFile.Text = "外部テクスチャファイルの更新監視(&W)";
            // 
            // MenuItem_Bone
            // 
            this.MenuItem_Bone.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Bone_Merge,
            this.MenuItem_Bone_UnvisibleSet,
            this.toolStripMenuItem35,
            this.MenuItem_Bone_ToOffset,
            this.MenuItem_Bone_ConvertToOffset,
            this.toolStripMenuItem39,
            this.MenuItem_Bone_OrderCheck,
            this.toolStripMenuItem76,
            this.MenuItem_Bone_LebelSort,
            this.toolStripMenuItem64,
            this.MenuItem_Bone_AddParent});
            this.MenuItem_Bone.Name = "MenuItem_Bone";
            this.MenuItem_Bone.Size = new System.Drawing.Size( 211, 22 );
            this.MenuItem_Bone.Text = "ボーン(&B)";
            // 
            // MenuItem_Bone_Merge
            // 
            this.MenuItem_Bone_Merge.Name = "MenuItem_Bone_Merge";
            this.MenuItem_Bone_Merge.Size = new System.Drawing.Size( 234, 22 );
            this.MenuItem_Bone_Merge.Text = "同名ボーンのマージ(&M)";
            this.MenuItem_Bone_Merge.Click += new System.EventHandler( this.MenuItem_Bone_Merge_Click );
            // 
            // MenuItem_Bone_UnvisibleSet
            // 
            this.MenuItem_Bone_UnvisibleSet.Name = "MenuItem_Bone_UnvisibleSet";
            this.MenuItem_Bone_UnvisibleSet.Size = new System.Drawing.Size( 234, 22 );
            this.MenuItem_Bone_UnvisibleSet.Text = "「～先」ボーンを非表示化(&U)";
            this.MenuItem_Bone_UnvisibleSet.Click += new System.EventHandler( this.MenuItem_Bone_UnvisibleSet_Click );
            // 
            // toolStripMenuItem35
            // 
            this.toolStripMenuItem35.Name = "toolStripMenuItem35";
            this.toolStripMenuItem35.Size = new System.Drawing.Size( 231, 6 );
            // 
            // MenuItem_Bone_ToOffset
            // 
            this.MenuItem_Bone_ToOffset.Name = "MenuItem_Bone_ToOffset";
            this.MenuItem_Bone_ToOffset.Size = new System.Drawing.Size( 234, 22 );
            this.MenuItem_Bone_ToOffset.Text = "「～先」ボーンの相対化(&O)";
            this.MenuItem_Bone_ToOffset.Click += new System.EventHandler( this.MenuItem_Bone_ToOffset_Click );
            // 
            // MenuItem_Bone_ConvertToOffset
            // 
            this.MenuItem_Bone_ConvertToOffset.Name = "MenuItem_Bone_ConvertToOffset";
            this.MenuItem_Bone_ConvertToOffset.Size = new System.Drawing.Size( 234, 22 );
            this.MenuItem_Bone_ConvertToOffset.Text = "相対表示先の「～先」ボーン化(&R)";
            this.MenuItem_Bone_ConvertToOffset.Click += new System.EventHandler( this.MenuItem_Bone_ConvertToOffset_Click );
            // 
            // toolStripMenuItem39
            // 
            this.toolStripMenuItem39.Name = "toolStripMenuItem39";
            this.toolStripMenuItem39.Size = new System.Drawing.Size( 231, 6 );
            // 
            // MenuItem_Bone_OrderCheck
            // 
            this.MenuItem_Bone_OrderCheck.Checked = true;
            this.MenuItem_Bone_OrderCheck.CheckOnClick = true;
            this.MenuItem_Bone_OrderCheck.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_Bone_OrderCheck.Name = "MenuItem_Bone_OrderCheck";
            this.MenuItem_Bone_OrderCheck.Size = new System.Drawing.Size( 234, 22 );
            this.MenuItem_Bone_OrderCheck.Text = "順序不正ボーンの赤表示(&I)";
            this.MenuItem_Bone_OrderCheck.CheckedChanged += new System.EventHandler( this.MenuItem_Bone_OrderCheck_CheckedChanged );
            // 
            // toolStripMenuItem76
            // 
            this.toolStripMenuItem76.Name = "toolStripMenuItem76";
            this.toolStripMenuItem76.Size = new System.Drawing.Size( 231, 6 );
            // 
            // MenuItem_Bone_LebelSort
            // 
            this.MenuItem_Bone_LebelSort.Name = "MenuItem_Bone_LebelSort";
            this.MenuItem_Bone_LebelSort.Size = new System.Drawing.Size( 234, 22 );
            this.MenuItem_Bone_LebelSort.Text = "同一階層化(&L)";
            this.MenuItem_Bone_LebelSort.Click += new System.EventHandler( this.MenuItem_Bone_LebelSort_Click );
            // 
            // toolStripMenuItem64
            // 
            this.toolStripMenuItem64.Name = "toolStripMenuItem64";
            this.toolStripMenuItem64.Size = new System.Drawing.Size( 231, 6 );
            // 
            // MenuItem_Bone_AddParent
            // 
            this.MenuItem_Bone_AddParent.Name = "MenuItem_Bone_AddParent";
            this.MenuItem_Bone_AddParent.Size = new System.Drawing.Size( 234, 22 );
            this.MenuItem_Bone_AddParent.Text = "「全ての親」ボーンの追加(&J)";
            this.MenuItem_Bone_AddParent.Click += new System.EventHandler( this.MenuItem_Bone_AddParent_Click );
            // 
            // MenuItem_Morph
            // 
            this.MenuItem_Morph.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Skin_Merge,
            this.toolStripMenuItem27,
            this.MenuItem_NormalizeExpression});
            this.MenuItem_Morph.Name = "MenuItem_Morph";
            this.MenuItem_Morph.Size = new System.Drawing.Size( 211, 22 );
            this.MenuItem_Morph.Text = "モーフ(&M)";
            // 
            // MenuItem_Skin_Merge
            // 
            this.MenuItem_Skin_Merge.Name = "MenuItem_Skin_Merge";
            this.MenuItem_Skin_Merge.Size = new System.Drawing.Size( 179, 22 );
            this.MenuItem_Skin_Merge.Text = "同名モーフのマージ(&M)";
            this.MenuItem_Skin_Merge.Click += new System.EventHandler( this.MenuItem_Skin_Merge_Click );
            // 
            // toolStripMenuItem27
            // 
            this.toolStripMenuItem27.Name = "toolStripMenuItem27";
            this.toolStripMenuItem27.Size = new System.Drawing.Size( 176, 6 );
            // 
            // MenuItem_NormalizeExpression
            // 
            this.MenuItem_NormalizeExpression.Name = "MenuItem_NormalizeExpression";
            this.MenuItem_NormalizeExpression.Size = new System.Drawing.Size( 179, 22 );
            this.MenuItem_NormalizeExpression.Text = "表情枠の正規化(&N)";
            this.MenuItem_NormalizeExpression.Click += new System.EventHandler( this.MenuItem_NormalizeExpression_Click );
            // 
            // toolStripMenuItem32
            // 
            this.toolStripMenuItem32.Name = "toolStripMenuItem32";
            this.toolStripMenuItem32.Size = new System.Drawing.Size( 208, 6 );
            // 
            // MenuItem_RunPlugin
            // 
            this.MenuItem_RunPlugin.Name = "MenuItem_RunPlugin";
            this.MenuItem_RunPlugin.Size = new System.Drawing.Size( 211, 22 );
            this.MenuItem_RunPlugin.Text = "プラグインDLLの直接実行(&G)";
            // 
            // MenuItem_Plugin
            // 
            this.MenuItem_Plugin.Name = "MenuItem_Plugin";
            this.MenuItem_Plugin.Size = new System.Drawing.Size( 211, 22 );
            this.MenuItem_Plugin.Text = "プラグイン(&P)";
            // 
            // MenuItem_View
            // 
            this.MenuItem_View.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_View_ShowView,
            this.toolStripMenuItem81,
            this.MenuItem_ChildCtrl,
            this.toolStripMenuItem24,
            this.MenuItem_Bone_ListIcon,
            this.MenuItem_ChangeJE,
            this.toolStripMenuItem2,
            this.MenuItem_ShortcutKeyView,
            this.toolStripMenuItem83,
            this.MenuItem_TopMost});
            this.MenuItem_View.Name = "MenuItem_View";
            this.MenuItem_View.Size = new System.Drawing.Size( 58, 20 );
            this.MenuItem_View.Text = "表示(&V)";
            // 
            // MenuItem_View_ShowView
            // 
            this.MenuItem_View_ShowView.Name = "MenuItem_View_ShowView";
            this.MenuItem_View_ShowView.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.W)));
            this.MenuItem_View_ShowView.Size = new System.Drawing.Size( 188, 22 );
            this.MenuItem_View_ShowView.Text = "モデル表示(&S)";
            // 
            // toolStripMenuItem81
            // 
            this.toolStripMenuItem81.Name = "toolStripMenuItem81";
            this.toolStripMenuItem81.Size = new System.Drawing.Size( 185, 6 );
            // 
            // MenuItem_ChildCtrl
            // 
            this.MenuItem_ChildCtrl.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_FollowChild,
            this.MenuItem_LimitChild});
            this.MenuItem_ChildCtrl.Name = "MenuItem_ChildCtrl";
            this.MenuItem_ChildCtrl.Size = new System.Drawing.Size( 188, 22 );
            this.MenuItem_ChildCtrl.Text = "子窓制御(&U)";
            // 
            // MenuItem_FollowChild
            // 
            this.MenuItem_FollowChild.Checked = true;
            this.MenuItem_FollowChild.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_FollowChild.Name = "MenuItem_FollowChild";
            this.MenuItem_FollowChild.Size = new System.Drawing.Size( 214, 22 );
            this.MenuItem_FollowChild.Text = "子窓の相対位置固定(&S)";
            this.MenuItem_FollowChild.Click += new System.EventHandler( this.MenuItem_FollowChild_Click );
            // 
            // MenuItem_LimitChild
            // 
            this.MenuItem_LimitChild.Checked = true;
            this.MenuItem_LimitChild.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_LimitChild.Name = "MenuItem_LimitChild";
            this.MenuItem_LimitChild.Size = new System.Drawing.Size( 214, 22 );
            this.MenuItem_LimitChild.Text = "子窓位置を画面内に制限(&L)";
            this.MenuItem_LimitChild.Click += new System.EventHandler( this.MenuItem_LimitChild_Click );
            // 
            // toolStripMenuItem24
            // 
            this.toolStripMenuItem24.Name = "toolStripMenuItem24";
            this.toolStripMenuItem24.Size = new System.Drawing.Size( 185, 6 );
            // 
            // MenuItem_Bone_ListIcon
            // 
            this.MenuItem_Bone_ListIcon.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Bone_ListIcon_Attr,
            this.MenuItem_Bone_ListIcon_Weight});
            this.MenuItem_Bone_ListIcon.Name = "MenuItem_Bone_ListIcon";
            this.MenuItem_Bone_ListIcon.Size = new System.Drawing.Size( 188, 22 );
            this.MenuItem_Bone_ListIcon.Text = "ボーンリストカラー(&B)";
            // 
            // MenuItem_Bone_ListIcon_Attr
            // 
            this.MenuItem_Bone_ListIcon_Attr.Checked = true;
            this.MenuItem_Bone_ListIcon_Attr.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_Bone_ListIcon_Attr.Name = "MenuItem_Bone_ListIcon_Attr";
            this.MenuItem_Bone_ListIcon_Attr.Size = new System.Drawing.Size( 153, 22 );
            this.MenuItem_Bone_ListIcon_Attr.Text = "ボーン属性(&A)";
            this.MenuItem_Bone_ListIcon_Attr.Click += new System.EventHandler( this.MenuItem_Bone_ListIcon_Attr_Click );
            // 
            // MenuItem_Bone_ListIcon_Weight
            // 
            this.MenuItem_Bone_ListIcon_Weight.Name = "MenuItem_Bone_ListIcon_Weight";
            this.MenuItem_Bone_ListIcon_Weight.Size = new System.Drawing.Size( 153, 22 );
            this.MenuItem_Bone_ListIcon_Weight.Text = "ウェイトボーン(&W)";
            this.MenuItem_Bone_ListIcon_Weight.Click += new System.EventHandler( this.MenuItem_Bone_ListIcon_Weight_Click );
            // 
            // MenuItem_ChangeJE
            // 
            this.MenuItem_ChangeJE.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_ChangeJE_J,
            this.MenuItem_ChangeJE_E});
            this.MenuItem_ChangeJE.Name = "MenuItem_ChangeJE";
            this.MenuItem_ChangeJE.Size = new System.Drawing.Size( 188, 22 );
            this.MenuItem_ChangeJE.Text = "英名一括切り替え(&C)";
            // 
            // MenuItem_ChangeJE_J
            // 
            this.MenuItem_ChangeJE_J.Name = "MenuItem_ChangeJE_J";
            this.MenuItem_ChangeJE_J.Size = new System.Drawing.Size( 112, 22 );
            this.MenuItem_ChangeJE_J.Text = "→日(&J)";
            this.MenuItem_ChangeJE_J.Click += new System.EventHandler( this.MenuItem_ChangeJE_J_Click );
            // 
            // MenuItem_ChangeJE_E
            // 
            this.MenuItem_ChangeJE_E.Name = "MenuItem_ChangeJE_E";
            this.MenuItem_ChangeJE_E.Size = new System.Drawing.Size( 112, 22 );
            this.MenuItem_ChangeJE_E.Text = "→英(&E)";
            this.MenuItem_ChangeJE_E.Click += new System.EventHandler( this.MenuItem_ChangeJE_E_Click );
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size( 185, 6 );
            // 
            // MenuItem_ShortcutKeyView
            // 
            this.MenuItem_ShortcutKeyView.Name = "MenuItem_ShortcutKeyView";
            this.MenuItem_ShortcutKeyView.Size = new System.Drawing.Size( 188, 22 );
            this.MenuItem_ShortcutKeyView.Text = "ショートカットキー一覧(&K)";
            this.MenuItem_ShortcutKeyView.Click += new System.EventHandler( this.MenuItem_ShortcutKeyView_Click );
            // 
            // toolStripMenuItem83
            // 
            this.toolStripMenuItem83.Name = "toolStripMenuItem83";
            this.toolStripMenuItem83.Size = new System.Drawing.Size( 185, 6 );
            // 
            // MenuItem_TopMost
            // 
            this.MenuItem_TopMost.Name = "MenuItem_TopMost";
            this.MenuItem_TopMost.Size = new System.Drawing.Size( 188, 22 );
            this.MenuItem_TopMost.Text = "常に最前面表示(&M)";
            this.MenuItem_TopMost.Click += new System.EventHandler( this.MenuItem_TopMost_Click );
            // 
            // MenuItem_Info
            // 
            this.MenuItem_Info.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Version});
            this.MenuItem_Info.Name = "MenuItem_Info";
            this.MenuItem_Info.Size = new System.Drawing.Size( 54, 20 );
            this.MenuItem_Info.Text = "情報(&I)";
            // 
            // MenuItem_Version
            // 
            this.MenuItem_Version.Name = "MenuItem_Version";
            this.MenuItem_Version.Size = new System.Drawing.Size( 157, 22 );
            this.MenuItem_Version.Text = "バージョン情報(V)";
            this.MenuItem_Version.Click += new System.EventHandler( this.MenuItem_Version_Click );
            // 
            // tabPmxData
            // 
            this.tabPmxData.Controls.Add( this.tabPage1 );
            this.tabPmxData.Controls.Add( this.tabPage2 );
            this.tabPmxData.Controls.Add( this.tabPage3 );
            this.tabPmxData.Controls.Add( this.tabPage4 );
            this.tabPmxData.Controls.Add( this.tabPage5 );
            this.tabPmxData.Controls.Add( this.tabPage7 );
            this.tabPmxData.Controls.Add( this.tabPage8 );
            this.tabPmxData.Controls.Add( this.tabPage9 );
            this.tabPmxData.Controls.Add( this.tabPage10 );
            this.tabPmxData.Controls.Add( this.tabPage11 );
            this.tabPmxData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabPmxData.Location = new System.Drawing.Point( 0, 24 );
            this.tabPmxData.Name = "tabPmxData";
            this.tabPmxData.SelectedIndex = 0;
            this.tabPmxData.Size = new System.Drawing.Size( 644, 342 );
            this.tabPmxData.TabIndex = 1;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage1.Controls.Add( this.groupBox5 );
            this.tabPage1.Controls.Add( this.grpInfo );
            this.tabPage1.Location = new System.Drawing.Point( 4, 22 );
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding( 3 );
            this.tabPage1.Size = new System.Drawing.Size( 636, 316 );
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "情報";
            // 
            // groupBox5
            // 
            this.groupBox5.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox5.Controls.Add( this.jeModelInfo );
            this.groupBox5.Controls.Add( this.txtInfo_Comment );
            this.groupBox5.Controls.Add( this.txtInfo_ModelName );
            this.groupBox5.Controls.Add( this.label11 );
            this.groupBox5.Controls.Add( this.label12 );
            this.groupBox5.Location = new System.Drawing.Point( 20, 63 );
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size( 528, 219 );
            this.groupBox5.TabIndex = 1;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "モデル";
            // 
            // jeModelInfo
            // 
            this.jeModelInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.jeModelInfo.Location = new System.Drawing.Point( 442, 26 );
            this.jeModelInfo.Name = "jeModelInfo";
            this.jeModelInfo.Size = new System.Drawing.Size( 50, 20 );
            this.jeModelInfo.TabIndex = 4;
            // 
            // txtInfo_Comment
            // 
            this.txtInfo_Comment.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtInfo_Comment.Location = new System.Drawing.Point( 73, 52 );
            this.txtInfo_Comment.MaxLength = 0;
            this.txtInfo_Comment.Multiline = true;
            this.txtInfo_Comment.Name = "txtInfo_Comment";
            this.txtInfo_Comment.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtInfo_Comment.Size = new System.Drawing.Size( 419, 127 );
            this.txtInfo_Comment.TabIndex = 3;
            // 
            // txtInfo_ModelName
            // 
            this.txtInfo_ModelName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtInfo_ModelName.Location = new System.Drawing.Point( 73, 25 );
            this.txtInfo_ModelName.MaxLength = 0;
            this.txtInfo_ModelName.Name = "txtInfo_ModelName";
            this.txtInfo_ModelName.Size = new System.Drawing.Size( 316, 19 );
            this.txtInfo_ModelName.TabIndex = 1;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point( 21, 55 );
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size( 44, 12 );
            this.label11.TabIndex = 2;
            this.label11.Text = "コメント :";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point( 15, 28 );
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size( 52, 12 );
            this.label12.TabIndex = 0;
            this.label12.Text = "モデル名 :";
            // 
            // grpInfo
            // 
            this.grpInfo.Controls.Add( this.label14 );
            this.grpInfo.Controls.Add( this.cmbInfo_TextEnc );
            this.grpInfo.Controls.Add( this.label10 );
            this.grpInfo.Controls.Add( this.lblInfo_PmxVerText );
            this.grpInfo.Controls.Add( this.lblInfo_PmxVer );
            this.grpInfo.Controls.Add( this.cmbInfo_UVA_Count );
            this.grpInfo.Location = new System.Drawing.Point( 20, 11 );
            this.grpInfo.Name = "grpInfo";
            this.grpInfo.Size = new System.Drawing.Size( 548, 46 );
            this.grpInfo.TabIndex = 0;
            this.grpInfo.TabStop = false;
            this.grpInfo.Text = "システム";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point( 210, 21 );
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size( 80, 12 );
            this.label14.TabIndex = 2;
            this.label14.Text = "文字エンコード :";
            // 
            // cmbInfo_TextEnc
            // 
            this.cmbInfo_TextEnc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbInfo_TextEnc.FormattingEnabled = true;
            this.cmbInfo_TextEnc.Items.AddRange( new object[] {
            "UTF-16(LE)",
            "UTF-8"} );
            this.cmbInfo_TextEnc.Location = new System.Drawing.Point( 296, 18 );
            this.cmbInfo_TextEnc.Name = "cmbInfo_TextEnc";
            this.cmbInfo_TextEnc.Size = new System.Drawing.Size( 101, 20 );
            this.cmbInfo_TextEnc.TabIndex = 3;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point( 411, 21 );
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size( 63, 12 );
            this.label10.TabIndex = 4;
            this.label10.Text = "追加UV数 :";
            // 
            // lblInfo_PmxVerText
            // 
            this.lblInfo_PmxVerText.AutoSize = true;
            this.lblInfo_PmxVerText.Location = new System.Drawing.Point( 16, 21 );
            this.lblInfo_PmxVerText.Name = "lblInfo_PmxVerText";
            this.lblInfo_PmxVerText.Size = new System.Drawing.Size( 83, 12 );
            this.lblInfo_PmxVerText.TabIndex = 0;
            this.lblInfo_PmxVerText.Text = "PMX バージョン :";
            // 
            // lblInfo_PmxVer
            // 
            this.lblInfo_PmxVer.AutoSize = true;
            this.lblInfo_PmxVer.Location = new System.Drawing.Point( 105, 21 );
            this.lblInfo_PmxVer.Name = "lblInfo_PmxVer";
            this.lblInfo_PmxVer.Size = new System.Drawing.Size( 11, 12 );
            this.lblInfo_PmxVer.TabIndex = 1;
            this.lblInfo_PmxVer.Text = "-";
            // 
            // cmbInfo_UVA_Count
            // 
            this.cmbInfo_UVA_Count.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbInfo_UVA_Count.FormattingEnabled = true;
            this.cmbInfo_UVA_Count.Items.AddRange( new object[] {
            "0",
            "1",
            "2",
            "3",
            "4"} );
            this.cmbInfo_UVA_Count.Location = new System.Drawing.Point( 480, 18 );
            this.cmbInfo_UVA_Count.Name = "cmbInfo_UVA_Count";
            this.cmbInfo_UVA_Count.Size = new System.Drawing.Size( 48, 20 );
            this.cmbInfo_UVA_Count.TabIndex = 5;
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage2.Controls.Add( this.elementHost1 );
            this.tabPage2.Controls.Add( this.grpVertex_Edge );
            this.tabPage2.Controls.Add( this.grpVertex_Common );
            this.tabPage2.Controls.Add( this.grpVertex_UV );
            this.tabPage2.Controls.Add( this.grpVertex_Weight );
            this.tabPage2.Controls.Add( this.lblVertex_Count );
            this.tabPage2.Controls.Add( this.txtVertex_Jump );
            this.tabPage2.Location = new System.Drawing.Point( 4, 22 );
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding( 3 );
            this.tabPage2.Size = new System.Drawing.Size( 636, 316 );
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "頂点";
            // 
            // elementHost1
            // 
            this.elementHost1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.elementHost1.ContextMenuStrip = this.contextVertex;
            this.elementHost1.Location = new System.Drawing.Point( 10, 30 );
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size( 160, 280 );
            this.elementHost1.TabIndex = 2;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = this.lstVertexHost;
            // 
            // contextVertex
            // 
            this.contextVertex.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.CMenuItem_Vertex_Save,
            this.CMenuItem_Vertex_Load,
            this.toolStripSeparator22,
            this.CMenuItem_Vertex_SaveClip,
            this.CMenuItem_Vertex_LoadClip} );
        }

    }
}
