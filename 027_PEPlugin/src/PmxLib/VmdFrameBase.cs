using System;

namespace PmxLib
{
    /// <summary>
    /// Common part of every motion key: the frame it sits on.
    /// </summary>
    public class VmdFrameBase
    {
        public int FrameIndex;

        /// <summary>
        /// Orders keys by frame, for List.Sort.
        /// </summary>
        public static int Compare(VmdFrameBase x, VmdFrameBase y)
        {
            return x.FrameIndex.CompareTo(y.FrameIndex);
        }
    }
}
