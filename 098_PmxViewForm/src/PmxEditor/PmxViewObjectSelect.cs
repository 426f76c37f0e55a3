/*
 * Keeps a tool window and a PMXDraw in step over selection settings: which object kinds can be
 * picked, the region mode, the arc size and the face options. When the draw object is a
 * PMXDrawEdit, it also covers the transform handle's enable flag, size, hide-on-edit flag and
 * mode. Initialize stores the draw object and hooks its change events, so Initialize must run
 * before anything is mirrored. Those events, window activation and the EnableObjectSelect setter
 * all call RefferParameter, which copies the draw object's state into the controls. While it does,
 * m_initFlag makes every control handler return early, so the copy is not written back; user edits
 * then flow through the handlers into m_pmxDraw.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.View;
using PEPlugin.Vmd;
using PmxLib;
using PmxViewForm;

namespace PmxEditor
{
    internal partial class PmxViewObjectSelect : Form, IPEObjectSelectConnector, IPEBaseWindowConnector
    {
        /// <summary>
        /// Draw object whose settings are shown and edited; assigned only by Initialize. When it is
        /// a PMXDrawEdit, the handle group and operate-mode rules come into play.
        /// </summary>
        PMXDraw m_pmxDraw;
        /// <summary>
        /// Starts true, so change events raised while the controls are built and first filled are
        /// ignored. RefferParameter sets it for the duration of each refresh and clears it in its
        /// finally block.
        /// </summary>
        bool m_initFlag = true;

        /// <summary>
        /// True only when the draw object is a PMXDrawEdit. Every handle handler checks this before
        /// touching DrawEdit, and Initialize uses it to decide whether to hook the operate-mode and
        /// handle events.
        /// </summary>
        bool IsDrawEdit { get { return (m_pmxDraw as PMXDrawEdit) != null; } }
        PMXDrawEdit DrawEdit { get { return m_pmxDraw as PMXDrawEdit; } }
        /// <summary>
        /// Created in the constructor with this form as its argument and exposed read-only.
        /// </summary>
        public FormCloseHide CloseHide { get; private set; }

        bool m_enableObjectSelect = true;
        /// <summary>
        /// The setter refreshes all controls at once, so gp1_Object's Enabled state follows the new
        /// value without waiting for another event.
        /// </summary>
        public bool EnableObjectSelect
        {
            get { return this.m_enableObjectSelect; }
            set
            {
                this.m_enableObjectSelect = value;
                RefferParameter();
            }
        }

        /// <summary>
        /// Fixed at construction. RefferParameter only re-enables rd10_None when this is true, so
        /// without it the None radio button stays disabled.
        /// </summary>
        public bool EnableSelectMode_None { get; private set; }

        /// <summary>
        /// select_none decides whether the None selection mode is offered. The arc-size list is
        /// filled with numeric strings that the arc-size handlers later turn back into
        /// SelectArcSize through int.TryParse.
        /// </summary>
        public PmxViewObjectSelect(bool select_none = false)
        {
            InitializeComponent();
            this.CloseHide = new FormCloseHide(this);

            // Cleared first so the drop-down holds exactly the seven preset sizes, whatever the
            // designer added.
            this.cmbArcSize.Items.Clear();
            int[] sizelist = new int[] { 5, 10, 15, 20, 50, 100, 200 };
            foreach (var size in sizelist)
            {
                this.cmbArcSize.Items.Add(size.ToString());
            }

            EnableSelectMode_None = select_none;
            rd10_None.Enabled = select_none;

            InitializeHandleCmb();
        }

        /// <summary>
        /// All four events share one handler, so any change in the draw object reloads the whole
        /// form rather than a single control. The operate-mode and handle events exist only on
        /// PMXDrawEdit, so they are hooked only in that case.
        /// </summary>
        public void Initialize(PMXDraw pmxDraw)
        {
            this.m_pmxDraw = pmxDraw;
            this.m_pmxDraw.SelectModeChanged += Event_SelectModeChanged;
            this.m_pmxDraw.EnableSelectChanged += Event_SelectModeChanged;
            if (IsDrawEdit)
            {
                this.DrawEdit.OperateModeChanged += Event_SelectModeChanged;
                this.DrawEdit.EnableHandleEditChanged += Event_SelectModeChanged;
            }
            RefferParameter();
        }

        /// <summary>
        /// The order of these entries is the mapping used by IndexToHandleMode and
        /// HandleModeToIndex: entry 0 is MRS_Move, and so on up to entry 10, UbMoveB. Inserting or
        /// reordering an item means changing both switch statements the same way.
        /// </summary>
        private void InitializeHandleCmb()
        {
            cmbHandleMode.Items.Clear();
            cmbHandleMode.Items.Add("複合 - 移動");
            cmbHandleMode.Items.Add("複合 - 回転");
            cmbHandleMode.Items.Add("複合 - スケール");
            cmbHandleMode.Items.Add("移動");
            cmbHandleMode.Items.Add("回転");
            cmbHandleMode.Items.Add("回転 - 中心移動");
            cmbHandleMode.Items.Add("スケール");
            cmbHandleMode.Items.Add("スケール - 中心移動");
            cmbHandleMode.Items.Add("ひっぱり移動");
            cmbHandleMode.Items.Add("ひっぱり移動A");
            cmbHandleMode.Items.Add("ひっぱり移動B");
        }

        /// <summary>
        /// Copies every setting from the draw object into the controls. If any step throws, the
        /// remaining controls keep their old values.
        /// </summary>
        private void RefferParameter()
        {
            // Set before any control is touched. Otherwise each assignment below would fire a
            // handler that writes the value back to m_pmxDraw, which could raise the draw object's
            // change events and re-enter this method.
            this.m_initFlag = true;
            try
            {
                this.chkObj1_Vertex.Checked = this.m_pmxDraw.EnableSelect_Vertex;
                this.chkObj2_Face.Checked = this.m_pmxDraw.EnableSelect_Face;
                this.chkObj3_Bone.Checked = this.m_pmxDraw.EnableSelect_Bone;
                this.chkObj4_Body.Checked = this.m_pmxDraw.EnableSelect_Body;
                this.chkObj5_Joint.Checked = this.m_pmxDraw.EnableSelect_Joint;

                // Only the matching radio button is set. All of them sit in gp2_Region, so
                // checking one unchecks the rest automatically.
                switch (this.m_pmxDraw.SelectMode)
                {
                    case PMXDraw.SelectModeType.Point:
                        rd0_Point.Checked = true;
                        break;
                    case PMXDraw.SelectModeType.Box:
                        rd1_Box.Checked = true;
                        break;
                    case PMXDraw.SelectModeType.Face:
                        rd2_Face.Checked = true;
                        break;
                    case PMXDraw.SelectModeType.Arc:
                        rd3_Arc.Checked = true;
                        break;
                    case PMXDraw.SelectModeType.Phi:
                        rd4_Phi.Checked = true;
                        break;
                    case PMXDraw.SelectModeType.Free:
                        rd5_Free.Checked = true;
                        break;
                    case PMXDraw.SelectModeType.None:
                        rd10_None.Checked = true;
                        break;
                }

                this.chkFrontFace.Checked = this.m_pmxDraw.OnlyFrontFaceSelect;
                this.chkEnableFace.Checked = this.m_pmxDraw.AutoFace_SelectFace;
                // The text is assigned directly rather than by selecting an item, so a size
                // outside the preset list is still displayed, because the combo is editable.
                this.cmbArcSize.Text = this.m_pmxDraw.SelectArcSize.ToString();

                // Enabled states are reset to true first, so controls disabled during an earlier
                // refresh come back once the operate mode no longer calls for it.
                gp1_Object.Enabled = EnableObjectSelect;
                rd0_Point.Enabled = true; rd1_Box.Enabled = true; rd2_Face.Enabled = true;
                rd3_Arc.Enabled = true; rd4_Phi.Enabled = true; rd5_Free.Enabled = true;
                if (EnableSelectMode_None) rd10_None.Enabled = true;
                chkEnableFace.Enabled = true;
                chkEnableHandle.Enabled = true;

                if (this.IsDrawEdit)
                {
                    grpHandle.Enabled = true;
                    PMXDrawEdit.OperateModeType mode = DrawEdit.OperateMode;
                    // In the MoveXY, MoveZ and PcDistance operate modes, the region radio buttons,
                    // the face-enable box and the handle box are locked. The front-face box and
                    // the arc size stay usable.
                    if (mode == PMXDrawEdit.OperateModeType.MoveXY || mode == PMXDrawEdit.OperateModeType.MoveZ
                        || mode == PMXDrawEdit.OperateModeType.PcDistance)
                    {
                        this.rd0_Point.Enabled = false; this.rd1_Box.Enabled = false; this.rd2_Face.Enabled = false;
                        this.rd3_Arc.Enabled = false; this.rd4_Phi.Enabled = false; this.rd5_Free.Enabled = false;
                        if (this.EnableSelectMode_None) this.rd10_None.Enabled = false;
                        this.chkEnableFace.Enabled = false;

                        this.chkEnableHandle.Enabled = false;
                    }
                    this.chkEnableHandle.Checked = DrawEdit.EnableHandleEdit;
                    if (DrawEdit.HandleObject != null)
                    {
                        // The track bar stores the offset from 1.0 in hundredths: size 1.0 gives
                        // 0, 1.5 gives 50 and 0.25 gives -75. Its -100..100 range therefore covers
                        // sizes 0.00 through 2.00.
                        this.trkHandleSize.Value = (int)((DrawEdit.HandleObject.Size - 1f) * 100f);
                        this.lblHandleSize.Text = DrawEdit.HandleObject.Size.ToString("0.00");
                    }
                    else
                    {
                        // With no handle object, the default size 1.00 is shown.
                        this.trkHandleSize.Value = 0;
                        this.lblHandleSize.Text = "1.00";
                    }
                    this.chkHandleHide_OnEdit.Checked = DrawEdit.HideHandle_OnEdit;
                    // HandleModeToIndex gives -1 for modes that are not in the list, which leaves
                    // the combo with no selection.
                    cmbHandleMode.SelectedIndex = HandleModeToIndex(DrawEdit.HandleMode);
                }
                else
                {
                    grpHandle.Enabled = false;
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // Cleared in finally so that, even after a failed refresh, later user edits are
                // not ignored.
                this.m_initFlag = false;
            }
        }

        /// <summary>
        /// Shared target for every event hooked in Initialize; each one triggers a full refresh.
        /// </summary>
        private void Event_SelectModeChanged(object sender, EventArgs e)
        {
            RefferParameter();
        }

        #region Selection settings

        /// <summary>
        /// Each selection handler below follows one pattern: return while m_initFlag is set, so
        /// values pushed by RefferParameter are not echoed back, then copy the control's state into
        /// the matching draw-object property.
        /// </summary>
        private void chkObj1_Vertex_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.m_initFlag)
                {
                    return;
                }
                this.m_pmxDraw.EnableSelect_Vertex = this.chkObj1_Vertex.Checked;
            }
            catch (Exception ex)
            {
            }
        }

        private void chkObj2_Face_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.m_initFlag)
                {
                    return;
                }
                this.m_pmxDraw.EnableSelect_Face = this.chkObj2_Face.Checked;
            }
            catch (Exception ex)
            {
            }
        }

        private void chkObj3_Bone_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.m_initFlag)
                {
                    return;
                }
                this.m_pmxDraw.EnableSelect_Bone = this.chkObj3_Bone.Checked;
            }
            catch (Exception ex)
            {
            }
        }

        private void chkObj4_Body_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.m_initFlag)
                {
                    return;
                }
                this.m_pmxDraw.EnableSelect_Body = this.chkObj4_Body.Checked;
            }
            catch (Exception ex)
            {
            }
        }

        private void chkObj5_Joint_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.m_initFlag)
                {
                    return;
                }
                this.m_pmxDraw.EnableSelect_Joint = this.chkObj5_Joint.Checked;
            }
            catch (Exception ex)
            {
            }
        }

        private void rd0_Point_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.m_initFlag)
                {
                    return;
                }
                // CheckedChanged fires on the button being unchecked as well as on the one being
                // checked. Writing only when Checked is true means switching modes produces a
                // single SelectMode assignment.
                if (this.rd0_Point.Checked)
                {
                    this.m_pmxDraw.SelectMode = PMXDraw.SelectModeType.Point;
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void rd1_Box_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.m_initFlag)
                {
                    return;
                }
                if (this.rd1_Box.Checked)
                {
                    this.m_pmxDraw.SelectMode = PMXDraw.SelectModeType.Box;
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void rd2_Face_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.m_initFlag)
                {
                    return;
                }
                if (this.rd2_Face.Checked)
                {
                    this.m_pmxDraw.SelectMode = PMXDraw.SelectModeType.Face;
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void rd3_Arc_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.m_initFlag)
                {
                    return;
                }
                if (this.rd3_Arc.Checked)
                {
                    this.m_pmxDraw.SelectMode = PMXDraw.SelectModeType.Arc;
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void rd4_Phi_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.m_initFlag)
                {
                    return;
                }
                if (this.rd4_Phi.Checked)
                {
                    this.m_pmxDraw.SelectMode = PMXDraw.SelectModeType.Phi;
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void rd5_Free_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.m_initFlag)
                {
                    return;
                }
                if (this.rd5_Free.Checked)
                {
                    this.m_pmxDraw.SelectMode = PmxViewForm.PMXDraw.SelectModeType.Free;
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void rd10_None_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.m_initFlag)
                {
                    return;
                }
                if (this.rd10_None.Checked)
                {
                    this.m_pmxDraw.SelectMode = PmxViewForm.PMXDraw.SelectModeType.None;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Fires when a list entry is picked. Typed text is committed separately by the KeyDown
        /// handler. Text that does not parse leaves SelectArcSize unchanged.
        /// </summary>
        private void cmbArcSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.m_initFlag)
                {
                    return;
                }
                int num;
                if (int.TryParse(this.cmbArcSize.Text, out num))
                {
                    this.m_pmxDraw.SelectArcSize = num;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Pressing Enter commits typed text: "30" sets SelectArcSize to 30, while "abc" fails to
        /// parse and is ignored. Other keys do nothing here.
        /// </summary>
        private void cmbArcSize_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (this.m_initFlag)
                {
                    return;
                }
                if (e.KeyCode == Keys.Return)
                {
                    int num;
                    if (int.TryParse(this.cmbArcSize.Text, out num))
                    {
                        this.m_pmxDraw.SelectArcSize = num;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void chkFrontFace_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.m_initFlag)
                {
                    return;
                }
                this.m_pmxDraw.OnlyFrontFaceSelect = this.chkFrontFace.Checked;
            }
            catch (Exception ex)
            {
            }
        }

        private void chkEnableFace_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.m_initFlag)
                {
                    return;
                }
                this.m_pmxDraw.AutoFace_SelectFace = this.chkEnableFace.Checked;
            }
            catch (Exception ex)
            {
            }
        }

        #endregion

        #region Handle

        /// <summary>
        /// Writes the flag, then acts on the value read back from DrawEdit. When enabled, the
        /// handle is shown; when disabled, it is hidden and the view is redrawn.
        /// </summary>
        private void chkShowHandle_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag)
                {
                    return;
                }
                if (this.IsDrawEdit)
                {
                    DrawEdit.EnableHandleEdit = this.chkEnableHandle.Checked;
                    if (DrawEdit.EnableHandleEdit)
                    {
                        DrawEdit.ShowHandle(false);
                    }
                    else
                    {
                        DrawEdit.HideHandle(true);
                        DrawEdit.UpdateDraw();
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void trkHandleSize_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag)
                {
                    return;
                }
                if (this.IsDrawEdit)
                {
                    // The inverse of RefferParameter's mapping: track value 50 gives 1.50, 0 gives
                    // 1.00 and -100 gives 0.00. Math.Max keeps the assigned size from going below
                    // zero.
                    float size = 1f + trkHandleSize.Value * 0.01f;
                    lblHandleSize.Text = size.ToString("0.00");
                    DrawEdit.HandleObject.Size = Math.Max(size, 0f);
                    DrawEdit.UpdateDraw();
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void chkHandleHide_OnEdit_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag)
                {
                    return;
                }
                if (this.IsDrawEdit)
                {
                    DrawEdit.HideHandle_OnEdit = this.chkHandleHide_OnEdit.Checked;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Turns a combo index into a handle mode, following the order set in InitializeHandleCmb.
        /// Any index outside 0..10 returns None.
        /// </summary>
        PMXDrawEdit.HandleModeType IndexToHandleMode(int index)
        {
            PMXDrawEdit.HandleModeType mode = PMXDrawEdit.HandleModeType.None;
            switch (index)
            {
                case 0: mode = PMXDrawEdit.HandleModeType.MRS_Move; break;
                case 1: mode = PMXDrawEdit.HandleModeType.MRS_Rotate; break;
                case 2: mode = PMXDrawEdit.HandleModeType.MRS_Scale; break;
                case 3: mode = PMXDrawEdit.HandleModeType.Move; break;
                case 4: mode = PMXDrawEdit.HandleModeType.Rotate; break;
                case 5: mode = PMXDrawEdit.HandleModeType.Rotate_Org; break;
                case 6: mode = PMXDrawEdit.HandleModeType.Scale; break;
                case 7: mode = PMXDrawEdit.HandleModeType.Scale_Org; break;
                case 8: mode = PMXDrawEdit.HandleModeType.UbMove; break;
                case 9: mode = PMXDrawEdit.HandleModeType.UbMoveA; break;
                case 10: mode = PMXDrawEdit.HandleModeType.UbMoveB; break;
            }
            return mode;
        }

        /// <summary>
        /// Reverse of IndexToHandleMode. Modes not in the combo, such as None, return -1.
        /// </summary>
        int HandleModeToIndex(PMXDrawEdit.HandleModeType mode)
        {
            int index = -1;
            switch (mode)
            {
                case PMXDrawEdit.HandleModeType.MRS_Move: index = 0; break;
                case PMXDrawEdit.HandleModeType.MRS_Rotate: index = 1; break;
                case PMXDrawEdit.HandleModeType.MRS_Scale: index = 2; break;
                case PMXDrawEdit.HandleModeType.Move: index = 3; break;
                case PMXDrawEdit.HandleModeType.Rotate: index = 4; break;
                case PMXDrawEdit.HandleModeType.Rotate_Org: index = 5; break;
                case PMXDrawEdit.HandleModeType.Scale: index = 6; break;
                case PMXDrawEdit.HandleModeType.Scale_Org: index = 7; break;
                case PMXDrawEdit.HandleModeType.UbMove: index = 8; break;
                case PMXDrawEdit.HandleModeType.UbMoveA: index = 9; break;
                case PMXDrawEdit.HandleModeType.UbMoveB: index = 10; break;
            }
            return index;
        }

        private void cmbHandleMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag)
                {
                    return;
                }
                // The index check skips the -1 state left when RefferParameter found no matching
                // entry.
                if (this.IsDrawEdit && cmbHandleMode.SelectedIndex >= 0)
                {
                    DrawEdit.HandleMode = this.IndexToHandleMode(cmbHandleMode.SelectedIndex);
                    DrawEdit.UpdateDraw();
                }
            }
            catch (Exception ex)
            {
            }
        }

        #endregion

        /// <summary>
        /// Re-reads all settings each time the window is activated, so the controls match the draw
        /// object's current values.
        /// </summary>
        private void PmxViewObjectSelect_Activated(object sender, EventArgs e)
        {
            try
            {
                this.RefferParameter();
            }
            catch (Exception ex)
            {
            }
        }

        #region IPEObjectSelectConnector

        /// <summary>
        /// Explicit interface members that expose the form's own Visible, Location and Focus
        /// through the connector interface.
        /// </summary>
        bool IPEBaseWindowConnector.Visible
        {
            get { return this.Visible; }
            set
            {
                this.Visible = value;
            }
        }
        Point IPEBaseWindowConnector.Location
        {
            get
            {
                return this.Location;
            }
            set
            {
                // A location set through the interface is passed to CE.LimitPos_ScreenSize, along
                // with this form and 10, 10, before it is applied. The getter returns Location
                // unchanged.
                this.Location = CE.LimitPos_ScreenSize(this, value, 10, 10);
            }
        }
        /// <summary>
        /// Returns the result of Control.Focus, which is true when this window received input
        /// focus.
        /// </summary>
        bool IPEBaseWindowConnector.Focus()
        {
            return this.Focus();
        }

        #endregion
    }
}
