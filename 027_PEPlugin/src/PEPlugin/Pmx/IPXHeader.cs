namespace PEPlugin.Pmx {
	/// <summary>
	/// PMXヘッダ
	/// </summary>
	public interface IPXHeader {
		/// <summary>
		/// File version, 2.0 or 2.1.
		/// </summary>
		float Version { get; set; }
		/// <summary>
		/// 0: UTF-16, 1: UTF-8.
		/// </summary>
		int StringEncode { get; set; }
		/// <summary>
		/// Number of additional UV sets per vertex (0 to 4).
		/// </summary>
		int UVACount { get; set; }
	}
}
