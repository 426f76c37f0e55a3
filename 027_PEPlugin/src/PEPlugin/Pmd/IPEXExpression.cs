using System;
using System.Collections.Generic;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// PMD expression whose offsets point at vertex objects.
    /// </summary>
    public interface IPEXExpression : ICloneable
    {
        string Name { get; set; }
        string NameE { get; set; }
        ExpressionCategory Category { get; set; }
        IList<IPEXExpressionOffset> Offsets { get; }
    }
}
