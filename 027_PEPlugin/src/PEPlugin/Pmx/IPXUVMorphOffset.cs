/*
 * One entry of a UV morph: a vertex object and a V4 offset.
 */
using PEPlugin.SDX;


namespace PEPlugin.Pmx {
	/// <summary>
	/// UVモーフオフセット
	/// </summary>
	public interface IPXUVMorphOffset : IPXMorphOffset {
		IPXVertex Vertex { get; set; }
		V4 Offset { get; set; }
	}
}
