using System;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// PMD bone linked to other bone objects. For the RotateRatio kind the ratio is in
    /// RotationRatio and IKParent stays null.
    /// </summary>
    public interface IPEXBone : ICloneable
    {
        string Name { get; set; }
        string NameE { get; set; }
        BoneKind Kind { get; set; }
        IPEVector3 Position { get; set; }
        IPEXBone Parent { get; set; }
        IPEXBone To { get; set; }
        IPEXBone IKParent { get; set; }
        int RotationRatio { get; set; }
    }
}
