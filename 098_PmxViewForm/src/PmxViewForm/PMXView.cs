/*
 * A Windows Forms model view window that implements several PEPlugin view-connector interfaces and
 * holds the tool windows, drawing surface, undo manager and effect-file watcher it coordinates.
 * SetUndoManager connects one undo manager to the Undo/Redo menu state and to the drawing surface,
 * edit view, select view and skeleton view, so those views must exist before it is called. The
 * ViewCameraSync, OptionVisible and EffectDraw properties each change a backing object first and
 * then set the matching menu check or toolbar button from it. EffectDraw turns effect drawing and
 * the effect watcher on together, and turns the watcher back off when effect drawing cannot be
 * enabled.
 */
using System;
using System.Windows.Forms;
using SDXLib;
using SlimDX;
using System.Xml.Serialization;
using System.Windows.Forms.Integration;

using PE = PEPlugin;
using PEView = PEPlugin.View;

namespace PmxViewForm
{
    partial class PMXView : Form, PEView.IPXPmxViewConnector, PEView.IPEPMDViewConnector, PEView.IPESizableWindowConnector, PEView.IPEBaseWindowConnector, PEView.IPXBodyJointVisibleChange
    {
        /// <summary>
        /// Tool windows attached to this view. Every setter is private, so from outside the form
        /// they can only be read. SetUndoManager calls into EditView, SelectView and SkeletonView,
        /// so those three must be non-null before it runs.
        /// </summary>
        public PmxViewSetting SettingView { get; private set; }
        public PmxEditor.PmxViewObjectSelect ObjectSelect { get; private set; }
        public PmxViewSelector SelectView { get; private set; }
        public PmxViewEdit EditView { get; private set; }
        public PmxViewGuide GuideView { get; private set; }
        public MappingEdit MappingView { get; private set; }
        public PmxSubView SubView { get; private set; }
        public TransformView TransView { get; private set; }
        public PmxEditor.PrimitiveForm PrimitiveView { get; private set; }
        public PmxSkeletonView SkeletonView { get; private set; }
        public PmxViewEditExtension EditExtensionView { get; private set; }
        public MorphEditView MorphEditView { get; private set; }
        public UVSkinForm UVSkinView { get; private set; }
        public EffectView FxView { get; private set; }

        public event EventHandler MaterialChanged;
        public event KeyEventHandler PreKeyDown;
        public event KeyEventHandler PreKeyUp;


        PmxEditor.FollowCtrl m_followCtrl;
        /// <summary>
        /// Camera sync object whose Enable flag is the stored value behind ViewCameraSync. It must
        /// exist before that property is read or written, because neither accessor checks it for
        /// null.
        /// </summary>
        SDXLib.CameraControler.Sync m_ccSync;
        VmdViewLib.VMDViewForm m_vmdView;

        /// <summary>
        /// Reading the property returns the sync object's flag. Writing it also sets the menu check
        /// and the camera state, so assign through this property rather than through
        /// m_ccSync.Enable, which would leave the menu out of date.
        /// </summary>
        public bool ViewCameraSync
        {
            get { return m_ccSync.Enable; }
            set
            {
                m_ccSync.Enable = value;
                // The check mark is read back from the sync object rather than taken from value,
                // so the menu shows whatever state the sync object actually holds.
                this.MenuItem_CameraSync.Checked = m_ccSync.Enable;
                // Passes the camera controller its own current rotation origin, so the origin is
                // applied again right after the sync state changes.
                this.PmxDraw.CC.SetRotateOrg(PmxDraw.CC.RotateOrg);
                // The camera parameters are pushed only when sync is being switched on while Shift
                // is held. Turning sync off, or turning it on without Shift, leaves the camera
                // parameters as they are.
                if (m_ccSync.Enable && (Control.ModifierKeys & Keys.Shift) == Keys.Shift) PmxDraw.CC.SetCameraParameter(PmxDraw.CC.Camera, true, true);
            }
        }

        bool m_updateFlag;
        bool m_initFlag;

        /// <summary>
        /// Drawing and editing surface. The code here uses it for the camera controller (CC), the
        /// effect-drawing flag and its error log, and as a holder of the undo manager.
        /// </summary>
        public PMXDrawEdit PmxDraw { get; private set; }
        public PmxLib.FormCloseHide CloseHide { get; private set; }

        bool[] m_preVisible;


        /// <summary>
        /// Undo manager supplied through SetUndoManager. Event_UndoChanged and Event_RedoChanged
        /// read its counts, so they must not run before it is assigned.
        /// </summary>
        PmxEditor.LegacyUndoManager m_undoManager;


        /// <summary>
        /// Effect-file watcher that the EffectDraw setter switches on after effect drawing
        /// succeeds. The setter switches it off when effect drawing fails or is turned off.
        /// </summary>
        public PmxEditor.FileUpdateSync FxWatcher;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Menu, toolbar, picture-box and camera-control fields of the form. Among them, the code
        /// here updates MenuItem_Undo, MenuItem_Redo, MenuItem_CameraSync, MenuItem_OptionVisible,
        /// MenuItem_EffectDraw and tbOpC3_EffectDraw.
        /// </summary>
        private ExtMenuStrip menuStrip1;
        private SingleBufferedPictureBox pict1;
        private ToolStripMenuItem MenuItem_View;
        private ToolStripMenuItem MenuItem_Config;
        private ToolStripMenuItem MenuItem_ObjectEdit;
        private ToolStripMenuItem MenuItem_Edit;
        private ToolStripMenuItem MenuItem_Update;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem MenuItem_SelectAllObject;
        private ToolStripMenuItem MenuItem_VertexShow;
        private ToolStripMenuItem MenuItem_Undo;
        private ToolStripMenuItem MenuItem_Redo;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem MenuItem_SubView;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripSeparator toolStripMenuItem6;
        private ToolStripMenuItem MenuItem_ShowAllVertex;
        private ToolStripMenuItem MenuItem_TransformView;
        private ToolStripMenuItem MenuItem_VertexGuide;
        private ToolStripSeparator toolStripMenuItem8;
        private ToolStripMenuItem MenuItem_WeightMapping;
        private ToolStripMenuItem MenuItem_SelectVertex;
        private ToolStripMenuItem MenuItem_EdgeScale;
        private ToolStripMenuItem MenuItem_EdgeScale_Set0;
        private ToolStripMenuItem MenuItem_EdgeScale_Set1;
        private ToolStripMenuItem MenuItem_CollectVertex;
        private ToolStripMenuItem MenuItem_VertexSelectFace;
        private ToolStripMenuItem MenuItem_UnvisibleVertex;
        private ToolStripMenuItem MenuItem_ShowNonEdge;
        private ToolStripMenuItem MenuItem_CameraRotateOrg;
        private ToolStripMenuItem MenuItem_CameraRotateOrg_Init;
        private ToolStripSeparator MenuItem_CameraRotate_Sep1;
        private ToolStripMenuItem MenuItem_CameraRotateOrg_Vertex;
        private ToolStripMenuItem MenuItem_CameraRotateOrg_Bone;
        private ToolStripMenuItem MenuItem_MirrorModel;
        private ToolStripMenuItem MenuItem_Weight;
        private ToolStripMenuItem MenuItem_Weight_Init;
        private ToolStripSeparator toolStripMenuItem11;
        private ToolStripMenuItem MenuItem_Weight_MirrorVertex;
        private ToolStripMenuItem MenuItem_Weight_SelectedInit;
        private ToolStripMenuItem MenuItem_SelectHalfModel;
        private ToolStripMenuItem MenuItem_SelectHalfModel_Right;
        private ToolStripMenuItem MenuItem_SelectHalfModel_Left;
        private ToolStripSeparator toolStripMenuItem12;
        private ToolStripMenuItem MenuItem_Info;
        private ToolStripMenuItem MenuItem_ShowVmdView;
        private ToolStripSeparator toolStripMenuItem15;
        private ToolStripMenuItem MenuItem_Weight_Average;
        private ToolStripMenuItem MenuItem_Weight_AverageWeek;
        private ToolStripMenuItem MenuItem_Weight_AverageWeekValue;
        private ToolStripMenuItem MenuItem_Normal;
        private ToolStripMenuItem MenuItem_Normal_Avg;
        private ToolStripMenuItem MenuItem_Normal_NearAvg;
        private ToolStripMenuItem MenuItem_SelectFace;
        private ToolStripSeparator toolStripMenuItem17;
        private ToolStripMenuItem MenuItem_SelectFace_Reverse;
        private ToolStripMenuItem MenuItem_SelectFace_Delete;
        private ToolStripSeparator toolStripMenuItem18;
        private ToolStripMenuItem MenuItem_Normal_Reverse;
        private ToolStripSeparator toolStripMenuItem19;
        private ToolStripMenuItem MenuItem_SelectFace_SelectVertex;
        private PmxEditor.ViewToolCtrl vtCtrl;
        private ToolStripSeparator toolStripMenuItem20;
        private ToolStripSeparator toolStripMenuItem21;
        private ToolStripMenuItem MenuItem_OptionVisible;
        private ToolStripSeparator toolStripMenuItem7;
        private CameraCtrl cmCtrl1;
        private ToolStripMenuItem MenuItem_ObjectSelect;
        private ToolStripLabel tbTitle1_Select;
        private ToolStripButton tbObj1_Vertex;
        private ToolStripButton tbObj2_Face;
        private ToolStripButton tbObj3_Bone;
        private ToolStripButton tbObj4_Body;
        private ToolStripButton tbObj5_Joint;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripLabel tbTitle2_Region;
        private ToolStripButton tbRegion2_Box;
        private ToolStripButton tbRegion4_Arc;
        private ToolStripButton tbRegion5_Face;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripLabel tbTitle3_Operate;
        private ToolStripButton tbOp1_Setting;
        private ToolStripButton tbOp2_Object;
        private ToolStripButton tbOp3_Mask;
        private ToolStripButton tbOp4_Edit;
        private ToolStripButton tbOp5_Weight;
        private ToolStripButton tbOp6_Guide;
        private ToolStripButton tbOp7_Sub;
        private ToolStripButton tbOp8_Transform;
        private ToolStripMenuItem MenuItem_CameraRotateOrg_Face;
        private ToolStripSeparator toolStripMenuItem23;
        private ToolStripMenuItem MenuItem_UV_CreateDecal;
        private ToolStripMenuItem MenuItem_UV_SetDecalRange;
        private ToolStripMenuItem MenuItem_SelectFace_Truncate;
        private ToolStripSeparator toolStripMenuItem24;
        private ToolStripMenuItem MenuItem_UndoSelectObject;
        private ToolStripMenuItem MenuItem_SelectBone;
        private ToolStripMenuItem MenuItem_Bone_ChildSelect;
        private ToolStripMenuItem MenuItem_Bone_Mirror;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem MenuItem_Bone_CreateIK;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem MenuItem_CreateBodyJoint_NotUnVisible;
        private ToolStripMenuItem MenuItem_CreateBody_Bone;
        private ToolStripMenuItem MenuItem_CreateBody_Calc;
        private ToolStripMenuItem MenuItem_CreateJoint;
        private ToolStripButton tbRegion1_Point;
        private ToolStripMenuItem MenuItem_SelectObject;
        private ToolStripMenuItem MenuItem_RemoveBBJ;
        private ToolStripSeparator toolStripMenuItem14;
        private ToolStripMenuItem MenuItem_SetObjectPos_Guid;
        private ToolStripSeparator toolStripMenuItem16;
        private ToolStripMenuItem MenuItem_NearVertexJoin;
        private ToolStripMenuItem MenuItem_RemoveVertex;
        private ToolStripSeparator toolStripMenuItem25;
        private ToolStripMenuItem MenuItem_SeparateShareVertex;
        private ToolStripMenuItem MenuItem_VertexJoin;
        private ToolStripSeparator toolStripMenuItem26;
        private ToolStripMenuItem MenuItem_PrimitiveView;
        private ToolStripSeparator toolStripMenuItem27;
        private ToolStripMenuItem MenuItem_SelectFace_Truncate_SeparateVertex;
        private ToolStripMenuItem MenuItem_SelectFace_SetVertex_FaceNormal;
        private SingleBufferedPictureBox pict2;
        private SingleBufferedPictureBox pict3;
        private SingleBufferedPictureBox pict4;
        private ToolStripSeparator toolStripMenuItem28;
        private ToolStripMenuItem MenuItem_MultiView;
        private ToolStripMenuItem MenuItem_SplitView;
        private ToolStripMenuItem MenuItem_InitSplit;
        private ToolStripSeparator toolStripMenuItem29;
        private ToolStripMenuItem MenuItem_FixSplitBorder;
        private ToolStripSeparator toolStripMenuItem30;
        private ToolStripMenuItem MenuItem_SyncMultiOrtho;
        private OrthoCameraCtrl cmCtrl2;
        private OrthoCameraCtrl cmCtrl3;
        private OrthoCameraCtrl cmCtrl4;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton tbOpC1_Handle;
        private ToolStripButton tbOpC2_MultiView;
        private ToolStripMenuItem MenuItem_SelectFace_Exclude;
        private ToolStripSeparator toolStripMenuItem31;
        private ToolStripMenuItem MenuItem_ExtensionEdit;
        private ToolStripSeparator toolStripMenuItem32;
        private ToolStripButton tbOp9_EditExtension;
        private ToolStripSeparator toolStripMenuItem33;
        private ToolStripMenuItem MenuItem_SetObjectPos_Guid_XYZ;
        private ToolStripSeparator toolStripMenuItem34;
        private ToolStripMenuItem MenuItem_SetObjectPos_Guid_X;
        private ToolStripMenuItem MenuItem_SetObjectPos_Guid_Y;
        private ToolStripMenuItem MenuItem_SetObjectPos_Guid_Z;
        private ToolStripMenuItem MenuItem_Bone_Middle;
        private ToolStripMenuItem MenuItem_Bone_Duplicate;
        private ToolStripSeparator toolStripMenuItem36;
        private ToolStripMenuItem MenuItem_SelectFace_ExpandSharedFaces;
        private ToolStripMenuItem MenuItem_Bone_Selecting;
        private ToolStripSeparator toolStripMenuItem37;
        private ExtToolStrip tsOperate;
        private ToolStripMenuItem MenuItem_SetObjectPos_GuidPos;
        private ToolStripMenuItem MenuItem_SetObjectPos_GuidPos_XYZ;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem MenuItem_SetObjectPos_GuidPos_X;
        private ToolStripMenuItem MenuItem_SetObjectPos_GuidPos_Y;
        private ToolStripMenuItem MenuItem_SetObjectPos_GuidPos_Z;
        private ToolStripSeparator toolStripMenuItem38;
        private ToolStripMenuItem MenuItem_SelectFace_DeleteNG;
        private ToolStripMenuItem MenuItem_SelectFace_DeleteSame;
        private ToolStripMenuItem MenuItem_SelectFace_DeleteSame_Material;
        private ToolStripSeparator toolStripMenuItem39;
        private ToolStripMenuItem MenuItem_CreateMirrorObject;
        private ToolStripSeparator toolStripMenuItem40;
        private ToolStripMenuItem MenuItem_SelectMostNear;
        private ToolStripMenuItem MenuItem_SelectNear;
        private ToolStripSeparator toolStripMenuItem41;
        private ToolStripMenuItem MenuItem_Weight_SDEF;
        private ToolStripMenuItem MenuItem_Weight_BDEF;
        private ToolStripMenuItem MenuItem_VertexUVCopy;
        private ToolStripSeparator toolStripMenuItem42;
        private ToolStripSeparator toolStripMenuItem43;
        private ToolStripMenuItem MenuItem_Bone_SetLocal;
        private ToolStripMenuItem MenuItem_Bone_ResetLocal;
        private ToolStripMenuItem MenuItem_Bone_DuplicateChild;
        private ToolStripSeparator toolStripMenuItem35;
        private ToolStripMenuItem MenuItem_Bone_LinkOp;
        private ToolStripMenuItem MenuItem_Normal_AvgFaceNormal;
        private ToolStripSeparator toolStripMenuItem45;
        private ToolStripSeparator toolStripMenuItem44;
        private ToolStripMenuItem MenuItem_EdgeScale_Set;
        private ToolStripSeparator toolStripMenuItem46;
        private ToolStripMenuItem MenuItem_Bone_FixAxis;
        private ToolStripMenuItem MenuItem_UVSkin;
        private ToolStripSeparator toolStripMenuItem47;
        private ToolStripMenuItem MenuItem_UVSkinCreate;
        private ToolStripSeparator toolStripMenuItem48;
        private ToolStripMenuItem MenuItem_UVSkin_JoinTex;
        private ToolStripSeparator toolStripMenuItem49;
        private ToolStripMenuItem MenuItem_Object_CopyPos;
        private ToolStripMenuItem MenuItem_Object_SetPos;
        private ToolStripMenuItem MenuItem_Object_SetPosFromClip;
        private ToolStripSeparator toolStripMenuItem50;
        private ToolStripMenuItem MenuItem_EditAnchor;
        private ToolStripSeparator toolStripMenuItem51;
        private ToolStripMenuItem MenuItem_CreateBodyJoint;
        private ToolStripMenuItem MenuItem_FreeSTView;
        private ToolStripSeparator toolStripMenuItem52;
        private ToolStripMenuItem MenuItem_ReloadEffect;
        private ToolStripMenuItem MenuItem_Weight_QDEF;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem MenuItem_Vertex_AddObject;
        private ToolStripMenuItem MenuItem_Vertex_AddObject_Bone;
        private ToolStripMenuItem MenuItem_Vertex_AddObject_WeightBone;
        private ToolStripSeparator toolStripMenuItem13;
        private ToolStripMenuItem MenuItem_Vertex_AddObject_Body_Sphere;
        private ToolStripMenuItem MenuItem_Vertex_AddObject_Body_Box;
        private ToolStripSeparator toolStripMenuItem53;
        private ToolStripButton tbOpC3_EffectDraw;
        private ToolStripMenuItem MenuItem_EffectDraw;
        private ToolStripMenuItem MenuItem_EffectSetting;
        private ToolStripSeparator toolStripMenuItem54;
        private ToolStripSeparator toolStripMenuItem22;
        private ToolStripMenuItem MenuItem_Test;
        private ToolStripButton tbRegion6_Phi;
        private ToolStripButton tbRegion3_Free;
        private ToolStripMenuItem MenuItem_SelectFace_SwapDiag;
        private ToolStripMenuItem MenuItem_Weight_SetAll;
        private ToolStripSeparator toolStripMenuItem9;
        private ToolStripMenuItem MenuItem_Weight_SetAtPosition;
        private ToolStripMenuItem MenuItem_Weight_SetAtAxis;
        private ToolStripSeparator toolStripMenuItem55;
        private ToolStripMenuItem MenuItem_Weight_Set_OnlySelectedBone;
        private ToolStripMenuItem MenuItem_Weight_Set_AtFace;
        private ToolStripMenuItem MenuItem_VertexJoin_AvgNormal;
        private ToolStripButton tbRegion0_None;
        private ToolStripMenuItem MenuItem_ShowVmdView_Slave;
        private ToolStripMenuItem MenuItem_ShowVmdView_Normal;
        private ToolStripSeparator toolStripMenuItem56;
        private ToolStripMenuItem MenuItem_SelectReverse;
        private ToolStripMenuItem MenuItem_ChildCtrl;
        private ToolStripMenuItem MenuItem_FollowChild;
        private ToolStripMenuItem MenuItem_MoveCursor;
        private ToolStripSeparator toolStripMenuItem57;
        private ToolStripMenuItem MenuItem_LimitChild;
        private ToolStripMenuItem MenuItem_CameraSync;
        private ToolStripSeparator MenuItem_CameraRotate_Sep2;
        private ToolStripMenuItem MenuItem_CameraRotateOrg_VCopy;
        private ToolStripComboBox MenuItem_cmbNavi;
        private ToolStripMenuItem MenuItem_Normal_Normalize;
        private ToolStripMenuItem MenuItem_ObjectEdit_Snapshot;
        private ToolStripMenuItem MenuItem_WeightMapping_TransSync;
        private ToolStripMenuItem MenuItem_MorphEdit;
        private ToolStripSeparator MenuItem_CameraRotate_Sep3;
        private ToolStripMenuItem MenuItem_CameraRotateOrg_ShowUI;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem MenuItem_TransSync_SendSnapshot;
        private ToolStripSeparator toolStripMenuItem10;
        private ToolStripMenuItem MenuItem_EnableChangeNavi;
        private ToolStripMenuItem MenuItem_Blank;
        private ToolStripButton tbOpC4_VAxis;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripMenuItem MenuItem_Normal_Copy;
        private ToolStripSeparator toolStripMenuItem58;
        private ToolStripMenuItem MenuItem_Bone_DirCopy;
        private ToolStripMenuItem MenuItem_Bone_DirCopy_To;
        private ToolStripMenuItem MenuItem_Bone_DirCopy_Parent;
        private ToolStripSeparator toolStripMenuItem59;
        private ToolStripMenuItem MenuItem_Bone_DirCopy_Fix;
        private ToolStripMenuItem MenuItem_Bone_DirCopy_LocalX;
        private ToolStripSeparator toolStripMenuItem61;
        private ToolStripMenuItem MenuItem_Bone_DirCopy_LocalZ;
        private ToolStripMenuItem MenuItem_SelectFace_Normal_Copy;
        private ToolStripSeparator toolStripMenuItem62;
        private ToolStripMenuItem MenuItem_Bone_DirCopy_LocalY;

        ExEditMode m_exEditState;
        PmxEditor.LegacyUndoManager m_exEditUndoBackup;
        PmxEditor.LegacyUndoBuffer m_exEditUndoBuf;
        bool m_transUpdated;
        PmxEditor.PmxSnapshot m_exEditShapeTrans;
        PmxEditor.PmxSnapshot m_exEditShapeMorph;
        System.Drawing.Color m_tbOp5_col;

        /// <summary>
        /// manager must not be null. With a null manager the guarded removal below swallows its
        /// exception, but the unguarded += that follows it fails.
        /// </summary>
        public void SetUndoManager(PmxEditor.LegacyUndoManager manager)
        {
            m_undoManager = manager;
            // Removing the handler before adding it means a second call with the same manager
            // still leaves exactly one subscription. Any exception thrown by the removal is
            // ignored.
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

            // The handlers are run once by hand so the Undo and Redo items reflect the manager's
            // current counts at once. Otherwise the items would keep their old state until the
            // manager next raises an event. For example, a manager with UndoCount 3 and RedoCount
            // 0 enables Undo and disables Redo here.
            Event_UndoChanged(this, EventArgs.Empty);
            Event_RedoChanged(this, EventArgs.Empty);

            // The same manager instance is given to the drawing surface, the edit view and the
            // select view. The skeleton view only has its undo events set up, which happens after
            // the manager is in place.
            this.PmxDraw.UndoManager = m_undoManager;
            this.EditView.SetUndoManager(m_undoManager);
            this.SelectView.SetUndoManager(m_undoManager);
            this.SkeletonView.InitializeUndoEvent();
        }
        private void Event_UndoChanged(object sender, EventArgs e)
        {
            // Undo is enabled only when at least one undo step exists. A count of 0 disables the
            // menu item.
            this.MenuItem_Undo.Enabled = (m_undoManager.UndoCount > 0);
        }
        private void Event_RedoChanged(object sender, EventArgs e)
        {
            // Redo follows the same rule: it is enabled only when RedoCount is above 0.
            this.MenuItem_Redo.Enabled = (m_undoManager.RedoCount > 0);
        }

        

        /// <summary>
        /// Shows or hides both the view tool control and the operation toolbar together. The getter
        /// reports only vtCtrl.Visible and relies on the setter having kept the two in step.
        /// </summary>
        public bool OptionVisible
        {
            set
            {
                this.vtCtrl.Visible = value;
                this.tsOperate.Visible = value;
                // The split layout is recalculated after the visibility changes, because hiding or
                // showing the tool strips changes the space left for the views. ViewSplitter must
                // already be set when this runs.
                this.ViewSplitter.UpdateView();
                this.MenuItem_OptionVisible.Checked = value;
            }
            get { return this.vtCtrl.Visible; }
        }
        public string DefaultFormText { get; private set; }
        public SplitViewManager ViewSplitter { get; private set; }

        /// <summary>
        /// The getter returns the drawing surface's flag directly. Enabling can fail, in which case
        /// the flag stays false and the user is shown a warning instead of an exception.
        /// </summary>
        public bool EffectDraw
        {
            get { return PmxDraw.EnableEffectDraw; }
            set
            {
                if (value)
                {
                    // Kept outside the try block so that finally can close the progress form
                    // however the block exits, including when the failure happens before the form
                    // is created.
                    PmxEditor.OutMsgForm frm = null;
                    try
                    {
                        this.Cursor = Cursors.WaitCursor;
                        // A progress message form owned by this window is shown while the effects
                        // start up. Show is non-modal, so the setter goes on to start effect
                        // drawing without waiting for it.
                        frm = new PmxEditor.OutMsgForm();
                        frm.TextLabel.Text = "エフェクト初期化中...";
                        frm.SetPosition(this);
                        frm.Cursor = Cursors.WaitCursor;
                        frm.Size = new System.Drawing.Size(220, 95);
                        frm.Show(this);

                        // Setting the flag to true does not guarantee that it stays true. If the
                        // effect cannot be started, reading it back gives false, and the exception
                        // thrown next sends control into the catch. The watcher is enabled only
                        // after that check passes.
                        this.PmxDraw.EnableEffectDraw = true;
                        if (!this.PmxDraw.EnableEffectDraw) throw new Exception();
                        this.FxWatcher.Enable = true;
                    }
                    catch (Exception)
                    {
                        // The base warning gets the drawing surface's effect error log appended,
                        // separated by a blank line and a heading line, but only when the log is
                        // non-empty. With an empty log, only the base message appears.
                        string message = "エフェクト描画への変更に失敗しました.";
                        string fxLog = this.PmxDraw.EffectErrLog;
                        if (!string.IsNullOrEmpty(fxLog))
                        {
                            message += Environment.NewLine + Environment.NewLine + "[コンパイルエラー]" + Environment.NewLine + fxLog;
                        }
                        MessageBox.Show(message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // Any exception from the try block lands here, including one thrown while
                        // enabling the watcher. The watcher is therefore always left disabled
                        // after a failure.
                        this.FxWatcher.Enable = false;
                    }
                    finally
                    {
                        // frm is still null if creating the progress form threw, so it is checked
                        // before closing. The cursor is reset to the default on every path.
                        if (frm != null)
                        {
                            frm.Close();
                            frm = null;
                        }
                        this.Cursor = Cursors.Default;
                    }
                }
                else
                {
                    // Turning effect drawing off needs no progress form or error handling. It just
                    // clears the flag and stops the watcher.
                    this.PmxDraw.EnableEffectDraw = false;
                    this.FxWatcher.Enable = false;
                }
                // The menu check and the toolbar button are set from the flag actually held by the
                // drawing surface, not from the requested value. After a failed enable, both show
                // unchecked.
                this.MenuItem_EffectDraw.Checked = this.PmxDraw.EnableEffectDraw;
                this.tbOpC3_EffectDraw.Checked = this.PmxDraw.EnableEffectDraw;
            }
        }
    }
}
