/*
 * Runs as a plugin whose Run method creates a Lib from the run arguments and calls its four
 * bone-creation steps in a fixed order before Update. It reports success, or the exception
 * message, in a dialog.
 */
using System;
using System.Windows.Forms;
using UnvisibleMaterialMorph;

namespace EyeLidBone
{
    /// <summary>
    /// スクリプトのメインとなるクラス
    /// 必ずこの名前・この位置にクラスを作成して下さい
    /// </summary>
    public class CSScriptClass : PEPlugin.PEPluginClass
    {
        public CSScriptClass()
            : base()
        {
            // スクリプトの設定
            m_option = new PEPlugin.PEPluginOption(false, true, "[BONE] 上まぶた・下まぶた・眉ボーン作成");
        }

        /// <summary>
        /// メイン処理
        /// </summary>
        public override void Run(PEPlugin.IPERunArgs args)
        {
            try
            {
                Lib lib = new Lib(args);
                lib.CreateEyeBrowBone();
                lib.CreateEyeLidBone();
                lib.CreateEyeLidUBone();
                lib.CreateEyeLidDBone();
                // Update comes only after all four creation steps have run.
                lib.Update();
                MessageBox.Show("まぶた・目尻・目頭・眉ボーンを作成しました。");
            }
            catch (Exception ex)
            {
                // An exception from any step skips the remaining steps, so no success message is
                // shown.
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
