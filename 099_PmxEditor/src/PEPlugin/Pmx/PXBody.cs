/*
 * Wraps a PMX rigid body for plugins, holding its bone as an object instead of an index.
 * UpdateFromBase turns the stored Bone index into an object from pmx.PXBone, so it needs that bone
 * list filled first. ConvertToBase calls WriteBase to store the vector values, then turns the bone
 * object back into an index through bxTable. Between those two calls, plugins edit the body
 * through IPXBody.
 */
using System;
using System.Collections.Generic;
using PmxLib;
using PEPlugin.Pmd;
using PEPlugin.SDX;

namespace PEPlugin.Pmx
{
    /// <summary>
    /// A rigid body as plugins see it, with the bone as object. Vectors are held as objects; the
    /// other values are the PMX fields.
    /// </summary>
    internal class PXBody : PEBody, IPXBody
    {
        /// <summary>
        /// The bone as plugins see it; in this class the Bone index field is read only by
        /// UpdateFromBase and written only by ConvertToBase.
        /// </summary>
        private IPXBone m_bone;

        public PXBody()
            : base()
        {
        }

        public PXBody(PmxBody b)
            : base(b)
        {
        }

        /// <summary>
        /// Copies the values; the bone is the same object.
        /// </summary>
        public PXBody(PXBody b)
            : base(b)
        {
            m_bone = b.m_bone;
        }

        public void UpdateFromBase(PXPmx pmx)
        {
            m_bone = CP.SafeGet(pmx.PXBone, Bone);
        }

        /// <summary>
        /// Writes the values and the bone index (-1 for a bone not in bxTable).
        /// </summary>
        public void ConvertToBase(Dictionary<IPXBone, int> bxTable)
        {
            WriteBase();
            // For example, a body whose bone object maps to 4 in bxTable gets Bone = 4; a null
            // bone, or one absent from bxTable, gets -1.
            Bone = (m_bone != null && bxTable.ContainsKey(m_bone)) ? bxTable[m_bone] : -1;
        }

        string IPXBody.Name
        {
            get { return Name; }
            set { Name = value; }
        }

        string IPXBody.NameE
        {
            get { return NameE; }
            set { NameE = value; }
        }

        IPXBone IPXBody.Bone
        {
            get { return m_bone; }
            set { m_bone = value; }
        }

        BodyMode IPXBody.Mode
        {
            // The enums are cast by numeric value, so BodyMode and ModeType must list the modes in
            // the same order; the same holds for BodyBoxKind and BoxKind below.
            get { return (BodyMode)Mode; }
            set { Mode = (ModeType)value; }
        }

        int IPXBody.Group
        {
            get { return Group; }
            set { Group = value; }
        }

        bool[] IPXBody.PassGroup
        {
            get { return PassGroup.Flags; }
        }

        BodyBoxKind IPXBody.BoxKind
        {
            get { return (BodyBoxKind)BoxType; }
            set { BoxType = (BoxKind)value; }
        }

        V3 IPXBody.BoxSize
        {
            get { return m_boxSize; }
            set { m_boxSize = value; }
        }

        V3 IPXBody.Position
        {
            get { return m_position; }
            set { m_position = value; }
        }

        V3 IPXBody.Rotation
        {
            get { return m_rotation; }
            set { m_rotation = value; }
        }

        float IPXBody.Mass
        {
            get { return Mass; }
            set { Mass = value; }
        }

        float IPXBody.PositionDamping
        {
            get { return PositionDamping; }
            set { PositionDamping = value; }
        }

        float IPXBody.RotationDamping
        {
            get { return RotationDamping; }
            set { RotationDamping = value; }
        }

        float IPXBody.Restitution
        {
            get { return Restitution; }
            set { Restitution = value; }
        }

        float IPXBody.Friction
        {
            get { return Friction; }
            set { Friction = value; }
        }

        object ICloneable.Clone()
        {
            return new PXBody(this);
        }
    }
}
