/*
 * Cloneable bone event state with one value object per bone operator pair: IPEVmeVectorValue,
 * IPEVmeQuaternionValue, IPEVmePosition, IPEVmeDirection and IPEVmeScale, each under a short and a
 * long name.
 */
using System;
using SlimDX;

namespace PEPlugin.Vme
{
	public interface IPEVmeBoneState : IPEVmeEventState, ICloneable
	{
		IPEVmeVectorValue T { get; }
		IPEVmeVectorValue Translation { get; }

		IPEVmeQuaternionValue R { get; }
		IPEVmeQuaternionValue Rotation { get; }

		IPEVmePosition P { get; }
		IPEVmePosition Position { get; }

		IPEVmeDirection D { get; }
		IPEVmeDirection Direction { get; }

		IPEVmeScale S { get; }
		IPEVmeScale Scale { get; } 
	}
}
