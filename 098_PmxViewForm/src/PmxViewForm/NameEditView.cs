/*
 * A Windows Forms window for bulk renaming one kind of PMX model element at a time, with a
 * Japanese name and an English name for each element. Choosing a kind in the combo box loads one
 * NameEditData row per element into a BindingList bound to the grid, and grid row i stands for
 * model list index i; every command relies on that match. Replace, dictionary lookup, copying
 * names from linked bones or bodies, paste and delete only change the pending EditName and
 * EditNameE values. UpdateName then records an undo step, writes the non-empty changed values into
 * the model, reloads the rows and raises NameUpdated. UpdateList reloads while keeping pending
 * edits matched by CID, and it runs on activation whenever the undo count differs from the one
 * recorded at the last load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PEPlugin;
using PmxEditor;
using PmxLib;

namespace PmxViewForm
{
    /// <summary>
    /// The selected kind lives only in cmbObjectType.SelectedIndex and the rows live in m_nameList.
    /// The model is fetched again through m_getPmx for each load, commit or lookup.
    /// </summary>
    internal class NameEditView : Form
    {
        /// <summary>
        /// Declaration order matches the combo items added in the constructor, so a value cast to
        /// int is its combo index and SelectedIndex cast back gives the kind. For example, Joint is
        /// 5 and selects the "Joint" item. Reordering either side would break every such cast in
        /// this class.
        /// </summary>
        public enum ObjectType { Material, Bone, Morph, Node, Body, Joint, SoftBody }
        /// <summary>
        /// Called again on every load, commit and lookup rather than caching a Pmx, so each
        /// operation works on whatever model the callback returns at that moment.
        /// </summary>
        private Func<Pmx> m_getPmx;
        /// <summary>
        /// Bound as the grid's DataSource. InitializeList fills it in model order, so index i here,
        /// grid row i and index i of the selected model list all refer to the same element.
        /// </summary>
        private BindingList<NameEditData> m_nameList;
        /// <summary>
        /// Its UndoCount is the change marker compared in NameEditView_Activated, and UpdateName
        /// calls SetUndo on it before writing names.
        /// </summary>
        public PmxEditor.LegacyUndoManager UndoManager { get; private set; }

        /// <summary>
        /// Shows the list for a kind and reuses the loaded rows when the kind is unchanged. If the
        /// form is visible and the kind is the same, it runs UpdateList and focuses, keeping
        /// pending edits. Otherwise the form is shown only when visible is true. If the kind is the
        /// same, it then just runs UpdateList. A different kind goes through SelectedIndex.
        /// </summary>
        public void SetObjectType(ObjectType type, bool visible = true)
        {
            int selindex = this.cmbObjectType.SelectedIndex;
            int val = (int)type;
            if (this.Visible && selindex == val)
            {
                this.UpdateList();
                this.Focus();
                return;
            }

            if (visible)
            {
                this.Visible = true;
                this.Focus();
            }
            if (selindex == val)
            {
                this.UpdateList();
                return;
            }
            // Assigning a new index raises SelectedIndexChanged, which rebuilds the rows through
            // InitializeList and drops all pending edits. Assigning the same index raises nothing,
            // which is why the equal cases above call UpdateList themselves.
            this.cmbObjectType.SelectedIndex = val;
        }

        public FormCloseHide CloseHide { get; private set; }

        /// <summary>
        /// Raised at the end of a confirmed UpdateName, after the model has been written and the
        /// rows reloaded. UpdateType carries the kind whose names changed.
        /// </summary>
        public event EventHandler<NameUpdatedEventArgs> NameUpdated;
        public class NameUpdatedEventArgs : EventArgs
        {
            public ObjectType UpdateType { get; set; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="manager">編集用Undoマネージャ</param>
        public NameEditView(Func<Pmx> getPmx, LegacyUndoManager manager)
        {
            // Designer setup runs first, and the settings below override some of its grid
            // properties, such as SelectionMode.
            InitializeComponent();

            // 初期化
            this.CloseHide = new FormCloseHide(this);
            this.gridName.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            // A DataGridView with a DataError handler does not show its default error dialog for a
            // bad cell value. This handler leaves Cancel false and swallows anything thrown inside
            // it.
            this.gridName.DataError += (sender, e) =>
            {
                try
                {
                    e.Cancel = false;
                }
                catch (Exception)
                {
                }
            };
            this.m_getPmx = getPmx;
            this.UndoManager = manager;

            // Listの初期化
            cmbObjectType.Items.AddRange(new string[]
            {
                "材質", "ボーン", "モーフ", "表示枠", "剛体", "Joint", "SoftBody"
            });
            // Starts empty. Rows appear only once a kind is selected and InitializeList runs, and
            // the binding lets the grid follow each Clear and Add.
            m_nameList = new BindingList<NameEditData>();
            this.gridName.DataSource = m_nameList;
            // Sorting would move grid rows out of model order, while commit and lookup commands
            // use row indexes as model indexes. Every column is therefore made non-sortable.
            for (int i = 0; i < this.gridName.Columns.Count; ++i)
                this.gridName.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
            // WinForms rejects ColumnHeaderSelect while any column still has Automatic sort mode,
            // so this assignment must stay after the loop above. It replaces the CellSelect set by
            // the designer.
            this.gridName.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
        }

        /// <summary>
        /// Undo count recorded at the end of the last InitializeList or UpdateList. It is -1 until
        /// the first load.
        /// </summary>
        private int m_undoCount = -1;
        /// <summary>
        /// On each activation, reloads through UpdateList when UndoManager.UndoCount differs from
        /// the recorded count. Model changes made since the last load then appear while pending
        /// edits are kept. Exceptions are swallowed.
        /// </summary>
        private void NameEditView_Activated(object sender, EventArgs e)
        {
            try
            {
                // Undo数が変動してれば更新
                if (this.UndoManager.UndoCount != m_undoCount)
                    this.UpdateList();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Discards all rows and pending edits and rebuilds them from the model list of the given
        /// kind. Each element gets one NameEditData with its index, current Name and NameE, plus
        /// its CID so UpdateList can match it later. A value outside the enum leaves the list
        /// empty. The undo count is recorded at the end, so the next activation does not reload
        /// again at once.
        /// </summary>
        private void InitializeList(ObjectType type)
        {
            this.gridName.ClearSelection();
            Pmx pmx = this.m_getPmx();

            m_nameList.Clear();
            switch (type)
            {
                case ObjectType.Material:
                    for (int i = 0; i < pmx.MaterialList.Count; i++)
                    {
                        PmxMaterial data = pmx.MaterialList[i];
                        this.m_nameList.Add(new NameEditData(i, data.Name, data.NameE) { CID = data.CID });
                    }
                    break;
                case ObjectType.Bone:
                    for (int i = 0; i < pmx.BoneList.Count; i++)
                    {
                        PmxBone data = pmx.BoneList[i];
                        this.m_nameList.Add(new NameEditData(i, data.Name, data.NameE) { CID = data.CID });
                    }
                    break;
                case ObjectType.Morph:
                    for (int i = 0; i < pmx.MorphList.Count; i++)
                    {
                        PmxMorph data = pmx.MorphList[i];
                        this.m_nameList.Add(new NameEditData(i, data.Name, data.NameE) { CID = data.CID });
                    }
                    break;
                case ObjectType.Node:
                    for (int i = 0; i < pmx.NodeList.Count; i++)
                    {
                        PmxNode data = pmx.NodeList[i];
                        this.m_nameList.Add(new NameEditData(i, data.Name, data.NameE) { CID = data.CID });
                    }
                    break;
                case ObjectType.Body:
                    for (int i = 0; i < pmx.BodyList.Count; i++)
                    {
                        PmxBody data = pmx.BodyList[i];
                        this.m_nameList.Add(new NameEditData(i, data.Name, data.NameE) { CID = data.CID });
                    }
                    break;
                case ObjectType.Joint:
                    for (int i = 0; i < pmx.JointList.Count; i++)
                    {
                        PmxJoint data = pmx.JointList[i];
                        this.m_nameList.Add(new NameEditData(i, data.Name, data.NameE) { CID = data.CID });
                    }
                    break;
                case ObjectType.SoftBody:
                    for (int i = 0; i < pmx.SoftBodyList.Count; i++)
                    {
                        PmxSoftBody data = pmx.SoftBodyList[i];
                        this.m_nameList.Add(new NameEditData(i, data.Name, data.NameE) { CID = data.CID });
                    }
                    break;
            }

            // Column widths follow the new contents.
            this.gridName.AutoResizeColumns();
            this.m_undoCount = this.UndoManager.UndoCount;
        }

        /// <summary>
        /// Fires for user choices and also for code that assigns SelectedIndex, namely
        /// SetObjectType and the body and joint lookup commands. Either way the rows are rebuilt
        /// and pending edits are lost.
        /// </summary>
        private void cmbObjectType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                this.InitializeList((ObjectType)cmbObjectType.SelectedIndex);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the row indexes that the lookup commands act on. With btnSelectedRow checked, it
        /// returns the rows of all selected cells, each once and in ascending order. For example,
        /// cells in rows 3, 1 and 3 give [1, 3]. Unchecked, it returns every row from 0 to RowCount
        /// - 1, whether selected or not.
        /// </summary>
        private int[] GetActiveRows()
        {
            int[] results = null;
            if (btnSelectedRow.Checked)
            {
                int count = gridName.SelectedCells.Count;
                // The dictionary keys remove duplicates, since several selected cells can share
                // one row.
                Dictionary<int, int> rows = new Dictionary<int, int>();
                for (int i = 0; i < count; i++)
                {
                    int val = this.gridName.SelectedCells[i].RowIndex;
                    if (!rows.ContainsKey(val))
                        rows.Add(val, i);
                }
                List<int> rowList = rows.Keys.ToList();
                rowList.Sort();
                results = rowList.ToArray();
            }
            else
            {
                results = Enumerable.Range(0, gridName.RowCount).ToArray();
            }
            return results;
        }

        /// <summary>
        /// Writes pending edits into the model after a confirmation. A value counts only when it is
        /// non-empty and differs from the current name, so an empty cell never blanks a name.
        /// Indexes collected from m_nameList are used directly on the model list, which relies on
        /// rows being in model order.
        /// </summary>
        private void UpdateName()
        {
            // Commits the cell still being typed into, so its value reaches m_nameList before the
            // comparison.
            this.gridName.EndEdit();

            List<int> nameList = new List<int>(this.m_nameList.Count);
            List<int> nameEList = new List<int>(this.m_nameList.Count);
            // Example: row 2 with Name "A", EditName "B" and an empty EditNameE adds 2 to nameList
            // only. If EditName were "A", nothing would be added because it equals the current
            // name.
            for (int i = 0; i < m_nameList.Count; ++i)
            {
                var data = this.m_nameList[i];
                if (!string.IsNullOrEmpty(data.EditName) && data.EditName != data.Name)
                    nameList.Add(i);
                if (!string.IsNullOrEmpty(data.EditNameE) && data.EditNameE != data.NameE)
                    nameEList.Add(i);
            }

            Pmx pmx = this.m_getPmx();
            var type = (ObjectType)this.cmbObjectType.SelectedIndex;
            // Display frames flagged SystemNode never have their names written, even when edited.
            if (type == ObjectType.Node)
            {
                //システム表示枠がリストに入ってたら除去
                for (int i = nameList.Count - 1; i >= 0; --i)
                {
                    // Walks backward so that RemoveAt does not shift entries that have not been
                    // checked yet.
                    if (pmx.NodeList[nameList[i]].SystemNode)
                        nameList.RemoveAt(i);
                }
                for (int i = nameEList.Count - 1; i >= 0; --i)
                {
                    if (pmx.NodeList[nameEList[i]].SystemNode)
                        nameEList.RemoveAt(i);
                }
            }

            // With nothing left to write, it reports this and returns without creating an undo
            // step.
            if (nameList.Count <= 0 && nameEList.Count <= 0)
            {
                MessageBox.Show("変更箇所はありません.", "確認");
                return;
            }

            if (MessageBox.Show("現在の変更内容ですべて更新します(空白対象は変更されません)." + Environment.NewLine + "よろしいですか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            // Each case records one undo entry for the whole list of that kind before changing it,
            // then writes Japanese names and English names. One index can appear in both lists.
            switch (type)
            {
                case ObjectType.Material:
                    this.UndoManager.SetUndo(LegacyUndoType.MaterialList, 0);
                    foreach (int i in nameList)
                        pmx.MaterialList[i].Name = m_nameList[i].EditName;
                    foreach (int i in nameEList)
                        pmx.MaterialList[i].NameE = m_nameList[i].EditNameE;
                    break;
                case ObjectType.Bone:
                    this.UndoManager.SetUndo(LegacyUndoType.BoneList, 0);
                    foreach (int i in nameList)
                        pmx.BoneList[i].Name = m_nameList[i].EditName;
                    foreach (int i in nameEList)
                        pmx.BoneList[i].NameE = m_nameList[i].EditNameE;
                    break;
                case ObjectType.Morph:
                    this.UndoManager.SetUndo(LegacyUndoType.MorphList, 0);
                    foreach (int i in nameList)
                        pmx.MorphList[i].Name = m_nameList[i].EditName;
                    foreach (int i in nameEList)
                        pmx.MorphList[i].NameE = m_nameList[i].EditNameE;
                    break;
                case ObjectType.Node:
                    this.UndoManager.SetUndo(LegacyUndoType.NodeList, 0);
                    foreach (int i in nameList)
                        pmx.NodeList[i].Name = m_nameList[i].EditName;
                    foreach (int i in nameEList)
                        pmx.NodeList[i].NameE = m_nameList[i].EditNameE;
                    break;
                case ObjectType.Body:
                    this.UndoManager.SetUndo(LegacyUndoType.BodyList, 0);
                    foreach (int i in nameList)
                        pmx.BodyList[i].Name = m_nameList[i].EditName;
                    foreach (int i in nameEList)
                        pmx.BodyList[i].NameE = m_nameList[i].EditNameE;
                    break;
                case ObjectType.Joint:
                    this.UndoManager.SetUndo(LegacyUndoType.JointList, 0);
                    foreach (int i in nameList)
                        pmx.JointList[i].Name = m_nameList[i].EditName;
                    foreach (int i in nameEList)
                        pmx.JointList[i].NameE = m_nameList[i].EditNameE;
                    break;
                case ObjectType.SoftBody:
                    this.UndoManager.SetUndo(LegacyUndoType.SoftBodyList, 0);
                    foreach (int i in nameList)
                        pmx.SoftBodyList[i].Name = m_nameList[i].EditName;
                    foreach (int i in nameEList)
                        pmx.SoftBodyList[i].NameE = m_nameList[i].EditNameE;
                    break;
            }
            // Rebuilds the rows from the updated model, which clears every edit and records the
            // new undo count so activation does not reload again.
            this.InitializeList(type);

            // Listeners run after the rows already show the new names.
            if (this.NameUpdated != null)
                this.NameUpdated(this, new NameUpdatedEventArgs() { UpdateType = type });
        }

        /// <summary>
        /// The toolbar button and the menu item below both call UpdateName, and any exception is
        /// swallowed.
        /// </summary>
        private void btnUpdateName_Click(object sender, EventArgs e)
        {
            try
            {
                this.UpdateName();
            }
            catch (Exception)
            {
            }
        }

        private void MenuItem_UpdateName_Click(object sender, EventArgs e)
        {
            try
            {
                this.UpdateName();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Replaces every occurrence of the source text in the current Name and NameE, not in
        /// earlier edits, and stores the result as the pending value. Rows with no match keep their
        /// edits. An empty source does nothing, and an empty destination removes the text. For
        /// example, "左" to "右" turns "左腕" into EditName "右腕". It covers every row regardless of
        /// btnSelectedRow.
        /// </summary>
        private void btnReplace_Click(object sender, EventArgs e)
        {
            try
            {
                string srctext = this.txtReplaceSrc.Text;
                string dsttext = this.txtReplaceDst.Text;
                if (string.IsNullOrEmpty(srctext))
                    return;

                for (int i = 0; i < this.m_nameList.Count; ++i)
                {
                    var data = this.m_nameList[i];
                    if (data.Name.Contains(srctext))
                        data.EditName = data.Name.Replace(srctext, dsttext);
                    if (data.NameE.Contains(srctext))
                        data.EditNameE = data.NameE.Replace(srctext, dsttext);
                }

                // Edited values can be longer than before, so widths are recomputed and the form
                // is repainted.
                this.gridName.AutoResizeColumns();
                this.Invalidate(true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reloads the current kind from the model and drops every pending edit, unlike UpdateList.
        /// </summary>
        private void MenuItem_Init_Click(object sender, EventArgs e)
        {
            try
            {
                this.InitializeList((ObjectType)this.cmbObjectType.SelectedIndex);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reloads the current kind while keeping pending edits. The edits are snapshotted by CID
        /// and the rows rebuilt. Each element whose CID is in the snapshot then gets back its
        /// non-empty EditName and EditNameE at its current index. For example, if CID 42 was row 5
        /// and is now element 4, its edits appear on row 4. Elements with unseen CIDs start without
        /// edits.
        /// </summary>
        public void UpdateList()
        {
            // Commits the cell being typed into so its value is part of the snapshot.
            this.gridName.EndEdit();
            this.gridName.ClearSelection();

            // CIDs must be unique among the rows, because Add throws on a repeated key.
            Dictionary<uint, NameEditData> oldmap = new Dictionary<uint, NameEditData>();
            foreach (var data in m_nameList)
            {
                oldmap.Add(data.CID, data.Clone());
            }

            // InitializeList fetches the model again. Both fetches must give the same model so
            // that index i of this list matches m_nameList[i] in the loops below.
            Pmx pmx = this.m_getPmx();
            var type = (ObjectType)this.cmbObjectType.SelectedIndex;
            this.InitializeList(type);

            // Each loop walks the model list, which InitializeList has just copied into m_nameList
            // in the same order, so m_nameList[i] is the row for element i.
            switch (type)
            {
                case ObjectType.Material:
                    for (int i = 0; i < pmx.MaterialList.Count; i++)
                    {
                        var data = pmx.MaterialList[i];
                        if (oldmap.ContainsKey(data.CID))
                        {
                            NameEditData edit = oldmap[data.CID];
                            if (!string.IsNullOrEmpty(edit.EditName))
                                m_nameList[i].EditName = edit.EditName;
                            if (!string.IsNullOrEmpty(edit.EditNameE))
                                m_nameList[i].EditNameE = edit.EditNameE;
                        }
                    }
                    break;
                case ObjectType.Bone:
                    for (int i = 0; i < pmx.BoneList.Count; i++)
                    {
                        var data = pmx.BoneList[i];
                        if (oldmap.ContainsKey(data.CID))
                        {
                            NameEditData edit = oldmap[data.CID];
                            if (!string.IsNullOrEmpty(edit.EditName))
                                m_nameList[i].EditName = edit.EditName;
                            if (!string.IsNullOrEmpty(edit.EditNameE))
                                m_nameList[i].EditNameE = edit.EditNameE;
                        }
                    }
                    break;
                case ObjectType.Morph:
                    for (int i = 0; i < pmx.MorphList.Count; i++)
                    {
                        var data = pmx.MorphList[i];
                        if (oldmap.ContainsKey(data.CID))
                        {
                            NameEditData edit = oldmap[data.CID];
                            if (!string.IsNullOrEmpty(edit.EditName))
                                m_nameList[i].EditName = edit.EditName;
                            if (!string.IsNullOrEmpty(edit.EditNameE))
                                m_nameList[i].EditNameE = edit.EditNameE;
                        }
                    }
                    break;
                case ObjectType.Node:
                    for (int i = 0; i < pmx.NodeList.Count; i++)
                    {
                        var data = pmx.NodeList[i];
                        if (oldmap.ContainsKey(data.CID))
                        {
                            NameEditData edit = oldmap[data.CID];
                            if (!string.IsNullOrEmpty(edit.EditName))
                                m_nameList[i].EditName = edit.EditName;
                            if (!string.IsNullOrEmpty(edit.EditNameE))
                                m_nameList[i].EditNameE = edit.EditNameE;
                        }
                    }
                    break;
                case ObjectType.Body:
                    for (int i = 0; i < pmx.BodyList.Count; i++)
                    {
                        var data = pmx.BodyList[i];
                        if (oldmap.ContainsKey(data.CID))
                        {
                            NameEditData edit = oldmap[data.CID];
                            if (!string.IsNullOrEmpty(edit.EditName))
                                m_nameList[i].EditName = edit.EditName;
                            if (!string.IsNullOrEmpty(edit.EditNameE))
                                m_nameList[i].EditNameE = edit.EditNameE;
                        }
                    }
                    break;
                case ObjectType.Joint:
                    for (int i = 0; i < pmx.JointList.Count; i++)
                    {
                        var data = pmx.JointList[i];
                        if (oldmap.ContainsKey(data.CID))
                        {
                            NameEditData edit = oldmap[data.CID];
                            if (!string.IsNullOrEmpty(edit.EditName))
                                m_nameList[i].EditName = edit.EditName;
                            if (!string.IsNullOrEmpty(edit.EditNameE))
                                m_nameList[i].EditNameE = edit.EditNameE;
                        }
                    }
                    break;
                case ObjectType.SoftBody:
                    for (int i = 0; i < pmx.SoftBodyList.Count; i++)
                    {
                        var data = pmx.SoftBodyList[i];
                        if (oldmap.ContainsKey(data.CID))
                        {
                            NameEditData edit = oldmap[data.CID];
                            if (!string.IsNullOrEmpty(edit.EditName))
                                m_nameList[i].EditName = edit.EditName;
                            if (!string.IsNullOrEmpty(edit.EditNameE))
                                m_nameList[i].EditNameE = edit.EditNameE;
                        }
                    }
                    break;
            }

            // The undo count is recorded again after the edits are restored, matching the value
            // InitializeList stored.
            this.gridName.AutoResizeColumns();
            this.m_undoCount = this.UndoManager.UndoCount;
        }

        private void MenuItem_UpdateList_Click(object sender, EventArgs e)
        {
            try
            {
                this.UpdateList();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 剛体名を関連ボーンから取得
        /// </summary>
        private void MenuItem_GetBodyName_Bone_Click(object sender, EventArgs e)
        {
            // Copies each rigid body's linked bone name into its pending Japanese name for the
            // rows from GetActiveRows. If another kind is shown, it asks before switching. The
            // switch rebuilds the rows through SelectedIndexChanged, so pending edits of the old
            // kind are lost, and declining ends the command.
            try
            {
                if (cmbObjectType.SelectedIndex != (int)ObjectType.Body)
                {
                    if (MessageBox.Show("剛体名編集に切り替えてもよろしいですか？", "確認", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == DialogResult.Yes)
                        cmbObjectType.SelectedIndex = (int)ObjectType.Body;
                    else
                        return;
                }

                Pmx pmx = m_getPmx();
                int[] rows = GetActiveRows();
                foreach (int i in rows)
                {
                    var rigid = CP.SafeGet(pmx.BodyList, i);
                    if (rigid == null)
                        continue;
                    // rigid.Bone is used as an index into BoneList. Rows whose body or bone lookup
                    // gives null, and bones with an empty name, are left unchanged.
                    var bone = CP.SafeGet(pmx.BoneList, rigid.Bone);
                    if (bone == null)
                        continue;
                    if (!string.IsNullOrEmpty(bone.Name))
                        m_nameList[i].EditName = bone.Name;
                }

                this.gridName.AutoResizeColumns();
                this.Invalidate(true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Joint名を剛体Aから取得
        /// </summary>
        private void MenuItem_GetJointName_BodyA_Click(object sender, EventArgs e)
        {
            // Same flow as the rigid body command, but for joints. Each joint's pending Japanese
            // name is taken from the rigid body at index BodyA.
            try
            {
                if (cmbObjectType.SelectedIndex != (int)ObjectType.Joint)
                {
                    if (MessageBox.Show("Joint名編集に切り替えてもよろしいですか？", "確認", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == DialogResult.Yes)
                        cmbObjectType.SelectedIndex = (int)ObjectType.Joint;
                    else
                        return;
                }

                Pmx pmx = m_getPmx();
                int[] rows = GetActiveRows();
                foreach (int i in rows)
                {
                    var joint = CP.SafeGet(pmx.JointList, i);
                    if (joint == null)
                        continue;
                    var body = CP.SafeGet(pmx.BodyList, joint.BodyA);
                    if (body == null)
                        continue;
                    if (!string.IsNullOrEmpty(body.Name))
                        m_nameList[i].EditName = body.Name;
                }

                this.gridName.AutoResizeColumns();
                this.Invalidate(true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Joint名を剛体Bから取得
        /// </summary>
        private void MenuItem_GetJointName_BodyB_Click(object sender, EventArgs e)
        {
            // Identical to the BodyA command except that the body index comes from BodyB.
            try
            {
                if (cmbObjectType.SelectedIndex != (int)ObjectType.Joint)
                {
                    if (MessageBox.Show("Joint名編集に切り替えてもよろしいですか？", "確認", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == DialogResult.Yes)
                        cmbObjectType.SelectedIndex = (int)ObjectType.Joint;
                    else
                        return;
                }

                Pmx pmx = m_getPmx();
                int[] rows = GetActiveRows();
                foreach (int i in rows)
                {
                    var joint = CP.SafeGet(pmx.JointList, i);
                    if (joint == null)
                        continue;
                    var body = CP.SafeGet(pmx.BodyList, joint.BodyB);
                    if (body == null)
                        continue;
                    if (!string.IsNullOrEmpty(body.Name))
                        m_nameList[i].EditName = body.Name;
                }
                this.gridName.AutoResizeColumns();
                this.Invalidate(true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 変換リスト取得
        /// </summary>
        /// <param name="en">和名->英名</param>
        private Dictionary<string, string> GetConvertTable(string path, bool en = true)
        {
            // Builds a name lookup from a Shift_JIS text file with one "name,nameE" pair per line.
            // It returns null when the file is missing.
            if (!File.Exists(path))
                return null;

            Dictionary<string, string> results = new Dictionary<string, string>();
            string[] datas = File.ReadAllLines(path, Encoding.GetEncoding("shift_jis"));
            for (int i = 0, len = datas.Length; i < len; ++i)
            {
                string line = datas[i];
                // Empty lines and lines whose first character is ';' are skipped. A ';' after
                // leading spaces does not count.
                if (line.Length <= 0 || line[0] == ';')
                    continue;
                string[] words = line.Split(',');
                // Lines with other than exactly one comma are ignored; for example, "a,b,c" yields
                // nothing.
                if (words.Length == 2)
                {
                    // Fields are trimmed, so "頭 , head" maps "頭" to "head".
                    string name = words[0].Trim();
                    string nameE = words[1].Trim();
                    // With en false the pair is swapped, so the English name becomes the key.
                    if (!en)
                    {
                        string tmp = name;
                        name = nameE;
                        nameE = tmp;
                    }
                    // On a repeated key the first pair wins and later ones are ignored.
                    if (!results.ContainsKey(name))
                        results.Add(name, nameE);
                }
            }
            return results;
        }

        /// <summary>
        /// 変換辞書の参照可能チェック
        /// </summary>
        /// <returns>辞書</returns>
        private Dictionary<string, string> CheckConvertTable(bool en)
        {
            // Both directions read the same file, and only the en flag decides which column is the
            // key. After a warning box, it returns null if the file is missing or the table could
            // not be built.
            string path = CommonPath.EnTableFilePath;

            if (!File.Exists(path))
            {
                MessageBox.Show("辞書ファイルが見付かりません.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }

            var dic = GetConvertTable(path, en);
            if (dic == null)
            {
                MessageBox.Show("変換辞書の取得に失敗しました.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
            return dic;
        }

        /// <summary>
        /// 和名から英名作成
        /// </summary>
        private void MenuItem_TableCreateNameE_Click(object sender, EventArgs e)
        {
            // Looks up each row's current Name, not its pending edit, by exact match and
            // overwrites EditNameE with the result. Rows without a match keep their pending
            // values, and every row is covered regardless of btnSelectedRow. The table is loaded
            // before the confirmation, so a missing file is reported without asking.
            try
            {
                var dic = this.CheckConvertTable(true);
                if (dic == null)
                    return;

                if (MessageBox.Show("和名から英名を自動作成します. よろしいですか？", "確認", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
                for (int i = 0; i < m_nameList.Count; ++i)
                {
                    var data = this.m_nameList[i];
                    if (dic.ContainsKey(data.Name))
                        data.EditNameE = dic[data.Name];
                }
                this.gridName.AutoResizeColumns();
                this.Invalidate(true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 英名から和名作成
        /// </summary>
        private void MenuItem_TableCreateNameJ_Click(object sender, EventArgs e)
        {
            // Mirror of the English command. The table is keyed by English name, the lookup uses
            // NameE, and the result goes into EditName.
            try
            {
                var dic = this.CheckConvertTable(false);
                if (dic == null)
                    return;

                if (MessageBox.Show("英名から和名を自動作成します. よろしいですか？", "確認", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
                for (int i = 0; i < m_nameList.Count; ++i)
                {
                    var data = this.m_nameList[i];
                    if (dic.ContainsKey(data.NameE))
                        data.EditName = dic[data.NameE];
                }
                this.gridName.AutoResizeColumns();
                this.Invalidate(true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Pastes clipboard text into the grid starting at the current cell. Tabs move to the next
        /// column and line breaks move to the next row.
        /// </summary>
        private void PasteToCell()
        {
            // クリップボードからデータの取得
            string clipstr = Clipboard.GetText();
            // Removes one trailing "\n" and then one trailing "\r", so "a\tb\r\n" becomes "a\tb"
            // and no empty last row is pasted.
            if (clipstr[clipstr.Length - 1] == '\n')
                clipstr = clipstr.Substring(0, clipstr.Length - 1);
            if (clipstr[clipstr.Length - 1] == '\r')
                clipstr = clipstr.Substring(0, clipstr.Length - 1);

            //改行(\n)とタブ(\t)で分解
            string[] rows = clipstr.Replace("\n", "").Split('\r');

            //選択位置からペースト
            int currow = this.gridName.CurrentCell.RowIndex;
            int curcol = this.gridName.CurrentCell.ColumnIndex;
            int tmpcol = curcol;
            foreach (string line in rows)
            {
                foreach (string curtext in line.Split('\t'))
                {
                    // Fields past the last column are dropped. The column counter is checked after
                    // each write and the rest of that line is skipped.
                    this.gridName[tmpcol++, currow].Value = curtext;
                    if (tmpcol >= this.gridName.ColumnCount)
                        break;
                }
                tmpcol = curcol;
                currow++;
                // Stops at the last grid row, so extra clipboard lines are ignored and no rows are
                // added.
                if (currow >= this.gridName.RowCount)
                    break;
            }
        }

        /// <summary>
        /// Ctrl+V pastes and then resizes and repaints. Delete empties every selected cell.
        /// Exceptions are swallowed.
        /// </summary>
        private void gridName_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Control && e.KeyCode == Keys.V)
                {
                    PasteToCell();
                    this.gridName.AutoResizeColumns();
                    this.Invalidate(true);
                    return;
                }
                if (e.KeyCode == Keys.Delete)
                {
                    int count = gridName.SelectedCells.Count;
                    for (int i = 0; i < count; i++)
                    {
                        DataGridViewCell cell = this.gridName.SelectedCells[i];
                        // UpdateName and UpdateList treat an empty pending value as no change, so
                        // clearing a cell withdraws its edit rather than blanking a name.
                        cell.Value = "";
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private IContainer components = null;
        private ExtMenuStrip menuStrip1;
        private ToolStripMenuItem MenuItem_Edit;
        private ExtToolStrip toolStrip1;
        private DataGridView gridName;
        private ToolStripComboBox cmbObjectType;
        private StatusStrip statusStrip1;
        private ToolStripMenuItem MenuItem_UpdateList;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem MenuItem_GetBodyName_Bone;
        private ToolStripMenuItem MenuItem_GetJointName_BodyA;
        private ToolStripMenuItem MenuItem_GetJointName_BodyB;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem MenuItem_TableCreateNameE;
        private ToolStripTextBox txtReplaceSrc;
        private ToolStripLabel toolStripLabel1;
        private ToolStripTextBox txtReplaceDst;
        private ToolStripButton btnReplace;
        private ToolStripMenuItem MenuItem_Init;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton btnSelectedRow;
        private ToolStripMenuItem MenuItem_TableCreateNameJ;
        private ToolStripButton btnUpdateName;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem MenuItem_UpdateName;

        /// <summary>
        /// Standard designer disposal: the component container is disposed only on an explicit
        /// Dispose, and then the base form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout with the edit menu, a toolbar holding the kind combo, commit
        /// button, replace boxes and btnSelectedRow, the grid and a status bar, plus event wiring.
        /// btnSelectedRow uses CheckOnClick, so its Checked state is what GetActiveRows reads. The
        /// combo is a DropDownList and holds no items until the constructor adds them.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(NameEditView));
            DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
            this.menuStrip1 = new ExtMenuStrip();
            this.MenuItem_Edit = new ToolStripMenuItem();
            this.MenuItem_Init = new ToolStripMenuItem();
            this.MenuItem_UpdateList = new ToolStripMenuItem();
            this.toolStripMenuItem3 = new ToolStripSeparator();
            this.MenuItem_UpdateName = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new ToolStripSeparator();
            this.MenuItem_GetBodyName_Bone = new ToolStripMenuItem();
            this.MenuItem_GetJointName_BodyA = new ToolStripMenuItem();
            this.MenuItem_GetJointName_BodyB = new ToolStripMenuItem();
            this.toolStripMenuItem2 = new ToolStripSeparator();
            this.MenuItem_TableCreateNameE = new ToolStripMenuItem();
            this.MenuItem_TableCreateNameJ = new ToolStripMenuItem();
            this.toolStrip1 = new ExtToolStrip();
            this.cmbObjectType = new ToolStripComboBox();
            this.btnUpdateName = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.txtReplaceSrc = new ToolStripTextBox();
            this.toolStripLabel1 = new ToolStripLabel();
            this.txtReplaceDst = new ToolStripTextBox();
            this.btnReplace = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.btnSelectedRow = new ToolStripButton();
            this.gridName = new DataGridView();
            this.statusStrip1 = new StatusStrip();
            this.menuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((ISupportInitialize)this.gridName).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
                this.MenuItem_Edit });
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new Size(462, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // MenuItem_Edit
            // 
            this.MenuItem_Edit.DropDownItems.AddRange(new ToolStripItem[] {
                this.MenuItem_Init,
                this.MenuItem_UpdateList,
                this.toolStripMenuItem3,
                this.MenuItem_UpdateName,
                this.toolStripMenuItem1,
                this.MenuItem_GetBodyName_Bone,
                this.MenuItem_GetJointName_BodyA,
                this.MenuItem_GetJointName_BodyB,
                this.toolStripMenuItem2,
                this.MenuItem_TableCreateNameE,
                this.MenuItem_TableCreateNameJ });
            this.MenuItem_Edit.Name = "MenuItem_Edit";
            this.MenuItem_Edit.Size = new Size(57, 20);
            this.MenuItem_Edit.Text = "編集(&E)";
            // 
            // MenuItem_Init
            // 
            this.MenuItem_Init.Name = "MenuItem_Init";
            this.MenuItem_Init.Size = new Size(218, 22);
            this.MenuItem_Init.Text = "初期化(&I)";
            this.MenuItem_Init.Click += new EventHandler(this.MenuItem_Init_Click);
            // 
            // MenuItem_UpdateList
            // 
            this.MenuItem_UpdateList.Name = "MenuItem_UpdateList";
            this.MenuItem_UpdateList.Size = new Size(218, 22);
            this.MenuItem_UpdateList.Text = "リスト更新(&U)";
            this.MenuItem_UpdateList.Click += new EventHandler(this.MenuItem_UpdateList_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new Size(215, 6);
            // 
            // MenuItem_UpdateName
            // 
            this.MenuItem_UpdateName.Name = "MenuItem_UpdateName";
            this.MenuItem_UpdateName.Size = new Size(218, 22);
            this.MenuItem_UpdateName.Text = "確定(&D)";
            this.MenuItem_UpdateName.Click += new EventHandler(this.MenuItem_UpdateName_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new Size(215, 6);
            // 
            // MenuItem_GetBodyName_Bone
            // 
            this.MenuItem_GetBodyName_Bone.Name = "MenuItem_GetBodyName_Bone";
            this.MenuItem_GetBodyName_Bone.Size = new Size(218, 22);
            this.MenuItem_GetBodyName_Bone.Text = "剛体 - 関連ボーンから取得(&R)";
            this.MenuItem_GetBodyName_Bone.Click += new EventHandler(this.MenuItem_GetBodyName_Bone_Click);
            // 
            // MenuItem_GetJointName_BodyA
            // 
            this.MenuItem_GetJointName_BodyA.Name = "MenuItem_GetJointName_BodyA";
            this.MenuItem_GetJointName_BodyA.Size = new Size(218, 22);
            this.MenuItem_GetJointName_BodyA.Text = "Joint - 剛体Aから取得(&A)";
            this.MenuItem_GetJointName_BodyA.Click += new EventHandler(this.MenuItem_GetJointName_BodyA_Click);
            // 
            // MenuItem_GetJointName_BodyB
            // 
            this.MenuItem_GetJointName_BodyB.Name = "MenuItem_GetJointName_BodyB";
            this.MenuItem_GetJointName_BodyB.Size = new Size(218, 22);
            this.MenuItem_GetJointName_BodyB.Text = "Joint - 剛体Bから取得(&B)";
            this.MenuItem_GetJointName_BodyB.Click += new EventHandler(this.MenuItem_GetJointName_BodyB_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new Size(215, 6);
            // 
            // MenuItem_TableCreateNameE
            // 
            this.MenuItem_TableCreateNameE.Name = "MenuItem_TableCreateNameE";
            this.MenuItem_TableCreateNameE.Size = new Size(218, 22);
            this.MenuItem_TableCreateNameE.Text = "辞書から和名→英名作成(&E)";
            this.MenuItem_TableCreateNameE.Click += new EventHandler(this.MenuItem_TableCreateNameE_Click);
            // 
            // MenuItem_TableCreateNameJ
            // 
            this.MenuItem_TableCreateNameJ.Name = "MenuItem_TableCreateNameJ";
            this.MenuItem_TableCreateNameJ.Size = new Size(218, 22);
            this.MenuItem_TableCreateNameJ.Text = "辞書から英名→和名作成(&J)";
            this.MenuItem_TableCreateNameJ.Click += new EventHandler(this.MenuItem_TableCreateNameJ_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
                this.cmbObjectType,
                this.btnUpdateName,
                this.toolStripSeparator2,
                this.txtReplaceSrc,
                this.toolStripLabel1,
                this.txtReplaceDst,
                this.btnReplace,
                this.toolStripSeparator1,
                this.btnSelectedRow });
            this.toolStrip1.Location = new Point(0, 24);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(462, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // cmbObjectType
            // 
            this.cmbObjectType.AutoSize = false;
            this.cmbObjectType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbObjectType.FlatStyle = FlatStyle.Standard;
            this.cmbObjectType.Name = "cmbObjectType";
            this.cmbObjectType.Size = new Size(100, 23);
            this.cmbObjectType.SelectedIndexChanged += new EventHandler(this.cmbObjectType_SelectedIndexChanged);
            // 
            // btnUpdateName
            // 
            this.btnUpdateName.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.btnUpdateName.Image = (Image)resources.GetObject("btnUpdateName.Image");
            this.btnUpdateName.ImageTransparentColor = Color.Magenta;
            this.btnUpdateName.Name = "btnUpdateName";
            this.btnUpdateName.Size = new Size(35, 22);
            this.btnUpdateName.Text = "確定";
            this.btnUpdateName.Click += new EventHandler(this.btnUpdateName_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 25);
            // 
            // txtReplaceSrc
            // 
            this.txtReplaceSrc.AutoSize = false;
            this.txtReplaceSrc.Name = "txtReplaceSrc";
            this.txtReplaceSrc.Size = new Size(70, 25);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new Size(19, 22);
            this.toolStripLabel1.Text = "→";
            // 
            // txtReplaceDst
            // 
            this.txtReplaceDst.AutoSize = false;
            this.txtReplaceDst.Name = "txtReplaceDst";
            this.txtReplaceDst.Size = new Size(70, 25);
            // 
            // btnReplace
            // 
            this.btnReplace.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.btnReplace.Image = (Image)resources.GetObject("btnReplace.Image");
            this.btnReplace.ImageTransparentColor = Color.Magenta;
            this.btnReplace.Name = "btnReplace";
            this.btnReplace.Size = new Size(35, 22);
            this.btnReplace.Text = "置換";
            this.btnReplace.Click += new EventHandler(this.btnReplace_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 25);
            // 
            // btnSelectedRow
            // 
            this.btnSelectedRow.CheckOnClick = true;
            this.btnSelectedRow.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.btnSelectedRow.Image = (Image)resources.GetObject("btnSelectedRow.Image");
            this.btnSelectedRow.ImageTransparentColor = Color.Magenta;
            this.btnSelectedRow.Name = "btnSelectedRow";
            this.btnSelectedRow.Size = new Size(68, 22);
            this.btnSelectedRow.Text = "選択行のみ";
            // 
            // gridName
            // 
            this.gridName.AllowUserToAddRows = false;
            this.gridName.AllowUserToDeleteRows = false;
            this.gridName.AllowUserToResizeRows = false;
            headerStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            headerStyle.BackColor = SystemColors.Control;
            headerStyle.Font = new Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, 128);
            headerStyle.ForeColor = SystemColors.WindowText;
            headerStyle.SelectionBackColor = SystemColors.Highlight;
            headerStyle.SelectionForeColor = SystemColors.HighlightText;
            headerStyle.WrapMode = DataGridViewTriState.False;
            this.gridName.ColumnHeadersDefaultCellStyle = headerStyle;
            this.gridName.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridName.Dock = DockStyle.Fill;
            this.gridName.Location = new Point(0, 49);
            this.gridName.Name = "gridName";
            this.gridName.RowHeadersVisible = false;
            this.gridName.RowTemplate.Height = 21;
            this.gridName.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.gridName.Size = new Size(462, 444);
            this.gridName.TabIndex = 2;
            this.gridName.KeyDown += new KeyEventHandler(this.gridName_KeyDown);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Location = new Point(0, 493);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new Size(462, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 3;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // NameEditView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(462, 515);
            this.Controls.Add(this.gridName);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.MinimizeBox = false;
            this.Name = "NameEditView";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "名称一括編集";
            this.Activated += new EventHandler(this.NameEditView_Activated);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((ISupportInitialize)this.gridName).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
