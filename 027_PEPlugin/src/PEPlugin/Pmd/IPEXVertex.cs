using System;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// PMD vertex whose bones are held as bone objects instead of indices.
    /// </summary>
    public interface IPEXVertex : ICloneable
    {
        IPEVector3 Position { get; set; }
        IPEVector3 Normal { get; set; }
        IPEVector2 TextureUV { get; set; }
        IPEXBone Bone1 { get; set; }
        IPEXBone Bone2 { get; set; }
        int Weight { get; set; }
        bool NonEdgeFlag { get; set; }
    }
}
