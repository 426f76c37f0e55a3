using System;

namespace PmxLib
{
    /// <summary>
    /// The library's lock: locked from the start, unlocked only by the matching key.
    /// </summary>
    public static class PmxLibClass
    {
        static bool m_lock;

        static PmxLibClass()
        {
            m_lock = true;
        }

        /// <summary>
        /// Locks again, then unlocks when key matches.
        /// </summary>
        public static void Unlock(string key)
        {
            m_lock = true;
            if (key == RString(-167698971, "UnlockPmxLibClass_40c1ef0a-f3f4-4a90-b0d5-c49800b5d3a6-8679137546bas")) m_lock = false;
        }

        /// <summary>
        /// The characters of str shuffled (Fisher-Yates) by a Random seeded with s; the same
        /// seed and string always give the same result.
        /// </summary>
        public static string RString(int s, string str)
        {
            Random rnd = new Random(s);
            char[] tmp = str.ToCharArray();
            int n = tmp.Length;
            while (n > 1)
            {
                n--;
                int i = rnd.Next(n + 1);
                char tmp1 = tmp[i];
                tmp[i] = tmp[n];
                tmp[n] = tmp1;
            }
            return new string(tmp);
        }
    }
}
