/*
 * Vector value extended with a settable GS and GlobalScale Vector3 pair and the GetGS and SetGS
 * methods.
 */
using System;
using SlimDX;

namespace PEPlugin.Vme
{
	public interface IPEVmeScale : IPEVmeVectorValue, IPEVmePrimaryValue<Vector3>, ICloneable, IPEVmeVectorValueOperator, IPEVmeScalingOperator
	{
		Vector3 GS { get; set; }
		Vector3 GlobalScale { get; set; }
	}
}
