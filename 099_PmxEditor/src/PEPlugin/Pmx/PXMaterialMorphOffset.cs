/*
 * Holds one material morph offset with its target kept as a material object. The values come
 * either from a MorphData cleared for multiplying or from a PmxMaterialMorph. In both cases
 * FromData splits the four-component PMX specular into a three-component Specular and a Power.
 * ToBase joins them again and turns the material into an index through a table. The copy
 * constructor makes new vector objects but keeps the same material object.
 */
using System;
using System.Collections.Generic;
using PmxLib;
using PEPlugin.SDX;

namespace PEPlugin.Pmx
{
    /// <summary>
    /// Material morph offset. Material null stands for all materials (index -1); Op is 0 for
    /// multiply, 1 for add. Specular and Power are stored together as the PMX specular value.
    /// </summary>
    internal class PXMaterialMorphOffset : IPXMaterialMorphOffset
    {
        public PXMaterialMorphOffset()
        {
            // Op is not set here and stays 0, which matches the multiply clear.
            var d = new PmxMaterialMorph.MorphData();
            d.Clear(PmxMaterialMorph.OpType.Mul);
            FromData(d);
        }

        public PXMaterialMorphOffset(PmxMaterialMorph m, PXPmx pmx)
        {
            // Needs the model's material objects to exist already, since the index is looked up in
            // pmx.PXMaterial.
            Material = CP.SafeGet(pmx.PXMaterial, m.Index);
            Op = (int)m.Op;
            FromData(m.Data);
        }

        public PXMaterialMorphOffset(PXMaterialMorphOffset o)
        {
            Material = o.Material;
            Op = o.Op;
            Diffuse = new V4(o.Diffuse);
            Specular = o.Specular.Clone();
            Power = o.Power;
            Ambient = o.Ambient.Clone();
            EdgeColor = new V4(o.EdgeColor);
            EdgeSize = o.EdgeSize;
            Tex = new V4(o.Tex);
            Sphere = new V4(o.Sphere);
            Toon = new V4(o.Toon);
        }

        private void FromData(PmxMaterialMorph.MorphData d)
        {
            Diffuse = d.Diffuse;
            // X, Y and Z go into a new V3, and W becomes Power. For example, PMX (0.5, 0.5, 0.5,
            // 5) gives Specular (0.5, 0.5, 0.5) and Power 5.
            Specular = new V3(d.Specular.X, d.Specular.Y, d.Specular.Z);
            Power = d.Specular.W;
            Ambient = d.Ambient;
            EdgeColor = d.EdgeColor;
            EdgeSize = d.EdgeSize;
            Tex = d.Tex;
            Sphere = d.Sphere;
            Toon = d.Toon;
        }

        public PmxBaseMorph ToBase(Dictionary<IPXMaterial, int> mtxTable)
        {
            // A null material gives -1, and so does a material that is no longer in mtxTable.
            int index = (Material != null && mtxTable.ContainsKey(Material)) ? mtxTable[Material] : -1;
            var d = new PmxMaterialMorph.MorphData();
            d.Diffuse = Diffuse;
            d.Specular = new V4(Specular, Power);
            d.Ambient = Ambient;
            d.EdgeColor = EdgeColor;
            d.EdgeSize = EdgeSize;
            d.Tex = Tex;
            d.Sphere = Sphere;
            d.Toon = Toon;
            // Op is cast straight to OpType, so only values that match its members carry meaning.
            return new PmxMaterialMorph(index, d, (PmxMaterialMorph.OpType)Op);
        }

        public IPXMaterial Material { get; set; }
        public int Op { get; set; }
        public V4 Diffuse { get; set; }
        public V3 Specular { get; set; }
        public float Power { get; set; }
        public V3 Ambient { get; set; }
        public V4 EdgeColor { get; set; }
        public float EdgeSize { get; set; }
        public V4 Tex { get; set; }
        public V4 Sphere { get; set; }
        public V4 Toon { get; set; }

        public object Clone()
        {
            return new PXMaterialMorphOffset(this);
        }
    }
}
