using System;

namespace PmxLib
{
    /// <summary>
    /// Morph key of a motion: morph name and weight.
    /// </summary>
    public class VmdMorph : VmdFrameBase
    {
        public string Name = "";
        public float Value;
    }
}
