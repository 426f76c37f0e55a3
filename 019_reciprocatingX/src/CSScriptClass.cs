/*
 * Adds three cloned bones to the current PMX model, chained under the one bone selected in the PMD
 * view. Run connects to the host and fills the shared fields, with PMX and PMDView used by the
 * helper methods. It then calls AddReciprocatingBone and finally Update, which writes the edited
 * model back and refreshes the editor. Any exception thrown along the way is shown in a warning
 * message box instead of propagating.
 */
using System;

using System.Windows.Forms;
using PEPlugin;
using PEPlugin.SDX;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.View;
using PEPlugin.Form;
using PEPlugin.Vmd;

namespace reciprocatingX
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

        public CSScriptClass()
            : base()
        {
            m_option = new PEPluginOption( false, true, "[BONE] 直線往復ボーンX" );
        }
        
        public override string Name{ get{ return "[BONE] 直線往復ボーンX"; } }
        public override string Version { get { return "1.0.0"; } }
        public override string Description{ get{ return "直線往復ボーンX"; } }
        
        // 実行
        public override void Run(IPERunArgs args)
        {
            try
            {
                host = args.Host; //ホスト
                builder = host.Builder;
                bd = host.Builder.SC;
                connect = host.Connector; //プラグイン用接続クラス

                //取得 or 接続
                pex = connect.Pmd.GetCurrentStateEx(); // PMDエディタStateExへの接続
                PMD = connect.Pmd.GetCurrentState(); // PMDエディタStateへの接続
                // The helper methods read and change this PMX object, so it must be set before
                // AddReciprocatingBone runs.
                PMX = connect.Pmx.GetCurrentState(); // PMXエディタStateへの接続
                Form = connect.Form; //Form接続
                PMDView = connect.View.PMDView;


                AddReciprocatingBone();


                //後始末
                Update();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void Update()
        {
            // The edited PMX is pushed back first so the bone list and view refreshes that follow
            // show the new bones.
            connect.Pmx.Update(PMX);
            connect.Form.UpdateList(UpdateObject.Bone);
            connect.View.PMDView.UpdateModel();
            connect.View.PMDView.UpdateView();
        }

        //ボーンのインデックスの取得
        private int GetBoneIndex(string BoneName, int e = 0)
        {
            // This is a linear search by exact name, so with duplicate names the lowest index
            // wins.
            for (int i = 0; i < PMX.Bone.Count; i++)
            {
                if (PMX.Bone[i].Name == BoneName)
                {
                    return i;
                }
            }

            // With the default e of 0 a missing bone gives -1, and any other e throws instead.
            if (e == 0)
            {
                return -1;
            }

            throw new Exception(BoneName + "ボーンが存在しません。");
        }




        // ボーンをリスト挿入
        private void UpperInsertBone(IPXBone Bone, IPXBone TargetBone) {
            PMX.Bone.Insert(PMX.Bone.IndexOf(TargetBone), Bone);
        }

        // ボーンをリスト挿入
        private void LowerInsertBone(IPXBone Bone, IPXBone TargetBone)
        {
            // Adding 1 to the target's index places the new bone directly after the target.
            PMX.Bone.Insert(PMX.Bone.IndexOf(TargetBone) + 1, Bone);
        }

        // 付与親Nullセット
        public void SetNullAppend(IPXBone Bone)
        {
            Bone.AppendParent = null;
            Bone.AppendRatio = 0.0f;
            Bone.IsAppendRotation = false;
            Bone.IsAppendTranslation = false;
        }

        // 付与親回転セット
        public void SetAppendRotation(IPXBone Bone, IPXBone AppendBone, float Ratio)
        {
            Bone.AppendParent = AppendBone;
            Bone.AppendRatio = Ratio;
            Bone.IsAppendRotation = true;
            Bone.IsAppendTranslation = false;
        }

        // 表示先Nullセット
        public void SetNullToBone(IPXBone Bone) {
            Bone.ToBone = null;
            Bone.ToOffset = new V3(0,0,0);
        }


        // 直線往復ボーンX
        private void AddReciprocatingBone(int type = 0)
        {
            // Only a selection of exactly one bone proceeds, and zero or several selected bones
            // fall through to the message below.
            int[] selectedBoneIndices = PMDView.GetSelectedBoneIndices();
            if (selectedBoneIndices.Length == 1)
            {
                IPXBone Center = PMX.Bone[selectedBoneIndices[0]];
                IPXBone Center_A = (IPXBone)Center.Clone();
                IPXBone Center_B = (IPXBone)Center.Clone();
                IPXBone Center_C = (IPXBone)Center.Clone();

                Center_A.Name = Center_A.Name + "_A";
                Center_B.Name = Center_B.Name + "_B";
                Center_C.Name = Center_C.Name + "_C";

                // A keeps the parent copied from Center, while B and C are re-parented so the
                // chain runs Center's parent, then A, B and C.
                Center_B.Parent = Center_A;
                Center_C.Parent = Center_B;

                // The default type 0 moves B one unit along X, 1 moves it along Y and 2 along Z.
                // Any other value leaves B at Center's position.
                switch (type)
                {
                    case 0: // 直線往復ボーンX
                        Center_B.Position += new V3(1.0f, 0.0f, 0.0f);
                        break;
                    case 1:
                        Center_B.Position += new V3(0.0f, 1.0f, 0.0f);
                        break;
                    case 2:
                        Center_B.Position += new V3(0.0f, 0.0f, 1.0f);
                        break;
                }


                // The clones have their display target cleared so they do not point where Center
                // points.
                SetNullToBone(Center_A);
                SetNullToBone(Center_B);
                SetNullToBone(Center_C);

                // All three bones inherit Center's rotation with ratios +1, -2 and +1. For a
                // rotation θ about one axis, the chain's sum at C is θ − 2θ + θ = 0.
                SetAppendRotation(Center_A, Center, +1);
                SetAppendRotation(Center_B, Center, -2);
                SetAppendRotation(Center_C, Center, +1);


                // Each insert goes right after Center, so inserting C, then B, then A leaves the
                // order Center, A, B, C, with each parent ahead of its child.
                LowerInsertBone(Center_C, Center);
                LowerInsertBone(Center_B, Center);
                LowerInsertBone(Center_A, Center);


                return;
            }

            MessageBox.Show("選択するボーンは一つだけです。");
        }



    }



}
