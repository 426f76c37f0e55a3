namespace PESystemPlugin.CSScript 
{
    partial class CSScriptForm
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// Windows フォーム デザイナで生成されたコード
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.MenuItem_File = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_New = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_New_CPlugin = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_New_Checker = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Open = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_GeneratePlugin = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Edit = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_EditHeader = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_EditFooter = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_EditHeader_CPlugin = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_EditFooter_CPlugin = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_FeedbackCode = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_TabRight = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_TabLeft = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_TextComplete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_EditUsing = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Build = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Run = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_BuildTest = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_AddHeader = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_AddFooter = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_HFAsComment = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_CPluginMode = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_AddAssembly = new System.Windows.Forms.ToolStripMenuItem();
            this.表示VToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_PluginHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SampleCode = new System.Windows.Forms.ToolStripMenuItem();
            this.txtOutMessage = new System.Windows.Forms.TextBox();
            this.btnExec = new System.Windows.Forms.Button();
            this.txtFullCode = new System.Windows.Forms.TextBox();
            this.txtCode = new System.Windows.Forms.TextBox();
            this.tabCodes = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lblRowColumn = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStrip1.SuspendLayout();
            this.tabCodes.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_File,
            this.MenuItem_Edit,
            this.MenuItem_Build,
            this.表示VToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(774, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // MenuItem_File
            // 
            this.MenuItem_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_New,
            this.MenuItem_New_CPlugin,
            this.toolStripMenuItem12,
            this.MenuItem_New_Checker,
            this.toolStripMenuItem13,
            this.MenuItem_Open,
            this.toolStripMenuItem4,
            this.MenuItem_SaveAs,
            this.MenuItem_Save,
            this.toolStripMenuItem3,
            this.MenuItem_GeneratePlugin});
            this.MenuItem_File.Name = "MenuItem_File";
            this.MenuItem_File.Size = new System.Drawing.Size(66, 20);
            this.MenuItem_File.Text = "ファイル(&F)";
            // 
            // MenuItem_New
            // 
            this.MenuItem_New.Name = "MenuItem_New";
            this.MenuItem_New.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.MenuItem_New.Size = new System.Drawing.Size(239, 22);
            this.MenuItem_New.Text = "新規作成(&P)";
            this.MenuItem_New.Click += new System.EventHandler(this.MenuItem_New_Click);
            // 
            // MenuItem_New_CPlugin
            // 
            this.MenuItem_New_CPlugin.Name = "MenuItem_New_CPlugin";
            this.MenuItem_New_CPlugin.Size = new System.Drawing.Size(239, 22);
            this.MenuItem_New_CPlugin.Text = "新規作成 - Cプラグイン記述(&C)";
            this.MenuItem_New_CPlugin.Click += new System.EventHandler(this.MenuItem_New_CPlugin_Click);
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.toolStripMenuItem12.Size = new System.Drawing.Size(236, 6);
            // 
            // MenuItem_New_Checker
            // 
            this.MenuItem_New_Checker.Name = "MenuItem_New_Checker";
            this.MenuItem_New_Checker.Size = new System.Drawing.Size(239, 22);
            this.MenuItem_New_Checker.Text = "新規作成 - 状態検証(&K)";
            this.MenuItem_New_Checker.Click += new System.EventHandler(this.MenuItem_New_Checker_Click);
            // 
            // toolStripMenuItem13
            // 
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            this.toolStripMenuItem13.Size = new System.Drawing.Size(236, 6);
            // 
            // MenuItem_Open
            // 
            this.MenuItem_Open.Name = "MenuItem_Open";
            this.MenuItem_Open.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.MenuItem_Open.Size = new System.Drawing.Size(239, 22);
            this.MenuItem_Open.Text = "スクリプト読み込み(&O)";
            this.MenuItem_Open.Click += new System.EventHandler(this.MenuItem_Open_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(236, 6);
            // 
            // MenuItem_SaveAs
            // 
            this.MenuItem_SaveAs.Name = "MenuItem_SaveAs";
            this.MenuItem_SaveAs.Size = new System.Drawing.Size(239, 22);
            this.MenuItem_SaveAs.Text = "スクリプト保存(&S)";
            this.MenuItem_SaveAs.Click += new System.EventHandler(this.MenuItem_SaveAs_Click);
            // 
            // MenuItem_Save
            // 
            this.MenuItem_Save.Name = "MenuItem_Save";
            this.MenuItem_Save.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.MenuItem_Save.Size = new System.Drawing.Size(239, 22);
            this.MenuItem_Save.Text = "スクリプトの上書き保存(&U)";
            this.MenuItem_Save.Click += new System.EventHandler(this.MenuItem_Save_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(236, 6);
            // 
            // MenuItem_GeneratePlugin
            // 
            this.MenuItem_GeneratePlugin.Name = "MenuItem_GeneratePlugin";
            this.MenuItem_GeneratePlugin.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.G)));
            this.MenuItem_GeneratePlugin.Size = new System.Drawing.Size(239, 22);
            this.MenuItem_GeneratePlugin.Text = "プラグインDLL生成(&G)";
            this.MenuItem_GeneratePlugin.Click += new System.EventHandler(this.MenuItem_GeneratePlugin_Click);
            // 
            // MenuItem_Edit
            // 
            this.MenuItem_Edit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_EditHeader,
            this.MenuItem_EditFooter,
            this.toolStripMenuItem2,
            this.MenuItem_EditHeader_CPlugin,
            this.MenuItem_EditFooter_CPlugin,
            this.toolStripMenuItem5,
            this.MenuItem_FeedbackCode,
            this.toolStripMenuItem8,
            this.MenuItem_TabRight,
            this.MenuItem_TabLeft,
            this.toolStripMenuItem9,
            this.MenuItem_TextComplete,
            this.toolStripMenuItem11,
            this.MenuItem_EditUsing});
            this.MenuItem_Edit.Name = "MenuItem_Edit";
            this.MenuItem_Edit.Size = new System.Drawing.Size(57, 20);
            this.MenuItem_Edit.Text = "編集(&E)";
            // 
            // MenuItem_EditHeader
            // 
            this.MenuItem_EditHeader.Name = "MenuItem_EditHeader";
            this.MenuItem_EditHeader.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.H)));
            this.MenuItem_EditHeader.Size = new System.Drawing.Size(259, 22);
            this.MenuItem_EditHeader.Text = "ヘッダコード編集(&H)";
            this.MenuItem_EditHeader.Click += new System.EventHandler(this.MenuItem_EditHeader_Click);
            // 
            // MenuItem_EditFooter
            // 
            this.MenuItem_EditFooter.Name = "MenuItem_EditFooter";
            this.MenuItem_EditFooter.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.T)));
            this.MenuItem_EditFooter.Size = new System.Drawing.Size(259, 22);
            this.MenuItem_EditFooter.Text = "フッタコード編集(&T)";
            this.MenuItem_EditFooter.Click += new System.EventHandler(this.MenuItem_EditFooter_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(256, 6);
            // 
            // MenuItem_EditHeader_CPlugin
            // 
            this.MenuItem_EditHeader_CPlugin.Name = "MenuItem_EditHeader_CPlugin";
            this.MenuItem_EditHeader_CPlugin.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.I)));
            this.MenuItem_EditHeader_CPlugin.Size = new System.Drawing.Size(259, 22);
            this.MenuItem_EditHeader_CPlugin.Text = "ヘッダコード編集 - Cプラグイン(&I)";
            this.MenuItem_EditHeader_CPlugin.Click += new System.EventHandler(this.MenuItem_EditHeader_CPlugin_Click);
            // 
            // MenuItem_EditFooter_CPlugin
            // 
            this.MenuItem_EditFooter_CPlugin.Name = "MenuItem_EditFooter_CPlugin";
            this.MenuItem_EditFooter_CPlugin.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.J)));
            this.MenuItem_EditFooter_CPlugin.Size = new System.Drawing.Size(259, 22);
            this.MenuItem_EditFooter_CPlugin.Text = "フッタコード編集 - Cプラグイン(&J)";
            this.MenuItem_EditFooter_CPlugin.Click += new System.EventHandler(this.MenuItem_EditFooter_CPlugin_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(256, 6);
            // 
            // MenuItem_FeedbackCode
            // 
            this.MenuItem_FeedbackCode.Name = "MenuItem_FeedbackCode";
            this.MenuItem_FeedbackCode.Size = new System.Drawing.Size(259, 22);
            this.MenuItem_FeedbackCode.Text = "簡易形式を一般形式へ変換(&B)";
            this.MenuItem_FeedbackCode.Click += new System.EventHandler(this.MenuItem_FeedbackCode_Click);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(256, 6);
            // 
            // MenuItem_TabRight
            // 
            this.MenuItem_TabRight.Name = "MenuItem_TabRight";
            this.MenuItem_TabRight.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Right)));
            this.MenuItem_TabRight.Size = new System.Drawing.Size(259, 22);
            this.MenuItem_TabRight.Text = "選択行を右へタブ移動(R)";
            this.MenuItem_TabRight.Click += new System.EventHandler(this.MenuItem_TabRight_Click);
            // 
            // MenuItem_TabLeft
            // 
            this.MenuItem_TabLeft.Name = "MenuItem_TabLeft";
            this.MenuItem_TabLeft.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Left)));
            this.MenuItem_TabLeft.Size = new System.Drawing.Size(259, 22);
            this.MenuItem_TabLeft.Text = "選択行を左へタブ詰め(L)";
            this.MenuItem_TabLeft.Click += new System.EventHandler(this.MenuItem_TabLeft_Click);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(256, 6);
            // 
            // MenuItem_TextComplete
            // 
            this.MenuItem_TextComplete.Name = "MenuItem_TextComplete";
            this.MenuItem_TextComplete.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Space)));
            this.MenuItem_TextComplete.Size = new System.Drawing.Size(259, 22);
            this.MenuItem_TextComplete.Text = "登録名で入力補完(&P)";
            this.MenuItem_TextComplete.Click += new System.EventHandler(this.MenuItem_TextComplete_Click);
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem11.Size = new System.Drawing.Size(256, 6);
            // 
            // MenuItem_EditUsing
            // 
            this.MenuItem_EditUsing.Name = "MenuItem_EditUsing";
            this.MenuItem_EditUsing.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.U)));
            this.MenuItem_EditUsing.Size = new System.Drawing.Size(259, 22);
            this.MenuItem_EditUsing.Text = "using項目編集(&U)";
            this.MenuItem_EditUsing.Click += new System.EventHandler(this.MenuItem_EditUsing_Click);
            // 
            // MenuItem_Build
            // 
            this.MenuItem_Build.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Run,
            this.MenuItem_BuildTest,
            this.toolStripMenuItem6,
            this.MenuItem_AddHeader,
            this.MenuItem_AddFooter,
            this.MenuItem_HFAsComment,
            this.toolStripMenuItem7,
            this.MenuItem_CPluginMode,
            this.toolStripMenuItem1,
            this.MenuItem_AddAssembly});
            this.MenuItem_Build.Name = "MenuItem_Build";
            this.MenuItem_Build.Size = new System.Drawing.Size(59, 20);
            this.MenuItem_Build.Text = "ビルド(&B)";
            // 
            // MenuItem_Run
            // 
            this.MenuItem_Run.Name = "MenuItem_Run";
            this.MenuItem_Run.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.MenuItem_Run.Size = new System.Drawing.Size(254, 22);
            this.MenuItem_Run.Text = "実行(&R)";
            this.MenuItem_Run.Click += new System.EventHandler(this.MenuItem_Run_Click);
            // 
            // MenuItem_BuildTest
            // 
            this.MenuItem_BuildTest.Name = "MenuItem_BuildTest";
            this.MenuItem_BuildTest.ShortcutKeys = System.Windows.Forms.Keys.F6;
            this.MenuItem_BuildTest.Size = new System.Drawing.Size(254, 22);
            this.MenuItem_BuildTest.Text = "ビルド確認(&T)";
            this.MenuItem_BuildTest.Click += new System.EventHandler(this.MenuItem_BuildTest_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(251, 6);
            // 
            // MenuItem_AddHeader
            // 
            this.MenuItem_AddHeader.Checked = true;
            this.MenuItem_AddHeader.CheckOnClick = true;
            this.MenuItem_AddHeader.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_AddHeader.Name = "MenuItem_AddHeader";
            this.MenuItem_AddHeader.Size = new System.Drawing.Size(254, 22);
            this.MenuItem_AddHeader.Text = "簡易形式：ヘッダコード追加(&H)";
            // 
            // MenuItem_AddFooter
            // 
            this.MenuItem_AddFooter.CheckOnClick = true;
            this.MenuItem_AddFooter.Name = "MenuItem_AddFooter";
            this.MenuItem_AddFooter.Size = new System.Drawing.Size(254, 22);
            this.MenuItem_AddFooter.Text = "簡易形式：フッタコード追加(&F)";
            // 
            // MenuItem_HFAsComment
            // 
            this.MenuItem_HFAsComment.CheckOnClick = true;
            this.MenuItem_HFAsComment.Checked = true;
            this.MenuItem_HFAsComment.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_HFAsComment.Name = "MenuItem_HFAsComment";
            this.MenuItem_HFAsComment.Size = new System.Drawing.Size(254, 22);
            this.MenuItem_HFAsComment.Text = "コメント記述によるヘッダ／フッタ追加(&)";
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(251, 6);
            // 
            // MenuItem_CPluginMode
            // 
            this.MenuItem_CPluginMode.CheckOnClick = true;
            this.MenuItem_CPluginMode.Name = "MenuItem_CPluginMode";
            this.MenuItem_CPluginMode.Size = new System.Drawing.Size(254, 22);
            this.MenuItem_CPluginMode.Text = "簡易形式：Cプラグインモード(&X)";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(251, 6);
            // 
            // MenuItem_AddAssembly
            // 
            this.MenuItem_AddAssembly.Name = "MenuItem_AddAssembly";
            this.MenuItem_AddAssembly.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R)));
            this.MenuItem_AddAssembly.Size = new System.Drawing.Size(254, 22);
            this.MenuItem_AddAssembly.Text = "アセンブリ参照追加(&A)";
            this.MenuItem_AddAssembly.Click += new System.EventHandler(this.MenuItem_AddAssembly_Click);
            // 
            // 表示VToolStripMenuItem
            // 
            this.表示VToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_PluginHelp,
            this.toolStripMenuItem10,
            this.MenuItem_SampleCode});
            this.表示VToolStripMenuItem.Name = "表示VToolStripMenuItem";
            this.表示VToolStripMenuItem.Size = new System.Drawing.Size(58, 20);
            this.表示VToolStripMenuItem.Text = "表示(&V)";
            // 
            // MenuItem_PluginHelp
            // 
            this.MenuItem_PluginHelp.Name = "MenuItem_PluginHelp";
            this.MenuItem_PluginHelp.ShortcutKeys = System.Windows.Forms.Keys.F2;
            this.MenuItem_PluginHelp.Size = new System.Drawing.Size(203, 22);
            this.MenuItem_PluginHelp.Text = "プラグインデータ一覧(&H)";
            this.MenuItem_PluginHelp.Click += new System.EventHandler(this.MenuItem_PluginHelp_Click);
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(200, 6);
            // 
            // MenuItem_SampleCode
            // 
            this.MenuItem_SampleCode.Name = "MenuItem_SampleCode";
            this.MenuItem_SampleCode.ShortcutKeys = System.Windows.Forms.Keys.F1;
            this.MenuItem_SampleCode.Size = new System.Drawing.Size(203, 22);
            this.MenuItem_SampleCode.Text = "サンプルスクリプト(&S)";
            this.MenuItem_SampleCode.Click += new System.EventHandler(this.MenuItem_SampleCode_Click);
            // 
            // txtOutMessage
            // 
            this.txtOutMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOutMessage.Location = new System.Drawing.Point(0, 461);
            this.txtOutMessage.Multiline = true;
            this.txtOutMessage.Name = "txtOutMessage";
            this.txtOutMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtOutMessage.Size = new System.Drawing.Size(627, 81);
            this.txtOutMessage.TabIndex = 5;
            // 
            // btnExec
            // 
            this.btnExec.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExec.Location = new System.Drawing.Point(676, 461);
            this.btnExec.Name = "btnExec";
            this.btnExec.Size = new System.Drawing.Size(86, 30);
            this.btnExec.TabIndex = 4;
            this.btnExec.Text = "実行";
            this.btnExec.UseVisualStyleBackColor = true;
            this.btnExec.Click += new System.EventHandler(this.btnExec_Click);
            // 
            // txtFullCode
            // 
            this.txtFullCode.AcceptsReturn = true;
            this.txtFullCode.AcceptsTab = true;
            this.txtFullCode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtFullCode.Font = new System.Drawing.Font("ＭＳ ゴシック", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txtFullCode.Location = new System.Drawing.Point(0, 0);
            this.txtFullCode.MaxLength = 0;
            this.txtFullCode.Multiline = true;
            this.txtFullCode.Name = "txtFullCode";
            this.txtFullCode.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtFullCode.Size = new System.Drawing.Size(766, 400);
            this.txtFullCode.TabIndex = 3;
            this.txtFullCode.WordWrap = false;
            this.txtFullCode.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtFullCode_KeyUp);
            this.txtFullCode.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtFullCode_MouseUp);
            // 
            // txtCode
            // 
            this.txtCode.AcceptsReturn = true;
            this.txtCode.AcceptsTab = true;
            this.txtCode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtCode.Font = new System.Drawing.Font("ＭＳ ゴシック", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txtCode.Location = new System.Drawing.Point(0, 0);
            this.txtCode.MaxLength = 0;
            this.txtCode.Multiline = true;
            this.txtCode.Name = "txtCode";
            this.txtCode.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtCode.Size = new System.Drawing.Size(766, 400);
            this.txtCode.TabIndex = 3;
            this.txtCode.WordWrap = false;
            this.txtCode.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtCode_KeyUp);
            this.txtCode.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtCode_MouseUp);
            // 
            // tabCodes
            // 
            this.tabCodes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabCodes.Controls.Add(this.tabPage1);
            this.tabCodes.Controls.Add(this.tabPage2);
            this.tabCodes.Location = new System.Drawing.Point(0, 29);
            this.tabCodes.Multiline = true;
            this.tabCodes.Name = "tabCodes";
            this.tabCodes.SelectedIndex = 0;
            this.tabCodes.Size = new System.Drawing.Size(774, 426);
            this.tabCodes.TabIndex = 6;
            this.tabCodes.SelectedIndexChanged += new System.EventHandler(this.tabCodes_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.txtFullCode);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(766, 400);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "一般形式";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.txtCode);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(766, 400);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "簡易形式";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Location = new System.Drawing.Point(0, 546);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(774, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 8;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // lblRowColumn
            // 
            this.lblRowColumn.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblRowColumn.Name = "lblRowColumn";
            this.lblRowColumn.Size = new System.Drawing.Size(29, 17);
            this.lblRowColumn.Text = "- / -";
            // 
            // CSScriptForm
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(774, 568);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.tabCodes);
            this.Controls.Add(this.txtOutMessage);
            this.Controls.Add(this.btnExec);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "CSScriptForm";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "CSScript";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Event_FormClosing);
            this.VisibleChanged += new System.EventHandler(this.CSScriptForm_VisibleChanged);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.Event_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.Event_DragEnter);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.tabCodes.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_File;
        private System.Windows.Forms.TextBox txtOutMessage;
        private System.Windows.Forms.Button btnExec;
        private System.Windows.Forms.TextBox txtFullCode;
        private System.Windows.Forms.ToolStripMenuItem 表示VToolStripMenuItem;
        private System.Windows.Forms.TextBox txtCode;
        private System.Windows.Forms.TabControl tabCodes;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_New;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Open;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SaveAs;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_GeneratePlugin;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Save;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Build;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Run;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_BuildTest;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_AddAssembly;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_AddHeader;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_AddFooter;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Edit;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_EditHeader;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_EditFooter;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_EditUsing;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_FeedbackCode;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem9;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_TabRight;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel lblRowColumn;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_TabLeft;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_PluginHelp;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SampleCode;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem10;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_TextComplete;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem11;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_HFAsComment;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_New_CPlugin;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem13;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CPluginMode;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_EditHeader_CPlugin;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_EditFooter_CPlugin;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem12;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_New_Checker;
    }
}
