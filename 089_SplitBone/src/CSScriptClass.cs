/*
 * Registers a plugin with the PEPlugin host whose Run opens one bone-splitting MainForm on the
 * first call and toggles its visibility on later calls. The host run arguments are handed to the
 * form only once, when it is created. Dispose closes that form and drops the reference.
 */
using System;
using PEPlugin;

namespace SplitBone
{
    public class CSScriptClass : PEPluginClass
    {
        // コンストラクタ
        public CSScriptClass()
            : base()
        {
            // プラグインオプション
            m_option = new PEPluginOption(
                    false,	// Runが実行されたらプラグインエディタを閉じる場合はtrue
                    true,	// Setting呼出し可能プラグインは true
                    "[BONE] 選択したボーンを分割する。"
                    );
        }

        // フォーム表示
        private MainForm m_form = null;

        // 実行
        public override void Run(IPERunArgs args)
        {
            try
            {
                // The form is reused after creation, so SetHostArgs only ever receives the
                // arguments of the first Run.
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
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message, "エラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }
        // 解放
		public override void Dispose()
        {
            if (m_form != null)
            {
                m_form.Close();
                m_form = null;
            }
        }
    }
}
