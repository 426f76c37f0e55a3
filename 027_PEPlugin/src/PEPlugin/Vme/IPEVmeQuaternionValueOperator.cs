/*
 * Immediate access to a quaternion and its V and A counterparts, each with Clear, Get and Set
 * taking an OpType, plus an Update with no arguments.
 */
using SlimDX;

namespace PEPlugin.Vme
{
    public interface IPEVmeQuaternionValueOperator
    {
        void Clear();
        void ClearV();
        void ClearA();

        void Update();

        Quaternion Get();
        void Set(Quaternion q, OpType op = OpType.Set);

        Quaternion GetV();
        void SetV(Quaternion q, OpType op = OpType.Set);

        Quaternion GetA();
        void SetA(Quaternion q, OpType op = OpType.Set);
    }
}
