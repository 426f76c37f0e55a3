using System;

namespace PmxLib
{
    /// <summary>
    /// Cubic Bezier curve from (0, 0) to (1, 1) with the control points (X1, Y1) and (X2, Y2),
    /// read as a function y(x). This is the interpolation curve of motion keys, with the
    /// control values scaled from 0..127 to 0..1. The control X values must lie in 0..1 so that x
    /// grows along the curve.
    /// </summary>
    public class XYBezier
    {
        public double X1 { get; private set; }
        public double Y1 { get; private set; }
        public double X2 { get; private set; }
        public double Y2 { get; private set; }

        public XYBezier()
        {
            // Control points on the diagonal: y(x) = x.
            this.SetPoint(0.25, 0.25, 0.75, 0.75);
        }

        public void SetPoint(double x1, double y1, double x2, double y2)
        {
            this.X1 = x1;
            this.Y1 = y1;
            this.X2 = x2;
            this.Y2 = y2;
        }

        /// <summary>
        /// y at x (x clamped to 0..1). The curve parameter t with Bx(t) = x is found by bisection,
        /// which converges because Bx grows with t.
        /// </summary>
        public double GetY(double x)
        {
            if (x <= 0.0) return 0.0;
            if (x >= 1.0) return 1.0;
            double lo = 0.0, hi = 1.0, t = x;
            for (int i = 0; i < 50; i++)
            {
                t = (lo + hi) * 0.5;
                double bx = Bezier(t, this.X1, this.X2);
                if (Math.Abs(bx - x) < 1e-9) break;
                if (bx < x) lo = t;
                else hi = t;
            }
            return Bezier(t, this.Y1, this.Y2);
        }

        /// <summary>
        /// One coordinate of the curve at t, with end values 0 and 1 and control values p1, p2.
        /// </summary>
        private static double Bezier(double t, double p1, double p2)
        {
            double s = 1.0 - t;
            return 3.0 * s * s * t * p1 + 3.0 * s * t * t * p2 + t * t * t;
        }
    }
}
