using System;
using PEPlugin.Form;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.View;

namespace PEPlugin
{
    /// <summary>
    /// What a plugin reaches through args.Host.Connector: the model in PMX and PMD form, the main
    /// window, the views and the plugin system. The editor sets each part once at start-up.
    /// </summary>
    internal class PEConnector : IPEConnector
    {
        public PEConnector()
        {
        }

        public IPEFormConnector Form { get; private set; }
        public IPEPmdConnector Pmd { get; private set; }
        public IPXPmxConnector Pmx { get; private set; }
        public IPEViewConnector View { get; private set; }
        public IPESystemConnector System { get; private set; }

        public void SetFormConnector(IPEFormConnector form)
        {
            Form = form;
        }

        public void SetPmdConnector(IPEPmdConnector pmd)
        {
            Pmd = pmd;
        }

        public void SetPmxConnector(IPXPmxConnector pmx)
        {
            Pmx = pmx;
        }

        public void SetViewConnector(IPEViewConnector view)
        {
            View = view;
        }

        public void SetSystemConnector(IPESystemConnector system)
        {
            System = system;
        }
    }
}
