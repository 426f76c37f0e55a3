/*
 * A display frame holds its names, a system-frame flag and an ordered list of entries, each naming
 * a bone or a morph by index. FromStreamEx reads the names, a one-byte flag and a 4-byte count,
 * then one entry after another, then the base class's CID. ToStreamEx writes the same layout. An
 * entry's index width depends on its kind, so each entry reads and writes its kind before its
 * index. Copies clone every entry, but an entry's RefBone and RefMorph still point to the same
 * objects as in the source.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace PmxLib
{
    /// <summary>
    /// A display frame: names, whether it is one of the two system frames (root and
    /// expressions), and its bone and morph entries.
    /// </summary>
    public class PmxNode : PmxIDObject, IPmxStreamIO, ICloneable, INXName
    {
        /// <summary>
        /// Entry kind as numbered in the file.
        /// </summary>
        public enum ElementType
        {
            /// <summary>
            /// These values are the kind byte stored before each entry's index.
            /// </summary>
            Bone = 0,
            Morph = 1,

            BoneIndex = Bone,
            bone = Bone,
            BONE = Bone,
            FxBone = Bone,
            MorphIndex = Morph,
            morph = Morph,
            MORPH = Morph,
            FxMorph = Morph,
        }

        /// <summary>
        /// A bone or morph entry of a frame.
        /// </summary>
        public class NodeElement : ICloneable
        {
            public ElementType ElementType;
            /// <summary>
            /// Index -1 marks an entry with no target yet.
            /// </summary>
            public int Index;
            /// <summary>
            /// RefBone and RefMorph are never read or written here; only the copy methods carry
            /// them across.
            /// </summary>
            public PmxBone RefBone;
            public PmxMorph RefMorph;

            public NodeElement()
            {
                ElementType = ElementType.Bone;
                Index = -1;
            }

            public NodeElement(NodeElement e)
            {
                FromNodeElement(e);
            }

            public static NodeElement MorphElement(int index)
            {
                // Builds a morph entry. All other fields keep the defaults of the parameterless
                // constructor.
                return new NodeElement() { ElementType = ElementType.Morph, Index = index };
            }

            public void FromNodeElement(NodeElement e)
            {
                ElementType = e.ElementType;
                Index = e.Index;
                // Copies the references only, so the copy and the original point to the same bone
                // and morph objects.
                RefBone = e.RefBone;
                RefMorph = e.RefMorph;
            }

            public NodeElement Clone()
            {
                return new NodeElement(this);
            }

            object ICloneable.Clone()
            {
                return Clone();
            }

            internal void FromStreamEx(Stream s, PmxElementFormat f)
            {
                ElementType = (ElementType)s.ReadElement_Int32(1, false);
                // The kind just read picks the index width: 0 (Bone) uses BoneSize, and any other
                // value, such as 1, uses MorphSize. The index is read as signed.
                Index = s.ReadElement_Int32(ElementType == ElementType.Bone ? f.BoneSize : f.MorphSize, true);
            }

            internal void ToStreamEx(Stream s, PmxElementFormat f)
            {
                s.WriteElement_Int32((int)ElementType, 1, false);
                // The same width rule as FromStreamEx, so a kind and index pair written here reads
                // back the same.
                s.WriteElement_Int32(Index, ElementType == ElementType.Bone ? f.BoneSize : f.MorphSize, true);
            }
        }

        public string Name;
        public string NameE;
        /// <summary>
        /// Stored as a single bool in the file, right after the English name.
        /// </summary>
        public bool SystemNode;
        public List<NodeElement> ElementList = new List<NodeElement>();

        public string NXName
        {
            get { return Name; }
        }

        public PmxNode()
        {
            Name = "";
            NameE = "";
            SystemNode = false;
        }

        /// <summary>
        /// A copy of n with copies of its entries; with id false the copy gets an ID of its own.
        /// </summary>
        public PmxNode(PmxNode n, bool id)
            : this()
        {
            FromPmxNode(n, id);
        }

        public void FromPmxNode(PmxNode n, bool id)
        {
            Name = n.Name;
            NameE = n.NameE;
            SystemNode = n.SystemNode;
            // Each entry is cloned, so editing an entry of the copy does not change the source
            // frame.
            var list = new List<NodeElement>(n.ElementList.Count);
            foreach (var e in n.ElementList)
            {
                list.Add(e.Clone());
            }
            ElementList = list;
            // Only when id is true does the ID state come from n; otherwise the frame keeps the ID
            // it already has.
            if (id)
            {
                FromIDObject(n);
            }
        }

        public PmxNode Clone()
        {
            return new PmxNode(this, true);
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            f = f ?? new PmxElementFormat();
            Name = PmxStreamHelper.ReadString(s, f);
            NameE = PmxStreamHelper.ReadString(s, f);
            SystemNode = PmxStreamHelper.ReadElement_Bool(s);
            // The entry count is stored as a 4-byte signed integer.
            int n = s.ReadElement_Int32(4, true);
            ElementList = new List<NodeElement>(n);
            for (int i = 0; i < n; i++)
            {
                var e = new NodeElement();
                e.FromStreamEx(s, f);
                ElementList.Add(e);
            }
            // The CID comes after the entries, and WriteCID in ToStreamEx must stay at the same
            // position.
            ReadCID(s, f);
        }

        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            f = f ?? new PmxElementFormat();
            PmxStreamHelper.WriteString(s, Name, f);
            PmxStreamHelper.WriteString(s, NameE, f);
            PmxStreamHelper.WriteElement_Bool(s, SystemNode);
            s.WriteElement_Int32(ElementList.Count, 4, true);
            foreach (var e in ElementList)
            {
                e.ToStreamEx(s, f);
            }
            WriteCID(s, f);
        }
    }
}
