/*
 * Plugin entry point that wraps the run arguments in a Lib, calls AddReverseJoint and then Update,
 * and shows any thrown exception's message in a warning box.
 */
using System;
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.Form;
using PEPlugin.Vmd;
using UnvisibleMaterialMorph;

namespace AddReverseJoint
{
    public class CSScriptClass : PEPluginClass
    {
        public CSScriptClass()
            : base()
        {
            m_option = new PEPluginOption(false, true, "[Joint] 選択したJointの逆Jointを作成");
        }

        public override void Run(IPERunArgs args)
        {
            try
            {
                var lib = new Lib(args);
                lib.AddReverseJoint();
                // Runs only after AddReverseJoint succeeds, so a throw skips the update.
                lib.Update();
            }
            catch (Exception e)
            {
                // The exception is not rethrown; only its message is shown.
                System.Windows.Forms.MessageBox.Show(e.Message, "エラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
        }
    }
}
