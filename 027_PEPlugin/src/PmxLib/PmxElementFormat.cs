namespace PmxLib
{
    /// <summary>
    /// How the elements of a model are laid out in a stream: the version, the string encoding,
    /// the number of additional UVs per vertex and the byte widths (1, 2 or 4) of the indices.
    /// Vertex indices are unsigned for widths 1 and 2; the others are signed so that -1 marks
    /// "none". WithID adds each element's object ID after the element.
    /// </summary>
    public class PmxElementFormat
    {
        public enum StringEncType
        {
            UTF16 = 0,
            UTF8 = 1,

            utf16 = UTF16,
            utf8 = UTF8,
        }

        public float Ver { get; set; }
        public StringEncType StringEnc { get; set; }
        public int UVACount { get; set; }
        public int VertexSize { get; set; }
        public int TexSize { get; set; }
        public int MaterialSize { get; set; }
        public int BoneSize { get; set; }
        public int MorphSize { get; set; }
        public int BodySize { get; set; }
        public bool WithID { get; set; }

        /// <summary>
        /// UTF-16, no additional UV and 4-byte indices.
        /// </summary>
        public PmxElementFormat(float ver = 2.1f)
        {
            Ver = ver;
            StringEnc = StringEncType.UTF16;
            UVACount = 0;
            VertexSize = 4;
            TexSize = 4;
            MaterialSize = 4;
            BoneSize = 4;
            MorphSize = 4;
            BodySize = 4;
            WithID = false;
        }

        public PmxElementFormat(PmxElementFormat f)
        {
            FromFormat(f);
        }

        public void FromFormat(PmxElementFormat f)
        {
            Ver = f.Ver;
            StringEnc = f.StringEnc;
            UVACount = f.UVACount;
            VertexSize = f.VertexSize;
            TexSize = f.TexSize;
            MaterialSize = f.MaterialSize;
            BoneSize = f.BoneSize;
            MorphSize = f.MorphSize;
            BodySize = f.BodySize;
            WithID = f.WithID;
        }

        public PmxElementFormat Clone()
        {
            return new PmxElementFormat(this);
        }

        /// <summary>
        /// The widest layout: 4-byte indices and all four additional UVs, so any element fits.
        /// </summary>
        public void InitializeMax()
        {
            UVACount = 4;
            VertexSize = 4;
            TexSize = 4;
            MaterialSize = 4;
            BoneSize = 4;
            MorphSize = 4;
            BodySize = 4;
        }

        /// <summary>
        /// Width of an unsigned index into a list of count items: 1 below 256, 2 below 65536,
        /// else 4.
        /// </summary>
        public static int GetUnsignedBufSize(int count)
        {
            if (count < 256)
            {
                return 1;
            }
            if (count < 65536)
            {
                return 2;
            }
            return 4;
        }

        /// <summary>
        /// Width of a signed index into a list of count items, leaving room for -1: 1 below
        /// 128, 2 below 32768, else 4.
        /// </summary>
        public static int GetSignedBufSize(int count)
        {
            if (count < 128)
            {
                return 1;
            }
            if (count < 32768)
            {
                return 2;
            }
            return 4;
        }
    }
}
