/*
 * Turns the Script annotation of an MME technique into an ordered array of statements and binds
 * their names to live objects. SetScript splits the text at ';' and '=', keeps only recognised
 * keywords, and reads the named effect parameters right away for clear values, loop counts and
 * loop indices. After parsing, SetPassIndex resolves Pass statements to pass indices of a
 * technique, and SetRenderTargetObject resolves target names to render and depth-stencil target
 * objects. Both rely on Statements already being filled. Parameters kept for LoopGetIndex stay
 * owned by this object until Dispose.
 */
namespace MMEEffectClass
{
    using SlimDX.Direct3D9;
    using System;
    using System.Collections.Generic;

    internal class MMETechniqueScript : IDisposable
    {
        /// <summary>
        /// Effect parameters referenced by LoopGetIndex statements. The statements hold these same
        /// objects in SubParameter, so they are disposed only in Dispose and not during parsing.
        /// </summary>
        private List<MMEParameter> m_loopGetIndexList;

        public MMETechniqueScript()
        {
            this.Script = "";
            this.Statements = new ScriptStatement[0];
            this.m_loopGetIndexList = new List<MMEParameter>(0);
        }

        public MMETechniqueScript(string script, SlimDX.Direct3D9.Effect ef) : this()
        {
            this.SetScript(script, ef);
        }

        /// <summary>
        /// Releases the parameters held for LoopGetIndex; after this, those statements'
        /// SubParameter objects are disposed and must not be used.
        /// </summary>
        public void Dispose()
        {
            foreach (MMEParameter parameter in this.m_loopGetIndexList)
            {
                parameter.Dispose();
            }
            this.m_loopGetIndexList.Clear();
        }

        /// <summary>
        /// Built fresh on each SetScript call. Keys are compared case-sensitively, so "pass=P0" is
        /// ignored. RenderColorTarget and RenderColorTarget0 both select target slot 0.
        /// </summary>
        private static Dictionary<string, ScriptStatement.ScripStatementType> CreateKeywordTable()
        {
            return new Dictionary<string, ScriptStatement.ScripStatementType>(15) { 
                { "RenderColorTarget", ScriptStatement.ScripStatementType.SetRenderTarget }, 
                { "RenderColorTarget0", ScriptStatement.ScripStatementType.SetRenderTarget }, 
                { "RenderColorTarget1", ScriptStatement.ScripStatementType.SetRenderTarget1 }, 
                { "RenderColorTarget2", ScriptStatement.ScripStatementType.SetRenderTarget2 }, 
                { "RenderColorTarget3", ScriptStatement.ScripStatementType.SetRenderTarget3 }, 
                { "RenderDepthStencilTarget", ScriptStatement.ScripStatementType.SetStencil }, 
                { "ClearSetColor", ScriptStatement.ScripStatementType.SetClearColor }, 
                { "ClearSetDepth", ScriptStatement.ScripStatementType.SetClearDepth }, 
                { "Clear", ScriptStatement.ScripStatementType.ClearColor }, 
                { "ScriptExternal", ScriptStatement.ScripStatementType.ScriptExternal }, 
                { "Pass", ScriptStatement.ScripStatementType.Pass }, 
                { "LoopByCount", ScriptStatement.ScripStatementType.BeginLoop }, 
                { "LoopEnd", ScriptStatement.ScripStatementType.EndLoop }, 
                { "LoopGetIndex", ScriptStatement.ScripStatementType.SetLoopIndex }
             };
        }

        /// <summary>
        /// Maps each Pass statement's name to the index of the first technique pass with that name,
        /// stored as a boxed int in SubParameter, or -1 when no pass matches. If the technique has
        /// no passes, nothing changes, and Pass statements keep their previous SubParameter, which
        /// SetScript leaves null.
        /// </summary>
        public void SetPassIndex(MMETechnique tec)
        {
            if (tec.Pass.Length != 0)
            {
                Dictionary<string, int> dictionary = new Dictionary<string, int>(tec.Pass.Length);
                for (int i = 0; i < tec.Pass.Length; i++)
                {
                    string name = tec.Pass[i].Name;
                    // Passes with empty names cannot be matched, and duplicate names keep the
                    // first index; for example, passes ["P0","P0"] map "P0" to 0.
                    if (!string.IsNullOrEmpty(name) && !dictionary.ContainsKey(name))
                    {
                        dictionary.Add(name, i);
                    }
                }
                foreach (ScriptStatement statement in this.Statements)
                {
                    if (statement.StatementType == ScriptStatement.ScripStatementType.Pass)
                    {
                        if (dictionary.ContainsKey(statement.Parameter))
                        {
                            statement.SubParameter = dictionary[statement.Parameter];
                        }
                        else
                        {
                            statement.SubParameter = -1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves render-target statements to the MMERenderTarget, and depth-stencil statements
        /// to the MMEDepthStencilTarget, with the same name. The result is null when the array is
        /// null or holds no such name. Each such statement is reset first, so a second call never
        /// leaves an earlier binding behind.
        /// </summary>
        public void SetRenderTargetObject(MMERenderTarget[] target, MMEDepthStencilTarget[] stencil)
        {
            Dictionary<string, MMERenderTarget> dictionary = null;
            if (target != null)
            {
                dictionary = new Dictionary<string, MMERenderTarget>(target.Length);
                // Targets with an empty name are skipped; non-empty names must be distinct, since
                // Dictionary.Add throws on a repeated key.
                foreach (MMERenderTarget target2 in target)
                {
                    if (!string.IsNullOrEmpty(target2.Name))
                    {
                        dictionary.Add(target2.Name, target2);
                    }
                }
            }
            Dictionary<string, MMEDepthStencilTarget> dictionary2 = null;
            if (stencil != null)
            {
                dictionary2 = new Dictionary<string, MMEDepthStencilTarget>(stencil.Length);
                foreach (MMEDepthStencilTarget target3 in stencil)
                {
                    if (!string.IsNullOrEmpty(target3.Name))
                    {
                        dictionary2.Add(target3.Name, target3);
                    }
                }
            }
            foreach (ScriptStatement statement in this.Statements)
            {
                switch (statement.StatementType)
                {
                    case ScriptStatement.ScripStatementType.SetRenderTarget:
                    case ScriptStatement.ScripStatementType.SetRenderTarget1:
                    case ScriptStatement.ScripStatementType.SetRenderTarget2:
                    case ScriptStatement.ScripStatementType.SetRenderTarget3:
                        statement.SubParameter = null;
                        // The null check on the array also guards the dictionary, which is only
                        // built when the array is given.
                        if ((target != null) && (!string.IsNullOrEmpty(statement.Parameter) && dictionary.ContainsKey(statement.Parameter)))
                        {
                            statement.SubParameter = dictionary[statement.Parameter];
                        }
                        break;

                    case ScriptStatement.ScripStatementType.SetStencil:
                        statement.SubParameter = null;
                        if ((stencil != null) && (!string.IsNullOrEmpty(statement.Parameter) && dictionary2.ContainsKey(statement.Parameter)))
                        {
                            statement.SubParameter = dictionary2[statement.Parameter];
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Parses the script into Statements, replacing any earlier statements and resetting
        /// ExistScriptExternal. For "RenderColorTarget0=RT;Clear=Color;Pass=P0;" the result is
        /// SetRenderTarget("RT"), ClearColor and Pass("P0"). The empty segment after the final ';'
        /// has the key "" and is dropped, like any unknown keyword.
        /// </summary>
        public void SetScript(string script, SlimDX.Direct3D9.Effect ef)
        {
            this.Script = script;
            Dictionary<string, ScriptStatement.ScripStatementType> dictionary = CreateKeywordTable();
            this.m_loopGetIndexList.Clear();
            this.ExistScriptExternal = false;
            string[] strArray = script.Split(new char[] { ';' });
            List<ScriptStatement> list = new List<ScriptStatement>(strArray.Length);
            for (int i = 0; i < strArray.Length; i++)
            {
                // Only the text before the first '=' is the key, and the text between the first
                // and second '=' is the value. Anything after a second '=' is ignored, and a
                // segment without '=' gets an empty value.
                string[] strArray2 = strArray[i].Trim().Split(new char[] { '=' });
                if ((strArray2 != null) && (strArray2.Length >= 1))
                {
                    string key = strArray2[0].Trim();
                    string str2 = "";
                    if (strArray2.Length >= 2)
                    {
                        str2 = strArray2[1].Trim();
                    }
                    if (dictionary.ContainsKey(key))
                    {
                        ScriptStatement statement = new ScriptStatement {
                            StatementType = dictionary[key]
                        };
                        switch (statement.StatementType)
                        {
                            // An empty value on a target keyword is stored as the matching Clear
                            // kind with no Parameter; for example, "RenderColorTarget1=" becomes
                            // ClearRenderTarget1.
                            case ScriptStatement.ScripStatementType.SetRenderTarget:
                                if (str2.Length == 0)
                                {
                                    statement.StatementType = ScriptStatement.ScripStatementType.ClearRenderTarget;
                                    break;
                                }
                                statement.Parameter = str2;
                                break;

                            case ScriptStatement.ScripStatementType.SetRenderTarget1:
                                if (str2.Length == 0)
                                {
                                    statement.StatementType = ScriptStatement.ScripStatementType.ClearRenderTarget1;
                                    break;
                                }
                                statement.Parameter = str2;
                                break;

                            case ScriptStatement.ScripStatementType.SetRenderTarget2:
                                if (str2.Length == 0)
                                {
                                    statement.StatementType = ScriptStatement.ScripStatementType.ClearRenderTarget2;
                                    break;
                                }
                                statement.Parameter = str2;
                                break;

                            case ScriptStatement.ScripStatementType.SetRenderTarget3:
                                if (str2.Length == 0)
                                {
                                    statement.StatementType = ScriptStatement.ScripStatementType.ClearRenderTarget3;
                                    break;
                                }
                                statement.Parameter = str2;
                                break;

                            case ScriptStatement.ScripStatementType.SetStencil:
                                if (str2.Length == 0)
                                {
                                    statement.StatementType = ScriptStatement.ScripStatementType.ClearStencil;
                                    break;
                                }
                                statement.Parameter = str2;
                                break;

                            // The named parameter's value is read once here as a vector and the
                            // parameter is released; if no parameter of that name is found,
                            // SubParameter stays null.
                            case ScriptStatement.ScripStatementType.SetClearColor:
                            {
                                statement.Parameter = str2;
                                MMEParameter param = MMEParameter.FromEffect(ef, str2);
                                if (param != null)
                                {
                                    statement.SubParameter = param.GetVector4();
                                    param.Dispose();
                                }
                                param = null;
                                break;
                            }
                            // Works like the clear color, but stores the parameter's GetValue
                            // result.
                            case ScriptStatement.ScripStatementType.SetClearDepth:
                            {
                                statement.Parameter = str2;
                                MMEParameter param2 = MMEParameter.FromEffect(ef, str2);
                                if (param2 != null)
                                {
                                    statement.SubParameter = param2.GetValue();
                                    param2.Dispose();
                                }
                                param2 = null;
                                break;
                            }
                            // Only flags the script; the statement carries no parameter.
                            case ScriptStatement.ScripStatementType.ScriptExternal:
                                this.ExistScriptExternal = true;
                                break;

                            case ScriptStatement.ScripStatementType.Pass:
                                statement.Parameter = str2;
                                break;

                            // SubParameter is the loop count. It stays 0 unless the named
                            // parameter exists and is a bool, float or int: true gives 1, a float
                            // is truncated toward zero so 2.7 gives 2, and any other parameter
                            // type leaves 0.
                            case ScriptStatement.ScripStatementType.BeginLoop:
                            {
                                statement.Parameter = str2;
                                statement.SubParameter = 0;
                                MMEParameter param3 = MMEParameter.FromEffect(ef, str2);
                                if (param3 != null)
                                {
                                    if (param3.Desc.Type == ParameterType.Bool)
                                    {
                                        bool flag = param3.GetValue<bool>();
                                        statement.SubParameter = flag ? 1 : 0;
                                    }
                                    else if (param3.Desc.Type == ParameterType.Float)
                                    {
                                        float num3 = param3.GetValue<float>();
                                        statement.SubParameter = (int) num3;
                                    }
                                    else if (param3.Desc.Type == ParameterType.Int)
                                    {
                                        statement.SubParameter = param3.GetValue<int>();
                                    }
                                    param3.Dispose();
                                }
                                param3 = null;
                                break;
                            }
                            // Unlike the clear values, the parameter object itself is stored and
                            // not disposed here; m_loopGetIndexList keeps it so that Dispose can
                            // release it.
                            case ScriptStatement.ScripStatementType.SetLoopIndex:
                            {
                                statement.Parameter = str2;
                                MMEParameter param4 = MMEParameter.FromEffect(ef, str2);
                                if (param4 != null)
                                {
                                    statement.SubParameter = param4;
                                    this.m_loopGetIndexList.Add(param4);
                                }
                                break;
                            }
                            // Only an exact, case-sensitive "Depth" turns this into ClearDepth;
                            // any other value, including "depth", stays ClearColor.
                            case ScriptStatement.ScripStatementType.ClearColor:
                                if (str2 == "Depth")
                                {
                                    statement.StatementType = ScriptStatement.ScripStatementType.ClearDepth;
                                }
                                break;

                            case ScriptStatement.ScripStatementType.EndLoop:
                                break;

                            default:
                                continue;
                        }
                        list.Add(statement);
                    }
                }
            }
            this.Statements = list.ToArray();
        }

        /// <summary>
        /// True when the last SetScript found a ScriptExternal statement.
        /// </summary>
        public bool ExistScriptExternal { get; private set; }

        public string Script { get; set; }

        public ScriptStatement[] Statements { get; set; }

        /// <summary>
        /// One parsed statement. Parameter is the raw value text. SubParameter holds the resolved
        /// value, whose type depends on StatementType: a boxed int for Pass and BeginLoop, the
        /// GetVector4 or GetValue result for the clear settings, an MMEParameter for SetLoopIndex,
        /// and a target object or null for render and stencil targets.
        /// </summary>
        public class ScriptStatement
        {
            public ScripStatementType StatementType { get; set; }

            public string Parameter { get; set; }

            public object SubParameter { get; set; }

            /// <summary>
            /// Each Set kind is followed by its Clear kind, which is the form SetScript gives it
            /// when the value is empty.
            /// </summary>
            public enum ScripStatementType
            {
                SetRenderTarget,
                ClearRenderTarget,
                SetRenderTarget1,
                ClearRenderTarget1,
                SetRenderTarget2,
                ClearRenderTarget2,
                SetRenderTarget3,
                ClearRenderTarget3,
                SetStencil,
                ClearStencil,
                SetClearColor,
                SetClearDepth,
                ClearColor,
                ClearDepth,
                ScriptExternal,
                Pass,
                BeginLoop,
                EndLoop,
                SetLoopIndex
            }
        }
    }
}
