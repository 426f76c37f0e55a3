namespace PEPlugin {
	/// <summary>
	/// Run に渡される引数
	/// </summary>
	public interface IPERunArgs {
		IPEPluginHost Host { get; }
		/// <summary>
		/// Path of the plugin's own assembly.
		/// </summary>
		string ModulePath { get; }
	}
}
