/*
 * Provides static editing helpers for a PMX model whose FaceList is one flat list of vertex
 * indices, three per triangle, divided into consecutive material blocks whose lengths are each
 * material's FaceCount. The material helpers find a block's start by summing the FaceCounts before
 * it. The face and vertex lookups use dictionaries as sets to map between FaceList positions,
 * vertices and materials. SplitMaterial and both SwapMaterial overloads rewrite FaceList and
 * MaterialList together, so each block keeps lining up with its material. The morph helpers apply
 * a vertex or UV morph at a rate, derive offsets from two vertex lists, split a morph by a vertex
 * set and join morphs into the lowest-indexed one, keeping node elements in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PmxLib;
using SlimDX;

namespace PmxEditor
{
	using Vec2 = SlimDX.Vector2;
	using Vec3 = SlimDX.Vector3;
	using Vec4 = SlimDX.Vector4;

    /// <summary>
    /// 一般的な編集を行うメソッドをまとめたクラス
    /// </summary>
    static partial class CE
    {
		#region Material
		/// <summary>
		/// 設定されているマテリアルから、マテリアルのフェイスの開始位置と個数を取得する。
		/// </summary>
		/// <param name="materialList">マテリアルリスト。</param>
		/// <param name="materialIndex">マテリアル番号。</param>
		/// <param name="st">取得したフェイスの開始位置。</param>
		/// <param name="len">取得したマテリアルのフェイスの個数。</param>
		public static void GetFaceRange_Material(
			List<PmxMaterial> materialList, int materialIndex, out int st, out int len)
		{
			// The start is the sum of FaceCount over the preceding materials. FaceCount counts
			// FaceList entries, so st and len index FaceList directly. Example: FaceCounts [6, 9,
			// 3] and materialIndex 2 give st = 9 + 6 = 15 and len = 3. materialIndex must be
			// within the list. An empty list leaves st at -1 and len at 0.
			st = -1;
			len = 0;
			if (materialList.Count <= 0)
			{
				return;
			}

			if (materialIndex == 0)
			{
				st = 0;
			}
			else
			{
				int tmp = 0;
				// The pre-decrement walks i from materialIndex - 1 down to 0, so only the
				// materials before the target are summed.
				for (int i = materialIndex; --i >= 0; )
				{
					tmp += materialList[i].FaceCount;
				}
				st = tmp;
			}

			len = materialList[materialIndex].FaceCount;
		}
		/// <summary>
		/// リセットされたマテリアルで、マテリアルのフェイスのインデックスリストを取得する。
		/// </summary>
		/// <param name="materialList">マテリアルリスト。</param>
		/// <param name="materialIndex">マテリアル番号。</param>
		/// <param name="st">取得したフェイスの開始位置。</param>
		/// <param name="len">取得したマテリアルのフェイスの個数。</param>
		/// <returns>フェイスインデックスのリストを返す。</returns>
		public static List<int> GetFaceIndex_Material(
			List<PmxMaterial> materialList, int materialIndex, out int st, out int len)
		{
			List<int> lst = new List<int>();
			st = 0;
			len = 0;
			GetFaceRange_Material(materialList, materialIndex, out st, out len);


			// Produces the consecutive FaceList positions st through st + len - 1. With an empty
			// material list len is 0, so the result is empty.
			for (int i = 0; i < len; i++)
			{
				// 1要素ずつ追加
				lst.Add(i + st);
			}

			return lst;
		}

		/// <summary>
		/// リセットされたマテリアルで、マテリアルのフェイスのインデックスリストを取得する。
		/// </summary>
		/// <param name="materialList">マテリアルリスト。</param>
		/// <param name="materialIndex">マテリアル番号。</param>
		/// <returns>フェイスインデックスのリストを返す。</returns>
		public static List<int> GetFaceIndex_Material(
			List<PmxMaterial> materialList, int materialIndex)
		{
			// オーバーロードのためだけの関数
			int tmp, tmp2;
			return GetFaceIndex_Material(materialList, materialIndex, out tmp, out tmp2);
		}

		/// <summary>
		/// マテリアルのインデックスからフェイスのインデックスを引くための配列
		/// </summary>
		/// <param name="pmx">モデル。</param>
		/// <returns>結果の配列。</returns>
		public static int[] GetMaterialIndex_FaceTable(Pmx pmx)
		{
			// Maps each FaceList position to the material that draws it by adding i FaceCount
			// times, in material order. Example: FaceCounts [3, 6] give [0,0,0,1,1,1,1,1,1]. The
			// length follows the summed FaceCount, not FaceList.Count.
			List<int> map = new List<int>(pmx.FaceList.Count);
			for (int i = 0; i < pmx.MaterialList.Count; i++)
			{
				PmxMaterial mat = pmx.MaterialList[i];
				for (int n = 0; n < mat.FaceCount; n++)
				{
					map.Add(i);
				}
			}
			return map.ToArray();
		}

		/// <summary>
		/// Builds the same mapping as GetMaterialIndex_FaceTable, but into an array sized
		/// FaceList.Count. Positions beyond the summed FaceCount stay 0, and a sum larger than
		/// FaceList.Count throws IndexOutOfRangeException. GetMaterialToVertexIndexTable reads this
		/// array.
		/// </summary>
		public static int[] GetFaceMaterialMap(Pmx pmx)
		{
			int[] list = new int[pmx.FaceList.Count];
			int num = 0;
			for (int i = 0; i < pmx.MaterialList.Count; i++)
			{
				PmxMaterial mat = pmx.MaterialList[i];
				for (int j = 0; j < mat.FaceCount; j++)
				{
					list[num++] = i;
				}
			}
			return list;
		}

		/// <summary>
		/// フェイス番号リストから、マテリアル番号リストへ変換する。重複はしない。
		/// </summary>
		/// <param name="faces">指定台象のフェイス番号リスト</param>
		/// <returns>重複しないマテリアル番号のリストを返す。</returns>
		public static int[] GetMaterialIndexFromFaces(Pmx pmx, int[] faces)
		{
			// Records the start position of every material, then places each requested face
			// position into the range from one start up to the next.
			int materialCount = pmx.MaterialList.Count;
			List<int> indexTable = new List<int>(materialCount);
			int tmp = 0;
			for (int i = 0; i < materialCount; i++)
			{
				int matSt;
				// tmp is overwritten on every pass, so after the loop it holds the last material's
				// FaceCount. The final range check uses it because the last material has no
				// following start to bound its range.
				GetFaceIndex_Material(pmx.MaterialList, i, out matSt, out tmp);
				indexTable.Add(matSt);
			}

			Dictionary<int, int> indexUsed = new Dictionary<int, int>(materialCount);

			for (int i = 0; i < faces.Length; i++)
			{
				int faceIndex = faces[i];
				// A position that falls outside every range keeps -1 and is ignored.
				int matIndex = -1;
				// 線形に検索
				for (int mi = 0; mi < indexTable.Count - 1; mi++)
				{
					// The ranges are disjoint, so at most one material matches even though the
					// loop does not stop early. A zero-length material has an empty range and
					// never matches. Example: starts [0, 6, 15] and position 7 give material 1.
					if (indexTable[mi] <= faceIndex && faceIndex < indexTable[mi + 1])
					{
						matIndex = mi;
					}
				}
				// 最後のだけここでやる
				int matLastIndex = indexTable.Count - 1;
				if (indexTable[matLastIndex] <= faceIndex && faceIndex < indexTable[matLastIndex] + tmp)
				{
					matIndex = matLastIndex;
				}

				// The dictionary acts as a set, so each material appears at most once in the
				// result.
				if (matIndex >= 0 && !indexUsed.ContainsKey(matIndex))
				{
					indexUsed.Add(matIndex, 0);
				}
			}

			return indexUsed.Keys.ToArray();
		}
		#endregion

		#region Face
		/// <summary>
		/// 指定されたフェイスに登場する頂点を取得する。
		/// </summary>
		/// <param name="faceList">フェイスリスト。</param>
		/// <param name="faceIndexList">フェイスインデックス。</param>
		/// <returns>取得した重複の無い頂点一覧を返す。</returns>
		public static List<int> GetVertexIndex_Face(List<int> faceList, List<int> faceIndexList)
        {
            // faceIndexList holds positions into faceList. Each position is resolved to the vertex
            // stored there, repeats are dropped through tbl, and the result is sorted ascending.
            // Example: faceList [4, 2, 4] with positions [0, 1, 2] gives [2, 4].
            int faceIndexCount = faceIndexList.Count;
            List<int> lst = new List<int>(faceIndexCount);
            Dictionary<int, int> tbl = new Dictionary<int, int>(faceIndexCount);

            for (int i = 0; i < faceIndexCount; i++)
            {
                int vertex = faceList[faceIndexList[i]];
                if (!tbl.ContainsKey(vertex))
                {
                    lst.Add(vertex);
                    tbl.Add(vertex, 0);
                }
            }
            lst.Sort();
            return lst;
        }

		/// <summary>
		/// 頂点インデックスリストから、その頂点だけでできた面のリストを取得する。
		/// </summary>
		/// <param name="pmx">対象モデル</param>
		/// <param name="vertex">頂点のインデックス値。</param>
		/// <returns>重複のないフェイスの配列を返す。</returns>
		public static int[] GetFaceIndex_Vertex(Pmx pmx, int[] vertex)
		{
			// Keeps only triangles whose three vertices are all in the set, returning the three
			// FaceList positions of each. FaceList is read three entries at a time, so its length
			// is taken to be a multiple of three.
			Dictionary<int, int> vertexList = CP.ArrayToTable(vertex);
			List<int> list = new List<int>(pmx.FaceList.Count);
			for (int i = 0; i < pmx.FaceList.Count; i += 3)
			{
				if (vertexList.ContainsKey(pmx.FaceList[i + 0])
					&& vertexList.ContainsKey(pmx.FaceList[i + 1])
					&& vertexList.ContainsKey(pmx.FaceList[i + 2]))
				{
					list.Add(i + 0);
					list.Add(i + 1);
					list.Add(i + 2);
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// 指定された頂点の一部をもつフェイスのインデックスを取得する。
		/// </summary>
		/// <param name="pmx">対象モデル。</param>
		/// <param name="vertex">物体の頂点インデックス。</param>
		/// <returns>重複のないフェイスインデックスの配列を返す。</returns>
		public static int[] GetFaceIndex_VertexFragment(Pmx pmx, int[] vertex)
		{
			// Works per entry rather than per triangle: any FaceList position whose vertex is in
			// the set is returned on its own, so a triangle can appear only in part. A repeated
			// value in vertex makes Dictionary.Add throw.
			Dictionary<int, int> vertexList = new Dictionary<int, int>(vertex.Length);
			for (int i = 0; i < vertex.Length; i++)
			{
				vertexList.Add(vertex[i], 0);
			}
			Dictionary<int, int> faceList = new Dictionary<int, int>(pmx.FaceList.Count);
			for (int i = 0; i < pmx.FaceList.Count; i++)
			{
				if (vertexList.ContainsKey(pmx.FaceList[i]) && !faceList.ContainsKey(i))
				{
					faceList.Add(i, 0);
				}
			}
			return faceList.Keys.ToArray();
		}

		/// <summary>
		/// 指定した頂点を持っている三角インデックスを取得する。
		/// </summary>
		/// <param name="pmx">モデルデータ。</param>
		/// <param name="vertex">頂点配列。</param>
		/// <returns>指定された頂点を持っていた三角形インデックスの配列を返す。</returns>
		public static int[] GetTriFaceIndex_VertexFragment(Pmx pmx, int[] vertex)
		{
			// Looser than GetFaceIndex_Vertex: a triangle qualifies when any one of its three
			// vertices is in the set, and then all three of its positions are returned.
			Dictionary<int, int> vertexList = CP.ArrayToTable(vertex);
			List<int> list = new List<int>(pmx.FaceList.Count);
			for (int i = 0; i < pmx.FaceList.Count; i += 3)
			{
				if (vertexList.ContainsKey(pmx.FaceList[i]) || vertexList.ContainsKey(pmx.FaceList[i + 1])
					|| vertexList.ContainsKey(pmx.FaceList[i + 2]))
				{
					list.Add(i + 0);
					list.Add(i + 1);
					list.Add(i + 2);
				}
			}
			return list.ToArray();
		}
		#endregion

		#region コンポーネント同士のExist比較

		/// <summary>
		/// 指定された頂点番号リストをもとに、指定したリストに、頂点存在フラグを立てたものと立てていないもの台作る。
		/// </summary>
		public static bool[] IsExistVertex_InList(
			List<int> vertexList, int[] vertexIndex, bool faceFlag)
		{
			// A repeated vertex index makes vertexTable.Add throw, so vertexIndex must hold
			// distinct values. Only key membership is read below; the stored array position is
			// not.
			Dictionary<int, int> vertexTable = new Dictionary<int, int>(vertexIndex.Length);
			for (int i = 0; i < vertexIndex.Length; i++)
			{
				vertexTable.Add(vertexIndex[i], i);
			}

			int lstLen = vertexList.Count;

			bool[] existList = new bool[lstLen];

			if (faceFlag)
			{
				// With faceFlag, vertexList is read as triangles. A triangle is flagged only when
				// all three vertices are in the table, and that flag is copied to its three
				// entries. n = lstLen - 2 stops before a partial triangle; e.g. lstLen 7 visits i
				// = 0 and 3, leaving entry 6 false.
				for (int i = 0, n = lstLen - 2; i < n; i += 3)
				{
					bool flag = false;
					if (vertexTable.ContainsKey(vertexList[i])
						&& vertexTable.ContainsKey(vertexList[i + 1])
						&& vertexTable.ContainsKey(vertexList[i + 2]))
					{
						flag = true;
					}
					existList[i] = flag;
					existList[i + 1] = flag;
					existList[i + 2] = flag;
				}
			}
			else
			{
				// Without faceFlag, each entry is flagged on its own vertex.
				for (int i = 0; i < lstLen; i++)
				{
					if (vertexTable.ContainsKey(vertexList[i]))
					{
						existList[i] = true;
					}
					else
					{
						existList[i] = false;
					}
				}
			}

			return existList;
		}



		/// <summary>
		/// 指定された材質が描く頂点のリストを作る。重複は無い。
		/// </summary>
		/// <param name="pmx">操作対象。</param>
		/// <param name="materialIndex">材質番号。</param>
		/// <returns>重複のない頂点番号リストを返す。</returns>
		public static Dictionary<int, int> GetMaterialToVertexIndexTable(Pmx pmx, int[] materialIndex = null)
		{
			// When materialIndex is null every material is selected. Repeated material numbers are
			// added only once.
			Dictionary<int, int> materialList = new Dictionary<int, int>(pmx.MaterialList.Count);
			if (materialIndex == null)
			{
				for (int i = 0; i < pmx.MaterialList.Count; i++)
				{
					materialList.Add(i, 0);
				}
			}
			else
			{
				for (int i = 0; i < materialIndex.Length; i++)
				{
					int mi = materialIndex[i];
					if (!materialList.ContainsKey(mi))
					{
						materialList.Add(mi, 0);
					}
				}
			}

			// map gives the material of every FaceList position, so a single pass over FaceList
			// collects each vertex drawn by a selected material. The result is a set: the keys are
			// vertex indices and every value is 0.
			int[] map = GetFaceMaterialMap(pmx);

			Dictionary<int, int> vertexList = new Dictionary<int, int>(pmx.VertexList.Count);
			for (int i = 0; i < pmx.FaceList.Count; i++)
			{
				if (materialList.ContainsKey(map[i]))
				{
					int vertex = pmx.FaceList[i];
					if (!vertexList.ContainsKey(vertex))
					{
						vertexList.Add(vertex, 0);
					}
				}
			}


			return vertexList;
		}

		/// <summary>
		/// 材質ごとに、その材質が描く頂点のリストを作る。重複は無い。
		/// </summary>
		/// <param name="pmx">操作対象。</param>
		/// <returns>材質ごとの重複のない頂点番号リストを返す。</returns>
		public static Dictionary<int,int>[] GetMaterialToVertexIndexTables(Pmx pmx)
		{
			Dictionary<int, int>[] materialList = new Dictionary<int, int>[pmx.MaterialList.Count];

			// faceIndex runs across all materials in order, so each material consumes the next
			// FaceCount entries of FaceList. The same vertex can appear in several materials'
			// tables.
			int faceIndex = 0;
			for (int i = 0; i < materialList.Length; i++)
			{
				int faceCount = pmx.MaterialList[i].FaceCount;
				materialList[i] = new Dictionary<int, int>(faceCount);
				for (int j = 0; j < faceCount; j++)
				{
					int vert = pmx.FaceList[faceIndex];
					if (!materialList[i].ContainsKey(vert))
					{
						materialList[i].Add(vert, 0);
					}
					faceIndex++;
				}
			}
			return materialList;
		}
		#endregion






		/// <summary>
		/// マテリアルを別のマテリアルに分割する
		/// </summary>
		public static bool SplitMaterial(Pmx pmx, int materialIndex, int[] vertexIndex)
		{
			// フェイスのインデックスリストを取得
			int st, len;
			// Copies the material's slice of FaceList and partitions it by triangle. Triangles
			// whose three vertices are all in vertexIndex move to a new material placed right
			// after the original.
			GetFaceRange_Material(pmx.MaterialList, materialIndex, out st, out len);

			// フェイスのインデックスリストを作る
			List<int> fst = new List<int>(len);
			for (int i = 0; i < len; i++)
			{
				fst.Add(pmx.FaceList[i + st]);
			}


			// その材質がある頂点を含んでいるかどうか
			bool[] isFace = IsExistVertex_InList(fst, vertexIndex, true);

			List<int> stayFace = new List<int>(len);
			List<int> removeFace = new List<int>(len);

			// isFace has one flag per entry, and a triangle's three flags are equal, so whole
			// triangles go to one side together and each side keeps its entries in triangle order.
			len = isFace.Length;
			for (int i = 0; i < len; i++)
			{
				if (isFace[i])
				{
					removeFace.Add(fst[i]);
				}
				else
				{
					stayFace.Add(fst[i]);
				}
			}

			// When no triangle matches, the model is left unchanged and false is returned.
			if (removeFace.Count <= 0)
			{
				return false;
			}

			// 分離成功

			// 分離
			len = stayFace.Count;
			// Rewrites the same slice in place, kept triangles first and moved ones after. The
			// slice's total length and every other material's range stay the same. Example: for a
			// 9-entry slice with one triangle moving, positions st to st+5 are kept and st+6 to
			// st+8 are moved.
			for (int i = 0; i < len; i++)
			{
				pmx.FaceList[i + st] = stayFace[i];
			}

			st += len;
			len = removeFace.Count;
			for (int i = 0; i < len; i++)
			{
				pmx.FaceList[i + st] = removeFace[i];
			}

			// マテリアルをコピーして、新規に追加する
			PmxMaterial target = pmx.MaterialList[materialIndex];
			// The new material copies the original and takes the moved entries' count. Inserting
			// it at materialIndex + 1 matches the slice order just written. Every later material
			// shifts up by one index; this method adjusts no other reference to material indices.
			PmxMaterial after = new PmxMaterial(target, false);
			target.FaceCount = stayFace.Count;
			after.FaceCount = removeFace.Count;
			pmx.MaterialList.Insert(materialIndex + 1, after);


			return true;
		}


		/// <summary>
		/// フェイスの連続した塊の並びを入れ替える
		/// </summary>
		public static void SwapMaterial(Pmx pmx, int materialIndex, bool up)
		{
			// Up	: 登場順が速くなるように
			// Down	: 登場順が遅くなるように

			int mCount = pmx.MaterialList.Count;
			// An out-of-range index does nothing, and so does moving the first material up or the
			// last material down.
			if (materialIndex < 0 || mCount <= materialIndex)
			{
				return;
			}

			if (up && materialIndex <= 0)
			{
				return;
			}
			else if (!up && materialIndex >= mCount - 1)
			{
				return;
			}

			int swapIndex = materialIndex + (up ? -1 : +1);


			// materialIndex と swapIndex をもとにして、Fixedなインデックスリストを作る
			int st1, len1;
			int st2, len2;

			// Gets the start and length of both adjacent blocks.
			GetFaceIndex_Material(pmx.MaterialList, materialIndex, out st1, out len1);
			GetFaceIndex_Material(pmx.MaterialList, swapIndex, out st2, out len2);

			// After this exchange st1 and len1 describe the block that comes earlier in FaceList,
			// whichever direction was asked for. Because the blocks are adjacent, st2 = st1 +
			// len1.
			if (st1 > st2) // stは1よりも2のほうが大きい
			{
				int tmp = st1;
				st1 = st2;
				st2 = tmp;

				tmp = len1;
				len1 = len2;
				len2 = tmp;
			}


			// 入れ替える前の1と2の面群を変数に格納する
			List<int> fst1 = new List<int>(len1);
			for (int i = 0; i < len1; i++)
			{
				fst1.Add(pmx.FaceList[i + st1]);
			}

			List<int> fst2 = new List<int>(len2);
			for (int i = 0; i < len2; i++)
			{
				fst2.Add(pmx.FaceList[i + st2]);
			}

			// 2を先に入れ替える
			for (int i = 0; i < len2; i++)
			{
				// The later block is written from the earlier block's start, and the earlier block
				// follows it. Example: st1 0, len1 6, st2 6, len2 3 put old entries 6..8 at 0..2
				// and old entries 0..5 at 3..8. Both blocks were copied out first, so the
				// overlapping writes lose nothing.
				pmx.FaceList[i + st1] = fst2[i];
			}

			st2 = st1 + len2; // この計算して入れ替えた時の2は、もともとの1の始点からlen2個分になる

			// 1を入れ替える
			for (int i = 0; i < len1; i++)
			{
				pmx.FaceList[i + st2] = fst1[i];
			}

			// 材質そのものを入れ替える
			PmxMaterial pmd = pmx.MaterialList[materialIndex];
			// Exchanging the material objects keeps each FaceCount paired with its faces.
			pmx.MaterialList[materialIndex] = pmx.MaterialList[swapIndex];
			pmx.MaterialList[swapIndex] = pmd;
			
		}


		/// <summary>
		/// 指定された材質分のリストを作成する。
		/// </summary>
		public static List<int[]> CreateMaterialFaces(Pmx pmx)
		{
			// Splits FaceList into one copied array per material by walking FaceCount in order.
			// The summed FaceCount must not exceed FaceList.Count.
			List<int[]> lst = new List<int[]>(pmx.MaterialList.Count);
			int index = 0;
			for (int i = 0; i < pmx.MaterialList.Count; i++)
			{
				int mfct = pmx.MaterialList[i].FaceCount;
				int[] face = new int[mfct];
				for (int j = 0; j < mfct; j++)
				{
					face[j] = pmx.FaceList[index + j];
				}
				lst.Add(face);

				index += mfct;
			}
			return lst;
		}

		/// <summary>
		/// 材質ブロックの入れ換え
		/// </summary>
		/// <param name="pmx">対象モデル</param>
		/// <param name="ix1">材質インデックス1</param>
		/// <param name="ix2">材質インデックス2</param>
		public static void SwapMaterial(PmxS pmx, int ix1, int ix2)
		{
			// Swaps any two materials, not only neighbours, by rebuilding FaceList from the
			// per-material blocks in permuted order. Fewer than two materials, or either index out
			// of range, does nothing.
			if (pmx.MaterialList.Count <= 1)
			{
				return;
			}

			if (!CP.InRange(pmx.MaterialList, ix1))
			{
				return;
			}

			if (!CP.InRange(pmx.MaterialList, ix2))
			{
				return;
			}

			// 材質ブロックリストの作成
			List<int[]> fList = CreateMaterialFaces(pmx);

			// list is the identity order with ix1 and ix2 exchanged; ix1 == ix2 leaves it
			// unchanged. Example: 4 materials with ix1 1 and ix2 3 give the block order 0, 3, 2,
			// 1.
			int[] list = new int[pmx.MaterialList.Count];
			for (int i = 0; i < list.Length; i++)
			{
				list[i] = i;
			}
			list[ix1] = ix2;
			list[ix2] = ix1;

			// 入れ替える
			pmx.FaceList.Clear();
			for (int i = 0; i < list.Length; i++)
			{
				pmx.FaceList.AddRange(fList[list[i]]);
			}

			// 材質番号を影響を受けるものを修正する

			// 入れ替えたインデックスがfromに来るものを修正する
			MaterialIndexAdjust.AutoAdjustMaterialIndex_Swap(pmx, ix1, ix2);

			// 材質を入れ替える
			PmxMaterial mat = pmx.MaterialList[ix1];
			pmx.MaterialList[ix1] = pmx.MaterialList[ix2];
			pmx.MaterialList[ix2] = mat;

		}

        #region モーフ
        /// <summary>
        /// 頂点モーフ、UVモーフの分を元のリストに反映させる。
        /// </summary>
        /// <param name="pmx">モデルデータ。</param>
        /// <param name="morphIndex">モーフ配列。</param>
        /// <param name="rate">反映率</param>
        /// <returns>更新された頂点のリスト。</returns>
        public static List<PmxVertex> UpdateVertex_MorphState(Pmx pmx, int morphIndex, float rate, bool update)
        {
            if (pmx.MorphList.Count < 0)
            {
                return null;
            }

            // morphIndex must be within MorphList. Morphs other than the vertex and UV kinds
            // return null.
            PmxMorph mor = pmx.MorphList[morphIndex];
            if (!mor.IsVertex && !mor.IsUV)
            {
                return null;
            }
            List<PmxVertex> workVertex = null;
            // With update, offsets go straight into pmx.VertexList and that list is returned.
            // Otherwise they go into the list that CP.CloneList returns.
            if (update)
            {
                workVertex = pmx.VertexList;
            }
            else
            {
                workVertex = CP.CloneList(pmx.VertexList);
            }

            int offsetCount = mor.OffsetList.Count;
            // Each offset is scaled by rate before it is added; rate 0.5 with offset (2, 0, 0)
            // moves the vertex by (1, 0, 0). An offset that does not cast to the expected type is
            // skipped.
            for (int i = 0; i < offsetCount; i++)
            {
                switch (mor.Kind)
                {
					case PmxMorph.OffsetKind.Vertex:
						
						PmxVertexMorph veMor = mor.OffsetList[i] as PmxVertexMorph;
						
						if (veMor == null)
						{
							continue;
						}

						workVertex[veMor.Index].Position += veMor.Offset * rate;
						break;

                    case PmxMorph.OffsetKind.UV:

						PmxUVMorph uvMor = mor.OffsetList[i] as PmxUVMorph;

						if (uvMor == null)
						{
							continue;
						}
						// UV morphs store a four-component offset, but only X and Y apply to the
						// two-component base UV.
						var offset = uvMor.Offset * rate;

						workVertex[uvMor.Index].UV += new Vec2(offset.X, offset.Y);

                        break;
                    case PmxMorph.OffsetKind.UVA1:
                        PmxUVMorph uva1 = mor.OffsetList[i] as PmxUVMorph;
						
						if (uva1 == null)
						{
							continue;
						}

                        // The UVA1 to UVA4 kinds add the full four-component offset to UVA[0]
                        // through UVA[3].
                        workVertex[uva1.Index].UVA[0] += uva1.Offset * rate;
                        break;
                    case PmxMorph.OffsetKind.UVA2:

						PmxUVMorph uva2 = mor.OffsetList[i] as PmxUVMorph;
						
						if (uva2 == null)
						{
							continue;
						}

						workVertex[uva2.Index].UVA[1] += uva2.Offset * rate;
                        break;
                    case PmxMorph.OffsetKind.UVA3:

						PmxUVMorph uva3 = mor.OffsetList[i] as PmxUVMorph;
						
						if (uva3 == null)
						{
							continue;
						}

						workVertex[uva3.Index].UVA[2] += uva3.Offset * rate;
                        break;
                    case PmxMorph.OffsetKind.UVA4:

						PmxUVMorph uva4 = mor.OffsetList[i] as PmxUVMorph;
						
						if (uva4 == null)
						{
							continue;
						}

						workVertex[uva4.Index].UVA[3] += uva4.Offset * rate;
                        break;

                    default:
                        break;
                }
            }
            return workVertex;

        }


        public static List<PmxVertexMorph> GetVertexMorph_DifferVertex(List<PmxVertex> vertexList1, List<PmxVertex> vertexList2,
            float limitValue)
        {
            // Compares positions index by index up to the shorter list. A vertex gets the offset
            // v2 - v1 when any axis differs by strictly more than limitValue. Example: limitValue
            // 0.001 and difference (0.0005, 0.002, 0); Y exceeds the limit, so the whole vector is
            // stored. Adding these offsets to vertexList1 gives vertexList2's positions.
            int vertexCount = Math.Min(vertexList1.Count, vertexList2.Count);
            
            List<PmxVertexMorph> list = new List<PmxVertexMorph>(vertexCount);

            for (int i = 0; i < vertexCount; i++)
            {
                PmxVertex v1 = vertexList1[i];
                PmxVertex v2 = vertexList2[i];

                float offsetX = v2.Position.X - v1.Position.X;
                float offsetY = v2.Position.Y - v1.Position.Y;
                float offsetZ = v2.Position.Z - v1.Position.Z;
                

                if (Math.Abs(offsetX) > limitValue || Math.Abs(offsetY) > limitValue || Math.Abs(offsetZ) > limitValue)
                {
                    Vec3 offset = new Vec3(offsetX, offsetY, offsetZ);

                    PmxVertexMorph morph = new PmxVertexMorph(i, offset);

                    list.Add(morph);
                }

            }

            return list;
        }

        public static List<PmxUVMorph> GetUVMorph_DifferVertex(List<PmxVertex> vertexList1, List<PmxVertex> vertexList2,
            int uv, float limitValue)
        {
            int vertexCount = Math.Min(vertexList1.Count, vertexList2.Count);

            List<PmxUVMorph> list = new List<PmxUVMorph>(vertexCount);

            // uv 0 compares the base UV and stores Z and W as 0. uv 1 to 4 compare UVA[uv - 1]
            // across all four components. Any other uv leaves the difference at zero, so with a
            // non-negative limitValue nothing is added.
            if (uv == 0)
            {
                for (int i = 0; i < vertexCount; i++)
                {
                    PmxVertex v1 = vertexList1[i];
                    PmxVertex v2 = vertexList2[i];

                    SlimDX.Vector2 UVOffset = v2.UV - v1.UV;

                    if (Math.Abs(UVOffset.X) > limitValue || Math.Abs(UVOffset.Y) > limitValue)
                    {
                        list.Add(new PmxUVMorph()
                        {
                            Index = i,
							Offset = new Vec4(UVOffset.X, UVOffset.Y, 0, 0),
                        });
                    }

                }
            }
            else
            {
                for (int i = 0; i < vertexCount; i++)
                {
                    PmxVertex v1 = vertexList1[i];
                    PmxVertex v2 = vertexList2[i];

                    Vec4 UVOffset = Vec4.Zero;

                    switch (uv)
                    {
                        case 1: UVOffset = v2.UVA[0] - v1.UVA[0]; break;
                        case 2: UVOffset = v2.UVA[1] - v1.UVA[1]; break;
                        case 3: UVOffset = v2.UVA[2] - v1.UVA[2]; break;
                        case 4: UVOffset = v2.UVA[3] - v1.UVA[3]; break;
                    }

                    if (Math.Abs(UVOffset.X) > limitValue || Math.Abs(UVOffset.Y) > limitValue ||
                        Math.Abs(UVOffset.Z) > limitValue || Math.Abs(UVOffset.W) > limitValue)
                    {
                        list.Add(new PmxUVMorph()
                        {
                            Index = i,
							Offset = UVOffset,
                        });
                    }

                }
            }
            return list;
        }

        #endregion





        /// <summary>
        /// 指定したbone枠要素を持っているノードを検索する。
        /// </summary>
        /// <param name="pmx">PMXモデル</param>
        /// <param name="boneIndex">調べるインデックス</param>
        /// <param name="elx">見つかった時の枠要素番号</param>
        /// <returns>見つかったらそのノードを返す。見つからない場合はnullを返す。</returns>
        public static PmxNode FindBoneNode(Pmx pmx, int boneIndex, out int elx)
        {
            // Returns the first match in node order, then element order, so later nodes holding
            // the same bone are not found. When nothing matches, it returns null with elx at -1.
            PmxNode nd = null;
            elx = -1;
            for (int i = 0; i < pmx.NodeList.Count; i++)
            {
                PmxNode node = pmx.NodeList[i];
                for (int j = 0; j < node.ElementList.Count; j++)
                {
                    PmxNode.NodeElement element = node.ElementList[j];
                    if (element.ElementType == PmxNode.ElementType.Bone && element.Index == boneIndex)
                    {
                        elx = j;
                        nd = node;
                        return nd;
                    }
                }
            }
            return nd;
        }

        /// <summary>
        /// 指定したmorph枠要素を持っているノードを検索する。
        /// </summary>
        /// <param name="pmx">PMXモデル</param>
        /// <param name="morphIndex">調べるインデックス</param>
        /// <param name="elx">見つかった時の枠要素番号</param>
        /// <returns>見つかったらそのノードを返す。見つからない場合はnullを返す。</returns>
        public static PmxNode FindMorphNode(Pmx pmx, int morphIndex, out int elx)
        {
            // Uses the same first-match search as FindBoneNode, for morph elements.
            PmxNode nd = null;
            elx = -1;
            for (int i = 0; i < pmx.NodeList.Count; i++)
            {
                PmxNode node = pmx.NodeList[i];
                for (int j = 0; j < node.ElementList.Count; j++)
                {
                    PmxNode.NodeElement element = node.ElementList[j];
                    if (element.ElementType == PmxNode.ElementType.Morph && element.Index == morphIndex)
                    {
                        elx = j;
                        nd = node;
                        return nd;
                    }
                }
            }
            return nd;
        }


        /// <summary>
        /// モーフを、指定された頂点リストを持つモーフと、持たないモーフで分離する。
        /// </summary>
        /// <param name="ix">指定された対象のモーフ。</param>
        /// <param name="vertexIndex">分離指定に指定される指定頂点。</param>
        public static bool SplitMorphFromVertex(PmxS pmx, int ix, int[] vertexIndex)
        {
            // Splits one vertex or UV morph into two morphs with the same settings. Offsets whose
            // vertex is in vertexIndex go to one morph, the rest to the other, and the pair
            // replaces the original at ix.
            if (ix < 0 || ix >= pmx.MorphList.Count)
                return false;

            var morphList = pmx.MorphList;
            PmxMorph targetMorph = morphList[ix];
            if (!targetMorph.IsVertex && !targetMorph.IsUV)
                return false;

            // 分離先のモーフをつくる
            PmxMorph dstMorphNon = new PmxMorph(targetMorph, false);
            dstMorphNon.OffsetList.Clear();

            // 分離先のモーフをつくる
            PmxMorph dstMorphHas = new PmxMorph(targetMorph, false);
            dstMorphHas.OffsetList.Clear();

            // 指定された頂点リストをテーブル化
            int vertexCount = vertexIndex.Length;
            // Repeated vertex indices are tolerated; only the first occurrence is stored.
            Dictionary<int, int> vert2IndexTable = new Dictionary<int, int>(vertexCount);
            for (int i = 0; i < vertexCount; i++)
            {
                int vertex = vertexIndex[i];
                if (!vert2IndexTable.ContainsKey(vertex))
                {
                    vert2IndexTable.Add(vertex, i);
                }
            }

            vertexCount = targetMorph.OffsetList.Count;
            for (int i = 0; i < vertexCount; i++)
            {
                // Each offset is either a vertex offset or, for a UV morph, a UV offset.
                PmxVertexMorph targetOffset = targetMorph.OffsetList[i] as PmxVertexMorph;
                PmxUVMorph targetUV = targetMorph.OffsetList[i] as PmxUVMorph;
                // A non-vertex offset is read through targetUV, so each offset must be one of the
                // two types the kind check above allows.
                int offsetIndex = targetOffset != null ? targetOffset.Index : targetUV.Index;

                if (vert2IndexTable.ContainsKey(offsetIndex))
                {
                    // 含んでいるほうに入れる
                    AddOffsetCopy(dstMorphHas, targetOffset, targetUV);
                }
                else
                {
                    // 含んでいないほうに入れる
                    AddOffsetCopy(dstMorphNon, targetOffset, targetUV);
                }
            }

            // 含んでいるほうが0の場合は分離しない
            if (dstMorphHas.OffsetList.Count <= 0)
                return false;

            // リストに登録
            morphList.Insert(ix + 1, dstMorphHas);
            // Has is inserted first, then Non is inserted in front of it, then the original is
            // removed, leaving Non at ix and Has at ix + 1. Example: [A, B, C] with ix 1 becomes
            // [A, B, Has, C], then [A, B, Non, Has, C], then [A, Non, Has, C]. Non is inserted
            // even when it holds no offsets.
            morphList.Insert(ix + 1, dstMorphNon);
            morphList.RemoveAt(ix); // 古い奴を削除する


            // モーフが増えた時のインデックスの自動調整を行う
            MorphIndexAdjust.AutoAdjustMorphIndex(pmx, MorphEditType.Add, ix + 1);

            // 枠にも登録する
            int elx;
            // The node element that referred to ix now points at Non. A copy pointing at ix + 1 is
            // inserted right after it, so Has sits next to Non. Only the first node found gets the
            // copy.
            PmxNode nd = FindMorphNode(pmx, ix, out elx);
            if (nd != null && elx >= 0)
            {
                PmxNode.NodeElement el = new PmxNode.NodeElement(nd.ElementList[elx]);
                el.Index = ix + 1;
                nd.ElementList.Insert(elx + 1, el);
            }
            return true;
        }

        /// <summary>
        /// Copies whichever offset is set through its copy constructor; uv is used when v is null.
        /// </summary>
        private static void AddOffsetCopy(PmxMorph dst, PmxVertexMorph v, PmxUVMorph uv)
        {
            if (v != null)
            {
                dst.OffsetList.Add(new PmxVertexMorph(v));
            }
            else
            {
                dst.OffsetList.Add(new PmxUVMorph(uv));
            }
        }

        /// <summary>
        /// 指定された二つのモーフに同一の頂点参照があるかどうかを比較する
        /// </summary>
        /// <param name="index1">モーフ1のインデックス</param>
        /// <param name="index2">モーフ2のインデックス</param>
        /// <returns>同じ頂点を参照しているかどうか</returns>
        public static bool ContainsSameSkinVertex(List<PmxMorph> morphList, int index1, int index2)
        {
            // Collects m1's vertex indices into a set and reports whether any offset of m2 uses
            // one of them. Both morphs' offsets are read as PmxVertexMorph. A vertex repeated
            // within m1 makes Dictionary.Add throw.
            bool ret = false;
			PmxMorph m1 = morphList[index1];
			PmxMorph m2 = morphList[index2];

            int count = m1.OffsetList.Count;
            Dictionary<int, int> list = new Dictionary<int, int>(count);
            for (int i = 0; i < count; i++)
            {
                list.Add((m1.OffsetList[i] as PmxVertexMorph).Index, 0);
            }

            count = m2.OffsetList.Count;
            for (int i = 0; i < count; i++)
            {
				if (list.ContainsKey((m2.OffsetList[i] as PmxVertexMorph).Index))
				{
					ret = true;
					// The first shared vertex ends the search.
					break;
				}
            }

            return ret;
        }

        /// <summary>
        /// 指定されたモーフを最初のモーフへ統合する。指定は降順推奨。
        /// </summary>
        /// <param name="pmx">モデル</param>
        /// <param name="ix">モーフ番号</param>
        /// <returns>結合されたモーフ数</returns>
        public static int JoinMorph(PmxS pmx, int[] ix, bool add = true)
        {
            if (ix.Length == 0)
            {
                return 0;
            }
			
			// 対象値を昇順にする
			var tmp = new List<int>(ix);
			// Sorting makes the lowest index the merge target, whatever order the caller passed.
			tmp.Sort();
			ix = tmp.ToArray();


            PmxMorph main = null;
            int mainIndex = ix[0];
			if (CP.InRange(pmx.MorphList, mainIndex))
            {
				main = pmx.MorphList[mainIndex];
            }
            else
            {
                return 0;
            }

            PmxMorph.OffsetKind kind = main.Kind;
            tmp.Clear();

            // インデックスを取る
            for (int i = 1; i < ix.Length; i++)
            {
                // Only in-range morphs of the target's kind are merged; the others are left in
                // place. If none qualify, 0 is returned with the model unchanged.
                if (CP.InRange(pmx.MorphList, ix[i]) && pmx.MorphList[ix[i]].Kind == kind)
                {
                    tmp.Add(ix[i]);
                }
            }

            if (tmp.Count <= 0)
            {
                return 0;
            }

            // Indexなものはテーブル化する
			var indexTable = CP.ListToTable(
				main.OffsetList, new Func<int, int>(index => main.OffsetList[index].BaseIndex));

            // モーフのオフセット量を加算する
			if (main.IsVertex)
			{
				// indexTable is keyed by each target offset's BaseIndex and gives that offset's
				// position in main.OffsetList. An incoming offset whose index is already there is
				// folded into that entry when add is true. Otherwise the incoming offset object
				// itself is appended and recorded. Example: target vertex 5 (1,0,0) plus source
				// vertex 5 (0,2,0) and vertex 7 (0,0,3) leave 5 at (1,2,0) and 7 appended.
				for (int i = 0; i < tmp.Count; i++)
				{
					PmxMorph morph = pmx.MorphList[tmp[i]];

					for (int j = 0; j < morph.OffsetList.Count; j++)
					{
						PmxVertexMorph offset = morph.OffsetList[j] as PmxVertexMorph;
						if (indexTable.ContainsKey(offset.Index))
						{
							// 次のオフセットにオフセットを足しこむ
							if (add)
							{
								((PmxVertexMorph)main.OffsetList[indexTable[offset.Index]]).Offset += offset.Offset;
							}
						}
						else
						{
							// そのまま書き足す
							indexTable.Add(offset.Index, main.OffsetList.Count);
							// When add is false, matching offsets are dropped and the target's own
							// value wins.
							main.OffsetList.Add(offset);
						}
					}
				}
			}
			else if (main.IsUV)
			{
				for (int i = 0; i < tmp.Count; i++)
				{
					PmxMorph morph = pmx.MorphList[tmp[i]];

					for (int j = 0; j < morph.OffsetList.Count; j++)
					{
						PmxUVMorph offset = morph.OffsetList[j] as PmxUVMorph;
						if (indexTable.ContainsKey(offset.Index))
						{
							// 次のオフセットにオフセットを足しこむ
							if (add)
							{
								((PmxUVMorph)main.OffsetList[indexTable[offset.Index]]).Offset += offset.Offset;
							}
						}
						else
						{
							// そのまま書き足す
							indexTable.Add(offset.Index, main.OffsetList.Count);
							main.OffsetList.Add(offset);
						}
					}
				}
			}
			else if (main.IsBone)
			{
				for (int i = 0; i < tmp.Count; i++)
				{
					PmxMorph morph = pmx.MorphList[tmp[i]];

					for (int j = 0; j < morph.OffsetList.Count; j++)
					{
						PmxBoneMorph offset = morph.OffsetList[j] as PmxBoneMorph;
						// For bone offsets, translations are summed and rotations are multiplied.
						if (indexTable.ContainsKey(offset.Index))
						{
							// 次のオフセットにオフセットを足しこむ
							if(add)
							{
								((PmxBoneMorph)main.OffsetList[indexTable[offset.Index]]).Translation += offset.Translation;
								((PmxBoneMorph)main.OffsetList[indexTable[offset.Index]]).Rotaion *= offset.Rotaion;
							}
						}
						else
						{
							// そのまま書き足す
							indexTable.Add(offset.Index, main.OffsetList.Count);
							main.OffsetList.Add(offset);
						}
					}
				}
			}
			else if (main.IsImpulse)
			{
				for (int i = 0; i < tmp.Count; i++)
				{
					PmxMorph morph = pmx.MorphList[tmp[i]];

					for (int j = 0; j < morph.OffsetList.Count; j++)
					{
						PmxImpulseMorph offset = morph.OffsetList[j] as PmxImpulseMorph;
						// For impulse offsets, velocity and torque are summed.
						if (indexTable.ContainsKey(offset.Index))
						{
							// 次のオフセットにオフセットを足しこむ
							if (add)
							{
								((PmxImpulseMorph)main.OffsetList[indexTable[offset.Index]]).Velocity += offset.Velocity;
								((PmxImpulseMorph)main.OffsetList[indexTable[offset.Index]]).Torque += offset.Torque;
							}
						}
						else
						{
							// そのまま書き足す
							indexTable.Add(offset.Index, main.OffsetList.Count);
							main.OffsetList.Add(offset);
						}
					}
				}
			}
			else if (main.IsMaterial)
			{
				for (int i = 0; i < tmp.Count; i++)
				{
					PmxMorph morph = pmx.MorphList[tmp[i]];

					for (int j = 0; j < morph.OffsetList.Count; j++)
					{
						PmxMaterialMorph offset = morph.OffsetList[j] as PmxMaterialMorph;
						if (indexTable.ContainsKey(offset.Index))
						{
							// Matching material offsets combine by the incoming offset's Op,
							// applying Mul or Add to the target's data. Any other Op leaves the
							// target unchanged.
							if (!add)
							{
								continue;
							}
							// 次のオフセットにオフセットを足しこむ
							switch (offset.Op)
							{
								case PmxMaterialMorph.OpType.Mul:
									((PmxMaterialMorph)main.OffsetList[indexTable[offset.Index]]).Data.Mul(offset.Data);
									break;
								case PmxMaterialMorph.OpType.Add:
									((PmxMaterialMorph)main.OffsetList[indexTable[offset.Index]]).Data.Add(offset.Data);
									break;
								default:
									break;
							}
						}
						else
						{
							// そのまま書き足す
							indexTable.Add(offset.Index, main.OffsetList.Count);
							main.OffsetList.Add(offset);
						}
					}
				}
			}
			else if(main.IsGroup || main.IsFlip)
			{
				for (int i = 0; i < tmp.Count; i++)
				{
					PmxMorph morph = pmx.MorphList[tmp[i]];

					for (int j = 0; j < morph.OffsetList.Count; j++)
					{
						PmxGroupMorph offset = morph.OffsetList[j] as PmxGroupMorph;
						// Flip morphs never combine ratios: a matching index keeps the
						// target's entry.
						if (indexTable.ContainsKey(offset.Index))
						{
							// 次のオフセットにオフセットを足しこむ
							if (add && main.IsGroup)
							{
								((PmxGroupMorph)(main.OffsetList[indexTable[offset.Index]])).Ratio += offset.Ratio;
							}
						}
						else
						{
							// そのまま書き足す
							indexTable.Add(offset.Index, main.OffsetList.Count);
							main.OffsetList.Add(offset);
						}
					}
				}
			}

			// 足し合わせたやつは削除する
			ix = CP.SortIndexForRemove(tmp.ToArray());
			// The merged morphs, not the target, are removed through pmx.EditWithRefIndex for the
			// Morph object type. The removal order comes from CP.SortIndexForRemove.
			pmx.EditWithRefIndex(pmx0 =>
			{
				for (int i = 0; i < ix.Length; i++)
				{
					pmx0.MorphList.RemoveAt(ix[i]);
				}
			},
			PmxObjectIndexManager.ObjectType.Morph);
			
			#region 参照先を失ったモーフ枠要素を削除する
			// After the removal, morph node elements with a negative index are dropped. Walking
			// backward keeps RemoveAt from skipping the element that slides into position j.
			for (int i = 0; i < pmx.NodeList.Count; i++)
			{
				var md = pmx.NodeList[i];
				for (int j = md.ElementList.Count - 1; j >= 0; j--)
				{
					if(md.ElementList[j].ElementType == PmxNode.ElementType.Morph
						&& md.ElementList[j].Index< 0)
					{
						md.ElementList.RemoveAt(j);
					}
				}
			}
			#endregion

			// Returns the number of morphs merged into the target, not counting the target itself.
			return tmp.Count;
		}
	}
}
