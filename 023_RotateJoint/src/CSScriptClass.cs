/*
 * Defines a PEPlugin menu command whose Run creates a Lib from the run arguments, calls
 * RotateJoint then Update, and reports any exception in a warning dialog.
 */
using System;
using PEPlugin;
using System.Windows.Forms;
using PEPlugin.Form;
using PEPlugin.Pmx;
using PEPlugin.Pmd;
using PEPlugin.View;
using PEPlugin.Vmd;
using PEPlugin.Vme;
using CreateJoint;

namespace RotateJoint
{
    public class CSScriptClass : PEPluginClass
    {
        public CSScriptClass()
            : base()
        {
            m_option = new PEPluginOption(
                false,
                true,
                //プラグイン名称(プラグイン機能一覧に表示されるりの)
                "[Joint] 選択したJointを接続剛体の角度で調整"
                );
        }

        //プラグイン処理本体(メニューから利用したときに動く処理)
        public override void Run(IPERunArgs args)
        {
            try
            {
                Lib lib = new Lib(args);
                lib.RotateJoint();
                // Skipped if RotateJoint throws, since control jumps straight to the catch.
                lib.Update();
            }
            catch (Exception e)
            {
                // The exception is not rethrown, so Run returns normally.
                MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
