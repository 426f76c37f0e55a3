/*
 * Shares one copy/paste context menu among many controls, each registered with its own group of
 * text boxes. m_table maps a control to its EventObjcet. When the menu opens, the control it was
 * opened on is looked up and kept in m_current, and the Copy and Paste items then hand that
 * entry's text boxes to PmxVectorCopy and raise its callbacks. VectorCopyContextMenuS holds one
 * static instance, and a single call to it both registers a control and attaches the menu.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PmxEditor
{
    /// <summary>
    /// コントロールにテキストボックス組(数値/ベクトル)のコピー・貼り付けメニューを付ける.
    /// 値は PmxVectorCopy に保持される.
    /// </summary>
    class VectorCopyContextMenu
    {
        /// <summary>
        /// 1コントロール分のテキストボックス組とコピー/貼り付け時のイベント
        /// </summary>
        public class EventObjcet
        {
            public TextBox[] Ctrls { get; private set; }

            /// <summary> Ctrlキー押下中はメニューを開かない </summary>
            public bool Cancel_Ctrl { get; set; }

            /// <summary> 貼り付け後 </summary>
            public event EventHandler Paste;

            /// <summary>
            /// Passed to PmxVectorCopy.PasteToTextCtrl and set by AddCtrlTable on every
            /// registration, so an entry registered for several controls keeps the value from its
            /// last registration.
            /// </summary>
            internal bool Reset;
            /// <summary>
            /// Unlike Paste, the copy callback is a single delegate fixed at construction.
            /// </summary>
            EventHandler m_copied;

            public EventObjcet(TextBox[] ctrls, EventHandler copied = null, EventHandler pasted = null)
            {
                this.Ctrls = ctrls;
                this.m_copied = copied;
                this.Paste += pasted;
            }

            internal void OnCopy(object sender)
            {
                PmxVectorCopy.CopyFromTextCtrl(this.Ctrls);
                if (m_copied != null)
                    m_copied(sender, EventArgs.Empty);
            }

            internal void OnPaste(object sender)
            {
                PmxVectorCopy.PasteToTextCtrl(this.Ctrls, this.Reset);
                if (Paste != null)
                    Paste(sender, EventArgs.Empty);
            }
        }

        /// <summary>
        /// コピー/貼り付けメニュー
        /// </summary>
        public class ContextMenu : ContextMenuStrip
        {
            public ToolStripMenuItem MenuItem_Copy { get; private set; }
            public ToolStripMenuItem MenuItem_Paste { get; private set; }

            public ContextMenu()
            {
                this.MenuItem_Copy = new ToolStripMenuItem("コピー");
                this.MenuItem_Paste = new ToolStripMenuItem("貼り付け");
                this.Items.Add(this.MenuItem_Copy);
                this.Items.Add(this.MenuItem_Paste);
            }
        }

        Dictionary<Control, EventObjcet> m_table = new Dictionary<Control, EventObjcet>();
        ContextMenu m_menu;
        EventObjcet m_current;

        public VectorCopyContextMenu()
        {
            m_menu = new ContextMenu();
            m_menu.Opening += (sender, e) =>
            {
                // Opening the menu on a control missing from the table cancels it, so Copy and
                // Paste only run after m_current has been set for the control under the menu.
                if (!m_table.TryGetValue(m_menu.SourceControl, out m_current))
                {
                    e.Cancel = true;
                    return;
                }
                if (m_current.Cancel_Ctrl && (Control.ModifierKeys & Keys.Control) != 0)
                    e.Cancel = true;
            };
            m_menu.MenuItem_Copy.Click += (sender, e) =>
            {
                // The callbacks receive the control the menu was opened on as sender, not the menu
                // item.
                m_current.OnCopy(m_menu.SourceControl);
            };
            m_menu.MenuItem_Paste.Click += (sender, e) =>
            {
                m_current.OnPaste(m_menu.SourceControl);
            };
        }

        public void AddCtrlTable(Control c, TextBox[] ctrls)
        {
            // Registers with no callbacks and with reset off.
            AddCtrlTable(c, new EventObjcet(ctrls));
        }

        /// <param name="reset">貼り付けで全要素を上書き(足りない要素は0)</param>
        public void AddCtrlTable(Control c, EventObjcet events, bool reset = false)
        {
            events.Reset = reset;
            // Registering a control again replaces its previous entry. This does not attach the
            // menu; RegisterContextMenu does that.
            m_table[c] = events;
        }

        public void RegisterContextMenu(Control c)
        {
            // Replaces any context menu the control already had.
            c.ContextMenuStrip = m_menu;
        }
    }

    /// <summary>
    /// 共有の VectorCopyContextMenu (登録と同時にメニューを付ける)
    /// </summary>
    static class VectorCopyContextMenuS
    {
        static VectorCopyContextMenu m_menu = new VectorCopyContextMenu();

        public static void AddCtrlTable(Control c, TextBox[] ctrls, EventHandler copied = null, EventHandler pasted = null, bool reset = false)
        {
            AddCtrlTable(c, new VectorCopyContextMenu.EventObjcet(ctrls, copied, pasted), reset);
        }

        public static void AddCtrlTable(Control c, VectorCopyContextMenu.EventObjcet events, bool reset = false)
        {
            m_menu.AddCtrlTable(c, events, reset);
            m_menu.RegisterContextMenu(c);
        }
    }
}
