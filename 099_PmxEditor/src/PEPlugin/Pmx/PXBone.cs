/*
 * Wraps a PMX bone for plugins so that the parent, the connection target and the append parent are
 * bone objects and the IK is a PXIK object. UpdateFromBase resolves the stored indices against
 * pmx.PXBone, so it needs the bone list in place, and passes the IK data on to m_ik. ConvertToBase
 * first writes the vector values back through WriteBase. It then turns each object into its index
 * in bxTable, with -1 for null or unknown bones, and sets the ToBone flag to match. Every flag
 * property reads and writes a single BoneFlags bit.
 */
using System;
using System.Collections.Generic;
using PmxLib;
using PEPlugin.Pmd;
using PEPlugin.SDX;
using SlimDX;

namespace PEPlugin.Pmx
{
    /// <summary>
    /// A bone as plugins see it, with bone objects for parent, connection, append parent and IK.
    /// A bone connected to another bone has ToBone; otherwise ToOffset gives the direction.
    /// Names, flags, ratio, level and external key are the PMX fields.
    /// </summary>
    internal class PXBone : PEBone, IPXBone
    {
        private IPXBone m_parent;
        private IPXBone m_toBone;
        private IPXBone m_appendParent;
        private V3 m_toOffset;
        private V3 m_fixAxis;
        private V3 m_localX;
        private V3 m_localZ;
        /// <summary>
        /// Built from the IK field in ReadBase and rebuilt with new PXIK in the copy constructor;
        /// IPXBone.IK has no setter, so plugins work on this object rather than replace it.
        /// </summary>
        private PXIK m_ik;

        public PXBone()
            : base()
        {
        }

        public PXBone(PmxBone b)
            : base(b)
        {
        }

        /// <summary>
        /// Copies the values and the IK; linked bones are the same objects as in b.
        /// </summary>
        public PXBone(PXBone b)
            : base(b)
        {
            // Linked bones are shared, so a clone still points at the source's bone objects until
            // they are reassigned.
            m_parent = b.m_parent;
            m_toBone = b.m_toBone;
            m_appendParent = b.m_appendParent;
            m_toOffset = b.m_toOffset.Clone();
            m_fixAxis = b.m_fixAxis.Clone();
            m_localX = b.m_localX.Clone();
            m_localZ = b.m_localZ.Clone();
            m_ik = new PXIK(b.m_ik);
        }

        protected override void ReadBase()
        {
            base.ReadBase();
            // LocalY is not kept, because WriteBase derives it from LocalZ and LocalX.
            m_toOffset = To_Offset;
            m_fixAxis = Axis;
            m_localX = LocalX;
            m_localZ = LocalZ;
            m_ik = new PXIK(IK);
        }

        internal override void WriteBase()
        {
            base.WriteBase();
            To_Offset = m_toOffset;
            Axis = m_fixAxis;
            LocalX = m_localX;
            LocalZ = m_localZ;
            // Y is rebuilt from the stored axes: with LocalX (1,0,0) and LocalZ (0,0,1),
            // Cross(LocalZ, LocalX) gives (0,1,0).
            LocalY = Vector3.Cross(LocalZ, LocalX);
            LocalY.Normalize();
        }

        /// <summary>
        /// Bone objects of pmx for the parent, connection, append parent and IK indices.
        /// </summary>
        public void UpdateFromBase(PXPmx pmx)
        {
            IList<IPXBone> bones = pmx.PXBone;
            m_parent = CP.SafeGet(bones, Parent);
            // The To_Bone index is resolved only when the ToBone flag is set; otherwise m_toBone
            // stays null and the connection is given by ToOffset.
            m_toBone = GetFlag(BoneFlags.ToBone) ? CP.SafeGet(bones, To_Bone) : null;
            m_appendParent = CP.SafeGet(bones, AddParent);
            // Passes the PMX IK data so that m_ik can resolve its own indices against the same
            // pmx.
            m_ik.UpdateFromBase(pmx, IK);
        }

        /// <summary>
        /// Writes the values and the indices; a bone not in bxTable becomes -1. A bone with a
        /// connection bone gets the ToBone flag, one without keeps its offset.
        /// </summary>
        public void ConvertToBase(Dictionary<IPXBone, int> bxTable)
        {
            WriteBase();
            Parent = Index(m_parent, bxTable);
            AddParent = Index(m_appendParent, bxTable);
            // The flag follows the object, not the index: a connection bone missing from bxTable
            // still sets ToBone, with To_Bone -1.
            if (m_toBone != null)
            {
                To_Bone = Index(m_toBone, bxTable);
                SetFlag(BoneFlags.ToBone, true);
            }
            else
            {
                // With no connection bone the flag is cleared, so readers use the To_Offset that
                // WriteBase stored above.
                To_Bone = -1;
                SetFlag(BoneFlags.ToBone, false);
            }
            m_ik.ConvertToBase(bxTable, IK);
        }

        /// <summary>
        /// Maps a bone object to its output index; null and bones absent from bxTable both give -1.
        /// </summary>
        private static int Index(IPXBone b, Dictionary<IPXBone, int> bxTable)
        {
            if (b != null && bxTable.ContainsKey(b))
            {
                return bxTable[b];
            }
            return -1;
        }

        string IPXBone.Name
        {
            get { return Name; }
            set { Name = value; }
        }

        string IPXBone.NameE
        {
            get { return NameE; }
            set { NameE = value; }
        }

        V3 IPXBone.Position
        {
            get { return m_position; }
            set { m_position = value; }
        }

        IPXBone IPXBone.Parent
        {
            get { return m_parent; }
            set { m_parent = value; }
        }

        IPXBone IPXBone.ToBone
        {
            get { return m_toBone; }
            set { m_toBone = value; }
        }

        V3 IPXBone.ToOffset
        {
            get { return m_toOffset; }
            set { m_toOffset = value; }
        }

        bool IPXBone.IsRotation
        {
            get { return GetFlag(BoneFlags.Rotation); }
            set { SetFlag(BoneFlags.Rotation, value); }
        }

        bool IPXBone.IsTranslation
        {
            get { return GetFlag(BoneFlags.Translation); }
            set { SetFlag(BoneFlags.Translation, value); }
        }

        bool IPXBone.Visible
        {
            get { return GetFlag(BoneFlags.Visible); }
            set { SetFlag(BoneFlags.Visible, value); }
        }

        bool IPXBone.Controllable
        {
            get { return GetFlag(BoneFlags.Enable); }
            set { SetFlag(BoneFlags.Enable, value); }
        }

        bool IPXBone.IsAppendLocal
        {
            get { return GetFlag(BoneFlags.AppendLocal); }
            set { SetFlag(BoneFlags.AppendLocal, value); }
        }

        bool IPXBone.IsAppendRotation
        {
            get { return GetFlag(BoneFlags.AppendRotation); }
            set { SetFlag(BoneFlags.AppendRotation, value); }
        }

        bool IPXBone.IsAppendTranslation
        {
            get { return GetFlag(BoneFlags.AppendTranslation); }
            set { SetFlag(BoneFlags.AppendTranslation, value); }
        }

        IPXBone IPXBone.AppendParent
        {
            get { return m_appendParent; }
            set { m_appendParent = value; }
        }

        float IPXBone.AppendRatio
        {
            get { return AddRatio; }
            set { AddRatio = value; }
        }

        bool IPXBone.IsFixAxis
        {
            get { return GetFlag(BoneFlags.FixAxis); }
            set { SetFlag(BoneFlags.FixAxis, value); }
        }

        V3 IPXBone.FixAxis
        {
            get { return m_fixAxis; }
            set { m_fixAxis = value; }
        }

        bool IPXBone.IsLocalFrame
        {
            get { return GetFlag(BoneFlags.LocalFrame); }
            set { SetFlag(BoneFlags.LocalFrame, value); }
        }

        void IPXBone.SetLocalAxis(V3 x, V3 z)
        {
            // Stores clones of x and z as given, neither normalized nor made perpendicular;
            // GetLocalAxis does that when the axes are read.
            m_localX = x.Clone();
            m_localZ = z.Clone();
        }

        /// <summary>
        /// The local frame made orthonormal: x along LocalX, y = z × x, z = x × y.
        /// </summary>
        void IPXBone.GetLocalAxis(out V3 x, out V3 y, out V3 z)
        {
            Vector3 ax = m_localX;
            ax.Normalize();
            // For example, LocalX (2,0,0) and LocalZ (1,0,1) give x (1,0,0), then y =
            // Cross((1,0,1),(1,0,0)) = (0,1,0), then z (0,0,1), so a stored Z that leans toward X
            // comes back corrected.
            Vector3 ay = Vector3.Cross(m_localZ, ax);
            ay.Normalize();
            Vector3 az = Vector3.Cross(ax, ay);
            az.Normalize();
            x = ax;
            y = ay;
            z = az;
        }

        bool IPXBone.IsAfterPhysics
        {
            get { return GetFlag(BoneFlags.AfterPhysics); }
            set { SetFlag(BoneFlags.AfterPhysics, value); }
        }

        int IPXBone.Level
        {
            get { return Level; }
            set { Level = value; }
        }

        bool IPXBone.IsExternal
        {
            get { return GetFlag(BoneFlags.ExtParent); }
            set { SetFlag(BoneFlags.ExtParent, value); }
        }

        int IPXBone.ExternalKey
        {
            get { return ExtKey; }
            set { ExtKey = value; }
        }

        bool IPXBone.IsIK
        {
            get { return GetFlag(BoneFlags.IK); }
            set { SetFlag(BoneFlags.IK, value); }
        }

        IPXIK IPXBone.IK
        {
            get { return m_ik; }
        }

        /// <summary>
        /// Sets the flags for a PMD bone kind; IK bones get level 1 and RotateChild level 2.
        /// </summary>
        void IPXBone.SetPMDBoneKind(BoneKind kind)
        {
            SetKindFlags(kind);
            // Any other kind leaves Level unchanged; only the flags from SetKindFlags apply.
            switch (kind)
            {
                case BoneKind.IK:
                    Level = 1;
                    break;
                case BoneKind.RotateChild:
                    Level = 2;
                    break;
            }
        }

        object ICloneable.Clone()
        {
            // The clone shares the parent, connection and append parent objects with this bone, as
            // the copy constructor does.
            return new PXBone(this);
        }
    }
}
