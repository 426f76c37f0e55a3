using System;
using SlimDX;
using SlimDX.Direct3D9;
using System.Drawing;

namespace SDXLib
{
    /// <summary>
    /// カプセル（Y軸方向の円柱 + 両端の半球）の線モデル
    /// </summary>
    class LineCapsule : PrimitiveLineModel
    {
        public LineCapsule(Device d) : base(d) { }

        /// <summary>
        /// 半径 r、半球の中心間の長さ h のカプセルを pos を中心に作る
        /// </summary>
        /// <param name="hDiv">緯線1周の分割数</param>
        /// <param name="vDiv">経線の大円1周あたりの分割数</param>
        /// <param name="hLines">半球ごとの緯線の本数（円柱との境目を含む）</param>
        /// <param name="vLines">経線の本数</param>
        public void CreateCapsule(float r, float h, int hDiv, int vDiv, int hLines, int vLines, Vector3 pos, Color col)
        {
            CreateCapsule(r, h, hDiv, vDiv, hLines, vLines, pos, Quaternion.Identity, col);
        }

        /// <summary>
        /// 回転 rot（Y軸が中心軸）を掛けたカプセル
        /// </summary>
        public void CreateCapsule(float r, float h, int hDiv, int vDiv, int hLines, int vLines, Vector3 pos, Quaternion rot, Color col)
        {
            m_col = col;
            var b = new LineListBuilder(Matrix.RotationQuaternion(rot) * Matrix.Translation(pos), col.ToArgb());
            float top = h * 0.5f;
            for (int k = 0; k < hLines; k++)
            {
                double phi = Math.PI / 2 * k / hLines;
                float cr = r * (float)Math.Cos(phi), dy = r * (float)Math.Sin(phi);
                b.AddCircleY(cr, top + dy, hDiv);
                b.AddCircleY(cr, -top - dy, hDiv);
            }
            int quarter = Math.Max(1, vDiv / 4);
            for (int j = 0; j < vLines; j++)
            {
                double theta = 2.0 * Math.PI * j / vLines;
                b.AddMeridianArc(r, top, theta, 0, Math.PI / 2, quarter);
                b.AddMeridianArc(r, -top, theta, 0, -Math.PI / 2, quarter);
                var p = new Vector3(r * (float)Math.Cos(theta), 0, r * (float)Math.Sin(theta));
                b.AddLine(new Vector3(p.X, -top, p.Z), new Vector3(p.X, top, p.Z));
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
