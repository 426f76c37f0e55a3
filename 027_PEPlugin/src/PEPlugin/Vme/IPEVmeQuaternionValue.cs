/*
 * Cloneable quaternion primary value plus settable V, A, Velocity and Acceleration quaternions and
 * the matching operator methods.
 */
using System;
using SlimDX;

namespace PEPlugin.Vme
{
	public interface IPEVmeQuaternionValue : IPEVmePrimaryValue<Quaternion>, ICloneable, IPEVmeQuaternionValueOperator
	{
		Quaternion V { get; set; }
        Quaternion A { get; set; }

        Quaternion Velocity { get; set; }
        Quaternion Acceleration { get; set; }

    }
}
