/*
 * Builds a Lib from the run arguments, shifts bone positions, then calls Update, showing any
 * exception's message in a warning dialog.
 */
using System;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.Vmd;
using PEPlugin.Vme;
using PEPlugin.View;
using UnvisibleMaterialMorph;

namespace ShiftBonePosition
{
	public class CSScriptClass : PEPluginClass
	{
    

		public CSScriptClass() : base()
		{
			m_option = new PEPluginOption(false, true, "[BONE] Boneの位置をちょっとずらす");
		}

		public override void Run(IPERunArgs args)
		{
            try
            {
			    Lib lib = new Lib(args);
			    lib.ShiftBonePosition();
                // Update runs only after ShiftBonePosition returns; if either call throws, the
                // remaining step is skipped and the catch below reports it.
                lib.Update();
            }
            catch (System.Exception e)
            {
                MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
	}
}
