using System;
using System.Collections.Generic;
using PmxLib;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// The IK of one PMX bone seen as a PMD IK entry: IK is the index of the bone holding it,
    /// Target and Links are bone indices, LimitOnce is a quarter of the PMX angle. Links is kept
    /// as its own list; WriteBase rebuilds the PMX link list from it, keeping the existing link
    /// objects (with their limits) while the count stays the same.
    /// </summary>
    internal class PEIK : PmxIK, IPEIK, ICloneable
    {
        private int m_ik;
        private List<int> m_links;

        public PEIK()
            : base()
        {
            m_links = new List<int>();
        }

        public PEIK(PmxIK ik)
            : base(ik)
        {
            ReadBase();
        }

        public PEIK(PEIK ik)
            : base(ik)
        {
            m_ik = ik.m_ik;
            m_links = new List<int>(ik.m_links);
        }

        internal void ReadBase()
        {
            m_links = new List<int>(LinkList.Count);
            foreach (var lk in LinkList)
            {
                m_links.Add(lk.Bone);
            }
        }

        internal void WriteBase()
        {
            if (LinkList.Count != m_links.Count)
            {
                LinkList.Clear();
                for (int i = 0; i < m_links.Count; i++)
                {
                    LinkList.Add(new IKLink());
                }
            }
            for (int i = 0; i < m_links.Count; i++)
            {
                LinkList[i].Bone = m_links[i];
            }
        }

        int IPEIK.IK
        {
            get { return m_ik; }
            set { m_ik = value; }
        }

        int IPEIK.Target
        {
            get { return Target; }
            set { Target = value; }
        }

        IList<int> IPEIK.Links
        {
            get { return m_links; }
        }

        int IPEIK.LoopCount
        {
            get { return LoopCount; }
            set { LoopCount = value; }
        }

        float IPEIK.LimitOnce
        {
            get { return Angle * 0.25f; }
            set { Angle = value * 4f; }
        }

        object ICloneable.Clone()
        {
            return new PEIK(this);
        }
    }
}
