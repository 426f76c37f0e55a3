/*
 * Finds every joint in the current PMX model whose BodyA or BodyB is null, lists their names in a
 * message box and selects them in the joint view. Run first fills the public connector fields from
 * the host, and must do so before the index helpers run, because GetJointIndex searches PMX.
 * GetJointIndexs turns the collected joints into positions in PMX.Joint so the view can select
 * them. Any exception is caught and shown as a warning box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.View;
using PEPlugin.Form;
namespace CheckErrorJoint
{
    public class CSScriptClass : PEPluginClass
    {
        public IPEPluginHost host;
        public IPEBuilder builder;
        public IPEShortBuilder bd;
        public IPEConnector connect;
        public IPEXPmd pex;
        public IPXPmx PMX;
        public IPEPmd PMD;
        public IPEFormConnector Form;
        public IPXPmxViewConnector PMXView;
        public IPEPMDViewConnector PMDView;
        public IPEViewSettingConnector PMDViewSetting;
        //プラグインオプション
        //レスポンスボックスでカスタムメッセージを表示 / テンポラリファイルでのデータ渡し
        public CSScriptClass()
            : base()
        {
            // No response box, file access enabled, and the menu caption shown in the plugin list.
            m_option = new PEPluginOption(
            false,//mUseResponceBox
            true,//mFileAccess
            "[JOINT] 不正ジョイントのリストアップ");
        }

        //メイン実行部------------------------------------
        //argsには実行時の各種情報が格納されています。
        //事前にpublicで宣言した各インターフェイスを
        //ここで初期化するのが吉です。---------------------
        public override void Run(IPERunArgs args)
        {
            try
            {
                host = args.Host;
                builder = host.Builder;
                bd = host.Builder.SC;
                connect = host.Connector;
                pex = connect.Pmd.GetCurrentStateEx();
                PMD = connect.Pmd.GetCurrentState();
                // Only this PMX snapshot is read by the scan and index helpers; the PMD states are
                // fetched but not consulted here.
                PMX = connect.Pmx.GetCurrentState();
                Form = connect.Form;
                PMDView = connect.View.PMDView;
                PMDViewSetting = connect.View.PMDViewSetting;

                //メインルーチン----------------------------
                var JointList = new List<IPXJoint>();
                for (int i = 0; i < PMX.Joint.Count; i++)
                {
                    // A joint counts as unjoined when either body link is missing.
                    if (PMX.Joint[i].BodyA == null || PMX.Joint[i].BodyB == null) { JointList.Add(PMX.Joint[i]); }
                }
                if (JointList.Count != 0)
                {
                    // Only joints are shown, so the selection made below is what remains visible.
                    PMDViewSetting.Visible_Vertex = false;
                    PMDViewSetting.Visible_Bone = false;
                    PMDViewSetting.Visible_Joint = true;
                    PMDViewSetting.Visible_Body = false;
                    String JointWarningList = "";
                    for (int i = 0; i < JointList.Count; i++)
                    {
                        // Each name is followed by a newline, so three joints give three lines.
                        JointWarningList = JointWarningList +  JointList[i].Name + System.Environment.NewLine;
                    }
                    System.Windows.Forms.MessageBox.Show("未接合JOINTは以下のとおりです。" + System.Environment.NewLine + JointWarningList);
                    // Indices are looked up in the same PMX.Joint list the joints came from, so
                    // every lookup should find a match.
                    PMDView.SetSelectedJointIndices(GetJointIndexs(JointList));
                    // The list and the model view are refreshed after the selection changes.
                    connect.Form.UpdateList(UpdateObject.All);
                    connect.View.PMDView.UpdateModel();
                    connect.View.PMDView.UpdateView();
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("未接合JOINTはありません。");
                }

                //--------------------------------------------

            }
            catch (Exception e)
            {
                // Also reports the "not found" exception that GetJointIndex can throw.
                System.Windows.Forms.MessageBox.Show(e.Message, "エラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }
//=======================================================================
// utility
// ジョイントリストからインデックスの配列を返す
//=======================================================================

public int[] GetJointIndexs(List<IPXJoint> List)
{
	var indices = new List<int>();
	for(int i=0; i<List.Count; i++) {
		// Passing 1 makes a missing joint throw instead of adding -1.
		indices.Add(GetJointIndex(List[i],1));
	}	
	return indices.ToArray();
}

//=======================================================================
// utility
// ジョイントからインデックスを返す
//=======================================================================

public int GetJointIndex(IPXJoint Joint, int e=0)
{
	// Matches by reference and returns the first hit, so a joint stored third gives 2.
	for(int i=0; i<PMX.Joint.Count; i++) if(PMX.Joint[i] == Joint) return i;
	// With the default e of 0 a miss returns -1; any other e throws.
	if(e==0) return -1;
	throw new Exception("Jointが見つかりません。");
}
    }
}	
