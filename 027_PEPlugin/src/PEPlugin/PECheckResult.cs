namespace PEPlugin {
	/// <summary>
	/// チェックプラグインの結果 1件
	/// <para>The host shows Text when the result's Filter is one of the kinds the user
	/// selected.</para>
	/// </summary>
	public class PECheckResult {
		public PECheckResult() { }

		public PECheckResult(string text, PECheckResultType filter = PECheckResultType.Error) {
			Text = text;
			Filter = (int)filter;
		}

		public string Text { get; set; }
		public int Filter { get; set; }
	}
}
