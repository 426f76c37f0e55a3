/*
 * Adds to the vector-value event operator four SetGS forms, for one frame or a range and from a
 * fixed Vector3 or a StateVectorProc, with op defaulting to Set.
 */
using SlimDX;

namespace PEPlugin.Vme
{
    public interface IPEVmeScalingEventOperator : IPEVmeVectorValueEventOperator
    {
        void SetGS(int frame, Vector3 scale, OpType op = OpType.Set, int id = 0);
        void SetGS(int frame, StateVectorProc proc, OpType op = OpType.Set, int id = 0);
        void SetGS(int frameSt, int frameEd, Vector3 scale, OpType op = OpType.Set, int id = 0);
        void SetGS(int frameSt, int frameEd, StateVectorProc proc, OpType op = OpType.Set, int id = 0);
    }
}
