namespace PEPlugin.View
{
    /// <summary>
    /// How a view draws the model surfaces.
    /// </summary>
    public enum FillMode
    {
        Solid,
        Flat,
        Wire,
        SolidWire,
        EdgeWire,
    }
}
