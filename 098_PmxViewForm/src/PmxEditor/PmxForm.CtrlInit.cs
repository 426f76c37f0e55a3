/*
 * Builds lookup tables that tie the editor's text boxes and other controls to the tab page they
 * sit on. It also colors the body-mode and collision-group swatches, and adds the soft body config
 * panel and the joint explanation box at runtime, with their menu and button handlers. The clear
 * methods blank exactly the text boxes registered as keys in those tables, so a box added to the
 * form but not registered here is not cleared. InitializeTextTabTable reads text boxes owned by
 * sbConfig, so sbConfig must already be assigned (as InitializeSoftBodyCtrl does) before it runs.
 * Static helpers read and set list box selections for both WinForms and WPF list boxes, and expand
 * face indices into three-per-face slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using System.Xml.Serialization;

using SlimDX;
using SlimDX.Direct3D9;
using PmxLib;

namespace PmxEditor
{
    partial class PmxForm : Form, PEPlugin.Pmx.IPXPmxConnector, PEPlugin.Pmd.IPEPmdConnector, PEPlugin.Form.IPEFormConnector
    {
        #region 初期化

        /// <summary>
        /// コントロールタブをキーにしたコントロールハッシュテーブル
        /// </summary>
        private void InitializeTextTabTable()
        {
            // Each call builds fresh dictionaries, so re-running the method does not hit duplicate
            // keys. Within one run, Dictionary.Add throws on a repeated key, so each control may
            // be registered only once per table.
            TextTabTable = new Dictionary<TextBox, TabPage>();
            // Only key membership carries meaning in this table; the stored value 0 is never read
            // in this code. The material name, texture, toon, sphere and memo boxes are the ones
            // marked.
            NoChangedEventTextCtrlTable = new Dictionary<TextBox, int>();
            // Holds the IK boxes again as a subset of TextTabTable. ClearTextCtrl therefore clears
            // them along with everything else, while ClearIKTextCtrl clears only these.
            IKTextTabTable = new Dictionary<TextBox, TabPage>();

            //情報画面
            TextTabTable.Add(txtInfo_ModelName, TabPage.Info);
            // Both info-page boxes map to the same tab; the value records the owning tab, not a
            // unique slot.
            TextTabTable.Add(txtInfo_Comment, TabPage.Info);

            //頂点
            TextTabTable.Add(txtVertex_PosX, TabPage.Vertex);
            TextTabTable.Add(txtVertex_PosY, TabPage.Vertex);
            TextTabTable.Add(txtVertex_PosZ, TabPage.Vertex);
            TextTabTable.Add(txtVertex_NormalX, TabPage.Vertex);
            TextTabTable.Add(txtVertex_NormalY, TabPage.Vertex);
            TextTabTable.Add(txtVertex_NormalZ, TabPage.Vertex);
            TextTabTable.Add(txtVertex_UV_X, TabPage.Vertex);
            TextTabTable.Add(txtVertex_UV_Y, TabPage.Vertex);
            TextTabTable.Add(txtVertex_UVA_X, TabPage.Vertex);
            TextTabTable.Add(txtVertex_UVA_Y, TabPage.Vertex);
            TextTabTable.Add(txtVertex_UVA_Z, TabPage.Vertex);
            TextTabTable.Add(txtVertex_UVA_W, TabPage.Vertex);
            TextTabTable.Add(txtVertex_WeightBone0, TabPage.Vertex);
            TextTabTable.Add(txtVertex_WeightBone1, TabPage.Vertex);
            TextTabTable.Add(txtVertex_WeightBone2, TabPage.Vertex);
            TextTabTable.Add(txtVertex_WeightBone3, TabPage.Vertex);
            TextTabTable.Add(txtVertex_Weight0, TabPage.Vertex);
            TextTabTable.Add(txtVertex_Weight1, TabPage.Vertex);
            TextTabTable.Add(txtVertex_Weight2, TabPage.Vertex);
            TextTabTable.Add(txtVertex_Weight3, TabPage.Vertex);
            TextTabTable.Add(txtVertex_SDEF_C_X, TabPage.Vertex);
            TextTabTable.Add(txtVertex_SDEF_C_Y, TabPage.Vertex);
            TextTabTable.Add(txtVertex_SDEF_C_Z, TabPage.Vertex);
            TextTabTable.Add(txtVertex_SDEF_R0_X, TabPage.Vertex);
            TextTabTable.Add(txtVertex_SDEF_R0_Y, TabPage.Vertex);
            TextTabTable.Add(txtVertex_SDEF_R0_Z, TabPage.Vertex);
            TextTabTable.Add(txtVertex_SDEF_R1_X, TabPage.Vertex);
            TextTabTable.Add(txtVertex_SDEF_R1_Y, TabPage.Vertex);
            TextTabTable.Add(txtVertex_SDEF_R1_Z, TabPage.Vertex);
            TextTabTable.Add(txtVertex_EdgeScale, TabPage.Vertex);

            //面
            TextTabTable.Add(txtFace_V0, TabPage.Face);
            TextTabTable.Add(txtFace_V1, TabPage.Face);
            TextTabTable.Add(txtFace_V2, TabPage.Face);

            //材質
            TextTabTable.Add(txtMaterial_Name, TabPage.Material);
            NoChangedEventTextCtrlTable.Add(txtMaterial_Name, 0);
            TextTabTable.Add(txtMaterial_Dif_R, TabPage.Material);
            TextTabTable.Add(txtMaterial_Dif_G, TabPage.Material);
            TextTabTable.Add(txtMaterial_Dif_B, TabPage.Material);
            TextTabTable.Add(txtMaterial_Dif_A, TabPage.Material);
            TextTabTable.Add(txtMaterial_Spe_R, TabPage.Material);
            TextTabTable.Add(txtMaterial_Spe_G, TabPage.Material);
            TextTabTable.Add(txtMaterial_Spe_B, TabPage.Material);
            TextTabTable.Add(txtMaterial_Spe_Pw, TabPage.Material);
            TextTabTable.Add(txtMaterial_Amb_R, TabPage.Material);
            TextTabTable.Add(txtMaterial_Amb_G, TabPage.Material);
            TextTabTable.Add(txtMaterial_Amb_B, TabPage.Material);
            TextTabTable.Add(txtMaterial_EdgeSize, TabPage.Material);
            TextTabTable.Add(txtMaterial_EdgeCol_R, TabPage.Material);
            TextTabTable.Add(txtMaterial_EdgeCol_G, TabPage.Material);
            TextTabTable.Add(txtMaterial_EdgeCol_B, TabPage.Material);
            TextTabTable.Add(txtMaterial_EdgeCol_A, TabPage.Material);
            TextTabTable.Add(txtMaterial_Tex, TabPage.Material);
            NoChangedEventTextCtrlTable.Add(txtMaterial_Tex, 0);
            TextTabTable.Add(txtMaterial_Toon, TabPage.Material);
            NoChangedEventTextCtrlTable.Add(txtMaterial_Toon, 0);
            TextTabTable.Add(txtMaterial_Sph, TabPage.Material);
            NoChangedEventTextCtrlTable.Add(txtMaterial_Sph, 0);
            TextTabTable.Add(txtMaterial_Memo, TabPage.Material);
            NoChangedEventTextCtrlTable.Add(txtMaterial_Memo, 0);

            //ボーン
            TextTabTable.Add(txtBone_Name, TabPage.Bone);
            TextTabTable.Add(txtBone_PosX, TabPage.Bone);
            TextTabTable.Add(txtBone_PosY, TabPage.Bone);
            TextTabTable.Add(txtBone_PosZ, TabPage.Bone);
            TextTabTable.Add(txtBone_Parent, TabPage.Bone);
            TextTabTable.Add(txtBone_ToBone, TabPage.Bone);
            TextTabTable.Add(txtBone_ToOffsetX, TabPage.Bone);
            TextTabTable.Add(txtBone_ToOffsetY, TabPage.Bone);
            TextTabTable.Add(txtBone_ToOffsetZ, TabPage.Bone);
            TextTabTable.Add(txtBone_Level, TabPage.Bone);
            TextTabTable.Add(txtBone_AppendRatio, TabPage.Bone);
            TextTabTable.Add(txtBone_AppendParent, TabPage.Bone);
            TextTabTable.Add(txtBone_AxisX, TabPage.Bone);
            TextTabTable.Add(txtBone_AxisY, TabPage.Bone);
            TextTabTable.Add(txtBone_AxisZ, TabPage.Bone);
            TextTabTable.Add(txtBone_LocalX_X, TabPage.Bone);
            TextTabTable.Add(txtBone_LocalX_Y, TabPage.Bone);
            TextTabTable.Add(txtBone_LocalX_Z, TabPage.Bone);
            TextTabTable.Add(txtBone_LocalZ_X, TabPage.Bone);
            TextTabTable.Add(txtBone_LocalZ_Y, TabPage.Bone);
            TextTabTable.Add(txtBone_LocalZ_Z, TabPage.Bone);
            TextTabTable.Add(txtIK_Target, TabPage.Bone);
            TextTabTable.Add(txtIK_Loop, TabPage.Bone);
            TextTabTable.Add(txtIK_LimitOnce, TabPage.Bone);
            // The six IK angle-limit boxes map to the IKLink tab, while target, loop and
            // per-iteration limit stay on the Bone tab, even though all nine are IK fields.
            TextTabTable.Add(txtIK_Limit_XL, TabPage.IKLink);
            TextTabTable.Add(txtIK_Limit_XH, TabPage.IKLink);
            TextTabTable.Add(txtIK_Limit_YL, TabPage.IKLink);
            TextTabTable.Add(txtIK_Limit_YH, TabPage.IKLink);
            TextTabTable.Add(txtIK_Limit_ZL, TabPage.IKLink);
            TextTabTable.Add(txtIK_Limit_ZH, TabPage.IKLink);
            TextTabTable.Add(txtBone_ExtKey, TabPage.Bone);

            IKTextTabTable.Add(txtIK_Target, TabPage.Bone);
            IKTextTabTable.Add(txtIK_Loop, TabPage.Bone);
            IKTextTabTable.Add(txtIK_LimitOnce, TabPage.Bone);
            IKTextTabTable.Add(txtIK_Limit_XL, TabPage.IKLink);
            IKTextTabTable.Add(txtIK_Limit_XH, TabPage.IKLink);
            IKTextTabTable.Add(txtIK_Limit_YL, TabPage.IKLink);
            IKTextTabTable.Add(txtIK_Limit_YH, TabPage.IKLink);
            IKTextTabTable.Add(txtIK_Limit_ZL, TabPage.IKLink);
            IKTextTabTable.Add(txtIK_Limit_ZH, TabPage.IKLink);

            //モーフ
            TextTabTable.Add(txtMorph_Name, TabPage.Morph);
            // The morph name belongs to the Morph tab, but the index, the offset components and
            // the ratio belong to MorphOffset.
            TextTabTable.Add(txtMorph_Index, TabPage.MorphOffset);
            TextTabTable.Add(txtMorph_TX, TabPage.MorphOffset);
            TextTabTable.Add(txtMorph_TY, TabPage.MorphOffset);
            TextTabTable.Add(txtMorph_TZ, TabPage.MorphOffset);
            TextTabTable.Add(txtMorph_TW, TabPage.MorphOffset);
            TextTabTable.Add(txtMorph_RX, TabPage.MorphOffset);
            TextTabTable.Add(txtMorph_RY, TabPage.MorphOffset);
            TextTabTable.Add(txtMorph_RZ, TabPage.MorphOffset);
            TextTabTable.Add(txtMorph_Ratio, TabPage.MorphOffset);

            //表示枠
            TextTabTable.Add(txtNode_Name, TabPage.Node);

            //剛体
            TextTabTable.Add(txtBody_Name, TabPage.Body);
            TextTabTable.Add(txtBody_Size1, TabPage.Body);
            TextTabTable.Add(txtBody_Size2, TabPage.Body);
            TextTabTable.Add(txtBody_Size3, TabPage.Body);
            TextTabTable.Add(txtBody_PosX, TabPage.Body);
            TextTabTable.Add(txtBody_PosY, TabPage.Body);
            TextTabTable.Add(txtBody_PosZ, TabPage.Body);
            TextTabTable.Add(txtBody_RotX, TabPage.Body);
            TextTabTable.Add(txtBody_RotY, TabPage.Body);
            TextTabTable.Add(txtBody_RotZ, TabPage.Body);
            TextTabTable.Add(txtBody_Mass, TabPage.Body);
            TextTabTable.Add(txtBody_PositionDamping, TabPage.Body);
            TextTabTable.Add(txtBody_RotationDamping, TabPage.Body);
            TextTabTable.Add(txtBody_Restitution, TabPage.Body);
            TextTabTable.Add(txtBody_Friction, TabPage.Body);

            //ジョイント
            TextTabTable.Add(txtJoint_Name, TabPage.Joint);
            TextTabTable.Add(txtJoint_PosX, TabPage.Joint);
            TextTabTable.Add(txtJoint_PosY, TabPage.Joint);
            TextTabTable.Add(txtJoint_PosZ, TabPage.Joint);
            TextTabTable.Add(txtJoint_RotX, TabPage.Joint);
            TextTabTable.Add(txtJoint_RotY, TabPage.Joint);
            TextTabTable.Add(txtJoint_RotZ, TabPage.Joint);
            TextTabTable.Add(txtJoint_Limit_MovX_L, TabPage.Joint);
            TextTabTable.Add(txtJoint_Limit_MovX_H, TabPage.Joint);
            TextTabTable.Add(txtJoint_Limit_MovY_L, TabPage.Joint);
            TextTabTable.Add(txtJoint_Limit_MovY_H, TabPage.Joint);
            TextTabTable.Add(txtJoint_Limit_MovZ_L, TabPage.Joint);
            TextTabTable.Add(txtJoint_Limit_MovZ_H, TabPage.Joint);
            TextTabTable.Add(txtJoint_Limit_RotX_L, TabPage.Joint);
            TextTabTable.Add(txtJoint_Limit_RotX_H, TabPage.Joint);
            TextTabTable.Add(txtJoint_Limit_RotY_L, TabPage.Joint);
            TextTabTable.Add(txtJoint_Limit_RotY_H, TabPage.Joint);
            TextTabTable.Add(txtJoint_Limit_RotZ_L, TabPage.Joint);
            TextTabTable.Add(txtJoint_Limit_RotZ_H, TabPage.Joint);
            TextTabTable.Add(txtJoint_Cf_MovX, TabPage.Joint);
            TextTabTable.Add(txtJoint_Cf_MovY, TabPage.Joint);
            TextTabTable.Add(txtJoint_Cf_MovZ, TabPage.Joint);
            TextTabTable.Add(txtJoint_Cf_RotX, TabPage.Joint);
            TextTabTable.Add(txtJoint_Cf_RotY, TabPage.Joint);
            TextTabTable.Add(txtJoint_Cf_RotZ, TabPage.Joint);

            //ソフトボディ
            TextTabTable.Add(txtSoftBody_Name, TabPage.SoftBody);
            TextTabTable.Add(txtSoftBody_Mass, TabPage.SoftBody);
            TextTabTable.Add(txtSoftBody_Margin, TabPage.SoftBody);
            // These two boxes live inside the sbConfig panel rather than on the form directly.
            // This line fails if sbConfig has not been created yet.
            TextTabTable.Add(sbConfig.txtSoftBody_BendingLinkDistance, TabPage.SoftBody);
            TextTabTable.Add(sbConfig.txtSoftBody_ClusterCount, TabPage.SoftBody);

            // A separate table typed by Control holds the non-text controls: labels, the UVA combo
            // box, the edge-color picture box, and radio and check boxes. Keeping them apart means
            // ClearTextCtrl never touches them.
            CtrlToTabTable = new Dictionary<Control, TabPage>();
            //頂点タブ　ラベル
            CtrlToTabTable.Add(lblVertex_Position, TabPage.Vertex);
            CtrlToTabTable.Add(lblVertex_Normal, TabPage.Vertex);
            CtrlToTabTable.Add(lblVertex_UV, TabPage.Vertex);
            CtrlToTabTable.Add(cmbVertex_UVA, TabPage.Vertex);
            CtrlToTabTable.Add(lblVertex_SDEF_C0, TabPage.Vertex);
            CtrlToTabTable.Add(lblVertex_SDEF_R0, TabPage.Vertex);
            CtrlToTabTable.Add(lblVertex_SDEF_R1, TabPage.Vertex);
            //面タブ ラベル
            CtrlToTabTable.Add(lblFace_Vertex, TabPage.Face);
            //材質タブ ラベル
            CtrlToTabTable.Add(lblMaterial_DifLabel, TabPage.Material);
            CtrlToTabTable.Add(lblMaterial_SpeLabel, TabPage.Material);
            CtrlToTabTable.Add(lblMaterial_AmbLabel, TabPage.Material);
            CtrlToTabTable.Add(pictMaterial_EdgeCol, TabPage.Material);
            //ボーンタブ ラベル
            CtrlToTabTable.Add(lblBone_Position, TabPage.Bone);
            CtrlToTabTable.Add(rdBone_ToOffset, TabPage.Bone);
            CtrlToTabTable.Add(chkBone_Axis, TabPage.Bone);
            CtrlToTabTable.Add(lblBone_LocalX, TabPage.Bone);
            CtrlToTabTable.Add(lblBone_LocalZ, TabPage.Bone);
            //IKタブ ラベル
            CtrlToTabTable.Add(lblIK_LimitX, TabPage.IKLink);
            CtrlToTabTable.Add(lblIK_LimitY, TabPage.IKLink);
            CtrlToTabTable.Add(lblIK_LimitZ, TabPage.IKLink);
            //モーフオフセット ラベル
            CtrlToTabTable.Add(lblMorph_T, TabPage.MorphOffset);
            CtrlToTabTable.Add(lblMorph_R, TabPage.MorphOffset);
            CtrlToTabTable.Add(chkMorph_Local, TabPage.MorphOffset);
            //剛体タブ ラベル
            CtrlToTabTable.Add(lblBody_SizeName1, TabPage.Body);
            CtrlToTabTable.Add(lblBody_Position, TabPage.Body);
            CtrlToTabTable.Add(lblBody_Rotation, TabPage.Body);
            //ジョイントタブ ラベル
            CtrlToTabTable.Add(lblJoint_Position, TabPage.Joint);
            CtrlToTabTable.Add(lblJoint_Rotation, TabPage.Joint);
            CtrlToTabTable.Add(lblJoint_Limit_MovX, TabPage.Joint);
            CtrlToTabTable.Add(lblJoint_Limit_MovY, TabPage.Joint);
            CtrlToTabTable.Add(lblJoint_Limit_MovZ, TabPage.Joint);
            CtrlToTabTable.Add(lblJoint_Limit_RotX, TabPage.Joint);
            CtrlToTabTable.Add(lblJoint_Limit_RotY, TabPage.Joint);
            CtrlToTabTable.Add(lblJoint_Limit_RotZ, TabPage.Joint);
            CtrlToTabTable.Add(lblJoint_SpCf_Mov, TabPage.Joint);
            CtrlToTabTable.Add(lblJoint_SpCf_Rot, TabPage.Joint);
        }

        private void InitializeBodyCtrlColor()
        {
            // Body-mode swatches take colors 0 to 2, one per mode picture box.
            pictBodyMode1.BackColor = ListItemColor_BodyMode.GetColor(0);
            pictBodyMode2.BackColor = ListItemColor_BodyMode.GetColor(1);
            pictBodyMode3.BackColor = ListItemColor_BodyMode.GetColor(2);

            // The chained assignment gives the rigid body label and the soft body label of the
            // same group one color. Indices 0 to 15 cover sixteen groups, so group n uses color
            // n-1.
            lblSoftBodyG1.BackColor = lblBodyG1.BackColor = ListItemColor_BodyGroup.GetColor(0);
            lblSoftBodyG2.BackColor = lblBodyG2.BackColor = ListItemColor_BodyGroup.GetColor(1);
            lblSoftBodyG3.BackColor = lblBodyG3.BackColor = ListItemColor_BodyGroup.GetColor(2);
            lblSoftBodyG4.BackColor = lblBodyG4.BackColor = ListItemColor_BodyGroup.GetColor(3);
            lblSoftBodyG5.BackColor = lblBodyG5.BackColor = ListItemColor_BodyGroup.GetColor(4);
            lblSoftBodyG6.BackColor = lblBodyG6.BackColor = ListItemColor_BodyGroup.GetColor(5);
            lblSoftBodyG7.BackColor = lblBodyG7.BackColor = ListItemColor_BodyGroup.GetColor(6);
            lblSoftBodyG8.BackColor = lblBodyG8.BackColor = ListItemColor_BodyGroup.GetColor(7);
            lblSoftBodyG9.BackColor = lblBodyG9.BackColor = ListItemColor_BodyGroup.GetColor(8);
            lblSoftBodyG10.BackColor = lblBodyG10.BackColor = ListItemColor_BodyGroup.GetColor(9);
            lblSoftBodyG11.BackColor = lblBodyG11.BackColor = ListItemColor_BodyGroup.GetColor(10);
            lblSoftBodyG12.BackColor = lblBodyG12.BackColor = ListItemColor_BodyGroup.GetColor(11);
            lblSoftBodyG13.BackColor = lblBodyG13.BackColor = ListItemColor_BodyGroup.GetColor(12);
            lblSoftBodyG14.BackColor = lblBodyG14.BackColor = ListItemColor_BodyGroup.GetColor(13);
            lblSoftBodyG15.BackColor = lblBodyG15.BackColor = ListItemColor_BodyGroup.GetColor(14);
            lblSoftBodyG16.BackColor = lblBodyG16.BackColor = ListItemColor_BodyGroup.GetColor(15);
        }

        /// <summary>
        /// ソフトボディコントロールを初期化する
        /// </summary>
        private void InitializeSoftBodyCtrl()
        {
            // The panel starts disabled and hidden; nothing here shows it.
            sbConfig = new SoftBodyConfig();
            sbConfig.Enabled = false;
            sbConfig.Visible = false;
            // Position and size are absolute pixels. The Top|Right anchor keeps the panel at a
            // fixed distance from the right edge when the tab is resized.
            sbConfig.Location = new Point(176, 307);
            sbConfig.Size = new Size(454, 350);
            sbConfig.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // The panel is placed on tabPage11, and its text boxes are registered in TextTabTable
            // later.
            tabPage11.Controls.Add(sbConfig);

            //プリセットをロードしてメニューを再構築する
            LoadSoftBodyPreset();
            //リロード
            CMenuItem_SoftBodyPreset_Reload.Click += (sender, e) =>
            {
                // Any exception during reload is swallowed, so a failed reload leaves the combo
                // box in whatever state it reached, with no message.
                try
                {
                    LoadSoftBodyPreset();
                }
                catch (Exception) { }
            };
            //プリセットファイルを開く
            CMenuItem_SoftBodyPreset_Open.Click += (sender, e) =>
            {
                try
                {
                    // Opens the preset file itself with the shell's associated program. A warning
                    // is shown only when the path is empty or the file does not exist.
                    string path = CommonPath.TemplatePath_SoftBody;
                    if (!string.IsNullOrEmpty(path) && File.Exists(path))
                    {
                        Process.Start(path);
                    }
                    else
                    {
                        MessageBox.Show("ファイルオープンに失敗しました.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                catch (Exception) { }
            };
            //選択中の剛体の内容をプリセット用形式でクリップボードにコピー
            CMenuItem_SoftBodyPreset_Copy.Click += (sender, e) =>
            {
                try
                {
                    // The indices come back sorted, so with several soft bodies selected only the
                    // lowest-indexed one is copied. An empty selection copies nothing.
                    int[] indices = GetSelectedIndices(lstSoftBody, true);
                    if (indices.Length == 0) return;

                    // The list is reached through a cast of m_pmx to Pmx, and the result is
                    // checked for null before use.
                    PmxSoftBody sb = CP.SafeGet(((Pmx)m_pmx).SoftBodyList, indices[0]);
                    if (sb == null) return;

                    // The template is created with the soft body's own name and written to the
                    // clipboard as text. Clipboard failures fall into the empty catch.
                    Clipboard.SetText(SoftBodyTemplate.ToText(SoftBodyTemplate.Create(sb.Name, sb)));
                }
                catch (Exception) { }
            };
        }

        /// <summary>
        /// ジョイントコントロールを初期化する
        /// </summary>
        private void InitializeJointExplain()
        {
            // The box is created with zero height but anchored Top|Bottom|Right. It stretches only
            // when the form grows taller, which is what the explain button's height toggle does.
            txtJointExplain = new TextBox();
            txtJointExplain.Enabled = true;
            txtJointExplain.Visible = true;
            txtJointExplain.ReadOnly = true;
            txtJointExplain.Location = new Point(186, 316);
            txtJointExplain.Size = new Size(447, 0);
            txtJointExplain.Multiline = true;
            txtJointExplain.ScrollBars = ScrollBars.Vertical;
            txtJointExplain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            tabPage10.Controls.Add(txtJointExplain);

            //実パスを使う
            if (File.Exists(CommonPath.JointExplainPath))
            {
                //シフトJIS
                string[] lines = File.ReadAllLines(CommonPath.JointExplainPath, Encoding.GetEncoding("shift_jis"));
                // The file is decoded as Shift_JIS. If the file is absent the box stays empty, and
                // there is no error handling around the read.
                txtJointExplain.Lines = lines;
            }

            //ジョイント説明を開くボタン
            btnJoint_Explain.Click += (sender, e) =>
            {
                try
                {
                    // Toggles the form between its starting height and 200 pixels taller. For
                    // example, with FormStartSize.Height 600 the target is 800: at height 600 a
                    // click grows it to 800, and the next click returns it to 600.
                    int height = Height;
                    int exPlusH = FormStartSize.Height + 200;

                    // The comparison is against current height, so a form the user resized to 900
                    // is shrunk back to the start height on the next click.
                    if (height < exPlusH)
                    {
                        Height = exPlusH;
                    }
                    else
                    {
                        // Resets to the start height regardless of how tall the form was before
                        // the click.
                        Height = FormStartSize.Height;
                    }
                }
                catch (Exception) { }
            };
        }

        /// <summary>
        /// プリセットディレクトリからソフトボディテンプレートをロード
        /// </summary>
        private void LoadSoftBodyPreset()
        {
            // The "-" placeholder always occupies index 0, so the template at position i of
            // PmxTemplateManagerS.SoftBody appears at combo index i+1.
            cmbSoftBody_Preset.Items.Clear();
            cmbSoftBody_Preset.Items.Add("-");

            // Templates are reloaded before counting, so the menu reflects the current files. The
            // previous combo selection is lost by the Clear.
            PmxTemplateManagerS.Reload();

            int n = PmxTemplateManagerS.SoftBody.Count;
            for (int i = 0; i < n; i++)
            {
                // Only template names are listed; selecting by index later depends on this order
                // matching SoftBody.
                cmbSoftBody_Preset.Items.Add(PmxTemplateManagerS.SoftBody[i].Name);
            }
            CE.AdjustDropWidth(cmbSoftBody_Preset);
        }

        #endregion


        #region クリア処理

        /// <summary>
        /// Blanks every registered text box, including the IK boxes and the two sbConfig boxes.
        /// Setting Text raises each box's TextChanged event.
        /// </summary>
        private void ClearTextCtrl()
        {
            foreach (TextBox ctrl in TextTabTable.Keys)
            {
                ctrl.Text = "";
            }
        }
        /// <summary>
        /// Clears only the IK subset and resets the link label to "-", leaving the rest of the bone
        /// tab untouched.
        /// </summary>
        private void ClearIKTextCtrl()
        {
            foreach (TextBox ctrl in IKTextTabTable.Keys)
            {
                ctrl.Text = "";
            }
            lblIK_Link.Text = "-";
        }
        #endregion


        #region ユーティリティ
        /// <summary>
        /// Expands each selected face index f into the three consecutive slots 3f, 3f+1 and 3f+2,
        /// in selection order. For example, [2, 5] becomes [6, 7, 8, 15, 16, 17]. An empty input
        /// gives an empty array.
        /// </summary>
        public static int[] ToPmdFaceIndices(int[] listSelect)
        {
            int[] ret = new int[listSelect.Length * 3];
            for (int i = 0; i < listSelect.Length; i++)
            {
                int index = i * 3;
                ret[index] = listSelect[i] * 3;
                ret[index + 1] = ret[index] + 1;
                ret[index + 2] = ret[index] + 2;
            }
            return ret;
        }

        /// <summary>
        /// Copies the WinForms SelectedIndices collection into an array and, by default, sorts it
        /// ascending. With no selection an empty array is returned, sorted or not.
        /// </summary>
        public static int[] GetSelectedIndices(System.Windows.Forms.ListBox lstCtrl, bool sort = true)
        {
            int c = lstCtrl.SelectedIndices.Count;
            int[] ret = new int[c];
            if (c > 0)
            {
                lstCtrl.SelectedIndices.CopyTo(ret, 0);
            }

            if (sort)
            {
                List<int> list = new List<int>(ret);
                list.Sort();
                ret = list.ToArray();
            }
            return ret;
        }

        /// <summary>
        /// The WPF list box exposes selected items, not indices, so each item is mapped back with
        /// Items.IndexOf. That returns the first equal item, so duplicate equal items in the list
        /// all map to the same index. An empty selection returns early.
        /// </summary>
        public static int[] GetSelectedIndices(System.Windows.Controls.ListBox lstCtrl, bool sort = true)
        {
            int c = lstCtrl.SelectedItems.Count;
            if (c <= 0) return new int[0];
            List<int> list = new List<int>(c);
            foreach (object obj in lstCtrl.SelectedItems)
            {
                list.Add(lstCtrl.Items.IndexOf(obj));
            }
            // Sorting is ascending; unsorted output follows the order of SelectedItems.
            if (sort)
            {
                list.Sort();
            }

            return list.ToArray();
        }

        /// <summary>
        /// Selects a single index or clears the selection. Setting -1 first clears any existing
        /// selection, so only ix remains selected even in a multi-select list. An out-of-range ix
        /// just clears, and exceptions are swallowed.
        /// </summary>
        public static void SafeSetSelectedIndices(System.Windows.Forms.ListBox lstCtrl, int ix)
        {
            try
            {
                if (0 <= ix && ix < lstCtrl.Items.Count)
                {
                    lstCtrl.SelectedIndex = -1;
                    lstCtrl.SelectedIndex = ix;
                }
                else
                {
                    lstCtrl.SelectedIndex = -1;
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Same behavior as the WinForms overload, applied to a WPF ListBox: out of range clears,
        /// in range replaces the selection with ix.
        /// </summary>
        public static void SafeSetSelectedIndices(System.Windows.Controls.ListBox lstCtrl, int ix)
        {
            try
            {
                if (0 <= ix && ix < lstCtrl.Items.Count)
                {
                    lstCtrl.SelectedIndex = -1;
                    lstCtrl.SelectedIndex = ix;
                }
                else
                {
                    lstCtrl.SelectedIndex = -1;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// BeginUpdate and EndUpdate suppress redrawing while many items are selected one by one.
        /// The selection is cleared first, so the result is exactly the valid entries of ix; an
        /// empty array leaves nothing selected.
        /// </summary>
        public static void SetSelectedIndices(System.Windows.Forms.ListBox lstCtrl, int[] ix)
        {
            lstCtrl.BeginUpdate();
            lstCtrl.ClearSelected();
            for (int i = 0; i < ix.Length; i++)
            {
                // Entries failing the range check against 0 and Count-1 are skipped silently
                // rather than throwing.
                if (CP.InRange(0, lstCtrl.Items.Count - 1, ix[i]))
                {
                    lstCtrl.SetSelected(ix[i], true);
                }
            }
            lstCtrl.EndUpdate();
        }
        /// <summary>
        /// The WPF version adds the item objects to SelectedItems, after clearing, and skips
        /// out-of-range indices the same way. It has no update batching.
        /// </summary>
        public static void SetSelectedIndices(System.Windows.Controls.ListBox lstCtrl, int[] ix)
        {
            lstCtrl.SelectedItems.Clear();
            for (int i = 0; i < ix.Length; i++)
            {
                if (CP.InRange(0, lstCtrl.Items.Count - 1, ix[i]))
                {
                    lstCtrl.SelectedItems.Add(lstCtrl.Items[ix[i]]);
                }
            }
        }
        #endregion


    }
}
