/*
 * Editor plugin entry point: with exactly one material selected, it passes that material to
 * Lib.CreateUnVisibleMorph and then calls Lib.Update; any other selection, or any exception, shows
 * a message box.
 */
using System;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmx;

namespace UnvisibleMaterialMorph {
	public class CSScriptClass : PEPluginClass {

		public CSScriptClass() : base() {
			m_option = new PEPluginOption(false, true, "[MORPH] 選択した材質の透明化材質モーフの作成（PMXモード用）");
		}

		public override void Run(IPERunArgs args) {
			try {
				var Lib = new Lib(args);

				var idx = Lib.Form.GetSelectedMaterialIndices();
				// Zero or several selected materials go to the message below, so only a single
				// index is ever used.
				if (idx.Length == 1) {
					Lib.CreateUnVisibleMorph(Lib.PMX.Material[idx[0]]);

					Lib.Update();
				}
				else {
					MessageBox.Show("材質はひとつだけ選択してください。");
				}
			}
			catch (Exception e) {
				MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
	}

}
