/*
 * Describes how one morph changes a material: each colour, power, edge, texture, sphere and toon
 * field is combined with the material's own value by the operation in Op. Every vector starts as a
 * new V3 or V4 and Clone copies each one, so a cloned offset shares no vector with its source.
 */
using System;
using PEPlugin.Pmx;
using PEPlugin.SDX;

namespace PXCPlugin.Pmx
{
    /// <summary>
    /// Material change: Op 0 multiplies the material's values, 1 adds to them. A null Material
    /// stands for all materials.
    /// </summary>
    internal class PXCMaterialMorphOffset : IPXMaterialMorphOffset
    {
        public PXCMaterialMorphOffset()
        {
            Diffuse = new V4();
            Specular = new V3();
            Ambient = new V3();
            EdgeColor = new V4();
            Tex = new V4();
            Sphere = new V4();
            Toon = new V4();
        }

        public IPXMaterial Material { get; set; }
        public int Op { get; set; }
        public V4 Diffuse { get; set; }
        public V3 Specular { get; set; }
        /// <summary>
        /// Power and EdgeSize are plain floats left at the default 0, which is why the constructor
        /// does not set them.
        /// </summary>
        public float Power { get; set; }
        public V3 Ambient { get; set; }
        public V4 EdgeColor { get; set; }
        public float EdgeSize { get; set; }
        public V4 Tex { get; set; }
        public V4 Sphere { get; set; }
        public V4 Toon { get; set; }

        /// <summary>
        /// Copies the values; the material is the same object.
        /// </summary>
        public object Clone()
        {
            PXCMaterialMorphOffset o = new PXCMaterialMorphOffset();
            // Material is copied by reference, including a null, so a cloned offset still affects
            // the same material or, for null, all of them.
            o.Material = Material;
            // Op is copied as a raw int; values other than 0 and 1 are passed through as they are.
            o.Op = Op;
            o.Diffuse = Diffuse.Clone();
            o.Specular = Specular.Clone();
            o.Power = Power;
            o.Ambient = Ambient.Clone();
            o.EdgeColor = EdgeColor.Clone();
            o.EdgeSize = EdgeSize;
            o.Tex = Tex.Clone();
            o.Sphere = Sphere.Clone();
            o.Toon = Toon.Clone();
            return o;
        }
    }
}
