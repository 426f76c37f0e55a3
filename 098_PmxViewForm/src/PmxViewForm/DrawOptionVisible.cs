/*
 * Keeps a visibility flag for each unique uint CID, for drawing options that can hide single
 * items. Subclasses call UpdateVisible to rebuild the table from the current CIDs, and flags for
 * CIDs that are still present carry over. Lookups for unknown CIDs return a caller-supplied
 * default, and updates to unknown CIDs are refused and reported as false.
 */
using System.Collections.Generic;
using System.Linq;

namespace PmxViewForm
{
    /// <summary>
    /// RigidBodyJoint 用描画オプション
    /// </summary>
    class DrawOptionVisible : DrawOption
    {
        Dictionary<uint, bool> m_visibleTable;

        public DrawOptionVisible() { }

        public DrawOptionVisible(SDXLib.D3DManager manager) : base(manager) { }

        public bool GetVisible(uint cid, bool def = true)
        {
            if (m_visibleTable != null && m_visibleTable.ContainsKey(cid))
                return m_visibleTable[cid];
            return def;
        }

        public bool SetVisible(uint cid, bool visible)
        {
            // CID がテーブルに登録されている場合のみ更新
            if (m_visibleTable != null && m_visibleTable.ContainsKey(cid))
            {
                m_visibleTable[cid] = visible;
                return true;
            }
            return false;
        }

        public void ClearVisible(bool visible)
        {
            if (m_visibleTable == null) return;

            // The keys are copied first because changing dictionary values while enumerating Keys
            // would throw.
            foreach (var cid in m_visibleTable.Keys.ToArray())
            {
                m_visibleTable[cid] = visible;
            }
        }

        public IEnumerable<uint> EnumVisibleIDs()
        {
            if (m_visibleTable == null) yield break;
            foreach (var cid in m_visibleTable.Keys)
                yield return cid;
        }

        protected void UpdateVisible(IEnumerable<uint> arr, int count = -1, bool def = true, bool reset = false)
        {
            // count only sets the initial capacity, and a negative count falls back to 10.
            // Duplicate CIDs in arr are added once, and reset true discards the earlier flags.
            Dictionary<uint, bool> newTable = new Dictionary<uint, bool>(count >= 0 ? count : 10);

            // テーブルを作成し
            foreach (var cid in arr)
            {
                // 存在チェック
                if (newTable.ContainsKey(cid)) continue;
                newTable.Add(cid, def);
            }

            // 以前のテーブルを引き継いで
            if (m_visibleTable != null && !reset)
            {
                foreach (var cid in newTable.Keys.ToArray())
                {
                    if (m_visibleTable.ContainsKey(cid))
                        newTable[cid] = m_visibleTable[cid];
                }
            }

            // テーブルに登録
            m_visibleTable = newTable;
        }

    }
}
