/*
 * Splits the triangles of a model into clusters joined by shared edges, and expands a partial face
 * selection to the whole clusters it touches. FaceList is read as a flat list of vertex indices,
 * three per triangle, and a face is named by the position of its first entry (triangle number
 * times three). Edge.CreateEdgeList builds one Edge per distinct vertex pair, listing the faces
 * that share it. FaceCluster.CreateClusters then merges faces sharing any edge into clusters, and
 * GetSharedFaces maps the selection onto those clusters. Texture coordinates play no part, so only
 * shared vertex indices connect faces.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PmxLib;

namespace PmxEditor
{
    internal class PmxFaceCluster
    {
        // 面はポリゴンの集合体と見なせる。
        // 各ポリゴンの頂点を辺でつないだ場合に分離した面同士はもはやつながっていない。
        // 面をクラスタに分割して各クラスタに属する面のIDリストを返す。

        /// <summary>
        /// 指定した面を含む最小の面集合のIDリストを取得する
        /// 
        /// 実質的にきちんと選択できていない不完全な面とみなして補完するようなもの
        /// </summary>
        /// <param name="pmx"></param>
        /// <param name="faces"></param>
        /// <returns></returns>
        public static int[] GetSharedFaces(Pmx pmx, int[] faces)
        {
            // An empty face list yields null rather than an empty array.
            if (pmx.FaceList.Count <= 0)
            {
                return null;
            }

            // Clusters are rebuilt from the full face list on every call.
            var clusters = FaceCluster.CreateClusters(pmx);

            // Used as a set of positions in clusters; the stored value is never read.
            var result = new Dictionary<int, int>(clusters.Length); // あるクラスタに属しているか

            // 全クラスタから選択面を含んでいるクラスタを列挙して対応するクラスタのフラグを立てる
            for (int i = 0; i < clusters.Length; i++)
            {
                int last = -1;
                for (int j = 0; j < faces.Length; j++)
                {
                    // Rounds a FaceList position down to the start of its triangle, so 7 becomes
                    // 6. last skips consecutive positions of the same triangle, so selecting 6, 7
                    // and 8 tests that triangle only once.
                    var fx = faces[j] / 3 * 3;
                    if (fx != last)
                    {
                        if (clusters[i].FaceTable.ContainsKey(fx) && !result.ContainsKey(i))
                        {
                            // クラスタiに属している場合はそのクラスタに所属したものと見なしてiを登録する
                            result.Add(i, 0);
                        }
                        last = fx;
                    }
                }
            }

            // 指定した面を含んでいるクラスタを列挙する
            // ここではもう選択面は関係なく、選択面を含んでいるクラスタは全て列挙に加わる
            var list = new List<int>(pmx.FaceList.Count);
            var clusteridlist = result.Keys.ToArray();
            for (int i = 0; i < clusteridlist.Length; i++)
            {
                // Each face key expands back to its three FaceList positions, so a cluster of
                // triangles 2 and 5 yields 6, 7, 8, 15, 16 and 17.
                foreach(var fx in clusters[clusteridlist[i]].Faces)
                {
                    list.Add(fx);
                    list.Add(fx+1);
                    list.Add(fx+2);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// 全ての頂点を辺で結んで最小三角形面を構成する。
        /// ただしテクスチャ座標は接続判定に含めない。
        /// </summary>
        public struct Edge
        {
            /// <summary>
            /// BuildEdge always stores the smaller vertex index in Vertex1, so both directions of
            /// an edge share one Edge.
            /// </summary>
            public int Vertex1, Vertex2;

            /// <summary>自分の頂点v1,v2を含む面ID。0->1 and 1->0でカウントアップ</summary>
            private List<int> m_sharedFaceList;
            /// <summary>自分のこの辺を含む面リスト face*3</summary>
            public List<int> SharedFaceList
            {
                get
                {
                    // The list is created lazily. Because Edge is a struct, the list must exist
                    // before a copy is stored, so that every copy holds the same list reference.
                    if(this.m_sharedFaceList == null){
                        this.m_sharedFaceList = new List<int>();
                    }
                    return this.m_sharedFaceList;
                }
            }

            public bool ContainsFace(int fx)
            {
                return this.SharedFaceList.Contains(fx);
            }

            public Edge(int v1, int v2)
                : this()
            {
                Vertex1 = v1;
                Vertex2 = v2;
            }

            /// <summary>
            /// 全ての頂点を辺で結ぶ。
            /// ただしfacesで指定された面のみに限定する場合は指定する
            /// </summary>
            public static List<Edge> CreateEdgeList(Pmx pmx, int[] faces = null)
            {
                // Fewer than three entries cannot form a triangle, so null is returned.
                if (pmx.FaceList.Count < 3) { return null; }
                var ls = new List<Edge>(pmx.FaceList.Count);
                if (faces == null)
                {
                    // Without a selection, every FaceList position is used.
                    faces = new int[pmx.FaceList.Count];
                    for (int i = 0; i < pmx.FaceList.Count; i++)
                    {
                        faces[i] = i;
                    }
                }
                string sid;
                var exTable = new Dictionary<string, int>(faces.Length);
                // faces is walked three entries at a time. Each triple is one triangle, and its
                // first position fi is the face key recorded on all three of its edges.
                for (int i = 0; i < faces.Length; i += 3)
                {
                    int fi = faces[i];
                    int fi1 = faces[i + 1];
                    int fi2 = faces[i + 2];
                    BuildEdge(pmx, fi, fi1, fi, ref ls, out sid, ref exTable);
                    BuildEdge(pmx, fi1, fi2, fi, ref ls, out sid, ref exTable);
                    BuildEdge(pmx, fi2, fi, fi, ref ls, out sid, ref exTable);
                }
                return ls;
            }

            /// <summary>
            /// 各面ごとの辺インデックスを返す
            /// </summary>
            /// <returns></returns>
            public static Dictionary<int, List<int>> GetFaceToEdgeTable(List<Edge> edgeList)
            {
                // Keys are face keys (triangle number times three), and values are the positions
                // in edgeList of the edges that contain that face.
                var dic = new Dictionary<int, List<int>>();
                for (int i = 0; i < edgeList.Count; i++)
                {
                    var cnt = edgeList[i].SharedFaceList.Count;
                    for (int j = 0; j < cnt; j++)
                    {
                        var fxf3 = edgeList[i].SharedFaceList[j];
                        if (dic.ContainsKey(fxf3))
                        {
                            dic[fxf3].Add(i);
                        }
                        else
                        {
                            var ls = new List<int>(cnt);
                            ls.Add(i);
                            dic.Add(fxf3, ls);
                        }
                    }
                }
                return dic;
            }


            internal static void BuildEdge(
                Pmx pmx, int f1, int f2, int fc, 
                ref List<Edge> list, out string sid, ref Dictionary<string, int> exTable)
            {
                int v1 = pmx.FaceList[f1];
                int v2 = pmx.FaceList[f2];
                // Ordering the pair makes the key independent of direction: vertices 9 and 4 give
                // the key "4,9" either way round.
                if (v1 > v2)
                {
                    int tmp = v1;
                    v1 = v2;
                    v2 = tmp;
                }
                sid = v1.ToString() + "," + v2.ToString();
                // exTable maps the key to the edge's position in list, so a repeated edge only
                // gains another face. Adding through list[idx] works because that struct copy
                // shares the list created when the edge was first added.
                if (exTable.ContainsKey(sid))
                {
                    var idx = exTable[sid];
                    list[idx].SharedFaceList.Add(fc);
                }
                else
                {
                    var e = new Edge(v1, v2);
                    e.SharedFaceList.Add(fc);
                    list.Add(e);
                    exTable.Add(sid, list.Count - 1);
                }
            }
        }

        /// <summary>
        /// One connected group of faces, held as face keys (triangle number times three) in
        /// FaceTable.
        /// </summary>
        public class FaceCluster
        {
            /// <summary>このクラスタに属する面ID/3 頂点IDではなく面ID</summary>
            public Dictionary<int, int> FaceTable { get; private set; }

            /// <summary>
            /// 便宜的にIDアクセスを作る。
            /// FaceTableがdouble frontとかの理由で使いづらいし、FaceTable削除はもはや回避不能だし。
            /// </summary>
            public int[] Faces
            {
                get
                {
                    // Builds a new array from the keys on each access.
                    return this.FaceTable.Keys.ToArray();
                }
            }

            public FaceCluster()
            {
                this.FaceTable = new Dictionary<int, int>();
            }

            public static FaceCluster[] CreateClusters(Pmx pmx, List<Edge> edgeList = null)
            {
                // Returns null when no triangle exists or no edge list can be built.
                if (pmx.FaceList.Count < 3) { return null; }

                // 全ての繋がっている辺リスト作成
                if (edgeList == null)
                {
                    edgeList = Edge.CreateEdgeList(pmx);
                }
                if (edgeList == null) { return null; }

                // fxClsTbl gives each triangle number its cluster id, or -1 while the triangle is
                // unassigned.
                int cnt = pmx.FaceList.Count / 3;
                int[] fxClsTbl = new int[cnt];
                for (int i = 0; i < cnt; i++)
                {
                    fxClsTbl[i] = -1; // 初期値はクラスタ無所属
                }

                // 全ての辺から面ID-クラスタIDテーブル作成
                int clusterID = 0;
                var dic = new Dictionary<int, List<int>>();
                var newFaceList = new List<int>();
                // For each edge, triangles without a cluster are gathered, and groupNum becomes
                // the smallest cluster id among those that already have one.
                for (int ei = 0; ei < edgeList.Count; ei++)
                {
                    var fxcount = edgeList[ei].SharedFaceList.Count;
                    if (fxcount > 0)
                    {
                        int groupNum = int.MaxValue;
                        newFaceList.Clear();
                        var fxlist = new int[fxcount];
                        for (int j = 0; j < fxcount; j++)
                        {
                            fxlist[j] = edgeList[ei].SharedFaceList[j] / 3;
                            int groupFlag = fxClsTbl[fxlist[j]];
                            if (groupFlag < 0)
                            {
                                newFaceList.Add(fxlist[j]);
                            }
                            else
                            {
                                groupNum = Math.Min(groupNum, groupFlag);
                            }
                        }
                        // None of this edge's triangles has a cluster yet, so together they start
                        // a new cluster with the next id.
                        if (groupNum == int.MaxValue)
                        {
                            var list = new List<int>();
                            for (int j = 0; j < newFaceList.Count; j++)
                            {
                                int newFx = newFaceList[j];
                                list.Add(newFx);
                                fxClsTbl[newFx] = clusterID;
                            }
                            dic.Add(clusterID, list);
                            clusterID++;
                        }
                        else
                        {
                            // Unassigned triangles join cluster groupNum, and any higher-id
                            // cluster met on this edge is merged into it and dropped. For example,
                            // an edge shared by triangle 4 in cluster 2 and triangle 9 in cluster
                            // 0 moves all of cluster 2 into cluster 0 and deletes id 2.
                            List<int> list = dic[groupNum];
                            for (int j = 0; j < newFaceList.Count; j++)
                            {
                                int newFx = newFaceList[j];
                                list.Add(newFx);
                                fxClsTbl[newFx] = groupNum;
                            }
                            for (int j = 0; j < fxlist.Length; j++)
                            {
                                // Merged triangles are relabelled immediately, so a later triangle
                                // of the same merged cluster on this edge does not trigger a
                                // second merge.
                                int tejiid = fxClsTbl[fxlist[j]];
                                if (tejiid > groupNum)
                                {
                                    List<int> tejilist = dic[tejiid];
                                    for (int k = 0; k < tejilist.Count; k++)
                                    {
                                        int newFx = tejilist[k];
                                        fxClsTbl[newFx] = groupNum;
                                        list.Add(newFx);
                                    }
                                    dic.Remove(tejiid);
                                }
                            }
                        }
                    }
                }

                // Surviving ids need not be consecutive after merges; GetSharedFaces refers to
                // clusters only by their position in ret.
                int[] ids = dic.Keys.ToArray();
                var ret = new FaceCluster[ids.Length];
                for (int i = 0; i < ids.Length; i++)
                {
                    var cluster = new FaceCluster();
                    List<int> clist = dic[ids[i]];
                    for (int j = 0; j < clist.Count; j++)
                    {
                        int newFx = clist[j] * 3;
                        // A triangle listed twice for one edge, as when a triangle repeats a
                        // vertex, is stored only once. Triangle numbers are scaled back to face
                        // keys by multiplying by three.
                        if (!cluster.FaceTable.ContainsKey(newFx))
                        {
                            cluster.FaceTable.Add(newFx, 0);
                        }
                    }
                    ret[i] = cluster;
                }

                return ret;
            }
        }
    }
}
