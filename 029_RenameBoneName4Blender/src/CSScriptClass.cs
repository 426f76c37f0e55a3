/*
 * Converts a PEPlugin model from Blender-style names to MMD-style names. Run trims the names of
 * bones, display frames, materials and morphs, and rewrites each bone name through ExchTailBone,
 * which calls BlenderName2MMDName, and then through ExchToeBone. A recognised trailing left or
 * right marker becomes a leading 左 or 右, and a trailing underscore becomes a trailing 先. Run fills
 * the public fields from the host before any other method uses PMX or connect. Update then hands
 * the edited PMX back and refreshes the editor. The remaining methods are bone, IK, display frame
 * and append helpers that work on the same PMX field and report missing or duplicate names by
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.Vmd;
using PEPlugin.Form;
using PEPlugin.SDX;
using PEPlugin.Pmd;
using PEPlugin.View;
using System.Text.RegularExpressions;

namespace RenameBoneName4Blender
{
	/// <summary>
	/// Holds the host connections in public fields that only Run assigns, so every helper that
	/// reads PMX, connect or the other fields needs Run to have filled them first.
	/// </summary>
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

		public CSScriptClass() : base()
		{
			// Stores the plugin option, with its bracketed label, in the inherited m_option.
			this.m_option = new PEPluginOption(false, true, "[BONE] ボーン名称の調整（Blenderから出力後用）");
		}

		public override void Run(IPERunArgs args)
		{
			try
			{
                
				// Each field is reassigned on every run, so the helpers see the model state
				// fetched at the start of the latest Run.
				host = args.Host;
				builder = host.Builder;
				bd = host.Builder.SC;
				connect = host.Connector;
				pex = connect.Pmd.GetCurrentStateEx();
                PMD = connect.Pmd.GetCurrentState();
                // PMX is the object that all later edits go to; they are handed back only through
                // Update, which passes it to connect.Pmx.Update.
                PMX = connect.Pmx.GetCurrentState();
                Form = connect.Form;
                PMDView = connect.View.PMDView;

                // For bones only Name is changed. It is trimmed first so that a trailing space
                // cannot block the end-anchored suffix patterns, then ExchTailBone runs, then
                // ExchToeBone, whose input must already carry the 先 added by ExchTailBone; for
                // example 足首_R_ becomes 右足首先 and then 右つま先.
                for (int i = 0; i < PMX.Bone.Count; i++)
                {
                    PMX.Bone[i].Name = ExchToeBone(ExchTailBone(PMX.Bone[i].Name.Trim()));
                }

                // Frames, materials and morphs only lose surrounding whitespace from Name and
                // NameE; no suffix conversion is applied to them.
                for (int i = 0; i < PMX.Node.Count; i++)
                {
                    PMX.Node[i].Name = PMX.Node[i].Name.Trim();
                    PMX.Node[i].NameE = PMX.Node[i].NameE.Trim();
                }

                for (int i = 0; i < PMX.Material.Count; i++)
                {
                    String MaterialName = PMX.Material[i].Name.Trim();
                    PMX.Material[i].Name = MaterialName;
                    PMX.Material[i].NameE = PMX.Material[i].NameE.Trim();
                }

                for (int i = 0; i < PMX.Morph.Count; i++)
                {
                    String MorphName = PMX.Morph[i].Name.Trim();
                    PMX.Morph[i].Name = MorphName;
                    PMX.Morph[i].NameE = PMX.Morph[i].NameE.Trim();
                }

                // Reached only if every rename above succeeded; an exception before this point
                // skips Update, so the edited PMX is not passed to connect.Pmx.Update.
                Update();

                MessageBox.Show("Blenderの命名規則からMMDの命名規則に変換しました。");
            }
            catch (Exception e)
			{
                // Any exception from the loops or from Update is shown in a dialog instead of
                // propagating to the host.
                MessageBox.Show(e.Message,"エラー",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
            }
		}

        /// <summary>
        /// 底または先の名前を変更する
        /// </summary>
        /// <param name="BlenderBoneName">Blenderの現在のボーン名称</param>
        /// <returns>MMDのボーン名称</returns>
        public string ExchToeBone(string BlenderBoneName)
        {
            // Only the exact names 右足首先 and 左足首先 are replaced; any other name, including one that
            // merely contains them, is returned unchanged.
            string mmd_bone_name = BlenderBoneName;

            if (BlenderBoneName=="右足首先")
            {
                mmd_bone_name = "右つま先";
            }
            else if (BlenderBoneName == "左足首先")
            {
                mmd_bone_name = "左つま先";
            }

            return mmd_bone_name;
        }
        /// <summary>
        /// ボーンの先を変更する
        /// </summary>
        /// <param name="BlenderBoneName">Blenderのボーン名称</param>
        /// <returns>MMDのボーン名称</returns>
        public string ExchTailBone(string BlenderBoneName)
        {
            // ボーンの末端部分を表す
            string tail_regex = "[_]$";
            string mmd_bone_name;

            // The pattern matches one underscore at the very end, so Replace removes just that
            // character: 腕_L_ becomes 腕_L, is converted to 左腕, and gets 先 to give 左腕先.
            Regex regex = new Regex(tail_regex);

            // 正規表現にマッチしたら
            if (regex.IsMatch(BlenderBoneName))
            {
                // 末尾の_を取り除いて「先」を付ける
                mmd_bone_name = BlenderName2MMDName(regex.Replace(BlenderBoneName,"")) + "先";
            }
            else
            {
                // Names without the trailing underscore still get their side marker converted, but
                // no 先 is added.
                mmd_bone_name = BlenderName2MMDName(BlenderBoneName);
            }

            return mmd_bone_name;
        }

        /// <summary>
        /// 末尾の左右指定（L/Left/R/Right と .001 などの番号）を、先頭の左/右の形式に変換する
        /// </summary>
        /// <param name="BlenderBoneName">Blenderのボーン名称</param>
        /// <returns>MMDのボーン名称</returns>
        public string BlenderName2MMDName(string BlenderBoneName)
        {
            // Side markers are prepended, so every converted name starts with 左 or 右.
            string left = "左";
            string right = "右";

            // 宣言だけしておく
            string mmd_bone_name;

            // 正規表現
            string mlePartEndMatch = "[ |\\.|\\-|_](LEFT|Left)[\\.][0-9][0-9][0-9]$";
            // Inside square brackets '|' is a literal, so each separator class accepts space, '|',
            // '.', '-' or '_'. The numbered variants require a dot and exactly three digits at the
            // end, as in Arm.L.001.
            string llePartEndMatch = "[ |\\.|\\-|_](L|l)[\\.][0-9][0-9][0-9]$";
            string mreMatchPartEndMatch = "[ |\\.|\\-|_](RIGHT|Right)[\\.][0-9][0-9][0-9]$";
            string sreMatchPartEndMatch = "[ |\\.|\\-|_][Rr][\\.][0-9][0-9][0-9]$";
            // endMatch picks out the trailing .### number so that it can be put back after the
            // side marker is removed.
            string endMatch = "[\\.][0-9][0-9][0-9]$";
            string mlle = "[ |\\.|\\-|_](LEFT|Left)$";
            string slle = "[ |\\.|\\-|_][Ll]$";
            string mre = "[ |\\.|\\-|_](RIGHT|Right)$";
            string sre = "[ |\\.|\\-|_][Rr]$";

            // mle and sle have no separator, so they catch names such as HandLeft or HandRight;
            // sle is the pattern used for the right side.
            string mle = "(LEFT|Left)$";
            string sle = "(RIGHT|Right)$";

            Regex mlePartEndMatchRegex = new Regex(mlePartEndMatch);

            // Left patterns are tried first and the first one that matches returns, so the
            // right-hand patterns run only when no left pattern fits. Example: Arm.Left.001 loses
            // .Left.001, endMatch recovers .001, and the result is 左Arm.001.
            if (mlePartEndMatchRegex.IsMatch(BlenderBoneName))
            {
                mmd_bone_name = mlePartEndMatchRegex.Replace(BlenderBoneName, "");

                Regex endMatchRegex = new Regex(endMatch);
                // endMatch is sure to match because the same .### suffix was just matched, so the
                // body runs once and returns without advancing the match.
                for (Match dragonMatch = endMatchRegex.Match(BlenderBoneName); dragonMatch.Success; )
                {
                    if (dragonMatch.Success)
                    {
                        mmd_bone_name = left + mmd_bone_name + dragonMatch.Value;
                        return mmd_bone_name;
                    }
                }
            }
            else
            {
                // mlle is tried before mle so that the separator before Left is removed too:
                // Hand_Left gives 左Hand, whereas mle alone would leave 左Hand_.
                Regex mlleRegex = new Regex(mlle);
                if (mlleRegex.IsMatch(BlenderBoneName))
                {
                    mmd_bone_name = mlleRegex.Replace(BlenderBoneName, "");
                    mmd_bone_name = left + mmd_bone_name;
                    return mmd_bone_name;
                }
                else
                {
                    Regex mleRegex = new Regex(mle);
                    if (mleRegex.IsMatch(BlenderBoneName))
                    {
                        mmd_bone_name = mleRegex.Replace(BlenderBoneName, "");
                        mmd_bone_name = left + mmd_bone_name;
                        return mmd_bone_name;
                    }
                    else
                    {
                        // Single-letter forms come last on each side and require a separator, so a
                        // name like Pull, whose final l follows a letter, is left alone, while
                        // Arm.L.001 gives 左Arm.001.
                        Regex llePartEndMatchRegex = new Regex(llePartEndMatch);
                        if (llePartEndMatchRegex.IsMatch(BlenderBoneName))
                        {
                            mmd_bone_name = llePartEndMatchRegex.Replace(BlenderBoneName, "");
                            Regex endMatchRegex = new Regex(endMatch);
                            for (Match dragonMatch = endMatchRegex.Match(BlenderBoneName); dragonMatch.Success; )
                            {
                                if (dragonMatch.Success)
                                {
                                    mmd_bone_name = left + mmd_bone_name + dragonMatch.Value;
                                    return mmd_bone_name;
                                }
                            }
                        }
                        else
                        {
                            // slle accepts either case, so both Arm_l and Arm.L give 左Arm.
                            Regex sllleRegex = new Regex(slle);
                            if (sllleRegex.IsMatch(BlenderBoneName))
                            {
                                mmd_bone_name = sllleRegex.Replace(BlenderBoneName, "");
                                mmd_bone_name = left + mmd_bone_name;
                                return mmd_bone_name;
                            }
                        }
                    }
                }
            }

            // The right side mirrors the left, in this order: Right with number, Right with
            // separator, Right without separator, R with number, then R alone.
            Regex mreMatchPartEndMatchRegex = new Regex(mreMatchPartEndMatch);

            if (mreMatchPartEndMatchRegex.IsMatch(BlenderBoneName))
            {
                mmd_bone_name = mreMatchPartEndMatchRegex.Replace(BlenderBoneName, "");

                Regex endMatchRegex = new Regex(endMatch);
                for (Match dragonMatch = endMatchRegex.Match(BlenderBoneName); dragonMatch.Success; )
                {
                    if (dragonMatch.Success)
                    {
                        mmd_bone_name = right + mmd_bone_name + dragonMatch.Value;
                        return mmd_bone_name;
                    }
                }
            }
            else
            {
                Regex mreRegex = new Regex(mre);
                if (mreRegex.IsMatch(BlenderBoneName))
                {
                    mmd_bone_name = mreRegex.Replace(BlenderBoneName, "");
                    mmd_bone_name = right + mmd_bone_name;
                    return mmd_bone_name;
                }
                else
                {
                    Regex sleRegex = new Regex(sle);
                    if (sleRegex.IsMatch(BlenderBoneName))
                    {
                        mmd_bone_name = sleRegex.Replace(BlenderBoneName, "");
                        mmd_bone_name = right + mmd_bone_name;
                        return mmd_bone_name;
                    }
                    else
                    {
                        // Example: Leg_R.002 loses _R.002 and regains .002 from endMatch, giving
                        // 右Leg.002.
                        Regex sreMatchPartEndMatchRegex = new Regex(sreMatchPartEndMatch);
                        if (sreMatchPartEndMatchRegex.IsMatch(BlenderBoneName))
                        {
                            mmd_bone_name = sreMatchPartEndMatchRegex.Replace(BlenderBoneName, "");
                            Regex endMatchRegex = new Regex(endMatch);
                            for (Match dragonMatch = endMatchRegex.Match(BlenderBoneName); dragonMatch.Success; )
                            {
                                if (dragonMatch.Success)
                                {
                                    mmd_bone_name = right + mmd_bone_name + dragonMatch.Value;
                                    return mmd_bone_name;
                                }
                            }
                        }
                        else
                        {
                            Regex sreRegex = new Regex(sre);
                            if (sreRegex.IsMatch(BlenderBoneName))
                            {
                                mmd_bone_name = sreRegex.Replace(BlenderBoneName, "");
                                mmd_bone_name = right + mmd_bone_name;
                                return mmd_bone_name;
                            }
                        }
                    }
                }
            }
            // No pattern matched, so the name comes back as given; 頭, for example, stays 頭.
            return BlenderBoneName;
        }

        /// <summary>
        /// 更新
        /// </summary>
        public void Update()
        {
            // Hands the edited PMX to the connector, then refreshes every form list and both the
            // model and the view of the PMD view.
            connect.Pmx.Update(PMX);
            connect.Form.UpdateList(UpdateObject.All);
            connect.View.PMDView.UpdateModel();
            connect.View.PMDView.UpdateView();
        }

        #region
        /// <summary>
        /// Linear search by Name that returns the first match, so with duplicate names the later
        /// bones are never found. When e is 0 a missing name gives -1; any other value of e throws.
        /// </summary>
        public int GetBoneIndex(string BoneName, int e = 0)
        {
            for (int i = 0; i < PMX.Bone.Count; i++)
            {
                if (PMX.Bone[i].Name == BoneName)
                    return i;
            }
            if (e == 0)
                return -1;
            throw new Exception(BoneName + "ボーンが存在しません。");
        }
        #endregion

        #region ボーン操作

        /// <summary>
        /// Both inserts place Bone at TargetBone's current index, or one after it for
        /// LowerInsertBone, which shifts every later bone by one; indices taken from GetBoneIndex
        /// before the call are stale afterwards.
        /// </summary>
        public void UpperInsertBone(IPXBone Bone, IPXBone TargetBone)
        {
            PMX.Bone.Insert(PMX.Bone.IndexOf(TargetBone), Bone);
        }

        public void LowerInsertBone(IPXBone Bone, IPXBone TargetBone)
        {
            PMX.Bone.Insert(PMX.Bone.IndexOf(TargetBone) + 1, Bone);
        }

        /// <summary>
        /// ボーン名を変更
        /// </summary>
        /// <param name="BoneName">変更するボーンの名前</param>
        /// <param name="ToName">変更後の名前</param>
        public void RenameBone(string BoneName, string ToName)
        {
            // Both lookups use the non-throwing form. Because the target-name check finds BoneName
            // itself, renaming a bone to its own name throws the duplicate-name exception.
            int Ret = GetBoneIndex(BoneName);
            int RT2 = GetBoneIndex(ToName);
            if (Ret >= 0)
            {
                if (RT2 == -1)
                {
                    IPXBone Bone = PMX.Bone[Ret];
                    Bone.Name = ToName;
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

        //座標系の調整
        public void SetLocalAxis(IPXBone Bone)
        {
            // The local X axis is the unit vector toward the display target and Z is fixed at
            // (0,0,1): a bone at (0,0,0) pointing to (0,3,4) gives size 5 and linex (0,0.6,0.8).
            // This branch uses ToBone whenever it is set, even when ToOffset is non-zero, unlike
            // IsToBone.
            if (Bone.ToBone != null)
            {
                IPXBone ToBone = Bone.ToBone;

                float segmentX = ToBone.Position.X - Bone.Position.X;
                float segmentY = ToBone.Position.Y - Bone.Position.Y;
                float segmentZ = ToBone.Position.Z - Bone.Position.Z;
                float size = (float)Math.Sqrt((double)(segmentX * segmentX + segmentY * segmentY + segmentZ * segmentZ));
                V3 linex = new V3(segmentX / size, segmentY / size, segmentZ / size);
                V3 linez = new V3(0, 0, 1);

                Bone.SetLocalAxis(linex, linez);
                Bone.IsLocalFrame = true;
            }
            else
            {
                // Adding and then subtracting Position leaves ToOffset itself as the direction. A
                // zero offset makes size 0, and the float division yields NaN components rather
                // than an exception.
                float segmentX = (Bone.ToOffset.X + Bone.Position.X) - Bone.Position.X;
                float segmentY = (Bone.ToOffset.Y + Bone.Position.Y) - Bone.Position.Y;
                float segmentZ = (Bone.ToOffset.Z + Bone.Position.Z) - Bone.Position.Z;
                float size = (float)Math.Sqrt((double)(segmentX * segmentX + segmentY * segmentY + segmentZ * segmentZ));
                V3 linex = new V3(segmentX / size, segmentY / size, segmentZ / size);
                V3 linez = new V3(0, 0, 1);
                Bone.SetLocalAxis(linex, linez);
                Bone.IsLocalFrame = true;
            }
        }

        /// <summary>
        /// The bone is marked fixed-axis first. The G cases use global unit axes and the L cases
        /// copy one of the bone's stored local axes, so they reflect whatever SetLocalAxis last
        /// set. An unrecognised type leaves FixAxis unchanged but still sets IsFixAxis.
        /// </summary>
        public void SetFixAxis(IPXBone Bone, string type = "GX")
        {
            Bone.IsFixAxis = true;
            V3 x;
            V3 y;
            V3 z;
            switch (type)
            {
                case "GX":
                    Bone.FixAxis = new V3(1F, 0F, 0F);
                    break;
                case "GY":
                    Bone.FixAxis = new V3(0F, 1F, 0F);
                    break;
                case "GZ":
                    Bone.FixAxis = new V3(0F, 0F, 1F);
                    break;
                case "LX":
                    Bone.GetLocalAxis(out x, out y, out z);
                    Bone.FixAxis = x;
                    break;
                case "LY":
                    Bone.GetLocalAxis(out x, out y, out z);
                    Bone.FixAxis = y;
                    break;
                case "LZ":
                    Bone.GetLocalAxis(out x, out y, out z);
                    Bone.FixAxis = z;
                    break;
            }
        }

        /// <summary>
        /// Computes the same X/Z pair as SetLocalAxis but only returns it, without changing the
        /// bone. The target is chosen through IsToBone, so a ToBone with a non-zero offset is
        /// ignored and Position plus ToOffset is used instead.
        /// </summary>
        public void GetLocalAxis(IPXBone Bone, out V3 x, out V3 z)
        {
            V3 target;
            if (IsToBone(Bone))
                target = Bone.ToBone.Position;
            else
                GetTargetBonePosition(Bone, out target);

            float segmentX = target.X - Bone.Position.X;
            float segmentY = target.Y - Bone.Position.Y;
            float segmentZ = target.Z - Bone.Position.Z;
            float size = (float)Math.Sqrt((double)(segmentX * segmentX + segmentY * segmentY + segmentZ * segmentZ));
            x = new V3(segmentX / size, segmentY / size, segmentZ / size);
            z = new V3(0, 0, 1);
        }

        public void SetLocalAxis4MMDEx(IPXBone Bone)
        {
            // Only bones with a local frame are changed: X is kept and Z is negated, so (0,0,1)
            // becomes (0,0,-1).
            if (Bone.IsLocalFrame == true)
            {
                V3 x;
                V3 y;
                V3 z;
                Bone.GetLocalAxis(out x, out y, out z);
                Bone.SetLocalAxis(x, -z);
            }
        }

        /// <summary>
        /// ターゲットとなっているボーンの位置を取得
        /// </summary>
        /// <param name="Bone">基礎にするボーン</param>
        /// <param name="p">返却用V3クラス</param>
        public void GetTargetBonePosition(IPXBone Bone, out V3 p)
        {
            // With a valid ToBone, the target's position is returned. Otherwise the offset is
            // treated as relative: Position (1,2,3) with ToOffset (0,1,0) gives (1,3,3).
            V3 b1 = Bone.Position;
            if (IsToBone(Bone))
            {
                p = Bone.ToBone.Position;
                return;
            }

            // 相対座標
            V3 b2 = Bone.ToOffset;
            p = new V3(b1.X + b2.X, b1.Y + b2.Y, b1.Z + b2.Z);
        }

        /// <summary>
        /// 表示先のボーン指定があるかどうか
        /// </summary>
        /// <param name="Bone">bone</param>
        /// <returns>あればtrue,なしはfalse</returns>
        public bool IsToBone(IPXBone Bone)
        {
            // A ToBone counts only when the offset is exactly zero on all three components.
            // SetToBone, SetNullToBone and SetToOffset keep the two fields in that state.
            if (Bone.ToBone == null)
                return false;
            if (Bone.ToOffset.X == 0f && Bone.ToOffset.Y == 0f && Bone.ToOffset.Z == 0f)
                return true;
            return false;
        }

        /// <summary>
        /// 表示先のボーンを指定
        /// </summary>
        /// <param name="Bone"></param>
        /// <param name="ToBone"></param>
        public void SetToBone(IPXBone Bone, IPXBone ToBone)
        {
            // Zeroing the offset makes IsToBone return true for the new target.
            Bone.ToBone = ToBone;
            Bone.ToOffset = new V3(0, 0, 0);
        }

        public void SetNullToBone(IPXBone Bone)
        {
            Bone.ToBone = null;
            Bone.ToOffset = new V3(0, 0, 0);
        }

        public void SetToOffset(IPXBone Bone, V3 Offset)
        {
            // Clearing ToBone makes GetTargetBonePosition treat Offset as relative to the bone's
            // position.
            Bone.ToBone = null;
            Bone.ToOffset = Offset;
        }

        public IPXBone CloneBone(IPXBone BaseBone)
        {
            // The clone is only returned, not added to PMX.Bone; insert it with UpperInsertBone or
            // LowerInsertBone. The + suffix, as in 腕 to 腕+, keeps name lookups from confusing it
            // with the original.
            IPXBone Bone = (IPXBone)BaseBone.Clone();
            Bone.Name = BaseBone.Name + "+";
            Bone.NameE = BaseBone.NameE + "+";
            return Bone;
        }

        public void AddIK(IPXBone Bone, IPXBone TargetBone, float Angle = 1.0f, int LoopCount = 20)
        {
            // Sets only the IK flag and its parameters; links are added separately with AddIKLink
            // or AddIKLinkLimit.
            Bone.IsIK = true;
            Bone.IK.Angle = Angle;
            Bone.IK.LoopCount = LoopCount;
            Bone.IK.Target = TargetBone;
        }

        public void AddIKLink(IPXBone Bone, IPXBone LinkBone)
        {
            // Each call appends a new link at the end of Bone.IK.Links, so the order of calls sets
            // the link order.
            IPXIKLink Link = PEStaticBuilder.Pmx.IKLink();
            Link.Bone = LinkBone;
            Bone.IK.Links.Add(Link);
        }

        public void AddIKLinkLimit(IPXBone Bone, IPXBone LinkBone, V3 LimitHigh, V3 LimitLow)
        {
            // Same as AddIKLink, but with IsLimit set and the High and Low bounds copied from the
            // arguments.
            IPXIKLink Link = PEStaticBuilder.Pmx.IKLink();
            Link.Bone = LinkBone;
            Link.IsLimit = true;
            Link.High = LimitHigh;
            Link.Low = LimitLow;
            Bone.IK.Links.Add(Link);
        }
        #endregion

        #region ボーン表示枠関連

        public void AddBoneFrame(string Frame)
        {
            // Frame names must be unique: a new node with only Name set is appended at the end,
            // and an existing name throws.
            int Ret = GetFrameIndex(Frame);
            if (Ret == -1)
            {
                IPXNode Node = PEStaticBuilder.Pmx.Node();
                Node.Name = Frame;
                PMX.Node.Add(Node);
            }
            else
            {
                throw new Exception(Frame + "は既に存在します。");
            }
        }

        public void DelBoneFrame(string Frame)
        {
            // Passing 1 makes GetFrameIndex throw when the frame is missing, so Ret is never -1
            // here.
            int Ret = GetFrameIndex(Frame, 1);

            IPXNode Node = PMX.Node[Ret];
            PMX.Node.Remove(Node);
        }

        public void ClearBoneFrame(string Frame)
        {
            // Removes the first frame of that name after emptying its item list; the frame itself
            // does not remain.
            int Ret = GetFrameIndex(Frame, 1);

            IPXNode Node = PMX.Node[Ret];
            Node.Items.Clear();
            PMX.Node.Remove(Node);
        }

        public void AddBoneFrameItem(string Frame, string BoneName)
        {
            // The frame and the bone must both exist, and they are checked in that order. The item
            // refers to the first bone with that name and is appended at the end of the frame.
            int Ret1 = GetFrameIndex(Frame);
            if (Ret1 >= 0)
            {
                int Ret2 = GetBoneIndex(BoneName);
                if (Ret2 >= 0)
                {
                    IPXNode Node = PMX.Node[Ret1];
                    IPXBoneNodeItem Item = PEStaticBuilder.Pmx.BoneNodeItem();
                    Item.Bone = PMX.Bone[Ret2];
                    Node.Items.Add(Item);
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

        /// <summary>
        /// Same first-match lookup as GetBoneIndex, run over display frame names.
        /// </summary>
        public int GetFrameIndex(string Frame, int e = 0)
        {
            for (int i = 0; i < PMX.Node.Count; i++)
            {
                if (PMX.Node[i].Name == Frame)
                    return i;
            }
            if (e == 0)
                return -1;
            throw new Exception(Frame + "表示枠が存在しません。");
        }

        public int GetBoneFrameItemIndex(string Frame, string BoneName, int e = 0)
        {
            // Gives -1, or an exception, when the frame is missing, when the bone is not in the
            // model, or when no item of the frame refers to a bone of that name. With e nonzero,
            // the last two cases throw the same message.
            int Ret1 = GetFrameIndex(Frame);
            if (Ret1 >= 0)
            {
                IPXNode Node = PMX.Node[Ret1];
                int Ret2 = GetBoneIndex(BoneName);
                if (Ret2 >= 0)
                {
                    for (int i = 0; i < Node.Items.Count; i++)
                    {
                        if (Node.Items[i].BoneItem.Bone.Name == BoneName)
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

        public void SetAppend(IPXBone Bone, IPXBone AppendBone, float Ratio)
        {
            // SetAppend enables both rotation and translation. The Rotation and Translation
            // variants enable one flag and clear the other, and SetNullAppend clears the parent,
            // the ratio and both flags.
            Bone.AppendParent = AppendBone;
            Bone.AppendRatio = Ratio;
            Bone.IsAppendRotation = true;
            Bone.IsAppendTranslation = true;
        }

        public void SetNullAppend(IPXBone Bone)
        {
            Bone.AppendParent = null;
            Bone.AppendRatio = 0f;
            Bone.IsAppendRotation = false;
            Bone.IsAppendTranslation = false;
        }

        public void SetAppendRotation(IPXBone Bone, IPXBone AppendBone, float Ratio)
        {
            Bone.AppendParent = AppendBone;
            Bone.AppendRatio = Ratio;
            Bone.IsAppendRotation = true;
            Bone.IsAppendTranslation = false;
        }

        public void SetAppendTranslation(IPXBone Bone, IPXBone AppendBone, float Ratio)
        {
            Bone.AppendParent = AppendBone;
            Bone.AppendRatio = Ratio;
            Bone.IsAppendRotation = false;
            Bone.IsAppendTranslation = true;
        }
    }
}
