namespace PEPlugin {
	/// <summary>
	/// プラグインの起動オプション
	/// </summary>
	public interface IPEPluginOption {
		/// <summary>
		/// Run once when the host starts.
		/// </summary>
		bool Bootup { get; }
		/// <summary>
		/// Add an entry to the plugin menu.
		/// </summary>
		bool RegisterMenu { get; }
		/// <summary>
		/// Menu text; when empty the host shows the plugin's Name instead.
		/// </summary>
		string RegisterMenuText { get; }
	}
}
