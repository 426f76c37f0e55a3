using System;
using PEPlugin.Pmx;

namespace PXCPlugin.Pmx
{
    /// <summary>
    /// Another morph applied at a ratio (group and flip morphs).
    /// </summary>
    internal class PXCGroupMorphOffset : IPXGroupMorphOffset
    {
        public PXCGroupMorphOffset()
        {
        }

        public IPXMorph Morph { get; set; }
        public float Ratio { get; set; }

        /// <summary>
        /// Copies the ratio; the morph is the same object.
        /// </summary>
        public object Clone()
        {
            PXCGroupMorphOffset o = new PXCGroupMorphOffset();
            o.Morph = Morph;
            o.Ratio = Ratio;
            return o;
        }
    }
}
