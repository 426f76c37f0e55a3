namespace PmxViewForm
{
    partial class PmxViewEdit
    {
        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new System.Windows.Forms.ExtMenuStrip();
            this.MenuItem_Edit = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Undo = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Redo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Mirror = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_MirrorInit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_MirrorRange = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_MirrorRegion = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_FixMirrorModeSet = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem15 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_FixMirrorVisible = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_UV = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_UVEditLoop = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_UVRangeExpand = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_UVReverse = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_UVReverse_UV = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_UVReverse_U = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_UVReverse_V = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_UV_AutoOrg = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_VAxis = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_VAxis_BoneAxis = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_VAxis_BoneAxis_Cmp = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_VAxis_BoneAxis_To = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_VAxis_BoneAxis_Parent = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_VAxis_BoneAxis_Fix = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_VAxis_BoneAxis_Local = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_VAxis_RevZ = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_VAxis_LimitX = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem14 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_VAxis_SetCameraDir = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Mode = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_ShowChange = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_LegacyMode = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_DragFitHandle = new System.Windows.Forms.ToolStripMenuItem();
            this.aToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chkMirrorEdit = new System.Windows.Forms.CheckBox();
            this.chkMirrorFix = new System.Windows.Forms.CheckBox();
            this.tabCtrl = new System.Windows.Forms.TabControl();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnMS1 = new System.Windows.Forms.Button();
            this.btnMS2 = new System.Windows.Forms.Button();
            this.btnMS3 = new System.Windows.Forms.Button();
            this.btnMS4 = new System.Windows.Forms.Button();
            this.btnMS5 = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.btnMR1 = new System.Windows.Forms.Button();
            this.btnMR2 = new System.Windows.Forms.Button();
            this.btnMR3 = new System.Windows.Forms.Button();
            this.btnMR4 = new System.Windows.Forms.Button();
            this.btnMR5 = new System.Windows.Forms.Button();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.dlMove = new PmxViewForm.DragLabel();
            this.dlMoveX = new PmxViewForm.DragLabel();
            this.dlMoveY = new PmxViewForm.DragLabel();
            this.dlMoveZ = new PmxViewForm.DragLabel();
            this.txtSizeMove = new System.Windows.Forms.TextBox();
            this.dlRotate = new PmxViewForm.DragLabel();
            this.dlRotateX = new PmxViewForm.DragLabel();
            this.dlRotateY = new PmxViewForm.DragLabel();
            this.dlRotateZ = new PmxViewForm.DragLabel();
            this.txtSizeRotate = new System.Windows.Forms.TextBox();
            this.dlScale = new PmxViewForm.DragLabel();
            this.dlScaleX = new PmxViewForm.DragLabel();
            this.dlScaleY = new PmxViewForm.DragLabel();
            this.dlScaleZ = new PmxViewForm.DragLabel();
            this.txtSizeScale = new System.Windows.Forms.TextBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.btnIMove = new System.Windows.Forms.Button();
            this.txtIMoveX = new System.Windows.Forms.TextBox();
            this.txtIMoveY = new System.Windows.Forms.TextBox();
            this.txtIMoveZ = new System.Windows.Forms.TextBox();
            this.btnIRotate = new System.Windows.Forms.Button();
            this.txtIRotateX = new System.Windows.Forms.TextBox();
            this.txtIRotateY = new System.Windows.Forms.TextBox();
            this.txtIRotateZ = new System.Windows.Forms.TextBox();
            this.btnIScale = new System.Windows.Forms.Button();
            this.txtIScaleX = new System.Windows.Forms.TextBox();
            this.txtIScaleY = new System.Windows.Forms.TextBox();
            this.txtIScaleZ = new System.Windows.Forms.TextBox();
            this.lblIOrigin = new System.Windows.Forms.Label();
            this.txtIOriginX = new System.Windows.Forms.TextBox();
            this.txtIOriginY = new System.Windows.Forms.TextBox();
            this.txtIOriginZ = new System.Windows.Forms.TextBox();
            this.btnIOrigin0 = new System.Windows.Forms.Button();
            this.btnIOrigin1_G1 = new System.Windows.Forms.Button();
            this.btnIOrigin2_G2 = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.rdOrigin_GC = new System.Windows.Forms.RadioButton();
            this.rdOrigin_Val = new System.Windows.Forms.RadioButton();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.dlNormal = new PmxViewForm.DragLabel();
            this.dlNormalX = new PmxViewForm.DragLabel();
            this.dlNormalY = new PmxViewForm.DragLabel();
            this.dlNormalZ = new PmxViewForm.DragLabel();
            this.txtSizeNormal = new System.Windows.Forms.TextBox();
            this.btnINormal = new System.Windows.Forms.Button();
            this.txtINormalX = new System.Windows.Forms.TextBox();
            this.txtINormalY = new System.Windows.Forms.TextBox();
            this.txtINormalZ = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.dlNAxis = new PmxViewForm.DragLabel();
            this.txtSizeNAxis = new System.Windows.Forms.TextBox();
            this.btnINAxis = new System.Windows.Forms.Button();
            this.txtINAxisV = new System.Windows.Forms.TextBox();
            this.chkFixINAxis = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.label7 = new System.Windows.Forms.Label();
            this.cmbUV_Kind = new System.Windows.Forms.ComboBox();
            this.dlUV = new PmxViewForm.DragLabel();
            this.dlUV_U = new PmxViewForm.DragLabel();
            this.dlUV_V = new PmxViewForm.DragLabel();
            this.txtSizeUV = new System.Windows.Forms.TextBox();
            this.dlUVRotate = new PmxViewForm.DragLabel();
            this.txtSizeUVRotate = new System.Windows.Forms.TextBox();
            this.dlUVScale = new PmxViewForm.DragLabel();
            this.dlUVScale_U = new PmxViewForm.DragLabel();
            this.dlUVScale_V = new PmxViewForm.DragLabel();
            this.txtSizeUVScale = new System.Windows.Forms.TextBox();
            this.cmbUV_SetType = new System.Windows.Forms.ComboBox();
            this.txtUV_U = new System.Windows.Forms.TextBox();
            this.txtUV_V = new System.Windows.Forms.TextBox();
            this.btnUV_Set = new System.Windows.Forms.Button();
            this.lblUV_Org = new System.Windows.Forms.Label();
            this.txtUV_OrgU = new System.Windows.Forms.TextBox();
            this.txtUV_OrgV = new System.Windows.Forms.TextBox();
            this.tabPage7 = new System.Windows.Forms.TabPage();
            this.chkVAxisEnable = new System.Windows.Forms.CheckBox();
            this.chkVAxisSyncHandle = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rdVAxis1_Val = new System.Windows.Forms.RadioButton();
            this.rdVAxis2_Selected = new System.Windows.Forms.RadioButton();
            this.label8 = new System.Windows.Forms.Label();
            this.cmbVAxisVisibleType = new System.Windows.Forms.ComboBox();
            this.pnlVAxis = new System.Windows.Forms.Panel();
            this.lblVAxisNormalize = new System.Windows.Forms.Label();
            this.lblVAxisX = new System.Windows.Forms.Label();
            this.txtVAxisX_X = new System.Windows.Forms.TextBox();
            this.txtVAxisX_Y = new System.Windows.Forms.TextBox();
            this.txtVAxisX_Z = new System.Windows.Forms.TextBox();
            this.lblVAxisY = new System.Windows.Forms.Label();
            this.txtVAxisY_X = new System.Windows.Forms.TextBox();
            this.txtVAxisY_Y = new System.Windows.Forms.TextBox();
            this.txtVAxisY_Z = new System.Windows.Forms.TextBox();
            this.lblVAxisZ = new System.Windows.Forms.Label();
            this.txtVAxisZ_X = new System.Windows.Forms.TextBox();
            this.txtVAxisZ_Y = new System.Windows.Forms.TextBox();
            this.txtVAxisZ_Z = new System.Windows.Forms.TextBox();
            this.lblVAxisOrg = new System.Windows.Forms.Label();
            this.txtVAxisOrg_X = new System.Windows.Forms.TextBox();
            this.txtVAxisOrg_Y = new System.Windows.Forms.TextBox();
            this.txtVAxisOrg_Z = new System.Windows.Forms.TextBox();
            this.btnVAxis_Init = new System.Windows.Forms.Button();
            this.lblVAxis_VCopy_Shift = new System.Windows.Forms.Label();
            this.btnVAxis_VCopy_X = new System.Windows.Forms.Button();
            this.btnVAxis_VCopy_Y = new System.Windows.Forms.Button();
            this.btnVAxis_VCopy_Z = new System.Windows.Forms.Button();
            this.btnVAxis_VCopy_Near = new System.Windows.Forms.Button();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.label3 = new System.Windows.Forms.Label();
            this.txtMemoryDataName = new System.Windows.Forms.TextBox();
            this.btnStore = new System.Windows.Forms.Button();
            this.lstMemory = new System.Windows.Forms.ListBox();
            this.btnRestore = new System.Windows.Forms.Button();
            this.chkMemorySelected = new System.Windows.Forms.CheckBox();
            this.cmbMemory_Jump = new System.Windows.Forms.ComboBox();
            this.btnMemory_CheckClear = new System.Windows.Forms.Button();
            this.gridMemoryKind = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmenuMemory = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.CMenuItem_MemoryRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.CMenuItem_MemoryRemoveAll = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1.SuspendLayout();
            this.tabCtrl.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.tabPage7.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.pnlVAxis.SuspendLayout();
            this.tabPage6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridMemoryKind)).BeginInit();
            this.cmenuMemory.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Edit,
            this.MenuItem_Mode});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Size = new System.Drawing.Size(300, 24);
            this.menuStrip1.Text = "menuStrip1";
            this.menuStrip1.Name = "menuStrip1";
            // 
            // MenuItem_Edit
            // 
            this.MenuItem_Edit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Undo,
            this.MenuItem_Redo,
            this.toolStripMenuItem2,
            this.MenuItem_Mirror,
            this.toolStripMenuItem7,
            this.MenuItem_UV,
            this.toolStripMenuItem9,
            this.MenuItem_VAxis});
            this.MenuItem_Edit.Text = "編集(&E)";
            this.MenuItem_Edit.Name = "MenuItem_Edit";
            // 
            // MenuItem_Undo
            // 
            this.MenuItem_Undo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this.MenuItem_Undo.Text = "元に戻す(&U)";
            this.MenuItem_Undo.Name = "MenuItem_Undo";
            this.MenuItem_Undo.Click += new System.EventHandler(this.MenuItem_Undo_Click);
            // 
            // MenuItem_Redo
            // 
            this.MenuItem_Redo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y)));
            this.MenuItem_Redo.Text = "やり直し(&R)";
            this.MenuItem_Redo.Name = "MenuItem_Redo";
            this.MenuItem_Redo.Click += new System.EventHandler(this.MenuItem_Redo_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            // 
            // MenuItem_Mirror
            // 
            this.MenuItem_Mirror.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_MirrorInit,
            this.toolStripMenuItem4,
            this.MenuItem_MirrorRange,
            this.toolStripMenuItem3,
            this.MenuItem_MirrorRegion,
            this.MenuItem_FixMirrorModeSet,
            this.toolStripMenuItem15,
            this.MenuItem_FixMirrorVisible});
            this.MenuItem_Mirror.Text = "鏡像(&M)";
            this.MenuItem_Mirror.Name = "MenuItem_Mirror";
            // 
            // MenuItem_MirrorInit
            // 
            this.MenuItem_MirrorInit.Text = "鏡像関係の初期化(&I)";
            this.MenuItem_MirrorInit.Name = "MenuItem_MirrorInit";
            this.MenuItem_MirrorInit.Click += new System.EventHandler(this.MenuItem_MirrorInit_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            // 
            // MenuItem_MirrorRange
            // 
            this.MenuItem_MirrorRange.Text = "鏡像判定距離(&R)";
            this.MenuItem_MirrorRange.Name = "MenuItem_MirrorRange";
            this.MenuItem_MirrorRange.Click += new System.EventHandler(this.MenuItem_MirrorRange_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            // 
            // MenuItem_MirrorRegion
            // 
            this.MenuItem_MirrorRegion.CheckOnClick = true;
            this.MenuItem_MirrorRegion.Text = "鏡像対象を領域判定(&A)";
            this.MenuItem_MirrorRegion.Name = "MenuItem_MirrorRegion";
            this.MenuItem_MirrorRegion.CheckedChanged += new System.EventHandler(this.MenuItem_MirrorRegion_CheckedChanged);
            // 
            // MenuItem_FixMirrorModeSet
            // 
            this.MenuItem_FixMirrorModeSet.CheckOnClick = true;
            this.MenuItem_FixMirrorModeSet.Text = "鏡像固定と鏡像編集を連動(&M)";
            this.MenuItem_FixMirrorModeSet.Name = "MenuItem_FixMirrorModeSet";
            // 
            // toolStripMenuItem15
            // 
            this.toolStripMenuItem15.Name = "toolStripMenuItem15";
            // 
            // MenuItem_FixMirrorVisible
            // 
            this.MenuItem_FixMirrorVisible.Text = "表示中の対象のみ鏡像固定(&V)";
            this.MenuItem_FixMirrorVisible.Name = "MenuItem_FixMirrorVisible";
            this.MenuItem_FixMirrorVisible.Click += new System.EventHandler(this.MenuItem_FixMirrorVisible_Click);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            // 
            // MenuItem_UV
            // 
            this.MenuItem_UV.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_UVEditLoop,
            this.MenuItem_UVRangeExpand,
            this.toolStripMenuItem8,
            this.MenuItem_UVReverse,
            this.toolStripMenuItem1,
            this.MenuItem_UV_AutoOrg});
            this.MenuItem_UV.Text = "UV(&V)";
            this.MenuItem_UV.Name = "MenuItem_UV";
            // 
            // MenuItem_UVEditLoop
            // 
            this.MenuItem_UVEditLoop.Text = "UV編集をループ(&L)";
            this.MenuItem_UVEditLoop.Name = "MenuItem_UVEditLoop";
            this.MenuItem_UVEditLoop.Click += new System.EventHandler(this.MenuItem_UVEditLoop_Click);
            // 
            // MenuItem_UVRangeExpand
            // 
            this.MenuItem_UVRangeExpand.Text = "UV範囲を拡張(&E)";
            this.MenuItem_UVRangeExpand.Name = "MenuItem_UVRangeExpand";
            this.MenuItem_UVRangeExpand.Click += new System.EventHandler(this.MenuItem_UVRangeExpand_Click);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            // 
            // MenuItem_UVReverse
            // 
            this.MenuItem_UVReverse.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_UVReverse_UV,
            this.toolStripMenuItem10,
            this.MenuItem_UVReverse_U,
            this.MenuItem_UVReverse_V});
            this.MenuItem_UVReverse.Text = "UV反転(&R)";
            this.MenuItem_UVReverse.Name = "MenuItem_UVReverse";
            // 
            // MenuItem_UVReverse_UV
            // 
            this.MenuItem_UVReverse_UV.Text = "UV";
            this.MenuItem_UVReverse_UV.Name = "MenuItem_UVReverse_UV";
            this.MenuItem_UVReverse_UV.Click += new System.EventHandler(this.MenuItem_UVReverse_UV_Click);
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            // 
            // MenuItem_UVReverse_U
            // 
            this.MenuItem_UVReverse_U.Text = "U";
            this.MenuItem_UVReverse_U.Name = "MenuItem_UVReverse_U";
            this.MenuItem_UVReverse_U.Click += new System.EventHandler(this.MenuItem_UVReverse_U_Click);
            // 
            // MenuItem_UVReverse_V
            // 
            this.MenuItem_UVReverse_V.Text = "V";
            this.MenuItem_UVReverse_V.Name = "MenuItem_UVReverse_V";
            this.MenuItem_UVReverse_V.Click += new System.EventHandler(this.MenuItem_UVReverse_V_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            // 
            // MenuItem_UV_AutoOrg
            // 
            this.MenuItem_UV_AutoOrg.CheckOnClick = true;
            this.MenuItem_UV_AutoOrg.Text = "回転/ｽｹｰﾙ原点を自動設定(&O)";
            this.MenuItem_UV_AutoOrg.Name = "MenuItem_UV_AutoOrg";
            this.MenuItem_UV_AutoOrg.CheckedChanged += new System.EventHandler(this.MenuItem_UV_AutoOrg_CheckedChanged);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            // 
            // MenuItem_VAxis
            // 
            this.MenuItem_VAxis.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_VAxis_BoneAxis,
            this.MenuItem_VAxis_RevZ,
            this.MenuItem_VAxis_LimitX,
            this.toolStripMenuItem14,
            this.MenuItem_VAxis_SetCameraDir});
            this.MenuItem_VAxis.Text = "軸フレーム(&A)";
            this.MenuItem_VAxis.Name = "MenuItem_VAxis";
            // 
            // MenuItem_VAxis_BoneAxis
            // 
            this.MenuItem_VAxis_BoneAxis.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_VAxis_BoneAxis_Cmp,
            this.toolStripMenuItem13,
            this.MenuItem_VAxis_BoneAxis_To,
            this.MenuItem_VAxis_BoneAxis_Parent,
            this.toolStripMenuItem12,
            this.MenuItem_VAxis_BoneAxis_Fix,
            this.MenuItem_VAxis_BoneAxis_Local});
            this.MenuItem_VAxis_BoneAxis.Text = "ボーン選択時の軸(&B)";
            this.MenuItem_VAxis_BoneAxis.Name = "MenuItem_VAxis_BoneAxis";
            // 
            // MenuItem_VAxis_BoneAxis_Cmp
            // 
            this.MenuItem_VAxis_BoneAxis_Cmp.Text = "自動(&A)";
            this.MenuItem_VAxis_BoneAxis_Cmp.Name = "MenuItem_VAxis_BoneAxis_Cmp";
            // 
            // toolStripMenuItem13
            // 
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            // 
            // MenuItem_VAxis_BoneAxis_To
            // 
            this.MenuItem_VAxis_BoneAxis_To.Text = "表示先方向(&T)";
            this.MenuItem_VAxis_BoneAxis_To.Name = "MenuItem_VAxis_BoneAxis_To";
            // 
            // MenuItem_VAxis_BoneAxis_Parent
            // 
            this.MenuItem_VAxis_BoneAxis_Parent.Text = "親方向(&P)";
            this.MenuItem_VAxis_BoneAxis_Parent.Name = "MenuItem_VAxis_BoneAxis_Parent";
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            // 
            // MenuItem_VAxis_BoneAxis_Fix
            // 
            this.MenuItem_VAxis_BoneAxis_Fix.Text = "軸制限(&F)";
            this.MenuItem_VAxis_BoneAxis_Fix.Name = "MenuItem_VAxis_BoneAxis_Fix";
            // 
            // MenuItem_VAxis_BoneAxis_Local
            // 
            this.MenuItem_VAxis_BoneAxis_Local.Text = "ローカル軸(&L)";
            this.MenuItem_VAxis_BoneAxis_Local.Name = "MenuItem_VAxis_BoneAxis_Local";
            // 
            // MenuItem_VAxis_RevZ
            // 
            this.MenuItem_VAxis_RevZ.Text = "Z軸を反転(&Z)";
            this.MenuItem_VAxis_RevZ.Name = "MenuItem_VAxis_RevZ";
            this.MenuItem_VAxis_RevZ.Click += new System.EventHandler(this.MenuItem_VAxis_RevZ_Click);
            // 
            // MenuItem_VAxis_LimitX
            // 
            this.MenuItem_VAxis_LimitX.CheckOnClick = true;
            this.MenuItem_VAxis_LimitX.Text = "選択からの軸をX軸に限定(&X)";
            this.MenuItem_VAxis_LimitX.Name = "MenuItem_VAxis_LimitX";
            this.MenuItem_VAxis_LimitX.CheckedChanged += new System.EventHandler(this.MenuItem_VAxis_LimitX_CheckedChanged);
            // 
            // toolStripMenuItem14
            // 
            this.toolStripMenuItem14.Name = "toolStripMenuItem14";
            // 
            // MenuItem_VAxis_SetCameraDir
            // 
            this.MenuItem_VAxis_SetCameraDir.Text = "カメラを軸Z方向へ(&C)";
            this.MenuItem_VAxis_SetCameraDir.Name = "MenuItem_VAxis_SetCameraDir";
            this.MenuItem_VAxis_SetCameraDir.Click += new System.EventHandler(this.MenuItem_VAxis_SetCameraDir_Click);
            // 
            // MenuItem_Mode
            // 
            this.MenuItem_Mode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_ShowChange,
            this.toolStripMenuItem6,
            this.MenuItem_LegacyMode,
            this.MenuItem_DragFitHandle});
            this.MenuItem_Mode.Text = "モード(&O)";
            this.MenuItem_Mode.Name = "MenuItem_Mode";
            // 
            // MenuItem_ShowChange
            // 
            this.MenuItem_ShowChange.Text = "ワイヤー表示切替(&S)";
            this.MenuItem_ShowChange.Name = "MenuItem_ShowChange";
            this.MenuItem_ShowChange.Click += new System.EventHandler(this.MenuItem_ShowChange_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            // 
            // MenuItem_LegacyMode
            // 
            this.MenuItem_LegacyMode.CheckOnClick = true;
            this.MenuItem_LegacyMode.Text = "回転X/Yラベルを入替(&L)";
            this.MenuItem_LegacyMode.Name = "MenuItem_LegacyMode";
            this.MenuItem_LegacyMode.CheckedChanged += new System.EventHandler(this.MenuItem_LegacyMode_CheckedChanged);
            // 
            // MenuItem_DragFitHandle
            // 
            this.MenuItem_DragFitHandle.CheckOnClick = true;
            this.MenuItem_DragFitHandle.Text = "ドラッグ操作をハンドルに合わせる(&H)";
            this.MenuItem_DragFitHandle.Name = "MenuItem_DragFitHandle";
            // 
            // aToolStripMenuItem
            // 
            this.aToolStripMenuItem.Text = "a";
            this.aToolStripMenuItem.Name = "aToolStripMenuItem";
            // 
            // chkMirrorEdit
            // 
            this.chkMirrorEdit.AutoSize = true;
            this.chkMirrorEdit.Location = new System.Drawing.Point(8, 29);
            this.chkMirrorEdit.Size = new System.Drawing.Size(72, 16);
            this.chkMirrorEdit.Text = "鏡像編集";
            this.chkMirrorEdit.Name = "chkMirrorEdit";
            this.chkMirrorEdit.CheckedChanged += new System.EventHandler(this.chkMirrorEdit_CheckedChanged);
            // 
            // chkMirrorFix
            // 
            this.chkMirrorFix.AutoSize = true;
            this.chkMirrorFix.Location = new System.Drawing.Point(100, 29);
            this.chkMirrorFix.Size = new System.Drawing.Size(72, 16);
            this.chkMirrorFix.Text = "鏡像固定";
            this.chkMirrorFix.Name = "chkMirrorFix";
            this.chkMirrorFix.CheckedChanged += new System.EventHandler(this.chkMirrorFix_CheckedChanged);
            // 
            // tabCtrl
            // 
            this.tabCtrl.Controls.Add(this.tabPage5);
            this.tabCtrl.Controls.Add(this.tabPage7);
            this.tabCtrl.Controls.Add(this.tabPage6);
            this.tabCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tabCtrl.Location = new System.Drawing.Point(0, 50);
            this.tabCtrl.SelectedIndex = 0;
            this.tabCtrl.Size = new System.Drawing.Size(300, 370);
            this.tabCtrl.Name = "tabCtrl";
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.tabControl1);
            this.tabPage5.Controls.Add(this.groupBox1);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Size = new System.Drawing.Size(292, 344);
            this.tabPage5.Text = "編集";
            this.tabPage5.Name = "tabPage5";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Location = new System.Drawing.Point(3, 3);
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(286, 250);
            this.tabControl1.Name = "tabControl1";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.btnMS1);
            this.groupBox1.Controls.Add(this.btnMS2);
            this.groupBox1.Controls.Add(this.btnMS3);
            this.groupBox1.Controls.Add(this.btnMS4);
            this.groupBox1.Controls.Add(this.btnMS5);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.btnMR1);
            this.groupBox1.Controls.Add(this.btnMR2);
            this.groupBox1.Controls.Add(this.btnMR3);
            this.groupBox1.Controls.Add(this.btnMR4);
            this.groupBox1.Controls.Add(this.btnMR5);
            this.groupBox1.Location = new System.Drawing.Point(3, 256);
            this.groupBox1.Size = new System.Drawing.Size(286, 80);
            this.groupBox1.Text = "選択状態";
            this.groupBox1.Name = "groupBox1";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 22);
            this.label1.Size = new System.Drawing.Size(29, 12);
            this.label1.Text = "記憶";
            this.label1.Name = "label1";
            // 
            // btnMS1
            // 
            this.btnMS1.Location = new System.Drawing.Point(44, 17);
            this.btnMS1.Size = new System.Drawing.Size(42, 23);
            this.btnMS1.Text = "1";
            this.btnMS1.Name = "btnMS1";
            // 
            // btnMS2
            // 
            this.btnMS2.Location = new System.Drawing.Point(90, 17);
            this.btnMS2.Size = new System.Drawing.Size(42, 23);
            this.btnMS2.Text = "2";
            this.btnMS2.Name = "btnMS2";
            // 
            // btnMS3
            // 
            this.btnMS3.Location = new System.Drawing.Point(136, 17);
            this.btnMS3.Size = new System.Drawing.Size(42, 23);
            this.btnMS3.Text = "3";
            this.btnMS3.Name = "btnMS3";
            // 
            // btnMS4
            // 
            this.btnMS4.Location = new System.Drawing.Point(182, 17);
            this.btnMS4.Size = new System.Drawing.Size(42, 23);
            this.btnMS4.Text = "4";
            this.btnMS4.Name = "btnMS4";
            // 
            // btnMS5
            // 
            this.btnMS5.Location = new System.Drawing.Point(228, 17);
            this.btnMS5.Size = new System.Drawing.Size(42, 23);
            this.btnMS5.Text = "5";
            this.btnMS5.Name = "btnMS5";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 51);
            this.label2.Size = new System.Drawing.Size(29, 12);
            this.label2.Text = "呼出";
            this.label2.Name = "label2";
            // 
            // btnMR1
            // 
            this.btnMR1.Location = new System.Drawing.Point(44, 46);
            this.btnMR1.Size = new System.Drawing.Size(42, 23);
            this.btnMR1.Text = "1";
            this.btnMR1.Name = "btnMR1";
            // 
            // btnMR2
            // 
            this.btnMR2.Location = new System.Drawing.Point(90, 46);
            this.btnMR2.Size = new System.Drawing.Size(42, 23);
            this.btnMR2.Text = "2";
            this.btnMR2.Name = "btnMR2";
            // 
            // btnMR3
            // 
            this.btnMR3.Location = new System.Drawing.Point(136, 46);
            this.btnMR3.Size = new System.Drawing.Size(42, 23);
            this.btnMR3.Text = "3";
            this.btnMR3.Name = "btnMR3";
            // 
            // btnMR4
            // 
            this.btnMR4.Location = new System.Drawing.Point(182, 46);
            this.btnMR4.Size = new System.Drawing.Size(42, 23);
            this.btnMR4.Text = "4";
            this.btnMR4.Name = "btnMR4";
            // 
            // btnMR5
            // 
            this.btnMR5.Location = new System.Drawing.Point(228, 46);
            this.btnMR5.Size = new System.Drawing.Size(42, 23);
            this.btnMR5.Text = "5";
            this.btnMR5.Name = "btnMR5";
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.dlMove);
            this.tabPage1.Controls.Add(this.dlMoveX);
            this.tabPage1.Controls.Add(this.dlMoveY);
            this.tabPage1.Controls.Add(this.dlMoveZ);
            this.tabPage1.Controls.Add(this.txtSizeMove);
            this.tabPage1.Controls.Add(this.dlRotate);
            this.tabPage1.Controls.Add(this.dlRotateX);
            this.tabPage1.Controls.Add(this.dlRotateY);
            this.tabPage1.Controls.Add(this.dlRotateZ);
            this.tabPage1.Controls.Add(this.txtSizeRotate);
            this.tabPage1.Controls.Add(this.dlScale);
            this.tabPage1.Controls.Add(this.dlScaleX);
            this.tabPage1.Controls.Add(this.dlScaleY);
            this.tabPage1.Controls.Add(this.dlScaleZ);
            this.tabPage1.Controls.Add(this.txtSizeScale);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Size = new System.Drawing.Size(278, 224);
            this.tabPage1.Text = "ドラッグ";
            this.tabPage1.Name = "tabPage1";
            // 
            // dlMove
            // 
            this.dlMove.Location = new System.Drawing.Point(6, 8);
            this.dlMove.Size = new System.Drawing.Size(84, 24);
            this.dlMove.Text = "移動";
            this.dlMove.Name = "dlMove";
            // 
            // dlMoveX
            // 
            this.dlMoveX.Location = new System.Drawing.Point(6, 38);
            this.dlMoveX.Size = new System.Drawing.Size(84, 24);
            this.dlMoveX.Text = "X";
            this.dlMoveX.Name = "dlMoveX";
            // 
            // dlMoveY
            // 
            this.dlMoveY.Location = new System.Drawing.Point(6, 66);
            this.dlMoveY.Size = new System.Drawing.Size(84, 24);
            this.dlMoveY.Text = "Y";
            this.dlMoveY.Name = "dlMoveY";
            // 
            // dlMoveZ
            // 
            this.dlMoveZ.Location = new System.Drawing.Point(6, 94);
            this.dlMoveZ.Size = new System.Drawing.Size(84, 24);
            this.dlMoveZ.Text = "Z";
            this.dlMoveZ.Name = "dlMoveZ";
            // 
            // txtSizeMove
            // 
            this.txtSizeMove.Location = new System.Drawing.Point(6, 124);
            this.txtSizeMove.Size = new System.Drawing.Size(84, 19);
            this.txtSizeMove.Text = "0.01";
            this.txtSizeMove.Name = "txtSizeMove";
            // 
            // dlRotate
            // 
            this.dlRotate.Location = new System.Drawing.Point(96, 8);
            this.dlRotate.Size = new System.Drawing.Size(84, 24);
            this.dlRotate.Text = "回転";
            this.dlRotate.Name = "dlRotate";
            // 
            // dlRotateX
            // 
            this.dlRotateX.Location = new System.Drawing.Point(96, 38);
            this.dlRotateX.Size = new System.Drawing.Size(84, 24);
            this.dlRotateX.Text = "X";
            this.dlRotateX.Name = "dlRotateX";
            // 
            // dlRotateY
            // 
            this.dlRotateY.Location = new System.Drawing.Point(96, 66);
            this.dlRotateY.Size = new System.Drawing.Size(84, 24);
            this.dlRotateY.Text = "Y";
            this.dlRotateY.Name = "dlRotateY";
            // 
            // dlRotateZ
            // 
            this.dlRotateZ.Location = new System.Drawing.Point(96, 94);
            this.dlRotateZ.Size = new System.Drawing.Size(84, 24);
            this.dlRotateZ.Text = "Z";
            this.dlRotateZ.Name = "dlRotateZ";
            // 
            // txtSizeRotate
            // 
            this.txtSizeRotate.Location = new System.Drawing.Point(96, 124);
            this.txtSizeRotate.Size = new System.Drawing.Size(84, 19);
            this.txtSizeRotate.Text = "1.0";
            this.txtSizeRotate.Name = "txtSizeRotate";
            // 
            // dlScale
            // 
            this.dlScale.Location = new System.Drawing.Point(186, 8);
            this.dlScale.Size = new System.Drawing.Size(84, 24);
            this.dlScale.Text = "ｽｹｰﾙ";
            this.dlScale.Name = "dlScale";
            // 
            // dlScaleX
            // 
            this.dlScaleX.Location = new System.Drawing.Point(186, 38);
            this.dlScaleX.Size = new System.Drawing.Size(84, 24);
            this.dlScaleX.Text = "X";
            this.dlScaleX.Name = "dlScaleX";
            // 
            // dlScaleY
            // 
            this.dlScaleY.Location = new System.Drawing.Point(186, 66);
            this.dlScaleY.Size = new System.Drawing.Size(84, 24);
            this.dlScaleY.Text = "Y";
            this.dlScaleY.Name = "dlScaleY";
            // 
            // dlScaleZ
            // 
            this.dlScaleZ.Location = new System.Drawing.Point(186, 94);
            this.dlScaleZ.Size = new System.Drawing.Size(84, 24);
            this.dlScaleZ.Text = "Z";
            this.dlScaleZ.Name = "dlScaleZ";
            // 
            // txtSizeScale
            // 
            this.txtSizeScale.Location = new System.Drawing.Point(186, 124);
            this.txtSizeScale.Size = new System.Drawing.Size(84, 19);
            this.txtSizeScale.Text = "1.0";
            this.txtSizeScale.Name = "txtSizeScale";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.btnIMove);
            this.tabPage2.Controls.Add(this.txtIMoveX);
            this.tabPage2.Controls.Add(this.txtIMoveY);
            this.tabPage2.Controls.Add(this.txtIMoveZ);
            this.tabPage2.Controls.Add(this.btnIRotate);
            this.tabPage2.Controls.Add(this.txtIRotateX);
            this.tabPage2.Controls.Add(this.txtIRotateY);
            this.tabPage2.Controls.Add(this.txtIRotateZ);
            this.tabPage2.Controls.Add(this.btnIScale);
            this.tabPage2.Controls.Add(this.txtIScaleX);
            this.tabPage2.Controls.Add(this.txtIScaleY);
            this.tabPage2.Controls.Add(this.txtIScaleZ);
            this.tabPage2.Controls.Add(this.lblIOrigin);
            this.tabPage2.Controls.Add(this.txtIOriginX);
            this.tabPage2.Controls.Add(this.txtIOriginY);
            this.tabPage2.Controls.Add(this.txtIOriginZ);
            this.tabPage2.Controls.Add(this.btnIOrigin0);
            this.tabPage2.Controls.Add(this.btnIOrigin1_G1);
            this.tabPage2.Controls.Add(this.btnIOrigin2_G2);
            this.tabPage2.Controls.Add(this.label6);
            this.tabPage2.Controls.Add(this.rdOrigin_GC);
            this.tabPage2.Controls.Add(this.rdOrigin_Val);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Size = new System.Drawing.Size(278, 224);
            this.tabPage2.Text = "数値入力";
            this.tabPage2.Name = "tabPage2";
            // 
            // btnIMove
            // 
            this.btnIMove.Location = new System.Drawing.Point(6, 8);
            this.btnIMove.Size = new System.Drawing.Size(60, 23);
            this.btnIMove.Text = "移動";
            this.btnIMove.Name = "btnIMove";
            this.btnIMove.Click += new System.EventHandler(this.btnIMove_Click);
            this.btnIMove.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnIMove_MouseDown);
            // 
            // txtIMoveX
            // 
            this.txtIMoveX.Location = new System.Drawing.Point(72, 10);
            this.txtIMoveX.Size = new System.Drawing.Size(60, 19);
            this.txtIMoveX.Name = "txtIMoveX";
            // 
            // txtIMoveY
            // 
            this.txtIMoveY.Location = new System.Drawing.Point(138, 10);
            this.txtIMoveY.Size = new System.Drawing.Size(60, 19);
            this.txtIMoveY.Name = "txtIMoveY";
            // 
            // txtIMoveZ
            // 
            this.txtIMoveZ.Location = new System.Drawing.Point(204, 10);
            this.txtIMoveZ.Size = new System.Drawing.Size(60, 19);
            this.txtIMoveZ.Name = "txtIMoveZ";
            // 
            // btnIRotate
            // 
            this.btnIRotate.Location = new System.Drawing.Point(6, 36);
            this.btnIRotate.Size = new System.Drawing.Size(60, 23);
            this.btnIRotate.Text = "回転";
            this.btnIRotate.Name = "btnIRotate";
            this.btnIRotate.Click += new System.EventHandler(this.btnIRotate_Click);
            this.btnIRotate.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnIRotate_MouseDown);
            // 
            // txtIRotateX
            // 
            this.txtIRotateX.Location = new System.Drawing.Point(72, 38);
            this.txtIRotateX.Size = new System.Drawing.Size(60, 19);
            this.txtIRotateX.Name = "txtIRotateX";
            // 
            // txtIRotateY
            // 
            this.txtIRotateY.Location = new System.Drawing.Point(138, 38);
            this.txtIRotateY.Size = new System.Drawing.Size(60, 19);
            this.txtIRotateY.Name = "txtIRotateY";
            // 
            // txtIRotateZ
            // 
            this.txtIRotateZ.Location = new System.Drawing.Point(204, 38);
            this.txtIRotateZ.Size = new System.Drawing.Size(60, 19);
            this.txtIRotateZ.Name = "txtIRotateZ";
            // 
            // btnIScale
            // 
            this.btnIScale.Location = new System.Drawing.Point(6, 64);
            this.btnIScale.Size = new System.Drawing.Size(60, 23);
            this.btnIScale.Text = "ｽｹｰﾙ";
            this.btnIScale.Name = "btnIScale";
            this.btnIScale.Click += new System.EventHandler(this.btnIScale_Click);
            this.btnIScale.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnIScale_MouseDown);
            // 
            // txtIScaleX
            // 
            this.txtIScaleX.Location = new System.Drawing.Point(72, 66);
            this.txtIScaleX.Size = new System.Drawing.Size(60, 19);
            this.txtIScaleX.Name = "txtIScaleX";
            // 
            // txtIScaleY
            // 
            this.txtIScaleY.Location = new System.Drawing.Point(138, 66);
            this.txtIScaleY.Size = new System.Drawing.Size(60, 19);
            this.txtIScaleY.Name = "txtIScaleY";
            // 
            // txtIScaleZ
            // 
            this.txtIScaleZ.Location = new System.Drawing.Point(204, 66);
            this.txtIScaleZ.Size = new System.Drawing.Size(60, 19);
            this.txtIScaleZ.Name = "txtIScaleZ";
            // 
            // lblIOrigin
            // 
            this.lblIOrigin.Location = new System.Drawing.Point(6, 96);
            this.lblIOrigin.Size = new System.Drawing.Size(60, 23);
            this.lblIOrigin.Text = "原点";
            this.lblIOrigin.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblIOrigin.Name = "lblIOrigin";
            // 
            // txtIOriginX
            // 
            this.txtIOriginX.Location = new System.Drawing.Point(72, 98);
            this.txtIOriginX.Size = new System.Drawing.Size(60, 19);
            this.txtIOriginX.Name = "txtIOriginX";
            // 
            // txtIOriginY
            // 
            this.txtIOriginY.Location = new System.Drawing.Point(138, 98);
            this.txtIOriginY.Size = new System.Drawing.Size(60, 19);
            this.txtIOriginY.Name = "txtIOriginY";
            // 
            // txtIOriginZ
            // 
            this.txtIOriginZ.Location = new System.Drawing.Point(204, 98);
            this.txtIOriginZ.Size = new System.Drawing.Size(60, 19);
            this.txtIOriginZ.Name = "txtIOriginZ";
            // 
            // btnIOrigin0
            // 
            this.btnIOrigin0.Location = new System.Drawing.Point(72, 124);
            this.btnIOrigin0.Size = new System.Drawing.Size(60, 23);
            this.btnIOrigin0.Text = "0";
            this.btnIOrigin0.Name = "btnIOrigin0";
            this.btnIOrigin0.Click += new System.EventHandler(this.btnIOrigin0_Click);
            // 
            // btnIOrigin1_G1
            // 
            this.btnIOrigin1_G1.Location = new System.Drawing.Point(138, 124);
            this.btnIOrigin1_G1.Size = new System.Drawing.Size(60, 23);
            this.btnIOrigin1_G1.Text = "重心";
            this.btnIOrigin1_G1.Name = "btnIOrigin1_G1";
            this.btnIOrigin1_G1.Click += new System.EventHandler(this.btnIOrigin1_G1_Click);
            // 
            // btnIOrigin2_G2
            // 
            this.btnIOrigin2_G2.Location = new System.Drawing.Point(204, 124);
            this.btnIOrigin2_G2.Size = new System.Drawing.Size(60, 23);
            this.btnIOrigin2_G2.Text = "中心";
            this.btnIOrigin2_G2.Name = "btnIOrigin2_G2";
            this.btnIOrigin2_G2.Click += new System.EventHandler(this.btnIOrigin2_G2_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 160);
            this.label6.Size = new System.Drawing.Size(89, 12);
            this.label6.Text = "ドラッグ時の原点";
            this.label6.Name = "label6";
            // 
            // rdOrigin_GC
            // 
            this.rdOrigin_GC.AutoSize = true;
            this.rdOrigin_GC.Checked = true;
            this.rdOrigin_GC.Location = new System.Drawing.Point(16, 180);
            this.rdOrigin_GC.Size = new System.Drawing.Size(71, 16);
            this.rdOrigin_GC.Text = "選択中心";
            this.rdOrigin_GC.Name = "rdOrigin_GC";
            // 
            // rdOrigin_Val
            // 
            this.rdOrigin_Val.AutoSize = true;
            this.rdOrigin_Val.Location = new System.Drawing.Point(110, 180);
            this.rdOrigin_Val.Size = new System.Drawing.Size(71, 16);
            this.rdOrigin_Val.Text = "原点の値";
            this.rdOrigin_Val.Name = "rdOrigin_Val";
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.dlNormal);
            this.tabPage3.Controls.Add(this.dlNormalX);
            this.tabPage3.Controls.Add(this.dlNormalY);
            this.tabPage3.Controls.Add(this.dlNormalZ);
            this.tabPage3.Controls.Add(this.txtSizeNormal);
            this.tabPage3.Controls.Add(this.btnINormal);
            this.tabPage3.Controls.Add(this.txtINormalX);
            this.tabPage3.Controls.Add(this.txtINormalY);
            this.tabPage3.Controls.Add(this.txtINormalZ);
            this.tabPage3.Controls.Add(this.label4);
            this.tabPage3.Controls.Add(this.dlNAxis);
            this.tabPage3.Controls.Add(this.txtSizeNAxis);
            this.tabPage3.Controls.Add(this.btnINAxis);
            this.tabPage3.Controls.Add(this.txtINAxisV);
            this.tabPage3.Controls.Add(this.chkFixINAxis);
            this.tabPage3.Controls.Add(this.label5);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Size = new System.Drawing.Size(278, 224);
            this.tabPage3.Text = "法線";
            this.tabPage3.Name = "tabPage3";
            // 
            // dlNormal
            // 
            this.dlNormal.Location = new System.Drawing.Point(6, 8);
            this.dlNormal.Size = new System.Drawing.Size(60, 24);
            this.dlNormal.Text = "法線";
            this.dlNormal.Name = "dlNormal";
            // 
            // dlNormalX
            // 
            this.dlNormalX.Location = new System.Drawing.Point(72, 8);
            this.dlNormalX.Size = new System.Drawing.Size(42, 24);
            this.dlNormalX.Text = "X";
            this.dlNormalX.Name = "dlNormalX";
            // 
            // dlNormalY
            // 
            this.dlNormalY.Location = new System.Drawing.Point(118, 8);
            this.dlNormalY.Size = new System.Drawing.Size(42, 24);
            this.dlNormalY.Text = "Y";
            this.dlNormalY.Name = "dlNormalY";
            // 
            // dlNormalZ
            // 
            this.dlNormalZ.Location = new System.Drawing.Point(164, 8);
            this.dlNormalZ.Size = new System.Drawing.Size(42, 24);
            this.dlNormalZ.Text = "Z";
            this.dlNormalZ.Name = "dlNormalZ";
            // 
            // txtSizeNormal
            // 
            this.txtSizeNormal.Location = new System.Drawing.Point(212, 11);
            this.txtSizeNormal.Size = new System.Drawing.Size(60, 19);
            this.txtSizeNormal.Text = "1.0";
            this.txtSizeNormal.Name = "txtSizeNormal";
            // 
            // btnINormal
            // 
            this.btnINormal.Location = new System.Drawing.Point(6, 40);
            this.btnINormal.Size = new System.Drawing.Size(60, 23);
            this.btnINormal.Text = "回転";
            this.btnINormal.Name = "btnINormal";
            this.btnINormal.Click += new System.EventHandler(this.btnINormal_Click);
            this.btnINormal.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnINormal_MouseDown);
            // 
            // txtINormalX
            // 
            this.txtINormalX.Location = new System.Drawing.Point(72, 42);
            this.txtINormalX.Size = new System.Drawing.Size(60, 19);
            this.txtINormalX.Name = "txtINormalX";
            // 
            // txtINormalY
            // 
            this.txtINormalY.Location = new System.Drawing.Point(138, 42);
            this.txtINormalY.Size = new System.Drawing.Size(60, 19);
            this.txtINormalY.Name = "txtINormalY";
            // 
            // txtINormalZ
            // 
            this.txtINormalZ.Location = new System.Drawing.Point(204, 42);
            this.txtINormalZ.Size = new System.Drawing.Size(60, 19);
            this.txtINormalZ.Name = "txtINormalZ";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 80);
            this.label4.Size = new System.Drawing.Size(101, 12);
            this.label4.Text = "法線軸(N軸)方向移動";
            this.label4.Name = "label4";
            // 
            // dlNAxis
            // 
            this.dlNAxis.Location = new System.Drawing.Point(6, 98);
            this.dlNAxis.Size = new System.Drawing.Size(60, 24);
            this.dlNAxis.Text = "N軸";
            this.dlNAxis.Name = "dlNAxis";
            // 
            // txtSizeNAxis
            // 
            this.txtSizeNAxis.Location = new System.Drawing.Point(72, 101);
            this.txtSizeNAxis.Size = new System.Drawing.Size(60, 19);
            this.txtSizeNAxis.Text = "0.01";
            this.txtSizeNAxis.Name = "txtSizeNAxis";
            // 
            // btnINAxis
            // 
            this.btnINAxis.Location = new System.Drawing.Point(6, 130);
            this.btnINAxis.Size = new System.Drawing.Size(60, 23);
            this.btnINAxis.Text = "移動";
            this.btnINAxis.Name = "btnINAxis";
            this.btnINAxis.Click += new System.EventHandler(this.btnINAxis_Click);
            this.btnINAxis.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnINAxis_MouseDown);
            // 
            // txtINAxisV
            // 
            this.txtINAxisV.Location = new System.Drawing.Point(72, 132);
            this.txtINAxisV.Size = new System.Drawing.Size(60, 19);
            this.txtINAxisV.Name = "txtINAxisV";
            // 
            // chkFixINAxis
            // 
            this.chkFixINAxis.AutoSize = true;
            this.chkFixINAxis.Location = new System.Drawing.Point(140, 134);
            this.chkFixINAxis.Size = new System.Drawing.Size(72, 16);
            this.chkFixINAxis.Text = "軸を固定";
            this.chkFixINAxis.Name = "chkFixINAxis";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 162);
            this.label5.Size = new System.Drawing.Size(200, 12);
            this.label5.Text = "軸固定時は法線の値を軸方向に使用";
            this.label5.Name = "label5";
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.label7);
            this.tabPage4.Controls.Add(this.cmbUV_Kind);
            this.tabPage4.Controls.Add(this.dlUV);
            this.tabPage4.Controls.Add(this.dlUV_U);
            this.tabPage4.Controls.Add(this.dlUV_V);
            this.tabPage4.Controls.Add(this.txtSizeUV);
            this.tabPage4.Controls.Add(this.dlUVRotate);
            this.tabPage4.Controls.Add(this.txtSizeUVRotate);
            this.tabPage4.Controls.Add(this.dlUVScale);
            this.tabPage4.Controls.Add(this.dlUVScale_U);
            this.tabPage4.Controls.Add(this.dlUVScale_V);
            this.tabPage4.Controls.Add(this.txtSizeUVScale);
            this.tabPage4.Controls.Add(this.cmbUV_SetType);
            this.tabPage4.Controls.Add(this.txtUV_U);
            this.tabPage4.Controls.Add(this.txtUV_V);
            this.tabPage4.Controls.Add(this.btnUV_Set);
            this.tabPage4.Controls.Add(this.lblUV_Org);
            this.tabPage4.Controls.Add(this.txtUV_OrgU);
            this.tabPage4.Controls.Add(this.txtUV_OrgV);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Size = new System.Drawing.Size(278, 224);
            this.tabPage4.Text = "UV";
            this.tabPage4.Name = "tabPage4";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(6, 11);
            this.label7.Size = new System.Drawing.Size(29, 12);
            this.label7.Text = "対象";
            this.label7.Name = "label7";
            // 
            // cmbUV_Kind
            // 
            this.cmbUV_Kind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbUV_Kind.Items.AddRange(new object[] {
            "UV",
            "UVA1 xy",
            "UVA1 zw",
            "UVA2 xy",
            "UVA2 zw",
            "UVA3 xy",
            "UVA3 zw",
            "UVA4 xy",
            "UVA4 zw"});
            this.cmbUV_Kind.Location = new System.Drawing.Point(72, 8);
            this.cmbUV_Kind.Size = new System.Drawing.Size(100, 20);
            this.cmbUV_Kind.Name = "cmbUV_Kind";
            this.cmbUV_Kind.SelectedIndexChanged += new System.EventHandler(this.cmbUV_Kind_SelectedIndexChanged);
            // 
            // dlUV
            // 
            this.dlUV.Location = new System.Drawing.Point(6, 36);
            this.dlUV.Size = new System.Drawing.Size(60, 24);
            this.dlUV.Text = "UV移動";
            this.dlUV.Name = "dlUV";
            // 
            // dlUV_U
            // 
            this.dlUV_U.Location = new System.Drawing.Point(72, 36);
            this.dlUV_U.Size = new System.Drawing.Size(42, 24);
            this.dlUV_U.Text = "U";
            this.dlUV_U.Name = "dlUV_U";
            // 
            // dlUV_V
            // 
            this.dlUV_V.Location = new System.Drawing.Point(118, 36);
            this.dlUV_V.Size = new System.Drawing.Size(42, 24);
            this.dlUV_V.Text = "V";
            this.dlUV_V.Name = "dlUV_V";
            // 
            // txtSizeUV
            // 
            this.txtSizeUV.Location = new System.Drawing.Point(212, 39);
            this.txtSizeUV.Size = new System.Drawing.Size(60, 19);
            this.txtSizeUV.Text = "1.0";
            this.txtSizeUV.Name = "txtSizeUV";
            // 
            // dlUVRotate
            // 
            this.dlUVRotate.Location = new System.Drawing.Point(6, 66);
            this.dlUVRotate.Size = new System.Drawing.Size(60, 24);
            this.dlUVRotate.Text = "UV回転";
            this.dlUVRotate.Name = "dlUVRotate";
            // 
            // txtSizeUVRotate
            // 
            this.txtSizeUVRotate.Location = new System.Drawing.Point(212, 69);
            this.txtSizeUVRotate.Size = new System.Drawing.Size(60, 19);
            this.txtSizeUVRotate.Text = "1.0";
            this.txtSizeUVRotate.Name = "txtSizeUVRotate";
            // 
            // dlUVScale
            // 
            this.dlUVScale.Location = new System.Drawing.Point(6, 96);
            this.dlUVScale.Size = new System.Drawing.Size(60, 24);
            this.dlUVScale.Text = "UVｽｹｰﾙ";
            this.dlUVScale.Name = "dlUVScale";
            // 
            // dlUVScale_U
            // 
            this.dlUVScale_U.Location = new System.Drawing.Point(72, 96);
            this.dlUVScale_U.Size = new System.Drawing.Size(42, 24);
            this.dlUVScale_U.Text = "U";
            this.dlUVScale_U.Name = "dlUVScale_U";
            // 
            // dlUVScale_V
            // 
            this.dlUVScale_V.Location = new System.Drawing.Point(118, 96);
            this.dlUVScale_V.Size = new System.Drawing.Size(42, 24);
            this.dlUVScale_V.Text = "V";
            this.dlUVScale_V.Name = "dlUVScale_V";
            // 
            // txtSizeUVScale
            // 
            this.txtSizeUVScale.Location = new System.Drawing.Point(212, 99);
            this.txtSizeUVScale.Size = new System.Drawing.Size(60, 19);
            this.txtSizeUVScale.Text = "1.0";
            this.txtSizeUVScale.Name = "txtSizeUVScale";
            // 
            // cmbUV_SetType
            // 
            this.cmbUV_SetType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbUV_SetType.Location = new System.Drawing.Point(6, 130);
            this.cmbUV_SetType.Size = new System.Drawing.Size(60, 20);
            this.cmbUV_SetType.Name = "cmbUV_SetType";
            this.cmbUV_SetType.SelectedIndexChanged += new System.EventHandler(this.cmbUV_SetType_SelectedIndexChanged);
            // 
            // txtUV_U
            // 
            this.txtUV_U.Location = new System.Drawing.Point(72, 130);
            this.txtUV_U.Size = new System.Drawing.Size(60, 19);
            this.txtUV_U.Name = "txtUV_U";
            // 
            // txtUV_V
            // 
            this.txtUV_V.Location = new System.Drawing.Point(138, 130);
            this.txtUV_V.Size = new System.Drawing.Size(60, 19);
            this.txtUV_V.Name = "txtUV_V";
            // 
            // btnUV_Set
            // 
            this.btnUV_Set.Location = new System.Drawing.Point(212, 128);
            this.btnUV_Set.Size = new System.Drawing.Size(60, 23);
            this.btnUV_Set.Text = "適用";
            this.btnUV_Set.Name = "btnUV_Set";
            this.btnUV_Set.Click += new System.EventHandler(this.btnUV_Set_Click);
            this.btnUV_Set.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnUV_Set_MouseDown);
            // 
            // lblUV_Org
            // 
            this.lblUV_Org.Location = new System.Drawing.Point(6, 158);
            this.lblUV_Org.Size = new System.Drawing.Size(60, 23);
            this.lblUV_Org.Text = "原点";
            this.lblUV_Org.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblUV_Org.Name = "lblUV_Org";
            // 
            // txtUV_OrgU
            // 
            this.txtUV_OrgU.Location = new System.Drawing.Point(72, 160);
            this.txtUV_OrgU.Size = new System.Drawing.Size(60, 19);
            this.txtUV_OrgU.Text = "0.50";
            this.txtUV_OrgU.Name = "txtUV_OrgU";
            // 
            // txtUV_OrgV
            // 
            this.txtUV_OrgV.Location = new System.Drawing.Point(138, 160);
            this.txtUV_OrgV.Size = new System.Drawing.Size(60, 19);
            this.txtUV_OrgV.Text = "0.50";
            this.txtUV_OrgV.Name = "txtUV_OrgV";
            // 
            // tabPage7
            // 
            this.tabPage7.Controls.Add(this.chkVAxisEnable);
            this.tabPage7.Controls.Add(this.chkVAxisSyncHandle);
            this.tabPage7.Controls.Add(this.groupBox2);
            this.tabPage7.Controls.Add(this.label8);
            this.tabPage7.Controls.Add(this.cmbVAxisVisibleType);
            this.tabPage7.Controls.Add(this.pnlVAxis);
            this.tabPage7.Controls.Add(this.btnVAxis_Init);
            this.tabPage7.Controls.Add(this.lblVAxis_VCopy_Shift);
            this.tabPage7.Controls.Add(this.btnVAxis_VCopy_X);
            this.tabPage7.Controls.Add(this.btnVAxis_VCopy_Y);
            this.tabPage7.Controls.Add(this.btnVAxis_VCopy_Z);
            this.tabPage7.Controls.Add(this.btnVAxis_VCopy_Near);
            this.tabPage7.Location = new System.Drawing.Point(4, 22);
            this.tabPage7.Size = new System.Drawing.Size(292, 344);
            this.tabPage7.Text = "軸";
            this.tabPage7.Name = "tabPage7";
            // 
            // chkVAxisEnable
            // 
            this.chkVAxisEnable.AutoSize = true;
            this.chkVAxisEnable.Location = new System.Drawing.Point(8, 8);
            this.chkVAxisEnable.Size = new System.Drawing.Size(96, 16);
            this.chkVAxisEnable.Text = "軸フレーム有効";
            this.chkVAxisEnable.Name = "chkVAxisEnable";
            this.chkVAxisEnable.CheckedChanged += new System.EventHandler(this.chkVAxisEnable_CheckedChanged);
            // 
            // chkVAxisSyncHandle
            // 
            this.chkVAxisSyncHandle.AutoSize = true;
            this.chkVAxisSyncHandle.Location = new System.Drawing.Point(140, 8);
            this.chkVAxisSyncHandle.Size = new System.Drawing.Size(84, 16);
            this.chkVAxisSyncHandle.Text = "ハンドル同期";
            this.chkVAxisSyncHandle.Name = "chkVAxisSyncHandle";
            this.chkVAxisSyncHandle.CheckedChanged += new System.EventHandler(this.chkVAxisSyncHandle_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rdVAxis1_Val);
            this.groupBox2.Controls.Add(this.rdVAxis2_Selected);
            this.groupBox2.Location = new System.Drawing.Point(6, 30);
            this.groupBox2.Size = new System.Drawing.Size(280, 44);
            this.groupBox2.Text = "軸の設定元";
            this.groupBox2.Name = "groupBox2";
            // 
            // rdVAxis1_Val
            // 
            this.rdVAxis1_Val.AutoSize = true;
            this.rdVAxis1_Val.Location = new System.Drawing.Point(10, 18);
            this.rdVAxis1_Val.Size = new System.Drawing.Size(59, 16);
            this.rdVAxis1_Val.Text = "入力値";
            this.rdVAxis1_Val.Name = "rdVAxis1_Val";
            this.rdVAxis1_Val.CheckedChanged += new System.EventHandler(this.rdVAxis1_Val_CheckedChanged);
            // 
            // rdVAxis2_Selected
            // 
            this.rdVAxis2_Selected.AutoSize = true;
            this.rdVAxis2_Selected.Location = new System.Drawing.Point(110, 18);
            this.rdVAxis2_Selected.Size = new System.Drawing.Size(71, 16);
            this.rdVAxis2_Selected.Text = "選択対象";
            this.rdVAxis2_Selected.Name = "rdVAxis2_Selected";
            this.rdVAxis2_Selected.CheckedChanged += new System.EventHandler(this.rdVAxis2_Selected_CheckedChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(8, 85);
            this.label8.Size = new System.Drawing.Size(41, 12);
            this.label8.Text = "UI表示";
            this.label8.Name = "label8";
            // 
            // cmbVAxisVisibleType
            // 
            this.cmbVAxisVisibleType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbVAxisVisibleType.Items.AddRange(new object[] {
            "非表示",
            "表示1",
            "表示2"});
            this.cmbVAxisVisibleType.Location = new System.Drawing.Point(72, 82);
            this.cmbVAxisVisibleType.Size = new System.Drawing.Size(100, 20);
            this.cmbVAxisVisibleType.Name = "cmbVAxisVisibleType";
            this.cmbVAxisVisibleType.SelectedIndexChanged += new System.EventHandler(this.cmbVAxisVisibleType_SelectedIndexChanged);
            // 
            // pnlVAxis
            // 
            this.pnlVAxis.Controls.Add(this.lblVAxisNormalize);
            this.pnlVAxis.Controls.Add(this.lblVAxisX);
            this.pnlVAxis.Controls.Add(this.txtVAxisX_X);
            this.pnlVAxis.Controls.Add(this.txtVAxisX_Y);
            this.pnlVAxis.Controls.Add(this.txtVAxisX_Z);
            this.pnlVAxis.Controls.Add(this.lblVAxisY);
            this.pnlVAxis.Controls.Add(this.txtVAxisY_X);
            this.pnlVAxis.Controls.Add(this.txtVAxisY_Y);
            this.pnlVAxis.Controls.Add(this.txtVAxisY_Z);
            this.pnlVAxis.Controls.Add(this.lblVAxisZ);
            this.pnlVAxis.Controls.Add(this.txtVAxisZ_X);
            this.pnlVAxis.Controls.Add(this.txtVAxisZ_Y);
            this.pnlVAxis.Controls.Add(this.txtVAxisZ_Z);
            this.pnlVAxis.Controls.Add(this.lblVAxisOrg);
            this.pnlVAxis.Controls.Add(this.txtVAxisOrg_X);
            this.pnlVAxis.Controls.Add(this.txtVAxisOrg_Y);
            this.pnlVAxis.Controls.Add(this.txtVAxisOrg_Z);
            this.pnlVAxis.Location = new System.Drawing.Point(6, 110);
            this.pnlVAxis.Size = new System.Drawing.Size(280, 124);
            this.pnlVAxis.Name = "pnlVAxis";
            // 
            // lblVAxisNormalize
            // 
            this.lblVAxisNormalize.AutoSize = true;
            this.lblVAxisNormalize.Location = new System.Drawing.Point(4, 4);
            this.lblVAxisNormalize.Size = new System.Drawing.Size(41, 12);
            this.lblVAxisNormalize.Text = "[正規化]";
            this.lblVAxisNormalize.Name = "lblVAxisNormalize";
            // 
            // lblVAxisX
            // 
            this.lblVAxisX.Location = new System.Drawing.Point(4, 22);
            this.lblVAxisX.Size = new System.Drawing.Size(40, 21);
            this.lblVAxisX.Text = "X軸";
            this.lblVAxisX.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblVAxisX.Name = "lblVAxisX";
            // 
            // txtVAxisX_X
            // 
            this.txtVAxisX_X.Location = new System.Drawing.Point(50, 23);
            this.txtVAxisX_X.Size = new System.Drawing.Size(60, 19);
            this.txtVAxisX_X.Text = "1.00";
            this.txtVAxisX_X.Name = "txtVAxisX_X";
            // 
            // txtVAxisX_Y
            // 
            this.txtVAxisX_Y.Location = new System.Drawing.Point(116, 23);
            this.txtVAxisX_Y.Size = new System.Drawing.Size(60, 19);
            this.txtVAxisX_Y.Text = "0.00";
            this.txtVAxisX_Y.Name = "txtVAxisX_Y";
            // 
            // txtVAxisX_Z
            // 
            this.txtVAxisX_Z.Location = new System.Drawing.Point(182, 23);
            this.txtVAxisX_Z.Size = new System.Drawing.Size(60, 19);
            this.txtVAxisX_Z.Text = "0.00";
            this.txtVAxisX_Z.Name = "txtVAxisX_Z";
            // 
            // lblVAxisY
            // 
            this.lblVAxisY.Location = new System.Drawing.Point(4, 47);
            this.lblVAxisY.Size = new System.Drawing.Size(40, 21);
            this.lblVAxisY.Text = "Y軸";
            this.lblVAxisY.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblVAxisY.Name = "lblVAxisY";
            // 
            // txtVAxisY_X
            // 
            this.txtVAxisY_X.Location = new System.Drawing.Point(50, 48);
            this.txtVAxisY_X.Size = new System.Drawing.Size(60, 19);
            this.txtVAxisY_X.Text = "0.00";
            this.txtVAxisY_X.Name = "txtVAxisY_X";
            // 
            // txtVAxisY_Y
            // 
            this.txtVAxisY_Y.Location = new System.Drawing.Point(116, 48);
            this.txtVAxisY_Y.Size = new System.Drawing.Size(60, 19);
            this.txtVAxisY_Y.Text = "1.00";
            this.txtVAxisY_Y.Name = "txtVAxisY_Y";
            // 
            // txtVAxisY_Z
            // 
            this.txtVAxisY_Z.Location = new System.Drawing.Point(182, 48);
            this.txtVAxisY_Z.Size = new System.Drawing.Size(60, 19);
            this.txtVAxisY_Z.Text = "0.00";
            this.txtVAxisY_Z.Name = "txtVAxisY_Z";
            // 
            // lblVAxisZ
            // 
            this.lblVAxisZ.Location = new System.Drawing.Point(4, 72);
            this.lblVAxisZ.Size = new System.Drawing.Size(40, 21);
            this.lblVAxisZ.Text = "Z軸";
            this.lblVAxisZ.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblVAxisZ.Name = "lblVAxisZ";
            // 
            // txtVAxisZ_X
            // 
            this.txtVAxisZ_X.Location = new System.Drawing.Point(50, 73);
            this.txtVAxisZ_X.Size = new System.Drawing.Size(60, 19);
            this.txtVAxisZ_X.Text = "0.00";
            this.txtVAxisZ_X.Name = "txtVAxisZ_X";
            // 
            // txtVAxisZ_Y
            // 
            this.txtVAxisZ_Y.Location = new System.Drawing.Point(116, 73);
            this.txtVAxisZ_Y.Size = new System.Drawing.Size(60, 19);
            this.txtVAxisZ_Y.Text = "0.00";
            this.txtVAxisZ_Y.Name = "txtVAxisZ_Y";
            // 
            // txtVAxisZ_Z
            // 
            this.txtVAxisZ_Z.Location = new System.Drawing.Point(182, 73);
            this.txtVAxisZ_Z.Size = new System.Drawing.Size(60, 19);
            this.txtVAxisZ_Z.Text = "1.00";
            this.txtVAxisZ_Z.Name = "txtVAxisZ_Z";
            // 
            // lblVAxisOrg
            // 
            this.lblVAxisOrg.Location = new System.Drawing.Point(4, 97);
            this.lblVAxisOrg.Size = new System.Drawing.Size(40, 21);
            this.lblVAxisOrg.Text = "原点";
            this.lblVAxisOrg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblVAxisOrg.Name = "lblVAxisOrg";
            // 
            // txtVAxisOrg_X
            // 
            this.txtVAxisOrg_X.Location = new System.Drawing.Point(50, 98);
            this.txtVAxisOrg_X.Size = new System.Drawing.Size(60, 19);
            this.txtVAxisOrg_X.Text = "0.00";
            this.txtVAxisOrg_X.Name = "txtVAxisOrg_X";
            // 
            // txtVAxisOrg_Y
            // 
            this.txtVAxisOrg_Y.Location = new System.Drawing.Point(116, 98);
            this.txtVAxisOrg_Y.Size = new System.Drawing.Size(60, 19);
            this.txtVAxisOrg_Y.Text = "0.00";
            this.txtVAxisOrg_Y.Name = "txtVAxisOrg_Y";
            // 
            // txtVAxisOrg_Z
            // 
            this.txtVAxisOrg_Z.Location = new System.Drawing.Point(182, 98);
            this.txtVAxisOrg_Z.Size = new System.Drawing.Size(60, 19);
            this.txtVAxisOrg_Z.Text = "0.00";
            this.txtVAxisOrg_Z.Name = "txtVAxisOrg_Z";
            // 
            // btnVAxis_Init
            // 
            this.btnVAxis_Init.Location = new System.Drawing.Point(6, 240);
            this.btnVAxis_Init.Size = new System.Drawing.Size(75, 23);
            this.btnVAxis_Init.Text = "初期化";
            this.btnVAxis_Init.Name = "btnVAxis_Init";
            this.btnVAxis_Init.Click += new System.EventHandler(this.btnVAxis_Init_Click);
            // 
            // lblVAxis_VCopy_Shift
            // 
            this.lblVAxis_VCopy_Shift.AutoSize = true;
            this.lblVAxis_VCopy_Shift.Location = new System.Drawing.Point(8, 276);
            this.lblVAxis_VCopy_Shift.Size = new System.Drawing.Size(89, 12);
            this.lblVAxis_VCopy_Shift.Text = "コピー値で軸設定";
            this.lblVAxis_VCopy_Shift.Name = "lblVAxis_VCopy_Shift";
            // 
            // btnVAxis_VCopy_X
            // 
            this.btnVAxis_VCopy_X.Location = new System.Drawing.Point(110, 271);
            this.btnVAxis_VCopy_X.Size = new System.Drawing.Size(40, 23);
            this.btnVAxis_VCopy_X.Text = "X";
            this.btnVAxis_VCopy_X.Name = "btnVAxis_VCopy_X";
            // 
            // btnVAxis_VCopy_Y
            // 
            this.btnVAxis_VCopy_Y.Location = new System.Drawing.Point(154, 271);
            this.btnVAxis_VCopy_Y.Size = new System.Drawing.Size(40, 23);
            this.btnVAxis_VCopy_Y.Text = "Y";
            this.btnVAxis_VCopy_Y.Name = "btnVAxis_VCopy_Y";
            // 
            // btnVAxis_VCopy_Z
            // 
            this.btnVAxis_VCopy_Z.Location = new System.Drawing.Point(198, 271);
            this.btnVAxis_VCopy_Z.Size = new System.Drawing.Size(40, 23);
            this.btnVAxis_VCopy_Z.Text = "Z";
            this.btnVAxis_VCopy_Z.Name = "btnVAxis_VCopy_Z";
            // 
            // btnVAxis_VCopy_Near
            // 
            this.btnVAxis_VCopy_Near.Location = new System.Drawing.Point(242, 271);
            this.btnVAxis_VCopy_Near.Size = new System.Drawing.Size(40, 23);
            this.btnVAxis_VCopy_Near.Text = "近";
            this.btnVAxis_VCopy_Near.Name = "btnVAxis_VCopy_Near";
            // 
            // tabPage6
            // 
            this.tabPage6.Controls.Add(this.label3);
            this.tabPage6.Controls.Add(this.txtMemoryDataName);
            this.tabPage6.Controls.Add(this.btnStore);
            this.tabPage6.Controls.Add(this.lstMemory);
            this.tabPage6.Controls.Add(this.btnRestore);
            this.tabPage6.Controls.Add(this.chkMemorySelected);
            this.tabPage6.Controls.Add(this.cmbMemory_Jump);
            this.tabPage6.Controls.Add(this.btnMemory_CheckClear);
            this.tabPage6.Controls.Add(this.gridMemoryKind);
            this.tabPage6.Location = new System.Drawing.Point(4, 22);
            this.tabPage6.Size = new System.Drawing.Size(292, 344);
            this.tabPage6.Text = "ｽﾅｯﾌﾟｼｮｯﾄ";
            this.tabPage6.Name = "tabPage6";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 10);
            this.label3.Size = new System.Drawing.Size(29, 12);
            this.label3.Text = "名前";
            this.label3.Name = "label3";
            // 
            // txtMemoryDataName
            // 
            this.txtMemoryDataName.Location = new System.Drawing.Point(40, 7);
            this.txtMemoryDataName.Size = new System.Drawing.Size(160, 19);
            this.txtMemoryDataName.Name = "txtMemoryDataName";
            this.txtMemoryDataName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtMemoryDataName_KeyDown);
            // 
            // btnStore
            // 
            this.btnStore.Location = new System.Drawing.Point(206, 5);
            this.btnStore.Size = new System.Drawing.Size(80, 23);
            this.btnStore.Text = "記憶";
            this.btnStore.Name = "btnStore";
            this.btnStore.Click += new System.EventHandler(this.btnStore_Click);
            // 
            // lstMemory
            // 
            this.lstMemory.ContextMenuStrip = this.cmenuMemory;
            this.lstMemory.ItemHeight = 12;
            this.lstMemory.Location = new System.Drawing.Point(6, 34);
            this.lstMemory.Size = new System.Drawing.Size(280, 88);
            this.lstMemory.Name = "lstMemory";
            this.lstMemory.SelectedIndexChanged += new System.EventHandler(this.lstMemory_SelectedIndexChanged);
            // 
            // btnRestore
            // 
            this.btnRestore.Location = new System.Drawing.Point(206, 128);
            this.btnRestore.Size = new System.Drawing.Size(80, 23);
            this.btnRestore.Text = "復元";
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
            // 
            // chkMemorySelected
            // 
            this.chkMemorySelected.AutoSize = true;
            this.chkMemorySelected.Location = new System.Drawing.Point(8, 132);
            this.chkMemorySelected.Size = new System.Drawing.Size(96, 16);
            this.chkMemorySelected.Text = "選択対象のみ";
            this.chkMemorySelected.Name = "chkMemorySelected";
            // 
            // cmbMemory_Jump
            // 
            this.cmbMemory_Jump.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMemory_Jump.Location = new System.Drawing.Point(6, 158);
            this.cmbMemory_Jump.Size = new System.Drawing.Size(140, 20);
            this.cmbMemory_Jump.Name = "cmbMemory_Jump";
            // 
            // btnMemory_CheckClear
            // 
            this.btnMemory_CheckClear.Location = new System.Drawing.Point(206, 156);
            this.btnMemory_CheckClear.Size = new System.Drawing.Size(80, 23);
            this.btnMemory_CheckClear.Text = "ﾁｪｯｸ解除";
            this.btnMemory_CheckClear.Name = "btnMemory_CheckClear";
            this.btnMemory_CheckClear.Click += new System.EventHandler(this.btnMemory_CheckClear_Click);
            // 
            // gridMemoryKind
            // 
            this.gridMemoryKind.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2});
            this.gridMemoryKind.AllowUserToAddRows = false;
            this.gridMemoryKind.AllowUserToDeleteRows = false;
            this.gridMemoryKind.AllowUserToResizeRows = false;
            this.gridMemoryKind.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridMemoryKind.ColumnHeadersVisible = false;
            this.gridMemoryKind.Location = new System.Drawing.Point(6, 184);
            this.gridMemoryKind.RowHeadersVisible = false;
            this.gridMemoryKind.Size = new System.Drawing.Size(280, 154);
            this.gridMemoryKind.Name = "gridMemoryKind";
            // 
            // Column1
            // 
            this.Column1.HeaderText = "";
            this.Column1.Name = "Column1";
            this.Column1.Width = 24;
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column2.HeaderText = "";
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            // 
            // cmenuMemory
            // 
            this.cmenuMemory.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMenuItem_MemoryRemove,
            this.toolStripMenuItem5,
            this.CMenuItem_MemoryRemoveAll});
            this.cmenuMemory.Name = "cmenuMemory";
            // 
            // CMenuItem_MemoryRemove
            // 
            this.CMenuItem_MemoryRemove.Text = "削除(&D)";
            this.CMenuItem_MemoryRemove.Name = "CMenuItem_MemoryRemove";
            this.CMenuItem_MemoryRemove.Click += new System.EventHandler(this.CMenuItem_MemoryRemove_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            // 
            // CMenuItem_MemoryRemoveAll
            // 
            this.CMenuItem_MemoryRemoveAll.Text = "すべて削除(&A)";
            this.CMenuItem_MemoryRemoveAll.Name = "CMenuItem_MemoryRemoveAll";
            this.CMenuItem_MemoryRemoveAll.Click += new System.EventHandler(this.CMenuItem_MemoryRemoveAll_Click);
            // 
            // PmxViewEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(300, 420);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(316, 300);
            this.ShowInTaskbar = false;
            this.Text = "オブジェクト操作";
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.chkMirrorEdit);
            this.Controls.Add(this.chkMirrorFix);
            this.Controls.Add(this.tabCtrl);
            this.Name = "PmxViewEdit";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.tabCtrl.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.tabPage5.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.tabPage7.ResumeLayout(false);
            this.tabPage7.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.pnlVAxis.ResumeLayout(false);
            this.pnlVAxis.PerformLayout();
            this.tabPage6.ResumeLayout(false);
            this.tabPage6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridMemoryKind)).EndInit();
            this.cmenuMemory.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
