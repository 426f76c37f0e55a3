/*
 * ToolStrip and MenuStrip subclasses that let one click on an inactive window both activate it and
 * reach the strip's item.
 */
using System;
using System.Windows.Forms;

namespace System.Windows.Forms
{
    /// <summary>
    /// ToolStripで、非アクティブフォームへの phantom マウス クリックを無視する機能を付加したクラス
    /// </summary>
    class ExtToolStrip : ToolStrip
    {
        const UInt32 WM_MOUSEACTIVATE = 0x0021;
        const UInt32 MA_ACTIVATE = 0x0001;
        const UInt32 MA_ACTIVATEANDEAT = 0x0002;

        /// <summary>
        /// ウィンドウプロシージャ(拡張したいメッセージに応じて追加実装する)
        /// </summary>
        /// <param name="m">プロシージャを横取りしたMessage構造体</param>
        protected override void WndProc(ref Message m)
        {
            // The base runs first. Only when it answered WM_MOUSEACTIVATE with MA_ACTIVATEANDEAT,
            // which activates the window and discards the click, is the answer changed to
            // MA_ACTIVATE so that the click is delivered too.
            base.WndProc(ref m);
            //マウスアクティベートの時だけ間接を取得可能に
            if ((m.Msg == WM_MOUSEACTIVATE) && ((UInt32)(m.Result) == MA_ACTIVATEANDEAT))
            {
                //アクティベートのみ（=ウインドウが非アクティブのときは、activateだけで返る）
                m.Result = (IntPtr)MA_ACTIVATE;
            }
        }
    }


    class ExtMenuStrip : MenuStrip
    {
        const UInt32 WM_MOUSEACTIVATE = 0x0021;
        const UInt32 MA_ACTIVATE = 0x0001;
        const UInt32 MA_ACTIVATEANDEAT = 0x0002;

        /// <summary>
        /// Same handling as ExtToolStrip.WndProc, for menu strips.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            //マウスアクティベートの時だけ間接を取得可能に
            if ((m.Msg == WM_MOUSEACTIVATE) && ((UInt32)(m.Result) == MA_ACTIVATEANDEAT))
            {
                //アクティベートのみ（=ウインドウが非アクティブのときは、activateだけで返る）
                m.Result = (IntPtr)MA_ACTIVATE;
            }
        }
    }
}
