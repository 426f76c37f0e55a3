/*
 * Presents a PMX material to plugins. Names, power, edge size, texture names and memo forward to
 * the inherited PEMaterial fields, and the boolean switches and primitive type read and write bits
 * through GetFlag and SetFlag. The colours are exposed through inherited vector fields plus a
 * separate edge colour field. ReadBase and WriteBase are overridden so that each base read also
 * copies EdgeColor into m_edgeColor, and each base write copies it back. UpdateFromBase and
 * ConvertToBase are the public entry points for those two. The face list starts empty in both the
 * default and the PmxMaterial constructor.
 */
using System;
using System.Collections.Generic;
using PmxLib;
using PEPlugin.Pmd;
using PEPlugin.SDX;

namespace PEPlugin.Pmx
{
    /// <summary>
    /// A material as plugins see it. Colours are held as objects and the triangles as face
    /// objects (PXFaces); the model lays the faces out into its face list, FaceCount being the
    /// number of indices the material takes. Flags, texture names and memo are the PMX fields.
    /// </summary>
    internal class PXMaterial : PEMaterial, IPXMaterial
    {
        /// <summary>
        /// Holds the edge colour while plugins edit it. A change made through IPXMaterial.EdgeColor
        /// reaches the inherited EdgeColor only on the next WriteBase.
        /// </summary>
        private V4 m_edgeColor;

        public PXMaterial()
            : base()
        {
            PXFaces = new List<IPXFace>();
        }

        public PXMaterial(PmxMaterial m)
            : base(m)
        {
            PXFaces = new List<IPXFace>();
        }

        /// <summary>
        /// Copies the values; the faces are new face objects on the same vertex objects.
        /// </summary>
        public PXMaterial(PXMaterial m)
            : base(m)
        {
            // A new V4, so changing the copy's edge colour leaves the source's alone.
            m_edgeColor = new V4(m.m_edgeColor);
            PXFaces = new List<IPXFace>(m.PXFaces.Count);
            foreach (var f in m.PXFaces)
            {
                // Faces are copied one by one in the same order, so the copy lays out its indices
                // the same way as the source.
                PXFaces.Add(new PXFace(f));
            }
        }

        protected override void ReadBase()
        {
            base.ReadBase();
            m_edgeColor = EdgeColor;
        }

        internal override void WriteBase()
        {
            base.WriteBase();
            // Assigned after base.WriteBase, so m_edgeColor replaces whatever value the base write
            // left in EdgeColor.
            EdgeColor = m_edgeColor;
        }

        /// <summary>
        /// The setter is private, so the list object stays the same for the life of the material
        /// and callers change only its contents. IPXMaterial.Faces hands out this same list.
        /// </summary>
        public List<IPXFace> PXFaces { get; private set; }

        /// <summary>
        /// Takes the colours from the PMX fields again.
        /// </summary>
        public void UpdateFromBase()
        {
            ReadBase();
        }

        /// <summary>
        /// Puts the colours into the PMX fields.
        /// </summary>
        public void ConvertToBase()
        {
            WriteBase();
        }

        string IPXMaterial.Name
        {
            get { return Name; }
            set { Name = value; }
        }

        string IPXMaterial.NameE
        {
            get { return NameE; }
            set { NameE = value; }
        }

        V4 IPXMaterial.Diffuse
        {
            get { return m_diffuse; }
            set { m_diffuse = value; }
        }

        V3 IPXMaterial.Specular
        {
            get { return m_specular; }
            set { m_specular = value; }
        }

        float IPXMaterial.Power
        {
            get { return Power; }
            set { Power = value; }
        }

        V3 IPXMaterial.Ambient
        {
            get { return m_ambient; }
            set { m_ambient = value; }
        }

        bool IPXMaterial.BothDraw
        {
            // Each switch maps to one flag: the getter tests it through GetFlag, and the setter
            // passes the bool to SetFlag.
            get { return GetFlag(MaterialFlags.BothDraw); }
            set { SetFlag(MaterialFlags.BothDraw, value); }
        }

        bool IPXMaterial.Shadow
        {
            get { return GetFlag(MaterialFlags.Shadow); }
            set { SetFlag(MaterialFlags.Shadow, value); }
        }

        bool IPXMaterial.SelfShadowMap
        {
            get { return GetFlag(MaterialFlags.SelfMap); }
            set { SetFlag(MaterialFlags.SelfMap, value); }
        }

        bool IPXMaterial.SelfShadow
        {
            get { return GetFlag(MaterialFlags.Self); }
            set { SetFlag(MaterialFlags.Self, value); }
        }

        bool IPXMaterial.VertexColor
        {
            get { return GetFlag(MaterialFlags.VertexColor); }
            set { SetFlag(MaterialFlags.VertexColor, value); }
        }

        /// <summary>
        /// Point and line drawing are flags; with neither set the material draws triangles.
        /// </summary>
        PrimitiveType IPXMaterial.PrimitiveType
        {
            get
            {
                // PointDraw is tested before LineDraw, so a material with both bits set reports
                // Point.
                if (GetFlag(MaterialFlags.PointDraw))
                {
                    return PrimitiveType.Point;
                }
                if (GetFlag(MaterialFlags.LineDraw))
                {
                    return PrimitiveType.Line;
                }
                return PrimitiveType.Tri;
            }
            set
            {
                // Both flags are written every time: Tri clears both, while Point or Line sets its
                // own flag and clears the other. The getter then returns exactly what was set.
                SetFlag(MaterialFlags.PointDraw, value == PrimitiveType.Point);
                SetFlag(MaterialFlags.LineDraw, value == PrimitiveType.Line);
            }
        }

        bool IPXMaterial.Edge
        {
            get { return GetFlag(MaterialFlags.Edge); }
            set { SetFlag(MaterialFlags.Edge, value); }
        }

        V4 IPXMaterial.EdgeColor
        {
            get { return m_edgeColor; }
            set { m_edgeColor = value; }
        }

        float IPXMaterial.EdgeSize
        {
            get { return EdgeSize; }
            set { EdgeSize = value; }
        }

        string IPXMaterial.Tex
        {
            get { return Tex; }
            set { Tex = value; }
        }

        string IPXMaterial.Sphere
        {
            get { return Sphere; }
            set { Sphere = value; }
        }

        SphereType IPXMaterial.SphereMode
        {
            // Casts between SphereType and SphereModeType by numeric value.
            get { return (SphereType)SphereMode; }
            set { SphereMode = (SphereModeType)value; }
        }

        string IPXMaterial.Toon
        {
            get { return Toon; }
            set { Toon = value; }
        }

        string IPXMaterial.Memo
        {
            get { return Memo; }
            set { Memo = value; }
        }

        /// <summary>
        /// Returns the live list, so faces added or removed through it change this material
        /// directly.
        /// </summary>
        IList<IPXFace> IPXMaterial.Faces
        {
            get { return PXFaces; }
        }

        /// <summary>
        /// The clone gets new face objects but refers to the same vertex objects.
        /// </summary>
        object ICloneable.Clone()
        {
            return new PXMaterial(this);
        }
    }
}
