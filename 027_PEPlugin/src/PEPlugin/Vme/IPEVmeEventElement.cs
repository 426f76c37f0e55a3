namespace PEPlugin.Vme
{
    /// <summary>
    /// An element (bone, morph, camera position, light) that frame events can be set on and that
    /// a group can hold.
    /// </summary>
    public interface IPEVmeEventElement : IPEVmeElement
    {
    }
}
