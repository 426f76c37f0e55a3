using System.Drawing;
using System.Windows.Forms;

namespace PEPlugin.View
{
    /// <summary>
    /// A host window that can also be resized, minimized or maximized.
    /// </summary>
    public interface IPESizableWindowConnector : IPEBaseWindowConnector
    {
        Size Size { get; set; }
        FormWindowState WindowState { get; set; }
    }
}
