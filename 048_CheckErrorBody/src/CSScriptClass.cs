/*
 * Finds the rigid bodies of the current PMX model that no joint refers to. Run gathers the BodyA
 * and BodyB of every joint and removes them from a copy of the model's body list. Whatever is left
 * is listed in a message box and selected in the view. GetBodyIndexs and GetBodyIndex search the
 * PMX field that Run fills, so they need Run to have set it first.
 */
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace CheckErrorBody
{
    public class CSScriptClass : PEPlugin.PEPluginClass
    {
        // Constructor
        public CSScriptClass() : base()
        {
            m_option = new PEPluginOption(
                false,
                true,
                "[BODY] 不正剛体のリストアップ"
            );
        }
        /// <summary>
        /// These references are assigned at the start of each Run and stay null until then.
        /// </summary>
        public IPEPluginHost host;
        public IPEBuilder builder;
        public IPEShortBuilder bd;
        public IPEConnector connect;
        public PEPlugin.Pmd.IPEXPmd pex;
        public PEPlugin.Pmx.IPXPmx PMX;
        public PEPlugin.Pmd.IPEPmd PMD;
        public PEPlugin.Form.IPEFormConnector Form;
        public PEPlugin.View.IPXPmxViewConnector PMXView;
        public PEPlugin.View.IPEPMDViewConnector PMDView;
        public PEPlugin.View.IPEViewSettingConnector PMDViewSetting;

        //実行時に呼ばれるメソッド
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
                PMX = connect.Pmx.GetCurrentState();
                Form = connect.Form;
                PMDView = connect.View.PMDView;
                PMDViewSetting = connect.View.PMDViewSetting;

                 List<IPXBody> Bodys = new List<IPXBody>();

                for (int i = 0; i < PMX.Joint.Count; i++)
                {
                    if (PMX.Joint[i].BodyA != null)
                    {
                        Bodys.Add(PMX.Joint[i].BodyA);
                    }
                    if (PMX.Joint[i].BodyB != null)
                    {
                        Bodys.Add(PMX.Joint[i].BodyB);
                    }
                }

                // A body shared by several joints, or used on both ends of one joint, appears more
                // than once in Bodys, so Distinct keeps one copy of each.
                List<IPXBody> Bodys2 = Bodys.Distinct().ToList();
                // Removing from a copy leaves PMX.Body untouched, and Bodys3 ends up holding only
                // unreferenced bodies, in model order.
                List<IPXBody> Bodys3 = PMX.Body.ToList();
                for (int i = 0; i < Bodys2.Count; i++)
                {
                    Bodys3.Remove(Bodys2[i]);
                }

                if (Bodys3.Count != 0)
                {
                    // Only bodies are left visible, so the selection made below stands out.
                    PMDViewSetting.Visible_Vertex = false;
                    PMDViewSetting.Visible_Bone = false;
                    PMDViewSetting.Visible_Joint = false;
                    PMDViewSetting.Visible_Body = true;
                    string a = "";
                    for (int i = 0; i < Bodys3.Count; i++)
                    {
                        // Static mode gets one label, and every other mode shares the second one.
                        if (Bodys3[i].Mode == BodyMode.Static)
                        {
                            a += Bodys3[i].Name + "(ボーン追従)" + System.Environment.NewLine;
                        }
                        else
                        {
                            a += Bodys3[i].Name + "(物理演算)" + System.Environment.NewLine;
                        }

                    }

                    
                    MessageBox.Show("未接合剛体は以下のとおりです。" + System.Environment.NewLine + a);

                    // Each body in Bodys3 came from PMX.Body, so the lookup that throws on a miss
                    // should find every one.
                    PMDView.SetSelectedBodyIndices(GetBodyIndexs(Bodys3));

                    connect.Form.UpdateList(PEPlugin.Pmd.UpdateObject.Body);
                    connect.View.PMDView.UpdateModel();
                    connect.View.PMDView.UpdateView();


                }
                else
                {
                    MessageBox.Show("未接合剛はありません。");
                }
            }
            catch (Exception e)
            {
                // A failure anywhere in Run is shown here as a warning dialog. This includes the
                // exception GetBodyIndex throws with an empty message.
                MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

        }//Run
        /// <summary>
        /// Passes 1 to GetBodyIndex, so a body that is not in the model throws instead of adding
        /// -1.
        /// </summary>
        public int[] GetBodyIndexs(List<IPXBody> List)
        {
            List<int> a = new List<int>();
            for (int i = 0; i < List.Count; i++)
            {
                a.Add(GetBodyIndex(List[i], 1));
            }
            return a.ToArray();
        }
        /// <summary>
        /// This is a linear search for the same object, and it returns the first matching index.
        /// For example, the model's third body gives 2. A miss returns -1 when e is 0; any other e
        /// throws.
        /// </summary>
        public int GetBodyIndex(IPXBody Body, int e = 0)
        {
            for (int i = 0; i < PMX.Body.Count; i++)
            {
                if (PMX.Body[i] == Body)
                {
                    return i;
                }
            }
            if (e == 0)
            {
                //見つからなかったとき
                return -1;
            }
            else
            {
                //見つからなかったとき
                throw new Exception("");
            }
        }
    }
}
