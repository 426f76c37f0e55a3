namespace PEPlugin {
	/// <summary>
	/// チェック結果の種類
	/// </summary>
	public enum PECheckResultType {
		Error,
		Warning,
		Info,
	}
}
