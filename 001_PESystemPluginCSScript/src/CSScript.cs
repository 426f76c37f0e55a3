/*
 * Plugin entry point that creates one script form on the first run and toggles that form's
 * visibility on later runs, closing and releasing it when the plugin is disposed.
 */
using System;
using System.Windows.Forms;

using PEPlugin;

namespace PESystemPlugin.CSScript
{
    public class CSScript : PEPluginClass
    {
        private CSScriptForm m_form;
        public CSScript()
            :base()
        {
            m_option = new PEPluginOption(false, true, "C#スクリプト(&S)");
        }

        public override void Run(IPERunArgs args)
        {
            try
            {
                // The form is created once and reused, so its contents survive between runs; host
                // arguments are handed over only at creation.
                if (m_form == null)
                {
                    m_form = new CSScriptForm();
                    m_form.SetHostArgs(args);
                    m_form.Visible = true;
                }
                else m_form.Visible = !m_form.Visible;
            }
            catch (Exception)
            {
                // Any exception during creation or toggling ends in a message box.
                MessageBox.Show("動作に失敗しました.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        public override void Dispose()
        {
            if (m_form != null)
            {
                m_form.CloseHide = false;
                m_form.Close();
                m_form = null;
            }
        }
    }
}
