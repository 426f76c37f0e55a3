/*
 * Operation chosen by each op parameter, all of which default to Set; as the first member, Set is
 * 0 and equals default(OpType).
 */
namespace PEPlugin.Vme
{
    public enum OpType
    {
        Set,
        Add,
        Mul,
    }
}
