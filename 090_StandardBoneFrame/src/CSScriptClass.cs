/*
 * When run, this plugin rebuilds and reorganizes the display frames through Lib, shows a
 * completion message, then calls Update; any exception goes to a warning dialog instead.
 */
using System;
using System.Windows.Forms;
using SlimDX;

using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.Pmd;
using PEPlugin.Vmd;
using SetUpArm;

namespace StandardBoneFrame
{
    public class CSScriptClass : PEPluginClass
    {
        public CSScriptClass()
        {
            m_option = new PEPluginOption(false, true, "[BONE]標準ミクさん仕様の表示枠の作成と整理");
        }

        public override void Run(IPERunArgs args)
        {
            try
            {
                var lib = new Lib(args);
                lib.AdjustmentStandardBoneFrame();
                lib.AdjustmentStandardBoneFrameItem();
                MessageBox.Show("標準ミクさん仕様の表示枠の作成と整理完了しました。");
                // Vertex、WeightType、Flat可視以外の箇所を編集した場合は更新が必要
                lib.Update();
            }
            catch (Exception ex)
            {
                // A failure in either adjustment step skips the completion message and Update.
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
