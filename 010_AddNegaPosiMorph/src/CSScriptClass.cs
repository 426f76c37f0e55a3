using System;
using PEPlugin;
using System.Windows.Forms;
using UnvisibleMaterialMorph;

namespace AddNegaPosiMorph
{
    public class CSScriptClass : PEPluginClass
    {
        public CSScriptClass()
        {
            m_option = new PEPluginOption(false, true, "[MORPH] 微調整用モーフ作成（+/-）");
        }

        public override void Run(IPERunArgs args)
        {
            try
            {
                Lib l = new Lib(args);

                // Update runs only after the morph creation returns, so if creation throws, the
                // catch block skips Update and nothing is pushed.
                l.CreateNegaPosiMorphFromForm();

                l.Update();
            }
            catch (Exception ex)
            {
                // Any exception becomes a warning dialog showing its message, so the failure stays
                // inside Run and does not reach the caller.
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
