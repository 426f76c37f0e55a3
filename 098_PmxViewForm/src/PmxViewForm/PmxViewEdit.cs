/*
 * A Windows Forms editing window for a PMX model. Transforms are applied by dragging labels for
 * move, rotate, scale, normal, n-axis, UV move, UV rotate and UV scale, and there are numeric
 * input boxes, five store/recall memory slots and undo/redo menu items. The constructor builds the
 * controls, empties the memory slots, resets the input texts and wires the handlers, in that
 * order. Initialize then binds the window to a PMXDrawEdit, and SetUndoManager keeps the Undo and
 * Redo menu items in step with the manager's counts. A drag runs from Event_LabelDown, which opens
 * a sequence and takes a pre-undo buffer, to Event_LabelUp, which commits that buffer only when
 * the drag changed something.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PmxLib;
using SlimDX;
using PmxEditor;
using PEPlugin.View;

namespace PmxViewForm
{
    internal partial class PmxViewEdit : Form, IPEVertexEditConnector, IPEBaseWindowConnector
    {
        /// <summary>
        /// Created in the constructor around this form and settable only from inside the class.
        /// </summary>
        public PmxLib.FormCloseHide CloseHide { get; private set; }

        /// <summary>
        /// Selects tab page 2 when showing. When hiding, it falls back to page 0 only if page 2 is
        /// the current page, so hiding never overrides another page the user has chosen.
        /// </summary>
        public void ShowSnapshotFrame(bool show)
        {
            if (show)
                tabCtrl.SelectedIndex = 2;
            else
            {
                if (tabCtrl.SelectedIndex == 2)
                    tabCtrl.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Set by Initialize and null until then; both drag-label handlers check it and return
        /// before touching the model.
        /// </summary>
        PMXDrawEdit m_pmxDraw;

        // 記憶ボタン
        Button[] m_btnMS;
        /// <summary>
        /// Recall buttons parallel to m_btnMS: index i in either array stands for slot i of
        /// m_memory.
        /// </summary>
        Button[] m_btnMR;

        /// <summary>
        /// Maps each store button back to its slot index 0 to 4, so the click handler shared by all
        /// five buttons can recover the slot from the button that raised it.
        /// </summary>
        Dictionary<Button, int> m_bsTable;
        /// <summary>
        /// The same lookup for the recall buttons, rebuilt together with m_bsTable in ClearMemory.
        /// </summary>
        Dictionary<Button, int> m_brTable;

        /// <summary>
        /// One buffer per memory slot; ClearMemory replaces all of them with fresh buffers,
        /// discarding anything stored.
        /// </summary>
        SelectedObjectBuffer[] m_memory;

        /// <summary>
        /// Set by SetUndoManager; the undo and redo handlers read its counts, so it must be
        /// assigned before they run.
        /// </summary>
        PmxEditor.LegacyUndoManager m_undoManager;

        /// <summary>
        /// n軸編集時にｘｙｚ軸への影響を修正するか否か
        /// </summary>
        bool m_fixNAxis;

        bool m_mirrorWarningFlag;

        /// <summary>
        /// 回転番号の増減量
        /// </summary>
        const float ShiftRotateCf = 2f;

        bool m_opYAxis;
        bool m_initFlag;

        ToolTip m_tip;
        /// <summary>
        /// Captured from the designer's Text right after InitializeComponent, before anything else
        /// can change the caption.
        /// </summary>
        readonly string m_viewTitle;

        // DragVector3の操作
        bool m_eventFlag;
        /// <summary>
        /// Cleared when a drag begins; if it is true when the label is released, the pre-undo
        /// buffer is committed as an undo step.
        /// </summary>
        bool m_editChangeFlag;
        /// <summary>
        /// Filled, together with m_editAxis, by GetLabelType from the label that was pressed, and
        /// used to pick the Begin routine for the drag.
        /// </summary>
        EditType m_editType;
        EditAxis m_editAxis;

        Vector3 m_unitX;
        Vector3 m_unitY;
        Vector3 m_axisX;
        Vector3 m_axisY;
        Vector3 m_axisZ;
        Vector3 m_axisX_vf;
        Vector3 m_axisY_vf;
        Vector3 m_axisZ_vf;
        Vector2 m_uvOrg;

        ShowState m_showState;

        bool m_state;

        // snapshot
        List<SnapshotMemoryData> m_memoryList;
        Dictionary<int, int[]> m_memoryUnenableIndices;
        int[] m_memoryJumpIndex;
        IEnumerable<PmxSnapshotCheckedData> m_checkedTable;

        Color m_memoryUnenableColor = Color.LightGray;

        private System.ComponentModel.IContainer components;
        private DragLabel dlMove;
        private DragLabel dlMoveX;
        private DragLabel dlMoveY;
        private DragLabel dlMoveZ;
        private DragLabel dlRotate;
        private DragLabel dlRotateY;
        private DragLabel dlRotateX;
        private DragLabel dlRotateZ;
        private DragLabel dlScale;
        private DragLabel dlScaleX;
        private DragLabel dlScaleY;
        private DragLabel dlScaleZ;
        private TextBox txtSizeMove;
        private TextBox txtSizeRotate;
        private TextBox txtSizeScale;
        private GroupBox groupBox1;
        private Label label1;
        private Button btnMS1;
        private Button btnMS5;
        private Button btnMS4;
        private Button btnMS3;
        private Button btnMS2;
        private Label label2;
        private Button btnMR5;
        private Button btnMR4;
        private Button btnMR3;
        private Button btnMR2;
        private Button btnMR1;
        private ToolStripMenuItem MenuItem_Edit;
        private ToolStripMenuItem MenuItem_Undo;
        private ToolStripMenuItem MenuItem_Redo;
        private ToolStripSeparator toolStripMenuItem2;
        private ExtMenuStrip menuStrip1;
        private ToolStripMenuItem aToolStripMenuItem;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private Button btnIScale;
        private TextBox txtIScaleZ;
        private Button btnIRotate;
        private TextBox txtIRotateZ;
        private TextBox txtIScaleY;
        private Button btnIMove;
        private TextBox txtIRotateY;
        private TextBox txtIScaleX;
        private TextBox txtIMoveZ;
        private TextBox txtIRotateX;
        private TextBox txtIMoveY;
        private TextBox txtIMoveX;
        private Button btnIOrigin2_G2;
        private Button btnIOrigin1_G1;
        private Button btnIOrigin0;
        private Label lblIOrigin;
        private TextBox txtIOriginZ;
        private TextBox txtIOriginY;
        private TextBox txtIOriginX;
        private CheckBox chkMirrorEdit;
        private ToolStripMenuItem MenuItem_Mirror;
        private ToolStripMenuItem MenuItem_MirrorInit;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem MenuItem_MirrorRange;
        private TabPage tabPage3;
        private Button btnINormal;
        private TextBox txtINormalZ;
        private TextBox txtINormalY;
        private TextBox txtINormalX;
        private TextBox txtSizeNormal;
        private DragLabel dlNormal;
        private DragLabel dlNormalX;
        private DragLabel dlNormalY;
        private DragLabel dlNormalZ;
        private Button btnINAxis;
        private TextBox txtINAxisV;
        private TextBox txtSizeNAxis;
        private DragLabel dlNAxis;
        private Label label5;
        private Label label4;
        private TabPage tabPage4;
        private TextBox txtUV_V;
        private TextBox txtUV_U;
        private DragLabel dlUV;
        private DragLabel dlUV_U;
        private DragLabel dlUV_V;
        private Button btnUV_Set;
        private DragLabel dlUVScale;
        private DragLabel dlUVScale_U;
        private DragLabel dlUVScale_V;
        private TextBox txtSizeUVScale;
        private TextBox txtSizeUV;
        private ToolStripSeparator toolStripMenuItem7;
        private ToolStripMenuItem MenuItem_UV;
        private ToolStripMenuItem MenuItem_UVEditLoop;
        private ToolStripMenuItem MenuItem_UVRangeExpand;
        private ToolStripSeparator toolStripMenuItem8;
        private ToolStripMenuItem MenuItem_UVReverse;
        private ToolStripMenuItem MenuItem_UVReverse_UV;
        private ToolStripSeparator toolStripMenuItem10;
        private ToolStripMenuItem MenuItem_UVReverse_U;
        private ToolStripMenuItem MenuItem_UVReverse_V;
        private TextBox txtSizeUVRotate;
        private DragLabel dlUVRotate;
        private ComboBox cmbUV_SetType;
        private TextBox txtUV_OrgV;
        private TextBox txtUV_OrgU;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem MenuItem_UV_AutoOrg;
        private Label label7;
        private Label lblUV_Org;
        private ComboBox cmbUV_Kind;
        private CheckBox chkFixINAxis;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem MenuItem_MirrorRegion;
        private CheckBox chkMirrorFix;
        private ToolStripMenuItem MenuItem_FixMirrorModeSet;
        private TabControl tabCtrl;
        private TabPage tabPage5;
        private TabPage tabPage6;
        private Label label3;
        private ListBox lstMemory;
        private CheckBox chkMemorySelected;
        private Button btnRestore;
        private Button btnStore;
        private Button btnMemory_CheckClear;
        private ContextMenuStrip cmenuMemory;
        private ToolStripMenuItem CMenuItem_MemoryRemove;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem CMenuItem_MemoryRemoveAll;
        private TextBox txtMemoryDataName;
        private DataGridView gridMemoryKind;
        private DataGridViewCheckBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private ComboBox cmbMemory_Jump;
        private ToolStripMenuItem MenuItem_Mode;
        private ToolStripMenuItem MenuItem_ShowChange;
        private ToolStripMenuItem MenuItem_LegacyMode;
        private RadioButton rdOrigin_Val;
        private RadioButton rdOrigin_GC;
        private Label label6;
        private TabPage tabPage7;
        private CheckBox chkVAxisSyncHandle;
        private CheckBox chkVAxisEnable;
        private RadioButton rdVAxis2_Selected;
        private RadioButton rdVAxis1_Val;
        private TextBox txtVAxisX_Z;
        private TextBox txtVAxisX_Y;
        private TextBox txtVAxisX_X;
        private ComboBox cmbVAxisVisibleType;
        private Label label8;
        private Label lblVAxisX;
        private Panel pnlVAxis;
        private Label lblVAxisNormalize;
        private Label lblVAxisZ;
        private Label lblVAxisY;
        private TextBox txtVAxisZ_Z;
        private TextBox txtVAxisY_Z;
        private TextBox txtVAxisZ_Y;
        private TextBox txtVAxisY_Y;
        private TextBox txtVAxisZ_X;
        private TextBox txtVAxisY_X;
        private GroupBox groupBox2;
        private Label lblVAxisOrg;
        private TextBox txtVAxisOrg_Z;
        private TextBox txtVAxisOrg_Y;
        private TextBox txtVAxisOrg_X;
        private Button btnVAxis_Init;
        private Button btnVAxis_VCopy_Z;
        private Button btnVAxis_VCopy_Y;
        private Button btnVAxis_VCopy_Near;
        private Button btnVAxis_VCopy_X;
        private Label lblVAxis_VCopy_Shift;
        private ToolStripMenuItem MenuItem_DragFitHandle;
        private ToolStripSeparator toolStripMenuItem9;
        private ToolStripMenuItem MenuItem_VAxis;
        private ToolStripMenuItem MenuItem_VAxis_BoneAxis;
        private ToolStripMenuItem MenuItem_VAxis_BoneAxis_Cmp;
        private ToolStripSeparator toolStripMenuItem13;
        private ToolStripMenuItem MenuItem_VAxis_BoneAxis_To;
        private ToolStripMenuItem MenuItem_VAxis_BoneAxis_Parent;
        private ToolStripSeparator toolStripMenuItem12;
        private ToolStripMenuItem MenuItem_VAxis_BoneAxis_Fix;
        private ToolStripMenuItem MenuItem_VAxis_BoneAxis_Local;
        private ToolStripMenuItem MenuItem_VAxis_RevZ;
        private ToolStripMenuItem MenuItem_VAxis_LimitX;
        private ToolStripSeparator toolStripMenuItem14;
        private ToolStripMenuItem MenuItem_VAxis_SetCameraDir;
        private ToolStripSeparator toolStripMenuItem15;
        private ToolStripMenuItem MenuItem_FixMirrorVisible;
        private ToolStripSeparator toolStripMenuItem6;

        /// <summary>
        /// The order matters: InitializeComponent must run first because every later step touches
        /// designer controls, and ClearMemory must run before InitializeEvent because
        /// InitializeEvent reads m_btnMS.Length to attach the click handlers; swapping them would
        /// dereference a null array.
        /// </summary>
        public PmxViewEdit()
        {
            InitializeComponent();
            CloseHide = new PmxLib.FormCloseHide(this);
            m_viewTitle = this.Text;

            m_tip = new ToolTip();
            CE.SetToolTipParam(m_tip, true, 300, 10);

            InitializeControl();
            ClearMemory();
            InitializeValueText();
            InitializeEvent();
        }

        /// <summary>
        /// Styles the axis drag labels, gives the group labels their selection colours, sets
        /// ShiftOffset 2 on the rotation, normal and UV-rotate labels, and fills the UV set-type
        /// combo before the snapshot memory is set up.
        /// </summary>
        private void InitializeControl()
        {
            SetDefaultLabel(dlMoveX, DragLabelAxis.X);
            SetDefaultLabel(dlMoveY, DragLabelAxis.Y);
            SetDefaultLabel(dlMoveZ, DragLabelAxis.Z);
            SetDefaultLabel(dlRotateX, DragLabelAxis.X);
            SetDefaultLabel(dlRotateY, DragLabelAxis.Y);
            SetDefaultLabel(dlRotateZ, DragLabelAxis.Z);
            SetDefaultLabel(dlScaleX, DragLabelAxis.X);
            SetDefaultLabel(dlScaleY, DragLabelAxis.Y);
            SetDefaultLabel(dlScaleZ, DragLabelAxis.Z);
            dlMove.SelectedBackColor = Color.Violet;
            dlRotate.SelectedBackColor = Color.PaleGreen;
            dlScale.SelectedBackColor = Color.LightSkyBlue;
            // The rotation labels get ShiftOffset 2, the same value as ShiftRotateCf.
            dlRotate.EventManager.ShiftOffset = 2f;
            dlRotateX.EventManager.ShiftOffset = 2f;
            dlRotateY.EventManager.ShiftOffset = 2f;
            dlRotateZ.EventManager.ShiftOffset = 2f;

            SetDefaultLabel(dlNormalX, DragLabelAxis.X);
            SetDefaultLabel(dlNormalY, DragLabelAxis.Y);
            SetDefaultLabel(dlNormalZ, DragLabelAxis.Z);
            dlNormal.SelectedBackColor = Color.Yellow;
            dlNAxis.SelectedBackColor = Color.YellowGreen;
            dlNormal.EventManager.ShiftOffset = 2f;
            dlNormalX.EventManager.ShiftOffset = 2f;
            dlNormalY.EventManager.ShiftOffset = 2f;
            dlNormalZ.EventManager.ShiftOffset = 2f;

            // The UV labels reuse the axis colours: U takes the Z style (blue) and V takes the Y
            // style (green).
            SetDefaultLabel(dlUV_U, DragLabelAxis.Z);
            SetDefaultLabel(dlUV_V, DragLabelAxis.Y);
            SetDefaultLabel(dlUVScale_U, DragLabelAxis.Z);
            SetDefaultLabel(dlUVScale_V, DragLabelAxis.Y);
            dlUV.SelectedBackColor = Color.Aquamarine;
            dlUVRotate.SelectedBackColor = Color.SteelBlue;
            dlUVScale.SelectedBackColor = Color.DarkTurquoise;
            dlUVRotate.EventManager.ShiftOffset = 2f;

            cmbUV_SetType.Items.Clear();
            cmbUV_SetType.Items.Add("移動");
            cmbUV_SetType.Items.Add("回転");
            cmbUV_SetType.Items.Add("ｽｹｰﾙ");
            cmbUV_SetType.Items.Add("変更");
            // Index 3 selects the fourth item added, the last of the four entries.
            cmbUV_SetType.SelectedIndex = 3;
            MenuItem_UV_AutoOrg.Checked = true;

            InitializeMemory();
        }

        /// <summary>
        /// Handler for the model-initialized event. It returns on null arguments or a reset. Only
        /// on a first open does it empty the memory slots, select the first UV kind, reset the
        /// input texts, and rebuild or clear the mirror index to match the mirror-edit checkbox. It
        /// is subscribed in Initialize after m_pmxDraw is assigned, so m_pmxDraw is set whenever
        /// that event calls it.
        /// </summary>
        public void InitializeView(object sender, PMXDraw.PmxEventArgs e)
        {
            if (e == null || e.Reset)
                return;

            if (e.FirstOpen)
            {
                ClearMemory();
                cmbUV_Kind.SelectedIndex = 0;
                InitializeValueText();

                if (chkMirrorEdit.Checked)
                    m_pmxDraw.MirrorIndex.Create(m_pmxDraw.Pmx);
                else
                    m_pmxDraw.MirrorIndex.Clear();
            }
        }

        /// <summary>
        /// Rebuilds the button arrays, both lookup tables and all five buffers on every call.
        /// Because the dictionaries are new each time, repeated calls never meet duplicate keys.
        /// Click handlers are not touched here; they were attached once to the same button objects
        /// in InitializeEvent.
        /// </summary>
        private void ClearMemory()
        {
            int count = 5;
            m_btnMS = new Button[count];
            m_btnMS[0] = btnMS1;
            m_btnMS[1] = btnMS2;
            m_btnMS[2] = btnMS3;
            m_btnMS[3] = btnMS4;
            m_btnMS[4] = btnMS5;
            m_btnMR = new Button[count];
            m_btnMR[0] = btnMR1;
            m_btnMR[1] = btnMR2;
            m_btnMR[2] = btnMR3;
            m_btnMR[3] = btnMR4;
            m_btnMR[4] = btnMR5;

            m_bsTable = new Dictionary<Button, int>();
            for (int i = 0; i < count; i++)
                m_bsTable.Add(m_btnMS[i], i);
            m_brTable = new Dictionary<Button, int>();
            for (int i = 0; i < count; i++)
                m_brTable.Add(m_btnMR[i], i);

            // Store buttons stay clickable but are drawn grey to mark an empty slot, while recall
            // buttons are fully disabled because there is nothing to restore.
            for (int i = 0; i < count; i++)
            {
                SetButtonViewEnable(m_btnMS[i], false);
                m_btnMR[i].Enabled = false;
            }

            m_memory = new SelectedObjectBuffer[count];
            for (int i = 0; i < m_memory.Length; i++)
                m_memory[i] = new SelectedObjectBuffer();
        }

        /// <summary>
        /// Resets every numeric input to its neutral value, including a zero origin.
        /// </summary>
        private void InitializeValueText()
        {
            InitializeValueText_Move();
            InitializeValueText_Rotate();
            InitializeValueText_Scale();
            SetIOriginText(new Vector3(0f, 0f, 0f));
            InitializeValueText_Normal();
            InitializeValueText_NAxis();
            InitializeValueText_UV();
        }

        private void InitializeValueText_Move()
        {
            txtIMoveX.Text = "0.00";
            txtIMoveY.Text = "0.00";
            txtIMoveZ.Text = "0.00";
        }

        private void InitializeValueText_Rotate()
        {
            txtIRotateX.Text = "0.00";
            txtIRotateY.Text = "0.00";
            txtIRotateZ.Text = "0.00";
        }

        private void InitializeValueText_Scale()
        {
            // Scale defaults to 1.00, the identity factor, while move, rotate, normal, n-axis and
            // UV default to 0.00.
            txtIScaleX.Text = "1.00";
            txtIScaleY.Text = "1.00";
            txtIScaleZ.Text = "1.00";
        }

        private void InitializeValueText_Normal()
        {
            txtINormalX.Text = "0.00";
            txtINormalY.Text = "0.00";
            txtINormalZ.Text = "0.00";
        }

        private void InitializeValueText_NAxis()
        {
            txtINAxisV.Text = "0.00";
        }

        private void InitializeValueText_UV()
        {
            txtUV_U.Text = "0.00";
            txtUV_V.Text = "0.00";
        }

        /// <summary>
        /// Hooks the down, up and drag events of every drag label to the shared handlers, attaches
        /// the shared store and recall click handlers, and registers buttons and labels with
        /// VectorCopyContextMenuS, pairing each with its text boxes: three for XYZ values and two
        /// for UV values.
        /// </summary>
        private void InitializeEvent()
        {
            SetEvent_DragLabel(dlMove);
            SetEvent_DragLabel(dlMoveX);
            SetEvent_DragLabel(dlMoveY);
            SetEvent_DragLabel(dlMoveZ);
            SetEvent_DragLabel(dlRotate);
            SetEvent_DragLabel(dlRotateX);
            SetEvent_DragLabel(dlRotateY);
            SetEvent_DragLabel(dlRotateZ);
            SetEvent_DragLabel(dlScale);
            SetEvent_DragLabel(dlScaleX);
            SetEvent_DragLabel(dlScaleY);
            SetEvent_DragLabel(dlScaleZ);
            SetEvent_DragLabel(dlNormal);
            SetEvent_DragLabel(dlNormalX);
            SetEvent_DragLabel(dlNormalY);
            SetEvent_DragLabel(dlNormalZ);
            SetEvent_DragLabel(dlNAxis);
            SetEvent_DragLabel(dlUV);
            SetEvent_DragLabel(dlUV_U);
            SetEvent_DragLabel(dlUV_V);
            SetEvent_DragLabel(dlUVRotate);
            SetEvent_DragLabel(dlUVScale);
            SetEvent_DragLabel(dlUVScale_U);
            SetEvent_DragLabel(dlUVScale_V);

            int count = m_btnMS.Length;
            for (int i = 0; i < count; i++)
                m_btnMS[i].Click += Event_StoreButtonClick;
            count = m_btnMR.Length;
            for (int i = 0; i < count; i++)
                m_btnMR[i].Click += Event_ReleaseButtonClick;

            VectorCopyContextMenuS.AddCtrlTable(btnIMove, VectorEvents(new TextBox[] { txtIMoveX, txtIMoveY, txtIMoveZ }), true);
            VectorCopyContextMenuS.AddCtrlTable(btnIRotate, VectorEvents(new TextBox[] { txtIRotateX, txtIRotateY, txtIRotateZ }), true);
            VectorCopyContextMenuS.AddCtrlTable(btnIScale, VectorEvents(new TextBox[] { txtIScaleX, txtIScaleY, txtIScaleZ }), true);
            VectorCopyContextMenuS.AddCtrlTable(btnINormal, VectorEvents(new TextBox[] { txtINormalX, txtINormalY, txtINormalZ }), true);
            VectorCopyContextMenuS.AddCtrlTable(btnUV_Set, VectorEvents(new TextBox[] { txtUV_U, txtUV_V }), true);
            // The two origin labels are registered with null handlers, unlike the apply buttons
            // above, which pass their events through VectorEvents.
            VectorCopyContextMenuS.AddCtrlTable(lblIOrigin, new TextBox[] { txtIOriginX, txtIOriginY, txtIOriginZ }, (EventHandler)null, (EventHandler)null, true);
            VectorCopyContextMenuS.AddCtrlTable(lblUV_Org, new TextBox[] { txtUV_OrgU, txtUV_OrgV }, (EventHandler)null, (EventHandler)null, true);

            // The lambda reads the private event's delegate each time it is called rather than
            // once at registration, so handlers added to Evnet_VAxis_SetAxisX later are still
            // seen.
            VectorCopyContextMenuS.AddCtrlTable(lblVAxisX, VectorEvents(lblVAxisX, new TextBox[] { txtVAxisX_X, txtVAxisX_Y, txtVAxisX_Z }, () => Evnet_VAxis_SetAxisX), true);
            VectorCopyContextMenuS.AddCtrlTable(lblVAxisY, VectorEvents(lblVAxisY, new TextBox[] { txtVAxisY_X, txtVAxisY_Y, txtVAxisY_Z }, () => Evnet_VAxis_SetAxisY), true);
            VectorCopyContextMenuS.AddCtrlTable(lblVAxisZ, VectorEvents(lblVAxisZ, new TextBox[] { txtVAxisZ_X, txtVAxisZ_Y, txtVAxisZ_Z }, () => Evnet_VAxis_SetAxisZ), true);

            VectorCopyContextMenu.EventObjcet orgEvent = VectorEvents(lblVAxisOrg, new TextBox[] { txtVAxisOrg_X, txtVAxisOrg_Y, txtVAxisOrg_Z }, () => Evnet_VAxis_SetAxisOrg);
            // Only the origin entry sets Cancel_Ctrl before it is registered.
            orgEvent.Cancel_Ctrl = true;
            VectorCopyContextMenuS.AddCtrlTable(lblVAxisOrg, orgEvent, true);
        }

        private event KeyEventHandler Evnet_VAxis_SetAxisX;
        private event KeyEventHandler Evnet_VAxis_SetAxisY;
        private event KeyEventHandler Evnet_VAxis_SetAxisZ;
        private event KeyEventHandler Evnet_VAxis_SetAxisOrg;

        /// <summary>
        /// Changes only the text colour and leaves Enabled alone, so a greyed button still raises
        /// Click.
        /// </summary>
        private void SetButtonViewEnable(Button btn, bool enable)
        {
            if (enable)
                btn.ForeColor = Color.FromKnownColor(KnownColor.ControlText);
            else
                btn.ForeColor = Color.FromKnownColor(KnownColor.GrayText);
        }

        /// <summary>
        /// Axis X is drawn red, Y green and Z blue, and any other axis stays black. Each call gives
        /// the label a new bold 9.5pt font in its current family, white text when selected, and the
        /// axis colour as its selected background.
        /// </summary>
        private void SetDefaultLabel(DragLabel dl, DragLabelAxis axis)
        {
            Color color = Color.Black;
            switch (axis)
            {
                case DragLabelAxis.X:
                    color = Color.Red;
                    break;
                case DragLabelAxis.Y:
                    color = Color.Green;
                    break;
                case DragLabelAxis.Z:
                    color = Color.Blue;
                    break;
            }
            dl.ForeColor = color;
            Font font = new Font(dl.Font.FontFamily, 9.5f, FontStyle.Bold);
            dl.Font = font;
            dl.SelectedForeColor = Color.White;
            dl.SelectedBackColor = color;
        }

        /// <summary>
        /// Must be called before drag edits can work, since it supplies m_pmxDraw. Calling it twice
        /// subscribes InitializeView twice. Any exception from InitializeVAxisCtrl during device
        /// initialization is swallowed, so a failure there leaves the axis controls as they were.
        /// </summary>
        public void Initialize(PMXDrawEdit pmxDraw)
        {
            m_pmxDraw = pmxDraw;
            pmxDraw.InitializedModel += new EventHandler<PMXDraw.PmxEventArgs>(InitializeView);
            pmxDraw.InitializedDevice += (sender, e) =>
            {
                try
                {
                    InitializeVAxisCtrl();
                }
                catch (Exception)
                {
                }
            };
        }

        /// <summary>
        /// Removes each handler before adding it so that setting the same manager again does not
        /// double-subscribe. It then calls both handlers directly so the menu items match the
        /// manager's current counts at once.
        /// </summary>
        public void SetUndoManager(PmxEditor.LegacyUndoManager manager)
        {
            m_undoManager = manager;
            try
            {
                m_undoManager.UndoChanged -= Event_UndoChanged;
            }
            catch { }
            m_undoManager.UndoChanged += Event_UndoChanged;
            try
            {
                m_undoManager.RedoChanged -= Event_RedoChanged;
            }
            catch { }
            m_undoManager.RedoChanged += Event_RedoChanged;

            Event_UndoChanged(this, EventArgs.Empty);
            Event_RedoChanged(this, EventArgs.Empty);
        }

        private void Event_UndoChanged(object sender, EventArgs e)
        {
            // Undo is enabled only while at least one undo step exists; for example, an UndoCount
            // of 0 disables it.
            MenuItem_Undo.Enabled = m_undoManager.UndoCount > 0;
        }

        private void Event_RedoChanged(object sender, EventArgs e)
        {
            MenuItem_Redo.Enabled = m_undoManager.RedoCount > 0;
        }

        /// <summary>
        /// Each drag label raises its down, up and drag events through its EventManager, and all
        /// labels share the same three handlers; the handlers tell the labels apart through
        /// GetLabelType.
        /// </summary>
        private void SetEvent_DragLabel(DragLabel dl)
        {
            dl.EventManager.Event_Down += new EventHandler<DragEventManager.DragEventArgs>(Event_LabelDown);
            dl.EventManager.Event_Up += new EventHandler<DragEventManager.DragEventArgs>(Event_LabelUp);
            dl.EventManager.Event_Drag += new EventHandler<DragEventManager.DragEventArgs>(Event_LabelDrag);
        }

        /// <summary>
        /// Starts a drag: it returns quietly when no model is loaded, otherwise it resets
        /// MultiCameraTarget, opens a sequence and creates the pre-undo buffer before any Begin
        /// routine runs, so the buffer holds the state from before the edit.
        /// </summary>
        private void Event_LabelDown(object sender, DragEventManager.DragEventArgs e)
        {
            try
            {
                if (m_pmxDraw == null || m_pmxDraw.Pmx == null)
                    return;

                m_pmxDraw.MultiCameraTarget = 0;
                m_pmxDraw.BeginSeq();
                m_pmxDraw.CreatePreUndoBuffer();

                // The sender is the label's DragEventManager, and its Parent is the DragLabel that
                // GetLabelType classifies.
                GetLabelType((DragLabel)(sender as DragEventManager).Parent, out m_editType, out m_editAxis);
                switch (m_editType)
                {
                    case EditType.Move:
                        DLEdit_Move_Begin(e, m_editAxis);
                        break;
                    case EditType.Rotate:
                        DLEdit_Rotate_Begin(e, m_editAxis);
                        break;
                    case EditType.Scale:
                        DLEdit_Scale_Begin(e, m_editAxis);
                        break;
                    case EditType.Normal:
                        DLEdit_Normal_Begin(e, m_editAxis);
                        break;
                    case EditType.NAxis:
                        DLEdit_NAxis_Begin(e, m_editAxis);
                        break;
                    case EditType.UVMove:
                        DLEdit_UV_Begin(e, m_editAxis);
                        break;
                    case EditType.UVRotate:
                        DLEdit_UVRotate_Begin(e, m_editAxis);
                        break;
                    case EditType.UVScale:
                        DLEdit_UVScale_Begin(e, m_editAxis);
                        break;
                }
                // These flags are set only after the Begin routine returns. If anything above
                // throws, the exception is swallowed and m_eventFlag stays false, so the matching
                // release records no undo step.
                m_eventFlag = true;
                m_editChangeFlag = false;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Ends a drag by committing the pre-undo buffer only when a drag is active and something
        /// changed. A click with no movement leaves m_editChangeFlag false and adds no undo step.
        /// </summary>
        private void Event_LabelUp(object sender, DragEventManager.DragEventArgs e)
        {
            try
            {
                if (m_pmxDraw == null || m_pmxDraw.Pmx == null)
                    return;
                if (!m_eventFlag)
                    return;

                if (m_editChangeFlag)
                    m_pmxDraw.SetPreUndoBuffer();
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs on every exit path, including the early returns, so a release never leaves
                // a drag marked active.
                m_eventFlag = false;
            }
        }
    }
}
