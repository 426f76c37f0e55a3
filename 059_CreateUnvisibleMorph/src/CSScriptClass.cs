/*
 * Adds to a PMX model a vertex morph that pulls every vertex of the selected materials onto the
 * selected bone's position. Run reads the editor's current model and form selection into fields,
 * collects the materials' face vertices through GetMaterialVertexList, and builds one offset per
 * distinct vertex. It then writes the model back through Update. Every failure is raised as an
 * exception and shown to the user in a message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.Pmd;
using PEPlugin.SDX;


namespace CreateUnvisibleMorph
{
 	public class CSScriptClass : PEPlugin.PEPluginClass
	{
		public IPEPluginHost host;
		public IPEBuilder builder;
		public IPEShortBuilder bd;
		public IPEConnector connect;
		public PEPlugin.Pmd.IPEXPmd pex;
		public PEPlugin.Pmx.IPXPmx PMX;
		public PEPlugin.Pmd.IPEPmd PMD;
		public PEPlugin.Form.IPEFormConnector Form;
		public PEPlugin.View.IPXPmxViewConnector PMXView;
		public PEPlugin.View.IPEPMDViewConnector PMDView;
		
		public CSScriptClass() : base()
		{
			// The third argument is the label shown in the editor's menu.
			m_option = new PEPluginOption(
				false,
 				true,
 				"[MORPH] 材質とボーン位置から収束モーフの作成"	// メニューにこの名前で表示
			);
		}
 	
		public override void Run(IPERunArgs args)
		{
			try
			{		
				host = args.Host;
				builder = host.Builder;
				bd = host.Builder.SC;
				connect = host.Connector;
				// These fields hold the state read at the start of this run, and edits to PMX
				// reach the editor only when Update writes it back.
				pex = connect.Pmd.GetCurrentStateEx();
				PMD = connect.Pmd.GetCurrentState();
				PMX = connect.Pmx.GetCurrentState();
				Form = connect.Form;
				PMDView = connect.View.PMDView;
                int[] MaterialIndex = Form.GetSelectedMaterialIndices();
                int BoneIndex = Form.SelectedBoneIndex;
                // Work starts only when at least one material is selected and the bone index is
                // not negative.
                if (MaterialIndex.Length > 0 && BoneIndex >= 0)
                {
                    List<IPXVertex> vertexlist = new List<IPXVertex>();
                    try
                    {
                        for (int i = 0; i < MaterialIndex.Length; i++)
                        {
                            List<IPXVertex> mvertexlist = GetMaterialVertexList(PMX.Material[MaterialIndex[i]]);
                            for (int j = 0; j < mvertexlist.Count; j++)
                            {
                                vertexlist.Add(mvertexlist[j]);
                            }
                        }
                    }
                    catch
                    {
                        throw new Exception("材質から頂点情報を取得できませんでした。");
                    }

                    List<IPXVertex> newvertexlist = new List<IPXVertex>();
                    // Distinct removes vertices shared by more than one selected material, using
                    // the vertex objects' default equality.
                    newvertexlist = vertexlist.Distinct().ToList<IPXVertex>();
                    // This case is reached when the selected materials have no faces.
                    if (newvertexlist.Count == 0)
                    {
                        throw new Exception("頂点数が0なので処理を中止します。");
                    }

			        IPXBone Bone = PMX.Bone[BoneIndex];
			        IPXMorph NewMorph = builder.Pmx.Morph();
			        // Only the first selected material gives the morph its name.
			        NewMorph.Name = PMX.Material[MaterialIndex[0]].Name + "_unvisible";
			        NewMorph.Panel = 4;
			        NewMorph.Kind = MorphKind.Vertex;
                    for (int i = 0; i < newvertexlist.Count; i++)
                    {
                        IPXVertexMorphOffset newoffset = builder.Pmx.VertexMorphOffset();
                        newoffset.Vertex = newvertexlist[i];
                        // The offset is the bone position minus the vertex position, so at full
                        // weight the vertex lands on the bone. For example, a vertex at (1,2,0)
                        // with the bone at (0,5,0) gets an offset of (-1,3,0).
                        newoffset.Offset = Bone.Position - newvertexlist[i].Position;
                        NewMorph.Offsets.Add(newoffset);
			        }
			        PMX.Morph.Add(NewMorph);
                    MessageBox.Show(Bone.Name + "の位置に収束するモーフ：" + NewMorph.Name + "を追加しました。");
			        Update();
                }
                else
                {
                    throw new Exception("フォームから「頂点収束位置を取得するボーン」と「対象頂点リストとなる材質（複数選択可）」を選択してください。");
                }
			}
			catch (Exception e)
			{
				// 例外が発生したときは、エラーメッセージを出して終了
				MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

        public void Update()
        {
            // The model is written back before the lists and view are refreshed, so they show the
            // new morph.
            connect.Pmx.Update(PMX);
            // リストを更新
            connect.Form.UpdateList(UpdateObject.All);
            // ビューを更新
            connect.View.PMDView.UpdateModel();
            connect.View.PMDView.UpdateView();
			
        }
        public List<IPXVertex> GetMaterialVertexList(IPXMaterial Material)
        {
            List<IPXVertex> ret = new List<IPXVertex>();
            // Two triangles sharing an edge add six entries here, and Distinct reduces them to
            // four.
            for(int i=0;i<Material.Faces.Count;i++)
            {
                ret.Add(Material.Faces[i].Vertex1);
                ret.Add(Material.Faces[i].Vertex2);
                ret.Add(Material.Faces[i].Vertex3);
            }
            return ret.Distinct().ToList<IPXVertex>();
        }

		/// <summary>
		/// Searches the morphs by exact name, in list order. A missing name returns -1 when NoErr
		/// is 0 and throws an exception for any other value.
		/// </summary>
		public int GetMorphIndex(string MorphName, int NoErr = 0)
		{
			for(int i=0; i<PMX.Morph.Count; i++)
			{
				if(PMX.Morph[i].Name == MorphName)
				{
					return i;
				}
			}
			if(NoErr == 0)
			{
				return -1;
			}
			throw new Exception(MorphName+"ボーンが存在しません。");
		}	

        
	}
}
