/*
 * Mesh and rig repair helpers for a PMX model held in the editor. They find and fix vertex normals
 * that are zero, infinite or NaN, find unreferenced vertices and malformed or repeated triangles,
 * compact the face list, and delete whole materials together with the vertices, faces and morph
 * entries that only those materials used. Faces live in a flat FaceList where every three
 * consecutive entries form one triangle, and most face-scanning methods take or return these
 * per-slot indices, three per triangle. The duplicate checks compare vertex triples in stored
 * order, so rotated copies of one triangle match only after NormalizeFaceList has rotated each
 * triangle to start at its smallest index. Further helpers build mirrored vertex lookups, smooth
 * one bone's weights, merge bones, average normals, and add default rigid bodies and joints per
 * bone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SlimDX;
using PmxLib;

namespace PmxEditor
{
    static partial class CE
    {
        //チェックここから

        public static List<int> CheckInvalidVertexNormal(List<PmxVertex> vertexList)
        {
            // Returns the indices of vertices whose normal is all zero, is non-finite, or throws
            // when read or normalized. Each vertex is listed at most once, because every branch
            // that adds it either continues or ends that iteration.
            int vcnt = vertexList.Count;
            // Capacity is the vertex count, so the list never reallocates even if every vertex is
            // reported; TrimExcess below gives back the unused room.
            List<int> invalidVertexIndex = new List<int>(vcnt);
            for (int vi = 0; vi < vcnt; vi++)
            {
                try
                {
                    float x = vertexList[vi].Normal.X;
                    float y = vertexList[vi].Normal.Y;
                    float z = vertexList[vi].Normal.Z;
                    // Exact comparison: a normal like (0, 1e-30, 0) passes this check and is
                    // handled by the length test below.
                    if ((x == 0) && (y == 0) && (z == 0))
                    {
                        invalidVertexIndex.Add(vi);
                        continue;
                    }
                    if (float.IsInfinity(x) || float.IsInfinity(y) || float.IsInfinity(z))
                    {
                        invalidVertexIndex.Add(vi);
                        continue;
                    }
                    if (float.IsNaN(x) || float.IsNaN(y) || float.IsNaN(z))
                    {
                        invalidVertexIndex.Add(vi);
                        continue;
                    }
                    if (float.IsNegativeInfinity(x) || float.IsNegativeInfinity(y) || float.IsNegativeInfinity(z))
                    {
                        invalidVertexIndex.Add(vi);
                        continue;
                    }
                    if (float.IsPositiveInfinity(x) || float.IsPositiveInfinity(y) || float.IsPositiveInfinity(z))
                    {
                        invalidVertexIndex.Add(vi);
                        continue;
                    }
                    try
                    {
                        // Normals whose length is more than 0.1 away from 1 get Normalize called
                        // on them. For example, (0, 2, 0) has length 2 and is normalized, while
                        // (0, 1.05, 0) is left as is. Such vertices are not reported.
                        if (Math.Abs(Math.Sqrt(x * x + y * y + z * z) - 1.0) > 0.1)
                        {
                            vertexList[vi].Normal.Normalize();
                        }
                    }
                    catch 
                    {
                        invalidVertexIndex.Add(vi);
                        continue;
                    }
                }
                catch
                {
                    invalidVertexIndex.Add(vi);
                }                
            }
            invalidVertexIndex.TrimExcess();
            return invalidVertexIndex;
        }

        /// <summary>
        /// For each vertex in indexList, sets the normal to the normalized sum of the raw cross
        /// products of every triangle the vertex is a corner of.
        /// </summary>
        public static void RepairInvalidVertexNormal(Pmx pmx, List<int> indexList)
        {
            int num = indexList.Count;
            int numFace = pmx.FaceList.Count;
            // Maps every face-list slot to its triangle number: slots 0, 1, 2 map to 0 and slots
            // 3, 4, 5 map to 1. Expects the FaceList length to be a multiple of three, as
            // NormalizeFaceList leaves it.
            int[] faceFaceListMap = new int[numFace];//face indexと、その何行名に相当するか
            int k = 0;
            for (int i = 0; i < numFace; i += 3)
            {
                faceFaceListMap[i] = k;
                faceFaceListMap[i + 1] = k;
                faceFaceListMap[i + 2] = k;
                k++;
            }
            var faces = pmx.FaceList;
            for (int n = 0; n < num; n++)
            {
                int targetVertex = indexList[n];
                // Scans the full FaceList for each target vertex, so cost grows with listed
                // vertices times face slots. A triangle that names the vertex in two corners is
                // added twice.
                List<int> faceHas = new List<int>(numFace);
                for (int j = 0; j < numFace; j++)
                {
                    if (faces[j] == targetVertex)
                    {
                        faceHas.Add(faceFaceListMap[j]);//faceのiの何行名。
                    }
                }
                //面の法線の合計
                Vector3 normal = new Vector3(0, 0, 0);
                int cnt2 = faceHas.Count;
                for (int i = 0; i < cnt2; i++)
                {
                    // Turns the triangle number back into the triangle's first slot.
                    int targetFace = faceHas[i] * 3;
                    PmxVertex v0 = pmx.VertexList[faces[targetFace]];
                    PmxVertex v1 = pmx.VertexList[faces[targetFace + 1]];
                    Vector3 a = pmx.VertexList[faces[targetFace + 2]].Position - v0.Position;
                    Vector3 b = v1.Position - v0.Position;
                    // The cross product of (v1 - v0) and (v2 - v0) keeps the winding this normal
                    // is meant to have; swapping b and a would flip every repaired normal.
                    Vector3 c = Vector3.Cross(b, a);
                    // Cross products are summed without normalizing, so each triangle contributes
                    // in proportion to its area. For example, v0=(0,0,0), v1=(1,0,0), v2=(0,0,1)
                    // gives c=(0,-1,0).
                    normal += c;
                }

                // A vertex used by no triangle, or whose triangles are degenerate or cancel out,
                // gets straight up (0,1,0) instead of a zero vector.
                if (normal.X == 0 && normal.Y == 0 && normal.Z == 0)
                {
                    normal = new Vector3(0, 1, 0);
                }
                else
                {
                    normal.Normalize();
                }
                pmx.VertexList[targetVertex].Normal = normal;
            }            
        }

        /// <summary>
        /// VertexListのうち、使用されていないインデックスを取得する
        /// </summary>
        public static int[] GetNonRefferFaceVertex(Pmx pmx)
        {
            // The keys of the table built from FaceList are the referenced indices; every vertex
            // index not present as a key is returned, in ascending order. An empty vertex list
            // returns an empty array without building the table.
            if (pmx.VertexList.Count <= 0)
            {
                return new int[0];
            }
            Dictionary<int, int> used_index = CP.ListToTable(pmx.FaceList);
            List<int> list = new List<int>();
            for (int i = 0; i < pmx.VertexList.Count; i++)
            {
                if (!used_index.ContainsKey(i))
                {
                    list.Add(i);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Rotates a triangle so its smallest index comes first while keeping the cyclic order, so
        /// the winding is unchanged. For example, (5,2,7) becomes (2,7,5) and (5,7,2) becomes
        /// (2,5,7). Returns true only when it rotated; if the first index is already the smallest
        /// or tied for smallest, the triangle is untouched.
        /// </summary>
        public static bool NormalizeFaceVertexOrder(ref int vx0, ref int vx1, ref int vx2)
        {
            if (vx0 > vx1 || vx0 > vx2)
            {
                // Here vx0 is not the minimum, so when vx1 <= vx2 the smallest is vx1; otherwise
                // vx2 is strictly the smallest.
                if (vx1 <= vx2)
                {
                    int a = vx0;
                    int b = vx1;
                    int c = vx2;
                    vx0 = b;
                    vx1 = c;
                    vx2 = a;
                }
                else
                {
                    int a = vx0;
                    int b = vx1;
                    int c = vx2;
                    vx0 = c;
                    vx1 = a;
                    vx2 = b;
                }
                return true;
            }
            return false;

        }

        /// <summary>
        /// 面リストの挿させ順を正規化する。
        /// 面リスト数3で割り切れない余りの部分は切り捨てられる
        /// </summary>
        /// <param name="pmx"></param>
        public static void NormalizeFaceList(Pmx pmx)
        {
            // Integer division drops the trailing partial triangle: 10 entries give a faceLen of
            // 9, and one entry is removed from the end.
            int faceLen = pmx.FaceList.Count / 3 * 3;

            if (faceLen < pmx.FaceList.Count)
            {
                //3で割り切れない余りの部分を削除
                int remainder = pmx.FaceList.Count - faceLen;
                for (int i = 0; i < remainder; i++)
                {
                    // Always removes the current last entry, so the loop trims from the tail.
                    int t = pmx.FaceList.Count - 1;
                    pmx.FaceList.RemoveAt(t);
                }
            }
            //面を正規化
            int cnt2 = faceLen;
            for (int i = 0; i < cnt2; i += 3)
            {
                int a = pmx.FaceList[i];
                int b = pmx.FaceList[i + 1];
                int c = pmx.FaceList[i + 2];
                // Only rotated triangles are written back; triangles already in order are left
                // alone.
                bool flag = CE.NormalizeFaceVertexOrder(ref a, ref b, ref c);
                if (flag)
                {
                    pmx.FaceList[i] = a;
                    pmx.FaceList[i + 1] = b;
                    pmx.FaceList[i + 2] = c;
                }
            }
        }

        /// <summary>
        /// Returns slot indices, three per triangle, of triangles that reference a vertex outside
        /// the vertex list. Also returns triangles that repeat a vertex while none of their corner
        /// slots belongs to a material whose flags equal exactly LineDraw or PointDraw. selected
        /// holds face-list slot indices; null means every slot.
        /// </summary>
        public static int[] GetBadFaceIndices(Pmx pmx, int[] selected)
        {
            if (selected == null)
            {
                selected = new int[pmx.FaceList.Count];
                for (int i = 0; i < pmx.FaceList.Count; i++)
                {
                    selected[i] = i;
                }
            }
            int[] faceMatMap = CE.GetFaceMaterialMap(pmx);
            List<int> badList = new List<int>(pmx.FaceList.Count);
            int num = pmx.VertexList.Count;
            // Steps by three through selected and rounds selected[i] down to its triangle's first
            // slot (for example 7 becomes 6). So selected is expected to list the three slots of
            // each triangle consecutively. A triangle listed more than once is reported more than
            // once.
            for (int i = 0; i < selected.Length; i += 3)
            {
                int faceIdx = (selected[i] / 3) * 3;
                int vx0 = pmx.FaceList[faceIdx];
                int vx1 = pmx.FaceList[faceIdx + 1];
                int vx2 = pmx.FaceList[faceIdx + 2];
                // Material lookups go per slot through the map from GetFaceMaterialMap, and happen
                // before the vertex range check.
                var m0 = pmx.MaterialList[faceMatMap[faceIdx]].Flags;
                var m1 = pmx.MaterialList[faceMatMap[faceIdx + 1]].Flags;
                var m2 = pmx.MaterialList[faceMatMap[faceIdx + 2]].Flags;
                //線描画・点描画
                bool backFlag = true;
                // This is equality, not a bit test: a flags value that combines LineDraw with
                // another flag does not match here.
                if (m0 == PmxMaterial.MaterialFlags.LineDraw || m0 == PmxMaterial.MaterialFlags.PointDraw ||
                    m1 == PmxMaterial.MaterialFlags.LineDraw || m1 == PmxMaterial.MaterialFlags.PointDraw ||
                    m2 == PmxMaterial.MaterialFlags.LineDraw || m2 == PmxMaterial.MaterialFlags.PointDraw)
                {
                    backFlag = false;
                }
                bool bad = false;
                if (vx0 < 0 || num <= vx0 || vx1 < 0 || num <= vx1 || vx2 < 0 || num <= vx2)
                {
                    bad = true;
                }
                // Repeated-vertex triangles are only reported while backFlag is still true, that
                // is, when no corner's material is pure line or point drawing.
                if (!bad & backFlag)
                {
                    if (vx0 == vx1 || vx0 == vx2 || vx1 == vx2)
                    {
                        bad = true;
                    }
                }
                if (bad)
                {
                    badList.Add(faceIdx);
                    badList.Add(faceIdx + 1);
                    badList.Add(faceIdx + 2);
                }
            }
            return badList.ToArray();
        }
        /// <summary>
        /// Reports later copies of a triangle whose three vertex indices match an earlier one in
        /// the same order; the first occurrence is not in the result. Faces (1,2,3) at slots 0 and
        /// 9 yield 9, 10, 11, while (2,3,1) is a different key.
        /// </summary>
        public static int[] GetDuplicateFaceIndices(Pmx pmx, int[] selected)
        {
            if (selected == null)
            {
                selected = new int[pmx.FaceList.Count];
                for (int i = 0; i < pmx.FaceList.Count; i++)
                {
                    selected[i] = i;
                }
            }
            List<int> dupList = new List<int>(pmx.FaceList.Count);

            Dictionary<string, int> dupTable = new Dictionary<string, int>(selected.Length);
            for (int i = 0; i < selected.Length; i += 3)
            {
                int faceIdx = (selected[i] / 3) * 3;
                //2重チェック
                int vx0 = pmx.FaceList[faceIdx];
                int vx1 = pmx.FaceList[faceIdx + 1];
                int vx2 = pmx.FaceList[faceIdx + 2];
                // The comma-separated text key keeps triples like 1,23,4 and 12,3,4 apart.
                string key = vx0.ToString() + "," + vx1.ToString() + "," + vx2.ToString();
                if (dupTable.ContainsKey(key))
                {
                    dupList.Add(faceIdx);
                    dupList.Add(faceIdx + 1);
                    dupList.Add(faceIdx + 2);
                }
                else
                {
                    dupTable.Add(key, i);
                }
            }
            return dupList.ToArray();
        }
        /// <summary>
        /// Works like GetDuplicateFaceIndices, but the key is prefixed with the material index of
        /// the triangle's first slot. Identical triangles in different materials are therefore not
        /// reported.
        /// </summary>
        public static int[] GetDuplicateFaceIndices_SameMaterial(Pmx pmx, int[] selected)
        {
            if (selected == null)
            {
                selected = new int[pmx.FaceList.Count];
                for (int i = 0; i < pmx.FaceList.Count; i++)
                {
                    selected[i] = i;
                }
            }
            List<int> dupList = new List<int>(pmx.FaceList.Count);
            Dictionary<string, int> dupTable = new Dictionary<string, int>(selected.Length);

            int[] matIndex = CE.GetFaceMaterialMap(pmx);
            for (int i = 0; i < selected.Length; i += 3)
            {
                int faceIdx = (selected[i] / 3) * 3;
                //2重チェック
                int vx0 = pmx.FaceList[faceIdx];
                int vx1 = pmx.FaceList[faceIdx + 1];
                int vx2 = pmx.FaceList[faceIdx + 2];
                string key = matIndex[faceIdx].ToString() + "," + vx0.ToString() + "," + vx1.ToString() + "," + vx2.ToString();
                if (dupTable.ContainsKey(key))
                {
                    dupList.Add(faceIdx);
                    dupList.Add(faceIdx + 1);
                    dupList.Add(faceIdx + 2);
                }
                else
                {
                    dupTable.Add(key, i);
                }
            }
            return dupList.ToArray();
        }

        //チェックここまで

        public static void NormalizeBoneListOrder(List<PmxBone> boneList)
        {
            // Walks from the last bone down and pulls any parent that sits after its child up to
            // the child's position, which shifts the child one place later. Parent indices past
            // the end are reset to bone 0, and negative parents are untouched by both checks.
            // Apart from that reset, this method writes no Parent values; it only changes list
            // positions.
            int bonecnt = boneList.Count;
            for (int i = bonecnt - 1; i >= 0; i--)
            {
                int parentIndex = boneList[i].Parent;
                if (parentIndex > bonecnt - 1)
                {
                    parentIndex = 0;
                    boneList[i].Parent = 0;
                }
                if (parentIndex > i)
                {
                    // Example: in a three-bone list where bone 1 has parent 2, bone 2 moves to
                    // slot 1 and the old bone 1 becomes slot 2.
                    PmxBone parent = boneList[parentIndex];
                    boneList.RemoveAt(parentIndex);
                    boneList.Insert(i, parent);
                }
            }
        }

        //不要要素削除

        /// <summary>
        /// 指定された材質、材質に関連する頂点、面、モーフ等を削除する
        /// </summary>
        public static void RemoveParts(PmxS pmx, int[] removeMaterials, out int removeMorphCount)
        {
            // Removes the given materials together with their face slots and every vertex used
            // only by those slots. It also drops vertex and UV morph offsets on removed vertices
            // and material morph offsets on removed materials, and deletes morphs left with no
            // offsets. Group and flip morphs and display nodes are then remapped to the compacted
            // morph indices, and removeMorphCount returns how many morphs were deleted.
            int cnt2 = removeMaterials.Length;

            //使用されている頂点が、削除対象に該当するかの表
            bool[] usedVertex = new bool[pmx.VertexList.Count];
            //使用されている面が、削除対象に該当するかの表
            bool[] usedFace = new bool[pmx.FaceList.Count];
            //元の頂点インデックスが新しい頂点インデックスでいくつに変化するか
            int[] adjustVertexIndex = new int[usedVertex.Length];
            //削除対象面
            List<int> removeFaceList = new List<int>(cnt2);

            //削除対象の材質が持つ面再
            for (int j = 0; j < cnt2; j++)
            {
                // Gathers the face-list slot indices of each removed material. Sorting them lets
                // the tail-first removal below keep earlier slot numbers valid.
                List<int> l = CE.GetFaceIndex_Material(pmx.MaterialList, removeMaterials[j]);
                removeFaceList.AddRange(l);
            }
            removeFaceList.Sort();
            cnt2 = removeFaceList.Count;
            for (int j = 0; j < cnt2; j++)
            {
                // usedFace[s] marks slots that will be deleted.
                usedFace[removeFaceList[j]] = true;
            }


            cnt2 = usedFace.Length;
            // Collects every vertex still referenced by a kept slot; these vertices must survive
            // even if a removed face also used them.
            Dictionary<int, int> notUsedVertexTable = new Dictionary<int, int>(cnt2);            
            for (int i = 0; i < cnt2; i++)
            {
                if (!usedFace[i])
                {
                    int vx0 = pmx.FaceList[i];
                    if (!notUsedVertexTable.ContainsKey(vx0))
                    {
                        notUsedVertexTable.Add(vx0, 0);
                    }
                }
            }

            cnt2 = usedFace.Length;
            int t = 0;
            // usedVertex marks vertices referenced only by deleted slots; these are the vertices
            // to remove.
            for (int i = 0; i < cnt2; i++)
            {
                if (usedFace[i])
                {
                    int vx0 = pmx.FaceList[i];
                    if (!notUsedVertexTable.ContainsKey(vx0))
                    {
                        usedVertex[vx0] = true;
                    }
                }
            }
            //あたらしいインデックスを探す
            cnt2 = usedVertex.Length;
            List<int> removeVertexList = new List<int>(cnt2);
            t = 0;
            // Builds the old-to-new vertex index map by counting survivors. With five vertices
            // where 1 and 3 are removed, adjustVertexIndex is [0,-1,1,-1,2].
            for (int i = 0; i < cnt2; i++)
            {
                var v = usedVertex[i];
                if (v)
                {
                    removeVertexList.Add(i);
                    adjustVertexIndex[i] = -1;
                }
                else
                {
                    adjustVertexIndex[i] = t++;
                }
            }
            //あたらしいインデックスを当てはめる
            removeVertexList.Sort();
            cnt2 = removeVertexList.Count;
            Dictionary<int, int> removeVertexTable = new Dictionary<int, int>(cnt2);
            for (int i = 0; i < cnt2; i++)
            {
                removeVertexTable.Add(removeVertexList[i], i);
            }

            Dictionary<int, int> removeMaterialTable = CP.ArrayToTable(removeMaterials);
            removeMorphCount = 0;

            int cntMorph = pmx.MorphList.Count;
            if (cntMorph > 0)
            {
                int[] adjustMorphIndex = new int[cntMorph];
                //材質、頂点、UVモーフの項目のインデックスの修正
                t = 0;
                for (int morphIndex = 0; morphIndex < cntMorph; morphIndex++)
                {
                    var morph = pmx.MorphList[morphIndex];
                    // Morphs that are not vertex, UV or material morphs keep their place here and
                    // just get the next compacted index.
                    if (!morph.IsVertex && !morph.IsUV && !morph.IsMaterial)
                    {
                        adjustMorphIndex[morphIndex] = t++;
                        continue;
                    }
                    cnt2 = morph.OffsetList.Count;
                    // A morph that started with no offsets is kept even though it is empty
                    // afterwards; only morphs emptied by this removal are deleted.
                    bool defaultIsZero = (cnt2 <= 0);
                    // Offsets are walked backwards so RemoveAt does not shift entries still to be
                    // visited.
                    for (int offi = cnt2 - 1; offi >= 0; offi--)
                    {
                        int m0 = morph.OffsetList[offi].BaseIndex;
                        if (morph.IsVertex || morph.IsUV)
                        {
                            if (removeVertexTable.ContainsKey(m0))
                            {
                                morph.OffsetList.RemoveAt(offi);
                            }
                            else
                            {
                                // Kept vertex offsets are renumbered to the compacted vertex index
                                // now, because the vertex list itself is shrunk later.
                                morph.OffsetList[offi].BaseIndex = adjustVertexIndex[m0];
                            }
                        }
                        else if (morph.IsMaterial)
                        {
                            // Material morph offsets on removed materials are dropped; in this
                            // loop the remaining material offsets keep their numbers.
                            if (removeMaterialTable.ContainsKey(m0))
                            {
                                morph.OffsetList.RemoveAt(offi);
                            }
                        }
                    }
                    if (!defaultIsZero && morph.OffsetList.Count == 0)
                    {
                        adjustMorphIndex[morphIndex] = -1;
                    }
                    else
                    {
                        adjustMorphIndex[morphIndex] = t++;
                    }
                }
                //あたらしいインデックスを当てはめる
                Dictionary<int, int> removeMorphTable = new Dictionary<int, int>(cntMorph);
                // Deleting from the end keeps lower morph indices valid. removeMorphTable records
                // the old indices, which the lookups below need because adjustMorphIndex still
                // uses old numbering.
                for (int morphIndex = cntMorph - 1; morphIndex >= 0; morphIndex--)
                {

                    if (adjustMorphIndex[morphIndex] < 0)
                    {
                        pmx.MorphList.RemoveAt(morphIndex);
                        removeMorphTable.Add(morphIndex, 0);
                        removeMorphCount++;
                    }
                }

                //グループモーフの項目のインデックスの修正
                foreach (var morph in pmx.MorphList)
                {
                    // Group and flip morphs hold morph indices. Entries that pointed at a deleted
                    // morph are dropped and the rest are translated from old to new numbering;
                    // indices outside the old morph range fail CP.InRange and stay unchanged.
                    if (!morph.IsGroup && !morph.IsFlip)
                    {
                        continue;
                    }
                    for (int offi = morph.OffsetList.Count - 1; offi >= 0; offi--)
                    {
                        PmxGroupMorph m0 = morph.OffsetList[offi] as PmxGroupMorph;
                        if (removeMorphTable.ContainsKey(m0.Index))
                        {
                            morph.OffsetList.RemoveAt(offi);
                        }
                        else if (CP.InRange(adjustMorphIndex, m0.Index))
                        {
                            m0.Index = adjustMorphIndex[m0.Index];
                        }
                    }
                }

                //ノードの項目のインデックスの修正
                for (int nodeI = pmx.NodeList.Count - 1; nodeI >= 0; nodeI--)
                {
                    PmxNode node = pmx.NodeList[nodeI];
                    for (int elemI = node.ElementList.Count - 1; elemI >= 0; elemI--)
                    {
                        var emelemt = node.ElementList[elemI];
                        // Bone entries in display nodes are skipped because no bones are touched
                        // here; morph entries are dropped or renumbered the same way as group
                        // offsets.
                        if (emelemt.ElementType == PmxNode.ElementType.Bone)
                        {
                            continue;
                        }
                        if (removeMorphTable.ContainsKey(emelemt.Index))
                        {
                            node.ElementList.RemoveAt(elemI);
                        }
                        else if (CP.InRange(adjustMorphIndex, emelemt.Index))
                        {
                            emelemt.Index = adjustMorphIndex[emelemt.Index];
                        }
                    }
                }


            }

            //要素の削除
            cnt2 = removeVertexList.Count;
            // The list is sorted ascending and removed from the end, so each RemoveAt leaves lower
            // indices in place; faces are removed the same way next.
            for (int i = cnt2 - 1; i >= 0; i--)
            {
                pmx.VertexList.RemoveAt(removeVertexList[i]);
            }

            cnt2 = removeFaceList.Count;
            for (int i = cnt2 - 1; i >= 0; i--)
            {
                pmx.FaceList.RemoveAt(removeFaceList[i]);
            }
            // Materials are removed last, inside EditWithRefIndex for the Material object type, in
            // the order given by CP.SortIndexForRemove.
            int[] removeMaterialIndex = CP.SortIndexForRemove(removeMaterials);
            pmx.EditWithRefIndex((pmxEv) =>
            {
                for (int i = 0; i < removeMaterialIndex.Length; i++)
                {
                    pmx.MaterialList.RemoveAt(removeMaterialIndex[i]);
                }
            }, PmxObjectIndexManager.ObjectType.Material);

            // Face entries still hold old vertex numbers until this pass. Every kept slot refers
            // only to kept vertices, so the map never yields -1 here.
            cnt2 = pmx.FaceList.Count;
            for (int i = 0; i < cnt2; i++)
            {
                int vx = pmx.FaceList[i];
                pmx.FaceList[i] = adjustVertexIndex[vx];
            }
        }
        /// <summary>
        /// 選択した面を独立した新しい材質にする
        /// </summary>
        /// <param name="faces"></param>
        /// <param name="name"></param>
        public static void TruncateFaces(Pmx pmx, int[] faces, string name)
        {
            // Moves the given face-list slots to the end of FaceList under a new material. The new
            // material is cloned from the lowest-indexed source material, renamed to name, and
            // gets a FaceCount equal to the number of slots. Fewer than three slots does nothing.
            if (faces.Length < 3)
            {
                return;
            }
            //それぞれのfaceの材質
            int[] matidx = CE.GetMaterialIndex_FaceTable(pmx);

            //結果的にnamedの材質に移動するfaceindex
            List<int> tmp = new List<int>(faces);
            // Sorting lets the back-to-front removal below delete the intended slots.
            tmp.Sort();
            faces = tmp.ToArray();

            int faceLen = faces.Length;

            //faceそれぞれの現在の材質
            int[] faceMat = new int[faceLen];



            int minMatIndex = int.MaxValue;
            for (int i = 0; i < faceLen; i++)
            {
                faceMat[i] = matidx[faces[i]];
                minMatIndex = Math.Min(minMatIndex, faceMat[i]);
            }
            PmxMaterial mat = pmx.MaterialList[minMatIndex].Clone();


            mat.Name = name;
            // FaceCount is set to the number of slots moved, and each source material is
            // decremented by one per slot below, so both sides count slots.
            mat.FaceCount = faces.Length;


            for (int i = 0; i < faceLen; i++)
            {
                var vx = pmx.FaceList[faces[i]];
                // Copies are appended first. They lie beyond every original slot, so removing the
                // originals afterwards does not disturb them.
                pmx.FaceList.Add(vx);
            }
            for (int i = faceLen - 1; i >= 0; i--)
            {
                pmx.FaceList.RemoveAt(faces[i]);
            }
            //元の材質の面数の修正
            for (int i = 0; i < faceLen; i++)
            {
                int m = faceMat[i];
                // Example: taking slots 0 to 5 from material 2 reduces its FaceCount by 6, while
                // the new material gets 6.
                pmx.MaterialList[m].FaceCount--;
            }
            // The new material is appended last, matching the copies now at the tail of FaceList.
            pmx.MaterialList.Add(mat);

        }

        #region 左右対称用インデックス取得
        /// <summary>
        /// 左右対称インデックスの取得
        /// </summary>
        public static int[] GetMirrorVertexIndex(List<PmxVertex> vertexList, float zeroRange)
        {
            // For each vertex, finds the index of the vertex nearest its X-mirrored position
            // within zeroRange, using a FindNearVertex built over all positions. For example, a
            // vertex at (2,5,0) is matched against (-2,5,0). What comes back when nothing is in
            // range is decided by GetNearIndex.
            int vtxCount = vertexList.Count;
            int[] retList = new int[vtxCount];

            List<Vector3> vertPosList = new List<Vector3>(vtxCount);
            for (int i = 0; i < vtxCount; i++)
            {
                vertPosList.Add(vertexList[i].Position);
            }
            FindNearVertex finder = new FindNearVertex(vertPosList);

            for (int i = 0; i < vtxCount; i++)
            {
                Vector3 pos = vertexList[i].Position;
                pos.X = -pos.X;
                retList[i] = finder.GetNearIndex(pos, zeroRange);
            }
            return retList;
        }
        #endregion

        #region ウエイト平滑化
        /// <summary>
        /// Pulls every weight on boneIndex toward that bone's mean weight over all vertices by the
        /// fraction cf. A cf of 0 leaves weights as they are, and a cf of 1 sets each to the mean.
        /// </summary>
        public static void WeightSmoothing(List<PmxVertex> vertexList, int boneIndex, float cf)
        {
            float weightAverage = 0;
            int useCount = 0;
            int vcnt = vertexList.Count;
            for (int vi = 0; vi < vcnt; vi++)
            {
                var v = vertexList[vi];
                for (int bi = 0; bi < v.Weight.Length; bi++)
                {
                    if (v.Weight[bi].Bone == boneIndex)
                    {
                        weightAverage += v.Weight[bi].Value;
                        useCount++;
                    }
                }
            }
            // If no vertex uses the bone, useCount is 0 and ave is NaN, but the second pass then
            // finds no matching slot and writes nothing.
            float ave = weightAverage / useCount;
            float base_cf = 1f - cf;
            for (int vi = 0; vi < vcnt; vi++)
            {
                var v = vertexList[vi];
                for (int bi = 0; bi < 4; bi++)
                {
                    if (v.Weight[bi].Bone == boneIndex)
                    {
                        //元の値と平均値の差
                        float tmp = (v.Weight[bi].Value - ave);
                        // Example: mean 0.5, weight 0.9 and cf 0.25 give 0.5 + 0.4 × 0.75 = 0.8.
                        // The result is clamped to 0..1 before storing.
                        float a = ave + tmp * base_cf;
                        a = a < 0 ? 0 : a;
                        a = a > 1 ? 1 : a;
                        v.Weight[bi].Value = a;
                        // Only the first of the four slots holding the bone is changed; the
                        // vertex's weights are then renormalized with NormalizeWeightSum and the
                        // loop stops.
                        v.NormalizeWeightSum(false);
                        break;
                    }
                }
            }
        }
        #endregion


        /// <summary>
        /// ボーンをマージする
        /// </summary>
        public static void MergeBone(PmxS pmx, int boneIndex1, int boneIndex2)
        {
            // Merges the higher-indexed bone into the lower one, whatever the argument order:
            // references to the higher bone are redirected to the lower, then the higher bone is
            // deleted. A null model, out-of-range indices or equal indices return without change.
            if (pmx == null)
            {
                return;
            }
            int num = pmx.BoneList.Count - 1;
            if (boneIndex1 < 0 || num < boneIndex1)
            {
                return;
            }
            if (boneIndex2 < 0 || num < boneIndex2)
            {
                return;
            }
            //なぜかインデックスが同じ
            if (boneIndex1 == boneIndex2)
            {
                return;
            }

            int min = Math.Min(boneIndex1, boneIndex2);
            int max = Math.Max(boneIndex1, boneIndex2);

            //表示枠から削除
            int removeIndex;
            // The removed bone's entry in its display node is dropped first, so the node no longer
            // points at it.
            var node = FindBoneNode(pmx, max, out removeIndex);
            if (node != null && removeIndex >= 0)
            {
                node.ElementList.RemoveAt(removeIndex);
            }

            int num2 = pmx.BoneList.Count;

            int[] fromTo = new int[num2];
            for (int i = 0; i < num2; i++)
            {
                fromTo[i] = i;
            }
            // The map is identity except max maps to min; merging 7 and 3 turns every reference to
            // 7 into 3.
            fromTo[max] = min;
            BoneIndexAdjust.RemapBoneIndex(pmx, fromTo);
            // RemapBoneIndex runs first, so references to max already point at min when the range
            // adjustment for deleting index max runs; the list entry is removed last.
            BoneIndexAdjust.AutoAdjustBoneIndex_RemoveRange(pmx, max, 1);

            pmx.BoneList.RemoveAt(max);
        }

        public static bool FindSameNameBone(Pmx pmx, out Dictionary<string, int> nameTable, out List<int> indexList)
        {
            // nameTable keeps the first index for each bone name, and indexList collects, in
            // ascending order, every later bone whose name already appeared. Returns true when at
            // least one duplicate exists.
            int cnt = pmx.BoneList.Count;
            nameTable = new Dictionary<string, int>(cnt);
            indexList = new List<int>(cnt);
            for (int bi = 0; bi < cnt; bi++)
            {
                string name = pmx.BoneList[bi].Name;
                if (!nameTable.ContainsKey(name))
                {
                    nameTable.Add(name, bi);
                }
                else
                {
                    indexList.Add(bi);
                }
            }
            return (indexList.Count > 0);
        }
        public static void MergeSameNameBones(PmxS pmx, Dictionary<string, int> nameTable, List<int> indexList)
        {
            //後ろを消すために逆順
            for (int ti = indexList.Count - 1; ti >= 0; ti--)
            {
                // Each duplicate index is larger than its name's first index, so MergeBone keeps
                // the first bone and deletes this one. Walking from the highest index means every
                // deletion happens above all indices still to be processed and above their
                // targets, so nameTable and indexList stay valid.
                int i = indexList[ti];
                string name = pmx.BoneList[i].Name;
                int i1 = nameTable[name];
                CE.MergeBone(pmx, i1, i);
            }
        }

        #region 法線平均化
        public static void AverageNormals(List<PmxVertex> vertexList, int[] indexs)
        {
            // Sets every listed vertex to the normalized mean of their current normals; a vertex
            // listed twice counts twice. An empty list returns without change.
            int num = indexs.Length;
            if (num <= 0)
            {
                return;
            }
            Vector3 total = Vector3.Zero;
            for (int i = 0; i < num; i++)
            {
                int index = indexs[i];
                total += vertexList[index].Normal;
            }

            Vector3 ave = total / num;
            ave.Normalize();

            for (int i = 0; i < num; i++)
            {
                int index = indexs[i];
                vertexList[index].Normal = ave;
            }
        }

        /// <summary>
        /// Groups vertices around each listed vertex: every not-yet-grouped vertex in the whole
        /// vertex list that lies closer than dist joins that vertex's group. Each group's normals
        /// are then averaged, and the method returns the number of vertices rewritten.
        /// </summary>
        public static int AverageNormals_NearVertex(List<PmxVertex> vertexList, int[] indexs, float dist)
        {
            int num = indexs.Length;
            int vtxCount = vertexList.Count;
            if (num <= 0 || vtxCount <= 0)
            {
                return 0;
            }
            List<List<int>> groupList = new List<List<int>>(num);
            Dictionary<int, int> hasTable = new Dictionary<int, int>(num);
            float sqrDist = dist*dist;
            for (int i = 0; i < num; i++)
            {
                int targetIndex = indexs[i];
                List<int> group = new List<int>(vtxCount);
                // Vertices already placed in a group are never group centers or members again, so
                // each vertex is averaged at most once. Groups are not chained: a vertex near a
                // member but not near the center is left out.
                if (hasTable.ContainsKey(targetIndex))
                {
                    continue;
                }
                PmxVertex target = vertexList[targetIndex];

                for (int vi = 0; vi < vtxCount; vi++)
                {
                    if (vi == targetIndex)
                    {
                        continue;
                    }
                    if (hasTable.ContainsKey(vi))
                    {
                        continue;
                    }
                    Vector3 posSub = vertexList[vi].Position - target.Position;
                    // The squared-distance test is strict: a vertex exactly dist away is not
                    // included, and a dist of 0 matches nothing.
                    if (posSub.X * posSub.X + posSub.Y * posSub.Y + posSub.Z * posSub.Z < sqrDist)
                    {
                        if (!hasTable.ContainsKey(targetIndex))
                        {
                            group.Add(targetIndex);
                            hasTable.Add(targetIndex, 0);
                        }
                        if (!hasTable.ContainsKey(vi))
                        {
                            group.Add(vi);
                            hasTable.Add(vi, 0);
                        }

                    }
                }
                // A listed vertex with no neighbor in range forms no group and keeps its normal.
                if (group.Count > 0)
                {
                    groupList.Add(group);
                }

            }
            int ret = 0;
            int gc = groupList.Count;
            for (int gi = 0; gi < gc; gi++)
            {
                var group = groupList[gi];
                ret += group.Count;
                CE.AverageNormals(vertexList, group.ToArray());
            }
            return ret;
        }

        /// <summary>
        /// Sets each listed vertex's normal to the normalized mean of the unit normals of the
        /// triangles it is a corner of, so each face counts once regardless of area. Vertices with
        /// no triangle, or out of range, keep their normal.
        /// </summary>
        public static void AverageNormals_FaceNromal(Pmx pmx, int[] vx)
        {
            if (vx == null || vx.Length == 0)
            {
                return;
            }
            //頂点が含まれる面
            Dictionary<int, int> vxTable = CP.ArrayToTable(vx);
            List<Vector3>[] faceNList = new List<Vector3>[vx.Length];
            for (int i = 0; i < vx.Length; i++)
            {
                faceNList[i] = new List<Vector3>();
            }
            //法線は1回のみ作る
            for (int i = 0; i < pmx.FaceList.Count; i += 3)
            {
                int vx0 = pmx.FaceList[i];
                int vx1 = pmx.FaceList[i + 1];
                int vx2 = pmx.FaceList[i + 2];

                if (vxTable.ContainsKey(vx0) || vxTable.ContainsKey(vx1) || vxTable.ContainsKey(vx2))
                {
                    Vector3 p0 = pmx.VertexList[vx0].Position;
                    Vector3 p1 = pmx.VertexList[vx1].Position;
                    Vector3 p2 = pmx.VertexList[vx2].Position;
                    // Each touching triangle's normal is built and normalized once, then shared by
                    // all of its listed corners.
                    Vector3 n = Vector3.Cross(p1 - p0, p2 - p0);
                    n.Normalize();
                    if (vxTable.ContainsKey(vx0))
                    {
                        faceNList[vxTable[vx0]].Add(n);
                    }
                    if (vxTable.ContainsKey(vx1))
                    {
                        faceNList[vxTable[vx1]].Add(n);
                    }
                    if (vxTable.ContainsKey(vx2))
                    {
                        faceNList[vxTable[vx2]].Add(n);
                    }
                }
            }
            //平均化
            for (int i = 0; i < faceNList.Length; i++)
            {
                int index = vx[i];
                if (!CP.InRange(pmx.VertexList, index))
                {
                    continue;
                }
                var nl = faceNList[i];
                if (nl.Count <= 0)
                {
                    continue;
                }
                Vector3 total = Vector3.Zero;
                for (int ni = 0; ni < nl.Count; ni++)
                {
                    total += nl[ni];
                }
                Vector3 ave = total / nl.Count;
                ave.Normalize();
                pmx.VertexList[index].Normal = ave;
            }
        }
        #endregion

        /// <summary>
        /// Returns per-vertex normals as the mean of the unit normals of adjacent triangles,
        /// without writing them to the vertices. Vertices used by no triangle get a zero vector.
        /// </summary>
        public static Vector3[] GetVertexNormals_FaceAverage(Pmx pmx)
        {
            int vtxCount = pmx.VertexList.Count;
            if (vtxCount <= 0)
            {
                return new Vector3[0];
            }
            int[] numFaces = new int[vtxCount];
            Vector3[] normals = new Vector3[vtxCount];

            for (int i = 0; i < pmx.FaceList.Count; i += 3)
            {
                int vx0 = pmx.FaceList[i];
                int vx1 = pmx.FaceList[i + 1];
                int vx2 = pmx.FaceList[i + 2];

                Vector3 a = pmx.VertexList[vx0].Position;
                Vector3 b = pmx.VertexList[vx1].Position;
                Vector3 c = pmx.VertexList[vx2].Position;
                Vector3 face = Vector3.Cross(b - a, c - a);
                face.Normalize();
                // The positions above are read before this check; the range checks only guard the
                // accumulation.
                if (CP.InRange(0, vtxCount - 1, vx0))
                {
                    normals[vx0] += face;
                    numFaces[vx0]++;
                }
                if (CP.InRange(0, vtxCount - 1, vx1))
                {
                    normals[vx1] += face;
                    numFaces[vx1]++;
                }
                if (CP.InRange(0, vtxCount - 1, vx2))
                {
                    normals[vx2] += face;
                    numFaces[vx2]++;
                }
            }

            for (int i = 0; i < vtxCount; i++)
            {
                // Division is skipped for a single face, where the sum is already that face's unit
                // normal. The mean is not renormalized, so where faces disagree the vector is
                // shorter: two perpendicular faces give a length of about 0.707.
                if (numFaces[i] > 1)
                {
                    normals[i] /= numFaces[i];
                }
            }
            return normals;
        }

        /// <summary>
        /// Adds one rigid body per listed bone, named after the bone and attached to it with the
        /// given mode. Bones with a tail get a capsule spanning from the bone to its tail, and
        /// other bones get a sphere at the bone. With uvFlag set, hidden bones are skipped.
        /// </summary>
        public static void AddBaseBody(Pmx pmx, int[] boneIndex, PmxBody.ModeType mode, float r, bool uvFlag)
        {
            int num = boneIndex.Length;
            for (int i = 0; i < num; i++)
            {
                int bone_index = boneIndex[i];
                PmxBone bone = pmx.BoneList[bone_index];
                if (uvFlag && !bone.GetFlag(PmxBone.BoneFlags.Visible))
                {
                    continue;
                }
                Vector3 pos = bone.Position;
                PmxBody body = new PmxBody();
                bool connect = false;
                // A ToBone flag whose target index is out of range, or a zero offset, counts as no
                // tail and yields a sphere.
                if (bone.GetFlag(PmxBone.BoneFlags.ToBone) && CP.InRange(pmx.BoneList, bone.To_Bone))
                {
                    connect = true;
                }
                else if (!bone.GetFlag(PmxBone.BoneFlags.ToBone) && bone.To_Offset != Vector3.Zero)
                {
                    connect = true;
                }
                if (connect)
                {
                    float length = 0;
                    Vector3 center = Vector3.Zero;
                    if (bone.GetFlag(PmxBone.BoneFlags.ToBone))
                    {
                        Vector3 toPos = pmx.BoneList[bone.To_Bone].Position - pos;
                        length = toPos.Length();
                        // The capsule sits at the midpoint between bone and tail, and its height
                        // is the bone-to-tail length.
                        center = (pos + 0.5f * toPos);
                    }
                    else
                    {
                        length = bone.To_Offset.Length();
                        center = ( pos + 0.5f * bone.To_Offset);
                    }
                    body.BoxType = PmxBody.BoxKind.Capsule;
                    float _r = r;
                    if (r <= 0)
                    {
                        // An r of 0 or less means automatic: the radius is 20% of the length, so a
                        // 10-unit bone gets radius 2. Spheres fall back to radius 1 instead.
                        _r = length * 0.2f;
                    }
                    body.BoxSize = new Vector3(_r, length, 0);
                    body.Position = center;
                    // Orientation comes from GetPoseMatrix_Bone, whose second row is the bone
                    // direction, and is stored as ZXY Euler angles.
                    Matrix poseMatrix = CE.GetPoseMatrix_Bone(pmx, bone_index);
                    body.Rotation = CMath.MatrixToEuler_ZXY(ref poseMatrix);
                }
                else
                {
                    body.BoxType = PmxBody.BoxKind.Sphere;
                    float _r = r;
                    if (r <= 0)
                    {
                        _r = 1f;
                    }
                    body.BoxSize = new Vector3(_r, 0, 0);
                    body.Position = pos;
                }
                body.Name = bone.Name;
                body.Bone = bone_index;
                body.Mode = mode;
                pmx.BodyList.Add(body);

            }
        }

        /// <summary>
        /// ボーンから向きを決める
        /// </summary>
        public static Matrix GetPoseMatrix_Bone(Pmx pmx, int boneIndex, bool upY = true)
        {
            // Builds a world matrix whose second row is the unit bone direction and whose first
            // row is that direction crossed with +Z. The third row is the cross of those two, and
            // the fourth row is the bone position.
            PmxBone b = pmx.BoneList[boneIndex];
            Vector3 toPos = Vector3.Zero;
            if (b.GetFlag(PmxBone.BoneFlags.ToBone))
            {
                toPos = pmx.BoneList[b.To_Bone].Position - b.Position;
            }
            else
            {
                toPos = b.To_Offset;
            }
            toPos.Normalize();
            // Example: (0,-1,0) becomes (0,1,0), so bones hanging down and bones pointing up get
            // the same orientation.
            if (upY && toPos.Y < 0)
            {
                toPos = -toPos;
            }

            // Example: a tail straight up gives u (0,1,0), x (1,0,0) and y (0,0,1), so the
            // rotation part is identity.
            Vector3 u = toPos;
            Vector3 x = Vector3.Cross(u, Vector3.UnitZ);
            x.Normalize();
            Vector3 y = Vector3.Cross(x, u);
            y.Normalize();

            Matrix m = Matrix.Identity;
            m.M11 = x.X;
            m.M12 = x.Y;
            m.M13 = x.Z;
            m.M21 = u.X;
            m.M22 = u.Y;
            m.M23 = u.Z;
            m.M31 = y.X;
            m.M32 = y.Y;
            m.M33 = y.Z;

            Vector3 np = b.Position;
            m.M41 = np.X;
            m.M42 = np.Y;
            m.M43 = np.Z;

            return m;

        }

        /// <summary>
        /// ボーンに対してジョイントを追加する
        /// </summary>
        /// <param name="pmx"></param>
        /// <param name="boneIndex">Boneのインデックス。</param>
        /// <param name="uvFlag">true:表示フラグが含まれる場合追加。false:すべてのボーンに対して追加</param>
        public static void AddBaseJoint(Pmx pmx, int[] boneIndex, bool uvFlag)
        {
            // Adds one joint per listed bone, named after the bone and placed at its position,
            // with rotation limits of ±10 degrees, in radians, on every axis. Only the name,
            // position and angle limits are set here.
            int num = boneIndex.Length;
            for (int i = 0; i < num; i++)
            {
                int bone_index = boneIndex[i];
                // Out-of-range indices are skipped through SafeGet returning null.
                PmxBone b = CP.SafeGet(pmx.BoneList, bone_index);
                if (b == null)
                {
                    continue;
                }
                if (uvFlag && !b.GetFlag(PmxBone.BoneFlags.Visible))
                {
                    continue;
                }
                PmxJoint joint = new PmxJoint();
                joint.Name = b.Name;
                joint.Position = b.Position;
                float d = PEPlugin.SDX.Q.DegToRad(10f);
                joint.Limit_AngleHigh = new Vector3(d, d, d);
                joint.Limit_AngleLow = -joint.Limit_AngleHigh;
                pmx.JointList.Add(joint);
            }
        }
    }
}
