using System.IO;

namespace PmxLib
{
    /// <summary>
    /// An element that reads and writes itself in the binary model layout. The format gives the
    /// index widths, the string encoding, the version and whether an object ID follows.
    /// </summary>
    public interface IPmxStreamIO
    {
        void FromStreamEx(Stream s, PmxElementFormat f = null);
        void ToStreamEx(Stream s, PmxElementFormat f = null);
    }
}
