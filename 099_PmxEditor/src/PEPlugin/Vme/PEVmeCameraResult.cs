/*
 * Snapshots the camera's computed values so a frame's result stays fixed while the camera keeps
 * running. Set reads each point through the camera's getters, where position, target and up are
 * each position plus translation. Clone copies the four values into a new object.
 */
using System;
using SlimDX;

namespace PEPlugin.Vme
{
    /// <summary>
    /// Eye position, target, up vector and field of view of the camera at one frame of a run.
    /// </summary>
    internal class PEVmeCameraResult : IPEVmeCameraResult
    {
        public Vector3 Position { get; private set; }
        public Vector3 Pos { get { return Position; } }
        public Vector3 Target { get; private set; }
        public Vector3 Tgt { get { return Target; } }
        public Vector3 Up { get; private set; }
        public float FOV { get; private set; }

        public void Set(PEVmeCamera camera)
        {
            Position = camera.GetCameraPos();
            Target = camera.GetCameraTgt();
            Up = camera.GetCameraUp();
            FOV = camera.GetFOV();
        }

        public void Clear()
        {
            Position = Vector3.Zero;
            Target = Vector3.Zero;
            // Up resets to unit Y rather than zero, unlike the other fields.
            Up = Vector3.UnitY;
            FOV = 0f;
        }

        public PEVmeCameraResult Clone()
        {
            return new PEVmeCameraResult() { Position = Position, Target = Target, Up = Up, FOV = FOV };
        }
    }
}
