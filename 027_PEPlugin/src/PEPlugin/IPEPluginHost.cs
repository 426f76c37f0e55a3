/*
 * Gives a plugin the host's name, a builder and the connector to its model and forms.
 */
namespace PEPlugin {
	/// <summary>
	/// プラグインホスト
	/// </summary>
	public interface IPEPluginHost {
		string Name { get; }
		IPEBuilder Builder { get; }
		IPEConnector Connector { get; }
	}
}
