/*
 * Keeps a settings form in step with a PMXDraw renderer: it copies the renderer's light, camera,
 * display mode and overlay options into WinForms controls, and pushes the user's edits back before
 * asking the renderer to redraw. Initialize must run first, because it stores the renderer and
 * hooks its events; later device initialization probes multisample support, refreshes every
 * control and then records the original light. The shared m_initFlag marks programmatic control
 * updates, so change handlers that test it skip writing values back to the renderer. Light
 * direction moves between the float vector, the integer trackbars and the text boxes through a
 * factor of 100.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using PmxLib;
using SDXLib;
using MMEEffectClass;
using PEPlugin;
using PEPlugin.Pmx;
using PmxEditor;
using PEPlugin.View;

namespace PmxViewForm
{
    /// <summary>
    /// フォームクラス
    /// </summary>
    partial class PmxViewSetting : Form, IPEViewSettingConnector, IPEBaseWindowConnector
    {
        /// <summary>
        /// Scale between a light direction component and its trackbar's integer value: a component
        /// of 0.35 becomes trackbar value 35, and 35 / 100 gives back 0.35.
        /// </summary>
        public const float PerseZSizeChangeCf = 100f;

        /// <summary>
        /// Created in the constructor with this form as its argument.
        /// </summary>
        public FormCloseHide CloseHide { get; private set; }

        /// <summary>
        /// Renderer whose settings this form shows; assigned by Initialize, and nearly every
        /// handler below dereferences it, so Initialize must run before any of them fire.
        /// </summary>
        private PMXDraw m_pmxDraw;

        /// <summary>
        /// Light direction recorded by SetOriginalState after device initialization;
        /// btnLightReset_Click restores it. Until then it holds the default Vector3.
        /// </summary>
        private Vector3 m_orgDirect;

        /// <summary>
        /// Light diffuse color recorded with m_orgDirect; the default Color until the device has
        /// been initialized.
        /// </summary>
        private Color m_orgColor;

        /// <summary>
        /// Exposes the snapshot taken in SetOriginalState, not the current light color.
        /// </summary>
        public Color InitialLightColor { get { return m_orgColor; } }

        /// <summary>
        /// File name only; ViewSetting_DefaultFilePath joins it with the settings folder.
        /// </summary>
        public string ViewSetting_DefaultFileName = "_def.vdt";

        /// <summary>
        /// File dialog filter made of description and pattern pairs separated by '|'.
        /// </summary>
        public string VDT_DialogFilter = "表示設定ファイル (*.vdt)|*.vdt|すべてのファイル (*.*)|*.*";

        public string ViewSetting_DefaultFilePath
        {
            // Built by plain concatenation with a backslash, so the file name must not start with
            // a separator.
            get { return CommonPath.ViewSettingFolder  + @"\" + ViewSetting_DefaultFileName; }
        }

        /// <summary>
        /// Optional tool control; InitializeView calls InitializeViewTool only when this is
        /// non-null.
        /// </summary>
        public ViewToolCtrl ViewToolControl { get; private set; }

        private PMXDraw.ShowStateType m_preShowState;

        /// <summary>
        /// Guard raised while the code itself writes control values; the light direction trackbar
        /// handlers return at once while it is true, so programmatic updates do not loop back into
        /// the renderer.
        /// </summary>
        private bool m_initFlag;

        private bool m_edgeEventFlag;

        /// <summary>
        /// Multisample types in the same order as the cmbMultiSamples items, so a combo index maps
        /// straight to a type; entry 0 is MultisampleType.None, matching the "無効" item. Null until
        /// InitializeMultiSample runs.
        /// </summary>
        private MultisampleType[] m_multiTypes;

        private ShadowSetting m_shadowSetting;
        /// <summary>
        /// Lazily creates the shadow settings window on first access, owned by this form. The model
        /// is handed over only at creation, so a later model change in m_pmxDraw is not passed on
        /// here. Each ValueChanged redraws, with any exception discarded.
        /// </summary>
        public ShadowSetting ShadowSettingView
        {
            get
            {
                if (m_shadowSetting == null)
                {
                    m_shadowSetting = new ShadowSetting();
                    m_shadowSetting.Owner = this;
                    m_shadowSetting.SetPmxModel(m_pmxDraw.PmxModel);
                    m_shadowSetting.ValueChanged += (sender, e) =>
                    {
                        try
                        {
                            m_pmxDraw.UpdateDraw();
                        }
                        catch (Exception)
                        { 
                        }
                    };
                }

                return m_shadowSetting;
            }
        }

        /// <summary>
        /// Passes straight through to the Enabled state of chkLight.
        /// </summary>
        public bool LightUImEnable
        {
            get { return chkLight.Enabled; }
            set { chkLight.Enabled = value; }
        }

        public PmxViewSetting()
        {
            this.InitializeComponent();

            // FormCloseHide is built after InitializeComponent, so the form's controls already
            // exist when it receives the form.
            this.CloseHide = new FormCloseHide(this);
        }

        /// <summary>
        /// Wires this form to the renderer. Each call adds another set of handlers, and the two
        /// lambdas below cannot be removed later, so call it once for each renderer.
        /// </summary>
        public void Initialize(PMXDraw pmxDraw)
        {
            m_pmxDraw = pmxDraw;

            pmxDraw.InitializedDevice += Event_InitializedDevice;
            pmxDraw.RegisteredEvent += Event_RegisteredEvent;
            pmxDraw.UnRegisteredEvent += Event_UnRegisteredEvent;

            // A display mode change reloads every control, not only the mode radio buttons; errors
            // are discarded so a partly loaded form does not disturb the renderer.
            m_pmxDraw.ShowStateChanged += (sender, e) =>
            {
                try
                {
                    this.InitializeView();
                }
                catch (Exception)
                { 
                }
            };

            // Uses the default initFlag of true, so the trackbars follow an outside change of the
            // light direction without writing it back.
            m_pmxDraw.LightDirectionChanged += (sender, e) =>
            {
                try
                {
                    this.UpdateCtrl_LightDir();
                }
                catch (Exception)
                { 
                }
            };
        }

        /// <summary>
        /// Registration and unregistration of the renderer switch the subscriptions to the overlay
        /// option events on and off.
        /// </summary>
        private void Event_RegisteredEvent(object sender, EventArgs e)
        {
            try
            {
                this.SetOptionEnableEvent(true);
            }
            catch (Exception)
            { 
            }
        }

        private void Event_UnRegisteredEvent(object sender, EventArgs e)
        {
            try
            {
                this.SetOptionEnableEvent(false);
            }
            catch (Exception)
            { 
            }
        }

        /// <summary>
        /// Order matters: InitializeMultiSample fills m_multiTypes and the combo items, which
        /// InitializeView needs to select the current multisample entry; SetOriginalState runs last
        /// so the saved light is the one set up for the new device.
        /// </summary>
        private void Event_InitializedDevice(object sender, EventArgs e)
        {
            try
            {
                this.InitializeMultiSample();
                this.InitializeView();
                this.SetOriginalState();
            }
            catch (Exception)
            { 
            }
        }

        /// <summary>
        /// デフォルトの表示設定を読み込む
        /// </summary>
        public void LoadDefaultSetting()
        {
            // A missing default file is not an error: the method returns and the current settings
            // stay as they are.
            var filePath = this.ViewSetting_DefaultFilePath;
            if (System.IO.File.Exists(filePath) != true)
            {
                return;
            }

            // A null result from LoadViewSetting also leaves the settings unchanged.
            ViewSettingData data = this.LoadViewSetting(filePath);
            if (data != null)
            {
                this.SetViewSetting(data);
            }
        }

        /// <summary>
        /// マルチサンプルの対応状況を検索しUIを用意する
        /// </summary>
        public void InitializeMultiSample()
        {
            // Builds the display names in step with typeList. For example, if the device accepts
            // only 2 and 8 samples, the items are "無効", "x2", "x8" and m_multiTypes is None,
            // TwoSamples, EightSamples, so combo index 2 means EightSamples.
            var itemNames = new List<string>();
            itemNames.Add("無効");

            if (m_pmxDraw.EnableMultiSamples == true)
            {
                var typeList = new List<MultisampleType>();
                typeList.Add(MultisampleType.None);

                // The quality level returned by each check is discarded; only the yes or no answer
                // is used.
                int _;
                if (m_pmxDraw.Manager.CheckDeviceMultiSamples(MultisampleType.TwoSamples, out _) == true)
                {
                    typeList.Add(MultisampleType.TwoSamples);
                    itemNames.Add("x2");
                }
                if (m_pmxDraw.Manager.CheckDeviceMultiSamples(MultisampleType.FourSamples, out _) == true)
                {
                    typeList.Add(MultisampleType.FourSamples);
                    itemNames.Add("x4");
                }
                if (m_pmxDraw.Manager.CheckDeviceMultiSamples(MultisampleType.EightSamples, out _) == true)
                {
                    typeList.Add(MultisampleType.EightSamples);
                    itemNames.Add("x8");
                }
                if (m_pmxDraw.Manager.CheckDeviceMultiSamples(MultisampleType.SixteenSamples, out _) == true)
                {
                    typeList.Add(MultisampleType.SixteenSamples);
                    itemNames.Add("x16");
                }

                m_multiTypes = typeList.ToArray();
            }
            else
            {
                // Multisampling off: one type and one item ("無効"), so the combo can only select
                // index 0.
                m_multiTypes = new MultisampleType[1];
                m_multiTypes[0] = MultisampleType.None;
            }

            // Clearing first stops a repeated device initialization from adding the entries twice.
            cmbMultiSamples.Items.Clear();
            cmbMultiSamples.Items.AddRange(itemNames.ToArray());
        }

        /// <summary>
        /// イベント参加処理
        /// </summary>
        /// <param name="reg"></param>
        private void SetOptionEnableEvent(bool reg)
        {
            // Attaches or detaches the same handler on ten option events. The add and remove lists
            // must stay identical, or an event stays hooked after unregistration.
            if (reg == true)
            {
                m_pmxDraw.Option_Bone.EnableChanged += this.Event_Option_EnableChanged;

                m_pmxDraw.Option_VertexEf.EnableVertexChanged += this.Event_Option_EnableChanged;
                m_pmxDraw.Option_VertexEf.EnableBoneWeightChanged += this.Event_Option_EnableChanged;
                m_pmxDraw.Option_VertexEf.EnableSelectedVertexChanged += this.Event_Option_EnableChanged;
                m_pmxDraw.Option_VertexEf.EnableNormalChanged += this.Event_Option_EnableChanged;
                m_pmxDraw.Option_VertexEf.EnableSelectedNormalChanged += this.Event_Option_EnableChanged;
                
                m_pmxDraw.Option_SelectedFace.EnableChanged += this.Event_Option_EnableChanged;

                m_pmxDraw.Option_Body.EnableChanged += this.Event_Option_EnableChanged;
                m_pmxDraw.Option_Body.EnableSolidChanged += this.Event_Option_EnableChanged;
                m_pmxDraw.Option_Joint.EnableChanged += this.Event_Option_EnableChanged;
            }
            else
            {
                m_pmxDraw.Option_Bone.EnableChanged -=  this.Event_Option_EnableChanged;

                m_pmxDraw.Option_VertexEf.EnableVertexChanged -= this.Event_Option_EnableChanged;
                m_pmxDraw.Option_VertexEf.EnableBoneWeightChanged -= this.Event_Option_EnableChanged;
                m_pmxDraw.Option_VertexEf.EnableSelectedVertexChanged -= this.Event_Option_EnableChanged;
                m_pmxDraw.Option_VertexEf.EnableNormalChanged -= this.Event_Option_EnableChanged;
                m_pmxDraw.Option_VertexEf.EnableSelectedNormalChanged -= this.Event_Option_EnableChanged;

                m_pmxDraw.Option_SelectedFace.EnableChanged -= this.Event_Option_EnableChanged;

                m_pmxDraw.Option_Body.EnableChanged -= this.Event_Option_EnableChanged;
                m_pmxDraw.Option_Body.EnableSolidChanged -= this.Event_Option_EnableChanged;
                m_pmxDraw.Option_Joint.EnableChanged -= this.Event_Option_EnableChanged;
            }
        }

        /// <summary>
        /// 表示項目の有効状態変更イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_Option_EnableChanged(object sender, EventArgs e)
        {
            // Copies the renderer's overlay enable flags into the checkboxes. The flag is raised
            // so handlers that test it ignore these programmatic changes. The earlier value is
            // restored rather than cleared, so calling this from InitializeView does not end that
            // method's guard early. Errors are discarded.
            var backupInitFlag = m_initFlag;
            try
            {
                m_initFlag = true;

                chkEnableBone.Checked = m_pmxDraw.Option_Bone.Enable;

                chkEnableVertex.Checked = m_pmxDraw.Option_VertexEf.EnableVertex;
                chkEnableVertexS.Checked = m_pmxDraw.Option_VertexEf.EnableSelectedVertex;
                chkEnableNormal.Checked = m_pmxDraw.Option_VertexEf.EnableNormal;
                chkEnableNormalS.Checked = m_pmxDraw.Option_VertexEf.EnableSelectedNormal;
                chkEnableBoneWeight.Checked = m_pmxDraw.Option_VertexEf.EnableBoneWeight;

                chkEnableFaceS.Checked = m_pmxDraw.Option_SelectedFace.Enable;

                chkEnableBody.Checked = m_pmxDraw.Option_Body.Enable;
                chkEnableSolidBody.Checked = m_pmxDraw.Option_Body.EnableSolid;

                chkEnableJoint.Checked = m_pmxDraw.Option_Joint.Enable;
            }
            catch (Exception)
            { 
            }
            finally
            {
                m_initFlag = backupInitFlag; 
            }
        }

        /// <summary>
        /// 光源方向UI更新
        /// </summary>
        /// <param name="initFlag"></param>
        private void UpdateCtrl_LightDir(bool initFlag = true)
        {
            // Moves the renderer's light direction onto the trackbars and text boxes. With
            // initFlag true, the trackbar ValueChanged handlers return early, so the text boxes
            // are filled directly here. The int cast truncates: X = 0.357 gives trackbar 35 but
            // text "0.36". An exception, such as a value outside the trackbar range, passes to the
            // caller after the finally restores the flag.
            var backupInitFlag = m_initFlag;
            m_initFlag = initFlag;

            try
            {
                var dir = m_pmxDraw.Manager.Light.Direction;
                trkDirectX.Value = (int)(dir.X * PerseZSizeChangeCf);
                trkDirectY.Value = (int)(dir.Y * PerseZSizeChangeCf);
                trkDirectZ.Value = (int)(dir.Z * PerseZSizeChangeCf);

                // UI更新
                txtDirectX.Text = dir.X.ToString("0.00");
                txtDirectY.Text = dir.Y.ToString("0.00");
                txtDirectZ.Text = dir.Z.ToString("0.00");
            }
            finally
            {
                m_initFlag = backupInitFlag;
            }
        }

        /// <summary>
        /// 初期状態からUI状態を初期化します。
        /// 
        /// DirectXデバイスのリセット直後は必ず初期化してください。
        /// </summary>
        public void InitializeView()
        {
            // The guard is set for the whole refresh and cleared in the finally, not restored, so
            // this method must not run inside another guarded section that expects the flag to
            // stay true.
            m_initFlag = true;
            try
            {
                pictBack.BackColor = m_pmxDraw.Manager.BackColor;
                pictAmbient.BackColor = m_pmxDraw.Manager.Ambient;
                pictLight.BackColor = m_pmxDraw.Manager.GetLightColor().ToColor();

                // Passes the raised flag on, so the trackbars do not write the direction back
                // while they are loaded.
                this.UpdateCtrl_LightDir(m_initFlag);

                txtViewY.Text = m_pmxDraw.PrimaryCC.Camera.FOV.ToString();
                txtNear.Text = m_pmxDraw.PrimaryCC.Camera.ZNearPlane.ToString();
                txtFar.Text = m_pmxDraw.PrimaryCC.Camera.ZFarPlane.ToString();
                chkPerseOff.Checked = m_pmxDraw.PrimaryCC.Camera.OrthoProjection;

                // A state without a matching case leaves all mode radio buttons as they were.
                switch (m_pmxDraw.ShowState)
                {
                    case PMXDraw.ShowStateType.Solid:
                        rdShowMode_Solid.Checked = true;
                        break;
                    case PMXDraw.ShowStateType.Flat:
                        rdShowMode_Flat.Checked = true;
                        break;
                    case PMXDraw.ShowStateType.WireFrame:
                        rdShowMode_Wire.Checked = true;
                        break;
                    case PMXDraw.ShowStateType.EdgeWire:
                        rdShowMode_EdgeWire.Checked = true;
                        break;
                    case PMXDraw.ShowStateType.UV:
                        rdShowMode_UV.Checked = true;
                        break;
                    case PMXDraw.ShowStateType.Weight:
                        rdShowMode_Weight.Checked = true;
                        break;
                    case PMXDraw.ShowStateType.WeightType:
                        rdShowMode_WeightType.Checked = true;
                        break;
                    case PMXDraw.ShowStateType.WeightBone:
                        rdShowMode_WeightBone.Checked = true;
                        break;
                    case PMXDraw.ShowStateType.UVA:
                        rdShowMode_UVA.Checked = true;
                        break;
                    case PMXDraw.ShowStateType.UVTex:
                        rdShowMode_UVTex.Checked = true;
                        break;
                }

                chkShowMode_WirePlus.Checked = m_pmxDraw.ShowWirePlus;
                // The enum value is used as the combo index, so the order of the combo items must
                // match the enum's order.
                cmbShowMode_UVAObject.SelectedIndex = (int)m_pmxDraw.PmxModel.UVAObject;
                chkShowMode_UVAWFix1.Checked = m_pmxDraw.PmxModel.UVAWFix1;

                // Texture checks the box and Toon clears it; any other color type leaves it
                // unchanged.
                switch (m_pmxDraw.ColorType)
                {
                    case PmxModel.MaterialColorType.Texture:
                        chkColorType.Checked = true;
                        break;
                    case PmxModel.MaterialColorType.Toon:
                        chkColorType.Checked = false;
                        break;
                }

                // Reuses the enable flag sync; it restores m_initFlag to the true value set above.
                this.Event_Option_EnableChanged(this, EventArgs.Empty);
                chkEnableUVBone.Checked = m_pmxDraw.Option_Bone.ShowUnVisibleBone;

                chkFrontVertex.Checked = m_pmxDraw.Option_VertexEf.VertexCulling;
                chkFrontVertex_FaceBase.Checked = m_pmxDraw.Option_VertexEf.FaceBaseCulling;

                chkEnableBoneWeight.Checked = m_pmxDraw.Option_VertexEf.EnableBoneWeight;
                chkBoneWeight_Only.Checked = m_pmxDraw.EnableWeightOnly;

                chkEnableSolidBody.Checked = m_pmxDraw.Option_Body.EnableSolid;

                // Selects the combo entry matching the device's current multisample type; if none
                // matches, index 0 ("無効") is kept. This inner catch keeps a null m_multiTypes or a
                // bad index from stopping the rest of the refresh.
                try
                {
                    int index = 0;
                    for (int i = 0; i < m_multiTypes.Length; i++)
                    {
                        if (m_pmxDraw.Manager.PresentParameters.Multisample == m_multiTypes[i])
                        {
                            index = i;
                        }
                    }

                    cmbMultiSamples.SelectedIndex = index;
                }
                catch (Exception)
                { }

                // Both groups are enabled again on every refresh, whatever state other code left
                // them in.
                grpEdge.Enabled = true;
                grpToon.Enabled = true;

                // 影
                if (m_pmxDraw.PmxModel.ToonMode == PmxModelEf.ToonModeType.Type1)
                {
                    this.rdToonOn_Type1.Checked = true;
                }
                else if(m_pmxDraw.PmxModel.ToonMode == PmxModelEf.ToonModeType.Type2)
                {
                    this.rdToonOn_Type2.Checked = true;
                }
                else
                {
                    this.rdToonOff.Checked = true;
                }

                this.chkSphere.Checked = m_pmxDraw.PmxModel.EnableSphere;

                this.chkEdge.Checked = m_pmxDraw.PmxModel.EnableEdge;
                txtEdgeSize.Text = m_pmxDraw.PmxModel.EdgeValue.ToString("0.00");
                // Acts as if Return were pressed in the edge size box, so its key handler
                // processes the text just written.
                this.txtEdgeSize_KeyDown(this, new KeyEventArgs(Keys.Return));

                this.chkEnableAxis.Checked = m_pmxDraw.EnableAxis;
                // Inverted mapping: the box is checked when depth testing on the axis plane is
                // off.
                this.chkBackShowAxisPlane.Checked = !m_pmxDraw.AxisPlane.ZEnable;
                this.txtGridSize.Text = m_pmxDraw.GridSize.ToString("0.0");

                this.chkSelfShadow.Checked = m_pmxDraw.PmxModel.ShowSelfShadow;
                this.chkFloorShadow.Checked = m_pmxDraw.PmxModel.ShowFloorShadow;

                this.pictPoint.BackColor = m_pmxDraw.Option_VertexEf.VertexColor;
                this.pictPointS.BackColor = m_pmxDraw.Option_VertexEf.SelectedVertexColor;
                this.pictNormal.BackColor = m_pmxDraw.Option_VertexEf.NormalColor;
                this.pictNormalS.BackColor = m_pmxDraw.Option_VertexEf.SelectedNormalColor;
                // NumericUpDown.Value throws when the value falls outside the control's Minimum
                // and Maximum, which ends the rest of this refresh; the finally still clears the
                // guard.
                this.numPointSize.Value = (decimal)m_pmxDraw.Option_VertexEf.PointSize;
                this.numNormalLength.Value = (decimal)m_pmxDraw.Option_VertexEf.NormalLength;

                this.pictBody.BackColor = m_pmxDraw.Option_Body.StaticBodyColor;
                this.pictBody2.BackColor = m_pmxDraw.Option_Body.DynamicBodyColor;
                this.pictBodyS.BackColor = m_pmxDraw.Option_Body.SelectedColor;
                this.numBodyAxis.Value = (decimal)m_pmxDraw.Option_Body.AxisLength;

                this.pictJointS.BackColor = m_pmxDraw.Option_Joint.SelectedColor;
                this.numJointSize.Value = (decimal)m_pmxDraw.Option_Joint.BoxSize;

                var c = m_pmxDraw.Option_SelectedFace.FaceColor;
                // The alpha byte is shown as a fraction, so A = 128 gives "0.50", and the picture
                // shows only the RGB part at full opacity.
                this.txtFaceS_Alpha.Text = (c.A / 255.0).ToString("0.00");
                this.pictFaceS.BackColor = Color.FromArgb(c.R, c.G, c.B);

                this.pictWire.BackColor = m_pmxDraw.PmxModel.NonMaterialColor.ToColor();
                this.pictNonEffect.BackColor = m_pmxDraw.Option_VertexEf.WeightColorNone;

                // The view tool is optional and is set up only when present.
                if (this.ViewToolControl != null)
                {
                    this.InitializeViewTool();
                }
            }
            finally
            {
                m_initFlag = false;
            }
        }

        /// <summary>
        /// Records the current light color and direction; it runs after each device initialization,
        /// so a reset returns to the light of the latest initialization.
        /// </summary>
        private void SetOriginalState()
        {
            m_orgColor = m_pmxDraw.Manager.Light.Diffuse.ToColor();
            m_orgDirect = m_pmxDraw.Manager.Light.Direction;
        }

        /// <summary>
        /// Reads all three trackbars, not only the one that moved, and sends the vector to the
        /// renderer: 50, -100, 0 gives (0.5, -1, 0). The vector is not normalized here.
        /// </summary>
        private Vector3 SetLightDir_TrackValue()
        {
            var dir = Vector3.Zero;

            dir.X = trkDirectX.Value / PerseZSizeChangeCf;
            dir.Y = trkDirectY.Value / PerseZSizeChangeCf;
            dir.Z = trkDirectZ.Value / PerseZSizeChangeCf;

            m_pmxDraw.Manager.SetLightDirection(dir);

            return dir;
        }

        #region トラックバー＋テキストボックスコントロールの相互同期処理

        /// <summary>
        /// Each axis handler updates only its own text box, because the vector comes from all three
        /// trackbars. It refreshes the light UI model before the redraw. It does nothing while the
        /// guard is set.
        /// </summary>
        private void trkDirectX_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) return;

                var dir = this.SetLightDir_TrackValue();
                txtDirectX.Text = dir.X.ToString("0.00");

                m_pmxDraw.UpdateLightUIModel();
                m_pmxDraw.UpdateDraw();
            }
            catch (Exception)
            { 
            }
        }

        private void trkDirectY_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) return;

                var dir = this.SetLightDir_TrackValue();
                txtDirectY.Text = dir.Y.ToString("0.00");

                m_pmxDraw.UpdateLightUIModel();
                m_pmxDraw.UpdateDraw();
            }
            catch (Exception)
            { 
            }
        }

        private void trkDirectZ_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) return;

                var dir = this.SetLightDir_TrackValue();
                txtDirectZ.Text = dir.Z.ToString("0.00");

                m_pmxDraw.UpdateLightUIModel();
                m_pmxDraw.UpdateDraw();
            }
            catch (Exception)
            { 
            }
        }

        /// <summary>
        /// On Enter, parses the text and moves the trackbar; its ValueChanged handler then sends
        /// the new direction to the renderer. "0.5" becomes 50. A parse error, or a value the
        /// trackbar rejects, restores the text from the trackbar, for example "abc" back to "0.50".
        /// If the scaled value equals the current one, no change event fires and the typed text
        /// stays as typed.
        /// </summary>
        private void txtDirectX_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                try
                {
                    float value = float.Parse(txtDirectX.Text);
                    trkDirectX.Value = (int)(value * PerseZSizeChangeCf);
                    trkDirectX.Focus();
                }
                catch
                {
                    var dir = trkDirectX.Value / PerseZSizeChangeCf;
                    txtDirectX.Text = dir.ToString("0.00");
                    trkDirectX.Focus();
                }
            }
        }

        /// <summary>
        /// Same Enter handling as the X axis, for the Y trackbar.
        /// </summary>
        private void txtDirectY_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                try
                {
                    float value = float.Parse(txtDirectY.Text);
                    trkDirectY.Value = (int)(value * PerseZSizeChangeCf);
                    trkDirectY.Focus();
                }
                catch
                {
                    var dir = trkDirectY.Value / PerseZSizeChangeCf;
                    txtDirectY.Text = dir.ToString("0.00");
                    trkDirectY.Focus();
                }
            }
        }

        /// <summary>
        /// Same Enter handling as the X axis, for the Z trackbar.
        /// </summary>
        private void txtDirectZ_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                try
                {
                    float value = float.Parse(txtDirectZ.Text);
                    trkDirectZ.Value = (int)(value * PerseZSizeChangeCf);
                    trkDirectZ.Focus();
                }
                catch
                {
                    var dir = trkDirectZ.Value / PerseZSizeChangeCf;
                    txtDirectZ.Text = dir.ToString("0.00");
                    trkDirectZ.Focus();
                }
            }
        }

        #endregion

        /// <summary>
        /// The background color is applied only when the dialog returns OK; a cancel leaves the
        /// control and the renderer unchanged.
        /// </summary>
        private void pictBack_Click(object sender, EventArgs e)
        {
            Color col = default(Color);
            if (this.ShowColorDialog(this.pictBack.BackColor, ref col))
            {
                this.pictBack.BackColor = col;
                m_pmxDraw.Manager.BackColor = col;
                m_pmxDraw.UpdateDraw();
            }
        }

        private void pictAmbient_Click(object sender, EventArgs e)
        {
            Color col = default(Color);
            if (this.ShowColorDialog(this.pictAmbient.BackColor, ref col))
            {
                this.pictAmbient.BackColor = col;
                m_pmxDraw.Manager.Ambient = col;
                m_pmxDraw.UpdateDraw();
            }
        }

        /// <summary>
        /// The light color goes to the renderer as a Color4 built from the chosen Color.
        /// </summary>
        private void pictLight_Click(object sender, EventArgs e)
        {
            Color col = default(Color);
            if (this.ShowColorDialog(this.pictLight.BackColor, ref col))
            {
                this.pictLight.BackColor = col;
                m_pmxDraw.Manager.SetLightColor(new Color4(col));
                m_pmxDraw.UpdateDraw();
            }
        }

        /// <summary>
        /// Returns true only when the user confirms. newColor is first set to the default Color, so
        /// after a cancel the caller gets an empty color together with false. FullOpen shows the
        /// custom color section at once, and the using block disposes the dialog.
        /// </summary>
        private bool ShowColorDialog(Color col, ref Color newColor)
        {
            bool ret = false;
            newColor = default(Color);

            using (var frm = new ColorDialog())
            {
                frm.Color = col;
                frm.FullOpen = true;
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    newColor = frm.Color;
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Restores the light recorded at device initialization. The color comes from the MME
        /// effect manager's default when effect drawing is on, and from the snapshot otherwise. The
        /// direction always comes from the snapshot. The controls are then refreshed with the guard
        /// raised, and the light model is updated before the redraw.
        /// </summary>
        private void btnLightReset_Click(object sender, EventArgs e)
        {
            try
            {
                var col = m_orgColor;
                if (m_pmxDraw.EnableEffectDraw == true)
                {
                    col = (Color)MMEEffectDrawManager.GetDefaultLightColor();
                }
                pictLight.BackColor = col;
                m_pmxDraw.Manager.SetLightColor(new Color4(col));
                m_pmxDraw.Manager.SetLightDirection(m_orgDirect);

                this.UpdateCtrl_LightDir(true);

                m_pmxDraw.UpdateLightUIModel();
                m_pmxDraw.UpdateDraw();
            }
            catch (Exception)
            { 
            }
        }

        /// <summary>
        /// components is the container that WinForms uses for disposable components; the fields
        /// below are the form's controls, assigned by InitializeComponent in the constructor before
        /// any handler above can run.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictLight;
        private System.Windows.Forms.PictureBox pictAmbient;
        /// <summary>
        /// The three direction trackbars hold each light component times PerseZSizeChangeCf, and
        /// the text box beside each one shows the same value to two decimals.
        /// </summary>
        private System.Windows.Forms.TrackBar trkDirectX;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtDirectX;
        private System.Windows.Forms.TrackBar trkDirectY;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtDirectY;
        private System.Windows.Forms.TrackBar trkDirectZ;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtDirectZ;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.PictureBox pictBack;
        private System.Windows.Forms.Button btnLightReset;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rdShowMode_Wire;
        private System.Windows.Forms.RadioButton rdShowMode_Flat;
        private System.Windows.Forms.RadioButton rdShowMode_Solid;
        private System.Windows.Forms.CheckBox chkEnableBone;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.CheckBox chkEnableFaceS;
        private System.Windows.Forms.CheckBox chkEnableVertexS;
        private System.Windows.Forms.CheckBox chkEnableVertex;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.Label lblPointSize;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.PictureBox pictPointS;
        private System.Windows.Forms.PictureBox pictPoint;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.PictureBox pictNonEffect;
        private System.Windows.Forms.CheckBox chkBoneWeight_Only;
        private System.Windows.Forms.CheckBox chkEnableBoneWeight;
        private System.Windows.Forms.CheckBox chkEnableUVBone;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.TextBox txtViewY;
        private System.Windows.Forms.GroupBox grpToon;
        private System.Windows.Forms.RadioButton rdToonOff;
        private System.Windows.Forms.RadioButton rdToonOn_Type1;
        private System.Windows.Forms.GroupBox grpEdge;
        private System.Windows.Forms.TextBox txtEdgeSize;
        private System.Windows.Forms.TrackBar trkEdgeSize;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.ExtMenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_File;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Load;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SaveAs;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Save;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Init;
        private System.Windows.Forms.CheckBox chkEnableNormalS;
        private System.Windows.Forms.CheckBox chkEnableNormal;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.PictureBox pictNormalS;
        private System.Windows.Forms.PictureBox pictNormal;
        private System.Windows.Forms.Label lblNormalLength;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.CheckBox chkEnableBody;
        private System.Windows.Forms.CheckBox chkEnableJoint;
        private System.Windows.Forms.Label lblJointSize;
        private System.Windows.Forms.RadioButton rdToonOn_Type2;
        private System.Windows.Forms.TextBox txtFar;
        private System.Windows.Forms.TextBox txtNear;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.CheckBox chkEnableSolidBody;
        private System.Windows.Forms.CheckBox chkEdge;
        private System.Windows.Forms.CheckBox chkPerseOff;
        private System.Windows.Forms.RadioButton rdShowMode_EdgeWire;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Label lblViewY1;
        private System.Windows.Forms.Label lblZRange;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.PictureBox pictBodyS;
        private System.Windows.Forms.PictureBox pictBody;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.PictureBox pictJointS;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.TextBox txtFaceS_Alpha;
        private System.Windows.Forms.PictureBox pictFaceS;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label lblFaceS_Alpha;
        private System.Windows.Forms.PictureBox pictWire;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.PictureBox pictBody2;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.GroupBox groupBox10;
        private System.Windows.Forms.CheckBox chkEnableAxis;
        private System.Windows.Forms.Label lblGridSize;
        private System.Windows.Forms.TextBox txtGridSize;
        private System.Windows.Forms.CheckBox chkBackShowAxisPlane;
        private System.Windows.Forms.RadioButton rdShowMode_Weight;
        private System.Windows.Forms.RadioButton rdShowMode_UV;
        private System.Windows.Forms.ComboBox cmbShowMode_UVAObject;
        private System.Windows.Forms.GroupBox grpMultiSamples;
        /// <summary>
        /// Its items always match m_multiTypes one to one, because InitializeMultiSample fills
        /// both.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbMultiSamples;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox chkColorType;
        private System.Windows.Forms.CheckBox chkSphere;
        private System.Windows.Forms.CheckBox chkShowMode_UVAWFix1;
        private System.Windows.Forms.RadioButton rdShowMode_UVA;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_ChangeMipTex;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.GroupBox groupBox11;
        private System.Windows.Forms.Button btnSelfShadow;
        private System.Windows.Forms.CheckBox chkSelfShadow;
        private System.Windows.Forms.CheckBox chkFloorShadow;
        private System.Windows.Forms.RadioButton rdShowMode_WeightType;
        private System.Windows.Forms.Label lblBodyAxis;
        private System.Windows.Forms.Button btnPerseInit;
        private System.Windows.Forms.CheckBox chkPerseZSizeChange;
        private System.Windows.Forms.TrackBar trkViewY;
        private System.Windows.Forms.CheckBox chkFrontVertex;
        private System.Windows.Forms.CheckBox chkFrontVertex_FaceBase;
        private System.Windows.Forms.NumericUpDown numPointSize;
        private System.Windows.Forms.NumericUpDown numNormalLength;
        private System.Windows.Forms.NumericUpDown numJointSize;
        private System.Windows.Forms.NumericUpDown numBodyAxis;
        private System.Windows.Forms.CheckBox chkShowMode_WirePlus;
        private System.Windows.Forms.RadioButton rdShowMode_UVTex;
        private System.Windows.Forms.RadioButton rdShowMode_WeightBone;
        /// <summary>
        /// Its Enabled state is read and set through the LightUImEnable property.
        /// </summary>
        private System.Windows.Forms.CheckBox chkLight;
        private System.Windows.Forms.Label lblLight;
    }
}
