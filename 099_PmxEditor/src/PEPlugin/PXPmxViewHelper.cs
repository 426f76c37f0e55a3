/*
 * Bundles eight view connectors given at construction and hands them to plugins through the
 * IPEPMDViewHelper interface. No connector is created or checked here: each argument is stored as
 * it comes, null included. The private setters keep the set fixed once the constructor has run.
 */
using System;
using PEPlugin.View;

namespace PEPlugin
{
    /// <summary>
    /// The helper windows of the model view as plugins reach them
    /// (args.Host.Connector.View.PMDViewHelper).
    /// </summary>
    internal class PXPmxViewHelper : IPEPMDViewHelper
    {
        public PXPmxViewHelper(IPEVertexEditConnector vertexEdit, IPEPartsSelectConnector partsSelect, IPESubViewConnector subView, IPEViewSettingConnector subViewSetting, IPEVertexGuideConnector vertexGuide, IPEBaseWindowConnector weightEdit, IPEObjectSelectConnector objectSelect, IPEExtensionEditConnector extensionEdit)
        {
            VertexEdit = vertexEdit;
            PartsSelect = partsSelect;
            SubView = subView;
            SubViewSetting = subViewSetting;
            VertexGuide = vertexGuide;
            WeightEdit = weightEdit;
            ObjectSelect = objectSelect;
            ExtensionEdit = extensionEdit;
        }

        public IPEVertexEditConnector VertexEdit { get; private set; }
        public IPEPartsSelectConnector PartsSelect { get; private set; }
        public IPESubViewConnector SubView { get; private set; }
        public IPEViewSettingConnector SubViewSetting { get; private set; }
        public IPEVertexGuideConnector VertexGuide { get; private set; }
        /// <summary>
        /// WeightEdit is typed only as IPEBaseWindowConnector, so callers reach only that
        /// interface's members through it.
        /// </summary>
        public IPEBaseWindowConnector WeightEdit { get; private set; }
        public IPEObjectSelectConnector ObjectSelect { get; private set; }
        public IPEExtensionEditConnector ExtensionEdit { get; private set; }
    }
}
