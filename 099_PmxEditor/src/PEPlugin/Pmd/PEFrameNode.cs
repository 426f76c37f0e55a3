/*
 * Presents a PmxNode as a list of bone indices. ReadBase collects the index of each bone entry
 * into m_bones, which plugins edit through Bones. WriteBase clears ElementList and adds one bone
 * entry per index in the same order, duplicates included.
 */
using System;
using System.Collections.Generic;
using PmxLib;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// A PMX display frame seen as a PMD bone frame: Bones are the bone indices of its entries.
    /// WriteBase replaces the entries with bone entries for Bones.
    /// </summary>
    internal class PEFrameNode : PmxNode, IPEFrameBone, ICloneable
    {
        private List<int> m_bones;

        public PEFrameNode()
            : base()
        {
            ReadBase();
        }

        public PEFrameNode(PmxNode n)
            : base(n, true)
        {
            ReadBase();
        }

        public PEFrameNode(PEFrameNode n)
            : base(n, true)
        {
            // Copies the index list, so editing the clone's Bones leaves the source's list alone.
            m_bones = new List<int>(n.m_bones);
        }

        protected virtual void ReadBase()
        {
            m_bones = new List<int>();
            foreach (var e in ElementList)
            {
                // Entries of other types, such as morph entries, are skipped here and so are gone
                // after the next WriteBase.
                if (e.ElementType == ElementType.Bone)
                {
                    m_bones.Add(e.Index);
                }
            }
        }

        internal virtual void WriteBase()
        {
            ElementList.Clear();
            foreach (int b in m_bones)
            {
                ElementList.Add(new NodeElement() { ElementType = ElementType.Bone, Index = b });
            }
        }

        string IPEFrameBone.Name
        {
            get { return Name; }
            set { Name = value; }
        }

        string IPEFrameBone.NameE
        {
            get { return NameE; }
            set { NameE = value; }
        }

        IList<int> IPEFrameBone.Bones
        {
            get { return m_bones; }
        }

        object ICloneable.Clone()
        {
            return new PEFrameNode(this);
        }
    }
}
