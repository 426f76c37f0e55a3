/*
 * A display-frame entry that points at one morph and reports itself as a morph item, never a bone
 * item.
 */
using PEPlugin.Pmx;

namespace PXCPlugin.Pmx
{
    /// <summary>
    /// Frame item that shows a morph.
    /// </summary>
    internal class PXCMorphNodeItem : IPXMorphNodeItem
    {
        public PXCMorphNodeItem()
        {
        }

        public IPXMorph Morph { get; set; }

        public bool IsBone { get { return false; } }
        public bool IsMorph { get { return true; } }
        public IPXBoneNodeItem BoneItem { get { return null; } }
        /// <summary>
        /// Returns itself, so code holding an IPXNodeItem reaches Morph through MorphItem once
        /// IsMorph is true.
        /// </summary>
        public IPXMorphNodeItem MorphItem { get { return this; } }
    }
}
