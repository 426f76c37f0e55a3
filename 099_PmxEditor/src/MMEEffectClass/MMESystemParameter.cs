/*
 * Parses the settings parameter that carries the STANDARDSGLOBAL semantic and decides from its
 * "ScriptOrder" annotation whether Order is Default or Postprocess. The base FromHandle copies the
 * description and then calls LoadAnnotations, so Order is already settled when the handle
 * constructor returns. Annotation handles are fetched, scanned and then released within that one
 * call.
 */
using System;
using System.Collections.Generic;
using SlimDX.Direct3D9;

namespace MMEEffectClass
{
    /// <summary>
    /// The effect's global settings parameter; its "ScriptOrder" annotation says when the
    /// effect's script runs (with the model, or after everything as a post-process).
    /// </summary>
    internal class MMESystemParameter : MMEParameter
    {
        static Dictionary<string, int> m_semanticTable;
        public static Dictionary<string, int> SemanticTable
        {
            get
            {
                if (m_semanticTable == null)
                {
                    // Each enum name maps to its own value, so the table holds the single entry
                    // STANDARDSGLOBAL → 0, matched in any case ("StandardsGlobal" finds it).
                    m_semanticTable = MMEParameter.CreateSemanticTable(Enum.GetNames(typeof(Semantics)),
                        (name) => { return (int)Enum.Parse(typeof(Semantics), name); }
                        );
                }
                return m_semanticTable;
            }
        }

        public enum Semantics
        {
            STANDARDSGLOBAL,
        }

        public enum SystemOrder
        {
            Default,
            Postprocess,
        }

        /// <summary>
        /// Postprocess when ScriptOrder is "postprocess" (any case); otherwise Default.
        /// </summary>
        public SystemOrder Order { get; set; }

        public MMESystemParameter(Effect ef)
            : base(ef)
        {
            this.Order = SystemOrder.Default;
        }

        public MMESystemParameter(Effect ef, EffectHandle h)
            : this(ef)
        {
            this.FromHandle(h);
        }

        public override void LoadAnnotations()
        {
            base.LoadAnnotations();

            MMEAnnotationLoader.AnnotationInfo[] ans =
                MMEAnnotationLoader.LoadAnnotations(this.Effect, this.Handle, MMEAnnotationLoader.LoadObject.Para);
            // Order is reset before the scan, so reloading a parameter that has no ScriptOrder
            // brings it back to Default; if ScriptOrder appears more than once, the last one read
            // decides.
            this.Order = SystemOrder.Default;
            foreach (MMEAnnotationLoader.AnnotationInfo anno in ans)
            {
                if (anno.NameL == "scriptorder")
                {
                    // A missing string becomes "", which falls to Default; trimming and
                    // lower-casing let " PostProcess " count as postprocess.
                    string s = (this.Effect.GetString(anno.Handle) ?? "").Trim().ToLower();
                    this.Order = (s == "postprocess") ? SystemOrder.Postprocess : SystemOrder.Default;
                }
            }
            // The handles are released once the values are read, so none are kept past this
            // method.
            MMEAnnotationLoader.ReleaseAnnotationHandles(ans);
        }
    }
}
