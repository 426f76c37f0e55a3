/*
 * State handed to events: StartFrame and Frame numbers, and an IPEVmeObject through Extern that
 * reaches the bone and morph lists, camera and light.
 */
using System;
using SlimDX;

namespace PEPlugin.Vme
{
	public interface IPEVmeEventState : ICloneable
	{
		int StartFrame { get; }
		int Frame { get; } 
		IPEVmeObject Extern { get; }
	}
}
