using System;
using PEPlugin.Pmx;
using PEPlugin.SDX;

namespace PXCPlugin.Pmx
{
    /// <summary>
    /// UV (or additional UV) offset of one vertex.
    /// </summary>
    internal class PXCUVMorphOffset : IPXUVMorphOffset
    {
        public PXCUVMorphOffset()
        {
            Offset = new V4();
        }

        public IPXVertex Vertex { get; set; }
        public V4 Offset { get; set; }

        /// <summary>
        /// Copies the offset; the vertex is the same object.
        /// </summary>
        public object Clone()
        {
            PXCUVMorphOffset o = new PXCUVMorphOffset();
            o.Vertex = Vertex;
            o.Offset = Offset.Clone();
            return o;
        }
    }
}
