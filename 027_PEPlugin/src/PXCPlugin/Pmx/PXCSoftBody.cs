/*
 * Holds one soft body: shape, source material, collision group and pass flags, generation options,
 * a block of numeric simulation parameters, anchors to rigid bodies and pinned vertices. The copy
 * constructor copies each scalar, clones the PassGroup array, builds a new anchor object per
 * anchor and a new pin list, so later edits to either soft body's flags, anchors or pin list do
 * not reach the other. Anchors and Pins return the same lists as PXAnchors and PXPins.
 */
using System;
using System.Collections.Generic;
using PEPlugin.Pmx;

namespace PXCPlugin.Pmx
{
    /// <summary>
    /// Soft body built on a material's faces, with its simulation parameters, anchors to rigid
    /// bodies and pinned vertices. PassGroup works as for rigid bodies.
    /// </summary>
    internal class PXCSoftBody : IPXSoftBody, ICloneable
    {
        public PXCSoftBody()
        {
            Name = "";
            NameE = "";
            // A new soft body is a TriMesh; Material is null and every numeric parameter and flag
            // not set here starts at 0 or false.
            Shape = SoftBodyShape.TriMesh;
            // One pass flag per collision group, the length taken from PXCBody.GroupCount; callers
            // change the elements, since the array itself cannot be replaced from outside.
            PassGroup = new bool[PXCBody.GroupCount];
            PXAnchors = new List<IPXSoftBodyAnchor>();
            PXPins = new List<IPXVertex>();
        }

        /// <summary>
        /// Copies the values, the anchors and the pin list; material, bodies and vertices are the
        /// same objects as in sb.
        /// </summary>
        public PXCSoftBody(PXCSoftBody sb)
        {
            Name = sb.Name;
            NameE = sb.NameE;
            Shape = sb.Shape;
            Material = sb.Material;
            Group = sb.Group;
            // Array.Clone makes a shallow copy, which for bool elements is a full copy, so the two
            // soft bodies get independent pass flags.
            PassGroup = (bool[])sb.PassGroup.Clone();
            GenerateBendingLinks = sb.GenerateBendingLinks;
            GenerateClusters = sb.GenerateClusters;
            RandomizeConstraints = sb.RandomizeConstraints;
            BendingLinkDistance = sb.BendingLinkDistance;
            ClusterCount = sb.ClusterCount;
            TotalMass = sb.TotalMass;
            Margin = sb.Margin;
            AeroModel = sb.AeroModel;
            // The parameters from VCF to VST are copied one by one; a parameter added to the class
            // must also be added here, or copies will hold its default instead of sb's value.
            VCF = sb.VCF;
            DP = sb.DP;
            DG = sb.DG;
            LF = sb.LF;
            PR = sb.PR;
            VC = sb.VC;
            DF = sb.DF;
            MT = sb.MT;
            CHR = sb.CHR;
            KHR = sb.KHR;
            SHR = sb.SHR;
            AHR = sb.AHR;
            SRHR_CL = sb.SRHR_CL;
            SKHR_CL = sb.SKHR_CL;
            SSHR_CL = sb.SSHR_CL;
            SR_SPLT_CL = sb.SR_SPLT_CL;
            SK_SPLT_CL = sb.SK_SPLT_CL;
            SS_SPLT_CL = sb.SS_SPLT_CL;
            V_IT = sb.V_IT;
            P_IT = sb.P_IT;
            D_IT = sb.D_IT;
            C_IT = sb.C_IT;
            LST = sb.LST;
            AST = sb.AST;
            VST = sb.VST;
            PXAnchors = new List<IPXSoftBodyAnchor>(sb.PXAnchors.Count);
            for (int i = 0; i < sb.PXAnchors.Count; i++)
            {
                // Each anchor becomes a new PXCSoftBodyAnchor with the same body, vertex and Near
                // flag, so editing an anchor on the copy leaves sb's anchor unchanged.
                PXAnchors.Add(new PXCSoftBodyAnchor(sb.PXAnchors[i]));
            }
            // The List copy constructor gives a new list of the same vertex objects; adding or
            // removing a pin on one soft body does not affect the other.
            PXPins = new List<IPXVertex>(sb.PXPins);
        }

        public string Name { get; set; }
        public string NameE { get; set; }
        public SoftBodyShape Shape { get; set; }
        public IPXMaterial Material { get; set; }
        public int Group { get; set; }
        /// <summary>
        /// The array reference is set only in the constructors, but its elements can be written by
        /// anyone holding it.
        /// </summary>
        public bool[] PassGroup { get; private set; }

        public bool GenerateBendingLinks { get; set; }
        public bool GenerateClusters { get; set; }
        public bool RandomizeConstraints { get; set; }
        public int BendingLinkDistance { get; set; }
        public int ClusterCount { get; set; }
        public float TotalMass { get; set; }
        public float Margin { get; set; }
        public int AeroModel { get; set; }

        public float VCF { get; set; }
        public float DP { get; set; }
        public float DG { get; set; }
        public float LF { get; set; }
        public float PR { get; set; }
        public float VC { get; set; }
        public float DF { get; set; }
        public float MT { get; set; }
        public float CHR { get; set; }
        public float KHR { get; set; }
        public float SHR { get; set; }
        public float AHR { get; set; }
        public float SRHR_CL { get; set; }
        public float SKHR_CL { get; set; }
        public float SSHR_CL { get; set; }
        public float SR_SPLT_CL { get; set; }
        public float SK_SPLT_CL { get; set; }
        public float SS_SPLT_CL { get; set; }
        public int V_IT { get; set; }
        public int P_IT { get; set; }
        public int D_IT { get; set; }
        public int C_IT { get; set; }
        public float LST { get; set; }
        public float AST { get; set; }
        public float VST { get; set; }

        public List<IPXSoftBodyAnchor> PXAnchors { get; private set; }
        /// <summary>
        /// Anchors returns the same List as PXAnchors, and Pins below the same List as PXPins, not
        /// copies.
        /// </summary>
        public IList<IPXSoftBodyAnchor> Anchors { get { return PXAnchors; } }
        public List<IPXVertex> PXPins { get; private set; }
        public IList<IPXVertex> Pins { get { return PXPins; } }

        public object Clone()
        {
            return new PXCSoftBody(this);
        }
    }
}
