namespace PXCPlugin.Event
{
    /// <summary>
    /// Other requests the host sends to a plugin's event connector: the object-selected view event
    /// (21, beside the PXEventType view events) and the listener counts, which lie in the system
    /// range from 5000.
    /// </summary>
    public enum PXConnectorID
    {
        ObjectSelected = 21,
        GetViewListenerCount = 5101,
        GetUIModelListenerCount = 5102,
    }
}
