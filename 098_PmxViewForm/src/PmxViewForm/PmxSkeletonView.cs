/*
 * A Windows Forms window that shows a model's skeleton as a tree of bones and anchors and keeps it
 * in step with the 3D view that owns the model. After construction, Initialize must be called with
 * the parent PMXView. It takes that view's PmxDraw, subscribes to model-opened and model-updated
 * events, builds the tree's icon list and wires the remaining control events. Selection flows both
 * ways: anchor and bone selections made in the 3D view move the tree's selected node through the
 * lookup dictionaries, and m_anchorToViewSelect stops the echo back. While the form is hidden,
 * model changes only raise m_editFlag, and m_initFlag is held up around programmatic control
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;


using System.Drawing;

using CommonLib.Control;
using PmxLib;
using PmxEditor;

namespace PmxViewForm
{
    //スケルトン構造ビュー
    internal partial class PmxSkeletonView : Form
    {

        /// <summary>
        /// Maps each bone's tree node to its bone index, with the reverse map below; the
        /// bone-selection handler in Initialize looks a bone index up in m_boneToNodeTable and
        /// skips any index with no node.
        /// </summary>
        Dictionary<TreeNode, int> m_nodeToBoneTable = new Dictionary<TreeNode, int>();
        Dictionary<int, TreeNode> m_boneToNodeTable = new Dictionary<int, TreeNode>();
        /// <summary>
        /// Same pairing for anchors: m_acToNodeTable is keyed by the anchor value carried in the 3D
        /// view's AnchorSelected event, so only anchors present here can move the tree selection.
        /// </summary>
        Dictionary<TreeNode, int> m_nodeToAnchorTable = new Dictionary<TreeNode, int>();
        Dictionary<int, TreeNode> m_acToNodeTable = new Dictionary<int, TreeNode>();
        public PMXDrawEdit PmxDraw { get; private set; }
        public PMXView ParentView { get; private set; }
        public FormCloseHide CloseHide { get; private set; }

        /// <summary>
        /// Null when no draw object is attached yet, so callers can test it before subscribing.
        /// </summary>
        public LegacyUndoManager UndoManager
        {
            get { return this.PmxDraw == null ? null : this.PmxDraw.UndoManager; }
        }
        /// <summary>
        /// Throws if PmxDraw is null, which is why every guard in this class tests PmxDraw before
        /// touching Pmx.
        /// </summary>
        public PmxS Pmx { get { return this.PmxDraw.Pmx; } }
        public ColorDialog ColorDlg { get; private set; }

        /// <summary>
        /// Both nodes are reset to null when the model has no skeleton and the tree is cleared.
        /// </summary>
        TreeNode m_rootNode;
        TreeNode m_nullNode;
        ImageList m_imagList;
        /// <summary>
        /// Raised while code, not the user, changes control values (the bone combo, the toolbar
        /// buttons), so change handlers can tell the two apart.
        /// </summary>
        bool m_initFlag;
        /// <summary>
        /// Set when the model changes while the form is hidden, or when bones change while it is
        /// shown; it only records that the tree is out of date and rebuilds nothing itself.
        /// </summary>
        bool m_editFlag;
        /// <summary>
        /// Every image at or after this index is a per-anchor icon, so anchor i's icon sits at
        /// m_acImageIndex + i; UpdateAnchorNodeImage depends on this layout.
        /// </summary>
        int m_acImageIndex;//アンカー用画像の始まり

        /// <summary>
        /// Right-click copy menu for the three vertex position boxes, attached to their labels.
        /// </summary>
        VectorCopyContextMenu m_cmenu;

        String m_pksPath = "";//保存ファイルのパス

        bool m_anchorToViewSelect = true;//3Dアンカーの選択をリストに反映するフラグ.自分で選択した時はfalseにし反映しないようにする

        //初期化
        public PmxSkeletonView()
        {
            // Must run first, because the labels and text boxes used below are created here.
            InitializeComponent();
            this.CloseHide = new FormCloseHide(this);

            m_cmenu = new VectorCopyContextMenu();
            // Each of the three labels is given the same X/Y/Z box trio, so the menu on any one
            // label works on the whole vector, not on a single coordinate.
            m_cmenu.AddCtrlTable(this.lblVertex_PosX, new TextBox[] { this.txtVertex_PosX, this.txtVertex_PosY, this.txtVertex_PosZ });
            m_cmenu.RegisterContextMenu(this.lblVertex_PosX);
            m_cmenu.AddCtrlTable(this.lblVertex_PosY, new TextBox[] { this.txtVertex_PosX, this.txtVertex_PosY, this.txtVertex_PosZ });
            m_cmenu.RegisterContextMenu(this.lblVertex_PosY);
            m_cmenu.AddCtrlTable(this.lblVertex_PosZ, new TextBox[] { this.txtVertex_PosX, this.txtVertex_PosY, this.txtVertex_PosZ });
            m_cmenu.RegisterContextMenu(this.lblVertex_PosZ);
        }

        //初期化
        public void Initialize(PMXView view)
        {
            this.ParentView = view;
            // The draw object is shared with the parent view; each call to Initialize adds another
            // subscription to the events below.
            this.PmxDraw = ParentView.PmxDraw;
            PmxDraw.InitializedModel += new EventHandler<PMXDraw.PmxEventArgs>(Event_InitializedModel);
            PmxDraw.UpdatedModel += new EventHandler<PMXDraw.UpdatedEventArgs>(Event_UpdatedModel);

            // One extra 16x16 swatch is appended to the base node images before the count is
            // taken, so anchor icons start right after it; with N base images the extra one is at
            // index N and the first anchor icon is at N + 1.
            m_imagList = NodeSelector.CreateNodeImag();
            Bitmap bitmap = new Bitmap(16, 16);
            NodeSelector.FillNodeImag(bitmap, ItemColor_Anchor.Col[11]);
            m_imagList.Images.Add(bitmap);
            m_acImageIndex = m_imagList.Images.Count;
            tvBoneAnchor.ImageList = m_imagList;

            DragEnter += Event_DragEnter;
            DragDrop += Event_DragDrop;
            this.AllowDrop = true;
            // Owner-draws each weight-mode entry with the line colour the 3D view uses for that
            // mode; indices 0 to 4 follow the order of the items added below, and any other index
            // keeps the BDEF1 colour.
            cmbWeightMode.DrawItem += (sender, e) =>
                {
                    try
                    {
                        // Negative or stale indices draw nothing, and any exception while drawing
                        // is swallowed so painting never fails.
                        if (e.Index < 0) return;
                        ComboBox cmb = sender as ComboBox;
                        if (!cmb.Items.InRange_Count(e.Index)) return;
                        string s = cmb.Items[e.Index].ToString();

                        Color col= PmxDraw.Option_Anchor.LineColor_BDEF1;
                        switch(e.Index)
                        {
                            case 0: col=PmxDraw.Option_Anchor.LineColor_BDEF1;break;
                            case 1: col = PmxDraw.Option_Anchor.LineColor_BDEF2; break;
                            case 2: col = PmxDraw.Option_Anchor.LineColor_BDEF4; break;
                            case 3: col = PmxDraw.Option_Anchor.LineColor_SDEF; break;
                            case 4: col = PmxDraw.Option_Anchor.LineColor_QDEF; break;
                        }

                        ListDrawItem.ColBox(s, e, col);
                    }
                    catch (Exception){ }
                };
            // The combo only calls the DrawItem handler above in owner-draw mode.
            cmbWeightMode.DrawMode = DrawMode.OwnerDrawFixed;
            cmbWeightMode.Items.AddRange(new string[] { "BDEF1", "BDEF2", "BDEF4","SDEF","QDEF" });

            // Wiring for colour picking, text boxes, menus, context menus, weight setting and the
            // vertex-side buttons; SetEvent_Color creates the reusable colour dialog.
            SetEvent_Color();
            InitailizeTextEvent();
            InitializeMenuEvent();
            InitializeCMenuEvent();
            InitializeWeightSetEvent();
            InitializeVSButtonEvent();

            //view側で選択されたらフォームの選択に反映
            view.PmxDraw.AnchorSelected += (sender, e) =>
                {
                    try
                    {
                        if (PmxDraw == null || Pmx.Skeleton == null) return;
                        if (m_acToNodeTable.ContainsKey(e.Anchor))
                        {
                            // Setting SelectedNode runs the tree's selection handling immediately;
                            // the flag is lowered only for that span, and the finally block
                            // restores it on every path, including the early return and
                            // exceptions.
                            m_anchorToViewSelect = false;
                            tvBoneAnchor.SelectedNode = m_acToNodeTable[e.Anchor];
                        }
                    }
                    catch (Exception){ }
                    finally
                    {
                        m_anchorToViewSelect = true;
                    }
                };

            //view側で選択されたらフォームの選択に反映
            view.PmxDraw.SelectedChanged += (sender, e) =>
            {
                try
                {
                    if (PmxDraw == null || Pmx.Skeleton == null) return;

                    // Only bone selections are handled here; anchor selections arrive through
                    // AnchorSelected above.
                    if (e.SelectObject == PMXDraw.SelectObjectType.Bone)
                    {   
                        //アンカーを選択しているならアンカーの選択が優先
                        if (view.PmxDraw.GetSelectedAnchorIndices(true).Length > 0) return;

                        // An index with no mapped node, such as one for no selection, fails the
                        // ContainsKey test and changes nothing.
                        int bone = view.PmxDraw.GetSelectedIndex(PMXDraw.SelectObjectType.Bone);
                        if (m_boneToNodeTable.ContainsKey(bone))
                        {
                            TreeNode node = m_boneToNodeTable[bone];
                            // The node is reassigned only when it differs, so an already-matching
                            // tree does not raise its selection events again.
                            if (tvBoneAnchor.SelectedNode != node)
                            {
                                tvBoneAnchor.SelectedNode = node;
                            }
                        }
                    }
                }
                catch (Exception) { }
            };
        }

        //モデルを開いた時
        void Event_InitializedModel(object sender, PMXDraw.PmxEventArgs e)
        {
            try
            {
                // Nothing is done for a model without a skeleton; RefferParameter handles that
                // state when the form refreshes.
                if (PmxDraw == null || Pmx == null || Pmx.Skeleton == null) return;

                //フォーム表示済みならすぐに初期化する
                if (this.Visible)
                {
                    // The tree, anchor state and bone combo are rebuilt at once only when visible;
                    // otherwise m_editFlag marks the work as pending.
                    RefferParameter();
                    UpdateAnchorList();
                    UpdateBoneBox();
                }
                else
                {
                    m_editFlag = true;
                }

                //新規ファイルなら保存パスをクリア
                if (e.FirstOpen)
                {
                    // A newly opened model drops the previous save path.
                    m_pksPath = "";
                }
            }
            catch (Exception) { }
        }

        //モデルの状態が更新された時
        void Event_UpdatedModel(object sender, PMXDraw.UpdatedEventArgs e)
        {
            try
            {
                if (PmxDraw == null || Pmx == null || Pmx.Skeleton == null) return;
                // A hidden form ignores updates here; the model-opened handler is what flags
                // hidden-form work.
                if (!Visible)
                    return;

                if (e.Bone)
                {
                    // Only bone changes mark the tree stale.
                    m_editFlag = true;
                }
            }
            catch (Exception){ }
        }

        //ボーングループボックスの初期化
        void UpdateBoneBox()
        {
            if (PmxDraw == null || Pmx == null) return;
            // Items.Clear drops the selection, so the old index is read first and reapplied
            // afterwards.
            int select = cmbBone.SelectedIndex;
            String[] bones = new String[Pmx.BoneList.Count];
            for (int i = 0; i < Pmx.BoneList.Count; i++)
            {
                // Entries read "index : name", so bone 3 named "Arm" shows as "3 : Arm" and the
                // combo index equals the bone index.
                bones[i] = i.ToString() + " : " + Pmx.BoneList[i].Name;
            }
            cmbBone.Items.Clear();
            cmbBone.Items.AddRange(bones);

            // The earlier index is restored only if it passes the range check against the new item
            // count; if five was selected and only four bones remain, the combo stays unselected.
            // m_initFlag is held up meanwhile and cleared in finally even if setting the index
            // throws.
            if (CP.InRange(0, cmbBone.Items.Count - 1, select))
            {
                try
                {
                    m_initFlag = true;
                    cmbBone.SelectedIndex = select;
                }
                finally
                {
                    m_initFlag = false;
                }
            }
        }

        //ツリービューに表示しているアイコンの画像を色情報と同期
        void UpdateAnchorNodeImage(int ax = -1)
        {
            // Icons are left untouched when coloured icons are turned off in the menu.
            if (PmxDraw == null || Pmx.Skeleton == null) return;
            if (!MenuItem_ColorIcon.Checked) return;

            Func<Color, Bitmap> func_getNodeImg = c =>
                {
                    Bitmap bitmap = new Bitmap(16, 16);
                    NodeSelector.FillNodeImag(bitmap, c);
                    return bitmap;
                };

            List<Anchor> anchorList = this.Pmx.Skeleton.AnchorManager.AnchorList;
            // A full rebuild runs when ax is -1 or when the icon count past m_acImageIndex no
            // longer equals the anchor count, for example after anchors were added or removed.
            if ((m_imagList.Images.Count - m_acImageIndex) != anchorList.Count || ax == -1)
            {
                // Removal runs from the end down to m_acImageIndex so the indices still to be
                // removed stay valid, and the base images before it are kept.
                for (int i = m_imagList.Images.Count - 1; i >= m_acImageIndex; i--)
                {
                    m_imagList.Images[i].Dispose();//Disposeないとリークする
                    m_imagList.Images.RemoveAt(i);
                }
                // Icons are re-added in anchor order, restoring the rule that anchor i's icon is
                // at m_acImageIndex + i.
                for (int i = 0; i < anchorList.Count; i++)
                {
                    m_imagList.Images.Add(func_getNodeImg(anchorList[i].Color.ToColor()));
                }
                return;
            }

            // Single update: with m_acImageIndex 6 and ax 2 the icon at 8 is replaced, but only if
            // both the image index and the anchor index are in range.
            int im = m_acImageIndex + ax;
            if (CP.InRange(0, m_imagList.Images.Count - 1, im) && anchorList.InRange(ax))
            {
                // The old bitmap is released before its slot is overwritten with the new swatch.
                m_imagList.Images[im].Dispose();
                m_imagList.Images[im] = func_getNodeImg(anchorList[ax].Color.ToColor());
            }
        }

        //フォームのパラメータを3Dビューに反映
        public void RefferParameter()
        {
            // Copies the 3D view's anchor settings into the toolbar, or shuts the form down when
            // there is no skeleton.
            if (PmxDraw == null) return;
            try
            {
                // With no skeleton the tree and its root nodes are cleared, anchor drawing and
                // picking in the 3D view are switched off, and every editing surface of the form
                // is disabled.
                if (this.Pmx.Skeleton == null)
                {
                    tvBoneAnchor.Nodes.Clear();
                    m_rootNode = null;
                    m_nullNode = null;

                    PmxDraw.Option_Anchor.Enable = false;
                    PmxDraw.EnableSelect_Anchor = false;
                    pnlBase.Enabled = false;
                    toolStrip1.Enabled = false;
                    MenuItem_Edit.Enabled = false;
                    MenuItem_View.Enabled = false;
                    MenuItem_SaveSkeleton.Enabled = false;
                    MenuItem_SaveSkeletonAll.Enabled = false;
                    return;
                }
                // The toolbar buttons are set from the 3D view's current options under m_initFlag,
                // so their change handlers can skip these assignments.
                m_initFlag = true;

                tbAnchorVisible.Checked = PmxDraw.Option_Anchor.Enable;
                tbAnchorSelect.Checked = PmxDraw.EnableSelect_Anchor;
                pnlBase.Enabled = true;
                toolStrip1.Enabled = true;
                MenuItem_Edit.Enabled = true;
                MenuItem_View.Enabled = true;
                MenuItem_SaveSkeleton.Enabled = true;
                MenuItem_SaveSkeletonAll.Enabled = true;
            }
            finally
            {
                // Runs on both paths, including the no-skeleton early return, leaving m_initFlag
                // false.
                m_initFlag = false;
            }
        }

        private ExtMenuStrip menuStrip1;
        private ToolStripMenuItem MenuItem_File;
        private ToolStripMenuItem MenuItem_View;
        private ToolStripMenuItem MenuItem_Edit;

        //------------------------------------------
        //カラー設定＆アイコンに色
        void SetEvent_Color()
        {
            // One ColorDialog is created and kept, and exposed through ColorDlg.
            ColorDlg = new ColorDialog();
            pictColor.Click += Event_pictColor_Clicked;
        }

        //------------------------------------------
        #region ToolStrip系
        private ExtToolStrip toolStrip1;
        /// <summary>
        /// Checked state follows PmxDraw.Option_Anchor.Enable, set in RefferParameter.
        /// </summary>
        private ToolStripButton tbAnchorVisible;
        private ToolStripLabel toolStripLabel1;
        /// <summary>
        /// Checked state follows PmxDraw.EnableSelect_Anchor, set in RefferParameter.
        /// </summary>
        private ToolStripButton tbAnchorSelect;
        /// <summary>
        /// Disabled whenever the model has no skeleton.
        /// </summary>
        private Panel pnlBase;
        #endregion
        #region アンドゥ系
        private ToolStripMenuItem MenuItem_Undo;
        private ToolStripMenuItem MenuItem_Redo;
        private ToolStripSeparator toolStripMenuItem1;

        public void InitializeUndoEvent()
        {
            //前もって解除しておかないとイベントが多重登録されてしまう
            try
            {
                // Removing first keeps repeated calls from attaching the named handlers more than
                // once.
                UndoManager.UndoChanged -= Event_UndoChanged;
            }
            catch
            {
            }
            UndoManager.UndoChanged += Event_UndoChanged;

            //前もって解除しておかないとイベントが多重登録されてしまう
            try
            {
                UndoManager.RedoChanged -= Event_RedoChanged;
            }
            catch
            {
            }
            UndoManager.RedoChanged += Event_RedoChanged;

            // Undo and redo both go through the same UndoProc, each passing its own event payload.
            UndoManager.UndoProc += (sender, e) =>
            {
                UndoProc(e.Undo);
            };

            UndoManager.RedoProc += (sender, e) =>
            {
                UndoProc(e.Redo);
            };

            // Calling the handlers directly sets the menu items' enabled state right away, without
            // waiting for the first change event.
            Event_UndoChanged(this, EventArgs.Empty);
            Event_RedoChanged(this, EventArgs.Empty);
        }

        void Event_UndoChanged(object sender, EventArgs e)
        {
            // Undo is enabled only while at least one undo step exists; redo below follows the
            // same rule.
            MenuItem_Undo.Enabled = UndoManager.UndoCount > 0;
        }

        void Event_RedoChanged(object sender, EventArgs e)
        {
            MenuItem_Redo.Enabled = UndoManager.RedoCount > 0;
        }
        #endregion
        //------------------------------------------
        #region ツリービュー

        private Label label1;
        /// <summary>
        /// Shows bones and anchors using m_imagList; anchor icons come from UpdateAnchorNodeImage.
        /// </summary>
        private TreeView tvBoneAnchor;
        private TextBox txtAnchorName;
        private Label label2;
        private Label lblAnchorType;
        private Label label3;
        /// <summary>
        /// Filled by UpdateBoneBox, where the item index equals the bone index.
        /// </summary>
        private ComboBox cmbBone;
        private Label lblBone;
        /// <summary>
        /// Owner-drawn with per-mode line colours; items are added in Initialize.
        /// </summary>
        private ComboBox cmbWeightMode;
        private Label lblWeightMode;
        private ComboBox cmbVertexIndex;
        private GroupBox grpVertex;
        private Label lblVertex_PosZ;
        private Label lblVertex_PosY;
        /// <summary>
        /// The X/Y/Z boxes share one copy menu registered in the constructor.
        /// </summary>
        private TextBox txtVertex_PosX;
        private Label lblVertex_PosX;
        private TextBox txtVertex_PosY;
        private TextBox txtVertex_PosZ;
        private CheckBox chkFixR;
        private TextBox txtVertex_R;
        private Label lblVertex_R;
        private Button btnSetBone;
        private CheckBox chkEditFix;
        private Label label7;
        private Label lblMirrorAnchor;
        private Label label8;
        /// <summary>
        /// Its click handler is attached in SetEvent_Color.
        /// </summary>
        private PictureBox pictColor;

        #endregion
        //------------------------------------------
        #region 頂点,マテリアル マスク

        private GroupBox grpMask;
        private LContextLabel lblExtVertex;
        private LContextLabel lblExtMaterial;
        private LContextLabel lblMaskVertex;
        private LContextLabel lblMaskMaterial;
        private TextBox txtExceptVertex;
        private TextBox txtExceptMaterial;
        private TextBox txtMaskVertex;
        private TextBox txtMaskMaterial;
        #endregion
        //-------------------------------------------------
        #region コンテキストメニュー

        private Panel pnlCtrl;
        private ContextMenuStrip cmBone;
        private ToolStripMenuItem CMenuItem_Bone_AddAnchor;
        private ToolStripMenuItem CMenuItem_Bone_AddAnchor_Cube;
        private ToolStripMenuItem CMenuItem_Bone_AddAnchor_Sphere;
        private ToolStripMenuItem CMenuItem_Bone_AddAnchor_Cylinder;
        private ToolStripMenuItem CMenuItem_Bone_AddAnchor_Capsule;
        private ContextMenuStrip cmAnchorNode;
        private ToolStripMenuItem CMenuItem_Node_AddAnchor;
        private ToolStripMenuItem CMenuItem_Node_AddAnchor_Cube;
        private ToolStripMenuItem CMenuItem_Node_AddAnchor_Sphere;
        private ToolStripMenuItem CMenuItem_Node_AddAnchor_Cylinder;
        private ToolStripMenuItem CMenuItem_Node_AddAnchor_Capsule;
        private ToolStripSeparator toolStripMenuItem8;
        private ToolStripMenuItem CMenuItem_Node_RemoveAnchor;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem CMenuItem_Node_Up;
        private ToolStripMenuItem CMenuItem_Node_Down;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem MenuItem_InitializeAnchor;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem MenuItem_ReleaseAnchor;
        private ToolStripMenuItem MenuItem_LoadSkeleton;
        /// <summary>
        /// Enabled only while the model has a skeleton, as set in RefferParameter; the save-all
        /// item below follows the same rule.
        /// </summary>
        private ToolStripMenuItem MenuItem_SaveSkeleton;
        private ToolStripSeparator toolStripMenuItem6;

        private ComboBox cmbWeightGuide;
        private Label lblWeightGuide;
        private ToolStripMenuItem CMenuItem_Anchor_AllVisible;
        private ToolStripMenuItem CMenuItem_Anchor_AllUnvisible;

        private ToolStripMenuItem MenuItem_SetWeight;
        private ToolStripMenuItem MenuItem_SetWeight_Bone;
        private ToolStripSeparator toolStripMenuItem11;
        private ToolStripMenuItem MenuItem_SetWeight_AllAnchor;
        private ToolStripMenuItem MenuItem_SetWeight_Anchor;
        private ToolStripSeparator toolStripMenuItem7;
        private ToolStripMenuItem CMenuItem_Anchor_SelectVertex;
        private ToolStripMenuItem CMenuItem_Anchor_SelectVertexAll;
        private ToolStripMenuItem CMenuItem_Anchor_ChangeShape;
        private ToolStripMenuItem CMenuItem_Anchor_ChangeShape_Cube;
        private ToolStripMenuItem CMenuItem_Anchor_ChangeShape_Sphere;
        private ToolStripMenuItem CMenuItem_Anchor_ChangeShape_Cylinder;
        private ToolStripMenuItem CMenuItem_Anchor_ChangeShape_Capsule;
        private ToolStripSeparator toolStripMenuItem10;

        private ContextMenuStrip cmMaterial;
        private ToolStripMenuItem CMenuItem_Material_Set;
        private ToolStripMenuItem CMenuItem_Material_Add;
        private ToolStripSeparator toolStripMenuItem13;
        private ToolStripMenuItem CMenuItem_Material_Clear;

        private ContextMenuStrip cmVertex;
        private ToolStripMenuItem CMenuItem_Vertex_Set;
        private ToolStripMenuItem CMenuItem_Vertex_Add;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem CMenuItem_Vertex_Clear;
        private ToolStripMenuItem CMenuItem_Anchor_OnlyVisible;
        private ToolStripMenuItem CMenuItem_Vertex_Select;
        private ToolStripSeparator toolStripMenuItem14;
        private ToolStripMenuItem CMenuItem_Material_Show;
        #endregion


        private ToolStripSeparator toolStripMenuItem12;
        private ToolStripMenuItem MenuItem_AutoMaskSelect;
        private ToolStripMenuItem MenuItem_SyncSelectBone;
        private ToolStripMenuItem MenuItem_SyncSelectVertex;
        private ToolStripSeparator toolStripMenuItem15;
        private ToolStripSeparator toolStripMenuItem17;
        private ToolStripMenuItem CMenuItem_MaterialEx_Set;
        private ToolStripMenuItem CMenuItem_MaterialEx_Add;
        private ToolStripMenuItem CMenuItem_Anchor_AddMirror;
        private ToolStripMenuItem CMenuItem_Anchor_MirrorTo;
        private ToolStripSeparator toolStripMenuItem9;

        private ToolStripMenuItem MenuItem_SelectBone;
        private ToolStripSeparator toolStripMenuItem16;
        private ToolStripMenuItem MenuItem_AddAnchor;
        private ToolStripMenuItem MenuItem_AddAnchor_Cube;
        private ToolStripMenuItem MenuItem_AddAnchor_Sphere;
        private ToolStripMenuItem MenuItem_AddAnchor_Cylinder;
        private ToolStripMenuItem MenuItem_AddAnchor_Capsule;
        private ToolStripLabel toolStripLabel2;
        private ToolStripButton tbSetWeight_Visible;
        private ToolStripButton tbSetWeight_All;

        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem MenuItem_MirrorEditSync;
        private ToolStripSeparator toolStripMenuItem21;
        private ToolStripMenuItem CMenuItem_Node_DupliAnchor;
        private Button btnVertex_S6;
        private Button btnVertex_S5;
        private Button btnVertex_S4;
        private Button btnVertex_S3;
        private Button btnVertex_S2;
        private Button btnVertex_S1;
        private Label lblVertexFace;
        private ToolStripSeparator toolStripMenuItem33;
        private ToolStripMenuItem CMenuItem_Node_AddChildAnchor;
        private ToolStripMenuItem CMenuItem_Node_AddChildAnchor_Cube;
        private ToolStripMenuItem CMenuItem_Node_AddChildAnchor_Sphere;
        private ToolStripMenuItem CMenuItem_Node_AddChildAnchor_Cylinder;
        private ToolStripMenuItem CMenuItem_Node_AddChildAnchor_Capsule;
        private ToolStripMenuItem MenuItem_SelectAnchor;
        private ToolStripMenuItem MenuItem_Anchor_AddMirror;
        private ToolStripMenuItem MenuItem_Anchor_MirrorTo;
        private ToolStripMenuItem MenuItem_AddAnchor_NonSize;
        private ToolStripSeparator toolStripMenuItem20;
        private ToolStripMenuItem MenuItem_Anchor_SelectedVisible;
        private ToolStripMenuItem MenuItem_Anchor_AllVisible;
        private ToolStripMenuItem MenuItem_Anchor_AllUnvisible;
        private ToolStripMenuItem MenuItem_Anchor_Weight;
        private ToolStripMenuItem MenuItem_WeightMode_B2S;
        private ToolStripMenuItem MenuItem_WeightMode_S2B;
        private ToolStripSeparator toolStripMenuItem18;
        private ToolStripMenuItem MenuItem_WeightMode_ToB1;
        private ToolStripMenuItem MenuItem_WeightMode_ToB2;
        private ToolStripMenuItem MenuItem_WeightMode_ToB4;
        private ToolStripMenuItem MenuItem_WeightMode_ToS;
        private ToolStripMenuItem MenuItem_Anchor_Guide;
        private ToolStripMenuItem MenuItem_Guide_Axis;
        private ToolStripMenuItem MenuItem_Guide_Distance;
        private ToolStripSeparator toolStripMenuItem23;
        private ToolStripMenuItem MenuItem_Guide_None;
        private ToolStripSeparator toolStripMenuItem22;
        /// <summary>
        /// Enabled and disabled together with MenuItem_SaveSkeleton in RefferParameter.
        /// </summary>
        private ToolStripMenuItem MenuItem_SaveSkeletonAll;
        private CheckBox chkEnableWeight;
        private ToolStripMenuItem MenuItem_Update;
        private ToolStripSeparator toolStripMenuItem19;
        private ToolStripSeparator toolStripMenuItem24;
        private ToolStripMenuItem MenuItem_Anchor_Weight_Enable;
        private ToolStripMenuItem MenuItem_Anchor_Weight_Disable;
        private ToolStripSeparator toolStripMenuItem26;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem MenuItem_Anchor_FixPos;
        private ToolStripMenuItem MenuItem_Anchor_FixPosCancel;
        /// <summary>
        /// When unchecked, UpdateAnchorNodeImage returns without touching the icons.
        /// </summary>
        private ToolStripMenuItem MenuItem_ColorIcon;
        private ToolStripSeparator toolStripMenuItem25;
        private ToolStripMenuItem MenuItem_WeightMapAnchorCreate;
        private ToolStripSeparator toolStripMenuItem27;
        private ToolStripMenuItem MenuItem_SelectCheckedBone;
        private ToolStripSeparator toolStripMenuItem28;
        private ToolStripSeparator toolStripMenuItem29;
        private ToolStripMenuItem CMenuItem_Bone_CheckAll;
        private ToolStripMenuItem CMenuItem_Bone_NonCheckAll;
        private ToolStripMenuItem MenuItem_SelectCheckedAnchor;
        private ToolStripMenuItem MenuItem_Anchor_ClearMask;
        private ToolStripMenuItem MenuItem_Anchor_ClearMask_All;
        private ToolStripSeparator toolStripMenuItem31;
        private ToolStripMenuItem MenuItem_Anchor_ClearMask_Material;
        private ToolStripMenuItem MenuItem_Anchor_ClearMask_MaterialEx;
        private ToolStripSeparator toolStripMenuItem36;
        private ToolStripMenuItem MenuItem_Anchor_ClearMask_Vertex;
        private ToolStripMenuItem MenuItem_Anchor_ClearMask_VertexEx;
        private ToolStripSeparator toolStripMenuItem30;
        private ToolStripMenuItem MenuItem_WeightMode_ToQ;
    }
}
