/*
 * Renders two Vector4 values per item into a pair of float render targets and reads them back on
 * the CPU. The targets are BufferF1 and BufferF2, one texel per item. InitializeBuffer, called
 * directly or from a constructor, must run first. It sizes the targets from the item count and
 * creates a packer plus a system-memory copy of Buffer. Draw then writes points into F1 and F2, in
 * one multi-target pass when the device supports two simultaneous targets or in two single-target
 * passes otherwise, and hands them with Buffer to the packer. Buffer is copied to system memory,
 * where GetData locks it and returns values in pairs.
 */
using SlimDX;
using SlimDX.Direct3D9;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace SDXLib
{
    class DataTextureDual : IDisposable
    {
        /// <summary>
        /// Created by InitializeBuffer with PackCount.P2 and released separately from the render
        /// buffers, in ReleasePacker.
        /// </summary>
        DataTexturePacker m_pack = null;
        RenderBuffer m_dataBuf = null;
        /// <summary>
        /// Scratch readback array of 2 × DataCount vectors, reused by GetData(Float4x2[], int) only
        /// when the requested size matches it exactly.
        /// </summary>
        public Vector4[] m_buf;
        DataTextureVertexBuffer m_vb = null;
        /// <summary>
        /// Whether ReleaseBuffer disposes m_vb; forced to false when no vertex buffer was given, so
        /// a borrowed buffer is left alone.
        /// </summary>
        bool m_vb_del;
        

        public bool IsPack { get; set; }
        public RenderBuffer Buffer { get; private set; }
        public RenderBuffer BufferF1 { get; private set; }
        public RenderBuffer BufferF2 { get; private set; }
        public int DataCount { get; private set; }
        /// <summary>
        /// Reciprocal of Buffer's side length; a 64-texel buffer gives 0.015625.
        /// </summary>
        public float UnitOffset { get; private set; }
        public bool BufCopyAtDraw { get; set; }
        /// <summary>
        /// True only when the device can bind at least two render targets at once; Draw also needs
        /// a multi-target technique to use it.
        /// </summary>
        public bool EnableMultiRender { get; private set; }

        public DataTextureDual()
        {
            IsPack = true; // true
            BufCopyAtDraw = true;
        }
        public DataTextureDual(Device d, int c, DataTextureVertexBuffer vb, bool vb_del = true)
            : this()
        {
            InitializeBuffer(d, c, vb, vb_del);
        }
        public DataTextureDual(Device d, Effect efPacker, int c, DataTextureVertexBuffer vb, bool vb_del = true)
            : this()
        {
            InitializeBuffer(d, efPacker, c, vb, vb_del);
        }
        public void InitializeBuffer(Device d, int c, DataTextureVertexBuffer vb, bool vb_del = true) { InitializeBuffer(d, null, c, vb, vb_del); }
        public void InitializeBuffer(Device d, Effect efPacker, int c, DataTextureVertexBuffer vb, bool vb_del = true)
        {
            // Frees buffers from any earlier initialization. The old vertex buffer is disposed
            // according to the old m_vb_del, before the new one is stored.
            ReleaseBuffer();

            DataCount = c;
            // With zero or negative counts all buffers stay null, so Draw and the position and UV
            // getters return early.
            if (c <= 0) return;

            int bufSize, fSize;
            // Buffer holds two texels per item, while each of F1 and F2 holds one texel per item.
            GetRequireBufferSize(c, out bufSize, out fSize);

            Buffer = new RenderBuffer(d, new Size(bufSize, bufSize), Format.A32B32G32R32F);
            UnitOffset = 1.0f / bufSize;

            BufferF1 = new RenderBuffer(d, new Size(fSize, fSize), Format.A32B32G32R32F);
            BufferF2 = new RenderBuffer(d, new Size(fSize, fSize), Format.A32B32G32R32F);

            //vbの参照をはる
            m_vb = vb;
            m_vb_del = (vb == null) ? false : vb_del;

            // The system-memory copy has the same size and format as Buffer, as
            // GetRenderTargetData requires.
            m_dataBuf = CreateDataBuf(d, Buffer.TexSize);
            m_buf = new Vector4[c * 2];

            EnableMultiRender = d.Capabilities.SimultaneousRTCount >= 2;

            ReleasePacker();
            m_pack = new DataTexturePacker(d, c, DataTexturePacker.PackCount.P2, efPacker);
        }
        public void GetRequireBufferSize(int c, out int bufSize, out int fSize)
        {
            // Each item occupies two Vector4 texels in the packed buffer, hence c * 2.
            bufSize = DataTexture.GetTexSize(c * 2);
            fSize = DataTexture.GetTexSize(c);
        }
        private RenderBuffer CreateDataBuf(Device d, Size s)
        {
            RenderBuffer buf = new RenderBuffer();

            // A single-level system-memory texture can receive GetRenderTargetData and be locked
            // for reading on the CPU.
            buf.TargetTex = new Texture(d, s.Width, s.Height, 1, Usage.None, Format.A32B32G32R32F, Pool.SystemMemory);
            buf.Target = buf.TargetTex.GetSurfaceLevel(0);

            buf.TexSize = s;

            return buf;
        }
        void ReleasePacker()
        {
            if (m_pack != null)
            {
                m_pack.Dispose(); m_pack = null;
            }
        }
        public void ReleaseBuffer()
        {
            // Disposes the vertex buffer only when this object owns it.
            if (m_vb_del && m_vb != null) { m_vb.Dispose(); m_vb = null; }

            if (m_dataBuf != null)
            {
                m_dataBuf.Dispose(); m_dataBuf = null;
            }

            if (BufferF1 != null)
            {
                BufferF1.Dispose(); BufferF1 = null;
            }

            if (BufferF2 != null)
            {
                BufferF2.Dispose(); BufferF2 = null;
            }

            if (Buffer != null)
            {
                Buffer.Dispose(); Buffer = null;
            }
        }

        #region Get/Set
        /// <summary>
        /// 除いた完全な座標を取得(DataCountでおさまるとはかぎらない
        /// </summary>
        public Vector3[] GetVertexPositions()
        {
            if (DataCount <= 0 || Buffer == null) return null;

            // One position per item, laid out by BufferF1's width, since each item has one texel
            // there.
            return DataTexture.GetVertexPositions(DataCount, BufferF1.TexSize.Width);
        }

        public void SetVertexData<T>(T[] data)
            where T : struct
        {
            if (m_vb == null) return;
            m_vb.SetVertexData<T>(data);
        }

        public Vector2[] GetUVPositions()
        {
            if (DataCount <= 0 || Buffer == null) return null;

            // Gets UVs for the 2 × DataCount texels of Buffer and keeps every even entry, so each
            // item gets the first of its two texels; with three items, indices 0, 2 and 4 are
            // kept.
            Vector2[] uv = DataTexture.GetUVPositions(DataCount * 2, Buffer.TexSize.Width);
            Vector2[] ret = new Vector2[DataCount];

            int j = 0;
            for (int i = 0; i < uv.Length; i += 2)
            {
                ret[j] = uv[i];
                j++;
            }
            return ret;
        }
        #endregion

        #region Draw
        public void Draw(Device d, Effect ef, Action multiTec, Action f1Tec, Action f2Tec, bool clear = true, Action revTarget = null) { Draw(d, m_vb, ef, multiTec, f1Tec, f2Tec, clear, revTarget); }
        public void Draw(Device d, DataTextureVertexBuffer vb, Effect ef, Action multiTec, Action f1Tec, Action f2Tec, bool clear = true, Action revTarget = null)
        {
            // Every buffer and the vertex buffer must exist, or nothing is drawn.
            if (DataCount <= 0 || Buffer == null || BufferF1 == null || BufferF2 == null || vb == null || vb.Buffer == null) return;

            var useMultiRender = EnableMultiRender && multiTec != null;

            vb.Set(d);

            // Depth test and alpha blending are saved, switched off so every point overwrites its
            // texel unchanged, and restored after drawing.
            var bkZEnable = d.GetRenderState<bool>(RenderState.ZEnable);
            d.SetRenderState(RenderState.ZEnable, false);

            var bkAlphaBlend = d.GetRenderState<bool>(RenderState.AlphaBlendEnable);
            d.SetRenderState(RenderState.AlphaBlendEnable, false);

            //頂点のでっぱり防止 NOTE:やらなくても問題ないかもしれない
            d.SetRenderState(RenderState.PointSize, 1.0f);

            d.SetRenderTarget(0, BufferF1.Target);
            if (useMultiRender)
                d.SetRenderTarget(1, BufferF2.Target);
            // The depth surface follows the target being drawn so the two stay paired.
            d.DepthStencilSurface = BufferF1.DepthStencil;

            if (clear)
            {
                // With two targets bound, one Clear zeroes both. Otherwise F2 is cleared
                // separately, and F1 is bound again for the draws that follow.
                d.Clear(ClearFlags.Target, new Color4(0, 0, 0, 0), 0.0f, 0);
                if (!useMultiRender)
                {
                    d.SetRenderTarget(0, BufferF2.Target);
                    d.DepthStencilSurface = BufferF2.DepthStencil;
                    d.Clear(ClearFlags.Target, new Color4(0, 0, 0, 0), 0.0f, 0);
                    d.SetRenderTarget(0, BufferF1.Target);
                    d.DepthStencilSurface = BufferF1.DepthStencil;
                }
            }

            // Applies the technique chosen by the callback, then draws DataCount points in each
            // effect pass, one point per item.
            Action<Action> drawf = (setTec) =>
                {
                    if (setTec != null) setTec();
                    var passCount = ef.Begin(0);
                    for (var pass = 0; pass < passCount; ++pass)
                    {
                        ef.BeginPass(pass);
                        d.DrawPrimitives(PrimitiveType.PointList, 0, DataCount);
                        ef.EndPass();
                    }
                    ef.End();
                };

            if (useMultiRender)
            {
                drawf(multiTec);
                // Unbinds slot 1 so later single-target rendering does not also write into F2.
                d.SetRenderTarget(1, null);
            }
            else
            {
                // Fallback path: a null callback leaves that buffer untouched for this draw.
                if (f1Tec != null)
                {
                    d.SetRenderTarget(0, BufferF1.Target);
                    d.DepthStencilSurface = BufferF1.DepthStencil;
                    drawf(f1Tec);
                }
                if (f2Tec != null)
                {
                    d.SetRenderTarget(0, BufferF2.Target);
                    d.DepthStencilSurface = BufferF2.DepthStencil;
                    drawf(f2Tec);
                }
            }

            // When IsPack is false, this draw does not fill Buffer, and the readback copies
            // whatever it last held.
            if (IsPack) m_pack.Pack(d, Buffer, new RenderBuffer[] { BufferF1, BufferF2 });

            // With BufCopyAtDraw off, the caller must call CopyToDataBuffer before GetData, or
            // stale data is read.
            if (BufCopyAtDraw) CopyToDataBuffer(d);

            d.SetRenderState(RenderState.ZEnable, bkZEnable);
            d.SetRenderState(RenderState.AlphaBlendEnable, bkAlphaBlend);

            // The render target is left pointing at this object's buffers, so the callback lets
            // the caller restore its own target.
            if (revTarget != null) revTarget();
        }
        public void CopyToDataBuffer(Device d)
        {
            // Copies from GPU to the system-memory texture; the CPU can only read the result
            // through GetData.
            d.GetRenderTargetData(Buffer.Target, m_dataBuf.Target);
        }
        public int GetData(Vector4[] data, int count)
        {
            // Locks the whole copy, reads up to count vectors from its start, and returns how many
            // were actually read.
            var rect = m_dataBuf.TargetTex.LockRectangle(0, LockFlags.None);
            int readed = rect.Data.ReadRange(data, 0, count);
            m_dataBuf.TargetTex.UnlockRectangle(0);
            return readed;
        }
        public int GetData(Vector4[] data)
        {
            // Reads all vectors, two per item.
            return GetData(data, DataCount * 2);
        }
        public int GetData(Float4x2[] data, int count)
        {
            // count items need twice as many vectors. For example, reading 50 of 100 items
            // allocates a temporary 100-vector array instead of using m_buf.
            var dataVecCnt = count * 2;
            var buf = m_buf;
            if (dataVecCnt != buf.Length)
                buf = new Vector4[dataVecCnt];
            int readed = GetData(buf, dataVecCnt);
            // Clamped to the complete pairs read and to the destination length; an odd trailing
            // vector is dropped.
            int vol = Math.Min(readed / 2, data.Length);
            for (int i = 0, j = 0; i < vol; i++, j += 2)
            {
                data[i].F1 = buf[j];
                data[i].F2 = buf[j + 1];
            }
            return vol;
        }
        public int GetData(Float4x2[] data)
        {
            return GetData(data, DataCount);
        }
        public Float4x2[] GetData()
        {
            var data = new Float4x2[DataCount];
            var cnt = GetData(data);
            // Trims the result when fewer items than DataCount could be read.
            if (cnt != DataCount)
            {
                Array.Resize(ref data, cnt);
            }
            return data;
        }
        #endregion

        #region デバイスリセット周り

        public void RegisterBuffer(D3DManager manager)
        {
            // The three render targets pass a null restore function, while the system-memory copy
            // passes CreateDataBuf to the restore manager.
            manager.RestoreManager.AppendRenderBuffer(Buffer, null);
            manager.RestoreManager.AppendRenderBuffer(BufferF1, null);
            manager.RestoreManager.AppendRenderBuffer(BufferF2, null);
            manager.RestoreManager.AppendRenderBuffer(m_dataBuf, CreateDataBuf);

            // The packer registers its own resources, so Register and UnRegister should be called
            // in matching pairs.
            m_pack.RegisterManager(manager);
        }

        public void UnRegisterBuffer(D3DManager manager)
        {
            manager.RestoreManager.RemoveRenderBuffer(Buffer);
            manager.RestoreManager.RemoveRenderBuffer(BufferF1);
            manager.RestoreManager.RemoveRenderBuffer(BufferF2);
            manager.RestoreManager.RemoveRenderBuffer(m_dataBuf);

            m_pack.UnRegisterManager(manager);
        }

        #endregion

        /// <summary>
        /// Releases the buffers, then the packer, which ReleaseBuffer alone keeps.
        /// </summary>
        public void Dispose()
        {
            ReleaseBuffer();
            ReleasePacker();
        }

        #region Float4x2v
        /// <summary>
        /// One vertex per item: a position plus the two values that the effect writes to F1 and F2.
        /// </summary>
        public struct Float4x2v
        {
            public Vector3 Pos;
            public Vector4 F1;
            public Vector4 F2;

            /// <summary>
            /// ストライドサイズ
            /// </summary>
            public static int StrideSize { get; private set; }

            public static VertexElement[] Elements { get; private set; }

            /// <summary>
            /// Builds the vertex layout with offsets of 0, 12 and 28 bytes, giving a stride of 44.
            /// </summary>
            static Float4x2v()
            {
                List<VertexElement> lst = new List<VertexElement>();

                int offset = 0;

                lst.Add(new VertexElement(0, (short)offset, DeclarationType.Float3, DeclarationMethod.Default, DeclarationUsage.Position, 0));
                offset += Vector3.SizeInBytes;

                lst.Add(new VertexElement(0, (short)offset, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 0));
                offset += Vector4.SizeInBytes;

                lst.Add(new VertexElement(0, (short)offset, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 1));
                offset += Vector4.SizeInBytes;

                lst.Add(VertexElement.VertexDeclarationEnd);

                Elements = lst.ToArray();
                StrideSize = offset;
            }


            public static VertexDeclaration Declaration(Device d)
            {
                return new VertexDeclaration(d, Elements);
            }

            public static DataTextureVertexBuffer CreateVertexBuffer(Device d, int c)
            {
                return new DataTextureVertexBuffer(d, c, StrideSize, Declaration(d), VertexFormat.None);
            }

            public static Effect GetEffect(Device d)
            {
                // The vertex shader passes its input through unchanged, so Pos must already be in
                // clip space. Technique efm writes both values to COLOR0 and COLOR1 for multiple
                // targets, while ef1 and ef2 each write one value.
                string src = @"
struct vOut {
    float4 Pos  : POSITION;
    float4 F1   : TEXCOORD0;
    float4 F2   : TEXCOORD1;
};

struct pOut {
    float4 F1   : COLOR0;
    float4 F2   : COLOR1;
};

vOut VS(float4 p : POSITION, float4 f1 : TEXCOORD0, float4 f2 : TEXCOORD1)
{
    vOut v = (vOut)0;
    v.Pos = p;
    v.F1 = f1;
    v.F2 = f2;

    return v;
}

// マルチ版
pOut PSm(float4 f1 : TEXCOORD0, float4 f2 : TEXCOORD1)
{
    pOut p = (pOut)0;

    p.F1 = f1;
    p.F2 = f2;

    return p;
}

float4 PS1(float4 f1 : TEXCOORD0) : COLOR
{
    return f1;
}

float4 PS2(float4 f2 : TEXCOORD1) : COLOR
{
    return f2;
}

technique efm {
	pass p0 {
		VertexShader = compile vs_3_0 VS();
		PixelShader = compile ps_3_0 PSm();
	}
}

technique ef1 {
	pass p0 {
		VertexShader = compile vs_3_0 VS();
		PixelShader = compile ps_3_0 PS1();
	}
}

technique ef2 {
	pass p0 {
		VertexShader = compile vs_3_0 VS();
		PixelShader = compile ps_3_0 PS2();
	}
}
";
                // Compiles the effect from source on every call; the caller owns the returned
                // Effect.
                return Effect.FromString(d, src, ShaderFlags.None);
            }

            public static Float4x2v[] CreateArray(DataTextureDual dtex)
            {
                // Fills only Pos, one per item; F1 and F2 stay zero for the caller to set.
                var p = dtex.GetVertexPositions();

                Float4x2v[] ary = new Float4x2v[p.Length];
                for (int i = 0; i < p.Length; i++)
                    ary[i].Pos = p[i];

                return ary;
            }

            /// <summary>
            /// 本家の返還用に分離した
            /// _VSDexData に描画させたり
            /// _VSData に描画させたりするための躯体
            /// </summary>
            public static void Draw(Device d, DataTextureDual dtex, DataTextureVertexBuffer vb, Effect ef = null)
            {
                // Without a caller-supplied effect, one is compiled for this call and disposed of
                // after drawing.
                bool diposeEf = false;
                if (ef == null)
                {
                    ef = GetEffect(d);
                    diposeEf = true;
                }

                // The technique names must match those in the GetEffect source.
                dtex.Draw(d, vb, ef,
                    multiTec: () => { ef.Technique = "efm"; },
                    f1Tec: () => { ef.Technique = "ef1"; },
                    f2Tec: () => { ef.Technique = "ef2"; }
                );

                if (diposeEf)
                {
                    ef.Dispose();
                }
            }
        }
        #endregion

        #region Float4x2
        /// <summary>
        /// CPU-side pair for one item: F1 is the first texel of the pair read back and F2 the
        /// second.
        /// </summary>
        public struct Float4x2
        {
            public Vector4 F1;
            public Vector4 F2;
        }
        #endregion

    }
}
