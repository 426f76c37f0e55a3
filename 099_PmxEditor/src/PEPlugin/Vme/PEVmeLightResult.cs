/*
 * Copies the light's current colour and direction so a frame's result stays fixed after the light
 * moves on.
 */
using System;
using SlimDX;

namespace PEPlugin.Vme
{
    /// <summary>
    /// Colour and direction of the light at one frame of a run.
    /// </summary>
    internal class PEVmeLightResult : IPEVmeLightResult
    {
        public Vector3 C { get; private set; }
        public Vector3 Color { get { return C; } }
        public Vector3 D { get; private set; }
        public Vector3 Direction { get { return D; } }

        public void Set(PEVmeLight light)
        {
            C = light.LightState.InnerC.PV;
            D = light.LightState.InnerD.PV;
        }

        /// <summary>
        /// Unlike the camera result, Clear sets the direction to zero as well.
        /// </summary>
        public void Clear()
        {
            C = Vector3.Zero;
            D = Vector3.Zero;
        }

        public PEVmeLightResult Clone()
        {
            return new PEVmeLightResult() { C = C, D = D };
        }
    }
}
