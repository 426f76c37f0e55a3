namespace PmxViewForm
{
    partial class PmxSubView
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PmxSubView));
            this.menuStrip1 = new System.Windows.Forms.ExtMenuStrip();
            this.MenuItem_Edit = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_UpdateModel = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SelectAllObject = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_UndoSelectObject = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SelectReverse = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_ShowAllVertex = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SelectObject = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Object_CopyPos = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SelectVertex = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CollectVertex = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_UnvisibleVertex = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_VertexSelectFace = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SelectFace = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SelectFace_SelectVertex = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Bone_Selecting = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SyncSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_UpdateSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_UpdateSelectFrom = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_View = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Config = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_CameraRotateOrg = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CameraRotateOrg_Init = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CameraRotate_Sep1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_CameraRotateOrg_Vertex = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CameraRotateOrg_Bone = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CameraRotateOrg_Face = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CameraRotate_Sep2 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_CameraRotateOrg_VCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_ObjectSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_VertexShow = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_VertexGuide = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_ChildCtrl = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_FollowChild = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_LimitChild = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem57 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_MoveCursor = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_OptionVisible = new System.Windows.Forms.ToolStripMenuItem();
            this.pict1 = new SDXLib.SingleBufferedPictureBox();
            this.vtCtrl = new PmxEditor.ViewToolCtrl();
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
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tbTitle3_Operate = new System.Windows.Forms.ToolStripLabel();
            this.tbOp1_Setting = new System.Windows.Forms.ToolStripButton();
            this.tbOp2_Object = new System.Windows.Forms.ToolStripButton();
            this.tbOp3_Mask = new System.Windows.Forms.ToolStripButton();
            this.tbOp6_Guide = new System.Windows.Forms.ToolStripButton();
            this.cmCtrl = new CameraCtrl();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pict1)).BeginInit();
            this.tsOperate.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Edit,
            this.MenuItem_View});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(612, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // MenuItem_Edit
            // 
            this.MenuItem_Edit.CheckOnClick = true;
            this.MenuItem_Edit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_UpdateModel,
            this.toolStripMenuItem2,
            this.MenuItem_SelectAllObject,
            this.MenuItem_UndoSelectObject,
            this.toolStripMenuItem7,
            this.MenuItem_SelectReverse,
            this.toolStripMenuItem5,
            this.MenuItem_ShowAllVertex,
            this.toolStripMenuItem9,
            this.MenuItem_SelectObject,
            this.MenuItem_SelectVertex,
            this.MenuItem_SelectFace,
            this.toolStripMenuItem6,
            this.MenuItem_Bone_Selecting,
            this.toolStripMenuItem3,
            this.MenuItem_SyncSelect,
            this.MenuItem_UpdateSelect,
            this.MenuItem_UpdateSelectFrom});
            this.MenuItem_Edit.Name = "MenuItem_Edit";
            this.MenuItem_Edit.Size = new System.Drawing.Size(57, 20);
            this.MenuItem_Edit.Text = "編集(&E)";
            // 
            // MenuItem_UpdateModel
            // 
            this.MenuItem_UpdateModel.Name = "MenuItem_UpdateModel";
            this.MenuItem_UpdateModel.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.U)));
            this.MenuItem_UpdateModel.Size = new System.Drawing.Size(291, 22);
            this.MenuItem_UpdateModel.Text = "モデル更新(&U)";
            this.MenuItem_UpdateModel.Click += new System.EventHandler(this.MenuItem_UpdateModel_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(288, 6);
            // 
            // MenuItem_SelectAllObject
            // 
            this.MenuItem_SelectAllObject.Name = "MenuItem_SelectAllObject";
            this.MenuItem_SelectAllObject.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            this.MenuItem_SelectAllObject.Size = new System.Drawing.Size(291, 22);
            this.MenuItem_SelectAllObject.Text = "全てのオブジェクトを選択(&A)";
            this.MenuItem_SelectAllObject.Click += new System.EventHandler(this.MenuItem_SelectAllObject_Click);
            // 
            // MenuItem_UndoSelectObject
            // 
            this.MenuItem_UndoSelectObject.Name = "MenuItem_UndoSelectObject";
            this.MenuItem_UndoSelectObject.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Q)));
            this.MenuItem_UndoSelectObject.Size = new System.Drawing.Size(291, 22);
            this.MenuItem_UndoSelectObject.Text = "直前の選択状態(&U)";
            this.MenuItem_UndoSelectObject.Click += new System.EventHandler(this.MenuItem_UndoSelectObject_Click);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(288, 6);
            // 
            // MenuItem_SelectReverse
            // 
            this.MenuItem_SelectReverse.Name = "MenuItem_SelectReverse";
            this.MenuItem_SelectReverse.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R)));
            this.MenuItem_SelectReverse.Size = new System.Drawing.Size(291, 22);
            this.MenuItem_SelectReverse.Text = "選択状態の反転(&R)";
            this.MenuItem_SelectReverse.Click += new System.EventHandler(this.MenuItem_SelectReverse_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(288, 6);
            // 
            // MenuItem_ShowAllVertex
            // 
            this.MenuItem_ShowAllVertex.Name = "MenuItem_ShowAllVertex";
            this.MenuItem_ShowAllVertex.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.I)));
            this.MenuItem_ShowAllVertex.Size = new System.Drawing.Size(291, 22);
            this.MenuItem_ShowAllVertex.Text = "頂点表示の絞込み解除(&J)";
            this.MenuItem_ShowAllVertex.Click += new System.EventHandler(this.MenuItem_ShowAllVertex_Click);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(288, 6);
            // 
            // MenuItem_SelectObject
            // 
            this.MenuItem_SelectObject.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Object_CopyPos});
            this.MenuItem_SelectObject.Name = "MenuItem_SelectObject";
            this.MenuItem_SelectObject.Size = new System.Drawing.Size(291, 22);
            this.MenuItem_SelectObject.Text = "選択オブジェクト(&O)";
            // 
            // MenuItem_Object_CopyPos
            // 
            this.MenuItem_Object_CopyPos.Name = "MenuItem_Object_CopyPos";
            this.MenuItem_Object_CopyPos.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.MenuItem_Object_CopyPos.Size = new System.Drawing.Size(271, 22);
            this.MenuItem_Object_CopyPos.Text = "範囲中央位置をベクトルコピー(&C)";
            this.MenuItem_Object_CopyPos.Click += new System.EventHandler(this.MenuItem_Object_CopyPos_Click);
            // 
            // MenuItem_SelectVertex
            // 
            this.MenuItem_SelectVertex.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_CollectVertex,
            this.MenuItem_UnvisibleVertex,
            this.MenuItem_VertexSelectFace});
            this.MenuItem_SelectVertex.Name = "MenuItem_SelectVertex";
            this.MenuItem_SelectVertex.Size = new System.Drawing.Size(291, 22);
            this.MenuItem_SelectVertex.Text = "選択頂点(&V)";
            // 
            // MenuItem_CollectVertex
            // 
            this.MenuItem_CollectVertex.Name = "MenuItem_CollectVertex";
            this.MenuItem_CollectVertex.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.K)));
            this.MenuItem_CollectVertex.Size = new System.Drawing.Size(173, 22);
            this.MenuItem_CollectVertex.Text = "絞込み(&K)";
            this.MenuItem_CollectVertex.Click += new System.EventHandler(this.MenuItem_CollectVertex_Click);
            // 
            // MenuItem_UnvisibleVertex
            // 
            this.MenuItem_UnvisibleVertex.Name = "MenuItem_UnvisibleVertex";
            this.MenuItem_UnvisibleVertex.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.H)));
            this.MenuItem_UnvisibleVertex.Size = new System.Drawing.Size(173, 22);
            this.MenuItem_UnvisibleVertex.Text = "非表示(&H)";
            this.MenuItem_UnvisibleVertex.Click += new System.EventHandler(this.MenuItem_UnvisibleVertex_Click);
            // 
            // MenuItem_VertexSelectFace
            // 
            this.MenuItem_VertexSelectFace.Name = "MenuItem_VertexSelectFace";
            this.MenuItem_VertexSelectFace.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
            this.MenuItem_VertexSelectFace.Size = new System.Drawing.Size(173, 22);
            this.MenuItem_VertexSelectFace.Text = "面の表示(&F)";
            this.MenuItem_VertexSelectFace.Click += new System.EventHandler(this.MenuItem_SelectFace_Click);
            // 
            // MenuItem_SelectFace
            // 
            this.MenuItem_SelectFace.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_SelectFace_SelectVertex});
            this.MenuItem_SelectFace.Name = "MenuItem_SelectFace";
            this.MenuItem_SelectFace.Size = new System.Drawing.Size(291, 22);
            this.MenuItem_SelectFace.Text = "選択面(&F)";
            // 
            // MenuItem_SelectFace_SelectVertex
            // 
            this.MenuItem_SelectFace_SelectVertex.Name = "MenuItem_SelectFace_SelectVertex";
            this.MenuItem_SelectFace_SelectVertex.Size = new System.Drawing.Size(170, 22);
            this.MenuItem_SelectFace_SelectVertex.Text = "関連頂点の選択(&S)";
            this.MenuItem_SelectFace_SelectVertex.Click += new System.EventHandler(this.MenuItem_SelectFace_SelectVertex_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(288, 6);
            // 
            // MenuItem_Bone_Selecting
            // 
            this.MenuItem_Bone_Selecting.Name = "MenuItem_Bone_Selecting";
            this.MenuItem_Bone_Selecting.Size = new System.Drawing.Size(291, 22);
            this.MenuItem_Bone_Selecting.Text = "ボーン選択状態の維持(&S)";
            this.MenuItem_Bone_Selecting.Click += new System.EventHandler(this.MenuItem_Bone_Selecting_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(288, 6);
            // 
            // MenuItem_SyncSelect
            // 
            this.MenuItem_SyncSelect.Checked = true;
            this.MenuItem_SyncSelect.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_SyncSelect.Name = "MenuItem_SyncSelect";
            this.MenuItem_SyncSelect.Size = new System.Drawing.Size(291, 22);
            this.MenuItem_SyncSelect.Text = "選択自動更新(&A)";
            this.MenuItem_SyncSelect.Click += new System.EventHandler(this.MenuItem_SyncSelect_Click);
            // 
            // MenuItem_UpdateSelect
            // 
            this.MenuItem_UpdateSelect.Name = "MenuItem_UpdateSelect";
            this.MenuItem_UpdateSelect.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
            this.MenuItem_UpdateSelect.Size = new System.Drawing.Size(291, 22);
            this.MenuItem_UpdateSelect.Text = "現在の選択状態で親Viewを更新(P)";
            this.MenuItem_UpdateSelect.Click += new System.EventHandler(this.MenuItem_UpdateSelect_Click);
            // 
            // MenuItem_UpdateSelectFrom
            // 
            this.MenuItem_UpdateSelectFrom.Name = "MenuItem_UpdateSelectFrom";
            this.MenuItem_UpdateSelectFrom.Size = new System.Drawing.Size(291, 22);
            this.MenuItem_UpdateSelectFrom.Text = "親Viewの選択状態で更新(&L)";
            this.MenuItem_UpdateSelectFrom.Click += new System.EventHandler(this.MenuItem_UpdateSelectFrom_Click);
            // 
            // MenuItem_View
            // 
            this.MenuItem_View.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Config,
            this.toolStripMenuItem4,
            this.MenuItem_CameraRotateOrg,
            this.toolStripMenuItem1,
            this.MenuItem_ObjectSelect,
            this.toolStripMenuItem12,
            this.MenuItem_VertexShow,
            this.MenuItem_VertexGuide,
            this.toolStripMenuItem8,
            this.MenuItem_ChildCtrl,
            this.toolStripMenuItem11,
            this.MenuItem_OptionVisible});
            this.MenuItem_View.Name = "MenuItem_View";
            this.MenuItem_View.Size = new System.Drawing.Size(58, 20);
            this.MenuItem_View.Text = "表示(&V)";
            // 
            // MenuItem_Config
            // 
            this.MenuItem_Config.Name = "MenuItem_Config";
            this.MenuItem_Config.ShortcutKeys = System.Windows.Forms.Keys.F1;
            this.MenuItem_Config.Size = new System.Drawing.Size(209, 22);
            this.MenuItem_Config.Text = "表示設定(&S)";
            this.MenuItem_Config.Click += new System.EventHandler(this.MenuItem_Config_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(206, 6);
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
            this.MenuItem_CameraRotateOrg_VCopy});
            this.MenuItem_CameraRotateOrg.Name = "MenuItem_CameraRotateOrg";
            this.MenuItem_CameraRotateOrg.Size = new System.Drawing.Size(209, 22);
            this.MenuItem_CameraRotateOrg.Text = "視点の回転中心(&C)";
            // 
            // MenuItem_CameraRotateOrg_Init
            // 
            this.MenuItem_CameraRotateOrg_Init.Name = "MenuItem_CameraRotateOrg_Init";
            this.MenuItem_CameraRotateOrg_Init.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D1)));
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
            this.MenuItem_CameraRotateOrg_Vertex.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D2)));
            this.MenuItem_CameraRotateOrg_Vertex.Size = new System.Drawing.Size(234, 22);
            this.MenuItem_CameraRotateOrg_Vertex.Text = "選択頂点(&V)";
            this.MenuItem_CameraRotateOrg_Vertex.Click += new System.EventHandler(this.MenuItem_CameraRotateOrg_Vertex_Click);
            // 
            // MenuItem_CameraRotateOrg_Bone
            // 
            this.MenuItem_CameraRotateOrg_Bone.Name = "MenuItem_CameraRotateOrg_Bone";
            this.MenuItem_CameraRotateOrg_Bone.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D3)));
            this.MenuItem_CameraRotateOrg_Bone.Size = new System.Drawing.Size(234, 22);
            this.MenuItem_CameraRotateOrg_Bone.Text = "選択ボーン(&B)";
            this.MenuItem_CameraRotateOrg_Bone.Click += new System.EventHandler(this.MenuItem_CameraRotateOrg_Bone_Click);
            // 
            // MenuItem_CameraRotateOrg_Face
            // 
            this.MenuItem_CameraRotateOrg_Face.Name = "MenuItem_CameraRotateOrg_Face";
            this.MenuItem_CameraRotateOrg_Face.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D4)));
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
            this.MenuItem_CameraRotateOrg_VCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D5)));
            this.MenuItem_CameraRotateOrg_VCopy.Size = new System.Drawing.Size(234, 22);
            this.MenuItem_CameraRotateOrg_VCopy.Text = "ベクトルコピー位置(&P)";
            this.MenuItem_CameraRotateOrg_VCopy.Click += new System.EventHandler(this.MenuItem_CameraRotateOrg_VCopy_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(206, 6);
            // 
            // MenuItem_ObjectSelect
            // 
            this.MenuItem_ObjectSelect.Name = "MenuItem_ObjectSelect";
            this.MenuItem_ObjectSelect.ShortcutKeys = System.Windows.Forms.Keys.F2;
            this.MenuItem_ObjectSelect.Size = new System.Drawing.Size(209, 22);
            this.MenuItem_ObjectSelect.Text = "選択オブジェクト管理(&O)";
            this.MenuItem_ObjectSelect.Click += new System.EventHandler(this.MenuItem_ObjectSelect_Click);
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.toolStripMenuItem12.Size = new System.Drawing.Size(206, 6);
            // 
            // MenuItem_VertexShow
            // 
            this.MenuItem_VertexShow.Name = "MenuItem_VertexShow";
            this.MenuItem_VertexShow.ShortcutKeys = System.Windows.Forms.Keys.F3;
            this.MenuItem_VertexShow.Size = new System.Drawing.Size(209, 22);
            this.MenuItem_VertexShow.Text = "絞込み表示(&M)";
            this.MenuItem_VertexShow.Click += new System.EventHandler(this.MenuItem_VertexShow_Click);
            // 
            // MenuItem_VertexGuide
            // 
            this.MenuItem_VertexGuide.Name = "MenuItem_VertexGuide";
            this.MenuItem_VertexGuide.ShortcutKeys = System.Windows.Forms.Keys.F7;
            this.MenuItem_VertexGuide.Size = new System.Drawing.Size(209, 22);
            this.MenuItem_VertexGuide.Text = "選択ガイド(&G)";
            this.MenuItem_VertexGuide.Click += new System.EventHandler(this.MenuItem_VertexGuide_Click);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(206, 6);
            // 
            // MenuItem_ChildCtrl
            // 
            this.MenuItem_ChildCtrl.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_FollowChild,
            this.MenuItem_LimitChild,
            this.toolStripMenuItem57,
            this.MenuItem_MoveCursor});
            this.MenuItem_ChildCtrl.Name = "MenuItem_ChildCtrl";
            this.MenuItem_ChildCtrl.Size = new System.Drawing.Size(209, 22);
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
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem11.Size = new System.Drawing.Size(206, 6);
            // 
            // MenuItem_OptionVisible
            // 
            this.MenuItem_OptionVisible.Name = "MenuItem_OptionVisible";
            this.MenuItem_OptionVisible.Size = new System.Drawing.Size(209, 22);
            this.MenuItem_OptionVisible.Text = "追加表示欄(&O)";
            this.MenuItem_OptionVisible.Click += new System.EventHandler(this.MenuItem_OptionVisible_Click);
            // 
            // pict1
            // 
            this.pict1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pict1.Location = new System.Drawing.Point(0, 49);
            this.pict1.Name = "pict1";
            this.pict1.Size = new System.Drawing.Size(612, 436);
            this.pict1.TabIndex = 1;
            this.pict1.TabStop = false;
            this.pict1.SizeChanged += new System.EventHandler(this.pict1_SizeChanged);
            // 
            // vtCtrl
            // 
            this.vtCtrl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.vtCtrl.Location = new System.Drawing.Point(0, 485);
            this.vtCtrl.Name = "vtCtrl";
            this.vtCtrl.Size = new System.Drawing.Size(612, 25);
            this.vtCtrl.TabIndex = 4;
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
            this.toolStripSeparator2,
            this.tbTitle3_Operate,
            this.tbOp1_Setting,
            this.tbOp2_Object,
            this.tbOp3_Mask,
            this.tbOp6_Guide});
            this.tsOperate.Location = new System.Drawing.Point(0, 24);
            this.tsOperate.Name = "tsOperate";
            this.tsOperate.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tsOperate.Size = new System.Drawing.Size(612, 25);
            this.tsOperate.TabIndex = 5;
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
            this.tbObj1_Vertex.ToolTipText = "頂点";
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
            this.tbObj3_Bone.ToolTipText = "ボーン";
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
            this.tbObj4_Body.ToolTipText = "剛体";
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
            this.tbObj5_Joint.ToolTipText = "Joint";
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
            this.tbRegion1_Point.ToolTipText = "・ポイント指定";
            // 
            // tbRegion2_Box
            // 
            this.tbRegion2_Box.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbRegion2_Box.Image = ((System.Drawing.Image)(resources.GetObject("tbRegion2_Box.Image")));
            this.tbRegion2_Box.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbRegion2_Box.Name = "tbRegion2_Box";
            this.tbRegion2_Box.Size = new System.Drawing.Size(23, 22);
            this.tbRegion2_Box.Text = "□";
            this.tbRegion2_Box.ToolTipText = "□ BOX範囲";
            // 
            // tbRegion3_Free
            // 
            this.tbRegion3_Free.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbRegion3_Free.Image = ((System.Drawing.Image)(resources.GetObject("tbRegion3_Free.Image")));
            this.tbRegion3_Free.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbRegion3_Free.Name = "tbRegion3_Free";
            this.tbRegion3_Free.Size = new System.Drawing.Size(23, 22);
            this.tbRegion3_Free.Text = "δ";
            this.tbRegion3_Free.ToolTipText = "δ 自由曲線範囲";
            // 
            // tbRegion4_Arc
            // 
            this.tbRegion4_Arc.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbRegion4_Arc.Image = ((System.Drawing.Image)(resources.GetObject("tbRegion4_Arc.Image")));
            this.tbRegion4_Arc.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbRegion4_Arc.Name = "tbRegion4_Arc";
            this.tbRegion4_Arc.Size = new System.Drawing.Size(23, 22);
            this.tbRegion4_Arc.Text = "○";
            this.tbRegion4_Arc.ToolTipText = "○ 円形範囲";
            // 
            // tbRegion5_Face
            // 
            this.tbRegion5_Face.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbRegion5_Face.Image = ((System.Drawing.Image)(resources.GetObject("tbRegion5_Face.Image")));
            this.tbRegion5_Face.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbRegion5_Face.Name = "tbRegion5_Face";
            this.tbRegion5_Face.Size = new System.Drawing.Size(23, 22);
            this.tbRegion5_Face.Text = "△";
            this.tbRegion5_Face.ToolTipText = "△ 面単位 : 頂点／面のみ";
            // 
            // tbRegion6_Phi
            // 
            this.tbRegion6_Phi.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbRegion6_Phi.Image = ((System.Drawing.Image)(resources.GetObject("tbRegion6_Phi.Image")));
            this.tbRegion6_Phi.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbRegion6_Phi.Name = "tbRegion6_Phi";
            this.tbRegion6_Phi.Size = new System.Drawing.Size(23, 22);
            this.tbRegion6_Phi.Text = "Φ";
            this.tbRegion6_Phi.ToolTipText = "Φ 範囲ポイント(常時選択／ドラッグ移動可)";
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
            this.tbOp1_Setting.ToolTipText = "表示設定";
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
            this.tbOp2_Object.ToolTipText = "選択オブジェクト管理";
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
            this.tbOp3_Mask.ToolTipText = "絞込み表示";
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
            this.tbOp6_Guide.ToolTipText = "選択ガイド";
            // 
            // cmCtrl
            // 
            this.cmCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmCtrl.EnableOp1 = true;
            this.cmCtrl.EnableOp2 = true;
            this.cmCtrl.EnableOp3 = true;
            this.cmCtrl.EnableOp4 = true;
            this.cmCtrl.Location = new System.Drawing.Point(516, 49);
            this.cmCtrl.Margin = new System.Windows.Forms.Padding(0);
            this.cmCtrl.Name = "cmCtrl";
            this.cmCtrl.Size = new System.Drawing.Size(96, 24);
            this.cmCtrl.TabIndex = 1;
            this.cmCtrl.TargetCameraControler = 0;
            // 
            // PmxSubView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(612, 510);
            this.Controls.Add(this.cmCtrl);
            this.Controls.Add(this.pict1);
            this.Controls.Add(this.vtCtrl);
            this.Controls.Add(this.tsOperate);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "PmxSubView";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "SubView";
            this.VisibleChanged += new System.EventHandler(this.PmxSubView_VisibleChanged);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PmxSubView_KeyDown);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pict1)).EndInit();
            this.tsOperate.ResumeLayout(false);
            this.tsOperate.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ExtMenuStrip menuStrip1;
        private SDXLib.SingleBufferedPictureBox pict1;
        private CameraCtrl cmCtrl;
        private PmxEditor.ViewToolCtrl vtCtrl;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_View;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Config;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_OptionVisible;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ExtToolStrip tsOperate;
        private System.Windows.Forms.ToolStripLabel tbTitle1_Select;
        private System.Windows.Forms.ToolStripButton tbObj1_Vertex;
        private System.Windows.Forms.ToolStripButton tbObj2_Face;
        private System.Windows.Forms.ToolStripButton tbObj3_Bone;
        private System.Windows.Forms.ToolStripButton tbObj4_Body;
        private System.Windows.Forms.ToolStripButton tbObj5_Joint;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripLabel tbTitle2_Region;
        private System.Windows.Forms.ToolStripButton tbRegion1_Point;
        private System.Windows.Forms.ToolStripButton tbRegion2_Box;
        private System.Windows.Forms.ToolStripButton tbRegion4_Arc;
        private System.Windows.Forms.ToolStripButton tbRegion5_Face;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Edit;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_UpdateModel;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SyncSelect;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_UpdateSelect;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_UndoSelectObject;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectAllObject;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CameraRotateOrg;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CameraRotateOrg_Init;
        private System.Windows.Forms.ToolStripSeparator MenuItem_CameraRotate_Sep2;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CameraRotateOrg_Vertex;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CameraRotateOrg_Bone;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CameraRotateOrg_Face;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Bone_Selecting;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectVertex;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_VertexSelectFace;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectFace;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectFace_SelectVertex;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_VertexShow;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
        private System.Windows.Forms.ToolStripLabel tbTitle3_Operate;
        private System.Windows.Forms.ToolStripButton tbOp1_Setting;
        private System.Windows.Forms.ToolStripButton tbOp3_Mask;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_ObjectSelect;
        private System.Windows.Forms.ToolStripButton tbOp2_Object;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_ShowAllVertex;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem9;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_UnvisibleVertex;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CollectVertex;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_UpdateSelectFrom;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem11;
        private System.Windows.Forms.ToolStripButton tbOp6_Guide;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_VertexGuide;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem12;
        private System.Windows.Forms.ToolStripButton tbRegion6_Phi;
        private System.Windows.Forms.ToolStripButton tbRegion3_Free;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectReverse;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_ChildCtrl;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_FollowChild;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_LimitChild;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem57;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_MoveCursor;
        private System.Windows.Forms.ToolStripSeparator MenuItem_CameraRotate_Sep1;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CameraRotateOrg_VCopy;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectObject;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Object_CopyPos;
    }
}
