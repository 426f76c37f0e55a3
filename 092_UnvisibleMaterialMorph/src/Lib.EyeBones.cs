/*
 * Builds facial rigging on a PMX model through PEPlugin, working on the shared `PMX` model and
 * `builder` factory. CreateEyeLidUBone, CreateEyeLidDBone, CreateEyeBrowBone and CreateEyeLidBone
 * read a vertex morph, split its offsets into a right half (X ≤ 0) and a left half (X > 0), and
 * make new bones from those vertices; three of them also reweight those vertices to the new bones.
 * CreateEyeBrowIK and CreateEyeLidIK then put helper parents and an IK bone over bones that the
 * earlier methods make, so they must run later: CreateEyeLidDBone also looks up the upper-lid
 * bones from CreateEyeLidUBone. RemoveGrip deletes bones by name pattern, and the min/max helpers
 * at the end give the extreme offsets and vertices that set weights and bone positions.
 */
using PEPlugin;
using PEPlugin.Pmx;
using System;
using System.Collections.Generic;

namespace UnvisibleMaterialMorph
{
    public partial class Lib
    {

        //--- 汎用式 ------------------
        /// <summary>
        /// 目没用ボーンの作成
        /// 大幅に即興
        /// </summary>
        public void CreateEyeLidUBone()
        {
            string HeadName = "頭";
            string REyeName = "右目";
            string LEyeName = "左目";
            string REyeBrowName = "右眉";
            string LEyeBrowName = "左眉";
            string BlinkMorphName = "まばたき";
            string RLidName = "右まぶた";
            string LLidName = "左まぶた";

            // Derived names, e.g. 右まぶた + 上 gives 右まぶた上; CreateEyeLidDBone and CreateEyeLidIK look
            // the bones up by these same strings, so the spellings must stay in step.
            string RLidUName = RLidName + "上";
            string RLidDName = RLidName + "下";
            string LLidUName = LLidName + "上";
            string LLidDName = LLidName + "下";

            // Work happens only when neither upper-lid bone exists yet; if either one is already
            // present the method returns without doing anything and without an error.
            if (GetBoneIndex(RLidUName, 0) == -1 && GetBoneIndex(LLidUName, 0) == -1)
            {

                // A missing blink morph is reported by the exception at the end of the method
                // rather than by returning.
                int BlinkMorphIndex = GetMorphIndex(BlinkMorphName, 0);
                if (BlinkMorphIndex >= 0)
                {
                    // These lookups use mode 1 and their result indexes PMX.Bone directly, so the
                    // model needs 頭, 右目 and 左目.
                    IPXBone HeadBone = PMX.Bone[GetBoneIndex(HeadName, 1)];
                    IPXBone REyeBone = PMX.Bone[GetBoneIndex(REyeName, 1)];
                    IPXBone LEyeBone = PMX.Bone[GetBoneIndex(LEyeName, 1)];
                    IPXBone REyeBrowBone;
                    IPXBone LEyeBrowBone;

                    // Vertices weighted to the eye bones are collected so that eyeball vertices
                    // moved by the blink morph can be kept out of the lid morphs below.
                    List<IPXVertex> REyeWVList = GetWeightBoneVertexList(REyeBone);
                    List<IPXVertex> LEyeWVList = GetWeightBoneVertexList(LEyeBone);
                    // The eyebrow lists start empty, so when a model has no brow bone nothing is
                    // excluded on that side.
                    List<IPXVertex> REyeBrowWVList = new List<IPXVertex>();
                    List<IPXVertex> LEyeBrowWVList = new List<IPXVertex>();



                    // Only a lookup result above zero counts as found here; any other result
                    // leaves the list empty.
                    if (GetBoneIndex(REyeBrowName, 0) > 0)
                    {
                        REyeBrowBone = PMX.Bone[GetBoneIndex(REyeBrowName, 0)];
                        REyeBrowWVList = GetWeightBoneVertexList(REyeBrowBone);
                    }
                    if (GetBoneIndex(LEyeBrowName, 0) > 0)
                    {
                        LEyeBrowBone = PMX.Bone[GetBoneIndex(LEyeBrowName, 0)];
                        LEyeBrowWVList = GetWeightBoneVertexList(LEyeBrowBone);
                    }




                    // Each of the four copies of the blink morph is renamed and has its offsets
                    // cleared below, then gets a subset of the blink morph's offsets.
                    IPXMorph BlinkMorph = PMX.Morph[BlinkMorphIndex];
                    IPXMorph RLidUMorph = (IPXMorph)BlinkMorph.Clone();
                    IPXMorph RLidDMorph = (IPXMorph)BlinkMorph.Clone();
                    IPXMorph LLidUMorph = (IPXMorph)BlinkMorph.Clone();
                    IPXMorph LLidDMorph = (IPXMorph)BlinkMorph.Clone();
                    // Four bones are created, but only RLidUBone and LLidUBone are set up and
                    // inserted by this method.
                    IPXBone RLidUBone = (IPXBone)builder.CreateBone();
                    IPXBone RLidDBone = (IPXBone)builder.CreateBone();
                    IPXBone LLidUBone = (IPXBone)builder.CreateBone();
                    IPXBone LLidDBone = (IPXBone)builder.CreateBone();

                    RLidUMorph.Name = RLidUName;
                    RLidUMorph.Offsets.Clear();
                    RLidDMorph.Name = RLidDName;
                    RLidDMorph.Offsets.Clear();
                    LLidUMorph.Name = LLidUName;
                    LLidUMorph.Offsets.Clear();
                    LLidDMorph.Name = LLidDName;
                    LLidDMorph.Offsets.Clear();
                    // Offsets are cast to IPXVertexMorphOffset, so any other morph kind goes to
                    // the exception at the end instead.
                    if (BlinkMorph.Kind == MorphKind.Vertex)
                    {
                        for (int i = 0; i < BlinkMorph.Offsets.Count; i++)
                        {
                            IPXVertexMorphOffset VMorphOffset = (IPXVertexMorphOffset)BlinkMorph.Offsets[i];
                            // A vertex at X > 0 goes to the left lid; X ≤ 0, including the centre
                            // line X = 0, goes to the right lid.
                            if (VMorphOffset.Vertex.Position.X > 0)
                            {
                                // A vertex weighted to that side's eye or eyebrow bone is skipped
                                // entirely, whatever its offset.
                                if (!CheckVertexList(LEyeWVList,VMorphOffset.Vertex) && !CheckVertexList(LEyeBrowWVList,VMorphOffset.Vertex))
                                {
                                    // Upward travel (Y > 0.01) fills the lower-lid morph and
                                    // downward travel (Y < -0.01) the upper-lid morph; anything
                                    // within ±0.01 is dropped, e.g. Y = 0.005 is in neither list
                                    // and Y = -0.3 goes to the upper morph.
                                    if (VMorphOffset.Offset.Y >0 )
                                    {
                                        if (VMorphOffset.Offset.Y > 0.01f)
                                        {
                                            LLidDMorph.Offsets.Add(VMorphOffset);
                                        }
                                    }
                                    else if (VMorphOffset.Offset.Y < 0)
                                    {
                                        if (VMorphOffset.Offset.Y < -0.01f)
                                        {
                                            LLidUMorph.Offsets.Add(VMorphOffset);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (!CheckVertexList(REyeWVList, VMorphOffset.Vertex) && !CheckVertexList(REyeBrowWVList, VMorphOffset.Vertex))
                                {
                                    
                                    if (VMorphOffset.Offset.Y > 0)
                                    {
                                        if (VMorphOffset.Offset.Y > 0.01f)
                                        {
                                            RLidDMorph.Offsets.Add(VMorphOffset);
                                        }
                                    }
                                    else if (VMorphOffset.Offset.Y < 0)
                                    {
                                        if (VMorphOffset.Offset.Y < -0.01f)
                                        {
                                            RLidUMorph.Offsets.Add(VMorphOffset);
                                        }
                                    }
                                }
                            }
                        }
                        // Each upper morph must end up with vertices or the method throws; the
                        // right morph is already inserted before the left is checked, so a left
                        // failure leaves the right morph in the model.
                        if (GetMorphVertexList(RLidUMorph).Count > 0)
                        {
                            // The new morph is inserted with the blink morph as its anchor in the
                            // morph list.
                            LowerInsertMorph(RLidUMorph, BlinkMorph);
                        }
                        else
                        {
                            throw new Exception("右まぶた上が作成できませんでした。");
                        }
                        if (GetMorphVertexList(LLidUMorph).Count > 0)
                        {
                            LowerInsertMorph(LLidUMorph, BlinkMorph);
                        }
                        else
                        {
                            throw new Exception("左まぶた上が作成できませんでした。");
                        }


                        // Most negative Y in the upper morph; every entry there is below -0.01, so
                        // Offset is negative and never zero, which keeps the division below
                        // finite.
                        float Offset = GetMinYMorpfOffset(RLidUMorph);
                        for (int i = 0; i < RLidUMorph.Offsets.Count; i++)
                        {
                            IPXVertexMorphOffset VMorphOffset = (IPXVertexMorphOffset)RLidUMorph.Offsets[i];
                            // Always true for entries that passed the ±0.01 filter, but it also
                            // guards against dividing a zero offset.
                            if (VMorphOffset.Offset.Y != 0)
                            {
                                VMorphOffset.Vertex.Bone1 = RLidUBone;
                                // Weight is the vertex's share of the largest drop: with Offset =
                                // -0.5 and Y = -0.2, Weight1 = 0.4 on the lid bone and Weight2 =
                                // 0.6 on the head, and the vertex that drops furthest gets 1.0 on
                                // the lid bone.
                                VMorphOffset.Vertex.Weight1 = VMorphOffset.Offset.Y / Offset;
                                VMorphOffset.Vertex.Bone2 = HeadBone;
                                VMorphOffset.Vertex.Weight2 = 1 - VMorphOffset.Offset.Y / Offset;
                            }
                        }
                        RLidUBone.Name = RLidUName;
                        RLidUBone.Parent = HeadBone;
                        SetSeen(RLidUBone);
                        SetRT(RLidUBone);
                        SetNullToBone(RLidUBone);
                        // The bone sits at the highest vertex among those the upper morph moves.
                        RLidUBone.Position = GetMaxYVertex(GetMorphVertexList(RLidUMorph)).Position;
                        // Right and left bones are both inserted using the head bone as the
                        // anchor, right first.
                        LowerInsertBone(RLidUBone, HeadBone);



                        // Same weighting and bone setup for the left upper lid, with the left
                        // morph's own largest drop as the divisor.
                        Offset = GetMinYMorpfOffset(LLidUMorph);
                        for (int i = 0; i < LLidUMorph.Offsets.Count; i++)
                        {
                            IPXVertexMorphOffset VMorphOffset = (IPXVertexMorphOffset)LLidUMorph.Offsets[i];
                            if (VMorphOffset.Offset.Y != 0)
                            {
                                VMorphOffset.Vertex.Bone1 = LLidUBone;
                                VMorphOffset.Vertex.Weight1 = VMorphOffset.Offset.Y / Offset;
                                VMorphOffset.Vertex.Bone2 = HeadBone;
                                VMorphOffset.Vertex.Weight2 = 1 - VMorphOffset.Offset.Y / Offset;
                            }
                        }
                        LLidUBone.Name = LLidUName;
                        LLidUBone.Parent = HeadBone;
                        SetSeen(LLidUBone);
                        SetRT(LLidUBone);
                        SetNullToBone(LLidUBone);
                        LLidUBone.Position = GetMaxYVertex(GetMorphVertexList(LLidUMorph)).Position;
                        LowerInsertBone(LLidUBone, HeadBone);

                        return;

                    }
                    else
                    {
                        throw new Exception("この処理は頂点モーフ用です。");
                    }
                }
                else
                {
                    throw new Exception(BlinkMorphName + "モーフが存在しません。");
                }
            }
        }

        /// <summary>
        /// 目は潰れ用ボーンの作成
        /// </summary>
        public void CreateEyeLidDBone()
        {
            #region メインXボーン作成

            string HeadName = "頭";
            string REyeName = "右目";
            string LEyeName = "左目";
            string REyeBrowName = "右眉";
            string LEyeBrowName = "左眉";
            string SmileMorphName = "笑い";
            string RLidName = "右まぶた";
            string LLidName = "左まぶた";

            string RLidUName = RLidName + "上";
            string RLidDName = RLidName + "下";
            string LLidUName = LLidName + "上";
            string LLidDName = LLidName + "下";

            // Runs only when neither lower-lid bone exists; if either is present the method does
            // nothing.
            if (GetBoneIndex(RLidDName, 0) == -1 && GetBoneIndex(LLidDName, 0) == -1)
            {
                // Falls back to the blink morph when 笑い is absent; the error at the end names
                // whichever morph was tried last.
                if (GetMorphIndex(SmileMorphName, 0) == -1)
                {
                    SmileMorphName = "まばたき";
                }
                int SmileMorphIndex = GetMorphIndex(SmileMorphName, 0);
                if (SmileMorphIndex >= 0)
                {
                    IPXBone HeadBone = PMX.Bone[GetBoneIndex(HeadName, 1)];
                    IPXBone REyeBone = PMX.Bone[GetBoneIndex(REyeName, 1)];
                    IPXBone LEyeBone = PMX.Bone[GetBoneIndex(LEyeName, 1)];
                    IPXBone REyeBrowBone;
                    IPXBone LEyeBrowBone;

                    List<IPXVertex> REyeWVList = GetWeightBoneVertexList(REyeBone);
                    List<IPXVertex> LEyeWVList = GetWeightBoneVertexList(LEyeBone);
                    List<IPXVertex> REyeBrowWVList = new List<IPXVertex>();
                    List<IPXVertex> LEyeBrowWVList = new List<IPXVertex>();

                    if (GetBoneIndex(REyeBrowName, 0) > 0)
                    {
                        REyeBrowBone = PMX.Bone[GetBoneIndex(REyeBrowName, 0)];
                        REyeBrowWVList = GetWeightBoneVertexList(REyeBrowBone);
                    }
                    if (GetBoneIndex(LEyeBrowName, 0) > 0)
                    {
                        LEyeBrowBone = PMX.Bone[GetBoneIndex(LEyeBrowName, 0)];
                        LEyeBrowWVList = GetWeightBoneVertexList(LEyeBrowBone);
                    }

                    // Same four-way copy and split as CreateEyeLidUBone, but here the lower-lid
                    // halves are the ones used.
                    IPXMorph SmileMorph = PMX.Morph[SmileMorphIndex];
                    IPXMorph RLidUMorph = (IPXMorph)SmileMorph.Clone();
                    IPXMorph RLidDMorph = (IPXMorph)SmileMorph.Clone();
                    IPXMorph LLidUMorph = (IPXMorph)SmileMorph.Clone();
                    IPXMorph LLidDMorph = (IPXMorph)SmileMorph.Clone();
                    IPXBone RLidUBone = (IPXBone)builder.CreateBone();
                    IPXBone RLidDBone = (IPXBone)builder.CreateBone();
                    IPXBone LLidUBone = (IPXBone)builder.CreateBone();
                    IPXBone LLidDBone = (IPXBone)builder.CreateBone();

                    RLidUMorph.Name = RLidUName;
                    RLidUMorph.Offsets.Clear();
                    RLidDMorph.Name = RLidDName;
                    RLidDMorph.Offsets.Clear();
                    LLidUMorph.Name = LLidUName;
                    LLidUMorph.Offsets.Clear();
                    LLidDMorph.Name = LLidDName;
                    LLidDMorph.Offsets.Clear();
                    if (SmileMorph.Kind == MorphKind.Vertex)
                    {
                        for (int i = 0; i < SmileMorph.Offsets.Count; i++)
                        {
                            IPXVertexMorphOffset VMorphOffset = (IPXVertexMorphOffset)SmileMorph.Offsets[i];
                            // Same side rule, eye and brow exclusion and ±0.01 threshold as in
                            // CreateEyeLidUBone.
                            if (VMorphOffset.Vertex.Position.X > 0)
                            {
                                if (!CheckVertexList(LEyeWVList, VMorphOffset.Vertex) && !CheckVertexList(LEyeBrowWVList, VMorphOffset.Vertex))
                                {
                                    if (VMorphOffset.Offset.Y > 0)
                                    {
                                        if (VMorphOffset.Offset.Y > 0.01f)
                                        {
                                            LLidDMorph.Offsets.Add(VMorphOffset);
                                        }
                                    }
                                    else if (VMorphOffset.Offset.Y < 0)
                                    {
                                        if (VMorphOffset.Offset.Y < -0.01f)
                                        {
                                            LLidUMorph.Offsets.Add(VMorphOffset);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (!CheckVertexList(REyeWVList, VMorphOffset.Vertex) && !CheckVertexList(REyeBrowWVList, VMorphOffset.Vertex))
                                {

                                    if (VMorphOffset.Offset.Y > 0)
                                    {
                                        if (VMorphOffset.Offset.Y > 0.01f)
                                        {
                                            RLidDMorph.Offsets.Add(VMorphOffset);
                                        }
                                    }
                                    else if (VMorphOffset.Offset.Y < 0)
                                    {
                                        if (VMorphOffset.Offset.Y < -0.01f)
                                        {
                                            RLidUMorph.Offsets.Add(VMorphOffset);
                                        }
                                    }
                                }
                            }
                        }
                        // Unlike the upper lids, both lower morphs are inserted without a size
                        // check, so an empty morph is still added.
                        LowerInsertMorph(RLidDMorph, SmileMorph);
                        LowerInsertMorph(LLidDMorph, SmileMorph);

                        // Largest upward Y in the lower morph, e.g. 0.4; a vertex at Y = 0.1 then
                        // gets 0.25 on the lid bone and 0.75 on the head. If the morph is empty
                        // Offset is 0, but the loop then has nothing to divide.
                        float Offset = GetMaxYMorpfOffset(RLidDMorph);
                        for (int i = 0; i < RLidDMorph.Offsets.Count; i++)
                        {
                            IPXVertexMorphOffset VMorphOffset = (IPXVertexMorphOffset)RLidDMorph.Offsets[i];
                            if (VMorphOffset.Offset.Y != 0)
                            {
                                VMorphOffset.Vertex.Bone1 = RLidDBone;
                                VMorphOffset.Vertex.Weight1 = VMorphOffset.Offset.Y / Offset;
                                VMorphOffset.Vertex.Bone2 = HeadBone;
                                VMorphOffset.Vertex.Weight2 = 1 - VMorphOffset.Offset.Y / Offset;
                            }
                        }
                        // The bone is named, set up and inserted only when the morph moves at
                        // least one vertex.
                        if (GetMorphVertexList(RLidDMorph).Count > 0)
                        {
                            RLidDBone.Name = RLidDName;
                            RLidDBone.Parent = HeadBone;
                            SetSeen(RLidDBone);
                            SetRT(RLidDBone);
                            SetNullToBone(RLidDBone);
                            // The lower-lid bone sits at the lowest vertex the morph moves.
                            RLidDBone.Position = GetMinYVertex(GetMorphVertexList(RLidDMorph)).Position;
                            // The anchor is the upper-lid bone looked up by name, so this expects
                            // CreateEyeLidUBone's bone to exist already.
                            LowerInsertBone(RLidDBone, PMX.Bone[GetBoneIndex(RLidUName, 1)]);
                        }

                        // Same weighting and bone placement for the left lower lid.
                        Offset = GetMaxYMorpfOffset(LLidDMorph);
                        for (int i = 0; i < LLidDMorph.Offsets.Count; i++)
                        {
                            IPXVertexMorphOffset VMorphOffset = (IPXVertexMorphOffset)LLidDMorph.Offsets[i];
                            if (VMorphOffset.Offset.Y != 0)
                            {
                                VMorphOffset.Vertex.Bone1 = LLidDBone;
                                VMorphOffset.Vertex.Weight1 = VMorphOffset.Offset.Y / Offset;
                                VMorphOffset.Vertex.Bone2 = HeadBone;
                                VMorphOffset.Vertex.Weight2 = 1 - VMorphOffset.Offset.Y / Offset;
                            }
                        }
                        if (GetMorphVertexList(LLidDMorph).Count > 0)
                        {
                            LLidDBone.Name = LLidDName;
                            LLidDBone.Parent = HeadBone;
                            SetSeen(LLidDBone);
                            SetRT(LLidDBone);
                            SetNullToBone(LLidDBone);
                            LLidDBone.Position = GetMinYVertex(GetMorphVertexList(LLidDMorph)).Position;
                            LowerInsertBone(LLidDBone, PMX.Bone[GetBoneIndex(LLidUName, 1)]);
                        }

                        return;
                    }
                    else
                    {
                        throw new Exception("この処理は頂点モーフ用です。");
                    }
                }
                else
                {
                    throw new Exception(SmileMorphName + "モーフが存在しません。");
                }
            }
            #endregion
        }

        /// <summary>
        /// 眉ボーンの作成
        /// 大幅に即興
        /// </summary>
        public void CreateEyeBrowBone()
        {
            #region メインXボーン作成

            string HeadName = "頭";
            // The brow source is the morph named 上.
            string UpBrowMorphName = "上";
            string RBrowName = "右眉";
            string LBrowName = "左眉";


            int UpBrowMorphIndex = GetMorphIndex(UpBrowMorphName, 0);
            if (UpBrowMorphIndex >= 0)
            {
                IPXBone HeadBone = PMX.Bone[GetBoneIndex(HeadName, 1)];
                IPXMorph UpBrowMorph = PMX.Morph[UpBrowMorphIndex];
                // Two copies become the right and left brow morphs; they are renamed, emptied and
                // refilled by side below.
                IPXMorph RUpBrowMorph = (IPXMorph)UpBrowMorph.Clone();
                IPXMorph LUpBrowMorph = (IPXMorph)UpBrowMorph.Clone();
                IPXBone RBrowBone = (IPXBone)builder.CreateBone();
                IPXBone LBrowBone = (IPXBone)builder.CreateBone();




                RUpBrowMorph.Name = RBrowName;
                RUpBrowMorph.Offsets.Clear();
                LUpBrowMorph.Name = LBrowName;
                LUpBrowMorph.Offsets.Clear();

                if (UpBrowMorph.Kind == MorphKind.Vertex)
                {
                    for (int i = 0; i < UpBrowMorph.Offsets.Count; i++)
                    {
                        IPXVertexMorphOffset VMorphOffset = (IPXVertexMorphOffset)UpBrowMorph.Offsets[i];
                        // Unlike the eyelid methods, every offset is kept: there is no threshold
                        // and no eye or brow exclusion, only the X-sign split.
                        if (VMorphOffset.Vertex.Position.X > 0)
                        {
                            LUpBrowMorph.Offsets.Add(VMorphOffset);
                        }
                        else
                        {
                            RUpBrowMorph.Offsets.Add(VMorphOffset);
                        }
                    }
                    // Every vertex of each half is handed entirely to its brow bone through Bone1
                    // and Weight1 = 1; Bone2 and Weight2 are not touched here.
                    List<IPXVertex> RUpBW = GetMorphVertexList(RUpBrowMorph);
                    for (int i = 0; i < RUpBW.Count; i++)
                    {
                        RUpBW[i].Bone1 = RBrowBone;
                        RUpBW[i].Weight1 = 1;
                    }

                    List<IPXVertex> LUpBW = GetMorphVertexList(LUpBrowMorph);
                    for (int i = 0; i < LUpBW.Count; i++)
                    {
                        LUpBW[i].Bone1 = LBrowBone;
                        LUpBW[i].Weight1 = 1;
                    }


                    RBrowBone.Name = RBrowName;
                    RBrowBone.Parent = HeadBone;
                    SetSeen(RBrowBone);
                    SetRT(RBrowBone);
                    SetNullToBone(RBrowBone);
                    // The right half lies at X ≤ 0, so the largest X is the end nearest the
                    // centre, e.g. -0.2 is chosen over -1.5; an empty half makes GetMaxXVertex
                    // throw after its vertices have already been reweighted.
                    RBrowBone.Position = GetMaxXVertex(RUpBW).Position;


                    LBrowBone.Name = LBrowName;
                    LBrowBone.Parent = HeadBone;
                    SetSeen(LBrowBone);
                    SetRT(LBrowBone);
                    SetNullToBone(LBrowBone);
                    // On the left half the smallest X is likewise the end nearest the centre.
                    LBrowBone.Position = GetMinXVertex(LUpBW).Position;



                    // Both brow bones are inserted with the head bone as the anchor, right first.
                    LowerInsertBone(RBrowBone, HeadBone);
                    LowerInsertBone(LBrowBone, HeadBone);

                    return;

                }
                else
                {
                    throw new Exception("この処理は頂点モーフ用です。");
                }
            }
            else
            {
                throw new Exception(UpBrowMorphName + "モーフが存在しません。");
            }
            #endregion
        }

        /// <summary>
        /// 目尻・目頭ボーンの作成
        /// まばたきモーフの頂点のうち、左右それぞれ外側の端に目尻、内側の端に目頭を置く
        /// </summary>
        public void CreateEyeLidBone()
        {
            string HeadName = "頭";
            string REyeName = "右目";
            string LEyeName = "左目";
            string REyeBrowName = "右眉";
            string LEyeBrowName = "左眉";
            string BlinkMorphName = "まばたき";
            string[] CornerNames = { "右目尻", "右目頭", "左目尻", "左目頭" };

            // Only the two outer-corner names are checked; the method proceeds when both are
            // absent, even if an inner-corner bone exists.
            if (GetBoneIndex(CornerNames[0], 0) == -1 && GetBoneIndex(CornerNames[2], 0) == -1)
            {
                int BlinkMorphIndex = GetMorphIndex(BlinkMorphName, 0);
                if (BlinkMorphIndex >= 0)
                {
                    IPXBone HeadBone = PMX.Bone[GetBoneIndex(HeadName, 1)];
                    // Eye and eyebrow weighted vertices are excluded exactly as in the eyelid
                    // methods.
                    List<IPXVertex> REyeWVList = GetWeightBoneVertexList(PMX.Bone[GetBoneIndex(REyeName, 1)]);
                    List<IPXVertex> LEyeWVList = GetWeightBoneVertexList(PMX.Bone[GetBoneIndex(LEyeName, 1)]);
                    List<IPXVertex> REyeBrowWVList = new List<IPXVertex>();
                    List<IPXVertex> LEyeBrowWVList = new List<IPXVertex>();

                    if (GetBoneIndex(REyeBrowName, 0) > 0)
                    {
                        REyeBrowWVList = GetWeightBoneVertexList(PMX.Bone[GetBoneIndex(REyeBrowName, 0)]);
                    }
                    if (GetBoneIndex(LEyeBrowName, 0) > 0)
                    {
                        LEyeBrowWVList = GetWeightBoneVertexList(PMX.Bone[GetBoneIndex(LEyeBrowName, 0)]);
                    }

                    IPXMorph BlinkMorph = PMX.Morph[BlinkMorphIndex];
                    if (BlinkMorph.Kind == MorphKind.Vertex)
                    {
                        List<IPXVertex> RVList = new List<IPXVertex>();
                        List<IPXVertex> LVList = new List<IPXVertex>();
                        // Vertices are collected whatever their offset size, so even near-zero
                        // movement counts toward the corners.
                        for (int i = 0; i < BlinkMorph.Offsets.Count; i++)
                        {
                            IPXVertex Vertex = ((IPXVertexMorphOffset)BlinkMorph.Offsets[i]).Vertex;
                            if (Vertex.Position.X > 0)
                            {
                                if (!CheckVertexList(LEyeWVList, Vertex) && !CheckVertexList(LEyeBrowWVList, Vertex))
                                {
                                    LVList.Add(Vertex);
                                }
                            }
                            else
                            {
                                if (!CheckVertexList(REyeWVList, Vertex) && !CheckVertexList(REyeBrowWVList, Vertex))
                                {
                                    RVList.Add(Vertex);
                                }
                            }
                        }
                        // Each side needs at least one vertex; otherwise the min/max helpers would
                        // index an empty list.
                        if (RVList.Count == 0)
                        {
                            throw new Exception("右目尻・右目頭が作成できませんでした。");
                        }
                        if (LVList.Count == 0)
                        {
                            throw new Exception("左目尻・左目頭が作成できませんでした。");
                        }

                        // 右はXが小さいほど外側、左はXが大きいほど外側
                        IPXVertex[] Corners = { GetMinXVertex(RVList), GetMaxXVertex(RVList), GetMaxXVertex(LVList), GetMinXVertex(LVList) };
                        // 頭の直後へ逆順に入れて、右目尻・右目頭・左目尻・左目頭の順に並べる
                        for (int i = CornerNames.Length - 1; i >= 0; i--)
                        {
                            // CornerNames and Corners are matched by index, e.g. i = 3 makes 左目頭
                            // at the left vertex with the smallest X.
                            IPXBone CornerBone = (IPXBone)builder.CreateBone();
                            CornerBone.Name = CornerNames[i];
                            CornerBone.Parent = HeadBone;
                            SetSeen(CornerBone);
                            SetRT(CornerBone);
                            SetNullToBone(CornerBone);
                            CornerBone.Position = Corners[i].Position;
                            LowerInsertBone(CornerBone, HeadBone);
                        }
                        return;
                    }
                    else
                    {
                        throw new Exception("この処理は頂点モーフ用です。");
                    }
                }
                else
                {
                    throw new Exception(BlinkMorphName + "モーフが存在しません。");
                }
            }
        }

        /// <summary>
        /// 握り・拡散ボーンの削除
        /// 子ボーンは削除するボーンの親へ付け替え、付与親になっていれば付与を解除する
        /// </summary>
        public void RemoveGrip()
        {
            // Matching bones are collected first and removed afterwards, so the index scan over
            // PMX.Bone never runs while the list is shrinking.
            List<IPXBone> GripBones = new List<IPXBone>();
            for (int i = 0; i < PMX.Bone.Count; i++)
            {
                // Substring match, so 握り or 拡散 anywhere in a name qualifies.
                if (PMX.Bone[i].Name.Contains("握り") || PMX.Bone[i].Name.Contains("拡散"))
                {
                    GripBones.Add(PMX.Bone[i]);
                }
            }
            // An empty result is treated as an error rather than a no-op.
            if (GripBones.Count == 0)
            {
                throw new Exception("握り・拡散ボーンが存在しません。");
            }

            for (int i = 0; i < GripBones.Count; i++)
            {
                IPXBone GripBone = GripBones[i];
                // Every bone in the model is scanned for links to this grip bone, including grip
                // bones that are still waiting to be removed.
                for (int j = 0; j < PMX.Bone.Count; j++)
                {
                    if (PMX.Bone[j].Parent == GripBone)
                    {
                        // Children move up to the grip bone's parent; with chained grips A → B →
                        // C, removing A gives B A's parent, and removing B then gives C that same
                        // parent.
                        PMX.Bone[j].Parent = GripBone.Parent;
                    }
                    if (PMX.Bone[j].AppendParent == GripBone)
                    {
                        // A bone whose append parent is the grip bone loses its append through
                        // SetNullAppend.
                        SetNullAppend(PMX.Bone[j]);
                    }
                }
                // The bone is removed by reference after all links to it have been handled.
                PMX.Bone.Remove(GripBone);
            }
        }
        //---------------------

        /// <summary>
        /// 指定したモーフのオフセットのうち、もっとも大きいZ値を返す
        /// </summary>
        /// <param name="Morph">調べる頂点モーフ</param>
        /// <returns></returns>
        public float GetMaxZMorpfOffset(IPXMorph Morph)
        {
            // The search starts at 0, so the result is never negative: an empty morph or one with
            // only negative Z offsets returns 0. Non-vertex morphs throw.
            if (Morph.Kind == MorphKind.Vertex)
            {
                float Offset = 0.0f;
                for (int i = 0; i < Morph.Offsets.Count; i++)
                {
                    IPXVertexMorphOffset VMorphOffset = (IPXVertexMorphOffset)Morph.Offsets[i];
                    if (VMorphOffset.Offset.Z > Offset)
                    {
                        Offset = VMorphOffset.Offset.Z;
                    }
                }
                return Offset;
            }
            else
            {
                throw new Exception("この処理は頂点モーフ用です。");
            }
        }

        //マイナスZ向きオフセットの最大値
        public float GetMinZMorpfOffset(IPXMorph Morph)
        {
            // Starts at 0, so the result is never positive; e.g. offsets Z = 0.3 and 0.1 give 0,
            // not 0.1.
            if (Morph.Kind == MorphKind.Vertex)
            {
                float Offset = 0.0f;
                for (int i = 0; i < Morph.Offsets.Count; i++)
                {
                    IPXVertexMorphOffset VMorphOffset = (IPXVertexMorphOffset)Morph.Offsets[i];
                    if (VMorphOffset.Offset.Z < Offset)
                    {
                        Offset = VMorphOffset.Offset.Z;
                    }
                }
                return Offset;
            }
            else
            {
                throw new Exception("この処理は頂点モーフ用です。");
            }
        }

        //プラスY向きオフセットの最大値
        public float GetMaxYMorpfOffset(IPXMorph Morph)
        {
            // Never below 0; CreateEyeLidDBone divides by this, and only its positive Y offsets
            // are in the list.
            if (Morph.Kind == MorphKind.Vertex)
            {
                float Offset = 0.0f;
                for (int i = 0; i < Morph.Offsets.Count; i++)
                {
                    IPXVertexMorphOffset VMorphOffset = (IPXVertexMorphOffset)Morph.Offsets[i];
                    if (VMorphOffset.Offset.Y > Offset)
                    {
                        Offset = VMorphOffset.Offset.Y;
                    }
                }
                return Offset;
            }
            else
            {
                throw new Exception("この処理は頂点モーフ用です。");
            }
        }

        //マイナスY向きオフセットの最大値
        public float GetMinYMorpfOffset(IPXMorph Morph)
        {
            // Never above 0; CreateEyeLidUBone divides by this, and only its negative Y offsets
            // are in the list.
            if (Morph.Kind == MorphKind.Vertex)
            {
                float Offset = 0.0f;
                for (int i = 0; i < Morph.Offsets.Count; i++)
                {
                    IPXVertexMorphOffset VMorphOffset = (IPXVertexMorphOffset)Morph.Offsets[i];
                    if (VMorphOffset.Offset.Y <Offset)
                    {
                        Offset = VMorphOffset.Offset.Y;
                    }
                }
                return Offset;
            }
            else
            {
                throw new Exception("この処理は頂点モーフ用です。");
            }
        }

        //プラスX向きオフセットの最大値
        public float GetMaxXMorpfOffset(IPXMorph Morph)
        {
            // Starts at 0 like the other offset helpers, so all-negative X offsets return 0.
            if (Morph.Kind == MorphKind.Vertex)
            {
                float Offset = 0.0f;
                for (int i = 0; i < Morph.Offsets.Count; i++)
                {
                    IPXVertexMorphOffset VMorphOffset = (IPXVertexMorphOffset)Morph.Offsets[i];
                    if (VMorphOffset.Offset.X > Offset)
                    {
                        Offset = VMorphOffset.Offset.X;
                    }
                }
                return Offset;
            }
            else
            {
                throw new Exception("この処理は頂点モーフ用です。");
            }
        }

        //マイナスX向きオフセットの最大値
        public float GetMinXMorpfOffset(IPXMorph Morph)
        {
            // Starts at 0 like the other offset helpers, so all-positive X offsets return 0.
            if (Morph.Kind == MorphKind.Vertex)
            {
                float Offset = 0.0f;
                for (int i = 0; i < Morph.Offsets.Count; i++)
                {
                    IPXVertexMorphOffset VMorphOffset = (IPXVertexMorphOffset)Morph.Offsets[i];
                    if (VMorphOffset.Offset.X <Offset)
                    {
                        Offset = VMorphOffset.Offset.X;
                    }
                }
                return Offset;
            }
            else
            {
                throw new Exception("この処理は頂点モーフ用です。");
            }
        }

        /// <summary>
        /// Starts from the first vertex and replaces it only on a strictly larger Z, so among equal
        /// values the earliest one wins; an empty list throws on VertexList[0].
        /// </summary>
        public IPXVertex GetMaxZVertex(List<IPXVertex> VertexList)
        {
            int keep = 0;
            float Maxvalue = VertexList[0].Position.Z;
            for (int i = 0; i < VertexList.Count; i++)
            {
                if (VertexList[i].Position.Z > Maxvalue)
                {
                    keep = i;
                    Maxvalue = VertexList[i].Position.Z;
                }
            }
            return VertexList[keep];
        }

        /// <summary>
        /// Strict comparison keeps the earliest of equal minima; an empty list throws on the first
        /// index.
        /// </summary>
        public IPXVertex GetMinZVertex(List<IPXVertex> VertexList)
        {
            int keep = 0;
            float Minvalue = VertexList[0].Position.Z;
            for (int i = 0; i < VertexList.Count; i++)
            {
                if (VertexList[i].Position.Z < Minvalue)
                {
                    keep = i;
                    Minvalue = VertexList[i].Position.Z;
                }
            }
            return VertexList[keep];
        }

        /// <summary>
        /// Used to place upper-lid bones at the top of their vertices; ties keep the earliest
        /// vertex and an empty list throws.
        /// </summary>
        public IPXVertex GetMaxYVertex(List<IPXVertex> VertexList)
        {
            int keep = 0;
            float Maxvalue = VertexList[0].Position.Y;
            for (int i = 0; i < VertexList.Count; i++)
            {
                if (VertexList[i].Position.Y > Maxvalue)
                {
                    keep = i;
                    Maxvalue = VertexList[i].Position.Y;
                }
            }
            return VertexList[keep];
        }

        /// <summary>
        /// Used to place lower-lid bones at the bottom of their vertices; ties keep the earliest
        /// vertex.
        /// </summary>
        public IPXVertex GetMinYVertex(List<IPXVertex> VertexList)
        {
            int keep = 0;
            float Minvalue = VertexList[0].Position.Y;
            for (int i = 0; i < VertexList.Count; i++)
            {
                if (VertexList[i].Position.Y < Minvalue)
                {
                    keep = i;
                    Minvalue = VertexList[i].Position.Y;
                }
            }
            return VertexList[keep];
        }

        /// <summary>
        /// Ties keep the earliest vertex; on the right side this picks the inner end.
        /// </summary>
        public IPXVertex GetMaxXVertex(List<IPXVertex> VertexList)
        {
            int keep = 0;
            float Maxvalue = VertexList[0].Position.X;
            for (int i = 0; i < VertexList.Count; i++)
            {
                if (VertexList[i].Position.X > Maxvalue)
                {
                    keep = i;
                    Maxvalue = VertexList[i].Position.X;
                }
            }
            return VertexList[keep];
        }

        /// <summary>
        /// Ties keep the earliest vertex; on the left side this picks the inner end.
        /// </summary>
        public IPXVertex GetMinXVertex(List<IPXVertex> VertexList)
        {
            int keep = 0;
            float Minvalue = VertexList[0].Position.X;
            for (int i = 0; i < VertexList.Count; i++)
            {
                if (VertexList[i].Position.X < Minvalue)
                {
                    keep = i;
                    Minvalue = VertexList[i].Position.X;
                }
            }
            return VertexList[keep];
        }


        /// <summary>
        /// 眉IKの作成
        /// </summary>
        public void CreateEyeBrowIK()
        {


            string HeadName = "頭";
            string REyeName = "右目";
            string LEyeName = "左目";
            string RBrowName = "右眉";
            string LBrowName = "左眉";
            string IKName = "視線IK";
            string BrowIKName = "眉IK";

            // Helper names are the brow names with + appended, plus the two shared 両眉 helpers.
            string RBrowSMPName = RBrowName + "+";
            string LBrowSMPName = LBrowName + "+";
            string BBrowSMPName = "両眉+";
            string BBrowLengthSMPName = "両眉先+";


            string CenterName = "顔";

            // All lookups use mode 1, so the model needs 頭, 視線IK, both eyes and both brows; the
            // brows can come from CreateEyeBrowBone.
            IPXBone HeadBone = PMX.Bone[GetBoneIndex(HeadName, 1)];
            IPXBone IKBone = PMX.Bone[GetBoneIndex(IKName, 1)];
            // The new 眉IK bone starts as a clone of 視線IK and is renamed and re-linked below.
            IPXBone SRBone = (IPXBone)IKBone.Clone();
            IPXBone REyeBone = PMX.Bone[GetBoneIndex(REyeName, 1)];
            IPXBone LEyeBone = PMX.Bone[GetBoneIndex(LEyeName, 1)];
            IPXBone RBrowBone = PMX.Bone[GetBoneIndex(RBrowName, 1)];
            IPXBone LBrowBone = PMX.Bone[GetBoneIndex(LBrowName, 1)];

            // The per-side parents are cloned from their own eye bone, while both shared helpers
            // come from the right eye.
            IPXBone RBrowSMPBone = (IPXBone)REyeBone.Clone();
            IPXBone LBrowSMPBone = (IPXBone)LEyeBone.Clone();
            IPXBone BAddBone = (IPXBone)REyeBone.Clone();
            IPXBone BLAddBone = (IPXBone)REyeBone.Clone();

            SRBone.Name = BrowIKName;
            RBrowSMPBone.Name = RBrowSMPName;
            LBrowSMPBone.Name = LBrowSMPName;
            BAddBone.Name = BBrowSMPName;
            BLAddBone.Name = BBrowLengthSMPName;

            SRBone.Parent = IKBone;

            // Resulting chains: 頭 → 両眉+ → 両眉先+, and 頭 → 右眉+ → 右眉 and 頭 → 左眉+ → 左眉, so each brow
            // now moves with its own helper.
            BAddBone.Parent = HeadBone;
            BLAddBone.Parent = BAddBone;
            RBrowSMPBone.Parent = HeadBone;
            LBrowSMPBone.Parent = HeadBone;
            RBrowBone.Parent = RBrowSMPBone;
            LBrowBone.Parent = LBrowSMPBone;
            // All four helpers take the right brow's Level value.
            int BLevel = RBrowBone.Level;
            BAddBone.Level = BLevel;
            BLAddBone.Level = BLevel;
            RBrowSMPBone.Level = BLevel;
            LBrowSMPBone.Level = BLevel;

            SetNullToBone(SRBone);
            // 両眉+ points its tail at 両眉先+, which has no tail; the per-side helpers get a fixed
            // tail offset of (0, 0, -1).
            SetToBone(BAddBone, BLAddBone);
            SetNullToBone(BLAddBone);
            SetToOffset(RBrowSMPBone,new PEPlugin.SDX.V3(0, 0, -1));
            SetToOffset(LBrowSMPBone, new PEPlugin.SDX.V3(0, 0, -1));

            // 両眉+ is on the centre line at brow height, one unit further along +Z than 両眉先+, so
            // the IK chain below spans exactly 1 unit in Z.
            BAddBone.Position = new PEPlugin.SDX.V3(0,RBrowBone.Position.Y,RBrowBone.Position.Z+1);
            BLAddBone.Position = new PEPlugin.SDX.V3(0, RBrowBone.Position.Y, RBrowBone.Position.Z);
            // Each side helper sits 1 unit along +Z from its brow, so its (0, 0, -1) tail offset
            // ends at the brow's own Z.
            RBrowSMPBone.Position = new PEPlugin.SDX.V3(RBrowBone.Position.X, RBrowBone.Position.Y, RBrowBone.Position.Z+1);
            LBrowSMPBone.Position = new PEPlugin.SDX.V3(LBrowBone.Position.X, LBrowBone.Position.Y, LBrowBone.Position.Z+1);

            SetNullAppend(SRBone);

            SetNullAppend(BAddBone);
            SetNullAppend(BLAddBone);
            // Both side helpers are tied to 両眉+ through SetAppendRotation with factor 0.3, which
            // links each brow to the one helper the IK moves.
            SetAppendRotation(RBrowSMPBone, BAddBone, 0.3f);
            SetAppendRotation(LBrowSMPBone, BAddBone, 0.3f);

            // Links are cleared before AddIK and AddIKLinkLimit, so whatever link list the clone
            // of 視線IK starts with is not kept.
            SRBone.IK.Links.Clear();
            // 両眉先+ is the IK target; the values 1 and 20 are passed as they stand.
            AddIK(SRBone, BLAddBone, 1, 20);
            // The only link is 両眉+, with limits only on X (10 and -10); Y and Z get 0 in both
            // bounds.
            AddIKLinkLimit(SRBone, BAddBone, new PEPlugin.SDX.V3(10, 0, 0), new PEPlugin.SDX.V3(-10, 0, 0));

            // The four helpers are hidden and only the IK bone is made visible.
            SetUnseen(BAddBone);
            SetUnseen(BLAddBone);
            SetUnseen(RBrowSMPBone);
            SetUnseen(LBrowSMPBone);

            SetSeen(SRBone);

            LowerInsertBone(SRBone, IKBone);
            IPXBone TargetBone;
            // Picks whichever brow comes first in the bone list, so helpers inserted above it also
            // come before the other brow.
            if (GetBoneIndex(RBrowName, 1) > GetBoneIndex(LBrowName, 1))
            {
                TargetBone = LBrowBone;
            }
            else
            {
                TargetBone = RBrowBone;
            }
            // All four helpers are inserted above the chosen brow, in the order listed here.
            UpperInsertBone(BAddBone, TargetBone);
            UpperInsertBone(BLAddBone, TargetBone);
            UpperInsertBone(RBrowSMPBone, TargetBone);
            UpperInsertBone(LBrowSMPBone, TargetBone);
            // Registers 眉IK through AddBoneFrameItem with 顔 as the first argument.
            AddBoneFrameItem(CenterName, BrowIKName);

        }

        /// <summary>
        /// まぶたIKの作成
        /// </summary>
        public void CreateEyeLidIK()
        {
            #region メインXボーン作成

            string HeadName = "頭";
            string EyelidIKName = "視線IK";
            string IKName = "まぶたIK";
            string REyeName = "右目";
            string LEyeName = "左目";
            string RLidName = "右まぶた";
            string LLidName = "左まぶた";

            // Helper names are the upper-lid names with + appended, e.g. 右まぶた上+.
            string RLidSMPName = RLidName + "上+";
            string LLidSMPName = LLidName + "上+";
            string RLidUName = RLidName + "上";
            string RLidDName = RLidName + "下";
            string LLidUName = LLidName + "上";
            string LLidDName = LLidName + "下";

            string RLidDSMPName = RLidDName + "+";
            string LLidDSMPName = LLidDName + "+";
            string BothEyelidSMPName = "両まぶた+";
            string BothEyelidLengthSMPName = "両まぶた先+";

            // The IK goes under 体(上) here, whereas CreateEyeBrowIK uses 顔.
            string CenterName = "体(上)";

            IPXBone HeadBone = PMX.Bone[GetBoneIndex(HeadName, 1)];
            IPXBone EyelidIKBone = PMX.Bone[GetBoneIndex(EyelidIKName, 1)];
            // まぶたIK starts as a clone of 視線IK, the same way 眉IK does in CreateEyeBrowIK.
            IPXBone IKBone = (IPXBone)EyelidIKBone.Clone();
            IPXBone REyeBone = PMX.Bone[GetBoneIndex(REyeName, 1)];
            IPXBone LEyeBone = PMX.Bone[GetBoneIndex(LEyeName, 1)];
            // The upper-lid bones made by CreateEyeLidUBone must exist for these lookups.
            IPXBone RLidUBone = PMX.Bone[GetBoneIndex(RLidUName, 1)];
            IPXBone LLidUBone = PMX.Bone[GetBoneIndex(LLidUName, 1)];

            IPXBone RLidSMPBone = (IPXBone)REyeBone.Clone();
            IPXBone LLidSMPBone = (IPXBone)LEyeBone.Clone();
            IPXBone BAddBone = (IPXBone)REyeBone.Clone();
            IPXBone BLAddBone = (IPXBone)REyeBone.Clone();

            IKBone.Name = IKName;
            RLidSMPBone.Name = RLidSMPName;
            LLidSMPBone.Name = LLidSMPName;
            BAddBone.Name = BothEyelidSMPName;
            BLAddBone.Name = BothEyelidLengthSMPName;

            IKBone.Parent = EyelidIKBone;
            BAddBone.Parent = HeadBone;
            BLAddBone.Parent = BAddBone;
            RLidSMPBone.Parent = HeadBone;
            LLidSMPBone.Parent = HeadBone;
            // The upper-lid bones are moved under their new helpers, so each now follows its own
            // helper.
            RLidUBone.Parent = RLidSMPBone;
            LLidUBone.Parent = LLidSMPBone;
            // The four helpers take the Level value of the right upper-lid bone.
            int BLevel = RLidUBone.Level;
            BAddBone.Level = BLevel;
            BLAddBone.Level = BLevel;
            RLidSMPBone.Level = BLevel;
            LLidSMPBone.Level = BLevel;

            SetNullToBone(IKBone);
            SetToBone(BAddBone, BLAddBone);
            SetNullToBone(BLAddBone);
            // Unlike CreateEyeBrowIK, the side helpers get no position in this method.
            SetToOffset(RLidSMPBone, new PEPlugin.SDX.V3(0, 0, -1));
            SetToOffset(LLidSMPBone, new PEPlugin.SDX.V3(0, 0, -1));

            // Both shared helpers sit on the centre line at right-eye height; 両まぶた先+ is 0.5 along
            // -Z from 両まぶた+, which sets the span of the IK chain.
            BAddBone.Position = new PEPlugin.SDX.V3(0, REyeBone.Position.Y, 0);
            BLAddBone.Position = new PEPlugin.SDX.V3(0, REyeBone.Position.Y, -0.5f);

            SetNullAppend(IKBone);

            SetNullAppend(BAddBone);
            SetNullAppend(BLAddBone);
            // The upper-lid helpers are tied to 両まぶた+ with factor 0.3, the same factor used for
            // the brows.
            SetAppendRotation(RLidSMPBone, BAddBone, 0.3f);
            SetAppendRotation(LLidSMPBone, BAddBone, 0.3f);

            IKBone.IK.Links.Clear();
            // 両まぶた先+ is the target and 両まぶた+ is the only link, with limits only on X, the same
            // setup as 眉IK.
            AddIK(IKBone, BLAddBone, 1, 20);
            AddIKLinkLimit(IKBone, BAddBone, new PEPlugin.SDX.V3(10, 0, 0), new PEPlugin.SDX.V3(-10, 0, 0));

            SetUnseen(BAddBone);
            SetUnseen(BLAddBone);
            SetUnseen(RLidSMPBone);
            SetUnseen(LLidSMPBone);

            SetSeen(IKBone);

            LowerInsertBone(IKBone, EyelidIKBone);
            IPXBone TargetBone;
            // Chooses whichever upper-lid bone comes first in the bone list, so all helpers are
            // placed before both lids.
            if (GetBoneIndex(RLidUName, 1) > GetBoneIndex(LLidUName, 1))
            {
                TargetBone = LLidUBone;
            }
            else
            {
                TargetBone = RLidUBone;
            }
            UpperInsertBone(BAddBone, TargetBone);
            UpperInsertBone(BLAddBone, TargetBone);
            UpperInsertBone(RLidSMPBone, TargetBone);
            UpperInsertBone(LLidSMPBone, TargetBone);

            #endregion
            #region 手抜き作成
            
            // The lower-lid helpers are added only when both lower-lid bones from
            // CreateEyeLidDBone are found; otherwise just the upper part is built.
            if((GetBoneIndex(RLidDName, 0) > 0 && GetBoneIndex(LLidDName, 0) > 0))
            {

                IPXBone RLidDBone = PMX.Bone[GetBoneIndex(RLidDName, 0)];
                IPXBone LLidDBone = PMX.Bone[GetBoneIndex(LLidDName, 0)];
                IPXBone RlidEXBone = (IPXBone)REyeBone.Clone();
                IPXBone LlidEXBone = (IPXBone)LEyeBone.Clone();
            
                RlidEXBone.Name = RLidDSMPName;
                LlidEXBone.Name = LLidDSMPName;
                RlidEXBone.Parent = HeadBone;
                LlidEXBone.Parent = HeadBone;
                // Each lower-lid bone gets its own hidden parent, which is cloned from the
                // matching eye bone.
                RLidDBone.Parent = RlidEXBone;
                LLidDBone.Parent = LlidEXBone;
                RlidEXBone.Level = BLevel;
                LlidEXBone.Level = BLevel;
                SetToOffset(RlidEXBone, new PEPlugin.SDX.V3(0, 0, -1));
                SetToOffset(LlidEXBone, new PEPlugin.SDX.V3(0, 0, -1));

                // The lower-lid helpers are tied to the same 両まぶた+ with factor 0.2, so they
                // receive less than the 0.3 given to the upper lids.
                SetAppendRotation(RlidEXBone, BAddBone, 0.2f);
                SetAppendRotation(LlidEXBone, BAddBone, 0.2f);

                

                SetUnseen(RlidEXBone);
                SetUnseen(LlidEXBone);

                // Inserted above the same target as the upper helpers, after them.
                UpperInsertBone(RlidEXBone, TargetBone);
                UpperInsertBone(LlidEXBone, TargetBone);
            }
            
            #endregion

            // Registers まぶたIK through AddBoneFrameItem with 体(上) as the first argument.
            AddBoneFrameItem(CenterName, IKName);
        }
        //---------------------------------------
    }
}
