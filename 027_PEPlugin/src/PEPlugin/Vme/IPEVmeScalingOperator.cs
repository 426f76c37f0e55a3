/*
 * Immediate GetGS and SetGS, with SetGS taking an OpType that defaults to Set.
 */
using SlimDX;

namespace PEPlugin.Vme
{
    public interface IPEVmeScalingOperator
    {
        Vector3 GetGS();
        void SetGS(Vector3 v, OpType op = OpType.Set);
    }
}
