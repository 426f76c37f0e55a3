/*
 * Import options dialog: how a loaded file is applied (as new, merged in, or replacing vertex
 * position/normal or UV), plus scale and bone options. The radio buttons are the only store of the
 * mode. Every checked change re-runs the enable logic, which also reads the file type the caller
 * set. Set FileType before Mode or FixOpenMode, because SetEnableCtrl_Add reads m_fileType at the
 * moment it runs.
 */
using System;
using System.Windows.Forms;

namespace PmxViewUI
{
    /// <summary>
    /// ファイル読み込み設定ダイアログ
    /// </summary>
    public partial class ImportForm : Form
    {
        /// <summary> 読み込み方法 </summary>
        public enum OpenMode
        {
            New,        // 新規
            Add,        // 追加(結合)
            VertexPN,   // 頂点位置/法線の置換
            VertexUV,   // 頂点UVの置換
        }

        /// <summary> 読み込むファイルの種類 </summary>
        public enum FileTypeKind
        {
            PMX,
            X,
        }

        /// <summary>
        /// Read by SetEnableCtrl_Add. Changing it through FileType does not re-run that method, so
        /// the bone options only catch up on the next mode change.
        /// </summary>
        private FileTypeKind m_fileType = FileTypeKind.PMX;

        public ImportForm()
        {
            InitializeComponent();
        }

        /// <summary> 読み込み方法 </summary>
        public OpenMode Mode
        {
            get
            {
                // The buttons are tested in order Add, VertexPN, VertexUV. If none of these is
                // checked, the result is New, even if rdoNew is unchecked too.
                if (rdoAdd.Checked) return OpenMode.Add;
                if (rdoVertexPN.Checked) return OpenMode.VertexPN;
                if (rdoVertexUV.Checked) return OpenMode.VertexUV;
                return OpenMode.New;
            }
            set
            {
                // One button ends up checked. Each state change fires rdoMode_CheckedChanged,
                // which reads Mode again and updates the bone options.
                rdoNew.Checked = (value == OpenMode.New);
                rdoAdd.Checked = (value == OpenMode.Add);
                rdoVertexPN.Checked = (value == OpenMode.VertexPN);
                rdoVertexUV.Checked = (value == OpenMode.VertexUV);
            }
        }

        /// <summary> ファイルの種類 (Xファイルの時のみXファイル用の項目を有効にする) </summary>
        public FileTypeKind FileType
        {
            get { return m_fileType; }
            set
            {
                m_fileType = value;
                // Only the emissive option follows the file type here. The bone options follow it
                // through SetEnableCtrl_Add.
                chkEmissiveAmbient.Enabled = (value == FileTypeKind.X);
            }
        }

        /// <summary> 読み込み方法を固定する(選択不可にする) </summary>
        public void FixOpenMode(OpenMode mode)
        {
            Mode = mode;
            // Disabling the group stops the user from changing the mode, but code can still set
            // Mode.
            grpMode.Enabled = false;
        }

        /// <summary> 新規読み込み用に項目の有効/無効を設定 </summary>
        public void SetEnableCtrl_New()
        {
            // Used for every mode except Add, so replacing vertex data also turns these options
            // off.
            chkAutoBoneName.Enabled = false;
            chkBonePosition.Enabled = false;
            chkMergeBone.Enabled = false;
        }

        /// <summary> 追加読み込み用に項目の有効/無効を設定 </summary>
        public void SetEnableCtrl_Add()
        {
            // Bone naming and bone position apply only to X files. Merging bones with the same
            // name is allowed for both file types.
            chkAutoBoneName.Enabled = (m_fileType == FileTypeKind.X);
            chkBonePosition.Enabled = (m_fileType == FileTypeKind.X);
            chkMergeBone.Enabled = true;
        }

        /// <summary>
        /// モデル倍率の初期値を設定
        ///  0:等倍 1:Xファイル読み込み(x10) 2:Xファイル出力(x0.1)
        /// </summary>
        public void SetModelScaleType(int type)
        {
            // Same mapping as the export dialog: 1 gives 10, 2 gives 0.1, and anything else gives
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
            get { return (float)numModelScale.Value; }
        }

        /// <summary> エッジ幅も倍率に合わせる </summary>
        public bool EnableEdgeScale
        {
            get { return chkEdgeScale.Checked; }
            set { chkEdgeScale.Checked = value; }
        }

        /// <summary> ボーン名をファイル名にする </summary>
        public bool AutoBoneName
        {
            get { return chkAutoBoneName.Checked; }
        }

        /// <summary> ボーン位置を頂点の中心にする </summary>
        public bool BonePosition
        {
            get { return chkBonePosition.Checked; }
        }

        /// <summary> 同名ボーンを統合する </summary>
        public bool MergeBone
        {
            get { return chkMergeBone.Checked; }
        }

        /// <summary> Emissive を Ambient として扱う </summary>
        public bool EmissiveAmbient
        {
            get { return chkEmissiveAmbient.Checked; }
        }

        // 読み込み方法の変更に合わせて項目の有効/無効を切り替える
        private void rdoMode_CheckedChanged(object sender, EventArgs e)
        {
            // All four radio buttons share this handler. Only Add turns bone options on; New,
            // VertexPN and VertexUV all turn them off.
            if (Mode == OpenMode.Add) SetEnableCtrl_Add();
            else SetEnableCtrl_New();
        }
    }
}
