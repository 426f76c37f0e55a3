/*
 * Version dialog whose label is filled at construction with the application's product name and
 * version, one per line.
 */
using System;
using System.Windows.Forms;

namespace PmxEditor
{
    /// <summary>
    /// バージョン情報ダイアログ
    /// </summary>
    public partial class VersionForm : Form
    {
        public VersionForm()
        {
            InitializeComponent();
            lblVersion.Text = Application.ProductName + Environment.NewLine
                + "Version " + Application.ProductVersion;
        }
    }
}
