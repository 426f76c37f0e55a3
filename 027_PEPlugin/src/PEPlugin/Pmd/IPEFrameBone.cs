using System;
using System.Collections.Generic;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// PMD bone display frame; Bones are bone list indices.
    /// </summary>
    public interface IPEFrameBone : ICloneable
    {
        string Name { get; set; }
        string NameE { get; set; }
        IList<int> Bones { get; }
    }
}
