/*
 * Vector3 primary value whose V, A, Velocity and Acceleration members are SlimDX Matrix rather
 * than Vector3, all settable.
 */
using System;
using SlimDX;

namespace PEPlugin.Vme
{
	public interface IPEVmeVectorValue : IPEVmePrimaryValue<Vector3>, ICloneable, IPEVmeVectorValueOperator
	{
		Matrix V { get; set; }
        Matrix A { get; set; }

        Matrix Velocity { get; set; }
        Matrix Acceleration { get; set; }
    }
}
