/*
 * One entry of a bone morph: a bone object with a translation and a rotation.
 */
using PEPlugin.SDX;


namespace PEPlugin.Pmx {
	/// <summary>
	/// ボーンモーフオフセット
	/// </summary>
	public interface IPXBoneMorphOffset : IPXMorphOffset {
		IPXBone Bone { get; set; }
		V3 Translation { get; set; }
		Q Rotation { get; set; }
	}
}
