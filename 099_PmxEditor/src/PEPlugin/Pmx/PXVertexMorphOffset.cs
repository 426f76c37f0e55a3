using System;
using System.Collections.Generic;
using PmxLib;
using PEPlugin.SDX;

namespace PEPlugin.Pmx
{
    /// <summary>
    /// Vertex morph offset: a vertex object and its move.
    /// </summary>
    internal class PXVertexMorphOffset : IPXVertexMorphOffset, PEPlugin.Pmd.IPEExpressionOffset
    {
        public PXVertexMorphOffset()
        {
            Offset = new V3();
        }

        PEPlugin.Pmd.IPEVector3 PEPlugin.Pmd.IPEExpressionOffset.Offset { get { return Offset; } set { Offset = new V3(value); } }

        public PXVertexMorphOffset(IPXVertex vertex, V3 offset)
        {
            Vertex = vertex;
            Offset = offset;
        }

        /// <summary>
        /// The offset of m with the vertex object of pmx for its index.
        /// </summary>
        public PXVertexMorphOffset(PmxVertexMorph m, PXPmx pmx)
        {
            Vertex = CP.SafeGet(pmx.PXVertex, m.Index);
            Offset = m.Offset;
        }

        /// <summary>
        /// The PMX offset; a vertex not in vxTable gives index -1.
        /// </summary>
        public PmxBaseMorph ToBase(Dictionary<IPXVertex, int> vxTable)
        {
            int index = (Vertex != null && vxTable.ContainsKey(Vertex)) ? vxTable[Vertex] : -1;
            return new PmxVertexMorph(index, Offset);
        }

        public IPXVertex Vertex { get; set; }
        public V3 Offset { get; set; }

        public object Clone()
        {
            return new PXVertexMorphOffset(Vertex, Offset.Clone());
        }
    }
}
