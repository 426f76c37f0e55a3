using System;

namespace PEPlugin.Vmd
{
    /// <summary>
    /// Self-shadow key: shadow mode and distance.
    /// </summary>
    public interface IPEVmdSelfShadowKey : IPEVmdKey, IComparable<IPEVmdSelfShadowKey>, ICloneable
    {
        int Mode { get; set; }
        float Distance { get; set; }
    }
}
