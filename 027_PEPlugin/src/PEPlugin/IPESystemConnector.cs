using PXCPlugin;


namespace PEPlugin {
	/// <summary>
	/// プラグインシステムへの接続
	/// </summary>
	public interface IPESystemConnector {
		/// <summary>
		/// Location of PEPlugin.dll, for compiling scripts against it.
		/// </summary>
		string PEPluginAssemblyPath { get; }
		/// <summary>
		/// Location of SlimDX.dll, or an empty string when none is known.
		/// </summary>
		string SlimDXAssemblyPath { get; }
		string DefaultPluginFolderPath { get; }

		/// <summary>
		/// A new run-args object for a C plugin whose module lies at path.
		/// </summary>
		IPXCPluginRunArgs GetCPluginRunArgsClone(string path);
	}
}
