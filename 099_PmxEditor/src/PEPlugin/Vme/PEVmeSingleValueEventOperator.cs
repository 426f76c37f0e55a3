/*
 * Wraps each change to a number in a closure and passes it to the owner's SetEvent with its frame
 * and id. When the event runs, m_value picks the PEVmeSingleValue out of the state, so the
 * operator holds no number itself. Range overloads call the single-frame overload once per frame
 * from frameSt to frameEd inclusive, and schedule nothing when frameEd is below frameSt. Proc
 * overloads call proc when the event runs, not when it is set.
 */
using System;

namespace PEPlugin.Vme
{
    /// <summary>
    /// Sets events on an element that change one of its numbers (value, velocity, acceleration)
    /// at a frame or on every frame of a range. A proc computes the number from the state when
    /// the event runs.
    /// </summary>
    internal class PEVmeSingleValueEventOperator : IPEVmeSingleValueEventOperator
    {
        private PEVmeEventElement m_owner;
        /// <summary>
        /// Picks, from the state an event runs on, the number that the event changes; the element
        /// supplies it.
        /// </summary>
        private Func<IPEVmeEventState, PEVmeSingleValue> m_value;

        public PEVmeSingleValueEventOperator(PEVmeEventElement owner, Func<IPEVmeEventState, PEVmeSingleValue> value)
        {
            m_owner = owner;
            m_value = value;
        }

        /// <summary>
        /// SetZero writes 0 to the value itself, not the initial value that Clear restores.
        /// </summary>
        public void SetZero(int frame, int id = 0) { Set(frame, 0f, OpType.Set, id); }
        public void SetZeroV(int frame, int id = 0) { SetV(frame, 0f, OpType.Set, id); }
        public void SetZeroA(int frame, int id = 0) { SetA(frame, 0f, OpType.Set, id); }

        /// <summary>
        /// off and op are captured by the closure, so they are fixed when the event is set.
        /// </summary>
        public void Set(int frame, float off, OpType op = OpType.Set, int id = 0)
        {
            m_owner.SetEvent(frame, s => m_value(s).Set(off, op), id);
        }

        public void Set(int frame, StateValueProc proc, OpType op = OpType.Set, int id = 0)
        {
            m_owner.SetEvent(frame, s => m_value(s).Set(proc(s), op), id);
        }

        public void SetV(int frame, float v, OpType op = OpType.Set, int id = 0)
        {
            // A velocity persists across Update calls: after SetV with 0.5, each Update adds 0.5
            // to the value until the velocity changes.
            m_owner.SetEvent(frame, s => m_value(s).SetV(v, op), id);
        }

        public void SetV(int frame, StateValueProc proc, OpType op = OpType.Set, int id = 0)
        {
            m_owner.SetEvent(frame, s => m_value(s).SetV(proc(s), op), id);
        }

        public void SetA(int frame, float a, OpType op = OpType.Set, int id = 0)
        {
            m_owner.SetEvent(frame, s => m_value(s).SetA(a, op), id);
        }

        public void SetA(int frame, StateValueProc proc, OpType op = OpType.Set, int id = 0)
        {
            m_owner.SetEvent(frame, s => m_value(s).SetA(proc(s), op), id);
        }

        /// <summary>
        /// For example, frames 5 to 7 with Add and 0.1 give three events; if each runs once, the
        /// value rises by 0.3 over those frames.
        /// </summary>
        public void Set(int frameSt, int frameEd, float off, OpType op = OpType.Set, int id = 0)
        {
            for (int f = frameSt; f <= frameEd; f++) Set(f, off, op, id);
        }

        public void Set(int frameSt, int frameEd, StateValueProc proc, OpType op = OpType.Set, int id = 0)
        {
            for (int f = frameSt; f <= frameEd; f++) Set(f, proc, op, id);
        }

        public void SetV(int frameSt, int frameEd, float v, OpType op = OpType.Set, int id = 0)
        {
            for (int f = frameSt; f <= frameEd; f++) SetV(f, v, op, id);
        }

        public void SetV(int frameSt, int frameEd, StateValueProc proc, OpType op = OpType.Set, int id = 0)
        {
            for (int f = frameSt; f <= frameEd; f++) SetV(f, proc, op, id);
        }

        public void SetA(int frameSt, int frameEd, float a, OpType op = OpType.Set, int id = 0)
        {
            for (int f = frameSt; f <= frameEd; f++) SetA(f, a, op, id);
        }

        public void SetA(int frameSt, int frameEd, StateValueProc proc, OpType op = OpType.Set, int id = 0)
        {
            for (int f = frameSt; f <= frameEd; f++) SetA(f, proc, op, id);
        }
    }
}
