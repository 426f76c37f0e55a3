using SlimDX;
using SlimDX.Direct3D9;
using System.Drawing;

namespace SDXLib
{
    /// <summary>
    /// ローカル軸（X:赤 Y:緑 Z:青）の線モデル
    /// </summary>
    class LineAxis : PrimitiveLineModel
    {
        public LineAxis(Device d) : base(d) { }

        /// <summary>
        /// 原点から各軸正方向へ len の長さの軸
        /// </summary>
        public void InitializeAxis(float len)
        {
            InitializeAxis(new Vector2(0, len), new Vector2(0, len), new Vector2(0, len));
        }

        /// <summary>
        /// 各軸の範囲（X:始点 Y:終点）を指定した軸
        /// </summary>
        public void InitializeAxis(Vector2 x, Vector2 y, Vector2 z)
        {
            int cx = Color.Red.ToArgb();
            int cy = Color.Lime.ToArgb();
            int cz = Color.Blue.ToArgb();
            m_vertex = new CustomVertex.PositionColored[]
            {
                new CustomVertex.PositionColored(x.X, 0, 0, cx),
                new CustomVertex.PositionColored(x.Y, 0, 0, cx),
                new CustomVertex.PositionColored(0, y.X, 0, cy),
                new CustomVertex.PositionColored(0, y.Y, 0, cy),
                new CustomVertex.PositionColored(0, 0, z.X, cz),
                new CustomVertex.PositionColored(0, 0, z.Y, cz),
            };
            m_index = new ushort[] { 0, 1, 2, 3, 4, 5 };
            CreateVertexBuffer();
            CreateIndexBuffer();
        }
    }
}
