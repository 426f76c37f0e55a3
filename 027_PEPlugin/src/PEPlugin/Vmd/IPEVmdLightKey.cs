using System;
using PEPlugin.Pmd;

namespace PEPlugin.Vmd
{
    /// <summary>
    /// Light key: colour and direction.
    /// </summary>
    public interface IPEVmdLightKey : IPEVmdKey, IComparable<IPEVmdLightKey>, ICloneable
    {
        IPEVector3 Color { get; set; }
        IPEVector3 Direction { get; set; }
    }
}
