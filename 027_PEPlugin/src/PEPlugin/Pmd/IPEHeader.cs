using System;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// PMD header: format version, model name and comment in Japanese and English.
    /// </summary>
    public interface IPEHeader : ICloneable
    {
        float Version { get; set; }
        string ModelName { get; set; }
        string ModelNameE { get; set; }
        string Comment { get; set; }
        string CommentE { get; set; }
    }
}
