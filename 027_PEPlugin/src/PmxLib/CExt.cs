using System;
using System.Collections.Generic;
using System.IO;

namespace PmxLib
{
    /// <summary>
    /// File extension checks. Extensions compare without regard to case, so "A.PMX" is a pmx
    /// path.
    /// </summary>
    public static class CExt
    {
        /// <summary>
        /// Extensions of files that run code when opened through the shell (programs, scripts,
        /// shortcuts). Keys include the dot and compare without regard to case.
        /// </summary>
        public static readonly Dictionary<string, int> ScriptExtTable = CreateScriptExtTable();

        private static Dictionary<string, int> CreateScriptExtTable()
        {
            var table = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            string[] exts = {
                ".exe", ".com", ".bat", ".cmd", ".pif", ".scr", ".msi", ".msp", ".cpl", ".dll",
                ".lnk", ".url", ".reg", ".hta", ".jar", ".ps1", ".psm1",
                ".vb", ".vbs", ".vbe", ".js", ".jse", ".ws", ".wsf", ".wsc", ".wsh",
            };
            foreach (var e in exts) table[e] = 0;
            return table;
        }

        /// <summary>
        /// True when path ends with the extension ext (given with its dot, e.g. ".vpd").
        /// </summary>
        public static bool IsExtPath(this string path, string ext)
        {
            if (string.IsNullOrEmpty(path)) return false;
            return string.Equals(Path.GetExtension(path), ext, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsPmxPath(this string path)
        {
            return IsExtPath(path, ".pmx");
        }

        public static bool IsPmdPath(this string path)
        {
            return IsExtPath(path, ".pmd");
        }

        public static bool IsXPath(this string path)
        {
            return IsExtPath(path, ".x");
        }

        public static bool IsCSVPath(this string path)
        {
            return IsExtPath(path, ".csv");
        }
    }
}
