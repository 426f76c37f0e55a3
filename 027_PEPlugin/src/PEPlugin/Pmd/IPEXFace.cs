namespace PEPlugin.Pmd
{
    /// <summary>
    /// Triangle given by its three vertex objects.
    /// </summary>
    public interface IPEXFace : System.ICloneable
    {
        IPEXVertex Vertex1 { get; set; }
        IPEXVertex Vertex2 { get; set; }
        IPEXVertex Vertex3 { get; set; }
    }
}
