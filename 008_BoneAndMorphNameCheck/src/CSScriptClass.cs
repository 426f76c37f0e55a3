/*
 * A model-checking plugin for a PMX editor that reports bone and morph names which may not be
 * saved into a VMD motion file. Run stores the host, its connector and a snapshot of the current
 * PMX model in fields. It then calls CheckObjectName, which tests every bone and morph name by its
 * Shift_JIS byte length and shows one summary dialog. The remaining helpers find bones and display
 * frames by name and edit connections, local axes, IK, append parents and angles, all through the
 * PMX field, so Run must have set it first. The report path only reads the model and never calls
 * Update, so nothing is written back.
 */
using PEPlugin;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;//MessageBox
using M = PEPlugin.Pmd;
using P = PEPlugin.Pmx;
using V = PEPlugin.View;
using SDX = PEPlugin.SDX;
using SDX3D = SlimDX.Vector3;

namespace BoneAndMorphNameCheck
{
    public class CSScriptClass : PEPlugin.PEPluginClass
    {
        public IPEPluginHost host;
        public IPEBuilder builder;
        public IPEShortBuilder bd;
        public IPEConnector connect;
        public M.IPEXPmd pex;
        /// <summary>
        /// Holds a snapshot taken from GetCurrentState. Every helper below reads and edits this
        /// object, and the editor sees those edits only after Update pushes it back.
        /// </summary>
        public P.IPXPmx PMX;
        public M.IPEPmd PMD;
        public PEPlugin.Form.IPEFormConnector Form;
        public V.IPXPmxViewConnector PMXView;
        public V.IPEPMDViewConnector PMDView;

        public CSScriptClass()
            : base()
        {
            // The two flags follow their inline comments, and the third argument is the menu
            // caption the editor lists this plugin under.
            m_option = new PEPluginOption(
                false,										// ボーン選択
                true,                                      // モーフ選択
                "[ETC] ボーン＆モーフチェック");	// メニュー
        }

        public override void Run(IPERunArgs args)
        {
            // Any exception from the helpers is caught here and shown as a warning dialog. This
            // covers the lookup errors thrown when the last argument is non-zero.
            try
            {

                host = args.Host;
                connect = host.Connector;
                // The state must be captured before CheckObjectName runs, because that method and
                // every helper dereference PMX.
                PMX = connect.Pmx.GetCurrentState();
                CheckObjectName();

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        public void CheckObjectName()
        {
            // Builds one report string: the flagged bones and their total, then the flagged morphs
            // and their total, then the length rule. It is shown in a single MessageBox at the
            // end.
            string str = string.Empty;
            str += "以下のボーンはVMDファイルへの保存が保障されません。" + Environment.NewLine;
            // Bones are visited in model order, so flagged names appear in index order, and
            // duplicate names are listed once per bone.
            for (int i = 0; i < PMX.Bone.Count(); i++){
                if (!BoneNameCheck(PMX.Bone[i]))
                    {
                    str += PMX.Bone[i].Name;
                    str += Environment.NewLine;
                    }
                }
            // The total counts all bones, flagged or not. The 1600 figure in the text is advice
            // only and is not checked.
            str += "総ボーン数：" + PMX.Bone.Count();
            str += Environment.NewLine;
            str += "(MMDでは最大1600程度に押さえた方が無難です。)";
            str += Environment.NewLine;
            str += Environment.NewLine;
            str += "以下のモーフはVMDファイルへの保存が保障されません。" + Environment.NewLine;
            // Same pass as for bones, using MorphNameCheck. The 255 display-frame limit mentioned
            // below is not checked either.
            for (int i = 0; i < PMX.Morph.Count(); i++){
                if (!MorphNameCheck(PMX.Morph[i]))
                    {
                    str += PMX.Morph[i].Name;
                    str += Environment.NewLine;
                    }
                }
            str += "総モーフ数：" + PMX.Morph.Count();
            str += Environment.NewLine;
            str += "(MMDでは表情表示枠が最大255ですので表示モーフはそれ以内に収めてください。非表示モーフについては超えてもかまいません。)";
            str += Environment.NewLine;
            str += Environment.NewLine;
            str += "VMDファイルへ保存が可能なボーン名・モーフ名は15Byte迄です。" + Environment.NewLine;
            str += "ボーン名・モーフ名をつける場合は気を付けて下さい。" + Environment.NewLine;
            MessageBox.Show(str);

        }

        public bool BoneNameCheck(P.IPXBone Bone)
        {
            System.Text.Encoding sjisEnc = System.Text.Encoding.GetEncoding("Shift_JIS");
            // A name passes when it encodes to at most 15 bytes in Shift_JIS, where ASCII takes 1
            // byte and full-width characters take 2. For example, 7 full-width characters (14
            // bytes) pass, while 8 (16 bytes) fail. An empty name counts as 0 bytes and passes.
            if (sjisEnc.GetByteCount(Bone.Name) < 16)
            {
                return true;
            }
            return false;
        }
        public bool MorphNameCheck(P.IPXMorph Morph)
        {
            System.Text.Encoding sjisEnc = System.Text.Encoding.GetEncoding("Shift_JIS");
            // Same rule as BoneNameCheck, applied to the morph name.
            if (sjisEnc.GetByteCount(Morph.Name) < 16)
            {
                return true;
            }
            return false;
        }
        #region 汎用的なUpdate処理
        public void Update()
        {
            // This writes the edited PMX back and then refreshes the form list and the view.
            // Helper edits stay local to the snapshot until this is called.
            connect.Pmx.Update(PMX);
            connect.Form.UpdateList(M.UpdateObject.All);
            connect.View.PMDView.UpdateModel();
            connect.View.PMDView.UpdateView();
        }
        #endregion
        #region ボーンを名前から取得する
        /// <summary>
        /// This is a linear scan, so with duplicate names the lowest index wins. When e is 0 a
        /// missing bone returns -1; any other value throws instead.
        /// </summary>
        public int GetBoneIndex(string BoneName, int e = 0)
        {
            for (int i = 0; i < PMX.Bone.Count; i++){
                if (PMX.Bone[i].Name == BoneName){
                    return i;
                    }
                }
            if (e == 0){
                return -1;
                }
            throw new Exception(BoneName + "ボーンが存在しません。");
        }
        #endregion
        #region ボーンを追加する。
        public void UpperInsertBone(P.IPXBone Bone, P.IPXBone TargetBone)
        {
            // Inserting at the target's index puts the new bone just before the target and shifts
            // the target up by one. LowerInsertBone inserts one slot later, just after it.
            PMX.Bone.Insert(PMX.Bone.IndexOf(TargetBone), Bone);
        }
        public void LowerInsertBone(P.IPXBone Bone, P.IPXBone TargetBone)
        {
            PMX.Bone.Insert(PMX.Bone.IndexOf(TargetBone) + 1, Bone);
        }
        #endregion
        #region ボーン名を変更する
        public void RenameBone(string BoneName, string ToName)
        {
            // Both lookups use e = 0, so the only exceptions thrown are the ones below. Renaming a
            // bone to its own name is refused, because toIndex then finds that same bone.
            int index = GetBoneIndex(BoneName, 0);
            int toIndex = GetBoneIndex(ToName, 0);
            if (index >= 0){
                if (toIndex == -1){
                    P.IPXBone bone = PMX.Bone[index];
                    bone.Name = ToName;
                }else{throw new Exception(ToName + "と同一名称のボーンがあるので名前の変更は行いません。");}
            }else{throw new Exception(BoneName + "が存在しません。");}
        }

        #endregion
        #region ローカル軸
        /// <summary>
        /// ボーンのローカル軸を自動で補間する
        /// </summary>
        public void SetLocalAxis(P.IPXBone Bone)
        {
            // The local X axis becomes the unit vector from this bone to its ToBone; any ToOffset
            // is ignored in this branch. For example, a bone at (0,0,0) with its ToBone at (3,4,0)
            // gives l0 = 5 and x = (0.6, 0.8, 0). The fixed z is passed as the second axis to
            // SetLocalAxis.
            if (Bone.ToBone != null)
            {
                var tb = Bone.ToBone;
                float x0 = tb.Position.X - Bone.Position.X;
                float y0 = tb.Position.Y - Bone.Position.Y;
                float z0 = tb.Position.Z - Bone.Position.Z;
                float l0 = (float)Math.Sqrt(x0 * x0 + y0 * y0 + z0 * z0);
                SDX.V3 x = new SDX.V3(x0 / l0, y0 / l0, z0 / l0);
                SDX.V3 z = new SDX.V3(0f, 0f, 1f);//ボーンの上下
                Bone.SetLocalAxis(x, z);
                Bone.IsLocalFrame = true;
            }
            else
            {
                // Position is added and then subtracted, so the direction here is just ToOffset.
                // The local frame is switched on in both branches.
                float x0 = Bone.ToOffset.X + Bone.Position.X - Bone.Position.X;
                float y0 = Bone.ToOffset.Y + Bone.Position.Y - Bone.Position.Y;
                float z0 = Bone.ToOffset.Z + Bone.Position.Z - Bone.Position.Z;
                float l0 = (float)Math.Sqrt(x0 * x0 + y0 * y0 + z0 * z0);
                SDX.V3 x = new SDX.V3(x0 / l0, y0 / l0, z0 / l0);
                SDX.V3 z = new SDX.V3(0f, 0f, 1f);
                Bone.SetLocalAxis(x, z);
                Bone.IsLocalFrame = true;
            }
        }
        /// <summary>
        /// ボーンの捩りを有効にする
        /// </summary>
        public void SetFixAxis(P.IPXBone Bone, string type = "GX")
        {
            // The twist flag is set before the switch. An unrecognised type string therefore
            // leaves IsFixAxis true with FixAxis unchanged.
            Bone.IsFixAxis = true;
            switch (type)
            {
                case "GX":
                    Bone.FixAxis = new SDX.V3(1f, 0f, 0f);
                    break;
                case "GY":
                    Bone.FixAxis = new SDX.V3(0f, 1f, 0f);
                    break;
                case "GZ":
                    Bone.FixAxis = new SDX.V3(0f, 0f, 1f);
                    break;
                // The L cases copy one axis from the bone's current local frame. Their result
                // depends on any earlier SetLocalAxis call.
                case "LX":
                    {
                        SDX.V3 x;
                        SDX.V3 y;
                        SDX.V3 z;
                        Bone.GetLocalAxis(out x, out y, out z);
                        Bone.FixAxis = x;
                        break;
                    }
                case "LY":
                    {
                        SDX.V3 x;
                        SDX.V3 y;
                        SDX.V3 z;
                        Bone.GetLocalAxis(out x, out y, out z);
                        Bone.FixAxis = y;
                        break;
                    }
                case "LZ":
                    {
                        SDX.V3 x;
                        SDX.V3 y;
                        SDX.V3 z;
                        Bone.GetLocalAxis(out x, out y, out z);
                        Bone.FixAxis = z;
                        break;
                    }
            }
        }
        /// <summary>
        /// ボーンのローカル軸を取る
        /// </summary>
        public void GetLocalAxis(P.IPXBone Bone, out SDX.V3 x, out SDX.V3 z)
        {
            SDX.V3 p;//接続先
            // The connected point comes from ToBone only when IsToBone holds. A bone with both a
            // ToBone and a non-zero offset therefore falls through to Position + ToOffset. Nothing
            // on the bone itself is changed; only the two out vectors are filled.
            if (IsToBone(Bone))
            {
                p = Bone.ToBone.Position;
            }
            else
            {
                GetTargetBonePosition(Bone, out p);
            }
            float x0 = p.X - Bone.Position.X;
            float y0 = p.Y - Bone.Position.Y;
            float z0 = p.Z - Bone.Position.Z;
            float l0 = (float)Math.Sqrt(x0 * x0 + y0 * y0 + z0 * z0);
            x = new SDX.V3(x0 / l0, y0 / l0, z0 / l0);
            z = new SDX.V3(0f, 0f, 1f);
        }
        /// <summary>
        /// MMDExa仕様(上下反転)。上下で使い分ける
        /// </summary>
        public void SetLocalAxis4MMDEx(P.IPXBone Bone)
        {
            // The Z axis is negated only for bones whose local frame is already enabled. X is
            // kept, and calling this twice restores the original axes.
            if (Bone.IsLocalFrame)
            {
                SDX.V3 x;
                SDX.V3 y;
                SDX.V3 z;
                Bone.GetLocalAxis(out x, out y, out z);
                Bone.SetLocalAxis(x, -z);
            }
        }
        #endregion
        #region ボーンの接続先
        /// <summary>
        /// ボーンの接続先の絶対位置を取得する。
        /// </summary>
        public void GetTargetBonePosition(P.IPXBone Bone, out SDX.V3 p)
        {
            // The result is the ToBone position when IsToBone holds; otherwise it is Position plus
            // ToOffset, which gives Position itself when there is no offset.
            SDX.V3 v1 = Bone.Position;
            if (IsToBone(Bone))
            {
                p = Bone.ToBone.Position;
                return;
            }
            SDX.V3 v2 = Bone.ToOffset;
            p = new SDX.V3(v1.X + v2.X, v1.Y + v2.Y, v1.Z + v2.Z);
        }
        /// <summary>
        /// 現在のボーンの接続先表現がボーンによるものなら真を返す
        /// </summary>
        public bool IsToBone(P.IPXBone Bone)
        {
            // A bone counts as bone-connected only when ToBone is set and its offset is exactly
            // (0,0,0). This is why the three setters below always write the offset together with
            // ToBone.
            if (Bone.ToBone == null)
            {
                return false;
            }
            if (Bone.ToOffset.X == 0 &&
                Bone.ToOffset.Y == 0 &&
                Bone.ToOffset.Z == 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// ボーンの接続先をボーンにする
        /// </summary>
        public void SetToBone(P.IPXBone Bone, P.IPXBone ToBone)
        {
            Bone.ToBone = ToBone;
            // The offset is cleared so that IsToBone reports true for the newly set ToBone.
            Bone.ToOffset = new SDX.V3(0f, 0f, 0f);
        }
        /// <summary>
        /// ボーンの接続先を無くす
        /// </summary>
        public void SetNullToBone(P.IPXBone Bone)
        {
            Bone.ToBone = null;
            Bone.ToOffset = new SDX.V3(0f, 0f, 0f);
        }
        /// <summary>
        /// ボーンの接続先をオフセットにする
        /// </summary>
        public void SetToOffset(P.IPXBone Bone, SDX.V3 Offset)
        {
            Bone.ToBone = null;
            Bone.ToOffset = Offset;
        }
        #endregion
        #region ボーンのクローン
        public P.IPXBone CloneBone(P.IPXBone BaseBone)
        {
            // The clone is not added to PMX.Bone; the caller must insert it, for example with
            // UpperInsertBone or LowerInsertBone. Cloning the same bone twice yields two bones
            // with the same "+" name.
            P.IPXBone Bone = (P.IPXBone)BaseBone.Clone();
            Bone.Name += "+";//名前の後ろに+
            Bone.NameE += "+";
            return Bone;
        }
        #endregion
        #region IKを追加する
        public void AddIK(P.IPXBone Bone, P.IPXBone TargetBone, float Angle = 1f, int LoopCount = 20)
        {
            // This sets only the IK settings and target; links are added separately through
            // AddIKLink or AddIKLinkLimit.
            Bone.IsIK = true;
            Bone.IK.Angle = Angle;
            Bone.IK.LoopCount = LoopCount;
            Bone.IK.Target = TargetBone;
        }
        #endregion
        #region IKのリンクを追加する
        /// <summary>
        /// IKの計算対象ボーンを追加する。
        /// </summary>
        public void AddIKLink(P.IPXBone Bone, P.IPXBone LinkBone)
        {
            // Each call appends a new link, so the order of calls is the order of Bone.IK.Links.
            // Adding the same bone twice creates two links.
            P.IPXIKLink Link = PEStaticBuilder.Pmx.IKLink();
            Link.Bone = LinkBone;//計算対象
            Bone.IK.Links.Add(Link);
        }
        /// <summary>
        /// IKの計算対象ボーンを角度制限付きで追加する。
        /// </summary>
        public void AddIKLinkLimit(P.IPXBone Bone, P.IPXBone LinkBone, SDX.V3 LimitHigh, SDX.V3 LimitLow)
        {
            P.IPXIKLink Link = PEStaticBuilder.Pmx.IKLink();
            Link.Bone = LinkBone;//計算対象
            Link.IsLimit = true;
            Link.High = LimitHigh;
            Link.Low = LimitLow;
            Bone.IK.Links.Add(Link);
        }
        #endregion
        #region ボーン枠を追加する
        public void AddBoneFrame(string Frame)
        {
            // The lookup uses e = 0 so that a missing frame returns -1 instead of throwing. The
            // name check keeps frame names unique among frames added here.
            int index = GetFrameIndex(Frame, 0);
            if (index == -1)
            {
                P.IPXNode node = PEStaticBuilder.Pmx.Node();
                node.Name = Frame;
                PMX.Node.Add(node);
            }
            else
            {
                throw new Exception(Frame + "は既に存在します。");
            }
        }
        #endregion
        #region ボーン枠を削除する
        public void DelBoneFrame(string Frame)
        {
            // The lookup uses e = 1, so a missing frame throws before any removal.
            int index = GetFrameIndex(Frame, 1);
            P.IPXNode node = PMX.Node[index];
            PMX.Node.Remove(node);
        }
        #endregion
        #region ボーン枠内を削除する
        public void ClearBoneFrame(string Frame)
        {
            int index = GetFrameIndex(Frame, 1);
            P.IPXNode node = PMX.Node[index];
            // Only the frame's items are removed; the frame itself and the bones it listed stay in
            // the model.
            node.Items.Clear();
        }
        #endregion
        #region 枠内ボーンを追加する
        public void AddBoneFrameItem(string Frame, string BoneName)
        {
            // Both the frame and the bone must exist, each found by its first name match. There is
            // no check for the bone already being in the frame, so repeated calls add duplicate
            // items.
            int index = GetFrameIndex(Frame, 0);
            if (index >= 0)
            {
                int bidx = GetBoneIndex(BoneName, 0);
                if (bidx >= 0)
                {
                    P.IPXNode node = PMX.Node[index];
                    P.IPXBoneNodeItem item = PEStaticBuilder.Pmx.BoneNodeItem();
                    item.Bone = PMX.Bone[bidx];
                    node.Items.Add(item);
                }
                else
                {
                    throw new Exception(BoneName + "が存在しません。");
                }
            }
            else
            {
                throw new Exception(Frame + "が存在しません。");
            }
        }
        #endregion
        #region 表示枠を名前から取得する
        public int GetFrameIndex(string Frame, int e = 0)
        {
            // The scan follows the same pattern as GetBoneIndex: the first name match wins, and e
            // picks between returning -1 and throwing.
            for (int i = 0; i < PMX.Node.Count; i++){
                if (PMX.Node[i].Name == Frame){
                    return i;
                    }
                }
            if (e == 0){
                return -1;
                }
            throw new Exception(Frame + "表示枠が存在しません。");
        }
        #endregion
        #region 枠内ボーンを取る
        public int GetBoneFrameItemIndex(string Frame, string BoneName, int e = 0)
        {
            // The bone must exist in the model before the frame's items are searched, and items
            // are matched by bone name. A missing bone and a bone absent from the frame give the
            // same -1 or the same exception.
            int index = GetFrameIndex(Frame, 0);
            if (index >= 0)
            {
                P.IPXNode node = PMX.Node[index];
                int bIndex = GetBoneIndex(BoneName, 0);
                if (bIndex >= 0)
                {
                    for (int i = 0; i < node.Items.Count; i++)
                    {
                        if (node.Items[i].BoneItem.Bone.Name == BoneName)
                        {
                            return i;
                        }
                    }
                }
                if (e == 0)
                {
                    return -1;
                }
                else
                {
                    throw new Exception(BoneName + "が存在しません。");
                }
            }
            else
            {
                if (e == 0)
                {
                    return -1;
                }
                else
                {
                    throw new Exception(Frame + "が存在しません。");
                }
            }
        }
        #endregion
        #region 付与親
        /// <summary>
        /// ボーンの付与親を設定する。
        /// </summary>
        public void SetAppend(P.IPXBone Bone, P.IPXBone AppendBone, float Ratio)
        {
            // One ratio drives both rotation and translation here. The next three setters differ
            // only in which of the two flags they turn on.
            Bone.AppendParent = AppendBone;
            Bone.AppendRatio = Ratio;
            Bone.IsAppendRotation = true;
            Bone.IsAppendTranslation = true;
        }
        /// <summary>
        /// ボーンの付与親を無しにする
        /// </summary>
        public void SetNullAppend(P.IPXBone Bone)
        {
            Bone.AppendParent = null;
            Bone.AppendRatio = 0f;
            Bone.IsAppendRotation = false;
            Bone.IsAppendTranslation = false;
        }
        /// <summary>
        /// ボーンの回転付与親を設定する。
        /// </summary>
        public void SetAppendRotation(P.IPXBone Bone, P.IPXBone AppendBone, float Ratio)
        {
            Bone.AppendParent = AppendBone;
            Bone.AppendRatio = Ratio;
            Bone.IsAppendRotation = true;
            Bone.IsAppendTranslation = false;
        }
        /// <summary>
        /// ボーンの移動付与承を設定する
        /// </summary>
        public void SetAppendTranslation(P.IPXBone Bone, P.IPXBone AppendBone, float Ratio)
        {
            Bone.AppendParent = AppendBone;
            Bone.AppendRatio = Ratio;
            Bone.IsAppendRotation = false;
            Bone.IsAppendTranslation = true;
        }
        #endregion
        #region ボーンの向きを求める
        public void GetBoneAxis(P.IPXBone Bone, out SDX.V3 x, out SDX.V3 y, out SDX.V3 z)
        {
            // The axes are computed on a clone, so the caller's bone keeps its own local axis
            // setting.
            P.IPXBone b = (P.IPXBone)Bone.Clone();
            SDX.V3 x1, z1;
            if (b.ToBone != null)
            {
                P.IPXBone tb = b.ToBone;
                float x0 = tb.Position.X - b.Position.X;
                float y0 = tb.Position.Y - b.Position.Y;
                float z0 = tb.Position.Z - b.Position.Z;
                // A zero-length direction would make l0 zero, so this throws before the division.
                if (x0 == 0 && y0 == 0 && z0 == 0)
                {
                    throw new Exception("ボーンに向きがありません。");
                }
                float l0 = (float)Math.Sqrt(x0 * x0 + y0 * y0 + z0 * z0);
                x1 = new SDX.V3(x0 / l0, y0 / l0, z0 / l0);
                z1 = new SDX.V3(0f, 0f, 1f);//ボーンの上下
                b.SetLocalAxis(x1, z1);
            }
            else
            {
                // The offset is tested before normalising for the same zero-length reason; only
                // the offset vector sets the direction here.
                if (b.ToOffset.X == 0 &&
                    b.ToOffset.Y == 0 &&
                    b.ToOffset.Z == 0)
                {
                    throw new Exception("ボーンに向きがありません。");
                }
                float x0 = b.ToOffset.X + b.Position.X - b.Position.X;
                float y0 = b.ToOffset.Y + b.Position.Y - b.Position.Y;
                float z0 = b.ToOffset.Z + b.Position.Z - b.Position.Z;
                float l0 = (float)Math.Sqrt(x0 * x0 + y0 * y0 + z0 * z0);
                x1 = new SDX.V3(x0 / l0, y0 / l0, z0 / l0);
                z1 = new SDX.V3(0f, 0f, 1f);
                b.SetLocalAxis(x1, z1);
            }
            // These axes come from SetLocalAxis on the clone, built from the direction and the
            // fixed z hint. They give the full x, y, z triple that GetAngle needs.
            b.GetLocalAxis(out x, out y, out z);
        }
        #endregion
        #region ボーンの角度を取る
        public SDX.V3 GetBoneAngle(P.IPXBone Bone)
        {
            SDX.V3 x, y, z;
            GetBoneAxis(Bone, out x, out y, out z);
            return GetAngle(x, y, z);
        }
        #endregion
        #region 角度を取る
        public SDX.V3 GetAngle(SDX.V3 x, SDX.V3 y, SDX.V3 z)
        {
            double xr;
            // The results are in radians, taken from the z axis. For the identity axes x =
            // (1,0,0), y = (0,1,0), z = (0,0,1) this gives yr = atan2(0,1) = 0, xr = asin(0) = 0,
            // and zr = atan2(0,1) = 0, so the angle is (0,0,0).
            double yr = Math.Atan2(z.X, z.Z);//X回転(Y軸を中心にした回転)
            xr = Math.Asin(-(double)z.Y);
            //(XZが0になるとAtan2での値が不安定になり直前に-180～180が振動したり
            //90になったまま帰ってこなくなったりする)
            //現状XZが0になるのはXYZRが0のときとXYZRが180のとき
            //MMDでの角度はZ→X→Yの順番でかけられたクォータニオンで表現されているので
            //逆順に計算すればいいが、一度目でジンバルロックにかかり
            //元の状態に戻せなくなるので対策が必要
            double zr;
            // When the cosine of xr is zero, z points straight along Y and Z rotation cannot be
            // separated from Y. In that case zr is fixed at 0 and yr is taken from the x axis
            // instead.
            if (Math.Cos(xr) != 0)
            {
                zr = Math.Atan2(x.Y, y.Y);//Z回転(X軸を中心にした回転)
            }
            else
            {
                yr = Math.Atan2(x.Z, x.X);
                xr = Math.Asin(-(double)z.Y);
                zr = 0;
            }
            return new SDX.V3((float)xr, (float)yr, (float)zr);
        }
        #endregion
        #region IKで角度をリミットをつされるボーン形式に向けて角度に変換する
        public SDX.V3 BoneAngleToJointAngle(P.IPXBone Bone)
        {
            SDX.V3 x, y, z;
            GetBoneAxis(Bone, out x, out y, out z);
            // Only x and y are turned about the bone's own z, using the angle from SDX.Q.D2R(90).
            // z is passed on unchanged to GetAngle.
            SlimDX.Matrix mat = SlimDX.Matrix.RotationAxis((SDX3D)z, SDX.Q.D2R(90));//ボーンのZで90回転する
            x = Vector4ToV3(SlimDX.Vector3.Transform((SDX3D)x, mat));//X
            y = Vector4ToV3(SlimDX.Vector3.Transform((SDX3D)y, mat));//Y
            return GetAngle(x, y, z);
        }
        #endregion
        #region Vector4をV3に変換する
        public SDX.V3 Vector4ToV3(SlimDX.Vector4 V)
        {
            // The W component is dropped. SlimDX Vector3.Transform returns a Vector4, and with
            // this pure rotation matrix the xyz part is the rotated vector.
            return new SDX.V3(V.X, V.Y, V.Z);
        }
        #endregion
        #region SDX3DをV3に変換する
        public SDX.V3 Vector3ToV3(SDX3D V)
        {
            return new SDX.V3(V.X, V.Y, V.Z);
        }
        #endregion
    }
}
