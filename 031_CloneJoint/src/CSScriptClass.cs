/*
 * Plugin entry point: Run builds a Lib from the run arguments, calls CloneJoint and then Update in
 * that order, and shows any exception as a warning dialog so it does not leave the plugin.
 */
using System;
using PEPlugin;
using PEPlugin.Pmd;
using UnvisibleMaterialMorph;

namespace CloneJoint
{
    public class CSScriptClass : PEPluginClass
    {
        // コンストラクタ
        public CSScriptClass()
            : base()
        {
            m_option = new PEPluginOption(false, true, "[Joint]選択したJointのコピーを作成");
        }

        public override void Run(IPERunArgs args)
        {
            try
            {
                var lib = new Lib(args);

                // Jointの複製
                lib.CloneJoint();

                // 再描画
                lib.Update();
            }
            catch (Exception e)
            {
                // If CloneJoint throws, Update is skipped and only the exception message is shown.
                System.Windows.Forms.MessageBox.Show(e.Message, "エラー",
                                                      System.Windows.Forms.MessageBoxButtons.OK,
                                                      System.Windows.Forms.MessageBoxIcon.Warning);
            }

        }
    }
}
