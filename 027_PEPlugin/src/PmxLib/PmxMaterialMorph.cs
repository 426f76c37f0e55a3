/*
 * Holds one material morph offset: a target material index, an operation and a MorphData set of
 * values. MorphData carries the arithmetic. Clear sets the neutral values of an operation, Mul and
 * Add fold another set into an accumulator, and Inter blends two sets by a weight. PmxMaterial
 * keeps one accumulator per operation (OffsetMul, OffsetAdd) and resets them with this same Clear.
 * In memory Specular and the power share one Vector4; the stream stores them as a Vector3 followed
 * by a float.
 */
using System.IO;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// Material morph offset: values multiplied with or added to one material, or to every
    /// material when Index is -1 (RefAllMaterial).
    /// </summary>
    public class PmxMaterialMorph : PmxBaseMorph
    {
        /// <summary>
        /// How the data is applied, as numbered in the file.
        /// </summary>
        public enum OpType
        {
            Mul = 0,
            Add = 1,

            MUL = Mul,
            ADD = Add,
        }

        /// <summary>
        /// The values of a material offset. Specular.W is the specular power; Tex, Sphere and
        /// Toon are the texture colour factors.
        /// </summary>
        public struct MorphData
        {
            public Vector4 Diffuse;
            public Vector4 Specular;
            public Vector3 Ambient;
            public Vector4 EdgeColor;
            public float EdgeSize;
            public Vector4 Tex;
            public Vector4 Sphere;
            public Vector4 Toon;

            /// <summary>
            /// The neutral values of op: all 1 for Mul, all 0 for Add.
            /// </summary>
            public void Clear(OpType op)
            {
                // Example: Clear(Mul) puts 1 everywhere, so multiplying by it changes nothing.
                // Clear(Add) puts 0 everywhere, so adding it changes nothing.
                float v = op == OpType.Mul ? 1f : 0f;
                Diffuse = new Vector4(v, v, v, v);
                Specular = new Vector4(v, v, v, v);
                Ambient = new Vector3(v, v, v);
                EdgeColor = new Vector4(v, v, v, v);
                EdgeSize = v;
                Tex = new Vector4(v, v, v, v);
                Sphere = new Vector4(v, v, v, v);
                Toon = new Vector4(v, v, v, v);
            }

            /// <summary>
            /// Multiplies every value by the one in d.
            /// </summary>
            public void Mul(MorphData d)
            {
                // Works component by component. For example, Diffuse (0.5,1,1,1) times (2,0.5,1,1)
                // gives (1,0.5,1,1).
                Diffuse = Mul4(Diffuse, d.Diffuse);
                Specular = Mul4(Specular, d.Specular);
                Ambient = new Vector3(Ambient.X * d.Ambient.X, Ambient.Y * d.Ambient.Y, Ambient.Z * d.Ambient.Z);
                EdgeColor = Mul4(EdgeColor, d.EdgeColor);
                EdgeSize *= d.EdgeSize;
                Tex = Mul4(Tex, d.Tex);
                Sphere = Mul4(Sphere, d.Sphere);
                Toon = Mul4(Toon, d.Toon);
            }

            /// <summary>
            /// Adds the values of d.
            /// </summary>
            public void Add(MorphData d)
            {
                // With both weights at 1, Lerp4 is plain component-wise addition.
                Diffuse = Lerp4(Diffuse, d.Diffuse, 1f, 1f);
                Specular = Lerp4(Specular, d.Specular, 1f, 1f);
                Ambient = new Vector3(Ambient.X + d.Ambient.X, Ambient.Y + d.Ambient.Y, Ambient.Z + d.Ambient.Z);
                EdgeColor = Lerp4(EdgeColor, d.EdgeColor, 1f, 1f);
                EdgeSize += d.EdgeSize;
                Tex = Lerp4(Tex, d.Tex, 1f, 1f);
                Sphere = Lerp4(Sphere, d.Sphere, 1f, 1f);
                Toon = Lerp4(Toon, d.Toon, 1f, 1f);
            }

            /// <summary>
            /// a + (b - a) * t for every value.
            /// </summary>
            public static MorphData Inter(MorphData a, MorphData b, float t)
            {
                MorphData r = new MorphData();
                // The weights 1-t and t give a + (b-a)*t. For example, a.EdgeSize 1, b.EdgeSize 3
                // and t 0.25 give 1.5. t 0 returns a and t 1 returns b. t is not clamped, so
                // values outside 0..1 extrapolate.
                r.Diffuse = Lerp4(a.Diffuse, b.Diffuse, 1f - t, t);
                r.Specular = Lerp4(a.Specular, b.Specular, 1f - t, t);
                r.Ambient = new Vector3(
                    a.Ambient.X + (b.Ambient.X - a.Ambient.X) * t,
                    a.Ambient.Y + (b.Ambient.Y - a.Ambient.Y) * t,
                    a.Ambient.Z + (b.Ambient.Z - a.Ambient.Z) * t);
                r.EdgeColor = Lerp4(a.EdgeColor, b.EdgeColor, 1f - t, t);
                r.EdgeSize = a.EdgeSize + (b.EdgeSize - a.EdgeSize) * t;
                r.Tex = Lerp4(a.Tex, b.Tex, 1f - t, t);
                r.Sphere = Lerp4(a.Sphere, b.Sphere, 1f - t, t);
                r.Toon = Lerp4(a.Toon, b.Toon, 1f - t, t);
                return r;
            }

            static Vector4 Mul4(Vector4 a, Vector4 b)
            {
                return new Vector4(a.X * b.X, a.Y * b.Y, a.Z * b.Z, a.W * b.W);
            }

            // a * ka + b * kb
            static Vector4 Lerp4(Vector4 a, Vector4 b, float ka, float kb)
            {
                // ka and kb weight each operand. Inter passes 1-t and t, and Add passes 1 and 1.
                return new Vector4(a.X * ka + b.X * kb, a.Y * ka + b.Y * kb, a.Z * ka + b.Z * kb, a.W * ka + b.W * kb);
            }
        }

        /// <summary>
        /// Stands for "every material" (Index -1) while indices are rewritten from references.
        /// </summary>
        public static readonly PmxMaterial RefAllMaterial = new PmxMaterial();

        /// <summary>
        /// Material index, where -1 means every material. Its stored width is f.MaterialSize.
        /// </summary>
        public int Index;
        public OpType Op;
        public MorphData Data;
        /// <summary>
        /// Not read or written by the stream methods, and copies share the referenced material.
        /// </summary>
        public PmxMaterial RefMaterial;

        public override int BaseIndex
        {
            get { return Index; }
            set { Index = value; }
        }

        public PmxMaterialMorph()
        {
            // Op is set first because ClearData takes its neutral values from Op.
            Op = OpType.Mul;
            ClearData();
        }

        /// <summary>
        /// RefMaterial stays null, and data is used as given rather than cleared.
        /// </summary>
        public PmxMaterialMorph(int index, MorphData data, OpType op)
        {
            Index = index;
            Data = data;
            Op = op;
        }

        public PmxMaterialMorph(PmxMaterialMorph m)
        {
            FromPmxMaterialMorph(m);
        }

        /// <summary>
        /// Data back to the neutral values of Op.
        /// </summary>
        public void ClearData()
        {
            Data.Clear(Op);
        }

        public void FromPmxMaterialMorph(PmxMaterialMorph m)
        {
            Index = m.Index;
            Op = m.Op;
            // MorphData is a struct, so this copies the values. Later changes to m.Data do not
            // reach this copy.
            Data = m.Data;
            RefMaterial = m.RefMaterial;
        }

        public override void FromPmxBaseMorph(PmxBaseMorph m)
        {
            // Throws InvalidCastException when m is another kind of morph.
            FromPmxMaterialMorph((PmxMaterialMorph)m);
        }

        public new PmxMaterialMorph Clone()
        {
            return new PmxMaterialMorph(this);
        }

        protected override PmxBaseMorph CloneOffset()
        {
            return Clone();
        }

        internal override void FromStreamEx(Stream s, PmxElementFormat f)
        {
            Index = s.ReadElement_Int32(f.MaterialSize, true);
            // One byte is cast to OpType without a range check.
            Op = (OpType)s.ReadElement_Int32(1, false);
            Data.Diffuse = s.ReadElement_Vector4();
            // The file stores the specular colour and the power separately. They are packed into
            // Specular.W here and unpacked again in ToStreamEx.
            Vector3 spe = s.ReadElement_Vector3();
            float power = s.ReadElement_Float();
            Data.Specular = new Vector4(spe.X, spe.Y, spe.Z, power);
            Data.Ambient = s.ReadElement_Vector3();
            Data.EdgeColor = s.ReadElement_Vector4();
            Data.EdgeSize = s.ReadElement_Float();
            Data.Tex = s.ReadElement_Vector4();
            Data.Sphere = s.ReadElement_Vector4();
            Data.Toon = s.ReadElement_Vector4();
        }

        internal override void ToStreamEx(Stream s, PmxElementFormat f)
        {
            s.WriteElement_Int32(Index, f.MaterialSize, true);
            s.WriteElement_Int32((int)Op, 1, false);
            s.WriteElement_Vector4(Data.Diffuse);
            s.WriteElement_Vector3(new Vector3(Data.Specular.X, Data.Specular.Y, Data.Specular.Z));
            s.WriteElement_Float(Data.Specular.W);
            s.WriteElement_Vector3(Data.Ambient);
            s.WriteElement_Vector4(Data.EdgeColor);
            s.WriteElement_Float(Data.EdgeSize);
            s.WriteElement_Vector4(Data.Tex);
            s.WriteElement_Vector4(Data.Sphere);
            s.WriteElement_Vector4(Data.Toon);
        }
    }
}
