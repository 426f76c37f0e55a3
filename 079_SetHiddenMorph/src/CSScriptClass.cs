/*
 * Moves the morph selected in the host editor's list into panel 0, and a Japanese comment marks
 * panel 0 as the hidden frame. It then writes the edited model back to the host and refreshes the
 * morph list. Run stores the host connectors, takes the current PMX state and calls
 * SetHiddenMorph. Any exception, including having no morph selected, ends as a message box rather
 * than escaping to the host.
 */
namespace SetHiddenMorph
{
    using System;
    using System.Windows.Forms;
    using PEPlugin;
    using PEPlugin.Form;
    using PEPlugin.Pmd;
    using PEPlugin.Pmx;
    using PEPlugin.SDX;
    using PEPlugin.View;

    /// <summary>
    /// 標準的なプラグイン（固有メニューに登録，編集対象のモデルオブジェクトに対して作用する）
    /// </summary>
    public class CSScriptClass : PEPluginClass
    {
        // ホスト関連
        public IPEPluginHost host;
        public IPEBuilder builder;
        public IPEShortBuilder bd;
        public IPEConnector connect;

        // 拡張プラグイン用
        public IPEXPmd pex;
        public IPXPmx PMX;
        public IPEFormConnector Form;
        public IPXPmxViewConnector PMXView;
        public IPEPMDViewConnector PMDView;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CSScriptClass()
        {
            m_option = new PEPluginOption(false, true, "[MORPH] 隠しモーフにする");
        }

        /// <summary>
        /// メイン関数
        /// </summary>
        /// <param name="args">各種引数の格納されたIPERunArgsオブジェクト</param>
        public override void Run(IPERunArgs args)
        {
            try
            {
                host = args.Host;
                connect = host.Connector;
                // Edits to this state reach the host only when Update passes it to Pmx.Update.
                PMX = connect.Pmx.GetCurrentState();
                Form = connect.Form;
                SetHiddenMorph();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        public void Update()
        {
            // The model is pushed before the list refresh so the list reflects the changed panel.
            connect.Pmx.Update(PMX);
            connect.Form.UpdateList(UpdateObject.Morph);
        }

        /// <summary>
        /// 隠しモーフにする
        /// </summary>
        public void SetHiddenMorph()
        {
            // A negative index means no morph is selected, so nothing is changed.
            if (Form.SelectedExpressionIndex >= 0)
            {
                var morph = PMX.Morph[Form.SelectedExpressionIndex];
                morph.Panel = 0; // 隠し枠
                Update();
                return;
            }
            else
            {
                // Run's catch shows this text to the user as a warning box.
                throw new Exception("モーフが選択されていません。");
            }
        }
    }
}
