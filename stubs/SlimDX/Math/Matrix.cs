// Stand-in for the outside library SlimDX (math computed for real).
using System;
using System.Globalization;

namespace SlimDX
{
    // 4x4 matrix for row vectors (v * M), left-handed; the translation is in M41, M42, M43.
    [Serializable]
    public struct Matrix : IEquatable<Matrix>
    {
        public float M11;
        public float M12;
        public float M13;
        public float M14;
        public float M21;
        public float M22;
        public float M23;
        public float M24;
        public float M31;
        public float M32;
        public float M33;
        public float M34;
        public float M41;
        public float M42;
        public float M43;
        public float M44;

        public static Matrix Identity
        {
            get
            {
                Matrix m = new Matrix();
                m.M11 = 1f;
                m.M22 = 1f;
                m.M33 = 1f;
                m.M44 = 1f;
                return m;
            }
        }

        // The row as a vector (0: M11..M14, 1: M21..M24, 2: M31..M34, 3: M41..M44);
        // the accessors of SlimDX's indexed property Rows, as C# sees it.
        public Vector4 get_Rows(int row)
        {
            switch (row)
            {
                case 0: return new Vector4(M11, M12, M13, M14);
                case 1: return new Vector4(M21, M22, M23, M24);
                case 2: return new Vector4(M31, M32, M33, M34);
                case 3: return new Vector4(M41, M42, M43, M44);
            }
            throw new ArgumentOutOfRangeException("row", "Rows for matrices run from 0 to 3, inclusive.");
        }

        public void set_Rows(int row, Vector4 value)
        {
            switch (row)
            {
                case 0: M11 = value.X; M12 = value.Y; M13 = value.Z; M14 = value.W; return;
                case 1: M21 = value.X; M22 = value.Y; M23 = value.Z; M24 = value.W; return;
                case 2: M31 = value.X; M32 = value.Y; M33 = value.Z; M34 = value.W; return;
                case 3: M41 = value.X; M42 = value.Y; M43 = value.Z; M44 = value.W; return;
            }
            throw new ArgumentOutOfRangeException("row", "Rows for matrices run from 0 to 3, inclusive.");
        }

        // M11, M12, ... M44, row by row.
        public float[] ToArray()
        {
            return new float[] { M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44 };
        }

        // The raw bytes of ToArray() (4 bytes a float, machine byte order).
        public byte[] GetBytes()
        {
            float[] values = ToArray();
            byte[] ret = new byte[values.Length * sizeof(float)];
            Buffer.BlockCopy(values, 0, ret, 0, ret.Length);
            return ret;
        }

        // Inverts this matrix in place; a singular matrix is left as it is.
        public void Invert()
        {
            Matrix result;
            if (TryInvert(ref this, out result))
                this = result;
        }

        // The inverse; a singular matrix gives the zero matrix.
        public static Matrix Invert(Matrix matrix)
        {
            Matrix result;
            TryInvert(ref matrix, out result);
            return result;
        }

        private static bool TryInvert(ref Matrix m, out Matrix result)
        {
            float b0 = m.M31 * m.M42 - m.M32 * m.M41;
            float b1 = m.M31 * m.M43 - m.M33 * m.M41;
            float b2 = m.M34 * m.M41 - m.M31 * m.M44;
            float b3 = m.M32 * m.M43 - m.M33 * m.M42;
            float b4 = m.M34 * m.M42 - m.M32 * m.M44;
            float b5 = m.M33 * m.M44 - m.M34 * m.M43;

            float d11 = m.M22 * b5 + m.M23 * b4 + m.M24 * b3;
            float d12 = m.M21 * b5 + m.M23 * b2 + m.M24 * b1;
            float d13 = m.M21 * -b4 + m.M22 * b2 + m.M24 * b0;
            float d14 = m.M21 * b3 + m.M22 * -b1 + m.M23 * b0;

            float det = m.M11 * d11 - m.M12 * d12 + m.M13 * d13 - m.M14 * d14;
            if (det == 0f)
            {
                result = new Matrix();
                return false;
            }
            det = 1f / det;

            float a0 = m.M11 * m.M22 - m.M12 * m.M21;
            float a1 = m.M11 * m.M23 - m.M13 * m.M21;
            float a2 = m.M14 * m.M21 - m.M11 * m.M24;
            float a3 = m.M12 * m.M23 - m.M13 * m.M22;
            float a4 = m.M14 * m.M22 - m.M12 * m.M24;
            float a5 = m.M13 * m.M24 - m.M14 * m.M23;

            float d21 = m.M12 * b5 + m.M13 * b4 + m.M14 * b3;
            float d22 = m.M11 * b5 + m.M13 * b2 + m.M14 * b1;
            float d23 = m.M11 * -b4 + m.M12 * b2 + m.M14 * b0;
            float d24 = m.M11 * b3 + m.M12 * -b1 + m.M13 * b0;

            float d31 = m.M42 * a5 + m.M43 * a4 + m.M44 * a3;
            float d32 = m.M41 * a5 + m.M43 * a2 + m.M44 * a1;
            float d33 = m.M41 * -a4 + m.M42 * a2 + m.M44 * a0;
            float d34 = m.M41 * a3 + m.M42 * -a1 + m.M43 * a0;

            float d41 = m.M32 * a5 + m.M33 * a4 + m.M34 * a3;
            float d42 = m.M31 * a5 + m.M33 * a2 + m.M34 * a1;
            float d43 = m.M31 * -a4 + m.M32 * a2 + m.M34 * a0;
            float d44 = m.M31 * a3 + m.M32 * -a1 + m.M33 * a0;

            result.M11 = +d11 * det; result.M12 = -d21 * det; result.M13 = +d31 * det; result.M14 = -d41 * det;
            result.M21 = -d12 * det; result.M22 = +d22 * det; result.M23 = -d32 * det; result.M24 = +d42 * det;
            result.M31 = +d13 * det; result.M32 = -d23 * det; result.M33 = +d33 * det; result.M34 = -d43 * det;
            result.M41 = -d14 * det; result.M42 = +d24 * det; result.M43 = -d34 * det; result.M44 = +d44 * det;
            return true;
        }

        public static void Transpose(ref Matrix matrix, out Matrix result)
        {
            Matrix m = matrix;
            result.M11 = m.M11; result.M12 = m.M21; result.M13 = m.M31; result.M14 = m.M41;
            result.M21 = m.M12; result.M22 = m.M22; result.M23 = m.M32; result.M24 = m.M42;
            result.M31 = m.M13; result.M32 = m.M23; result.M33 = m.M33; result.M34 = m.M43;
            result.M41 = m.M14; result.M42 = m.M24; result.M43 = m.M34; result.M44 = m.M44;
        }

        public static void Multiply(ref Matrix left, ref Matrix right, out Matrix result)
        {
            Matrix l = left, r = right;
            result.M11 = l.M11 * r.M11 + l.M12 * r.M21 + l.M13 * r.M31 + l.M14 * r.M41;
            result.M12 = l.M11 * r.M12 + l.M12 * r.M22 + l.M13 * r.M32 + l.M14 * r.M42;
            result.M13 = l.M11 * r.M13 + l.M12 * r.M23 + l.M13 * r.M33 + l.M14 * r.M43;
            result.M14 = l.M11 * r.M14 + l.M12 * r.M24 + l.M13 * r.M34 + l.M14 * r.M44;
            result.M21 = l.M21 * r.M11 + l.M22 * r.M21 + l.M23 * r.M31 + l.M24 * r.M41;
            result.M22 = l.M21 * r.M12 + l.M22 * r.M22 + l.M23 * r.M32 + l.M24 * r.M42;
            result.M23 = l.M21 * r.M13 + l.M22 * r.M23 + l.M23 * r.M33 + l.M24 * r.M43;
            result.M24 = l.M21 * r.M14 + l.M22 * r.M24 + l.M23 * r.M34 + l.M24 * r.M44;
            result.M31 = l.M31 * r.M11 + l.M32 * r.M21 + l.M33 * r.M31 + l.M34 * r.M41;
            result.M32 = l.M31 * r.M12 + l.M32 * r.M22 + l.M33 * r.M32 + l.M34 * r.M42;
            result.M33 = l.M31 * r.M13 + l.M32 * r.M23 + l.M33 * r.M33 + l.M34 * r.M43;
            result.M34 = l.M31 * r.M14 + l.M32 * r.M24 + l.M33 * r.M34 + l.M34 * r.M44;
            result.M41 = l.M41 * r.M11 + l.M42 * r.M21 + l.M43 * r.M31 + l.M44 * r.M41;
            result.M42 = l.M41 * r.M12 + l.M42 * r.M22 + l.M43 * r.M32 + l.M44 * r.M42;
            result.M43 = l.M41 * r.M13 + l.M42 * r.M23 + l.M43 * r.M33 + l.M44 * r.M43;
            result.M44 = l.M41 * r.M14 + l.M42 * r.M24 + l.M43 * r.M34 + l.M44 * r.M44;
        }

        public static void Add(ref Matrix left, ref Matrix right, out Matrix result)
        {
            result.M11 = left.M11 + right.M11; result.M12 = left.M12 + right.M12; result.M13 = left.M13 + right.M13; result.M14 = left.M14 + right.M14;
            result.M21 = left.M21 + right.M21; result.M22 = left.M22 + right.M22; result.M23 = left.M23 + right.M23; result.M24 = left.M24 + right.M24;
            result.M31 = left.M31 + right.M31; result.M32 = left.M32 + right.M32; result.M33 = left.M33 + right.M33; result.M34 = left.M34 + right.M34;
            result.M41 = left.M41 + right.M41; result.M42 = left.M42 + right.M42; result.M43 = left.M43 + right.M43; result.M44 = left.M44 + right.M44;
        }

        public static void Subtract(ref Matrix left, ref Matrix right, out Matrix result)
        {
            result.M11 = left.M11 - right.M11; result.M12 = left.M12 - right.M12; result.M13 = left.M13 - right.M13; result.M14 = left.M14 - right.M14;
            result.M21 = left.M21 - right.M21; result.M22 = left.M22 - right.M22; result.M23 = left.M23 - right.M23; result.M24 = left.M24 - right.M24;
            result.M31 = left.M31 - right.M31; result.M32 = left.M32 - right.M32; result.M33 = left.M33 - right.M33; result.M34 = left.M34 - right.M34;
            result.M41 = left.M41 - right.M41; result.M42 = left.M42 - right.M42; result.M43 = left.M43 - right.M43; result.M44 = left.M44 - right.M44;
        }

        private static Matrix Scale(Matrix m, float s)
        {
            m.M11 *= s; m.M12 *= s; m.M13 *= s; m.M14 *= s;
            m.M21 *= s; m.M22 *= s; m.M23 *= s; m.M24 *= s;
            m.M31 *= s; m.M32 *= s; m.M33 *= s; m.M34 *= s;
            m.M41 *= s; m.M42 *= s; m.M43 *= s; m.M44 *= s;
            return m;
        }

        public static Matrix Translation(Vector3 amount)
        {
            return Translation(amount.X, amount.Y, amount.Z);
        }

        public static Matrix Translation(float x, float y, float z)
        {
            Matrix m = Identity;
            m.M41 = x;
            m.M42 = y;
            m.M43 = z;
            return m;
        }

        public static Matrix Scaling(Vector3 scale)
        {
            return Scaling(scale.X, scale.Y, scale.Z);
        }

        public static Matrix Scaling(float x, float y, float z)
        {
            Matrix m = new Matrix();
            m.M11 = x;
            m.M22 = y;
            m.M33 = z;
            m.M44 = 1f;
            return m;
        }

        public static Matrix RotationX(float angle)
        {
            float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
            Matrix m = Identity;
            m.M22 = cos;
            m.M23 = sin;
            m.M32 = -sin;
            m.M33 = cos;
            return m;
        }

        public static Matrix RotationY(float angle)
        {
            float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
            Matrix m = Identity;
            m.M11 = cos;
            m.M13 = -sin;
            m.M31 = sin;
            m.M33 = cos;
            return m;
        }

        public static Matrix RotationZ(float angle)
        {
            float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
            Matrix m = Identity;
            m.M11 = cos;
            m.M12 = sin;
            m.M21 = -sin;
            m.M22 = cos;
            return m;
        }

        // Rotation by angle about the axis (normalised first).
        public static Matrix RotationAxis(Vector3 axis, float angle)
        {
            Matrix result;
            RotationAxis(ref axis, angle, out result);
            return result;
        }

        public static void RotationAxis(ref Vector3 axis, float angle, out Matrix result)
        {
            Vector3 n = axis;
            n.Normalize();
            float x = n.X, y = n.Y, z = n.Z;
            float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
            float xx = x * x, yy = y * y, zz = z * z, xy = x * y, xz = x * z, yz = y * z;
            result = Identity;
            result.M11 = xx + cos * (1f - xx);
            result.M12 = xy - cos * xy + sin * z;
            result.M13 = xz - cos * xz - sin * y;
            result.M21 = xy - cos * xy - sin * z;
            result.M22 = yy + cos * (1f - yy);
            result.M23 = yz - cos * yz + sin * x;
            result.M31 = xz - cos * xz + sin * y;
            result.M32 = yz - cos * yz - sin * x;
            result.M33 = zz + cos * (1f - zz);
        }

        public static Matrix RotationQuaternion(Quaternion rotation)
        {
            Matrix result;
            RotationQuaternion(ref rotation, out result);
            return result;
        }

        public static void RotationQuaternion(ref Quaternion rotation, out Matrix result)
        {
            float x = rotation.X, y = rotation.Y, z = rotation.Z, w = rotation.W;
            float xx = x * x, yy = y * y, zz = z * z;
            float xy = x * y, zw = z * w, zx = z * x, yw = y * w, yz = y * z, xw = x * w;
            result = Identity;
            result.M11 = 1f - 2f * (yy + zz);
            result.M12 = 2f * (xy + zw);
            result.M13 = 2f * (zx - yw);
            result.M21 = 2f * (xy - zw);
            result.M22 = 1f - 2f * (zz + xx);
            result.M23 = 2f * (yz + xw);
            result.M31 = 2f * (zx + yw);
            result.M32 = 2f * (yz - xw);
            result.M33 = 1f - 2f * (yy + xx);
        }

        // Roll about Z, then pitch about X, then yaw about Y.
        public static Matrix RotationYawPitchRoll(float yaw, float pitch, float roll)
        {
            return RotationQuaternion(Quaternion.RotationYawPitchRoll(yaw, pitch, roll));
        }

        public static Matrix LookAtLH(Vector3 eye, Vector3 target, Vector3 up)
        {
            Vector3 zaxis = target - eye;
            zaxis.Normalize();
            Vector3 xaxis = Vector3.Cross(up, zaxis);
            xaxis.Normalize();
            Vector3 yaxis = Vector3.Cross(zaxis, xaxis);
            Matrix m = Identity;
            m.M11 = xaxis.X; m.M21 = xaxis.Y; m.M31 = xaxis.Z;
            m.M12 = yaxis.X; m.M22 = yaxis.Y; m.M32 = yaxis.Z;
            m.M13 = zaxis.X; m.M23 = zaxis.Y; m.M33 = zaxis.Z;
            m.M41 = -Vector3.Dot(xaxis, eye);
            m.M42 = -Vector3.Dot(yaxis, eye);
            m.M43 = -Vector3.Dot(zaxis, eye);
            return m;
        }

        public static Matrix OrthoLH(float width, float height, float znear, float zfar)
        {
            Matrix m = Identity;
            m.M11 = 2f / width;
            m.M22 = 2f / height;
            m.M33 = 1f / (zfar - znear);
            m.M43 = znear / (znear - zfar);
            return m;
        }

        // fov is the vertical field of view, aspect = width / height; depth maps to 0..1.
        public static Matrix PerspectiveFovLH(float fov, float aspect, float znear, float zfar)
        {
            float yScale = (float)(1.0 / Math.Tan(fov * 0.5f));
            float xScale = yScale / aspect;
            Matrix m = new Matrix();
            m.M11 = xScale;
            m.M22 = yScale;
            m.M33 = zfar / (zfar - znear);
            m.M34 = 1f;
            m.M43 = -znear * zfar / (zfar - znear);
            return m;
        }

        // Flattens geometry onto the plane as seen from the light (w = 0: directional light).
        public static Matrix Shadow(Vector4 light, Plane plane)
        {
            Plane p = Plane.Normalize(plane);
            float a = p.Normal.X, b = p.Normal.Y, c = p.Normal.Z, d = p.D;
            float dot = a * light.X + b * light.Y + c * light.Z + d * light.W;
            Matrix m;
            m.M11 = dot - a * light.X; m.M12 = -a * light.Y; m.M13 = -a * light.Z; m.M14 = -a * light.W;
            m.M21 = -b * light.X; m.M22 = dot - b * light.Y; m.M23 = -b * light.Z; m.M24 = -b * light.W;
            m.M31 = -c * light.X; m.M32 = -c * light.Y; m.M33 = dot - c * light.Z; m.M34 = -c * light.W;
            m.M41 = -d * light.X; m.M42 = -d * light.Y; m.M43 = -d * light.Z; m.M44 = dot - d * light.W;
            return m;
        }

        public static Matrix operator *(Matrix left, Matrix right)
        {
            Matrix result;
            Multiply(ref left, ref right, out result);
            return result;
        }

        public static Matrix operator *(Matrix left, float right) { return Scale(left, right); }
        public static Matrix operator *(float left, Matrix right) { return Scale(right, left); }
        public static Matrix operator /(Matrix left, float right) { return Scale(left, 1f / right); }

        public static Matrix operator +(Matrix left, Matrix right)
        {
            Matrix result;
            Add(ref left, ref right, out result);
            return result;
        }

        public static Matrix operator -(Matrix left, Matrix right)
        {
            Matrix result;
            Subtract(ref left, ref right, out result);
            return result;
        }

        public static Matrix operator -(Matrix matrix) { return Scale(matrix, -1f); }

        public static bool operator ==(Matrix left, Matrix right) { return left.Equals(right); }
        public static bool operator !=(Matrix left, Matrix right) { return !left.Equals(right); }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture,
                "[[M11:{0} M12:{1} M13:{2} M14:{3}] [M21:{4} M22:{5} M23:{6} M24:{7}] [M31:{8} M32:{9} M33:{10} M34:{11}] [M41:{12} M42:{13} M43:{14} M44:{15}]]",
                M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44);
        }

        public override int GetHashCode()
        {
            int hash = 0;
            foreach (float f in ToArray())
                hash = hash * 31 + f.GetHashCode();
            return hash;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is Matrix))
                return false;
            return Equals((Matrix)obj);
        }

        public bool Equals(Matrix other)
        {
            return M11 == other.M11 && M12 == other.M12 && M13 == other.M13 && M14 == other.M14
                && M21 == other.M21 && M22 == other.M22 && M23 == other.M23 && M24 == other.M24
                && M31 == other.M31 && M32 == other.M32 && M33 == other.M33 && M34 == other.M34
                && M41 == other.M41 && M42 == other.M42 && M43 == other.M43 && M44 == other.M44;
        }
    }
}
