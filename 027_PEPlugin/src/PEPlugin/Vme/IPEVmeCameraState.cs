/*
 * Cloneable camera event state carrying the vector-value and position objects that match
 * IPEVmeCameraPosition's two operator pairs.
 */
using System;
using SlimDX;

namespace PEPlugin.Vme
{
    public interface IPEVmeCameraState : IPEVmeEventState, ICloneable
    {
        IPEVmeVectorValue T { get; }
        IPEVmeVectorValue Translation { get; }

        IPEVmePosition P { get; }
        IPEVmePosition Position { get; }
    }
}
