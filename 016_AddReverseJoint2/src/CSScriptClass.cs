/*
 * Plugin entry point whose Run builds a Lib from the host's arguments, calls AddReverseJoint2 on
 * it and then Update, and reports any exception as a warning dialog.
 */
using System;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.Vmd;
using PEPlugin.View;
using PEPlugin.Form;
using PEPlugin.SDX;
using UnvisibleMaterialMorph;

namespace AddReverseJoint2
{
    //プラグインクラス
    public class CSScriptClass : PEPlugin.PEPluginClass
    {
        //コンストラクタ
        public CSScriptClass()
            : base()
        {
            m_option = new PEPlugin.PEPluginOption(false, true, "[Joint] 選択したJointの逆Jointを作成(接続入れ替えのみ)");
        }

        //PMDE側から呼び出される関数
        public override void Run( PEPlugin.IPERunArgs args)
        {
            try
            {
                Lib lib = new Lib(args);
                lib.AddReverseJoint2();
                // Reached only if AddReverseJoint2 returned without throwing.
                lib.Update();
            }
            catch (Exception ex)
            {
                // Any exception from the three calls above ends here, shown as the message text
                // only.
                MessageBox.Show(ex.Message, "エラー"
                , MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
