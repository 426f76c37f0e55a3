using System;
using System.Collections;
using System.Collections.Generic;

namespace PmxViewForm
{
    /// <summary>
    /// Holds objects under IDs from 1 to the maximum given to the constructor; 0 is never handed
    /// out. New IDs count upwards and, past the maximum, start again from 1, skipping IDs in use.
    /// </summary>
    class IDObject<T> : IEnumerable<T>
    {
        uint m_maxID;
        uint m_lastID;
        SortedDictionary<uint, T> m_items = new SortedDictionary<uint, T>();

        public IDObject(uint maxID)
        {
            this.m_maxID = maxID;
        }

        public int Count
        {
            get { return this.m_items.Count; }
        }

        /// <summary>
        /// 使用中のID(昇順)
        /// </summary>
        public IEnumerable<uint> IDs
        {
            get { return this.m_items.Keys; }
        }

        /// <summary>
        /// IDのオブジェクト, 無い場合は既定値
        /// </summary>
        public T this[uint id]
        {
            get
            {
                T item;
                this.m_items.TryGetValue(id, out item);
                return item;
            }
        }

        public bool ContainsID(uint id)
        {
            return this.m_items.ContainsKey(id);
        }

        /// <summary>
        /// 新しいIDでオブジェクトを登録する
        /// </summary>
        public uint NewObject(T item)
        {
            if ((ulong)this.m_items.Count >= this.m_maxID) throw new IDOverflowException();
            do
            {
                this.m_lastID = (this.m_lastID >= this.m_maxID) ? 1 : this.m_lastID + 1;
            } while (this.m_items.ContainsKey(this.m_lastID));
            this.m_items.Add(this.m_lastID, item);
            return this.m_lastID;
        }

        public void Remove(uint id)
        {
            this.m_items.Remove(id);
        }

        public void Clear()
        {
            this.m_items.Clear();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return this.m_items.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
