/*
 * Keeps an array of 4x4 matrices and copies it into a square texture of 32-bit float RGBA texels
 * so the GPU can read them, four texels per matrix. The constructor fills every matrix slot with
 * identity and uploads straight away. SetMatrix copies the caller's matrices in and uploads again.
 * Update first packs the matrix array into the Vector4 buffer and then writes that buffer to mip
 * level 0. The texture, the buffer and the matrix array keep the size chosen at construction.
 */
using System;
using PMX = PmxEditor.PmxS;
using SlimDX;
using SlimDX.Direct3D9;
using PmxLib;

namespace PmxEditor
{
    class MatrixTexture : IDisposable
    {
        Texture m_tex = null;
        public Texture Tex
        {
            get { return m_tex; }
        }

        Vector4[] m_buf;
        Matrix[] m_matrix;

        /// <summary>
        /// Returns the smallest power-of-two side, from 4 up to 8192, whose texel count holds four
        /// texels per bone. For example, 10 bones need 40 texels: 4x4=16 is too small, so the loop
        /// doubles to 8, and 8x8=64 fits, giving 8. Zero bones give 4, and when nothing fits after
        /// eleven doublings the result stays at 8192.
        /// </summary>
        public static int GetRequireTexSize(int boneCount)
        {
            int current = 0, size = 4;
            if (boneCount == 0)
                return size;
            int req = boneCount * (4);
            for (int i = 2; i <= 12; i++)
            {
                if (current*current < req && req <= size*size)
                    break;

                current = size;
                size *= 2;
            }
            return size;
        }

        /// <summary>
        /// 現在のテクスチャサイズ
        /// </summary>
        public int TexSize
        {
            get;
            private set;
        }

        public int Count
        {
            get;
            private set;
        }

        public MatrixTexture(Device d, int size, int count = -1)
        {
            m_tex = new Texture(d, size, size, 1, Usage.None, Format.A32B32G32R32F, Pool.Managed);
            TexSize = size;


            int buffSize = size * size; //64x64= 4096 128x128=16384
            m_buf = new Vector4[buffSize];

            int matDim = buffSize / 4; //64x64= 1024 128x128=4096
            m_matrix = new Matrix[matDim];
            // Unused slots start as identity so the first upload already holds valid transforms.
            for (int i = 0; i < matDim; i++)
                m_matrix[i] = Matrix.Identity;
                
            Count = count;
            Update();
        }

        /// <summary>
        /// 行列を更新し、テクスチャに書き込む
        /// </summary>
        /// <param name="matrix"></param>
        public void SetMatrix(Matrix[] matrix)
        {
            SetMatrix(matrix, true);
        }

        public void SetMatrix(Matrix[] matrix, bool update)
        {
            // Input beyond the slot count is dropped, and a null array throws at matrix.Length.
            int copyCount = Math.Min(m_matrix.Length, matrix.Length);
            int i = 0;
            {
                for (i = 0; i < copyCount; i++)
                {
                    m_matrix[i] = matrix[i];
                }
                for (int j = i; j < m_matrix.Length; j++)
                    m_matrix[j] = Matrix.Identity; //ないところは単位行列でうめる
                Update();
            }
        }

        public void Update()
        {
            UpdateMatrixBuffer();
            UpdateTexture();
        }

        private void UpdateMatrixBuffer()
        {
            int findex = 0;
            // Matrix i fills texels 4i to 4i+3 with its rows 1 to 4 in order; for example, matrix
            // 2 lands in texels 8 to 11.
            for (int len = m_matrix.Length, i = 0; i < len; i++)
            {
                m_buf[findex].X = m_matrix[i].M11;
                m_buf[findex].Y = m_matrix[i].M12;
                m_buf[findex].Z = m_matrix[i].M13;
                m_buf[findex].W = m_matrix[i].M14;
                findex++;
                m_buf[findex].X = m_matrix[i].M21;
                m_buf[findex].Y = m_matrix[i].M22;
                m_buf[findex].Z = m_matrix[i].M23;
                m_buf[findex].W = m_matrix[i].M24;
                findex++;
                m_buf[findex].X = m_matrix[i].M31;
                m_buf[findex].Y = m_matrix[i].M32;
                m_buf[findex].Z = m_matrix[i].M33;
                m_buf[findex].W = m_matrix[i].M34;
                findex++;
                m_buf[findex].X = m_matrix[i].M41;
                m_buf[findex].Y = m_matrix[i].M42;
                m_buf[findex].Z = m_matrix[i].M43;
                m_buf[findex].W = m_matrix[i].M44;
                findex++;
            }
        }

        private void UpdateTexture()
        {
            // Writes the whole buffer from the start of level 0; the unlock must follow before the
            // device can use the texture.
            m_tex.LockRectangle(0, LockFlags.None).Data.WriteRange(m_buf);
            m_tex.UnlockRectangle(0);
        }

        public void Dispose()
        {
            // Clearing the field makes a second Dispose do nothing, and Tex returns null
            // afterwards.
            if (m_tex != null)
            {
                m_tex.Dispose();
                m_tex = null;
            }
        }
    }
}
