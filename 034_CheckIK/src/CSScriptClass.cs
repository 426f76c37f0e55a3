/*
 * Runs an IK check when the host starts the plugin: it builds a Lib from the run arguments, calls
 * CheckIK, and shows any exception as a message box.
 */
using PEPlugin;
using System;
using System.Windows.Forms;
using UnvisibleMaterialMorph;

namespace CheckIK
{
    public class CSScriptClass : PEPlugin.PEPluginClass
    {
        // コンストラクタ
        public CSScriptClass()
            : base()
        {
            // プラグインオプション
            this.m_option = new PEPlugin.PEPluginOption(false, true, "[BONE] IK TargetCheck");
        }

        // 実行
        public override void Run(IPERunArgs args)
        {
            try
            {
                Lib lib = new Lib(args);
                lib.CheckIK();

            }
            catch (System.Exception e)
            {
                // Only the exception message is shown. Nothing is rethrown, so Run returns
                // normally after a failure.
                MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
