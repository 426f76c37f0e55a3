using System;
using SlimDX;
using SlimDX.Direct3D9;

namespace SDXLib
{
    /// <summary>
    /// CPU から書き込むデータテクスチャ
    /// <para>データ1件が Vector4 を Unit 個ずつ使い、テクセル順（行優先）に並ぶ。
    /// データ i の k 番目の値はテクセル i * Unit + k。</para>
    /// </summary>
    class DataBufferTexture : IDisposable
    {
        /// <summary>
        /// データ件数
        /// </summary>
        public int DataCount { get; private set; }
        /// <summary>
        /// データ1件あたりのテクセル数
        /// </summary>
        public int Unit { get; private set; }
        /// <summary>
        /// テクスチャの一辺
        /// </summary>
        public int TexSize { get; private set; }
        public Texture Buffer { get; private set; }

        public DataBufferTexture(Device d, int count, int unit)
        {
            DataCount = count;
            Unit = unit;
            TexSize = DataTexture.GetTexSize(count * unit);
            Buffer = new Texture(d, TexSize, TexSize, 1, Usage.None, Format.A32B32G32R32F, Pool.Managed);
        }

        /// <summary>
        /// テクセル中心のUV
        /// </summary>
        /// <param name="all">true で全テクセル分（DataCount * Unit）、false でデータごとの先頭テクセルのみ</param>
        public Vector2[] GetUVPositions(bool all)
        {
            var uv = DataTexture.GetUVPositions(DataCount * Unit, TexSize);
            if (all) return uv;

            var ret = new Vector2[DataCount];
            for (int i = 0; i < ret.Length; i++) ret[i] = uv[i * Unit];
            return ret;
        }

        /// <summary>
        /// テクセル列をそのまま先頭から書き込む
        /// </summary>
        public void SetData(Vector4[] data)
        {
            Buffer.LockRectangle(0, LockFlags.None).Data.WriteRange(data);
            Buffer.UnlockRectangle(0);
        }

        /// <summary>
        /// 2値1組のデータを F1, F2 の順に書き込む（Unit = 2 用）
        /// </summary>
        /// <param name="buf">作業用（長さが data の2倍でなければ新しく作る）</param>
        public void SetData(DataTextureDual.Float4x2[] data, Vector4[] buf)
        {
            if (buf == null || buf.Length != data.Length * 2) buf = new Vector4[data.Length * 2];
            for (int i = 0, j = 0; i < data.Length; i++, j += 2)
            {
                buf[j] = data[i].F1;
                buf[j + 1] = data[i].F2;
            }
            SetData(buf);
        }

        public void Dispose()
        {
            if (Buffer != null)
            {
                Buffer.Dispose();
                Buffer = null;
            }
        }
    }
}
