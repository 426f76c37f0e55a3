/*
 * Takes numbered view events and raises them again as twelve .NET events covering mouse input,
 * keys, object selection, model updates, and undo and redo. OnEvent switches on the code and skips
 * events that have no subscribers. For the rest, it calls the handler inline when Synchronized is
 * set, or starts a background task in that event's fixed slot of m_tasks. Handled carries key
 * state from one call to the next: once a key handler marks a key as handled, later KeyDown and
 * KeyUp events are skipped until Handled is set back to false.
 */
namespace PXCPlugin.Event
{
    using System;
    using System.Windows.Forms;
    using System.Threading.Tasks;

    /// <summary>
    /// 描画系のイベントリスナー
    /// </summary>
    internal class PXViewEventListener : PXEventListener, IPXViewEventListener
    {
        /// <summary>
        /// PreviewKeyDownで変更されるハンドル状態を持つ
        /// </summary>
        public bool Handled { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="c"></param>
        /// <param name="taskCount"></param>
        public PXViewEventListener(PXEventConnector c, int taskCount)
            : base(c, taskCount)
        {
            // Only this constructor sets Handled explicitly. The other constructor relies on the
            // bool default, which is also false.
            this.Handled = false;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="c"></param>
        public PXViewEventListener(PXEventConnector c)
            : base(c, 12)
        {
        }

        /// <summary>
        /// イベント処理
        /// </summary>
        /// <param name="n"></param>
        /// <param name="d"></param>
        /// <returns></returns>
        public override object OnEvent(int n, object d)
        {
            // Any listed code is returned as the result, even when no handler is attached. Null is
            // returned only for codes that are not listed.
            object rlt = n;
            switch (n)
            {
                // Codes map to task slots as follows. Codes 0 to 4 (click, double click, move,
                // down, up) use slots 0 to 4. Code 5 (wheel) uses slot 11. Codes 11 and 12 (keys)
                // use slots 5 and 6. Codes 21 to 24 use slots 7 to 10. That is twelve slots,
                // matching the 12 that the shorter constructor passes to the base.
                case 0:
                    // The null test on the event is the subscriber check. Without it, raising an
                    // event with no handlers would throw NullReferenceException.
                    if (this.MouseClick != null)
                    {
                        if (this.Synchronized)
                        {
                            this.MouseClick(this, PXEventArgs.ViewMouse.FromData(d));
                        }
                        else if (this.m_tasks[0] == null || this.m_tasks[0].IsCompleted)
                        {
                            // Runs only when the slot is empty or its task has finished, so while
                            // a task is still running, later events of this kind are dropped. A
                            // finished task is replaced here without being disposed.
                            this.m_tasks[0] = Task.Factory.StartNew(() =>
                            {
                                this.MouseClick(this, PXEventArgs.ViewMouse.FromData(d));
                            });
                        }
                    }
                    break;
                case 1:
                    if (this.MouseDoubleClick != null)
                    {
                        if (this.Synchronized)
                        {
                            this.MouseDoubleClick(this, PXEventArgs.ViewMouse.FromData(d));
                        }
                        else if (this.m_tasks[1] == null || this.m_tasks[1].IsCompleted)
                        {
                            this.m_tasks[1] = Task.Factory.StartNew(() =>
                            {
                                this.MouseDoubleClick(this, PXEventArgs.ViewMouse.FromData(d));
                            });
                        }
                    }
                    break;
                case 2:
                    if (this.MouseMove != null)
                    {
                        if (this.Synchronized)
                        {
                            this.MouseMove(this, PXEventArgs.ViewMouse.FromData(d));
                        }
                        else if (this.m_tasks[2] == null || this.m_tasks[2].IsCompleted)
                        {
                            this.m_tasks[2] = Task.Factory.StartNew(() =>
                            {
                                this.MouseMove(this, PXEventArgs.ViewMouse.FromData(d));
                            });
                        }
                    }
                    break;
                case 3:
                    if (this.MouseDown != null)
                    {
                        if (this.Synchronized)
                        {
                            this.MouseDown(this, PXEventArgs.ViewMouse.FromData(d));
                        }
                        else if (this.m_tasks[3] == null || this.m_tasks[3].IsCompleted)
                        {
                            this.m_tasks[3] = Task.Factory.StartNew(() =>
                            {
                                this.MouseDown(this, PXEventArgs.ViewMouse.FromData(d));
                            });
                        }
                    }
                    break;
                case 4:
                    if (this.MouseUp != null)
                    {
                        if (this.Synchronized)
                        {
                            this.MouseUp(this, PXEventArgs.ViewMouse.FromData(d));
                        }
                        else if (this.m_tasks[4] == null || this.m_tasks[4].IsCompleted)
                        {
                            this.m_tasks[4] = Task.Factory.StartNew(() =>
                            {
                                this.MouseUp(this, PXEventArgs.ViewMouse.FromData(d));
                            });
                        }
                    }
                    break;
                case 5:
                    if (this.MouseWheel != null)
                    {
                        if (this.Synchronized)
                        {
                            this.MouseWheel(this, PXEventArgs.ViewMouse.FromData(d));
                        }
                        else if (this.m_tasks[11] == null || this.m_tasks[11].IsCompleted)
                        {
                            // The wheel uses slot 11 rather than 5, because slots 5 and 6 belong
                            // to the key events.
                            this.m_tasks[11] = Task.Factory.StartNew(() =>
                            {
                                this.MouseWheel(this, PXEventArgs.ViewMouse.FromData(d));
                            });
                        }
                    }
                    break;
                case 11:
                    // Key events are skipped entirely once Handled is true, even when handlers are
                    // attached.
                    if (this.KeyDown != null && !this.Handled)
                    {
                        // d must box a Keys value or an int, the enum's underlying type; anything
                        // else makes the unboxing cast throw InvalidCastException.
                        KeyEventArgs e = new KeyEventArgs((Keys)d);
                        // This is always false here, because the guard above passes only while
                        // Handled is false. A handler can set it to true.
                        e.Handled = this.Handled;
                        if (this.Synchronized)
                        {
                            this.KeyDown(this, e);
                            // Copies the handler's decision back, so if it marked this key
                            // handled, the next KeyDown or KeyUp is suppressed.
                            this.Handled = e.Handled;
                        }
                        else if (this.m_tasks[5] == null || this.m_tasks[5].IsCompleted)
                        {
                            this.m_tasks[5] = Task.Factory.StartNew(() =>
                            {
                                this.KeyDown(this, e);
                            });
                            // This runs right after the task is started, not after it finishes. It
                            // copies whatever e.Handled holds at that moment, and a change the
                            // handler makes later on the worker thread is not seen here.
                            this.Handled = e.Handled;
                        }
                    }
                    break;
                // KeyUp follows the same Handled rules as KeyDown but uses slot 6, so a KeyDown
                // marked handled also suppresses the KeyUp that follows.
                case 12:
                    if (this.KeyUp != null && !this.Handled)
                    {
                        KeyEventArgs e = new KeyEventArgs((Keys)d);
                        e.Handled = this.Handled;
                        if (this.Synchronized)
                        {
                            this.KeyUp(this, e);
                            this.Handled = e.Handled;
                        }
                        else if (this.m_tasks[6] == null || this.m_tasks[6].IsCompleted)
                        {
                            this.m_tasks[6] = Task.Factory.StartNew(() =>
                            {
                                this.KeyUp(this, e);
                            });
                            this.Handled = e.Handled;
                        }
                    }
                    break;
                case 21:
                    if (this.ObjectSelected != null)
                    {
                        if (this.Synchronized)
                        {
                            // ViewObjectSelected.FromData decodes d. In the asynchronous path this
                            // happens on the worker thread.
                            this.ObjectSelected(this, PXEventArgs.ViewObjectSelected.FromData(d));
                        }
                        else if (this.m_tasks[7] == null || this.m_tasks[7].IsCompleted)
                        {
                            this.m_tasks[7] = Task.Factory.StartNew(() =>
                            {
                                this.ObjectSelected(this, PXEventArgs.ViewObjectSelected.FromData(d));
                            });
                        }
                    }
                    break;
                case 22:
                    if (this.ModelUpdated != null)
                    {
                        if (this.Synchronized)
                        {
                            // ModelUpdated, Undo and Redo carry no data: d is ignored and
                            // EventArgs.Empty is passed.
                            this.ModelUpdated(this, EventArgs.Empty);
                        }
                        else if (this.m_tasks[8] == null || this.m_tasks[8].IsCompleted)
                        {
                            this.m_tasks[8] = Task.Factory.StartNew(() =>
                            {
                                this.ModelUpdated(this, EventArgs.Empty);
                            });
                        }
                    }
                    break;
                case 23:
                    if (this.Undo != null)
                    {
                        if (this.Synchronized)
                        {
                            this.Undo(this, EventArgs.Empty);
                        }
                        else if (this.m_tasks[9] == null || this.m_tasks[9].IsCompleted)
                        {
                            this.m_tasks[9] = Task.Factory.StartNew(() =>
                            {
                                this.Undo(this, EventArgs.Empty);
                            });
                        }
                    }
                    break;
                case 24:
                    if (this.Redo != null)
                    {
                        if (this.Synchronized)
                        {
                            this.Redo(this, EventArgs.Empty);
                        }
                        else if (this.m_tasks[10] == null || this.m_tasks[10].IsCompleted)
                        {
                            this.m_tasks[10] = Task.Factory.StartNew(() =>
                            {
                                this.Redo(this, EventArgs.Empty);
                            });
                        }
                    }
                    break;
                default:
                    // Unlisted codes raise nothing.
                    rlt = null;
                    break;
            }
            return rlt;
        }

        #region "IPXVieEventListener"
        /// <summary>
        /// シーンビューをクリック(押して離した場合)
        /// </summary>
        public event EventHandler<PXEventArgs.ViewMouse> MouseClick;

        /// <summary>
        /// シーンビューをダブルクリック
        /// </summary>
        public event EventHandler<PXEventArgs.ViewMouse> MouseDoubleClick;

        /// <summary>
        /// シーンビューでのマウス移動
        /// </summary>
        public event EventHandler<PXEventArgs.ViewMouse> MouseMove;

        /// <summary>
        /// シーンビューでのマウス押下
        /// </summary>
        public event EventHandler<PXEventArgs.ViewMouse> MouseDown;

        /// <summary>
        /// シーンビューでのマウス離し
        /// </summary>
        public event EventHandler<PXEventArgs.ViewMouse> MouseUp;

        /// <summary>
        /// シーンビューでのマウスホイール
        /// </summary>
        public event EventHandler<PXEventArgs.ViewMouse> MouseWheel;

        /// <summary>
        /// シーンビューでのキー押下
        /// </summary>
        public event EventHandler<KeyEventArgs> KeyDown;

        /// <summary>
        /// シーンビューでのキー離し
        /// </summary>
        public event EventHandler<KeyEventArgs> KeyUp;

        /// <summary>
        /// 選択オブジェクトの変更
        /// </summary>
        public event EventHandler<PXEventArgs.ViewObjectSelected> ObjectSelected;

        /// <summary>
        /// モデルの更新
        /// </summary>
        public event EventHandler ModelUpdated;

        /// <summary>
        /// UNDO通知
        /// </summary>
        public event EventHandler Undo;

        /// <summary>
        /// REDO通知
        /// </summary>
        public event EventHandler Redo;
        #endregion
    }
}
