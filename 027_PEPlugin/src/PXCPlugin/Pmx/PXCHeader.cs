using PEPlugin.Pmx;

namespace PXCPlugin.Pmx
{
    /// <summary>
    /// File header of a PXCPmx: version, text encoding (0 UTF-16, 1 UTF-8) and the number of
    /// additional UV slots per vertex.
    /// </summary>
    internal class PXCHeader : IPXHeader
    {
        public PXCHeader()
        {
            Clear();
        }

        public float Version { get; set; }
        public int StringEncode { get; set; }
        public int UVACount { get; set; }

        /// <summary>
        /// Version 2.1, UTF-16 text, no additional UV.
        /// </summary>
        public void Clear()
        {
            Version = 2.1f;
            StringEncode = 0;
            UVACount = 0;
        }

        public PXCHeader Clone()
        {
            PXCHeader h = new PXCHeader();
            h.Version = Version;
            h.StringEncode = StringEncode;
            h.UVACount = UVACount;
            return h;
        }
    }
}
