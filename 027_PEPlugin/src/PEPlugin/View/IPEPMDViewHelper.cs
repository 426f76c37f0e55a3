/*
 * Gives plugins one connector for each tool window around the main view; every one derives from
 * IPEBaseWindowConnector, so each can be moved, shown or focused.
 */
namespace PEPlugin.View
{
    /// <summary>
    /// The host's tool windows around the main view.
    /// </summary>
    public interface IPEPMDViewHelper
    {
        IPEVertexEditConnector VertexEdit { get; }
        IPEPartsSelectConnector PartsSelect { get; }
        IPESubViewConnector SubView { get; }
        IPEViewSettingConnector SubViewSetting { get; }
        IPEVertexGuideConnector VertexGuide { get; }
        /// <summary>
        /// WeightEdit has no connector type of its own, so only its location, visibility and focus
        /// can be reached.
        /// </summary>
        IPEBaseWindowConnector WeightEdit { get; }
        IPEObjectSelectConnector ObjectSelect { get; }
        IPEExtensionEditConnector ExtensionEdit { get; }
    }
}
