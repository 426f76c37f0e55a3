/*
 * Keeps the model's name and comment in two languages; the constructor calls Clear so each text
 * starts as an empty string, and Clone copies all four into a new instance.
 */
using PEPlugin.Pmx;

namespace PXCPlugin.Pmx
{
    /// <summary>
    /// Model name and comment, in Japanese and English.
    /// </summary>
    internal class PXCModelInfo : IPXModelInfo
    {
        public PXCModelInfo()
        {
            Clear();
        }

        public string ModelName { get; set; }
        public string ModelNameE { get; set; }
        public string Comment { get; set; }
        public string CommentE { get; set; }

        /// <summary>
        /// Sets all four texts to "".
        /// </summary>
        public void Clear()
        {
            ModelName = "";
            ModelNameE = "";
            Comment = "";
            CommentE = "";
        }

        /// <summary>
        /// Returns the concrete type rather than object; since strings are immutable, assigning
        /// them gives a full copy.
        /// </summary>
        public PXCModelInfo Clone()
        {
            PXCModelInfo m = new PXCModelInfo();
            m.ModelName = ModelName;
            m.ModelNameE = ModelNameE;
            m.Comment = Comment;
            m.CommentE = CommentE;
            return m;
        }
    }
}
