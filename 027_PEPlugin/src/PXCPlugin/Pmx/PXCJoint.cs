/*
 * Holds one physics joint's type, the two bodies it links, its pose, its limits and its spring
 * constants as mutable properties. The parameterless constructor gives every vector property a new
 * V3 and the copy constructor clones each of the eight vectors, so a copy shares no vector with
 * its source but still links the same two body objects.
 */
using System;
using PEPlugin.Pmx;
using PEPlugin.SDX;

namespace PXCPlugin.Pmx
{
    /// <summary>
    /// Joint between two rigid bodies with its movement and angle limits and spring constants.
    /// </summary>
    internal class PXCJoint : IPXJoint, ICloneable
    {
        public PXCJoint()
        {
            Name = "";
            NameE = "";
            // A new joint is of kind Sp6DOF; BodyA and BodyB stay null until set.
            Kind = JointKind.Sp6DOF;
            Position = new V3();
            Rotation = new V3();
            Limit_MoveLow = new V3();
            Limit_MoveHigh = new V3();
            Limit_AngleLow = new V3();
            Limit_AngleHigh = new V3();
            SpringConst_Move = new V3();
            SpringConst_Rotate = new V3();
        }

        /// <summary>
        /// Copies the values; the bodies are the same objects as in j.
        /// </summary>
        public PXCJoint(PXCJoint j)
        {
            Name = j.Name;
            NameE = j.NameE;
            Kind = j.Kind;
            // Bodies are copied by reference; to make a copy join other bodies, reassign BodyA and
            // BodyB after cloning.
            BodyA = j.BodyA;
            BodyB = j.BodyB;
            // Each V3 is cloned, so editing a position, limit or spring on one joint leaves the
            // other unchanged.
            Position = j.Position.Clone();
            Rotation = j.Rotation.Clone();
            Limit_MoveLow = j.Limit_MoveLow.Clone();
            Limit_MoveHigh = j.Limit_MoveHigh.Clone();
            Limit_AngleLow = j.Limit_AngleLow.Clone();
            Limit_AngleHigh = j.Limit_AngleHigh.Clone();
            SpringConst_Move = j.SpringConst_Move.Clone();
            SpringConst_Rotate = j.SpringConst_Rotate.Clone();
        }

        public string Name { get; set; }
        public string NameE { get; set; }
        public JointKind Kind { get; set; }
        public IPXBody BodyA { get; set; }
        public IPXBody BodyB { get; set; }
        public V3 Position { get; set; }
        public V3 Rotation { get; set; }
        public V3 Limit_MoveLow { get; set; }
        public V3 Limit_MoveHigh { get; set; }
        public V3 Limit_AngleLow { get; set; }
        public V3 Limit_AngleHigh { get; set; }
        public V3 SpringConst_Move { get; set; }
        public V3 SpringConst_Rotate { get; set; }

        /// <summary>
        /// Returns a PXCJoint typed as object, to satisfy ICloneable; cast it back to use it.
        /// </summary>
        public object Clone()
        {
            return new PXCJoint(this);
        }
    }
}
