using System;

namespace PmxLib
{
    /// <summary>
    /// The straight interpolation curve from (0, 0) to (1, 1): the output equals the progress.
    /// Used where a key's curve is linear instead of a Bezier.
    /// </summary>
    public class LinearInterpolation
    {
        /// <summary>
        /// Output for progress x (0..1); values outside 0..1 are clamped.
        /// </summary>
        public float Get(float x)
        {
            if (x < 0f) return 0f;
            if (x > 1f) return 1f;
            return x;
        }
    }
}
