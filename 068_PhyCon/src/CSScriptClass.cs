/*
 * Shows one MainForm, created on the first run and then toggled between visible and hidden on
 * later runs, but only when the host name matches the PMX editor host. The form gets the run
 * arguments once, at creation, and is closed when the plugin is disposed. A failed host check or
 * form setup shows a warning box instead of propagating.
 */
using System;
using System.Windows.Forms;
using SlimDX;

namespace PhyCon
{
    public class CSScriptClass : PEPlugin.PEPluginClass
    {
        private MainForm m_form;
        public CSScriptClass()
            : base()
        {
            m_option = new PEPlugin.PEPluginOption(false, true, "[View] 剛体・JointのLocal軸回転コントロール");
        }


        public override void Run(PEPlugin.IPERunArgs args)
        {

            try
            {
                // Version 0 requires the PMX host; a mismatch throws and is shown by the catch
                // below.
                CheckVersion(args, 0);

                if (m_form == null)
                {
                    m_form = new MainForm();
                    // Host args are passed only here, so later runs reuse the first run's
                    // arguments.
                    m_form.SetHostArgs(args);
                    m_form.Visible = true;
                }
                else
                {
                    m_form.Visible = !m_form.Visible;
                }


            }
            catch (Exception e)
            {
                // エラー。
                MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        public override void Dispose()
        {
            if (m_form != null)
            {
                m_form.Close();
                // Cleared so a later Run builds a fresh form instead of toggling a closed one.
                m_form = null;
            }
        }

        private void CheckVersion(PEPlugin.IPERunArgs args, int version = 0)
        {
            switch (version)
            {
                // PMD
                case 1:
                    if (args.Host.Name != "PMDEditor_PluginHost")
                    {
                        // PMD専用
                        throw new Exception("PMDE専用です。");
                    }
                    break;
                // PMX
                case 0:
                    if (args.Host.Name != "PmxEditor_PluginHost")
                    {
                        // PMX専用
                        throw new Exception("PMXE専用です。");
                    }
                    break;
                // Any version other than 0 or 1 throws.
                default:
                    throw new Exception("Versionの判別が不能です。");
            }
        }
    }
}
