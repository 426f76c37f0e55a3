using System;

namespace PEPlugin
{
    /// <summary>
    /// Arguments of one plugin run: the host, the plugin's own assembly path, and whether it runs
    /// at start-up.
    /// </summary>
    internal class PERunArgs : IPERunArgs
    {
        public PERunArgs(bool bootup, string asmPath, IPEPluginHost host)
        {
            IsBootup = bootup;
            ModulePath = asmPath;
            Host = host;
        }

        public bool IsBootup { get; private set; }
        public IPEPluginHost Host { get; private set; }
        public string ModulePath { get; private set; }
    }
}
