/*
 * Immediate get, clear and set of a quaternion, with Set taking an OpType that defaults to Set.
 */
using SlimDX;

namespace PEPlugin.Vme
{
    public interface IPEVmeDirectionOperator
    {
        void Clear();

        Quaternion Get();
        void Set(Quaternion q, OpType op = OpType.Set);
    }
}
