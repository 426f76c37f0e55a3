using System;
using SlimDX;
using SlimDX.Direct3D9;
using System.Drawing;

namespace SDXLib
{
    /// <summary>
    /// 円柱（Y軸方向）の線モデル
    /// </summary>
    class LineCylinder : PrimitiveLineModel
    {
        public LineCylinder(Device d) : base(d) { }

        /// <summary>
        /// 半径 r、高さ h の円柱を回転 rot（Y軸が中心軸）で pos を中心に作る
        /// </summary>
        /// <param name="div">上下の円の分割数</param>
        /// <param name="lines">縦線の本数</param>
        public void CreateCylinder(float r, float h, int div, int lines, Vector3 pos, Quaternion rot, Color col)
        {
            m_col = col;
            var b = new LineListBuilder(Matrix.RotationQuaternion(rot) * Matrix.Translation(pos), col.ToArgb());
            float top = h * 0.5f;
            b.AddCircleY(r, top, div);
            b.AddCircleY(r, -top, div);
            for (int j = 0; j < lines; j++)
            {
                double theta = 2.0 * Math.PI * j / lines;
                float x = r * (float)Math.Cos(theta), z = r * (float)Math.Sin(theta);
                b.AddLine(new Vector3(x, -top, z), new Vector3(x, top, z));
            }
            m_vertex = b.Vertices;
            m_index = b.Indices;
            CreateVertexBuffer();
            CreateIndexBuffer();
        }

        public override void UpdateColor(Color col)
        {
            m_col = col;
            LineListBuilder.SetColor(m_vertex, col);
            CreateVertexBuffer();
        }
    }
}
