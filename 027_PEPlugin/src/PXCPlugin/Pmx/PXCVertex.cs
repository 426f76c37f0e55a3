/*
 * Stores one vertex's geometry, texture coordinates, up to four bone weights, SDEF data and edge
 * scale. The copy constructor clones each V2, V3 and V4, so a copy shares no vector with its
 * source, while the four bone references and the SDEF and QDEF flags are copied as they are.
 */
using System;
using PEPlugin.Pmx;
using PEPlugin.SDX;

namespace PXCPlugin.Pmx
{
    /// <summary>
    /// Vertex: position, normal, UV and four additional UVs, up to four weighted bones, the SDEF
    /// parameters and the edge scale. A new vertex has full weight on Bone1 and edge scale 1.
    /// </summary>
    internal class PXCVertex : IPXVertex, ICloneable
    {
        public PXCVertex()
        {
            Position = new V3();
            Normal = new V3();
            UV = new V2();
            UVA1 = new V4();
            UVA2 = new V4();
            UVA3 = new V4();
            UVA4 = new V4();
            // Only Weight1 is set; Weight2 to Weight4 stay 0 and Bone1 to Bone4 stay null, so a
            // new vertex puts its whole weight on a Bone1 that is not yet assigned.
            Weight1 = 1.0f;
            SDEF_C = new V3();
            SDEF_R0 = new V3();
            SDEF_R1 = new V3();
            EdgeScale = 1.0f;
        }

        /// <summary>
        /// Copies the values; the bones are the same objects as in v.
        /// </summary>
        public PXCVertex(PXCVertex v)
        {
            Position = v.Position.Clone();
            Normal = v.Normal.Clone();
            UV = v.UV.Clone();
            UVA1 = v.UVA1.Clone();
            UVA2 = v.UVA2.Clone();
            UVA3 = v.UVA3.Clone();
            UVA4 = v.UVA4.Clone();
            // Bone references are shared, so the copy is weighted to the very bone objects of v;
            // reassign them to bind it to other bones.
            Bone1 = v.Bone1;
            Bone2 = v.Bone2;
            Bone3 = v.Bone3;
            Bone4 = v.Bone4;
            Weight1 = v.Weight1;
            Weight2 = v.Weight2;
            Weight3 = v.Weight3;
            Weight4 = v.Weight4;
            SDEF = v.SDEF;
            // The SDEF vectors are cloned even when SDEF is false, so the copy keeps them if the
            // flag is turned on later.
            SDEF_C = v.SDEF_C.Clone();
            SDEF_R0 = v.SDEF_R0.Clone();
            SDEF_R1 = v.SDEF_R1.Clone();
            QDEF = v.QDEF;
            EdgeScale = v.EdgeScale;
        }

        public V3 Position { get; set; }
        public V3 Normal { get; set; }
        public V2 UV { get; set; }
        public V4 UVA1 { get; set; }
        public V4 UVA2 { get; set; }
        public V4 UVA3 { get; set; }
        public V4 UVA4 { get; set; }

        public IPXBone Bone1 { get; set; }
        public IPXBone Bone2 { get; set; }
        public IPXBone Bone3 { get; set; }
        public IPXBone Bone4 { get; set; }
        public float Weight1 { get; set; }
        public float Weight2 { get; set; }
        public float Weight3 { get; set; }
        public float Weight4 { get; set; }

        public bool SDEF { get; set; }
        public V3 SDEF_C { get; set; }
        public V3 SDEF_R0 { get; set; }
        public V3 SDEF_R1 { get; set; }
        public bool QDEF { get; set; }

        public float EdgeScale { get; set; }

        /// <summary>
        /// Returns a PXCVertex typed as object, to satisfy ICloneable; cast it back to use it.
        /// </summary>
        public object Clone()
        {
            return new PXCVertex(this);
        }
    }
}
