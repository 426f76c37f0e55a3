/*
 * Holds the PMD model header and converts it two ways. ToBytes/FromBytes use the fixed 283-byte
 * layout of key, version, name and comment (3 + 4 + 20 + 256). ToStreamEx/FromStreamEx carry only
 * the four strings, Japanese and English. Key and Version therefore exist only in the byte form,
 * and a stream read leaves them as they were.
 */
using System;
using System.IO;
using System.Text;
using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// PMD header: the key "Pmd", the version (1.0) and the fixed-size model name (20 bytes) and
    /// comment (256 bytes). The English name and comment are kept here too, but the file stores
    /// them in the optional English block that MMD_Pmd reads and writes.
    /// </summary>
    internal class PMD_Header : IBytesConvert, IPmxStreamIO
    {
        const string PmdKey = "Pmd";
        const int NameBytes = 20;
        const int CommentBytes = 256;

        /// <summary>
        /// key(3) + version(4) + name(20) + comment(256)
        /// </summary>
        public static readonly int UnitBytes = 3 + 4 + NameBytes + CommentBytes;

        public string Key;
        /// <summary>
        /// Read as a 4-byte float right after the key; Clear sets it to 1.0.
        /// </summary>
        public float Version;
        public string ModelName;
        public string ModelNameE;
        public string Comment;
        public string CommentE;

        /// <summary>
        /// Starts from the Clear values, so a new header already carries the expected key.
        /// </summary>
        public PMD_Header()
        {
            Clear();
        }

        public PMD_Header(PMD_Header h)
        {
            Key = h.Key;
            Version = h.Version;
            ModelName = h.ModelName;
            ModelNameE = h.ModelNameE;
            Comment = h.Comment;
            CommentE = h.CommentE;
        }

        /// <summary>
        /// Resets to a fresh header: the constant key, version 1.0 and empty strings, which ToBytes
        /// writes as blank fixed-size fields.
        /// </summary>
        public void Clear()
        {
            Key = PmdKey;
            Version = 1.0f;
            ModelName = "";
            ModelNameE = "";
            Comment = "";
            CommentE = "";
        }

        /// <summary>
        /// True when the key read by FromBytes is "Pmd".
        /// </summary>
        public bool IsEnableHeader()
        {
            // A new or cleared header also passes this check, because both set Key to the same
            // constant.
            return Key == PmdKey;
        }

        public int ByteCount
        {
            get { return UnitBytes; }
        }

        public byte[] ToBytes()
        {
            using (MemoryStream ms = new MemoryStream(UnitBytes))
            using (BinaryWriter w = new BinaryWriter(ms))
            {
                // Writes the constant rather than the Key field, so a header read with any other
                // key is written back with "Pmd".
                w.Write(Encoding.ASCII.GetBytes(PmdKey));
                w.Write(Version);
                byte[] name = new byte[NameBytes];
                BytesStringProc.SetString(name, ModelName, 0, 253);
                w.Write(name);
                byte[] comment = new byte[CommentBytes];
                BytesStringProc.SetString(comment, Comment, 0, 253);
                w.Write(comment);
                w.Flush();
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Reads at fixed offsets from startIndex: key at 0, version at 3, name at 7 and comment at
        /// 27; ModelNameE and CommentE are left untouched.
        /// </summary>
        public void FromBytes(byte[] bytes, int startIndex)
        {
            int pos = startIndex;
            Key = Encoding.ASCII.GetString(bytes, pos, 3);
            pos += 3;
            Version = BitConverter.ToSingle(bytes, pos);
            pos += 4;
            byte[] name = new byte[NameBytes];
            Array.Copy(bytes, pos, name, 0, NameBytes);
            ModelName = BytesStringProc.GetString(name, 0);
            pos += NameBytes;
            byte[] comment = new byte[CommentBytes];
            Array.Copy(bytes, pos, comment, 0, CommentBytes);
            Comment = BytesStringProc.GetString(comment, 0);
        }

        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            // Builds a default format when none is passed, as every stream method here does.
            f = f ?? new PmxElementFormat(1);
            // The order must match ToStreamEx: name, English name, comment, English comment.
            ModelName = s.ReadString((int)f.StringEnc);
            ModelNameE = s.ReadString((int)f.StringEnc);
            Comment = s.ReadString((int)f.StringEnc);
            CommentE = s.ReadString((int)f.StringEnc);
        }

        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            f = f ?? new PmxElementFormat(1);
            s.WriteString(ModelName, (int)f.StringEnc);
            s.WriteString(ModelNameE, (int)f.StringEnc);
            s.WriteString(Comment, (int)f.StringEnc);
            s.WriteString(CommentE, (int)f.StringEnc);
        }
    }
}
