/*
 * Schedules direction changes at one frame or over a frame range, from a fixed quaternion or from
 * a StateQuaternionProc computed from the event state; op defaults to Set and id to 0.
 */
using SlimDX;

namespace PEPlugin.Vme
{
    public interface IPEVmeDirectionEventOperator
    {

        void Set(int frame, Quaternion q, OpType op = OpType.Set, int id = 0);
        void Set(int frame, StateQuaternionProc proc, OpType op = OpType.Set, int id = 0);


        void Set(int frameSt, int frameEd, Quaternion q, OpType op = OpType.Set, int id = 0);
        void Set(int frameSt, int frameEd, StateQuaternionProc proc, OpType op = OpType.Set, int id = 0);
    }
}
