/*
 * Turns text into a byte buffer and back. Lines are trimmed, blank lines are dropped, and the
 * UTF-8 bytes can be XORed with a byte stream from Random seeded by seed, after fc values are
 * discarded. XOR with the same stream undoes itself, so FromEArcData must get the same seed and
 * fc.
 */
using System;
using System.Linq;
using System.Text;

namespace CommonLib.Data
{
    static class EArcLib
    {
        public static byte[] ToEArcData(string text, bool mask, int seed, int fc=100)
        {
            string[] tx = text.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < tx.Length; i++)
            {
                string ss = tx[i].Trim();
                sb.Append(ss + Environment.NewLine);
            }
            byte[] buf = System.Text.Encoding.UTF8.GetBytes(sb.ToString());

            if (mask)
            {
                Random rand = new Random(seed);
                for (int i = 0; i < fc; i++) rand.Next();
                for (int i = 0; i < buf.Length; i++)
                {
                    byte msk = (byte)rand.Next();
                    buf[i] ^= msk;
                }
            }
            return buf;
        }

        /// <summary>
        /// Works on buf in place, so the caller's array holds the unmasked bytes afterwards.
        /// </summary>
        public static string FromEArcData(byte[] buf, bool mask, int seed, int fc=100)
        {
            if (!mask)
            {
                return System.Text.Encoding.UTF8.GetString(buf);
            }
            Random rand = new Random(seed);
            for (int i = 0; i < fc; i++) rand.Next();
            for (int i = 0; i < buf.Length; i++)
            {
                byte msk = (byte)rand.Next();
                buf[i] ^= msk;
            }
            return System.Text.Encoding.UTF8.GetString(buf);
        }
    }
}
