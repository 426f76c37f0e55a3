/*
 * Converts the vertex morph selected in the editor form into a bone morph whose added bones hang
 * under the selected bone. Run checks the selections in order (morph, bone, morph kind), then
 * converts through Lib and calls Update.
 */
using UnvisibleMaterialMorph;
namespace VertexMorph2Bonemorph
{
	using System;
	using PEPlugin;
	using PEPlugin.Pmx;
	using PEPlugin.SDX;
	using System.Windows.Forms;

	/// <summary>
	/// プラグイン本体です
	/// </summary>
	public class CSScriptClass : PEPluginClass {
		public CSScriptClass() {
			m_option = new PEPluginOption(false, true, "[MORPH] 頂点モーフをボーンモーフへ変換");
		}

		public override void Run(IPERunArgs args) {
			try {
				Lib lib = new Lib(args); // 流し込まれた情報をメンバに格納

				// A negative index means nothing is selected; each failed check shows a message
				// and stops without changing the model.
				int i = lib.Form.SelectedExpressionIndex;
				if (i >= 0) {
					int b = lib.Form.SelectedBoneIndex;
					if (b >= 0) {
						IPXMorph m = lib.PMX.Morph[i];
						IPXBone bn = lib.PMX.Bone[b];

						if (m.Kind == MorphKind.Vertex) {
							lib.VertexMorph2BoneMorph(m, bn);
							// Update runs only after a conversion has completed.
							lib.Update();
						} else {
							MessageBox.Show("頂点モーフを選択してください。");
						}
					} else {
						MessageBox.Show("ボーンモーフで追加されるボーンの親ボーンをフォームから選択してください。");
					}
				} else {
					MessageBox.Show("モーフをフォームから選択してください。");
				}
			} catch (Exception e) {
				// Any exception thrown during the run is shown as a dialog instead of escaping
				// Run.
				MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
	}
}
