/*
 * Drives the pose-editing side panel of a transform preview window: bone and morph lists, drag
 * labels that move or rotate the selected bone, a morph value slider, and a collapsible control
 * panel. A bone chosen in the list is pushed into TransDraw and mirrored in two node trees. A
 * morph chosen in the list has its TransDraw.MorphRate value read back into the slider and text
 * box. A bone drag runs in three steps: mouse-down captures the bone, edit type and axis, drag
 * applies the change, and mouse-up records one undo entry. The shared m_initFlag suppresses the
 * list and slider handlers while the code itself changes selection or slider values, and undo/redo
 * events re-run the morph selection to refresh the panel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using PmxLib;
using SDXLib;
using PmxEditor;

namespace PmxViewForm
{
    internal partial class TransformView : Form, PEPlugin.View.IPETransformViewConnector, PEPlugin.View.IPESizableWindowConnector, PEPlugin.View.IPEBaseWindowConnector, PEPlugin.View.IPXBodyJointVisibleChange
    {
        /// <summary>
        /// Wires the morph slider to undo recording, and keeps the Undo/Redo menu items and toolbar
        /// buttons in step with the undo and redo counts of TransDraw.TransUndoManager.
        /// </summary>
        public void InitializeOpCtrl()
        {
            //----------------
            // モーフスライダー
            m_morphUpdater = new TrackBarUpdater(trkMorphValue, delegate
            {
                try
                {
                    // Returns while m_initFlag is set, so slider values written by
                    // lstMorph_SelectedIndexChanged or by the undo/redo refresh do not record a
                    // new morph undo entry if the updater calls back for them.
                    if (m_initFlag) return;

                    int index = lstMorph.SelectedIndex;
                    // With no morph selected (-1) there is no morph whose rate could be recorded.
                    if (index < 0) return;

                    // The list index is used directly as the morph index; this holds because
                    // InitializeObjectList fills lstMorph in MorphList order.
                    TransDraw.TransUndoManager.SetUndo_Morph(index);
                }
                catch (Exception) { }
            });

            //----------------
            // 戻す やり直し
            TransDraw.TransUndoManager.AfterUndo += Event_AfterUndoRedo;
            // Redo uses the same refresh as undo, because either one can change the morph rates
            // behind the slider.
            TransDraw.TransUndoManager.AfterRedo += Event_AfterUndoRedo;
            TransDraw.TransUndoManager.UndoCountChanged += delegate
            {
                try
                {
                    // A count of 0 disables the menu item, and the toolbar button copies the menu
                    // item's state so the two always agree.
                    MenuItem_Undo.Enabled = (TransDraw.TransUndoManager.UndoCount != 0);
                    tbUndo.Enabled = MenuItem_Undo.Enabled;
                }
                catch (Exception) { }
            };
            TransDraw.TransUndoManager.RedoCountChanged += delegate
            {
                try
                {
                    // Same rule for redo: enabled only while RedoCount is non-zero.
                    MenuItem_Redo.Enabled = (TransDraw.TransUndoManager.RedoCount != 0);
                    tbRedo.Enabled = MenuItem_Redo.Enabled;
                }
                catch (Exception) { }
            };
        }

        /// <summary>
        /// After an undo or redo of a morph change, a generic change or an undefined item, forces
        /// the morph list to run its selection handler again so the slider and text box show the
        /// restored rate.
        /// </summary>
        private void Event_AfterUndoRedo(object sender, CommonLib.Manager.UndoManager<TransformUndoManager.TransUndoBuffer>.UndoEventArgs e)
        {
            try
            {
                // A buffer item that is not an UndoItem gives null here; the member access below
                // then throws and the outer catch drops the event.
                var item = e.Undo.Item as TransformUndoManager.UndoItem;

                if (item.ItemType == TransformUndoManager.UndoItemType.Changed
                 || item.ItemType == TransformUndoManager.UndoItemType.ChangedMorphs
                 || item.ItemType == TransformUndoManager.UndoItemType.Morph
                 || item.ItemType == TransformUndoManager.UndoItemType.MorphReset
                 || item.ItemType == TransformUndoManager.UndoItemType.Undefined)
                {
                    // モーフ リセット
                    try
                    {
                        // Set before touching the list so the bone-list and slider guards skip
                        // their work during the reselect.
                        m_initFlag = true;

                        int index = lstMorph.SelectedIndex;
                        // Assigning the same SelectedIndex raises no change event, so the
                        // selection is cleared first; -1 and then index fire
                        // lstMorph_SelectedIndexChanged twice, and the second call reloads the
                        // values.
                        lstMorph.SelectedIndex = -1;
                        lstMorph.SelectedIndex = index;
                    }
                    finally
                    {
                        m_initFlag = false;
                    }
                }
            }
            catch (Exception) { }
        }

        //---------------------------------------------------

        public bool CtrlPanelState
        {
            get
            {
                return m_ctrlPanelState;
            }
            set
            {
                // Returning on an unchanged value keeps the width bookkeeping balanced; expanding
                // twice would otherwise widen the form by m_panel2Width a second time.
                if (value == m_ctrlPanelState) return;

                // Rendering is paused during the resize steps and restored in finally to its
                // earlier value, with a single redraw only if it had been on.
                var render = TransDraw.Manager.EnableRender;
                try
                {
                    TransDraw.Manager.EnableRender = false;

                    if (value)
                    {
                        // Expand restores the panel's minimum width, then widens the form by the
                        // width saved at collapse and places the splitter so the second panel
                        // receives exactly that width.
                        splitContainer1.Panel2MinSize = Panel2_Width;

                        this.Width += m_panel2Width;
                        splitContainer1.SplitterDistance = this.Width - m_panel2Width;

                        splitContainer1.IsSplitterFixed = false;

                        this.btnCtrlPanel.Text = "<<";
                    }
                    else
                    {
                        // The minimum is lowered to 1 first so that moving the splitter to the far
                        // edge is not blocked by the panel's normal minimum width.
                        splitContainer1.Panel2MinSize = 1;

                        // Collapse example: Width 1000 and SplitterDistance 700 save m_panel2Width
                        // 300 and give newWidth 700; a later expand yields Width 1000 and
                        // SplitterDistance 700 again.
                        m_panel2Width = this.Width - splitContainer1.SplitterDistance;
                        int newWidth = this.Width - m_panel2Width;
                        splitContainer1.SplitterDistance = this.Width;

                        // Fixing the splitter stops the user from dragging the hidden panel open;
                        // the form is shrunk only after the splitter is parked at the edge.
                        splitContainer1.IsSplitterFixed = true;
                        this.Width = newWidth;

                        this.btnCtrlPanel.Text = ">>";
                    }

                    // Recorded only after every layout step has run; if one throws, the exception
                    // leaves the state as it was while finally still restores rendering.
                    m_ctrlPanelState = value;
                }
                finally
                {
                    TransDraw.Manager.EnableRender = render;
                    if (render) TransDraw.UpdateDraw();
                }
            }
        }

        //---------------------------------------------

        private void SetDefaultLabel(DragLabel dl, DragLabelAxis axis)
        {
            // Red, green and blue mark X, Y and Z; any other axis value keeps black.
            Color c = Color.Black;
            switch (axis)
            {
                case DragLabelAxis.X:
                    c = Color.Red;
                    break;
                case DragLabelAxis.Y:
                    c = Color.Green;
                    break;
                case DragLabelAxis.Z:
                    c = Color.Blue;
                    break;
            }
            dl.ForeColor = c;
            // A new 9.5-point bold font in the label's current family replaces its existing font.
            var f = new Font(dl.Font.FontFamily, 9.5f, FontStyle.Bold);
            dl.Font = f;

            // When selected, the label inverts to white text on its axis colour.
            dl.SelectedForeColor = Color.White;
            dl.SelectedBackColor = c;
        }

        /// <summary>
        /// Connects all six move and rotate drag labels to the shared down/drag/up handlers, and
        /// registers each numeric input button with its X, Y and Z text boxes through
        /// VectorCopyContextMenuS.
        /// </summary>
        private void InitializeCtrlEvent()
        {
            //---------------------------------
            SetEvent_DragLabel(dlMoveX);
            SetEvent_DragLabel(dlMoveY);
            SetEvent_DragLabel(dlMoveZ);
            SetEvent_DragLabel(dlRotateX);
            SetEvent_DragLabel(dlRotateY);
            SetEvent_DragLabel(dlRotateZ);

            //---------------------------------
            VectorCopyContextMenuS.AddCtrlTable(btnIRotate, AsControls(new TextBox[] { txtIRotateX, txtIRotateY, txtIRotateZ }), true);
            VectorCopyContextMenuS.AddCtrlTable(btnIMove, AsControls(new TextBox[] { txtIMoveX, txtIMoveY, txtIMoveZ }), true);
            VectorCopyContextMenuS.AddCtrlTable(btnIScale, AsControls(new TextBox[] { txtIScaleX, txtIScaleY, txtIScaleZ }), true);
        }

        private void SetEvent_DragLabel(DragLabel dl)
        {
            // Every label gets the same three handlers; Event_LabelDown works out which label was
            // pressed from the event manager's Parent.
            dl.EventManager.Event_Down += new EventHandler<PmxEditor.DragEventManager.DragEventArgs>(Event_LabelDown);
            dl.EventManager.Event_Drag += new EventHandler<PmxEditor.DragEventManager.DragEventArgs>(Event_LabelDrag);
            dl.EventManager.Event_Up += new EventHandler<PmxEditor.DragEventManager.DragEventArgs>(Event_LabelUp);
        }

        /// <summary>
        /// Set on each mouse-down and read by the drag and up handlers, so a drag acts with the
        /// type and axis of the label where it began.
        /// </summary>
        private BoneEditType m_editType;
        private BoneEditAxis m_editAxis;

        /// <summary>
        /// Matches the label by reference against the six drag-label fields; a label that is none
        /// of them falls back to Move on X.
        /// </summary>
        private void GetLabelType(DragLabel dl, out BoneEditType type, out BoneEditAxis axis)
        {
            type = BoneEditType.Move;
            axis = BoneEditAxis.X;

            if (dl == dlMoveX)
            {
                type = BoneEditType.Move;
                axis = BoneEditAxis.X;
            }
            else if (dl == dlMoveY)
            {
                type = BoneEditType.Move;
                axis = BoneEditAxis.Y;
            }
            else if (dl == dlMoveZ)
            {
                type = BoneEditType.Move;
                axis = BoneEditAxis.Z;
            }
            else if (dl == dlRotateX)
            {
                type = BoneEditType.Rotate;
                axis = BoneEditAxis.X;
            }
            else if (dl == dlRotateY)
            {
                type = BoneEditType.Rotate;
                axis = BoneEditAxis.Y;
            }
            else if (dl == dlRotateZ)
            {
                type = BoneEditType.Rotate;
                axis = BoneEditAxis.Z;
            }
        }
        /// <summary>
        /// Starts a drag by storing the bone selected in TransDraw in m_index, then the label's
        /// type and axis. With no bone selected it returns before the type and axis are updated.
        /// </summary>
        private void Event_LabelDown(object sender, PmxEditor.DragEventManager.DragEventArgs e)
        {
            try
            {
                m_index = TransDraw.GetSelectedIndex(PMXDraw.SelectObjectType.Bone);
                if (m_index < 0) return;

                // The sender is the label's DragEventManager, so its Parent is cast back to the
                // DragLabel that was pressed.
                var obj = (DragLabel)((DragEventManager)sender).Parent;
                GetLabelType(obj, out m_editType, out m_editAxis);
            }
            catch(Exception){}
        }
        
        private void Event_LabelDrag(object sender, PmxEditor.DragEventManager.DragEventArgs e)
        {
            try
            {
                // Drag values arrive as the float variant of the event args; any other args type
                // makes the cast throw, and that step is ignored.
                var evf = (DragEventManager.DragEventArgsF)e;

                // Dispatches to the move or rotate editor with the axis captured at mouse-down.
                switch (m_editType)
                {
                    case BoneEditType.Move:
                        EditBone_Move_Drag(evf, m_editAxis);
                        break;

                    case BoneEditType.Rotate:
                        EditBone_Rotate_Drag(evf, m_editAxis);
                        break;
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Records undo once per drag, at mouse-up, for the bone in m_index: a translation entry
        /// for Move and a rotation entry for Rotate. The drag steps themselves record nothing.
        /// </summary>
        private void Event_LabelUp(object sender, PmxEditor.DragEventManager.DragEventArgs e)
        {
            try
            {
                switch (m_editType)
                {
                    case BoneEditType.Move:
                        TransDraw.TransUndoManager.SetUndo_BoneTranslation(m_index);
                        break;

                    case BoneEditType.Rotate:
                        TransDraw.TransUndoManager.SetUndo_BoneRotation(m_index);
                        break;
                }
            }
            catch (Exception) { }
        }

        //------------------------------------------------------------------------

        public void InitializeObjectList()
        {
            // Rebuilds both lists from the current model as "index : name" rows, so a list
            // position equals the bone or morph index in BoneList or MorphList; the selection
            // handlers rely on this.
            var pmx = TransDraw.Pmx;
            {
                int cnt = pmx.BoneList.Count;
                lstBone.Items.Clear();
                lstBone.BeginUpdate();
                for (int i = 0; i < cnt; i++)
                {
                    var bone = pmx.BoneList[i];
                    string s = string.Format("{0} : {1}", i, bone.Name);
                    lstBone.Items.Add(s);
                }
                lstBone.EndUpdate();
            }
            {
                int cnt = pmx.MorphList.Count;
                lstMorph.Items.Clear();
                lstMorph.BeginUpdate();
                for (int i = 0; i < cnt; i++)
                {
                    var morph = pmx.MorphList[i];
                    string s = string.Format("{0} : {1}", i, morph.Name);
                    lstMorph.Items.Add(s);
                }
                lstMorph.EndUpdate();
            }
        }

        public int BoneIndex
        {
            get
            {
                // Returns -1 when nothing is selected; otherwise, by construction of the list, the
                // value is the bone index.
                return this.lstBone.SelectedIndex;
            }
            set
            {
                try
                {
                    // An out-of-range value throws inside the ListBox and is ignored, leaving the
                    // selection unchanged.
                    this.lstBone.SelectedIndex = value;
                }
                catch (Exception) { }
            }
        }
        public int MorphIndex
        {
            get
            {
                return this.lstMorph.SelectedIndex;
            }
            set
            {
                // Unlike BoneIndex, an out-of-range value here is not caught and reaches the
                // caller, including RestoreIndex.
                this.lstMorph.SelectedIndex = value;
            }
        }

        //------------------

        public int BackupBoneIndex { get; private set; }
        public int BackupMorphIndex { get; private set; }

        //----------
        public void BackupIndex()
        {
            // Captures both list selections so that RestoreIndex can apply them again later.
            this.BackupBoneIndex = this.BoneIndex;
            this.BackupMorphIndex = this.MorphIndex;
        }
        public void RestoreIndex()
        {
            // Restores through the properties, so the selection handlers run and push the bone
            // selection into TransDraw just as a user click would; the bone is restored before the
            // morph.
            this.BoneIndex = this.BackupBoneIndex;
            this.MorphIndex = this.BackupMorphIndex;
        }

        //--------------------------------------

        private TrackBarUpdater m_morphUpdater;
        private PhysicsSetting m_physicsSetting;
        private VmdListView m_vmdList;

        private bool m_updateFlag;
        private bool m_initPmxFlag;

        private bool m_sendVisible;
        private bool m_sliderVisible;
        private bool m_mSliderVisible;

        /// <summary>
        /// True while this code changes list selection or slider values itself;
        /// lstBone_SelectedIndexChanged and the morph slider callback return early while it is set.
        /// </summary>
        private bool m_initFlag;
        //-----------
        private int Panel2_Width;
        /// <summary>
        /// Width of the side panel saved at collapse and added back on expand; Panel2_Width is the
        /// minimum width restored on expand.
        /// </summary>
        private int m_panel2Width;

        //-----------

        private System.Windows.Forms.ToolTip m_tip;
        private bool m_eventFlag;

        private MouseRepeater m_repeat;

        private DragEventManager m_morphDrag;

        private FollowCtrl m_followCtrl;

        private FormWindowState m_preState;
        private bool m_updateCancel;

        //---------------------------------------------------------

        private IContainer components;
        private SingleBufferedPictureBox pict1;
        private ExtMenuStrip menuStrip1;
        private ToolStripMenuItem MenuItem_Edit;
        private ToolStripMenuItem MenuItem_Update;
        private ToolStripMenuItem MenuItem_View;
        private ToolStripMenuItem MenuItem_Config;
        private ToolStripMenuItem MenuItem_CameraRotateOrg;
        private ToolStripMenuItem MenuItem_CameraRotateOrg_Init;
        private ToolStripSeparator MenuItem_CameraRotate_Sep2;
        private ToolStripMenuItem MenuItem_CameraRotateOrg_Vertex;
        private ToolStripMenuItem MenuItem_CameraRotateOrg_Bone;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem MenuItem_PoseCopy;
        private ToolStripMenuItem MenuItem_PosePaste;
        private ToolStripMenuItem MenuItem_Vpd;
        private ToolStripMenuItem MenuItem_Vpd_Save;
        private ToolStripMenuItem MenuItem_Vpd_Load;
        private CameraCtrl cmCtrl;
        private ToolStripSeparator toolStripMenuItem6;
        private PmxEditor.ViewToolCtrl vtCtrl;
        private ToolStripMenuItem MenuItem_Bone_Selecting;
        private ToolStripSeparator toolStripMenuItem7;
        private ExtToolStrip tsOperate;
        private ToolStripLabel tbTitle1_Select;
        private ToolStripButton tbObj1_Vertex;
        private ToolStripButton tbObj2_Face;
        private ToolStripButton tbObj3_Bone;
        private ToolStripButton tbObj4_Body;
        private ToolStripButton tbObj5_Joint;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripLabel tbTitle2_Region;
        private ToolStripButton tbRegion1_Point;
        private ToolStripButton tbRegion2_Box;
        private ToolStripButton tbRegion4_Arc;
        private ToolStripButton tbRegion5_Face;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem MenuItem_OptionVisible;
        private ToolStripSeparator toolStripMenuItem8;
        private ToolStripButton tbOpC1_Handle;
        private ToolStripMenuItem MenuItem_UpdateSelect;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripSeparator toolStripMenuItem11;
        private ToolStripSeparator toolStripMenuItem9;
        private ToolStripLabel tbTitle3_Operate;
        private ToolStripButton tbOp2_Send;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripSeparator toolStripMenuItem12;
        private ToolStripMenuItem MenuItem_Send;
        private ToolStripMenuItem MenuItem_TopMost;
        private ToolStripMenuItem MenuItem_Slider;
        private ToolStripButton tbOp3_PoseSlider;
        private ToolStripMenuItem MenuItem_MorphSlider;
        private ToolStripButton tbOp4_MorphSlider;
        private ToolStripMenuItem MenuItem_AddBoneMorph;
        private ToolStripSeparator toolStripMenuItem14;
        private ToolStripMenuItem MenuItem_BoneMorphToNormal;
        private ToolStripMenuItem MenuItem_EnableHandleCenter;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem MenuItem_Undo;
        private ToolStripMenuItem MenuItem_Redo;
        private ToolStripSeparator toolStripMenuItem15;
        private ToolStripMenuItem MenuItem_Vpd_ExtSave;
        private ToolStripSeparator toolStripMenuItem16;
        private ToolStripMenuItem MenuItem_VertexShow;
        private ToolStripSeparator toolStripMenuItem17;
        private ToolStripMenuItem MenuItem_ShowAnchor;
        private ToolStripSeparator toolStripMenuItem18;
        private ToolStripMenuItem MenuItem_Mode;
        private ToolStripMenuItem MenuItem_RealtimeMode;
        private ToolStripSeparator toolStripMenuItem19;
        private ToolStripMenuItem MenuItem_FPS;
        private ToolStripMenuItem MenuItem_FPS_30;
        private ToolStripMenuItem MenuItem_FPS_60;
        private ToolStripSeparator toolStripMenuItem20;
        private ToolStripMenuItem MenuItem_Physics;
        private ToolStripSeparator toolStripMenuItem21;
        private ToolStripMenuItem MenuItem_FPS_Visible;
        private ToolStripMenuItem MenuItem_PhysicsSetting;
        private ToolStripSeparator toolStripMenuItem22;
        private ToolStripMenuItem MenuItem_AutoPhysics;
        private ToolStripButton tbRealtime;
        private ToolStripButton tbPhysics;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripMenuItem23;
        private ToolStripMenuItem MenuItem_MotionPlay;
        private ToolStripMenuItem MenuItem_VmdList;
        private ToolStripButton tbMotion;
        private ToolStripMenuItem MenuItem_MotionFrameInit;
        private ToolStripMenuItem MenuItem_ExcludeMotion;
        private ToolStripSeparator toolStripMenuItem24;
        private SplitContainer splitContainer1;
        private ExtMenuStrip extMenuStrip1;
        private ToolStripMenuItem MenuItem_Init;
        private ToolStripMenuItem MenuItem_InitializePose;
        private ToolStripMenuItem MenuItem_InitializeMorph;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem MenuItem_Initialize;
        private ExtToolStrip tsTransCtrl;
        private ToolStripButton tbUndo;
        private ToolStripButton tbRedo;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripButton tbReset;
        private ToolStripButton tbResetBone;
        private ToolStripButton tbResetMorph;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripButton tbMirrorPose;
        private SplitContainer splitContainer2;
        private Panel panel1;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private GroupBox grpRotate;
        private DragLabel dlRotateX;
        private DragLabel dlRotateZ;
        private DragLabel dlRotateY;
        private GroupBox grpMove;
        private DragLabel dlMoveZ;
        private DragLabel dlMoveX;
        private DragLabel dlMoveY;
        private TabPage tabPage2;
        private Button btnIMove;
        private Button btnIRotate;
        private TextBox txtIMoveZ;
        private TextBox txtIRotateZ;
        private TextBox txtIMoveY;
        private TextBox txtIRotateY;
        private TextBox txtIMoveX;
        private TextBox txtIRotateX;
        private TabPage tabPage3;
        private Button btnScaleXCopy;
        private CheckBox chkScaleOffset;
        private Button btnIScale;
        private TextBox txtIScaleZ;
        private TextBox txtIScaleY;
        private TextBox txtIScaleX;
        private Button btnUnlock;
        private Button btnResetBone;
        private Panel panel2;
        private Label label45;
        private ListBox lstMorph;
        private GroupBox grpMorph;
        private Button btnMorphValue_1;
        private Button btnMorphValue_05;
        private Button btnMorphValue_0;
        private TextBox txtMorphValue;
        private TrackBar trkMorphValue;
        private Button btnCtrlPanel;
        private ToolStripMenuItem MenuItem_NodeBone;
        private ToolStripMenuItem MenuItem_Node_Update;
        private ToolStripMenuItem MenuItem_AutoUpdate;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem MenuItem_Unreg;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripMenuItem MenuItem_Expand;
        private TabControl tabBoneNode;
        private TabPage tabPage6;
        private ListBox lstBone;
        private TabPage tabPage4;
        private Panel panel3;
        private TreeView tvNode;
        private TabPage tabPage5;
        private Panel panel4;
        private TreeView tvBoneTree;
        private Panel panel5;
        private CheckedListBox clIK;
        private Label label1;
        private ContextMenuStrip cmenuIK;
        private ToolStripMenuItem CMenuItem_IKOn;
        private ToolStripMenuItem CMenuItem_IKOff;
        private ToolStripMenuItem MenuItem_SendSelectBone;
        private Button btnSetMotionMorph;
        private Label label2;
        private ToolStripMenuItem MenuItem_NonResetIKLink;
        private ToolStripSeparator toolStripMenuItem13;
        private ToolStripMenuItem MenuItem_PhysicsIKSlip;
        private ToolStripLabel tbTitle4_Mode;
        private ToolStripMenuItem MenuItem_StepFrame;
        private ToolStripSeparator toolStripMenuItem25;
        private ToolStripButton tbRegion6_Phi;
        private ToolStripButton tbRegion3_Free;
        private ToolStripMenuItem MenuItem_FPS_TPS;
        private ToolStripMenuItem MenuItem_EnableSDEFScale;
        private ToolStripSeparator toolStripMenuItem26;
        private ToolStripSeparator toolStripMenuItem27;
        private ToolStripMenuItem MenuItem_ChildCtrl;
        private ToolStripMenuItem MenuItem_FollowChild;
        private ToolStripMenuItem MenuItem_LimitChild;
        private CheckBox chkMorphCheck;
        private ToolStripMenuItem MenuItem_CameraRotateOrg_Face;
        private ToolStripSeparator MenuItem_CameraRotate_Sep1;
        private ToolStripMenuItem MenuItem_CameraRotateOrg_VCopy;
        private ToolStripMenuItem MenuItem_PrevFrame;
        private ToolStripMenuItem MenuItem_SendSelectMorph;
        private Button btnMorphValue_Offset;
        private ToolStripMenuItem MenuItem_SelectObject;
        private ToolStripMenuItem MenuItem_Object_CopyPos;
        private ToolStripMenuItem MenuItem_File;
        private ToolStripMenuItem MenuItem_SaveNormalize;
        private ToolStripSeparator toolStripMenuItem10;
        private ToolStripMenuItem MenuItem_SaveModel;
        private ToolStripMenuItem MenuItem_PushArchive;
        private ToolStripMenuItem MenuItem_SetupCurrentPose;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem MenuItem_NgLocalAxis;
        private ToolStripMenuItem MenuItem_Object_SetPos;
        private ToolStripMenuItem MenuItem_Object_SetPosFromClip;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem MenuItem_MotionIKEnable;

        //---------------------------------------------------------

        private void lstBone_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Ignored during reselects that this code performs under m_initFlag.
                if (m_initFlag) return;

                int index = lstBone.SelectedIndex;

                // 木構造
                if (m_bxToNodeTable.ContainsKey(index))
                {
                    // Keeps the node tree and the bone tree highlighting the same bone as the
                    // list, wherever a tree node exists for that index.
                    this.tvNode.SelectedNode = m_bxToNodeTable[index];
                }

                // ボーン構造
                if (m_bxToTreeNodeTable.ContainsKey(index))
                {
                    this.tvBoneTree.SelectedNode = m_bxToTreeNodeTable[index];
                }

                // With no bone selected, the rotate and move groups and their number boxes are
                // disabled because there is nothing to edit.
                if (index < 0)
                {
                    this.grpRotate.Enabled = false;
                    this.grpMove.Enabled = false;
                    this.SetIValueLock(false, false);
                    return;
                }

                // Makes the list's bone the only selected bone in TransDraw.
                TransDraw.SetSelectedIndices(
                    PMXDraw.SelectObjectType.Bone, new[] { index }, true);
                // In Phi select mode, with the transform handle shown and bone selection enabled,
                // the handle moves to the bone TransDraw now reports as selected. The read-back
                // index is checked, since TransDraw can report none.
                if (TransDraw.SelectMode == PMXDraw.SelectModeType.Phi
                 && TransDraw.ShowTransformHandle
                 && TransDraw.EnableSelect_Bone)
                {
                    int tmp = TransDraw.GetSelectedIndex(PMXDraw.SelectObjectType.Bone);
                    if (tmp >= 0)
                    {
                        TransDraw.SetBoneHandle(tmp, false);
                    }
                }

                // One redraw covers both the selection change and the handle change.
                TransDraw.UpdateDraw();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Selects a bone by index for outside callers; values outside the bounds -1 and
        /// Items.Count - 1 are ignored, and -1 clears the selection.
        /// </summary>
        public void SetBoneSelected(int index)
        {
            try
            {
                if (CP.InRange(-1, lstBone.Items.Count - 1, index))
                {
                    lstBone.SelectedIndex = index;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Editing is possible only when the bone's Enable flag is set; move then follows the
        /// Translation flag and rotate the Rotation flag. For example, Enable plus Rotation only
        /// turns rotate on and move off.
        /// </summary>
        private void LockControl(PmxBone bone)
        {
            bool move = false;
            bool rotate = false;

            if (bone.GetFlag(PmxBone.BoneFlags.Enable))
            {
                if (bone.GetFlag(PmxBone.BoneFlags.Translation))
                {
                    move = true;
                }
                if (bone.GetFlag(PmxBone.BoneFlags.Rotation))
                {
                    rotate = true;
                }
            }
            this.grpRotate.Enabled = rotate;
            this.grpMove.Enabled = move;
            this.SetIValueLock(rotate, move);
        }

        /// <summary>
        /// 値入力ボックスの有効・無効
        /// </summary>
        private void SetIValueLock(bool rotate, bool move)
        {
            // Scale inputs are not touched; only the rotate and move boxes and their buttons
            // follow the flags.
            this.btnIRotate.Enabled = rotate;
            this.txtIRotateX.Enabled = rotate;
            this.txtIRotateY.Enabled = rotate;
            this.txtIRotateZ.Enabled = rotate;

            this.btnIMove.Enabled = move;
            this.txtIMoveX.Enabled = move;
            this.txtIMoveY.Enabled = move;
            this.txtIMoveZ.Enabled = move;
        }

        //------------------------------------------------------------------------

        private void lstMorph_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                int index = lstMorph.SelectedIndex;
                // With no morph selected, the whole morph group is disabled.
                if (index < 0)
                {
                    this.grpMorph.Enabled = false;
                    return;
                }

                // Solo mode: while chkMorphCheck is on, every morph rate is zeroed and the
                // selected one set to 1, so the model shows that morph alone.
                if (this.chkMorphCheck.Checked)
                {
                    for (int i = 0, n = TransDraw.MorphRate.Length; i < n; i++)
                    {
                        TransDraw.MorphRate[i] = 0;
                    }
                    TransDraw.MorphRate[index] = 1;
                    TransDraw.UpdateTransform();
                }


                float value = TransDraw.MorphRate[index];
                // Converts the rate to a slider position rounded to the nearest hundredth: 0.499
                // gives 50.4, truncated to 50, and 0.996 gives 100.1, truncated to 100.
                int val = (int)((value + 0.005f) * 100);

                // m_initFlag keeps the slider assignment from recording undo, and finally clears
                // it. A value outside the slider's Minimum to Maximum range throws before the text
                // box and group are updated.
                m_initFlag = true;
                this.trkMorphValue.Value = val;
                this.txtMorphValue.Text = value.ToString("0.00");
                this.grpMorph.Enabled = true;

                // モーフビュー連動
                if (MenuItem_SendSelectMorph.Checked)
                {
                    // When this menu option is checked, the morph edit view follows this
                    // selection.
                    PmxView.MorphEditView.SelectedMorphIndex = index;
                }
            }
            catch (Exception) { }
            finally
            {
                m_initFlag = false;
            }
        }

        /// <summary>
        /// Turning solo off zeroes only the selected morph, the one solo mode had set to 1; turning
        /// it on applies solo through the reselect.
        /// </summary>
        private void chkMorphCheck_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (!chkMorphCheck.Checked)
                {
                    int index = lstMorph.SelectedIndex;
                    if (index >= 0)
                    {
                        TransDraw.MorphRate[index] = 0;
                        TransDraw.UpdateTransform();
                    }
                }
                ReselectMorphList();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Clearing and then restoring the selection makes lstMorph_SelectedIndexChanged run again
        /// although the index is unchanged, refreshing the slider, the text and the solo rates.
        /// </summary>
        public void ReselectMorphList()
        {
            int index = lstMorph.SelectedIndex;
            lstMorph.SelectedIndex = -1;
            lstMorph.SelectedIndex = index;
        }

        public void SetMorphSelected(int index)
        {
            try
            {
                // Values outside the bounds -1 and Items.Count - 1 are ignored; -1 clears the
                // morph selection.
                if (CP.InRange(-1, lstMorph.Items.Count - 1, index))
                {
                    lstMorph.SelectedIndex = index;
                }
            }
            catch (Exception) { }
        }

        //--------------------------------------------------------------

        private bool[] m_chkState;

        private Dictionary<TreeNode, NodeSelector.NodeItem> m_nodeTable;

        private Dictionary<TreeNode, int> m_nodeToBoneTable;
        /// <summary>
        /// Map bone indices to their nodes in tvNode and tvBoneTree; lstBone_SelectedIndexChanged
        /// uses them to mirror the list selection in both trees.
        /// </summary>
        private Dictionary<int, TreeNode> m_bxToNodeTable;
        private Dictionary<int, TreeNode> m_bxToTreeNodeTable;
        private Dictionary<string, int> m_exNodeStoreTable;

        private ImageList m_imagList;
    }
}
