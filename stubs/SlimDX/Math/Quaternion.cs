// Stand-in for the outside library SlimDX (math computed for real).
using System;
using System.Globalization;

namespace SlimDX
{
    // (X, Y, Z) = axis * sin(angle / 2), W = cos(angle / 2).
    // left * right rotates by left first, then by right (as Matrix products of row vectors).
    [Serializable]
    public struct Quaternion : IEquatable<Quaternion>
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public Quaternion(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }
        public Quaternion(Vector3 value, float w) { X = value.X; Y = value.Y; Z = value.Z; W = w; }

        public static Quaternion Identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        public void Normalize()
        {
            float length = (float)Math.Sqrt(X * X + Y * Y + Z * Z + W * W);
            if (length == 0f)
                return;
            float inv = 1f / length;
            X *= inv;
            Y *= inv;
            Z *= inv;
            W *= inv;
        }

        public static Quaternion Normalize(Quaternion quaternion)
        {
            quaternion.Normalize();
            return quaternion;
        }

        public void Invert()
        {
            float lengthSq = X * X + Y * Y + Z * Z + W * W;
            if (lengthSq == 0f)
                return;
            float inv = 1f / lengthSq;
            X = -X * inv;
            Y = -Y * inv;
            Z = -Z * inv;
            W = W * inv;
        }

        public static Quaternion Invert(Quaternion quaternion)
        {
            quaternion.Invert();
            return quaternion;
        }

        public static Quaternion Conjugate(Quaternion quaternion)
        {
            return new Quaternion(-quaternion.X, -quaternion.Y, -quaternion.Z, quaternion.W);
        }

        public static float Dot(Quaternion left, Quaternion right)
        {
            return left.X * right.X + left.Y * right.Y + left.Z * right.Z + left.W * right.W;
        }

        public static Quaternion Multiply(Quaternion left, Quaternion right)
        {
            float lx = left.X, ly = left.Y, lz = left.Z, lw = left.W;
            float rx = right.X, ry = right.Y, rz = right.Z, rw = right.W;
            Quaternion result;
            result.X = rx * lw + lx * rw + ry * lz - rz * ly;
            result.Y = ry * lw + ly * rw + rz * lx - rx * lz;
            result.Z = rz * lw + lz * rw + rx * ly - ry * lx;
            result.W = rw * lw - (rx * lx + ry * ly + rz * lz);
            return result;
        }

        public static Quaternion RotationAxis(Vector3 axis, float angle)
        {
            axis.Normalize();
            float half = angle * 0.5f;
            float sin = (float)Math.Sin(half);
            float cos = (float)Math.Cos(half);
            return new Quaternion(axis.X * sin, axis.Y * sin, axis.Z * sin, cos);
        }

        // Roll about Z, then pitch about X, then yaw about Y.
        public static Quaternion RotationYawPitchRoll(float yaw, float pitch, float roll)
        {
            float halfRoll = roll * 0.5f;
            float halfPitch = pitch * 0.5f;
            float halfYaw = yaw * 0.5f;
            float sinRoll = (float)Math.Sin(halfRoll), cosRoll = (float)Math.Cos(halfRoll);
            float sinPitch = (float)Math.Sin(halfPitch), cosPitch = (float)Math.Cos(halfPitch);
            float sinYaw = (float)Math.Sin(halfYaw), cosYaw = (float)Math.Cos(halfYaw);
            Quaternion result;
            result.X = cosYaw * sinPitch * cosRoll + sinYaw * cosPitch * sinRoll;
            result.Y = sinYaw * cosPitch * cosRoll - cosYaw * sinPitch * sinRoll;
            result.Z = cosYaw * cosPitch * sinRoll - sinYaw * sinPitch * cosRoll;
            result.W = cosYaw * cosPitch * cosRoll + sinYaw * sinPitch * sinRoll;
            return result;
        }

        // The rotation of the upper 3x3 part of the matrix.
        public static Quaternion RotationMatrix(Matrix matrix)
        {
            Quaternion result;
            RotationMatrix(ref matrix, out result);
            return result;
        }

        public static void RotationMatrix(ref Matrix matrix, out Quaternion result)
        {
            float scale = matrix.M11 + matrix.M22 + matrix.M33;
            float sqrt, half;
            if (scale > 0f)
            {
                sqrt = (float)Math.Sqrt(scale + 1f);
                result.W = sqrt * 0.5f;
                sqrt = 0.5f / sqrt;
                result.X = (matrix.M23 - matrix.M32) * sqrt;
                result.Y = (matrix.M31 - matrix.M13) * sqrt;
                result.Z = (matrix.M12 - matrix.M21) * sqrt;
            }
            else if (matrix.M11 >= matrix.M22 && matrix.M11 >= matrix.M33)
            {
                sqrt = (float)Math.Sqrt(1f + matrix.M11 - matrix.M22 - matrix.M33);
                half = 0.5f / sqrt;
                result.X = 0.5f * sqrt;
                result.Y = (matrix.M12 + matrix.M21) * half;
                result.Z = (matrix.M13 + matrix.M31) * half;
                result.W = (matrix.M23 - matrix.M32) * half;
            }
            else if (matrix.M22 > matrix.M33)
            {
                sqrt = (float)Math.Sqrt(1f + matrix.M22 - matrix.M11 - matrix.M33);
                half = 0.5f / sqrt;
                result.X = (matrix.M21 + matrix.M12) * half;
                result.Y = 0.5f * sqrt;
                result.Z = (matrix.M32 + matrix.M23) * half;
                result.W = (matrix.M31 - matrix.M13) * half;
            }
            else
            {
                sqrt = (float)Math.Sqrt(1f + matrix.M33 - matrix.M11 - matrix.M22);
                half = 0.5f / sqrt;
                result.X = (matrix.M31 + matrix.M13) * half;
                result.Y = (matrix.M32 + matrix.M23) * half;
                result.Z = 0.5f * sqrt;
                result.W = (matrix.M12 - matrix.M21) * half;
            }
        }

        // Spherical interpolation along the shorter arc.
        public static Quaternion Slerp(Quaternion start, Quaternion end, float amount)
        {
            Quaternion result;
            Slerp(ref start, ref end, amount, out result);
            return result;
        }

        public static void Slerp(ref Quaternion start, ref Quaternion end, float amount, out Quaternion result)
        {
            float opposite, inverse;
            float dot = Dot(start, end);
            if (Math.Abs(dot) > 1f - 1e-6f)
            {
                inverse = 1f - amount;
                opposite = amount * Math.Sign(dot);
            }
            else
            {
                float acos = (float)Math.Acos(Math.Abs(dot));
                float invSin = (float)(1.0 / Math.Sin(acos));
                inverse = (float)Math.Sin((1f - amount) * acos) * invSin;
                opposite = (float)Math.Sin(amount * acos) * invSin * Math.Sign(dot);
            }
            result.X = inverse * start.X + opposite * end.X;
            result.Y = inverse * start.Y + opposite * end.Y;
            result.Z = inverse * start.Z + opposite * end.Z;
            result.W = inverse * start.W + opposite * end.W;
        }

        public static Quaternion operator *(Quaternion left, Quaternion right) { return Multiply(left, right); }
        public static Quaternion operator *(Quaternion value, float scale) { return new Quaternion(value.X * scale, value.Y * scale, value.Z * scale, value.W * scale); }
        public static Quaternion operator *(float scale, Quaternion value) { return new Quaternion(value.X * scale, value.Y * scale, value.Z * scale, value.W * scale); }
        public static Quaternion operator /(Quaternion value, float scale) { return new Quaternion(value.X / scale, value.Y / scale, value.Z / scale, value.W / scale); }
        public static Quaternion operator +(Quaternion left, Quaternion right) { return new Quaternion(left.X + right.X, left.Y + right.Y, left.Z + right.Z, left.W + right.W); }
        public static Quaternion operator -(Quaternion left, Quaternion right) { return new Quaternion(left.X - right.X, left.Y - right.Y, left.Z - right.Z, left.W - right.W); }
        public static Quaternion operator -(Quaternion value) { return new Quaternion(-value.X, -value.Y, -value.Z, -value.W); }
        public static bool operator ==(Quaternion left, Quaternion right) { return left.Equals(right); }
        public static bool operator !=(Quaternion left, Quaternion right) { return !left.Equals(right); }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "X:{0} Y:{1} Z:{2} W:{3}", X, Y, Z, W);
        }

        public override int GetHashCode() { return X.GetHashCode() + Y.GetHashCode() + Z.GetHashCode() + W.GetHashCode(); }

        public override bool Equals(object obj)
        {
            if (!(obj is Quaternion))
                return false;
            return Equals((Quaternion)obj);
        }

        public bool Equals(Quaternion other) { return X == other.X && Y == other.Y && Z == other.Z && W == other.W; }
    }
}
