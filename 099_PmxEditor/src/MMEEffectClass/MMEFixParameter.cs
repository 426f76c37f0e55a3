using System;
using SlimDX.Direct3D9;

namespace MMEEffectClass
{
    /// <summary>
    /// Fixed-value parameters the host fills in (the material flags, vertex and subset counts).
    /// They carry no semantic: the effect declares them by variable name, matched exactly.
    /// </summary>
    internal class MMEFixParameter : MMEParameter
    {
        public enum FixParameterType
        {
            parthf,
            spadd,
            transp,
            use_texture,
            use_spheremap,
            use_toon,
            opadd,
            VertexCount,
            SubsetCount,
            subtex,
            use_subtexture,
            vcol,
        }

        /// <summary>
        /// Which fixed value the variable's name stands for.
        /// </summary>
        public FixParameterType FixType { get; set; }

        public MMEFixParameter(Effect ef)
            : base(ef)
        {
        }

        public MMEFixParameter(Effect ef, EffectHandle h)
            : this(ef)
        {
            this.FromHandle(h);
        }

        /// <summary>
        /// Fails when the variable's name is none of the fixed names.
        /// </summary>
        public override bool FromHandle(EffectHandle h)
        {
            if (!base.FromHandle(h))
            {
                return false;
            }
            FixParameterType t;
            if (!IsFixName(this.Name, out t))
            {
                return false;
            }
            this.FixType = t;
            return true;
        }

        /// <summary>
        /// Whether name is one of the fixed variable names (case-sensitive, as variable names in
        /// an effect are).
        /// </summary>
        public static bool IsFixName(string name, out FixParameterType t)
        {
            t = FixParameterType.parthf;
            return !string.IsNullOrEmpty(name) && Enum.IsDefined(typeof(FixParameterType), name)
                && Enum.TryParse(name, out t);
        }
    }
}
