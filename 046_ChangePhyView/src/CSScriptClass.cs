/*
 * Registers a viewer plugin for the PMX editor host that creates one MainForm on the first run and
 * toggles its visibility on later runs. Each run first checks the host name, and a failed check is
 * shown as a warning box instead. Dispose closes the form and clears the reference.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.Pmd;
using PEPlugin.View;
using PEPlugin.Vmd;
using PEPlugin.Form;
using PEPlugin.SDX;

namespace ChangePhyView
{
    public class CSScriptClass : PEPluginClass
    {
        /// <summary>
        /// Kept across runs so the same window is reused; null means no form exists yet.
        /// </summary>
        MainForm m_form;
        public CSScriptClass()
        {
            // 中身: PEPluginOption(bool isNeedBackup, bool isNeedManualBackup, string advanceBackupStr)
            m_option = new PEPluginOption(false, true, "[View] 剛体・Jointの表示コントロール");
        }
        public override void Run(IPERunArgs args)
        {
            try
            {
                CheckVersion(args);//PMD・PMXEditorチェック

                if (m_form == null)
                {
                    m_form = new MainForm();
                    m_form.SetHostArgs(args);
                    m_form.Visible = true;
                }
                else
                {
                    // Later runs flip visibility rather than opening a second window.
                    m_form.Visible = !m_form.Visible;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            return;

        }
        //解放処理(最終的にPEに登録されたPlugin/Scriptのインスタンスはすべて解放されます)
        public override void Dispose()
        {
            if (m_form != null)
            {
                m_form.Close();
                // Cleared so a later Run builds a new form rather than reusing the closed one.
                m_form = null;
            }
        }

        #region 固定関数
        /// <summary>
        /// Version 0 requires the PMX editor host, 1 rejects only the PMD editor host, and any
        /// other value throws.
        /// </summary>
        private void CheckVersion(IPERunArgs args, int version = 0)
        {
            switch (version)
            {
                case 0:
                    if (args.Host.Name != "PmxEditor_PluginHost")
                        throw new Exception("PMXE専用です。");
                    break;
                case 1:
                    if (args.Host.Name == "PMDEditor_PluginHost")
                        throw new Exception("PMDE専用です。");
                    break;
                default:
                    throw new Exception("Versionの判別が不能です。");
            }
        }
        #endregion

    }
}
