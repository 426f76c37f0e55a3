/*
 * Describes each triangle side as a directed vertex pair tied to its face and material, links
 * sides that join the same two vertices, and builds an interpolated vertex at a split point.
 * GetEdges emits three records per face. SetShareParent then points each repeated side at the
 * earliest record with the same endpoints, so a crossing vertex stored on that record can be
 * reused through TrueCrossVertex by every face touching the side. GetEdges needs every face to be
 * listed in some material's FaceList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PmxLib;
using SlimDX;

namespace PmxEditor {
    /// <summary>
    /// エッジ計算用頂点情報を格納するためのクラス
    /// </summary>
    internal class PmxEdgeInfo {
        /// <summary>エッジの親</summary>
        public PmxFace Face;
        /// <summary>エッジの頂点V0</summary>
        public PmxVertex Vertex0;
        /// <summary>エッジの頂点V1</summary>
        public PmxVertex Vertex1;
        /// <summary>面の属する材質</summary>
        public PmxMaterial Material;
        /// <summary>一致する辺を持つ面から数えて、最初に抽出された面へのリンク</summary>
        public PmxEdgeInfo ShareParent;

        /// <summary>透過面から数えて最初に見つかったCrossされているエッジ</summary>
        public PmxVertex CrossVertex;

        /// <summary>交差度。Crossされていないときは負符号。</summary>
        public float CrossRate;

        /// <summary>ボーンクロスエッジ区間ならば真</summary>
        public bool IsCrossEdge {
            // True when this record, or the record it shares its side with, carries a crossing
            // vertex.
            get { return (CrossVertex != null) || (ShareParent != null && ShareParent.CrossVertex != null); }
        }
        /// <summary>
        /// CrossVertex属性のうち非nullである属性値を取る。
        /// </summary>
        public PmxVertex TrueCrossVertex {
            get {
                if (CrossVertex != null) return CrossVertex;
                if (ShareParent != null && ShareParent.CrossVertex != null) return ShareParent.CrossVertex;
                return null;
            }
        }

        /// <summary>既定のコンストラクタ</summary>
        public PmxEdgeInfo() { }
        /// <summary>エッジを定義するコンストラクタ</summary>
        /// <param name="face"></param>
        /// <param name="v0"></param>
        /// <param name="v1"></param>
        public PmxEdgeInfo(PmxFace face, PmxVertex v0, PmxVertex v1, PmxMaterial material) {
            Face = face;
            Vertex0 = v0;
            Vertex1 = v1;
            Material = material;
        }


        /// <summary>
        /// 指定したエッジが一致するかを判定
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool IsShareEdge(PmxEdgeInfo data) {
            // Matches when both endpoints coincide in either order, so the same side seen from two
            // faces with opposite winding counts as shared. Face and material are not compared.
            if (Vertex0 == data.Vertex0 && Vertex1 == data.Vertex1) {
                return true;
            } else if (Vertex0 == data.Vertex1 && Vertex1 == data.Vertex0) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 対象にする面データのみから交差辺データを作る。
        /// </summary>
        /// <param name="pmx"></param>
        /// <param name="faces"></param>
        /// <returns></returns>
        public static PmxEdgeInfo[] GetEdges(PmxS pmx, PmxFace[] faces) {
            // The lookup covers every face of every material, not only the given ones. A face
            // found in no material's FaceList makes faceTable[f] throw.
            Dictionary<PmxFace, PmxMaterial> faceTable = CreateTable_FaceToMaterial(pmx);
            List<PmxEdgeInfo> result = new List<PmxEdgeInfo>(faces.Length);

            for (int i = 0; i < faces.Length; i++) {
                PmxFace f = faces[i];
                // Sides run V0→V1, V1→V2, V2→V0, so face k owns records 3k, 3k+1 and 3k+2. Callers
                // walk the result in steps of three and rely on this order.
                result.Add(new PmxEdgeInfo(f, f.V0, f.V1, faceTable[f]));
                result.Add(new PmxEdgeInfo(f, f.V1, f.V2, faceTable[f]));
                result.Add(new PmxEdgeInfo(f, f.V2, f.V0, faceTable[f]));
            }

            return result.ToArray();
        }

        /// <summary>
        /// 材質にどの面が登録されているか把握する
        /// </summary>
        /// <param name="pmx"></param>
        /// <returns></returns>
        private static Dictionary<PmxFace, PmxMaterial> CreateTable_FaceToMaterial(Pmx pmx) {
            Dictionary<PmxFace, PmxMaterial> table = new Dictionary<PmxFace, PmxMaterial>(pmx.MaterialList.Count);
            for (int i = 0; i < pmx.MaterialList.Count; i++) {
                for (int j = 0; j < pmx.MaterialList[i].FaceList.Count; j++) {
                    // Add throws if the same face object appears twice, whether in one material or
                    // across two.
                    table.Add(pmx.MaterialList[i].FaceList[j], pmx.MaterialList[i]);
                }
            }
            return table;
        }

        /// <summary>
        /// 共有エッジの親子を登録する
        /// </summary>
        /// <param name="edges"></param>
        public static void SetShareParent(PmxEdgeInfo[] edges) {
            // リンクを全部切る
            for (int i = 0; i < edges.Length; i++) {
                // Links left from an earlier call would otherwise make the skip below pass over
                // those records.
                edges[i].ShareParent = null;
            }

            // 一致判定
            for (int i = 0; i < edges.Length; i++) {
                for (int j = i + 1; j < edges.Length; j++) {
                    if (edges[j].ShareParent != null) continue;
                    if (edges[i].IsShareEdge(edges[j])) {
                        // Because i rises and linked records are skipped, each record ends up
                        // pointing at the lowest-index record with the same endpoints, and that
                        // parent keeps a null ShareParent. For example, records 1, 4 and 9 with
                        // the same endpoints give 4→1 and 9→1. The pass is quadratic in the record
                        // count.
                        edges[j].ShareParent = edges[i];
                    }
                }
            }
        }

        /// <summary>
        /// 中間的な頂点を作る
        /// </summary>
        /// <param name="v0"></param>
        /// <param name="v1"></param>
        /// <param name="rate">区間に対する、Vertex0が占める割合(すなわち区間の外分点比率)。</param>
        /// <returns></returns>
        public static PmxVertex GetInterVertex(PmxVertex v0, PmxVertex v1, float rate) {
            // Each attribute becomes v0 + rate·(v1 − v0), so rate 0 gives v0 and rate 1 gives v1.
            // With rate 0.25, a position running from x=0 to x=8 lands at x=2.
            Vector3 v30 = v1.Position - v0.Position;
            Vector3 v31 = v1.Normal - v0.Normal;
            Vector2 v32 = v1.UV - v0.UV;
            Vector4 v33 = v1.UVA[0] - v0.UVA[0];
            Vector4 v34 = v1.UVA[1] - v0.UVA[1];
            Vector4 v35 = v1.UVA[2] - v0.UVA[2];
            Vector4 v36 = v1.UVA[3] - v0.UVA[3];
            float v37 = v1.EdgeScale - v0.EdgeScale;

            PmxVertex vR = new PmxVertex();
            vR.Position = v0.Position + rate * v30;
            vR.Normal = v0.Normal + rate * v31;
            vR.UV = v0.UV + rate * v32;
            vR.UVA[0] = v0.UVA[0] + rate * v33;
            vR.UVA[1] = v0.UVA[1] + rate * v34;
            vR.UVA[2] = v0.UVA[2] + rate * v35;
            vR.UVA[3] = v0.UVA[3] + rate * v36;
            vR.EdgeScale = v0.EdgeScale + rate * v37;

			List<PmxVertex.BoneWeight> boneWeightList = new List<PmxVertex.BoneWeight>(8);
			// Maps a bone index to its slot in boneWeightList, so a bone weighted on both
			// endpoints becomes a single entry whose values add up.
			Dictionary<int, int> foundTable = new Dictionary<int, int>();
			for (int i = 0; i < v0.Weight.Length; i++) {
				PmxVertex.BoneWeight wp0 = v0.Weight[i];
				// Zero weights are dropped. v0's share is scaled by 1 − rate and v1's below by
				// rate. With rate 0.25, v0 = {bone 3: 1.0} and v1 = {bone 3: 0.5, bone 7: 0.5}
				// give bone 3 = 0.875 and bone 7 = 0.125.
				if (wp0.Value != 0f) {
					// 内点計算
					wp0.Value *= (1f - rate);
					if (foundTable.ContainsKey(wp0.Bone)) {
						PmxVertex.BoneWeight tmp = boneWeightList[foundTable[wp0.Bone]];
						tmp.Value += wp0.Value;
						boneWeightList[foundTable[wp0.Bone]] = tmp;
					} else {
						boneWeightList.Add(wp0);
						foundTable.Add(wp0.Bone, boneWeightList.Count - 1);
					}
				}
			}
			for (int i = 0; i < v1.Weight.Length; i++) {
				PmxVertex.BoneWeight wp1 = v1.Weight[i];
				if (wp1.Value != 0f) {
					// 内点計算
					wp1.Value *= rate;
					if (foundTable.ContainsKey(wp1.Bone)) {
						PmxVertex.BoneWeight tmp = boneWeightList[foundTable[wp1.Bone]];
						tmp.Value += wp1.Value;
						boneWeightList[foundTable[wp1.Bone]] = tmp;
					} else {
						boneWeightList.Add(wp1);
						foundTable.Add(wp1.Bone, boneWeightList.Count - 1);
					}
				}
			}

			// 変形方式はどこか一致すれば行う. SDEF ならばSDEFに補間
			if (v0.Deform == PmxVertex.DeformType.SDEF && v1.Deform == PmxVertex.DeformType.SDEF) {
				// SDEF is kept only when both ends use it, and then R0 and R1 are blended with the
				// same rate. Any other mix, except QDEF on both ends, keeps the deform type the
				// new vertex starts with.
				vR.Deform = PmxVertex.DeformType.SDEF;
				vR.SDEF = true;
				Vector3 vr0 = v1.R0 - v0.R0;
				Vector3 vr1 = v1.R1 - v0.R1;
				vR.R0 = v0.R0 + rate * vr0;
				vR.R1 = v0.R1 + rate * vr1;
			} else if (v0.Deform == PmxVertex.DeformType.QDEF && v1.Deform == PmxVertex.DeformType.QDEF) {
				vR.Deform = PmxVertex.DeformType.QDEF;
			}

			PmxVertex.BoneWeight[] bwResult = null;			// ソートしたい配列
			// SDEF weights stay in discovery order with v0's bones first; the others go through
			// BoneWeight.Sort before the cut to four.
			if (vR.Deform == PmxVertex.DeformType.SDEF) {
				// SDEFのときはソートしない
				bwResult = boneWeightList.ToArray();
			} else {
				// SDEFでないときは必ずソート必要
				bwResult = PmxVertex.BoneWeight.Sort(boneWeightList.ToArray());
			}

			// 数が多いときは除外する
			int useBoneCount = Math.Min(4, bwResult.Length);
			// Only the first four weights are copied, so vR.Weight needs at least four slots.
			for (int i = 0; i < useBoneCount; i++) {
				vR.Weight[i] = bwResult[i];
			}

			// ウエイト正規化
			vR.NormalizeWeight(false);

			// SDEF変形の場合はRを再計算する。
			if (vR.Deform == PmxVertex.DeformType.SDEF) {
				// Runs after the weights are final, so it sees the truncated, normalized set and
				// the blended R0 and R1.
				vR.CalcSDEF_RW();
			}

			return vR;
		}
    }
}
