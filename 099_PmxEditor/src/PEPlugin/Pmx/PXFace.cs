using System;

namespace PEPlugin.Pmx
{
    /// <summary>
    /// A triangle of three vertex objects.
    /// </summary>
    internal class PXFace : IPXFace, ICloneable
    {
        public PXFace()
        {
        }

        /// <summary>
        /// Same vertex objects as f.
        /// </summary>
        public PXFace(IPXFace f)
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
            return new PXFace(this);
        }
    }
}
