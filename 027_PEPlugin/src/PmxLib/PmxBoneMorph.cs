/*
 * Holds one bone morph offset, a translation and a rotation for one bone, and moves it between a
 * stream and memory. FromStreamEx reads the bone index at the format's bone width, then the
 * translation and the quaternion, and ToStreamEx writes them in the same order. RefBone is never
 * written to the stream; copies only share it.
 */
using System.IO;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// Bone morph offset: a translation and a rotation for one bone.
    /// </summary>
    public class PmxBoneMorph : PmxBaseMorph
    {
        /// <summary>
        /// Read and written as a signed index of BoneSize bytes, so -1 fits at any width.
        /// </summary>
        public int Index;
        public Vector3 Translation;
        public Quaternion Rotaion;
        /// <summary>
        /// The resolved bone object; the stream methods leave it alone, and FromPmxBoneMorph copies
        /// the reference, so a copy points at the same bone.
        /// </summary>
        public PmxBone RefBone;

        public override int BaseIndex
        {
            get { return Index; }
            set { Index = value; }
        }

        public PmxBoneMorph()
        {
            Clear();
        }

        /// <summary>
        /// Clear is not needed here, because FromPmxBoneMorph sets every field.
        /// </summary>
        public PmxBoneMorph(PmxBoneMorph m)
        {
            FromPmxBoneMorph(m);
        }

        /// <summary>
        /// No translation, identity rotation.
        /// </summary>
        public void Clear()
        {
            Translation = new Vector3(0f, 0f, 0f);
            Rotaion = new Quaternion(0f, 0f, 0f, 1f);
        }

        public void FromPmxBoneMorph(PmxBoneMorph m)
        {
            Index = m.Index;
            Translation = m.Translation;
            Rotaion = m.Rotaion;
            RefBone = m.RefBone;
        }

        /// <summary>
        /// m must be a PmxBoneMorph; any other offset type makes the cast throw.
        /// </summary>
        public override void FromPmxBaseMorph(PmxBaseMorph m)
        {
            FromPmxBoneMorph((PmxBoneMorph)m);
        }

        public new PmxBoneMorph Clone()
        {
            return new PmxBoneMorph(this);
        }

        protected override PmxBaseMorph CloneOffset()
        {
            return Clone();
        }

        internal override void FromStreamEx(Stream s, PmxElementFormat f)
        {
            Index = s.ReadElement_Int32(f.BoneSize, true);
            Translation = s.ReadElement_Vector3();
            Rotaion = PmxStreamHelper.ReadElement_Quaternion(s);
        }

        internal override void ToStreamEx(Stream s, PmxElementFormat f)
        {
            s.WriteElement_Int32(Index, f.BoneSize, true);
            s.WriteElement_Vector3(Translation);
            PmxStreamHelper.WriteElement_Quaternion(s, Rotaion);
        }
    }
}
