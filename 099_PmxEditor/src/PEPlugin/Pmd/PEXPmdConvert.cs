/*
 * Converts a model whose parts point at each other through object references (PEXPmd) into a PEPmd
 * whose parts refer to each other by integer list positions. ConvertToPmd first normalizes a clone
 * of the input, then builds dictionaries that map each vertex, bone, expression and rigid body to
 * its position. It then walks every list in a fixed order, casting each element to its PE
 * counterpart and replacing references with indices from those dictionaries. The dictionaries must
 * be complete before any list is converted, because later sections look up elements of lists
 * converted earlier. ConvertFromPmd and the two Normalize wrappers hand their work to PEXPmd.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// Only static members; every lookup table is a local of a single ConvertToPmd call, so
    /// concurrent calls share nothing here.
    /// </summary>
    class PEXPmdConvert
    {
        /// <summary>
        /// PEXPmdをPEPmdに変換
        /// </summary>
        /// <param name="pex"></param>
        /// <returns></returns>
        public static PEPmd ConvertToPmd(PEXPmd pex)
        {
            var pe = new PEPmd();
            // Normalize and all index writes below act on the object returned by Clone, not on pex
            // itself.
            var x = (PEXPmd)pex.Clone();// コピー先
            // Normalization runs before the dictionaries are built, so every index written below
            // is a position in the normalized lists.
            Normalize(x);
            // Each dictionary maps an element to its list position and turns references into
            // indices later on; the same element appearing twice in a list makes Add throw
            // ArgumentException.
            var vdic = new Dictionary<PEXVertex, int>(x.Vertex.Count);
            var bdic = new Dictionary<PEXBone, int>(x.Bone.Count);
            var edic = new Dictionary<PEXExpression, int>(x.Expression.Count);
            var zdic = new Dictionary<PEXBody, int>(x.Body.Count);
            var jdic = new Dictionary<PEXJoint, int>(x.Joint.Count);

            //--------------------------------
            // 辞書設定
            //--------------------------------
            int num = x.Vertex.Count;
            for (int i = 0; i < num; i++)
            {
                vdic.Add(x.Vertex[i] as PEXVertex, i);
            }
            num = x.Bone.Count;
            for (int i = 0; i < num; i++)
            {
                bdic.Add(x.Bone[i] as PEXBone, i);
            }
            // Same positions as bdic, but keyed as PmxLib.PmxBone so the RefAddParent reference,
            // which has that type, can be looked up directly.
            var bdic2 = new Dictionary<PmxLib.PmxBone, int>(num);
            for (int i = 0; i < num; i++)
            {
                bdic2.Add(x.Bone[i] as PmxLib.PmxBone, i);
            }
            num = x.Expression.Count;
            for (int i = 0; i < num; i++)
            {
                edic.Add(x.Expression[i] as PEXExpression, i);
            }
            num = x.Body.Count;
            for (int i = 0; i < num; i++)
            {
                zdic.Add(x.Body[i] as PEXBody, i);
            }
            num = x.Joint.Count;
            for (int i = 0; i < num; i++)
            {
                jdic.Add(x.Joint[i] as PEXJoint, i);
            }


            //--------------------------------
            // ヘッダー設定
            //--------------------------------
            pe.Header = x.Header;


            //--------------------------------
            // 頂点リスト設定
            //--------------------------------
            num = x.Vertex.Count;
            (pe.Vertex as System.Collections.Generic.List<IPEVertex>).Capacity = num;
            // Vertices keep their order, so vertex i here is index i in every face and morph
            // offset below.
            for (int i = 0; i < num; i++)
            {
                IPEXVertex v = x.Vertex[i] as PEXVertex;
                // v has an interface type, so this cast cannot call a user-defined conversion; px
                // is the same object as v, seen through the PE interface.
                IPEVertex px = (PEVertex)v;
                //ボーンのインデックス処理
                px.Bone1 = 0;
                var b = v.Bone1 as PEXBone;
                if (b != null && bdic.ContainsKey(b))
                {
                    px.Bone1 = bdic[b];
                }
                px.Bone2 = 0;
                b = v.Bone2 as PEXBone;
                if (b != null && bdic.ContainsKey(b))
                {
                    px.Bone2 = bdic[b];
                }
                pe.Vertex.Add(px);
            }


            //--------------------------------
            // 材質リスト設定及び面リスト設定
            //--------------------------------
            num = x.Material.Count;
            (pe.Material as System.Collections.Generic.List<IPEMaterial>).Capacity = num;
            for (int i = 0; i < num; i++)
            {
                IPEXMaterial m = x.Material[i] as PEXMaterial;
                // As with vertices, mx is the material object itself, viewed through the PE
                // interface.
                IPEMaterial mx = (PEMaterial)m;

                //面情報
                int cnt = m.Faces.Count;

                //頂点インデックスを設定
                for (int j = 0; j < cnt; j++)
                {
                    var v1 = m.Faces[j].Vertex1 as PEXVertex;
                    var v2 = m.Faces[j].Vertex2 as PEXVertex;
                    var v3 = m.Faces[j].Vertex3 as PEXVertex;

                    // An unresolved face corner falls back to vertex 0.
                    var v1index = 0;
                    var v2index = 0;
                    var v3index = 0;
                    if (vdic.ContainsKey(v1))
                    {
                        v1index = vdic[v1];
                    }
                    if (vdic.ContainsKey(v2))
                    {
                        v2index = vdic[v2];
                    }
                    if (vdic.ContainsKey(v3))
                    {
                        v3index = vdic[v3];
                    }
                    // Faces from all materials go into one flat list, three indices per face, in
                    // material order, so each material owns one consecutive run.
                    pe.Face.Add(v1index);
                    pe.Face.Add(v2index);
                    pe.Face.Add(v3index);
                }

                // A material with 4 faces gets FaceVertexCount 12; adding up the counts of the
                // earlier materials gives the offset of its run in pe.Face.
                mx.FaceVertexCount = cnt * 3;
                pe.Material.Add(mx);
            }


            //--------------------------------
            // ボーンリスト設定
            //--------------------------------
            num = x.Bone.Count;
            (pe.Bone as System.Collections.Generic.List<IPEBone>).Capacity = num;
            for (int i = 0; i < num; i++)
            {
                var b = x.Bone[i];
                IPEBone px = (PEBone)b;
                var p = b.Parent as PEXBone;
                var pTo = b.To as PEXBone;
                var pIK = b.IKParent as PEXBone;

                //親ボーンのインデックス処理
                px.Parent = -1;
                // Parent uses -1 for "no parent", while To and IKParent below fall back to 0.
                if (p != null && bdic.ContainsKey(p))
                {
                    px.Parent = bdic[p];
                }

                //指定先ボーンのインデックス処理
                px.To = 0;
                if (pTo != null && bdic.ContainsKey(pTo))
                {
                    px.To = bdic[pTo];
                }

                //IK影響親ボーンのインデックス処理
                px.IKParent = 0;
                if (pIK != null && bdic.ContainsKey(pIK))
                {
                    px.IKParent = bdic[pIK];
                }

                // 付与親Indexを取り直し
                var bp = (px as PmxLib.PmxBone).RefAddParent;
                if (bp != null && bdic2.ContainsKey(bp))
                {
                    (px as PmxLib.PmxBone).AddParent = bdic2[bp];
                }

                //ボーン種類が回転連動の場合は回転比率をIKparentに入れている
                if (b.Kind == PEPlugin.Pmd.BoneKind.RotateRatio)
                {
                    px.IKParent = b.RotationRatio;
                }
                pe.Bone.Add(px);
            }


            //--------------------------------
            // IKリスト設定
            //--------------------------------
            num = x.IK.Count;
            (pe.IK as System.Collections.Generic.List<IPEIK>).Capacity = num;
            for (int i = 0; i < num; i++)
            {
                var k = x.IK[i];
                IPEIK kx = (PEIK)k;

                //IK対象ボーンのインデックス処理
                var b = k.IK as PEXBone;
                // An IK or target bone that cannot be resolved becomes bone 0.
                kx.IK = 0;
                if (b != null && bdic.ContainsKey(b))
                {
                    kx.IK = bdic[b];
                }

                //IKターゲットボーンのインデックス処理
                var b2 = k.Target as PEXBone;
                kx.Target = 0;
                if (b2 != null && bdic.ContainsKey(b2))
                {
                    kx.Target = bdic[b2];
                }

                //リンクボーンのインデックス処理
                kx.Links.Clear();
                int cnt = k.Links.Count;
                for (int j = 0; j < cnt; j++)
                {
                    var b3 = k.Links[j] as PEXBone;
                    if (b3 != null && bdic.ContainsKey(b3))
                    {
                        kx.Links.Add(bdic[b3]);
                    }
                }

                // LinkList も取り直し
                // リンク数が変わっていないならば、LinkList のほうを更新

                var px = k as PmxLib.PmxIK;

                // cnt is reset to the count after dropped links, so kx.Links[j] stays within its
                // end in either branch.
                cnt = kx.Links.Count;
                // If the count did not change, the existing IKLink entries keep their other
                // settings and only Bone is updated. If it did change, for example from 3 to 2,
                // every entry is recreated with default IKLink values.
                if (px.LinkList.Count == cnt)
                {
                    for (int j = 0; j < px.LinkList.Count; j++)
                    {
                        px.LinkList[j].Bone = kx.Links[j];
                    }
                }
                else
                {
                    // リンク数が変わっているならば、LinkList を再生成
                    px.LinkList.Clear();
                    for (int j = 0; j < cnt; j++)
                    {
                        px.LinkList.Add(new PmxLib.PmxIK.IKLink());
                        px.LinkList[j].Bone = kx.Links[j];
                    }
                }
                pe.IK.Add(kx);
            }


            //--------------------------------
            // 表情リスト設定
            //--------------------------------
            num = x.Expression.Count;
            (pe.Expression as System.Collections.Generic.List<IPEExpression>).Capacity = num;
            for (int i = 0; i < num; i++)
            {
                var e = x.Expression[i];
                IPEExpression ex = (PEExpression)e;
                // ex.Offsets is cleared and refilled from e.Offsets, one converted offset per
                // source offset, so morph offsets are never dropped.
                ex.Offsets.Clear();
                int cnt = e.Offsets.Count;
                for (int j = 0; j < cnt; j++)
                {
                    var o = e.Offsets[j];
                    var ox = (PEExpressionOffset)o;

                    //表情頂点参照処理
                    ox.Index = 0;
                    if (o.Vertex != null && vdic.ContainsKey(o.Vertex as PEXVertex))
                    {
                        ox.Index = vdic[o.Vertex as PEXVertex];
                    }
                    ex.Offsets.Add(ox);
                }
                pe.Expression.Add(ex);
            }


            //--------------------------------
            // 表情枠
            //--------------------------------
            num = x.FrameExpression.Count;
            for (int i = 0; i < num; i++)
            {
                var f = x.FrameExpression[i];
                // Frame entries whose expression is not in edic are skipped, so this list can end
                // up shorter than the source; edic is used only here.
                if (edic.ContainsKey(f as PEXExpression))
                {
                    pe.FrameExpression.Add(edic[f as PEXExpression]);
                }
            }


            //--------------------------------
            // ボーン枠
            //--------------------------------
            num = x.FrameBone.Count;
            (pe.FrameBone as System.Collections.Generic.List<IPEFrameBone>).Capacity = num;
            for (int i = 0; i < num; i++)
            {
                var f = x.FrameBone[i];
                IPEFrameBone fx = (PEFrameNode)f;
                // Bone frames drop unresolved bones rather than mapping them to 0, unlike the
                // vertex and IK sections.
                fx.Bones.Clear();
                int cnt = f.Bones.Count;
                for (int j = 0; j < cnt; j++)
                {
                    var b = f.Bones[j] as PEXBone;
                    if (b != null && bdic.ContainsKey(b))
                    {
                        fx.Bones.Add(bdic[b]);
                    }
                }
                pe.FrameBone.Add(fx);
            }


            //--------------------------------
            // トゥーンテクスチャファイル名設定
            //--------------------------------
            var ref1 = x.ToonName;
            var ref2 = pe.ToonName;
            // Names are copied slot by slot up to the shorter of the two arrays; if pe has more
            // slots, the extra ones keep their existing values, and extra source names are
            // ignored.
            num = Math.Min(ref1.Length, ref2.Length);
            for (int i = 0; i < num; i++)
            {
                ref2[i] = ref1[i];
            }


            //--------------------------------
            // 剛体
            //--------------------------------
            num = x.Body.Count;
            (pe.Body as System.Collections.Generic.List<IPEBody>).Capacity = num;
            for (int i = 0; i < num; i++)
            {
                var b = x.Body[i];
                IPEBody bx = (PEBody)b;

                // 関連ボーン処理
                var vb = b.Bone as PEXBone;
                // A body with no resolvable bone gets -1.
                bx.Bone = -1;
                if (vb != null && bdic.ContainsKey(vb))
                {
                    bx.Bone = bdic[vb];
                }
                pe.Body.Add(bx);
            }


            //--------------------------------
            // ジョイント
            //--------------------------------
            num = x.Joint.Count;
            (pe.Joint as System.Collections.Generic.List<IPEJoint>).Capacity = num;
            for (int i = 0; i < num; i++)
            {
                var jx = x.Joint[i];
                IPEJoint kx = (PEJoint)jx;

                // 関連剛体処理
                var xbody = jx.BodyA as PEXBody;
                // Each side of a joint is resolved separately, and a missing body becomes -1, so
                // one joint can have a valid BodyA and BodyB = -1.
                kx.BodyA = -1;
                if (xbody != null && zdic.ContainsKey(xbody))
                {
                    kx.BodyA = zdic[xbody];
                }

                xbody = jx.BodyB as PEXBody;
                kx.BodyB = -1;
                if (xbody != null && zdic.ContainsKey(xbody))
                {
                    kx.BodyB = zdic[xbody];
                }
                pe.Joint.Add(kx);
            }
            return pe;
        }


        /// <summary>
        /// PEPmdをPEXPmdに変換
        /// </summary>
        /// <param name="pe"></param>
        /// <returns></returns>
        public static PEXPmd ConvertFromPmd(PEPmd pe)
        {
            // This direction needs no index lookup here; the PEXPmd constructor builds the model
            // from pe.
            return new PEXPmd(pe);
        }

        /// <summary>
        /// ConvertToPmd calls this on its clone before building any index; Normalize2 is not used
        /// in this class.
        /// </summary>
        public static void Normalize(PEXPmd pex)
        {
            PEXPmd.Normalize(pex);
        }
        public static void Normalize2(PEXPmd pex)
        {
            PEXPmd.Normalize2(pex);
        }
    }
}
