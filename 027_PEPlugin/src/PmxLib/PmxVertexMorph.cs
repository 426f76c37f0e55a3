/*
 * Holds one entry of a vertex morph: the vertex index, which BaseIndex also exposes, and the
 * offset added to that vertex's position. The copy constructor, FromPmxBaseMorph, Clone and
 * CloneOffset all copy through FromPmxVertexMorph, while FromStreamEx and ToStreamEx move only
 * Index and Offset.
 */
using System.IO;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// Vertex morph offset: a position offset for one vertex.
    /// </summary>
    public class PmxVertexMorph : PmxBaseMorph
    {
        public int Index;
        public Vector3 Offset;
        public PmxVertex RefVertex;

        public override int BaseIndex
        {
            get { return Index; }
            set { Index = value; }
        }

        public PmxVertexMorph()
        {
        }

        public PmxVertexMorph(int index, Vector3 offset)
        {
            Index = index;
            Offset = offset;
        }

        public PmxVertexMorph(PmxVertexMorph m)
        {
            FromPmxVertexMorph(m);
        }

        public void FromPmxVertexMorph(PmxVertexMorph m)
        {
            Index = m.Index;
            Offset = m.Offset;
            RefVertex = m.RefVertex;
        }

        public override void FromPmxBaseMorph(PmxBaseMorph m)
        {
            // The cast throws InvalidCastException when m is another kind of morph.
            FromPmxVertexMorph((PmxVertexMorph)m);
        }

        public new PmxVertexMorph Clone()
        {
            return new PmxVertexMorph(this);
        }

        protected override PmxBaseMorph CloneOffset()
        {
            return Clone();
        }

        internal override void FromStreamEx(Stream s, PmxElementFormat f)
        {
            // The index takes f.VertexSize bytes, the same width ToStreamEx writes; RefVertex is
            // left as it was, since the stream does not hold it.
            Index = s.ReadElement_Int32(f.VertexSize, false);
            Offset = s.ReadElement_Vector3();
        }

        internal override void ToStreamEx(Stream s, PmxElementFormat f)
        {
            s.WriteElement_Int32(Index, f.VertexSize, false);
            s.WriteElement_Vector3(Offset);
        }
    }
}
