/*
 * Shows how many undo and redo entries the shared LegacyUndoManager holds and lets the user
 * discard them. The constructor subscribes to the manager's UndoChanged and RedoChanged events, so
 * both labels are rewritten from UndoCount and RedoCount whenever either event fires.
 */
using System;
using System.Windows.Forms;
using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// Undoバッファ管理画面
    /// </summary>
    internal partial class UndoBufferForm : Form
    {
        private LegacyUndoManager m_undoManager;

        public FormCloseHide CloseHide { get; private set; }

        public UndoBufferForm(LegacyUndoManager undoManager)
        {
            InitializeComponent();
            this.CloseHide = new FormCloseHide(this);

            this.m_undoManager = undoManager;
            this.m_undoManager.UndoChanged += Event_BufferChanged;
            this.m_undoManager.RedoChanged += Event_BufferChanged;
            // Fills the labels at once rather than waiting for the first buffer event.
            UpdateCount();
        }

        /// <summary>
        /// 件数表示の更新
        /// </summary>
        private void UpdateCount()
        {
            this.lblUndoCount.Text = "Undo : " + this.m_undoManager.UndoCount.ToString();
            this.lblRedoCount.Text = "Redo : " + this.m_undoManager.RedoCount.ToString();
        }

        private void Event_BufferChanged(object sender, EventArgs e)
        {
            UpdateCount();
        }

        /// <summary>
        /// バッファ破棄
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            // Any answer other than Yes leaves the buffers untouched.
            if (MessageBox.Show("Undo/Redoバッファをすべて破棄します. よろしいですか？", "確認",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            this.m_undoManager.Clear();
        }
    }
}
