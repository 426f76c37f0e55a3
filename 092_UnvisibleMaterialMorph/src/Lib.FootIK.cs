/*
 * Builds rig additions on the loaded PMX model and reports on it. The additions are a tongue IK
 * rig, reverse-foot and toe IK bones, and display-frame changes. The class also offers helpers
 * that split or find vertex morphs, list vertices by weight type, move display targets and reorder
 * morph frames. Every method works on state shared by the partial class: the PMX model, the cached
 * bones and vertexs lists, the PMDView selection and the VMD loader. RenameFootIK looks up the
 * bone named side+"足ＩＫR", which is the name CreateReverseFootIK gives one of its clones, so it
 * needs that bone to be in the model first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using PEPlugin;
using PEPlugin.SDX;
using PEPlugin.Pmx;
using PEPlugin.Pmd;
using PEPlugin.Form;
using System.Windows.Forms;
using Direct3D = SlimDX.Direct3D9;

namespace UnvisibleMaterialMorph
{
    public partial class Lib
    {
        // おもち機能------------------------------------------------------------------------
        // 舌作成機能
        public void CreateTongueIK()
        {
            // The five tongue bones 舌0, 舌1, 舌2, 舌3 and 舌先 must already exist. Every other name
            // here is one this method gives to a new clone, either a fixed name or a source name
            // with "+", "R" or "親" added.
            string TongueDirectionBoneName = "舌親";
            string TongueBoneName = "舌位置";
            string TongueBoneName0 = "舌0";//舌根元
            string TongueBoneName1 = "舌1";//舌1
            string TongueBoneName2 = "舌2";//舌2
            string TongueBoneName3 = "舌3";//舌3
            string TongueBoneName4 = "舌先";//舌先
            string TongueBoneName1Append = TongueBoneName1 + "+";//舌1+
            string TongueBoneName2Append = TongueBoneName2 + "+";
            string TongueBoneName3Append = TongueBoneName3 + "+";
            string TongueBoneName4Append = TongueBoneName4 + "+";
            string TongueIKName = "舌IK";//舌IK
            string TongueIKDirectionBoneName = TongueIKName + "親";//舌IK親
            string TongueBoneName2ReverseAppend = TongueBoneName2 + "R";//舌2R
            string TongueBoneName3ReverseAppend = TongueBoneName3 + "R";//舌3R
            string TongueIKRenzokeBoneName = "舌連";
            string FaceFrame = "顔";

            // 追加ボーン作成、付与親下げ、表示先変更、 親・IK親設定、IK作成、表示位置を付け根→先端へ、不可視化、表示タブ追加、移動操作不可、回転操作不可、物理後変形不可
            IPXBone Tongue0Bone = (IPXBone)PMX.Bone[GetBoneIndex(TongueBoneName0, 1)];
            // All five source bones are looked up by name, and each index from GetBoneIndex goes
            // straight into PMX.Bone.
            IPXBone Tongue1Bone = (IPXBone)PMX.Bone[GetBoneIndex(TongueBoneName1, 1)];
            IPXBone Tongue2Bone = (IPXBone)PMX.Bone[GetBoneIndex(TongueBoneName2, 1)];
            IPXBone Tongue3Bone = (IPXBone)PMX.Bone[GetBoneIndex(TongueBoneName3, 1)];
            IPXBone Tongue4Bone = (IPXBone)PMX.Bone[GetBoneIndex(TongueBoneName4, 1)];
            // Each new bone starts as Clone() of an existing bone and is then renamed. The four
            // "+" bones and the two "R" bones come from the matching numbered bones, 舌IK and 舌連
            // from the tip bone, and 舌IK親, 舌位置 and 舌親 from the root bone.
            IPXBone Tongue1Append = (IPXBone)Tongue1Bone.Clone(); Tongue1Append.Name = TongueBoneName1Append; // 1+
            IPXBone Tongue2Append = (IPXBone)Tongue2Bone.Clone(); Tongue2Append.Name = TongueBoneName2Append; // 2+
            IPXBone Tongue3Append = (IPXBone)Tongue3Bone.Clone(); Tongue3Append.Name = TongueBoneName3Append; // 3+
            IPXBone Tongue4Append = (IPXBone)Tongue4Bone.Clone(); Tongue4Append.Name = TongueBoneName4Append; // 4+
            IPXBone TongueIK = (IPXBone)Tongue4Bone.Clone(); TongueIK.Name = TongueIKName;    // IK
            IPXBone TongueIKDirection = (IPXBone)Tongue0Bone.Clone(); TongueIKDirection.Name = TongueIKDirectionBoneName;   // IK親
            IPXBone Tongue3ReverseAppend = (IPXBone)Tongue3Bone.Clone(); Tongue3ReverseAppend.Name = TongueBoneName3ReverseAppend; // 3R
            IPXBone Tongue2ReverseAppend = (IPXBone)Tongue2Bone.Clone(); Tongue2ReverseAppend.Name = TongueBoneName2ReverseAppend; // 2R
            IPXBone Tongue0Append = (IPXBone)Tongue4Bone.Clone(); Tongue0Append.Name = TongueIKRenzokeBoneName; // Renzoke
            IPXBone TongueDirection = (IPXBone)Tongue0Bone.Clone(); TongueDirection.Name = TongueBoneName;    // 舌位置
            IPXBone TongueAxis = (IPXBone)Tongue0Bone.Clone(); TongueAxis.Name = TongueDirectionBoneName;     // 舌親

            // Only 舌IK gets an explicit position, 0.3 lower in Y and 0.3 lower in Z than the tip
            // bone. A tip at (0, 15, -0.5) gives 舌IK at (0, 14.7, -0.8).
            TongueIK.Position = new V3(Tongue4Bone.Position.X, Tongue4Bone.Position.Y - 0.3f, Tongue4Bone.Position.Z - 0.3f);

            // Tongue0Bone.Parent is read before the next line overwrites it, which puts 舌親 between
            // the root bone and its old parent. Swapping the two lines would make 舌親 its own
            // grandparent.
            TongueAxis.Parent = Tongue0Bone.Parent;
            Tongue0Bone.Parent = TongueAxis;
            TongueDirection.Parent = Tongue0Bone;
            // The "+" bones form a separate chain, 舌位置 → 1+ → 2+ → 3+ → 4+, which the IK solves.
            // The 舌IK chain hangs from the root through 舌IK親.
            Tongue1Append.Parent = TongueDirection;
            Tongue2Append.Parent = Tongue1Append;
            Tongue3Append.Parent = Tongue2Append;
            Tongue4Append.Parent = Tongue3Append;
            TongueIKDirection.Parent = Tongue0Bone;
            TongueIK.Parent = TongueIKDirection;

            // The numbered bones are rechained with the "R" bones between them, 舌位置 → 舌1 → 舌2R →
            // 舌2 → 舌3R → 舌3, and 舌連 becomes a child of the tip.
            Tongue1Bone.Parent = TongueDirection;
            Tongue2ReverseAppend.Parent = Tongue1Bone;
            Tongue2Bone.Parent = Tongue2ReverseAppend;
            Tongue3ReverseAppend.Parent = Tongue2Bone;
            Tongue3Bone.Parent = Tongue3ReverseAppend;
            Tongue0Append.Parent = Tongue4Bone;

            // SetRT goes to the root, the three control bones and 舌親; SetRotation goes to the
            // numbered, "+", "R" and 舌連 bones.
            SetRT(TongueAxis);
            SetRT(TongueIKDirection);
            SetRT(TongueIK);
            SetRT(Tongue0Bone);
            SetRT(TongueDirection);

            SetRotation(Tongue1Bone);
            SetRotation(Tongue2Bone);
            SetRotation(Tongue3Bone);

            SetRotation(Tongue1Append);
            SetRotation(Tongue2Append);
            SetRotation(Tongue3Append);
            SetRotation(Tongue2ReverseAppend);
            SetRotation(Tongue3ReverseAppend);
            SetRotation(Tongue0Append);

            // AddIK gets 舌IK as the IK bone and 4+ as its target, so the IK moves the hidden "+"
            // chain and not the numbered bones.
            AddIK(TongueIK, Tongue4Append, 2, 20);

            //回転制限
            AddIKLinkLimit(TongueIK, Tongue3Append, new V3(50, 0, 3), new V3(-30, 0, -3));
            // Each link gets its own pair of V3 limits, and the pairs narrow toward the root. 3+
            // spans 50 to -30 on X, 2+ spans 30 to -15, and 1+ only 5 to -5 on X and Y.
            AddIKLinkLimit(TongueIK, Tongue2Append, new V3(30, 3, 3), new V3(-15, -3, -3));
            AddIKLinkLimit(TongueIK, Tongue1Append, new V3(5, 5, 0), new V3(-5, -5, 0));

            //2,3,4の回転付与
            SetAppendRotation(Tongue2ReverseAppend, Tongue0Append, 1.5f);
            // 2R and 3R both take rotation from 舌連, with factors 1.5 and 1. Turning 舌連 10 degrees
            // adds 15 to 2R and 10 to 3R, and because both sit inside the numbered chain, the
            // bones below them take on both turns.
            SetAppendRotation(Tongue3ReverseAppend, Tongue0Append, 1f);

            // 舌1, 舌2 and 舌3 copy the rotation of 1+, 2+ and 3+ at factor 1, which is how the IK
            // result on the hidden chain reaches the numbered bones. The tip gets no append and
            // follows through its parents.
            SetAppendRotation(Tongue1Bone, Tongue1Append, 1f);
            SetAppendRotation(Tongue2Bone, Tongue2Append, 1f);
            SetAppendRotation(Tongue3Bone, Tongue3Append, 1f);

            //不可視化
            SetUnseen(Tongue1Append);
            // The "+" and "R" bones are helpers and are hidden. The three control bones set
            // visible below are the ones a user moves.
            SetUnseen(Tongue2Append);
            SetUnseen(Tongue3Append);
            SetUnseen(Tongue4Append);
            SetUnseen(Tongue2ReverseAppend);
            SetUnseen(Tongue3ReverseAppend);

            //表示化
            SetSeen(TongueIK);
            // IsLocalFrame is cleared right after each SetSeen call.
            TongueIK.IsLocalFrame = false;

            SetSeen(Tongue0Append);
            Tongue0Append.IsLocalFrame = false;

            SetSeen(TongueDirection);
            TongueDirection.IsLocalFrame = false;

            //ボーンの位置入替
            UpperInsertBone(TongueAxis, Tongue0Bone);
            // Each insert call places its bone next to the anchor passed second. The anchor's
            // index can shift after every earlier call, so the order of these calls sets where the
            // new bones land in the bone list.
            UpperInsertBone(Tongue2ReverseAppend, Tongue2Bone);
            UpperInsertBone(Tongue3ReverseAppend, Tongue3Bone);
            LowerInsertBone(Tongue0Append, Tongue4Bone);

            LowerInsertBone(TongueDirection, Tongue0Bone);
            UpperInsertBone(TongueIKDirection, Tongue1Bone);
            UpperInsertBone(TongueIK, Tongue1Bone);

            UpperInsertBone(Tongue1Append, Tongue1Bone);
            UpperInsertBone(Tongue2Append, Tongue1Bone);
            UpperInsertBone(Tongue3Append, Tongue1Bone);
            UpperInsertBone(Tongue4Append, Tongue1Bone);

            // 顔枠へBoneグループ登録
            AddBoneFrameItem(FaceFrame, TongueDirectionBoneName);
            // The five control bones are added to the 顔 frame by name, so this step depends on the
            // names assigned at the top of the method.
            AddBoneFrameItem(FaceFrame, TongueBoneName);
            AddBoneFrameItem(FaceFrame, TongueIKName);
            AddBoneFrameItem(FaceFrame, TongueIKDirectionBoneName);
            AddBoneFrameItem(FaceFrame, TongueIKRenzokeBoneName);
        }
        /// <summary>
        /// Splits a vertex morph in two by vertex. Offsets whose vertex is in Vertexs go to the
        /// morph with "B" added to its names, and the rest go to the "A" morph. For offsets on v1,
        /// v2 and v3 with Vertexs = {v2}, A gets v1 and v3 and B gets v2. BaseMorph's own offsets
        /// are not changed, and any non-vertex morph returns null.
        /// </summary>
        public List<IPXMorph> SeparateMorph(IPXMorph BaseMorph, List<IPXVertex> Vertexs)
        {
            if(BaseMorph.IsVertex )
            {
                List<IPXMorph> Morphs = new List<IPXMorph>();
                IPXMorph NewMorphA = (IPXMorph)BaseMorph.Clone();
                IPXMorph NewMorphB = (IPXMorph)BaseMorph.Clone();

                // The offsets are cleared after Clone() so that each half only holds what the loop
                // adds to it.
                NewMorphA.Name += "A"; NewMorphA.NameE += "A";
                NewMorphA.Offsets.Clear();

                NewMorphB.Name += "B"; NewMorphB.NameE += "B";
                NewMorphB.Offsets.Clear();

                for(int i = 0; i < BaseMorph.Offsets.Count; i++)
                {
                    // The offset objects from BaseMorph are added as they are, not rebuilt.
                    // CheckVertexList scans Vertexs once per offset, so the work grows with
                    // offsets times vertices.
                    IPXVertexMorphOffset TmpOffset = (IPXVertexMorphOffset)BaseMorph.Offsets[i];
                    if (CheckVertexList(Vertexs, TmpOffset.Vertex))
                        NewMorphB.Offsets.Add((IPXMorphOffset)TmpOffset);
                    else
                        NewMorphA.Offsets.Add((IPXMorphOffset)TmpOffset);
                }

                // A is always at index 0 and B at index 1 of the result.
                Morphs.Add(NewMorphA);
                Morphs.Add(NewMorphB);

                return Morphs;
            }
            else
                return null;
        }
        public List<IPXMorph> GetVertexMorphList(List<IPXVertex> Vertexs)
        {
            // Collects the vertex morphs that have at least one offset on a listed vertex. The
            // test compares vertex references with ==, which for an interface type is reference
            // equality.
            List<int> IDs = new List<int>();
            List<IPXMorph> Morphs = new List<IPXMorph>();
            for (int i = 0; i < PMX.Morph.Count; i++)
            {
                if(PMX.Morph[i].IsVertex)
                {
                    for(int j = 0; j < PMX.Morph[i].Offsets.Count; j ++)
                    {
                        IPXVertexMorphOffset TmpOffset = (IPXVertexMorphOffset)PMX.Morph[i].Offsets[j];
                        for(int k = 0; k < Vertexs.Count; k ++)
                        {
                            if (TmpOffset.Vertex == Vertexs[k])
                                IDs.Add(i);
                        }
                    }
                }
            }

            // A morph is added once for every matching offset, so the same index can repeat.
            // Distinct keeps the first occurrence, and since i only grows the result stays in
            // morph order. Morphs 3 and 7, each touching two listed vertices, give [3,3,7,7],
            // which becomes [3,7].
            IDs = IDs.Distinct().ToList();

            for (int i = 0; i < IDs.Count; i++)
                Morphs.Add(PMX.Morph[IDs[i]]);
            
            return Morphs;
        }
        public List<IPXVertex> GetMaterialVertexList(IPXMaterial Material)
        {
            // Returns each vertex used by the material's faces once, in the order it first
            // appears. A material with no faces gives an empty list.
            List<IPXVertex> Vertexs = new List<IPXVertex>();
            for(int i = 0; i < Material.Faces.Count;i ++)
            {
                // Each face vertex is checked against the list built so far, so repeated corners
                // of neighboring faces are skipped.
                if (!CheckVertexList(Vertexs, Material.Faces[i].Vertex1)) Vertexs.Add(Material.Faces[i].Vertex1);
                if (!CheckVertexList(Vertexs, Material.Faces[i].Vertex2)) Vertexs.Add(Material.Faces[i].Vertex2);
                if (!CheckVertexList(Vertexs, Material.Faces[i].Vertex3)) Vertexs.Add(Material.Faces[i].Vertex3);
            }
            return Vertexs;
        }
        public bool CheckVertexList(List<IPXVertex> VertexList, IPXVertex Vertex)
        {
            // A linear scan by reference; an empty list returns false.
            for (int i = 0; i < VertexList.Count; i++)
            {
                if (VertexList[i] == Vertex)
                    return true;
            }
            return false;
        }
        public bool CheckSamePositionVertex(IPXVertex BaseVertex, IPXVertex TargetVertex)
        {
            // All three of Position, UV and Normal must compare equal with their types' ==
            // operators. A match on position alone is not enough.
            if (BaseVertex.Position == TargetVertex.Position && BaseVertex.UV == TargetVertex.UV && BaseVertex.Normal == TargetVertex.Normal)
                return true;
            else
                return false;
        }
        public void ShiftBonePosition()
        {
            // Each selected bone is moved 0.0001 up in Y, so (0, 10, 0) becomes (0, 10.0001, 0).
            V3 ShiftVector = new V3(0, 0.0001f, 0);

            // Boneを選択してれば処理する
            if (Form.SelectedBoneIndex >= 0)
            {
                // The guard reads Form.SelectedBoneIndex, while the bones to move come from
                // PMDView.GetSelectedBoneIndices().
                int[] SelectedBoneIndices = PMDView.GetSelectedBoneIndices();

                for (int i = 0; i < SelectedBoneIndices.Length; i++)
                {
                    PMX.Bone[SelectedBoneIndices[i]].Position += ShiftVector;
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Boneが選択されていません。");
            }
        }

        // ボーン情報チェック系機能
        // IKのある位置移動・回転操作可変更（在れば）
        public void SetRTIK()
        {
            // Every IK bone in the cached bones list is made movable and rotatable, and each one
            // opens its own message box. A model with no IK bones gets no message.
            for (int i = 0; i < bones.Count; i++)
            {
                if (bones[i].IsIK)
                {
                    bones[i].IsTranslation = true;
                    bones[i].IsRotation = true;

                    System.Windows.Forms.MessageBox.Show(bones[i].Name + "を移動・回転可にしました。");
                }
            }
        }
        // ボーンをチェック（情報取得）
        public void CheckIK()
        {
            // 同一ポジションIK チェック用
            string DifferentPositionIKTargetList = "";
            // 回転移動不可IK チェック用
            string RotationIKList = "";
            string MovementIKList = "";
            List<IPXBone> IKListA = new List<IPXBone>();
            // Builds three text reports over the IK bones and shows them in one message box: IK
            // bones placed exactly on their target, and those with rotation or translation off.
            // The box opens even when every report is empty.
            for (int i = 0; i < bones.Count; i++)
            {
                if (bones[i].IsIK)
                {
                    // 該当Boneが同じ座標にTargetがいれば表示リストに追加する
                    if (bones[i].Position.X == bones[i].IK.Target.Position.X
                        && bones[i].Position.Y == bones[i].IK.Target.Position.Y
                        && bones[i].Position.Z == bones[i].IK.Target.Position.Z)
                    {
                        IKListA.Add(bones[i]);
                        DifferentPositionIKTargetList += "同一ポジション IK:" + bones[i].Name + "/Target:" + bones[i].IK.Target.Name + Environment.NewLine;
                    }
                    // IKの操作が不可に設定されていれば表示リストに追加する
                    if (bones[i].IsRotation == false)
                    {
                        RotationIKList += "回転OFF " + bones[i].Name + Environment.NewLine;
                    }
                    // IKの操作が不可に設定されていれば表示リストに追加する
                    if (bones[i].IsTranslation == false)
                    {
                        MovementIKList += "移動OFF " + bones[i].Name + Environment.NewLine;
                    }
                }
            }
            // The reports are joined in a fixed order: same position, then rotation off, then
            // translation off.
            System.Windows.Forms.MessageBox.Show(DifferentPositionIKTargetList + RotationIKList + MovementIKList);
        }
        // かかと系機能
        // かかと系フレーム追加
        public void AddReverseFootFrame()
        {
            // For each side the list of names is built the same way as in the two methods below.
            // Only the names passed to the frame calls are used here.
            foreach (string s in new string[] { "左", "右" })
            {
                // 必須：ボーン名
                string standardBoneFoot = s + "足";
                string standardBoneKnee = s + "ひざ";
                string standardBoneAnkle = s + "足首";
                string standardBoneCalcanea = s + "かかと";
                string standardBoneCalcaneaTarget = standardBoneCalcanea + "ＩＫ";
                string standardBoneAnkleD = standardBoneFoot + "D";
                string standardBoneKneeD = standardBoneKnee + "D";
                string standardBoneAnkleDEX = standardBoneAnkle + "D";
                string standardBoneToe = s + "つま先";
                string standardBoneToeEXTarget = standardBoneToe + "ＩＫ";
                string standardBoneToeEXTargetTIP = standardBoneToe + "ＩＫ先";

                // 必須：足枠表示フレーム名
                string standardBoneFootTarget = s + "足ＩＫ";
                string standardBoneFootSole = s + "足裏";
                string standardBoneFootSoleTarget = standardBoneFootSole + "ＩＫ";
                string standardBoneFootSole2 = standardBoneFootSole + "2";
                string standardBoneFootSole2Target = standardBoneFootSole2 + "ＩＫ";
                string standardBoneFootSoleTIP = s + "足先";
                string standardBoneFootSoleTIPTarget = standardBoneFootSoleTIP + "ＩＫ";

                // 逆かかと系・つま先ＩＫフェードON時に移動する逆相関のあるフレーム名
                string standardBoneFootSoleTargetReverse = standardBoneFootSoleTarget + "R";
                string standardBoneFootSoleTIPTargetReverse = standardBoneFootSoleTIPTarget + "R";
                string standardBoneFootSole2TargetReverse = standardBoneFootSole2Target + "R";
                string standardBoneCalcaneaTargetReverse = standardBoneCalcaneaTarget + "R";
                string standardBoneToeEXTargetReverse = standardBoneToeEXTarget + "R";

                // 逆かかと系・つま先ＩＫフェードON時に連動させる（固定させる）フレーム名親
                string standardBoneFootSoleTargetReversePerentFrame = standardBoneFootTarget + "元";
                string standardBoneToeEXTargetPerentFrame = standardBoneToeEXTarget + "元";
                string standardBoneFootSoleTIPTargetParentFrame = standardBoneFootSoleTIPTarget + "元";

                // 「ＩＫ」フレーム
                string generalIKFrame = "ＩＫ";
                // Four names are taken out of the shared ＩＫ frame before being added to the
                // per-side frame, which moves them from one frame to the other.
                DelBoneFrameItem(generalIKFrame, standardBoneFootSoleTargetReversePerentFrame);
                DelBoneFrameItem(generalIKFrame, standardBoneToeEXTargetPerentFrame);
                DelBoneFrameItem(generalIKFrame, standardBoneFootTarget);
                DelBoneFrameItem(generalIKFrame, standardBoneToeEXTarget);

                // 「　足ＩＫ」フレーム
                string reverseFrame = s + "足IK";
                // The new frame name uses ASCII "IK", while the bone names use full-width "ＩＫ".
                // After the four moved bones, the five "R" bones made by CreateReverseFootIK are
                // added.
                AddBoneFrame(reverseFrame);
                AddBoneFrameItem(reverseFrame, standardBoneFootSoleTargetReversePerentFrame);
                AddBoneFrameItem(reverseFrame, standardBoneFootTarget);
                AddBoneFrameItem(reverseFrame, standardBoneToeEXTarget);
                AddBoneFrameItem(reverseFrame, standardBoneFootSoleTIPTarget);

                AddBoneFrameItem(reverseFrame, standardBoneToeEXTargetReverse);
                AddBoneFrameItem(reverseFrame, standardBoneCalcaneaTargetReverse);
                AddBoneFrameItem(reverseFrame, standardBoneFootSole2TargetReverse);
                AddBoneFrameItem(reverseFrame, standardBoneFootSoleTargetReverse);
                AddBoneFrameItem(reverseFrame, standardBoneFootSoleTIPTargetReverse);
            }
        }
        // IK名を変えてリバースIKに対応させる
        public void RenameFootIK()
        {
            // For each side, swaps names so that the bone made by CreateReverseFootIK becomes
            // side+"足ＩＫ" and the original takes side+"足ＩＫ元". Every lookup below must resolve, but
            // only two of the bones are changed.
            foreach (string s in new string[] { "左", "右" })
            {
                // 必須：ボーン名
                string standardBoneFoot = s + "足";
                string standardBoneKnee = s + "ひざ";
                string standardBoneAnkle = s + "足首";
                string standardBoneCalcanea = s + "かかと";
                string standardBoneCalcaneaTarget = standardBoneCalcanea + "ＩＫ";
                string standardBoneAnkleD = standardBoneFoot + "D";
                string standardBoneKneeD = standardBoneKnee + "D";
                string standardBoneAnkleDEX = standardBoneAnkle + "D";
                string standardBoneToe = s + "つま先";
                string standardBoneToeEXTarget = standardBoneToe + "ＩＫ";
                string standardBoneToeEXTargetTIP = standardBoneToe + "ＩＫ先";

                // 必須：足枠表示フレーム名
                string standardBoneFootTarget = s + "足ＩＫ";
                string standardBoneFootSole = s + "足裏";
                string standardBoneFootSoleTarget = standardBoneFootSole + "ＩＫ";
                string standardBoneFootSole2 = standardBoneFootSole + "2";
                string standardBoneFootSole2Target = standardBoneFootSole2 + "ＩＫ";
                string standardBoneFootSoleTIP = s + "足先";
                string standardBoneFootSoleTIPEX = standardBoneFootSoleTIP + "EX";
                string standardBoneFootSoleTIPTarget = standardBoneFootSoleTIP + "ＩＫ";

                // 逆かかと系・つま先ＩＫフェードON時に移動する逆相関のあるフレーム名
                string standardBoneFootTargetReverse = standardBoneFootTarget + "R";
                string standardBoneFootSoleTargetReverse = standardBoneFootSoleTarget + "R";
                string standardBoneFootSoleTIPTargetReverse = standardBoneFootSoleTIPTarget + "R";
                string standardBoneFootSole2TargetReverse = standardBoneFootSole2Target + "R";
                string standardBoneCalcaneaTargetReverse = standardBoneCalcaneaTarget + "R";
                string standardBoneToeEXTargetReverse = standardBoneToeEXTarget + "R";

                // 逆かかと系・つま先ＩＫフェードON時に連動させる（固定させる）フレーム名親
                string standardBoneFootSoleTargetReversePerentFrame = standardBoneFootTarget + "元";
                string standardBoneToeEXTargetPerentFrame = standardBoneToeEXTarget + "元";
                string standardBoneFootSoleTIPTargetParentFrame = standardBoneFootSoleTIPTarget + "元";

                // ボーンを取得
                IPXBone BaseFoot = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneFoot, 1)];
                IPXBone BaseKnee = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneKnee, 1)];
                IPXBone BaseAnkle = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneAnkle, 1)];
                IPXBone BaseFootTip = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneFootSoleTIP, 1)];
                IPXBone BaseToe = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneToe, 1)];
                IPXBone BaseFootD = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneAnkleD, 1)];
                IPXBone BaseKneeD = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneKneeD, 1)];
                IPXBone BaseAnkleD = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneAnkleDEX, 1)];
                IPXBone BaseFootTipEX = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneFootSoleTIPEX, 1)];
                IPXBone BaseFootSoleIK = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneFootTarget, 1)];
                IPXBone BaseFootTipIK = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneFootSoleTIPTarget, 1)];
                IPXBone BaseToeIK = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneToeEXTarget, 1)];

                //"R"で終わるBone名
                IPXBone BaseFromReverseBoneA = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneFootTargetReverse, 1)];

                //名前交換
                BaseFootSoleIK.Name = standardBoneFootSoleTargetReversePerentFrame;
                BaseFromReverseBoneA.Name = standardBoneFootTarget;
            }
        }
        // 逆かかと系IKへ使用するBone作成
        public void CreateReverseFootIK()
        {
            // For each side, clones six bones into a chain that runs from the parent of the 足ＩＫ
            // bone through each clone and back to 足ＩＫ. Many of the names built below are only used
            // to find bones.
            foreach (string s in new string[] { "左", "右" })
            {
                // 必須：ボーン名
                string standardBoneFoot = s + "足";
                string standardBoneKnee = s + "ひざ";
                string standardBoneAnkle = s + "足首";
                string standardBoneCalcanea = s + "かかと";
                string standardBoneCalcaneaTarget = standardBoneCalcanea + "ＩＫ";
                string standardBoneAnkleD = standardBoneFoot + "D";
                string standardBoneKneeD = standardBoneKnee + "D";
                string standardBoneAnkleDEX = standardBoneAnkle + "D";
                string standardBoneToe = s + "つま先";
                string standardBoneToeEXTarget = standardBoneToe + "ＩＫ";
                string standardBoneToeEXTargetTIP = standardBoneToe + "ＩＫ先";

                // 必須：足枠表示フレーム名
                string standardBoneFootTarget = s + "足ＩＫ";
                string standardBoneFootSole = s + "足裏";
                string standardBoneFootSoleTarget = standardBoneFootSole + "ＩＫ";
                string standardBoneFootSole2 = standardBoneFootSole + "2";
                string standardBoneFootSole2Target = standardBoneFootSole2 + "ＩＫ";
                string standardBoneFootSoleTIP = s + "足先";
                string standardBoneFootSoleTIPEX = standardBoneFootSoleTIP + "EX";
                string standardBoneFootSoleTIPTarget = standardBoneFootSoleTIP + "ＩＫ";

                // 逆かかと系・つま先ＩＫフェードON時に移動する逆相関のあるフレーム名
                string standardBoneFootTargetReverse = standardBoneFootTarget + "R";
                string standardBoneFootSoleTargetReverse = standardBoneFootSoleTarget + "R";
                string standardBoneFootSoleTIPTargetReverse = standardBoneFootSoleTIPTarget + "R";
                string standardBoneFootSole2TargetReverse = standardBoneFootSole2Target + "R";
                string standardBoneCalcaneaTargetReverse = standardBoneCalcaneaTarget + "R";
                string standardBoneToeEXTargetReverse = standardBoneToeEXTarget + "R";

                // 逆かかと系・つま先ＩＫフェードON時に連動させる（固定させる）フレーム名親
                string standardBoneFootSoleTargetReversePerentFrame = standardBoneFootTarget + "元";
                string standardBoneToeEXTargetPerentFrame = standardBoneToeEXTarget + "元";
                string standardBoneFootSoleTIPTargetParentFrame = standardBoneFootSoleTIPTarget + "元";

                // ボーンを取得
                IPXBone BaseFootIK = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneFoot, 1)];
                IPXBone BaseKneeIK = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneKnee, 1)];
                IPXBone BaseAnkleIK = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneAnkle, 1)];
                IPXBone BaseToeTIPIK = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneFootSoleTIP, 1)];
                IPXBone BaseToeIK = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneToe, 1)];
                IPXBone BaseFootDl = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneAnkleD, 1)];
                IPXBone BaseKneeDL = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneKneeD, 1)];
                IPXBone BaseAnkleDL = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneAnkleDEX, 1)];
                IPXBone BaseToeDTIPEXL = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneFootSoleTIPEX, 1)];
                // BaseToeDL holds the bone named side+"足ＩＫ", BaseFootIKL holds side+"足先ＩＫ" and
                // BaseToeIKL holds side+"つま先ＩＫ". Their positions and parents set up the new chain.
                IPXBone BaseToeDL = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneFootTarget, 1)];
                IPXBone BaseFootIKL = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneFootSoleTIPTarget, 1)];
                IPXBone BaseToeIKL = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneToeEXTarget, 1)];

                //作成
                IPXBone ReverseFootIKBoneL = (IPXBone)BaseAnkleIK.Clone();      ReverseFootIKBoneL.Name = standardBoneFootTargetReverse;
                IPXBone ReverseToeIKBoneL = (IPXBone)BaseToeIK.Clone();         ReverseToeIKBoneL.Name = standardBoneToeEXTargetReverse;
                IPXBone ReverseAnkleIKBoneL = (IPXBone)BaseAnkleIK.Clone();     ReverseAnkleIKBoneL.Name = standardBoneCalcaneaTargetReverse;
                IPXBone ReversekneeIKBoneL = (IPXBone)BaseAnkleIK.Clone();      ReversekneeIKBoneL.Name = standardBoneFootSole2TargetReverse;
                IPXBone ReverseKneeOverIKBoneL = (IPXBone)BaseToeDTIPEXL.Clone(); ReverseKneeOverIKBoneL.Name = standardBoneFootSoleTargetReverse;
                IPXBone ReverseFootIKTipsBoneL = (IPXBone)BaseToeTIPIK.Clone(); ReverseFootIKTipsBoneL.Name = standardBoneFootSoleTIPTargetReverse; 

                //位置変更
                ReverseFootIKBoneL.Position = BaseToeDL.Position;
                ReverseToeIKBoneL.Position = BaseToeIKL.Position;
                ReverseAnkleIKBoneL.Position = new V3(BaseAnkleIK.Position.X, 0.1f, BaseAnkleIK.Position.Z + 0.6f);
                ReversekneeIKBoneL.Position = new V3(BaseAnkleIK.Position.X, 0.1f, 0.4f);
                ReverseKneeOverIKBoneL.Position = new V3(BaseToeDTIPEXL.Position.X, 0.1f, BaseToeDTIPEXL.Position.Z);
                ReverseFootIKTipsBoneL.Position = BaseFootIKL.Position;

                //親変更
                ReverseFootIKBoneL.Parent = BaseToeDL.Parent;
                ReverseToeIKBoneL.Parent = ReverseFootIKBoneL;
                // The chain runs 足ＩＫR → つま先ＩＫR → 足裏2ＩＫR → かかとＩＫR → 足裏ＩＫR → 足先ＩＫR → 足ＩＫ, and つま先ＩＫ
                // and 足先ＩＫ hang from かかとＩＫR.
                ReversekneeIKBoneL.Parent = ReverseToeIKBoneL;
                ReverseAnkleIKBoneL.Parent = ReversekneeIKBoneL;
                ReverseKneeOverIKBoneL.Parent = ReverseAnkleIKBoneL;
                ReverseFootIKTipsBoneL.Parent = ReverseKneeOverIKBoneL;
                BaseToeDL.Parent = ReverseFootIKTipsBoneL;
                BaseFootIKL.Parent = ReverseAnkleIKBoneL;
                BaseToeIKL.Parent = ReverseAnkleIKBoneL;

                //レイヤ統一
                int Level = BaseToeDL.Level;
                ReverseFootIKBoneL.Level = Level;
                ReverseToeIKBoneL.Level = Level;
                ReverseKneeOverIKBoneL.Level = Level;
                ReversekneeIKBoneL.Level = Level;
                ReverseAnkleIKBoneL.Level = Level;
                ReverseFootIKTipsBoneL.Level = Level;

                //基本設定
                ReverseFootIKBoneL.Visible = true; ReverseFootIKBoneL.IsTranslation = true; ReverseFootIKBoneL.IsRotation = true; ReverseFootIKBoneL.IsIK = false;
                ReverseFootIKBoneL.IsLocalFrame = false; ReverseFootIKBoneL.IsFixAxis = false; ReverseFootIKBoneL.IsAppendTranslation = false; ReverseFootIKBoneL.IsAppendRotation = false; ReverseFootIKBoneL.IsAfterPhysics = false; SetNullToBone(ReverseFootIKBoneL);

                ReversekneeIKBoneL.Visible = true; ReversekneeIKBoneL.IsTranslation = true; ReversekneeIKBoneL.IsRotation = true; ReversekneeIKBoneL.IsIK = false;
                ReversekneeIKBoneL.IsLocalFrame = false; ReversekneeIKBoneL.IsFixAxis = false; ReversekneeIKBoneL.IsAppendTranslation = false; ReversekneeIKBoneL.IsAppendRotation = false; ReversekneeIKBoneL.IsAfterPhysics = false; SetNullToBone(ReversekneeIKBoneL);

                ReverseToeIKBoneL.Visible = true; ReverseToeIKBoneL.IsTranslation = true; ReverseToeIKBoneL.IsRotation = true; ReverseToeIKBoneL.IsIK = false;
                ReverseToeIKBoneL.IsLocalFrame = false; ReverseToeIKBoneL.IsFixAxis = false; ReverseToeIKBoneL.IsAppendTranslation = false; ReverseToeIKBoneL.IsAppendRotation = false; ReverseToeIKBoneL.IsAfterPhysics = false; SetNullToBone(ReverseToeIKBoneL);

                ReverseAnkleIKBoneL.Visible = true; ReverseAnkleIKBoneL.IsTranslation = true; ReverseAnkleIKBoneL.IsRotation = true; ReverseAnkleIKBoneL.IsIK = false;
                ReverseAnkleIKBoneL.IsLocalFrame = false; ReverseAnkleIKBoneL.IsFixAxis = false; ReverseAnkleIKBoneL.IsAppendTranslation = false; ReverseAnkleIKBoneL.IsAppendRotation = false; ReverseAnkleIKBoneL.IsAfterPhysics = false; SetNullToBone(ReverseAnkleIKBoneL);

                ReverseKneeOverIKBoneL.Visible = true; ReverseKneeOverIKBoneL.IsTranslation = true; ReverseKneeOverIKBoneL.IsRotation = true; ReverseKneeOverIKBoneL.IsIK = false;
                ReverseKneeOverIKBoneL.IsLocalFrame = false; ReverseKneeOverIKBoneL.IsFixAxis = false; ReverseKneeOverIKBoneL.IsAppendTranslation = false; ReverseKneeOverIKBoneL.IsAppendRotation = false; ReverseKneeOverIKBoneL.IsAfterPhysics = false; SetNullToBone(ReverseKneeOverIKBoneL);

                ReverseFootIKTipsBoneL.Visible = true; ReverseFootIKTipsBoneL.IsTranslation = true; ReverseFootIKTipsBoneL.IsRotation = true; ReverseFootIKTipsBoneL.IsIK = false;
                ReverseFootIKTipsBoneL.IsLocalFrame = false; ReverseFootIKTipsBoneL.IsFixAxis = false; ReverseFootIKTipsBoneL.IsAppendTranslation = false; ReverseFootIKTipsBoneL.IsAppendRotation = false; ReverseFootIKTipsBoneL.IsAfterPhysics = false; SetNullToBone(ReverseFootIKTipsBoneL);

                //枠内へ配置
                UpperInsertBone(ReverseFootIKBoneL, BaseToeDL);       // フォーム制御が上手くいかないのでコードでがんばる
                // Each clone is inserted above 足ＩＫ in turn, so all six end up just before it in
                // the bone list.
                UpperInsertBone(ReverseToeIKBoneL, BaseToeDL);
                UpperInsertBone(ReversekneeIKBoneL, BaseToeDL);
                UpperInsertBone(ReverseAnkleIKBoneL, BaseToeDL);
                UpperInsertBone(ReverseKneeOverIKBoneL, BaseToeDL);
                UpperInsertBone(ReverseFootIKTipsBoneL, BaseToeDL);
            }
        }
        // つま先IK簡易
        public void CreateFootIKPlusType4()
        {
            // For each side, つま先 is moved to 足先EX and made visible. A bone named side+"足先" is then
            // cloned from 足先EX under つま先, and side+"足先ＩＫ" is cloned under つま先ＩＫ and given an IK
            // that targets that new bone.
            foreach (string s in new string[] { "左", "右" })
            {
                //必須：足部位ボーン
                string standardBoneFootSoleTarget = s + "足ＩＫ";
                string standardBoneFootSoleTargetTip = standardBoneFootSoleTarget + "先";
                string standardBoneToeEXTarget = s + "つま先ＩＫ";
                string standardBoneToeEXTargetTip = standardBoneToeEXTarget + "先";
                string standardBoneToeTipEXTarget = s + "足先ＩＫ";
                string standardBoneFootSoleTargetParentFrame = standardBoneFootSoleTarget + "元";
                string standardBoneToeEXTargetPerentFrame = standardBoneToeEXTarget + "元";
                string standardBoneFootSoleTIPTargetParentFrame = standardBoneToeTipEXTarget + "元";

                // ベースボーン
                string standardBoneFoot = s + "足";
                string standardBoneKnee = s + "ひざ";
                string standardBoneAnkle = s + "足首";
                string standardBoneToe = s + "つま先";
                string standardBoneToeTip = s + "足先";

                //対象ボーン
                string standardBoneFootSoleD = standardBoneFoot + "D";
                string standardBoneKneeD = standardBoneKnee + "D";
                string standardBoneAnkleD = standardBoneAnkle + "D";
                string standardBoneToeD = standardBoneToeTip + "EX";
                string standardBoneCalcanea = s + "かかと";
                string standardBoneCalcaneaTarget = standardBoneCalcanea + "ＩＫ";

                //基本足Bone取得
                IPXBone Foot = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneFoot, 1)];
                IPXBone Knee = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneKnee, 1)];
                IPXBone Ankle = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneAnkle, 1)];
                IPXBone Toe = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneToe, 1)];
                IPXBone FootD = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneFootSoleD, 1)];
                IPXBone KneeD = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneKneeD, 1)];
                IPXBone AnkleD = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneAnkleD, 1)];
                IPXBone ToeDTIPEXL = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneToeD, 1)];
                IPXBone AnkleDTarget = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneFootSoleTarget, 1)];
                IPXBone ToeEXTarget = (IPXBone)PMX.Bone[GetBoneIndex(standardBoneToeEXTarget, 1)];

                //つま先IK簡易変更
                Toe.Position = ToeDTIPEXL.Position;
                Toe.Visible = true;

                IPXBone NucIK = (IPXBone)ToeDTIPEXL.Clone();                                                  // コア
                // The new bone is set 1.0 lower in Z than the position it had as a clone. It may
                // only rotate, and its appends and IK are cleared.
                NucIK.Position = new V3(NucIK.Position.X, NucIK.Position.Y, NucIK.Position.Z - 1.0f);
                NucIK.Name = standardBoneToeTip;

                NucIK.Parent = Toe;
                SetNullToBone(NucIK);
                SetNullAppend(NucIK);
                NucIK.Level = Ankle.Level;
                NucIK.Visible = true;
                NucIK.IsIK = false;
                NucIK.IsLocalFrame = false;
                NucIK.IsRotation = true;
                NucIK.IsTranslation = false;
                NucIK.IsAppendRotation = false;
                NucIK.IsAppendTranslation = false;
                NucIK.IsAfterPhysics = false;

                // 足先EX copies つま先's rotation at factor 1, so whatever the IK does to つま先 also
                // turns 足先EX.
                SetAppendRotation(ToeDTIPEXL, Toe, 1.0f);
                
                IPXBone ToeTipEXTarget = (IPXBone)ToeDTIPEXL.Clone();                                             // IK足先
                // 座標
                float SideOffset = (s == "左") ? 0.1f : -0.1f;
                ToeTipEXTarget.Position = new V3(ToeDTIPEXL.Position.X + SideOffset, ToeDTIPEXL.Position.Y, ToeDTIPEXL.Position.Z - 1.0f);
                ToeTipEXTarget.Name = standardBoneToeTipEXTarget;

                // 親
                ToeTipEXTarget.Parent = ToeEXTarget;

                // IKリンクによる親子関係を考慮して単純に表示階層をあげる
                ToeTipEXTarget.Level = ToeEXTarget.Level;
                ToeTipEXTarget.Visible = true;
                ToeTipEXTarget.IsTranslation = true;
                ToeTipEXTarget.IsRotation = true;
                ToeTipEXTarget.IsFixAxis = false;
                ToeTipEXTarget.IsAfterPhysics = false;
                ToeTipEXTarget.IsAppendRotation = false;
                ToeTipEXTarget.IsAppendTranslation = false;

                SetNullToBone(ToeTipEXTarget);
                SetNullAppend(ToeTipEXTarget);

                // The new IK bone targets the new bone, and the only link given a limit is つま先.
                AddIK(ToeTipEXTarget, NucIK, 2, 3);

                // The second limit is all zeros and the first has 45 only on X, so only the X
                // range is non-zero.
                AddIKLinkLimit(ToeTipEXTarget, Toe, new V3(45f, 00f, 00f), new V3(0, 0, 0));

                // Each new bone is placed next to its parent in the bone list.
                LowerInsertBone(ToeTipEXTarget, ToeEXTarget);
                LowerInsertBone(NucIK, Toe);
            }
        }
        // VMDの表情名リストを表示
        public void ChangeVMDMorphName(string VMDfile, string FromName, string ToName)
        {
            // Loads the VMD file and shows every morph name in it, one per line, in a single
            // message box. PEStaticBuilder.SC.VmdMorphKey() is called before the box opens.
            VMD.FromFile(VMDfile);  //VMDファイルをロードする
            VMD.GetBoneNames(); //ボーン名リストを取得する
            string[] MorphNames = VMD.GetMorphNames();  //表情名リストを取得する

            string BoneList = "";
            for (int i = 0; i < MorphNames.Length; i++)
            {
                BoneList += MorphNames[i] + Environment.NewLine;
            }

            PEStaticBuilder.SC.VmdMorphKey();

            System.Windows.Forms.MessageBox.Show(BoneList);
        }
        // 選択Boneに表示先Boneを作成し、表示先をそのBoneに変更する
        public void CreateTargetBoneFromForm()
        {
            // Boneを選択してれば処理する
            if (PMDView.GetSelectedBoneIndices().Length > 0)
            {
                // スレッドでこの値はとると、エラー起こしやすいのでコピーして詰め替えて上げる
                int[] SelectedBoneIndices = PMDView.GetSelectedBoneIndices();
                
                // For each selected bone that does not already use a bone as its display target, a
                // new bone named after it with "先" added is created and set as that target. "腕"
                // gets "腕先". With no selection the method throws.
                for (int i = 0; i < SelectedBoneIndices.Length; i++)
                {
                    IPXBone SelectedBone = PMX.Bone[SelectedBoneIndices[i]];

                    // Bones whose display target is already a bone are skipped with a message, so
                    // running this twice does not stack a second "先" bone.
                    if(IsToBone(SelectedBone))
                    {
                        System.Windows.Forms.MessageBox.Show(SelectedBone.Name + "は相対表示ではありません。");
                        continue;
                    }

                    IPXBone CreateBone = CreateTargetBone(SelectedBone.Name, SelectedBone.Name + "先");
                    SetToBone(SelectedBone, CreateBone);

                    // The new bone is added to the end of PMX.Bone after SetToBone links it.
                    PMX.Bone.Add(CreateBone);
                    System.Windows.Forms.MessageBox.Show(CreateBone.Name + "を作成し、" + SelectedBone.Name + "の表示先を変更しました。");
                }
            }
            else
            {
                throw new Exception("Boneが選択されていません。");
            }
        }
        // 表示先の「～先」Boneを削除し、表示先を相対表示に変更する
        public void RemoveTargetBoneFromForm()
        {
            // Boneを選択してれば処理する
            if (PMDView.GetSelectedBoneIndices().Length > 0)
            {
                // スレッドでこの値はとると、エラー起こしやすいのでコピーして詰め替えて上げる
                int[] SelectedBoneIndices = PMDView.GetSelectedBoneIndices();
                // The indices are turned into bone objects before the loop. PMX.Bone.Remove shifts
                // later indices, so an index read after a removal could point to a different bone.
                IPXBone[] SelectedBones = System.Array.ConvertAll(SelectedBoneIndices, n => PMX.Bone[n]);

                // A display target is removed only when its name ends in 先, and an offset takes
                // its place. For example, a bone at (0,10,0) with its target at (0,12,0) gets
                // offset (0,2,0).
                for (int i = 0; i < SelectedBoneIndices.Length; i++)
                {
                    IPXBone SelectedBone = SelectedBones[i];
                    
                    if(IsToBone(SelectedBone))
                    {
                        IPXBone ToBone = SelectedBone.ToBone;

                        // Only targets whose names end in "先" are removed; any other target bone
                        // is kept and reported.
                        if (ToBone.Name.EndsWith("先"))
                        {
                            // The offset is computed from both positions before the target bone is
                            // taken out of the model.
                            V3 offset = ToBone.Position - SelectedBone.Position;
                            SetToOffset(SelectedBone, offset);

                            PMX.Bone.Remove(ToBone);
                            System.Windows.Forms.MessageBox.Show(ToBone.Name + "を削除し、" + SelectedBone.Name + "の表示先を変更しました。");
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show(ToBone.Name + "が「～先」でないため実行しません。");
                        }
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(SelectedBone.Name + "は相対表示です。");
                        continue;
                    }
                }
            }
            else
            {
                throw new Exception("Boneが選択されていません。");
            }
        }
        // vertex weight監視機能
        // BDEF1
        public bool CheckBDEF1(IPXVertex Vertex)
        {
            // The weight checks look only at which weights are non-zero, not at any stored deform
            // type. Weights (1, 0, 0, 0) count as BDEF1 and (0.5, 0.5, 0, 0) as BDEF2. A vertex
            // with all four weights at zero passes none of the three checks.
            if (Vertex.Weight1 != 0 && Vertex.Weight2 == 0 && Vertex.Weight3 == 0 && Vertex.Weight4 == 0)
                return true;
            else
                return false;
        }
        // BDEF2
        public bool CheckBDEF2(IPXVertex Vertex)
        {
            if (Vertex.Weight1 != 0 && Vertex.Weight2 != 0 && Vertex.Weight3 == 0 && Vertex.Weight4 == 0)
                return true;
            else
                return false;
        }
        // BDEF4
        public bool CheckBDEF4(IPXVertex Vertex)
        {
            // A non-zero third or fourth weight is enough, whatever the first two hold, so (0, 0,
            // 0.2, 0) counts as BDEF4.
            if (Vertex.Weight3 != 0 || Vertex.Weight4 != 0)
                return true;
            else
                return false;
        }
        // QDEF
        public bool CheckQDF(IPXVertex Vertex)
        {
            // Returns the vertex's own QDEF flag with no weight test.
            return Vertex.QDEF;
        }
        // SDEF
        public bool CheckSDEF(IPXVertex Vertex)
        {
            // Returns the vertex's own SDEF flag with no weight test.
            return Vertex.SDEF;
        }
        // 多元weight監視機能
        public void SelectBDEF4Vertex()
        {
            // 表示リストをセット
            List<int> Ids = new List<int>();

            // Indexes the cached vertexs list, replaces the view's vertex selection with the BDEF4
            // vertices and then redraws the view.
            for (int i = 0; i < vertexs.Count; i++)
            {
                // weightがBDEF4なら
                if (CheckBDEF4(vertexs[i]))
                {
                    Ids.Add(i);
                }
            }
            PMDView.SetSelectedVertexIndices(Ids.ToArray());
            PMDView.UpdateView();
        }
        // sdef機能
        public void SelectSDEFVertex()
        {
            // 表示リストをセット
            List<int> Ids = new List<int>();

            // Same as the BDEF4 selection, but uses the SDEF flag.
            for (int i = 0; i < vertexs.Count; i++)
            {
                // weightがsdefなら
                if (CheckSDEF(vertexs[i]))
                {
                    Ids.Add(i);
                }
            }

            PMDView.SetSelectedVertexIndices(Ids.ToArray());
            PMDView.UpdateView();
        }
        // Vertex Weight Bone系
        // モデルのWeightのリスト
        public List<int> GetWeightBoneIndexList()
        {
            // Gathers every bone that holds a non-zero weight on any vertex, removes duplicates
            // and sorts the indices ascending. Vertex A with bones 3 and 1 and vertex B with bones
            // 1 and 5 give [3,1,1,5], then [3,1,5], then [1,3,5].
            List<int> BoneIDsList = new List<int>();

            for (int i = 0; i < PMX.Vertex.Count; i++)
            {
                List<int> VertexBoneList = GetVertexWeightBoneList(PMX.Vertex[i]);
                for (int j = 0; j < VertexBoneList.Count; j++)
                {
                    BoneIDsList.Add(VertexBoneList[j]);
                }
            }

            //ToListで戻り値が新規作成になる
            List<int> BoneIDs = BoneIDsList.Distinct().ToList();

            //Vertex検索用のボーン番号順
            BoneIDs.Sort();
            return BoneIDs;
        }
        // No Weightを抽出
        public void SelectNoWeightVertex()
        {
            // The selection is set to whatever GetVertexNoWeightVertexList returns.
            PMDView.SetSelectedVertexIndices(GetVertexNoWeightVertexList().ToArray());
            PMDView.UpdateView();
        }
        // No Weight頂点リスト（抽出は無効化されており空のリストを返す）
        public List<int> GetVertexNoWeightVertexList()
        {
            List<int> VertexIDs = new List<int>();
            return VertexIDs;
        }
        //　Boneを取得
        public List<int> GetVertexWeightBoneList(IPXVertex Vertex)
        {
            // Returns up to four bone indices in slot order, skipping any slot whose weight is
            // zero even when a bone is set. The index is found again from the bone's name, and two
            // slots on the same bone give that index twice.
            List<int> BoneIDs = new List<int>();
            if (Vertex.Weight1 != 0)
                BoneIDs.Add(GetBoneIndex(Vertex.Bone1.Name, 0));

            if (Vertex.Weight2 != 0)
                BoneIDs.Add(GetBoneIndex(Vertex.Bone2.Name, 0));

            if (Vertex.Weight3 != 0)
                BoneIDs.Add(GetBoneIndex(Vertex.Bone3.Name, 0));

            if (Vertex.Weight4 != 0)
                BoneIDs.Add(GetBoneIndex(Vertex.Bone4.Name, 0));

            return BoneIDs;
        }

        // 順序を入れ替える操作
        // 引数にはMorphリストのIndexを入れる
        public void OrderFrame(List<int> FrameOrderList)
        {
            //全部空にする
            ClearMorphFrame();

            //指定した順に入れる
            for (int i = 0; i < FrameOrderList.Count; i++)
            {
                // Each entry is an index into PMX.Morph, and the morph frame is emptied first, so
                // it ends up holding exactly these morphs in the order given. A repeated index
                // adds that morph more than once.
                IPXNodeItem newMorph = PEStaticBuilder.Pmx.MorphNodeItem(PMX.Morph[FrameOrderList[i]]);
                PMX.ExpressionNode.Items.Add(@newMorph);
            }
        }
    }
}
