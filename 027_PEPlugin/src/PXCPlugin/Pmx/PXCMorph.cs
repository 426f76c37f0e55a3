using System;
using System.Collections.Generic;
using PEPlugin.Pmx;

namespace PXCPlugin.Pmx
{
    /// <summary>
    /// Morph: a kind and its offsets. The Is… flags follow Kind; IsUV covers UV and the four
    /// additional UV kinds. A new morph is a vertex morph on panel 4.
    /// </summary>
    internal class PXCMorph : IPXMorph, ICloneable
    {
        public PXCMorph()
        {
            Name = "";
            NameE = "";
            Panel = 4;
            Kind = MorphKind.Vertex;
            PXOffsets = new List<IPXMorphOffset>();
        }

        /// <summary>
        /// Copies the values and every offset; the offsets still point at the objects of m.
        /// </summary>
        public PXCMorph(PXCMorph m)
        {
            Name = m.Name;
            NameE = m.NameE;
            Panel = m.Panel;
            Kind = m.Kind;
            PXOffsets = new List<IPXMorphOffset>(m.PXOffsets.Count);
            for (int i = 0; i < m.PXOffsets.Count; i++)
            {
                PXOffsets.Add((IPXMorphOffset)m.PXOffsets[i].Clone());
            }
        }

        public string Name { get; set; }
        public string NameE { get; set; }
        public int Panel { get; set; }
        public MorphKind Kind { get; set; }

        public bool IsVertex { get { return Kind == MorphKind.Vertex; } }
        public bool IsUV { get { return Kind >= MorphKind.UV && Kind <= MorphKind.UVA4; } }
        public bool IsBone { get { return Kind == MorphKind.Bone; } }
        public bool IsMaterial { get { return Kind == MorphKind.Material; } }
        public bool IsGroup { get { return Kind == MorphKind.Group; } }
        public bool IsFlip { get { return Kind == MorphKind.Flip; } }
        public bool IsImpulse { get { return Kind == MorphKind.Impulse; } }

        public List<IPXMorphOffset> PXOffsets { get; private set; }
        public IList<IPXMorphOffset> Offsets { get { return PXOffsets; } }

        public object Clone()
        {
            return new PXCMorph(this);
        }
    }
}
