/*
 * Presents a PmxJoint through the IPEJoint interface. Name and the two body indices pass straight
 * through. The eight vector values (position, rotation, move and angle limits, spring constants)
 * are copied into V3 fields by ReadBase at construction. They go back into the PmxJoint members
 * only through WriteBase, which PEPmd calls before copying the joint. Each vector setter stores a
 * new V3 built from the given value rather than the passed object.
 */
using System;
using PmxLib;
using PEPlugin.SDX;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// A PMX joint seen as a PMD joint. BodyA and BodyB are body indices; the vectors are held as
    /// objects until WriteBase.
    /// </summary>
    internal class PEJoint : PmxJoint, IPEJoint, ICloneable
    {
        protected V3 m_position;
        protected V3 m_rotation;
        /// <summary>
        /// Each limit pair is read and written as two independent vectors.
        /// </summary>
        protected V3 m_moveLow;
        protected V3 m_moveHigh;
        protected V3 m_angleLow;
        protected V3 m_angleHigh;
        protected V3 m_springMove;
        protected V3 m_springRotate;

        public PEJoint()
            : base()
        {
            ReadBase();
        }

        public PEJoint(PmxJoint j)
            : base(j, true)
        {
            ReadBase();
        }

        /// <summary>
        /// Clones all eight cached vectors rather than calling ReadBase, so edits not yet written
        /// back in the source are kept in the copy.
        /// </summary>
        public PEJoint(PEJoint j)
            : base(j, true)
        {
            m_position = j.m_position.Clone();
            m_rotation = j.m_rotation.Clone();
            m_moveLow = j.m_moveLow.Clone();
            m_moveHigh = j.m_moveHigh.Clone();
            m_angleLow = j.m_angleLow.Clone();
            m_angleHigh = j.m_angleHigh.Clone();
            m_springMove = j.m_springMove.Clone();
            m_springRotate = j.m_springRotate.Clone();
        }

        protected virtual void ReadBase()
        {
            m_position = new V3(Position);
            m_rotation = new V3(Rotation);
            m_moveLow = new V3(Limit_MoveLow);
            m_moveHigh = new V3(Limit_MoveHigh);
            m_angleLow = new V3(Limit_AngleLow);
            m_angleHigh = new V3(Limit_AngleHigh);
            m_springMove = new V3(SpConst_Move);
            m_springRotate = new V3(SpConst_Rotate);
        }

        /// <summary>
        /// Each assignment stands alone, so their order does not matter; without this call the
        /// PmxJoint members stay at the values read at construction.
        /// </summary>
        internal virtual void WriteBase()
        {
            Position = m_position;
            Rotation = m_rotation;
            Limit_MoveLow = m_moveLow;
            Limit_MoveHigh = m_moveHigh;
            Limit_AngleLow = m_angleLow;
            Limit_AngleHigh = m_angleHigh;
            SpConst_Move = m_springMove;
            SpConst_Rotate = m_springRotate;
        }

        string IPEJoint.Name
        {
            get { return Name; }
            set { Name = value; }
        }

        int IPEJoint.BodyA
        {
            // BodyA and BodyB are indices into the model's body list and are passed through
            // unchanged.
            get { return BodyA; }
            set { BodyA = value; }
        }

        int IPEJoint.BodyB
        {
            get { return BodyB; }
            set { BodyB = value; }
        }

        IPEVector3 IPEJoint.Position
        {
            get { return m_position; }
            set { m_position = new V3(value); }
        }

        IPEVector3 IPEJoint.Rotation
        {
            get { return m_rotation; }
            set { m_rotation = new V3(value); }
        }

        IPEVector3 IPEJoint.Limit_MoveLow
        {
            get { return m_moveLow; }
            set { m_moveLow = new V3(value); }
        }

        IPEVector3 IPEJoint.Limit_MoveHigh
        {
            get { return m_moveHigh; }
            set { m_moveHigh = new V3(value); }
        }

        IPEVector3 IPEJoint.Limit_AngleLow
        {
            get { return m_angleLow; }
            set { m_angleLow = new V3(value); }
        }

        IPEVector3 IPEJoint.Limit_AngleHigh
        {
            get { return m_angleHigh; }
            set { m_angleHigh = new V3(value); }
        }

        IPEVector3 IPEJoint.SpringConst_Move
        {
            // The interface's SpringConst names map to the PmxJoint SpConst members, read and
            // written through the V3 fields like the other vectors.
            get { return m_springMove; }
            set { m_springMove = new V3(value); }
        }

        IPEVector3 IPEJoint.SpringConst_Rotate
        {
            get { return m_springRotate; }
            set { m_springRotate = new V3(value); }
        }

        object ICloneable.Clone()
        {
            return new PEJoint(this);
        }
    }
}
