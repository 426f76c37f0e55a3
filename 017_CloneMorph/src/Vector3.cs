/*
 * Holds readonly instance copies of common three-component vectors and converts all three
 * components of a vector between degrees and radians, each component separately through a private
 * scalar helper.
 */
using System;
using System.Linq.Expressions;
using PEPlugin;
using PEPlugin.Pmx;


namespace CloneMorph
{
    public class Vector3
    {
        public readonly PEPlugin.SDX.V3 Zero = new PEPlugin.SDX.V3(0f, 0f, 0f);
        public readonly PEPlugin.SDX.V3 One = new PEPlugin.SDX.V3(1f, 1f, 1f);
        public readonly PEPlugin.SDX.V3 Down = new PEPlugin.SDX.V3(0f, -1f, 0f);
        public readonly PEPlugin.SDX.V3 Up = new PEPlugin.SDX.V3(0f, 1f, 0f);
        public readonly PEPlugin.SDX.V3 Left = new PEPlugin.SDX.V3(-1f, 0f, 0f);
        public readonly PEPlugin.SDX.V3 Right = new PEPlugin.SDX.V3(1f, 0f, 0f);
        /// <summary>
        /// Forward points along negative Z and Backward along positive Z, so UnitZ holds the same
        /// value as Backward.
        /// </summary>
        public readonly PEPlugin.SDX.V3 Forward = new PEPlugin.SDX.V3(0f, 0f, -1f);
        public readonly PEPlugin.SDX.V3 Backward = new PEPlugin.SDX.V3(0f, 0f, 1f);
        public readonly PEPlugin.SDX.V3 UnitZ = new PEPlugin.SDX.V3(0f, 0f, 1f);
        public readonly PEPlugin.SDX.V3 UnitY = new PEPlugin.SDX.V3(0f, 1f, 0f);
        public readonly PEPlugin.SDX.V3 UnitX = new PEPlugin.SDX.V3(1f, 0f, 0f);

        /// <summary>
        /// Each component is widened to double, scaled by pi over 180 and narrowed back to float;
        /// for example (180, 90, 0) becomes about (3.14159, 1.5708, 0).
        /// </summary>
        public PEPlugin.SDX.V3 Deg2Rad(PEPlugin.SDX.V3 Degree)
        {
            PEPlugin.SDX.V3 Radian = new PEPlugin.SDX.V3((float)_Deg2Rad(Degree.X), (float)_Deg2Rad(Degree.Y), (float)_Deg2Rad(Degree.Z));
            return Radian;
        }
        public PEPlugin.SDX.V3 Rad2Deg(PEPlugin.SDX.V3 Radian)
        {
            PEPlugin.SDX.V3 Degree = new PEPlugin.SDX.V3((float)_Rad2Deg(Radian.X), (float)_Rad2Deg(Radian.Y), (float)_Rad2Deg(Radian.Z));
            return Degree;
        }

        private float _Deg2Rad(double degree)
        {
            return (float)(degree * Math.PI / 180.0);
        }

        /// <summary>
        /// The float radian is promoted to double by the multiplication, and Rad2Deg narrows the
        /// result to float, so pi/2 yields about 90.
        /// </summary>
        private double _Rad2Deg(float radian)
        {
            return (double)(radian * 180.0 / Math.PI);
        }





    }
}
