namespace PEPlugin.Pmx {
	/// <summary>
	/// 材質の描画プリミティブ (PMX 2.1 の点描画 / 線描画)
	/// </summary>
	public enum PrimitiveType {
		Tri = 0,
		Point = 1,
		Line = 2,
	}
}
