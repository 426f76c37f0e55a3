using System;

namespace PEPlugin.Pmx
{
    /// <summary>
    /// Soft body anchor: a rigid body object, a vertex object and the near-mode flag.
    /// </summary>
    internal class PXSoftBodyAnchor : IPXSoftBodyAnchor, ICloneable
    {
        public PXSoftBodyAnchor()
        {
        }

        public PXSoftBodyAnchor(IPXSoftBodyAnchor a)
        {
            Body = a.Body;
            Vertex = a.Vertex;
            Near = a.Near;
        }

        public IPXBody Body { get; set; }
        public IPXVertex Vertex { get; set; }
        public bool Near { get; set; }

        public object Clone()
        {
            return new PXSoftBodyAnchor(this);
        }
    }
}
