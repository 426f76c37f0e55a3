namespace PEPlugin.Pmd
{
    /// <summary>
    /// Expression offset of one vertex object.
    /// </summary>
    public interface IPEXExpressionOffset : System.ICloneable
    {
        IPEXVertex Vertex { get; set; }
        IPEVector3 Offset { get; set; }
    }
}
