using System;
using System.Collections.Generic;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// PMD expression (skin) with its vertex offsets.
    /// </summary>
    public interface IPEExpression : ICloneable
    {
        string Name { get; set; }
        string NameE { get; set; }
        ExpressionCategory Category { get; set; }
        IList<IPEExpressionOffset> Offsets { get; }
    }
}
