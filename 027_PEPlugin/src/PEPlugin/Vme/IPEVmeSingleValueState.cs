/*
 * Cloneable event state holding one IPEVmeSingleValue under V and Value.
 */
using System;

namespace PEPlugin.Vme
{
    public interface IPEVmeSingleValueState : IPEVmeEventState, ICloneable
    {
        IPEVmeSingleValue V { get; }
        IPEVmeSingleValue Value { get; }
    }
}
