/*
 * Ties one camera point to its own PEVmeCameraState and exposes two event operators that write
 * into that state when the element runs its events. Each operator receives the generic event state
 * and casts it to PEVmeCameraState. The cast holds because EventState always returns CameraState.
 */
using System;
using SlimDX;

namespace PEPlugin.Vme
{
    /// <summary>
    /// One point of the camera (eye, target or up): a position, set by P events, plus a
    /// translation, changed by T events.
    /// </summary>
    internal class PEVmeCameraPosition : PEVmeEventElement, IPEVmeCameraPosition
    {
        public PEVmeCameraPosition(IPEVmeObject vme, Vector3 initial)
            : base(vme)
        {
            CameraState = new PEVmeCameraState(vme, initial);
            T = new PEVmeVectorValueEventOperator(this, s => ((PEVmeCameraState)s).InnerT);
            // P applies the position with the given operation to InnerP, and reads back Value,
            // which is position plus translation.
            P = new PEVmePositionEventOperator(this,
                (s, pos, op) => ((PEVmeCameraState)s).InnerP.Set(pos, op),
                s => ((PEVmeCameraState)s).Value);
        }

        public PEVmeCameraState CameraState { get; private set; }
        public override PEVmeEventState EventState { get { return CameraState; } }

        public Vector3 InitialPosition
        {
            get { return CameraState.InnerP.InitialPosition; }
            // InnerP is cleared right after the assignment, the same step Reset takes at the start
            // of a run.
            set
            {
                CameraState.InnerP.InitialPosition = value;
                CameraState.InnerP.Clear();
            }
        }

        public IPEVmeCameraState ToCameraState(IPEVmeEventState state) { return (IPEVmeCameraState)state; }
        public IPEVmeCameraState ToCS(IPEVmeEventState state) { return (IPEVmeCameraState)state; }
        public IPEVmeCameraState CS { get { return CameraState; } }

        public IPEVmeVectorValueEventOperator T { get; private set; }
        public IPEVmeVectorValueEventOperator Translate { get { return T; } }
        public IPEVmePositionEventOperator P { get; private set; }
        public IPEVmePositionEventOperator Position { get { return P; } }
    }
}
