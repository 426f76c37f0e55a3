/*
 * Shows or hides a single MainForm window each time the plugin is run from the editor. Run first
 * checks the host, then creates the form on the first call and hands it the run arguments. Later
 * calls only toggle the form's visibility. Any exception, including a wrong host, appears in a
 * warning box. Dispose closes the form and clears the reference, so a later Run builds a new one.
 */
using System;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;

namespace ViewBoneTree
{
    public class CSScriptClass : PEPluginClass
    {
        //メインフォーム
        private MainForm m_form;

        //コンストラクタ
        public CSScriptClass()
            : base()
        {
            //実行ボタンの位置指定
            m_option = new PEPluginOption(false, true, "[View] ボーン選択表示");
        }

        //PMEditorから実行
        public override void Run(IPERunArgs args)
        {
            try
            {
                //バージョンで分岐
                CheckVersion(args);

                //ここから処理内容
                if (m_form == null)
                {
                    m_form = new MainForm();
                    // The host args are set only when the form is created, so later runs reuse the
                    // form with its first args.
                    m_form.SetHostArgs(args);
                    m_form.Visible = true;
                }
                else
                {
                    m_form.Visible = !m_form.Visible;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        public override void Dispose()
        {
            if (m_form != null)
            {
                m_form.Close();
                m_form = null;
            }
        }

        //バージョン指定
        private void CheckVersion(IPERunArgs args, int version = 0)
        {
            // 0 = PMXEditor用, 1 = PMDEditor用
            switch (version)
            {
                case 0:
                    // Run passes no version, so the default 0 applies and only a host named
                    // PmxEditor_PluginHost gets past this check.
                    if (args.Host.Name != "PmxEditor_PluginHost") { throw new Exception("PMXE専用です。"); }
                    break;
                case 1:
                    if (args.Host.Name != "PMDEditor_PluginHost") { throw new Exception("PMDE専用です。"); }
                    break;
                default:
                    throw new Exception("Versionの判別が不能です。");
            }
        } 
    }
}
