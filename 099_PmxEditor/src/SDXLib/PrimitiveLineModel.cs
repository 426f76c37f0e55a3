/*
 * Draws colored line lists with SlimDX Direct3D9. Subclasses fill m_vertex and m_index, then build
 * managed vertex and index buffers from them. DrawModel renders with lighting and depth testing
 * switched off, then restores both. Setting Color rebuilds the vertex buffer, so m_vertex must
 * already be filled by then.
 */
using SlimDX;
using SlimDX.Direct3D9;
using System.Drawing;

namespace SDXLib
{
    abstract class PrimitiveLineModel : PrimitiveModel
    {
        //Data
        protected CustomVertex.PositionColored[] m_vertex;
        protected IndexBuffer m_ib;
        protected ushort[] m_index;
        protected Color m_col;
        public bool OverDraw;
        #region Properties
        /// <summary>
        /// The base CreateVertexBuffer copies m_vertex unchanged, so m_col reaches the vertices
        /// only through an override that writes it into them.
        /// </summary>
        public Color Color { get { return m_col; } set { m_col = value; CreateVertexBuffer(); } }
        #endregion

        #region Function
        public PrimitiveLineModel(Device d) : base(d) { }

        protected virtual void CreateVertexBuffer()
        {
            if (m_vb != null)
            {
                m_vb.Dispose();
                m_vb = null;
            }

            m_vb = new VertexBuffer(m_d3d, CustomVertex.PositionColored.StrideSize * m_vertex.Length, Usage.None,
                CustomVertex.PositionColored.Format, Pool.Managed);
            BufferProc.SetVertexData(m_vb, m_vertex);
        }

        protected virtual void CreateIndexBuffer()
        {
            if (m_ib != null)
            {
                m_ib.Dispose();
                m_ib = null;
            }
            // The size is m_index.Length * 2 bytes because each ushort index takes two bytes; true
            // selects 16-bit indices.
            m_ib = new IndexBuffer(m_d3d, m_index.Length * 2, Usage.None, Pool.Managed, true);
            BufferProc.SetIndexData(m_ib, m_index);
        }
        public virtual void UpdateColor(Color col) { }

        public override void DrawModel()
        {
            // Lighting and Z state are saved so they can be restored after drawing; with Z off,
            // the lines draw over geometry already rendered.
            var light = m_d3d.GetRenderState<bool>(RenderState.Lighting);
            m_d3d.SetRenderState(RenderState.Lighting, false);

            var zen = m_d3d.GetRenderState<bool>(RenderState.ZEnable);
            m_d3d.SetRenderState(RenderState.ZEnable, false);
            m_d3d.SetTexture(0, null);

            DrawModelMin();

            m_d3d.SetRenderState(RenderState.Lighting, light);
            m_d3d.SetRenderState(RenderState.ZEnable, zen);
        }

        public void DrawModelMin()
        {
            m_d3d.Indices = m_ib;
            m_d3d.SetStreamSource(0, m_vb, 0, CustomVertex.PositionColored.StrideSize);
            m_d3d.VertexFormat = CustomVertex.PositionColored.Format;
            // Indices are used in pairs, one line per pair: 6 indices give 3 lines.
            m_d3d.DrawIndexedPrimitives(PrimitiveType.LineList, 0, 0, m_vertex.Length, 0, m_index.Length / 2);
        }

        public override void Dispose() { base.Dispose(); if (m_ib != null) { m_ib.Dispose(); m_ib = null; } }
        #endregion
    }
}
