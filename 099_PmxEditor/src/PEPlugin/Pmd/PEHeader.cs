using System;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// PMD header: version, model name and comment in Japanese and English. A new header has
    /// empty strings.
    /// </summary>
    internal class PEHeader : IPEHeader, ICloneable
    {
        public PEHeader()
        {
            Version = 1.0f;
            ModelName = "";
            ModelNameE = "";
            Comment = "";
            CommentE = "";
        }

        public PEHeader(IPEHeader h)
        {
            Version = h.Version;
            ModelName = h.ModelName;
            ModelNameE = h.ModelNameE;
            Comment = h.Comment;
            CommentE = h.CommentE;
        }

        public float Version { get; set; }
        public string ModelName { get; set; }
        public string ModelNameE { get; set; }
        public string Comment { get; set; }
        public string CommentE { get; set; }

        public object Clone()
        {
            return new PEHeader(this);
        }
    }
}
