/*
 * Turns numbered mouse events for one UI model into nine .NET events, and keeps the host told
 * which of those events currently have subscribers. Each event has a private delegate and a
 * subscription counter. Every add or remove changes the counter and at once sends the whole flag
 * set from GetEventState through the connector, tagged with the model's ID. OnEvent maps codes
 * 1011 to 1019 to the matching Invoke method. It calls that method inline when Synchronized is
 * set; otherwise it runs it on a background task kept in that event's slot of m_tasks. The Invoke
 * methods also test the counters, so delivery follows the same counts that are reported to the
 * host.
 */
namespace PXCPlugin.Event
{
    using System;
    using System.Threading.Tasks;
    using PXCPlugin.UIModel;

    /// <summary>
    /// PXUIModelEventListener
    /// </summary>
    internal class PXUIModelEventListener : PXEventListener, IPXUIModelEventListener
    {
        /// <summary>
        /// EventFlags
        /// </summary>
        [Flags]
        public enum EventFlags : ushort
        {
            /// <summary>
            /// GetEventState sends these bits to the host as a ushort. The nine flags use bits 0 to
            /// 8 only, so a combined value never exceeds 511, which is all nine set.
            /// </summary>
            None = 0,
            MouseOver = 1 << 0,
            MouseDown = 1 << 1,
            MouseUp = 1 << 2,
            MouseEnter = 1 << 3,
            MouseLeave = 1 << 4,
            MouseDrag = 1 << 5,
            MouseDragEnd = 1 << 6,
            MouseClick = 1 << 7,
            MouseDoubleClick = 1 << 8,
        }

        /// <summary>
        /// PXUIModelオブジェクト
        /// </summary>
        public PXUIModel UIModel { get; private set; }

        /// <summary>
        /// 識別キー
        /// </summary>
        public uint Key { get; private set; }

        /// <summary>
        /// MouseOver 登録数
        /// </summary>
        private int m_mouseOverCount = 0;

        /// <summary>
        /// MouseOverイベント
        /// </summary>
        public event EventHandler<PXEventArgs.UIModelMouse> MouseOver
        {
            // Each add counts one subscription, so adding the same handler twice counts two, and
            // the delegate then calls it twice. The host is notified on every add, not only on the
            // first one that turns the bit on.
            add
            {
                this._MouseOver += value;
                this.m_mouseOverCount++;
                // This runs after the counter has changed, so GetEventState already includes the
                // new subscriber. It reads UIModel.ID, which the constructor provides.
                this.SendUIModelEventChanged();
            }
            // Each remove call lowers the counter by one and sends the recomputed flags. The
            // MouseOver bit is cleared only once the count is back to zero.
            remove
            {
                this._MouseOver -= value;
                this.m_mouseOverCount--;
                this.SendUIModelEventChanged();
            }
        }
        /// <summary>
        /// Backing delegate for the custom accessors above. Nothing outside reaches it except
        /// OnEvent, through InvokeMouseOver.
        /// </summary>
        private EventHandler<PXEventArgs.UIModelMouse> _MouseOver;
        private void InvokeMouseOver(object sender, PXEventArgs.UIModelMouse e)
        {
            // The counter, not a null test on the delegate, decides whether to raise the event.
            // Delivery therefore matches the bit reported to the host.
            if (this.m_mouseOverCount > 0)
            {
                this._MouseOver(sender, e);
            }
        }

        /// <summary>
        /// MouseDown 登録数
        /// </summary>
        private int m_mouseDownCount = 0;

        /// <summary>
        /// MouseDownイベント
        /// </summary>
        public event EventHandler<PXEventArgs.UIModelMouse> MouseDown
        {
            // Same counting and notification scheme as MouseOver, here driving the MouseDown bit
            // (value 2).
            add
            {
                this._MouseDown += value;
                this.m_mouseDownCount++;
                this.SendUIModelEventChanged();
            }
            remove
            {
                this._MouseDown -= value;
                this.m_mouseDownCount--;
                this.SendUIModelEventChanged();
            }
        }
        private EventHandler<PXEventArgs.UIModelMouse> _MouseDown;
        private void InvokeMouseDown(object sender, PXEventArgs.UIModelMouse e)
        {
            if (this.m_mouseDownCount > 0)
            {
                this._MouseDown(sender, e);
            }
        }

        /// <summary>
        /// MouseUp 登録数
        /// </summary>
        private int m_mouseUpCount = 0;

        /// <summary>
        /// MouseUpイベント
        /// </summary>
        public event EventHandler<PXEventArgs.UIModelMouse> MouseUp
        {
            // Same scheme, driving the MouseUp bit (value 4).
            add
            {
                this._MouseUp += value;
                this.m_mouseUpCount++;
                this.SendUIModelEventChanged();
            }
            remove
            {
                this._MouseUp -= value;
                this.m_mouseUpCount--;
                this.SendUIModelEventChanged();
            }
        }
        private EventHandler<PXEventArgs.UIModelMouse> _MouseUp;
        private void InvokeMouseUp(object sender, PXEventArgs.UIModelMouse e)
        {
            if (this.m_mouseUpCount > 0)
            {
                this._MouseUp(sender, e);
            }
        }

        /// <summary>
        /// MouseEnter 登録数
        /// </summary>
        private int m_mouseEnterCount = 0;

        /// <summary>
        /// MouseEnterイベント
        /// </summary>
        public event EventHandler<PXEventArgs.UIModelMouse> MouseEnter
        {
            // Same scheme, driving the MouseEnter bit (value 8).
            add
            {
                this._MouseEnter += value;
                this.m_mouseEnterCount++;
                this.SendUIModelEventChanged();
            }
            remove
            {
                this._MouseEnter -= value;
                this.m_mouseEnterCount--;
                this.SendUIModelEventChanged();
            }
        }
        private EventHandler<PXEventArgs.UIModelMouse> _MouseEnter;
        private void InvokeMouseEnter(object sender, PXEventArgs.UIModelMouse e)
        {
            if (this.m_mouseEnterCount > 0)
            {
                this._MouseEnter(sender, e);
            }
        }

        /// <summary>
        /// MouseLeave 登録数
        /// </summary>
        private int m_mouseLeaveCount = 0;

        /// <summary>
        /// MouseLeaveイベント
        /// </summary>
        public event EventHandler<PXEventArgs.UIModelMouse> MouseLeave
        {
            // Same scheme, driving the MouseLeave bit (value 16).
            add
            {
                this._MouseLeave += value;
                this.m_mouseLeaveCount++;
                this.SendUIModelEventChanged();
            }
            remove
            {
                this._MouseLeave -= value;
                this.m_mouseLeaveCount--;
                this.SendUIModelEventChanged();
            }
        }
        private EventHandler<PXEventArgs.UIModelMouse> _MouseLeave;
        private void InvokeMouseLeave(object sender, PXEventArgs.UIModelMouse e)
        {
            if (this.m_mouseLeaveCount > 0)
            {
                this._MouseLeave(sender, e);
            }
        }

        /// <summary>
        /// MouseDrag 登録数
        /// </summary>
        private int m_mouseDragCount = 0;

        /// <summary>
        /// MouseDragイベント
        /// </summary>
        public event EventHandler<PXEventArgs.UIModelMouseDrag> MouseDrag
        {
            // Same scheme, driving the MouseDrag bit (value 32). Handlers here receive
            // UIModelMouseDrag arguments instead of UIModelMouse.
            add
            {
                this._MouseDrag += value;
                this.m_mouseDragCount++;
                this.SendUIModelEventChanged();
            }
            remove
            {
                this._MouseDrag -= value;
                this.m_mouseDragCount--;
                this.SendUIModelEventChanged();
            }
        }
        private EventHandler<PXEventArgs.UIModelMouseDrag> _MouseDrag;
        private void InvokeMouseDrag(object sender, PXEventArgs.UIModelMouseDrag e)
        {
            if (this.m_mouseDragCount > 0)
            {
                this._MouseDrag(sender, e);
            }
        }

        /// <summary>
        /// MouseDragEnd 登録数
        /// </summary>
        private int m_mouseDragEndCount = 0;

        /// <summary>
        /// MouseDragEndイベント
        /// </summary>
        public event EventHandler<PXEventArgs.UIModelMouseDrag> MouseDragEnd
        {
            // Same scheme, driving the MouseDragEnd bit (value 64), also with UIModelMouseDrag
            // arguments.
            add
            {
                this._MouseDragEnd += value;
                this.m_mouseDragEndCount++;
                this.SendUIModelEventChanged();
            }
            remove
            {
                this._MouseDragEnd -= value;
                this.m_mouseDragEndCount--;
                this.SendUIModelEventChanged();
            }
        }
        private EventHandler<PXEventArgs.UIModelMouseDrag> _MouseDragEnd;
        private void InvokeMouseDragEnd(object sender, PXEventArgs.UIModelMouseDrag e)
        {
            if (this.m_mouseDragEndCount > 0)
            {
                this._MouseDragEnd(sender, e);
            }
        }

        /// <summary>
        /// MouseClick 登録数
        /// </summary>
        private int m_mouseClickCount = 0;

        /// <summary>
        /// MouseClickイベント
        /// </summary>
        public event EventHandler<PXEventArgs.UIModelMouse> MouseClick
        {
            // Same scheme, driving the MouseClick bit (value 128).
            add
            {
                this._MouseClick += value;
                this.m_mouseClickCount++;
                this.SendUIModelEventChanged();
            }
            remove
            {
                this._MouseClick -= value;
                this.m_mouseClickCount--;
                this.SendUIModelEventChanged();
            }
        }
        private EventHandler<PXEventArgs.UIModelMouse> _MouseClick;
        private void InvokeMouseClick(object sender, PXEventArgs.UIModelMouse e)
        {
            if (this.m_mouseClickCount > 0)
            {
                this._MouseClick(sender, e);
            }
        }

        /// <summary>
        /// MouseDoubleClick 登録数
        /// </summary>
        private int m_mouseDoubleClickCount = 0;

        /// <summary>
        /// MouseDoubleClickイベント
        /// </summary>
        public event EventHandler<PXEventArgs.UIModelMouse> MouseDoubleClick
        {
            // Same scheme, driving the MouseDoubleClick bit (value 256), the highest flag.
            add
            {
                this._MouseDoubleClick += value;
                this.m_mouseDoubleClickCount++;
                this.SendUIModelEventChanged();
            }
            remove
            {
                this._MouseDoubleClick -= value;
                this.m_mouseDoubleClickCount--;
                this.SendUIModelEventChanged();
            }
        }
        private EventHandler<PXEventArgs.UIModelMouse> _MouseDoubleClick;
        private void InvokeMouseDoubleClick(object sender, PXEventArgs.UIModelMouse e)
        {
            if (this.m_mouseDoubleClickCount > 0)
            {
                this._MouseDoubleClick(sender, e);
            }
        }

        /// <summary>
        /// ActiveEventFlagsを取得
        /// </summary>
        /// <returns></returns>
        public ushort GetEventState()
        {
            // Builds the bit set from scratch on each call: every counter above zero sets its
            // flag, and zero counters leave their bit clear. Example: one MouseDown and two
            // MouseClick subscribers give 2 | 128 = 130. With no subscribers the result is 0.
            ushort value = 0;
            if (this.m_mouseOverCount > 0) value |= (ushort)EventFlags.MouseOver;
            if (this.m_mouseDownCount > 0) value |= (ushort)EventFlags.MouseDown;
            if (this.m_mouseUpCount > 0) value |= (ushort)EventFlags.MouseUp;
            if (this.m_mouseEnterCount > 0) value |= (ushort)EventFlags.MouseEnter;
            if (this.m_mouseLeaveCount > 0) value |= (ushort)EventFlags.MouseLeave;
            if (this.m_mouseDragCount > 0) value |= (ushort)EventFlags.MouseDrag;
            if (this.m_mouseDragEndCount > 0) value |= (ushort)EventFlags.MouseDragEnd;
            if (this.m_mouseClickCount > 0) value |= (ushort)EventFlags.MouseClick;
            if (this.m_mouseDoubleClickCount > 0) value |= (ushort)EventFlags.MouseDoubleClick;
            return value;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="c"></param>
        /// <param name="uim"></param>
        /// <param name="key"></param>
        public PXUIModelEventListener(PXEventConnector c, PXUIModel uim, uint key)
            : base(c, 9)
        {
            // The 9 passed to the base matches the nine task slots, 0 to 8, that OnEvent uses, one
            // per event. UIModel must be set before the first subscription, because each add and
            // remove calls SendUIModelEventChanged, which reads its ID.
            this.UIModel = uim;
            this.Key = key;
        }

        /// <summary>
        /// イベント処理
        /// </summary>
        /// <param name="n"></param>
        /// <param name="d"></param>
        /// <returns></returns>
        public override object OnEvent(int n, object d)
        {
            // A recognised code is echoed back as the result. The default branch turns the result
            // into null, so a null return marks a code this listener does not handle.
            object rlt = n;
            switch (n)
            {
                // Codes follow the EventFlags order: 1011 is MouseOver with task slot 0, counting
                // up to 1019, MouseDoubleClick with slot 8.
                case 1011:
                    // When Synchronized is set, handlers run on the caller's thread and finish
                    // before OnEvent returns. Otherwise they run on a background task, one per
                    // event at a time.
                    if (this.Synchronized)
                    {
                        this.InvokeMouseOver(this, PXEventArgs.UIModelMouse.FromData(d));
                    }
                    else if (this.m_tasks[0] == null || this.m_tasks[0].IsCompleted)
                    {
                        // A new task starts only when the slot is empty or its previous task has
                        // finished. An event that arrives while its handler is still running is
                        // therefore dropped, not queued. The finished task is disposed before its
                        // slot is reused.
                        if (this.m_tasks[0] != null) this.m_tasks[0].Dispose();
                        this.m_tasks[0] = Task.Factory.StartNew(() =>
                        {
                            // The lambda captures d, so FromData builds the arguments on the
                            // worker thread rather than the caller's.
                            this.InvokeMouseOver(this, PXEventArgs.UIModelMouse.FromData(d));
                        });
                    }
                    break;
                case 1012:
                    if (this.Synchronized)
                    {
                        this.InvokeMouseDown(this, PXEventArgs.UIModelMouse.FromData(d));
                    }
                    else if (this.m_tasks[1] == null || this.m_tasks[1].IsCompleted)
                    {
                        if (this.m_tasks[1] != null) this.m_tasks[1].Dispose();
                        this.m_tasks[1] = Task.Factory.StartNew(() =>
                        {
                            this.InvokeMouseDown(this, PXEventArgs.UIModelMouse.FromData(d));
                        });
                    }
                    break;
                case 1013:
                    if (this.Synchronized)
                    {
                        this.InvokeMouseUp(this, PXEventArgs.UIModelMouse.FromData(d));
                    }
                    else if (this.m_tasks[2] == null || this.m_tasks[2].IsCompleted)
                    {
                        if (this.m_tasks[2] != null) this.m_tasks[2].Dispose();
                        this.m_tasks[2] = Task.Factory.StartNew(() =>
                        {
                            this.InvokeMouseUp(this, PXEventArgs.UIModelMouse.FromData(d));
                        });
                    }
                    break;
                case 1014:
                    if (this.Synchronized)
                    {
                        this.InvokeMouseEnter(this, PXEventArgs.UIModelMouse.FromData(d));
                    }
                    else if (this.m_tasks[3] == null || this.m_tasks[3].IsCompleted)
                    {
                        if (this.m_tasks[3] != null) this.m_tasks[3].Dispose();
                        this.m_tasks[3] = Task.Factory.StartNew(() =>
                        {
                            this.InvokeMouseEnter(this, PXEventArgs.UIModelMouse.FromData(d));
                        });
                    }
                    break;
                case 1015:
                    if (this.Synchronized)
                    {
                        this.InvokeMouseLeave(this, PXEventArgs.UIModelMouse.FromData(d));
                    }
                    else if (this.m_tasks[4] == null || this.m_tasks[4].IsCompleted)
                    {
                        if (this.m_tasks[4] != null) this.m_tasks[4].Dispose();
                        this.m_tasks[4] = Task.Factory.StartNew(() =>
                        {
                            this.InvokeMouseLeave(this, PXEventArgs.UIModelMouse.FromData(d));
                        });
                    }
                    break;
                // The drag codes 1016 and 1017 decode d with UIModelMouseDrag.FromData. The other
                // seven codes use UIModelMouse.FromData.
                case 1016:
                    if (this.Synchronized)
                    {
                        this.InvokeMouseDrag(this, PXEventArgs.UIModelMouseDrag.FromData(d));
                    }
                    else if (this.m_tasks[5] == null || this.m_tasks[5].IsCompleted)
                    {
                        if (this.m_tasks[5] != null) this.m_tasks[5].Dispose();
                        this.m_tasks[5] = Task.Factory.StartNew(() =>
                        {
                            this.InvokeMouseDrag(this, PXEventArgs.UIModelMouseDrag.FromData(d));
                        });
                    }
                    break;
                case 1017:
                    if (this.Synchronized)
                    {
                        this.InvokeMouseDragEnd(this, PXEventArgs.UIModelMouseDrag.FromData(d));
                    }
                    else if (this.m_tasks[6] == null || this.m_tasks[6].IsCompleted)
                    {
                        if (this.m_tasks[6] != null) this.m_tasks[6].Dispose();
                        this.m_tasks[6] = Task.Factory.StartNew(() =>
                        {
                            this.InvokeMouseDragEnd(this, PXEventArgs.UIModelMouseDrag.FromData(d));
                        });
                    }
                    break;
                case 1018:
                    if (this.Synchronized)
                    {
                        this.InvokeMouseClick(this, PXEventArgs.UIModelMouse.FromData(d));
                    }
                    else if (this.m_tasks[7] == null || this.m_tasks[7].IsCompleted)
                    {
                        if (this.m_tasks[7] != null) this.m_tasks[7].Dispose();
                        this.m_tasks[7] = Task.Factory.StartNew(() =>
                        {
                            this.InvokeMouseClick(this, PXEventArgs.UIModelMouse.FromData(d));
                        });
                    }
                    break;
                case 1019:
                    if (this.Synchronized)
                    {
                        this.InvokeMouseDoubleClick(this, PXEventArgs.UIModelMouse.FromData(d));
                    }
                    else if (this.m_tasks[8] == null || this.m_tasks[8].IsCompleted)
                    {
                        if (this.m_tasks[8] != null) this.m_tasks[8].Dispose();
                        this.m_tasks[8] = Task.Factory.StartNew(() =>
                        {
                            this.InvokeMouseDoubleClick(this, PXEventArgs.UIModelMouse.FromData(d));
                        });
                    }
                    break;
                default:
                    // Unknown codes invoke nothing and return null.
                    rlt = null;
                    break;
            }
            return rlt;
        }

        /// <summary>
        /// ActiveEventFlagsを送信
        /// </summary>
        private void SendUIModelEventChanged()
        {
            // Sends the complete current flag set rather than the single bit that changed, tagged
            // with the model's ID, so each message carries the full state by itself.
            this.m_connector.SendUIModelEventChanged(this.UIModel.ID, this.GetEventState());
        }
    }
}
