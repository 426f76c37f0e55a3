/*
 * One entry of a vertex morph: a vertex object and its V3 offset.
 */
using PEPlugin.SDX;


namespace PEPlugin.Pmx {
	/// <summary>
	/// 頂点モーフオフセット
	/// </summary>
	public interface IPXVertexMorphOffset : IPXMorphOffset {
		IPXVertex Vertex { get; set; }
		V3 Offset { get; set; }
	}
}
