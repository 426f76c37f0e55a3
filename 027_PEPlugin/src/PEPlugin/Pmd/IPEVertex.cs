using System;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// PMD vertex. Bone1 and Bone2 are bone list indices; Weight is the share of Bone1 in percent.
    /// </summary>
    public interface IPEVertex : ICloneable
    {
        IPEVector3 Position { get; set; }
        IPEVector3 Normal { get; set; }
        IPEVector2 TextureUV { get; set; }
        int Bone1 { get; set; }
        int Bone2 { get; set; }
        int Weight { get; set; }
        bool NonEdgeFlag { get; set; }
    }
}
