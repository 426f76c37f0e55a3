/*
 * Immediate access to a Vector3 value and its V and A counterparts; GetV and GetA return Matrix,
 * while SetV and SetA accept either a Vector3 or a Matrix with an OpType, and Update takes no
 * arguments.
 */
using SlimDX;

namespace PEPlugin.Vme
{
    public interface IPEVmeVectorValueOperator
    {
        void Clear();
        void ClearV();
        void ClearA();

        void Update();

        Vector3 Get();
        void Set(Vector3 v, OpType op = OpType.Set);

        Matrix GetV();

        void SetV(Vector3 v, OpType op = OpType.Set);
        void SetV(Matrix m, OpType op = OpType.Set);

        Matrix GetA();

        void SetA(Vector3 v, OpType op = OpType.Set);
        void SetA(Matrix m, OpType op = OpType.Set);
    }
}
