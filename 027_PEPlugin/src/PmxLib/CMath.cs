using System;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// Geometry helpers in the SlimDX conventions: left-handed coordinates, row vectors
    /// (v * M), rotation angles in radians.
    /// </summary>
    public static class CMath
    {
        /// <summary>
        /// Degrees to radians: 180 gives π.
        /// </summary>
        public static float D2R(this float deg)
        {
            return deg * (float)Math.PI / 180f;
        }

        /// <summary>
        /// Unit normal of the triangle v0, v1, v2: Cross(v1 - v0, v2 - v0), normalized. A triangle
        /// wound clockwise as seen by the viewer (the front face in Direct3D's default culling)
        /// gets a normal pointing at the viewer. A degenerate triangle gives the zero vector.
        /// </summary>
        public static Vector3 GetFaceNormal(ref Vector3 v0, ref Vector3 v1, ref Vector3 v2)
        {
            float ax = v1.X - v0.X, ay = v1.Y - v0.Y, az = v1.Z - v0.Z;
            float bx = v2.X - v0.X, by = v2.Y - v0.Y, bz = v2.Z - v0.Z;
            var n = new Vector3(ay * bz - az * by, az * bx - ax * bz, ax * by - ay * bx);
            return NormalizeVector(n);
        }

        /// <summary>
        /// Centre (mean of the corners) of the triangle.
        /// </summary>
        public static Vector3 GetFaceOrigin(ref Vector3 v0, ref Vector3 v1, ref Vector3 v2)
        {
            return new Vector3((v0.X + v1.X + v2.X) / 3f, (v0.Y + v1.Y + v2.Y) / 3f, (v0.Z + v1.Z + v2.Z) / 3f);
        }

        /// <summary>
        /// Ray org + t * dir against the triangle v0, v1, v2, both sides. A hit gives (t, u, v)
        /// with t ≥ 0 the distance in units of dir and u, v the barycentric weights of v1 and v2
        /// (the hit point is v0 + u (v1 - v0) + v (v2 - v0)). A miss, a hit behind org or a ray
        /// parallel to the plane gives (-1, -1, -1).
        /// </summary>
        public static Vector3 GetTriangleIntersect(ref Vector3 org, ref Vector3 dir, ref Vector3 v0, ref Vector3 v1, ref Vector3 v2)
        {
            var miss = new Vector3(-1f, -1f, -1f);
            float e1x = v1.X - v0.X, e1y = v1.Y - v0.Y, e1z = v1.Z - v0.Z;
            float e2x = v2.X - v0.X, e2y = v2.Y - v0.Y, e2z = v2.Z - v0.Z;
            // p = dir x e2
            float px = dir.Y * e2z - dir.Z * e2y;
            float py = dir.Z * e2x - dir.X * e2z;
            float pz = dir.X * e2y - dir.Y * e2x;
            float det = e1x * px + e1y * py + e1z * pz;
            if (Math.Abs(det) < 1e-12f) return miss;
            float inv = 1f / det;
            float tx = org.X - v0.X, ty = org.Y - v0.Y, tz = org.Z - v0.Z;
            float u = (tx * px + ty * py + tz * pz) * inv;
            if (u < 0f || u > 1f) return miss;
            // q = tvec x e1
            float qx = ty * e1z - tz * e1y;
            float qy = tz * e1x - tx * e1z;
            float qz = tx * e1y - ty * e1x;
            float v = (dir.X * qx + dir.Y * qy + dir.Z * qz) * inv;
            if (v < 0f || u + v > 1f) return miss;
            float t = (e2x * qx + e2y * qy + e2z * qz) * inv;
            if (t < 0f) return miss;
            return new Vector3(t, u, v);
        }

        /// <summary>
        /// Foot of the perpendicular from p onto the line from + t * dir. t is returned in units of
        /// dir, so it is the distance from 'from' when dir has length 1.
        /// </summary>
        public static Vector3 GetLineCrossPoint(ref Vector3 p, ref Vector3 from, ref Vector3 dir, out float t)
        {
            float dd = dir.X * dir.X + dir.Y * dir.Y + dir.Z * dir.Z;
            if (dd == 0f)
            {
                t = 0f;
                return from;
            }
            t = ((p.X - from.X) * dir.X + (p.Y - from.Y) * dir.Y + (p.Z - from.Z) * dir.Z) / dd;
            return new Vector3(from.X + dir.X * t, from.Y + dir.Y * t, from.Z + dir.Z * t);
        }

        /// <summary>
        /// Crossing of the segments p0-p1 and q0-q1 in the plane. rate gets (s, t): the crossing
        /// is p0 + s (p1 - p0) = q0 + t (q1 - q0); pos gets that point. True only when both
        /// segments are crossed (s and t in 0..1). Parallel segments give false, rate (-1, -1) and
        /// pos p0.
        /// </summary>
        public static bool GetIntersectPoint(ref Vector2 p0, ref Vector2 p1, ref Vector2 q0, ref Vector2 q1, out Vector2 rate, out Vector2 pos)
        {
            float dpx = p1.X - p0.X, dpy = p1.Y - p0.Y;
            float dqx = q1.X - q0.X, dqy = q1.Y - q0.Y;
            float den = dpx * dqy - dpy * dqx;
            if (den == 0f)
            {
                rate = new Vector2(-1f, -1f);
                pos = p0;
                return false;
            }
            float wx = q0.X - p0.X, wy = q0.Y - p0.Y;
            float s = (wx * dqy - wy * dqx) / den;
            float t = (wx * dpy - wy * dpx) / den;
            rate = new Vector2(s, t);
            pos = new Vector2(p0.X + dpx * s, p0.Y + dpy * s);
            return 0f <= s && s <= 1f && 0f <= t && t <= 1f;
        }

        /// <summary>
        /// 0, 1 or 2 for the axis X, Y or Z along which v has its largest component (by absolute
        /// value; on a tie the earlier axis). The zero vector gives -1.
        /// </summary>
        public static int GetNearAxis(Vector3 v)
        {
            float ax = Math.Abs(v.X), ay = Math.Abs(v.Y), az = Math.Abs(v.Z);
            if (ax == 0f && ay == 0f && az == 0f) return -1;
            if (ax >= ay && ax >= az) return 0;
            if (ay >= az) return 1;
            return 2;
        }

        /// <summary>
        /// Direct3D viewport transform for a w × h target (MinZ 0, MaxZ 1): projected x, y in -1..1
        /// go to pixels 0..w and h..0 (y downwards), z is kept.
        /// </summary>
        public static Matrix CreateViewportMatrix(int width, int height)
        {
            var m = new Matrix();
            m.M11 = width * 0.5f;
            m.M22 = -height * 0.5f;
            m.M33 = 1f;
            m.M41 = width * 0.5f;
            m.M42 = height * 0.5f;
            m.M44 = 1f;
            return m;
        }

        /// <summary>
        /// True when the screen position p (X, Y in pixels) lies in r; left and top edges included,
        /// right and bottom excluded, as Rectangle.Contains.
        /// </summary>
        public static bool InBoxPosition(ref Vector3 p, ref System.Drawing.Rectangle r)
        {
            return r.Left <= p.X && p.X < r.Right && r.Top <= p.Y && p.Y < r.Bottom;
        }

        /// <summary>
        /// True when the screen position p lies within the circle around (x, y) whose squared radius
        /// is r2. d2 gets the squared distance.
        /// </summary>
        public static bool InArcPosition(ref Vector3 p, float x, float y, int r2, out float d2)
        {
            float dx = p.X - x, dy = p.Y - y;
            d2 = dx * dx + dy * dy;
            return d2 <= r2;
        }

        /// <summary>
        /// Euler angles (X, Y, Z) of the rotation part of m, for the order used by
        /// Matrix.RotationYawPitchRoll(Y, X, Z): Z first, then X, then Y (m = Rz · Rx · Ry).
        /// Scale in m is removed first; translation is ignored.
        /// </summary>
        public static Vector3 MatrixToEuler_ZXY(ref Matrix m)
        {
            Matrix r = m;
            NormalizeRow(ref r.M11, ref r.M12, ref r.M13);
            NormalizeRow(ref r.M21, ref r.M22, ref r.M23);
            NormalizeRow(ref r.M31, ref r.M32, ref r.M33);
            return MatrixToEuler_ZXY0(ref r);
        }

        /// <summary>
        /// As MatrixToEuler_ZXY for a matrix whose 3×3 part is already a pure rotation (no
        /// scale). When X is ±90° (Y and Z turn about the same axis), Z is taken as 0.
        /// </summary>
        public static Vector3 MatrixToEuler_ZXY0(ref Matrix m)
        {
            // m = Rz·Rx·Ry gives M32 = -sin x, M31 = cos x sin y, M33 = cos x cos y,
            // M12 = sin z cos x, M22 = cos z cos x. X comes from atan2 rather than asin, which
            // stays accurate near ±90°.
            float cx = (float)Math.Sqrt(m.M31 * m.M31 + m.M33 * m.M33);
            float x = (float)Math.Atan2(-m.M32, cx);
            float y, z;
            if (cx > 1e-6f)
            {
                y = (float)Math.Atan2(m.M31, m.M33);
                z = (float)Math.Atan2(m.M12, m.M22);
            }
            else
            {
                // With cos x = 0 only Y - Z (or Y + Z) is defined; with Z = 0,
                // M11 = cos y and M13 = -sin y.
                z = 0f;
                y = (float)Math.Atan2(-m.M13, m.M11);
            }
            return new Vector3(x, y, z);
        }

        /// <summary>
        /// Each angle wrapped into -π..π; a component that is not a finite number becomes 0.
        /// </summary>
        public static Vector3 NormalizeValue(Vector3 v)
        {
            return new Vector3(NormalizeAngle(v.X), NormalizeAngle(v.Y), NormalizeAngle(v.Z));
        }

        private static float NormalizeAngle(float a)
        {
            if (float.IsNaN(a) || float.IsInfinity(a)) return 0f;
            double d = a;
            double pi2 = Math.PI * 2.0;
            if (d > Math.PI || d < -Math.PI)
            {
                d = d - pi2 * Math.Floor((d + Math.PI) / pi2);
            }
            return (float)d;
        }

        private static Vector3 NormalizeVector(Vector3 v)
        {
            float len = (float)Math.Sqrt(v.X * v.X + v.Y * v.Y + v.Z * v.Z);
            if (len == 0f) return v;
            return new Vector3(v.X / len, v.Y / len, v.Z / len);
        }

        private static void NormalizeRow(ref float a, ref float b, ref float c)
        {
            float len = (float)Math.Sqrt(a * a + b * b + c * c);
            if (len == 0f) return;
            a /= len;
            b /= len;
            c /= len;
        }
    }
}
