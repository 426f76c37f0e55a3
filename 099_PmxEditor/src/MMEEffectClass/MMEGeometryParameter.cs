using System;
using System.Collections.Generic;
using SlimDX;
using SlimDX.Direct3D9;

namespace MMEEffectClass
{
    /// <summary>
    /// Transform matrices, positions and directions of the camera or the light. A matrix
    /// semantic may end in INVERSE, TRANSPOSE or INVERSETRANSPOSE (e.g. WORLDVIEWINVERSE); the
    /// matrix is then inverted and/or transposed before it is set.
    /// </summary>
    internal class MMEGeometryParameter : MMEParameter
    {
        static readonly string[] MatrixSuffixes = { "INVERSE", "TRANSPOSE", "INVERSETRANSPOSE" };

        static Dictionary<string, int> m_semanticTable;
        /// <summary>
        /// Every semantic name, the suffixed matrix names included, mapped to its base Semantics.
        /// </summary>
        public static Dictionary<string, int> SemanticTable
        {
            get
            {
                if (m_semanticTable == null)
                {
                    List<string> names = new List<string>(Enum.GetNames(typeof(Semantics)));
                    foreach (Semantics s in new Semantics[] { Semantics.WORLD, Semantics.VIEW, Semantics.PROJECTION,
                        Semantics.WORLDVIEW, Semantics.VIEWPROJECTION, Semantics.WORLDVIEWPROJECTION })
                    {
                        foreach (string suffix in MatrixSuffixes)
                        {
                            names.Add(s.ToString() + suffix);
                        }
                    }
                    m_semanticTable = MMEParameter.CreateSemanticTable(names.ToArray(),
                        (name) => { return (int)Enum.Parse(typeof(Semantics), StripSuffix(name)); }
                        );
                }
                return m_semanticTable;
            }
        }

        public enum Semantics
        {
            WORLD,
            VIEW,
            PROJECTION,
            WORLDVIEW,
            VIEWPROJECTION,
            WORLDVIEWPROJECTION,
            POSITION,
            DIRECTION,
        }

        /// <summary>
        /// Whose transform: the camera's (also when the effect names no object) or the light's.
        /// </summary>
        public enum GeometryType
        {
            Camera,
            Light,
        }

        public Semantics SemanticType { get; set; }

        public GeometryType GeometryObject { get; set; }

        bool m_inverse;
        bool m_transpose;

        public MMEGeometryParameter(Effect ef)
            : base(ef)
        {
            this.GeometryObject = GeometryType.Camera;
        }

        public MMEGeometryParameter(Effect ef, EffectHandle h)
            : this(ef)
        {
            this.FromHandle(h);
        }

        /// <summary>
        /// The semantic without its INVERSE / TRANSPOSE / INVERSETRANSPOSE ending.
        /// </summary>
        static string StripSuffix(string name)
        {
            string u = name.ToUpper();
            // The longest ending is tried first, so WORLDINVERSETRANSPOSE loses both parts.
            for (int i = MatrixSuffixes.Length - 1; i >= 0; i--)
            {
                if (u.EndsWith(MatrixSuffixes[i]))
                {
                    return u.Substring(0, u.Length - MatrixSuffixes[i].Length);
                }
            }
            return u;
        }

        public override bool FromHandle(EffectHandle h)
        {
            if (!base.FromHandle(h))
            {
                return false;
            }
            m_inverse = false;
            m_transpose = false;
            int v;
            if (SemanticTable.TryGetValue(Semantic, out v))
            {
                this.SemanticType = (Semantics)v;
                string rest = Semantic.ToUpper().Substring(StripSuffix(Semantic).Length);
                m_inverse = rest.StartsWith("INVERSE");
                m_transpose = rest.EndsWith("TRANSPOSE");
            }
            return true;
        }

        /// <summary>
        /// Reads "Object" ("Camera" or "Light", in any case); anything else keeps Camera.
        /// </summary>
        public override void LoadAnnotations()
        {
            base.LoadAnnotations();

            MMEAnnotationLoader.AnnotationInfo[] ans =
                MMEAnnotationLoader.LoadAnnotations(this.Effect, this.Handle, MMEAnnotationLoader.LoadObject.Para);
            this.GeometryObject = GeometryType.Camera;
            foreach (MMEAnnotationLoader.AnnotationInfo anno in ans)
            {
                if (anno.NameL == "object")
                {
                    string s = (this.Effect.GetString(anno.Handle) ?? "").Trim().ToLower();
                    if (s == "light")
                    {
                        this.GeometryObject = GeometryType.Light;
                    }
                }
            }
            MMEAnnotationLoader.ReleaseAnnotationHandles(ans);
        }

        /// <summary>
        /// Sets m; with applySemantic the inverse and/or transpose the semantic asks for is set
        /// instead (inverse first).
        /// </summary>
        public void SetMatrix(ref Matrix m, bool applySemantic)
        {
            Matrix r = m;
            if (applySemantic)
            {
                if (m_inverse)
                {
                    r = Matrix.Invert(r);
                }
                if (m_transpose)
                {
                    Matrix t;
                    Matrix.Transpose(ref r, out t);
                    r = t;
                }
            }
            this.SetMatrix(ref r);
        }
    }
}
