namespace PEPlugin.Pmx {
	/// <summary>
	/// ソフトボディ形状 (値はPMXファイルの番号)
	/// </summary>
	public enum SoftBodyShape {
		TriMesh = 0,
		Rope = 1,
	}
}
