/*
 * Connects the view-setting form's controls to the PMXDraw renderer held in m_pmxDraw. Checkbox,
 * text-box and color-swatch handlers write straight into renderer options and then call UpdateDraw
 * to repaint. GetViewSetting_CurState packs the renderer state into a ViewSettingData,
 * SaveViewSetting and LoadViewSetting move that record to and from XML files, and SetViewSetting
 * pushes a record back into the renderer before calling InitializeView to refresh the form. The
 * menu handlers chain these steps for load, save-as, overwrite-default and reset. Once a
 * ViewToolCtrl is attached, its buttons copy the form's checkbox states and are wired to handlers
 * so toggling a button drives the matching checkbox.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

using PMXDraw = PmxViewForm.PMXDraw;




namespace PmxViewForm
{
    partial class PmxViewSetting : Form, PEPlugin.View.IPEViewSettingConnector, PEPlugin.View.IPEBaseWindowConnector
    {
        #region UI
        /// <summary>
        /// Applies the axis checkbox to the renderer and mirrors the new state onto the tool-bar
        /// axis button, so both controls show the same value.
        /// </summary>
        private void chkEnableAxis_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // While m_initFlag is set the handler does nothing, so checkbox changes made in
                // code under that flag never reach the renderer and trigger no redraw.
                if (m_initFlag) return;

                m_pmxDraw.EnableAxis = chkEnableAxis.Checked;

                // ViewToolControl stays null until SetViewToolControl attaches one, so the form
                // works with no tool bar at all.
                if (ViewToolControl != null)
                {
                    ViewToolControl.TB_Axis.Checked = chkEnableAxis.Checked;
                }
                m_pmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The axis lines and the axis plane both get the same ZEnable value, the inverse of
        /// chkBackShowAxisPlane. GetViewSetting_CurState reads back only AxisPlane.ZEnable as
        /// BackShowGridAxis, and SetViewSetting writes that one flag to both objects, so keeping
        /// them equal lets a save and load round trip hold.
        /// </summary>
        private void chkEnableAxisZ_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) return;

                m_pmxDraw.Axis.ZEnable = !chkBackShowAxisPlane.Checked;
                m_pmxDraw.AxisPlane.ZEnable = !chkBackShowAxisPlane.Checked;
                m_pmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The grid size is applied only when Enter is pressed; other keys just edit the text.
        /// </summary>
        private void txtGridSize_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Enter)
                {
                    float x = m_pmxDraw.GridSize;
                    // On failure, TryParse writes 0 into x, so x is set back to the current size.
                    // For example, "abc" leaves GridSize unchanged but still redraws. Any number
                    // that parses, including zero or a negative one, is used as typed.
                    if (!float.TryParse(txtGridSize.Text, out x)) x = m_pmxDraw.GridSize;
                    m_pmxDraw.GridSize = x;
                    m_pmxDraw.UpdateDraw();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A right click on the label resets the grid size. It writes "5.0" into the box and calls
        /// the KeyDown handler with a fake Enter, so the reset takes the same parse-and-redraw path
        /// as typing. Any other mouse button does nothing.
        /// </summary>
        private void lblGridSize_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button != MouseButtons.Right) return;
                txtGridSize.Text = "5.0";
                KeyEventArgs e2 = new KeyEventArgs(Keys.Enter);
                this.txtGridSize_KeyDown(this, e2);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The picture box acts as a color swatch. The dialog starts at the swatch's current color,
        /// and only when ShowColorDialog returns true is the chosen color in c applied to both the
        /// swatch and the static-body color.
        /// </summary>
        private void pictBody_Click(object sender, EventArgs e)
        {
            try
            {
                Color c = new Color();
                if (ShowColorDialog(pictBody.BackColor, ref c))
                {
                    pictBody.BackColor = c;
                    m_pmxDraw.Option_Body.StaticBodyColor = c;
                    // Initialize runs after the color is assigned. SetViewSetting uses the same
                    // order, setting every body color first and then calling Initialize.
                    m_pmxDraw.Option_Body.Initialize();
                    m_pmxDraw.UpdateDraw();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same swatch pattern as the static-body color, but for the dynamic-body color. It also
        /// re-runs Option_Body.Initialize after the assignment.
        /// </summary>
        private void pictBody2_Click(object sender, EventArgs e)
        {
            try
            {
                Color c = new Color();
                if (ShowColorDialog(pictBody2.BackColor, ref c))
                {
                    pictBody2.BackColor = c;
                    m_pmxDraw.Option_Body.DynamicBodyColor = c;
                    m_pmxDraw.Option_Body.Initialize();
                    m_pmxDraw.UpdateDraw();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same swatch pattern, applied to the selected-body color.
        /// </summary>
        private void pictBodyS_Click(object sender, EventArgs e)
        {
            try
            {
                Color c = new Color();
                if (ShowColorDialog(pictBodyS.BackColor, ref c))
                {
                    pictBodyS.BackColor = c;
                    m_pmxDraw.Option_Body.SelectedColor = c;
                    m_pmxDraw.Option_Body.Initialize();
                    m_pmxDraw.UpdateDraw();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The joint color goes through Option_Joint.SetColor rather than a property, followed by
        /// Initialize, the same order SetViewSetting uses after setting BoxSize.
        /// </summary>
        private void pictJointS_Click(object sender, EventArgs e)
        {
            try
            {
                Color c = new Color();
                if (ShowColorDialog(pictJointS.BackColor, ref c))
                {
                    pictJointS.BackColor = c;
                    m_pmxDraw.Option_Joint.SetColor(c);
                    m_pmxDraw.Option_Joint.Initialize();
                    m_pmxDraw.UpdateDraw();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the selected-face color from two controls: RGB from the pictFaceS swatch and
        /// alpha from the txtFaceS_Alpha text, read as a fraction from 0 to 1.
        /// </summary>
        private void SetFaceSColor()
        {
            float a = 1;
            // A failed parse would leave a at 0, fully transparent, so unreadable text falls back
            // to 1, which is opaque.
            if (!float.TryParse(txtFaceS_Alpha.Text, out a)) a = 1;
            // The fraction is scaled to a byte and clamped. For example, "0.92" gives 234.6,
            // truncated to 234; "1.5" gives 382, clamped to 255; "-0.2" gives -51, clamped to 0.
            int a2 = (int)(a * 255); a2 = (a2 < 0) ? 0 : a2; a2 = (a2 > 255) ? 255 : a2;
            // Color.FromArgb(alpha, color) keeps the swatch's red, green and blue and replaces
            // only its alpha.
            m_pmxDraw.Option_SelectedFace.FaceColor = Color.FromArgb(a2, pictFaceS.BackColor);
        }

        /// <summary>
        /// After a new swatch color is picked, SetFaceSColor reapplies the alpha from the text box,
        /// so the face color's alpha always comes from that box and not from the dialog.
        /// </summary>
        private void pictFaceS_Click(object sender, EventArgs e)
        {
            try
            {
                Color c = new Color();
                if (ShowColorDialog(pictFaceS.BackColor, ref c))
                {
                    pictFaceS.BackColor = c;
                    SetFaceSColor();
                    m_pmxDraw.UpdateDraw();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The alpha text takes effect only on Enter, which rebuilds the face color from the
        /// current swatch and redraws.
        /// </summary>
        private void txtFaceS_Alpha_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Enter)
                {
                    SetFaceSColor();
                    m_pmxDraw.UpdateDraw();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A right click on the alpha label resets the alpha to "0.92", which becomes 234 of 255.
        /// It goes through the Enter handler so the clamping and redraw run as usual.
        /// </summary>
        private void lblFaceS_Alpha_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button != MouseButtons.Right) return;
                txtFaceS_Alpha.Text = "0.92";
                KeyEventArgs e2 = new KeyEventArgs(Keys.Enter);
                this.txtFaceS_Alpha_KeyDown(this, e2);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The wire color is stored on the model as a SlimDX Color4 through an explicit conversion.
        /// GetViewSetting_CurState turns it back into ARGB with ToColor().ToArgb().
        /// </summary>
        private void pictWire_Click(object sender, EventArgs e)
        {
            try
            {
                Color c = new Color();
                if (ShowColorDialog(pictWire.BackColor, ref c))
                {
                    pictWire.BackColor = c;
                    m_pmxDraw.PmxModel.NonMaterialColor = (SlimDX.Color4)c;
                    m_pmxDraw.UpdateDraw();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// EnableShadow works as a master switch that stays on while either self or floor shadow is
        /// shown. Checking this box forces the switch on. Unchecking it clears the switch only if
        /// floor shadow is also off. For example, with floor shadow on, unchecking self shadow
        /// leaves EnableShadow true.
        /// </summary>
        private void chkSelfShadow_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) return;

                if (chkSelfShadow.Checked)
                {
                    m_pmxDraw.PmxModel.EnableShadow = true;
                    m_pmxDraw.PmxModel.ShowSelfShadow = true;
                }
                else
                {
                    m_pmxDraw.PmxModel.ShowSelfShadow = false;
                    // ShowSelfShadow has just been cleared, so this test passes only when floor
                    // shadow is off too.
                    if (!m_pmxDraw.PmxModel.ShowSelfShadow && !m_pmxDraw.PmxModel.ShowFloorShadow)
                    {
                        m_pmxDraw.PmxModel.EnableShadow = false;
                    }
                }

                if (ViewToolControl != null)
                {
                    ViewToolControl.TB_SelfShadow.Checked = chkSelfShadow.Checked;
                }
                m_pmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Mirror of the self-shadow handler: checking forces EnableShadow on, and unchecking
        /// clears it only when self shadow is also off.
        /// </summary>
        private void chkFloorShadow_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) return;

                if (chkFloorShadow.Checked)
                {
                    m_pmxDraw.PmxModel.EnableShadow = true;
                    m_pmxDraw.PmxModel.ShowFloorShadow = true;
                }
                else
                {
                    m_pmxDraw.PmxModel.ShowFloorShadow = false;
                    if (!m_pmxDraw.PmxModel.ShowSelfShadow && !m_pmxDraw.PmxModel.ShowFloorShadow)
                    {
                        m_pmxDraw.PmxModel.EnableShadow = false;
                    }
                }

                if (ViewToolControl != null)
                {
                    ViewToolControl.TB_FloorShadow.Checked = chkFloorShadow.Checked;
                }
                m_pmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Toggles the shadow-setting window. RefParameter runs before the visibility flips, on
        /// both show and hide, so the window holds current values whenever it appears.
        /// </summary>
        private void btnSelfShadow_Click(object sender, EventArgs e)
        {
            try
            {
                this.ShadowSettingView.RefParameter();
                this.ShadowSettingView.Visible = !this.ShadowSettingView.Visible;
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Setting
        /// <summary>
        /// Takes a snapshot of the renderer for saving. Colors are stored as packed ARGB ints,
        /// which SetViewSetting turns back with Color.FromArgb. Enums are stored as their int
        /// values.
        /// </summary>
        private ViewSettingData GetViewSetting_CurState()
        {
            // Camera values come from PrimaryCC only, while SetViewSetting writes them to every
            // camera. PerseChangeZFar is read from the chkPerseZSizeChange checkbox, not from the
            // renderer, and BackShowGridAxis is the inverse of AxisPlane.ZEnable.
            ViewSettingData data = new ViewSettingData
            {
                BackColor = m_pmxDraw.Manager.BackColor.ToArgb(),
                AmbientColor = m_pmxDraw.Manager.Ambient.ToArgb(),

                LightColor = m_pmxDraw.Manager.GetLightColor().ToArgb(),
                LightDirX = m_pmxDraw.Manager.Light.Direction.X,
                LightDirY = m_pmxDraw.Manager.Light.Direction.Y,
                LightDirZ = m_pmxDraw.Manager.Light.Direction.Z,
                
                ShowBone = m_pmxDraw.Option_Bone.Enable,
                ShowVertex = m_pmxDraw.Option_VertexEf.EnableVertex,
                ShowVertexS = m_pmxDraw.Option_VertexEf.EnableSelectedVertex,
                ShowNormal = m_pmxDraw.Option_VertexEf.EnableNormal,
                ShowNormalS = m_pmxDraw.Option_VertexEf.EnableSelectedNormal,
                ShowBoneUV = m_pmxDraw.Option_Bone.ShowUnVisibleBone,
                ShowFaceS = m_pmxDraw.Option_SelectedFace.Enable,
                ShowBody = m_pmxDraw.Option_Body.Enable,
                ShowSolidBody = m_pmxDraw.Option_Body.EnableSolid,
                ShowJoint = m_pmxDraw.Option_Joint.Enable,
                WeightMapEnable = m_pmxDraw.Option_VertexEf.EnableBoneWeight,
                WeightMapVertex = m_pmxDraw.EnableWeightOnly,
                WeightMapOutColor = m_pmxDraw.Option_VertexEf.WeightColorNone.ToArgb(),
                WeightMapColorHigh = m_pmxDraw.Option_VertexEf.WeightColorHigh.ToArgb(),
                WeightMapColorLow = m_pmxDraw.Option_VertexEf.WeightColorLow.ToArgb(),
                


                FrontVertex = m_pmxDraw.Option_VertexEf.VertexCulling,
                FrontVertexOnFace = m_pmxDraw.Option_VertexEf.FaceBaseCulling,
                
                ViewSize = m_pmxDraw.ModelScale,
                ViewY = m_pmxDraw.PrimaryCC.Camera.FOV,
                ZNear = m_pmxDraw.PrimaryCC.Camera.ZNearPlane,
                ZFar = m_pmxDraw.PrimaryCC.Camera.ZFarPlane,

                PerseOff = m_pmxDraw.PrimaryCC.Camera.OrthoProjection,
                PerseChangeZFar = chkPerseZSizeChange.Checked,
                SelfShadow = m_pmxDraw.PmxModel.ShowSelfShadow,
                FloorShadow = m_pmxDraw.PmxModel.ShowFloorShadow,
                

                MultiSamples = m_pmxDraw.Manager.PresentParameters.Multisample,
                MaterialType = (int)m_pmxDraw.ColorType,
                ShowState = (int)m_pmxDraw.ShowState,
                WirePlus = m_pmxDraw.ShowWirePlus,
                UVTex = m_pmxDraw.PmxModel.UVTex,
                UVAObject = m_pmxDraw.PmxModel.UVAObject,
                UVAWFix1 = m_pmxDraw.PmxModel.UVAWFix1,


                ShowAxis = m_pmxDraw.EnableAxis,
                BackShowGridAxis = !m_pmxDraw.AxisPlane.ZEnable,
                GridSize = m_pmxDraw.GridSize,

                PointSize = m_pmxDraw.Option_VertexEf.PointSize,
                PointColor = m_pmxDraw.Option_VertexEf.VertexColor.ToArgb(),
                PointSColor = m_pmxDraw.Option_VertexEf.SelectedVertexColor.ToArgb(),
                NormalLength = m_pmxDraw.Option_VertexEf.NormalLength,
                NormalColor = m_pmxDraw.Option_VertexEf.NormalColor.ToArgb(),
                NormalSColor = m_pmxDraw.Option_VertexEf.SelectedNormalColor.ToArgb(),
                FaceSColor = m_pmxDraw.Option_SelectedFace.FaceColor.ToArgb(),
                BodyColor = m_pmxDraw.Option_Body.StaticBodyColor.ToArgb(),
                Body2Color = m_pmxDraw.Option_Body.DynamicBodyColor.ToArgb(),
                Body3Color = m_pmxDraw.Option_Body.DynamicWithBodyColor.ToArgb(),
                BodySColor = m_pmxDraw.Option_Body.SelectedColor.ToArgb(),
                BodyAxisSize = m_pmxDraw.Option_Body.AxisLength,
                JointSColor = m_pmxDraw.Option_Joint.SelectedColor.ToArgb(),
                JointSize = m_pmxDraw.Option_Joint.BoxSize,
                WireColor = m_pmxDraw.PmxModel.NonMaterialColor.ToColor().ToArgb(),

                ToonMode = (int)m_pmxDraw.PmxModel.ToonMode,
                Sphere = m_pmxDraw.PmxModel.EnableSphere,

                EdgeEnable = m_pmxDraw.PmxModel.EnableEdge,
                EdgeSize = m_pmxDraw.PmxModel.EdgeValue,
                
            };

            return data;
        }

        /// <summary>
        /// Pushes a whole settings record into the renderer, then refreshes the form's controls
        /// from it. MenuItem_Load_Click and MenuItem_Init_Click both call UpdateDraw after this
        /// returns.
        /// </summary>
        private void SetViewSetting(ViewSettingData data)
        {
            m_pmxDraw.Manager.BackColor = Color.FromArgb(data.BackColor);
            m_pmxDraw.Manager.Ambient = Color.FromArgb(data.AmbientColor);

            // The light color is wrapped in a SlimDX Color4 and the direction in a Vector3 before
            // reaching the manager's setters. These are the same three components that
            // GetViewSetting_CurState reads from Light.Direction.
            m_pmxDraw.Manager.SetLightColor(new SlimDX.Color4(Color.FromArgb(data.LightColor)));
            m_pmxDraw.Manager.SetLightDirection(new SlimDX.Vector3(data.LightDirX, data.LightDirY, data.LightDirZ));

            m_pmxDraw.Option_Bone.Enable = data.ShowBone;
            m_pmxDraw.Option_VertexEf.EnableVertex = data.ShowVertex;
            m_pmxDraw.Option_VertexEf.EnableSelectedVertex = data.ShowVertexS;
            m_pmxDraw.Option_VertexEf.EnableNormal = data.ShowNormal;
            m_pmxDraw.Option_VertexEf.EnableSelectedNormal = data.ShowNormalS;
            m_pmxDraw.Option_Bone.ShowUnVisibleBone = data.ShowBoneUV;
            m_pmxDraw.Option_SelectedFace.Enable = data.ShowFaceS;
            m_pmxDraw.Option_Body.Enable = data.ShowBody;
            m_pmxDraw.Option_Body.EnableSolid = data.ShowSolidBody;
            m_pmxDraw.Option_Joint.Enable = data.ShowJoint;

            m_pmxDraw.Option_VertexEf.EnableBoneWeight = data.WeightMapEnable;
            m_pmxDraw.EnableWeightOnly = data.WeightMapVertex;
            m_pmxDraw.Option_VertexEf.WeightColorNone = Color.FromArgb(data.WeightMapOutColor);
            m_pmxDraw.Option_VertexEf.WeightColorHigh = Color.FromArgb(data.WeightMapColorHigh);
            m_pmxDraw.Option_VertexEf.WeightColorLow = Color.FromArgb(data.WeightMapColorLow);
            
            
            m_pmxDraw.Option_VertexEf.VertexCulling = data.FrontVertex;
            // SetFroceUpdateToPosManager is called right after VertexCulling changes and before
            // FaceBaseCulling is assigned.
            m_pmxDraw.SetFroceUpdateToPosManager();

            m_pmxDraw.Option_VertexEf.FaceBaseCulling = data.FrontVertexOnFace;

      
            // Only the primary camera's projection mode is set here; the checkboxes are updated by
            // InitializeView at the end. Until then chkPerseOff still shows the previous mode,
            // which the test below relies on.
            m_pmxDraw.PrimaryCC.Camera.OrthoProjection = data.PerseOff;
            this.chkPerseZSizeChange.Checked = data.PerseChangeZFar;
            if (data.PerseOff == true && data.PerseChangeZFar == true && !this.chkPerseOff.Checked)
            {
                // Switching into orthographic mode with the Z-size option on, the far plane is
                // scaled by PerseZSizeChangeCf before it goes to the cameras; InitializeView then
                // checks chkPerseOff, whose handler scales it back by 0.01. Already orthographic,
                // no handler runs and the stored far plane is used as it is. This writes into the
                // passed-in data object, so the caller's instance holds the scaled value afterwards.
                data.ZFar *= PerseZSizeChangeCf;
            }
            // Every camera in CameraPara gets the same field of view and near and far planes. For
            // example, a record with ViewY 30, ZNear 1 and ZFar 1000 sets all cameras to those
            // values.
            for (int i = 0; i < m_pmxDraw.CameraPara.Length; i++)
            {
                m_pmxDraw.CameraPara[i].CC.Camera.SetProjection(data.ViewY, data.ZNear, data.ZFar);
            }

            int devID;
            // The stored multisample setting is applied only if the device check accepts it.
            // Otherwise the current setting stays, and devID is not used.
            if (m_pmxDraw.Manager.CheckDeviceMultiSamples(data.MultiSamples, out devID))
            {
                m_pmxDraw.Manager.SetMultiSample(data.MultiSamples);
            }

            // A stored int is cast to an enum with no range check, so any value passes the cast.
            // The material color type goes through ChangeColorType rather than a plain property
            // set.
            m_pmxDraw.ChangeColorType((PmxEditor.PmxModel.MaterialColorType)data.MaterialType);
            m_pmxDraw.ShowState = (PMXDraw.ShowStateType)data.ShowState;
            m_pmxDraw.ShowWirePlus = data.WirePlus;
            // This runs after ShowWirePlus has been assigned from the record, so a stored
            // SolidWire state overrides data.WirePlus and becomes Solid with wire plus on.
            if (m_pmxDraw.ShowState == PMXDraw.ShowStateType.SolidWire)
            {
                // 互換　バージョンが古いと、この設定がある
                m_pmxDraw.ShowState = PMXDraw.ShowStateType.Solid;
                m_pmxDraw.ShowWirePlus = true;
            }
            m_pmxDraw.PmxModel.UVTex = data.UVTex;
            m_pmxDraw.PmxModel.UVAObject = data.UVAObject;
            m_pmxDraw.PmxModel.UVAWFix1 = data.UVAWFix1;
            m_pmxDraw.EnableAxis = data.ShowAxis;
            // A single stored flag drives both the axis plane and the axis, keeping them in step
            // as chkEnableAxisZ_CheckedChanged does.
            m_pmxDraw.AxisPlane.ZEnable = !data.BackShowGridAxis;
            m_pmxDraw.Axis.ZEnable = !data.BackShowGridAxis;
            m_pmxDraw.GridSize = data.GridSize;

            m_pmxDraw.Option_VertexEf.PointSize = data.PointSize;
            m_pmxDraw.Option_VertexEf.VertexColor = Color.FromArgb(data.PointColor);
            m_pmxDraw.Option_VertexEf.SelectedVertexColor = Color.FromArgb(data.PointSColor);
            m_pmxDraw.Option_VertexEf.NormalLength = data.NormalLength;
            m_pmxDraw.Option_VertexEf.NormalColor = Color.FromArgb(data.NormalColor);
            m_pmxDraw.Option_VertexEf.SelectedNormalColor = Color.FromArgb(data.NormalSColor);
            m_pmxDraw.Option_SelectedFace.FaceColor = Color.FromArgb(data.FaceSColor);
            m_pmxDraw.Option_Body.StaticBodyColor = Color.FromArgb(data.BodyColor);
            m_pmxDraw.Option_Body.DynamicBodyColor = Color.FromArgb(data.Body2Color);
            m_pmxDraw.Option_Body.DynamicWithBodyColor = Color.FromArgb(data.Body3Color);
            m_pmxDraw.Option_Body.SelectedColor = Color.FromArgb(data.BodySColor);
            // Initialize runs once, after all four body colors are set. AxisLength is assigned
            // after Initialize.
            m_pmxDraw.Option_Body.Initialize();
            m_pmxDraw.Option_Body.AxisLength = data.BodyAxisSize;
            m_pmxDraw.Option_Joint.BoxSize = data.JointSize;
            m_pmxDraw.Option_Joint.Initialize();
            m_pmxDraw.PmxModel.NonMaterialColor = (SlimDX.Color4)Color.FromArgb(data.WireColor);
            m_pmxDraw.PmxModel.ToonMode = (PmxEditor.PmxModelEf.ToonModeType)data.ToonMode;
            m_pmxDraw.PmxModel.EnableSphere = data.Sphere;

            m_pmxDraw.PmxModel.EnableEdge = data.EdgeEnable;
            m_pmxDraw.PmxModel.EdgeValue = data.EdgeSize;
            
            // EnableShadow is only raised here, never lowered. When both stored flags are false,
            // EnableShadow keeps whatever value it had before.
            if (data.SelfShadow || data.FloorShadow)
            {
                m_pmxDraw.PmxModel.EnableShadow = true;
            }
            m_pmxDraw.PmxModel.ShowSelfShadow = data.SelfShadow;
            m_pmxDraw.PmxModel.ShowFloorShadow = data.FloorShadow;

            // InitializeView runs last, so the form's controls are refreshed only after the
            // renderer holds the full record.
            this.InitializeView();
        }

        /// <summary>
        /// Serializes the record to XML at path. FileMode.Create replaces any existing file.
        /// ViewSettingFolder is created if missing, whatever folder path points to.
        /// </summary>
        private void SaveViewSetting(string path, ViewSettingData data)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ViewSettingData));
            string dir = PmxEditor.CommonPath.ViewSettingFolder;
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            using(FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                serializer.Serialize(fs, data);
                fs.Close();
            }
        }

        /// <summary>
        /// Returns null when no file exists at path. A file that exists but does not deserialize
        /// lets XmlSerializer's exception pass to the caller.
        /// </summary>
        private ViewSettingData LoadViewSetting(string path)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ViewSettingData));
            if (!File.Exists(path))
            {
                return null;
            }
            ViewSettingData data = null;
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                data = (ViewSettingData)serializer.Deserialize(fs);
                fs.Close();
            }
            return data;
        }

        #endregion


        #region 表示・表示状態メニュー
        /// <summary>
        /// The file dialog opens on the default settings file and in its folder. Any failure while
        /// loading or applying, including a missing file, shows the single load-failed message.
        /// </summary>
        private void MenuItem_Load_Click(object sender, EventArgs e)
        {
            try
            {
                using (OpenFileDialog of = new OpenFileDialog())
                {
                    of.FileName = this.ViewSetting_DefaultFilePath;
                    of.Filter = VDT_DialogFilter;
                    of.InitialDirectory = Path.GetDirectoryName(of.FileName);
                    if (of.ShowDialog(this) == DialogResult.OK)
                    {
                        var data = this.LoadViewSetting(of.FileName);
                        // A null result from LoadViewSetting is turned into an exception so it
                        // reaches the same catch block, and the same message, as a parse error.
                        if (data == null) throw new Exception("");

                        this.SetViewSetting(data);
                        m_pmxDraw.UpdateDraw();
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show("読み込みに失敗しました.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// The save dialog starts in the default file's folder with no file name preset.
        /// AddExtension appends the filter's extension when the user types none. Errors are caught
        /// and discarded without a message.
        /// </summary>
        private void MenuItem_SaveAs_Click(object sender, EventArgs e)
        {
            try
            {
                using (SaveFileDialog sf = new SaveFileDialog())
                {
                    sf.InitialDirectory = Path.GetDirectoryName(ViewSetting_DefaultFilePath);
                    sf.Filter = VDT_DialogFilter;
                    sf.AddExtension = true;
                    if (sf.ShowDialog(this) == DialogResult.OK)
                    {
                        this.SaveViewSetting(sf.FileName,this.GetViewSetting_CurState());
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// After a Yes confirmation, the current state overwrites the default settings file. Any
        /// other answer leaves the file untouched.
        /// </summary>
        private void MenuItem_Save_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult dr = MessageBox.Show("標準設定へ上書きします.よろしいですか？",
                                "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dr != DialogResult.Yes) return;

                this.SaveViewSetting(ViewSetting_DefaultFilePath, GetViewSetting_CurState());
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// After confirmation, a freshly constructed ViewSettingData, with whatever defaults its
        /// initializers give, goes through SetViewSetting, the same path as loading a file.
        /// </summary>
        private void MenuItem_Init_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult dr = MessageBox.Show("表示設定を初期化します.よろしいですか？",
                                "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dr != DialogResult.Yes) return;

                SetViewSetting(new ViewSettingData());
                m_pmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region ViewToolControl

        /// <summary>
        /// The field is assigned first because both helpers dereference it. States are copied
        /// before the handlers are wired, so the copying raises no tool-bar handlers. Each call
        /// adds another set of handlers to the buttons.
        /// </summary>
        public void SetViewToolControl(PmxEditor.ViewToolCtrl vtCtrl)
        {
            this.ViewToolControl = vtCtrl;
            this.InitializeViewTool();
            this.SetViewToolEvent();
        }

        /// <summary>
        /// One-way copy from the form's checkboxes and radio buttons to the tool-bar buttons, used
        /// to line the tool bar up with the form at attach time.
        /// </summary>
        private void InitializeViewTool()
        {
            ViewToolControl.TB_Bone.Checked = chkEnableBone.Checked;
            ViewToolControl.TB_Vertex.Checked = chkEnableVertex.Checked;
            ViewToolControl.TB_VertexS.Checked = chkEnableVertexS.Checked;
            ViewToolControl.TB_FaceS.Checked = chkEnableFaceS.Checked;
            ViewToolControl.TB_Normal.Checked = chkEnableNormal.Checked;
            ViewToolControl.TB_NormalS.Checked = chkEnableNormalS.Checked;
            ViewToolControl.TB_Body.Checked = chkEnableBody.Checked;
            ViewToolControl.TB_SolidBody.Checked = chkEnableSolidBody.Checked;
            ViewToolControl.TB_Joint.Checked = chkEnableJoint.Checked;
            ViewToolControl.TB_FrontVertex.Checked = chkFrontVertex.Checked;
            ViewToolControl.TB_Weight.Checked = chkEnableBoneWeight.Checked;
            ViewToolControl.TB_WeightOnly.Checked = chkBoneWeight_Only.Checked;
            ViewToolControl.TB_ColorType.Checked = chkColorType.Checked;
            ViewToolControl.TB_Edge.Checked = chkEdge.Checked;
            ViewToolControl.TB_Axis.Checked = chkEnableAxis.Checked;
            ViewToolControl.TB_Mode1_Solid.Checked = rdShowMode_Solid.Checked;
            ViewToolControl.TB_Mode2_Flat.Checked = rdShowMode_Flat.Checked;
            ViewToolControl.TB_Mode3_Wire.Checked = rdShowMode_Wire.Checked;
            ViewToolControl.TB_Mode4_EdgeWire.Checked = rdShowMode_EdgeWire.Checked;
            ViewToolControl.TB_Mode6_Weight.Checked = rdShowMode_Weight.Checked;
            ViewToolControl.TB_Mode7_UV.Checked = rdShowMode_UV.Checked;
            ViewToolControl.TB_PerseOff.Checked = chkPerseOff.Checked;
            ViewToolControl.TB_SelfShadow.Checked = chkSelfShadow.Checked;
            ViewToolControl.TB_FloorShadow.Checked = chkFloorShadow.Checked;
        }

        /// <summary>
        /// Toggle-style buttons are wired through CheckedChanged and mode buttons through Click.
        /// The handlers act on the form's controls, not on the renderer directly.
        /// </summary>
        private void SetViewToolEvent()
        {
            ViewToolControl.TB_Bone.CheckedChanged += new EventHandler(this.TB_Bone_CheckedChanged);
            ViewToolControl.TB_Vertex.CheckedChanged += new EventHandler(this.TB_Vertex_CheckedChanged);
            ViewToolControl.TB_VertexS.CheckedChanged += new EventHandler(this.TB_VertexS_CheckedChanged);
            ViewToolControl.TB_BoneI.CheckedChanged += new EventHandler(this.TB_BoneI_CheckedChanged);
            ViewToolControl.TB_FaceS.CheckedChanged += new EventHandler(this.TB_FaceS_CheckedChanged);
            ViewToolControl.TB_Normal.CheckedChanged += new EventHandler(this.TB_Normal_CheckedChanged);
            ViewToolControl.TB_NormalS.CheckedChanged += new EventHandler(this.TB_NormalS_CheckedChanged);
            ViewToolControl.TB_Body.CheckedChanged += new EventHandler(this.TB_Body_CheckedChanged);
            ViewToolControl.TB_SolidBody.CheckedChanged += new EventHandler(this.TB_SolidBody_CheckedChanged);
            ViewToolControl.TB_Joint.CheckedChanged += new EventHandler(this.TB_Joint_CheckedChanged);
            ViewToolControl.TB_FrontVertex.CheckedChanged += new EventHandler(this.TB_FrontVertex_CheckedChanged);
            ViewToolControl.TB_Weight.CheckedChanged += new EventHandler(this.TB_Weight_CheckedChanged);
            ViewToolControl.TB_WeightOnly.CheckedChanged += new EventHandler(this.TB_WeightOnly_CheckedChanged);
            ViewToolControl.TB_ColorType.CheckedChanged += new EventHandler(this.TB_ColorType_CheckedChanged);
            ViewToolControl.TB_Edge.CheckedChanged += new EventHandler(this.TB_Edge_CheckedChanged);
            ViewToolControl.TB_Axis.CheckedChanged += new EventHandler(this.TB_Axis_CheckedChanged);
            ViewToolControl.TB_Mode1_Solid.Click += new EventHandler(this.TB_Mode1_Solid_Click);
            ViewToolControl.TB_Mode2_Flat.Click += new EventHandler(this.TB_Mode2_Flat_Click);
            ViewToolControl.TB_Mode3_Wire.Click += new EventHandler(this.TB_Mode3_Wire_Click);
            ViewToolControl.TB_Mode4_EdgeWire.Click += new EventHandler(this.TB_Mode4_EdgeWire_Click);
            ViewToolControl.TB_WirePlus.CheckedChanged += new EventHandler(this.TB_WirePlus_CheckedChanged);
            ViewToolControl.TB_Mode6_Weight.Click += new EventHandler(this.TB_Mode6_Weight_Click);
            ViewToolControl.TB_Mode6b_WeightType.Click += new EventHandler(this.TB_Mode6b_WeightType_Click);
            ViewToolControl.TB_Mode6c_WeightBone.Click += new EventHandler(this.TB_Mode6c_WeightBone_Click);
            ViewToolControl.TB_Mode7_UV.Click += new EventHandler(this.TB_Mode7_UV_Click);
            ViewToolControl.TB_Mode9_UVTex.Click += new EventHandler(this.TB_Mode9_UVTex_CheckedChanged);
            ViewToolControl.TB_Mode8_UVA1.Click += new EventHandler(this.TB_Mode8_UVA1_Click);
            ViewToolControl.TB_Mode8_UVA2.Click += new EventHandler(this.TB_Mode8_UVA2_Click);
            ViewToolControl.TB_Mode8_UVA3.Click += new EventHandler(this.TB_Mode8_UVA3_Click);
            ViewToolControl.TB_Mode8_UVA4.Click += new EventHandler(this.TB_Mode8_UVA4_Click);
            ViewToolControl.TB_Mode8_UVA_FixW1.CheckedChanged += new EventHandler(this.TB_Mode8_UVA_FixW1_CheckedChanged);
            ViewToolControl.TB_SelfShadow.CheckedChanged += new EventHandler(this.TB_SelfShadow_CheckedChanged);
            ViewToolControl.TB_FloorShadow.CheckedChanged += new EventHandler(this.TB_FloorShadow_CheckedChanged);
            ViewToolControl.TB_PerseOff.CheckedChanged += new EventHandler(this.TB_PerseOff_CheckedChanged);
        }

        




        // ここからViewToolControl操作関連

        private void TB_Bone_CheckedChanged(object sender, EventArgs e)
        {
            // Only the form checkbox is set here. Whatever that checkbox's CheckedChanged handler
            // does then runs as if the user had clicked it, so the tool bar shares one path with
            // the form.
            try
            {
                // The inequality test means the checkbox is written only when the two disagree, so
                // a change that started from the checkbox side ends here without writing again.
                if (this.chkEnableBone.Checked != ViewToolControl.TB_Bone.Checked)
                    this.chkEnableBone.Checked = ViewToolControl.TB_Bone.Checked;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same pattern: the tool-bar vertex button drives chkEnableVertex only when they differ.
        /// </summary>
        private void TB_Vertex_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.chkEnableVertex.Checked != ViewToolControl.TB_Vertex.Checked)
                    this.chkEnableVertex.Checked = ViewToolControl.TB_Vertex.Checked;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same pattern for the selected-vertex button and chkEnableVertexS.
        /// </summary>
        private void TB_VertexS_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.chkEnableVertexS.Checked != ViewToolControl.TB_VertexS.Checked)
                    this.chkEnableVertexS.Checked = ViewToolControl.TB_VertexS.Checked;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// TB_BoneI drives chkEnableUVBone, again writing only when the two states differ.
        /// </summary>
        private void TB_BoneI_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.chkEnableUVBone.Checked != ViewToolControl.TB_BoneI.Checked)
                    this.chkEnableUVBone.Checked = ViewToolControl.TB_BoneI.Checked;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same pattern for the selected-face button and chkEnableFaceS.
        /// </summary>
        private void TB_FaceS_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.chkEnableFaceS.Checked != ViewToolControl.TB_FaceS.Checked)
                    this.chkEnableFaceS.Checked = ViewToolControl.TB_FaceS.Checked;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same pattern for the normal button and chkEnableNormal.
        /// </summary>
        private void TB_Normal_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.chkEnableNormal.Checked != ViewToolControl.TB_Normal.Checked)
                    this.chkEnableNormal.Checked = ViewToolControl.TB_Normal.Checked;
            }
            catch (Exception)
            {
            }
        }

        #endregion
    }
}
