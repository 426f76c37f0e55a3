namespace PEPlugin.View
{
    /// <summary>
    /// The host's transform (pose) view window.
    /// </summary>
    public interface IPETransformViewConnector : IPESizableWindowConnector
    {
        void UpdateView();
    }
}
