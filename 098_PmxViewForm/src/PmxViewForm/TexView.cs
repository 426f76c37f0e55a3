/*
 * Shows a texture as a bitmap with its file path underneath. The edit button opens that file in an
 * external editor, or with its file association when no editor is configured. The change button
 * lets the user pick another image, but only reports it through TexChangeEvent, so the subscriber
 * must apply it. SetTex supplies the path that both buttons use, and LoadEditAppPathConfig
 * supplies the editor path.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using PmxLib;
using SlimDX.Direct3D9;

namespace PmxViewForm
{
    /// <summary>
    /// テクスチャ表示画面
    /// 表示中のテクスチャを外部の編集アプリで開く / 別のファイルへ変更する
    /// </summary>
    internal partial class TexView : Form
    {
        /// <summary>
        /// テクスチャ変更の要求
        /// </summary>
        public class TexChangeEventArgs : EventArgs
        {
            /// <summary>選択されたファイル(フルパス)</summary>
            public string TexPath { get; set; }
        }

        /// <summary>
        /// Raised only after the user confirms a file in the open dialog. The event carries the
        /// chosen full path.
        /// </summary>
        public event EventHandler<TexChangeEventArgs> TexChangeEvent;

        public FormCloseHide CloseHide { get; private set; }

        /// <summary>
        /// 表示中のテクスチャのパス
        /// </summary>
        private string m_texPath = null;

        /// <summary>
        /// 編集アプリのパス. 空なら関連付けで開く
        /// </summary>
        private string m_editAppPath = "";

        /// <summary>
        /// 編集ボタンの有効/無効
        /// </summary>
        public bool EnableEditTex
        {
            // Passes straight through to the button, so the property and the button's state cannot
            // differ.
            get { return this.btnEdit.Enabled; }
            set { this.btnEdit.Enabled = value; }
        }

        /// <summary>
        /// 変更ボタンの有効/無効
        /// </summary>
        public bool EnableChangeTex
        {
            get { return this.btnChange.Enabled; }
            set { this.btnChange.Enabled = value; }
        }

        public TexView(Device device)
        {
            InitializeComponent();
            this.CloseHide = new FormCloseHide(this);
        }

        /// <summary>
        /// 表示するテクスチャを設定. null で消去
        /// </summary>
        public void SetTex(Texture tex, string path)
        {
            // The previous bitmap is disposed before it is replaced, so repeated calls do not keep
            // old images alive.
            if (this.pictTex.Image != null)
            {
                this.pictTex.Image.Dispose();
                this.pictTex.Image = null;
            }
            // A null texture leaves the picture empty but still stores the path. A null path
            // clears both the label and the path the buttons use.
            if (tex != null)
            {
                this.pictTex.Image = PmxEditor.CE.LoadBitmapFromTexture(tex);
            }
            this.m_texPath = path;
            this.lblPath.Text = path ?? "";
        }

        /// <summary>
        /// 編集アプリの設定を読み込む
        /// 空行と ';' で始まる行を除いた最初の行が編集アプリのパス. ファイルがなければ関連付けで開く
        /// </summary>
        public void LoadEditAppPathConfig(string path)
        {
            // Cleared first, so a missing file, or a file holding only blank or ';' lines, means
            // the file association is used.
            this.m_editAppPath = "";
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string tr = line.Trim();
                // The first trimmed line that is neither empty nor starting with ';' wins. For
                // example, given "", "; note" and "  editor.exe  ", the path becomes "editor.exe"
                // and any later lines are ignored.
                if (tr.Length > 0 && tr[0] != ';')
                {
                    this.m_editAppPath = tr;
                    break;
                }
            }
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            // Does nothing when no path is set or the file no longer exists on disk.
            if (string.IsNullOrEmpty(m_texPath) || !File.Exists(m_texPath)) return;
            if (string.IsNullOrEmpty(m_editAppPath))
            {
                Process.Start(m_texPath);
            }
            else
            {
                // The path is wrapped in quotes so that a texture path containing spaces reaches
                // the editor as one argument.
                Process.Start(m_editAppPath, "\"" + m_texPath + "\"");
            }
        }

        private void btnChange_Click(object sender, EventArgs e)
        {
            using (var dlg = new OpenFileDialog())
            {
                dlg.Filter = "画像ファイル (*.bmp;*.png;*.jpg;*.tga;*.dds;*.sph;*.spa)|*.bmp;*.png;*.jpg;*.tga;*.dds;*.sph;*.spa|すべてのファイル (*.*)|*.*";
                if (!string.IsNullOrEmpty(m_texPath))
                {
                    // Opens the dialog in the current texture's folder. With no path set, the
                    // dialog's own default folder is used.
                    dlg.InitialDirectory = Path.GetDirectoryName(m_texPath);
                }
                // On cancel, nothing is raised and the texture stays as it is.
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                if (TexChangeEvent != null)
                {
                    TexChangeEvent(this, new TexChangeEventArgs { TexPath = dlg.FileName });
                }
            }
        }
    }
}
