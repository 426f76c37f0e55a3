namespace PEPlugin.Pmx {
	/// <summary>
	/// スフィアモード (値はPMXファイルの番号)
	/// </summary>
	public enum SphereType {
		None = 0,
		Mul = 1,
		Add = 2,
		SubTex = 3,
	}
}
