using System;

namespace PEPlugin.Vmd
{
    /// <summary>
    /// On/off state of one IK bone, given by bone index (-1 for none).
    /// </summary>
    public interface IPEVmdIKEnable : ICloneable
    {
        int IKBoneIndex { get; set; }
        bool Enable { get; set; }
    }
}
