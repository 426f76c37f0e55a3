/*
 * Turns calls into events on the owner element. Each call stores a lambda with m_owner.SetEvent.
 * When that lambda is later run with a state, it uses m_value to pick that state's
 * PEVmeVectorValue and applies Set, SetV or SetA with the given OpType. Range overloads store one
 * such event for each frame, with both ends included.
 */
using System;
using SlimDX;

namespace PEPlugin.Vme
{
    /// <summary>
    /// Sets events on an element that change one of its vectors (value, velocity, acceleration;
    /// velocity and acceleration also as transforms) at a frame or on every frame of a range.
    /// </summary>
    internal class PEVmeVectorValueEventOperator : IPEVmeVectorValueEventOperator
    {
        /// <summary>
        /// The element that receives every event. Frame and id are passed to its SetEvent
        /// unchanged.
        /// </summary>
        protected PEVmeEventElement m_owner;
        /// <summary>
        /// Picks, from the state an event runs on, the vector value to change, so one operator type
        /// can serve any vector of the element.
        /// </summary>
        private Func<IPEVmeEventState, PEVmeVectorValue> m_value;

        public PEVmeVectorValueEventOperator(PEVmeEventElement owner, Func<IPEVmeEventState, PEVmeVectorValue> value)
        {
            m_owner = owner;
            m_value = value;
        }

        /// <summary>
        /// Replaces the value with the zero vector, because op is always Set here.
        /// </summary>
        public void SetZero(int frame, int id = 0) { Set(frame, Vector3.Zero, OpType.Set, id); }
        /// <summary>
        /// Identity is the transform that does nothing. With Set, Update then leaves the value
        /// where it is, while its acceleration is still applied.
        /// </summary>
        public void SetZeroV(int frame, int id = 0) { SetV(frame, Matrix.Identity, OpType.Set, id); }
        /// <summary>
        /// Resets the acceleration to identity, so Update leaves the velocity unchanged.
        /// </summary>
        public void SetZeroA(int frame, int id = 0) { SetA(frame, Matrix.Identity, OpType.Set, id); }

        public void Set(int frame, Vector3 val, OpType op = OpType.Set, int id = 0)
        {
            m_owner.SetEvent(frame, s => m_value(s).Set(val, op), id);
        }

        /// <summary>
        /// proc is only called when the stored lambda runs with a state, so it sees that state as
        /// it is then, not as it was at registration.
        /// </summary>
        public void Set(int frame, StateVectorProc proc, OpType op = OpType.Set, int id = 0)
        {
            m_owner.SetEvent(frame, s => m_value(s).Set(proc(s), op), id);
        }

        /// <summary>
        /// The vector is a translation: PEVmeVectorValue.SetV turns it into Matrix.Translation(v).
        /// With Add or Mul it is multiplied after the current velocity.
        /// </summary>
        public void SetV(int frame, Vector3 v, OpType op = OpType.Set, int id = 0)
        {
            m_owner.SetEvent(frame, s => m_value(s).SetV(v, op), id);
        }

        public void SetV(int frame, StateVectorProc proc, OpType op = OpType.Set, int id = 0)
        {
            m_owner.SetEvent(frame, s => m_value(s).SetV(proc(s), op), id);
        }

        /// <summary>
        /// With Add or Mul, the velocity becomes V * m, so m is applied after the existing
        /// velocity.
        /// </summary>
        public void SetV(int frame, Matrix m, OpType op = OpType.Set, int id = 0)
        {
            m_owner.SetEvent(frame, s => m_value(s).SetV(m, op), id);
        }

        public void SetV(int frame, StateMatrixProc proc, OpType op = OpType.Set, int id = 0)
        {
            m_owner.SetEvent(frame, s => m_value(s).SetV(proc(s), op), id);
        }

        public void SetA(int frame, Vector3 a, OpType op = OpType.Set, int id = 0)
        {
            m_owner.SetEvent(frame, s => m_value(s).SetA(a, op), id);
        }

        public void SetA(int frame, StateVectorProc proc, OpType op = OpType.Set, int id = 0)
        {
            m_owner.SetEvent(frame, s => m_value(s).SetA(proc(s), op), id);
        }

        public void SetA(int frame, Matrix m, OpType op = OpType.Set, int id = 0)
        {
            m_owner.SetEvent(frame, s => m_value(s).SetA(m, op), id);
        }

        public void SetA(int frame, StateMatrixProc proc, OpType op = OpType.Set, int id = 0)
        {
            m_owner.SetEvent(frame, s => m_value(s).SetA(proc(s), op), id);
        }

        /// <summary>
        /// Stores one event for each frame from frameSt to frameEd. For example, 10 to 12 gives
        /// frames 10, 11 and 12. If frameSt is greater than frameEd, nothing is stored.
        /// </summary>
        public void Set(int frameSt, int frameEd, Vector3 trans, OpType op = OpType.Set, int id = 0)
        {
            for (int f = frameSt; f <= frameEd; f++) Set(f, trans, op, id);
        }

        /// <summary>
        /// Each frame's event calls proc again when it runs, so the value can differ from frame to
        /// frame.
        /// </summary>
        public void Set(int frameSt, int frameEd, StateVectorProc proc, OpType op = OpType.Set, int id = 0)
        {
            for (int f = frameSt; f <= frameEd; f++) Set(f, proc, op, id);
        }

        public void SetV(int frameSt, int frameEd, Vector3 v, OpType op = OpType.Set, int id = 0)
        {
            for (int f = frameSt; f <= frameEd; f++) SetV(f, v, op, id);
        }

        public void SetV(int frameSt, int frameEd, StateVectorProc proc, OpType op = OpType.Set, int id = 0)
        {
            for (int f = frameSt; f <= frameEd; f++) SetV(f, proc, op, id);
        }

        public void SetV(int frameSt, int frameEd, Matrix m, OpType op = OpType.Set, int id = 0)
        {
            for (int f = frameSt; f <= frameEd; f++) SetV(f, m, op, id);
        }

        public void SetV(int frameSt, int frameEd, StateMatrixProc proc, OpType op = OpType.Set, int id = 0)
        {
            for (int f = frameSt; f <= frameEd; f++) SetV(f, proc, op, id);
        }

        public void SetA(int frameSt, int frameEd, Vector3 a, OpType op = OpType.Set, int id = 0)
        {
            for (int f = frameSt; f <= frameEd; f++) SetA(f, a, op, id);
        }

        public void SetA(int frameSt, int frameEd, StateVectorProc proc, OpType op = OpType.Set, int id = 0)
        {
            for (int f = frameSt; f <= frameEd; f++) SetA(f, proc, op, id);
        }

        public void SetA(int frameSt, int frameEd, Matrix m, OpType op = OpType.Set, int id = 0)
        {
            for (int f = frameSt; f <= frameEd; f++) SetA(f, m, op, id);
        }

        /// <summary>
        /// The acceleration counterpart of the matrix-proc SetV range. It also does nothing when
        /// the range is empty.
        /// </summary>
        public void SetA(int frameSt, int frameEd, StateMatrixProc proc, OpType op = OpType.Set, int id = 0)
        {
            for (int f = frameSt; f <= frameEd; f++) SetA(f, proc, op, id);
        }
    }
}
