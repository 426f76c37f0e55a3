/*
 * Plugin entry point for a host editor that shows one camera-control window. Run checks the host
 * name, then creates the form once, passes it the run arguments and shows it. Later runs only
 * toggle the form's visibility. Any exception from the check or from form setup is shown in a
 * message box instead of propagating. Dispose closes and releases the form.
 */
using System;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Form;


namespace CameraCon
{
    /// <summary>
    /// プラグイン本体
    /// </summary>
    public class CSScriptClass : PEPluginClass
    {
        /// <summary>
        /// Kept between Run calls so only one window exists. It is null until the first successful
        /// Run and again after Dispose.
        /// </summary>
        private MainForm m_form;
        
        // Form形式だとpluginの読み込み順に依存してしまう
        // Isolatedだと呼び出しごとにForm情報が初期化されてしまう
        
        /// <summary>
        /// プラグイン初期設定のコンストラクタ
        /// </summary>
        /// <remarks>
        /// オプション設定をしています。
        /// </remarks>
        public CSScriptClass() : base()
        {
            m_option = new PEPluginOption(false, true, "[View] カメラコントロール");
        }
        
        
        /// <summary>
        /// プラグインから呼び出される実行関数
        /// </summary>
        /// <param name="args"></param>
        public override void Run(IPERunArgs args)
        {
            try {
                CheckVersion(args);
                
                if (m_form == null) {
                    m_form = new MainForm();
                    m_form.SetHostArgs(args);
                    m_form.Visible = true;
                } else {
                    // Later runs flip visibility, so a visible form hides and a hidden one
                    // reappears. The arguments are not passed to the form again.
                    m_form.Visible = !m_form.Visible;
                }
            } catch (Exception e) {
                MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }


        /// <remarks>
        /// プラグインが破棄されると呼び出されます
        /// </remarks>
        public override void Dispose()
        {
            if (m_form != null) {
                m_form.Close();
                // Cleared so that a Run after Dispose builds a fresh form rather than touching a
                // closed one.
                m_form = null;
            }
        }


        /// <summary>
        /// 汎用性のためのバージョンチェック用
        /// </summary>
        /// <param name="version">0=PMXEditor, 1=PMDEditor</param>
        private void CheckVersion(IPERunArgs args, int version = 0)
        {
            // Run passes no version, so it always uses 0 and requires the PMX host name. Any value
            // other than 0 or 1 throws.
            switch (version) {
                case 0:
                    if ("PmxEditor_PluginHost" != args.Host.Name) {
                        throw new System.Exception("PMXE専用です。");
                    }
                    break;
                case 1:
                    if ("PMDEditor_PluginHost" != args.Host.Name) {
                        throw new System.Exception("PMDE専用です。");
                    }
                    break;
                default:
                    throw new System.Exception("Versionの判別が不能です。");
            }
        }
    }
}
