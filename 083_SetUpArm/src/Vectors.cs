/*
 * Supplies fixed unit, zero and one vectors for two-, three- and four-component PEPlugin.SDX
 * vectors, and converts three-component angle vectors between degrees and radians one component at
 * a time. The vectors are instance fields rather than static ones, so a caller must create an
 * instance to read them.
 */
namespace SetUpArm
{
    public class Vector2
    {
        public readonly PEPlugin.SDX.V2 Zero = new PEPlugin.SDX.V2(0f, 0f);
        public readonly PEPlugin.SDX.V2 One = new PEPlugin.SDX.V2(1f, 1f);
        public readonly PEPlugin.SDX.V2 UnitY = new PEPlugin.SDX.V2(0f, 1f);
        public readonly PEPlugin.SDX.V2 UnitX = new PEPlugin.SDX.V2(1f, 0f);
    }

    public class Vector3
    {
        private readonly double PI = 3.141592653589793;

        public readonly PEPlugin.SDX.V3 Zero = new PEPlugin.SDX.V3(0f, 0f, 0f);
        public readonly PEPlugin.SDX.V3 One = new PEPlugin.SDX.V3(1f, 1f, 1f);
        public readonly PEPlugin.SDX.V3 Down = new PEPlugin.SDX.V3(0f, -1f, 0f);
        public readonly PEPlugin.SDX.V3 Up = new PEPlugin.SDX.V3(0f, 1f, 0f);
        public readonly PEPlugin.SDX.V3 Left = new PEPlugin.SDX.V3(-1f, 0f, 0f);
        public readonly PEPlugin.SDX.V3 Right = new PEPlugin.SDX.V3(1f, 0f, 0f);
        /// <summary>
        /// Forward points along negative Z and Backward along positive Z, so UnitZ has the same
        /// value as Backward.
        /// </summary>
        public readonly PEPlugin.SDX.V3 Forward = new PEPlugin.SDX.V3(0f, 0f, -1f);
        public readonly PEPlugin.SDX.V3 Backward = new PEPlugin.SDX.V3(0f, 0f, 1f);
        public readonly PEPlugin.SDX.V3 UnitZ = new PEPlugin.SDX.V3(0f, 0f, 1f);
        public readonly PEPlugin.SDX.V3 UnitY = new PEPlugin.SDX.V3(0f, 1f, 0f);
        public readonly PEPlugin.SDX.V3 UnitX = new PEPlugin.SDX.V3(1f, 0f, 0f);

        /// <summary>
        /// Each axis is converted on its own by _Deg2Rad, so (180, 90, 0) becomes about (3.14159,
        /// 1.5708, 0).
        /// </summary>
        public PEPlugin.SDX.V3 Deg2Rad(PEPlugin.SDX.V3 Degree)
        {
            PEPlugin.SDX.V3 vres = new PEPlugin.SDX.V3
            (
                (float)_Deg2Rad(Degree.X),
                (float)_Deg2Rad(Degree.Y),
                (float)_Deg2Rad(Degree.Z)
            );
            return vres;
        }
        /// <summary>
        /// This is the inverse of Deg2Rad. Because each step narrows to float, a round trip can
        /// differ from the input in the last bits.
        /// </summary>
        public PEPlugin.SDX.V3 Rad2Deg(PEPlugin.SDX.V3 Radian)
        {
            PEPlugin.SDX.V3 vres = new PEPlugin.SDX.V3
            (
                (float)_Rad2Deg(Radian.X),
                (float)_Rad2Deg(Radian.Y),
                (float)_Rad2Deg(Radian.Z)
            );
            return vres;
        }
        /// <summary>
        /// The float input widens to double and is multiplied by PI / 180 before narrowing back.
        /// </summary>
        private float _Deg2Rad(double degree)
        {
            return (float)(degree * PI / 180.0);
        }
        /// <summary>
        /// The result is returned as a double, and Rad2Deg narrows it to float.
        /// </summary>
        private double _Rad2Deg(float radian)
        {
            return radian * 180.0 / PI;
        }
    }

    public class Vector4
    {
        public readonly PEPlugin.SDX.V4 Zero = new PEPlugin.SDX.V4(0f, 0f, 0f, 0f);
        public readonly PEPlugin.SDX.V4 One = new PEPlugin.SDX.V4(1f, 1f, 1f, 1f);
        public readonly PEPlugin.SDX.V4 UnitW = new PEPlugin.SDX.V4(0f, 0f, 0f, 1f);
        public readonly PEPlugin.SDX.V4 UnitZ = new PEPlugin.SDX.V4(0f, 0f, 1f, 0f);
        public readonly PEPlugin.SDX.V4 UnitY = new PEPlugin.SDX.V4(0f, 1f, 0f, 0f);
        public readonly PEPlugin.SDX.V4 UnitX = new PEPlugin.SDX.V4(1f, 0f, 0f, 0f);
    }
}
