/*
 * Shows every material of the host editor's current model in an editable grid and keeps the grid,
 * the model and the editor in step. SetHostArgs stores the plugin arguments; on Load and on the
 * refresh button, InitializeValue reads the host, connector and current model into shared fields,
 * and ExecUpdateMaterialList rebuilds the grid from one MaterialData snapshot per material.
 * Edited, pasted or cleared cells go through UpdateValue, which writes into the shared model,
 * pushes it back through the connector and refreshes the editor's list and view. The selection
 * buttons compare materials and mark the matches both in the grid and in the editor, while row and
 * double-click events forward chosen material indices. Closing by the user only hides the form, so
 * the instance and its fields survive for the next showing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace ViewMaterialList
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Set only by SetHostArgs; InitializeValue reads Host from it, so it must be set before
        /// the form is first shown and Load runs.
        /// </summary>
        PEPlugin.IPERunArgs args;
        /// <summary>
        /// This field, connect and PMX are filled together by InitializeValue and shared by every
        /// handler; PMX is the model object that UpdateValue writes into and then passes to
        /// connect.Pmx.Update.
        /// </summary>
        PEPlugin.IPEPluginHost host;
        PEPlugin.IPEConnector connect;
        PEPlugin.Pmx.IPXPmx PMX;
        /// <summary>
        /// Only stores the arguments; nothing is read from them until Load or the refresh button
        /// calls InitializeValue.
        /// </summary>
        public void SetHostArgs(PEPlugin.IPERunArgs args)
        {
            this.args = args;
        }

        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A close started by the user is cancelled and the form is hidden instead, so the shared
        /// fields and grid stay alive for the next time it is shown; other close reasons let the
        /// form close normally.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Visible = false;
            }
        }

        /// <summary>
        /// Re-reads the model from the connector on every call, so the refresh button picks up
        /// changes made in the editor since the last load. Must run before ExecUpdateMaterialList,
        /// which reads PMX.
        /// </summary>
        private void InitializeValue()
        {
            host = args.Host;
            connect = host.Connector;
            PMX = connect.Pmx.GetCurrentState();
        }

        /// <summary>
        /// Rebuilds the grid from scratch: each material becomes a MaterialData whose Index is its
        /// position in PMX.Material, and binding a BindingList makes the grid generate one column
        /// per public property, named after that property. Those names are what UpdateValue and the
        /// selection code look up.
        /// </summary>
        private void ExecUpdateMaterialList()
        {
            List<MaterialData> _MaterialList = new List<MaterialData>();
            for (int i = 0; i < PMX.Material.Count(); i++)
            {
                _MaterialList.Add(new MaterialData(i, PMX.Material[i]));
            }
            // Setting a new DataSource replaces the previous columns, which is why the combo
            // columns below are recreated on every refresh.
            MaterialList.DataSource = new BindingList<MaterialData>(_MaterialList);
            // Index and FaceCount are the only read-only columns; UpdateValue checks ReadOnly and
            // does nothing for them, so they cannot be written back to the model.
            this.MaterialList.Columns["Index"].ReadOnly = true;
            this.MaterialList.Columns["FaceCount"].ReadOnly = true;
            DataGridViewComboBoxColumn _PrimitiveMode = new DataGridViewComboBoxColumn();
            _PrimitiveMode.Items.Add((PEPlugin.Pmx.PrimitiveType)2);
            _PrimitiveMode.Items.Add((PEPlugin.Pmx.PrimitiveType)1);
            _PrimitiveMode.Items.Add((PEPlugin.Pmx.PrimitiveType)0);
            _PrimitiveMode.DataPropertyName = "PrimitiveMode";
            // Inserting at the old column's Index puts the combo where the text column was; the
            // old column is then shifted one place right and removed by name.
            MaterialList.Columns.Insert(this.MaterialList.Columns["PrimitiveMode"].Index, _PrimitiveMode);
            this.MaterialList.Columns.Remove("PrimitiveMode");
            _PrimitiveMode.Name = "PrimitiveMode";
            // Same replacement as above for SphereMode, with four enum items instead of three.
            DataGridViewComboBoxColumn _SphereMode = new DataGridViewComboBoxColumn();
            _SphereMode.Items.Add((PEPlugin.Pmx.SphereType)2);
            _SphereMode.Items.Add((PEPlugin.Pmx.SphereType)1);
            _SphereMode.Items.Add((PEPlugin.Pmx.SphereType)0);
            _SphereMode.Items.Add((PEPlugin.Pmx.SphereType)3);
            _SphereMode.DataPropertyName = "SphereMode";
            MaterialList.Columns.Insert(this.MaterialList.Columns["SphereMode"].Index, _SphereMode);
            this.MaterialList.Columns.Remove("SphereMode");
            _SphereMode.Name = "SphereMode";
        }
       
        /// <summary>
        /// Same sequence as Load: re-fetch the model, then rebuild the grid.
        /// </summary>
        private void UpdateMaterilaList_Click(object sender, EventArgs e)
        {
            InitializeValue();
            ExecUpdateMaterialList();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            InitializeValue();
            ExecUpdateMaterialList();
        }

        /// <summary>
        /// Collects the Index cell of every selected row and sends them to the editor as its
        /// material selection. With no row selected the list is empty and the editor's selection is
        /// left as it was.
        /// </summary>
        private void MaterialList_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            List<int> _targetIndexList = new List<int>();
            for (int i = 0; i < MaterialList.RowCount; i++)
            {
                if (this.MaterialList.Rows[i].Selected)
                {
                    _targetIndexList.Add((int)this.MaterialList.Rows[i].Cells["Index"].Value);
                }
            }
            if (_targetIndexList.Count() > 0)
            {
                this.connect.Form.SetSelectedMaterialIndices(_targetIndexList.ToArray());
            }
        }

        private void MaterialList_Click(object sender, EventArgs e)
        {

        }

        private void MaterialList_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {

        }

        /// <summary>
        /// Only a right-button double-click on a real cell is handled; header cells have a row or
        /// column index of -1 and are skipped. It moves the current cell there and selects that one
        /// material in the editor, without changing the grid's row selection.
        /// </summary>
        private void MaterialList_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && e.ColumnIndex >= 0 && e.RowIndex >= 0)
            {
                this.MaterialList.CurrentCell = this.MaterialList[e.ColumnIndex, e.RowIndex];

                int[] materialIndex = { (int)this.MaterialList.Rows[e.RowIndex].Cells["Index"].Value };
                this.connect.Form.SetSelectedMaterialIndices(materialIndex.ToArray());
            }

        }

        /// <summary>
        /// Takes the material behind the current row (by its Index cell, not its row position) and
        /// collects the indices of all materials that SameMaterial judges equal to it. The current
        /// material is compared with itself too, so the list normally holds at least its own index.
        /// </summary>
        private void SelectSameMaterials_Click(object sender, EventArgs e)
        {
            int targetIndex = (int)this.MaterialList.Rows[MaterialList.CurrentRow.Index].Cells["Index"].Value;
            var _currentMaterial = PMX.Material[targetIndex];

            var _matchedList = new List<int>();
            for (int i = 0; i < PMX.Material.Count(); i++)
            {
                if (SameMaterial(_currentMaterial, PMX.Material[i]))
                {
                    _matchedList.Add(i);
                }
            }
            if (_matchedList.Count() > 0)
            {
                // The editor receives the model indices directly; the grid is then updated to
                // match.
                this.connect.Form.SetSelectedMaterialIndices(_matchedList.ToArray());

                // Each row is first deselected and then reselected if its Index cell is among the
                // matches, so afterwards exactly the matching rows are selected in the grid.
                for (int j = 0; j < this.MaterialList.Rows.Count; j++)
                {
                    this.MaterialList.Rows[j].Selected = false;
                    for (int i = 0; i < _matchedList.Count(); i++)
                    {
                        if (_matchedList[i] == (int)this.MaterialList.Rows[j].Cells["Index"].Value)
                        {
                            this.MaterialList.Rows[j].Selected = true;
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show("同一材質とみなされるものは存在しませんでした。");
            }
        }
        /// <summary>
        /// Compares only R, G and B, each rounded to digits places through EqualFloat; there is no
        /// alpha in this vector type.
        /// </summary>
        private bool EqualV3(PEPlugin.SDX.V3 Base, PEPlugin.SDX.V3 Target, int digits = 7)
        {
            if (EqualFloat(Base.R, Target.R, digits) && EqualFloat(Base.G, Target.G, digits) && EqualFloat(Base.B, Target.B, digits))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Like EqualV3 but also compares A.
        /// </summary>
        private bool EqualV4(PEPlugin.SDX.V4 Base, PEPlugin.SDX.V4 Target, int digits = 7)
        {
            if (EqualFloat(Base.R, Target.R, digits) && EqualFloat(Base.G, Target.G, digits) && EqualFloat(Base.B, Target.B, digits) && EqualFloat(Base.A, Target.A, digits))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rounds both values, widened to double, to digits decimal places and compares the
        /// results. With the default 7, 0.12345671 and 0.12345674 both round to 0.1234567 and count
        /// as equal, while 0.12345674 and 0.12345676 round to 0.1234567 and 0.1234568 and do not,
        /// even though they are closer to each other than the first pair.
        /// </summary>
        private bool EqualFloat(float Base, float Target, int digits = 7)
        {
            if (Math.Round((double)Base, digits) == Math.Round((double)Target, digits))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Exact, case-sensitive string comparison of the texture names, so "a.png" and "A.png"
        /// differ; SameSphere and SameToon work the same way on their own fields.
        /// </summary>
        private bool SameTex(PEPlugin.Pmx.IPXMaterial Base, PEPlugin.Pmx.IPXMaterial Target)
        {
            if (Base.Tex == Target.Tex)
            {
                return true;
            }
            return false;
        }

        private bool SameSphere(PEPlugin.Pmx.IPXMaterial Base, PEPlugin.Pmx.IPXMaterial Target)
        {
            if (Base.Sphere == Target.Sphere)
            {
                return true;
            }
            return false;
        }

        private bool SameToon(PEPlugin.Pmx.IPXMaterial Base, PEPlugin.Pmx.IPXMaterial Target)
        {
            if (Base.Toon == Target.Toon)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Colours and the edge size and power are compared after rounding to 7 decimal places;
        /// flags, enums and the texture, sphere and toon names must match exactly. Names, memo and
        /// face count are not part of the comparison, so materials differing only in those count as
        /// the same.
        /// </summary>
        private bool SameMaterial(PEPlugin.Pmx.IPXMaterial BaseMaterial, PEPlugin.Pmx.IPXMaterial TargetMaterial)
        {
            if (EqualV3(BaseMaterial.Ambient, TargetMaterial.Ambient) &&
            EqualV4(BaseMaterial.Diffuse, TargetMaterial.Diffuse) &&
            EqualV4(BaseMaterial.EdgeColor, TargetMaterial.EdgeColor) &&
            EqualV3(BaseMaterial.Specular, TargetMaterial.Specular) &&
            BaseMaterial.BothDraw == TargetMaterial.BothDraw &&
            BaseMaterial.Edge == TargetMaterial.Edge &&
            EqualFloat(BaseMaterial.EdgeSize, TargetMaterial.EdgeSize) &&
            EqualFloat(BaseMaterial.Power, TargetMaterial.Power) &&
            BaseMaterial.PrimitiveType == TargetMaterial.PrimitiveType &&
            BaseMaterial.SelfShadow == TargetMaterial.SelfShadow &&
            BaseMaterial.SelfShadowMap == TargetMaterial.SelfShadowMap &&
            BaseMaterial.Shadow == TargetMaterial.Shadow &&
            BaseMaterial.Sphere == TargetMaterial.Sphere &&
            BaseMaterial.SphereMode == TargetMaterial.SphereMode &&
            BaseMaterial.Tex == TargetMaterial.Tex &&
            BaseMaterial.Toon == TargetMaterial.Toon &&
            BaseMaterial.VertexColor == TargetMaterial.VertexColor)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// All three view buttons keep row sizing off and differ only in column sizing: None leaves
        /// column widths as they are, ColumnHeader sizes each column to its header text, and Fill
        /// stretches the columns to fill the grid's width.
        /// </summary>
        private void ChangeView1_Click(object sender, EventArgs e)
        {
            MaterialList.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            MaterialList.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
        }

        private void ChangeView2_Click(object sender, EventArgs e)
        {
            MaterialList.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.ColumnHeader;
            MaterialList.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
        }

        private void ChangeView3_Click(object sender, EventArgs e)
        {
            MaterialList.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            MaterialList.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
        }

        /// <summary>
        /// Same flow as SelectSameMaterials but matching on Tex alone. When nothing matches, no
        /// message is shown and both selections are left unchanged.
        /// </summary>
        private void SelectSameTexs_Click(object sender, EventArgs e)
        {
            int targetIndex = (int)this.MaterialList.Rows[MaterialList.CurrentRow.Index].Cells["Index"].Value;
            var _currentMaterial = PMX.Material[targetIndex];

            var _matchedList = new List<int>();
            for (int i = 0; i < PMX.Material.Count(); i++)
            {
                if (SameTex(_currentMaterial, PMX.Material[i]))
                {
                    _matchedList.Add(i);
                }
            }
            if (_matchedList.Count() > 0)
            {
                this.connect.Form.SetSelectedMaterialIndices(_matchedList.ToArray());

                for (int j = 0; j < this.MaterialList.Rows.Count; j++)
                {
                    this.MaterialList.Rows[j].Selected = false;
                    for (int i = 0; i < _matchedList.Count(); i++)
                    {
                        if (_matchedList[i] == (int)this.MaterialList.Rows[j].Cells["Index"].Value)
                        {
                            this.MaterialList.Rows[j].Selected = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as SelectSameTexs, matching on the Sphere name only.
        /// </summary>
        private void SelectSameSphs_Click(object sender, EventArgs e)
        {
            int targetIndex = (int)this.MaterialList.Rows[MaterialList.CurrentRow.Index].Cells["Index"].Value;
            var _currentMaterial = PMX.Material[targetIndex];
            var _matchedList = new List<int>();
            for (int i = 0; i < PMX.Material.Count(); i++)
            {
                if (SameSphere(_currentMaterial, PMX.Material[i]))
                {
                    _matchedList.Add(i);
                }
            }
            if (_matchedList.Count() > 0)
            {
                this.connect.Form.SetSelectedMaterialIndices(_matchedList.ToArray());

                for (int j = 0; j < this.MaterialList.Rows.Count; j++)
                {
                    this.MaterialList.Rows[j].Selected = false;
                    for (int i = 0; i < _matchedList.Count(); i++)
                    {
                        if (_matchedList[i] == (int)this.MaterialList.Rows[j].Cells["Index"].Value)
                        {
                            this.MaterialList.Rows[j].Selected = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as SelectSameTexs, matching on the Toon name only.
        /// </summary>
        private void SelectSameToons_Click(object sender, EventArgs e)
        {
            int targetIndex = (int)this.MaterialList.Rows[MaterialList.CurrentRow.Index].Cells["Index"].Value;
            var _currentMaterial = PMX.Material[targetIndex];

            var _matchedList = new List<int>();
            for (int i = 0; i < PMX.Material.Count(); i++)
            {
                if (SameToon(_currentMaterial, PMX.Material[i]))
                {
                    _matchedList.Add(i);
                }
            }
            if (_matchedList.Count() > 0)
            {
                this.connect.Form.SetSelectedMaterialIndices(_matchedList.ToArray());
                for (int j = 0; j < this.MaterialList.Rows.Count; j++)
                {
                    this.MaterialList.Rows[j].Selected = false;
                    for (int i = 0; i < _matchedList.Count(); i++)
                    {
                        if (_matchedList[i] == (int)this.MaterialList.Rows[j].Cells["Index"].Value)
                        {
                            this.MaterialList.Rows[j].Selected = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Double-clicking any real cell selects one material. The row's position in the grid, not
        /// its Index cell, is what is sent to the editor and compared against the Index cells
        /// below; the two agree while the rows stay in the order ExecUpdateMaterialList created
        /// them.
        /// </summary>
        private void MaterialList_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex >= 0 && e.RowIndex >= 0)
            {
                this.MaterialList.CurrentCell = this.MaterialList[e.ColumnIndex, e.RowIndex];

                int[] _targetIndexList = new[] { e.RowIndex };
                // The array always has one element, so this test always passes.
                if (_targetIndexList.Count() > 0)
                {
                    this.connect.Form.SetSelectedMaterialIndices(_targetIndexList.ToArray());
                    for (int j = 0; j < this.MaterialList.Rows.Count; j++)
                    {
                        this.MaterialList.Rows[j].Selected = false;
                        for (int i = 0; i < _targetIndexList.Count(); i++)
                        {
                            if (_targetIndexList[i] == (int)this.MaterialList.Rows[j].Cells["Index"].Value)
                            {
                                this.MaterialList.Rows[j].Selected = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Toggles whether the form stays above other windows; each click flips the current state.
        /// </summary>
        private void UpdateTopMost_Click(object sender, EventArgs e)
        {
            this.TopMost = !this.TopMost;
        }

        /// <summary>
        /// Fires after the grid has stored an edited value in the bound MaterialData, so the value
        /// passed on is already of the column's type. Any exception from UpdateValue, such as a
        /// failed cast, is shown as a warning instead of propagating into the grid.
        /// </summary>
        private void MaterialList_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                UpdateValue(MaterialList[e.ColumnIndex, e.RowIndex].Value, e.ColumnIndex, e.RowIndex);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Writes one cell value into the model material identified by the row's Index cell.
        /// Read-only columns, meaning Index and FaceCount, are skipped entirely, including the host
        /// refresh. A null value becomes the type's default: "" for strings, 0 for floats, false
        /// for flags, and enum value 0. The casts assume the value already has the column's type;
        /// CellPaste converts pasted text to that type before calling this.
        /// </summary>
        private void UpdateValue(object val, int ColumnIndex, int RowIndex)
        {
            // The model index comes from the row's Index cell, so the write reaches the right
            // material even when the row's position differs from it.
            string _columnName = MaterialList.Columns[ColumnIndex].Name;
            int _rowIndex = (int)MaterialList.Rows[RowIndex].Cells["Index"].Value;
            // Each branch below tests a distinct column name, so at most one runs per call. A
            // column name not listed here writes nothing, but the host refresh at the end still
            // runs.
            if (!MaterialList.Columns[ColumnIndex].ReadOnly)
            {
                if (_columnName == "Name")
                {
                    if (val == null)
                    {
                        val = "";
                    }
                    // Only PMX is written here. When called from an edit the grid has already
                    // stored the value in the bound MaterialData; paste and clear do not change
                    // the bound row, so those cells keep showing their old values until the list
                    // is rebuilt.
                    PMX.Material[_rowIndex].Name = (string)val;
                }
                if (_columnName == "NameE")
                {
                    if (val == null)
                    {
                        val = "";
                    }
                    PMX.Material[_rowIndex].NameE = (string)val;
                }
                if (_columnName == "DiffuseR")
                {
                    if (val == null)
                    {
                        val = (float)0;
                    }
                    // The colour channels are assigned one at a time through the Diffuse,
                    // Specular, Ambient and EdgeColor properties of the model material.
                    PMX.Material[_rowIndex].Diffuse.R = (float)val;
                }
                if (_columnName == "DiffuseG")
                {
                    if (val == null)
                    {
                        val = (float)0;
                    }
                    PMX.Material[_rowIndex].Diffuse.G = (float)val;
                }
                if (_columnName == "DiffuseB")
                {
                    if (val == null)
                    {
                        val = (float)0;
                    }
                    PMX.Material[_rowIndex].Diffuse.B = (float)val;
                }
                if (_columnName == "DiffuseA")
                {
                    if (val == null)
                    {
                        val = (float)0;
                    }
                    PMX.Material[_rowIndex].Diffuse.A = (float)val;
                }
                if (_columnName == "SpecularR")
                {
                    if (val == null)
                    {
                        val = (float)0;
                    }
                    PMX.Material[_rowIndex].Specular.R = (float)val;
                }
                if (_columnName == "SpecularG")
                {
                    if (val == null)
                    {
                        val = (float)0;
                    }
                    PMX.Material[_rowIndex].Specular.G = (float)val;
                }
                if (_columnName == "SpecularB")
                {
                    if (val == null)
                    {
                        val = (float)0;
                    }
                    PMX.Material[_rowIndex].Specular.B = (float)val;
                }
                if (_columnName == "Power")
                {
                    if (val == null)
                    {
                        val = (float)0;
                    }
                    PMX.Material[_rowIndex].Power = (float)val;
                }
                if (_columnName == "AmbientR")
                {
                    if (val == null)
                    {
                        val = (float)0;
                    }
                    PMX.Material[_rowIndex].Ambient.R = (float)val;
                }
                if (_columnName == "AmbientG")
                {
                    if (val == null)
                    {
                        val = (float)0;
                    }
                    PMX.Material[_rowIndex].Ambient.G = (float)val;
                }
                if (_columnName == "AmbientB")
                {
                    if (val == null)
                    {
                        val = (float)0;
                    }
                    PMX.Material[_rowIndex].Ambient.B = (float)val;
                }
                if (_columnName == "BothDraw")
                {
                    if (val == null)
                    {
                        val = (bool)false;
                    }
                    PMX.Material[_rowIndex].BothDraw = (bool)val;
                }
                if (_columnName == "Shadow")
                {
                    if (val == null)
                    {
                        val = (bool)false;
                    }
                    PMX.Material[_rowIndex].Shadow = (bool)val;
                }
                if (_columnName == "PrimitiveMode")
                {
                    if (val == null)
                    {
                        val = (PEPlugin.Pmx.PrimitiveType)0;
                    }
                    PMX.Material[_rowIndex].PrimitiveType = (PEPlugin.Pmx.PrimitiveType)val;

                }
                if (_columnName == "SelfShadowMap")
                {
                    if (val == null)
                    {
                        val = (bool)false;
                    }
                    PMX.Material[_rowIndex].SelfShadowMap = (bool)val;
                }
                if (_columnName == "SelfShadow")
                {
                    if (val == null)
                    {
                        val = (bool)false;
                    }
                    PMX.Material[_rowIndex].SelfShadow = (bool)val;
                }
                if (_columnName == "VertexColor")
                {
                    if (val == null)
                    {
                        val = (bool)false;
                    }
                    PMX.Material[_rowIndex].VertexColor = (bool)val;
                }
                if (_columnName == "Edge")
                {
                    if (val == null)
                    {
                        val = (bool)false;
                    }
                    PMX.Material[_rowIndex].Edge = (bool)val;
                }
                if (_columnName == "EdgeSize")
                {
                    if (val == null)
                    {
                        val = (float)0;
                    }
                    PMX.Material[_rowIndex].EdgeSize = (float)val;
                }
                if (_columnName == "EdgeColorR")
                {
                    if (val == null)
                    {
                        val = (float)0;
                    }
                    PMX.Material[_rowIndex].EdgeColor.R = (float)val;
                }
                if (_columnName == "EdgeColorG")
                {
                    if (val == null)
                    {
                        val = (float)0;
                    }
                    PMX.Material[_rowIndex].EdgeColor.G = (float)val;
                }
                if (_columnName == "EdgeColorB")
                {
                    if (val == null)
                    {
                        val = (float)0;
                    }
                    PMX.Material[_rowIndex].EdgeColor.B = (float)val;
                }
                if (_columnName == "EdgeColorA")
                {
                    if (val == null)
                    {
                        val = (float)0;
                    }
                    PMX.Material[_rowIndex].EdgeColor.A = (float)val;
                }
                if (_columnName == "Tex")
                {
                    if (val == null)
                    {
                        val = "";
                    }
                    // The checked path joins the model file's folder and the Tex value currently
                    // stored, before the new value is assigned. For a model at dir\model.pmx and a
                    // stored Tex of tex\a.png, the file looked for is dir\tex\a.png.
                    string texPath = Path.GetDirectoryName(PMX.FilePath) + @"\" + PMX.Material[_rowIndex].Tex;
                    // An empty stored name skips the check. A missing file only produces a
                    // message; the new value is written regardless.
                    if ((PMX.Material[_rowIndex].Tex.Length > 0) && (!File.Exists(texPath)))
                    {
                        MessageBox.Show(texPath + " は存在しません。");
                    }
                    // ToString rather than a cast, so a non-string value such as a pasted number
                    // is stored as its text.
                    PMX.Material[_rowIndex].Tex = val.ToString();
                }
                if (_columnName == "Toon")
                {
                    if (val == null)
                    {
                        val = "";
                    }
                    // Same check as Tex, built from the Toon value stored before this write.
                    string texPath = Path.GetDirectoryName(PMX.FilePath) + @"\" + PMX.Material[_rowIndex].Toon;
                    if ((PMX.Material[_rowIndex].Toon.Length > 0) && (!File.Exists(texPath)))
                    {
                        MessageBox.Show(texPath + " は存在しません。");
                    }
                    PMX.Material[_rowIndex].Toon = val.ToString();
                }
                if (_columnName == "Sphere")
                {
                    if (val == null)
                    {
                        val = "";
                    }
                    // The existence check and warning refer to the previous sphere path, as for
                    // Tex and Toon. The new value is always written.
                    string texPath = Path.GetDirectoryName(PMX.FilePath) + @"\" + PMX.Material[_rowIndex].Sphere;
                    if ((PMX.Material[_rowIndex].Sphere.Length > 0))
                    {
                        if ((!File.Exists(texPath)))
                        {
                            MessageBox.Show(texPath + " は存在しません。");
                        }
                    }
                    PMX.Material[_rowIndex].Sphere = val.ToString();
                }
                if (_columnName == "SphereMode")
                {
                    if (val == null)
                    {
                        val = (PEPlugin.Pmx.SphereType)0;
                    }
                    PMX.Material[_rowIndex].SphereMode = (PEPlugin.Pmx.SphereType)val;

                }
                if (_columnName == "Memo")
                {
                    if (val == null)
                    {
                        val = "";
                    }
                    PMX.Material[_rowIndex].Memo = (string)val;
                }
                // Once a value is written, the changed model is pushed back to the editor, its
                // list is refreshed, and the 3D view's model and display are updated, in that
                // order. Finally the edited row's material is selected in the editor.
                connect.Pmx.Update(PMX);
                connect.Form.UpdateList((PEPlugin.Pmd.UpdateObject)1);
                connect.View.PMDView.UpdateModel();
                connect.View.PMDView.UpdateView();
                this.connect.Form.SetSelectedMaterialIndices(new int[] { (int)MaterialList["Index", RowIndex].Value });
            }
        }

        /// <summary>
        /// Raised when the grid cannot store or show a value, for instance text that does not parse
        /// as a float. The message is shown and CancelEdit drops the pending edit, so the cell
        /// returns to its previous value and CellValueChanged does not fire for it.
        /// </summary>
        private void MaterialList_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show("入力できない値です。");
            MaterialList.CancelEdit();
        }


        class MaterialData : ICloneable
        {
            /// <summary>
            /// Backing fields for the properties below; each property only reads or writes its
            /// field, with no checks or change notification.
            /// </summary>
            private int _Index;
            private string _Name;
            private string _NameE;
            private float _DiffuseR;
            private float _DiffuseG;
            private float _DiffuseB;
            private float _DiffuseA;
            private float _SpecularR;
            private float _SpecularG;
            private float _SpecularB;
            private float _AmbientR;
            private float _AmbientG;
            private float _AmbientB;
            private float _Power;
            private bool _BothDraw;
            private bool _Shadow;
            private bool _SelfShadowMap;
            private bool _SelfShadow;
            private bool _VertexColor;
            private PEPlugin.Pmx.PrimitiveType _PrimitiveMode;
            private bool _Edge;
            private float _EdgeColorR;
            private float _EdgeColorG;
            private float _EdgeColorB;
            private float _EdgeColorA;
            private float _EdgeSize;
            private string _Tex;
            private string _Sphere;
            private PEPlugin.Pmx.SphereType _SphereMode;
            private string _Toon;
            private string _Memo;
            private int _FaceCount;

            /// <summary>
            /// Copies the material's values at construction time. Index is the material's position
            /// in the model, and FaceCount is the number of entries in its Faces collection.
            /// </summary>
            public MaterialData(int Index, PEPlugin.Pmx.IPXMaterial Material)
            {
                this.Index = Index;
                this.Name = Material.Name;
                this.NameE = Material.NameE;
                this.DiffuseR = Material.Diffuse.R;
                this.DiffuseG = Material.Diffuse.G;
                this.DiffuseB = Material.Diffuse.B;
                this.DiffuseA = Material.Diffuse.A;
                this.SpecularR = Material.Specular.R;
                this.SpecularG = Material.Specular.G;
                this.SpecularB = Material.Specular.B;
                this.AmbientR = Material.Ambient.R;
                this.AmbientG = Material.Ambient.G;
                this.AmbientB = Material.Ambient.B;
                this.Power = Material.Power;
                this.BothDraw = Material.BothDraw;
                this.Shadow = Material.Shadow;
                this.SelfShadowMap = Material.SelfShadowMap;
                this.SelfShadow = Material.SelfShadow;
                this.VertexColor = Material.VertexColor;
                this.PrimitiveMode = Material.PrimitiveType;
                this.Edge = Material.Edge;
                this.EdgeColorR = Material.EdgeColor.R;
                this.EdgeColorG = Material.EdgeColor.G;
                this.EdgeColorB = Material.EdgeColor.B;
                this.EdgeColorA = Material.EdgeColor.A;
                this.EdgeSize = Material.EdgeSize;
                this.Tex = Material.Tex;
                this.Sphere = Material.Sphere;
                this.SphereMode = Material.SphereMode;
                this.Toon = Material.Toon;
                this.Memo = Material.Memo;
                this.FaceCount = Material.Faces.Count;
            }

            #region ICloneable メンバ

            /// <summary>
            /// Returns a shallow copy; every field is a value type or a string, so the copy shares
            /// nothing that can be changed in place.
            /// </summary>
            public object Clone()
            {
                return this.MemberwiseClone();
            }


            #endregion

            public int Index
            {
                get
                {
                    return this._Index;
                }
                set
                {
                    _Index = value;
                }
            }

            public string Name
            {
                get
                {
                    return this._Name;
                }
                set
                {
                    _Name = value;
                }
            }
            public string NameE
            {
                get
                {
                    return this._NameE;
                }
                set
                {
                    _NameE = value;
                }
            }
            public float DiffuseR
            {
                get
                {
                    return this._DiffuseR;
                }
                set
                {
                    _DiffuseR = value;
                }
            }
            public float DiffuseG
            {
                get
                {
                    return this._DiffuseG;
                }
                set
                {
                    _DiffuseG = value;
                }
            }
            public float DiffuseB
            {
                get
                {
                    return this._DiffuseB;
                }
                set
                {
                    _DiffuseB = value;
                }
            }
            public float DiffuseA
            {
                get
                {
                    return this._DiffuseA;
                }
                set
                {
                    _DiffuseA = value;
                }
            }
            public float SpecularR
            {
                get
                {
                    return this._SpecularR;
                }
                set
                {
                    _SpecularR = value;
                }
            }
            public float SpecularG
            {
                get
                {
                    return this._SpecularG;
                }
                set
                {
                    _SpecularG = value;
                }
            }
            public float SpecularB
            {
                get
                {
                    return this._SpecularB;
                }
                set
                {
                    _SpecularB = value;
                }
            }
            public float Power
            {
                get
                {
                    return this._Power;
                }
                set
                {
                    _Power = value;
                }
            }
            public float AmbientR
            {
                get
                {
                    return this._AmbientR;
                }
                set
                {
                    _AmbientR = value;
                }
            }
            public float AmbientG
            {
                get
                {
                    return this._AmbientG;
                }
                set
                {
                    _AmbientG = value;
                }
            }
            public float AmbientB
            {
                get
                {
                    return this._AmbientB;
                }
                set
                {
                    _AmbientB = value;
                }
            }
            public bool BothDraw
            {
                get
                {
                    return this._BothDraw;
                }
                set
                {
                    _BothDraw = value;
                }
            }
            public bool Shadow
            {
                get
                {
                    return this._Shadow;
                }
                set
                {
                    _Shadow = value;
                }
            }
            public PEPlugin.Pmx.PrimitiveType PrimitiveMode
            {
                get
                {
                    return this._PrimitiveMode;
                }
                set
                {
                    _PrimitiveMode = value;
                }
            }
            public bool SelfShadowMap
            {
                get
                {
                    return this._SelfShadowMap;
                }
                set
                {
                    _SelfShadowMap = value;
                }
            }
            public bool SelfShadow
            {
                get
                {
                    return this._SelfShadow;
                }
                set
                {
                    _SelfShadow = value;
                }
            }
            public bool VertexColor
            {
                get
                {
                    return this._VertexColor;
                }
                set
                {
                    _VertexColor = value;
                }
            }
            public bool Edge
            {
                get
                {
                    return this._Edge;
                }
                set
                {
                    _Edge = value;
                }
            }
            public float EdgeSize
            {
                get
                {
                    return this._EdgeSize;
                }
                set
                {
                    _EdgeSize = value;
                }
            }
            public float EdgeColorR
            {
                get
                {
                    return this._EdgeColorR;
                }
                set
                {
                    _EdgeColorR = value;
                }
            }
            public float EdgeColorG
            {
                get
                {
                    return this._EdgeColorG;
                }
                set
                {
                    _EdgeColorG = value;
                }
            }
            public float EdgeColorB
            {
                get
                {
                    return this._EdgeColorB;
                }
                set
                {
                    _EdgeColorB = value;
                }
            }
            public float EdgeColorA
            {
                get
                {
                    return this._EdgeColorA;
                }
                set
                {
                    _EdgeColorA = value;
                }
            }
            public string Tex
            {
                get
                {
                    return this._Tex;
                }
                set
                {
                    _Tex = value;
                }
            }
            public string Toon
            {
                get
                {
                    return this._Toon;
                }
                set
                {
                    _Toon = value;
                }
            }
            public string Sphere
            {
                get
                {
                    return this._Sphere;
                }
                set
                {
                    _Sphere = value;
                }
            }
            public PEPlugin.Pmx.SphereType SphereMode
            {
                get
                {
                    return this._SphereMode;
                }
                set
                {
                    _SphereMode = value;
                }
            }

            public string Memo
            {
                get
                {
                    return this._Memo;
                }
                set
                {
                    _Memo = value;
                }
            }
            public int FaceCount
            {
                get
                {
                    return this._FaceCount;
                }
                set
                {
                    _FaceCount = value;
                }
            }
        }

        /// <summary>
        /// Walks the grid row by row and, within each row, cell by cell, appending every selected
        /// cell's value followed by a line break. A null value contributes only the line break. The
        /// text is put on the clipboard and also shown in a message box.
        /// </summary>
        private void CellCopy_Click(object sender, EventArgs e)
        {
            var _copyText = "";
            for (int i = 0; i < this.MaterialList.RowCount; i++)
            {
                for (int j = 0; j < this.MaterialList.Rows[i].Cells.Count; j++)
                {

                    if (this.MaterialList.Rows[i].Cells[j].Selected)
                    {
                        _copyText += this.MaterialList.Rows[i].Cells[j].Value + Environment.NewLine;
                    }
                }
            }
            Clipboard.SetText(_copyText);
            MessageBox.Show(_copyText.ToString());
        }

        /// <summary>
        /// The whole clipboard text is written into every selected cell, converted to the type of
        /// the cell's current value. A cell whose conversion or write fails is skipped with a
        /// warning.
        /// </summary>
        private void CellPaste_Click(object sender, EventArgs e)
        {
            // Does nothing when the clipboard holds no text.
            if (Clipboard.ContainsText())
            {
                var _pasteText = Clipboard.GetText().ToString();
                for (int i = 0; i < this.MaterialList.RowCount; i++)
                {
                    for (int j = 0; j < this.MaterialList.Rows[i].Cells.Count; j++)
                    {
                        if (this.MaterialList.Rows[i].Cells[j].Selected)
                        {
                            try
                            {
                                object _current = this.MaterialList.Rows[i].Cells[j].Value;
                                object _value = _pasteText;
                                // A null or string cell receives the text unchanged. Any other
                                // value is converted through the converter of its own type: a
                                // float cell given "0.8" receives the float 0.8, and an enum cell
                                // receives the member whose name matches the text.
                                if (_current != null && !(_current is string))
                                {
                                    _value = TypeDescriptor.GetConverter(_current.GetType()).ConvertFromString(_pasteText);
                                }
                                // UpdateValue takes the column first and the row second, which is
                                // why j comes before i here.
                                UpdateValue(_value, j, i);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Passes null for every selected cell, which UpdateValue turns into that column's default
        /// value; selected Index and FaceCount cells are skipped because their columns are
        /// read-only. An exception here is not caught.
        /// </summary>
        private void CellClear_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < this.MaterialList.RowCount; i++)
            {
                for (int j = 0; j < this.MaterialList.Rows[i].Cells.Count; j++)
                {
                    if (this.MaterialList.Rows[i].Cells[j].Selected)
                    {
                        UpdateValue(null, j, i);
                    }
                }
            }

        }

        /// <summary>
        /// Switches between fully opaque and 0.75. EqualFloat compares at 7 decimal places, so an
        /// opacity of 1 becomes 0.75, while 0.75 or any other value becomes 1.
        /// </summary>
        private void UpdateOpacity_Click(object sender, EventArgs e)
        {
            if (EqualFloat((float)Opacity, (float)1) == true)
            {
                Opacity = 0.75;
            }
            else
            {
                Opacity = 1;
            }
        }


    }
}
