namespace PEPlugin.View
{
    /// <summary>
    /// The host's views: the main view (as PMD and PMX connector), its settings and tool windows,
    /// and the transform view with its settings.
    /// </summary>
    public interface IPEViewConnector
    {
        IPEPMDViewConnector PMDView { get; }
        IPXPmxViewConnector PmxView { get; }
        IPEViewSettingConnector PMDViewSetting { get; }
        IPEPMDViewHelper PMDViewHelper { get; }
        IPETransformViewConnector TransformView { get; }
        IPEViewSettingConnector TransformViewSetting { get; }
    }
}
