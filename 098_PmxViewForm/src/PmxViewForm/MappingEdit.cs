/*
 * Tool window that puts the view's drawing into WeightMapping operate mode while it is shown and
 * returns it to Select mode when it is hidden.
 */
using System;
using System.Windows.Forms;
using PmxLib;

namespace PmxViewForm
{
    /// <summary>
    /// ウエイトマッピング編集ウィンドウ
    /// 表示中はビューの操作モードをウエイトマッピングにする
    /// </summary>
    internal class MappingEdit : Form, PEPlugin.View.IPEBaseWindowConnector
    {
        public FormCloseHide CloseHide { get; private set; }

        PMXView m_view;

        /// <summary> 変形と連動編集 </summary>
        public bool ExpandFrame { get; set; }

        public MappingEdit(PMXView view)
        {
            this.InitializeComponent();
            this.m_view = view;
            this.CloseHide = new FormCloseHide(this);
            // VisibleChanged fires on both show and hide, so this single handler covers both
            // directions.
            this.VisibleChanged += Event_VisibleChanged;
        }

        private void Event_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                // Any exception from setting the mode is caught and ignored, leaving the mode as
                // it was.
                m_view.PmxDraw.OperateMode = this.Visible ? PMXDrawEdit.OperateModeType.WeightMapping : PMXDrawEdit.OperateModeType.Select;
            }
            catch (Exception) { }
        }

        #region Win Form

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MappingEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(240, 120);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "MappingEdit";
            this.ShowInTaskbar = false;
            this.Text = "ウエイトマッピング";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
