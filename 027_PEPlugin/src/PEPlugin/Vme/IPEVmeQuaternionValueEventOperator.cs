/*
 * Schedules quaternion changes at one frame or from frameSt to frameEd for three channels, the
 * value and its V and A counterparts, each from a fixed quaternion or a StateQuaternionProc.
 * SetZero, SetZeroV and SetZeroA take only a frame and an id; every other method also takes an
 * OpType defaulting to Set.
 */
using SlimDX;

namespace PEPlugin.Vme
{
    public interface IPEVmeQuaternionValueEventOperator
    {
        void SetZero(int frame, int id = 0);
        void SetZeroV(int frame, int id = 0);
        void SetZeroA(int frame, int id = 0);

        /// <summary>
        /// The proc overloads receive the event state, whose Extern lets the result depend on other
        /// elements of the object.
        /// </summary>
        void Set(int frame, Quaternion q, OpType op = OpType.Set, int id = 0);
        void Set(int frame, StateQuaternionProc proc, OpType op = OpType.Set, int id = 0);

        void SetV(int frame, Quaternion q, OpType op = OpType.Set, int id = 0);
        void SetV(int frame, StateQuaternionProc proc, OpType op = OpType.Set, int id = 0);

        void SetA(int frame, Quaternion q, OpType op = OpType.Set, int id = 0);
        void SetA(int frame, StateQuaternionProc proc, OpType op = OpType.Set, int id = 0);


        void Set(int frameSt, int frameEd, Quaternion q, OpType op = OpType.Set, int id = 0);
        void Set(int frameSt, int frameEd, StateQuaternionProc proc, OpType op = OpType.Set, int id = 0);

        void SetV(int frameSt, int frameEd, Quaternion q, OpType op = OpType.Set, int id = 0);
        void SetV(int frameSt, int frameEd, StateQuaternionProc proc, OpType op = OpType.Set, int id = 0);

        void SetA(int frameSt, int frameEd, Quaternion q, OpType op = OpType.Set, int id = 0);
        void SetA(int frameSt, int frameEd, StateQuaternionProc proc, OpType op = OpType.Set, int id = 0);
    }
}
