using System;

namespace PEPlugin
{
    /// <summary>
    /// The host plugins are run by. Plugins check Name to tell which editor runs them.
    /// </summary>
    internal class PEPluginHost : IPEPluginHost
    {
        public PEPluginHost()
        {
            Builder = new PEBuilder();
        }

        public string Name
        {
            get { return "PmxEditor_PluginHost"; }
        }

        public IPEBuilder Builder { get; private set; }
        public IPEConnector Connector { get; private set; }

        public void SetConnector(IPEConnector connector)
        {
            Connector = connector;
        }
    }
}
