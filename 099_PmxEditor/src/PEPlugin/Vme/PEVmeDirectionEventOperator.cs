/*
 * Turns direction requests into events stored on the owning element, so nothing changes until the
 * element runs that frame's events. The apply delegate, supplied by the element, decides where in
 * the state the rotation lands.
 */
using System;
using SlimDX;

namespace PEPlugin.Vme
{
    /// <summary>
    /// Sets events that turn an element to a direction; how it is applied is given by the element.
    /// </summary>
    internal class PEVmeDirectionEventOperator : IPEVmeDirectionEventOperator
    {
        private PEVmeEventElement m_owner;
        private Action<IPEVmeEventState, Quaternion, OpType> m_apply;

        public PEVmeDirectionEventOperator(PEVmeEventElement owner, Action<IPEVmeEventState, Quaternion, OpType> apply)
        {
            m_owner = owner;
            m_apply = apply;
        }

        public void Set(int frame, Quaternion q, OpType op = OpType.Set, int id = 0)
        {
            m_owner.SetEvent(frame, s => m_apply(s, q, op), id);
        }

        public void Set(int frame, StateQuaternionProc proc, OpType op = OpType.Set, int id = 0)
        {
            // proc is called when the event runs, not when it is set, so it sees the state as it
            // is at that frame.
            m_owner.SetEvent(frame, s => m_apply(s, proc(s), op), id);
        }

        public void Set(int frameSt, int frameEd, Quaternion q, OpType op = OpType.Set, int id = 0)
        {
            // The range is inclusive: frames 10 to 12 add three events, and a frameSt above
            // frameEd adds none.
            for (int f = frameSt; f <= frameEd; f++) Set(f, q, op, id);
        }

        public void Set(int frameSt, int frameEd, StateQuaternionProc proc, OpType op = OpType.Set, int id = 0)
        {
            for (int f = frameSt; f <= frameEd; f++) Set(f, proc, op, id);
        }
    }
}
