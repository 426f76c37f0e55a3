/*
 * Path shape chosen through IPEVmePath.PathType; Linear is 0 and Spline is 1.
 */
namespace PEPlugin.Vme
{
    public enum PEVmePathType
    {
        Linear,
        Spline,
    }
}
