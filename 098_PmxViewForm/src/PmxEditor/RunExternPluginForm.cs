/*
 * Lets the user pick a DLL anywhere on disk and run the plugins found in it through the
 * PluginManager given to Initialize, which must be called before Run is clicked. The Run handler
 * first looks for ordinary IPEPlugin types; if any are found they are run and the C plugin search
 * is skipped, otherwise C plugins from the same file are run. Each plugin started here is kept in
 * a list and disposed when the form closes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Info;
using PmxLib;
using PXCPlugin;

namespace PmxEditor
{
    /// <summary>
    /// 外部プラグイン実行画面
    /// プラグインフォルダ外のDLLを指定してプラグインを実行する
    /// </summary>
    internal partial class RunExternPluginForm : Form
    {
        /// <summary>
        /// Set by Initialize; btnRun_Click calls through it, so Run fails if it is still null.
        /// </summary>
        private PluginManager m_manager;

        /// <summary>
        /// この画面から実行したプラグイン. 画面を閉じる(終了する)ときに破棄する
        /// </summary>
        private List<IPEPlugin> m_runPlugins = new List<IPEPlugin>();
        private List<CPluginInfo> m_runCPlugins = new List<CPluginInfo>();

        public FormCloseHide CloseHide { get; private set; }

        public RunExternPluginForm()
        {
            InitializeComponent();
            this.CloseHide = new FormCloseHide(this);

            // プラグイン終了
            this.FormClosed += (sender, e) =>
            {
                // Disposes everything started from this form, then clears both lists so they hold
                // no disposed objects.
                foreach (var p in m_runPlugins)
                {
                    p.Dispose();
                }
                m_runPlugins.Clear();
                foreach (var info in m_runCPlugins)
                {
                    info.Dispose();
                }
                m_runCPlugins.Clear();
            };
        }

        public void Initialize(PluginManager manager)
        {
            this.m_manager = manager;
        }

        private void btnRef_Click(object sender, EventArgs e)
        {
            using (var dlg = new OpenFileDialog())
            {
                dlg.Filter = "プラグイン (*.dll)|*.dll|すべてのファイル (*.*)|*.*";
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    this.txtPath.Text = dlg.FileName;
                }
            }
        }

        private void btnRun_Click(object sender, EventArgs e)
        {
            string path = this.txtPath.Text.Trim();
            // A missing file stops here with a warning and nothing is run.
            if (!File.Exists(path))
            {
                MessageBox.Show("ファイルが見つかりません.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // The DLL's own directory is the search folder for both plugin kinds.
            string folder = Path.GetDirectoryName(path);

            // 通常プラグイン
            var plugins = PluginInfo<IPEPlugin>.FindPlugin(path, folder, typeof(IPEPlugin).FullName);
            foreach (var p in plugins)
            {
                m_runPlugins.Add(p.Module);
                m_manager.RunPlugin(p.Module, p.AssemblyPath, false);
            }
            // Returns once any ordinary plugin was found, so a DLL holding both kinds runs only
            // the ordinary ones.
            if (plugins.Length > 0) return;

            // Cプラグイン
            var cplugins = CPluginInfo.FindPlugin(path, folder, false);
            // A null or empty result gets a warning and nothing is run.
            if (cplugins == null || cplugins.Length <= 0)
            {
                MessageBox.Show("実行できるプラグインが見つかりません.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            foreach (var info in cplugins)
            {
                // The manager keeps the last run one for its connector until it is released.
                info.Released += (s, ev) => m_manager.ReleaseExtRunCPlugin();
                m_runCPlugins.Add(info);
                m_manager.RunCPlugin(info, path);
            }
        }
    }
}
