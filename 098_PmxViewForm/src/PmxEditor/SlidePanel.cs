using System.Windows.Forms;

namespace PmxEditor
{
    /// <summary>
    /// スライダを並べるパネル
    /// </summary>
    internal class SlidePanel : Panel
    {
    }
}
