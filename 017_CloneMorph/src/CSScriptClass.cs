/*
 * Plugin entry point that builds a Lib from the run arguments, creates clone morphs through it,
 * then calls Update, showing any exception's message in a dialog.
 */
using System;
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using PEPlugin.View;
using PEPlugin.Vme;
using System.Windows.Forms;

namespace CloneMorph
{
	public class CSScriptClass : PEPluginClass
	{

		public CSScriptClass() : base()
		{
			m_option = new PEPluginOption
				(false, // ドラッグ・アンド・ドロップ操作では実行しない
				 true, // オプションを記憶する
				 "[MORPH] クローンモーフ作成" // ログに表示する名称
				 );
		}

		public override void Run(IPERunArgs args)
		{
			try
			{
				Lib lib = new Lib(args);
				lib.CreateCloneMorphFromForm();
				// Reached only if morph creation did not throw.
				lib.Update();
			}
			catch (Exception e)
			{
				// The exception is not rethrown; only its message reaches the user.
				MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
	}
}
