/*
 * Wires event handlers onto the editor form's controls so that changing one control enables,
 * disables, shows or relabels the controls that depend on it, and so that double-clicking a
 * reference label or list row selects the referenced bone, vertex, morph, body or material in its
 * own list. SetEvent_EnableSetCtrl only subscribes the handlers. The work is done by the
 * SetCtrlEnable_* helpers below it and by the jump handlers. The jump handlers read the model from
 * m_pmx and write m_srcJumpPage and m_srcJumpIndex to record where each jump began. Jumps need
 * EnableLabelJump and a left-button double-click. Each handler subscribed here wraps its body in
 * an empty catch, so an exception ends it silently, possibly after some controls have already
 * changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows;

using PmxLib;

using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.View;
using PEPlugin.SDX;

using SlimDX;
using SlimDX.Direct3D9;


namespace PmxEditor
{
    partial class PmxForm : Form, PEPlugin.Pmx.IPXPmxConnector, PEPlugin.Pmd.IPEPmdConnector, PEPlugin.Form.IPEFormConnector
    {
        /// <summary>
        /// Each += adds a subscription, so calling this more than once makes every handler fire
        /// that many times per event. It expects the designer-created controls to exist already.
        /// </summary>
        private void SetEvent_EnableSetCtrl()
        {
            //****************************************************************************
            //頂点：UV数変更
            //****************************************************************************            
            cmbInfo_UVA_Count.SelectedIndexChanged += (sender, e) =>
            {
                try
                {
                    // SelectedIndex is -1 when nothing is selected, and that state is ignored.
                    if (cmbInfo_UVA_Count.SelectedIndex < 0)
                        return;

                    bool f = true;
                    // The selected index doubles as the count of additional UV sets. Index 0 means
                    // none, so the per-set selector is emptied and, through f, its editors are
                    // disabled.
                    if (cmbInfo_UVA_Count.SelectedIndex == 0)
                    {
                        cmbVertex_UVA.Items.Clear();
                        f = false;
                    }
                    else
                    {
                        cmbVertex_UVA.Items.Clear();
                        // Adds one entry per set, numbered from 1. For example, index 2 yields
                        // "追加UV1" and "追加UV2", and the first is then selected so the enabled
                        // selector does not sit at -1.
                        for (int i = 0; i < cmbInfo_UVA_Count.SelectedIndex; i++)
                            cmbVertex_UVA.Items.Add("追加UV" + (i + 1).ToString());

                        cmbVertex_UVA.SelectedIndex = 0;
                    }

                    // f is false only for index 0, so the set selector and its four value boxes
                    // are enabled exactly when at least one extra set exists.
                    SetCtrlEnable_UVCount(f);
                }
                catch (Exception) { }
            };

            //****************************************************************************
            //頂点：ウェイト方式変更
            //****************************************************************************
            cmbVertex_Deform.SelectedIndexChanged += (sender, e) =>
            {
                try
                {
                    // b flags which of the four bone-index boxes are editable and w which of the
                    // four weight boxes. Both start all false, so an index not listed below
                    // (including -1) disables every box and the SDEF panel.
                    bool[] b = new bool[4];
                    bool[] w = new bool[4];
                    bool sdef = false;
                    int idx = cmbVertex_Deform.SelectedIndex;

                    switch (idx)
                    {
                        // Index 0 makes a single bone box editable and no weight box.
                        case 0:
                            b[0] = true;
                            break;

                        // Index 1 enables two bone boxes but only the first weight box, giving b =
                        // {T,T,F,F} and w = {T,F,F,F}.
                        case 1:
                            for (int i = 0; i < 2; i++)
                            {
                                b[i] = true;
                                w[i] = true;
                            }
                            w[1] = false;
                            break;

                        // Index 2 makes all four bone boxes and all four weight boxes editable.
                        case 2:
                            for (int i = 0; i < b.Length; i++)
                            {
                                b[i] = true;
                                w[i] = true;
                            }
                            break;

                        // Index 3 repeats index 1's flags and is the only case that sets sdef,
                        // enabling the SDEF panel.
                        case 3:
                            for (int i = 0; i < 2; i++)
                            {
                                b[i] = true;
                                w[i] = true;
                            }
                            w[1] = false;
                            sdef = true;
                            break;

                        // Index 4 enables the same full set of boxes as index 2.
                        case 4:
                            for (int i = 0; i < b.Length; i++)
                            {
                                b[i] = true;
                                w[i] = true;
                            }
                            break;
                    }

                    SetCtrlEnable_VertexWeight(b, w, sdef);
                }
                catch (Exception) { }
            };

            chkVertex_SDEF_Visible.CheckedChanged += (sender, e) =>
            {
                try
                {
                    // Swaps the bone-weight panel and the SDEF panel so exactly one is shown and
                    // enabled. SetCtrlEnable_VertexWeight also writes pnlVertex_SDEF.Enabled, so
                    // whichever of the two ran last decides that flag.
                    bool v = chkVertex_SDEF_Visible.Checked;

                    pnlVertex_BonePara.Enabled = !v;
                    pnlVertex_BonePara.Visible = !v;
                    pnlVertex_SDEF.Enabled = v;
                    pnlVertex_SDEF.Visible = v;
                }
                catch (Exception) { }
            };

            // Factory that returns one double-click handler per weight slot wi (0 to 3). The slot
            // is captured in the closure so the four bone-name labels share this code.
            Func<int, MouseEventHandler> lblVertex_BlWeight = (wi) => (sender, e) =>
            {
                try
                {
                    if (e.Button != MouseButtons.Left) return;
                    if (!EnableLabelJump) return;

                    // With zero or several vertices selected there is no single bone to go to, so
                    // the handler returns.
                    int[] vi = GetSelectedIndices(lstVertex, true);
                    if (vi.Length != 1) return;

                    // Reads the bone index stored in slot wi of the selected vertex's weights. An
                    // index outside BoneList stops the jump before any field or tab changes.
                    int bi = m_pmx.VertexList[vi[0]].Weight[wi].Bone;
                    if (!((IList<PmxBone>)m_pmx.BoneList).InRange(bi)) return;

                    // The source page and the vertex list's current index are recorded before the
                    // tab changes and the bone is selected.
                    m_srcJumpPage = TabPage.Vertex;
                    m_srcJumpIndex = lstVertex.SelectedIndex;

                    // Tab index 4 is the page used by every jump to lstBone in this method.
                    tabPmxData.SelectedIndex = 4;
                    SafeSetSelectedIndices(lstBone, bi);
                }
                catch (Exception) { }
            };

            // Labels 0 to 3 are bound to weight slots 0 to 3 in order.
            lblVertex_WeightBoneName0.MouseDoubleClick += lblVertex_BlWeight(0);
            lblVertex_WeightBoneName1.MouseDoubleClick += lblVertex_BlWeight(1);
            lblVertex_WeightBoneName2.MouseDoubleClick += lblVertex_BlWeight(2);
            lblVertex_WeightBoneName3.MouseDoubleClick += lblVertex_BlWeight(3);


            //****************************************************************************
            //材質：アンビエント色同期
            //****************************************************************************
            chkMaterial_SyncDiffAmb.CheckedChanged += (sender, e) =>
            {
                try
                {
                    // The helper receives the inverse of the check state, so ticking the box
                    // disables the diffuse and ambient colour boxes and the ambient picture.
                    SetCtrlEnable_SyncDifAmb(!chkMaterial_SyncDiffAmb.Checked);
                }
                catch (Exception) { }
            };

            //****************************************************************************
            //ボーン：IKチェック
            //****************************************************************************
            chkBone_Flag_IK.CheckedChanged += (sender, e) =>
            {
                try
                {
                    // The IK group follows the IK flag directly.
                    SetCtrlEnable_IK(chkBone_Flag_IK.Checked);
                }
                catch (Exception) { }
            };

            //****************************************************************************
            //ボーン：接続先種類変更
            //****************************************************************************
            rdBone_ToBone.CheckedChanged += (sender, e) =>
            {
                try
                {
                    // The two radio choices are exclusive: the target-bone inputs are enabled when
                    // this one is checked and the offset boxes otherwise, so exactly one group is
                    // editable.
                    bool b = rdBone_ToBone.Checked;
                    SetCtrlEnable_ToBone(b);
                    SetCtrlEnable_ToOffset(!b);
                }
                catch (Exception) { }
            };

            //****************************************************************************
            //ボーン：付与親チェック
            //****************************************************************************
            EventHandler chkBone_Append = (sender, e) =>
            {
                try
                {
                    // This handler is shared by both checkboxes. The append settings stay enabled
                    // while either rotation or translation appending is checked, and are disabled
                    // only when both are clear.
                    bool ck = chkBone_AppendRot.Checked || chkBone_AppendTrans.Checked;
                    SetCtrlEnable_BoneAppend(ck);
                }
                catch (Exception) { }
            };
            chkBone_AppendRot.CheckedChanged += chkBone_Append;
            chkBone_AppendTrans.CheckedChanged += chkBone_Append;

            //****************************************************************************
            //ボーン：軸固定チェック
            //****************************************************************************
            chkBone_Axis.CheckedChanged += (sender, e) =>
            {
                try
                {
                    bool ck = chkBone_Axis.Checked;
                    // The three axis boxes follow the axis flag.
                    SetCtrlEnable_BoneAxis(ck);
                }
                catch (Exception) { }
            };

            //****************************************************************************
            //ボーン：ローカル軸チェック
            //****************************************************************************
            chkBone_Local.CheckedChanged += (sender, e) =>
            {
                try
                {
                    bool ck = chkBone_Local.Checked;
                    // The local X-axis and Z-axis rows follow the local-axis flag.
                    SetCtrlEnable_BoneLocal(ck);
                }
                catch (Exception) { }
            };

            //****************************************************************************
            //ボーン：外部親チェック
            //****************************************************************************
            chkBone_ExtKey.CheckedChanged += (sender, e) =>
            {
                try
                {
                    bool ck = chkBone_ExtKey.Checked;
                    // The external key label and box follow this flag.
                    SetCtrlEnable_BoneExtKey(ck);
                }
                catch (Exception) { }
            };

            //****************************************************************************
            //ボーン：ボーン名ジャンプ
            //****************************************************************************

            Func<TextBox, MouseEventHandler> lblBone_Jump = (txtCtrl) => (sender, e) =>
            {
                try
                {
                    if (e.Button != MouseButtons.Left) return;
                    if (!EnableLabelJump) return;

                    // The target bone comes from the text box paired with the label, not from the
                    // model, so it follows whatever index is typed there. If the text does not
                    // parse, TryParse sets jump to 0, so bone 0 is selected whenever the bone list
                    // is non-empty.
                    int jump = -1;
                    int.TryParse(txtCtrl.Text, out jump);
                    if (!((IList<PmxBone>)m_pmx.BoneList).InRange(jump)) return;

                    // No tab switch is made here. The current bone index is stored as the source
                    // and only the bone selection moves.
                    m_srcJumpPage = TabPage.Bone;
                    m_srcJumpIndex = lstBone.SelectedIndex;
                    SafeSetSelectedIndices(lstBone, jump);
                }
                catch (Exception) { }
            };

            // The parent, connection-target, append-parent and IK-target labels each read their
            // own text box.
            lblBone_Parent.MouseDoubleClick += lblBone_Jump(txtBone_Parent);
            lblBone_ToBone.MouseDoubleClick += lblBone_Jump(txtBone_ToBone);
            lblBone_AppendParentName.MouseDoubleClick += lblBone_Jump(txtBone_AppendParent);
            lblIK_Target.MouseDoubleClick += lblBone_Jump(txtIK_Target);            

            lstIKLink.MouseDoubleClick += (sender, e) =>
            {
                try 
	            {
                    if (e.Button != MouseButtons.Left) return;
                    if (!EnableLabelJump) return;

                    // A null result ends the handler, so no jump happens without a current bone.
                    PmxBone bone = ((IList<PmxBone>)m_pmx.BoneList).SafeGet(lstBone.SelectedIndex);
                    if (bone == null) return;

                    // Reads the bone of the selected IK link. That index must still fall inside
                    // BoneList before the selection moves.
                    int jump = bone.IK.LinkList[lstIKLink.SelectedIndex].Bone;
                    if (!((IList<PmxBone>)m_pmx.BoneList).InRange(jump)) return;

                    m_srcJumpPage = TabPage.Bone;
                    m_srcJumpIndex = lstBone.SelectedIndex;
                    SafeSetSelectedIndices(lstBone, jump); 
		        }
	            catch (Exception) { }
            };

            //****************************************************************************
            //モーフ：オフセットダブルクリック
            //****************************************************************************

            lstMorphOffset.MouseDoubleClick += (sender, e) =>
            {
                try
                {
                    // This list is a WPF control, so the button state comes from the WPF event
                    // args rather than WinForms MouseButtons.
                    if (e.LeftButton != System.Windows.Input.MouseButtonState.Pressed) return;
                    if (!EnableLabelJump) return;
                    
                    // Declared as null first so the lambda assigned below can call itself by name.
                    Func<
                        System.Windows.DependencyObject
                        , string
                        , System.Windows.DependencyObject
                    > findParent = null;

                    // Walks up the WPF visual tree from child. It returns the first ancestor whose
                    // runtime type name equals typeName, or null once it passes the root. For
                    // example, a click on a scroll-bar thumb returns its ScrollBar ancestor.
                    findParent = (child, typeName) =>
                    {
                        var p = System.Windows.Media.VisualTreeHelper.GetParent(child);
                        if (p != null)
                        {
                            if (p.GetType().Name == typeName)
                                return p;

                            p = findParent(p, typeName);
                        }
                        return p;
                    };


                    // Double-clicks whose source lies inside a ScrollBar are ignored, so only
                    // clicks on the rows can jump.
                    if (findParent(e.OriginalSource as System.Windows.DependencyObject, "ScrollBar") != null)
                        return;

                    PmxMorph morph = ((IList<PmxMorph>)m_pmx.MorphList).SafeGet(lstMorph.SelectedIndex);
                    if (morph == null) return;

                    PmxBaseMorph offset = ((IList<PmxBaseMorph>)morph.OffsetList).SafeGet(lstMorphOffset.SelectedIndex);
                    if (offset == null) return;

                    // BaseIndex is the index of the element this offset refers to. Which list it
                    // indexes depends on the morph kind handled in the switch.
                    int jump = offset.BaseIndex;
                    bool jm = true;
                    // Captured before the switch because a group or flip jump changes lstMorph's
                    // selection, which would otherwise replace the source index.
                    int srcIndex = lstMorph.SelectedIndex;

                    switch (morph.Kind)
                    {
                        // Bone offsets open tab 4 and select the bone.
                        case PmxMorph.OffsetKind.Bone:
                            tabPmxData.SelectedIndex = 4;
                            SafeSetSelectedIndices(lstBone, jump);
                            break;

                        // The vertex kind and all UV kinds point at vertices, so they open tab 1
                        // and select in lstVertex.
                        case PmxMorph.OffsetKind.Vertex:
                        case PmxMorph.OffsetKind.UV:
                        case PmxMorph.OffsetKind.UVExt1:
                        case PmxMorph.OffsetKind.UVExt2:
                        case PmxMorph.OffsetKind.UVExt3:
                        case PmxMorph.OffsetKind.UVExt4:
                            tabPmxData.SelectedIndex = 1;
                            SafeSetSelectedIndices(lstVertex, jump);
                            break;

                        // Material offsets get no jump, and jm = false keeps the source fields
                        // untouched.
                        case PmxMorph.OffsetKind.Material:
                            jm = false;
                            break;

                        // Group and flip offsets refer to other morphs, so the jump stays in
                        // lstMorph on tab 5.
                        case PmxMorph.OffsetKind.Group:
                        case PmxMorph.OffsetKind.Flip:
                            tabPmxData.SelectedIndex = 5;
                            SafeSetSelectedIndices(lstMorph, jump);
                            break;

                        // Impulse offsets refer to bodies, which are selected in lstBody on tab 7.
                        case PmxMorph.OffsetKind.Impulse:
                            tabPmxData.SelectedIndex = 7;
                            SafeSetSelectedIndices(lstBody, jump);
                            break;

                        // Any other kind is handled like Material: no jump and no source recorded.
                        default:
                            jm = false;
                            break;
                    }

                    // The source is recorded only after a jump was made.
                    if (jm)
                    {
                        m_srcJumpPage = TabPage.Morph;
                        m_srcJumpIndex = srcIndex;
                    }
                }
                catch (Exception) { }
            };


            //****************************************************************************
            //剛体：ボーンジャンプ
            //****************************************************************************

            lblBody_Bone.MouseDoubleClick += (sender, e) =>
            {
                try
                {
                    if (e.Button != MouseButtons.Left) return;
                    if (!EnableLabelJump) return;

                    PmxBody body = ((IList<PmxBody>)m_pmx.BodyList).SafeGet(lstBody.SelectedIndex);
                    // A null body ends the handler before anything changes.
                    if (body == null) return;

                    // The body's bone index must fall inside BoneList before the tab or the
                    // selection changes.
                    int jump = body.Bone;
                    if (!((IList<PmxBone>)m_pmx.BoneList).InRange(jump)) return;

                    m_srcJumpPage = TabPage.Body;
                    m_srcJumpIndex = lstBody.SelectedIndex;

                    tabPmxData.SelectedIndex = 4;
                    SafeSetSelectedIndices(lstBone, jump);
                }
                catch (Exception) { }
            };

            //****************************************************************************
            //ジョイント：剛体ジャンプ
            //****************************************************************************

            Func<int, MouseEventHandler> lblJoint_Jump = (idx) => (sender, e) =>
            {
                try
                {
                    if (e.Button != MouseButtons.Left) return;
                    if (!EnableLabelJump) return;

                    PmxJoint joint = ((IList<PmxJoint>)m_pmx.JointList).SafeGet(lstJoint.SelectedIndex);
                    if (joint == null) return;

                    // idx 0 picks the joint's BodyA and any other value picks BodyB. The two
                    // labels pass 0 and 1.
                    int jump = idx == 0 ? joint.BodyA : joint.BodyB;
                    if (!((IList<PmxBody>)m_pmx.BodyList).InRange(jump)) return;

                    m_srcJumpPage = TabPage.Joint;
                    m_srcJumpIndex = lstJoint.SelectedIndex;

                    // Tab 7 is the page holding lstBody, matching the impulse-morph jump.
                    tabPmxData.SelectedIndex = 7;
                    SafeSetSelectedIndices(lstBody, jump);
                }
                catch (Exception) { }
            };

            lblJoint_BodyA.MouseDoubleClick += lblJoint_Jump(0);
            lblJoint_BodyB.MouseDoubleClick += lblJoint_Jump(1);


            //****************************************************************************
            //ジョイント：ジョイント種類変更
            //****************************************************************************

            cmbJoint_Mode.SelectedIndexChanged += (sender, e) =>
            {
                try
                {
                    // The combo's position is cast straight to JointKind, so its item order must
                    // line up with the enum's values. SetCtrlEnable_JointKind decides what each
                    // kind enables.
                    SetCtrlEnable_JointKind((PmxJoint.JointKind)cmbJoint_Mode.SelectedIndex);
                }
                catch (Exception) { }
            };

            //****************************************************************************
            //ノード要素：ジャンプ
            //****************************************************************************

            lstNodeElement.MouseDoubleClick += (sender, e) =>
            {
                try
                {
                    if (e.Button != MouseButtons.Left) return;
                    if (!EnableLabelJump) return;

                    // Both the node and its selected element must exist before a jump is
                    // considered.
                    PmxNode node = ((IList<PmxNode>)m_pmx.NodeList).SafeGet(lstNode.SelectedIndex);
                    if (node == null) return;

                    PmxNode.NodeElement element
                        = ((IList<PmxNode.NodeElement>)node.ElementList).SafeGet(lstNodeElement.SelectedIndex);
                    if (element == null) return;

                    // Recording the source is wrapped in this action so it runs only after a
                    // target has passed its range check.
                    Action jump = () =>
                    {
                        m_srcJumpPage = TabPage.Node;
                        m_srcJumpIndex = lstNode.SelectedIndex;
                    };

                    // Only bone and morph elements jump. Any other element type leaves the tab,
                    // the selections and the source fields as they are.
                    if (element.ElementType == PmxNode.ElementType.BoneIndex)
                    {
                        if (!((IList<PmxBone>)m_pmx.BoneList).InRange(element.Index)) return;

                        jump();
                        tabPmxData.SelectedIndex = 4;
                        SafeSetSelectedIndices(lstBone, element.Index);
                    }
                    else if (element.ElementType == PmxNode.ElementType.MorphIndex)
                    {
                        // Morph elements go to lstMorph on tab 5 after the index is checked
                        // against MorphList.
                        if (!((IList<PmxMorph>)m_pmx.MorphList).InRange(element.Index)) return;

                        jump();
                        tabPmxData.SelectedIndex = 5;
                        SafeSetSelectedIndices(lstMorph, element.Index);
                    }

                }
                catch (Exception) { }
                    
            };


//================================================================            
//===  ソフトボディ関係
//====================================================
            lblSoftBody_Material.MouseDoubleClick += (sender, e) =>
            {
                try
                {
                    if (e.Button != MouseButtons.Left) return;
                    if (!EnableLabelJump) return;

                    PmxSoftBody body = ((IList<PmxSoftBody>)m_pmx.SoftBodyList).SafeGet(lstSoftBody.SelectedIndex);
                    if (body == null) return;

                    // The soft body's material index must fall inside MaterialList.
                    int jump = body.Material;
                    if (!((IList<PmxMaterial>)m_pmx.MaterialList).InRange(jump)) return;

                    m_srcJumpPage = TabPage.SoftBody;
                    m_srcJumpIndex = lstSoftBody.SelectedIndex;

                    // Tab 3 is the page holding lstMaterial.
                    tabPmxData.SelectedIndex = 3;
                    SafeSetSelectedIndices(lstMaterial, jump);
                }
                catch (Exception) { }
            };

            //****************************************************************************
            //ソフトボディ：設定パネル展開
            //****************************************************************************

            btnSoftBody_ShowConfigPanel.Click += (sender, e) =>
            {
                try
                {
                    // The panel's Enabled flag serves as the open/closed state. Closing hides it
                    // and shrinks the form back to FormStartSize.Height. Opening shows it, grows
                    // the form by the panel's height, and relabels the button to match.
                    if (sbConfig.Enabled)
                    {
                        this.Height = FormStartSize.Height;
                        sbConfig.Visible = false;
                        sbConfig.Enabled = false;
                        btnSoftBody_ShowConfigPanel.Text = "↓詳細設定";
                    }
                    else
                    {
                        sbConfig.Enabled = true;
                        sbConfig.Visible = true;
                        this.Height = FormStartSize.Height + sbConfig.Height;
                        btnSoftBody_ShowConfigPanel.Text = "↑閉じる";
                    }
                }
                catch (Exception) { }
            };
        }

//---------------------------------------------
        private void SetCtrlEnable_UVCount(bool f)
        {
            // The additional-UV set selector and its four component boxes share one flag.
            cmbVertex_UVA.Enabled = f;
            txtVertex_UVA_X.Enabled = f;
            txtVertex_UVA_Y.Enabled = f;
            txtVertex_UVA_Z.Enabled = f;
            txtVertex_UVA_W.Enabled = f;
        }

        /// <summary>
        /// b and w each need at least four elements. Elements 0 to 3 map to the four bone-index
        /// boxes and the four weight boxes in order.
        /// </summary>
        private void SetCtrlEnable_VertexWeight(bool[] b, bool[] w, bool sdef)
        {
            txtVertex_WeightBone0.Enabled = b[0];
            txtVertex_WeightBone1.Enabled = b[1];
            txtVertex_WeightBone2.Enabled = b[2];
            txtVertex_WeightBone3.Enabled = b[3];

            txtVertex_Weight0.Enabled = w[0];
            txtVertex_Weight1.Enabled = w[1];
            txtVertex_Weight2.Enabled = w[2];
            txtVertex_Weight3.Enabled = w[3];

            // Sets only the SDEF panel's Enabled flag. Its Visible flag stays as
            // chkVertex_SDEF_Visible left it.
            pnlVertex_SDEF.Enabled = sdef;
        }

//---------------------------------------------

        private void SetCtrlEnable_SyncDifAmb(bool f)
        {
            // The diffuse RGB boxes, the ambient RGB boxes and the ambient picture are all toggled
            // by one flag.
            txtMaterial_Dif_R.Enabled = f;
            txtMaterial_Dif_G.Enabled = f;
            txtMaterial_Dif_B.Enabled = f;

            pictMaterial_Amb.Enabled = f;
            txtMaterial_Amb_R.Enabled = f;
            txtMaterial_Amb_G.Enabled = f;
            txtMaterial_Amb_B.Enabled = f;
        }

//---------------------------------------------

        private void SetCtrlEnable_IK(bool f)
        {
            // The whole IK group box follows the flag, and WinForms disables its child controls
            // with it.
            grpBone_IK.Enabled = f;
        }

//---------------------------------------------

        private void SetCtrlEnable_ToBone(bool f)
        {
            // lblBone_ToBone is also a jump label. While it is disabled it receives no
            // double-click, so its jump is unavailable too.
            txtBone_ToBone.Enabled = f;
            lblBone_ToBone.Enabled = f;
        }

        private void SetCtrlEnable_ToOffset(bool f)
        {
            // The three offset boxes are toggled together, opposite to the target-bone inputs in
            // the radio handler.
            txtBone_ToOffsetX.Enabled = f;
            txtBone_ToOffsetY.Enabled = f;
            txtBone_ToOffsetZ.Enabled = f;
        }

//---------------------------------------------

        private void SetCtrlEnable_BoneAppend(bool f)
        {
            // lblBone_AppendParentName carries the append-parent jump, so disabling it here also
            // stops that jump.
            chkBone_AppendLocal.Enabled = f;

            lblBone_AppendRatio.Enabled = f;
            txtBone_AppendRatio.Enabled = f;

            lblBone_AppendParent.Enabled = f;
            txtBone_AppendParent.Enabled = f;
            lblBone_AppendParentName.Enabled = f;
        }

        private void SetCtrlEnable_BoneAxis(bool f)
        {
            // The three axis components are enabled together.
            txtBone_AxisX.Enabled = f;
            txtBone_AxisY.Enabled = f;
            txtBone_AxisZ.Enabled = f;
        }

        private void SetCtrlEnable_BoneLocal(bool f)
        {
            // The local X-axis row and the local Z-axis row are toggled together, each with its
            // label and three component boxes.
            lblBone_LocalX.Enabled = f;
            txtBone_LocalX_X.Enabled = f;
            txtBone_LocalX_Y.Enabled = f;
            txtBone_LocalX_Z.Enabled = f;

            lblBone_LocalZ.Enabled = f;
            txtBone_LocalZ_X.Enabled = f;
            txtBone_LocalZ_Y.Enabled = f;
            txtBone_LocalZ_Z.Enabled = f;
        }

        private void SetCtrlEnable_BoneExtKey(bool f)
        {
            // The external key box and its label share one flag.
            lblBone_ExtKey.Enabled = f;
            txtBone_ExtKey.Enabled = f;
        }


        /// <summary>
        /// Works in two passes. The first enables the offset editor fields that apply to kind. The
        /// second rebuilds the conversion-target list from every convertible kind except the
        /// current one.
        /// </summary>
        private void SetCtrlEnable_MorphKind(PmxMorph.OffsetKind kind)
        {
            // T covers the translation label and its X/Y boxes, TZ and TW add the Z and W boxes, R
            // covers the rotation row, and G covers the ratio box. onFlip, set only by Material,
            // covers the material edit button. All start false, so an unlisted kind disables every
            // field.
            bool T = false, R = false, G = false, TZ = false, TW = false, onFlip = false;

            switch (kind)
            {
                // Vertex uses X/Y/Z. UV uses only X/Y. The UVExt kinds use X/Y/Z/W. Bone and
                // impulse use X/Y/Z plus the rotation row.
                case PmxMorph.OffsetKind.Vertex:
                    T = true;
                    TZ = true;
                    break;
                case PmxMorph.OffsetKind.Bone:
                case PmxMorph.OffsetKind.Impulse:
                    T = true;
                    R = true;
                    TZ = true;
                    break;
                case PmxMorph.OffsetKind.Material:
                    onFlip = true;
                    break;

                case PmxMorph.OffsetKind.UV:
                    T = true;
                    break;

                case PmxMorph.OffsetKind.UVExt1:
                case PmxMorph.OffsetKind.UVExt2:
                case PmxMorph.OffsetKind.UVExt3:
                case PmxMorph.OffsetKind.UVExt4:
                    T = true;
                    TZ = true;
                    TW = true;
                    break;

                case PmxMorph.OffsetKind.Group:
                case PmxMorph.OffsetKind.Flip:
                    G = true;
                    break;
            }

            lblMorph_T.Enabled = T;
            txtMorph_TX.Enabled = T;
            txtMorph_TY.Enabled = T;
            txtMorph_TZ.Enabled = TZ;
            txtMorph_TW.Enabled = TW;

            lblMorph_R.Enabled = R;
            txtMorph_RX.Enabled = R;
            txtMorph_RY.Enabled = R;
            txtMorph_RZ.Enabled = R;

            lblMorph_G.Enabled = G;
            txtMorph_Ratio.Enabled = G;

            lblMorph_M.Enabled = onFlip;
            btnMorph_EditMaterial.Enabled = onFlip;

            // The local checkbox is editable only for impulse morphs.
            chkMorph_Local.Enabled = kind == PmxMorph.OffsetKind.Impulse;
           
            //---------------------------------------
            bool srcVertex = true;

            // Slots 0 to 4 stand for UV and UVExt1 to UVExt4. Together with srcVertex they mark
            // which kinds may be offered as targets, and each starts as allowed.
            bool[] srcUVAxis = new bool[5];
            for (int i = 0; i < srcUVAxis.Length; i++)
                srcUVAxis[i] = true;

            cmbMorph_KindTo.Enabled = true;
            btnMorph_KindTo.Enabled = true;

            // The current kind is removed from the targets. Only the vertex and UV kinds are
            // convertible. Every other kind disables the combo and button, yet the list below is
            // still filled with all six entries.
            switch (kind)
            {
                case PmxMorph.OffsetKind.Vertex:
                    srcVertex = false;
                    break;
                case PmxMorph.OffsetKind.UV:
                    srcUVAxis[0] = false;
                    break;
                case PmxMorph.OffsetKind.UVExt1:
                    srcUVAxis[1] = false;
                    break;
                case PmxMorph.OffsetKind.UVExt2:
                    srcUVAxis[2] = false;
                    break;
                case PmxMorph.OffsetKind.UVExt3:
                    srcUVAxis[3] = false;
                    break;
                case PmxMorph.OffsetKind.UVExt4:
                    srcUVAxis[4] = false;
                    break;
                default:
                    cmbMorph_KindTo.Enabled = false;
                    btnMorph_KindTo.Enabled = false;
                    break;
            }

            // MorphKindToList stays parallel to cmbMorph_KindTo.Items, so a combo index maps to
            // the kind at the same list index. For example, for UVExt2 the items are V, UV, U1,
            // U3, U4, and combo index 3 means UVExt3.
            MorphKindToList.Clear();
            cmbMorph_KindTo.Items.Clear();

            if (srcVertex)
            {
                cmbMorph_KindTo.Items.Add("V:頂点");
                MorphKindToList.Add(PmxMorph.OffsetKind.Vertex);
            }

            if (srcUVAxis[0])
            {
                cmbMorph_KindTo.Items.Add("UV:UV");
                MorphKindToList.Add(PmxMorph.OffsetKind.UV);
            }
            if (srcUVAxis[1])
            {
                cmbMorph_KindTo.Items.Add("U1:追加UV1");
                MorphKindToList.Add(PmxMorph.OffsetKind.UVExt1);
            }
            if (srcUVAxis[2])
            {
                cmbMorph_KindTo.Items.Add("U2:追加UV2");
                MorphKindToList.Add(PmxMorph.OffsetKind.UVExt2);
            }
            if (srcUVAxis[3])
            {
                cmbMorph_KindTo.Items.Add("U3:追加UV3");
                MorphKindToList.Add(PmxMorph.OffsetKind.UVExt3);
            }
            if (srcUVAxis[4])
            {
                cmbMorph_KindTo.Items.Add("U4:追加UV4");
                MorphKindToList.Add(PmxMorph.OffsetKind.UVExt4);
            }
        }

        /// <summary>
        /// Resets every joint control to enabled with its default caption, then narrows and
        /// relabels the controls for kind. Because of the reset, a later call undoes an earlier
        /// one. For example, going from ConeTwist to G6DOF restores the "移動 :" captions.
        /// </summary>
        private void SetCtrlEnable_JointKind(PmxJoint.JointKind kind)
        {
            grpJoint_Limit.Enabled = true;
            grpJoint_Sp.Enabled = true;

            // Takes the movement-limit labels, lower-bound boxes and upper-bound boxes as three
            // separate flags. SetEnable_Rot does the same for the rotation limits.
            Action<bool, bool, bool> SetEnable_Mov = (label, low, high) =>
            {
                lblJoint_Limit_Mov.Enabled = label;
                lblJoint_Limit_MovX.Enabled = label;
                lblJoint_Limit_MovY.Enabled = label;
                lblJoint_Limit_MovZ.Enabled = label;

                txtJoint_Limit_MovX_L.Enabled = low;
                txtJoint_Limit_MovY_L.Enabled = low;
                txtJoint_Limit_MovZ_L.Enabled = low;
                txtJoint_Limit_MovX_H.Enabled = high;
                txtJoint_Limit_MovY_H.Enabled = high;
                txtJoint_Limit_MovZ_H.Enabled = high;
            };

            SetEnable_Mov(true, true, true);


            Action<bool, bool, bool> SetEnable_Rot = (label, low, high) =>
            {
                lblJoint_Limit_Rot.Enabled = label;
                lblJoint_Limit_RotX.Enabled = label;
                lblJoint_Limit_RotY.Enabled = label;
                lblJoint_Limit_RotZ.Enabled = label;

                txtJoint_Limit_RotX_L.Enabled = low;
                txtJoint_Limit_RotY_L.Enabled = low;
                txtJoint_Limit_RotZ_L.Enabled = low;
                txtJoint_Limit_RotX_H.Enabled = high;
                txtJoint_Limit_RotY_H.Enabled = high;
                txtJoint_Limit_RotZ_H.Enabled = high;
            };

            SetEnable_Rot(true, true, true);

            // Covers the spring rows for movement and rotation, with the labels and boxes toggled
            // separately.
            Action<bool, bool> SetEnable_SpCf_Mov = (label, text) =>
            {
                lblJoint_SpCf_Mov.Enabled = label;
                lblJoint_SpCf_MovX.Enabled = label;
                lblJoint_SpCf_MovY.Enabled = label;
                lblJoint_SpCf_MovZ.Enabled = label;

                txtJoint_Cf_MovX.Enabled = text;
                txtJoint_Cf_MovY.Enabled = text;
                txtJoint_Cf_MovZ.Enabled = text;
            };

            SetEnable_SpCf_Mov(true, true);

            Action<bool, bool> SetEnable_SpCf_Rot = (label, text) =>
            {
                lblJoint_SpCf_Rot.Enabled = label;
                lblJoint_SpCf_RotX.Enabled = label;
                lblJoint_SpCf_RotY.Enabled = label;
                lblJoint_SpCf_RotZ.Enabled = label;

                txtJoint_Cf_RotX.Enabled = text;
                txtJoint_Cf_RotY.Enabled = text;
                txtJoint_Cf_RotZ.Enabled = text;
            };

            SetEnable_SpCf_Rot(true, true);


            // Default captions, replaced below for ConeTwist and Hinge.
            lblJoint_SpCf_Mov.Text = "移動 :";
            lblJoint_SpCf_Rot.Text = "回転 :";
            lblJoint_Limit_Mov.Text = "移動 :";

            // Default caption of the spring group, replaced for ConeTwist, Slider and Hinge.
            grpJoint_Sp.Text = "ばね";


            Action<bool> SetEnable_AxisDir = (axf) =>
            {
                lblJoint_AxisDir.Enabled = axf;
                cmbJoint_AxisDir.Enabled = axf;
            };

            // The axis-direction selector starts disabled. Only ConeTwist, Slider and Hinge enable
            // it.
            SetEnable_AxisDir(false);


            switch (kind)
            {
                // G6DOF keeps the limits but disables the spring group.
                case PmxJoint.JointKind.G6DOF:
                    grpJoint_Sp.Enabled = false;
                    break;
                // P2P disables both the limit group and the spring group.
                case PmxJoint.JointKind.P2P:
                    grpJoint_Limit.Enabled = false;
                    grpJoint_Sp.Enabled = false;
                    break;
                // ConeTwist keeps the X and Z movement bounds editable and disables Y. Rotation
                // keeps its labels and low bounds but not its high bounds. The movement-limit and
                // spring rows are relabelled.
                case PmxJoint.JointKind.ConeTwist:
                    SetEnable_Mov(true, true, true);
                    txtJoint_Limit_MovY_L.Enabled = false;
                    txtJoint_Limit_MovY_H.Enabled = false;

                    SetEnable_Rot(true, true, false);

                    lblJoint_Limit_Mov.Text = "dp :";

                    lblJoint_SpCf_Mov.Text = "fc :";
                    lblJoint_SpCf_Rot.Text = "MtA :";

                    grpJoint_Sp.Text = "パラメータ／モーター角";

                    SetEnable_AxisDir(true);                    
                    break;
                // Slider first turns off every limit box while keeping the labels. It then
                // re-enables only the X row of the movement and rotation limits. The spring group
                // is renamed but its rows stay enabled.
                case PmxJoint.JointKind.Slider:
                    SetEnable_Mov(true, false, false);
                    SetEnable_Rot(true, false, false);
                    lblJoint_Limit_Mov.Enabled = true;
                    lblJoint_Limit_MovX.Enabled = true;
                    txtJoint_Limit_MovX_L.Enabled = true;
                    txtJoint_Limit_MovX_H.Enabled = true;

                    lblJoint_Limit_Rot.Enabled = true;
                    lblJoint_Limit_RotX.Enabled = true;
                    txtJoint_Limit_RotX_L.Enabled = true;
                    txtJoint_Limit_RotX_H.Enabled = true;

                    grpJoint_Sp.Text = "モーター";

                    SetEnable_AxisDir(true);
                    break;
                // Hinge turns off all movement limits and leaves only rotation X low and high
                // editable. The spring rows are relabelled as in ConeTwist.
                case PmxJoint.JointKind.Hinge:
                    SetEnable_Mov(false, false, false);
                    SetEnable_Rot(true, false, false);
                    lblJoint_Limit_Rot.Enabled = true;
                    lblJoint_Limit_RotX.Enabled = true;
                    txtJoint_Limit_RotX_L.Enabled = true;
                    txtJoint_Limit_RotX_H.Enabled = true;

                    lblJoint_SpCf_Rot.Text = "MtA :";
                    lblJoint_SpCf_Mov.Text = "fc :";

                    grpJoint_Sp.Text = "パラメータ／モーター";

                    SetEnable_AxisDir(true);                    
                    break;
                // Sp6DOF keeps the fully enabled reset state and default captions.
                case PmxJoint.JointKind.Sp6DOF:
                    break;
            }
        }
    }
}
