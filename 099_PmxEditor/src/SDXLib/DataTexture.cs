/*
 * Computes values on the GPU, one per pixel of a square float texture, and reads them back to the
 * CPU. DataTextureVertexBuffer holds a point-list vertex stream. DataTexture sizes a power-of-two
 * A32B32G32R32F render target to the data count and draws one one-pixel point per element through
 * a caller-supplied effect. It then copies the target into a same-sized system-memory texture, and
 * GetData reads the results from there in index order. The static GetVertexPositions and
 * GetUVPositions give the clip-space positions and texel-centre UVs that map element i to pixel (i
 * % size, i / size), so callers fill the vertex data before Draw and call GetData after the copy.
 */
using System;
using SlimDX;
using SlimDX.Direct3D9;

namespace SDXLib
{
    /// <summary>
    /// 頂点バッファデータ
    /// </summary>
    class DataTextureVertexBuffer : IDisposable
    {
        /// <summary>
        /// データ要素数
        /// </summary>
        public int Count { get; private set; }

        /// <summary>
        /// stride * count バイトの頂点バッファ
        /// </summary>
        public VertexBuffer Buffer { get; private set; }

        /// <summary>
        /// 一頂点のバイト数
        /// </summary>
        public int Stride { get; private set; }

        /// <summary>
        /// 　頂点宣言
        /// </summary>
        public VertexDeclaration Decl { get; private set; }
        
        /// <summary>
        /// 頂点フォーマット
        /// </summary>
        public VertexFormat Format { get; private set; }
        
        public DataTextureVertexBuffer() { }
        public DataTextureVertexBuffer(Device d, int c, int stride, VertexDeclaration decl = null, VertexFormat format = VertexFormat.None)
        {
            InitializeBuffer(d, c, stride, decl, format);
        }

        /// <summary>
        /// バッファーを作成する
        /// </summary>
        public void InitializeBuffer(Device d, int c, int stride, VertexDeclaration decl = null, VertexFormat format = VertexFormat.None)
        {
            // Releasing first lets the same object be resized, and it disposes the previous
            // declaration; from here on the decl passed in is owned by this object.
            ReleaseBuffer();

            this.Count = c;
            // A zero or negative count leaves Buffer null after the release, so SetVertexData then
            // does nothing.
            if (c <= 0) return;

            // Size in bytes is stride × count; for example, 28-byte vertices × 100 points give
            // 2800 bytes. The managed pool keeps a system copy of the data, so the buffer survives
            // a device reset.
            this.Buffer = new VertexBuffer(d, stride * c, SlimDX.Direct3D9.Usage.None, format, Pool.Managed);
            this.Stride = stride;
            this.Format = format;
            this.Decl = decl;
        }
        public void ReleaseBuffer()
        {
            if (Buffer != null)
            {
                Buffer.Dispose();
                Buffer = null;
            }
            // The declaration is disposed here as well, so a VertexDeclaration handed to
            // InitializeBuffer must not be shared with other users.
            if (Decl != null)
            {
                Decl.Dispose();
                Decl = null;
            }
        }

        public void Set(Device d)
        {
            d.SetStreamSource(0, this.Buffer, 0, this.Stride);
            // A declaration takes precedence over the fixed-function format. When neither was
            // given, only the stream is bound and the device keeps whatever layout it already had.
            if (this.Decl != null)
            {
                d.VertexDeclaration = this.Decl;
            }
            else if (this.Format != VertexFormat.None)
            {
                d.VertexFormat = this.Format;
            }
        }

        /// <summary>
        /// 頂点バッファデータ設定
        /// </summary>
        public void SetVertexData<T>(T[] data) where T : struct
        {
            if (this.Buffer == null) return;
            BufferProc.SetVertexData(this.Buffer, data);
        }

        public void Dispose()
        {
            ReleaseBuffer();
        }
    }

    /// <summary>
    /// 1次元データの2次元テクスチャに対する暗黙的参照を行うレンダリングバッファ
    /// <para>データを座標に対応したUV値として取得するため、
    /// 描画テクスチャバッファの幅は2のべき乗に差し替える。(RT描画に必要な部分のみを取り出す)</para>
    /// </summary>
    class DataTexture : IDisposable
    {
        /// <summary>
        /// データ格納可能数
        /// </summary>
        public int DataCount { get; private set; }

        /// <summary>
        /// データ取得先のレンダリング先
        /// </summary>
        public RenderBuffer Buffer { get; private set; }

        /// <summary>
        /// データ取得用のシステムメモリテクスチャ
        /// </summary>
        private RenderBuffer m_dataBuf;

        /// <summary>
        /// 頂点バッファ
        /// </summary>
        private DataTextureVertexBuffer m_vb;
        /// <summary>
        /// True when this object owns m_vb and disposes it in ReleaseBuffer.
        /// </summary>
        private bool m_vb_del;

        /// <summary>
        /// データ格納バッファに描画後コピーを行う
        /// <para>無効時はユーザーが CopyToDataBuffer を実行する必要がある。</para>
        /// </summary>
        public bool BufCopyAtDraw { get; set; }

        /// <summary>
        /// 指定された本数が収まる正方形のテクスチャのサイズを取得する
        /// </summary>
        public static int GetTexSize(int c)
        {
            // A count c fits a side of max when min² < c ≤ max². The smallest side is 4, which is
            // also what c == 0 returns.
            int min = 0;
            int max = 4;    //メに見える最小単位
            if (c == 0) return max;

            // The side doubles up to 4096. For c = 20, the test 0 < 20 ≤ 16 fails, so the side
            // becomes 8, and 16 < 20 ≤ 64 stops there at 8. If c exceeds 4096² or is negative, no
            // test passes and the last doubling returns 8192.
            for (int i = 2; i <= 12; i++)   //2**12 = 4096
            {
                if (min * min < c && c <= max * max) break;
                min = max;
                max = max * 2;
            }

            return max;
        }

        public DataTexture()
        {
            // By default the result is copied to the system-memory buffer after every Draw.
            this.BufCopyAtDraw = true;
        }
        public DataTexture(Device d, int c, DataTextureVertexBuffer vb, bool vb_del = true)
            : this()
        {
            InitializeBuffer(d, c, vb, vb_del);
        }

        /// <summary>
        /// バッファーを作成する
        /// </summary>
        public void InitializeBuffer(Device d, int c, DataTextureVertexBuffer vb, bool vb_del = true)
        {
            ReleaseBuffer();

            this.DataCount = c;
            // A missing vertex buffer or a non-positive count leaves both textures unallocated, so
            // Draw, GetVertexPositions and GetUVPositions return early.
            if (c <= 0 || vb == null) return;

            // The side is a power of two of at least 4; for example, 100 elements give a 16×16
            // target. Its four 32-bit float channels hold one Vector4 per pixel.
            int size = GetRequireBufferSize(c);
            this.Buffer = new RenderBuffer(d,
                new System.Drawing.Size(size, size), Format.A32B32G32R32F);

            this.m_vb = vb;
            this.m_vb_del = vb == null ? false : vb_del;
            // The readback texture matches the render target's size and format, as
            // GetRenderTargetData in CopyToDataBuffer requires.
            this.m_dataBuf = CreateDataBuf(d, this.Buffer.TexSize);
        }

        /// <summary>
        /// 要求される描画バッファのサイズを取得する
        /// </summary>
        public int GetRequireBufferSize(int c)
        {
            return GetTexSize(c);
        }

        /// <summary>
        /// DataBufferを作成する
        /// </summary>
        private RenderBuffer CreateDataBuf(Device d, System.Drawing.Size s)
        {
            RenderBuffer buf = new RenderBuffer();

            buf.TargetTex = new SlimDX.Direct3D9.Texture(d, s.Width, s.Height, 1, SlimDX.Direct3D9.Usage.None, Format.A32B32G32R32F, Pool.SystemMemory);
            buf.Target = buf.TargetTex.GetSurfaceLevel(0);
            buf.TexSize = s;

            return buf;
        }

        /// <summary>
        /// バッファーの解放処理
        /// </summary>
        public void ReleaseBuffer()
        {
            // A vertex buffer owned elsewhere is not disposed, and the reference to it stays set.
            if (m_vb_del && m_vb != null)
            {
                m_vb.Dispose();
                m_vb = null;
            }
            if (m_dataBuf != null)
            {
                m_dataBuf.Dispose();
                m_dataBuf = null;
            }
            if (Buffer != null)
            {
                Buffer.Dispose();
                Buffer = null;
            }
        }

        /// <summary>
        /// VertexBuffer生成補助
        /// </summary>
        public static Vector3[] GetVertexPositions(int c, int s)
        {
            var pos = new Vector3[c];
            // Index i becomes column i % s and row i / s in clip space. x = (col − s/2)/(s/2)
            // starts at −1 on the left and y = (s/2 − row)/(s/2) starts at +1 at the top, with one
            // pixel every 2/s. For s = 8 and i = 9 (col 1, row 1) the position is (−0.75, 0.75).
            int bufferSize = s / 2;

            for (int i = 0; i < pos.Length; i++)
            {
                //Posは中心原点。(0,0)-(s,s)の座標で扱う。
                float x = (float)(i % s - bufferSize) / bufferSize;
                float y = (float)(bufferSize - i / s) / bufferSize;
                pos[i] = new Vector3(x, y, 0.5f);
            }

            return pos;
        }
        public static Vector2[] GetUVPositions(int c, int s)
        {
            var uv = new Vector2[c];

            //0.5は半画素分。ちょうど画素中心位置を取得する
            float halfPixel = 0.5f / s;

            for (int i = 0; i < uv.Length; i++)
            {
                //座標とUV値の上下反転関係を修正
                float x = (float)(i % s) / s + halfPixel;
                // Because v grows downward like the row index, no flip is applied. For s = 8 and i
                // = 9 the UV is (1/8 + 1/16, 1/8 + 1/16) = (0.1875, 0.1875), the centre of texel
                // (1,1).
                float y = (float)(i / s) / s + halfPixel;
                uv[i] = new Vector2(x, y);
            }

            return uv;
        }
        /// <summary>
        /// 内部参照用 VertexBuffer データ取得
        /// </summary>
        public Vector3[] GetVertexPositions()
        {
            if (DataCount <= 0 || Buffer == null) return null;

            // Uses the render target's actual width, so the positions match the texture that
            // InitializeBuffer created.
            var size = Buffer.TexSize.Width;
            return GetVertexPositions(DataCount, size);
        }

        /// <summary>
        /// 内部参照用 VertexBuffer 設定
        /// <para>なるべく事前にデータを作る事</para>
        /// </summary>
        public void SetVertexData<T>(T[] data) where T : struct
        {
            // The data must match the vertex buffer's stride and hold at least DataCount vertices,
            // because Draw issues DataCount points.
            if (m_vb == null) return;
            m_vb.SetVertexData(data);
        }
        public Vector2[] GetUVPositions()
        {
            if (DataCount <= 0 || Buffer == null) return null;

            var size = Buffer.TexSize.Width;
            return GetUVPositions(DataCount, size);
        }

        /// <summary>
        /// 描画
        /// </summary>
        public void Draw(Device d, Effect ef, bool clear = true, Action revTarget = null)
        {
            Draw(d, m_vb, ef, clear, revTarget);
        }

        /// <summary>
        /// 描画(引数で指定された頂点バッファを用いる)
        /// </summary>
        public void Draw(Device d, DataTextureVertexBuffer vb, Effect ef, bool clear = true, Action revTarget = null)
        {
            // Every resource listed here must exist; otherwise nothing is drawn, no copy is made
            // and revTarget is not called.
            if (DataCount <= 0 || Buffer == null || vb == null || vb.Buffer == null) return;

            // This render target stays bound after the draw; the caller restores its own target
            // through revTarget.
            d.SetRenderTarget(0, Buffer.Target);
            d.DepthStencilSurface = Buffer.DepthStencil;
            if (clear)
            {
                // Clearing to zero makes any pixel not covered by a point read back as (0,0,0,0).
                d.Clear(ClearFlags.Target, new Color4(0, 0, 0, 0), 0, 0);
            }

            //Dataモデルはポリゴン自体を描画しないので、ストリームからの設定のみ実行する
            vb.Set(d);

            //描画状態設定
            var tZBuf = d.GetRenderState<bool>(RenderState.ZEnable);
            // Depth testing and blending are off so that each point writes the shader output into
            // its pixel unchanged, and a point size of 1 keeps one pixel per element. Both flags
            // are restored below; the point size is not.
            d.SetRenderState(RenderState.ZEnable, false);
            var tAlpha = d.GetRenderState<bool>(RenderState.AlphaBlendEnable);
            d.SetRenderState(RenderState.AlphaBlendEnable, false);
            d.SetRenderState(RenderState.PointSize, 1.0f);
            {
                int passNum = ef.Begin();
                for (int p = 0; p < passNum; p++)
                {
                    ef.BeginPass(p);
                    // Draws one point per element. The vertex buffer may hold more vertices, but
                    // only the first DataCount are drawn.
                    d.DrawPrimitives(PrimitiveType.PointList, 0, DataCount);
                    ef.EndPass();
                }
            }
            ef.End();

            if (BufCopyAtDraw)
            {
                // The copy runs after End, so the readback sees the output of every pass.
                CopyToDataBuffer(d);
            }

            //描画状態リストア
            d.SetRenderState(RenderState.ZEnable, tZBuf);
            d.SetRenderState(RenderState.AlphaBlendEnable, tAlpha);

            if (revTarget != null) revTarget();
        }

        /// <summary>
        /// DataBufferにコピーする
        /// </summary>
        public void CopyToDataBuffer(Device d)
        {
            // Transfers the whole render target into the system-memory texture, which needs both
            // textures from InitializeBuffer. GetData sees new values only after this has run.
            d.GetRenderTargetData(Buffer.Target, m_dataBuf.Target);
        }

        /// <summary>
        /// 描画バッファからデータを取得
        /// </summary>
        public int GetData(Vector4[] data, int count)
        {
            int ret = -1;
            try
            {
                // Reads count Vector4 values in sequence from the start of level 0, so data[i] is
                // pixel i when each locked row is exactly width × 16 bytes. The finally block
                // unlocks even if the read throws.
                ret = m_dataBuf.TargetTex.LockRectangle(0, LockFlags.None)
                   .Data.ReadRange(data, 0, count);
            }
            finally
            {
                m_dataBuf.TargetTex.UnlockRectangle(0);
            }

            return ret;
        }
        public int GetData(Vector4[] data)
        {
            return GetData(data, DataCount);
        }
        public Vector4[] GetData()
        {
            Vector4[] data = new Vector4[DataCount];
            int cnt = GetData(data);
            // Shrinks the array when fewer values were read than DataCount.
            if (cnt != DataCount)
            {
                Array.Resize(ref data, cnt);
            }

            return data;
        }

        /// <summary>
        /// マネージャーにRenderBufferを登録する
        /// </summary>
        public void RegisterBuffer(D3DManager manager)
        {
            // The render target is registered with a null creator, while the readback texture is
            // registered with CreateDataBuf.
            manager.RestoreManager.AppendRenderBuffer(Buffer, null);
            manager.RestoreManager.AppendRenderBuffer(m_dataBuf, this.CreateDataBuf);
        }
        /// <summary>
        /// マネージャー登録解除
        /// </summary>
        public void UnRegisterBuffer(D3DManager manager)
        {
            manager.RestoreManager.RemoveRenderBuffer(Buffer);
            manager.RestoreManager.RemoveRenderBuffer(m_dataBuf);
        }

        public void Dispose()
        {
            ReleaseBuffer();
        }
    }
}
