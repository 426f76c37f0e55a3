/*
 * Builds three colored line segments from the origin along X, Y and Z and draws them without
 * lighting. X and Y always run DefaultLength; only the Z length can be changed, and each change
 * rebuilds both buffers. DrawModel sets its render states, draws and then puts the previous states
 * back.
 */
using SlimDX;
using SlimDX.Direct3D9;
using System.Drawing;

namespace SDXLib
{
    /// <summary>
    /// 原点のワールド軸（X:赤 Y:緑 Z:青）
    /// </summary>
    class Axis : PrimitiveLineModel
    {
        public const float DefaultLength = 50f;

        float m_lengthZ = DefaultLength;

        /// <summary>
        /// Z軸の長さ（負で向きを反転）
        /// </summary>
        public float LengthZ
        {
            get { return m_lengthZ; }
            // Setting the length rebuilds vertex and index buffers at once, so the next draw uses
            // it.
            set { m_lengthZ = value; CreateAxis(); }
        }

        /// <summary>
        /// 深度テストを行う（false でモデルの手前に描く）
        /// </summary>
        public bool ZEnable { get; set; }

        public Axis(Device d) : base(d)
        {
            ZEnable = true;
            CreateAxis();
        }

        void CreateAxis()
        {
            int cx = Color.Red.ToArgb();
            int cy = Color.Lime.ToArgb();
            int cz = Color.Blue.ToArgb();
            // Each axis is a pair of vertices, origin then end point, both with that axis's color.
            m_vertex = new CustomVertex.PositionColored[]
            {
                new CustomVertex.PositionColored(0, 0, 0, cx),
                new CustomVertex.PositionColored(DefaultLength, 0, 0, cx),
                new CustomVertex.PositionColored(0, 0, 0, cy),
                new CustomVertex.PositionColored(0, DefaultLength, 0, cy),
                new CustomVertex.PositionColored(0, 0, 0, cz),
                new CustomVertex.PositionColored(0, 0, m_lengthZ, cz),
            };
            // Indices pair each origin vertex with its end vertex, one pair per axis.
            m_index = new ushort[] { 0, 1, 2, 3, 4, 5 };
            CreateVertexBuffer();
            CreateIndexBuffer();
        }

        public override void DrawModel()
        {
            // Current states are saved first so they can be restored after drawing.
            var light = m_d3d.GetRenderState<bool>(RenderState.Lighting);
            var zen = m_d3d.GetRenderState<bool>(RenderState.ZEnable);
            // With lighting off the vertex colors show as given.
            m_d3d.SetRenderState(RenderState.Lighting, false);
            m_d3d.SetRenderState(RenderState.ZEnable, ZEnable);
            // Clearing stage 0 keeps a texture from an earlier draw off the lines.
            m_d3d.SetTexture(0, null);

            DrawModelMin();

            m_d3d.SetRenderState(RenderState.Lighting, light);
            m_d3d.SetRenderState(RenderState.ZEnable, zen);
        }
    }
}
