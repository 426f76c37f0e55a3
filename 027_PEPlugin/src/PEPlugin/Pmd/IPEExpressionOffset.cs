using System;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// One vertex offset of a PMD expression.
    /// </summary>
    public interface IPEExpressionOffset : ICloneable
    {
        IPEVector3 Offset { get; set; }
    }
}
