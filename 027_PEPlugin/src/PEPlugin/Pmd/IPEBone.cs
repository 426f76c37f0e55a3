using System;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// PMD bone. Parent, To and IKParent are bone list indices; for the RotateRatio kind IKParent
    /// holds the ratio instead.
    /// </summary>
    public interface IPEBone : ICloneable
    {
        string Name { get; set; }
        string NameE { get; set; }
        BoneKind Kind { get; set; }
        IPEVector3 Position { get; set; }
        int Parent { get; set; }
        int To { get; set; }
        int IKParent { get; set; }
    }
}
