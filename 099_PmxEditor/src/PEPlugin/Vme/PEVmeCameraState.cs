/*
 * Keeps the two values a camera point's events change and combines them into the point used for
 * the view. Value adds translation to position on every read, so the point is derived and never
 * stored. Reset clears both values. Next updates only the translation, so the position part
 * changes only through events.
 */
using System;
using SlimDX;

namespace PEPlugin.Vme
{
    /// <summary>
    /// State of a camera point (position, target or up): a position and a translation added to
    /// it.
    /// </summary>
    internal class PEVmeCameraState : PEVmeEventState, IPEVmeCameraState
    {
        public PEVmeCameraState(IPEVmeObject ext, Vector3 initialPosition)
            : base(ext)
        {
            InnerT = new PEVmeVectorValue(Vector3.Zero);
            InnerP = new PEVmePosition(initialPosition);
        }

        public PEVmeCameraState(PEVmeCameraState s)
            : base(s)
        {
            InnerT = new PEVmeVectorValue(s.InnerT);
            InnerP = new PEVmePosition(s.InnerP);
        }

        public PEVmeVectorValue InnerT { get; private set; }
        public PEVmePosition InnerP { get; private set; }

        public IPEVmeVectorValue T { get { return InnerT; } }
        public IPEVmeVectorValue Translation { get { return InnerT; } }
        public IPEVmePosition P { get { return InnerP; } }
        public IPEVmePosition Position { get { return InnerP; } }

        /// <summary>
        /// The point: position plus translation.
        /// </summary>
        public Vector3 Value
        {
            // Example: a position of (0, 10, -45) with a translation of (0, 0, 5) gives (0, 10,
            // -40).
            get { return InnerP.PV + InnerT.PV; }
        }

        protected override void ClearValues()
        {
            InnerT.Clear();
            InnerP.Clear();
        }

        protected override void UpdateValues()
        {
            InnerT.Update();
        }

        public override object Clone()
        {
            return new PEVmeCameraState(this);
        }
    }
}
