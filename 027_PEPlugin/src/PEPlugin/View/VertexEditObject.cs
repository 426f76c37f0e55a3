namespace PEPlugin.View
{
    /// <summary>
    /// What the vertex edit window works on.
    /// </summary>
    public enum VertexEditObject
    {
        Vertex,
    }
}
