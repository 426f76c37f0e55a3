/*
 * Builds a vertex morph that undoes the morph selected in the editor's form, then writes it back
 * into the model. Run reads the model state and form selection from the host, and rejects a
 * non-vertex morph through GetVertexList4VertexMorph. It copies every offset with its sign flipped
 * into a new morph, appends it, and calls Update so the editor sees the change. Any exception in
 * Run is caught and shown in a message box. GetMaterialVertexList and GetMorphIndex are lookup
 * helpers that read the same PMX field and are not called by Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.Form;
using PEPlugin.View;

namespace CreateUnvisibleReverseMorph
{
    public class CSScriptClass : PEPlugin.PEPluginClass
    {
        //==================================================================
        //  やること。
        //  1. 選択したモーフの位置に変わるモーフを作成
        //
        //==================================================================

        public IPEPluginHost host;
        public IPEBuilder builder;
        public IPEShortBuilder bd;
        public IPEConnector connect;
        public IPEXPmd pex;
        public IPXPmx PMX;
        public IPEPmd PMD;
        public PEPlugin.Form.IPEFormConnector Form;
        public PEPlugin.View.IPXPmxViewConnector PMXView;
        public PEPlugin.View.IPEPMDViewConnector PMDView;

        public CSScriptClass()
            : base()
        {
            m_option = new PEPluginOption(false, true, "[MORPH] 頂点モーフからその逆モーフを作成");
        }

        public override void Run(IPERunArgs args)
        {
            try
            {
                //IPERunArgsのオブジェクトからIPEPluginHostのオブジェクトを取得します。
                this.host = args.Host;

                //IPEPluginHostからIPEBuilderのオブジェクトを取得します。
                this.builder = this.host.Builder;

                //IPEBuilderから各種ビルダーオブジェクトを取得します。
                this.bd = this.host.Builder.SC;

                //IPEPluginHostからIPEConnectorのオブジェクトを取得します。
                this.connect = this.host.Connector;

                //Pmd向けデータ検索コネクタから、表示モデル情報オブジェクトを取得します。

                this.pex = this.connect.Pmd.GetCurrentStateEx();

                //PMDフォームコネクタから、原本モデル情報オブジェクトを取得します。

                this.PMD = this.connect.Pmd.GetCurrentState();

                //Pmx向けデータ検索コネクタから、表示モデル情報オブジェクトを取得します。

                this.PMX = this.connect.Pmx.GetCurrentState();

                //フォームコネクタを取得
                this.Form = this.connect.Form;
                this.PMDView = this.connect.View.PMDView;

                // A negative index means no morph is selected in the form, which leads to the
                // exception in the else branch.
                int index = Form.SelectedExpressionIndex;

                if (index >= 0)
                {

                    // The form's selected expression index is used directly as a position in
                    // PMX.Morph.
                    IPXMorph selmorph = PMX.Morph[index];

                    // This call throws ArgumentException for a non-vertex morph. That stops the
                    // run before anything is built, and the casts to IPXVertexMorphOffset below
                    // depend on it.
                    List<IPXVertex> vs = GetVertexList4VertexMorph(selmorph);

                    //逆モーフの作成
                    IPXMorph rmorph = builder.Pmx.Morph();

                    rmorph.Name = selmorph.Name + "_reverse";
                    rmorph.Panel = 4;
                    rmorph.Kind = MorphKind.VERTEX;

                    //変形の登録
                    for (int i = 0; i < selmorph.Offsets.Count; i++)
                    {
                        IPXVertexMorphOffset offset = builder.Pmx.VertexMorphOffset();
                        IPXVertexMorphOffset offset_now = (IPXVertexMorphOffset)selmorph.Offsets[i];

                        offset.Vertex = offset_now.Vertex;
                        // Negating each offset cancels the original. For example, (0.1, -0.2, 0)
                        // becomes (-0.1, 0.2, 0), so both morphs at full weight leave the vertex
                        // where it started.
                        offset.Offset = offset_now.Offset * -1f;
                        rmorph.Offsets.Add(offset);
                    }

                    // The new morph is appended, so its index equals the morph count before this
                    // call.
                    PMX.Morph.Add(rmorph);
                    MessageBox.Show(selmorph.Name + "の位置に収束するモーフ：" + rmorph.Name + "を追加しました。");

                    // The added morph reaches the editor only when Update pushes PMX back to it.
                    Update();
                }
                else
                {
                    throw new Exception("フォームから「頂点収束位置を取得するモーフ」を選択してください。");
                }
            }

            catch (Exception e)
            {
                // The exceptions thrown at 105 and 139 also end up here. They are shown to the
                // user and not rethrown.
                MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        public void Update()
        {
            // The model is written first, so the form list and view refresh from the updated data.
            connect.Pmx.Update(PMX);
            connect.Form.UpdateList(UpdateObject.All);
            connect.View.PMDView.UpdateModel();
            connect.View.PMDView.UpdateView();
        }

        //頂点モーフから関連する頂点のリストを返す
        public List<IPXVertex> GetVertexList4VertexMorph(IPXMorph Morph)
        {
            if (Morph.IsVertex)
            {
                List<IPXVertex> vs = new List<IPXVertex>();

                for (int i = 0; i < Morph.Offsets.Count; i++)
                {
                    IPXVertexMorphOffset v_offset = (IPXVertexMorphOffset)(Morph.Offsets[i]);
                    vs.Add(v_offset.Vertex);
                }
                // Distinct collapses vertices that appear in more than one offset and keeps them
                // in order of first appearance. For example, offsets on A, B, A give [A, B].
                return vs.Distinct().ToList();
            }
            else
            {
                throw new ArgumentException(Morph.Name + "は頂点モーフではありません。");
            }
        }

        //materialから関連する頂点のリストを出力
        public List<IPXVertex> GetMaterialVertexList(IPXMaterial  Material)
        {
            List<IPXVertex> vs = new List<IPXVertex>();

            //面を取り出す
            for (int i = 0; i < Material.Faces.Count; i++)
            {
                // Each face adds its three corners. Corners shared between faces are merged by the
                // Distinct call below.
                vs.Add(Material.Faces[i].Vertex1);
                vs.Add(Material.Faces[i].Vertex2);
                vs.Add(Material.Faces[i].Vertex3);
            }
            return vs.Distinct().ToList();
        }

        /// <summary>
        /// Returns the index of the first morph whose name matches exactly. When nothing matches,
        /// it returns -1 if e is 0 and throws for any other value of e.
        /// </summary>
        public int GetMorphIndex(string MorphName, int e = 0)
        {
            for (int i = 0; i < PMX.Morph.Count; i++)
            {
                if (PMX.Morph[i].Name == MorphName)
                {
                    return i;
                }
            }

            if (e == 0)
            {
                return -1;
            }
            else
            {
                throw new Exception(MorphName + "ボーンが存在しません。");
            }
        }
    }
}
