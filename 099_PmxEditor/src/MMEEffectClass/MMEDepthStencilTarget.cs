/*
 * Creates and owns the depth-stencil textures and surfaces for a RENDERDEPTHSTENCILTARGET
 * parameter. It has two modes. CreateSurface fills a single Texture/DepthStencil pair, while
 * CreateMultiSurface fills parallel per-viewport arrays and also exposes their first entry through
 * that pair. Both routes size and build each buffer through the CreateSurface overload with out
 * parameters, and both first free what already exists through ReleaseSurface. GetDepthStencil then
 * picks which pair to bind from the manager's multi-render state.
 */
using System;
using System.Collections.Generic;
using DXU = SlimDX.Direct3D9;
using DXX = SlimDX;

namespace MMEEffectClass
{
    /// <summary>
    /// デプスバッファ
    /// </summary>
    class MMEDepthStencilTarget : MMEGenerateTexture
    {
        #region SemanticTable
        static private Dictionary<string, int> m_semanticTable;
        static public new Dictionary<string, int> SemanticTable
        {
            get{
                if (m_semanticTable == null) {
                    // Built from the enum on the first read, mapping RENDERDEPTHSTENCILTARGET to
                    // 0; later reads return the cached table.
                    m_semanticTable = CreateSemanticTable(Enum.GetNames(typeof(Semantics)), (name) => (int)Enum.Parse(typeof(Semantics), name));
                }
                return m_semanticTable;
            }
        }
        #endregion

        public enum Semantics
        {
            RENDERDEPTHSTENCILTARGET
        }

        /// <summary>
        /// セマンティック
        /// </summary>
        public Semantics SemanticType { get; set; }

        /// <summary>
        /// レンダーターゲットバッファ
        /// </summary>
        public DXU.Surface DepthStencil { get; set; }

        /// <summary>
        /// マルチデプスステンシル
        /// </summary>
        public DXU.Surface[] MultiDepthStencils { get; set; }

        /// <summary>
        /// マルチデプステクスチャ
        /// </summary>
        public DXU.BaseTexture[] MultiDepthTextures { get; set; }

        /// <summary>
        /// マルチレンダーターゲット使用
        /// </summary>
        public bool IsMulti
        {
            get
            {
                // Multi mode is detected only by MultiDepthStencils being non-null, so an empty
                // array created from zero viewports still counts as multi.
                if (MultiDepthStencils == null) {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        /// <param name="ef">このクラスが属するエフェクトインスタンス</param>
        public MMEDepthStencilTarget(DXU.Effect ef)
            : base(ef)
        {
            TextureFormat = DXU.Format.D24S8;
            DefaultTextureFormat = TextureFormat;
            MultiDepthStencils = null;
            MultiDepthTextures = null;
        }

        /// <summary>
        /// エフェクトハンドルから初期化
        /// </summary>
        /// <param name="ef">このクラスが属するエフェクトインスタンス</param>
        /// <param name="h">エフェクトハンドル</param>
        public MMEDepthStencilTarget(DXU.Effect ef, DXU.EffectHandle h)
            : this(ef)
        {
            FromHandle(h);
        }

        /// <summary>
        /// エフェクトハンドルから初期化
        /// </summary>
        /// <param name="h">エフェクトハンドル</param>
        /// <returns>true:成功, false:失敗</returns>
        public override bool FromHandle(DXU.EffectHandle h)
        {
            if (!base.FromHandle(h)) {
                return false;
            }

            Semantics s;
            if (Enum.TryParse(Semantic.ToUpper(), out s)) {
                SemanticType = s;
            }

            return true;
        }

        /// <summary>
        /// 描画対象判別
        /// </summary>
        /// <param name="manager">DirectX管理クラス</param>
        /// <param name="t">レンダーターゲットに指定するテクスチャ</param>
        /// <param name="s">レンダーターゲットに指定するサーフェイス</param>
        public void GetDepthStencil(SDXLib.D3DManager manager, out DXU.BaseTexture t, out DXU.Surface s)
        {
            t = null;
            s = null;
            bool check = true;
            // The array index is the manager's MultiRenderTarget plus one: -1 selects entry 0 and
            // 0 selects entry 1. With two entries, a value of 1 gives index 2, which is out of
            // range, so the single pair is used instead.
            if (manager.IsMultiRender && IsMulti) {
                int idx = manager.MultiRenderTarget + 1;
                if (0 <= idx && idx < MultiDepthStencils.Length) {
                    t = MultiDepthTextures[idx];
                    s = MultiDepthStencils[idx];
                    check = false;
                }
            }
            // This is the fallback when multi mode is off or the index is out of range; after
            // CreateMultiSurface, this pair is entry 0 of the arrays.
            if (check) {
                t = this.Texture;
                s = this.DepthStencil;
            }
        }

        /// <summary>
        /// サーフェイス生成
        /// </summary>
        /// <param name="d">D3Dデバイス</param>
        /// <param name="size">ビューポートサイズ</param>
        /// <param name="tex">レンダーターゲットに指定するテクスチャ</param>
        /// <param name="s">レンダーターゲットに指定するサーフェイス</param>
        /// <returns>true:成功, false:失敗</returns>
        public bool CreateSurface(DXU.Device d, System.Drawing.Size size, out DXU.BaseTexture tex, out DXU.Surface s)
        {
            int w, h;
            // With a viewport ratio, the size follows the viewport and is truncated, so 1281x720
            // at ratio 0.5 gives 640x360. Otherwise the fixed Width and Height are used.
            if (EnableViewportRatio) {
                w = (int)(size.Width * ViewportRatio.X);
                h = (int)(size.Height * ViewportRatio.Y);
            }
            else {
                w = Width;
                h = Height;
            }
            tex = CreateTexture(d, ResourceType, Miplevels, DXU.Usage.DepthStencil, TextureFormat, DXU.Pool.Default, w, h);
            s = null;
            if (tex != null) {
                // Level 0 of the texture is the surface handed out as the depth-stencil; when
                // CreateTexture returns null, the surface stays null as well.
                s = (tex as DXU.Texture).GetSurfaceLevel(0);
            }
            // Returns true even when no texture was made, so callers test tex instead.
            return true;
        }

        /// <summary>
        /// デプスバッファ生成
        /// </summary>
        /// <param name="d">D3Dデバイス</param>
        /// <param name="viewport">ビューポートサイズ</param>
        /// <returns>true:成功, false:失敗</returns>
        public bool CreateSurface(DXU.Device d, System.Drawing.Size viewport)
        {
            // Volume and cube types are refused before anything is released, so an existing buffer
            // survives the rejected call.
            if (ResourceType == TextureType.Tex3D || ResourceType == TextureType.TexCube) {
                return false;
            }
            ReleaseSurface();

            DXU.BaseTexture tex;
            DXU.Surface s;
            CreateSurface(d, viewport, out tex, out s);
            Texture = tex;
            DepthStencil = s;

            // Texture and DepthStencil are assigned even when creation failed, which leaves both
            // null alongside the false result.
            if (tex == null) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// デプスバッファ生成(マルチレンダーターゲット用)
        /// </summary>
        /// <param name="d">D3Dデバイス</param>
        /// <param name="viewports">ビューポートサイズ配列</param>
        /// <returns>true:成功, false:失敗</returns>
        public bool CreateMultiSurface(DXU.Device d, System.Drawing.Size[] viewports)
        {
            if (ResourceType == TextureType.Tex3D || ResourceType == TextureType.TexCube) {
                return false;
            }
            ReleaseSurface();

            // One texture and one surface are created per viewport, in the same order. Entries
            // whose creation failed stay null, and the method still returns true.
            MultiDepthTextures = new DXU.BaseTexture[viewports.Length];
            MultiDepthStencils = new DXU.Surface[viewports.Length];
            for (int i = 0; i < viewports.Length; i++) {
                DXU.BaseTexture tex;
                DXU.Surface s;
                CreateSurface(d, viewports[i], out tex, out s);
                MultiDepthTextures[i] = tex;
                MultiDepthStencils[i] = s;
            }

            // Entry 0 doubles as Texture and DepthStencil, so code that uses the single pair sees
            // the first viewport's buffer; the same objects are then held in two places.
            if (MultiDepthTextures.Length != 0) {
                Texture = MultiDepthTextures[0];
                DepthStencil = MultiDepthStencils[0];
            }

            return true;
        }

        /// <summary>
        /// サーフェイスの解放
        /// </summary>
        public void ReleaseSurface()
        {
            // In multi mode, Texture and DepthStencil refer to entry 0, so after the loop they are
            // only set to null rather than disposed a second time.
            if (IsMulti) {
                for (int i = 0; i < MultiDepthStencils.Length; i++) {
                    if (MultiDepthStencils[i] != null) {
                        MultiDepthStencils[i].Dispose();
                    }
                    MultiDepthStencils[i] = null;
                    MultiDepthStencils[i] = null;
                    if (MultiDepthTextures[i] != null) {
                        MultiDepthTextures[i].Dispose();
                    }
                    MultiDepthTextures[i] = null;
                    MultiDepthTextures[i] = null;
                }
                MultiDepthStencils = null;
                MultiDepthTextures = null;
                DepthStencil = null;
                Texture = null;
            }
            else {
                // Single mode disposes the surface before the base class releases the texture that
                // the surface came from.
                if (DepthStencil != null) {
                    DepthStencil.Dispose();
                    DepthStencil = null;
                }
                ReleaseTexture();
            }
        }
    }
}
