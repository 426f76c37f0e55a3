/*
 * Keeps a SelectedObjectBuffer of vertex, face, bone, rigid-body and joint indices taken from a
 * PMXDraw view. It shows each kind in its own tab list and can push the stored items back into the
 * view as its selection. Holding Shift while getting or selecting merges with the view's current
 * selection through Union, and holding Ctrl removes through Except; Shift is tested first, so
 * Shift+Ctrl acts as Shift. Most edits to the buffer first clone it into m_bufPre, which gives a
 * one-step undo that swaps the two. Named presets live in PmxEditor.GuidePresetS.PS.PresetList,
 * and m_initFlag mutes handlers while the code itself changes the preset combo or the save check.
 * Initialize must be called before most handlers do anything, and handlers discard any exception
 * they raise.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SlimDX;
using PEPlugin.View;
using PEPlugin.SDX;
using PEPlugin.Pmd;

using PmxLib;

using Vec3 = SlimDX.Vector3;
using Vec4 = SlimDX.Vector4;

namespace PmxViewForm
{
    /// <summary>
    /// 指定頂点ガイドフォーム
    /// </summary>
    internal partial class PmxViewGuide : Form, IPEVertexGuideConnector
    {
        /// <summary>
        /// Built in the constructor around this form and exposed read-only to callers.
        /// </summary>
        public FormCloseHide CloseHide { get; private set; }

        /// <summary>
        /// Source of the model lists and target for selection and redraws; null until Initialize,
        /// and most handlers return early while it is null.
        /// </summary>
        private PMXDraw m_pmxDraw;

        /// <summary>頂点ガイドにセットされた要素情報</summary>
        public SelectedObjectBuffer SelectedObject { get { return m_buf; } }
        /// <summary>
        /// Current guide contents. A plain get, a plain preset load and undo replace the object
        /// outright, while Shift/Ctrl operations and clears mutate it in place.
        /// </summary>
        SelectedObjectBuffer m_buf;
        /// <summary>
        /// One-level undo slot: null until the first recorded change, then always the state before
        /// the most recent get, clear or preset load.
        /// </summary>
        SelectedObjectBuffer m_bufPre;

        /// <summary>
        /// True only while code changes the preset combo or the save check, so their change
        /// handlers ignore those programmatic events.
        /// </summary>
        bool m_initFlag;

        /// <summary>
        /// Holds the hover help texts for the five main buttons.
        /// </summary>
        System.Windows.Forms.ToolTip m_tip;


        /// <summary> プリセット更新時に現在の選択プリセットを保存するか </summary>
        public bool PresetAutoSave { get { return MenuItem_PresetSave.Checked; } }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PmxViewGuide()
        {
            // Must run first, because ClearAll below clears the list boxes and sets lblCount,
            // which exist only after this call.
            InitializeComponent();

            this.CloseHide = new FormCloseHide(this);

            // The buffer has to exist before ClearAll, which calls m_buf.Clear().
            this.m_buf = new SelectedObjectBuffer();
            this.ClearAll();

            // Registers the X/Y/Z position boxes with PmxEditor.VectorCopyContextMenuS under the
            // grpPos group box.
            PmxEditor.VectorCopyContextMenuS.AddCtrlTable(grpPos, new TextBox[] { this.txtPosX, this.txtPosY, this.txtPosZ });

            this.m_tip = new ToolTip();
            // The tooltip is configured through PmxEditor.CE before any text is attached to it.
            PmxEditor.CE.SetToolTipParam(m_tip, true, 300, 10);
            this.m_tip.SetToolTip(btnGetObject, "現在の選択状態をガイドリストへ取得します.");
            this.m_tip.SetToolTip(btnAllInit, "すべてのリスト項目を初期化します.");
            this.m_tip.SetToolTip(btnInitList, "現在表示されているリスト項目のみ初期化します.");
            this.m_tip.SetToolTip(btnSelectObject, "現在表示されているリスト項目の登録対象を選択します(個別の複数選択はリスト要素を選択).");
            this.m_tip.SetToolTip(btnSelectAll, "登録されている全対象を選択状態にします.");
        }

        /// <summary>
        /// フォーム表示切替時イベントハンドラ
        /// </summary>
        private void PmxViewGuide_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                // Each time the form becomes visible the preset combo is rebuilt from the shared
                // list; hiding the form does nothing.
                if(!this.Visible) return;
                InitializePresetList();
            }
            catch (Exception) { }
        }


        /// <summary>
        /// Pmx描画クラス初期化
        /// </summary>
        public void InitializeView(object sender, PMXDraw.PmxEventArgs e)
        {
            // Reset notifications leave the guide untouched; only a first open of a model clears
            // it, since the stored indices point into the model's lists.
            if (e != null && e.Reset) return;
            if (e.FirstOpen)
            {
                this.ClearAll();
            }
        }

        /// <summary>
        /// Pmx描画クラスとの接続
        /// </summary>
        public void Initialize(PMXDraw pmxDraw)
        {
            this.m_pmxDraw = pmxDraw;
            // Each call adds another subscription to InitializedModel, so InitializeView runs once
            // per call made.
            this.m_pmxDraw.InitializedModel += InitializeView;
        }

        /// <summary>
        /// 現在選択されてる頂点を取得
        /// </summary>
        private void btnGetObject_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.m_pmxDraw == null) return;

                // For Shift and Ctrl, an empty capture returns before m_bufPre is touched, so the
                // undo slot keeps its older state.
                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    SelectedObjectBuffer buf = SelectedObjectBuffer.CreateSelected(this.m_pmxDraw);
                    if (buf.IsEmpty) return;
                    // The clone is taken before Union mutates m_buf in place, so undo restores the
                    // state before the merge.
                    m_bufPre = this.m_buf.Clone();
                    this.m_buf.Union(buf);
                }
                else if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                {
                    SelectedObjectBuffer buf = SelectedObjectBuffer.CreateSelected(this.m_pmxDraw);
                    if (buf.IsEmpty) return;
                    m_bufPre = this.m_buf.Clone();
                    this.m_buf.Except(buf);
                }
                else
                {
                    SelectedObjectBuffer buf = SelectedObjectBuffer.CreateSelected(this.m_pmxDraw);
                    // Only the plain get asks before continuing with an empty capture, because
                    // that path replaces the whole buffer and so empties every list.
                    if (buf.IsEmpty && MessageBox.Show("選択対象がありません(リストは初期化されます)がよろしいですか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
                    m_bufPre = this.m_buf.Clone();
                    this.m_buf = buf;
                }

                // pageMove=true makes the list jump to the first tab that has entries after a get.
                this.InitializeList(true);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// リストを初期化
        /// </summary>
        void InitializeList(bool pageMove = false)
        {
            // Rebuilds all five list boxes from m_buf in buffer order, so row r of each list
            // matches entry r of its buffer array (for faces, entries 3r to 3r+2).
            try
            {
                if (this.m_pmxDraw == null) return;
                List<string> strList = new List<string>();

                // Stays -1 while every kind is empty. Tabs are tested in order vertex 0, face 1,
                // bone 2, body 3, joint 4, and the first non-empty one wins.
                int tarPage = -1;

                //頂点
                for(int i = 0; i < this.m_buf.Vertex.Length; i++)
                {
                    int vert = this.m_buf.Vertex[i];
                    strList.Add(PmxEditor.PmxListFormat.Vertex(this.m_pmxDraw.Pmx.VertexList[vert], vert));
                }
                this.lstVertex.Items.Clear();
                this.lstVertex.Items.AddRange(strList.ToArray());
                if (tarPage < 0 && this.m_buf.Vertex.Length != 0) tarPage = 0;
                strList.Clear();

                //面
                for (int i = 0; i < this.m_buf.Face.Length; i+=3)
                {
                    // The face number is the first position divided by 3. For example, Face =
                    // {9,10,11} gives face 3 with vertices FaceList[9], FaceList[10] and
                    // FaceList[11].
                    int face = this.m_buf.Face[i] / 3;
                    int vert1 = this.m_pmxDraw.Pmx.FaceList[this.m_buf.Face[i]];
                    int vert2 = this.m_pmxDraw.Pmx.FaceList[this.m_buf.Face[i + 1]];
                    int vert3 = this.m_pmxDraw.Pmx.FaceList[this.m_buf.Face[i + 2]];
                    strList.Add(PmxEditor.PmxListFormat.Face(vert1, vert2, vert3, face));
                }
                this.lstFace.Items.Clear();
                this.lstFace.Items.AddRange(strList.ToArray());
                if (tarPage < 0 && this.m_buf.Face.Length != 0) tarPage = 1;
                strList.Clear();

                //ボーン
                for (int i = 0; i < this.m_buf.Bone.Length; i++)
                {
                    int bone = this.m_buf.Bone[i];
                    strList.Add(PmxEditor.PmxListFormat.NXName(this.m_pmxDraw.Pmx.BoneList[bone], bone));
                }
                this.lstBone.Items.Clear();
                this.lstBone.Items.AddRange(strList.ToArray());
                if (tarPage < 0 && this.m_buf.Bone.Length != 0) tarPage = 2;
                strList.Clear();

                //剛体
                for (int i = 0; i < this.m_buf.Body.Length; i++)
                {
                    int body = this.m_buf.Body[i];
                    strList.Add(PmxEditor.PmxListFormat.Body(this.m_pmxDraw.Pmx.BodyList[body], this.m_pmxDraw.Pmx.BoneList, body));
                }
                this.lstBody.Items.Clear();
                this.lstBody.Items.AddRange(strList.ToArray());
                if (tarPage < 0 && this.m_buf.Body.Length != 0) tarPage = 3;
                strList.Clear();

                //ジョイント
                for (int i = 0; i < this.m_buf.Joint.Length; i++)
                {
                    int joint = this.m_buf.Joint[i];
                    strList.Add(PmxEditor.PmxListFormat.Joint(this.m_pmxDraw.Pmx.JointList[joint], this.m_pmxDraw.Pmx.BodyList, joint));
                }
                if (tarPage < 0 && this.m_buf.Joint.Length != 0) tarPage = 4;
                this.lstJoint.Items.Clear();
                this.lstJoint.Items.AddRange(strList.ToArray());

                // Example: a buffer with no vertices or faces but some bones yields tarPage 2, so
                // a get switches to the bone tab; with pageMove false the current tab is kept.
                int curPage = 0;
                
                if(pageMove && tarPage >= 0)
                {
                    curPage = tarPage;
                }
                else
                {
                    curPage = this.tabControl1.SelectedIndex;
                }

                // Setting -1 first forces SelectedIndexChanged to fire even when the tab does not
                // change, which refreshes lblCount for the new item counts.
                this.tabControl1.SelectedIndex = -1;
                this.tabControl1.SelectedIndex = curPage;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 現在表示されているリスト要素の登録対象を選択(個別の複数選択はリスト要素を選択)
        /// </summary>
        private void btnSelectObject_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.m_pmxDraw == null) return;
                if (this.m_buf == null) return;

                // Holds only the kind shown on the current tab; m_buf itself is never modified
                // here.
                SelectedObjectBuffer buf = new SelectedObjectBuffer();

                //ページ選択から全体操作
                if (this.tabControl1.SelectedIndex == 0)
                {
                    buf.SetVertex(this.m_buf.Vertex);
                }
                else if (this.tabControl1.SelectedIndex == 1)
                {
                    buf.SetFace(m_buf.Face);
                }
                else if (this.tabControl1.SelectedIndex == 2)
                {
                    buf.SetBone(m_buf.Bone);
                }
                else if (this.tabControl1.SelectedIndex == 3)
                {
                    buf.SetBody(m_buf.Body);
                }
                else if (this.tabControl1.SelectedIndex == 4)
                {
                    buf.SetJoint(m_buf.Joint);
                }

                // Shift merges the tab's items into the view's current selection, and Ctrl removes
                // them from it; otherwise only the tab's items are passed to SelectObject.
                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    SelectedObjectBuffer cu = SelectedObjectBuffer.CreateSelected(this.m_pmxDraw);
                    cu.Union(buf);
                    buf = cu;
                }
                else if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                {
                    SelectedObjectBuffer cu = SelectedObjectBuffer.CreateSelected(this.m_pmxDraw);
                    cu.Except(buf);
                    buf = cu;
                }

                buf.SelectObject(this.m_pmxDraw);
                // The view is redrawn so the new selection becomes visible.
                this.m_pmxDraw.UpdateDraw();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 与えられた要素をすべて選択状態にする
        /// </summary>
        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.m_pmxDraw == null) return;
                if (this.m_buf == null) return;

                // Works like btnSelectObject_Click but uses every kind in the buffer. The
                // Shift/Ctrl results go into a fresh capture, so m_buf stays unchanged.
                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    SelectedObjectBuffer cu = SelectedObjectBuffer.CreateSelected(this.m_pmxDraw);
                    cu.Union(m_buf);
                    cu.SelectObject(this.m_pmxDraw);
                }
                else if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                {
                    SelectedObjectBuffer cu = SelectedObjectBuffer.CreateSelected(this.m_pmxDraw);
                    cu.Except(m_buf);
                    cu.SelectObject(this.m_pmxDraw);
                }
                else
                {
                    m_buf.SelectObject(this.m_pmxDraw);
                }

                this.m_pmxDraw.UpdateDraw();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// すべて初期化
        /// </summary>
        public void ClearAll()
        {
            // Unlike btnAllInit_Click, this asks for no confirmation and leaves m_bufPre as it is.
            m_buf.Clear();
            this.lstVertex.Items.Clear();
            this.lstFace.Items.Clear();
            this.lstBone.Items.Clear();
            this.lstBody.Items.Clear();
            this.lstJoint.Items.Clear();

            this.lblCount.Text = "0";
        }

        /// <summary>
        /// リスト内をすべて初期化
        /// </summary>
        private void btnAllInit_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.m_pmxDraw == null) return;
                if (this.m_buf == null) return;
                // The clear happens only after a Yes, and the previous contents are kept in
                // m_bufPre so undo can bring them back.
                if (MessageBox.Show("全て初期化しますか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
                m_bufPre = this.m_buf.Clone();
                this.m_buf.Clear();
                this.lstVertex.Items.Clear();
                this.lstFace.Items.Clear();
                this.lstBone.Items.Clear();
                this.lstBody.Items.Clear();
                this.lstJoint.Items.Clear();
                this.lblCount.Text = "0";
            }
            catch (Exception) { }
        }

        /// <summary>
        /// リスト内の選択状態を初期化
        /// </summary>
        private void btnInitList_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.m_pmxDraw == null) return;
                if (this.m_buf == null) return;
                // Set only when the current tab matched a kind, so with no tab selected (-1) the
                // undo slot keeps its older state.
                bool undoFlag = false;

                // Cloned up front and committed to m_bufPre only if a kind was actually cleared.
                var bufPre = this.m_buf.Clone();

                //ページ選択から全体操作
                if (this.tabControl1.SelectedIndex == 0)
                {
                    this.m_buf.SetVertex(new int[] { });
                    this.lstVertex.Items.Clear();
                    undoFlag = true;
                }
                else if (this.tabControl1.SelectedIndex == 1)
                {
                    this.m_buf.SetFace(new int[] { });
                    this.lstFace.Items.Clear();
                    undoFlag = true;
                }
                else if (this.tabControl1.SelectedIndex == 2)
                {
                    this.m_buf.SetBone(new int[] { });
                    this.lstBone.Items.Clear();
                    undoFlag = true;
                }
                else if (this.tabControl1.SelectedIndex == 3)
                {
                    this.m_buf.SetBody(new int[] { });
                    this.lstBody.Items.Clear();
                    undoFlag = true;
                }
                else if (this.tabControl1.SelectedIndex == 4)
                {
                    this.m_buf.SetJoint(new int[] { });
                    this.lstJoint.Items.Clear();
                    undoFlag = true;
                }

                if(undoFlag)
                    m_bufPre = bufPre;

                this.lblCount.Text = "0";
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 頂点リスト選択変更
        /// </summary>
        private void lstVertex_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // A negative SelectedIndex means no row is selected, for example after the items
                // were cleared, so the view selection is left alone.
                if (this.lstVertex.SelectedIndex < 0) return;
                int[] indices = new int[this.lstVertex.SelectedIndices.Count];
                // Rows line up with m_buf.Vertex by position, because InitializeList filled them
                // in buffer order.
                this.lstVertex.SelectedIndices.CopyTo(indices, 0);

                List<int> list = new List<int>();
                for (int i = 0; i < indices.Length; i++)
                {
                    list.Add(this.m_buf.Vertex[indices[i]]);
                }
                m_pmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, list.ToArray(), true);
                m_pmxDraw.UpdateDraw();

                // The guide position boxes follow the first selected row only, even when several
                // rows are selected.
                SetGuidePosition(this.m_pmxDraw.Pmx.VertexList[this.m_buf.Vertex[indices[0]]].Position);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 面リスト選択変更
        /// </summary>
        private void lstFace_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.lstFace.SelectedIndex < 0) return;
                int[] indices = new int[this.lstFace.SelectedIndices.Count];
                this.lstFace.SelectedIndices.CopyTo(indices, 0);

                List<int> list = new List<int>();
                for (int i = 0; i < indices.Length; i++)
                {
                    // Row r maps to m_buf.Face entries 3r, 3r+1 and 3r+2. For example, row 2 adds
                    // entries 6, 7 and 8. This list does not move the guide position.
                    int index = indices[i] * 3;
                    list.Add(this.m_buf.Face[index]);
                    list.Add(this.m_buf.Face[index + 1]);
                    list.Add(this.m_buf.Face[index + 2]);
                }
                m_pmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Face, list.ToArray(), true);
                m_pmxDraw.UpdateDraw();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// ボーンリスト選択変更
        /// </summary>
        private void lstBone_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.lstBone.SelectedIndex < 0) return;
                int[] indices = new int[this.lstBone.SelectedIndices.Count];
                this.lstBone.SelectedIndices.CopyTo(indices, 0);

                List<int> list = new List<int>();
                for (int i = 0; i < indices.Length; i++)
                {
                    list.Add(this.m_buf.Bone[indices[i]]);
                }
                m_pmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Bone, list.ToArray(), true);
                m_pmxDraw.UpdateDraw();

                // As with vertices, only the first selected bone sets the guide position.
                SetGuidePosition(this.m_pmxDraw.Pmx.BoneList[this.m_buf.Bone[indices[0]]].Position);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 剛体リスト選択変更
        /// </summary>
        private void lstBody_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.lstBody.SelectedIndex < 0) return;
                int[] indices = new int[this.lstBody.SelectedIndices.Count];
                this.lstBody.SelectedIndices.CopyTo(indices, 0);

                List<int> list = new List<int>();
                for (int i = 0; i < indices.Length; i++)
                {
                    list.Add(this.m_buf.Body[indices[i]]);
                }
                m_pmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Body, list.ToArray(), true);
                m_pmxDraw.UpdateDraw();

                // The first selected body's Position fills the guide position boxes.
                SetGuidePosition(this.m_pmxDraw.Pmx.BodyList[this.m_buf.Body[indices[0]]].Position);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// ジョイントリスト選択変更
        /// </summary>
        private void lstJoint_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.lstJoint.SelectedIndex < 0) return;
                int[] indices = new int[this.lstJoint.SelectedIndices.Count];
                this.lstJoint.SelectedIndices.CopyTo(indices, 0);

                List<int> list = new List<int>();
                for (int i = 0; i < indices.Length; i++)
                {
                    list.Add(this.m_buf.Joint[indices[i]]);
                }
                m_pmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Joint, list.ToArray(), true);
                m_pmxDraw.UpdateDraw();

                // The first selected joint's Position fills the guide position boxes.
                SetGuidePosition(this.m_pmxDraw.Pmx.JointList[this.m_buf.Joint[indices[0]]].Position);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// ページ変更
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The count comes from the list box items, not the buffer. An index outside 0 to
                // 4, such as -1 during InitializeList's reset, leaves it at 0.
                int count = 0;
                if (this.tabControl1.SelectedIndex == 0)
                {
                    count = this.lstVertex.Items.Count;
                }
                else if (this.tabControl1.SelectedIndex == 1)
                {
                    count = this.lstFace.Items.Count;
                }
                else if (this.tabControl1.SelectedIndex == 2)
                {
                    count = this.lstBone.Items.Count;
                }
                else if (this.tabControl1.SelectedIndex == 3)
                {
                    count = this.lstBody.Items.Count;
                }
                else if (this.tabControl1.SelectedIndex == 4)
                {
                    count = this.lstJoint.Items.Count;
                }
                this.lblCount.Text = count.ToString();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// ガイド位置をセットする
        /// </summary>
        /// <param name="pos">位置ベクトル</param>
        public void SetGuidePosition(Vec3 pos)
        {
            // ToString uses the current culture, and so does float.TryParse in GetGuidePosition,
            // so the two methods read each other's text consistently.
            txtPosX.Text = pos.X.ToString();
            txtPosY.Text = pos.Y.ToString();
            txtPosZ.Text = pos.Z.ToString();
        }

        /// <summary>
        /// 現在表示されているガイド位置を取得する
        /// </summary>
        /// <returns>ガイド位置</returns>
        public Vec3 GetGuidePosition()
        {
            // A component that fails to parse comes back as 0, because float.TryParse writes 0 on
            // failure. For example, "abc" in X with "1.5" in Y gives (0, 1.5, Z).
            Vec3 pos = Vec3.Zero;
            float.TryParse(txtPosX.Text, out pos.X);
            float.TryParse(txtPosY.Text, out pos.Y);
            float.TryParse(txtPosZ.Text, out pos.Z);
            return pos;
        }

        /// <summary>
        /// プリセット項目選択変更ハンドラ
        /// </summary>
        void tbPreset_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Selections made by InitializePresetList set m_initFlag, so only a user pick
                // loads a preset.
                if (m_initFlag) return;

                int index = this.tbPreset.SelectedIndex;

                var data = PmxEditor.GuidePresetS.PS.PresetList.SafeGet(index);
                // A null result from SafeGet for the index stops the handler before the buffer or
                // the undo slot changes.
                if (data == null) return;

                var buf = PmxEditor.GuidePreset.PresetToBuf(m_pmxDraw.Pmx, data);

                // Recorded before the Shift/Ctrl branch, so every preset load can be undone
                // whichever modifier is held.
                m_bufPre = m_buf.Clone();

                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    m_buf.Union(buf);
                }
                else if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                {
                    m_buf.Except(buf);
                }
                else
                {
                    m_buf = buf;
                }

                // Called without pageMove, so the current tab stays selected after a preset loads.
                InitializeList();
                // With the select-all option checked, the loaded guide also becomes the view's
                // selection and the view is redrawn.
                if (this.MenuItem_PresetSelectAt.Checked)
                {
                    m_buf.SelectObject(this.m_pmxDraw);
                    this.m_pmxDraw.UpdateDraw();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// プリセット追加ボタン 押下時ハンドラ
        /// </summary>
        void tbPresetAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty guide cannot be saved as a preset, so the user gets a warning instead.
                if (m_buf.IsEmpty)
                {
                    MessageBox.Show("選択対象項目がありません.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                using (var form = new PmxEditor.InputDialog())
                {
                    form.Text = "プリセット名";
                    // The dialog opens with a suggested name already selected, so typing replaces
                    // it.
                    form.TextMessage.Text = PmxEditor.GuidePresetS.PS.GetNewPresetName();
                    form.TextMessage.SelectAll();
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        var data = PmxEditor.GuidePreset.BufToPreset(m_pmxDraw.Pmx, m_buf);
                        data.Name = form.TextMessage.Text;
                        PmxEditor.GuidePresetS.PS.PresetList.Add(data);

                        // Selects the newly appended last entry. m_initFlag keeps that selection
                        // from reloading the preset into the buffer.
                        InitializePresetList(PmxEditor.GuidePresetS.PS.PresetList.Count - 1);
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// プリセット名称編集メニュー選択イベントハンドラ
        /// </summary>
        void MenuItem_PresetEditName_Click(object sender, EventArgs e)
        {
            try
            {
                var index = this.tbPreset.SelectedIndex;
                if (index < 0) return;

                var data = PmxEditor.GuidePresetS.PS.PresetList.SafeGet(index);
                if (data == null) return;

                using (var form = new PmxEditor.InputDialog())
                {
                    form.Text = "プリセット名";
                    form.TextMessage.Text = data.Name;
                    form.TextMessage.SelectAll();
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        // The name is changed on the stored preset object itself;
                        // InitializePresetList() with no argument then reselects the same row.
                        data.Name = form.TextMessage.Text;
                        InitializePresetList();
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 上へ移動項目選択イベントハンドラ
        /// </summary>
        void MenuItem_PresetUp_Click(object sender, EventArgs e)
        {
            try
            {
                int index = this.tbPreset.SelectedIndex;
                // The first entry cannot move up, and no selection (-1) is rejected by the same
                // test.
                if (index <= 0) return;
                if (!PmxEditor.GuidePresetS.PS.PresetList.InRange(index)) return;

                var tmp = PmxEditor.GuidePresetS.PS.PresetList[index - 1];
                PmxEditor.GuidePresetS.PS.PresetList[index - 1] = PmxEditor.GuidePresetS.PS.PresetList[index];
                PmxEditor.GuidePresetS.PS.PresetList[index] = tmp;

                // The selection follows the moved item. For example, from index 3, entries 2 and 3
                // swap and row 2 becomes selected.
                InitializePresetList(index - 1);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 下へ移動項目選択イベントハンドラ
        /// </summary>
        void MenuItem_PresetDown_Click(object sender, EventArgs e)
        {
            try
            {
                int index = this.tbPreset.SelectedIndex;
                // The last entry cannot move down: with 4 presets, index 3 fails because 4 - 1 <=
                // 3.
                if (index < 0 || PmxEditor.GuidePresetS.PS.PresetList.Count - 1 <= index) return;
                if (!PmxEditor.GuidePresetS.PS.PresetList.InRange(index)) return;

                var tmp = PmxEditor.GuidePresetS.PS.PresetList[index + 1];
                PmxEditor.GuidePresetS.PS.PresetList[index + 1] = PmxEditor.GuidePresetS.PS.PresetList[index];
                PmxEditor.GuidePresetS.PS.PresetList[index] = tmp;

                InitializePresetList(index + 1);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 削除項目選択イベントハンドラ
        /// </summary>
        void MenuItem_PresetRemove_Click(object sender, EventArgs e)
        {
            try
            {
                int index = this.tbPreset.SelectedIndex;
                if (index < 0) return;
                if (!PmxEditor.GuidePresetS.PS.PresetList.InRange(index)) return;

                if (MessageBox.Show("現在の選択プリセットを削除してもよろしいですか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

                PmxEditor.GuidePresetS.PS.PresetList.RemoveAt(index);

                // Selects the preset before the removed one, or row 0. For example, removing index
                // 0 of three selects the new row 0; removing the only preset leaves sel 0 out of
                // range, so nothing is selected.
                index--;
                index = Math.Max(0, index);
                InitializePresetList(index);
            }
            catch (Exception) { }
        }



        /// <summary>
        /// リスト追加/削除/取得前の状態へ戻す
        /// </summary>
        void MenuItem_UndoSelected_Click(object sender, EventArgs e)
        {
            try
            {
                // Undo needs a recorded state. Swapping rather than discarding means a second undo
                // restores the state the first one replaced.
                if (this.m_bufPre == null) return;
                var buf = this.m_buf.Clone();
                this.m_buf = this.m_bufPre;
                this.m_bufPre = buf;

                // No page jump here; the current tab is kept and its count is refreshed.
                this.InitializeList();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// メニュー表示切替イベントハンドラ
        /// </summary>
        private void tbPresetEdit_DropDownOpening(object sender, EventArgs e)
        {
            try
            {
                // The check is copied from the shared PresetSave setting while m_initFlag is set,
                // so CheckedChanged does not write the same value back; finally clears the flag
                // even after an exception.
                m_initFlag = true;
                this.MenuItem_PresetSave.Checked = PmxEditor.GuidePresetS.PresetSave;
            }
            catch (Exception) { }
            finally { m_initFlag = false; }
        }

        /// <summary>
        /// プリセットリストの初期化
        /// </summary>
        /// <param name="sel">
        /// 選択インデックス<br/>
        /// -1で現在の選択位置を再選択試行
        /// </param>
        void InitializePresetList(int sel = -1)
        {
            // Captured before Items.Clear, which drops the combo's selection.
            int oldIndex = this.tbPreset.SelectedIndex;

            this.tbPreset.BeginUpdate();
            // Each row is rebuilt as "index : name", so after a reorder every row shows its new
            // position.
            this.tbPreset.Items.Clear();

            for (int i = 0; i < PmxEditor.GuidePresetS.PS.PresetList.Count; i++)
            {
                this.tbPreset.Items.Add(i.ToString() + " : " + PmxEditor.GuidePresetS.PS.PresetList[i].Name);
            }

            this.tbPreset.EndUpdate();

            try
            {
                // SelectedIndexChanged fires for the assignments below, and this flag makes
                // tbPreset_SelectedIndexChanged ignore them. The finally block clears the flag on
                // the early return too.
                m_initFlag = true;

                // A valid explicit sel wins. Otherwise the old row is kept if it still exists, and
                // -1 clears the selection.
                if(0 <= sel && sel < tbPreset.Items.Count)
                {
                    tbPreset.SelectedIndex = sel;
                    return;
                }

                if (0 > oldIndex || oldIndex >= this.tbPreset.Items.Count)
                {
                    oldIndex = -1;
                }

                this.tbPreset.SelectedIndex = oldIndex;
            }
            finally
            {
                m_initFlag = false;
            }
        }

        /// <summary>
        /// プリセット自動保存のチェック状態変更イベントハンドラ
        /// </summary>
        void MenuItem_PresetSave_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Programmatic syncing from tbPresetEdit_DropDownOpening is skipped; only a user
                // click updates the shared PmxEditor.GuidePresetS.PresetSave.
                if (m_initFlag) return;

                PmxEditor.GuidePresetS.PresetSave = MenuItem_PresetSave.Checked;
            }
            catch (Exception) { }
        }

        #region IVertexGuideFormConnectorメンバ



        /// <summary>
        /// 現在選択されている頂点のガイドに登録する
        /// </summary>
        void IPEVertexGuideConnector.GetSelectedCurrentVertex()
        {
            // Goes through the button handler, so a Shift or Ctrl key held at call time still
            // turns the get into a merge or removal.
            this.btnGetObject_Click(this, EventArgs.Empty);
        }
        /// <summary>
        /// 登録されている頂点を選択状態（アウトライン）にする
        /// </summary>
        void IPEVertexGuideConnector.SelectVertex()
        {
            // Selects every kind stored in the guide, not only vertices, and honours Shift and
            // Ctrl like the button.
            this.btnSelectAll_Click(this, EventArgs.Empty);
        }
        /// <summary>
        /// 現在登録されている頂点のインデックスリストを返す
        /// </summary>
        int[] IPEVertexGuideConnector.GetVertexIndices()
        {
            int count = this.lstVertex.Items.Count;
            var indices = new int[count];
            for (int i = 0; i < count; i++)
            {
                // Items are ints after SetVertexIndices but formatted strings after
                // InitializeList; for a string row the index comes from m_buf.Vertex at the same
                // position.
                indices[i] = this.lstVertex.Items[i] is int ? (int)this.lstVertex.Items[i] : this.m_buf.Vertex[i];
            }
            return indices;
        }
        /// <summary>
        /// 頂点のインデックスをガイドに登録する
        /// </summary>
        void IPEVertexGuideConnector.SetVertexIndices(int[] indices)
        {
            // Only the vertex list box is replaced; m_buf, the other lists and lblCount stay as
            // they were.
            this.lstVertex.Items.Clear();
            for (int i = 0, len = indices.Length; i < len; i++)
            {
                this.lstVertex.Items.Add(indices[i]);
            }
        }
        #endregion

        #region IPEBaseWindowConnectorメンバ

        /// <summary>
        /// 表示状態を取得/設定する
        /// </summary>
        bool IPEBaseWindowConnector.Visible
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }
        /// <summary>
        /// ウィンドウの位置を設定する
        /// </summary>
        System.Drawing.Point IPEBaseWindowConnector.Location
        {
            get { return this.Location; }
            // Values set through the interface pass through PmxEditor.CE.LimitPos_ScreenSize
            // before they are applied to the form.
            set { this.Location = PmxEditor.CE.LimitPos_ScreenSize(this, value); }
        }
        /// <summary>
        /// ウィンドウにフォーカスを当てる
        /// </summary>
        bool IPEBaseWindowConnector.Focus()
        {
            return this.Focus();
        }

        

        #endregion

    }
}
