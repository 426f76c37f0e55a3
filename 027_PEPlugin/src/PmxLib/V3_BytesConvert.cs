using System.IO;
using System.Linq;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// Writes a Vector3 as three floats (12 bytes, X, Y, Z).
    /// </summary>
    public static class V3_BytesConvert
    {
        public static void ToStream(Stream s, Vector3 v)
        {
            byte[] buf = BitConverterAp.GetBytes(v).ToArray();
            s.Write(buf, 0, buf.Length);
        }
    }
}
