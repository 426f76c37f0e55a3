/*
 * Converts SlimDX vectors, quaternions and matrices to and from raw bytes made of consecutive
 * 4-byte floats, using System.BitConverter, so the byte order is that of the running machine.
 * GetBytes yields the components in X, Y, Z, W order, or the 16 matrix elements taken from
 * ToArray. Each To method reads the same number of floats back, starting at startIndex. The
 * GetBytes results are enumerables, so a caller that needs a byte array must materialize them.
 */
using System.Collections.Generic;
using System.Linq;
using SlimDX;

namespace PmxLib
{
    public static class BitConverterAp
    {
        /// <summary>
        /// A Vector2 gives 8 bytes, X first and then Y.
        /// </summary>
        public static IEnumerable<byte> GetBytes(Vector2 v) { return System.BitConverter.GetBytes(v.X).Concat(System.BitConverter.GetBytes(v.Y)); }
        /// <summary>
        /// A Vector3 gives 12 bytes; a Vector4 and a Quaternion give 16 bytes each.
        /// </summary>
        public static IEnumerable<byte> GetBytes(Vector3 v) { return System.BitConverter.GetBytes(v.X).Concat(System.BitConverter.GetBytes(v.Y)).Concat(System.BitConverter.GetBytes(v.Z)); }
        public static IEnumerable<byte> GetBytes(Vector4 v) { return System.BitConverter.GetBytes(v.X).Concat(System.BitConverter.GetBytes(v.Y)).Concat(System.BitConverter.GetBytes(v.Z)).Concat(System.BitConverter.GetBytes(v.W)); }
        public static IEnumerable<byte> GetBytes(Quaternion q) { return System.BitConverter.GetBytes(q.X).Concat(System.BitConverter.GetBytes(q.Y)).Concat(System.BitConverter.GetBytes(q.Z)).Concat(System.BitConverter.GetBytes(q.W)); }
        public static IEnumerable<byte> GetBytes(Matrix m)
        {
            // The matrix is flattened with ToArray, and each of its 16 floats becomes 4 bytes, 64
            // in all; the bytes are produced lazily as the result is enumerated.
            var ms = m.ToArray();
            foreach(var f in ms)
            {
                var bytes = System.BitConverter.GetBytes(f);
                foreach (var b in bytes)
                    yield return b;
            }
        }

        public static Vector2 ToVector2(byte[] buf, int startIndex = 0)
        {
            Vector2 ret;
            int index = startIndex;
            // X is read at startIndex and Y 4 bytes later. BitConverter throws if buf is null or
            // has fewer than startIndex + 8 bytes.
            ret.X = System.BitConverter.ToSingle(buf, index);
            // index advances by sizeof(float), which is 4, after every component.
            index += sizeof(float);
            ret.Y = System.BitConverter.ToSingle(buf, index);
            return ret;
        }

        public static Vector3 ToVector3(byte[] buf, int startIndex = 0)
        {
            Vector3 ret;
            int index = startIndex;
            // For startIndex 8, X comes from bytes 8–11, Y from 12–15 and Z from 16–19, so
            // buf.Length must be at least 20.
            ret.X = System.BitConverter.ToSingle(buf, index);
            index += sizeof(float);
            ret.Y = System.BitConverter.ToSingle(buf, index);
            index += sizeof(float);
            ret.Z = System.BitConverter.ToSingle(buf, index);
            return ret;
        }

        public static Vector4 ToVector4(byte[] buf, int startIndex = 0)
        {
            Vector4 ret;
            int index = startIndex;
            // Reads 16 bytes from startIndex in X, Y, Z, W order, which matches GetBytes(Vector4).
            ret.X = System.BitConverter.ToSingle(buf, index);
            index += sizeof(float);
            ret.Y = System.BitConverter.ToSingle(buf, index);
            index += sizeof(float);
            ret.Z = System.BitConverter.ToSingle(buf, index);
            index += sizeof(float);
            ret.W = System.BitConverter.ToSingle(buf, index);
            return ret;
        }

        public static Quaternion ToQuaternion(byte[] buf, int startIndex = 0)
        {
            Quaternion ret;
            int index = startIndex;
            // Uses the same layout as ToVector4; the components are taken as stored, with no
            // normalization.
            ret.X = System.BitConverter.ToSingle(buf, index);
            index += sizeof(float);
            ret.Y = System.BitConverter.ToSingle(buf, index);
            index += sizeof(float);
            ret.Z = System.BitConverter.ToSingle(buf, index);
            index += sizeof(float);
            ret.W = System.BitConverter.ToSingle(buf, index);
            return ret;
        }

        public static Matrix ToMatrix(byte[] buf, int startIndex = 0)
        {
            Matrix ret;
            int index = startIndex;
            // Reads 16 floats in row order, M11, M12, M13, M14, then M21 and so on up to M44. The
            // last float starts at startIndex + 60, so 64 bytes are needed from startIndex.
            ret.M11 = System.BitConverter.ToSingle(buf, index);
            index += sizeof(float);
            ret.M12 = System.BitConverter.ToSingle(buf, index);
            index += sizeof(float);
            ret.M13 = System.BitConverter.ToSingle(buf, index);
            index += sizeof(float);
            ret.M14 = System.BitConverter.ToSingle(buf, index);
            index += sizeof(float);
            ret.M21 = System.BitConverter.ToSingle(buf, index);
            index += sizeof(float);
            ret.M22 = System.BitConverter.ToSingle(buf, index);
            index += sizeof(float);
            ret.M23 = System.BitConverter.ToSingle(buf, index);
            index += sizeof(float);
            ret.M24 = System.BitConverter.ToSingle(buf, index);
            index += sizeof(float);
            ret.M31 = System.BitConverter.ToSingle(buf, index);
            index += sizeof(float);
            ret.M32 = System.BitConverter.ToSingle(buf, index);
            index += sizeof(float);
            ret.M33 = System.BitConverter.ToSingle(buf, index);
            index += sizeof(float);
            ret.M34 = System.BitConverter.ToSingle(buf, index);
            index += sizeof(float);
            ret.M41 = System.BitConverter.ToSingle(buf, index);
            index += sizeof(float);
            ret.M42 = System.BitConverter.ToSingle(buf, index);
            index += sizeof(float);
            ret.M43 = System.BitConverter.ToSingle(buf, index);
            index += sizeof(float);
            ret.M44 = System.BitConverter.ToSingle(buf, index);
            return ret;
        }
    }
}
