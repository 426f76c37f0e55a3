/*
 * Holds per-instance readonly V4 constants for the zero and all-ones vectors and the four unit
 * axes, including W; each instance builds its own copies.
 */
using PEPlugin.SDX;

namespace SetJointRotationB
{
    public class Vector4
    {
        public readonly V4 Zero = new V4(0f, 0f, 0f, 0f);
        public readonly V4 One = new V4(1f, 1f, 1f, 1f);
        public readonly V4 UnitW = new V4(0f, 0f, 0f, 1f);
        public readonly V4 UnitZ = new V4(0f, 0f, 1f, 0f);
        public readonly V4 UnitY = new V4(0f, 1f, 0f, 0f);
        public readonly V4 UnitX = new V4(1f, 0f, 0f, 0f);
    }
}
