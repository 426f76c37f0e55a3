namespace PEPlugin.View
{
    /// <summary>
    /// The host's object select window.
    /// </summary>
    public interface IPEObjectSelectConnector : IPEBaseWindowConnector
    {
    }
}
