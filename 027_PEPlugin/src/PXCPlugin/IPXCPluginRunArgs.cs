/*
 * Arguments given to Run: a module path string and the plugin connector.
 */
namespace PXCPlugin
{
	public interface IPXCPluginRunArgs
	{
        string ModulePath { get; }

        IPXCPluginConnector Connector { get; }
	}
}
