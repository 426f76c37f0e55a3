using System;
using System.Collections.Generic;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// PMD IK entry; IK, Target and Links are bone list indices.
    /// </summary>
    public interface IPEIK : ICloneable
    {
        int IK { get; set; }
        int Target { get; set; }
        IList<int> Links { get; }
        int LoopCount { get; set; }
        float LimitOnce { get; set; }
    }
}
