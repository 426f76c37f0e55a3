using System;
using System.Drawing;

namespace PmxLib
{
    /// <summary>
    /// Interpolation curve of one channel of a motion key: the two Bezier control points of the
    /// curve from (0, 0) to (127, 127), each coordinate 0..127. A new curve is the straight line
    /// with the points (20, 20) and (107, 107).
    /// </summary>
    public class VmdIplData
    {
        public Point P1 = new Point(20, 20);
        public Point P2 = new Point(107, 107);
    }
}
