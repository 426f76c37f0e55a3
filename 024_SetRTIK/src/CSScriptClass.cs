/*
 * Plugin entry point: Run builds a Lib from the run arguments, calls SetRTIK then Update, and
 * shows any exception's message in a dialog.
 */
using System;
using PEPlugin;
using System.Windows.Forms;
using UnvisibleMaterialMorph;

namespace SetRTIK
{
    public class CSScriptClass : PEPluginClass
    {
        public CSScriptClass()
            : base()
        {
            m_option = new PEPluginOption(false, true, "[BONE] IKの移動・回転をONにする。");
        }

        public override void Run(IPERunArgs args)
        {
            try
            {
                Lib JS = new Lib(args);
                // If this throws, Update is skipped and the catch below shows the message.
                JS.SetRTIK();
                JS.Update();
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
