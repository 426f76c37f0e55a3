/*
 * Holds the settings of an effect parameter with the ANIMATEDTEXTURE semantic: a time offset, a
 * playback speed and the name of a variable that carries the frame number. It builds on
 * MMEGenerateTexture. The two-argument constructor sets defaults and then calls FromHandle, which
 * lets the base class read the handle before it maps the semantic string onto the local enum.
 * LoadAnnotations runs the base pass first. It then resets the three settings, fills them from the
 * parameter's annotations and releases the annotation handles at the end.
 */
using System;
using System.Collections.Generic;
using DXU = SlimDX.Direct3D9;
using DXX = SlimDX;

namespace MMEEffectClass
{
    /// <summary>
    /// アニメーションテクスチャ
    /// </summary>
    class MMEAnimatedTexture : MMEGenerateTexture
    {
        #region SemanticTable
        static private Dictionary<string, int> m_semanticTable;
        static public new Dictionary<string, int> SemanticTable
        {
            get {
                if (m_semanticTable == null) {
                    // Each enum name is mapped to its integer value, so the table holds only
                    // ANIMATEDTEXTURE with 0. It is built on the first read and cached for every
                    // instance, and new hides the base class table for lookups made through this
                    // type.
                    m_semanticTable = CreateSemanticTable(Enum.GetNames(typeof(Semantics)), (name) => (int)Enum.Parse(typeof(Semantics), name));
                }
                return m_semanticTable;
            }
        }
        #endregion

        public enum Semantics
        {
            ANIMATEDTEXTURE
        }

        /// <summary>
        /// セマンティック
        /// </summary>
        public Semantics SemanticType { get; set; }

        /// <summary>
        /// アニメーションタイミングオフセット時間(秒)
        /// </summary>
        public float Offset { get; set; }

        /// <summary>
        /// アニメーションの再生速度
        /// </summary>
        public float Speed { get; set; }

        /// <summary>
        /// アニメーションのフレーム番号を含む変数名
        /// </summary>
        public string SeekVariable { get; set; }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        /// <param name="ef">このクラスが属するエフェクトインスタンス</param>
        public MMEAnimatedTexture(DXU.Effect ef)
            : base(ef)
        {
            Offset = 0.0f;
            Speed = 1.0f;
            SeekVariable = "";
        }

        /// <summary>
        /// エフェクトハンドルから初期化
        /// </summary>
        /// <param name="ef">このクラスが属するエフェクトインスタンス</param>
        /// <param name="h">エフェクトハンドル</param>
        public MMEAnimatedTexture(DXU.Effect ef, DXU.EffectHandle h)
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
            if (!base.FromHandle(h)) {
                return false;
            }

            Semantics s;
            // The semantic is upper-cased before parsing, so "AnimatedTexture" maps to
            // ANIMATEDTEXTURE. A string that names no member leaves SemanticType unchanged, and
            // the method still returns true.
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

            // Resetting before the loop means an annotation that is absent on this load falls back
            // to its default instead of keeping a value from an earlier load.
            Offset = 0.0f;
            Speed = 1.0f;
            SeekVariable = "";
            // The keys are lowercase and are compared with each annotation's NameL; annotations
            // whose names are not in the table are skipped.
            var nameTable = new Dictionary<string, int>();
            nameTable.Add("Offset".ToLower(), 0);
            nameTable.Add("Speed".ToLower(), 1);
            nameTable.Add("SeekVariable".ToLower(), 2);
            foreach (var a in al) {
                if (nameTable.ContainsKey(a.NameL)) {
                    var h = a.Handle;
                    switch (nameTable[a.NameL]) {
                    case 0:
                        Offset = Effect.GetValue<float>(h);
                        break;
                    case 1:
                        Speed = Effect.GetValue<float>(h);
                        break;
                    case 2:
                        SeekVariable = Effect.GetString(h).Trim();
                        break;
                    default:
                        break;
                    }
                }
            }

            // The handles are released only after every annotation value has been read into a
            // property.
            MMEAnnotationLoader.ReleaseAnnotationHandles(al);
        }
    }
}
