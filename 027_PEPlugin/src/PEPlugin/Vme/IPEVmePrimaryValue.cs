/*
 * Generic cloneable holder of one value under PV and PrimaryValue, used here with Vector3,
 * Quaternion and float.
 */
using System;
using SlimDX;

namespace PEPlugin.Vme
{
    public interface IPEVmePrimaryValue<TValue> : ICloneable
    {
        TValue PV { get; set; }
        TValue PrimaryValue { get; set; }
    }
}
