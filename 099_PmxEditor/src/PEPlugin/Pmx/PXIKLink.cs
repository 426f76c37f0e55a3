using System;
using PEPlugin.SDX;

namespace PEPlugin.Pmx
{
    /// <summary>
    /// One IK link: the bone object and its optional angle range.
    /// </summary>
    internal class PXIKLink : IPXIKLink, ICloneable
    {
        public PXIKLink()
        {
            Low = new V3();
            High = new V3();
        }

        public PXIKLink(IPXBone bone)
            : this()
        {
            Bone = bone;
        }

        public PXIKLink(IPXBone bone, V3 low, V3 high)
        {
            Bone = bone;
            IsLimit = true;
            Low = low;
            High = high;
        }

        /// <summary>
        /// Copies the range; the bone is the same object.
        /// </summary>
        public PXIKLink(PXIKLink lk)
        {
            Bone = lk.Bone;
            IsLimit = lk.IsLimit;
            Low = lk.Low.Clone();
            High = lk.High.Clone();
        }

        public IPXBone Bone { get; set; }
        public bool IsLimit { get; set; }
        public V3 Low { get; set; }
        public V3 High { get; set; }

        public object Clone()
        {
            return new PXIKLink(this);
        }
    }
}
