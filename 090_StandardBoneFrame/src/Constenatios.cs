/*
 * Named constant vectors for the V2, V3 and V4 types from PEPlugin.SDX, kept as readonly instance
 * fields rather than static ones, so a caller must create a holder instance before reading any of
 * them; the three classes share no state and need no call order.
 */
using PEPlugin.SDX;

namespace StandardBoneFrame
{
    public class Vector2
    {
        /// <summary>
        /// Every instance runs these initializers again and builds its own values.
        /// </summary>
        public readonly V2 Zero = new V2(0.0f, 0.0f);
        public readonly V2 One = new V2(1.0f, 1.0f);
        public readonly V2 UnitY = new V2(0.0f, 1.0f);
        public readonly V2 UnitX = new V2(1.0f, 0.0f);
    }
    public class Vector3
    {
        public readonly V3 Zero = new V3(0.0f, 0.0f, 0.0f);
        public readonly V3 One = new V3(1.0f, 1.0f, 1.0f);
        /// <summary>
        /// Up equals UnitY and Down is its negation; Left and Right likewise mirror UnitX.
        /// </summary>
        public readonly V3 Down = new V3(0.0f, -1.0f, 0.0f); public readonly V3 Up = new V3(0.0f, 1.0f, 0.0f);
        public readonly V3 Left = new V3(-1.0f, 0.0f, 0.0f); public readonly V3 Right = new V3(1.0f, 0.0f, 0.0f);
        /// <summary>
        /// Forward points along negative Z, so Backward, not Forward, equals UnitZ.
        /// </summary>
        public readonly V3 Forward = new V3(0.0f, 0.0f, -1.0f); public readonly V3 Backward = new V3(0.0f, 0.0f, 1.0f);
        public readonly V3 UnitZ = new V3(0.0f, 0.0f, 1.0f);
        public readonly V3 UnitY = new V3(0.0f, 1.0f, 0.0f);
        public readonly V3 UnitX = new V3(1.0f, 0.0f, 0.0f);
    }
    public class Vector4
    {
        public readonly V4 Zero = new V4(0.0f, 0.0f, 0.0f, 0.0f);
        public readonly V4 One = new V4(1.0f, 1.0f, 1.0f, 1.0f);
        public readonly V4 UnitW = new V4(0.0f, 0.0f, 0.0f, 1.0f);
        public readonly V4 UnitZ = new V4(0.0f, 0.0f, 1.0f, 0.0f);
        public readonly V4 UnitY = new V4(0.0f, 1.0f, 0.0f, 0.0f);
        public readonly V4 UnitX = new V4(1.0f, 0.0f, 0.0f, 0.0f);
    }
}
