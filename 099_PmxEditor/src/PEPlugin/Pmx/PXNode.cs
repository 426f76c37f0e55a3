/*
 * Presents a PMX display frame to plugins, keeping a list of entry objects alongside the inherited
 * ElementList of index-based elements. UpdateFromBase builds one bone or morph entry for each
 * element. ConvertToBase rebuilds ElementList from the entries through bone and morph tables. The
 * two lists agree only right after one of those calls.
 */
using System;
using System.Collections.Generic;
using PmxLib;
using PEPlugin.Pmd;

namespace PEPlugin.Pmx
{
    /// <summary>
    /// A display frame as plugins see it: entries holding bone or morph objects. UpdateFromBase
    /// builds them from the PMX entries, ConvertToBase writes them back with indices, leaving out
    /// entries whose object is not in the model.
    /// </summary>
    internal class PXNode : PEFrameNode, IPXNode
    {
        private List<IPXNodeItem> m_items;

        public PXNode()
            : base()
        {
            m_items = new List<IPXNodeItem>();
        }

        public PXNode(PmxNode n)
            : base(n)
        {
            m_items = new List<IPXNodeItem>();
        }

        /// <summary>
        /// Copies the entries; their bones and morphs are the same objects.
        /// </summary>
        public PXNode(PXNode n)
            : base(n)
        {
            // New entries are built for each kind. An entry that reports neither bone nor morph is
            // not copied.
            m_items = new List<IPXNodeItem>(n.m_items.Count);
            foreach (var item in n.m_items)
            {
                if (item.IsBone)
                {
                    m_items.Add(new PXBoneNodeItem(item.BoneItem.Bone));
                }
                else if (item.IsMorph)
                {
                    m_items.Add(new PXMorphNodeItem(item.MorphItem.Morph));
                }
            }
        }

        public void UpdateFromBase(PXPmx pmx)
        {
            m_items.Clear();
            foreach (var e in ElementList)
            {
                // Any element that is not a bone is treated as a morph, and its index is looked up
                // in the morph list.
                if (e.ElementType == ElementType.Bone)
                {
                    // Every element gets an entry, even when the lookup finds no object, so the
                    // entries keep the element order.
                    m_items.Add(new PXBoneNodeItem(CP.SafeGet(pmx.PXBone, e.Index)));
                }
                else
                {
                    m_items.Add(new PXMorphNodeItem(CP.SafeGet(pmx.PXMorph, e.Index)));
                }
            }
        }

        public void ConvertToBase(Dictionary<IPXBone, int> bxTable, Dictionary<IPXMorph, int> mxTable)
        {
            // Cleared first. An entry whose object is null or missing from its table is skipped
            // rather than written, so ElementList can end up shorter than Items.
            ElementList.Clear();
            foreach (var item in m_items)
            {
                if (item.IsBone)
                {
                    var b = item.BoneItem.Bone;
                    if (b != null && bxTable.ContainsKey(b))
                    {
                        ElementList.Add(new NodeElement() { ElementType = ElementType.Bone, Index = bxTable[b] });
                    }
                }
                else if (item.IsMorph)
                {
                    var m = item.MorphItem.Morph;
                    if (m != null && mxTable.ContainsKey(m))
                    {
                        // Morph elements are made through NodeElement.MorphElement, while bone
                        // elements are built with an initializer.
                        ElementList.Add(NodeElement.MorphElement(mxTable[m]));
                    }
                }
            }
        }

        string IPXNode.Name
        {
            get { return Name; }
            set { Name = value; }
        }

        string IPXNode.NameE
        {
            get { return NameE; }
            set { NameE = value; }
        }

        IList<IPXNodeItem> IPXNode.Items
        {
            get { return m_items; }
        }

        /// <summary>
        /// The public Clone returns the PXNode type and hides the base one, while the ICloneable
        /// version serves callers holding the interface. Both go through the copy constructor.
        /// </summary>
        public new PXNode Clone()
        {
            return new PXNode(this);
        }

        object ICloneable.Clone()
        {
            return new PXNode(this);
        }
    }
}
