namespace PmxViewForm {
	partial class EffectView {
		/// <summary>
		/// 必要なデザイナー変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージド リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナーで生成されたコード

		/// <summary>
		/// デザイナー サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディターで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
			this.label1 = new System.Windows.Forms.Label();
			this.cmbPath = new System.Windows.Forms.ComboBox();
			this.btnOpenFile = new System.Windows.Forms.Button();
			this.chkCheckFx = new System.Windows.Forms.CheckBox();
			this.chkEdgeDraw = new System.Windows.Forms.CheckBox();
			this.menuStrip1 = new System.Windows.Forms.ExtMenuStrip();
			this.MenuItem_File = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_Load = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_SaveAs = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItem_SaveDefault = new System.Windows.Forms.ToolStripMenuItem();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.menuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(109, 12);
			this.label1.TabIndex = 0;
			this.label1.Text = "エフェクトファイル (*.fx)";
			// 
			// cmbPath
			// 
			this.cmbPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cmbPath.FormattingEnabled = true;
			this.cmbPath.Location = new System.Drawing.Point(14, 47);
			this.cmbPath.Name = "cmbPath";
			this.cmbPath.Size = new System.Drawing.Size(388, 20);
			this.cmbPath.TabIndex = 1;
			this.cmbPath.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmbPath_KeyDown);
			// 
			// btnOpenFile
			// 
			this.btnOpenFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOpenFile.Location = new System.Drawing.Point(408, 45);
			this.btnOpenFile.Name = "btnOpenFile";
			this.btnOpenFile.Size = new System.Drawing.Size(28, 23);
			this.btnOpenFile.TabIndex = 2;
			this.btnOpenFile.Text = "...";
			this.btnOpenFile.UseVisualStyleBackColor = true;
			this.btnOpenFile.Click += new System.EventHandler(this.btnOpenFile_Click);
			// 
			// chkCheckFx
			// 
			this.chkCheckFx.AutoSize = true;
			this.chkCheckFx.Checked = true;
			this.chkCheckFx.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkCheckFx.Location = new System.Drawing.Point(14, 77);
			this.chkCheckFx.Name = "chkCheckFx";
			this.chkCheckFx.Size = new System.Drawing.Size(72, 16);
			this.chkCheckFx.TabIndex = 3;
			this.chkCheckFx.Text = "変更監視";
			this.chkCheckFx.UseVisualStyleBackColor = true;
			// 
			// chkEdgeDraw
			// 
			this.chkEdgeDraw.AutoSize = true;
			this.chkEdgeDraw.Checked = true;
			this.chkEdgeDraw.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkEdgeDraw.Location = new System.Drawing.Point(99, 77);
			this.chkEdgeDraw.Name = "chkEdgeDraw";
			this.chkEdgeDraw.Size = new System.Drawing.Size(161, 16);
			this.chkEdgeDraw.TabIndex = 3;
			this.chkEdgeDraw.Text = "エッジ描画は内部処理で行う";
			this.chkEdgeDraw.UseVisualStyleBackColor = true;
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_File});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(448, 26);
			this.menuStrip1.TabIndex = 4;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// MenuItem_File
			// 
			this.MenuItem_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Load,
            this.MenuItem_SaveAs,
            this.toolStripMenuItem1,
            this.MenuItem_SaveDefault});
			this.MenuItem_File.Name = "MenuItem_File";
			this.MenuItem_File.Size = new System.Drawing.Size(85, 22);
			this.MenuItem_File.Text = "ファイル(&F)";
			// 
			// MenuItem_Load
			// 
			this.MenuItem_Load.Name = "MenuItem_Load";
			this.MenuItem_Load.Size = new System.Drawing.Size(179, 22);
			this.MenuItem_Load.Text = "設定の読み込み(&O)";
			this.MenuItem_Load.Click += new System.EventHandler(this.MenuItem_Load_Click);
			// 
			// MenuItem_SaveAs
			// 
			this.MenuItem_SaveAs.Name = "MenuItem_SaveAs";
			this.MenuItem_SaveAs.Size = new System.Drawing.Size(179, 22);
			this.MenuItem_SaveAs.Text = "設定の保存(&A)";
			this.MenuItem_SaveAs.Click += new System.EventHandler(this.MenuItem_SaveAs_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(176, 6);
			// 
			// MenuItem_SaveDefault
			// 
			this.MenuItem_SaveDefault.Name = "MenuItem_SaveDefault";
			this.MenuItem_SaveDefault.Size = new System.Drawing.Size(179, 22);
			this.MenuItem_SaveDefault.Text = "標準設定へ保存(&S)";
			this.MenuItem_SaveDefault.Click += new System.EventHandler(this.MenuItem_SaveDefault_Click);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(311, 77);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(60, 23);
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(377, 77);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(60, 23);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// EffectView
			// 
			this.AllowDrop = true;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(448, 106);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.menuStrip1);
			this.Controls.Add(this.chkEdgeDraw);
			this.Controls.Add(this.chkCheckFx);
			this.Controls.Add(this.btnOpenFile);
			this.Controls.Add(this.cmbPath);
			this.Controls.Add(this.label1);
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size( 1080, 144 );
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size( 464, 144 );
			this.Name = "EffectView";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "エフェクト設定";
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.Event_DragDrop);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.Event_DragEnter);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cmbPath;
		private System.Windows.Forms.Button btnOpenFile;
		private System.Windows.Forms.CheckBox chkCheckFx;
		private System.Windows.Forms.CheckBox chkEdgeDraw;
		private System.Windows.Forms.ExtMenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_File;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_Load;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_SaveAs;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_SaveDefault;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
	}
}
