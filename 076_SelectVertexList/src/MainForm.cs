/*
 * Lists the vertices currently selected in the host's model view and lets the user select them
 * again one at a time or in groups. SetHostArgs must be called after construction: it stores the
 * host connector and loads the list at once, and the refresh button reloads it from the current
 * model and selection. Each selected index becomes a VertexData row bound to the grid. Rows are
 * colored by weight type, or pink when their weights do not sum to 1. Selecting or double-clicking
 * rows pushes the chosen indices back to the host view. A close by the user only hides the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using PEPlugin;
using PEPlugin.SDX;
using PEPlugin.Pmx;

namespace SelectVertexList
{
    public partial class MainForm : Form
    {
        IPERunArgs args;
        IPEPluginHost host;
        IPEConnector connect;
        /// <summary>
        /// Model state fetched at the last refresh; vertex lookups for new rows index into it.
        /// </summary>
        IPXPmx PMX;
        /// <summary>
        /// Indices from the last refresh, in the order the host returned them; one row is built per
        /// entry.
        /// </summary>
        int[] VertexList;

        /// <summary>
        /// Every handler that talks to the host uses connect, which is set only on this path, so
        /// this must run before the form is used.
        /// </summary>
        public void SetHostArgs(IPERunArgs args)
        {
            this.args = args;
            this.InitializeValue();
        }

        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Cancelling a user close and hiding instead keeps the instance alive, so the plugin can
        /// show it again by toggling Visible.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Visible = false;
            }
        }

        private void InitializeValue()
        {
            this.host = this.args.Host;
            this.connect = this.host.Connector;
            this.ExecUpdateVertexList();
        }

        /// <summary>
        /// The column and row steps must follow the DataSource assignment, because the columns
        /// named here are generated from VertexData's public properties when the list is bound.
        /// </summary>
        private void ExecUpdateVertexList()
        {
            this.PMX = this.connect.Pmx.GetCurrentState();
            this.VertexList = this.connect.View.PMDView.GetSelectedVertexIndices();
            List<VertexData> PMVertex = new List<VertexData>();
            for (int i = 0; i < this.VertexList.Length; i++)
            {
                // The selected index is used directly as a position in PMX.Vertex and is kept in
                // the row's Index so that later selections map back to the same vertex.
                PMVertex.Add(new VertexData(this.VertexList[i], PMX.Vertex[this.VertexList[i]]));
            }

            // Assigning a new list replaces all rows; an empty host selection gives an empty grid.
            this.ViewVertexList.DataSource = PMVertex;
            this.ViewVertexList.Columns["Index"].ReadOnly = true;
            this.ViewVertexList.Columns["Sum"].ReadOnly = true;
            this.ViewVertexList.Columns["SDEF"].ReadOnly = true;
            this.ViewVertexList.Columns["QDEF"].ReadOnly = true;
            this.ViewVertexList.Columns["BDEF1"].ReadOnly = true;
            this.ViewVertexList.Columns["BDEF2"].ReadOnly = true;
            this.ViewVertexList.Columns["BDEF4"].ReadOnly = true;

            // The flag, index and sum columns keep their default sort mode; every other column is
            // set to Automatic.
            for (int i = 0; i < this.ViewVertexList.Columns.Count; i++)
            {
                if (this.ViewVertexList.Columns[i].Name != "Index"
                    && this.ViewVertexList.Columns[i].Name != "SDEF"
                    && this.ViewVertexList.Columns[i].Name != "QDEF"
                    && this.ViewVertexList.Columns[i].Name != "BDEF1"
                    && this.ViewVertexList.Columns[i].Name != "BDEF2"
                    && this.ViewVertexList.Columns[i].Name != "BDEF4"
                    && this.ViewVertexList.Columns[i].Name != "Sum"
                    )
                {
                    this.ViewVertexList.Columns[i].SortMode = DataGridViewColumnSortMode.Automatic;
                }
            }

            // The first matching test picks the color: pink if the weight sum is not 1 to six
            // decimals, then gray for SDEF, green for QDEF, white smoke for BDEF2 and gold for
            // BDEF4, while BDEF1 rows keep the default style. For example, a sum of 0.9999996
            // rounds to 1.000000 and passes, but 0.99 turns pink.
            for (int i = 0; i < this.ViewVertexList.RowCount; i++)
            {
                if (!this.EqualFloat((float)this.ViewVertexList.Rows[i].Cells["Sum"].Value, 1.0f, 6))
                {
                    this.ViewVertexList.Rows[i].DefaultCellStyle.BackColor = Color.LightPink;
                }
                else if ((bool)this.ViewVertexList.Rows[i].Cells["SDEF"].Value)
                {
                    this.ViewVertexList.Rows[i].DefaultCellStyle.BackColor = Color.LightGray;
                }
                else if ((bool)this.ViewVertexList.Rows[i].Cells["QDEF"].Value)
                {
                    this.ViewVertexList.Rows[i].DefaultCellStyle.BackColor = Color.LightGreen;
                }
                else if ((bool)this.ViewVertexList.Rows[i].Cells["BDEF2"].Value)
                {
                    this.ViewVertexList.Rows[i].DefaultCellStyle.BackColor = Color.WhiteSmoke;
                }
                else if ((bool)this.ViewVertexList.Rows[i].Cells["BDEF4"].Value)
                {
                    this.ViewVertexList.Rows[i].DefaultCellStyle.BackColor = Color.Gold;
                }
            }
        }

        #region Float Math Function
        /// <summary>
        /// Both values are widened to double and rounded to the given number of decimal places
        /// before the exact comparison. With the default of seven digits, 0.75 and 1.0 differ,
        /// which lets UpdateOpacity tell its two states apart.
        /// </summary>
        private bool EqualFloat(float Base, float Target, int digits = 7)
        {
            double Equal = Math.Round(Base, digits);
            double TargetEqual = Math.Round(Target, digits);

            if (Equal == TargetEqual)
                return true;
            else
                return false;
        }
        #endregion

        #region Button Event
        private void GetSelectedVertexs_Click(object sender, EventArgs e)
        {
            this.ExecUpdateVertexList();
        }

        /// <summary>
        /// Toggles between fully opaque and 75 percent opacity, comparing with rounding rather than
        /// exactly.
        /// </summary>
        private void UpdateOpacity_Click(object sender, EventArgs e)
        {
            if (this.EqualFloat((float)this.Opacity, 1.0f))
                this.Opacity = 0.75f;
            else
                this.Opacity = 1.0f;
        }

        /// <summary>
        /// Turns column auto-sizing off, so widths stay as they are; View2 sizes columns to their
        /// headers and View3 stretches them to fill the grid, and all three turn row auto-sizing
        /// off.
        /// </summary>
        private void ChangeView1_Click(object sender, EventArgs e)
        {
            this.ViewVertexList.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            this.ViewVertexList.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
        }

        private void ChangeView2_Click(object sender, EventArgs e)
        {
            this.ViewVertexList.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.ColumnHeader;
            this.ViewVertexList.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
        }

        private void ChangeView3_Click(object sender, EventArgs e)
        {
            this.ViewVertexList.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.ViewVertexList.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
        }
        #endregion

        #region DataGridView Event
        /// <summary>
        /// Every selected row is collected, not only the entered one, so a multi-row selection is
        /// sent to the host as a group and the view is redrawn. With no selected rows, the host
        /// selection is left as it was.
        /// </summary>
        private void ViewVertexList_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            List<int> SelectIndex = new List<int>();

            for (int i = 0; i < this.ViewVertexList.RowCount; i++)
            {
                if (this.ViewVertexList.Rows[i].Selected)
                {
                    SelectIndex.Add((int)this.ViewVertexList.Rows[i].Cells["Index"].Value);
                }
            }

            if (SelectIndex.Count() > 0)
            {
                this.connect.View.PMDView.SetSelectedVertexIndices(SelectIndex.ToArray());
                this.connect.View.PMDView.UpdateView();
            }
        }

        private void ViewVertexList_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Negative indices mean a header cell was clicked, and those are ignored.
            if (e.ColumnIndex >= 0 && e.RowIndex >= 0)
            {
                this.ViewVertexList.CurrentCell = this.ViewVertexList[e.ColumnIndex, e.RowIndex];
                // The Index cell, not e.RowIndex, identifies the vertex, because row positions
                // differ from model indices.
                int[] SelectIndex = { (int)this.ViewVertexList.Rows[e.RowIndex].Cells["Index"].Value };

                if (SelectIndex.Count() > 0)
                {
                    this.connect.View.PMDView.SetSelectedVertexIndices(SelectIndex.ToArray());
                    this.connect.View.PMDView.UpdateView();

                    // Narrows the grid selection to match the host: every row is deselected, then
                    // rows whose Index equals the chosen vertex are selected again.
                    for (int i = 0; i < this.ViewVertexList.Rows.Count; i++)
                    {
                        this.ViewVertexList.Rows[i].Selected = false;
                        for (int j = 0; j < SelectIndex.Count(); j++)
                        {
                            if (SelectIndex[j] == (int)this.ViewVertexList.Rows[i].Cells["Index"].Value)
                            {
                                this.ViewVertexList.Rows[i].Selected = true;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        private void UpdateTopMost_Click(object sender, EventArgs e)
        {
            // The designer starts the form on top, so the first click turns that off.
            this.TopMost = !this.TopMost;
        }

        private void ViewVertexList_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
        }

        #region Sorting Column
        private void SortRows(DataGridViewColumn Column)
        {
        }
        #endregion
    }
}
