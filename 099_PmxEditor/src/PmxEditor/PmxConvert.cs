/*
 * Converts a model between the PMD and PMX representations in both directions. UpdatePmx clears
 * the PMX model and fills it section by section from the PMD model: vertices, faces, materials,
 * bones, morphs, frames, bodies and joints. It then reshapes the bones through NormalizeTwist,
 * NormalizeIK, NormalizeIKOrder and NormalizeBoneOrder. UpdatePmd runs the reverse path: it maps
 * PMX bone flags back to the nearest PMD bone kind, collects IK records from IK bones, keeps only
 * vertex morphs and remaps expression frame entries to the new skin indices. Several converter
 * pairs encode a value so the opposite converter can recover it, such as the 0.98 diffuse alpha
 * for disabled shadows and the factor of four between LimitOnce and Angle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PmxLib;
using SlimDX;

namespace PmxEditor
{
    /// <summary>
    /// Pmd→Pmx
    /// Pmx→Pmd
    /// </summary>
    static class PmxConvert
    {
        /// <summary>
        /// Builds a new PMX model from pmd through UpdatePmx, then calls ClearMaterialNames on the
        /// result; UpdatePmx on its own does not make that call.
        /// </summary>
        public static PmxS PmdToPmx(MMD_Pmd pmd)
        {
            PmxS pmx = new PmxS();
            UpdatePmx(pmx, pmd);
            pmx.ClearMaterialNames();
            return pmx;
        }

        /// <summary>
        /// Rebuilds pmx in place from pmd, starting from pmx.Clear(). Order matters here: all bones
        /// must exist before NormalizeTwist reads other bones' positions, and NormalizeIK appends
        /// its clones after the PMD-indexed bones. NormalizeIKOrder and NormalizeBoneOrder run only
        /// after every other section has been filled.
        /// </summary>
        public static void UpdatePmx(PmxS pmx, MMD_Pmd pmd)
        {
            pmx.Clear();

            // Header
            pmx.Header.Ver = 2.0f;

            // ModelInfo
            pmx.ModelInfo.ModelName = pmd.Header.ModelName;
            pmx.ModelInfo.ModelNameE = pmd.Header.ModelNameE;
            pmx.ModelInfo.Comment = pmd.Header.Comment;
            pmx.ModelInfo.CommentE = pmd.Header.CommentE;

            // vertex
            pmx.VertexList.Capacity = pmd.VertexList.Count;
            // Vertices keep their PMD order, so the face indices copied below and the morph vertex
            // indices stay valid without remapping.
            for (int i = 0; i < pmd.VertexList.Count; i++)
            {
                pmx.VertexList.Add(VertexToPmx(pmd.VertexList[i]));
            }
            // face
            pmx.FaceList.Capacity = pmd.FaceList.Count;
            // Face entries are vertex indices in both formats, so they are copied as they are.
            pmx.FaceList.AddRange(pmd.FaceList);
            // material
            pmx.MaterialList.Capacity = pmd.MaterialList.Count;
            for (int i = 0; i < pmd.MaterialList.Count; i++)
            {
                // Each material receives the model-wide toon name table so that its ToonNo can be
                // turned into a toon file name.
                pmx.MaterialList.Add(MaterialToPmx(pmd.MaterialList[i], pmd.ToonNames));
            }
            // parse ik
            Dictionary<int, int> ikTable = new Dictionary<int, int>(pmd.IKList.Count);// {targetbone,ikindex}
            for (int i = 0; i < pmd.IKList.Count; i++)
            {
                int target = pmd.IKList[i].IK;
                if (CP.InRange(pmd.BoneList, target))
                {
                    if (!ikTable.ContainsKey(target))
                    {
                        ikTable.Add(target, i);
                    }
                }
            }
            // bone
            pmx.BoneList.Capacity = pmd.BoneList.Count;
            for (int i = 0; i < pmd.BoneList.Count; i++)
            {
                // The IK flag comes from this table or from the bone's own kind inside
                // SetPmxBoneFromKind, so a bone becomes IK if either one says so.
                pmx.BoneList.Add(BoneToPmx(pmd.BoneList, i, ikTable.ContainsKey(i)));
            }
            // Twist axes need the positions of other bones, so this runs after the whole bone list
            // is built.
            NormalizeTwist(pmx.BoneList, pmd.BoneList);
            // NormalizeIK may append hidden clone bones; they go after the PMD-indexed bones, so
            // no existing bone index shifts.
            NormalizeIK(pmx, pmd);

            // morph
            pmx.MorphList.Capacity = pmd.SkinList.Count;
            for (int i = 0; i < pmd.SkinList.Count; i++)
            {
                // Morph i keeps index i, which is what the expression frame indices copied below
                // refer to.
                pmx.MorphList.Add(MorphToPmx(pmd.SkinList[i]));
            }

            // frame
            // Clear leaves no system frames, so the root frame (holding bone 0) and the expression
            // frame are created here, before the old format's frames are added after them.
            pmx.InitializeSystemNode();
            // Only the element list of the returned node is used; it is appended to the system
            // expression node instead of adding a second node.
            PmxNode exp = FrameExpressionToPmx(pmd.FrameWindow.ExpressionList);
            pmx.ExpNode.ElementList.Capacity = exp.ElementList.Count;
            pmx.ExpNode.ElementList.AddRange(exp.ElementList);
            for (int i = 0; i < pmd.FrameWindow.NodeList.Count; i++)
            {
                // Ordinary frames follow the system nodes, in PMD order, with their bone indices
                // unchanged.
                pmx.NodeList.Add(FrameNodeToPmx(pmd.FrameWindow.NodeList[i]));
            }

            // body
            pmx.BodyList.Capacity = pmd.BodyList.Count;
            // Bodies and joints are copied in order, so the body indices held by joints still
            // point at the same bodies.
            for (int i = 0; i < pmd.BodyList.Count; i++)
            {
                pmx.BodyList.Add(BodyToPmx(pmd.BodyList[i]));
            }

            // joint
            pmx.JointList.Capacity = pmd.JointList.Count;
            for (int i = 0; i < pmd.JointList.Count; i++)
            {
                pmx.JointList.Add(JointToPmx(pmd.JointList[i]));
            }
            // The bone moves happen only after all other sections are filled; NormalizeBoneOrder
            // follows, so Level propagation sees the finished bone list.
            NormalizeIKOrder(pmx, pmd);
            NormalizeBoneOrder(pmx.BoneList);

            // Called last, after every list has reached its final length.
            pmx.UpdateElementFormatSize(null, null);
        }

        #region VertexToPmx

        /// <summary>
        /// PMD stores a single weight, as a percentage, for the first bone; it becomes the BDEF2
        /// weight of bone 0, and bone 1 gets the remainder. Example: Weight 70 gives 0.7 and 0.3,
        /// and Weight 100 gives 1.0 and 0.0.
        /// </summary>
        public static PmxVertex VertexToPmx(PMD_Vertex vd)
        {
            PmxVertex vx = new PmxVertex();

            vx.Position = vd.Position;
            vx.Normal = vd.Normal;
            vx.UV = vd.UV;

            vx.Weight[0].Bone = vd.Bone[0];
            vx.Weight[1].Bone = vd.Bone[1];
            vx.Weight[0].Value = vd.Weight * 0.01f;
            vx.Weight[1].Value = 1.0f - vx.Weight[0].Value;
            // Deform is set to BDEF2 before UpdateDeformType and NormalizeWeightOrder_BDEF2 run,
            // so both start from a two-bone layout.
            vx.Deform = PmxVertex.DeformType.BDEF2;
            vx.UpdateDeformType();
            vx.NormalizeWeightOrder_BDEF2();

            // A set no-edge flag becomes scale 0, otherwise scale 1; VertexToPmd turns a scale of
            // exactly 0 back into the flag.
            vx.EdgeScale = vd.NonEdgeFlag ? 0 : 1;

            return vx;
        }

        #endregion

        #region MaterialToPmx

        /// <summary>
        /// Copies colors and file names and derives the PMX flags from values that PMD encodes
        /// implicitly.
        /// </summary>
        public static PmxMaterial MaterialToPmx(PMD_Material md, PMD_ToonName[] toon)
        {
            PmxMaterial mx = new PmxMaterial();

            mx.Name = md.Name;
            mx.Diffuse = md.Diffuse;
            mx.Ambient = md.Ambient;
            mx.Specular = md.Specular;
            mx.Power = md.Shininess;
            // PMD has a single edge switch, so both PMX edge flags take its value; MaterialToPmd
            // sets Edge again if either flag is on.
            mx.SetFlag(PmxMaterial.MaterialFlags.EdgeFlag, md.Edge);
            mx.SetFlag(PmxMaterial.MaterialFlags.Edge, md.Edge);

            // cast
            mx.SetFlag(PmxMaterial.MaterialFlags.CastShadow, (mx.Diffuse.Alpha != 0.98f));
            mx.SetFlag(PmxMaterial.MaterialFlags.SelfShadow, (mx.Diffuse.Alpha != 0.98f));

            // alpha
            mx.SetFlag(PmxMaterial.MaterialFlags.AlphaBlend, (mx.Diffuse.Alpha < 1f));

            mx.Tex = md.TextureFileName;
            mx.Sphere = md.SphereFileName;
            // A sphere mode is kept only when a sphere file is named; any PMD mode other than Add
            // becomes Mul.
            if (string.IsNullOrEmpty(mx.Sphere))
            {
                mx.SphereMode = PmxMaterial.SphereModeType.None;
            }
            else
            {
                mx.SphereMode = (md.SphereMode == PMD_Material.SphereModeType.Add)
                    ? PmxMaterial.SphereModeType.Add : PmxMaterial.SphereModeType.Mul;
            }

            // ToonNo indexes the model's toon name table; a value outside the table leaves Toon
            // untouched.
            if (0 <= md.ToonNo && md.ToonNo < toon.Length)
            {
                mx.Toon = toon[md.ToonNo].Name;
            }

            mx.FaceCount = (int)md.FaceVertexCount;
            return mx;
        }

        #endregion

        #region BoneToPmx

        /// <summary>
        /// Builds one PMX bone from the PMD bone at index. PMD has no separate tail flag, so ToBone
        /// is switched on here, and a To of 0 or below becomes -1, meaning no tail bone; bone 0
        /// therefore can never be a tail target. SetPmxBoneFromKind and NormalizeTwist may clear
        /// the flag again later.
        /// </summary>
        public static PmxBone BoneToPmx(List<PMD_Bone> boneList, int index, bool isIK)
        {
            PMD_Bone bone = boneList[index];
            PmxBone bx = new PmxBone()
            {
                Name = bone.Name,
                NameE = bone.NameE,
                Position = bone.Position,
                Parent = bone.Parent,
            };
            bx.SetFlag(PmxBone.BoneFlags.ToBone, true);
            bx.To_Bone = (bone.To <= 0) ? -1 : bone.To;
            SetPmxBoneFromKind(bx, bone.Kind, bone.To, bone.IKNum, isIK);
            return bx;
        }

        /// <summary>
        /// For each twist bone, replaces the tail with an axis: the unit vector from the bone to
        /// the position of its To bone, or to bone 0 when To is out of range. Example: a bone at
        /// (0,10,0) whose To bone sits at (0,10,4) gets the axis (0,0,1). Only indices present in
        /// both lists are visited.
        /// </summary>
        public static void NormalizeTwist(List<PmxBone> bxList, List<PMD_Bone> boneList)
        {
            int minIndex = Math.Min(bxList.Count, boneList.Count);
            for (int i = 0; i < minIndex; i++)
            {
                PmxBone bx = bxList[i];
                PMD_Bone bone = boneList[i];
                if (bone.Kind == PMD_Bone.KindType.Twist)
                {
                    if (boneList.Count > 0)
                    {
                        int to = bone.To;
                        if (to < 0 || boneList.Count <= to) to = 0;
                        bx.Axis = boneList[to].Position - bx.Position;
                        bx.Axis.Normalize();
                        // The direction now lives in Axis, so the tail link is switched off.
                        bx.SetFlag(PmxBone.BoneFlags.ToBone, false);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the IK data of every IK-flagged bone from the PMD IK entries whose IK field equals
        /// that bone's index. The first such entry goes into the bone itself. Each further entry
        /// for the same bone becomes a hidden clone, named with a trailing '+', parented to the
        /// original and holding its own target and links. Clones are collected and appended after
        /// the loop, so the indices used while scanning stay valid.
        /// </summary>
        public static void NormalizeIK(PmxS pmx, MMD_Pmd pmd)
        {
            List<PmxBone> bxList = pmx.BoneList;
            List<PmxBone> addbx = new List<PmxBone>();// 追加分の骨格
            List<PMD_Bone> boneList = pmd.BoneList;
            List<PMD_IK> ikList = pmd.IKList;

            int minIndex = Math.Min(bxList.Count, boneList.Count);
            Dictionary<int, int> ikTable = new Dictionary<int, int>(minIndex);

            // 骨格単独的な修正
            for (int i = 0; i < minIndex; i++)
            {
                PmxBone pmxBone = bxList[i];

                if (pmxBone.GetFlag(PmxBone.BoneFlags.IK))
                {

                    // Counts the entries found for this bone; only the first one, at count 0,
                    // reuses the bone itself.
                    int ikindex = 0;
                    for (int j = 0; j < ikList.Count; j++)
                    {
                        PMD_IK ik = ikList[j];
                        if (ik.IK == i)
                        {
                            // 1つの親骨格に複数Ikがぶらさがっている時はクローン
                            PmxBone bx = null;
                            if (ikindex == 0)
                            {
                                bx = pmxBone;
                                ikindex++;
                                ikTable.Add(i, j);
                            }
                            else
                            {
                                // The clone is built from the original bone, which already holds
                                // the first entry's IK data, so everything specific to this entry
                                // is reset or overwritten: it is hidden, has no tail, has a zero
                                // offset, and its link list is emptied and rebuilt below.
                                bx = new PmxBone(pmxBone, false);// new
                                addbx.Add(bx);
                                bx.Name += "+";
                                bx.Parent = i;
                                bx.SetFlag(PmxBone.BoneFlags.Visible, false);
                                bx.SetFlag(PmxBone.BoneFlags.ToBone, false);
                                bx.To_Offset = Vector3.Zero;
                                bx.IK.LinkList.Clear();
                                ikindex++;
                            }
                            bx.IK.Target = ik.Target;
                            bx.IK.LoopCount = ik.LoopCount;
                            // Angle is four times LimitOnce, and BoneToPmd multiplies by 0.25 to
                            // undo it. Example: LimitOnce 0.5 gives Angle 2.0.
                            bx.IK.Angle = ik.LimitOnce * 4;

                            bx.IK.LinkList.Capacity = ik.LinkList.Count;
                            for (int k = 0; k < ik.LinkList.Count; k++)
                            {
                                // Links that point outside the current PMX bone list are dropped;
                                // the links that remain get angle limits when the name of their
                                // PMD bone is in the angle table.
                                if (CP.InRange(bxList, ik.LinkList[k]))
                                {
                                    PmxIK.IKLink piLink = new PmxIK.IKLink() { Bone = ik.LinkList[k] };
                                    if (CP.InRange(boneList, piLink.Bone))
                                    {
                                        string name = boneList[piLink.Bone].Name;
                                        SetPmxIKAngleFromName(piLink, name);
                                    }
                                    bx.IK.LinkList.Add(piLink);
                                }
                            }
                        }
                    }
                }
            }
            // 転送
            if (addbx.Count > 0)
            {
                bxList.AddRange(addbx);
            }
        }

        /// <summary>
        /// Pairs the PMX index of an IK bone with the index of its first PMD IK entry, so that
        /// NormalizeIKOrder can compare bone order against IK order.
        /// </summary>
        struct IKIndexFor
        {
            public int PmxIndex;
            public int PmdIndex;
            public IKIndexFor(int pmx, int pmd)
            {
                PmxIndex = pmx;
                PmdIndex = pmd;
            }
            /// <summary>
            /// Returns true as soon as an earlier PmdIndex exceeds the one after it, that is, when
            /// the list is out of PMD order; empty and one-element lists return false. Example:
            /// PmdIndex 1, 0 returns true, and 0, 1 returns false.
            /// </summary>
            public static bool IsPmdAscendingOrder(List<IKIndexFor> list)
            {
                for (int i = 1; i < list.Count; i++)
                {
                    if (list[i - 1].PmdIndex > list[i].PmdIndex) return true;
                }
                return false;
            }
            /// <summary>
            /// Orders the entries by ascending PmdIndex through CP.SSort with a subtraction
            /// comparer; the values are list positions, so the difference stays within int range.
            /// </summary>
            public static void SortForPmd(List<IKIndexFor> list)
            {
                CP.SSort(list, delegate(IKIndexFor x, IKIndexFor y)
                {
                    return x.PmdIndex - y.PmdIndex;
                });
            }
        }

        /// <summary>
        /// Moves IK bones so that their order in the bone list follows the order of the PMD IK
        /// entries. It first collects, for each IK-flagged bone among the PMD-indexed ones, the
        /// bone's first IK entry, which gives a list in bone order. If the IK indices along that
        /// list are not ascending, the list is sorted into IK order. Bones whose position would
        /// break that order are then moved to just after the IK bone that comes before them.
        /// </summary>
        public static void NormalizeIKOrder(PmxS pmx, MMD_Pmd pmd)
        {
            List<PmxBone> bxList = pmx.BoneList;
            List<PMD_Bone> boneList = pmd.BoneList;
            List<PMD_IK> ikList = pmd.IKList;
            int minIndex = Math.Min(bxList.Count, boneList.Count);
            List<IKIndexFor> indexList = new List<IKIndexFor>();
            // Bounded by the PMD bone count, so the clones appended by NormalizeIK are not
            // collected.
            for (int i = 0; i < minIndex; i++)
            {
                PmxBone pmxBone = bxList[i];
                if (pmxBone.GetFlag(PmxBone.BoneFlags.IK))
                {
                    int ikindex = 0;
                    for (int j = 0; j < ikList.Count; j++)
                    {
                        PMD_IK ik = ikList[j];
                        if (ik.IK == i)
                        {
                            // Only the first entry per bone is recorded; any later entries for the
                            // same bone are just counted.
                            if (ikindex == 0)
                            {
                                ikindex++;
                                indexList.Add(new IKIndexFor(i, j));
                            }
                            else
                            {
                                ikindex++;
                            }
                        }
                    }
                }
            }

            // = 並び直し =
            // 判定: pmd順のpmx内のindex列が非昇順
            if (IKIndexFor.IsPmdAscendingOrder(indexList))
            {
                // Reached only when the list is out of IK order, which needs at least two entries,
                // so pre[0] below always exists. Example: IK entry 0 drives bone 10 and entry 1
                // drives bone 5; the list (5,1),(10,0) sorts to (10,0),(5,1).
                IKIndexFor.SortForPmd(indexList);
                // 挿入点決定
                PmxBone[] pre = new PmxBone[indexList.Count];
                pre[0] = null;
                // pre[i] is the bone that entry i must follow. It is set when the previous entry's
                // bone sits later in the list, or when the previous entry is itself being moved,
                // so a whole run stays chained behind the first misplaced point. In the example,
                // bone 10 lies after bone 5, so pre[1] is bone 10.
                for (int i = 1; i < indexList.Count; i++)
                {
                    pre[i] = null;
                    bool tail = false;
                    if (indexList[i - 1].PmxIndex > indexList[i].PmxIndex)
                    {
                        // 挿入対象位置よりも前に発見=>先頭部へ
                        tail = true;
                    }
                    else if (pre[i - 1] != null)
                    {
                        // 移動対象の前が決まっている=>こちらもpreに移動必用
                        tail = true;
                    }
                    if (tail) pre[i] = pmx.BoneList[indexList[i - 1].PmxIndex];
                }

                // 移動対象の前に挿入するが、逐次移動するのでそのままだと位置がずれてしまうことに対する対策
                Dictionary<PmxBone, int> pbTable = new Dictionary<PmxBone, int>(pre.Length);
                // The keys are the bones that still have to move; if a bone shows up twice, it
                // keeps its first entry.
                for (int i = 0; i < pre.Length; i++)
                {
                    if (pre[i] != null)
                    {
                        PmxBone pb = pmx.BoneList[indexList[i].PmxIndex];
                        if (!pbTable.ContainsKey(pb))
                        {
                            pbTable.Add(pb, i);
                        }
                    }
                }
                // IX参照で保存しているので、PmxModelの直接参照で保存し直す。
                PmxBone[] objects = new PmxBone[indexList.Count];
                // Bones are captured as references here because every removal and insertion below
                // shifts positions and leaves the stored PmxIndex values stale; IndexOf finds them
                // again.
                for (int i = 0; i < objects.Length; i++)
                {
                    objects[i] = CP.SafeGet(pmx.BoneList, indexList[i].PmxIndex);
                }
                // 処理中
                pmx.EditWithRefIndex(delegate(PmxS px)
                {
                    // Each pass moves every pending bone whose predecessor has already settled.
                    // The counter ends the loop after at most indexList.Count + 2 passes, even if
                    // some bones never become movable.
                    int count = 0;
                    while (pbTable.Keys.Count > 0)
                    {
                        for (int i = 1; i < indexList.Count; i++)
                        {
                            if (pre[i] != null && objects[i] != null)
                            {
                                // A bone moves only when its predecessor is not itself waiting to
                                // move, so it lands behind the predecessor's final position. In
                                // the example, bone 5 is removed, bone 10 shifts to index 9, and
                                // bone 5 is inserted at index 10, directly after bone 10.
                                if (!pbTable.ContainsKey(pre[i]))
                                {
                                    PmxBone mpx = objects[i];
                                    int f = px.BoneList.IndexOf(mpx);
                                    px.BoneList.RemoveAt(f);
                                    int t = px.BoneList.IndexOf(pre[i]);
                                    px.BoneList.Insert(t + 1, mpx);

                                    // Removing the moved bone from pbTable releases any bones that
                                    // must follow it, on this pass or a later one.
                                    if (pbTable.ContainsKey(mpx))
                                    {
                                        pbTable.Remove(mpx);
                                    }
                                }
                            }
                        }
                        // 無限ループ防止
                        if (count++ > indexList.Count) break;
                    }
                }, PmxObjectIndexManager.ObjectType.Bone);
            }
        }

        /// <summary>
        /// Looks the PMD bone name up in PmxIKAngleLimit.AngleTable and, on a match, turns on the
        /// link's limit with the table's Low and High; an empty or unknown name leaves the link
        /// unchanged.
        /// </summary>
        public static void SetPmxIKAngleFromName(PmxIK.IKLink link, string name)
        {
            if (!string.IsNullOrEmpty(name) && PmxIKAngleLimit.AngleTable.ContainsKey(name))
            {
                PmxIKAngleLimit.LimitAngle la = PmxIKAngleLimit.AngleTable[name];
                link.IsLimit = true;
                link.Low = la.Low;
                link.High = la.High;
            }
        }

        /// <summary>
        /// Resets the bone to a visible, rotatable, user-controllable bone with no translation, IK,
        /// additive rotation or twist, then adds what the PMD kind implies. ToBone is not part of
        /// the reset, so the caller's value stays unless a kind clears it, and kinds without a case
        /// keep the reset state. For RotateEffect the PMD IKNum field holds the source bone; for
        /// RotateRatio the To field holds the source bone and IKNum holds a percentage.
        /// </summary>
        public static void SetPmxBoneFromKind(PmxBone bone, PMD_Bone.KindType kind, int to, int ikNum, bool isIK = false)
        {
            bone.SetFlag(PmxBone.BoneFlags.CanRotate | PmxBone.BoneFlags.CanUserControl | PmxBone.BoneFlags.Visible, true);
            bone.SetFlag(PmxBone.BoneFlags.CanTranslate | PmxBone.BoneFlags.IK | PmxBone.BoneFlags.AddRotate | PmxBone.BoneFlags.Twist, false);
            switch (kind)
            {
                case PMD_Bone.KindType.Rotate:
                    break;
                case PMD_Bone.KindType.RotateMove:
                    bone.SetFlag(PmxBone.BoneFlags.CanTranslate, true);
                    break;
                // The IK kind only sets isIK, so the shared IK block at the end applies both to it
                // and to bones the caller has already marked.
                case PMD_Bone.KindType.IK:
                    isIK = true;
                    break;
                // Additive rotation at full strength; GetNearPmdBoneKind reads a ratio of exactly
                // 1 with a nonzero Level as RotateEffect again.
                case PMD_Bone.KindType.RotateEffect:
                    {
                        bone.SetFlag(PmxBone.BoneFlags.AddRotate, true);
                        bone.AddParent = ikNum;
                        bone.AddRatio = 1.0f;
                        bone.Level = 2;
                    }
                    break;
                case PMD_Bone.KindType.IKTo:
                    bone.SetFlag(PmxBone.BoneFlags.Visible, false);
                    break;
                case PMD_Bone.KindType.Unvisible:
                    bone.SetFlag(PmxBone.BoneFlags.Visible, false);
                    break;
                case PMD_Bone.KindType.Twist:
                    bone.SetFlag(PmxBone.BoneFlags.Twist, true);
                    break;
                // IKNum is a percentage, so 50 gives an AddRatio of 0.5; the bone is also hidden
                // and has no tail.
                case PMD_Bone.KindType.RotateRatio:
                    {
                        bone.SetFlag(PmxBone.BoneFlags.AddRotate, true);
                        bone.SetFlag(PmxBone.BoneFlags.ToBone, false);
                        bone.SetFlag(PmxBone.BoneFlags.Visible, false);
                        bone.AddParent = to;
                        bone.AddRatio = ikNum * 0.01f;
                    }
                    break;
            }
            // IK-kind bones and bones from the caller's IK table both become translatable IK bones
            // at Level 1; NormalizeBoneOrder later raises their descendants to at least this
            // level.
            if (isIK)
            {
                bone.SetFlag(PmxBone.BoneFlags.CanTranslate, true);
                bone.SetFlag(PmxBone.BoneFlags.IK, true);
                bone.Level = 1;
            }
        }

        /// <summary>
        /// Raises each bone's Level to the highest Level found along its chain of parents, so no
        /// bone stays below an ancestor. Does nothing when CE.GetIllegalBoneReffer reports any
        /// entries. Example: an IK bone at Level 1 with a child at Level 0 gives the child Level 1.
        /// </summary>
        public static void NormalizeBoneOrder(List<PmxBone> boneList)
        {
            if (CE.GetIllegalBoneReffer(boneList).Count > 0) return;
            // Runs at most boneList.Count passes and stops early once a pass finds no ancestor
            // with a higher level.
            for (int a = 0; a < boneList.Count; a++)
            {
                bool f = false;
                for (int i = 0; i < boneList.Count; i++)
                {
                    PmxBone pmxBone = boneList[i];
                    PmxBone pmxBone1 = pmxBone;
                    // pmxBone1をルートとして走査
                    int maxLevel = pmxBone.Level;
                    // Climbs the parent links until CP.SafeGet returns null for the parent index,
                    // keeping the largest Level seen.
                    while (true)
                    {
                        int pindex = pmxBone.Parent;
                        PmxBone pbone = CP.SafeGet(boneList, pindex);
                        if (pbone == null)
                        {
                            break;
                        }
                        // f records that some ancestor exceeded the bone's level, so another pass
                        // is tried.
                        if (pbone.Level > maxLevel)
                        {
                            // 最大値を更新した
                            f = true;
                            maxLevel = pbone.Level;
                        }
                        // 走査位置を親に登る
                        pmxBone = pbone;
                    }
                    pmxBone1.Level = maxLevel;
                }
                // これ以上進まないならNormalized済みか、ループしているかだろう
                if (!f) break;
            }
        }

        #endregion

        #region MorphToPmx

        /// <summary>
        /// Every PMD skin becomes a vertex morph; Category becomes the PMX panel, and each offset
        /// keeps its vertex index.
        /// </summary>
        public static PmxMorph MorphToPmx(PMD_Skin md)
        {
            PmxMorph mx = new PmxMorph();
            mx.Name = md.Name;
            mx.NameE = md.NameE;
            mx.Panel = md.Category;
            mx.Kind = PmxMorph.OffsetKind.Vertex;
            mx.OffsetList.Capacity = md.VertexList.Count;
            for (int i = 0; i < md.VertexList.Count; i++)
            {
                mx.OffsetList.Add(new PmxVertexMorph()
                    {
                        Index = md.VertexList[i].Index,
                        Offset = md.VertexList[i].Offset,
                    });
            }
            return mx;
        }

        #endregion

        #region FrameWindowToPmx

        /// <summary>
        /// Builds a system node that lists the given morph indices as morph elements, in the given
        /// order; UpdatePmx takes only its elements.
        /// </summary>
        public static PmxNode FrameExpressionToPmx(List<int> expList)
        {
            PmxNode n = new PmxNode();
            n.SystemNode = true;
            n.ElementList.Capacity = expList.Count;
            for (int i = 0; i < expList.Count; i++)
            {
                n.ElementList.Add(new PmxNode.NodeElement()
                {
                    ElementType = PmxNode.ElementType.FxMorph,
                    Index = expList[i],
                });
            }
            return n;
        }

        /// <summary>
        /// Builds an ordinary frame node whose elements are the PMD frame's bone indices,
        /// unchanged.
        /// </summary>
        public static PmxNode FrameNodeToPmx(PMD_FrameWindow.FrameNode nd)
        {
            PmxNode n = new PmxNode();
            n.Name = nd.Name;
            n.NameE = nd.NameE;
            n.SystemNode = false;
            n.ElementList.Capacity = nd.BoneList.Count;
            for (int i = 0; i < nd.BoneList.Count; i++)
            {
                n.ElementList.Add(new PmxNode.NodeElement()
                {
                    ElementType = PmxNode.ElementType.FxBone,
                    Index = nd.BoneList[i],
                });
            }
            return n;
        }

        #endregion

        #region BodyToPmx

        /// <summary>
        /// Copies a rigid body field by field; PassGroup flags are copied only up to the length of
        /// the shorter array, and any remaining PMX flags keep their initial values.
        /// </summary>
        public static PmxBody BodyToPmx(PMD_Body bd)
        {
            PmxBody bx = new PmxBody();
            bx.Name = bd.Name;
            bx.Bone = bd.Bone;
            bx.Group = bd.Group;
            for (int i = Math.Min(bd.PassGroup.Length, bx.PassGroup.Flags.Length), j = 0; j < i; j++)
            {
                bx.PassGroup.Flags[j] = bd.PassGroup[j];
            }
            bx.BoxType = bd.BoxType;
            bx.BoxSize = bd.BoxSize;
            bx.Position = bd.Position;
            bx.Rotation = bd.Rotation;
            bx.Mass = bd.Mass;
            bx.PositionDamping = bd.PositionDamping;
            bx.RotationDamping = bd.RotationDamping;
            bx.Restitution = bd.Restitution;
            bx.Friction = bd.Friction;
            bx.Mode = bd.Mode;
            return bx;
        }

        #endregion

        #region JointToPmx

        /// <summary>
        /// Copies a joint field by field; BodyA and BodyB are body indices, which remain valid
        /// because UpdatePmx keeps the body order.
        /// </summary>
        public static PmxJoint JointToPmx(PMD_Joint jd)
        {
            //回転軸の向きを調整すべきなのかどうかがいまいち判断出来ない…
            return new PmxJoint()
            {
                Name = jd.Name,
                BodyA = jd.BodyA,
                BodyB = jd.BodyB,
                Position = jd.Position,
                Rotation = jd.Rotation,
                Limit_MoveLow = jd.Limit_MoveLow,
                Limit_MoveHigh = jd.Limit_MoveHigh,
                Limit_AngleLow = jd.Limit_AngleLow,
                Limit_AngleHigh = jd.Limit_AngleHigh,
                SpConst_Move = jd.SpConst_Move,
                SpConst_Rotate = jd.SpConst_Rotate,
            };
        }

        #endregion

        # region PmxToPdx

        /// <summary>
        /// Builds a new PMD model from pmx through UpdatePmd.
        /// </summary>
        public static MMD_Pmd PmxToPmd(PmxS pmx)
        {
            MMD_Pmd pmd = new MMD_Pmd();
            UpdatePmd(pmd, pmx);
            return pmd;
        }

        /// <summary>
        /// Rebuilds pmd in place from pmx, starting from pmd.Clear(). Bones are converted before
        /// the IK pass so target and link bones can be retagged, and morphs are converted before
        /// frames so expression entries can use the new skin indices. Before the frame pass, the
        /// morph references of pmx itself are updated through PmxObjectIndexManager.
        /// </summary>
        public static void UpdatePmd(MMD_Pmd pmd, PmxS pmx)
        {
            pmd.Clear();

            // header(ModelInfo)
            pmd.Header.ModelName = pmx.ModelInfo.ModelName;
            pmd.Header.ModelNameE = pmx.ModelInfo.ModelNameE;
            pmd.Header.Comment = pmx.ModelInfo.Comment;
            pmd.Header.CommentE = pmx.ModelInfo.CommentE;

            // 名称群の英語情報の有無を調べる
            pmd.EnglishFlag = IsEnableNameE(pmx);

            // vertex
            pmd.VertexList.Capacity = pmx.VertexList.Count;
            // Vertices keep their PMX order, so face and morph vertex indices stay valid.
            for (int i = 0; i < pmx.VertexList.Count; i++)
            {
                pmd.VertexList.Add(VertexToPmd(pmx.VertexList[i]));
            }
            // face
            pmd.FaceList.Capacity = pmx.FaceList.Count;
            pmd.FaceList.AddRange(pmx.FaceList);

            // toon
            PmxLib.SystemToon.ToonInfo toonInfo = new SystemToon().GetToonInfo(pmx.MaterialList);
            // GetToonInfo supplies the model's toon name table and one toon number per material,
            // indexed like pmx.MaterialList; names are copied only up to the shorter of the two
            // tables.
            pmd.IsToonRejection = toonInfo.IsRejection;
            {
                int minCount = Math.Min(pmd.ToonNames.Length, toonInfo.ToonNames.Length);
                for (int i = 0; i < minCount; i++)
                {
                    pmd.ToonNames[i].Name = toonInfo.ToonNames[i];
                }
            }
            // material
            pmd.MaterialList.Capacity = pmx.MaterialList.Count;
            for (int i = 0; i < pmx.MaterialList.Count; i++)
            {
                // toonInfo.MaterialToon is read by material index, so it has to cover every
                // material.
                pmd.MaterialList.Add(MaterialToPmd(pmx.MaterialList[i], toonInfo.MaterialToon[i]));
            }
            // bone
            List<PMD_IK> ikList = new List<PMD_IK>();
            pmd.BoneList.Capacity = pmx.BoneList.Count;
            // Bone i stays bone i. An IK record is kept only for bones whose chosen kind is IK, so
            // pmd.IKList ends up in bone order.
            for (int i = 0; i < pmx.BoneList.Count; i++)
            {
                PMD_IK ik;
                pmd.BoneList.Add(BoneToPmd(pmx.BoneList, i, out ik));
                if (pmd.BoneList[i].Kind == PMD_Bone.KindType.IK && ik != null)
                {
                    ikList.Add(ik);
                }
            }
            // ikList -> IKTo,IKLink and pmd.IKList
            for (int i = 0; i < ikList.Count; i++)
            {
                PMD_IK ik = ikList[i];
                // The target and link bones are marked with their kind only after every bone
                // exists. This overrides whatever kind GetNearPmdBoneKind gave them, and indices
                // outside the bone list are skipped.
                if (CP.InRange(pmd.BoneList, ik.Target))
                {
                    pmd.BoneList[ik.Target].Kind = PMD_Bone.KindType.IKTo;
                }
                for (int j = 0; j < ik.LinkList.Count; j++)
                {
                    if (CP.InRange(pmd.BoneList, ik.LinkList[j]))
                    {
                        pmd.BoneList[ik.LinkList[j]].Kind = PMD_Bone.KindType.IKLink;
                    }
                }
                pmd.IKList.Add(ik);
            }

            // morph
            Dictionary<PmxMorph, int> skinTable = new Dictionary<PmxMorph, int>();
            // Only vertex morphs become skins, so skin numbers can differ from morph numbers, and
            // skinTable maps each kept morph to its skin index. Example: the morphs (vertex A,
            // group B, vertex C) give A→0 and C→1, and B is dropped.
            pmd.SkinList.Capacity = pmx.MorphList.Count;
            for (int i = 0; i < pmx.MorphList.Count; i++)
            {
                PMD_Skin skin = MorphToPmd(pmx.MorphList[i]);
                if (skin != null)
                {
                    skinTable.Add(pmx.MorphList[i], pmd.SkinList.Count);
                    pmd.SkinList.Add(skin);
                }
            }

            // frame
            // skinが出来上がったので、Frameを出力する
            PmxObjectIndexManager im = new PmxObjectIndexManager();
            // The morph references are updated here because FrameExpressionToPmd matches elements
            // through RefMorph rather than through the stored Index.
            im.CreateTable_IxToRef(pmx, PmxObjectIndexManager.ObjectType.Morph);
            im.UpdateRef(pmx, PmxObjectIndexManager.ObjectType.Morph);
            // Morph elements from every node, system or not, go into the one expression list;
            // elements for morphs that were dropped are skipped.
            List<int> exp = FrameExpressionToPmd(pmx.NodeList, skinTable);
            pmd.FrameWindow.ExpressionList.Clear();
            pmd.FrameWindow.ExpressionList.AddRange(exp);
            // SystemNodeは、ExpressionListの方へ
            for (int i = 0; i < pmx.NodeList.Count; i++)
            {
                // System nodes are not written as frames, and ordinary nodes keep only their bone
                // elements.
                if (!pmx.NodeList[i].SystemNode)
                {
                    pmd.FrameWindow.NodeList.Add(FrameNodeToPmd(pmx.NodeList[i]));
                }
            }

            // body
            pmd.BodyList.Capacity = pmx.BodyList.Count;
            // Bodies and joints are converted in order, so the body indices held by joints stay
            // valid.
            for (int i = 0; i < pmx.BodyList.Count; i++)
            {
                pmd.BodyList.Add(BodyToPmd(pmx.BodyList[i]));
            }

            // joint
            pmd.JointList.Capacity = pmx.JointList.Count;
            for (int i = 0; i < pmx.JointList.Count; i++)
            {
                pmd.JointList.Add(JointToPmd(pmx.JointList[i]));
            }
        }

        #region IsEnableNameE

        /// <summary>
        /// Returns true when any English text would be written: the model name or comment, any bone
        /// name, the name of any vertex morph, or any node name. Non-vertex morphs are ignored
        /// because they are not exported; material, body and joint names are not checked.
        /// </summary>
        public static bool IsEnableNameE(PmxS pmx)
        {
            if (!string.IsNullOrEmpty(pmx.ModelInfo.ModelNameE) || !string.IsNullOrEmpty(pmx.ModelInfo.CommentE)) return true;
            for (int i = 0; i < pmx.BoneList.Count; i++)
            {
                if (!string.IsNullOrEmpty(pmx.BoneList[i].NameE)) return true;
            }
            for (int i = 0; i < pmx.MorphList.Count; i++)
            {
                PmxMorph mx = pmx.MorphList[i];
                if (mx.IsVertex && !string.IsNullOrEmpty(mx.NameE)) return true;
            }
            for (int i = 0; i < pmx.NodeList.Count; i++)
            {
                if (!string.IsNullOrEmpty(pmx.NodeList[i].NameE)) return true;
            }
            return false;
        }

        #endregion

        #region VertexToPmd

        /// <summary>
        /// Reduces a PMX vertex to PMD's two bones and one percentage weight. The weight handling
        /// works on vx.Clone(); negative bone indices then become 0, and the weight is clamped to
        /// the range 0–100. Example: an NWeight of 130 is written as 100, and -5 as 0.
        /// </summary>
        public static PMD_Vertex VertexToPmd(PmxVertex vx)
        {
            PMD_Vertex vd = new PMD_Vertex();

            vd.Position = vx.Position;
            vd.Normal = vx.Normal;
            vd.UV = vx.UV;

            PmxVertex clone = vx.Clone();
            clone.NormalizeWeightOrder();
            clone.NormalizeWeightSum_BDEF2();
            vd.Bone[0] = clone.Weight[0].Bone;
            vd.Bone[1] = clone.Weight[1].Bone;
            if (vd.Bone[0] < 0) vd.Bone[0] = 0;
            if (vd.Bone[1] < 0) vd.Bone[1] = 0;
            vd.Weight = clone.NWeight;
            vd.Weight = (vd.Weight < 0) ? 0 : vd.Weight;
            vd.Weight = (vd.Weight > 100) ? 100 : vd.Weight;

            // Only an edge scale of exactly 0 sets the no-edge flag; any other scale, such as 0.5,
            // keeps the edge.
            vd.NonEdgeFlag = (clone.EdgeScale == 0.0f);

            return vd;
        }

        #endregion

        #region MaterialToPmd

        /// <summary>
        /// Packs PMX material flags back into PMD values; the diffuse alpha carries the blend and
        /// shadow information.
        /// </summary>
        public static PMD_Material MaterialToPmd(PmxMaterial mx, int toonNo)
        {
            PMD_Material m = new PMD_Material();

            m.Name = mx.Name;
            m.Diffuse = mx.Diffuse;
            m.Ambient = mx.Ambient;
            m.Specular = mx.Specular;
            m.Shininess = mx.Power;

            // エッジフラグ
            m.Edge = (mx.GetFlag(PmxMaterial.MaterialFlags.EdgeFlag) || mx.GetFlag(PmxMaterial.MaterialFlags.Edge));

            // An alpha-blended material with alpha 1 or more is written as 0.99, so that
            // MaterialToPmx sees an alpha below 1 and turns AlphaBlend on again.
            if (mx.GetFlag(PmxMaterial.MaterialFlags.AlphaBlend))
            {
                if (m.Diffuse.Alpha >= 1.0f) m.Diffuse.Alpha = 0.99f;
            }
            // If either shadow flag is off, alpha becomes exactly 0.98, overriding both the value
            // above and the original alpha, because MaterialToPmx reads 0.98 as no shadows.
            // Example: alpha 0.5 with CastShadow off is written as 0.98.
            if (!(mx.GetFlag(PmxMaterial.MaterialFlags.CastShadow) && mx.GetFlag(PmxMaterial.MaterialFlags.SelfShadow)))
            {
                m.Diffuse.Alpha = 0.98f;
            }

            m.TextureFileName = mx.Tex;
            m.SphereFileName = mx.Sphere;
            // Same rule as MaterialToPmx: no sphere file means no mode, and any mode other than
            // Add becomes Mul.
            if (string.IsNullOrEmpty(m.SphereFileName))
            {
                m.SphereMode = PMD_Material.SphereModeType.None;
            }
            else
            {
                m.SphereMode = (mx.SphereMode == PmxMaterial.SphereModeType.Add)
                  ? PMD_Material.SphereModeType.Add : PMD_Material.SphereModeType.Mul;
            }

            // toonNo comes from the SystemToon table built by the caller, not from mx.
            m.ToonNo = toonNo;

            m.FaceVertexCount = (uint)mx.FaceCount;

            return m;
        }

        #endregion

        #region BoneToPmd

        /// <summary>
        /// Builds the PMD bone at index and, for IK bones, an IK record returned through ik, which
        /// is null for every other kind. The kind comes from GetNearPmdBoneKind, and the To and
        /// IKNum fields are then filled per kind in the way SetPmxBoneFromKind reads them back.
        /// </summary>
        public static PMD_Bone BoneToPmd(List<PmxBone> bxList, int index, out PMD_IK ik)
        {
            PmxBone bx = bxList[index];
            PMD_Bone bone = new PMD_Bone();
            ik = null;

            bone.Name = bx.Name;
            bone.NameE = bx.NameE;
            bone.Position = bx.Position;
            bone.Parent = bx.Parent;

            // A bone without the tail flag, or with a tail index of 0 or below, gets To 0, which
            // BoneToPmx reads back as no tail.
            if (bx.GetFlag(PmxBone.BoneFlags.ToBone))
            {
                bone.To = (bx.To_Bone > 0) ? bx.To_Bone : 0;
            }
            else
            {
                bone.To = 0;
            }
            bone.Kind = GetNearPmdBoneKind(bx);

            switch (bone.Kind)
            {
                case PMD_Bone.KindType.IK:
                    // The record is created even when bx.IK is null, in which case it keeps its
                    // default fields, and UpdatePmd still adds it.
                    ik = new PMD_IK();
                    if (bx.IK != null)
                    {
                        ik.IK = index;
                        ik.Target = bx.IK.Target;
                        ik.LoopCount = bx.IK.LoopCount;
                        // Inverse of the factor of 4 in NormalizeIK: an Angle of 2.0 gives a
                        // LimitOnce of 0.5. Link angle limits are not carried over; only the link
                        // bone indices are written.
                        ik.LimitOnce = bx.IK.Angle * 0.25f;
                        // IKLink
                        ik.LinkList.Capacity = bx.IK.LinkList.Count;
                        for (int i = 0; i < bx.IK.LinkList.Count; i++)
                        {
                            ik.LinkList.Add(bx.IK.LinkList[i].Bone);
                        }
                    }
                    break;
                case PMD_Bone.KindType.RotateEffect:
                    bone.IKNum = bx.AddParent;
                    break;
                case PMD_Bone.KindType.RotateRatio:
                    // The source bone goes into To, and the ratio goes into IKNum as a truncated
                    // percentage: 0.5 gives 50, and 0.333 gives 33.
                    bone.To = bx.AddParent;
                    bone.IKNum = (int)(bx.AddRatio * 100);
                    break;
                case PMD_Bone.KindType.Twist:
                    // Twist bones had their tail flag cleared in NormalizeTwist, so To_Bone is
                    // read directly here, and a negative value becomes 0.
                    bone.To = (bx.To_Bone >= 0) ? bx.To_Bone : 0;
                    break;
                case PMD_Bone.KindType.IKTo:
                    break;
                case PMD_Bone.KindType.Unvisible:
                    break;
            }

            return bone;
        }

        /// <summary>
        /// Picks one PMD kind for a PMX bone by checking features in a fixed priority: the IK flag
        /// or IKStart, then IKTo, IKLink, additive rotation, twist, hidden, translatable, and
        /// finally plain rotate. A bone with several features gets the first match, so a hidden
        /// bone that can translate becomes Unvisible.
        /// </summary>
        public static PMD_Bone.KindType GetNearPmdBoneKind(PmxBone bx)
        {
            if (bx.GetFlag(PmxBone.BoneFlags.IK) || bx.IKKind == PmxBone.IKKindType.IKStart)
            {
                return PMD_Bone.KindType.IK;
            }
            else if (bx.IKKind == PmxBone.IKKindType.IKTo)
            {
                return PMD_Bone.KindType.IKTo;
            }
            else if (bx.IKKind == PmxBone.IKKindType.IKLink)
            {
                return PMD_Bone.KindType.IKLink;
            }
            else if (bx.GetFlag(PmxBone.BoneFlags.AddRotate))
            {
                // Only a nonzero Level together with a ratio of exactly 1 counts as RotateEffect,
                // matching what SetPmxBoneFromKind sets; any other ratio, or Level 0, gives
                // RotateRatio.
                if (bx.Level == 0 || bx.AddRatio != 1)
                {
                    return PMD_Bone.KindType.RotateRatio;
                }
                else
                {
                    return PMD_Bone.KindType.RotateEffect;
                }
            }
            else if (bx.GetFlag(PmxBone.BoneFlags.Twist))
            {
                return PMD_Bone.KindType.Twist;
            }
            else if (!bx.GetFlag(PmxBone.BoneFlags.Visible))
            {
                return PMD_Bone.KindType.Unvisible;
            }
            else if (bx.GetFlag(PmxBone.BoneFlags.CanTranslate))
            {
                return PMD_Bone.KindType.RotateMove;
            }
            else
            {
                return PMD_Bone.KindType.Rotate;
            }
        }

        /// <summary>
        /// Produces the same To and IKNum values that BoneToPmd writes for RotateEffect and
        /// RotateRatio and returns true only for those two kinds; for any other kind both outputs
        /// are -1 and the result is false.
        /// </summary>
        public static bool GetPmdBonePara(PmxBone bone, PMD_Bone.KindType kind, out int to, out int ikNum)
        {
            bool ret = false;
            to = -1;
            ikNum = -1;
            switch (kind)
            {
                case PMD_Bone.KindType.RotateEffect:
                    {
                        ikNum = bone.AddParent;
                        ret = true;
                    }
                    break;
                case PMD_Bone.KindType.RotateRatio:
                    {
                        to = bone.AddParent;
                        ikNum = (int)(bone.AddRatio * 100);
                        ret = true;
                    }
                    break;
            }
            return ret;
        }

        #endregion

        #region MorphToPmd

        /// <summary>
        /// 頂点モーフ以外ならnullを返す
        /// </summary>
        public static PMD_Skin MorphToPmd(PmxMorph mx)
        {
            // The caller skips a null result, which is why UpdatePmd keeps a separate table from
            // morphs to skin indices.
            if (mx.Kind != PmxMorph.OffsetKind.Vertex) return null;

            PMD_Skin skin = new PMD_Skin();
            skin.Name = mx.Name;
            skin.NameE = mx.NameE;
            skin.Category = mx.Panel;
            skin.VertexList.Capacity = mx.OffsetList.Count;
            for (int i = 0; i < mx.OffsetList.Count; i++)
            {
                PmxVertexMorph vm = mx.OffsetList[i] as PmxVertexMorph;
                skin.VertexList.Add(new PMD_Skin.SkinVertex()
                {
                    Index = vm.Index,
                    Offset = vm.Offset,
                });
            }
            return skin;
        }

        #endregion

        #region FrameToPmd

        /// <summary>
        /// 各要素のRefMorphが更新済みである事
        /// </summary>
        /// <param name="pxTable">表情モーフ返還テーブル</param>
        public static List<int> FrameExpressionToPmd(List<PmxNode> nodeList, Dictionary<PmxMorph, int> pxTable)
        {
            // Walks the nodes and their elements in order, so the expression list follows node
            // order; a morph listed in several nodes appears once for each listing, and morphs
            // missing from pxTable are left out.
            List<int> expList = new List<int>();
            for (int i = 0; i < nodeList.Count; i++)
            {
                PmxNode nx = nodeList[i];
                for (int j = 0; j < nx.ElementList.Count; j++)
                {
                    PmxNode.NodeElement nel = nx.ElementList[j];
                    if (nel.ElementType == PmxNode.ElementType.FxMorph && pxTable.ContainsKey(nel.RefMorph))
                    {
                        expList.Add(pxTable[nel.RefMorph]);
                    }
                }
            }
            return expList;
        }

        /// <summary>
        /// Keeps only the bone elements, with their stored indices; the node's morph elements are
        /// dropped here and handled by FrameExpressionToPmd.
        /// </summary>
        public static PMD_FrameWindow.FrameNode FrameNodeToPmd(PmxNode nx)
        {
            PMD_FrameWindow.FrameNode nd = new PMD_FrameWindow.FrameNode();
            nd.Name = nx.Name;
            nd.NameE = nx.NameE;
            nd.BoneList.Capacity = nx.ElementList.Count;
            for (int j = 0; j < nx.ElementList.Count; j++)
            {
                if (nx.ElementList[j].ElementType == PmxNode.ElementType.FxBone)
                {
                    nd.BoneList.Add(nx.ElementList[j].Index);
                }
            }
            return nd;
        }

        #endregion

        #region NormalizeExpList 表情リストを並べ直して出力する

        /// <summary>
        /// Tidies the system expression node: it removes repeated entries for the same morph,
        /// keeping the first, then appends every morph not yet listed. remove and add report the
        /// counts, and both are 0 when there is no expression node. Example: entries (m0, m2, m0)
        /// with three morphs lose the third entry and gain m1, giving (m0, m2, m1), with remove 1
        /// and add 1.
        /// </summary>
        public static void NormalizeExpList(PmxS pmx, out int remove, out int add)
        {
            remove = add = 0;
            if (pmx.ExpNode == null) return;

            // Duplicates are found through RefMorph, which is refreshed first; elements whose
            // RefMorph is null are neither removed nor counted as present.
            pmx.UpdateRef(PmxObjectIndexManager.ObjectType.Morph);
            int count = pmx.ExpNode.ElementList.Count;
            Dictionary<PmxMorph, int> exists = new Dictionary<PmxMorph, int>(count);
            List<int> removeCandidate = new List<int>(count);
            for (int i = 0; i < count; i++)
            {
                PmxNode.NodeElement nel = pmx.ExpNode.ElementList[i];
                if (nel.RefMorph != null)
                {
                    if (exists.ContainsKey(nel.RefMorph))
                    {
                        //既にあるので削る
                        removeCandidate.Add(i);
                    }
                    else
                    {
                        // 初登場登録
                        exists.Add(nel.RefMorph, i);
                    }
                }
            }
            if (removeCandidate.Count > 0)
            {
                // Removal runs from the highest index down, so the indices of the remaining
                // candidates do not shift.
                for (int i = removeCandidate.Count - 1; i >= 0; i--)
                {
                    pmx.ExpNode.ElementList.RemoveAt(removeCandidate[i]);
                    remove++;
                }
            }
            // Each missing morph is appended with its position in the CEnum.EnumMorph sequence as
            // its Index.
            PmxMorph[] morphArray = CEnum.EnumMorph(pmx).ToArray();
            for (int i = 0; i < morphArray.Length; i++)
            {
                PmxMorph mx = morphArray[i];
                //列に無いので末尾に追加
                if (!exists.ContainsKey(mx))
                {
                    pmx.ExpNode.ElementList.Add(new PmxNode.NodeElement()
                    {
                        ElementType = PmxNode.ElementType.FxMorph,
                        Index = i,
                    });
                    add++;
                }
            }
        }

        #endregion

        #region BodyToPmd

        /// <summary>
        /// Mirror of BodyToPmx; PassGroup flags beyond the length of the shorter array are not
        /// copied.
        /// </summary>
        public static PMD_Body BodyToPmd(PmxBody bx)
        {
            PMD_Body bd = new PMD_Body();
            bd.Name = bx.Name;
            bd.Bone = bx.Bone;
            bd.Group = bx.Group;
            for (int i = Math.Min(bx.PassGroup.Flags.Length, bd.PassGroup.Length), j = 0; j < i; j++)
            {
                bd.PassGroup[j] = bx.PassGroup.Flags[j];
            }
            bd.BoxType = bx.BoxType;
            bd.BoxSize = bx.BoxSize;
            bd.Position = bx.Position;
            bd.Rotation = bx.Rotation;
            bd.Mass = bx.Mass;
            bd.PositionDamping = bx.PositionDamping;
            bd.RotationDamping = bx.RotationDamping;
            bd.Restitution = bx.Restitution;
            bd.Friction = bx.Friction;
            bd.Mode = bx.Mode;
            return bd;
        }

        #endregion

        #region JointToPmd

        /// <summary>
        /// Mirror of JointToPmx, copying every field one to one.
        /// </summary>
        public static PMD_Joint JointToPmd(PmxJoint jx)
        {
            //回転軸の向きを調整すべきなのかどうかがいまいち判断出来ない…
            return new PMD_Joint()
            {
                Name = jx.Name,
                BodyA = jx.BodyA,
                BodyB = jx.BodyB,
                Position = jx.Position,
                Rotation = jx.Rotation,
                Limit_MoveLow = jx.Limit_MoveLow,
                Limit_MoveHigh = jx.Limit_MoveHigh,
                Limit_AngleLow = jx.Limit_AngleLow,
                Limit_AngleHigh = jx.Limit_AngleHigh,
                SpConst_Move = jx.SpConst_Move,
                SpConst_Rotate = jx.SpConst_Rotate,
            };
        }

        #endregion
    }

    #endregion
}
