using System;
using System.Collections;
using System.Collections.Generic;
using PXCPlugin;

namespace PmxLib
{
    /// <summary>
    /// Small helpers for lists, arrays and index sets. Most are extension methods, so they are
    /// called both as CP.X(list, ...) and as list.X(...).
    /// </summary>
    public static class CP
    {
        #region range

        /// <summary>
        /// True when index is a valid position in the list or array (0 to Count-1).
        /// </summary>
        public static bool InRange<T>(this IList<T> list, int index)
        {
            return list != null && 0 <= index && index < list.Count;
        }

        /// <summary>
        /// True when min &lt;= value &lt;= max. Both ends are included, so InRange(0, 3, 3) is true.
        /// </summary>
        public static bool InRange(int min, int max, int value)
        {
            return min <= value && value <= max;
        }

        /// <summary>
        /// Same check as InRange for untyped collections such as the item collections of list and
        /// combo boxes.
        /// </summary>
        public static bool InRange_Count(this ICollection items, int index)
        {
            return items != null && 0 <= index && index < items.Count;
        }

        /// <summary>
        /// The item at index, or the default of T (null for reference types) when index is out
        /// of range.
        /// </summary>
        public static T SafeGet<T>(this IList<T> list, int index)
        {
            if (!InRange(list, index)) return default(T);
            return list[index];
        }

        /// <summary>
        /// For index lists: the value at index, or -1 when index is out of range, so a following
        /// SafeGet with that value yields null.
        /// </summary>
        public static int SafeGetV(this IList<int> list, int index)
        {
            if (!InRange(list, index)) return -1;
            return list[index];
        }

        /// <summary>
        /// Substring that clips start and length to the string instead of throwing. A start past
        /// the end gives "".
        /// </summary>
        public static string SafeSubString(this string text, int start, int length)
        {
            if (string.IsNullOrEmpty(text)) return "";
            if (start < 0)
            {
                length += start;
                start = 0;
            }
            if (start >= text.Length || length <= 0) return "";
            if (start + length > text.Length) length = text.Length - start;
            return text.Substring(start, length);
        }

        #endregion

        #region copy

        /// <summary>
        /// New list holding a Clone of each item, in the same order.
        /// </summary>
        public static List<T> CloneList<T>(this List<T> list) where T : ICloneable
        {
            var ret = new List<T>(list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                ret.Add(list[i] == null ? default(T) : (T)list[i].Clone());
            }
            return ret;
        }

        /// <summary>
        /// New list with the same values (for value types a copy is a full copy).
        /// </summary>
        public static List<T> CloneList_ValueType<T>(this List<T> list) where T : struct
        {
            return new List<T>(list);
        }

        /// <summary>
        /// New array holding a Clone of each item.
        /// </summary>
        public static T[] CloneArray<T>(this T[] arr) where T : ICloneable
        {
            var ret = new T[arr.Length];
            for (int i = 0; i < arr.Length; i++)
            {
                ret[i] = arr[i] == null ? default(T) : (T)arr[i].Clone();
            }
            return ret;
        }

        /// <summary>
        /// New array with the same values.
        /// </summary>
        public static T[] CloneArray_ValueType<T>(this T[] arr) where T : struct
        {
            return (T[])arr.Clone();
        }

        #endregion

        #region table

        /// <summary>
        /// Item → index. When an item occurs more than once, the first index is kept.
        /// </summary>
        public static Dictionary<T, int> ListToTable<T>(this List<T> list)
        {
            var table = new Dictionary<T, int>(list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null || table.ContainsKey(list[i])) continue;
                table.Add(list[i], i);
            }
            return table;
        }

        /// <summary>
        /// Key → index, where keyProc gives the key of the item at an index (for example its
        /// name). When a key occurs more than once, the first index is kept; null keys are
        /// skipped.
        /// </summary>
        public static Dictionary<TKey, int> ListToTable<T, TKey>(this List<T> list, Func<int, TKey> keyProc)
        {
            var table = new Dictionary<TKey, int>(list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                TKey key = keyProc(i);
                if (key == null || table.ContainsKey(key)) continue;
                table.Add(key, i);
            }
            return table;
        }

        /// <summary>
        /// Item → index for an array. When an item occurs more than once, the first index is kept.
        /// </summary>
        public static Dictionary<T, int> ArrayToTable<T>(this T[] arr)
        {
            var table = new Dictionary<T, int>(arr.Length);
            for (int i = 0; i < arr.Length; i++)
            {
                if (arr[i] == null || table.ContainsKey(arr[i])) continue;
                table.Add(arr[i], i);
            }
            return table;
        }

        #endregion

        #region index sets

        /// <summary>
        /// Union of two index sets: the indices of a in their order, then those of b not yet
        /// present. Each index appears once. For example {3,1} and {1,5} give {3,1,5}.
        /// </summary>
        public static int[] ComposeIndices(int[] a, int[] b)
        {
            var table = new Dictionary<int, int>(a.Length + b.Length);
            var ret = new List<int>(a.Length + b.Length);
            foreach (int i in a)
            {
                if (table.ContainsKey(i)) continue;
                table.Add(i, 0);
                ret.Add(i);
            }
            foreach (int i in b)
            {
                if (table.ContainsKey(i)) continue;
                table.Add(i, 0);
                ret.Add(i);
            }
            return ret.ToArray();
        }

        /// <summary>
        /// The indices of a that are not in b, in the order of a and each once. For example
        /// {1,3,5} without {3} gives {1,5}.
        /// </summary>
        public static int[] RemoveIndices(int[] a, int[] b)
        {
            var remove = new Dictionary<int, int>(b.Length);
            foreach (int i in b)
            {
                if (!remove.ContainsKey(i)) remove.Add(i, 0);
            }
            var ret = new List<int>(a.Length);
            foreach (int i in a)
            {
                if (remove.ContainsKey(i)) continue;
                remove.Add(i, 0);
                ret.Add(i);
            }
            return ret.ToArray();
        }

        /// <summary>
        /// The indices without duplicates, highest first. Removing them with RemoveAt in this
        /// order never shifts an index still to be removed. For example {2,7,2,4} gives {7,4,2}.
        /// </summary>
        public static int[] SortIndexForRemove(int[] ix)
        {
            var table = new Dictionary<int, int>(ix.Length);
            var list = new List<int>(ix.Length);
            foreach (int i in ix)
            {
                if (table.ContainsKey(i)) continue;
                table.Add(i, 0);
                list.Add(i);
            }
            list.Sort((x, y) => y.CompareTo(x));
            return list.ToArray();
        }

        /// <summary>
        /// Every index of the list once, starting at st and going up (down = true) or down,
        /// wrapping around at the ends. With 5 items, st 3 and down gives 3,4,0,1,2.
        /// </summary>
        public static IEnumerable<int> RotateListIndex<T>(List<T> list, int st, bool down)
        {
            int count = list.Count;
            if (count <= 0) yield break;
            if (st < 0 || st >= count) st = 0;
            for (int n = 0; n < count; n++)
            {
                if (down)
                    yield return (st + n) % count;
                else
                    yield return (st - n + count) % count;
            }
        }

        #endregion

        #region misc

        public static void Swap<T>(ref T a, ref T b)
        {
            T tmp = a;
            a = b;
            b = tmp;
        }

        /// <summary>
        /// Stable sort: items that compare equal keep their order (List.Sort does not promise
        /// that). Merge sort.
        /// </summary>
        public static void SSort<T>(this List<T> list, Comparison<T> comparison)
        {
            int count = list.Count;
            if (count < 2) return;
            T[] src = list.ToArray();
            T[] dst = new T[count];
            for (int width = 1; width < count; width *= 2)
            {
                for (int lo = 0; lo < count; lo += width * 2)
                {
                    int mid = Math.Min(lo + width, count);
                    int hi = Math.Min(lo + width * 2, count);
                    int i = lo, j = mid, k = lo;
                    while (i < mid && j < hi)
                    {
                        // Taking from the left run on ties keeps equal items in order.
                        if (comparison(src[j], src[i]) < 0)
                            dst[k++] = src[j++];
                        else
                            dst[k++] = src[i++];
                    }
                    while (i < mid) dst[k++] = src[i++];
                    while (j < hi) dst[k++] = src[j++];
                }
                T[] t = src;
                src = dst;
                dst = t;
            }
            for (int i = 0; i < count; i++)
            {
                list[i] = src[i];
            }
        }

        /// <summary>
        /// Sends command n to the host with the arguments packed into one object array, and
        /// returns the host's reply.
        /// </summary>
        public static object ConnectArr(this IPXConnector c, int n, params object[] args)
        {
            return c.Connect(n, args);
        }

        #endregion
    }
}
