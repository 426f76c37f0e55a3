using System;
using System.Drawing;

namespace PEPlugin.Vmd
{
    /// <summary>
    /// Interpolation curve of a key channel: the two control points of the curve from (0, 0) to
    /// (127, 127). A new curve is the straight line.
    /// </summary>
    internal class PEVmdIPL : IPEVmdIPL
    {
        public PEVmdIPL()
        {
            var d = new PmxLib.VmdIplData();
            P1 = d.P1;
            P2 = d.P2;
        }

        public PEVmdIPL(PmxLib.VmdIplData ipl)
        {
            P1 = ipl.P1;
            P2 = ipl.P2;
        }

        public PEVmdIPL(PEVmdIPL ipl)
        {
            P1 = ipl.P1;
            P2 = ipl.P2;
        }

        public Point P1 { get; set; }
        public Point P2 { get; set; }

        public PmxLib.VmdIplData ToVmdIpl()
        {
            return new PmxLib.VmdIplData() { P1 = P1, P2 = P2 };
        }

        public object Clone()
        {
            return new PEVmdIPL(this);
        }
    }
}
