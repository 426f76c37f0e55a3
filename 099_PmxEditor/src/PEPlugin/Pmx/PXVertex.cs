using System;
using System.Collections.Generic;
using PmxLib;
using PEPlugin.Pmd;
using PEPlugin.SDX;

namespace PEPlugin.Pmx
{
    /// <summary>
    /// A vertex as plugins see it. Vectors are held as objects and bones as bone objects;
    /// UpdateFromBase finds the bone objects for the indices, ConvertToBase writes the values and
    /// the bone indices back. Weights, SDEF, QDEF and edge scale are the PMX fields themselves.
    /// </summary>
    internal class PXVertex : PEVertex, IPXVertex
    {
        private V4 m_uva1;
        private V4 m_uva2;
        private V4 m_uva3;
        private V4 m_uva4;
        private V3 m_sdefC;
        private V3 m_sdefR0;
        private V3 m_sdefR1;
        private IPXBone m_bone1;
        private IPXBone m_bone2;
        private IPXBone m_bone3;
        private IPXBone m_bone4;

        public PXVertex()
            : base()
        {
        }

        public PXVertex(PmxVertex v)
            : base(v)
        {
        }

        /// <summary>
        /// Copies the values; the bones are the same objects as in v.
        /// </summary>
        public PXVertex(PXVertex v)
            : base(v)
        {
            m_uva1 = new V4(v.m_uva1);
            m_uva2 = new V4(v.m_uva2);
            m_uva3 = new V4(v.m_uva3);
            m_uva4 = new V4(v.m_uva4);
            m_sdefC = v.m_sdefC.Clone();
            m_sdefR0 = v.m_sdefR0.Clone();
            m_sdefR1 = v.m_sdefR1.Clone();
            m_bone1 = v.m_bone1;
            m_bone2 = v.m_bone2;
            m_bone3 = v.m_bone3;
            m_bone4 = v.m_bone4;
        }

        protected override void ReadBase()
        {
            base.ReadBase();
            m_uva1 = UVA[0];
            m_uva2 = UVA[1];
            m_uva3 = UVA[2];
            m_uva4 = UVA[3];
            m_sdefC = C0;
            m_sdefR0 = R0;
            m_sdefR1 = R1;
        }

        internal override void WriteBase()
        {
            base.WriteBase();
            UVA[0] = m_uva1;
            UVA[1] = m_uva2;
            UVA[2] = m_uva3;
            UVA[3] = m_uva4;
            C0 = m_sdefC;
            R0 = m_sdefR0;
            R1 = m_sdefR1;
        }

        /// <summary>
        /// Bone objects of pmx for the weight indices; an index outside the bone list gives null.
        /// </summary>
        public void UpdateFromBase(PXPmx pmx)
        {
            IList<IPXBone> bones = pmx.PXBone;
            m_bone1 = CP.SafeGet(bones, Weight[0].Bone);
            m_bone2 = CP.SafeGet(bones, Weight[1].Bone);
            m_bone3 = CP.SafeGet(bones, Weight[2].Bone);
            m_bone4 = CP.SafeGet(bones, Weight[3].Bone);
        }

        /// <summary>
        /// Writes the values and the bone indices (-1 for a bone not in bxTable), then sets the
        /// deform kind from the weights and the SDEF / QDEF flags.
        /// </summary>
        public void ConvertToBase(Dictionary<IPXBone, int> bxTable)
        {
            WriteBase();
            Weight[0].Bone = BoneIndex(m_bone1, bxTable);
            Weight[1].Bone = BoneIndex(m_bone2, bxTable);
            Weight[2].Bone = BoneIndex(m_bone3, bxTable);
            Weight[3].Bone = BoneIndex(m_bone4, bxTable);
            UpdateDeformType();
            if (SDEF)
            {
                CalcSDEF_RW();
            }
        }

        private static int BoneIndex(IPXBone b, Dictionary<IPXBone, int> bxTable)
        {
            if (b != null && bxTable.ContainsKey(b))
            {
                return bxTable[b];
            }
            return -1;
        }

        V3 IPXVertex.Position
        {
            get { return m_position; }
            set { m_position = value; }
        }

        V3 IPXVertex.Normal
        {
            get { return m_normal; }
            set { m_normal = value; }
        }

        V2 IPXVertex.UV
        {
            get { return m_uv; }
            set { m_uv = value; }
        }

        V4 IPXVertex.UVA1
        {
            get { return m_uva1; }
            set { m_uva1 = value; }
        }

        V4 IPXVertex.UVA2
        {
            get { return m_uva2; }
            set { m_uva2 = value; }
        }

        V4 IPXVertex.UVA3
        {
            get { return m_uva3; }
            set { m_uva3 = value; }
        }

        V4 IPXVertex.UVA4
        {
            get { return m_uva4; }
            set { m_uva4 = value; }
        }

        IPXBone IPXVertex.Bone1
        {
            get { return m_bone1; }
            set { m_bone1 = value; }
        }

        IPXBone IPXVertex.Bone2
        {
            get { return m_bone2; }
            set { m_bone2 = value; }
        }

        IPXBone IPXVertex.Bone3
        {
            get { return m_bone3; }
            set { m_bone3 = value; }
        }

        IPXBone IPXVertex.Bone4
        {
            get { return m_bone4; }
            set { m_bone4 = value; }
        }

        float IPXVertex.Weight1
        {
            get { return Weight[0].Value; }
            set { Weight[0].Value = value; }
        }

        float IPXVertex.Weight2
        {
            get { return Weight[1].Value; }
            set { Weight[1].Value = value; }
        }

        float IPXVertex.Weight3
        {
            get { return Weight[2].Value; }
            set { Weight[2].Value = value; }
        }

        float IPXVertex.Weight4
        {
            get { return Weight[3].Value; }
            set { Weight[3].Value = value; }
        }

        bool IPXVertex.SDEF
        {
            get { return SDEF; }
            set { SDEF = value; }
        }

        V3 IPXVertex.SDEF_C
        {
            get { return m_sdefC; }
            set { m_sdefC = value; }
        }

        V3 IPXVertex.SDEF_R0
        {
            get { return m_sdefR0; }
            set { m_sdefR0 = value; }
        }

        V3 IPXVertex.SDEF_R1
        {
            get { return m_sdefR1; }
            set { m_sdefR1 = value; }
        }

        /// <summary>
        /// Turning QDEF off makes the vertex a plain BDEF again, the kind then follows the weights.
        /// </summary>
        bool IPXVertex.QDEF
        {
            get { return Deform == DeformType.QDEF; }
            set
            {
                if (value)
                {
                    Deform = DeformType.QDEF;
                }
                else if (Deform == DeformType.QDEF)
                {
                    Deform = DeformType.BDEF4;
                }
            }
        }

        float IPXVertex.EdgeScale
        {
            get { return EdgeScale; }
            set { EdgeScale = value; }
        }

        object ICloneable.Clone()
        {
            return new PXVertex(this);
        }
    }
}
