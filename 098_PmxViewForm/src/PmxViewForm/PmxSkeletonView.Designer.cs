namespace PmxViewForm
{
    partial class PmxSkeletonView
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PmxSkeletonView));
            this.menuStrip1 = new System.Windows.Forms.ExtMenuStrip();
            this.MenuItem_File = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_InitializeAnchor = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_LoadSkeleton = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SaveSkeleton = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem22 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SaveSkeletonAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_ReleaseAnchor = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Edit = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Update = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem19 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Undo = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Redo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem21 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_MirrorEditSync = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SelectCheckedBone = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SelectCheckedAnchor = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem28 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SelectBone = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_AddAnchor = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_AddAnchor_Cube = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_AddAnchor_Sphere = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_AddAnchor_Cylinder = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_AddAnchor_Capsule = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_AddAnchor_NonSize = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SelectAnchor = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Anchor_AddMirror = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Anchor_MirrorTo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem24 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Anchor_Weight = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_WeightMode_B2S = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_WeightMode_S2B = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem18 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_WeightMode_ToB1 = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_WeightMode_ToB2 = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_WeightMode_ToB4 = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_WeightMode_ToS = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem26 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Anchor_Weight_Enable = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Anchor_Weight_Disable = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Anchor_Guide = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Guide_Axis = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Guide_Distance = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem23 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Guide_None = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem30 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Anchor_ClearMask = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Anchor_ClearMask_All = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem31 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Anchor_ClearMask_Material = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Anchor_ClearMask_MaterialEx = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem36 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Anchor_ClearMask_Vertex = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Anchor_ClearMask_VertexEx = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Anchor_FixPos = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Anchor_FixPosCancel = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem16 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_WeightMapAnchorCreate = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem27 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SetWeight = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SetWeight_Anchor = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SetWeight_AllAnchor = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SetWeight_Bone = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_View = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SyncSelectBone = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SyncSelectVertex = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem15 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_AutoMaskSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem20 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_ColorIcon = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem25 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Anchor_AllVisible = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Anchor_AllUnvisible = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Anchor_SelectedVisible = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ExtToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.tbAnchorVisible = new System.Windows.Forms.ToolStripButton();
            this.tbAnchorSelect = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.tbSetWeight_Visible = new System.Windows.Forms.ToolStripButton();
            this.tbSetWeight_All = new System.Windows.Forms.ToolStripButton();
            this.pnlBase = new System.Windows.Forms.Panel();
            this.pnlCtrl = new System.Windows.Forms.Panel();
            this.btnSetBone = new System.Windows.Forms.Button();
            this.grpVertex = new System.Windows.Forms.GroupBox();
            this.btnVertex_S6 = new System.Windows.Forms.Button();
            this.btnVertex_S5 = new System.Windows.Forms.Button();
            this.btnVertex_S4 = new System.Windows.Forms.Button();
            this.btnVertex_S3 = new System.Windows.Forms.Button();
            this.btnVertex_S2 = new System.Windows.Forms.Button();
            this.btnVertex_S1 = new System.Windows.Forms.Button();
            this.lblVertexFace = new System.Windows.Forms.Label();
            this.chkFixR = new System.Windows.Forms.CheckBox();
            this.cmbVertexIndex = new System.Windows.Forms.ComboBox();
            this.lblVertex_PosZ = new System.Windows.Forms.Label();
            this.lblVertex_PosY = new System.Windows.Forms.Label();
            this.txtVertex_R = new System.Windows.Forms.TextBox();
            this.lblVertex_R = new System.Windows.Forms.Label();
            this.txtVertex_PosX = new System.Windows.Forms.TextBox();
            this.lblVertex_PosX = new System.Windows.Forms.Label();
            this.txtVertex_PosY = new System.Windows.Forms.TextBox();
            this.txtVertex_PosZ = new System.Windows.Forms.TextBox();
            this.grpMask = new System.Windows.Forms.GroupBox();
            this.lblExtVertex = new LContextLabel();
            this.cmVertex = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.CMenuItem_Vertex_Set = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_Vertex_Add = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.CMenuItem_Vertex_Select = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem14 = new System.Windows.Forms.ToolStripSeparator();
            this.CMenuItem_Vertex_Clear = new System.Windows.Forms.ToolStripMenuItem();
            this.lblExtMaterial = new LContextLabel();
            this.cmMaterial = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.CMenuItem_Material_Set = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_Material_Add = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem17 = new System.Windows.Forms.ToolStripSeparator();
            this.CMenuItem_MaterialEx_Set = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_MaterialEx_Add = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripSeparator();
            this.CMenuItem_Material_Show = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
            this.CMenuItem_Material_Clear = new System.Windows.Forms.ToolStripMenuItem();
            this.lblMaskVertex = new LContextLabel();
            this.lblMaskMaterial = new LContextLabel();
            this.txtExceptVertex = new System.Windows.Forms.TextBox();
            this.txtExceptMaterial = new System.Windows.Forms.TextBox();
            this.txtMaskVertex = new System.Windows.Forms.TextBox();
            this.txtMaskMaterial = new System.Windows.Forms.TextBox();
            this.cmbWeightGuide = new System.Windows.Forms.ComboBox();
            this.cmbWeightMode = new System.Windows.Forms.ComboBox();
            this.pictColor = new System.Windows.Forms.PictureBox();
            this.cmbBone = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.lblWeightGuide = new System.Windows.Forms.Label();
            this.lblWeightMode = new System.Windows.Forms.Label();
            this.lblMirrorAnchor = new System.Windows.Forms.Label();
            this.lblBone = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.chkEnableWeight = new System.Windows.Forms.CheckBox();
            this.chkEditFix = new System.Windows.Forms.CheckBox();
            this.txtAnchorName = new System.Windows.Forms.TextBox();
            this.lblAnchorType = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tvBoneAnchor = new System.Windows.Forms.TreeView();
            this.cmBone = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.CMenuItem_Bone_AddAnchor = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_Bone_AddAnchor_Cube = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_Bone_AddAnchor_Sphere = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_Bone_AddAnchor_Cylinder = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_Bone_AddAnchor_Capsule = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem29 = new System.Windows.Forms.ToolStripSeparator();
            this.CMenuItem_Bone_CheckAll = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_Bone_NonCheckAll = new System.Windows.Forms.ToolStripMenuItem();
            this.cmAnchorNode = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.CMenuItem_Node_AddAnchor = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_Node_AddAnchor_Cube = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_Node_AddAnchor_Sphere = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_Node_AddAnchor_Cylinder = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_Node_AddAnchor_Capsule = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_Node_DupliAnchor = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem33 = new System.Windows.Forms.ToolStripSeparator();
            this.CMenuItem_Anchor_ChangeShape = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_Anchor_ChangeShape_Cube = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_Anchor_ChangeShape_Sphere = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_Anchor_ChangeShape_Cylinder = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_Anchor_ChangeShape_Capsule = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
            this.CMenuItem_Node_RemoveAnchor = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.CMenuItem_Node_Up = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_Node_Down = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.CMenuItem_Anchor_AddMirror = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_Anchor_MirrorTo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.CMenuItem_Node_AddChildAnchor = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_Node_AddChildAnchor_Cube = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_Node_AddChildAnchor_Sphere = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_Node_AddChildAnchor_Cylinder = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_Node_AddChildAnchor_Capsule = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.CMenuItem_Anchor_OnlyVisible = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_Anchor_AllVisible = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_Anchor_AllUnvisible = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.CMenuItem_Anchor_SelectVertex = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_Anchor_SelectVertexAll = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_WeightMode_ToQ = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.pnlBase.SuspendLayout();
            this.pnlCtrl.SuspendLayout();
            this.grpVertex.SuspendLayout();
            this.grpMask.SuspendLayout();
            this.cmVertex.SuspendLayout();
            this.cmMaterial.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictColor)).BeginInit();
            this.cmBone.SuspendLayout();
            this.cmAnchorNode.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_File,
            this.MenuItem_Edit,
            this.MenuItem_View});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(611, 26);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // MenuItem_File
            // 
            this.MenuItem_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_InitializeAnchor,
            this.toolStripMenuItem5,
            this.MenuItem_LoadSkeleton,
            this.MenuItem_SaveSkeleton,
            this.toolStripMenuItem22,
            this.MenuItem_SaveSkeletonAll,
            this.toolStripMenuItem6,
            this.MenuItem_ReleaseAnchor});
            this.MenuItem_File.Name = "MenuItem_File";
            this.MenuItem_File.Size = new System.Drawing.Size(85, 22);
            this.MenuItem_File.Text = "ファイル(&F)";
            // 
            // MenuItem_InitializeAnchor
            // 
            this.MenuItem_InitializeAnchor.Name = "MenuItem_InitializeAnchor";
            this.MenuItem_InitializeAnchor.Size = new System.Drawing.Size(321, 22);
            this.MenuItem_InitializeAnchor.Text = "アンカー初期化(&I)";
            this.MenuItem_InitializeAnchor.Click += new System.EventHandler(this.MenuItem_InitializeAnchor_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(318, 6);
            // 
            // MenuItem_LoadSkeleton
            // 
            this.MenuItem_LoadSkeleton.Name = "MenuItem_LoadSkeleton";
            this.MenuItem_LoadSkeleton.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.MenuItem_LoadSkeleton.Size = new System.Drawing.Size(321, 22);
            this.MenuItem_LoadSkeleton.Text = "アンカー／スケルトンの読み込み(&L)";
            this.MenuItem_LoadSkeleton.Click += new System.EventHandler(this.MenuItem_LoadSkeleton_Click);
            // 
            // MenuItem_SaveSkeleton
            // 
            this.MenuItem_SaveSkeleton.Name = "MenuItem_SaveSkeleton";
            this.MenuItem_SaveSkeleton.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.MenuItem_SaveSkeleton.Size = new System.Drawing.Size(321, 22);
            this.MenuItem_SaveSkeleton.Text = "アンカー／スケルトンの保存(&S)";
            this.MenuItem_SaveSkeleton.Click += new System.EventHandler(this.MenuItem_SaveSkeleton_Click);
            // 
            // toolStripMenuItem22
            // 
            this.toolStripMenuItem22.Name = "toolStripMenuItem22";
            this.toolStripMenuItem22.Size = new System.Drawing.Size(318, 6);
            // 
            // MenuItem_SaveSkeletonAll
            // 
            this.MenuItem_SaveSkeletonAll.Name = "MenuItem_SaveSkeletonAll";
            this.MenuItem_SaveSkeletonAll.Size = new System.Drawing.Size(321, 22);
            this.MenuItem_SaveSkeletonAll.Text = "全ての構造データをスケルトンへ保存(&B)";
            this.MenuItem_SaveSkeletonAll.Click += new System.EventHandler(this.MenuItem_SaveSkeletonAll_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(318, 6);
            // 
            // MenuItem_ReleaseAnchor
            // 
            this.MenuItem_ReleaseAnchor.Name = "MenuItem_ReleaseAnchor";
            this.MenuItem_ReleaseAnchor.Size = new System.Drawing.Size(321, 22);
            this.MenuItem_ReleaseAnchor.Text = "アンカーデータ破棄(&R)";
            this.MenuItem_ReleaseAnchor.Click += new System.EventHandler(this.MenuItem_ReleaseAnchor_Click);
            // 
            // MenuItem_Edit
            // 
            this.MenuItem_Edit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Update,
            this.toolStripMenuItem19,
            this.MenuItem_Undo,
            this.MenuItem_Redo,
            this.toolStripMenuItem21,
            this.MenuItem_MirrorEditSync,
            this.toolStripMenuItem1,
            this.MenuItem_SelectCheckedBone,
            this.MenuItem_SelectCheckedAnchor,
            this.toolStripMenuItem28,
            this.MenuItem_SelectBone,
            this.MenuItem_SelectAnchor,
            this.toolStripMenuItem2,
            this.MenuItem_Anchor_FixPos,
            this.MenuItem_Anchor_FixPosCancel,
            this.toolStripMenuItem16,
            this.MenuItem_WeightMapAnchorCreate,
            this.toolStripMenuItem27,
            this.MenuItem_SetWeight});
            this.MenuItem_Edit.Name = "MenuItem_Edit";
            this.MenuItem_Edit.Size = new System.Drawing.Size(61, 22);
            this.MenuItem_Edit.Text = "編集(&E)";
            // 
            // MenuItem_Update
            // 
            this.MenuItem_Update.Name = "MenuItem_Update";
            this.MenuItem_Update.Size = new System.Drawing.Size(285, 22);
            this.MenuItem_Update.Text = "更新(&P)";
            this.MenuItem_Update.Click += new System.EventHandler(this.MenuItem_Update_Click);
            // 
            // toolStripMenuItem19
            // 
            this.toolStripMenuItem19.Name = "toolStripMenuItem19";
            this.toolStripMenuItem19.Size = new System.Drawing.Size(282, 6);
            // 
            // MenuItem_Undo
            // 
            this.MenuItem_Undo.Name = "MenuItem_Undo";
            this.MenuItem_Undo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this.MenuItem_Undo.Size = new System.Drawing.Size(285, 22);
            this.MenuItem_Undo.Text = "元に戻す(&U)";
            this.MenuItem_Undo.Click += new System.EventHandler(this.MenuItem_Undo_Click);
            // 
            // MenuItem_Redo
            // 
            this.MenuItem_Redo.Name = "MenuItem_Redo";
            this.MenuItem_Redo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y)));
            this.MenuItem_Redo.Size = new System.Drawing.Size(285, 22);
            this.MenuItem_Redo.Text = "やり直し(&R)";
            this.MenuItem_Redo.Click += new System.EventHandler(this.MenuItem_Redo_Click);
            // 
            // toolStripMenuItem21
            // 
            this.toolStripMenuItem21.Name = "toolStripMenuItem21";
            this.toolStripMenuItem21.Size = new System.Drawing.Size(282, 6);
            // 
            // MenuItem_MirrorEditSync
            // 
            this.MenuItem_MirrorEditSync.Checked = true;
            this.MenuItem_MirrorEditSync.CheckOnClick = true;
            this.MenuItem_MirrorEditSync.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_MirrorEditSync.Name = "MenuItem_MirrorEditSync";
            this.MenuItem_MirrorEditSync.Size = new System.Drawing.Size(285, 22);
            this.MenuItem_MirrorEditSync.Text = "ミラーアンカーの編集同期(&M)";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(282, 6);
            // 
            // MenuItem_SelectCheckedBone
            // 
            this.MenuItem_SelectCheckedBone.Name = "MenuItem_SelectCheckedBone";
            this.MenuItem_SelectCheckedBone.Size = new System.Drawing.Size(285, 22);
            this.MenuItem_SelectCheckedBone.Text = "チェックボーンを全て選択(&N)";
            // 
            // MenuItem_SelectCheckedAnchor
            // 
            this.MenuItem_SelectCheckedAnchor.Name = "MenuItem_SelectCheckedAnchor";
            this.MenuItem_SelectCheckedAnchor.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            this.MenuItem_SelectCheckedAnchor.Size = new System.Drawing.Size(285, 22);
            this.MenuItem_SelectCheckedAnchor.Text = "表示アンカーを全て選択(&K)";
            // 
            // toolStripMenuItem28
            // 
            this.toolStripMenuItem28.Name = "toolStripMenuItem28";
            this.toolStripMenuItem28.Size = new System.Drawing.Size(282, 6);
            // 
            // MenuItem_SelectBone
            // 
            this.MenuItem_SelectBone.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_AddAnchor,
            this.MenuItem_AddAnchor_NonSize});
            this.MenuItem_SelectBone.Name = "MenuItem_SelectBone";
            this.MenuItem_SelectBone.Size = new System.Drawing.Size(285, 22);
            this.MenuItem_SelectBone.Text = "選択ボーン(&B)";
            // 
            // MenuItem_AddAnchor
            // 
            this.MenuItem_AddAnchor.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_AddAnchor_Cube,
            this.MenuItem_AddAnchor_Sphere,
            this.MenuItem_AddAnchor_Cylinder,
            this.MenuItem_AddAnchor_Capsule});
            this.MenuItem_AddAnchor.Name = "MenuItem_AddAnchor";
            this.MenuItem_AddAnchor.Size = new System.Drawing.Size(246, 22);
            this.MenuItem_AddAnchor.Text = "アンカー追加(&A)";
            // 
            // MenuItem_AddAnchor_Cube
            // 
            this.MenuItem_AddAnchor_Cube.Name = "MenuItem_AddAnchor_Cube";
            this.MenuItem_AddAnchor_Cube.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.MenuItem_AddAnchor_Cube.Size = new System.Drawing.Size(153, 22);
            this.MenuItem_AddAnchor_Cube.Text = "箱(&C)";
            // 
            // MenuItem_AddAnchor_Sphere
            // 
            this.MenuItem_AddAnchor_Sphere.Name = "MenuItem_AddAnchor_Sphere";
            this.MenuItem_AddAnchor_Sphere.Size = new System.Drawing.Size(153, 22);
            this.MenuItem_AddAnchor_Sphere.Text = "球(&S)";
            // 
            // MenuItem_AddAnchor_Cylinder
            // 
            this.MenuItem_AddAnchor_Cylinder.Name = "MenuItem_AddAnchor_Cylinder";
            this.MenuItem_AddAnchor_Cylinder.Size = new System.Drawing.Size(153, 22);
            this.MenuItem_AddAnchor_Cylinder.Text = "円筒(&Y)";
            // 
            // MenuItem_AddAnchor_Capsule
            // 
            this.MenuItem_AddAnchor_Capsule.Name = "MenuItem_AddAnchor_Capsule";
            this.MenuItem_AddAnchor_Capsule.Size = new System.Drawing.Size(153, 22);
            this.MenuItem_AddAnchor_Capsule.Text = "カプセル(&P)";
            // 
            // MenuItem_AddAnchor_NonSize
            // 
            this.MenuItem_AddAnchor_NonSize.Checked = true;
            this.MenuItem_AddAnchor_NonSize.CheckOnClick = true;
            this.MenuItem_AddAnchor_NonSize.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_AddAnchor_NonSize.Name = "MenuItem_AddAnchor_NonSize";
            this.MenuItem_AddAnchor_NonSize.Size = new System.Drawing.Size(246, 22);
            this.MenuItem_AddAnchor_NonSize.Text = "サイズ0ボーンは追加対象外(&N)";
            // 
            // MenuItem_SelectAnchor
            // 
            this.MenuItem_SelectAnchor.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Anchor_AddMirror,
            this.MenuItem_Anchor_MirrorTo,
            this.toolStripMenuItem24,
            this.MenuItem_Anchor_Weight,
            this.MenuItem_Anchor_Guide,
            this.toolStripMenuItem30,
            this.MenuItem_Anchor_ClearMask});
            this.MenuItem_SelectAnchor.Name = "MenuItem_SelectAnchor";
            this.MenuItem_SelectAnchor.Size = new System.Drawing.Size(285, 22);
            this.MenuItem_SelectAnchor.Text = "選択アンカー(&A)";
            // 
            // MenuItem_Anchor_AddMirror
            // 
            this.MenuItem_Anchor_AddMirror.Name = "MenuItem_Anchor_AddMirror";
            this.MenuItem_Anchor_AddMirror.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.M)));
            this.MenuItem_Anchor_AddMirror.Size = new System.Drawing.Size(275, 22);
            this.MenuItem_Anchor_AddMirror.Text = "ミラーアンカーの追加(&M)";
            // 
            // MenuItem_Anchor_MirrorTo
            // 
            this.MenuItem_Anchor_MirrorTo.Name = "MenuItem_Anchor_MirrorTo";
            this.MenuItem_Anchor_MirrorTo.Size = new System.Drawing.Size(275, 22);
            this.MenuItem_Anchor_MirrorTo.Text = "ミラー対象を通常アンカーへ変換(&N)";
            // 
            // toolStripMenuItem24
            // 
            this.toolStripMenuItem24.Name = "toolStripMenuItem24";
            this.toolStripMenuItem24.Size = new System.Drawing.Size(272, 6);
            // 
            // MenuItem_Anchor_Weight
            // 
            this.MenuItem_Anchor_Weight.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_WeightMode_B2S,
            this.MenuItem_WeightMode_S2B,
            this.toolStripMenuItem18,
            this.MenuItem_WeightMode_ToB1,
            this.MenuItem_WeightMode_ToB2,
            this.MenuItem_WeightMode_ToB4,
            this.MenuItem_WeightMode_ToQ,
            this.MenuItem_WeightMode_ToS,
            this.toolStripMenuItem26,
            this.MenuItem_Anchor_Weight_Enable,
            this.MenuItem_Anchor_Weight_Disable});
            this.MenuItem_Anchor_Weight.Name = "MenuItem_Anchor_Weight";
            this.MenuItem_Anchor_Weight.Size = new System.Drawing.Size(275, 22);
            this.MenuItem_Anchor_Weight.Text = "ウェイト(&W)";
            // 
            // MenuItem_WeightMode_B2S
            // 
            this.MenuItem_WeightMode_B2S.Name = "MenuItem_WeightMode_B2S";
            this.MenuItem_WeightMode_B2S.Size = new System.Drawing.Size(183, 22);
            this.MenuItem_WeightMode_B2S.Text = "BDEF2 → SDEF(&S)";
            // 
            // MenuItem_WeightMode_S2B
            // 
            this.MenuItem_WeightMode_S2B.Name = "MenuItem_WeightMode_S2B";
            this.MenuItem_WeightMode_S2B.Size = new System.Drawing.Size(183, 22);
            this.MenuItem_WeightMode_S2B.Text = "SDEF → BDEF2(&B)";
            // 
            // toolStripMenuItem18
            // 
            this.toolStripMenuItem18.Name = "toolStripMenuItem18";
            this.toolStripMenuItem18.Size = new System.Drawing.Size(180, 6);
            // 
            // MenuItem_WeightMode_ToB1
            // 
            this.MenuItem_WeightMode_ToB1.Name = "MenuItem_WeightMode_ToB1";
            this.MenuItem_WeightMode_ToB1.Size = new System.Drawing.Size(183, 22);
            this.MenuItem_WeightMode_ToB1.Text = "→ BDEF1(1)";
            // 
            // MenuItem_WeightMode_ToB2
            // 
            this.MenuItem_WeightMode_ToB2.Name = "MenuItem_WeightMode_ToB2";
            this.MenuItem_WeightMode_ToB2.Size = new System.Drawing.Size(183, 22);
            this.MenuItem_WeightMode_ToB2.Text = "→ BDEF2(2)";
            // 
            // MenuItem_WeightMode_ToB4
            // 
            this.MenuItem_WeightMode_ToB4.Name = "MenuItem_WeightMode_ToB4";
            this.MenuItem_WeightMode_ToB4.Size = new System.Drawing.Size(183, 22);
            this.MenuItem_WeightMode_ToB4.Text = "→ BDEF4(4)";
            // 
            // MenuItem_WeightMode_ToS
            // 
            this.MenuItem_WeightMode_ToS.Name = "MenuItem_WeightMode_ToS";
            this.MenuItem_WeightMode_ToS.Size = new System.Drawing.Size(183, 22);
            this.MenuItem_WeightMode_ToS.Text = "→ SDEF(7)";
            // 
            // toolStripMenuItem26
            // 
            this.toolStripMenuItem26.Name = "toolStripMenuItem26";
            this.toolStripMenuItem26.Size = new System.Drawing.Size(180, 6);
            // 
            // MenuItem_Anchor_Weight_Enable
            // 
            this.MenuItem_Anchor_Weight_Enable.Name = "MenuItem_Anchor_Weight_Enable";
            this.MenuItem_Anchor_Weight_Enable.Size = new System.Drawing.Size(183, 22);
            this.MenuItem_Anchor_Weight_Enable.Text = "ウェイト有効(&E)";
            // 
            // MenuItem_Anchor_Weight_Disable
            // 
            this.MenuItem_Anchor_Weight_Disable.Name = "MenuItem_Anchor_Weight_Disable";
            this.MenuItem_Anchor_Weight_Disable.Size = new System.Drawing.Size(183, 22);
            this.MenuItem_Anchor_Weight_Disable.Text = "ウェイト無効(&D)";
            // 
            // MenuItem_Anchor_Guide
            // 
            this.MenuItem_Anchor_Guide.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Guide_Axis,
            this.MenuItem_Guide_Distance,
            this.toolStripMenuItem23,
            this.MenuItem_Guide_None});
            this.MenuItem_Anchor_Guide.Name = "MenuItem_Anchor_Guide";
            this.MenuItem_Anchor_Guide.Size = new System.Drawing.Size(275, 22);
            this.MenuItem_Anchor_Guide.Text = "ガイド(&G)";
            // 
            // MenuItem_Guide_Axis
            // 
            this.MenuItem_Guide_Axis.Name = "MenuItem_Guide_Axis";
            this.MenuItem_Guide_Axis.Size = new System.Drawing.Size(152, 22);
            this.MenuItem_Guide_Axis.Text = "軸方向(&A)";
            // 
            // MenuItem_Guide_Distance
            // 
            this.MenuItem_Guide_Distance.Name = "MenuItem_Guide_Distance";
            this.MenuItem_Guide_Distance.Size = new System.Drawing.Size(152, 22);
            this.MenuItem_Guide_Distance.Text = "距離(&D)";
            // 
            // toolStripMenuItem23
            // 
            this.toolStripMenuItem23.Name = "toolStripMenuItem23";
            this.toolStripMenuItem23.Size = new System.Drawing.Size(149, 6);
            // 
            // MenuItem_Guide_None
            // 
            this.MenuItem_Guide_None.Name = "MenuItem_Guide_None";
            this.MenuItem_Guide_None.Size = new System.Drawing.Size(152, 22);
            this.MenuItem_Guide_None.Text = "無効(&N)";
            // 
            // toolStripMenuItem30
            // 
            this.toolStripMenuItem30.Name = "toolStripMenuItem30";
            this.toolStripMenuItem30.Size = new System.Drawing.Size(272, 6);
            // 
            // MenuItem_Anchor_ClearMask
            // 
            this.MenuItem_Anchor_ClearMask.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Anchor_ClearMask_All,
            this.toolStripMenuItem31,
            this.MenuItem_Anchor_ClearMask_Material,
            this.MenuItem_Anchor_ClearMask_MaterialEx,
            this.toolStripMenuItem36,
            this.MenuItem_Anchor_ClearMask_Vertex,
            this.MenuItem_Anchor_ClearMask_VertexEx});
            this.MenuItem_Anchor_ClearMask.Name = "MenuItem_Anchor_ClearMask";
            this.MenuItem_Anchor_ClearMask.Size = new System.Drawing.Size(275, 22);
            this.MenuItem_Anchor_ClearMask.Text = "絞込み初期化(&C)";
            // 
            // MenuItem_Anchor_ClearMask_All
            // 
            this.MenuItem_Anchor_ClearMask_All.Name = "MenuItem_Anchor_ClearMask_All";
            this.MenuItem_Anchor_ClearMask_All.Size = new System.Drawing.Size(143, 22);
            this.MenuItem_Anchor_ClearMask_All.Text = "全て(&A)";
            // 
            // toolStripMenuItem31
            // 
            this.toolStripMenuItem31.Name = "toolStripMenuItem31";
            this.toolStripMenuItem31.Size = new System.Drawing.Size(140, 6);
            // 
            // MenuItem_Anchor_ClearMask_Material
            // 
            this.MenuItem_Anchor_ClearMask_Material.Name = "MenuItem_Anchor_ClearMask_Material";
            this.MenuItem_Anchor_ClearMask_Material.Size = new System.Drawing.Size(143, 22);
            this.MenuItem_Anchor_ClearMask_Material.Text = "材質(&M)";
            // 
            // MenuItem_Anchor_ClearMask_MaterialEx
            // 
            this.MenuItem_Anchor_ClearMask_MaterialEx.Name = "MenuItem_Anchor_ClearMask_MaterialEx";
            this.MenuItem_Anchor_ClearMask_MaterialEx.Size = new System.Drawing.Size(143, 22);
            this.MenuItem_Anchor_ClearMask_MaterialEx.Text = "除外材質(&N)";
            // 
            // toolStripMenuItem36
            // 
            this.toolStripMenuItem36.Name = "toolStripMenuItem36";
            this.toolStripMenuItem36.Size = new System.Drawing.Size(140, 6);
            // 
            // MenuItem_Anchor_ClearMask_Vertex
            // 
            this.MenuItem_Anchor_ClearMask_Vertex.Name = "MenuItem_Anchor_ClearMask_Vertex";
            this.MenuItem_Anchor_ClearMask_Vertex.Size = new System.Drawing.Size(143, 22);
            this.MenuItem_Anchor_ClearMask_Vertex.Text = "頂点(&V)";
            // 
            // MenuItem_Anchor_ClearMask_VertexEx
            // 
            this.MenuItem_Anchor_ClearMask_VertexEx.Name = "MenuItem_Anchor_ClearMask_VertexEx";
            this.MenuItem_Anchor_ClearMask_VertexEx.Size = new System.Drawing.Size(143, 22);
            this.MenuItem_Anchor_ClearMask_VertexEx.Text = "除外頂点(&U)";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(282, 6);
            // 
            // MenuItem_Anchor_FixPos
            // 
            this.MenuItem_Anchor_FixPos.Name = "MenuItem_Anchor_FixPos";
            this.MenuItem_Anchor_FixPos.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
            this.MenuItem_Anchor_FixPos.Size = new System.Drawing.Size(285, 22);
            this.MenuItem_Anchor_FixPos.Text = "全アンカーを位置固定(&F)";
            // 
            // MenuItem_Anchor_FixPosCancel
            // 
            this.MenuItem_Anchor_FixPosCancel.Name = "MenuItem_Anchor_FixPosCancel";
            this.MenuItem_Anchor_FixPosCancel.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R)));
            this.MenuItem_Anchor_FixPosCancel.Size = new System.Drawing.Size(285, 22);
            this.MenuItem_Anchor_FixPosCancel.Text = "全アンカーを位置固定解除(&R)";
            // 
            // toolStripMenuItem16
            // 
            this.toolStripMenuItem16.Name = "toolStripMenuItem16";
            this.toolStripMenuItem16.Size = new System.Drawing.Size(282, 6);
            // 
            // MenuItem_WeightMapAnchorCreate
            // 
            this.MenuItem_WeightMapAnchorCreate.Name = "MenuItem_WeightMapAnchorCreate";
            this.MenuItem_WeightMapAnchorCreate.Size = new System.Drawing.Size(285, 22);
            this.MenuItem_WeightMapAnchorCreate.Text = "既存ウェイト分布からアンカー作成(&I)";
            this.MenuItem_WeightMapAnchorCreate.Click += new System.EventHandler(this.MenuItem_WeightMapAnchorCreate_Click);
            // 
            // toolStripMenuItem27
            // 
            this.toolStripMenuItem27.Name = "toolStripMenuItem27";
            this.toolStripMenuItem27.Size = new System.Drawing.Size(282, 6);
            // 
            // MenuItem_SetWeight
            // 
            this.MenuItem_SetWeight.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_SetWeight_Anchor,
            this.MenuItem_SetWeight_AllAnchor,
            this.toolStripMenuItem11,
            this.MenuItem_SetWeight_Bone});
            this.MenuItem_SetWeight.Name = "MenuItem_SetWeight";
            this.MenuItem_SetWeight.Size = new System.Drawing.Size(285, 22);
            this.MenuItem_SetWeight.Text = "ウェイト設定(&W)";
            // 
            // MenuItem_SetWeight_Anchor
            // 
            this.MenuItem_SetWeight_Anchor.Name = "MenuItem_SetWeight_Anchor";
            this.MenuItem_SetWeight_Anchor.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.MenuItem_SetWeight_Anchor.Size = new System.Drawing.Size(260, 22);
            this.MenuItem_SetWeight_Anchor.Text = "表示アンカー(&S)";
            // 
            // MenuItem_SetWeight_AllAnchor
            // 
            this.MenuItem_SetWeight_AllAnchor.Name = "MenuItem_SetWeight_AllAnchor";
            this.MenuItem_SetWeight_AllAnchor.ShortcutKeys = System.Windows.Forms.Keys.F6;
            this.MenuItem_SetWeight_AllAnchor.Size = new System.Drawing.Size(260, 22);
            this.MenuItem_SetWeight_AllAnchor.Text = "全てのアンカー(&A)";
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem11.Size = new System.Drawing.Size(257, 6);
            // 
            // MenuItem_SetWeight_Bone
            // 
            this.MenuItem_SetWeight_Bone.Name = "MenuItem_SetWeight_Bone";
            this.MenuItem_SetWeight_Bone.ShortcutKeys = System.Windows.Forms.Keys.F7;
            this.MenuItem_SetWeight_Bone.Size = new System.Drawing.Size(260, 22);
            this.MenuItem_SetWeight_Bone.Text = "選択ボーン対象のアンカー(&V)";
            // 
            // MenuItem_View
            // 
            this.MenuItem_View.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_SyncSelectBone,
            this.MenuItem_SyncSelectVertex,
            this.toolStripMenuItem15,
            this.MenuItem_AutoMaskSelect,
            this.toolStripMenuItem20,
            this.MenuItem_ColorIcon,
            this.toolStripMenuItem25,
            this.MenuItem_Anchor_AllVisible,
            this.MenuItem_Anchor_AllUnvisible,
            this.MenuItem_Anchor_SelectedVisible});
            this.MenuItem_View.Name = "MenuItem_View";
            this.MenuItem_View.Size = new System.Drawing.Size(62, 22);
            this.MenuItem_View.Text = "表示(&V)";
            // 
            // MenuItem_SyncSelectBone
            // 
            this.MenuItem_SyncSelectBone.CheckOnClick = true;
            this.MenuItem_SyncSelectBone.Name = "MenuItem_SyncSelectBone";
            this.MenuItem_SyncSelectBone.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.B)));
            this.MenuItem_SyncSelectBone.Size = new System.Drawing.Size(285, 22);
            this.MenuItem_SyncSelectBone.Text = "対応ボーンの同時選択(&B)";
            // 
            // MenuItem_SyncSelectVertex
            // 
            this.MenuItem_SyncSelectVertex.CheckOnClick = true;
            this.MenuItem_SyncSelectVertex.Name = "MenuItem_SyncSelectVertex";
            this.MenuItem_SyncSelectVertex.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.MenuItem_SyncSelectVertex.Size = new System.Drawing.Size(285, 22);
            this.MenuItem_SyncSelectVertex.Text = "アンカー内頂点の同時選択(&V)";
            // 
            // toolStripMenuItem15
            // 
            this.toolStripMenuItem15.Name = "toolStripMenuItem15";
            this.toolStripMenuItem15.Size = new System.Drawing.Size(282, 6);
            // 
            // MenuItem_AutoMaskSelect
            // 
            this.MenuItem_AutoMaskSelect.CheckOnClick = true;
            this.MenuItem_AutoMaskSelect.Name = "MenuItem_AutoMaskSelect";
            this.MenuItem_AutoMaskSelect.ShortcutKeys = System.Windows.Forms.Keys.F4;
            this.MenuItem_AutoMaskSelect.Size = new System.Drawing.Size(285, 22);
            this.MenuItem_AutoMaskSelect.Text = "絞込み対象の自動表示／選択(&A)";
            // 
            // toolStripMenuItem20
            // 
            this.toolStripMenuItem20.Name = "toolStripMenuItem20";
            this.toolStripMenuItem20.Size = new System.Drawing.Size(282, 6);
            // 
            // MenuItem_ColorIcon
            // 
            this.MenuItem_ColorIcon.CheckOnClick = true;
            this.MenuItem_ColorIcon.Name = "MenuItem_ColorIcon";
            this.MenuItem_ColorIcon.Size = new System.Drawing.Size(285, 22);
            this.MenuItem_ColorIcon.Text = "アンカーアイコンを色枠表示(&C)";
            this.MenuItem_ColorIcon.CheckedChanged += new System.EventHandler(this.MenuItem_ColorIcon_CheckedChanged);
            // 
            // toolStripMenuItem25
            // 
            this.toolStripMenuItem25.Name = "toolStripMenuItem25";
            this.toolStripMenuItem25.Size = new System.Drawing.Size(282, 6);
            // 
            // MenuItem_Anchor_AllVisible
            // 
            this.MenuItem_Anchor_AllVisible.Name = "MenuItem_Anchor_AllVisible";
            this.MenuItem_Anchor_AllVisible.ShortcutKeys = System.Windows.Forms.Keys.F1;
            this.MenuItem_Anchor_AllVisible.Size = new System.Drawing.Size(285, 22);
            this.MenuItem_Anchor_AllVisible.Text = "全てのアンカーを表示(&L)";
            // 
            // MenuItem_Anchor_AllUnvisible
            // 
            this.MenuItem_Anchor_AllUnvisible.Name = "MenuItem_Anchor_AllUnvisible";
            this.MenuItem_Anchor_AllUnvisible.ShortcutKeys = System.Windows.Forms.Keys.F2;
            this.MenuItem_Anchor_AllUnvisible.Size = new System.Drawing.Size(285, 22);
            this.MenuItem_Anchor_AllUnvisible.Text = "全てのアンカーを非表示(&U)";
            // 
            // MenuItem_Anchor_SelectedVisible
            // 
            this.MenuItem_Anchor_SelectedVisible.Name = "MenuItem_Anchor_SelectedVisible";
            this.MenuItem_Anchor_SelectedVisible.ShortcutKeys = System.Windows.Forms.Keys.F3;
            this.MenuItem_Anchor_SelectedVisible.Size = new System.Drawing.Size(285, 22);
            this.MenuItem_Anchor_SelectedVisible.Text = "選択アンカーのみ表示(&S)";
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.tbAnchorVisible,
            this.tbAnchorSelect,
            this.toolStripSeparator2,
            this.toolStripLabel2,
            this.tbSetWeight_Visible,
            this.tbSetWeight_All});
            this.toolStrip1.Location = new System.Drawing.Point(0, 26);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(611, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(61, 22);
            this.toolStripLabel1.Text = "アンカー:";
            // 
            // tbAnchorVisible
            // 
            this.tbAnchorVisible.CheckOnClick = true;
            this.tbAnchorVisible.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbAnchorVisible.Image = ((System.Drawing.Image)(resources.GetObject("tbAnchorVisible.Image")));
            this.tbAnchorVisible.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbAnchorVisible.Name = "tbAnchorVisible";
            this.tbAnchorVisible.Size = new System.Drawing.Size(36, 22);
            this.tbAnchorVisible.Text = "表示";
            this.tbAnchorVisible.CheckedChanged += new System.EventHandler(this.tbAnchorVisible_CheckedChanged);
            // 
            // tbAnchorSelect
            // 
            this.tbAnchorSelect.CheckOnClick = true;
            this.tbAnchorSelect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbAnchorSelect.Image = ((System.Drawing.Image)(resources.GetObject("tbAnchorSelect.Image")));
            this.tbAnchorSelect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbAnchorSelect.Name = "tbAnchorSelect";
            this.tbAnchorSelect.Size = new System.Drawing.Size(36, 22);
            this.tbAnchorSelect.Text = "選択";
            this.tbAnchorSelect.CheckedChanged += new System.EventHandler(this.tbAnchorSelect_CheckedChanged);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(85, 22);
            this.toolStripLabel2.Text = "ウェイト設定:";
            // 
            // tbSetWeight_Visible
            // 
            this.tbSetWeight_Visible.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbSetWeight_Visible.Image = ((System.Drawing.Image)(resources.GetObject("tbSetWeight_Visible.Image")));
            this.tbSetWeight_Visible.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbSetWeight_Visible.Name = "tbSetWeight_Visible";
            this.tbSetWeight_Visible.Size = new System.Drawing.Size(34, 22);
            this.tbSetWeight_Visible.Text = "表+";
            this.tbSetWeight_Visible.ToolTipText = "表示中のアンカーをウェイト設定";
            // 
            // tbSetWeight_All
            // 
            this.tbSetWeight_All.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbSetWeight_All.Image = ((System.Drawing.Image)(resources.GetObject("tbSetWeight_All.Image")));
            this.tbSetWeight_All.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbSetWeight_All.Name = "tbSetWeight_All";
            this.tbSetWeight_All.Size = new System.Drawing.Size(34, 22);
            this.tbSetWeight_All.Text = "全+";
            this.tbSetWeight_All.ToolTipText = "全てのアンカーをウェイト設定";
            // 
            // pnlBase
            // 
            this.pnlBase.Controls.Add(this.pnlCtrl);
            this.pnlBase.Controls.Add(this.label1);
            this.pnlBase.Controls.Add(this.tvBoneAnchor);
            this.pnlBase.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBase.Location = new System.Drawing.Point(0, 51);
            this.pnlBase.Name = "pnlBase";
            this.pnlBase.Size = new System.Drawing.Size(611, 335);
            this.pnlBase.TabIndex = 2;
            // 
            // pnlCtrl
            // 
            this.pnlCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlCtrl.Controls.Add(this.btnSetBone);
            this.pnlCtrl.Controls.Add(this.grpVertex);
            this.pnlCtrl.Controls.Add(this.grpMask);
            this.pnlCtrl.Controls.Add(this.cmbWeightGuide);
            this.pnlCtrl.Controls.Add(this.cmbWeightMode);
            this.pnlCtrl.Controls.Add(this.pictColor);
            this.pnlCtrl.Controls.Add(this.cmbBone);
            this.pnlCtrl.Controls.Add(this.label8);
            this.pnlCtrl.Controls.Add(this.lblWeightGuide);
            this.pnlCtrl.Controls.Add(this.lblWeightMode);
            this.pnlCtrl.Controls.Add(this.lblMirrorAnchor);
            this.pnlCtrl.Controls.Add(this.lblBone);
            this.pnlCtrl.Controls.Add(this.label7);
            this.pnlCtrl.Controls.Add(this.chkEnableWeight);
            this.pnlCtrl.Controls.Add(this.chkEditFix);
            this.pnlCtrl.Controls.Add(this.txtAnchorName);
            this.pnlCtrl.Controls.Add(this.lblAnchorType);
            this.pnlCtrl.Controls.Add(this.label3);
            this.pnlCtrl.Controls.Add(this.label2);
            this.pnlCtrl.Location = new System.Drawing.Point(230, 2);
            this.pnlCtrl.Name = "pnlCtrl";
            this.pnlCtrl.Size = new System.Drawing.Size(380, 332);
            this.pnlCtrl.TabIndex = 2;
            // 
            // btnSetBone
            // 
            this.btnSetBone.Location = new System.Drawing.Point(227, 71);
            this.btnSetBone.Name = "btnSetBone";
            this.btnSetBone.Size = new System.Drawing.Size(63, 23);
            this.btnSetBone.TabIndex = 10;
            this.btnSetBone.Text = "←移動";
            this.btnSetBone.UseVisualStyleBackColor = true;
            this.btnSetBone.Click += new System.EventHandler(this.btnSetBone_Click);
            // 
            // grpVertex
            // 
            this.grpVertex.Controls.Add(this.btnVertex_S6);
            this.grpVertex.Controls.Add(this.btnVertex_S5);
            this.grpVertex.Controls.Add(this.btnVertex_S4);
            this.grpVertex.Controls.Add(this.btnVertex_S3);
            this.grpVertex.Controls.Add(this.btnVertex_S2);
            this.grpVertex.Controls.Add(this.btnVertex_S1);
            this.grpVertex.Controls.Add(this.lblVertexFace);
            this.grpVertex.Controls.Add(this.chkFixR);
            this.grpVertex.Controls.Add(this.cmbVertexIndex);
            this.grpVertex.Controls.Add(this.lblVertex_PosZ);
            this.grpVertex.Controls.Add(this.lblVertex_PosY);
            this.grpVertex.Controls.Add(this.txtVertex_R);
            this.grpVertex.Controls.Add(this.lblVertex_R);
            this.grpVertex.Controls.Add(this.txtVertex_PosX);
            this.grpVertex.Controls.Add(this.lblVertex_PosX);
            this.grpVertex.Controls.Add(this.txtVertex_PosY);
            this.grpVertex.Controls.Add(this.txtVertex_PosZ);
            this.grpVertex.Location = new System.Drawing.Point(4, 136);
            this.grpVertex.Name = "grpVertex";
            this.grpVertex.Size = new System.Drawing.Size(361, 83);
            this.grpVertex.TabIndex = 15;
            this.grpVertex.TabStop = false;
            this.grpVertex.Text = "アンカー頂点";
            // 
            // btnVertex_S6
            // 
            this.btnVertex_S6.Location = new System.Drawing.Point(329, 44);
            this.btnVertex_S6.Name = "btnVertex_S6";
            this.btnVertex_S6.Size = new System.Drawing.Size(18, 18);
            this.btnVertex_S6.TabIndex = 16;
            this.btnVertex_S6.Text = "6";
            this.btnVertex_S6.UseVisualStyleBackColor = true;
            // 
            // btnVertex_S5
            // 
            this.btnVertex_S5.Location = new System.Drawing.Point(310, 44);
            this.btnVertex_S5.Name = "btnVertex_S5";
            this.btnVertex_S5.Size = new System.Drawing.Size(18, 18);
            this.btnVertex_S5.TabIndex = 15;
            this.btnVertex_S5.Text = "5";
            this.btnVertex_S5.UseVisualStyleBackColor = true;
            // 
            // btnVertex_S4
            // 
            this.btnVertex_S4.Location = new System.Drawing.Point(291, 44);
            this.btnVertex_S4.Name = "btnVertex_S4";
            this.btnVertex_S4.Size = new System.Drawing.Size(18, 18);
            this.btnVertex_S4.TabIndex = 14;
            this.btnVertex_S4.Text = "4";
            this.btnVertex_S4.UseVisualStyleBackColor = true;
            // 
            // btnVertex_S3
            // 
            this.btnVertex_S3.Location = new System.Drawing.Point(329, 61);
            this.btnVertex_S3.Name = "btnVertex_S3";
            this.btnVertex_S3.Size = new System.Drawing.Size(18, 18);
            this.btnVertex_S3.TabIndex = 13;
            this.btnVertex_S3.Text = "3";
            this.btnVertex_S3.UseVisualStyleBackColor = true;
            // 
            // btnVertex_S2
            // 
            this.btnVertex_S2.Location = new System.Drawing.Point(310, 61);
            this.btnVertex_S2.Name = "btnVertex_S2";
            this.btnVertex_S2.Size = new System.Drawing.Size(18, 18);
            this.btnVertex_S2.TabIndex = 12;
            this.btnVertex_S2.Text = "2";
            this.btnVertex_S2.UseVisualStyleBackColor = true;
            // 
            // btnVertex_S1
            // 
            this.btnVertex_S1.Location = new System.Drawing.Point(291, 61);
            this.btnVertex_S1.Name = "btnVertex_S1";
            this.btnVertex_S1.Size = new System.Drawing.Size(18, 18);
            this.btnVertex_S1.TabIndex = 11;
            this.btnVertex_S1.Text = "1";
            this.btnVertex_S1.UseVisualStyleBackColor = true;
            // 
            // lblVertexFace
            // 
            this.lblVertexFace.AutoSize = true;
            this.lblVertexFace.Location = new System.Drawing.Point(200, 55);
            this.lblVertexFace.Name = "lblVertexFace";
            this.lblVertexFace.Size = new System.Drawing.Size(89, 12);
            this.lblVertexFace.TabIndex = 10;
            this.lblVertexFace.Text = "面／軸頂点選択";
            // 
            // chkFixR
            // 
            this.chkFixR.AutoSize = true;
            this.chkFixR.Location = new System.Drawing.Point(24, 54);
            this.chkFixR.Name = "chkFixR";
            this.chkFixR.Size = new System.Drawing.Size(78, 16);
            this.chkFixR.TabIndex = 7;
            this.chkFixR.Text = "半径操作 :";
            this.chkFixR.UseVisualStyleBackColor = true;
            this.chkFixR.CheckedChanged += new System.EventHandler(this.chkFixR_CheckedChanged);
            // 
            // cmbVertexIndex
            // 
            this.cmbVertexIndex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbVertexIndex.FormattingEnabled = true;
            this.cmbVertexIndex.Location = new System.Drawing.Point(15, 20);
            this.cmbVertexIndex.Name = "cmbVertexIndex";
            this.cmbVertexIndex.Size = new System.Drawing.Size(81, 20);
            this.cmbVertexIndex.TabIndex = 0;
            this.cmbVertexIndex.SelectedIndexChanged += new System.EventHandler(this.cmbVertexIndex_SelectedIndexChanged);
            // 
            // lblVertex_PosZ
            // 
            this.lblVertex_PosZ.AutoSize = true;
            this.lblVertex_PosZ.Location = new System.Drawing.Point(273, 23);
            this.lblVertex_PosZ.Name = "lblVertex_PosZ";
            this.lblVertex_PosZ.Size = new System.Drawing.Size(16, 12);
            this.lblVertex_PosZ.TabIndex = 5;
            this.lblVertex_PosZ.Text = "z :";
            // 
            // lblVertex_PosY
            // 
            this.lblVertex_PosY.AutoSize = true;
            this.lblVertex_PosY.Location = new System.Drawing.Point(189, 23);
            this.lblVertex_PosY.Name = "lblVertex_PosY";
            this.lblVertex_PosY.Size = new System.Drawing.Size(17, 12);
            this.lblVertex_PosY.TabIndex = 3;
            this.lblVertex_PosY.Text = "y :";
            // 
            // txtVertex_R
            // 
            this.txtVertex_R.Location = new System.Drawing.Point(127, 52);
            this.txtVertex_R.Name = "txtVertex_R";
            this.txtVertex_R.Size = new System.Drawing.Size(58, 19);
            this.txtVertex_R.TabIndex = 9;
            this.txtVertex_R.Text = "0";
            this.txtVertex_R.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblVertex_R
            // 
            this.lblVertex_R.AutoSize = true;
            this.lblVertex_R.Location = new System.Drawing.Point(106, 55);
            this.lblVertex_R.Name = "lblVertex_R";
            this.lblVertex_R.Size = new System.Drawing.Size(19, 12);
            this.lblVertex_R.TabIndex = 8;
            this.lblVertex_R.Text = "R :";
            // 
            // txtVertex_PosX
            // 
            this.txtVertex_PosX.Location = new System.Drawing.Point(127, 20);
            this.txtVertex_PosX.Name = "txtVertex_PosX";
            this.txtVertex_PosX.Size = new System.Drawing.Size(58, 19);
            this.txtVertex_PosX.TabIndex = 2;
            this.txtVertex_PosX.Text = "0";
            this.txtVertex_PosX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblVertex_PosX
            // 
            this.lblVertex_PosX.AutoSize = true;
            this.lblVertex_PosX.Location = new System.Drawing.Point(108, 23);
            this.lblVertex_PosX.Name = "lblVertex_PosX";
            this.lblVertex_PosX.Size = new System.Drawing.Size(17, 12);
            this.lblVertex_PosX.TabIndex = 1;
            this.lblVertex_PosX.Text = "x :";
            // 
            // txtVertex_PosY
            // 
            this.txtVertex_PosY.Location = new System.Drawing.Point(208, 20);
            this.txtVertex_PosY.Name = "txtVertex_PosY";
            this.txtVertex_PosY.Size = new System.Drawing.Size(58, 19);
            this.txtVertex_PosY.TabIndex = 4;
            this.txtVertex_PosY.Text = "0";
            this.txtVertex_PosY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtVertex_PosZ
            // 
            this.txtVertex_PosZ.Location = new System.Drawing.Point(291, 20);
            this.txtVertex_PosZ.Name = "txtVertex_PosZ";
            this.txtVertex_PosZ.Size = new System.Drawing.Size(58, 19);
            this.txtVertex_PosZ.TabIndex = 6;
            this.txtVertex_PosZ.Text = "0";
            this.txtVertex_PosZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // grpMask
            // 
            this.grpMask.Controls.Add(this.lblExtVertex);
            this.grpMask.Controls.Add(this.lblExtMaterial);
            this.grpMask.Controls.Add(this.lblMaskVertex);
            this.grpMask.Controls.Add(this.lblMaskMaterial);
            this.grpMask.Controls.Add(this.txtExceptVertex);
            this.grpMask.Controls.Add(this.txtExceptMaterial);
            this.grpMask.Controls.Add(this.txtMaskVertex);
            this.grpMask.Controls.Add(this.txtMaskMaterial);
            this.grpMask.Location = new System.Drawing.Point(4, 227);
            this.grpMask.Name = "grpMask";
            this.grpMask.Size = new System.Drawing.Size(361, 92);
            this.grpMask.TabIndex = 16;
            this.grpMask.TabStop = false;
            this.grpMask.Text = "絞込み";
            // 
            // lblExtVertex
            // 
            this.lblExtVertex.AutoSize = true;
            this.lblExtVertex.ContextMenuStrip = this.cmVertex;
            this.lblExtVertex.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblExtVertex.Location = new System.Drawing.Point(178, 59);
            this.lblExtVertex.Name = "lblExtVertex";
            this.lblExtVertex.Size = new System.Drawing.Size(53, 12);
            this.lblExtVertex.TabIndex = 6;
            this.lblExtVertex.Text = "除外頂点";
            // 
            // cmVertex
            // 
            this.cmVertex.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMenuItem_Vertex_Set,
            this.CMenuItem_Vertex_Add,
            this.toolStripSeparator1,
            this.CMenuItem_Vertex_Select,
            this.toolStripMenuItem14,
            this.CMenuItem_Vertex_Clear});
            this.cmVertex.Name = "cmMaterial";
            this.cmVertex.Size = new System.Drawing.Size(239, 104);
            // 
            // CMenuItem_Vertex_Set
            // 
            this.CMenuItem_Vertex_Set.Name = "CMenuItem_Vertex_Set";
            this.CMenuItem_Vertex_Set.Size = new System.Drawing.Size(238, 22);
            this.CMenuItem_Vertex_Set.Text = "選択頂点を設定(&S)";
            // 
            // CMenuItem_Vertex_Add
            // 
            this.CMenuItem_Vertex_Add.Name = "CMenuItem_Vertex_Add";
            this.CMenuItem_Vertex_Add.Size = new System.Drawing.Size(238, 22);
            this.CMenuItem_Vertex_Add.Text = "選択頂点を追加(&A)";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(235, 6);
            // 
            // CMenuItem_Vertex_Select
            // 
            this.CMenuItem_Vertex_Select.Name = "CMenuItem_Vertex_Select";
            this.CMenuItem_Vertex_Select.Size = new System.Drawing.Size(238, 22);
            this.CMenuItem_Vertex_Select.Text = "対象頂点を選択[除外含む](&M)";
            // 
            // toolStripMenuItem14
            // 
            this.toolStripMenuItem14.Name = "toolStripMenuItem14";
            this.toolStripMenuItem14.Size = new System.Drawing.Size(235, 6);
            // 
            // CMenuItem_Vertex_Clear
            // 
            this.CMenuItem_Vertex_Clear.Name = "CMenuItem_Vertex_Clear";
            this.CMenuItem_Vertex_Clear.Size = new System.Drawing.Size(238, 22);
            this.CMenuItem_Vertex_Clear.Text = "初期化(&I)";
            // 
            // lblExtMaterial
            // 
            this.lblExtMaterial.AutoSize = true;
            this.lblExtMaterial.ContextMenuStrip = this.cmMaterial;
            this.lblExtMaterial.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblExtMaterial.Location = new System.Drawing.Point(178, 21);
            this.lblExtMaterial.Name = "lblExtMaterial";
            this.lblExtMaterial.Size = new System.Drawing.Size(53, 12);
            this.lblExtMaterial.TabIndex = 2;
            this.lblExtMaterial.Text = "除外材質";
            // 
            // cmMaterial
            // 
            this.cmMaterial.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMenuItem_Material_Set,
            this.CMenuItem_Material_Add,
            this.toolStripMenuItem17,
            this.CMenuItem_MaterialEx_Set,
            this.CMenuItem_MaterialEx_Add,
            this.toolStripMenuItem13,
            this.CMenuItem_Material_Show,
            this.toolStripMenuItem12,
            this.CMenuItem_Material_Clear});
            this.cmMaterial.Name = "cmMaterial";
            this.cmMaterial.Size = new System.Drawing.Size(297, 154);
            // 
            // CMenuItem_Material_Set
            // 
            this.CMenuItem_Material_Set.Name = "CMenuItem_Material_Set";
            this.CMenuItem_Material_Set.Size = new System.Drawing.Size(296, 22);
            this.CMenuItem_Material_Set.Text = "絞込み表示の対象材質を設定(&S)";
            // 
            // CMenuItem_Material_Add
            // 
            this.CMenuItem_Material_Add.Name = "CMenuItem_Material_Add";
            this.CMenuItem_Material_Add.Size = new System.Drawing.Size(296, 22);
            this.CMenuItem_Material_Add.Text = "絞込み表示の対象材質を追加(&A)";
            // 
            // toolStripMenuItem17
            // 
            this.toolStripMenuItem17.Name = "toolStripMenuItem17";
            this.toolStripMenuItem17.Size = new System.Drawing.Size(293, 6);
            // 
            // CMenuItem_MaterialEx_Set
            // 
            this.CMenuItem_MaterialEx_Set.Name = "CMenuItem_MaterialEx_Set";
            this.CMenuItem_MaterialEx_Set.Size = new System.Drawing.Size(296, 22);
            this.CMenuItem_MaterialEx_Set.Text = "絞込み除外(非表示)の対象材質を設定(&E)";
            // 
            // CMenuItem_MaterialEx_Add
            // 
            this.CMenuItem_MaterialEx_Add.Name = "CMenuItem_MaterialEx_Add";
            this.CMenuItem_MaterialEx_Add.Size = new System.Drawing.Size(296, 22);
            this.CMenuItem_MaterialEx_Add.Text = "絞込み除外(非表示)の対象材質を追加(&X)";
            // 
            // toolStripMenuItem13
            // 
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            this.toolStripMenuItem13.Size = new System.Drawing.Size(293, 6);
            // 
            // CMenuItem_Material_Show
            // 
            this.CMenuItem_Material_Show.Name = "CMenuItem_Material_Show";
            this.CMenuItem_Material_Show.Size = new System.Drawing.Size(296, 22);
            this.CMenuItem_Material_Show.Text = "対象材質を絞込み表示[除外含む](&M)";
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.toolStripMenuItem12.Size = new System.Drawing.Size(293, 6);
            // 
            // CMenuItem_Material_Clear
            // 
            this.CMenuItem_Material_Clear.Name = "CMenuItem_Material_Clear";
            this.CMenuItem_Material_Clear.Size = new System.Drawing.Size(296, 22);
            this.CMenuItem_Material_Clear.Text = "初期化(&I)";
            // 
            // lblMaskVertex
            // 
            this.lblMaskVertex.AutoSize = true;
            this.lblMaskVertex.ContextMenuStrip = this.cmVertex;
            this.lblMaskVertex.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblMaskVertex.Location = new System.Drawing.Point(14, 59);
            this.lblMaskVertex.Name = "lblMaskVertex";
            this.lblMaskVertex.Size = new System.Drawing.Size(29, 12);
            this.lblMaskVertex.TabIndex = 4;
            this.lblMaskVertex.Text = "頂点";
            // 
            // lblMaskMaterial
            // 
            this.lblMaskMaterial.AutoSize = true;
            this.lblMaskMaterial.ContextMenuStrip = this.cmMaterial;
            this.lblMaskMaterial.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblMaskMaterial.Location = new System.Drawing.Point(14, 21);
            this.lblMaskMaterial.Name = "lblMaskMaterial";
            this.lblMaskMaterial.Size = new System.Drawing.Size(29, 12);
            this.lblMaskMaterial.TabIndex = 0;
            this.lblMaskMaterial.Text = "材質";
            // 
            // txtExceptVertex
            // 
            this.txtExceptVertex.Location = new System.Drawing.Point(237, 56);
            this.txtExceptVertex.MaxLength = 0;
            this.txtExceptVertex.Multiline = true;
            this.txtExceptVertex.Name = "txtExceptVertex";
            this.txtExceptVertex.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtExceptVertex.Size = new System.Drawing.Size(118, 30);
            this.txtExceptVertex.TabIndex = 7;
            this.txtExceptVertex.WordWrap = false;
            // 
            // txtExceptMaterial
            // 
            this.txtExceptMaterial.Location = new System.Drawing.Point(237, 18);
            this.txtExceptMaterial.MaxLength = 0;
            this.txtExceptMaterial.Multiline = true;
            this.txtExceptMaterial.Name = "txtExceptMaterial";
            this.txtExceptMaterial.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtExceptMaterial.Size = new System.Drawing.Size(118, 30);
            this.txtExceptMaterial.TabIndex = 3;
            // 
            // txtMaskVertex
            // 
            this.txtMaskVertex.Location = new System.Drawing.Point(49, 56);
            this.txtMaskVertex.MaxLength = 0;
            this.txtMaskVertex.Multiline = true;
            this.txtMaskVertex.Name = "txtMaskVertex";
            this.txtMaskVertex.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtMaskVertex.Size = new System.Drawing.Size(118, 30);
            this.txtMaskVertex.TabIndex = 5;
            this.txtMaskVertex.WordWrap = false;
            // 
            // txtMaskMaterial
            // 
            this.txtMaskMaterial.Location = new System.Drawing.Point(49, 18);
            this.txtMaskMaterial.MaxLength = 0;
            this.txtMaskMaterial.Multiline = true;
            this.txtMaskMaterial.Name = "txtMaskMaterial";
            this.txtMaskMaterial.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtMaskMaterial.Size = new System.Drawing.Size(118, 30);
            this.txtMaskMaterial.TabIndex = 1;
            // 
            // cmbWeightGuide
            // 
            this.cmbWeightGuide.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWeightGuide.FormattingEnabled = true;
            this.cmbWeightGuide.Items.AddRange(new object[] {
            "無効",
            "軸方向",
            "距離"});
            this.cmbWeightGuide.Location = new System.Drawing.Point(296, 104);
            this.cmbWeightGuide.Name = "cmbWeightGuide";
            this.cmbWeightGuide.Size = new System.Drawing.Size(69, 20);
            this.cmbWeightGuide.TabIndex = 14;
            this.cmbWeightGuide.SelectedIndexChanged += new System.EventHandler(this.cmbWeightGuide_SelectedIndexChanged);
            // 
            // cmbWeightMode
            // 
            this.cmbWeightMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWeightMode.FormattingEnabled = true;
            this.cmbWeightMode.Location = new System.Drawing.Point(144, 104);
            this.cmbWeightMode.Name = "cmbWeightMode";
            this.cmbWeightMode.Size = new System.Drawing.Size(91, 20);
            this.cmbWeightMode.TabIndex = 12;
            this.cmbWeightMode.SelectedIndexChanged += new System.EventHandler(this.cmbWeightMode_SelectedIndexChanged);
            // 
            // pictColor
            // 
            this.pictColor.BackColor = System.Drawing.SystemColors.Control;
            this.pictColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictColor.Location = new System.Drawing.Point(162, 42);
            this.pictColor.Name = "pictColor";
            this.pictColor.Size = new System.Drawing.Size(37, 19);
            this.pictColor.TabIndex = 22;
            this.pictColor.TabStop = false;
            // 
            // cmbBone
            // 
            this.cmbBone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBone.FormattingEnabled = true;
            this.cmbBone.Location = new System.Drawing.Point(84, 73);
            this.cmbBone.Name = "cmbBone";
            this.cmbBone.Size = new System.Drawing.Size(137, 20);
            this.cmbBone.TabIndex = 9;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(96, 46);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(60, 12);
            this.label8.TabIndex = 5;
            this.label8.Text = "アンカー色 :";
            // 
            // lblWeightGuide
            // 
            this.lblWeightGuide.AutoSize = true;
            this.lblWeightGuide.Location = new System.Drawing.Point(251, 107);
            this.lblWeightGuide.Name = "lblWeightGuide";
            this.lblWeightGuide.Size = new System.Drawing.Size(39, 12);
            this.lblWeightGuide.TabIndex = 13;
            this.lblWeightGuide.Text = "ガイド :";
            // 
            // lblWeightMode
            // 
            this.lblWeightMode.AutoSize = true;
            this.lblWeightMode.Location = new System.Drawing.Point(102, 107);
            this.lblWeightMode.Name = "lblWeightMode";
            this.lblWeightMode.Size = new System.Drawing.Size(39, 12);
            this.lblWeightMode.TabIndex = 11;
            this.lblWeightMode.Text = "モード :";
            // 
            // lblMirrorAnchor
            // 
            this.lblMirrorAnchor.AutoSize = true;
            this.lblMirrorAnchor.Location = new System.Drawing.Point(263, 17);
            this.lblMirrorAnchor.Name = "lblMirrorAnchor";
            this.lblMirrorAnchor.Size = new System.Drawing.Size(11, 12);
            this.lblMirrorAnchor.TabIndex = 3;
            this.lblMirrorAnchor.Text = "-";
            this.lblMirrorAnchor.Click += new System.EventHandler(this.lblMirrorAnchor_Click);
            // 
            // lblBone
            // 
            this.lblBone.AutoSize = true;
            this.lblBone.Location = new System.Drawing.Point(14, 76);
            this.lblBone.Name = "lblBone";
            this.lblBone.Size = new System.Drawing.Size(64, 12);
            this.lblBone.TabIndex = 8;
            this.lblBone.Text = "対応ボーン :";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(221, 17);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(36, 12);
            this.label7.TabIndex = 2;
            this.label7.Text = "ミラー :";
            // 
            // chkEnableWeight
            // 
            this.chkEnableWeight.AutoSize = true;
            this.chkEnableWeight.Location = new System.Drawing.Point(15, 106);
            this.chkEnableWeight.Name = "chkEnableWeight";
            this.chkEnableWeight.Size = new System.Drawing.Size(81, 16);
            this.chkEnableWeight.TabIndex = 0;
            this.chkEnableWeight.Text = "ウェイト有効";
            this.chkEnableWeight.UseVisualStyleBackColor = true;
            this.chkEnableWeight.CheckedChanged += new System.EventHandler(this.chkEnableWeight_CheckedChanged);
            // 
            // chkEditFix
            // 
            this.chkEditFix.AutoSize = true;
            this.chkEditFix.Location = new System.Drawing.Point(15, 45);
            this.chkEditFix.Name = "chkEditFix";
            this.chkEditFix.Size = new System.Drawing.Size(72, 16);
            this.chkEditFix.TabIndex = 4;
            this.chkEditFix.Text = "位置固定";
            this.chkEditFix.UseVisualStyleBackColor = true;
            this.chkEditFix.CheckedChanged += new System.EventHandler(this.chkEditFix_CheckedChanged);
            // 
            // txtAnchorName
            // 
            this.txtAnchorName.Location = new System.Drawing.Point(82, 14);
            this.txtAnchorName.Name = "txtAnchorName";
            this.txtAnchorName.Size = new System.Drawing.Size(128, 19);
            this.txtAnchorName.TabIndex = 1;
            // 
            // lblAnchorType
            // 
            this.lblAnchorType.AutoSize = true;
            this.lblAnchorType.Location = new System.Drawing.Point(272, 46);
            this.lblAnchorType.Name = "lblAnchorType";
            this.lblAnchorType.Size = new System.Drawing.Size(11, 12);
            this.lblAnchorType.TabIndex = 7;
            this.lblAnchorType.Text = "-";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(231, 46);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 12);
            this.label3.TabIndex = 6;
            this.label3.Text = "形状 :";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 17);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "アンカー名 :";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(107, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "ボーン／アンカー対応";
            // 
            // tvBoneAnchor
            // 
            this.tvBoneAnchor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tvBoneAnchor.CheckBoxes = true;
            this.tvBoneAnchor.HideSelection = false;
            this.tvBoneAnchor.Location = new System.Drawing.Point(12, 26);
            this.tvBoneAnchor.Name = "tvBoneAnchor";
            this.tvBoneAnchor.ShowRootLines = false;
            this.tvBoneAnchor.Size = new System.Drawing.Size(214, 295);
            this.tvBoneAnchor.TabIndex = 1;
            this.tvBoneAnchor.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvBoneAnchor_AfterCheck);
            this.tvBoneAnchor.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvBoneAnchor_AfterSelect);
            // 
            // cmBone
            // 
            this.cmBone.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMenuItem_Bone_AddAnchor,
            this.toolStripMenuItem29,
            this.CMenuItem_Bone_CheckAll,
            this.CMenuItem_Bone_NonCheckAll});
            this.cmBone.Name = "cmBone";
            this.cmBone.Size = new System.Drawing.Size(239, 76);
            // 
            // CMenuItem_Bone_AddAnchor
            // 
            this.CMenuItem_Bone_AddAnchor.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMenuItem_Bone_AddAnchor_Cube,
            this.CMenuItem_Bone_AddAnchor_Sphere,
            this.CMenuItem_Bone_AddAnchor_Cylinder,
            this.CMenuItem_Bone_AddAnchor_Capsule});
            this.CMenuItem_Bone_AddAnchor.Name = "CMenuItem_Bone_AddAnchor";
            this.CMenuItem_Bone_AddAnchor.Size = new System.Drawing.Size(238, 22);
            this.CMenuItem_Bone_AddAnchor.Text = "アンカー追加(&A)";
            // 
            // CMenuItem_Bone_AddAnchor_Cube
            // 
            this.CMenuItem_Bone_AddAnchor_Cube.Name = "CMenuItem_Bone_AddAnchor_Cube";
            this.CMenuItem_Bone_AddAnchor_Cube.Size = new System.Drawing.Size(141, 22);
            this.CMenuItem_Bone_AddAnchor_Cube.Text = "箱(&C)";
            // 
            // CMenuItem_Bone_AddAnchor_Sphere
            // 
            this.CMenuItem_Bone_AddAnchor_Sphere.Name = "CMenuItem_Bone_AddAnchor_Sphere";
            this.CMenuItem_Bone_AddAnchor_Sphere.Size = new System.Drawing.Size(141, 22);
            this.CMenuItem_Bone_AddAnchor_Sphere.Text = "球(&S)";
            // 
            // CMenuItem_Bone_AddAnchor_Cylinder
            // 
            this.CMenuItem_Bone_AddAnchor_Cylinder.Name = "CMenuItem_Bone_AddAnchor_Cylinder";
            this.CMenuItem_Bone_AddAnchor_Cylinder.Size = new System.Drawing.Size(141, 22);
            this.CMenuItem_Bone_AddAnchor_Cylinder.Text = "円筒(&Y)";
            // 
            // CMenuItem_Bone_AddAnchor_Capsule
            // 
            this.CMenuItem_Bone_AddAnchor_Capsule.Name = "CMenuItem_Bone_AddAnchor_Capsule";
            this.CMenuItem_Bone_AddAnchor_Capsule.Size = new System.Drawing.Size(141, 22);
            this.CMenuItem_Bone_AddAnchor_Capsule.Text = "カプセル(&P)";
            // 
            // toolStripMenuItem29
            // 
            this.toolStripMenuItem29.Name = "toolStripMenuItem29";
            this.toolStripMenuItem29.Size = new System.Drawing.Size(235, 6);
            // 
            // CMenuItem_Bone_CheckAll
            // 
            this.CMenuItem_Bone_CheckAll.Name = "CMenuItem_Bone_CheckAll";
            this.CMenuItem_Bone_CheckAll.Size = new System.Drawing.Size(238, 22);
            this.CMenuItem_Bone_CheckAll.Text = "全てのボーンをチェック(&C)";
            // 
            // CMenuItem_Bone_NonCheckAll
            // 
            this.CMenuItem_Bone_NonCheckAll.Name = "CMenuItem_Bone_NonCheckAll";
            this.CMenuItem_Bone_NonCheckAll.Size = new System.Drawing.Size(238, 22);
            this.CMenuItem_Bone_NonCheckAll.Text = "全てのボーンを非チェック(&C)";
            // 
            // cmAnchorNode
            // 
            this.cmAnchorNode.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMenuItem_Node_AddAnchor,
            this.CMenuItem_Node_DupliAnchor,
            this.toolStripMenuItem33,
            this.CMenuItem_Anchor_ChangeShape,
            this.toolStripMenuItem10,
            this.CMenuItem_Node_RemoveAnchor,
            this.toolStripMenuItem3,
            this.CMenuItem_Node_Up,
            this.CMenuItem_Node_Down,
            this.toolStripMenuItem4,
            this.CMenuItem_Anchor_AddMirror,
            this.CMenuItem_Anchor_MirrorTo,
            this.toolStripMenuItem8,
            this.CMenuItem_Node_AddChildAnchor,
            this.toolStripMenuItem9,
            this.CMenuItem_Anchor_OnlyVisible,
            this.CMenuItem_Anchor_AllVisible,
            this.CMenuItem_Anchor_AllUnvisible,
            this.toolStripMenuItem7,
            this.CMenuItem_Anchor_SelectVertex,
            this.CMenuItem_Anchor_SelectVertexAll});
            this.cmAnchorNode.Name = "cmAnchorNode";
            this.cmAnchorNode.Size = new System.Drawing.Size(300, 354);
            // 
            // CMenuItem_Node_AddAnchor
            // 
            this.CMenuItem_Node_AddAnchor.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMenuItem_Node_AddAnchor_Cube,
            this.CMenuItem_Node_AddAnchor_Sphere,
            this.CMenuItem_Node_AddAnchor_Cylinder,
            this.CMenuItem_Node_AddAnchor_Capsule});
            this.CMenuItem_Node_AddAnchor.Name = "CMenuItem_Node_AddAnchor";
            this.CMenuItem_Node_AddAnchor.Size = new System.Drawing.Size(299, 22);
            this.CMenuItem_Node_AddAnchor.Text = "アンカー追加(&A)";
            // 
            // CMenuItem_Node_AddAnchor_Cube
            // 
            this.CMenuItem_Node_AddAnchor_Cube.Name = "CMenuItem_Node_AddAnchor_Cube";
            this.CMenuItem_Node_AddAnchor_Cube.Size = new System.Drawing.Size(141, 22);
            this.CMenuItem_Node_AddAnchor_Cube.Text = "箱(&C)";
            // 
            // CMenuItem_Node_AddAnchor_Sphere
            // 
            this.CMenuItem_Node_AddAnchor_Sphere.Name = "CMenuItem_Node_AddAnchor_Sphere";
            this.CMenuItem_Node_AddAnchor_Sphere.Size = new System.Drawing.Size(141, 22);
            this.CMenuItem_Node_AddAnchor_Sphere.Text = "球(&S)";
            // 
            // CMenuItem_Node_AddAnchor_Cylinder
            // 
            this.CMenuItem_Node_AddAnchor_Cylinder.Name = "CMenuItem_Node_AddAnchor_Cylinder";
            this.CMenuItem_Node_AddAnchor_Cylinder.Size = new System.Drawing.Size(141, 22);
            this.CMenuItem_Node_AddAnchor_Cylinder.Text = "円筒(&Y)";
            // 
            // CMenuItem_Node_AddAnchor_Capsule
            // 
            this.CMenuItem_Node_AddAnchor_Capsule.Name = "CMenuItem_Node_AddAnchor_Capsule";
            this.CMenuItem_Node_AddAnchor_Capsule.Size = new System.Drawing.Size(141, 22);
            this.CMenuItem_Node_AddAnchor_Capsule.Text = "カプセル(&P)";
            // 
            // CMenuItem_Node_DupliAnchor
            // 
            this.CMenuItem_Node_DupliAnchor.Name = "CMenuItem_Node_DupliAnchor";
            this.CMenuItem_Node_DupliAnchor.Size = new System.Drawing.Size(299, 22);
            this.CMenuItem_Node_DupliAnchor.Text = "複製追加(&P)";
            // 
            // toolStripMenuItem33
            // 
            this.toolStripMenuItem33.Name = "toolStripMenuItem33";
            this.toolStripMenuItem33.Size = new System.Drawing.Size(296, 6);
            // 
            // CMenuItem_Anchor_ChangeShape
            // 
            this.CMenuItem_Anchor_ChangeShape.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMenuItem_Anchor_ChangeShape_Cube,
            this.CMenuItem_Anchor_ChangeShape_Sphere,
            this.CMenuItem_Anchor_ChangeShape_Cylinder,
            this.CMenuItem_Anchor_ChangeShape_Capsule});
            this.CMenuItem_Anchor_ChangeShape.Name = "CMenuItem_Anchor_ChangeShape";
            this.CMenuItem_Anchor_ChangeShape.Size = new System.Drawing.Size(299, 22);
            this.CMenuItem_Anchor_ChangeShape.Text = "形状変更(&T)";
            // 
            // CMenuItem_Anchor_ChangeShape_Cube
            // 
            this.CMenuItem_Anchor_ChangeShape_Cube.Name = "CMenuItem_Anchor_ChangeShape_Cube";
            this.CMenuItem_Anchor_ChangeShape_Cube.Size = new System.Drawing.Size(141, 22);
            this.CMenuItem_Anchor_ChangeShape_Cube.Text = "箱(&C)";
            // 
            // CMenuItem_Anchor_ChangeShape_Sphere
            // 
            this.CMenuItem_Anchor_ChangeShape_Sphere.Name = "CMenuItem_Anchor_ChangeShape_Sphere";
            this.CMenuItem_Anchor_ChangeShape_Sphere.Size = new System.Drawing.Size(141, 22);
            this.CMenuItem_Anchor_ChangeShape_Sphere.Text = "球(&S)";
            // 
            // CMenuItem_Anchor_ChangeShape_Cylinder
            // 
            this.CMenuItem_Anchor_ChangeShape_Cylinder.Name = "CMenuItem_Anchor_ChangeShape_Cylinder";
            this.CMenuItem_Anchor_ChangeShape_Cylinder.Size = new System.Drawing.Size(141, 22);
            this.CMenuItem_Anchor_ChangeShape_Cylinder.Text = "円筒(&Y)";
            // 
            // CMenuItem_Anchor_ChangeShape_Capsule
            // 
            this.CMenuItem_Anchor_ChangeShape_Capsule.Name = "CMenuItem_Anchor_ChangeShape_Capsule";
            this.CMenuItem_Anchor_ChangeShape_Capsule.Size = new System.Drawing.Size(141, 22);
            this.CMenuItem_Anchor_ChangeShape_Capsule.Text = "カプセル(&P)";
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(296, 6);
            // 
            // CMenuItem_Node_RemoveAnchor
            // 
            this.CMenuItem_Node_RemoveAnchor.Name = "CMenuItem_Node_RemoveAnchor";
            this.CMenuItem_Node_RemoveAnchor.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D)));
            this.CMenuItem_Node_RemoveAnchor.Size = new System.Drawing.Size(299, 22);
            this.CMenuItem_Node_RemoveAnchor.Text = "アンカー削除(&R)";
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(296, 6);
            // 
            // CMenuItem_Node_Up
            // 
            this.CMenuItem_Node_Up.Name = "CMenuItem_Node_Up";
            this.CMenuItem_Node_Up.Size = new System.Drawing.Size(299, 22);
            this.CMenuItem_Node_Up.Text = "上へ移動(&U)";
            // 
            // CMenuItem_Node_Down
            // 
            this.CMenuItem_Node_Down.Name = "CMenuItem_Node_Down";
            this.CMenuItem_Node_Down.Size = new System.Drawing.Size(299, 22);
            this.CMenuItem_Node_Down.Text = "下へ移動(&D)";
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(296, 6);
            // 
            // CMenuItem_Anchor_AddMirror
            // 
            this.CMenuItem_Anchor_AddMirror.Name = "CMenuItem_Anchor_AddMirror";
            this.CMenuItem_Anchor_AddMirror.Size = new System.Drawing.Size(299, 22);
            this.CMenuItem_Anchor_AddMirror.Text = "ミラーアンカーの追加(&M)";
            // 
            // CMenuItem_Anchor_MirrorTo
            // 
            this.CMenuItem_Anchor_MirrorTo.Name = "CMenuItem_Anchor_MirrorTo";
            this.CMenuItem_Anchor_MirrorTo.Size = new System.Drawing.Size(299, 22);
            this.CMenuItem_Anchor_MirrorTo.Text = "ミラーアンカーを通常アンカーへ変換(&N)";
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(296, 6);
            // 
            // CMenuItem_Node_AddChildAnchor
            // 
            this.CMenuItem_Node_AddChildAnchor.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMenuItem_Node_AddChildAnchor_Cube,
            this.CMenuItem_Node_AddChildAnchor_Sphere,
            this.CMenuItem_Node_AddChildAnchor_Cylinder,
            this.CMenuItem_Node_AddChildAnchor_Capsule});
            this.CMenuItem_Node_AddChildAnchor.Name = "CMenuItem_Node_AddChildAnchor";
            this.CMenuItem_Node_AddChildAnchor.Size = new System.Drawing.Size(299, 22);
            this.CMenuItem_Node_AddChildAnchor.Text = "子アンカー追加(&A)";
            // 
            // CMenuItem_Node_AddChildAnchor_Cube
            // 
            this.CMenuItem_Node_AddChildAnchor_Cube.Name = "CMenuItem_Node_AddChildAnchor_Cube";
            this.CMenuItem_Node_AddChildAnchor_Cube.Size = new System.Drawing.Size(141, 22);
            this.CMenuItem_Node_AddChildAnchor_Cube.Text = "箱(&C)";
            // 
            // CMenuItem_Node_AddChildAnchor_Sphere
            // 
            this.CMenuItem_Node_AddChildAnchor_Sphere.Name = "CMenuItem_Node_AddChildAnchor_Sphere";
            this.CMenuItem_Node_AddChildAnchor_Sphere.Size = new System.Drawing.Size(141, 22);
            this.CMenuItem_Node_AddChildAnchor_Sphere.Text = "球(&S)";
            // 
            // CMenuItem_Node_AddChildAnchor_Cylinder
            // 
            this.CMenuItem_Node_AddChildAnchor_Cylinder.Name = "CMenuItem_Node_AddChildAnchor_Cylinder";
            this.CMenuItem_Node_AddChildAnchor_Cylinder.Size = new System.Drawing.Size(141, 22);
            this.CMenuItem_Node_AddChildAnchor_Cylinder.Text = "円筒(&Y)";
            // 
            // CMenuItem_Node_AddChildAnchor_Capsule
            // 
            this.CMenuItem_Node_AddChildAnchor_Capsule.Name = "CMenuItem_Node_AddChildAnchor_Capsule";
            this.CMenuItem_Node_AddChildAnchor_Capsule.Size = new System.Drawing.Size(141, 22);
            this.CMenuItem_Node_AddChildAnchor_Capsule.Text = "カプセル(&P)";
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(296, 6);
            // 
            // CMenuItem_Anchor_OnlyVisible
            // 
            this.CMenuItem_Anchor_OnlyVisible.Name = "CMenuItem_Anchor_OnlyVisible";
            this.CMenuItem_Anchor_OnlyVisible.Size = new System.Drawing.Size(299, 22);
            this.CMenuItem_Anchor_OnlyVisible.Text = "このアンカーのみ表示(&O)";
            // 
            // CMenuItem_Anchor_AllVisible
            // 
            this.CMenuItem_Anchor_AllVisible.Name = "CMenuItem_Anchor_AllVisible";
            this.CMenuItem_Anchor_AllVisible.Size = new System.Drawing.Size(299, 22);
            this.CMenuItem_Anchor_AllVisible.Text = "全てのアンカーを表示(&L)";
            // 
            // CMenuItem_Anchor_AllUnvisible
            // 
            this.CMenuItem_Anchor_AllUnvisible.Name = "CMenuItem_Anchor_AllUnvisible";
            this.CMenuItem_Anchor_AllUnvisible.Size = new System.Drawing.Size(299, 22);
            this.CMenuItem_Anchor_AllUnvisible.Text = "全てのアンカーを非表示(&U)";
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(296, 6);
            // 
            // CMenuItem_Anchor_SelectVertex
            // 
            this.CMenuItem_Anchor_SelectVertex.Name = "CMenuItem_Anchor_SelectVertex";
            this.CMenuItem_Anchor_SelectVertex.Size = new System.Drawing.Size(299, 22);
            this.CMenuItem_Anchor_SelectVertex.Text = "アンカー内の頂点を選択(&V)";
            // 
            // CMenuItem_Anchor_SelectVertexAll
            // 
            this.CMenuItem_Anchor_SelectVertexAll.Name = "CMenuItem_Anchor_SelectVertexAll";
            this.CMenuItem_Anchor_SelectVertexAll.Size = new System.Drawing.Size(299, 22);
            this.CMenuItem_Anchor_SelectVertexAll.Text = "表示アンカー内の頂点を全て選択(&W)";
            // 
            // MenuItem_WeightMode_ToQ
            // 
            this.MenuItem_WeightMode_ToQ.Name = "MenuItem_WeightMode_ToQ";
            this.MenuItem_WeightMode_ToQ.Size = new System.Drawing.Size(183, 22);
            this.MenuItem_WeightMode_ToQ.Text = "→ QDEF(5)";
            // 
            // PmxSkeletonView
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(611, 386);
            this.Controls.Add(this.pnlBase);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(627, 424);
            this.Name = "PmxSkeletonView";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "アンカー編集";
            this.Activated += new System.EventHandler(this.Event_Activated);
            this.VisibleChanged += new System.EventHandler(this.Event_VisibleChanged);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PmxSkeletonView_KeyDown);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.pnlBase.ResumeLayout(false);
            this.pnlBase.PerformLayout();
            this.pnlCtrl.ResumeLayout(false);
            this.pnlCtrl.PerformLayout();
            this.grpVertex.ResumeLayout(false);
            this.grpVertex.PerformLayout();
            this.grpMask.ResumeLayout(false);
            this.grpMask.PerformLayout();
            this.cmVertex.ResumeLayout(false);
            this.cmMaterial.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictColor)).EndInit();
            this.cmBone.ResumeLayout(false);
            this.cmAnchorNode.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
