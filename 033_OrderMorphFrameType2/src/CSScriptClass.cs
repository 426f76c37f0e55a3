/*
 * Reorders the model's morph display frame through Lib and then calls Update, in that order; any
 * exception shows its message in a warning dialog instead of escaping Run.
 */
using System;
using System.Windows.Forms;
using PEPlugin;
using UnvisibleMaterialMorph;

namespace OrderMorphFrameType2
{
    public class CSScriptClass : PEPluginClass
    {
        public CSScriptClass()
            : base()
        {
            m_option = new PEPluginOption(false, true, "[MORPH] モーフ表示枠の並べ替え（口・目・眉・その他の順)");
        }

        public override void Run(IPERunArgs args)
        {
            try
            {
                var cLib = new Lib(args);

                // 並べ替え対象決める
                cLib.OrderFrame(cLib.OrderMorphFrame4PanelType2());

                // Runs only after OrderFrame returns, so a throw while reordering skips it.
                cLib.Update();
            }
            catch (System.Exception ex)
            {
                // Only the message is shown, without the stack trace.
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
