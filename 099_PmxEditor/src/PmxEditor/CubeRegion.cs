using PmxLib;
using SlimDX;

namespace PmxEditor
{
    /// <summary>
    /// The closed region bounded by the triangles of a cube anchor: eight corner points and twelve
    /// triangles given as 36 indices into them.
    /// </summary>
    internal class CubeRegion
    {
        private Vector3[] m_pos;
        private int[] m_faces;

        /// <summary>
        /// The arrays are copied, so later edits of the caller's arrays do not move the region.
        /// </summary>
        public CubeRegion(Vector3[] pos, int[] faces)
        {
            m_pos = CP.CloneArray_ValueType(pos);
            m_faces = CP.CloneArray_ValueType(faces);
        }

        /// <summary>
        /// Faces of the corner order made by CubeAnchor.GetPosFromAxis: 0-3 the top ring
        /// (-x+z, +x+z, +x-z, -x-z) and 4-7 the bottom ring in the same order. Each triangle is
        /// wound clockwise seen from outside, so CMath.GetFaceNormal points outwards.
        /// </summary>
        public static int[] StandardFaces()
        {
            return new int[] {
                0, 1, 2,  0, 2, 3,	// top
                4, 7, 6,  4, 6, 5,	// bottom
                0, 4, 5,  0, 5, 1,	// +z
                3, 2, 6,  3, 6, 7,	// -z
                1, 5, 6,  1, 6, 2,	// +x
                0, 3, 7,  0, 7, 4,	// -x
            };
        }

        public CubeRegion Clone()
        {
            return new CubeRegion(m_pos, m_faces);
        }

        /// <summary>
        /// True when p lies on the same side of every face plane as the centre of the corners (on
        /// a plane counts as inside). This holds for convex boxes whatever way the faces are
        /// wound; a degenerate face, or one whose plane passes through the centre, is skipped.
        /// </summary>
        public bool IsContain(Vector3 p)
        {
            Vector3 center = Vector3.Zero;
            for (int i = 0; i < m_pos.Length; i++) center += m_pos[i];
            center /= m_pos.Length;

            for (int i = 0; i + 2 < m_faces.Length; i += 3)
            {
                Vector3 v0 = m_pos[m_faces[i]];
                Vector3 n = Vector3.Cross(m_pos[m_faces[i + 1]] - v0, m_pos[m_faces[i + 2]] - v0);
                float c = Vector3.Dot(center - v0, n);
                if (c == 0) continue;
                float d = Vector3.Dot(p - v0, n);
                if (c > 0 ? d < 0 : d > 0) return false;
            }
            return true;
        }
    }
}
