using System;
using System.Collections.Generic;
using System.Linq;
using PmxLib;
using SlimDX;


namespace PmxEditor {
	/// <summary>UVオフセットモーフ対象となる頂点</summary>
	internal struct UVOffsetData {
		/// <summary>頂点Index</summary>
		public int Index;
		/// <summary>UVオフセット値</summary>
		public Vector4 Offset;

		/// <summary>オフセット値を初期化する。</summary>
		public void OffsetClear() {
			// Resets all four UV components together, since a UV offset carries a Vector4.
			Offset = Vector4.Zero;
		}

		/// <summary>
		/// オフセットのための頂点データを作成する。
		/// </summary>
		/// <param name="pmx"></param>
		/// <returns></returns>
		public static UVOffsetData[] CreateUVOffsets(Pmx pmx, PmxMorph.OffsetKind kind) {

			// 適当な初期サイズ
			List<UVOffsetData> result = new List<UVOffsetData>(pmx.VertexList.Count);

			// 対象頂点の存在テーブル
			// int : 頂点番号
			// int : 対象頂点オフセット番号
			Dictionary<int, int> table = new Dictionary<int, int>(pmx.VertexList.Count);

			// 対象頂点をすべて足し込む

			int vixResult = 0;	// 配列に放り込むときのインデックス
			// Only morphs that are UV morphs of the requested kind are gathered, so each UV
			// channel gets its own offset set.
			foreach (PmxMorph mp in pmx.MorphList) {
				if (mp.IsUV && mp.Kind == kind) {
					// UVモーフ

					foreach (PmxMorph.Offset o in mp.OffsetList) {
						// Registers each vertex once in first-seen order; the list position is its
						// offset number.
						int ix = (o as PmxUVMorph).Index;	// 頂点番号
						if (!table.ContainsKey(ix)) {
							// まだ登録されていない頂点はすべて登録する
							table.Add(ix, vixResult++);

							UVOffsetData tmpData = new UVOffsetData();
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
		public static int[] CreateIndexConvertTable(Pmx pmx, UVOffsetData[] offset) {
			// 結果配列
			int[] result = new int[pmx.VertexList.Count];

			// 配列初期化
			for (int i = 0; i < pmx.VertexList.Count; i++) result[i] = -1;

			// 頂点番号 to オフセット番号テーブルを作る。
			for (int i = 0; i < offset.Length; i++) {
				// Out-of-range indices get no entry; any vertex with no offset maps to -1.
				int ix = offset[i].Index;

				// 配列領域内のみ
				if ((0 <= ix) && (ix < pmx.VertexList.Count)) {
					result[offset[i].Index] = i;
				}
			}

			return result;
		}

	}
}
