using System.Collections.Generic;
using System.IO;

namespace PmxLib
{
    /// <summary>
    /// Base of the model elements that carry an object ID (CID). A new element gets a new ID;
    /// Clone and the copy constructors called with id true keep the source's ID, so a copy can
    /// be matched back to its original after the lists were reordered. Duplicates are resolved
    /// by NormalizeCID.
    /// </summary>
    public abstract class PmxIDObject : IPmxID
    {
        static readonly object s_lock = new object();
        static uint s_lastID = 0;

        public uint CID { get; private set; }

        protected PmxIDObject()
        {
            CID = NewCID();
        }

        static uint NewCID()
        {
            lock (s_lock)
            {
                s_lastID++;
                if (s_lastID == 0)
                {
                    s_lastID = 1;
                }
                return s_lastID;
            }
        }

        /// <summary>
        /// Sets the ID and keeps the counter past it, so IDs read from a stream are not handed
        /// out again.
        /// </summary>
        void SetCID(uint cid)
        {
            lock (s_lock)
            {
                CID = cid;
                if (cid > s_lastID)
                {
                    s_lastID = cid;
                }
            }
        }

        protected void FromIDObject(PmxIDObject src)
        {
            SetCID(src.CID);
        }

        /// <summary>
        /// Writes the ID when the format asks for it; ReadCID reads it back.
        /// </summary>
        internal void WriteCID(Stream s, PmxElementFormat f)
        {
            if (f != null && f.WithID)
            {
                PmxStreamHelper.WriteElement_UInt32(s, CID);
            }
        }

        internal void ReadCID(Stream s, PmxElementFormat f)
        {
            if (f != null && f.WithID)
            {
                SetCID(PmxStreamHelper.ReadElement_UInt32(s));
            }
        }

        /// <summary>
        /// Gives a new ID to every element whose ID is 0 or already used by an element before it
        /// in the list; the first holder of an ID keeps it.
        /// </summary>
        public static void NormalizeCID<T>(List<T> list) where T : PmxIDObject
        {
            var used = new HashSet<uint>();
            for (int i = 0; i < list.Count; i++)
            {
                T item = list[i];
                if (item == null)
                {
                    continue;
                }
                if (item.CID == 0 || used.Contains(item.CID))
                {
                    item.CID = NewCID();
                }
                used.Add(item.CID);
            }
        }
    }
}
