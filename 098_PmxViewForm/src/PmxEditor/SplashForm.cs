/*
 * Shows a small window with the product name during startup and removes it through a one-time idle
 * handler.
 */
using System;
using System.Windows.Forms;

namespace PmxEditor
{
    /// <summary>
    /// 起動画面
    /// </summary>
    public partial class SplashForm : Form
    {
        public SplashForm()
        {
            InitializeComponent();
            lblTitle.Text = Application.ProductName + Environment.NewLine + "起動中...";
        }

        /// <summary>
        /// 起動画面を表示する
        ///  メッセージループが最初に空いた時(メインウィンドウの表示後)に閉じる
        /// </summary>
        public static void ShowSplashForm()
        {
            SplashForm form = new SplashForm();
            form.Show();
            // Paints at once, before any message loop runs.
            form.Refresh();
            Application.Idle += form.Application_Idle;
        }

        private void Application_Idle(object sender, EventArgs e)
        {
            // Unsubscribing first keeps later idle events from closing again.
            Application.Idle -= Application_Idle;
            Close();
        }
    }
}
