/*
 * Refreshes the editor form after an undo and wires edits made in the form's controls back into
 * the model. UndoProc reads the undo buffer's type and index, rebuilds or rewrites the matching
 * list rows from the current m_pmx data, and selects the matching tab. It records in a shared
 * UpdatedEventArgs which model parts changed, then picks a preview refresh: a deferred
 * RegisterUpdate, a full UpdateModel rebuild, or a grouped UpdateModel_Group update. In the other
 * direction, SetEvent_CtrlUpdate attaches handlers that route text box, combo box, check box,
 * radio button and soft-body slider changes to UpdateFromPage with the owning TabPage.
 * UpdateFromPage_Proc is the shared step that pushes an undo entry and refreshes a list once an
 * item has really changed.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using PmxLib;
using PEPlugin;
using PEPlugin.SDX;
using PEPlugin.Pmx;
using PEPlugin.Pmd;
using PEPlugin.Form;
using SlimDX;
using PmxViewForm;

namespace PmxEditor {
    /// <summary>
    /// PmxEditorメインフォーム
    /// インスタンスは複数立ち上がるが、実質一つだけ
    /// 原則、必ずunitasksシングルスレッドから操作する
    /// </summary>
    internal partial class PmxForm : Form, IPXPmxConnector, IPEPmdConnector, IPEFormConnector {
        /// <summary>
        /// Undoを行いUndo情報に従って画面を更新する
        /// </summary>
        /// <param name="buf">Undo情報</param>
        /// <param name="updateView">プレビュー更新</param>
        PMXDraw.UpdatedEventArgs UndoProc(LegacyUndoBuffer buf, bool updateView, PMXDraw.UpdatedEventArgs updateFlags = null) {
            // 更新受付停止
            try {
                // LoopBuffer calls back in with its own flags object, so nested calls add to one
                // set of flags instead of each starting fresh.
                if(updateFlags == null) {
                    updateFlags = new PMXDraw.UpdatedEventArgs();
                }

                int i1, i2;
                int listV;
                TabPage tp = TabPage.Null;

                // テクスチャ、毛、剛体の可視関係の更新が必要かの判定
                m_viewUpdateFlag = false;
                // spedUpdate chooses the preview path at the end: true takes the direct
                // UpdateModel/UpdateModel_Group route, false defers through
                // PmxView.RegisterUpdate. It starts from whether the preview is visible, and each
                // case may override it.
                bool spedUpdate = PmxView.Visible;

                // 変更を戻す
                switch (buf.Type) {
                    // モデルの変更を戻す
                    case LegacyUndoType.Model:
                        // A whole-model undo turns off the preview refresh entirely, so neither
                        // RegisterUpdate nor UpdateModel runs for it here.
                        spedUpdate = false;
                        updateView = false;
                        break;

                    case LegacyUndoType.AllList:
                        // Every list is rebuilt, so no single tab is chosen and tp stays
                        // TabPage.Null.
                        UpdateList_All();

                        // リストのパターンで不明な場合は無条件再描画する
                        if(buf.Index < 0) {
                            // A negative index takes the direct rebuild path even when the preview
                            // is hidden.
                            spedUpdate = true;
                        }
                        // ForcedUpdate makes the final step call the full UpdateModel rebuild
                        // rather than the grouped update.
                        updateFlags.ForcedUpdate = true;
                        break;

                    // ヘッダの変更を戻す
                    case LegacyUndoType.Header:
                        // Header and model-info undos only refill the info controls and defer the
                        // preview through RegisterUpdate.
                        tp = TabPage.Info;
                        SetCtrl_Header();
                        spedUpdate = false;
                        break;

                    // モデル情報の変更を戻す
                    case LegacyUndoType.ModelInfo:
                        tp = TabPage.Info;
                        SetCtrl_ModelInfo();
                        spedUpdate = false;
                        break;

                    // 頂点の変更を戻す
                    case LegacyUndoType.Vertex:
                        tp = TabPage.Vertex;
                        // Only the one row at buf.Index is rewritten. An index outside the list
                        // leaves the rows alone, but the vertex and weight flags below are still
                        // raised.
                        if(0 <= buf.Index && buf.Index < lstVertex.Items.Count) {
                            lstVertex.Items[buf.Index] = PmxListFormat.Vertex(m_pmx.VertexList[buf.Index], buf.Index);
                            lstVertex.SelectedIndex = buf.Index;
                        }
                        // A vertex undo also flags weights, so the grouped update refreshes both.
                        updateFlags.Vertex = true;
                        updateFlags.Weight = true;
                        break;

                    // リストの項目が削減したときに戻す
                    case LegacyUndoType.DeleteVertex:
                        // Only the vertex flag is raised here, with no list rebuild and no tab
                        // switch.
                        updateFlags.Vertex = true;
                        break;

                    case LegacyUndoType.ReplaceVertex:
                    case LegacyUndoType.VertexList:
                        updateFlags.Vertex = true;
                        updateFlags.Weight = true;
                        break;

                    // 頂点の増加数を戻す
                    case LegacyUndoType.AddVertex:
                    case LegacyUndoType.ChangeVertexCount:
                        // A negative index skips the list rebuild and the tab switch, but the
                        // vertex and weight flags are still set below.
                        if(buf.Index >= 0) {
                            tp = TabPage.Vertex;
                            // The selected row is saved before UpdateList_Vertex rebuilds the
                            // items and restored afterwards through SafeSetSelectedIndices, so the
                            // user keeps their place.
                            listV = lstVertex.SelectedIndex;
                            UpdateList_Vertex();
                            SafeSetSelectedIndices(lstVertex, listV);
                        }
                        updateFlags.Vertex = true;
                        updateFlags.Weight = true;
                        break;

                    // 面の変更を戻す
                    case LegacyUndoType.Face:
                        tp = TabPage.Face;
                        // buf.Index counts face corners, three per triangle. Rounding down to a
                        // multiple of three finds the triangle's first corner, and dividing by
                        // three gives its row; for example, index 7 gives faceIx 6 and row 2,
                        // built from FaceList[6..8].
                        int faceIx = (int)(buf.Index / 3) * 3;
                        i2 = (int)(faceIx / 3);
                        if(0 <= i2 && i2 < lstFace.Items.Count) {
                            lstFace.Items[i2] =
                                PmxListFormat.Face(
                                m_pmx.FaceList[faceIx],
                                m_pmx.FaceList[faceIx + 1],
                                m_pmx.FaceList[faceIx + 2],
                                i2);
                            lstFace.SelectedIndex = i2;
                        }
                        updateFlags.Face = true;
                        break;

                    // リストの項目が削減したときに戻す
                    case LegacyUndoType.DeleteFace:
                    case LegacyUndoType.ReplaceFace:
                    case LegacyUndoType.FaceList:
                        // Delete, replace and whole-list face undos rebuild the entire face list,
                        // keeping the previous selection where SafeSetSelectedIndices allows.
                        tp = TabPage.Face;
                        listV = lstFace.SelectedIndex;
                        UpdateList_Face();
                        SafeSetSelectedIndices(lstFace, listV);
                        updateFlags.Face = true;
                        break;


                    // 面の増加数を戻す
                    case LegacyUndoType.AddFace:
                        // The Face tab is selected, but the face list is not rebuilt; only the
                        // vertex and face flags are raised.
                        tp = TabPage.Face;
                        updateFlags.Vertex = true;
                        updateFlags.Face = true;
                        break;

                    // 材質の変更を戻す
                    case LegacyUndoType.Material:
                        tp = TabPage.Material;
                        // ForcedUpdate is raised only when the row index is in range; otherwise no
                        // flag is added for this material undo.
                        if(0 <= buf.Index && buf.Index < lstMaterial.Items.Count) {
                            lstMaterial.Items[buf.Index] = PmxListFormat.NXName(m_pmx.MaterialList[buf.Index], buf.Index);
                            lstMaterial.SelectedIndex = buf.Index;
                            updateFlags.ForcedUpdate = true;
                        }
                        break;

                    // 材料リストを戻す
                    case LegacyUndoType.AddMaterial:
                    case LegacyUndoType.ReplaceMaterial:
                    case LegacyUndoType.MaterialList:
                        tp = TabPage.Material;
                        listV = lstMaterial.SelectedIndex;
                        UpdateList_Material();
                        SafeSetSelectedIndices(lstMaterial, listV);
                        // Material list changes always take the full UpdateModel rebuild, never
                        // the grouped update, when the direct path is used.
                        updateFlags.ForcedUpdate = true;
                        break;

                    // ボーンの変更を戻す
                    case LegacyUndoType.Bone:
                    // IK link undos share the bone row refresh, because the link data lives on the
                    // bone item.
                    case LegacyUndoType.IKLink:
                        tp = TabPage.Bone;
                        if(0 <= buf.Index && buf.Index < lstBone.Items.Count) {
                            lstBone.Items[buf.Index] = PmxListFormat.NXName(m_pmx.BoneList[buf.Index], buf.Index);
                            lstBone.SelectedIndex = buf.Index;
                        }
                        updateFlags.Bone = true;
                        break;

                    // ボーンリストを戻す
                    case LegacyUndoType.AddBone:
                    case LegacyUndoType.ReplaceBone:
                    case LegacyUndoType.BoneList:
                        tp = TabPage.Bone;
                        listV = lstBone.SelectedIndex;
                        UpdateList_Bone();
                        SafeSetSelectedIndices(lstBone, listV);
                        updateFlags.Bone = true;
                        // Rebuilding the bone list also flags weights, as well as bones.
                        updateFlags.Weight = true;
                        break;

                    // モーフの変更を戻す
                    case LegacyUndoType.Morph:
                        tp = TabPage.Morph;
                        if(0 <= buf.Index && buf.Index < lstMorph.Items.Count) {
                            lstMorph.Items[buf.Index] = PmxListFormat.Morph(m_pmx.MorphList[buf.Index], buf.Index);
                            lstMorph.SelectedIndex = buf.Index;
                        }
                        // Morph undos never use the direct model update; the preview is deferred
                        // through RegisterUpdate.
                        spedUpdate = false;
                        break;

                    // モーフリストを戻す
                    case LegacyUndoType.AddMorph:
                    case LegacyUndoType.ReplaceMorph:
                    case LegacyUndoType.MorphList:
                        tp = TabPage.Morph;
                        listV = lstMorph.SelectedIndex;
                        UpdateList_Morph();
                        SafeSetSelectedIndices(lstMorph, listV);
                        spedUpdate = false;
                        break;

                    // 表示枠の変更を戻す
                    case LegacyUndoType.Node:
                        tp = TabPage.Node;
                        if(0 <= buf.Index && buf.Index < lstNode.Items.Count) {
                            lstNode.Items[buf.Index] = PmxListFormat.Node(m_pmx.NodeList[buf.Index], buf.Index);
                            lstNode.SelectedIndex = buf.Index;
                        }
                        // Both node combo boxes are refilled after the row is rewritten, and the
                        // selection is then applied again through SafeSetSelectedIndices.
                        UpdateCtrl_cmbNodeMorph();
                        UpdateCtrl_cmbNodeBone();
                        SafeSetSelectedIndices(lstNode, buf.Index);
                        spedUpdate = false;
                        break;

                    // 表示枠リストを戻す
                    case LegacyUndoType.AddNode:
                    case LegacyUndoType.ReplaceNode:
                    case LegacyUndoType.NodeList:
                        tp = TabPage.Node;
                        listV = lstNode.SelectedIndex;
                        UpdateList_Node();
                        SafeSetSelectedIndices(lstNode, listV);
                        UpdateCtrl_cmbNodeMorph();
                        UpdateCtrl_cmbNodeBone();
                        spedUpdate = false;
                        break;

                    // 剛体の変更を戻す
                    case LegacyUndoType.Body:
                        tp = TabPage.Body;
                        if(0 <= buf.Index && buf.Index < lstBody.Items.Count) {
                            lstBody.Items[buf.Index] = PmxListFormat.Body(m_pmx.BodyList[buf.Index], m_pmx.BoneList, buf.Index);
                            lstBody.SelectedIndex = buf.Index;
                        }
                        updateFlags.Body = true;
                        break;

                    // 剛体リストを戻す
                    case LegacyUndoType.AddBody:
                    case LegacyUndoType.ReplaceBody:
                    case LegacyUndoType.BodyList:
                        tp = TabPage.Body;
                        listV = lstBody.SelectedIndex;
                        // Joint rows are formatted with BodyList (see the Joint case), so a body
                        // list change also rebuilds the joint list to keep body references in
                        // joint rows current.
                        UpdateList_Body();
                        UpdateList_Joint();
                        SafeSetSelectedIndices(lstBody, listV);
                        updateFlags.Body = true;
                        break;

                    // ジョイントの変更を戻す
                    case LegacyUndoType.Joint:
                        tp = TabPage.Joint;
                        if(0 <= buf.Index && buf.Index < lstJoint.Items.Count) {
                            lstJoint.Items[buf.Index] = PmxListFormat.Joint(m_pmx.JointList[buf.Index], m_pmx.BodyList, buf.Index);
                            lstJoint.SelectedIndex = buf.Index;
                        }
                        updateFlags.Joint = true;
                        break;

                    // ジョイントリストを戻す
                    case LegacyUndoType.AddJoint:
                    case LegacyUndoType.ReplaceJoint:
                    case LegacyUndoType.JointList:
                        tp = TabPage.Joint;
                        listV = lstJoint.SelectedIndex;
                        UpdateList_Joint();
                        SafeSetSelectedIndices(lstJoint, listV);
                        updateFlags.Joint = true;
                        break;

                    // 単体ソフトボディの変更を戻す
                    case LegacyUndoType.SoftBody:
                        tp = TabPage.SoftBody;
                        if(0 <= buf.Index && buf.Index < lstSoftBody.Items.Count) {
                            // spedUpdate is cleared only when the index is in range; otherwise the
                            // path still follows the preview's visibility.
                            lstSoftBody.Items[buf.Index] = PmxListFormat.SoftBody(m_pmx.SoftBodyList[buf.Index], m_pmx.MaterialList, buf.Index);
                            lstSoftBody.SelectedIndex = buf.Index;
                            spedUpdate = false;
                        }
                        break;

                    // ソフトボディリストを戻す
                    case LegacyUndoType.AddSoftBody:
                    case LegacyUndoType.ReplaceSoftBody:
                    case LegacyUndoType.SoftBodyList:
                        tp = TabPage.SoftBody;
                        listV = lstSoftBody.SelectedIndex;
                        UpdateList_SoftBody();
                        SafeSetSelectedIndices(lstSoftBody, listV);
                        spedUpdate = false;
                        break;

                    // リンク関係の変更を戻す
                    case LegacyUndoType.SetLink:
                    case LegacyUndoType.AddLink:
                    case LegacyUndoType.AddLink2:
                    case LegacyUndoType.RemoveLink:
                    case LegacyUndoType.RemoveLink2:
                    case LegacyUndoType.RemoveMultiLink:
                        // All six link undo types only raise the anchor flag; the same set is
                        // recognised by IsAnchorUndo.
                        updateFlags.Anchor = true;
                        break;

                    // 複数項目の操作
                    case LegacyUndoType.LoopBuffer:
                        // For a loop buffer, Index holds how many entries of the LegacyUndoBuffer
                        // array in Data to replay. Each entry runs with updateView false and the
                        // shared updateFlags, so a single preview refresh happens afterwards using
                        // the merged flags.
                        i1 = buf.Index;
                        LegacyUndoBuffer[] bufs = (LegacyUndoBuffer[])buf.Data;
                        for(int i = 0; i < i1; i++) {
                            UndoProc(bufs[i], false, updateFlags);
                        }
                        // The refresh after the loop uses this call's spedUpdate, because the
                        // nested calls' choices stay local to them.
                        updateView = true;
                        break;

                    // Undeスキップ
                    case LegacyUndoType.SkipUndo:
                        // SkipUndo changes nothing, but the view step below still runs with the
                        // caller's updateView and the visibility-based path.
                        break;
                }
                // The tab control is switched only when a case set a non-negative page and this
                // form is the active form, so an undo applied to an inactive window leaves its
                // tabs where they were.
                if(tp >= 0 && this == Form.ActiveForm) {
                    tabPmxData.SelectedIndex = (int)tp;
                }
                if(updateView) {
                    if(!spedUpdate) {
                        // 更新処理
                        PmxView.RegisterUpdate();
                    } else {
                        // When the direct path is used, ForcedUpdate or IsFalse on the flags leads
                        // to a full UpdateModel rebuild; otherwise only the flagged groups are
                        // refreshed by UpdateModel_Group.
                        if(updateFlags.ForcedUpdate || updateFlags.IsFalse) {
                            PmxView.PmxDraw.UpdateModel(); //再構築
                        } else {
                            PmxView.PmxDraw.UpdateModel_Group(updateFlags); //高速更新
                        }
                    }
                }

                // The flags are returned so a caller can see, or keep adding to, what this undo
                // touched.
                return updateFlags;
            } finally {
                // 更新受付再開
                m_viewUpdateFlag = true;
            }

        }

        /// <summary>
        /// アンカー情報に関するUndoタイプならtrueを上げる
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        bool IsAnchorUndo(LegacyUndoType t) {
            // Returns true only for SetLink, AddLink, AddLink2, RemoveLink, RemoveLink2 and
            // RemoveMultiLink, the same types that set the anchor flag in UndoProc; every other
            // type gives false.
            bool flag = false;
            switch(t) {
                case LegacyUndoType.SetLink:
                case LegacyUndoType.AddLink:
                case LegacyUndoType.AddLink2:
                case LegacyUndoType.RemoveLink:
                case LegacyUndoType.RemoveLink2:
                case LegacyUndoType.RemoveMultiLink:
                    flag = true;
                    break;
            }
            return flag;
        }

        // イベント

        void Event_TextChanged(object sender, EventArgs e) {
            // Every exception is swallowed, including the one the TextTabTable lookup throws for a
            // text box it has no entry for, so a bad edit never reaches the UI loop.
            try {
                // 新規作成や再読み込み時は、イベントをスキップする
                if(m_initFlag) {
                    // While m_initFlag is set, text changes come from the form filling its own
                    // controls, not from the user, so they must not be written back to the model.
                    return;
                }

                // テキスト変更
                TextBox tb = sender as TextBox;
                if(tb == null) {
                    return;
                }

                TabPage tab = TextTabTable[tb];
                int selected = 0;
                // On the vertex, face and morph-offset pages the caret position is saved before
                // the update and put back after it. If the box's text is reassigned during
                // UpdateFromPage, the caret then returns to where the user was typing.
                if(tab == TabPage.Vertex || tab == TabPage.Face || tab == TabPage.MorphOffset) {
                    selected = tb.SelectionStart;
                }

                // The page the box belongs to decides which model item UpdateFromPage edits; the
                // sender is passed so it can tell which field changed.
                UpdateFromPage(tab, sender);

                if(tab == TabPage.Vertex || tab == TabPage.Face || tab == TabPage.MorphOffset) {
                    tb.SelectionStart = selected;
                }
            } catch(Exception) {
            }
        }

        void SetEvent_CtrlUpdate() {
            // Text boxes listed in NoChangedEventTextCtrlTable commit only on losing focus or on
            // Return, while every other text box commits on each keystroke through TextChanged.
            foreach(TextBox ctrl in TextTabTable.Keys) {
                if(NoChangedEventTextCtrlTable.ContainsKey(ctrl)) {
                    ctrl.LostFocus += new EventHandler(Event_TextChanged);
                    // Return is turned into the same handler call as losing focus; the key itself
                    // is not marked handled, so it still reaches the box.
                    ctrl.KeyDown += (sender, e) => {
                        try {
                            if(e.KeyCode == Keys.Return) {
                                Event_TextChanged(sender, EventArgs.Empty);
                            }
                        } catch(Exception) {

                        }
                    };
                } else {
                    ctrl.TextChanged += new EventHandler(Event_TextChanged);
                }
            }

            // テキストボックスではない入力欄の更新データ格納
            // 参照は取っておく必要はある

            // コンボボックス
            cmbInfo_TextEnc.SelectedIndexChanged += UpdateEvent_CtrlChanged(cmbInfo_TextEnc, TabPage.Info);
            // Each non-text control gets its own closure from UpdateEvent_CtrlChanged that carries
            // the control and its tab page.
            cmbInfo_UVA_Count.SelectedIndexChanged += UpdateEvent_CtrlChanged(cmbInfo_UVA_Count, TabPage.Info);
            cmbVertex_Deform.SelectedIndexChanged += UpdateEvent_CtrlChanged(cmbVertex_Deform, TabPage.Vertex);

            // 材質チェックボックス
            chkMaterial_Flag_BothDraw.CheckedChanged += UpdateEvent_CtrlChanged(chkMaterial_Flag_BothDraw, TabPage.Material);
            chkMaterial_Flag_Shadow.CheckedChanged += UpdateEvent_CtrlChanged(chkMaterial_Flag_Shadow, TabPage.Material);
            chkMaterial_Flag_SelfMap.CheckedChanged += UpdateEvent_CtrlChanged(chkMaterial_Flag_SelfMap, TabPage.Material);
            chkMaterial_Flag_Self.CheckedChanged += UpdateEvent_CtrlChanged(chkMaterial_Flag_Self, TabPage.Material);
            chkMaterial_Edge.CheckedChanged += UpdateEvent_CtrlChanged(chkMaterial_Edge, TabPage.Material);
            cmbMaterial_Flag_ExDraw.SelectedIndexChanged += UpdateEvent_CtrlChanged(cmbMaterial_Flag_ExDraw, TabPage.Material);
            chkMaterial_Flag_VertexColor.CheckedChanged += UpdateEvent_CtrlChanged(chkMaterial_Flag_VertexColor, TabPage.Material);
            cmbMaterial_SphMode.SelectedIndexChanged += UpdateEvent_CtrlChanged(cmbMaterial_SphMode, TabPage.Material);
            // The system toon combo box writes a toon name into txtMaterial_Toon and commits it as
            // if that text box had changed. It does nothing when no material row is selected.
            cmbMaterial_SysToon.SelectedIndexChanged += (sender, e) => {
                try {
                    if(lstMaterial.SelectedIndex < 0) {
                        return;
                    }

                    int selection = cmbMaterial_SysToon.SelectedIndex;
                    // Entry 0 only clears the toon text and returns without calling UpdateFromPage
                    // here.
                    if(selection == 0) {
                        txtMaterial_Toon.Text = "";
                        return;
                    } else {
                        // Entries 1 to 10 map to system toons 0 to 9; for example, entry 3 becomes
                        // toon 2 and its name comes from SystemToon.GetToonName(2). Anything
                        // outside that range is ignored.
                        selection -= 1;
                    }
                    if(selection < 0 || 10 <= selection) {
                        return;
                    }

                    txtMaterial_Toon.Text = SystemToon.GetToonName(selection);
                    UpdateFromPage(TabPage.Material, txtMaterial_Toon);
                } catch(Exception) {
                }
            };

            // ボーンチェックボックス
            rdBone_ToBone.CheckedChanged += UpdateEvent_CtrlChanged(rdBone_ToBone, TabPage.Bone);
            rdBone_ToOffset.CheckedChanged += UpdateEvent_CtrlChanged(rdBone_ToOffset, TabPage.Bone);
            chkBone_AfterPhysics.CheckedChanged += UpdateEvent_CtrlChanged(chkBone_AfterPhysics, TabPage.Bone);
            chkBone_Flag_Rot.CheckedChanged += UpdateEvent_CtrlChanged(chkBone_Flag_Rot, TabPage.Bone);
            chkBone_Flag_Trans.CheckedChanged += UpdateEvent_CtrlChanged(chkBone_Flag_Trans, TabPage.Bone);
            chkBone_Flag_IK.CheckedChanged += UpdateEvent_CtrlChanged(chkBone_Flag_IK, TabPage.Bone);
            chkBone_Flag_Visible.CheckedChanged += UpdateEvent_CtrlChanged(chkBone_Flag_Visible, TabPage.Bone);
            chkBone_Flag_Enable.CheckedChanged += UpdateEvent_CtrlChanged(chkBone_Flag_Enable, TabPage.Bone);
            chkBone_AppendLocal.CheckedChanged += UpdateEvent_CtrlChanged(chkBone_AppendLocal, TabPage.Bone);
            chkBone_AppendRot.CheckedChanged += UpdateEvent_CtrlChanged(chkBone_AppendRot, TabPage.Bone);
            chkBone_AppendTrans.CheckedChanged += UpdateEvent_CtrlChanged(chkBone_AppendTrans, TabPage.Bone);
            chkBone_Axis.CheckedChanged += UpdateEvent_CtrlChanged(chkBone_Axis, TabPage.Bone);
            chkBone_Local.CheckedChanged += UpdateEvent_CtrlChanged(chkBone_Local, TabPage.Bone);
            // The IK limit check box belongs to the IKLink page, not the Bone page, so its change
            // is routed to the IK link update.
            chkIK_Limit.CheckedChanged += UpdateEvent_CtrlChanged(chkIK_Limit, TabPage.IKLink);
            chkBone_ExtKey.CheckedChanged += UpdateEvent_CtrlChanged(chkBone_ExtKey, TabPage.Bone);

            // モーフチェックボックス
            cmbMorph_Panel.SelectedIndexChanged += UpdateEvent_CtrlChanged(cmbMorph_Panel, TabPage.Morph);
            // The local-morph check box is routed to the morph offset page, not the morph page.
            chkMorph_Local.CheckedChanged += UpdateEvent_CtrlChanged(chkMorph_Local, TabPage.MorphOffset);

            // 剛体チェックボックス
            cmbBody_Bone.SelectedIndexChanged += UpdateEvent_CtrlChanged(cmbBody_Bone, TabPage.Body);
            rdBody1_Bone.CheckedChanged += UpdateEvent_CtrlChanged(rdBody1_Bone, TabPage.Body);
            rdBody1_Calc.CheckedChanged += UpdateEvent_CtrlChanged(rdBody1_Calc, TabPage.Body);
            rdBody1_CalcWithBone.CheckedChanged += UpdateEvent_CtrlChanged(rdBody1_CalcWithBone, TabPage.Body);
            rdBody2_Sphere.CheckedChanged += UpdateEvent_CtrlChanged(rdBody2_Sphere, TabPage.Body);
            rdBody2_Box.CheckedChanged += UpdateEvent_CtrlChanged(rdBody2_Box, TabPage.Body);
            rdBody2_Capsule.CheckedChanged += UpdateEvent_CtrlChanged(rdBody2_Capsule, TabPage.Body);
            cmbBody_Group.SelectedIndexChanged += UpdateEvent_CtrlChanged(cmbBody_Group, TabPage.Body);

            chkBody_PassGroup1.CheckedChanged += UpdateEvent_CtrlChanged(chkBody_PassGroup1, TabPage.Body);
            chkBody_PassGroup2.CheckedChanged += UpdateEvent_CtrlChanged(chkBody_PassGroup2, TabPage.Body);
            chkBody_PassGroup3.CheckedChanged += UpdateEvent_CtrlChanged(chkBody_PassGroup3, TabPage.Body);
            chkBody_PassGroup4.CheckedChanged += UpdateEvent_CtrlChanged(chkBody_PassGroup4, TabPage.Body);
            chkBody_PassGroup5.CheckedChanged += UpdateEvent_CtrlChanged(chkBody_PassGroup5, TabPage.Body);
            chkBody_PassGroup6.CheckedChanged += UpdateEvent_CtrlChanged(chkBody_PassGroup6, TabPage.Body);
            chkBody_PassGroup7.CheckedChanged += UpdateEvent_CtrlChanged(chkBody_PassGroup7, TabPage.Body);
            chkBody_PassGroup8.CheckedChanged += UpdateEvent_CtrlChanged(chkBody_PassGroup8, TabPage.Body);
            chkBody_PassGroup9.CheckedChanged += UpdateEvent_CtrlChanged(chkBody_PassGroup9, TabPage.Body);
            chkBody_PassGroup10.CheckedChanged += UpdateEvent_CtrlChanged(chkBody_PassGroup10, TabPage.Body);
            chkBody_PassGroup11.CheckedChanged += UpdateEvent_CtrlChanged(chkBody_PassGroup11, TabPage.Body);
            chkBody_PassGroup12.CheckedChanged += UpdateEvent_CtrlChanged(chkBody_PassGroup12, TabPage.Body);
            chkBody_PassGroup13.CheckedChanged += UpdateEvent_CtrlChanged(chkBody_PassGroup13, TabPage.Body);
            chkBody_PassGroup14.CheckedChanged += UpdateEvent_CtrlChanged(chkBody_PassGroup14, TabPage.Body);
            chkBody_PassGroup15.CheckedChanged += UpdateEvent_CtrlChanged(chkBody_PassGroup15, TabPage.Body);
            chkBody_PassGroup16.CheckedChanged += UpdateEvent_CtrlChanged(chkBody_PassGroup16, TabPage.Body);

            // ジョイントチェックボックス
            cmbJoint_Mode.SelectedIndexChanged += UpdateEvent_CtrlChanged(cmbJoint_Mode, TabPage.Joint);
            cmbJoint_BodyA.SelectedIndexChanged += UpdateEvent_CtrlChanged(cmbJoint_BodyA, TabPage.Joint);
            cmbJoint_BodyB.SelectedIndexChanged += UpdateEvent_CtrlChanged(cmbJoint_BodyB, TabPage.Joint);

            // ソフトボディチェックボックス
            cmbSoftBody_Material.SelectedIndexChanged += UpdateEvent_CtrlChanged(cmbSoftBody_Material, TabPage.SoftBody);
            cmbSoftBody_Group.SelectedIndexChanged += UpdateEvent_CtrlChanged(cmbSoftBody_Group, TabPage.SoftBody);

            chkSoftBody_PassGroup1.CheckedChanged += UpdateEvent_CtrlChanged(chkSoftBody_PassGroup1, TabPage.SoftBody);
            chkSoftBody_PassGroup2.CheckedChanged += UpdateEvent_CtrlChanged(chkSoftBody_PassGroup2, TabPage.SoftBody);
            chkSoftBody_PassGroup3.CheckedChanged += UpdateEvent_CtrlChanged(chkSoftBody_PassGroup3, TabPage.SoftBody);
            chkSoftBody_PassGroup4.CheckedChanged += UpdateEvent_CtrlChanged(chkSoftBody_PassGroup4, TabPage.SoftBody);
            chkSoftBody_PassGroup5.CheckedChanged += UpdateEvent_CtrlChanged(chkSoftBody_PassGroup5, TabPage.SoftBody);
            chkSoftBody_PassGroup6.CheckedChanged += UpdateEvent_CtrlChanged(chkSoftBody_PassGroup6, TabPage.SoftBody);
            chkSoftBody_PassGroup7.CheckedChanged += UpdateEvent_CtrlChanged(chkSoftBody_PassGroup7, TabPage.SoftBody);
            chkSoftBody_PassGroup8.CheckedChanged += UpdateEvent_CtrlChanged(chkSoftBody_PassGroup8, TabPage.SoftBody);
            chkSoftBody_PassGroup9.CheckedChanged += UpdateEvent_CtrlChanged(chkSoftBody_PassGroup9, TabPage.SoftBody);
            chkSoftBody_PassGroup10.CheckedChanged += UpdateEvent_CtrlChanged(chkSoftBody_PassGroup10, TabPage.SoftBody);
            chkSoftBody_PassGroup11.CheckedChanged += UpdateEvent_CtrlChanged(chkSoftBody_PassGroup11, TabPage.SoftBody);
            chkSoftBody_PassGroup12.CheckedChanged += UpdateEvent_CtrlChanged(chkSoftBody_PassGroup12, TabPage.SoftBody);
            chkSoftBody_PassGroup13.CheckedChanged += UpdateEvent_CtrlChanged(chkSoftBody_PassGroup13, TabPage.SoftBody);
            chkSoftBody_PassGroup14.CheckedChanged += UpdateEvent_CtrlChanged(chkSoftBody_PassGroup14, TabPage.SoftBody);
            chkSoftBody_PassGroup15.CheckedChanged += UpdateEvent_CtrlChanged(chkSoftBody_PassGroup15, TabPage.SoftBody);
            chkSoftBody_PassGroup16.CheckedChanged += UpdateEvent_CtrlChanged(chkSoftBody_PassGroup16, TabPage.SoftBody);

            cmbSoftBody_Shape.SelectedIndexChanged += UpdateEvent_CtrlChanged(cmbSoftBody_Shape, TabPage.SoftBody);

            sbConfig.chkSoftBody_GenerateBendingLinks.CheckedChanged += UpdateEvent_CtrlChanged(sbConfig.chkSoftBody_GenerateBendingLinks, TabPage.SoftBody);
            sbConfig.chkSoftBody_GenerateClusters.CheckedChanged += UpdateEvent_CtrlChanged(sbConfig.chkSoftBody_GenerateClusters, TabPage.SoftBody);
            sbConfig.chkSoftBody_RandomizeConstraints.CheckedChanged += UpdateEvent_CtrlChanged(sbConfig.chkSoftBody_RandomizeConstraints, TabPage.SoftBody);
            sbConfig.cmbAeroModel.SelectedIndexChanged += UpdateEvent_CtrlChanged(sbConfig.cmbAeroModel, TabPage.SoftBody);

            // The soft-body parameter controls raise ValueUpdated instead of a standard change
            // event; their handlers come from the same UpdateEvent_CtrlChanged factory.
            sbConfig.psCtrl_MT.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_MT, TabPage.SoftBody);
            sbConfig.psCtrl_DF.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_DF, TabPage.SoftBody);
            sbConfig.psCtrl_VC.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_VC, TabPage.SoftBody);
            sbConfig.psCtrl_PR.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_PR, TabPage.SoftBody);
            sbConfig.psCtrl_LF.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_LF, TabPage.SoftBody);
            sbConfig.psCtrl_DG.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_DG, TabPage.SoftBody);
            sbConfig.psCtrl_DP.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_DP, TabPage.SoftBody);
            sbConfig.psCtrl_VCF.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_VCF, TabPage.SoftBody);
            sbConfig.psCtrl_AHR.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_AHR, TabPage.SoftBody);
            sbConfig.psCtrl_SHR.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_SHR, TabPage.SoftBody);
            sbConfig.psCtrl_KHR.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_KHR, TabPage.SoftBody);
            sbConfig.psCtrl_CHR.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_CHR, TabPage.SoftBody);
            sbConfig.psCtrl_C_IT.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_C_IT, TabPage.SoftBody);
            sbConfig.psCtrl_D_IT.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_D_IT, TabPage.SoftBody);
            sbConfig.psCtrl_P_IT.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_P_IT, TabPage.SoftBody);
            sbConfig.psCtrl_V_IT.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_V_IT, TabPage.SoftBody);
            sbConfig.psCtrl_SS_SPLT_CL.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_SS_SPLT_CL, TabPage.SoftBody);
            sbConfig.psCtrl_SK_SPLT_CL.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_SK_SPLT_CL, TabPage.SoftBody);
            sbConfig.psCtrl_SR_SPLT_CL.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_SR_SPLT_CL, TabPage.SoftBody);
            sbConfig.psCtrl_SSHR_CL.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_SSHR_CL, TabPage.SoftBody);
            sbConfig.psCtrl_SKHR_CL.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_SKHR_CL, TabPage.SoftBody);
            sbConfig.psCtrl_SRHR_CL.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_SRHR_CL, TabPage.SoftBody);
            sbConfig.psCtrl_LST.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_LST, TabPage.SoftBody);
            sbConfig.psCtrl_VST.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_VST, TabPage.SoftBody);
            sbConfig.psCtrl_AST.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_AST, TabPage.SoftBody);
        }

        /// <summary>
        /// Builds a change handler bound to one control and one tab page. The handler acts only
        /// when the sender is that exact control, the form is not filling its own controls, and,
        /// for radio buttons, the button has just become checked.
        /// </summary>
        EventHandler UpdateEvent_CtrlChanged(Control ctrl, TabPage page) {
            return (sender, e) => {
                try {
                    if(m_initFlag) {
                        return;
                    }

                    Control control = sender as Control;
                    if(control == null) {
                        return;
                    }

                    // The sender must be the same control reference that was captured, so a
                    // handler attached to one control never commits on behalf of another.
                    if(ctrl != (object)control) {
                        return;
                    }

                    // A radio group raises CheckedChanged on the button being unchecked as well as
                    // the one being checked; only the newly checked button commits, so each switch
                    // is applied once.
                    if(ctrl is RadioButton && !((RadioButton)ctrl).Checked) {
                        return;
                    }
                    // Exceptions from the update are swallowed here, so a failed edit leaves the
                    // form running.
                    UpdateFromPage(page, ctrl);
                } catch(Exception) {
                }
            };
        }

        /// <summary>
        /// ページからの更新の共通設定部分
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="ixProc"></param>
        /// <param name="list"></param>
        /// <param name="undoType"></param>
        /// <param name="updateProc"></param>
        void UpdateFromPage_Proc<T>(Func<int> ixProc, List<T> list, LegacyUndoType undoType, Func<T, bool> updateProc, Action listUpdate) {
            // ixProc supplies the index of the item being edited, and the call returns without
            // change when CP.InRange rejects that index for list.
            int ix = ixProc.Invoke();
            if(!CP.InRange(list, ix)) {
                return;
            }

            // List上のデータを更新
            LegacyUndoBuffer ulist = UndoManager.ConvertUndoBuffer(undoType, ix, true);
            // The undo buffer is requested before updateProc edits list[ix]. Only when updateProc
            // returns true, meaning the item changed, is the buffer pushed and the list refreshed;
            // a false return drops the buffer unused.
            if(updateProc.Invoke(list[ix])) {
                try {
                    // m_listEventSkip is set while the undo is stored and listUpdate redraws the
                    // list, and it is cleared in finally, so it is reset even if either call
                    // throws.
                    m_listEventSkip = true;

                    UndoManager.SetUndo(ulist);

                    // リストの項目を更新
                    listUpdate.Invoke();
                } finally {
                    m_listEventSkip = false;
                }
            }
        }
    }
}
