/*
 * Holds a square texture of 32-bit float RGBA texels, one Vector4 per texel, sized to a power of
 * two large enough for the data. The one-argument constructor creates no texture, so CreateTex or
 * the sized constructor must run before SetData. SetData can also recreate the texture when asked
 * to resize.
 */
using System;
using PMX = PmxEditor.PmxS;
using SlimDX;
using SlimDX.Direct3D9;
using PmxLib;

namespace PmxEditor
{
    class VectorDataTexture : IDisposable
    {
        public Device Device
        {
            get;
            private set;
        }
        public Texture Tex
        {
            get;
            private set;
        }

        /// <summary>
        /// 現在のテクスチャサイズ
        /// </summary>
        public int TexSize
        {
            get;
            private set;
        }
        public int MaxCount
        {
            get { return TexSize * TexSize; }
        }

        /// <summary>
        /// Uses the same search as MatrixTexture.GetRequireTexSize but with one texel per item. For
        /// example, for 100 values, 16 and 64 texels are too few and 16x16=256 fits, so the result
        /// is 16.
        /// </summary>
        public static int GetRequireTexSize(int c)
        {
            int current = 0, size = 4;
            if (c == 0)
                return size;
            for (int i = 2; i <= 12; i++)
            {
                if (current * current < c && c <= size * size)
                    break;

                current = size;
                size *= 2;
            }
            return size;
        }

        public VectorDataTexture(Device d)
        {
            Device = d;
            TexSize = 0;
        }

        public VectorDataTexture(Device d, int count)
            : this(d)
        {
            int size = GetRequireTexSize(count);
            CreateTex(size);
        }

        public void CreateTex(int size)
        {
            // Frees any previous texture first, so calling this again replaces the texture and
            // also makes the object usable again after Dispose.
            Dispose();
            Tex = new Texture(Device, size, size, 1, Usage.None, Format.A32B32G32R32F, Pool.Managed);
            TexSize = size;
        }

        public void SetData(Vector4[] data, bool resize = false)
        {
            if(resize)
            {
                var size = GetRequireTexSize(data.Length);
                if (TexSize != size)
                    CreateTex(size);
            }
            // The array is written in one block from the start of level 0. Without resize, the
            // existing texture is kept whatever the array length.
            Tex.LockRectangle(0, LockFlags.None).Data.WriteRange(data);
            Tex.UnlockRectangle(0);
        }

        public void Dispose()
        {
            if (Tex != null)
            {
                Tex.Dispose();
                Tex = null;
            }
        }
    }
}
