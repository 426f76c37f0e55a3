/*
 * Plugin command that passes the material and bone selected in the editor form to
 * Lib.MaterilaVertex2Mesh, calls Lib.Update, then reports success, a missing selection or an error
 * in a message box.
 */
using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using PEPlugin.View;
using SlimDX;
using System;
using System.Media;
using System.Windows.Forms;
using UnvisibleMaterialMorph;

namespace CreateBody4Bone {
    public class CSScriptClass : PEPluginClass {
        
        public CSScriptClass() : base() {
            //Option要素
            m_option = new PEPluginOption(false, true, "[BODY] 選択した材質からボーン/剛体/Jointを作成する。");
        }

        public override void Run(IPERunArgs args) {
            //Script本体


            try {

                Lib Lib = new Lib(args);

                // An index below zero means nothing is selected. The material is checked first, so
                // with neither selected only the material prompt appears.
                if (Lib.Form.SelectedMaterialIndex >= 0) {
                    if (Lib.Form.SelectedBoneIndex >= 0) {
                        IPXMaterial m = Lib.PMX.Material[Lib.Form.SelectedMaterialIndex];
                        IPXBone b = Lib.PMX.Bone[Lib.Form.SelectedBoneIndex];

                        Lib.MaterilaVertex2Mesh(m,b);

                        // Reached only if the previous step throws nothing. Any exception skips
                        // Update and is shown by the catch below.
                        Lib.Update();

                        MessageBox.Show("ボーン・剛体・Jointを作成しました。標準ではボーン追従にしておりますので任意で物理演算と非衝突グループの調整をしてください。");
                    } else {
                        MessageBox.Show("ボーンをFormから選択してください。");
                    }

                } else {
                    MessageBox.Show("材質をFormから選択してください。");
                }
            } catch (Exception E) {
                MessageBox.Show(E.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            }

        }


    }
}
