using System;
using PEPlugin.Pmd;

namespace PEPlugin.Vmd
{
    /// <summary>
    /// Camera key: distance, target position, angle, field of view and projection, with an
    /// interpolation curve for each.
    /// </summary>
    public interface IPEVmdCameraKey : IPEVmdKey, IComparable<IPEVmdCameraKey>, ICloneable
    {
        float Distance { get; set; }
        IPEVector3 Position { get; set; }
        IPEVector3 Angle { get; set; }
        int FOV { get; set; }
        bool IsPers { get; set; }
        IPEVmdIPL IplX { get; set; }
        IPEVmdIPL IplY { get; set; }
        IPEVmdIPL IplZ { get; set; }
        IPEVmdIPL IplR { get; set; }
        IPEVmdIPL IplD { get; set; }
        IPEVmdIPL IplFOV { get; set; }
    }
}
