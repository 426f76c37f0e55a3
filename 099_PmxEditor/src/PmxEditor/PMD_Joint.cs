/*
 * Holds one PMD physics joint between two bodies and converts it to the fixed 124-byte PMD layout
 * or to a stream form. All eight vectors move in and out as one array through the private Vectors
 * property. That array fixes the single field order used for both reading and writing: position,
 * rotation, move low/high, angle low/high, move spring, rotation spring. The body indices are
 * 4-byte ints in the byte form and are f.BodySize wide in the stream form.
 */
using System;
using System.IO;
using PmxLib;
using SlimDX;

namespace PmxEditor
{
    /// <summary>
    /// PMD joint: name (20 bytes), the two bodies (4 bytes each), position, rotation, the move and
    /// angle limits (low, high) and the move and rotation spring constants.
    /// </summary>
    internal class PMD_Joint : IBytesConvert, IPmxStreamIO
    {
        const int NameBytes = 20;

        /// <summary>
        /// name(20) + bodies(8) + eight vectors(96)
        /// </summary>
        public static readonly int UnitBytes = 124;

        public string Name;
        public int BodyA;
        public int BodyB;
        public Vector3 Position;
        public Vector3 Rotation;
        public Vector3 Limit_MoveLow;
        public Vector3 Limit_MoveHigh;
        public Vector3 Limit_AngleLow;
        public Vector3 Limit_AngleHigh;
        public Vector3 SpConst_Move;
        public Vector3 SpConst_Rotate;

        public PMD_Joint()
        {
            Name = "";
        }

        /// <summary>
        /// Vector3 is a struct, so each assignment copies the value and the two joints share
        /// nothing.
        /// </summary>
        public PMD_Joint(PMD_Joint j)
        {
            Name = j.Name;
            BodyA = j.BodyA;
            BodyB = j.BodyB;
            Position = j.Position;
            Rotation = j.Rotation;
            Limit_MoveLow = j.Limit_MoveLow;
            Limit_MoveHigh = j.Limit_MoveHigh;
            Limit_AngleLow = j.Limit_AngleLow;
            Limit_AngleHigh = j.Limit_AngleHigh;
            SpConst_Move = j.SpConst_Move;
            SpConst_Rotate = j.SpConst_Rotate;
        }

        /// <summary>
        /// The getter builds a new array on each call, so changing its elements does not change the
        /// joint. The setter assigns by position and reads slots 0 to 7.
        /// </summary>
        Vector3[] Vectors
        {
            get { return new Vector3[] { Position, Rotation, Limit_MoveLow, Limit_MoveHigh, Limit_AngleLow, Limit_AngleHigh, SpConst_Move, SpConst_Rotate }; }
            set
            {
                Position = value[0];
                Rotation = value[1];
                Limit_MoveLow = value[2];
                Limit_MoveHigh = value[3];
                Limit_AngleLow = value[4];
                Limit_AngleHigh = value[5];
                SpConst_Move = value[6];
                SpConst_Rotate = value[7];
            }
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
                byte[] name = new byte[NameBytes];
                BytesStringProc.SetString(name, Name, 0, 253);
                w.Write(name);
                // The bodies are written as 4-byte signed ints, matching ReadInt32 in FromBytes.
                w.Write(BodyA);
                w.Write(BodyB);
                // The eight vectors at 12 bytes each give 96 bytes, and with the 20-byte name and
                // the 8 body bytes the total is 124.
                foreach (Vector3 v in Vectors)
                {
                    w.Write(v.X); w.Write(v.Y); w.Write(v.Z);
                }
                w.Flush();
                return ms.ToArray();
            }
        }

        public void FromBytes(byte[] bytes, int startIndex)
        {
            // The stream is limited to UnitBytes from startIndex, so the array must hold 124 bytes
            // from there.
            using (BinaryReader r = new BinaryReader(new MemoryStream(bytes, startIndex, UnitBytes)))
            {
                Name = BytesStringProc.GetString(r.ReadBytes(NameBytes), 0);
                BodyA = r.ReadInt32();
                BodyB = r.ReadInt32();
                Vector3[] v = new Vector3[8];
                for (int i = 0; i < v.Length; i++) v[i] = new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
                // The setter spreads the array over the fields in the same order the getter packs
                // them, keeping reads and writes symmetric.
                Vectors = v;
            }
        }

        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            f = f ?? new PmxElementFormat(1);
            Name = s.ReadString((int)f.StringEnc);
            // Both bodies use the width f.BodySize, the same width ToStreamEx writes.
            BodyA = s.ReadElement_Int32(f.BodySize, false);
            BodyB = s.ReadElement_Int32(f.BodySize, false);
            Vector3[] v = new Vector3[8];
            for (int i = 0; i < v.Length; i++) v[i] = s.ReadElement_Vector3();
            Vectors = v;
        }

        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            f = f ?? new PmxElementFormat(1);
            s.WriteString(Name, (int)f.StringEnc);
            s.WriteElement_Int32(BodyA, f.BodySize, false);
            s.WriteElement_Int32(BodyB, f.BodySize, false);
            // Writes the vectors in the order of the Vectors getter, which FromStreamEx reads back
            // slot by slot.
            foreach (Vector3 v in Vectors) s.WriteElement_Vector3(v);
        }
    }
}
