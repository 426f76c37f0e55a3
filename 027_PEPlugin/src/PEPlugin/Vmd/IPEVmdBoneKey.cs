using System;
using PEPlugin.Pmd;

namespace PEPlugin.Vmd
{
    /// <summary>
    /// Bone key: translation, rotation, one interpolation curve per move axis and one for the
    /// rotation, and a flag that turns off the physics rotation. Keys compare by frame.
    /// </summary>
    public interface IPEVmdBoneKey : IPEVmdKey, IComparable<IPEVmdBoneKey>, ICloneable
    {
        int BoneIndex { get; set; }
        IPEVector3 Translation { get; set; }
        IPEQuaternion Rotation { get; set; }
        IPEVmdIPL IplX { get; set; }
        IPEVmdIPL IplY { get; set; }
        IPEVmdIPL IplZ { get; set; }
        IPEVmdIPL IplR { get; set; }
        bool PhysicsOff { get; set; }
    }
}
