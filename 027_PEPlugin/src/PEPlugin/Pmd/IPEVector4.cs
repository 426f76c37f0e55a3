namespace PEPlugin.Pmd
{
    /// <summary>
    /// Four-component vector as the PMD interfaces pass it (colours with alpha).
    /// </summary>
    public interface IPEVector4
    {
        float X { get; set; }
        float Y { get; set; }
        float Z { get; set; }
        float W { get; set; }
    }
}
