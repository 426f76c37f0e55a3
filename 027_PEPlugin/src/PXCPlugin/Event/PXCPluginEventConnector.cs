/*
 * Builds the per-plugin event hub and the base class for the listeners it serves. PXEventConnector
 * receives event numbers from the host through Connect and routes them by range. Numbers of 5000
 * and up are system commands answered locally. Numbers from 1000 to 4999 go to the one UIModel
 * listener whose key is in the payload. Lower numbers go, in registration order, to every view
 * listener. Whenever a listener is added or removed, the host is notified with a PROT_ command
 * through Connector. PXEventListener keeps the connector a listener reports to and, when not
 * synchronized, a task array sized by the subclass.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;

using System.Threading.Tasks;

using System.Runtime.Remoting.Lifetime;

using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.SDX;

using PmxLib;

namespace PXCPlugin.Event
{
    /// <summary>
    /// Event接続オブジェクト
    /// プラグイン１つごとに作られて渡される
    /// カスタムイベントを作成、解放、プラグイン処理時の通信を行う
    /// </summary>
    internal class PXEventConnector : MarshalByRefObject, IPXEventConnector
    {
        /// <summary>
        /// Host-side channel; all outgoing notifications and key requests from this connector pass
        /// through it.
        /// </summary>
        public IPXCPluginConnector Connector { get; private set; }

        // View Event List
        private List<PXViewEventListener> m_viewEvList;

        // UIModel Event Table
        private Dictionary<uint, PXUIModelEventListener> m_uimEvTable;

        /// <summary>
        /// Range thresholds checked from the top down in Connect: n=5200 is a system command,
        /// n=1200 a UIModel event, n=10 a view event.
        /// </summary>
        private const int UIM_LV = 1000;
        private const int SYS_LV = 5000;

        public PXEventConnector(IPXCPluginConnector c)
        {
            m_viewEvList = new List<PXViewEventListener>();
            m_uimEvTable = new Dictionary<uint, PXUIModelEventListener>();
            Connector = c;
        }

        //プラグイン解除（※Releaseではない！）
        public void Release()
        {
            // Hands this connector to the host as the identity whose listeners are dropped; the
            // local list and table are left as they are.
            Connector.Connect((int)port.CL_PXCMDARG.PROT_RemovePGEvListeners, this);
        }

        // SEからのイベントハンドリング
        public object Connect(int n, object d)
        {
            // Counts listeners that returned a non-null result; it becomes -1 when the final view
            // listener leaves Handled set.
            int handled = 0;
            object result = null;

            // Main Level
            if (n >= SYS_LV)
            {
                // System commands return their own result instead of the handled count; a number
                // of 5000 or more that no case matches returns null.
                switch (n)
                {
                    // UIModelリスナー削除
                    case (int)port.CL_PXCMDARG.INTERNAL_REMOVE_UIMODEL_EV_LISTENER: {

                        //IDが渡されてくるから
                        RemoveUIModelListener((uint)d);

                        // The ID arrives boxed as a uint, so any other payload type makes the cast
                        // above throw.
                        result = 0;
                        break;
                    }

                    // デバッグ
                    case (int)port.CL_PXCMDARG.DEBUG_VIEW_EV_COUNT: {
                        result = m_viewEvList.Count;
                        break;
                    }
                    case (int)port.CL_PXCMDARG.DEBUG_UIM_EV_COUNT: {
                        // Replies with a two-element array: the listener count, then the model ID
                        // of each listener.
                        result = new object[]{ m_uimEvTable.Values.Count,
                            m_uimEvTable.Values.Select(a => a.UIModel.ID).ToArray()};
                        break;
                    }
                }
                return result;
            }

            // UIModel Event Level
            if (n >= UIM_LV)
            {
                // UIModel payloads must be an object[] with the material key as a uint at index 1;
                // an unknown key leaves handled at 0.
                uint id = (uint)((object[])d)[1];
                if (m_uimEvTable.ContainsKey(id))
                {
                    result = m_uimEvTable[id].OnEvent(n, d);
                    if (result != null) handled++;
                }
            }
            else
            {
                // View Event Level
                bool f = false;//Handled引き継ぎ用
                // Handled is chained: each listener starts with the previous listener's value, so
                // a true flag carries forward unless a later listener clears it.
                foreach (PXViewEventListener l in m_viewEvList)
                {
                    l.Handled = f;
                    result = l.OnEvent(n, d);
                    f = l.Handled;//自身の次のリスナーへのHandled設定
                    if (result != null) handled++;
                }
                //リスナーのどれかのイベントで処理済みにマークされたら
                if (f) handled = -1; //DefaultHandled = 0 => Handled = -1
            }

            // Example: three view listeners, two return non-null, last leaves Handled false, so 2
            // is returned; if it left Handled true, -1.
            return handled;
        }
        
        #region Create interface
        /// <summary>
        /// 新しいビューイベントリスナーを返す
        /// </summary>
        public IPXViewEventListener CreateViewEventListener()
        {
            // Appended to the end, so the new listener runs after all earlier ones and inherits
            // their Handled state.
            PXViewEventListener l = new PXViewEventListener(this);
            m_viewEvList.Add(l);
            SendViewListenerChanged();
            return l;
        }

        /// <summary>
        /// リスナーを解除
        /// 解除したリスナーインスタンスは二度と復活できないのでnullを代入しててください
        /// </summary>
        public void ReleaseViewEventListener(IPXViewEventListener l)
        {
            PXViewEventListener pl = l as PXViewEventListener;
            // Listeners from another connector, or ones already removed, are ignored and send no
            // notification.
            if (m_viewEvList.Contains(pl))
            {
                m_viewEvList.Remove(pl);
                SendViewListenerChanged();
            }
        }

        private void SendViewListenerChanged()
        {
            Connector.Connect((int)port.CL_PXCMDARG.PROT_ChangedViewListener, null);
        }

        /// <summary>
        /// マテリアルキー作製
        /// </summary>
        /// <param name="m"></param>
        /// <param name="materials"></param>
        /// <returns></returns>
        public uint CreateEventMaterialKey(UIModel.PXUIModel m, int[] materials)
        {
            // The host issues the key for this model and material set; CreateUIModelListener
            // treats a key of 0 as failure.
            return (uint)Connector.Connect((int)port.CL_PXCMDARG.PROT_CreateEvMKey, new object[] { m.ID, materials });
        }
        public bool RemoveEventMaterialKey(UIModel.PXUIModel m, uint key)
        {
            return (bool)Connector.Connect((int)port.CL_PXCMDARG.PROT_RemoveEvMKey, new object[] { m.ID, key });
        }

        public PXUIModelEventListener CreateUIModelListener(UIModel.PXUIModel m, int[] materials)
        {
            uint key = CreateEventMaterialKey(m, materials);
            // Because the key is unsigned, this only catches 0.
            if (key <= 0) return null;

            // 上書き
            if (m_uimEvTable.ContainsKey(key))
                m_uimEvTable.Remove(key);
            
            PXUIModelEventListener l = new PXUIModelEventListener(this, m, key);
            m_uimEvTable.Add(key, l);

            SendUIModelListenerChanged();
            return l;
        }

        public void RemoveUIModelListener(PXUIModelEventListener l)
        {
            if (m_uimEvTable.ContainsKey(l.Key))
            {
                m_uimEvTable.Remove(l.Key);
                SendUIModelListenerChanged();
            }
        }

        public void RemoveUIModelListener(UIModel.PXUIModel m)
        {
            RemoveUIModelListener(m.ID);
        }

        /// <summary>
        /// Custom{PG}FormulateModelを使う代わりに
        /// モデルを解放するときはリスナーも解除しなくてはいけません
        /// PTでRemoveしてもいいし、SE側でReleaseタイミングで呼んでもいいです
        /// </summary>
        /// <param name="id"></param>
        public void RemoveUIModelListener(uint id)
        {
            // Keys are gathered first because removing from the dictionary while enumerating Keys
            // throws; every listener on this model is removed, one per key.
            var queue = new List<uint>();
            foreach (uint k in m_uimEvTable.Keys)
            {
                if (m_uimEvTable[k].UIModel.ID == id)
                {
                    queue.Add(k);

                }
            }
            foreach (uint q in queue)
            {
                m_uimEvTable.Remove(q);
            }
            // The host is told only when at least one listener was removed.
            if (queue.Count > 0)
                SendUIModelListenerChanged();
        }

        private void SendUIModelListenerChanged()
        {
            Connector.Connect((int)port.CL_PXCMDARG.PROT_ChangedUIModelListener, null);
        }

        /// <summary>
        /// UIModelイベントをSE通知
        /// メニューボタンのアイコンを更新する
        /// </summary>
        /// <param name="id"></param>
        /// <param name="evFlag"></param>
        public void SendUIModelEventChanged(uint id, ushort evFlag)
        {
            Connector.Connect((int)port.CL_PXCMDARG.PROT_ChangedUIModelEvStatus,
                new object[] { id, evFlag });
        }
        #endregion

        /// <summary>
        /// An initial lease time of zero gives the remoting lease no expiry, so the host can keep
        /// calling this object.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            ILease lease = (ILease)base.InitializeLifetimeService();
            if (lease.CurrentState == LeaseState.Initial)
            {
                lease.InitialLeaseTime = TimeSpan.Zero;
            }
            return lease;
        }
    }

    /// <summary>
    /// Event Listener abstract class
    /// </summary>
    internal abstract class PXEventListener : IPXConnector
    {
        /// <summary>
        /// Set through Synchronized, which also allocates the task array.
        /// </summary>
        private bool m_sync;
        
        // 非同期の時に使うタスク配列
        protected Task[] m_tasks;

        // タスク配列調整
        protected int m_taskCount;

        protected PXEventConnector m_connector;

        public bool Synchronized
        {
            get { return m_sync; }
            // Turning synchronization off allocates the array once with m_taskCount slots; later
            // changes reuse it.
            set { 
                m_sync = value;
                if (!m_sync && m_tasks == null)
                    m_tasks = new Task[m_taskCount];
            }
        }
        
        public PXEventListener(PXEventConnector c, int taskCount)
        {
            m_connector = c;
            // Runs before m_taskCount is set, but since the value is true, no array is allocated
            // here.
            this.Synchronized = true;
            m_taskCount = taskCount;
        }

        /// <summary>
        /// Eventが発生するたび、リスナー各々に一度だけ呼ばれます
        /// </summary>
        /// <param name="n">イベントID</param>
        /// <param name="d">渡される任意のオブジェクト</param>
        /// <returns>引数同様。nullが返されるとnull扱い</returns>
        public abstract object OnEvent(int n, object d);

        #region Lifetime

        /// <summary>
        /// Returns null for every command.
        /// </summary>
        public object Connect(int n, object d)
        {
            if (n == 0)
                return null;
            else return null;
        }

        #endregion
    }
}
