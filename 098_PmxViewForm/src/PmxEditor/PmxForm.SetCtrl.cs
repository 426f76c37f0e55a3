/*
 * Copies one PMX model element at a time into the editor form's controls: materials, bones, IK
 * links, morphs and their offsets, display nodes, rigid bodies, joints, soft bodies and soft-body
 * anchors. The fill methods that take an element and its index each set m_initFlag for the whole
 * fill, write the element's values into text boxes, check boxes, radio buttons and combo boxes,
 * toggle dependent control groups on or off, and clear the flag in a finally block. Their
 * exceptions are caught and discarded, so a throwing step ends that fill and later controls keep
 * their earlier contents. Small helpers relabel rigid-body size fields, mirror 16 pass-group flags
 * into check boxes and zero the morph offset boxes. The soft-body anchor fill also drives
 * selection and redraw in the 3D view.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Concurrent;
using SlimDX;
using PmxLib;

using FV = PEPlugin.SDX.V3;

namespace PmxEditor
{
	partial class PmxForm : PEPlugin.Pmx.IPXPmxConnector, PEPlugin.Pmd.IPEPmdConnector, PEPlugin.Form.IPEFormConnector
	{
        #region コントロールへデータセット
        /// <summary>
        /// コントロールへ材質データを設定する
        /// </summary>
        private void SetCtrl_Material(PmxMaterial m, int ix)
        {
            // Fills the material page in a fixed order: name, face count, colours as raw component
            // text, flag check boxes, the extra draw-mode combo, edge settings, texture, sphere
            // and toon paths, memo, and last the texture view. Everything sits in one try, so an
            // exception from any control skips all the steps after it.
            try
            {
                // The flag stays true until the finally block, so it is false again whether the
                // fill completes or throws.
                m_initFlag = true;
                // IsJP chooses between Name and NameE; the bone, morph, node, body, joint and
                // soft-body fills follow the same pattern, each with its own selector.
                bool jp = jeMaterialName.IsJP;
                this.txtMaterial_Name.Text = (jp) ? m.Name : m.NameE;
                // The label shows a third of FaceCount; for example, 300 is shown as "100".
                this.lblMaterial_FaceCount.Text = (m.FaceCount / 3).ToString();

                this.txtMaterial_Dif_R.Text = m.Diffuse.Red.ToString();
                this.txtMaterial_Dif_G.Text = m.Diffuse.Green.ToString();
                this.txtMaterial_Dif_B.Text = m.Diffuse.Blue.ToString();
                this.txtMaterial_Dif_A.Text = m.Diffuse.Alpha.ToString();

                this.txtMaterial_Spe_R.Text = m.Specular.Red.ToString();
                this.txtMaterial_Spe_G.Text = m.Specular.Green.ToString();
                this.txtMaterial_Spe_B.Text = m.Specular.Blue.ToString();
                this.txtMaterial_Spe_Pw.Text = m.Power.ToString();

                this.txtMaterial_Amb_R.Text = m.Ambient.Red.ToString();
                this.txtMaterial_Amb_G.Text = m.Ambient.Green.ToString();
                this.txtMaterial_Amb_B.Text = m.Ambient.Blue.ToString();

                // SetCtrl_MaterialColor receives the whole material after the numeric colour boxes
                // have been written.
                SetCtrl_MaterialColor(m);

                this.chkMaterial_Flag_BothDraw.Checked = m.GetFlag(PmxMaterial.MaterialFlags.Material_Both);
                this.chkMaterial_Flag_Shadow.Checked = m.GetFlag(PmxMaterial.MaterialFlags.Material_Shadow);
                this.chkMaterial_Flag_SelfMap.Checked = m.GetFlag(PmxMaterial.MaterialFlags.Material_SelfMap);
                this.chkMaterial_Flag_Self.Checked = m.GetFlag(PmxMaterial.MaterialFlags.Material_Self);
                this.chkMaterial_Flag_VertexColor.Checked = m.GetFlag(PmxMaterial.MaterialFlags.Material_VertexColor);
                // ExGround is tested before ExClear, so a material with both flags shows item 1. A
                // material with neither flag shows item 0.
                if (m.GetFlag(PmxMaterial.MaterialFlags.Material_ExGround))
                {
                    cmbMaterial_Flag_ExDraw.SelectedIndex = 1;
                }
                else if (m.GetFlag(PmxMaterial.MaterialFlags.Material_ExClear))
                {
                    cmbMaterial_Flag_ExDraw.SelectedIndex = 2;
                }
                else
                {
                    cmbMaterial_Flag_ExDraw.SelectedIndex = 0;
                }

                this.chkMaterial_Edge.Checked = m.GetFlag(PmxMaterial.MaterialFlags.Material_Edge);
                this.txtMaterial_EdgeSize.Text = m.EdgeSize.ToString();
                // The edge colour appears twice: as the picture box back colour through
                // ExColor4.ToColorSafe and as four component text boxes.
                this.pictMaterial_EdgeCol.BackColor = ExColor4.ToColorSafe(m.EdgeColor);
                this.txtMaterial_EdgeCol_R.Text = m.EdgeColor.Red.ToString();
                this.txtMaterial_EdgeCol_G.Text = m.EdgeColor.Green.ToString();
                this.txtMaterial_EdgeCol_B.Text = m.EdgeColor.Blue.ToString();
                this.txtMaterial_EdgeCol_A.Text = m.EdgeColor.Alpha.ToString();

                this.txtMaterial_Tex.Text = m.Tex;
                this.txtMaterial_Sph.Text = m.Sphere;

                // Assigning a SelectedIndex outside the combo's items throws
                // ArgumentOutOfRangeException. This inner catch drops it, so the combo keeps its
                // previous selection while the toon path, memo and texture view are still filled.
                try
                {
                    cmbMaterial_SphMode.SelectedIndex = (int)m.SphereMode;
                }
                catch {}
                this.txtMaterial_Toon.Text = m.Toon;

                this.txtMaterial_Memo.Text = m.Memo;

                // The texture view is refreshed last, by index ix rather than from m.
                SetMaterial_TexView(ix);
                
            }
            catch(Exception e)
            {
            }
            finally
            {
                m_initFlag = false;
            }
        }

        /// <summary>
        /// コントロールへ骨データを設定する
        /// </summary>
        private void SetCtrl_Bone(PmxBone b, int ix)
        {
            // Fills the bone page. When the order-check menu item is on, the parent, to-bone and
            // append-parent labels turn red wherever CE.IsCorrectOrderBone returns false. Each
            // label is otherwise reset to the system text colour, so red from a previously shown
            // bone does not linger.
            try
            {
                m_initFlag = true;                                

                bool jp = jeBoneName.IsJP;
                this.txtBone_Name.Text = (jp) ? b.Name : b.NameE;
                this.txtBone_PosX.Text = b.Position.X.ToString();
                this.txtBone_PosY.Text = b.Position.Y.ToString();
                this.txtBone_PosZ.Text = b.Position.Z.ToString();
                // The parent is shown as its raw index, so a negative parent appears as that
                // number.
                this.txtBone_Parent.Text = b.Parent.ToString();
                // The menu state is read once and reused for all three label checks.
                bool orderCheck = MenuItem_Bone_OrderCheck.Checked;
                // The parent index goes first and this bone's index ix second.
                if (orderCheck && !CE.IsCorrectOrderBone(Pmx.BoneList, b.Parent, ix))
                {
                    lblBone_Parent.ForeColor = Color.Red; ;
                }
                else
                {
                    lblBone_Parent.ForeColor = SystemColors.ControlText; 
                }

                this.chkBone_Flag_Rot.Checked = b.GetFlag(PmxBone.BoneFlags.Bone_ControlRotation);
                this.chkBone_Flag_Trans.Checked = b.GetFlag(PmxBone.BoneFlags.Bone_ControlTranslation);
                this.chkBone_Flag_IK.Checked = b.GetFlag(PmxBone.BoneFlags.Bone_IK);
                // The IK control group is enabled from the same flag that sets the IK check box.
                SetCtrlEnable_IK(b.GetFlag(PmxBone.BoneFlags.Bone_IK));

                this.chkBone_Flag_Visible.Checked = b.GetFlag(PmxBone.BoneFlags.Bone_Display);
                this.chkBone_Flag_Enable.Checked = b.GetFlag(PmxBone.BoneFlags.Bone_Enable);

                // Both radio buttons and both enable calls come from Bone_ToBone with opposite
                // values, so exactly one of the to-bone and offset groups is enabled. The to-bone
                // index and the offset are both filled either way.
                this.rdBone_ToBone.Checked = b.GetFlag(PmxBone.BoneFlags.Bone_ToBone);
                this.rdBone_ToOffset.Checked = !b.GetFlag(PmxBone.BoneFlags.Bone_ToBone);
                SetCtrlEnable_ToBone(b.GetFlag(PmxBone.BoneFlags.Bone_ToBone));
                SetCtrlEnable_ToOffset(!b.GetFlag(PmxBone.BoneFlags.Bone_ToBone));
                this.txtBone_ToBone.Text = b.To_Bone.ToString();                
                this.txtBone_ToOffsetX.Text = b.To_Offset.X.ToString();
                this.txtBone_ToOffsetY.Text = b.To_Offset.Y.ToString();
                this.txtBone_ToOffsetZ.Text = b.To_Offset.Z.ToString();
                {
                    // f records whether red was applied. This check runs only for a displayed bone
                    // in to-bone mode, and passes ix first and To_Bone second, the reverse of the
                    // parent check.
                    bool f = true;
                    if (orderCheck && b.GetFlag(PmxBone.BoneFlags.Bone_Display) && b.GetFlag(PmxBone.BoneFlags.Bone_ToBone) && !CE.IsCorrectOrderBone(Pmx.BoneList, ix, b.To_Bone))
                    {
                        lblBone_ToBone.ForeColor = Color.Red;
                        f = false;
                    }
                    if (f)
                    {
                        lblBone_ToBone.ForeColor = SystemColors.ControlText;                        
                    }
                }

                this.chkBone_AppendLocal.Checked = b.GetFlag(PmxBone.BoneFlags.Bone_AppendLocale);
                this.chkBone_AppendRot.Checked = b.GetFlag(PmxBone.BoneFlags.Bone_AppendRotation);
                this.chkBone_AppendTrans.Checked = b.GetFlag(PmxBone.BoneFlags.Bone_AppendTranslation);
                // The append group is enabled when rotation or translation append is set;
                // AppendLocal alone does not enable it.
                bool appendEnable = b.GetFlag(PmxBone.BoneFlags.Bone_AppendRotation) || b.GetFlag(PmxBone.BoneFlags.Bone_AppendTranslation);
                SetCtrlEnable_BoneAppend(appendEnable);
                this.txtBone_AppendRatio.Text = b.AddRatio.ToString();
                this.txtBone_AppendParent.Text = b.AddParent.ToString();
                {
                    bool f = true;
                    // Like the parent check, AddParent goes first and ix second, and the check
                    // runs only while the append group is enabled.
                    if (orderCheck & appendEnable && !CE.IsCorrectOrderBone(Pmx.BoneList, b.AddParent, ix))
                    {
                        lblBone_AppendParentName.ForeColor = Color.Red;
                        f = false;
                    }
                    if (f)
                    {
                        lblBone_AppendParentName.ForeColor = SystemColors.ControlText;
                    }
                }

                this.chkBone_Axis.Checked = b.GetFlag(PmxBone.BoneFlags.Bone_Axis);
                // The axis values are filled even when the axis group is disabled, so enabling it
                // later shows the stored vector. The local-axis and external-key fields below
                // follow the same rule.
                SetCtrlEnable_BoneAxis(b.GetFlag(PmxBone.BoneFlags.Bone_Axis));
                this.txtBone_AxisX.Text = b.Axis.X.ToString();
                this.txtBone_AxisY.Text = b.Axis.Y.ToString();
                this.txtBone_AxisZ.Text = b.Axis.Z.ToString();

                this.chkBone_Local.Checked = b.GetFlag(PmxBone.BoneFlags.Bone_Local);
                SetCtrlEnable_BoneLocal(b.GetFlag(PmxBone.BoneFlags.Bone_Local));
                this.txtBone_LocalX_X.Text = b.LocalX.X.ToString();
                this.txtBone_LocalX_Y.Text = b.LocalX.Y.ToString();
                this.txtBone_LocalX_Z.Text = b.LocalX.Z.ToString();
                this.txtBone_LocalZ_X.Text = b.LocalZ.X.ToString();
                this.txtBone_LocalZ_Y.Text = b.LocalZ.Y.ToString();
                this.txtBone_LocalZ_Z.Text = b.LocalZ.Z.ToString();

                this.txtBone_Level.Text = b.Level.ToString();

                this.chkBone_AfterPhysics.Checked = b.GetFlag(PmxBone.BoneFlags.Bone_AfterCalcPhysics);
                this.chkBone_ExtKey.Checked = b.GetFlag(PmxBone.BoneFlags.Bone_ExternalKey);
                SetCtrlEnable_BoneExtKey(b.GetFlag(PmxBone.BoneFlags.Bone_ExternalKey));
                this.txtBone_ExtKey.Text = b.ExtKey.ToString();

                // The IK text boxes, the link list and the limit check box are cleared for every
                // bone, so a non-IK bone shows nothing left over from the previous bone.
                // chkIK_Limit is set again only by SetCtrl_IKLink.
                ClearIKTextCtrl();
                lstIKLink.Items.Clear();
                chkIK_Limit.Checked = false;
                if (b.GetFlag(PmxBone.BoneFlags.Bone_IK))
                {
                    this.txtIK_Target.Text = b.IK.Target.ToString();
                    this.txtIK_Loop.Text = b.IK.LoopCount.ToString();                    
                    // The IK angle passes through Q.R2D before display, as the IK link limits do.
                    this.txtIK_LimitOnce.Text = PEPlugin.SDX.Q.R2D(b.IK.Angle).ToString();

                    // The link list is rebuilt from b only for IK bones.
                    UpdateList_IKLink(b);
                }
            }
            catch (Exception e)
            {
            }
            finally
            {
                m_initFlag = false;
            }
        }

        /// <summary>
        /// Fills the detail fields for one link of the shown bone's IK chain: the linked bone's
        /// name label, the limit check box and six limit values, lower and upper for each axis.
        /// </summary>
        private void SetCtrl_IKLink(PmxIK.IKLink link, int ix)
        {
            try
            {
                m_initFlag = true;

                // "-" stays when CP.InRange returns false for link.Bone. Otherwise the label shows
                // that bone's Name, never NameE.
                string name = "-";
                if (CP.InRange(m_pmx.BoneList, link.Bone))
                {
                    name = m_pmx.BoneList[link.Bone].Name;
                }

                lblIK_Link.Text = name;

                chkIK_Limit.Checked = link.IsLimit;
                // "##0.0#" gives one or two decimals: 90 shows as "90.0" and 3.14159 as "3.14".
                string a = "##0.0#";
                txtIK_Limit_XL.Text = PEPlugin.SDX.Q.R2D(link.Low.X).ToString(a);
                txtIK_Limit_XH.Text = PEPlugin.SDX.Q.R2D(link.High.X).ToString(a);
                txtIK_Limit_YL.Text = PEPlugin.SDX.Q.R2D(link.Low.Y).ToString(a);
                txtIK_Limit_YH.Text = PEPlugin.SDX.Q.R2D(link.High.Y).ToString(a);
                txtIK_Limit_ZL.Text = PEPlugin.SDX.Q.R2D(link.Low.Z).ToString(a);
                txtIK_Limit_ZH.Text = PEPlugin.SDX.Q.R2D(link.High.Z).ToString(a);
            }
            catch (Exception e)
            {
            }
            finally
            {
                m_initFlag = false;
            }
        }

        /// <summary>
        /// Sets the eight morph offset boxes to "0". The index box and chkMorph_Local are left
        /// alone. Both morph fills call this first, so fields a morph kind does not use show 0
        /// rather than values from the previous offset.
        /// </summary>
        private void ClearCtrl_MorphOffsetText()
        {
            string N = (0).ToString();
            this.txtMorph_TX.Text = N;
            this.txtMorph_TY.Text = N;
            this.txtMorph_TZ.Text = N;
            this.txtMorph_TW.Text = N;
            this.txtMorph_RX.Text = N;
            this.txtMorph_RY.Text = N;
            this.txtMorph_RZ.Text = N;
            this.txtMorph_Ratio.Text = N;
        }

        /// <summary>
        /// コントロールへモーフデータを設定する
        /// </summary>
        private void SetCtrl_Morph(PmxMorph m, int ix)
        {
            // Fills the morph header: name, panel, kind label and kind-dependent enable state. No
            // offset is selected yet, so the index box shows -1 and the offset boxes are zeroed
            // before the offset list is rebuilt.
            try
            {
                m_initFlag = true;
                bool jp = jeMorphName.IsJP;
                this.txtMorph_Name.Text = (jp) ? m.Name : m.NameE;
                // Panel is stored one above the combo index: Panel 1 selects item 0, and Panel 0
                // gives -1, which clears the selection. Values below 0 or past the last item
                // throw, and the rest of this fill is skipped.
                this.cmbMorph_Panel.SelectedIndex = m.Panel - 1;
                
                // The kind label is KindText's result followed by " モーフ".
                lblMorph_Kind.Text = PmxMorph.KindText(m.Kind) + " モーフ";                
                SetCtrlEnable_MorphKind(m.Kind);
                
                this.txtMorph_Index.Text = (-1).ToString();
                this.ClearCtrl_MorphOffsetText();


                // The offset list is rebuilt last, after the detail fields are reset.
                UpdateList_MorphOffset(m, true);
            }
            catch (Exception e)
            {
            }
            finally
            {
                m_initFlag = false;
            }
        }
        /// <summary>
        /// コントロールへモーフをセットする
        /// </summary>
        private void SetCtrl_MorphOffset(PmxBaseMorph m, int ix)
        {
            // Fills the detail boxes for one offset of a morph. The boxes are zeroed first, then
            // filled according to the offset's runtime type: T boxes take translation-like values
            // and R boxes take rotation-like values.
            try
            {
                m_initFlag = true;
                
                ClearCtrl_MorphOffsetText();

                // BaseIndex is shown for every offset kind, including kinds that fill nothing
                // else.
                this.txtMorph_Index.Text = m.BaseIndex.ToString();
                // The type tests run in this order, and only the first matching branch fills.
                if (m is PmxGroupMorph)
                {
                    PmxGroupMorph gm = m as PmxGroupMorph;
                    // A group offset fills only the ratio box; the T and R boxes stay "0".
                    this.txtMorph_Ratio.Text = gm.Ratio.ToString();
                }
                else if (m is PmxVertexMorph)
                {
                    PmxVertexMorph vm = m as PmxVertexMorph;
                    // A vertex offset fills only TX to TZ; TW and the R boxes stay "0".
                    this.txtMorph_TX.Text = vm.Offset.X.ToString();
                    this.txtMorph_TY.Text = vm.Offset.Y.ToString();
                    this.txtMorph_TZ.Text = vm.Offset.Z.ToString();
                }
                else if (m is PmxBoneMorph)
                {
                    PmxBoneMorph bm = m as PmxBoneMorph;
                    this.txtMorph_TX.Text = bm.Translation.X.ToString();
                    this.txtMorph_TY.Text = bm.Translation.Y.ToString();
                    this.txtMorph_TZ.Text = bm.Translation.Z.ToString();
                    // Rotaion is wrapped in Q and converted with ToDeg, and the result's X, Y and
                    // Z go to the R boxes.
                    var rot = new PEPlugin.SDX.Q(bm.Rotaion).ToDeg();
                    this.txtMorph_RX.Text = rot.X.ToString();
                    this.txtMorph_RY.Text = rot.Y.ToString();
                    this.txtMorph_RZ.Text = rot.Z.ToString();
                }
                else if (m is PmxImpulseMorph)
                {
                    PmxImpulseMorph im = m as PmxImpulseMorph;
                    // Velocity goes to the T boxes and torque to the R boxes. This is the only
                    // branch that sets chkMorph_Local, so other kinds leave it as it was.
                    this.txtMorph_TX.Text = im.Velocity.X.ToString();
                    this.txtMorph_TY.Text = im.Velocity.Y.ToString();
                    this.txtMorph_TZ.Text = im.Velocity.Z.ToString();
                    this.txtMorph_RX.Text = im.Torque.X.ToString();
                    this.txtMorph_RY.Text = im.Torque.Y.ToString();
                    this.txtMorph_RZ.Text = im.Torque.Z.ToString();
                    chkMorph_Local.Checked = im.Local;
                }
                else if (m is PmxMaterialMorph)
                {
                }
                else if (m is PmxUVMorph)
                {
                    PmxUVMorph um = m as PmxUVMorph;
                    // A UV offset fills all four components and is the only kind that writes TW.
                    this.txtMorph_TX.Text = um.Offset.X.ToString();
                    this.txtMorph_TY.Text = um.Offset.Y.ToString();
                    this.txtMorph_TZ.Text = um.Offset.Z.ToString();
                    this.txtMorph_TW.Text = um.Offset.W.ToString();
                }
            }
            catch (Exception e)
            {
            }
            finally
            {
                m_initFlag = false;
            }
        }

        /// <summary>
        /// コントロールへ表示枠データを設定する
        /// </summary>
        private void SetCtrl_Node(PmxNode n, int ix)
        {
            // Fills the display-node page: the name, which can be edited only when the node is not
            // a system node, and the element list. The add-bone panel is disabled when n is
            // m_pmx.ExpNode.
            try
            {
                m_initFlag = true;
                bool jp = jeNodeName.IsJP;
                txtNode_Name.Text = (jp) ? n.Name : n.NameE;
                
				txtNode_Name.Enabled = !n.SystemNode;

                UpdateList_NodeElement(n);

                this.pnlNode_AddBone.Enabled = !(n == m_pmx.ExpNode);
            }
            catch (Exception e)
            {
            }
            finally
            {
                m_initFlag = false;
            }
        }

        /// <summary>
        /// コントロールへ剛体データを設定する
        /// </summary>
        private void SetCtrl_Body(PmxBody b, int ix)
        {
            // Fills the rigid-body page: name, related bone, mode and shape radios, group, pass
            // groups, size labels and values, position, rotation and physics parameters.
            try
            {
                m_initFlag = true;
                bool jp = jeBodyName.IsJP;
                this.txtBody_Name.Text = (jp) ? b.Name : b.NameE;
                try
                {
                    // The combo's first item comes before bone 0, so Bone 3 selects item 4 and
                    // Bone -1 selects item 0. An assignment out of range throws, and the catch
                    // clears the selection instead.
                    cmbBody_Bone.SelectedIndex = b.Bone + 1;
                }
                catch
                {
                    cmbBody_Bone.SelectedIndex = -1;
                }

                // A Mode or BoxType value that is not listed leaves its radio buttons as they
                // were.
                switch (b.Mode)
                {
                    case PmxBody.ModeType.Static:
                        rdBody1_Bone.Checked = true;
                        break;
                    case PmxBody.ModeType.Dynamic:
                        rdBody1_Calc.Checked = true;
                        break;
                    case PmxBody.ModeType.DynamicBone:
                        rdBody1_CalcWithBone.Checked = true;
                        break;
                }

                switch (b.BoxType)
                {
                    case PmxBody.BoxKind.Sphere:
                        rdBody2_Sphere.Checked = true;
                        break;
                    case PmxBody.BoxKind.Box:
                        rdBody2_Box.Checked = true;
                        break;
                    case PmxBody.BoxKind.Capsule:
                        rdBody2_Capsule.Checked = true;
                        break;
                }

                // Group is used directly as the combo index and has no guard. A value out of range
                // ends the fill here, before pass groups, sizes and everything after them.
                this.cmbBody_Group.SelectedIndex = b.Group;
                
                // The pass groups are shown both as 16 check boxes and as the text from ToText.
                SetCtrl_BodyPassGroupCheck(b);
                txtBody_PassGroups.Text = b.PassGroup.ToText();

                // The size labels follow the shape set just above. All three size boxes are still
                // filled, including hidden ones, so switching shape shows the stored Y and Z.
                SetCtrl_BodyStateType(b);

                this.txtBody_Size1.Text = b.BoxSize.X.ToString();
                this.txtBody_Size2.Text = b.BoxSize.Y.ToString();
                this.txtBody_Size3.Text = b.BoxSize.Z.ToString();

                // "##0.00##" shows two to four decimals: 30 shows as "30.00" and 1.234567 as
                // "1.2346". It applies only to the rotation boxes; position and physics values use
                // the default ToString.
                string rotFormat = "##0.00##";
                this.txtBody_PosX.Text = b.Position.X.ToString();
                this.txtBody_PosY.Text = b.Position.Y.ToString();
                this.txtBody_PosZ.Text = b.Position.Z.ToString();

                this.txtBody_RotX.Text = PEPlugin.SDX.Q.R2D(b.Rotation.X).ToString(rotFormat);
                this.txtBody_RotY.Text = PEPlugin.SDX.Q.R2D(b.Rotation.Y).ToString(rotFormat);
                this.txtBody_RotZ.Text = PEPlugin.SDX.Q.R2D(b.Rotation.Z).ToString(rotFormat);

                this.txtBody_Mass.Text = b.Mass.ToString();
                this.txtBody_PositionDamping.Text = b.PositionDamping.ToString();
                this.txtBody_RotationDamping.Text = b.RotationDamping.ToString();
                this.txtBody_Restitution.Text = b.Restitution.ToString();
                this.txtBody_Friction.Text = b.Friction.ToString();                
            }
            catch (Exception e)
            {
            }
            finally
            {
                m_initFlag = false;
            }
        }
        /// <summary>
        /// Maps Flags[0] to Flags[15] onto check boxes 1 to 16. Fewer than 16 flags throws; when
        /// called from SetCtrl_Body, that exception reaches its catch and ends the fill.
        /// </summary>
        private void SetCtrl_BodyPassGroupCheck(PmxBody b)
        {
            chkBody_PassGroup1.Checked = b.PassGroup.Flags[0];
            chkBody_PassGroup2.Checked = b.PassGroup.Flags[1];
            chkBody_PassGroup3.Checked = b.PassGroup.Flags[2];
            chkBody_PassGroup4.Checked = b.PassGroup.Flags[3];
            chkBody_PassGroup5.Checked = b.PassGroup.Flags[4];
            chkBody_PassGroup6.Checked = b.PassGroup.Flags[5];
            chkBody_PassGroup7.Checked = b.PassGroup.Flags[6];
            chkBody_PassGroup8.Checked = b.PassGroup.Flags[7];
            chkBody_PassGroup9.Checked = b.PassGroup.Flags[8];
            chkBody_PassGroup10.Checked = b.PassGroup.Flags[9];
            chkBody_PassGroup11.Checked = b.PassGroup.Flags[10];
            chkBody_PassGroup12.Checked = b.PassGroup.Flags[11];
            chkBody_PassGroup13.Checked = b.PassGroup.Flags[12];
            chkBody_PassGroup14.Checked = b.PassGroup.Flags[13];
            chkBody_PassGroup15.Checked = b.PassGroup.Flags[14];
            chkBody_PassGroup16.Checked = b.PassGroup.Flags[15];

        }
        /// <summary>
        /// Relabels the size fields and shows only the boxes the shape uses: radius for a sphere,
        /// width, height and depth for a box, and radius and height for a capsule. An unlisted kind
        /// returns with the previous labels and visibility unchanged.
        /// </summary>
        private void SetCtrl_BodyStateType(PmxBody b)
        {
            var type = b.BoxType;
            switch (type)
            {
                default:
                    return;
                case PmxBody.BoxKind.Sphere:
                    lblBody_SizeName1.Text = "半径";
                    lblBody_SizeName2.Text = "";
                    lblBody_SizeName3.Text = "";
                    txtBody_Size1.Visible = true;
                    txtBody_Size2.Visible = false;
                    txtBody_Size3.Visible = false;
                    break;
                case PmxBody.BoxKind.Box:
                    lblBody_SizeName1.Text = "幅";
                    lblBody_SizeName2.Text = "高さ";
                    lblBody_SizeName3.Text = "奥行";
                    txtBody_Size1.Visible = true;
                    txtBody_Size2.Visible = true;
                    txtBody_Size3.Visible = true;
                    break;
                case PmxBody.BoxKind.Capsule:
                    lblBody_SizeName1.Text = "半径";
                    lblBody_SizeName2.Text = "高さ";
                    lblBody_SizeName3.Text = "";
                    txtBody_Size1.Visible = true;
                    txtBody_Size2.Visible = true;
                    txtBody_Size3.Visible = false;
                    break;
            }
        }

		/// <summary>
        /// コントロールへジョイントをセットする
        /// </summary>
        private void SetCtrl_Joint(PmxJoint j, int ix)
        {
            // Fills the joint page: name, the two body combos, mode, position, rotation, move and
            // angle limits, and the move and rotation spring constants.
            try
            {
                m_initFlag = true;
                bool jp = jeJointName.IsJP;
                this.txtJoint_Name.Text = (jp) ? j.Name : j.NameE;
                try
                {
                    // This uses the same shift by one as the rigid-body bone combo: BodyA -1
                    // selects item 0. Each combo has its own try, so a failure on one does not
                    // stop the others.
                    cmbJoint_BodyA.SelectedIndex = j.BodyA + 1;
                }
                catch
                {
                    cmbJoint_BodyA.SelectedIndex = -1;
                }
                try
                {
                    cmbJoint_BodyB.SelectedIndex = j.BodyB + 1;
                }
                catch
                {
                    cmbJoint_BodyB.SelectedIndex = -1;
                }
                try
                {
                    // Kind is used directly as the mode combo index, and -1 is the fallback.
                    cmbJoint_Mode.SelectedIndex = (int)j.Kind;
                }
                catch
                {
                    cmbJoint_Mode.SelectedIndex = -1;
                }
                string rotFormat = "##0.00##";
                this.txtJoint_PosX.Text = j.Position.X.ToString();
                this.txtJoint_PosY.Text = j.Position.Y.ToString();
                this.txtJoint_PosZ.Text = j.Position.Z.ToString();

                // The rotation goes through Q.R2D but uses the default ToString, while the angle
                // limits below use rotFormat.
                this.txtJoint_RotX.Text = PEPlugin.SDX.Q.R2D(j.Rotation.X).ToString();
                this.txtJoint_RotY.Text = PEPlugin.SDX.Q.R2D(j.Rotation.Y).ToString();
                this.txtJoint_RotZ.Text = PEPlugin.SDX.Q.R2D(j.Rotation.Z).ToString();

                this.txtJoint_Limit_MovX_L.Text = j.Limit_MoveLow.X.ToString();
                this.txtJoint_Limit_MovY_L.Text = j.Limit_MoveLow.Y.ToString();
                this.txtJoint_Limit_MovZ_L.Text = j.Limit_MoveLow.Z.ToString();

                this.txtJoint_Limit_MovX_H.Text = j.Limit_MoveHigh.X.ToString();
                this.txtJoint_Limit_MovY_H.Text = j.Limit_MoveHigh.Y.ToString();
                this.txtJoint_Limit_MovZ_H.Text = j.Limit_MoveHigh.Z.ToString();

                this.txtJoint_Limit_RotX_L.Text = PEPlugin.SDX.Q.R2D(j.Limit_AngleLow.X).ToString(rotFormat);
                this.txtJoint_Limit_RotY_L.Text = PEPlugin.SDX.Q.R2D(j.Limit_AngleLow.Y).ToString(rotFormat);
                this.txtJoint_Limit_RotZ_L.Text = PEPlugin.SDX.Q.R2D(j.Limit_AngleLow.Z).ToString(rotFormat);

                this.txtJoint_Limit_RotX_H.Text = PEPlugin.SDX.Q.R2D(j.Limit_AngleHigh.X).ToString(rotFormat);
                this.txtJoint_Limit_RotY_H.Text = PEPlugin.SDX.Q.R2D(j.Limit_AngleHigh.Y).ToString(rotFormat);
                this.txtJoint_Limit_RotZ_H.Text = PEPlugin.SDX.Q.R2D(j.Limit_AngleHigh.Z).ToString(rotFormat);

                this.txtJoint_Cf_MovX.Text = j.SpConst_Move.X.ToString();
                this.txtJoint_Cf_MovY.Text = j.SpConst_Move.Y.ToString();
                this.txtJoint_Cf_MovZ.Text = j.SpConst_Move.Z.ToString();

                // For a cone-twist joint the rotation spring constants go through Q.R2D; for every
                // other kind they are shown unconverted.
                if (j.Kind == PmxJoint.JointKind.Joint_ConeTwist)
                {
                    this.txtJoint_Cf_RotX.Text = PEPlugin.SDX.Q.R2D(j.SpConst_Rotate.X).ToString();
                    this.txtJoint_Cf_RotY.Text = PEPlugin.SDX.Q.R2D(j.SpConst_Rotate.Y).ToString();
                    this.txtJoint_Cf_RotZ.Text = PEPlugin.SDX.Q.R2D(j.SpConst_Rotate.Z).ToString();
                }
                else
                {
                    this.txtJoint_Cf_RotX.Text = j.SpConst_Rotate.X.ToString();
                    this.txtJoint_Cf_RotY.Text = j.SpConst_Rotate.Y.ToString();
                    this.txtJoint_Cf_RotZ.Text = j.SpConst_Rotate.Z.ToString();
                }
            }
            catch (Exception e)
            {
            }
            finally
            {
                m_initFlag = false;
            }
        }

        /// <summary>
        /// コントロールへソフトボディをセットする
        /// </summary>
        private void SetCtrl_SoftBody(PmxSoftBody sb, int ix)
        {
            // Fills the soft-body page and the separate sbConfig panel: name, shape, material,
            // group, pass groups, mass, margin, pin vertices, generation options, aero model,
            // float and integer parameters, material stiffness, and finally the anchor list.
            try
            {
                m_initFlag = true;
                bool jp = jeSoftBodyName.IsJP;
                txtSoftBody_Name.Text = (jp) ? sb.Name : sb.NameE;

                try
                {
                    cmbSoftBody_Shape.SelectedIndex = (int)sb.Shape;
                }
                catch
                {
                    cmbSoftBody_Shape.SelectedIndex = -1;
                }

                try
                {
                    // Any negative material becomes -1, so it selects item 0: -5 selects item 0
                    // and 2 selects item 3.
                    int mat = sb.Material;
                    if (mat < 0)
                    {
                        mat = -1;
                    }
                    this.cmbSoftBody_Material.SelectedIndex = mat + 1;
                    // Material selection runs only while the selector check box is on. If
                    // SetSoftBody_SelectMaterial throws, the catch also clears the combo
                    // selection.
                    if (chkSoftBody_MaterialSelector.Checked)
                    {
                        SetSoftBody_SelectMaterial();
                    }
                }
                catch
                {
                    cmbSoftBody_Material.SelectedIndex = -1;
                }

                // Group has no guard. A failure here skips everything after it, including the
                // anchor list.
                this.cmbSoftBody_Group.SelectedIndex = sb.Group;

                SetCtrl_SoftBodyPassGroupCheck(sb);
                txtSoftBody_PassGroups.Text = sb.PassGroup.ToText();

                txtSoftBody_Mass.Text = sb.TotalMass.ToString();
                txtSoftBody_Margin.Text = sb.Margin.ToString();
                txtSoftBody_PinVertex.Text = sb.VertexPinText();

                sbConfig.chkSoftBody_GenerateBendingLinks.Checked = sb.IsGenerateBendingLinks;
                sbConfig.txtSoftBody_BendingLinkDistance.Text = sb.BendingLinkDistance.ToString();

                sbConfig.chkSoftBody_GenerateClusters.Checked = sb.IsGenerateClusters;
                sbConfig.txtSoftBody_ClusterCount.Text = sb.ClusterCount.ToString();

                sbConfig.chkSoftBody_RandomizeConstraints.Checked = sb.IsRandomizeConstraints;

                try
                {
                    // An AeroModel out of range falls back to item 0, not to -1 as the other
                    // combos do.
                    sbConfig.cmbAeroModel.SelectedIndex = sb.Config.AeroModel;
                }
                catch
                {
                    sbConfig.cmbAeroModel.SelectedIndex = 0;
                }

                sbConfig.psCtrl_VCF.SetValue(sb.Config.VCF);
                sbConfig.psCtrl_DP.SetValue(sb.Config.DP);
                sbConfig.psCtrl_DG.SetValue(sb.Config.DG);
                sbConfig.psCtrl_LF.SetValue(sb.Config.LF);
                sbConfig.psCtrl_PR.SetValue(sb.Config.PR);
                sbConfig.psCtrl_VC.SetValue(sb.Config.VC);
                sbConfig.psCtrl_DF.SetValue(sb.Config.DF);
                sbConfig.psCtrl_MT.SetValue(sb.Config.MT);
                sbConfig.psCtrl_CHR.SetValue(sb.Config.CHR);
                sbConfig.psCtrl_KHR.SetValue(sb.Config.KHR);
                sbConfig.psCtrl_SHR.SetValue(sb.Config.SHR);
                sbConfig.psCtrl_AHR.SetValue(sb.Config.AHR);
                sbConfig.psCtrl_SRHR_CL.SetValue(sb.Config.SRHR_CL);
                sbConfig.psCtrl_SKHR_CL.SetValue(sb.Config.SKHR_CL);
                sbConfig.psCtrl_SSHR_CL.SetValue(sb.Config.SSHR_CL);

                sbConfig.psCtrl_SR_SPLT_CL.SetValue(sb.Config.SR_SPLT_CL);
                sbConfig.psCtrl_SK_SPLT_CL.SetValue(sb.Config.SK_SPLT_CL);
                sbConfig.psCtrl_SS_SPLT_CL.SetValue(sb.Config.SS_SPLT_CL);
                // The four iteration counts use SetValue_Integer; all other parameter controls use
                // SetValue.
                sbConfig.psCtrl_V_IT.SetValue_Integer(sb.Config.V_IT);
                sbConfig.psCtrl_P_IT.SetValue_Integer(sb.Config.P_IT);
                sbConfig.psCtrl_D_IT.SetValue_Integer(sb.Config.D_IT);
                sbConfig.psCtrl_C_IT.SetValue_Integer(sb.Config.C_IT);

                // These three values come from MaterialConfig rather than Config.
                sbConfig.psCtrl_LST.SetValue(sb.MaterialConfig.LST);
                sbConfig.psCtrl_AST.SetValue(sb.MaterialConfig.AST);
                sbConfig.psCtrl_VST.SetValue(sb.MaterialConfig.VST);

                // The anchor list is rebuilt last.
                UpdateList_SoftBody_AnchorBody(sb);
            }
            catch
            {                
            }
            finally
            {
                m_initFlag = false;
            }
        }

        /// <summary>
        /// Uses the same layout as the rigid-body helper: Flags[0] to Flags[15] map to check boxes
        /// 1 to 16, and fewer than 16 flags throws.
        /// </summary>
        private void SetCtrl_SoftBodyPassGroupCheck(PmxSoftBody b)
        {
            chkSoftBody_PassGroup1.Checked = b.PassGroup.Flags[0];
            chkSoftBody_PassGroup2.Checked = b.PassGroup.Flags[1];
            chkSoftBody_PassGroup3.Checked = b.PassGroup.Flags[2];
            chkSoftBody_PassGroup4.Checked = b.PassGroup.Flags[3];
            chkSoftBody_PassGroup5.Checked = b.PassGroup.Flags[4];
            chkSoftBody_PassGroup6.Checked = b.PassGroup.Flags[5];
            chkSoftBody_PassGroup7.Checked = b.PassGroup.Flags[6];
            chkSoftBody_PassGroup8.Checked = b.PassGroup.Flags[7];
            chkSoftBody_PassGroup9.Checked = b.PassGroup.Flags[8];
            chkSoftBody_PassGroup10.Checked = b.PassGroup.Flags[9];
            chkSoftBody_PassGroup11.Checked = b.PassGroup.Flags[10];
            chkSoftBody_PassGroup12.Checked = b.PassGroup.Flags[11];
            chkSoftBody_PassGroup13.Checked = b.PassGroup.Flags[12];
            chkSoftBody_PassGroup14.Checked = b.PassGroup.Flags[13];
            chkSoftBody_PassGroup15.Checked = b.PassGroup.Flags[14];
            chkSoftBody_PassGroup16.Checked = b.PassGroup.Flags[15];

        }

        /// <summary>
        /// Fills one soft-body anchor's controls and, where the view allows selection, selects its
        /// body and vertex in the 3D view.
        /// </summary>
        private void SetCtrl_SoftBody_AchorBody(PmxSoftBody.BodyAnchor ac, int ix)
        {
            try
            {
                m_initFlag = true;
                // sel records whether any view selection was made, so UpdateDraw runs at most once
                // for both.
                bool sel = false;
                
                try
                {
                    // A negative body selects combo item 0, but SetSelectedIndex receives ac.Body
                    // unchanged.
                    int body = ac.Body;
                    if (body < 0)
                    {
                        body = -1;
                    }
                    cmbSoftBody_AnchorBody.SelectedIndex = body + 1;
                    // Body selection shares the try with the combo assignment, so a throwing
                    // assignment also skips it.
                    if (PmxView.PmxDraw.EnableSelect_Body)
                    {
                        PmxView.PmxDraw.SetSelectedIndex(PmxViewForm.PMXDraw.SelectObjectType.Body, ac.Body, true);
                        sel = true;
                    }
                }
                catch
                {
                    cmbSoftBody_AnchorBody.SelectedIndex = -1;
                }

                chkSoftBody_AnchorBodyNear.Checked = ac.IsNear;
                txtSoftBody_AnchorBody_Vertex.Text = ac.Vertex.ToString();
                // Vertex selection does not depend on the body step and runs whenever the view
                // allows vertex selection.
                if (PmxView.PmxDraw.EnableSelect_Vertex)
                {
                    PmxView.PmxDraw.SetSelectedIndex(PmxViewForm.PMXDraw.SelectObjectType.Vertex, ac.Vertex, true);
                    sel = true;
                }
                // One redraw covers both selections.
                if (sel)
                {
                    PmxView.PmxDraw.UpdateDraw();
                }
            }
            catch
            {
            }
            finally
            {
                m_initFlag = false;
            }
        }
        #endregion

	}
}
