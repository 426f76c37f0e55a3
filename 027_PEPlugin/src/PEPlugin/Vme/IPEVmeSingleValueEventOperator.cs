/*
 * Schedules float changes at one frame or from frameSt to frameEd for three channels, the value
 * and its V and A counterparts, each from a fixed float or a StateValueProc. SetZero, SetZeroV and
 * SetZeroA take only a frame and an id; every other method adds an OpType defaulting to Set, and
 * every id defaults to 0.
 */
using SlimDX;

namespace PEPlugin.Vme
{
    public interface IPEVmeSingleValueEventOperator
    {
        void SetZero(int frame, int id=0);
        void SetZeroV(int frame, int id=0);
        void SetZeroA(int frame, int id=0);

        void Set(int frame, float off, OpType op=OpType.Set, int id=0);
        void Set(int frame, StateValueProc proc, OpType op = OpType.Set, int id = 0);

        void SetV(int frame, float v, OpType op=OpType.Set, int id=0);
        void SetV(int frame, StateValueProc proc, OpType op = OpType.Set, int id = 0);

        void SetA(int frame, float a, OpType op=OpType.Set, int id=0);
        void SetA(int frame, StateValueProc proc, OpType op = OpType.Set, int id = 0);
        

        void Set(int frameSt, int frameEd, float off, OpType op=OpType.Set, int id=0);
        void Set(int frameSt, int frameEd, StateValueProc proc, OpType op = OpType.Set, int id = 0);

        void SetV(int frameSt,int frameEd, float v, OpType op=OpType.Set, int id=0);
        void SetV(int frameSt, int frameEd, StateValueProc proc, OpType op = OpType.Set, int id = 0);

        void SetA(int frameSt, int frameEd, float a, OpType op=OpType.Set, int id=0);
        void SetA(int frameSt, int frameEd, StateValueProc proc, OpType op = OpType.Set, int id = 0);
    }
}
