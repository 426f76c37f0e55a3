/*
 * One display-frame entry pointing at a morph. Code holding an IPXNodeItem uses IsBone and IsMorph
 * to learn the kind. BoneItem then returns null, and MorphItem returns this same entry.
 */
using System;

namespace PEPlugin.Pmx
{
    /// <summary>
    /// Display frame entry for a morph object.
    /// </summary>
    internal class PXMorphNodeItem : IPXMorphNodeItem
    {
        public PXMorphNodeItem()
        {
        }

        public PXMorphNodeItem(IPXMorph morph)
        {
            Morph = morph;
        }

        public IPXMorph Morph { get; set; }

        public bool IsBone { get { return false; } }
        public bool IsMorph { get { return true; } }
        public IPXBoneNodeItem BoneItem { get { return null; } }
        public IPXMorphNodeItem MorphItem { get { return this; } }
    }
}
