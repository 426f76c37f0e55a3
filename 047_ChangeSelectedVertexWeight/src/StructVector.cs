/*
 * Groups preset SDX vectors as readonly instance fields of Vector2, Vector3 and Vector4, so a
 * caller needs an instance to read them. Vector3 also converts each component of a V3 between
 * degrees and radians through two private helpers, each working in double and returning its result
 * as float.
 */
using System;

using PEPlugin;// for IPE...
using SDX = PEPlugin.SDX;// for V4,V3,V2

namespace ChangeSelectedVertexWeight{
    public class Vector2{
        public readonly SDX.V2 Zero = new SDX.V2(0.0f, 0.0f);
        public readonly SDX.V2 One = new SDX.V2(1.0f, 1.0f);
        public readonly SDX.V2 UnitY = new SDX.V2(0.0f, 1.0f);
        public readonly SDX.V2 UnitX = new SDX.V2(1.0f, 0.0f);
    }

    public class Vector3{
        public readonly SDX.V3 Zero = new SDX.V3(0.0F, 0.0F, 0.0F);
        public readonly SDX.V3 One = new SDX.V3(1.0F, 1.0F, 1.0F);
        public readonly SDX.V3 Down = new SDX.V3(0.0F, -1.0F, 0.0F);
        public readonly SDX.V3 Up = new SDX.V3(0.0F, 1.0F, 0.0F);
        public readonly SDX.V3 Left = new SDX.V3(-1.0F, 0.0F, 0.0F);
        public readonly SDX.V3 Right = new SDX.V3(1.0F, 0.0F, 0.0F);
        /// <summary>
        /// Forward points along negative Z and Backward along positive Z, just as Left is negative
        /// X and Down is negative Y.
        /// </summary>
        public readonly SDX.V3 Forward = new SDX.V3(0.0F, 0.0F, -1.0F);
        public readonly SDX.V3 Backward = new SDX.V3(0.0F, 0.0F, 1.0F);
        public readonly SDX.V3 UnitZ = new SDX.V3(0.0f, 0.0f, 1.0f);
        public readonly SDX.V3 UnitY = new SDX.V3(0.0f, 1.0f, 0.0f);
        public readonly SDX.V3 UnitX = new SDX.V3(1.0f, 0.0f, 0.0f);

        /// <summary>
        /// Converts X, Y and Z one at a time; for example, 180 degrees gives π, about 3.14159.
        /// </summary>
        public SDX.V3 Deg2Rad(SDX.V3 Degree){
            SDX.V3 v3 = new SDX.V3((float)_Deg2Rad(Degree.X),
                                       (float)_Deg2Rad(Degree.Y),
                                       (float)_Deg2Rad(Degree.Z));
            return v3;
        }
        /// <summary>
        /// Inverse of Deg2Rad: π/2, about 1.5708, gives 90 degrees.
        /// </summary>
        public SDX.V3 Rad2Deg(SDX.V3 Radian){
            SDX.V3 v3 = new SDX.V3((float)_Rad2Deg(Radian.X),
                                       (float)_Rad2Deg(Radian.Y),
                                       (float)_Rad2Deg(Radian.Z));
            return v3;
        }

        /// <summary>
        /// The double product is narrowed to float on return, so a long input loses precision.
        /// </summary>
        private float _Deg2Rad(double degree){
            return (float)((degree * Math.PI) / 180.0);
        }
        /// <summary>
        /// Returns a double, which Rad2Deg then casts to float for each component.
        /// </summary>
        private double _Rad2Deg(float radian){
            return (radian * 180.0 / Math.PI);
        }
    }
    
    public class Vector4{
        public readonly SDX.V4 Zero = new SDX.V4(0.0f, 0.0f, 0.0f, 0.0f);
        public readonly SDX.V4 One = new SDX.V4(1.0f, 1.0f, 1.0f, 1.0f);
        public readonly SDX.V4 UnitW = new SDX.V4(0.0F, 0.0F, 0.0F, 1.0F);
        public readonly SDX.V4 UnitZ = new SDX.V4(0.0F, 0.0F, 1.0F, 0.0F);
        public readonly SDX.V4 UnitY = new SDX.V4(0.0F, 1.0F, 0.0F, 0.0F);
        public readonly SDX.V4 UnitX = new SDX.V4(1.0F, 0.0F, 0.0F, 0.0F);
    }
}
