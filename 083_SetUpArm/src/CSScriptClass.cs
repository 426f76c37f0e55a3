using System;
using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using SlimDX;
using SlimDX.Direct3D9;
using System.Windows.Forms;
namespace SetUpArm
{
    public class CSScriptClass : PEPluginClass
    {
        public CSScriptClass()
            : base()
        {
            m_option = new PEPluginOption(false, true, "腕のLocal軸とか先とか接続とか調整");
        }

        public override void Run(IPERunArgs args)
        {
            try
            {
                Lib lib = new Lib(args);
                // The log is read only after AdjustmentArm returns, so the first dialog shows what
                // that call recorded.
                lib.AdjustmentArm();
                MessageBox.Show(lib.Log);
                MessageBox.Show("腕いろいろ調整しました。");
                // MessageBox.Show blocks, so Update runs only after both dialogs are closed.
                lib.Update();
            }
            catch (Exception e)
            {
                // An exception thrown before Update skips it; the run ends without rethrowing.
                MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
