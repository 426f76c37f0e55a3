using System;

namespace PEPlugin.Vmd
{
    /// <summary>
    /// Morph key: the weight of one morph at one frame.
    /// </summary>
    public interface IPEVmdMorphKey : IPEVmdKey, IComparable<IPEVmdMorphKey>, ICloneable
    {
        int MorphIndex { get; set; }
        float Value { get; set; }
    }
}
