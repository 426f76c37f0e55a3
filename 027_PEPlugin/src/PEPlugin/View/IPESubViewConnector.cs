namespace PEPlugin.View
{
    /// <summary>
    /// The host's sub view window.
    /// </summary>
    public interface IPESubViewConnector : IPESizableWindowConnector
    {
        void UpdateView();
    }
}
