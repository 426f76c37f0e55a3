/*
 * Interleaves several equally sized data textures into one destination texture with a single
 * point-list draw. The embedded effect's vertex shader reads one texel, at the UV's xy, from the
 * source that the UV's z (0–3) selects; the pixel shader writes that value unchanged at the
 * point's position. The constructor builds c × Packs vertices once, placing element i of source k
 * at destination index i × Packs + k. Their UVs are laid out for a GetTexSize(c) source and their
 * positions for a GetTexSize(c × Packs) destination. Pack binds the sources to tex0–tex3 and draws
 * every point into the given target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SlimDX;
using SlimDX.Direct3D9;

namespace SDXLib
{
    /// <summary>
    /// 複数のデータテクスチャを1枚のテクスチャにパックする
    /// </summary>
    class DataTexturePacker : IDisposable
    {
        /// <summary>
        /// The number of sources interleaved; its value multiplies the element count.
        /// </summary>
        public enum PackCount
        {
            P2 = 2,
            P4 = 4,
        }

        /// <summary>
        /// シェーダーコード 宣言等は変更禁止
        /// </summary>
        private const string efText =
            @"
texture	tex0;
sampler samp0 = sampler_state
{
    Texture = <tex0>;
    MinFilter = Point;
    MagFilter = Point;
    MipFilter = None;    
    AddressU = Clamp;
    AddressV = Clamp;
};
texture	tex1;
sampler samp1 = sampler_state
{
    Texture = <tex1>;
    MinFilter = Point;
    MagFilter = Point;
    MipFilter = None;    
    AddressU = Clamp;
    AddressV = Clamp;
};
texture	tex2;
sampler samp2 = sampler_state
{
    Texture = <tex2>;
    MinFilter = Point;
    MagFilter = Point;
    MipFilter = None;    
    AddressU = Clamp;
    AddressV = Clamp;
};
texture	tex3;
sampler samp3 = sampler_state
{
    Texture = <tex3>;
    MinFilter = Point;
    MagFilter = Point;
    MipFilter = None;    
    AddressU = Clamp;
    AddressV = Clamp;
};

struct vOut {
    float4 Pos      : POSITION;
    float4 Data     : TEXCOORD0;
};

vOut VS(float4 p : POSITION, float4 uv : TEXCOORD0)
{
    vOut v = (vOut)0;
    v.Pos = p;

    if(uv.z == 0) {
        v.Data = tex2Dlod(samp0, float4(uv.xy, 0, 0));
    }
    else if(uv.z == 1) {
        v.Data = tex2Dlod(samp1, float4(uv.xy, 0, 0));
    }
    else if(uv.z == 2) {
        v.Data = tex2Dlod(samp2, float4(uv.xy, 0, 0));
    }
    else if(uv.z == 3) {
        v.Data = tex2Dlod(samp3, float4(uv.xy, 0, 0));
    }

    return v;
}

float4 PS(float4 data : TEXCOORD0) : COLOR
{
    return data;
}

technique ef {
	pass p0 {
		VertexShader = compile vs_3_0 VS();
		PixelShader = compile ps_3_0 PS();
	}
}
";

        /// <summary>
        /// テクスチャパック数
        /// </summary>
        public PackCount Packs { get; private set; }

        /// <summary>
        /// データ数
        /// </summary>
        public int DataCount { get; private set; }

        /// <summary>
        /// パック用シェーダー
        /// </summary>
        private Effect m_ef;
        /// <summary>
        /// True when the effect was created here; only then is it disposed and registered with the
        /// manager.
        /// </summary>
        private bool m_innerEffect;
        /// <summary>
        /// Cached parameter handles for tex0–tex3, in sampler order.
        /// </summary>
        private EffectHandle[] m_hTex;
        private VertexBuffer m_vb;
        private VertexDeclaration m_decl;

        /// <summary>
        /// パック用シェーダーの作成
        /// </summary>
        public static Effect CreateEffect(Device d)
        {
            return Effect.FromString(d, efText, ShaderFlags.None);
        }

        /// <param name="c">データ数</param>
        /// <param name="ef">パック用のシェーダー 指定がない場合はつくる</param>
        public DataTexturePacker(Device d, int c, PackCount packs = PackCount.P2, Effect ef = null)
        {
            this.Packs = packs;
            this.DataCount = c;
            // With no data, no GPU objects are created; Pack then returns at once and Dispose
            // finds nothing to release.
            if (c <= 0) return;

            if (ef == null)
            {
                m_ef = CreateEffect(d);
                m_innerEffect = true;
            }
            else
            {
                m_ef = ef;
            }

            //ハンドルのキャッシュ
            m_hTex = new EffectHandle[4];
            m_hTex[0] = m_ef.GetParameter(null, "tex0");
            m_hTex[1] = m_ef.GetParameter(null, "tex1");
            m_hTex[2] = m_ef.GetParameter(null, "tex2");
            m_hTex[3] = m_ef.GetParameter(null, "tex3");

            //VertexLayout
            m_decl = VertexLayout.Declaration(d);

            //分割数を掛けた結果の最大数値の座標を利用する
            int cAll = c * (int)packs;
            // Positions address the destination. For c = 20 with P2, cAll = 40 fits an 8×8 target,
            // so vertices 0..39 sit on pixels 0..39 in row-major order.
            var pos = DataTexture.GetVertexPositions(cAll, DataTexture.GetTexSize(cAll));
            //UVを使うのは座標にあてはめた値
            var uv = DataTexture.GetUVPositions(c, DataTexture.GetTexSize(c));
            // UVs address a source sized for c alone (20 → 8×8), so uv[i] is the centre of source
            // texel i.
            var vd = new VertexLayout[pos.Length];
            if (packs == PackCount.P2)
            {
                // Vertex 2i reads source 0 and vertex 2i + 1 reads source 1 at the same texel; for
                // example, i = 3 fills destination pixels 6 and 7. The shader compares z exactly,
                // so it must stay 0, 1, 2 or 3.
                for (int i = 0, j = 0; i < uv.Length; i++, j += 2)
                {
                    vd[j] = new VertexLayout()
                    {
                        Pos = pos[j],
                        UV = new Vector4(uv[i].X, uv[i].Y, 0.0f, 0.0f)
                    };

                    vd[j + 1] = new VertexLayout()
                    {
                        Pos = pos[j + 1],
                        UV = new Vector4(uv[i].X, uv[i].Y, 1.0f, 0.0f)
                    };
                }
            }
            else if (packs == PackCount.P4)
            {
                // Same pattern with four sources: element i of source k lands at destination index
                // 4i + k.
                for (int i = 0, j = 0; i < uv.Length; i++, j += 4)
                {
                    vd[j] = new VertexLayout()
                    {
                        Pos = pos[j],
                        UV = new Vector4(uv[i].X, uv[i].Y, 0.0f, 0.0f)
                    };

                    vd[j + 1] = new VertexLayout()
                    {
                        Pos = pos[j + 1],
                        UV = new Vector4(uv[i].X, uv[i].Y, 1.0f, 0.0f)
                    };

                    vd[j + 2] = new VertexLayout()
                    {
                        Pos = pos[j + 2],
                        UV = new Vector4(uv[i].X, uv[i].Y, 2.0f, 0.0f)
                    };

                    vd[j + 3] = new VertexLayout()
                    {
                        Pos = pos[j + 3],
                        UV = new Vector4(uv[i].X, uv[i].Y, 3.0f, 0.0f)
                    };
                }
            }

            // 28 bytes per vertex (float3 + float4) times every interleaved point, in the managed
            // pool.
            m_vb = new VertexBuffer(d, VertexLayout.StrideSize * cAll, SlimDX.Direct3D9.Usage.None, VertexFormat.None, Pool.Managed);
            BufferProc.SetVertexData(m_vb, vd);
        }

        private void ReleaseEffect()
        {
            // The handles are disposed whether or not the effect is owned, but an effect supplied
            // by the caller is left alive.
            if (m_hTex != null)
            {
                for (int i = 0; i < m_hTex.Length; i++)
                {
                    if (m_hTex[i] != null)
                    {
                        m_hTex[i].Dispose();
                        m_hTex[i] = null;
                    }
                }
            }

            if (m_innerEffect)
            {
                if (m_ef != null)
                {
                    m_ef.Dispose();
                    m_ef = null;
                }
            }
        }


        /// <summary>
        /// パック
        /// </summary>
        public void Pack(Device d, RenderBuffer dst, params RenderBuffer[] srcs)
        {
            if (DataCount <= 0) return;

            // For positions and UVs to line up, dst should be a GetTexSize(DataCount × Packs)
            // square and each source a GetTexSize(DataCount) square. dst stays bound afterwards.
            d.SetRenderTarget(0, dst.Target);
            d.DepthStencilSurface = dst.DepthStencil;
            d.Clear(ClearFlags.Target, new Color4(0, 0, 0, 0), 0, 0);

            d.SetStreamSource(0, m_vb, 0, VertexLayout.StrideSize);
            d.VertexDeclaration = m_decl;

            //描画状態設定
            var tZBuf = d.GetRenderState<bool>(RenderState.ZEnable);
            d.SetRenderState(RenderState.ZEnable, false);
            var tAlpha = d.GetRenderState<bool>(RenderState.AlphaBlendEnable);
            d.SetRenderState(RenderState.AlphaBlendEnable, false);
            // Same state as DataTexture.Draw: no depth test, no blending and one-pixel points; the
            // point size is not restored.
            d.SetRenderState(RenderState.PointSize, 1.0f);

            //テクスチャ設定
            int texMax = Math.Min(srcs.Length, m_hTex.Length);
            for (int i = 0; i < texMax; i++)
            {
                m_ef.SetTexture(m_hTex[i], srcs[i].TargetTex);
            }
            m_ef.Technique = "ef";

            {
                //描画
                int passNum = m_ef.Begin();
                for (int p = 0; p < passNum; p++)
                {
                    m_ef.BeginPass(p);
                    // Draws every interleaved point, DataCount × Packs in all.
                    d.DrawPrimitives(PrimitiveType.PointList, 0, DataCount * (int)Packs);
                    m_ef.EndPass();
                }
            }
            //描画終了
            m_ef.End();

            //描画状態リストア
            d.SetRenderState(RenderState.ZEnable, tZBuf);
            d.SetRenderState(RenderState.AlphaBlendEnable, tAlpha);
        }

        /// <summary>
        /// マネージャーに登録
        /// </summary>
        public void RegisterManager(D3DManager manager)
        {
            // A caller-supplied effect is not registered here.
            if (m_innerEffect)
            {
                manager.RestoreManager.AppendEffect(m_ef);
            }
        }
        /// <summary>
        /// マネージャーの登録解除
        /// </summary>
        public void UnRegisterManager(D3DManager manager)
        {
            if (m_innerEffect)
            {
                manager.RestoreManager.RemoveEffect(m_ef);
            }
        }

        public void Dispose()
        {
            // Disposes the declaration and the vertex buffer, then the handles and, if it is
            // owned, the effect.
            if (m_decl != null)
            {
                m_decl.Dispose();
                m_decl = null;
            }

            if (m_vb != null)
            {
                m_vb.Dispose();
                m_vb = null;
            }

            ReleaseEffect();
        }

        internal struct VertexLayout
        {
            public Vector3 Pos;
            public Vector4 UV;

            /// <summary>
            /// Set once in the static constructor from the element offsets: Float3 at 0 and Float4
            /// at 12, giving 28.
            /// </summary>
            public static int StrideSize { get; private set; }
            public static VertexElement[] Elements { get; private set; }
            static VertexLayout()
            {
                var elements = new List<VertexElement>();
                int sOff = 0;
                // Position and TEXCOORD0 match the vertex shader's inputs; the UV is a float4 so
                // that z can carry the source index.
                elements.Add(new VertexElement(0, (short)sOff, DeclarationType.Float3, DeclarationMethod.Default, DeclarationUsage.Position, 0));
                sOff += Vector3.SizeInBytes;
                elements.Add(new VertexElement(0, (short)sOff, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 0));
                sOff += Vector4.SizeInBytes;
                elements.Add(VertexElement.VertexDeclarationEnd);

                Elements = elements.ToArray();
                StrideSize = sOff;
            }

            public static VertexDeclaration Declaration(Device d)
            {
                // Each call creates a new declaration that the caller must dispose; the packer
                // disposes its own in Dispose.
                return new VertexDeclaration(d, VertexLayout.Elements);
            }
        }
    }
}
