using System;
using PmxLib;

namespace PEPlugin.Pmx
{
    /// <summary>
    /// The PMX header as plugins see it: version, string encoding (0 UTF-16, 1 UTF-8) and number
    /// of additional UVs, read and written on the header's element format.
    /// </summary>
    internal class PXHeader : PmxHeader, IPXHeader
    {
        public PXHeader()
            : base()
        {
        }

        public PXHeader(PmxHeader h)
            : base(h)
        {
        }

        float IPXHeader.Version
        {
            get { return Ver; }
            set { Ver = value; }
        }

        int IPXHeader.StringEncode
        {
            get { return (int)ElementFormat.StringEnc; }
            set { ElementFormat.StringEnc = (PmxElementFormat.StringEncType)value; }
        }

        int IPXHeader.UVACount
        {
            get { return ElementFormat.UVACount; }
            set { ElementFormat.UVACount = value; }
        }

        public new PXHeader Clone()
        {
            return new PXHeader(this);
        }
    }
}
