using System;
using System.Collections.Generic;
using PmxLib;

namespace PEPlugin.Pmx
{
    /// <summary>
    /// The IK of a bone with bone objects for target and links. UpdateFromBase and ConvertToBase
    /// move it from and to the bone's PMX IK.
    /// </summary>
    internal class PXIK : IPXIK, ICloneable
    {
        private List<IPXIKLink> m_links;

        public PXIK()
        {
            m_links = new List<IPXIKLink>();
        }

        /// <summary>
        /// Values and links of ik; the bone objects are found later by UpdateFromBase.
        /// </summary>
        public PXIK(PmxIK ik)
            : this()
        {
            LoopCount = ik.LoopCount;
            Angle = ik.Angle;
            foreach (var lk in ik.LinkList)
            {
                m_links.Add(new PXIKLink(null, lk.Low, lk.High) { IsLimit = lk.IsLimit });
            }
        }

        /// <summary>
        /// Copies the links; target and link bones are the same objects.
        /// </summary>
        public PXIK(PXIK ik)
            : this()
        {
            Target = ik.Target;
            LoopCount = ik.LoopCount;
            Angle = ik.Angle;
            foreach (var lk in ik.m_links)
            {
                m_links.Add((IPXIKLink)((ICloneable)lk).Clone());
            }
        }

        /// <summary>
        /// Bone objects of pmx for the indices of ik; an index outside the list gives null.
        /// </summary>
        public void UpdateFromBase(PXPmx pmx, PmxIK ik)
        {
            Target = CP.SafeGet(pmx.PXBone, ik.Target);
            for (int i = 0; i < m_links.Count && i < ik.LinkList.Count; i++)
            {
                m_links[i].Bone = CP.SafeGet(pmx.PXBone, ik.LinkList[i].Bone);
            }
        }

        /// <summary>
        /// Writes the values into ik; bones not in bxTable become -1.
        /// </summary>
        public void ConvertToBase(Dictionary<IPXBone, int> bxTable, PmxIK ik)
        {
            ik.Target = (Target != null && bxTable.ContainsKey(Target)) ? bxTable[Target] : -1;
            ik.LoopCount = LoopCount;
            ik.Angle = Angle;
            ik.LinkList.Clear();
            foreach (var lk in m_links)
            {
                var link = new PmxIK.IKLink();
                link.Bone = (lk.Bone != null && bxTable.ContainsKey(lk.Bone)) ? bxTable[lk.Bone] : -1;
                link.IsLimit = lk.IsLimit;
                link.Low = lk.Low;
                link.High = lk.High;
                ik.LinkList.Add(link);
            }
        }

        public IPXBone Target { get; set; }
        public int LoopCount { get; set; }
        public float Angle { get; set; }
        public IList<IPXIKLink> Links { get { return m_links; } }

        public object Clone()
        {
            return new PXIK(this);
        }
    }
}
