namespace PEPlugin.Pmd
{
    /// <summary>
    /// Three-component vector as the PMD interfaces pass it (positions, normals, angles).
    /// </summary>
    public interface IPEVector3
    {
        float X { get; set; }
        float Y { get; set; }
        float Z { get; set; }
    }
}
