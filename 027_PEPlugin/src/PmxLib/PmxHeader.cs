using System;
using System.IO;
using System.Text;

namespace PmxLib
{
    /// <summary>
    /// The file header: the key "PMX ", the version and the globals block (string encoding,
    /// additional UV count and the six index widths, one byte each, after a 1-byte block size).
    /// </summary>
    public class PmxHeader : IPmxStreamIO
    {
        /// <summary>
        /// Thrown when loading a model is given up.
        /// </summary>
        public class LoadException : Exception
        {
            public LoadException(string message)
                : base(message)
            {
            }
        }

        const string PmxKey = "PMX ";

        public PmxElementFormat ElementFormat { get; private set; }

        /// <summary>
        /// The file version, kept in ElementFormat.Ver.
        /// </summary>
        public float Ver
        {
            get { return ElementFormat.Ver; }
            set { ElementFormat.Ver = value; }
        }

        /// <summary>
        /// True when the last header read did not start with the key.
        /// </summary>
        public bool BadKey { get; private set; }

        /// <summary>
        /// Version 2.1, UTF-16, no additional UV, 4-byte indices.
        /// </summary>
        public PmxHeader()
            : this(2.1f)
        {
        }

        public PmxHeader(float ver)
        {
            ElementFormat = new PmxElementFormat(ver);
            BadKey = false;
        }

        public PmxHeader(PmxHeader h)
            : this()
        {
            FromHeader(h);
        }

        public void FromHeader(PmxHeader h)
        {
            ElementFormat.FromFormat(h.ElementFormat);
            BadKey = h.BadKey;
        }

        /// <summary>
        /// Takes the version, encoding, UV count and index widths of f.
        /// </summary>
        public void FromElementFormat(PmxElementFormat f)
        {
            ElementFormat.FromFormat(f);
        }

        public PmxHeader Clone()
        {
            return new PmxHeader(this);
        }

        /// <summary>
        /// Reads the header; f is not used, the header carries its own format. A block of more
        /// than 8 bytes keeps only the first 8.
        /// </summary>
        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            byte[] key = PmxStreamHelper.ReadBytes(s, 4);
            BadKey = Encoding.ASCII.GetString(key) != PmxKey;
            ElementFormat.Ver = s.ReadElement_Float();
            int n = s.ReadElement_Int32(1, false);
            byte[] buf = PmxStreamHelper.ReadBytes(s, n);
            byte[] g = new byte[8];
            Array.Copy(buf, g, Math.Min(n, g.Length));
            ElementFormat.StringEnc = (PmxElementFormat.StringEncType)g[0];
            ElementFormat.UVACount = g[1];
            ElementFormat.VertexSize = g[2];
            ElementFormat.TexSize = g[3];
            ElementFormat.MaterialSize = g[4];
            ElementFormat.BoneSize = g[5];
            ElementFormat.MorphSize = g[6];
            ElementFormat.BodySize = g[7];
        }

        /// <summary>
        /// Writes the header from ElementFormat; f is not used.
        /// </summary>
        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            byte[] key = Encoding.ASCII.GetBytes(PmxKey);
            s.Write(key, 0, key.Length);
            s.WriteElement_Float(ElementFormat.Ver);
            byte[] g = new byte[]
            {
                (byte)ElementFormat.StringEnc,
                (byte)ElementFormat.UVACount,
                (byte)ElementFormat.VertexSize,
                (byte)ElementFormat.TexSize,
                (byte)ElementFormat.MaterialSize,
                (byte)ElementFormat.BoneSize,
                (byte)ElementFormat.MorphSize,
                (byte)ElementFormat.BodySize,
            };
            s.WriteElement_Int32(g.Length, 1, false);
            s.Write(g, 0, g.Length);
        }
    }
}
