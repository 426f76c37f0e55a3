using System;
using System.Windows.Forms;

namespace PmxEditor
{
    /// <summary>
    /// PMDボーン種類の選択ダイアログ
    /// </summary>
    internal partial class PmdBoneKindForm : Form
    {
        public PmdBoneKindForm()
        {
            InitializeComponent();
            // Items follow the KindType numbering, so the combo index is the kind.
            for (int i = 0; i < PMD_Bone.KindText.Length; i++)
            {
                cmbKind.Items.Add(i.ToString() + " : " + PMD_Bone.KindText[i]);
            }
            // Unknown is preselected; choosing OK with it leaves the bones untouched.
            SetBoneKind(PMD_Bone.KindType.Unknown);
        }

        /// <summary> 選択するボーン種類を設定 </summary>
        public void SetBoneKind(PMD_Bone.KindType kind)
        {
            cmbKind.SelectedIndex = (int)kind;
        }

        /// <summary> 選択されたボーン種類 </summary>
        public PMD_Bone.KindType GetBoneKind()
        {
            return (PMD_Bone.KindType)cmbKind.SelectedIndex;
        }
    }
}
