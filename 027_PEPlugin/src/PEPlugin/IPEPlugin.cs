using System;


namespace PEPlugin {
	/// <summary>
	/// プラグイン I/F
	/// <para>The host looks for public classes implementing this interface, reads Option for the
	/// menu entry and calls Run; Dispose is called when the host shuts down.</para>
	/// </summary>
	public interface IPEPlugin : IDisposable {
		string Name { get; }
		string Version { get; }
		string Description { get; }
		IPEPluginOption Option { get; }

		void Run(IPERunArgs args);
	}
}
