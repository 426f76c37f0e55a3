/*
 * Modal Yes/No question boxes that return true only when Yes is chosen; the one-argument form uses
 * a fixed caption.
 */
using System.Windows.Forms;
using PmxEditor;

namespace PmxEditor
{
    static class DlgProc
    {
        public static bool AskYN(string msg, string caption)
        {
            return MessageBox.Show(msg, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }
        public static bool AskYN(string msg)
        {
            return MessageBox.Show(msg, "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }
    }
}
