namespace PEPlugin.Vme
{
    /// <summary>
    /// Preview settings: the frame range to play and whether bones are shown. A frame of 0 or
    /// less means the default (the first frame, or the last frame for EndFrame).
    /// </summary>
    public class PEVmePreviewOption
    {
        public PEVmePreviewOption(int beginFrame, int endFrame, bool showBone)
        {
            this.BeginFrame = beginFrame;
            this.EndFrame = endFrame;
            this.ShowBone = showBone;
        }

        public int BeginFrame { get; set; }
        public int EndFrame { get; set; }
        public bool ShowBone { get; set; }
    }
}
