using System;

namespace PEPlugin.Vmd
{
    /// <summary>
    /// Interpolation curve of one key channel.
    /// </summary>
    public interface IPEVmdIPL : ICloneable
    {
    }
}
