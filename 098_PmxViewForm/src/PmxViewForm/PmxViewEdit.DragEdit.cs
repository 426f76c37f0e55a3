/*
 * Turns mouse drags on the edit labels and the numeric edit buttons into move, rotate, scale,
 * normal, N-axis and UV edits on the loaded PMX model, and also handles undo and redo, selection
 * memory slots and a wireframe display toggle. Event_LabelDrag sends each drag step to a per-mode
 * Drag method, chosen by m_editType and m_editAxis. Those Drag methods read step sizes and axes
 * (m_unitX, m_unitY, m_axisX/Y/Z, m_axis*_vf, m_uvOrg, m_fixNAxis) that the matching Begin method
 * must fill first, so each Begin has to run before the drag steps of its mode. The m_opYAxis flag,
 * set by the legacy-mode menu, makes several modes read vertical instead of horizontal mouse
 * movement.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using SlimDX;
using SlimDX.Direct3D9;

using PEPlugin;
using PEPlugin.View;

using PmxEditor;
using static PmxEditor.DragEventManager;
using DragEventArgs = PmxEditor.DragEventManager.DragEventArgs;

namespace PmxViewForm
{
	partial class PmxViewEdit : System.Windows.Forms.Form , IPEVertexEditConnector, IPEBaseWindowConnector
	{
        #region ドラッグイベント

        /// <summary>
        /// Stops early when no model is loaded or m_eventFlag is false. Otherwise it passes the
        /// float gap of this step to the Drag method for the current mode and axis. Any exception
        /// is swallowed, so a failed step ends quietly without stopping the drag.
        /// </summary>
        private void Event_LabelDrag(object sender, DragEventArgs e)
        {
            try
            {
                if (m_pmxDraw == null || m_pmxDraw.Pmx == null)
                    return;
                if (m_eventFlag == false) return;

                // The cast expects a DragEventArgsF; any other argument type throws here and is
                // caught below, so nothing is edited.
                DragEventArgsF ea = (DragEventArgsF)e;
                // A step with no movement skips both the edit and the change flag.
                if (ea.GapF.X == 0.0f && ea.GapF.Y == 0.0f)
                    return;

                switch (m_editType)
                {
                    case EditType.Move:
                        {
                            DLEdit_Move_Drag(ea, m_editAxis);
                        }
                        break;
                    case EditType.Rotate:
                        {
                            DLEdit_Rotate_Drag(ea, m_editAxis);
                        }
                        break;
                    case EditType.Scale:
                        {
                            DLEdit_Scale_Drag(ea, m_editAxis);
                        }
                        break;
                    case EditType.Normal:
                        {
                            DLEdit_Normal_Drag(ea, m_editAxis);
                        }
                        break;
                    case EditType.NAxis:
                        {
                            DLEdit_NAxis_Drag(ea, m_editAxis);
                        }
                        break;
                    case EditType.UVMove:
                        {
                            DLEdit_UV_Drag(ea, m_editAxis);
                        }
                        break;
                    case EditType.UVRotate:
                        {
                            DLEdit_UVRotate_Drag(ea, m_editAxis);
                        }
                        break;
                    case EditType.UVScale:
                        {
                            DLEdit_UVScale_Drag(ea, m_editAxis);
                        }
                        break;
                }

                // Set after the switch whatever m_editType holds, even for a mode with no case.
                m_editChangeFlag = true;
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Finds the label by reference comparison against the label fields. Bare labels (dlMove,
        /// dlRotate, dlScale, dlNormal, dlUV, dlUVRotate, dlUVScale) give the Screen axis, suffixed
        /// ones give X, Y or Z, and UV labels use X for U and Y for V. An unknown label keeps the
        /// Move/Screen defaults set at the top.
        /// </summary>
        private void GetLabelType(DragLabel dl, out EditType type, out EditAxis axis)
        {
            type = EditType.Move;
            axis = EditAxis.Screen;
            if (dl == dlMove)
            {
                type = EditType.Move;
                axis = EditAxis.Screen;
            }
            else if (dl == dlMoveX)
            {
                type = EditType.Move;
                axis = EditAxis.X;
            }
            else if (dl == dlMoveY)
            {
                type = EditType.Move;
                axis = EditAxis.Y;
            }
            else if (dl == dlMoveZ)
            {
                type = EditType.Move;
                axis = EditAxis.Z;
            }
            else if (dl == dlRotate)
            {
                type = EditType.Rotate;
                axis = EditAxis.Screen;
            }
            else if (dl == dlRotateX)
            {
                type = EditType.Rotate;
                axis = EditAxis.X;
            }
            else if (dl == dlRotateY)
            {
                type = EditType.Rotate;
                axis = EditAxis.Y;
            }
            else if (dl == dlRotateZ)
            {
                type = EditType.Rotate;
                axis = EditAxis.Z;
            }
            else if (dl == dlScale)
            {
                type = EditType.Scale;
                axis = EditAxis.Screen;
            }
            else if (dl == dlScaleX)
            {
                type = EditType.Scale;
                axis = EditAxis.X;
            }
            else if (dl == dlScaleY)
            {
                type = EditType.Scale;
                axis = EditAxis.Y;
            }
            else if (dl == dlScaleZ)
            {
                type = EditType.Scale;
                axis = EditAxis.Z;
            }
            else if (dl == dlNormal)
            {
                type = EditType.Normal;
                axis = EditAxis.Screen;
            }
            else if (dl == dlNormalX)
            {
                type = EditType.Normal;
                axis = EditAxis.X;
            }
            else if (dl == dlNormalY)
            {
                type = EditType.Normal;
                axis = EditAxis.Y;
            }
            else if (dl == dlNormalZ)
            {
                type = EditType.Normal;
                axis = EditAxis.Z;
            }
            else if (dl == dlNAxis)
            {
                // The N-axis mode has one label, and it is reported with axis X.
                type = EditType.NAxis;
                axis = EditAxis.X;
            }
            else if (dl == dlUV)
            {
                type = EditType.UVMove;
                axis = EditAxis.Screen;
            }
            else if (dl == dlUV_U)
            {
                type = EditType.UVMove;
                axis = EditAxis.X;
            }
            else if (dl == dlUV_V)
            {
                type = EditType.UVMove;
                axis = EditAxis.Y;
            }
            else if (dl == dlUVRotate)
            {
                type = EditType.UVRotate;
                axis = EditAxis.Screen;
            }
            else if (dl == dlUVScale)
            {
                type = EditType.UVScale;
                axis = EditAxis.Screen;
            }
            else if (dl == dlUVScale_U)
            {
                type = EditType.UVScale;
                axis = EditAxis.X;
            }
            else if (dl == dlUVScale_V)
            {
                type = EditType.UVScale;
                axis = EditAxis.Y;
            }
        }

        #region 移動系
        /// <summary>
        /// Multiplies the inverses in the order projection, view, world. Under SlimDX's row-vector
        /// convention, a vector goes back through projection first and reaches model space last.
        /// Callers use it only with TransformNormal, so the translation parts have no effect.
        /// </summary>
        private Matrix GetScreenToWorldMatrix()
        {
            Device dev = m_pmxDraw.Manager.Direct3DDevice;
            Matrix mtx_w = Matrix.Invert(dev.GetTransform(TransformState.World));
            Matrix mtx_v = Matrix.Invert(dev.GetTransform(TransformState.View));
            Matrix mtx_p = Matrix.Invert(dev.GetTransform(TransformState.Projection));
            return mtx_p * mtx_v * mtx_w;
        }

        /// <summary>
        /// Fills m_unitX with the model-space move for one unit of horizontal drag, and m_unitY
        /// with the move for vertical drag. Both are zeroed first, so an axis drag moves only along
        /// m_unitX unless the Y case below moves it.
        /// </summary>
        private void DLEdit_Move_Begin(DragEventArgs e, EditAxis axis)
        {
            float unit = 0.010f;
            float.TryParse(txtSizeMove.Text, out unit);
            m_unitX = Vector3.Zero;
            m_unitY = Vector3.Zero;
            bool vf = m_pmxDraw.EnableVFrame;
            switch (axis)
            {
                case EditAxis.Screen:
                    {
                        // The step is expressed in projection space and carried back into the
                        // model. This lets a Screen move follow the view plane whatever the camera
                        // angle.
                        Matrix mtx = GetScreenToWorldMatrix();

                        Vector3 unita = new Vector3(unit, 0.0f, 0.0f);
                        unita = Vector3.TransformNormal(unita, mtx);
                        m_unitX = unita;
                        // Negative because screen Y grows downward while projection Y grows
                        // upward, so the model follows the cursor vertically.
                        Vector3 unitb = new Vector3(0.0f, -unit, 0.0f);
                        unitb = Vector3.TransformNormal(unitb, mtx);
                        m_unitY = unitb;
                    }
                    break;
                case EditAxis.X:
                    // When EnableVFrame is set, the step runs along VFrameAxis.X instead of world
                    // X. The same applies to Y and Z below.
                    if (vf)
                        m_unitX = unit * m_pmxDraw.VFrameAxis.X;
                    else
                        m_unitX.X = unit;
                    break;
                case EditAxis.Y:
                    if (vf)
                        m_unitX = unit * m_pmxDraw.VFrameAxis.Y;
                    else
                        m_unitX.Y = unit;
                    // In legacy mode, Y moves are driven by vertical drag. The vector is moved to
                    // m_unitY and negated, so a drag toward smaller screen Y moves toward positive
                    // Y.
                    if (m_opYAxis)
                    {
                        m_unitY = -m_unitX;
                        m_unitX = Vector3.Zero;
                    }
                    break;
                case EditAxis.Z:
                    if (vf)
                        m_unitX = unit * m_pmxDraw.VFrameAxis.Z;
                    else
                        m_unitX.Z = unit;
                    // With DragFitHandle checked, the Z direction is reversed so the drag matches
                    // the handle.
                    if (MenuItem_DragFitHandle.Checked)
                        m_unitX = -m_unitX;
                    break;
            }
        }

        /// <summary>
        /// Scales each gap by 4 and sums pos = m_unitX·mX + m_unitY·mY. For example, an X-axis drag
        /// with unit 0.01 and GapF.X 2.5 gives mX 10 and a move of (0.1, 0, 0).
        /// </summary>
        private void DLEdit_Move_Drag(DragEventArgsF e, EditAxis axis)
        {
            float mX = e.GapF.X * 4;
            float mY = e.GapF.Y * 4;

            Vector3 pos = new Vector3(
                m_unitX.X * mX + m_unitY.X * mY,
                m_unitX.Y * mX + m_unitY.Y * mY,
                m_unitX.Z * mX + m_unitY.Z * mY);

            m_pmxDraw.SeqTranslatePosition(ref pos, true);
        }
        #endregion
        #region 回転系
        /// <summary>
        /// 原点をセット
        /// </summary>
        private void SetDLEditOrigin()
        {
            // Uses the selection center or the typed origin. When neither radio button is checked,
            // SequenceOrigin keeps whatever value it already had.
            if (rdOrigin_GC.Checked)
            {
                Vector3 v = m_pmxDraw.GetSeqSelectedCenter();
                m_pmxDraw.SequenceOrigin.SetOrigin(ref v);
            }
            else if (rdOrigin_Val.Checked)
            {
                Vector3 v = GetIOringin();
                m_pmxDraw.SequenceOrigin.SetOrigin(ref v);
            }
        }

        /// <summary>
        /// Sets the pivot, then stores the degrees per step in every component of m_unitX. Screen
        /// rotation uses the axes from CC.GetImaginaryAxis, while X, Y and Z use the world unit
        /// axes, or the VFrame axes when that frame is enabled.
        /// </summary>
        private void DLEdit_Rotate_Begin(DragEventArgs e, EditAxis axis)
        {
            SetDLEditOrigin();

            float unit = 1.0f;
            float.TryParse(txtSizeRotate.Text, out unit);
            m_unitX = new Vector3(unit, unit, unit);

            m_axisX = Vector3.UnitX;
            m_axisY = Vector3.UnitY;
            m_axisZ = Vector3.UnitZ;
            if (axis == EditAxis.Screen)
            {
                m_pmxDraw.CC.GetImaginaryAxis(out m_axisX, out m_axisY, out m_axisZ);
            }
            else
            {
                if (m_pmxDraw.EnableVFrame)
                {
                    m_axisX = m_pmxDraw.VFrameAxis.X;
                    m_axisY = m_pmxDraw.VFrameAxis.Y;
                    m_axisZ = m_pmxDraw.VFrameAxis.Z;
                }
            }

            // This snapshot is the baseline for Alt-dragging. RotateVFrameAxis rotates these
            // stored axes rather than the current ones, so each step's matrix is measured from the
            // frame as it was at Begin.
            if (m_pmxDraw.EnableVFrame)
            {
                m_axisX_vf = m_pmxDraw.VFrameAxis.X;
                m_axisY_vf = m_pmxDraw.VFrameAxis.Y;
                m_axisZ_vf = m_pmxDraw.VFrameAxis.Z;
            }
        }

        /// <summary>
        /// Does nothing when the frame is disabled. Otherwise it rotates the three stored axes by
        /// rm, writes them back and renormalizes them so float error doesn't change their length,
        /// then refreshes the frame display.
        /// </summary>
        private void RotateVFrameAxis(ref Matrix rm)
        {
            if (!m_pmxDraw.EnableVFrame) return;

            Vector3 vx;
            Vector3 vy;
            Vector3 vz;
            Vector3.TransformNormal(ref m_axisX_vf, ref rm, out vx);
            Vector3.TransformNormal(ref m_axisY_vf, ref rm, out vy);
            Vector3.TransformNormal(ref m_axisZ_vf, ref rm, out vz);

            m_pmxDraw.VFrameAxis.SetAxis(ref vx, ref vy, ref vz);
            m_pmxDraw.VFrameAxis.Normalize();
            m_pmxDraw.UpdateVFrameAxis(true);
        }

        /// <summary>
        /// The angle in radians is unit degrees × 4 × gap × π/180. For example, unit 1 and GapF.X 2
        /// give mX 8, so a Y rotation of 8°, about 0.1396 rad.
        /// </summary>
        private void DLEdit_Rotate_Drag(DragEventArgsF e, EditAxis axis)
        {
            float mX = e.GapF.X * 4;
            float mY = e.GapF.Y * 4;

            float xr = 0f;
            float yr = 0f;
            float zr = 0f;

            float rd = (float)(Math.PI / 180.0d);

            switch (axis)
            {
                // Horizontal drag turns about the Y axis and vertical drag about the X axis.
                // Because -mY is used, a drag toward smaller screen Y gives a positive X angle.
                case EditAxis.Screen:
                    xr = m_unitX.Y * -mY * rd;
                    yr = m_unitX.X * mX * rd;
                    if (MenuItem_DragFitHandle.Checked)
                        yr = -yr;
                    break;
                case EditAxis.X:
                    // Legacy mode takes the X rotation from vertical movement, matching the
                    // rotate-X label that it moves to the move-Y row.
                    if (m_opYAxis)
                        xr = m_unitX.Y * -mY * rd;
                    else
                        xr = m_unitX.X * mX * rd;
                    break;
                case EditAxis.Y:
                    yr = m_unitX.X * mX * rd;
                    if (MenuItem_DragFitHandle.Checked)
                        yr = -yr;
                    break;
                case EditAxis.Z:
                    zr = m_unitX.Z * mX * rd;
                    if (MenuItem_DragFitHandle.Checked)
                        zr = -zr;
                    break;
            }
            // With SlimDX's left-to-right row-vector order, the rotation about Z is applied first,
            // then X, then Y. Only the Screen case sets more than one angle.
            Matrix rm = Matrix.RotationAxis(m_axisZ, zr) * Matrix.RotationAxis(m_axisX, xr) * Matrix.RotationAxis(m_axisY, yr);

            // Holding Alt during the drag rotates the frame axes instead of the selected vertices.
            if ((ModifierKeys & Keys.Alt) == Keys.Alt)
            {
                this.RotateVFrameAxis(ref rm);
            }
            else
            {
                m_pmxDraw.SeqRotatePosition(ref rm, true);
            }
        }
        #endregion
        #region スケール系

        /// <summary>
        /// The entered value is multiplied by 0.01, so 1 becomes a factor step of 0.01 per unit of
        /// drag, stored for all three axes.
        /// </summary>
        private void DLEdit_Scale_Begin(DragEventArgs e, EditAxis axis)
        {
            SetDLEditOrigin();
            float unit = 1.0f;
            float.TryParse(txtSizeScale.Text, out unit);
            unit *= 0.01f;
            m_unitX = new Vector3(unit, unit, unit);
        }

        /// <summary>
        /// Returns 10^(dv·unit). Zero drag gives 1, and equal drags in opposite directions give
        /// reciprocal factors, so the result is always positive. For example, dv 20 and unit 0.01
        /// give about 1.585, while dv −20 gives about 0.631.
        /// </summary>
        private float GetScaleValue(float dv, float unit)
        {
            return (float)Math.Pow(10f, dv * unit);
        }

        private void DLEdit_Scale_Drag(DragEventArgsF e, EditAxis axis)
        {
            float mX = e.GapF.X * 4;
            // Negated so a drag toward smaller screen Y gives a positive exponent, which enlarges.
            float mY = -e.GapF.Y * 4;

            float kX = 1.0f;
            float kY = 1.0f;
            float kZ = 1.0f;

            switch (axis)
            {
                // The same factor on all three axes keeps the shape while resizing.
                case EditAxis.Screen:
                    float value = GetScaleValue(mX, m_unitX.X);
                    kX = value;
                    kY = value;
                    kZ = value;
                    break;
                case EditAxis.X:
                    kX = GetScaleValue(mX, m_unitX.X);
                    break;
                case EditAxis.Y:
                    // Legacy mode takes Y scaling from vertical drag; otherwise horizontal drag is
                    // used for it too.
                    if (m_opYAxis)
                        kY = GetScaleValue(mY, m_unitX.Y);
                    else
                        kY = GetScaleValue(mX, m_unitX.Y);
                    break;
                case EditAxis.Z:
                    kZ = GetScaleValue(mX, m_unitX.Z);
                    break;
            }
            Matrix sm = Matrix.Scaling(kX, kY, kZ);

            // For a single-axis scale with the frame enabled, the scale is wrapped by the frame
            // rotation. Invert(vfrm)·sm·vfrm scales along the frame axes instead of the world
            // ones. A uniform Screen scale needs no wrapping.
            if (m_pmxDraw.EnableVFrame && axis != EditAxis.Screen)
            {
                Matrix vfrm;
                m_pmxDraw.VFrameAxis.GetFrameRotation(out vfrm);
                sm = Matrix.Invert(vfrm) * sm * vfrm;
            }
            m_pmxDraw.SeqScalingPosition(ref sm, true);
        }

        #endregion
        #region 法線編集
        /// <summary>
        /// Chooses axes the same way as the rotate Begin, but it sets no pivot and takes no frame
        /// snapshot, because only normal directions change.
        /// </summary>
        private void DLEdit_Normal_Begin(DragEventArgs e, EditAxis axis)
        {
            float unit = 1.0f;
            float.TryParse(txtSizeNormal.Text, out unit);
            m_unitX = new Vector3(unit, unit, unit);

            m_axisX = Vector3.UnitX;
            m_axisY = Vector3.UnitY;
            m_axisZ = Vector3.UnitZ;
            if (axis == EditAxis.Screen)
                m_pmxDraw.CC.GetImaginaryAxis(out m_axisX, out m_axisY, out m_axisZ);
            else
            {
                if (m_pmxDraw.EnableVFrame)
                {
                    m_axisX = m_pmxDraw.VFrameAxis.X;
                    m_axisY = m_pmxDraw.VFrameAxis.Y;
                    m_axisZ = m_pmxDraw.VFrameAxis.Z;
                }
            }
        }

        /// <summary>
        /// Uses the same degree-to-radian step as rotation, with differences. The Screen vertical
        /// term uses +mY, DragFitHandle does not flip the Screen case, the order is X, then Y, then
        /// Z, and Alt is not checked. The matrix goes to SeqRotateNormal.
        /// </summary>
        private void DLEdit_Normal_Drag(DragEventArgsF e, EditAxis axis)
        {
            float mX = e.GapF.X * 4;
            float mY = e.GapF.Y * 4;

            float xr = 0f;
            float yr = 0f;
            float zr = 0f;

            float rd = (float)(Math.PI / 180.0d);

            switch (axis)
            {
                case EditAxis.Screen:
                    xr = m_unitX.Y * mY * rd;
                    yr = m_unitX.X * mX * rd;
                    break;
                case EditAxis.X:
                    if (m_opYAxis)
                        xr = m_unitX.Y * -mY * rd;
                    else
                        xr = m_unitX.X * mX * rd;
                    break;
                case EditAxis.Y:
                    yr = m_unitX.X * mX * rd;
                    if (MenuItem_DragFitHandle.Checked)
                        yr = -yr;
                    break;
                case EditAxis.Z:
                    zr = m_unitX.Z * mX * rd;
                    if (MenuItem_DragFitHandle.Checked)
                        zr = -zr;
                    break;
            }
            Matrix rm = Matrix.RotationAxis(m_axisX, xr) * Matrix.RotationAxis(m_axisY, yr) * Matrix.RotationAxis(m_axisZ, zr);
            m_pmxDraw.SeqRotateNormal(ref rm, true);
        }
        #endregion
        #region N軸編集

        /// <summary>
        /// Stores the step in both unit vectors and reads chkFixINAxis once, so the fixed-axis
        /// choice holds for the whole drag. When fixed, the typed direction is loaded before any
        /// step.
        /// </summary>
        private void DLEdit_NAxis_Begin(DragEventArgs e, EditAxis axis)
        {
            float unit = 0.01f;
            float.TryParse(txtSizeNAxis.Text, out unit);
            m_unitX = new Vector3(unit, unit, unit);
            m_unitY = new Vector3(unit, unit, unit);
            m_fixNAxis = chkFixINAxis.Checked;
            if (m_fixNAxis)
                SetFixNAxis();
        }

        /// <summary>
        /// Produces one scalar step. Legacy mode takes it from vertical drag, negated so upward is
        /// positive; otherwise it comes from horizontal drag. For example, unit 0.01 and GapF.X 5
        /// give dx 0.2.
        /// </summary>
        private void DLEdit_NAxis_Drag(DragEventArgsF e, EditAxis axis)
        {
            float dx = 0f;
            if (m_opYAxis)
            {
                float mY = -e.GapF.Y * 4f;
                dx = m_unitY.X * mY;
            }
            else
            {
                float mX = e.GapF.X * 4f;
                dx = m_unitX.X * mX;
            }
            m_pmxDraw.SeqMoveNAxis(dx, m_fixNAxis, true);
        }

        /// <summary>
        /// Reads the fixed N-axis direction from the three text boxes. A box that fails to parse
        /// leaves its component at 0.
        /// </summary>
        private void SetFixNAxis()
        {
            Vector3 v = Vector3.Zero;
            float.TryParse(txtINormalX.Text, out v.X);
            float.TryParse(txtINormalY.Text, out v.Y);
            float.TryParse(txtINormalZ.Text, out v.Z);
            // A zero vector is left unnormalized and stored as zero, since normalizing it would
            // divide by its zero length.
            if(v != Vector3.Zero)
                v.Normalize();
            m_pmxDraw.FixNAxis = v;
        }

        #endregion
        #region UV編集
        /// <summary>
        /// The UV step is the entered value × 0.001, with no ×4 drag multiplier. The loop and
        /// range-expand menu options are copied into m_pmxDraw at the start of each drag.
        /// </summary>
        private void DLEdit_UV_Begin(DragEventArgs e, EditAxis axis)
        {
            float unit = 1.0f;
            float.TryParse(txtSizeUV.Text, out unit);
            unit *= 0.001f;

            m_unitX = new Vector3(-unit, 0.0f, 0.0f);
            m_unitY = new Vector3(unit, 0.0f, 0.0f);

            m_pmxDraw.UVLoop = MenuItem_UVEditLoop.Checked;
            m_pmxDraw.UVRangeExpand = MenuItem_UVRangeExpand.Checked;
        }

        /// <summary>
        /// mU = −unit·GapF.X and mV = unit·GapF.Y. For example, with an entered 1 and GapF (10, 0)
        /// on Screen, the UV move is (−0.01, 0). The V-only case uses vertical drag in legacy mode
        /// and horizontal drag otherwise.
        /// </summary>
        private void DLEdit_UV_Drag(DragEventArgsF e, EditAxis axis)
        {
            float mU = m_unitX.X * e.GapF.X;
            float mV = m_unitY.X * e.GapF.Y;

            Vector2 uv = Vector2.Zero;
            switch (axis)
            {
                case EditAxis.Screen:
                    uv = new Vector2(mU, -mV);
                    break;
                case EditAxis.X:
                    uv = new Vector2(mU, 0.0f);
                    break;
                case EditAxis.Y:
                    uv = new Vector2(0.0f, m_opYAxis ? -mV : -mU);
                    break;
            }
            m_pmxDraw.SeqMoveUV(uv, true);
        }

        /// <summary>
        /// Sets m_uvOrg, the pivot for UV rotate and scale. In manual mode it uses the typed
        /// values, with unparsable text giving 0. In auto mode it takes the center of the selected
        /// UVs and writes it back to the boxes with two decimals.
        /// </summary>
        private void SetUVOrg()
        {
            if (!MenuItem_UV_AutoOrg.Checked)
            {
                float u = 0.0f;
                float v = 0.0f;
                float.TryParse(txtUV_OrgU.Text, out u);
                float.TryParse(txtUV_OrgV.Text, out v);
                m_uvOrg = new Vector2(u, v);
            }
            else
            {
                m_uvOrg = m_pmxDraw.GetSeqSelectedCenter_UV();
                txtUV_OrgU.Text = m_uvOrg.X.ToString("0.00");
                txtUV_OrgV.Text = m_uvOrg.Y.ToString("0.00");
            }
        }

        private void DLEdit_UVRotate_Begin(DragEventArgs e, EditAxis axis)
        {
            SetUVOrg();

            // float.Parse throws a FormatException if the box doesn't hold a number.
            float unit = float.Parse(this.txtSizeUVRotate.Text);
            m_unitX = new Vector3(unit, 0f, 0f);
        }

        /// <summary>
        /// Converts degrees per step to radians with no ×4 multiplier, and negates horizontal drag.
        /// For example, unit 2 and GapF.X −3 give mX 3 and zr 6°, about 0.105 rad, turned about
        /// m_uvOrg.
        /// </summary>
        private void DLEdit_UVRotate_Drag(DragEventArgsF e, EditAxis axis)
        {
            float mX = -e.GapF.X;
            float mY = e.GapF.Y;

            float zr = 0f;
            float uv_rad = m_unitX.X * (float)Math.PI / 180.0f;
            switch (axis)
            {
                case EditAxis.Screen:
                    zr = mX * uv_rad;
                    break;
                case EditAxis.X:
                    zr = mX * uv_rad;
                    break;
                case EditAxis.Y:
                    zr = (m_opYAxis ? mY : mX) * uv_rad;
                    break;
            }
            m_pmxDraw.SeqRotateUV(zr, m_uvOrg, true);
        }

        /// <summary>
        /// The entered value × 0.01 is the exponent step for GetScaleValue, stored for both U and
        /// V.
        /// </summary>
        private void DLEdit_UVScale_Begin(DragEventArgs e, EditAxis axis)
        {
            SetUVOrg();

            float kUnit = float.Parse(this.txtSizeUVScale.Text) * 0.01f;
            m_unitX = new Vector3(kUnit, kUnit, kUnit);
        }

        /// <summary>
        /// Uses the same 10^ mapping as model scaling, about m_uvOrg. For example, kUnit 0.01 and
        /// GapF.X −10 give mX 10 and a factor of about 1.259. The Screen case applies it to both U
        /// and V.
        /// </summary>
        private void DLEdit_UVScale_Drag(DragEventArgsF e, EditAxis axis)
        {
            float mX = -e.GapF.X;
            float mY = e.GapF.Y;

            float kXU = 1.0f;
            float kYV = 1.0f;

            switch (axis)
            {
                case EditAxis.Screen:
                    kYV = kXU = GetScaleValue(mX, m_unitX.X);
                    break;
                case EditAxis.X:
                    kXU = GetScaleValue(mX, m_unitX.X);
                    break;
                case EditAxis.Y:
                    // Legacy mode scales V from vertical drag; otherwise horizontal drag scales V.
                    if (m_opYAxis)
                        kYV = GetScaleValue(mY, m_unitX.Y);
                    else
                        kYV = GetScaleValue(mX, m_unitX.X);
                    break;
            }
            m_pmxDraw.SeqScalingUV(new Vector2(kXU, kYV), m_uvOrg, true);
        }

        #endregion
        #endregion

        #region アンドゥイベント
        /// <summary>
        /// Does nothing when no undo manager exists, and swallows any exception it raises. Redo
        /// follows the same rule.
        /// </summary>
        public void Undo()
        {
            try
            {
                if (m_undoManager == null) return;
                m_undoManager.Undo();
            }
            catch (Exception)
            { }
        }

        public void Redo()
        {
            try
            {
                if (m_undoManager == null) return;
                m_undoManager.Redo();
            }
            catch (Exception)
            { }
        }

        private void MenuItem_Undo_Click(object sender, EventArgs e)
        {
            Undo();
        }
        private void MenuItem_Redo_Click(object sender, EventArgs e)
        {
            Redo();
        }
        #endregion

        #region メモリボタンイベント

        /// <summary>
        /// Saves the current selection into memory slot index, which must be valid for m_memory,
        /// m_btnMS and m_btnMR. An empty selection is ignored unless Ctrl is held. In that case the
        /// empty buffer is stored and the slot's buttons are shown disabled, which clears the slot.
        /// </summary>
        public void StoreMemoryIndex(int index)
        {
            if (m_pmxDraw == null) return;
            bool exist = true;
            SelectedObjectBuffer sbuf = SelectedObjectBuffer.CreateSelected(m_pmxDraw);
            if (sbuf.IsEmpty)
            {
                if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                    exist = false;
                else
                    return;
            }
            m_memory[index] = sbuf;
            SetButtonViewEnable(m_btnMS[index], exist);
            m_btnMR[index].Enabled = exist;
        }

        /// <summary>
        /// Restores a slot, returning early if it was never stored. Shift adds the slot to the
        /// current selection and Ctrl removes it. Shift is checked first, so Shift+Ctrl adds. With
        /// no modifier, the slot replaces the selection. The view is redrawn afterwards.
        /// </summary>
        public void ReleaseMemoryIndex(int index)
        {
            if (m_pmxDraw == null) return;
            if (m_memory[index] == null) return;
            if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
            {
                SelectedObjectBuffer sb = SelectedObjectBuffer.CreateSelected(m_pmxDraw);
                sb.Union(m_memory[index]);
                sb.SelectObject(m_pmxDraw);
            }
            else if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
            {
                SelectedObjectBuffer sb = SelectedObjectBuffer.CreateSelected(m_pmxDraw);
                sb.Except(m_memory[index]);
                sb.SelectObject(m_pmxDraw);
            }
            else
            {
                m_memory[index].SelectObject(m_pmxDraw);
            }
            m_pmxDraw.UpdateDraw();
        }

        private void Event_StoreButtonClick(object sender, EventArgs e)
        {
            try
            {
                // An unknown button has no entry in m_bsTable and throws here, which is caught
                // below.
                int index = m_bsTable[(Button)sender];
                StoreMemoryIndex(index);
            }
            catch (Exception)
            { }
        }

        private void Event_ReleaseButtonClick(object sender, EventArgs e)
        {
            try
            {
                int index = m_brTable[(Button)sender];
                ReleaseMemoryIndex(index);
            }
            catch (Exception)
            { }
        }


        #endregion

        #region 半透明イベント

        /// <summary>
        /// Raised after every display toggle, once m_state and the menu check are updated.
        /// </summary>
        public event EventHandler ShowStateChanged;

        /// <summary>
        /// Switching on saves six display settings into m_showState, then shows a black wireframe
        /// with bones and selected faces hidden and vertices shown. Switching off restores the
        /// saved settings. The saved values are only meaningful after a switch-on, so calls must
        /// alternate.
        /// </summary>
        private void SwitchShowState()
        {
            if (m_state)
            {
                m_pmxDraw.Manager.BackColor = m_showState.BackColor;
                m_pmxDraw.ShowState = m_showState.ShowType;
                m_pmxDraw.Option_Bone.Enable = m_showState.BoneEnable;
                m_pmxDraw.Option_VertexEf.EnableVertex = m_showState.VertexEnable;
                m_pmxDraw.Option_VertexEf.EnableSelectedVertex = m_showState.VertexSEnable;
                m_pmxDraw.Option_SelectedFace.Enable = m_showState.FaceEnable;
            }
            else
            {
                m_showState.BackColor = m_pmxDraw.Manager.BackColor;
                m_showState.ShowType = m_pmxDraw.ShowState;
                m_showState.BoneEnable = m_pmxDraw.Option_Bone.Enable;
                m_showState.VertexEnable = m_pmxDraw.Option_VertexEf.EnableVertex;
                m_showState.VertexSEnable = m_pmxDraw.Option_VertexEf.EnableSelectedVertex;
                m_showState.FaceEnable = m_pmxDraw.Option_SelectedFace.Enable;

                m_pmxDraw.Manager.BackColor = Color.Black;
                m_pmxDraw.ShowState = PMXDraw.ShowStateType.WireFrame;
                m_pmxDraw.Option_Bone.Enable = false;
                m_pmxDraw.Option_VertexEf.EnableVertex = true;
                m_pmxDraw.Option_VertexEf.EnableSelectedVertex = true;
                m_pmxDraw.Option_SelectedFace.Enable = false;
            }
            // Flipped after applying, so a true m_state means the wireframe view is active.
            m_state = !m_state;
            MenuItem_ShowChange.Checked = m_state;
            m_pmxDraw.UpdateDraw();

            if (ShowStateChanged != null)
                ShowStateChanged(this, EventArgs.Empty);
        }

        private void MenuItem_ShowChange_Click(object sender, EventArgs e)
        {
            try
            {
                SwitchShowState();
            }
            catch (Exception)
            { }
        }
        #endregion

        /// <summary>
        /// Besides setting m_opYAxis for the drag methods, it changes only the vertical positions
        /// of the rotate-X and rotate-Y labels. In legacy mode rotate X sits on the move-Y row and
        /// rotate Y on the move-X row; otherwise each sits on its own axis row.
        /// </summary>
        private void MenuItem_LegacyMode_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                m_opYAxis = MenuItem_LegacyMode.Checked;
                Point rx = dlRotateX.Location;
                Point ry = dlRotateY.Location;
                if (MenuItem_LegacyMode.Checked)
                {
                    rx.Y = dlMoveY.Location.Y;
                    ry.Y = dlMoveX.Location.Y;
                }
                else
                {
                    rx.Y = dlMoveX.Location.Y;
                    ry.Y = dlMoveY.Location.Y;
                }
                dlRotateX.Location = rx;
                dlRotateY.Location = ry;
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Applies a typed move. Fields that fail to parse stay 0, and an all-zero vector does
        /// nothing.
        /// </summary>
        private void btnIMove_Click(object sender, EventArgs e)
        {
            try
            {
                Vector3 v = new Vector3(0f, 0f, 0f);
                float.TryParse(txtIMoveX.Text, out v.X);
                float.TryParse(txtIMoveY.Text, out v.Y);
                float.TryParse(txtIMoveZ.Text, out v.Z);
                if (v.X == 0f && v.Y == 0f && v.Z == 0f) return;
                CE.OffsetValue_KeyState(ref v, -1.0f, 0.1f, 10f);

                // With the frame enabled, the typed components are read as amounts along the frame
                // axes: v = x·FX + y·FY + z·FZ.
                if (m_pmxDraw.EnableVFrame)
                    v = v.X * m_pmxDraw.VFrameAxis.X + v.Y * m_pmxDraw.VFrameAxis.Y + v.Z * m_pmxDraw.VFrameAxis.Z;

                // The move is bracketed by CreatePreUndoBuffer and SetPreUndoBuffer inside a new
                // sequence. The buffer is created before the change and stored after it, so the
                // order matters.
                m_pmxDraw.BeginSeq();
                m_pmxDraw.CreatePreUndoBuffer();
                m_pmxDraw.SeqTranslatePosition(ref v, true);
                m_pmxDraw.SetPreUndoBuffer();
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Reads the typed origin. A field that fails to parse leaves its component at 0.
        /// </summary>
        private Vector3 GetIOringin()
        {
            Vector3 org = Vector3.Zero;
            float.TryParse(txtIOriginX.Text, out org.X);
            float.TryParse(txtIOriginY.Text, out org.Y);
            float.TryParse(txtIOriginZ.Text, out org.Z);
            return org;
        }

        /// <summary>
        /// Converts degrees to radians only for fields that parse; the others stay 0. With the
        /// frame enabled it rotates about frame Z, then X, then Y, the same order as dragging;
        /// otherwise it uses RotationYawPitchRoll(y, x, z).
        /// </summary>
        private void btnIRotate_Click(object sender, EventArgs e)
        {
            try
            {
                Vector3 v = Vector3.Zero;
                if (float.TryParse(txtIRotateX.Text, out v.X))
                    v.X = PEPlugin.SDX.Q.D2R(v.X);
                if (float.TryParse(txtIRotateY.Text, out v.Y))
                    v.Y = PEPlugin.SDX.Q.D2R(v.Y);
                if (float.TryParse(txtIRotateZ.Text, out v.Z))
                    v.Z = PEPlugin.SDX.Q.D2R(v.Z);
                if (v.X == 0f && v.Y == 0f && v.Z == 0f) return;
                CE.OffsetValue_KeyState(ref v, 1.0f, 0.1f, 1f);

                Matrix rm = Matrix.Identity;
                if (m_pmxDraw.EnableVFrame)
                    rm = Matrix.RotationAxis(m_pmxDraw.VFrameAxis.Z, v.Z) *
                        Matrix.RotationAxis(m_pmxDraw.VFrameAxis.X, v.X) *
                        Matrix.RotationAxis(m_pmxDraw.VFrameAxis.Y, v.Y);
                else
                    rm = Matrix.RotationYawPitchRoll(v.Y, v.X, v.Z);

                // Holding Shift inverts the matrix, which applies the opposite rotation.
                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                    rm.Invert();

                // Alt rotates the frame axes instead of the model. The snapshot is refreshed first
                // because RotateVFrameAxis reads m_axis*_vf, which may still hold values from an
                // earlier drag.
                if ((Control.ModifierKeys & Keys.Alt) == Keys.Alt)
                {
                    m_axisX_vf = m_pmxDraw.VFrameAxis.X;
                    m_axisY_vf = m_pmxDraw.VFrameAxis.Y;
                    m_axisZ_vf = m_pmxDraw.VFrameAxis.Z;
                    this.RotateVFrameAxis(ref rm);
                }
                else
                {
                    // The model is always turned about the typed origin, whatever the origin radio
                    // buttons say, inside its own undo bracket.
                    Vector3 rv = this.GetIOringin();
                    m_pmxDraw.BeginSeq();
                    m_pmxDraw.SequenceOrigin.SetOrigin(ref rv);
                    m_pmxDraw.CreatePreUndoBuffer();
                    m_pmxDraw.SeqRotatePosition(ref rm, true);
                    m_pmxDraw.SetPreUndoBuffer();
                }
            }
            catch (Exception)
            { }
        }
	}


}
