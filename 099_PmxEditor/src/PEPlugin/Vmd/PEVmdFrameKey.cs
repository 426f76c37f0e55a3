using System;

namespace PEPlugin.Vmd
{
    /// <summary>
    /// Base of the motion keys: the frame number, by which keys are ordered.
    /// </summary>
    internal class PEVmdFrameKey : IPEVmdKey
    {
        public PEVmdFrameKey()
        {
        }

        public PEVmdFrameKey(PmxLib.VmdFrameBase key)
        {
            FrameIndex = key.FrameIndex;
        }

        public int FrameIndex { get; set; }

        /// <summary>
        /// 1 when this key comes after other or other is null, -1 when before, 0 on the same
        /// frame.
        /// </summary>
        public int CompareTo(IPEVmdKey other)
        {
            if (other == null)
            {
                return 1;
            }
            return FrameIndex.CompareTo(other.FrameIndex);
        }
    }
}
