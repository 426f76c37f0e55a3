/*
 * Routes editor events to a set of registered connectors and tracks which UI model IDs plugins
 * want mouse events for. PXConnectorTable holds the connectors and passes one call to each of
 * them. PXEventManager sends view, key, selection and UI model mouse events through that table and
 * adds up the int each connector returns. It also listens to a PXCPluginConnector: on
 * listener-changed notices it asks every connector again for listener counts and model IDs, and
 * keeps one flag set per ID in UsedUIModelID. Drag handling stores a start key, screen point and
 * vector per mouse button on mouse down, then reports drag and drag-end events relative to that
 * start.
 */
using PEPlugin.SDX;
using PmxLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace PXCPlugin.Event
{
    /// <summary>
    /// Holds connectors without duplicates; each connector is paired with an int that callers may
    /// pass to AddConnector.
    /// </summary>
    class PXConnectorTable
    {
        private Dictionary<IPXConnector, int> m_cnTable;

        public PXConnectorTable()
        {
            m_cnTable = new Dictionary<IPXConnector, int>();
        }

        /// <summary>
        /// 登録されているコネクタを列挙します
        /// </summary>
        public IEnumerable<IPXConnector> Connectors()
        {
            // Enumeration is lazy and walks the live key collection, so adding or removing a
            // connector while a caller is still iterating throws InvalidOperationException.
            foreach (var d in this.m_cnTable.Keys)
            { 
                yield return d;
            }
        }

        /// <summary>
        /// A connector that is already present is left untouched, so its stored int keeps the first
        /// value given.
        /// </summary>
        public void AddConnector(IPXConnector c, int v = 0)
        {
            if (this.m_cnTable.ContainsKey(c))
            {
                return;
            }
            this.m_cnTable.Add(c, v);
        }

        /// <summary>
        /// Removing a connector that is not registered does nothing.
        /// </summary>
        public void RemoveConnector(IPXConnector c)
        {
            if (!this.m_cnTable.ContainsKey(c))
            {
                return;
            }
            this.m_cnTable.Remove(c);
        }

        /// <summary>
        /// Sends message number n with payload d to each connector in turn and yields each reply.
        /// Nothing is sent until the result is enumerated, so a caller that stops early reaches
        /// fewer connectors; the Sum calls in PXEventManager enumerate fully.
        /// </summary>
        public IEnumerable<object> Connect(int n, object d)
        {
            foreach (var c in this.m_cnTable.Keys)
            {
                // ここで接続自体は行なう, シーケンスに対して処理してほしくないなら
                // 無視してもいいしエラーを投げてもいい
                object retData = c.Connect(n, d);
                yield return retData;
            }
        }
    }

    /// <summary>
    /// Must be built with the plugin connector whose Event it listens to; the listener counts and
    /// UsedUIModelID are only refreshed when that connector raises the matching change notices.
    /// </summary>
    class PXEventManager
    {   
        #region 共通処理 

        /// <summary>
        /// 接続コネクタ
        /// </summary>
        public PXConnectorTable EventConnector
        {
            get;
            private set;
        }

        /// <summary>
        /// 登録されているNop以外の ViewEvent リスナの数
        /// </summary>
        public int ViewListenerCount
        {
            get;
            private set;
        }

        /// <summary>
        /// モデル ID を受け取る UIModel リスナの数
        /// </summary>
        public int UIModelListenerCount
        {
            get;
            private set;
        }

        /// <summary>
        /// 利用しているモデル ID と その設定フラグの状態
        /// </summary>
        public Dictionary<uint, UIModeEventState> UsedUIModelID
        {
            get;
            private set;
        }

        /// <summary>
        /// 最後に呼んだキーイベントが処理された
        /// (リストの処理で SendKey に1つでも - があると true)
        /// </summary>
        public bool KeyEventHandled
        {
            get;
            private set;
        }

        /// <summary>
        /// モデルイベントのリスナの状態を変更通達
        /// <param name="id">モデル ID</param>
        /// <param name="f">設定フラグ</param>
        /// </summary>
        public void UpdateEventState(uint id, ushort f)
        {
            // Unknown IDs are ignored, so only IDs learned during a UIModelListenerChanged refresh
            // can gain flags.
            if (!this.UsedUIModelID.ContainsKey(id))
            {
                return;
            }
            // Flags are OR-ed into the stored state, so a bit once set stays set for that ID; e.g.
            // stored 0x01 followed by f = 0x20 leaves both MouseOver and MouseDrag on. Only a
            // refresh that drops the ID and a later one that adds it again start it from zero.
            var key = new UIModeEventState(id, f);
            this.UsedUIModelID[id].OrFlags(key);
        }

        /// <summary>
        /// モデルイベントのリスナが有効なら true
        /// </summary>
        public bool UIModelEventEnable()
        {
            // With no IDs registered the answer is false; otherwise it is true as soon as any ID
            // has at least one flag set.
            if (UsedUIModelID.Keys.Count <= 0)
            {
                return false;
            }
            foreach (var key in UsedUIModelID.Values)
            {
                if (key.Enable)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// イベント処理の初期化
        /// </summary>
        /// <param name="c">プラグイン接続コネクタ</param>
        public PXEventManager(PXCPluginConnector c)
        {
            // The three drag states are created here so EnableDragFlag and the drag methods never
            // meet null; UIModelPrePosKey starts as ID 0 and material key 0, whose Enable is
            // false.
            this.EventConnector = new PXConnectorTable();
            this.ViewListenerCount = 0;
            this.UIModelListenerCount = 0;
            this.UsedUIModelID = new Dictionary<uint, PXEventManager.UIModeEventState>();
            this.UIModelPrePosKey = new UIModelMaterialKey();
            this.KeyEventHandled = false;
            this.LButtonDragState = new UIModelDragState();
            this.RButtonDragState = new UIModelDragState();
            this.MButtonDragState = new UIModelDragState();
            // This subscription is what keeps ViewListenerCount, UIModelListenerCount and
            // UsedUIModelID in step with the plugin connector's notices.
            c.Event += this.EventProc_CPluginConnect;
        }

        public void SetConnector(IPXConnector c)
        {
            this.EventConnector.AddConnector(c);
        }

        public void RemoveConnector(IPXConnector c)
        {
            this.EventConnector.RemoveConnector(c);
        }

        private void EventProc_CPluginConnect(object sender, PXCPluginConnectorEventArgs e)
        {
            try
            {
                // e.ID carries a PXCPluginConnectorID number; any ID other than the three handled
                // below falls through with no effect.
                var psrc = (PXCPluginConnectorID)e.ID;
                switch (psrc)
                {
                    case PXCPluginConnectorID.ViewListenerChanged:
                        // Each connector reports its own view listener count as a boxed int; the
                        // total replaces the old count rather than adding to it.
                        int sum = 0;
                        foreach (var c in this.EventConnector.Connectors())
                        {
                            sum += (int)c.Connect((int)PXConnectorID.GetViewListenerCount, null);
                        }
                        this.ViewListenerCount = sum;
                        break;
                    case PXCPluginConnectorID.UIModelListenerChanged:
                        int usum = 0;
                        // A new table is built so that IDs no longer reported by any connector
                        // drop out, while IDs still reported keep their existing state object and
                        // flags.
                        Dictionary<uint, PXEventManager.UIModeEventState> uids = new Dictionary<uint, PXEventManager.UIModeEventState>();
                        foreach (var c in this.EventConnector.Connectors())
                        {
                            // モデル ID と リスナイベントのフラグの設定のセットを受け取る
                            object[] tmp = (object[])c.Connect((int)PXConnectorID.GetUIModelListenerCount, null);
                            // The reply layout is object[] { int listener count, uint[] model IDs
                            // }; a reply of another shape throws, and the catch below ends the
                            // refresh without a message, leaving the counts and table as they were
                            // at that point.
                            usum += (int)tmp[0];

                            // モデル ID と リスナイベントのフラグのセット
                            foreach (uint d in (uint[])tmp[1])
                            {
                                // An ID reported by several connectors is added once; e.g. replies
                                // {1, [5, 7]} and {2, [7, 9]} give a count of 3 and the IDs 5, 7
                                // and 9.
                                if (!uids.ContainsKey(d))
                                {
                                    // Reusing the existing state keeps the flags set earlier by
                                    // UIModelEventChanged; new IDs start with every flag off.
                                    if (this.UsedUIModelID.ContainsKey(d))
                                    {
                                        uids.Add(d, this.UsedUIModelID[d]);
                                    }
                                    else
                                    {
                                        uids.Add(d, new UIModeEventState(d, 0x00));
                                    }
                                }
                            }
                        }
                        this.UIModelListenerCount = usum;
                        // The same dictionary instance is cleared and refilled rather than
                        // replaced, so anyone holding the UsedUIModelID reference sees the new
                        // contents.
                        this.UsedUIModelID.Clear();
                        foreach (uint d in uids.Keys)
                        {
                            this.UsedUIModelID.Add(d, uids[d]);
                        }
                        break;
                    case PXCPluginConnectorID.UIModelEventChanged:
                        // The payload is object[] { uint model ID, ushort flag bits }, the same
                        // layout that UIModeEventState.FromData reads.
                        object[] o = (object[])e.Data;
                        uint uid = (uint)o[0];
                        if (this.UsedUIModelID.ContainsKey(uid))
                        {
                            this.UpdateEventState(uid, (ushort)o[1]);
                        }
                        break;
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region イベントを呼ぶ処理

        /// <summary>
        /// 各コネクタの戻り値の合計を返します
        /// </summary>
        public int CallEvent_Proc(PXEventType type)
        {
            if (this.EventConnector == null)
            {
                return 0;
            }

            // Each connector must return a boxed int or the cast throws; Sum enumerates the lazy
            // Connect, so every connector is called before the total is returned.
            return this.EventConnector.Connect((int)type, null).Sum(x => (int)x);
        }

        /// <summary>
        /// 各コネクタの戻り値の合計を返します
        /// </summary>
        public int CallEvent_ObjectSelectedProc(byte flag)
        {
            if (this.EventConnector == null)
            {
                return 0;
            }

            // イベント ObjectSelected に フラグ flag を 送りつける
            return this.EventConnector.Connect((int)PXConnectorID.ObjectSelected, flag).Sum(x => (int)x);
        }

        /// <summary>
        /// 各コネクタの戻り値の合計を返します
        /// </summary>
        public int CallEvent_ViewMouseProc(PXEventType type, System.Windows.Forms.MouseEventArgs e, ref SlimDX.Vector3 vp)
        {
            if (this.EventConnector == null)
            {
                return 0;
            }

            // type を送る
            // e.Button を int にして送る
            // Clicks を送る
            // X Y を送る
            // Delta を送る
            object[] data = new object[]
            {
                (int)e.Button,
                e.Clicks,
                e.X,
                e.Y,
                e.Delta,
                BitConverterAp.GetBytes(vp).ToArray()
            };

            // The positions are fixed for receivers: 0 button, 1 clicks, 2 X, 3 Y, 4 wheel delta,
            // 5 vp as bytes from BitConverterAp. This method reads vp but does not change it.
            return this.EventConnector.Connect((int)type, data).Sum(x => (int)x);
        }

        /// <summary>
        /// 各コネクタの戻り値のうち 0 以上のものの合計を返します
        /// </summary>
        public int CallEvent_ViewKeyProc(PXEventType type, System.Windows.Forms.KeyEventArgs e)
        {
            if (this.EventConnector == null)
            {
                return 0;
            }

            var retData = this.EventConnector.Connectors();
            int sum = 0;
            // Reset on every call so the flag describes only this key event.
            this.KeyEventHandled = false;

            // key 情報 を int にして送る
            foreach (var d in retData)
            {
                // Each connector gets the key code and its modifiers as one int taken from
                // KeyData.
                int ret = (int)d.Connect((int)type, (int)e.KeyData);
                // リストで - となった値があると KeyEventHandled を true にする
                if (ret < 0)
                {
                    this.KeyEventHandled = true;
                }
                else
                {
                    // Negative replies are left out of the sum; e.g. replies 2, -1 and 3 return 5
                    // and set KeyEventHandled.
                    sum += ret;
                }
            }
            return sum;
        }

        #endregion

        #region UIモデル専用
        /// <summary>
        /// Hit-test callback set through SetPosToUIModelKeyProc; it stays null until then.
        /// </summary>
        private Func<System.Drawing.Point, UIModelMaterialKey> m_posToUIModelKeyProc;

        /// <summary>
        /// マウス位置から呼ばれる関数を指定
        /// </summary>
        public void SetPosToUIModelKeyProc(Func<System.Drawing.Point, UIModelMaterialKey> proc)
        {
            // Passing null makes GetUIModelMaterialKey return null again.
            this.m_posToUIModelKeyProc = proc;
        }

        /// <summary>
        /// マウス位置から UIModelMaterialKey を取得. proc が無いと null が帰ります
        /// </summary>
        public UIModelMaterialKey GetUIModelMaterialKey(System.Drawing.Point p)
        {
            if (this.m_posToUIModelKeyProc == null)
            {
                return null;
            }
            return this.m_posToUIModelKeyProc(p);
        }

        /// <summary>
        /// マウスオーバー時の素材情報
        /// </summary>
        public UIModelMaterialKey UIModelPrePosKey
        {
            // Callers may replace this freely; it starts as a key with ID 0, whose Enable is
            // false.
            get;
            set;
        }

        /// <summary>
        /// 左ボタンドラッグの実行の情報
        /// </summary>
        public UIModelDragState LButtonDragState
        {
            get;
            private set;
        }

        /// <summary>
        /// 右ボタンドラッグの実行の情報
        /// </summary>
        public UIModelDragState RButtonDragState
        {
            get;
            private set;
        }

        /// <summary>
        /// 中ボタンドラッグの実行の情報
        /// </summary>
        public UIModelDragState MButtonDragState
        {
            get;
            private set;
        }

        /// <summary>
        /// UIModelのドラッグ処理を行なっている場合は true
        /// </summary>
        public bool EnableDragFlag
        {
            get
            {
                // Each button keeps its own state, so drags on more than one button can run at
                // once and any one of them makes this true.
                return LButtonDragState.DragFlag || RButtonDragState.DragFlag || MButtonDragState.DragFlag;
            }
        }

        /// <summary>
        /// UIModelドラッグの開始処理
        /// </summary>
        public void UIModelDrag_MouseDown(UIModelMaterialKey key, MouseEventArgs e, ref SlimDX.Vector3 vp)
        {
            // A key with ID 0 or material key 0 starts no drag, so later move and up events for
            // that button send nothing.
            if (!key.Enable)
            {
                return;
            }
            // Only the button in e.Button is recorded, and its start key, point and vector are
            // kept until that button's mouse up; a second mouse down on the same button before
            // then overwrites the start.
            if (e.Button == MouseButtons.Left)
            {
                this.LButtonDragState.DragFlag = true;
                this.LButtonDragState.UIModelDragStartKey = key;
                this.LButtonDragState.StPoint = e.Location;
                this.LButtonDragState.StVPoint = vp;
            }
            if (e.Button == MouseButtons.Right)
            {
                this.RButtonDragState.DragFlag = true;
                this.RButtonDragState.UIModelDragStartKey = key;
                this.RButtonDragState.StPoint = e.Location;
                this.RButtonDragState.StVPoint = vp;
            }
            if (e.Button == MouseButtons.Middle)
            {
                this.MButtonDragState.DragFlag = true;
                this.MButtonDragState.UIModelDragStartKey = key;
                this.MButtonDragState.StPoint = e.Location;
                this.MButtonDragState.StVPoint = vp;
            }
        }

        /// <summary>
        /// マウスドラッグ中にドラッグのイベントを呼ぶ
        /// </summary>
        public int UIModelDrag_MouseMove(UIModelMaterialKey key, MouseEventArgs e, ref SlimDX.Vector3 vp, bool callEv = true)
        {
            // Every button with a drag in progress gets a UIModelMouseDrag event, whatever
            // e.Button is, and the replies are added together. Each event names the key stored at
            // mouse down for that button.
            int retvalue = 0;

            // ドラックイベントの送信
            if (LButtonDragState.DragFlag)
            {
                // With callEv false nothing is sent and the method returns 0.
                if (callEv)
                {
                    // The drag vector is relative to the mouse-down vector; e.g. a start of
                    // (1,0,0) and vp (3,2,0) give (2,2,0).
                    SlimDX.Vector3 dragVector = vp - LButtonDragState.StVPoint;
                    retvalue += this.CallEvent_UIModelMouseDragProc(
                        LButtonDragState.UIModelDragStartKey,
                        PXEventType.UIModelMouseDrag,
                        e, ref vp,
                        LButtonDragState.StPoint.X,
                        LButtonDragState.StPoint.Y,
                        dragVector);
                }
            }
            if (RButtonDragState.DragFlag)
            {
                if (callEv)
                {
                    SlimDX.Vector3 dragVector = vp - RButtonDragState.StVPoint;
                    retvalue += this.CallEvent_UIModelMouseDragProc(
                        RButtonDragState.UIModelDragStartKey,
                        PXEventType.UIModelMouseDrag,
                        e, ref vp,
                        RButtonDragState.StPoint.X,
                        RButtonDragState.StPoint.Y,
                        dragVector);
                }
            }
            if (MButtonDragState.DragFlag)
            {
                if (callEv)
                {
                    SlimDX.Vector3 dragVector = vp - MButtonDragState.StVPoint;
                    retvalue += this.CallEvent_UIModelMouseDragProc(
                        MButtonDragState.UIModelDragStartKey,
                        PXEventType.UIModelMouseDrag,
                        e, ref vp,
                        MButtonDragState.StPoint.X,
                        MButtonDragState.StPoint.Y,
                        dragVector);
                }
            }
            return retvalue;
        }

        /// <summary>
        /// マウスアップでドラッグを終了する
        /// </summary>
        public int UIModelDrag_MouseUp(UIModelMaterialKey key, MouseEventArgs e, ref SlimDX.Vector3 vp, bool callEv = true)
        {
            int retvalue = 0;
            // Only the released button's drag ends; drags on the other buttons keep running.
            if (e.Button == MouseButtons.Left && LButtonDragState.DragFlag)
            {
                if (callEv)
                {
                    SlimDX.Vector3 dragVector = vp - LButtonDragState.StVPoint;

                    // ドラック終了通知
                    retvalue += this.CallEvent_UIModelMouseDragProc(
                        LButtonDragState.UIModelDragStartKey,
                        PXEventType.UIModelMouseDragEnd,
                        e, ref vp,
                        LButtonDragState.StPoint.X,
                        LButtonDragState.StPoint.Y,
                        dragVector);
                }
                // The drag ends even when callEv is false, just without the UIModelMouseDragEnd
                // notice.
                LButtonDragState.DragFlag = false;
            }
            if (e.Button == MouseButtons.Right && RButtonDragState.DragFlag)
            {
                if (callEv)
                {
                    SlimDX.Vector3 dragVector = vp - RButtonDragState.StVPoint;
                    retvalue += this.CallEvent_UIModelMouseDragProc(
                        RButtonDragState.UIModelDragStartKey,
                        PXEventType.UIModelMouseDragEnd,
                        e, ref vp,
                        RButtonDragState.StPoint.X,
                        RButtonDragState.StPoint.Y,
                        dragVector);
                }
                RButtonDragState.DragFlag = false;
            }
            if (e.Button == MouseButtons.Middle && MButtonDragState.DragFlag)
            {
                if (callEv)
                {
                    SlimDX.Vector3 dragVector = vp - MButtonDragState.StVPoint;
                    retvalue += this.CallEvent_UIModelMouseDragProc(
                        MButtonDragState.UIModelDragStartKey,
                        PXEventType.UIModelMouseDragEnd,
                        e, ref vp,
                        MButtonDragState.StPoint.X,
                        MButtonDragState.StPoint.Y,
                        dragVector);
                }
                MButtonDragState.DragFlag = false;
            }

            return retvalue;
        }

        #region その他UIイベント(モデル当たり判定つき、イベントタイプ指定なし)
        /// <summary>
        /// 当たり判定のあったモデルのUIのイベントを送る
        /// </summary>
        public int CallEvent_UIModelMouseProc(UIModelMaterialKey key, PXEventType type, MouseEventArgs e, ref SlimDX.Vector3 vp)
        {
            if (this.EventConnector == null)
            {
                return 0;
            }
            // Splits the key into model ID and material key and forwards them to the overload
            // below.
            return this.CallEvent_UIModelMouseProc(type, key.ID, key.MaterialKey, e, ref vp);
        }

        /// <summary>
        /// 当たり判定のあったモデルのUIのイベントを送る
        /// </summary>
        public int CallEvent_UIModelMouseProc(PXEventType type, uint id, uint key, MouseEventArgs e, ref SlimDX.Vector3 vp)
        {
            if (this.EventConnector == null)
            {
                return 0;
            }

            // id
            // key
            // e.Button を int にして送る
            // Clicks を送る
            // X Y を送る
            // Delta を送る
            object[] data = new object[]
            {
                id,
                key,
                (int)e.Button,
                e.Clicks,
                e.X,
                e.Y,
                e.Delta,
                BitConverterAp.GetBytes(vp).ToArray()
            };

            // The layout is the view mouse layout shifted by two: 0 model ID, 1 material key, then
            // button, clicks, X, Y, delta and vp bytes at 2 to 7.
            return this.EventConnector.Connect((int)type, data).Sum(x => (int)x);
        }

        /// <summary>
        /// 当たり判定のあったモデルのUIのイベントを送る
        /// </summary>
        public int CallEvent_UIModelMouseDragProc(UIModelMaterialKey key, PXEventType type, MouseEventArgs e, ref SlimDX.Vector3 vp, int st_x, int st_y, SlimDX.Vector3 drag)
        {
            if (this.EventConnector == null)
            {
                return 0;
            }

            // Splits the key as CallEvent_UIModelMouseProc does, here for drag and drag-end
            // events.
            return this.CallEvent_UIModelMouseDragProc(type, key.ID, key.MaterialKey, e, ref vp, st_x, st_y, drag);
        }

        /// <summary>
        /// 当たり判定のあったモデルのUIのイベントを送る
        /// </summary>
        public int CallEvent_UIModelMouseDragProc(PXEventType type, uint id, uint key, MouseEventArgs e, ref SlimDX.Vector3 vp, int st_x, int st_y, SlimDX.Vector3 drag)
        {
            if (this.EventConnector == null)
            {
                return 0;
            }

            // id
            // key
            // e.Button を int にして送る
            // Clicks を送る
            // X Y を送る
            // Delta を送る
            // Vector クリック時のレイのm3d平面上の頂点を送る
            // start_x, start_y を送る
            // Vector クリック時のx, y ベクトルを送る
            object[] data = new object[]
            {
                id,
                key,
                (int)e.Button,
                e.Clicks,
                e.X,
                e.Y,
                e.Delta,
                BitConverterAp.GetBytes(vp).ToArray(),
                st_x,
                st_y,
                BitConverterAp.GetBytes(drag).ToArray()
            };

            // Indices 0 to 7 match CallEvent_UIModelMouseProc; 8 and 9 are the mouse-down screen X
            // and Y, and 10 is the drag vector as bytes.
            return this.EventConnector.Connect((int)type, data).Sum(x => (int)x);
        }

        #endregion

        #region 構造体

        /// <summary>
        /// モデルイベントのリスナが モデル個体 を受け取る際の設定フラグを保持します
        /// 送信先は モデル番号idで指定します
        /// </summary>
        public class UIModeEventState
        {
            /// <summary>
            /// モデル ID
            /// </summary>
            public uint ID;

            /// <summary>
            /// One bool per listener event; the flags constructor maps bits 0x01 to 0x40 onto these
            /// seven fields in this order.
            /// </summary>
            public bool MouseOver;
            public bool MouseDown;
            public bool MouseUp;
            public bool MouseEnter;
            public bool MouseLeave;
            public bool MouseDrag;
            public bool MouseDragFinish;

            public bool Enable
            {
                get
                {
                    // True if the ID wants any of the seven events.
                    return MouseOver | MouseDown | MouseUp | MouseEnter | MouseLeave | MouseDrag | MouseDragFinish;
                }
            }

            public UIModeEventState()
            {
            }

            /// <summary>
            /// Only the low seven bits of f are read; e.g. f = 0x0021 sets MouseOver and MouseDrag,
            /// while 0x0080 sets nothing.
            /// </summary>
            public UIModeEventState(uint id, ushort f)
            {
                this.ID = id;
                this.MouseOver = (f & 0x0001) > 0;
                this.MouseDown = (f & 0x0002) > 0;
                this.MouseUp = (f & 0x0004) > 0;
                this.MouseEnter = (f & 0x0008) > 0;
                this.MouseLeave = (f & 0x0010) > 0;
                this.MouseDrag = (f & 0x0020) > 0;
                this.MouseDragFinish = (f & 0x0040) > 0;
            }

            public bool OrFlags(UIModeEventState s)
            {
                // States for different IDs are never merged; the false return tells the caller
                // nothing changed.
                if (this.ID != s.ID)
                {
                    return false;
                }

                this.MouseOver |= s.MouseOver;
                this.MouseDown |= s.MouseDown;
                this.MouseUp |= s.MouseUp;
                this.MouseEnter |= s.MouseEnter;
                this.MouseLeave |= s.MouseLeave;
                this.MouseDrag |= s.MouseDrag;
                this.MouseDragFinish |= s.MouseDragFinish;
                return true;
            }
            
            /// <summary>
            /// Expects object[] { uint, ushort } holding exactly those boxed types; a boxed int in
            /// either slot makes the unboxing cast throw.
            /// </summary>
            public static UIModeEventState FromData(object data)
            {
                // 利用したプロトコル前提
                object[] o = (object[])data;
                return new UIModeEventState((uint)o[0], (ushort)o[1]);
            }
        }

        /// <summary>
        /// UIModelドラッグのクラス
        /// </summary>
        public class UIModelDragState
        {
            /// <summary>
            /// Set on mouse down with an enabled key and cleared on the matching mouse up.
            /// </summary>
            public bool DragFlag;
            public UIModelMaterialKey UIModelDragStartKey;
            /// <summary>
            /// Screen point and 3D vector at mouse down; drag events report StPoint and subtract
            /// StVPoint from the current vector.
            /// </summary>
            public System.Drawing.Point StPoint;
            public SlimDX.Vector3 StVPoint;
        }

        #endregion
    }
    #endregion
}
