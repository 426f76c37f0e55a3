/*
 * Triangle given by three vertex objects; unlike most PMX parts here, it does not implement
 * ICloneable.
 */
namespace PEPlugin.Pmx {
	/// <summary>
	/// 面(三角形)
	/// </summary>
	public interface IPXFace {
		IPXVertex Vertex1 { get; set; }
		IPXVertex Vertex2 { get; set; }
		IPXVertex Vertex3 { get; set; }
	}
}
