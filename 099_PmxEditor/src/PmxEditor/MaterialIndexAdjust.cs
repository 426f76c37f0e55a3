/*
 * Keeps material references in a PmxS model valid after the material list is edited. Insert,
 * remove and swap edits each build a remap array with CommonLib.Index.IndexRemap from the current
 * MaterialList.Count. RemapMaterialIndex applies that array to material morph offsets, soft body
 * materials, and the mask and except lists of skeleton anchors. A stored index is rewritten only
 * when it lies between 0 and the last position of the remap array.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// 材質インデックス調整
    /// </summary>
    internal class MaterialIndexAdjust
    {
        /// <summary>
        /// 材質リストの編集に伴うインデックスの自動調整
        /// </summary>
        /// <param name="pmx"></param>
        /// <param name="type"></param>
        /// <param name="index"></param>
        public static void AutoAdjustMaterialIndex(PmxS pmx, MaterialEditType type, int index)
        {
            // MoveUp on 2 swaps materials 2 and 1; MoveDown on 2 swaps materials 2 and 3. Other
            // edit types are ignored.
            switch (type)
            {
                case MaterialEditType.Add:
                    AddMaterialIndex(pmx, index);
                    break;
                case MaterialEditType.Remove:
                    RemoveMaterialIndex(pmx, index);
                    break;
                case MaterialEditType.MoveUp:
                    SwapMaterialIndex(pmx, index, index - 1);
                    break;
                case MaterialEditType.MoveDown:
                    SwapMaterialIndex(pmx, index, index + 1);
                    break;
            }
        }

        /// <summary>
        /// Swaps two arbitrary positions, for moves of more than one step.
        /// </summary>
        public static void AutoAdjustMaterialIndex_Swap(PmxS pmx, int ix1, int ix2)
        {
            SwapMaterialIndex(pmx, ix1, ix2);
        }


        private static void AddMaterialIndex(PmxS pmx, int index)
        {
            int[] remap = CommonLib.Index.IndexRemap.Insert(pmx.MaterialList.Count, index);
            RemapMaterialIndex(pmx, remap);
        }

        private static void RemoveMaterialIndex(PmxS pmx, int index)
        {
            int[] remap = CommonLib.Index.IndexRemap.Remove(pmx.MaterialList.Count, index);
            RemapMaterialIndex(pmx, remap);
        }

        private static void SwapMaterialIndex(PmxS pmx, int index1, int index2)
        {
            int[] remap = CommonLib.Index.IndexRemap.Swap(pmx.MaterialList.Count, index1, index2);
            RemapMaterialIndex(pmx, remap);
        }


        /// <summary>
        /// remap[old] holds the new material index, and mapLen is its highest covered old index.
        /// len is the material count when called and is the upper bound given to IndexRemap.Clip,
        /// with 0 as the lower bound.
        /// </summary>
        public static void RemapMaterialIndex(PmxS pmx, int[] remap)
        {
            int mapLen = remap.Length - 1;
            int len = pmx.MaterialList.Count;

            // モーフでのインデックスの書き換え
            for (int i = 0; i < pmx.MorphList.Count; i++)
            {
                PmxMorph morph = pmx.MorphList[i];
                // Only material morphs refer to materials, so offsets of other morph kinds are
                // left alone.
                if (morph.IsMaterial)
                {
                    for (int j = 0; j < morph.OffsetList.Count; j++)
                    {
                        PmxMaterialMorph offset = morph.OffsetList[j] as PmxMaterialMorph;
                        if (0 <= offset.Index && offset.Index <= mapLen)
                        {
                            offset.Index = CommonLib.Index.IndexRemap.Clip(remap[offset.Index], 0, len);
                        }
                    }
                }
            }

            // ソフトボディのインデックスの書き換え
            for (int i = 0; i < pmx.SoftBodyList.Count; i++)
            {
                PmxSoftBody body = pmx.SoftBodyList[i];
                // Each soft body references a single material, remapped here if it is in range.
                if (0 <= body.Material && body.Material <= mapLen)
                {
                    body.Material = CommonLib.Index.IndexRemap.Clip(remap[body.Material], 0, len);
                }
            }

            // アンカーの書き換え
            if (pmx.Skeleton != null)
            {
                var anchorList = pmx.Skeleton.AnchorManager.AnchorList;
                for (int i = 0; i < anchorList.Count; i++)
                {
                    Anchor anchor = anchorList[i];
                    for (int j = 0; j < anchor.MaskMaterialList.Count; j++)
                    {
                        if (0 <= anchor.MaskMaterialList[j] && anchor.MaskMaterialList[j] <= mapLen)
                        {
                            anchor.MaskMaterialList[j] = CommonLib.Index.IndexRemap.Clip(remap[anchor.MaskMaterialList[j]], 0, len);
                        }
                    }
                    for (int j = 0; j < anchor.ExceptMaterialList.Count; j++)
                    {
                        if (0 <= anchor.ExceptMaterialList[j] && anchor.ExceptMaterialList[j] <= mapLen)
                        {
                            anchor.ExceptMaterialList[j] = CommonLib.Index.IndexRemap.Clip(remap[anchor.ExceptMaterialList[j]], 0, len);
                        }
                    }
                }
            }

            // なし
            // ・顔面・面
            //   材質を参照しない
        }
    }
}
