using System;

namespace PEPlugin
{
    /// <summary>
    /// Arguments of one plugin run: the host and the plugin's own assembly path.
    /// </summary>
    internal class PERunArgs : IPERunArgs
    {
        public PERunArgs(bool bootup, string asmPath, IPEPluginHost host)
        {
            ModulePath = asmPath;
            Host = host;
        }

        public IPEPluginHost Host { get; private set; }
        public string ModulePath { get; private set; }
    }
}
