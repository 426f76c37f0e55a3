namespace PEPlugin.Pmd
{
    /// <summary>
    /// Two-component vector as the PMD interfaces pass it (texture coordinates).
    /// </summary>
    public interface IPEVector2
    {
        float X { get; set; }
        float Y { get; set; }
    }
}
