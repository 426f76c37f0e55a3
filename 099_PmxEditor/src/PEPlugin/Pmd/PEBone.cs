using System;
using PmxLib;
using PEPlugin.SDX;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// A PMX bone seen as a PMD bone. Parent and To are the PMX bone indices. Kind is the nearest
    /// PMD bone kind; IKParent holds the append ratio in percent for RotateRatio, the append
    /// parent for RotateChild, the IK bone listing it for IKChild and IKTarget (set by PEPmd),
    /// else 0. WriteBase turns a kind or IK parent set through the PMD form into PMX flags and
    /// append settings; unset, the PMX data stays as it is.
    /// </summary>
    internal class PEBone : PmxBone, IPEBone, ICloneable
    {
        protected V3 m_position;
        private BoneKind m_kind;
        private int m_ikParent;
        private bool m_kindSet;
        private bool m_ikParentSet;

        public PEBone()
            : base()
        {
            ReadBase();
        }

        public PEBone(PmxBone b)
            : base(b, true)
        {
            ReadBase();
        }

        public PEBone(PEBone b)
            : base(b, true)
        {
            m_position = b.m_position.Clone();
            m_kind = b.m_kind;
            m_ikParent = b.m_ikParent;
            m_kindSet = b.m_kindSet;
            m_ikParentSet = b.m_ikParentSet;
        }

        protected virtual void ReadBase()
        {
            m_position = new V3(Position);
            m_kind = (BoneKind)GetNearPmdBoneKind();
            switch (m_kind)
            {
                case BoneKind.RotateRatio:
                    m_ikParent = (int)Math.Round(AddRatio * 100f);
                    break;
                case BoneKind.RotateChild:
                    m_ikParent = AddParent;
                    break;
                default:
                    m_ikParent = 0;
                    break;
            }
        }

        internal virtual void WriteBase()
        {
            Position = m_position;
            // The flags are only rewritten for a kind that differs from the flags, so PMX flags
            // that have no PMD kind stay as they were.
            if (m_kindSet && m_kind != (BoneKind)GetNearPmdBoneKind())
            {
                SetKindFlags(m_kind);
            }
            if (m_ikParentSet)
            {
                switch (m_kind)
                {
                    case BoneKind.RotateRatio:
                        AddRatio = m_ikParent * 0.01f;
                        break;
                    case BoneKind.RotateChild:
                        AddParent = m_ikParent;
                        break;
                }
            }
        }

        /// <summary>
        /// Sets the flags that stand for a PMD bone kind: every kind rotates and can be operated;
        /// RotateMove and IK also move, IK is an IK bone, IKTarget and Invisible are hidden, Twist
        /// has a fixed axis, RotateChild and RotateRatio append rotation (RotateChild at ratio 1,
        /// RotateRatio hidden).
        /// </summary>
        protected void SetKindFlags(BoneKind kind)
        {
            SetFlag(BoneFlags.Rotation, true);
            SetFlag(BoneFlags.Enable, true);
            SetFlag(BoneFlags.Visible, true);
            SetFlag(BoneFlags.Translation, false);
            SetFlag(BoneFlags.IK, false);
            SetFlag(BoneFlags.AppendRotation, false);
            SetFlag(BoneFlags.FixAxis, false);
            switch (kind)
            {
                case BoneKind.RotateMove:
                    SetFlag(BoneFlags.Translation, true);
                    break;
                case BoneKind.IK:
                    SetFlag(BoneFlags.Translation, true);
                    SetFlag(BoneFlags.IK, true);
                    break;
                case BoneKind.RotateChild:
                    SetFlag(BoneFlags.AppendRotation, true);
                    AddRatio = 1f;
                    break;
                case BoneKind.IKTarget:
                case BoneKind.Invisible:
                    SetFlag(BoneFlags.Visible, false);
                    break;
                case BoneKind.Twist:
                    SetFlag(BoneFlags.FixAxis, true);
                    break;
                case BoneKind.RotateRatio:
                    SetFlag(BoneFlags.AppendRotation, true);
                    SetFlag(BoneFlags.Visible, false);
                    break;
            }
        }

        string IPEBone.Name
        {
            get { return Name; }
            set { Name = value; }
        }

        string IPEBone.NameE
        {
            get { return NameE; }
            set { NameE = value; }
        }

        BoneKind IPEBone.Kind
        {
            get { return m_kind; }
            set
            {
                m_kind = value;
                m_kindSet = true;
            }
        }

        IPEVector3 IPEBone.Position
        {
            get { return m_position; }
            set { m_position = new V3(value); }
        }

        int IPEBone.Parent
        {
            get { return Parent; }
            set { Parent = value; }
        }

        int IPEBone.To
        {
            get { return To_Bone; }
            set
            {
                // 0 or below is the PMD form's "no tail": an offset tail stays as it is.
                To_Bone = (value > 0) ? value : -1;
                if (value > 0)
                {
                    SetFlag(BoneFlags.ToBone, true);
                }
            }
        }

        int IPEBone.IKParent
        {
            get { return m_ikParent; }
            set
            {
                m_ikParent = value;
                m_ikParentSet = true;
            }
        }

        object ICloneable.Clone()
        {
            return new PEBone(this);
        }
    }
}
