/*
 * Presents a PmxMorph as a vertex expression. ReadBase turns each vertex-morph offset into a
 * PEExpressionOffset held in m_offsets, which plugins edit through Offsets. WriteBase clears
 * OffsetList and rebuilds it from that list, having each offset write its own vector back first.
 */
using System;
using System.Collections.Generic;
using PmxLib;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// A PMX vertex morph seen as a PMD expression. Category is the morph's panel. The offsets are
    /// kept as their own list; WriteBase puts them back as the morph's vertex offsets.
    /// </summary>
    internal class PEExpression : PmxMorph, IPEExpression, ICloneable
    {
        private List<IPEExpressionOffset> m_offsets;

        public PEExpression()
            : base()
        {
            Kind = OffsetKind.Vertex;
            ReadBase();
        }

        public PEExpression(PmxMorph m)
            : base(m, true)
        {
            ReadBase();
        }

        /// <summary>
        /// Clones each offset through ICloneable instead of sharing the source's offset objects.
        /// </summary>
        public PEExpression(PEExpression m)
            : base(m, true)
        {
            m_offsets = new List<IPEExpressionOffset>(m.m_offsets.Count);
            foreach (var o in m.m_offsets)
            {
                m_offsets.Add((IPEExpressionOffset)o.Clone());
            }
        }

        protected virtual void ReadBase()
        {
            m_offsets = new List<IPEExpressionOffset>(OffsetList.Count);
            foreach (var o in OffsetList)
            {
                // Offsets of other kinds are skipped here, and since WriteBase rebuilds OffsetList
                // from m_offsets alone, they are gone after the next write.
                var vm = o as PmxVertexMorph;
                if (vm != null)
                {
                    m_offsets.Add(new PEExpressionOffset(vm));
                }
            }
        }

        internal virtual void WriteBase()
        {
            Kind = OffsetKind.Vertex;
            OffsetList.Clear();
            foreach (var o in m_offsets)
            {
                // An offset added through Offsets that is not a PEExpressionOffset is left out of
                // the rebuilt list.
                var eo = o as PEExpressionOffset;
                if (eo == null)
                {
                    continue;
                }
                // Writes the cached vector into the offset first, so the PmxVertexMorph built from
                // it carries the edited move.
                eo.WriteBase();
                OffsetList.Add(new PmxVertexMorph(eo));
            }
        }

        string IPEExpression.Name
        {
            get { return Name; }
            set { Name = value; }
        }

        string IPEExpression.NameE
        {
            get { return NameE; }
            set { NameE = value; }
        }

        ExpressionCategory IPEExpression.Category
        {
            get { return (ExpressionCategory)Panel; }
            set { Panel = (int)value; }
        }

        IList<IPEExpressionOffset> IPEExpression.Offsets
        {
            get { return m_offsets; }
        }

        object ICloneable.Clone()
        {
            return new PEExpression(this);
        }
    }
}
