/*
 * Base element with a settable Enable flag and Name, and read-only access to an IPEVmeObject
 * through Extern.
 */
using SlimDX;

namespace PEPlugin.Vme
{
    public interface IPEVmeElement
    {
        IPEVmeObject Extern { get; }
        bool Enable { get; set; }
        string Name { get; set; }
    }
}
