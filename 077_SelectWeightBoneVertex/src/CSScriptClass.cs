/*
 * Selects, in the editor view, the vertices that carry weight from the bone chosen in the plugin's
 * form. Run builds a Lib helper from the host arguments and reads the chosen bone index. It clears
 * any current vertex selection and asks Lib for the bone's weighted vertices and their indices. It
 * then keeps the view's vertex indices found among them, applies that as the selection and
 * refreshes the view. A missing bone choice or a bone without weights is reported in a message box
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;  // For Debug.Assert() statement.
using System.ComponentModel.Design;  // For CommandID.
using System.Drawing;  // For Point, Size.
using System.Windows.Forms;
using System.Linq;

using System.Drawing.Design;

using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.View;
using PEPlugin.Vme;

using Microsoft.CSharp;
using UnvisibleMaterialMorph;

namespace SelectWeightBoneVertex
{
	public class CSScriptClass : PEPluginClass
	{
		public CSScriptClass()
		{
            m_option = new PEPluginOption(
                false,
                true,
                "[BONE] ウェイトの塗られた頂点の選択"
            );
		}

        public override void Run(IPERunArgs args)
        {
            try
            {
                Lib lib = new Lib(args);

                // A negative index means no bone is chosen in the form, which leads to the prompt
                // in the else branch.
                int index = lib.Form.SelectedBoneIndex;
                if (index >= 0)
                {
                    // 選択解除
                    if (lib.PMDView.GetSelectedVertexIndices().Length > 0)
                    {
                        lib.PMDView.SetVertexIndices(null);
                    }

                    List<IPXVertex> weight_vertex_list = lib.GetWeightBoneVertexList(lib.PMX.Bone[index]);
                    if (weight_vertex_list.Count > 0)
                    {
                        int[] ids = lib.PMDView.GetVertexIndices();
                        int[] target_ids = lib.GetVertexIndexList(weight_vertex_list).ToArray();

                        // The view's index list is walked and only entries found among the
                        // weighted vertices are kept, so the selection follows the view's order
                        // and holds only indices the view reports.
                        List<int> select_ids = new List<int>();
                        for (int i = 0; i < ids.Length; i ++)
                        {
                            if (target_ids.Contains(ids[i]))
                            {
                                select_ids.Add(ids[i]);
                            }
                        }

                        lib.PMDView.SetSelectedVertexIndices(select_ids.ToArray());
                        lib.PMDView.UpdateView();
                    }
                    else
                    {
                        MessageBox.Show("ウェイトが設定されていないボーンです。");
                    }
                }
                else
                {
                    MessageBox.Show("ウェイト検索したいボーンをフォームから選択してください。");
                }
            }
            catch (Exception e)
            {
                // Failures from building Lib or from the view calls surface as a warning dialog
                // with the exception message rather than propagating to the host.
                MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
	}
}
