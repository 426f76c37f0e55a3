/*
 * Plugin entry point that builds a Lib from the run arguments, calls MoveBottom4Morph, then
 * Update, and reports any exception in a warning box.
 */
using System;
using PEPlugin;
using System.Windows.Forms;
using PEPlugin.Pmx;
using UnvisibleMaterialMorph;


namespace MoveBottomMorph
{
    public class CSScriptClass : PEPluginClass
    {
        public CSScriptClass()
        {
            m_option = new PEPluginOption(false, true, "[MORPH] 選択したモーフを一番下に");
        }

        //プラグイン実行
        public override void Run(IPERunArgs args)
        {
            try
            {
                Lib l = new Lib(args);
                l.MoveBottom4Morph();
                // Runs only if MoveBottom4Morph did not throw.
                l.Update();
            }
            catch (Exception ex)
            {
                // Shows the exception message instead of letting it propagate to the host.
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
