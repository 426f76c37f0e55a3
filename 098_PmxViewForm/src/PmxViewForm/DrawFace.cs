/*
 * Highlights a selection of the model's triangles by drawing them in one flat color over the
 * rendered scene. FaceIndex holds positions in the PMX face list, and each position selects the
 * whole triangle that contains it. CreateVertexBuffer expands the selected triangles into a
 * managed vertex buffer of positions, normals and the current color. The buffer is rebuilt
 * whenever the selection or the color changes. The render callback draws it as a triangle list
 * with the depth buffer cleared and lighting off, then resets depth testing, vertex color and
 * lighting.
 */
using System;
using System.Drawing;
using SlimDX.Direct3D9;
using SDXLib;
using PmxLib;

namespace PmxViewForm
{
    /// <summary>
    /// 面を描画するオブジェクト
    /// 頂点法線扱いで描く
    /// </summary>
    class DrawFace : DrawOption, IDisposable
    {
        /// <summary>
        /// Holds three vertices per selected triangle; it is null when nothing is selected.
        /// </summary>
        private VertexBuffer m_vb;  // 頂点バッファ
        /// <summary>
        /// Triangle count passed to DrawPrimitives, equal to the vertex count divided by three.
        /// </summary>
        private int m_faceCount;
        private static Color DefaultSelectColor = Color.FromArgb(235, 255, 50, 50);
        private Color m_faceColor = DefaultSelectColor;

        public int[] FaceIndex { get; private set; }
        public Color FaceColor
        {
            get { return m_faceColor; }
            set
            {
                // Every vertex carries the color, so changing it rebuilds the whole buffer.
                m_faceColor = value;
                CreateVertexBuffer();
            }
        }

        public DrawFace(D3DManager manager) : base(manager)
        {
            FaceIndex = new int[0];
        }

        /// <summary>
        /// Replaces the selection and rebuilds the buffer right away; the array reference is stored
        /// as given, not copied.
        /// </summary>
        public void SetFaceIndex(int[] faceIndex)
        {
            FaceIndex = null;
            FaceIndex = faceIndex;
            CreateVertexBuffer();
        }
        
        public void ClearFaceIndex()
        {
            // An empty selection disposes the buffer and leaves m_vb null, which makes Draw return
            // early.
            SetFaceIndex(new int[0]);
        }

        /// <summary>
        /// 描画用の頂点バッファを生成
        /// </summary>
        private void CreateVertexBuffer()
        {
            if (m_vb != null)
            {
                m_vb.Dispose();
                m_vb = null;
            }
            int vcount;
            int[] ary = GetVertexIndexInFace();
            vcount = ary.Length;
            m_faceCount = vcount / 3;
            // With no selected triangles the method stops here, leaving m_vb null and m_faceCount
            // at 0.
            if (vcount <= 0) return;

            CustomVertex.PositionNormalColored[] vary = new CustomVertex.PositionNormalColored[vcount];

            int vindexmax = Pmx.VertexList.Count - 1;
            for (int i = 0; i < vcount; i++)
            {
                int vindex = ary[i];
                // A face entry pointing outside the vertex list becomes a zeroed vertex instead of
                // throwing, which keeps the vertex count a multiple of three.
                if (vindex < 0 || vindexmax < vindex)
                {
                    vary[i] = default(CustomVertex.PositionNormalColored);
                    continue;
                }

                PmxVertex v = Pmx.VertexList[vindex];
                vary[i] = new CustomVertex.PositionNormalColored(v.Position.X, v.Position.Y, v.Position.Z,
                    v.Normal.X, v.Normal.Y, v.Normal.Z, FaceColor.ToArgb());
            }

            // Direct3D restores a managed-pool buffer after a device reset, and this class
            // registers no reset handlers.
            m_vb = new VertexBuffer(
                Manager.Direct3DDevice,
                CustomVertex.PositionNormalColored.StrideSize * vcount,
                Usage.None,
                CustomVertex.PositionNormalColored.Format,
                Pool.Managed);

            BufferProc.SetVertexData(m_vb, vary);
        }

        /// <summary>
        /// 描画に必要な頂点インデックスを取得する
        /// </summary>
        /// <returns></returns>
        private int[] GetVertexIndexInFace()
        {
            // Without a loaded model there is nothing to select.
            if (Pmx == null) return new int[0];

            int fcnt = Pmx.FaceList.Count;
            // 面インデックス数分のテーブルを作成する
            // 三角1つにつき存在状況テーブルをtrueにする
            bool[] ary = new bool[fcnt];

            {
                int i = 0;
                for (int icnt = FaceIndex.Length; i < icnt; i++)
                {
                    // Integer division rounds down to the triangle's first entry: face entry 7
                    // gives 7 / 3 * 3 = 6, so entries 6, 7 and 8 are marked.
                    int findex = FaceIndex[i] / 3 * 3;
                    // The triangle is marked only if the check passes for all three of its
                    // entries; otherwise the selection entry is ignored.
                    if (CP.InRange(ary, findex) && CP.InRange(ary, findex + 1) && CP.InRange(ary, findex + 2))
                    {
                        ary[findex] = true;
                        ary[findex + 1] = true;
                        ary[findex + 2] = true;
                    }
                }
            }

            // 「存在する」がtrueのテーブルから、実体のあるインデックスのみ残して抽出する
            System.Collections.Generic.List<int> ilist = new System.Collections.Generic.List<int>();
            // Walking the table in face-list order drops duplicate selections and yields vertex
            // indices in FaceList order, not in FaceIndex order.
            for (int i = 0; i < fcnt; i++) if (ary[i]) ilist.Add(Pmx.FaceList[i]);

            return ilist.ToArray();
        }
        
        protected override void Draw(object sender, D3DManager.RenderEventArgs e)
        {
            if (!Enable) return;
            if (Pmx == null || FaceIndex.Length == 0 || m_vb == null) return;

            try
            {
                Device device = Manager.Direct3DDevice;

                // These two states are saved here and put back after drawing.
                bool bc = device.GetRenderState<bool>(RenderState.ColorVertex);
                bool bz = device.GetRenderState<bool>(RenderState.ZEnable);

                // Clearing only the depth buffer puts the highlight in front of everything already
                // drawn, while ZEnable still orders the selected triangles among themselves; the
                // black color has no effect because the render target is not cleared.
                device.Clear(ClearFlags.ZBuffer, Color.Black.ToArgb(), 1.0f, 0);
                device.SetRenderState(RenderState.ZEnable, true);
                device.SetRenderState(RenderState.ColorVertex, true);
                // With lighting off, the vertex color is shown directly and the stored normals do
                // not change it.
                device.SetRenderState(RenderState.Lighting, false);

                // Unbinds any texture left by earlier drawing so that it does not modulate the
                // face color.
                device.SetTexture(0, null);

                device.SetStreamSource(0, m_vb, 0, CustomVertex.PositionNormalColored.StrideSize);
                device.VertexFormat = CustomVertex.PositionNormalColored.Format;
                device.DrawPrimitives(PrimitiveType.TriangleList, 0, m_faceCount);

                device.SetRenderState(RenderState.ZEnable, bz);
                device.SetRenderState(RenderState.ColorVertex, bc);
                device.SetRenderState(RenderState.Lighting, true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Releases the vertex buffer; later calls find it null and do nothing.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (m_vb != null)
                {
                    m_vb.Dispose();
                    m_vb = null;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
