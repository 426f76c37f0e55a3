using System;
using SlimDX;
using SlimDX.Direct3D9;
using PmxLib;

namespace SDXLib
{
    /// <summary>
    /// 変形後の頂点座標と法線を格納したデータテクスチャ
    /// <para>頂点 i が位置（F1）と法線（F2）の2テクセルを使う（PosNormalUV の配置）。
    /// 同じ座標を CPU 側にも持ち、GetCurrentPostion で返す。</para>
    /// </summary>
    class TransformedVertexTexture : IDisposable
    {
        D3DManager m_manager;
        DataTextureVertexBuffer m_vb;
        DataTextureDual.Float4x2v[] m_data;
        Vector3[] m_pos;

        /// <summary>
        /// 位置・法線のデータテクスチャ
        /// </summary>
        public DataTextureDual PosNormalUV { get; private set; }
        /// <summary>
        /// 位置・法線を詰めた描画バッファ（シェーダーが参照する）
        /// </summary>
        public RenderBuffer PNBuffer { get { return PosNormalUV == null ? null : PosNormalUV.Buffer; } }

        public TransformedVertexTexture(D3DManager manager)
        {
            m_manager = manager;
            m_pos = new Vector3[0];
        }

        /// <summary>
        /// 頂点数 count 分のバッファを作り直す
        /// </summary>
        public void Initailze(int count)
        {
            Release();
            m_pos = new Vector3[count];
            if (count <= 0) return;

            Device d = m_manager.Direct3DDevice;
            m_vb = DataTextureDual.Float4x2v.CreateVertexBuffer(d, count);
            PosNormalUV = new DataTextureDual(d, count, m_vb, true);
            PosNormalUV.RegisterBuffer(m_manager);
            m_data = DataTextureDual.Float4x2v.CreateArray(PosNormalUV);
        }

        /// <summary>
        /// モデルの頂点の位置と法線を取り込む（Initailze の件数を超える頂点は無視）
        /// </summary>
        /// <param name="draw">true でデータテクスチャへ描き込む</param>
        public void SetFromPmx(Pmx pmx, bool draw)
        {
            int n = Math.Min(m_pos.Length, pmx.VertexList.Count);
            for (int i = 0; i < n; i++)
            {
                var v = pmx.VertexList[i];
                m_pos[i] = v.Position;
                m_data[i].F1 = new Vector4(v.Position, 1);
                m_data[i].F2 = new Vector4(v.Normal, 1);
            }
            if (PosNormalUV == null) return;

            PosNormalUV.SetVertexData(m_data);
            if (draw)
            {
                DataTextureDual.Float4x2v.Draw(m_manager.Direct3DDevice, PosNormalUV, m_vb);
                m_manager.ResetRenderTarget();
            }
        }

        /// <summary>
        /// 取り込んだ頂点座標（コピー）
        /// </summary>
        public Vector3[] GetCurrentPostion()
        {
            return (Vector3[])m_pos.Clone();
        }

        void Release()
        {
            if (PosNormalUV != null)
            {
                PosNormalUV.UnRegisterBuffer(m_manager);
                PosNormalUV.Dispose();
                PosNormalUV = null;
                m_vb = null;
            }
            m_data = null;
        }

        public void Dispose()
        {
            Release();
        }
    }
}
