/*
 * Export options dialog: a model scale, an edge-scale toggle, and X-file options kept in one group
 * so a caller can disable them together through EnableXFile. The caller sets the starting scale
 * and enabled state before showing the dialog, then reads the properties after OK. Each property
 * reads its control directly, so it returns whatever the user last left there.
 */
using System;
using System.Windows.Forms;

namespace PmxViewUI
{
    /// <summary>
    /// ファイル出力設定ダイアログ
    /// </summary>
    public partial class ExportForm : Form
    {
        public ExportForm()
        {
            InitializeComponent();
        }

        /// <summary> Xファイル用の項目を有効にする </summary>
        public bool EnableXFile
        {
            get { return grpXFile.Enabled; }
            set { grpXFile.Enabled = value; }
        }

        /// <summary> Xファイルをバイナリ形式で出力する </summary>
        public bool XBinary
        {
            get { return chkXBinary.Checked; }
        }

        /// <summary> Emissive を Ambient として扱う </summary>
        public bool EmissiveAmbient
        {
            get { return chkEmissiveAmbient.Checked; }
        }

        /// <summary>
        /// モデル倍率の初期値を設定
        ///  0:等倍 1:Xファイル読み込み(x10) 2:Xファイル出力(x0.1)
        /// </summary>
        public void SetModelScaleType(int type)
        {
            // Only 1 and 2 are special. Any other value, including negatives, resets the scale to
            // 1.
            switch (type)
            {
                case 1: numModelScale.Value = 10m; break;
                case 2: numModelScale.Value = 0.1m; break;
                default: numModelScale.Value = 1m; break;
            }
        }

        /// <summary> モデル倍率 </summary>
        public float ModelScale
        {
            // The decimal is narrowed to float, so a value such as 0.1 comes back as the nearest
            // float rather than exactly 0.1.
            get { return (float)numModelScale.Value; }
        }

        /// <summary> エッジ幅も倍率に合わせる </summary>
        public bool EnableEdgeScale
        {
            get { return chkEdgeScale.Checked; }
            set { chkEdgeScale.Checked = value; }
        }
    }
}
