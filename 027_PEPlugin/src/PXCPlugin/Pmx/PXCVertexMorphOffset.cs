using System;
using PEPlugin.Pmx;
using PEPlugin.SDX;

namespace PXCPlugin.Pmx
{
    /// <summary>
    /// Position offset of one vertex.
    /// </summary>
    internal class PXCVertexMorphOffset : IPXVertexMorphOffset
    {
        public PXCVertexMorphOffset()
        {
            Offset = new V3();
        }

        public IPXVertex Vertex { get; set; }
        public V3 Offset { get; set; }

        /// <summary>
        /// Copies the offset; the vertex is the same object.
        /// </summary>
        public object Clone()
        {
            PXCVertexMorphOffset o = new PXCVertexMorphOffset();
            o.Vertex = Vertex;
            o.Offset = Offset.Clone();
            return o;
        }
    }
}
