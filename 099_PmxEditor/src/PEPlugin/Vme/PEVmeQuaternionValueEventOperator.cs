/*
 * Turns each change into a closure and hands it to the owner's SetEvent with its frame and id.
 * When the event runs, the closure uses m_value to pick the PEVmeQuaternionValue out of the state
 * it is given, so the operator itself holds no rotation. Range overloads call the single-frame
 * overload once for each frame from frameSt to frameEd inclusive, and schedule nothing when
 * frameEd is below frameSt. Proc overloads call proc when the event runs, so the rotation can
 * depend on the state at that frame.
 */
using System;
using SlimDX;

namespace PEPlugin.Vme
{
    /// <summary>
    /// Sets events on an element that change one of its rotations (value, rotation per frame,
    /// change of that per frame) at a frame or on every frame of a range.
    /// </summary>
    internal class PEVmeQuaternionValueEventOperator : IPEVmeQuaternionValueEventOperator
    {
        private PEVmeEventElement m_owner;
        /// <summary>
        /// Picks, from the state an event runs on, the rotation that the event changes; the element
        /// supplies it.
        /// </summary>
        private Func<IPEVmeEventState, PEVmeQuaternionValue> m_value;

        public PEVmeQuaternionValueEventOperator(PEVmeEventElement owner, Func<IPEVmeEventState, PEVmeQuaternionValue> value)
        {
            m_owner = owner;
            m_value = value;
        }

        /// <summary>
        /// Identity is the value Clear uses; for V and A it means no change per frame, because
        /// Update multiplies by them.
        /// </summary>
        public void SetZero(int frame, int id = 0) { Set(frame, Quaternion.Identity, OpType.Set, id); }
        public void SetZeroV(int frame, int id = 0) { SetV(frame, Quaternion.Identity, OpType.Set, id); }
        public void SetZeroA(int frame, int id = 0) { SetA(frame, Quaternion.Identity, OpType.Set, id); }

        public void Set(int frame, Quaternion q, OpType op = OpType.Set, int id = 0)
        {
            // q and op are captured by the closure, so changing the caller's variable afterwards
            // does not alter the event.
            m_owner.SetEvent(frame, s => m_value(s).Set(q, op), id);
        }

        public void Set(int frame, StateQuaternionProc proc, OpType op = OpType.Set, int id = 0)
        {
            m_owner.SetEvent(frame, s => m_value(s).Set(proc(s), op), id);
        }

        public void SetV(int frame, Quaternion q, OpType op = OpType.Set, int id = 0)
        {
            m_owner.SetEvent(frame, s => m_value(s).SetV(q, op), id);
        }

        public void SetV(int frame, StateQuaternionProc proc, OpType op = OpType.Set, int id = 0)
        {
            m_owner.SetEvent(frame, s => m_value(s).SetV(proc(s), op), id);
        }

        public void SetA(int frame, Quaternion q, OpType op = OpType.Set, int id = 0)
        {
            m_owner.SetEvent(frame, s => m_value(s).SetA(q, op), id);
        }

        public void SetA(int frame, StateQuaternionProc proc, OpType op = OpType.Set, int id = 0)
        {
            m_owner.SetEvent(frame, s => m_value(s).SetA(proc(s), op), id);
        }

        /// <summary>
        /// For example, frames 10 to 12 give three separate events with the same q; with Mul, each
        /// of them composes q again, so the rotation turns by q three times.
        /// </summary>
        public void Set(int frameSt, int frameEd, Quaternion q, OpType op = OpType.Set, int id = 0)
        {
            for (int f = frameSt; f <= frameEd; f++) Set(f, q, op, id);
        }

        public void Set(int frameSt, int frameEd, StateQuaternionProc proc, OpType op = OpType.Set, int id = 0)
        {
            for (int f = frameSt; f <= frameEd; f++) Set(f, proc, op, id);
        }

        public void SetV(int frameSt, int frameEd, Quaternion q, OpType op = OpType.Set, int id = 0)
        {
            for (int f = frameSt; f <= frameEd; f++) SetV(f, q, op, id);
        }

        public void SetV(int frameSt, int frameEd, StateQuaternionProc proc, OpType op = OpType.Set, int id = 0)
        {
            for (int f = frameSt; f <= frameEd; f++) SetV(f, proc, op, id);
        }

        public void SetA(int frameSt, int frameEd, Quaternion q, OpType op = OpType.Set, int id = 0)
        {
            for (int f = frameSt; f <= frameEd; f++) SetA(f, q, op, id);
        }

        public void SetA(int frameSt, int frameEd, StateQuaternionProc proc, OpType op = OpType.Set, int id = 0)
        {
            for (int f = frameSt; f <= frameEd; f++) SetA(f, proc, op, id);
        }
    }
}
