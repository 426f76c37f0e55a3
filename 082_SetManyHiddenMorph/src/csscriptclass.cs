/*
 * Adds a plugin menu entry whose Run builds the morph-hiding form on first use, passing it the
 * host arguments, and on later runs toggles its visibility. Dispose closes that form and drops the
 * reference when the plugin is unloaded. Any exception raised while showing the form is shown as a
 * warning box.
 */
using System;
using PEPlugin;
using System.Windows.Forms;

namespace SetManyHiddenMorph
{
    public class CSScriptClass : PEPluginClass
    {
        private MainForm m_form;

        public CSScriptClass() :
            base()
        {
            m_option = new PEPluginOption(
              false,
              true,
              "[MORPH] 隠しモーフにする。（複数選択）"
            //プラグインメニューに表示される文字列
            );
        }

        public override void Run(IPERunArgs args)
        {
            try
            {
                //フォームを表示させる
                if (m_form == null)
                {
                    m_form = new MainForm();
                    m_form.SetHostArgs(args);
                    m_form.Visible = true;
                }
                else
                {
                    // Later runs reuse the same form instead of building a new one, so its host
                    // interfaces and morph list are kept between runs.
                    m_form.Visible = !m_form.Visible;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        public override void Dispose()
        {
            //クリーンアップ用（アンロード時の処理）
            if (m_form != null)
            {
                m_form.Close();
                m_form = null;
            }
        }
    }
}
