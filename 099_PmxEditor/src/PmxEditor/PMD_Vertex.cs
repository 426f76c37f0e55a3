/*
 * Holds one PMD vertex and converts it to and from a 38-byte little-endian record (BinaryWriter
 * and BinaryReader) or stream elements. ToBytes and FromBytes write and read the fields in the
 * same fixed order, so a record read back gives the same vertex. The stream methods use that order
 * too, but the bone index width comes from the element format.
 */
using System;
using System.IO;
using PmxLib;
using SlimDX;

namespace PmxEditor
{
    /// <summary>
    /// PMD vertex: position, normal, UV, two bones (2 bytes each), the weight of the first bone in
    /// percent (1 byte) and the no-edge flag (1 byte).
    /// </summary>
    internal class PMD_Vertex : IBytesConvert, IPmxStreamIO
    {
        /// <summary>
        /// position(12) + normal(12) + uv(8) + bones(2*2) + weight(1) + edge flag(1)
        /// </summary>
        public static readonly int UnitBytes = 38;

        public Vector3 Position;
        public Vector3 Normal;
        public Vector2 UV;
        /// <summary>
        /// A fresh two-slot array per instance; the copy constructor copies its elements, so two
        /// vertices never share it.
        /// </summary>
        public int[] Bone = new int[2];
        /// <summary>
        /// Weight of Bone[0] in percent (0..100); Bone[1] gets the rest.
        /// </summary>
        public int Weight;
        public bool NonEdgeFlag;

        public PMD_Vertex()
        {
            // 100 gives the whole weight to Bone[0], so a new vertex follows one bone only.
            Weight = 100;
        }

        public PMD_Vertex(PMD_Vertex v)
        {
            Position = v.Position;
            Normal = v.Normal;
            UV = v.UV;
            Bone[0] = v.Bone[0];
            Bone[1] = v.Bone[1];
            Weight = v.Weight;
            NonEdgeFlag = v.NonEdgeFlag;
        }

        public int ByteCount
        {
            get { return UnitBytes; }
        }

        public byte[] ToBytes()
        {
            using (MemoryStream ms = new MemoryStream(UnitBytes))
            using (BinaryWriter w = new BinaryWriter(ms))
            {
                w.Write(Position.X); w.Write(Position.Y); w.Write(Position.Z);
                w.Write(Normal.X); w.Write(Normal.Y); w.Write(Normal.Z);
                w.Write(UV.X); w.Write(UV.Y);
                // Bone indices go out as unsigned 16-bit values; an index of 65536 or more keeps
                // only its low 16 bits, and -1 becomes 65535.
                w.Write((ushort)Bone[0]);
                w.Write((ushort)Bone[1]);
                // Only the low byte of Weight is written, so values above 255 wrap.
                w.Write((byte)Weight);
                w.Write((byte)(NonEdgeFlag ? 1 : 0));
                w.Flush();
                return ms.ToArray();
            }
        }

        public void FromBytes(byte[] bytes, int startIndex)
        {
            // The stream covers exactly UnitBytes from startIndex; fewer bytes left in the array
            // make the MemoryStream constructor throw.
            using (BinaryReader r = new BinaryReader(new MemoryStream(bytes, startIndex, UnitBytes)))
            {
                Position = new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
                Normal = new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
                UV = new Vector2(r.ReadSingle(), r.ReadSingle());
                Bone[0] = r.ReadUInt16();
                Bone[1] = r.ReadUInt16();
                Weight = r.ReadByte();
                // Any nonzero byte counts as set, not only 1.
                NonEdgeFlag = r.ReadByte() != 0;
            }
        }

        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            f = f ?? new PmxElementFormat(1);
            Position = s.ReadElement_Vector3();
            Normal = s.ReadElement_Vector3();
            UV = s.ReadElement_Vector2();
            // Bone indices are read signed at the format's BoneSize, while weight and flag are
            // always one unsigned byte each.
            Bone[0] = s.ReadElement_Int32(f.BoneSize, true);
            Bone[1] = s.ReadElement_Int32(f.BoneSize, true);
            Weight = s.ReadElement_Int32(1, false);
            NonEdgeFlag = s.ReadElement_Int32(1, false) != 0;
        }

        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            f = f ?? new PmxElementFormat(1);
            s.WriteElement_Vector3(Position);
            s.WriteElement_Vector3(Normal);
            s.WriteElement_Vector2(UV);
            s.WriteElement_Int32(Bone[0], f.BoneSize, true);
            s.WriteElement_Int32(Bone[1], f.BoneSize, true);
            s.WriteElement_Int32(Weight, 1, false);
            s.WriteElement_Int32(NonEdgeFlag ? 1 : 0, 1, false);
        }
    }
}
