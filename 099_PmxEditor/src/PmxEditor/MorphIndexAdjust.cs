/*
 * Keeps morph references valid after the morph list in a PmxS model is edited. Each insert,
 * removal or swap is turned into a remap array by CommonLib.Index.IndexRemap from the current
 * MorphList.Count. RemapMorphIndex applies that array to group and flip morph offsets, which point
 * at other morphs, and to morph entries in display frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PmxLib;

namespace PmxEditor
{
    internal class MorphIndexAdjust
    {
        /// <summary>
        /// モーフリストの編集に伴うインデックスの自動調整
        /// </summary>
        /// <param name="pmx"></param>
        /// <param name="type"></param>
        /// <param name="index"></param>
        public static void AutoAdjustMorphIndex(PmxS pmx, MorphEditType type, int index)
        {
            // MoveUp on 4 swaps morphs 4 and 3; MoveDown on 4 swaps morphs 4 and 5. Unlisted edit
            // types do nothing.
            switch (type)
            {
                case MorphEditType.Add:
                    AddMorphIndex(pmx, index);
                    break;
                case MorphEditType.Remove:
                    RemoveMorphIndex(pmx, index);
                    break;
                case MorphEditType.MoveUp:
                    SwapMorphIndex(pmx, index, index - 1);
                    break;
                case MorphEditType.MoveDown:
                    SwapMorphIndex(pmx, index, index + 1);
                    break;
            }
        }

        /// <summary>
        /// Swaps two arbitrary positions, for moves of more than one step.
        /// </summary>
        public static void AutoAdjustMorphIndex_Swap(PmxS pmx, int ix1, int ix2)
        {
            SwapMorphIndex(pmx, ix1, ix2);
        }


        private static void AddMorphIndex(PmxS pmx, int index)
        {
            int[] remap = CommonLib.Index.IndexRemap.Insert(pmx.MorphList.Count, index);
            RemapMorphIndex(pmx, remap);
        }

        private static void RemoveMorphIndex(PmxS pmx, int index)
        {
            int[] remap = CommonLib.Index.IndexRemap.Remove(pmx.MorphList.Count, index);
            RemapMorphIndex(pmx, remap);
        }

        private static void SwapMorphIndex(PmxS pmx, int index1, int index2)
        {
            int[] remap = CommonLib.Index.IndexRemap.Swap(pmx.MorphList.Count, index1, index2);
            RemapMorphIndex(pmx, remap);
        }


        /// <summary>
        /// remap[old] gives the new morph index. Only stored indices from 0 to mapLen are
        /// rewritten, clipped between 0 and the morph count at call time.
        /// </summary>
        public static void RemapMorphIndex(PmxS pmx, int[] remap)
        {
            int mapLen = remap.Length - 1;
            int len = pmx.MorphList.Count;
            // グループ/フリップでのインデックスの書き換え
            for (int i = 0; i < pmx.MorphList.Count; i++)
            {
                PmxMorph morph = pmx.MorphList[i];
                // Group and flip morphs both store their target morphs as PmxGroupMorph offsets,
                // so one loop handles both.
                if (morph.IsGroup || morph.IsFlip)
                {
                    for (int j = 0; j < morph.OffsetList.Count; j++)
                    {
                        PmxGroupMorph offset = morph.OffsetList[j] as PmxGroupMorph;
                        if (0 <= offset.Index && offset.Index <= mapLen)
                        {
                            offset.Index = CommonLib.Index.IndexRemap.Clip(remap[offset.Index], 0, len);
                        }
                    }
                }
            }

            // 表示枠でのインデックスの書き換え
            for (int i = 0; i < pmx.NodeList.Count; i++)
            {
                PmxNode node = pmx.NodeList[i];
                for (int j = 0; j < node.ElementList.Count; j++)
                {
                    PmxNode.NodeElement element = node.ElementList[j];
                    // Display frames mix bone and morph entries; only morph entries are changed
                    // here.
                    if (element.ElementType == PmxNode.ElementType.morph)
                    {
                        int ix = element.Index;
                        if (0 <= ix && ix <= mapLen)
                        {
                            element.Index = CommonLib.Index.IndexRemap.Clip(remap[ix], 0, len);
                        }
                    }
                }
            }
        }
    }
}
