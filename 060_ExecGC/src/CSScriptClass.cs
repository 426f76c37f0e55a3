/*
 * Asks the user to confirm before forcing a garbage collection: Yes runs it, No only shows a
 * notice, Cancel or closing the dialog does nothing, and any exception is shown in an error box.
 */
namespace ExecGC
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using PEPlugin;
    using PEPlugin.Pmx;
    using PEPlugin.View;

    public class CSScriptClass : PEPluginClass
    {
        #region "外部インスタンス"
        public IPEPluginHost host = null;
        public IPEConnector connect = null;
        public IPXPmx PMX;
        public List<IPXFace> Faces;
        public List<IPXVertex> FaceVertexs;
        public IPEPMDViewConnector PMDView;
        #endregion

        // プラグインの設定
        public CSScriptClass()
        {
            m_option = new PEPluginOption(false, true, "[ETC] ガベージコレクション実行");
        }

        // プラグインの実行処理
        public override void Run(IPERunArgs args)
        {
            try
            {
                // Button2 is the default, so pressing Enter answers No and does not start a
                // collection.
                DialogResult result = MessageBox.Show("GCを実行します。モデルは別名で保存しましたか", "GC実行", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                if (result == DialogResult.Yes)
                {
                    // With no arguments, this forces a blocking collection of all generations.
                    GC.Collect();
                }
                else if (result == DialogResult.No)
                {
                    MessageBox.Show("GCは実行しません。");
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is shown, not the stack trace.
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
