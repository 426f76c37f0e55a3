/*
 * Wraps one technique of a Direct3D9 effect and reads the MME annotations that control how it is
 * drawn. FromHandle is the main entry point. It loads the technique description, reads the Script,
 * Subset, MMDPass and Use* annotations, parses the subset list, builds one MMEPass per pass, and
 * finally lets the parsed script bind its Pass statements to those pass indices.
 * GetTechniquesFromEffect builds one instance per technique of an effect, and Active makes this
 * technique the effect's current one. IsDrawSubset then answers, for each material subset index,
 * whether this technique applies.
 */
namespace MMEEffectClass
{
    using SlimDX.Direct3D9;
    using System;
    using System.Collections.Generic;
    using System.Text;

    internal class MMETechnique : MMEBaseObject
    {
        /// <summary>
        /// Subset indices listed singly or through closed ranges in the Subset annotation; only the
        /// keys matter, and every value is 0. The field stays null until a non-empty Subset has
        /// been parsed.
        /// </summary>
        private Dictionary<int, int> m_subsetTable;
        /// <summary>
        /// Lower bound of an open range such as "8-", so every subset index from here upward is
        /// drawn; -1 means there is no open range.
        /// </summary>
        private int m_overSubsetIndex = -1;
        public SlimDX.Direct3D9.TechniqueDescription Desc;

        /// <summary>
        /// Bare instance with no handle: Tec is Other, there are no passes, and IsEmptyTecType
        /// stays true because no MMDPass annotation was read.
        /// </summary>
        public MMETechnique(SlimDX.Direct3D9.Effect ef) : base(ef)
        {
            this.Subset = "";
            this.Tec = TecType.Other;
            this.Script = "";
            this.ScriptCtrl = null;
            this.Pass = new MMEPass[0];
            this.IsEmptyTecType = true;
        }

        public MMETechnique(SlimDX.Direct3D9.Effect ef, SlimDX.Direct3D9.EffectHandle h) : this(ef)
        {
            this.FromHandle(h);
        }

        /// <summary>
        /// Returns false without touching the effect when either the effect or this technique's
        /// handle is missing; otherwise it selects this technique as the effect's current one.
        /// </summary>
        public bool Active()
        {
            if ((this.Effect == null) || (base.Handle == null))
            {
                return false;
            }
            this.Effect.Technique = base.Handle;
            return true;
        }

        /// <summary>
        /// Disposes the parsed script first, which releases the effect parameters it keeps for
        /// LoopGetIndex statements, and then disposes the base object.
        /// </summary>
        public override void Dispose()
        {
            if (this.ScriptCtrl != null)
            {
                this.ScriptCtrl.Dispose();
                this.ScriptCtrl = null;
            }
            base.Dispose();
        }

        public override bool FromHandle(SlimDX.Direct3D9.EffectHandle h)
        {
            if (!base.FromHandle(h))
            {
                return false;
            }
            // The description is read first because its pass count sizes the Pass array built
            // below.
            this.Desc = base.Effect.GetTechniqueDescription(base.Handle);
            MMEAnnotationLoader.AnnotationInfo[] annotations = MMEAnnotationLoader.LoadAnnotations(base.Effect, h, MMEAnnotationLoader.LoadObject.Tec);
            // Resets every annotation-driven field so that reloading from a handle does not keep
            // values from an earlier technique; Tec defaults to Object here, unlike the
            // constructor's Other.
            this.Script = "";
            this.ScriptCtrl = null;
            this.Subset = "";
            this.ContainSubset = false;
            this.Tec = TecType.Object;
            this.IsEmptyTecType = true;
            this.UseTexture = UseType.Null;
            this.UseSphereMap = UseType.Null;
            this.UseToon = UseType.Null;
            // Maps lowercased annotation names to the switch cases below, for comparison with each
            // annotation's NameL. The same table is reused for pass annotations, where only the
            // Script entry (0) is checked.
            Dictionary<string, int> dictionary = new Dictionary<string, int>();
            dictionary.Add("Script".ToLower(), 0);
            dictionary.Add("Subset".ToLower(), 1);
            dictionary.Add("MMDPass".ToLower(), 2);
            dictionary.Add("UseTexture".ToLower(), 3);
            dictionary.Add("UseSphereMap".ToLower(), 4);
            dictionary.Add("UseToon".ToLower(), 5);
            foreach (MMEAnnotationLoader.AnnotationInfo info in annotations)
            {
                if (dictionary.ContainsKey(info.NameL))
                {
                    switch (dictionary[info.NameL])
                    {
                        case 0:
                            // A script controller is created only for a non-empty string, so
                            // ScriptCtrl stays null when Script is empty.
                            this.Script = base.Effect.GetString(info.Handle);
                            if (!string.IsNullOrEmpty(this.Script))
                            {
                                this.ScriptCtrl = new MMETechniqueScript(this.Script, base.Effect);
                            }
                            break;

                        case 1:
                            this.Subset = base.Effect.GetString(info.Handle);
                            break;

                        case 2:
                        {
                            // Matched after trimming and lowercasing, so " ZPlot " selects ZPlot;
                            // any unlisted value becomes Other.
                            string str = base.Effect.GetString(info.Handle).Trim().ToLower();
                            if (str == "object")
                            {
                                this.Tec = TecType.Object;
                            }
                            else if (str == "zplot")
                            {
                                this.Tec = TecType.ZPlot;
                            }
                            else if (str == "object_ss")
                            {
                                this.Tec = TecType.ObjectSS;
                            }
                            else if (str == "shadow")
                            {
                                this.Tec = TecType.Shadow;
                            }
                            else if (str == "edge")
                            {
                                this.Tec = TecType.Edge;
                            }
                            else
                            {
                                this.Tec = TecType.Other;
                            }
                            // Any MMDPass annotation, even one with an unknown value, marks the
                            // type as explicitly given.
                            this.IsEmptyTecType = false;
                            break;
                        }
                        case 3:
                            // A boolean annotation becomes True or False; without the annotation
                            // the value stays Null.
                            this.UseTexture = base.Effect.GetValue<bool>(info.Handle) ? UseType.True : UseType.False;
                            break;

                        case 4:
                            this.UseSphereMap = base.Effect.GetValue<bool>(info.Handle) ? UseType.True : UseType.False;
                            break;

                        case 5:
                            this.UseToon = base.Effect.GetValue<bool>(info.Handle) ? UseType.True : UseType.False;
                            break;
                    }
                }
            }
            // Annotation handles are released once their values have been copied into the fields
            // above.
            MMEAnnotationLoader.ReleaseAnnotationHandles(annotations);
            if (this.Subset.Length > 0)
            {
                this.SeparateSubset();
            }
            int passes = this.Desc.Passes;
            this.Pass = new MMEPass[passes];
            for (int i = 0; i < passes; i++)
            {
                // Each slot gets a default MMEPass (Geometry, BasicDraw true, Enable false) even
                // when its handle cannot be fetched, so the array never holds nulls.
                this.Pass[i] = new MMEPass();
                SlimDX.Direct3D9.EffectHandle pass = base.Effect.GetPass(base.Handle, i);
                if (pass != null)
                {
                    SlimDX.Direct3D9.PassDescription passDescription = base.Effect.GetPassDescription(pass);
                    this.Pass[i].Desc = passDescription;
                    this.Pass[i].Enable = true;
                    this.Pass[i].BasicDraw = false;
                    // Only a pass-level Script annotation is inspected. It marks the pass as a
                    // Buffer pass when, with all spaces removed and lowercased, it reads exactly
                    // "draw=buffer;". For example, "Draw = Buffer;" matches, but "Draw=Buffer"
                    // without the semicolon does not.
                    MMEAnnotationLoader.AnnotationInfo[] infoArray2 = MMEAnnotationLoader.LoadAnnotations(base.Effect, pass, MMEAnnotationLoader.LoadObject.Pass);
                    foreach (MMEAnnotationLoader.AnnotationInfo info2 in infoArray2)
                    {
                        if (dictionary.ContainsKey(info2.NameL) && (dictionary[info2.NameL] == 0))
                        {
                            string str4 = base.Effect.GetString(info2.Handle);
                            str4 = str4.Replace(" ", "").ToLower();
                            if (!string.IsNullOrEmpty(str4) && (str4 == "Draw=Buffer;".ToLower()))
                            {
                                this.Pass[i].PassType = MMEPassType.Buffer;
                            }
                        }
                    }
                    MMEAnnotationLoader.ReleaseAnnotationHandles(infoArray2);
                    pass.Dispose();
                    pass = null;
                }
            }
            // Binding runs after the Pass array is complete because the script resolves its Pass
            // statements by these pass names.
            if (this.ScriptCtrl != null)
            {
                this.ScriptCtrl.SetPassIndex(this);
            }
            return true;
        }

        public Dictionary<int, int> GetSubsetTable()
        {
            return this.m_subsetTable;
        }

        /// <summary>
        /// Creates one MMETechnique per technique of the effect, in the effect's index order, each
        /// loaded through FromHandle.
        /// </summary>
        public static MMETechnique[] GetTechniquesFromEffect(SlimDX.Direct3D9.Effect ef, bool extOther = true)
        {
            int techniques = ef.Description.Techniques;
            List<MMETechnique> list = new List<MMETechnique>(techniques);
            for (int i = 0; i < techniques; i++)
            {
                MMETechnique item = new MMETechnique(ef, ef.GetTechnique(i));
                list.Add(item);
            }
            return list.ToArray();
        }

        public bool IsDrawSubset(int n)
        {
            // Without a parsed Subset every index is drawn. Otherwise n is drawn when it is at or
            // above the open-range start or listed in the table. With Subset "0-3,5,8-", n = 4
            // gives false while 5 and 9 give true. The short-circuit order keeps the possibly null
            // table from being read when ContainSubset is false.
            return (!this.ContainSubset || ((this.m_overSubsetIndex >= 0) && (this.m_overSubsetIndex <= n))) || this.m_subsetTable.ContainsKey(n);
        }

        /// <summary>
        /// Parses the comma-separated Subset list: "a-b" adds every index from a to b inclusive,
        /// "a-" sets the open-range start, and a single number adds itself. Entries that fail to
        /// parse are skipped, as is a reversed range like "5-2", whose loop never runs. A leading
        /// minus such as "-3" splits into an empty start and is skipped as well. When several open
        /// ranges appear, the last parsable one wins.
        /// </summary>
        private void SeparateSubset()
        {
            if (string.IsNullOrEmpty(this.Subset))
            {
                this.ContainSubset = false;
            }
            else
            {
                this.m_subsetTable = new Dictionary<int, int>();
                this.m_overSubsetIndex = -1;
                foreach (string str in this.Subset.Split(new char[] { ',' }))
                {
                    string str2 = str.Trim();
                    int index = str2.IndexOf('-');
                    if (index >= 0)
                    {
                        string str3;
                        string s = str2.Substring(0, index);
                        // A dash in the last position leaves no upper bound, which marks an open
                        // range.
                        if (index >= (str2.Length - 1))
                        {
                            str3 = null;
                        }
                        else
                        {
                            str3 = str2.Substring(index + 1, (str2.Length - index) - 1);
                        }
                        if (string.IsNullOrEmpty(str3))
                        {
                            int result;
                            if (int.TryParse(s, out result))
                            {
                                this.m_overSubsetIndex = result;
                            }
                        }
                        else
                        {
                            int num4;
                            int num5;
                            if (int.TryParse(s, out num4) && int.TryParse(str3, out num5))
                            {
                                for (int i = num4; i <= num5; i++)
                                {
                                    this.m_subsetTable[i] = 0;
                                }
                            }
                        }
                    }
                    else
                    {
                        int num6;
                        if (int.TryParse(str2, out num6))
                        {
                            this.m_subsetTable[num6] = 0;
                        }
                    }
                }
                // Set even when no entry parsed; in that case IsDrawSubset returns false for every
                // index.
                this.ContainSubset = true;
            }
        }

        /// <summary>
        /// True when the technique-level Script annotation held a non-empty string.
        /// </summary>
        public bool ContainScript
        {
            get
            {
                return !string.IsNullOrEmpty(this.Script);
            }
        }

        public bool ContainSubset { get; private set; }

        public MMEPass[] Pass { get; set; }

        public TecType Tec { get; set; }

        public MMETechniqueScript ScriptCtrl { get; set; }

        public string Subset { get; set; }

        public UseType UseToon { get; set; }

        public UseType UseTexture { get; set; }

        public UseType UseSphereMap { get; set; }

        public string Script { get; set; }

        /// <summary>
        /// Reads and writes the name held in the technique description.
        /// </summary>
        public override string Name
        {
            get
            {
                return this.Desc.Name;
            }
            set
            {
                this.Desc.Name = value;
            }
        }

        /// <summary>
        /// False once any MMDPass annotation has been read, so callers can tell a defaulted Tec
        /// from an explicit one.
        /// </summary>
        public bool IsEmptyTecType { get; private set; }

        public enum TecType
        {
            Other,
            Object,
            ZPlot,
            ObjectSS,
            Shadow,
            Edge
        }

        /// <summary>
        /// Texture, NoUse and Other are the drawing side's names for the same values: an annotation
        /// saying true or false, or none at all (any material matches).
        /// </summary>
        public enum UseType
        {
            Null,
            True,
            False,
            Texture = True,
            NoUse = False,
            Other = Null
        }

        /// <summary>
        /// Per-pass state built by FromHandle; these defaults remain only for a pass whose handle
        /// could not be fetched.
        /// </summary>
        public class MMEPass
        {
            public SlimDX.Direct3D9.PassDescription Desc;

            public MMEPass()
            {
                this.PassType = MMETechnique.MMEPassType.Geometry;
                this.BasicDraw = true;
                this.Enable = false;
            }

            public string Name
            {
                get
                {
                    return this.Desc.Name;
                }
            }

            public MMETechnique.MMEPassType PassType { get; set; }

            public bool Enable { get; set; }

            public bool BasicDraw { get; set; }
        }

        public enum MMEPassType
        {
            Geometry,
            Buffer
        }
    }
}
