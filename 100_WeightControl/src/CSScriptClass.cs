/*
 * Registers a plugin with the editor host that creates one MainForm on its first run and toggles
 * that form's visibility on later runs. Run checks the host name first. Any exception in Run is
 * shown in a warning message box rather than passed to the host. The m_form field is the only
 * state shared between Run and Dispose.
 */
using PEPlugin;
using PEPlugin.Pmx;
using System;
using System.Windows.Forms;

namespace WeightControl
{
    //スクリプトクラス
    public class CSScriptClass : PEPluginClass
    {
        //form
        MainForm m_form;

        //constructor
        public CSScriptClass()
            : base()
        {
            //設定
            m_option = new PEPluginOption(
                false,                              //Editメニューなどに登録するか
                true,                             //Runを呼ばれたときに、現在の編集データに対する処理かどうか
                "[VERTEX] ウェイト調整"         //プラグインメニューに表示される名称
                );
        }
        //実行時に呼ばれる関数
        public override void Run(IPERunArgs args)
        {
            try
            {
                // Version 0 expects the PMX host name; any other host throws here, so no form is
                // created.
                CheckVersion(args, 0);

                if (m_form == null)
                {
                    m_form = new MainForm();
                    // Host args are handed over only at creation; later runs reuse the form
                    // without passing the new args.
                    m_form.SetHostArgs(args);
                    m_form.Visible = true;
                }
                else
                {
                    m_form.Visible = !m_form.Visible;
                }
            }
            catch(Exception e)
            {
                MessageBox.Show(e.Message,"エラー",MessageBoxButtons.OK,MessageBoxIcon.Warning);
            }
        }

        //終了時に1度だけ呼ばれる関数
        public override void Dispose()
        {
            if(m_form != null)
            {
                m_form.Close();
                // Clearing the field means a later Run would build a new form instead of reusing
                // the closed one.
                m_form = null;
            }
        }

        //ホストアプリケーションの判定関数
        private void CheckVersion(IPERunArgs args, int version = 0)
        {
            const string m_hostName = "PmxEditor_PluginHost";
            const string m_pmdeHostName = "PMDEditor_PluginHost";
            switch (version)
            {
                case 0: //PMX
                    if (args.Host.Name != m_hostName)
                        throw new Exception("PMXE専用です。");
                    break;
                case 1: //PMD
                    if (args.Host.Name != m_pmdeHostName)
                        throw new Exception("PMDE専用です。");
                    break;
                // Any version other than 0 or 1 throws.
                default:
                    throw new Exception("Versionの判別が不能です。");
            }
        }
    }
}
