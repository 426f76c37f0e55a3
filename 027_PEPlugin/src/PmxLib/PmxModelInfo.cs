/*
 * Holds the model's name and comment, each in a local and an English form. Clear empties them, and
 * copying shares the string values. FromStreamEx and ToStreamEx read and write them as four
 * strings in one fixed order.
 */
using System.IO;

namespace PmxLib
{
    /// <summary>
    /// The model's names and comments, local and English.
    /// </summary>
    public class PmxModelInfo : IPmxStreamIO
    {
        public string ModelName;
        public string ModelNameE;
        public string Comment;
        public string CommentE;

        public PmxModelInfo()
        {
            Clear();
        }

        public PmxModelInfo(PmxModelInfo info)
        {
            // Copies the four fields from info without calling Clear first; info must not be null.
            FromModelInfo(info);
        }

        internal void Clear()
        {
            ModelName = "";
            ModelNameE = "";
            Comment = "";
            CommentE = "";
        }

        public void FromModelInfo(PmxModelInfo info)
        {
            // Strings cannot be changed, so sharing the references leaves the two objects
            // independent.
            ModelName = info.ModelName;
            ModelNameE = info.ModelNameE;
            Comment = info.Comment;
            CommentE = info.CommentE;
        }

        public PmxModelInfo Clone()
        {
            return new PmxModelInfo(this);
        }

        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            // With no format given, a default PmxElementFormat decides how the strings are read.
            f = f ?? new PmxElementFormat();
            // The read order of name, English name, comment and English comment must match
            // ToStreamEx exactly.
            ModelName = PmxStreamHelper.ReadString(s, f);
            ModelNameE = PmxStreamHelper.ReadString(s, f);
            Comment = PmxStreamHelper.ReadString(s, f);
            CommentE = PmxStreamHelper.ReadString(s, f);
        }

        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            f = f ?? new PmxElementFormat();
            PmxStreamHelper.WriteString(s, ModelName, f);
            PmxStreamHelper.WriteString(s, ModelNameE, f);
            PmxStreamHelper.WriteString(s, Comment, f);
            PmxStreamHelper.WriteString(s, CommentE, f);
        }
    }
}
