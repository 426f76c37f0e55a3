// Stand-in for the outside library SlimDX (math computed for real).
using System;
using System.Globalization;

namespace SlimDX
{
    /// <summary>
    /// A three-component float vector with component arithmetic, dot and cross products, distances,
    /// barycentric mixing and products with a Matrix. The ref/out overloads hold the matrix math
    /// and the by-value overloads call them, and Project runs TransformCoordinate before mapping
    /// the result into the viewport.
    /// </summary>
    [Serializable]
    public struct Vector3 : IEquatable<Vector3>
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float value) { X = value; Y = value; Z = value; }
        public Vector3(Vector2 value, float z) { X = value.X; Y = value.Y; Z = z; }
        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }

        /// <summary>
        /// This stub's indexer can only read, unlike SlimDX, whose Vector3 indexer also sets a
        /// component by index.
        /// </summary>
        public float this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return X;
                    case 1: return Y;
                    case 2: return Z;
                }
                throw new ArgumentOutOfRangeException("index");
            }
        }

        public static int SizeInBytes { get { return 3 * sizeof(float); } }
        public static Vector3 Zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 UnitX { get { return new Vector3(1f, 0f, 0f); } }
        public static Vector3 UnitY { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 UnitZ { get { return new Vector3(0f, 0f, 1f); } }

        public float Length() { return (float)Math.Sqrt(X * X + Y * Y + Z * Z); }
        public float LengthSquared() { return X * X + Y * Y + Z * Z; }

        public void Normalize()
        {
            float length = Length();
            if (length == 0f)
                return;
            float inv = 1f / length;
            X *= inv;
            Y *= inv;
            Z *= inv;
        }

        // The raw bytes of X, Y, Z (4 bytes each, machine byte order).
        public byte[] GetBytes()
        {
            byte[] ret = new byte[SizeInBytes];
            Buffer.BlockCopy(BitConverter.GetBytes(X), 0, ret, 0, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(Y), 0, ret, 4, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(Z), 0, ret, 8, 4);
            return ret;
        }

        public static float Dot(Vector3 left, Vector3 right)
        {
            return left.X * right.X + left.Y * right.Y + left.Z * right.Z;
        }

        public static Vector3 Cross(Vector3 left, Vector3 right)
        {
            return new Vector3(
                left.Y * right.Z - left.Z * right.Y,
                left.Z * right.X - left.X * right.Z,
                left.X * right.Y - left.Y * right.X);
        }

        public static void Cross(ref Vector3 left, ref Vector3 right, out Vector3 result)
        {
            result = Cross(left, right);
        }

        public static float Distance(Vector3 value1, Vector3 value2)
        {
            return (float)Math.Sqrt(DistanceSquared(value1, value2));
        }

        public static float DistanceSquared(Vector3 value1, Vector3 value2)
        {
            float x = value1.X - value2.X;
            float y = value1.Y - value2.Y;
            float z = value1.Z - value2.Z;
            return x * x + y * y + z * z;
        }

        public static Vector3 Barycentric(Vector3 value1, Vector3 value2, Vector3 value3, float amount1, float amount2)
        {
            return new Vector3(
                value1.X + amount1 * (value2.X - value1.X) + amount2 * (value3.X - value1.X),
                value1.Y + amount1 * (value2.Y - value1.Y) + amount2 * (value3.Y - value1.Y),
                value1.Z + amount1 * (value2.Z - value1.Z) + amount2 * (value3.Z - value1.Z));
        }

        // Row vector (X, Y, Z, 1) times the matrix.
        public static Vector4 Transform(Vector3 vector, Matrix transform)
        {
            return new Vector4(
                vector.X * transform.M11 + vector.Y * transform.M21 + vector.Z * transform.M31 + transform.M41,
                vector.X * transform.M12 + vector.Y * transform.M22 + vector.Z * transform.M32 + transform.M42,
                vector.X * transform.M13 + vector.Y * transform.M23 + vector.Z * transform.M33 + transform.M43,
                vector.X * transform.M14 + vector.Y * transform.M24 + vector.Z * transform.M34 + transform.M44);
        }

        // Row vector (X, Y, Z, 1) times the matrix, divided by the resulting w.
        public static Vector3 TransformCoordinate(Vector3 coordinate, Matrix transform)
        {
            Vector3 result;
            TransformCoordinate(ref coordinate, ref transform, out result);
            return result;
        }

        public static void TransformCoordinate(ref Vector3 coordinate, ref Matrix transform, out Vector3 result)
        {
            float x = coordinate.X, y = coordinate.Y, z = coordinate.Z;
            float w = 1f / (x * transform.M14 + y * transform.M24 + z * transform.M34 + transform.M44);
            result.X = (x * transform.M11 + y * transform.M21 + z * transform.M31 + transform.M41) * w;
            result.Y = (x * transform.M12 + y * transform.M22 + z * transform.M32 + transform.M42) * w;
            result.Z = (x * transform.M13 + y * transform.M23 + z * transform.M33 + transform.M43) * w;
        }

        // Row vector (X, Y, Z, 0) times the matrix: no translation.
        public static Vector3 TransformNormal(Vector3 normal, Matrix transform)
        {
            Vector3 result;
            TransformNormal(ref normal, ref transform, out result);
            return result;
        }

        public static void TransformNormal(ref Vector3 normal, ref Matrix transform, out Vector3 result)
        {
            float x = normal.X, y = normal.Y, z = normal.Z;
            result.X = x * transform.M11 + y * transform.M21 + z * transform.M31;
            result.Y = x * transform.M12 + y * transform.M22 + z * transform.M32;
            result.Z = x * transform.M13 + y * transform.M23 + z * transform.M33;
        }

        // To screen coordinates of the viewport (x, y, width, height, minZ, maxZ).
        public static Vector3 Project(Vector3 vector, float x, float y, float width, float height, float minZ, float maxZ, Matrix worldViewProjection)
        {
            Vector3 result;
            Project(ref vector, x, y, width, height, minZ, maxZ, ref worldViewProjection, out result);
            return result;
        }

        public static void Project(ref Vector3 vector, float x, float y, float width, float height, float minZ, float maxZ, ref Matrix worldViewProjection, out Vector3 result)
        {
            Vector3 v;
            TransformCoordinate(ref vector, ref worldViewProjection, out v);
            result.X = (1f + v.X) * 0.5f * width + x;
            result.Y = (1f - v.Y) * 0.5f * height + y;
            result.Z = v.Z * (maxZ - minZ) + minZ;
        }

        public static Vector3 operator +(Vector3 left, Vector3 right) { return new Vector3(left.X + right.X, left.Y + right.Y, left.Z + right.Z); }
        public static Vector3 operator -(Vector3 left, Vector3 right) { return new Vector3(left.X - right.X, left.Y - right.Y, left.Z - right.Z); }
        public static Vector3 operator -(Vector3 value) { return new Vector3(-value.X, -value.Y, -value.Z); }
        public static Vector3 operator *(Vector3 value, float scale) { return new Vector3(value.X * scale, value.Y * scale, value.Z * scale); }
        public static Vector3 operator *(float scale, Vector3 value) { return new Vector3(value.X * scale, value.Y * scale, value.Z * scale); }
        public static Vector3 operator /(Vector3 value, float scale) { return new Vector3(value.X / scale, value.Y / scale, value.Z / scale); }
        public static bool operator ==(Vector3 left, Vector3 right) { return left.Equals(right); }
        public static bool operator !=(Vector3 left, Vector3 right) { return !left.Equals(right); }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "X:{0} Y:{1} Z:{2}", X, Y, Z);
        }

        public override int GetHashCode() { return X.GetHashCode() + Y.GetHashCode() + Z.GetHashCode(); }

        public override bool Equals(object obj)
        {
            if (!(obj is Vector3))
                return false;
            return Equals((Vector3)obj);
        }

        public bool Equals(Vector3 other) { return X == other.X && Y == other.Y && Z == other.Z; }
    }
}
