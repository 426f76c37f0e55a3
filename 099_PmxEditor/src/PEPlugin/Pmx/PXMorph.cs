/*
 * Presents a PMX morph to plugins, keeping a list of offset objects alongside the inherited
 * OffsetList of index-based PMX offsets. UpdateFromBase rebuilds the object list from OffsetList,
 * and needs the model's vertex, bone, material, morph and body objects to exist. ConvertToBase
 * rebuilds OffsetList from the object list, using tables from object to index. Between those calls
 * the two lists are independent, and plugins see only the object list, through Offsets.
 */
using System;
using System.Collections.Generic;
using PmxLib;
using PEPlugin.Pmd;

namespace PEPlugin.Pmx
{
    /// <summary>
    /// A morph as plugins see it. The offsets are offset objects holding vertex, bone, material,
    /// morph or body objects; UpdateFromBase builds them from the PMX offsets, ConvertToBase writes
    /// them back with indices. Name, panel and kind are the PMX fields.
    /// </summary>
    internal class PXMorph : PEExpression, IPXMorph
    {
        private List<IPXMorphOffset> m_pxOffsets;

        public PXMorph()
            : base()
        {
            m_pxOffsets = new List<IPXMorphOffset>();
        }

        public PXMorph(PmxMorph m)
            : base(m)
        {
            m_pxOffsets = new List<IPXMorphOffset>();
        }

        /// <summary>
        /// Copies the offsets; the objects they refer to are the same.
        /// </summary>
        public PXMorph(PXMorph m)
            : base(m)
        {
            // Each offset is cloned through its own Clone, so the copy's list can be edited
            // without touching the source's. What a clone shares with its source depends on the
            // offset type.
            m_pxOffsets = new List<IPXMorphOffset>(m.m_pxOffsets.Count);
            foreach (var o in m.m_pxOffsets)
            {
                m_pxOffsets.Add((IPXMorphOffset)o.Clone());
            }
        }

        /// <summary>
        /// Offset objects for the PMX offsets, with the objects of pmx for their indices.
        /// </summary>
        public void UpdateFromBase(PXPmx pmx)
        {
            // Cleared first, so calling this again replaces the offsets instead of appending to
            // them.
            m_pxOffsets.Clear();
            // Each PMX offset is matched by its runtime type. An offset that fits none of the six
            // branches gets no object and is left out of the list.
            foreach (var o in OffsetList)
            {
                if (o is PmxVertexMorph)
                {
                    m_pxOffsets.Add(new PXVertexMorphOffset((PmxVertexMorph)o, pmx));
                }
                else if (o is PmxUVMorph)
                {
                    m_pxOffsets.Add(new PXUVMorphOffset((PmxUVMorph)o, pmx));
                }
                else if (o is PmxBoneMorph)
                {
                    m_pxOffsets.Add(new PXBoneMorphOffset((PmxBoneMorph)o, pmx));
                }
                else if (o is PmxMaterialMorph)
                {
                    m_pxOffsets.Add(new PXMaterialMorphOffset((PmxMaterialMorph)o, pmx));
                }
                else if (o is PmxGroupMorph)
                {
                    m_pxOffsets.Add(new PXGroupMorphOffset((PmxGroupMorph)o, pmx));
                }
                else if (o is PmxImpulseMorph)
                {
                    m_pxOffsets.Add(new PXImpulseMorphOffset((PmxImpulseMorph)o, pmx));
                }
            }
        }

        /// <summary>
        /// Replaces the PMX offsets by the offset objects, their objects looked up in the tables.
        /// </summary>
        public void ConvertToBase(Dictionary<IPXVertex, int> vxTable, Dictionary<IPXBone, int> bxTable, Dictionary<IPXMorph, int> mxTable, Dictionary<IPXBody, int> bdxTable, Dictionary<IPXMaterial, int> mtxTable)
        {
            // Cleared first, so OffsetList ends up holding only what the object list yields. An
            // offset object of a class outside the six checked is dropped.
            OffsetList.Clear();
            foreach (var o in m_pxOffsets)
            {
                if (o is PXVertexMorphOffset)
                {
                    OffsetList.Add(((PXVertexMorphOffset)o).ToBase(vxTable));
                }
                else if (o is PXUVMorphOffset)
                {
                    // UV offsets are resolved with the same vertex table as vertex offsets.
                    OffsetList.Add(((PXUVMorphOffset)o).ToBase(vxTable));
                }
                else if (o is PXBoneMorphOffset)
                {
                    OffsetList.Add(((PXBoneMorphOffset)o).ToBase(bxTable));
                }
                else if (o is PXMaterialMorphOffset)
                {
                    OffsetList.Add(((PXMaterialMorphOffset)o).ToBase(mtxTable));
                }
                else if (o is PXGroupMorphOffset)
                {
                    OffsetList.Add(((PXGroupMorphOffset)o).ToBase(mxTable));
                }
                else if (o is PXImpulseMorphOffset)
                {
                    OffsetList.Add(((PXImpulseMorphOffset)o).ToBase(bdxTable));
                }
            }
        }

        string IPXMorph.Name
        {
            get { return Name; }
            set { Name = value; }
        }

        string IPXMorph.NameE
        {
            get { return NameE; }
            set { NameE = value; }
        }

        int IPXMorph.Panel
        {
            get { return Panel; }
            set { Panel = value; }
        }

        MorphKind IPXMorph.Kind
        {
            get { return (MorphKind)Kind; }
            // Casts between MorphKind and OffsetKind by numeric value.
            set { Kind = (OffsetKind)value; }
        }

        /// <summary>
        /// These forward to the inherited members of the same name and are read-only for plugins.
        /// </summary>
        bool IPXMorph.IsVertex { get { return IsVertex; } }
        bool IPXMorph.IsUV { get { return IsUV; } }
        bool IPXMorph.IsBone { get { return IsBone; } }
        bool IPXMorph.IsMaterial { get { return IsMaterial; } }
        bool IPXMorph.IsGroup { get { return IsGroup; } }
        bool IPXMorph.IsFlip { get { return IsFlip; } }
        bool IPXMorph.IsImpulse { get { return IsImpulse; } }

        /// <summary>
        /// Returns the live list. Changes made through it reach the PMX offsets only at the next
        /// ConvertToBase.
        /// </summary>
        IList<IPXMorphOffset> IPXMorph.Offsets
        {
            get { return m_pxOffsets; }
        }

        object ICloneable.Clone()
        {
            return new PXMorph(this);
        }
    }
}
