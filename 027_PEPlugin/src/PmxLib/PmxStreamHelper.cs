using System;
using System.IO;
using System.Text;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// Reads and writes the binary elements of the model file: little-endian integers of 1, 2 or
    /// 4 bytes, floats, vectors and length-prefixed strings. The methods are also called as
    /// extension methods on Stream.
    /// </summary>
    public static class PmxStreamHelper
    {
        /// <summary>
        /// Reads exactly count bytes; a stream that ends first throws EndOfStreamException.
        /// </summary>
        internal static byte[] ReadBytes(Stream s, int count)
        {
            byte[] buf = new byte[count];
            int pos = 0;
            while (pos < count)
            {
                int n = s.Read(buf, pos, count - pos);
                if (n <= 0)
                {
                    throw new EndOfStreamException();
                }
                pos += n;
            }
            return buf;
        }

        /// <summary>
        /// Reads an integer of bufSize bytes (1, 2 or 4). With signed false, 1 and 2 byte values
        /// read as 0..255 and 0..65535; with signed true, 0xFF reads as -1.
        /// </summary>
        public static int ReadElement_Int32(this Stream s, int bufSize = 4, bool signed = true)
        {
            byte[] buf = ReadBytes(s, bufSize);
            switch (bufSize)
            {
                case 1:
                    return signed ? (int)(sbyte)buf[0] : (int)buf[0];
                case 2:
                    return signed ? (int)BitConverter.ToInt16(buf, 0) : (int)BitConverter.ToUInt16(buf, 0);
                default:
                    return BitConverter.ToInt32(buf, 0);
            }
        }

        /// <summary>
        /// Writes the low bufSize bytes (1, 2 or 4) of value. The signed flag does not change
        /// the bytes; it only has to match the one used for reading.
        /// </summary>
        public static void WriteElement_Int32(this Stream s, int value, int bufSize = 4, bool signed = true)
        {
            byte[] buf = BitConverter.GetBytes(value);
            s.Write(buf, 0, bufSize);
        }

        public static float ReadElement_Float(this Stream s)
        {
            return BitConverter.ToSingle(ReadBytes(s, 4), 0);
        }

        public static void WriteElement_Float(this Stream s, float value)
        {
            byte[] buf = BitConverter.GetBytes(value);
            s.Write(buf, 0, buf.Length);
        }

        public static Vector2 ReadElement_Vector2(this Stream s)
        {
            return BitConverterAp.ToVector2(ReadBytes(s, 8));
        }

        public static void WriteElement_Vector2(this Stream s, Vector2 v)
        {
            WriteElement_Float(s, v.X);
            WriteElement_Float(s, v.Y);
        }

        public static Vector3 ReadElement_Vector3(this Stream s)
        {
            return BitConverterAp.ToVector3(ReadBytes(s, 12));
        }

        public static void WriteElement_Vector3(this Stream s, Vector3 v)
        {
            WriteElement_Float(s, v.X);
            WriteElement_Float(s, v.Y);
            WriteElement_Float(s, v.Z);
        }

        public static Vector4 ReadElement_Vector4(this Stream s)
        {
            return BitConverterAp.ToVector4(ReadBytes(s, 16));
        }

        public static void WriteElement_Vector4(this Stream s, Vector4 v)
        {
            WriteElement_Float(s, v.X);
            WriteElement_Float(s, v.Y);
            WriteElement_Float(s, v.Z);
            WriteElement_Float(s, v.W);
        }

        internal static Quaternion ReadElement_Quaternion(Stream s)
        {
            return BitConverterAp.ToQuaternion(ReadBytes(s, 16));
        }

        internal static void WriteElement_Quaternion(Stream s, Quaternion q)
        {
            WriteElement_Vector4(s, new Vector4(q.X, q.Y, q.Z, q.W));
        }

        // Colours are stored as R, G, B (, A) floats.
        internal static Color3 ReadElement_Color3(Stream s)
        {
            Vector3 v = ReadElement_Vector3(s);
            return new Color3(v.X, v.Y, v.Z);
        }

        internal static void WriteElement_Color3(Stream s, Color3 c)
        {
            WriteElement_Vector3(s, new Vector3(c.Red, c.Green, c.Blue));
        }

        internal static Color4 ReadElement_Color4(Stream s)
        {
            Vector4 v = ReadElement_Vector4(s);
            return new Color4(v.W, v.X, v.Y, v.Z);
        }

        internal static void WriteElement_Color4(Stream s, Color4 c)
        {
            WriteElement_Vector4(s, new Vector4(c.Red, c.Green, c.Blue, c.Alpha));
        }

        /// <summary>
        /// 0 is UTF-16 (little endian), 1 is UTF-8, the two encodings of the file header.
        /// </summary>
        static Encoding GetEncoding(int enc)
        {
            return enc == (int)PmxElementFormat.StringEncType.UTF8 ? Encoding.UTF8 : Encoding.Unicode;
        }

        /// <summary>
        /// Reads a 4-byte byte count and then that many bytes of text.
        /// </summary>
        public static string ReadString(this Stream s, int enc)
        {
            int n = ReadElement_Int32(s, 4, true);
            if (n <= 0)
            {
                return "";
            }
            return GetEncoding(enc).GetString(ReadBytes(s, n));
        }

        /// <summary>
        /// Writes the byte count and the text; null is written as an empty string.
        /// </summary>
        public static void WriteString(this Stream s, string str, int enc)
        {
            byte[] buf = GetEncoding(enc).GetBytes(str ?? "");
            WriteElement_Int32(s, buf.Length, 4, true);
            s.Write(buf, 0, buf.Length);
        }

        internal static string ReadString(Stream s, PmxElementFormat f)
        {
            return ReadString(s, (int)f.StringEnc);
        }

        internal static void WriteString(Stream s, string str, PmxElementFormat f)
        {
            WriteString(s, str, (int)f.StringEnc);
        }

        internal static bool ReadElement_Bool(Stream s)
        {
            return ReadBytes(s, 1)[0] != 0;
        }

        internal static void WriteElement_Bool(Stream s, bool b)
        {
            s.WriteByte(b ? (byte)1 : (byte)0);
        }

        // The object ID written after an element when the format asks for it.
        internal static uint ReadElement_UInt32(Stream s)
        {
            return BitConverter.ToUInt32(ReadBytes(s, 4), 0);
        }

        internal static void WriteElement_UInt32(Stream s, uint value)
        {
            byte[] buf = BitConverter.GetBytes(value);
            s.Write(buf, 0, buf.Length);
        }
    }
}
