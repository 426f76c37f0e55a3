using System;
using SlimDX;

namespace PEPlugin.Vme
{
    /// <summary>
    /// Sets events that place an element at a position: at single frames, or moving in a straight
    /// line over a range of frames. How a position is applied (and read back, for MoveTo) is given
    /// by the element.
    /// </summary>
    internal class PEVmePositionEventOperator : IPEVmePositionEventOperator
    {
        private PEVmeEventElement m_owner;
        private Action<IPEVmeEventState, Vector3, OpType> m_apply;
        private Func<IPEVmeEventState, Vector3> m_current;

        public PEVmePositionEventOperator(PEVmeEventElement owner, Action<IPEVmeEventState, Vector3, OpType> apply, Func<IPEVmeEventState, Vector3> current)
        {
            m_owner = owner;
            m_apply = apply;
            m_current = current;
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * t;
        }

        /// <summary>
        /// Share of the way at frame f of the range: 0 at the first frame, 1 at the last.
        /// </summary>
        private static float Ratio(int f, int frameSt, int frameEd)
        {
            if (frameEd <= frameSt)
            {
                return 1f;
            }
            return (float)(f - frameSt) / (frameEd - frameSt);
        }

        public void Set(int frame, Vector3 pos, OpType op = OpType.Set, int id = 0)
        {
            m_owner.SetEvent(frame, s => m_apply(s, pos, op), id);
        }

        public void Set(int frame, StateVectorProc proc, OpType op = OpType.Set, int id = 0)
        {
            m_owner.SetEvent(frame, s => m_apply(s, proc(s), op), id);
        }

        public void Set(int frameSt, int frameEd, Vector3 pos, OpType op = OpType.Set, int id = 0)
        {
            for (int f = frameSt; f <= frameEd; f++) Set(f, pos, op, id);
        }

        public void Set(int frameSt, int frameEd, StateVectorProc proc, OpType op = OpType.Set, int id = 0)
        {
            for (int f = frameSt; f <= frameEd; f++) Set(f, proc, op, id);
        }

        public void MoveRange(int frameSt, int frameEd, Vector3 posSt, Vector3 posEd, int id = 0)
        {
            Move(frameSt, frameEd, posSt, posEd, id);
        }

        public void Move(int frameSt, int frameEd, Vector3 posSt, Vector3 posEd, int id = 0)
        {
            for (int f = frameSt; f <= frameEd; f++)
            {
                Set(f, Lerp(posSt, posEd, Ratio(f, frameSt, frameEd)), OpType.Set, id);
            }
        }

        public void Move(int frameSt, int frameEd, StateVectorProc procSt, StateVectorProc procEd, int id = 0)
        {
            for (int f = frameSt; f <= frameEd; f++)
            {
                float t = Ratio(f, frameSt, frameEd);
                m_owner.SetEvent(f, s => m_apply(s, Lerp(procSt(s), procEd(s), t), OpType.Set), id);
            }
        }

        /// <summary>
        /// pos[i] at frame frameSt + i.
        /// </summary>
        public void MoveFree(int frameSt, Vector3[] pos, int id = 0)
        {
            for (int i = 0; i < pos.Length; i++)
            {
                Set(frameSt + i, pos[i], OpType.Set, id);
            }
        }

        public void MoveFree(int frameSt, int frameEd, StateVectorProc proc, int id = 0)
        {
            Set(frameSt, frameEd, proc, OpType.Set, id);
        }

        /// <summary>
        /// From wherever the element is at frameSt to pos at frameEd.
        /// </summary>
        public void MoveTo(int frameSt, int frameEd, Vector3 pos, int id = 0)
        {
            MoveTo(frameSt, frameEd, s => pos, id);
        }

        public void MoveTo(int frameSt, int frameEd, StateVectorProc proc, int id = 0)
        {
            var start = new Vector3[1];
            m_owner.SetEvent(frameSt, s => start[0] = m_current(s), id);
            for (int f = frameSt; f <= frameEd; f++)
            {
                float t = Ratio(f, frameSt, frameEd);
                m_owner.SetEvent(f, s => m_apply(s, Lerp(start[0], proc(s), t), OpType.Set), id);
            }
        }
    }
}
