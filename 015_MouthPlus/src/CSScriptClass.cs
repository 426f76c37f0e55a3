/*
 * Plugin entry point that reads the materials selected in Lib's form, passes them to
 * Create4LengthMouthBone, then calls Update and reports the result in a dialog.
 */
using System;
using System.Windows.Forms;

using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.View;
using UnvisibleMaterialMorph;

namespace MouthPlus {
    public class CSScriptClass : PEPluginClass
    {
        public CSScriptClass() : base()
        {
            // m_option.Name 設定
            this.m_option = new PEPluginOption(false, true, "[BONE] 口角ボーン作成");
        }

        public override void Run(IPERunArgs args)
        {
            try {
                Lib lib = new Lib(args);

                int[] matIndices = lib.Form.GetSelectedMaterialIndices();
                // With an empty selection nothing is created; the user is only asked to pick the
                // face material.
                if (matIndices.Length > 0)
                {
                    lib.Create4LengthMouthBone(matIndices);
                    // Update runs only after creation succeeds.
                    lib.Update();

                    MessageBox.Show("口角ボーンを作成しました。");
                }
                else
                {
                    MessageBox.Show("「顔」にあたる材質を選択してください。");
                }
            }
            catch ( Exception ex ) {
                // Any exception, including one from the Lib constructor, ends in a warning dialog
                // and is not rethrown.
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

    }
}
