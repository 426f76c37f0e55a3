using PEPlugin.Pmx;

namespace PXCPlugin.Pmx
{
    /// <summary>
    /// Ties a soft body vertex to a rigid body.
    /// </summary>
    internal class PXCSoftBodyAnchor : IPXSoftBodyAnchor
    {
        public PXCSoftBodyAnchor()
        {
        }

        /// <summary>
        /// Same body, vertex and near flag as a.
        /// </summary>
        public PXCSoftBodyAnchor(IPXSoftBodyAnchor a)
        {
            Body = a.Body;
            Vertex = a.Vertex;
            Near = a.Near;
        }

        public IPXBody Body { get; set; }
        public IPXVertex Vertex { get; set; }
        public bool Near { get; set; }
    }
}
