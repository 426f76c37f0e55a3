using System;
using System.Drawing;

namespace PmxLib
{
    public static class ColorConvert
    {
        /// <summary>
        /// HSV to an opaque RGB colour. h is the hue in degrees (taken modulo 360), s and v are
        /// percentages 0..100. For example (0, 100, 100) is red and (120, 100, 50) is a dark green.
        /// </summary>
        public static Color HSVtoRGB(int h, int s, int v)
        {
            h %= 360;
            if (h < 0) h += 360;
            double sat = Math.Max(0, Math.Min(100, s)) / 100.0;
            double val = Math.Max(0, Math.Min(100, v)) / 100.0;

            double c = val * sat;
            double hp = h / 60.0;
            double x = c * (1.0 - Math.Abs(hp % 2.0 - 1.0));
            double r = 0, g = 0, b = 0;
            switch ((int)hp)
            {
                case 0: r = c; g = x; break;
                case 1: r = x; g = c; break;
                case 2: g = c; b = x; break;
                case 3: g = x; b = c; break;
                case 4: r = x; b = c; break;
                default: r = c; b = x; break;
            }
            double m = val - c;
            return Color.FromArgb(ToByte(r + m), ToByte(g + m), ToByte(b + m));
        }

        private static int ToByte(double f)
        {
            return Math.Max(0, Math.Min(255, (int)Math.Round(f * 255.0)));
        }
    }
}
