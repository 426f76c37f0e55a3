/*
 * A plugin for the PMX editor host that copies one selected vertex's normal onto its mirror
 * partner. Run reads the host's current model and the vertex selection. With exactly two vertices
 * selected, it overwrites the normal of the vertex at X >= 0 with the other vertex's normal, X
 * negated. Update then pushes the edited model back and redraws both views. The two list methods
 * scan every vertex by position with a distance tolerance, for the same or the mirrored spot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using PEPlugin.View;

namespace ChangeMirrorVertexNormalL
{
   /// <summary>
   /// The host objects in the public fields are filled at the start of each Run, so Update and the
   /// list methods depend on Run having set them first.
   /// </summary>
   public class CSScriptClass : PEPlugin.PEPluginClass
    {
        /// <summary>
        /// ホスト
        /// </summary>
        public IPEPluginHost host;

        /// <summary>
        /// ビルダー
        /// </summary>
        public IPEBuilder builder;
        public IPEShortBuilder bd;

        /// <summary>
        /// コネクター
        /// </summary>
        public IPEConnector connect;

        /// <summary>
        /// PMXファイルの現在の状態
        /// </summary>
        public PEPlugin.Pmd.IPEXPmd pex;
        public IPXPmx PMX;
        public PEPlugin.Pmd.IPEPmd PMD;
        public PEPlugin.Form.IPEFormConnector Form;
        public IPXPmxViewConnector PMXView;
        public IPEPMDViewConnector PMDView;



        public CSScriptClass()
            : base()
        {
            //パブリック変数の初期化
            m_option = new PEPluginOption(false, true, "[VERTEX] 選択した２頂点の法線を対称にする（左側基準）");
        }

        public override string Name
        {
            get { return "[VERTEX] 選択した２頂点の法線を対称にする（左側基準）"; }
        }
        public override string Version
        {
            get { return "1.0.0"; }
        }
        public override string Description
        {
            get { return "選択した２頂点の法線を対称にする（左側基準）"; }
        }







        //プラグインを実行するメソッド
        public override void Run(IPERunArgs args)
        {
            try
            {

                //初期化
                host = args.Host;
                builder = host.Builder;
                bd = host.Builder.SC;
                connect = host.Connector;
                pex = connect.Pmd.GetCurrentStateEx();
                PMD = connect.Pmd.GetCurrentState();
                PMX = connect.Pmx.GetCurrentState();
                Form = connect.Form;
                PMDView = connect.View.PMDView;
                PMXView = connect.View.PmxView;


                // These indices come from the PMD view but index the PMX vertex list, and their
                // order decides which vertex is V1 and which is V2.
                int[] SelectVertex = PMDView.GetSelectedVertexIndices();

                if (SelectVertex.Length == 2)
                {

                    IPXVertex V1 = PMX.Vertex[SelectVertex[0]];
                    IPXVertex V2 = PMX.Vertex[SelectVertex[1]];



                    // If V2's normal is (0.3, 0.5, 0.8), V1's becomes (-0.3, 0.5, 0.8). Two
                    // vertices on the same side, including both at X = 0, match neither branch and
                    // throw.
                    if (V1.Position.X >= 0 && V2.Position.X < 0)
                    {
                        V1.Normal = new V3(-V2.Normal.X, V2.Normal.Y, V2.Normal.Z);

                    }
                    else if (V2.Position.X >= 0 && V1.Position.X < 0)
                    {
                        V2.Normal = new V3(-V1.Normal.X, V1.Normal.Y, V1.Normal.Z);

                    }
                    else
                        throw new SystemException("鏡像判定できません。");






                    // Only reached after a successful copy, so a failed mirror check leaves the
                    // host model and views untouched.
                    Update();




                }
                else MessageBox.Show("選択できる頂点は二つです。");














            }
           
            catch (Exception e)
            {
                // The same-side error from above ends up here and is shown in a message box titled
                // エラー.
                MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

           
        }


        public void Update() //コネクタ更新
        {
            connect.Pmx.Update(PMX);
            connect.View.PMDView.UpdateModel();
            connect.View.PmxView.UpdateModel();
        }


        /// <summary>
        /// Distance is the Euclidean length of the position difference, so the vertex itself is
        /// included if it is in the model.
        /// </summary>
        public List<int> GetSameVertexList(IPXVertex Vertex, float noise = 0.0001f)
        {
            List<int> SameVertexList = new List<int>();

            for (int i = 0; i < PMX.Vertex.Count(); i++)
            {
                V3 CV = PMX.Vertex[i].Position;

                if ((CV - Vertex.Position).Length() <= noise)
                {
                    SameVertexList.Add(i);
                }
            }

            return SameVertexList;
        }
        public List<int> GetMirrorVertexList(IPXVertex Vertex, float noise = 0.0001f)
        {
            List<int> MirrorVertexList = new List<int>();

            for (int i = 0; i < PMX.Vertex.Count(); i++)
            {
                V3 CV = PMX.Vertex[i].Position;
                // Negating the candidate's X makes a vertex at (-1, 2, 3) match a Vertex at (1, 2,
                // 3).
                CV = new V3(CV.X * -1, CV.Y, CV.Z);

                if ((CV - Vertex.Position).Length() <= noise)
                {
                    MirrorVertexList.Add(i);
                }
            }

            return MirrorVertexList;
        }




    }






}
