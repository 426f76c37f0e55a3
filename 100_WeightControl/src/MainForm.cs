/*
 * Drives a weight-editing window for a PMX editor plugin. It pulls the current model from the host
 * connector, lists the vertices selected in the PMX view, and lets the user set up to four bones
 * and weights per vertex. The vertex list, the bone combos and the four weight rows (text box,
 * track bar, step buttons, lock box, coloured strip) are kept in step through shared helpers. The
 * text boxes hold the working weights that every adjustment reads, changes and writes back. PMX is
 * refetched on get, reload and undo, and bUpdate_Click writes the chosen bones and weights into it
 * and pushes it to the host. The weight-type radio buttons and lock boxes decide which rows are
 * enabled and how a change to one bone is shared among the others.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Form;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using SlimDX;

namespace WeightControl
{
    public partial class MainForm : Form
    {
        #region フィールド
        /// <summary>
        /// Host objects. args is set by SetHostArgs, and InitializeValue derives host, connect, the
        /// view connectors and PMX from it. Every handler goes through these fields, so they must
        /// be filled before any button is used.
        /// </summary>
        IPERunArgs args;
        IPEPluginHost host;
        IPEConnector connect;
        /// <summary>
        /// Model state that every vertex index in the list refers to. The bone objects in the combo
        /// boxes are taken from this same object, and UpdateVertexForm matches them by reference.
        /// Bones and vertices must therefore come from the same PMX state.
        /// </summary>
        IPXPmx PMX;
        PEPlugin.View.IPETransformViewConnector TView;
        PEPlugin.View.IPEPMDViewConnector PMDView;
        /// <summary>
        /// Scale between a weight in 0..1 and a track bar position. It equals the track bars'
        /// Maximum of 10,000,000 set in InitializeComponent, so weight 1 fills a bar and weight
        /// 0.25 maps to 2,500,000.
        /// </summary>
        static readonly private int resolution = 10000000; 
        #endregion
        #region セッター関係
        /// <summary>
        /// Entry point for the host: stores the run arguments and fills the connector fields at
        /// once. MainForm_Load calls InitializeValue again, and that call reads args, so this
        /// method has to run before the form is first shown.
        /// </summary>
        public void SetHostArgs(IPERunArgs args) { 
            this.args = args;
            InitializeValue();
        }
        #endregion
        #region 内部クラス
        /// <summary>
        /// Pairs the text to show with the object behind it. InitializeComponent sets DisplayMember
        /// to Name and ValueMember to Item, so the lists and combos show Name. In the vertex list,
        /// Item is a boxed int vertex index. In the bone combos, Item is an IPXBone, or null for
        /// the empty entry.
        /// </summary>
        private class ListBoxElement : ICloneable  //リストボックスの要素が何か扱いやすいようにName,Itemプロパティを持つコンテナ
        {
            private string _Name;
            private Object _Item;

            public ListBoxElement(string Name=null,Object Item = null) { 
                this.Item=Item;
                this.Name=Name;
            }
            /// <summary>
            /// Copy constructor used by Clone. It copies Name and the Item reference, so a clone
            /// points at the same bone object or boxed index as the source.
            /// </summary>
            protected ListBoxElement(ListBoxElement obj)
            {
                this.Item = obj.Item;
                this.Name = obj.Name;
            }
            public string Name {
                get { return _Name;}
                set { _Name = value;}
            }
            public Object Item {
                get { return _Item;}
                set { _Item = value;}
            }
            public virtual Object Clone()
            {
                return new ListBoxElement(this);
            }
        }
        /// <summary>
        /// Bone and weight of one used slot. GetVertewWeightList builds a list of these so that
        /// VertexNormarized can move the used slots to the front while keeping each weight with its
        /// bone.
        /// </summary>
        public class VertexWeight //頂点とボーンの組を持つ
        {
            private IPXBone _Bone;
            private float _Weight;
            public VertexWeight() { 
            }
            public IPXBone Bone {
                get { return _Bone;}
                set { _Bone = value;}
            }
            public float Weight {
                get { return _Weight;}
                set { _Weight = value;}
            }
        }
        #endregion
        #region イベントハンドラ
        #region MainForm
        public MainForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// When the user closes the window, the close is cancelled and the window is only hidden.
        /// The instance, its vertex list and its combos therefore survive and can be shown again.
        /// Closes for any other reason, such as Windows shutdown or Application.Exit, go through.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)//閉じるときは非表示にする
        {
            if (e.CloseReason == CloseReason.UserClosing) { 
                              e.Cancel = true;
                              this.Visible = false;
            }
        }

        #endregion
        #region 初期化
        /// <summary>
        /// Fetches the host, connector, current PMX state, and the PMD and transform view
        /// connectors from args. This fails with a NullReferenceException if args has not been set.
        /// </summary>
        private void InitializeValue() { 
            this.host = this.args.Host;
            this.connect = this.host.Connector;
            this.PMX = this.connect.Pmx.GetCurrentState();
            this.PMDView = connect.View.PMDView;
            this.TView = connect.View.TransformView;
            
        }
        #endregion
        #region PCA用アップデータ
        /// <summary>
        /// Pushes PMX to the host first and only then refreshes the transform view and the PMD
        /// view's weights and drawing, so the views show the state that was just sent.
        /// </summary>
        private void UpdateModel()
        {
            this.connect.Pmx.Update(this.PMX);
            this.TView.UpdateView();
            this.PMDView.UpdateModel_Weight();
            this.PMDView.UpdateView();
        }
        /// <summary>
        /// Refreshes the connector fields and PMX when the form loads. This relies on args having
        /// been given through SetHostArgs.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            InitializeValue();
        }
        private void cAutoUpdate4TransFormView_CheckedChanged(object sender, EventArgs e)
        {

        }

        #endregion
    
        #endregion
        #region PMXView関係
        /// <summary>
        /// Rebuilds the display text of every list entry from the current PMX after a write, undo
        /// or reload has changed bones or the SDEF flag. Each entry keeps its vertex index and only
        /// its Name changes. Every stored index must still be valid in PMX, or the indexer fails.
        /// </summary>
        private void ReloadVertexListBox() { //現在のリストに表示されている頂点の名前を更新する
            for (int i = 0; i < this.VertexListBox.Items.Count; i++) {
                ListBoxElement Elem = ((ListBoxElement)this.VertexListBox.Items[i]);
                int VertexIndex = (int)Elem.Item;
                IPXVertex Vertex = this.PMX.Vertex[VertexIndex];
                Elem.Name = GetVertexListBoxName(VertexIndex);
                // Assigning the element back into Items makes the ListBox replace the string it
                // shows. Changing Name alone would leave the old text on screen.
                this.VertexListBox.Items[i] = Elem;
            }
        }
        /// <summary>
        /// Fills all four bone combos with the same entries: a shared empty entry at index 0 whose
        /// Item is null, then one entry per bone in PMX order. With N bones, each combo holds N+1
        /// items and bone i sits at index i+1. bUpdate_Click treats index 0 as "no bone".
        /// UpdateVertexForm selects index 0 for an empty slot because null equals null.
        /// </summary>
        private void GetBoneList() { //番兵Null付きでボーンのリスト取得
            ListBoxElement Null = new ListBoxElement();
            Null.Name = "";
            Null.Item = null;
            this.cBone1.Items.Clear();
            this.cBone1.Items.Add(Null);
            for (int i = 0; i < this.PMX.Bone.Count; i++) { 
                ListBoxElement Elem = new ListBoxElement();
                Elem.Name = this.PMX.Bone[i].Name;
                Elem.Item = this.PMX.Bone[i];
                this.cBone1.Items.Add(Elem);
            }

            this.cBone2.Items.Clear();
            this.cBone2.Items.Add(Null);
            for (int i = 0; i < this.PMX.Bone.Count; i++)
            {
                ListBoxElement Elem = new ListBoxElement();
                Elem.Name = this.PMX.Bone[i].Name;
                Elem.Item = this.PMX.Bone[i];
                this.cBone2.Items.Add(Elem);
            }

            this.cBone3.Items.Clear();
            this.cBone3.Items.Add(Null);
            for (int i = 0; i < this.PMX.Bone.Count; i++)
            {
                ListBoxElement Elem = new ListBoxElement();
                Elem.Name = this.PMX.Bone[i].Name;
                Elem.Item = this.PMX.Bone[i];
                this.cBone3.Items.Add(Elem);
            }

            this.cBone4.Items.Clear();
            this.cBone4.Items.Add(Null);
            for (int i = 0; i < this.PMX.Bone.Count; i++)
            {
                ListBoxElement Elem = new ListBoxElement();
                Elem.Name = this.PMX.Bone[i].Name;
                Elem.Item = this.PMX.Bone[i];
                this.cBone4.Items.Add(Elem);
            }
        }
        /// <summary>
        /// Builds the list text in the order the list tooltip names: the index, then S for an SDEF
        /// vertex or B otherwise, then the names of the non-null bones. A BDEF2 vertex 12 on bones
        /// Hip and Leg reads "12 /B /Hip /Leg". Empty slots are skipped, so a vertex with only
        /// Bone3 set shows a single name.
        /// </summary>
        private string GetVertexListBoxName(int VertexIndex) { //リストの要素名を取得
            IPXVertex targetVertex = this.PMX.Vertex[VertexIndex];
            string Name = VertexIndex.ToString();
            if (targetVertex.SDEF) { Name += " /"; Name += "S"; } else { Name += " /"; Name += "B"; }
            if (targetVertex.Bone1 != null) { Name += " /"; Name += targetVertex.Bone1.Name; }
            if (targetVertex.Bone2 != null) { Name += " /"; Name += targetVertex.Bone2.Name; }
            if (targetVertex.Bone3 != null) { Name += " /"; Name += targetVertex.Bone3.Name; }
            if (targetVertex.Bone4 != null) { Name += " /"; Name += targetVertex.Bone4.Name; }
            return Name;
        }
        /// <summary>
        /// Refetches PMX and replaces the vertex list with the vertices currently selected in the
        /// PMX view. It then rebuilds the bone combos from that same PMX and shows the first
        /// vertex. The combos are rebuilt after the refetch so that their entries and the vertices'
        /// bones are the same objects for UpdateVertexForm's reference match.
        /// </summary>
        private void bGetSelectedVertex_Click(object sender, EventArgs e)
        {
            try
            {
                //PMX再取得
                this.PMX = connect.Pmx.GetCurrentState();
                //頂点リスト作成
                this.VertexListBox.Items.Clear();
                // Each entry stores the view's vertex index as Item and uses it to build the
                // display name. The list order follows the order of the indices the view returns.
                for (int i = 0; i < this.connect.View.PmxView.GetSelectedVertexIndices().Length; i++)
                {
                    ListBoxElement Elem = new ListBoxElement();
                    Elem.Name = GetVertexListBoxName(this.connect.View.PmxView.GetSelectedVertexIndices()[i]);
                    Elem.Item = this.connect.View.PmxView.GetSelectedVertexIndices()[i];
                    this.VertexListBox.Items.Add(Elem);
                    
                    
                }
                //ボーンリスト取得
                GetBoneList();
                // With an empty view selection, the list stays empty and the form fields keep
                // whatever they showed before.
                if (this.VertexListBox.Items.Count > 0)
                {
                    // Setting SelectedIndex raises SelectedIndexChanged, whose handler already
                    // selects the vertex in the view and fills the form. The lines below then set
                    // the view selection to this one vertex and move the camera rotation centre to
                    // its position.
                    this.VertexListBox.SelectedIndex = 0;
                    ListBoxElement Elem = ((ListBoxElement)this.VertexListBox.Items[0]);
                    List<int> SlectedVertex = new List<int>();
                    SlectedVertex.Add((int)Elem.Item);
                    this.connect.View.PmxView.SetSelectedVertexIndices(SlectedVertex.ToArray());
                    this.connect.View.PmxView.CameraRotateCenter = this.PMX.Vertex[(int)Elem.Item].Position;
                    this.connect.View.PmxView.UpdateView();
                    UpdateVertexForm((int)Elem.Item, PMX.Vertex[(int)Elem.Item]);
                }
            }
            catch
            {
                // Any failure in the steps above, such as a missing connector or a bad index,
                // leaves this handler as a new exception whose message says the vertex list could
                // not be obtained.
                throw new Exception("頂点リストを取得できませんでした。");
            }
        }
        /// <summary>
        /// Linear search by name in PMX order. The first bone with an equal name wins, so with
        /// duplicate names the lower index is returned. With e left at 0, a miss returns -1; any
        /// other e makes a miss throw an exception naming the bone.
        /// </summary>
        private int GetBoneIndex(string BoneName, int e = 0)//番兵
        { //ボーン名からボーンのインデックス取得 なかったら-1
            for (int i = 0; i < this.PMX.Bone.Count; i++) {
                if (this.PMX.Bone[i].Name == BoneName) {
                    return i;
                }
            }
            if (e == 0)
            {
                return -1;
            }
            else { 
                    throw new System.Exception(BoneName + "ボーンが存在しません。");
            }
        }
        /// <summary>
        /// Same search as the name overload, but it compares bone objects with Equals. A miss gives
        /// -1 for e equal to 0 and an exception for any other e.
        /// </summary>
        private int GetBoneIndex(IPXBone Bone, int e = 0)
        { //ボーンからボーンのインデックス取得 なかったら-1
            for (int i = 0; i < this.PMX.Bone.Count; i++)
            {
                if (this.PMX.Bone[i].Equals(Bone))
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
                throw new System.Exception(Bone.Name+ "ボーンが存在しません。");
            }

        }
        /// <summary>
        /// Draws the four weights as adjoining coloured strips. Each panel is weight × 200 pixels
        /// wide (truncated) and 10 pixels high, and panels 2 to 4 start where the previous one
        /// ends, on pBone1's row. For weights 0.25, 0.75, 0, 0 with pBone1 at x 560, strip 1 is 50
        /// px wide, strip 2 starts at 610 and is 150 px wide, and strips 3 and 4 are 0 px wide at
        /// 760.
        /// </summary>
        private void UpdateBoneBar(V4 Weight) //バーを更新
        {
            this.pBone1.Size = new Size((int)(Weight.X * 100 * 2), 10);
            this.pBone2.Location = new Point(this.pBone1.Location.X + this.pBone1.Size.Width, this.pBone1.Location.Y);
            this.pBone2.Size = new Size((int)(Weight.Y * 100 * 2), 10);
            this.pBone3.Location = new Point(this.pBone2.Location.X + this.pBone2.Size.Width, this.pBone1.Location.Y);
            this.pBone3.Size = new Size((int)(Weight.Z * 100 * 2), 10);
            this.pBone4.Location = new Point(this.pBone3.Location.X + this.pBone3.Size.Width, this.pBone1.Location.Y);
            this.pBone4.Size = new Size((int)(Weight.W * 100 * 2), 10);
        }
        /// <summary>
        /// Converts each weight to a bar position by multiplying by resolution and truncating, so
        /// 0.3f gives about 3,000,000. TrackBar.Value throws ArgumentOutOfRangeException outside
        /// 0..Maximum, so every weight must lie in 0..1. UpdateWeight clamps its values before
        /// calling this; UpdateVertexForm passes the stored weights through unchanged.
        /// </summary>
        private void UpdateTrackBar(V4 Weight) { 
            this.tBarBone1.Value=(int)(Weight.X * resolution);
            this.tBarBone2.Value=(int)(Weight.Y * resolution);
            this.tBarBone3.Value=(int)(Weight.Z * resolution);
            this.tBarBone4.Value = (int)(Weight.W * resolution);
        }
        /// <summary>
        /// UpdateWeight, the drag handlers, GetUnLockWeight and bUpdate_Click all parse these text
        /// boxes back. They must therefore always hold text that float.Parse accepts under the
        /// current culture, which is the culture float.ToString writes in here.
        /// </summary>
        private void UpdateText(V4 Weight)
        {
            this.tWeight1.Text = Weight.X.ToString();
            this.tWeight2.Text = Weight.Y.ToString();
            this.tWeight3.Text = Weight.Z.ToString();
            this.tWeight4.Text = Weight.W.ToString();
         }
        
        /// <summary>
        /// Shows one vertex in every field: the label, the weights as text, bars and strips, the
        /// SDEF C/R0/R1 values, the bone combos and the weight-type radio. Bone combos are matched
        /// by reference against the vertex's bones, so they must have been built from the PMX the
        /// vertex came from. A bone with no match leaves that combo's previous selection in place.
        /// </summary>
        private void UpdateVertexForm(int Index,IPXVertex vertex)
        {
            // With several rows selected, only the label changes. All other fields show the vertex
            // passed in, which the callers take from SelectedIndex, the first selected row.
            if (this.VertexListBox.SelectedIndices.Count > 1)
            {
                this.VertexInfo.Text = "複数選択";
            }
            else {
                this.VertexInfo.Text = Index.ToString()+" ( " + vertex.Position.X +", "+ vertex.Position.Y+", "+ vertex.Position.Z+" )";
            }
            // The same four weights go to the text boxes, track bars and strips, so all three
            // agree before any step button reads the text.
            UpdateText(new V4(vertex.Weight1, vertex.Weight2, vertex.Weight3, vertex.Weight4));
            UpdateTrackBar(new V4(vertex.Weight1, vertex.Weight2, vertex.Weight3, vertex.Weight4));
            UpdateBoneBar(new V4(vertex.Weight1, vertex.Weight2, vertex.Weight3, vertex.Weight4));
            this.tCX.Text  = vertex.SDEF_C.X.ToString();
            this.tCY.Text = vertex.SDEF_C.Y.ToString();
            this.tCZ.Text = vertex.SDEF_C.Z.ToString();  
            this.tR0X.Text = vertex.SDEF_R0.X.ToString();
            this.tR0Y.Text = vertex.SDEF_R0.Y.ToString();
            this.tR0Z.Text = vertex.SDEF_R0.Z.ToString();
            this.tR1X.Text = vertex.SDEF_R1.X.ToString();
            this.tR1Y.Text = vertex.SDEF_R1.Y.ToString();
            this.tR1Z.Text = vertex.SDEF_R1.Z.ToString();
            // Each loop scans every entry and keeps the last match. An empty slot matches the
            // shared null entry at index 0.
            for (int i = 0; i < this.cBone1.Items.Count; i++) {
                ListBoxElement Elem = ((ListBoxElement)this.cBone1.Items[i]);
                if ((IPXBone)Elem.Item == vertex.Bone1) { 
                    this.cBone1.SelectedIndex = i;
                }
            }
            for (int i = 0; i < this.cBone2.Items.Count; i++)
            {
                ListBoxElement Elem = ((ListBoxElement)this.cBone2.Items[i]);
                if ((IPXBone)Elem.Item == vertex.Bone2)
                {
                    this.cBone2.SelectedIndex = i;
                }
            }
            for (int i = 0; i < this.cBone3.Items.Count; i++)
            {
                ListBoxElement Elem = ((ListBoxElement)this.cBone3.Items[i]);
                if ((IPXBone)Elem.Item == vertex.Bone3)
                {
                    this.cBone3.SelectedIndex = i;
                }
            }
            for (int i = 0; i < this.cBone4.Items.Count; i++)
            {
                ListBoxElement Elem = ((ListBoxElement)this.cBone4.Items[i]);
                if ((IPXBone)Elem.Item == vertex.Bone4)
                {
                    this.cBone4.SelectedIndex = i;
                }
            }
            // Setting Checked raises that radio's CheckedChanged handler, which enables the rows
            // for the type and, for the BDEF types, clears all lock boxes. If the radio is already
            // checked, no event fires and the lock boxes keep their state. The BDEF checks return
            // false for SDEF vertices, so those reach rSDEF. A non-SDEF vertex with no bones
            // matches nothing and only gets a message that its weight state is invalid.
            if (CheckBDEF1(vertex)) { 
                this.rBDEF1.Checked=true;
            }else if(CheckBDEF2(vertex)){
                this.rBDEF2.Checked = true;
            }else if(CheckBDEF3(vertex)){
                this.rBDEF3.Checked = true;
            }else if(CheckBDEF4(vertex)){
                this.rBDEF4.Checked = true;
            }else if(CheckSDEF(vertex)){
                this.rSDEF.Checked = true;
            }
            else{
                MessageBox.Show("ウェイトの状態が不正です。");
            }
        }
        /// <summary>
        /// Mirrors the list selection into the PMX view: the vertex indices of all selected rows
        /// become the view's selection. The form then shows the row at SelectedIndex, the lowest
        /// selected index. When the selection is cleared, SelectedIndex is -1 and nothing happens.
        /// </summary>
        private void VertexListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.VertexListBox.SelectedIndex >= 0)
            {
                List<int> SlectedVertex = new List<int>();
                for (int i = 0; i < this.VertexListBox.SelectedIndices.Count;i++ ) { 
                    ListBoxElement Elem = ((ListBoxElement)this.VertexListBox.Items[this.VertexListBox.SelectedIndices[i]]);
                    SlectedVertex.Add((int)Elem.Item);
                }
                this.connect.View.PmxView.SetSelectedVertexIndices(SlectedVertex.ToArray());
                this.connect.View.PmxView.UpdateView();
                ListBoxElement ListItem = ((ListBoxElement)this.VertexListBox.Items[this.VertexListBox.SelectedIndex]);
                UpdateVertexForm((int)ListItem.Item, PMX.Vertex[(int)ListItem.Item]);
            }
        }
        /// <summary>
        /// Linear search for a vertex by Equals in PMX order. A miss returns -1 when e is 0 and
        /// throws for any other e.
        /// </summary>
        private int GetVertexIndex(IPXVertex Vertex, int e = 0)//番兵
        {
            for (int i = 0; i < this.PMX.Vertex.Count; i++)
            {
                if (this.PMX.Vertex[i].Equals(Vertex))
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
                    throw new System.Exception("該当頂点が存在しません。");
                }
        }
        /// <summary>
        /// Collects the non-null bone slots, in slot order, together with their weights. A vertex
        /// with Bone1 A at 0.3, Bone2 null and Bone3 B at 0.7 gives [A 0.3, B 0.7]. The weight
        /// stored in a null slot is dropped.
        /// </summary>
        private List<VertexWeight> GetVertewWeightList(IPXVertex Vertex) { //ウェイト列挙子を取得
            List<VertexWeight> WeightList = new List<VertexWeight>();
            if (Vertex.Bone1 != null) {
                VertexWeight Weight = new VertexWeight();
                Weight.Bone= Vertex.Bone1;
                Weight.Weight = Vertex.Weight1;
                WeightList.Add(Weight);
            }
            if (Vertex.Bone2 != null)
            {
                VertexWeight Weight = new VertexWeight();
                Weight.Bone = Vertex.Bone2;
                Weight.Weight = Vertex.Weight2;
                WeightList.Add(Weight);
            }
            if (Vertex.Bone3 != null)
            {
                VertexWeight Weight = new VertexWeight();
                Weight.Bone = Vertex.Bone3;
                Weight.Weight = Vertex.Weight3;
                WeightList.Add(Weight);
            }
            if (Vertex.Bone4 != null)
            {
                VertexWeight Weight = new VertexWeight();
                Weight.Bone = Vertex.Bone4;
                Weight.Weight = Vertex.Weight4;
                WeightList.Add(Weight);
            }
            return WeightList;
        }
        /// <summary>
        /// Same scan as GetVertewWeightList, but it returns only the bones. Its Count is what the
        /// CheckBDEF methods use as the number of bones in use.
        /// </summary>
        private List<IPXBone> GetWeightBoneList(IPXVertex Vertex) { //ボーン列挙子を取得
            List<IPXBone> BoneList = new List<IPXBone>();
            if (Vertex.Bone1 != null)
            {
                BoneList.Add(Vertex.Bone1);
            }
            if (Vertex.Bone2 != null)
            {
                BoneList.Add(Vertex.Bone2);
            }
            if (Vertex.Bone3 != null)
            {
                BoneList.Add(Vertex.Bone3);
            }
            if (Vertex.Bone4 != null)
            {
                BoneList.Add(Vertex.Bone4);
            }
            return BoneList;
        }
        /// <summary>
        /// The type is read from how many slots are non-null, not from which slots they are: Bone1
        /// null with only Bone3 set still counts as BDEF1. SDEF is tested first, so an SDEF vertex
        /// never reports as any BDEF type.
        /// </summary>
        private Boolean CheckBDEF1(IPXVertex Vertex) {
            if (CheckSDEF(Vertex))
            {
                return false;
            }
            if (GetWeightBoneList(Vertex).Count == 1) { return true; }  else { return false; }
        }
        private Boolean CheckBDEF2(IPXVertex Vertex)
        {
            if (CheckSDEF(Vertex))
            {
                return false;
            }
            if (GetWeightBoneList(Vertex).Count == 2) { return true; } else { return false; }
        }
        private Boolean CheckBDEF3(IPXVertex Vertex)
        {
            if (CheckSDEF(Vertex))
            {
                return false;
            }
            if (GetWeightBoneList(Vertex).Count == 3) { return true; } else { return false; }
        }
        private Boolean CheckBDEF4(IPXVertex Vertex)
        {
            if (CheckSDEF(Vertex))
            {
                return false;
            }
            if (GetWeightBoneList(Vertex).Count == 4) { return true; } else { return false; }
        }
        /// <summary>
        /// SDEF is a flag on the vertex and does not depend on the bone count.
        /// </summary>
        private Boolean CheckSDEF(IPXVertex Vertex) { return Vertex.SDEF; }
        /// <summary>
        /// Returns a clone whose used bones are packed into the first slots in their old order,
        /// with weights scaled to sum to 1 for that type. Example: Bone1 A at 0.3, Bone2 null and
        /// Bone3 B at 0.3 become Bone1 A and Bone2 B at 0.5 each, with slots 3 and 4 cleared. For
        /// SDEF, only the first two packed weights are kept and rescaled.
        /// </summary>
        private IPXVertex VertexNormarized(IPXVertex Vertex)
        {
            IPXVertex OutVertex = (IPXVertex)Vertex.Clone();
            // The list is taken before the slots are cleared, so it still holds the old bones and
            // weights to copy back.
            List<VertexWeight> BoneList = GetVertewWeightList(OutVertex);
            OutVertex.Bone1 = null;
            OutVertex.Weight1 = 0;
            OutVertex.Bone2 = null;
            OutVertex.Weight2 = 0;
            OutVertex.Bone3 = null;
            OutVertex.Weight3 = 0;
            OutVertex.Bone4 = null;
            OutVertex.Weight4 = 0;
            for (int i = 0; i < BoneList.Count; i++)
            {
                if (i == 0 && BoneList[i].Bone != null) {
                    OutVertex.Bone1 = BoneList[i].Bone;
                    OutVertex.Weight1 = BoneList[i].Weight;
                }
                if (i == 1 && BoneList[i].Bone != null)
                {
                    OutVertex.Bone2 = BoneList[i].Bone;
                    OutVertex.Weight2 = BoneList[i].Weight;
                }
                if (i == 2 && BoneList[i].Bone != null)
                {
                    OutVertex.Bone3 = BoneList[i].Bone;
                    OutVertex.Weight3 = BoneList[i].Weight;
                }
                if (i == 3 && BoneList[i].Bone != null)
                {
                    OutVertex.Bone4 = BoneList[i].Bone;
                    OutVertex.Weight4 = BoneList[i].Weight;
                }
            }
            // The type checks look at the original Vertex. Packing does not change how many bones
            // are non-null, so they agree with OutVertex.
            if (CheckBDEF1(Vertex)) 
            {
                // A single bone gets weight w/w, which is 1 for any non-zero weight; the other
                // slots are zeroed.
                OutVertex.Weight1 = OutVertex.Weight1 / OutVertex.Weight1;
                OutVertex.Weight2 = 0;
                OutVertex.Weight3 = 0;
                OutVertex.Weight4 = 0;
                return OutVertex;
            }else if (CheckBDEF2(Vertex))
            {
                float Sum = OutVertex.Weight1 + OutVertex.Weight2;
                OutVertex.Weight1 = OutVertex.Weight1 / Sum;
                OutVertex.Weight2 = OutVertex.Weight2 / Sum;
                OutVertex.Weight3 = 0;
                OutVertex.Weight4 = 0;
                return OutVertex;
            }else if (CheckBDEF3(Vertex))
            {
                float Sum = OutVertex.Weight1 + OutVertex.Weight2 + OutVertex.Weight3;
                OutVertex.Weight1 = OutVertex.Weight1 / Sum;
                OutVertex.Weight2 = OutVertex.Weight2 / Sum;
                OutVertex.Weight3 = OutVertex.Weight3 / Sum;
                OutVertex.Weight4 = 0;
                return OutVertex;
            }
            else if (CheckBDEF4(Vertex))
            {
                float Sum = OutVertex.Weight1 + OutVertex.Weight2 + OutVertex.Weight3 + OutVertex.Weight4;
                OutVertex.Weight1 = OutVertex.Weight1 / Sum;
                OutVertex.Weight2 = OutVertex.Weight2 / Sum;
                OutVertex.Weight3 = OutVertex.Weight3 / Sum;
                OutVertex.Weight4 = OutVertex.Weight4 / Sum;
                return OutVertex;
            }
            else if (CheckSDEF(Vertex))
            {
                // SDEF keeps only two weights; for example, 0.2 and 0.6 sum to 0.8 and become 0.25
                // and 0.75.
                float Sum = OutVertex.Weight1 + OutVertex.Weight2;
                OutVertex.Weight1 = OutVertex.Weight1 / Sum;
                OutVertex.Weight2 = OutVertex.Weight2 / Sum;
                OutVertex.Weight3 = 0;
                OutVertex.Weight4 = 0;
                return OutVertex;
            }
            // Reached only for a non-SDEF vertex with no bones. In that case the original vertex
            // itself is returned, not the clone.
            return Vertex;
        }
        /// <summary>
        /// Maps a point in the unit square to bar positions with the axis reversed. x = 0 gives
        /// resolution and x = 1 gives 0, so x = 0.25 gives 7,500,000. BarVal2Vector2 is its
        /// inverse.
        /// </summary>
        private Point Vector2BarVal(Vector2 Vector)
        {
            return new Point((int)(resolution - resolution * Vector.X), (int)(resolution - resolution * Vector.Y));
        }
        /// <summary>
        /// Inverse of Vector2BarVal: position 2,500,000 gives (10,000,000 − 2,500,000) / 10,000,000
        /// = 0.75.
        /// </summary>
        private Vector2 BarVal2Vector2(int HVal, int VVal)
        {
            return new Vector2((float)((float)resolution - (float)HVal)/resolution, (float)((float)resolution - (float)VVal)/resolution); ;
        }
        private V4 GetWeight(int HVal, int VVal){
            return GetWeight(BarVal2Vector2(HVal, VVal));
        }
        /// <summary>
        /// Turns a point in the unit square into raw weights for the checked type by inverse
        /// distance: bone 1 sits at (0,0), bone 2 at (1,0), bone 3 at (0,1) and bone 4 at (1,1).
        /// Results are not normalised. A point exactly on a corner would get an infinite weight, so
        /// each corner is replaced by a one-hot weight. With no radio checked, all four weights are
        /// 0.
        /// </summary>
        private V4 GetWeight(Vector2 point)
        {//各頂点から距離の逆数をウェイト値にしている
            if (this.rBDEF1.Checked)
            {
                float w1 = 1;
                float w2 = 0;
                float w3 = 0;
                float w4 = 0;
                return new V4(w1, w2, w3, w4);
            }
            else if (this.rBDEF2.Checked)
            {//左 1-x,x,0,0
                // BDEF2 uses only the x coordinate. For x = 0.25 this gives 1/0.25 = 4 and 1/0.75
                // ≈ 1.33, which is 0.75 and 0.25 once normalised.
                float w1 = 1 / Vector2.Distance(Vector2.Zero, new Vector2(point.X, 0));
                float w2 = 1 / Vector2.Distance(Vector2.UnitX, new Vector2(point.X, 0));
                float w3 = 0;
                float w4 = 0;
                if (point == Vector2.Zero)
                {//左上 1,0,0,0
                    w1 = 1;
                    w2 = 0;
                    w3 = 0;
                    w4 = 0;
                }
                if (point == Vector2.UnitX)
                {//上 0,1,0,0
                    w1 = 0;
                    w2 = 1;
                    w3 = 0;
                    w4 = 0;
                }
                return new V4(w1, w2, w3, w4);
            }
            else if (this.rBDEF3.Checked)
            {//中 0.33,0.33,0.33,0,0
                // At the centre (0.5, 0.5) all three corners are about 0.707 away, so each weight
                // is about 1.414, an equal third once normalised.
                float w1 = 1 / Vector2.Distance(Vector2.Zero, point);
                float w2 = 1 / Vector2.Distance(Vector2.UnitX, point);
                float w3 = 1 / Vector2.Distance(Vector2.UnitY, point);
                float w4 = 0;
                if (point == Vector2.Zero)
                {//左上 1,0,0,0
                    w1 = 1;
                    w2 = 0;
                    w3 = 0;
                    w4 = 0;
                }
                if (point == Vector2.UnitX)
                {//上 0,1,0,0
                    w1 = 0;
                    w2 = 1;
                    w3 = 0;
                    w4 = 0;
                }
                if (point == Vector2.UnitY)
                {//下 0,0,1,0
                    w1 = 0;
                    w2 = 0;
                    w3 = 1;
                    w4 = 0;
                }
                return new V4(w1, w2, w3, w4);
            }
            else if (this.rBDEF4.Checked)
            {
                float w1 = 1 / Vector2.Distance(Vector2.Zero, point);
                float w2 = 1 / Vector2.Distance(Vector2.UnitX, point);
                float w3 = 1 / Vector2.Distance(Vector2.UnitY, point);
                // The fourth bone uses the corner (1,1). At the centre all four weights are about
                // 1.414, an equal quarter once normalised.
                float w4 = 1 / Vector2.Distance(Vector2.UnitX+Vector2.UnitY, point);
                if (point == Vector2.Zero)
                {//左上 1,0,0,0
                    w1 = 1;
                    w2 = 0;
                    w3 = 0;
                    w4 = 0;
                }
                if (point == Vector2.UnitX)
                {//上 0,1,0,0
                    w1 = 0;
                    w2 = 1;
                    w3 = 0;
                    w4 = 0;
                }
                if (point == Vector2.UnitY)
                {//下 0,0,1,0
                    w1 = 0;
                    w2 = 0;
                    w3 = 1;
                    w4 = 0;
                }
                if (point == Vector2.UnitX+Vector2.UnitY)
                {//右下 0,0,0,1
                    w1 = 0;
                    w2 = 0;
                    w3 = 0;
                    w4 = 1;
                }

                return new V4(w1, w2, w3, w4);
            }else if (this.rSDEF.Checked) {
                // SDEF uses the same x-only rule as BDEF2, with two bones.
                float w1 = 1 / Vector2.Distance(Vector2.Zero, new Vector2(point.X, 0));
                float w2 = 1 / Vector2.Distance(Vector2.UnitX, new Vector2(point.X, 0));
                float w3 = 0;
                float w4 = 0;
                if (point == Vector2.Zero)
                {//左上 1,0,0,0
                    w1 = 1;
                    w2 = 0;
                    w3 = 0;
                    w4 = 0;
                }
                if (point == Vector2.UnitX)
                {//上 0,1,0,0
                    w1 = 0;
                    w2 = 1;
                    w3 = 0;
                    w4 = 0;
                }
                return new V4(w1, w2, w3, w4);
            }
            return (V4)Vector4.Zero;
        }
        /// <summary>
        /// Compares (sum − 1) with float.Epsilon, the smallest positive float. A sum of 1 or less
        /// passes, and a sum above 1 by any representable amount fails; 0.9 passes and 1.1 fails.
        /// </summary>
        private Boolean CheckWeightNormalize(V4 Weight)
        {
            if (((Weight.X + Weight.Y + Weight.Z + Weight.W)-1) < float.Epsilon) { return true; } else { return false; }
        }
        /// <summary>
        /// Applies a change vector to the weights shown in the text boxes. It adds each component,
        /// clamps each result to 0..1, divides all four by their sum so they total 1, then writes
        /// the result to the text boxes, track bars and strips. Nothing is written to the model;
        /// bUpdate_Click does that later from the text. Example: 0.995 and 0.005 with +0.01 and
        /// −0.01 become 1.005 → 1 and −0.005 → 0, sum 1, giving 1 and 0.
        /// </summary>
        private void UpdateWeight(Vector4 Weights)
        {

            try
            {
                float hoge;
                // These TryParse calls only check that all four boxes hold numbers before the
                // Parse calls below; the parsed value in hoge is not used.
                if (!float.TryParse(this.tWeight1.Text, out hoge)) { throw new System.Exception("ウェイト値が未入力です。"); }
                if (!float.TryParse(this.tWeight2.Text, out hoge)) { throw new System.Exception("ウェイト値が未入力です。"); }
                if (!float.TryParse(this.tWeight3.Text, out hoge)) { throw new System.Exception("ウェイト値が未入力です。"); }
                if (!float.TryParse(this.tWeight4.Text, out hoge)) { throw new System.Exception("ウェイト値が未入力です。"); }
                V4 Weight = new V4(float.Parse(this.tWeight1.Text) + Weights.X, float.Parse(this.tWeight2.Text) + Weights.Y, float.Parse(this.tWeight3.Text) + Weights.Z, float.Parse(this.tWeight4.Text) + Weights.W);
                if (Weight.X >= 1) { Weight.X = 1; }
                if (Weight.Y >= 1) { Weight.Y = 1; }
                if (Weight.Z >= 1) { Weight.Z = 1; }
                if (Weight.W >= 1) { Weight.W = 1; }
                if (Weight.X <= 0) { Weight.X = 0; }
                if (Weight.Y <= 0) { Weight.Y = 0; }
                if (Weight.Z <= 0) { Weight.Z = 0; }
                if (Weight.W <= 0) { Weight.W = 0; }
                // Renormalising also absorbs uneven shares. If the deltas do not add to zero, or
                // clamping cut one off, every weight is scaled to keep the total at 1. With 0.5
                // and 0.5 and a +0.1 on bone 1 only, the values 0.6 and 0.5 become about 0.545 and
                // 0.455.
                float Sum=Weight.X + Weight.Y + Weight.Z + Weight.W;
                float X = Weight.X / Sum;
                float Y = Weight.Y / Sum;
                float Z = Weight.Z / Sum;
                float W = Weight.W / Sum;
                UpdateText(new V4(X, Y, Z, W));
                UpdateTrackBar(new V4(X, Y, Z, W));
                UpdateBoneBar(new V4(X, Y, Z, W));
            }
            catch
            {
                // Any failure, including text that is not a number, becomes a new exception saying
                // the on-screen weights could not be updated. The callers are click and scroll
                // handlers and do not catch it.
                throw new System.Exception("画面のウェイト情報を更新できませんでした。");
            }
        }
        
        #region PMXViewウェイト番号ボタン
        /// <summary>
        /// Writes the chosen bones, the SDEF flag and the text weights to every selected vertex. It
        /// then pushes PMX to the host, redraws the transform view and refreshes the list names.
        /// Weights are written as they stand in the text boxes, without normalising, and the SDEF
        /// C, R0 and R1 values are not written. Every failure is caught at the end and shown in a
        /// warning box.
        /// </summary>
        private void bUpdate_Click(object sender, EventArgs e)
        {
            try
            {
            
            #region ウェイト妥当性チェック
            // Index 0 is the empty entry from GetBoneList. Slots the type uses must hold another
            // entry, and unused slots must stay on index 0. BDEF2 and SDEF both require exactly
            // bones 1 and 2. A combo with no selection has index -1; it passes the required check,
            // the write step skips it, and the vertex keeps its old bone in that slot.
            if (this.rBDEF1.Checked)
    {
        if (this.cBone1.SelectedIndex == 0) { throw new System.Exception("ボーンが選択されていません。"); }
        if (this.cBone2.SelectedIndex != 0) { throw new System.Exception("不要なボーンが選択されています。"); }
        if (this.cBone3.SelectedIndex != 0) { throw new System.Exception("不要なボーンが選択されています。"); }
        if (this.cBone4.SelectedIndex != 0) { throw new System.Exception("不要なボーンが選択されています。"); }
    }
    else if (this.rBDEF2.Checked)
    {
        if (this.cBone1.SelectedIndex == 0) { throw new System.Exception("ボーンが選択されていません。"); }
        if (this.cBone2.SelectedIndex == 0) { throw new System.Exception("ボーンが選択されていません。"); }
        if (this.cBone3.SelectedIndex != 0) { throw new System.Exception("不要なボーンが選択されています。"); }
        if (this.cBone4.SelectedIndex != 0) { throw new System.Exception("不要なボーンが選択されています。"); }
    }
    else if (this.rBDEF3.Checked)
    {
        if (this.cBone1.SelectedIndex == 0) { throw new System.Exception("ボーンが選択されていません。"); }
        if (this.cBone2.SelectedIndex == 0) { throw new System.Exception("ボーンが選択されていません。"); }
        if (this.cBone3.SelectedIndex == 0) { throw new System.Exception("ボーンが選択されていません。"); }
        if (this.cBone4.SelectedIndex != 0) { throw new System.Exception("不要なボーンが選択されています。"); }
    }
    else if (this.rBDEF4.Checked)
    {
        if (this.cBone1.SelectedIndex == 0) { throw new System.Exception("ボーンが選択されていません。"); }
        if (this.cBone2.SelectedIndex == 0) { throw new System.Exception("ボーンが選択されていません。"); }
        if (this.cBone3.SelectedIndex == 0) { throw new System.Exception("ボーンが選択されていません。"); }
        if (this.cBone4.SelectedIndex == 0) { throw new System.Exception("ボーンが選択されていません。"); }
    }
    else if (this.rSDEF.Checked)
    {
        if (this.cBone1.SelectedIndex == 0) { throw new System.Exception("ボーンが選択されていません。"); }
        if (this.cBone2.SelectedIndex == 0) { throw new System.Exception("ボーンが選択されていません。"); }
        if (this.cBone3.SelectedIndex != 0) { throw new System.Exception("不要なボーンが選択されています。"); }
        if (this.cBone4.SelectedIndex != 0) { throw new System.Exception("不要なボーンが選択されています。"); }
    }
    #endregion
    // Each selected row's Item is a vertex index in PMX. All selected vertices receive the same
    // bones, flag and weights.
    if (this.VertexListBox.SelectedIndices.Count == 0) { throw new System.Exception("頂点が選択されていません。"); }
    for (int i = 0; i < this.VertexListBox.SelectedIndices.Count; i++)
    {
        ListBoxElement ListElement = ((ListBoxElement)this.VertexListBox.Items[this.VertexListBox.SelectedIndices[i]]);
        #region ボーン選択更新
        // The empty entry's Item is null, so choosing it clears the slot on the vertex.
        if (this.cBone1.SelectedIndex >= 0)
        {
            ListBoxElement BoneElement = ((ListBoxElement)this.cBone1.Items[this.cBone1.SelectedIndex]);
            if (BoneElement.Item != null) { this.PMX.Vertex[(int)ListElement.Item].Bone1 = (IPXBone)BoneElement.Item; } else { this.PMX.Vertex[(int)ListElement.Item].Bone1 = null; }
        }
        if (this.cBone2.SelectedIndex >= 0)
        {
            ListBoxElement BoneElement = ((ListBoxElement)this.cBone2.Items[this.cBone2.SelectedIndex]);
            if (BoneElement.Item != null) { this.PMX.Vertex[(int)ListElement.Item].Bone2 = (IPXBone)BoneElement.Item; } else { this.PMX.Vertex[(int)ListElement.Item].Bone2 = null; }
        }
        if (this.cBone3.SelectedIndex >= 0)
        {
            ListBoxElement BoneElement = ((ListBoxElement)this.cBone3.Items[this.cBone3.SelectedIndex]);
            if (BoneElement.Item != null) { this.PMX.Vertex[(int)ListElement.Item].Bone3 = (IPXBone)BoneElement.Item; } else { this.PMX.Vertex[(int)ListElement.Item].Bone3 = null; }
        }
        if (this.cBone4.SelectedIndex >= 0)
        {
            ListBoxElement BoneElement = ((ListBoxElement)this.cBone2.Items[this.cBone4.SelectedIndex]);
            if (BoneElement.Item != null) { this.PMX.Vertex[(int)ListElement.Item].Bone4 = (IPXBone)BoneElement.Item; } else { this.PMX.Vertex[(int)ListElement.Item].Bone4 = null; }
        }
        #endregion
                        #region SDEF設定
        // The flag is set for SDEF and cleared for every BDEF type, so switching a vertex from
        // SDEF to BDEF2 turns the flag off.
        if (this.rSDEF.Checked)
        {
            this.PMX.Vertex[(int)ListElement.Item].SDEF = true;
        }
        else
        {
            this.PMX.Vertex[(int)ListElement.Item].SDEF = false;
        }
        #endregion
        #region ウェイト更新
        // Weights come straight from the text boxes, which UpdateWeight keeps clamped and summing
        // to 1 after each step or drag.
        this.PMX.Vertex[(int)ListElement.Item].Weight1 = float.Parse(this.tWeight1.Text);
        this.PMX.Vertex[(int)ListElement.Item].Weight2 = float.Parse(this.tWeight2.Text);
        this.PMX.Vertex[(int)ListElement.Item].Weight3 = float.Parse(this.tWeight3.Text);
        this.PMX.Vertex[(int)ListElement.Item].Weight4 = float.Parse(this.tWeight4.Text);
        #endregion
         }
    // The whole PMX is sent to the host only after every selected vertex has changed, so all of
    // them arrive in one update. Names are rebuilt afterwards because bones and the SDEF flag may
    // have changed.
    this.connect.Pmx.Update(this.PMX);
    this.connect.View.TransformView.UpdateView();
    ReloadVertexListBox();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        #endregion
        #region UNDO
        /// <summary>
        /// Asks the host to undo, refetches PMX and rebuilds the bone combos before refreshing the
        /// form, so the combos hold the refetched bones that UpdateVertexForm can match. The vertex
        /// list keeps its indices; only the names are rebuilt.
        /// </summary>
        private void bUNDO_Click(object sender, EventArgs e)
        {
            try
            {
                this.connect.Form.Undo();
                this.PMX = connect.Pmx.GetCurrentState();
                GetBoneList();
                //ウェイト表示更新
                if (this.VertexListBox.SelectedIndex >= 0)
                {
                    ListBoxElement Elem = ((ListBoxElement)this.VertexListBox.Items[this.VertexListBox.SelectedIndex]);
                    UpdateVertexForm((int)Elem.Item, PMX.Vertex[(int)Elem.Item]);
                }
                ReloadVertexListBox();
                this.connect.View.TransformView.UpdateView();
            }
            catch
            {
                // Any failure above leaves the handler as a new exception whose message says the
                // action could not be run.
                throw new System.Exception("実行できませんでした。");
            }
        }
        #endregion
        #region ウェイトの種類に応じたロック設定ぽいもの
        /// <summary>
        /// Sets the controls for BDEF1: only row 1 is usable, and all lock boxes are cleared and
        /// disabled. Locks are cleared first because each cLock handler re-enables its row when
        /// unchecked; the assignments after that then set the final state. The handler does not
        /// test rBDEF1.Checked, so the same assignments also run when this radio is being
        /// unchecked.
        /// </summary>
        private void rBDEF1_CheckedChanged(object sender, EventArgs e)
        {
            this.cLock1.Checked = false;
            this.cLock2.Checked = false;
            this.cLock3.Checked = false;
            this.cLock4.Checked = false;
            this.cBone1.Enabled = true;
            this.cBone2.Enabled = false;
            this.cBone3.Enabled = false;
            this.cBone4.Enabled = false;
            this.tBarBone1.Enabled = true;
            this.tBarBone2.Enabled = false;
            this.tBarBone3.Enabled = false;
            this.tBarBone4.Enabled = false;
            this.pBone1.Enabled = true;
            this.pBone2.Enabled = false;
            this.pBone3.Enabled = false;
            this.pBone4.Enabled = false;
            this.tBarBone1N.Enabled = true;
            this.tBarBone2N.Enabled = false;
            this.tBarBone3N.Enabled = false;
            this.tBarBone4N.Enabled = false;
            this.tBarBone1P.Enabled = true;
            this.tBarBone2P.Enabled = false;
            this.tBarBone3P.Enabled = false;
            this.tBarBone4P.Enabled = false;
            this.tBarBone1NA.Enabled = true;
            this.tBarBone2NA.Enabled = false;
            this.tBarBone3NA.Enabled = false;
            this.tBarBone4NA.Enabled = false;
            this.tBarBone1PA.Enabled = true;
            this.tBarBone2PA.Enabled = false;
            this.tBarBone3PA.Enabled = false;
            this.tBarBone4PA.Enabled = false;
            this.cLock1.Enabled = false;
            this.cLock2.Enabled = false;
            this.cLock3.Enabled = false;
            this.cLock4.Enabled = false;

        }

        /// <summary>
        /// BDEF2 enables rows 1 and 2 and clears and disables every lock. With two bones, each step
        /// moves one bone and its single partner by the same amount, so no lock is needed.
        /// </summary>
        private void rBDEF2_CheckedChanged(object sender, EventArgs e)
        {
            this.cLock1.Checked = false;
            this.cLock2.Checked = false;
            this.cLock3.Checked = false;
            this.cLock4.Checked = false;
            this.cBone1.Enabled = true;
            this.cBone2.Enabled = true;
            this.cBone3.Enabled = false;
            this.cBone4.Enabled = false;
            this.tBarBone1.Enabled = true;
            this.tBarBone2.Enabled = true;
            this.tBarBone3.Enabled = false;
            this.tBarBone4.Enabled = false;
            this.pBone1.Enabled = true;
            this.pBone2.Enabled = true;
            this.pBone3.Enabled = false;
            this.pBone4.Enabled = false;
            this.tBarBone1N.Enabled = true;
            this.tBarBone2N.Enabled = true;
            this.tBarBone3N.Enabled = false;
            this.tBarBone4N.Enabled = false;
            this.tBarBone1P.Enabled = true;
            this.tBarBone2P.Enabled = true;
            this.tBarBone3P.Enabled = false;
            this.tBarBone4P.Enabled = false;
            this.tBarBone1NA.Enabled = true;
            this.tBarBone2NA.Enabled = true;
            this.tBarBone3NA.Enabled = false;
            this.tBarBone4NA.Enabled = false;
            this.tBarBone1PA.Enabled = true;
            this.tBarBone2PA.Enabled = true;
            this.tBarBone3PA.Enabled = false;
            this.tBarBone4PA.Enabled = false;
            this.cLock1.Enabled = false;
            this.cLock2.Enabled = false;
            this.cLock3.Enabled = false;
            this.cLock4.Enabled = false;
        }

        /// <summary>
        /// BDEF3 enables rows 1 to 3 and lock boxes 1 to 3. Box 4 is left unchecked and disabled,
        /// so GetLockCount includes it. With no lock checked the count is 4, and a count of 2 means
        /// only one of rows 1 to 3 is free.
        /// </summary>
        private void rBDEF3_CheckedChanged(object sender, EventArgs e)
        {
            this.cLock1.Checked = false;
            this.cLock2.Checked = false;
            this.cLock3.Checked = false;
            this.cLock4.Checked = false;
            this.cBone1.Enabled = true;
            this.cBone2.Enabled = true;
            this.cBone3.Enabled = true;
            this.cBone4.Enabled = false;
            this.tBarBone1.Enabled = true;
            this.tBarBone2.Enabled = true;
            this.tBarBone3.Enabled = true;
            this.tBarBone4.Enabled = false;
            this.pBone1.Enabled = true;
            this.pBone2.Enabled = true;
            this.pBone3.Enabled = true;
            this.pBone4.Enabled = false;
            this.tBarBone1N.Enabled = true;
            this.tBarBone2N.Enabled = true;
            this.tBarBone3N.Enabled = true;
            this.tBarBone4N.Enabled = false;
            this.tBarBone1P.Enabled = true;
            this.tBarBone2P.Enabled = true;
            this.tBarBone3P.Enabled = true;
            this.tBarBone4P.Enabled = false;
            this.tBarBone1NA.Enabled = true;
            this.tBarBone2NA.Enabled = true;
            this.tBarBone3NA.Enabled = true;
            this.tBarBone4NA.Enabled = false;
            this.tBarBone1PA.Enabled = true;
            this.tBarBone2PA.Enabled = true;
            this.tBarBone3PA.Enabled = true;
            this.tBarBone4PA.Enabled = false;
            this.cLock1.Enabled = true;
            this.cLock2.Enabled = true;
            this.cLock3.Enabled = true;
            this.cLock4.Enabled = false;

        }

        /// <summary>
        /// BDEF4 enables all four rows and all four lock boxes after clearing every lock, so each
        /// row can be held while the others move.
        /// </summary>
        private void rBDEF4_CheckedChanged(object sender, EventArgs e)
        {
            this.cLock1.Checked = false;
            this.cLock2.Checked = false;
            this.cLock3.Checked = false;
            this.cLock4.Checked = false;
            this.cBone1.Enabled = true;
            this.cBone2.Enabled = true;
            this.cBone3.Enabled = true;
            this.cBone4.Enabled = true;
            this.tBarBone1.Enabled = true;
            this.tBarBone2.Enabled = true;
            this.tBarBone3.Enabled = true;
            this.tBarBone4.Enabled = true;
            this.pBone1.Enabled = true;
            this.pBone2.Enabled = true;
            this.pBone3.Enabled = true;
            this.pBone4.Enabled = true;
            this.tBarBone1N.Enabled = true;
            this.tBarBone2N.Enabled = true;
            this.tBarBone3N.Enabled = true;
            this.tBarBone4N.Enabled = true;
            this.tBarBone1P.Enabled = true;
            this.tBarBone2P.Enabled = true;
            this.tBarBone3P.Enabled = true;
            this.tBarBone4P.Enabled = true;
            this.tBarBone1NA.Enabled = true;
            this.tBarBone2NA.Enabled = true;
            this.tBarBone3NA.Enabled = true;
            this.tBarBone4NA.Enabled = true;
            this.tBarBone1PA.Enabled = true;
            this.tBarBone2PA.Enabled = true;
            this.tBarBone3PA.Enabled = true;
            this.tBarBone4PA.Enabled = true;
            this.cLock1.Enabled = true;
            this.cLock2.Enabled = true;
            this.cLock3.Enabled = true;
            this.cLock4.Enabled = true;
        }

        /// <summary>
        /// SDEF enables rows 1 and 2, like BDEF2. Unlike the BDEF handlers, it does not clear the
        /// lock boxes itself; it only disables them.
        /// </summary>
        private void rSDEF_CheckedChanged(object sender, EventArgs e)
        {
            this.cBone1.Enabled = true;
            this.cBone2.Enabled = true;
            this.cBone3.Enabled = false;
            this.cBone4.Enabled = false;
            this.tBarBone1.Enabled = true;
            this.tBarBone2.Enabled = true;
            this.tBarBone3.Enabled = false;
            this.tBarBone4.Enabled = false;
            this.pBone1.Enabled = true;
            this.pBone2.Enabled = true;
            this.pBone3.Enabled = false;
            this.pBone4.Enabled = false;
            this.tBarBone1N.Enabled = true;
            this.tBarBone2N.Enabled = true;
            this.tBarBone3N.Enabled = false;
            this.tBarBone4N.Enabled = false;
            this.tBarBone1P.Enabled = true;
            this.tBarBone2P.Enabled = true;
            this.tBarBone3P.Enabled = false;
            this.tBarBone4P.Enabled = false;
            this.tBarBone1NA.Enabled = true;
            this.tBarBone2NA.Enabled = true;
            this.tBarBone3NA.Enabled = false;
            this.tBarBone4NA.Enabled = false;
            this.tBarBone1PA.Enabled = true;
            this.tBarBone2PA.Enabled = true;
            this.tBarBone3PA.Enabled = false;
            this.tBarBone4PA.Enabled = false;
            this.cLock1.Enabled = false;
            this.cLock2.Enabled = false;
            this.cLock3.Enabled = false;
            this.cLock4.Enabled = false;
        }
        #endregion
        /// <summary>
        /// Normalises the vertex of the current row in the form's PMX object and refreshes the
        /// form. It does not call connect.Pmx.Update, so the host sees the change only after a
        /// later push such as bUpdate_Click, which writes the text weights this refresh just filled
        /// in. Only the row at SelectedIndex is changed, even when several rows are selected.
        /// </summary>
        private void bNormalize_Click(object sender, EventArgs e)
        {
            if (this.VertexListBox.SelectedIndex >= 0) { 
                ListBoxElement ListElem = ((ListBoxElement)this.VertexListBox.Items[this.VertexListBox.SelectedIndex]);
                IPXVertex targetVertex = this.PMX.Vertex[(int)ListElem.Item];
                IPXVertex NormalizedVertex = VertexNormarized(targetVertex);
                targetVertex.Bone1 = NormalizedVertex.Bone1;
                targetVertex.Bone2 = NormalizedVertex.Bone2;
                targetVertex.Bone3 = NormalizedVertex.Bone3;
                targetVertex.Bone4 = NormalizedVertex.Bone4;
                targetVertex.Weight1 = NormalizedVertex.Weight1;
                targetVertex.Weight2 = NormalizedVertex.Weight2;
                targetVertex.Weight3 = NormalizedVertex.Weight3;
                targetVertex.Weight4 = NormalizedVertex.Weight4;
                UpdateVertexForm((int)ListElem.Item, targetVertex);
            }
        }

        /// <summary>
        /// Refetches PMX, rebuilds the combos from it, refreshes the names of the listed vertices
        /// and shows the first row. The list is not refilled from the view's selection;
        /// bGetSelectedVertex_Click does that.
        /// </summary>
        private void bReload_Click(object sender, EventArgs e)
        {
            try
            {
                this.PMX = connect.Pmx.GetCurrentState();
                GetBoneList();
                ReloadVertexListBox();
                if (this.VertexListBox.Items.Count > 0)
                {
                    this.VertexListBox.SelectedIndex = 0;
                    ListBoxElement Elem = ((ListBoxElement)this.VertexListBox.Items[0]);
                    UpdateVertexForm((int)Elem.Item, PMX.Vertex[(int)Elem.Item]);
                }
            }
            catch
            {
                // Any failure above leaves the handler as a new exception whose message says the
                // action could not be run.
                throw new System.Exception("実行できませんでした。");
            }
        }

        /// <summary>
        /// Points the PMX view camera at the current row's vertex from straight in front. It keeps
        /// the current distance between the camera position and target and places the camera that
        /// far along −Z from the rotation centre, looking at the vertex with +Y up. With the centre
        /// at (0, 10, 0) and a distance of 30, the camera goes to (0, 10, −30).
        /// </summary>
        private void bCameraReset_Click(object sender, EventArgs e)
        {
            if (this.VertexListBox.SelectedIndex >= 0)
            {
                ListBoxElement ListItem = ((ListBoxElement)this.VertexListBox.Items[this.VertexListBox.SelectedIndex]);
                IPXVertex targetVertex = PMX.Vertex[(int)ListItem.Item];
                V3 CameraRotateCenter = (V3)this.connect.View.PmxView.CameraRotateCenter;
                float CameraDistance = ((V3)this.connect.View.PmxView.CameraPosition - (V3)this.connect.View.PmxView.CameraTarget).Length();
                this.connect.View.PmxView.CameraRotateCenter = CameraRotateCenter;
                this.connect.View.PmxView.SetCameraView(targetVertex.Position, (V3)Vector3.UnitZ * CameraDistance * -1 + CameraRotateCenter, (V3)Vector3.UnitY);
                this.connect.View.PmxView.UpdateView();
            }
        }
        private void bGetSelectedVertex4TransFormView_Click(object sender, EventArgs e)
        {
            GetSelectedTransformViewVertexList();
        }

        /// <summary>
        /// Focuses the transform view and sends Ctrl+X through SendKeys, which delivers the
        /// keystroke to whatever window has focus at that moment. The effect is whatever that view
        /// does on Ctrl+X. Nothing is read back here; the button captions number this step 1 and
        /// bGetSelectedVertex_Click step 2.
        /// </summary>
        private void GetSelectedTransformViewVertexList()
        {
            connect.View.TransformView.Focus();

            SendKeys.Send("^x");
        }

        #region ウェイト操作ボタンイベント
        /// <summary>
        /// Raises bone 1 by 0.01 and lowers the other free bones to make room; UpdateWeight then
        /// adds these deltas to the text weights and renormalises. BDEF2 and SDEF move the single
        /// partner by the same amount. BDEF3 and BDEF4 split the decrease among the unlocked rows
        /// by DivVal. BDEF4 with nothing locked gives a count of 4 and DivVal 3, so bones 2 to 4
        /// each get −0.00333. BDEF1 leaves every delta at 0. The handler does nothing while the
        /// list is empty.
        /// </summary>
        private void tBarBone1P_Click(object sender, EventArgs e)
        {
            if (this.VertexListBox.Items.Count > 0)
            {
                float value = 0.01f;
                V4 targetValue = (V4)Vector4.Zero;
                // DivVal is the count of unchecked lock boxes minus one, computed before the type
                // is known. In BDEF3 it includes the unchecked box 4, so with no locks DivVal is 3
                // and bones 2 and 3 get −0.01/3 each. UpdateWeight's renormalising then scales the
                // result back to a total of 1.
                float DivVal = GetLockCount() - 1;
            if (this.rBDEF1.Checked) {
                    targetValue.X = 0;
            
            }
            else if (this.rBDEF2.Checked) {
                targetValue.X = value;
                targetValue.Y = -value;
            }
            else if (this.rBDEF3.Checked) {
                // In BDEF3, a count of 2 means box 4 plus one other box is unchecked. Only row 1
                // is then free, with no partner to take the change, so the step is skipped.
                if (GetLockCount() != 2) { 
                    targetValue.X = value;
                    if (!this.cLock2.Checked) { targetValue.Y = -value / DivVal; }
                    if (!this.cLock3.Checked) { targetValue.Z = -value / DivVal ; }
                    }
                }
            else if (this.rBDEF4.Checked) { 
                
                // A count of 1 means only this bone is unlocked, so nothing can balance it and the
                // step is skipped.
                if (GetLockCount() != 1){
                    targetValue.X = value;
                    if (!this.cLock2.Checked) { targetValue.Y = -value / DivVal; }
                    if (!this.cLock3.Checked) { targetValue.Z = -value / DivVal; }
                    if (!this.cLock4.Checked) { targetValue.W = -value / DivVal; }
                }
                
            }
            else if (this.rSDEF.Checked) {
                targetValue.X = value;
                targetValue.Y = -value;
            }
            UpdateWeight(targetValue);
            }
        }
        /// <summary>
        /// Row 2 version of the +0.01 step: bone 2 rises and the unlocked bones among 1, 3 and 4
        /// fall, under the same lock rules. There is no BDEF1 branch, so in BDEF1 every delta stays
        /// 0; the row is disabled in that mode.
        /// </summary>
        private void tBarBone2P_Click(object sender, EventArgs e)
        {
            if (this.VertexListBox.Items.Count > 0)
            {
                float value = 0.01f;
                V4 targetValue = (V4)Vector4.Zero;
                float DivVal = GetLockCount() - 1;
                if (this.rBDEF2.Checked) { 
                    targetValue.Y=value;
                    targetValue.X=-value;
                }else if (this.rBDEF3.Checked) { 
                    if (GetLockCount() != 2) {
                        targetValue.Y = value;
                        if (!this.cLock1.Checked) { targetValue.X = -value / DivVal; }
                        if (!this.cLock3.Checked) { targetValue.Z = -value / DivVal; }
                    }
                }else if (this.rBDEF4.Checked) { 
                    if (GetLockCount() != 1) {
                        targetValue.Y = value;
                        if (!this.cLock1.Checked) { targetValue.X = -value / DivVal; }
                        if (!this.cLock3.Checked) { targetValue.Z = -value / DivVal; }
                        if (!this.cLock4.Checked) { targetValue.W = -value / DivVal; }
                    }
                }else if (this.rSDEF.Checked) { 
                    targetValue.Y=value;
                    targetValue.X=-value;
                }
                UpdateWeight(targetValue);
            }
        }
        /// <summary>
        /// Row 3 version of the +0.01 step. Only BDEF3 and BDEF4 move bone 3; in other types the
        /// deltas stay 0 and UpdateWeight only renormalises.
        /// </summary>
        private void tBarBone3P_Click(object sender, EventArgs e)
        {
            if (this.VertexListBox.Items.Count > 0)
            {
                float value = 0.01f;
                V4 targetValue = (V4)Vector4.Zero;
                float DivVal = GetLockCount() - 1;
                if (this.rBDEF3.Checked) {
                    if (GetLockCount() != 2)
                    {
                        targetValue.Z = value;
                        if (!this.cLock1.Checked) { targetValue.X = -value / DivVal; }
                        if (!this.cLock2.Checked) { targetValue.Y = -value / DivVal; }
                    }
                }else if (this.rBDEF4.Checked) { 
                    if (GetLockCount() != 1) {
                        targetValue.Z = value;
                        if (!this.cLock1.Checked) { targetValue.X = -value / DivVal; }
                        if (!this.cLock2.Checked) { targetValue.Y = -value / DivVal; }
                        if (!this.cLock4.Checked) { targetValue.W = -value / DivVal; }
                    }
                }
                UpdateWeight(targetValue);
            }
        }
        /// <summary>
        /// Row 4 version of the +0.01 step. Only BDEF4 moves bone 4, sharing the decrease among the
        /// unlocked rows 1 to 3.
        /// </summary>
        private void tBarBone4P_Click(object sender, EventArgs e)
        {
            if (this.VertexListBox.Items.Count > 0)
            {
                float value = 0.01f;
                V4 targetValue = (V4)Vector4.Zero;
                float DivVal = GetLockCount() - 1;
                 if (this.rBDEF4.Checked) { 
                    if (GetLockCount() != 1) {
                        targetValue.W = value;
                        if (!this.cLock1.Checked) { targetValue.X = -value / DivVal; }
                        if (!this.cLock2.Checked) { targetValue.Y = -value / DivVal; }
                        if (!this.cLock3.Checked) { targetValue.Z = -value / DivVal; }
                    }
                }
                UpdateWeight(targetValue);
            }
        }
        /// <summary>
        /// Mirror of tBarBone1P_Click with −0.01: bone 1 falls and the free bones rise by the same
        /// shares. Example for BDEF2: 0.5 and 0.5 become 0.49 and 0.51.
        /// </summary>
        private void tBarBone1N_Click(object sender, EventArgs e)
        {
            if (this.VertexListBox.Items.Count > 0)
            {
                float value = -0.01f;
                V4 targetValue = (V4)Vector4.Zero;
                float DivVal = GetLockCount() - 1;
            if (this.rBDEF1.Checked) {
                    targetValue.X = 0;
            
            }
            else if (this.rBDEF2.Checked) {
                targetValue.X = value;
                targetValue.Y = -value;
            }
            else if (this.rBDEF3.Checked) {
                if (GetLockCount() != 2) { 
                    targetValue.X = value;
                    if (!this.cLock2.Checked) { targetValue.Y = -value / DivVal; }
                    if (!this.cLock3.Checked) { targetValue.Z = -value / DivVal; }
                    }
                }
            else if (this.rBDEF4.Checked) { 
                
                if (GetLockCount() != 1){
                    targetValue.X = value;
                    if (!this.cLock2.Checked) { targetValue.Y = -value / DivVal; }
                    if (!this.cLock3.Checked) { targetValue.Z = -value / DivVal; }
                    if (!this.cLock4.Checked) { targetValue.W = -value / DivVal; }
                }
                
            }
            else if (this.rSDEF.Checked) {
                targetValue.X = value;
                targetValue.Y = -value;
            }
            UpdateWeight(targetValue);
            }
        }
        /// <summary>
        /// Row 2 version of the −0.01 step. BDEF2 and SDEF give bone 1 the +0.01, and BDEF3 and
        /// BDEF4 spread it over the unlocked rows by DivVal.
        /// </summary>
        private void tBarBone2N_Click(object sender, EventArgs e)
        {
            if (this.VertexListBox.Items.Count > 0)
            {
                float value = -0.01f;
                V4 targetValue = (V4)Vector4.Zero;
                float DivVal = GetLockCount() - 1;
                if (this.rBDEF2.Checked) { 
                    targetValue.Y=value;
                    targetValue.X=-value;
                }else if (this.rBDEF3.Checked) { 
                    if (GetLockCount() != 2) {
                        targetValue.Y = value;
                        if (!this.cLock1.Checked) { targetValue.X = -value / DivVal; }
                        if (!this.cLock3.Checked) { targetValue.Z = -value / DivVal; }
                    }
                }else if (this.rBDEF4.Checked) { 
                    if (GetLockCount() != 1) {
                        targetValue.Y = value;
                        if (!this.cLock1.Checked) { targetValue.X = -value / DivVal; }
                        if (!this.cLock3.Checked) { targetValue.Z = -value / DivVal; }
                        if (!this.cLock4.Checked) { targetValue.W = -value / DivVal; }
                    }
                }else if (this.rSDEF.Checked) { 
                    targetValue.Y=value;
                    targetValue.X=-value;
                }
                UpdateWeight(targetValue);
            }
        }
        /// <summary>
        /// Row 3 version of the −0.01 step, active only for BDEF3 and BDEF4.
        /// </summary>
        private void tBarBone3N_Click(object sender, EventArgs e)
        {
            if (this.VertexListBox.Items.Count > 0)
            {
                float value = -0.01f;
                V4 targetValue = (V4)Vector4.Zero;
                float DivVal = GetLockCount() - 1;
                if (this.rBDEF3.Checked) {
                    if (GetLockCount() != 2)
                    {
                        targetValue.Z = value;
                        if (!this.cLock1.Checked) { targetValue.X = -value / DivVal; }
                        if (!this.cLock2.Checked) { targetValue.Y = -value / DivVal; }
                    }
                }else if (this.rBDEF4.Checked) { 
                    if (GetLockCount() != 1) {
                        targetValue.Z = value;
                        if (!this.cLock1.Checked) { targetValue.X = -value / DivVal; }
                        if (!this.cLock2.Checked) { targetValue.Y = -value / DivVal; }
                        if (!this.cLock4.Checked) { targetValue.W = -value / DivVal; }
                    }
                }
                UpdateWeight(targetValue);
            }
        }
        /// <summary>
        /// Row 4 version of the −0.01 step, active only for BDEF4.
        /// </summary>
        private void tBarBone4N_Click(object sender, EventArgs e)
        {
            if (this.VertexListBox.Items.Count > 0)
            {
                float value = -0.01f;
                V4 targetValue = (V4)Vector4.Zero;
                float DivVal = GetLockCount() - 1;
                 if (this.rBDEF4.Checked) { 
                    if (GetLockCount() != 1) {
                        targetValue.W = value;
                        if (!this.cLock1.Checked) { targetValue.X = -value / DivVal; }
                        if (!this.cLock2.Checked) { targetValue.Y = -value / DivVal; }
                        if (!this.cLock3.Checked) { targetValue.Z = -value / DivVal; }
                    }
                }
                UpdateWeight(targetValue);
            }
        }
        //TrackBar
        private void tBarBone1_Scroll(object sender, EventArgs e)
        {
            // Dragging sets bone 1 to the bar's weight and spreads the difference over the other
            // free bones. value is the new bar weight minus the weight now in the text box.
            // Example for BDEF4 with box 4 locked at 0.3 and rows 1 to 3 at 0.2, 0.3, 0.2:
            // dragging row 1 to 0.4 gives value 0.2 and DivVal 2, so rows 2 and 3 lose 0.1 each,
            // leaving 0.4, 0.2, 0.1, 0.3.
            if (this.VertexListBox.Items.Count > 0)
            {
                float value = ((float)this.tBarBone1.Value / (float)resolution) - float.Parse(this.tWeight1.Text);
                // A bar weight above the sum of unlocked text weights is ignored, because the
                // other unlocked rows cannot give up that much; in the example above the limit is
                // 0.7. The bar then stays where it was dropped until the next UpdateTrackBar call
                // moves it.
                if ((float)this.tBarBone1.Value / (float)resolution > GetUnLockWeight()) { return; }
                V4 targetValue = (V4)Vector4.Zero;
                float DivVal = GetLockCount() - 1;
                if (this.rBDEF1.Checked)
                {
                    targetValue.X = 0;

                }
                else if (this.rBDEF2.Checked)
                {
                    targetValue.X = value;
                    targetValue.Y = -value;
                }
                else if (this.rBDEF3.Checked)
                {
                    // A count of 1 means only one box is unlocked and there is no other bone to
                    // take the change. This guard uses 1, while the step buttons compare with 2 in
                    // BDEF3 mode.
                    if (GetLockCount() != 1)
                    {
                        targetValue.X = value;
                        if (!this.cLock2.Checked) { targetValue.Y = -value / DivVal; }
                        if (!this.cLock3.Checked) { targetValue.Z = -value / DivVal; }
                    }
                }
                else if (this.rBDEF4.Checked)
                {

                    if (GetLockCount() != 1)
                    {
                        targetValue.X = value;
                        if (!this.cLock2.Checked) { targetValue.Y = -value / DivVal; }
                        if (!this.cLock3.Checked) { targetValue.Z = -value / DivVal; }
                        if (!this.cLock4.Checked) { targetValue.W = -value / DivVal; }
                    }

                }
                else if (this.rSDEF.Checked)
                {
                    targetValue.X = value;
                    targetValue.Y = -value;
                }
                UpdateWeight(targetValue);
            }
        }
        private void tBarBone2_Scroll(object sender, EventArgs e)
        {
            // Row 2 version of the drag. BDEF2 and SDEF move bone 1 by the opposite amount, and
            // BDEF3 and BDEF4 spread the difference over the unlocked rows by DivVal.
            if (this.VertexListBox.Items.Count > 0)
            {
                float value = ((float)this.tBarBone2.Value / (float)resolution) - float.Parse(this.tWeight2.Text);
                if ((float)this.tBarBone2.Value / (float)resolution > GetUnLockWeight()) { return; }
                V4 targetValue = (V4)Vector4.Zero;
                float DivVal = GetLockCount() - 1;
                if (this.rBDEF1.Checked)
                {
                    targetValue.X = 0;

                }
                else if (this.rBDEF2.Checked)
                {
                    targetValue.Y = value;
                    targetValue.X = -value;
                }
                else if (this.rBDEF3.Checked)
                {
                    if (GetLockCount() != 1)
                    {
                        targetValue.Y = value;
                        if (!this.cLock1.Checked) { targetValue.X = -value / DivVal; }
                        if (!this.cLock3.Checked) { targetValue.Z = -value / DivVal; }
                    }
                }
                else if (this.rBDEF4.Checked)
                {
                    if (GetLockCount() != 1)
                    {
                        targetValue.Y = value;
                        if (!this.cLock1.Checked) { targetValue.X = -value / DivVal; }
                        if (!this.cLock3.Checked) { targetValue.Z = -value / DivVal; }
                        if (!this.cLock4.Checked) { targetValue.W = -value / DivVal; }
                    }
                }
                 else if (this.rSDEF.Checked)
                {
                    targetValue.Y=value;
                    targetValue.X=-value;
                }
                UpdateWeight(targetValue);
            }
        }
        private void tBarBone3_Scroll(object sender, EventArgs e)
        {
            // Row 3 version of the drag, active only for BDEF3 and BDEF4. In other types the
            // deltas stay 0 and UpdateWeight only renormalises.
            if (this.VertexListBox.Items.Count > 0)
            {
                float value = ((float)this.tBarBone3.Value / (float)resolution) - float.Parse(this.tWeight3.Text);
                if ((float)this.tBarBone3.Value / (float)resolution > GetUnLockWeight()) { return; }
                V4 targetValue = (V4)Vector4.Zero;
                float DivVal = GetLockCount() - 1;
                if (this.rBDEF3.Checked)
                {
                    if (GetLockCount() != 1)
                    {
                        targetValue.Z = value;
                        if (!this.cLock1.Checked) { targetValue.X = -value / DivVal; }
                        if (!this.cLock2.Checked) { targetValue.Y = -value / DivVal; }
                    }
                }
                else if (this.rBDEF4.Checked)
                {
                    if (GetLockCount() != 1)
                    {
                        targetValue.Z = value;
                        if (!this.cLock1.Checked) { targetValue.X = -value / DivVal; }
                        if (!this.cLock2.Checked) { targetValue.Y = -value / DivVal; }
                        if (!this.cLock4.Checked) { targetValue.W = -value / DivVal; }
                    }
                }
                UpdateWeight(targetValue);
            }
        }
        private void tBarBone4_Scroll(object sender, EventArgs e)
        {
            // Row 4 version of the drag. UpdateWeight is called only in BDEF4 mode here, so in
            // other modes the drag changes no weight.
            if (this.VertexListBox.Items.Count > 0)
            {
                float value = ((float)this.tBarBone4.Value / (float)resolution) - float.Parse(this.tWeight4.Text);
                if ((float)this.tBarBone4.Value / (float)resolution > GetUnLockWeight()) { return; }
                V4 targetValue = (V4)Vector4.Zero;
                float DivVal = GetLockCount() - 1;
                if (this.rBDEF4.Checked)
                {
                    if (GetLockCount() != 1)
                    {
                        targetValue.W = value;
                        if (!this.cLock1.Checked) { targetValue.X = -value / DivVal; }
                        if (!this.cLock2.Checked) { targetValue.Y = -value / DivVal; }
                        if (!this.cLock3.Checked) { targetValue.Z = -value / DivVal; }
                    }
                    UpdateWeight(targetValue);
                }
            }
        }

        #endregion
        #region ロック数とロックしていないウェイトの取得
        /// <summary>
        /// Counts the lock boxes that are not checked, that is, the rows free to move, over all
        /// four boxes regardless of the weight type. This count minus one is the DivVal that the
        /// step and drag handlers divide by.
        /// </summary>
        private int GetLockCount() {
            int Count = 0;
            if (!this.cLock1.Checked) { Count++; }
            if (!this.cLock2.Checked) { Count++; }
            if (!this.cLock3.Checked) { Count++; }
            if (!this.cLock4.Checked) { Count++; }
            return Count;
        }
        /// <summary>
        /// Sums the text weights of the rows whose lock box is not checked. The drag handlers use
        /// it as the largest weight one row may take. float.Parse throws on text it cannot read.
        /// </summary>
        private float GetUnLockWeight() {
            float Weight = 0;
            if (!this.cLock1.Checked) { Weight = Weight + float.Parse(this.tWeight1.Text); }
            if (!this.cLock2.Checked) { Weight = Weight + float.Parse(this.tWeight2.Text); }
            if (!this.cLock3.Checked) { Weight = Weight + float.Parse(this.tWeight3.Text); }
            if (!this.cLock4.Checked) { Weight = Weight + float.Parse(this.tWeight4.Text); }
            return Weight;
        }

        #endregion
        #endregion
        #region ウェイト番号10倍
        /// <summary>
        /// The tenfold buttons follow the same distribution as the single steps, but with 0.1. For
        /// BDEF4 with nothing locked, this one gives bone 1 −0.1 and bones 2 to 4 +0.0333 each.
        /// </summary>
        private void tBarBone1NA_Click(object sender, EventArgs e)
        {
            if (this.VertexListBox.Items.Count > 0)
            {
                float value = -0.1f;
                V4 targetValue = (V4)Vector4.Zero;
                float DivVal = GetLockCount() - 1;
            if (this.rBDEF1.Checked) {
                    targetValue.X = 0;
            
            }
            else if (this.rBDEF2.Checked) {
                targetValue.X = value;
                targetValue.Y = -value;
            }
            else if (this.rBDEF3.Checked) {
                if (GetLockCount() != 2) { 
                    targetValue.X = value;
                    if (!this.cLock2.Checked) { targetValue.Y = -value / DivVal; }
                    if (!this.cLock3.Checked) { targetValue.Z = -value / DivVal; }
                    }
                }
            else if (this.rBDEF4.Checked) { 
                
                if (GetLockCount() != 1){
                    targetValue.X = value;
                    if (!this.cLock2.Checked) { targetValue.Y = -value / DivVal; }
                    if (!this.cLock3.Checked) { targetValue.Z = -value / DivVal; }
                    if (!this.cLock4.Checked) { targetValue.W = -value / DivVal; }
                }
                
            }
            else if (this.rSDEF.Checked) {
                targetValue.X = value;
                targetValue.Y = -value;
            }
            UpdateWeight(targetValue);
            }
        }

        /// <summary>
        /// Row 2 version of the −0.1 step. Unlike tBarBone2N_Click, it has a BDEF1 branch, which
        /// keeps every delta at 0.
        /// </summary>
        private void tBarBone2NA_Click(object sender, EventArgs e)
        {
            if (this.VertexListBox.Items.Count > 0)
            {
                float value = -0.1f;
                V4 targetValue = (V4)Vector4.Zero;
                float DivVal = GetLockCount() - 1;
                if (this.rBDEF1.Checked)
                {
                    targetValue.X = 0;

                }
                else if (this.rBDEF2.Checked) { 
                    targetValue.Y=value;
                    targetValue.X=-value;
                }else if (this.rBDEF3.Checked) { 
                    if (GetLockCount() != 2) {
                        targetValue.Y = value;
                        if (!this.cLock1.Checked) { targetValue.X = -value / DivVal; }
                        if (!this.cLock3.Checked) { targetValue.Z = -value / DivVal; }
                    }
                }else if (this.rBDEF4.Checked) { 
                    if (GetLockCount() != 1) {
                        targetValue.Y = value;
                        if (!this.cLock1.Checked) { targetValue.X = -value / DivVal; }
                        if (!this.cLock3.Checked) { targetValue.Z = -value / DivVal; }
                        if (!this.cLock4.Checked) { targetValue.W = -value / DivVal; }
                    }
                }else if (this.rSDEF.Checked) { 
                    targetValue.Y=value;
                    targetValue.X=-value;
                }
                UpdateWeight(targetValue);
            }
        }

        /// <summary>
        /// Row 3 version of the −0.1 step, active only for BDEF3 and BDEF4.
        /// </summary>
        private void tBarBone3NA_Click(object sender, EventArgs e)
        {
            if (this.VertexListBox.Items.Count > 0)
            {
                float value = -0.1f;
                V4 targetValue = (V4)Vector4.Zero;
                float DivVal = GetLockCount() - 1;
                if (this.rBDEF3.Checked) {
                    if (GetLockCount() != 2)
                    {
                        targetValue.Z = value;
                        if (!this.cLock1.Checked) { targetValue.X = -value / DivVal; }
                        if (!this.cLock2.Checked) { targetValue.Y = -value / DivVal; }
                    }
                }else if (this.rBDEF4.Checked) { 
                    if (GetLockCount() != 1) {
                        targetValue.Z = value;
                        if (!this.cLock1.Checked) { targetValue.X = -value / DivVal; }
                        if (!this.cLock2.Checked) { targetValue.Y = -value / DivVal; }
                        if (!this.cLock4.Checked) { targetValue.W = -value / DivVal; }
                    }
                }
                UpdateWeight(targetValue);
            }
        }

        /// <summary>
        /// Row 4 version of the −0.1 step, active only for BDEF4.
        /// </summary>
        private void tBarBone4NA_Click(object sender, EventArgs e)
        {
            if (this.VertexListBox.Items.Count > 0)
            {
                float value = -0.1f;
                V4 targetValue = (V4)Vector4.Zero;
                float DivVal = GetLockCount() - 1;
                 if (this.rBDEF4.Checked) { 
                    if (GetLockCount() != 1) {
                        targetValue.W = value;
                        if (!this.cLock1.Checked) { targetValue.X = -value / DivVal; }
                        if (!this.cLock2.Checked) { targetValue.Y = -value / DivVal; }
                        if (!this.cLock3.Checked) { targetValue.Z = -value / DivVal; }
                    }
                }
                UpdateWeight(targetValue);
            }
        }

        /// <summary>
        /// Row 1 version of the +0.1 step. For BDEF2, 0.5 and 0.5 become 0.6 and 0.4.
        /// </summary>
        private void tBarBone1PA_Click(object sender, EventArgs e)
        {
            if (this.VertexListBox.Items.Count > 0)
            {
                float value = 0.1f;
                V4 targetValue = (V4)Vector4.Zero;
                float DivVal = GetLockCount() - 1;
            if (this.rBDEF1.Checked) {
                    targetValue.X = 0;
            
            }
            else if (this.rBDEF2.Checked) {
                targetValue.X = value;
                targetValue.Y = -value;
            }
            else if (this.rBDEF3.Checked) {
                if (GetLockCount() != 2) { 
                    targetValue.X = value;
                    if (!this.cLock2.Checked) { targetValue.Y = -value / DivVal; }
                    if (!this.cLock3.Checked) { targetValue.Z = -value / DivVal; }
                    }
                }
            else if (this.rBDEF4.Checked) { 
                
                if (GetLockCount() != 1){
                    targetValue.X = value;
                    if (!this.cLock2.Checked) { targetValue.Y = -value / DivVal; }
                    if (!this.cLock3.Checked) { targetValue.Z = -value / DivVal; }
                    if (!this.cLock4.Checked) { targetValue.W = -value / DivVal; }
                }
                
            }
            else if (this.rSDEF.Checked) {
                targetValue.X = value;
                targetValue.Y = -value;
            }
            UpdateWeight(targetValue);
            }
        }

        /// <summary>
        /// Row 2 version of the +0.1 step. The BDEF1 branch keeps every delta at 0.
        /// </summary>
        private void tBarBone2PA_Click(object sender, EventArgs e)
        {
            if (this.VertexListBox.Items.Count > 0)
            {
                float value = 0.1f;
                V4 targetValue = (V4)Vector4.Zero;
                float DivVal = GetLockCount() - 1;
                if (this.rBDEF1.Checked)
                {
                    targetValue.X = 0;

                }
                else if (this.rBDEF2.Checked) { 
                    targetValue.Y=value;
                    targetValue.X=-value;
                }else if (this.rBDEF3.Checked) { 
                    if (GetLockCount() != 2) {
                        targetValue.Y = value;
                        if (!this.cLock1.Checked) { targetValue.X = -value / DivVal; }
                        if (!this.cLock3.Checked) { targetValue.Z = -value / DivVal; }
                    }
                }else if (this.rBDEF4.Checked) { 
                    if (GetLockCount() != 1) {
                        targetValue.Y = value;
                        if (!this.cLock1.Checked) { targetValue.X = -value / DivVal; }
                        if (!this.cLock3.Checked) { targetValue.Z = -value / DivVal; }
                        if (!this.cLock4.Checked) { targetValue.W = -value / DivVal; }
                    }
                }else if (this.rSDEF.Checked) { 
                    targetValue.Y=value;
                    targetValue.X=-value;
                }
                UpdateWeight(targetValue);
            }
        }

        /// <summary>
        /// Row 3 version of the +0.1 step, active only for BDEF3 and BDEF4.
        /// </summary>
        private void tBarBone3PA_Click(object sender, EventArgs e)
        {
            if (this.VertexListBox.Items.Count > 0)
            {
                float value = 0.1f;
                V4 targetValue = (V4)Vector4.Zero;
                float DivVal = GetLockCount() - 1;
                if (this.rBDEF3.Checked) {
                    if (GetLockCount() != 2)
                    {
                        targetValue.Z = value;
                        if (!this.cLock1.Checked) { targetValue.X = -value / DivVal; }
                        if (!this.cLock2.Checked) { targetValue.Y = -value / DivVal; }
                    }
                }else if (this.rBDEF4.Checked) { 
                    if (GetLockCount() != 1) {
                        targetValue.Z = value;
                        if (!this.cLock1.Checked) { targetValue.X = -value / DivVal; }
                        if (!this.cLock2.Checked) { targetValue.Y = -value / DivVal; }
                        if (!this.cLock4.Checked) { targetValue.W = -value / DivVal; }
                    }
                }
                UpdateWeight(targetValue);
            }
        }

        /// <summary>
        /// Row 4 version of the +0.1 step, active only for BDEF4.
        /// </summary>
        private void tBarBone4PA_Click(object sender, EventArgs e)
        {
            if (this.VertexListBox.Items.Count > 0)
            {
                float value = 0.1f;
                V4 targetValue = (V4)Vector4.Zero;
                float DivVal = GetLockCount() - 1;
                 if (this.rBDEF4.Checked) { 
                    if (GetLockCount() != 1) {
                        targetValue.W = value;
                        if (!this.cLock1.Checked) { targetValue.X = -value / DivVal; }
                        if (!this.cLock2.Checked) { targetValue.Y = -value / DivVal; }
                        if (!this.cLock3.Checked) { targetValue.Z = -value / DivVal; }
                    }
                }
                UpdateWeight(targetValue);
            }
        }
    #endregion

        /// <summary>
        /// Toggles TopMost, so repeated clicks alternate between keeping the window above others
        /// and normal stacking.
        /// </summary>
        private void bTop_Click(object sender, EventArgs e)
        {
            this.TopMost = !this.TopMost;
        }

        /// <summary>
        /// Only redraws the transform view from what the host holds. The form's PMX is not pushed
        /// here.
        /// </summary>
        private void bUpdateTransFormView_Click(object sender, EventArgs e)
        {
            this.connect.View.TransformView.UpdateView();
        }
        #region ロックボタンのイベント
        /// <summary>
        /// Checking lock 1 disables every control of row 1 so it cannot be moved directly; the step
        /// and drag handlers of the other rows also skip it through cLock1.Checked. Unchecking
        /// re-enables all of them without looking at the weight type. The radio handlers clear the
        /// locks before setting their own enablement, so their state wins.
        /// </summary>
        private void cLock1_CheckedChanged(object sender, EventArgs e)
        {
            if (this.cLock1.Checked) {
                this.cBone1.Enabled = false;
                this.tBarBone1.Enabled = false;
                this.pBone1.Enabled = false;
                this.tBarBone1N.Enabled = false;
                this.tBarBone1P.Enabled = false;
                this.tBarBone1NA.Enabled = false;
                this.tBarBone1PA.Enabled = false;
            }else{
                this.cBone1.Enabled = true;
                this.tBarBone1.Enabled = true;
                this.pBone1.Enabled = true;
                this.tBarBone1N.Enabled = true;
                this.tBarBone1P.Enabled = true;
                this.tBarBone1NA.Enabled = true;
                this.tBarBone1PA.Enabled = true;
            }
        }

        /// <summary>
        /// Row 2 lock: disables or re-enables row 2's controls in the same way as cLock1.
        /// </summary>
        private void cLock2_CheckedChanged(object sender, EventArgs e)
        {
            if (this.cLock2.Checked) {
                this.cBone2.Enabled = false;
                this.tBarBone2.Enabled = false;
                this.pBone2.Enabled = false;
                this.tBarBone2N.Enabled = false;
                this.tBarBone2P.Enabled = false;
                this.tBarBone2NA.Enabled = false;
                this.tBarBone2PA.Enabled = false;
            }else{
                this.cBone2.Enabled = true;
                this.tBarBone2.Enabled = true;
                this.pBone2.Enabled = true;
                this.tBarBone2N.Enabled = true;
                this.tBarBone2P.Enabled = true;
                this.tBarBone2NA.Enabled = true;
                this.tBarBone2PA.Enabled = true;
            }
        }

        /// <summary>
        /// Row 3 lock: disables or re-enables row 3's controls in the same way as cLock1.
        /// </summary>
        private void cLock3_CheckedChanged(object sender, EventArgs e)
        {
            if (this.cLock3.Checked) {
                this.cBone3.Enabled = false;
                this.tBarBone3.Enabled = false;
                this.pBone3.Enabled = false;
                this.tBarBone3N.Enabled = false;
                this.tBarBone3P.Enabled = false;
                this.tBarBone3NA.Enabled = false;
                this.tBarBone3PA.Enabled = false;
            }else{
                this.cBone3.Enabled = true;
                this.tBarBone3.Enabled = true;
                this.pBone3.Enabled = true;
                this.tBarBone3N.Enabled = true;
                this.tBarBone3P.Enabled = true;
                this.tBarBone3NA.Enabled = true;
                this.tBarBone3PA.Enabled = true;
            }
        }

        /// <summary>
        /// Row 4 lock: disables or re-enables row 4's controls in the same way as cLock1.
        /// </summary>
        private void cLock4_CheckedChanged(object sender, EventArgs e)
        {
            if (this.cLock4.Checked) {
                this.cBone4.Enabled = false;
                this.tBarBone4.Enabled = false;
                this.pBone4.Enabled = false;
                this.tBarBone4N.Enabled = false;
                this.tBarBone4P.Enabled = false;
                this.tBarBone4NA.Enabled = false;
                this.tBarBone4PA.Enabled = false;
            }else{
                this.cBone4.Enabled = true;
                this.tBarBone4.Enabled = true;
                this.pBone4.Enabled = true;
                this.tBarBone4N.Enabled = true;
                this.tBarBone4P.Enabled = true;
                this.tBarBone4NA.Enabled = true;
                this.tBarBone4PA.Enabled = true;
            }
        }

        #endregion
    }
}
