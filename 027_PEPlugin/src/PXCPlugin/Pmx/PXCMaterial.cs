/*
 * Stores a material's colours, drawing flags, edge settings, texture names and the faces it draws.
 * The copy constructor clones each colour vector and rebuilds the face list with new PXCFace
 * objects, so the copy owns its list and face objects while the vertices stay shared. Faces and
 * PXFaces expose one and the same list.
 */
using System;
using System.Collections.Generic;
using PEPlugin.Pmx;
using PEPlugin.SDX;

namespace PXCPlugin.Pmx
{
    /// <summary>
    /// Material with its own faces. A new material is opaque white with black specular, ambient
    /// and edge colour, edge size 1 and no textures.
    /// </summary>
    internal class PXCMaterial : IPXMaterial, ICloneable
    {
        public PXCMaterial()
        {
            Name = "";
            NameE = "";
            Diffuse = new V4(1.0f, 1.0f, 1.0f, 1.0f);
            Specular = new V3();
            Power = 0.0f;
            Ambient = new V3();
            PrimitiveType = PrimitiveType.Tri;
            EdgeColor = new V4(0.0f, 0.0f, 0.0f, 1.0f);
            EdgeSize = 1.0f;
            // Texture, sphere and toon names start as empty strings rather than null, so they can
            // be read without a null check.
            Tex = "";
            Sphere = "";
            SphereMode = SphereType.Mul;
            Toon = "";
            Memo = "";
            PXFaces = new List<IPXFace>();
        }

        /// <summary>
        /// Copies the values and every face; the faces still point at the vertex objects of m.
        /// </summary>
        public PXCMaterial(PXCMaterial m)
        {
            Name = m.Name;
            NameE = m.NameE;
            Diffuse = m.Diffuse.Clone();
            Specular = m.Specular.Clone();
            Power = m.Power;
            Ambient = m.Ambient.Clone();
            // BothDraw, Shadow, SelfShadowMap, SelfShadow, VertexColor and Edge are never set by
            // the default constructor, so they start false; the copy carries over whatever m
            // holds.
            BothDraw = m.BothDraw;
            Shadow = m.Shadow;
            SelfShadowMap = m.SelfShadowMap;
            SelfShadow = m.SelfShadow;
            VertexColor = m.VertexColor;
            PrimitiveType = m.PrimitiveType;
            Edge = m.Edge;
            EdgeColor = m.EdgeColor.Clone();
            EdgeSize = m.EdgeSize;
            // Strings are assigned directly; being immutable, they need no cloning.
            Tex = m.Tex;
            Sphere = m.Sphere;
            SphereMode = m.SphereMode;
            Toon = m.Toon;
            Memo = m.Memo;
            // Capacity is set to m's face count, so the loop adds every face without the list
            // regrowing.
            PXFaces = new List<IPXFace>(m.PXFaces.Count);
            for (int i = 0; i < m.PXFaces.Count; i++)
            {
                // Each face of m, whatever IPXFace type it is, becomes a PXCFace, so the copy's
                // list holds only PXCFace objects.
                PXFaces.Add(new PXCFace(m.PXFaces[i]));
            }
        }

        public string Name { get; set; }
        public string NameE { get; set; }

        public V4 Diffuse { get; set; }
        public V3 Specular { get; set; }
        public float Power { get; set; }
        public V3 Ambient { get; set; }

        public bool BothDraw { get; set; }
        public bool Shadow { get; set; }
        public bool SelfShadowMap { get; set; }
        public bool SelfShadow { get; set; }
        public bool VertexColor { get; set; }
        public PrimitiveType PrimitiveType { get; set; }

        public bool Edge { get; set; }
        public V4 EdgeColor { get; set; }
        public float EdgeSize { get; set; }

        public string Tex { get; set; }
        public string Sphere { get; set; }
        public SphereType SphereMode { get; set; }
        public string Toon { get; set; }
        public string Memo { get; set; }

        /// <summary>
        /// Only the constructors assign this list, so the list object stays the same for the
        /// material's life; callers change its contents instead.
        /// </summary>
        public List<IPXFace> PXFaces { get; private set; }
        /// <summary>
        /// Returns the same List as PXFaces, not a copy, so an edit made through either is seen
        /// through both.
        /// </summary>
        public IList<IPXFace> Faces { get { return PXFaces; } }

        public object Clone()
        {
            return new PXCMaterial(this);
        }
    }
}
