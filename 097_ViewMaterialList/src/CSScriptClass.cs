/*
 * Registers a plugin that shows one MainForm window inside a PMX editor host. Run checks the host
 * name first; on the first call it creates the form and hands it the run arguments, and on later
 * calls it toggles that same form's visibility. Any exception, including a wrong host, is shown as
 * a warning message box. Dispose closes the form and clears the field.
 */
using System;
using System.Windows.Forms;

using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.Pmd;
using PEPlugin.View;
using PEPlugin.Vmd;
using PEPlugin.Vme;
using PEPlugin.SDX;

namespace ViewMaterialList
{
    public class CSScriptClass : PEPluginClass
    {
        /// <summary>
        /// Shared by Run and Dispose; null means no window exists yet, so the next Run builds a
        /// fresh one.
        /// </summary>
        private MainForm m_form;

        public CSScriptClass()
            : base()
        {
            m_option = new PEPluginOption(false, true, "[View] 材質情報一覧");
        }

        public override void Run(IPERunArgs args)
        {
            try
            {
                /* 起動時のチェック */
                this.CheckVersion(args);

                if (m_form == null)
                {
                    m_form = new MainForm();
                    m_form.SetHostArgs(args);
                    m_form.Visible = true;
                }
                else
                {
                    // Inverting visibility hides or reshows the existing form instead of creating
                    // another.
                    m_form.Visible = m_form.Visible == true ? false : true;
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

        /// <summary>
        /// Run passes no version, so the default 0 requires the host name PmxEditor_PluginHost; 1
        /// checks for the PMD host, and any other value throws.
        /// </summary>
        private void CheckVersion(IPERunArgs args, int version = 0)
        {
            switch (version)
            {
                case 0:
                    if (args.Host.Name != "PmxEditor_PluginHost")
                    {
                        throw new Exception("PMXE専用です。");
                    }
                    break;
                case 1:
                    if (args.Host.Name != "PMDEditor_PluginHost")
                    {
                        throw new Exception("PMDE専用です。");
                    }
                    break;
                default:
                    throw new Exception("Versionの判別が不能です。");
            }
        }
    }
}
