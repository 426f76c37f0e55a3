/*
 * Computed camera values for one frame: three Vector3 vectors under paired names, a float FOV, and
 * Clear.
 */
using SlimDX;

namespace PEPlugin.Vme
{
	public interface IPEVmeCameraResult
	{
        Vector3 Position { get; }
        Vector3 Pos { get; }

        Vector3 Target { get; }
        Vector3 Tgt { get; }

        Vector3 Up { get; }

        float FOV { get; }

		void Clear();
	}
}
