using System;
using SlimDX;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.SDX;

namespace PXCPlugin.Pmx
{
    /// <summary>
    /// Bone. A new bone can rotate, is visible and controllable, and has an empty IK. The local
    /// frame is kept as its X and Z axes; Y is derived from them.
    /// </summary>
    internal class PXCBone : IPXBone, ICloneable
    {
        public PXCBone()
        {
            Name = "";
            NameE = "";
            Position = new V3();
            ToOffset = new V3();
            IsRotation = true;
            Visible = true;
            Controllable = true;
            FixAxis = new V3();
            LocalX = new V3(1.0f, 0.0f, 0.0f);
            LocalZ = new V3(0.0f, 0.0f, 1.0f);
            PXIK = new PXCIK();
        }

        /// <summary>
        /// Copies the values and the IK; linked bones are the same objects as in b.
        /// </summary>
        public PXCBone(PXCBone b)
        {
            Name = b.Name;
            NameE = b.NameE;
            Position = b.Position.Clone();
            Parent = b.Parent;
            Level = b.Level;
            ToBone = b.ToBone;
            ToOffset = b.ToOffset.Clone();
            IsRotation = b.IsRotation;
            IsTranslation = b.IsTranslation;
            Visible = b.Visible;
            Controllable = b.Controllable;
            IsAppendLocal = b.IsAppendLocal;
            IsAppendRotation = b.IsAppendRotation;
            IsAppendTranslation = b.IsAppendTranslation;
            AppendParent = b.AppendParent;
            AppendRatio = b.AppendRatio;
            IsFixAxis = b.IsFixAxis;
            FixAxis = b.FixAxis.Clone();
            IsLocalFrame = b.IsLocalFrame;
            LocalX = b.LocalX.Clone();
            LocalZ = b.LocalZ.Clone();
            IsAfterPhysics = b.IsAfterPhysics;
            IsExternal = b.IsExternal;
            ExternalKey = b.ExternalKey;
            IsIK = b.IsIK;
            PXIK = new PXCIK(b.PXIK);
        }

        public string Name { get; set; }
        public string NameE { get; set; }
        public V3 Position { get; set; }
        public IPXBone Parent { get; set; }
        public int Level { get; set; }

        public IPXBone ToBone { get; set; }
        public V3 ToOffset { get; set; }

        public bool IsRotation { get; set; }
        public bool IsTranslation { get; set; }
        public bool Visible { get; set; }
        public bool Controllable { get; set; }

        public bool IsAppendLocal { get; set; }
        public bool IsAppendRotation { get; set; }
        public bool IsAppendTranslation { get; set; }
        public IPXBone AppendParent { get; set; }
        public float AppendRatio { get; set; }

        public bool IsFixAxis { get; set; }
        public V3 FixAxis { get; set; }

        public bool IsLocalFrame { get; set; }
        public V3 LocalX { get; private set; }
        public V3 LocalZ { get; private set; }

        public bool IsAfterPhysics { get; set; }
        public bool IsExternal { get; set; }
        public int ExternalKey { get; set; }

        public bool IsIK { get; set; }
        public PXCIK PXIK { get; private set; }
        public IPXIK IK { get { return PXIK; } }

        public void SetLocalAxis(V3 x, V3 z)
        {
            LocalX = x.Clone();
            LocalZ = z.Clone();
        }

        /// <summary>
        /// The local frame made orthonormal: x along LocalX, y = z × x, z = x × y.
        /// </summary>
        public void GetLocalAxis(out V3 x, out V3 y, out V3 z)
        {
            Vector3 ax, ay, az;
            Orthonormalize(LocalX, LocalZ, out ax, out ay, out az);
            x = ax;
            y = ay;
            z = az;
        }

        /// <summary>
        /// Makes LocalX and LocalZ unit length and at right angles, keeping the direction of
        /// LocalX.
        /// </summary>
        public void NormalizeLocal()
        {
            Vector3 ax, ay, az;
            Orthonormalize(LocalX, LocalZ, out ax, out ay, out az);
            LocalX = ax;
            LocalZ = az;
        }

        static void Orthonormalize(Vector3 x, Vector3 z, out Vector3 ax, out Vector3 ay, out Vector3 az)
        {
            ax = x;
            ax.Normalize();
            ay = Vector3.Cross(z, ax);
            ay.Normalize();
            az = Vector3.Cross(ax, ay);
            az.Normalize();
        }

        /// <summary>
        /// Sets the flags that stand for the PMD bone kind: every kind can rotate and is
        /// controllable; RotateMove and IK can also move, IK is an IK bone, IKTarget, Invisible
        /// and RotateRatio are hidden, Twist has a fixed axis, and RotateChild and RotateRatio
        /// add the rotation of another bone (RotateChild at ratio 1).
        /// </summary>
        public void SetPMDBoneKind(BoneKind kind)
        {
            IsRotation = true;
            Controllable = true;
            Visible = true;
            IsTranslation = false;
            IsIK = false;
            IsAppendRotation = false;
            IsFixAxis = false;
            switch (kind)
            {
                case BoneKind.RotateMove:
                    IsTranslation = true;
                    break;
                case BoneKind.IK:
                    IsTranslation = true;
                    IsIK = true;
                    Level = 1;
                    break;
                case BoneKind.RotateChild:
                    IsAppendRotation = true;
                    AppendRatio = 1.0f;
                    Level = 2;
                    break;
                case BoneKind.IKTarget:
                case BoneKind.Invisible:
                    Visible = false;
                    break;
                case BoneKind.Twist:
                    IsFixAxis = true;
                    break;
                case BoneKind.RotateRatio:
                    IsAppendRotation = true;
                    Visible = false;
                    break;
            }
        }

        public object Clone()
        {
            return new PXCBone(this);
        }
    }
}
