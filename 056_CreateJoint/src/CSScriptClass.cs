/*
 * Plugin entry point that creates one MainForm on the first Run and gives it the host arguments,
 * then toggles that form's visibility on later runs; Dispose closes it.
 */
using System;
using System.Windows.Forms;

using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.View;

namespace CreateJoint
{
    public class CSScriptClass : PEPlugin.PEPluginClass
    {

        private MainForm m_form;
        public CSScriptClass()
        {
            m_option = new PEPluginOption(
                                    false,
                                    true,
                               "[Joint] 選択した2剛体を接続するJointを作成"			// プラグイン一覧の説明文
                            );
        }
        // プラグインメイン処理
        public override void Run(IPERunArgs args)
        {

            try
            {
                if (m_form == null)
                {
                    m_form = new MainForm();
                    // The arguments are set only when the form is created, so later runs keep the
                    // form bound to the first args.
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
                // Failures appear in a warning box instead of reaching the host.
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        public override void Dispose()
        {
            // プラグイン解放
            if (this.m_form != null)
            {
                this.m_form.Close();
                // Clearing the field lets a later Run build a new form.
                this.m_form = null;
            }
        }
    }
}
