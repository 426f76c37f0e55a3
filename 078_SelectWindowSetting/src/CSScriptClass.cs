/*
 * Runs as a plugin for the editor host: the first run creates and shows a MainForm, and later runs
 * show or hide that same form. Run first checks the host's name through CheckVersion, which throws
 * if it does not match. Run catches any exception from its steps and shows the message in a
 * warning dialog, so nothing leaves Run. The one form is kept in m_form, and Dispose closes and
 * clears it.
 */
using System;
using System.Windows.Forms;
using Plugin = PEPlugin;
using PmdStruct = PEPlugin.Pmd;
using PmxStruct = PEPlugin.Pmx;

namespace SelectWindowSetting
{
    /// <summary>
    /// プラグインのメインクラス。
    /// </summary>
    public class CSScriptClass : PEPlugin.PEPluginClass
    {
        #region [Private Section.]

        /// <summary>
        /// メインフォーム。
        /// </summary>
        private MainForm m_form;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CSScriptClass()
            : base()
        {
            // 説明をオプション情報に格納
            m_option = new Plugin.PEPluginOption(
                false,
                true,
                "[View] ウィンドウ位置･サイズ設定選択");  // オプション説明文
        }

        #endregion

        #region [Public Section.]

        /// <summary>
        /// 実行メソッド。(1)
        /// </summary>
        /// <param name="args">PPEを実行したプラグインホストからの引数。</param>
        public override void Run(Plugin.IPERunArgs args)
        {
            try
            {
                // With the default version 0, only the host named "PmxEditor_PluginHost" passes;
                // any other host throws before the form is touched.
                CheckVersion(args);

                if (m_form == null)
                {
                    m_form = new MainForm();
                    // Host args are handed over only at creation; later runs reuse the form
                    // without passing their new args.
                    m_form.SetHostArgs(args);
                    m_form.Visible = true;
                }
                else
                {
                    // Later runs flip visibility instead of building a new form, so the form keeps
                    // its state between hide and show.
                    m_form.Visible = !m_form.Visible;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message,
                    "エラー",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// リソースを解放する。
        /// </summary>
        public override void Dispose()
        {
            // 自前のリソースを解放
            if (m_form != null)
            {
                m_form.Close();
                // Clearing the field lets a later Run build a new form instead of toggling one
                // that is already closed.
                m_form = null;
            }
        }

        /// <summary>
        /// バージョン対応チェック。
        /// </summary>
        /// <param name="args">PPEを実行したプラグインホストからの引数。</param>
        /// <param name="version">対応バージョン。0:PMX 1:PMD</param>

        private void CheckVersion(Plugin.IPERunArgs args, int version = 0)
        {
            // The version picks the expected host name: 0 for the PMX editor, 1 for the PMD
            // editor. Any other value throws.
            switch (version)
            {
                case 0:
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

        #endregion
    }
}
