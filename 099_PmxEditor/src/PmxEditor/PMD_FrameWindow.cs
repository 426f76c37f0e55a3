/*
 * Converts the PMD display frames between the fixed PMD byte layout (ToBytes/FromBytes) and a
 * stream form whose index widths come from a PmxElementFormat (ToStreamEx/FromStreamEx). Both
 * forms write all frame names first and then one flat list of (bone, frame) pairs. Reading sorts
 * those pairs back under their FrameNode, and writing flattens each node's BoneList in node order,
 * so the frames must exist before any bone entry is read. The byte form counts frames from 1 and
 * shifts expression numbers by one, while the stream form stores both as they are held.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// The PMD display frames: the expression list (1-byte count, 2-byte skin numbers), the bone
    /// frame names (1-byte count, 50 bytes each) and the bone list (4-byte count, then a 2-byte
    /// bone with the 1-byte number of its frame, counted from 1). Each frame keeps its own bones
    /// here, in file order.
    /// </summary>
    internal class PMD_FrameWindow : IBytesConvert, IPmxStreamIO
    {
        /// <summary>
        /// One bone frame: its names and the bone indices shown under it.
        /// </summary>
        public class FrameNode
        {
            public string Name;
            /// <summary>
            /// Stored in the English block of the file.
            /// </summary>
            public string NameE;
            /// <summary>
            /// Bone indices in the order they were read or added; ToBytes and ToStreamEx write them
            /// in this order.
            /// </summary>
            public List<int> BoneList = new List<int>();

            public FrameNode()
            {
                Name = "";
                NameE = "";
            }

            /// <summary>
            /// Copies the bone indices into this node's own list, so later edits to either node
            /// leave the other unchanged.
            /// </summary>
            public FrameNode(FrameNode n)
            {
                Name = n.Name;
                NameE = n.NameE;
                BoneList.AddRange(n.BoneList);
            }
        }

        const int NodeNameBytes = 50;

        /// <summary>
        /// Indices into MMD_Pmd.SkinList, which leaves out the base skin; the file counts the base
        /// skin as 0, so the numbers are one higher there.
        /// </summary>
        public List<int> ExpressionList = new List<int>();
        public List<FrameNode> NodeList = new List<FrameNode>();

        public PMD_FrameWindow()
        {
        }

        /// <summary>
        /// Deep copy: each FrameNode goes through its own copy constructor, so the new window
        /// shares no list with w.
        /// </summary>
        public PMD_FrameWindow(PMD_FrameWindow w)
        {
            ExpressionList.AddRange(w.ExpressionList);
            NodeList.Capacity = w.NodeList.Count;
            for (int i = 0; i < w.NodeList.Count; i++) NodeList.Add(new FrameNode(w.NodeList[i]));
        }

        /// <summary>
        /// FromBytes and FromStreamEx call this first, so a read replaces the current data instead
        /// of appending to it.
        /// </summary>
        public void Clear()
        {
            ExpressionList.Clear();
            NodeList.Clear();
        }

        /// <summary>
        /// The number of bone entries across all frames, written as the flat entry count; for
        /// example, frames with 3 and 2 bones give 5.
        /// </summary>
        int BoneEntryCount
        {
            get
            {
                int n = 0;
                for (int i = 0; i < NodeList.Count; i++) n += NodeList[i].BoneList.Count;
                return n;
            }
        }

        public int ByteCount
        {
            // Example: 2 expressions, 3 frames and 5 bone entries give 1 + 4 + 1 + 150 + 4 + 15 =
            // 175 bytes, which is also the initial capacity in ToBytes.
            get { return 1 + 2 * ExpressionList.Count + 1 + NodeNameBytes * NodeList.Count + 4 + 3 * BoneEntryCount; }
        }

        public byte[] ToBytes()
        {
            using (MemoryStream ms = new MemoryStream(ByteCount))
            using (BinaryWriter w = new BinaryWriter(ms))
            {
                // In this layout the expression count and the frame count are single bytes, while
                // the bone entry count is 4 bytes.
                w.Write((byte)ExpressionList.Count);
                // Adds 1 to turn a SkinList index into the file's skin number; for example, index
                // 0 is written as 1.
                for (int i = 0; i < ExpressionList.Count; i++) w.Write((ushort)(ExpressionList[i] + 1));
                w.Write((byte)NodeList.Count);
                // One 50-byte buffer is reused for every frame name, so each name takes exactly
                // NodeNameBytes in the output.
                byte[] name = new byte[NodeNameBytes];
                for (int i = 0; i < NodeList.Count; i++)
                {
                    BytesStringProc.SetString(name, NodeList[i].Name, 0, 253);
                    w.Write(name);
                }
                // This count must match the number of pairs the loop below writes; both come from
                // the same BoneLists.
                w.Write((uint)BoneEntryCount);
                for (int i = 0; i < NodeList.Count; i++)
                {
                    List<int> bones = NodeList[i].BoneList;
                    for (int j = 0; j < bones.Count; j++)
                    {
                        w.Write((ushort)bones[j]);
                        // Writes i + 1 because the file counts frames from 1, so the first frame
                        // is written as 1.
                        w.Write((byte)(i + 1));
                    }
                }
                w.Flush();
                return ms.ToArray();
            }
        }

        public void FromBytes(byte[] bytes, int startIndex)
        {
            int pos = startIndex;
            Clear();
            // pos moves forward by each field's size in file order: expression count, expressions,
            // frame count, names, entry count, entries.
            int count = bytes[pos++];
            for (int i = 0; i < count; i++)
            {
                // Subtracts 1 to undo the file's numbering; for example, skin number 1 becomes
                // SkinList index 0.
                ExpressionList.Add(BitConverter.ToUInt16(bytes, pos) - 1);
                pos += 2;
            }
            count = bytes[pos++];
            byte[] name = new byte[NodeNameBytes];
            for (int i = 0; i < count; i++)
            {
                Array.Copy(bytes, pos, name, 0, NodeNameBytes);
                FrameNode n = new FrameNode();
                n.Name = BytesStringProc.GetString(name, 0);
                NodeList.Add(n);
                pos += NodeNameBytes;
            }
            // The bone entries come after all names, so every NodeList slot they refer to already
            // exists.
            count = (int)BitConverter.ToUInt32(bytes, pos);
            pos += 4;
            for (int i = 0; i < count; i++)
            {
                int bone = BitConverter.ToUInt16(bytes, pos);
                // Turns the 1-based frame number back into a NodeList index; each bone is appended
                // to its frame in file order.
                int node = bytes[pos + 2] - 1;
                pos += 3;
                NodeList[node].BoneList.Add(bone);
            }
        }

        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            f = f ?? new PmxElementFormat(1);
            Clear();
            // Counts in the stream form are 4-byte fields, unlike the single-byte counts of the
            // byte form.
            int count = s.ReadElement_Int32(4, true);
            // Expressions are read with the width f.MorphSize and kept as stored, with no shift by
            // one.
            for (int i = 0; i < count; i++) ExpressionList.Add(s.ReadElement_Int32(f.MorphSize, false));
            count = s.ReadElement_Int32(4, true);
            for (int i = 0; i < count; i++)
            {
                FrameNode n = new FrameNode();
                n.Name = s.ReadString((int)f.StringEnc);
                n.NameE = s.ReadString((int)f.StringEnc);
                NodeList.Add(n);
            }
            // Bone entries as in the file: the bone and the number of its frame (from 0 here).
            count = s.ReadElement_Int32(4, true);
            for (int i = 0; i < count; i++)
            {
                int bone = s.ReadElement_Int32(f.BoneSize, true);
                // The frame number is read with the width f.MaterialSize, the same width
                // ToStreamEx writes; entries whose frame number falls outside NodeList are
                // dropped.
                int node = s.ReadElement_Int32(f.MaterialSize, false);
                if (0 <= node && node < NodeList.Count) NodeList[node].BoneList.Add(bone);
            }
        }

        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            f = f ?? new PmxElementFormat(1);
            s.WriteElement_Int32(ExpressionList.Count, 4, true);
            for (int i = 0; i < ExpressionList.Count; i++) s.WriteElement_Int32(ExpressionList[i], f.MorphSize, false);
            s.WriteElement_Int32(NodeList.Count, 4, true);
            for (int i = 0; i < NodeList.Count; i++)
            {
                s.WriteString(NodeList[i].Name, (int)f.StringEnc);
                s.WriteString(NodeList[i].NameE, (int)f.StringEnc);
            }
            s.WriteElement_Int32(BoneEntryCount, 4, true);
            for (int i = 0; i < NodeList.Count; i++)
            {
                List<int> bones = NodeList[i].BoneList;
                for (int j = 0; j < bones.Count; j++)
                {
                    s.WriteElement_Int32(bones[j], f.BoneSize, true);
                    // Writes the 0-based frame index i, which FromStreamEx reads straight back as
                    // a NodeList index.
                    s.WriteElement_Int32(i, f.MaterialSize, false);
                }
            }
        }
    }
}
