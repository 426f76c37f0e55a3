/*
 * Colour helpers for SlimDX.Color4: Normalize clamps each channel into 0 to 1, and ToColorSafe
 * clamps before converting to a System.Drawing.Color.
 */
using System;

namespace PmxEditor
{
    static class ExColor4
    {
        /// <summary>
        /// 各表現を0～1に正規化して返す
        /// </summary>
        /// <param name="col"></param>
        /// <returns></returns>
        public static SlimDX.Color4 Normalize(this SlimDX.Color4 col)
        {
            Func<float, float> gn =
                (v) =>
                {
                    // Clamps rather than rescales, so (1.5, -0.2, 0.5, 1) becomes (1, 0, 0.5, 1).
                    // Color4 is a struct, so the caller's value is unchanged.
                    v = v < 0 ? 0 : v;
                    v = v > 1 ? 1 : v;
                    return v;
                };
            col.Red = gn(col.Red);
            col.Green = gn(col.Green);
            col.Blue = gn(col.Blue);
            col.Alpha = gn(col.Alpha);
            return col;
        }

        public static System.Drawing.Color ToColorSafe(this SlimDX.Color4 col)
        {
            return Normalize(col).ToColor();
        }
    }
}
