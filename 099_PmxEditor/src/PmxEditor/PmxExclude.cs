/*
 * Detaches the selected faces from the rest of the mesh along the selection's outer boundary and
 * fills the gap with a band of new triangles. A boundary side is one whose endpoint pair occurs
 * only once among the selected faces' sides. Its vertices are cloned onto the end of VertexList,
 * and every unselected face is switched to the clones. Each boundary side then gets two triangles
 * joining the originals to the clones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PmxLib;
using SlimDX;

namespace PmxEditor {
    internal static class PmxExclude {

        #region 外周抽出

        /// <summary>
        /// 選択面から外周線を除いた面を作る。
        /// </summary>
        /// <param name="faces"></param>
        public static void Exclude(PmxS pmx, int[] faces) {
            // GetEdges builds its face-to-material table from these per-material lists, so they
            // must exist first.
            pmx.CreateMaterialFace();	// 面リストを聞くために専用の作っておく
            pmx.UpdateRef(PmxObjectIndexManager.ObjectType.All);	// 追跡配列

            PmxFace[] sFaces = CE.EnumSelectedMaterialFaces(pmx, faces);
            PmxEdgeInfo[] edges = PmxEdgeInfo.GetEdges(pmx, sFaces);
            if (edges.Length == 0) return;	// 頂点がない場合は終了

            // 共有エッジを探し出す
            Dictionary<int, int> shareEdge = new Dictionary<int, int>(edges.Length);

            // Marks every side whose endpoints occur on another selected side, in either
            // direction. A marked side can be skipped, because anything sharing it also shares its
            // earlier partner and was marked then. Unmarked sides form the boundary.
            for (int i = 0; i < edges.Length; i++) {
                if (shareEdge.ContainsKey(i)) continue;

                for (int j = 0; j < edges.Length; j++) {
                    if (i == j) continue;
                    if (shareEdge.ContainsKey(j)) continue;
                    if (edges[i].IsShareEdge(edges[j])) {
                        if (!shareEdge.ContainsKey(i)) {
                            shareEdge.Add(i, 0);
                        }
                        shareEdge.Add(j, 0);
                    }
                }
            }

            // 複製頂点を用意する
            Dictionary<PmxVertex, PmxVertex> edge2exclude = new Dictionary<PmxVertex, PmxVertex>(edges.Length);

            // Each boundary vertex is registered once even when it ends two boundary sides. The
            // null values are replaced by clones below.
            for (int i = 0; i < edges.Length; i++) {
                if (shareEdge.ContainsKey(i)) continue;

                // 未登録頂点のみ
                PmxVertex vx0 = edges[i].Vertex0;
                if (!edge2exclude.ContainsKey(vx0)) {
                    edge2exclude.Add(vx0, null);
                }
                PmxVertex vx1 = edges[i].Vertex1;
                if (!edge2exclude.ContainsKey(vx1)) {
                    edge2exclude.Add(vx1, null);
                }
            }

            int editvxCount = edge2exclude.Keys.Count;
            PmxVertex[] buf = new PmxVertex[editvxCount];
            edge2exclude.Keys.CopyTo(buf, 0);
            for (int i = 0; i < editvxCount; i++) {
                PmxVertex dvx = buf[i].Clone();

                // 頂点リストの最後に追加する
                pmx.VertexList.Add(dvx);

                edge2exclude[buf[i]] = dvx;	// 対応した頂点を記憶する。
            }

            // 面の入れ替え
            Dictionary<PmxFace, int> droppedFaces = new Dictionary<PmxFace, int>(sFaces.Length);
            foreach (PmxFace item in sFaces) {
                droppedFaces.Add(item, 0);
            }
            // Selected faces keep the original vertices while all other faces move to the clones,
            // which splits the mesh along the boundary. The band is added after this loop, so it
            // is not rewired.
            for (int i = 0; i < pmx.MaterialList.Count; i++) {
                PmxMaterial mp = pmx.MaterialList[i];

                for (int j = 0; j < mp.FaceList.Count; j++) {
                    var f = mp.FaceList[j];

                    // 先に抜けた面を除外する
                    if (droppedFaces.ContainsKey(f)) continue;

                    // 複製表にあるならば複製頂点に置き換える
                    if (edge2exclude.ContainsKey(f.V0)) f.V0 = edge2exclude[f.V0];
                    if (edge2exclude.ContainsKey(f.V1)) f.V1 = edge2exclude[f.V1];
                    if (edge2exclude.ContainsKey(f.V2)) f.V2 = edge2exclude[f.V2];
                }
            }

            // エッジ面を除いた面を作る
            for (int i = 0; i < edges.Length; i++) {
                if (!shareEdge.ContainsKey(i)) {
                    ExcludeEdge(edges[i], edge2exclude);
                }
            }

            // ソフトボディで引っ掛かる可能性がある。
            pmx.NormalizeFromRef(true);

            // 使い終わったら消しておく
            pmx.ClearMaterialFace();
        }

        /// <summary>
        /// With clones d0 and d1, the quad v0, v1, d1, d0 is split along v0–d1 into (v0, d1, v1)
        /// and (d1, v0, d0). The first face runs v1→v0, opposite to the selected face, so the
        /// band's winding agrees with it.
        /// </summary>
        private static void ExcludeEdge(PmxEdgeInfo edge, Dictionary<PmxVertex, PmxVertex> dupliVertexTable) {
            PmxFace f0 = new PmxFace();
            f0.V0 = edge.Vertex0;
            f0.V1 = dupliVertexTable[edge.Vertex1];
            f0.V2 = edge.Vertex1;

            PmxFace f1 = new PmxFace();
            f1.V0 = dupliVertexTable[edge.Vertex1];
            f1.V1 = edge.Vertex0;
            f1.V2 = dupliVertexTable[edge.Vertex0];

            edge.Material.FaceList.Add(f0);
            edge.Material.FaceList.Add(f1);
        }

        #endregion
    }
}
