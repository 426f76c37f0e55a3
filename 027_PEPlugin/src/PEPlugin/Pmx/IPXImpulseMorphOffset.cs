/*
 * One entry of an impulse morph: a rigid body object with a velocity, a torque and a Local flag.
 */
using PEPlugin.SDX;


namespace PEPlugin.Pmx {
	/// <summary>
	/// インパルスモーフオフセット
	/// </summary>
	public interface IPXImpulseMorphOffset : IPXMorphOffset {
		IPXBody Body { get; set; }
		bool Local { get; set; }
		V3 Velocity { get; set; }
		V3 Torque { get; set; }
	}
}
