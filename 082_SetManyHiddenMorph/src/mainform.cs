/*
 * Shows each morph of the host's current model in a multi-select list and sets the Panel of every
 * selected morph to 0, which the button text calls hiding. SetHostArgs must run before any button
 * is used, because it stores the host interfaces and the model clone that the handlers read. An
 * edit fetches a fresh clone, changes it, writes it back through the connector and asks the host
 * to refresh its morph list.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using PEPlugin;

namespace SetManyHiddenMorph
{
    public partial class MainForm : Form
    {
        #region フィールド
        /// <summary>
        /// Stays null until SetHostArgs. InitializeValue reads Host from it, so it is called again
        /// on each list refresh.
        /// </summary>
        private IPERunArgs args;

        public IPEPluginHost host;
        public IPEBuilder builder;

        public IPEShortBuilder bd;
        public IPEConnector connect;

        public PEPlugin.Pmx.IPXPmx PMX;

        public PEPlugin.Form.IPEFormConnector Form;

        public PEPlugin.View.IPXPmxViewConnector PMXView;

        public PEPlugin.View.IPEPMDViewConnector PMDView;
        #endregion

        #region ホストアプリケーション用メソッド

        /// <summary>
        /// ホストアプリケーション用メソッド
        /// 起動時引数、ホスト情報のセット
        /// </summary>
        /// <param name="args">起動時引数</param>
        public void SetHostArgs(IPERunArgs args)
        {
            this.args = args;
            //モデル情報のセットはここで
            InitializeValue();
        }

        #endregion

        #region フォーム初期化

        /// <summary>
        /// 初期化
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// フォーム上のコントロールなどの初期化。モデル情報をセット
        /// </summary>
        private void InitializeValue()
        {
            //ホストアプリケーションのインターフェース取得
            host = args.Host;
            builder = host.Builder;
            bd = host.Builder.SC;
            connect = host.Connector;
            Form = connect.Form;

            //＊＊クローンを取得＊＊
            //現在編集中のモデルの情報をクローンを作成して引っ張ってくる（クローンを取らないと生情報触って危険）
            PMX = connect.Pmx.GetCurrentState();

            //モデルビューにアクセスできるインターフェースを取得
            PMXView = connect.View.PmxView;
            PMDView = connect.View.PMDView;

            InitializeMorphList();
        }

        private void InitializeMorphList()
        {
            // Selection is cleared before the items are cleared. BeginUpdate and EndUpdate stop a
            // redraw for every added item.
            MorphList.ClearSelected();
            MorphList.BeginUpdate();
            MorphList.Items.Clear();
            for (int i = 0; i < PMX.Morph.Count(); i++)
            {
                // Item i stands for PMX.Morph[i], and exec_Click relies on this when it uses
                // SelectedIndices as morph indices.
                MorphList.Items.Add(PMX.Morph[i].Panel + " | " + PMX.Morph[i].Kind + " : " + PMX.Morph[i].Name);
            }
            MorphList.EndUpdate();
        }
        #endregion

        #region フォーム上のボタンのイベント

        /// <summary>
        /// Edits to the clone stay in the clone until Update pushes them to the host. UpdateList
        /// then refreshes the host's morph display.
        /// </summary>
        private void UpdateModel()
        {
            //＊＊モデルに反映＊＊
            //－クローンを編集した場合は、
            //モデルに反映すること。
            connect.Pmx.Update(PMX);

            //＊＊ビューの更新要求＊＊
            Form.UpdateList(PEPlugin.Pmd.UpdateObject.Morph);

        }

        private void exec_Click(object sender, EventArgs e)
        {
            try
            {
                //モデルを取得
                PMX = connect.Pmx.GetCurrentState();

                // The clone is fetched again first, so changes made in the host after the list was
                // built are kept. The selected indices are applied to this new clone, so they
                // assume the morph order has not changed.
                if (MorphList.SelectedIndices.Count == 0)
                {
                    // An empty selection is shown as a message by the catch below, and the model
                    // is left unchanged.
                    throw new Exception("モーフが選択されていません。");
                }

                //選択したモーフを隠しモーフにする
                for (int i = 0; i < MorphList.SelectedIndices.Count; i++)
                {
                    PEPlugin.Pmx.IPXMorph M = PMX.Morph[MorphList.SelectedIndices[i]];
                    M.Panel = 0;
                }
                UpdateModel();

                MessageBox.Show("モーフを隠しモーフにしました。");

            }
            catch (Exception e2)
            {
                MessageBox.Show(e2.Message);
            }
            finally
            {
                // Runs on success and on failure, rebuilding the list from PMX so the shown panel
                // values match the clone. This also clears the selection.
                InitializeMorphList();
            }
        }

        private void UpdateMorphList_Click(object sender, EventArgs e)
        {
            // Fetches the host interfaces and a new clone again, then rebuilds the list.
            InitializeValue();
        }
        #endregion

        /// <summary>
        ///ユーザーがフォームを閉じた時は非表示にするだけにする
        /// </summary>
        private void MainForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Only a close by the user is cancelled and turned into a hide, so Run can show the
            // same instance again.
            if (e.CloseReason == System.Windows.Forms.CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Visible = false;
            }
        }
    }
}
