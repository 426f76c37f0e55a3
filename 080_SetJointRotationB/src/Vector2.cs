/*
 * Holds per-instance readonly V2 constants for the zero and all-ones vectors and the X and Y unit
 * vectors.
 */
using PEPlugin.SDX;

namespace SetJointRotationB
{
    public class Vector2
    {
        public readonly V2 Zero = new V2(0f, 0f);
        public readonly V2 One = new V2(1f, 1f);
        public readonly V2 UnitY = new V2(0f, 1f);
        public readonly V2 UnitX = new V2(1f, 0f);
    }
}
