/*
 * Presents a PmxBody through the IPEBody interface. Name, bone, group, mass, damping, restitution,
 * friction and mode pass straight through to the PmxBody members. Box size, position and rotation
 * are copied into V3 fields by ReadBase at construction. They reach the PmxBody members only when
 * WriteBase runs, as PEPmd does before copying the body. Until then the PmxBody vector members
 * still hold the values read at construction.
 */
using System;
using PmxLib;
using PEPlugin.SDX;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// A PMX rigid body seen as a PMD rigid body. Size, position and rotation are held as vector
    /// objects until WriteBase; PassGroup is the body's own flag array.
    /// </summary>
    internal class PEBody : PmxBody, IPEBody, ICloneable
    {
        protected V3 m_boxSize;
        protected V3 m_position;
        protected V3 m_rotation;

        public PEBody()
            : base()
        {
            ReadBase();
        }

        public PEBody(PmxBody b)
            : base(b, true)
        {
            ReadBase();
        }

        /// <summary>
        /// Clones the cached vectors instead of calling ReadBase, so edits not yet written back in
        /// the source travel into the copy.
        /// </summary>
        public PEBody(PEBody b)
            : base(b, true)
        {
            m_boxSize = b.m_boxSize.Clone();
            m_position = b.m_position.Clone();
            m_rotation = b.m_rotation.Clone();
        }

        protected virtual void ReadBase()
        {
            m_boxSize = new V3(BoxSize);
            m_position = new V3(Position);
            m_rotation = new V3(Rotation);
        }

        /// <summary>
        /// Must run before the PmxBody vector members are read; without it those members keep their
        /// old values after vector edits made through IPEBody.
        /// </summary>
        internal virtual void WriteBase()
        {
            BoxSize = m_boxSize;
            Position = m_position;
            Rotation = m_rotation;
        }

        string IPEBody.Name
        {
            get { return Name; }
            set { Name = value; }
        }

        int IPEBody.Bone
        {
            get { return Bone; }
            set { Bone = value; }
        }

        int IPEBody.Group
        {
            get { return Group; }
            set { Group = value; }
        }

        bool[] IPEBody.PassGroup
        {
            get { return PassGroup.Flags; }
        }

        BodyBoxKind IPEBody.BoxKind
        {
            // Both casts keep the numeric value, so each box kind maps to the member of the other
            // enum with the same number.
            get { return (BodyBoxKind)BoxType; }
            set { BoxType = (BoxKind)value; }
        }

        IPEVector3 IPEBody.BoxSize
        {
            get { return m_boxSize; }
            set { m_boxSize = new V3(value); }
        }

        IPEVector3 IPEBody.Position
        {
            get { return m_position; }
            set { m_position = new V3(value); }
        }

        IPEVector3 IPEBody.Rotation
        {
            get { return m_rotation; }
            set { m_rotation = new V3(value); }
        }

        float IPEBody.Mass
        {
            get { return Mass; }
            set { Mass = value; }
        }

        float IPEBody.PositionDamping
        {
            get { return PositionDamping; }
            set { PositionDamping = value; }
        }

        float IPEBody.RotationDamping
        {
            get { return RotationDamping; }
            set { RotationDamping = value; }
        }

        float IPEBody.Restitution
        {
            get { return Restitution; }
            set { Restitution = value; }
        }

        float IPEBody.Friction
        {
            get { return Friction; }
            set { Friction = value; }
        }

        BodyMode IPEBody.Mode
        {
            get { return (BodyMode)Mode; }
            set { Mode = (ModeType)value; }
        }

        object ICloneable.Clone()
        {
            return new PEBody(this);
        }
    }
}
