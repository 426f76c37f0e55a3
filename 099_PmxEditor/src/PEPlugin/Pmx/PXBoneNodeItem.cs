/*
 * Represents a bone entry of a display frame as an object; the type checks always answer bone,
 * BoneItem returns the entry itself, and MorphItem is null.
 */
using System;

namespace PEPlugin.Pmx
{
    /// <summary>
    /// Display frame entry for a bone object.
    /// </summary>
    internal class PXBoneNodeItem : IPXBoneNodeItem
    {
        public PXBoneNodeItem()
        {
        }

        public PXBoneNodeItem(IPXBone bone)
        {
            Bone = bone;
        }

        public IPXBone Bone { get; set; }

        public bool IsBone { get { return true; } }
        public bool IsMorph { get { return false; } }
        public IPXBoneNodeItem BoneItem { get { return this; } }
        public IPXMorphNodeItem MorphItem { get { return null; } }
    }
}
