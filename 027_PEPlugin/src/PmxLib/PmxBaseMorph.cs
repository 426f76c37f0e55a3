using System;
using System.IO;

namespace PmxLib
{
    /// <summary>
    /// Base of the morph offsets. BaseIndex is the index the offset points at (vertex, bone,
    /// material, morph or body, by kind).
    /// </summary>
    public abstract class PmxBaseMorph : PmxMorph.Offset, ICloneable
    {
        public abstract int BaseIndex { get; set; }

        /// <summary>
        /// A new empty offset of the type that morph kind holds.
        /// </summary>
        public static PmxBaseMorph CreateOffsetObject(PmxMorph.OffsetKind kind)
        {
            switch (kind)
            {
                case PmxMorph.OffsetKind.Group:
                case PmxMorph.OffsetKind.Flip:
                    return new PmxGroupMorph();
                case PmxMorph.OffsetKind.Vertex:
                    return new PmxVertexMorph();
                case PmxMorph.OffsetKind.Bone:
                    return new PmxBoneMorph();
                case PmxMorph.OffsetKind.UV:
                case PmxMorph.OffsetKind.UVA1:
                case PmxMorph.OffsetKind.UVA2:
                case PmxMorph.OffsetKind.UVA3:
                case PmxMorph.OffsetKind.UVA4:
                    return new PmxUVMorph();
                case PmxMorph.OffsetKind.Material:
                    return new PmxMaterialMorph();
                case PmxMorph.OffsetKind.Impulse:
                    return new PmxImpulseMorph();
                default:
                    throw new ArgumentException("morph kind " + (int)kind);
            }
        }

        public PmxBaseMorph Clone()
        {
            return CloneOffset();
        }

        protected abstract PmxBaseMorph CloneOffset();

        object ICloneable.Clone()
        {
            return CloneOffset();
        }

        /// <summary>
        /// Copies m, which must be of the same offset type.
        /// </summary>
        public abstract void FromPmxBaseMorph(PmxBaseMorph m);

        internal abstract void FromStreamEx(Stream s, PmxElementFormat f);
        internal abstract void ToStreamEx(Stream s, PmxElementFormat f);
    }
}
