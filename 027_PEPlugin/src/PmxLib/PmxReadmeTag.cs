using System;
using System.Collections.Generic;
using System.IO;

namespace PmxLib
{
    /// <summary>
    /// Readme files named in the model comment with the tag &lt;readme&gt;file&lt;/readme&gt;
    /// (without the closing tag the name runs to the end of the line). The comment and the English
    /// comment are both searched; a file may be named more than once. A relative name is taken
    /// from the model's folder.
    /// </summary>
    public static class PmxReadmeTag
    {
        private const string OpenTag = "<readme>";
        private const string CloseTag = "</readme>";

        public static bool ExistReadme(Pmx pmx)
        {
            return GetNames(pmx).Count > 0;
        }

        /// <summary>
        /// The named files, each once, in the order of the comment; relative names are joined to
        /// root.
        /// </summary>
        public static List<string> GetReadme(Pmx pmx, string root)
        {
            var ret = new List<string>();
            foreach (var name in GetNames(pmx))
            {
                string path = Path.IsPathRooted(name) || string.IsNullOrEmpty(root) ? name : Path.Combine(root, name);
                if (!ret.Contains(path)) ret.Add(path);
            }
            return ret;
        }

        private static List<string> GetNames(Pmx pmx)
        {
            var names = new List<string>();
            if (pmx.ModelInfo == null) return names;
            AddNames(pmx.ModelInfo.Comment, names);
            AddNames(pmx.ModelInfo.CommentE, names);
            return names;
        }

        private static void AddNames(string comment, List<string> names)
        {
            if (string.IsNullOrEmpty(comment)) return;
            int pos = 0;
            while (true)
            {
                int st = comment.IndexOf(OpenTag, pos, StringComparison.OrdinalIgnoreCase);
                if (st < 0) break;
                st += OpenTag.Length;
                int eol = comment.IndexOfAny(new[] { '\r', '\n' }, st);
                if (eol < 0) eol = comment.Length;
                int ed = comment.IndexOf(CloseTag, st, eol - st, StringComparison.OrdinalIgnoreCase);
                if (ed < 0) ed = eol;
                string name = comment.Substring(st, ed - st).Trim();
                if (name.Length > 0) names.Add(name);
                pos = ed;
            }
        }
    }
}
