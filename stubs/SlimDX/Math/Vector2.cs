// Stand-in for the outside library SlimDX (math computed for real).
using System;
using System.Globalization;

namespace SlimDX
{
    /// <summary>
    /// A two-component float vector with component-wise arithmetic, length, normalization, dot
    /// product, distances and barycentric mixing; equality compares X and Y exactly, and the hash
    /// adds the two component hashes.
    /// </summary>
    [Serializable]
    public struct Vector2 : IEquatable<Vector2>
    {
        public float X;
        public float Y;

        public Vector2(float value) { X = value; Y = value; }
        public Vector2(float x, float y) { X = x; Y = y; }

        public static Vector2 Zero { get { return new Vector2(0f, 0f); } }
        public static Vector2 UnitX { get { return new Vector2(1f, 0f); } }
        public static Vector2 UnitY { get { return new Vector2(0f, 1f); } }

        public float Length() { return (float)Math.Sqrt(X * X + Y * Y); }
        public float LengthSquared() { return X * X + Y * Y; }

        public void Normalize()
        {
            float length = Length();
            if (length == 0f)
                return;
            float inv = 1f / length;
            X *= inv;
            Y *= inv;
        }

        public static float Dot(Vector2 left, Vector2 right) { return left.X * right.X + left.Y * right.Y; }

        public static float Distance(Vector2 value1, Vector2 value2)
        {
            return (float)Math.Sqrt(DistanceSquared(value1, value2));
        }

        public static float DistanceSquared(Vector2 value1, Vector2 value2)
        {
            float x = value1.X - value2.X;
            float y = value1.Y - value2.Y;
            return x * x + y * y;
        }

        public static Vector2 Barycentric(Vector2 value1, Vector2 value2, Vector2 value3, float amount1, float amount2)
        {
            return new Vector2(
                value1.X + amount1 * (value2.X - value1.X) + amount2 * (value3.X - value1.X),
                value1.Y + amount1 * (value2.Y - value1.Y) + amount2 * (value3.Y - value1.Y));
        }

        public static Vector2 operator +(Vector2 left, Vector2 right) { return new Vector2(left.X + right.X, left.Y + right.Y); }
        public static Vector2 operator -(Vector2 left, Vector2 right) { return new Vector2(left.X - right.X, left.Y - right.Y); }
        public static Vector2 operator -(Vector2 value) { return new Vector2(-value.X, -value.Y); }
        public static Vector2 operator *(Vector2 value, float scale) { return new Vector2(value.X * scale, value.Y * scale); }
        public static Vector2 operator *(float scale, Vector2 value) { return new Vector2(value.X * scale, value.Y * scale); }
        public static Vector2 operator /(Vector2 value, float scale) { return new Vector2(value.X / scale, value.Y / scale); }
        public static bool operator ==(Vector2 left, Vector2 right) { return left.Equals(right); }
        public static bool operator !=(Vector2 left, Vector2 right) { return !left.Equals(right); }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "X:{0} Y:{1}", X, Y);
        }

        public override int GetHashCode() { return X.GetHashCode() + Y.GetHashCode(); }

        public override bool Equals(object obj)
        {
            if (!(obj is Vector2))
                return false;
            return Equals((Vector2)obj);
        }

        public bool Equals(Vector2 other) { return X == other.X && Y == other.Y; }
    }
}
