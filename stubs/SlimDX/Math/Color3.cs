// Stand-in for the outside library SlimDX (math computed for real).
using System;
using System.Globalization;

namespace SlimDX
{
    // Red, green and blue, each 0..1.
    [Serializable]
    public struct Color3 : IEquatable<Color3>
    {
        public float Red;
        public float Green;
        public float Blue;

        public Color3(float red, float green, float blue) { Red = red; Green = green; Blue = blue; }

        public static bool operator ==(Color3 left, Color3 right) { return left.Equals(right); }
        public static bool operator !=(Color3 left, Color3 right) { return !left.Equals(right); }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Red:{0} Green:{1} Blue:{2}", Red, Green, Blue);
        }

        public override int GetHashCode() { return Red.GetHashCode() + Green.GetHashCode() + Blue.GetHashCode(); }

        public override bool Equals(object obj)
        {
            if (!(obj is Color3))
                return false;
            return Equals((Color3)obj);
        }

        public bool Equals(Color3 other) { return Red == other.Red && Green == other.Green && Blue == other.Blue; }
    }
}
