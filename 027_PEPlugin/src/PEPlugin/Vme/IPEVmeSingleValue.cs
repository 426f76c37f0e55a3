/*
 * Cloneable float primary value plus settable V, A, Velocity and Acceleration floats, and the
 * single-value operator methods.
 */
using System;

namespace PEPlugin.Vme
{
    public interface IPEVmeSingleValue : IPEVmePrimaryValue<float>, ICloneable, IPEVmeSingleValueOperator
    {
        float V { get; set; }
        float A { get; set; }

        float Velocity { get; set; }
        float Acceleration { get; set; }
    }
}
