/*
 * A Label with a border and centred text that, when its EventManager is first read, builds a
 * DragEventManager on itself and hooks its down and up events. While pressed, the label shows
 * SelectedBackColor and SelectedForeColor; on release it returns to the saved colours. Colours are
 * saved in the constructor and again when the manager is created, so colours changed later are
 * restored on release only after SaveColor is called.
 */
using System.Windows.Forms;
using System.Drawing;
using PmxEditor;

namespace PmxViewForm
{
    /// <summary>
    /// ドラッグイベントを発生させることが出来るLabelコントロール
    /// </summary>
    internal class DragLabel : Label
    {
        /// <summary>
        /// Colours that Event_Up puts back; only SaveColor writes them.
        /// </summary>
        Color m_backColor;
        Color m_foreColor;
        public Color SelectedBackColor { get; set; } = Color.Orange;
        public Color SelectedForeColor { get; set; } = Color.Black;
        DragEventManager m_eventManager;
        public DragEventManager EventManager
        {
            get
            {
                // ラベルへイベントを登録
                if (m_eventManager == null)
                {
                    m_eventManager = new DragEventManager(this);	// インスタンス化
                    // イベント追加
                    m_eventManager.Event_Down += Event_Down;
                    m_eventManager.Event_Up += Event_Up;
                    // Saving here picks up colours assigned after construction, such as a
                    // designer-set BackColor, because the manager is created on first read.
                    SaveColor();
                }
                return m_eventManager;
            }
        }

        /// <summary>
        /// DragLabelコントロール初期化
        /// </summary>
        public DragLabel()
            : base()
        {
            // 自動サイズ解除必須
            AutoSize = false;	// デザイナではAutoSize=trueのままなので
            // ボーダースタイル
            this.BorderStyle = BorderStyle.FixedSingle;
            this.TextAlign = ContentAlignment.MiddleCenter;
            this.SaveColor();
        }

        /// <summary>
        /// 表示退避
        /// </summary>
        public void SaveColor()
        {
            m_backColor = this.BackColor;
            m_foreColor = this.ForeColor;
        }

        private void Event_Down(object sender, DragEventManager.DragEventArgs e)
        {
           this.BackColor = SelectedBackColor;
           this.ForeColor = SelectedForeColor;
        }

        private void Event_Up(object sender, DragEventManager.DragEventArgs e)
        {
            this.BackColor = m_backColor;
            this.ForeColor = m_foreColor;
        }
    }
}
