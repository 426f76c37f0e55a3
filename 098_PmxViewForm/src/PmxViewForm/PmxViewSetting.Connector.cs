/*
 * Keeps this settings form in step with a toolbar (ViewToolControl) and exposes the form's
 * controls through the IPEViewSettingConnector and IPEBaseWindowConnector interfaces. Toolbar
 * toggle handlers copy a button's checked state onto the matching checkbox. Toolbar mode handlers
 * check the matching display-mode radio button, so the form's controls hold the shown state.
 * Interface properties either read and write those controls directly, or also push the value into
 * m_pmxDraw's manager or option objects. Dispose closes the shadow settings window before
 * releasing the form's components.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.SDX;
using PEPlugin.View;
using PmxEditor;
using SlimDX;
using SlimDX.Direct3D9;
using FillMode = PEPlugin.View.FillMode;

namespace PmxViewForm
{
    /// <summary>
    /// Pmx描画ビューの設定画面
    /// </summary>
    internal partial class PmxViewSetting : Form, IPEViewSettingConnector, IPEBaseWindowConnector
    {
        #region ツールバー連動

        /// <summary> 選択法線 </summary>
        private void TB_NormalS_CheckedChanged(object sender, EventArgs e)
        {
            // Any exception from reading the toolbar or writing the checkbox is caught and
            // discarded, so a toolbar event never passes an error back to the toolbar; every
            // handler in this region follows the same pattern.
            try
            {
                // The copy runs only when the two states differ, so the checkbox raises its
                // CheckedChanged only when the toolbar has actually moved away from it.
                if (chkEnableNormalS.Checked != ViewToolControl.TB_NormalS.Checked)
                {
                    chkEnableNormalS.Checked = ViewToolControl.TB_NormalS.Checked;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary> 剛体 </summary>
        private void TB_Body_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Mirrors the rigid-body toggle one way, from toolbar to checkbox; the checkbox is
                // what the Visible_Body property reads.
                if (chkEnableBody.Checked != ViewToolControl.TB_Body.Checked)
                {
                    chkEnableBody.Checked = ViewToolControl.TB_Body.Checked;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary> 剛体(透過) </summary>
        private void TB_SolidBody_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The transparent-body toggle has its own checkbox, separate from chkEnableBody,
                // so both can be on or off independently.
                if (chkEnableSolidBody.Checked != ViewToolControl.TB_SolidBody.Checked)
                {
                    chkEnableSolidBody.Checked = ViewToolControl.TB_SolidBody.Checked;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary> 接合 </summary>
        private void TB_Joint_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Joint display follows the toolbar only when the states differ, as in the other
                // toggles.
                if (chkEnableJoint.Checked != ViewToolControl.TB_Joint.Checked)
                {
                    chkEnableJoint.Checked = ViewToolControl.TB_Joint.Checked;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary> 前面頂点 </summary>
        private void TB_FrontVertex_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Front-vertex display is copied from the toolbar; this state is not exposed
                // through the connector properties below.
                if (chkFrontVertex.Checked != ViewToolControl.TB_FrontVertex.Checked)
                {
                    chkFrontVertex.Checked = ViewToolControl.TB_FrontVertex.Checked;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary> ウェイトマップ </summary>
        private void TB_Weight_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The weight-map toggle feeds chkEnableBoneWeight, which Visible_WeightMap reads
                // and writes.
                if (chkEnableBoneWeight.Checked != ViewToolControl.TB_Weight.Checked)
                {
                    chkEnableBoneWeight.Checked = ViewToolControl.TB_Weight.Checked;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary> ウェイトのみ表示 </summary>
        private void TB_WeightOnly_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The weight-only toggle feeds chkBoneWeight_Only, which the OnlyWeighting
                // property reads and writes.
                if (chkBoneWeight_Only.Checked != ViewToolControl.TB_WeightOnly.Checked)
                {
                    chkBoneWeight_Only.Checked = ViewToolControl.TB_WeightOnly.Checked;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary> 色ブレンド </summary>
        private void TB_ColorType_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Color blending follows the toolbar; the ColorBlending property reads the same
                // checkbox.
                if (chkColorType.Checked != ViewToolControl.TB_ColorType.Checked)
                {
                    chkColorType.Checked = ViewToolControl.TB_ColorType.Checked;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary> エッジ表示 </summary>
        private void TB_Edge_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Edge display follows the toolbar; the Edge property reads the same checkbox.
                if (chkEdge.Checked != ViewToolControl.TB_Edge.Checked)
                {
                    chkEdge.Checked = ViewToolControl.TB_Edge.Checked;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary> 座標軸 </summary>
        private void TB_Axis_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The axis toggle is copied one way, from toolbar to form.
                if (chkEnableAxis.Checked != ViewToolControl.TB_Axis.Checked)
                {
                    chkEnableAxis.Checked = ViewToolControl.TB_Axis.Checked;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary> 表示モード：ソリッド </summary>
        private void TB_Mode1_Solid_Click(object sender, EventArgs e)
        {
            try
            {
                // Mode buttons are click handlers, not toggles, so they only set the radio to
                // true; assigning true to a radio that is already checked raises no change.
                rdShowMode_Solid.Checked = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary> 表示モード：フラット </summary>
        private void TB_Mode2_Flat_Click(object sender, EventArgs e)
        {
            try
            {
                // Selecting Flat makes the FillMode getter report Flat regardless of the wire-plus
                // checkbox.
                rdShowMode_Flat.Checked = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary> 表示モード：ワイヤー </summary>
        private void TB_Mode3_Wire_Click(object sender, EventArgs e)
        {
            try
            {
                // Selecting Wire makes the FillMode getter report Wire.
                rdShowMode_Wire.Checked = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary> 表示モード：エッジワイヤー </summary>
        private void TB_Mode4_EdgeWire_Click(object sender, EventArgs e)
        {
            try
            {
                // Selecting EdgeWire makes the FillMode getter report EdgeWire.
                rdShowMode_EdgeWire.Checked = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary> ワイヤー追加表示 </summary>
        private void TB_WirePlus_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Wire-plus only changes FillMode while the Solid radio is checked; with Solid it
                // turns the reported mode into SolidWire.
                if (chkShowMode_WirePlus.Checked != ViewToolControl.TB_WirePlus.Checked)
                {
                    chkShowMode_WirePlus.Checked = ViewToolControl.TB_WirePlus.Checked;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary> 表示モード：ウェイト </summary>
        private void TB_Mode6_Weight_Click(object sender, EventArgs e)
        {
            try
            {
                // Weight, weight-type, weight-bone and the UV modes have no FillMode value, so
                // while one of them is checked the FillMode getter falls back to Solid.
                rdShowMode_Weight.Checked = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary> 表示モード：ウェイト種類 </summary>
        private void TB_Mode6b_WeightType_Click(object sender, EventArgs e)
        {
            try
            {
                // Selects the weight-type display radio.
                rdShowMode_WeightType.Checked = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary> 表示モード：ウェイトボーン </summary>
        private void TB_Mode6c_WeightBone_Click(object sender, EventArgs e)
        {
            try
            {
                // Selects the weight-bone display radio.
                rdShowMode_WeightBone.Checked = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary> 表示モード：UV </summary>
        private void TB_Mode7_UV_Click(object sender, EventArgs e)
        {
            try
            {
                // Selects the UV display radio.
                rdShowMode_UV.Checked = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary> 表示モード：UVテクスチャ </summary>
        private void TB_Mode9_UVTex_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Unlike the other CheckedChanged handlers here, this one does not read the
                // toolbar button's state; any change of that button selects the UV texture radio.
                rdShowMode_UVTex.Checked = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary> 表示モード：追加UV1 </summary>
        private void TB_Mode8_UVA1_Click(object sender, EventArgs e)
        {
            try
            {
                // All four additional-UV buttons check the same radio and differ only in the combo
                // index they pick: 0 for UV1, 1 for UV2, 2 for UV3 and 3 for UV4.
                rdShowMode_UVA.Checked = true;
                // The index must exist in cmbShowMode_UVAObject's items; an out-of-range index
                // throws, and the catch below leaves the radio checked with the combo unchanged.
                cmbShowMode_UVAObject.SelectedIndex = 0;
            }
            catch (Exception)
            {
            }
        }

        /// <summary> 表示モード：追加UV2 </summary>
        private void TB_Mode8_UVA2_Click(object sender, EventArgs e)
        {
            try
            {
                rdShowMode_UVA.Checked = true;
                // Index 1 selects the second additional UV channel.
                cmbShowMode_UVAObject.SelectedIndex = 1;
            }
            catch (Exception)
            {
            }
        }

        /// <summary> 表示モード：追加UV3 </summary>
        private void TB_Mode8_UVA3_Click(object sender, EventArgs e)
        {
            try
            {
                rdShowMode_UVA.Checked = true;
                // Index 2 selects the third additional UV channel.
                cmbShowMode_UVAObject.SelectedIndex = 2;
            }
            catch (Exception)
            {
            }
        }

        /// <summary> 表示モード：追加UV4 </summary>
        private void TB_Mode8_UVA4_Click(object sender, EventArgs e)
        {
            try
            {
                rdShowMode_UVA.Checked = true;
                // Index 3 selects the fourth, so the combo needs at least four items.
                cmbShowMode_UVAObject.SelectedIndex = 3;
            }
            catch (Exception)
            {
            }
        }

        /// <summary> 追加UVのW値を1に固定 </summary>
        private void TB_Mode8_UVA_FixW1_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The W-fixed-to-1 toggle is copied only on a difference, like the other toggles.
                if (chkShowMode_UVAWFix1.Checked != ViewToolControl.TB_Mode8_UVA_FixW1.Checked)
                {
                    chkShowMode_UVAWFix1.Checked = ViewToolControl.TB_Mode8_UVA_FixW1.Checked;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary> セルフシャドウ </summary>
        private void TB_SelfShadow_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Self-shadow follows the toolbar toggle.
                if (chkSelfShadow.Checked != ViewToolControl.TB_SelfShadow.Checked)
                {
                    chkSelfShadow.Checked = ViewToolControl.TB_SelfShadow.Checked;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary> 床影 </summary>
        private void TB_FloorShadow_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Floor shadow follows the toolbar toggle.
                if (chkFloorShadow.Checked != ViewToolControl.TB_FloorShadow.Checked)
                {
                    chkFloorShadow.Checked = ViewToolControl.TB_FloorShadow.Checked;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary> パースOFF </summary>
        private void TB_PerseOff_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The perspective-off toggle follows the toolbar; it is separate from the
                // Perspective angle property.
                if (chkPerseOff.Checked != ViewToolControl.TB_PerseOff.Checked)
                {
                    chkPerseOff.Checked = ViewToolControl.TB_PerseOff.Checked;
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion ツールバー連動

        /// <summary> ミップマップ／異方性フィルタリングの切り替え </summary>
        private void MenuItem_ChangeMipTex_Click(object sender, EventArgs e)
        {
            try
            {
                // The texture manager is read from the renderer's manager each time, so the toggle
                // acts on whichever manager m_pmxDraw holds now.
                var texManager = m_pmxDraw.Manager.TextureManager;
                // The flag is flipped before the dialog is shown, so the new setting is recorded
                // whatever the dialog then does.
                texManager.EnableMipmap = !texManager.EnableMipmap;
                var msg = "ミップマップ／異方性フィルタリングを";
                // The message is built from the flag after flipping, so it reports the new state:
                // ON when mipmapping has just been enabled.
                if (texManager.EnableMipmap)
                {
                    msg += "ONにします.";
                }
                else
                {
                    msg += "OFFにします.";
                }
                // Texture reload and redraw are passed to the message dialog as a delegate rather
                // than run here, so the time they run depends on OutMsgForm.ShowDialog.
                OutMsgForm.ShowDialog(this, msg, new Size(350, 95), () =>
                {
                    // Textures are reloaded before the redraw so the next frame uses the textures
                    // built under the new mipmap setting.
                    m_pmxDraw.Manager.TextureManager.Reload();
                    m_pmxDraw.UpdateDraw();
                }, null, null, true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary> ライトモデルの表示 </summary>
        private void chkLight_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Forwards the checkbox state to the renderer on every change, including changes
                // made through lblLight_Click.
                m_pmxDraw.ShowLightUIModel(chkLight.Checked);
            }
            catch (Exception)
            {
            }
        }

        /// <summary> ラベルクリックでライトモデル表示を切り替え </summary>
        private void lblLight_Click(object sender, EventArgs e)
        {
            try
            {
                // When the checkbox is disabled, a click on the label does nothing, so the label
                // cannot get round the disabled state.
                if (!chkLight.Enabled)
                {
                    return;
                }
                // Toggling Checked raises chkLight_CheckedChanged, which applies the new value to
                // the light model.
                chkLight.Checked = !chkLight.Checked;
            }
            catch (Exception)
            {
            }
        }

        #region バインディング

        /// <summary> メッセージパネルの選択タブ </summary>
        int IPEViewSettingConnector.SelectedTabPage
        {
            // Reads and writes the tab control's selected index directly; the WinForms setter
            // throws for an index outside the tab pages.
            get { return tabControl1.SelectedIndex; }
            set { tabControl1.SelectedIndex = value; }
        }

        /// <summary> 背景色 </summary>
        Color IPEViewSettingConnector.BackColor
        {
            get { return pictBack.BackColor; }
            // Sets both the colour swatch and the renderer's background; the getter reads only the
            // swatch, so the two agree only when changed through this setter.
            set { pictBack.BackColor = value; m_pmxDraw.Manager.BackColor = value; }
        }

        /// <summary> アンビエントライト </summary>
        Color IPEViewSettingConnector.AmbientColor
        {
            get { return pictAmbient.BackColor; }
            // Ambient colour is stored in the swatch and the renderer manager together, as with
            // the background.
            set { pictAmbient.BackColor = value; m_pmxDraw.Manager.Ambient = value; }
        }

        /// <summary> ライトの色 </summary>
        Color IPEViewSettingConnector.LightColor
        {
            get { return pictLight.BackColor; }
            // The System.Drawing.Color is converted to SlimDX Color4, whose components run from 0
            // to 1, before it goes to SetLightColor.
            set { pictLight.BackColor = value; m_pmxDraw.Manager.SetLightColor((Color4)value); }
        }

        /// <summary> ライトの方向 </summary>
        IPEVector3 IPEViewSettingConnector.LightDirection
        {
            get
            {
                // The getter reads the renderer's current light direction, not the trackbars, and
                // copies it into a new PEPlugin vector.
                var vec = m_pmxDraw.Manager.Light.Direction;
                return new PEPlugin.SDX.V3(vec.X, vec.Y, vec.Z);
            }
            set
            {
                // The setter only writes the three direction trackbars; the renderer light is not
                // changed here directly.
                var vec = new Vector3(value.X, value.Y, value.Z);
                // Each component is scaled by PerseZSizeChangeCf and cast to int, which truncates
                // toward zero; a product of -70.7 becomes -70 and one of 0.9 becomes 0.
                var x = (int)(vec.X * PerseZSizeChangeCf);
                var y = (int)(vec.Y * PerseZSizeChangeCf);
                var z = (int)(vec.Z * PerseZSizeChangeCf);
                try
                {
                    // m_initFlag is raised for the duration of the trackbar writes and lowered in
                    // finally, even if a write throws, so code that checks it can tell these
                    // writes apart from user input.
                    m_initFlag = true;
                    // A value outside a trackbar's Minimum–Maximum range throws and the catch ends
                    // the sequence, so X may be set while Y and Z keep their old values.
                    trkDirectX.Value = x;
                    trkDirectY.Value = y;
                    trkDirectZ.Value = z;
                }
                catch
                {
                }
                finally
                {
                    m_initFlag = false;
                }
            }
        }

        /// <summary> ライト入力欄をまとめて初期化 </summary>
        void IPEViewSettingConnector.InitializeLight()
        {
            // Reuses the reset button's click handler, so initializing through the interface and
            // pressing the button take the same path.
            btnLightReset_Click(this, EventArgs.Empty);
        }

        /// <summary> ボーン </summary>
        bool IPEViewSettingConnector.Visible_Bone
        {
            // The visibility flags below read and write their checkboxes only; any effect on
            // drawing comes from the checkboxes' own change events.
            get { return chkEnableBone.Checked; }
            set { chkEnableBone.Checked = value; }
        }

        /// <summary> 頂点 </summary>
        bool IPEViewSettingConnector.Visible_Vertex
        {
            get { return chkEnableVertex.Checked; }
            set { chkEnableVertex.Checked = value; }
        }

        /// <summary> 選択頂点 </summary>
        bool IPEViewSettingConnector.Visible_SelectedVertex
        {
            get { return chkEnableVertexS.Checked; }
            set { chkEnableVertexS.Checked = value; }
        }

        /// <summary> 頂点が非表示 </summary>
        bool IPEViewSettingConnector.Visible_UnvisibleVertex
        {
            get { return chkEnableUVBone.Checked; }
            set { chkEnableUVBone.Checked = value; }
        }

        /// <summary> 選択面 </summary>
        bool IPEViewSettingConnector.Visible_SelectedFace
        {
            get { return chkEnableFaceS.Checked; }
            set { chkEnableFaceS.Checked = value; }
        }

        /// <summary> 法線 </summary>
        bool IPEViewSettingConnector.Visible_Normal
        {
            get { return chkEnableNormal.Checked; }
            set { chkEnableNormal.Checked = value; }
        }

        /// <summary> 選択法線 </summary>
        bool IPEViewSettingConnector.Visible_SelectedNormal
        {
            get { return chkEnableNormalS.Checked; }
            set { chkEnableNormalS.Checked = value; }
        }

        /// <summary> 剛体 </summary>
        bool IPEViewSettingConnector.Visible_Body
        {
            get { return chkEnableBody.Checked; }
            set { chkEnableBody.Checked = value; }
        }

        /// <summary> 剛体(透過) </summary>
        bool IPEViewSettingConnector.Visible_SolidBody
        {
            get { return chkEnableSolidBody.Checked; }
            set { chkEnableSolidBody.Checked = value; }
        }

        /// <summary> 接合 </summary>
        bool IPEViewSettingConnector.Visible_Joint
        {
            get { return chkEnableJoint.Checked; }
            set { chkEnableJoint.Checked = value; }
        }

        /// <summary> ウェイトマップ </summary>
        bool IPEViewSettingConnector.Visible_WeightMap
        {
            get { return chkEnableBoneWeight.Checked; }
            set { chkEnableBoneWeight.Checked = value; }
        }

        /// <summary> ウェイトのみ表示 </summary>
        bool IPEViewSettingConnector.OnlyWeighting
        {
            get { return chkBoneWeight_Only.Checked; }
            set { chkBoneWeight_Only.Checked = value; }
        }

        /// <summary> ウェイトのついていない場所の表示色 </summary>
        Color IPEViewSettingConnector.NonWeightingVertexColor
        {
            get { return pictNonEffect.BackColor; }
            // The colour for vertices without weight goes to both the swatch and the renderer's
            // vertex options.
            set { pictNonEffect.BackColor = value; m_pmxDraw.Option_VertexEf.WeightColorNone = value; }
        }

        /// <summary>
        /// モデルのサイズ
        /// 読み込みの側でModelContainerの影響を受けるようになったので機能を廃止。
        /// </summary>
        float IPEViewSettingConnector.ModelSize
        {
            // Always reports 1 and ignores any value set, so callers cannot change model size
            // through this interface.
            get { return 1f; }
            set { }
        }

        /// <summary> モデル視点 </summary>
        float IPEViewSettingConnector.Perspective
        {
            get
            {
                var data = 45.0f; // fはつけないとDouble型となる
                float.TryParse(txtViewY.Text, out data);
                return data;
            }
            set
            {
                // The setter writes the text and then calls the text box's KeyDown handler with
                // Return, so a value set here takes the same apply path as a user typing it and
                // pressing Enter.
                txtViewY.Text = value.ToString();
                txtViewY_KeyDown(this, new KeyEventArgs(Keys.Return));
            }
        }

        /// <summary> アンチエイリアス </summary>
        AntiAliasingType IPEViewSettingConnector.AAType
        {
            get
            {
                // m_multiTypes runs parallel to the combo items: item i of cmbMultiSamples stands
                // for m_multiTypes[i].
                var data = m_multiTypes[cmbMultiSamples.SelectedIndex];
                var ret = AntiAliasingType.None;
                // Only 2, 4, 8 and 16 samples map to named types; any other multisample type in
                // m_multiTypes is reported as None.
                if (data == MultisampleType.TwoSamples)
                {
                    ret = AntiAliasingType.Samples2;
                }
                else if (data == MultisampleType.FourSamples)
                {
                    ret = AntiAliasingType.Samples4;
                }
                else if (data == MultisampleType.EightSamples)
                {
                    ret = AntiAliasingType.Samples8;
                }
                else if (data == MultisampleType.SixteenSamples)
                {
                    ret = AntiAliasingType.Samples16;
                }
                return ret;
            }
            set
            {
                // An interface value that is none of the four sample counts maps to
                // MultisampleType.None.
                var data = MultisampleType.None;
                if (value == AntiAliasingType.Samples2)
                {
                    data = MultisampleType.TwoSamples;
                }
                else if (value == AntiAliasingType.Samples4)
                {
                    data = MultisampleType.FourSamples;
                }
                else if (value == AntiAliasingType.Samples8)
                {
                    data = MultisampleType.EightSamples;
                }
                else if (value == AntiAliasingType.Samples16)
                {
                    data = MultisampleType.SixteenSamples;
                }

                // Linear search for the first matching entry; if the requested type is not in
                // m_multiTypes, the combo selection stays as it was.
                var num = m_multiTypes.Length;
                for (var i = 0; i < num; i++)
                {
                    if (data == m_multiTypes[i])
                    {
                        cmbMultiSamples.SelectedIndex = i;
                        break;
                    }
                }
            }
        }

        /// <summary> 色ブレンド </summary>
        bool IPEViewSettingConnector.ColorBlending
        {
            get { return chkColorType.Checked; }
            set { chkColorType.Checked = value; }
        }

        /// <summary> 表示モード </summary>
        FillMode IPEViewSettingConnector.FillMode
        {
            get
            {
                // Solid is both the starting value and the fallback when none of the four radios
                // below is checked, for example while a weight or UV mode is shown.
                var mode = FillMode.Solid;
                if (rdShowMode_Solid.Checked)
                {
                    // Wire-plus counts only together with Solid: Solid with wire-plus checked
                    // gives SolidWire, for instance.
                    if (chkShowMode_WirePlus.Checked)
                    {
                        mode = FillMode.SolidWire;
                    }
                    else
                    {
                        mode = FillMode.Solid;
                    }
                }
                else if (rdShowMode_Flat.Checked)
                {
                    mode = FillMode.Flat;
                }
                else if (rdShowMode_Wire.Checked)
                {
                    mode = FillMode.Wire;
                }
                else if (rdShowMode_EdgeWire.Checked)
                {
                    mode = FillMode.EdgeWire;
                }
                return mode;
            }
            set
            {
                // Values without a case here are ignored and leave the radios unchanged.
                switch (value)
                {
                    case FillMode.Solid:
                        rdShowMode_Solid.Checked = true;
                        break;
                    case FillMode.Flat:
                        rdShowMode_Flat.Checked = true;
                        break;
                    case FillMode.Wire:
                        rdShowMode_Wire.Checked = true;
                        break;
                    case FillMode.SolidWire:
                        // SolidWire has no radio of its own; it is stored as the Solid radio plus
                        // the wire-plus checkbox, which the getter combines back into SolidWire.
                        rdShowMode_Solid.Checked = true;
                        chkShowMode_WirePlus.Checked = true;
                        break;
                    case FillMode.EdgeWire:
                        rdShowMode_EdgeWire.Checked = true;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary> 頂点表示サイズ </summary>
        float IPEViewSettingConnector.VertexPointSize
        {
            // The getter reads the renderer option, while the setter writes the numeric control;
            // the float-to-decimal cast throws on NaN or infinity, and NumericUpDown throws
            // outside its Minimum–Maximum range.
            get { return m_pmxDraw.Option_VertexEf.PointSize; }
            set { numPointSize.Value = (decimal)value; }
        }

        /// <summary> 頂点表示色 </summary>
        Color IPEViewSettingConnector.VertexPointColor
        {
            get { return pictPoint.BackColor; }
            set { pictPoint.BackColor = value; m_pmxDraw.Option_VertexEf.VertexColor = value; }
        }

        /// <summary> 選択した頂点表示色 </summary>
        Color IPEViewSettingConnector.SelectedVertexPointColor
        {
            get { return pictPointS.BackColor; }
            set { pictPointS.BackColor = value; m_pmxDraw.Option_VertexEf.SelectedVertexColor = value; }
        }

        /// <summary> 法線ベクトルの長さ </summary>
        float IPEViewSettingConnector.NormalLength
        {
            get { return m_pmxDraw.Option_VertexEf.NormalLength; }
            // The length goes straight to m_pmxDraw.SetNormalLength; this file shows no control
            // being updated with it.
            set { m_pmxDraw.SetNormalLength(value, false); }
        }

        /// <summary> 法線表示色 </summary>
        Color IPEViewSettingConnector.NormalColor
        {
            get { return pictNormal.BackColor; }
            set { pictNormal.BackColor = value; m_pmxDraw.Option_VertexEf.NormalColor = value; }
        }

        /// <summary> 選択した法線表示色 </summary>
        Color IPEViewSettingConnector.SelectedNormalColor
        {
            get { return pictNormalS.BackColor; }
            set { pictNormalS.BackColor = value; m_pmxDraw.Option_VertexEf.SelectedNormalColor = value; }
        }

        /// <summary> 接合点表示サイズ </summary>
        float IPEViewSettingConnector.JointPointSize
        {
            get { return m_pmxDraw.Option_Joint.BoxSize; }
            // Like VertexPointSize, the size is read from the renderer option but written to the
            // numeric control.
            set { numJointSize.Value = (decimal)value; }
        }

        /// <summary> トゥーン表示 </summary>
        ToonType IPEViewSettingConnector.ToonType
        {
            get
            {
                // None is returned when no toon radio is checked as well as when rdToonOff is
                // checked.
                var type = ToonType.None;
                if (rdToonOff.Checked)
                {
                    type = ToonType.None;
                }
                else if (rdToonOn_Type1.Checked)
                {
                    type = ToonType.Type1;
                }
                else if (rdToonOn_Type2.Checked)
                {
                    type = ToonType.Type2;
                }
                return type;
            }
            set
            {
                // Values without a case leave the toon radios unchanged.
                switch (value)
                {
                    case ToonType.None:
                        rdToonOff.Checked = true;
                        break;
                    case ToonType.Type1:
                        rdToonOn_Type1.Checked = true;
                        break;
                    case ToonType.Type2:
                        rdToonOn_Type2.Checked = true;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary> エッジ表示 </summary>
        bool IPEViewSettingConnector.Edge
        {
            get { return chkEdge.Checked; }
            set { chkEdge.Checked = value; }
        }

        /// <summary> エッジ線の太さ </summary>
        float IPEViewSettingConnector.EdgeSize
        {
            // The getter reads the model's edge value; the setter goes through the text box and a
            // simulated Return key, as Perspective does.
            get { return m_pmxDraw.PmxModel.EdgeValue; }
            set
            {
                // value.ToString() uses the current culture, so the text written here is in the
                // same format the KeyDown handler must parse.
                txtEdgeSize.Text = value.ToString();
                txtEdgeSize_KeyDown(this, new KeyEventArgs(Keys.Return));
            }
        }

        /// <summary> ビュー設定を初期化 </summary>
        void IPEViewSettingConnector.InitializeViewSetting()
        {
            // A freshly constructed ViewSettingData supplies the default values applied to the
            // form.
            SetViewSetting(new ViewSettingData());
        }

        /// <summary> ファイルからビュー設定を読み込み </summary>
        bool IPEViewSettingConnector.LoadViewSetting(string path)
        {
            var flag = false;
            // A null result from loading the file leaves the current settings untouched and makes
            // the method return false.
            var data = LoadViewSetting(path);
            if (data != null)
            {
                SetViewSetting(data);
                // The view is redrawn only after the loaded settings have been applied.
                m_pmxDraw.UpdateDraw();
                flag = true;
            }
            return flag;
        }

        /// <summary> ビュー設定を書き込み </summary>
        void IPEViewSettingConnector.SaveViewSetting(string path)
        {
            // The saved data is a snapshot of the form's state at the time of the call.
            SaveViewSetting(path, GetViewSetting_CurState());
        }

        /// <summary> ウィンドウを見えるようにする </summary>
        bool IPEBaseWindowConnector.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        /// <summary> ウィンドウ表示座標 </summary>
        System.Drawing.Point IPEBaseWindowConnector.Location
        {
            get { return this.Location; }
            // The requested point passes through CE.LimitPos_ScreenSize with this form and 10, 10
            // before it is assigned; the getter returns Location unchanged.
            set { Location = CE.LimitPos_ScreenSize(this, value, 10, 10); }
        }

        /// <summary> ウィンドウにフォーカスを当てる </summary>
        bool IPEBaseWindowConnector.Focus()
        {
            // Returns the result of Control.Focus, which is false when the form could not take
            // focus.
            return Focus();
        }

        #endregion バインディング

        /// <summary>
        /// 画面を閉じる時
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The shadow settings window is handled before anything else; its CloseHide is
            // switched off before Close is called.
            if (m_shadowSetting != null)
            {
                m_shadowSetting.CloseHide.Enable = false;
                m_shadowSetting.Close();
                // The field is cleared so that a second Dispose call skips this block.
                m_shadowSetting = null;
            }
            // Designer components are released only on an explicit dispose (disposing true), not
            // when called from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
