using PEPlugin.Pmx;
using PEPlugin.SDX;

namespace PXCPlugin.Pmx
{
    /// <summary>
    /// One link of an IK chain; Low and High are the angle limits, used when IsLimit is set.
    /// </summary>
    internal class PXCIKLink : IPXIKLink
    {
        public PXCIKLink()
        {
            Low = new V3();
            High = new V3();
        }

        /// <summary>
        /// Copies the values; the bone is the same object as in lk.
        /// </summary>
        public PXCIKLink(IPXIKLink lk)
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
    }
}
