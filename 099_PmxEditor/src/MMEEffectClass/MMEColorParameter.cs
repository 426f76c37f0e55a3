using System;
using System.Collections.Generic;
using SlimDX.Direct3D9;

namespace MMEEffectClass
{
    /// <summary>
    /// Colour parameters of materials and the light (diffuse, ambient, toon, edge, ground shadow
    /// ...). The "Object" annotation tells whose colour it is.
    /// </summary>
    internal class MMEColorParameter : MMEParameter
    {
        static Dictionary<string, int> m_semanticTable;
        public static Dictionary<string, int> SemanticTable
        {
            get
            {
                if (m_semanticTable == null)
                {
                    m_semanticTable = MMEParameter.CreateSemanticTable(Enum.GetNames(typeof(Semantics)),
                        (name) => { return (int)Enum.Parse(typeof(Semantics), name); }
                        );
                }
                return m_semanticTable;
            }
        }

        public enum Semantics
        {
            DIFFUSE,
            AMBIENT,
            EMISSIVE,
            SPECULAR,
            SPECULARPOWER,
            TOONCOLOR,
            EDGECOLOR,
            EDGESIZE,
            GROUNDSHADOWCOLOR,
        }

        /// <summary>
        /// Whose colour: Geometry is the material, Light the light; Other when the effect names
        /// no object (toon, edge and ground shadow colours).
        /// </summary>
        public enum ColorType
        {
            Other,
            Geometry,
            Light,
        }

        public Semantics SemanticType { get; set; }

        public ColorType ColorObject { get; set; }

        public MMEColorParameter(Effect ef)
            : base(ef)
        {
            this.ColorObject = ColorType.Other;
        }

        public MMEColorParameter(Effect ef, EffectHandle h)
            : this(ef)
        {
            this.FromHandle(h);
        }

        public override bool FromHandle(EffectHandle h)
        {
            if (!base.FromHandle(h))
            {
                return false;
            }
            Semantics stp;
            if (Enum.TryParse(Semantic.ToUpper(), out stp))
            {
                this.SemanticType = stp;
            }
            return true;
        }

        /// <summary>
        /// Reads "Object" ("Geometry" or "Light", in any case); any other value or none gives
        /// Other.
        /// </summary>
        public override void LoadAnnotations()
        {
            base.LoadAnnotations();

            MMEAnnotationLoader.AnnotationInfo[] ans =
                MMEAnnotationLoader.LoadAnnotations(this.Effect, this.Handle, MMEAnnotationLoader.LoadObject.Para);
            this.ColorObject = ColorType.Other;
            foreach (MMEAnnotationLoader.AnnotationInfo anno in ans)
            {
                if (anno.NameL == "object")
                {
                    string s = (this.Effect.GetString(anno.Handle) ?? "").Trim().ToLower();
                    if (s == "geometry")
                    {
                        this.ColorObject = ColorType.Geometry;
                    }
                    else if (s == "light")
                    {
                        this.ColorObject = ColorType.Light;
                    }
                }
            }
            MMEAnnotationLoader.ReleaseAnnotationHandles(ans);
        }
    }
}
