/*
 * Gives a control auto-repeat on mouse press. The callback runs once on MouseDown, again after
 * RepeatStart milliseconds, and then every RepeatInterval milliseconds until MouseUp. The sender
 * and event arguments of the press are saved and passed to every repeat call. The Windows Forms
 * timer raises Tick on the UI thread, the same thread as the mouse events.
 */
using System;
using System.Windows.Forms;

namespace PmxEditor
{
    class MouseRepeater
    {
        Action<object, MouseEventArgs> m_proc; // マウスボタンアップ時処理
        Timer m_timer;

        bool m_st;
        object m_sender;
        MouseEventArgs m_e;
        int m_call;

        /// <summary>リピート開始時間</summary>
        public int RepeatStart { get; set; }
        /// <summary>リピート間隔時間</summary>
        public int RepeatInterval { get; set; }
        /// <summary>コールバックコール回数</summary>
        public int CallCount { get { return m_call; } }

        /// <summary>
        /// マウスリピートクラス
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="proc"></param>
        public MouseRepeater(Control ctrl, Action<object, MouseEventArgs> proc)
        {
            RepeatStart = 500;
            RepeatInterval = 50;

            m_proc = proc;
            m_timer = new Timer();
            m_timer.Tick += TimerTick;

            ctrl.MouseDown += Event_MouseDown;
            ctrl.MouseUp += Event_MouseUp;
        }
        /// <summary>イベント処理を取り除く</summary>
        /// <param name="ctrl"></param>
        public void Release(Control ctrl)
        {
            m_timer.Dispose();
            ctrl.MouseDown -= Event_MouseDown;
            ctrl.MouseUp -= Event_MouseUp;
        }

        private void Event_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // While a press is active, any further MouseDown, such as from a second button, is
                // ignored until MouseUp.
                if (m_st) { return; }

                if (m_proc != null)
                {
                    // If the callback throws here, the catch below skips starting the timer, so no
                    // repeat begins.
                    m_proc(sender, e);
                }

                m_sender = sender;
                m_e = e;
                m_call = 0;
                m_st = true;

                m_timer.Interval = RepeatStart;
                m_timer.Start();
            }
            catch (Exception)
            {
            }
        }
        private void Event_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                m_timer.Stop();
            }
            catch (Exception)
            {
            }
            finally
            {
                // Cleared even if stopping the timer throws, so the next press is accepted.
                m_st = false;
            }
        }

        private void TimerTick(object sender, EventArgs e)
        {
            try
            {
                if (!m_st) { return; }
                if (m_proc != null)
                {
                    m_proc(m_sender, m_e);
                }
                // The first tick switches from the start delay to the repeat interval. CallCount
                // counts repeat calls only, not the first call made on press.
                if (m_call <= 0)
                {
                    m_timer.Interval = RepeatInterval;
                }
                m_call++;
            }
            catch (Exception)
            {
            }
        }
    }
}
