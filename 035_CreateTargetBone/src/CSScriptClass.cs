/*
 * A plugin entry point that sets its menu option when constructed and, on each run, builds a Lib
 * from the run arguments, creates bones from its form, then refreshes the view, showing any
 * failure as a warning box.
 */
using PEPlugin;
using UnvisibleMaterialMorph;

namespace CreateTargetBone
{
    public class CSScriptClass : PEPluginClass
    {
        // コンストラクタで情報が設定されたこのプラグインのオプション情報が返される事を期待しています
        public CSScriptClass()
            :
            base()
        {
            m_option = new PEPluginOption(
                    false,
                    true,
                    "[BONE] 選択したボーンの相対表示先を「～先」ボーンに"    // Menu name
                );
        }

        // メニューを選択した際の処理実行部分
        public override void Run(IPERunArgs args)
        {
            // Update runs only after creation succeeds, so a thrown error skips the view refresh.
            try
            {
                // 本体クラスのインスタンスを生成
                var lib = new Lib(args);

                // 新規ボーンを作成する
                lib.CreateTargetBoneFromForm();

                // Viewを更新する
                lib.Update();
            }
            catch (System.Exception e)
            {
                // The exception stops here and the user sees only its message.
                System.Windows.Forms.MessageBox.Show(e.Message, "エラー",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }
    }
}
