/*
 * Single-line text input dialog. The input and the prompt are exposed as string properties, and
 * the text box is also a public field.
 */
using System;
using System.Windows.Forms;

namespace PmxEditor
{
    /// <summary>
    /// 1行の文字列入力ダイアログ
    /// </summary>
    public partial class InputDialog : Form
    {
        public InputDialog()
        {
            InitializeComponent();
        }

        /// <summary> 入力文字列 </summary>
        public string TextString
        {
            get { return TextMessage.Text; }
            set { TextMessage.Text = value; }
        }

        /// <summary> 説明ラベルの文字列 </summary>
        public string LabelText
        {
            get { return lblMessage.Text; }
            set { lblMessage.Text = value; }
        }

        /// <summary>
        /// 説明ラベルの高さを設定し、その分だけダイアログを広げる
        /// </summary>
        public void SetLabelHeight(int labelHeight, int addHeight)
        {
            // The prompt label is docked to the top and starts with height 0. The caller must grow
            // the form by a matching amount so the bottom-anchored text box and buttons stay
            // visible.
            lblMessage.Height = labelHeight;
            this.Height += addHeight;
        }
    }
}
