/*
 * Holds one entry of a group or flip morph, with the target as a morph object. The PmxGroupMorph
 * constructor resolves its index against pmx.PXMorph, and ToBase maps it back through mxTable.
 */
using System;
using System.Collections.Generic;
using PmxLib;

namespace PEPlugin.Pmx
{
    /// <summary>
    /// Group (and flip) morph offset: a morph object and its ratio.
    /// </summary>
    internal class PXGroupMorphOffset : IPXGroupMorphOffset
    {
        public PXGroupMorphOffset()
        {
        }

        public PXGroupMorphOffset(IPXMorph morph, float ratio)
        {
            Morph = morph;
            Ratio = ratio;
        }

        public PXGroupMorphOffset(PmxGroupMorph m, PXPmx pmx)
        {
            Morph = CP.SafeGet(pmx.PXMorph, m.Index);
            Ratio = m.Ratio;
        }

        public PmxBaseMorph ToBase(Dictionary<IPXMorph, int> mxTable)
        {
            var m = new PmxGroupMorph();
            // A null morph, or one not in mxTable, is written as -1; the ratio is kept as it is.
            m.Index = (Morph != null && mxTable.ContainsKey(Morph)) ? mxTable[Morph] : -1;
            m.Ratio = Ratio;
            return m;
        }

        public IPXMorph Morph { get; set; }
        public float Ratio { get; set; }

        public object Clone()
        {
            return new PXGroupMorphOffset(Morph, Ratio);
        }
    }
}
