using System;
using System.Collections.Generic;
using SlimDX;
using SlimDX.Direct3D9;

namespace MMEEffectClass
{
    /// <summary>
    /// One parameter of an effect: its description, its semantic and typed access to its value.
    /// The derived classes sort the parameters by semantic and read their own annotations.
    /// </summary>
    internal class MMEParameter : MMEBaseObject
    {
        /// <summary>
        /// The parameter's description, copied when the handle is taken.
        /// </summary>
        public ParameterDescription Desc;

        /// <summary>
        /// Scalar, vector or matrix, as the effect declares the parameter.
        /// </summary>
        public ParameterClass Class
        {
            get { return this.Desc.Class; }
        }

        /// <summary>
        /// The semantic as written in the effect ("" when it has none); derived classes
        /// upper-case it before matching.
        /// </summary>
        public string Semantic { get; private set; }

        /// <summary>
        /// Writes into the copied description, not into the effect.
        /// </summary>
        public override string Name
        {
            get { return this.Desc.Name; }
            set { this.Desc.Name = value; }
        }

        public MMEParameter(Effect ef)
            : base(ef)
        {
            this.Semantic = "";
        }

        /// <summary>
        /// Builds a semantic table: each name maps to the value conv gives it. Lookups ignore case,
        /// since effect files write semantics in any case.
        /// </summary>
        public static Dictionary<string, int> CreateSemanticTable(string[] names, Func<string, int> conv)
        {
            Dictionary<string, int> table = new Dictionary<string, int>(names.Length, StringComparer.OrdinalIgnoreCase);
            foreach (string name in names)
            {
                table[name] = conv(name);
            }
            return table;
        }

        /// <summary>
        /// The parameter of that name in ef, or null when the effect has none.
        /// </summary>
        public static MMEParameter FromEffect(Effect ef, string name)
        {
            if (ef == null || string.IsNullOrEmpty(name))
            {
                return null;
            }
            EffectHandle h = ef.GetParameter(null, name);
            if (h == null)
            {
                return null;
            }
            MMEParameter p = new MMEParameter(ef);
            if (!p.FromHandle(h))
            {
                return null;
            }
            return p;
        }

        /// <summary>
        /// Takes the handle, copies the description and semantic, then reads the annotations, so
        /// a derived FromHandle sees the values its LoadAnnotations has set.
        /// </summary>
        public override bool FromHandle(EffectHandle h)
        {
            if (!base.FromHandle(h))
            {
                return false;
            }
            this.Desc = this.Effect.GetParameterDescription(h);
            this.Semantic = this.Desc.Semantic ?? "";
            this.LoadAnnotations();
            return true;
        }

        /// <summary>
        /// Reads the annotations a class understands; a plain parameter reads none.
        /// </summary>
        public virtual void LoadAnnotations()
        {
        }

        public T GetValue<T>() where T : struct
        {
            return this.Effect.GetValue<T>(this.Handle);
        }

        /// <summary>
        /// The value read as a float, boxed (a scalar such as a clear depth).
        /// </summary>
        public object GetValue()
        {
            return this.Effect.GetValue<float>(this.Handle);
        }

        public void SetValue<T>(T value) where T : struct
        {
            this.Effect.SetValue(this.Handle, value);
        }

        public Vector4 GetVector4()
        {
            return this.Effect.GetValue<Vector4>(this.Handle);
        }

        public void SetVector(Vector4 v)
        {
            this.Effect.SetValue(this.Handle, v);
        }

        public void SetVector(Vector3 v)
        {
            this.Effect.SetValue(this.Handle, v);
        }

        public void SetVector(Vector2 v)
        {
            this.Effect.SetValue(this.Handle, v);
        }

        public void SetMatrix(ref Matrix m)
        {
            this.Effect.SetValue(this.Handle, m);
        }
    }
}
