/*
 * Removes the D-bones (足D, ひざD, 足首D) and any 足先EX bone from the model currently open in the PMX
 * editor, for both the 左 and 右 sides, without leaving vertices bound to them. Run fills the shared
 * fields from the host, and every other method reads PMX from those fields, so Run must be called
 * first. For each removed bone, RemoveFootD moves vertex bone references onto the matching plain
 * bone and then deletes the D-bone. Update then pushes the model back and refreshes the editor.
 * Any exception, such as a missing bone, is caught in Run and shown as a warning box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Linq.Expressions;

using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.Form;
using PEPlugin.Vmd;
using PEPlugin.Pmd;
using PEPlugin.SDX;
using PEPlugin.View;

namespace RemoveFootD{
    public class CSScriptClass : PEPluginClass
    {
        public IPEPluginHost host;
		public IPEBuilder builder;
		public IPEShortBuilder bd;
		public IPEConnector connect;
		public IPEXPmd pex;
		public IPXPmx PMX;
		public IPEPmd PMD;
		public IPEFormConnector Form;
		public IPEPMDViewConnector PMDView;

        // コンストラクタ
        public CSScriptClass() : base()
        {
			//PEPluginOptionを使用すると「表示」メニューにプラグインを登録できるようになります。
			//クラスメソッド要一覧はマニュアルにあります。
			//実行周りのクラスは親クラスの方に記述されています。
			m_option = new PEPluginOption(false, true, "[BONE] 足Dを削除する。");
		}

        // プロパティオーバーライド
        //プラグイン名の取得
        public override string Name
        {
            get { return "[BONE] 足Dを削除する。"; }
        }

        //プラグインのバージョン情報の取得
        public override string Version
        {
            get { return "1.0.0"; }
        }
		
		//プラグインの説明
		public override string Description
		{
			get { return "[BONE] 足Dを削除する。"; }
		}

        // プラグイン実行時の処理。
        // 実行メニュー(表示メニュー含む)から起動した時に実行したい処理全般をここに記述します。
        public override void Run(IPERunArgs args)
        {
			try
			{
				//プロパティの初期化
				host = args.Host;
				builder = host.Builder;

				bd = host.Builder.SC;

				connect = host.Connector;
				
				pex = connect.Pmd.GetCurrentStateEx();
				PMD = connect.Pmd.GetCurrentState();
				PMX = connect.Pmx.GetCurrentState();

				Form = connect.Form;
				PMDView = connect.View.PMDView;
				
				// If this throws, control goes straight to the catch block and Update is skipped,
				// so the edited PMX is never passed back to the editor.
				RemoveFootD();
				
				Update();

				MessageBox.Show("足D・足先EXを削除しました。");
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
        }
		
		private void RemoveFootD()
		{
			string[] LeftRight = {"左","右"};
			for (int i=0; i < LeftRight.Length; i++)
			{
				string ADNA = LeftRight[i] + "足";
				string HizaDoNa = LeftRight[i] + "ひざ";
				string AnkleDoNa = LeftRight[i] + "足首";
				string ToIGEXNa = LeftRight[i] + "足先EX";
							
				// 足・ひざ・足首・足先EXと足D・ひざD・足首Dのボーンを取得
				IPXBone ADB = PMX.Bone[GetBoneIndex(ADNA, 1)];
				IPXBone HizaDB = PMX.Bone[GetBoneIndex(HizaDoNa, 1)];
				IPXBone AnkleDB = PMX.Bone[GetBoneIndex(AnkleDoNa, 1)];
				
				// D表示のボーンを取得
				IPXBone ADDB = PMX.Bone[GetBoneIndex(ADNA + "D", 1)];
				IPXBone HizaDDB = PMX.Bone[GetBoneIndex(HizaDoNa + "D", 1)];
				IPXBone AnkleDDB = PMX.Bone[GetBoneIndex(AnkleDoNa + "D", 1)];

				// ウェイトの張替え
				// 足先EXは足首Dの配下だが足首と回転が連動するから問題はない…のだが
				// PmxEditor上は足首が親だから足首側のウェイトにしておく
				ChangeWeight(ADDB, ADB);	// 足のウェイトを足D→足に
				ChangeWeight(HizaDDB, HizaDB);	// ひざもおなじく
				ChangeWeight(AnkleDDB, AnkleDB);	// 足首もおなじく
				
				PMX.Bone.Remove(ADDB);
				PMX.Bone.Remove(HizaDDB);
				PMX.Bone.Remove(AnkleDDB);
				
				// The test is greater than 0, not at least 0, so a 足先EX bone sitting at index 0
				// would be treated as absent.
				if(GetBoneIndex(ToIGEXNa, 0) > 0)
				{	//足先EXが存在するときだけ実行
					IPXBone IGEXB = PMX.Bone[GetBoneIndex(ToIGEXNa, 1)];
					// 足先EXはたまに頂点ウェイトがついていないので気を付けましょう
					ChangeWeight(IGEXB, AnkleDB);	// 足先EXのウェイトを足首に
					
					PMX.Bone.Remove(IGEXB);
				}
			}
		}
		
		//ウェイトの差し替え
		private void ChangeWeight(IPXBone FromBone, IPXBone ToBone)
		{
			// Each of the four slots is checked on its own and only the bone reference changes,
			// not the weight. A vertex weighted to both FromBone and ToBone ends up listing ToBone
			// twice.
			for (int v = 0; v < PMX.Vertex.Count(); v++)
			{
				if (PMX.Vertex[v].Bone1 == FromBone)
				{
					PMX.Vertex[v].Bone1 = ToBone;
				}
				if (PMX.Vertex[v].Bone2 == FromBone)
				{
					PMX.Vertex[v].Bone2 = ToBone;
				}
				if (PMX.Vertex[v].Bone3 == FromBone)
				{
					PMX.Vertex[v].Bone3 = ToBone;
				}
				if (PMX.Vertex[v].Bone4 == FromBone)
				{
					PMX.Vertex[v].Bone4 = ToBone;
				}
			}
		}
		
		//PMXを更新する
        public void Update()
        {
            // The model is pushed first, and then the list, model and view are refreshed, so the
            // displays show the pushed state.
            connect.Pmx.Update(PMX);
            connect.Form.UpdateList(UpdateObject.All);
            connect.View.PMDView.UpdateModel();
            connect.View.PMDView.UpdateView();
        }
		
		//ボーン名からボーンを探し、Indexを返す
		public int GetBoneIndex(string BoneName, int e = 0)
		{
			// This is a linear scan that returns the first bone with a matching name. If no bone
			// matches, e equal to 0 gives -1 and any other value throws.
			for (int i = 0; i < PMX.Bone.Count; i++)
			{
				if(PMX.Bone[i].Name == BoneName)
				{
					return i;
				}
			}
			if(e == 0)
			{
				return -1;
			}
			else
			{
				throw new Exception(BoneName + "ボーンが存在しません。");
			}
		}
		
		public void UpperInsertBone(IPXBone Bone, IPXBone TargetBone)
		{
			// Bone takes TargetBone's current index, which shifts TargetBone down by one.
			// LowerInsertBone places Bone directly after it instead.
			PMX.Bone.Insert(PMX.Bone.IndexOf(TargetBone), Bone);
		}
		public void LowerInsertBone(IPXBone Bone, IPXBone TargetBone)
		{
			PMX.Bone.Insert(PMX.Bone.IndexOf(TargetBone) + 1, Bone);
		}
		
		//ボーン名変更
		public void RenameBone(string BoneName, string ToName)
		{
			// Both lookups use e equal to 0, so a missing name gives -1 instead of throwing. The
			// rename happens only when the source exists and no bone already has ToName.
			int Fromi = GetBoneIndex(BoneName, 0);
			int Toi = GetBoneIndex(ToName, 0);
			
			if(Fromi >= 0)
			{
				if(Toi == -1)
				{
					IPXBone B = PMX.Bone[Fromi];
					B.Name = ToName;
				}
				else
				{
					throw new Exception(ToName + "と同一名称のボーンがあるので名前の変更は行いません。");
				}
			}
			else
			{
				throw new Exception(BoneName + "が存在しません。");
			}
		}
	}
}
