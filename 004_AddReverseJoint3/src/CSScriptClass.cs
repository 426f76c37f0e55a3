/*
 * Plugin entry point: Run builds a Lib from the run arguments, calls AddReverseJoint3 on it and
 * then Update, and shows any exception as a warning box.
 */
using UnvisibleMaterialMorph;
namespace AddReverseJoint3
{
    using System;
    using System.Windows.Forms;
    using PEPlugin;
    using System.Windows;
    // プラグインスクリプトクラス
    public class CSScriptClass : PEPluginClass
    {
        // コンストラクタ
        public CSScriptClass()
        {
            m_option = new PEPluginOption(false, true, "[Joint] 選択したJointの逆Jointを作成(ばね値初期化なし)");
        }


        // 実行メソッド
        public override void Run(IPERunArgs args)
        {
            try
            {
                Lib lib = new Lib(args);
                lib.AddReverseJoint3();
                // Update comes after the edit so that the edit's result is what gets applied.
                lib.Update();
            }
            catch (Exception err)
            {
                // Errors are shown to the user instead of leaving Run.
                MessageBox.Show(err.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
