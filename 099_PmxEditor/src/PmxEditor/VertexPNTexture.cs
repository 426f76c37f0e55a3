/*
 * Packs per-vertex position and normal pairs into a square 32-bit-float Direct3D9 texture, using
 * two texels per vertex. GetRequireTexSize sizes the texture for twice the vertex count, and the
 * constructor allocates it together with a zeroed array. Each SetValue overload places the
 * position at texel 2i and the normal at texel 2i+1, both with W set to 1, before UpdateTexture
 * uploads the whole array.
 */
using System;
using System.Linq;
using SlimDX;
using SlimDX.Direct3D9;

namespace PmxEditor
{
    /// <summary>
    /// SDEFなどの変形後頂点データ
    /// </summary>
    class VertexPNTexture : IDisposable
    {
        Texture m_tex;
        public Texture Tex { get { return m_tex; } }

        Vector4[] m_buf;

        /// <summary>
        /// Doubles count because each vertex takes two texels, then returns the smallest
        /// power-of-two side of at least 4 whose square holds them. For example, 100 vertices need
        /// 200 texels, which exceed 8×8=64 but fit 16×16=256, giving 16.
        /// </summary>
        public static int GetRequireTexSize(int count)
        {
            int prev = 0;
            int now = 1 << 2;
            if (count == 0) return now;

            int val = count * 2;
            for (int i = 2; i <= 10; i++)
            {
                if (prev * prev < val && val <= now * now)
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
        public VertexPNTexture(Device d, int size, int count = -1)
        {
            // 精度保持のためのARGB32Fフォーマット
            m_tex = new Texture(d, size, size, 1, Usage.None, Format.A32B32G32R32F, Pool.Managed);

            TexSize = size;
            int pixelCount = size * size;
            m_buf = new Vector4[pixelCount];
            // Uploads the zeroed array so the texture starts cleared.
            UpdateTexture();

            Count = count;
        }

        public void SetValue(Vector3[] pos, Vector3[] normal)
        {
            // Halving the array length caps the vertex count at what fits in pairs; a 4×4 texture
            // holds 8 vertices, and any extra entries in pos or normal are ignored.
            int maxLen = Math.Min(m_buf.Length / 2, Math.Min(pos.Length, normal.Length));
            int index = 0;
            for (int i = 0; i < maxLen; i++)
            {
                m_buf[index].X = pos[i].X;
                m_buf[index].Y = pos[i].Y;
                m_buf[index].Z = pos[i].Z;
                m_buf[index].W = 1;
                index++;
                m_buf[index].X = normal[i].X;
                m_buf[index].Y = normal[i].Y;
                m_buf[index].Z = normal[i].Z;
                m_buf[index].W = 1;
                index++;
            }

            UpdateTexture();
        }

        public void SetValue(SDEFVertexData[] val)
        {
            // Uses the same pairing and cap as the array overload, taking Position and Normal from
            // each element.
            int maxLen = Math.Min(m_buf.Length / 2, val.Length);
            int index = 0;
            for (int i = 0; i < maxLen; i++)
            {
                m_buf[index].X = val[i].Position.X;
                m_buf[index].Y = val[i].Position.Y;
                m_buf[index].Z = val[i].Position.Z;
                m_buf[index].W = 1;
                index++;
                m_buf[index].X = val[i].Normal.X;
                m_buf[index].Y = val[i].Normal.Y;
                m_buf[index].Z = val[i].Normal.Z;
                m_buf[index].W = 1;
                index++;
            }

            UpdateTexture();
        }

        public void SetValue(SDEFVertexData[] sdef, SDEFVertexData[] qdef)
        {
            // sdef pairs come first and qdef pairs follow without clamping. So qdef vertex j lands
            // at texels 2*(sdef.Length+j) and 2*(sdef.Length+j)+1, and the texture must be sized
            // for both counts together.
            int index = 0;
            for (int i = 0; i < sdef.Length; i++)
            {
                m_buf[index].X = sdef[i].Position.X;
                m_buf[index].Y = sdef[i].Position.Y;
                m_buf[index].Z = sdef[i].Position.Z;
                m_buf[index].W = 1;
                index++;
                m_buf[index].X = sdef[i].Normal.X;
                m_buf[index].Y = sdef[i].Normal.Y;
                m_buf[index].Z = sdef[i].Normal.Z;
                m_buf[index].W = 1;
                index++;
            }
            for (int i = 0; i < qdef.Length; i++)
            {
                m_buf[index].X = qdef[i].Position.X;
                m_buf[index].Y = qdef[i].Position.Y;
                m_buf[index].Z = qdef[i].Position.Z;
                m_buf[index].W = 1;
                index++;
                m_buf[index].X = qdef[i].Normal.X;
                m_buf[index].Y = qdef[i].Normal.Y;
                m_buf[index].Z = qdef[i].Normal.Z;
                m_buf[index].W = 1;
                index++;
            }

            UpdateTexture();
        }


        /// <summary>
        /// テクスチャを更新する
        /// </summary>
        void UpdateTexture()
        {
            // Locks mip level 0, copies every array entry as a float4 texel, and unlocks before
            // the texture is used.
            DataStream data = m_tex.LockRectangle(0, LockFlags.None).Data;
            data.WriteRange<Vector4>(m_buf);
            m_tex.UnlockRectangle(0);
        }

        public void Dispose()
        {
            // Clearing the field makes repeated Dispose calls harmless.
            if (m_tex != null)
            {
                m_tex.Dispose();
                m_tex = null;
            }
        }
    }
}
