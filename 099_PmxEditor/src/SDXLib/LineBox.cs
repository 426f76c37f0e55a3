using SlimDX;
using SlimDX.Direct3D9;
using System.Drawing;

namespace SDXLib
{
    /// <summary>
    /// 直方体の線モデル
    /// </summary>
    class LineBox : PrimitiveLineModel
    {
        public LineBox(Device d) : base(d) { }

        /// <summary>
        /// 幅 w、高さ h、奥行き d の箱を pos を中心に作る
        /// </summary>
        public void CreateBox(float w, float h, float d, Vector3 pos, Color col)
        {
            m_col = col;
            m_vertex = LineCube.CreateCorners(w, h, d, pos, col.ToArgb());
            m_index = LineCube.EdgeIndices();
            CreateVertexBuffer();
            CreateIndexBuffer();
        }
    }
}
