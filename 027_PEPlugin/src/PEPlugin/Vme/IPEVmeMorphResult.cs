/*
 * Single float morph result under two names, with Clear.
 */
namespace PEPlugin.Vme
{
    public interface IPEVmeMorphResult
    {
        float V { get; }
        float Value { get; }
        void Clear();
    }
}
