using System;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.Pmm;
using PEPlugin.Form;
using PEPlugin.Dlg;
using PEPlugin.SDX;
using PEPlugin.Vmd;
using PEPlugin.View;

using bool_value = System.Boolean;
using sbyte_value = System.SByte;
using byte_value = System.Byte;
using int_value = System.Int32;
using uint_value = System.UInt32;
using float_value = System.Single;
using double_value = System.Double;
using string_value = System.String;

using object_ref = System.Object;
using PeVec4_ref = PEPlugin.Vec4;
using PeQuaternion_ref = PEPlugin.Quaternion;
using bool_ptr = System.Boolean[];
using sbyte_ptr = System.SByte[];
using byte_ptr = System.Byte[];
using short_ptr = System.Int16[];
using ushort_ptr = System.UInt16[];
using int_ptr = System.Int32[];
using uint_ptr = System.UInt32[];
using long_ptr = System.Int64[];
using ulong_ptr = System.UInt64[];
using float_ptr = System.Single[];
using double_ptr = System.Double[];
using string_ptr = System.String[];
using PmdHeaderForEdit_ref = PEPlugin.SDX.PMD_Header;
using PmdHeaderForEdit_ptr = PEPlugin.SDX.PMD_Header[];
using PmdExtraHeader_ref = PEPlugin.SDX.PMD_ExtraHeader;
using PmdExtraHeader_ptr = PEPlugin.SDX.PMD_ExtraHeader[];
using PmdVertex_ref = PEPlugin.SDX.PMD_Vertex;
using PmdVertex_ptr = PEPlugin.SDX.PMD_Vertex[];
using PmdMaterial_ref = PEPlugin.SDX.PMD_Material;
using PmdMaterial_ptr = PEPlugin.SDX.PMD_Material[];
using PmdBone_ref = PEPlugin.SDX.PMD_Bone;
using PmdBone_ptr = PEPlugin.SDX.PMD_Bone[];
using PmdIk_ref = PEPlugin.SDX.PMD_IK;
using PmdIk_ptr = PEPlugin.SDX.PMD_IK[];
using PmdMorph_ref = PEPlugin.SDX.PMD_Morph;
using PmdMorph_ptr = PEPlugin.SDX.PMD_Morph[];
using PmdRigidBody_ref = PEPlugin.SDX.PMD_RigidBody;
using PmdRigidBody_ptr = PEPlugin.SDX.PMD_RigidBody[];
using PmdJoint_ref = PEPlugin.SDX.PMD_Joint;
using PmdJoint_ptr = PEPlugin.SDX.PMD_Joint[];
using PmxHeaderHelper_ref = PEPlugin.Pmx.PMX_HeaderHelper;
using PmxHeaderHelper_ptr = PEPlugin.Pmx.PMX_HeaderHelper[];
using PmxVertex_ref = PEPlugin.Pmx.PMX_Vertex;
using PmxVertex_ptr = PEPlugin.Pmx.PMX_Vertex[];
using PmxMaterial_ref = PEPlugin.Pmx.PMX_Material;
using PmxMaterial_ptr = PEPlugin.Pmx.PMX_Material[];
using PmxBone_ref = PEPlugin.Pmx.PMX_Bone;
using PmxBone_ptr = PEPlugin.Pmx.PMX_Bone[];
using PmxMorph_ref = PEPlugin.Pmx.PMX_Morph;
using PmxMorph_ptr = PEPlugin.Pmx.PMX_Morph[];
using PmxFrame_ref = PEPlugin.Pmx.PMX_Frame;
using PmxFrame_ptr = PEPlugin.Pmx.PMX_Frame[];
using PmxRigidBody_ref = PEPlugin.Pmx.PMX_RigidBody;
using PmxRigidBody_ptr = PEPlugin.Pmx.PMX_RigidBody[];
using PmxJoint_ref = PEPlugin.Pmx.PMX_Joint;
using PmxJoint_ptr = PEPlugin.Pmx.PMX_Joint[];
using PmxSelection_ref = PEPlugin.Pmx.PMX_Selection;
using PmxSelection_ptr = PEPlugin.Pmx.PMX_Selection[];
using PmmPlugin_ref = PEPlugin.Pmm.PMM_Plugin;
using PmmPlugin_ptr = PEPlugin.Pmm.PMM_Plugin[];
using PmmModelBase_ref = PEPlugin.Pmm.PMM_ModelBase;
using PmmModelBase_ptr = PEPlugin.Pmm.PMM_ModelBase[];
using PmmModelUser_ref = PEPlugin.Pmm.PMM_ModelUser;
using PmmModelUser_ptr = PEPlugin.Pmm.PMM_ModelUser[];
using PmmBone_ref = PEPlugin.Pmm.PMM_Bone;
using PmmBone_ptr = PEPlugin.Pmm.PMM_Bone[];
using PmmVariousKeyframeList_ref = PEPlugin.Pmm.PMM_VariousKeyframeList;
using PmmVariousKeyframeList_ptr = PEPlugin.Pmm.PMM_VariousKeyframeList[];
using PmmCamera_ref = PEPlugin.Pmm.PMM_Camera;
using PmmCamera_ptr = PEPlugin.Pmm.PMM_Camera[];
using PmmLight_ref = PEPlugin.Pmm.PMM_Light;
using PmmLight_ptr = PEPlugin.Pmm.PMM_Light[];
using PmmGravity_ref = PEPlugin.Pmm.PMM_Gravity;
using PmmGravity_ptr = PEPlugin.Pmm.PMM_Gravity[];
using PmmAccessory_ref = PEPlugin.Pmm.PMM_Accessory;
using PmmAccessory_ptr = PEPlugin.Pmm.PMM_Accessory[];
using PmmAccessoryPair_ref = PEPlugin.Pmm.PMM_AccessoryPair;
using PmmAccessoryPair_ptr = PEPlugin.Pmm.PMM_AccessoryPair[];
using PmmModel_ref = PEPlugin.Pmm.PMM_Model;
using PmmModel_ptr = PEPlugin.Pmm.PMM_Model[];
using PmmMorph_ref = PEPlugin.Pmm.PMM_Morph;
using PmmMorph_ptr = PEPlugin.Pmm.PMM_Morph[];
using PmmAnyCamera_ref = PEPlugin.Pmm.PMM_AnyCamera;
using PmmAnyCamera_ptr = PEPlugin.Pmm.PMM_AnyCamera[];
using PmmAnyLight_ref = PEPlugin.Pmm.PMM_AnyLight;
using PmmAnyLight_ptr = PEPlugin.Pmm.PMM_AnyLight[];
using PmmShadow_ref = PEPlugin.Pmm.PMM_Shadow;
using PmmShadow_ptr = PEPlugin.Pmm.PMM_Shadow[];
using VmdMotion_ref = PEPlugin.Vmd.VMD_Motion;
using VmdMotion_ptr = PEPlugin.Vmd.VMD_Motion[];
using VmdMorph_ref = PEPlugin.Vmd.VMD_Morph;
using VmdMorph_ptr = PEPlugin.Vmd.VMD_Morph[];
using VmdCamera_ref = PEPlugin.Vmd.VMD_Camera;
using VmdCamera_ptr = PEPlugin.Vmd.VMD_Camera[];
using VmdLight_ref = PEPlugin.Vmd.VMD_Light;
using VmdLight_ptr = PEPlugin.Vmd.VMD_Light[];
using VmdShadow_ref = PEPlugin.Vmd.VMD_Shadow;
using VmdShadow_ptr = PEPlugin.Vmd.VMD_Shadow[];
using VmdShowIk_ref = PEPlugin.Vmd.VMD_ShowIK;
using VmdShowIk_ptr = PEPlugin.Vmd.VMD_ShowIK[];
using VmdShowIkIk_ref = PEPlugin.Vmd.VMD_ShowIK.IK;
using VmdShowIkIk_ptr = PEPlugin.Vmd.VMD_ShowIK.IK[];
using VsfsFile_ref = PEPlugin.View.VsfsFile;
using VsfsFile_ptr = PEPlugin.View.VsfsFile[];

namespace OrderMorphFrame
{
    /// <summary>
    /// Plugin entry class: the editor constructs it and calls Run when the user picks the menu
    /// entry named in the option label.
    /// </summary>
    public class CSScriptClass : PEPlugin.PEPluginClass
    {
        public CSScriptClass() : base()
        {
            // The option flags are passed positionally in the order shown by the inline labels:
            // editing support off, reset support on, then the menu label.
            this.m_option = new PEPlugin.PEPluginOption(
            /* Support Editing? */false,
            /* Support Reset? */true,
            /* Plugin Label */"[MORPH] モーフ表示枠の並べ替え(眉・目・口・その他の順)"
                );
        }
        /// <summary>
        /// Each call creates a fresh Lib from args, so nothing is carried over from one run to the
        /// next.
        /// </summary>
        public override void Run(IPERunArgs args)
        {
            try
            {
                Lib lib = new Lib(args);

                // The inner call runs first, so the panel order is computed before OrderFrame
                // applies it; both act through the same Lib instance built from args.
                lib.OrderFrame( lib.OrderMorphFrame4Panel() );
                
                // Update runs only after the reordering succeeds; if either earlier call throws,
                // control jumps to the catch and the editor is not refreshed.
                lib.Update();
            }
            catch(Exception e)
            {
                // Any exception from building Lib, reordering or updating ends up here, so the
                // user sees its message in a warning dialog instead of the exception leaving Run.
                MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
	}
}
