/*
 * Builds an empty resizable tool window titled for primitives and attaches a FormCloseHide helper
 * to it when constructed.
 */
using System;
using System.Windows.Forms;
using PmxLib;
using PmxViewForm;

namespace PmxEditor
{
    /// <summary>
    /// プリミティブ追加ウィンドウ
    /// </summary>
    internal class PrimitiveForm : Form
    {
        public FormCloseHide CloseHide { get; private set; }

        public PrimitiveForm()
        {
            this.InitializeComponent();
            // Exposed read-only so callers share the helper this form was built with.
            this.CloseHide = new FormCloseHide(this);
        }

        public void Initialize(PMXView view)
        {
        }

        #region Win Form

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PrimitiveForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(240, 120);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "PrimitiveForm";
            this.ShowInTaskbar = false;
            this.Text = "プリミティブ";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
