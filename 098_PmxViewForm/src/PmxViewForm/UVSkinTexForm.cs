/*
 * Fixed-size dialog without controls; callers construct it, then call Initialize to store the
 * PMXView in m_view, which stays null until then.
 */
using System;
using System.Windows.Forms;

namespace PmxViewForm
{
    /// <summary>
    /// UVスキン テクスチャ結合ダイアログ
    /// </summary>
    internal class UVSkinTexForm : Form
    {
        PMXView m_view;

        public UVSkinTexForm()
        {
            this.InitializeComponent();
        }

        public void Initialize(PMXView view)
        {
            this.m_view = view;
        }

        #region Win Form

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // UVSkinTexForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(240, 120);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UVSkinTexForm";
            this.ShowInTaskbar = false;
            this.Text = "テクスチャ結合";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
