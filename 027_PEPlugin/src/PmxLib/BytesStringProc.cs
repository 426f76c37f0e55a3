using System;
using System.Text;

namespace PmxLib
{
    /// <summary>
    /// Fixed-size text fields of the older model format: Shift_JIS bytes ended by a 0 byte, the
    /// rest of the field filled with a pad byte.
    /// </summary>
    public static class BytesStringProc
    {
        static Encoding Sjis
        {
            get { return Encoding.GetEncoding("shift_jis"); }
        }

        /// <summary>
        /// Fills buf from startIndex with fill, then writes str (null as "") from startIndex,
        /// cut to the room left, followed by a 0 byte when it fits.
        /// </summary>
        public static void SetString(byte[] buf, string str, int startIndex, int fill)
        {
            for (int i = startIndex; i < buf.Length; i++)
            {
                buf[i] = (byte)fill;
            }
            byte[] bytes = Sjis.GetBytes(str ?? "");
            int room = buf.Length - startIndex;
            int n = Math.Min(bytes.Length, room);
            Array.Copy(bytes, 0, buf, startIndex, n);
            if (n < room)
            {
                buf[startIndex + n] = 0;
            }
        }

        /// <summary>
        /// The text from startIndex up to the first 0 byte or the end of buf.
        /// </summary>
        public static string GetString(byte[] buf, int startIndex)
        {
            int end = Array.IndexOf(buf, (byte)0, startIndex);
            if (end < 0)
            {
                end = buf.Length;
            }
            return Sjis.GetString(buf, startIndex, end - startIndex);
        }
    }
}
