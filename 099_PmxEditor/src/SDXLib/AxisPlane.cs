/*
 * Builds a square grid of lines centered on the origin in the XY, YZ or XZ plane and draws it
 * without lighting. Changing plane, size or spacing calls CreatePlane, which rebuilds the vertex
 * and index buffers at once. ToPlane maps the two grid coordinates into 3D for the chosen plane.
 * DrawModel saves the lighting and depth states, draws, then restores them.
 */
using System;
using System.Collections.Generic;
using SlimDX;
using SlimDX.Direct3D9;
using System.Drawing;

namespace SDXLib
{
    /// <summary>
    /// 原点を中心とする平面グリッド
    /// </summary>
    class AxisPlane : PrimitiveLineModel
    {
        public enum PlaneType { XY, YZ, XZ }

        PlaneType m_region = PlaneType.XZ;
        float m_planeSize = 50f;
        float m_gridSize = 5f;

        /// <summary>
        /// グリッドを置く平面
        /// </summary>
        public PlaneType PlaneRegion
        {
            get { return m_region; }
            set { m_region = value; CreatePlane(); }
        }
        /// <summary>
        /// 原点から端までの長さ
        /// </summary>
        public float PlaneSize
        {
            get { return m_planeSize; }
            set { m_planeSize = value; CreatePlane(); }
        }
        /// <summary>
        /// グリッドの間隔
        /// </summary>
        public float GridSize
        {
            get { return m_gridSize; }
            set { m_gridSize = value; CreatePlane(); }
        }

        /// <summary>
        /// 深度テストを行う（false でモデルの手前に描く）
        /// </summary>
        public bool ZEnable { get; set; }

        public AxisPlane(Device d) : base(d)
        {
            ZEnable = true;
            // The color is set before CreatePlane because the vertices take it from m_col.
            m_col = Color.Gray;
            CreatePlane();
        }

        /// <summary>
        /// 平面上の2次元座標(a, b)を3次元に置く
        /// </summary>
        Vector3 ToPlane(float a, float b)
        {
            switch (m_region)
            {
                case PlaneType.XY: return new Vector3(a, b, 0);
                case PlaneType.YZ: return new Vector3(0, a, b);
                // XZ falls under default, so a would be X and b would be Z.
                default: return new Vector3(a, 0, b);
            }
        }

        void CreatePlane()
        {
            // Lines run every GridSize from the origin out to PlaneSize on both sides, in both
            // directions of the plane: -PlaneSize..PlaneSize with n lines on each side of 0.
            int n = (m_gridSize > 0) ? (int)Math.Floor(m_planeSize / m_gridSize) : 0;
            int c = m_col.ToArgb();
            float s = m_planeSize;
            var v = new List<CustomVertex.PositionColored>();
            for (int i = -n; i <= n; i++)
            {
                float t = i * m_gridSize;
                // Each step adds two segments: one at first coordinate t across the full second
                // range, then one at second coordinate t across the full first range.
                v.Add(new CustomVertex.PositionColored(ToPlane(t, -s), c));
                v.Add(new CustomVertex.PositionColored(ToPlane(t, s), c));
                v.Add(new CustomVertex.PositionColored(ToPlane(-s, t), c));
                v.Add(new CustomVertex.PositionColored(ToPlane(s, t), c));
            }
            m_vertex = v.ToArray();
            // Indices are ushort and run 0, 1, 2, …, so the grid may hold no more than 65536
            // vertices.
            m_index = new ushort[m_vertex.Length];
            for (int i = 0; i < m_index.Length; i++) m_index[i] = (ushort)i;
            CreateVertexBuffer();
            CreateIndexBuffer();
        }

        public override void DrawModel()
        {
            var light = m_d3d.GetRenderState<bool>(RenderState.Lighting);
            var zen = m_d3d.GetRenderState<bool>(RenderState.ZEnable);
            m_d3d.SetRenderState(RenderState.Lighting, false);
            m_d3d.SetRenderState(RenderState.ZEnable, ZEnable);
            m_d3d.SetTexture(0, null);

            DrawModelMin();

            m_d3d.SetRenderState(RenderState.Lighting, light);
            m_d3d.SetRenderState(RenderState.ZEnable, zen);
        }
    }
}
