namespace PEPlugin.View
{
    /// <summary>
    /// Toon shading setting of a view.
    /// </summary>
    public enum ToonType
    {
        None,
        Type1,
        Type2,
    }
}
