/*
 * Tags a texture parameter with the ZPLOT semantic. It adds no data to MMETexture and only records
 * the parsed semantic after the base class has read the handle.
 */
using System;
using System.Collections.Generic;
using DXU = SlimDX.Direct3D9;
using DXX = SlimDX;

namespace MMEEffectClass
{
    /// <summary>
    /// 手前側へのzplotテクスチャ
    /// </summary>
    class MMEZPlotTexture : MMETexture
    {
        #region SemanticTable
        static private Dictionary<string, int> m_semanticTable;
        static public new Dictionary<string, int> SemanticTable
        {
            get {
                if (m_semanticTable == null) {
                    // Built once from the enum, so the table holds only ZPLOT mapped to 0.
                    m_semanticTable = CreateSemanticTable(Enum.GetNames(typeof(Semantics)), (name) => (int)Enum.Parse(typeof(Semantics), name));
                }
                return m_semanticTable;
            }
        }
        #endregion

        public enum Semantics
        {
            ZPLOT
        }

        /// <summary>
        /// セマンティック
        /// </summary>
        public Semantics SemanticType { get; set; }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        /// <param name="ef">このクラスが属するエフェクトインスタンス</param>
        public MMEZPlotTexture(DXU.Effect ef)
            : base(ef)
        { }

        /// <summary>
        /// エフェクトハンドルから初期化
        /// </summary>
        /// <param name="ef">このクラスが属するエフェクトインスタンス</param>
        /// <param name="h">エフェクトハンドル</param>
        public MMEZPlotTexture(DXU.Effect ef, DXU.EffectHandle h)
            : this(ef)
        {
            // The result of FromHandle is not checked, so construction completes even when the
            // base class rejects the handle.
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
            // A semantic that doesn't parse after upper-casing leaves SemanticType at ZPLOT, the
            // enum's only value, and true is still returned.
            if (Enum.TryParse(Semantic.ToUpper(), out s)) {
                SemanticType = s;
            }

            return true;
        }
    }
}
