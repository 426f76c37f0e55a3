/*
 * Plugin entry point whose constructor sets the menu option and whose Run wraps the run arguments
 * in a Lib, then calls that Lib's BDEF4 vertex check.
 */
using PEPlugin;
using System;
using System.Windows.Forms;
using UnvisibleMaterialMorph;

namespace CheckBDEF4 {
    public class CSScriptClass : PEPlugin.PEPluginClass {
        //-- コンストラクタ --//
        public CSScriptClass() {
            m_option = new PEPlugin.PEPluginOption(
                false,
                true,
                "[VERTEX] BDEF4でウェイト合計が1でない頂点を選択"  //プラグインメニューに表示される文字列
             );
        }

        //-- 実行処理 --//
        //※pmdEditorからの起動時に実行
        public override void Run(IPERunArgs args) {
            //try-catchはエラー捕捉のためのもの。
            try {
                //ライブラリクラスのインスタンスを作成
                Lib lib = new Lib(args);

                //目的の関数を呼び出す
                lib.CheckBDEF4Vertex();

            } catch (Exception ex) {
                // Any exception from building the Lib or from the check ends the run here, and
                // only its message is shown, so the stack trace is lost.
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
        }
    }
}
