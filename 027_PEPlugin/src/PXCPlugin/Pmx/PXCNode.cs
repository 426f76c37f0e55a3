using System;
using System.Collections.Generic;
using PEPlugin.Pmx;

namespace PXCPlugin.Pmx
{
    /// <summary>
    /// Display frame holding bone and morph items. IsSystem marks the root and expression frames.
    /// </summary>
    internal class PXCNode : IPXNode, ICloneable
    {
        public PXCNode()
        {
            Name = "";
            NameE = "";
            PXItems = new List<IPXNodeItem>();
        }

        /// <summary>
        /// Copies the names, the system flag and every item; the items still point at the bones
        /// and morphs of n.
        /// </summary>
        public PXCNode(PXCNode n)
        {
            Name = n.Name;
            NameE = n.NameE;
            IsSystem = n.IsSystem;
            PXItems = new List<IPXNodeItem>(n.PXItems.Count);
            for (int i = 0; i < n.PXItems.Count; i++)
            {
                IPXNodeItem ni = n.PXItems[i];
                if (ni.IsBone)
                {
                    PXCBoneNodeItem bi = new PXCBoneNodeItem();
                    bi.Bone = ni.BoneItem.Bone;
                    PXItems.Add(bi);
                }
                else if (ni.IsMorph)
                {
                    PXCMorphNodeItem mi = new PXCMorphNodeItem();
                    mi.Morph = ni.MorphItem.Morph;
                    PXItems.Add(mi);
                }
            }
        }

        public string Name { get; set; }
        public string NameE { get; set; }
        public bool IsSystem { get; set; }

        public List<IPXNodeItem> PXItems { get; private set; }
        public IList<IPXNodeItem> Items { get { return PXItems; } }

        public PXCNode Clone()
        {
            return new PXCNode(this);
        }

        object ICloneable.Clone()
        {
            return new PXCNode(this);
        }
    }
}
