using System.IO;
using System.Linq;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// Writes a Vector4 as four floats (16 bytes, X, Y, Z, W).
    /// </summary>
    public static class V4_BytesConvert
    {
        public static void ToStream(Stream s, Vector4 v)
        {
            byte[] buf = BitConverterAp.GetBytes(v).ToArray();
            s.Write(buf, 0, buf.Length);
        }
    }
}
