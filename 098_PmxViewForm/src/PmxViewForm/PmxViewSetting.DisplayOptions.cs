/*
 * Connects the view-settings form's controls to the PMXDraw renderer. Each handler copies a
 * control's state into m_pmxDraw or its PmxModel, mirrors it onto the ViewToolControl toolbar when
 * one is attached, and then redraws. The shared m_initFlag field lets code that fills the controls
 * store values without a redraw per change, and it also breaks loops between paired controls such
 * as a text box and its track bar. Display-mode changes pass through StateChangedProc, which
 * remembers the previous mode in m_preShowState so it can switch the wire overlay on or off and
 * rebuild the view when the overlay flips. Projection fields are parsed together by GetCurrentPars
 * and pushed to the cameras, and right-clicking a label puts its field back to a default value.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static PmxEditor.ViewToolCtrl;
using SDXLib;

namespace PmxViewForm
{
    // ビュー設定フォーム
    internal partial class PmxViewSetting : Form, PEPlugin.View.IPEViewSettingConnector, PEPlugin.View.IPEBaseWindowConnector
    {
        /// <summary>
        /// Must run after ShowState has been set to the new mode while m_preShowState still holds
        /// the old one. The modes Weight, WeightType, UV and WeightBone form one group: leaving the
        /// group clears ShowWirePlus and entering it sets it. From Solid to UV, preWire goes from
        /// false to true, so InitializeView runs. From Weight to UV the flag is cleared and then
        /// set again, so the view is rebuilt only if the overlay had been switched off while in
        /// Weight.
        /// </summary>
        public void StateChangedProc()
        {
            // Captured before either switch so the end of the method can tell whether the two
            // steps changed the overlay at all.
            bool preWire = m_pmxDraw.ShowWirePlus;
            // 前回のステートがWeight系のステートだったらWirePlusはオフにする
            bool isPreWeight = false, isWeight = false;
            switch (this.m_preShowState)
            {
                case PMXDraw.ShowStateType.Weight:
                case PMXDraw.ShowStateType.WeightType:
                case PMXDraw.ShowStateType.UV:
                case PMXDraw.ShowStateType.WeightBone:
                    isPreWeight = true;
                    break;
            }
            // Clearing happens before the new state is checked, so a move within the group turns
            // the flag back on right after.
            if (isPreWeight) { m_pmxDraw.ShowWirePlus = false; }
            // 今回がWeight系モードだったらWirePlusはオンにする
            switch (m_pmxDraw.ShowState)
            {
                case PMXDraw.ShowStateType.Weight:
                case PMXDraw.ShowStateType.WeightType:
                case PMXDraw.ShowStateType.UV:
                case PMXDraw.ShowStateType.WeightBone:
                    isWeight = true;
                    break;
            }
            if (isWeight)
            {
                m_pmxDraw.ShowWirePlus = true;
            }

            // Stored here so the next call compares against this mode; a handler that changes
            // ShowState without calling this method leaves the older mode in place.
            m_preShowState = m_pmxDraw.ShowState;

            // ワイヤー設定が切り替わった場合はビューを再初期化
            if (preWire != m_pmxDraw.ShowWirePlus)
            {
                // Runs only when the overlay flag differs from its value on entry, so mode
                // switches that leave it alone skip the rebuild.
                this.InitializeView();
            }
        }

        // ---------------  モード切替

        #region チェックボックス等の選択インデックスが変わった場合
        // Solid
        private void rdShowMode_Solid_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires both for the radio that was cleared and for the one that was
            // set, and the Checked test makes only the newly selected one act. A null m_pmxDraw
            // means there is no renderer yet, so nothing is stored. Any exception is swallowed and
            // the form carries on.
            try
            {
                if (rdShowMode_Solid.Checked && m_pmxDraw != null)
                {
                    // ShowState is set before StateChangedProc, which reads it as the new mode.
                    m_pmxDraw.ShowState = PMXDraw.ShowStateType.Solid;
                    StateChangedProc();
                    // Keeps the toolbar's mode button in step with the radio; the toolbar may be
                    // absent, hence the null test.
                    if (this.ViewToolControl != null) { ViewToolControl.CheckMode(TB_ModeType.Mode1_Solid); }
                    // While m_initFlag is set the state is still stored, but the redraw is left to
                    // the code that is filling the controls.
                    if (!m_initFlag)
                        m_pmxDraw.UpdateDraw();
                }
            }
            catch (Exception)
            {
            }
        }

        // Flat
        private void rdShowMode_Flat_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rdShowMode_Flat.Checked && m_pmxDraw != null)
                {
                    // Same sequence as the Solid handler: store the state, do the wire
                    // bookkeeping, update the toolbar, then redraw.
                    m_pmxDraw.ShowState = PMXDraw.ShowStateType.Flat;
                    StateChangedProc();
                    if (this.ViewToolControl != null) { ViewToolControl.CheckMode(TB_ModeType.Mode2_Flat); }
                    if (!m_initFlag)
                        m_pmxDraw.UpdateDraw();
                }
            }
            catch (Exception)
            {
            }
        }

        // Wire
        private void rdShowMode_Wire_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rdShowMode_Wire.Checked && m_pmxDraw != null)
                {
                    // WireFrame is outside the weight group, so arriving here from a weight mode
                    // clears ShowWirePlus.
                    m_pmxDraw.ShowState = PMXDraw.ShowStateType.WireFrame;
                    StateChangedProc();
                    if (this.ViewToolControl != null) { ViewToolControl.CheckMode(TB_ModeType.Mode3_Wire); }
                    if (!m_initFlag)
                        m_pmxDraw.UpdateDraw();
                }
            }
            catch (Exception)
            {
            }
        }

        // Edge
        private void rdShowMode_EdgeWire_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rdShowMode_EdgeWire.Checked && m_pmxDraw != null)
                {
                    // EdgeWire follows the same path and also lies outside the weight group.
                    m_pmxDraw.ShowState = PMXDraw.ShowStateType.EdgeWire;
                    StateChangedProc();
                    if (this.ViewToolControl != null) { ViewToolControl.CheckMode(TB_ModeType.Mode4_EdgeWire); }
                    if (!m_initFlag)
                        m_pmxDraw.UpdateDraw();
                }
            }
            catch (Exception)
            {
            }
        }

        // ワイヤー＋
        private void chkShowMode_WirePlus_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_pmxDraw != null)
                {
                    // Written directly with no StateChangedProc call, so a manual toggle lasts
                    // until the next change into or out of the weight group overrides it.
                    m_pmxDraw.ShowWirePlus = chkShowMode_WirePlus.Checked;
                    if (this.ViewToolControl != null)
                    {
                        // Reads back from m_pmxDraw rather than the checkbox, so the toolbar shows
                        // what the renderer holds.
                        ViewToolControl.TB_WirePlus.Checked = m_pmxDraw.ShowWirePlus;
                    }
                    if (!m_initFlag) { m_pmxDraw.UpdateDraw(); }
                }
            }
            catch (Exception)
            {

            }
        }

        // Weight
        private void rdShowMode_Weight_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rdShowMode_Weight.Checked && m_pmxDraw != null)
                {
                    // Weight is in the group that StateChangedProc ties to the wire overlay, so
                    // selecting it from Solid turns ShowWirePlus on and rebuilds the view.
                    m_pmxDraw.ShowState = PMXDraw.ShowStateType.Weight;
                    StateChangedProc();
                    if (this.ViewToolControl != null) { ViewToolControl.CheckMode(TB_ModeType.Mode6_Weight); }
                    if (!m_initFlag)
                        m_pmxDraw.UpdateDraw();
                }
            }
            catch (Exception)
            {
            }
        }

        // WeightBone
        private void rdShowMode_WeightBone_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rdShowMode_WeightBone.Checked && m_pmxDraw != null)
                {
                    m_pmxDraw.ShowState = PMXDraw.ShowStateType.WeightBone;
                    StateChangedProc();
                    if (this.ViewToolControl != null) { ViewToolControl.CheckMode(TB_ModeType.Mode6c_WeightBone); }
                    if (!m_initFlag)
                    {
                        // Only this mode calls UpdateColor, passing the model cast to PmxLib.Pmx,
                        // before the redraw; during initialization both calls are skipped.
                        PmxEditor.BoneColorManagerS.Class.UpdateColor((PmxLib.Pmx)m_pmxDraw.Pmx, true);
                        m_pmxDraw.UpdateDraw();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        // WeightType
        private void rdShowMode_WeightType_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rdShowMode_WeightType.Checked && m_pmxDraw != null)
                {
                    // WeightType is also in the weight group, with the same overlay effect as
                    // Weight.
                    m_pmxDraw.ShowState = PMXDraw.ShowStateType.WeightType;
                    StateChangedProc();
                    if (this.ViewToolControl != null) { ViewToolControl.CheckMode(TB_ModeType.Mode6b_WeightType); }
                    if (!m_initFlag)
                        m_pmxDraw.UpdateDraw();
                }
            }
            catch (Exception)
            {
            }
        }

        // UV
        private void rdShowMode_UV_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rdShowMode_UV.Checked && m_pmxDraw != null)
                {
                    // UV counts as a weight-group mode in StateChangedProc, so the wire overlay is
                    // switched on here as well.
                    m_pmxDraw.ShowState = PMXDraw.ShowStateType.UV;
                    StateChangedProc();
                    if (this.ViewToolControl != null) { ViewToolControl.CheckMode(TB_ModeType.Mode7_UV); }
                    if (!m_initFlag)
                        m_pmxDraw.UpdateDraw();
                }
            }
            catch (Exception)
            {
            }
        }

        // UVTex
        private void rdShowMode_UVTex_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rdShowMode_UVTex.Checked && m_pmxDraw != null)
                {
                    // UVTex is outside that group, so coming here from UV clears ShowWirePlus.
                    m_pmxDraw.ShowState = PMXDraw.ShowStateType.UVTex;
                    StateChangedProc();
                    if (this.ViewToolControl != null) { ViewToolControl.CheckMode(TB_ModeType.Mode9_UVTex); }
                    if (!m_initFlag)
                        m_pmxDraw.UpdateDraw();
                }
            }
            catch (Exception)
            {
            }
        }

        #region // UVA表示時のツールボタンのモードを判定する
        // UVA表示時のツールボタンのモードを判定する
        private TB_ModeType GetTB_ModeType_UVA()
        {
            // Mode1_Solid is the fallback both when the UVA radio is not selected and when the
            // combo index lies outside 0..3, for example -1 with nothing selected. Index 2 gives
            // Mode8_UVA3.
            if (!rdShowMode_UVA.Checked)
                return TB_ModeType.Mode1_Solid;
            switch (cmbShowMode_UVAObject.SelectedIndex)
            {
                case 0: return TB_ModeType.Mode8_UVA1;
                case 1: return TB_ModeType.Mode8_UVA2;
                case 2: return TB_ModeType.Mode8_UVA3;
                case 3: return TB_ModeType.Mode8_UVA4;
                default: return TB_ModeType.Mode1_Solid;
            }
        }
        #endregion
        // UVA
        private void rdShowMode_UVA_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rdShowMode_UVA.Checked && m_pmxDraw != null)
                {
                    // Unlike the other mode radios, this path does not call StateChangedProc, so
                    // ShowWirePlus and m_preShowState keep their values.
                    m_pmxDraw.ShowState = PMXDraw.ShowStateType.UVA;
                    // The toolbar button depends on both the radio and the combo, so it is taken
                    // from GetTB_ModeType_UVA.
                    if (this.ViewToolControl != null) { ViewToolControl.CheckMode(GetTB_ModeType_UVA()); }
                    if (!m_initFlag)
                        m_pmxDraw.UpdateDraw();
                }
            }
            catch (Exception)
            {
            }
        }

        // UVA対象
        private void cmbShowMode_UVAObject_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_pmxDraw != null)
                {
                    int index = cmbShowMode_UVAObject.SelectedIndex;
                    // A SelectedIndex of -1 (nothing selected) is raised to 0, so the model never
                    // receives a negative target.
                    index = Math.Max(index, 0);
                    // Stored whether or not UVA mode is active; with the radio unchecked, the
                    // toolbar call below falls back to Mode1_Solid.
                    m_pmxDraw.PmxModel.UVAObject = index;
                    if (this.ViewToolControl != null) { ViewToolControl.CheckMode(GetTB_ModeType_UVA()); }
                    if (!m_initFlag)
                        m_pmxDraw.UpdateDraw();
                }
            }
            catch (Exception)
            {
            }
        }

        // UVAのW固定
        private void chkShowMode_UVAWFix1_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_pmxDraw != null)
                {
                    m_pmxDraw.PmxModel.UVAWFix1 = chkShowMode_UVAWFix1.Checked;
                    // The toolbar mirrors the value read back from the model, not the checkbox.
                    if (this.ViewToolControl != null) { ViewToolControl.TB_Mode8_UVA_FixW1.Checked = m_pmxDraw.PmxModel.UVAWFix1; }
                    if (!m_initFlag)
                        m_pmxDraw.UpdateDraw();
                }
            }
            catch (Exception)
            {
            }
        }

        // カラーモード
        private void chkColorType_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Returns before touching the toolbar when no renderer exists.
                if (this.m_pmxDraw == null) { return; }
                // Checked selects Diffuse colouring and unchecked selects Ambient.
                if (this.chkColorType.Checked)
                {
                    this.m_pmxDraw.ChangeColorType(PmxEditor.PmxModel.MaterialColorType.Diffuse);
                }
                else
                {
                    this.m_pmxDraw.ChangeColorType(PmxEditor.PmxModel.MaterialColorType.Ambient);
                }
                if (this.ViewToolControl != null) { ViewToolControl.TB_ColorType.Checked = this.chkColorType.Checked; }
                if (!m_initFlag) { m_pmxDraw.UpdateDraw(); }
            }
            catch (Exception)
            {

            }
        }

        // ボーン表示
        private void chkEnableBone_CheckedChanged(object sender, EventArgs e)
        {
            // This handler and the checkbox handlers after it have no null test or try, so they
            // may only fire once m_pmxDraw is assigned. During initialization the option is stored
            // but not redrawn.
            m_pmxDraw.Option_Bone.Enable = chkEnableBone.Checked;
            if (this.ViewToolControl != null) { ViewToolControl.TB_Bone.Checked = chkEnableBone.Checked; }
            if (!m_initFlag) m_pmxDraw.UpdateDraw();
        }

        // 表示不可ボーン
        private void chkEnableUVBone_CheckedChanged(object sender, EventArgs e)
        {
            // Hidden bones have their own flag and toolbar button, separate from the bone display
            // switch above.
            m_pmxDraw.Option_Bone.ShowUnVisibleBone = chkEnableUVBone.Checked;
            if (this.ViewToolControl != null) { ViewToolControl.TB_BoneI.Checked = chkEnableUVBone.Checked; }
            if (!m_initFlag) m_pmxDraw.UpdateDraw();
        }

        // 頂点表示
        private void chkEnableVertex_CheckedChanged(object sender, EventArgs e)
        {
            // Vertex points, selected vertices, normals and selected normals each have their own
            // flag on Option_VertexEf, and each handler sets one flag and mirrors it to its own
            // toolbar button.
            m_pmxDraw.Option_VertexEf.EnableVertex = chkEnableVertex.Checked;
            if (this.ViewToolControl != null) { ViewToolControl.TB_Vertex.Checked = chkEnableVertex.Checked; }
            if (!m_initFlag) m_pmxDraw.UpdateDraw();
        }

        // 選択された頂点を表示
        private void chkEnableVertexS_CheckedChanged(object sender, EventArgs e)
        {
            m_pmxDraw.Option_VertexEf.EnableSelectedVertex = chkEnableVertexS.Checked;
            if (this.ViewToolControl != null) { ViewToolControl.TB_VertexS.Checked = chkEnableVertexS.Checked; }
            if (!m_initFlag) m_pmxDraw.UpdateDraw();
        }

        // 選択された面を描画
        private void chkEnableFaceS_CheckedChanged(object sender, EventArgs e)
        {
            // Selected faces are held on Option_SelectedFace rather than Option_VertexEf.
            m_pmxDraw.Option_SelectedFace.Enable = chkEnableFaceS.Checked;
            if (this.ViewToolControl != null) { ViewToolControl.TB_FaceS.Checked = chkEnableFaceS.Checked; }
            if (!m_initFlag) m_pmxDraw.UpdateDraw();
        }

        // 法線表示
        private void chkEnableNormal_CheckedChanged(object sender, EventArgs e)
        {
            m_pmxDraw.Option_VertexEf.EnableNormal = chkEnableNormal.Checked;
            if (this.ViewToolControl != null) { ViewToolControl.TB_Normal.Checked = chkEnableNormal.Checked; }
            if (!m_initFlag) m_pmxDraw.UpdateDraw();
        }

        // 選択された頂点の法線を表示
        private void chkEnableNormalS_CheckedChanged(object sender, EventArgs e)
        {
            m_pmxDraw.Option_VertexEf.EnableSelectedNormal = chkEnableNormalS.Checked;
            if (this.ViewToolControl != null) { ViewToolControl.TB_NormalS.Checked = chkEnableNormalS.Checked; }
            if (!m_initFlag) m_pmxDraw.UpdateDraw();
        }

        // 剛体を表示する
        private void chkEnableBody_CheckedChanged(object sender, EventArgs e)
        {
            m_pmxDraw.Option_Body.Enable = chkEnableBody.Checked;
            if (this.ViewToolControl != null) { ViewToolControl.TB_Body.Checked = chkEnableBody.Checked; }
            if (!m_initFlag) m_pmxDraw.UpdateDraw();
        }

        // 剛体を面で描画する
        private void chkEnableSolidBody_CheckedChanged(object sender, EventArgs e)
        {
            // Showing bodies and drawing them solid are two separate flags; this one does not
            // switch the other.
            m_pmxDraw.Option_Body.EnableSolid = chkEnableSolidBody.Checked;
            if (this.ViewToolControl != null) { ViewToolControl.TB_SolidBody.Checked = chkEnableSolidBody.Checked; }
            if (!m_initFlag) m_pmxDraw.UpdateDraw();
        }

        // Jointを表示する
        private void chkEnableJoint_CheckedChanged(object sender, EventArgs e)
        {
            m_pmxDraw.Option_Joint.Enable = chkEnableJoint.Checked;
            if (this.ViewToolControl != null) { ViewToolControl.TB_Joint.Checked = chkEnableJoint.Checked; }
            if (!m_initFlag) m_pmxDraw.UpdateDraw();
        }

        // 座標軸サイズ
        private void numBodyAxis_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // The init guard returns before the assignment, so unlike the checkbox handlers,
                // values loaded during initialization are not pushed to the renderer here.
                if (m_initFlag) return;
                // The decimal from the NumericUpDown is narrowed to float for the option.
                m_pmxDraw.Option_Body.AxisLength = (float)numBodyAxis.Value;
                m_pmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }
        private void lblBodyAxis_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // Only a right click resets the value; other buttons do nothing.
                if (e.Button != MouseButtons.Right)
                    return;
                // Setting Value raises numBodyAxis_ValueChanged, which applies the default and
                // redraws unless m_initFlag is set. If the field already holds the default, no
                // change event fires.
                numBodyAxis.Value = (decimal)DrawBody.DefaultAxisLength;
            }
            catch (Exception)
            {
            }
        }

        // ジョイントのサイズ
        private void numJointSize_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) return;
                // Same guard and float conversion as the axis length.
                m_pmxDraw.Option_Joint.BoxSize = (float)numJointSize.Value;
                m_pmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }
        private void lblJointSize_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button != MouseButtons.Right)
                    return;
                // Right click restores the default box size through numJointSize_ValueChanged.
                numJointSize.Value = (decimal)DrawJoint.DefaultBoxSize;
            }
            catch (Exception)
            {
            }
        }

        // 点のカラー
        private void pictPoint_Click(object sender, EventArgs e)
        {
            Color color = default(Color);
            // The swatch and the option change only when ShowColorDialog returns true; the
            // swatch's current colour is passed in together with a ref that receives the pick.
            if (ShowColorDialog(pictPoint.BackColor, ref color))
            {
                pictPoint.BackColor = color;
                m_pmxDraw.Option_VertexEf.VertexColor = color;
                // Redraws without checking m_initFlag.
                m_pmxDraw.UpdateDraw();
            }
        }

        // 選択された頂点のカラー
        private void pictPointS_Click(object sender, EventArgs e)
        {
            // Neither this handler nor pictPoint_Click has a try block, so an exception from the
            // dialog or the renderer reaches the caller.
            Color color = default(Color);
            if (ShowColorDialog(pictPointS.BackColor, ref color))
            {
                pictPointS.BackColor = color;
                m_pmxDraw.Option_VertexEf.SelectedVertexColor = color;
                m_pmxDraw.UpdateDraw();
            }
        }

        // 頂点の描画サイズ
        private void numPointSize_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) return;
                // The renderer call receives the size plus true, and this handler makes no
                // separate UpdateDraw call.
                m_pmxDraw.SetVertexPointSize((float)numPointSize.Value, true);
            }
            catch (Exception)
            {
            }
        }
        private void lblPointSize_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button != MouseButtons.Right)
                    return;
                // Resets to the default point size, which then runs numPointSize_ValueChanged.
                numPointSize.Value = (decimal)DrawVertexEffect.DefaultPointSize;
            }
            catch (Exception)
            {
            }
        }

        // 法線のカラー
        private void pictNormal_Click(object sender, EventArgs e)
        {
            try
            {
                Color color = default(Color);
                if (ShowColorDialog(pictNormal.BackColor, ref color))
                {
                    pictNormal.BackColor = color;
                    m_pmxDraw.Option_VertexEf.NormalColor = color;
                    m_pmxDraw.UpdateDraw();
                }
            }
            catch (Exception)
            {
            }
        }

        // 選択された頂点の法線のカラー
        private void pictNormalS_Click(object sender, EventArgs e)
        {
            try
            {
                Color color = default(Color);
                if (ShowColorDialog(pictNormalS.BackColor, ref color))
                {
                    pictNormalS.BackColor = color;
                    m_pmxDraw.Option_VertexEf.SelectedNormalColor = color;
                    m_pmxDraw.UpdateDraw();
                }
            }
            catch (Exception)
            {
            }
        }

        // 法線の長さ
        private void numNormalLength_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) return;
                // Same pattern as the point size: the length plus true, with no UpdateDraw here.
                m_pmxDraw.SetNormalLength((float)numNormalLength.Value, true);
            }
            catch (Exception)
            {
            }
        }
        private void lblNormalLength_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button != MouseButtons.Right)
                    return;
                numNormalLength.Value = (decimal)DrawVertexEffect.DefaultNormalLength;
            }
            catch (Exception)
            {
            }
        }

        // バーテックスウェイト表示オンオフ
        private void chkEnableBoneWeight_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                m_pmxDraw.Option_VertexEf.EnableBoneWeight = chkEnableBoneWeight.Checked;
                // The toolbar is written only when its state differs from the checkbox.
                if (this.ViewToolControl != null && ViewToolControl.TB_Weight.Checked != chkEnableBoneWeight.Checked)
                    ViewToolControl.TB_Weight.Checked = chkEnableBoneWeight.Checked;
                if (!m_initFlag) m_pmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }
        // ウェイト表示・モデル非表示
        private void chkBoneWeight_Only_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // EnableWeightOnly is stored on m_pmxDraw itself rather than on Option_VertexEf.
                m_pmxDraw.EnableWeightOnly = chkBoneWeight_Only.Checked;
                if (this.ViewToolControl != null && ViewToolControl.TB_WeightOnly.Checked != chkBoneWeight_Only.Checked)
                    ViewToolControl.TB_WeightOnly.Checked = chkBoneWeight_Only.Checked;
                if (!m_initFlag) m_pmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }

        // 頂点のカリング
        private void chkFrontVertex_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_pmxDraw == null) { return; }
                m_pmxDraw.Option_VertexEf.VertexCulling = chkFrontVertex.Checked;
                if (this.ViewToolControl != null)
                {
                    ViewToolControl.TB_FrontVertex.Checked = m_pmxDraw.Option_VertexEf.VertexCulling;
                    // SetFroceUpdateToPosManager is called only when a toolbar is attached, since
                    // it sits inside this block.
                    m_pmxDraw.SetFroceUpdateToPosManager();
                }
                if (!m_initFlag) m_pmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }

        // 面ベースで前面検出
        private void chkFrontVertex_FaceBase_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_pmxDraw == null) { return; }
                // FaceBaseCulling has no toolbar mirror and no forced update; only the redraw
                // follows.
                m_pmxDraw.Option_VertexEf.FaceBaseCulling = chkFrontVertex_FaceBase.Checked;
                if (!m_initFlag) m_pmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }


        // ウェイトがついていない頂点の表示色
        private void pictNonEffect_Click(object sender, EventArgs e)
        {
            try
            {
                Color color = default(Color);
                if (ShowColorDialog(pictNonEffect.BackColor, ref color))
                {
                    pictNonEffect.BackColor = color;
                    m_pmxDraw.Option_VertexEf.WeightColorNone = color;
                    // Passes UpdatedEventArgs with Vertex = true to UpdateModel_Group instead of
                    // calling UpdateDraw.
                    m_pmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Vertex = true });
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region // 視野設定
        #region // 現在の数値を取得
        // 現在の数値を取得
        private void GetCurrentPars(out float f, out float near, out float far)
        {
            // Each field is parsed on its own. float.TryParse writes 0 to its out argument when
            // the text does not parse, so an empty or bad field yields 0 for that value. Callers
            // test viewY > 0f to refuse an angle that failed to parse or is not positive.
            f = SDXLib.CameraParameter.DefaultFieldOfViewY_Degree;
            near = SDXLib.CameraParameter.DefaultZNearPlane;
            far = SDXLib.CameraParameter.DefaultZNearPlane;
            float.TryParse(txtViewY.Text, out f);
            float.TryParse(txtNear.Text, out near);
            float.TryParse(txtFar.Text, out far);
        }
        #endregion

        // 画角
        private void txtViewY_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Only Return applies the value; other keys just edit the text.
                if (e.KeyCode == Keys.Return)
                {
                    float viewY, near, far;
                    GetCurrentPars(out viewY, out near, out far);
                    // All three fields are reparsed, so pressing Return here also applies whatever
                    // near and far currently read. Only the angle is checked; near and far are
                    // passed as parsed.
                    if (viewY > 0f)
                    {
                        // カメラすべてに設定
                        for (int i = 0; i < m_pmxDraw.CameraPara.Length; i++)
                            m_pmxDraw.CameraPara[i].CC.Camera.SetProjection(viewY, near, far);
                        m_pmxDraw.UpdateDraw();
                        try
                        {
                            // m_initFlag is raised while the track bar moves, so
                            // trkViewY_ValueChanged returns at once instead of writing the text
                            // back and calling this handler again.
                            m_initFlag = true;
                            // The value is truncated and then clamped to the bar's range. Typing
                            // 45.7 sets the bar to 45, and a value past Maximum sets Maximum,
                            // while the cameras keep the exact typed angle.
                            int val = (int)viewY;
                            val = val < trkViewY.Minimum ? trkViewY.Minimum : val;
                            val = val > trkViewY.Maximum ? trkViewY.Maximum : val;
                            trkViewY.Value = val;
                        }
                        finally
                        {
                            // Cleared in finally so that a failing assignment cannot leave later
                            // handlers skipping their work.
                            m_initFlag = false;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        // 画角 トラックバー
        private void trkViewY_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Returns during programmatic updates, including the one from txtViewY_KeyDown,
                // which prevents a loop.
                if (m_initFlag) { return; }
                // The bar's integer becomes the text, and a synthetic Return then runs the same
                // path as typing, so every camera is updated.
                txtViewY.Text = trkViewY.Value.ToString();
                KeyEventArgs e2 = new KeyEventArgs(Keys.Return);
                txtViewY_KeyDown(this, e2);
            }
            catch (Exception)
            {
            }
        }

        // 初期化
        private void btnPerseInit_Click(object sender, EventArgs e)
        {
            try
            {
                // The angle is reset without drawing, and the z-range reset then applies all three
                // values in one pass through txtNear_KeyDown.
                InitializeViewY(false);
                InitializeZRange(true);
            }
            catch (Exception)
            {
            }
        }

        // 視野初期化
        private void InitializeViewY(bool draw)
        {
            try
            {
                // Setting the bar raises trkViewY_ValueChanged unless m_initFlag is set, which
                // writes the integer into txtViewY and applies it. The next line then overwrites
                // the text with the default formatted to one decimal place.
                trkViewY.Value = (int)SDXLib.CameraParameter.DefaultFieldOfViewY_Degree;
                txtViewY.Text = SDXLib.CameraParameter.DefaultFieldOfViewY_Degree.ToString("#.#");
            }
            finally { m_initFlag = false; }
            // With draw false the fields hold the default, but no camera changes until a later
            // Return.
            if (draw)
            {
                KeyEventArgs e = new KeyEventArgs(Keys.Return);
                this.txtViewY_KeyDown(this, e);
            }
        }
        private void lblViewY1_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button != MouseButtons.Right)
                    return;
                // A right click restores the default angle and applies it to the cameras.
                InitializeViewY(true);
            }
            catch (Exception)
            {
            }
        }


        // ニアの値
        private void txtNear_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    float viewY, near, far;
                    GetCurrentPars(out viewY, out near, out far);
                    // Same as the angle handler: every camera gets the three parsed values, with
                    // no track bar to sync.
                    if (viewY > 0f)
                    {
                        // カメラすべてに設定
                        for (int i = 0; i < m_pmxDraw.CameraPara.Length; i++)
                            m_pmxDraw.CameraPara[i].CC.Camera.SetProjection(viewY, near, far);
                        m_pmxDraw.UpdateDraw();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        // ファー
        private void txtFar_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    float viewY, near, far;
                    GetCurrentPars(out viewY, out near, out far);
                    // Far also reparses the angle and near, so editing it reapplies all three
                    // values.
                    if (viewY > 0f)
                    {
                        // カメラすべてに設定
                        for (int i = 0; i < m_pmxDraw.CameraPara.Length; i++)
                            m_pmxDraw.CameraPara[i].CC.Camera.SetProjection(viewY, near, far);
                        m_pmxDraw.UpdateDraw();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        // ニアファー初期化
        private void InitializeZRange(bool draw)
        {
            // Near always goes back to 1.
            txtNear.Text = "1";

            // ファー設定
            int farBase = 1000;
            // Far is 1000 only when orthographic projection and z-size change are both on;
            // otherwise it is 1000 * 100 = 100000.
            if (chkPerseOff.Checked && chkPerseZSizeChange.Checked)
            {
                txtFar.Text = farBase.ToString();
            }
            else
            {
                txtFar.Text = (farBase * 100).ToString();
            }
            if (draw)
            {
                KeyEventArgs e = new KeyEventArgs(Keys.Return);
                // Applying through txtNear_KeyDown reparses angle, near and far, so all three
                // reach every camera.
                this.txtNear_KeyDown(this, e);
            }
        }


        private void lblZRange_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button != MouseButtons.Right)
                    return;
                InitializeZRange(true);
            }
            catch (Exception)
            {
            }
        }

        // パースを切る
        private void chkPerseOff_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // すべての値を再設定
                float viewY, near, far, h;
                // The current text values are read first so that switching projection keeps the
                // typed angle and near plane.
                GetCurrentPars(out viewY, out near, out far);

                if (chkPerseOff.Checked)
                {
                    ((SDXLib.CameraParameter)(this.m_pmxDraw.PrimaryCC.Camera)).OrthoProjection = true;

                    // The angle controls are disabled while orthographic projection is on and are
                    // enabled again in the else branch.
                    txtViewY.Enabled = false;
                    trkViewY.Enabled = false;
                    lblViewY1.Enabled = false;
                    // h is the factor applied to far when chkPerseZSizeChange is on. Going
                    // orthographic it is 0.01, so 100000 becomes 1000; going back it is
                    // PerseZSizeChangeCf.
                    h = 0.01f;
                }
                else
                {
                    ((SDXLib.CameraParameter)(this.m_pmxDraw.PrimaryCC.Camera)).OrthoProjection = false;

                    txtViewY.Enabled = true;
                    trkViewY.Enabled = true;
                    lblViewY1.Enabled = true;
                    h = PerseZSizeChangeCf;
                }
                // Without z-size change, far stays as typed.
                if (chkPerseZSizeChange.Checked)
                {
                    far *= h;
                    txtFar.Text = far.ToString();
                }
                // The reset button is disabled while orthographic projection is on.
                this.btnPerseInit.Enabled = !chkPerseOff.Checked;
                // The projection is applied to the primary camera only, unlike the text handlers,
                // which loop over all cameras.
                m_pmxDraw.PrimaryCC.Camera.SetProjection(viewY, near, far);
                if (this.ViewToolControl != null) { ViewToolControl.TB_PerseOff.Checked = chkPerseOff.Checked; }
                if (!m_initFlag) m_pmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region // 材質の設定
        // トゥーン描画 タイプ1
        private void rdToonOn_Type1_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Each toon radio ignores the event from the radio being cleared. Type1 maps to
                // ToonModeType.Core, Type2 to Tool and rdToonOff to Off.
                if (!rdToonOn_Type1.Checked) return;
                m_pmxDraw.PmxModel.ToonMode = PmxEditor.PmxModelEf.ToonModeType.Core;
                if (!m_initFlag) m_pmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }

        // トゥーン描画 タイプ2
        private void rdToonOn_Type2_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (!rdToonOn_Type2.Checked) return;
                m_pmxDraw.PmxModel.ToonMode = PmxEditor.PmxModelEf.ToonModeType.Tool;
                if (!m_initFlag) m_pmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }

        // トゥーン描画しない
        private void rdToonOff_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (!rdToonOff.Checked) return;
                m_pmxDraw.PmxModel.ToonMode = PmxEditor.PmxModelEf.ToonModeType.Off;
                if (!m_initFlag) m_pmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }

        // スフィア描画する
        private void chkSphere_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The sphere flag is copied straight from the checkbox, with no toolbar mirror.
                m_pmxDraw.PmxModel.EnableSphere = chkSphere.Checked;
                if (!m_initFlag) m_pmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }

        // エッジの太さ
        private void txtEdgeSize_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Return commits; text that does not parse leaves both the track bar and the
            // model unchanged.
            if (e.KeyCode == Keys.Return)
            {
                try
                {
                    float f;
                    if (float.TryParse(txtEdgeSize.Text, out f))
                    {
                        // The bar holds tenths clamped to 0..100. For example, 2.35 gives 23, and
                        // 15 gives 150, which is clamped to 100, while EdgeValue still receives
                        // the exact 15.
                        int trk = (int)(f * 10f);
                        trk = trk < 0 ? 0 : trk;
                        trk = trk > 100 ? 100 : trk;
                        // m_edgeEventFlag is raised around the bar update so that
                        // trkEdgeSize_Scroll, if raised, returns instead of reformatting the text.
                        this.m_edgeEventFlag = true;
                        trkEdgeSize.Value = trk;
                        m_pmxDraw.PmxModel.EdgeValue = f;
                        if (!m_initFlag) m_pmxDraw.UpdateDraw();
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Always cleared, including when parsing fails or an exception is swallowed.
                    this.m_edgeEventFlag = false;
                }
            }
        }

        // エッジの太さ トラックバー
        private void trkEdgeSize_Scroll(object sender, EventArgs e)
        {
            try
            {
                // Returns while the change comes from txtEdgeSize_KeyDown.
                if (this.m_edgeEventFlag) { return; }
                // A bar value of 23 becomes 2.3, shown as "2.30", and is then committed through a
                // synthetic Return.
                float sc = this.trkEdgeSize.Value / 10f;
                this.txtEdgeSize.Text = sc.ToString("0.00");
                this.txtEdgeSize_KeyDown(this, new KeyEventArgs(Keys.Return));
            }
            catch (Exception)
            {
            }
        }


        // エッジ使うか
        private void chkEdge_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                m_pmxDraw.PmxModel.EnableEdge = chkEdge.Checked;
                // The edge switch is mirrored to its toolbar button.
                if (this.ViewToolControl != null) { ViewToolControl.TB_Edge.Checked = chkEdge.Checked; }
                if (!m_initFlag) m_pmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// マルチサンプリング
        /// </summary>
        private void cmbMultiSamples_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Skipped during initialization, so filling the combo does not change the
                // multisampling setting.
                if (m_initFlag) return;
                int index = cmbMultiSamples.SelectedIndex;
                // An index of -1 means nothing is selected, and the handler does nothing.
                if (index < 0) return;
                // m_multiTypes is indexed by the combo position, so its order must match the
                // combo's items.
                this.m_pmxDraw.Manager.SetMultiSample(m_multiTypes[index]);
                this.m_pmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
