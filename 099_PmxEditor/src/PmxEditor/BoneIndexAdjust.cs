/*
 * Rewrites every bone reference in a PmxS model after the bone list changes, so that parents, tail
 * targets, granted parents, IK targets and links, vertex weights, bone morph offsets, display
 * frame entries, body bones and skeleton anchors keep pointing at the same bones. Single inserts,
 * removals and swaps, as well as range inserts and removals, are each turned into a remap array by
 * CommonLib.Index.IndexRemap from the current BoneList.Count. That array is then handed to
 * RemapBoneIndex. Stored values outside the array's range, such as negative ones, are never
 * touched.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// 表示/IK/付与/モーフオフセット/頂点ウエイト/柔軟/剛体
    /// </summary>
    internal class BoneIndexAdjust
    {
        /// <summary>
        /// MoveUp on 5 swaps bones 5 and 4; MoveDown on 5 swaps bones 5 and 6. Unlisted edit types
        /// do nothing.
        /// </summary>
        public static void AutoAdjustBoneIndex(PmxS pmx, BoneEditType type, int index)
        {
            switch (type)
            {
                case BoneEditType.Add:
                    AddBoneIndex(pmx, index);
                    break;
                case BoneEditType.Remove:
                    RemoveBoneIndex(pmx, index);
                    break;
                case BoneEditType.MoveUp:
                    SwapBoneIndex(pmx, index, index - 1);
                    break;
                case BoneEditType.MoveDown:
                    SwapBoneIndex(pmx, index, index + 1);
                    break;
            }
        }

        public static void AutoAdjustBoneIndex_Swap(PmxS pmx, int ix1, int ix2)
        {
            SwapBoneIndex(pmx, ix1, ix2);
        }

        /// <summary>
        /// Range form: count bones inserted at index are handled by one remap array instead of
        /// repeated single inserts.
        /// </summary>
        public static void AutoAdjustBoneIndex_AddRange(PmxS pmx, int index, int count)
        {
            int[] remap = CommonLib.Index.IndexRemap.Insert(pmx.BoneList.Count, index, count);
            RemapBoneIndex(pmx, remap);
        }

        /// <summary>
        /// Removes count bones starting at index in a single remap pass.
        /// </summary>
        public static void AutoAdjustBoneIndex_RemoveRange(PmxS pmx, int index, int count)
        {
            int[] remap = CommonLib.Index.IndexRemap.Remove(pmx.BoneList.Count, index, count);
            RemapBoneIndex(pmx, remap);
        }


        private static void AddBoneIndex(PmxS pmx, int index)
        {
            int[] remap = CommonLib.Index.IndexRemap.Insert(pmx.BoneList.Count, index);
            RemapBoneIndex(pmx, remap);
        }

        private static void RemoveBoneIndex(PmxS pmx, int index)
        {
            int[] remap = CommonLib.Index.IndexRemap.Remove(pmx.BoneList.Count, index);
            RemapBoneIndex(pmx, remap);
        }

        private static void SwapBoneIndex(PmxS pmx, int index1, int index2)
        {
            int[] remap = CommonLib.Index.IndexRemap.Swap(pmx.BoneList.Count, index1, index2);
            RemapBoneIndex(pmx, remap);
        }


        /// <summary>
        /// remap[old] gives the new bone index, and mapLen is the highest old index it covers.
        /// clipLen is the bone count at call time and is the upper bound passed to IndexRemap.Clip.
        /// </summary>
        public static void RemapBoneIndex(PmxS pmx, int[] remap)
        {
            int len = pmx.BoneList.Count;
            int mapLen = remap.Length - 1;
            int clipLen = pmx.BoneList.Count;

            // ボーンリストでの書き換え
            for (int i = 0; i < len; i++)
            {
                PmxBone bone = pmx.BoneList[i];
                if (0 <= bone.Parent && bone.Parent <= mapLen)
                {
                    // Bone-to-bone links are clipped with a lower bound of -1, as are weights,
                    // bodies and anchors. Morph offsets and display entries use a lower bound of
                    // 0.
                    bone.Parent = CommonLib.Index.IndexRemap.Clip(remap[bone.Parent], -1, clipLen);
                }
                if (0 <= bone.To_Bone && bone.To_Bone <= mapLen)
                {
                    bone.To_Bone = CommonLib.Index.IndexRemap.Clip(remap[bone.To_Bone], -1, clipLen);
                }
                if (0 <= bone.AddParent && bone.AddParent <= mapLen)
                {
                    bone.AddParent = CommonLib.Index.IndexRemap.Clip(remap[bone.AddParent], -1, clipLen);
                }
                if (0 <= bone.IK.Target && bone.IK.Target <= mapLen)
                {
                    bone.IK.Target = CommonLib.Index.IndexRemap.Clip(remap[bone.IK.Target], -1, clipLen);
                }
                // Every IK link is remapped, not only the IK target.
                for (int j = 0; j < bone.IK.LinkList.Count; j++)
                {
                    PmxIK.IKLink link = bone.IK.LinkList[j];
                    if (0 <= link.Bone && link.Bone <= mapLen)
                    {
                        link.Bone = CommonLib.Index.IndexRemap.Clip(remap[link.Bone], -1, clipLen);
                    }
                }
            }

            // ウエイト
            len = pmx.VertexList.Count;
            for (int i = 0; i < len; i++)
            {
                PmxVertex ver = pmx.VertexList[i];
                // Each vertex may carry several bone weights, and all of them are remapped.
                for (int j = 0; j < ver.Weight.Length; j++)
                {
                    if (0 <= ver.Weight[j].Bone && ver.Weight[j].Bone <= mapLen)
                    {
                        ver.Weight[j].Bone = CommonLib.Index.IndexRemap.Clip(remap[ver.Weight[j].Bone], -1, clipLen);
                    }
                }
            }

            // モーフでのインデックスの書き換え
            for (int i = 0; i < pmx.MorphList.Count; i++)
            {
                PmxMorph morph = pmx.MorphList[i];
                // Only bone morphs hold bone indices in their offsets, so other morph kinds are
                // skipped.
                if (morph.IsBone)
                {
                    for (int j = 0; j < morph.OffsetList.Count; j++)
                    {
                        PmxBoneMorph offset = morph.OffsetList[j] as PmxBoneMorph;
                        if (0 <= offset.Index && offset.Index <= mapLen)
                        {
                            offset.Index = CommonLib.Index.IndexRemap.Clip(remap[offset.Index], 0, clipLen);
                        }
                    }
                }
            }

            // 表示枠での書き換え
            for (int i = 0; i < pmx.NodeList.Count; i++)
            {
                PmxNode node = pmx.NodeList[i];
                for (int j = 0; j < node.ElementList.Count; j++)
                {
                    PmxNode.NodeElement element = node.ElementList[j];
                    if (element.ElementType == PmxNode.ElementType.bone)
                    {
                        // ルートは固定
                        if (node == pmx.RootNode && element.Index == 0)
                        {
                            continue;
                        }
                        int ix = element.Index;
                        if (0 <= ix && ix <= mapLen)
                        {
                            element.Index = CommonLib.Index.IndexRemap.Clip(remap[ix], 0, clipLen);
                        }

                    }
                }
            }

            // 剛体
            len = pmx.BodyList.Count;
            for (int i = 0; i < len; i++)
            {
                PmxBody body = pmx.BodyList[i];
                if (0 <= body.Bone && body.Bone <= mapLen)
                {
                    body.Bone = CommonLib.Index.IndexRemap.Clip(remap[body.Bone], -1, clipLen);
                }
            }

            // アンカー
            if (pmx.Skeleton != null)
            {
                var anchorList = pmx.Skeleton.AnchorManager.AnchorList;
                for (int i = 0; i < anchorList.Count; i++)
                {
                    Anchor anchor = anchorList[i];
                    if (0 <= anchor.Bone && anchor.Bone <= mapLen)
                    {
                        anchor.Bone = CommonLib.Index.IndexRemap.Clip(remap[anchor.Bone], -1, clipLen);
                    }
                }
            }
        }
    }
}
