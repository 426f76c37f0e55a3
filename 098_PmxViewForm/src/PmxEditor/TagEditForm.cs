/*
 * Lets the user edit the model's comment and the memo of the selected materials without holding
 * the model itself. The model and the selection are fetched through delegates at each use, so the
 * form works on whatever model and selection the caller provides at that moment. The text boxes
 * are refilled whenever the form becomes visible or on reload. Each apply button records an undo
 * entry, writes the text into the model and raises Event_ChangedPmx with flags telling which part
 * changed.
 */
using System;
using System.Windows.Forms;
using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// タグ編集画面
    /// モデルコメント(&lt;readme&gt;等)と選択材質のメモ(ExDraw:等)に書かれたタグを編集する
    /// </summary>
    internal partial class TagEditForm : Form
    {
        /// <summary>
        /// PMXの変更通知
        /// </summary>
        public class ChangedPmxEventArgs : EventArgs
        {
            /// <summary>モデルコメントが変更された</summary>
            public bool Comment { get; set; }
            /// <summary>材質のメモが変更された</summary>
            public bool Material { get; set; }
        }

        public event EventHandler<ChangedPmxEventArgs> Event_ChangedPmx;

        public FormCloseHide CloseHide { get; private set; }

        private Func<Pmx> m_getPmx;
        private Func<int[]> m_getSelectedMaterials;
        private LegacyUndoManager m_undoManager;

        public TagEditForm(Func<Pmx> getPmx, Func<int[]> getSelectedMaterials, LegacyUndoManager undoManager)
        {
            InitializeComponent();
            this.CloseHide = new FormCloseHide(this);

            this.m_getPmx = getPmx;
            this.m_getSelectedMaterials = getSelectedMaterials;
            this.m_undoManager = undoManager;

            this.VisibleChanged += (sender, e) =>
            {
                // Reloading on every show discards unapplied edits but keeps the boxes in step
                // with a model or selection changed while the form was hidden.
                if (this.Visible) LoadTags();
            };
        }

        /// <summary>
        /// モデルコメントと選択材質(先頭)のメモを読み込む
        /// </summary>
        private void LoadTags()
        {
            Pmx pmx = m_getPmx();
            this.txtComment.Text = pmx.ModelInfo.Comment;
            int[] ix = m_getSelectedMaterials();
            // Only the first selected material's memo is shown, e.g. selection {3, 7} shows
            // material 3's memo; with no selection the box is cleared.
            this.txtMemo.Text = ix.Length > 0 ? pmx.MaterialList[ix[0]].Memo : "";
        }

        private void OnChangedPmx(bool comment, bool material)
        {
            if (Event_ChangedPmx != null)
            {
                Event_ChangedPmx(this, new ChangedPmxEventArgs { Comment = comment, Material = material });
            }
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            LoadTags();
        }

        /// <summary>
        /// モデルコメントへ反映
        /// </summary>
        private void btnApplyComment_Click(object sender, EventArgs e)
        {
            // The undo entry is registered before the comment is overwritten.
            m_undoManager.SetUndo(LegacyUndoType.ModelInfo, -1);
            m_getPmx().ModelInfo.Comment = this.txtComment.Text;
            OnChangedPmx(true, false);
        }

        /// <summary>
        /// 選択材質すべてのメモへ反映
        /// </summary>
        private void btnApplyMemo_Click(object sender, EventArgs e)
        {
            int[] ix = m_getSelectedMaterials();
            // With no selection nothing is recorded, changed or reported.
            if (ix.Length <= 0) return;
            m_undoManager.SetUndo(LegacyUndoType.Material, ix);
            Pmx pmx = m_getPmx();
            foreach (int i in ix)
            {
                pmx.MaterialList[i].Memo = this.txtMemo.Text;
            }
            OnChangedPmx(false, true);
        }
    }
}
