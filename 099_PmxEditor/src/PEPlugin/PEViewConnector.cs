using System;
using PEPlugin.View;

namespace PEPlugin
{
    /// <summary>
    /// The views a plugin reaches through args.Host.Connector.View: the model view (in its PMD and
    /// PMX roles), its settings, its helper windows, the transform view and its settings.
    /// </summary>
    internal class PEViewConnector : IPEViewConnector
    {
        private IPXPmxViewConnector m_view;

        public PEViewConnector(IPXPmxViewConnector view, IPEViewSettingConnector viewSetting, IPEPMDViewHelper helper, IPETransformViewConnector transformView, IPEViewSettingConnector transformViewSetting)
        {
            m_view = view;
            PMDViewSetting = viewSetting;
            PMDViewHelper = helper;
            TransformView = transformView;
            TransformViewSetting = transformViewSetting;
        }

        public IPEPMDViewConnector PMDView { get { return m_view; } }
        public IPXPmxViewConnector PmxView { get { return m_view; } }
        public IPEViewSettingConnector PMDViewSetting { get; private set; }
        public IPEPMDViewHelper PMDViewHelper { get; private set; }
        public IPETransformViewConnector TransformView { get; private set; }
        public IPEViewSettingConnector TransformViewSetting { get; private set; }
    }
}
