/*
 * Vector3 position with settable P and Position, and a read-only initial position under
 * InitialPosition and IP.
 */
using System;
using SlimDX;

namespace PEPlugin.Vme
{
	public interface IPEVmePosition : IPEVmePrimaryValue<Vector3>, ICloneable, IPEVmePositionOperator
	{
		Vector3 P { get; set; }
		Vector3 Position { get; set; }

        Vector3 InitialPosition { get; }
        Vector3 IP { get; }

    }
}
