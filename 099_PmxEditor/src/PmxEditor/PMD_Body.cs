using System;
using System.Collections.Generic;
using System.IO;
using PmxLib;
using SlimDX;

namespace PmxEditor
{
    /// <summary>
    /// PMD rigid body: name (20 bytes), bone (2 bytes, 0xFFFF = none), group (1 byte), the groups
    /// it passes through (16 bits), shape (1 byte), size, position, rotation, mass, the two
    /// dampings, restitution, friction and mode (1 byte). The file stores the position relative to
    /// the body's bone (bone 0 for a body without a bone); Position here is the model position,
    /// see NormalizePosition and NormalizePositionFromBone.
    /// </summary>
    internal class PMD_Body : IBytesConvert, IPmxStreamIO
    {
        const int NameBytes = 20;

        /// <summary>
        /// name(20) + bone(2) + group(1) + pass group(2) + shape(1) + size(12) + position(12)
        /// + rotation(12) + mass, dampings, restitution, friction(20) + mode(1)
        /// </summary>
        public static readonly int UnitBytes = 83;

        public string Name;
        public int Bone;
        public int Group;
        public bool[] PassGroup = new bool[16];
        public PmxBody.BoxKind BoxType;
        public Vector3 BoxSize;
        public Vector3 Position;
        public Vector3 Rotation;
        public float Mass;
        public float PositionDamping;
        public float RotationDamping;
        public float Restitution;
        public float Friction;
        public PmxBody.ModeType Mode;

        /// <summary>
        /// Position of the bone the file position is relative to, as last set by NormalizePosition
        /// or NormalizePositionFromBone; ToBytes subtracts it.
        /// </summary>
        Vector3 m_bonePosition;

        public PMD_Body()
        {
            Name = "";
            Bone = -1;
            BoxType = PmxBody.BoxKind.Sphere;
            BoxSize = new Vector3(1f, 1f, 1f);
            Mass = 1f;
            Mode = PmxBody.ModeType.Static;
        }

        public PMD_Body(PMD_Body b)
        {
            Name = b.Name;
            Bone = b.Bone;
            Group = b.Group;
            Array.Copy(b.PassGroup, PassGroup, PassGroup.Length);
            BoxType = b.BoxType;
            BoxSize = b.BoxSize;
            Position = b.Position;
            Rotation = b.Rotation;
            Mass = b.Mass;
            PositionDamping = b.PositionDamping;
            RotationDamping = b.RotationDamping;
            Restitution = b.Restitution;
            Friction = b.Friction;
            Mode = b.Mode;
            m_bonePosition = b.m_bonePosition;
        }

        /// <summary>
        /// Position of the body's bone, or of bone 0 when the body has no bone in the list.
        /// </summary>
        Vector3 GetBonePosition(List<PMD_Bone> boneList)
        {
            if (0 <= Bone && Bone < boneList.Count) return boneList[Bone].Position;
            if (boneList.Count > 0) return boneList[0].Position;
            return Vector3.Zero;
        }

        /// <summary>
        /// After FromBytes: turns the bone-relative file position into the model position.
        /// </summary>
        public void NormalizePosition(List<PMD_Bone> boneList)
        {
            m_bonePosition = GetBonePosition(boneList);
            Position = Position + m_bonePosition;
        }

        /// <summary>
        /// Before ToBytes: takes the position of the body's bone now, so ToBytes writes the
        /// position relative to it. Position itself is not changed.
        /// </summary>
        public void NormalizePositionFromBone(List<PMD_Bone> boneList)
        {
            m_bonePosition = GetBonePosition(boneList);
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
                w.Write((ushort)Bone);
                w.Write((byte)Group);
                int bits = 0;
                for (int i = 0; i < PassGroup.Length; i++)
                {
                    if (PassGroup[i]) bits |= 1 << i;
                }
                w.Write((ushort)bits);
                w.Write((byte)BoxType);
                w.Write(BoxSize.X); w.Write(BoxSize.Y); w.Write(BoxSize.Z);
                Vector3 pos = Position - m_bonePosition;
                w.Write(pos.X); w.Write(pos.Y); w.Write(pos.Z);
                w.Write(Rotation.X); w.Write(Rotation.Y); w.Write(Rotation.Z);
                w.Write(Mass);
                w.Write(PositionDamping);
                w.Write(RotationDamping);
                w.Write(Restitution);
                w.Write(Friction);
                w.Write((byte)Mode);
                w.Flush();
                return ms.ToArray();
            }
        }

        public void FromBytes(byte[] bytes, int startIndex)
        {
            using (BinaryReader r = new BinaryReader(new MemoryStream(bytes, startIndex, UnitBytes)))
            {
                Name = BytesStringProc.GetString(r.ReadBytes(NameBytes), 0);
                int bone = r.ReadUInt16();
                Bone = (bone == ushort.MaxValue) ? -1 : bone;
                Group = r.ReadByte();
                int bits = r.ReadUInt16();
                for (int i = 0; i < PassGroup.Length; i++) PassGroup[i] = (bits & (1 << i)) != 0;
                BoxType = (PmxBody.BoxKind)r.ReadByte();
                BoxSize = new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
                Position = new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
                Rotation = new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
                Mass = r.ReadSingle();
                PositionDamping = r.ReadSingle();
                RotationDamping = r.ReadSingle();
                Restitution = r.ReadSingle();
                Friction = r.ReadSingle();
                Mode = (PmxBody.ModeType)r.ReadByte();
                m_bonePosition = Vector3.Zero;
            }
        }

        /// <summary>
        /// The stream form keeps the model position as it is.
        /// </summary>
        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            f = f ?? new PmxElementFormat(1);
            Name = s.ReadString((int)f.StringEnc);
            Bone = s.ReadElement_Int32(f.BoneSize, true);
            Group = s.ReadElement_Int32(1, false);
            int bits = s.ReadElement_Int32(2, false);
            for (int i = 0; i < PassGroup.Length; i++) PassGroup[i] = (bits & (1 << i)) != 0;
            BoxType = (PmxBody.BoxKind)s.ReadElement_Int32(1, false);
            BoxSize = s.ReadElement_Vector3();
            Position = s.ReadElement_Vector3();
            Rotation = s.ReadElement_Vector3();
            Mass = s.ReadElement_Float();
            PositionDamping = s.ReadElement_Float();
            RotationDamping = s.ReadElement_Float();
            Restitution = s.ReadElement_Float();
            Friction = s.ReadElement_Float();
            Mode = (PmxBody.ModeType)s.ReadElement_Int32(1, false);
        }

        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            f = f ?? new PmxElementFormat(1);
            s.WriteString(Name, (int)f.StringEnc);
            s.WriteElement_Int32(Bone, f.BoneSize, true);
            s.WriteElement_Int32(Group, 1, false);
            int bits = 0;
            for (int i = 0; i < PassGroup.Length; i++)
            {
                if (PassGroup[i]) bits |= 1 << i;
            }
            s.WriteElement_Int32(bits, 2, false);
            s.WriteElement_Int32((int)BoxType, 1, false);
            s.WriteElement_Vector3(BoxSize);
            s.WriteElement_Vector3(Position);
            s.WriteElement_Vector3(Rotation);
            s.WriteElement_Float(Mass);
            s.WriteElement_Float(PositionDamping);
            s.WriteElement_Float(RotationDamping);
            s.WriteElement_Float(Restitution);
            s.WriteElement_Float(Friction);
            s.WriteElement_Int32((int)Mode, 1, false);
        }
    }
}
