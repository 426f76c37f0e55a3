/*
 * Read-only viewer that loads a whole text file into a non-wrapping text box.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace PmxEditor
{
    /// <summary>
    /// テキストファイル表示フォーム(読み取り専用)
    /// </summary>
    public partial class TextForm : Form
    {
        public TextForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// テキストファイルを読み込んで表示する (BOMの無いファイルはShift-JISとして読む)
        /// </summary>
        public void LoadFile(string path)
        {
            txtText.Text = File.ReadAllText(path, Encoding.GetEncoding("shift_jis"));
            // Collapses the selection to the start so the loaded text is not shown highlighted.
            txtText.Select(0, 0);
        }
    }
}
