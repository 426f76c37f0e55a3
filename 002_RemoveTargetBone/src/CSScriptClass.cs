/*
 * Plugin entry point: each run builds a Lib over the run arguments, removes the target bones
 * through it, then refreshes; a thrown exception skips the refresh and shows a message box.
 */
using System;
using PEPlugin;
using PEPlugin.Form;
using PEPlugin.Pmx;
using System.Windows.Forms;
using UnvisibleMaterialMorph;

namespace RemoveTargetBone
{
    public class CSScriptClass : PEPluginClass
    {
        public CSScriptClass()
            : base()
        {
            // Not run at startup but listed in the menu.
            m_option = new PEPluginOption(false, true, "[BONE] 選択したボーンの「～先」ボーンを削除して相対表示に");
        }

        public override void Run(IPERunArgs args)
        {
            try
            {
                // ライブラリ
                Lib lib = new Lib(args);

                lib.RemoveTargetBoneFromForm();

                // リフレッシュ表示する
                lib.Update();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message,
                "エラー",
                MessageBoxButtons.OK,
                MessageBoxIcon.Exclamation);
            }
        }
    }
}
