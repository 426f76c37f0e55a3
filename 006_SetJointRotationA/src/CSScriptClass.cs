/*
 * A plugin command that passes each joint selected in the view to the library's SetJointRotationA
 * and then refreshes once. With no selection it only shows a prompt, and any exception ends the
 * run with a warning box.
 */
using System;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using SlimDX;
using SlimDX.Direct3D9;
using SetJointRotationB;

namespace SetJointRotationA
{
  public class CSScriptClass : PEPlugin.PEPluginClass
  {
    public CSScriptClass()
      : base()
    {
      this.m_option = new PEPluginOption(false, true, "[Joint] 選択したJointを接続剛体Aのボーン角度で回転する。");
    }

    public override void Run(IPERunArgs args)
    {
      try
      {
        //ライブラリの呼び出し
        Lib l = new Lib(args);

        // These selection indices are used directly as positions in l.PMX.Joint below.
        int[] selectJointIndices = l.PMDView.GetSelectedJointIndices();

        if (selectJointIndices.Length > 0)
        {
          for (int j = 0; j < selectJointIndices.Length; j++)
          {
            IPXJoint joint = l.PMX.Joint[selectJointIndices[j]];
            // Each joint is handled in turn, in selection order.
            l.SetJointRotationA(joint);
          }

          // リフレッシュ
          l.Update();
        }
        else
        {
          MessageBox.Show("Jointを選択してください。");
        }

      }
      catch (Exception ex)
      {
        // Only the message is shown, and joints handled before the failure are not refreshed.
        MessageBox.Show(
            ex.Message,
            "エラー",
            MessageBoxButtons.OK, MessageBoxIcon.Warning
            );

      }
    }

  }
}
