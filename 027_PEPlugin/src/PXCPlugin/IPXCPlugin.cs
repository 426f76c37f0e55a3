/*
 * Plugin contract with name, version, description and menu text, a Run entry that takes run
 * arguments, and Dispose from IDisposable.
 */
using System;

namespace PXCPlugin
{
	public interface IPXCPlugin : IDisposable
    {
        string Name { get; }
        string Version { get; }
        string Description { get; }
	    string MenuText { get; }

	    void Run(IPXCPluginRunArgs args);
    }
}
