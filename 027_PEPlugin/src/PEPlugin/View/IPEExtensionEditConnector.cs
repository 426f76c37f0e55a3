namespace PEPlugin.View
{
    /// <summary>
    /// The host's extended edit window.
    /// </summary>
    public interface IPEExtensionEditConnector : IPEBaseWindowConnector
    {
    }
}
