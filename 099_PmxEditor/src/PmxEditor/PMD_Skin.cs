/*
 * Holds one PMD vertex morph and converts it to the PMD byte layout or to a stream form. Both
 * forms write the header fields first and then the SkinVertex entries in list order. In the byte
 * form the header is name, count and category; in the stream form it is name, English name,
 * category and then count. Indices are kept exactly as they are stored, with no translation in
 * this class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PmxLib;
using SlimDX;

namespace PmxEditor
{
    /// <summary>
    /// PMD skin (vertex morph): name (20 bytes), entry count, category (1 byte: 0 base, 1 eyebrow,
    /// 2 eye, 3 lip, 4 other) and the entries (4-byte index, offset). The file's skin 0 is the base
    /// skin, whose entries hold model vertex indices with their positions; the other skins index
    /// into the base skin. MMD_Pmd converts between that and model vertex indices.
    /// </summary>
    internal class PMD_Skin : IBytesConvert, IPmxStreamIO
    {
        /// <summary>
        /// One morph entry: an index and the offset vector that goes with it.
        /// </summary>
        public class SkinVertex
        {
            /// <summary>
            /// index(4) + offset(12)
            /// </summary>
            public const int UnitBytes = 16;

            public int Index;
            public Vector3 Offset;

            public SkinVertex()
            {
            }

            public SkinVertex(int index, Vector3 offset)
            {
                Index = index;
                Offset = offset;
            }

            /// <summary>
            /// Chains to the two-argument constructor, so a copy holds the same index and offset.
            /// </summary>
            public SkinVertex(SkinVertex v)
                : this(v.Index, v.Offset)
            {
            }
        }

        const int NameBytes = 20;
        /// <summary>
        /// name(20) + count(4) + category(1); the entries follow.
        /// </summary>
        const int HeadBytes = 25;

        public string Name;
        /// <summary>
        /// Stored in the English block of the file.
        /// </summary>
        public string NameE;
        public int Category;
        public List<SkinVertex> VertexList = new List<SkinVertex>();

        public PMD_Skin()
        {
            Name = "";
            NameE = "";
            // New skins start in category 4.
            Category = 4;
        }

        public PMD_Skin(PMD_Skin skin)
        {
            Name = skin.Name;
            NameE = skin.NameE;
            Category = skin.Category;
            // Each entry is copied into a new SkinVertex, so editing the copy's entries leaves the
            // source unchanged.
            VertexList.Capacity = skin.VertexList.Count;
            for (int i = 0; i < skin.VertexList.Count; i++) VertexList.Add(new SkinVertex(skin.VertexList[i]));
        }

        public int ByteCount
        {
            // Example: 10 entries give 25 + 160 = 185 bytes.
            get { return HeadBytes + SkinVertex.UnitBytes * VertexList.Count; }
        }

        public byte[] ToBytes()
        {
            using (MemoryStream ms = new MemoryStream(ByteCount))
            using (BinaryWriter w = new BinaryWriter(ms))
            {
                byte[] name = new byte[NameBytes];
                BytesStringProc.SetString(name, Name, 0, 253);
                w.Write(name);
                // In the byte form the count comes before the category.
                w.Write((uint)VertexList.Count);
                w.Write((byte)Category);
                for (int i = 0; i < VertexList.Count; i++)
                {
                    SkinVertex v = VertexList[i];
                    // The index is written as an unsigned 4-byte value; FromBytes reads it back
                    // with ToUInt32.
                    w.Write((uint)v.Index);
                    w.Write(v.Offset.X); w.Write(v.Offset.Y); w.Write(v.Offset.Z);
                }
                w.Flush();
                return ms.ToArray();
            }
        }

        public void FromBytes(byte[] bytes, int startIndex)
        {
            int pos = startIndex;
            byte[] name = new byte[NameBytes];
            Array.Copy(bytes, pos, name, 0, NameBytes);
            Name = BytesStringProc.GetString(name, 0);
            pos += NameBytes;
            // The 4-byte unsigned count is cast to int, and it sets how many 16-byte entries
            // follow the 1-byte category.
            int count = (int)BitConverter.ToUInt32(bytes, pos);
            pos += 4;
            Category = bytes[pos];
            pos += 1;
            // Cleared so a read replaces earlier entries instead of adding to them.
            VertexList.Clear();
            for (int i = 0; i < count; i++)
            {
                int index = (int)BitConverter.ToUInt32(bytes, pos);
                // The offset's floats sit at +4, +8 and +12 from the entry start, and pos then
                // moves on by 16.
                Vector3 offset = new Vector3(BitConverter.ToSingle(bytes, pos + 4), BitConverter.ToSingle(bytes, pos + 8), BitConverter.ToSingle(bytes, pos + 12));
                VertexList.Add(new SkinVertex(index, offset));
                pos += SkinVertex.UnitBytes;
            }
        }

        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            f = f ?? new PmxElementFormat(1);
            Name = s.ReadString((int)f.StringEnc);
            NameE = s.ReadString((int)f.StringEnc);
            // In the stream form the category comes before the count, the reverse of the byte
            // form.
            Category = s.ReadElement_Int32(1, false);
            int count = s.ReadElement_Int32(4, true);
            VertexList.Clear();
            for (int i = 0; i < count; i++)
            {
                // Indices use the width f.VertexSize, the same width ToStreamEx writes.
                int index = s.ReadElement_Int32(f.VertexSize, false);
                VertexList.Add(new SkinVertex(index, s.ReadElement_Vector3()));
            }
        }

        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            f = f ?? new PmxElementFormat(1);
            s.WriteString(Name, (int)f.StringEnc);
            s.WriteString(NameE, (int)f.StringEnc);
            s.WriteElement_Int32(Category, 1, false);
            s.WriteElement_Int32(VertexList.Count, 4, true);
            for (int i = 0; i < VertexList.Count; i++)
            {
                s.WriteElement_Int32(VertexList[i].Index, f.VertexSize, false);
                s.WriteElement_Vector3(VertexList[i].Offset);
            }
        }
    }
}
