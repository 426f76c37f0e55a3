/*
 * Plugin entry point whose Run builds a Lib from the run arguments, adjusts the standard morph
 * frame items, shows a completion message, then calls Update, reporting any exception in a warning
 * dialog.
 */
using System;
using System.Windows.Forms;
using PEPlugin;
using SetUpArm;

namespace StandardMorphFrame
{
    public class CSScriptClass : PEPluginClass
    {
        public CSScriptClass() : base()
        {
            m_option = new PEPluginOption(false, true, "[MORPH]標準ミクさん仕様の表情枠の作成と整理");
        }

       public override void Run(IPERunArgs args)
       {
           try
           {
               Lib lib = new Lib(args);

               lib.AdjustmentStandardMorphItem();
               MessageBox.Show("標準ミクさん仕様の表情枠の作成と整理完了しました。");
               lib.Update();
           }
           catch (Exception exception)
           {
               // Exceptions from the Lib constructor, the adjustment or Update all land here, and
               // only their message text is shown.
               MessageBox.Show(exception.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
           }
       }
    }
}
