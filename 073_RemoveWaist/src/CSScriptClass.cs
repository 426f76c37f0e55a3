/*
 * A PMX Editor plugin that deletes the bone named 腰 and the left and right 腰キャンセル bones from the
 * current model. Before each bone is removed, its direct children are reparented to that bone's
 * own parent. Run first stores the host connectors and model states in fields, because every
 * helper reads the shared PMX field. It then edits PMX, writes it back with Update and shows a
 * message. Any exception, such as a missing bone, ends up in a warning box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using PEPlugin;
using PEPlugin.Pmx;

namespace RemoveWaist
{
    public class CSScriptClass : PEPlugin.PEPluginClass
    {
		//グローバル変数
		public IPEPluginHost host ;						//プラグインホスト
		public IPEBuilder builder ;						//ビルダーコネクタ
		public IPEShortBuilder bd ;						//ビルダーコネクタ(ショートカット)
		public IPEConnector connect ;					//PMXエディタコネクタ
		public PEPlugin.Pmd.IPEXPmd pex ;				//モデルデータ
		public IPXPmx PMX ;								//Pmxデータ
		public PEPlugin.Pmd.IPEPmd PMD ;				//Pmdデータ
		public PEPlugin.Form.IPEFormConnector Form ;	//フォームコネクタ
		public PEPlugin.View.IPEPMDViewConnector PMDView ;	//PMDビュー
        public CSScriptClass()
        {
            m_option = new PEPluginOption(false,true,"[BONE] 腰ボーンを削除する。");
        }
		//プラグイン名
        public override string Name{ get { return "[BONE] 腰ボーンを削除する。"; } }
		//バージョン
        public override string Version{ get { return "1.0.0"; } }
		//説明               
        public override string Description{ get { return "[BONE] 腰ボーンを削除する。"; } }
		//呼び出し
		public override void Run(IPERunArgs args){
			try{
				host = args.Host;				//プラグインホスト
				builder = host.Builder;			//ビルダー機能
				bd = host.Builder.SC;			//ビルダー機能：ショートカット
				connect = host.Connector;		//PMXEditorの機能
				pex = connect.Pmd.GetCurrentStateEx();	//Pmdの機能取り込む
				PMD = connect.Pmd.GetCurrentState();	//Pmdの機能取り込む
				// PMX is the model every helper edits and Update later writes back, so it must be
				// set before RemoveWaist runs.
				PMX = connect.Pmx.GetCurrentState();	//Pmxの機能取り込む
				Form = connect.Form ;			//Formの機能
				PMDView = connect.View.PMDView ;	//PMDViewの機能
				
				RemoveWaist();
				
				// Update is reached only if every removal succeeded; a thrown exception skips it,
				// so the edits are not written back by this run.
				Update();
				MessageBox.Show("腰ボーンを削除しました。");
			}catch(Exception e){
				//エラーが出た時の処理
				MessageBox.Show(e.Message,"エラー",MessageBoxButtons.OK,MessageBoxIcon.Warning);
			}
		}
		
		private void RemoveWaist()
		{
			string BoneName = "腰" ;
			// Passing 1 makes a missing 腰 throw before any bone is changed.
			IPXBone waist = PMX.Bone[GetBoneIndex(BoneName,1)] ;
			for(int r = 0;r < PMX.Bone.Count();r++)
			{
				if(PMX.Bone[r].Parent == waist)
				{
					// Only direct children are moved; grandchildren keep their own parents and so
					// stay attached through them.
					PMX.Bone[r].Parent = waist.Parent ;
				}
			}
			PMX.Bone.Remove(waist);
			
			// Produces 腰キャンセル左 then 腰キャンセル右; if either is missing, the exception comes after 腰 has
			// already been removed from PMX.
			foreach(string S in new string[2]{"左","右"})
			{
				BoneName = "腰キャンセル" + S ;
				IPXBone bone = PMX.Bone[GetBoneIndex(BoneName,1)] ;
				for(int r = 0;r < PMX.Bone.Count();r++)
				{
					if(PMX.Bone[r].Parent == bone)
					{
						PMX.Bone[r].Parent = bone.Parent ;
					}
				}
				PMX.Bone.Remove(bone);
			}
		}
		
		/// <summary>
		/// For each side, moves vertex references from the D bones to their plain counterparts, for
		/// example 左足D to 左足, and deletes the D bones; 足先EX is merged into 足首 when present.
		/// </summary>
		private void RemoveFootD()
		{
			foreach(string S in new string[2]{"左","右"})
			{
				string BoneName1 = S + "足";
				string BoneName2 = S + "ひざ";
				string BoneName3 = S + "足首";
				string BoneName4 = S + "足先EX";
				IPXBone bone1 = PMX.Bone[GetBoneIndex(BoneName1,1)] ;
				IPXBone bone2 = PMX.Bone[GetBoneIndex(BoneName2,1)] ;
				IPXBone bone3 = PMX.Bone[GetBoneIndex(BoneName3,1)] ;
				IPXBone bone1D = PMX.Bone[GetBoneIndex(BoneName1 + "D",1)] ;
				IPXBone bone2D = PMX.Bone[GetBoneIndex(BoneName2 + "D",1)] ;
				IPXBone bone3D = PMX.Bone[GetBoneIndex(BoneName3 + "D",1)] ;
				ChangeWeight(bone1D,bone1);
				ChangeWeight(bone2D,bone2);
				ChangeWeight(bone3D,bone3);
				PMX.Bone.Remove(bone1D);
				PMX.Bone.Remove(bone2D);
				PMX.Bone.Remove(bone3D);
				// With 0, GetBoneIndex returns -1 for a missing bone, so this block runs only when
				// the bone is found at an index above 0.
				if(GetBoneIndex(BoneName4,0) > 0)
				{
					IPXBone bone4 = PMX.Bone[GetBoneIndex(BoneName4,1)] ;
					ChangeWeight(bone4,bone3);
					PMX.Bone.Remove(bone4);
				}
			}
		}
		
		/// <summary>
		/// Swaps FromBone for ToBone in all four bone slots of every vertex; the weight values are
		/// not touched.
		/// </summary>
		private void ChangeWeight(IPXBone FromBone,IPXBone ToBone)
		{
			for(int j = 0 ; j < PMX.Vertex.Count() ; j++)
			{
				if(PMX.Vertex[j].Bone1 == FromBone)
				{
					PMX.Vertex[j].Bone1 = ToBone ;
				}
				if(PMX.Vertex[j].Bone2 == FromBone)
				{
					PMX.Vertex[j].Bone2 = ToBone ;
				}
				if(PMX.Vertex[j].Bone3 == FromBone)
				{
					PMX.Vertex[j].Bone3 = ToBone ;
				}
				if(PMX.Vertex[j].Bone4 == FromBone)
				{
					PMX.Vertex[j].Bone4 = ToBone ;
				}
			}
		}
		
        // データを更新してビューの再描画をする。
        // [引数]なし
        // [戻値]なし
        public void Update()
        {
            // Writes PMX back to the editor first, then refreshes the bone list and redraws the
            // model.
            connect.Pmx.Update(PMX);
            connect.Form.UpdateList(PEPlugin.Pmd.UpdateObject.Bone);
            connect.View.PMDView.UpdateModel();
            connect.View.PMDView.UpdateView();
        }
        // 引数に与えた名前からモデルデータのボーンのインデックス番号取得(日本語名)
        // [引数1]string BoneName: 指定名(日本語名)
        // [引数2]int 見つからない時 0=>-1を返す 1=>例外を投げる
        // [戻値]int: モデルボンリスト番号
        public int GetBoneIndex(string BoneName, int e = 0)
        {
            // Linear scan by exact Japanese name; with duplicate names, the lowest index wins.
            for (int i = 0; i < PMX.Bone.Count; i++)
            {
                if (PMX.Bone[i].Name == BoneName)
                {
                    return i;
                }
            }
			if (e == 0)
			{
				return -1;
			}
			throw new Exception(BoneName + "ボーンが存在しません。");
        }
		
        // リストに登録されているボーンを間に挿入
        // [引数1]IPXBone Bone: リストに挿入するボーン
        // [引数2]IPXBone TargetBone: このボーンの位置に挿入する
        // [戻値]なし
		public void UpperInsertBone(IPXBone Bone,IPXBone TargetBone)
		{
            // Inserting at TargetBone's index pushes TargetBone and all later bones down by one.
            PMX.Bone.Insert(PMX.Bone.IndexOf(TargetBone),Bone) ;
		}
		
        // リストに登録されているボーンを間に挿入
        // [引数1]IPXBone Bone: リストに挿入するボーン
        // [引数2]IPXBone TargetBone: このボーンの直後に挿入する
        // [戻値]なし
		public void LowerInsertBone(IPXBone Bone,IPXBone TargetBone)
		{
            PMX.Bone.Insert(PMX.Bone.IndexOf(TargetBone)+1,Bone) ;
		}
		
        // 特定ボーンの日本語名称を変更
        // [引数1]string BoneName: 指定ボーンネミング
        // [引数2]string ToName: 第二引数に変更する日本語名称
        // [戻値]なし
		public void RenameBone(string BoneName,string ToName)
		{
			// Both lookups return -1 instead of throwing. The rename happens only when BoneName
			// exists and ToName is not yet used; otherwise an exception is thrown.
			int i = GetBoneIndex(BoneName,0);
			int e = GetBoneIndex(ToName,0);
			if(i >= 0){
			
				if(e == -1){//変更しようとしている名称と一致するボーン名が無い
				
					IPXBone bone = PMX.Bone[i];
					bone.Name = ToName;
	
				}else{
				
                    throw new Exception(ToName + "と同一名称のボーンがあるので名前の変更は行いません。");
				}
			}else{
			
				throw new Exception(BoneName + "が存在しません。");
			}
		}
    }
}
