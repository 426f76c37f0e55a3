/*
 * Keeps every body index stored elsewhere in a PmxS model consistent after the body list is
 * edited. Each edit (insert, remove, or swap of neighbouring or arbitrary positions) is turned
 * into a remap array by CommonLib.Index.IndexRemap, built from the current BodyList.Count.
 * RemapBodyIndex then rewrites joint ends, impulse morph offsets and soft body anchors through
 * that array. Only stored indices that fall inside the array's range are rewritten, so negative or
 * larger values pass through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PmxLib;

namespace PmxEditor
{
    internal class BodyIndexAdjust
    {
        /// <summary>
        /// 剛体リストの編集に伴うインデックスの自動調整
        /// </summary>
        /// <param name="pmx"></param>
        /// <param name="type"></param>
        /// <param name="index"></param>
        public static void AutoAdjustBodyIndex(PmxS pmx, BodyEditType type, int index)
        {
            // MoveUp and MoveDown swap with the neighbouring slot: MoveUp on 3 swaps bodies 3 and
            // 2, and MoveDown on 3 swaps bodies 3 and 4. Any other edit type falls through and
            // changes nothing.
            switch (type)
            {
                case BodyEditType.Add:
                    AddBodyIndex(pmx, index);
                    break;
                case BodyEditType.Remove:
                    RemoveBodyIndex(pmx, index);
                    break;
                case BodyEditType.MoveUp:
                    SwapBodyIndex(pmx, index, index - 1);
                    break;
                case BodyEditType.MoveDown:
                    SwapBodyIndex(pmx, index, index + 1);
                    break;
            }
        }

        /// <summary>
        /// Swaps two arbitrary positions, for callers that move a body more than one step.
        /// </summary>
        public static void AutoAdjustBodyIndex_Swap(PmxS pmx, int ix1, int ix2)
        {
            SwapBodyIndex(pmx, ix1, ix2);
        }


        private static void AddBodyIndex(PmxS pmx, int index)
        {
            int[] remap = CommonLib.Index.IndexRemap.Insert(pmx.BodyList.Count, index);
            RemapBodyIndex(pmx, remap);
        }

        private static void RemoveBodyIndex(PmxS pmx, int index)
        {
            int[] remap = CommonLib.Index.IndexRemap.Remove(pmx.BodyList.Count, index);
            RemapBodyIndex(pmx, remap);
        }

        private static void SwapBodyIndex(PmxS pmx, int index1, int index2)
        {
            int[] remap = CommonLib.Index.IndexRemap.Swap(pmx.BodyList.Count, index1, index2);
            RemapBodyIndex(pmx, remap);
        }


        /// <summary>
        /// remap is indexed by the old body index and holds the new one. mapLen is the highest old
        /// index it covers. len is taken from the list as it stands at call time and is the upper
        /// bound passed to IndexRemap.Clip, with 0 as the lower bound.
        /// </summary>
        public static void RemapBodyIndex(PmxS pmx, int[] remap)
        {
            int mapLen = remap.Length - 1;
            int len = pmx.BodyList.Count;
            // ジョイント
            for (int i = 0; i < pmx.JointList.Count; i++)
            {
                int ix = pmx.JointList[i].BodyA;
                if (0 <= ix && ix <= mapLen)
                {
                    pmx.JointList[i].BodyA = CommonLib.Index.IndexRemap.Clip(remap[ix], 0, len);
                }
                ix = pmx.JointList[i].BodyB;
                if (0 <= ix && ix <= mapLen)
                {
                    pmx.JointList[i].BodyB = CommonLib.Index.IndexRemap.Clip(remap[ix], 0, len);
                }
            }

            // インパルスモーフ
            for (int i = 0; i < pmx.MorphList.Count; i++)
            {
                // Only impulse morphs hold body indices; any offset in them that is not a
                // PmxImpulseMorph is skipped by the null check after the as-cast.
                if (pmx.MorphList[i].IsImpulse)
                {
                    foreach (var offset in pmx.MorphList[i].OffsetList)
                    {
                        PmxImpulseMorph offsetimp = offset as PmxImpulseMorph;
                        if (offsetimp != null )
                        {
                            int ix = offsetimp.Index;
                            if (0 <= ix && ix <= mapLen)
                            {
                                offsetimp.Index = CommonLib.Index.IndexRemap.Clip(remap[ix], 0, len);
                            }
                        }
                    }
                }
            }

            // ソフトボディ
            for (int i = 0; i < pmx.SoftBodyList.Count; i++)
            {
                // A soft body may anchor to several bodies, so every entry in its anchor list is
                // remapped.
                for(int j=0; j<pmx.SoftBodyList[i].BodyAnchorList.Count; j++)
                {
                    int ix = pmx.SoftBodyList[i].BodyAnchorList[j].Body;
                    if (0 <= ix && ix <= mapLen)
                    {
                        pmx.SoftBodyList[i].BodyAnchorList[j].Body = CommonLib.Index.IndexRemap.Clip(remap[ix], 0, len);
                    }
                }
            }
        }
    }
}
