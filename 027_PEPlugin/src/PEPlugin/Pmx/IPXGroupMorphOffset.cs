/*
 * One entry of a group morph: another morph object, applied at Ratio.
 */
namespace PEPlugin.Pmx {
	/// <summary>
	/// グループモーフオフセット
	/// </summary>
	public interface IPXGroupMorphOffset : IPXMorphOffset {
		IPXMorph Morph { get; set; }
		float Ratio { get; set; }
	}
}
