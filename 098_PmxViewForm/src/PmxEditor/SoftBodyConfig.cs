/*
 * Lays out twenty-five PSliderCtrl rows on the soft body panel, giving each its label, value range
 * and place in the order set by a running counter n. SetupSlider turns that counter into a
 * two-column grid of thirteen rows, so the first thirteen sliders fill the left column and the
 * rest the right. Four iteration sliders run in integer mode over 0 to 100; the others cover 0 to
 * 1, except pressure at -1 to 1.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PmxViewForm;

namespace PmxEditor
{
    /// <summary>
    /// ソフトボディ詳細設定パネル
    /// </summary>
    internal partial class SoftBodyConfig : UserControl
    {
        /// <summary> スライダの行数(1列あたり) </summary>
        const int SliderRows = 13;

        public SoftBodyConfig()
        {
            InitializeComponent();

            // n is each slider's grid slot, so moving a call within this list moves that slider on
            // screen.
            int n = 0;
            SetupSlider(psCtrl_VCF, "VCF 速度補正", 0.0, 1.0, n++);
            SetupSlider(psCtrl_DP, "DP 減衰", 0.0, 1.0, n++);
            SetupSlider(psCtrl_DG, "DG 抗力", 0.0, 1.0, n++);
            SetupSlider(psCtrl_LF, "LF 揚力", 0.0, 1.0, n++);
            SetupSlider(psCtrl_PR, "PR 圧力", -1.0, 1.0, n++);
            SetupSlider(psCtrl_VC, "VC 体積保存", 0.0, 1.0, n++);
            SetupSlider(psCtrl_DF, "DF 動摩擦", 0.0, 1.0, n++);
            SetupSlider(psCtrl_MT, "MT 形状維持", 0.0, 1.0, n++);
            SetupSlider(psCtrl_CHR, "CHR 剛体硬さ", 0.0, 1.0, n++);
            SetupSlider(psCtrl_KHR, "KHR 動的硬さ", 0.0, 1.0, n++);
            SetupSlider(psCtrl_SHR, "SHR 軟体硬さ", 0.0, 1.0, n++);
            SetupSlider(psCtrl_AHR, "AHR アンカー", 0.0, 1.0, n++);
            SetupSlider(psCtrl_SRHR_CL, "SRHR_CL", 0.0, 1.0, n++);
            SetupSlider(psCtrl_SKHR_CL, "SKHR_CL", 0.0, 1.0, n++);
            SetupSlider(psCtrl_SSHR_CL, "SSHR_CL", 0.0, 1.0, n++);
            SetupSlider(psCtrl_SR_SPLT_CL, "SR_SPLT_CL", 0.0, 1.0, n++);
            SetupSlider(psCtrl_SK_SPLT_CL, "SK_SPLT_CL", 0.0, 1.0, n++);
            SetupSlider(psCtrl_SS_SPLT_CL, "SS_SPLT_CL", 0.0, 1.0, n++);
            // 反復回数は整数 (整数モードではスライダ目盛り 0～100 がそのまま値)
            SetupSlider(psCtrl_V_IT, "V_IT 速度反復", 0.0, 100.0, n++, true);
            SetupSlider(psCtrl_P_IT, "P_IT 位置反復", 0.0, 100.0, n++, true);
            SetupSlider(psCtrl_D_IT, "D_IT ドリフト", 0.0, 100.0, n++, true);
            SetupSlider(psCtrl_C_IT, "C_IT クラスタ", 0.0, 100.0, n++, true);
            SetupSlider(psCtrl_LST, "LST 線形剛性", 0.0, 1.0, n++);
            SetupSlider(psCtrl_AST, "AST 角度剛性", 0.0, 1.0, n++);
            SetupSlider(psCtrl_VST, "VST 体積剛性", 0.0, 1.0, n++);
        }

        /// <summary>
        /// スライダの配置と範囲設定 (2列に並べる)
        /// </summary>
        void SetupSlider(PSliderCtrl ps, string name, double min, double max, int pos, bool integer = false)
        {
            // Example: slot 15 is past the 13 rows, so it goes to x 227 and y 52 + (15 % 13) * 20
            // = 92; slot 0 sits at (0, 52).
            ps.Location = new Point((pos < SliderRows) ? 0 : 227, 52 + (pos % SliderRows) * 20);
            // Width 225 leaves a 2-pixel gap before the right column at x 227, and height 20
            // matches the row step.
            ps.Size = new Size(225, 20);
            ps.CheckMode = false;
            ps.NameWidth = 100;
            ps.NameLabelText = name;
            ps.SliderMinValue = min;
            ps.SliderMaxValue = max;
            ps.IntegerMode = integer;
            if (integer)
            {
                ps.ValueText.Text = "0";
            }
        }
    }
}
