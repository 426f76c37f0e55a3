/*
 * Computed light values as two Vector3 pairs under short and long names, plus Clear.
 */
using SlimDX;

namespace PEPlugin.Vme
{
	public interface IPEVmeLightResult
	{
        Vector3 C{ get; }
        Vector3 Color { get; }

        Vector3 D { get; }
        Vector3 Direction { get; }

		void Clear();
	}
}
