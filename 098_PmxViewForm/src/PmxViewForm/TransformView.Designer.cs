namespace PmxViewForm
{
    partial class TransformView
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.MenuItem_SaveNormalize = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SaveModel = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_PushArchive = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SetupCurrentPose = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_File = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Undo = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Redo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_PoseCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_PosePaste = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Vpd_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Vpd_Load = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem15 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Vpd_ExtSave = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Vpd = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_AddBoneMorph = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_BoneMorphToNormal = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem14 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Object_CopyPos = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Object_SetPos = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Object_SetPosFromClip = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SelectObject = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Bone_Selecting = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_UpdateSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Edit = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Config = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_CameraRotateOrg_Init = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CameraRotate_Sep1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_CameraRotateOrg_Vertex = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CameraRotateOrg_Bone = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CameraRotateOrg_Face = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CameraRotate_Sep2 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_CameraRotateOrg_VCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CameraRotateOrg = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_VertexShow = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_ShowAnchor = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_EnableSDEFScale = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_EnableHandleCenter = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_NgLocalAxis = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Send = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SendSelectBone = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SendSelectMorph = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Slider = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_MorphSlider = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_FollowChild = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_LimitChild = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_ChildCtrl = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_TopMost = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_OptionVisible = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_View = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_RealtimeMode = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem16 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_FPS_30 = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_FPS_60 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem17 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_FPS_TPS = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem18 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_FPS_Visible = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_FPS = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem19 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Physics = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_AutoPhysics = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_PhysicsSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_PhysicsIKSlip = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_NonResetIKLink = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem20 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_MotionPlay = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_VmdList = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_MotionIKEnable = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_ExcludeMotion = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem21 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_StepFrame = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_PrevFrame = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_MotionFrameInit = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Mode = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Update = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem22 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem23 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem24 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem25 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem26 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem27 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_InitializePose = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_InitializeMorph = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Initialize = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Init = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Node_Update = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_AutoUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Unreg = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Expand = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_NodeBone = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_IKOn = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_IKOff = new System.Windows.Forms.ToolStripMenuItem();
            this.tbTitle1_Select = new System.Windows.Forms.ToolStripLabel();
            this.tbObj1_Vertex = new System.Windows.Forms.ToolStripButton();
            this.tbObj2_Face = new System.Windows.Forms.ToolStripButton();
            this.tbObj3_Bone = new System.Windows.Forms.ToolStripButton();
            this.tbObj4_Body = new System.Windows.Forms.ToolStripButton();
            this.tbObj5_Joint = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tbTitle2_Region = new System.Windows.Forms.ToolStripLabel();
            this.tbRegion1_Point = new System.Windows.Forms.ToolStripButton();
            this.tbRegion2_Box = new System.Windows.Forms.ToolStripButton();
            this.tbRegion3_Free = new System.Windows.Forms.ToolStripButton();
            this.tbRegion4_Arc = new System.Windows.Forms.ToolStripButton();
            this.tbRegion5_Face = new System.Windows.Forms.ToolStripButton();
            this.tbRegion6_Phi = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tbTitle3_Operate = new System.Windows.Forms.ToolStripLabel();
            this.tbOpC1_Handle = new System.Windows.Forms.ToolStripButton();
            this.tbOp2_Send = new System.Windows.Forms.ToolStripButton();
            this.tbOp3_PoseSlider = new System.Windows.Forms.ToolStripButton();
            this.tbOp4_MorphSlider = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tbTitle4_Mode = new System.Windows.Forms.ToolStripLabel();
            this.tbRealtime = new System.Windows.Forms.ToolStripButton();
            this.tbPhysics = new System.Windows.Forms.ToolStripButton();
            this.tbMotion = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tbUndo = new System.Windows.Forms.ToolStripButton();
            this.tbRedo = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.tbReset = new System.Windows.Forms.ToolStripButton();
            this.tbResetBone = new System.Windows.Forms.ToolStripButton();
            this.tbResetMorph = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.tbMirrorPose = new System.Windows.Forms.ToolStripButton();
            this.menuStrip1 = new System.Windows.Forms.ExtMenuStrip();
            this.tsOperate = new System.Windows.Forms.ExtToolStrip();
            this.vtCtrl = new PmxEditor.ViewToolCtrl();
            this.pict1 = new SDXLib.SingleBufferedPictureBox();
            this.cmCtrl = new CameraCtrl();
            this.btnCtrlPanel = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.extMenuStrip1 = new System.Windows.Forms.ExtMenuStrip();
            this.tsTransCtrl = new System.Windows.Forms.ExtToolStrip();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lstBone = new System.Windows.Forms.ListBox();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.tvNode = new System.Windows.Forms.TreeView();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.tvBoneTree = new System.Windows.Forms.TreeView();
            this.panel4 = new System.Windows.Forms.Panel();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.tabBoneNode = new System.Windows.Forms.TabControl();
            this.cmenuIK = new System.Windows.Forms.ContextMenuStrip();
            this.label1 = new System.Windows.Forms.Label();
            this.clIK = new System.Windows.Forms.CheckedListBox();
            this.panel5 = new System.Windows.Forms.Panel();
            this.dlRotateX = new DragLabel();
            this.dlRotateY = new DragLabel();
            this.dlRotateZ = new DragLabel();
            this.grpRotate = new System.Windows.Forms.GroupBox();
            this.dlMoveX = new DragLabel();
            this.dlMoveY = new DragLabel();
            this.dlMoveZ = new DragLabel();
            this.grpMove = new System.Windows.Forms.GroupBox();
            this.btnResetBone = new System.Windows.Forms.Button();
            this.btnUnlock = new System.Windows.Forms.Button();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.btnIRotate = new System.Windows.Forms.Button();
            this.txtIRotateX = new System.Windows.Forms.TextBox();
            this.txtIRotateY = new System.Windows.Forms.TextBox();
            this.txtIRotateZ = new System.Windows.Forms.TextBox();
            this.btnIMove = new System.Windows.Forms.Button();
            this.txtIMoveX = new System.Windows.Forms.TextBox();
            this.txtIMoveY = new System.Windows.Forms.TextBox();
            this.txtIMoveZ = new System.Windows.Forms.TextBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.btnIScale = new System.Windows.Forms.Button();
            this.txtIScaleX = new System.Windows.Forms.TextBox();
            this.txtIScaleY = new System.Windows.Forms.TextBox();
            this.txtIScaleZ = new System.Windows.Forms.TextBox();
            this.btnScaleXCopy = new System.Windows.Forms.Button();
            this.chkScaleOffset = new System.Windows.Forms.CheckBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.label45 = new System.Windows.Forms.Label();
            this.lstMorph = new System.Windows.Forms.ListBox();
            this.trkMorphValue = new System.Windows.Forms.TrackBar();
            this.txtMorphValue = new System.Windows.Forms.TextBox();
            this.btnMorphValue_0 = new System.Windows.Forms.Button();
            this.btnMorphValue_05 = new System.Windows.Forms.Button();
            this.btnMorphValue_1 = new System.Windows.Forms.Button();
            this.btnMorphValue_Offset = new System.Windows.Forms.Button();
            this.chkMorphCheck = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnSetMotionMorph = new System.Windows.Forms.Button();
            this.grpMorph = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.menuStrip1.SuspendLayout();
            this.tsOperate.SuspendLayout();
            this.extMenuStrip1.SuspendLayout();
            this.tsTransCtrl.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.grpRotate.SuspendLayout();
            this.grpMove.SuspendLayout();
            this.grpMorph.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel5.SuspendLayout();
            this.tabBoneNode.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.tabPage6.SuspendLayout();
            this.cmenuIK.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pict1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkMorphValue)).BeginInit();
            this.SuspendLayout();
            // MenuItem_SaveNormalize
            this.MenuItem_SaveNormalize.Name = "MenuItem_SaveNormalize";
            this.MenuItem_SaveNormalize.Text = "保存時にモーフを正規化";
            this.MenuItem_SaveNormalize.CheckOnClick = true;
            // toolStripMenuItem10
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            // MenuItem_SaveModel
            this.MenuItem_SaveModel.Name = "MenuItem_SaveModel";
            this.MenuItem_SaveModel.Text = "変形モデルを保存";
            this.MenuItem_SaveModel.Click += new System.EventHandler(this.MenuItem_SaveModel_Click);
            // MenuItem_PushArchive
            this.MenuItem_PushArchive.Name = "MenuItem_PushArchive";
            this.MenuItem_PushArchive.Text = "変形モデルをPMXアーカイブへ追加";
            this.MenuItem_PushArchive.Click += new System.EventHandler(this.MenuItem_PushArchive_Click);
            // MenuItem_SetupCurrentPose
            this.MenuItem_SetupCurrentPose.Name = "MenuItem_SetupCurrentPose";
            this.MenuItem_SetupCurrentPose.Text = "現在のポーズで構える";
            this.MenuItem_SetupCurrentPose.Click += new System.EventHandler(this.MenuItem_SetupCurrentPose_Click);
            // MenuItem_File
            this.MenuItem_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_SaveNormalize,
            this.toolStripMenuItem10,
            this.MenuItem_SaveModel,
            this.MenuItem_PushArchive,
            this.MenuItem_SetupCurrentPose});
            this.MenuItem_File.Name = "MenuItem_File";
            this.MenuItem_File.Text = "ファイル";
            // MenuItem_Undo
            this.MenuItem_Undo.Name = "MenuItem_Undo";
            this.MenuItem_Undo.Text = "元に戻す";
            this.MenuItem_Undo.Enabled = false;
            this.MenuItem_Undo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this.MenuItem_Undo.Click += new System.EventHandler(this.MenuItem_Undo_Click);
            // MenuItem_Redo
            this.MenuItem_Redo.Name = "MenuItem_Redo";
            this.MenuItem_Redo.Text = "やり直し";
            this.MenuItem_Redo.Enabled = false;
            this.MenuItem_Redo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y)));
            this.MenuItem_Redo.Click += new System.EventHandler(this.MenuItem_Redo_Click);
            // toolStripMenuItem2
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            // MenuItem_PoseCopy
            this.MenuItem_PoseCopy.Name = "MenuItem_PoseCopy";
            this.MenuItem_PoseCopy.Text = "ポーズをコピー";
            this.MenuItem_PoseCopy.Click += new System.EventHandler(this.MenuItem_PoseCopy_Click);
            // MenuItem_PosePaste
            this.MenuItem_PosePaste.Name = "MenuItem_PosePaste";
            this.MenuItem_PosePaste.Text = "ポーズを貼り付け";
            this.MenuItem_PosePaste.Click += new System.EventHandler(this.MenuItem_PosePaste_Click);
            // MenuItem_Vpd_Save
            this.MenuItem_Vpd_Save.Name = "MenuItem_Vpd_Save";
            this.MenuItem_Vpd_Save.Text = "保存";
            this.MenuItem_Vpd_Save.Click += new System.EventHandler(this.MenuItem_Vpd_Save_Click);
            // MenuItem_Vpd_Load
            this.MenuItem_Vpd_Load.Name = "MenuItem_Vpd_Load";
            this.MenuItem_Vpd_Load.Text = "読み込み";
            this.MenuItem_Vpd_Load.Click += new System.EventHandler(this.MenuItem_Vpd_Load_Click);
            // toolStripMenuItem15
            this.toolStripMenuItem15.Name = "toolStripMenuItem15";
            // MenuItem_Vpd_ExtSave
            this.MenuItem_Vpd_ExtSave.Name = "MenuItem_Vpd_ExtSave";
            this.MenuItem_Vpd_ExtSave.Text = "拡張形式で保存";
            this.MenuItem_Vpd_ExtSave.CheckOnClick = true;
            // MenuItem_Vpd
            this.MenuItem_Vpd.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Vpd_Save,
            this.MenuItem_Vpd_Load,
            this.toolStripMenuItem15,
            this.MenuItem_Vpd_ExtSave});
            this.MenuItem_Vpd.Name = "MenuItem_Vpd";
            this.MenuItem_Vpd.Text = "ポーズデータ(VPD)";
            // toolStripMenuItem1
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            // MenuItem_AddBoneMorph
            this.MenuItem_AddBoneMorph.Name = "MenuItem_AddBoneMorph";
            this.MenuItem_AddBoneMorph.Text = "ボーンモーフを追加";
            this.MenuItem_AddBoneMorph.Click += new System.EventHandler(this.MenuItem_AddBoneMorph_Click);
            // MenuItem_BoneMorphToNormal
            this.MenuItem_BoneMorphToNormal.Name = "MenuItem_BoneMorphToNormal";
            this.MenuItem_BoneMorphToNormal.Text = "ボーンモーフを通常変形へ変換";
            this.MenuItem_BoneMorphToNormal.Click += new System.EventHandler(this.MenuItem_BoneMorphToNormal_Click);
            // toolStripMenuItem14
            this.toolStripMenuItem14.Name = "toolStripMenuItem14";
            // MenuItem_Object_CopyPos
            this.MenuItem_Object_CopyPos.Name = "MenuItem_Object_CopyPos";
            this.MenuItem_Object_CopyPos.Text = "座標をコピー";
            this.MenuItem_Object_CopyPos.Click += new System.EventHandler(this.MenuItem_Object_CopyPos_Click);
            // MenuItem_Object_SetPos
            this.MenuItem_Object_SetPos.Name = "MenuItem_Object_SetPos";
            this.MenuItem_Object_SetPos.Text = "座標を貼り付け";
            this.MenuItem_Object_SetPos.Click += new System.EventHandler(this.MenuItem_Object_SetPos_Click);
            // MenuItem_Object_SetPosFromClip
            this.MenuItem_Object_SetPosFromClip.Name = "MenuItem_Object_SetPosFromClip";
            this.MenuItem_Object_SetPosFromClip.Text = "クリップボードから設定";
            this.MenuItem_Object_SetPosFromClip.Click += new System.EventHandler(this.MenuItem_Object_SetPosFromClip_Click);
            // MenuItem_SelectObject
            this.MenuItem_SelectObject.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Object_CopyPos,
            this.MenuItem_Object_SetPos,
            this.MenuItem_Object_SetPosFromClip});
            this.MenuItem_SelectObject.Name = "MenuItem_SelectObject";
            this.MenuItem_SelectObject.Text = "選択対象";
            // toolStripMenuItem3
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            // MenuItem_Bone_Selecting
            this.MenuItem_Bone_Selecting.Name = "MenuItem_Bone_Selecting";
            this.MenuItem_Bone_Selecting.Text = "ボーン以外を選択しない";
            this.MenuItem_Bone_Selecting.Click += new System.EventHandler(this.MenuItem_Bone_Selecting_Click);
            // MenuItem_UpdateSelect
            this.MenuItem_UpdateSelect.Name = "MenuItem_UpdateSelect";
            this.MenuItem_UpdateSelect.Text = "選択状態を更新";
            this.MenuItem_UpdateSelect.Click += new System.EventHandler(this.MenuItem_UpdateSelect_Click);
            // MenuItem_Edit
            this.MenuItem_Edit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Undo,
            this.MenuItem_Redo,
            this.toolStripMenuItem2,
            this.MenuItem_PoseCopy,
            this.MenuItem_PosePaste,
            this.MenuItem_Vpd,
            this.toolStripMenuItem1,
            this.MenuItem_AddBoneMorph,
            this.MenuItem_BoneMorphToNormal,
            this.toolStripMenuItem14,
            this.MenuItem_SelectObject,
            this.toolStripMenuItem3,
            this.MenuItem_Bone_Selecting,
            this.MenuItem_UpdateSelect});
            this.MenuItem_Edit.Name = "MenuItem_Edit";
            this.MenuItem_Edit.Text = "編集";
            // MenuItem_Config
            this.MenuItem_Config.Name = "MenuItem_Config";
            this.MenuItem_Config.Text = "表示設定";
            this.MenuItem_Config.Click += new System.EventHandler(this.MenuItem_Config_Click);
            // toolStripMenuItem4
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            // MenuItem_CameraRotateOrg_Init
            this.MenuItem_CameraRotateOrg_Init.Name = "MenuItem_CameraRotateOrg_Init";
            this.MenuItem_CameraRotateOrg_Init.Text = "初期化";
            this.MenuItem_CameraRotateOrg_Init.Click += new System.EventHandler(this.MenuItem_CameraRotateOrg_Init_Click);
            // MenuItem_CameraRotate_Sep1
            this.MenuItem_CameraRotate_Sep1.Name = "MenuItem_CameraRotate_Sep1";
            // MenuItem_CameraRotateOrg_Vertex
            this.MenuItem_CameraRotateOrg_Vertex.Name = "MenuItem_CameraRotateOrg_Vertex";
            this.MenuItem_CameraRotateOrg_Vertex.Text = "選択頂点";
            this.MenuItem_CameraRotateOrg_Vertex.Click += new System.EventHandler(this.MenuItem_CameraRotateOrg_Vertex_Click);
            // MenuItem_CameraRotateOrg_Bone
            this.MenuItem_CameraRotateOrg_Bone.Name = "MenuItem_CameraRotateOrg_Bone";
            this.MenuItem_CameraRotateOrg_Bone.Text = "選択ボーン";
            this.MenuItem_CameraRotateOrg_Bone.Click += new System.EventHandler(this.MenuItem_CameraRotateOrg_Bone_Click);
            // MenuItem_CameraRotateOrg_Face
            this.MenuItem_CameraRotateOrg_Face.Name = "MenuItem_CameraRotateOrg_Face";
            this.MenuItem_CameraRotateOrg_Face.Text = "選択面";
            this.MenuItem_CameraRotateOrg_Face.Click += new System.EventHandler(this.MenuItem_CameraRotateOrg_Face_Click);
            // MenuItem_CameraRotate_Sep2
            this.MenuItem_CameraRotate_Sep2.Name = "MenuItem_CameraRotate_Sep2";
            // MenuItem_CameraRotateOrg_VCopy
            this.MenuItem_CameraRotateOrg_VCopy.Name = "MenuItem_CameraRotateOrg_VCopy";
            this.MenuItem_CameraRotateOrg_VCopy.Text = "コピー座標";
            this.MenuItem_CameraRotateOrg_VCopy.Click += new System.EventHandler(this.MenuItem_CameraRotateOrg_VCopy_Click);
            // MenuItem_CameraRotateOrg
            this.MenuItem_CameraRotateOrg.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_CameraRotateOrg_Init,
            this.MenuItem_CameraRotate_Sep1,
            this.MenuItem_CameraRotateOrg_Vertex,
            this.MenuItem_CameraRotateOrg_Bone,
            this.MenuItem_CameraRotateOrg_Face,
            this.MenuItem_CameraRotate_Sep2,
            this.MenuItem_CameraRotateOrg_VCopy});
            this.MenuItem_CameraRotateOrg.Name = "MenuItem_CameraRotateOrg";
            this.MenuItem_CameraRotateOrg.Text = "カメラ回転中心";
            // toolStripMenuItem6
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            // MenuItem_VertexShow
            this.MenuItem_VertexShow.Name = "MenuItem_VertexShow";
            this.MenuItem_VertexShow.Text = "頂点表示";
            this.MenuItem_VertexShow.Click += new System.EventHandler(this.MenuItem_VertexShow_Click);
            // MenuItem_ShowAnchor
            this.MenuItem_ShowAnchor.Name = "MenuItem_ShowAnchor";
            this.MenuItem_ShowAnchor.Text = "アンカー表示";
            this.MenuItem_ShowAnchor.Click += new System.EventHandler(this.MenuItem_ShowAnchor_Click);
            // MenuItem_EnableSDEFScale
            this.MenuItem_EnableSDEFScale.Name = "MenuItem_EnableSDEFScale";
            this.MenuItem_EnableSDEFScale.Text = "SDEFスケール";
            this.MenuItem_EnableSDEFScale.Click += new System.EventHandler(this.MenuItem_EnableSDEFScale_Click);
            // MenuItem_EnableHandleCenter
            this.MenuItem_EnableHandleCenter.Name = "MenuItem_EnableHandleCenter";
            this.MenuItem_EnableHandleCenter.Text = "ハンドルを中心に表示";
            this.MenuItem_EnableHandleCenter.Click += new System.EventHandler(this.MenuItem_EnableHandleCenter_Click);
            // MenuItem_NgLocalAxis
            this.MenuItem_NgLocalAxis.Name = "MenuItem_NgLocalAxis";
            this.MenuItem_NgLocalAxis.Text = "ローカル軸を使わない";
            this.MenuItem_NgLocalAxis.CheckOnClick = true;
            this.MenuItem_NgLocalAxis.CheckedChanged += new System.EventHandler(this.MenuItem_NgLocalAxis_CheckedChanged);
            // toolStripMenuItem7
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            // MenuItem_Send
            this.MenuItem_Send.Name = "MenuItem_Send";
            this.MenuItem_Send.Text = "ボーン/モーフ転送";
            // MenuItem_SendSelectBone
            this.MenuItem_SendSelectBone.Name = "MenuItem_SendSelectBone";
            this.MenuItem_SendSelectBone.Text = "選択ボーンを転送";
            this.MenuItem_SendSelectBone.CheckOnClick = true;
            // MenuItem_SendSelectMorph
            this.MenuItem_SendSelectMorph.Name = "MenuItem_SendSelectMorph";
            this.MenuItem_SendSelectMorph.Text = "選択モーフを転送";
            this.MenuItem_SendSelectMorph.CheckOnClick = true;
            // MenuItem_Slider
            this.MenuItem_Slider.Name = "MenuItem_Slider";
            this.MenuItem_Slider.Text = "ポーズスライダ";
            // MenuItem_MorphSlider
            this.MenuItem_MorphSlider.Name = "MenuItem_MorphSlider";
            this.MenuItem_MorphSlider.Text = "モーフスライダ";
            // toolStripMenuItem8
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            // MenuItem_FollowChild
            this.MenuItem_FollowChild.Name = "MenuItem_FollowChild";
            this.MenuItem_FollowChild.Text = "子ウィンドウを追従";
            this.MenuItem_FollowChild.Click += new System.EventHandler(this.MenuItem_FollowChild_Click);
            // MenuItem_LimitChild
            this.MenuItem_LimitChild.Name = "MenuItem_LimitChild";
            this.MenuItem_LimitChild.Text = "子ウィンドウを画面内に制限";
            this.MenuItem_LimitChild.Click += new System.EventHandler(this.MenuItem_LimitChild_Click);
            // MenuItem_ChildCtrl
            this.MenuItem_ChildCtrl.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_FollowChild,
            this.MenuItem_LimitChild});
            this.MenuItem_ChildCtrl.Name = "MenuItem_ChildCtrl";
            this.MenuItem_ChildCtrl.Text = "子ウィンドウ";
            // toolStripMenuItem9
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            // MenuItem_TopMost
            this.MenuItem_TopMost.Name = "MenuItem_TopMost";
            this.MenuItem_TopMost.Text = "常に手前に表示";
            this.MenuItem_TopMost.CheckOnClick = true;
            this.MenuItem_TopMost.CheckedChanged += new System.EventHandler(this.MenuItem_TopMost_CheckedChanged);
            // MenuItem_OptionVisible
            this.MenuItem_OptionVisible.Name = "MenuItem_OptionVisible";
            this.MenuItem_OptionVisible.Text = "操作バー表示";
            this.MenuItem_OptionVisible.Checked = true;
            this.MenuItem_OptionVisible.Click += new System.EventHandler(this.MenuItem_OptionVisible_Click);
            // MenuItem_View
            this.MenuItem_View.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Config,
            this.toolStripMenuItem4,
            this.MenuItem_CameraRotateOrg,
            this.toolStripMenuItem6,
            this.MenuItem_VertexShow,
            this.MenuItem_ShowAnchor,
            this.MenuItem_EnableSDEFScale,
            this.MenuItem_EnableHandleCenter,
            this.MenuItem_NgLocalAxis,
            this.toolStripMenuItem7,
            this.MenuItem_Send,
            this.MenuItem_SendSelectBone,
            this.MenuItem_SendSelectMorph,
            this.MenuItem_Slider,
            this.MenuItem_MorphSlider,
            this.toolStripMenuItem8,
            this.MenuItem_ChildCtrl,
            this.toolStripMenuItem9,
            this.MenuItem_TopMost,
            this.MenuItem_OptionVisible});
            this.MenuItem_View.Name = "MenuItem_View";
            this.MenuItem_View.Text = "表示";
            // MenuItem_RealtimeMode
            this.MenuItem_RealtimeMode.Name = "MenuItem_RealtimeMode";
            this.MenuItem_RealtimeMode.Text = "リアルタイム更新";
            this.MenuItem_RealtimeMode.Click += new System.EventHandler(this.MenuItem_RealtimeMode_Click);
            // toolStripMenuItem16
            this.toolStripMenuItem16.Name = "toolStripMenuItem16";
            // MenuItem_FPS_30
            this.MenuItem_FPS_30.Name = "MenuItem_FPS_30";
            this.MenuItem_FPS_30.Text = "30";
            this.MenuItem_FPS_30.Checked = true;
            this.MenuItem_FPS_30.Click += new System.EventHandler(this.MenuItem_FPS_30_Click);
            // MenuItem_FPS_60
            this.MenuItem_FPS_60.Name = "MenuItem_FPS_60";
            this.MenuItem_FPS_60.Text = "60";
            this.MenuItem_FPS_60.Click += new System.EventHandler(this.MenuItem_FPS_60_Click);
            // toolStripMenuItem17
            this.toolStripMenuItem17.Name = "toolStripMenuItem17";
            // MenuItem_FPS_TPS
            this.MenuItem_FPS_TPS.Name = "MenuItem_FPS_TPS";
            this.MenuItem_FPS_TPS.Text = "TPF";
            this.MenuItem_FPS_TPS.Click += new System.EventHandler(this.MenuItem_FPS_TPS_Click);
            // toolStripMenuItem18
            this.toolStripMenuItem18.Name = "toolStripMenuItem18";
            // MenuItem_FPS_Visible
            this.MenuItem_FPS_Visible.Name = "MenuItem_FPS_Visible";
            this.MenuItem_FPS_Visible.Text = "FPS表示";
            this.MenuItem_FPS_Visible.Click += new System.EventHandler(this.MenuItem_FPS_Visible_Click);
            // MenuItem_FPS
            this.MenuItem_FPS.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_FPS_30,
            this.MenuItem_FPS_60,
            this.toolStripMenuItem17,
            this.MenuItem_FPS_TPS,
            this.toolStripMenuItem18,
            this.MenuItem_FPS_Visible});
            this.MenuItem_FPS.Name = "MenuItem_FPS";
            this.MenuItem_FPS.Text = "FPS";
            // toolStripMenuItem19
            this.toolStripMenuItem19.Name = "toolStripMenuItem19";
            // MenuItem_Physics
            this.MenuItem_Physics.Name = "MenuItem_Physics";
            this.MenuItem_Physics.Text = "物理演算";
            this.MenuItem_Physics.Click += new System.EventHandler(this.MenuItem_Physics_Click);
            // MenuItem_AutoPhysics
            this.MenuItem_AutoPhysics.Name = "MenuItem_AutoPhysics";
            this.MenuItem_AutoPhysics.Text = "物理演算を自動で有効にする";
            this.MenuItem_AutoPhysics.CheckOnClick = true;
            // MenuItem_PhysicsSetting
            this.MenuItem_PhysicsSetting.Name = "MenuItem_PhysicsSetting";
            this.MenuItem_PhysicsSetting.Text = "物理演算設定";
            this.MenuItem_PhysicsSetting.Click += new System.EventHandler(this.MenuItem_PhysicsSetting_Click);
            // MenuItem_PhysicsIKSlip
            this.MenuItem_PhysicsIKSlip.Name = "MenuItem_PhysicsIKSlip";
            this.MenuItem_PhysicsIKSlip.Text = "物理ボーンのIKを無視";
            this.MenuItem_PhysicsIKSlip.CheckOnClick = true;
            this.MenuItem_PhysicsIKSlip.CheckedChanged += new System.EventHandler(this.MenuItem_PhysicsIKSlip_CheckedChanged);
            // MenuItem_NonResetIKLink
            this.MenuItem_NonResetIKLink.Name = "MenuItem_NonResetIKLink";
            this.MenuItem_NonResetIKLink.Text = "IKリンクをリセットしない";
            this.MenuItem_NonResetIKLink.CheckOnClick = true;
            this.MenuItem_NonResetIKLink.CheckedChanged += new System.EventHandler(this.MenuItem_NonResetIKLink_CheckedChanged);
            // toolStripMenuItem20
            this.toolStripMenuItem20.Name = "toolStripMenuItem20";
            // MenuItem_MotionPlay
            this.MenuItem_MotionPlay.Name = "MenuItem_MotionPlay";
            this.MenuItem_MotionPlay.Text = "モーション再生";
            this.MenuItem_MotionPlay.Click += new System.EventHandler(this.MenuItem_MotionPlay_Click);
            // MenuItem_VmdList
            this.MenuItem_VmdList.Name = "MenuItem_VmdList";
            this.MenuItem_VmdList.Text = "VMDリスト";
            this.MenuItem_VmdList.Click += new System.EventHandler(this.MenuItem_VmdList_Click);
            // MenuItem_MotionIKEnable
            this.MenuItem_MotionIKEnable.Name = "MenuItem_MotionIKEnable";
            this.MenuItem_MotionIKEnable.Text = "モーションのIK有効";
            this.MenuItem_MotionIKEnable.CheckOnClick = true;
            this.MenuItem_MotionIKEnable.Checked = true;
            this.MenuItem_MotionIKEnable.CheckedChanged += new System.EventHandler(this.MenuItem_MotionIKEnable_CheckedChanged);
            // MenuItem_ExcludeMotion
            this.MenuItem_ExcludeMotion.Name = "MenuItem_ExcludeMotion";
            this.MenuItem_ExcludeMotion.Text = "変形ボーンをモーションから除外";
            this.MenuItem_ExcludeMotion.Click += new System.EventHandler(this.MenuItem_ExcludeMotion_Click);
            // toolStripMenuItem21
            this.toolStripMenuItem21.Name = "toolStripMenuItem21";
            // MenuItem_StepFrame
            this.MenuItem_StepFrame.Name = "MenuItem_StepFrame";
            this.MenuItem_StepFrame.Text = "次のフレーム";
            this.MenuItem_StepFrame.Click += new System.EventHandler(this.MenuItem_StepFrame_Click);
            // MenuItem_PrevFrame
            this.MenuItem_PrevFrame.Name = "MenuItem_PrevFrame";
            this.MenuItem_PrevFrame.Text = "前のフレーム";
            this.MenuItem_PrevFrame.Click += new System.EventHandler(this.MenuItem_PrevFrame_Click);
            // MenuItem_MotionFrameInit
            this.MenuItem_MotionFrameInit.Name = "MenuItem_MotionFrameInit";
            this.MenuItem_MotionFrameInit.Text = "フレームを初期化";
            this.MenuItem_MotionFrameInit.Click += new System.EventHandler(this.MenuItem_MotionFrameInit_Click);
            // MenuItem_Mode
            this.MenuItem_Mode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_RealtimeMode,
            this.toolStripMenuItem16,
            this.MenuItem_FPS,
            this.toolStripMenuItem19,
            this.MenuItem_Physics,
            this.MenuItem_AutoPhysics,
            this.MenuItem_PhysicsSetting,
            this.MenuItem_PhysicsIKSlip,
            this.MenuItem_NonResetIKLink,
            this.toolStripMenuItem20,
            this.MenuItem_MotionPlay,
            this.MenuItem_VmdList,
            this.MenuItem_MotionIKEnable,
            this.MenuItem_ExcludeMotion,
            this.toolStripMenuItem21,
            this.MenuItem_StepFrame,
            this.MenuItem_PrevFrame,
            this.MenuItem_MotionFrameInit});
            this.MenuItem_Mode.Name = "MenuItem_Mode";
            this.MenuItem_Mode.Text = "動作";
            // MenuItem_Update
            this.MenuItem_Update.Name = "MenuItem_Update";
            this.MenuItem_Update.Text = "更新";
            this.MenuItem_Update.Click += new System.EventHandler(this.MenuItem_Update_Click);
            // toolStripMenuItem5
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            // toolStripMenuItem11
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            // toolStripMenuItem12
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            // toolStripMenuItem13
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            // toolStripMenuItem22
            this.toolStripMenuItem22.Name = "toolStripMenuItem22";
            // toolStripMenuItem23
            this.toolStripMenuItem23.Name = "toolStripMenuItem23";
            // toolStripMenuItem24
            this.toolStripMenuItem24.Name = "toolStripMenuItem24";
            // toolStripMenuItem25
            this.toolStripMenuItem25.Name = "toolStripMenuItem25";
            // toolStripMenuItem26
            this.toolStripMenuItem26.Name = "toolStripMenuItem26";
            // toolStripMenuItem27
            this.toolStripMenuItem27.Name = "toolStripMenuItem27";
            // MenuItem_InitializePose
            this.MenuItem_InitializePose.Name = "MenuItem_InitializePose";
            this.MenuItem_InitializePose.Text = "ポーズ初期化";
            this.MenuItem_InitializePose.Click += new System.EventHandler(this.MenuItem_InitializePose_Click);
            // MenuItem_InitializeMorph
            this.MenuItem_InitializeMorph.Name = "MenuItem_InitializeMorph";
            this.MenuItem_InitializeMorph.Text = "モーフ初期化";
            this.MenuItem_InitializeMorph.Click += new System.EventHandler(this.MenuItem_InitializeMorph_Click);
            // toolStripSeparator4
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            // MenuItem_Initialize
            this.MenuItem_Initialize.Name = "MenuItem_Initialize";
            this.MenuItem_Initialize.Text = "全て初期化";
            this.MenuItem_Initialize.Click += new System.EventHandler(this.MenuItem_Initialize_Click);
            // MenuItem_Init
            this.MenuItem_Init.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_InitializePose,
            this.MenuItem_InitializeMorph,
            this.toolStripSeparator4,
            this.MenuItem_Initialize});
            this.MenuItem_Init.Name = "MenuItem_Init";
            this.MenuItem_Init.Text = "初期化";
            // MenuItem_Node_Update
            this.MenuItem_Node_Update.Name = "MenuItem_Node_Update";
            this.MenuItem_Node_Update.Text = "更新";
            this.MenuItem_Node_Update.Click += new System.EventHandler(this.MenuItem_Node_Update_Click);
            // MenuItem_AutoUpdate
            this.MenuItem_AutoUpdate.Name = "MenuItem_AutoUpdate";
            this.MenuItem_AutoUpdate.Text = "自動更新";
            this.MenuItem_AutoUpdate.CheckOnClick = true;
            this.MenuItem_AutoUpdate.Checked = true;
            // toolStripSeparator6
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            // MenuItem_Unreg
            this.MenuItem_Unreg.Name = "MenuItem_Unreg";
            this.MenuItem_Unreg.Text = "未登録を表示";
            this.MenuItem_Unreg.Click += new System.EventHandler(this.MenuItem_Unreg_Click);
            // toolStripSeparator11
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            // MenuItem_Expand
            this.MenuItem_Expand.Name = "MenuItem_Expand";
            this.MenuItem_Expand.Text = "全て展開";
            this.MenuItem_Expand.Click += new System.EventHandler(this.MenuItem_Expand_Click);
            // MenuItem_NodeBone
            this.MenuItem_NodeBone.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Node_Update,
            this.MenuItem_AutoUpdate,
            this.toolStripSeparator6,
            this.MenuItem_Unreg,
            this.toolStripSeparator11,
            this.MenuItem_Expand});
            this.MenuItem_NodeBone.Name = "MenuItem_NodeBone";
            this.MenuItem_NodeBone.Text = "ノード";
            // CMenuItem_IKOn
            this.CMenuItem_IKOn.Name = "CMenuItem_IKOn";
            this.CMenuItem_IKOn.Text = "IK ON";
            this.CMenuItem_IKOn.Click += new System.EventHandler(this.CMenuItem_IKOn_Click);
            // CMenuItem_IKOff
            this.CMenuItem_IKOff.Name = "CMenuItem_IKOff";
            this.CMenuItem_IKOff.Text = "IK OFF";
            this.CMenuItem_IKOff.Click += new System.EventHandler(this.CMenuItem_IKOff_Click);
            // tbTitle1_Select
            this.tbTitle1_Select.Name = "tbTitle1_Select";
            this.tbTitle1_Select.Text = "選択";
            // tbObj1_Vertex
            this.tbObj1_Vertex.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbObj1_Vertex.Name = "tbObj1_Vertex";
            this.tbObj1_Vertex.Text = "頂";
            this.tbObj1_Vertex.ToolTipText = "頂点";
            this.tbObj1_Vertex.CheckOnClick = true;
            // tbObj2_Face
            this.tbObj2_Face.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbObj2_Face.Name = "tbObj2_Face";
            this.tbObj2_Face.Text = "面";
            this.tbObj2_Face.ToolTipText = "面";
            this.tbObj2_Face.CheckOnClick = true;
            // tbObj3_Bone
            this.tbObj3_Bone.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbObj3_Bone.Name = "tbObj3_Bone";
            this.tbObj3_Bone.Text = "ボ";
            this.tbObj3_Bone.ToolTipText = "ボーン";
            this.tbObj3_Bone.CheckOnClick = true;
            // tbObj4_Body
            this.tbObj4_Body.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbObj4_Body.Name = "tbObj4_Body";
            this.tbObj4_Body.Text = "剛";
            this.tbObj4_Body.ToolTipText = "剛体";
            this.tbObj4_Body.CheckOnClick = true;
            // tbObj5_Joint
            this.tbObj5_Joint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbObj5_Joint.Name = "tbObj5_Joint";
            this.tbObj5_Joint.Text = "J";
            this.tbObj5_Joint.ToolTipText = "Joint";
            this.tbObj5_Joint.CheckOnClick = true;
            // toolStripSeparator1
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // tbTitle2_Region
            this.tbTitle2_Region.Name = "tbTitle2_Region";
            this.tbTitle2_Region.Text = "範囲";
            // tbRegion1_Point
            this.tbRegion1_Point.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbRegion1_Point.Name = "tbRegion1_Point";
            this.tbRegion1_Point.Text = "点";
            this.tbRegion1_Point.ToolTipText = "点";
            // tbRegion2_Box
            this.tbRegion2_Box.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbRegion2_Box.Name = "tbRegion2_Box";
            this.tbRegion2_Box.Text = "矩";
            this.tbRegion2_Box.ToolTipText = "矩形";
            // tbRegion3_Free
            this.tbRegion3_Free.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbRegion3_Free.Name = "tbRegion3_Free";
            this.tbRegion3_Free.Text = "自";
            this.tbRegion3_Free.ToolTipText = "自由";
            // tbRegion4_Arc
            this.tbRegion4_Arc.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbRegion4_Arc.Name = "tbRegion4_Arc";
            this.tbRegion4_Arc.Text = "円";
            this.tbRegion4_Arc.ToolTipText = "円";
            // tbRegion5_Face
            this.tbRegion5_Face.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbRegion5_Face.Name = "tbRegion5_Face";
            this.tbRegion5_Face.Text = "面";
            this.tbRegion5_Face.ToolTipText = "面";
            // tbRegion6_Phi
            this.tbRegion6_Phi.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbRegion6_Phi.Name = "tbRegion6_Phi";
            this.tbRegion6_Phi.Text = "Φ";
            this.tbRegion6_Phi.ToolTipText = "Φ";
            // toolStripSeparator2
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // tbTitle3_Operate
            this.tbTitle3_Operate.Name = "tbTitle3_Operate";
            this.tbTitle3_Operate.Text = "操作";
            // tbOpC1_Handle
            this.tbOpC1_Handle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbOpC1_Handle.Name = "tbOpC1_Handle";
            this.tbOpC1_Handle.Text = "ハ";
            this.tbOpC1_Handle.ToolTipText = "ハンドル";
            this.tbOpC1_Handle.CheckOnClick = true;
            // tbOp2_Send
            this.tbOp2_Send.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbOp2_Send.Name = "tbOp2_Send";
            this.tbOp2_Send.Text = "転";
            this.tbOp2_Send.ToolTipText = "ボーン/モーフ転送";
            // tbOp3_PoseSlider
            this.tbOp3_PoseSlider.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbOp3_PoseSlider.Name = "tbOp3_PoseSlider";
            this.tbOp3_PoseSlider.Text = "ポ";
            this.tbOp3_PoseSlider.ToolTipText = "ポーズスライダ";
            // tbOp4_MorphSlider
            this.tbOp4_MorphSlider.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbOp4_MorphSlider.Name = "tbOp4_MorphSlider";
            this.tbOp4_MorphSlider.Text = "モ";
            this.tbOp4_MorphSlider.ToolTipText = "モーフスライダ";
            // toolStripSeparator5
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            // tbTitle4_Mode
            this.tbTitle4_Mode.Name = "tbTitle4_Mode";
            this.tbTitle4_Mode.Text = "動作";
            // tbRealtime
            this.tbRealtime.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbRealtime.Name = "tbRealtime";
            this.tbRealtime.Text = "R";
            this.tbRealtime.ToolTipText = "リアルタイム更新";
            this.tbRealtime.Click += new System.EventHandler(this.MenuItem_RealtimeMode_Click);
            // tbPhysics
            this.tbPhysics.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbPhysics.Name = "tbPhysics";
            this.tbPhysics.Text = "物";
            this.tbPhysics.ToolTipText = "物理演算";
            this.tbPhysics.Click += new System.EventHandler(this.MenuItem_Physics_Click);
            // tbMotion
            this.tbMotion.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbMotion.Name = "tbMotion";
            this.tbMotion.Text = "M";
            this.tbMotion.ToolTipText = "モーション再生";
            this.tbMotion.Click += new System.EventHandler(this.MenuItem_MotionPlay_Click);
            // toolStripSeparator3
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // tbUndo
            this.tbUndo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbUndo.Name = "tbUndo";
            this.tbUndo.Text = "戻";
            this.tbUndo.ToolTipText = "元に戻す";
            this.tbUndo.Enabled = false;
            this.tbUndo.Click += new System.EventHandler(this.MenuItem_Undo_Click);
            // tbRedo
            this.tbRedo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbRedo.Name = "tbRedo";
            this.tbRedo.Text = "進";
            this.tbRedo.ToolTipText = "やり直し";
            this.tbRedo.Enabled = false;
            this.tbRedo.Click += new System.EventHandler(this.MenuItem_Redo_Click);
            // toolStripSeparator8
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            // tbReset
            this.tbReset.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbReset.Name = "tbReset";
            this.tbReset.Text = "初";
            this.tbReset.ToolTipText = "全て初期化";
            this.tbReset.Click += new System.EventHandler(this.MenuItem_Initialize_Click);
            // tbResetBone
            this.tbResetBone.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbResetBone.Name = "tbResetBone";
            this.tbResetBone.Text = "ボ";
            this.tbResetBone.ToolTipText = "ポーズ初期化";
            this.tbResetBone.Click += new System.EventHandler(this.MenuItem_InitializePose_Click);
            // tbResetMorph
            this.tbResetMorph.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbResetMorph.Name = "tbResetMorph";
            this.tbResetMorph.Text = "モ";
            this.tbResetMorph.ToolTipText = "モーフ初期化";
            this.tbResetMorph.Click += new System.EventHandler(this.MenuItem_InitializeMorph_Click);
            // toolStripSeparator9
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            // tbMirrorPose
            this.tbMirrorPose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbMirrorPose.Name = "tbMirrorPose";
            this.tbMirrorPose.Text = "鏡";
            this.tbMirrorPose.ToolTipText = "ポーズを左右反転";
            this.tbMirrorPose.Click += new System.EventHandler(this.Event_Mirror);
            // menuStrip1
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.MenuItem_File, this.MenuItem_Edit, this.MenuItem_View, this.MenuItem_Mode, this.MenuItem_Update });
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(784, 24);
            // tsOperate
            this.tsOperate.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.tbTitle1_Select, this.tbObj1_Vertex, this.tbObj2_Face, this.tbObj3_Bone, this.tbObj4_Body, this.tbObj5_Joint, this.toolStripSeparator1, this.tbTitle2_Region, this.tbRegion1_Point, this.tbRegion2_Box, this.tbRegion3_Free, this.tbRegion4_Arc, this.tbRegion5_Face, this.tbRegion6_Phi, this.toolStripSeparator2, this.tbTitle3_Operate, this.tbOpC1_Handle, this.tbOp2_Send, this.tbOp3_PoseSlider, this.tbOp4_MorphSlider, this.toolStripSeparator5, this.tbTitle4_Mode, this.tbRealtime, this.tbPhysics, this.tbMotion, this.toolStripSeparator3 });
            this.tsOperate.Location = new System.Drawing.Point(0, 24);
            this.tsOperate.Name = "tsOperate";
            this.tsOperate.Size = new System.Drawing.Size(784, 25);
            // vtCtrl
            this.vtCtrl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.vtCtrl.Location = new System.Drawing.Point(0, 615);
            this.vtCtrl.Name = "vtCtrl";
            this.vtCtrl.Size = new System.Drawing.Size(784, 25);
            // pict1
            this.pict1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pict1.Location = new System.Drawing.Point(0, 0);
            this.pict1.Name = "pict1";
            this.pict1.Size = new System.Drawing.Size(520, 566);
            this.pict1.TabStop = false;
            this.pict1.Click += new System.EventHandler(this.pict1_Click);
            // cmCtrl
            this.cmCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmCtrl.Location = new System.Drawing.Point(400, 0);
            this.cmCtrl.Name = "cmCtrl";
            this.cmCtrl.Size = new System.Drawing.Size(96, 24);
            // btnCtrlPanel
            this.btnCtrlPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCtrlPanel.Location = new System.Drawing.Point(496, 542);
            this.btnCtrlPanel.Name = "btnCtrlPanel";
            this.btnCtrlPanel.Size = new System.Drawing.Size(24, 24);
            this.btnCtrlPanel.Text = "<<";
            this.btnCtrlPanel.UseVisualStyleBackColor = true;
            this.btnCtrlPanel.Click += new System.EventHandler(this.btnCtrlPanel_Click);
            // splitContainer1
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 49);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.btnCtrlPanel);
            this.splitContainer1.Panel1.Controls.Add(this.cmCtrl);
            this.splitContainer1.Panel1.Controls.Add(this.pict1);
            this.splitContainer1.Panel2.Controls.Add(this.panel2);
            this.splitContainer1.Size = new System.Drawing.Size(784, 566);
            this.splitContainer1.SplitterDistance = 520;
            // extMenuStrip1
            this.extMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.MenuItem_Init, this.MenuItem_NodeBone });
            this.extMenuStrip1.Location = new System.Drawing.Point(0, 0);
            this.extMenuStrip1.Name = "extMenuStrip1";
            this.extMenuStrip1.Size = new System.Drawing.Size(260, 24);
            // tsTransCtrl
            this.tsTransCtrl.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.tbUndo, this.tbRedo, this.toolStripSeparator8, this.tbReset, this.tbResetBone, this.tbResetMorph, this.toolStripSeparator9, this.tbMirrorPose });
            this.tsTransCtrl.Location = new System.Drawing.Point(0, 24);
            this.tsTransCtrl.Name = "tsTransCtrl";
            this.tsTransCtrl.Size = new System.Drawing.Size(260, 25);
            // splitContainer2
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 49);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer2.Panel1.Controls.Add(this.tabBoneNode);
            this.splitContainer2.Panel1.Controls.Add(this.panel5);
            this.splitContainer2.Panel2.Controls.Add(this.panel1);
            this.splitContainer2.Size = new System.Drawing.Size(260, 517);
            this.splitContainer2.SplitterDistance = 200;
            // panel2
            this.panel2.Controls.Add(this.splitContainer2);
            this.panel2.Controls.Add(this.tsTransCtrl);
            this.panel2.Controls.Add(this.extMenuStrip1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(260, 566);
            // lstBone
            this.lstBone.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstBone.IntegralHeight = false;
            this.lstBone.Name = "lstBone";
            this.lstBone.Size = new System.Drawing.Size(252, 138);
            this.lstBone.SelectedIndexChanged += new System.EventHandler(this.lstBone_SelectedIndexChanged);
            // tabPage6
            this.tabPage6.Controls.Add(this.lstBone);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Text = "ボーン";
            this.tabPage6.UseVisualStyleBackColor = true;
            // tvNode
            this.tvNode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvNode.HideSelection = false;
            this.tvNode.Name = "tvNode";
            this.tvNode.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvNode_AfterSelect);
            this.tvNode.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvNode_NodeMouseClick);
            // panel3
            this.panel3.Controls.Add(this.tvNode);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Name = "panel3";
            // tabPage4
            this.tabPage4.Controls.Add(this.panel3);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Text = "表示枠";
            this.tabPage4.UseVisualStyleBackColor = true;
            // tvBoneTree
            this.tvBoneTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvBoneTree.HideSelection = false;
            this.tvBoneTree.Name = "tvBoneTree";
            this.tvBoneTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvBoneTree_AfterSelect);
            this.tvBoneTree.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvBoneTree_NodeMouseClick);
            // panel4
            this.panel4.Controls.Add(this.tvBoneTree);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Name = "panel4";
            // tabPage5
            this.tabPage5.Controls.Add(this.panel4);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Text = "ツリー";
            this.tabPage5.UseVisualStyleBackColor = true;
            // tabBoneNode
            this.tabBoneNode.Controls.Add(this.tabPage6);
            this.tabBoneNode.Controls.Add(this.tabPage4);
            this.tabBoneNode.Controls.Add(this.tabPage5);
            this.tabBoneNode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabBoneNode.Name = "tabBoneNode";
            this.tabBoneNode.SelectedIndex = 0;
            // cmenuIK
            this.cmenuIK.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.CMenuItem_IKOn, this.CMenuItem_IKOff });
            this.cmenuIK.Name = "cmenuIK";
            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 3);
            this.label1.Name = "label1";
            this.label1.Text = "IK";
            // clIK
            this.clIK.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.clIK.CheckOnClick = true;
            this.clIK.ContextMenuStrip = this.cmenuIK;
            this.clIK.IntegralHeight = false;
            this.clIK.Location = new System.Drawing.Point(3, 18);
            this.clIK.Name = "clIK";
            this.clIK.Size = new System.Drawing.Size(254, 28);
            this.clIK.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clIK_ItemCheck);
            // panel5
            this.panel5.Controls.Add(this.clIK);
            this.panel5.Controls.Add(this.label1);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(260, 50);
            // dlRotateX
            this.dlRotateX.AutoSize = true;
            this.dlRotateX.Location = new System.Drawing.Point(12, 18);
            this.dlRotateX.Name = "dlRotateX";
            this.dlRotateX.Text = "X";
            // dlRotateY
            this.dlRotateY.AutoSize = true;
            this.dlRotateY.Location = new System.Drawing.Point(52, 18);
            this.dlRotateY.Name = "dlRotateY";
            this.dlRotateY.Text = "Y";
            // dlRotateZ
            this.dlRotateZ.AutoSize = true;
            this.dlRotateZ.Location = new System.Drawing.Point(92, 18);
            this.dlRotateZ.Name = "dlRotateZ";
            this.dlRotateZ.Text = "Z";
            // grpRotate
            this.grpRotate.Controls.Add(this.dlRotateX);
            this.grpRotate.Controls.Add(this.dlRotateY);
            this.grpRotate.Controls.Add(this.dlRotateZ);
            this.grpRotate.Location = new System.Drawing.Point(6, 6);
            this.grpRotate.Name = "grpRotate";
            this.grpRotate.Size = new System.Drawing.Size(120, 44);
            this.grpRotate.Text = "回転";
            // dlMoveX
            this.dlMoveX.AutoSize = true;
            this.dlMoveX.Location = new System.Drawing.Point(12, 18);
            this.dlMoveX.Name = "dlMoveX";
            this.dlMoveX.Text = "X";
            // dlMoveY
            this.dlMoveY.AutoSize = true;
            this.dlMoveY.Location = new System.Drawing.Point(52, 18);
            this.dlMoveY.Name = "dlMoveY";
            this.dlMoveY.Text = "Y";
            // dlMoveZ
            this.dlMoveZ.AutoSize = true;
            this.dlMoveZ.Location = new System.Drawing.Point(92, 18);
            this.dlMoveZ.Name = "dlMoveZ";
            this.dlMoveZ.Text = "Z";
            // grpMove
            this.grpMove.Controls.Add(this.dlMoveX);
            this.grpMove.Controls.Add(this.dlMoveY);
            this.grpMove.Controls.Add(this.dlMoveZ);
            this.grpMove.Location = new System.Drawing.Point(130, 6);
            this.grpMove.Name = "grpMove";
            this.grpMove.Size = new System.Drawing.Size(120, 44);
            this.grpMove.Text = "移動";
            // btnResetBone
            this.btnResetBone.Location = new System.Drawing.Point(6, 54);
            this.btnResetBone.Name = "btnResetBone";
            this.btnResetBone.Size = new System.Drawing.Size(80, 23);
            this.btnResetBone.Text = "リセット";
            this.btnResetBone.UseVisualStyleBackColor = true;
            this.btnResetBone.Click += new System.EventHandler(this.btnResetBone_Click);
            // btnUnlock
            this.btnUnlock.Location = new System.Drawing.Point(92, 54);
            this.btnUnlock.Name = "btnUnlock";
            this.btnUnlock.Size = new System.Drawing.Size(80, 23);
            this.btnUnlock.Text = "ロック解除";
            this.btnUnlock.UseVisualStyleBackColor = true;
            this.btnUnlock.Click += new System.EventHandler(this.btnUnlock_Click);
            // tabPage1
            this.tabPage1.Controls.Add(this.grpRotate);
            this.tabPage1.Controls.Add(this.grpMove);
            this.tabPage1.Controls.Add(this.btnResetBone);
            this.tabPage1.Controls.Add(this.btnUnlock);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Text = "ドラッグ";
            this.tabPage1.UseVisualStyleBackColor = true;
            // btnIRotate
            this.btnIRotate.Location = new System.Drawing.Point(6, 6);
            this.btnIRotate.Name = "btnIRotate";
            this.btnIRotate.Size = new System.Drawing.Size(50, 23);
            this.btnIRotate.Text = "回転";
            this.btnIRotate.UseVisualStyleBackColor = true;
            this.btnIRotate.Click += new System.EventHandler(this.btnIRotate_Click);
            this.btnIRotate.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnIRotate_MouseDown);
            // txtIRotateX
            this.txtIRotateX.Location = new System.Drawing.Point(60, 8);
            this.txtIRotateX.Name = "txtIRotateX";
            this.txtIRotateX.Size = new System.Drawing.Size(50, 19);
            // txtIRotateY
            this.txtIRotateY.Location = new System.Drawing.Point(114, 8);
            this.txtIRotateY.Name = "txtIRotateY";
            this.txtIRotateY.Size = new System.Drawing.Size(50, 19);
            // txtIRotateZ
            this.txtIRotateZ.Location = new System.Drawing.Point(168, 8);
            this.txtIRotateZ.Name = "txtIRotateZ";
            this.txtIRotateZ.Size = new System.Drawing.Size(50, 19);
            // btnIMove
            this.btnIMove.Location = new System.Drawing.Point(6, 36);
            this.btnIMove.Name = "btnIMove";
            this.btnIMove.Size = new System.Drawing.Size(50, 23);
            this.btnIMove.Text = "移動";
            this.btnIMove.UseVisualStyleBackColor = true;
            this.btnIMove.Click += new System.EventHandler(this.btnIMove_Click);
            this.btnIMove.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnIMove_MouseDown);
            // txtIMoveX
            this.txtIMoveX.Location = new System.Drawing.Point(60, 38);
            this.txtIMoveX.Name = "txtIMoveX";
            this.txtIMoveX.Size = new System.Drawing.Size(50, 19);
            // txtIMoveY
            this.txtIMoveY.Location = new System.Drawing.Point(114, 38);
            this.txtIMoveY.Name = "txtIMoveY";
            this.txtIMoveY.Size = new System.Drawing.Size(50, 19);
            // txtIMoveZ
            this.txtIMoveZ.Location = new System.Drawing.Point(168, 38);
            this.txtIMoveZ.Name = "txtIMoveZ";
            this.txtIMoveZ.Size = new System.Drawing.Size(50, 19);
            // tabPage2
            this.tabPage2.Controls.Add(this.btnIRotate);
            this.tabPage2.Controls.Add(this.txtIRotateX);
            this.tabPage2.Controls.Add(this.txtIRotateY);
            this.tabPage2.Controls.Add(this.txtIRotateZ);
            this.tabPage2.Controls.Add(this.btnIMove);
            this.tabPage2.Controls.Add(this.txtIMoveX);
            this.tabPage2.Controls.Add(this.txtIMoveY);
            this.tabPage2.Controls.Add(this.txtIMoveZ);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Text = "数値";
            this.tabPage2.UseVisualStyleBackColor = true;
            // btnIScale
            this.btnIScale.Location = new System.Drawing.Point(6, 6);
            this.btnIScale.Name = "btnIScale";
            this.btnIScale.Size = new System.Drawing.Size(50, 23);
            this.btnIScale.Text = "拡大";
            this.btnIScale.UseVisualStyleBackColor = true;
            this.btnIScale.Click += new System.EventHandler(this.btnIScale_Click);
            this.btnIScale.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnIScale_MouseDown);
            // txtIScaleX
            this.txtIScaleX.Location = new System.Drawing.Point(60, 8);
            this.txtIScaleX.Name = "txtIScaleX";
            this.txtIScaleX.Size = new System.Drawing.Size(50, 19);
            // txtIScaleY
            this.txtIScaleY.Location = new System.Drawing.Point(114, 8);
            this.txtIScaleY.Name = "txtIScaleY";
            this.txtIScaleY.Size = new System.Drawing.Size(50, 19);
            // txtIScaleZ
            this.txtIScaleZ.Location = new System.Drawing.Point(168, 8);
            this.txtIScaleZ.Name = "txtIScaleZ";
            this.txtIScaleZ.Size = new System.Drawing.Size(50, 19);
            // btnScaleXCopy
            this.btnScaleXCopy.Location = new System.Drawing.Point(6, 36);
            this.btnScaleXCopy.Name = "btnScaleXCopy";
            this.btnScaleXCopy.Size = new System.Drawing.Size(80, 23);
            this.btnScaleXCopy.Text = "X→YZ";
            this.btnScaleXCopy.UseVisualStyleBackColor = true;
            this.btnScaleXCopy.Click += new System.EventHandler(this.btnScaleXCopy_Click);
            // chkScaleOffset
            this.chkScaleOffset.AutoSize = true;
            this.chkScaleOffset.Location = new System.Drawing.Point(92, 40);
            this.chkScaleOffset.Name = "chkScaleOffset";
            this.chkScaleOffset.Text = "現在値に乗算";
            this.chkScaleOffset.UseVisualStyleBackColor = true;
            // tabPage3
            this.tabPage3.Controls.Add(this.btnIScale);
            this.tabPage3.Controls.Add(this.txtIScaleX);
            this.tabPage3.Controls.Add(this.txtIScaleY);
            this.tabPage3.Controls.Add(this.txtIScaleZ);
            this.tabPage3.Controls.Add(this.btnScaleXCopy);
            this.tabPage3.Controls.Add(this.chkScaleOffset);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Text = "スケール";
            this.tabPage3.UseVisualStyleBackColor = true;
            // tabControl1
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(260, 110);
            // label45
            this.label45.Dock = System.Windows.Forms.DockStyle.Top;
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(260, 15);
            this.label45.Text = "モーフ";
            // lstMorph
            this.lstMorph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstMorph.IntegralHeight = false;
            this.lstMorph.Name = "lstMorph";
            this.lstMorph.SelectedIndexChanged += new System.EventHandler(this.lstMorph_SelectedIndexChanged);
            // trkMorphValue
            this.trkMorphValue.AutoSize = false;
            this.trkMorphValue.Location = new System.Drawing.Point(6, 14);
            this.trkMorphValue.Maximum = 100;
            this.trkMorphValue.Name = "trkMorphValue";
            this.trkMorphValue.Size = new System.Drawing.Size(180, 24);
            this.trkMorphValue.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trkMorphValue.ValueChanged += new System.EventHandler(this.trkMorphValue_ValueChanged);
            // txtMorphValue
            this.txtMorphValue.Location = new System.Drawing.Point(190, 16);
            this.txtMorphValue.Name = "txtMorphValue";
            this.txtMorphValue.Size = new System.Drawing.Size(60, 19);
            this.txtMorphValue.Text = "0.00";
            this.txtMorphValue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtMorphValue_KeyDown);
            // btnMorphValue_0
            this.btnMorphValue_0.Location = new System.Drawing.Point(6, 40);
            this.btnMorphValue_0.Name = "btnMorphValue_0";
            this.btnMorphValue_0.Size = new System.Drawing.Size(36, 23);
            this.btnMorphValue_0.Text = "0";
            this.btnMorphValue_0.UseVisualStyleBackColor = true;
            this.btnMorphValue_0.Click += new System.EventHandler(this.btnMorphValue_0_Click);
            // btnMorphValue_05
            this.btnMorphValue_05.Location = new System.Drawing.Point(46, 40);
            this.btnMorphValue_05.Name = "btnMorphValue_05";
            this.btnMorphValue_05.Size = new System.Drawing.Size(36, 23);
            this.btnMorphValue_05.Text = "0.5";
            this.btnMorphValue_05.UseVisualStyleBackColor = true;
            this.btnMorphValue_05.Click += new System.EventHandler(this.btnMorphValue_05_Click);
            // btnMorphValue_1
            this.btnMorphValue_1.Location = new System.Drawing.Point(86, 40);
            this.btnMorphValue_1.Name = "btnMorphValue_1";
            this.btnMorphValue_1.Size = new System.Drawing.Size(36, 23);
            this.btnMorphValue_1.Text = "1";
            this.btnMorphValue_1.UseVisualStyleBackColor = true;
            this.btnMorphValue_1.Click += new System.EventHandler(this.btnMorphValue_1_Click);
            // btnMorphValue_Offset
            this.btnMorphValue_Offset.Location = new System.Drawing.Point(126, 40);
            this.btnMorphValue_Offset.Name = "btnMorphValue_Offset";
            this.btnMorphValue_Offset.Size = new System.Drawing.Size(36, 23);
            this.btnMorphValue_Offset.Text = "±";
            this.btnMorphValue_Offset.UseVisualStyleBackColor = true;
            // chkMorphCheck
            this.chkMorphCheck.AutoSize = true;
            this.chkMorphCheck.Location = new System.Drawing.Point(6, 68);
            this.chkMorphCheck.Name = "chkMorphCheck";
            this.chkMorphCheck.Text = "即時適用";
            this.chkMorphCheck.UseVisualStyleBackColor = true;
            this.chkMorphCheck.CheckedChanged += new System.EventHandler(this.chkMorphCheck_CheckedChanged);
            // label2
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(100, 70);
            this.label2.Name = "label2";
            this.label2.Text = "モーション";
            // btnSetMotionMorph
            this.btnSetMotionMorph.Location = new System.Drawing.Point(166, 64);
            this.btnSetMotionMorph.Name = "btnSetMotionMorph";
            this.btnSetMotionMorph.Size = new System.Drawing.Size(84, 23);
            this.btnSetMotionMorph.Text = "モーフ量取得";
            this.btnSetMotionMorph.UseVisualStyleBackColor = true;
            this.btnSetMotionMorph.Click += new System.EventHandler(this.btnSetMotionMorph_Click);
            // grpMorph
            this.grpMorph.Controls.Add(this.trkMorphValue);
            this.grpMorph.Controls.Add(this.txtMorphValue);
            this.grpMorph.Controls.Add(this.btnMorphValue_0);
            this.grpMorph.Controls.Add(this.btnMorphValue_05);
            this.grpMorph.Controls.Add(this.btnMorphValue_1);
            this.grpMorph.Controls.Add(this.btnMorphValue_Offset);
            this.grpMorph.Controls.Add(this.chkMorphCheck);
            this.grpMorph.Controls.Add(this.label2);
            this.grpMorph.Controls.Add(this.btnSetMotionMorph);
            this.grpMorph.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.grpMorph.Name = "grpMorph";
            this.grpMorph.Size = new System.Drawing.Size(260, 92);
            this.grpMorph.Text = "モーフ値";
            // panel1
            this.panel1.Controls.Add(this.lstMorph);
            this.panel1.Controls.Add(this.label45);
            this.panel1.Controls.Add(this.grpMorph);
            this.panel1.Controls.Add(this.tabControl1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Name = "panel1";
            // TransformView
            this.ClientSize = new System.Drawing.Size(784, 640);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.vtCtrl);
            this.Controls.Add(this.tsOperate);
            this.Controls.Add(this.menuStrip1);
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "TransformView";
            this.ShowInTaskbar = false;
            this.Text = "Transform View";
            this.Activated += new System.EventHandler(this.TransformView_Activated);
            this.VisibleChanged += new System.EventHandler(this.TransformView_VisibleChanged);
            this.Resize += new System.EventHandler(this.TransformView_Resize);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TransformView_KeyDown);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.tsOperate.ResumeLayout(false);
            this.tsOperate.PerformLayout();
            this.extMenuStrip1.ResumeLayout(false);
            this.extMenuStrip1.PerformLayout();
            this.tsTransCtrl.ResumeLayout(false);
            this.tsTransCtrl.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.grpRotate.ResumeLayout(false);
            this.grpRotate.PerformLayout();
            this.grpMove.ResumeLayout(false);
            this.grpMove.PerformLayout();
            this.grpMorph.ResumeLayout(false);
            this.grpMorph.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.tabBoneNode.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.tabPage6.ResumeLayout(false);
            this.cmenuIK.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pict1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkMorphValue)).EndInit();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
