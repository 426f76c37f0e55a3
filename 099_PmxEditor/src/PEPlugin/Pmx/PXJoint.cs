/*
 * Presents a PMX joint to plugins, keeping the two connected bodies as objects while the inherited
 * PEJoint fields keep their indices. UpdateFromBase turns the BodyA/BodyB indices into objects and
 * needs the model's body list to be filled first. ConvertToBase is the reverse step and needs a
 * table from body object to index. Between those two calls the plugin properties read and write
 * only the object fields and the inherited vector fields, so the index fields stay as they were
 * until ConvertToBase runs.
 */
using System;
using System.Collections.Generic;
using PmxLib;
using PEPlugin.Pmd;
using PEPlugin.SDX;

namespace PEPlugin.Pmx
{
    /// <summary>
    /// A joint as plugins see it, with the two bodies as objects. Vectors are held as objects.
    /// </summary>
    internal class PXJoint : PEJoint, IPXJoint
    {
        /// <summary>
        /// These are what plugins see as BodyA and BodyB; they are null until set or resolved, or
        /// when the index fell outside the body list.
        /// </summary>
        private IPXBody m_bodyA;
        private IPXBody m_bodyB;

        public PXJoint()
            : base()
        {
        }

        public PXJoint(PmxJoint j)
            : base(j)
        {
        }

        /// <summary>
        /// Copies the values; the bodies are the same objects.
        /// </summary>
        public PXJoint(PXJoint j)
            : base(j)
        {
            m_bodyA = j.m_bodyA;
            m_bodyB = j.m_bodyB;
        }

        public void UpdateFromBase(PXPmx pmx)
        {
            // BodyA and BodyB here are the inherited index fields, not the explicit interface
            // properties of the same name, which read m_bodyA and m_bodyB.
            m_bodyA = CP.SafeGet(pmx.PXBody, BodyA);
            m_bodyB = CP.SafeGet(pmx.PXBody, BodyB);
        }

        /// <summary>
        /// Writes the values and the body indices (-1 for a body not in bdxTable).
        /// </summary>
        public void ConvertToBase(Dictionary<IPXBody, int> bdxTable)
        {
            // WriteBase runs before the body indices are assigned, so the indices set on the next
            // two lines are the last values written.
            WriteBase();
            BodyA = (m_bodyA != null && bdxTable.ContainsKey(m_bodyA)) ? bdxTable[m_bodyA] : -1;
            BodyB = (m_bodyB != null && bdxTable.ContainsKey(m_bodyB)) ? bdxTable[m_bodyB] : -1;
        }

        string IPXJoint.Name
        {
            get { return Name; }
            set { Name = value; }
        }

        string IPXJoint.NameE
        {
            get { return NameE; }
            set { NameE = value; }
        }

        PEPlugin.Pmx.JointKind IPXJoint.Kind
        {
            // Casts between the plugin JointKind and the PMX JointKind by numeric value, so the
            // two enums must keep matching values.
            get { return (PEPlugin.Pmx.JointKind)Kind; }
            set { Kind = (PmxJoint.JointKind)value; }
        }

        IPXBody IPXJoint.BodyA
        {
            get { return m_bodyA; }
            set { m_bodyA = value; }
        }

        IPXBody IPXJoint.BodyB
        {
            get { return m_bodyB; }
            set { m_bodyB = value; }
        }

        /// <summary>
        /// The vector properties return and replace the inherited fields themselves, with no copy
        /// made in either direction.
        /// </summary>
        V3 IPXJoint.Position
        {
            get { return m_position; }
            set { m_position = value; }
        }

        V3 IPXJoint.Rotation
        {
            get { return m_rotation; }
            set { m_rotation = value; }
        }

        V3 IPXJoint.Limit_MoveLow
        {
            get { return m_moveLow; }
            set { m_moveLow = value; }
        }

        V3 IPXJoint.Limit_MoveHigh
        {
            get { return m_moveHigh; }
            set { m_moveHigh = value; }
        }

        V3 IPXJoint.Limit_AngleLow
        {
            get { return m_angleLow; }
            set { m_angleLow = value; }
        }

        V3 IPXJoint.Limit_AngleHigh
        {
            get { return m_angleHigh; }
            set { m_angleHigh = value; }
        }

        V3 IPXJoint.SpringConst_Move
        {
            get { return m_springMove; }
            set { m_springMove = value; }
        }

        V3 IPXJoint.SpringConst_Rotate
        {
            get { return m_springRotate; }
            set { m_springRotate = value; }
        }

        /// <summary>
        /// Goes through the copy constructor, so the clone shares both body objects with this
        /// joint.
        /// </summary>
        object ICloneable.Clone()
        {
            return new PXJoint(this);
        }
    }
}
