/*
 * Plugin entry point that runs a vertex mirror-editing window inside the PMX editor host. The
 * first Run checks the host, creates one MainForm, hands it the run arguments so it can reach the
 * model and view, and shows it. Later runs only toggle that same window's visibility. Dispose
 * closes the form and drops it, so a later Run builds a fresh one. Any error raised while running
 * is shown in a message box instead of reaching the host.
 */
using System;
using System.Windows.Forms;

namespace TVertex
{
    public class CSScriptClass : PEPlugin.PEPluginClass
    {
        private MainForm m_form;

        public CSScriptClass()
            : base()
        {
            //頂点のみPMXからだけ使用可能
            m_option = new PEPlugin.PEPluginOption(false, true, Name);
        }

        public override string Name
        {
            get { return "[VERTEX] 選択頂点の鏡像操作"; }
        }

        public override string Version
        {
            get { return "1.0.0"; }
        }
        public override string Description
        {
            get { return "選択頂点の鏡像操作"; }
        }

        public override void Run(PEPlugin.IPERunArgs args)
        {
            try
            {
                CheckPMXE(args);

                // The form is created and wired to the host only once; later calls reuse it, so
                // the arguments from the first run stay in effect.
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
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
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
        /// Throws when the host reports any name other than the PMX editor's, so Run stops before a
        /// form is created.
        /// </summary>
        public void CheckPMXE(PEPlugin.IPERunArgs args)
        {
            if (args.Host.Name != "PmxEditor_PluginHost")
            {
                throw new SystemException("PMDEでは動作しません。");
            }
        }

    }
}
