/*
 * Creates and owns the color render-target textures and surfaces for a RENDERCOLORTARGET
 * parameter, and serves as the base of MMEOffscreenRenderTarget. Single mode keeps one
 * Texture/RenderTarget pair. Multi mode keeps per-viewport arrays and also publishes entry 0
 * through that pair. Both public creation methods first release what exists and then size each
 * texture through the private CreateRenderTarget overload. GetRenderTarget chooses which pair to
 * bind from the manager's multi-render state.
 */
using System;
using System.Collections.Generic;
using DXU = SlimDX.Direct3D9;
using DXX = SlimDX;

namespace MMEEffectClass
{
    /// <summary>
    /// レンダーターゲットに指定するテクスチャ
    /// </summary>
    class MMERenderTarget : MMEGenerateTexture
    {
        #region SemanticTable
        static private Dictionary<string, int> m_semanticTable;
        static public new Dictionary<string, int> SemanticTable
        {
            get{
                if (m_semanticTable == null) {
                    // Built from the enum on the first read, mapping RENDERCOLORTARGET to 0, and
                    // then cached for every instance.
                    m_semanticTable = CreateSemanticTable(Enum.GetNames(typeof(Semantics)), (name) => (int)Enum.Parse(typeof(Semantics), name));
                }
                return m_semanticTable;
            }
        }
        #endregion

        public enum Semantics
        {
            RENDERCOLORTARGET
        }

        /// <summary>
        /// セマンティック
        /// </summary>
        public Semantics SemanticType { get; set; }

        /// <summary>
        /// レンダーターゲットバッファ
        /// </summary>
        public DXU.Surface RenderTarget { get; set; }

        /// <summary>
        /// マルチレンダーテクスチャ
        /// </summary>
        public DXU.BaseTexture[] MultiRenderTextures { get; set; }

        /// <summary>
        /// マルチレンダーターゲット
        /// </summary>
        public DXU.Surface[] MultiRenderTargets { get; set; }

        /// <summary>
        /// マルチレンダーターゲット使用
        /// </summary>
        public bool IsMulti
        {
            get
            {
                // Multi mode is signalled only by MultiRenderTargets being non-null; the texture
                // array is not checked.
                if (MultiRenderTargets == null) {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        /// <param name="ef">このクラスが属するエフェクトインスタンス</param>
        public MMERenderTarget(DXU.Effect ef)
            : base(ef)
        {
            // A8R8G8B8 is both the starting format and the recorded default.
            TextureFormat = DXU.Format.A8R8G8B8;
            DefaultTextureFormat = TextureFormat;
            MultiRenderTextures = null;
            MultiRenderTargets = null;
        }

        /// <summary>
        /// エフェクトハンドルから初期化
        /// </summary>
        /// <param name="ef">このクラスが属するエフェクトインスタンス</param>
        /// <param name="h">エフェクトハンドル</param>
        public MMERenderTarget(DXU.Effect ef, DXU.EffectHandle h)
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
            // Upper-casing lets "RenderColorTarget" parse. An unmatched string leaves SemanticType
            // at its default, and the method still returns true.
            if(Enum.TryParse(Semantic.ToUpper(), out s)) {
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
        public void GetRenderTarget(SDXLib.D3DManager manager, out DXU.BaseTexture t, out DXU.Surface s)
        {
            t = null;
            s = null;
            bool check = true;
            if (manager.IsMultiRender && IsMulti) {
                // The selected entry is MultiRenderTarget + 1. With three entries, the values -1,
                // 0 and 1 pick entries 0, 1 and 2, and any other value falls back to the single
                // pair below.
                int idx = manager.MultiRenderTarget + 1;
                if (0 <= idx && idx < MultiRenderTargets.Length) {
                    t = MultiRenderTextures[idx];
                    s = MultiRenderTargets[idx];
                    check = false;
                }
            }
            // This is the single-mode result and also the fallback; after CreateMultiRenderTarget,
            // it is entry 0 of the arrays.
            if (check) {
                t = this.Texture;
                s = this.RenderTarget;
            }
        }

        /// <summary>
        /// レンダーターゲット生成
        /// </summary>
        /// <param name="d">D3Dデバイス</param>
        /// <param name="size">ビューポートサイズ</param>
        /// <param name="tex">レンダーターゲットに指定するテクスチャ</param>
        /// <param name="s">レンダーターゲットに指定するサーフェイス</param>
        private void CreateRenderTarget(DXU.Device d, System.Drawing.Size size, out DXU.BaseTexture tex, out DXU.Surface s)
        {
            int w, h;
            // A viewport-relative size is truncated toward zero, so 800x600 at ratio 0.25 gives
            // 200x150, and a width of 803 also gives 200.
            if (EnableViewportRatio) {
                w = (int)(size.Width * ViewportRatio.X);
                h = (int)(size.Height * ViewportRatio.Y);
            }
            else {
                w = Width;
                h = Height;
            }
            // The texture is created in the default pool with render-target usage; a null texture
            // leaves s null.
            tex = CreateTexture(d, ResourceType, Miplevels, DXU.Usage.RenderTarget, TextureFormat, DXU.Pool.Default, w, h);
            s = null;
            if (tex != null) {
                // Level 0 is the surface the device renders into.
                s = (tex as DXU.Texture).GetSurfaceLevel(0);
            }
        }

        /// <summary>
        /// レンダーターゲット生成
        /// </summary>
        /// <param name="d">D3Dデバイス</param>
        /// <param name="viewport">ビューポートサイズ</param>
        /// <returns>true:成功, false:失敗</returns>
        public bool CreateRenderTarget(DXU.Device d, System.Drawing.Size viewport)
        {
            // Volume and cube types are rejected before the release, so an existing target is
            // kept.
            if (ResourceType == TextureType.Tex3D || ResourceType == TextureType.TexCube) {
                return false;
            }
            ReleaseRenderTarget();  // 解放しておく

            DXU.BaseTexture tex;
            DXU.Surface s;
            CreateRenderTarget(d, viewport, out tex, out s);
            // Both are assigned even on failure, which leaves Texture and RenderTarget null
            // alongside the false result.
            Texture = tex;
            RenderTarget = s;

            if (tex == null) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// レンダーターゲット生成(マルチレンダーターゲット用)
        /// </summary>
        /// <param name="d">D3Dデバイス</param>
        /// <param name="viewports">ビューポートサイズ配列</param>
        /// <returns></returns>
        public bool CreateMultiRenderTarget(DXU.Device d, System.Drawing.Size[] viewports)
        {
            if (ResourceType == TextureType.Tex3D || ResourceType == TextureType.TexCube) {
                return false;
            }
            ReleaseRenderTarget();  // 解放しておく

            // The arrays are sized to the viewports, one entry each in the same order. Failed
            // entries stay null, and true is still returned.
            MultiRenderTextures = new DXU.BaseTexture[viewports.Length];
            MultiRenderTargets = new DXU.Surface[viewports.Length];
            for (int i = 0; i < viewports.Length; i++) {
                DXU.BaseTexture tex;
                DXU.Surface s;
                CreateRenderTarget(d, viewports[i], out tex, out s);
                MultiRenderTextures[i] = tex;
                MultiRenderTargets[i] = s;
            }

            // Entry 0 is shared with the single pair, so both views refer to the same objects.
            // With no viewports, the pair stays as the release left it.
            if (MultiRenderTextures.Length != 0) {
                Texture = MultiRenderTextures[0];
                RenderTarget = MultiRenderTargets[0];
            }

            return true;
        }

        /// <summary>
        /// レンダーターゲットの解放
        /// </summary>
        public void ReleaseRenderTarget()
        {
            // Entry 0 is also Texture and RenderTarget, so those are only set to null after the
            // loop rather than disposed a second time.
            if (IsMulti) {
                for (int i = 0; i < MultiRenderTargets.Length; i++) {
                    if (MultiRenderTargets[i] != null) {
                        MultiRenderTargets[i].Dispose();
                        MultiRenderTargets[i] = null;
                        MultiRenderTargets[i] = null;
                    }
                    if (MultiRenderTextures[i] != null) {
                        MultiRenderTextures[i].Dispose();
                        MultiRenderTextures[i] = null;
                        MultiRenderTextures[i] = null;
                    }
                }
                RenderTarget = null;
                Texture = null;
                MultiRenderTargets = null;
                MultiRenderTextures = null;
            }
            else {
                // Single mode disposes the surface first, and the base class then releases the
                // texture.
                if (RenderTarget != null) {
                    RenderTarget.Dispose();
                    RenderTarget = null;
                }
                ReleaseTexture();
            }
        }
    }
}
