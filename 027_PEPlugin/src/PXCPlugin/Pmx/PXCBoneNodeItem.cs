/*
 * A display-frame entry that points at one bone and reports itself as a bone item, never a morph
 * item.
 */
using PEPlugin.Pmx;

namespace PXCPlugin.Pmx
{
    /// <summary>
    /// Frame item that shows a bone.
    /// </summary>
    internal class PXCBoneNodeItem : IPXBoneNodeItem
    {
        public PXCBoneNodeItem()
        {
        }

        public IPXBone Bone { get; set; }

        public bool IsBone { get { return true; } }
        public bool IsMorph { get { return false; } }
        /// <summary>
        /// Returns itself, so code holding an IPXNodeItem reaches Bone through BoneItem once IsBone
        /// is true.
        /// </summary>
        public IPXBoneNodeItem BoneItem { get { return this; } }
        public IPXMorphNodeItem MorphItem { get { return null; } }
    }
}
