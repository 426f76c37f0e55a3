/*
 * Builds a Lib from the run arguments, calls its RemoveGrip, shows a completion message, then
 * calls Update. Any exception from these steps is shown in a warning dialog instead.
 */
using System;
using PEPlugin;
using System.Windows.Forms;
using UnvisibleMaterialMorph;

namespace RemoveGrip
{
    // プラグインとしてのスクリプトクラス
    public class CSScriptClass : PEPluginClass
    {
        // コンストラクタ
        public CSScriptClass()
            : base()
        {
            m_option = new PEPluginOption(
                false,
                true,
                @"握り・拡散ボーンの削除"  // プラグイン名
                );
        }

        // プラグインによる編集を実際に実行する
        public override void Run(IPERunArgs args)
        {
            try
            {
                Lib lib = new Lib(args);
                lib.RemoveGrip();
                System.Windows.Forms.MessageBox.Show("握り・拡散ボーンの削除完了しました。");
                // Runs after the completion dialog has been closed, because MessageBox.Show blocks
                // until then.
                lib.Update();
            }
            catch (Exception e)
            {
                // Shows only the exception message, not the stack trace.
                System.Windows.Forms.MessageBox.Show(e.Message, "エラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
        }
    }
}
