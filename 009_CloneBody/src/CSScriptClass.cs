/*
 * Plugin entry point: Run builds a Lib from the run arguments, calls CloneBody, then Update. Any
 * exception is shown as a dialog instead of escaping.
 */
using System;

using System.Windows.Forms;
using PEPlugin;
using PEPlugin.SDX;
using UnvisibleMaterialMorph;

namespace CloneBody
{
	public class CSScriptClass : PEPluginClass
	{
		public CSScriptClass()
			: base()
		{
			m_option = new PEPluginOption(
				false,
				true,
				"[BODY] 選択した剛体の複製を作成"
			);
		}

		public override void Run(IPERunArgs args)
		{
			try
			{
                Lib lib = new Lib(args);
                lib.CloneBody();
                lib.Update();
			}
			catch (Exception e)
			{
				// Only the exception message is displayed; the stack trace is dropped.
				MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
	}
}
