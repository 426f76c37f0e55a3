/*
 * Adds a PMX Editor plugin command that reorders morphs to follow panel order. Run builds the new
 * order with the Lib helper, applies it, then refreshes the editor, showing any failure in a
 * warning dialog.
 */
using System;
using System.Windows.Forms;     // メッセージボックス用
using UnvisibleMaterialMorph;

namespace OrderMorphType2
{
    // PMXEditor起動時に、pluginフォルダ内に存在するクラスのうち
    // 最初に見つかる PEPluginClass を継承したクラスのコンストラクタが実行される
    public class CSScriptClass : PEPlugin.PEPluginClass
    {
        /// <summary>
        /// The option's text is the command name shown in the main menu.
        /// </summary>
        public CSScriptClass()
            : base()
        {
            //メインメニューにコマンド名：モーフをパネル順に並べ替え
            this.m_option = new PEPlugin.PEPluginOption(false, true, "[MORPH] モーフをパネル順に並べ替え(パネルリスト内も並べ替え)");
        }

        // メッセージの受信
        public override void Run(PEPlugin.IPERunArgs args)
        {
            // Order matters here: Update must follow OrderMorh, or the editor keeps showing the
            // old list.
            try
            {
                // pe内で頻繁に使用するものを簡略化するライブラリ
                Lib pe = new Lib(args);

                // モーフを並び変える
                pe.OrderMorh(pe.OrderMorph4PanelType2(1));

                // リストボックスを更新しないと、変更前の状態のままになってしまう
                pe.Update();
            }
            catch (Exception e)
            {
                // Any exception is reported here instead of leaving Run.
                MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
