using SlimDX;

namespace PmxEditor
{
    /// <summary>
    /// A vertex index with a position and a normal (soft-body nodes, motion snapshots).
    /// </summary>
    internal struct VertexIndexPositionNormal
    {
        public int Index;
        public Vector3 Position;
        public Vector3 Normal;
    }
}
