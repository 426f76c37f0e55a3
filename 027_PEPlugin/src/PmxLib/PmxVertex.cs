using System;
using System.Collections.Generic;
using System.IO;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// A vertex: position, normal, UV, four additional UVs (as many as the header's UVACount are
    /// stored), up to four bone weights with the deform kind, the SDEF parameters C0, R0, R1 and
    /// the edge scale.
    /// </summary>
    public class PmxVertex : PmxIDObject, IPmxStreamIO, ICloneable
    {
        /// <summary>
        /// The weight kinds with their numbers in the file. QDEF exists from version 2.1 on.
        /// </summary>
        public enum DeformType
        {
            BDEF1 = 0,
            BDEF2 = 1,
            BDEF4 = 2,
            SDEF = 3,
            QDEF = 4,

            Bdef1 = BDEF1,
            Bdef2 = BDEF2,
            Bdef4 = BDEF4,
            Sdef = SDEF,
            Qdef = QDEF,
        }

        /// <summary>
        /// One bone influence. A slot without a bone has Bone -1 and Value 0. RefBone is the
        /// editor's reference to the bone object while indices are being rewritten.
        /// </summary>
        public struct BoneWeight
        {
            public int Bone;
            public float Value;
            public PmxBone RefBone;

            /// <summary>
            /// Sorts by Value, largest first; equal values keep their order.
            /// </summary>
            public static void SortList(List<BoneWeight> list)
            {
                BoneWeight[] arr = Sort(list.ToArray());
                list.Clear();
                list.AddRange(arr);
            }

            /// <summary>
            /// Returns the weights ordered by Value, largest first; equal values keep their
            /// order. The given array is not changed.
            /// </summary>
            public static BoneWeight[] Sort(BoneWeight[] arr)
            {
                var ret = new BoneWeight[arr.Length];
                var order = new int[arr.Length];
                for (int i = 0; i < order.Length; i++)
                {
                    order[i] = i;
                }
                Array.Sort(order, (a, b) =>
                {
                    int c = arr[b].Value.CompareTo(arr[a].Value);
                    return c != 0 ? c : a.CompareTo(b);
                });
                for (int i = 0; i < order.Length; i++)
                {
                    ret[i] = arr[order[i]];
                }
                return ret;
            }
        }

        const int WeightCount = 4;
        const int UVASlots = 4;

        public Vector3 Position;
        public Vector3 Normal;
        public Vector2 UV;
        public Vector4[] UVA = new Vector4[UVASlots];
        public BoneWeight[] Weight = new BoneWeight[WeightCount];
        public DeformType Deform;
        /// <summary>
        /// Set while the vertex is an SDEF vertex; UpdateDeformType keeps SDEF while it is set.
        /// </summary>
        public bool SDEF;
        public Vector3 C0;
        public Vector3 R0;
        public Vector3 R1;
        /// <summary>
        /// R0 and R1 mixed by the first two weights (CalcSDEF_RW).
        /// </summary>
        public Vector3 RW;
        public float EdgeScale;

        // Work indices of the drawing code; they are not stored in the file.
        public int VertexMorphIndex;
        public int UVMorphIndex;
        public int[] UVAMorphIndex = new int[UVASlots];
        public int SDEFIndex;
        public int QDEFIndex;
        public int SoftBodyPosIndex;
        public int SoftBodyNormalIndex;

        /// <summary>
        /// A BDEF1 vertex on bone 0 with edge scale 1.
        /// </summary>
        public PmxVertex()
        {
            Position = new Vector3();
            Normal = new Vector3();
            UV = new Vector2();
            ClearWeight();
            Weight[0].Bone = 0;
            Weight[0].Value = 1f;
            Deform = DeformType.BDEF1;
            SDEF = false;
            EdgeScale = 1f;
            VertexMorphIndex = -1;
            UVMorphIndex = -1;
            for (int i = 0; i < UVAMorphIndex.Length; i++)
            {
                UVAMorphIndex[i] = -1;
            }
            SDEFIndex = -1;
            QDEFIndex = -1;
            SoftBodyPosIndex = -1;
            SoftBodyNormalIndex = -1;
        }

        /// <summary>
        /// A copy of v, object ID included.
        /// </summary>
        public PmxVertex(PmxVertex v)
            : this()
        {
            FromPmxVertex(v);
            FromIDObject(v);
        }

        /// <summary>
        /// Copies the data of v; the object ID stays.
        /// </summary>
        public void FromPmxVertex(PmxVertex v)
        {
            Position = v.Position;
            Normal = v.Normal;
            UV = v.UV;
            Array.Copy(v.UVA, UVA, UVA.Length);
            Array.Copy(v.Weight, Weight, Weight.Length);
            Deform = v.Deform;
            SDEF = v.SDEF;
            C0 = v.C0;
            R0 = v.R0;
            R1 = v.R1;
            RW = v.RW;
            EdgeScale = v.EdgeScale;
            VertexMorphIndex = v.VertexMorphIndex;
            UVMorphIndex = v.UVMorphIndex;
            Array.Copy(v.UVAMorphIndex, UVAMorphIndex, UVAMorphIndex.Length);
            SDEFIndex = v.SDEFIndex;
            QDEFIndex = v.QDEFIndex;
            SoftBodyPosIndex = v.SoftBodyPosIndex;
            SoftBodyNormalIndex = v.SoftBodyNormalIndex;
        }

        public PmxVertex Clone()
        {
            return new PmxVertex(this);
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// The first weight in percent (0..100), the weight of the older two-bone format.
        /// </summary>
        public int NWeight
        {
            get { return (int)Math.Round(Weight[0].Value * 100f); }
        }

        /// <summary>
        /// Number of weight slots the deform kind uses: 1, 2 or 4.
        /// </summary>
        int UsedWeightCount
        {
            get
            {
                switch (Deform)
                {
                    case DeformType.BDEF1:
                        return 1;
                    case DeformType.BDEF2:
                    case DeformType.SDEF:
                        return 2;
                    default:
                        return WeightCount;
                }
            }
        }

        /// <summary>
        /// The slots the deform kind uses; with withZero false, slots with Value 0 are left
        /// out (a BDEF1 slot counts as 1).
        /// </summary>
        public List<BoneWeight> EnumWeights(bool withZero = false)
        {
            var list = new List<BoneWeight>(WeightCount);
            int n = UsedWeightCount;
            for (int i = 0; i < n; i++)
            {
                BoneWeight w = Weight[i];
                if (Deform == DeformType.BDEF1)
                {
                    w.Value = 1f;
                }
                if (withZero || w.Value != 0f)
                {
                    list.Add(w);
                }
            }
            return list;
        }

        /// <summary>
        /// Every slot becomes bone -1 with weight 0.
        /// </summary>
        public void ClearWeight()
        {
            for (int i = 0; i < Weight.Length; i++)
            {
                Weight[i].Bone = -1;
                Weight[i].Value = 0f;
                Weight[i].RefBone = null;
            }
        }

        /// <summary>
        /// Every weight becomes 0; the bones stay.
        /// </summary>
        public void ClearWeightValue()
        {
            for (int i = 0; i < Weight.Length; i++)
            {
                Weight[i].Value = 0f;
            }
        }

        /// <summary>
        /// Sets Deform from the weights: SDEF while the SDEF flag is set; otherwise BDEF1, BDEF2
        /// or BDEF4 by the last slot with a non-zero weight. QDEF stays QDEF unless only the
        /// first slot is in use.
        /// </summary>
        public void UpdateDeformType()
        {
            if (SDEF)
            {
                Deform = DeformType.SDEF;
                return;
            }
            int last = -1;
            for (int i = 0; i < Weight.Length; i++)
            {
                if (Weight[i].Value != 0f)
                {
                    last = i;
                }
            }
            if (last <= 0)
            {
                Deform = DeformType.BDEF1;
            }
            else if (Deform == DeformType.QDEF)
            {
                return;
            }
            else if (last == 1)
            {
                Deform = DeformType.BDEF2;
            }
            else
            {
                Deform = DeformType.BDEF4;
            }
        }

        /// <summary>
        /// Adds up the weights of slots naming the same bone, drops weights of slots without a
        /// bone, and sorts the slots by weight, largest first. An SDEF vertex is left as it is,
        /// because R0 and R1 belong to the first and second slot.
        /// </summary>
        public void NormalizeWeightOrder()
        {
            if (Deform == DeformType.SDEF)
            {
                return;
            }
            if (Deform == DeformType.BDEF1)
            {
                Weight[0].Value = 1f;
                for (int i = 1; i < Weight.Length; i++)
                {
                    Weight[i].Value = 0f;
                }
            }
            for (int i = 0; i < Weight.Length; i++)
            {
                if (Weight[i].Bone < 0)
                {
                    Weight[i].Value = 0f;
                    continue;
                }
                for (int j = i + 1; j < Weight.Length; j++)
                {
                    if (Weight[j].Bone == Weight[i].Bone && Weight[j].Value != 0f)
                    {
                        Weight[i].Value += Weight[j].Value;
                        Weight[j].Bone = -1;
                        Weight[j].Value = 0f;
                        Weight[j].RefBone = null;
                    }
                }
            }
            BoneWeight[] sorted = BoneWeight.Sort(Weight);
            Array.Copy(sorted, Weight, Weight.Length);
        }

        /// <summary>
        /// Scales the weights so that they add up to 1: the slots the deform kind uses, or all
        /// four with all true. Weights that add up to 0 are left.
        /// </summary>
        public void NormalizeWeightSum(bool all)
        {
            int n = all ? Weight.Length : UsedWeightCount;
            float sum = 0f;
            for (int i = 0; i < n; i++)
            {
                sum += Weight[i].Value;
            }
            if (sum == 0f)
            {
                return;
            }
            for (int i = 0; i < n; i++)
            {
                Weight[i].Value /= sum;
            }
        }

        /// <summary>
        /// Scales the first two weights to add up to 1 (the second is 1 minus the first); two
        /// zero weights become 1 and 0.
        /// </summary>
        public void NormalizeWeightSum_BDEF2()
        {
            float sum = Weight[0].Value + Weight[1].Value;
            if (sum == 0f)
            {
                Weight[0].Value = 1f;
                Weight[1].Value = 0f;
                return;
            }
            Weight[0].Value = Weight[0].Value / sum;
            Weight[1].Value = 1f - Weight[0].Value;
        }

        /// <summary>
        /// NormalizeWeightOrder, then keeps the two largest weights, scaled to add up to 1.
        /// </summary>
        public void NormalizeWeightOrder_BDEF2()
        {
            NormalizeWeightOrder();
            for (int i = 2; i < Weight.Length; i++)
            {
                Weight[i].Bone = -1;
                Weight[i].Value = 0f;
                Weight[i].RefBone = null;
            }
            NormalizeWeightSum_BDEF2();
        }

        /// <summary>
        /// Puts the weights in order (NormalizeWeightOrder), sets Deform (UpdateDeformType) and
        /// makes the weights fit the kind: BDEF1 has weight 1 on the first slot; BDEF2 and SDEF
        /// have the second weight 1 minus the first (with sum true both are scaled to add up to
        /// 1 first); BDEF4 and QDEF are scaled to add up to 1 only with sum true. Unused slots
        /// become bone -1, weight 0.
        /// </summary>
        public void NormalizeWeight(bool sum)
        {
            NormalizeWeightOrder();
            UpdateDeformType();
            switch (Deform)
            {
                case DeformType.BDEF1:
                    Weight[0].Value = 1f;
                    break;
                case DeformType.BDEF2:
                case DeformType.SDEF:
                    if (sum)
                    {
                        NormalizeWeightSum_BDEF2();
                    }
                    Weight[0].Value = Math.Max(0f, Math.Min(1f, Weight[0].Value));
                    Weight[1].Value = 1f - Weight[0].Value;
                    break;
                default:
                    if (sum)
                    {
                        NormalizeWeightSum(false);
                    }
                    break;
            }
            for (int i = UsedWeightCount; i < Weight.Length; i++)
            {
                Weight[i].Bone = -1;
                Weight[i].Value = 0f;
                Weight[i].RefBone = null;
            }
        }

        /// <summary>
        /// RW = R0 * w0 + R1 * w1, with the first two weights.
        /// </summary>
        public void CalcSDEF_RW()
        {
            RW = R0 * Weight[0].Value + R1 * Weight[1].Value;
        }

        public void SetSDEF_RV(Vector3 r0, Vector3 r1)
        {
            R0 = r0;
            R1 = r1;
            CalcSDEF_RW();
        }

        /// <summary>
        /// Puts C0 at the joint of the two SDEF bones: the position of the one of the first two
        /// weight bones whose parent is the other. Returns false, leaving C0, when a bone index is
        /// out of range or neither bone is the other's parent.
        /// </summary>
        public bool NormalizeSDEF_C0(List<PmxBone> bones)
        {
            int i0 = Weight[0].Bone;
            int i1 = Weight[1].Bone;
            if (i0 < 0 || i0 >= bones.Count || i1 < 0 || i1 >= bones.Count || i0 == i1)
            {
                return false;
            }
            if (bones[i1].Parent == i0)
            {
                C0 = bones[i1].Position;
                return true;
            }
            if (bones[i0].Parent == i1)
            {
                C0 = bones[i0].Position;
                return true;
            }
            return false;
        }

        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            f = f ?? new PmxElementFormat();
            Position = s.ReadElement_Vector3();
            Normal = s.ReadElement_Vector3();
            UV = s.ReadElement_Vector2();
            for (int i = 0; i < UVA.Length; i++)
            {
                UVA[i] = i < f.UVACount ? s.ReadElement_Vector4() : new Vector4();
            }
            ClearWeight();
            Deform = (DeformType)s.ReadElement_Int32(1, false);
            SDEF = false;
            switch (Deform)
            {
                case DeformType.BDEF1:
                    Weight[0].Bone = s.ReadElement_Int32(f.BoneSize, true);
                    Weight[0].Value = 1f;
                    break;
                case DeformType.BDEF2:
                    Weight[0].Bone = s.ReadElement_Int32(f.BoneSize, true);
                    Weight[1].Bone = s.ReadElement_Int32(f.BoneSize, true);
                    Weight[0].Value = s.ReadElement_Float();
                    Weight[1].Value = 1f - Weight[0].Value;
                    break;
                case DeformType.BDEF4:
                case DeformType.QDEF:
                    for (int i = 0; i < WeightCount; i++)
                    {
                        Weight[i].Bone = s.ReadElement_Int32(f.BoneSize, true);
                    }
                    for (int i = 0; i < WeightCount; i++)
                    {
                        Weight[i].Value = s.ReadElement_Float();
                    }
                    break;
                case DeformType.SDEF:
                    Weight[0].Bone = s.ReadElement_Int32(f.BoneSize, true);
                    Weight[1].Bone = s.ReadElement_Int32(f.BoneSize, true);
                    Weight[0].Value = s.ReadElement_Float();
                    Weight[1].Value = 1f - Weight[0].Value;
                    C0 = s.ReadElement_Vector3();
                    R0 = s.ReadElement_Vector3();
                    R1 = s.ReadElement_Vector3();
                    SDEF = true;
                    break;
                default:
                    throw new FormatException("deform type " + (int)Deform);
            }
            CalcSDEF_RW();
            EdgeScale = s.ReadElement_Float();
            ReadCID(s, f);
        }

        /// <summary>
        /// Writes the vertex. Below version 2.1 a QDEF vertex is written as BDEF4, the nearest
        /// kind that version has.
        /// </summary>
        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            f = f ?? new PmxElementFormat();
            s.WriteElement_Vector3(Position);
            s.WriteElement_Vector3(Normal);
            s.WriteElement_Vector2(UV);
            for (int i = 0; i < f.UVACount && i < UVA.Length; i++)
            {
                s.WriteElement_Vector4(UVA[i]);
            }
            DeformType deform = Deform;
            if (deform == DeformType.QDEF && f.Ver < 2.1f)
            {
                deform = DeformType.BDEF4;
            }
            s.WriteElement_Int32((int)deform, 1, false);
            switch (deform)
            {
                case DeformType.BDEF1:
                    s.WriteElement_Int32(Weight[0].Bone, f.BoneSize, true);
                    break;
                case DeformType.BDEF2:
                    s.WriteElement_Int32(Weight[0].Bone, f.BoneSize, true);
                    s.WriteElement_Int32(Weight[1].Bone, f.BoneSize, true);
                    s.WriteElement_Float(Weight[0].Value);
                    break;
                case DeformType.BDEF4:
                case DeformType.QDEF:
                    for (int i = 0; i < WeightCount; i++)
                    {
                        s.WriteElement_Int32(Weight[i].Bone, f.BoneSize, true);
                    }
                    for (int i = 0; i < WeightCount; i++)
                    {
                        s.WriteElement_Float(Weight[i].Value);
                    }
                    break;
                case DeformType.SDEF:
                    s.WriteElement_Int32(Weight[0].Bone, f.BoneSize, true);
                    s.WriteElement_Int32(Weight[1].Bone, f.BoneSize, true);
                    s.WriteElement_Float(Weight[0].Value);
                    s.WriteElement_Vector3(C0);
                    s.WriteElement_Vector3(R0);
                    s.WriteElement_Vector3(R1);
                    break;
            }
            s.WriteElement_Float(EdgeScale);
            WriteCID(s, f);
        }
    }
}
