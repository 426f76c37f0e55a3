namespace PEPlugin.View
{
    /// <summary>
    /// Multisample setting of a view.
    /// </summary>
    public enum AntiAliasingType
    {
        None,
        Samples2,
        Samples4,
        Samples8,
        Samples16,
    }
}
