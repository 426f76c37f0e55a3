/*
 * Keeps a compressed copy of some or all of a PMX model's element lists and later writes that copy
 * back into a live model, either whole or field by field. FromPmx or SetPmx builds the model to
 * keep, serializes it, compresses it into m_pmxBuf, and records the chosen kinds in Attribute.
 * UpdateTo decodes that buffer into a new Pmx on every call, then narrows the caller's request to
 * the stored kinds through UpdateAttribute.Normalize. Elements are paired between snapshot and
 * target by CID through GetUpdateObjectIndex, or by plain position when fast is set, and Indices
 * can restrict the targets to listed positions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PmxLib;
using System.IO;

namespace PmxEditor
{
    /// <summary>
    /// Pmx情報の一部の差分情報の取得。差分適用。
    /// </summary>
    class PmxSnapshot
    {
        #region 差分取得境界情報定義

        /// <summary>
        /// 差分情報の大枠
        /// </summary>
        [Flags]
        public enum RootAttribute
        {
            /// <summary>
            /// Each kind is one bit so kinds can be OR-ed together. None is zero, and because
            /// IsFlag treats a zero flag as always contained, IsAttribute(x, None) is true for
            /// every x.
            /// </summary>
            None     = 0,
            /// <summary>
            /// All is its own bit, not the union of the others. Vertex | Material | Bone with bit 0
            /// clear is still a partial selection for FromPmx, Normalize and UpdateTo, and only bit
            /// 0 selects the whole-model paths.
            /// </summary>
            All      = 1 << 0,         // 全て
            Vertex   = 1 << 1,         // 頂点
            Material = 1 << 2,         // 材質
            Bone     = 1 << 3,         // ボーン
            Morph    = 1 << 4,         // モーフ
            Node     = 1 << 5,         // 表示枠
            Body     = 1 << 6,         // 剛体
            Joint    = 1 << 7,         // Joint
            SoftBody = 1 << 8,         // SoftBody

            // Other names callers use: the whole model, and the display frames.
            Pmx          = All,
            Model        = All,
            Object       = All,
            StoreHistory = All,
            /// <summary>
            /// These aliases share values with All and Node, so Enum.GetValues returns those values
            /// more than once. EnumAttribute drops the repeats with Distinct, and GetAttributeName
            /// resolves an alias through the case of the value it equals; for example, Model lands
            /// in the All case.
            /// </summary>
            DispFrame    = Node,
        }
        /// <summary>
        /// 頂点差分情報
        /// </summary>
        [Flags]
        public enum VertexAttribute
        {
            /// <summary>
            /// Field-level selectors for vertices. UpdateTo consults them only when the Vertex bit
            /// of the root attribute is clear, because IsCoVertex requires !IsVertex. Bits may be
            /// combined, so Position | Normal copies both fields.
            /// </summary>
            None       = 0,
            Position   = 1 << 0,       // 頂点位置
            Normal     = 1 << 1,       // 頂点法線
            UV         = 1 << 2,       // UV
            /// <summary>
            /// UVA1 to UVA4 map to UVA[0] to UVA[3] in UpdateTo.
            /// </summary>
            UVA1       = 1 << 3,       // 追加UV1
            UVA2       = 1 << 4,       // 追加UV2
            UVA3       = 1 << 5,       // 追加UV3
            UVA4       = 1 << 6,       // 追加UV4
            /// <summary>
            /// Weight also carries the deform type and, for SDEF source vertices, the SDEF
            /// parameters.
            /// </summary>
            Weight     = 1 << 7,       // ウェイト
            Edge       = 1 << 8,       // エッジ倍率
        }
        /// <summary>
        /// 材質差分情報
        /// </summary>
        [Flags]
        public enum MaterialAttribute
        {
            None       = 0,
            /// <summary>
            /// Diffuse copies only the red, green and blue channels; Alpha copies the diffuse alpha
            /// channel on its own, so both are needed to replace the whole colour.
            /// </summary>
            Diffuse    = 1 << 0,       // 拡散色
            Alpha      = 1 << 1,       // 非透過度
            /// <summary>
            /// Specular also carries Power.
            /// </summary>
            Specular   = 1 << 2,       // 反射色
            Ambient    = 1 << 3,       // 環境色
            /// <summary>
            /// Flags copies every material flag except the edge flag, and Edge copies only the edge
            /// flag, so requesting both replaces all flags with the snapshot's.
            /// </summary>
            Flags      = 1 << 4,       // 材質設定
            Edge       = 1 << 5,       // エッジ
            EdgeSize   = 1 << 6,       // エッジサイズ
            EdgeColor  = 1 << 7,       // エッジ色
            Tex        = 1 << 8,       // テクスチャ
            Toon       = 1 << 9,       // Toon
            /// <summary>
            /// Sphere also carries SphereMode.
            /// </summary>
            Sphere     = 1 << 10,      // スフィア
            Memo       = 1 << 11,      // メモ
        }
        /// <summary>
        /// ボーン差分情報
        /// </summary>
        [Flags]
        public enum BoneAttribute
        {
            /// <summary>
            /// Morph, display-frame and SoftBody kinds have no field selector enums; UpdateTo only
            /// ever replaces those element by element.
            /// </summary>
            None       = 0,
            Position   = 1 << 0,        // ボーン位置
            To         = 1 << 1,        // 表示先(相対)
            Level      = 1 << 2,        // 変形階層
            /// <summary>
            /// Axis and Local each copy their enabling bone flag together with the vector data.
            /// </summary>
            Axis       = 1 << 3,        // 軸制限
            Local      = 1 << 4,        // ローカル軸
        }
        /// <summary>
        /// 剛体差分情報
        /// </summary>
        [Flags]
        public enum BodyAttribute
        {
            /// <summary>
            /// Size covers both the shape type and its dimensions, and Angle maps to the body's
            /// Rotation.
            /// </summary>
            None                         = 0,
            Mode                         = 1 << 0,        // 剛体タイプ
            Group                        = 1 << 1,        // 剛体グループ
            PassGroup                    = 1 << 2,        // 剛体非衝突グループ
            Size                         = 1 << 3,        // 剛体サイズ
            Position                     = 1 << 4,        // 剛体位置
            Angle                        = 1 << 5,        // 剛体向き
            Parameter_Mass               = 1 << 6,        // 質量
            Parameter_PositionDamping    = 1 << 7,        // 移動減衰
            Parameter_RotationDamping    = 1 << 8,        // 回転減衰
            Parameter_Restitution        = 1 << 9,        // 反発力
            Parameter_Friction           = 1 << 10,       // 摩擦力
        }
        /// <summary>
        /// Joint差分情報
        /// </summary>
        [Flags]
        public enum JointAttribute
        {
            /// <summary>
            /// Parameter_Limit_Move and Parameter_Limit_Angle each copy a low and a high limit, and
            /// Angle maps to the joint's Rotation.
            /// </summary>
            None = 0,
            Kind                      = 1 << 0,     // 種類
            Position                  = 1 << 1,     // 位置
            Angle                     = 1 << 2,     // 向き
            Parameter_Limit_Move      = 1 << 3,     // 移動制限
            Parameter_Limit_Angle     = 1 << 4,     // 回転制限
            Parameter_SpConst_Move    = 1 << 5,     // ばね-移動
            Parameter_SpConst_Rotate  = 1 << 6,     // ばね-回転
        }

        /// <summary>
        /// 名称テーブル
        /// </summary>
        private static Dictionary<RootAttribute, string> m_rootNameTable = null;
        /// <summary>
        /// Like the root table, these are filled on first use by CreateAttributeNameTable and are
        /// keyed only by single-bit values, so looking up a combined selector finds nothing.
        /// </summary>
        private static Dictionary<VertexAttribute, string> m_vertexNameTable = null;
        private static Dictionary<MaterialAttribute, string> m_materialNameTable = null;
        private static Dictionary<BoneAttribute, string> m_boneNameTable = null;
        private static Dictionary<BodyAttribute, string> m_bodyNameTable = null;
        private static Dictionary<JointAttribute, string> m_jointNameTable = null;
        #endregion

        #region Flags用
        /// <summary>
        /// attr と flag が一致するかどうか。頻発するのでエイリアスを置いておく
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static bool IsFlag(int src, int flag)
        {
            // True only when every bit of flag is set in src. A zero flag always yields true, and
            // with flag = 6 and src = 2 the result is false because the bit worth 4 is missing.
            return (src & flag) == flag;
        }
        /// <summary>
        /// Returns true as soon as any one flag is wholly contained in src. An empty sequence gives
        /// false, and a zero entry makes the result true through IsFlag.
        /// </summary>
        public static bool OrFlags(int src, IEnumerable<int> flags)
        {
            foreach (var flag in flags)
            {
                // Stops at the first contained flag, so later elements of flags are not
                // enumerated.
                if (IsFlag(src, flag))return true;
            }
            return false;
        }
        #endregion

        #region 名称取得用
        /// <summary>
        /// Boxes both values and unboxes them as int, so T must be an enum whose underlying type is
        /// int, or int itself; any other type throws InvalidCastException at the unbox.
        /// </summary>
        public static bool IsAttribute<T>(T src, T f)
        {
            return IsFlag((int)(object)src, (int)(object)f);
        }
        /// <summary>
        /// Builds each table only while it is still null, so repeated calls cost a few null checks.
        /// GetAttributeName calls this before every lookup, which is what makes the tables ready
        /// when they are indexed.
        /// </summary>
        private static void CreateAttributeNameTable()
        {
            #region 大枠
            if (m_rootNameTable == null)
            {
                // Keys are the single-bit root values; None has no entry, and the aliases need
                // none because they equal All or Node.
                m_rootNameTable = new Dictionary<RootAttribute, string>();
                m_rootNameTable.Add(RootAttribute.All, "全て");
                m_rootNameTable.Add(RootAttribute.Vertex, "頂点");
                m_rootNameTable.Add(RootAttribute.Material, "材質");
                m_rootNameTable.Add(RootAttribute.Bone, "ボーン");
                m_rootNameTable.Add(RootAttribute.Morph, "モーフ");
                m_rootNameTable.Add(RootAttribute.Node, "表示枠");
                m_rootNameTable.Add(RootAttribute.Body, "剛体");
                m_rootNameTable.Add(RootAttribute.Joint, "Joint");
                m_rootNameTable.Add(RootAttribute.SoftBody, "SoftBody");
            }
            #endregion
            #region 頂点
            if (m_vertexNameTable == null)
            {
                m_vertexNameTable = new Dictionary<VertexAttribute, string>();
                m_vertexNameTable.Add(VertexAttribute.Position, "頂点位置");
                m_vertexNameTable.Add(VertexAttribute.Normal, "頂点法線");
                m_vertexNameTable.Add(VertexAttribute.UV, "UV");
                m_vertexNameTable.Add(VertexAttribute.UVA1, "追加UV1");
                m_vertexNameTable.Add(VertexAttribute.UVA2, "追加UV2");
                m_vertexNameTable.Add(VertexAttribute.UVA3, "追加UV3");
                m_vertexNameTable.Add(VertexAttribute.UVA4, "追加UV4");
                m_vertexNameTable.Add(VertexAttribute.Weight, "ウェイト");
                m_vertexNameTable.Add(VertexAttribute.Edge, "頂点エッジ倍率");
            }
            #endregion
            #region 材質
            if (m_materialNameTable == null)
            {
                m_materialNameTable = new Dictionary<MaterialAttribute, string>();
                m_materialNameTable.Add(MaterialAttribute.Diffuse, "拡散色");
                m_materialNameTable.Add(MaterialAttribute.Alpha, "非透過度");
                m_materialNameTable.Add(MaterialAttribute.Specular, "反射色");
                m_materialNameTable.Add(MaterialAttribute.Ambient, "環境色");
                m_materialNameTable.Add(MaterialAttribute.Flags, "材質描画設定");
                m_materialNameTable.Add(MaterialAttribute.Edge, "エッジ");
                m_materialNameTable.Add(MaterialAttribute.EdgeSize, "エッジサイズ");
                m_materialNameTable.Add(MaterialAttribute.EdgeColor, "エッジ色");
                m_materialNameTable.Add(MaterialAttribute.Tex, "テクスチャ");
                m_materialNameTable.Add(MaterialAttribute.Toon, "Toonテクスチャ");
                m_materialNameTable.Add(MaterialAttribute.Sphere, "スフィアテクスチャ");
                m_materialNameTable.Add(MaterialAttribute.Memo, "材質メモ");
            }
            #endregion
            #region ボーン
            if (m_boneNameTable == null)
            {
                m_boneNameTable = new Dictionary<BoneAttribute, string>();
                m_boneNameTable.Add(BoneAttribute.Position, "ボーン位置");
                m_boneNameTable.Add(BoneAttribute.To, "表示先(相対)");
                m_boneNameTable.Add(BoneAttribute.Level, "変形階層");
                m_boneNameTable.Add(BoneAttribute.Axis, "軸制限");
                m_boneNameTable.Add(BoneAttribute.Local, "ローカル軸");
            }
            #endregion
            #region 剛体
            if (m_bodyNameTable == null)
            {
                m_bodyNameTable = new Dictionary<BodyAttribute, string>();
                m_bodyNameTable.Add(BodyAttribute.Mode, "剛体タイプ");
                m_bodyNameTable.Add(BodyAttribute.Group, "剛体グループ");
                m_bodyNameTable.Add(BodyAttribute.PassGroup, "剛体非衝突グループ");
                m_bodyNameTable.Add(BodyAttribute.Size, "剛体サイズ/形状");
                m_bodyNameTable.Add(BodyAttribute.Position, "剛体位置");
                m_bodyNameTable.Add(BodyAttribute.Angle, "剛体向き");
                m_bodyNameTable.Add(BodyAttribute.Parameter_Mass, "質量");
                m_bodyNameTable.Add(BodyAttribute.Parameter_PositionDamping, "移動減衰");
                m_bodyNameTable.Add(BodyAttribute.Parameter_RotationDamping, "回転減衰");
                m_bodyNameTable.Add(BodyAttribute.Parameter_Restitution, "反発力");
                m_bodyNameTable.Add(BodyAttribute.Parameter_Friction, "摩擦力");
            }
            #endregion
            #region Joint
            if (m_jointNameTable == null)
            {
                m_jointNameTable = new Dictionary<JointAttribute, string>();
                m_jointNameTable.Add(JointAttribute.Kind, "Joint種類");
                m_jointNameTable.Add(JointAttribute.Position, "Joint位置");
                m_jointNameTable.Add(JointAttribute.Angle, "Joint向き");
                m_jointNameTable.Add(JointAttribute.Parameter_Limit_Move, "移動制限");
                m_jointNameTable.Add(JointAttribute.Parameter_Limit_Angle, "回転制限");
                m_jointNameTable.Add(JointAttribute.Parameter_SpConst_Move, "ばね-移動");
                m_jointNameTable.Add(JointAttribute.Parameter_SpConst_Rotate, "ばね-回転");
            }
            #endregion
        }
        /// <summary>
        /// Returns the kind name when coAttr is zero or negative, otherwise the field name from
        /// that kind's table. All, Morph, Node and SoftBody ignore coAttr. A root value that is not
        /// a single listed bit, such as None or Vertex | Bone, matches no case and gives null. For
        /// example, (Bone, (int)BoneAttribute.Axis) finds the axis name, while (Bone, (int)(Axis |
        /// Local)) is 24, which is not a key, and also gives null.
        /// </summary>
        public static string GetAttributeName(RootAttribute rootAttr, int coAttr = 0)
        {
            // Fill the tables lazily before any indexing below.
            CreateAttributeNameTable();
            string name = null;
            // Any exception raised inside the switch is swallowed, and the method then returns
            // whatever name held at that point, normally null.
            try
            {
                switch (rootAttr)
                {
                    case RootAttribute.All:
                        {
                            // All, like Morph, Node and SoftBody, has no field table, so coAttr is
                            // not read.
                            name = m_rootNameTable[RootAttribute.All];
                        }
                        break;
                    case RootAttribute.Vertex:
                        {
                            // The break inside this block leaves the switch, skipping the field
                            // lookup.
                            if (coAttr <= 0)
                            {
                                name = m_rootNameTable[RootAttribute.Vertex];
                                break;
                            }
                            // coAttr is cast without range checks; a value that is not a key
                            // leaves name null instead of throwing.
                            var attr = (VertexAttribute)coAttr;
                            if (m_vertexNameTable.ContainsKey(attr))name = m_vertexNameTable[attr];
                        }
                        break;
                    case RootAttribute.Material:
                        {
                            if (coAttr <= 0)
                            {
                                name = m_rootNameTable[RootAttribute.Material];
                                break;
                            }
                            var attr = (MaterialAttribute)coAttr;
                            if (m_materialNameTable.ContainsKey(attr))name = m_materialNameTable[attr];
                        }
                        break;
                    case RootAttribute.Bone:
                        {
                            if (coAttr <= 0)
                            {
                                name = m_rootNameTable[RootAttribute.Bone];
                                break;
                            }
                            var attr = (BoneAttribute)coAttr;
                            if (m_boneNameTable.ContainsKey(attr))name = m_boneNameTable[attr];
                        }
                        break;
                    case RootAttribute.Morph:
                        {
                            name = m_rootNameTable[RootAttribute.Morph];
                        }
                        break;
                    case RootAttribute.Node:
                        {
                            name = m_rootNameTable[RootAttribute.Node];
                        }
                        break;
                    case RootAttribute.Body:
                        {
                            if (coAttr <= 0)
                            {
                                name = m_rootNameTable[RootAttribute.Body];
                                break;
                            }
                            var attr = (BodyAttribute)coAttr;
                            if (m_bodyNameTable.ContainsKey(attr))name = m_bodyNameTable[attr];
                        }
                        break;
                    case RootAttribute.Joint:
                        {
                            if (coAttr <= 0)
                            {
                                name = m_rootNameTable[RootAttribute.Joint];
                                break;
                            }
                            var attr = (JointAttribute)coAttr;
                            if (m_jointNameTable.ContainsKey(attr))name = m_jointNameTable[attr];
                        }
                        break;
                    case RootAttribute.SoftBody:
                        {
                            name = m_rootNameTable[RootAttribute.SoftBody];
                        }
                        break;
                }
            }
            catch (Exception)
            {
            }
            return name;
        }

        #endregion

        #region Enum走査
        /// <summary>
        /// Yields each distinct declared value of T except ext, in the order Enum.GetValues returns
        /// them, which is ascending by value for these enums. Distinct matters because alias
        /// members return the same value again.
        /// </summary>
        public static IEnumerable<T> EnumAttribute<T>(T ext) where T : struct
        {
            foreach (T value in Enum.GetValues(typeof(T)).OfType<T>().Distinct())
            {
                // Equals compares boxed enum values, so ext is skipped by value, and an alias of
                // ext would be skipped with it.
                if (value.Equals(ext))continue;
                yield return value;
            }
        }
        public static IEnumerable<RootAttribute> EnumRootAttribute()
        {
            // For RootAttribute this yields nine values, All through SoftBody, each once despite
            // the aliases.
            return EnumAttribute<RootAttribute>(RootAttribute.None);
        }
        #endregion

        #region メンバ変数
        /// <summary>
        /// PMXの圧縮buf。疎モデルなら軽い予定
        /// </summary>
        byte[] m_pmxBuf;
        /// <summary>
        /// 自身のスナップショット属性を取得
        /// </summary>
        public RootAttribute Attribute { get; private set; }
        #endregion
        #region メソッド

        /// <summary>
        /// PMXを展開、圧縮し、保持する
        /// </summary>
        /// <param name="pmx"></param>
        private void SetPmxToBuf(Pmx pmx)
        {
            // Serializes the model into a memory stream, then passes it through CE.GZipCompress
            // into a second stream whose bytes become m_pmxBuf, replacing any earlier snapshot.
            // Both streams are disposed on exit, and only the byte array is kept.
            using (var src = new MemoryStream())
            {
                pmx.ToStream(src, true);
                using (var dst = new MemoryStream())
                {
                    CE.GZipCompress(src, dst, true);
                    // ToArray returns the whole stream contents regardless of the current
                    // position.
                    m_pmxBuf = dst.ToArray();
                }
            }
        }
        /// <summary>
        /// 保持していたPMXを展開して生成する
        /// </summary>
        /// <returns></returns>
        private Pmx GetPmxFromBuf()
        {
            // A snapshot that was never filled yields an empty Pmx, so UpdateTo on it finds no
            // source elements and changes nothing.
            if (m_pmxBuf == null)return new Pmx();
            // Every call decodes the whole buffer into a new Pmx, so the result can be modified
            // freely without touching the stored bytes.
            using (var src = new MemoryStream(m_pmxBuf))
            {
                using (var dst = new MemoryStream())
                {
                    CE.GZipDecompress(src, dst, true);
                    var pmx = new Pmx();
                    pmx.FromStream(dst, true);
                    return pmx;
                }
            }
        }

        #region Constructer
        /// <summary>
        /// Leaves m_pmxBuf null and Attribute None; such a snapshot normalizes every request to
        /// nothing in UpdateTo.
        /// </summary>
        public PmxSnapshot()
        {
        }
        /// <summary>
        /// Captures pmx immediately, exactly as calling FromPmx after the empty constructor would.
        /// </summary>
        public PmxSnapshot(Pmx pmx, RootAttribute attr)
            : this()
        {
            FromPmx(pmx, attr);
        }
        #endregion
        /// <summary>
        /// PMXからコピー
        /// 
        /// この中では const 扱い(参照リストの要素順をいじらない)
        /// </summary>
        /// <param name="pmx"></param>
        public void FromPmx(Pmx pmx, RootAttribute attr)
        {
            // CIDチェックしておく
            pmx.NormalizeCID();

            // pmx2 becomes what is stored: either pmx.Clone() or a fresh model whose lists receive
            // CP.CloneList results for just the selected kinds.
            Pmx pmx2 = null;
            // Without bit 0, each kind bit is tested separately. For example, Vertex | Bone yields
            // a model holding only vertices and bones, with every other list empty. Positions
            // within each kept list match those in pmx, which positional pairing in UpdateTo
            // depends on.
            if (!IsAttribute(attr, RootAttribute.All))
            {
                //コピー構成要素の条件成立判定
                pmx2 = new Pmx();
                // Bits are tested one by one, so any combination of kinds is captured in a single
                // snapshot.
                if (IsAttribute(attr, RootAttribute.Vertex))
                {
                    pmx2.VertexList.AddRange(CP.CloneList(pmx.VertexList));
                }
                if (IsAttribute(attr, RootAttribute.Material))
                {
                    pmx2.MaterialList.AddRange(CP.CloneList(pmx.MaterialList));
                }
                if (IsAttribute(attr, RootAttribute.Bone))
                {
                    pmx2.BoneList.AddRange(CP.CloneList(pmx.BoneList));
                }
                if (IsAttribute(attr, RootAttribute.Morph))
                {
                    pmx2.MorphList.AddRange(CP.CloneList(pmx.MorphList));
                }
                if (IsAttribute(attr, RootAttribute.Node))
                {
                    pmx2.NodeList.AddRange(CP.CloneList(pmx.NodeList));
                }
                if (IsAttribute(attr, RootAttribute.Body))
                {
                    pmx2.BodyList.AddRange(CP.CloneList(pmx.BodyList));
                }
                if (IsAttribute(attr, RootAttribute.Joint))
                {
                    pmx2.JointList.AddRange(CP.CloneList(pmx.JointList));
                }
                if (IsAttribute(attr, RootAttribute.SoftBody))
                {
                    pmx2.SoftBodyList.AddRange(CP.CloneList(pmx.SoftBodyList));
                }
            }
            else
            {
                //全部放り込む
                pmx2 = pmx.Clone();
            }
            // The stored model is serialized and compressed here at once, so later edits to pmx do
            // not change the snapshot's contents.
            SetPmxToBuf(pmx2);

            // Attribute keeps the exact request, including bits for kinds whose lists were empty;
            // Normalize later intersects every update request with it.
            Attribute = attr;
        }

        /// <summary>
        /// PMXから完全コピー
        /// 
        /// この中では const 扱い(参照リストの要素順をいじらない)
        /// </summary>
        public void SetPmx(Pmx pmx)
        {
            // CIDチェックしておく
            pmx.NormalizeCID();

            // Unlike FromPmx with All, pmx itself is serialized without an intermediate Clone.
            SetPmxToBuf(pmx);

            Attribute = RootAttribute.All;
        }
        #endregion

        #region メソッド適用
        /// <summary>
        /// PIDが余り当てにならないので、IDComponentから類推して該当インデックスを貼ることが可能かビルドしておく
        /// </summary>
        /// <returns></returns>
        private int GetUpdateObjectIndex<T>(List<T> srcList, int ix, List<T> dstList) where T : class, IPmxID
        {
            // Linear search returning the first position whose CID equals cid, or -1; when several
            // elements share a CID, the earliest wins.
            Func<List<T>, uint, int> __scan = (list, cid) =>
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].CID == cid)return i;
                }
                return -1;
            };

            // srcList is the list being written, because UpdateTo passes the target model's list
            // there, and dstList is the snapshot's list. The result is a position in dstList, or
            // -1 for no pairing, which makes callers skip the element.
            int newIx = -1;
            // 一つ試して駄目なら全域走査する
            var src = PmxLib.CP.SafeGet(srcList, ix);
            var dst = PmxLib.CP.SafeGet(dstList, ix);
            // Example: with target[3].CID = 42 and snapshot[3].CID = 42, the result is 3 at once.
            // With snapshot[3].CID = 7 and snapshot[5].CID = 42, the scan below returns 5. If
            // target[3] itself is missing, nothing is scanned and -1 is returned.
            if (src != null && dst != null && src.CID == dst.CID)
            {
                // そのまま利用
                newIx = ix;
            }
            else if (src != null)
            {
                int num = __scan(dstList, src.CID);
                // With no CID match anywhere, the element is still paired by position when the
                // snapshot has something there, treating it as newly added; only when the snapshot
                // has no element at ix does the result stay -1.
                if (num < 0)
                {
                    // なし
                    if (dst != null)
                    {
                        // 物はあるので、新規と解釈して突っ込む
                        newIx = ix;
                    }
                }
                else
                {
                    //あったという挙動にすることにした(目下、テキストレイア位置のささくれが主目的)
                    newIx = num;
                }
            }
            return newIx;
        }
        /// <summary>
        /// 該当属性でPMXを上書きする
        /// </summary>
        /// <param name="pmx"></param>
        /// <param name="attr"></param>
        /// <returns></returns>
        public UpdateCount UpdateTo(PmxS pmx, UpdateAttribute attr, Indices indices = null, bool fast = false)
        {
            // flags is the request narrowed to what this snapshot holds. For example, a snapshot
            // taken with Vertex | Bone and a request of None plus Vertex = Position gives flags
            // with Attr None and Vertex Position, so only vertex positions are written. A
            // default-constructed snapshot normalizes every request to nothing, and all counts
            // stay zero.
            var flags = attr.Normalize(this.Attribute);
            var count = new UpdateCount();
            // The whole snapshot is decoded here on every call, even when flags select nothing.
            var src = GetPmxFromBuf();
            // Sort orders each index array ascending, and Verify drops indices outside the
            // target's lists, turning an array left empty into null. This must come before the
            // loops because they index pmx lists directly by these values. The caller's Indices
            // object is changed in place.
            if (indices != null)
            {
                // ソートしておく
                indices.Sort();
                // 先に束縛しておく
                indices.Verify(pmx);
            }
            // IsAll holds only when both the snapshot's Attribute and the request carry bit 0, as
            // Normalize shows, so a whole-model overwrite always comes from a full snapshot.
            if (flags.IsAll)
            {
                // With indices, only the listed vertices, materials, bones, bodies and joints are
                // overwritten, each as a whole element. Morphs, display frames and SoftBodies are
                // not touched on this path.
                if (indices != null)
                {
                    //属性全上書き
                    if (indices.EnableVertex)
                    {
                        foreach (var ix_to in indices.Vertex)
                        {
                            // fast pairs purely by position. Otherwise GetUpdateObjectIndex pairs
                            // by CID, and a -1 result fails the range check, so the element is
                            // skipped and not counted.
                            var ix_from = fast ? ix_to : GetUpdateObjectIndex(pmx.VertexList, ix_to, src.VertexList);
                            // Only the listed target positions are visited; positions absent from
                            // the list keep their current data.
                            if (CP.InRange(src.VertexList, ix_from))
                            {
                                // The target object stays in its list slot and receives the
                                // snapshot's data through FromPmxVertex; the slot itself is not
                                // reassigned.
                                pmx.VertexList[ix_to].FromPmxVertex(src.VertexList[ix_from]);
                                count.Vertex++;
                            }
                        }
                    }
                    if (indices.EnableMaterial)
                    {
                        foreach (var ix_to in indices.Material)
                        {
                            var ix_from = fast ? ix_to : GetUpdateObjectIndex(pmx.MaterialList, ix_to, src.MaterialList);
                            if (CP.InRange(src.MaterialList, ix_from))
                            {
                                pmx.MaterialList[ix_to].FromPmxMaterial(src.MaterialList[ix_from], false);
                                count.Material++;
                            }
                        }
                    }
                    if (indices.EnableBone)
                    {
                        foreach (var ix_to in indices.Bone)
                        {
                            var ix_from = fast ? ix_to : GetUpdateObjectIndex(pmx.BoneList, ix_to, src.BoneList);
                            if (CP.InRange(src.BoneList, ix_from))
                            {
                                pmx.BoneList[ix_to].FromPmxBone(src.BoneList[ix_from], false);
                                count.Bone++;
                            }
                        }
                    }
                    if (indices.EnableBody)
                    {
                        foreach (var ix_to in indices.Body)
                        {
                            var ix_from = fast ? ix_to : GetUpdateObjectIndex(pmx.BodyList, ix_to, src.BodyList);
                            if (CP.InRange(src.BodyList, ix_from))
                            {
                                pmx.BodyList[ix_to].FromPmxBody(src.BodyList[ix_from], false);
                                count.Body++;
                            }
                        }
                    }
                    if (indices.EnableJoint)
                    {
                        foreach (var ix_to in indices.Joint)
                        {
                            var ix_from = fast ? ix_to : GetUpdateObjectIndex(pmx.JointList, ix_to, src.JointList);
                            if (CP.InRange(src.JointList, ix_from))
                            {
                                pmx.JointList[ix_to].FromPmxJoint(src.JointList[ix_from], false);
                                count.Joint++;
                            }
                        }
                    }
                }
                else
                {
                    // Without indices, the entire target is overwritten from the snapshot through
                    // FromPmx, and only count.All is set; the per-kind counts stay zero.
                    pmx.FromPmx(src);
                    count.All = true;
                }
            }
            else
            {
                // Each kind below runs when its whole-kind bit or any of its field selectors is
                // set. With indices null, every target position is visited. With indices given, a
                // kind whose array is null (never set, or emptied by Verify) is skipped, so
                // passing an Indices object limits updates to the kinds it lists.
                int[] ixs = null;
                if (flags.IsVertex || flags.IsCoVertex)
                {
                    #region 頂点
                    ixs = null;
                    if (indices == null)
                    {
                        ixs = Enumerable.Range(0, pmx.VertexList.Count).ToArray();
                    }
                    else if (indices.Vertex != null)
                    {
                        ixs = indices.Vertex;
                    }
                    // A null ixs arises only when indices was given without a vertex array; the
                    // kind is then left untouched.
                    if (ixs != null)//全部対象にしてもらえないと駄目なら
                    {
                        foreach (var ix_to in ixs)
                        {
                            // Each target position is paired with a snapshot position. Elements
                            // without a pair are left as they are and not counted.
                            var ix_from = fast ? ix_to : this.GetUpdateObjectIndex(pmx.VertexList, ix_to, src.VertexList);
                            var item = CP.SafeGet(src.VertexList, ix_from);
                            if (item != null)
                            {
                                //範囲内なら書き換え対象
                                var work = pmx.VertexList[ix_to];
                                // The whole-kind bit wins; the field branch runs only when it is
                                // clear, as IsCoVertex requires.
                                if (flags.IsVertex)
                                {
                                    //完全上書き
                                    work.FromPmxVertex(item);
                                    count.Vertex++;
                                }
                                else if (flags.IsCoVertex)
                                {
                                    //属性毎指定上書き
                                    if (IsAttribute(flags.Vertex, VertexAttribute.Position))
                                    {
                                        work.Position = item.Position;
                                    }
                                    if (IsAttribute(flags.Vertex, VertexAttribute.Normal))
                                    {
                                        work.Normal = item.Normal;
                                    }
                                    if (IsAttribute(flags.Vertex, VertexAttribute.UV))
                                    {
                                        work.UV = item.UV;
                                    }
                                    if (IsAttribute(flags.Vertex, VertexAttribute.UVA1))
                                    {
                                        work.UVA[0] = item.UVA[0];
                                    }
                                    if (IsAttribute(flags.Vertex, VertexAttribute.UVA2))
                                    {
                                        work.UVA[1] = item.UVA[1];
                                    }
                                    if (IsAttribute(flags.Vertex, VertexAttribute.UVA3))
                                    {
                                        work.UVA[2] = item.UVA[2];
                                    }
                                    if (IsAttribute(flags.Vertex, VertexAttribute.UVA4))
                                    {
                                        work.UVA[3] = item.UVA[3];
                                    }
                                    if (IsAttribute(flags.Vertex, VertexAttribute.Weight))
                                    {
                                        // Loops over the target's weight array length and reads
                                        // the same positions from the source, so both vertices are
                                        // expected to hold equally sized weight arrays.
                                        for (int i = 0; i < work.Weight.Length; i++)
                                        {
                                            work.Weight[i] = item.Weight[i];
                                        }
                                        // The deform type is copied with the weights, but SDEF
                                        // data is copied only when the source deforms by SDEF, so
                                        // a target switched to another type keeps its old SDEF
                                        // values.
                                        work.Deform = item.Deform;
                                        if (item.Deform == PmxVertex.DeformType.SDEF)
                                        {
                                            work.SDEF = item.SDEF;
                                            work.C0 = item.C0;
                                            work.SetSDEF_RV(item.R0, item.R1);
                                        }
                                    }
                                    if (IsAttribute(flags.Vertex, VertexAttribute.Edge))
                                    {
                                        work.EdgeScale = item.EdgeScale;
                                    }
                                    // Counted once per vertex visited in this branch, however many
                                    // fields were selected.
                                    count.Vertex++;
                                }
                            }
                        }
                    }
                    #endregion
                }
                // Materials follow the same scheme as vertices: a whole-element copy when the
                // Material bit is set, selected fields otherwise, with the same rules for indices
                // and pairing.
                if (flags.IsMaterial || flags.IsCoMaterial)
                {
                    #region 材質
                    ixs = null;
                    if (indices == null)
                    {
                        ixs = Enumerable.Range(0, pmx.MaterialList.Count).ToArray();
                    }
                    else if (indices.Material != null)
                    {
                        ixs = indices.Material;
                    }
                    if (ixs != null)//全部対象にしてもらえないと駄目なら
                    {
                        foreach (var ix_to in ixs)
                        {
                            var ix_from = fast ? ix_to : this.GetUpdateObjectIndex(pmx.MaterialList, ix_to, src.MaterialList);
                            var item = CP.SafeGet(src.MaterialList, ix_from);
                            if (item != null)
                            {
                                //範囲内なら書き換え対象
                                var work = pmx.MaterialList[ix_to];
                                if (flags.IsMaterial)
                                {
                                    //完全上書き
                                    work.FromPmxMaterial(item, false);
                                    count.Material++;
                                }
                                else if (flags.IsCoMaterial)
                                {
                                    //属性毎指定上書き
                                    if (IsAttribute(flags.Material, MaterialAttribute.Diffuse))
                                    {
                                        // Channels are copied one by one so the target's alpha
                                        // stays unless Alpha is also selected.
                                        work.Diffuse.Red = item.Diffuse.Red;
                                        work.Diffuse.Green = item.Diffuse.Green;
                                        work.Diffuse.Blue = item.Diffuse.Blue;
                                    }
                                    if (IsAttribute(flags.Material, MaterialAttribute.Alpha))
                                    {
                                        work.Diffuse.Alpha = item.Diffuse.Alpha;
                                    }
                                    if (IsAttribute(flags.Material, MaterialAttribute.Specular))
                                    {
                                        work.Specular = item.Specular;
                                        work.Power = item.Power;
                                    }
                                    if (IsAttribute(flags.Material, MaterialAttribute.Ambient))
                                    {
                                        work.Ambient = item.Ambient;
                                    }
                                    if (IsAttribute(flags.Material, MaterialAttribute.Flags))
                                    {
                                        //エッジ設定以外を変更する
                                        var isEdge = work.GetFlag(PmxMaterial.MaterialFlags.Edge);
                                        // The target's edge flag is read before the flag word is
                                        // replaced and restored after, so Flags alone leaves the
                                        // edge setting as it was. For example, target edge on and
                                        // source flags with edge off give the source's other flags
                                        // with edge still on.
                                        work.Flags = item.Flags;
                                        work.SetFlag(PmxMaterial.MaterialFlags.Edge, isEdge);
                                    }
                                    // Runs after the Flags step, so selecting Flags and Edge
                                    // together ends with the source's edge flag as well.
                                    if (IsAttribute(flags.Material, MaterialAttribute.Edge))
                                    {
                                        //エッジ設定のみ変更する
                                        work.SetFlag(PmxMaterial.MaterialFlags.Edge, item.GetFlag(PmxMaterial.MaterialFlags.Edge));
                                    }
                                    if (IsAttribute(flags.Material, MaterialAttribute.EdgeSize))
                                    {
                                        work.EdgeSize = item.EdgeSize;
                                    }
                                    if (IsAttribute(flags.Material, MaterialAttribute.EdgeColor))
                                    {
                                        work.EdgeColor = item.EdgeColor;
                                    }
                                    if (IsAttribute(flags.Material, MaterialAttribute.Tex))
                                    {
                                        work.Tex = item.Tex;
                                    }
                                    if (IsAttribute(flags.Material, MaterialAttribute.Toon))
                                    {
                                        work.Toon = item.Toon;
                                    }
                                    if (IsAttribute(flags.Material, MaterialAttribute.Sphere))
                                    {
                                        // The sphere texture and its mode travel together.
                                        work.Sphere = item.Sphere;
                                        work.SphereMode = item.SphereMode;
                                    }
                                    if (IsAttribute(flags.Material, MaterialAttribute.Memo))
                                    {
                                        work.Memo = item.Memo;
                                    }
                                    // As with vertices, one count per material visited in this
                                    // branch.
                                    count.Material++;
                                }
                            }
                        }
                    }
                    #endregion
                }
                // Bones follow the same scheme; only the five listed field groups can be copied
                // selectively.
                if (flags.IsBone || flags.IsCoBone)
                {
                    #region ボーン
                    ixs = null;
                    if (indices == null)
                    {
                        ixs = Enumerable.Range(0, pmx.BoneList.Count).ToArray();
                    }
                    else if (indices.Bone != null)
                    {
                        ixs = indices.Bone;
                    }
                    if (ixs != null)//全部対象にしてもらえないと駄目なら
                    {
                        foreach (var ix_to in ixs)
                        {
                            var ix_from = fast ? ix_to : this.GetUpdateObjectIndex(pmx.BoneList, ix_to, src.BoneList);
                            var item = CP.SafeGet(src.BoneList, ix_from);
                            if (item != null)
                            {
                                //範囲内なら書き換え対象
                                var work = pmx.BoneList[ix_to];
                                if (flags.IsBone)
                                {
                                    //完全上書き
                                    work.FromPmxBone(item, false);
                                    count.Bone++;
                                }
                                else if (flags.IsCoBone)
                                {
                                    //属性毎指定上書き
                                    if (IsAttribute(flags.Bone, BoneAttribute.Position))
                                    {
                                        work.Position = item.Position;
                                    }
                                    if (IsAttribute(flags.Bone, BoneAttribute.To))
                                    {
                                        work.To_Offset = item.To_Offset;
                                    }
                                    if (IsAttribute(flags.Bone, BoneAttribute.Level))
                                    {
                                        work.Level = item.Level;
                                    }
                                    if (IsAttribute(flags.Bone, BoneAttribute.Axis))
                                    {
                                        // The FixAxis flag is copied with the axis vector, so
                                        // whether the axis is used and its value come from the
                                        // same source bone.
                                        work.SetFlag(PmxBone.BoneFlags.FixAxis, item.GetFlag(PmxBone.BoneFlags.FixAxis));
                                        work.Axis = item.Axis;
                                    }
                                    if (IsAttribute(flags.Bone, BoneAttribute.Local))
                                    {
                                        // The local frame flag and its three axes are paired the
                                        // same way.
                                        work.SetFlag(PmxBone.BoneFlags.LocalFrame, item.GetFlag(PmxBone.BoneFlags.LocalFrame));
                                        work.LocalX = item.LocalX;
                                        work.LocalY = item.LocalY;
                                        work.LocalZ = item.LocalZ;
                                    }
                                    count.Bone++;
                                }
                            }
                        }
                    }
                    #endregion
                }
                // Morphs have no field selectors and no index array. Every target morph position
                // is visited and paired, so the indices argument has no effect here.
                if (flags.IsMorph)
                {
                    #region モーフ
                    // 全部対象
                    ixs = Enumerable.Range(0, pmx.MorphList.Count).ToArray();
                    foreach (var ix_to in ixs)
                    {
                        var ix_from = fast ? ix_to : this.GetUpdateObjectIndex(pmx.MorphList, ix_to, src.MorphList);
                        var item = CP.SafeGet(src.MorphList, ix_from);
                        if (item != null)
                        {
                            //範囲内なら書き換え対象
                            var work = pmx.MorphList[ix_to];
                            // The paired snapshot morph replaces the target morph as a whole.
                            work.FromPmxMorph(item, false);
                            count.Morph++;
                        }
                    }
                    #endregion
                }
                // Display frames are handled like morphs: all positions, whole-element copy,
                // indices ignored.
                if (flags.IsNode)
                {
                    #region 表示枠
                    // 全部対象
                    ixs = Enumerable.Range(0, pmx.NodeList.Count).ToArray();
                    foreach (var ix_to in ixs)
                    {
                        var ix_from = fast ? ix_to : this.GetUpdateObjectIndex(pmx.NodeList, ix_to, src.NodeList);
                        var item = CP.SafeGet(src.NodeList, ix_from);
                        if (item != null)
                        {
                            //範囲内なら書き換え対象
                            var work = pmx.NodeList[ix_to];
                            work.FromPmxNode(item, false);
                            count.Node++;
                        }
                    }
                    #endregion
                }
                // Rigid bodies follow the same scheme as vertices and materials.
                if (flags.IsBody || flags.IsCoBody)
                {
                    #region 剛体
                    ixs = null;
                    if (indices == null)
                    {
                        ixs = Enumerable.Range(0, pmx.BodyList.Count).ToArray();
                    }
                    else if (indices.Body != null)
                    {
                        ixs = indices.Body;
                    }
                    if (ixs != null)//全部対象にしてもらえないと駄目なら
                    {
                        foreach (var ix_to in ixs)
                        {
                            var ix_from = fast ? ix_to : this.GetUpdateObjectIndex(pmx.BodyList, ix_to, src.BodyList);
                            var item = CP.SafeGet(src.BodyList, ix_from);
                            if (item != null)
                            {
                                //範囲内なら書き換え対象
                                var work = pmx.BodyList[ix_to];
                                if (flags.IsBody)
                                {
                                    //完全上書き
                                    work.FromPmxBody(item, false);
                                    count.Body++;
                                }
                                else if (flags.IsCoBody)
                                {
                                    //属性毎指定上書き
                                    if (IsAttribute(flags.Body, BodyAttribute.Mode))
                                    {
                                        work.Mode = item.Mode;
                                    }
                                    if (IsAttribute(flags.Body, BodyAttribute.Group))
                                    {
                                        work.Group = item.Group;
                                    }
                                    if (IsAttribute(flags.Body, BodyAttribute.PassGroup))
                                    {
                                        work.PassGroup = item.PassGroup;
                                    }
                                    if (IsAttribute(flags.Body, BodyAttribute.Size))
                                    {
                                        // Selecting Size replaces the shape type as well as its
                                        // dimensions.
                                        work.BoxType = item.BoxType;
                                        work.BoxSize = item.BoxSize;
                                    }
                                    if (IsAttribute(flags.Body, BodyAttribute.Position))
                                    {
                                        work.Position = item.Position;
                                    }
                                    if (IsAttribute(flags.Body, BodyAttribute.Angle))
                                    {
                                        work.Rotation = item.Rotation;
                                    }
                                    if (IsAttribute(flags.Body, BodyAttribute.Parameter_Mass))
                                    {
                                        work.Mass = item.Mass;
                                    }
                                    if (IsAttribute(flags.Body, BodyAttribute.Parameter_PositionDamping))
                                    {
                                        work.PositionDamping = item.PositionDamping;
                                    }
                                    if (IsAttribute(flags.Body, BodyAttribute.Parameter_RotationDamping))
                                    {
                                        work.RotationDamping = item.RotationDamping;
                                    }
                                    if (IsAttribute(flags.Body, BodyAttribute.Parameter_Restitution))
                                    {
                                        work.Restitution = item.Restitution;
                                    }
                                    if (IsAttribute(flags.Body, BodyAttribute.Parameter_Friction))
                                    {
                                        work.Friction = item.Friction;
                                    }
                                    count.Body++;
                                }
                            }
                        }
                    }
                    #endregion
                }
                // Joints follow the same scheme as bodies.
                if (flags.IsJoint || flags.IsCoJoint)
                {
                    #region Joint
                    ixs = null;
                    if (indices == null)
                    {
                        ixs = Enumerable.Range(0, pmx.JointList.Count).ToArray();
                    }
                    else if (indices.Joint != null)
                    {
                        ixs = indices.Joint;
                    }
                    if (ixs != null)//全部対象にしてもらえないと駄目なら
                    {
                        foreach (var ix_to in ixs)
                        {
                            var ix_from = fast ? ix_to : this.GetUpdateObjectIndex(pmx.JointList, ix_to, src.JointList);
                            var item = CP.SafeGet(src.JointList, ix_from);
                            if (item != null)
                            {
                                //範囲内なら書き換え対象
                                var work = pmx.JointList[ix_to];
                                if (flags.IsJoint)
                                {
                                    //完全上書き
                                    work.FromPmxJoint(item, false);
                                    count.Joint++;
                                }
                                else if (flags.IsCoJoint)
                                {
                                    //属性毎指定上書き
                                    if (IsAttribute(flags.Joint, JointAttribute.Kind))
                                    {
                                        work.Kind = item.Kind;
                                    }
                                    if (IsAttribute(flags.Joint, JointAttribute.Position))
                                    {
                                        work.Position = item.Position;
                                    }
                                    if (IsAttribute(flags.Joint, JointAttribute.Angle))
                                    {
                                        work.Rotation = item.Rotation;
                                    }
                                    if (IsAttribute(flags.Joint, JointAttribute.Parameter_Limit_Move))
                                    {
                                        // Both ends of each limit range are copied together.
                                        work.Limit_MoveLow = item.Limit_MoveLow;
                                        work.Limit_MoveHigh = item.Limit_MoveHigh;
                                    }
                                    if (IsAttribute(flags.Joint, JointAttribute.Parameter_Limit_Angle))
                                    {
                                        work.Limit_AngleLow = item.Limit_AngleLow;
                                        work.Limit_AngleHigh = item.Limit_AngleHigh;
                                    }
                                    if (IsAttribute(flags.Joint, JointAttribute.Parameter_SpConst_Move))
                                    {
                                        work.SpConst_Move = item.SpConst_Move;
                                    }
                                    if (IsAttribute(flags.Joint, JointAttribute.Parameter_SpConst_Rotate))
                                    {
                                        work.SpConst_Rotate = item.SpConst_Rotate;
                                    }
                                    count.Joint++;
                                }
                            }
                        }
                    }
                    #endregion
                }
                // SoftBodies, like morphs and display frames, are replaced whole at every
                // position, and indices do not narrow them.
                if (flags.IsSoftBody)
                {
                    #region SoftBody
                    // 全部対象
                    ixs = Enumerable.Range(0, pmx.SoftBodyList.Count).ToArray();
                    foreach (var ix_to in ixs)
                    {
                        var ix_from = fast ? ix_to : this.GetUpdateObjectIndex(pmx.SoftBodyList, ix_to, src.SoftBodyList);
                        var item = CP.SafeGet(src.SoftBodyList, ix_from);
                        if (item != null)
                        {
                            //範囲内なら書き換え対象
                            var work = pmx.SoftBodyList[ix_to];
                            work.FromPmxSoftBody(item, false);
                            count.SoftBody++;
                        }
                    }
                    #endregion
                }
            }
            // count reports how many target elements were written per kind, or All when the whole
            // model was replaced.
            return count;
        }
        #endregion

        #region サブクラス
        /// <summary>
        /// 属性操作情報
        /// </summary>
        public class UpdateAttribute
        {
            /// <summary>
            /// 操作対象
            /// </summary>
            public RootAttribute Attr { get; set; }
            /// <summary>
            /// 頂点追加属性
            /// </summary>
            public VertexAttribute Vertex { get; set; }
            /// <summary>
            /// 材質追加属性
            /// </summary>
            public MaterialAttribute Material { get; set; }
            /// <summary>
            /// ボーン追加属性
            /// </summary>
            public BoneAttribute Bone { get; set; }
            /// <summary>
            /// 剛体追加属性
            /// </summary>
            public BodyAttribute Body { get; set; }
            /// <summary>
            /// Joint追加属性
            /// </summary>
            public JointAttribute Joint { get; set; }
            /// <summary>
            /// 無効true
            /// </summary>
            public bool IsNone { get { return (int)Attr == 0 && (int)Vertex == 0 && (int)Material == 0 && (int)Bone == 0 && (int)Body == 0 && Joint == JointAttribute.None; } }
            /// <summary>
            /// 全体対象ならtrue
            /// </summary>
            public bool IsAll { get { return IsAttribute(Attr, RootAttribute.All); } }
            /// <summary>
            /// 頂点対象ならtrue
            /// </summary>
            public bool IsVertex { get { return IsAttribute(Attr, RootAttribute.Vertex); } }
            /// <summary>
            /// 材質対象ならtrue
            /// </summary>
            public bool IsMaterial { get { return IsAttribute(Attr, RootAttribute.Material); } }
            /// <summary>
            /// ボーン対象ならtrue
            /// </summary>
            public bool IsBone { get { return IsAttribute(Attr, RootAttribute.Bone); } }
            /// <summary>
            /// モーフ対象ならtrue
            /// </summary>
            public bool IsMorph { get { return IsAttribute(Attr, RootAttribute.Morph); } }
            /// <summary>
            /// 表示枠対象ならtrue
            /// </summary>
            public bool IsNode { get { return IsAttribute(Attr, RootAttribute.Node); } }
            /// <summary>
            /// 剛体対象ならtrue
            /// </summary>
            public bool IsBody { get { return IsAttribute(Attr, RootAttribute.Body); } }
            /// <summary>
            /// Joint対象ならtrue
            /// </summary>
            public bool IsJoint { get { return IsAttribute(Attr, RootAttribute.Joint); } }
            /// <summary>
            /// SoftBody対象ならtrue
            /// </summary>
            public bool IsSoftBody { get { return IsAttribute(Attr, RootAttribute.SoftBody); } }
            /// <summary>
            /// 頂点部分対象ならtrue
            /// </summary>
            public bool IsCoVertex { get { return !IsVertex && Vertex != VertexAttribute.None; } }
            /// <summary>
            /// 材質部分対象ならtrue
            /// </summary>
            public bool IsCoMaterial { get { return !IsMaterial && Material != MaterialAttribute.None; } }
            /// <summary>
            /// ボーン部分対象ならtrue
            /// </summary>
            public bool IsCoBone { get { return !IsBone && Bone != BoneAttribute.None; } }
            /// <summary>
            /// 剛体部分対象ならtrue
            /// </summary>
            public bool IsCoBody { get { return !IsBody && Body != BodyAttribute.None; } }
            /// <summary>
            /// Joint部分対象ならtrue
            /// </summary>
            public bool IsCoJoint { get { return !IsJoint && Joint != JointAttribute.None; } }

            /// <summary>
            /// Only the root attribute is set here; field selectors start at None and are set
            /// through their properties. For example, new UpdateAttribute(RootAttribute.None) {
            /// Vertex = VertexAttribute.Position } asks for vertex positions alone.
            /// </summary>
            public UpdateAttribute(RootAttribute attr)
            {
                this.Attr = attr;
            }

            /// <summary>
            /// srcを指示子として、正使用可能なように正規化したインスタンスを返す
            /// </summary>
            /// <param name="src"></param>
            /// <returns></returns>
            public UpdateAttribute Normalize(RootAttribute src)
            {
                // Returns the request cut down to the kinds in src, the snapshot's Attribute. If
                // both carry All, the result is a plain All. If src carries All but the request
                // does not, this very instance is returned, not a copy. Otherwise, each kind in
                // src is granted whole when requested whole or through All, or granted its field
                // selectors when only those were requested. Kinds missing from src are dropped, so
                // src Vertex | Bone with a Material request gives nothing.
                var result = new UpdateAttribute(RootAttribute.None);
                // In the first case, field selectors are not carried over, since the whole-model
                // paths in UpdateTo never read them.
                if (IsAttribute(src, RootAttribute.All) && this.IsAll)
                {
                    //これはズルしといていいだろ
                    result.Attr = RootAttribute.All;
                }
                else if (IsAttribute(src, RootAttribute.All))
                {
                    //srcからallが指定されているならいっそのことコピー
                    result = this;
                }
                else
                {
                    //ここで頂点属性チェック
                    if (IsAttribute(src, RootAttribute.Vertex))
                    {
                        // result starts at None, so the Vertex bit is set only here; in the field
                        // branch it stays clear, which is what makes IsCoVertex true in the
                        // result.
                        if (this.IsAll || this.IsVertex)
                        {
                            result.Attr |= RootAttribute.Vertex;
                        }
                        else if (this.Vertex != VertexAttribute.None)
                        {
                            result.Attr &= ~RootAttribute.Vertex;
                            result.Vertex = this.Vertex;
                        }
                    }
                    //ここで材質属性チェック
                    if (IsAttribute(src, RootAttribute.Material))
                    {
                        // Material, Bone, Body and Joint repeat the vertex rule; Morph, Node and
                        // SoftBody below can only be granted whole.
                        if (this.IsAll || this.IsMaterial)
                        {
                            result.Attr |= RootAttribute.Material;
                        }
                        else if (this.Material != MaterialAttribute.None)
                        {
                            result.Attr &= ~RootAttribute.Material;
                            result.Material = this.Material;
                        }
                    }
                    //ここでボーン属性チェック
                    if (IsAttribute(src, RootAttribute.Bone))
                    {
                        if (this.IsAll || this.IsBone)
                        {
                            result.Attr |= RootAttribute.Bone;
                        }
                        else if (this.Bone != BoneAttribute.None)
                        {
                            result.Attr &= ~RootAttribute.Bone;
                            result.Bone = this.Bone;
                        }
                    }
                    //ここでモーフ属性チェック
                    if (IsAttribute(src, RootAttribute.Morph))
                    {
                        // A request that names neither Morph nor All grants nothing for morphs,
                        // even when the snapshot holds them.
                        if (this.IsAll || this.IsMorph)
                        {
                            result.Attr |= RootAttribute.Morph;
                        }
                    }
                    //ここで表示枠属性チェック
                    if (IsAttribute(src, RootAttribute.Node))
                    {
                        if (this.IsAll || this.IsNode)
                        {
                            result.Attr |= RootAttribute.Node;
                        }
                    }
                    //ここで剛体属性チェック
                    if (IsAttribute(src, RootAttribute.Body))
                    {
                        if (this.IsAll || this.IsBody)
                        {
                            result.Attr |= RootAttribute.Body;
                        }
                        else if (this.Body != BodyAttribute.None)
                        {
                            result.Attr &= ~RootAttribute.Body;
                            result.Body = this.Body;
                        }
                    }
                    //ここでJoint属性チェック
                    if (IsAttribute(src, RootAttribute.Joint))
                    {
                        if (this.IsAll || this.IsJoint)
                        {
                            result.Attr |= RootAttribute.Joint;
                        }
                        else if (this.Joint != JointAttribute.None)
                        {
                            result.Attr &= ~RootAttribute.Joint;
                            result.Joint = this.Joint;
                        }
                    }
                    //ここでSoftBody属性チェック
                    if (IsAttribute(src, RootAttribute.SoftBody))
                    {
                        if (this.IsAll || this.IsSoftBody)
                        {
                            result.Attr |= RootAttribute.SoftBody;
                        }
                    }
                }
                return result;
            }
        }
        /// <summary>
        /// アップデート結果
        /// </summary>
        public class UpdateCount
        {
            /// <summary>
            /// Fields start at false and zero, and UpdateTo increments a kind's count once per
            /// target element it writes.
            /// </summary>
            public bool All;           // 全域上書きならtrue
            public int Vertex;         // 頂点更新カウント
            public int Material;       // 材質更新カウント
            public int Bone;           // ボーン更新カウント
            public int Morph;          // モーフ更新カウント
            public int Node;           // 表示枠更新カウント
            public int Body;           // 剛体更新カウント
            public int Joint;          // Joint更新カウント
            public int SoftBody;       // SoftBody更新カウント
        }
        /// <summary>
        /// 更新対象インデックス格納情報
        /// </summary>
        public class Indices
        {
            #region アクセサ
            /// <summary>
            /// Positions in the target model's lists. A null array means no positions were given
            /// for that kind, which UpdateTo treats as skipping it.
            /// </summary>
            public int[] Vertex { get; private set; }          // 頂点更新インデックス
            public int[] Material { get; private set; }        // 材質更新インデックス
            public int[] Bone { get; private set; }            // ボーン更新インデックス
            public int[] Body { get; private set; }            // 剛体更新インデックス
            public int[] Joint { get; private set; }           // Joint更新インデックス

            /// <summary>
            /// Enable* is false for a null or empty array; after Verify, an emptied array is
            /// already null.
            /// </summary>
            public bool EnableVertex { get { return this.Vertex != null && this.Vertex.Length != 0; } }        // 頂点更新インデックスが有効ならtrue
            public bool EnableMaterial { get { return this.Material != null && this.Material.Length != 0; } }      // 材質更新インデックスが有効ならtrue
            public bool EnableBone { get { return this.Bone != null && this.Bone.Length != 0; } }          // ボーン更新インデックスが有効ならtrue
            public bool EnableBody { get { return this.Body != null && this.Body.Length != 0; } }          // 剛体更新インデックスが有効ならtrue
            public bool EnableJoint { get { return this.Joint != null && this.Joint.Length != 0; } }         // Joint更新インデックスが有効ならtrue
            #endregion

            #region 内部参照用
            /// <summary>
            /// Starts with every array null; fill only the kinds to be updated through the Set
            /// methods.
            /// </summary>
            public Indices()
            {
            }
            #endregion
            #region 情報書き込み
            /// <summary>
            /// 頂点インデックスを更新
            /// </summary>
            /// <param name="ix"></param>
            public void SetVertex(int[] ix)
            {
                // null clears the kind; otherwise the array goes through CP.CloneArray_ValueType
                // before it is stored. The same pattern repeats in every Set method below.
                if (ix == null)
                {
                    this.Vertex = null;
                    return;
                }
                this.Vertex = CP.CloneArray_ValueType(ix);
            }
            /// <summary>
            /// 材質インデックスを更新
            /// </summary>
            /// <param name="ix"></param>
            public void SetMaterial(int[] ix)
            {
                if (ix == null)
                {
                    this.Material = null;
                    return;
                }
                this.Material = CP.CloneArray_ValueType(ix);
            }
            /// <summary>
            /// ボーンインデックスを更新
            /// </summary>
            /// <param name="ix"></param>
            public void SetBone(int[] ix)
            {
                if (ix == null)
                {
                    this.Bone = null;
                    return;
                }
                this.Bone = CP.CloneArray_ValueType(ix);
            }
            /// <summary>
            /// 剛体インデックスを更新
            /// </summary>
            /// <param name="ix"></param>
            public void SetBody(int[] ix)
            {
                if (ix == null)
                {
                    this.Body = null;
                    return;
                }
                this.Body = CP.CloneArray_ValueType(ix);
            }
            /// <summary>
            /// Jointインデックスを更新
            /// </summary>
            /// <param name="ix"></param>
            public void SetJoint(int[] ix)
            {
                if (ix == null)
                {
                    this.Joint = null;
                    return;
                }
                this.Joint = CP.CloneArray_ValueType(ix);
            }
            #endregion
            #region メソッド
            /// <summary>
            /// リストのソート
            /// </summary>
            public void Sort()
            {
                // Sorts each array ascending. null stays null and duplicates remain, so a repeated
                // index is processed twice by UpdateTo.
                Func<int[], int[]> __sort = (arr) =>
                {
                    if (arr == null)return null;
                    var list = arr.ToList();
                    list.Sort();
                    return list.ToArray();
                };
                this.Vertex = __sort(this.Vertex);
                this.Material = __sort(this.Material);
                this.Bone = __sort(this.Bone);
                this.Body = __sort(this.Body);
                this.Joint = __sort(this.Joint);
            }
            /// <summary>
            /// PMXを元にしてインデックス有効値を作成
            /// </summary>
            public void Verify(Pmx pmx)
            {
                // Keeps only entries for which CP.InRange(0, count - 1, entry) holds, using the
                // list sizes of pmx. An array with nothing left becomes null, which UpdateTo
                // treats as skipping that kind.
                Func<int[], int, int[]> __verify = (arr, count) =>
                {
                    if (arr == null)return null;
                    var list = arr.ToList();
                    //逆順で走査
                    for (int i = list.Count - 1; i >= 0; i--)
                    {
                        // Walking from the end keeps RemoveAt from shifting entries that are still
                        // to be checked.
                        if (!CP.InRange(0, count - 1, list[i]))list.RemoveAt(i);
                    }
                    if (list.Count <= 0)return null;
                    return list.ToArray();
                };
                // Must be given the same model UpdateTo writes into, since the loops index its
                // lists directly by these values.
                this.Vertex = __verify(this.Vertex, pmx.VertexList.Count);
                this.Material = __verify(this.Material, pmx.MaterialList.Count);
                this.Bone = __verify(this.Bone, pmx.BoneList.Count);
                this.Body = __verify(this.Body, pmx.BodyList.Count);
                this.Joint = __verify(this.Joint, pmx.JointList.Count);
            }
            #endregion
        }
        #endregion
    }
}
