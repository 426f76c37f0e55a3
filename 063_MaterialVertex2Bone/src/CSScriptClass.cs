/*
 * Takes the material and bone selected in the editor form, passes them to Lib's vertex-to-bone
 * routine with the bone as parent, then calls Update.
 */
using System;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.View;
using PEPlugin.Form;
using UnvisibleMaterialMorph;

namespace MaterialVertex2Bone
{
    public class CSScriptClass : PEPluginClass
    {
	    public CSScriptClass()
	    {
	        m_option = new PEPluginOption(false, true, "[BONE] 材質頂点からボーンを生成");
	    }

        public override void Run(IPERunArgs args)
        {
			try{
                Lib LIB = new Lib(args);

                int m_pmx_index = LIB.Form.SelectedMaterialIndex;
                // A negative index means nothing is selected, so the run stops with a prompt
                // before any list is indexed.
                if(m_pmx_index >= 0){
                   int m_bone_index = LIB.Form.SelectedBoneIndex;
                   if(m_bone_index >= 0){

                        IPXMaterial m_select_material = LIB.PMX.Material[m_pmx_index];
                        IPXBone m_parent = LIB.PMX.Bone[m_bone_index];

                        LIB.MaterilaVertex2Bone(m_select_material, m_parent);
                        // Reached only if the generation call returned without throwing.
                        LIB.Update();
                    }else{
                        MessageBox.Show("ボーンモーフで追加されるボーンの親ボーンをフォームから選択してください。");
                    }
                }else{
                    MessageBox.Show("モーフをフォームから選択してください。");
                }
            }catch(Exception e){
				MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
        }
    }
}
