using System;
using System.IO;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// A bone: names, position, parent, deform level, flags and the data the flags switch on
    /// (connection bone or offset, append parent and ratio, fixed axis, local axes, external
    /// parent key, IK).
    /// </summary>
    public class PmxBone : PmxIDObject, IPmxStreamIO, ICloneable, INXName
    {
        /// <summary>
        /// The bone flags, 16 bits in the file. IKLink (0x0040) is not given a meaning by the
        /// format; it is kept as read.
        /// </summary>
        [Flags]
        public enum BoneFlags
        {
            None = 0x0000,
            ToBone = 0x0001,
            Rotation = 0x0002,
            Translation = 0x0004,
            Visible = 0x0008,
            Enable = 0x0010,
            IK = 0x0020,
            IKLink = 0x0040,
            AppendLocal = 0x0080,
            AppendRotation = 0x0100,
            AppendTranslation = 0x0200,
            FixAxis = 0x0400,
            LocalFrame = 0x0800,
            AfterPhysics = 0x1000,
            ExtParent = 0x2000,

            Bone_ToBone = ToBone,
            ToBoneIndex = ToBone,
            Connected = ToBone,
            IsBoneOffset = ToBone,
            Bone_ControlRotation = Rotation,
            Rot = Rotation,
            CanRotate = Rotation,
            IsRotatable = Rotation,
            Bone_ControlTranslation = Translation,
            Trans = Translation,
            CanTranslate = Translation,
            IsMovable = Translation,
            Bone_Display = Visible,
            IsVisible = Visible,
            Bone_Enable = Enable,
            Enabled = Enable,
            CanUserControl = Enable,
            IsControllable = Enable,
            DispFrameControlled = Enable,
            Bone_IK = IK,
            HasIK = IK,
            Bone_AppendLocale = AppendLocal,
            IsLocalAddition = AppendLocal,
            Bone_AppendRotation = AppendRotation,
            AppendRot = AppendRotation,
            AppendRotate = AppendRotation,
            AddRotate = AppendRotation,
            AddRotation = AppendRotation,
            付与回転 = AppendRotation,
            Bone_AppendTranslation = AppendTranslation,
            AppendTrans = AppendTranslation,
            AppendMove = AppendTranslation,
            AddMovement = AppendTranslation,
            付与移動 = AppendTranslation,
            Bone_Axis = FixAxis,
            Axis = FixAxis,
            Twist = FixAxis,
            IsAxisFixed = FixAxis,
            Bone_Local = LocalFrame,
            Local = LocalFrame,
            IsLocalAxis = LocalFrame,
            Bone_AfterCalcPhysics = AfterPhysics,
            IsAfterPhysics = AfterPhysics,
            Bone_ExternalKey = ExtParent,
            ExtKey = ExtParent,
            IsExternalParent = ExtParent,
        }

        /// <summary>
        /// The bone's place in IK chains, set by Pmx.UpdateBoneIKKind: the IK bone itself, its
        /// target, or one of its links.
        /// </summary>
        public enum IKKindType
        {
            None = 0,
            IKStart,
            IKTo,
            IKLink,
        }

        public string Name;
        public string NameE;
        public Vector3 Position;
        public int Parent;
        public int Level;
        public BoneFlags Flags;
        public int To_Bone;
        public Vector3 To_Offset;
        public int AddParent;
        public float AddRatio;
        public Vector3 Axis;
        public Vector3 LocalX;
        public Vector3 LocalY;
        public Vector3 LocalZ;
        public int ExtKey;
        public PmxIK IK { get; private set; }

        public PmxBone RefParent;
        public PmxBone RefTo_Bone;
        public PmxBone RefAddParent;

        public IKKindType IKKind { get; internal set; }

        public string NXName
        {
            get { return Name; }
        }

        /// <summary>
        /// A visible, rotatable, enabled root bone connected to no bone.
        /// </summary>
        public PmxBone()
        {
            Name = "";
            NameE = "";
            Position = Vector3.Zero;
            Parent = -1;
            Level = 0;
            Flags = BoneFlags.Rotation | BoneFlags.Visible | BoneFlags.Enable;
            To_Bone = -1;
            To_Offset = Vector3.Zero;
            AddParent = -1;
            AddRatio = 1f;
            Axis = Vector3.Zero;
            ClearLocal();
            ExtKey = 0;
            IK = new PmxBoneIK();
            IKKind = IKKindType.None;
        }

        /// <summary>
        /// A copy of b; with id false the copy gets an ID of its own.
        /// </summary>
        public PmxBone(PmxBone b, bool id)
            : this()
        {
            FromPmxBone(b, id);
        }

        public void FromPmxBone(PmxBone b, bool id)
        {
            Name = b.Name;
            NameE = b.NameE;
            Position = b.Position;
            Parent = b.Parent;
            Level = b.Level;
            Flags = b.Flags;
            To_Bone = b.To_Bone;
            To_Offset = b.To_Offset;
            AddParent = b.AddParent;
            AddRatio = b.AddRatio;
            Axis = b.Axis;
            LocalX = b.LocalX;
            LocalY = b.LocalY;
            LocalZ = b.LocalZ;
            ExtKey = b.ExtKey;
            IK = new PmxBoneIK(b.IK);
            RefParent = b.RefParent;
            RefTo_Bone = b.RefTo_Bone;
            RefAddParent = b.RefAddParent;
            IKKind = b.IKKind;
            if (id)
            {
                FromIDObject(b);
            }
        }

        public PmxBone Clone()
        {
            return new PmxBone(this, true);
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// True when every bit of f is set.
        /// </summary>
        public bool GetFlag(BoneFlags f)
        {
            return (Flags & f) == f;
        }

        public void SetFlag(BoneFlags f, bool val)
        {
            if (val)
            {
                Flags |= f;
            }
            else
            {
                Flags &= ~f;
            }
        }

        public void ClearFlags()
        {
            Flags = BoneFlags.None;
        }

        /// <summary>
        /// Local axes back to the world axes.
        /// </summary>
        public void ClearLocal()
        {
            LocalX = Vector3.UnitX;
            LocalY = Vector3.UnitY;
            LocalZ = Vector3.UnitZ;
        }

        /// <summary>
        /// Makes the local axes unit length and perpendicular, keeping the direction of X and the
        /// plane of X and Z: Y = Z × X, Z = X × Y.
        /// </summary>
        public void NormalizeLocal()
        {
            LocalX.Normalize();
            LocalY = Vector3.Cross(LocalZ, LocalX);
            LocalY.Normalize();
            LocalZ = Vector3.Cross(LocalX, LocalY);
            LocalZ.Normalize();
        }

        /// <summary>
        /// The bone type number of the older model format that comes closest: 2 IK, 6 IK target,
        /// 4 IK link, 9 / 5 rotation append (partial / full), 8 twist (fixed axis), 7 hidden,
        /// 1 rotate and move, 0 rotate. IKKind must be up to date (Pmx.UpdateBoneIKKind).
        /// </summary>
        public int GetNearPmdBoneKind()
        {
            if (GetFlag(BoneFlags.IK) || IKKind == IKKindType.IKStart)
            {
                return 2;
            }
            if (IKKind == IKKindType.IKTo)
            {
                return 6;
            }
            if (IKKind == IKKindType.IKLink)
            {
                return 4;
            }
            if (GetFlag(BoneFlags.AppendRotation))
            {
                return (Level == 0 || AddRatio != 1f) ? 9 : 5;
            }
            if (GetFlag(BoneFlags.FixAxis))
            {
                return 8;
            }
            if (!GetFlag(BoneFlags.Visible))
            {
                return 7;
            }
            if (GetFlag(BoneFlags.Translation))
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Reads the bone. Data that the flags leave out of the file gets its default: no
        /// connection bone or zero offset, no append parent with ratio 1, zero axis, world local
        /// axes, key 0, empty IK. LocalY is derived from LocalX and LocalZ.
        /// </summary>
        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            f = f ?? new PmxElementFormat();
            Name = PmxStreamHelper.ReadString(s, f);
            NameE = PmxStreamHelper.ReadString(s, f);
            Position = s.ReadElement_Vector3();
            Parent = s.ReadElement_Int32(f.BoneSize, true);
            Level = s.ReadElement_Int32(4, true);
            Flags = (BoneFlags)s.ReadElement_Int32(2, false);
            To_Bone = -1;
            To_Offset = Vector3.Zero;
            if (GetFlag(BoneFlags.ToBone))
            {
                To_Bone = s.ReadElement_Int32(f.BoneSize, true);
            }
            else
            {
                To_Offset = s.ReadElement_Vector3();
            }
            AddParent = -1;
            AddRatio = 1f;
            if (GetFlag(BoneFlags.AppendRotation) || GetFlag(BoneFlags.AppendTranslation))
            {
                AddParent = s.ReadElement_Int32(f.BoneSize, true);
                AddRatio = s.ReadElement_Float();
            }
            Axis = GetFlag(BoneFlags.FixAxis) ? s.ReadElement_Vector3() : Vector3.Zero;
            ClearLocal();
            if (GetFlag(BoneFlags.LocalFrame))
            {
                LocalX = s.ReadElement_Vector3();
                LocalZ = s.ReadElement_Vector3();
                LocalY = Vector3.Cross(LocalZ, LocalX);
                LocalY.Normalize();
            }
            ExtKey = GetFlag(BoneFlags.ExtParent) ? s.ReadElement_Int32(4, true) : 0;
            IK = new PmxBoneIK();
            if (GetFlag(BoneFlags.IK))
            {
                IK.FromStreamEx(s, f);
            }
            ReadCID(s, f);
        }

        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            f = f ?? new PmxElementFormat();
            PmxStreamHelper.WriteString(s, Name, f);
            PmxStreamHelper.WriteString(s, NameE, f);
            s.WriteElement_Vector3(Position);
            s.WriteElement_Int32(Parent, f.BoneSize, true);
            s.WriteElement_Int32(Level, 4, true);
            s.WriteElement_Int32((int)Flags, 2, false);
            if (GetFlag(BoneFlags.ToBone))
            {
                s.WriteElement_Int32(To_Bone, f.BoneSize, true);
            }
            else
            {
                s.WriteElement_Vector3(To_Offset);
            }
            if (GetFlag(BoneFlags.AppendRotation) || GetFlag(BoneFlags.AppendTranslation))
            {
                s.WriteElement_Int32(AddParent, f.BoneSize, true);
                s.WriteElement_Float(AddRatio);
            }
            if (GetFlag(BoneFlags.FixAxis))
            {
                s.WriteElement_Vector3(Axis);
            }
            if (GetFlag(BoneFlags.LocalFrame))
            {
                s.WriteElement_Vector3(LocalX);
                s.WriteElement_Vector3(LocalZ);
            }
            if (GetFlag(BoneFlags.ExtParent))
            {
                s.WriteElement_Int32(ExtKey, 4, true);
            }
            if (GetFlag(BoneFlags.IK))
            {
                IK.ToStreamEx(s, f);
            }
            WriteCID(s, f);
        }
    }
}
