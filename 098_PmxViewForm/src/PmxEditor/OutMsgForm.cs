/*
 * Shows a small tool-window message centered over an owner while a long action runs on the UI
 * thread. ShowDialog builds the form, sizes it and centers it with SetPosition, then shows it
 * modelessly and pumps messages once so it paints. It then runs the action and closes the form in
 * finally. ShowProc calls it with a fixed 171x95 size and the wait cursor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PmxEditor
{
    /// <summary>
    /// 処理中メッセージ表示フォーム
    /// </summary>
    public partial class OutMsgForm : Form
    {
        public OutMsgForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 指定コントロールの中央に表示位置を合わせる
        /// </summary>
        public void SetPosition(Control ctrl)
        {
            Rectangle r = ctrl.RectangleToScreen(ctrl.ClientRectangle);
            this.StartPosition = FormStartPosition.Manual;
            // Example: an owner client area at screen (100, 100) sized 400x300 and a 171x95 form
            // give (214, 202), since integer division drops the halves.
            this.Location = new Point(r.Left + (r.Width - this.Width) / 2, r.Top + (r.Height - this.Height) / 2);
        }

        /// <summary>
        /// メッセージを表示したまま処理を実行する
        /// </summary>
        public static void ShowProc(Form owner, Action proc, string text = "処理中")
        {
            ShowDialog(owner, text, new Size(171, 95), proc, null, null, true);
        }

        /// <summary>
        /// メッセージを表示したまま処理を実行し、終了後に閉じる
        /// </summary>
        public static void ShowDialog(Form owner, string msg, Size size, Action proc, string caption = null, Font font = null, bool waitCursor = false)
        {
            OutMsgForm frm = new OutMsgForm();
            try
            {
                frm.TextLabel.Text = msg;
                if (caption != null)
                    frm.Text = caption;
                if (font != null)
                    frm.TextLabel.Font = font;
                frm.Size = size;
                frm.SetPosition(owner);
                if (waitCursor)
                {
                    frm.Cursor = Cursors.WaitCursor;
                    owner.Cursor = Cursors.WaitCursor;
                }
                frm.Show(owner);
                // Without this pump the form would not paint before proc blocks the UI thread.
                Application.DoEvents();

                proc();
            }
            finally
            {
                // This runs even if proc throws, so the owner's cursor is reset to Default and the
                // form is closed before the exception propagates.
                if (waitCursor)
                    owner.Cursor = Cursors.Default;
                frm.Close();
            }
        }
    }
}
