using System.Collections.Generic;
using PmxLib;
using SlimDX;

namespace PmxEditor
{
    /// <summary>
    /// A vertex deformed by SDEF (or QDEF) and its transformed position and normal. The arrays are
    /// filled by TransformModel and sent to the shader through VertexPNTexture.
    /// </summary>
    internal struct SDEFVertexData
    {
        /// <summary>
        /// Vertex number in the model's VertexList.
        /// </summary>
        public int Index;
        public Vector3 Position;
        public Vector3 Normal;

        /// <summary>
        /// One entry per vertex of the given deform type, in vertex order. Position and Normal
        /// start as the rest values of the vertex.
        /// </summary>
        public static SDEFVertexData[] CreateSDEFVertex(Pmx pmx, PmxVertex.DeformType type)
        {
            var result = new List<SDEFVertexData>();
            for (int i = 0; i < pmx.VertexList.Count; i++)
            {
                var v = pmx.VertexList[i];
                if (v.Deform != type) continue;

                var d = new SDEFVertexData();
                d.Index = i;
                d.Position = v.Position;
                d.Normal = v.Normal;
                result.Add(d);
            }
            return result.ToArray();
        }

        /// <summary>
        /// Vertex number to entry number; vertices without an entry get -1.
        /// </summary>
        public static int[] CreateIndexConvertTable(Pmx pmx, SDEFVertexData[] data)
        {
            int[] result = new int[pmx.VertexList.Count];
            for (int i = 0; i < result.Length; i++) result[i] = -1;

            for (int i = 0; i < data.Length; i++)
            {
                result[data[i].Index] = i;
            }
            return result;
        }
    }
}
