/*
 * Wraps Direct3D9 colour and depth-stencil surfaces so a scene can be drawn to a target other than
 * the back buffer and read back. RenderBuffer holds up to four resources: a colour surface, its
 * texture, a depth-stencil surface and its texture. Every Create method first disposes whatever
 * the buffer already holds, then fills the set in one of three ways: as default-pool textures, as
 * a system-memory texture for CPU access, or as plain surfaces sized from PresentParameters.
 * MultiRenderBuffer keeps an array of these and picks one per pass from D3DManager's multi-render
 * state, using index MultiRenderTarget + 1 and falling back to slot 0.
 */
using System;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;

namespace SDXLib
{
    /// <summary>
    /// SlimDX.Direct3D9.Surface 等のラッパークラス .
    /// </summary>
    class RenderBuffer : IDisposable
    {
        /// <summary>
        /// 描画先サーフェイス
        /// </summary>
        public Surface Target;

        /// <summary>
        /// Target のテクスチャ .
        /// CreateSurfaceBuffer で生成した場合、TargetTex = null
        /// </summary>
        public Texture TargetTex;

        /// <summary>
        /// 描画バッファのデプス＆ステンシルサーフェイス .
        /// </summary>
        public Surface DepthStencil;

        /// <summary>
        /// DepthStencil のテクスチャ .
        /// CreateSurfaceBuffer で生成した場合、DepthStencilTex = null
        /// </summary>
        public Texture DepthStencilTex;

        /// <summary>
        /// 描画バッファのフォーマット .
        /// </summary>
        public SlimDX.Direct3D9.Format Format;

        /// <summary>
        /// TargetTex か Target のサイズ
        /// </summary>
        public Size TexSize;

        /// <summary>
        /// デプス＆ステンシルサーフェイスの有効確認 .
        /// </summary>
        /// <returns>有効の場合、返り値 = true</returns>
        public bool EnableDepthStencil { get { return DepthStencil != null; } }

        public RenderBuffer()
        {
            // An empty size marks a buffer with nothing allocated; the Create methods record the
            // real size.
            TexSize = new Size(0, 0);
        }
        public RenderBuffer(Device d, Size size)
            : this()
        {
            CreateBuffer(d, size);
        }
        public RenderBuffer(Device d, Size size, SlimDX.Direct3D9.Format f)
            : this()
        {
            CreateBuffer(d, size, f);
        }
        /// <summary>
        /// バッファ作成
        /// </summary>
        /// <param name="d"></param>
        /// <param name="size"></param>
        public void CreateBuffer(Device d, Size size)
        {
            CreateBuffer(d, size, SlimDX.Direct3D9.Format.A8R8G8B8);
        }
        /// <summary>
        /// バッファ作成
        /// </summary>
        /// <param name="d"></param>
        /// <param name="size"></param>
        /// <param name="f"></param>
        public void CreateBuffer(Device d, Size size, SlimDX.Direct3D9.Format f)
        {
            // Releases earlier surfaces first, so calling CreateBuffer again (for example after a
            // resize) does not leave the old default-pool resources alive.
            Dispose();
            // 描画先サーフェイス作成
            TargetTex = new Texture(d, size.Width, size.Height, 1, Usage.RenderTarget, f, Pool.Default);
            // The texture has one mip level, so level 0 is the whole image; Target and TargetTex
            // refer to the same memory and Dispose releases both.
            Target = TargetTex.GetSurfaceLevel(0);
            
            // デプス＆ステンシルサーフェイス作成
            // フォーマット固定(適当に作ると失敗するので)
            DepthStencilTex = new Texture(d, size.Width, size.Height, 1, Usage.DepthStencil, SlimDX.Direct3D9.Format.D24S8, Pool.Default);
            // The depth texture has the same width and height as the colour texture, because
            // Direct3D9 requires a depth surface bound with a render target to be at least as
            // large as that target.
            DepthStencil = DepthStencilTex.GetSurfaceLevel(0);

            Format = f;
            TexSize = size;
        }
        /// <summary>
        /// システムメモリ使用バッファ作成
        /// </summary>
        /// <param name="d"></param>
        /// <param name="size"></param>
        /// <param name="f"></param>
        /// <param name="u"></param>
        public void CreateSystemBuffer(Device d, Size size, SlimDX.Direct3D9.Format f,Usage u = Usage.None)
        {
            Dispose();
            // No depth-stencil is made here; the Dispose above left DepthStencil null, so
            // EnableDepthStencil reports false for a system buffer.
            TargetTex = new Texture(d, size.Width, size.Height, 1, u, f, Pool.SystemMemory);
            Target = TargetTex.GetSurfaceLevel(0);
            Format = f;
            TexSize = size;
        }
        /// <summary>
        /// PresentParameter からバックバッファとデプスステンシルを作成
        /// Device.GetBackBuffer() は操作できないので、
        /// 描画先を一時的に置換するときなど
        /// </summary>
        /// <param name="d"></param>
        public void CreateSurfaceBuffer(Device d, PresentParameters pp, bool lockable = true, bool depth = true)
        {
            Dispose();

            // The surface copies the back buffer's size, format and multisample settings so it can
            // stand in for the back buffer; with TargetTex null it cannot be bound as a texture.
            Target = Surface.CreateRenderTarget(d, pp.BackBufferWidth, pp.BackBufferHeight, pp.BackBufferFormat, pp.Multisample, pp.MultisampleQuality, lockable);
            TargetTex = null;

            // With depth false, DepthStencil stays null after Dispose, so EnableDepthStencil is
            // false and a caller binding this buffer gets no depth surface.
            if (depth)
            {
                DepthStencil = Surface.CreateDepthStencil(d, pp.BackBufferWidth, pp.BackBufferHeight, SlimDX.Direct3D9.Format.D24S8, pp.Multisample, pp.MultisampleQuality, false);
                DepthStencilTex = null;
            }

            Format = pp.BackBufferFormat;
            TexSize = new Size(pp.BackBufferWidth, pp.BackBufferHeight);
        }

        /// <summary>
        /// PresentParameter -> Size
        /// </summary>
        /// <param name="pp"></param>
        /// <returns></returns>
        public static Size PP_S(PresentParameters pp)
        {
            // Example: a 1280×720 back buffer gives Size(1280, 720), the same TexSize that
            // CreateSurfaceBuffer records.
            return new Size(pp.BackBufferWidth, pp.BackBufferHeight);
        }

        /// <summary>
        /// Copies references only, so both buffers then share the same surfaces; calling Dispose on
        /// either one releases them for the other as well.
        /// </summary>
        public void FromRenderBuffer(RenderBuffer buf)
        {
            Target = buf.Target;
            TargetTex = buf.TargetTex;
            DepthStencil = buf.DepthStencil;
            DepthStencilTex = buf.DepthStencilTex;
            Format = buf.Format;
            TexSize = buf.TexSize;
        }

        /// <summary>
        /// デバイスのサーフェイス表面をシステムメモリのサーフェイスにコピー .
        /// </summary>
        /// <param name="d">Device</param>
        /// <param name="fromDev">デバイス内のサーフェイス</param>
        /// <param name="toSys">システムサーフェイス(ロック中でないこと)</param>
        public static void CopyToSystemSurface(Device d, Surface fromDev, Surface toSys)
        {
            // GetRenderTargetData copies a render target into a system-memory surface of the same
            // size and format, e.g. from a CreateBuffer target into a CreateSystemBuffer target of
            // matching size.
            d.GetRenderTargetData(fromDev, toSys);
        }
        /// <summary>
        /// システムサーフェイスの内容をデバイス内のサーフェイスに反映 .
        /// </summary>
        /// <param name="d">Device</param>
        /// <param name="fromSys">システム表面 (コピー元)</param>
        /// <param name="toDev">デバイス内の表面 (格納先)</param>
        public static void UpdateToDeviceSurface(Device d, Surface fromSys, Surface toDev)
        {
            // UpdateSurface works in the other direction, from a system-memory surface into a
            // default-pool surface on the device.
            d.UpdateSurface(fromSys, toDev);
        }

        /// <summary>
        /// Each resource is nulled after it is disposed, so Dispose may run more than once and the
        /// Create methods can call it unconditionally. Each surface from GetSurfaceLevel is
        /// released before its texture.
        /// </summary>
        public void Dispose()
        {
            if (Target != null)
            {
                Target.Dispose();
                Target = null;
            }
            if (TargetTex != null)
            {
                TargetTex.Dispose();
                TargetTex = null;
            }
            if (DepthStencil != null)
            {
                DepthStencil.Dispose();
                DepthStencil = null;
            }
            if (DepthStencilTex != null)
            {
                DepthStencilTex.Dispose();
                DepthStencilTex = null;
            }
        }
    }

    /// <summary>
    /// マルチレンダーターゲット用のバッファセット.
    /// </summary>
    class MultiRenderBuffer : IDisposable
    {
        /// <summary>
        /// Slot 0 is the default buffer; slot n + 1 is used while the manager's MultiRenderTarget
        /// is n.
        /// </summary>
        public RenderBuffer[] Buffer;
        /// <summary>
        /// すべての RenderBuffer が正常であることが確認されていれば Managed = true
        /// </summary>
        public bool Managed;
        /// <summary>
        /// 描画バッファのフォーマット .
        /// </summary>
        public SlimDX.Direct3D9.Format Format;

        public MultiRenderBuffer(int c = 0)
        {
            Initialize(c);
        }
        /// <summary>
        /// 自動生成(テクスチャからの生成、復元)
        /// </summary>
        /// <param name="manager">各種情報アクセス用</param>
        /// <param name="restore">コンスト時に Restore する場合 true</param>
        public MultiRenderBuffer(D3DManager manager, SlimDX.Direct3D9.Format f = SlimDX.Direct3D9.Format.A8R8G8B8, bool restore = true)
        {
            // Starts with an empty array and hands this object, the format and the restore flag to
            // the manager's UpdateMultiRenderBuffer; Format is assigned only after that call
            // returns.
            Initialize(0);
            manager.UpdateMultiRenderBuffer(this, f, restore);
            Format = f;
        }

        public void Initialize(int count)
        {
            Buffer = new RenderBuffer[count];
        }

        /// <summary>
        /// Disposes and nulls each slot but keeps the array length, so the same slots can be filled
        /// again without calling Initialize.
        /// </summary>
        public void Dispose()
        {
            for (int i = 0; i < Buffer.Length; i++)
            {
                if (Buffer[i] != null)
                {
                    Buffer[i].Dispose();
                    Buffer[i] = null;
                }
            }
        }

        /// <summary>
        /// 描画バッファの取得 .
        /// パスの最後用に D3DManager::MultiRenderTarget の値を増やさない。
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="buf"></param>
        /// <returns>MultiRenderBuffer 配列中のどのバッファを参照したか .
        /// 例)No.0 バッファなら 0,No3.バッファなら 3  .
        ///失敗時(null の場合等) は -1</returns>
        public int GetBuffer(D3DManager manager, out RenderBuffer buf)
        {
            // Example: with multi-render on and MultiRenderTarget = 2, no = 3; with 4 slots, slot
            // 3 is returned, and with 3 slots it falls back to slot 0. MultiRenderTarget = -1 also
            // gives slot 0. An empty array yields -1 and a null buf.
            buf = null;
            int rt = -1;

            bool defset = true;
            if (manager.IsMultiRender)
            {
                int no = manager.MultiRenderTarget + 1;
                if (0 <= no && no < Buffer.Length)
                {
                    buf = Buffer[no];
                    rt = no;
                    defset = false;
                }
            }
            if (defset)
            {
                if (Buffer.Length > 0)
                {
                    buf = Buffer[0];
                    rt = 0;
                }
            }
            return rt;
        }
        /// <summary>
        /// 描画バッファの取得
        /// </summary>
        /// <param name="manager"></param>
        /// <returns>取得失敗時は null</returns>
        public RenderBuffer GetBuffer(D3DManager manager)
        {
            RenderBuffer ret;
            GetBuffer(manager, out ret);
            return ret;
        }

        /// <summary>
        /// レンダーターゲットを設定
        /// </summary>
        /// <param name="manager"></param>
        /// <returns>MultiRenderBuffer 配列中のどのバッファを参照したか .
        /// 例)No.0 バッファなら 0,No3.バッファなら 3  .
        ///失敗時(null の場合等) は -1</returns>
        public int SetRenderTarget(D3DManager manager)
        {
            // Unlike GetBuffer, this checks for a null array; in that case and for an empty one it
            // returns -1 without changing the render target.
            if (Buffer == null || Buffer.Length == 0)
                return -1;

            int no = 0;
            bool defset = true;
            if (manager.IsMultiRender)
            {
                no = manager.MultiRenderTarget + 1;
                if (0 <= no && no < Buffer.Length)
                {
                    // Binds the chosen slot's colour and depth surfaces together through the
                    // manager, passing its DepthStencil even when that is null.
                    manager.ChangeRenderTarget(Buffer[no].Target, Buffer[no].DepthStencil);
                    defset = false;
                }
            }
            if (defset)
            {
                no = 0;
                manager.ChangeRenderTarget(Buffer[0].Target, Buffer[0].DepthStencil);
            }
            return no ;
        }
    }
}
