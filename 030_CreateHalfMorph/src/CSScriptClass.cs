/*
 * Plugin entry point: Run builds a Lib from the run arguments, calls CreateHalfMorphFromForm and
 * then Update on it, and shows any exception's message in a warning dialog.
 */
using System;
using System.Windows.Forms;

using PEPlugin;
using UnvisibleMaterialMorph;

namespace CreateHalfMorph
{
    public class CSScriptClass : PEPlugin.PEPluginClass
    {
        public CSScriptClass()
            : base()
        {
            m_option = new PEPlugin.PEPluginOption(false, true, "[MORPH] 選択したモーフの左右分割したモーフを作成する。");
        }

        public override void Run(IPERunArgs args)
        {
            try
            {
                Lib _lib = new Lib(args);
                _lib.CreateHalfMorphFromForm();
                // Update is reached only when creation returns without throwing; an exception
                // skips it.
                _lib.Update();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
