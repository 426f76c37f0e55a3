/*
 * Describes a PMX joint between two rigid body objects, with the same limit and spring vectors as
 * the PMD joint.
 */
using System;
using PEPlugin.SDX;


namespace PEPlugin.Pmx {
	/// <summary>
	/// ジョイント
	/// </summary>
	public interface IPXJoint : ICloneable {
		string Name { get; set; }
		string NameE { get; set; }
		/// <summary>
		/// Kind takes a JointKind value; PMX 2.0 has only Sp6DOF.
		/// </summary>
		JointKind Kind { get; set; }
		IPXBody BodyA { get; set; }
		IPXBody BodyB { get; set; }
		V3 Position { get; set; }
		V3 Rotation { get; set; }

		/// <summary>
		/// Limits come in low and high pairs, one pair for movement and one for angle.
		/// </summary>
		V3 Limit_MoveLow { get; set; }
		V3 Limit_MoveHigh { get; set; }
		V3 Limit_AngleLow { get; set; }
		V3 Limit_AngleHigh { get; set; }
		V3 SpringConst_Move { get; set; }
		V3 SpringConst_Rotate { get; set; }
	}
}
