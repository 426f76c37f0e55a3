/*
 * Edits the model held in PMX: it adds, copies and splits morphs, fills bone and group morphs with
 * entries, and keeps up display frames (the expression frame and named bone frames) and IK
 * settings. Most methods first turn a name into an index through GetMorphIndex, GetBoneIndex,
 * GetFrameIndex or GetBoneFrameItemIndex, and treat a negative result as not found. Depending on
 * the method, a missing item is reported in a message box, ignored without a word, or raised as an
 * exception, so callers must know which one they get. The derived-morph helpers build on
 * AddGroupMorph and AddGroupMorphItem, and CreateHalfMorph lists its results in the expression
 * frame through AddMorphFrameItem.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.SDX;


namespace UnvisibleMaterialMorph
{
    public partial class Lib
    {
        /// <summary>
        /// モーフを追加する
        /// </summary>
        /// <param name="MorphName">モーフ名</param>
        /// <param name="MorphNameE">モーフ名(英語)</param>
        /// <param name="kind">モーフ種類</param>
        /// <param name="panel">パネルフラグ</param>
        /// <param name="position">挿入位置</param>
        public void AddMorph(string MorphName, string MorphNameE, MorphKind kind, int panel, int position)
        {
            // A morph is only created when no morph of that name exists; otherwise nothing is
            // inserted and the user only sees a message, so a caller cannot tell whether the
            // insert happened.
            int Index = GetMorphIndex(MorphName);

            if (Index == -1)
            {
                // The new morph starts with no offsets; callers fill it afterwards, for example
                // through AddBoneMorphItem or AddGroupMorphItem.
                IPXMorph Morph = PEStaticBuilder.Pmx.Morph();
                Morph.Name = MorphName;
                Morph.NameE = MorphNameE;
                Morph.Kind = kind;
                Morph.Panel = panel;
                // position is a list index: the morph that was at that index and every morph after
                // it move down by one.
                PMX.Morph.Insert(position, Morph);
            }
            else
            {
                MessageBox.Show(MorphName + "が既に存在します。");
            }
        }

        /// <summary>
        /// キー方向チェックなしの指定した名前の頂点モーフに対して左右のモーフを作成する
        /// </summary>
        /// <param name="MorphName">モーフ名</param>
        public void CreateHalfMorph(string MorphName)
        {
            int Index = GetMorphIndex(MorphName);
            if (Index >= 0)
            {
                IPXMorph OldMorph = PMX.Morph[Index];
                // Both side morphs start as clones of the source and have their offset lists
                // emptied, so they end up holding only the split offsets added below.
                IPXMorph LMorph = ((ICloneable)PMX.Morph[Index]).Clone() as IPXMorph;
                IPXMorph RMorph = ((ICloneable)PMX.Morph[Index]).Clone() as IPXMorph;
                LMorph.Name = MorphName + "R";
                LMorph.Offsets.Clear();
                RMorph.Name = MorphName + "L";
                RMorph.Offsets.Clear();
                // Only vertex morphs are split, because the split tests each offset's vertex
                // position; any other kind gets a message and nothing is inserted.
                if (OldMorph.Kind == MorphKind.Vertex)
                {
                    for (int i = 0; i < OldMorph.Offsets.Count; i++)
                    {
                        IPXVertexMorphOffset VertexOffset = OldMorph.Offsets[i] as IPXVertexMorphOffset;
                        // Offsets are sorted by the sign of the vertex X coordinate. X > 0 goes to
                        // the morph named MorphName + "L", and X <= 0, including vertices exactly
                        // on the centre line, goes to the one named MorphName + "R". For example,
                        // a vertex at X = 0.3 lands in "L" and one at X = 0 lands in "R".
                        if (VertexOffset.Vertex.Position.X > 0)
                        {
                            RMorph.Offsets.Add(VertexOffset);
                        }
                        else
                        {
                            LMorph.Offsets.Add(VertexOffset);
                        }
                    }
                    // Both morphs are inserted at Index + 1, and the second insert pushes the
                    // first down. With the source at 5, the "R" morph first takes 6, then the "L"
                    // morph takes 6 and the "R" morph moves to 7.
                    PMX.Morph.Insert(Index + 1, LMorph);
                    PMX.Morph.Insert(Index + 1, RMorph);
                    // The new morphs are appended to the expression frame. AddMorphFrameItem finds
                    // them by name, so they must already be in the morph list.
                    AddMorphFrameItem(LMorph.Name);
                    AddMorphFrameItem(RMorph.Name);
                    MessageBox.Show(LMorph.Name + "/" + RMorph.Name + "を作成しました。");
                }
                else
                {
                    MessageBox.Show("この処理は頂点モーフ用です。");
                }
            }
            else
            {
                MessageBox.Show(MorphName + "が存在しません。");
            }
        }

        /// <summary>
        /// 指定した名前のモーフを複製する
        /// </summary>
        /// <param name="MorphName">モーフ名</param>
        public void CloneMorph(string MorphName)
        {
            int Index = GetMorphIndex(MorphName);
            if (Index >= 0)
            {
                // The copy gets a leading "+" and is inserted at the source's own index, so it
                // sits directly above the source, which moves down by one.
                IPXMorph NewMorph = ((ICloneable)PMX.Morph[Index]).Clone() as IPXMorph;
                NewMorph.Name = "+" + NewMorph.Name;
                PMX.Morph.Insert(Index, NewMorph);
            }
            else
            {
                MessageBox.Show(MorphName + "が存在しません。");
            }
        }

        /// <summary>
        /// ボーンモーフを追加する
        /// </summary>
        /// <param name="name">モーフ名</param>
        /// <param name="nameE">モーフ名（英語）</param>
        /// <param name="panel">パネルフラグ</param>
        /// <param name="position">挿入位置</param>
        public void AddBoneMorph(string name, string nameE, int panel, int position)
        {
            // Creates an empty bone morph; its entries are added afterwards with AddBoneMorphItem.
            AddMorph(name, nameE, MorphKind.Bone, panel, position);
        }

        /// <summary>
        /// ボーンモーフにボーンを追加する
        /// </summary>
        /// <param name="MorphName">モーフ名</param>
        /// <param name="BoneName">ボーン名</param>
        /// <param name="rotation">回転量</param>
        /// <param name="translation">移動量</param>
        public void AddBoneMorphItem(string MorphName, string BoneName, Q rotation, V3 translation)
        {
            // Unlike AddMorph, failures here throw. The morph is checked first, then the bone,
            // then the morph kind, so the exception names the first problem found.
            int morphIndex = GetMorphIndex(MorphName);
            if (morphIndex >= 0)
            {
                int boneIndex = GetBoneIndex(BoneName);
                if (boneIndex >= 0)
                {
                    IPXMorph morph = PMX.Morph[morphIndex];
                    if (morph.Kind == MorphKind.Bone)
                    {
                        // Each call appends a new entry, so calling twice with the same bone gives
                        // two entries for it.
                        IPXBoneMorphOffset boneMorphItem = PEStaticBuilder.Pmx.BoneMorphOffset();
                        boneMorphItem.Bone = PMX.Bone[boneIndex];
                        boneMorphItem.Rotation = rotation;
                        boneMorphItem.Translation = translation;
                        morph.Offsets.Add(boneMorphItem);
                    }
                    else
                    {
                        throw new Exception("モーフの種類が間違っています。");
                    }
                }
                else
                {
                    throw new Exception(BoneName + "が存在しません。");
                }
            }
            else
            {
                throw new Exception(MorphName + "が存在しません。");
            }
        }

        /// <summary>
        /// グループモーフを追加する
        /// </summary>
        /// <param name="GroupMorphName">モーフ名</param>
        /// <param name="GroupMorphNameE">モーフ名（英語）</param>
        /// <param name="panel">パネルフラグ</param>
        /// <param name="position">挿入位置</param>
        public void AddGroupMorph(string GroupMorphName, string GroupMorphNameE, int panel, int position)
        {
            AddMorph(GroupMorphName, GroupMorphNameE, MorphKind.Group, panel, position);
        }

        /// <summary>
        /// Appends one entry to the group morph that refers to MorphName with weight ratio. It
        /// returns true on success and throws, rather than returning false, for a missing group, a
        /// missing member or a target that is not a group morph.
        /// </summary>
        public bool AddGroupMorphItem(string GroupMorphName, string MorphName, float ratio)
        {
            int GroupMorph = GetMorphIndex(GroupMorphName);
            if (GroupMorph >= 0)
            {
                int morph = GetMorphIndex(MorphName);
                if (morph >= 0)
                {
                    IPXMorph groupMorph = PMX.Morph[GroupMorph];
                    if (groupMorph.Kind == MorphKind.Group)
                    {
                        IPXGroupMorphOffset groupMorphItem = PEStaticBuilder.Pmx.GroupMorphOffset();
                        groupMorphItem.Morph = PMX.Morph[morph];
                        groupMorphItem.Ratio = ratio;
                        groupMorph.Offsets.Add(groupMorphItem);
                        return true;
                    }
                    else
                    {
                        throw new Exception("モーフの種類が間違っています。");
                    }
                }
                else
                {
                    throw new Exception(MorphName + "が存在しません。");
                }
            }
            else
            {
                throw new Exception(GroupMorphName + "が存在しません。");
            }
        }

        /// <summary>
        /// Appends the named morph to the end of the expression frame. An unknown name is ignored
        /// without a message, and a morph already in the frame is added again.
        /// </summary>
        public void AddMorphFrameItem(string MorphName)
        {
            int Index = GetMorphIndex(MorphName);
            if (Index >= 0)
            {
                IPXNodeItem NodeItem = PEStaticBuilder.Pmx.MorphNodeItem(PMX.Morph[Index]);
                PMX.ExpressionNode.Items.Add(NodeItem);
            }
        }
        /// <summary>
        /// Removes expression-frame entries whose morph has the given name, scanning the frame's
        /// items from the front and comparing each entry's MorphItem morph name.
        /// </summary>
        public void DelMorphFrameItem(string MorphName)
        {
            for (int j = 0; j < PMX.ExpressionNode.Items.Count; j++)
            {
                if (PMX.ExpressionNode.Items[j].MorphItem.Morph.Name == MorphName)
                {
                    PMX.ExpressionNode.Items.Remove(PMX.ExpressionNode.Items[j]);
                }
            }
        }

        /// <summary>
        /// Appends an empty display frame named Frame at the end of the frame list; if a frame with
        /// that name already exists, nothing happens.
        /// </summary>
        public void AddBoneFrame(string Frame)
        {
            int Index = GetFrameIndex(Frame);
            if (Index == -1)
            {
                IPXNode Node = PEStaticBuilder.Pmx.Node();
                Node.Name = Frame;
                PMX.Node.Add(Node);
            }
        }

        /// <summary>
        /// An unknown frame name is ignored without a message.
        /// </summary>
        public void DelBoneFrame(string Frame)
        {
            int Index = GetFrameIndex(Frame);
            if (Index >= 0)
            {
                IPXNode Node = PMX.Node[Index];
                PMX.Node.Remove(Node);
            }
        }

        /// <summary>
        /// 枠を表示枠から削除する
        /// </summary>
        /// <param name="Frame">枠名</param>
        public bool ClearBoneFrame(string Frame)
        {
            // Empties the frame's items before removing it, and the return value tells whether a
            // frame of that name was found.
            int Index = GetFrameIndex(Frame);
            if (Index >= 0)
            {
                IPXNode Node = PMX.Node[Index];
                Node.Items.Clear();
                PMX.Node.Remove(Node);
                return true;
            }
            return false;
        }


        /// <summary>
        /// Appends the bone at the end of the named frame; a missing frame or bone is reported in a
        /// message box and nothing is added.
        /// </summary>
        public void AddBoneFrameItem(string Frame, string BoneName)
        {
            int FrameIndex = GetFrameIndex(Frame);
            if (FrameIndex >= 0)
            {
                int Index = GetBoneIndex(BoneName);
                if (Index >= 0)
                {
                    IPXNode Node = PMX.Node[FrameIndex];
                    IPXBoneNodeItem nodeItem = PEStaticBuilder.Pmx.BoneNodeItem();
                    nodeItem.Bone = PMX.Bone[Index];
                    Node.Items.Add(nodeItem);
                }
                else
                {
                    MessageBox.Show(BoneName + "が存在しません。");
                }
            }
            else
            {
                MessageBox.Show(Frame + "が存在しません。");
            }
        }

        /// <summary>
        /// Inserts Bone at TargetBone's current index, so it ends up directly before the target;
        /// with the target at 3, Bone takes 3 and the target moves to 4.
        /// </summary>
        public void UpperInsertBone(IPXBone Bone, IPXBone TargetBone)
        {
            int index = PMX.Bone.IndexOf(TargetBone);
            PMX.Bone.Insert(index, Bone);
        }

        /// <summary>
        /// Inserts just after the target; with the target at 3, Bone goes to 4.
        /// </summary>
        public void LowerInsertBone(IPXBone Bone, IPXBone TargetBone)
        {
            int index = PMX.Bone.IndexOf(TargetBone) + 1;
            PMX.Bone.Insert(index, Bone);
        }

        /// <summary>
        /// Same placement rule as UpperInsertBone, applied to the morph list.
        /// </summary>
        public void UpperInsertMorph(IPXMorph MorphItem, IPXMorph TargetMorphItem)
        {
            int index = PMX.Morph.IndexOf(TargetMorphItem);
            PMX.Morph.Insert(index, MorphItem);
        }

        /// <summary>
        /// Same placement rule as LowerInsertBone, applied to the morph list.
        /// </summary>
        public void LowerInsertMorph(IPXMorph MorphItem, IPXMorph TargetMorphItem)
        {
            int index = PMX.Morph.IndexOf(TargetMorphItem) + 1;
            PMX.Morph.Insert(index, MorphItem);
        }

        public void UpperInsertBoneFrameItem(string Frame, IPXBone Bone, IPXBone TargetBone)
        {
            int FrameIndex = GetFrameIndex(Frame);
            if (FrameIndex >= 0)
            {
                // Both bones must be found by name in the bone list; otherwise nothing is inserted
                // and, unlike a missing frame, no message is shown.
                if ((GetBoneIndex(Bone.Name) >= 0) && (GetBoneIndex(TargetBone.Name) >= 0))
                {
                    IPXNode Node = PMX.Node[FrameIndex];
                    IPXBoneNodeItem NodeItem = PEStaticBuilder.Pmx.BoneNodeItem();
                    NodeItem.Bone = Bone;
                    // The item goes at the target's position inside the frame, just before the
                    // target; a negative lookup result is clamped to 0, which puts the item at the
                    // front.
                    Node.Items.Insert(Math.Max(GetBoneFrameItemIndex(Frame, TargetBone.Name), 0), NodeItem);
                }
            }
            else
            {
                MessageBox.Show(Frame + "が存在しません。");
            }
        }

        public void LowerInsertBoneFrameItem(string Frame, IPXBone Bone, IPXBone TargetBone)
        {
            int FrameIndex = GetFrameIndex(Frame);
            if (FrameIndex >= 0)
            {
                if ((GetBoneIndex(Bone.Name) >= 0) && (GetBoneIndex(TargetBone.Name) >= 0))
                {
                    IPXNode Node = PMX.Node[FrameIndex];
                    IPXBoneNodeItem NodeItem = PEStaticBuilder.Pmx.BoneNodeItem();
                    NodeItem.Bone = Bone;
                    // The item goes one past the target's position, just after it; there is no
                    // clamp here, so a lookup result of -1 gives index 0.
                    Node.Items.Insert(GetBoneFrameItemIndex(Frame, TargetBone.Name) + 1, NodeItem);
                }
            }
            else
            {
                MessageBox.Show(Frame + "が存在しません。");
            }
        }

        /// <summary>
        /// A missing frame, or a bone that has no entry in the frame, is ignored without a message.
        /// </summary>
        public void DelBoneFrameItem(string Frame, string BoneName)
        {
            int FrameIndex = GetFrameIndex(Frame);
            if (FrameIndex >= 0)
            {
                int Index = GetBoneFrameItemIndex(Frame, BoneName);
                if (Index >= 0)
                {
                    IPXNode Node = PMX.Node[FrameIndex];
                    Node.Items.Remove(PMX.Node[FrameIndex].Items[Index]);
                }
            }
        }

        /// <summary>
        /// Builds a group morph named "+" + MorphName with the source's panel and an empty English
        /// name. It is inserted at the source's index, so it sits above the source, and it holds
        /// one entry at ratio 1.0.
        /// </summary>
        public void AddCloneMorph(string MorphName)
        {
            string CloneMorhName = "+" + MorphName;
            int Morhindex = GetMorphIndex(MorphName);
            if (Morhindex >= 0)
            {
                int Index = PMX.Morph[Morhindex].Panel;
                // If the derived name already exists, AddMorph only shows a message. The entry is
                // then still added to that existing morph if it is a group morph; otherwise
                // AddGroupMorphItem throws.
                AddGroupMorph(CloneMorhName, "", Index, Morhindex);
                AddGroupMorphItem(CloneMorhName, MorphName, 1.0F);
            }
        }

        /// <summary>
        /// Same pattern with the name MorphName + "+" and ratio 0.5, so the group drives the source
        /// at half weight.
        /// </summary>
        public void AddPositiveMorph(string MorphName)
        {
            string CloneMorhName = MorphName + "+";
            int Morhindex = GetMorphIndex(MorphName);
            if (Morhindex >= 0)
            {
                int Index = PMX.Morph[Morhindex].Panel;
                AddGroupMorph(CloneMorhName, "", Index, Morhindex);
                AddGroupMorphItem(CloneMorhName, MorphName, 0.5F);
            }
        }

        /// <summary>
        /// Same pattern with the name MorphName + "-" and ratio -0.5, so the group drives the
        /// source at negative half weight.
        /// </summary>
        public void AddNegativeMorph(string MorphName)
        {
            string CloneMorhName = MorphName + "-";
            int Morhindex = GetMorphIndex(MorphName);
            if (Morhindex >= 0)
            {
                int Index = PMX.Morph[Morhindex].Panel;
                AddGroupMorph(CloneMorhName, "", Index, Morhindex);
                AddGroupMorphItem(CloneMorhName, MorphName, -0.5F);
            }
        }

        /// <summary>
        /// Makes Bone an IK bone aimed at TargetBone with the given angle and loop count. Existing
        /// links are left as they are, so links are added separately through AddIKLink or
        /// AddIKLinkLimit.
        /// </summary>
        private void AddIK(IPXBone Bone, IPXBone TargetBone, float Angle = 1.0F, int LoopCount = 20)
        {
            Bone.IsIK = true;
            Bone.IK.Angle = Angle;
            Bone.IK.LoopCount = LoopCount;
            Bone.IK.Target = TargetBone;
        }

        private void UpdateIKTarget(IPXBone Bone, IPXBone TargetBone)
        {
            // Only the target changes; angle, loop count and links are kept.
            Bone.IK.Target = TargetBone;
        }

        /// <summary>
        /// Appends a link without limits; links keep the order of the calls.
        /// </summary>
        private void AddIKLink(IPXBone Bone, IPXBone LinkBone)
        {
            IPXIKLink IKLink = PEStaticBuilder.Pmx.IKLink();
            IKLink.Bone = LinkBone;
            Bone.IK.Links.Add(IKLink);
        }

        private void AddIKLinkLimit(IPXBone Bone, IPXBone LinkBone, V3 LimitHigh, V3 LimitLow)
        {
            IPXIKLink IKLink = PEStaticBuilder.Pmx.IKLink();
            IKLink.Bone = LinkBone;
            IKLink.IsLimit = true;
            // Limits are given in degrees and stored in radians; for example, a high limit of
            // (180, 0, 0) is stored as (π, 0, 0).
            IKLink.High = Vector3.Deg2Rad(LimitHigh);
            IKLink.Low = Vector3.Deg2Rad(LimitLow);
            Bone.IK.Links.Add(IKLink);
        }
    }
}
