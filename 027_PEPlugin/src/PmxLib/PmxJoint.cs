/*
 * Holds one joint between two bodies and reads or writes it in stream order: two names, a one-byte
 * kind, two body indices sized by f.BodySize, eight vectors, and then the object ID through
 * ReadCID or WriteCID. Copies come from FromPmxJoint, which copies every field and takes the
 * object ID only when asked to. Clone always asks.
 */
using System;
using System.IO;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// A joint between two bodies: kind, placement, move and angle limits and spring constants.
    /// </summary>
    public class PmxJoint : PmxIDObject, IPmxStreamIO, ICloneable, INXName
    {
        /// <summary>
        /// The joint kinds as numbered in the file; version 2.0 has only Sp6DOF.
        /// </summary>
        public enum JointKind
        {
            Sp6DOF = 0,
            G6DOF = 1,
            P2P = 2,
            ConeTwist = 3,
            Slider = 4,
            Hinge = 5,

            /// <summary>
            /// These aliases share the values above, so a kind read from the file compares equal
            /// under either name.
            /// </summary>
            SixDofSpring = Sp6DOF,
            Joint_ConeTwist = ConeTwist,
        }

        public string Name;
        public string NameE;
        public JointKind Kind;
        /// <summary>
        /// Body index. The constructor sets both bodies to -1.
        /// </summary>
        public int BodyA;
        public int BodyB;
        public Vector3 Position;
        public Vector3 Rotation;
        public Vector3 Limit_MoveLow;
        public Vector3 Limit_MoveHigh;
        public Vector3 Limit_AngleLow;
        public Vector3 Limit_AngleHigh;
        public Vector3 SpConst_Move;
        public Vector3 SpConst_Rotate;
        /// <summary>
        /// Not read or written by the stream methods. FromPmxJoint copies these references, so a
        /// copy shares the same PmxBody objects.
        /// </summary>
        public PmxBody RefBodyA;
        public PmxBody RefBodyB;

        public string NXName
        {
            get { return Name; }
        }

        public PmxJoint()
        {
            Name = "";
            NameE = "";
            Kind = JointKind.Sp6DOF;
            BodyA = -1;
            BodyB = -1;
            Position = Vector3.Zero;
            Rotation = Vector3.Zero;
            // Zeroes the four limits and both spring constants, so with Position and Rotation
            // above, all eight vectors of a new joint start at zero.
            ClearParameter();
        }

        /// <summary>
        /// A copy of j; with id false the copy gets an ID of its own.
        /// </summary>
        public PmxJoint(PmxJoint j, bool id)
            : this()
        {
            // this() has already run, so every default is overwritten here; the object ID stays
            // the new one when id is false.
            FromPmxJoint(j, id);
        }

        public void FromPmxJoint(PmxJoint j, bool id)
        {
            Name = j.Name;
            NameE = j.NameE;
            Kind = j.Kind;
            BodyA = j.BodyA;
            BodyB = j.BodyB;
            Position = j.Position;
            Rotation = j.Rotation;
            Limit_MoveLow = j.Limit_MoveLow;
            Limit_MoveHigh = j.Limit_MoveHigh;
            Limit_AngleLow = j.Limit_AngleLow;
            Limit_AngleHigh = j.Limit_AngleHigh;
            SpConst_Move = j.SpConst_Move;
            SpConst_Rotate = j.SpConst_Rotate;
            RefBodyA = j.RefBodyA;
            RefBodyB = j.RefBodyB;
            if (id)
            {
                FromIDObject(j);
            }
        }

        public PmxJoint Clone()
        {
            // Passes true, so the clone carries the same object ID as this joint.
            return new PmxJoint(this, true);
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Move and angle limits to zero (the bodies are held fixed to each other).
        /// </summary>
        public void ClearLimit()
        {
            Limit_MoveLow = Vector3.Zero;
            Limit_MoveHigh = Vector3.Zero;
            Limit_AngleLow = Vector3.Zero;
            Limit_AngleHigh = Vector3.Zero;
        }

        /// <summary>
        /// Limits and spring constants to zero.
        /// </summary>
        public void ClearParameter()
        {
            ClearLimit();
            SpConst_Move = Vector3.Zero;
            SpConst_Rotate = Vector3.Zero;
        }

        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            // A null format falls back to a default PmxElementFormat, as in ToStreamEx.
            f = f ?? new PmxElementFormat();
            Name = PmxStreamHelper.ReadString(s, f);
            NameE = PmxStreamHelper.ReadString(s, f);
            // One byte is cast to JointKind without a range check, so an undefined value is kept
            // as a plain number.
            Kind = (JointKind)s.ReadElement_Int32(1, false);
            BodyA = s.ReadElement_Int32(f.BodySize, true);
            BodyB = s.ReadElement_Int32(f.BodySize, true);
            Position = s.ReadElement_Vector3();
            Rotation = s.ReadElement_Vector3();
            Limit_MoveLow = s.ReadElement_Vector3();
            Limit_MoveHigh = s.ReadElement_Vector3();
            Limit_AngleLow = s.ReadElement_Vector3();
            Limit_AngleHigh = s.ReadElement_Vector3();
            SpConst_Move = s.ReadElement_Vector3();
            SpConst_Rotate = s.ReadElement_Vector3();
            // Read last, after all eight vectors, matching the end of ToStreamEx.
            ReadCID(s, f);
        }

        /// <summary>
        /// Writes the joint; below version 2.1 the kind is written as Sp6DOF, the only kind of
        /// that version.
        /// </summary>
        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            f = f ?? new PmxElementFormat();
            PmxStreamHelper.WriteString(s, Name, f);
            PmxStreamHelper.WriteString(s, NameE, f);
            // Example: with f.Ver 2.0, a Hinge joint is written as 0 (Sp6DOF), and reading it back
            // gives Sp6DOF, so the kind does not survive below 2.1.
            s.WriteElement_Int32(f.Ver < 2.1f ? (int)JointKind.Sp6DOF : (int)Kind, 1, false);
            s.WriteElement_Int32(BodyA, f.BodySize, true);
            s.WriteElement_Int32(BodyB, f.BodySize, true);
            s.WriteElement_Vector3(Position);
            s.WriteElement_Vector3(Rotation);
            s.WriteElement_Vector3(Limit_MoveLow);
            s.WriteElement_Vector3(Limit_MoveHigh);
            s.WriteElement_Vector3(Limit_AngleLow);
            s.WriteElement_Vector3(Limit_AngleHigh);
            s.WriteElement_Vector3(SpConst_Move);
            s.WriteElement_Vector3(SpConst_Rotate);
            WriteCID(s, f);
        }
    }
}
