// Stand-in for the outside library SlimDX (math computed for real).
using System;
using System.Globalization;

namespace SlimDX
{
    /// <summary>
    /// A four-component float vector with component arithmetic and a dot product; equality compares
    /// all four components exactly.
    /// </summary>
    [Serializable]
    public struct Vector4 : IEquatable<Vector4>
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public Vector4(float value) { X = value; Y = value; Z = value; W = value; }
        public Vector4(Vector2 value, float z, float w) { X = value.X; Y = value.Y; Z = z; W = w; }
        public Vector4(Vector3 value, float w) { X = value.X; Y = value.Y; Z = value.Z; W = w; }
        public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }

        public static int SizeInBytes { get { return 4 * sizeof(float); } }
        public static Vector4 Zero { get { return new Vector4(0f, 0f, 0f, 0f); } }

        public static float Dot(Vector4 left, Vector4 right)
        {
            return left.X * right.X + left.Y * right.Y + left.Z * right.Z + left.W * right.W;
        }

        public static Vector4 operator +(Vector4 left, Vector4 right) { return new Vector4(left.X + right.X, left.Y + right.Y, left.Z + right.Z, left.W + right.W); }
        public static Vector4 operator -(Vector4 left, Vector4 right) { return new Vector4(left.X - right.X, left.Y - right.Y, left.Z - right.Z, left.W - right.W); }
        public static Vector4 operator -(Vector4 value) { return new Vector4(-value.X, -value.Y, -value.Z, -value.W); }
        public static Vector4 operator *(Vector4 value, float scale) { return new Vector4(value.X * scale, value.Y * scale, value.Z * scale, value.W * scale); }
        public static Vector4 operator *(float scale, Vector4 value) { return new Vector4(value.X * scale, value.Y * scale, value.Z * scale, value.W * scale); }
        public static Vector4 operator /(Vector4 value, float scale) { return new Vector4(value.X / scale, value.Y / scale, value.Z / scale, value.W / scale); }
        public static bool operator ==(Vector4 left, Vector4 right) { return left.Equals(right); }
        public static bool operator !=(Vector4 left, Vector4 right) { return !left.Equals(right); }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "X:{0} Y:{1} Z:{2} W:{3}", X, Y, Z, W);
        }

        public override int GetHashCode() { return X.GetHashCode() + Y.GetHashCode() + Z.GetHashCode() + W.GetHashCode(); }

        public override bool Equals(object obj)
        {
            if (!(obj is Vector4))
                return false;
            return Equals((Vector4)obj);
        }

        public bool Equals(Vector4 other) { return X == other.X && Y == other.Y && Z == other.Z && W == other.W; }
    }
}
