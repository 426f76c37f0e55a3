/*
 * Wraps a PEExpressionOffset for use through IPEXExpressionOffset. Offset is forwarded to the
 * IPEExpressionOffset implementation of the same object, while the target vertex is kept here as a
 * PEXVertex reference that copies and clones share rather than duplicate.
 */
using System;
using PEPlugin.SDX;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// PEXExpressionOffsetクラス
    /// </summary>
    class PEXExpressionOffset : PEExpressionOffset, IPEXExpressionOffset
    {
        /// <summary>
        /// Null after the default constructor or after copying from a plain PEExpressionOffset.
        /// </summary>
        private PEXVertex m_vertex;

        /// <summary>
        /// PEXExpressionOffsetクラス デフォルトコンストラクタ
        /// </summary>
        public PEXExpressionOffset()
            : base()
        {

        }
        
        /// <summary>
        /// PEXExpressionOffsetクラス コピーコンストラクタ 
        /// </summary>
        public PEXExpressionOffset(PEExpressionOffset of)
            : base(of)
        {
            
        }

        /// <summary>
        /// PEXExpressionOffsetクラス コピーコンストラクタ
        /// </summary>
        public PEXExpressionOffset(PEXExpressionOffset of)
            : base(of)
        {
            // Reference copy: the new offset targets the same vertex object as the source.
            this.m_vertex = of.m_vertex;
        }

        //------
        #region IPEXExpressionOffsetメンバ

        IPEXVertex IPEXExpressionOffset.Vertex
        {
            get
            {
                return this.m_vertex;
            }
            set
            {
                // Null is accepted; an IPEXVertex that is not a PEXVertex makes the cast throw
                // InvalidCastException.
                this.m_vertex = (PEXVertex)value;
            }
        }

        IPEVector3 IPEXExpressionOffset.Offset
        {
            get
            {
                return ((IPEExpressionOffset)this).Offset;
            }
            set
            {
                ((IPEExpressionOffset)this).Offset = value;
            }
        }

        #endregion

        #region ICloneableメンバ

        object System.ICloneable.Clone()
        {
            return new PEXExpressionOffset(this);
        }

        // 新規追加
        public PEXExpressionOffset Clone()
        {
            return new PEXExpressionOffset(this);
        }

        #endregion
    }
}
