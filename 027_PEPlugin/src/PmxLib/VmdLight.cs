using System;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// Light key: colour (0..1 per channel) and direction.
    /// </summary>
    public class VmdLight : VmdFrameBase
    {
        public Color3 Color = new Color3(0f, 0f, 0f);
        public Vector3 Direction = new Vector3(0f, 0f, 0f);
    }
}
