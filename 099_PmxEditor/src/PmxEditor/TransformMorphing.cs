/*
 * Turns per-morph weights of a PMX model into accumulated offsets for vertices, UV channels,
 * bones, materials and rigid-body impulses, then writes them back into vertex lists and bone data.
 * SetPMX sizes every buffer from the model and builds lookup tables that map a vertex index to a
 * compact slot in the vertex and UV offset arrays. Callers store weights with UpdateMorphValue,
 * call Transform to clear the buffers and add up every morph's share, then apply the results with
 * UpdateVertex and UpdateBone. Flip morphs run in a first pass that rewrites MorphValue entries,
 * so the second pass reads the weights they chose. Group morphs pass scaled weights on to their
 * child morphs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PmxLib;
using SlimDX;

namespace PmxEditor
{
    /// <summary>
    /// Holds one model's offset buffers. SetPMX replaces all of them together, and Clear resets
    /// them at the start of each Transform, except MorphValue, which persists between frames.
    /// </summary>
    class TransformMorphing
    {
        public PmxLib.Pmx Pmx { get; private set; }//PMX
        /// <summary>
        /// One weight per morph, indexed like Pmx.MorphList. Clear leaves it alone, so weights
        /// persist until UpdateMorphValue, ClearMorphValue, a flip morph or SetPMX changes them.
        /// </summary>
        public float[] MorphValue { get; private set; }
        public VertexOffsetData[] VertexOffset { get; private set; }//vertex offset val buffer
        /// <summary>
        /// Entries below zero mark vertices with no slot, and the update code skips them.
        /// </summary>
        public int[] VertexToOffsetTable { get; private set; }//vertexIndex to offsetData index buffer

        public UVMorphOffset UVOffset { get; private set; }//uv offset val buffer

        public SlimDX.Vector3[] TranslateOffset { get; private set; }//translate buffer
        /// <summary>
        /// Identity after Clear. Morph rotations are multiplied in rather than added.
        /// </summary>
        public SlimDX.Quaternion[] RotateOffset { get; private set; }//rotate buffer
        /// <summary>
        /// Set only once a bone offset entry has been applied in the current Transform.
        /// </summary>
        public bool IsTransformedBone { get; private set; }//bone is transformd?

        /// <summary>
        /// One entry per material, reset by Clear to the neutral data for multiplication; material
        /// offsets with OpType.Mul are multiplied into it.
        /// </summary>
        public PmxLib.PmxMaterialMorph.MorphData[] MaterialMulOffset { get; private set; }//乗算
        public PmxLib.PmxMaterialMorph.MorphData[] MaterialAddOffset { get; private set; }//加算
        public bool IsTransformedMaterial { get; private set; }
        
        /// <summary>
        /// One entry per rigid body in Pmx.BodyList, indexed by the impulse offset's Index.
        /// </summary>
        public ImpulseInfo[] ImpulseOffset { get; private set; }


        /// <summary>
        /// Per-kind morph counts, rebuilt on each SetPMX.
        /// </summary>
        public Description Desc { get; private set; }

        /// <summary>
        /// Throws when PmxEditorLibClass.IsLocked reports true. Only MorphValue is allocated, as an
        /// empty array, so SetPMX must run before Transform or Clear, which read the other buffers.
        /// </summary>
        public TransformMorphing()
        {
            if (PmxEditorLibClass.IsLocked()) throw new Exception("");

            MorphValue = new float[0];
        }
        /// <summary>
        /// Same lock check, then builds every buffer from the given model.
        /// </summary>
        public TransformMorphing(PmxLib.Pmx pmx)
        {
            if (PmxEditorLibClass.IsLocked()) throw new Exception("");

            SetPMX(pmx);
        }

        /// <summary>
        /// Replaces the model and rebuilds every buffer to its sizes. All weights return to zero
        /// because MorphValue is reallocated. The bone and material arrays start with default
        /// values, not cleared ones, so Transform's leading Clear call is what gives them identity
        /// rotations and neutral material data.
        /// </summary>
        public void SetPMX(PmxLib.Pmx pmx)
        {
            Pmx = null;

            Pmx = pmx;

            CreateVertexOffset(pmx);

            CreateUVOffset(pmx);

            TranslateOffset = new SlimDX.Vector3[pmx.BoneList.Count];
            RotateOffset = new SlimDX.Quaternion[pmx.BoneList.Count];

            MaterialMulOffset = new PmxLib.PmxMaterialMorph.MorphData[pmx.MaterialList.Count];
            MaterialAddOffset = new PmxLib.PmxMaterialMorph.MorphData[pmx.MaterialList.Count];

            MorphValue = new float[pmx.MorphList.Count];

            // Impulse slots follow BodyList order, so an impulse offset's Index is a rigid-body
            // index.
            ImpulseOffset = new ImpulseInfo[pmx.BodyList.Count];
            //------------------------------------------------------
            //update impulse zero flag.
            foreach (var morph in pmx.MorphList)
            {
                // Refreshes each impulse offset's ZeroFlag once here. UpdateOffset_Impulse reads
                // that flag on every Transform without recomputing it.
                if (morph.IsImpulse == false) continue;

                foreach (var offset in morph.OffsetList)
                {
                    PmxLib.PmxImpulseMorph imp = offset as PmxLib.PmxImpulseMorph;
                    if (imp == null) continue;

                    imp.UpdateZeroFlag();
                }
            }

            Desc = new Description(pmx);
        }
        private void CreateVertexOffset(PmxLib.Pmx pmx)
        {
            // VertexToOffsetTable is built from the VertexOffset array created just before it, so
            // these two calls must stay in this order.
            VertexOffset = VertexOffsetData.CreateVertexOffsets(pmx);
            VertexToOffsetTable = VertexOffsetData.CreateIndexConvertTable(pmx, this.VertexOffset);
        }
        private void CreateUVOffset(PmxLib.Pmx pmx)
        {
            UVOffset = new UVMorphOffset(pmx);
        }

        /// <summary>
        /// reset value each frame(morph calcurate)
        /// </summary>
        public void Clear()
        {
            //VertexOffsetのクリア
            for (int i = 0; i < this.VertexOffset.Length; i++)
            {
                // Slots are reset rather than reallocated, so the index tables built in SetPMX
                // stay valid across frames.
                this.VertexOffset[i].OffsetClear();
            }

            //UVオフセットのクリア
            this.UVOffset.OffsetClear();

            //ボーンオフセットのクリア
            for (int i = 0; i < this.TranslateOffset.Length; i++)
            {
                // Array elements of value types are changed in place here. RotateOffset shares the
                // bone count, so one loop resets both arrays.
                this.TranslateOffset[i].X = 0;
                this.TranslateOffset[i].Y = 0;
                this.TranslateOffset[i].Z = 0;

                this.RotateOffset[i].X = 0;
                this.RotateOffset[i].Y = 0;
                this.RotateOffset[i].Z = 0;
                // W = 1 with zero X, Y and Z is the identity quaternion, which UpdateOffset_Bone
                // multiplies onto.
                this.RotateOffset[i].W = 1;
            }
            IsTransformedBone = false;

            //---

            for (int i = 0; i < this.MaterialMulOffset.Length; i++) MaterialMulOffset[i].Clear(PmxLib.PmxMaterialMorph.OpType.Mul);
            // The Mul and Add buffers are cleared to different neutral data, each matching the
            // operation later applied to it.
            for (int i = 0; i < this.MaterialAddOffset.Length; i++) MaterialAddOffset[i].Clear(PmxLib.PmxMaterialMorph.OpType.Add);
            this.IsTransformedMaterial = false;

            //---
            for (int i = 0; i < ImpulseOffset.Length; i++) ImpulseOffset[i].Clear();
        }

        /// <summary>
        /// Copies weights index by index up to the shorter of the two arrays, ignoring extra
        /// entries on either side. With extTable, an index whose entry maps to 0 keeps its current
        /// weight, while missing keys and any other value are copied. For extTable {2:0, 3:1},
        /// index 2 is skipped and indices 0, 1, 3 and beyond are copied.
        /// </summary>
        public void UpdateMorphValue(float[] val, Dictionary<int, int> extTable = null)
        {
            int len = Math.Min(this.MorphValue.Length, val.Length);
            for (int i = 0; i < len; i++)
            {
                if ((extTable == null) || (extTable.ContainsKey(i) == false) || (extTable[i] != 0)) MorphValue[i] = val[i];
            }
        }
        /// <summary>
        /// Zeroes the weights in place, keeping the array length set by SetPMX.
        /// </summary>
        public void ClearMorphValue()
        {
            for (int i = 0; i < MorphValue.Length; i++) MorphValue[i] = 0;
        }

        /// <summary>
        /// offset transform.
        /// </summary>
        public void Transform()
        {
            //reset
            this.Clear();

            #region flip change method
            int maxMorph = this.Pmx.MorphList.Count;
            if ((this.Pmx == null) || (maxMorph <= 0)) return;

            // Bounds both loops by the shorter of MorphValue and the model's morph list.
            int max = Math.Min(this.MorphValue.Length, maxMorph);

            // The flip pass must finish before the accumulation loop below. It writes into
            // MorphValue, and the second loop then reads those values for every index, whatever
            // their position.
            for (int i = 0; i < max; i++)
            {
                float val = this.MorphValue[i];

                PmxMorph morph = this.Pmx.MorphList[i];
                // The flip's own weight decides which target's MorphValue it overwrites.
                if (morph.IsFlip) UpdateOffset_Flip(morph, val);

                if (morph.IsGroup == false) continue;
                else
                {
                    // A group's direct flip children are evaluated with the group's weight times
                    // the child's ratio. For example, group weight 0.5 and ratio 0.6 drive the
                    // flip at 0.3. Flips nested deeper than one level are not reached.
                    for (int j = 0; j < morph.OffsetList.Count; j++)
                    {
                        PmxGroupMorph gm = morph.OffsetList[j] as PmxGroupMorph;
                        if (gm == null) continue;

                        int index = gm.Index;

                        if (PmxLib.CP.InRange(this.Pmx.MorphList, index) == false) continue;

                        PmxMorph m = this.Pmx.MorphList[index];
                        if (m.IsFlip) UpdateOffset_Flip(m, val * gm.Ratio);
                    }
                }
            }
            #endregion

            // Each morph is dispatched by the first kind flag it matches in this else-if order.
            // Flip morphs have no branch here, because their effect was already applied through
            // MorphValue.
            for (int i = 0; i < max; i++)
            {
                float val = this.MorphValue[i];

                PmxMorph morph = this.Pmx.MorphList[i];
                if (morph.IsVertex) UpdateOffset_Vertex(morph, val);
                else if (morph.IsUV)
                {
                    // UV morphs with zero weight skip the call, and UpdateOffset_UV also returns
                    // on zero.
                    if (val != 0) UpdateOffset_UV(morph, val);
                }
                else if (morph.IsBone) UpdateOffset_Bone(morph, val);
                else if (morph.IsImpulse) UpdateOffset_Impulse(morph, val);
                else if (morph.IsMaterial) UpdateOffset_Material(morph, val);
                else if (morph.IsGroup) UpdateOffset_Group(morph, val);//グループ
            }
        }
        /// <summary>
        /// Adds val times each vertex offset into that vertex's slot, found through
        /// VertexToOffsetTable. A zero weight returns at once, and weight 1 takes a loop without
        /// the multiply that gives the same sums. Several morphs touching one vertex add up: offset
        /// (0,1,0) at weight 0.5 and offset (1,0,0) at weight 1 leave (1,0.5,0).
        /// </summary>
        private void UpdateOffset_Vertex(PmxMorph morph, float val)
        {
            if (val == 0) return;

            if (val == 1)
            {
                for (int j = 0; j < morph.OffsetList.Count; j++)
                {
                    PmxVertexMorph voff = morph.OffsetList[j] as PmxVertexMorph;
                    if (voff == null) continue;

                    int vIndex = voff.Index;
                    if (this.VertexToOffsetTable[vIndex] >= 0) this.VertexOffset[this.VertexToOffsetTable[vIndex]].Offset += voff.Offset;
                }
            }
            else
            {
                for (int j = 0; j < morph.OffsetList.Count; j++)
                {
                    PmxVertexMorph voff = morph.OffsetList[j] as PmxVertexMorph;
                    if (voff == null) continue;

                    int vIndex = voff.Index;
                    if (this.VertexToOffsetTable[vIndex] >= 0) this.VertexOffset[this.VertexToOffsetTable[vIndex]].Offset += val * voff.Offset;
                }
            }
        }
        /// <summary>
        /// Picks one of five channels from morph.Kind: the plain UV channel or one of UVA1 to UVA4.
        /// Any other kind returns untouched. Each channel has its own vertex-to-slot table, and a
        /// negative slot skips the offset. As with vertices, the weight-1 loops only skip the
        /// multiply.
        /// </summary>
        private void UpdateOffset_UV(PmxMorph morph, float val)
        {
            if (val == 0) return;

            switch (morph.Kind)
            {
                default: return;

                case PmxMorph.OffsetKind.UVMorph:
                    if (val == 1)
                    {
                        for (int j = 0; j < morph.OffsetList.Count; j++)
                        {
                            PmxUVMorph uvMorph = morph.OffsetList[j] as PmxUVMorph;
                            if (uvMorph == null) continue;

                            int uvIndex = this.UVOffset.UVToTable[uvMorph.Index];
                            if (uvIndex < 0) continue;

                            this.UVOffset.UV[uvIndex].Offset += uvMorph.Offset;
                        }
                    }
                    else
                    {
                        for (int j = 0; j < morph.OffsetList.Count; j++)
                        {
                            PmxUVMorph uvMorph = morph.OffsetList[j] as PmxUVMorph;
                            if (uvMorph == null) continue;

                            int uvIndex = this.UVOffset.UVToTable[uvMorph.Index];
                            if (uvIndex < 0) continue;
                            this.UVOffset.UV[uvIndex].Offset += val * uvMorph.Offset;
                        }
                    }
                    return;

                case PmxMorph.OffsetKind.UVAMorph1:
                    if (val == 1)
                    {
                        for (int j = 0; j < morph.OffsetList.Count; j++)
                        {
                            PmxUVMorph uvMorph = morph.OffsetList[j] as PmxUVMorph;
                            if (uvMorph == null) continue;

                            int uvIndex = this.UVOffset.UVA1ToTable[uvMorph.Index];
                            if (uvIndex < 0) continue;

                            this.UVOffset.UVA1[uvIndex].Offset += uvMorph.Offset;
                        }
                    }
                    else
                    {
                        for (int j = 0; j < morph.OffsetList.Count; j++)
                        {
                            PmxUVMorph uvMorph = morph.OffsetList[j] as PmxUVMorph;
                            if (uvMorph == null) continue;

                            int uvIndex = this.UVOffset.UVA1ToTable[uvMorph.Index];
                            if (uvIndex < 0) continue;

                            this.UVOffset.UVA1[uvIndex].Offset += val * uvMorph.Offset;
                        }
                    }
                    return;

                case PmxMorph.OffsetKind.UVAMorph2:
                    if (val == 1)
                    {
                        for (int j = 0; j < morph.OffsetList.Count; j++)
                        {
                            PmxUVMorph uvMorph = morph.OffsetList[j] as PmxUVMorph;
                            if (uvMorph == null) continue;

                            int uvIndex = this.UVOffset.UVA2ToTable[uvMorph.Index];
                            if (uvIndex < 0) continue;

                            this.UVOffset.UVA2[uvIndex].Offset += uvMorph.Offset;
                        }
                    }
                    else
                    {
                        for (int j = 0; j < morph.OffsetList.Count; j++)
                        {
                            PmxUVMorph uvMorph = morph.OffsetList[j] as PmxUVMorph;
                            if (uvMorph == null) continue;

                            int uvIndex = this.UVOffset.UVA2ToTable[uvMorph.Index];
                            if (uvIndex < 0) continue;

                            this.UVOffset.UVA2[uvIndex].Offset += val * uvMorph.Offset;
                        }
                    }
                    return;

                case PmxMorph.OffsetKind.UVAMorph3:
                    if (val == 1)
                    {
                        for (int j = 0; j < morph.OffsetList.Count; j++)
                        {
                            PmxUVMorph uvMorph = morph.OffsetList[j] as PmxUVMorph;
                            if (uvMorph == null) continue;

                            int uvIndex = this.UVOffset.UVA3ToTable[uvMorph.Index];
                            if (uvIndex < 0) continue;

                            this.UVOffset.UVA3[uvIndex].Offset += uvMorph.Offset;
                        }
                    }
                    else
                    {
                        for (int j = 0; j < morph.OffsetList.Count; j++)
                        {
                            PmxUVMorph uvMorph = morph.OffsetList[j] as PmxUVMorph;
                            if (uvMorph == null) continue;

                            int uvIndex = this.UVOffset.UVA3ToTable[uvMorph.Index];
                            if (uvIndex < 0) continue;

                            this.UVOffset.UVA3[uvIndex].Offset += val * uvMorph.Offset;
                        }
                    }
                    return;

                case PmxMorph.OffsetKind.UVAMorph4:
                    if (val == 1)
                    {
                        for (int j = 0; j < morph.OffsetList.Count; j++)
                        {
                            PmxUVMorph uvMorph = morph.OffsetList[j] as PmxUVMorph;
                            if (uvMorph == null) continue;

                            int uvIndex = this.UVOffset.UVA4ToTable[uvMorph.Index];
                            if (uvIndex < 0) continue;

                            this.UVOffset.UVA4[uvIndex].Offset += uvMorph.Offset;
                        }
                    }
                    else
                    {
                        for (int j = 0; j < morph.OffsetList.Count; j++)
                        {
                            PmxUVMorph uvMorph = morph.OffsetList[j] as PmxUVMorph;
                            if (uvMorph == null) continue;

                            int uvIndex = this.UVOffset.UVA4ToTable[uvMorph.Index];
                            if (uvIndex < 0) continue;

                            this.UVOffset.UVA4[uvIndex].Offset += val * uvMorph.Offset;
                        }
                    }
                    return;
            }
        }
        /// <summary>
        /// Translation adds val times the morph translation. Rotation composes by quaternion
        /// product onto the bone's running rotation. For a partial weight, the rotation is first
        /// slerped from identity by val and the product is renormalized, so a 90-degree turn at 0.5
        /// adds 45 degrees. Any applied entry marks IsTransformedBone.
        /// </summary>
        private void UpdateOffset_Bone(PmxMorph morph, float val)
        {
            if (val == 0) return;

            if (val == 1)
            {
                for (int j = 0; j < morph.OffsetList.Count; j++)
                {
                    PmxBoneMorph boff = morph.OffsetList[j] as PmxBoneMorph;
                    if (boff == null) continue;

                    this.TranslateOffset[boff.Index] += boff.Translation;
                    // Quaternion products depend on order: the rotation from earlier morphs is on
                    // the left and this entry's is on the right.
                    this.RotateOffset[boff.Index] = this.RotateOffset[boff.Index] * boff.Rotaion;

                    this.IsTransformedBone = true;
                }
            }
            else
            {
                for (int j = 0; j < morph.OffsetList.Count; j++)
                {
                    PmxBoneMorph boff = morph.OffsetList[j] as PmxBoneMorph;
                    if (boff == null) continue;

                    this.TranslateOffset[boff.Index] += val * boff.Translation;

                    this.RotateOffset[boff.Index] = Quaternion.Normalize(
                        this.RotateOffset[boff.Index] *
                        Quaternion.Slerp(
                        Quaternion.Identity, boff.Rotaion, val)
                        );

                    this.IsTransformedBone = true;
                }
            }
        }
        /// <summary>
        /// A zero weight only raises IsTransformedMaterial. Otherwise each material offset is
        /// blended by val through MorphData.Inter, from the neutral data of its operation toward
        /// its own data, then multiplied or added into the matching buffer. Index -1 applies the
        /// blended data to every material; other out-of-range indices leave the buffers unchanged.
        /// </summary>
        private void UpdateOffset_Material(PmxMorph morph, float val)
        {
            if (val == 0)
            {
                IsTransformedMaterial = true;
                return;
            }

            // A local delegate, so both operations share the val captured from this call.
            Action<PmxMaterialMorph> Op = delegate(PmxMaterialMorph dm)
            {
                switch (dm.Op)
                {
                    case PmxMaterialMorph.OpType.Mul:
                        {
                            PmxMaterialMorph.MorphData defData = new PmxMaterialMorph.MorphData();
                            defData.Clear(PmxMaterialMorph.OpType.Mul);

                            var wData = PmxMaterialMorph.MorphData.Inter(defData, dm.Data, val);

                            if (dm.Index == -1)
                            {
                                for (int i = 0; i < this.MaterialMulOffset.Length; i++)
                                {
                                    this.MaterialMulOffset[i].Mul(wData);
                                }
                                IsTransformedMaterial = true;
                            }
                            else if (CP.InRange(this.MaterialMulOffset, dm.Index))
                            {
                                this.MaterialMulOffset[dm.Index].Mul(wData);
                                IsTransformedMaterial = true;
                            }
                        }
                        break;
                    case PmxMaterialMorph.OpType.Add:
                        {
                            PmxMaterialMorph.MorphData defData = new PmxMaterialMorph.MorphData();
                            defData.Clear(PmxMaterialMorph.OpType.Add);

                            var wData = PmxMaterialMorph.MorphData.Inter(defData, dm.Data, val);

                            if (dm.Index == -1)
                            {
                                for (int i = 0; i < this.MaterialAddOffset.Length; i++)
                                {
                                    this.MaterialAddOffset[i].Add(wData);
                                }
                                IsTransformedMaterial = true;
                            }
                            else if (CP.InRange(this.MaterialAddOffset, dm.Index))
                            {
                                this.MaterialAddOffset[dm.Index].Add(wData);
                                IsTransformedMaterial = true;
                            }
                        }
                        break;
                }
                // Raised for every material offset that reaches this point, whatever its Op or
                // Index.
                this.IsTransformedMaterial = true;
            };

            for (int i = 0; i < morph.OffsetList.Count; i++)
            {
                PmxMaterialMorph dm = morph.OffsetList[i] as PmxMaterialMorph;
                if (dm == null) continue;

                Op(dm);
            }
        }
        /// <summary>
        /// Passes val times each child's Ratio to the child's own update, so weight 0.5 with ratio
        /// 0.8 drives the child at 0.4. Children that are groups or flips have no branch here, and
        /// out-of-range indices are skipped, so nesting stops at one level. Because contributions
        /// add up, a child also driven by its own weight receives both.
        /// </summary>
        private void UpdateOffset_Group(PmxMorph morph, float val)
        {
            for (int j = 0; j < morph.OffsetList.Count; j++)
            {
                PmxGroupMorph gm = morph.OffsetList[j] as PmxGroupMorph;
                if (gm == null) continue;

                int index = gm.Index;

                if (PmxLib.CP.InRange(this.Pmx.MorphList, index) == false) continue;//インデックス不正

                PmxMorph targetMorph = this.Pmx.MorphList[index];
                if (targetMorph.IsVertex) this.UpdateOffset_Vertex(targetMorph, val * gm.Ratio);//頂点
                else if (targetMorph.IsUV) this.UpdateOffset_UV(targetMorph, val * gm.Ratio);
                else if (targetMorph.IsBone) this.UpdateOffset_Bone(targetMorph, val * gm.Ratio);//ボーン
                else if (targetMorph.IsImpulse) this.UpdateOffset_Impulse(targetMorph, val * gm.Ratio);//impulse
                else if (targetMorph.IsMaterial) this.UpdateOffset_Material(targetMorph, val * gm.Ratio);//材質
            }
        }

        /// <summary>
        /// Selects one offset from the weight: result = (int)((Count + 1) * val) - 1, forced to -1
        /// at or below 0 and to Count - 1 at or above 1. With 3 offsets, val 0.2 gives (int)0.8 - 1
        /// = -1, which selects nothing; val 0.5 gives 2 - 1 = 1; val 0.9 gives 3 - 1 = 2. The
        /// chosen group offset's Ratio overwrites MorphValue at its target index, which drives that
        /// morph in the accumulation pass and stays there afterwards.
        /// </summary>
        private void UpdateOffset_Flip(PmxMorph morph, float val)
        {
            if (morph.OffsetList.Count <= 0) return;

            var result = (int)((morph.OffsetList.Count + 1) * val);

            --result;
            if (val <= 0)
            {
                result = -1;
            }
            else if (val >= 1)
            {
                result = morph.OffsetList.Count - 1;
            }
    
            if(PmxLib.CP.InRange(morph.OffsetList, result))
            {
                PmxGroupMorph groff = morph.OffsetList[result] as PmxGroupMorph;
                if ((groff != null) && (PmxLib.CP.InRange(this.MorphValue, groff.Index)))
                {
                    this.MorphValue[groff.Index] = groff.Ratio;
                }
            }
        }           
        /// <summary>
        /// Adds val-scaled velocity and torque into the body's entry: into the local pair when the
        /// offset is Local, otherwise into the global pair. Offsets whose ZeroFlag is set add
        /// nothing but set ClearForce, which stays true for the rest of this Transform once set.
        /// Every in-range offset marks its body as Enable, whatever its values.
        /// </summary>
        private void UpdateOffset_Impulse(PmxMorph morph, float val)
        {
            if (val == 0) return;

            if (val == 1)
            {
                for (int i = 0; i < morph.OffsetList.Count; i++)
                {
                    PmxImpulseMorph imp = morph.OffsetList[i] as PmxImpulseMorph;
                    if (imp == null) continue;

                    if (PmxLib.CP.InRange(this.ImpulseOffset, imp.Index) == false) continue;

                    if (!imp.ZeroFlag)
                    {
                        if(imp.Local)
                        {
                            this.ImpulseOffset[imp.Index].LocalImpulse += imp.Velocity;
                            this.ImpulseOffset[imp.Index].LocalTorque += imp.Torque;
                        }
                        else
                        {
                            this.ImpulseOffset[imp.Index].Impulse += imp.Velocity;
                            this.ImpulseOffset[imp.Index].Torque += imp.Torque;
                        }
                    } 
                
                    this.ImpulseOffset[imp.Index].ClearForce = this.ImpulseOffset[imp.Index].ClearForce || imp.ZeroFlag;
                    this.ImpulseOffset[imp.Index].Enable = true;
                }
            }
            else
            {
                for (int i = 0; i < morph.OffsetList.Count; i++)
                {
                    PmxImpulseMorph imp = morph.OffsetList[i] as PmxImpulseMorph;
                    if (imp == null) continue;

                    if (PmxLib.CP.InRange(this.ImpulseOffset, imp.Index) == false) continue;

                    if (!imp.ZeroFlag)
                    {
                        if (imp.Local)
                        {
                            this.ImpulseOffset[imp.Index].LocalImpulse += val * imp.Velocity;
                            this.ImpulseOffset[imp.Index].LocalTorque += val * imp.Torque;
                        }
                        else
                        {
                            this.ImpulseOffset[imp.Index].Impulse += val * imp.Velocity;
                            this.ImpulseOffset[imp.Index].Torque += val * imp.Torque;
                        }
                    }

                    this.ImpulseOffset[imp.Index].ClearForce = this.ImpulseOffset[imp.Index].ClearForce || imp.ZeroFlag;
                    this.ImpulseOffset[imp.Index].Enable = true;
                }
            }
        }

        /// <summary>
        /// Rebuilds each morphed vertex from orgList plus its accumulated offset, so repeated calls
        /// do not compound. Vertices without a slot are not written. Both lists must be indexed the
        /// same way, since one index reads both. onlyVertex stops after positions. Plain UV offsets
        /// change only X and Y, while UVA1 to UVA4 write whole entries 0 to 3 of the UVA array.
        /// </summary>
        public void UpdateVertex(List<PmxVertex> vertexList, List<PmxVertex> orgList, bool onlyVertex = false)
        {
            for (int i = 0; i < this.VertexOffset.Length; i++)
            {
                // target is the vertex index stored in the slot, the same index used for both
                // lists.
                int target = this.VertexOffset[i].Index;
                vertexList[target].Position = orgList[target].Position + this.VertexOffset[i].Offset;
            }

            if (onlyVertex) return;

            for (int i = 0; i < this.UVOffset.UV.Length; i++)
            {
                vertexList[this.UVOffset.UV[i].Index].UV.X = orgList[this.UVOffset.UV[i].Index].UV.X + this.UVOffset.UV[i].Offset.X;
                vertexList[this.UVOffset.UV[i].Index].UV.Y = orgList[this.UVOffset.UV[i].Index].UV.Y + this.UVOffset.UV[i].Offset.Y;
            }
            for (int i = 0; i < this.UVOffset.UVA1.Length; i++)
            {
                int index = this.UVOffset.UVA1[i].Index;
                vertexList[index].UVA[0] = orgList[index].UVA[0] + this.UVOffset.UVA1[i].Offset;
            }
            for (int i = 0; i < this.UVOffset.UVA2.Length; i++)
            {
                int index = this.UVOffset.UVA2[i].Index;
                vertexList[index].UVA[1] = orgList[index].UVA[1] + this.UVOffset.UVA2[i].Offset;
            }
            for (int i = 0; i < this.UVOffset.UVA3.Length; i++)
            {
                int index = this.UVOffset.UVA3[i].Index;
                vertexList[index].UVA[2] = orgList[index].UVA[2] + this.UVOffset.UVA3[i].Offset;
            }
            for (int i = 0; i < this.UVOffset.UVA4.Length; i++)
            {
                int index = this.UVOffset.UVA4[i].Index;
                vertexList[index].UVA[3] = orgList[index].UVA[3] + this.UVOffset.UVA4[i].Offset;
            }
        }
        /// <summary>
        /// Copies morph translation and rotation for indices up to the shorter of the two arrays;
        /// bones beyond that keep their previous values. Call it after Transform so the buffers
        /// hold this frame's sums.
        /// </summary>
        public void UpdateBone(TransformBoneData[] bone)
        {
            int max = Math.Min(bone.Length, this.TranslateOffset.Length);
            for (int i = 0; i < max; i++)
            {
                bone[i].MorphTranslation = this.TranslateOffset[i];
                bone[i].MorphRotation = this.RotateOffset[i];
            }
        }

        #region 構造体類
        /// <summary>
        /// Keeps one slot array and one vertex-to-slot table per channel. The plain UV channel and
        /// the four UVA channels are built and cleared independently.
        /// </summary>
        public class UVMorphOffset
        {
            public UVOffsetData[] UV { get; set; }//u_v
            public int[] UVToTable { get; set; }
            public UVOffsetData[] UVA1 { get; set; }
            public UVOffsetData[] UVA2 { get; set; }
            public UVOffsetData[] UVA3 { get; set; }
            public UVOffsetData[] UVA4 { get; set; }

            public int[] UVA1ToTable { get; set; }
            public int[] UVA2ToTable { get; set; }
            public int[] UVA3ToTable { get; set; }
            public int[] UVA4ToTable { get; set; }
            /// <summary>
            /// Starts with empty arrays, so clearing and the update loops do nothing before
            /// CreateTable runs.
            /// </summary>
            public UVMorphOffset()
            {
                UV = new UVOffsetData[0];
                UVA1 = new UVOffsetData[0];
                UVA2 = new UVOffsetData[0];
                UVA3 = new UVOffsetData[0];
                UVA4 = new UVOffsetData[0];
                UVToTable = new int[0];
                UVA1ToTable = new int[0];
                UVA2ToTable = new int[0];
                UVA3ToTable = new int[0];
                UVA4ToTable = new int[0];
            }
            public UVMorphOffset(Pmx pmx) : this()
            {
                CreateTable(pmx);
            }
            /// <summary>
            /// Each table is built from the slot array created just before it, so each pair of
            /// calls must stay in this order.
            /// </summary>
            public void CreateTable(Pmx pmx)
            {
                UV = UVOffsetData.CreateUVOffsets(pmx, PmxMorph.OffsetKind.UVMorph);
                UVToTable = UVOffsetData.CreateIndexConvertTable(pmx, UV);
                UVA1 = UVOffsetData.CreateUVOffsets(pmx, PmxMorph.OffsetKind.UVAMorph1);
                UVA1ToTable = UVOffsetData.CreateIndexConvertTable(pmx, UVA1);
                UVA2 = UVOffsetData.CreateUVOffsets(pmx, PmxMorph.OffsetKind.UVAMorph2);
                UVA2ToTable = UVOffsetData.CreateIndexConvertTable(pmx, UVA2);
                UVA3 = UVOffsetData.CreateUVOffsets(pmx, PmxMorph.OffsetKind.UVAMorph3);
                UVA3ToTable = UVOffsetData.CreateIndexConvertTable(pmx, UVA3);
                UVA4 = UVOffsetData.CreateUVOffsets(pmx, PmxMorph.OffsetKind.UVAMorph4);
                UVA4ToTable = UVOffsetData.CreateIndexConvertTable(pmx, UVA4);
            }

            public void OffsetClear()
            {
                for (int i = 0; i < UV.Length; i++)
                {
                    UV[i].OffsetClear();
                }
                for (int i = 0; i < UVA1.Length; i++)
                {
                    UVA1[i].OffsetClear();
                }
                for (int i = 0; i < UVA2.Length; i++)
                {
                    UVA2[i].OffsetClear();
                }
                for (int i = 0; i < UVA3.Length; i++)
                {
                    UVA3[i].OffsetClear();
                }
                for (int i = 0; i < UVA4.Length; i++)
                {
                    UVA4[i].OffsetClear();
                }
            }
        }
        /// <summary>
        /// Per-body impulse accumulator for one Transform. As a struct it lives inside the
        /// ImpulseOffset array, and the update code changes its fields through the array index.
        /// </summary>
        public struct ImpulseInfo
        {
            public bool Enable;
            /// <summary>
            /// Set when an offset with ZeroFlag set was applied to this body.
            /// </summary>
            public bool ClearForce;
            public Vector3 Impulse;
            public Vector3 Torque;
            public Vector3 LocalImpulse;
            public Vector3 LocalTorque;

            public void Clear()
            {
                Enable = false;
                ClearForce = false;
                Impulse = Vector3.Zero;
                Torque = Vector3.Zero;
                LocalImpulse = Vector3.Zero;
                LocalTorque = Vector3.Zero;
            }
        }
        /// <summary>
        /// Counts morphs by kind once, at construction. Each flag is tested separately, so the
        /// counts are independent tallies over the same list.
        /// </summary>
        public class Description
        {
            //-------------------
            public int MrophCount { get; private set; }
            public int VertexMrophCount { get; private set; }
            public int UVMrophCount { get; private set; }
            public int BoneMrophCount { get; private set; }
            public int MaterialMrophCount { get; private set; }
            public int GroupMrophCount { get; private set; }
            public int FlipMrophCount { get; private set; }
            public int ImpulseMrophCount { get; private set; }

            public Description(Pmx pmx)
            {
                // The total list length, taken before any kind checks.
                MrophCount = pmx.MorphList.Count;

                VertexMrophCount = 0;
                UVMrophCount = 0;
                BoneMrophCount = 0;
                MaterialMrophCount = 0;
                GroupMrophCount = 0;
                FlipMrophCount = 0;
                ImpulseMrophCount = 0;

                var oklist = pmx.MorphList;
                foreach (var m in oklist)
                {
                    if (m.IsVertex) ++VertexMrophCount;
                    if (m.IsUV) ++UVMrophCount;
                    if (m.IsBone) ++BoneMrophCount;
                    if (m.IsMaterial) ++MaterialMrophCount;
                    if (m.IsGroup) ++GroupMrophCount;
                    if (m.IsFlip) ++FlipMrophCount;
                    if (m.IsImpulse) ++ImpulseMrophCount;
                }
            }
        }        
        #endregion
    }
}
