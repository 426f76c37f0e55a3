using System;
using PEPlugin.Form;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.View;
using PXCPlugin;

namespace PmxEditor
{
    /// <summary>
    /// The parts of the editor that plugins talk to, handed to the plugin manager in one piece:
    /// the model in PMD and PMX form, the main window, the views, and the connector of C plugins.
    /// </summary>
    internal class PluginBridge
    {
        public IPEPmdConnector PmdConnector { get; set; }
        public IPXPmxConnector PmxConnector { get; set; }
        public IPEFormConnector FormConnector { get; set; }
        public IPEViewConnector ViewConnector { get; set; }
        public IPXCPluginConnector CPluginConnector { get; set; }
    }
}
