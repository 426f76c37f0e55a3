// Stand-in for the outside library SlimDX (math computed for real).
using System;
using System.Globalization;

namespace SlimDX
{
    // Alpha, red, green and blue, each 0..1 (255 in System.Drawing.Color is 1).
    [Serializable]
    public struct Color4 : IEquatable<Color4>
    {
        public float Alpha;
        public float Red;
        public float Green;
        public float Blue;

        public Color4(float alpha, float red, float green, float blue) { Alpha = alpha; Red = red; Green = green; Blue = blue; }
        public Color4(float red, float green, float blue) { Alpha = 1f; Red = red; Green = green; Blue = blue; }
        public Color4(Color3 color) { Alpha = 1f; Red = color.Red; Green = color.Green; Blue = color.Blue; }
        public Color4(Vector4 color) { Alpha = color.W; Red = color.X; Green = color.Y; Blue = color.Z; }

        public Color4(System.Drawing.Color color)
        {
            Alpha = color.A / 255f;
            Red = color.R / 255f;
            Green = color.G / 255f;
            Blue = color.B / 255f;
        }

        // From a packed 0xAARRGGBB value.
        public Color4(int argb)
        {
            Alpha = ((argb >> 24) & 255) / 255f;
            Red = ((argb >> 16) & 255) / 255f;
            Green = ((argb >> 8) & 255) / 255f;
            Blue = (argb & 255) / 255f;
        }

        // Packed 0xAARRGGBB; each channel is component * 255, truncated.
        public int ToArgb()
        {
            uint a = (uint)(Alpha * 255f);
            uint r = (uint)(Red * 255f);
            uint g = (uint)(Green * 255f);
            uint b = (uint)(Blue * 255f);
            uint value = b;
            value += g << 8;
            value += r << 16;
            value += a << 24;
            return (int)value;
        }

        public System.Drawing.Color ToColor() { return System.Drawing.Color.FromArgb(ToArgb()); }
        public Color3 ToColor3() { return new Color3(Red, Green, Blue); }
        public Vector3 ToVector3() { return new Vector3(Red, Green, Blue); }
        public Vector4 ToVector4() { return new Vector4(Red, Green, Blue, Alpha); }

        public static implicit operator Color4(System.Drawing.Color value) { return new Color4(value); }
        public static explicit operator System.Drawing.Color(Color4 value) { return value.ToColor(); }

        public static bool operator ==(Color4 left, Color4 right) { return left.Equals(right); }
        public static bool operator !=(Color4 left, Color4 right) { return !left.Equals(right); }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "A:{0} R:{1} G:{2} B:{3}", Alpha, Red, Green, Blue);
        }

        public override int GetHashCode() { return Alpha.GetHashCode() + Red.GetHashCode() + Green.GetHashCode() + Blue.GetHashCode(); }

        public override bool Equals(object obj)
        {
            if (!(obj is Color4))
                return false;
            return Equals((Color4)obj);
        }

        public bool Equals(Color4 other) { return Alpha == other.Alpha && Red == other.Red && Green == other.Green && Blue == other.Blue; }
    }
}
