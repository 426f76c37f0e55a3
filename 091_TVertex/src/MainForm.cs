/*
 * Window of buttons that edit the vertices selected in the host editor's view, with the amount
 * taken from the offset spinner. Every action first calls InitializeValue to re-read the host's
 * current model and view connectors. It then reads the selected indices, changes positions,
 * normals or the selection, and finishes with UpdateModel, which writes the model back and
 * redraws. The move buttons mirror X offsets across the X = 0 plane. The pair buttons copy a
 * mirrored position or normal from one side to the other. The select button adds mirror-image
 * partners to the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PEPlugin.Pmx;
using PEPlugin.Form;
using PEPlugin.SDX;
using PEPlugin.View;

namespace TVertex
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Run arguments from the plugin entry; InitializeValue derives every connector below from
        /// them, so they must be set before any button is used.
        /// </summary>
        private PEPlugin.IPERunArgs args;
        public PEPlugin.IPEPluginHost host;
        public PEPlugin.IPEBuilder builder;
        public PEPlugin.IPEShortBuilder bd;
        public PEPlugin.IPEConnector connect;
        public PEPlugin.Pmx.IPXPmx PMX;
        public PEPlugin.Form.IPEFormConnector Form;
        public PEPlugin.View.IPXPmxViewConnector PMXView;
        public PEPlugin.View.IPEPMDViewConnector PMDView;

        /// <summary>
        /// Must be called before the form is used: it stores the host arguments and fills the
        /// connector fields right away.
        /// </summary>
        public void SetHostArgs(PEPlugin.IPERunArgs args)
        {
            this.args = args;
            InitializeValue();
        }

        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closing by the user only hides the window, so the plugin can show the same instance
        /// again on its next run.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Visible = false;
            }
        }

        //入力初期化
        private void InitializeValue()
        {
            // Called at the start of every action, so edits always apply to the model state the
            // editor holds at that moment rather than the one from when the form opened.
            this.host = this.args.Host;
            this.builder = this.host.Builder;
            this.bd = this.host.Builder.SC;
            this.connect = this.host.Connector;

            this.Form = this.connect.Form;
            // The model fetched here is the object every handler reads and changes; UpdateModel
            // later sends this same object back to the host.
            this.PMX = this.connect.Pmx.GetCurrentState();
            this.PMXView = this.connect.View.PmxView;
            this.PMDView = this.connect.View.PMDView;
        }

        /// <summary>
        /// The order matters: the edited model is pushed to the host first, then the view reloads
        /// the model and repaints, so the display shows the new data.
        /// </summary>
        void UpdateModel()
        {
            connect.Pmx.Update(PMX);
            PMDView.UpdateModel();
            PMDView.UpdateView();
        }

        /// <summary>
        /// Moves each selected vertex by the offset, with the X part flipped for vertices on the
        /// negative-X side, so both halves of a symmetric model move as mirror images. For example,
        /// with an offset of (0.01, 0, 0), a vertex at X = 1 moves to 1.01 and one at X = -1 moves
        /// to -1.01. Y and Z offsets apply to both sides unchanged.
        /// </summary>
        void VIDO(V3 IDO)
        {
            try
            {
                InitializeValue();
                //鏡像移動量
                V3 MIDO = new V3(-IDO.X, IDO.Y, IDO.Z);
                List<int> indices = PMDView.GetSelectedVertexIndices().ToList<int>();

                for (int i = 0; i < indices.Count(); i++)
                {
                    IPXVertex Vertex = PMX.Vertex[indices[i]];
                    // Vertices lying exactly on X = 0 count as the positive side and take the
                    // unmirrored offset.
                    if (Vertex.Position.X >= 0)
                    {
                        Vertex.Position += IDO;
                    }
                    else
                    {
                        Vertex.Position += MIDO;
                    }
                }
                UpdateModel();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Moves each selected vertex along its own normal, scaled by the offset; a negative offset
        /// moves it against the normal.
        /// </summary>
        void VNIDO(float Offset)
        {
            try
            {
                InitializeValue();
                List<int> indices = PMDView.GetSelectedVertexIndices().ToList<int>();

                for (int i = 0; i < indices.Count(); i++)
                {
                    IPXVertex Vertex = PMX.Vertex[indices[i]];
                    // The step length is the normal's length times the offset, e.g. normal (0, 0,
                    // 1) and offset 0.01 give +0.01 in Z.
                    Vertex.Position += Vertex.Normal * Offset;
                }
                UpdateModel();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        #region ボタン
        /// <summary>
        /// The six axis buttons build an offset with the spinner value on one axis, negated for the
        /// minus buttons, and pass it to VIDO.
        /// </summary>
        private void B_NX_Click(object sender, EventArgs e)
        {
            V3 IDO = new V3((float)-(float)C_Offset.Value, 0, 0);
            VIDO(IDO);
        }

        private void B_X_Click(object sender, EventArgs e)
        {
            V3 IDO = new V3((float)(float)C_Offset.Value, 0, 0);
            VIDO(IDO);
        }

        private void B_NY_Click(object sender, EventArgs e)
        {
            V3 IDO = new V3(0, (float)-(float)C_Offset.Value, 0);
            VIDO(IDO);
        }

        private void B_Y_Click(object sender, EventArgs e)
        {
            V3 IDO = new V3(0, (float)(float)C_Offset.Value, 0);
            VIDO(IDO);
        }

        private void B_NZ_Click(object sender, EventArgs e)
        {
            V3 IDO = new V3(0, 0, (float)-(float)C_Offset.Value);
            VIDO(IDO);
        }

        private void B_Z_Click(object sender, EventArgs e)
        {
            V3 IDO = new V3(0, 0, (float)(float)C_Offset.Value);
            VIDO(IDO);
        }

        /// <summary>
        /// The two N buttons pass the spinner value, or its negative, to VNIDO for movement along
        /// the normals.
        /// </summary>
        private void B_NN_Click(object sender, EventArgs e)
        {
            VNIDO(-(float)C_Offset.Value);
        }

        private void B_N_Click(object sender, EventArgs e)
        {
            VNIDO((float)C_Offset.Value);
        }

        /// <summary>
        /// Extends the selection with every vertex whose X-mirrored position lies within 0.001 of a
        /// selected vertex. The original indices are kept and matches are appended after them.
        /// </summary>
        private void SelectMirrorVertex_Click(object sender, EventArgs e)
        {
            try
            {
                InitializeValue();
                //選択頂点インデックス
                int[] indices = PMDView.GetSelectedVertexIndices();
                //誤差
                float noise = 0.001f;

                // Starts from the current selection so that the found mirror vertices are added to
                // it rather than replacing it.
                List<int> NewIndices = indices.ToList<int>();

                for (int i = 0; i < indices.Count(); i++)
                {
                    //選択頂点
                    IPXVertex vertex = PMX.Vertex[indices[i]];

                    // Each call scans the whole vertex list, so k selected vertices cost k full
                    // passes. A vertex on X = 0 matches itself, so its index can appear twice.
                    List<int> addindices = GetMirrorVertexList(vertex, noise);
                    for (int j = 0; j < addindices.Count(); j++)
                    {
                        NewIndices.Add(addindices[j]);
                    }

                }
                // The selection is applied only when the combined list has at least two entries;
                // otherwise, for example with one selected vertex and no partner found, a message
                // is shown instead.
                if (NewIndices.Count() > 1)
                {
                    PMDView.SetSelectedVertexIndices(NewIndices.ToArray());
                    UpdateModel();
                }
                else
                {
                    MessageBox.Show("頂点を選択しませんでした。");
                }

            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Returns the indices of all vertices within the distance limit of the given vertex's
        /// position, including the vertex itself.
        /// </summary>
        private List<int> GetSameVertexList(IPXVertex Vertex, float noise = 0.0001f)
        {
            List<int> indices = new List<int>();

            for (int i = 0; i < PMX.Vertex.Count(); i++)
            {
                V3 vt = PMX.Vertex[i].Position;

                if ((vt - Vertex.Position).Length() <= noise)
                {
                    indices.Add(i);
                }
            }
            return indices;
        }

        /// <summary>
        /// Returns the indices of all vertices whose position, mirrored across X = 0, lies within
        /// the distance limit of the given vertex. For example, a vertex at (-1, 2, 3) mirrors to
        /// (1, 2, 3) and matches a given vertex at (1, 2, 3).
        /// </summary>
        private List<int> GetMirrorVertexList(IPXVertex Vertex, float noise = 0.0001f)
        {
            List<int> indices = new List<int>();

            for (int i = 0; i < PMX.Vertex.Count(); i++)
            {
                V3 vt = PMX.Vertex[i].Position;
                // Only the candidate is mirrored, so the comparison is against the given vertex's
                // position as it is.
                vt = new V3(vt.X * -1, vt.Y, vt.Z);

                if ((vt - Vertex.Position).Length() <= noise)
                {
                    indices.Add(i);
                }
            }
            return indices;
        }

        /// <summary>
        /// Needs exactly two selected vertices on opposite sides of X = 0. The non-negative-X
        /// vertex is overwritten with the mirror image of the negative-X one.
        /// </summary>
        private void ChangeMirrorVertexPositionL_Click(object sender, EventArgs e)
        {
            try
            {
                InitializeValue();
                //選択頂点インデックス
                int[] indices = PMDView.GetSelectedVertexIndices();

                if (indices.Length == 2)
                {
                    IPXVertex v0 = PMX.Vertex[indices[0]];
                    IPXVertex v1 = PMX.Vertex[indices[1]];

                    // Exactly one of the two must have X < 0; X = 0 counts as the non-negative
                    // side.
                    if (v0.Position.X >= 0 && v1.Position.X < 0)
                    {
                        v0.Position = new V3(-v1.Position.X, v1.Position.Y, v1.Position.Z);
                    }
                    else if (v1.Position.X >= 0 && v0.Position.X < 0)
                    {
                        v1.Position = new V3(-v0.Position.X, v0.Position.Y, v0.Position.Z);
                    }
                    else
                    {
                        // When both vertices are on the same side, the exception goes to the catch
                        // below, is shown as an error, and the model is left unchanged.
                        throw new SystemException("鏡像判定できません。");
                    }

                    UpdateModel();
                }
                else
                {
                    MessageBox.Show("選択できる頂点は二つです。");
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Mirror of the previous handler: the non-negative-X vertex is the source, and the
        /// negative-X vertex gets its position with X negated.
        /// </summary>
        private void ChangeMirrorVertexPositionR_Click(object sender, EventArgs e)
        {
            try
            {
                InitializeValue();
                //選択頂点インデックス
                int[] indices = PMDView.GetSelectedVertexIndices();

                if (indices.Length == 2)
                {
                    IPXVertex v0 = PMX.Vertex[indices[0]];
                    IPXVertex v1 = PMX.Vertex[indices[1]];

                    // The side test is the same as in the other pair handlers; only the direction
                    // of the copy differs.
                    if (v0.Position.X >= 0 && v1.Position.X < 0)
                    {
                        MessageBox.Show("1");
                        v1.Position = new V3(-v0.Position.X, v0.Position.Y, v0.Position.Z);
                    }
                    else if (v1.Position.X >= 0 && v0.Position.X < 0)
                    {
                        MessageBox.Show("0");
                        v0.Position = new V3(-v1.Position.X, v1.Position.Y, v1.Position.Z);
                    }
                    else
                    {
                        throw new SystemException("鏡像判定できません。");
                    }

                    UpdateModel();
                }
                else
                {
                    MessageBox.Show("選択できる頂点は二つです。");
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Same side test as the position handlers, but only the normal is copied: the
        /// non-negative-X vertex gets the negative-X vertex's normal with X negated. Positions are
        /// not changed.
        /// </summary>
        private void ChangeMirrorVertexNormalL_Click(object sender, EventArgs e)
        {
            try
            {
                InitializeValue();
                //選択頂点インデックス
                int[] indices = PMDView.GetSelectedVertexIndices();

                if (indices.Length == 2)
                {
                    IPXVertex v0 = PMX.Vertex[indices[0]];
                    IPXVertex v1 = PMX.Vertex[indices[1]];

                    // The sides are still chosen by position X, not by normal X.
                    if (v0.Position.X >= 0 && v1.Position.X < 0)
                    {
                        v0.Normal = new V3(-v1.Normal.X, v1.Normal.Y, v1.Normal.Z);
                    }
                    else if (v1.Position.X >= 0 && v0.Position.X < 0)
                    {
                        v1.Normal = new V3(-v0.Normal.X, v0.Normal.Y, v0.Normal.Z);
                    }
                    else
                    {
                        throw new SystemException("鏡像判定できません。");
                    }

                    UpdateModel();
                }
                else
                {
                    MessageBox.Show("選択できる頂点は二つです。");
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

        }

        /// <summary>
        /// Copies the non-negative-X vertex's normal, with X negated, onto the negative-X vertex;
        /// the rules for selection count and sides match the other pair handlers.
        /// </summary>
        private void ChangeMirrorVertexNormalR_Click(object sender, EventArgs e)
        {
            try
            {
                InitializeValue();
                //選択頂点インデックス
                int[] indices = PMDView.GetSelectedVertexIndices();

                if (indices.Length == 2)
                {
                    IPXVertex v0 = PMX.Vertex[indices[0]];
                    IPXVertex v1 = PMX.Vertex[indices[1]];

                    if (v0.Position.X >= 0 && v1.Position.X < 0)
                    {
                        MessageBox.Show("1");
                        v1.Normal = new V3(-v0.Normal.X, v0.Normal.Y, v0.Normal.Z);
                    }
                    else if (v1.Position.X >= 0 && v0.Position.X < 0)
                    {
                        MessageBox.Show("0");
                        v0.Normal = new V3(-v1.Normal.X, v1.Normal.Y, v1.Normal.Z);
                    }
                    else
                    {
                        throw new SystemException("鏡像判定できません。");
                    }

                    UpdateModel();
                }
                else
                {
                    MessageBox.Show("選択できる頂点は二つです。");
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        #endregion
    }
}
