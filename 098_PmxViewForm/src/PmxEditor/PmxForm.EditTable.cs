/*
 * Maps the editor's controls to PmxEditItem values in two ways, so that an edit made through a
 * control can be turned into the model property it targets. The first table is fixed and is filled
 * once from the main form's controls and the controls on sbConfig. The second maps a smaller set
 * of controls to delegates that pick the item only when they are invoked, by reading a name
 * editor's language toggle, the cmbVertex_UVA selection, or the kind of the morph selected in
 * lstMorph within m_pmx.MorphList. Several controls appear in both tables, with a fixed item in
 * one and a state-dependent item in the other. The four UVA component boxes carry copies of one
 * delegate body that differ only in the column they request, and the same holds for the four morph
 * move boxes, so a change to a row or column layout has to be made in every copy. The delegates
 * only read form and model state and write to neither.
 */
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PmxLib;
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace PmxEditor
{
    partial class PmxForm
    {
        /// <summary>
        /// Builds the two lookups that tell a multi-item edit which model property a control
        /// changes. It must run after the form's controls exist, including those on sbConfig,
        /// because a control that is still null as a key makes Dictionary throw
        /// ArgumentNullException. Calling it again replaces both tables.
        /// </summary>
        void InitializeMultiUpdate()
        {
            // Keys must be unique, because the collection initializer calls Add and a repeated
            // control throws ArgumentException while the form is set up. Values may repeat: a
            // colour swatch and its label, both connect-mode radio buttons, and each radio group
            // for body mode and shape share one item. Labels map to a whole vector or colour item,
            // and the text boxes beside them map to single components. Some controls here also
            // have an entry in CtrlToEditSelectTable. Their item here is fixed: the Japanese name,
            // the UVA0 components, vertex move for TX to TZ and UV move W for TW. It does not
            // follow the language toggle, the UVA choice or the morph kind.
            CtrlToEditTable = new Dictionary<Control, PmxEditItem>
            {
                { cmbInfo_TextEnc, PmxEditItem.Info_TextEncoding },
                { cmbInfo_UVA_Count, PmxEditItem.Info_UVA_Count },
                { txtInfo_ModelName, PmxEditItem.Info_Model_Name },
                { txtInfo_Comment, PmxEditItem.Info_Comment },

                { lblVertex_Position, PmxEditItem.Vertex_Position },
                { txtVertex_PosX, PmxEditItem.Vertex_Position_X },
                { txtVertex_PosY, PmxEditItem.Vertex_Position_Y },
                { txtVertex_PosZ, PmxEditItem.Vertex_Position_Z },
                { lblVertex_Normal, PmxEditItem.Vertex_Normal },
                { txtVertex_NormalX, PmxEditItem.Vertex_Normal_X },
                { txtVertex_NormalY, PmxEditItem.Vertex_Normal_Y },
                { txtVertex_NormalZ, PmxEditItem.Vertex_Normal_Z },
                { txtVertex_EdgeScale, PmxEditItem.Vertex_EdgeScale },
                { lblVertex_UV, PmxEditItem.Vertex_UV },
                { txtVertex_UV_X, PmxEditItem.Vertex_UV_X },
                { txtVertex_UV_Y, PmxEditItem.Vertex_UV_Y },
                { cmbVertex_UVA, PmxEditItem.Vertex_UVA_Index },
                { txtVertex_UVA_X, PmxEditItem.Vertex_UVA0_X },
                { txtVertex_UVA_Y, PmxEditItem.Vertex_UVA0_Y },
                { txtVertex_UVA_Z, PmxEditItem.Vertex_UVA0_Z },
                { txtVertex_UVA_W, PmxEditItem.Vertex_UVA0_W },
                { cmbVertex_Deform, PmxEditItem.Vertex_Deform_Type },
                { txtVertex_WeightBone0, PmxEditItem.Vertex_Bone0_Index },
                { txtVertex_Weight0, PmxEditItem.Vertex_Bone0_Weight },
                { txtVertex_WeightBone1, PmxEditItem.Vertex_Bone1_Index },
                { txtVertex_Weight1, PmxEditItem.Vertex_Bone1_Weight },
                { txtVertex_WeightBone2, PmxEditItem.Vertex_Bone2_Index },
                { txtVertex_Weight2, PmxEditItem.Vertex_Bone2_Weight },
                { txtVertex_WeightBone3, PmxEditItem.Vertex_Bone3_Index },
                { txtVertex_Weight3, PmxEditItem.Vertex_Bone3_Weight },
                { txtVertex_SDEF_C_X, PmxEditItem.Vertex_SDEF_C_X },
                { txtVertex_SDEF_C_Y, PmxEditItem.Vertex_SDEF_C_Y },
                { txtVertex_SDEF_C_Z, PmxEditItem.Vertex_SDEF_C_Z },
                { txtVertex_SDEF_R0_X, PmxEditItem.Vertex_SDEF_R0_X },
                { txtVertex_SDEF_R0_Y, PmxEditItem.Vertex_SDEF_R0_Y },
                { txtVertex_SDEF_R0_Z, PmxEditItem.Vertex_SDEF_R0_Z },
                { txtVertex_SDEF_R1_X, PmxEditItem.Vertex_SDEF_R1_X },
                { txtVertex_SDEF_R1_Y, PmxEditItem.Vertex_SDEF_R1_Y },
                { txtVertex_SDEF_R1_Z, PmxEditItem.Vertex_SDEF_R1_Z },
                
                {lblVertex_SDEF_C0, PmxEditItem.Vertex_SDEF_C},
                {lblVertex_SDEF_R0, PmxEditItem.Vertex_SDEF_R0},
                {lblVertex_SDEF_R1, PmxEditItem.Vertex_SDEF_R1},

                { lblFace_Vertex, PmxEditItem.Face_Vertex },
                { txtFace_V0, PmxEditItem.Face_V0 },
                { txtFace_V1, PmxEditItem.Face_V1 },
                { txtFace_V2, PmxEditItem.Face_V2 },

                { txtMaterial_Name, PmxEditItem.Material_Name },
                { pictMaterial_Dif, PmxEditItem.Material_DifColor },
                { lblMaterial_DifLabel, PmxEditItem.Material_DifColor },
                { txtMaterial_Dif_R, PmxEditItem.Material_DifColor_R },
                { txtMaterial_Dif_G, PmxEditItem.Material_DifColor_G },
                { txtMaterial_Dif_B, PmxEditItem.Material_DifColor_B },
                { txtMaterial_Dif_A, PmxEditItem.Material_DifColor_A },
                { pictMaterial_Spe, PmxEditItem.Material_SpeColor },
                { lblMaterial_SpeLabel, PmxEditItem.Material_SpeColor },
                { txtMaterial_Spe_R, PmxEditItem.Material_SpeColor_R },
                { txtMaterial_Spe_G, PmxEditItem.Material_SpeColor_G },
                { txtMaterial_Spe_B, PmxEditItem.Material_SpeColor_B },
                { txtMaterial_Spe_Pw, PmxEditItem.Material_SpecularPower },
                { pictMaterial_Amb, PmxEditItem.Material_AmbColor },
                { lblMaterial_AmbLabel, PmxEditItem.Material_AmbColor },
                { txtMaterial_Amb_R, PmxEditItem.Material_AmbColor_R },
                { txtMaterial_Amb_G, PmxEditItem.Material_AmbColor_G },
                { txtMaterial_Amb_B, PmxEditItem.Material_AmbColor_B },
                { chkMaterial_SyncDiffAmb, PmxEditItem.Material_SyncDiffAmb },
                { chkMaterial_Flag_BothDraw, PmxEditItem.Material_Drawing_Both },
                { chkMaterial_Flag_Shadow, PmxEditItem.Material_Drawing_Shadow },
                { chkMaterial_Flag_SelfMap, PmxEditItem.Material_Drawing_SelfMap },
                { chkMaterial_Flag_Self, PmxEditItem.Material_Drawing_Self },
                { chkMaterial_Flag_VertexColor, PmxEditItem.Material_Drawing_VertexColor },
                { cmbMaterial_Flag_ExDraw, PmxEditItem.Material_Drawing_ExDraw },
                { chkMaterial_Edge, PmxEditItem.Material_Edge },
                { txtMaterial_EdgeSize, PmxEditItem.Material_EdgeSize },
                { pictMaterial_EdgeCol, PmxEditItem.Material_EdgeColor },
                { txtMaterial_EdgeCol_R, PmxEditItem.Material_EdgeColor_R },
                { txtMaterial_EdgeCol_G, PmxEditItem.Material_EdgeColor_G },
                { txtMaterial_EdgeCol_B, PmxEditItem.Material_EdgeColor_B },
                { txtMaterial_EdgeCol_A, PmxEditItem.Material_EdgeColor_A },
                { txtMaterial_Tex, PmxEditItem.Material_TexturePath },
                { txtMaterial_Sph, PmxEditItem.Material_SpherePath },
                { cmbMaterial_SphMode, PmxEditItem.Material_SphereMode },
                { txtMaterial_Toon, PmxEditItem.Material_ToonPath },
                { txtMaterial_Memo, PmxEditItem.Material_Memo },

                { txtBone_Name, PmxEditItem.Bone_Name },
                { txtBone_Level, PmxEditItem.Bone_Deform_Order },
                { chkBone_AfterPhysics, PmxEditItem.Bone_Deform_AfterPhysics },

                { lblBone_Position, PmxEditItem.Bone_Position },
                { txtBone_PosX, PmxEditItem.Bone_Position_X },
                { txtBone_PosY, PmxEditItem.Bone_Position_Y },
                { txtBone_PosZ, PmxEditItem.Bone_Position_Z },
                { chkBone_Flag_Rot, PmxEditItem.Bone_Flag_Rotatable },
                { chkBone_Flag_Trans, PmxEditItem.Bone_Flag_Movable },
                { chkBone_Flag_IK, PmxEditItem.Bone_Flag_IK },
                { chkBone_Flag_Visible, PmxEditItem.Bone_Flag_DisplayBone },
                { chkBone_Flag_Enable, PmxEditItem.Bone_Flag_Drawing },

                { txtBone_Parent, PmxEditItem.Bone_ParentIndex },
                { rdBone_ToBone, PmxEditItem.Bone_ConnectMode },
                { txtBone_ToBone, PmxEditItem.Bone_ConnectBoneIndex },
                { rdBone_ToOffset, PmxEditItem.Bone_ConnectMode },
                { txtBone_ToOffsetX, PmxEditItem.Bone_ConnectOffset_X },
                { txtBone_ToOffsetY, PmxEditItem.Bone_ConnectOffset_Y },
                { txtBone_ToOffsetZ, PmxEditItem.Bone_ConnectOffset_Z },

                { chkBone_AppendLocal, PmxEditItem.Bone_Flag_AppendLocal },
                { chkBone_AppendRot, PmxEditItem.Bone_Flag_AppendRotatable },
                { chkBone_AppendTrans, PmxEditItem.Bone_Flag_AppendMovable },
                { txtBone_AppendRatio, PmxEditItem.Bone_AppendRatio },
                { txtBone_AppendParent, PmxEditItem.Bone_AppendParent },
                { chkBone_Axis, PmxEditItem.Bone_Flag_FixedAxis },
                { txtBone_AxisX, PmxEditItem.Bone_FixedAxis_X },
                { txtBone_AxisY, PmxEditItem.Bone_FixedAxis_Y },
                { txtBone_AxisZ, PmxEditItem.Bone_FixedAxis_Z },
                { chkBone_Local, PmxEditItem.Bone_Flag_LocalAxis },
                { lblBone_LocalX, PmxEditItem.Bone_LocalAxisX },
                { txtBone_LocalX_X, PmxEditItem.Bone_LocalAxisX_X },
                { txtBone_LocalX_Y, PmxEditItem.Bone_LocalAxisX_Y },
                { txtBone_LocalX_Z, PmxEditItem.Bone_LocalAxisX_Z },
                { lblBone_LocalZ, PmxEditItem.Bone_LocalAxisZ },
                { txtBone_LocalZ_X, PmxEditItem.Bone_LocalAxisZ_X },
                { txtBone_LocalZ_Y, PmxEditItem.Bone_LocalAxisZ_Y },
                { txtBone_LocalZ_Z, PmxEditItem.Bone_LocalAxisZ_Z },

                { chkBone_ExtKey, PmxEditItem.Bone_Flag_OuterParent },
                { txtBone_ExtKey, PmxEditItem.Bone_OuterParentKey },

                { txtIK_Target, PmxEditItem.IKBone_Index },
                { txtIK_Loop, PmxEditItem.IKBone_LoopCount },
                { txtIK_LimitOnce, PmxEditItem.IKBone_LimitRadian },
                { chkIK_Limit, PmxEditItem.IKLink_Limit },
                { txtIK_Limit_XL, PmxEditItem.IKLink_Limit_XL },
                { txtIK_Limit_XH, PmxEditItem.IKLink_Limit_XH },
                { txtIK_Limit_YL, PmxEditItem.IKLink_Limit_YL },
                { txtIK_Limit_YH, PmxEditItem.IKLink_Limit_YH },
                { txtIK_Limit_ZL, PmxEditItem.IKLink_Limit_ZL },
                { txtIK_Limit_ZH, PmxEditItem.IKLink_Limit_ZH },
                { lblIK_LimitX, PmxEditItem.IKLink_Limit_X },
                { lblIK_LimitY, PmxEditItem.IKLink_Limit_Y },
                { lblIK_LimitZ, PmxEditItem.IKLink_Limit_Z },

                { txtMorph_Name, PmxEditItem.Morph_Name },
                { cmbMorph_Panel, PmxEditItem.Morph_Panel },
                { txtMorph_Index, PmxEditItem.Morph_Index },

                { lblMorph_T, PmxEditItem.Morph_VertexMove },
                { txtMorph_TX, PmxEditItem.Morph_VertexMove_X },
                { txtMorph_TY, PmxEditItem.Morph_VertexMove_Y },
                { txtMorph_TZ, PmxEditItem.Morph_VertexMove_Z },

                { txtMorph_TW, PmxEditItem.Morph_UVMove_W },

                { lblMorph_R, PmxEditItem.Morph_BoneRotate },
                { txtMorph_RX, PmxEditItem.Morph_BoneRotate_X },
                { txtMorph_RY, PmxEditItem.Morph_BoneRotate_Y },
                { txtMorph_RZ, PmxEditItem.Morph_BoneRotate_Z },

                { txtMorph_Ratio, PmxEditItem.Morph_Ratio },
                { btnMorph_EditMaterial, PmxEditItem.Morph_MaterialMorph },
                { chkMorph_Local, PmxEditItem.Morph_Impulse_LocalFlag },

                { txtNode_Name, PmxEditItem.Node_Name },

                { txtBody_Name, PmxEditItem.RigidBody_Name },

                { cmbBody_Bone, PmxEditItem.RigidBody_BoneIndex },
                { rdBody1_Bone, PmxEditItem.RigidBody_Mode },
                { rdBody1_Calc, PmxEditItem.RigidBody_Mode },
                { rdBody1_CalcWithBone, PmxEditItem.RigidBody_Mode },
                { rdBody2_Sphere, PmxEditItem.RigidBody_ShapeType },
                { rdBody2_Box, PmxEditItem.RigidBody_ShapeType },
                { rdBody2_Capsule, PmxEditItem.RigidBody_ShapeType },

                { cmbBody_Group, PmxEditItem.RigidBody_Group },
                { chkBody_PassGroup1, PmxEditItem.RigidBody_NoCollisionGroupFlag1 },
                { chkBody_PassGroup2, PmxEditItem.RigidBody_NoCollisionGroupFlag2 },
                { chkBody_PassGroup3, PmxEditItem.RigidBody_NoCollisionGroupFlag3 },
                { chkBody_PassGroup4, PmxEditItem.RigidBody_NoCollisionGroupFlag4 },
                { chkBody_PassGroup5, PmxEditItem.RigidBody_NoCollisionGroupFlag5 },
                { chkBody_PassGroup6, PmxEditItem.RigidBody_NoCollisionGroupFlag6 },
                { chkBody_PassGroup7, PmxEditItem.RigidBody_NoCollisionGroupFlag7 },
                { chkBody_PassGroup8, PmxEditItem.RigidBody_NoCollisionGroupFlag8 },
                { chkBody_PassGroup9, PmxEditItem.RigidBody_NoCollisionGroupFlag9 },
                { chkBody_PassGroup10, PmxEditItem.RigidBody_NoCollisionGroupFlag10 },
                { chkBody_PassGroup11, PmxEditItem.RigidBody_NoCollisionGroupFlag11 },
                { chkBody_PassGroup12, PmxEditItem.RigidBody_NoCollisionGroupFlag12 },
                { chkBody_PassGroup13, PmxEditItem.RigidBody_NoCollisionGroupFlag13 },
                { chkBody_PassGroup14, PmxEditItem.RigidBody_NoCollisionGroupFlag14 },
                { chkBody_PassGroup15, PmxEditItem.RigidBody_NoCollisionGroupFlag15 },
                { chkBody_PassGroup16, PmxEditItem.RigidBody_NoCollisionGroupFlag16 },
                { lblBody_SizeName1, PmxEditItem.RigidBody_Shape_Size },
                { txtBody_Size1, PmxEditItem.RigidBody_Shape_Size_W },
                { txtBody_Size2, PmxEditItem.RigidBody_Shape_Size_H },
                { txtBody_Size3, PmxEditItem.RigidBody_Shape_Size_D },

                { lblBody_Position, PmxEditItem.RigidBody_Position },
                { txtBody_PosX, PmxEditItem.RigidBody_Position_X },
                { txtBody_PosY, PmxEditItem.RigidBody_Position_Y },
                { txtBody_PosZ, PmxEditItem.RigidBody_Position_Z },
                { lblBody_Rotation, PmxEditItem.RigidBody_Rotation },
                { txtBody_RotX, PmxEditItem.RigidBody_Rotation_X },
                { txtBody_RotY, PmxEditItem.RigidBody_Rotation_Y },
                { txtBody_RotZ, PmxEditItem.RigidBody_Rotation_Z },

                { txtBody_Mass, PmxEditItem.RigidBody_Mass },
                { txtBody_PositionDamping, PmxEditItem.RigidBody_PositionDamping },
                { txtBody_RotationDamping, PmxEditItem.RigidBody_RotationDamping },
                { txtBody_Restitution, PmxEditItem.RigidBody_Restitution },
                { txtBody_Friction, PmxEditItem.RigidBody_Friction },

                { txtJoint_Name, PmxEditItem.Joint_Name },
                { cmbJoint_Mode, PmxEditItem.Joint_Type },
                { cmbJoint_BodyA, PmxEditItem.Joint_BodyIndexA },
                { cmbJoint_BodyB, PmxEditItem.Joint_BodyIndexB },

                { lblJoint_Position, PmxEditItem.Joint_Position },
                { txtJoint_PosX, PmxEditItem.Joint_Position_X },
                { txtJoint_PosY, PmxEditItem.Joint_Position_Y },
                { txtJoint_PosZ, PmxEditItem.Joint_Position_Z },
                { lblJoint_Rotation, PmxEditItem.Joint_Rotation },
                { txtJoint_RotX, PmxEditItem.Joint_Rotation_X },
                { txtJoint_RotY, PmxEditItem.Joint_Rotation_Y },
                { txtJoint_RotZ, PmxEditItem.Joint_Rotation_Z },

                { txtJoint_Limit_MovX_L, PmxEditItem.Joint_Limit_Move_XL },
                { txtJoint_Limit_MovX_H, PmxEditItem.Joint_Limit_Move_XH },
                { txtJoint_Limit_MovY_L, PmxEditItem.Joint_Limit_Move_YL },
                { txtJoint_Limit_MovY_H, PmxEditItem.Joint_Limit_Move_YH },
                { txtJoint_Limit_MovZ_L, PmxEditItem.Joint_Limit_Move_ZL },
                { txtJoint_Limit_MovZ_H, PmxEditItem.Joint_Limit_Move_ZH },
                { lblJoint_Limit_MovX, PmxEditItem.Joint_Limit_Move_X },
                { lblJoint_Limit_MovY, PmxEditItem.Joint_Limit_Move_Y },
                { lblJoint_Limit_MovZ, PmxEditItem.Joint_Limit_Move_Z },
                { txtJoint_Limit_RotX_L, PmxEditItem.Joint_Limit_Rotate_XL },
                { txtJoint_Limit_RotX_H, PmxEditItem.Joint_Limit_Rotate_XH },
                { txtJoint_Limit_RotY_L, PmxEditItem.Joint_Limit_Rotate_YL },
                { txtJoint_Limit_RotY_H, PmxEditItem.Joint_Limit_Rotate_YH },
                { txtJoint_Limit_RotZ_L, PmxEditItem.Joint_Limit_Rotate_ZL },
                { txtJoint_Limit_RotZ_H, PmxEditItem.Joint_Limit_Rotate_ZH },
                { lblJoint_Limit_RotX, PmxEditItem.Joint_Limit_Rotate_X },
                { lblJoint_Limit_RotY, PmxEditItem.Joint_Limit_Rotate_Y },
                { lblJoint_Limit_RotZ, PmxEditItem.Joint_Limit_Rotate_Z },

                { lblJoint_SpCf_Mov, PmxEditItem.Joint_Spring_Move },
                { txtJoint_Cf_MovX, PmxEditItem.Joint_Spring_Move_X },
                { txtJoint_Cf_MovY, PmxEditItem.Joint_Spring_Move_Y },
                { txtJoint_Cf_MovZ, PmxEditItem.Joint_Spring_Move_Z },
                { lblJoint_SpCf_Rot, PmxEditItem.Joint_Spring_Rotate },
                { txtJoint_Cf_RotX, PmxEditItem.Joint_Spring_Rotate_X },
                { txtJoint_Cf_RotY, PmxEditItem.Joint_Spring_Rotate_Y },
                { txtJoint_Cf_RotZ, PmxEditItem.Joint_Spring_Rotate_Z },
                
                { txtSoftBody_Name, PmxEditItem.SoftBody_Name },
                { cmbSoftBody_Shape, PmxEditItem.SoftBody_Shape },
                { cmbSoftBody_Material, PmxEditItem.SoftBody_Material },
                { txtSoftBody_Mass, PmxEditItem.SoftBody_Core_Mass },
                { txtSoftBody_Margin, PmxEditItem.SoftBody_Core_Collisionsmargin },
                { cmbSoftBody_Group, PmxEditItem.SoftBody_Group },
                { chkSoftBody_PassGroup1, PmxEditItem.SoftBody_NoCollisionGroupFlag1 },
                { chkSoftBody_PassGroup2, PmxEditItem.SoftBody_NoCollisionGroupFlag2 },
                { chkSoftBody_PassGroup3, PmxEditItem.SoftBody_NoCollisionGroupFlag3 },
                { chkSoftBody_PassGroup4, PmxEditItem.SoftBody_NoCollisionGroupFlag4 },
                { chkSoftBody_PassGroup5, PmxEditItem.SoftBody_NoCollisionGroupFlag5 },
                { chkSoftBody_PassGroup6, PmxEditItem.SoftBody_NoCollisionGroupFlag6 },
                { chkSoftBody_PassGroup7, PmxEditItem.SoftBody_NoCollisionGroupFlag7 },
                { chkSoftBody_PassGroup8, PmxEditItem.SoftBody_NoCollisionGroupFlag8 },
                { chkSoftBody_PassGroup9, PmxEditItem.SoftBody_NoCollisionGroupFlag9 },
                { chkSoftBody_PassGroup10, PmxEditItem.SoftBody_NoCollisionGroupFlag10 },
                { chkSoftBody_PassGroup11, PmxEditItem.SoftBody_NoCollisionGroupFlag11 },
                { chkSoftBody_PassGroup12, PmxEditItem.SoftBody_NoCollisionGroupFlag12 },
                { chkSoftBody_PassGroup13, PmxEditItem.SoftBody_NoCollisionGroupFlag13 },
                { chkSoftBody_PassGroup14, PmxEditItem.SoftBody_NoCollisionGroupFlag14 },
                { chkSoftBody_PassGroup15, PmxEditItem.SoftBody_NoCollisionGroupFlag15 },
                { chkSoftBody_PassGroup16, PmxEditItem.SoftBody_NoCollisionGroupFlag16 },
                { sbConfig.chkSoftBody_GenerateBendingLinks, PmxEditItem.SoftBody_Conf_GenerateBendingLinks },
                { sbConfig.chkSoftBody_GenerateClusters, PmxEditItem.SoftBody_Conf_GenerateClusters },
                { sbConfig.chkSoftBody_RandomizeConstraints, PmxEditItem.SoftBody_Conf_RandomizeConstraints },
                { sbConfig.txtSoftBody_BendingLinkDistance, PmxEditItem.SoftBody_Conf_BendingLinkDistance },
                { sbConfig.txtSoftBody_ClusterCount, PmxEditItem.SoftBody_Conf_ClusterCount },
                { sbConfig.cmbAeroModel, PmxEditItem.SoftBody_Conf_AeroModel },

                { sbConfig.psCtrl_VCF, PmxEditItem.SoftBody_Conf_VCF },
                { sbConfig.psCtrl_DP, PmxEditItem.SoftBody_Conf_DP },
                { sbConfig.psCtrl_DG, PmxEditItem.SoftBody_Conf_DG },
                { sbConfig.psCtrl_LF, PmxEditItem.SoftBody_Conf_LF },
                { sbConfig.psCtrl_PR, PmxEditItem.SoftBody_Conf_PR },
                { sbConfig.psCtrl_VC, PmxEditItem.SoftBody_Conf_VC },
                { sbConfig.psCtrl_DF, PmxEditItem.SoftBody_Conf_DF },
                { sbConfig.psCtrl_MT, PmxEditItem.SoftBody_Conf_MT },
                { sbConfig.psCtrl_CHR, PmxEditItem.SoftBody_Conf_CHR },
                { sbConfig.psCtrl_KHR, PmxEditItem.SoftBody_Conf_KHR },
                { sbConfig.psCtrl_SHR, PmxEditItem.SoftBody_Conf_SHR },
                { sbConfig.psCtrl_AHR, PmxEditItem.SoftBody_Conf_AHR },
                { sbConfig.psCtrl_SRHR_CL, PmxEditItem.SoftBody_Conf_SRHR_CL },
                { sbConfig.psCtrl_SKHR_CL, PmxEditItem.SoftBody_Conf_SKHR_CL },
                { sbConfig.psCtrl_SSHR_CL, PmxEditItem.SoftBody_Conf_SSHR_CL },
                { sbConfig.psCtrl_SR_SPLT_CL, PmxEditItem.SoftBody_Conf_SR_SPLT_CL },
                { sbConfig.psCtrl_SK_SPLT_CL, PmxEditItem.SoftBody_Conf_SK_SPLT_CL },
                { sbConfig.psCtrl_SS_SPLT_CL, PmxEditItem.SoftBody_Conf_SS_SPLT_CL },
                { sbConfig.psCtrl_V_IT, PmxEditItem.SoftBody_Conf_V_IT },
                { sbConfig.psCtrl_P_IT, PmxEditItem.SoftBody_Conf_P_IT },
                { sbConfig.psCtrl_D_IT, PmxEditItem.SoftBody_Conf_D_IT },
                { sbConfig.psCtrl_C_IT, PmxEditItem.SoftBody_Conf_C_IT },
                { sbConfig.psCtrl_LST, PmxEditItem.SoftBody_Conf_LST },
                { sbConfig.psCtrl_AST, PmxEditItem.SoftBody_Conf_AST },
                { sbConfig.psCtrl_VST, PmxEditItem.SoftBody_Conf_VST },
            };

            // Each entry is a delegate rather than a value, so the item is worked out when it is
            // called, from the state at that moment. That state is the Japanese/English toggle of
            // the matching name editor, the UVA combo's selection, or the kind of morph selected
            // in lstMorph. Building the table reads none of it. For the name boxes, IsJP true
            // gives the Japanese-name item and false the English one; for example, txtBone_Name
            // gives Bone_NameEn while jeBoneName shows English.
            CtrlToEditSelectTable = new Dictionary<Control, Func<PmxEditItem>>
            {
                { txtInfo_ModelName,    () => jeModelInfo.IsJP      ? PmxEditItem.Info_Model_Name   : PmxEditItem.Info_Model_NameEn }, 
                { txtInfo_Comment,      () => jeModelInfo.IsJP      ? PmxEditItem.Info_Comment      : PmxEditItem.Info_CommentEn }, 
                { cmbVertex_UVA,        () => {
                    // Reading SelectedIndex once into idx means the range check and the array
                    // access below both use the same value. For example, with the combo on its
                    // first entry idx is 0 and passes the check.
                    var idx = cmbVertex_UVA.SelectedIndex;
                    // Only 0 to 3 can index the four-slot array below. Anything else, including -1
                    // for no selection, gives Empty so no item is touched, instead of an
                    // IndexOutOfRangeException.
                    if (!CP.InRange(0, 3, idx))
                        return PmxEditItem.Empty;

                    // Slot order follows the combo's item order, and the items count from 1:
                    // index 2 selects Vertex_UVA3, the third additional UV.
                    var arr = new[] { PmxEditItem.Vertex_UVA1, PmxEditItem.Vertex_UVA2, PmxEditItem.Vertex_UVA3, PmxEditItem.Vertex_UVA4 };
                    // With idx 0 this returns Vertex_UVA1. The combo entry therefore targets one
                    // whole additional UV as a unit, while the four text boxes below target its
                    // single components.
                    return arr[idx];
                }},
                { txtVertex_UVA_X,      () => {
                    // The row is the UVA chosen in cmbVertex_UVA and the column n is the
                    // component, 0 to 3 for X, Y, Z, W.
                    Func<int, PmxEditItem> f = n => {
                        // This delegate reads the same combo as the cmbVertex_UVA entry, so for
                        // any valid selection the vector item and these component items refer to
                        // the same UVA row. The two differ only when there is no valid selection:
                        // the combo entry gives Empty, and this box gives a component of the first
                        // row.
                        var idx = cmbVertex_UVA.SelectedIndex;
                        // Unlike the cmbVertex_UVA entry, an unselected or out-of-range combo
                        // falls back to UVA0 rather than Empty, so the box still edits UVA0
                        // components.
                        if (!CP.InRange(0, 3, idx))
                            idx = 0;
                        // n outside 0 to 3 is forced to 0 so mat[idx, n] stays inside the 4 by 4
                        // array.
                        if (!CP.InRange(0, 3, n))
                            n = 0;

                        // Rows are the four additional UVs in order, UVA1 to UVA4, and columns are
                        // the X, Y, Z and W components. mat[0, 0] is Vertex_UVA1_X, and mat[3, 3]
                        // is Vertex_UVA4_W. The array is built anew on every call.
                        var mat = new[,] {
                            { PmxEditItem.Vertex_UVA1_X, PmxEditItem.Vertex_UVA1_Y, PmxEditItem.Vertex_UVA1_Z, PmxEditItem.Vertex_UVA1_W },
                            { PmxEditItem.Vertex_UVA2_X, PmxEditItem.Vertex_UVA2_Y, PmxEditItem.Vertex_UVA2_Z, PmxEditItem.Vertex_UVA2_W },
                            { PmxEditItem.Vertex_UVA3_X, PmxEditItem.Vertex_UVA3_Y, PmxEditItem.Vertex_UVA3_Z, PmxEditItem.Vertex_UVA3_W },
                            { PmxEditItem.Vertex_UVA4_X, PmxEditItem.Vertex_UVA4_Y, PmxEditItem.Vertex_UVA4_Z, PmxEditItem.Vertex_UVA4_W }
                        };
                        // With UVA 1 selected, this box yields mat[1, 0], which is Vertex_UVA2_X.
                        return mat[idx, n];
                    };
                    // Column 0 is the X component.
                    return f(0);
                }},
                { txtVertex_UVA_Y,      () => {
                    // Same lookup as the X box; only the column passed in differs.
                    Func<int, PmxEditItem> f = n => {
                        // This is the same read as in the X box. With index 2 chosen and column 1,
                        // the Y box resolves to Vertex_UVA3_Y.
                        var idx = cmbVertex_UVA.SelectedIndex;
                        // A selection the check rejects, including none, sends the Y box to the
                        // first row, so it gives Vertex_UVA1_Y rather than Empty.
                        if (!CP.InRange(0, 3, idx))
                            idx = 0;
                        // The call below fixes the column at 1, so this clamp leaves it unchanged
                        // for the Y box.
                        if (!CP.InRange(0, 3, n))
                            n = 0;

                        // This must match the matrices in the X, Z and W boxes entry for entry. If
                        // a row or column is changed only here, the Y box points at a different
                        // UVA component from its neighbours.
                        var mat = new[,] {
                            { PmxEditItem.Vertex_UVA1_X, PmxEditItem.Vertex_UVA1_Y, PmxEditItem.Vertex_UVA1_Z, PmxEditItem.Vertex_UVA1_W },
                            { PmxEditItem.Vertex_UVA2_X, PmxEditItem.Vertex_UVA2_Y, PmxEditItem.Vertex_UVA2_Z, PmxEditItem.Vertex_UVA2_W },
                            { PmxEditItem.Vertex_UVA3_X, PmxEditItem.Vertex_UVA3_Y, PmxEditItem.Vertex_UVA3_Z, PmxEditItem.Vertex_UVA3_W },
                            { PmxEditItem.Vertex_UVA4_X, PmxEditItem.Vertex_UVA4_Y, PmxEditItem.Vertex_UVA4_Z, PmxEditItem.Vertex_UVA4_W }
                        };
                        // Both indexes are within 0 to 3 at this point, so the lookup in the
                        // two-dimensional array cannot go out of bounds.
                        return mat[idx, n];
                    };
                    // Column 1: with UVA 3 selected this gives Vertex_UVA4_Y.
                    return f(1);
                }},
                { txtVertex_UVA_Z,      () => {
                    // Same lookup as the X box; only the column passed in differs.
                    Func<int, PmxEditItem> f = n => {
                        // The Z box reads the combo at call time, like the others. Index 1 with
                        // column 2 gives Vertex_UVA2_Z.
                        var idx = cmbVertex_UVA.SelectedIndex;
                        // With no valid selection the Z box falls back to row 0, which is
                        // Vertex_UVA1_Z, and not to Empty.
                        if (!CP.InRange(0, 3, idx))
                            idx = 0;
                        // n is 2 for this box, which passes the check unchanged.
                        if (!CP.InRange(0, 3, n))
                            n = 0;

                        // This is the third copy of the same 4 by 4 layout. Rows must stay in the
                        // combo's order, UVA1 to UVA4, and columns must stay in X, Y, Z, W order.
                        var mat = new[,] {
                            { PmxEditItem.Vertex_UVA1_X, PmxEditItem.Vertex_UVA1_Y, PmxEditItem.Vertex_UVA1_Z, PmxEditItem.Vertex_UVA1_W },
                            { PmxEditItem.Vertex_UVA2_X, PmxEditItem.Vertex_UVA2_Y, PmxEditItem.Vertex_UVA2_Z, PmxEditItem.Vertex_UVA2_W },
                            { PmxEditItem.Vertex_UVA3_X, PmxEditItem.Vertex_UVA3_Y, PmxEditItem.Vertex_UVA3_Z, PmxEditItem.Vertex_UVA3_W },
                            { PmxEditItem.Vertex_UVA4_X, PmxEditItem.Vertex_UVA4_Y, PmxEditItem.Vertex_UVA4_Z, PmxEditItem.Vertex_UVA4_W }
                        };
                        // For example, with index 3 selected this returns Vertex_UVA4_Z.
                        return mat[idx, n];
                    };
                    // Column 2 is the Z component.
                    return f(2);
                }},
                { txtVertex_UVA_W,      () => {
                    // Same lookup as the X box; only the column passed in differs.
                    Func<int, PmxEditItem> f = n => {
                        // The W box edits the fourth component of the chosen UVA row. With index 0
                        // selected it gives Vertex_UVA1_W.
                        var idx = cmbVertex_UVA.SelectedIndex;
                        // Any index the check rejects becomes 0 here, so W edits with no valid
                        // selection resolve to the first additional UV.
                        if (!CP.InRange(0, 3, idx))
                            idx = 0;
                        // Column 3 is the last valid column and is kept as it is.
                        if (!CP.InRange(0, 3, n))
                            n = 0;

                        // This is the fourth copy of the UVA matrix. W is the rightmost column, so
                        // reordering the columns here alone would send W edits to another
                        // component.
                        var mat = new[,] {
                            { PmxEditItem.Vertex_UVA1_X, PmxEditItem.Vertex_UVA1_Y, PmxEditItem.Vertex_UVA1_Z, PmxEditItem.Vertex_UVA1_W },
                            { PmxEditItem.Vertex_UVA2_X, PmxEditItem.Vertex_UVA2_Y, PmxEditItem.Vertex_UVA2_Z, PmxEditItem.Vertex_UVA2_W },
                            { PmxEditItem.Vertex_UVA3_X, PmxEditItem.Vertex_UVA3_Y, PmxEditItem.Vertex_UVA3_Z, PmxEditItem.Vertex_UVA3_W },
                            { PmxEditItem.Vertex_UVA4_X, PmxEditItem.Vertex_UVA4_Y, PmxEditItem.Vertex_UVA4_Z, PmxEditItem.Vertex_UVA4_W }
                        };
                        // With both indexes already bounded, this returns one of the sixteen UVA
                        // component items. The matrix holds no Empty entry, so it never returns
                        // Empty.
                        return mat[idx, n];
                    };
                    // Column 3 is the W component.
                    return f(3);
                }},
                { txtMaterial_Name,     () => jeMaterialName.IsJP   ? PmxEditItem.Material_Name     : PmxEditItem.Material_NameEn }, 
                { txtBone_Name,         () => jeBoneName.IsJP       ? PmxEditItem.Bone_Name         : PmxEditItem.Bone_NameEn }, 
                { txtMorph_Name,        () => jeMorphName.IsJP      ? PmxEditItem.Morph_Name        : PmxEditItem.Morph_NameEn }, 
                { txtMorph_TX,          () => {
                    // Re-read on every call, because the selected morph can change between edits.
                    Func<PmxLib.PmxMorph> curMorph = () => {
                        // With an empty morph list there is no morph to inspect, so the box maps
                        // to Empty.
                        if (m_pmx.MorphList.Count <= 0)
                            return null;

                        // SelectedIndex is -1 with no selection.
                        var idx = lstMorph.SelectedIndex;
                        // The index is checked against MorphList itself, so a list box index with
                        // no matching morph yields null instead of throwing.
                        if (!CP.InRange(m_pmx.MorphList, idx))
                            return null;

                        // The list box row index is used directly as the MorphList index. lstMorph
                        // must therefore list the morphs in the same order as MorphList, or the
                        // kind flags of a different morph decide the item.
                        return m_pmx.MorphList[idx];
                    };

                    // Picks the item for component n by the selected morph's kind. No selected
                    // morph, or n outside 0 to 3, gives Empty.
                    Func<int, PmxEditItem> f = n => {
                        // curMorph runs inside f, so each resolution fetches the selected morph
                        // again rather than keeping one from an earlier call.
                        var mph = curMorph();
                        // With an empty model or no valid selection, the X box maps to Empty
                        // rather than to a vertex item.
                        if (mph == null)
                            return PmxEditItem.Empty;
                        // n is 0 for this box. The check guards the three array lookups below,
                        // which all have exactly four slots.
                        if (!CP.InRange(0, 3, n))
                            return PmxEditItem.Empty;

                        // Columns are X, Y, Z, W. Vertex and bone moves have only three
                        // components, so their W slot is Empty and the fourth box edits nothing
                        // for those kinds.
                        var mph_v = new[] { PmxEditItem.Morph_VertexMove_X,         PmxEditItem.Morph_VertexMove_Y      , PmxEditItem.Morph_VertexMove_Z,       PmxEditItem.Empty };
                        // The UV row fills all four columns, so with a UV morph selected the X box
                        // edits Morph_UVMove_X.
                        var mph_u = new[] { PmxEditItem.Morph_UVMove_X,             PmxEditItem.Morph_UVMove_Y          , PmxEditItem.Morph_UVMove_Z,           PmxEditItem.Morph_UVMove_W };
                        // The bone row uses BoneMove items. The separate lblMorph_R and
                        // txtMorph_RX to RZ boxes keep their fixed BoneRotate items in the other
                        // table, and this delegate does not change those.
                        var mph_b = new[] { PmxEditItem.Morph_BoneMove_X,           PmxEditItem.Morph_BoneMove_Y        , PmxEditItem.Morph_BoneMove_Z,         PmxEditItem.Empty };

                        // The first matching test wins. Impulse morphs share the bone-move items
                        // with bone morphs.
                        if (mph.IsVertex)
                            return mph_v[n];
                        else if (mph.IsUV)
                            return mph_u[n];
                        else if (mph.IsBone || mph.IsImpulse)
                            return mph_b[n];
                        // Any other morph kind has no move fields behind these boxes, so the edit
                        // maps to Empty.
                        return PmxEditItem.Empty;
                    };

                    // Column 0 gives Morph_VertexMove_X for a vertex morph, Morph_UVMove_X for a
                    // UV morph, and Morph_BoneMove_X for a bone or impulse morph.
                    return f(0);
            }},
                { txtMorph_TY,          () => {
                    // Same current-morph lookup as the X box, read again on each call.
                    Func<PmxLib.PmxMorph> curMorph = () => {
                        // The count is checked before lstMorph is read, so with no morphs the list
                        // box selection is never consulted.
                        if (m_pmx.MorphList.Count <= 0)
                            return null;

                        // This is read at call time, like the X box. Switching morphs between two
                        // edits can move the Y box between vertex, UV and bone items.
                        var idx = lstMorph.SelectedIndex;
                        // Any index the check rejects, such as -1 for no selection, ends as null
                        // here and then as Empty in f.
                        if (!CP.InRange(m_pmx.MorphList, idx))
                            return null;

                        // This returns the model's morph object itself. f only reads its kind
                        // flags and does not change it.
                        return m_pmx.MorphList[idx];
                    };

                    // Same mapping as the X box; only the column passed in differs.
                    Func<int, PmxEditItem> f = n => {
                        // The morph is resolved again on each call. With a UV morph selected, this
                        // box gives Morph_UVMove_Y.
                        var mph = curMorph();
                        // Null covers both an empty model and a selection with no matching morph.
                        if (mph == null)
                            return PmxEditItem.Empty;
                        // Column 1 is within 0 to 3, so the Y box always gets past this check.
                        if (!CP.InRange(0, 3, n))
                            return PmxEditItem.Empty;

                        // In the vertex row, columns 0 to 2 are the move components, and the Y box
                        // takes Morph_VertexMove_Y from it.
                        var mph_v = new[] { PmxEditItem.Morph_VertexMove_X, PmxEditItem.Morph_VertexMove_Y, PmxEditItem.Morph_VertexMove_Z, PmxEditItem.Empty };
                        // This row and the other two must match the X, Z and W copies column for
                        // column. If they do not, one box edits a different component from the one
                        // its label shows.
                        var mph_u = new[] { PmxEditItem.Morph_UVMove_X, PmxEditItem.Morph_UVMove_Y, PmxEditItem.Morph_UVMove_Z, PmxEditItem.Morph_UVMove_W };
                        // This is the bone row, which is also used for impulse morphs.
                        var mph_b = new[] { PmxEditItem.Morph_BoneMove_X, PmxEditItem.Morph_BoneMove_Y, PmxEditItem.Morph_BoneMove_Z, PmxEditItem.Empty };

                        // The tests run in this order, so a morph that reports more than one kind
                        // is handled by the first flag that is true.
                        if (mph.IsVertex)
                            return mph_v[n];
                        else if (mph.IsUV)
                            return mph_u[n];
                        else if (mph.IsBone || mph.IsImpulse)
                            return mph_b[n];
                        // Column 1 holds a real item in every row, so for a selected morph the Y
                        // box gets Empty only through this fallback, that is, for a kind none of
                        // the tests accept.
                        return PmxEditItem.Empty;
                    };

                    // Column 1 gives Morph_VertexMove_Y, Morph_UVMove_Y or Morph_BoneMove_Y by
                    // morph kind.
                    return f(1);
            }},
                { txtMorph_TZ,          () => {
                    // Same current-morph lookup as the X box, read again on each call.
                    Func<PmxLib.PmxMorph> curMorph = () => {
                        // An empty MorphList returns null before the selection is looked at, as in
                        // the X and Y boxes.
                        if (m_pmx.MorphList.Count <= 0)
                            return null;

                        // This is the lstMorph row selected at the moment the Z item is resolved.
                        var idx = lstMorph.SelectedIndex;
                        // MorphList, not lstMorph, is passed to the check, so the index is
                        // accepted only if the model's own list has a morph at that position.
                        if (!CP.InRange(m_pmx.MorphList, idx))
                            return null;

                        // A valid index returns the selected morph, and its kind flags decide the
                        // Z item.
                        return m_pmx.MorphList[idx];
                    };

                    // Same mapping as the X box; only the column passed in differs.
                    Func<int, PmxEditItem> f = n => {
                        // The morph is fetched on each call. With a vertex morph selected, the Z
                        // box resolves to Morph_VertexMove_Z.
                        var mph = curMorph();
                        // Without a morph, the Z box yields Empty before any row is picked.
                        if (mph == null)
                            return PmxEditItem.Empty;
                        // Column 2 is inside the range and passes.
                        if (!CP.InRange(0, 3, n))
                            return PmxEditItem.Empty;

                        // This must stay identical to the other three copies. The Z box only ever
                        // reads index 2 of each row.
                        var mph_v = new[] { PmxEditItem.Morph_VertexMove_X         , PmxEditItem.Morph_VertexMove_Y    , PmxEditItem.Morph_VertexMove_Z        , PmxEditItem.Empty };
                        // In the UV row, index 2 is Morph_UVMove_Z.
                        var mph_u = new[] { PmxEditItem.Morph_UVMove_X             , PmxEditItem.Morph_UVMove_Y        , PmxEditItem.Morph_UVMove_Z            , PmxEditItem.Morph_UVMove_W };
                        // In the bone row, index 2 is Morph_BoneMove_Z, which is also used for
                        // impulse morphs.
                        var mph_b = new[] { PmxEditItem.Morph_BoneMove_X           , PmxEditItem.Morph_BoneMove_Y      , PmxEditItem.Morph_BoneMove_Z          , PmxEditItem.Empty };

                        // Vertex is tested first, then UV, then bone or impulse. The first match
                        // picks the row.
                        if (mph.IsVertex)
                            return mph_v[n];
                        else if (mph.IsUV)
                            return mph_u[n];
                        else if (mph.IsBone || mph.IsImpulse)
                            return mph_b[n];
                        // Column 2 is a real item in all three rows, so Empty here comes only from
                        // a kind none of the tests accept.
                        return PmxEditItem.Empty;
                    };

                    // Column 2 gives Morph_VertexMove_Z, Morph_UVMove_Z or Morph_BoneMove_Z by
                    // morph kind.
                    return f(2);
            }},
                { txtMorph_TW,          () => {
                    // Same current-morph lookup as the X box, read again on each call.
                    Func<PmxLib.PmxMorph> curMorph = () => {
                        // The same early return for an empty model applies here, and the W box
                        // then maps to Empty.
                        if (m_pmx.MorphList.Count <= 0)
                            return null;

                        // The selection is read when the W box's item is resolved, not when the
                        // table is built.
                        var idx = lstMorph.SelectedIndex;
                        // Selections the check rejects, including -1, give null and so Empty.
                        if (!CP.InRange(m_pmx.MorphList, idx))
                            return null;

                        // This is the selected morph. Its kind alone decides whether the W box has
                        // an item.
                        return m_pmx.MorphList[idx];
                    };

                    // Same mapping as the X box; here only the UV row has a real item in column 3.
                    Func<int, PmxEditItem> f = n => {
                        // The morph is fetched fresh on each call. Selecting a vertex morph after
                        // a UV morph switches the W box from Morph_UVMove_W to Empty.
                        var mph = curMorph();
                        // No morph gives Empty, which is the same result as a vertex, bone or
                        // impulse morph.
                        if (mph == null)
                            return PmxEditItem.Empty;
                        // Column 3 is the highest value the check allows, so it passes.
                        if (!CP.InRange(0, 3, n))
                            return PmxEditItem.Empty;

                        // The vertex row ends in Empty, so the W box gives Empty for vertex
                        // morphs.
                        var mph_v = new[] { PmxEditItem.Morph_VertexMove_X         , PmxEditItem.Morph_VertexMove_Y    , PmxEditItem.Morph_VertexMove_Z        , PmxEditItem.Empty };
                        // This is the only non-Empty entry in column 3 among the three rows.
                        var mph_u = new[] { PmxEditItem.Morph_UVMove_X             , PmxEditItem.Morph_UVMove_Y        , PmxEditItem.Morph_UVMove_Z            , PmxEditItem.Morph_UVMove_W };
                        // The bone row also ends in Empty, which covers both bone and impulse
                        // morphs.
                        var mph_b = new[] { PmxEditItem.Morph_BoneMove_X           , PmxEditItem.Morph_BoneMove_Y      , PmxEditItem.Morph_BoneMove_Z          , PmxEditItem.Empty };

                        // The order matters only for a morph that reports more than one kind,
                        // because the first flag that is true picks the row.
                        if (mph.IsVertex)
                            return mph_v[n];
                        else if (mph.IsUV)
                            return mph_u[n];
                        else if (mph.IsBone || mph.IsImpulse)
                            return mph_b[n];
                        // Taken together, the W box yields a real item only when a UV morph is
                        // selected. Every other path through f returns Empty.
                        return PmxEditItem.Empty;
                    };

                    // Column 3: only a UV morph maps to an item here (Morph_UVMove_W). Vertex,
                    // bone and impulse morphs give Empty, unlike this box's fixed entry in
                    // CtrlToEditTable.
                    return f(3);
            }},
                { txtNode_Name,         () => jeNodeName.IsJP       ? PmxEditItem.Node_Name             : PmxEditItem.Node_NameEn }, 
                { txtBody_Name,         () => jeBodyName.IsJP       ? PmxEditItem.RigidBody_Name        : PmxEditItem.RigidBody_NameEn }, 
                { txtJoint_Name,        () => jeJointName.IsJP      ? PmxEditItem.Joint_Name            : PmxEditItem.Joint_NameEn }, 
                { txtSoftBody_Name,     () => jeSoftBodyName.IsJP   ? PmxEditItem.SoftBody_Name         : PmxEditItem.SoftBody_NameEn }, 
            };
        }
    }
}
