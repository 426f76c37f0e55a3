/*
 * A menu plugin that adds to the current vertex selection every vertex lying at the X-mirrored
 * position of a selected vertex. Run reads the selected indices from the PMD view and looks up
 * their positions in the PMX model. For each one, GetMirrorVertexList scans all model vertices and
 * keeps those whose position, with X negated, lies within a tolerance of it. The combined index
 * list is written to both views, which Update then redraws. GetSameVertexList does the same scan
 * without negating X.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.Pmd;
using PEPlugin.Form;
using PEPlugin.View;
using System.Windows.Forms;

namespace SelectMirrorVertex
{
    public class CSScriptClass : PEPluginClass
    {
        //おまじない（コメント解除しないでください）
        public IPEPluginHost host; public IPEBuilder builder; public IPEShortBuilder bd; public IPEConnector connect; //基本2
        public IPEXPmd pex; public IPXPmx PMX; public IPEPmd PMD; public IPEFormConnector Form; public IPXPmxViewConnector PMXView; public IPEPMDViewConnector PMDView;

        public CSScriptClass()
            : base()
        {
            m_option = new PEPluginOption(false, true, "[VERTEX] 選択頂点の鏡像位置にある頂点を選択");
        }

        public override string Name  { get { return "[VERTEX] 選択頂点の鏡像位置にある頂点を選択"; } }
        public override string Version  { get { return "1.0.0"; } }
        public override string Description { get {return "選択頂点の鏡像位置にある頂点を選択";} }

        /// <summary>
        /// ↓メニューからプラグインが選択されると呼ばれます
        /// </summary>
        public override void Run(IPERunArgs args)
        {
            //try-catch構文は記述しておいて下さい（datファイル出力など例外処理が出来なくなります）
            try
            {
                host = args.Host; builder = host.Builder; bd = host.Builder.SC; connect = host.Connector; //基本3
                pex = connect.Pmd.GetCurrentStateEx(); PMD = connect.Pmd.GetCurrentState(); PMX = connect.Pmx.GetCurrentState(); Form = connect.Form; PMDView = connect.View.PMDView; PMXView = connect.View.PmxView;

                int[] selVertex = PMDView.GetSelectedVertexIndices(); //選択された頂点

                // Passed explicitly, so this tolerance replaces the 0.0001 default of the lookup
                // methods.
                float noise = 0.001f; //許容誤差

                // Starting from the original selection keeps those vertices selected. Duplicates
                // are not removed: a vertex on the X=0 plane mirrors onto itself and is added
                // again.
                List<int> newSel = selVertex.ToList<int>();

                for (int i = 0; i < selVertex.Count<int>(); i++)
                {
                    IPXVertex SelVertex = PMX.Vertex[selVertex[i]];
                    List<int> MirrorVertex = GetMirrorVertexList(SelVertex, noise);
                    for (int j = 0; j < MirrorVertex.Count<int>(); j++)
                    {
                        newSel.Add(MirrorVertex[j]);
                    }
                }

                // Succeeds only if the list holds more than one index. An empty selection, or one
                // vertex with no mirror match, leaves the count at 0 or 1 and shows the message.
                // One vertex at X=0 gives a count of 2, itself twice.
                if (newSel.Count() > 1)
                {
                    PMDView.SetSelectedVertexIndices(newSel.ToArray());
                    // The same array is set on both views so they stay consistent.
                    PMXView.SetSelectedVertexIndices(newSel.ToArray());
                    Update();
                }
                else
                {
                    MessageBox.Show("頂点を選択しませんでした。");
                    return;
                }
                return;
            }
            catch (Exception ex)
            {
                // Any exception ends the run with its message in a warning box.
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// 画面をアップデートする
        /// </summary>
        public void Update()
        {
            //おまじない
            connect.View.PMDView.UpdateView(); connect.View.PmxView.UpdateView();
        }

        /// <summary>
        /// 頂点Vertexと同位置に座標を持つ頂点をIndexリストで取得
        /// </summary>
        /// <param name="Vertex">頂点</param>
        /// <param name="noise">ノイズ</param>
        public List<int> GetSameVertexList(IPXVertex Vertex, float noise = 0.0001f)
        {
            List <int> re = new List<int>();
            for (int i = 0; i < PMX.Vertex.Count(); i++)
            {
                var v3 = PMX.Vertex[i].Position;
                // The distance is the Euclidean length of the difference, so matches lie within a
                // sphere of radius noise.
                if ((v3 - Vertex.Position).Length
                    () <= noise)
                { re.Add(i); }
            }
            return re;
        }

        /// <summary>
        /// 頂点Vertexの鏡像位置に座標を持つ頂点をIndexリストで取得
        /// </summary>
        /// <param name="Vertex">頂点</param>
        /// <param name="noise">ノイズ</param>
        public List<int> GetMirrorVertexList(IPXVertex Vertex, float noise = 0.0001f)
        {
            List<int> re = new List<int>();
            for (int i = 0; i < PMX.Vertex.Count(); i++)
            {
                var v3 = PMX.Vertex[i].Position;
                // The candidate is mirrored, not the selected vertex. A candidate at (-1, 2, 3)
                // becomes (1, 2, 3) and matches a selected vertex at (1, 2, 3).
                v3 = new PEPlugin.SDX.V3(v3.X * -1, v3.Y, v3.Z);
                if ((v3 - Vertex.Position).Length() <= noise)
                { re.Add(i); }
            }
            return re;
        }
    }
}
