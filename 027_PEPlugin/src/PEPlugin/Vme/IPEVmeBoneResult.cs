/*
 * Holds one bone's computed Vector3, Quaternion and Vector3 values, each under a short and a long
 * name, plus Clear.
 */
using SlimDX;

namespace PEPlugin.Vme
{
	public interface IPEVmeBoneResult
	{
		Vector3 T { get; }
		Vector3 Translation { get; }

		Quaternion R { get; }
		Quaternion Rotation { get; }

		Vector3 S { get; }
		Vector3 Scale { get; }

		void Clear();
	}
}
