using PEPlugin.SDX;


namespace PEPlugin.Pmx {
	/// <summary>
	/// 材質モーフオフセット
	/// </summary>
	public interface IPXMaterialMorphOffset : IPXMorphOffset {
		/// <summary>
		/// Target material; null means every material.
		/// </summary>
		IPXMaterial Material { get; set; }
		/// <summary>
		/// 0: multiply, 1: add.
		/// </summary>
		int Op { get; set; }
		V4 Diffuse { get; set; }
		V3 Specular { get; set; }
		float Power { get; set; }
		V3 Ambient { get; set; }
		V4 EdgeColor { get; set; }
		float EdgeSize { get; set; }
		V4 Tex { get; set; }
		V4 Sphere { get; set; }
		V4 Toon { get; set; }
	}
}
