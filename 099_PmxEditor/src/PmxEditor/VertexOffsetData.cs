/*
 * Collects the vertices touched by vertex morphs or by soft bodies into compact index-offset
 * arrays, builds the reverse lookup from vertex index to array slot, and measures the spread of
 * the stored offsets. The Create methods fill only Index, leaving Offset zero. They list each
 * vertex once, in the order first met. CreateIndexConvertTable then takes a caller from a vertex
 * number to its entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PmxLib;
using SlimDX;

namespace PmxEditor {
	/// <summary>
	/// 頂点オフセットモーフ対象となる頂点
	/// </summary>
	internal struct VertexOffsetData {
		public int Index;
		public Vector3 Offset;

		/// <summary>
		/// 頂点オフセットモーフ対象頂点を初期化する
		/// </summary>
		/// <param name="index"></param>
		public VertexOffsetData(int index, Vector3 offset) {
			Index = index;
			Offset = offset;
		}
		/// <summary>
		/// オフセット値を初期化する。
		/// </summary>
		public void OffsetClear() {
			// As this is a struct, calling it on an array element changes the array, but calling
			// it on a copy changes only the copy.
			Offset.X = 0f;
			Offset.Y = 0f;
			Offset.Z = 0f;
		}

		/// <summary>
		/// オフセットのための頂点データを作成する。
		/// </summary>
		/// <param name="pmx"></param>
		/// <returns></returns>
		public static VertexOffsetData[] CreateVertexOffsets(Pmx pmx) {

			// 適当な初期サイズ
			List<VertexOffsetData> result = new List<VertexOffsetData>(pmx.VertexList.Count);

			// 対象頂点の存在テーブル
			// int : 頂点番号
			// int : 対象頂点オフセット番号
			Dictionary<int, int> table = new Dictionary<int, int>(pmx.VertexList.Count);

			// 対象頂点をすべて足し込む

			int vixResult = 0;	// 配列に放り込むときのインデックス
			foreach (PmxMorph mp in pmx.MorphList) {
				if (mp.Kind == PmxMorph.OffsetKind.Vertex) {
					// 頂点モーフだけ操作

					foreach (PmxMorph.Offset o in mp.OffsetList) {
						int ix = (o as PmxVertexMorph).Index;	// 頂点番号
						// table only records which vertices are already listed, so a vertex used
						// by several morphs appears once, at the slot of its first morph.
						if (!table.ContainsKey(ix)) {
							// まだ登録されていない頂点はすべて登録する
							table.Add(ix, vixResult++);

							VertexOffsetData tmpData = new VertexOffsetData();
							tmpData.Index = ix;
							result.Add(tmpData);
						}
					}
				}
			}

			return result.ToArray();
		}

		/// <summary>
		/// 頂点番号 to オフセット番号テーブルを作る
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="offset"></param>
		/// <returns></returns>
		public static int[] CreateIndexConvertTable(Pmx pmx, VertexOffsetData[] offset) {
			// 結果配列
			int[] result = new int[pmx.VertexList.Count];

			// 配列初期化
			for (int i = 0; i < pmx.VertexList.Count; i++) result[i] = -1;

			// 頂点番号 to オフセット番号テーブルを作る。
			for (int i = 0; i < offset.Length; i++) {
				int ix = offset[i].Index;

				// 配列領域内のみ
				if ((0 <= ix) && (ix < pmx.VertexList.Count)) {
					// Slots with no entry stay -1, and out-of-range indices are skipped. For
					// example, entries with Index 5 and 2 over 6 vertices give [-1, -1, 1, -1, -1,
					// 0]. A repeated index keeps its later slot.
					result[offset[i].Index] = i;
				}
			}

			return result;
		}

		/// <summary>
		/// 剛体配列 to オフセット番号 to 剛体index, vertex
		/// </summary>
		/// <param name="pmx"></param>
		/// <returns></returns>
		public static VertexOffsetData[] CreateSoftBodyVertexOffsets(Pmx pmx) {
			// 物理剛体がなければ空配列を返す
			if (pmx.SoftBodyList.Count <= 0) return new VertexOffsetData[0];

			// 適当な初期サイズ
			List<VertexOffsetData> result = new List<VertexOffsetData>(pmx.VertexList.Count);

			// 対象頂点の存在テーブル
			Dictionary<int, int> table = new Dictionary<int, int>(pmx.VertexList.Count);

			// 対象頂点をすべて足し込む
			int vixResult = 0;	// 配列に放り込むときのインデックス
			for (int i = 0; i < pmx.SoftBodyList.Count; i++) {
				List<Vector3> posList = null;
				List<int> faceList = null;
				int[] vertIxList = null;
				// Only the vertex index list is used here; the positions and faces are not read.
				CE.CreateSoftBodyPhysicsVertex(pmx, i, out vertIxList, out posList, out faceList, true);

				for (int j = 0; j < vertIxList.Length; j++) {
					if (!table.ContainsKey(vertIxList[j])) {
						// 未登録頂点だけ登録する。
						table.Add(vertIxList[j], vixResult++);
						VertexOffsetData tmpData = new VertexOffsetData();
						tmpData.Index = vertIxList[j];
						result.Add(tmpData);
					}
				}
			}

			return result.ToArray();
		}

		/// <summary>
		/// オフセット値の範囲を出す
		/// </summary>
		/// <param name="data"></param>
		/// <param name="min"></param>
		/// <param name="max"></param>
		public static void CalcOffsetRegion(VertexOffsetData[] data, out Vector3 min, out Vector3 max) {
			// Starts from an inverted box so the first entry sets both bounds. With empty data,
			// min stays at float.MaxValue and max at float.MinValue on every axis.
			max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			for (int i = 0; i < data.Length; i++) {
				max.X = Math.Max(max.X, data[i].Offset.X);
				max.Y = Math.Max(max.Y, data[i].Offset.Y);
				max.Z = Math.Max(max.Z, data[i].Offset.Z);
				min.X = Math.Min(min.X, data[i].Offset.X);
				min.Y = Math.Min(min.Y, data[i].Offset.Y);
				min.Z = Math.Min(min.Z, data[i].Offset.Z);
			}
		}
	}
}
