/*
 * Represents a TEXTUREVALUE effect parameter, built on MMEParameter, whose only added data is the
 * TextureName read from an annotation of that name. FromHandle lets the base class read the handle
 * and then maps the semantic string onto the local enum. LoadAnnotations runs the base pass before
 * it reads its own annotation.
 */
using System;
using System.Collections.Generic;
using DXU = SlimDX.Direct3D9;
using DXX = SlimDX;

namespace MMEEffectClass
{
    /// <summary>
    /// UI名を記載したテクスチャ
    /// </summary>
    class MMETextureValue : MMEParameter
    {
        #region SemanticTable
        static private Dictionary<string, int> m_semanticTable;
        static public new Dictionary<string, int> SemanticTable
        {
            get {
                if (m_semanticTable == null) {
                    // Cached after the first read; it holds only TEXTUREVALUE mapped to 0.
                    m_semanticTable = CreateSemanticTable(Enum.GetNames(typeof(Semantics)), (name) => (int)Enum.Parse(typeof(Semantics), name));
                }
                return m_semanticTable;
            }
        }
        #endregion

        public enum Semantics
        {
            TEXTUREVALUE
        }

        /// <summary>
        /// セマンティック
        /// </summary>
        public Semantics SemanticType { get; set; }

        /// <summary>
        /// テクスチャ名
        /// </summary>
        public string TextureName { get; set; }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        /// <param name="ef">このクラスが属するエフェクトインスタンス</param>
        public MMETextureValue(DXU.Effect ef)
            : base(ef)
        { }

        /// <summary>
        /// エフェクトハンドルから初期化
        /// </summary>
        /// <param name="ef">このクラスが属するエフェクトインスタンス</param>
        /// <param name="h">エフェクトハンドル</param>
        public MMETextureValue(DXU.Effect ef, DXU.EffectHandle h) : this(ef)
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
            if (!base.FromHandle(h)) {
                return false;
            }

            Semantics s;
            // An unmatched semantic leaves SemanticType at TEXTUREVALUE, the enum's only and
            // default value, and the method still returns true.
            if (Enum.TryParse(Semantic.ToUpper(), out s)) {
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
            var al = MMEAnnotationLoader.LoadAnnotations(Effect, Handle, MMEAnnotationLoader.LoadObject.Para);

            // The constructors don't set TextureName, so it stays null until this line resets it
            // to empty. Without a matching annotation, it remains empty.
            TextureName = "";
            var nameTable = new Dictionary<string, int>();
            nameTable.Add("TextureName".ToLower(), 0);
            foreach (var a in al) {
                if (nameTable.ContainsKey(a.NameL)) {
                    var h = a.Handle;
                    switch (nameTable[a.NameL]) {
                    case 0:
                        // Surrounding spaces are trimmed from the name.
                        TextureName = Effect.GetString(h).Trim();
                        break;
                    default:
                        break;
                    }
                }
            }

            // The annotation handles are released once the name has been read.
            MMEAnnotationLoader.ReleaseAnnotationHandles(al);
        }
    }
}
