using System;

namespace PmxLib
{
    /// <summary>
    /// Self-shadow key: mode (0 = off, 1 and 2 = on) and shadow range.
    /// </summary>
    public class VmdSelfShadow : VmdFrameBase
    {
        public int Mode;
        public float Distance;
    }
}
