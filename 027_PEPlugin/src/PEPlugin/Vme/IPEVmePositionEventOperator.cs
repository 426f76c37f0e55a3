/*
 * Schedules position changes at one frame or over a frame range from a fixed Vector3 or a
 * StateVectorProc. Only the Set overloads take an OpType, defaulting to Set; Move and MoveRange
 * take start and end values or procs, MoveFree takes a point array from frameSt or a proc over a
 * range, MoveTo takes one target, and every method takes an id defaulting to 0.
 */
using SlimDX;

namespace PEPlugin.Vme
{
    public interface IPEVmePositionEventOperator
    {
        void Set(int frame, Vector3 pos, OpType op = OpType.Set, int id = 0);
        void Set(int frame, StateVectorProc proc, OpType op = OpType.Set, int id = 0);
        void Set(int frameSt, int frameEd, Vector3 pos, OpType op = OpType.Set, int id = 0);
        void Set(int frameSt, int frameEd, StateVectorProc proc, OpType op = OpType.Set, int id = 0);

        void MoveRange(int frameSt, int frameEd, Vector3 posSt, Vector3 posEd, int id = 0);
        void Move(int frameSt, int frameEd, Vector3 posSt, Vector3 posEd, int id = 0);
        void Move(int frameSt, int frameEd, StateVectorProc procSt, StateVectorProc procEd, int id = 0);
        void MoveFree(int frameSt, Vector3[] pos, int id = 0);
        void MoveFree(int frameSt, int frameEd, StateVectorProc proc, int id = 0);

        void MoveTo(int frameSt, int frameEd, Vector3 pos, int id = 0);
        void MoveTo(int frameSt, int frameEd, StateVectorProc proc, int id = 0);
    }
}
