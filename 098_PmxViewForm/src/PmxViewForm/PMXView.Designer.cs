using System;
using System.Collections.Generic;

namespace PmxViewForm
{
    partial class PMXView
    {
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PMXView));
            this.menuStrip1 = new System.Windows.Forms.ExtMenuStrip();
            this.MenuItem_Blank = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_cmbNavi = new System.Windows.Forms.ToolStripComboBox();
            this.MenuItem_Edit = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Update = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Undo = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Redo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SelectAllObject = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_UndoSelectObject = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem56 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SelectReverse = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_ShowAllVertex = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem14 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SelectObject = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_RemoveBBJ = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem33 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_CreateMirrorObject = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem39 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SetObjectPos_Guid = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SetObjectPos_Guid_XYZ = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem34 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SetObjectPos_Guid_X = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SetObjectPos_Guid_Y = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SetObjectPos_Guid_Z = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SetObjectPos_GuidPos = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SetObjectPos_GuidPos_XYZ = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SetObjectPos_GuidPos_X = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SetObjectPos_GuidPos_Y = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SetObjectPos_GuidPos_Z = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem40 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Object_CopyPos = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Object_SetPos = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Object_SetPosFromClip = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem49 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SelectMostNear = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SelectNear = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SelectVertex = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CollectVertex = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_UnvisibleVertex = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_VertexSelectFace = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Vertex_AddObject = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Vertex_AddObject_Bone = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Vertex_AddObject_WeightBone = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Vertex_AddObject_Body_Sphere = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Vertex_AddObject_Body_Box = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem50 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_EdgeScale = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_EdgeScale_Set0 = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_EdgeScale_Set1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem44 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_EdgeScale_Set = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem23 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_UV_CreateDecal = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_UV_SetDecalRange = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem16 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_VertexJoin = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_NearVertexJoin = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_VertexJoin_AvgNormal = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem27 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_VertexUVCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem42 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_RemoveVertex = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SelectFace = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SelectFace_Reverse = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SelectFace_SwapDiag = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SelectFace_Delete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem38 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SelectFace_DeleteNG = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SelectFace_DeleteSame = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SelectFace_DeleteSame_Material = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem19 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SelectFace_Truncate = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SelectFace_Truncate_SeparateVertex = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem24 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SelectFace_Exclude = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem31 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SelectFace_SelectVertex = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem25 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SeparateShareVertex = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SelectFace_SetVertex_FaceNormal = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem36 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SelectFace_Normal_Copy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem62 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SelectFace_ExpandSharedFaces = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SelectBone = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Bone_Selecting = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem37 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Bone_ChildSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Bone_Mirror = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Bone_CreateIK = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Bone_Duplicate = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Bone_DuplicateChild = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Bone_Middle = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem35 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Bone_LinkOp = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_CreateBodyJoint_NotUnVisible = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CreateBody_Bone = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CreateBody_Calc = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CreateJoint = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CreateBodyJoint = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem43 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Bone_FixAxis = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Bone_DirCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Bone_DirCopy_To = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Bone_DirCopy_Parent = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem59 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Bone_DirCopy_Fix = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem61 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Bone_DirCopy_LocalX = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Bone_DirCopy_LocalY = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Bone_DirCopy_LocalZ = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem46 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Bone_SetLocal = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Bone_ResetLocal = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem17 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Normal = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Normal_Avg = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Normal_NearAvg = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem18 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Normal_AvgFaceNormal = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem45 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Normal_Normalize = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Normal_Reverse = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem58 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Normal_Copy = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_ShowNonEdge = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_MorphEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_UVSkin = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_UVSkinCreate = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem48 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_UVSkin_JoinTex = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem47 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Weight = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_EditAnchor = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem51 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Weight_Init = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Weight_SelectedInit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Weight_Average = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Weight_AverageWeek = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Weight_AverageWeekValue = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Weight_SetAll = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Weight_SetAtPosition = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Weight_SetAtAxis = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem55 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Weight_Set_OnlySelectedBone = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Weight_Set_AtFace = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem15 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_TransSync_SendSnapshot = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SelectHalfModel = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SelectHalfModel_Right = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SelectHalfModel_Left = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Weight_MirrorVertex = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem41 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Weight_SDEF = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Weight_QDEF = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Weight_BDEF = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_MirrorModel = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem26 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_PrimitiveView = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_View = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Config = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem21 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_CameraRotateOrg = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CameraRotateOrg_Init = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CameraRotate_Sep1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_CameraRotateOrg_Vertex = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CameraRotateOrg_Bone = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CameraRotateOrg_Face = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CameraRotate_Sep2 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_CameraRotateOrg_VCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CameraRotate_Sep3 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_CameraRotateOrg_ShowUI = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CameraSync = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem28 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_MultiView = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SplitView = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_InitSplit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem29 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_FixSplitBorder = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem30 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SyncMultiOrtho = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem20 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_ObjectSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem22 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_VertexShow = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_ObjectEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_ObjectEdit_Snapshot = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_ExtensionEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem32 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_WeightMapping = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_WeightMapping_TransSync = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_VertexGuide = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SubView = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_EffectDraw = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_EffectSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem54 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_ChildCtrl = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_FollowChild = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_LimitChild = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem57 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_MoveCursor = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem53 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_TransformView = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Info = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_OptionVisible = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_EnableChangeNavi = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_FreeSTView = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem52 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_ShowVmdView = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_ShowVmdView_Slave = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_ShowVmdView_Normal = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_ReloadEffect = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Test = new System.Windows.Forms.ToolStripMenuItem();
            this.tsOperate = new System.Windows.Forms.ExtToolStrip();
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
            this.tbRegion0_None = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tbTitle3_Operate = new System.Windows.Forms.ToolStripLabel();
            this.tbOp1_Setting = new System.Windows.Forms.ToolStripButton();
            this.tbOp2_Object = new System.Windows.Forms.ToolStripButton();
            this.tbOp3_Mask = new System.Windows.Forms.ToolStripButton();
            this.tbOp4_Edit = new System.Windows.Forms.ToolStripButton();
            this.tbOp9_EditExtension = new System.Windows.Forms.ToolStripButton();
            this.tbOp5_Weight = new System.Windows.Forms.ToolStripButton();
            this.tbOp6_Guide = new System.Windows.Forms.ToolStripButton();
            this.tbOp7_Sub = new System.Windows.Forms.ToolStripButton();
            this.tbOp8_Transform = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tbOpC1_Handle = new System.Windows.Forms.ToolStripButton();
            this.tbOpC4_VAxis = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.tbOpC2_MultiView = new System.Windows.Forms.ToolStripButton();
            this.tbOpC3_EffectDraw = new System.Windows.Forms.ToolStripButton();
            this.pict1 = new SDXLib.SingleBufferedPictureBox();
            this.pict2 = new SDXLib.SingleBufferedPictureBox();
            this.vtCtrl = new PmxEditor.ViewToolCtrl();
            this.pict3 = new SDXLib.SingleBufferedPictureBox();
            this.pict4 = new SDXLib.SingleBufferedPictureBox();
            this.cmCtrl4 = new OrthoCameraCtrl();
            this.cmCtrl3 = new OrthoCameraCtrl();
            this.cmCtrl2 = new OrthoCameraCtrl();
            this.cmCtrl1 = new CameraCtrl();
            this.menuStrip1.SuspendLayout();
            this.tsOperate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pict1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pict2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pict3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pict4)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Blank,
            this.MenuItem_cmbNavi,
            this.MenuItem_Edit,
            this.MenuItem_View,
            this.MenuItem_Info});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(732, 27);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // MenuItem_Blank
            // 
            this.MenuItem_Blank.AutoSize = false;
            this.MenuItem_Blank.Enabled = false;
            this.MenuItem_Blank.Name = "MenuItem_Blank";
            this.MenuItem_Blank.ShowShortcutKeys = false;
            this.MenuItem_Blank.Size = new System.Drawing.Size(2, 23);
            this.MenuItem_Blank.Text = " ";
            // 
            // MenuItem_cmbNavi
            // 
            this.MenuItem_cmbNavi.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.MenuItem_cmbNavi.DropDownWidth = 150;
            this.MenuItem_cmbNavi.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.MenuItem_cmbNavi.Name = "MenuItem_cmbNavi";
            this.MenuItem_cmbNavi.Size = new System.Drawing.Size(121, 23);
            // 
            // MenuItem_Edit
            // 
            this.MenuItem_Edit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Update,
            this.toolStripMenuItem1,
            this.MenuItem_Undo,
            this.MenuItem_Redo,
            this.toolStripMenuItem3,
            this.MenuItem_SelectAllObject,
            this.MenuItem_UndoSelectObject,
            this.toolStripMenuItem56,
            this.MenuItem_SelectReverse,
            this.toolStripMenuItem5,
            this.MenuItem_ShowAllVertex,
            this.toolStripMenuItem14,
            this.MenuItem_SelectObject,
            this.MenuItem_SelectVertex,
            this.MenuItem_SelectFace,
            this.MenuItem_SelectBone,
            this.toolStripMenuItem17,
            this.MenuItem_Normal,
            this.MenuItem_ShowNonEdge,
            this.toolStripMenuItem6,
            this.MenuItem_MorphEdit,
            this.MenuItem_UVSkin,
            this.toolStripMenuItem47,
            this.MenuItem_Weight,
            this.toolStripMenuItem12,
            this.MenuItem_MirrorModel,
            this.toolStripMenuItem26,
            this.MenuItem_PrimitiveView});
            this.MenuItem_Edit.Name = "MenuItem_Edit";
            this.MenuItem_Edit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.E | System.Windows.Forms.Keys.Control)));
            this.MenuItem_Edit.Size = new System.Drawing.Size(57, 23);
            this.MenuItem_Edit.Text = "編集(&E)";
            // 
            // MenuItem_Update
            // 
            this.MenuItem_Update.Name = "MenuItem_Update";
            this.MenuItem_Update.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.U | System.Windows.Forms.Keys.Control)));
            this.MenuItem_Update.Size = new System.Drawing.Size(246, 22);
            this.MenuItem_Update.Text = "更新(&P)";
            this.MenuItem_Update.Click += new System.EventHandler(this.MenuItem_Update_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(243, 6);
            // 
            // MenuItem_Undo
            // 
            this.MenuItem_Undo.Name = "MenuItem_Undo";
            this.MenuItem_Undo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Z | System.Windows.Forms.Keys.Control)));
            this.MenuItem_Undo.Size = new System.Drawing.Size(246, 22);
            this.MenuItem_Undo.Text = "元に戻す(&U)";
            this.MenuItem_Undo.Click += new System.EventHandler(this.MenuItem_Undo_Click);
            // 
            // MenuItem_Redo
            // 
            this.MenuItem_Redo.Name = "MenuItem_Redo";
            this.MenuItem_Redo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Y | System.Windows.Forms.Keys.Control)));
            this.MenuItem_Redo.Size = new System.Drawing.Size(246, 22);
            this.MenuItem_Redo.Text = "やり直し(&R)";
            this.MenuItem_Redo.Click += new System.EventHandler(this.MenuItem_Redo_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(243, 6);
            // 
            // MenuItem_SelectAllObject
            // 
            this.MenuItem_SelectAllObject.Name = "MenuItem_SelectAllObject";
            this.MenuItem_SelectAllObject.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control)));
            this.MenuItem_SelectAllObject.Size = new System.Drawing.Size(246, 22);
            this.MenuItem_SelectAllObject.Text = "全てのオブジェクトを選択(&A)";
            this.MenuItem_SelectAllObject.Click += new System.EventHandler(this.MenuItem_SelectAllObject_Click);
            // 
            // MenuItem_UndoSelectObject
            // 
            this.MenuItem_UndoSelectObject.Name = "MenuItem_UndoSelectObject";
            this.MenuItem_UndoSelectObject.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Q | System.Windows.Forms.Keys.Control)));
            this.MenuItem_UndoSelectObject.Size = new System.Drawing.Size(246, 22);
            this.MenuItem_UndoSelectObject.Text = "直前の選択状態(&Q)";
            this.MenuItem_UndoSelectObject.Click += new System.EventHandler(this.MenuItem_UndoSelectObject_Click);
            // 
            // toolStripMenuItem56
            // 
            this.toolStripMenuItem56.Name = "toolStripMenuItem56";
            this.toolStripMenuItem56.Size = new System.Drawing.Size(243, 6);
            // 
            // MenuItem_SelectReverse
            // 
            this.MenuItem_SelectReverse.Name = "MenuItem_SelectReverse";
            this.MenuItem_SelectReverse.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.R | System.Windows.Forms.Keys.Control)));
            this.MenuItem_SelectReverse.Size = new System.Drawing.Size(246, 22);
            this.MenuItem_SelectReverse.Text = "選択状態の反転(&R)";
            this.MenuItem_SelectReverse.Click += new System.EventHandler(this.MenuItem_SelectReverse_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(243, 6);
            // 
            // MenuItem_ShowAllVertex
            // 
            this.MenuItem_ShowAllVertex.Name = "MenuItem_ShowAllVertex";
            this.MenuItem_ShowAllVertex.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.I | System.Windows.Forms.Keys.Control)));
            this.MenuItem_ShowAllVertex.Size = new System.Drawing.Size(246, 22);
            this.MenuItem_ShowAllVertex.Text = "頂点表示の絞込み解除(&I)";
            this.MenuItem_ShowAllVertex.Click += new System.EventHandler(this.MenuItem_ShowAllVertex_Click);
            // 
            // toolStripMenuItem14
            // 
            this.toolStripMenuItem14.Name = "toolStripMenuItem14";
            this.toolStripMenuItem14.Size = new System.Drawing.Size(243, 6);
            // 
            // MenuItem_SelectObject
            // 
            this.MenuItem_SelectObject.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_RemoveBBJ,
            this.toolStripMenuItem33,
            this.MenuItem_CreateMirrorObject,
            this.toolStripMenuItem39,
            this.MenuItem_SetObjectPos_Guid,
            this.MenuItem_SetObjectPos_GuidPos,
            this.toolStripMenuItem40,
            this.MenuItem_Object_CopyPos,
            this.MenuItem_Object_SetPos,
            this.MenuItem_Object_SetPosFromClip,
            this.toolStripMenuItem49,
            this.MenuItem_SelectMostNear,
            this.MenuItem_SelectNear});
            this.MenuItem_SelectObject.Name = "MenuItem_SelectObject";
            this.MenuItem_SelectObject.Size = new System.Drawing.Size(246, 22);
            this.MenuItem_SelectObject.Text = "選択オブジェクト(&O)";
            // 
            // MenuItem_RemoveBBJ
            // 
            this.MenuItem_RemoveBBJ.Name = "MenuItem_RemoveBBJ";
            this.MenuItem_RemoveBBJ.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.MenuItem_RemoveBBJ.Size = new System.Drawing.Size(318, 22);
            this.MenuItem_RemoveBBJ.Text = "選択ボーン／剛体／Joint／アンカーの削除(&R)";
            this.MenuItem_RemoveBBJ.Click += new System.EventHandler(this.MenuItem_RemoveBBJ_Click);
            // 
            // toolStripMenuItem33
            // 
            this.toolStripMenuItem33.Name = "toolStripMenuItem33";
            this.toolStripMenuItem33.Size = new System.Drawing.Size(315, 6);
            // 
            // MenuItem_CreateMirrorObject
            // 
            this.MenuItem_CreateMirrorObject.Name = "MenuItem_CreateMirrorObject";
            this.MenuItem_CreateMirrorObject.Size = new System.Drawing.Size(318, 22);
            this.MenuItem_CreateMirrorObject.Text = "オブジェクトの鏡像作成(&M)";
            this.MenuItem_CreateMirrorObject.Click += new System.EventHandler(this.MenuItem_CreateMirrorObject_Click);
            // 
            // toolStripMenuItem39
            // 
            this.toolStripMenuItem39.Name = "toolStripMenuItem39";
            this.toolStripMenuItem39.Size = new System.Drawing.Size(315, 6);
            // 
            // MenuItem_SetObjectPos_Guid
            // 
            this.MenuItem_SetObjectPos_Guid.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_SetObjectPos_Guid_XYZ,
            this.toolStripMenuItem34,
            this.MenuItem_SetObjectPos_Guid_X,
            this.MenuItem_SetObjectPos_Guid_Y,
            this.MenuItem_SetObjectPos_Guid_Z});
            this.MenuItem_SetObjectPos_Guid.Name = "MenuItem_SetObjectPos_Guid";
            this.MenuItem_SetObjectPos_Guid.Size = new System.Drawing.Size(318, 22);
            this.MenuItem_SetObjectPos_Guid.Text = "ガイドの先頭要素へ位置合わせ(&P)";
            // 
            // MenuItem_SetObjectPos_Guid_XYZ
            // 
            this.MenuItem_SetObjectPos_Guid_XYZ.Name = "MenuItem_SetObjectPos_Guid_XYZ";
            this.MenuItem_SetObjectPos_Guid_XYZ.Size = new System.Drawing.Size(111, 22);
            this.MenuItem_SetObjectPos_Guid_XYZ.Text = "XYZ(&A)";
            this.MenuItem_SetObjectPos_Guid_XYZ.Click += new System.EventHandler(this.MenuItem_SetObjectPos_Guid_XYZ_Click);
            // 
            // toolStripMenuItem34
            // 
            this.toolStripMenuItem34.Name = "toolStripMenuItem34";
            this.toolStripMenuItem34.Size = new System.Drawing.Size(108, 6);
            // 
            // MenuItem_SetObjectPos_Guid_X
            // 
            this.MenuItem_SetObjectPos_Guid_X.Name = "MenuItem_SetObjectPos_Guid_X";
            this.MenuItem_SetObjectPos_Guid_X.Size = new System.Drawing.Size(111, 22);
            this.MenuItem_SetObjectPos_Guid_X.Text = "X(&X)";
            this.MenuItem_SetObjectPos_Guid_X.Click += new System.EventHandler(this.MenuItem_SetObjectPos_Guid_X_Click);
            // 
            // MenuItem_SetObjectPos_Guid_Y
            // 
            this.MenuItem_SetObjectPos_Guid_Y.Name = "MenuItem_SetObjectPos_Guid_Y";
            this.MenuItem_SetObjectPos_Guid_Y.Size = new System.Drawing.Size(111, 22);
            this.MenuItem_SetObjectPos_Guid_Y.Text = "Y(&Y)";
            this.MenuItem_SetObjectPos_Guid_Y.Click += new System.EventHandler(this.MenuItem_SetObjectPos_Guid_Y_Click);
            // 
            // MenuItem_SetObjectPos_Guid_Z
            // 
            this.MenuItem_SetObjectPos_Guid_Z.Name = "MenuItem_SetObjectPos_Guid_Z";
            this.MenuItem_SetObjectPos_Guid_Z.Size = new System.Drawing.Size(111, 22);
            this.MenuItem_SetObjectPos_Guid_Z.Text = "Z(&Z)";
            this.MenuItem_SetObjectPos_Guid_Z.Click += new System.EventHandler(this.MenuItem_SetObjectPos_Guid_Z_Click);
            // 
            // MenuItem_SetObjectPos_GuidPos
            // 
            this.MenuItem_SetObjectPos_GuidPos.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_SetObjectPos_GuidPos_XYZ,
            this.toolStripSeparator7,
            this.MenuItem_SetObjectPos_GuidPos_X,
            this.MenuItem_SetObjectPos_GuidPos_Y,
            this.MenuItem_SetObjectPos_GuidPos_Z});
            this.MenuItem_SetObjectPos_GuidPos.Name = "MenuItem_SetObjectPos_GuidPos";
            this.MenuItem_SetObjectPos_GuidPos.Size = new System.Drawing.Size(318, 22);
            this.MenuItem_SetObjectPos_GuidPos.Text = "ガイド位置へ位置合わせ(&L)";
            // 
            // MenuItem_SetObjectPos_GuidPos_XYZ
            // 
            this.MenuItem_SetObjectPos_GuidPos_XYZ.Name = "MenuItem_SetObjectPos_GuidPos_XYZ";
            this.MenuItem_SetObjectPos_GuidPos_XYZ.Size = new System.Drawing.Size(111, 22);
            this.MenuItem_SetObjectPos_GuidPos_XYZ.Text = "XYZ(&A)";
            this.MenuItem_SetObjectPos_GuidPos_XYZ.Click += new System.EventHandler(this.MenuItem_SetObjectPos_GuidPos_XYZ_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(108, 6);
            // 
            // MenuItem_SetObjectPos_GuidPos_X
            // 
            this.MenuItem_SetObjectPos_GuidPos_X.Name = "MenuItem_SetObjectPos_GuidPos_X";
            this.MenuItem_SetObjectPos_GuidPos_X.Size = new System.Drawing.Size(111, 22);
            this.MenuItem_SetObjectPos_GuidPos_X.Text = "X(&X)";
            this.MenuItem_SetObjectPos_GuidPos_X.Click += new System.EventHandler(this.MenuItem_SetObjectPos_GuidPos_X_Click);
            // 
            // MenuItem_SetObjectPos_GuidPos_Y
            // 
            this.MenuItem_SetObjectPos_GuidPos_Y.Name = "MenuItem_SetObjectPos_GuidPos_Y";
            this.MenuItem_SetObjectPos_GuidPos_Y.Size = new System.Drawing.Size(111, 22);
            this.MenuItem_SetObjectPos_GuidPos_Y.Text = "Y(&Y)";
            this.MenuItem_SetObjectPos_GuidPos_Y.Click += new System.EventHandler(this.MenuItem_SetObjectPos_GuidPos_Y_Click);
            // 
            // MenuItem_SetObjectPos_GuidPos_Z
            // 
            this.MenuItem_SetObjectPos_GuidPos_Z.Name = "MenuItem_SetObjectPos_GuidPos_Z";
            this.MenuItem_SetObjectPos_GuidPos_Z.Size = new System.Drawing.Size(111, 22);
            this.MenuItem_SetObjectPos_GuidPos_Z.Text = "Z(&Z)";
            this.MenuItem_SetObjectPos_GuidPos_Z.Click += new System.EventHandler(this.MenuItem_SetObjectPos_GuidPos_Z_Click);
            // 
            // toolStripMenuItem40
            // 
            this.toolStripMenuItem40.Name = "toolStripMenuItem40";
            this.toolStripMenuItem40.Size = new System.Drawing.Size(315, 6);
            // 
            // MenuItem_Object_CopyPos
            // 
            this.MenuItem_Object_CopyPos.Name = "MenuItem_Object_CopyPos";
            this.MenuItem_Object_CopyPos.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)));
            this.MenuItem_Object_CopyPos.Size = new System.Drawing.Size(318, 22);
            this.MenuItem_Object_CopyPos.Text = "範囲中央位置をベクトルコピー(&C)";
            this.MenuItem_Object_CopyPos.Click += new System.EventHandler(this.MenuItem_Object_CopyPos_Click);
            // 
            // MenuItem_Object_SetPos
            // 
            this.MenuItem_Object_SetPos.Name = "MenuItem_Object_SetPos";
            this.MenuItem_Object_SetPos.Size = new System.Drawing.Size(318, 22);
            this.MenuItem_Object_SetPos.Text = "ベクトルコピーから位置設定(&O)";
            this.MenuItem_Object_SetPos.Click += new System.EventHandler(this.MenuItem_Object_SetPos_Click);
            // 
            // MenuItem_Object_SetPosFromClip
            // 
            this.MenuItem_Object_SetPosFromClip.Name = "MenuItem_Object_SetPosFromClip";
            this.MenuItem_Object_SetPosFromClip.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control)));
            this.MenuItem_Object_SetPosFromClip.Size = new System.Drawing.Size(318, 22);
            this.MenuItem_Object_SetPosFromClip.Text = "クリップボードから位置設定(&W)";
            this.MenuItem_Object_SetPosFromClip.Click += new System.EventHandler(this.MenuItem_Object_SetPosFromClip_Click);
            // 
            // toolStripMenuItem49
            // 
            this.toolStripMenuItem49.Name = "toolStripMenuItem49";
            this.toolStripMenuItem49.Size = new System.Drawing.Size(315, 6);
            // 
            // MenuItem_SelectMostNear
            // 
            this.MenuItem_SelectMostNear.Name = "MenuItem_SelectMostNear";
            this.MenuItem_SelectMostNear.Size = new System.Drawing.Size(318, 22);
            this.MenuItem_SelectMostNear.Text = "手前側を選択絞込み(単一)(&Q)";
            this.MenuItem_SelectMostNear.Click += new System.EventHandler(this.MenuItem_SelectMostNear_Click);
            // 
            // MenuItem_SelectNear
            // 
            this.MenuItem_SelectNear.Name = "MenuItem_SelectNear";
            this.MenuItem_SelectNear.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.N | System.Windows.Forms.Keys.Control)));
            this.MenuItem_SelectNear.Size = new System.Drawing.Size(318, 22);
            this.MenuItem_SelectNear.Text = "手前側を選択絞込み(領域)(&N)";
            this.MenuItem_SelectNear.Click += new System.EventHandler(this.MenuItem_SelectNear_Click);
            // 
            // MenuItem_SelectVertex
            // 
            this.MenuItem_SelectVertex.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_CollectVertex,
            this.MenuItem_UnvisibleVertex,
            this.MenuItem_VertexSelectFace,
            this.toolStripMenuItem2,
            this.MenuItem_Vertex_AddObject,
            this.toolStripMenuItem50,
            this.MenuItem_EdgeScale,
            this.toolStripMenuItem23,
            this.MenuItem_UV_CreateDecal,
            this.MenuItem_UV_SetDecalRange,
            this.toolStripMenuItem16,
            this.MenuItem_VertexJoin,
            this.MenuItem_NearVertexJoin,
            this.MenuItem_VertexJoin_AvgNormal,
            this.toolStripMenuItem27,
            this.MenuItem_VertexUVCopy,
            this.toolStripMenuItem42,
            this.MenuItem_RemoveVertex});
            this.MenuItem_SelectVertex.Name = "MenuItem_SelectVertex";
            this.MenuItem_SelectVertex.Size = new System.Drawing.Size(246, 22);
            this.MenuItem_SelectVertex.Text = "選択頂点(&V)";
            // 
            // MenuItem_CollectVertex
            // 
            this.MenuItem_CollectVertex.Name = "MenuItem_CollectVertex";
            this.MenuItem_CollectVertex.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.K | System.Windows.Forms.Keys.Control)));
            this.MenuItem_CollectVertex.Size = new System.Drawing.Size(320, 22);
            this.MenuItem_CollectVertex.Text = "絞込み(&K)";
            this.MenuItem_CollectVertex.Click += new System.EventHandler(this.MenuItem_CollectVertex_Click);
            // 
            // MenuItem_UnvisibleVertex
            // 
            this.MenuItem_UnvisibleVertex.Name = "MenuItem_UnvisibleVertex";
            this.MenuItem_UnvisibleVertex.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.H | System.Windows.Forms.Keys.Control)));
            this.MenuItem_UnvisibleVertex.Size = new System.Drawing.Size(320, 22);
            this.MenuItem_UnvisibleVertex.Text = "非表示(&H)";
            this.MenuItem_UnvisibleVertex.Click += new System.EventHandler(this.MenuItem_UnvisibleVertex_Click);
            // 
            // MenuItem_VertexSelectFace
            // 
            this.MenuItem_VertexSelectFace.Name = "MenuItem_VertexSelectFace";
            this.MenuItem_VertexSelectFace.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Control)));
            this.MenuItem_VertexSelectFace.Size = new System.Drawing.Size(320, 22);
            this.MenuItem_VertexSelectFace.Text = "面の表示(&F)";
            this.MenuItem_VertexSelectFace.Click += new System.EventHandler(this.MenuItem_SelectFace_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(317, 6);
            // 
            // MenuItem_Vertex_AddObject
            // 
            this.MenuItem_Vertex_AddObject.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Vertex_AddObject_Bone,
            this.MenuItem_Vertex_AddObject_WeightBone,
            this.toolStripMenuItem13,
            this.MenuItem_Vertex_AddObject_Body_Sphere,
            this.MenuItem_Vertex_AddObject_Body_Box});
            this.MenuItem_Vertex_AddObject.Name = "MenuItem_Vertex_AddObject";
            this.MenuItem_Vertex_AddObject.Size = new System.Drawing.Size(320, 22);
            this.MenuItem_Vertex_AddObject.Text = "範囲中心にオブジェクト追加(&C)";
            // 
            // MenuItem_Vertex_AddObject_Bone
            // 
            this.MenuItem_Vertex_AddObject_Bone.Name = "MenuItem_Vertex_AddObject_Bone";
            this.MenuItem_Vertex_AddObject_Bone.Size = new System.Drawing.Size(197, 22);
            this.MenuItem_Vertex_AddObject_Bone.Text = "ボーン(&B)";
            this.MenuItem_Vertex_AddObject_Bone.Click += new System.EventHandler(this.MenuItem_Vertex_AddObject_Bone_Click);
            // 
            // MenuItem_Vertex_AddObject_WeightBone
            // 
            this.MenuItem_Vertex_AddObject_WeightBone.Name = "MenuItem_Vertex_AddObject_WeightBone";
            this.MenuItem_Vertex_AddObject_WeightBone.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.W | System.Windows.Forms.Keys.Control)));
            this.MenuItem_Vertex_AddObject_WeightBone.Size = new System.Drawing.Size(197, 22);
            this.MenuItem_Vertex_AddObject_WeightBone.Text = "ウェイトボーン(&W)";
            this.MenuItem_Vertex_AddObject_WeightBone.Click += new System.EventHandler(this.MenuItem_Vertex_AddObject_WeightBone_Click);
            // 
            // toolStripMenuItem13
            // 
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            this.toolStripMenuItem13.Size = new System.Drawing.Size(194, 6);
            // 
            // MenuItem_Vertex_AddObject_Body_Sphere
            // 
            this.MenuItem_Vertex_AddObject_Body_Sphere.Name = "MenuItem_Vertex_AddObject_Body_Sphere";
            this.MenuItem_Vertex_AddObject_Body_Sphere.Size = new System.Drawing.Size(197, 22);
            this.MenuItem_Vertex_AddObject_Body_Sphere.Text = "剛体-球(&P)";
            this.MenuItem_Vertex_AddObject_Body_Sphere.Click += new System.EventHandler(this.MenuItem_Vertex_AddObject_Body_Sphere_Click);
            // 
            // MenuItem_Vertex_AddObject_Body_Box
            // 
            this.MenuItem_Vertex_AddObject_Body_Box.Name = "MenuItem_Vertex_AddObject_Body_Box";
            this.MenuItem_Vertex_AddObject_Body_Box.Size = new System.Drawing.Size(197, 22);
            this.MenuItem_Vertex_AddObject_Body_Box.Text = "剛体-箱(&X)";
            this.MenuItem_Vertex_AddObject_Body_Box.Click += new System.EventHandler(this.MenuItem_Vertex_AddObject_Body_Box_Click);
            // 
            // toolStripMenuItem50
            // 
            this.toolStripMenuItem50.Name = "toolStripMenuItem50";
            this.toolStripMenuItem50.Size = new System.Drawing.Size(317, 6);
            // 
            // MenuItem_EdgeScale
            // 
            this.MenuItem_EdgeScale.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_EdgeScale_Set0,
            this.MenuItem_EdgeScale_Set1,
            this.toolStripMenuItem44,
            this.MenuItem_EdgeScale_Set});
            this.MenuItem_EdgeScale.Name = "MenuItem_EdgeScale";
            this.MenuItem_EdgeScale.Size = new System.Drawing.Size(320, 22);
            this.MenuItem_EdgeScale.Text = "エッジ倍率(&E)";
            // 
            // MenuItem_EdgeScale_Set0
            // 
            this.MenuItem_EdgeScale_Set0.Name = "MenuItem_EdgeScale_Set0";
            this.MenuItem_EdgeScale_Set0.Size = new System.Drawing.Size(113, 22);
            this.MenuItem_EdgeScale_Set0.Text = "0(&0)";
            this.MenuItem_EdgeScale_Set0.Click += new System.EventHandler(this.MenuItem_EdgeScale_Set0_Click);
            // 
            // MenuItem_EdgeScale_Set1
            // 
            this.MenuItem_EdgeScale_Set1.Name = "MenuItem_EdgeScale_Set1";
            this.MenuItem_EdgeScale_Set1.Size = new System.Drawing.Size(113, 22);
            this.MenuItem_EdgeScale_Set1.Text = "1(1)";
            this.MenuItem_EdgeScale_Set1.Click += new System.EventHandler(this.MenuItem_EdgeScale_Set1_Click);
            // 
            // toolStripMenuItem44
            // 
            this.toolStripMenuItem44.Name = "toolStripMenuItem44";
            this.toolStripMenuItem44.Size = new System.Drawing.Size(110, 6);
            // 
            // MenuItem_EdgeScale_Set
            // 
            this.MenuItem_EdgeScale_Set.Name = "MenuItem_EdgeScale_Set";
            this.MenuItem_EdgeScale_Set.Size = new System.Drawing.Size(113, 22);
            this.MenuItem_EdgeScale_Set.Text = "任意(&V)";
            this.MenuItem_EdgeScale_Set.Click += new System.EventHandler(this.MenuItem_EdgeScale_Set_Click);
            // 
            // toolStripMenuItem23
            // 
            this.toolStripMenuItem23.Name = "toolStripMenuItem23";
            this.toolStripMenuItem23.Size = new System.Drawing.Size(317, 6);
            // 
            // MenuItem_UV_CreateDecal
            // 
            this.MenuItem_UV_CreateDecal.Name = "MenuItem_UV_CreateDecal";
            this.MenuItem_UV_CreateDecal.Size = new System.Drawing.Size(320, 22);
            this.MenuItem_UV_CreateDecal.Text = "視線方向からの特殊UVマッピング(&D)";
            this.MenuItem_UV_CreateDecal.Click += new System.EventHandler(this.MenuItem_UV_CreateDecal_Click);
            // 
            // MenuItem_UV_SetDecalRange
            // 
            this.MenuItem_UV_SetDecalRange.Name = "MenuItem_UV_SetDecalRange";
            this.MenuItem_UV_SetDecalRange.Size = new System.Drawing.Size(320, 22);
            this.MenuItem_UV_SetDecalRange.Text = "視線マッピングのUV範囲設定(&S)";
            this.MenuItem_UV_SetDecalRange.Click += new System.EventHandler(this.MenuItem_UV_SetDecalRange_Click);
            // 
            // toolStripMenuItem16
            // 
            this.toolStripMenuItem16.Name = "toolStripMenuItem16";
            this.toolStripMenuItem16.Size = new System.Drawing.Size(317, 6);
            // 
            // MenuItem_VertexJoin
            // 
            this.MenuItem_VertexJoin.Name = "MenuItem_VertexJoin";
            this.MenuItem_VertexJoin.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.J | System.Windows.Forms.Keys.Control)));
            this.MenuItem_VertexJoin.Size = new System.Drawing.Size(320, 22);
            this.MenuItem_VertexJoin.Text = "頂点の結合(&J)";
            this.MenuItem_VertexJoin.Click += new System.EventHandler(this.MenuItem_VertexJoin_Click);
            // 
            // MenuItem_NearVertexJoin
            // 
            this.MenuItem_NearVertexJoin.Name = "MenuItem_NearVertexJoin";
            this.MenuItem_NearVertexJoin.Size = new System.Drawing.Size(320, 22);
            this.MenuItem_NearVertexJoin.Text = "近距離頂点の統合(&N)";
            this.MenuItem_NearVertexJoin.Click += new System.EventHandler(this.MenuItem_NearVertexJoin_Click);
            // 
            // MenuItem_VertexJoin_AvgNormal
            // 
            this.MenuItem_VertexJoin_AvgNormal.Checked = true;
            this.MenuItem_VertexJoin_AvgNormal.CheckOnClick = true;
            this.MenuItem_VertexJoin_AvgNormal.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_VertexJoin_AvgNormal.Name = "MenuItem_VertexJoin_AvgNormal";
            this.MenuItem_VertexJoin_AvgNormal.Size = new System.Drawing.Size(320, 22);
            this.MenuItem_VertexJoin_AvgNormal.Text = "頂点結合時に法線平均化(&G)";
            // 
            // toolStripMenuItem27
            // 
            this.toolStripMenuItem27.Name = "toolStripMenuItem27";
            this.toolStripMenuItem27.Size = new System.Drawing.Size(317, 6);
            // 
            // MenuItem_VertexUVCopy
            // 
            this.MenuItem_VertexUVCopy.Name = "MenuItem_VertexUVCopy";
            this.MenuItem_VertexUVCopy.Size = new System.Drawing.Size(320, 22);
            this.MenuItem_VertexUVCopy.Text = "UVコピー(&U)";
            this.MenuItem_VertexUVCopy.Click += new System.EventHandler(this.MenuItem_VertexUVCopy_Click);
            // 
            // toolStripMenuItem42
            // 
            this.toolStripMenuItem42.Name = "toolStripMenuItem42";
            this.toolStripMenuItem42.Size = new System.Drawing.Size(317, 6);
            // 
            // MenuItem_RemoveVertex
            // 
            this.MenuItem_RemoveVertex.Name = "MenuItem_RemoveVertex";
            this.MenuItem_RemoveVertex.ShortcutKeys = ((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.MButton) 
            | System.Windows.Forms.Keys.Back) 
            | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.Shift)));
            this.MenuItem_RemoveVertex.Size = new System.Drawing.Size(320, 22);
            this.MenuItem_RemoveVertex.Text = "頂点(関連面／材質／モーフ)の削除(&R)";
            this.MenuItem_RemoveVertex.Click += new System.EventHandler(this.MenuItem_RemoveVertex_Click);
            // 
            // MenuItem_SelectFace
            // 
            this.MenuItem_SelectFace.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_SelectFace_Reverse,
            this.MenuItem_SelectFace_SwapDiag,
            this.MenuItem_SelectFace_Delete,
            this.toolStripMenuItem38,
            this.MenuItem_SelectFace_DeleteNG,
            this.MenuItem_SelectFace_DeleteSame,
            this.MenuItem_SelectFace_DeleteSame_Material,
            this.toolStripMenuItem19,
            this.MenuItem_SelectFace_Truncate,
            this.MenuItem_SelectFace_Truncate_SeparateVertex,
            this.toolStripMenuItem24,
            this.MenuItem_SelectFace_Exclude,
            this.toolStripMenuItem31,
            this.MenuItem_SelectFace_SelectVertex,
            this.toolStripMenuItem25,
            this.MenuItem_SeparateShareVertex,
            this.MenuItem_SelectFace_SetVertex_FaceNormal,
            this.toolStripMenuItem36,
            this.MenuItem_SelectFace_Normal_Copy,
            this.toolStripMenuItem62,
            this.MenuItem_SelectFace_ExpandSharedFaces});
            this.MenuItem_SelectFace.Name = "MenuItem_SelectFace";
            this.MenuItem_SelectFace.Size = new System.Drawing.Size(246, 22);
            this.MenuItem_SelectFace.Text = "選択面(&F)";
            // 
            // MenuItem_SelectFace_Reverse
            // 
            this.MenuItem_SelectFace_Reverse.Name = "MenuItem_SelectFace_Reverse";
            this.MenuItem_SelectFace_Reverse.Size = new System.Drawing.Size(260, 22);
            this.MenuItem_SelectFace_Reverse.Text = "裏表反転(&R)";
            this.MenuItem_SelectFace_Reverse.Click += new System.EventHandler(this.MenuItem_SelectFace_Reverse_Click);
            // 
            // MenuItem_SelectFace_SwapDiag
            // 
            this.MenuItem_SelectFace_SwapDiag.Name = "MenuItem_SelectFace_SwapDiag";
            this.MenuItem_SelectFace_SwapDiag.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.L | System.Windows.Forms.Keys.Control)));
            this.MenuItem_SelectFace_SwapDiag.Size = new System.Drawing.Size(260, 22);
            this.MenuItem_SelectFace_SwapDiag.Text = "面対角線の入れ替え(&L)";
            this.MenuItem_SelectFace_SwapDiag.Click += new System.EventHandler(this.MenuItem_SelectFace_SwapDiag_Click);
            // 
            // MenuItem_SelectFace_Delete
            // 
            this.MenuItem_SelectFace_Delete.Name = "MenuItem_SelectFace_Delete";
            this.MenuItem_SelectFace_Delete.Size = new System.Drawing.Size(260, 22);
            this.MenuItem_SelectFace_Delete.Text = "面の削除(&D)";
            this.MenuItem_SelectFace_Delete.Click += new System.EventHandler(this.MenuItem_SelectFace_Delete_Click);
            // 
            // toolStripMenuItem38
            // 
            this.toolStripMenuItem38.Name = "toolStripMenuItem38";
            this.toolStripMenuItem38.Size = new System.Drawing.Size(257, 6);
            // 
            // MenuItem_SelectFace_DeleteNG
            // 
            this.MenuItem_SelectFace_DeleteNG.Name = "MenuItem_SelectFace_DeleteNG";
            this.MenuItem_SelectFace_DeleteNG.Size = new System.Drawing.Size(260, 22);
            this.MenuItem_SelectFace_DeleteNG.Text = "不正面の削除(&N)";
            this.MenuItem_SelectFace_DeleteNG.Click += new System.EventHandler(this.MenuItem_SelectFace_DeleteNG_Click);
            // 
            // MenuItem_SelectFace_DeleteSame
            // 
            this.MenuItem_SelectFace_DeleteSame.Name = "MenuItem_SelectFace_DeleteSame";
            this.MenuItem_SelectFace_DeleteSame.Size = new System.Drawing.Size(260, 22);
            this.MenuItem_SelectFace_DeleteSame.Text = "重複面の削除(&P)";
            this.MenuItem_SelectFace_DeleteSame.Click += new System.EventHandler(this.MenuItem_SelectFace_DeleteSame_Click);
            // 
            // MenuItem_SelectFace_DeleteSame_Material
            // 
            this.MenuItem_SelectFace_DeleteSame_Material.Name = "MenuItem_SelectFace_DeleteSame_Material";
            this.MenuItem_SelectFace_DeleteSame_Material.Size = new System.Drawing.Size(260, 22);
            this.MenuItem_SelectFace_DeleteSame_Material.Text = "材質単位で重複面の削除(&Q)";
            this.MenuItem_SelectFace_DeleteSame_Material.Click += new System.EventHandler(this.MenuItem_SelectFace_DeleteSame_Material_Click);
            // 
            // toolStripMenuItem19
            // 
            this.toolStripMenuItem19.Name = "toolStripMenuItem19";
            this.toolStripMenuItem19.Size = new System.Drawing.Size(257, 6);
            // 
            // MenuItem_SelectFace_Truncate
            // 
            this.MenuItem_SelectFace_Truncate.Name = "MenuItem_SelectFace_Truncate";
            this.MenuItem_SelectFace_Truncate.Size = new System.Drawing.Size(260, 22);
            this.MenuItem_SelectFace_Truncate.Text = "新規材質へ取り出し(&T)";
            this.MenuItem_SelectFace_Truncate.Click += new System.EventHandler(this.MenuItem_SelectFace_Truncate_Click);
            // 
            // MenuItem_SelectFace_Truncate_SeparateVertex
            // 
            this.MenuItem_SelectFace_Truncate_SeparateVertex.Name = "MenuItem_SelectFace_Truncate_SeparateVertex";
            this.MenuItem_SelectFace_Truncate_SeparateVertex.Size = new System.Drawing.Size(260, 22);
            this.MenuItem_SelectFace_Truncate_SeparateVertex.Text = "頂点を分離して新規材質へ取り出し(&K)";
            this.MenuItem_SelectFace_Truncate_SeparateVertex.Click += new System.EventHandler(this.MenuItem_SelectFace_Truncate_SeparateVertex_Click);
            // 
            // toolStripMenuItem24
            // 
            this.toolStripMenuItem24.Name = "toolStripMenuItem24";
            this.toolStripMenuItem24.Size = new System.Drawing.Size(257, 6);
            // 
            // MenuItem_SelectFace_Exclude
            // 
            this.MenuItem_SelectFace_Exclude.Name = "MenuItem_SelectFace_Exclude";
            this.MenuItem_SelectFace_Exclude.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.E | System.Windows.Forms.Keys.Control)));
            this.MenuItem_SelectFace_Exclude.Size = new System.Drawing.Size(260, 22);
            this.MenuItem_SelectFace_Exclude.Text = "押出(&E)";
            this.MenuItem_SelectFace_Exclude.Click += new System.EventHandler(this.MenuItem_SelectFace_Exclude_Click);
            // 
            // toolStripMenuItem31
            // 
            this.toolStripMenuItem31.Name = "toolStripMenuItem31";
            this.toolStripMenuItem31.Size = new System.Drawing.Size(257, 6);
            // 
            // MenuItem_SelectFace_SelectVertex
            // 
            this.MenuItem_SelectFace_SelectVertex.Name = "MenuItem_SelectFace_SelectVertex";
            this.MenuItem_SelectFace_SelectVertex.Size = new System.Drawing.Size(260, 22);
            this.MenuItem_SelectFace_SelectVertex.Text = "関連頂点の選択(&S)";
            this.MenuItem_SelectFace_SelectVertex.Click += new System.EventHandler(this.MenuItem_SelectFace_SelectVertex_Click);
            // 
            // toolStripMenuItem25
            // 
            this.toolStripMenuItem25.Name = "toolStripMenuItem25";
            this.toolStripMenuItem25.Size = new System.Drawing.Size(257, 6);
            // 
            // MenuItem_SeparateShareVertex
            // 
            this.MenuItem_SeparateShareVertex.Name = "MenuItem_SeparateShareVertex";
            this.MenuItem_SeparateShareVertex.Size = new System.Drawing.Size(260, 22);
            this.MenuItem_SeparateShareVertex.Text = "共有頂点の分離(&V)";
            this.MenuItem_SeparateShareVertex.Click += new System.EventHandler(this.MenuItem_SeparateShareVertex_Click);
            // 
            // MenuItem_SelectFace_SetVertex_FaceNormal
            // 
            this.MenuItem_SelectFace_SetVertex_FaceNormal.Name = "MenuItem_SelectFace_SetVertex_FaceNormal";
            this.MenuItem_SelectFace_SetVertex_FaceNormal.Size = new System.Drawing.Size(260, 22);
            this.MenuItem_SelectFace_SetVertex_FaceNormal.Text = "頂点法線を面法線化(&N)";
            this.MenuItem_SelectFace_SetVertex_FaceNormal.Click += new System.EventHandler(this.MenuItem_SelectFace_SetVertex_FaceNormal_Click);
            // 
            // toolStripMenuItem36
            // 
            this.toolStripMenuItem36.Name = "toolStripMenuItem36";
            this.toolStripMenuItem36.Size = new System.Drawing.Size(257, 6);
            // 
            // MenuItem_SelectFace_Normal_Copy
            // 
            this.MenuItem_SelectFace_Normal_Copy.Name = "MenuItem_SelectFace_Normal_Copy";
            this.MenuItem_SelectFace_Normal_Copy.Size = new System.Drawing.Size(260, 22);
            this.MenuItem_SelectFace_Normal_Copy.Text = "面法線(平均値)のベクトルコピー(&C)";
            this.MenuItem_SelectFace_Normal_Copy.Click += new System.EventHandler(this.MenuItem_SelectFace_Normal_Copy_Click);
            // 
            // toolStripMenuItem62
            // 
            this.toolStripMenuItem62.Name = "toolStripMenuItem62";
            this.toolStripMenuItem62.Size = new System.Drawing.Size(257, 6);
            // 
            // MenuItem_SelectFace_ExpandSharedFaces
            // 
            this.MenuItem_SelectFace_ExpandSharedFaces.Name = "MenuItem_SelectFace_ExpandSharedFaces";
            this.MenuItem_SelectFace_ExpandSharedFaces.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.X | System.Windows.Forms.Keys.Control)));
            this.MenuItem_SelectFace_ExpandSharedFaces.Size = new System.Drawing.Size(260, 22);
            this.MenuItem_SelectFace_ExpandSharedFaces.Text = "隣接面へ選択範囲拡張(&X)";
            this.MenuItem_SelectFace_ExpandSharedFaces.Click += new System.EventHandler(this.MenuItem_SelectFace_ExpandSharedFaces_Click);
            // 
            // MenuItem_SelectBone
            // 
            this.MenuItem_SelectBone.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Bone_Selecting,
            this.toolStripMenuItem37,
            this.MenuItem_Bone_ChildSelect,
            this.MenuItem_Bone_Mirror,
            this.toolStripSeparator3,
            this.MenuItem_Bone_CreateIK,
            this.toolStripSeparator4,
            this.MenuItem_Bone_Duplicate,
            this.MenuItem_Bone_DuplicateChild,
            this.MenuItem_Bone_Middle,
            this.toolStripMenuItem35,
            this.MenuItem_Bone_LinkOp,
            this.toolStripSeparator6,
            this.MenuItem_CreateBodyJoint_NotUnVisible,
            this.MenuItem_CreateBody_Bone,
            this.MenuItem_CreateBody_Calc,
            this.MenuItem_CreateJoint,
            this.MenuItem_CreateBodyJoint,
            this.toolStripMenuItem43,
            this.MenuItem_Bone_FixAxis,
            this.MenuItem_Bone_DirCopy,
            this.toolStripMenuItem46,
            this.MenuItem_Bone_SetLocal,
            this.MenuItem_Bone_ResetLocal});
            this.MenuItem_SelectBone.Name = "MenuItem_SelectBone";
            this.MenuItem_SelectBone.Size = new System.Drawing.Size(246, 22);
            this.MenuItem_SelectBone.Text = "選択ボーン(&B)";
            // 
            // MenuItem_Bone_Selecting
            // 
            this.MenuItem_Bone_Selecting.Name = "MenuItem_Bone_Selecting";
            this.MenuItem_Bone_Selecting.Size = new System.Drawing.Size(271, 22);
            this.MenuItem_Bone_Selecting.Text = "選択状態の維持(&S)";
            this.MenuItem_Bone_Selecting.Click += new System.EventHandler(this.MenuItem_Bone_Selecting_Click);
            // 
            // toolStripMenuItem37
            // 
            this.toolStripMenuItem37.Name = "toolStripMenuItem37";
            this.toolStripMenuItem37.Size = new System.Drawing.Size(268, 6);
            // 
            // MenuItem_Bone_ChildSelect
            // 
            this.MenuItem_Bone_ChildSelect.Name = "MenuItem_Bone_ChildSelect";
            this.MenuItem_Bone_ChildSelect.Size = new System.Drawing.Size(271, 22);
            this.MenuItem_Bone_ChildSelect.Text = "子系列の選択(&C)";
            this.MenuItem_Bone_ChildSelect.Click += new System.EventHandler(this.MenuItem_Bone_ChildSelect_Click);
            // 
            // MenuItem_Bone_Mirror
            // 
            this.MenuItem_Bone_Mirror.Name = "MenuItem_Bone_Mirror";
            this.MenuItem_Bone_Mirror.Size = new System.Drawing.Size(271, 22);
            this.MenuItem_Bone_Mirror.Text = "左右ボーン位置合わせ(&M)";
            this.MenuItem_Bone_Mirror.Click += new System.EventHandler(this.MenuItem_Bone_Mirror_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(268, 6);
            // 
            // MenuItem_Bone_CreateIK
            // 
            this.MenuItem_Bone_CreateIK.Name = "MenuItem_Bone_CreateIK";
            this.MenuItem_Bone_CreateIK.Size = new System.Drawing.Size(271, 22);
            this.MenuItem_Bone_CreateIK.Text = "IKボーンを含む系列をIK化(&I)";
            this.MenuItem_Bone_CreateIK.Click += new System.EventHandler(this.MenuItem_Bone_CreateIK_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(268, 6);
            // 
            // MenuItem_Bone_Duplicate
            // 
            this.MenuItem_Bone_Duplicate.Name = "MenuItem_Bone_Duplicate";
            this.MenuItem_Bone_Duplicate.Size = new System.Drawing.Size(271, 22);
            this.MenuItem_Bone_Duplicate.Text = "多段ボーンの作成-親側(&D)";
            this.MenuItem_Bone_Duplicate.Click += new System.EventHandler(this.MenuItem_Bone_Duplicate_Click);
            // 
            // MenuItem_Bone_DuplicateChild
            // 
            this.MenuItem_Bone_DuplicateChild.Name = "MenuItem_Bone_DuplicateChild";
            this.MenuItem_Bone_DuplicateChild.Size = new System.Drawing.Size(271, 22);
            this.MenuItem_Bone_DuplicateChild.Text = "多段ボーンの作成-子側(&C)";
            this.MenuItem_Bone_DuplicateChild.Click += new System.EventHandler(this.MenuItem_Bone_DuplicateChild_Click);
            // 
            // MenuItem_Bone_Middle
            // 
            this.MenuItem_Bone_Middle.Name = "MenuItem_Bone_Middle";
            this.MenuItem_Bone_Middle.Size = new System.Drawing.Size(271, 22);
            this.MenuItem_Bone_Middle.Text = "中間ボーンの作成(&W)";
            this.MenuItem_Bone_Middle.Click += new System.EventHandler(this.MenuItem_Bone_Middle_Click);
            // 
            // toolStripMenuItem35
            // 
            this.toolStripMenuItem35.Name = "toolStripMenuItem35";
            this.toolStripMenuItem35.Size = new System.Drawing.Size(268, 6);
            // 
            // MenuItem_Bone_LinkOp
            // 
            this.MenuItem_Bone_LinkOp.Name = "MenuItem_Bone_LinkOp";
            this.MenuItem_Bone_LinkOp.Size = new System.Drawing.Size(271, 22);
            this.MenuItem_Bone_LinkOp.Text = "操作(付与)ボーンの作成(&A)";
            this.MenuItem_Bone_LinkOp.Click += new System.EventHandler(this.MenuItem_Bone_LinkOp_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(268, 6);
            // 
            // MenuItem_CreateBodyJoint_NotUnVisible
            // 
            this.MenuItem_CreateBodyJoint_NotUnVisible.Checked = true;
            this.MenuItem_CreateBodyJoint_NotUnVisible.CheckOnClick = true;
            this.MenuItem_CreateBodyJoint_NotUnVisible.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_CreateBodyJoint_NotUnVisible.Name = "MenuItem_CreateBodyJoint_NotUnVisible";
            this.MenuItem_CreateBodyJoint_NotUnVisible.Size = new System.Drawing.Size(271, 22);
            this.MenuItem_CreateBodyJoint_NotUnVisible.Text = "非表示ボーンは剛体／Joint作成不可(&V)";
            // 
            // MenuItem_CreateBody_Bone
            // 
            this.MenuItem_CreateBody_Bone.Name = "MenuItem_CreateBody_Bone";
            this.MenuItem_CreateBody_Bone.Size = new System.Drawing.Size(271, 22);
            this.MenuItem_CreateBody_Bone.Text = "基礎剛体の作成 - ボーン追従(&B)";
            this.MenuItem_CreateBody_Bone.Click += new System.EventHandler(this.MenuItem_CreateBody_Bone_Click);
            // 
            // MenuItem_CreateBody_Calc
            // 
            this.MenuItem_CreateBody_Calc.Name = "MenuItem_CreateBody_Calc";
            this.MenuItem_CreateBody_Calc.Size = new System.Drawing.Size(271, 22);
            this.MenuItem_CreateBody_Calc.Text = "基礎剛体の作成 - 物理演算(&P)";
            this.MenuItem_CreateBody_Calc.Click += new System.EventHandler(this.MenuItem_CreateBody_Calc_Click);
            // 
            // MenuItem_CreateJoint
            // 
            this.MenuItem_CreateJoint.Name = "MenuItem_CreateJoint";
            this.MenuItem_CreateJoint.Size = new System.Drawing.Size(271, 22);
            this.MenuItem_CreateJoint.Text = "基礎Jointの作成(&J)";
            this.MenuItem_CreateJoint.Click += new System.EventHandler(this.MenuItem_CreateJoint_Click);
            // 
            // MenuItem_CreateBodyJoint
            // 
            this.MenuItem_CreateBodyJoint.Name = "MenuItem_CreateBodyJoint";
            this.MenuItem_CreateBodyJoint.Size = new System.Drawing.Size(271, 22);
            this.MenuItem_CreateBodyJoint.Text = "基礎剛体／連結Jointの作成(&X)";
            this.MenuItem_CreateBodyJoint.Click += new System.EventHandler(this.MenuItem_CreateBodyJoint_Click);
            // 
            // toolStripMenuItem43
            // 
            this.toolStripMenuItem43.Name = "toolStripMenuItem43";
            this.toolStripMenuItem43.Size = new System.Drawing.Size(268, 6);
            // 
            // MenuItem_Bone_FixAxis
            // 
            this.MenuItem_Bone_FixAxis.Name = "MenuItem_Bone_FixAxis";
            this.MenuItem_Bone_FixAxis.Size = new System.Drawing.Size(271, 22);
            this.MenuItem_Bone_FixAxis.Text = "表示先方向へ軸制限(&F)";
            this.MenuItem_Bone_FixAxis.Click += new System.EventHandler(this.MenuItem_Bone_FixAxis_Click);
            // 
            // MenuItem_Bone_DirCopy
            // 
            this.MenuItem_Bone_DirCopy.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Bone_DirCopy_To,
            this.MenuItem_Bone_DirCopy_Parent,
            this.toolStripMenuItem59,
            this.MenuItem_Bone_DirCopy_Fix,
            this.toolStripMenuItem61,
            this.MenuItem_Bone_DirCopy_LocalX,
            this.MenuItem_Bone_DirCopy_LocalY,
            this.MenuItem_Bone_DirCopy_LocalZ});
            this.MenuItem_Bone_DirCopy.Name = "MenuItem_Bone_DirCopy";
            this.MenuItem_Bone_DirCopy.Size = new System.Drawing.Size(271, 22);
            this.MenuItem_Bone_DirCopy.Text = "軸値のベクトルコピー(&U)";
            // 
            // MenuItem_Bone_DirCopy_To
            // 
            this.MenuItem_Bone_DirCopy_To.Name = "MenuItem_Bone_DirCopy_To";
            this.MenuItem_Bone_DirCopy_To.Size = new System.Drawing.Size(149, 22);
            this.MenuItem_Bone_DirCopy_To.Text = "表示先(&T)";
            this.MenuItem_Bone_DirCopy_To.Click += new System.EventHandler(this.MenuItem_Bone_DirCopy_To_Click);
            // 
            // MenuItem_Bone_DirCopy_Parent
            // 
            this.MenuItem_Bone_DirCopy_Parent.Name = "MenuItem_Bone_DirCopy_Parent";
            this.MenuItem_Bone_DirCopy_Parent.Size = new System.Drawing.Size(149, 22);
            this.MenuItem_Bone_DirCopy_Parent.Text = "親方向(&P)";
            this.MenuItem_Bone_DirCopy_Parent.Click += new System.EventHandler(this.MenuItem_Bone_DirCopy_Parent_Click);
            // 
            // toolStripMenuItem59
            // 
            this.toolStripMenuItem59.Name = "toolStripMenuItem59";
            this.toolStripMenuItem59.Size = new System.Drawing.Size(146, 6);
            // 
            // MenuItem_Bone_DirCopy_Fix
            // 
            this.MenuItem_Bone_DirCopy_Fix.Name = "MenuItem_Bone_DirCopy_Fix";
            this.MenuItem_Bone_DirCopy_Fix.Size = new System.Drawing.Size(149, 22);
            this.MenuItem_Bone_DirCopy_Fix.Text = "制限軸(&F)";
            this.MenuItem_Bone_DirCopy_Fix.Click += new System.EventHandler(this.MenuItem_Bone_DirCopy_Fix_Click);
            // 
            // toolStripMenuItem61
            // 
            this.toolStripMenuItem61.Name = "toolStripMenuItem61";
            this.toolStripMenuItem61.Size = new System.Drawing.Size(146, 6);
            // 
            // MenuItem_Bone_DirCopy_LocalX
            // 
            this.MenuItem_Bone_DirCopy_LocalX.Name = "MenuItem_Bone_DirCopy_LocalX";
            this.MenuItem_Bone_DirCopy_LocalX.Size = new System.Drawing.Size(149, 22);
            this.MenuItem_Bone_DirCopy_LocalX.Text = "ローカル軸-X(&X)";
            this.MenuItem_Bone_DirCopy_LocalX.Click += new System.EventHandler(this.MenuItem_Bone_DirCopy_LocalX_Click);
            // 
            // MenuItem_Bone_DirCopy_LocalY
            // 
            this.MenuItem_Bone_DirCopy_LocalY.Name = "MenuItem_Bone_DirCopy_LocalY";
            this.MenuItem_Bone_DirCopy_LocalY.Size = new System.Drawing.Size(149, 22);
            this.MenuItem_Bone_DirCopy_LocalY.Text = "ローカル軸-Y(&Y)";
            this.MenuItem_Bone_DirCopy_LocalY.Click += new System.EventHandler(this.MenuItem_Bone_DirCopy_LocalY_Click);
            // 
            // MenuItem_Bone_DirCopy_LocalZ
            // 
            this.MenuItem_Bone_DirCopy_LocalZ.Name = "MenuItem_Bone_DirCopy_LocalZ";
            this.MenuItem_Bone_DirCopy_LocalZ.Size = new System.Drawing.Size(149, 22);
            this.MenuItem_Bone_DirCopy_LocalZ.Text = "ローカル軸-Z(&Z)";
            this.MenuItem_Bone_DirCopy_LocalZ.Click += new System.EventHandler(this.MenuItem_Bone_DirCopy_LocalZ_Click);
            // 
            // toolStripMenuItem46
            // 
            this.toolStripMenuItem46.Name = "toolStripMenuItem46";
            this.toolStripMenuItem46.Size = new System.Drawing.Size(268, 6);
            // 
            // MenuItem_Bone_SetLocal
            // 
            this.MenuItem_Bone_SetLocal.Name = "MenuItem_Bone_SetLocal";
            this.MenuItem_Bone_SetLocal.Size = new System.Drawing.Size(271, 22);
            this.MenuItem_Bone_SetLocal.Text = "ローカル軸の簡易設定(&L)";
            this.MenuItem_Bone_SetLocal.Click += new System.EventHandler(this.MenuItem_Bone_SetLocal_Click);
            // 
            // MenuItem_Bone_ResetLocal
            // 
            this.MenuItem_Bone_ResetLocal.Name = "MenuItem_Bone_ResetLocal";
            this.MenuItem_Bone_ResetLocal.Size = new System.Drawing.Size(271, 22);
            this.MenuItem_Bone_ResetLocal.Text = "ローカル軸初期化(&K)";
            this.MenuItem_Bone_ResetLocal.Click += new System.EventHandler(this.MenuItem_Bone_ResetLocal_Click);
            // 
            // toolStripMenuItem17
            // 
            this.toolStripMenuItem17.Name = "toolStripMenuItem17";
            this.toolStripMenuItem17.Size = new System.Drawing.Size(243, 6);
            // 
            // MenuItem_Normal
            // 
            this.MenuItem_Normal.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Normal_Avg,
            this.MenuItem_Normal_NearAvg,
            this.toolStripMenuItem18,
            this.MenuItem_Normal_AvgFaceNormal,
            this.toolStripMenuItem45,
            this.MenuItem_Normal_Normalize,
            this.MenuItem_Normal_Reverse,
            this.toolStripMenuItem58,
            this.MenuItem_Normal_Copy});
            this.MenuItem_Normal.Name = "MenuItem_Normal";
            this.MenuItem_Normal.Size = new System.Drawing.Size(246, 22);
            this.MenuItem_Normal.Text = "法線関連(&N)";
            // 
            // MenuItem_Normal_Avg
            // 
            this.MenuItem_Normal_Avg.Name = "MenuItem_Normal_Avg";
            this.MenuItem_Normal_Avg.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.B | System.Windows.Forms.Keys.Control)));
            this.MenuItem_Normal_Avg.Size = new System.Drawing.Size(252, 22);
            this.MenuItem_Normal_Avg.Text = "選択法線の平均化(&A)";
            this.MenuItem_Normal_Avg.Click += new System.EventHandler(this.MenuItem_Normal_Avg_Click);
            // 
            // MenuItem_Normal_NearAvg
            // 
            this.MenuItem_Normal_NearAvg.Name = "MenuItem_Normal_NearAvg";
            this.MenuItem_Normal_NearAvg.Size = new System.Drawing.Size(252, 22);
            this.MenuItem_Normal_NearAvg.Text = "近傍頂点の法線平均化(&V)";
            this.MenuItem_Normal_NearAvg.Click += new System.EventHandler(this.MenuItem_Normal_NearAvg_Click);
            // 
            // toolStripMenuItem18
            // 
            this.toolStripMenuItem18.Name = "toolStripMenuItem18";
            this.toolStripMenuItem18.Size = new System.Drawing.Size(249, 6);
            // 
            // MenuItem_Normal_AvgFaceNormal
            // 
            this.MenuItem_Normal_AvgFaceNormal.Name = "MenuItem_Normal_AvgFaceNormal";
            this.MenuItem_Normal_AvgFaceNormal.Size = new System.Drawing.Size(252, 22);
            this.MenuItem_Normal_AvgFaceNormal.Text = "選択法線の平均面法線設定(&F)";
            this.MenuItem_Normal_AvgFaceNormal.Click += new System.EventHandler(this.MenuItem_Normal_AvgFaceNormal_Click);
            // 
            // toolStripMenuItem45
            // 
            this.toolStripMenuItem45.Name = "toolStripMenuItem45";
            this.toolStripMenuItem45.Size = new System.Drawing.Size(249, 6);
            // 
            // MenuItem_Normal_Normalize
            // 
            this.MenuItem_Normal_Normalize.Name = "MenuItem_Normal_Normalize";
            this.MenuItem_Normal_Normalize.Size = new System.Drawing.Size(252, 22);
            this.MenuItem_Normal_Normalize.Text = "選択法線の正規化(&N)";
            this.MenuItem_Normal_Normalize.Click += new System.EventHandler(this.MenuItem_Normal_Normalize_Click);
            // 
            // MenuItem_Normal_Reverse
            // 
            this.MenuItem_Normal_Reverse.Name = "MenuItem_Normal_Reverse";
            this.MenuItem_Normal_Reverse.Size = new System.Drawing.Size(252, 22);
            this.MenuItem_Normal_Reverse.Text = "選択法線反転(&R)";
            this.MenuItem_Normal_Reverse.Click += new System.EventHandler(this.MenuItem_Normal_Reverse_Click);
            // 
            // toolStripMenuItem58
            // 
            this.toolStripMenuItem58.Name = "toolStripMenuItem58";
            this.toolStripMenuItem58.Size = new System.Drawing.Size(249, 6);
            // 
            // MenuItem_Normal_Copy
            // 
            this.MenuItem_Normal_Copy.Name = "MenuItem_Normal_Copy";
            this.MenuItem_Normal_Copy.Size = new System.Drawing.Size(252, 22);
            this.MenuItem_Normal_Copy.Text = "選択法線(平均値)のベクトルコピー(&C)";
            this.MenuItem_Normal_Copy.Click += new System.EventHandler(this.MenuItem_Normal_Copy_Click);
            // 
            // MenuItem_ShowNonEdge
            // 
            this.MenuItem_ShowNonEdge.Name = "MenuItem_ShowNonEdge";
            this.MenuItem_ShowNonEdge.Size = new System.Drawing.Size(246, 22);
            this.MenuItem_ShowNonEdge.Text = "エッジ倍率変更頂点を表示(&E)";
            this.MenuItem_ShowNonEdge.Click += new System.EventHandler(this.MenuItem_ShowNonEdge_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(243, 6);
            // 
            // MenuItem_MorphEdit
            // 
            this.MenuItem_MorphEdit.Name = "MenuItem_MorphEdit";
            this.MenuItem_MorphEdit.Size = new System.Drawing.Size(246, 22);
            this.MenuItem_MorphEdit.Text = "モーフ編集(&K)";
            this.MenuItem_MorphEdit.Click += new System.EventHandler(this.MenuItem_MorphEdit_Click);
            // 
            // MenuItem_UVSkin
            // 
            this.MenuItem_UVSkin.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_UVSkinCreate,
            this.toolStripMenuItem48,
            this.MenuItem_UVSkin_JoinTex});
            this.MenuItem_UVSkin.Name = "MenuItem_UVSkin";
            this.MenuItem_UVSkin.Size = new System.Drawing.Size(246, 22);
            this.MenuItem_UVSkin.Text = "UV表情作成(&S)";
            // 
            // MenuItem_UVSkinCreate
            // 
            this.MenuItem_UVSkinCreate.Name = "MenuItem_UVSkinCreate";
            this.MenuItem_UVSkinCreate.Size = new System.Drawing.Size(158, 22);
            this.MenuItem_UVSkinCreate.Text = "UVモーフ作成(&M)";
            this.MenuItem_UVSkinCreate.Click += new System.EventHandler(this.MenuItem_UVSkinCreate_Click);
            // 
            // toolStripMenuItem48
            // 
            this.toolStripMenuItem48.Name = "toolStripMenuItem48";
            this.toolStripMenuItem48.Size = new System.Drawing.Size(155, 6);
            // 
            // MenuItem_UVSkin_JoinTex
            // 
            this.MenuItem_UVSkin_JoinTex.Name = "MenuItem_UVSkin_JoinTex";
            this.MenuItem_UVSkin_JoinTex.Size = new System.Drawing.Size(158, 22);
            this.MenuItem_UVSkin_JoinTex.Text = "複合画像作成(&J)";
            this.MenuItem_UVSkin_JoinTex.Click += new System.EventHandler(this.MenuItem_UVSkin_JoinTex_Click);
            // 
            // toolStripMenuItem47
            // 
            this.toolStripMenuItem47.Name = "toolStripMenuItem47";
            this.toolStripMenuItem47.Size = new System.Drawing.Size(243, 6);
            // 
            // MenuItem_Weight
            // 
            this.MenuItem_Weight.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_EditAnchor,
            this.toolStripMenuItem51,
            this.MenuItem_Weight_Init,
            this.MenuItem_Weight_SelectedInit,
            this.toolStripMenuItem9,
            this.MenuItem_Weight_Average,
            this.MenuItem_Weight_AverageWeek,
            this.MenuItem_Weight_AverageWeekValue,
            this.toolStripSeparator8,
            this.MenuItem_Weight_SetAll,
            this.toolStripMenuItem15,
            this.MenuItem_TransSync_SendSnapshot,
            this.toolStripMenuItem11,
            this.MenuItem_SelectHalfModel,
            this.MenuItem_Weight_MirrorVertex,
            this.toolStripMenuItem41,
            this.MenuItem_Weight_SDEF,
            this.MenuItem_Weight_QDEF,
            this.MenuItem_Weight_BDEF});
            this.MenuItem_Weight.Name = "MenuItem_Weight";
            this.MenuItem_Weight.Size = new System.Drawing.Size(246, 22);
            this.MenuItem_Weight.Text = "ウェイト関連(&W)";
            // 
            // MenuItem_EditAnchor
            // 
            this.MenuItem_EditAnchor.Name = "MenuItem_EditAnchor";
            this.MenuItem_EditAnchor.ShortcutKeys = System.Windows.Forms.Keys.F10;
            this.MenuItem_EditAnchor.Size = new System.Drawing.Size(294, 22);
            this.MenuItem_EditAnchor.Text = "ウェイトアンカー編集(&K)";
            this.MenuItem_EditAnchor.Click += new System.EventHandler(this.MenuItem_EditAnchor_Click);
            // 
            // toolStripMenuItem51
            // 
            this.toolStripMenuItem51.Name = "toolStripMenuItem51";
            this.toolStripMenuItem51.Size = new System.Drawing.Size(291, 6);
            // 
            // MenuItem_Weight_Init
            // 
            this.MenuItem_Weight_Init.Name = "MenuItem_Weight_Init";
            this.MenuItem_Weight_Init.Size = new System.Drawing.Size(294, 22);
            this.MenuItem_Weight_Init.Text = "全てのウェイトを初期化(&I)";
            this.MenuItem_Weight_Init.Click += new System.EventHandler(this.MenuItem_Weight_Init_Click);
            // 
            // MenuItem_Weight_SelectedInit
            // 
            this.MenuItem_Weight_SelectedInit.Name = "MenuItem_Weight_SelectedInit";
            this.MenuItem_Weight_SelectedInit.Size = new System.Drawing.Size(294, 22);
            this.MenuItem_Weight_SelectedInit.Text = "選択頂点をウェイト初期化(J)";
            this.MenuItem_Weight_SelectedInit.Click += new System.EventHandler(this.MenuItem_Weight_SelectedInit_Click);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(291, 6);
            // 
            // MenuItem_Weight_Average
            // 
            this.MenuItem_Weight_Average.Name = "MenuItem_Weight_Average";
            this.MenuItem_Weight_Average.Size = new System.Drawing.Size(294, 22);
            this.MenuItem_Weight_Average.Text = "選択頂点のウェイトを平均化(&A)";
            this.MenuItem_Weight_Average.Click += new System.EventHandler(this.MenuItem_Weight_Average_Click);
            // 
            // MenuItem_Weight_AverageWeek
            // 
            this.MenuItem_Weight_AverageWeek.Name = "MenuItem_Weight_AverageWeek";
            this.MenuItem_Weight_AverageWeek.Size = new System.Drawing.Size(294, 22);
            this.MenuItem_Weight_AverageWeek.Text = "選択頂点のウェイトを平滑化(&B)";
            this.MenuItem_Weight_AverageWeek.Click += new System.EventHandler(this.MenuItem_Weight_AverageWeek_Click);
            // 
            // MenuItem_Weight_AverageWeekValue
            // 
            this.MenuItem_Weight_AverageWeekValue.Name = "MenuItem_Weight_AverageWeekValue";
            this.MenuItem_Weight_AverageWeekValue.Size = new System.Drawing.Size(294, 22);
            this.MenuItem_Weight_AverageWeekValue.Text = "選択頂点のウェイトを平滑化-値指定(&C)";
            this.MenuItem_Weight_AverageWeekValue.Click += new System.EventHandler(this.MenuItem_Weight_AverageWeekValue_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(291, 6);
            // 
            // MenuItem_Weight_SetAll
            // 
            this.MenuItem_Weight_SetAll.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Weight_SetAtPosition,
            this.MenuItem_Weight_SetAtAxis,
            this.toolStripMenuItem55,
            this.MenuItem_Weight_Set_OnlySelectedBone,
            this.MenuItem_Weight_Set_AtFace});
            this.MenuItem_Weight_SetAll.Name = "MenuItem_Weight_SetAll";
            this.MenuItem_Weight_SetAll.Size = new System.Drawing.Size(294, 22);
            this.MenuItem_Weight_SetAll.Text = "選択頂点を近位置ボーンでウェイト設定(&P)";
            // 
            // MenuItem_Weight_SetAtPosition
            // 
            this.MenuItem_Weight_SetAtPosition.Name = "MenuItem_Weight_SetAtPosition";
            this.MenuItem_Weight_SetAtPosition.Size = new System.Drawing.Size(196, 22);
            this.MenuItem_Weight_SetAtPosition.Text = "ボーン位置基準(&P)";
            this.MenuItem_Weight_SetAtPosition.Click += new System.EventHandler(this.MenuItem_Weight_SetAtPosition_Click);
            // 
            // MenuItem_Weight_SetAtAxis
            // 
            this.MenuItem_Weight_SetAtAxis.Name = "MenuItem_Weight_SetAtAxis";
            this.MenuItem_Weight_SetAtAxis.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.M | System.Windows.Forms.Keys.Control)));
            this.MenuItem_Weight_SetAtAxis.Size = new System.Drawing.Size(196, 22);
            this.MenuItem_Weight_SetAtAxis.Text = "ボーン軸基準(&X)";
            this.MenuItem_Weight_SetAtAxis.Click += new System.EventHandler(this.MenuItem_Weight_SetAtAxis_Click);
            // 
            // toolStripMenuItem55
            // 
            this.toolStripMenuItem55.Name = "toolStripMenuItem55";
            this.toolStripMenuItem55.Size = new System.Drawing.Size(193, 6);
            // 
            // MenuItem_Weight_Set_OnlySelectedBone
            // 
            this.MenuItem_Weight_Set_OnlySelectedBone.Checked = true;
            this.MenuItem_Weight_Set_OnlySelectedBone.CheckOnClick = true;
            this.MenuItem_Weight_Set_OnlySelectedBone.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_Weight_Set_OnlySelectedBone.Name = "MenuItem_Weight_Set_OnlySelectedBone";
            this.MenuItem_Weight_Set_OnlySelectedBone.Size = new System.Drawing.Size(196, 22);
            this.MenuItem_Weight_Set_OnlySelectedBone.Text = "選択ボーンのみ(&B)";
            // 
            // MenuItem_Weight_Set_AtFace
            // 
            this.MenuItem_Weight_Set_AtFace.CheckOnClick = true;
            this.MenuItem_Weight_Set_AtFace.Name = "MenuItem_Weight_Set_AtFace";
            this.MenuItem_Weight_Set_AtFace.Size = new System.Drawing.Size(196, 22);
            this.MenuItem_Weight_Set_AtFace.Text = "面単位／裏側優先(&F)";
            // 
            // toolStripMenuItem15
            // 
            this.toolStripMenuItem15.Name = "toolStripMenuItem15";
            this.toolStripMenuItem15.Size = new System.Drawing.Size(291, 6);
            // 
            // MenuItem_TransSync_SendSnapshot
            // 
            this.MenuItem_TransSync_SendSnapshot.Name = "MenuItem_TransSync_SendSnapshot";
            this.MenuItem_TransSync_SendSnapshot.Size = new System.Drawing.Size(294, 22);
            this.MenuItem_TransSync_SendSnapshot.Text = "変形同期開始時の形状を個別記憶へ送る(&E)";
            this.MenuItem_TransSync_SendSnapshot.Click += new System.EventHandler(this.MenuItem_TransSync_SendSnapshot_Click);
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem11.Size = new System.Drawing.Size(291, 6);
            // 
            // MenuItem_SelectHalfModel
            // 
            this.MenuItem_SelectHalfModel.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_SelectHalfModel_Right,
            this.MenuItem_SelectHalfModel_Left});
            this.MenuItem_SelectHalfModel.Name = "MenuItem_SelectHalfModel";
            this.MenuItem_SelectHalfModel.Size = new System.Drawing.Size(294, 22);
            this.MenuItem_SelectHalfModel.Text = "半モデルの頂点選択(&S)";
            // 
            // MenuItem_SelectHalfModel_Right
            // 
            this.MenuItem_SelectHalfModel_Right.Name = "MenuItem_SelectHalfModel_Right";
            this.MenuItem_SelectHalfModel_Right.Size = new System.Drawing.Size(194, 22);
            this.MenuItem_SelectHalfModel_Right.Text = "モデル右側-正面左側(&R)";
            this.MenuItem_SelectHalfModel_Right.Click += new System.EventHandler(this.MenuItem_SelectHalfModel_Right_Click);
            // 
            // MenuItem_SelectHalfModel_Left
            // 
            this.MenuItem_SelectHalfModel_Left.Name = "MenuItem_SelectHalfModel_Left";
            this.MenuItem_SelectHalfModel_Left.Size = new System.Drawing.Size(194, 22);
            this.MenuItem_SelectHalfModel_Left.Text = "モデル左側-正面右側(&L)";
            this.MenuItem_SelectHalfModel_Left.Click += new System.EventHandler(this.MenuItem_SelectHalfModel_Left_Click);
            // 
            // MenuItem_Weight_MirrorVertex
            // 
            this.MenuItem_Weight_MirrorVertex.Name = "MenuItem_Weight_MirrorVertex";
            this.MenuItem_Weight_MirrorVertex.Size = new System.Drawing.Size(294, 22);
            this.MenuItem_Weight_MirrorVertex.Text = "選択頂点を鏡像からウェイト設定(&N)";
            this.MenuItem_Weight_MirrorVertex.Click += new System.EventHandler(this.MenuItem_Weight_MirrorVertex_Click);
            // 
            // toolStripMenuItem41
            // 
            this.toolStripMenuItem41.Name = "toolStripMenuItem41";
            this.toolStripMenuItem41.Size = new System.Drawing.Size(291, 6);
            // 
            // MenuItem_Weight_SDEF
            // 
            this.MenuItem_Weight_SDEF.Name = "MenuItem_Weight_SDEF";
            this.MenuItem_Weight_SDEF.Size = new System.Drawing.Size(294, 22);
            this.MenuItem_Weight_SDEF.Text = "選択頂点をSDEF設定(&D)";
            this.MenuItem_Weight_SDEF.Click += new System.EventHandler(this.MenuItem_Weight_SDEF_Click);
            // 
            // MenuItem_Weight_QDEF
            // 
            this.MenuItem_Weight_QDEF.Name = "MenuItem_Weight_QDEF";
            this.MenuItem_Weight_QDEF.Size = new System.Drawing.Size(294, 22);
            this.MenuItem_Weight_QDEF.Text = "選択頂点をQDEF設定(&Q)";
            this.MenuItem_Weight_QDEF.Click += new System.EventHandler(this.MenuItem_Weight_QDEF_Click);
            // 
            // MenuItem_Weight_BDEF
            // 
            this.MenuItem_Weight_BDEF.Name = "MenuItem_Weight_BDEF";
            this.MenuItem_Weight_BDEF.Size = new System.Drawing.Size(294, 22);
            this.MenuItem_Weight_BDEF.Text = "選択頂点をBDEFへ戻す(&B)";
            this.MenuItem_Weight_BDEF.Click += new System.EventHandler(this.MenuItem_Weight_BDEF_Click);
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.toolStripMenuItem12.Size = new System.Drawing.Size(243, 6);
            // 
            // MenuItem_MirrorModel
            // 
            this.MenuItem_MirrorModel.Name = "MenuItem_MirrorModel";
            this.MenuItem_MirrorModel.Size = new System.Drawing.Size(246, 22);
            this.MenuItem_MirrorModel.Text = "モデルの鏡像化(&M)";
            this.MenuItem_MirrorModel.Click += new System.EventHandler(this.MenuItem_MirrorModel_Click);
            // 
            // toolStripMenuItem26
            // 
            this.toolStripMenuItem26.Name = "toolStripMenuItem26";
            this.toolStripMenuItem26.Size = new System.Drawing.Size(243, 6);
            // 
            // MenuItem_PrimitiveView
            // 
            this.MenuItem_PrimitiveView.Name = "MenuItem_PrimitiveView";
            this.MenuItem_PrimitiveView.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.P | System.Windows.Forms.Keys.Control)));
            this.MenuItem_PrimitiveView.Size = new System.Drawing.Size(246, 22);
            this.MenuItem_PrimitiveView.Text = "簡易プリミティブ追加(&E)";
            this.MenuItem_PrimitiveView.Click += new System.EventHandler(this.MenuItem_PrimitiveView_Click);
            // 
            // MenuItem_View
            // 
            this.MenuItem_View.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Config,
            this.toolStripMenuItem21,
            this.MenuItem_CameraRotateOrg,
            this.MenuItem_CameraSync,
            this.toolStripMenuItem28,
            this.MenuItem_MultiView,
            this.MenuItem_SplitView,
            this.toolStripMenuItem20,
            this.MenuItem_ObjectSelect,
            this.toolStripMenuItem22,
            this.MenuItem_VertexShow,
            this.MenuItem_ObjectEdit,
            this.MenuItem_ObjectEdit_Snapshot,
            this.MenuItem_ExtensionEdit,
            this.toolStripMenuItem32,
            this.MenuItem_WeightMapping,
            this.MenuItem_WeightMapping_TransSync,
            this.toolStripMenuItem4,
            this.MenuItem_VertexGuide,
            this.MenuItem_SubView,
            this.toolStripMenuItem8,
            this.MenuItem_EffectDraw,
            this.MenuItem_EffectSetting,
            this.toolStripMenuItem54,
            this.MenuItem_ChildCtrl,
            this.toolStripMenuItem53,
            this.MenuItem_TransformView});
            this.MenuItem_View.Name = "MenuItem_View";
            this.MenuItem_View.Size = new System.Drawing.Size(58, 23);
            this.MenuItem_View.Text = "表示(&V)";
            // 
            // MenuItem_Config
            // 
            this.MenuItem_Config.Name = "MenuItem_Config";
            this.MenuItem_Config.ShortcutKeys = System.Windows.Forms.Keys.F1;
            this.MenuItem_Config.Size = new System.Drawing.Size(216, 22);
            this.MenuItem_Config.Text = "表示設定(&S)";
            this.MenuItem_Config.Click += new System.EventHandler(this.MenuItem_Config_Click);
            // 
            // toolStripMenuItem21
            // 
            this.toolStripMenuItem21.Name = "toolStripMenuItem21";
            this.toolStripMenuItem21.Size = new System.Drawing.Size(213, 6);
            // 
            // MenuItem_CameraRotateOrg
            // 
            this.MenuItem_CameraRotateOrg.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_CameraRotateOrg_Init,
            this.MenuItem_CameraRotate_Sep1,
            this.MenuItem_CameraRotateOrg_Vertex,
            this.MenuItem_CameraRotateOrg_Bone,
            this.MenuItem_CameraRotateOrg_Face,
            this.MenuItem_CameraRotate_Sep2,
            this.MenuItem_CameraRotateOrg_VCopy,
            this.MenuItem_CameraRotate_Sep3,
            this.MenuItem_CameraRotateOrg_ShowUI});
            this.MenuItem_CameraRotateOrg.Name = "MenuItem_CameraRotateOrg";
            this.MenuItem_CameraRotateOrg.Size = new System.Drawing.Size(216, 22);
            this.MenuItem_CameraRotateOrg.Text = "視点の回転中心(&C)";
            // 
            // MenuItem_CameraRotateOrg_Init
            // 
            this.MenuItem_CameraRotateOrg_Init.Name = "MenuItem_CameraRotateOrg_Init";
            this.MenuItem_CameraRotateOrg_Init.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.ShiftKey) 
            | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.Control)));
            this.MenuItem_CameraRotateOrg_Init.Size = new System.Drawing.Size(234, 22);
            this.MenuItem_CameraRotateOrg_Init.Text = "初期化(&I)";
            this.MenuItem_CameraRotateOrg_Init.Click += new System.EventHandler(this.MenuItem_CameraRotateOrg_Init_Click);
            // 
            // MenuItem_CameraRotate_Sep1
            // 
            this.MenuItem_CameraRotate_Sep1.Name = "MenuItem_CameraRotate_Sep1";
            this.MenuItem_CameraRotate_Sep1.Size = new System.Drawing.Size(231, 6);
            // 
            // MenuItem_CameraRotateOrg_Vertex
            // 
            this.MenuItem_CameraRotateOrg_Vertex.Name = "MenuItem_CameraRotateOrg_Vertex";
            this.MenuItem_CameraRotateOrg_Vertex.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.ShiftKey) 
            | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.Control)));
            this.MenuItem_CameraRotateOrg_Vertex.Size = new System.Drawing.Size(234, 22);
            this.MenuItem_CameraRotateOrg_Vertex.Text = "選択頂点(&V)";
            this.MenuItem_CameraRotateOrg_Vertex.Click += new System.EventHandler(this.MenuItem_CameraRotateOrg_Vertex_Click);
            // 
            // MenuItem_CameraRotateOrg_Bone
            // 
            this.MenuItem_CameraRotateOrg_Bone.Name = "MenuItem_CameraRotateOrg_Bone";
            this.MenuItem_CameraRotateOrg_Bone.ShortcutKeys = ((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.RButton) 
            | System.Windows.Forms.Keys.ShiftKey) 
            | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.Control)));
            this.MenuItem_CameraRotateOrg_Bone.Size = new System.Drawing.Size(234, 22);
            this.MenuItem_CameraRotateOrg_Bone.Text = "選択ボーン(&B)";
            this.MenuItem_CameraRotateOrg_Bone.Click += new System.EventHandler(this.MenuItem_CameraRotateOrg_Bone_Click);
            // 
            // MenuItem_CameraRotateOrg_Face
            // 
            this.MenuItem_CameraRotateOrg_Face.Name = "MenuItem_CameraRotateOrg_Face";
            this.MenuItem_CameraRotateOrg_Face.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.MButton | System.Windows.Forms.Keys.ShiftKey) 
            | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.Control)));
            this.MenuItem_CameraRotateOrg_Face.Size = new System.Drawing.Size(234, 22);
            this.MenuItem_CameraRotateOrg_Face.Text = "選択面 - 面正面配置(&F)";
            this.MenuItem_CameraRotateOrg_Face.Click += new System.EventHandler(this.MenuItem_CameraRotateOrg_Face_Click);
            // 
            // MenuItem_CameraRotate_Sep2
            // 
            this.MenuItem_CameraRotate_Sep2.Name = "MenuItem_CameraRotate_Sep2";
            this.MenuItem_CameraRotate_Sep2.Size = new System.Drawing.Size(231, 6);
            // 
            // MenuItem_CameraRotateOrg_VCopy
            // 
            this.MenuItem_CameraRotateOrg_VCopy.Name = "MenuItem_CameraRotateOrg_VCopy";
            this.MenuItem_CameraRotateOrg_VCopy.ShortcutKeys = ((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.MButton) 
            | System.Windows.Forms.Keys.ShiftKey) 
            | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.Control)));
            this.MenuItem_CameraRotateOrg_VCopy.Size = new System.Drawing.Size(234, 22);
            this.MenuItem_CameraRotateOrg_VCopy.Text = "ベクトルコピー位置(&P)";
            this.MenuItem_CameraRotateOrg_VCopy.Click += new System.EventHandler(this.MenuItem_CameraRotateOrg_VCopy_Click);
            // 
            // MenuItem_CameraRotate_Sep3
            // 
            this.MenuItem_CameraRotate_Sep3.Name = "MenuItem_CameraRotate_Sep3";
            this.MenuItem_CameraRotate_Sep3.Size = new System.Drawing.Size(231, 6);
            // 
            // MenuItem_CameraRotateOrg_ShowUI
            // 
            this.MenuItem_CameraRotateOrg_ShowUI.Name = "MenuItem_CameraRotateOrg_ShowUI";
            this.MenuItem_CameraRotateOrg_ShowUI.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.ShiftKey | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.Control)));
            this.MenuItem_CameraRotateOrg_ShowUI.Size = new System.Drawing.Size(234, 22);
            this.MenuItem_CameraRotateOrg_ShowUI.Text = "回転中心表示(&O)";
            this.MenuItem_CameraRotateOrg_ShowUI.Click += new System.EventHandler(this.MenuItem_CameraRotateOrg_ShowUI_Click);
            // 
            // MenuItem_CameraSync
            // 
            this.MenuItem_CameraSync.Name = "MenuItem_CameraSync";
            this.MenuItem_CameraSync.Size = new System.Drawing.Size(216, 22);
            this.MenuItem_CameraSync.Text = "Sub／TransViewとカメラ同期";
            this.MenuItem_CameraSync.Click += new System.EventHandler(this.MenuItem_CameraSync_Click);
            // 
            // toolStripMenuItem28
            // 
            this.toolStripMenuItem28.Name = "toolStripMenuItem28";
            this.toolStripMenuItem28.Size = new System.Drawing.Size(213, 6);
            // 
            // MenuItem_MultiView
            // 
            this.MenuItem_MultiView.Name = "MenuItem_MultiView";
            this.MenuItem_MultiView.ShortcutKeys = System.Windows.Forms.Keys.F12;
            this.MenuItem_MultiView.Size = new System.Drawing.Size(216, 22);
            this.MenuItem_MultiView.Text = "4画面モード(&M)";
            this.MenuItem_MultiView.Click += new System.EventHandler(this.MenuItem_MultiView_Click);
            // 
            // MenuItem_SplitView
            // 
            this.MenuItem_SplitView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_InitSplit,
            this.toolStripMenuItem29,
            this.MenuItem_FixSplitBorder,
            this.toolStripMenuItem30,
            this.MenuItem_SyncMultiOrtho});
            this.MenuItem_SplitView.Name = "MenuItem_SplitView";
            this.MenuItem_SplitView.Size = new System.Drawing.Size(216, 22);
            this.MenuItem_SplitView.Text = "分割表示関連(&P)";
            // 
            // MenuItem_InitSplit
            // 
            this.MenuItem_InitSplit.Name = "MenuItem_InitSplit";
            this.MenuItem_InitSplit.Size = new System.Drawing.Size(220, 22);
            this.MenuItem_InitSplit.Text = "分割位置の初期化(&I)";
            this.MenuItem_InitSplit.Click += new System.EventHandler(this.MenuItem_InitSplit_Click);
            // 
            // toolStripMenuItem29
            // 
            this.toolStripMenuItem29.Name = "toolStripMenuItem29";
            this.toolStripMenuItem29.Size = new System.Drawing.Size(217, 6);
            // 
            // MenuItem_FixSplitBorder
            // 
            this.MenuItem_FixSplitBorder.CheckOnClick = true;
            this.MenuItem_FixSplitBorder.Name = "MenuItem_FixSplitBorder";
            this.MenuItem_FixSplitBorder.Size = new System.Drawing.Size(220, 22);
            this.MenuItem_FixSplitBorder.Text = "分割位置の固定(&F)";
            this.MenuItem_FixSplitBorder.Click += new System.EventHandler(this.MenuItem_FixSplitBorder_Click);
            // 
            // toolStripMenuItem30
            // 
            this.toolStripMenuItem30.Name = "toolStripMenuItem30";
            this.toolStripMenuItem30.Size = new System.Drawing.Size(217, 6);
            // 
            // MenuItem_SyncMultiOrtho
            // 
            this.MenuItem_SyncMultiOrtho.Checked = true;
            this.MenuItem_SyncMultiOrtho.CheckOnClick = true;
            this.MenuItem_SyncMultiOrtho.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_SyncMultiOrtho.Name = "MenuItem_SyncMultiOrtho";
            this.MenuItem_SyncMultiOrtho.Size = new System.Drawing.Size(220, 22);
            this.MenuItem_SyncMultiOrtho.Text = "固定方向画面のカメラ同期(&C)";
            this.MenuItem_SyncMultiOrtho.Click += new System.EventHandler(this.MenuItem_SyncMultiOrtho_Click);
            // 
            // toolStripMenuItem20
            // 
            this.toolStripMenuItem20.Name = "toolStripMenuItem20";
            this.toolStripMenuItem20.Size = new System.Drawing.Size(213, 6);
            // 
            // MenuItem_ObjectSelect
            // 
            this.MenuItem_ObjectSelect.Name = "MenuItem_ObjectSelect";
            this.MenuItem_ObjectSelect.ShortcutKeys = System.Windows.Forms.Keys.F2;
            this.MenuItem_ObjectSelect.Size = new System.Drawing.Size(216, 22);
            this.MenuItem_ObjectSelect.Text = "選択オブジェクト管理(&O)";
            this.MenuItem_ObjectSelect.Click += new System.EventHandler(this.MenuItem_ObjectSelect_Click);
            // 
            // toolStripMenuItem22
            // 
            this.toolStripMenuItem22.Name = "toolStripMenuItem22";
            this.toolStripMenuItem22.Size = new System.Drawing.Size(213, 6);
            // 
            // MenuItem_VertexShow
            // 
            this.MenuItem_VertexShow.Name = "MenuItem_VertexShow";
            this.MenuItem_VertexShow.ShortcutKeys = System.Windows.Forms.Keys.F3;
            this.MenuItem_VertexShow.Size = new System.Drawing.Size(216, 22);
            this.MenuItem_VertexShow.Text = "絞込み表示(&M)";
            this.MenuItem_VertexShow.Click += new System.EventHandler(this.MenuItem_VertexShow_Click);
            // 
            // MenuItem_ObjectEdit
            // 
            this.MenuItem_ObjectEdit.Name = "MenuItem_ObjectEdit";
            this.MenuItem_ObjectEdit.ShortcutKeys = System.Windows.Forms.Keys.F4;
            this.MenuItem_ObjectEdit.Size = new System.Drawing.Size(216, 22);
            this.MenuItem_ObjectEdit.Text = "オブジェクト操作(&E)";
            this.MenuItem_ObjectEdit.Click += new System.EventHandler(this.MenuItem_ObjectEdit_Click);
            // 
            // MenuItem_ObjectEdit_Snapshot
            // 
            this.MenuItem_ObjectEdit_Snapshot.Name = "MenuItem_ObjectEdit_Snapshot";
            this.MenuItem_ObjectEdit_Snapshot.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F4 | System.Windows.Forms.Keys.Control)));
            this.MenuItem_ObjectEdit_Snapshot.Size = new System.Drawing.Size(216, 22);
            this.MenuItem_ObjectEdit_Snapshot.Text = "+個別記憶(&P)";
            this.MenuItem_ObjectEdit_Snapshot.Click += new System.EventHandler(this.MenuItem_ObjectEdit_Snapshot_Click);
            // 
            // MenuItem_ExtensionEdit
            // 
            this.MenuItem_ExtensionEdit.Name = "MenuItem_ExtensionEdit";
            this.MenuItem_ExtensionEdit.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.MenuItem_ExtensionEdit.Size = new System.Drawing.Size(216, 22);
            this.MenuItem_ExtensionEdit.Text = "拡張編集(&X)";
            this.MenuItem_ExtensionEdit.Click += new System.EventHandler(this.MenuItem_ExtensionEdit_Click);
            // 
            // toolStripMenuItem32
            // 
            this.toolStripMenuItem32.Name = "toolStripMenuItem32";
            this.toolStripMenuItem32.Size = new System.Drawing.Size(213, 6);
            // 
            // MenuItem_WeightMapping
            // 
            this.MenuItem_WeightMapping.Name = "MenuItem_WeightMapping";
            this.MenuItem_WeightMapping.ShortcutKeys = System.Windows.Forms.Keys.F6;
            this.MenuItem_WeightMapping.Size = new System.Drawing.Size(216, 22);
            this.MenuItem_WeightMapping.Text = "ウェイト描画(W)";
            this.MenuItem_WeightMapping.Click += new System.EventHandler(this.MenuItem_WeightMapping_Click);
            // 
            // MenuItem_WeightMapping_TransSync
            // 
            this.MenuItem_WeightMapping_TransSync.Name = "MenuItem_WeightMapping_TransSync";
            this.MenuItem_WeightMapping_TransSync.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F6 | System.Windows.Forms.Keys.Control)));
            this.MenuItem_WeightMapping_TransSync.Size = new System.Drawing.Size(216, 22);
            this.MenuItem_WeightMapping_TransSync.Text = "+変形同期(&L)";
            this.MenuItem_WeightMapping_TransSync.Click += new System.EventHandler(this.MenuItem_WeightMapping_TransSync_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(213, 6);
            // 
            // MenuItem_VertexGuide
            // 
            this.MenuItem_VertexGuide.Name = "MenuItem_VertexGuide";
            this.MenuItem_VertexGuide.ShortcutKeys = System.Windows.Forms.Keys.F7;
            this.MenuItem_VertexGuide.Size = new System.Drawing.Size(216, 22);
            this.MenuItem_VertexGuide.Text = "選択ガイド(&G)";
            this.MenuItem_VertexGuide.Click += new System.EventHandler(this.MenuItem_VertexGuide_Click);
            // 
            // MenuItem_SubView
            // 
            this.MenuItem_SubView.Name = "MenuItem_SubView";
            this.MenuItem_SubView.ShortcutKeys = System.Windows.Forms.Keys.F8;
            this.MenuItem_SubView.Size = new System.Drawing.Size(216, 22);
            this.MenuItem_SubView.Text = "サブ画面(&V)";
            this.MenuItem_SubView.Click += new System.EventHandler(this.MenuItem_SubView_Click);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(213, 6);
            // 
            // MenuItem_EffectDraw
            // 
            this.MenuItem_EffectDraw.Name = "MenuItem_EffectDraw";
            this.MenuItem_EffectDraw.Size = new System.Drawing.Size(216, 22);
            this.MenuItem_EffectDraw.Text = "エフェクト描画(&D)";
            this.MenuItem_EffectDraw.Click += new System.EventHandler(this.MenuItem_EffectDraw_Click);
            // 
            // MenuItem_EffectSetting
            // 
            this.MenuItem_EffectSetting.Name = "MenuItem_EffectSetting";
            this.MenuItem_EffectSetting.ShortcutKeys = System.Windows.Forms.Keys.F11;
            this.MenuItem_EffectSetting.Size = new System.Drawing.Size(216, 22);
            this.MenuItem_EffectSetting.Text = "エフェクト設定(&F)";
            this.MenuItem_EffectSetting.Click += new System.EventHandler(this.MenuItem_EffectSetting_Click);
            // 
            // toolStripMenuItem54
            // 
            this.toolStripMenuItem54.Name = "toolStripMenuItem54";
            this.toolStripMenuItem54.Size = new System.Drawing.Size(213, 6);
            // 
            // MenuItem_ChildCtrl
            // 
            this.MenuItem_ChildCtrl.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_FollowChild,
            this.MenuItem_LimitChild,
            this.toolStripMenuItem57,
            this.MenuItem_MoveCursor});
            this.MenuItem_ChildCtrl.Name = "MenuItem_ChildCtrl";
            this.MenuItem_ChildCtrl.Size = new System.Drawing.Size(216, 22);
            this.MenuItem_ChildCtrl.Text = "子窓制御(&U)";
            // 
            // MenuItem_FollowChild
            // 
            this.MenuItem_FollowChild.Checked = true;
            this.MenuItem_FollowChild.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_FollowChild.Name = "MenuItem_FollowChild";
            this.MenuItem_FollowChild.Size = new System.Drawing.Size(214, 22);
            this.MenuItem_FollowChild.Text = "子窓の相対位置固定(&S)";
            this.MenuItem_FollowChild.Click += new System.EventHandler(this.MenuItem_FollowChild_Click);
            // 
            // MenuItem_LimitChild
            // 
            this.MenuItem_LimitChild.Checked = true;
            this.MenuItem_LimitChild.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_LimitChild.Name = "MenuItem_LimitChild";
            this.MenuItem_LimitChild.Size = new System.Drawing.Size(214, 22);
            this.MenuItem_LimitChild.Text = "子窓位置を画面内に制限(&L)";
            this.MenuItem_LimitChild.Click += new System.EventHandler(this.MenuItem_LimitChild_Click);
            // 
            // toolStripMenuItem57
            // 
            this.toolStripMenuItem57.Name = "toolStripMenuItem57";
            this.toolStripMenuItem57.Size = new System.Drawing.Size(211, 6);
            // 
            // MenuItem_MoveCursor
            // 
            this.MenuItem_MoveCursor.Checked = true;
            this.MenuItem_MoveCursor.CheckOnClick = true;
            this.MenuItem_MoveCursor.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_MoveCursor.Name = "MenuItem_MoveCursor";
            this.MenuItem_MoveCursor.Size = new System.Drawing.Size(214, 22);
            this.MenuItem_MoveCursor.Text = "子窓表示時ポインタ移動(&U)";
            this.MenuItem_MoveCursor.ToolTipText = "右ボタン押下状態で選択表示";
            // 
            // toolStripMenuItem53
            // 
            this.toolStripMenuItem53.Name = "toolStripMenuItem53";
            this.toolStripMenuItem53.Size = new System.Drawing.Size(213, 6);
            // 
            // MenuItem_TransformView
            // 
            this.MenuItem_TransformView.Name = "MenuItem_TransformView";
            this.MenuItem_TransformView.ShortcutKeys = System.Windows.Forms.Keys.F9;
            this.MenuItem_TransformView.Size = new System.Drawing.Size(216, 22);
            this.MenuItem_TransformView.Text = "TransformView(&T)";
            this.MenuItem_TransformView.Click += new System.EventHandler(this.MenuItem_TransformView_Click);
            // 
            // MenuItem_Info
            // 
            this.MenuItem_Info.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_OptionVisible,
            this.toolStripMenuItem10,
            this.MenuItem_EnableChangeNavi,
            this.toolStripMenuItem7,
            this.MenuItem_FreeSTView,
            this.toolStripMenuItem52,
            this.MenuItem_ShowVmdView,
            this.MenuItem_ReloadEffect,
            this.MenuItem_Test});
            this.MenuItem_Info.Name = "MenuItem_Info";
            this.MenuItem_Info.Size = new System.Drawing.Size(54, 23);
            this.MenuItem_Info.Text = "情報(&I)";
            // 
            // MenuItem_OptionVisible
            // 
            this.MenuItem_OptionVisible.Name = "MenuItem_OptionVisible";
            this.MenuItem_OptionVisible.Size = new System.Drawing.Size(247, 22);
            this.MenuItem_OptionVisible.Text = "追加表示欄(&O)";
            this.MenuItem_OptionVisible.Click += new System.EventHandler(this.MenuItem_OptionVisible_Click);
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(244, 6);
            // 
            // MenuItem_EnableChangeNavi
            // 
            this.MenuItem_EnableChangeNavi.Name = "MenuItem_EnableChangeNavi";
            this.MenuItem_EnableChangeNavi.Size = new System.Drawing.Size(247, 22);
            this.MenuItem_EnableChangeNavi.Text = "編集状態選択枠の有効切り替え(&E)";
            this.MenuItem_EnableChangeNavi.Click += new System.EventHandler(this.MenuItem_EnableChangeNavi_Click);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(244, 6);
            // 
            // MenuItem_FreeSTView
            // 
            this.MenuItem_FreeSTView.Name = "MenuItem_FreeSTView";
            this.MenuItem_FreeSTView.Size = new System.Drawing.Size(247, 22);
            this.MenuItem_FreeSTView.Text = "Sub／TransViewを強制解放(&R)";
            this.MenuItem_FreeSTView.Click += new System.EventHandler(this.MenuItem_FreeSTView_Click);
            // 
            // toolStripMenuItem52
            // 
            this.toolStripMenuItem52.Name = "toolStripMenuItem52";
            this.toolStripMenuItem52.Size = new System.Drawing.Size(244, 6);
            // 
            // MenuItem_ShowVmdView
            // 
            this.MenuItem_ShowVmdView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_ShowVmdView_Slave,
            this.MenuItem_ShowVmdView_Normal});
            this.MenuItem_ShowVmdView.Name = "MenuItem_ShowVmdView";
            this.MenuItem_ShowVmdView.Size = new System.Drawing.Size(247, 22);
            this.MenuItem_ShowVmdView.Text = "VmdViewで確認／更新(&M)";
            // 
            // MenuItem_ShowVmdView_Slave
            // 
            this.MenuItem_ShowVmdView_Slave.Name = "MenuItem_ShowVmdView_Slave";
            this.MenuItem_ShowVmdView_Slave.Size = new System.Drawing.Size(147, 22);
            this.MenuItem_ShowVmdView_Slave.Text = "スレーブモード(&S)";
            this.MenuItem_ShowVmdView_Slave.Click += new System.EventHandler(this.MenuItem_ShowVmdView_Slave_Click);
            // 
            // MenuItem_ShowVmdView_Normal
            // 
            this.MenuItem_ShowVmdView_Normal.Name = "MenuItem_ShowVmdView_Normal";
            this.MenuItem_ShowVmdView_Normal.Size = new System.Drawing.Size(147, 22);
            this.MenuItem_ShowVmdView_Normal.Text = "独立モード(&N)";
            this.MenuItem_ShowVmdView_Normal.Click += new System.EventHandler(this.MenuItem_ShowVmdView_Normal_Click);
            // 
            // MenuItem_ReloadEffect
            // 
            this.MenuItem_ReloadEffect.Enabled = false;
            this.MenuItem_ReloadEffect.Name = "MenuItem_ReloadEffect";
            this.MenuItem_ReloadEffect.Size = new System.Drawing.Size(247, 22);
            this.MenuItem_ReloadEffect.Text = "エフェクト更新(&E)";
            this.MenuItem_ReloadEffect.Visible = false;
            this.MenuItem_ReloadEffect.Click += new System.EventHandler(this.MenuItem_ReloadEffect_Click);
            // 
            // MenuItem_Test
            // 
            this.MenuItem_Test.Enabled = false;
            this.MenuItem_Test.Name = "MenuItem_Test";
            this.MenuItem_Test.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F1 | System.Windows.Forms.Keys.Alt)));
            this.MenuItem_Test.Size = new System.Drawing.Size(247, 22);
            this.MenuItem_Test.Text = "Test(&T)";
            this.MenuItem_Test.Visible = false;
            this.MenuItem_Test.Click += new System.EventHandler(this.MenuItem_Test_Click);
            // 
            // tsOperate
            // 
            this.tsOperate.BackColor = System.Drawing.SystemColors.Control;
            this.tsOperate.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbTitle1_Select,
            this.tbObj1_Vertex,
            this.tbObj2_Face,
            this.tbObj3_Bone,
            this.tbObj4_Body,
            this.tbObj5_Joint,
            this.toolStripSeparator1,
            this.tbTitle2_Region,
            this.tbRegion1_Point,
            this.tbRegion2_Box,
            this.tbRegion3_Free,
            this.tbRegion4_Arc,
            this.tbRegion5_Face,
            this.tbRegion6_Phi,
            this.tbRegion0_None,
            this.toolStripSeparator2,
            this.tbTitle3_Operate,
            this.tbOp1_Setting,
            this.tbOp2_Object,
            this.tbOp3_Mask,
            this.tbOp4_Edit,
            this.tbOp9_EditExtension,
            this.tbOp5_Weight,
            this.tbOp6_Guide,
            this.tbOp7_Sub,
            this.tbOp8_Transform,
            this.toolStripSeparator5,
            this.tbOpC1_Handle,
            this.tbOpC4_VAxis,
            this.toolStripSeparator9,
            this.tbOpC2_MultiView,
            this.tbOpC3_EffectDraw});
            this.tsOperate.Location = new System.Drawing.Point(0, 27);
            this.tsOperate.Name = "tsOperate";
            this.tsOperate.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tsOperate.Size = new System.Drawing.Size(732, 25);
            this.tsOperate.TabIndex = 1;
            this.tsOperate.Text = "toolStrip1";
            // 
            // tbTitle1_Select
            // 
            this.tbTitle1_Select.Name = "tbTitle1_Select";
            this.tbTitle1_Select.Size = new System.Drawing.Size(34, 22);
            this.tbTitle1_Select.Text = "選択:";
            // 
            // tbObj1_Vertex
            // 
            this.tbObj1_Vertex.BackColor = System.Drawing.SystemColors.Control;
            this.tbObj1_Vertex.CheckOnClick = true;
            this.tbObj1_Vertex.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbObj1_Vertex.Image = ((System.Drawing.Image)(resources.GetObject("tbObj1_Vertex.Image")));
            this.tbObj1_Vertex.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbObj1_Vertex.Name = "tbObj1_Vertex";
            this.tbObj1_Vertex.Size = new System.Drawing.Size(23, 22);
            this.tbObj1_Vertex.Text = "頂";
            this.tbObj1_Vertex.ToolTipText = "頂点  [V]キー";
            // 
            // tbObj2_Face
            // 
            this.tbObj2_Face.BackColor = System.Drawing.SystemColors.Control;
            this.tbObj2_Face.CheckOnClick = true;
            this.tbObj2_Face.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbObj2_Face.Image = ((System.Drawing.Image)(resources.GetObject("tbObj2_Face.Image")));
            this.tbObj2_Face.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbObj2_Face.Name = "tbObj2_Face";
            this.tbObj2_Face.Size = new System.Drawing.Size(23, 22);
            this.tbObj2_Face.Text = "面";
            this.tbObj2_Face.ToolTipText = "面  [F]キー";
            // 
            // tbObj3_Bone
            // 
            this.tbObj3_Bone.BackColor = System.Drawing.SystemColors.Control;
            this.tbObj3_Bone.CheckOnClick = true;
            this.tbObj3_Bone.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbObj3_Bone.Image = ((System.Drawing.Image)(resources.GetObject("tbObj3_Bone.Image")));
            this.tbObj3_Bone.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbObj3_Bone.Name = "tbObj3_Bone";
            this.tbObj3_Bone.Size = new System.Drawing.Size(23, 22);
            this.tbObj3_Bone.Text = "骨";
            this.tbObj3_Bone.ToolTipText = "ボーン  [B]キー";
            // 
            // tbObj4_Body
            // 
            this.tbObj4_Body.BackColor = System.Drawing.SystemColors.Control;
            this.tbObj4_Body.CheckOnClick = true;
            this.tbObj4_Body.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbObj4_Body.Image = ((System.Drawing.Image)(resources.GetObject("tbObj4_Body.Image")));
            this.tbObj4_Body.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbObj4_Body.Name = "tbObj4_Body";
            this.tbObj4_Body.Size = new System.Drawing.Size(23, 22);
            this.tbObj4_Body.Text = "剛";
            this.tbObj4_Body.ToolTipText = "剛体  [D]キー";
            // 
            // tbObj5_Joint
            // 
            this.tbObj5_Joint.BackColor = System.Drawing.SystemColors.Control;
            this.tbObj5_Joint.CheckOnClick = true;
            this.tbObj5_Joint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbObj5_Joint.Image = ((System.Drawing.Image)(resources.GetObject("tbObj5_Joint.Image")));
            this.tbObj5_Joint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbObj5_Joint.Name = "tbObj5_Joint";
            this.tbObj5_Joint.Size = new System.Drawing.Size(23, 22);
            this.tbObj5_Joint.Text = "J";
            this.tbObj5_Joint.ToolTipText = "Joint  [J]キー";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tbTitle2_Region
            // 
            this.tbTitle2_Region.Name = "tbTitle2_Region";
            this.tbTitle2_Region.Size = new System.Drawing.Size(34, 22);
            this.tbTitle2_Region.Text = "範囲:";
            // 
            // tbRegion1_Point
            // 
            this.tbRegion1_Point.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbRegion1_Point.Image = ((System.Drawing.Image)(resources.GetObject("tbRegion1_Point.Image")));
            this.tbRegion1_Point.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbRegion1_Point.Name = "tbRegion1_Point";
            this.tbRegion1_Point.Size = new System.Drawing.Size(23, 22);
            this.tbRegion1_Point.Text = "・";
            this.tbRegion1_Point.ToolTipText = "・ポイント指定  [1]キー";
            // 
            // tbRegion2_Box
            // 
            this.tbRegion2_Box.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbRegion2_Box.Image = ((System.Drawing.Image)(resources.GetObject("tbRegion2_Box.Image")));
            this.tbRegion2_Box.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbRegion2_Box.Name = "tbRegion2_Box";
            this.tbRegion2_Box.Size = new System.Drawing.Size(23, 22);
            this.tbRegion2_Box.Text = "□";
            this.tbRegion2_Box.ToolTipText = "□ BOX範囲  [2]キー";
            // 
            // tbRegion3_Free
            // 
            this.tbRegion3_Free.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbRegion3_Free.Image = ((System.Drawing.Image)(resources.GetObject("tbRegion3_Free.Image")));
            this.tbRegion3_Free.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbRegion3_Free.Name = "tbRegion3_Free";
            this.tbRegion3_Free.Size = new System.Drawing.Size(23, 22);
            this.tbRegion3_Free.Text = "δ";
            this.tbRegion3_Free.ToolTipText = "δ 自由曲線範囲  [3]キー";
            // 
            // tbRegion4_Arc
            // 
            this.tbRegion4_Arc.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbRegion4_Arc.Image = ((System.Drawing.Image)(resources.GetObject("tbRegion4_Arc.Image")));
            this.tbRegion4_Arc.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbRegion4_Arc.Name = "tbRegion4_Arc";
            this.tbRegion4_Arc.Size = new System.Drawing.Size(23, 22);
            this.tbRegion4_Arc.Text = "○";
            this.tbRegion4_Arc.ToolTipText = "○ 円形範囲  [4]キー";
            // 
            // tbRegion5_Face
            // 
            this.tbRegion5_Face.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbRegion5_Face.Image = ((System.Drawing.Image)(resources.GetObject("tbRegion5_Face.Image")));
            this.tbRegion5_Face.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbRegion5_Face.Name = "tbRegion5_Face";
            this.tbRegion5_Face.Size = new System.Drawing.Size(23, 22);
            this.tbRegion5_Face.Text = "△";
            this.tbRegion5_Face.ToolTipText = "△ 面単位 : 頂点／面のみ  [5]キー";
            // 
            // tbRegion6_Phi
            // 
            this.tbRegion6_Phi.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbRegion6_Phi.Image = ((System.Drawing.Image)(resources.GetObject("tbRegion6_Phi.Image")));
            this.tbRegion6_Phi.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbRegion6_Phi.Name = "tbRegion6_Phi";
            this.tbRegion6_Phi.Size = new System.Drawing.Size(23, 22);
            this.tbRegion6_Phi.Text = "Φ";
            this.tbRegion6_Phi.ToolTipText = "Φ 範囲ポイント(常時選択／ドラッグ移動可)  [6]キー";
            // 
            // tbRegion0_None
            // 
            this.tbRegion0_None.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbRegion0_None.Image = ((System.Drawing.Image)(resources.GetObject("tbRegion0_None.Image")));
            this.tbRegion0_None.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbRegion0_None.Name = "tbRegion0_None";
            this.tbRegion0_None.Size = new System.Drawing.Size(23, 22);
            this.tbRegion0_None.Text = "×";
            this.tbRegion0_None.ToolTipText = "× 選択無効  [0]キー";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // tbTitle3_Operate
            // 
            this.tbTitle3_Operate.Name = "tbTitle3_Operate";
            this.tbTitle3_Operate.Size = new System.Drawing.Size(34, 22);
            this.tbTitle3_Operate.Text = "子窓:";
            // 
            // tbOp1_Setting
            // 
            this.tbOp1_Setting.CheckOnClick = true;
            this.tbOp1_Setting.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbOp1_Setting.Image = ((System.Drawing.Image)(resources.GetObject("tbOp1_Setting.Image")));
            this.tbOp1_Setting.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbOp1_Setting.Name = "tbOp1_Setting";
            this.tbOp1_Setting.Size = new System.Drawing.Size(23, 22);
            this.tbOp1_Setting.Text = "表";
            this.tbOp1_Setting.ToolTipText = "表示設定  [F1]キー";
            // 
            // tbOp2_Object
            // 
            this.tbOp2_Object.CheckOnClick = true;
            this.tbOp2_Object.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbOp2_Object.Image = ((System.Drawing.Image)(resources.GetObject("tbOp2_Object.Image")));
            this.tbOp2_Object.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbOp2_Object.Name = "tbOp2_Object";
            this.tbOp2_Object.Size = new System.Drawing.Size(23, 22);
            this.tbOp2_Object.Text = "選";
            this.tbOp2_Object.ToolTipText = "選択オブジェクト管理  [F2]キー";
            // 
            // tbOp3_Mask
            // 
            this.tbOp3_Mask.CheckOnClick = true;
            this.tbOp3_Mask.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbOp3_Mask.Image = ((System.Drawing.Image)(resources.GetObject("tbOp3_Mask.Image")));
            this.tbOp3_Mask.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbOp3_Mask.Name = "tbOp3_Mask";
            this.tbOp3_Mask.Size = new System.Drawing.Size(23, 22);
            this.tbOp3_Mask.Text = "絞";
            this.tbOp3_Mask.ToolTipText = "絞込み表示  [F3]キー";
            // 
            // tbOp4_Edit
            // 
            this.tbOp4_Edit.CheckOnClick = true;
            this.tbOp4_Edit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbOp4_Edit.Image = ((System.Drawing.Image)(resources.GetObject("tbOp4_Edit.Image")));
            this.tbOp4_Edit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbOp4_Edit.Name = "tbOp4_Edit";
            this.tbOp4_Edit.Size = new System.Drawing.Size(23, 22);
            this.tbOp4_Edit.Text = "動";
            this.tbOp4_Edit.ToolTipText = "オブジェクト操作／個別記憶  [F4]キー";
            // 
            // tbOp9_EditExtension
            // 
            this.tbOp9_EditExtension.CheckOnClick = true;
            this.tbOp9_EditExtension.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbOp9_EditExtension.Image = ((System.Drawing.Image)(resources.GetObject("tbOp9_EditExtension.Image")));
            this.tbOp9_EditExtension.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbOp9_EditExtension.Name = "tbOp9_EditExtension";
            this.tbOp9_EditExtension.Size = new System.Drawing.Size(23, 22);
            this.tbOp9_EditExtension.Text = "拡";
            this.tbOp9_EditExtension.ToolTipText = "拡張編集  [F5]キー";
            // 
            // tbOp5_Weight
            // 
            this.tbOp5_Weight.CheckOnClick = true;
            this.tbOp5_Weight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbOp5_Weight.Image = ((System.Drawing.Image)(resources.GetObject("tbOp5_Weight.Image")));
            this.tbOp5_Weight.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbOp5_Weight.Name = "tbOp5_Weight";
            this.tbOp5_Weight.Size = new System.Drawing.Size(23, 22);
            this.tbOp5_Weight.Text = "塗";
            this.tbOp5_Weight.ToolTipText = "ウェイト／UV描画  [F6]キー";
            // 
            // tbOp6_Guide
            // 
            this.tbOp6_Guide.CheckOnClick = true;
            this.tbOp6_Guide.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbOp6_Guide.Image = ((System.Drawing.Image)(resources.GetObject("tbOp6_Guide.Image")));
            this.tbOp6_Guide.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbOp6_Guide.Name = "tbOp6_Guide";
            this.tbOp6_Guide.Size = new System.Drawing.Size(23, 22);
            this.tbOp6_Guide.Text = "G";
            this.tbOp6_Guide.ToolTipText = "選択ガイド  [F7]キー";
            // 
            // tbOp7_Sub
            // 
            this.tbOp7_Sub.CheckOnClick = true;
            this.tbOp7_Sub.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbOp7_Sub.Image = ((System.Drawing.Image)(resources.GetObject("tbOp7_Sub.Image")));
            this.tbOp7_Sub.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbOp7_Sub.Name = "tbOp7_Sub";
            this.tbOp7_Sub.Size = new System.Drawing.Size(23, 22);
            this.tbOp7_Sub.Text = "副";
            this.tbOp7_Sub.ToolTipText = "サブ画面  [F8]キー";
            // 
            // tbOp8_Transform
            // 
            this.tbOp8_Transform.CheckOnClick = true;
            this.tbOp8_Transform.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbOp8_Transform.Image = ((System.Drawing.Image)(resources.GetObject("tbOp8_Transform.Image")));
            this.tbOp8_Transform.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbOp8_Transform.Name = "tbOp8_Transform";
            this.tbOp8_Transform.Size = new System.Drawing.Size(23, 22);
            this.tbOp8_Transform.Text = "T";
            this.tbOp8_Transform.ToolTipText = "TransformView  [F9]キー";
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // tbOpC1_Handle
            // 
            this.tbOpC1_Handle.CheckOnClick = true;
            this.tbOpC1_Handle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbOpC1_Handle.Image = ((System.Drawing.Image)(resources.GetObject("tbOpC1_Handle.Image")));
            this.tbOpC1_Handle.ImageTransparentColor = System.Drawing.Color.White;
            this.tbOpC1_Handle.Name = "tbOpC1_Handle";
            this.tbOpC1_Handle.Size = new System.Drawing.Size(23, 22);
            this.tbOpC1_Handle.Text = "ハンドル表示";
            this.tbOpC1_Handle.ToolTipText = "ハンドル表示  [H]キー";
            // 
            // tbOpC4_VAxis
            // 
            this.tbOpC4_VAxis.CheckOnClick = true;
            this.tbOpC4_VAxis.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbOpC4_VAxis.Image = ((System.Drawing.Image)(resources.GetObject("tbOpC4_VAxis.Image")));
            this.tbOpC4_VAxis.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbOpC4_VAxis.Name = "tbOpC4_VAxis";
            this.tbOpC4_VAxis.Size = new System.Drawing.Size(29, 22);
            this.tbOpC4_VAxis.Text = "v軸";
            this.tbOpC4_VAxis.ToolTipText = "仮想軸  [A]キー";
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(6, 25);
            // 
            // tbOpC2_MultiView
            // 
            this.tbOpC2_MultiView.CheckOnClick = true;
            this.tbOpC2_MultiView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbOpC2_MultiView.Image = ((System.Drawing.Image)(resources.GetObject("tbOpC2_MultiView.Image")));
            this.tbOpC2_MultiView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbOpC2_MultiView.Name = "tbOpC2_MultiView";
            this.tbOpC2_MultiView.Size = new System.Drawing.Size(23, 22);
            this.tbOpC2_MultiView.Text = "4画面モード";
            this.tbOpC2_MultiView.ToolTipText = "4画面モード  [F12]キー";
            // 
            // tbOpC3_EffectDraw
            // 
            this.tbOpC3_EffectDraw.CheckOnClick = true;
            this.tbOpC3_EffectDraw.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbOpC3_EffectDraw.Image = ((System.Drawing.Image)(resources.GetObject("tbOpC3_EffectDraw.Image")));
            this.tbOpC3_EffectDraw.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbOpC3_EffectDraw.Name = "tbOpC3_EffectDraw";
            this.tbOpC3_EffectDraw.Size = new System.Drawing.Size(23, 22);
            this.tbOpC3_EffectDraw.Text = "Fx";
            this.tbOpC3_EffectDraw.ToolTipText = "エフェクト描画  [E]キー";
            this.tbOpC3_EffectDraw.CheckedChanged += new System.EventHandler(this.tbOpC3_EffectDraw_CheckedChanged);
            // 
            // pict1
            // 
            this.pict1.BackColor = System.Drawing.Color.White;
            this.pict1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pict1.Location = new System.Drawing.Point(0, 51);
            this.pict1.Name = "pict1";
            this.pict1.Size = new System.Drawing.Size(334, 255);
            this.pict1.TabIndex = 1;
            this.pict1.TabStop = false;
            // 
            // pict2
            // 
            this.pict2.BackColor = System.Drawing.Color.White;
            this.pict2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pict2.Location = new System.Drawing.Point(356, 51);
            this.pict2.Name = "pict2";
            this.pict2.Size = new System.Drawing.Size(335, 255);
            this.pict2.TabIndex = 1;
            this.pict2.TabStop = false;
            // 
            // vtCtrl
            // 
            this.vtCtrl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.vtCtrl.Location = new System.Drawing.Point(0, 616);
            this.vtCtrl.Name = "vtCtrl";
            this.vtCtrl.Size = new System.Drawing.Size(732, 25);
            this.vtCtrl.TabIndex = 3;
            // 
            // pict3
            // 
            this.pict3.BackColor = System.Drawing.Color.White;
            this.pict3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pict3.Location = new System.Drawing.Point(0, 341);
            this.pict3.Name = "pict3";
            this.pict3.Size = new System.Drawing.Size(334, 245);
            this.pict3.TabIndex = 1;
            this.pict3.TabStop = false;
            // 
            // pict4
            // 
            this.pict4.BackColor = System.Drawing.Color.White;
            this.pict4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pict4.Location = new System.Drawing.Point(356, 341);
            this.pict4.Name = "pict4";
            this.pict4.Size = new System.Drawing.Size(335, 245);
            this.pict4.TabIndex = 1;
            this.pict4.TabStop = false;
            // 
            // cmCtrl4
            // 
            this.cmCtrl4.EnableOp1 = true;
            this.cmCtrl4.EnableOp2 = true;
            this.cmCtrl4.EnableOp3 = true;
            this.cmCtrl4.Location = new System.Drawing.Point(621, 341);
            this.cmCtrl4.Margin = new System.Windows.Forms.Padding(0);
            this.cmCtrl4.Name = "cmCtrl4";
            this.cmCtrl4.PlaneIconSelected = false;
            this.cmCtrl4.Size = new System.Drawing.Size(70, 24);
            this.cmCtrl4.TabIndex = 2;
            this.cmCtrl4.TargetCameraControler = 0;
            // 
            // cmCtrl3
            // 
            this.cmCtrl3.EnableOp1 = true;
            this.cmCtrl3.EnableOp2 = true;
            this.cmCtrl3.EnableOp3 = true;
            this.cmCtrl3.Location = new System.Drawing.Point(264, 341);
            this.cmCtrl3.Margin = new System.Windows.Forms.Padding(0);
            this.cmCtrl3.Name = "cmCtrl3";
            this.cmCtrl3.PlaneIconSelected = false;
            this.cmCtrl3.Size = new System.Drawing.Size(70, 24);
            this.cmCtrl3.TabIndex = 2;
            this.cmCtrl3.TargetCameraControler = 0;
            // 
            // cmCtrl2
            // 
            this.cmCtrl2.EnableOp1 = true;
            this.cmCtrl2.EnableOp2 = true;
            this.cmCtrl2.EnableOp3 = true;
            this.cmCtrl2.Location = new System.Drawing.Point(621, 51);
            this.cmCtrl2.Margin = new System.Windows.Forms.Padding(0);
            this.cmCtrl2.Name = "cmCtrl2";
            this.cmCtrl2.PlaneIconSelected = false;
            this.cmCtrl2.Size = new System.Drawing.Size(70, 24);
            this.cmCtrl2.TabIndex = 2;
            this.cmCtrl2.TargetCameraControler = 0;
            // 
            // cmCtrl1
            // 
            this.cmCtrl1.EnableOp1 = true;
            this.cmCtrl1.EnableOp2 = true;
            this.cmCtrl1.EnableOp3 = true;
            this.cmCtrl1.EnableOp4 = true;
            this.cmCtrl1.Location = new System.Drawing.Point(238, 51);
            this.cmCtrl1.Margin = new System.Windows.Forms.Padding(0);
            this.cmCtrl1.Name = "cmCtrl1";
            this.cmCtrl1.Size = new System.Drawing.Size(96, 24);
            this.cmCtrl1.TabIndex = 2;
            this.cmCtrl1.TargetCameraControler = 0;
            // 
            // PMXView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(732, 641);
            this.Controls.Add(this.cmCtrl4);
            this.Controls.Add(this.cmCtrl3);
            this.Controls.Add(this.cmCtrl2);
            this.Controls.Add(this.cmCtrl1);
            this.Controls.Add(this.pict1);
            this.Controls.Add(this.pict2);
            this.Controls.Add(this.pict3);
            this.Controls.Add(this.pict4);
            this.Controls.Add(this.vtCtrl);
            this.Controls.Add(this.tsOperate);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "PMXView";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "PmxView";
            this.Activated += new System.EventHandler(this.PMXView_Activated);
            this.Load += new System.EventHandler(this.PMXView_Load);
            this.Shown += new System.EventHandler(this.PMXView_Shown);
            this.VisibleChanged += new System.EventHandler(this.PMXView_VisibleChanged);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PMXView_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.PMXView_KeyUp);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.tsOperate.ResumeLayout(false);
            this.tsOperate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pict1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pict2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pict3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pict4)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
