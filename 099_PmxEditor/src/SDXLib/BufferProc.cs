/*
 * Copies arrays of structs into Direct3D 9 vertex and index buffers, each from the buffer's start.
 */
using SlimDX;
using SlimDX.Direct3D9;

namespace SDXLib
{
    /// <summary>
    /// 頂点/インデックスバッファへのデータ書き込み
    /// </summary>
    public static class BufferProc
    {
        /// <summary>
        /// 頂点バッファ全体をロックして data を先頭から書き込む
        /// </summary>
        public static void SetVertexData<T>(VertexBuffer vb, T[] data) where T : struct
        {
            // Offset 0 with size 0 locks the whole buffer; data must not be larger than the
            // buffer.
            DataStream ds = vb.Lock(0, 0, LockFlags.None);
            ds.WriteRange(data);
            vb.Unlock();
        }

        /// <summary>
        /// インデックスバッファ全体をロックして data を先頭から書き込む
        /// </summary>
        public static void SetIndexData<T>(IndexBuffer ib, T[] data) where T : struct
        {
            DataStream ds = ib.Lock(0, 0, LockFlags.None);
            ds.WriteRange(data);
            ib.Unlock();
        }
    }
}
