/*
 * Lets plugins work with a PMX soft body through object references instead of indices. The
 * settings pass straight to the inherited PMX fields, while the material, anchors and pins are
 * held as material, body and vertex objects. UpdateFromBase turns the stored indices into objects
 * taken from a PXPmx, and ConvertToBase turns them back into indices through lookup tables.
 * Between those two calls the index fields do not follow plugin edits.
 */
using System;
using System.Collections.Generic;
using PmxLib;

namespace PEPlugin.Pmx
{
    /// <summary>
    /// A soft body as plugins see it: material, anchor bodies and vertices, and pinned vertices as
    /// objects. The settings are the PMX fields.
    /// </summary>
    internal class PXSoftBody : PmxSoftBody, IPXSoftBody
    {
        /// <summary>
        /// Null until UpdateFromBase, the copy constructor or the interface setter gives it a
        /// value; ConvertToBase writes -1 while it is null.
        /// </summary>
        private IPXMaterial m_material;
        /// <summary>
        /// After UpdateFromBase or ConvertToBase this holds one entry per PMX anchor, in the same
        /// order as BodyAnchorList.
        /// </summary>
        private List<IPXSoftBodyAnchor> m_anchors;
        private List<IPXVertex> m_pins;

        public PXSoftBody()
            : base()
        {
            m_anchors = new List<IPXSoftBodyAnchor>();
            m_pins = new List<IPXVertex>();
        }

        /// <summary>
        /// The anchor and pin lists start empty even when sb has anchors and pins; UpdateFromBase
        /// must run before plugins read them.
        /// </summary>
        public PXSoftBody(PmxSoftBody sb)
            : base(sb, true)
        {
            m_anchors = new List<IPXSoftBodyAnchor>();
            m_pins = new List<IPXVertex>();
        }

        /// <summary>
        /// Copies the settings and the anchor list; material, bodies and vertices are the same
        /// objects.
        /// </summary>
        public PXSoftBody(PXSoftBody sb)
            : base(sb, true)
        {
            m_material = sb.m_material;
            // Each anchor is a new object, so changing Body, Vertex or Near on the copy leaves
            // sb's anchors alone.
            m_anchors = new List<IPXSoftBodyAnchor>(sb.m_anchors.Count);
            foreach (var a in sb.m_anchors)
            {
                m_anchors.Add(new PXSoftBodyAnchor(a));
            }
            // A new list, so adding or removing pins on the copy doesn't change sb's pins.
            m_pins = new List<IPXVertex>(sb.m_pins);
        }

        public void UpdateFromBase(PXPmx pmx)
        {
            // Objects are looked up in pmx's material, body and vertex lists, so those lists must
            // already hold the objects for this model's indices.
            m_material = CP.SafeGet(pmx.PXMaterial, Material);
            // Cleared first so that calling UpdateFromBase again replaces the objects rather than
            // appending a second set.
            m_anchors.Clear();
            foreach (var a in BodyAnchorList)
            {
                var pa = new PXSoftBodyAnchor();
                pa.Body = CP.SafeGet(pmx.PXBody, a.Body);
                pa.Vertex = CP.SafeGet(pmx.PXVertex, a.Vertex);
                pa.Near = a.IsNear;
                m_anchors.Add(pa);
            }
            m_pins.Clear();
            foreach (var p in VertexPinList)
            {
                m_pins.Add(CP.SafeGet(pmx.PXVertex, p.Vertex));
            }
        }

        /// <summary>
        /// Writes the material, anchors and pins with indices; objects not in the tables become
        /// -1.
        /// </summary>
        public void ConvertToBase(Dictionary<IPXVertex, int> vxTable, Dictionary<IPXMaterial, int> mtxTable, Dictionary<IPXBody, int> bdxTable)
        {
            // The null test comes before ContainsKey because a Dictionary throws on a null key;
            // for example, a material removed from the model and missing from mtxTable gives
            // Material = -1.
            Material = (m_material != null && mtxTable.ContainsKey(m_material)) ? mtxTable[m_material] : -1;
            // The PMX lists are rebuilt from the object lists, so an anchor or pin whose objects
            // are gone stays in place with -1 instead of being dropped.
            BodyAnchorList.Clear();
            foreach (var a in m_anchors)
            {
                var ba = new BodyAnchor();
                ba.Body = (a.Body != null && bdxTable.ContainsKey(a.Body)) ? bdxTable[a.Body] : -1;
                ba.Vertex = (a.Vertex != null && vxTable.ContainsKey(a.Vertex)) ? vxTable[a.Vertex] : -1;
                ba.IsNear = a.Near;
                BodyAnchorList.Add(ba);
            }
            VertexPinList.Clear();
            foreach (var p in m_pins)
            {
                var vp = new VertexPin();
                vp.Vertex = (p != null && vxTable.ContainsKey(p)) ? vxTable[p] : -1;
                VertexPinList.Add(vp);
            }
        }

        /// <summary>
        /// Most of these members pass straight to the inherited PMX fields, so a set takes effect
        /// at once; Material, Anchors and Pins go to the object fields and reach the PMX fields
        /// only through ConvertToBase.
        /// </summary>
        string IPXSoftBody.Name { get { return Name; } set { Name = value; } }
        string IPXSoftBody.NameE { get { return NameE; } set { NameE = value; } }
        /// <summary>
        /// The shape is converted by casting, so each SoftBodyShape value maps to the ShapeKind
        /// with the same number.
        /// </summary>
        SoftBodyShape IPXSoftBody.Shape { get { return (SoftBodyShape)Shape; } set { Shape = (ShapeKind)value; } }
        IPXMaterial IPXSoftBody.Material { get { return m_material; } set { m_material = value; } }
        int IPXSoftBody.Group { get { return Group; } set { Group = value; } }
        /// <summary>
        /// Has no setter; the interface exposes the array that PassGroup.Flags gives.
        /// </summary>
        bool[] IPXSoftBody.PassGroup { get { return PassGroup.Flags; } }
        bool IPXSoftBody.GenerateBendingLinks { get { return IsGenerateBendingLinks; } set { IsGenerateBendingLinks = value; } }
        bool IPXSoftBody.GenerateClusters { get { return IsGenerateClusters; } set { IsGenerateClusters = value; } }
        bool IPXSoftBody.RandomizeConstraints { get { return IsRandomizeConstraints; } set { IsRandomizeConstraints = value; } }
        int IPXSoftBody.BendingLinkDistance { get { return BendingLinkDistance; } set { BendingLinkDistance = value; } }
        int IPXSoftBody.ClusterCount { get { return ClusterCount; } set { ClusterCount = value; } }
        float IPXSoftBody.TotalMass { get { return TotalMass; } set { TotalMass = value; } }
        float IPXSoftBody.Margin { get { return Margin; } set { Margin = value; } }
        int IPXSoftBody.AeroModel { get { return Config.AeroModel; } set { Config.AeroModel = value; } }
        float IPXSoftBody.VCF { get { return Config.VCF; } set { Config.VCF = value; } }
        float IPXSoftBody.DP { get { return Config.DP; } set { Config.DP = value; } }
        float IPXSoftBody.DG { get { return Config.DG; } set { Config.DG = value; } }
        float IPXSoftBody.LF { get { return Config.LF; } set { Config.LF = value; } }
        float IPXSoftBody.PR { get { return Config.PR; } set { Config.PR = value; } }
        float IPXSoftBody.VC { get { return Config.VC; } set { Config.VC = value; } }
        float IPXSoftBody.DF { get { return Config.DF; } set { Config.DF = value; } }
        float IPXSoftBody.MT { get { return Config.MT; } set { Config.MT = value; } }
        float IPXSoftBody.CHR { get { return Config.CHR; } set { Config.CHR = value; } }
        float IPXSoftBody.KHR { get { return Config.KHR; } set { Config.KHR = value; } }
        float IPXSoftBody.SHR { get { return Config.SHR; } set { Config.SHR = value; } }
        float IPXSoftBody.AHR { get { return Config.AHR; } set { Config.AHR = value; } }
        float IPXSoftBody.SRHR_CL { get { return Config.SRHR_CL; } set { Config.SRHR_CL = value; } }
        float IPXSoftBody.SKHR_CL { get { return Config.SKHR_CL; } set { Config.SKHR_CL = value; } }
        float IPXSoftBody.SSHR_CL { get { return Config.SSHR_CL; } set { Config.SSHR_CL = value; } }
        float IPXSoftBody.SR_SPLT_CL { get { return Config.SR_SPLT_CL; } set { Config.SR_SPLT_CL = value; } }
        float IPXSoftBody.SK_SPLT_CL { get { return Config.SK_SPLT_CL; } set { Config.SK_SPLT_CL = value; } }
        float IPXSoftBody.SS_SPLT_CL { get { return Config.SS_SPLT_CL; } set { Config.SS_SPLT_CL = value; } }
        int IPXSoftBody.V_IT { get { return Config.V_IT; } set { Config.V_IT = value; } }
        int IPXSoftBody.P_IT { get { return Config.P_IT; } set { Config.P_IT = value; } }
        int IPXSoftBody.D_IT { get { return Config.D_IT; } set { Config.D_IT = value; } }
        int IPXSoftBody.C_IT { get { return Config.C_IT; } set { Config.C_IT = value; } }
        float IPXSoftBody.LST { get { return MaterialConfig.LST; } set { MaterialConfig.LST = value; } }
        float IPXSoftBody.AST { get { return MaterialConfig.AST; } set { MaterialConfig.AST = value; } }
        float IPXSoftBody.VST { get { return MaterialConfig.VST; } set { MaterialConfig.VST = value; } }
        /// <summary>
        /// Returns the live list, so a plugin's Add or Remove edits this soft body directly.
        /// </summary>
        IList<IPXSoftBodyAnchor> IPXSoftBody.Anchors { get { return m_anchors; } }
        IList<IPXVertex> IPXSoftBody.Pins { get { return m_pins; } }

        /// <summary>
        /// Goes through the copy constructor, so the clone's anchors and pin list are its own.
        /// </summary>
        object ICloneable.Clone()
        {
            return new PXSoftBody(this);
        }
    }
}
