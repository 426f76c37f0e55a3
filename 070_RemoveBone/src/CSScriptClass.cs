/*
 * Removes the bones selected in the model view from the PMX model and reports what depended on
 * them. Run stores the host objects in fields and calls RemoveBone. RemoveBone asks about each
 * selected bone that vertices reference, reparents the children of each bone to be removed, and
 * collects the names of bones and morphs that refer to it. It then deletes the bones and passes
 * the edited PMX back through Update. Any exception, including a user cancel, ends in a warning
 * box from Run. GetBoneIndex, the insert helpers and RenameBone are not called by RemoveBone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.Form;
using PEPlugin.View;
using PEPlugin.Vme;
using System.Windows.Forms;

namespace RemoveBone
{
    public class CSScriptClass : PEPluginClass
    {
#region -----【変数宣言】

        /// <summary>
        /// These fields stay null until Run fills them, so the other methods, which read PMX,
        /// connect and PMDView, can work only after Run has set them.
        /// </summary>
        public IPEPluginHost host; // ホスト

        public IPEBuilder builder; // インターフェイスビルダ
        public IPEShortBuilder bd; //IPEShortBuilder

        public IPEConnector connect; // 接続

        public IPEXPmd pex; // 拡張Pmd or 拡張Pmx
        public IPXPmx PMX; // Pmx
        public IPEPmd PMD; // Pmd

        public IPEFormConnector Form; // フォーム
        public IPEPMDViewConnector PMDView; // ビュー表示

#endregion

#region -----【関数宣言】

        public CSScriptClass()
        {
            // 初期化
            m_option = new PEPluginOption(false, true, "[BONE] ボーンを削除する。");
        }

        public override string Name { get { return "[BONE] ボーンを削除する。"; } }
        public override string Version { get { return "1.0.0"; } }
        public override string Description { get { return "[BONE] ボーンを削除する。"; } }

        // 実行
        public override void Run(IPERunArgs args)
        {
            // Failures inside, including the Cancel and no-selection exceptions thrown by
            // RemoveBone, are caught here and only their message is shown.
            try
            {
                //変数の初期化
                this.host = args.Host;
                this.builder = host.Builder;
                this.bd = host.Builder.SC;
                this.connect = host.Connector;
                // The state is fetched again on each run, and PMX is the object RemoveBone edits
                // and later hands back through Update.
                this.pex = connect.Pmd.GetCurrentStateEx();
                this.PMD = connect.Pmd.GetCurrentState();
                this.PMX = connect.Pmx.GetCurrentState();
                this.Form = connect.Form;
                this.PMDView = connect.View.PMDView;

                // ボーン削除
                this.RemoveBone();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        // 選択ボーン削除
        private void RemoveBone()
        {
            // The view's selected indices are used directly as positions in PMX.Bone.
            int[] idx = this.PMDView.GetSelectedBoneIndices();

            if (idx.Length > 0)
            {
                List<IPXBone> List = new List<IPXBone>();

                // ウェイト変更確認
                for (int i = 0; i < idx.Length; i++)
                {
                    // Only bones that some vertex references need confirmation; the others go
                    // straight into the removal list.
                    if (this.CheckWeight(PMX.Bone[idx[i]]))
                    {
                        DialogResult result = MessageBox.Show(PMX.Bone[idx[i]].Name + "にはウェイトが設定されています。" + Environment.NewLine + "削除しますか？",
                            "Bone delete",
                            MessageBoxButtons.YesNoCancel,
                            MessageBoxIcon.Warning,
                            MessageBoxDefaultButton.Button1);

                        // Yes queues the bone and No skips only this bone. Cancel throws before
                        // anything has changed, because reparenting and deletion happen only after
                        // this loop.
                        if (result == DialogResult.Yes)
                        {
                            List.Add(PMX.Bone[idx[i]]);
                        }
                        else if (result == DialogResult.No)
                        {
                            continue;
                        }
                        else if (result == DialogResult.Cancel)
                        {
                            throw new Exception("ボーンの削除を中止します。");
                        }
                    }
                    else
                    {
                        List.Add(PMX.Bone[idx[i]]);
                    }
                }

                // 実行
                if (List.Count > 0)
                {
                    // The report lists each removed bone and then a section for each kind of
                    // reference to it, with names in a section separated by full-width spaces.
                    string str = "以下のボーンを削除しました。" + Environment.NewLine;
                    str += "----------------------------------------------------------------" + Environment.NewLine;

                    // ChangeParent is the only call in this loop that edits the model; the other
                    // four only collect names. It runs before any bone is removed, so children are
                    // moved off bones that are still present. Example: with chain A > B > C and
                    // both B and C selected, ChangeParent(B) makes C a child of A, then
                    // ChangeParent(C) moves C's children to A too.
                    for (int i = 0; i < List.Count; i++)
                    {
                        str += List[i].Name + Environment.NewLine;

                        // 変更情報の取得
                        List<string> B_Parent = this.ChangeParent(List[i]);
                        List<string> AppendBone = this.CheckAppendBone(List[i]);
                        List<string> IKBone = this.CheckIKBone(List[i]);
                        List<string> IKLinkBone = this.CheckIKLinkBone(List[i]);
                        List<string> MorphBone = this.CheckBoneMorph(List[i]);

                        // 使用ボーンのリストアップ
                        if (B_Parent.Count > 0)
                        {
                            str += "以下のボーンの親ボーンを変更しました。" + Environment.NewLine;
                            for (int ii = 0; ii < B_Parent.Count(); ii++)
                            {
                                str += B_Parent[ii] + "　";
                            }
                            str += Environment.NewLine;
                        }
                        if (AppendBone.Count > 0)
                        {
                            str += "以下のボーンに連動ボーンとして設定されていました。" + Environment.NewLine;
                            for (int ii = 0; ii < AppendBone.Count(); ii++)
                            {
                                str += AppendBone[ii] + "　";
                            }
                            str += Environment.NewLine;
                        }
                        if (IKBone.Count > 0)
                        {
                            str += "以下のボーンにIKターゲットとして設定されていました。" + Environment.NewLine;
                            for (int ii = 0; ii < IKBone.Count(); ii++)
                            {
                                str += IKBone[ii] + "　";
                            }
                            str += Environment.NewLine;
                        }
                        if (IKLinkBone.Count > 0)
                        {
                            str += "以下のボーンにIKLinkとして設定されていました。" + Environment.NewLine;
                            for (int ii = 0; ii < IKLinkBone.Count(); ii++)
                            {
                                str += IKLinkBone[ii] + "　";
                            }
                            str += Environment.NewLine;
                        }

                        if (MorphBone.Count > 0)
                        {
                            str += "以下のボーンモーフに設定されていました。" + Environment.NewLine;
                            for (int ii = 0; ii < MorphBone.Count(); ii++)
                            {
                                str += MorphBone[ii] + "　";
                            }
                            str += Environment.NewLine;
                        }
                    }

                    // ボーン削除実行
                    for (int i = 0; i < List.Count(); i++)
                    {
                        // Deletion waits until all checks are done, so every check above sees the
                        // full bone list.
                        PMX.Bone.Remove(List[i]);
                    }

                    // PMD に反映
                    this.Update();

                    str += "----------------------------------------------------------------" + Environment.NewLine;
                    MessageBox.Show(str);
                }
                else
                {
                    // Reached only when every selected bone had weights and each was answered No.
                    MessageBox.Show("ボーンを削除しませんでした。");
                }
            }
            else
            {
                // With nothing selected this throws, so Run shows the message as a warning.
                throw new Exception("削除するボーンを選択して下さい。");
            }
        }

        //親ボーン変更
        private List<string> ChangeParent(IPXBone Bone)
        {
            // Each bone whose parent is the given bone is attached to that bone's own parent
            // instead, and the names of the bones moved are returned for the report.
            List<string> C_Number = new List<string>();

            for (int i = 0; i < PMX.Bone.Count(); i++)
            {
                if (PMX.Bone[i].Parent == Bone)
                {
                    PMX.Bone[i].Parent = Bone.Parent;
                    C_Number.Add(PMX.Bone[i].Name);
                }
            }

            return C_Number;
        }

        //ボーンモーフ
        private List<string> CheckBoneMorph(IPXBone Bone)
        {
            List<string> B_Number = new List<string>();

            for (int i = 0; i < PMX.Morph.Count(); i++)
            {
                // Only bone morphs are scanned, and their offsets are cast to bone offsets. A
                // morph name is added once for each matching offset, so it can appear more than
                // once.
                if (PMX.Morph[i].IsBone == true)
                {
                    for (int ii = 0; ii < PMX.Morph[i].Offsets.Count(); ii++)
                    {
                        IPXBoneMorphOffset Offset = (IPXBoneMorphOffset)PMX.Morph[i].Offsets[ii];
                        if (Offset.Bone == Bone)
                        {
                            B_Number.Add(PMX.Morph[i].Name);
                        }
                    }
                }
            }

            return B_Number;
        }

        //付与ボーン
        private List<string> CheckAppendBone(IPXBone Bone)
        {
            List<string> B_Number = new List<string>();

            for (int i = 0; i < PMX.Bone.Count(); i++)
            {
                // A bone is listed only if it names this bone as its append parent and has
                // rotation or translation append enabled.
                if (PMX.Bone[i].AppendParent == Bone && (PMX.Bone[i].IsAppendRotation == true || PMX.Bone[i].IsAppendTranslation == true))
                {
                    B_Number.Add(PMX.Bone[i].Name);
                }
            }

            return B_Number;
        }

        //IKターゲットボーン
        private List<string> CheckIKBone(IPXBone Bone)
        {
            List<string> B_Number = new List<string>();

            for (int i = 0; i < PMX.Bone.Count(); i++)
            {
                // A bone is listed when it is flagged as IK and its IK target is this bone.
                if (PMX.Bone[i].IK.Target == Bone && PMX.Bone[i].IsIK == true)
                {
                    B_Number.Add(PMX.Bone[i].Name);
                }
            }

            return B_Number;
        }

        //IKLinkボーン
        private List<string> CheckIKLinkBone(IPXBone Bone)
        {
            List<string> C_Number = new List<string>();

            for (int i = 0; i < PMX.Bone.Count(); i++)
            {
                // The link list of each IK bone is scanned, and the IK bone's name is added once
                // for each matching entry.
                if (PMX.Bone[i].IsIK == true)
                {
                    for (int ii = 0; ii < PMX.Bone[i].IK.Links.Count(); ii++)
                    {
                        if (PMX.Bone[i].IK.Links[ii] == Bone)
                        {
                            C_Number.Add(PMX.Bone[i].Name);
                        }
                    }
                }
            }

            return C_Number;
        }

        // ボーンのウェイトチェック
        private bool CheckWeight(IPXBone Bone)
        {
            // Returns true at the first vertex that has this bone in any of its four bone slots.
            // The weight values are never read, so a slot reference alone counts as weighted. If
            // no vertex references the bone, all vertices are scanned and false is returned.
            for (int i = 0; i < PMX.Vertex.Count(); i++)
            {
                if (PMX.Vertex[i].Bone1 == Bone)
                {
                    return true;
                }

                if (PMX.Vertex[i].Bone2 == Bone)
                {
                    return true;
                }

                if (PMX.Vertex[i].Bone3 == Bone)
                {
                    return true;
                }

                if (PMX.Vertex[i].Bone4 == Bone)
                {
                    return true;
                }
            }

            return false;
        }

        // PMXをモデルに反映
        public void Update()
        {
            // The edited PMX is handed to the host first, and then the form's bone list, the model
            // and the view are refreshed.
            connect.Pmx.Update(PMX);
            connect.Form.UpdateList(UpdateObject.Bone);
            connect.View.PMDView.UpdateModel();
            connect.View.PMDView.UpdateView();
        }

        // ボーンのインデックスを取得
        public int GetBoneIndex(string BoneName, int e = 0)
        {
            // The first bone with exactly this name wins, so later bones with the same name are
            // never found.
            for (int i = 0; i < PMX.Bone.Count; i++)
            {
                if (PMX.Bone[i].Name == BoneName)
                {
                    // PMXボーンで見つかった時はインデックスを返す
                    return i;
                }
            }

            // With the default e of 0 a missing name gives -1, while any other e throws instead.
            if (e == 0)
            {
                return -1;
            }

            throw new Exception(BoneName + "ボーンが存在しません。");
        }

        // ボーンの上に登録
        public void UpperInsertBone(IPXBone Bone, IPXBone TargetBone)
        {
            // Inserting at the target's index puts Bone just before it: with the target at 5, Bone
            // takes 5 and the target moves to 6.
            PMX.Bone.Insert(PMX.Bone.IndexOf(TargetBone), Bone);
        }

        // ボーンの下に登録
        public void LowerInsertBone(IPXBone Bone, IPXBone TargetBone)
        {
            // Inserting one past the target's index puts Bone just after it: with the target at 5,
            // Bone goes to 6.
            PMX.Bone.Insert(PMX.Bone.IndexOf(TargetBone) + 1, Bone);
        }

        // ボーンリネーム
        public void RenameBone(string BoneName, string ToName)
        {
            // Both lookups use the non-throwing form, so -1 means not found.
            int Target = this.GetBoneIndex(BoneName);
            int Index = this.GetBoneIndex(ToName);

            if (Target >= 0)
            {
                // The new name must not be taken. Renaming a bone to its own name also throws,
                // because that lookup finds the bone itself.
                if (Index == -1)
                {
                    IPXBone ToBone = this.PMX.Bone[Target];
                    ToBone.Name = ToName;
                }
                else
                {
                    throw new Exception(ToName + "と同一名称のボーンがあるので名前の変更は行いません。");
                }
            }
            else
            {
                throw new Exception(BoneName + "が存在しません。");
            }
        }

#endregion

    }
}
