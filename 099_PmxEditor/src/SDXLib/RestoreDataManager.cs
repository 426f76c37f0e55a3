/*
 * Tracks Direct3D objects that must be released and rebuilt when the device managed by D3DManager
 * is reset. Objects are registered with the Append methods and dropped with the Remove methods;
 * each table is keyed by the object, so a repeat registration is ignored. The constructor
 * subscribes to the manager's ResetUnload and ResetLoad events. On unload, effects get
 * OnLostDevice and render buffers are disposed; on load, effects get OnResetDevice and buffers are
 * recreated either from their own size and format or through a registered factory delegate.
 * Release-table objects are disposed only by Dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using SlimDX;
using SlimDX.Direct3D9;

namespace SDXLib
{
    // D3Dデバイスロスト時にデータ復帰管理をD3DManagerに対して登録される対象(データの復帰管理を行う人)
    // 登録処理用のメソッドは、D3DManager.Append～Data() とする
    // ユーザが、リストア用データを用意する必要はなく、テーブルet処理はSDXLibで処理されます
    //
    // Direct3D リソースが使用できなくなる場合とは (MSDNより)
    // 以下のシナリオの 1 つにより、D3DERR_DEVICELOST が返される可能性があります。
    // ?- 別のデバイスで排他的な動作が行われているため。
    // ?- デスクトップ コンピュータがロックされている。
    // ?- コンピュータがモードを切り換えている、たとえば、MS-DOS セッションに切り換わった。
    // ?- ビデオ カードがドライバのインストーラによって置換されている。
    // ?- 対応するビデオ デバイスであった物理カードが取り外された。たとえば、ユーザーがラップトップ コンピュータのドッキング ステーションから取り外したなど。
    // ?- システムの電源が落とされて、電源が復帰したときに取るべき対策。
    // ?- ドライバが停止し、再インストールされて再開されたとき。
    // ?- レイアウトの変更、解像度の変更、色の深さが変更された際に再構築。「MSIAfterburner」などのオーバークロック・ツールでGPU動作状態が変更になる際
    //
    class RestoreDataManager : IDisposable
    {
        public D3DManager Manager { get; private set; }

        /// <summary>
        /// The int value is always 0; only the keys matter.
        /// </summary>
        Dictionary<Effect, int> m_efTable;
        /// <summary>
        /// The value is an optional factory; null means the buffer recreates itself from its own
        /// TexSize and Format.
        /// </summary>
        Dictionary<RenderBuffer, Func<Device, Size, RenderBuffer>> m_rbTable;
        /// <summary>
        /// The value is an optional factory that builds a whole replacement multi buffer; null is
        /// allowed.
        /// </summary>
        Dictionary<MultiRenderBuffer, Func<Device, MultiRenderBuffer>> m_mrbTable;
        Dictionary<IDisposable, int> m_releaseTable;

        public RestoreDataManager(D3DManager manager)
        {
            // A null manager is rejected before any table is built or event is hooked.
            if (manager == null)
            {
                throw new Exception("manager set Error!");
            }

            m_efTable = new Dictionary<Effect, int>(0);
            m_rbTable = new Dictionary<RenderBuffer, Func<Device, Size, RenderBuffer>>(0);
            m_mrbTable = new Dictionary<MultiRenderBuffer, Func<Device, MultiRenderBuffer>>(0);
            m_releaseTable = new Dictionary<IDisposable, int>(0);

            Manager = manager;
            // Dispose clears the tables but leaves these subscriptions in place, so later resets
            // walk empty tables.
            Manager.ResetUnload += new EventHandler(Event_ResetUnload);
            Manager.ResetLoad += new EventHandler(Event_ResetLoad);
        }

        void Event_ResetUnload(object sender, EventArgs e)
        {
            // An exception stops the rest of the pass and is swallowed, so later tables in the
            // sequence can be left as they were.
            try
            {
                foreach (var key in m_efTable.Keys)
                {
                    key.OnLostDevice();
                }

                // Single buffers are disposed whole, while multi buffers dispose each non-null
                // slot but keep their arrays so ResetLoad can refill them.
                foreach (var key in m_rbTable.Keys)
                {
                    key.Dispose();
                }

                foreach (var key in m_mrbTable.Keys)
                {
                    for (int i = 0; i < key.Buffer.Length; i++)
                    {
                        if (key.Buffer[i] != null)
                        {
                            key.Buffer[i].Dispose();
                        }
                    }
                }
            }
            catch (Exception)
            { }
        }

        void Event_ResetLoad(object sender, EventArgs e)
        {
            try
            {
                // Single buffers are rebuilt before multi buffers, so a slot that is also
                // registered on its own is already done when the multi-buffer loop reaches it.
                foreach (var key in m_efTable.Keys)
                {
                    key.OnResetDevice();
                }

                foreach (var key in m_rbTable.Keys)
                {
                    // Without a factory the buffer recreates itself with its old size and format.
                    // With a factory, a new buffer is built at the old TexSize and the key takes
                    // it over through FromRenderBuffer, so existing references to the key stay in
                    // use.
                    if (m_rbTable[key] == null)
                    {
                        key.CreateBuffer(Manager.Direct3DDevice, key.TexSize, key.Format);
                    }
                    else
                    {
                        var restoreBuf = m_rbTable[key](Manager.Direct3DDevice, key.TexSize);
                        key.FromRenderBuffer(restoreBuf);
                    }
                }

                foreach (var key in m_mrbTable.Keys)
                {
                    // Managed multi buffers are rebuilt whole by the manager with their stored
                    // format; the others are restored slot by slot below.
                    if (key.Managed)
                    {
                        Manager.UpdateMultiRenderBuffer(key, key.Format, false);
                    }
                    else
                    {
                        // The factory, if any, runs once per multi buffer, and its slots are
                        // matched to the key's slots by index.
                        var restoreMrb = m_mrbTable[key] == null ? null : m_mrbTable[key](Manager.Direct3DDevice);
                        for (int i = 0; i < key.Buffer.Length; i++)
                        {
                            var rbuf = key.Buffer[i];
                            if (rbuf != null)
                            {
                                if (m_rbTable.ContainsKey(rbuf))
                                {
                                    // Already restored by the render buffer loop above.
                                    if (restoreMrb != null && restoreMrb.Buffer[i] != null)
                                    {
                                        // The factory's buffer for this slot is surplus and is
                                        // disposed.
                                        restoreMrb.Buffer[i].Dispose();
                                    }
                                }
                                else if (restoreMrb == null)
                                {
                                    // With no factory, the slot recreates itself from its own size
                                    // and format, as an unregistered single buffer would.
                                    rbuf.CreateBuffer(Manager.Direct3DDevice, rbuf.TexSize, rbuf.Format);
                                }
                                else
                                {
                                    // The slot takes over the matching buffer built by the
                                    // multi buffer's own factory.
                                    rbuf.FromRenderBuffer(restoreMrb.Buffer[i]);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            { }
        }

        // 主にD3DResource派生はコアの機能で管理
        // 外部リソース扱い(他のDLLで保持で自分では解放しない)Effectや、RenderBufferなどを登録しておくのに使われます。

        // デバイスロスト時にOnResetDevice()/OnLostDevice()が呼ばれるオブジェクトの登録
        public void AppendEffect(Effect ef)
        {
            // Dictionary.Add throws on a duplicate key, so this check makes registration
            // idempotent.
            if (!m_efTable.ContainsKey(ef))
            {
                m_efTable.Add(ef, 0);
            }
        }
        
        // デバイスロスト時に再構築するのに呼ばれるデリゲートを登録する場合は、デリゲートを登録
        public void AppendRenderBuffer(RenderBuffer buf, Func<Device, Size, RenderBuffer> proc = null)
        {
            // A second registration of the same buffer keeps the first factory; to replace it,
            // Remove the buffer and Append it again.
            if (!m_rbTable.ContainsKey(buf))
            {
                m_rbTable.Add(buf, proc);
            }
        }
        // デバイスロスト時に再構築するのに呼ばれるデリゲートを登録する場合は、デリゲートを登録
        public void AppendMultiRenderBuffer(MultiRenderBuffer buf, Func<Device, MultiRenderBuffer> proc = null)
        {
            if (!m_mrbTable.ContainsKey(buf))
            {
                m_mrbTable.Add(buf, proc);
            }
        }

        // デバイスロスト時に再構築は行われず、デバイスロスト時に解放されるオブジェクトの登録
        public void AppendReleaseObject(IDisposable data)
        {
            // Objects registered here are disposed only when Dispose runs; the reset handlers
            // never touch this table.
            if (!m_releaseTable.ContainsKey(data))
            {
                m_releaseTable.Add(data, 0);
            }
        }

        public void RemoveEffect(Effect ef)
        {
            // Removing an object that was never registered does nothing. Removal only stops future
            // reset handling and neither disposes nor restores the object.
            if (m_efTable.ContainsKey(ef))
            {
                m_efTable.Remove(ef);
            }
        }

        public void RemoveRenderBuffer(RenderBuffer buf)
        {
            if (m_rbTable.ContainsKey(buf))
            {
                m_rbTable.Remove(buf);
            }
        }

        public void RemoveMultiRenderBuffer(MultiRenderBuffer buf)
        {
            if (m_mrbTable.ContainsKey(buf))
            {
                m_mrbTable.Remove(buf);
            }
        }

        public void RemoveReleaseObject(IDisposable data)
        {
            if (m_releaseTable.ContainsKey(data))
            {
                m_releaseTable.Remove(data);
            }
        }

        public void Dispose()
        {
            // Only release-table objects are disposed; effects and render buffers are merely
            // forgotten.
            foreach (var key in m_releaseTable.Keys)
            {
                key.Dispose();
            }
            m_releaseTable.Clear();

            m_efTable.Clear();
            m_rbTable.Clear();
            m_mrbTable.Clear();
        }
    }
}
