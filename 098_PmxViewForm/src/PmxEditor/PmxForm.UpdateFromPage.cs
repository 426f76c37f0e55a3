/*
 * Copies what the user has typed into the editor's tab pages back into the loaded PMX model, with
 * undo support. UpdateFromPage works out which tab is active and how many items its list has
 * selected. With a single selection, it records an undo snapshot and runs the matching
 * UpdateFromCtrl_* method to parse the controls into that item. It then rewrites the item's list
 * row and refreshes or schedules a view redraw. A multiple selection is handed to the
 * MultiUpdate_* methods instead, and a single selection goes through the UpdateFromCtrl_* methods,
 * which return true whenever they finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PEPlugin.Form;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using PmxLib;
using SlimDX;

namespace PmxEditor
{
    internal partial class PmxForm : Form, IPXPmxConnector, IPEPmdConnector, IPEFormConnector
    {
        #region フォーム更新

        /// <summary>
        /// ページ単位でのコントロール値更新(単一項目選択時用)
        /// </summary>
        /// <param name="tabIndex"></param>
        private void UpdateFromPage(TabPage tabIndex, object sender)
        {
            // selIndex, selIndices and ViewPage start at neutral values. A tab that sets none of
            // them (Info, Morph, MorphOffset, Node, or IKLink without a single bone) falls through
            // with ViewPage -1 and only schedules a redraw.
            int selIndex = 0;
            int[] selIndices = new int[0];
            // ViewPage picks the redraw used after the edit: 0 whole view, 1 vertices, 2 bones, 3
            // bodies, 4 joints. A value of -1 means no immediate redraw.
            int ViewPage = -1;

            switch (tabIndex)
            {
                case TabPage.Info:
                    {
                        // Both undo buffers are taken before any field changes, so each one holds
                        // the pre-edit state. Each is added only if its update reports a change.
                        var u0 = UndoManager.ConvertUndoBuffer(LegacyUndoType.Header, -1);
                        var u1 = UndoManager.ConvertUndoBuffer(LegacyUndoType.ModelInfo, -1);
                        List<LegacyUndoBuffer> ulist = new List<LegacyUndoBuffer>();
                        if (this.UpdateFromCtrl_Header(m_pmx.Header)) ulist.Add(u0);
                        if (this.UpdateFromCtrl_ModelInfo(m_pmx.ModelInfo)) ulist.Add(u1);
                        // The collected buffers are passed as one array, so header and model info
                        // changes can be undone together.
                        UndoManager.SetUndo(ulist.ToArray());
                        break;
                    }
                case TabPage.Vertex:
                    // 選択された頂点
                    selIndices = GetSelectedIndices(lstVertex);
                    // Exactly one selected vertex edits that vertex through the controls. Zero or
                    // several selected vertices go to MultiUpdate_Vertex, which also receives the
                    // control that raised the change.
                    if (selIndices.Length == 1)
                    {
                        selIndex = selIndices[0];
                        // The lambdas capture the local selIndex itself, so they read whatever
                        // value it holds when UpdateFromPage_Proc calls them. They are given the
                        // list, the undo category, the control parser and the row rewrite.
                        this.UpdateFromPage_Proc(
                            () => selIndex,
                            m_pmx.VertexList,
                            LegacyUndoType.Vertex,
                            UpdateFromCtrl_Vertex,
                            () => lstVertex.Items[selIndex] = PmxListFormat.Vertex(m_pmx.VertexList[selIndex], selIndex));
                        // 現在参照している頂点を再選択
                        try
                        {
                            // The flag is raised while the selection is set in code, so list
                            // selection handlers can recognise this as internal. The finally block
                            // makes sure it is lowered even if setting the index throws.
                            m_listEventSkip = true;
                            lstVertex.SelectedIndex = selIndex;
                        }
                        finally
                        {
                            m_listEventSkip = false;
                        }
                        ViewPage = 1;
                    }
                    else
                    {
                        MultiUpdate_Vertex(sender as Control, selIndices);
                        // The early return skips the redraw logic below for every multi-selection
                        // branch, so any view refresh there must happen inside the MultiUpdate_*
                        // method.
                        return;
                    }
                    break;
                case TabPage.Face:
                    selIndices = GetSelectedIndices(lstFace);
                    if (selIndices.Length == 1)
                    {
                        selIndex = selIndices[0];
                        // FaceList is a flat list of vertex indices, three per triangle. The
                        // face's first entry is the list row times three: row 5 starts at 15 and
                        // uses entries 15, 16 and 17.
                        int startIndex = lstFace.SelectedIndex * 3;
                        // Only the first of the three entries is range-checked before they are
                        // read.
                        if (!m_pmx.FaceList.InRange(startIndex)) return;
                        // The three entries are captured as one grouped undo buffer before
                        // editing, so one undo restores the whole triangle.
                        LegacyUndoBuffer ueList = UndoManager.CreateGroupBuffer(
                            UndoManager.ConvertUndoBuffer(LegacyUndoType.Face, startIndex),
                            UndoManager.ConvertUndoBuffer(LegacyUndoType.Face, startIndex + 1),
                            UndoManager.ConvertUndoBuffer(LegacyUndoType.Face, startIndex + 2));
                        // The undo is registered and the row rewritten only when the parser
                        // reports success. The selection is reapplied under the event-skip flag,
                        // as in the vertex branch.
                        if (this.UpdateFromCtrl_Face(m_pmx.FaceList, selIndex))
                        {
                            // 必要な時に必要なアイテムのみ更新
                            try
                            {
                                m_listEventSkip = true;
                                UndoManager.SetUndo(ueList);
                                lstFace.Items[selIndex] = PmxListFormat.Face(m_pmx.FaceList[startIndex], m_pmx.FaceList[startIndex + 1], m_pmx.FaceList[startIndex + 2], selIndex);
                                lstFace.SelectedIndex = selIndex;
                            }
                            finally
                            {
                                m_listEventSkip = false;
                            }
                        }
                        // A face edit redraws with the vertex view, the same as vertex edits.
                        ViewPage = 1;
                    }
                    else
                    {
                        MultiUpdate_Face(sender as Control, selIndices);
                        return;
                    }
                    break;
                case TabPage.Material:
                    selIndices = GetSelectedIndices(lstMaterial);
                    if (selIndices.Length == 1)
                    {
                        selIndex = selIndices[0];
                        this.UpdateFromPage_Proc(
                            () => selIndex,
                            m_pmx.MaterialList,
                            LegacyUndoType.Material,
                            UpdateFromCtrl_Material,
                            () => lstMaterial.Items[selIndex] = PmxListFormat.NXName(m_pmx.MaterialList[selIndex], selIndex));
                        // SetCtrl_MaterialColor is given the material after its values were
                        // written, so it sees the parsed and possibly clamped colours.
                        SetCtrl_MaterialColor(m_pmx.MaterialList[selIndex]);
                        // Material edits trigger the whole-view redraw (case 0), not a specialised
                        // one.
                        ViewPage = 0;
                    }
                    else
                    {
                        MultiUpdate_Material(sender as Control, selIndices);
                        return;
                    }
                    break;
                case TabPage.Bone:
                    selIndices = GetSelectedIndices(lstBone);
                    if (selIndices.Length == 1)
                    {
                        selIndex = selIndices[0];
                        this.UpdateFromPage_Proc(
                            () => selIndex,
                            m_pmx.BoneList,
                            LegacyUndoType.Bone,
                            UpdateFromCtrl_Bone,
                            () => lstBone.Items[selIndex] = PmxListFormat.NXName(m_pmx.BoneList[selIndex], selIndex));
                        ViewPage = 2;
                    }
                    else
                    {
                        MultiUpdate_Bone(sender as Control, selIndices);
                        return;
                    }
                    break;
                case TabPage.IKLink:
                    {
                        // IK links are stored inside a bone, so this branch first needs exactly
                        // one bone selected in the bone list. With zero or several bones it does
                        // nothing and leaves ViewPage at -1.
                        var boneSelIndices = GetSelectedIndices(lstBone);
                        if (boneSelIndices.Length == 1)
                        {
                            if (!m_pmx.BoneList.InRange(boneSelIndices[0])) return;
                            PmxBone bone = m_pmx.BoneList[boneSelIndices[0]];
                            selIndices = GetSelectedIndices(lstIKLink);
                            if (selIndices.Length == 1)
                            {
                                selIndex = selIndices[0];
                                // The undo snapshot covers the whole owning bone, using the Bone
                                // category, because the link has no undo category of its own.
                                LegacyUndoBuffer undoLink = UndoManager.ConvertUndoBuffer(LegacyUndoType.Bone, boneSelIndices[0]);
                                if (this.UpdateFromCtrl_IKLink(bone.IK.LinkList[selIndex]))
                                {
                                    UndoManager.SetUndo(undoLink);
                                }
                                ViewPage = 2;
                            }
                            else
                            {
                                // A multi-link edit also receives the owning bone and its index,
                                // so it can record undo against that bone.
                                MultiUpdate_IKLink(sender as Control, bone, boneSelIndices[0], selIndices);
                                return;
                            }
                        }
                        break;
                    }
                case TabPage.Morph:
                    selIndices = GetSelectedIndices(lstMorph);
                    if (selIndices.Length == 1)
                    {
                        selIndex = selIndices[0];
                        // Morph edits set no ViewPage, so after the row rewrite they only register
                        // a deferred view update.
                        this.UpdateFromPage_Proc(
                            () => selIndex,
                            m_pmx.MorphList,
                            LegacyUndoType.Morph,
                            UpdateFromCtrl_Morph,
                            () => lstMorph.Items[selIndex] = PmxListFormat.Morph(m_pmx.MorphList[selIndex], selIndex));
                    }
                    else
                    {
                        MultiUpdate_Morph(sender as Control, selIndices);
                        return;
                    }
                    break;
                case TabPage.MorphOffset:
                    {
                        // Offsets belong to one morph, so a single morph must be selected before
                        // its offset list is consulted. Both the morph index and the offset index
                        // are range-checked before use.
                        var morphSelIndices = GetSelectedIndices(lstMorph);
                        if (morphSelIndices.Length == 1)
                        {
                            if (!m_pmx.MorphList.InRange(morphSelIndices[0])) return;
                            PmxMorph morph = m_pmx.MorphList[morphSelIndices[0]];
                            selIndices = GetSelectedIndices(lstMorphOffset);
                            if (selIndices.Length == 1)
                            {
                                selIndex = selIndices[0];
                                if (!morph.OffsetList.InRange(selIndex)) return;
                                // As with IK links, the undo snapshot is the whole parent morph,
                                // taken before the offset changes.
                                LegacyUndoBuffer undoOffset = UndoManager.ConvertUndoBuffer(LegacyUndoType.Morph, morphSelIndices[0]);
                                // The morph's Kind is passed along with the offset, for the offset
                                // parser to use.
                                if (this.UpdateFromCtrl_MorphOffset(morph.OffsetList[selIndex], morph.Kind))
                                {
                                    try
                                    {
                                        m_listEventSkip = true;
                                        UndoManager.SetUndo(undoOffset);
                                        // The row text is built from the morph, the model and the
                                        // index, not from the single offset alone.
                                        lstMorphOffset.Items[selIndex] = PmxListFormat.MorphOffset(morph, m_pmx, selIndex);
                                        lstMorphOffset.SelectedIndex = selIndex;
                                    }
                                    finally
                                    {
                                        m_listEventSkip = false;
                                    }
                                }
                            }
                            else
                            {
                                MultiUpdate_MorphOffset(sender as Control, morph, morphSelIndices[0], selIndices);
                                return;
                            }
                        }
                        break;
                    }
                case TabPage.Node:
                    selIndices = GetSelectedIndices(lstNode);
                    if (selIndices.Length == 1)
                    {
                        selIndex = selIndices[0];
                        this.UpdateFromPage_Proc(
                            () => selIndex,
                            m_pmx.NodeList,
                            LegacyUndoType.Node,
                            UpdateFromCtrl_Node,
                            () => lstNode.Items[selIndex] = PmxListFormat.Node(m_pmx.NodeList[selIndex], selIndex));
                    }
                    else
                    {
                        MultiUpdate_Node(sender as Control, selIndices);
                        return;
                    }
                    break;
                case TabPage.Body:
                    selIndices = GetSelectedIndices(lstBody);
                    if (selIndices.Length == 1)
                    {
                        selIndex = selIndices[0];
                        this.UpdateFromPage_Proc(
                            () => selIndex,
                            m_pmx.BodyList,
                            LegacyUndoType.Body,
                            UpdateFromCtrl_Body,
                            () =>
                            {
                                // Body rows are formatted with the bone list as well as the body.
                                lstBody.Items[selIndex] = PmxListFormat.Body(m_pmx.BodyList[selIndex], m_pmx.BoneList, selIndex);
                                // The state-type controls are refreshed from the body right after
                                // editing, as the existing note says a mode change is needed.
                                SetCtrl_BodyStateType(m_pmx.BodyList[selIndex]); // モード変更が必要
                            });
                        ViewPage = 3;
                    }
                    else
                    {
                        MultiUpdate_Body(sender as Control, selIndices);
                        return;
                    }
                    break;

                case TabPage.Joint:
                    selIndices = GetSelectedIndices(lstJoint);
                    if (selIndices.Length == 1)
                    {
                        selIndex = selIndices[0];
                        this.UpdateFromPage_Proc(
                            () => selIndex,
                            m_pmx.JointList,
                            LegacyUndoType.Joint,
                            UpdateFromCtrl_Joint,
                            () => lstJoint.Items[selIndex] = PmxListFormat.Joint(m_pmx.JointList[selIndex], m_pmx.BodyList, selIndex));
                        ViewPage = 4;
                    }
                    else
                    {
                        MultiUpdate_Joint(sender as Control, selIndices);
                        return;
                    }
                    break;
                case TabPage.SoftBody:
                    selIndices = GetSelectedIndices(lstSoftBody);
                    if (selIndices.Length == 1)
                    {
                        selIndex = selIndices[0];
                        this.UpdateFromPage_Proc(
                            () => selIndex,
                            m_pmx.SoftBodyList,
                            LegacyUndoType.SoftBody,
                            UpdateFromCtrl_SoftBody,
                            () =>
                            {
                                // Soft body rows are formatted with the material list.
                                lstSoftBody.Items[selIndex] = PmxListFormat.SoftBody(m_pmx.SoftBodyList[selIndex], m_pmx.MaterialList, selIndex);
                            });
                        // Soft body edits reuse the body redraw (case 3).
                        ViewPage = 3;
                    }
                    else
                    {
                        MultiUpdate_SoftBody(sender as Control, selIndices);
                        return;
                    }
                    break;
            }

            // When no specialised redraw was chosen, or the 3D view is hidden, the refresh is only
            // registered and the switch below is skipped.
            if (ViewPage < 0 || !PmxView.Visible)
            {
                RegisterViewUpdate();
                return;
            }

            // Every case passes false, the same flag for all five redraw methods.
            switch (ViewPage)
            {
                case 0:
                    UpdateView(false);
                    break;
                case 1:
                    UpdateView_Vertex(false);
                    break;
                case 2:
                    UpdateView_Bone(false);
                    break;
                case 3:
                    UpdateView_Body(false);
                    break;
                case 4:
                    UpdateView_Joint(false);
                    break;
            }
        }
        /// <summary>
        /// ヘッダ情報のコントロール値から更新。返り値は成功可否判断。
        /// </summary>
        /// <param name="header"></param>
        private bool UpdateFromCtrl_Header(PmxHeader header)
        {
            // One combo-index variable is reused for both header settings.
            int sel;

            // テキストエンコード方式
            sel = cmbInfo_TextEnc.SelectedIndex;
            // Index 0 selects UTF-16 and index 1 selects UTF-8. Any other index, including -1 for
            // no selection, leaves the encoding as it was.
            if (sel == 0) header.ElementFormat.StringEnc = PmxElementFormat.StringEncType.UTF16;
            if (sel == 1) header.ElementFormat.StringEnc = PmxElementFormat.StringEncType.UTF8;

            // 追加UV数
            sel = cmbInfo_UVA_Count.SelectedIndex;
            // The combo index is stored directly as the additional UV count, but only when
            // CP.InRange accepts it for the bounds 0 and 4. Otherwise the count is left unchanged.
            if (CP.InRange(0, 4, sel)) header.ElementFormat.UVACount = sel;

            // Always returns true, so the caller always records this header undo buffer.
            return true;
        }

        /// <summary>
        /// モデル情報のコントロール値から更新。返り値は成功可否判断。
        /// </summary>
        /// <param name="info"></param>
        private bool UpdateFromCtrl_ModelInfo(PmxModelInfo info)
        {
            // The shared name and comment boxes hold whichever language the toggle shows. Only
            // that language's fields are overwritten and the other language is left alone.
            bool jp = jeModelInfo.IsJP;

            // 名前
            if (jp) info.ModelName = txtInfo_ModelName.Text;
            else info.ModelNameE = txtInfo_ModelName.Text;

            // コメント
            if (jp) info.Comment = txtInfo_Comment.Text;
            else info.CommentE = txtInfo_Comment.Text;

            return true;
        }

        /// <summary>
        /// 頂点のコントロール値から更新。返り値は成功可否判断。
        /// </summary>
        /// <param name="vertex"></param>
        private bool UpdateFromCtrl_Vertex(PmxVertex vertex)
        {
            // In each field below, the value is written only when TryParse succeeds. Blank or
            // malformed text leaves that component unchanged.
            float result;

            // 位置
            if (float.TryParse(txtVertex_PosX.Text, out result)) vertex.Position.X = result;
            if (float.TryParse(txtVertex_PosY.Text, out result)) vertex.Position.Y = result;
            if (float.TryParse(txtVertex_PosZ.Text, out result)) vertex.Position.Z = result;

            // 法線
            if (float.TryParse(txtVertex_NormalX.Text, out result)) vertex.Normal.X = result;
            if (float.TryParse(txtVertex_NormalY.Text, out result)) vertex.Normal.Y = result;
            if (float.TryParse(txtVertex_NormalZ.Text, out result)) vertex.Normal.Z = result;

            // UV
            if (float.TryParse(txtVertex_UV_X.Text, out result)) vertex.UV.X = result;
            if (float.TryParse(txtVertex_UV_Y.Text, out result)) vertex.UV.Y = result;

            // UVA
            Func<Vector4> uv = () => !vertex.UVA.InRange(cmbVertex_UVA.SelectedIndex) ? Vector4.Zero : vertex.UVA[cmbVertex_UVA.SelectedIndex];
            Action<Vector4> set = (val) => { if (vertex.UVA.InRange(cmbVertex_UVA.SelectedIndex)) vertex.UVA[cmbVertex_UVA.SelectedIndex] = val; };
            // A disabled UVA combo skips this block, so the vertex's UVA values stay as they are.
            if (cmbVertex_UVA.Enabled)
            {
                var v = uv();
                // Unlike the other fields, a failed parse here stores 0 in that component, because
                // TryParse sets its out argument to zero on failure. The whole vector is then
                // written back.
                float.TryParse(txtVertex_UVA_X.Text, out v.X);
                float.TryParse(txtVertex_UVA_Y.Text, out v.Y);
                float.TryParse(txtVertex_UVA_Z.Text, out v.Z);
                float.TryParse(txtVertex_UVA_W.Text, out v.W);
                set(v);
            }

            // デフォーム
            if (CP.InRange(0, 3, cmbVertex_Deform.SelectedIndex)) vertex.Deform = (PmxVertex.DeformType)cmbVertex_Deform.SelectedIndex;

            int index;

            // ボーン番号
            if (int.TryParse(txtVertex_WeightBone0.Text, out index)) vertex.Weight[0].Bone = index;
            if (int.TryParse(txtVertex_WeightBone1.Text, out index)) vertex.Weight[1].Bone = index;
            if (int.TryParse(txtVertex_WeightBone2.Text, out index)) vertex.Weight[2].Bone = index;
            if (int.TryParse(txtVertex_WeightBone3.Text, out index)) vertex.Weight[3].Bone = index;

            // ボーン重み
            if (float.TryParse(txtVertex_Weight0.Text, out result)) vertex.Weight[0].Value = result;
            if (float.TryParse(txtVertex_Weight1.Text, out result)) vertex.Weight[1].Value = result;
            if (float.TryParse(txtVertex_Weight2.Text, out result)) vertex.Weight[2].Value = result;
            if (float.TryParse(txtVertex_Weight3.Text, out result)) vertex.Weight[3].Value = result;

            // SDEF
            if (float.TryParse(txtVertex_SDEF_C_X.Text, out result)) vertex.C0.X = result;
            if (float.TryParse(txtVertex_SDEF_C_Y.Text, out result)) vertex.C0.Y = result;
            if (float.TryParse(txtVertex_SDEF_C_Z.Text, out result)) vertex.C0.Z = result;
            if (float.TryParse(txtVertex_SDEF_R0_X.Text, out result)) vertex.R0.X = result;
            if (float.TryParse(txtVertex_SDEF_R0_Y.Text, out result)) vertex.R0.Y = result;
            if (float.TryParse(txtVertex_SDEF_R0_Z.Text, out result)) vertex.R0.Z = result;
            if (float.TryParse(txtVertex_SDEF_R1_X.Text, out result)) vertex.R1.X = result;
            if (float.TryParse(txtVertex_SDEF_R1_Y.Text, out result)) vertex.R1.Y = result;
            if (float.TryParse(txtVertex_SDEF_R1_Z.Text, out result)) vertex.R1.Z = result;

            // エッジ倍率
            if (float.TryParse(txtVertex_EdgeScale.Text, out result)) vertex.EdgeScale = result;

            // ==== 整合性処理 ===
            vertex.SDEF = false;
            switch (vertex.Deform)
            {
                case PmxVertex.DeformType.BDEF1:
                    break;
                case PmxVertex.DeformType.BDEF2:
                    // For two-bone blending, the second weight is recomputed from the first and
                    // any typed second weight is discarded. For example, weight 0 = 0.7 gives
                    // weight 1 = 0.3. Deform types not listed keep all four typed weights
                    // unchanged.
                    vertex.Weight[1].Value =
                        1f - vertex.Weight[0].Value;
                    break;
                case PmxVertex.DeformType.SDEF:
                    vertex.Weight[1].Value =
                        1f - vertex.Weight[0].Value;
                    // SDEF also uses the complementary weight, and it is the only type that sets
                    // the SDEF flag.
                    vertex.SDEF = true;
                    break;
            }

            // Always returns true, so the caller always treats the vertex as changed.
            return true;
        }

        /// <summary>
        /// 面のコントロール値から更新。返り値は成功可否判断。
        /// </summary>
        /// <param name="faceList"></param>
        /// <param name="ix"></param>
        private bool UpdateFromCtrl_Face(List<int> faceList, int ix)
        {
            int result;
            // ix is a face number and is turned into the first flat index: face 2 edits entries 6,
            // 7 and 8. The typed vertex numbers are not validated against the vertex list.
            int si = ix * 3;

            // 頂点番号1
            if (int.TryParse(txtFace_V0.Text, out result)) faceList[si] = result;

            // 頂点番号2
            if (int.TryParse(txtFace_V1.Text, out result)) faceList[si + 1] = result;

            // 頂点番号3
            if (int.TryParse(txtFace_V2.Text, out result)) faceList[si + 2] = result;

            // Always returns true, so the caller always registers the face undo and rewrites the
            // row.
            return true;
        }

        /// <summary>
        /// 材質のコントロール値から更新。返り値は成功可否判断。
        /// </summary>
        /// <param name="m"></param>
        private bool UpdateFromCtrl_Material(PmxMaterial m)
        {
            // 名前
            if (jeMaterialName.IsJP) m.Name = txtMaterial_Name.Text;
            else m.NameE = txtMaterial_Name.Text;

            // val is shared by every parse and by the limit closure, which clamps the value just
            // parsed before it is stored.
            float val = 0;
            // The clamp setting is read once, so the whole material is processed under one choice
            // of limit.
            var colLim = MenuItem_Material_ColorLimit.Checked;
            Action limit = () =>
            {
                if (colLim)
                {
                    // With limiting on, a typed 1.5 is stored as 1 and -0.2 as 0. With limiting
                    // off, values pass through unchanged.
                    if (val < 0) val = 0;
                    if (val > 1) val = 1;
                }
            };

            // ディフューズ
            if (float.TryParse(txtMaterial_Dif_R.Text, out val))
            {
                limit();
                m.Diffuse.Red = val;
            }
            if (float.TryParse(txtMaterial_Dif_G.Text, out val))
            {
                limit();
                m.Diffuse.Green = val;
            }
            if (float.TryParse(txtMaterial_Dif_B.Text, out val))
            {
                limit();
                m.Diffuse.Blue = val;
            }
            if (float.TryParse(txtMaterial_Dif_A.Text, out val))
            {
                limit();
                m.Diffuse.Alpha = val;
            }

            // スペキュラ
            if (float.TryParse(txtMaterial_Spe_R.Text, out val))
            {
                limit();
                m.Specular.Red = val;
            }
            if (float.TryParse(txtMaterial_Spe_G.Text, out val))
            {
                limit();
                m.Specular.Green = val;
            }
            if (float.TryParse(txtMaterial_Spe_B.Text, out val))
            {
                limit();
                m.Specular.Blue = val;
            }
            // Specular power is never clamped, because it is stored without calling limit.
            if (float.TryParse(txtMaterial_Spe_Pw.Text, out val)) m.Power = val;

            // アンビエント
            if (float.TryParse(txtMaterial_Amb_R.Text, out val))
            {
                limit();
                m.Ambient.Red = val;
            }
            if (float.TryParse(txtMaterial_Amb_G.Text, out val))
            {
                limit();
                m.Ambient.Green = val;
            }
            if (float.TryParse(txtMaterial_Amb_B.Text, out val))
            {
                limit();
                m.Ambient.Blue = val;
            }

            // 両面描画
            m.ClearFlags();
            // フラグ
            m.SetFlag(PmxMaterial.MaterialFlags.BothDraw, chkMaterial_Flag_BothDraw.Checked);
            // 影
            m.SetFlag(PmxMaterial.MaterialFlags.Shadow, chkMaterial_Flag_Shadow.Checked);
            // セルフシャドウマップ
            m.SetFlag(PmxMaterial.MaterialFlags.SelfMap, chkMaterial_Flag_SelfMap.Checked);
            // セルフシャドウ
            m.SetFlag(PmxMaterial.MaterialFlags.Self, chkMaterial_Flag_Self.Checked);
            // 頂点描画モード
            m.SetFlag(PmxMaterial.MaterialFlags.VertexColor, chkMaterial_Flag_VertexColor.Checked);
            // 描画モード
            if (cmbMaterial_Flag_ExDraw.SelectedIndex == 1)
            {
                m.SetFlag(PmxMaterial.MaterialFlags.DrawPoint, true);
                m.SetFlag(PmxMaterial.MaterialFlags.DrawLine, false);
            }
            else if (cmbMaterial_Flag_ExDraw.SelectedIndex == 2)
            {
                m.SetFlag(PmxMaterial.MaterialFlags.DrawPoint, false);
                m.SetFlag(PmxMaterial.MaterialFlags.DrawLine, true);
            }
            else
            {
                m.SetFlag(PmxMaterial.MaterialFlags.DrawPoint, false);
                m.SetFlag(PmxMaterial.MaterialFlags.DrawLine, false);
            }
            // エッジ描画
            m.SetFlag(PmxMaterial.MaterialFlags.Edge, chkMaterial_Edge.Checked);

            // エッジサイズ
            if (float.TryParse(txtMaterial_EdgeSize.Text, out val)) m.EdgeSize = val;

            // エッジカラー
            if (float.TryParse(txtMaterial_EdgeCol_R.Text, out val))
            {
                limit();
                m.EdgeColor.Red = val;
            }
            if (float.TryParse(txtMaterial_EdgeCol_G.Text, out val))
            {
                limit();
                m.EdgeColor.Green = val;
            }
            if (float.TryParse(txtMaterial_EdgeCol_B.Text, out val))
            {
                limit();
                m.EdgeColor.Blue = val;
            }
            if (float.TryParse(txtMaterial_EdgeCol_A.Text, out val))
            {
                limit();
                m.EdgeColor.Alpha = val;
            }

            // テクスチャ
            m.Tex = txtMaterial_Tex.Text;

            // スフィア
            m.Sphere = txtMaterial_Sph.Text;
            // An unselected sphere mode combo (-1) is stored as mode 0, not as an invalid enum
            // value.
            m.SphereMode = (PmxMaterial.SphereModeType)(cmbMaterial_SphMode.SelectedIndex < 0 ? 0 : cmbMaterial_SphMode.SelectedIndex);

            // トゥーン
            m.Toon = txtMaterial_Toon.Text;

            // メモ
            m.Memo = txtMaterial_Memo.Text;

            return true;
        }

        /// <summary>
        /// ボーンのコントロール値から更新。返り値は成功可否判断。
        /// </summary>
        /// <param name="b"></param>
        private bool UpdateFromCtrl_Bone(PmxBone b)
        {
            // 名前
            if (jeBoneName.IsJP) b.Name = txtBone_Name.Text;
            else b.NameE = txtBone_Name.Text;

            // As with vertices, each numeric field is written only when it parses, so bad text
            // keeps the old value.
            float result;
            int index;

            // 位置
            if (float.TryParse(txtBone_PosX.Text, out result)) b.Position.X = result;
            if (float.TryParse(txtBone_PosY.Text, out result)) b.Position.Y = result;
            if (float.TryParse(txtBone_PosZ.Text, out result)) b.Position.Z = result;

            // 親ボーン
            if (int.TryParse(txtBone_Parent.Text, out index)) b.Parent = index;

            // Flags are cleared before being rebuilt, so clearing a checkbox removes its flag.
            b.ClearFlags();
            // 回転可能
            b.SetFlag(PmxBone.BoneFlags.Rot, chkBone_Flag_Rot.Checked);
            // 移動可能
            b.SetFlag(PmxBone.BoneFlags.Trans, chkBone_Flag_Trans.Checked);
            // IK
            b.SetFlag(PmxBone.BoneFlags.IK, chkBone_Flag_IK.Checked);
            // 表示
            b.SetFlag(PmxBone.BoneFlags.Visible, chkBone_Flag_Visible.Checked);
            // 操作可
            b.SetFlag(PmxBone.BoneFlags.Enable, chkBone_Flag_Enable.Checked);
            // 接続先:ボーン
            b.SetFlag(PmxBone.BoneFlags.ToBone, rdBone_ToBone.Checked);
            // Only the chosen connection form is read. The inactive one (target bone or offset)
            // keeps its old stored value.
            if (rdBone_ToBone.Checked) 
            {
                // 接続先:ボーン
                if (int.TryParse(txtBone_ToBone.Text, out index)) b.To_Bone = index;
            }
            else 
            {
                // 接続先:オフセット
                if (float.TryParse(txtBone_ToOffsetX.Text, out result)) b.To_Offset.X = result;
                if (float.TryParse(txtBone_ToOffsetY.Text, out result)) b.To_Offset.Y = result;
                if (float.TryParse(txtBone_ToOffsetZ.Text, out result)) b.To_Offset.Z = result;
            }
            // 回転付与:ローカル
            b.SetFlag(PmxBone.BoneFlags.AppendLocal, chkBone_AppendLocal.Checked);
            // 回転付与:回転
            b.SetFlag(PmxBone.BoneFlags.AppendRot, chkBone_AppendRot.Checked);
            // 回転付与:移動
            b.SetFlag(PmxBone.BoneFlags.AppendTrans, chkBone_AppendTrans.Checked);
            // 回転付与:親
            if (chkBone_AppendRot.Checked || chkBone_AppendTrans.Checked)
            {
                if (float.TryParse(txtBone_AppendRatio.Text, out result)) b.AddRatio = result;
                if (int.TryParse(txtBone_AppendParent.Text, out index)) b.AddParent = index;
            }
            // 軸固定
            b.SetFlag(PmxBone.BoneFlags.Axis, chkBone_Axis.Checked);
            // Axis and local axis vectors are read only while their checkbox is on. Turning one
            // off clears the flag but keeps the stored vector.
            if (chkBone_Axis.Checked) 
            {
                // 軸ベクトル
                if (float.TryParse(txtBone_AxisX.Text, out result)) b.Axis.X = result;
                if (float.TryParse(txtBone_AxisY.Text, out result)) b.Axis.Y = result;
                if (float.TryParse(txtBone_AxisZ.Text, out result)) b.Axis.Z = result;
            }
            // ローカル軸
            b.SetFlag(PmxBone.BoneFlags.Local, chkBone_Local.Checked);
            if (chkBone_Local.Checked)
            {
                if (float.TryParse(txtBone_LocalX_X.Text, out result)) b.LocalX.X = result;
                if (float.TryParse(txtBone_LocalX_Y.Text, out result)) b.LocalX.Y = result;
                if (float.TryParse(txtBone_LocalX_Z.Text, out result)) b.LocalX.Z = result;
                if (float.TryParse(txtBone_LocalZ_X.Text, out result)) b.LocalZ.X = result;
                if (float.TryParse(txtBone_LocalZ_Y.Text, out result)) b.LocalZ.Y = result;
                if (float.TryParse(txtBone_LocalZ_Z.Text, out result)) b.LocalZ.Z = result;
            }
            // 変形階層
            if (int.TryParse(txtBone_Level.Text, out index)) b.Level = index;
            // 物理後変形
            b.SetFlag(PmxBone.BoneFlags.AfterPhysics, chkBone_AfterPhysics.Checked);
            // 外部親変形
            b.SetFlag(PmxBone.BoneFlags.ExtKey, chkBone_ExtKey.Checked);
            // The external key is parsed whether or not the ExtKey flag is checked.
            if (int.TryParse(txtBone_ExtKey.Text, out index)) b.ExtKey = index;

            // IK target, loop count and angle are read only for IK bones. The typed angle goes
            // through D2R before it is stored.
            if (chkBone_Flag_IK.Checked)
            {
                // IKターゲットボーン 
                if (int.TryParse(txtIK_Target.Text, out index)) b.IK.Target = index;
                // IKループ 
                if (int.TryParse(txtIK_Loop.Text, out index)) b.IK.LoopCount = index;
                // 1回あたりの制限 
                if (float.TryParse(txtIK_LimitOnce.Text, out result)) b.IK.Angle = result.D2R();
            }
            // Always returns true, so the caller always records the bone undo snapshot.
            return true;
        }

        /// <summary>
        /// IKLinkのコントロール値から更新。返り値は成功可否判断。
        /// </summary>
        /// <param name="link"></param>
        private bool UpdateFromCtrl_IKLink(PmxIK.IKLink link)
        {
            // 角度制限
            link.IsLimit = chkIK_Limit.Checked;

            // 下限
            float result;
            // Each typed bound goes through D2R before it is stored. A field that fails to parse
            // keeps its old bound.
            if (float.TryParse(txtIK_Limit_XL.Text, out result)) link.Low.X = result.D2R();
            if (float.TryParse(txtIK_Limit_XH.Text, out result)) link.High.X = result.D2R();
            if (float.TryParse(txtIK_Limit_YL.Text, out result)) link.Low.Y = result.D2R();
            if (float.TryParse(txtIK_Limit_YH.Text, out result)) link.High.Y = result.D2R();
            if (float.TryParse(txtIK_Limit_ZL.Text, out result)) link.Low.Z = result.D2R();
            if (float.TryParse(txtIK_Limit_ZH.Text, out result)) link.High.Z = result.D2R();

            // Always returns true, so the owning bone's undo snapshot is always registered.
            return true;
        }

        /// <summary>
        /// モーフのコントロール値から更新。返り値は成功可否判断。
        /// </summary>
        /// <param name="m"></param>
        private bool UpdateFromCtrl_Morph(PmxMorph m)
        {
            // 名前
            if (jeMorphName.IsJP) m.Name = txtMorph_Name.Text;
            else m.NameE = txtMorph_Name.Text;

            // 操作パネル
            if (cmbMorph_Panel.SelectedIndex >= 0) m.Panel = cmbMorph_Panel.SelectedIndex + 1; // 実際の値は1～4

            // Always returns true, so the caller always treats the morph as changed.
            return true;
        }
        #endregion
    }
}
