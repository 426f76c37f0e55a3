/*
 * Plugin entry point: Run checks that the host is the PMX editor, then builds and shows the
 * vertex-list window on the first call and toggles its visibility on later calls, and Dispose
 * closes it. Any exception from the check or from setting up the form is shown in a warning box
 * rather than passed to the host.
 */
using System;

using PEPlugin;

namespace SelectVertexList
{
    public class CSScriptClass : PEPluginClass
    {
        // Private Field
        private MainForm m_form;

        // Constructor
        public CSScriptClass()
        {
            m_option = new PEPluginOption(false, true, "[VERTEX] 選択頂点の個別選択");
        }

        // Main
        public override void Run(IPERunArgs args)
        {
            try
            {

                // PEPluginで限定（version = 0 → Pmx編集、version = 1 → Pmd編集）
                CheckVersion(args);

                // One form instance is kept across runs, so connecting it to the host and the
                // first vertex load happen only once.
                if (m_form == null)
                {
                    m_form = new MainForm();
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
                System.Windows.Forms.MessageBox.Show(
                    ex.Message, "エラー",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }

        // Exit
        public override void Dispose()
        {
            if (m_form != null)
            {
                m_form.Close();
                // Clearing the field lets a later Run build a new form.
                m_form = null;
            }
        }

        // Plugin Editor Check
        private void CheckVersion(IPERunArgs args, int version = 0)
        {
            // Run passes no version, so the default 0 selects the PMX check, and the host name
            // must match exactly.
            switch (version)
            {
                case 0: // Pmx Editor
                    if (args.Host.Name != "PmxEditor_PluginHost")
                        throw new Exception("PMXE専用です。");
                    break;

                case 1:
                    if (args.Host.Name != "PMDEditor_PluginHost")
                        throw new Exception("PMDE専用です。");
                    break;

                default:
                    throw new Exception("Versionの判別が不能です。");
            }
        }
    }
}
