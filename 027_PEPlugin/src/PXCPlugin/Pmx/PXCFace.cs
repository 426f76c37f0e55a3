using System;
using PEPlugin.Pmx;

namespace PXCPlugin.Pmx
{
    /// <summary>
    /// Triangle given by three vertex objects.
    /// </summary>
    internal class PXCFace : IPXFace, ICloneable
    {
        public PXCFace()
        {
        }

        /// <summary>
        /// A new face on the same three vertex objects as f.
        /// </summary>
        public PXCFace(IPXFace f)
        {
            Vertex1 = f.Vertex1;
            Vertex2 = f.Vertex2;
            Vertex3 = f.Vertex3;
        }

        public IPXVertex Vertex1 { get; set; }
        public IPXVertex Vertex2 { get; set; }
        public IPXVertex Vertex3 { get; set; }

        public object Clone()
        {
            return new PXCFace(this);
        }
    }
}
