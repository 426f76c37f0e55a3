// Stand-in for the outside library SlimDX (Direct3D: plain stand-in, nothing is rendered).
using System;

namespace SlimDX
{
    // Raised when an effect or shader source fails to compile (the stand-in compiles nothing).
    public class CompilationException : Exception
    {
    }
}
