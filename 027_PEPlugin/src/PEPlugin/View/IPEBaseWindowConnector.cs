using System.Drawing;

namespace PEPlugin.View
{
    /// <summary>
    /// A tool window of the host: its position and visibility.
    /// </summary>
    public interface IPEBaseWindowConnector
    {
        Point Location { get; set; }
        bool Visible { get; set; }
        bool Focus();
    }
}
