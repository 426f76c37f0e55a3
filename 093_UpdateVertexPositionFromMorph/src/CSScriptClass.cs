/*
 * Applies the vertex morph selected in the host's form to the model, so that each affected vertex
 * takes its morphed position as its base position. Run fills the public fields from the host
 * first, then reads the selected morph from PMX and adds every offset to its vertex. It then shows
 * a message and calls Update to push the edited PMX back and refresh the form and view. Update and
 * GetMorphIndex rely on the fields that Run sets, so they need Run to have gone first. Any error
 * ends in a warning dialog instead of an update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PEPlugin;
using System.Windows.Forms;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using PEPlugin.Form;
using PEPlugin.View;

namespace UpdateVertexPositionFromMorph
{
    public class CSScriptClass : PEPlugin.PEPluginClass
    {
        //------------------ Param-Start --------------------

        #region -- Param --
        /// <summary>リンクした本体</summary>
        public IPEPluginHost host;
        /// <summary>入力</summary>
        public IPEBuilder builder;
        /// <summary>出力</summary>
        public IPEShortBuilder bd;
        /// <summary>サブ</summary>
        public IPEConnector connect;
        /// <summary>EXPmdの参照</summary>
        public IPEXPmd pex;
        /// <summary>PMD参照</summary>
        public IPEPmd PMD;
        /// <summary>PMX参照</summary>
        public IPXPmx PMX;     
        /// <summary>フォーム</summary>
        public IPEFormConnector Form;
        /// <summary>PMDビュー</summary>
        public IPEPMDViewConnector PMDView;
        /// <summary>PMXビュー</summary>
        public IPXPmxViewConnector PMXView;
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CSScriptClass()
            :base()
        {
            //入力バイナリがPMDなら Pmdオブジェクトを / PMXならPmxオブジェクトをループする場合に与える
            //メインメニューに表示する文字列を与える
            this.m_option = new PEPluginOption(false, true,"[VERTEX] 頂点モーフの変形後位置に頂点の位置を変更する。");
        }

        /// <summary>
        /// 実行
        /// </summary>
        public override void Run( IPERunArgs args )
        {
            // Every exception in this block is caught below and shown as a warning, including the
            // one for no selection and the one for a non-vertex morph, and the model is then not
            // pushed back.
            try
            {
                #region Param
                /// <summary>リンクした本体</summary>
                host = args.Host;
                /// <summary>入力</summary>
                builder = host.Builder;
                /// <summary>出力</summary>
                bd = host.Builder.SC;
                /// <summary>サブ</summary>
                connect = host.Connector;
                /// <summary>EXPmdの参照</summary>
                pex = connect.Pmd.GetCurrentStateEx();
                /// <summary>PMD参照</summary>
                PMD = connect.Pmd.GetCurrentState();
                /// <summary>PMX参照</summary>
                PMX = connect.Pmx.GetCurrentState();
                /// <summary>フォーム</summary>
                Form = connect.Form;
                /// <summary>PMDビュー</summary>
                PMDView = connect.View.PMDView;
                #endregion

                // A negative index means no morph is selected in the form, which leads to the
                // exception path below.
                int SleectNo = Form.SelectedExpressionIndex;

                if (SleectNo >= 0)
                {
                    IPXMorph Morph = PMX.Morph[SleectNo];
                    // Besides building the distinct vertex list, this call throws
                    // ArgumentException when the morph is not a vertex morph, which stops Run
                    // before any position changes.
                    List<IPXVertex> Vdata = GetVertexList4VertexMorph(Morph);
                    for (int i = 0; i < Morph.Offsets.Count; i++)
                    {
                        IPXVertexMorphOffset Offsets = (IPXVertexMorphOffset)Morph.Offsets[i];
                        IPXVertex v = Offsets.Vertex;
                        // The offset is added to the vertex's current position, e.g. (0,1,0) plus
                        // (0,0.5,0) gives (0,1.5,0). A vertex listed in two offsets receives both,
                        // because each pass reads the position the previous pass wrote.
                        V3 Position = Offsets.Vertex.Position + Offsets.Offset;
                        v.Position = Position;
                    }

                    MessageBox.Show(Morph.Name + "の変化後位置に頂点位置を変更しました。");
                    // The edited vertices reach the host only through Update, after the user
                    // closes the message.
                    Update();
                }
                else
                {
                    throw new Exception("フォームから「変換後位置を取得するモーフ」を選択してください。");
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "エラー",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        public void Update()
        {
            // The model is committed to the host first, so the list and view refreshes that follow
            // show the new positions.
            this.connect.Pmx.Update(this.PMX);
            this.connect.Form.UpdateList(UpdateObject.All);
            this.connect.View.PMDView.UpdateModel();
            this.connect.View.PMDView.UpdateView();
        }

        #region function 頂点モーフ使ってる頂点の取得
        /// <summary>
        /// 頂点モーフ使ってる
        /// </summary>
        public List<IPXVertex> GetVertexList4VertexMorph(IPXMorph Morph)
        {
            // Only a vertex morph holds IPXVertexMorphOffset entries, so the casts below depend on
            // this check.
            if (Morph.IsVertex == true)
            {
                List<IPXVertex> Vset = new List<IPXVertex>();
                for (int p = 0; p < Morph.Offsets.Count; p++)
                {
                    IPXVertexMorphOffset Offset = (IPXVertexMorphOffset)Morph.Offsets[p];
                    Vset.Add(Offset.Vertex);
                }
                // Distinct keeps one entry for a vertex that appears in several offsets.
                return Vset.Distinct().ToList();
            }
            else { throw new ArgumentException(Morph.Name + "は頂点モーフではありません。"); }
        }

        #endregion

        #region function グループ
        /// <summary>
        /// マテリアルの持つ頂点のリスト
        /// </summary>
        public List<IPXVertex> GetMaterialVertexList(IPXMaterial Material)
        {
            List<IPXVertex> Vset = new List<IPXVertex>();
            // Each face adds its three vertices, and shared ones are collapsed at the return; for
            // example, two faces sharing an edge give 6 entries and then 4.
            for (int i = 0; i < Material.Faces.Count; i++)
            {
                Vset.Add(Material.Faces[i].Vertex1);
                Vset.Add(Material.Faces[i].Vertex2);
                Vset.Add(Material.Faces[i].Vertex3);
            }
            return Vset.Distinct().ToList();
        }
        /// <summary>
        /// 指定したモーフが何番目にあるか
        /// </summary>
        /// <param name="e">0以外なら存在しない時に例外を投げる</param>
        public int GetMorphIndex(string MorphName, int e = 0)
        {
            // Linear search that returns the index of the first morph with a matching name,
            // reading the PMX field set in Run.
            for (int i = 0; i < PMX.Morph.Count; i++)
            {
                if (PMX.Morph[i].Name == MorphName) { return i; }
            }
            // With e at its default of 0 a missing name returns -1, and any other value throws
            // instead.
            if (e == 0) { return -1; }
            else { throw new Exception(MorphName + "モーフが存在しません。"); }
        }

        #endregion group
    }
}
