/*
 * Reuses the vector event operator for the scale's main value and adds SetGS overloads for its
 * global scale. Each SetGS event is scheduled on the same owner, and when it runs it uses m_scale
 * to pick the scale from the state it is given.
 */
using System;
using SlimDX;

namespace PEPlugin.Vme
{
    /// <summary>
    /// The vector events of a scale, and events that change its global scale.
    /// </summary>
    internal class PEVmeScalingEventOperator : PEVmeVectorValueEventOperator, IPEVmeScalingEventOperator
    {
        /// <summary>
        /// Kept as PEVmeScale because the base selector only yields the vector value, and SetGS is
        /// found on the scale.
        /// </summary>
        private Func<IPEVmeEventState, PEVmeScale> m_scale;

        public PEVmeScalingEventOperator(PEVmeEventElement owner, Func<IPEVmeEventState, PEVmeScale> scale)
            : base(owner, s => scale(s))
        {
            m_scale = scale;
        }

        public void SetGS(int frame, Vector3 scale, OpType op = OpType.Set, int id = 0)
        {
            m_owner.SetEvent(frame, s => m_scale(s).SetGS(scale, op), id);
        }

        public void SetGS(int frame, StateVectorProc proc, OpType op = OpType.Set, int id = 0)
        {
            m_owner.SetEvent(frame, s => m_scale(s).SetGS(proc(s), op), id);
        }

        /// <summary>
        /// Covers every frame from frameSt to frameEd, both included, and schedules nothing when
        /// frameEd is below frameSt.
        /// </summary>
        public void SetGS(int frameSt, int frameEd, Vector3 scale, OpType op = OpType.Set, int id = 0)
        {
            for (int f = frameSt; f <= frameEd; f++) SetGS(f, scale, op, id);
        }

        public void SetGS(int frameSt, int frameEd, StateVectorProc proc, OpType op = OpType.Set, int id = 0)
        {
            for (int f = frameSt; f <= frameEd; f++) SetGS(f, proc, op, id);
        }
    }
}
