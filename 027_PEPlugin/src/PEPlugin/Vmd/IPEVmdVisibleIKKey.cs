using System;

namespace PEPlugin.Vmd
{
    /// <summary>
    /// Model visibility and IK on/off key. SetIK replaces the IK states with one per index.
    /// </summary>
    public interface IPEVmdVisibleIKKey : IPEVmdKey, IComparable<IPEVmdVisibleIKKey>, ICloneable
    {
        bool Visible { get; set; }
        IPEVmdIKEnable[] IK { get; }
        void SetIK(int[] indices, bool[] enable);
    }
}
