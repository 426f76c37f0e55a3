// 参照アセンブリ
using PEPlugin;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using UnvisibleMaterialMorph;

namespace OrderMorphType3
{
	public class CSScriptClass : PEPluginClass
	{
		public CSScriptClass()
		{
			m_option = new PEPluginOption(
				false,											//Ctrlキー有効/無効フラグ
				true,											//Shiftキー有効/無効フラグ
				"[MORPH] 表情リストを表示枠の順に並び替え"		//ボタン表示名
			);
		}

		public override void Run( IPERunArgs args )
		{
			try
			{
				Lib lib = new Lib(args);

				// 表情モーフインデックスが格納されているリストを取得
				List<int> orderlist = lib.GetExpressionMorphList();

				// モーフリストにあって表情リストにない項目を追加（不正モーフ対策）
				List<int> newlist = orderlist;
				// newlist is the same list object as orderlist, so the indexes missing from it are
				// appended in ascending order after the display-frame entries. For example, 5
				// morphs with the list [3,1] becomes [3,1,0,2,4].
				for(int i=0; i< lib.PMX.Morph.Count; i++)
				{
					if(!orderlist.Contains(i))
					{
						newlist.Add(i);
					}
				}

				// リスト個数チェック
				if(newlist.Count == lib.PMX.Morph.Count)
				{
					// 並び替え実行
					lib.OrderMorh(newlist);

					// 出力
					lib.Update();
				}
				else
				{
					// This is reached when the frame list holds duplicate or out-of-range indexes.
					// The catch below shows this message, and the model is not reordered.
					throw new Exception( "並び替えリストの個数が不一致です。" );
				}
			}
			catch( Exception e )
			{
				// エラー
				MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
	}
}
