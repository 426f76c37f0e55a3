/*
 * Extends the editor's face selection to neighbouring faces. Run snapshots the model, and
 * Initialize flattens every material's faces into a face list and a parallel vertex-slot list with
 * three slots per face. For each selected face, Run scans every slot that holds one of that face's
 * vertices. The slot's face is kept only when all three of its vertices are in the view's vertex
 * selection. The kept slot indices then replace the face selection and the view is redrawn.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;

using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.View;
using PEPlugin.Vme;

namespace SelectNextFace
{
    public class CSScriptClass : PEPlugin.PEPluginClass
    {
        /// <summary>
        /// These fields are filled by Run and Initialize, and the helper methods read them, so the
        /// helpers only work after Run has set them.
        /// </summary>
        public IPEPluginHost host;
        public IPEConnector connect;
        public IPXPmx PMX;
        public List<IPXFace> Faces;
        public List<IPXVertex> FaceVertexs;
        public IPEPMDViewConnector PMDView;

        public CSScriptClass()
            : base()
        {
            m_option = new PEPluginOption(false, true, "[FACE] 選択している面と頂点を共有する面を選択");
        }
        public override void Run(IPERunArgs args)
        {
            try
            {
                // 大本となるオブジェクト
                host = args.Host;     // ホストアプリケーションのオブジェクト
                connect = host.Connector;     // ホストアプリケーションが公開するコネクタオブジェクト

                // Faces and vertices are later compared by reference, so every lookup relies on
                // objects from this same snapshot.
                PMX = connect.Pmx.GetCurrentState(); // Pmx取得

                PMDView = connect.View.PMDView;      // PMDEディスプレイ上のコネクタ

                Initialize();

                List<int> DntSelectFace = new List<int>();
                // View face indices count vertex slots, so dividing by 3 gives the face's position
                // in Faces. For example, selected index 7 gives Faces[2].
                for (int i = 0; i < PMDView.GetSelectedFaceIndices().Length; i++)
                {
                    IPXFace Face = Faces[PMDView.GetSelectedFaceIndices()[i] / 3];
                    for (int j = 0; j < FaceVertexs.Count; j++)
                    {
                        // A slot matches only when it holds the very same vertex object as one of
                        // the selected face's corners.
                        if (FaceVertexs[j] == Face.Vertex1 || FaceVertexs[j] == Face.Vertex2 || FaceVertexs[j] == Face.Vertex3)
                        {
                            // j is a slot index, so j / 3 names the candidate face; for example, j
                            // = 10 tests Faces[3]. Each of its vertices is turned into a model
                            // index and must appear in the view's vertex selection.
                            if (CheckVertexs(GetVertexIndex(Faces[j / 3].Vertex1)) && CheckVertexs(GetVertexIndex(Faces[j / 3].Vertex2)) && CheckVertexs(GetVertexIndex(Faces[j / 3].Vertex3)))
                            {
                                // The slot index is stored, not the face index, which keeps the
                                // slot-based numbering the view uses.
                                DntSelectFace.Add(j);
                            }
                        }
                    }
                }
                // The old face selection is replaced, not extended, so faces that fail the vertex
                // test drop out.
                PMDView.SetSelectedFaceIndices(DntSelectFace.ToArray());
                Update();
            }
            catch (Exception e)
            {
                // An exception raised during Run is shown in a warning dialog instead of reaching
                // the host.
                MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {
                System.GC.Collect();
            }
        }

        /// <summary>
        /// This is a linear search of the view's selected vertex indices, so a -1 from an unknown
        /// vertex gives false.
        /// </summary>
        public bool CheckVertexs(int VertexIndex)
        {
            for (int i = 0; i < PMDView.GetVertexIndices().Length; i++)
            {
                if (VertexIndex == PMDView.GetVertexIndices()[i])
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// This searches Faces by reference and returns -1 when the face is not found.
        /// </summary>
        public int GetFaceIndex(IPXFace Face)
        {
            for (int i = 0; i < Faces.Count; i++)
            {
                if (Faces[i] == Face)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// This converts a view slot index to a face position, the same way Run does.
        /// </summary>
        public int GetFaceIndex(int GetViewFaceIndex)
        {
            return GetViewFaceIndex / 3;
        }
        public void Initialize()
        {
            FaceVertexs = GetAllFaceVertexList();
            Faces = GetAllFaceList();
        }

        /// <summary>
        /// Slot j here belongs to face j / 3 of GetAllFaceList, because both methods walk materials
        /// and faces in the same order.
        /// </summary>
        public List<IPXVertex> GetAllFaceVertexList()
        {
            List<IPXVertex> list = new List<IPXVertex>();

            for (int i = 0; i < PMX.Material.Count; i++)
            {
                for (int j = 0; j < PMX.Material[i].Faces.Count; j++)
                {
                    list.Add(PMX.Material[i].Faces[j].Vertex1);
                    list.Add(PMX.Material[i].Faces[j].Vertex2);
                    list.Add(PMX.Material[i].Faces[j].Vertex3);
                }
            }
            return list;
        }

        public List<IPXFace> GetAllFaceList()
        {
            List<IPXFace> list = new List<IPXFace>();
            for (int i = 0; i < PMX.Material.Count; i++)
            {
                for (int j = 0; j < PMX.Material[i].Faces.Count; j++)
                {
                    list.Add(PMX.Material[i].Faces[j]);
                }
            }
            return list;
        }
        public void Update()
        {
            connect.View.PMDView.UpdateView();
        }

        /// <summary>
        /// This returns the material's distinct vertices in the order they are first seen.
        /// </summary>
        public List<IPXVertex> GetVertexList(IPXMaterial Material)
        {
            List<IPXVertex> list = new List<IPXVertex>();
            for (int i = 0; i < Material.Faces.Count; i++)
            {
                list.Add(Material.Faces[i].Vertex1);
                list.Add(Material.Faces[i].Vertex2);
                list.Add(Material.Faces[i].Vertex3);
            }
            return list.Distinct().ToList();
        }

        /// <summary>
        /// The first material with the name wins. If none matches, e = 0 returns -1 and any other e
        /// throws with the name in the message.
        /// </summary>
        public int GetMaterialIndex(string MaterialName, int e = 0)
        {
            for (int i = 0; i < PMX.Material.Count; i++)
            {
                if (PMX.Material[i].Name == MaterialName)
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
                throw new Exception(MaterialName + "　材質が存在しません。");
            }

        }

        /// <summary>
        /// This gives the vertex object's position in the model's vertex list, or -1 if it is
        /// absent.
        /// </summary>
        public int GetVertexIndex(IPXVertex Vertex)
        {
            for (int i = 0; i < PMX.Vertex.Count; i++)
            {
                if (PMX.Vertex[i] == Vertex)
                {
                    return i;
                }
            }
            return -1;
        }
        public int GetVertexIndex(IPXVertex Vertex, List<IPXVertex> VLIST)
        {
            for (int i = 0; i < VLIST.Count; i++)
            {
                if (VLIST[i] == Vertex)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
