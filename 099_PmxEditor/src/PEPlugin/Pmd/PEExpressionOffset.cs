/*
 * Presents a PmxVertexMorph as an expression offset whose move is edited as a V3. Each constructor
 * fills m_offset, and only WriteBase puts it back into Offset; PEExpression.WriteBase calls it
 * before copying the entry.
 */
using System;
using PmxLib;
using PEPlugin.SDX;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// One vertex offset of a PMD expression: Index is the vertex index, Offset the move.
    /// </summary>
    internal class PEExpressionOffset : PmxVertexMorph, IPEExpressionOffset, ICloneable
    {
        private V3 m_offset;

        public PEExpressionOffset()
            : base()
        {
            m_offset = new V3(Offset);
        }

        public PEExpressionOffset(PmxVertexMorph m)
            : base(m)
        {
            m_offset = new V3(Offset);
        }

        /// <summary>
        /// Clones the cached vector, so a move not yet written back is kept in the copy.
        /// </summary>
        public PEExpressionOffset(PEExpressionOffset m)
            : base(m)
        {
            m_offset = m.m_offset.Clone();
        }

        internal void WriteBase()
        {
            Offset = m_offset;
        }

        IPEVector3 IPEExpressionOffset.Offset
        {
            get { return m_offset; }
            set { m_offset = new V3(value); }
        }

        object ICloneable.Clone()
        {
            return new PEExpressionOffset(this);
        }
    }
}
