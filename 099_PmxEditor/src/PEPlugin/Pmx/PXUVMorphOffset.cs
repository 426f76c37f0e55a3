/*
 * Holds one UV morph offset as a vertex object plus a V4 change, converted to and from the PMX
 * index form.
 */
using System;
using System.Collections.Generic;
using PmxLib;
using PEPlugin.SDX;

namespace PEPlugin.Pmx
{
    /// <summary>
    /// UV (or additional UV) morph offset: a vertex object and its UV change.
    /// </summary>
    internal class PXUVMorphOffset : IPXUVMorphOffset
    {
        public PXUVMorphOffset()
        {
            Offset = new V4();
        }

        public PXUVMorphOffset(IPXVertex vertex, V4 offset)
        {
            Vertex = vertex;
            Offset = offset;
        }

        public PXUVMorphOffset(PmxUVMorph m, PXPmx pmx)
        {
            Vertex = CP.SafeGet(pmx.PXVertex, m.Index);
            Offset = m.Offset;
        }

        public PmxBaseMorph ToBase(Dictionary<IPXVertex, int> vxTable)
        {
            // A null or unlisted vertex gives index -1; null is tested first because a Dictionary
            // throws on a null key.
            int index = (Vertex != null && vxTable.ContainsKey(Vertex)) ? vxTable[Vertex] : -1;
            return new PmxUVMorph(index, Offset);
        }

        public IPXVertex Vertex { get; set; }
        public V4 Offset { get; set; }

        public object Clone()
        {
            // The offset is copied into a new V4 while the vertex object stays shared.
            return new PXUVMorphOffset(Vertex, new V4(Offset));
        }
    }
}
