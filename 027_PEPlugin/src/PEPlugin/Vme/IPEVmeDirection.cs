/*
 * Quaternion-valued direction whose D and Direction properties are both readable and writable.
 */
using System;
using SlimDX;

namespace PEPlugin.Vme
{
	public interface IPEVmeDirection : IPEVmePrimaryValue<Quaternion>, ICloneable, IPEVmeDirectionOperator
	{
        Quaternion D { get; set; }
        Quaternion Direction { get; set; }
	}
}
