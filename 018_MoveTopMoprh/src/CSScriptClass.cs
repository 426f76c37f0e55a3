/*
 * Plugin entry point that hands the run arguments to Lib, calls MoveTop4Morph and then Update, and
 * shows any exception's message in a dialog instead of letting it escape Run.
 */
using System;
using System.Windows.Forms;
using PEPlugin;
using UnvisibleMaterialMorph;

namespace MoveTopMoprh
{
    public class CSScriptClass : PEPlugin.PEPluginClass
    {
        public CSScriptClass()
            : base()
        {
            m_option = new PEPlugin.PEPluginOption(false, true,
                                                   "[MORPH] 選択したモーフを一番上に");
        }

        public override void Run(IPERunArgs args)
        {
            try
            {
                // メイン処理
                var lib = new Lib(args);
                lib.MoveTop4Morph();

                // Runs only if MoveTop4Morph returned without throwing, so a failed move skips
                // Update.
                lib.Update();
            }
            catch (System.Exception e)
            {
                MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
