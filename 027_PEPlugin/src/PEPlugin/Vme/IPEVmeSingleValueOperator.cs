/*
 * Immediate float access for the value and its V and A counterparts, each with Clear, Get and Set
 * taking an OpType, plus an Update with no arguments.
 */
using SlimDX;

namespace PEPlugin.Vme
{
    public interface IPEVmeSingleValueOperator
    {
        void Clear();
        void ClearV();
        void ClearA();

        void Update();

        float Get();
        void Set(float v, OpType op = OpType.Set);

        float GetV();
        void SetV(float v, OpType op = OpType.Set);

        float GetA();
        void SetA(float v, OpType op = OpType.Set);
    }
}
