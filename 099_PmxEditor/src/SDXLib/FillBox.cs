using SlimDX;
using SlimDX.Direct3D9;
using System.Drawing;

namespace SDXLib
{
    /// <summary>
    /// 面を塗った箱（辺の線 + 面 + ローカル軸）
    /// <para>頂点の並びは LineCube と同じ。</para>
    /// </summary>
    class FillBox : PrimitiveLineModel
    {
        /// <summary>
        /// 12枚の三角形（上、下、+z、-z、+x、-x の順に2枚ずつ、表から見て時計回り）
        /// </summary>
        static readonly ushort[] s_faces = new ushort[]
        {
            0, 1, 2,  0, 2, 3,
            4, 7, 6,  4, 6, 5,
            0, 4, 5,  0, 5, 1,
            3, 2, 6,  3, 6, 7,
            1, 5, 6,  1, 6, 2,
            0, 3, 7,  0, 7, 4,
        };

        CustomVertex.PositionColored[] m_fillVertex;
        VertexBuffer m_fillVb;
        IndexBuffer m_fillIb;

        /// <summary>
        /// 箱のローカル軸
        /// </summary>
        public LineAxis Axis { get; private set; }
        public bool EnableAxis { get; set; }
        /// <summary>
        /// 描画前に深度バッファを消す
        /// </summary>
        public bool ZClear { get; set; }

        public FillBox(Device d) : base(d)
        {
            Axis = new LineAxis(d);
        }

        /// <summary>
        /// 幅 w、高さ h、奥行き d の箱を pos を中心に、辺を lineCol、面を fillCol で作る
        /// </summary>
        public void CreateBox(float w, float h, float d, Vector3 pos, Color lineCol, Color fillCol)
        {
            m_col = lineCol;
            m_vertex = LineCube.CreateCorners(w, h, d, pos, lineCol.ToArgb());
            m_index = LineCube.EdgeIndices();
            CreateVertexBuffer();
            CreateIndexBuffer();

            m_fillVertex = LineCube.CreateCorners(w, h, d, pos, fillCol.ToArgb());
            ReleaseFill();
            m_fillVb = new VertexBuffer(m_d3d, CustomVertex.PositionColored.StrideSize * m_fillVertex.Length, Usage.None,
                CustomVertex.PositionColored.Format, Pool.Managed);
            BufferProc.SetVertexData(m_fillVb, m_fillVertex);
            m_fillIb = new IndexBuffer(m_d3d, s_faces.Length * 2, Usage.None, Pool.Managed, true);
            BufferProc.SetIndexData(m_fillIb, s_faces);
        }

        /// <summary>
        /// 三角形 i (0-11) の3頂点（モデル座標）
        /// </summary>
        public Vector3[] GetFacePosition(int i)
        {
            return new Vector3[]
            {
                m_vertex[s_faces[i * 3]].Position,
                m_vertex[s_faces[i * 3 + 1]].Position,
                m_vertex[s_faces[i * 3 + 2]].Position,
            };
        }

        public override void DrawModel()
        {
            if (ZClear) m_d3d.Clear(ClearFlags.ZBuffer, 0, 1.0f, 0);

            var light = m_d3d.GetRenderState<bool>(RenderState.Lighting);
            m_d3d.SetRenderState(RenderState.Lighting, false);
            m_d3d.SetTexture(0, null);

            // Faces first with the depth test as it is, then the edges and the axis over them.
            m_d3d.Indices = m_fillIb;
            m_d3d.SetStreamSource(0, m_fillVb, 0, CustomVertex.PositionColored.StrideSize);
            m_d3d.VertexFormat = CustomVertex.PositionColored.Format;
            m_d3d.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, m_fillVertex.Length, 0, s_faces.Length / 3);

            m_d3d.SetRenderState(RenderState.Lighting, light);

            base.DrawModel();
            if (EnableAxis) Axis.DrawModel();
        }

        void ReleaseFill()
        {
            if (m_fillVb != null) { m_fillVb.Dispose(); m_fillVb = null; }
            if (m_fillIb != null) { m_fillIb.Dispose(); m_fillIb = null; }
        }

        public override void Dispose()
        {
            base.Dispose();
            ReleaseFill();
            Axis.Dispose();
        }
    }
}
