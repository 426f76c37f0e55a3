/*
 * Connects the buttons, combo boxes, check boxes and text boxes of the vertex, face, bone, IK,
 * morph, joint and soft-body panels to handlers that edit the loaded model held in m_pmx. Most
 * handlers follow the same path: read the selection through GetSelectedIndices, return early when
 * nothing usable is selected, record an undo entry with UndoManager, change the model lists, then
 * call ReSelectListCtrl and request a view refresh. Faces are stored as three consecutive vertex
 * indices in FaceList, so a face row number is multiplied by 3 to reach its entries. Every handler
 * catches and discards all exceptions, so a failing edit keeps whatever changes were made before
 * the failure and shows no error. SetEvent_EditCtrl attaches handlers with +=, so calling it more
 * than once would make each control run its handler several times.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using PmxLib;
using SlimDX;
using PEPlugin.SDX;

namespace PmxEditor
{
    /// <summary>
    /// モデル編集
    /// </summary>
    partial class PmxForm
    {
        /// <summary>
        /// EditCtrlとPmxForm各イベントを紐付け
        /// </summary>
        void SetEvent_EditCtrl()
        {
            //----------------------------------------------------
            // 頂点

            //重み正規化 btnVertex_NormalizeWeight
            btnVertex_NormalizeWeight.Click += (sender, e) => {
                // Normalizes the bone weights of the vertices selected in lstVertex. The mode
                // comes from the MenuItem_Vertex_Normalize_WeightSum menu check and is passed
                // unchanged to NormalizeWeight for every vertex.
                try
                {
                    //頂点ソート
                    int[] ixs = GetSelectedIndices(lstVertex, true);
                    // An empty selection returns before any undo entry is pushed, so clicking with
                    // nothing selected leaves the undo history unchanged.
                    if (ixs.Length == 0) { return; }
                    bool WeightSum = MenuItem_Vertex_Normalize_WeightSum.Checked;

                    // The snapshot of all selected vertices is taken once, before any of them
                    // changes, so a single undo restores every vertex the loop touches.
                    UndoManager.SetUndo(UndoManager.CreateVertexsBuffer(ixs, true));
                    for (int i = 0; i < ixs.Length; i++)
                    {
                        // Indices outside VertexList are skipped one by one instead of ending the
                        // loop, so the valid vertices are still normalized.
                        if (CP.InRange(m_pmx.VertexList, ixs[i])) { m_pmx.VertexList[ixs[i]].NormalizeWeight(WeightSum); }
                    }
                    // The list is reselected and a view update registered only after every vertex
                    // has been changed, so the display refreshes once per click.
                    ReSelectListCtrl(lstVertex);
                    RegisterViewUpdate();
                }
                catch (Exception)
                {
                }
            };

            //----------------------------------------------------
            // 面

            //面の法線を反転
            btnFace_Reverse.Click += (sender, e) =>
            {
                // Reverses the winding of each selected face by swapping its second and third
                // vertex index. With chkFace_NormalReverse checked, the normal of every vertex
                // used by those faces is also negated.
                try
                {
                    bool RVchk = chkFace_NormalReverse.Checked;

                    //undo
                    List<LegacyUndoBuffer> buffers = new List<LegacyUndoBuffer>();
                    // The undo scope depends on how many faces are selected: one face stores only
                    // its three FaceList entries, while several faces store the whole face list.
                    int selectedCount = lstFace.SelectedItems.Count;
                    if (selectedCount <= 0) { return; }
                    // A single selection takes the face from SelectedIndex instead of from
                    // GetSelectedIndices.
                    if (selectedCount == 1)
                    {
                        // Face row n maps to FaceList entries 3n, 3n+1 and 3n+2; for example row 4
                        // uses entries 12, 13 and 14.
                        int fIndex = lstFace.SelectedIndex * 3;
                        //面リストの有効index判定
                        if (!CP.InRange(m_pmx.FaceList, fIndex)) { return; }
                        // Three undo buffers, one for each index of the face, go into one list and
                        // are pushed later as a single undo step together with any vertex
                        // snapshot.
                        buffers.Add(UndoManager.ConvertUndoBuffer(LegacyUndoType.Face, fIndex, true));
                        buffers.Add(UndoManager.ConvertUndoBuffer(LegacyUndoType.Face, fIndex + 1, true));
                        buffers.Add(UndoManager.ConvertUndoBuffer(LegacyUndoType.Face, fIndex + 2, true));
                    }
                    else
                    {
                        // With several faces selected, the FaceList snapshot from position 0 is
                        // used instead of one buffer per face.
                        buffers.Add(UndoManager.ConvertUndoBuffer(LegacyUndoType.FaceList, 0, true));
                    }

                    // vxTable works as a set of vertex indices; the values are never read. It
                    // stays null when normal reversal is off, and the lambda uses that null as its
                    // switch.
                    Dictionary<int, int> vxTable = null;
                    // The table is created only when the check box is on, so vertex collection
                    // costs nothing in the plain winding case.
                    if (RVchk) { vxTable = new Dictionary<int, int>(); }

                    // Takes the FaceList offset of a face. For example the face (10, 11, 12)
                    // becomes (10, 12, 11); the first index stays in place.
                    Action<int> func_ReverseFace = (ixc) =>
                    {
                        // A vertex shared by several selected faces is added to the set only once,
                        // so its normal is negated once instead of being flipped back by a second
                        // face.
                        if (vxTable != null)
                        {
                            int i0 = m_pmx.FaceList[ixc];
                            int i1 = m_pmx.FaceList[ixc + 1];
                            int i2 = m_pmx.FaceList[ixc + 2];
                            if (!vxTable.ContainsKey(i0)) { vxTable.Add(i0, 0); }
                            if (!vxTable.ContainsKey(i1)) { vxTable.Add(i1, 0); }
                            if (!vxTable.ContainsKey(i2)) { vxTable.Add(i2, 0); }
                        }

                        int buf = m_pmx.FaceList[ixc + 1];
                        m_pmx.FaceList[ixc + 1] = m_pmx.FaceList[ixc + 2];
                        m_pmx.FaceList[ixc + 2] = buf;
                    };

                    // GetSelectedIndices returns row numbers, which are turned into FaceList
                    // offsets by the *3 in the call below.
                    int[] ixs = GetSelectedIndices(lstFace, true);
                    for (int i = 0; i < ixs.Length; i++)
                    {
                        func_ReverseFace(ixs[i] * 3);
                    }

                    //面法線逆転で波及
                    if (RVchk)
                    {
                        // The set keys are copied into an array because CreateVertexsBuffer takes
                        // an index array.
                        int[] vxList = new int[vxTable.Keys.Count];
                        vxTable.Keys.CopyTo(vxList, 0);
                        // This snapshot is taken after the winding swap but before the normals
                        // change, so it holds the original normals. It joins the face buffers, so
                        // one undo restores both.
                        buffers.Add(UndoManager.CreateVertexsBuffer(vxList, false));
                        // Vertex indices outside VertexList are skipped. Their face entries were
                        // still swapped above.
                        foreach (int vi in vxTable.Keys)
                        {
                            if (CP.InRange(m_pmx.VertexList, vi))
                            {
                                //参照頂点の法線反転
                                m_pmx.VertexList[vi].Normal = -m_pmx.VertexList[vi].Normal;
                            }
                        }
                    }

                    //undo実行
                    if (buffers.Count > 0) { UndoManager.SetUndo(buffers.ToArray()); }
                    // UpdateList_Face is passed because the face rows now show a different index
                    // order and must be rebuilt.
                    ReSelectListCtrl(lstFace, UpdateList_Face);
                    // UpdateView is called with false here.
                    UpdateView(false);
                }
                catch (Exception)
                {
                }
            };

            //面を正規化
            btnFace_Normalize.Click += (sender, e) =>
            {
                // Reorders the three vertex indices of each selected face through
                // CE.NormalizeFaceVertexOrder. The reordered indices are written back only when
                // that call returns true.
                try
                {
                    int selectedCount = lstFace.SelectedItems.Count;
                    // Nothing is selected, so the handler returns before any undo entry is made.
                    if (selectedCount <= 0) { return; }
                    // The undo scope follows the same rule as face reversal: three entries for one
                    // face, the whole face list for several.
                    if (selectedCount == 1)
                    {
                        // The row number times 3 gives the FaceList offset of the face's first
                        // vertex index.
                        int fIndex = lstFace.SelectedIndex * 3;
                        //面リストの有効index判定
                        if (!CP.InRange(m_pmx.FaceList, fIndex)) { return; }
                        UndoManager.SetUndo(
                            UndoManager.ConvertUndoBuffer(LegacyUndoType.Face, fIndex, true),
                            UndoManager.ConvertUndoBuffer(LegacyUndoType.Face, fIndex + 1, true),
                            UndoManager.ConvertUndoBuffer(LegacyUndoType.Face, fIndex + 2, true));
                    }
                    else
                    {
                        // This overload stores the whole face list starting at position 0, which
                        // covers every selected face at once.
                        UndoManager.SetUndo(LegacyUndoType.FaceList, 0);
                    }

                    // Takes a FaceList offset. The three indices are copied to locals so the
                    // helper can reorder them by ref without touching the list.
                    Action<int> func_Normalize = (ixc) =>
                    {
                        int bIndex = m_pmx.FaceList[ixc];
                        int cIndex = m_pmx.FaceList[ixc + 1];
                        int dIndex = m_pmx.FaceList[ixc + 2];
                        // A false result leaves the face entries untouched, so faces the helper
                        // does not change are never rewritten.
                        if(CE.NormalizeFaceVertexOrder(ref bIndex, ref cIndex, ref dIndex))
                        {
                            m_pmx.FaceList[ixc] = bIndex;
                            m_pmx.FaceList[ixc + 1] = cIndex;
                            m_pmx.FaceList[ixc + 2] = dIndex;
                        }
                     };

                    // Every selected row is converted to its FaceList offset and processed in
                    // selection order.
                    int[] ixs = GetSelectedIndices(lstFace, true);
                    for (int i = 0; i < ixs.Length; i++)
                    {
                        func_Normalize(ixs[i] * 3);
                    }

                    // The face rows are rebuilt through UpdateList_Face because their index text
                    // may have changed.
                    ReSelectListCtrl(lstFace, UpdateList_Face);
                    UpdateView(false);
                }
                catch (Exception)
                {
                }
            };

            //面法線を頂点にコピー
            btnFace_NormalVCopy.Click += (sender, e) =>
            {
                // Computes the normal of the selected face from the positions of its three
                // vertices and puts it into PmxVectorCopy for a later paste. The model is not
                // changed and no undo entry is made.
                try
                {
                    // An empty face selection returns before any FaceList access.
                    if (lstFace.SelectedItems.Count <= 0) { return; }

                    // Only the face at SelectedIndex is used, even when several faces are
                    // selected.
                    int fIndex = lstFace.SelectedIndex * 3;
                    int vIndexB = m_pmx.FaceList[fIndex];
                    int vIndexC = m_pmx.FaceList[fIndex + 1];
                    int vIndexD = m_pmx.FaceList[fIndex + 2];
                    // All three vertex indices must lie inside VertexList; otherwise nothing is
                    // copied and the handler ends without any message.
                    if (CP.InRange(m_pmx.VertexList, vIndexB) &&
                        CP.InRange(m_pmx.VertexList, vIndexC) &&
                        CP.InRange(m_pmx.VertexList, vIndexD))
                    {
                        // The normal from CMath.GetFaceNormal is wrapped in PmxValueData, which is
                        // the form that PmxVectorCopy.Copy takes.
                        PmxVectorCopy.Copy(new PmxValueData(CMath.GetFaceNormal(
                            ref m_pmx.VertexList[vIndexB].Position, 
                            ref m_pmx.VertexList[vIndexC].Position,
                            ref m_pmx.VertexList[vIndexD].Position)));
                    }
                }
                catch (Exception)
                {
                }
            };

            //----------------------------------------------------
            // ボーン

            //親参照から接続設定
            btnBone_SetToFromParent.Click += (sender, e) =>
                {
                    // For each selected bone, finds the bones whose Parent is that bone. If there
                    // is exactly one, the selected bone gets the ToBone flag and points To_Bone at
                    // it. For example, if bone 6 is the only bone with Parent 5, bone 5 gets
                    // To_Bone 6.
                    try
                    {
                        //選択項目チェック
                        int selectedCount = lstBone.SelectedItems.Count;
                        // Nothing is selected, so the handler returns before the confirmation and
                        // undo steps.
                        if (selectedCount <= 0) { return; }
                        // A multiple selection asks for confirmation first; any answer other than
                        // Yes cancels the click before the undo entry is made.
                        if (selectedCount > 1 && MessageBox.Show("選択ボーンの表示先を全て親参照(単一のみ)から設定します.よろしいですか?", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes) { return; }

                        //undo
                        int[] bixs = GetSelectedIndices(lstBone, true);
                        // A single bone uses the index overload of SetUndo, several bones use the
                        // array overload.
                        if (bixs.Length == 1) { UndoManager.SetUndo(LegacyUndoType.Bone, bixs[0]); }
                        else { UndoManager.SetUndo(LegacyUndoType.Bone, bixs); }

                        //実行
                        bool multiBone = false;
                        // multiBone collects whether any selected bone had more than one child, so
                        // one warning covers the whole loop.
                        for (int i = 0; i < bixs.Length; i++)
                        {
                            int bIndex = bixs[i];
                            if (CP.InRange(m_pmx.BoneList, bIndex))
                            {
                                int fromBone = -1;
                                int cntBone = 0;
                                // The whole bone list is scanned on each pass. The check below
                                // skips the bone itself, so a bone whose Parent is its own index
                                // does not count.
                                for (int j = 0; j < m_pmx.BoneList.Count; j++)
                                {
                                    if (bIndex != j)
                                    {
                                        // SafeGet is used here, and a null result is skipped by
                                        // the check that follows.
                                        PmxBone b = CP.SafeGet(m_pmx.BoneList,j);
                                        if (b != null && b.Parent == bIndex)
                                        {
                                            // fromBone keeps the last child found. It is used only
                                            // when cntBone ends at 1, so it is then the one and
                                            // only child.
                                            fromBone = j;
                                            cntBone++;
                                        }
                                    }
                                }
                                // A bone with no children is left unchanged without any message. A
                                // bone with several children is also left unchanged but sets
                                // multiBone.
                                if (cntBone == 1 && CP.InRange(m_pmx.BoneList, fromBone))
                                {
                                    // The flag is set before the target index, so the bone is
                                    // switched to bone-target mode and given its target together.
                                    m_pmx.BoneList[bIndex].SetFlag(PmxBone.BoneFlags.ToBone, true);
                                    m_pmx.BoneList[bIndex].To_Bone = fromBone;
                                }
                                else if (cntBone > 1)
                                {
                                    multiBone = true;
                                }
                            }
                        }

                        // The warning is shown after the loop. Bones that had exactly one child
                        // have already been changed and keep that change.
                        if (multiBone)
                        {
                            string msg = "";
                            // The wording depends on the original selection count: the plural
                            // message says some of the selected bones are the parent of several
                            // bones.
                            if (selectedCount > 1) {
                                msg = "複数のボーンから親参照されている対象が含まれています.";
                            }
                            else
                            {
                                msg = "複数のボーンから親参照されています.";
                            }
                            // The warning only reports the problem. The undo entry recorded
                            // earlier still covers every selected bone.
                            MessageBox.Show(msg, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }

                        // The bone list is reselected and the bone view refreshed whether or not a
                        // warning was shown.
                        ReSelectListCtrl(lstBone);
                        UpdateView_Bone(false);

                    }
                    catch (Exception)
                    {
                    }
                };

            //軸を表示先方向へ設定
            btnBone_SetAxisTo.Click += (sender, e) =>
            {
                // Sets the fixed axis of each selected bone toward its display target by handing
                // all selected indices to CE.SetBoneFixAxis. The confirmation and undo steps match
                // the other bone buttons.
                try
                {
                    //選択項目チェック
                    int selectedCount = lstBone.SelectedItems.Count;
                    // Nothing is selected, so the handler returns before the confirmation and undo
                    // steps.
                    if (selectedCount <= 0) { return; }
                    // A multiple selection must be confirmed with Yes before anything changes.
                    if (selectedCount > 1 && MessageBox.Show("選択ボーンの固定軸を全て表示先方向へ設定します.よろしいですか?", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes) { return; }

                    //undo
                    int[] bixs = GetSelectedIndices(lstBone, true);
                    // The undo entry is made before CE.SetBoneFixAxis changes the bones, so one
                    // undo restores all of them.
                    if (bixs.Length == 1) { UndoManager.SetUndo(LegacyUndoType.Bone, bixs[0]); }
                    else { UndoManager.SetUndo(LegacyUndoType.Bone, bixs); }

                    //実行
                    CE.SetBoneFixAxis(m_pmx, bixs);

                    ReSelectListCtrl(lstBone);
                    UpdateView_Bone(false);

                }
                catch (Exception)
                {
                }
            };

            //ローカル軸を表示先方向へ設定
            btnBone_SetLocalTo.Click += (sender, e) =>
            {
                // Sets the local axes of each selected bone toward its display target through
                // CE.SetBoneLocalAxis, with the same confirmation and undo steps as the fixed-axis
                // button.
                try
                {
                    //選択項目チェック
                    int selectedCount = lstBone.SelectedItems.Count;
                    // Nothing is selected, so the handler returns before the confirmation and undo
                    // steps.
                    if (selectedCount <= 0) { return; }
                    if (selectedCount > 1 && MessageBox.Show("選択ボーンのローカル軸を全て表示先方向へ設定します.よろしいですか?", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes) { return; }

                    //undo
                    int[] bixs = GetSelectedIndices(lstBone, true);
                    // The single and multiple undo overloads are chosen the same way as in the
                    // other bone handlers.
                    if (bixs.Length == 1) { UndoManager.SetUndo(LegacyUndoType.Bone, bixs[0]); }
                    else { UndoManager.SetUndo(LegacyUndoType.Bone, bixs); }

                    //実行
                    CE.SetBoneLocalAxis(m_pmx, bixs);

                    ReSelectListCtrl(lstBone);
                    UpdateView_Bone(false);

                }
                catch (Exception)
                {
                }
            };

            //IK制限解除 btnIK_LimitClear
            btnIK_LimitClear.Click += (sender, e) =>
            {
                // Resets the rotation limits of the selected IK links by setting both High and Low
                // to the zero vector. Both a bone and at least one link must be selected.
                try
                {
                    //ボーンリスト選択判定
                    if (lstBone.SelectedItems.Count <= 0) { return; }
                    //IKリンク選択判定
                    if (lstIKLink.SelectedItems.Count <= 0) { return; }

                    // Only the first selected bone is edited, even when several bones are
                    // selected.
                    int[] bIxs = GetSelectedIndices(lstBone, true);
                    if (bIxs.Length == 0) { return; }

                    // Link indices refer to the IK link list of that first bone.
                    int[] ixs = GetSelectedIndices(lstIKLink, true);
                    if (ixs.Length == 0) { return; }

                    PmxBone bone = m_pmx.BoneList[bIxs[0]];
                    if (!bone.GetFlag(PmxBone.BoneFlags.IK) && bone.IK.LinkList.Count <= 0) { return; }
                    // The undo entry covers the whole bone, which includes its IK link list.
                    UndoManager.SetUndo(LegacyUndoType.Bone, bIxs[0]);

                    for (int i = 0; i < ixs.Length; i++)
                    {
                        int ix = ixs[i];
                        // Link indices outside the bone's link list are skipped.
                        if (CP.InRange(bone.IK.LinkList, ix))
                        {
                            bone.IK.LinkList[ix].High = Vector3.Zero;
                            bone.IK.LinkList[ix].Low = Vector3.Zero;
                        }
                    }
                    // Only the IK link list is reselected; the bone list keeps its current state.
                    ReSelectListCtrl(lstIKLink);

                    UpdateView_Bone(false);
                }
                catch (Exception)
                {
                }
            };

            //----------------------------------------------------
            // モーフ

            //種類変更
            btnMorph_KindTo.Click += (sender, e) =>
            {
                // Converts the selected morph between the vertex and UV offset kinds. The target
                // kind is looked up in MorphKindToList by the index of cmbMorph_KindTo.
                try
                {
                    int ix = lstMorph.SelectedIndex;
                    // An invalid morph index or combo index returns before any undo entry is made.
                    if (!CP.InRange(m_pmx.MorphList, ix)) { return; }

                    int kind = cmbMorph_KindTo.SelectedIndex;
                    if (!CP.InRange(MorphKindToList, kind)) { return; }
                    PmxMorph.OffsetKind toKind = MorphKindToList[kind];

                    PmxMorph m = m_pmx.MorphList[ix];
                    // Choosing the kind the morph already has returns without an undo entry.
                    if (m.Kind == toKind) { return; }


                    // Only vertex or UV morphs can be converted; any other morph returns before
                    // the undo entry.
                    if (!m.IsVertex && !m.IsUV) { return; }
                    
                    // The whole morph is stored, so undo brings back both the old Kind and the old
                    // offset objects.
                    UndoManager.SetUndo(LegacyUndoType.Morph, ix);
                    // Vertex to UV: each PmxVertexMorph is replaced by a new PmxUVMorph with the
                    // same vertex Index. The 3D offset is widened through V3.ToV4, and W is always
                    // 0 after the conversion.
                    if (m.Kind == PmxMorph.OffsetKind.Vertex)
                    {
                        for (int i = 0; i < m.OffsetList.Count; i++)
                        {
                            PmxVertexMorph vm = m.OffsetList[i] as PmxVertexMorph;
                            Vector4 vec = (Vector4)new V3(vm.Offset).ToV4();
                            vec.W = 0; //W係数は削る
                            m.OffsetList[i] = new PmxUVMorph() { Index = vm.Index, Offset = vec };
                        }
                    }
                    else if (toKind == PmxMorph.OffsetKind.Vertex)
                    {
                        // UV to vertex: each PmxUVMorph becomes a new PmxVertexMorph with the same
                        // Index, and the 4D offset is reduced through V4.ToV3.
                        for (int i = 0; i < m.OffsetList.Count; i++)
                        {
                            PmxUVMorph uvm = m.OffsetList[i] as PmxUVMorph;
                            Vector3 vec = (Vector3)new V4(uvm.Offset).ToV3();
                            m.OffsetList[i] = new PmxVertexMorph() { Index = uvm.Index, Offset = vec };
                        }
                    }
                    // Kind is set only after every offset has been replaced, so the morph's kind
                    // and the type of its offset objects match again.
                    m.Kind = toKind;

                    // The morph list is reselected and a view update registered.
                    ReSelectListCtrl(lstMorph);
                    RegisterViewUpdate();
                }
                catch (Exception)
                {
                }
            };

            //マテリアルモーフ編集
            EventHandler editMaterialMorph = (sender, e) =>
            {
                // Opens MaterialMorphForm to edit the selected offsets of a material morph. The
                // button and a double click on the offset list share this handler.
                try
                {
                    int ix = lstMorph.SelectedIndex;
                    if (!CP.InRange(m_pmx.MorphList, ix)) { return; }

                    PmxMorph m = m_pmx.MorphList[ix];
                    // Only material morphs can be edited here; any other morph returns without
                    // opening the dialog.
                    if (!m.IsMaterial) { return; }

                    int[] selectedIxs = GetSelectedIndices(lstMorphOffset, true);

                    PmxMaterialMorph matm = null;
                    bool multiSelect = false;
                    // One selected offset is edited in place. Several offsets share a new
                    // PmxMaterialMorph as a template, so the dialog opens with default values
                    // rather than those of any selected offset. With none selected, matm stays
                    // null and the handler returns.
                    if (selectedIxs.Length == 1)
                    {
                        int offsetIx = lstMorphOffset.SelectedIndex;
                        // The single offset comes from SelectedIndex and must lie inside the
                        // morph's offset list.
                        if (!CP.InRange(m.OffsetList, offsetIx)) { return; }
                        matm = m.OffsetList[offsetIx] as PmxMaterialMorph;
                    }
                    else if (selectedIxs.Length > 1)
                    {
                        matm = new PmxMaterialMorph();
                        multiSelect = true;
                    }
                    if (matm == null) { return; }


                    // The dialog is disposed when the using block ends, whether or not OK was
                    // pressed.
                    using (var f = new Dialog.MaterialMorphForm())
                    {
                        // The dialog is filled from matm, which is the real offset for a single
                        // selection and the default template for several.
                        f.Set(matm.Op, matm.Data);
                        // The title is extended so a multi-offset edit can be told apart from a
                        // single one.
                        if (multiSelect) { f.Text = f.Text + "- 複数設定"; }
                        // The undo entry is recorded only after OK, so a cancelled dialog leaves
                        // the history unchanged.
                        if (f.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                        {
                            //undo
                            UndoManager.SetUndo(LegacyUndoType.Morph, ix);
                            
                            //データ反映
                            PmxMaterialMorph.OpType op;
                            // f.Get returns the material data and passes the operation type back
                            // through the out parameter.
                            matm.Data = f.Get(out op);
                            matm.Op = op;
                            // Before each Clone, the template's Index is set to the material index
                            // of the offset it replaces, so every offset gets the dialog values
                            // but keeps its own target. For example, offsets aimed at materials 2
                            // and 5 become two clones with Index 2 and 5.
                            if (multiSelect)
                            {
                                for (int i = 0; i < selectedIxs.Length; i++)
                                {
                                    matm.Index = (m.OffsetList[selectedIxs[i]] as PmxMaterialMorph).Index;
                                    m.OffsetList[selectedIxs[i]] = matm.Clone();
                                }
                            }
                            else
                            {
                                // In the single case matm is the stored offset itself, so the
                                // assignments above have already changed the model, and only the
                                // morph list is reselected.
                                ReSelectListCtrl(lstMorph);
                            }
                            RegisterViewUpdate();
                        }
                    }
                }
                catch (Exception)
                {
                }
            };
            // The same delegate is attached to the button, so both entry points run identical
            // checks.
            btnMorph_EditMaterial.Click += editMaterialMorph;
            // The double-click wrapper passes EventArgs.Empty and adds its own catch around the
            // call.
            lstMorphOffset.MouseDoubleClick += (sender, e) => { try { editMaterialMorph(sender, EventArgs.Empty); } catch (Exception) { } };


            //----------------------------------------------------
            // 物理

            //選択ボーン位置設定
            btnJoint_SetBonePos.Click += (sender, e) =>
            {
                // Moves every selected joint to the position of the bone chosen in cmbJoint_Bone.
                // The combo index is used directly as the bone index.
                try
                {
                    int[] jxs = GetSelectedIndices(lstJoint, true);
                    if (jxs.Length == 0) { return; }
                    int bIndex = cmbJoint_Bone.SelectedIndex;
                    // An invalid bone index returns before the undo entry, so no joint is changed.
                    if (!CP.InRange(m_pmx.BoneList, bIndex)) { return; }

                    //undo
                    if (jxs.Length == 1) { UndoManager.SetUndo(LegacyUndoType.Joint, jxs[0]); }
                    else { UndoManager.SetUndo(LegacyUndoType.Joint, jxs); }

                    for (int i = 0; i < jxs.Length; i++)
                    {
                        // Joint indices outside JointList are skipped; the remaining joints are
                        // still moved.
                        if(CP.InRange(m_pmx.JointList, jxs[i]))
                        {
                            m_pmx.JointList[jxs[i]].Position = m_pmx.BoneList[bIndex].Position;
                        }
                    }
                    ReSelectListCtrl(lstJoint);
                    // The joint view is refreshed once after all joints have moved.
                    UpdateView_Joint(false);
                }
                catch (Exception)
                {
                }
            };

            //制限を初期化
            btnJoint_InitLimit.Click += (sender, e) =>
            {
                // Resets the limits of every selected joint through ClearLimit. The undo entry
                // covers all selected joints.
                try
                {
                    int[] jxs = GetSelectedIndices(lstJoint, true);
                    if (jxs.Length == 0) { return; }

                    //undo
                    if (jxs.Length == 1) { UndoManager.SetUndo(LegacyUndoType.Joint, jxs[0]); }
                    else { UndoManager.SetUndo(LegacyUndoType.Joint, jxs); }
                    
                    foreach (int ix in jxs)
                    {
                        // Indices outside JointList are skipped rather than ending the loop.
                        if (CP.InRange(m_pmx.JointList, ix)) { m_pmx.JointList[ix].ClearLimit(); }
                    }
                    ReSelectListCtrl(lstJoint);
                    UpdateView_Joint(false);
                }
                catch (Exception)
                {
                }
            };

            //パラメータを初期化
            btnJoint_InitPara.Click += (sender, e) =>
            {
                // Resets the parameters of every selected joint through ClearParameter, with the
                // same undo and range rules as the limit reset.
                try
                {
                    int[] jxs = GetSelectedIndices(lstJoint, true);
                    if (jxs.Length == 0) { return; }

                    //undo
                    if (jxs.Length == 1) { UndoManager.SetUndo(LegacyUndoType.Joint, jxs[0]); }
                    else { UndoManager.SetUndo(LegacyUndoType.Joint, jxs); }
                    
                    foreach (int ix in jxs)
                    {
                        // Indices outside JointList are skipped.
                        if (CP.InRange(m_pmx.JointList, ix)) { m_pmx.JointList[ix].ClearParameter(); }
                    }
                    ReSelectListCtrl(lstJoint);
                    UpdateView_Joint(false);
                }
                catch (Exception)
                {
                }
            };

            //軸方向合わせで回転設定
            cmbJoint_AxisDir.SelectedIndexChanged += (sender, e) =>
            {
                // Sets each selected joint's Rotation so its working axis points in the direction
                // chosen in cmbJoint_AxisDir. The rotation table depends on the joint kind.
                try
                {
                    int[] jxs = GetSelectedIndices(lstJoint, true);
                    if (jxs.Length == 0) { return; }
                    int kind = cmbJoint_AxisDir.SelectedIndex;
                    // Combo item 0, or no item at all (-1), returns before the undo entry, so
                    // choosing item 0 changes nothing.
                    if (kind <= 0) { return; }

                    //undo
                    if (jxs.Length == 1) { UndoManager.SetUndo(LegacyUndoType.Joint, jxs[0]); }
                    else { UndoManager.SetUndo(LegacyUndoType.Joint, jxs); }

                    for (int i = 0; i < jxs.Length; i++)
                    {
                        PmxJoint joint = CP.SafeGet(m_pmx.JointList, jxs[i]);
                        if (joint != null)
                        {
                            // rotOut starts at zero, so any kind without a case ends with a zero
                            // rotation. For ConeTwist and Slider joints, X+ is the zero rotation
                            // and, for example, Y+ (item 3) sets Z to D2R(90).
                            Vector3 rotOut = Vector3.Zero;
                            if (joint.Kind == PmxJoint.JointKind.ConeTwist || joint.Kind == PmxJoint.JointKind.Slider)
                            {
                                switch (kind)
                                {
                                    case 1: break;											//X+ 0,0,0
                                    case 2: rotOut.Y = Q.D2R(180); break;	                //X- 0,180d,0
                                    case 3: rotOut.Z = Q.D2R(90); break;	                //Y+ 0,0,90d
                                    case 4: rotOut.Z = Q.D2R(-90); break;	                //Y- 0,0,-90d
                                    case 5: rotOut.Y = Q.D2R(90); break;	                //Z+ 0,90d,0
                                    case 6: rotOut.Y = Q.D2R(-90); break;	                //Z- 0,-90d,0
                                }
                            }
                            else if (joint.Kind == PmxJoint.JointKind.Hinge)
                            {
                                // Hinge joints use their own table. Z+ (item 5) has no case and
                                // gives a zero rotation, and joints of any other kind also receive
                                // zero.
                                switch (kind)
                                {
                                    case 1: rotOut.Y = Q.D2R(-90); break;	                //X+ 0,-90d,0
                                    case 2: rotOut.Y = Q.D2R(90); break;	                //X- 0,90d,0
                                    case 3: rotOut.X = Q.D2R(90); break;	                //Y+ 90d,0,0
                                    case 4: rotOut.X = Q.D2R(-90); break;	                //Y- -90d,0,0
                                    case 6: rotOut.Y = Q.D2R(180); break;                   //Z- 0,180d,0
                                }
                            }
                            // The whole rotation is overwritten, so any earlier rotation of the
                            // joint is lost; the undo entry is the only way back.
                            joint.Rotation = rotOut;
                        }
                    }
                    // The joint list is reselected and the joint view refreshed after all joints
                    // are updated.
                    ReSelectListCtrl(lstJoint);
                    UpdateView_Joint(false);
                }
                catch (Exception)
                {
                }
            };

            //----------------------------------------------------
            // SoftBody

            //錨剛連体ボディ追加
            btnSoftBody_AddAnchorBody.Click += (sender, e) =>
            {
                // Adds a body anchor to each selected soft body. The body comes from
                // cmbSoftBody_AnchorBody, the vertex index from the text box, and IsNear from the
                // check box.
                try
                {
                    //選択ボディ判定
                    int[] sbIxs = GetSelectedIndices(lstSoftBody, true);
                    if (sbIxs.Length == 0) { return; }

                    //ボディ判定
                    int bdIndex = cmbSoftBody_AnchorBody.SelectedIndex - 1;
                    // The combo index is shifted down by one, so item 0 gives -1 and fails the
                    // range check, and item 3 means body 2.
                    if (!CP.InRange(m_pmx.BodyList, bdIndex)) { return; }

                    //頂点idx取得
                    int vxIndex;
                    // The text must parse as an integer and name a valid vertex; otherwise the
                    // handler returns without an undo entry.
                    if (!int.TryParse(txtSoftBody_AnchorBody_Vertex.Text, out vxIndex)) { return; }
                    if (!CP.InRange(m_pmx.VertexList, vxIndex)) { return; }

                    //undo
                    if (sbIxs.Length == 1) { UndoManager.SetUndo(LegacyUndoType.SoftBody, sbIxs[0]); }
                    else { UndoManager.SetUndo(LegacyUndoType.SoftBody, sbIxs); }

                    //実行
                    foreach (int ix in sbIxs)
                    {
                        // Soft body indices outside SoftBodyList get no new anchor.
                        if (CP.InRange(m_pmx.SoftBodyList, ix))
                        {
                            m_pmx.SoftBodyList[ix].BodyAnchorList.Add(new PmxSoftBody.BodyAnchor()
                            {
                                Body = bdIndex, Vertex = vxIndex,
                                IsNear = chkSoftBody_AnchorBodyNear.Checked
                            });
                        }
                        m_pmx.SoftBodyList[ix].NormalizeBodyAnchorList();
                    }
                    ReSelectListCtrl(lstSoftBody);
                    UpdateView_SoftBody(false);
                }
                catch (Exception)
                {
                }
            };

            //ボディアンカー更新
            btnSoftBody_UpdateAnchorBody.Click += (sender, e) =>
            {
                // Overwrites the anchors selected in lstSoftBody_AnchorBody with the current body,
                // vertex and near settings. The undo covers every selected soft body, but only the
                // first one is edited.
                try
                {
                    //選択ボディ判定
                    int[] sbIxs = GetSelectedIndices(lstSoftBody, true);
                    if (sbIxs.Length == 0) { return; }

                    //ボディ判定
                    int bdIndex = cmbSoftBody_AnchorBody.SelectedIndex - 1;
                    // As in the add handler, combo item 0 gives -1 and ends the handler.
                    if (!CP.InRange(m_pmx.BodyList, bdIndex)) { return; }

                    //頂点idx取得
                    int vxIndex;
                    if (!int.TryParse(txtSoftBody_AnchorBody_Vertex.Text, out vxIndex)) { return; }
                    if (!CP.InRange(m_pmx.VertexList, vxIndex)) { return; }

                    //更新ボディ判定
                    int[] ixs = GetSelectedIndices(lstSoftBody_AnchorBody, true);
                    // With no anchor rows selected, the handler returns before the undo entry.
                    if (ixs.Length == 0) { return; }
                    
                    //undo
                    if (sbIxs.Length == 1) { UndoManager.SetUndo(LegacyUndoType.SoftBody, sbIxs[0]); }
                    else { UndoManager.SetUndo(LegacyUndoType.SoftBody, sbIxs); }

                    //実行
                    int sbIx = sbIxs[0];
                    // Anchor rows refer to the anchor list of the first selected soft body.
                    if (CP.InRange(m_pmx.SoftBodyList, sbIx))
                    {
                        for (int i = 0; i < ixs.Length; i++)
                        {
                            PmxSoftBody.BodyAnchor ba = m_pmx.SoftBodyList[sbIx].BodyAnchorList[ixs[i]];
                            // Each selected anchor gets the same body, vertex and near setting.
                            ba.Body = bdIndex;
                            ba.Vertex = vxIndex;
                            ba.IsNear = chkSoftBody_AnchorBodyNear.Checked;
                        }
                    }
                    m_pmx.SoftBodyList[sbIx].NormalizeBodyAnchorList();

                    GetSelectedIndices(lstSoftBody_AnchorBody, true);
                    ReSelectListCtrl(lstSoftBody);
                    // The anchor row selection is put back from ixs after the soft body list is
                    // reselected, so the same rows stay selected.
                    SetSelectedIndices(lstSoftBody_AnchorBody, ixs);

                    UpdateView_SoftBody(false);
                }
                catch (Exception)
                {
                }
            };

            //頂点ピン頂点idx設定
            btnSoftBody_SetSelectedVertex.Click += (sender, e) =>
            {
                // Copies the index of the first vertex selected in the 3D view into the anchor
                // vertex text box. The model is not changed and no undo entry is made.
                try
                {
                    //選択判定
                    if (GetSelectedIndices(lstSoftBody, true).Length == 0) { return; }

                    //頂点idx
                    int[] vxIxs = PmxView.PmxDraw.GetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Vertex, true);
                    // No vertex selected in the 3D view leaves the text box unchanged.
                    if (vxIxs.Length == 0) { return; }

                    txtSoftBody_AnchorBody_Vertex.Text = vxIxs[0].ToString();
                }
                catch (Exception)
                {
                }
            };

            //選択ピン頂点追加
            btnSoftBody_AddSelectedPinVertex.Click += (sender, e) =>
            {
                // Adds every vertex selected in the 3D view as a pin vertex to each selected soft
                // body whose Material index is valid, then drops pins the soft body does not use.
                try
                {
                    //選択ボディ判定
                    int[] sbIxs = GetSelectedIndices(lstSoftBody, true);
                    if (sbIxs.Length == 0) { return; }

                    //頂点idx
                    int[] vxIxs = PmxView.PmxDraw.GetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Vertex, true);
                    // No vertex selected in the 3D view returns before the undo entry.
                    if (vxIxs.Length == 0) { return; }

                    //undo
                    if (sbIxs.Length == 1) { UndoManager.SetUndo(LegacyUndoType.SoftBody, sbIxs[0]); }
                    else { UndoManager.SetUndo(LegacyUndoType.SoftBody, sbIxs); }

                    //実行
                    int fcnt = 0;
                    foreach (int ix in sbIxs)
                    {
                        if (CP.InRange(m_pmx.SoftBodyList, ix))
                        {
                            // A soft body whose Material index is outside MaterialList is skipped
                            // entirely and gets no pins.
                            if (CP.InRange(m_pmx.MaterialList, m_pmx.SoftBodyList[ix].Material))
                            {
                                //ピン頂点
                                for(int i = 0; i < vxIxs.Length; i++)
                                {
                                    // Vertex indices outside VertexList are not added.
                                    if (CP.InRange(m_pmx.VertexList, vxIxs[i]))
                                    {
                                        m_pmx.SoftBodyList[ix].VertexPinList.Add(new PmxSoftBody.VertexPin()
                                        {
                                            Vertex = vxIxs[i]
                                        });
                                    }
                                }


                                // The pin list is normalized before the removal step, so the
                                // removal runs on the cleaned list.
                                m_pmx.SoftBodyList[ix].NormalizeVertexPinList();

                                //参照外頂点の削除
                                int rmcnt = CE.RemoveNonRefferPinVertex(m_pmx, ix);
                                // Negative return values are left out of the total.
                                if (rmcnt >= 0) { fcnt += rmcnt; }
                            }
                        }
                    }
                    // The message appears only when at least one pin was removed.
                    if(fcnt > 0){
                        MessageBox.Show("参照外頂点を " + fcnt.ToString() + " 件除外しました.", "確認", MessageBoxButtons.OK);
                    }

                    ReSelectListCtrl(lstSoftBody);
                    UpdateView_SoftBody(false);
                }
                catch (Exception)
                {
                }
            };

            //ピン頂点リスト初期化
            btnSoftBody_InitPinVertex.Click += (sender, e) =>
            {
                // Empties the pin vertex list of every selected soft body; one undo restores all
                // of them.
                try
                {
                    //選択ボディ判定
                    int[] sbIxs = GetSelectedIndices(lstSoftBody, true);
                    if (sbIxs.Length == 0) { return; }

                    //undo
                    if (sbIxs.Length == 1) { UndoManager.SetUndo(LegacyUndoType.SoftBody, sbIxs[0]); }
                    else { UndoManager.SetUndo(LegacyUndoType.SoftBody, sbIxs); }

                    //実行
                    foreach (int ix in sbIxs)
                    {
                        // Indices outside SoftBodyList are skipped.
                        if (CP.InRange(m_pmx.SoftBodyList, ix))
                        {
                            m_pmx.SoftBodyList[ix].VertexPinList.Clear();
                        }
                    }

                    ReSelectListCtrl(lstSoftBody);
                    UpdateView_SoftBody(false);
                }
                catch (Exception)
                {
                }
            };

            //ピン頂点入力テキスト確定
            txtSoftBody_PinVertex.KeyDown += (sender, e) =>
            {
                // When Enter is pressed, replaces the pins of each selected soft body with the
                // ones parsed from txtSoftBody_PinVertex by SetVertexPinFromText, then normalizes
                // the list.
                try
                {
                    //選択子判定
                    int[] sbIxs = GetSelectedIndices(lstSoftBody, true);
                    if (sbIxs.Length == 0) { return; }

                    // The key is checked after the selection, so every key other than Enter
                    // returns without an undo entry.
                    if (e.KeyCode != Keys.Enter) { return; }

                    //undo
                    if (sbIxs.Length == 1) { UndoManager.SetUndo(LegacyUndoType.SoftBody, sbIxs[0]); }
                    else { UndoManager.SetUndo(LegacyUndoType.SoftBody, sbIxs); }

                    //実行
                    foreach (int ix in sbIxs)
                    {
                        if (CP.InRange(m_pmx.SoftBodyList, ix))
                        {
                            // The same text is applied to every selected soft body.
                            m_pmx.SoftBodyList[ix].SetVertexPinFromText(txtSoftBody_PinVertex.Text);
                            m_pmx.SoftBodyList[ix].NormalizeVertexPinList();
                        }
                    }
                    ReSelectListCtrl(lstSoftBody);
                    UpdateView_SoftBody(false);
                }
                catch (Exception)
                {
                }
            };

            //ピン頂点選択GUI
            btnSoftBody_SelectPinVertex.Click += (sender, e) =>
            {
                // Selects the pin vertices of the first selected soft body in the 3D view and
                // redraws it. The model is not changed.
                try
                {
                    int[] ixs = GetSelectedIndices(lstSoftBody, true);
                    if (ixs.Length == 0) { return; }
                    int index = ixs[0];
                    if (!CP.InRange(m_pmx.SoftBodyList, index)) { return; }
                    PmxSoftBody sb = m_pmx.SoftBodyList[index];
                    // A soft body with no pins leaves the 3D view selection as it is.
                    if (sb.VertexPinList.Count <= 0) { return; }

                    // The vertex indices are taken from the pin list in list order.
                    PmxView.PmxDraw.SetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Vertex, 
                        sb.VertexPinList.Select(vp => vp.Vertex).ToArray(), true);
                    PmxView.PmxDraw.UpdateDraw();
                }
                catch (Exception)
                {
                }
            };

            //ソフトボディ詳細設定初期化
            sbConfig.btnSoftBody_InitConfig.Click += (sender, e) =>
            {
                // Resets each selected soft body through ClearGenerate and by clearing Config and
                // MaterialConfig. One undo entry covers all of them.
                try
                {
                    //選択ボディ判定
                    int[] sbIxs = GetSelectedIndices(lstSoftBody, true);
                    if (sbIxs.Length == 0) { return; }

                    //undo
                    if (sbIxs.Length == 1) { UndoManager.SetUndo(LegacyUndoType.SoftBody, sbIxs[0]); }
                    else { UndoManager.SetUndo(LegacyUndoType.SoftBody, sbIxs); }

                    //実行
                    foreach (int ix in sbIxs)
                    {
                        // Indices outside SoftBodyList are skipped.
                        if (CP.InRange(m_pmx.SoftBodyList, ix))
                        {
                            PmxSoftBody sb = m_pmx.SoftBodyList[ix];
                            sb.ClearGenerate();
                            sb.Config.Clear();
                            sb.MaterialConfig.Clear();
                        }
                    }

                    ReSelectListCtrl(lstSoftBody);
                    UpdateView_SoftBody(false);
                }
                catch (Exception)
                {
                }
            };

            //材質選択閲覧チェック
            chkSoftBody_MaterialSelector.CheckedChanged += (sender, e) =>
            {
                // Switches the view between showing the vertices of the chosen material only and
                // showing all vertices, and turns part selection on only while the check box is
                // checked. It then calls SetSoftBody_SelectMaterial.
                try
                {
                    bool chk = chkSoftBody_MaterialSelector.Checked;
                    if (chk)
                    {
                        PmxView.SelectView.ShowState = PmxViewForm.PmxViewSelector.VertexShowType.Material;
                    }else{
                        PmxView.SelectView.ShowState = PmxViewForm.PmxViewSelector.VertexShowType.All;
                    }
                    PmxView.SelectView.EnableSelectParts = chk;
                    // SetSoftBody_SelectMaterial is called in both states, after the view settings
                    // have been changed.
                    SetSoftBody_SelectMaterial();
                }
                catch (Exception)
                {
                }
            };

            //ソフトボディプリセット
            cmbSoftBody_Preset.SelectedIndexChanged += (sender, e) =>
            {
                // Applies a soft-body preset to every selected soft body. Combo item 0 applies
                // nothing, and item n maps to template n-1; for example item 2 uses
                // PmxTemplateManagerS.SoftBody[1].
                try
                {
                    int ix = cmbSoftBody_Preset.SelectedIndex;
                    if (ix <= 0) { return; }
                    ix--;
                    // A template index outside the template list returns before any selection
                    // check or undo entry.
                    if (!CP.InRange(PmxTemplateManagerS.SoftBody,ix)) { return; }

                    //選択ボディ判定
                    int[] sbIxs = GetSelectedIndices(lstSoftBody, true);
                    if (sbIxs.Length == 0) { return; }

                    //undo
                    if (sbIxs.Length == 1) { UndoManager.SetUndo(LegacyUndoType.SoftBody, sbIxs[0]); }
                    else { UndoManager.SetUndo(LegacyUndoType.SoftBody, sbIxs); }

                    //実行
                    foreach (int sbIx in sbIxs)
                    {
                        if (CP.InRange(m_pmx.SoftBodyList, sbIx))
                        {
                            // SetValue writes the template's values into the target soft body, one
                            // selected soft body after another.
                            PmxTemplateManagerS.SoftBody[ix].SetValue(m_pmx.SoftBodyList[sbIx]);
                        }
                    }

                    ReSelectListCtrl(lstSoftBody);
                    UpdateView_SoftBody(false);
                }
                catch (Exception)
                {
                }
            };
        }
    }
}
