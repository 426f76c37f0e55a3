/*
 * Plugin command that builds mouth-corner bones from the materials selected in the form, then
 * updates the model, reporting success, an empty selection or any thrown error in a message box.
 */
using System;
using PEPlugin;
using System.Windows.Forms;
using UnvisibleMaterialMorph;

namespace MouthPlusType2
{
	public class CSScriptClass : PEPluginClass
	{
		public CSScriptClass()
		{
			m_option = new PEPluginOption(false, true, "[BONE] 口角ボーン作成（ベクトル長でウェイト算出 tda式等用）");
		}

		public override void Run(IPERunArgs args)
		{
			try
			{
				Lib lib = new Lib(args);
				int[] selectedMaterialIndices = lib.Form.GetSelectedMaterialIndices();
				// With no material selected, nothing is created or updated, and the user is asked
				// to select the face material.
				if (selectedMaterialIndices.Length > 0)
				{
					lib.Create4VectorLengthMouthBone(selectedMaterialIndices);
					lib.Update();
					MessageBox.Show("口角ボーンを作成しました。");
				}
				else
				{
					MessageBox.Show("「顔」にあたる材質を選択してください。");
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
	}
}
