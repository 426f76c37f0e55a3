/*
 * Owns a Direct3D 9 render target texture, its level-0 surface and a depth-stencil surface of the
 * same size, plus a quad vertex and index buffer covering the whole target. It draws a source
 * texture through an effect onto that target or onto another surface. Default-pool objects are
 * released on the manager's ResetUnload event and rebuilt with the stored flags on ResetLoad,
 * while the managed-pool quad buffers are kept across a reset. The quad is built only when
 * SrcTexSize changes, which the three-size constructor does, and the draw methods need it. Dispose
 * frees both groups and unhooks the events.
 */
using System;
using SDXLib;
using SlimDX;
using SlimDX.Direct3D9;
using U = SDXLib.CustomVertex.PositionTextured;
using Color = System.Drawing.Color;
using Size = System.Drawing.Size;

namespace PmxEditor
{
    class RenderTexture : IDisposable
    {
        #region 定数
        //テクニック文字列
        public static string TecCopy = "tex_copy";
        public static string TecCopyOffset = "tex_copyOffset";
        #endregion


        #region プロパティ
        //レンダーターゲットとして作成するオブジェクトのサイズ
        public Size TargetSize
        {
            get { return m_targetSize; }
            set
            {
                // Any assignment rebuilds the texture, surface and depth-stencil with the current
                // flags, even when the size is unchanged; InitializeTexture stores the new size.
                InitializeTexture( value, TargetFormat, TargetUsage, TargetPool, TargetMultisampleType, TargetMultisampleQuality );
            }
        }

        //作成されたオブジェクト
        public Texture TargetTexture { get; private set; }
        public Surface TargetSurface { get; private set; }
        public Surface TargetStencil { get; private set; }

        //各フラグ
        public Usage TargetUsage { get; private set; }
        public Pool TargetPool { get; private set; }
        public Format TargetFormat { get; private set; }
        public MultisampleType TargetMultisampleType { get; private set; }
        public int TargetMultisampleQuality { get; private set; }

        //作成元
        Size m_srcTexSize;
        public Size SrcTexSize
        {
            get { return m_srcTexSize; }
            set
            {
                // Skips rebuilding the quad for an equal size; because the field starts as 0×0,
                // assigning an empty size first builds no buffers.
                if ( m_srcTexSize == value )
                    return;

                m_srcTexSize = value;
                CreateBuffer();
            }
        }
        #endregion


        #region コンストラクタ
        /// <summary>
        /// デフォルトの初期化 レンダーターゲット型
        /// </summary>
        public RenderTexture( D3DManager manager, Size s )
            : this( manager, s, Usage.RenderTarget, Pool.Default, MultisampleType.None, 0 )
        { }


        /// <summary>
        /// フルの初期化 レンダーターゲット型
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="s"></param>
        /// <param name="usage"></param>
        /// <param name="pool"></param>
        public RenderTexture( D3DManager manager, Size s, Usage usage, Pool pool, MultisampleType mt, int mq )
        {
            m_manager = manager;

            // Dispose removes these handlers; without that the manager would keep this object
            // reachable and keep calling it after disposal.
            m_manager.ResetUnload += Event_DeviceUnload;
            m_manager.ResetLoad += Event_DeviceReset;

            InitializeTexture( s, Format.A8R8G8B8, usage, pool, mt, mq );
        }


        /// <summary>
        /// 画面コピー用のRenderTexture
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="srcSize"></param>
        /// <param name="dstSize"></param>
        public RenderTexture( D3DManager manager, Size srcSize, Size dstSize )
        {
            m_manager = manager;
            m_manager.ResetUnload += Event_DeviceUnload;
            m_manager.ResetLoad += Event_DeviceReset;

            InitializeTexture( dstSize );
            // Setting SrcTexSize here builds the quad with half-texel offsets for the source size;
            // TargetSize then recreates the target with the flags stored by the call above.
            SrcTexSize = srcSize;
            TargetSize = dstSize;
        }
        #endregion


        #region 作成/破棄
        /// <summary>
        /// 基本が32ピクセルビットなので使用する場合はそっち推奨
        /// </summary>
        /// <param name="s"></param>
        public void InitializeTexture( Size s )
        {
            InitializeTexture( s, Format.A8R8G8B8, Usage.RenderTarget, Pool.Default, MultisampleType.None, 0 );
        }

        /// <summary>
        /// オブジェクト作成
        /// </summary>
        /// <param name="s"></param>
        /// <param name="f"></param>
        public void InitializeTexture( Size s, Format f, Usage usage, Pool pool, MultisampleType mt, int mq )
        {
            // Releases the previous objects first so re-initializing does not leak device memory.
            ReleaseTexture();

            //作成時のフォーマット
            m_targetSize = s;
            // One mip level only, so GetSurfaceLevel(0) is the whole image that drawing writes to.
            TargetTexture = new Texture( m_manager.Direct3DDevice,
                s.Width, s.Height, 1,
                usage, f, pool );
            TargetSurface = TargetTexture.GetSurfaceLevel( 0 );
            // D24S8 depth-stencil with the same size and multisample settings as the target, as
            // Direct3D 9 expects when the two are bound together; the last argument allows its
            // contents to be discarded.
            TargetStencil = Surface.CreateDepthStencil( m_manager.Direct3DDevice,
                s.Width, s.Height,
                Format.D24S8, mt, mq, true );

            //継承に使用するフラグ一式
            TargetFormat = f;
            TargetUsage = usage;
            TargetPool = pool;
            TargetMultisampleType = mt;
            TargetMultisampleQuality = mq;
        }

        /// <summary>
        /// データ破棄
        /// </summary>
        public void ReleaseTexture()
        {
            // Each object is set to null after disposal, so repeated calls, such as ResetTexture
            // followed by InitializeTexture, do nothing more.
            if ( TargetStencil != null )
            {
                TargetStencil.Dispose();
                TargetStencil = null;
            }
            if ( TargetSurface != null )
            {
                TargetSurface.Dispose();
                TargetSurface = null;
            }
            if ( TargetTexture != null )
            {
                TargetTexture.Dispose();
                TargetTexture = null;
            }
        }

        /// <summary>
        /// 再初期化
        /// </summary>
        public void ResetTexture()
        {
            ReleaseTexture();
            InitializeTexture( m_targetSize, TargetFormat, TargetUsage, TargetPool, TargetMultisampleType, TargetMultisampleQuality );
        }

        /// <summary>
        /// Direct3D 9 needs default-pool resources released before a device reset and recreated
        /// after it; these handlers do that for the target objects only.
        /// </summary>
        void Event_DeviceReset( object sender, EventArgs e )
        {
            ResetTexture();
        }
        void Event_DeviceUnload( object sender, EventArgs e )
        {
            ReleaseTexture();
        }

        public static Effect LoadDefaultEffect( SlimDX.Direct3D9.Device d, byte[] data )
        {
            return Effect.FromMemory( d, data, ShaderFlags.SkipValidation );
        }

        public static EffectHandle GetTextureHandle( Effect ef )
        {
            // The effect must declare a parameter named Tex1; the draw methods bind the source
            // texture to this handle.
            return ef.GetParameter( null, "Tex1" );
        }
        #endregion


        #region コンテキスト複製
        private void CreateBuffer()
        {
            ReleaseBuffer();

            //描画用データ
            //とりあえず1つ
            int n = 4;
            U[] v = new U[n];
            // Half-texel offset in source texels so texel centers line up with pixel centers under
            // Direct3D 9 rules; for an 800×600 source, u=0.000625 and t≈0.000833.
            float u = 0.5f / m_srcTexSize.Width;
            float t = 0.5f / m_srcTexSize.Height;

            // Vertices run top-left, top-right, bottom-right, bottom-left over clip space -1..1 at
            // depth 0.5, with UV 0..1 from top to bottom.
            v[0] = new U( new Vector3( -1f, 1f, 0.5f ), u + 0f, t + 0f );
            v[1] = new U( new Vector3( 1f, 1f, 0.5f ), u + 1f, t + 0f );
            v[2] = new U( new Vector3( 1f, -1f, 0.5f ), u + 1f, t + 1f );
            v[3] = new U( new Vector3( -1f, -1f, 0.5f ), u + 0f, t + 1f );

            SlimDX.Direct3D9.Device d = m_manager.Direct3DDevice;

            //バッファ一式
            m_vb = new VertexBuffer( d, U.StrideSize * n,
                Usage.None, U.Format, Pool.Managed );
            BufferProc.SetVertexData( m_vb, v );

            n = 6;
            ushort[] i = new ushort[n];
            // Two triangles, 0-1-2 and 2-3-0, cover the quad; the buffer uses 16-bit indices.
            i[0] = 0;
            i[1] = 1;
            i[2] = 2;
            i[3] = 2;
            i[4] = 3;
            i[5] = 0;

            m_ib = new IndexBuffer( d, n * sizeof( ushort ),
                Usage.None, Pool.Managed, true );
            BufferProc.SetIndexData( m_ib, i );
        }

        void ReleaseBuffer()
        {
            if ( m_vb != null )
            {
                m_vb.Dispose();
                m_vb = null;
            }
            if ( m_ib != null )
            {
                m_ib.Dispose();
                m_ib = null;
            }
        }

        public void DrawToTexture( Effect ef, EffectHandle texHandle, Texture tex )
        {
            try
            {
                SlimDX.Direct3D9.Device d = m_manager.Direct3DDevice;
                // Depth testing is turned off so the depth buffer never rejects the quad; this
                // method does not restore it, nor the render target and depth surface it binds.
                d.SetRenderState( RenderState.ZEnable, false );
                d.SetStreamSource( 0, m_vb, 0, U.StrideSize );
                d.VertexFormat = U.Format;
                d.Indices = m_ib;

                d.SetRenderTarget( 0, TargetSurface );
                d.DepthStencilSurface = TargetStencil;
                const ClearFlags f = ClearFlags.Target | ClearFlags.ZBuffer;
                // Clears colour to ClearColor and depth to 1 before the draw.
                d.Clear( f, ClearColor, 1f, 0 );

                ef.SetTexture( texHandle, tex );
                // BeginPass needs an open scene and an effect Begin, which RenderToTexture
                // supplies; any exception here is swallowed.
                ef.BeginPass( 0 );
                d.DrawIndexedPrimitives( PrimitiveType.TriangleList, 0, 0, 4, 0, 2 );
                ef.EndPass();
            }
            catch ( Exception ) { }
        }

        public void RenderToTexture( Effect ef, Texture tex )
        {
            try
            {
                SlimDX.Direct3D9.Device d = m_manager.Direct3DDevice;

                d.BeginScene();
                {
                    EffectHandle eh = GetTextureHandle( ef );
                    ef.Begin( FX.None );
                    {
                        DrawToTexture( ef, eh, tex );
                    }
                    ef.End();
                }
                d.EndScene();
            }
            catch ( Exception ) { }
        }
        #endregion


        #region 内部変数
        /// <summary>
        /// Used by every clear in DrawToTexture and DrawToTarget; white by default.
        /// </summary>
        public Color ClearColor = Color.White;

        D3DManager m_manager;

        Size m_targetSize;

        VertexBuffer m_vb;
        IndexBuffer m_ib;
        #endregion

        #region 描画
        public void DrawToTarget( Effect ef, EffectHandle texHandle, Texture srcTex,
            bool clear = true,
            Surface target = null, Surface stencil = null )
        {
            Surface t0 = null;
            Surface s0 = null;

            SlimDX.Direct3D9.Device d = m_manager.Direct3DDevice;

            try
            {
                //コンテキスト設定
                bool z = d.GetRenderState<bool>( RenderState.ZEnable );

                d.SetRenderState( RenderState.ZEnable, false );
                d.SetStreamSource( 0, m_vb, 0, U.StrideSize );
                d.VertexFormat = U.Format;
                d.Indices = m_ib;

                //ターゲット変更
                if ( target != null )
                {
                    // GetRenderTarget returns a referenced surface; the finally block binds it
                    // back and disposes that reference, also when the draw throws.
                    t0 = d.GetRenderTarget( 0 );
                    d.SetRenderTarget( 0, target );
                }
                if ( stencil != null )
                {
                    s0 = d.DepthStencilSurface;
                    d.DepthStencilSurface = stencil;
                }

                //対象画面を書き換え
                if ( clear )
                {
                    const ClearFlags c = ClearFlags.Target | ClearFlags.ZBuffer;
                    d.Clear( c, ClearColor, 1f, 0 );
                }

                //テクスチャ有効化
                ef.SetTexture( texHandle, srcTex );

                //描画
                ef.BeginPass( 0 );
                d.DrawIndexedPrimitives( PrimitiveType.TriangleList, 0, 0, 4, 0, 2 );
                ef.EndPass();

                d.SetRenderState( RenderState.ZEnable, z );
            }
            catch ( Exception ) { }
            finally
            {
                // Restoring in finally puts back the caller's target and depth surface whatever
                // happened; a null target or stencil argument means the current one was used and
                // nothing is restored.
                if ( t0 != null )
                {
                    d.SetRenderTarget( 0, t0 );
                    t0.Dispose();
                    t0 = null;
                }

                if ( s0 != null )
                {
                    d.DepthStencilSurface = s0;
                    s0.Dispose();
                    s0 = null;
                }
            }
        }
        #endregion

        #region IDisposable メンバ

        /// <summary>
        /// Unhooking the events ends the manager's reference to this object; the instance should
        /// not be drawn with afterwards.
        /// </summary>
        public void Dispose()
        {
            ReleaseTexture();
            ReleaseBuffer();

            m_manager.ResetUnload -= Event_DeviceUnload;
            m_manager.ResetLoad -= Event_DeviceReset;
        }

        #endregion
    }
}
