/*
 * Cloneable light event state holding two IPEVmeVectorValue objects, each under a short and a long
 * name.
 */
using System;
using SlimDX;

namespace PEPlugin.Vme
{
    public interface IPEVmeLightState : IPEVmeEventState, ICloneable
    {
        IPEVmeVectorValue C { get; }
        IPEVmeVectorValue Color { get; }

        IPEVmeVectorValue D { get; }
        IPEVmeVectorValue Direction { get; }
    }
}
