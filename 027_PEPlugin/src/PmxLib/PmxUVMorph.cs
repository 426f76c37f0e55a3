/*
 * Holds one UV morph entry: a vertex index and a four-float offset, stored as the index in the
 * header's vertex-index width, unsigned, then the offset's four floats; copying shares the same
 * RefVertex object.
 */
using System.IO;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// UV morph offset (UV or one of the additional UVs, by morph kind): an offset for one
    /// vertex.
    /// </summary>
    public class PmxUVMorph : PmxBaseMorph
    {
        public int Index;
        public Vector4 Offset;
        public PmxVertex RefVertex;

        public override int BaseIndex
        {
            get { return Index; }
            set { Index = value; }
        }

        public PmxUVMorph()
        {
        }

        public PmxUVMorph(int index, Vector4 offset)
        {
            Index = index;
            Offset = offset;
        }

        public PmxUVMorph(PmxUVMorph m)
        {
            FromPmxUVMorph(m);
        }

        public void FromPmxUVMorph(PmxUVMorph m)
        {
            Index = m.Index;
            Offset = m.Offset;
            RefVertex = m.RefVertex;
        }

        public override void FromPmxBaseMorph(PmxBaseMorph m)
        {
            // The cast throws InvalidCastException when m is another morph kind.
            FromPmxUVMorph((PmxUVMorph)m);
        }

        public new PmxUVMorph Clone()
        {
            return new PmxUVMorph(this);
        }

        protected override PmxBaseMorph CloneOffset()
        {
            return Clone();
        }

        internal override void FromStreamEx(Stream s, PmxElementFormat f)
        {
            // Read unsigned, so with a 2-byte width the bytes FF FF give 65535, not -1; the width
            // must match ToStreamEx or every later field shifts.
            Index = s.ReadElement_Int32(f.VertexSize, false);
            Offset = s.ReadElement_Vector4();
        }

        internal override void ToStreamEx(Stream s, PmxElementFormat f)
        {
            s.WriteElement_Int32(Index, f.VertexSize, false);
            s.WriteElement_Vector4(Offset);
        }
    }
}
