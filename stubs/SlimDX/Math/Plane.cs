// Stand-in for the outside library SlimDX (math computed for real).
using System;
using System.Globalization;

namespace SlimDX
{
    // The points p with Dot(Normal, p) + D == 0.
    [Serializable]
    public struct Plane : IEquatable<Plane>
    {
        public Vector3 Normal;
        public float D;

        public Plane(Vector3 normal, float d) { Normal = normal; D = d; }

        public Plane(Vector3 point, Vector3 normal)
        {
            Normal = normal;
            D = -Vector3.Dot(normal, point);
        }

        // Through three points; the normal is Cross(point2 - point1, point3 - point1), normalised.
        public Plane(Vector3 point1, Vector3 point2, Vector3 point3)
        {
            Normal = Vector3.Cross(point2 - point1, point3 - point1);
            Normal.Normalize();
            D = -Vector3.Dot(Normal, point1);
        }

        internal static Plane Normalize(Plane plane)
        {
            float length = plane.Normal.Length();
            if (length == 0f)
                return plane;
            float inv = 1f / length;
            return new Plane(plane.Normal * inv, plane.D * inv);
        }

        // Where the line through start and end (not only the segment) meets the plane;
        // false when the line runs parallel to it.
        public static bool Intersects(Plane plane, Vector3 start, Vector3 end, out Vector3 intersectPoint)
        {
            Vector3 direction = end - start;
            float dot = Vector3.Dot(plane.Normal, direction);
            if (dot == 0f)
            {
                intersectPoint = Vector3.Zero;
                return false;
            }
            float t = (plane.D + Vector3.Dot(plane.Normal, start)) / dot;
            intersectPoint = start - t * direction;
            return true;
        }

        public static bool operator ==(Plane left, Plane right) { return left.Equals(right); }
        public static bool operator !=(Plane left, Plane right) { return !left.Equals(right); }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Normal:{0} D:{1}", Normal, D);
        }

        public override int GetHashCode() { return Normal.GetHashCode() + D.GetHashCode(); }

        public override bool Equals(object obj)
        {
            if (!(obj is Plane))
                return false;
            return Equals((Plane)obj);
        }

        public bool Equals(Plane other) { return Normal == other.Normal && D == other.D; }
    }
}
