/*
 * Splits the triangles crossed by a 2D cut line drawn over projected vertex positions, inserting a
 * new vertex where the line meets a side. Inside EditWithRefIndex it picks candidate faces,
 * optionally front-facing only and limited to a mask, and builds side records. It keeps faces with
 * a crossed side, makes one shared vertex per crossed side, and rewrites faces with one or two
 * crossings into two or three triangles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PmxLib;
using SlimDX;

namespace PmxEditor {
	/// <summary>
	/// PMXモデルデータを分断するためのクラス。
	/// </summary>
	internal static class PmxKnife {
		/// <summary>
		/// データを切る
		/// </summary>
		/// <param name="projPos"></param>
		public static PmxEdgeInfo[] CutFaces(PmxS pmx, VertexIndexPosition[] projPos, Vector2 cutLineSt, Vector2 cutLineEd, int[] maskFaces, bool onlyFaced) {

			PmxEdgeInfo[] edges = null;	// 外周線

			// 末尾に頂点を追加しながら操作を進める
			pmx.CreateMaterialFace();
			pmx.EditWithRefIndex((pmx0) => {
				int pixLength = projPos.Length;
				int[] pix = new int[pixLength];
				for (int i = 0; i < pixLength; i++) pix[i] = projPos[i].Index;

				// {処理対象とする面リスト...面は3個単位で分かれている
				int[] vfix = CE.GetFaceIndex_Vertex(pmx, pix);

				if (onlyFaced) {
					// onlyFaced指定がされている場合は表面のみを処理する

					// 高速検索テーブル
					Dictionary<int, int> vixTable = new Dictionary<int, int>(pixLength);
					for (int i = 0; i < pixLength; i++) vixTable.Add(pix[i], i);

					List<int> filterdVfix = new List<int>(vfix.Length);
					for (int i = 0; i < vfix.Length; i += 3) {
						// vfix holds positions in the flat FaceList, three per face. A face is
						// kept only when all three vertices are in projPos and its normal from the
						// projected positions has positive Z.
						int f0 = pmx.FaceList[vfix[i + 0]];
						int f1 = pmx.FaceList[vfix[i + 1]];
						int f2 = pmx.FaceList[vfix[i + 2]];
						if (vixTable.ContainsKey(f0) && vixTable.ContainsKey(f1) && vixTable.ContainsKey(f2)) {

							// 面向き判定を入れる。z<0を背面とする。


							Vector3 d0 = projPos[vixTable[f0]].Position;
							Vector3 d1 = projPos[vixTable[f1]].Position;
							Vector3 d2 = projPos[vixTable[f2]].Position;
							Vector3 n = CMath.GetFaceNormal(ref d0, ref d1, ref d2);
							if (n.Z > 0) {
								filterdVfix.Add(vfix[i + 0]);
								filterdVfix.Add(vfix[i + 1]);
								filterdVfix.Add(vfix[i + 2]);
							}
						}
					}
					vfix = filterdVfix.ToArray();
				}

				// 頂点番号から面へのリンク
				Dictionary<int, PmxFace> f2Table = new Dictionary<int, PmxFace>(pmx.FaceList.Count);
				{
					// fIndex*3 is where a face's first corner sits in the flat FaceList when faces
					// are counted material by material, which turns vfix entries back into face
					// objects.
					int fIndex = 0;
					for (int i = 0; i < pmx.MaterialList.Count; i++) {
						for (int j = 0; j < pmx.MaterialList[i].FaceList.Count; j++) {
							f2Table.Add(fIndex * 3, pmx.MaterialList[i].FaceList[j]);
							fIndex++;
						}
					}
				}

				int oldvxLength = projPos.Length;

				//-----
				// 3Dでの頂点位置から探す。

				Dictionary<PmxVertex, int> v2ixTable = new Dictionary<PmxVertex, int>(oldvxLength);
				// Maps each vertex object to its slot in projPos for func_Cross. A vertex index
				// repeated in projPos makes Add throw.
				for (int i = 0; i < oldvxLength; i++) {
					v2ixTable.Add(pmx.VertexList[projPos[i].Index], i);
				}

				List<PmxFace> cutTriFaceList = new List<PmxFace>(pmx.FaceList.Count / 3);

				if (maskFaces == null) {
					// カットするべき材質の面リストを作る
					for (int i = 0; i < vfix.Length; i += 3) {
						// 3個で1セット
						cutTriFaceList.Add(f2Table[vfix[i]]);
					}
				} else {
					// カットすべき面のみ抽出

					// 操作対象の面リスト
					PmxFace[] selFaceArray = CE.EnumSelectedMaterialFaces(pmx, maskFaces);
					Dictionary<PmxFace, int> selFaces = new Dictionary<PmxFace, int>(selFaceArray.Length);
					for (int i = 0; i < selFaceArray.Length; i++) {
						selFaces.Add(selFaceArray[i], 0);
					}

					for (int i = 0; i < vfix.Length; i += 3) {
						// 3個で1セット
						PmxFace pf = f2Table[vfix[i]];
						if (selFaces.ContainsKey(pf)) {
							cutTriFaceList.Add(pf);
						}
					}
				}

				PmxFace[] cutTriFaces = cutTriFaceList.ToArray();

				//----------

				// 外周線を作る
				edges = PmxEdgeInfo.GetEdges(pmx, cutTriFaces);

				// 交点探索
				Action<PmxEdgeInfo> func_Cross = new Action<PmxEdgeInfo>((e) => {
					Vector2 cr0;			// 切り口側

					Vector2 rate;	// 不使用

					int ix0 = v2ixTable[e.Vertex0];	// 頂点番号
					int ix1 = v2ixTable[e.Vertex1];	// 頂点番号

					Vector2 cp0 = new Vector2(projPos[ix0].Position.X, projPos[ix0].Position.Y);	// 奥側
					Vector2 cp1 = new Vector2(projPos[ix1].Position.X, projPos[ix1].Position.Y);	// 奥側

					if (CMath.GetIntersectPoint(ref cp0, ref cp1, ref cutLineSt, ref cutLineEd, out cr0, out rate)) {
						// CrossRate takes the X of the first out value and is later used as the
						// interpolation rate from Vertex0 to Vertex1. -1 marks a missed side.
						e.CrossRate = cr0.X;
					} else {
						e.CrossRate = -1;
					}
				});
				List<PmxEdgeInfo> usedEdges = new List<PmxEdgeInfo>(edges.Length);
				// Faces are kept or dropped whole, so the 3k, 3k+1, 3k+2 grouping the repair loop
				// needs survives.
				for (int i = 0; i < edges.Length; i += 3) {
					PmxEdgeInfo e0 = edges[i + 0];
					PmxEdgeInfo e1 = edges[i + 1];
					PmxEdgeInfo e2 = edges[i + 2];

					func_Cross(e0);
					func_Cross(e1);
					func_Cross(e2);

					if ((e0.CrossRate >= 0f) || (e1.CrossRate >= 0f) || (e2.CrossRate >= 0f)) {
						usedEdges.Add(e0);
						usedEdges.Add(e1);
						usedEdges.Add(e2);
					}
				}
				edges = usedEdges.ToArray();

				// 共有エッジを識別する
				PmxEdgeInfo.SetShareParent(edges);

				// 該当エッジに新規頂点を追加する。
				for (int i = 0; i < edges.Length; i++) {
					// SetShareParent places each parent before its children, so a child reuses the
					// vertex object its parent already made. Faces on both sides of a side thus
					// share one new vertex. The child's own CrossRate is not consulted.
					if (edges[i].ShareParent != null) {
						// エッジの共有関係にあるときの処理

						if (edges[i].ShareParent.CrossVertex != null) {
							// 交点が登録されていた場合のみ参照する
							edges[i].CrossVertex = edges[i].ShareParent.CrossVertex;		// VertexのReferenceのみコピーする。
						}
					} else {
						// 新規エッジ時の処理

						// 外周線と交点がある時はCrossVertexを作る。
						if (edges[i].CrossRate >= 0) {
							edges[i].CrossVertex = PmxEdgeInfo.GetInterVertex(edges[i].Vertex0, edges[i].Vertex1, edges[i].CrossRate);
							// Appending at the end leaves existing vertex indices unchanged.
							pmx.VertexList.Add(edges[i].CrossVertex);
						} else {
							edges[i].CrossVertex = null;
						}
					}
				}

				for (int i = 0; i < edges.Length; i += 3) {
					PmxEdgeInfo[] es = new PmxEdgeInfo[] { edges[i + 0], edges[i + 1], edges[i + 2] };

					// 交点数(合計が1か2ならば修正対象)
					int edgeIxCount =
						((es[0].CrossVertex == null) ? 0 : 1) +
						((es[1].CrossVertex == null) ? 0 : 1) +
						((es[2].CrossVertex == null) ? 0 : 1);

					// Faces with zero or three crossing vertices are left as they are.
					if (edgeIxCount == 1) {
						RepairFace_CutEdge1(es);
					} else if (edgeIxCount == 2) {
						RepairFace_CutEdge2(es);
					}
				}

				//---------------------------------------------------------
			}, PmxObjectIndexManager.ObjectType.Vertex);
			pmx.NormalizeFace(null);
			pmx.ClearMaterialFace();

			return edges;	// 途中停止などの利用に使う場合に備える
		}

		/// <summary>
		/// 交点を1か所だけ含む面を直す
		/// </summary>
		/// <param name="e"></param>
		private static void RepairFace_CutEdge1(PmxEdgeInfo[] e) {
			// Example: only e[0] (V0→V1) is crossed, at C. The face becomes (V2, V0, C) and (C,
			// V1, V2) is added to its material, splitting it along V2–C with the original winding.
			// The other branches rotate the same roles.
			PmxEdgeInfo seGet;
			PmxEdgeInfo seV;
			PmxEdgeInfo seRemain;

			// 交点を1か所だけ含む面を直す
			if (e[0].TrueCrossVertex != null) {
				seGet = e[2];
				seV = e[0];
				seRemain = e[1];
			} else if (e[1].TrueCrossVertex != null) {
				seGet = e[0];
				seV = e[1];
				seRemain = e[2];
			} else if (e[2].TrueCrossVertex != null) {
				seGet = e[1];
				seV = e[2];
				seRemain = e[0];
			} else {
				// 処理はしない
				return;
			}

			PmxFace createFace = new PmxFace();
			createFace.V0 = seGet.Vertex0;
			createFace.V1 = seGet.Vertex1;
			createFace.V2 = seV.TrueCrossVertex;

			PmxFace deleted = new PmxFace();
			deleted.V0 = seV.TrueCrossVertex;
			deleted.V1 = seRemain.Vertex0;
			deleted.V2 = seRemain.Vertex1;

			seGet.Face.V0 = createFace.V0;
			seGet.Face.V1 = createFace.V1;
			seGet.Face.V2 = createFace.V2;

			seGet.Material.FaceList.Add(deleted);
		}

		/// <summary>
		/// 交点を2か所だけ含む面を直す
		/// </summary>
		/// <param name="e"></param>
		private static void RepairFace_CutEdge2(PmxEdgeInfo[] e) {
			// Example: e[0] is uncrossed, and e[1] is crossed at A and e[2] at B. The face becomes
			// (V0, V1, A), and (A, B, V0) and (A, V2, B) are added: the quad in two triangles plus
			// the tip at V2, all wound like the original.
			PmxEdgeInfo seGet;
			PmxEdgeInfo seV;
			PmxEdgeInfo seRemain;

			// 交点を2か所だけ含む面を直す
			if (e[0].TrueCrossVertex == null) {
				seGet = e[0];
				seV = e[1];
				seRemain = e[2];
			} else if (e[1].TrueCrossVertex == null) {
				seGet = e[1];
				seV = e[2];
				seRemain = e[0];
			} else if (e[2].TrueCrossVertex == null) {
				seGet = e[2];
				seV = e[0];
				seRemain = e[1];
			} else {
				// 処理はしない
				return;
			}

			PmxFace createFace = new PmxFace();
			createFace.V0 = seGet.Vertex0;
			createFace.V1 = seGet.Vertex1;
			createFace.V2 = seV.TrueCrossVertex;

			PmxFace addFace0 = new PmxFace();
			addFace0.V0 = seV.TrueCrossVertex;
			addFace0.V1 = seRemain.TrueCrossVertex;
			addFace0.V2 = seGet.Vertex0;

			PmxFace addFace1 = new PmxFace();
			addFace1.V0 = seV.TrueCrossVertex;
			addFace1.V1 = seRemain.Vertex0;
			addFace1.V2 = seRemain.TrueCrossVertex;

			seGet.Face.V0 = createFace.V0;
			seGet.Face.V1 = createFace.V1;
			seGet.Face.V2 = createFace.V2;

			seGet.Material.FaceList.Add(addFace0);
			seGet.Material.FaceList.Add(addFace1);
		}
	}
}
