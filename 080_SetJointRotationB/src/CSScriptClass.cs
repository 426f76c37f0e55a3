/*
 * Runs one editor command: for each joint selected in the view, passes it to
 * Lib.SetJointRotationB, then calls Update once. With no selection it asks the user to select one,
 * and any exception is shown in a warning dialog.
 */
using System;
using System.Windows.Forms;
using PEPlugin;

namespace SetJointRotationB
{
    /// <summary>
    /// プラグイン本体
    /// </summary>
    public class CSScriptClass : PEPluginClass
    {
        /// <summary>
        /// コンストラクタ(変更しないでください)
        /// </summary>
        public CSScriptClass() : base()
        {
                m_option = new PEPlugin.PEPluginOption(false, true, "[Joint] 選択したJointを接続剛体Bのボーン角度で回転する。");
        }

        /// <summary>
        /// 実行を行う
        /// </summary>
        /// <param name="args">ホスト側から引数情報を取得する</param>
        public override void Run(IPERunArgs args)
        {
            try
            {
                Lib lib = new Lib(args);

                // The returned indices point into lib.PMX.Joint; an empty array means nothing is
                // selected.
                int[] selectJointIndices = lib.PMDView.GetSelectedJointIndices();
                if (selectJointIndices.Length > 0)
                {
                    for (int i = 0; i < selectJointIndices.Length; i++)
                    {
                        PEPlugin.Pmx.IPXJoint j = lib.PMX.Joint[selectJointIndices[i]];
                        lib.SetJointRotationB(j);
                    }
                    // Update runs once after every selected joint is processed, not once per
                    // joint.
                    lib.Update();
                }
                else
                {
                    MessageBox.Show("Jointを選択してください。");
                }
            }
            catch (Exception ex)
            {
                // An exception midway through the loop skips Update, so earlier joint changes are
                // not applied.
                System.Windows.Forms.MessageBox.Show(ex.Message, "エラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
        }
    }
}
