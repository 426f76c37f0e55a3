using System;
using System.Collections.Generic;
using SlimDX;

namespace SDXLib
{
    /// <summary>
    /// 線リスト（頂点 + 2本ずつのインデックス）の組み立て
    /// <para>点はすべて Transform で変換してから置く。</para>
    /// </summary>
    class LineListBuilder
    {
        readonly List<CustomVertex.PositionColored> m_vertex = new List<CustomVertex.PositionColored>();
        readonly List<ushort> m_index = new List<ushort>();
        readonly int m_col;

        public Matrix Transform;

        public LineListBuilder(Matrix transform, int col)
        {
            Transform = transform;
            m_col = col;
        }

        public CustomVertex.PositionColored[] Vertices { get { return m_vertex.ToArray(); } }
        public ushort[] Indices { get { return m_index.ToArray(); } }

        ushort AddPoint(Vector3 p)
        {
            m_vertex.Add(new CustomVertex.PositionColored(Vector3.TransformCoordinate(p, Transform), m_col));
            return (ushort)(m_vertex.Count - 1);
        }

        /// <summary>
        /// 頂点色をすべて col にする
        /// </summary>
        public static void SetColor(CustomVertex.PositionColored[] v, System.Drawing.Color col)
        {
            int c = col.ToArgb();
            for (int i = 0; i < v.Length; i++) v[i].Color = c;
        }

        /// <summary>
        /// 点列を順につなぐ折れ線（closed で最後と最初もつなぐ）
        /// </summary>
        public void AddStrip(Vector3[] pts, bool closed)
        {
            if (pts.Length < 2) return;
            ushort first = AddPoint(pts[0]);
            ushort prev = first;
            for (int i = 1; i < pts.Length; i++)
            {
                ushort cur = AddPoint(pts[i]);
                m_index.Add(prev);
                m_index.Add(cur);
                prev = cur;
            }
            if (closed)
            {
                m_index.Add(prev);
                m_index.Add(first);
            }
        }

        public void AddLine(Vector3 a, Vector3 b)
        {
            AddStrip(new Vector3[] { a, b }, false);
        }

        /// <summary>
        /// Y軸まわりの円（高さ y、半径 r、div 分割）
        /// </summary>
        public void AddCircleY(float r, float y, int div)
        {
            var pts = new Vector3[div];
            for (int i = 0; i < div; i++)
            {
                double a = 2.0 * Math.PI * i / div;
                pts[i] = new Vector3(r * (float)Math.Cos(a), y, r * (float)Math.Sin(a));
            }
            AddStrip(pts, true);
        }

        /// <summary>
        /// 方位角 theta の子午面上の円弧。中心 (0, cy, 0)、半径 r、緯度 from から to まで（ラジアン）を div 分割
        /// </summary>
        public void AddMeridianArc(float r, float cy, double theta, double from, double to, int div)
        {
            var pts = new Vector3[div + 1];
            float c = (float)Math.Cos(theta), s = (float)Math.Sin(theta);
            for (int i = 0; i <= div; i++)
            {
                double phi = from + (to - from) * i / div;
                float h = r * (float)Math.Cos(phi);
                pts[i] = new Vector3(h * c, cy + r * (float)Math.Sin(phi), h * s);
            }
            AddStrip(pts, false);
        }
    }
}
