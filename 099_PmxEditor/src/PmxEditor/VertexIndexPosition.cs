using SlimDX;

namespace PmxEditor
{
    /// <summary>
    /// A vertex (or anchor point) index with a position, mostly a projected screen position.
    /// </summary>
    internal struct VertexIndexPosition
    {
        public int Index;
        public Vector3 Position;

        /// <summary>
        /// The third value is not kept; every caller passes 0.
        /// </summary>
        public VertexIndexPosition(int index, Vector3 position, int reserved)
        {
            Index = index;
            Position = position;
        }
    }
}
