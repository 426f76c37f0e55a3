/*
 * Offers vector helpers over the plugin's V2, V3 and V4 types: named constant vectors, dot
 * products, midpoints, distance, degree/radian conversion and direction angles. The constants are
 * readonly instance fields, not statics, so a helper object must be created before they or the
 * methods can be used. In Vector3, Angle measures a direction against each axis through the
 * private _AngleX, _AngleY and _AngleZ helpers. GetRotation then turns the direction between two
 * points into an X/Z rotation from those angles.
 */
using System;

using PEPlugin.SDX;

namespace UnvisibleMaterialMorph
{
    public class Vector2
    {
        public readonly V2 Zero = new V2(0, 0);
        public readonly V2 One = new V2(1, 1);
        public readonly V2 UnitY = new V2(0, 1);
        public readonly V2 UnitX = new V2(1, 0);
        public Vector2() { }
        public float GetInnerProduct2D(V2 V1, V2 V2)
        {
            return V1.X * V2.X +
                V1.Y * V2.Y;
        }
        public V2 MiddlePoint(V2 From, V2 To)
        {
            return new V2((From.X + To.X) / 2F, (From.Y + To.Y) / 2F);
        }
    }

    public class Vector3
    {
        public readonly V3 Zero = new V3(0, 0, 0);
        public readonly V3 One = new V3(1, 1, 1);
        public readonly V3 Down = new V3(0, -1, 0);
        public readonly V3 Up = new V3(0, 1, 0);
        public readonly V3 Left = new V3(-1, 0, 0);
        public readonly V3 Right = new V3(1, 0, 0);
        public readonly V3 Forward = new V3(0, 0, -1);
        public readonly V3 Backward = new V3(0, 0, 1);
        public readonly V3 UnitZ = new V3(0, 0, 1);
        public readonly V3 UnitY = new V3(0, 1, 0);
        public readonly V3 UnitX = new V3(1, 0, 0);

        public Vector3() { }

        /// <summary>
        /// Converts each component on its own; (180, 90, 0) becomes about (π, π/2, 0).
        /// </summary>
        public V3 Deg2Rad(V3 Degree)
        {
            V3 Radian = new V3((float)_Deg2Rad(Degree.X), (float)_Deg2Rad(Degree.Y), (float)_Deg2Rad(Degree.Z));
            return Radian;
        }

        public V3 Rad2Deg(V3 Radian)
        {
            V3 Degree = new V3((float)_Rad2Deg(Radian.X), (float)_Rad2Deg(Radian.Y), (float)_Rad2Deg(Radian.Z));
            return Degree;
        }

        /// <summary>
        /// Returns, in radians, the angle between the normalized vector and each axis: the X, Y and
        /// Z components are the angles to UnitX, UnitY and UnitZ. For (0, 1, 0) this gives (π/2, 0,
        /// π/2).
        /// </summary>
        public V3 Angle(V3 Vector)
        {
            V3 Radian = new V3(
                _Deg2Rad(_AngleX(Vector)),
                _Deg2Rad(_AngleY(Vector)),
                _Deg2Rad(_AngleZ(Vector)));
            return Radian;
        }

        public float Deg2Rad(double degree)
        {
            return _Deg2Rad(degree);
        }

        public double Rad2Deg(float radian)
        {
            return _Rad2Deg(radian);
        }

        private double _AngleX(V3 Vector)
        {
            Vector.Normalize();
            // Once Vector has unit length, its dot product with a unit axis is the cosine of the
            // angle between them; acos gives 0 to π, which is then converted to degrees.
            return (double)Math.Acos(UnitX.X * Vector.X + UnitX.Y * Vector.Y + UnitX.Z * Vector.Z) * 180 / Math.PI;
        }

        private double _AngleY(V3 Vector)
        {
            Vector.Normalize();
            return (double)Math.Acos(UnitY.X * Vector.X + UnitY.Y * Vector.Y + UnitY.Z * Vector.Z) * 180 / Math.PI;
        }

        private double _AngleZ(V3 Vector)
        {
            Vector.Normalize();
            return (double)Math.Acos(UnitZ.X * Vector.X + UnitZ.Y * Vector.Y + UnitZ.Z * Vector.Z) * 180 / Math.PI;
        }

        public float GetInnerProduct3D(V3 V1, V3 V2)
        {
            return V1.X * V2.X +
            V1.Y * V2.Y +
            V1.Z * V2.Z;
        }

        private float _Deg2Rad(double degree)
        {
            return (float)(degree * Math.PI / 180.0);
        }

        private double _Rad2Deg(float radian)
        {
            return (radian * 180.0 / Math.PI);
        }

        /// <summary>
        /// Rotation.Y is always 0. For From (0,0,0) and To (1,0,0): Angle.X = 0 and Angle.Z = π/2,
        /// so Rotation.X = π/2 − π/2 = 0, and since Y is not negative, Rotation.Z = 0 − π/2 = −π/2.
        /// </summary>
        public V3 GetRotation(V3 FromPosition, V3 ToPosition)
        {
            V3 Vector = ToPosition - FromPosition;
            V3 Rotation = new V3();
            V3 Angle = new V3();
            Vector.Normalize();
            Angle = this.Angle(Vector);
            Rotation.Y = 0;
            // Only when X and Y are both negative does the X rotation use Angle.Z − 90°; every
            // other direction uses 90° − Angle.Z.
            if (Vector.X < 0)
            {
                if (Vector.Y < 0)
                {
                    Rotation.X = Angle.Z - Deg2Rad(90);
                }
                else
                {
                    Rotation.X = (Deg2Rad(90) - Angle.Z);
                }
            }
            else
            {
                Rotation.X = (Deg2Rad(90) - Angle.Z);
            }

            // The sign of the Z rotation depends on Y alone.
            if (Vector.Y < 0)
            {
                Rotation.Z = Deg2Rad(90) - Angle.X;
            }
            else
            {
                Rotation.Z = (Angle.X - Deg2Rad(90));
            }
            return Rotation;
        }

        public V3 MiddlePoint(V3 From, V3 To)
        {
            return (From + To) / 2;
        }

        /// <summary>
        /// Distance between the two points, taken as the length of their difference.
        /// </summary>
        public float Length(V3 From, V3 To)
        {
            V3 Vector = From - To;
            return Vector.Length();
        }
    }
    public class Vector4
    {
        public readonly V4 Zero = new V4(0, 0, 0, 0);
        public readonly V4 One = new V4(1, 1, 1, 1);
        public readonly V4 UnitW = new V4(0, 0, 0, 1);
        public readonly V4 UnitZ = new V4(0, 0, 1, 0);
        public readonly V4 UnitY = new V4(0, 1, 0, 0);
        public readonly V4 UnitX = new V4(1, 0, 0, 0);
        public Vector4() { }
    }
}
