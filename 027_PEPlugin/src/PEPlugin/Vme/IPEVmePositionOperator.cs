/*
 * Immediate Vector3 get, clear and set with an OpType, plus GetIP.
 */
using SlimDX;

namespace PEPlugin.Vme
{
    public interface IPEVmePositionOperator
    {
        void Clear();

        Vector3 Get();
        void Set(Vector3 p, OpType op = OpType.Set);
        Vector3 GetIP();
    }
}
