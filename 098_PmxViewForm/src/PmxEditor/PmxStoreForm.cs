/*
 * Shows a list of stored PMX models, previews the selected one, and lets the user reorder, delete,
 * clear, drop in .pmx files, or pick a model to join. Each PMXStoreInfo entry holds either a live
 * PmxS or a GZip-compressed copy of its serialized bytes. Selecting a row calls GetPmx, which
 * decompresses that entry, and the model is drawn through PMXDraw into pict1. Adding an entry or
 * handing one to CopyMemoryHandler recompresses the whole list on a background task, and Dispose
 * does the same for the static PmxArchives. The outcome is read from DialogResult, JoinPmx and
 * SelectedPmx.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// アーカイブフォーム
    /// </summary>
    internal class PmxStoreForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private SDXLib.SingleBufferedPictureBox pict1;
        private System.Windows.Forms.ExtMenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Edit;
        private System.Windows.Forms.ListBox lstPmx;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_InitList;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Join;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Up;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Down;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem13;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Remove;
        private PmxViewForm.CameraCtrl cmCtrl;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CopyMemory;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;

        /// <summary>
        /// 共通リスト
        /// </summary>
        public static List<PMXStoreInfo> PmxArchives { get; set; }

        /// <summary>
        /// アーカイブリストを圧縮.
        /// 編集終了等のタイミングで使用する.
        /// </summary>
        public static void CompressArchives()
        {
            //全ての要素データにアクセスすると、圧縮されていないデータを保持
            //してしまうため、リスト保持されているデータをすべて圧縮しておく
            PmxStoreForm.PMXStoreInfo.CompressStoreList(PmxArchives);
        }

        /// <summary>
        /// 共通モデル
        /// </summary>
        public PmxViewForm.PMXDraw PmxDraw { get; private set; }

        /// <summary>
        /// 設定ビュー
        /// </summary>
        public PmxViewForm.PmxViewSetting SettingView { get; private set; }

        /// <summary>
        /// ストアリスト
        /// </summary>
        public List<PMXStoreInfo> PmxList { get; private set; }

        /// <summary>
        /// 現在選択されている行.なければ-1.
        /// </summary>
        public int SelectedPmx
        {
            // With MultiExtended selection this returns the first selected row when several are
            // selected, and -1 when none are.
            get { return this.lstPmx.SelectedIndex; }
        }

        /// <summary>
        /// 合成が選択された
        /// </summary>
        public bool JoinPmx { get; private set; }

        /// <summary>
        /// [合成] 機能の有効/無効を設定.外部から制御したいとき用
        /// </summary>
        public bool EnableJoin
        {
            // Passes straight through to the menu item, so disabling it also makes
            // MenuItem_Join_Click unreachable from the menu.
            get { return this.MenuItem_Join.Enabled; }
            set { this.MenuItem_Join.Enabled = value; }
        }

        /// <summary>
        /// 個別記憶登録して欲しいときイベント
        /// </summary>
        public event EventHandler<CopyMemoryEventArgs> CopyMemoryHandler;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="pmxList">ストアリスト</param>
        /// <param name="manager">共通D3Dデバイス</param>
        public PmxStoreForm(List<PMXStoreInfo> pmxList, SDXLib.D3DManager manager)
        {
            // Must run first: every following line uses controls it creates (pict1, lstPmx,
            // cmCtrl).
            InitializeComponent();

            this.pict1.MouseDoubleClick += Event_MouseDoubleClick;
            // Wheel turns over the list are forwarded to the form's own wheel handling, so the
            // preview camera can react while the list has focus.
            this.lstPmx.MouseWheel += (sender, e)=>this.OnMouseWheel(e);//マウスホイール操作
            this.JoinPmx = false;

            this.DragEnter += this.Event_DragEnter;
            this.DragDrop += this.Event_DragDrop;
            // DragEnter and DragDrop fire only when AllowDrop is true.
            this.AllowDrop = true;

            //モデル生成
            this.PmxDraw = new PmxViewForm.PMXDraw(this, this.pict1, manager);

            //フォーム生成
            this.SettingView = new PmxViewForm.PmxViewSetting();
            this.SettingView.Owner = this;
            this.SettingView.ViewSetting_DefaultFileName = "_PMXStoreForm.vdt";
            this.SettingView.Initialize(this.PmxDraw);

            //表示関係内容を設定
            this.PmxDraw.InitializeDevice();
            this.PmxDraw.CC.WheelAreaFlag = false;//ホイールは満遍なく使用させる
            // Bone, vertex and selected-face overlays are turned off, so the preview shows only
            // the model.
            this.PmxDraw.Option_Bone.Enable = false;
            this.PmxDraw.Option_VertexEf.EnableVertex = false;
            this.PmxDraw.Option_VertexEf.EnableVertexIndex = false;
            this.PmxDraw.Option_VertexEf.EnableSelectedVertex = false;
            this.PmxDraw.Option_SelectedFace.Enable = false;

            // Runs after the options above have been set.
            this.SettingView.InitializeView();
            // The camera control drives the same PMXDraw that renders the preview.
            this.cmCtrl.SetPmxDraw(this.PmxDraw);

            //リストを選択
            this.PmxList = pmxList;
            // Rows come from PmxList, which is the caller's own list object, so every insert,
            // remove or clear here changes that list too.
            this.InitializePmxList();
            if (this.PmxList.Count > 0)
            {
                // Setting SelectedIndex raises SelectedIndexChanged, which loads and draws that
                // entry; with 3 entries, row 2 is selected and shown.
                this.lstPmx.SelectedIndex = this.lstPmx.Items.Count - 1;
            }

        }
        /// <summary>
        /// Rebuilds every row from PmxList so that row i always matches PmxList[i]; each method
        /// that changes the list calls this afterwards. Clearing the items also clears the
        /// selection, so callers set SelectedIndex again.
        /// </summary>
        private void InitializePmxList()
        {
            this.lstPmx.Items.Clear();

            this.lstPmx.BeginUpdate();
            for (int i = 0; i < this.PmxList.Count; i++)
            {
                PMXStoreInfo store = this.PmxList[i];
                // A 24-hour time followed by the model name, for example "14:03:27 | name".
                string line = store.Time.ToString("HH:mm:ss") + " | " + store.ModelName;
                this.lstPmx.Items.Add(line);
            }
            this.lstPmx.EndUpdate();
        }

        //▼操作系
        //========================================
        /// <summary>
        /// ダブルクリックで設定フォームを操作
        /// </summary>
        private void Event_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                // Only a left double-click toggles the settings window; exceptions are swallowed,
                // as in the other handlers.
                if (e.Button == System.Windows.Forms.MouseButtons.Left && this.SettingView != null)
                {
                    this.SettingView.Visible = !this.SettingView.Visible;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// リスト行を変更
        /// </summary>
        private void lstPmx_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                int index = this.lstPmx.SelectedIndex;
                // -1 occurs whenever the selection is cleared, including during InitializePmxList.
                if (index < 0) return;

                // Decompresses the entry if needed, and it stays decompressed until the next
                // CompressStoreList.
                PmxS pmx = this.PmxList[index].GetPmx();
                if (pmx != null)
                {
                    this.PmxDraw.SetPMX(pmx);
                    this.PmxDraw.UpdateDraw();
                }
            }
            catch (Exception) { }
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            try
            {
                int index = this.lstPmx.SelectedIndex;
                // With no row selected, the move items keep whatever enabled state they had
                // before.
                if (index < 0) return;

                this.MenuItem_Down.Enabled = true;
                this.MenuItem_Up.Enabled = true;
                if (this.lstPmx.SelectedIndices.Count > 1)//複数選択したときは移動機能無効
                {
                    this.MenuItem_Down.Enabled = false;
                    this.MenuItem_Up.Enabled = false;
                }
                else
                {
                    // The first row cannot move up and the last cannot move down; both checks can
                    // apply when only one row exists.
                    if (index == 0) this.MenuItem_Up.Enabled = false;
                    if (index == (this.lstPmx.Items.Count - 1)) this.MenuItem_Down.Enabled = false;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 前へ(上に移動)
        /// </summary>
        private void MenuItem_Up_Click(object sender, EventArgs e)
        {
            try
            {
                int index = this.lstPmx.SelectedIndex;
                // Row 0 or no selection: nothing to move up.
                if (index <= 0) return;

                // The copy is inserted above, which pushes the original down to index+1, where it
                // is then removed. Example: moving from 3 inserts at 2, the original shifts to 4,
                // and 4 is removed, so the item ends at 2.
                this.PmxList.Insert(index - 1, this.PmxList[index]);
                this.PmxList.RemoveAt(index + 1);
                this.InitializePmxList();
                // Restores the selection that the rebuild cleared, which also redraws the moved
                // model.
                this.lstPmx.SelectedIndex = index - 1;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 次へ(下へ移動)
        /// </summary>
        private void MenuItem_Down_Click(object sender, EventArgs e)
        {
            try
            {
                int index = this.lstPmx.SelectedIndex;
                if (index < 0) return;
                // Already on the last row.
                if (index >= (this.lstPmx.Items.Count - 1)) return;

                // The copy goes in after the item at index+1, and removing the original at index
                // shifts it into index+1. Example: moving from 2 inserts at 4, removes 2, and the
                // item ends at 3.
                this.PmxList.Insert(index + 2, this.PmxList[index]);
                this.PmxList.RemoveAt(index);
                this.InitializePmxList();
                // Reselects the moved row; the rebuild had cleared the selection.
                this.lstPmx.SelectedIndex = index + 1;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 削除
        /// </summary>
        private void MenuItem_Remove_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing selected: nothing to delete, and no prompt is shown.
                if(this.lstPmx.SelectedIndex < 0) return;
                if (System.Windows.Forms.MessageBox.Show("削除してもよろしいですか？", "確認", 
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes) return;

                // The indices are copied before any removal, because changing PmxList and
                // rebuilding the rows would change SelectedIndices.
                int[] indecies = new int[this.lstPmx.SelectedIndices.Count];
                this.lstPmx.SelectedIndices.CopyTo(indecies, 0);
                // Walks from the end so each removal leaves lower indices unchanged; with rows 1
                // and 3 selected, row 3 is removed first and row 1 still points at the right
                // entry.
                for (int i = indecies.Length - 1; i >= 0; i--)
                {
                    this.PmxList.RemoveAt(indecies[i]);
                }
                this.InitializePmxList();

                //選択情報を更新
                if (this.PmxList.Count > 0)
                {
                    // After deletion the last row is selected, not a neighbour of the deleted
                    // rows.
                    this.lstPmx.SelectedIndex = this.lstPmx.Items.Count - 1;
                }
                else
                {
                    //要素が空になったときはモデルを初期化して表示を更新
                    this.PmxDraw.SetPMX(new PmxS());
                    this.PmxDraw.UpdateDraw();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// リスト初期化
        /// </summary>
        private void MenuItem_InitList_Click(object sender, EventArgs e)
        {
            try
            {
                if (System.Windows.Forms.MessageBox.Show("リストを初期化しますか？", "確認",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes) return;

                // Clears the caller's list object itself, not a copy.
                this.PmxList.Clear();
                this.InitializePmxList();
                // An empty PmxS replaces the preview so no removed model stays on screen.
                this.PmxDraw.SetPMX(new PmxS());
                this.PmxDraw.UpdateDraw();

            }
            catch (Exception) { }
        }

        /// <summary>
        /// 合成を選択
        /// </summary>
        private void MenuItem_Join_Click(object sender, EventArgs e)
        {
            try
            {
                if (System.Windows.Forms.MessageBox.Show("選択対象を追加合成しますか？", "確認",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes) return;
                // JoinPmx is what distinguishes this close from the OK button, since both end with
                // DialogResult.OK.
                this.JoinPmx = true;
                // Setting DialogResult on a form shown modally closes it.
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// アーカイブに追加
        /// </summary>
        public void AddPmx(string path)
        {
            // Loads the model from the file at path before storing it.
            this.AddPmx(new PmxS(path), path);
        }
        /// <summary>
        /// アーカイブに追加.
        /// 既に作られたPMXを使いたい場合使用.
        /// </summary>
        public void AddPmx(PmxS pmx, string path)
        {
            // A new entry starts uncompressed and is stamped with the current time.
            this.PmxList.Add(new PMXStoreInfo(pmx, path));
            this.InitializePmxList();

            //選択情報を更新
            if (this.PmxList.Count > 0)
            {
                // Count is always at least 1 after Add, so the new row is always selected and
                // drawn before compression starts on a background task.
                this.lstPmx.SelectedIndex = this.lstPmx.Items.Count - 1;
                PmxStoreForm.PMXStoreInfo.CompressStoreList(this.PmxList);
            }
        }

        /// <summary>
        /// 個別記憶へ登録
        /// </summary>
        private void MenuItem_CopyMemory_Click(object sender, EventArgs e)
        {
            try
            {
                // Does nothing when no handler is subscribed or no row is selected.
                if (this.CopyMemoryHandler == null) return;
                if (this.lstPmx.SelectedIndex < 0) return;

                if (System.Windows.Forms.MessageBox.Show("個別記憶[オブジェクト操作] へ登録しますか？" + Environment.NewLine +
                        "※全要素データとして保存されます.", "確認",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes) return;
                
                CopyMemoryEventArgs arg = new CopyMemoryEventArgs()
                {
                    Pmx = this.PmxList[this.lstPmx.SelectedIndex].GetPmx(),
                };
                // The handler runs synchronously with the decompressed model, and only then is the
                // list recompressed in the background.
                this.CopyMemoryHandler(this, arg);

                PmxStoreForm.PMXStoreInfo.CompressStoreList(this.PmxList);
            }
            catch (Exception) { }
        }
        //========================================
        //▲操作系


        //ドラッグ＆ドロップ追加
        //========================================
        private void Event_DragEnter(object sender, DragEventArgs e)
        {
            // Only file-list drops are accepted; anything else shows the no-drop cursor.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy; ;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void Event_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            try
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
                foreach (var path in files)
                {
                    var ext = System.IO.Path.GetExtension(path);
                    // The comparison is exact and case-sensitive, so ".PMX" files are skipped;
                    // each match is loaded and added in turn.
                    if (ext == ".pmx")
                    {
                        this.AddPmx(path);
                    }
                }
                return;
            }
            catch (Exception) { }
        }
        //========================================
        //ドラッグ＆ドロップ追加

        /// <summary>
        /// 終了時.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            //フォームを閉じる
            if (this.SettingView != null)
            {
                this.SettingView.CloseHide.Enable = false;
                this.SettingView.Close();
                this.SettingView = null;
            }
            //モデル削除
            if (this.PmxDraw != null)
            {
                // Releases the renderer and its resources tied to the shared device.
                this.PmxDraw.Dispose();
                this.PmxDraw = null;
            }

            //全部圧縮
            CompressArchives();

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// lstPmx uses MultiExtended selection, which is why Remove handles several indices and
        /// moves are disabled for multi-selection. Ctrl+Up, Ctrl+Down and Delete are shortcuts for
        /// the context menu items, and btnOK and btnCancel set DialogResult to OK and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new System.Windows.Forms.ExtMenuStrip();
            this.MenuItem_Edit = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_InitList = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Join = new System.Windows.Forms.ToolStripMenuItem();
            this.lstPmx = new System.Windows.Forms.ListBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MenuItem_Up = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Down = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Remove = new System.Windows.Forms.ToolStripMenuItem();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pict1 = new SDXLib.SingleBufferedPictureBox();
            this.cmCtrl = new PmxViewForm.CameraCtrl();
            this.MenuItem_CopyMemory = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuStrip1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pict1)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Edit});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(544, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // MenuItem_Edit
            // 
            this.MenuItem_Edit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_InitList,
            this.toolStripMenuItem1,
            this.MenuItem_Join});
            this.MenuItem_Edit.Name = "MenuItem_Edit";
            this.MenuItem_Edit.Size = new System.Drawing.Size(57, 20);
            this.MenuItem_Edit.Text = "編集(&E)";
            // 
            // MenuItem_InitList
            // 
            this.MenuItem_InitList.Name = "MenuItem_InitList";
            this.MenuItem_InitList.Size = new System.Drawing.Size(146, 22);
            this.MenuItem_InitList.Text = "リスト初期化(&I)";
            this.MenuItem_InitList.Click += new System.EventHandler(this.MenuItem_InitList_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(143, 6);
            // 
            // MenuItem_Join
            // 
            this.MenuItem_Join.Name = "MenuItem_Join";
            this.MenuItem_Join.Size = new System.Drawing.Size(146, 22);
            this.MenuItem_Join.Text = "追加合成(&S)";
            this.MenuItem_Join.Click += new System.EventHandler(this.MenuItem_Join_Click);
            // 
            // lstPmx
            // 
            this.lstPmx.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstPmx.ContextMenuStrip = this.contextMenuStrip1;
            this.lstPmx.FormattingEnabled = true;
            this.lstPmx.ItemHeight = 12;
            this.lstPmx.Location = new System.Drawing.Point(353, 29);
            this.lstPmx.Name = "lstPmx";
            this.lstPmx.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstPmx.Size = new System.Drawing.Size(191, 292);
            this.lstPmx.TabIndex = 2;
            this.lstPmx.SelectedIndexChanged += new System.EventHandler(this.lstPmx_SelectedIndexChanged);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Up,
            this.MenuItem_Down,
            this.toolStripMenuItem13,
            this.MenuItem_CopyMemory,
            this.toolStripMenuItem2,
            this.MenuItem_Remove});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(201, 126);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // MenuItem_Up
            // 
            this.MenuItem_Up.Name = "MenuItem_Up";
            this.MenuItem_Up.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Up)));
            this.MenuItem_Up.Size = new System.Drawing.Size(200, 22);
            this.MenuItem_Up.Text = "上へ移動(&U)";
            this.MenuItem_Up.Click += new System.EventHandler(this.MenuItem_Up_Click);
            // 
            // MenuItem_Down
            // 
            this.MenuItem_Down.Name = "MenuItem_Down";
            this.MenuItem_Down.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Down)));
            this.MenuItem_Down.Size = new System.Drawing.Size(200, 22);
            this.MenuItem_Down.Text = "下へ移動(&D)";
            this.MenuItem_Down.Click += new System.EventHandler(this.MenuItem_Down_Click);
            // 
            // toolStripMenuItem13
            // 
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            this.toolStripMenuItem13.Size = new System.Drawing.Size(197, 6);
            // 
            // MenuItem_Remove
            // 
            this.MenuItem_Remove.Name = "MenuItem_Remove";
            this.MenuItem_Remove.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.MenuItem_Remove.Size = new System.Drawing.Size(200, 22);
            this.MenuItem_Remove.Text = "削除(&R)";
            this.MenuItem_Remove.Click += new System.EventHandler(this.MenuItem_Remove_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(376, 341);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "入れ替え";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(457, 341);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // pict1
            // 
            this.pict1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pict1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pict1.Location = new System.Drawing.Point(0, 29);
            this.pict1.Name = "pict1";
            this.pict1.Size = new System.Drawing.Size(352, 347);
            this.pict1.TabIndex = 1;
            this.pict1.TabStop = false;
            // 
            // cmCtrl
            // 
            this.cmCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmCtrl.EnableOp1 = true;
            this.cmCtrl.EnableOp2 = true;
            this.cmCtrl.EnableOp3 = true;
            this.cmCtrl.EnableOp4 = true;
            this.cmCtrl.Location = new System.Drawing.Point(256, 29);
            this.cmCtrl.Margin = new System.Windows.Forms.Padding(0);
            this.cmCtrl.Name = "cmCtrl";
            this.cmCtrl.Size = new System.Drawing.Size(96, 24);
            this.cmCtrl.TabIndex = 1;
            this.cmCtrl.TargetCameraControler = 0;
            // 
            // MenuItem_CopyMemory
            // 
            this.MenuItem_CopyMemory.Name = "MenuItem_CopyMemory";
            this.MenuItem_CopyMemory.Size = new System.Drawing.Size(200, 22);
            this.MenuItem_CopyMemory.Text = "個別記憶へ登録(&C)";
            this.MenuItem_CopyMemory.Click += new System.EventHandler(this.MenuItem_CopyMemory_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(197, 6);
            // 
            // PmxStoreForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(544, 376);
            this.Controls.Add(this.cmCtrl);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lstPmx);
            this.Controls.Add(this.pict1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.MinimizeBox = false;
            this.Name = "PmxStoreForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "アーカイブ";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pict1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }


        /// <summary>
        /// アーカイブ要素1つ分
        /// </summary>
        public class PMXStoreInfo
        {
            /// <summary>
            /// ストアデータ
            /// </summary>
            private PmxS m_pmx;

            /// <summary>
            /// GZIP圧縮されたバッファ
            /// </summary>
            private byte[] m_buf;


            /// <summary>
            /// 更新時間
            /// </summary>
            public DateTime Time { get; private set; }

            /// <summary>
            /// パス
            /// </summary>
            public string Path { get; private set; }

            /// <summary>
            /// モデル名
            /// </summary>
            public string ModelName { get; private set; }

            /// <summary>
            /// データが圧縮されているか
            /// </summary>
            public bool IsCompress { get; private set; }


            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="pmx"></param>
            public PMXStoreInfo(PmxS pmx)
                : this(pmx, pmx.FilePath)
            {
            }
            /// <summary>
            /// Serializes Compress and Decompress on one entry, since CompressStoreList runs
            /// Compress on thread-pool threads while GetPmx may call Decompress on the UI thread.
            /// </summary>
            object lockObj = new object();
            /// <summary>
            /// Reads pmx.ModelInfo.ModelName at once, so pmx must be non-null; the entry starts
            /// uncompressed and holds the given model object.
            /// </summary>
            public PMXStoreInfo(PmxS pmx, string path)
            {
                m_pmx = pmx;
                this.Path = path;
                this.ModelName = m_pmx.ModelInfo.ModelName;
                this.Time = DateTime.Now;
            }


            /// <summary>
            /// ファイルデータ圧縮
            /// </summary>
            public void Compress()
            {
                // Quick exit before locking: the entry is already compressed or has no model.
                if (this.IsCompress || m_buf != null || m_pmx == null) return;
                lock(lockObj)
                {
                    //圧縮処理.
                    //mem → gz
                    using (MemoryStream outStream = new MemoryStream())
                    {
                        using (MemoryStream inStream = new MemoryStream())
                        {
                            // Checked again inside the lock because another thread may have
                            // compressed the entry and cleared m_pmx meanwhile.
                            if (m_pmx == null) return;
                            // Writes the whole model into memory as its serialized file bytes.
                            m_pmx.ToStream(inStream);
                            // The GZipStream must be disposed before outStream is read, so its
                            // final block is written. Disposing it also closes outStream, but
                            // ToArray still works on a closed MemoryStream.
                            using (System.IO.Compression.GZipStream gzip = new System.IO.Compression.GZipStream(
                                        outStream, System.IO.Compression.CompressionMode.Compress))
                            {
                                // Rewinds so the copy starts at the first serialized byte.
                                inStream.Position = 0;
                                inStream.CopyTo(gzip);
                            }
                        }

                        //処理完了.格納.
                        this.m_buf = outStream.ToArray();
                        // Only the compressed bytes remain; the model object can now be collected.
                        this.m_pmx = null;//圧縮時に解放
                        this.IsCompress = true;
                    }
                }
            }

            /// <summary>
            /// ファイルデータを展開
            /// </summary>
            public void Decompress()
            {
                // Nothing to do for an uncompressed entry.
                if (!this.IsCompress || m_buf == null) return;
                lock (lockObj)
                {
                    //gz扱いなので解凍する
                    //gz → mem

                    using (MemoryStream outStream = new MemoryStream())
                    {
                        using (MemoryStream inStream = new MemoryStream(m_buf))
                        {
                            using (System.IO.Compression.GZipStream gzip = new System.IO.Compression.GZipStream(
                                        inStream, System.IO.Compression.CompressionMode.Decompress))
                            {
                                // Inflates the whole buffer into outStream.
                                gzip.CopyTo(outStream);
                            }
                        }

                        //処理完了.格納.
                        outStream.Position = 0;
                        // A fresh PmxS is built, so an object returned by an earlier GetPmx is not
                        // the one held now.
                        this.m_pmx = new PmxS();
                        this.m_pmx.FromStream(outStream);
                        this.m_pmx.FilePath = this.Path;//パスも持たせないとComapreBufferでおかしくなるのでここで追加
                        // The entry is uncompressed again; the next Compress serializes the model
                        // anew, including any changes made to it since.
                        this.m_buf = null;
                        this.IsCompress = false;
                    }
                }
            }

            /// <summary>
            /// ストアリストで保持しているPMXデータを取得する.
            /// 圧縮されている場合解凍して返す.
            /// </summary>
            public PmxS GetPmx()
            {
                // Returns the live model and leaves the entry decompressed; compression happens
                // only through Compress or CompressStoreList.
                if (this.IsCompress)
                {
                    this.Decompress();
                }
                return m_pmx;
            }


            /// <summary>
            /// ストアリストを一括圧縮
            /// </summary>
            /// <param name="list">圧縮対象となるリスト</param>
            /// <param name="async">圧縮を非同期で行いますか？</param>
            public static System.Threading.Tasks.Task CompressStoreList(List<PMXStoreInfo> list, bool async = true)
            {
                // Stays null on the synchronous path, so callers get a task only when async is
                // true.
                System.Threading.Tasks.Task task = null;
                var action = new System.Action(() =>
                {
                    // The count is taken once when the action runs. Entries are compressed in
                    // parallel, each under its own lock.
                    int cnt = list.Count;
                    System.Threading.Tasks.Parallel.For(0, cnt, (i) =>
                    {
                        var store = list[i];
                        // Entries already compressed are skipped.
                        if (!store.IsCompress) store.Compress();
                    });
                });
                if (async)
                {
                    // Started at once on the thread pool; callers in this file ignore the returned
                    // task and do not wait for it.
                    task = new System.Threading.Tasks.Task(action);
                    task.Start();
                }
                else
                {
                    // Synchronous path: all entries are compressed on the calling thread before
                    // the method returns.
                    action();
                }
                return task;
            }
        }

        /// <summary>
        /// 個別記憶登録時のEventArgs
        /// </summary>
        public class CopyMemoryEventArgs : EventArgs
        {
            /// <summary>
            /// 追加して欲しいPMXデータ
            /// </summary>
            public PmxLib.Pmx Pmx { get; set; }
        }
    }
}
