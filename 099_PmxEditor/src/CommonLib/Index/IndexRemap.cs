/*
 * Builds index maps for reordering lists and applies them; in each map, map[old] is the new
 * position of the item at old. Insert, Remove and Swap give shifted or exchanged maps. Up and Down
 * gather a selection into one block and move it. ReverseMap turns a list of old indices, given in
 * their new order, into such a map, and RemapListObject and RemapArrayObject move each element to
 * its mapped slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CommonLib.Index
{
    static class IndexRemap
    {
        /// <param name="len"></param>
        /// <param name="pos"></param>
        /// <returns></returns>
        public static int[] Insert(int len, int pos)
        {
            return Insert(len, pos, 1);
        }
        public static int[] Insert(int len, int pos, int n)
        {
            int[] map = new int[len];

            for (int i = 0; i < len; i++)
            {
                // Example: len 5, pos 2, n 1 gives [0,1,3,4,5]; values can reach len+n-1, the size
                // after the insert.
                map[i] = (i < pos) ? i : (i + n);
            }
            return map;
        }

        /// <param name="len"></param>
        /// <param name="pos"></param>
        /// <returns></returns>
        public static int[] Remove(int len, int pos)
        {
            return Remove(len, pos, 1);
        }
        public static int[] Remove(int len, int pos, int n)
        {
            int[] map = new int[len];

            for (int i = 0; i < len; i++)
            {
                // Example: len 5, pos 2, n 1 gives [0,1,1,2,3]; every index from pos onward drops
                // by n.
                map[i] = (i < pos) ? i : (i - n);
            }
            return map;
        }

        /// <summary>
        /// 入れ換え
        /// </summary>
        /// <param name="len"></param>
        /// <param name="pos1"></param>
        /// <param name="pos2"></param>
        /// <returns></returns>
        public static int[] Swap(int len, int pos1, int pos2)
        {
            int[] map = new int[len];
            for (int i = 0; i < len; i++)
            {
                map[i] = i;
            }
            map[pos1] = pos2;
            map[pos2] = pos1;
            return map;
        }

        /// <summary>
        /// 値をクリッピングする
        /// ※ 変換を計算で行いたいため、templateにしていない
        /// </summary>
        /// <param name="ix"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        public static int Clip(int ix, int min, int max)
        {
            return Math.Min(Math.Max(ix, min), max);
        }

        /// <summary>
        /// Expects map to hold each of 0..Length-1 once. Example: [2,0,1] sets ret[2]=0, ret[0]=1
        /// and ret[1]=2, giving [1,2,0].
        /// </summary>
        public static int[] ReverseMap(this int[] map)
        {
            int[] ret = new int[map.Length];
            for (int i = 0; i < ret.Length; i++)
            {
                ret[map[i]] = i;
            }
            return ret;
        }

        /// <summary>
        /// 対象指定のインデックスを上に移動させる。
        /// </summary>
        /// <param name="len"></param>
        /// <param name="ix"></param>
        public static int[] Up(int len, int[] ix, out int ps, bool top=false)
        {
            // order lists old indices in their new order, and it is turned into an old-to-new map
            // at the end.
            List<int> order = (Enumerable.Range(0, len)).ToList();

            ps = -1;
            bool ini = true;
            if(ix != null && ix.Length != 0)
            {
                List<int> ss = new List<int>(ix);
                ss.Sort();
                // Removing from the highest index down keeps the lower positions still to be
                // removed valid.
                for(int i=ss.Count-1; i>=0; i--)
                {
                    order.RemoveAt(ss[i]);
                }

                if(top)
                {
                    ps = 0;
                }
                else
                {
                    // The block goes in one slot above its first member. Example: len 5 with ix
                    // {2,3} leaves [0,1,4], inserting at 1 gives [0,2,3,1,4], and the map is
                    // [0,3,1,2,4] with ps 1.
                    ps = ss[0] - 1;
                    if (ps < 0)
                    {
                        ps = 0;
                    }
                    else
                    {
                        ini = false;
                    }
                }

                order.InsertRange(ps, ss);
            }

            int[] map = ReverseMap(order.ToArray());

            // When the block was already at the start, or top was asked for, this checks whether
            // anything moved; ps becomes -1 if the map is the identity.
            if (ini)
            {
                for (int i = 0; i < map.Length; i++)
                {
                    if (map[i] != i)
                    {
                        return map;
                    }
                }
                ps = -1;
            }

            return map;
        }

        /// <summary>
        /// 対象指定のインデックスを下に移動させる
        /// </summary>
        /// <param name="len"></param>
        /// <param name="ix"></param>
        public static int[] Down(int len, int[] ix, out int ps, bool bottom=false)
        {
            List<int> order = (Enumerable.Range(0, len)).ToList();

            ps = -1;
            bool telm = true;
            if(ix != null && ix.Length != 0)
            {
                List<int> ss = new List<int>(ix);
                ss.Sort();

                // Unselected items up to ae go before the block and later ones go after it, so the
                // block lands just past the item that followed the last selected one.
                int end = ss[ss.Count - 1];   // 最後のインデックス位置
                int ae = end + 1; // 最後の移動対象の次の要素
                List<int> st = new List<int>(len);
                List<int> ed = new List<int>(len);
                int cf = 0;
                for (int i = 0; i < len; i++)
                {
                    // ss is sorted, so cf steps through it in the same order as i.
                    if (cf < ss.Count && ss[cf] == i)
                    {
                        cf++;
                        continue;
                    }
                    else if (i <= ae)
                    {
                        st.Add(i);
                    }
                    else
                    {
                        ed.Add(i);
                    }
                }
                // telm stays true only when the last selected item is the final one, the case
                // where the move may change nothing.
                if( ae < len)
                {
                    telm = false;
                }

                if(bottom)
                {
                    st.AddRange(ed);
                    ps = st.Count;
                    st.AddRange(ss);
                }
                else
                {
                    // Example: len 5 with ix {1,2} gives end 2, ae 3, st [0,3] and ed [4]; order
                    // becomes [0,3,1,2,4], ps is 2 and the map is [0,2,3,1,4].
                    ps = st.Count;
                    st.AddRange(ss);
                    st.AddRange(ed);
                }

                order = st;
            }

            int[] map = ReverseMap(order.ToArray());

            if (telm)
            {
                for (int i = 0; i < map.Length; i++)
                {
                    if (map[i] != i)
                    {
                        return map;
                    }
                }
                ps = -1;
            }

            return map;
        }

        /// <summary>
        /// リストを特定の位置に移動する
        /// </summary>
        /// <param name="list"></param>
        /// <param name="remap"></param>
        public static void RemapListObject<T>(this List<T> list, int[] remap)
        {
            int siz = Math.Min(list.Count, remap.Length); // 大きい方にあわせると例外になる
            T[] tmp = new T[siz];
            for (int i = 0; i < siz; i++)
            {
                // Places the item from old slot i at slot remap[i]; every remap value must be
                // below siz.
                tmp[remap[i]] = list[i];
            }
            for (int i = 0; i < siz; i++)
            {
                list[i] = tmp[i];
            }
        }

        public static void RemapArrayObject<T>(T[] arr, int[] remap)
        {
            int siz = Math.Min(arr.Length, remap.Length);
            T[] tmp = new T[siz];
            for (int i = 0; i < siz; i++)
            {
                tmp[remap[i]] = arr[i];
            }
            for (int i = 0; i < siz; i++)
            {
                arr[i] = tmp[i];
            }
        }
    }
}
