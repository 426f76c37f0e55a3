using System;
using PEPlugin.Pmx;
using PEPlugin.SDX;

namespace PXCPlugin.Pmx
{
    /// <summary>
    /// Translation and rotation of one bone; a new offset moves nothing and has the identity
    /// rotation.
    /// </summary>
    internal class PXCBoneMorphOffset : IPXBoneMorphOffset
    {
        public PXCBoneMorphOffset()
        {
            Translation = new V3();
            Rotation = new Q();
        }

        public IPXBone Bone { get; set; }
        public V3 Translation { get; set; }
        public Q Rotation { get; set; }

        /// <summary>
        /// Copies translation and rotation; the bone is the same object.
        /// </summary>
        public object Clone()
        {
            PXCBoneMorphOffset o = new PXCBoneMorphOffset();
            o.Bone = Bone;
            o.Translation = Translation.Clone();
            o.Rotation = Rotation.Clone();
            return o;
        }
    }
}
