namespace PXCPlugin.Event
{
    /// <summary>
    /// Event numbers the host sends to a plugin's event connector. View events are below 1000 and
    /// model (UI model) events from 1000, the ranges the plugin's connector dispatches on; the
    /// values are the ones its listeners switch on.
    /// </summary>
    public enum PXEventType
    {
        ViewClick = 0,
        ViewDoubleClick = 1,
        MouseMove = 2,
        MouseDown = 3,
        MouseUp = 4,
        MouseWheel = 5,
        ViewKeyDownEvent = 11,
        ViewKeyUpEvent = 12,
        UpdatedEvent = 22,
        UndoEvent = 23,
        RedoEvent = 24,

        UIModelInMove = 1011,
        UIModelMouseDown = 1012,
        UIModelMouseUp = 1013,
        UIModelMouseEnter = 1014,
        UIModelMouseLeave = 1015,
        UIModelMouseDrag = 1016,
        UIModelMouseDragEnd = 1017,
        UIModelClick = 1018,
        UIModelDoubleClick = 1019,
    }
}
