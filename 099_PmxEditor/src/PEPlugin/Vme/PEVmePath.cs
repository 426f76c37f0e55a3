using System;
using System.Collections.Generic;
using SlimDX;
using PEPlugin.Pmd;
using PEPlugin.SDX;

namespace PEPlugin.Vme
{
    /// <summary>
    /// A path through points, measured by its length: RangeMin is 0, RangeMax the whole length.
    /// Linear joins the points with straight lines, Spline with a smooth curve through them. Points
    /// along the path can be taken by distance, by step, or per frame, and handed to position or
    /// direction events.
    /// </summary>
    internal class PEVmePath : IPEVmePath
    {
        /// <summary>
        /// Curve pieces per span used to measure a spline path.
        /// </summary>
        private const int SplineDivision = 16;

        private List<Vector3> m_points = new List<Vector3>();

        // The path as a polyline of samples with the length from the start to each sample.
        private List<Vector3> m_samples = new List<Vector3>();
        private List<double> m_lengths = new List<double>();
        // Sample index of each given point.
        private List<int> m_pointSample = new List<int>();

        private PEVmePathType m_type = PEVmePathType.Linear;

        public PEVmePathType PathType
        {
            get { return m_type; }
            set
            {
                m_type = value;
                Build();
            }
        }

        public double RangeMin { get { return 0.0; } }

        public double RangeMax
        {
            get { return m_lengths.Count > 0 ? m_lengths[m_lengths.Count - 1] : 0.0; }
        }

        public void Clear()
        {
            m_points.Clear();
            Build();
        }

        public void SetPoint(Vector3[] pos)
        {
            m_points = new List<Vector3>(pos);
            Build();
        }

        public void AddPoint(Vector3 pos)
        {
            m_points.Add(pos);
            Build();
        }

        /// <summary>
        /// Catmull-Rom point between p1 and p2 at t (0..1), with p0 and p3 as neighbours.
        /// </summary>
        private static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float t2 = t * t;
            float t3 = t2 * t;
            return 0.5f * ((2f * p1) + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
        }

        private void Build()
        {
            m_samples.Clear();
            m_lengths.Clear();
            m_pointSample.Clear();
            int n = m_points.Count;
            for (int i = 0; i < n; i++)
            {
                m_pointSample.Add(m_samples.Count);
                if (m_type == PEVmePathType.Spline && i < n - 1)
                {
                    var p0 = m_points[Math.Max(0, i - 1)];
                    var p1 = m_points[i];
                    var p2 = m_points[i + 1];
                    var p3 = m_points[Math.Min(n - 1, i + 2)];
                    for (int k = 0; k < SplineDivision; k++)
                    {
                        AddSample(CatmullRom(p0, p1, p2, p3, (float)k / SplineDivision));
                    }
                }
                else
                {
                    AddSample(m_points[i]);
                }
            }
        }

        private void AddSample(Vector3 p)
        {
            double len = 0.0;
            if (m_samples.Count > 0)
            {
                len = m_lengths[m_lengths.Count - 1] + Vector3.Distance(m_samples[m_samples.Count - 1], p);
            }
            m_samples.Add(p);
            m_lengths.Add(len);
        }

        /// <summary>
        /// The point at distance d from the start, d kept within the path.
        /// </summary>
        public Vector3 GetPathPoint(double d)
        {
            if (m_samples.Count == 0) return Vector3.Zero;
            if (d <= 0.0) return m_samples[0];
            if (d >= RangeMax) return m_samples[m_samples.Count - 1];
            int i = m_lengths.BinarySearch(d);
            if (i >= 0) return m_samples[i];
            i = ~i;
            double l0 = m_lengths[i - 1];
            double l1 = m_lengths[i];
            float t = (l1 > l0) ? (float)((d - l0) / (l1 - l0)) : 0f;
            return m_samples[i - 1] + (m_samples[i] - m_samples[i - 1]) * t;
        }

        public Vector3[] GetPathPoints(double v)
        {
            return GetPathPoints(RangeMin, RangeMax, v);
        }

        /// <summary>
        /// Points from distance st to ed, v apart; the point at ed closes the list.
        /// </summary>
        public Vector3[] GetPathPoints(double st, double ed, double v)
        {
            return GetPathPoints(st, ed, d => v);
        }

        public Vector3[] GetPathPoints(Func<double, double> velProc)
        {
            return GetPathPoints(RangeMin, RangeMax, velProc);
        }

        /// <summary>
        /// Points from distance st to ed, each step the distance velProc gives at the current
        /// distance; the point at ed closes the list. A step of 0 or less ends the list there.
        /// </summary>
        public Vector3[] GetPathPoints(double st, double ed, Func<double, double> velProc)
        {
            var list = new List<Vector3>();
            double d = st;
            while (d < ed)
            {
                list.Add(GetPathPoint(d));
                double step = velProc(d);
                if (step <= 0.0)
                {
                    return list.ToArray();
                }
                d += step;
            }
            list.Add(GetPathPoint(ed));
            return list.ToArray();
        }

        /// <summary>
        /// One point per frame, at the distance proc gives for the frame.
        /// </summary>
        public Vector3[] GetPathPoints(int frameSt, int frameEd, Func<int, double> proc)
        {
            var list = new List<Vector3>();
            for (int f = frameSt; f <= frameEd; f++)
            {
                list.Add(GetPathPoint(proc(f)));
            }
            return list.ToArray();
        }

        /// <summary>
        /// The bone positions of pmd as points, at most maxCount of them (all for a negative count).
        /// </summary>
        public void SetPointFromBone(IPEPmd pmd, int maxCount = -1)
        {
            var list = new List<Vector3>();
            foreach (var b in pmd.Bone)
            {
                if (maxCount >= 0 && list.Count >= maxCount) break;
                list.Add(new V3(b.Position));
            }
            SetPoint(list.ToArray());
        }

        /// <summary>
        /// The vertex positions of pmd as points, at most maxCount of them (all for a negative
        /// count).
        /// </summary>
        public void SetPointFromVertex(IPEPmd pmd, int maxCount = -1)
        {
            var list = new List<Vector3>();
            foreach (var v in pmd.Vertex)
            {
                if (maxCount >= 0 && list.Count >= maxCount) break;
                list.Add(new V3(v.Position));
            }
            SetPoint(list.ToArray());
        }

        /// <summary>
        /// Distance from the start to point pos.
        /// </summary>
        public double GetDistanceAtPoint(int pos)
        {
            if (pos < 0 || pos >= m_pointSample.Count) return 0.0;
            return m_lengths[m_pointSample[pos]];
        }

        /// <summary>
        /// pos[i] becomes the position at frame + i.
        /// </summary>
        public void RegisterPositionEvent(IPEVmePositionEventOperator op, int frame, Vector3[] pos, int id = 0)
        {
            op.MoveFree(frame, pos, id);
        }

        /// <summary>
        /// Direction at each point towards the point interval further on. The last points, which
        /// have none that far, keep the last direction with sameLength; without it they are left
        /// out.
        /// </summary>
        public Vector3[] CreateFrontDirections(Vector3[] pos, int interval, bool sameLength = true)
        {
            interval = Math.Max(1, interval);
            var list = new List<Vector3>();
            for (int i = 0; i + interval < pos.Length; i++)
            {
                var d = pos[i + interval] - pos[i];
                d.Normalize();
                list.Add(d);
            }
            if (sameLength)
            {
                var last = list.Count > 0 ? list[list.Count - 1] : Vector3.UnitZ;
                while (list.Count < pos.Length)
                {
                    list.Add(last);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// The rotation that faces dir[i] becomes the direction at frame + i.
        /// </summary>
        public void RegisterDirectionEvent(IPEVmeDirectionEventOperator op, int frame, Vector3[] dir, int id = 0)
        {
            for (int i = 0; i < dir.Length; i++)
            {
                op.Set(frame + i, (Quaternion)Q.Dir(dir[i]), OpType.Set, id);
            }
        }
    }
}
