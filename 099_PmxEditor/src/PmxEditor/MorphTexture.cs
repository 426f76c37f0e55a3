/*
 * Keeps per-texel float4 offsets in a CPU-side array and mirrors it into a square 32-bit-float
 * Direct3D9 texture, so morph data can be read per texel. GetRequireTexSize picks a side length
 * for a texel count, and the constructor allocates the texture along with a zeroed array of
 * side×side entries. Each Set method writes into the array in a fixed layout, then UpdateTexture
 * copies the whole array to the texture. The array is not cleared between Set calls, so texels
 * past the written range keep their earlier contents.
 */
using System;
using System.Linq;

using SlimDX;
using SlimDX.Direct3D9;

namespace PmxEditor
{
    /// <summary>
    /// 頂点モーフ用オフセットテクスチャ
    /// </summary>
    class MorphTexture : IDisposable
    {
        /// <summary>
        /// Created in the constructor and released by Dispose, after which Tex returns null.
        /// </summary>
        Texture m_tex;
        public Texture Tex { get { return m_tex; } }

        /// <summary>
        /// One Vector4 per texel in row order, size×size entries; the only data UpdateTexture
        /// uploads.
        /// </summary>
        Vector4[] m_buf;

        /// <summary>
        /// Returns the smallest power-of-two side, at least 4, whose square holds offsetCount
        /// texels. For example, 100 exceeds 4×4=16 and 8×8=64 but fits 16×16=256, so 16 is
        /// returned.
        /// </summary>
        public static int GetRequireTexSize(int offsetCount)
        {
            int prev = 0;
            int now = 1 << 2;

            // With no offsets the minimum 4×4 texture is still used.
            if (offsetCount == 0) return now;

            for (int i = 2; i <= 12; i++)
            {
                if (prev * prev < offsetCount && offsetCount <= now * now)
                    break;

                prev = now;
                now <<= 1;
            }

            return now;
        }

        /// <summary>
        /// テクスチャーのサイズ
        /// </summary>
        public int TexSize { get; private set; }

        /// <summary>
        /// オフセットのカウント（なければ-1）
        /// </summary>
        public int Count { get; private set; }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="size"></param>
        /// <param name="count"></param>
        public MorphTexture(Device d, int size, int count = -1)
        {
            // 精度保持のためのARGB32Fフォーマット
            m_tex = new Texture(d, size, size, 1, Usage.None, Format.A32B32G32R32F, Pool.Managed);

            TexSize = size;
            int pixelCount = size * size;
            m_buf = new Vector4[pixelCount];
            // Uploads the zeroed array so the texture starts with all-zero texels.
            UpdateTexture();

            // Only recorded here; -1 means no count was given.
            Count = count;
        }

        /// <summary>
        /// 頂点オフセット値をセットする
        /// </summary>
        /// <param name="val"></param>
        public void SetVertexValue(VertexOffsetData[] val)
        {
            // Writes as many offsets as both the array and val allow, with texel i taking offset
            // i. W is left as it was, which is zero unless an earlier softbody call set it.
            var maxLen = Math.Min(m_buf.Length, val.Length);
            for (int i = 0; i < maxLen; i++)
            {
                m_buf[i].X = val[i].Offset.X;
                m_buf[i].Y = val[i].Offset.Y;
                m_buf[i].Z = val[i].Offset.Z;
            }
            UpdateTexture();
        }

        /// <summary>
        /// 親子モーフとsoftbody情報を1枚のテクスチャに塗る
        /// PMD -> 親子モーフの順に配置する
        /// </summary>
        /// <param name="val">PMD</param>
        /// <param name="sbody_pos">softbody</param>
        /// <param name="sbody_normal"></param>
        public void SetVertexSoftBodyValue(VertexOffsetData[] val,
                VertexOffsetData[] sbody_pos, VertexOffsetData[] sbody_normal)
        {
            // The layout is val, then sbody_pos, then sbody_normal, packed back to back without
            // clamping, so the texture must be sized for their combined length. For example, 10, 4
            // and 4 entries fill texels 0–9, 10–13 and 14–17.
            int index = 0;
            if (val != null)
            {
                for (int i = 0; i < val.Length; i++)
                {
                    m_buf[index].X = val[i].Offset.X;
                    m_buf[index].Y = val[i].Offset.Y;
                    m_buf[index].Z = val[i].Offset.Z;
                    index++;
                }
            }
            if (sbody_pos != null)
            {
                for (int i = 0; i < sbody_pos.Length; i++)
                {
                    m_buf[index].X = sbody_pos[i].Offset.X;
                    m_buf[index].Y = sbody_pos[i].Offset.Y;
                    m_buf[index].Z = sbody_pos[i].Offset.Z;
                    // W is set to 1 only for softbody texels; texels from val keep their previous
                    // W.
                    m_buf[index].W = 1.0f;

                    index++;
                }
                // This loop runs only when sbody_pos is non-null, so sbody_normal must then be
                // non-null too.
                for (int i = 0; i < sbody_normal.Length; i++)
                {
                    m_buf[index].X = sbody_normal[i].Offset.X;
                    m_buf[index].Y = sbody_normal[i].Offset.Y;
                    m_buf[index].Z = sbody_normal[i].Offset.Z;
                    m_buf[index].W = 1.0f;

                    index++;
                }
            }
            UpdateTexture();
        }

        /// <summary>
        /// UVMorphをテクスチャーを塗る
        /// PMD -> UVA1->2->3->4の順で配置する
        /// UVA: 全て xyzw
        /// </summary>
        /// <param name="morph"></param>
        public void SetUVValue(TransformMorphing.UVMorphOffset morph)
        {
            // A running index packs UV, UVA1, UVA2, UVA3 and UVA4 back to back with all four
            // components, skipping null arrays. Each block's start therefore depends on the
            // lengths before it; for example, a UV of 5, a null UVA1 and a UVA2 of 5 put UVA2 at
            // texels 5–9.
            int index = 0;

            var data = morph.UV;
            if (data != null)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    m_buf[index].X = data[i].Offset.X;
                    m_buf[index].Y = data[i].Offset.Y;
                    m_buf[index].Z = data[i].Offset.Z;
                    m_buf[index].W = data[i].Offset.W;
                    index++;
                }
            }

            data = morph.UVA1;
            if (data != null)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    m_buf[index].X = data[i].Offset.X;
                    m_buf[index].Y = data[i].Offset.Y;
                    m_buf[index].Z = data[i].Offset.Z;
                    m_buf[index].W = data[i].Offset.W;
                    index++;
                }
            }

            data = morph.UVA2;
            if (data != null)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    m_buf[index].X = data[i].Offset.X;
                    m_buf[index].Y = data[i].Offset.Y;
                    m_buf[index].Z = data[i].Offset.Z;
                    m_buf[index].W = data[i].Offset.W;
                    index++;
                }
            }

            data = morph.UVA3;
            if (data != null)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    m_buf[index].X = data[i].Offset.X;
                    m_buf[index].Y = data[i].Offset.Y;
                    m_buf[index].Z = data[i].Offset.Z;
                    m_buf[index].W = data[i].Offset.W;
                    index++;
                }
            }

            data = morph.UVA4;
            if (data != null)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    m_buf[index].X = data[i].Offset.X;
                    m_buf[index].Y = data[i].Offset.Y;
                    m_buf[index].Z = data[i].Offset.Z;
                    m_buf[index].W = data[i].Offset.W;
                    index++;
                }
            }

            UpdateTexture();
        }


        /// <summary>
        /// テクスチャを更新する
        /// </summary>
        void UpdateTexture()
        {
            // Locks mip level 0, copies the whole array as consecutive float4 texels, then
            // unlocks; each lock must be matched by the unlock before the texture is used.
            DataStream data = m_tex.LockRectangle(0, LockFlags.None).Data;
            data.WriteRange<Vector4>(m_buf);
            m_tex.UnlockRectangle(0);
        }

        public void Dispose()
        {
            // The null check and reset make repeated Dispose calls harmless.
            if (m_tex != null)
            {
                m_tex.Dispose();
                m_tex = null;
            }
        }
    }
}
