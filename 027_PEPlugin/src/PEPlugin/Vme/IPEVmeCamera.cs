/*
 * Describes a camera made of three IPEVmeCameraPosition channels and a single-value FOV element,
 * with methods that return its position, target and up vectors and a SlimDX view matrix.
 */
using SlimDX;

namespace PEPlugin.Vme
{
    public interface IPEVmeCamera
    {
        IPEVmeCameraPosition Position { get; }
        IPEVmeCameraPosition Pos { get; }

        IPEVmeCameraPosition Target { get; }
        IPEVmeCameraPosition Tgt { get; }

        IPEVmeCameraPosition Up { get; }

        IPEVmeSingleValueElement FOV { get; }

        bool Enable { get; }


        Vector3 GetCameraPos();
        Vector3 GetCameraTgt();
        Vector3 GetCameraUp();
        Matrix GetViewMatrix();
    }
}
