using System;

using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.View;

#if DEBUG
using PEPlugin.SDX;
using UnvisibleMaterialMorph;
#endif

namespace CloneBone
{
  public class CSScriptClass : PEPluginClass
  {
    public CSScriptClass()
    {
      this.m_option = new PEPluginOption(false, true, "[BONE] 選択したボーンの複製を作成");
    }

    // 実行
    public override void Run(IPERunArgs args)
    {
      try
      {
        // 処理用オブジェクト
        Lib CloneBone = new Lib(args);
        // 実行
        CloneBone.CloneBone();
        // 更新の通知
        CloneBone.Update();
      }

      // プログラムの実行中にエラーが発生した場合
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "エラー", 
          MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }
    }
  }
}
