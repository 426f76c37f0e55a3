using System;
using SlimDX;
using SlimDX.Direct3D9;
using System.Drawing;

namespace SDXLib
{
    /// <summary>
    /// 球の線モデル（緯線と経線）
    /// </summary>
    class LineSphere : PrimitiveLineModel
    {
        public LineSphere(Device d) : base(d) { }

        /// <summary>
        /// 半径 r の球を pos を中心に作る
        /// </summary>
        /// <param name="hDiv">緯線1周の分割数</param>
        /// <param name="vDiv">経線1周（大円）の分割数</param>
        /// <param name="hLines">緯度方向の区切り数（緯線は hLines - 1 本）</param>
        /// <param name="vLines">経線の本数</param>
        public void CreateSphere(float r, int hDiv, int vDiv, int hLines, int vLines, Vector3 pos, Color col)
        {
            CreateSphere(r, hDiv, vDiv, hLines, vLines, pos, Quaternion.Identity, col);
        }

        /// <summary>
        /// 回転 rot（Y軸が極）を掛けた球
        /// </summary>
        public void CreateSphere(float r, int hDiv, int vDiv, int hLines, int vLines, Vector3 pos, Quaternion rot, Color col)
        {
            m_col = col;
            var b = new LineListBuilder(Matrix.RotationQuaternion(rot) * Matrix.Translation(pos), col.ToArgb());
            for (int k = 1; k < hLines; k++)
            {
                double phi = -Math.PI / 2 + Math.PI * k / hLines;
                b.AddCircleY(r * (float)Math.Cos(phi), r * (float)Math.Sin(phi), hDiv);
            }
            int half = Math.Max(1, vDiv / 2);
            for (int j = 0; j < vLines; j++)
            {
                b.AddMeridianArc(r, 0, 2.0 * Math.PI * j / vLines, -Math.PI / 2, Math.PI / 2, half);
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
