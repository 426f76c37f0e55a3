using System.Collections.Generic;
using PEPlugin.Pmx;

namespace PXCPlugin.Pmx
{
    /// <summary>
    /// IK settings of a bone: target bone, loop count, angle limit per step and the link chain.
    /// </summary>
    internal class PXCIK : IPXIK
    {
        public PXCIK()
        {
            PXLinks = new List<IPXIKLink>();
        }

        /// <summary>
        /// Copies the values and every link; target and link bones are the same objects as in ik.
        /// </summary>
        public PXCIK(IPXIK ik)
        {
            Target = ik.Target;
            LoopCount = ik.LoopCount;
            Angle = ik.Angle;
            PXLinks = new List<IPXIKLink>(ik.Links.Count);
            for (int i = 0; i < ik.Links.Count; i++)
            {
                PXLinks.Add(new PXCIKLink(ik.Links[i]));
            }
        }

        public IPXBone Target { get; set; }
        public int LoopCount { get; set; }
        public float Angle { get; set; }

        public List<IPXIKLink> PXLinks { get; private set; }
        public IList<IPXIKLink> Links { get { return PXLinks; } }
    }
}
