using System;
using SlimDX;
using SlimDX.Direct3D9;

namespace SDXLib
{
    /// <summary>
    /// 頂点バッファ1本で描く単純なモデルの基底
    /// </summary>
    abstract class PrimitiveModel : IDisposable
    {
        protected Device m_d3d;
        protected VertexBuffer m_vb;

        /// <summary>
        /// 描画時にデバイスのワールド変換の前に掛けるモデルの変換
        /// </summary>
        public Matrix WorldTransform { get; set; }
        public bool Enable { get; set; }

        public PrimitiveModel(Device d)
        {
            m_d3d = d;
            WorldTransform = Matrix.Identity;
            Enable = true;
        }

        /// <summary>
        /// 現在のデバイス状態のまま描画
        /// </summary>
        public abstract void DrawModel();

        /// <summary>
        /// WorldTransform を掛けて描画し、ワールド変換を元に戻す（無効時は描かない）
        /// </summary>
        public virtual void Draw(object sender, EventArgs e)
        {
            if (!Enable || m_vb == null) return;
            Matrix world = m_d3d.GetTransform(TransformState.World);
            m_d3d.SetTransform(TransformState.World, WorldTransform * world);
            DrawModel();
            m_d3d.SetTransform(TransformState.World, world);
        }

        public virtual void Dispose()
        {
            if (m_vb != null)
            {
                m_vb.Dispose();
                m_vb = null;
            }
        }
    }
}
