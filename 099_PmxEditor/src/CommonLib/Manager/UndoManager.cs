/*
 * Keeps undo and redo history as two stacks of buffers, and each buffer can turn itself into the
 * buffer for the opposite direction. SetUndo records a new step and empties the redo stack. Undo
 * pops a step, converts it with GetRedoBuffer(true) and pushes the result onto the redo stack;
 * Redo does the reverse with GetRedoBuffer(false). Buffers linked through Next form one group that
 * is undone or redone as a single step. Count-changed events fire after each stack change, and
 * AfterUndo and AfterRedo hand the buffers on.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CommonLib.Manager
{
    interface IUndoBuffer
    {
        object Item { get; }
        IUndoBuffer Next { get; set; }
        /// <summary>
        /// Returns the buffer that reverses this one; callUndo is true when called from Undo and
        /// false when called from Redo.
        /// </summary>
        IUndoBuffer GetRedoBuffer(bool callUndo);
    }

    class UndoManager<T> where T : IUndoBuffer
    {
        protected Stack<T> m_undo;
        protected Stack<T> m_redo;

        public int UndoCount
        {
            get
            {
                if(m_undo == null)
                {
                    return 0;
                }
                return m_undo.Count;
            }
        }
        public int RedoCount
        {
            get
            {
                if(m_redo == null)
                {
                    return 0;
                }
                return m_redo.Count;
            }
        }

        /// <summary>
        /// A negative value, the default, means no limit. Otherwise the stack is cut down when a
        /// new ungrouped step arrives while the stack is at this size.
        /// </summary>
        public int MaxUndoSize { get; set; }
        /// <summary>
        /// Number of newest entries kept on a cut; a negative value means half of MaxUndoSize.
        /// </summary>
        public int CutDownSize { get; set; }

        public event EventHandler UndoCountChanged;
        public event EventHandler RedoCountChanged;

        public event EventHandler BeforUndo;
        public event EventHandler<UndoEventArgs> AfterUndo;
        public event EventHandler<UndoEventArgs> AfterRedo;
        public event EventHandler CutDownResized;
        
        public UndoManager()
        {
            m_undo = new Stack<T>();
            m_redo = new Stack<T>();

            MaxUndoSize = -1;
            CutDownSize = -1;
        }

        public void Clear()
        {
            m_undo.Clear();
            m_redo.Clear();
            if (UndoCountChanged != null)
            {
                UndoCountChanged(this, EventArgs.Empty);
            }
            if(RedoCountChanged != null)
            {
                RedoCountChanged(this, EventArgs.Empty);
            }
        }

        public virtual void SetUndo(T buf, bool group = false)
        {
            PushUndo(buf, group);
            m_redo.Clear();
            if (RedoCountChanged != null)
            {
                RedoCountChanged(this, EventArgs.Empty);
            }
        }

        private void PushUndo(T buf, bool group = false)
        {
            if(group && m_undo.Count > 0)
            {
                // The new buffer becomes the head and links to the previous top, so the group
                // stays one stack entry and the count does not grow. No size check is done on this
                // path.
                T ss = m_undo.Pop();
                buf.Next = ss;
                m_undo.Push(buf);
            }
            else
            {
                AdjustUndoSize();
                m_undo.Push(buf);
            }
            if (UndoCountChanged != null)
            {
                UndoCountChanged(this, EventArgs.Empty);
            }
        }
        private void AdjustUndoSize()
        {
            if(MaxUndoSize < 0)
            {
                return;
            }
            if(m_undo.Count < MaxUndoSize)
            {
                return;
            }

            // Stack.ToArray returns the newest entry first, so copying from index 0 keeps the
            // newest siz entries. Reversing puts the oldest first, so the new Stack pushes it
            // first and the newest ends on top. Example: MaxUndoSize 10 with CutDownSize -1 and
            // ten entries keeps the five newest, and the following push makes six.
            T[] ss = m_undo.ToArray();
            // When CutDownSize is larger than the current count, all current entries are kept.
            int siz = CutDownSize >= 0 ? CutDownSize : MaxUndoSize / 2;
            T[] sd = new T[Math.Min(ss.Length, siz)];
            Array.Copy(ss, 0, sd, 0, Math.Min(ss.Length, siz));
            Array.Reverse(sd); // 反転

            m_undo = new Stack<T>(sd);

            if (CutDownResized != null)
            {
                CutDownResized(this, EventArgs.Empty);
            }
        }

        public void Undo()
        {
            if (m_undo.Count <= 0)
            {
                return;
            }

            // Raised only when there is something to undo, before the stack changes.
            if (BeforUndo != null)
            {
                BeforUndo(this, EventArgs.Empty);
            }

            // ポップして利用した後に変更イベントを呼ぶため、アップデートの途中で
            // キャンセルを行おうとすると、バッファが切り替わっていて、結果、
            // 途中でUndoが呼ばれて不正動作を起こす。
            T buf = m_undo.Pop();
            if (UndoCountChanged != null)
            {
                UndoCountChanged(this, EventArgs.Empty);
            }

            // The popped buffer is converted after the undo count event, and its redo form goes on
            // the redo stack before AfterUndo runs.
            T redo = GetRedoBuffer_Group(buf, true);
            PushRedo(redo);

            if (AfterUndo != null)
            {
                // buf -> undo, redo, call_undo
                UndoEventArgs e = new UndoEventArgs(buf, redo, true);
                AfterUndo(this, e);
            }
        }
        /// <summary>
        /// バッファにデータがある場合は全てのバッファを変一した配列で返す
        /// </summary>
        /// <param name="buf"></param>
        /// <param name="redo"></param>
        /// <returns></returns>
        private T GetRedoBuffer_Group(T buf, bool redo)
        {
            if (buf.Next == null)
            {
                return (T)buf.GetRedoBuffer(redo);
            }
            Dictionary<T, int> ss = new Dictionary<T, int>();
            T cur = buf;
            int cnt = 0;
            // The dictionary stops the walk if a buffer appears twice, so a looped chain cannot
            // run forever; keys are compared by T's Equals and GetHashCode.
            for (; cur != null; cur = (T)cur.Next)
            {
                if (ss.ContainsKey(cur))
                {
                    break;
                }
                ss.Add(cur, cnt++);
            }
            if (ss.Keys.Count <= 1)
            {
                return (T)buf.GetRedoBuffer(redo);
            }

            T[] keys = new T[ss.Keys.Count];
            ss.Keys.CopyTo(keys, 0);
            T[] sd = new T[ss.Keys.Count];
            for(int i=0; i<keys.Length; i++)
            {
                // 逆順でセット
                sd[keys.Length - i - 1] = (T)keys[i].GetRedoBuffer(redo);
            }

            // Relinks the converted buffers so the chain runs opposite to the original. With keys
            // enumerated in chain order, group A→B→C yields C'→B'→A', returned as C'. The last
            // link is cleared so the new chain ends there.
            for(int i=0; i<keys.Length - 1; i++)
            {
                sd[i].Next = sd[i + 1];
            }
            sd[keys.Length - 1].Next = null;

            return sd[0];
        }

        private void PushRedo(T buf)
        {
            m_redo.Push(buf);
            if(RedoCountChanged != null)
            {
                RedoCountChanged(this, EventArgs.Empty);
            }
        }

        public void Redo()
        {
            if (m_redo.Count <= 0)
            {
                return;
            }

            T buf = m_redo.Pop();
            if (RedoCountChanged != null)
            {
                RedoCountChanged(this, EventArgs.Empty);
            }

            // Redo goes through PushUndo, not SetUndo, so the remaining redo entries stay
            // available; an ungrouped push may still trigger the size cut.
            T undo = GetRedoBuffer_Group(buf, false);
            PushUndo(undo);

            if (AfterRedo != null)
            {
                // undo -> buf, redo
                UndoEventArgs e = new UndoEventArgs(undo, buf, false);
                AfterRedo(this, e);
            }
        }

        /// <summary>
        /// 配列に入っているバッファを単一のリンクリストに結合して返す
        /// </summary>
        /// <param name="buf"></param>
        /// <returns></returns>
        public static T BufferArrayToGroup(T[] buf)
        {
            // Null or empty input gives default(T), which is null when T is a reference type.
            if(buf == null || buf.Length == 0)
            {
                return default(T);
            }

            T lb = buf[0];
            T cur = lb;
            // Links each element to the next in array order, so buf[0] is the head; the last
            // element's Next is not changed.
            for (int i = 1; i < buf.Length; i++)
            {
                cur.Next = buf[i];
                cur = (T)cur.Next;
            }
            return lb;
        }

        /// <summary>
        /// リンクリストを配列に変換する
        /// </summary>
        /// <returns></returns>
        public static T[] GroupToBufferArray(T buf)
        {
            List<T> ss = new List<T>();
            Dictionary<T, int> ck = new Dictionary<T, int>();
            // Walks Next from buf and stops at null or at a buffer already seen; the buffers are
            // returned head first.
            for (; buf != null; buf = (T)buf.Next)
            {
                if (ck.ContainsKey(buf))
                {
                    break;
                }
                ck.Add(buf, 0);
                ss.Add(buf);
            }
            return ss.ToArray();
        }

        internal class UndoEventArgs : EventArgs
        {
            /// <summary>
            /// Next Undo buffer
            /// </summary>
            public IUndoBuffer Undo { get; set; }
            /// <summary>
            /// Next Redo buffer
            /// </summary>
            public IUndoBuffer Redo { get; set; }
            /// <summary>
            /// CallUndo = true
            ///   UNDO>Undo
            /// CallUndo = false
            ///   REDO>Undo
            /// </summary>
            public bool CallUndo { get; set; }

            public UndoEventArgs() : base()
            {
            }
            public UndoEventArgs(IUndoBuffer undo, IUndoBuffer redo, bool callUndo = true)
                : base()
            {
                Undo = undo;
                Redo = redo;
                this.CallUndo = callUndo;
            }
        }
    }
}
