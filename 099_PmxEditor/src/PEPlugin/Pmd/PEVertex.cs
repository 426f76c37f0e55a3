using System;
using PmxLib;
using PEPlugin.SDX;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// A PMX vertex seen as a PMD vertex. Position, normal and UV are held as vector objects, so a
    /// plugin may change their components in place; WriteBase puts them back into the PMX fields.
    /// Bone1, Bone2, Weight and NonEdgeFlag read and write the PMX fields directly; a missing bone (-1)
    /// reads as bone 0, as in PmxConvert's PMD vertex.
    /// </summary>
    internal class PEVertex : PmxVertex, IPEVertex, ICloneable
    {
        protected V3 m_position;
        protected V3 m_normal;
        protected V2 m_uv;

        public PEVertex()
            : base()
        {
            ReadBase();
        }

        /// <summary>
        /// Copies the PMX data of v and takes the vectors from its fields.
        /// </summary>
        public PEVertex(PmxVertex v)
            : base(v)
        {
            ReadBase();
        }

        /// <summary>
        /// Copies v with copies of its vector objects.
        /// </summary>
        public PEVertex(PEVertex v)
            : base(v)
        {
            m_position = v.m_position.Clone();
            m_normal = v.m_normal.Clone();
            m_uv = v.m_uv.Clone();
        }

        /// <summary>
        /// Takes the vector objects from the PMX fields.
        /// </summary>
        protected virtual void ReadBase()
        {
            m_position = new V3(Position);
            m_normal = new V3(Normal);
            m_uv = new V2(UV);
        }

        /// <summary>
        /// Puts the vector objects back into the PMX fields.
        /// </summary>
        internal virtual void WriteBase()
        {
            Position = m_position;
            Normal = m_normal;
            UV = m_uv;
        }

        IPEVector3 IPEVertex.Position
        {
            get { return m_position; }
            set { m_position = new V3(value); }
        }

        IPEVector3 IPEVertex.Normal
        {
            get { return m_normal; }
            set { m_normal = new V3(value); }
        }

        IPEVector2 IPEVertex.TextureUV
        {
            get { return m_uv; }
            set { m_uv = new V2(value); }
        }

        int IPEVertex.Bone1
        {
            get { return Math.Max(0, Weight[0].Bone); }
            set { Weight[0].Bone = value; }
        }

        int IPEVertex.Bone2
        {
            get { return Math.Max(0, Weight[1].Bone); }
            set { Weight[1].Bone = value; }
        }

        /// <summary>
        /// Share of Bone1 in percent; Bone2 takes the rest, and the deform kind follows.
        /// </summary>
        int IPEVertex.Weight
        {
            get { return NWeight; }
            set
            {
                float w = Math.Max(0, Math.Min(100, value)) * 0.01f;
                Weight[0].Value = w;
                Weight[1].Value = 1f - w;
                Weight[2].Value = 0f;
                Weight[3].Value = 0f;
                UpdateDeformType();
            }
        }

        /// <summary>
        /// A vertex without edge has edge scale 0.
        /// </summary>
        bool IPEVertex.NonEdgeFlag
        {
            get { return EdgeScale == 0f; }
            set { EdgeScale = value ? 0f : 1f; }
        }

        object ICloneable.Clone()
        {
            return new PEVertex(this);
        }
    }
}
