/*
 * Gates library use behind a key check: the class starts locked, and Unlock clears the lock only
 * when the given key equals a fixed string shuffled by RString. IsLocked reports the current
 * state. RString is a seeded shuffle, so the same seed and text always give the same output.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.Vmd;

using CommonLib.Control;
using CommonLib.Serialize;


using PmxLib;

namespace PmxEditor
{
    internal static class PmxEditorLibClass
    {
        static bool m_lock;

        // ロックされた状態で初期化
        static PmxEditorLibClass()
        {
            m_lock = true;
        }

        // ロック解除
        public static void Unlock(string key)
        {
            m_lock = true;
            // Each call first re-locks, so a wrong key also undoes an earlier successful unlock.
            // The comparison is against the shuffled form of the literal, not the literal itself.
            if (key == RString(-665399987, "UnlockPmxEditorLibClass_d129670c-dfa0-42c6-9c87-175204440d8b")) m_lock = false;
        }

        // ロックされているか知らべる
        public static bool IsLocked()
        {
            return m_lock;
        }

        // 文字列ランダム化
        public static string RString(int s, string str)
        {
            // Uses a fixed seed, so the swap sequence and the shuffled result are the same on
            // every call with the same arguments.
            Random rnd = new Random(s);
            char[] tmp = str.ToCharArray();
            int n = tmp.Length;
            // A Fisher–Yates shuffle run from the end. For a 3-character string, it swaps position
            // 2 with a random index in 0..2, then position 1 with one in 0..1. Strings of length 0
            // or 1 come back unchanged.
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
