/*
 * Finds the vertices whose X and Y lie within a circle around a point, and parses comma-separated
 * integers. GetIndexList_ArcRange walks the position array, optionally skips entries by Z, and
 * passes each one to AddIfInRange. AddIfInRange appends every hit to the shared result list along
 * with its squared distance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PmxLib;
using SlimDX;
using System.Drawing;
using System.Windows.Forms;
using PEPlugin;
namespace PmxEditor
{
    static partial class CE
    {
        #region ArcRangeVertex

        public class ArcRangeVertex
        {
            public int Index;
            /// <summary>
            /// Squared distance from the centre; the square root is never taken.
            /// </summary>
            public float D2;
            public ArcRangeVertex() { }
            public ArcRangeVertex(int index, float d2)
            {
                Index = index;
                D2 = d2;
            }

            public static List<ArcRangeVertex> GetIndexList_ArcRange(
                Point center, int range, VertexIndexPosition[] pos, bool z = true)
            {
                float cx = center.X;
                float cy = center.Y;
                // All comparisons use squared values: range 3 gives r2 9, so a vertex offset by
                // (2,2) has d2 8 and is kept.
                float r2 = range * range;
                List<ArcRangeVertex> arcList = new List<ArcRangeVertex>(pos.Length);
                if (z)
                {
                    for (int i = 0; i < pos.Length; i++)
                    {
                        // When z is true, only entries with Z from 0 to 1 inclusive are tested.
                        if (pos[i].Position.Z < 0 || 1 < pos[i].Position.Z)
                        {
                            continue;
                        }
                        AddIfInRange(i, pos, cx, cy, r2, arcList);
                    }
                }
                else
                {
                    for (int i = 0; i < pos.Length; i++)
                    {
                        AddIfInRange(i, pos, cx, cy, r2, arcList);
                    }
                }
                return arcList;
            }

            static void AddIfInRange(int i, VertexIndexPosition[] pos, float cx, float cy, float r2, List<ArcRangeVertex> arcList)
            {
                VertexIndexPosition p = pos[i];
                float nx = p.Position.X - cx;
                float ny = p.Position.Y - cy;
                float d2 = (nx * nx) + (ny * ny);
                if (d2 <= r2)
                {
                    // Stores the vertex's own Index rather than its position i in the array.
                    ArcRangeVertex arc = new ArcRangeVertex(p.Index, d2);
                    arcList.Add(arc);
                }
            }
        }

        #endregion // ArcRangeVertex

        #region StringToArrangedModelBulk

        /// <summary>
        /// The method is an iterator, so the split runs only when the result is first enumerated.
        /// </summary>
        static IEnumerable<int> StringToArrangedModelIntSplit(string text)
        {
            string[] strs = text.Split(',');
            foreach (string name in strs)
            {
                int i;
                // Empty or non-numeric pieces are dropped silently, so "1,,x,3" yields 1 and 3.
                if (string.IsNullOrEmpty(name) || ! int.TryParse(name, out i))
                {
                    continue;
                }
                yield return i;
            }
        }

        #endregion // StringToArrangedModelBulk
    }
}
