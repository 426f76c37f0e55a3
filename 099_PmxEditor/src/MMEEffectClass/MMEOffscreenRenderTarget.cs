/*
 * Describes an OFFSCREENRENDERTARGET parameter: a color render target inherited from
 * MMERenderTarget, plus offscreen-pass settings read from annotations (clear color and depth,
 * anti-aliasing, description and default effect). The nested OffscreenRender holds one object
 * pattern with its effect string. It expands a pattern containing '*' or '?' into the concrete
 * names it matches. FromHandle and LoadAnnotations each run the base class version first and then
 * add this type's own fields. OffscreenRenderObject starts as an empty array and is not filled by
 * the code here.
 */
using System;
using System.Collections.Generic;
using DXU = SlimDX.Direct3D9;
using DXX = SlimDX;

namespace MMEEffectClass
{
    /// <summary>
    /// オフスクリーンレンダーターゲット
    /// </summary>
    class MMEOffscreenRenderTarget : MMERenderTarget
    {
        public class OffscreenRender
        {
            public string RenderObject { get; set; }
            public List<string>RenderObjectList { get; set; }
            public bool IsSelfObject
            {
                get
                {
                    // An empty pattern counts as the object itself, as does the exact,
                    // case-sensitive string "self".
                    if(string.IsNullOrEmpty(RenderObject)){
                        return true;
                    }
                    return RenderObject == "self";
                }
            }
            public bool ContainWildcard
            {
                get
                {
                    // Only '*' and '?' count as wildcards, and an empty pattern has none.
                    if (string.IsNullOrEmpty(RenderObject)) {
                        return false;
                    }
                    return RenderObject.Contains("*") || RenderObject.Contains("?");
                }
            }
            public string Effect { get; set; }
            public bool IsDefaultEffect
            {
                get
                {
                    // Empty and "none" both select the default effect, and only "hide" makes the
                    // entry Invisible, so the two flags never hold at the same time.
                    if (string.IsNullOrEmpty(Effect)) {
                        return true;
                    }
                    return Effect == "none";
                }
            }
            public bool Invisible
            {
                get
                {
                    if (string.IsNullOrEmpty(Effect)) {
                        return false;
                    }
                    return Effect == "hide";
                }
            }

            public OffscreenRender()
            {
                this.RenderObject = "";
                this.RenderObjectList = new List<string>();
                this.Effect = "";
            }

            public void MatchObjects(string[] obj, Dictionary<string, int> extTable, bool addExt = true)
            {
                // The list is rebuilt on every call, so matches from earlier calls don't
                // accumulate.
                RenderObjectList.Clear();
                // Without wildcards, the pattern is taken as a single name as it stands, without
                // checking obj. When addExt is set, the name is registered in extTable with 0, and
                // an empty pattern registers an empty name.
                if (!ContainWildcard) {
                    RenderObjectList.Add(RenderObject);
                    if (addExt && !extTable.ContainsKey(RenderObject)) {
                        extTable.Add(RenderObject, 0);
                    }
                    return ;
                }
                var ev = new System.Text.RegularExpressions.MatchEvaluator((m) =>
                    {
                        var s = m.Value;
                        if (s.Equals("?")) {
                            return ".";
                        }
                        if (s.Equals("*")) {
                            return ".*";
                        }
                        return System.Text.RegularExpressions.Regex.Escape(s);
                    });
                // Each character is rewritten separately: '?' becomes '.', '*' becomes '.*', and
                // the rest is escaped. For example, "a*.x" becomes "a.*\.x". The pattern is
                // anchored, so it must match the whole name.
                string matchStr = "^" + System.Text.RegularExpressions.Regex.Replace(RenderObject, ".", ev) + "$";
                // Reserves room for the case where every name matches; Count is zero at this point
                // because of the Clear above.
                RenderObjectList.Capacity = obj.Length;
                for(int i=0; i<obj.Length; i++){
                    // Names already in extTable are skipped, so when several entries share one
                    // table with addExt set, a name claimed by an earlier call is not taken again.
                    // Matching ignores case, so "*.PMX" matches "a.pmx".
                    if(!extTable.ContainsKey(obj[i])
                        && System.Text.RegularExpressions.Regex.IsMatch(obj[i], matchStr, System.Text.RegularExpressions.RegexOptions.IgnoreCase)) {
                        RenderObjectList.Add(obj[i]);
                        if (addExt && !extTable.ContainsKey(obj[i])) {
                            extTable.Add(obj[i], 0);
                        }
                    }
                }
            }
        }

        #region SemanticTable
        static private Dictionary<string, int> m_semanticTable;
        static public new Dictionary<string, int> SemanticTable
        {
            get{
                if (m_semanticTable == null) {
                    m_semanticTable = CreateSemanticTable(Enum.GetNames(typeof(Semantics)), (name) => (int)Enum.Parse(typeof(Semantics), name));
                }
                return m_semanticTable;
            }
        }
        #endregion

        public new enum Semantics
        {
            OFFSCREENRENDERTARGET,
        }

        /// <summary>
        /// セマンティック
        /// </summary>
        public new Semantics SemanticType { get; set; }


        /// <summary>
        /// オフスクリーンバッファのクリアカラー, ARGB値
        /// </summary>
        public DXX.Vector4 ClearColor {get;set;}

        /// <summary>
        /// クリアデプス値
        /// </summary>
        public float ClearDepth { get; set; }

        /// <summary>
        /// アンチエイリアス適応
        /// </summary>
        public bool AntiAlias { get; set; }

        /// <summary>
        /// GUIで表示する名前
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// デフォルトのユーザーエフェクト
        /// </summary>
        public string DefaultEffect { get; set; }

        /// <summary>
        /// オフスクリーンレンダリング対象オブジェクト
        /// </summary>
        public OffscreenRender[] OffscreenRenderObject { get; set; }
        
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        /// <param name="ef">このクラスが属するエフェクトインスタンス</param>
        public MMEOffscreenRenderTarget(DXU.Effect ef) 
            : base(ef)
        {
            TextureFormat = DXU.Format.A8R8G8B8;
            // New instances start with an opaque black clear color, depth cleared to 1.0,
            // anti-aliasing off and no offscreen entries. LoadAnnotations restores the same values
            // except the entries.
            ClearColor = new DXX.Vector4(0, 0, 0, 1);
            ClearDepth = 1.0f;
            AntiAlias = false;
            Description = "";
            DefaultEffect = "";
            OffscreenRenderObject = new OffscreenRender[0];
        }

        /// <summary>
        /// エフェクトハンドルから初期化
        /// </summary>
        /// <param name="ef">このクラスが属するエフェクトインスタンス</param>
        /// <param name="h">エフェクトハンドル</param>
        public MMEOffscreenRenderTarget(DXU.Effect ef, DXU.EffectHandle h) 
            : this(ef)
        {
            FromHandle(h);
        }

        /// <summary>
        /// エフェクトハンドルから初期化
        /// </summary>
        /// <param name="h">エフェクトハンドル</param>
        /// <returns>true:成功, false:失敗</returns>
        public override bool FromHandle(DXU.EffectHandle h)
        {
            // MMERenderTarget.FromHandle runs first and tries to parse the semantic into its own
            // enum. The member names differ, so at most one of that parse and the one below can
            // succeed.
            if(!base.FromHandle(h)){
                return false;
            }

            Semantics s;
            if (Enum.TryParse(Semantic.ToUpper(), out s)) {
                // This sets the hiding SemanticType; the base class property of the same name is a
                // separate value.
                SemanticType = s;
            }

            return true;
        }

        /// <summary>
        /// アノテーション読み込み
        /// </summary>
        public override void LoadAnnotations()
        {
            base.LoadAnnotations();
            // The annotations of this parameter are loaded into a list whose handles are released
            // at the end of the method.
            var al = MMEAnnotationLoader.LoadAnnotations(Effect, Handle, MMEAnnotationLoader.LoadObject.Para);

            // Resetting before reading means a value missing from the annotations falls back to
            // its default instead of keeping one from an earlier load.
            ClearColor = new DXX.Vector4(0, 0, 0, 1);
            ClearDepth = 1.0f;
            AntiAlias = false;
            Description = "";
            DefaultEffect = "";
            // The lowercase keys are compared with each annotation's NameL, and unknown names are
            // ignored.
            var nameTable = new Dictionary<string, int>();
            nameTable.Add("ClearColor".ToLower(), 0);
            nameTable.Add("ClearDepth".ToLower(), 1);
            nameTable.Add("AntiAlias".ToLower(), 2);
            nameTable.Add("Description".ToLower(), 3);
            nameTable.Add("DefaultEffect".ToLower(), 4);
            foreach (var a in al) {
                if (nameTable.ContainsKey(a.NameL)) {
                    var h = a.Handle;
                    switch (nameTable[a.NameL]) {
                    case 0:
                        ClearColor = Effect.GetValue<DXX.Vector4>(h);
                        break;
                    case 1:
                        ClearDepth = Effect.GetValue<float>(h);
                        break;
                    case 2:
                        AntiAlias = Effect.GetValue<bool>(h);
                        break;
                    case 3:
                        // The Description and DefaultEffect strings are trimmed, so " none "
                        // becomes "none".
                        Description = Effect.GetString(h).Trim();
                        break;
                    case 4:
                        DefaultEffect = Effect.GetString(h).Trim();
                        break;
                    default:
                        break;
                    }
                }
            }

            MMEAnnotationLoader.ReleaseAnnotationHandles(al);
        }
    }
}
