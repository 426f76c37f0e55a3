using System;
using System.IO;
using PmxLib;
using SlimDX;

namespace PmxEditor
{
    /// <summary>
    /// PMD bone: name (20 bytes), parent, tip bone (To), kind (1 byte), IKNum and position.
    /// Bone numbers are 2 bytes in the file, 0xFFFF standing for -1 (none). IKNum holds the IK
    /// bone for IK links, the bone whose rotation is added for RotateEffect and the percentage for
    /// RotateRatio (whose source bone is in To).
    /// </summary>
    internal class PMD_Bone : IBytesConvert, IPmxStreamIO
    {
        /// <summary>
        /// The bone kinds, numbered as in the file.
        /// </summary>
        public enum KindType
        {
            Rotate = 0,
            RotateMove = 1,
            IK = 2,
            Unknown = 3,
            IKLink = 4,
            RotateEffect = 5,
            IKTo = 6,
            Unvisible = 7,
            Twist = 8,
            RotateRatio = 9,
        }

        /// <summary>
        /// Display names of the kinds, indexed by the KindType number.
        /// </summary>
        public static readonly string[] KindText = new string[]
        {
            "回転",
            "回転と移動",
            "IK",
            "不明",
            "IK影響下",
            "回転影響下",
            "IK接続先",
            "非表示",
            "捻り",
            "回転運動",
        };

        const int NameBytes = 20;

        /// <summary>
        /// name(20) + parent(2) + to(2) + kind(1) + IKNum(2) + position(12)
        /// </summary>
        public static readonly int UnitBytes = 39;

        public string Name;
        /// <summary>
        /// Stored in the English block of the file.
        /// </summary>
        public string NameE;
        public int Parent;
        public int To;
        public KindType Kind;
        public int IKNum;
        public Vector3 Position;

        public PMD_Bone()
        {
            Name = "";
            NameE = "";
            Parent = -1;
            To = 0;
            Kind = KindType.Rotate;
            IKNum = 0;
        }

        public PMD_Bone(PMD_Bone b)
        {
            Name = b.Name;
            NameE = b.NameE;
            Parent = b.Parent;
            To = b.To;
            Kind = b.Kind;
            IKNum = b.IKNum;
            Position = b.Position;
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
                w.Write((ushort)Parent);
                w.Write((ushort)To);
                w.Write((byte)Kind);
                w.Write((ushort)IKNum);
                w.Write(Position.X); w.Write(Position.Y); w.Write(Position.Z);
                w.Flush();
                return ms.ToArray();
            }
        }

        static int ToIndex(ushort v)
        {
            return (v == ushort.MaxValue) ? -1 : v;
        }

        public void FromBytes(byte[] bytes, int startIndex)
        {
            using (BinaryReader r = new BinaryReader(new MemoryStream(bytes, startIndex, UnitBytes)))
            {
                Name = BytesStringProc.GetString(r.ReadBytes(NameBytes), 0);
                Parent = ToIndex(r.ReadUInt16());
                To = ToIndex(r.ReadUInt16());
                Kind = (KindType)r.ReadByte();
                IKNum = ToIndex(r.ReadUInt16());
                Position = new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
            }
        }

        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            f = f ?? new PmxElementFormat(1);
            Name = s.ReadString((int)f.StringEnc);
            NameE = s.ReadString((int)f.StringEnc);
            Parent = s.ReadElement_Int32(f.BoneSize, true);
            To = s.ReadElement_Int32(f.BoneSize, true);
            Kind = (KindType)s.ReadElement_Int32(1, false);
            IKNum = s.ReadElement_Int32(f.BoneSize, true);
            Position = s.ReadElement_Vector3();
        }

        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            f = f ?? new PmxElementFormat(1);
            s.WriteString(Name, (int)f.StringEnc);
            s.WriteString(NameE, (int)f.StringEnc);
            s.WriteElement_Int32(Parent, f.BoneSize, true);
            s.WriteElement_Int32(To, f.BoneSize, true);
            s.WriteElement_Int32((int)Kind, 1, false);
            s.WriteElement_Int32(IKNum, f.BoneSize, true);
            s.WriteElement_Vector3(Position);
        }
    }
}
