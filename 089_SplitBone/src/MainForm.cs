/*
 * Lets the user pick one bone in the PMD view and split the span from it to its tail target into
 * equal segments by inserting new bones between them. SetHostArgs must run first to cache the host
 * connectors. btGetBone_Click then snapshots the model and records the selected bone, and
 * btSplitBone_Click edits that snapshot and pushes it back to the host. IsToBone and
 * CreateTargetBone decide whether the existing tail bone can serve as the end point or whether a
 * hidden one must be built from the offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Form;
using PEPlugin.SDX;
using PEPlugin.Pmx;
using PEPlugin.View;
using PEPlugin.Pmd;

namespace SplitBone
{
    public partial class MainForm : Form
    {
        // ホスト
        private IPERunArgs args = null;
        private IPEPluginHost host = null;

        private IPEBuilder      builder = null;
        private IPEShortBuilder bd = null;          // 作成コネクタへのポインタ
        private IPEConnector    connect = null;     // コネクタへのポインタ

        /// <summary>
        /// Model snapshot taken in btGetBone_Click; the split inserts bones into it and writes it
        /// back with connect.Pmx.Update.
        /// </summary>
        private IPXPmx PMX = null;
        private IPEFormConnector Form = null;
        private IPEPMDViewConnector PMDView = null;


        // フォーム設定
        public void SetHostArgs(IPERunArgs args)
        {
            // Both button handlers depend on these cached connectors, so this must run before
            // either button is used.
            this.args = args;
            this.host = args.Host;
            this.builder = host.Builder;
            this.bd = host.Builder.SC;
            this.connect = host.Connector;
            this.Form = connect.Form;
            this.PMDView = connect.View.PMDView;
        }

        public MainForm()
        {
            InitializeComponent();
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A user close is cancelled and turned into hiding, so the instance and its recorded
            // bone survive for the next Run toggle.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Visible = false;
            }
        }

        /// <summary>
        /// GetBoneIndex is the selected bone's index in PMX.Bone and is the anchor for every
        /// insertion during the split.
        /// </summary>
        private int GetBoneIndex;
        private PEPlugin.Pmx.IPXBone GetBone;
        private V3 FromPosition = new V3(0,0,0);
        private V3 ToPosition = new V3(0, 0, 0);

        private void btGetBone_Click(object sender, EventArgs e)
        {
            // The snapshot and selection are only kept when exactly one bone is selected, so zero
            // or several selected bones leave the earlier selection untouched.
            IPXPmx state = connect.Pmx.GetCurrentState();
            int[] Index = new int[0];
            Index = PMDView.GetSelectedBoneIndices();
            if (Index.Count() == 1)
            {
                PMX = state;
                GetBoneIndex = Index[0];
                GetBone = PMX.Bone[GetBoneIndex];
                GetBoneName.Text = GetBone.Name;
            }
            else
            {
                MessageBox.Show("選択できるボーンは一つです。");
            }
        }

        private void btSplitBone_Click(object sender, EventArgs e)
        {
            try
            {
                // The numeric box allows up to 999 and defaults to 2; values below 2 would create
                // no new bones and are rejected.
                int SplitNum = System.Convert.ToInt32(SplitBoneNum.Value);
                List<PEPlugin.Pmx.IPXBone> BoneList = new List<PEPlugin.Pmx.IPXBone>();

                if (SplitNum >= 2)
                {

                    // Rejects a zero-length span: a tail bone at the same position, or no tail
                    // bone with a zero offset, leaves nothing to divide.
                    if (GetBone.ToBone != null && GetBone.ToBone.Position.X == GetBone.Position.X && GetBone.ToBone.Position.Y == GetBone.Position.Y && GetBone.ToBone.Position.Z == GetBone.Position.Z)
                    {
                        throw new Exception("同一位置です。");
                    }

                    if (GetBone.ToOffset.X == 0.0f && GetBone.ToOffset.Y == 0.0f && GetBone.ToOffset.Z == 0.0f && GetBone.ToBone == null)
                    {
                        throw new Exception("同一位置です。");
                    }

                    IPXBone TargetBone; 

                    // Only a tail bone with zero offset is used as the end point; otherwise a
                    // hidden end bone at position plus offset becomes the tail and is inserted
                    // right after the selected bone.
                    if (!IsToBone(GetBone))
                    {
                        TargetBone = CreateTargetBone(GetBone);
                        GetBone.ToBone = TargetBone;
                        PMX.Bone.Insert(GetBoneIndex + 1, TargetBone);
                    }
                    else
                    {
                        TargetBone = GetBone.ToBone;
                    }

                    FromPosition = GetBone.Position;
                    ToPosition = TargetBone.Position;

                    // Creates SplitNum minus one bones at evenly spaced points. For SplitNum 3,
                    // From (0,0,0) and To (0,3,0): i=1 gives (0,1,0) and i=2 gives (0,2,0).
                    for (int i = 1; i < SplitNum; i++)
                    {
                        var labbe = this.builder.Pmx.Bone();
                        labbe.Name = GetBone.Name + "_" + i.ToString("000");
                        labbe.Position = ((FromPosition * (Convert.ToSingle(SplitNum) - i)) + (ToPosition * i)) / Convert.ToSingle(SplitNum);
                        BoneList.Add(labbe);
                    }

                    // Chains the new bones: the first is parented to the selected bone, each later
                    // one to the previous, and each tail points to the next, the last one's tail
                    // to the target, all with zero offsets.
                    for (int i = 0; i < BoneList.Count(); i++)
                    {
                        if (i == 0)
                        {
                            if (i == BoneList.Count() - 1)
                            {
                                BoneList[i].Parent = GetBone;
                                BoneList[i].ToBone = TargetBone;
                                BoneList[i].ToOffset = new V3(0, 0, 0);
                            }
                            else
                            {
                                BoneList[i].Parent = GetBone;
                                BoneList[i].ToBone = BoneList[i + 1];
                                BoneList[i].ToOffset = new V3(0, 0, 0);
                            }
                        }
                        else
                        {
                            if (i == BoneList.Count() - 1)
                            {
                                BoneList[i].Parent = BoneList[i - 1];
                                BoneList[i].ToBone = TargetBone;
                                BoneList[i].ToOffset = new V3(0, 0, 0);
                            }
                            else
                            {
                                BoneList[i].Parent = BoneList[i - 1];
                                BoneList[i].ToBone = BoneList[i + 1];
                                BoneList[i].ToOffset = new V3(0, 0, 0);
                            }
                        }
                    }

                    // Inserting the reversed list at the same index puts the bones back in forward
                    // order: selected bone, _001, _002, and so on.
                    BoneList.Reverse();

                    for (int i = 0; i < BoneList.Count(); i++)
                    {

                        if (i == 0)
                        {
                            // After the reverse, index 0 is the last segment bone, so the target
                            // is re-parented to it, while the selected bone's tail moves to the
                            // first segment bone.
                            TargetBone.Parent = BoneList[0];
                        }

                        if (i == BoneList.Count() - 1)
                        {
                            GetBone.ToBone = BoneList[i];
                            GetBone.ToOffset = new V3(0, 0, 0);
                        }

                        PMX.Bone.Insert(GetBoneIndex + 1, BoneList[i]);
                    }

                    connect.Pmx.Update(PMX);
                    connect.Form.UpdateList(UpdateObject.Bone);
                    connect.View.PMDView.UpdateModel();
                    connect.View.PMDView.UpdateView();

                }
                else
                {
                    MessageBox.Show("分割数が少なすぎます。");
                }

            }
            catch 
            {
                // Every exception, including both same-position checks and a split clicked before
                // any bone was fetched, ends here with this one message.
                MessageBox.Show("不正な状態かも");
            }
        }

        /// <summary>
        /// Builds the end bone at the base position plus the base tail offset, parented to the base
        /// bone, with no tail, hidden and not operable, with every movement, IK and append flag off
        /// and the base bone's level; the caller inserts it.
        /// </summary>
        public IPXBone CreateTargetBone(IPXBone BaseBone)
        {

            V3 BaseBonePosition;
            V3 BaseBoneOffset;

            IPXBone LowerBone = this.builder.Pmx.Bone();

            BaseBonePosition = BaseBone.Position;
            BaseBoneOffset = BaseBone.ToOffset;

            LowerBone.Name = BaseBone.Name + "先";
            LowerBone.Parent = BaseBone;
            LowerBone.Position.X = BaseBonePosition.X + BaseBoneOffset.X;
            LowerBone.Position.Y = BaseBonePosition.Y + BaseBoneOffset.Y;
            LowerBone.Position.Z = BaseBonePosition.Z + BaseBoneOffset.Z;
            LowerBone.ToBone = null;
            LowerBone.ToOffset = new V3(0, 0, 0);
            LowerBone.Visible = false;
            LowerBone.Controllable = false;
            LowerBone.IsRotation = false;
            LowerBone.IsTranslation = false;
            LowerBone.Level = BaseBone.Level;
            LowerBone.IsLocalFrame = false;
            LowerBone.IsIK = false;
            LowerBone.IsFixAxis = false;
            LowerBone.IsAppendRotation = false;
            LowerBone.IsAppendTranslation = false;
            LowerBone.IsAfterPhysics = false;

            return LowerBone;
        }

        /// <summary>
        /// True only with a tail bone and a zero tail offset; a null tail or any non-zero offset
        /// component gives false.
        /// </summary>
        public bool IsToBone(IPXBone Bone)
        {
            if (Bone.ToBone != null)
            {
                if (Bone.ToOffset.X == 0.0f && Bone.ToOffset.Y == 0.0f && Bone.ToOffset.Z == 0.0f)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

    }
}
