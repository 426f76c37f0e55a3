/*
 * Blanks every English name in the model that is open in the host editor. Run fetches the model's
 * state, checks that the host is PmxEditor, and empties the English comment, the model name and
 * the English name of each bone, body, joint, morph, material, node and soft body. Update then
 * writes the edited state back and refreshes the editor's lists and view.
 */
using System;
using System.Windows.Forms;

using PEPlugin;
using PEPlugin.SDX;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.Vmd;
using PEPlugin.Form;
using PEPlugin.View;

namespace ClearEnglishName
{
	public class CSScriptClass : PEPluginClass
	{
		#region フィールドとプロパティ
		public IPEPluginHost host;
		public IPEBuilder builder;
		public IPEShortBuilder bd;
		public IPEConnector connect;
		public IPEXPmd pex;
		public IPXPmx PMX;
		public IPEPmd PMD;
		public IPEFormConnector Form;
		public IPEPMDViewConnector PMDView;
		#endregion
		#region メソッド
		public CSScriptClass()
			: base()
		{
			this.m_option = new PEPluginOption(false, true, "[ETC] 英語名称の全クリア");
		}

		/// <summary>
		/// 実行
		/// </summary>
		/// <param name="args">プラグイン引数</param>
		public override void Run(IPERunArgs args)
		{
			try
			{
				// Update reads connect and PMX from these fields, so Run must set them before
				// calling it.
				host = args.Host;
				connect = host.Connector;

				/*モデルのPmx情報を取得*/
				PMX = connect.Pmx.GetCurrentState();

				/*バージョンチェック*/
				this.CheckVersion(args);

				/*コメント等*/
				PMX.ModelInfo.CommentE = "";
				// Each loop below runs zero times when its list is empty.
				PMX.ModelInfo.ModelNameE = "";
				/*ボーン*/
				for (int i = 0; i < PMX.Bone.Count; i++)
				{
					PMX.Bone[i].NameE = "";
				}
				/*剛体*/
				for (int i = 0; i < PMX.Body.Count; i++)
				{
					PMX.Body[i].NameE = "";
				}
				/*ジョイント*/
				for (int i = 0; i < PMX.Joint.Count; i++)
				{
					PMX.Joint[i].NameE = "";
				}
				/*モーフ*/
				for (int i = 0; i < PMX.Morph.Count; i++)
				{
					PMX.Morph[i].NameE = "";
				}
				/*材質名*/
				for (int i = 0; i < PMX.Material.Count; i++)
				{
					PMX.Material[i].NameE = "";
				}
				/*表示枠*/
				for (int i = 0; i < PMX.Node.Count; i++)
				{
					PMX.Node[i].NameE = "";
				}
				/*ソフトボディ*/
				for (int i = 0; i < PMX.SoftBody.Count; i++)
				{
					PMX.SoftBody[i].NameE = "";
				}

				/*end*/
				this.Update();
			}
			catch (Exception e)
			{
				// A throw anywhere in the try skips Update, so the cleared names are never written
				// back.
				MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

		}

		/// <summary>
		/// PMDEditor対応
		/// </summary>
		/// <param name="args"></param>
		/// <param name="version"></param>
		private void CheckVersion(IPERunArgs args, Int32 version = 0)
		{
			// Run passes no version, so the default of 0 applies and only the PmxEditor host check
			// runs from it.
			switch (version)
			{
				case 0: //<-PmxEditor
					if (args.Host.Name != "PmxEditor_PluginHost")
					{
						throw new Exception("PMXE専用です。");
					}
					break;

				case 1: //<-PMDEditor
					if (args.Host.Name != "PMDEditor_PluginHost")
					{
						throw new Exception("PMDE専用です。");
					}
					break;

				default:
					// Any version other than 0 or 1 throws, which Run reports in its message box.
					throw new Exception("Versionの判別が不能です。");
			}
		}

		/// <summary>
		/// 全体更新
		/// </summary>
		private void Update()
		{
			/*モデル更新*/
			connect.Pmx.Update(PMX);
			/*リスト情報更新*/
			connect.Form.UpdateList(UpdateObject.All);
			/*ビュー更新*/
			connect.View.PMDView.UpdateModel();
			connect.View.PMDView.UpdateView();
		}
		#endregion
	}
}
