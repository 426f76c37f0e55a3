/*
 * Loads and saves motion files: the constructor reads the whole file into a memory stream and
 * FromStream parses it, while ToBytes runs ToStream on a new memory stream. Parsing checks the
 * header to pick the model-name width, clears the six key lists, then fills them section by
 * section in the fixed order bones, morphs, cameras, lights, self shadow, display/IK, stopping
 * quietly before any section whose count is missing. Saving always writes the current header, a
 * 20-byte model name and all six sections with their counts, empty ones included. ReadBoneIpl and
 * BoneIplBytes convert between the 64-byte bone interpolation block and the four curves plus the
 * physics flag, and ReadString and WriteString handle every fixed-size name field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// Motion file (.vmd). Layout, all numbers little-endian, names in Shift-JIS padded with 0:
    /// header (30 bytes), model name (20 bytes; 10 in the old "file" version), then sections of a
    /// 4-byte count followed by the keys: bones (111 bytes each), morphs (23), cameras (61),
    /// lights (28), self shadow (9), display/IK (variable). Files may end after any section;
    /// missing sections stay empty.
    /// </summary>
    public class Vmd
    {
        private const string Header2 = "Vocaloid Motion Data 0002";
        private const string Header1 = "Vocaloid Motion Data file";
        private const int HeaderBytes = 30;
        private const int ModelNameBytes = 20;
        private const int ModelNameBytes1 = 10;
        private const int BoneNameBytes = 15;
        private const int MorphNameBytes = 15;
        private const int IKNameBytes = 20;

        /// <summary>
        /// Interpolation bytes 2 and 3 of a bone key hold these values when the key switches the
        /// bone's physics off; the bytes they replace are kept in the second row.
        /// </summary>
        private const byte PhysicsOff0 = 99;
        private const byte PhysicsOff1 = 15;

        /// <summary>
        /// Code page 932 is Shift-JIS; every name field is read and written through it, so field
        /// sizes are counted in its bytes, where most Japanese characters take two.
        /// </summary>
        private static readonly Encoding Enc = Encoding.GetEncoding(932);

        public string ModelName = "";
        public List<VmdMotion> MotionList = new List<VmdMotion>();
        public List<VmdMorph> MorphList = new List<VmdMorph>();
        public List<VmdCamera> CameraList = new List<VmdCamera>();
        public List<VmdLight> LightList = new List<VmdLight>();
        public List<VmdSelfShadow> SelfShadowList = new List<VmdSelfShadow>();
        public List<VmdVisibleIK> VisibleIKList = new List<VmdVisibleIK>();

        public Vmd()
        {
        }

        /// <summary>
        /// Reads the motion file at path. Throws when the file is missing or has no motion header.
        /// </summary>
        public Vmd(string path)
        {
            // The file is read fully into memory so End can compare Position with Length, which
            // needs a seekable stream.
            using (var ms = new MemoryStream(File.ReadAllBytes(path)))
            {
                this.FromStream(ms);
            }
        }

        /// <summary>
        /// The whole motion in the current ("0002") layout.
        /// </summary>
        public byte[] ToBytes()
        {
            using (var ms = new MemoryStream())
            {
                this.ToStream(ms);
                return ms.ToArray();
            }
        }

        private void FromStream(Stream s)
        {
            var r = new BinaryReader(s);
            string header = ReadString(r, HeaderBytes);
            int modelNameBytes;
            // ReadString stops at the first 0, so a header padded with zeros compares equal; any
            // other header throws before the lists are touched.
            if (header == Header2)
                modelNameBytes = ModelNameBytes;
            else if (header == Header1)
                modelNameBytes = ModelNameBytes1;
            else
                throw new InvalidDataException("not a motion file");
            // The old layout has a 10-byte model name; ToStream always writes 20, so saving an old
            // file converts it to the current layout.
            this.ModelName = ReadString(r, modelNameBytes);

            this.MotionList.Clear();
            this.MorphList.Clear();
            this.CameraList.Clear();
            this.LightList.Clear();
            this.SelfShadowList.Clear();
            this.VisibleIKList.Clear();

            // End only guards the 4-byte count: a file that stops between sections leaves the
            // later lists empty, but one cut off inside a section's keys fails in the reader
            // instead.
            if (End(s)) return;
            int n = r.ReadInt32();
            for (int i = 0; i < n; i++)
            {
                var m = new VmdMotion();
                m.Name = ReadString(r, BoneNameBytes);
                m.FrameIndex = r.ReadInt32();
                m.Position = ReadVector3(r);
                // Rotation is stored as X, Y, Z, W; with 15 name bytes, frame, position and 64
                // interpolation bytes a bone key is 111 bytes.
                m.Rotate = new Quaternion(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
                ReadBoneIpl(r.ReadBytes(64), m);
                this.MotionList.Add(m);
            }

            if (End(s)) return;
            n = r.ReadInt32();
            for (int i = 0; i < n; i++)
            {
                var m = new VmdMorph();
                m.Name = ReadString(r, MorphNameBytes);
                m.FrameIndex = r.ReadInt32();
                m.Value = r.ReadSingle();
                this.MorphList.Add(m);
            }

            if (End(s)) return;
            n = r.ReadInt32();
            for (int i = 0; i < n; i++)
            {
                var c = new VmdCamera();
                c.FrameIndex = r.ReadInt32();
                c.Distance = r.ReadSingle();
                c.Position = ReadVector3(r);
                c.Rotate = ReadVector3(r);
                // 24 bytes: four per channel in the order of ch below, which ToStream writes back
                // in the same order.
                byte[] ipl = r.ReadBytes(24);
                VmdIplData[] ch = { c.IPL.MoveX, c.IPL.MoveY, c.IPL.MoveZ, c.IPL.Rotate, c.IPL.Distance, c.IPL.Angle };
                for (int j = 0; j < ch.Length; j++)
                {
                    // Each channel: x1, x2, y1, y2.
                    ch[j].P1 = new System.Drawing.Point(ipl[j * 4 + 0], ipl[j * 4 + 2]);
                    ch[j].P2 = new System.Drawing.Point(ipl[j * 4 + 1], ipl[j * 4 + 3]);
                }
                // The view angle is stored as an unsigned whole number and widened to the float
                // field.
                c.Angle = r.ReadUInt32();
                c.Pers = r.ReadByte();
                this.CameraList.Add(c);
            }

            if (End(s)) return;
            n = r.ReadInt32();
            for (int i = 0; i < n; i++)
            {
                var l = new VmdLight();
                l.FrameIndex = r.ReadInt32();
                l.Color = new Color3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
                l.Direction = ReadVector3(r);
                this.LightList.Add(l);
            }

            if (End(s)) return;
            n = r.ReadInt32();
            for (int i = 0; i < n; i++)
            {
                var sh = new VmdSelfShadow();
                sh.FrameIndex = r.ReadInt32();
                sh.Mode = r.ReadByte();
                sh.Distance = r.ReadSingle();
                this.SelfShadowList.Add(sh);
            }

            if (End(s)) return;
            n = r.ReadInt32();
            for (int i = 0; i < n; i++)
            {
                var v = new VmdVisibleIK();
                v.FrameIndex = r.ReadInt32();
                // Any nonzero byte counts as visible or enabled; saving writes 1 or 0.
                v.Visible = r.ReadByte() != 0;
                // Each key carries its own IK count, so a key takes 9 + 21 × count bytes and the
                // section has no fixed key size.
                int ikCount = r.ReadInt32();
                for (int j = 0; j < ikCount; j++)
                {
                    var ik = new VmdVisibleIK.IK();
                    ik.IKName = ReadString(r, IKNameBytes);
                    ik.Enable = r.ReadByte() != 0;
                    v.IKList.Add(ik);
                }
                this.VisibleIKList.Add(v);
            }
        }

        private void ToStream(Stream s)
        {
            var w = new BinaryWriter(s);
            WriteString(w, Header2, HeaderBytes);
            WriteString(w, this.ModelName, ModelNameBytes);

            w.Write(this.MotionList.Count);
            foreach (var m in this.MotionList)
            {
                WriteString(w, m.Name, BoneNameBytes);
                w.Write(m.FrameIndex);
                WriteVector3(w, m.Position);
                w.Write(m.Rotate.X);
                w.Write(m.Rotate.Y);
                w.Write(m.Rotate.Z);
                w.Write(m.Rotate.W);
                // Always 64 bytes, built from the four curves and the physics flag.
                w.Write(BoneIplBytes(m));
            }

            w.Write(this.MorphList.Count);
            foreach (var m in this.MorphList)
            {
                WriteString(w, m.Name, MorphNameBytes);
                w.Write(m.FrameIndex);
                w.Write(m.Value);
            }

            w.Write(this.CameraList.Count);
            foreach (var c in this.CameraList)
            {
                w.Write(c.FrameIndex);
                w.Write(c.Distance);
                WriteVector3(w, c.Position);
                WriteVector3(w, c.Rotate);
                VmdIplData[] ch = { c.IPL.MoveX, c.IPL.MoveY, c.IPL.MoveZ, c.IPL.Rotate, c.IPL.Distance, c.IPL.Angle };
                foreach (var ipl in ch)
                {
                    // IplByte clamps each coordinate to 0..127, so out-of-range control points are
                    // saved pinned to the edges and read back that way.
                    w.Write(IplByte(ipl.P1.X));
                    w.Write(IplByte(ipl.P2.X));
                    w.Write(IplByte(ipl.P1.Y));
                    w.Write(IplByte(ipl.P2.Y));
                }
                // Negative angles are written as 0 and others rounded to a whole number;
                // Math.Round rounds halves to even, so 30.5 becomes 30 and 31.5 becomes 32.
                w.Write((uint)Math.Round(Math.Max(0f, c.Angle)));
                w.Write(c.Pers);
            }

            w.Write(this.LightList.Count);
            foreach (var l in this.LightList)
            {
                w.Write(l.FrameIndex);
                w.Write(l.Color.Red);
                w.Write(l.Color.Green);
                w.Write(l.Color.Blue);
                WriteVector3(w, l.Direction);
            }

            w.Write(this.SelfShadowList.Count);
            foreach (var sh in this.SelfShadowList)
            {
                w.Write(sh.FrameIndex);
                w.Write((byte)sh.Mode);
                w.Write(sh.Distance);
            }

            w.Write(this.VisibleIKList.Count);
            foreach (var v in this.VisibleIKList)
            {
                w.Write(v.FrameIndex);
                w.Write((byte)(v.Visible ? 1 : 0));
                w.Write(v.IKList.Count);
                foreach (var ik in v.IKList)
                {
                    WriteString(w, ik.IKName, IKNameBytes);
                    w.Write((byte)(ik.Enable ? 1 : 0));
                }
            }
            // The writer is flushed but not disposed, leaving the caller's stream open.
            w.Flush();
        }

        /// <summary>
        /// Bone interpolation, 4 rows of 16 bytes. Row 0 is X.x1 Y.x1 Z.x1 R.x1, X.y1 … R.y1,
        /// X.x2 … R.x2, X.y2 … R.y2 (X, Y, Z = move axes, R = rotation, (x1, y1) = P1,
        /// (x2, y2) = P2); row k is row 0 moved k bytes to the left, followed by 01 00 00.
        /// </summary>
        private static byte[] BoneIplBytes(VmdMotion m)
        {
            VmdIplData[] ch = { m.IPL.MoveX, m.IPL.MoveY, m.IPL.MoveZ, m.IPL.Rotate };
            // seq holds the 16 curve bytes, then 1 and two zeros; row k copies seq[k..k+15], so
            // row 1 ends in 01, row 2 in 01 00 and row 3 in 01 00 00, matching the layout above.
            var seq = new byte[19];
            for (int j = 0; j < 4; j++)
            {
                seq[j] = IplByte(ch[j].P1.X);
                seq[4 + j] = IplByte(ch[j].P1.Y);
                seq[8 + j] = IplByte(ch[j].P2.X);
                seq[12 + j] = IplByte(ch[j].P2.Y);
            }
            seq[16] = 1;
            var bytes = new byte[64];
            for (int row = 0; row < 4; row++)
            {
                for (int col = 0; col < 16; col++)
                {
                    bytes[row * 16 + col] = seq[row + col];
                }
            }
            // This overwrites Z.x1 and R.x1 in row 0 only; row 1 is seq[1..16], so bytes 17 and 18
            // still hold those two values, which ReadBoneIpl takes back.
            if (m.PhysicsOff)
            {
                bytes[2] = PhysicsOff0;
                bytes[3] = PhysicsOff1;
            }
            return bytes;
        }

        private static void ReadBoneIpl(byte[] b, VmdMotion m)
        {
            var row0 = new byte[16];
            Array.Copy(b, row0, 16);
            // Only row 0 and bytes 17 and 18 of row 1 are read; the other rows are not checked.
            m.PhysicsOff = b[2] == PhysicsOff0 && b[3] == PhysicsOff1;
            if (m.PhysicsOff)
            {
                // Z.x1 and R.x1 are taken from row 1, where they sit one byte to the left.
                row0[2] = b[17];
                row0[3] = b[18];
            }
            VmdIplData[] ch = { m.IPL.MoveX, m.IPL.MoveY, m.IPL.MoveZ, m.IPL.Rotate };
            for (int j = 0; j < 4; j++)
            {
                ch[j].P1 = new System.Drawing.Point(row0[j], row0[4 + j]);
                ch[j].P2 = new System.Drawing.Point(row0[8 + j], row0[12 + j]);
            }
        }

        private static byte IplByte(int v)
        {
            // Clamps to the 0..127 range of a control point: 200 gives 127, -5 gives 0.
            return (byte)Math.Max(0, Math.Min(127, v));
        }

        private static bool End(Stream s)
        {
            // True when fewer than 4 bytes remain, not enough for a section count: with Length
            // 100, Position 97 gives 101 > 100.
            return s.Position + 4 > s.Length;
        }

        private static Vector3 ReadVector3(BinaryReader r)
        {
            return new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
        }

        private static void WriteVector3(BinaryWriter w, Vector3 v)
        {
            w.Write(v.X);
            w.Write(v.Y);
            w.Write(v.Z);
        }

        /// <summary>
        /// A fixed-size name field: the text up to the first 0 byte.
        /// </summary>
        private static string ReadString(BinaryReader r, int size)
        {
            byte[] b = r.ReadBytes(size);
            // Bytes after the first 0 are ignored; a field with no 0 is decoded whole.
            int len = Array.IndexOf(b, (byte)0);
            if (len < 0) len = b.Length;
            return Enc.GetString(b, 0, len);
        }

        /// <summary>
        /// A fixed-size name field. Text longer than the field is cut at a whole character; the
        /// rest is filled with 0.
        /// </summary>
        private static void WriteString(BinaryWriter w, string text, int size)
        {
            var field = new byte[size];
            if (!string.IsNullOrEmpty(text))
            {
                int len = 0;
                for (int i = 0; i < text.Length; i++)
                {
                    // Counts the bytes of ever longer prefixes and keeps the last that fits, so a
                    // double-byte character is never split: with size 15 and eight two-byte
                    // characters, seven give 14 bytes, the eighth would give 16, so len is 14 and
                    // the last byte stays 0.
                    int n = Enc.GetByteCount(text.Substring(0, i + 1));
                    if (n > size) break;
                    len = n;
                }
                byte[] b = Enc.GetBytes(text);
                Array.Copy(b, field, Math.Min(len, b.Length));
            }
            // Exactly size bytes are written, whatever the text's length.
            w.Write(field);
        }
    }
}
