namespace PEPlugin.Vmd
{
    /// <summary>
    /// A motion key at one frame.
    /// </summary>
    public interface IPEVmdKey
    {
        int FrameIndex { get; set; }
    }
}
