using System;
using System.Collections.Generic;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// PMD IK entry linked to bone objects.
    /// </summary>
    public interface IPEXIK : ICloneable
    {
        IPEXBone IK { get; set; }
        IPEXBone Target { get; set; }
        IList<IPEXBone> Links { get; }
        int LoopCount { get; set; }
        float LimitOnce { get; set; }
    }
}
