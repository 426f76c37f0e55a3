/*
 * Builds extra rigging on the loaded PMX model, and also edits its rigid bodies, joints and mesh,
 * all through the shared PMX model and helper methods of Lib. Each rig builder looks bones up by
 * fixed names and clones them into parallel "+" chains or IK bones. It then ties the originals to
 * those copies with SetAppendRotation, adds IK settings, places the new bones relative to an
 * existing bone with UpperInsertBone or LowerInsertBone, and lists the controls in a display
 * frame. Several builders look up bones that other builders here create, so a workable order is:
 * CreateWatchBone, then CreateBodyIK (which makes 体+ and 体IK), then CreateSluggerBone, then
 * CreateLookBone and CreateSluggerIKBone, and finally the eye, arm, pod and CreateBEye steps. The
 * remaining methods mirror bodies and joints across X, test membership by reference or by vertex
 * order, and split a triangle at its edge midpoints into corner triangles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.SDX;

using System.Windows.Forms;

namespace UnvisibleMaterialMorph
{
    public partial class Lib {
        /// <summary>
        /// 指IKを作る
        /// </summary>
        /// <param name="Side">指IKを作る指(左/右)</param>
        public void CreateFingerIK(string Side = "左")
        {
            // Every name is built by prefixing Side, so the default "左" yields names such as 左指IK,
            // 左手首 and 左親指1, while "右" runs the same code path on the other hand.
            string Name2IK = Side + "指IK";
            string WristBoneName = Side + "手首";
            string WristEndBoneName = Side + "手首先";
            string WristEndIKBoneName = Side + "手首先IK";
            string FingerEndIKBoneName = Side + "手指先IK";
            string ThumpBoneName = Side + "親指";
            string ForeFingerBoneName = Side + "中指";
            string LittleFingerBoneName = Side + "小指";
            // The display frame is created first because the eight new control bones are added to
            // it at the end of the method.
            AddBoneFrame(Name2IK);
            IPXBone WristBone = PMX.Bone[GetBoneIndex(WristBoneName, 1)];
            IPXBone WristEndBone = PMX.Bone[GetBoneIndex(WristEndBoneName, 1)];
            // Each finger is read as three bones: segment "1", segment "2" and the tip "先"; 中指 is
            // the finger held in the ForeFinger variables.
            IPXBone ThumpBone1 = PMX.Bone[GetBoneIndex(ThumpBoneName + "1", 1)];
            IPXBone ThumpBone2 = PMX.Bone[GetBoneIndex(ThumpBoneName + "2", 1)];
            IPXBone ThumpBone3 = PMX.Bone[GetBoneIndex(ThumpBoneName + "先", 1)];
            IPXBone ForeFingerBone1 = PMX.Bone[GetBoneIndex(ForeFingerBoneName + "1", 1)];
            IPXBone ForeFingerBone2 = PMX.Bone[GetBoneIndex(ForeFingerBoneName + "2", 1)];
            IPXBone ForeFingerBone3 = PMX.Bone[GetBoneIndex(ForeFingerBoneName + "先", 1)];
            IPXBone LittleFingerBone1 = PMX.Bone[GetBoneIndex(LittleFingerBoneName + "1", 1)];
            IPXBone LittleFingerBone2 = PMX.Bone[GetBoneIndex(LittleFingerBoneName + "2", 1)];
            IPXBone LittleFingerBone3 = PMX.Bone[GetBoneIndex(LittleFingerBoneName + "先", 1)];
            //指先IK
            IPXBone WristEndIKBone = (IPXBone)WristEndBone.Clone();
            IPXBone FingerEndIKBone = (IPXBone)WristEndBone.Clone();
            // Both wrist-end controls start as copies of 手首先, so they share its position and
            // settings before being changed here.
            WristEndIKBone.Name = FingerEndIKBoneName;
            // This copy is moved one unit along negative Z from the tip position, hung under the
            // other copy and, after SetRT, tied to it by SetAppendTranslation with factor 1.3.
            WristEndIKBone.Position += new V3(0, 0, -1);
            WristEndIKBone.Parent = FingerEndIKBone;
            SetRT(WristEndIKBone);
            SetAppendTranslation(WristEndIKBone, FingerEndIKBone, 1.3f);
            WristEndIKBone.Visible = true;
            WristEndIKBone.Controllable = true;

            FingerEndIKBone.Name = WristEndIKBoneName;
            SetRT(FingerEndIKBone);
            // This copy hangs under the wrist, so every finger IK control parented to either
            // wrist-end copy follows the hand.
            FingerEndIKBone.Parent = WristBone;
            FingerEndIKBone.Visible = true;
            FingerEndIKBone.Controllable = true;
            // Both wrist-end copies are placed relative to 手首 with LowerInsertBone; every other
            // new bone in this file uses UpperInsertBone.
            LowerInsertBone(WristEndIKBone, WristBone);
            LowerInsertBone(FingerEndIKBone,WristBone);
            //親指
            IPXBone ThumpBone1IK = (IPXBone)ThumpBone1.Clone();
            // The thumb gets a parallel "+" chain (segment 1, segment 2 and tip) plus two IK
            // bones. One is cloned from segment 2 and named after segment 1 with "IK"; the other
            // is cloned from the tip and named after segment 2 with "IK".
            IPXBone ThumpBone2IK = (IPXBone)ThumpBone2.Clone();
            IPXBone Thump3 = (IPXBone)ThumpBone3.Clone();
            IPXBone ThumpIKParentBone = (IPXBone)ThumpBone2.Clone();
            IPXBone ThumpIKBone = (IPXBone)ThumpBone3.Clone();
            ThumpBone1IK.Name += "+";
            ThumpBone2IK.Name += "+";
            Thump3.Name += "+";
            ThumpIKParentBone.Name = ThumpBone1.Name + "IK";
            ThumpIKBone.Name = ThumpBone2.Name + "IK";
            // Only segment 2 and the tip are reparented. The "+" copy of segment 1 keeps the
            // parent it inherited from the original segment 1, so the new chain branches from the
            // same place.
            ThumpBone2IK.Parent = ThumpBone1IK;
            Thump3.Parent = ThumpBone2IK;
            // The segment-1 IK control hangs from FingerEndIKBone and the segment-2 IK control
            // from WristEndIKBone, so moving those wrist-end copies carries the finger targets
            // along.
            ThumpIKParentBone.Parent = FingerEndIKBone;
            ThumpIKBone.Parent = WristEndIKBone;
            ThumpIKParentBone.Visible = true;
            ThumpIKBone.Visible = true;
            // Each finger gets two one-link IK setups, each with 0.5f as its third argument. The
            // first aims the segment-2 copy with the segment-1 copy as its limited link; the
            // second aims the tip copy with the segment-2 copy as its link. Thumb limits are ±10
            // on all axes, then ±30 on X and Y with Z held at 0.
            AddIK(ThumpIKParentBone, ThumpBone2IK,0.5f);
            AddIKLinkLimit(ThumpIKParentBone, ThumpBone1IK, new V3(10,10,10), new V3(-10,-10,-10));
            AddIK(ThumpIKBone, Thump3, 0.5f);
            AddIKLinkLimit(ThumpIKBone, ThumpBone2IK, new V3(30, 30, 0), new V3(-30, -30, 0));
            // The original segments 1 and 2 are paired with their "+" copies at factor 1.0; the
            // original tip gets no such pairing.
            SetAppendRotation(ThumpBone1, ThumpBone1IK, 1.0f);
            SetAppendRotation(ThumpBone2, ThumpBone2IK, 1.0f);
            // All five new thumb bones are inserted relative to the original segment 1, the same
            // anchor for each call.
            UpperInsertBone(ThumpIKParentBone, ThumpBone1);
            UpperInsertBone(ThumpIKBone, ThumpBone1);
            UpperInsertBone(ThumpBone1IK, ThumpBone1);
            UpperInsertBone(ThumpBone2IK, ThumpBone1);
            UpperInsertBone(Thump3, ThumpBone1);
            //中指
            IPXBone ForeFingerBone1IK = (IPXBone)ForeFingerBone1.Clone();
            // Same construction as the thumb. Only the limits differ: they allow a range on X
            // alone, ±10 for the first link and ±30 for the second.
            IPXBone ForeFingerBone2IK = (IPXBone)ForeFingerBone2.Clone();
            IPXBone ForeFingerBone3IK = (IPXBone)ForeFingerBone3.Clone();
            IPXBone ForeFingerIKParent = (IPXBone)ForeFingerBone2.Clone();
            IPXBone ForeFingerIKBone = (IPXBone)ForeFingerBone3.Clone();
            ForeFingerBone1IK.Name += "+";
            ForeFingerBone2IK.Name += "+";
            ForeFingerBone3IK.Name += "+";
            ForeFingerIKParent.Name = ForeFingerBone1.Name + "IK";
            ForeFingerIKBone.Name = ForeFingerBone2.Name + "IK";
            ForeFingerBone2IK.Parent = ForeFingerBone1IK;
            ForeFingerBone3IK.Parent = ForeFingerBone2IK;
            ForeFingerIKParent.Parent = FingerEndIKBone;
            ForeFingerIKBone.Parent = WristEndIKBone;
            ForeFingerIKParent.Visible = true;
            ForeFingerIKBone.Visible = true;
            AddIK(ForeFingerIKParent, ForeFingerBone2IK, 0.5f);
            AddIKLinkLimit(ForeFingerIKParent, ForeFingerBone1IK, new V3(10, 0, 0), new V3(-10, 0, 0));
            AddIK(ForeFingerIKBone, ForeFingerBone3IK, 0.5f);
            AddIKLinkLimit(ForeFingerIKBone, ForeFingerBone2IK, new V3(30, 0, 0), new V3(-30, 0, 0));
            SetAppendRotation(ForeFingerBone1, ForeFingerBone1IK, 1.0f);
            SetAppendRotation(ForeFingerBone2, ForeFingerBone2IK, 1.0f);
            UpperInsertBone(ForeFingerIKParent, ForeFingerBone1);
            UpperInsertBone(ForeFingerIKBone, ForeFingerBone1);
            UpperInsertBone(ForeFingerBone1IK, ForeFingerBone1);
            UpperInsertBone(ForeFingerBone2IK, ForeFingerBone1);
            UpperInsertBone(ForeFingerBone3IK, ForeFingerBone1);
            //小指
            IPXBone LittleFingerBone1IK = (IPXBone)LittleFingerBone1.Clone();
            // Same construction again; the little finger limits allow X and Y, ±10 and then ±30,
            // with Z kept at 0.
            IPXBone LittleFingerBone2IK = (IPXBone)LittleFingerBone2.Clone();
            IPXBone LittleFingerBone3IK = (IPXBone)LittleFingerBone3.Clone();
            IPXBone LittleFingerIKParent = (IPXBone)LittleFingerBone2.Clone();
            IPXBone LittleFingerIKBone = (IPXBone)LittleFingerBone3.Clone();
            LittleFingerBone1IK.Name += "+";
            LittleFingerBone2IK.Name += "+";
            LittleFingerBone3IK.Name += "+";
            LittleFingerIKParent.Name = LittleFingerBone1.Name + "IK";
            LittleFingerIKBone.Name = LittleFingerBone2.Name + "IK";
            LittleFingerBone2IK.Parent = LittleFingerBone1IK;
            LittleFingerBone3IK.Parent = LittleFingerBone2IK;
            LittleFingerIKParent.Parent = FingerEndIKBone;
            LittleFingerIKBone.Parent = WristEndIKBone;
            LittleFingerIKParent.Visible = true;
            LittleFingerIKBone.Visible = true;
            AddIK(LittleFingerIKParent, LittleFingerBone2IK, 0.5f);
            AddIKLinkLimit(LittleFingerIKParent, LittleFingerBone1IK, new V3(10, 10, 0), new V3(-10, -10, 0));
            AddIK(LittleFingerIKBone, LittleFingerBone3IK, 0.5f);
            AddIKLinkLimit(LittleFingerIKBone, LittleFingerBone2IK, new V3(30, 30, 0), new V3(-30, -30, 0));
            SetAppendRotation(LittleFingerBone1, LittleFingerBone1IK, 1.0f);
            SetAppendRotation(LittleFingerBone2, LittleFingerBone2IK, 1.0f);
            UpperInsertBone(LittleFingerIKParent, LittleFingerBone1);
            UpperInsertBone(LittleFingerIKBone, LittleFingerBone1);
            UpperInsertBone(LittleFingerBone1IK, LittleFingerBone1);
            UpperInsertBone(LittleFingerBone2IK, LittleFingerBone1);
            UpperInsertBone(LittleFingerBone3IK, LittleFingerBone1);
            // The eight listed controls are the two wrist-end copies and the two IK bones of each
            // finger; the "+" chain bones are not added to the frame.
            AddBoneFrameItem(Name2IK, WristEndIKBone.Name);
            AddBoneFrameItem(Name2IK, FingerEndIKBone.Name);
            AddBoneFrameItem(Name2IK, ThumpIKParentBone.Name);
            AddBoneFrameItem(Name2IK, ThumpIKBone.Name);
            AddBoneFrameItem(Name2IK, ForeFingerIKParent.Name);
            AddBoneFrameItem(Name2IK, ForeFingerIKBone.Name);
            AddBoneFrameItem(Name2IK, LittleFingerIKParent.Name);
            AddBoneFrameItem(Name2IK, LittleFingerIKBone.Name);
        }
        /// <summary>
        /// 腕IKを作る
        /// </summary>
        /// <param name="Side">腕IKを作る腕(左/右)</param>
        public void CreateArmIK(string Side = "左")
        {
            // Arm IK works on a parallel 腕+ → ひじ+ → 手首+ chain parented to 体+, which must already
            // exist; CreateBodyIK gives its copy of 体 that name.
            string NameIK = Side + "腕IK";
            string BodyBoneName = "体";
            string BodyAppendBoneName = "体+";
            string ArmBoneName = Side + "腕";
            string ElbowBoneName = Side + "ひじ";
            string WristBoneName = Side + "手首";
            IPXBone BodyBone = PMX.Bone[GetBoneIndex(BodyBoneName, 1)];
            IPXBone BodyAppendBone = PMX.Bone[GetBoneIndex(BodyAppendBoneName, 1)];
            IPXBone ArmBone = PMX.Bone[GetBoneIndex(ArmBoneName, 1)];
            IPXBone ElbowBone = PMX.Bone[GetBoneIndex(ElbowBoneName, 1)];
            IPXBone WristBone = PMX.Bone[GetBoneIndex(WristBoneName, 1)];
            IPXBone ArmBoneAdd = (IPXBone)ArmBone.Clone();
            IPXBone ElbowBoneAdd = (IPXBone)ElbowBone.Clone();
            IPXBone WristBoneAdd = (IPXBone)WristBone.Clone();
            IPXBone ArmIKWristBone = (IPXBone)WristBone.Clone();
            IPXBone ArmIKParentBone = (IPXBone)ArmBone.Clone();
            // 腕IK親 is a copy of the arm under 体+, and 腕IK, a copy of the wrist, hangs from it, so
            // the IK target can be moved alone or together with its parent.
            ArmIKParentBone.Name = ArmBoneName + "IK親";
            ArmIKWristBone.Name = ArmBoneName + "IK";
            ArmBoneAdd.Name = ArmBoneName + "+";
            ElbowBoneAdd.Name = ElbowBoneName + "+";
            WristBoneAdd.Name = WristBoneName + "+";
            ArmIKParentBone.Parent = BodyAppendBone;
            ArmIKWristBone.Parent = ArmIKParentBone;
            ArmBoneAdd.Parent = BodyAppendBone;
            ElbowBoneAdd.Parent = ArmBoneAdd;
            WristBoneAdd.Parent = ElbowBoneAdd;
            // Every new arm bone goes through SetNullToBone before any append or IK link is set.
            SetNullToBone(ArmIKParentBone);
            SetNullToBone(ArmIKWristBone);
            SetNullToBone(ArmBoneAdd);
            SetNullToBone(ElbowBoneAdd);
            SetNullToBone(WristBoneAdd);
            // Translation is switched off on 手首+, the end of the IK chain.
            WristBoneAdd.IsTranslation = false;
            // Only the original arm and elbow are paired with their "+" copies, each at factor 1;
            // the original wrist is not paired with 手首+.
            SetAppendRotation(ArmBone, ArmBoneAdd, 1f);
            SetAppendRotation(ElbowBone, ElbowBoneAdd, 1f);
            // The IK on 腕IK targets 手首+ with arguments 2f and 20. Its links are added elbow first,
            // then arm, running from the target back toward the chain root.
            AddIK(ArmIKWristBone, WristBoneAdd, 2f, 20);
            AddIKLink(ArmIKWristBone, ElbowBoneAdd);
            AddIKLink(ArmIKWristBone, ArmBoneAdd);
            UpperInsertBone(ArmIKParentBone,ArmBone);
            UpperInsertBone(ArmIKWristBone, ArmBone);
            UpperInsertBone(ArmBoneAdd, ArmBone);
            UpperInsertBone(ElbowBoneAdd, ArmBone);
            UpperInsertBone(WristBoneAdd, ArmBone);
            // Unlike CreateFingerIK, this method creates the frame only after the bones exist;
            // both IK controls are listed in it.
            AddBoneFrame(NameIK);
            AddBoneFrameItem(NameIK, ArmIKParentBone.Name);
            AddBoneFrameItem(NameIK, ArmIKWristBone.Name);
        }
        public void PodBone() {
            // Needs the existing bones ポッド and 体+.
            string PodBoneName = "ポッド";
            string BodyAppendBoneName = "体+";
            IPXBone PodBone = PMX.Bone[GetBoneIndex(PodBoneName, 1)];
            // ポッド+ starts as a copy of ポッド and is then hung from 体+.
            IPXBone PodBoneAdd = (IPXBone)PodBone.Clone();
            IPXBone BodyAppendBone = PMX.Bone[GetBoneIndex(BodyAppendBoneName, 1)];
            PodBoneAdd.Name += "+";
            PodBoneAdd.Parent = BodyAppendBone;
            SetNullToBone(PodBoneAdd);
            // The two append pairings have opposite signs: ポッド with ポッド+ at factor 1, and ポッド+
            // with 体+ at factor -1.
            SetAppendRotation(PodBone,PodBoneAdd, 1);
            SetAppendRotation(PodBoneAdd, BodyAppendBone,-1f);
            UpperInsertBone(PodBoneAdd,PodBone);
        }
        /// <summary>
        /// 視線ボーンを作る。
        /// </summary>
        public void CreateLookBone() {
            // 視線IK is a copy of 体 hung under 主砲IK親, which CreateSluggerBone creates; the three eye
            // IK bones are later parented to it.
            string NameIK = "IK";
            string LookBoneName = "視線IK";
            string BodyBoneName = "体";
            string ParentBoneName = "主砲IK親";
            IPXBone BodyBone = PMX.Bone[GetBoneIndex(BodyBoneName, 1)];
            IPXBone ParentBonen = PMX.Bone[GetBoneIndex(ParentBoneName, 1)];
            IPXBone LookBone = (IPXBone)BodyBone.Clone();
            LookBone.Name = LookBoneName;
            LookBone.Parent = ParentBonen;
            // The same offset of 30 units along negative Z from 体 is also used for 注視点, 主砲IK親, the
            // gun IK, 体IK and each eye IK, so all these controls start at one shared point.
            LookBone.Position = BodyBone.Position + new V3(0, 0, -30);
            SetRT(LookBone);
            SetNullToBone(LookBone);
            UpperInsertBone(LookBone, BodyBone);
            // The frame "IK" is not created here; like the other single-frame builders, this one
            // only adds to it.
            AddBoneFrameItem(NameIK, LookBone.Name);
        }
        public void CreateSluggerIKBone() {
            string NameIK = "IK";
            string ParentBoneName = "主砲IK親";
            string SluggerBoneName = "主砲";
            string SluggerEndBoneName = "主砲先";
            // A -1 from GetBoneIndex with 0 as the second argument is taken as absence, and each
            // name falls back to its 擲弾砲 variant on its own. For example, a model with 主砲 but only
            // 擲弾砲先 ends up using 主砲 and 擲弾砲先.
            if (GetBoneIndex(SluggerBoneName, 0) == -1)
            {
                SluggerBoneName = "擲弾砲";
            }
            if (GetBoneIndex(SluggerEndBoneName, 0) == -1) {
                SluggerEndBoneName = "擲弾砲先";
            }
            string BodyBoneName = "体";
            string BodyAppendBoneName = "体+";
            IPXBone BodyBone = PMX.Bone[GetBoneIndex(BodyBoneName, 1)];
            IPXBone BodyAppendBone = PMX.Bone[GetBoneIndex(BodyAppendBoneName, 1)];
            IPXBone ParentBonen = PMX.Bone[GetBoneIndex(ParentBoneName, 1)];
            IPXBone SluggerBone = PMX.Bone[GetBoneIndex(SluggerBoneName, 1)];
            IPXBone SluggerEndBone = PMX.Bone[GetBoneIndex(SluggerEndBoneName, 1)];
            // A two-bone "+" chain under 体+ carries the IK. The control itself is a copy of 体,
            // renamed 主砲IK or 擲弾砲IK and parented to 主砲IK親.
            IPXBone SluggerBoneAdd = (IPXBone)SluggerBone.Clone();
            IPXBone SluggerEndBoneAdd = (IPXBone)SluggerEndBone.Clone();
            IPXBone SluggerIKBone = (IPXBone)BodyBone.Clone();
            SluggerBoneAdd.Name += "+";
            SluggerEndBoneAdd.Name += "+";
            SluggerBoneAdd.Parent = BodyAppendBone;
            SluggerEndBoneAdd.Parent = SluggerBoneAdd;
            SetNullToBone(SluggerBoneAdd);
            SetNullToBone(SluggerEndBoneAdd);
            SetNullToBone(SluggerIKBone);
            SluggerIKBone.Name = SluggerBoneName + "IK";
            SluggerIKBone.Parent = ParentBonen;
            SluggerIKBone.Position = BodyBone.Position + new V3(0,0,-30);
            // Only the original gun bone is paired with its copy; its end bone is not.
            SetAppendRotation(SluggerBone, SluggerBoneAdd, 1);
            // IK arguments are 1 and 10, and the single link is limited to ±10 on X and ±5 on Y
            // with no Z range.
            AddIK(SluggerIKBone, SluggerEndBoneAdd,1,10);
            AddIKLinkLimit(SluggerIKBone, SluggerBoneAdd, new V3(10, 5, 0), new V3(-10, -5, 0));
            UpperInsertBone(SluggerIKBone,SluggerBone);
            UpperInsertBone(SluggerBoneAdd, SluggerBone);
            UpperInsertBone(SluggerEndBoneAdd, SluggerBone);
            AddBoneFrameItem(NameIK, SluggerIKBone.Name);
        }
        /// <summary>
        /// 主砲用のIK親ボーンを作る。
        /// </summary>
        public void CreateSluggerBone() {
            string NameIK = "IK";
            // 主砲IK親 is parented to 注視点, so CreateWatchBone must have run first; this bone is the
            // parent of both 視線IK and the gun IK control.
            string SluggerIKParentBone = "主砲IK親";
            string WatchBoneName = "注視点";
            string BodyBoneName = "体";
            IPXBone WatchBone = PMX.Bone[GetBoneIndex(WatchBoneName, 1)];
            IPXBone BodyBone = PMX.Bone[GetBoneIndex(BodyBoneName, 1)];
            IPXBone SluggerIKParent = (IPXBone)BodyBone.Clone();
            SluggerIKParent.Name = SluggerIKParentBone;
            SluggerIKParent.Parent = WatchBone;
            SluggerIKParent.Position = BodyBone.Position + new V3(0, 0, -30);
            SetRT(SluggerIKParent);
            SetNullToBone(SluggerIKParent);
            UpperInsertBone(SluggerIKParent, BodyBone);
            AddBoneFrameItem(NameIK, SluggerIKParent.Name);
        }
        public void CreateWatchBone() {
            string NameIK = "IK";
            string WatchBoneName = "注視点";
            string BodyBoneName = "体";
            IPXBone BodyBone = PMX.Bone[GetBoneIndex(BodyBoneName, 1)];
            // 注視点 is a copy of 体 whose parent is never reassigned, so it keeps 体's parent; 主砲IK親
            // and 体IK hang from it.
            IPXBone WatchBone = (IPXBone)BodyBone.Clone();
            WatchBone.Name = WatchBoneName;
            WatchBone.Position = BodyBone.Position + new V3(0, 0, -30);
            SetRT(WatchBone);
            SetNullToBone(WatchBone);
            UpperInsertBone(WatchBone, BodyBone);
            AddBoneFrameItem(NameIK, WatchBone.Name);
        }
        /// <summary>
        /// Pairs the existing 後目 with 中目+, the copy that CreateMEyeIK makes, at factor 1.
        /// </summary>
        public void CreateBEye() {
            string BodayBoneName = "体";
            string EyeBoneName = "後目";
            string EyeAddBoneName = "中目+";
            try {
                IPXBone BodayBone = PMX.Bone[GetBoneIndex(BodayBoneName, 1)];
                IPXBone EyeAddBone = PMX.Bone[GetBoneIndex(EyeAddBoneName, 1)];
                IPXBone EyeBone = PMX.Bone[GetBoneIndex(EyeBoneName, 1)];
                SetAppendRotation(EyeBone, EyeAddBone, 1);
            } catch {
                MessageBox.Show("後目が存在しないのでこの処理は行いません。");
            }
        }
        /// <summary>
        /// Needs 視線IK, 体, 体+ and 体IK, plus the eye bones 右目 and 右目先.
        /// </summary>
        public void CreateREyeIK() {
            string NameIK = "IK";
            string BodyBoneName = "体";
            string BodyAppendBoneName = "体+";
            string BodyIKBoneName = "体IK";
            string REyeBoneName = "右目";
            string REyeEndBoneName = "右目先";
            string LookBoneName = "視線IK";
            IPXBone lookBone = PMX.Bone[GetBoneIndex(LookBoneName, 1)];
            IPXBone BodyBone = PMX.Bone[GetBoneIndex(BodyBoneName, 1)];
            IPXBone BodyAppendBone = PMX.Bone[GetBoneIndex(BodyAppendBoneName, 1)];
            IPXBone BodyIKBone = PMX.Bone[GetBoneIndex(BodyIKBoneName, 1)];
            IPXBone REyeBone = PMX.Bone[GetBoneIndex(REyeBoneName, 1)];
            IPXBone REyeEndBone = PMX.Bone[GetBoneIndex(REyeEndBoneName, 1)];
            // Three copies of the eye are made. 右目+ goes under 体+, 右目先+ goes under 右目+ and keeps
            // its original position, and 右目IK moves to the shared offset under 視線IK.
            IPXBone REyeBoneAdd = (IPXBone)REyeBone.Clone();
            IPXBone REyeEndBoneAdd = (IPXBone)REyeEndBone.Clone();
            IPXBone REyeIK = (IPXBone)REyeBone.Clone();
            REyeBoneAdd.Name += "+";
            REyeEndBoneAdd.Name += "+";
            REyeIK.Name += "IK";
            REyeBoneAdd.Parent = BodyAppendBone;
            REyeEndBoneAdd.Parent = REyeBoneAdd;
            SetNullToBone(REyeBoneAdd);
            SetNullToBone(REyeEndBoneAdd);
            SetNullToBone(REyeIK);
            SetAppendRotation(REyeBone, REyeBoneAdd, 1);
            REyeIK.Parent = lookBone;
            REyeIK.Position = BodyBone.Position + new V3(0, 0, -30);
            AddIK(REyeIK, REyeEndBoneAdd, 1, 10);
            // The link range is asymmetric on X, from 0 to 45, while Y spans ±45 and Z spans ±60;
            // the upper vector is passed before the lower one.
            AddIKLinkLimit(REyeIK, REyeBoneAdd, new V3(45,45,60), new V3(0, -45, -60));
            UpperInsertBone(REyeIK,REyeBone);
            UpperInsertBone(REyeBoneAdd, REyeBone);
            UpperInsertBone(REyeEndBoneAdd, REyeBone);
            AddBoneFrameItem(NameIK, REyeIK.Name);
        }
        /// <summary>
        /// Identical to CreateREyeIK apart from using 左目 and 左目先; the variables keep their R
        /// prefix.
        /// </summary>
        public void CreateLEyeIK() {
            string NameIK = "IK";
            string BodyBoneName = "体";
            string BodyAppendBoneName = "体+";
            string BodyIKBoneName = "体IK";
            string REyeBoneName = "左目";
            string REyeEndBoneName = "左目先";
            string LookBoneName = "視線IK";
            IPXBone lookBone = PMX.Bone[GetBoneIndex(LookBoneName, 1)];
            IPXBone BodyBone = PMX.Bone[GetBoneIndex(BodyBoneName, 1)];
            IPXBone BodyAppendBone = PMX.Bone[GetBoneIndex(BodyAppendBoneName, 1)];
            IPXBone BodyIKBone = PMX.Bone[GetBoneIndex(BodyIKBoneName, 1)];
            IPXBone REyeBone = PMX.Bone[GetBoneIndex(REyeBoneName, 1)];
            IPXBone REyeEndBone = PMX.Bone[GetBoneIndex(REyeEndBoneName, 1)];
            IPXBone REyeBoneAdd = (IPXBone)REyeBone.Clone();
            IPXBone REyeEndBoneAdd = (IPXBone)REyeEndBone.Clone();
            IPXBone REyeIK = (IPXBone)REyeBone.Clone();
            REyeBoneAdd.Name += "+";
            REyeEndBoneAdd.Name += "+";
            REyeIK.Name += "IK";
            REyeBoneAdd.Parent = BodyAppendBone;
            REyeEndBoneAdd.Parent = REyeBoneAdd;
            SetNullToBone(REyeBoneAdd);
            SetNullToBone(REyeEndBoneAdd);
            SetNullToBone(REyeIK);
            SetAppendRotation(REyeBone, REyeBoneAdd, 1);
            REyeIK.Parent = lookBone;
            REyeIK.Position = BodyBone.Position + new V3(0, 0, -30);
            AddIK(REyeIK, REyeEndBoneAdd, 1, 10);
            AddIKLinkLimit(REyeIK, REyeBoneAdd, new V3(45, 45, 60), new V3(0, -45, -60));
            UpperInsertBone(REyeIK, REyeBone);
            UpperInsertBone(REyeBoneAdd, REyeBone);
            UpperInsertBone(REyeEndBoneAdd, REyeBone);
            AddBoneFrameItem(NameIK, REyeIK.Name);
        }
        /// <summary>
        /// Builds the same structure for 中目 and 中目先; CreateBEye later looks up the resulting 中目+.
        /// </summary>
        public void CreateMEyeIK() {
            string NameIK = "IK";
            string BodyBoneName = "体";
            string BodyAppendBoneName = "体+";
            string BodyIKBoneName = "体IK";
            string REyeBoneName = "中目";
            string REyeEndBoneName = "中目先";
            string LookBoneName = "視線IK";
            IPXBone lookBone = PMX.Bone[GetBoneIndex(LookBoneName, 1)];
            IPXBone BodyBone = PMX.Bone[GetBoneIndex(BodyBoneName, 1)];
            IPXBone BodyAppendBone = PMX.Bone[GetBoneIndex(BodyAppendBoneName, 1)];
            IPXBone BodyIKBone = PMX.Bone[GetBoneIndex(BodyIKBoneName, 1)];
            IPXBone REyeBone = PMX.Bone[GetBoneIndex(REyeBoneName, 1)];
            IPXBone REyeEndBone = PMX.Bone[GetBoneIndex(REyeEndBoneName, 1)];
            IPXBone REyeBoneAdd = (IPXBone)REyeBone.Clone();
            IPXBone REyeEndBoneAdd = (IPXBone)REyeEndBone.Clone();
            IPXBone REyeIK = (IPXBone)REyeBone.Clone();
            REyeBoneAdd.Name += "+";
            REyeEndBoneAdd.Name += "+";
            REyeIK.Name += "IK";
            REyeBoneAdd.Parent = BodyAppendBone;
            REyeEndBoneAdd.Parent = REyeBoneAdd;
            SetNullToBone(REyeBoneAdd);
            SetNullToBone(REyeEndBoneAdd);
            SetNullToBone(REyeIK);
            SetAppendRotation(REyeBone, REyeBoneAdd, 1);
            REyeIK.Parent = lookBone;
            REyeIK.Position = BodyBone.Position + new V3(0, 0, -30);
            AddIK(REyeIK, REyeEndBoneAdd, 1, 10);
            // Unlike the side eyes, the middle eye's link gets no angle limit.
            AddIKLink(REyeIK, REyeBoneAdd);
            UpperInsertBone(REyeIK, REyeBone);
            UpperInsertBone(REyeBoneAdd, REyeBone);
            UpperInsertBone(REyeEndBoneAdd, REyeBone);
            AddBoneFrameItem(NameIK, REyeIK.Name);
        }
        /// <summary>
        /// Builds the body IK from 体 and 体先, and names its copy of 体 as 体+, the parent used by the
        /// arm, pod, gun and eye chains.
        /// </summary>
        public void CreateBodyIK() {
            string NameIK = "IK";
            string BodyBoneName = "体";
            string BodyEndBoneName = "体先";
            string WatchBoneName = "注視点";
            IPXBone WatchBone = PMX.Bone[GetBoneIndex(WatchBoneName, 1)];
            IPXBone BodyBone = PMX.Bone[GetBoneIndex(BodyBoneName, 1)];
            IPXBone BodyEndBone = PMX.Bone[GetBoneIndex(BodyEndBoneName, 1)];
            IPXBone BodyBoneAdd = (IPXBone)BodyBone.Clone();
            IPXBone BodyEndBoneAdd = (IPXBone)BodyEndBone.Clone();
            IPXBone BodyIKBone = (IPXBone)BodyBone.Clone();
            // 体+ keeps the parent inherited from 体, since only 体先+ is reparented.
            BodyBoneAdd.Name += "+";
            BodyEndBoneAdd.Name += "+";
            BodyIKBone.Name += "IK";
            BodyEndBoneAdd.Parent = BodyBoneAdd;
            SetNullToBone(BodyBoneAdd);
            SetNullToBone(BodyEndBoneAdd);
            SetNullToBone(BodyIKBone);
            // The chain end is moved to the shared offset, the same point as 体IK, so target and
            // chain end coincide when the rig is first built.
            BodyEndBoneAdd.Position = BodyBone.Position + new V3(0, 0, -30);
            SetAppendRotation(BodyBone, BodyBoneAdd, 1);
            BodyIKBone.Parent = WatchBone;
            BodyIKBone.Position = BodyBone.Position + new V3(0, 0, -30);
            // IK arguments are 1 and 10; the link range is 10 to -15 on X, ±15 on Y and ±5 on Z.
            AddIK(BodyIKBone, BodyEndBoneAdd, 1, 10);
            AddIKLinkLimit(BodyIKBone, BodyBoneAdd, new V3(10, 15, 5), new V3(-15, -15, -5));
            UpperInsertBone(BodyIKBone, BodyBone);
            UpperInsertBone(BodyBoneAdd, BodyBone);
            UpperInsertBone(BodyEndBoneAdd, BodyBone);
            AddBoneFrameItem(NameIK, BodyIKBone.Name);
        }
        /// <summary>
        /// MirrorCopyBody
        /// </summary>
        /// <param name="Body">反転コピー元</param>
        public void MirrorCopyBody(IPXBody Body) {
            IPXBody copyBody = (IPXBody)Body.Clone();
            // The suffix comes from the source's X: positive X gives "_L", and zero or negative
            // gives "_R". A body at X=2 yields an "_L" copy at X=-2; a body at X=0 yields an "_R"
            // copy at the same place.
            string Side = "R";
            if (Body.Position.X > 0) {
                Side = "L";
            }
            copyBody.Name = Body.Name + "_" + Side;
            copyBody.NameE = Body.NameE + "_" + Side;
            copyBody.Position = new V3(-Body.Position.X, Body.Position.Y, Body.Position.Z);
            // Mirroring across the YZ plane keeps the X rotation and negates the Y and Z
            // rotations.
            copyBody.Rotation = new V3(Body.Rotation.X, -Body.Rotation.Y, -Body.Rotation.Z);
            PMX.Body.Add(copyBody);
        }
        /// <summary>
        /// MirrorCopyJoint
        /// </summary>
        /// <param name="Joint">反転コピー元</param>
        public void MirrorCopyJoint(IPXJoint Joint)
        {
            // Same mirroring rule as MirrorCopyBody, applied to a joint and appended to PMX.Joint.
            IPXJoint copyJoint = (IPXJoint)Joint.Clone();
            string Side = "R";
            if (Joint.Position.X > 0)
            {
                Side = "L";
            }
            copyJoint.Name = Joint.Name + "_" + Side;
            copyJoint.NameE = Joint.NameE + "_" + Side;
            copyJoint.Position = new V3(-Joint.Position.X, Joint.Position.Y, Joint.Position.Z);
            copyJoint.Rotation = new V3(Joint.Rotation.X, -Joint.Rotation.Y, -Joint.Rotation.Z);
            PMX.Joint.Add(copyJoint);
        }
        /// <summary>
        /// == on an interface type compares references, so this and the next two methods find only
        /// the exact object; a clone with equal values returns false.
        /// </summary>
        public bool ExistJoint(IPXJoint Joint) {
            for (int i = 0; i < PMX.Joint.Count; i++) {
                if (PMX.Joint[i] == Joint) {
                    return true;
                }
            }
            return false;
        }
        public bool ExistBody(IPXBody Body)
        {
            for (int i = 0; i < PMX.Body.Count; i++)
            {
                if (PMX.Body[i] == Body)
                {
                    return true;
                }
            }
            return false;
        }
        public bool ExistBone(IPXBone Bone)
        {
            for (int i = 0; i < PMX.Bone.Count; i++) {
                if (PMX.Bone[i] == Bone) {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Also by reference; a vertex with identical data but a different instance is not found.
        /// </summary>
        public bool ExistVertex(IPXVertex Vertex) {
            for (int i = 0;i < PMX.Vertex.Count; i++) {
                if (PMX.Vertex[i] == Vertex) {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Scans every material's faces through CheckFace, so a different face object with the same
        /// vertex objects in the same order counts as present.
        /// </summary>
        public bool ExistFace(IPXFace Face)
        {
            for (int i = 0; i < PMX.Material.Count; i++)
            {
                for (int j = 0; j < PMX.Material[i].Faces.Count; j++)
                {
                    if (CheckFace(PMX.Material[i].Faces[j], Face))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        public bool CreateFace(IPXMaterial Material, IPXFace nFace, IPXVertex V1, IPXVertex V2, IPXVertex V3)
        {
            // The new face stores V1, V3, V2, with the last two arguments swapped. It is added
            // only when no material holds a face in exactly that order, and the return value tells
            // whether it was added.
            IPXFace Face = builder.Pmx.Face();
            Face.Vertex1 = V1;
            Face.Vertex2 = V3;
            Face.Vertex3 = V2;
            if (ExistFace(Face) == false)
            {
                AddFace(Face, Material);
                return true;
            }
            return false;
        }
        /// <summary>
        /// 面を作成する
        /// </summary>
        /// <param name="Face">面</param>
        /// <param name="Material">材質</param>
        public void AddFace(IPXFace Face, IPXMaterial Material)
        {
            Material.Faces.Add(Face);
        }
        public bool CheckFace(IPXFace Face1, IPXFace Face2)
        {
            // Matches only when each slot holds the same vertex object, so (A,B,C) and (B,C,A)
            // count as different faces.
            if (Face1.Vertex1 == Face2.Vertex1 && Face1.Vertex2 == Face2.Vertex2 && Face1.Vertex3 == Face2.Vertex3)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Removes matching faces from every material's list, not only the first one found.
        /// </summary>
        public void RemoveFace(IPXFace Face) {
            for (int i = 0; i < PMX.Material.Count; i++) {
                for (int j = 0; j < PMX.Material[i].Faces.Count; j++) {
                    if (CheckFace(PMX.Material[i].Faces[j], Face)) {
                        PMX.Material[i].Faces.Remove(PMX.Material[i].Faces[j]);
                    }
                }
            }
        }
        /// <summary>
        /// Returns the index of the first material holding a matching face. When none does, e=0
        /// gives -1 and any other e throws.
        /// </summary>
        public int GetMaterialIndex4Face(IPXFace Face,int e = 0) {
            for (int i = 0;i < PMX.Material.Count; i++) {
                for (int j =0; j < PMX.Material[i].Faces.Count; j++) {
                    if (CheckFace(PMX.Material[i].Faces[j], Face)) {
                        return i;
                    }
                }
            }
            if (e == 0) {
                return -1;
            } else {
                throw new Exception("面の属する材質が存在しません。");
            }
        }
        public void CreateFace4PPlugin(IPXFace Face)
        {
            // Passing 1 makes the lookup throw when the face belongs to no material, before any
            // vertex is created.
            IPXMaterial Material = PMX.Material[GetMaterialIndex4Face(Face,1)];
            IPXVertex VertexV1 = Face.Vertex1;
            IPXVertex VertexV2 = Face.Vertex2;
            IPXVertex VertexV3 = Face.Vertex3;
            // Each new vertex is a clone of the first corner of its edge, so its other fields
            // carry over. Vertex 1 then moves to the middle of edge 1-2, vertex 2 to edge 2-3 and
            // vertex 3 to edge 3-1.
            IPXVertex nVertexV1 = (IPXVertex)VertexV1.Clone();
            IPXVertex nVertexV2 = (IPXVertex)VertexV2.Clone();
            IPXVertex nVertexV3 = (IPXVertex)VertexV3.Clone();

            nVertexV1.Position = Vector3.MiddlePoint(VertexV1.Position, VertexV2.Position);
            nVertexV2.Position = Vector3.MiddlePoint(VertexV2.Position, VertexV3.Position);
            nVertexV3.Position = Vector3.MiddlePoint(VertexV3.Position, VertexV1.Position);

            // Normals and UVs are interpolated per edge the same way as positions.
            nVertexV1.Normal = Vector3.MiddlePoint(VertexV1.Normal, VertexV2.Normal);
            nVertexV1.Normal.Normalize();
            nVertexV2.Normal = Vector3.MiddlePoint(VertexV2.Normal, VertexV3.Normal);
            nVertexV2.Normal.Normalize();
            nVertexV3.Normal = Vector3.MiddlePoint(VertexV3.Normal, VertexV1.Normal);
            nVertexV3.Normal.Normalize();

            nVertexV1.UV = Vector2.MiddlePoint(VertexV1.UV, VertexV2.UV);
            nVertexV2.UV = Vector2.MiddlePoint(VertexV2.UV, VertexV3.UV);
            nVertexV3.UV = Vector2.MiddlePoint(VertexV3.UV, VertexV1.UV);

            // For a corner that passes CheckBDEF1, its midpoint clone gets two bones. Half the
            // corner's Weight1 goes on the corner's bone and the rest on the next corner's first
            // bone, so Weight1 1.0 gives 0.5 and 0.5; otherwise the cloned weights stay as copied.
            if (CheckBDEF1(VertexV1))
            {
                //ウエイト値は1.0以下に設定する
                nVertexV1.Weight1 = VertexV1.Weight1 / 2.0f;
                nVertexV1.Weight2 = 1.0f - nVertexV1.Weight1;
                nVertexV1.Bone1 = VertexV1.Bone1;
                nVertexV1.Bone2 = VertexV2.Bone1;
            }

            if (CheckBDEF1(VertexV2))
            {
                //ウエイト値は1.0以下に設定する
                nVertexV2.Weight1 = VertexV2.Weight1 / 2.0f;
                nVertexV2.Weight2 = 1.0f - nVertexV2.Weight1;
                nVertexV2.Bone1 = VertexV2.Bone1;
                nVertexV2.Bone2 = VertexV3.Bone1;
            }

            if (CheckBDEF1(VertexV3))
            {
                //ウエイト値は1.0以下に設定する
                nVertexV3.Weight1 = VertexV3.Weight1 / 2.0f;
                nVertexV3.Weight2 = 1.0f - nVertexV3.Weight1;
                nVertexV3.Bone1 = VertexV3.Bone1;
                nVertexV3.Bone2 = VertexV1.Bone1;


            }

            // Each midpoint is added only when CheckVertexList does not report it in a fresh
            // snapshot of PMX.Vertex, so an edge already split earlier need not get a second
            // vertex.
            if (CheckVertexList(PMX.Vertex.ToList(), nVertexV1) == false)
            {
                PMX.Vertex.Add(nVertexV1);
            }
            if (CheckVertexList(PMX.Vertex.ToList(), nVertexV2) == false)
            {
                PMX.Vertex.Add(nVertexV2);
            }
            if (CheckVertexList(PMX.Vertex.ToList(), nVertexV3) == false)
            {
                PMX.Vertex.Add(nVertexV3);
            }
            // Each midpoint is then replaced by the entry GetVertexIndex finds in PMX.Vertex, so
            // the faces below refer to vertices held in the model.
            nVertexV1 = PMX.Vertex[GetVertexIndex(nVertexV1, 1)];
            nVertexV2 = PMX.Vertex[GetVertexIndex(nVertexV2, 1)];
            nVertexV3 = PMX.Vertex[GetVertexIndex(nVertexV3, 1)];
            // Three corner triangles are built, each from one original corner and the midpoints of
            // its two edges; with CreateFace's swap, corner 1 becomes (V1, mid 1-2, mid 3-1). The
            // original face stays in its material.
            CreateFace(Material, Face, VertexV1, nVertexV3, nVertexV1);
            CreateFace(Material, Face, VertexV2, nVertexV1, nVertexV2);
            CreateFace(Material, Face, VertexV3, nVertexV2, nVertexV3);
        }
        public V3 GetFaceNormal(IPXFace Face) {
            // Takes the edges from Vertex1 to Vertex2 and from Vertex1 to Vertex3 and combines
            // them with V3's * operator; the result is returned without normalization.
            V3 normal = (Face.Vertex2.Position - Face.Vertex1.Position) * (Face.Vertex3.Position - Face.Vertex1.Position);
            return normal;
        }

    }
}
