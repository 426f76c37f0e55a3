/*
 * Holds one PMD toon texture name and converts it to and from a fixed 100-byte record or a stream
 * element. FromBytes and ToBytes always use exactly 100 bytes, while the stream methods leave the
 * string length and encoding to the element format.
 */
using System;
using System.IO;
using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// One of the ten PMD toon texture names (100 bytes each). A material's ToonNo picks one.
    /// </summary>
    internal class PMD_ToonName : IBytesConvert, IPmxStreamIO
    {
        /// <summary>
        /// Every record takes this many bytes however long Name is, so toon entries can be laid end
        /// to end.
        /// </summary>
        const int NameBytes = 100;

        public static readonly int UnitBytes = NameBytes;

        public string Name;

        public PMD_ToonName()
            : this("")
        {
        }

        public PMD_ToonName(string name)
        {
            Name = name;
        }

        /// <summary>
        /// The shared toon of slot i: 0 gives "toon01.bmp".
        /// </summary>
        public static string GetDefaultToonName(int i)
        {
            return SystemToon.GetToonName(i);
        }

        public void Clear()
        {
            Name = "";
        }

        public int ByteCount
        {
            get { return UnitBytes; }
        }

        public byte[] ToBytes()
        {
            // A fresh 100-byte array means ToBytes always returns exactly UnitBytes bytes, even
            // for an empty name.
            byte[] buf = new byte[NameBytes];
            BytesStringProc.SetString(buf, Name, 0, 253);
            return buf;
        }

        public void FromBytes(byte[] bytes, int startIndex)
        {
            byte[] buf = new byte[NameBytes];
            // Exactly 100 bytes are copied from startIndex; Array.Copy throws if fewer remain.
            Array.Copy(bytes, startIndex, buf, 0, NameBytes);
            Name = BytesStringProc.GetString(buf, 0);
        }

        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            // When no format is given, a default one is built, so callers may pass null.
            f = f ?? new PmxElementFormat(1);
            Name = s.ReadString((int)f.StringEnc);
        }

        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            f = f ?? new PmxElementFormat(1);
            s.WriteString(Name, (int)f.StringEnc);
        }
    }
}
