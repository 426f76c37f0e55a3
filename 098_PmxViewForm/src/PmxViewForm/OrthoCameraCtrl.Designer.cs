namespace PmxViewForm
{
	partial class OrthoCameraCtrl
	{
		/// <summary>
		/// 必要なデザイナ変数
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップ
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true</param>
		protected override void Dispose(bool disposing)
		{
			if (m_bmp2 != null)
			{
				m_bmp2.Dispose();
				m_bmp2 = null;
			}
			if (m_bmp3 != null)
			{
				m_bmp3.Dispose();
				m_bmp3 = null;
			}
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// デザイナ サポートに必要なメソッド
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ctxMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.MenuItem_InitCamera = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.dlCmIcon1 = new System.Windows.Forms.Label();
			this.dlCmIcon3 = new PmxViewForm.DragLabel();
			this.dlCmIcon2 = new PmxViewForm.DragLabel();
			this.ctxMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctxMenu
			// 
			this.ctxMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.MenuItem_InitCamera,
			this.toolStripMenuItem1});
			this.ctxMenu.Name = "contextMenuStrip1";
			this.ctxMenu.Size = new System.Drawing.Size(179, 54);
			// 
			// MenuItem_InitCamera
			// 
			this.MenuItem_InitCamera.Name = "MenuItem_InitCamera";
			this.MenuItem_InitCamera.Size = new System.Drawing.Size(178, 22);
			this.MenuItem_InitCamera.Text = "カメラリセット(&R)";
			this.MenuItem_InitCamera.Click += new System.EventHandler(this.MenuItem_InitCamera_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(175, 6);
			this.toolStripMenuItem1.Visible = false;
			// 
			// dlCmIcon1
			// 
			this.dlCmIcon1.BackColor = System.Drawing.Color.WhiteSmoke;
			this.dlCmIcon1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.dlCmIcon1.Font = new System.Drawing.Font("メイリオ", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.dlCmIcon1.Location = new System.Drawing.Point(0, 0);
			this.dlCmIcon1.Margin = new System.Windows.Forms.Padding(0);
			this.dlCmIcon1.Name = "dlCmIcon1";
			this.dlCmIcon1.Size = new System.Drawing.Size(24, 24);
			this.dlCmIcon1.TabIndex = 0;
			this.dlCmIcon1.Text = "XY";
			this.dlCmIcon1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// dlCmIcon3
			// 
			this.dlCmIcon3.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
			this.dlCmIcon3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.dlCmIcon3.Location = new System.Drawing.Point(46, 0);
			this.dlCmIcon3.Margin = new System.Windows.Forms.Padding(0);
			this.dlCmIcon3.Name = "dlCmIcon3";
			this.dlCmIcon3.SelectedBackColor = System.Drawing.Color.Orange;
			this.dlCmIcon3.SelectedForeColor = System.Drawing.Color.Black;
			this.dlCmIcon3.Size = new System.Drawing.Size(24, 24);
			this.dlCmIcon3.TabIndex = 2;
			this.dlCmIcon3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// dlCmIcon2
			// 
			this.dlCmIcon2.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
			this.dlCmIcon2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.dlCmIcon2.Location = new System.Drawing.Point(23, 0);
			this.dlCmIcon2.Margin = new System.Windows.Forms.Padding(0);
			this.dlCmIcon2.Name = "dlCmIcon2";
			this.dlCmIcon2.SelectedBackColor = System.Drawing.Color.Orange;
			this.dlCmIcon2.SelectedForeColor = System.Drawing.Color.Black;
			this.dlCmIcon2.Size = new System.Drawing.Size(24, 24);
			this.dlCmIcon2.TabIndex = 1;
			this.dlCmIcon2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// OrthoCameraCtrl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.dlCmIcon1);
			this.Controls.Add(this.dlCmIcon2);
			this.Controls.Add(this.dlCmIcon3);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "OrthoCameraCtrl";
			this.Size = new System.Drawing.Size(70, 24);
			this.ctxMenu.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private DragLabel dlCmIcon3;
		private DragLabel dlCmIcon2;
		private System.Windows.Forms.ContextMenuStrip ctxMenu;
		private System.Windows.Forms.ToolStripMenuItem MenuItem_InitCamera;
		private System.Windows.Forms.Label dlCmIcon1;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
	}
}
