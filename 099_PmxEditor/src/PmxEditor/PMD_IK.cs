/*
 * Holds one PMD IK entry: the IK bone, its target, the loop count, the per-step limit and the link
 * bones. It converts to the PMD byte layout or to a stream whose bone index width comes from
 * PmxElementFormat. The two forms differ in field order and size. The byte form puts a 1-byte link
 * count before a 2-byte loop count, while the stream form writes a 4-byte loop count, the limit
 * and then a 4-byte link count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// PMD IK: the IK bone, its target bone, the link count (1 byte), the loop count, the angle
    /// limit per step, then the link bones (2 bytes each).
    /// </summary>
    internal class PMD_IK : IBytesConvert, IPmxStreamIO
    {
        /// <summary>
        /// ik(2) + target(2) + link count(1) + loop count(2) + limit(4); the links follow.
        /// </summary>
        const int HeadBytes = 11;

        public int IK;
        public int Target;
        public int LoopCount;
        public float LimitOnce;
        public List<int> LinkList = new List<int>();

        public PMD_IK()
        {
        }

        /// <summary>
        /// Copies the link indices into this object's own list, so the copy's links can change
        /// independently.
        /// </summary>
        public PMD_IK(PMD_IK ik)
        {
            IK = ik.IK;
            Target = ik.Target;
            LoopCount = ik.LoopCount;
            LimitOnce = ik.LimitOnce;
            LinkList.AddRange(ik.LinkList);
        }

        public int ByteCount
        {
            // Example: 3 links give 11 + 6 = 17 bytes.
            get { return HeadBytes + 2 * LinkList.Count; }
        }

        public byte[] ToBytes()
        {
            using (MemoryStream ms = new MemoryStream(ByteCount))
            using (BinaryWriter w = new BinaryWriter(ms))
            {
                w.Write((ushort)IK);
                w.Write((ushort)Target);
                // The link count sits between the target and the loop count, although the links
                // themselves follow the limit.
                w.Write((byte)LinkList.Count);
                w.Write((ushort)LoopCount);
                w.Write(LimitOnce);
                for (int i = 0; i < LinkList.Count; i++) w.Write((ushort)LinkList[i]);
                w.Flush();
                return ms.ToArray();
            }
        }

        public void FromBytes(byte[] bytes, int startIndex)
        {
            int pos = startIndex;
            // Bone numbers are taken as plain unsigned 16-bit values; unlike PMD_Bone, 0xFFFF is
            // not mapped to -1 here.
            IK = BitConverter.ToUInt16(bytes, pos);
            Target = BitConverter.ToUInt16(bytes, pos + 2);
            // The count comes from the byte at offset 4, before the loop count, and the links
            // start after the 11-byte head.
            int count = bytes[pos + 4];
            LoopCount = BitConverter.ToUInt16(bytes, pos + 5);
            LimitOnce = BitConverter.ToSingle(bytes, pos + 7);
            pos += HeadBytes;
            // Cleared so a read replaces any earlier links instead of adding to them.
            LinkList.Clear();
            for (int i = 0; i < count; i++)
            {
                LinkList.Add(BitConverter.ToUInt16(bytes, pos));
                pos += 2;
            }
        }

        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            f = f ?? new PmxElementFormat(1);
            IK = s.ReadElement_Int32(f.BoneSize, true);
            Target = s.ReadElement_Int32(f.BoneSize, true);
            // The loop count is a 4-byte field in the stream form, against 2 bytes in the byte
            // form.
            LoopCount = s.ReadElement_Int32(4, true);
            LimitOnce = s.ReadElement_Float();
            // Here the link count comes after the limit, just before the links it counts.
            int count = s.ReadElement_Int32(4, true);
            LinkList.Clear();
            for (int i = 0; i < count; i++) LinkList.Add(s.ReadElement_Int32(f.BoneSize, true));
        }

        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            f = f ?? new PmxElementFormat(1);
            s.WriteElement_Int32(IK, f.BoneSize, true);
            s.WriteElement_Int32(Target, f.BoneSize, true);
            s.WriteElement_Int32(LoopCount, 4, true);
            s.WriteElement_Float(LimitOnce);
            s.WriteElement_Int32(LinkList.Count, 4, true);
            for (int i = 0; i < LinkList.Count; i++) s.WriteElement_Int32(LinkList[i], f.BoneSize, true);
        }
    }
}
