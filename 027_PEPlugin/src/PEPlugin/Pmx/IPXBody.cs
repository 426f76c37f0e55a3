using System;
using PEPlugin.Pmd;
using PEPlugin.SDX;


namespace PEPlugin.Pmx {
	/// <summary>
	/// 剛体
	/// </summary>
	public interface IPXBody : ICloneable {
		string Name { get; set; }
		string NameE { get; set; }
		IPXBone Bone { get; set; }
		BodyMode Mode { get; set; }

		/// <summary>
		/// Collision group (0 to 15).
		/// </summary>
		int Group { get; set; }
		/// <summary>
		/// One flag per group; true where this body does not collide with that group.
		/// </summary>
		bool[] PassGroup { get; }

		BodyBoxKind BoxKind { get; set; }
		V3 BoxSize { get; set; }
		V3 Position { get; set; }
		V3 Rotation { get; set; }

		float Mass { get; set; }
		float PositionDamping { get; set; }
		float RotationDamping { get; set; }
		float Restitution { get; set; }
		float Friction { get; set; }
	}
}
