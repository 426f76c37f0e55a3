/*
 * Provides a fixed dialog that drives the knife and extension editing modes of a PMXDrawEdit and
 * mirrors that editor's state back into its controls. Initialize must be called once after
 * construction. It stores the editor, fills the combo boxes and the fifteen-entry table that maps
 * radio buttons to ExtensionModeType values, and subscribes lambdas to the editor's mode, cursor,
 * model and selection events. Control handlers write user choices into editor properties, and the
 * lambdas update the controls with m_initFlag raised so those handlers skip writing back. Menu
 * items run undo, redo and bulk bone or body settings through the editor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using CommonLib;
using CommonLib.Control;
using PEPlugin;
using SlimDX;

namespace PmxViewForm
{
    //------------------------------------------------------------------
    internal class PmxViewEditExtension : System.Windows.Forms.Form, PEPlugin.View.IPEExtensionEditConnector, PEPlugin.View.IPEBaseWindowConnector
    {
        /// <summary>
        /// ExMode内容.
        /// </summary>
        private class ExModeData
        {
            /// <summary>
            /// Radio button whose checked state selects Mode; the tab and radio handlers find
            /// entries by comparing against this reference.
            /// </summary>
            public RadioButton RB
            {
                get;
                set;
            }
            /// <summary>
            /// Extension mode sent to PMXDrawEdit.ExtensionMode when RB is checked, and matched
            /// against it when the editor reports a mode change.
            /// </summary>
            public PMXDrawEdit.ExtensionModeType Mode
            {
                get;
                set;
            }
            /// <summary>
            /// Caption shown framed in lblExtensionText; InitializeExMode copies it from RB.Text
            /// after building the table.
            /// </summary>
            public string Text
            {
                get;
                set;
            }
            public ExModeData()
            {
            }
        }
    

        /// <summary>
        /// 自フォーム焼け防止クラス.
        /// </summary>
        public PmxLib.FormCloseHide CloseHide
        {
            get;
            private set;
        }

        //-----

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public PmxViewEditExtension()
        {
            // InitializeComponent has to run first so that the controls exist before FormCloseHide
            // receives this form.
            this.InitializeComponent();
            this.CloseHide = new PmxLib.FormCloseHide(this);
        }


        /// <summary>
        /// 初期化処理.
        /// </summary>
        /// <param name="pmxDraw"></param>
        public void Initialize(PMXDrawEdit pmxDraw)
        {
            // The editor is stored before anything else because the combo box defaults set in
            // Initialize_cmbBox and every handler below reach it through m_pmxDraw.
            m_pmxDraw = pmxDraw;
            // Sets the colour of both toggle buttons from their current Checked state: blue when
            // on, gray when off.
            this.SetColor_KnifeStartCheck();
            this.SetColor_ExtensionStartCheck();

            // Only the Return key commits the cursor origin; other keys just edit the text.
            this.txtOrgX.KeyDown += Event_CursorTextKeyDown;
            this.txtOrgY.KeyDown += Event_CursorTextKeyDown;
            this.txtOrgZ.KeyDown += Event_CursorTextKeyDown;

            //Combobox初期化.
            this.Initialize_cmbBox();

            // m_exMode must exist before the ExtensionModeChanged lambda below can run, because
            // that lambda and both extension mode handlers index it.
            this.InitializeExMode();

            //-------
            this.txtBodySizeX.KeyDown += Event_BodySizeTextKeyDown;
            // Like the origin boxes, the body size boxes commit on Return through
            // Event_BodySizeTextKeyDown.
            this.txtBodySizeY.KeyDown += Event_BodySizeTextKeyDown;
            this.txtBodySizeZ.KeyDown += Event_BodySizeTextKeyDown;

            //ナイフから別の物に変わったときの処理
            m_pmxDraw.OperateModeChanged += (sender, e) =>
            {
                try
                {
                    // Raising m_initFlag makes the CheckedChanged handlers return early, so
                    // setting the toggle buttons here does not assign OperateMode again from
                    // inside its own change event; finally clears it even if a step throws.
                    m_initFlag = true;
                    // On entering knife mode the current ShowWirePlus is stored in m_preWire and
                    // then forced on. On leaving it, shown by PreOperateMode being EditKnife, the
                    // stored value is restored.
                    if (m_pmxDraw.OperateMode == PMXDrawEdit.OperateModeType.EditKnife)
                    {
                        //ナイフ編集開始.
                        chkKnifeStart.Checked = true;
                        // The old value must be read before the next line overwrites it, or the
                        // restore on leaving knife mode would always turn the wire display back
                        // on.
                        m_preWire = m_pmxDraw.ShowWirePlus;
                        m_pmxDraw.ShowWirePlus = true;
                        m_pmxDraw.OnShowStateChanged();
                        m_pmxDraw.UpdateDraw();
                    }
                    else if (m_pmxDraw.PreOperateMode == PMXDrawEdit.OperateModeType.EditKnife)
                    {
                        //ナイフ => 他の操作
                        chkKnifeStart.Checked = false;
                        m_pmxDraw.ShowWirePlus = m_preWire;
                        m_pmxDraw.OnShowStateChanged();
                        m_pmxDraw.UpdateDraw();
                    }

                    // This check is separate from the knife block. A direct switch from knife to
                    // extension therefore unchecks the knife button and checks the extension
                    // button in one event.
                    if (m_pmxDraw.OperateMode == PMXDrawEdit.OperateModeType.EditExtension)
                    {
                        chkExtensionStart.Checked = true;
                    }
                    else if (m_pmxDraw.PreOperateMode == PMXDrawEdit.OperateModeType.EditExtension)
                    {
                        chkExtensionStart.Checked = false;
                    }

                }
                finally
                {
                    m_initFlag = false;
                }
            };

            //拡張モード変更.
            m_pmxDraw.ExtensionModeChanged += (sender, e) =>
            {
                try
                {
                    m_initFlag = true;
                    // All fifteen entries are scanned. The matching entry's radio is checked and
                    // its caption is framed, e.g. "剛体追加" becomes "- 剛体追加 -". If no entry matches,
                    // the label and radios stay unchanged.
                    for (int i = 0; i < m_exMode.Length; i++)
                    {
                        if (m_pmxDraw.ExtensionMode == m_exMode[i].Mode)
                        {
                            lblExtensionText.Text = "- " + m_exMode[i].Text + " -";
                            // Checking the radio raises Event_ExtensionMode_CheckedChanged, which
                            // returns at once because m_initFlag is set.
                            m_exMode[i].RB.Checked = true;
                        }
                    }
                }
                finally
                {
                    m_initFlag = false;
                }
            };

            //カーソル変更.
            m_pmxDraw.VCursorLocationChanged += (sender, e) =>
            {
                // Shows the virtual cursor position with two decimals, e.g. (1.234, 0, -2.5)
                // becomes "( 1.23, 0.00, -2.50 )".
                SlimDX.Vector3 pos = m_pmxDraw.VCursorLocation;
                this.lblPosImag.Text = "( " + pos.X.ToString("0.00") + ", " + pos.Y.ToString("0.00") + ", " + pos.Z.ToString("0.00") + " )";
            };

            m_pmxDraw.InitializedModel += (sender, e) =>
            {
                // A freshly loaded model gets a newly built material list.
                this.InitializeMaterialList();
            };

            m_pmxDraw.UpdatedModel += (sender, e) =>
            {
                try
                {
                    // An update flagged for vertex, bone, weight, body or joint leaves the
                    // material list alone. Any other update, including one with no flags, rebuilds
                    // it.
                    if (e.Vertex || e.Bone || e.Weight || e.Body || e.Joint) { return; } 
                    this.InitializeMaterialList();
                }
                catch (Exception)
                {
                }
            };

            m_pmxDraw.ExtensionEdit_EditFaceVertexChanged += (sender, e)=>
            {
                try
                {
                    // The list is replaced, not appended to, with the event's vertex indices in
                    // their given order.
                    this.lstExVertex.Items.Clear();
                    int[] indices = e.Indeices;
                    for (int i = 0; i < indices.Length; i++)
                    {
                        lstExVertex.Items.Add(indices[i].ToString());
                    }
                }
                catch (Exception)
                {
                }
            };

            m_pmxDraw.ExtensionEdit_EditBoneSeriesChanged += (sender, e)=>
            {
                try
                {
                    this.lstExBone.Items.Clear();
                    int[] indices = e.Indeices;
                    for (int i = 0; i < indices.Length; i++)
                    {
                        // Each index is looked up in Pmx.BoneList and shown by bone name; an
                        // exception here is caught by the empty catch below.
                        lstExBone.Items.Add(m_pmxDraw.Pmx.BoneList[indices[i]].Name);
                    }

                    // Selecting the last entry highlights the bone most recently added to the
                    // series; an empty list has nothing to select.
                    if (lstExBone.Items.Count > 0)
                    {
                        lstExBone.SelectedIndex = (lstExBone.Items.Count - 1);
                    }

                }
                catch (Exception)
                {
                }
            };


            m_pmxDraw.ExtensionEdit_SelectBoneChanged += (sender, e) =>
            {
                try
                {
                    string bName = "-";
                    // A negative index means no bone is selected, so the label keeps "-".
                    int sel = m_pmxDraw.ExtensionEdit_SelectedBone;
                    if (sel >= 0)
                    {
                        bName = m_pmxDraw.Pmx.BoneList[sel].Name;
                    }
                    lblExSelectbone.Text = bName;

                }
                catch (Exception)
                {
                }
            };

            // Fills the origin boxes from the editor's current VCursorOrigin.
            this.SetVCursorOrigin();

            // This snapshot is taken only here; lblBodySize_MouseDown restores the size boxes to
            // it.
            m_initBodySize = m_pmxDraw.ExtensionEdit_BodySize;
            this.txtBodySizeX.Text = m_pmxDraw.ExtensionEdit_BodySize.X.ToString("0.0");
            this.txtBodySizeY.Text = m_pmxDraw.ExtensionEdit_BodySize.Y.ToString("0.0");
            this.txtBodySizeZ.Text = m_pmxDraw.ExtensionEdit_BodySize.Z.ToString("0.0");



            //再設定.
            m_pmxDraw.ExtensionMode = m_pmxDraw.ExtensionMode;



            // Registers the origin and body size labels with VectorCopyContextMenuS, each with its
            // three text boxes in X, Y, Z order.
            PmxEditor.VectorCopyContextMenuS.AddCtrlTable(lblImagPosOrg, new TextBox[] { txtOrgX, txtOrgY, txtOrgZ }, null, null, true);
            PmxEditor.VectorCopyContextMenuS.AddCtrlTable(lblBodySize, new TextBox[] { txtBodySizeX, txtBodySizeY, txtBodySizeZ }, null, null, true);

        }

        /// <summary>
        /// The "#0.0###" format shows at least one and at most four decimals, e.g. 2 becomes "2.0"
        /// and 0.123456 becomes "0.1235".
        /// </summary>
        private void SetVCursorOrigin()
        {
            SlimDX.Vector3 o = m_pmxDraw.VCursorOrigin;
            txtOrgX.Text = o.X.ToString("#0.0###");
            txtOrgY.Text = o.Y.ToString("#0.0###");
            txtOrgZ.Text = o.Z.ToString("#0.0###");
        }

        /// <summary>
        /// 材質内容を更新する.
        /// </summary>
        private void InitializeMaterialList()
        {
            // The index is read before Clear, because clearing the list resets its selection.
            int sel = lstMaterial.SelectedIndex;
            lstMaterial.Items.Clear();
            // One entry is added per material in list order, so a list index equals a material
            // index; lstMaterial_SelectedIndexChanged relies on that.
            lstMaterial.BeginUpdate();

            for (int i = 0; i < m_pmxDraw.Pmx.MaterialList.Count; i++)
            {
                var pmxMat = m_pmxDraw.Pmx.MaterialList[i];
                // Each entry's text comes from PmxListFormat.NXName, given the material and its
                // index.
                string itemStr = PmxEditor.PmxListFormat.NXName(pmxMat, i);
                lstMaterial.Items.Add(itemStr);
            }
            lstMaterial.EndUpdate();

            //選択状態維持.
            int count = lstMaterial.Items.Count;
            // Keeps the old index while it is still valid, else falls back to the first entry. For
            // example, index 4 with only 3 materials selects 0, and an empty list selects nothing.
            // Setting SelectedIndex raises lstMaterial_SelectedIndexChanged, which passes the
            // index to ExtensionEdit_MaterialIndex unless m_initFlag is set.
            if (0 <= sel && sel < count) { lstMaterial.SelectedIndex = sel; }
            else
            {
                if (count > 0) { lstMaterial.SelectedIndex = 0; }
            }
        }


        /// <summary>
        /// VISIBLE変更.
        /// </summary>
        private void PmxViewEditExtension_VisibleChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Showing the form turns the virtual cursor on and refreshes the origin boxes.
                // Hiding it turns the cursor off only while extension editing is not enabled, so
                // an active extension edit keeps its cursor.
                if (this.Visible)
                {
                    m_pmxDraw.EnableVCursor = true;
                    this.SetVCursorOrigin();
                }
                else
                {
                    if (!m_pmxDraw.EnableExtensionEdit) { m_pmxDraw.EnableVCursor = false; }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ナイフ編集チェック状況によって色を変更する.
        /// </summary>
        private void SetColor_KnifeStartCheck()
        {
            // Called at start-up and from chkKnifeStart_CheckedChanged, so the colour follows
            // every change of Checked.
            if (chkKnifeStart.Checked)
            {
                chkKnifeStart.ForeColor = Color.FromKnownColor(KnownColor.Blue);
            }
            else
            {
                chkKnifeStart.ForeColor = Color.FromKnownColor(KnownColor.GrayText);
            }
        }

        /// <summary>
        /// UNDO.
        /// </summary>
        private void MenuItem_Undo_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Undo and redo do nothing when no UndoManager is set; any exception is discarded
                // by the empty catch.
                if (m_pmxDraw.UndoManager != null)
                {
                    m_pmxDraw.UndoManager.Undo();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// REDO.
        /// </summary>
        private void MenuItem_Redo_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (m_pmxDraw.UndoManager != null)
                {
                    m_pmxDraw.UndoManager.Redo();
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// ナイフ編集ON/OFFチェックが変更された.
        /// </summary>
        private void chkKnifeStart_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                // The colour is updated before the m_initFlag check, so the button matches its
                // state even when the change came from the OperateModeChanged lambda.
                this.SetColor_KnifeStartCheck();

                if (m_initFlag) { return; }

                // Checked selects EditKnife and unchecked returns to Select. The resulting
                // OperateModeChanged event reaches the lambda in Initialize, which sets Checked to
                // the value it already has.
                if (chkKnifeStart.Checked)
                {
                    //開始.
                    m_pmxDraw.OperateMode = PMXDrawEdit.OperateModeType.EditKnife;
                }
                else
                {
                    //中止.
                    m_pmxDraw.OperateMode = PMXDrawEdit.OperateModeType.Select;
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ナイフ削除時に面が選ばれたものだけを削除するのか.
        /// </summary>
        private void chkKnife_Faced_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Skipped while the form itself is updating controls, so only user clicks reach
                // KnifeEdit_OnlyFaced.
                if (m_initFlag) { return; }
                m_pmxDraw.KnifeEdit_OnlyFaced = chkKnife_Faced.Checked;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ナイフ削除時にモーフ調整をするかどうか.
        /// </summary>
        private void chkKnife_EnableMorph_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (m_initFlag) { return; }
                m_pmxDraw.KnifeEdit_EnableMorph = chkKnife_EnableMorph.Checked;
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// CursorOriginをコントロールに反映する.
        /// </summary>
        private void Event_CursorTextKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try 
            {
                // Enter in any of the three origin boxes commits all three at once.
                if (e.KeyCode == System.Windows.Forms.Keys.Return)
                {
                    ReferCursorOrigin();
                }
            }
            catch(Exception)
            {
            }
        }

        /// <summary>
        /// CursorOriginをコントロールに反映する.
        /// </summary>
        private void ReferCursorOrigin()
        {
            // Parses each box with float.TryParse under the current culture, then assigns one new
            // vector to VCursorOrigin.
            float x = m_pmxDraw.VCursorOrigin.X;
            float y = m_pmxDraw.VCursorOrigin.Y;
            float z = m_pmxDraw.VCursorOrigin.Z;
            float.TryParse(txtOrgX.Text, out x);
            float.TryParse(txtOrgY .Text, out y);
            float.TryParse(txtOrgZ .Text, out z);
            m_pmxDraw.VCursorOrigin = new Vector3(x, y, z);
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        private void lblImagPosOrg_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try 
            {
                // Only Shift plus right click resets the origin; a plain right click does nothing
                // here.
                if (e.Button != MouseButtons.Right) { return; }
                if ((System.Windows.Forms.Control.ModifierKeys & Keys.Shift) != 0)
                {
                    txtOrgX.Text = "0.0";
                    txtOrgY.Text = "0.0";
                    txtOrgZ.Text = "0.0";
                    // A synthetic Return key event sends the zeroed boxes through the same commit
                    // path as typing Enter.
                    KeyEventArgs e1 = new KeyEventArgs(Keys.Return);
                    Event_CursorTextKeyDown(this, e1);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        ///  拡張編集に変更したとき.
        /// </summary>
        private void SetColor_ExtensionStartCheck()
        {
            // Same colour rule as the knife button, applied to the extension toggle.
            if (chkExtensionStart.Checked)
            {
                chkExtensionStart.ForeColor = Color.FromKnownColor(KnownColor.Blue);
            }
            else
            {
                chkExtensionStart.ForeColor = Color.FromKnownColor(KnownColor.GrayText);
            }
        }

        private void chkExtensionStart_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Colour first, then the m_initFlag guard, for the same reason as in
                // chkKnifeStart_CheckedChanged.
                this.SetColor_ExtensionStartCheck();

                if (m_initFlag) { return; }

                // Checked selects EditExtension and unchecked returns to Select; the editor's mode
                // event then updates both toggle buttons.
                if (chkExtensionStart.Checked)
                {
                    //開始.
                    m_pmxDraw.OperateMode = PMXDrawEdit.OperateModeType.EditExtension;
                }
                else
                {
                    //中止.
                    m_pmxDraw.OperateMode = PMXDrawEdit.OperateModeType.Select;
                }

            }
            catch (Exception)
            {
            }

        }

        //-------------------------

        /// <summary>
        /// Combobox初期化.
        /// </summary>
        private void Initialize_cmbBox()
        {
            //色初期化
            this.Initialize_cmbColor();
            //ボーン種類.
            this.Initialze_cmbBoneType();
            //剛体グループ
            this.Initialize_cmbBodyGroup();

            //初期値.
            this.cmbBoneType.SelectedIndex = 0;
            // Setting the indices raises each SelectedIndexChanged handler. m_initFlag is false
            // and m_pmxDraw is already set, so index 0 becomes the editor's default bone type and
            // body mode, kind and group. The colour arrays are loaded first because the DrawItem
            // handlers read them.
            this.cmbBodyMode.SelectedIndex = 0;
            this.cmbBodyKind.SelectedIndex = 0;
            this.cmbBodyGroup.SelectedIndex = 0;
        }

        /// <summary>
        /// 色初期化
        /// </summary>
        private void Initialize_cmbColor()
        {
            // Each DrawItem handler indexes its array by item position, so an array needs one
            // colour per item. m_bodyKindCol has three, one for each of the three shape entries.
            m_boneTypeCol = PmxEditor.ListItemColor_Bone.Col;
            m_bodyModeCol = PmxEditor.ListItemColor_BodyMode.Col;
            m_bodyKindCol = new System.Drawing.Color[] {
                System.Drawing.Color.FromArgb(200, 255, 200)
                , System.Drawing.Color.FromArgb(255, 200, 200)
                , System.Drawing.Color.FromArgb(200, 200, 255) };
            m_bodyGroupCol = PmxEditor.ListItemColor_BodyGroup.Col;
        }

        /// <summary>
        /// ボーン種類プルダウン初期化.
        /// </summary>
        private void Initialze_cmbBoneType()
        {
            // Items read "index : text". For example, index 2 becomes "2 : " followed by
            // KindText[2]. Position therefore equals kind index, which MenuItem_Bone_SetType casts
            // to KindType.
            int count = PmxEditor.PMD_Bone.KindText.Length;
            string[] items = new string[count];
            for (int i = 0; i < count; i++)
            {
                items[i] = i.ToString() + " : " + PmxEditor.PMD_Bone.KindText[i];
            }

            cmbBoneType.Items.Clear();
            cmbBoneType.Items.AddRange(items);
        }

        /// <summary>
        /// ボーン種類プルダウンListItem.
        /// </summary>
        private void cmbBoneType_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            try
            {
                // DrawItem can report index -1 when there is no item to paint. Otherwise the item
                // text is drawn with a colour box taken from the colour array at the same index.
                if (e.Index < 0 ) { return; }
                Color col = m_boneTypeCol[e.Index];
                ListDrawItem.ColBox((sender as ComboBox).Items[e.Index].ToString(), e
                               , col, true, 1, 2, 1);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 剛体グループプルダウン初期化.
        /// </summary>
        private void Initialize_cmbBodyGroup()
        {
            cmbBodyGroup.Items.Clear();
            // Sixteen items, "G1" to "G16". The selected index 0 to 15 is what reaches
            // ExtensionEdit_BodyGroup and PmxBody.Group, so "G1" stands for group 0.
            for (int i = 1; i <= 16; i++)
            {
                cmbBodyGroup.Items.Add("G" + i.ToString());
            }
        }

        /// <summary>
        /// 大きさを変更した.
        /// </summary>
        private void Event_BodySizeTextKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                // Enter in any size box parses all three boxes and assigns one new vector to
                // ExtensionEdit_BodySize.
                if (e.KeyCode == System.Windows.Forms.Keys.Return)
                {
                    float x = m_pmxDraw.ExtensionEdit_BodySize.X;
                    float y = m_pmxDraw.ExtensionEdit_BodySize.Y;
                    float z = m_pmxDraw.ExtensionEdit_BodySize.Z;
                    float.TryParse(txtBodySizeX.Text, out x);
                    float.TryParse(txtBodySizeY.Text, out y);
                    float.TryParse(txtBodySizeZ.Text, out z);
                    m_pmxDraw.ExtensionEdit_BodySize = new Vector3(x, y, z);

                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Mode色変更.
        /// </summary>
        private void cmbBodyMode_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            try
            {
                if (e.Index < 0) { return; }
                // Same pattern as cmbBoneType_DrawItem, using the body mode colours.
                Color col = m_bodyModeCol[e.Index];
                ListDrawItem.ColBox((sender as ComboBox).Items[e.Index].ToString(), e
                               , col, true, 1, 2, 1);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Kind色変更.
        /// </summary>
        private void cmbBodyKind_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            try
            {
                if (e.Index < 0) { return; }
                // Uses the three fixed colours built in Initialize_cmbColor.
                Color col = m_bodyKindCol[e.Index];
                ListDrawItem.ColBox((sender as ComboBox).Items[e.Index].ToString(), e
                               , col, true, 1, 2, 1);
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Group色変更.
        /// </summary>
        private void cmbBodyGroup_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            try
            {
                if (e.Index < 0) { return; }
                // Uses PmxEditor's body group colours; sixteen items need sixteen entries.
                Color col = m_bodyGroupCol[e.Index];
                ListDrawItem.ColBox((sender as ComboBox).Items[e.Index].ToString(), e
                               , col, true, 1, 2, 1);
            }
            catch (Exception)
            {
            }
        }







        //-------------------------
        /// <summary>
        /// 拡張Mode設定.
        /// </summary>
        private void tabObjectType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {

                // On a tab switch, the checked radio on the new tab becomes the extension mode.
                // The index ranges follow the layout of InitializeExMode: 0..2 vertex and face,
                // 3..6 bone, 7..14 body and joint. For example, moving to tab 1 with rdEX_Bone3
                // checked selects BoneRelation.
                int sel = this.tabObjectType.SelectedIndex;
                if (sel < 0) { return; }

                int begin = 0;
                int end = 0;
                if (sel == 0) { begin = 0; end = 2; }
                else if (sel == 1) { begin = 3; end = 6; }
                else if (sel == 2) { begin = 7; end = 14; }

                // Radios on one tab page share a container, so WinForms lets at most one of them
                // be checked and at most one assignment happens.
                for (int i = begin; i <= end; i++)
                {
                    if (m_exMode[i].RB.Checked)
                    {
                        m_pmxDraw.ExtensionMode = m_exMode[i].Mode;
                    }
                }
            }
            catch (Exception)
            { 
            }
        }

        /// <summary>
        /// 拡張Mode設定 - RadioButton.
        /// </summary>
        private void Event_ExtensionMode_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                // CheckedChanged fires both for the radio that was unchecked and for the one that
                // was checked; the rdb.Checked test below lets only the newly checked one set the
                // mode.
                if (m_initFlag) { return; }

                RadioButton rdb = sender as RadioButton;
                if (rdb == null) { return; }
                for (int i = 0; i < m_exMode.Length; i++)
                {
                    if (rdb == m_exMode[i].RB && rdb.Checked)
                    {
                        m_pmxDraw.ExtensionMode = m_exMode[i].Mode;
                    }
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// EXモード初期化.
        /// </summary>
        private void InitializeExMode()
        {
            // Fifteen entries grouped by tab. The order must match the ranges in
            // tabObjectType_SelectedIndexChanged. Text starts empty and is filled by the loop
            // below.
            m_exMode = new ExModeData[15];
            m_exMode[0] =  new ExModeData(){ RB = rdEX_VF1, Mode = PMXDrawEdit.ExtensionModeType.VertexFace, Text = ""};
            m_exMode[1] =  new ExModeData(){ RB = rdEX_VF2, Mode = PMXDrawEdit.ExtensionModeType.Vertex, Text = ""};
            m_exMode[2] =  new ExModeData(){ RB = rdEX_VF3, Mode = PMXDrawEdit.ExtensionModeType.Face, Text = ""};

            m_exMode[3] =  new ExModeData(){ RB = rdEX_Bone1, Mode = PMXDrawEdit.ExtensionModeType.BoneSeries, Text = ""};
            m_exMode[4] =  new ExModeData(){ RB = rdEX_Bone2, Mode = PMXDrawEdit.ExtensionModeType.Bone, Text = ""};
            m_exMode[5] =  new ExModeData(){ RB = rdEX_Bone3, Mode = PMXDrawEdit.ExtensionModeType.BoneRelation, Text = ""};
            m_exMode[6] =  new ExModeData(){ RB = rdEX_Bone4, Mode = PMXDrawEdit.ExtensionModeType.BoneType, Text = ""};

            m_exMode[7] =  new ExModeData(){ RB = rdEX_Body0_ChainBody, Mode = PMXDrawEdit.ExtensionModeType.BodyJoint, Text = ""};
            m_exMode[8] =  new ExModeData(){ RB = rdEX_Body1, Mode = PMXDrawEdit.ExtensionModeType.Body, Text = ""};
            m_exMode[9] =  new ExModeData(){ RB = rdEX_Body2, Mode = PMXDrawEdit.ExtensionModeType.BodyToBone, Text = ""};
            m_exMode[10] = new ExModeData(){ RB = rdEX_Body3_Mode, Mode = PMXDrawEdit.ExtensionModeType.BodyMode, Text = ""};
            m_exMode[11] = new ExModeData(){ RB = rdEX_Body4_Kind, Mode = PMXDrawEdit.ExtensionModeType.BodyKind, Text = ""};
            m_exMode[12] = new ExModeData(){ RB = rdEX_Body5_Group, Mode = PMXDrawEdit.ExtensionModeType.BodyGroup, Text = ""};
            m_exMode[13] = new ExModeData(){ RB = rdEX_Joint1, Mode = PMXDrawEdit.ExtensionModeType.Joint, Text = ""};
            m_exMode[14] = new ExModeData(){ RB = rdEX_Joint2, Mode = PMXDrawEdit.ExtensionModeType.JointToBody, Text = ""};

            for (int i = 0; i < m_exMode.Length; i++)
            {
                // The caption comes from the radio itself, and the CheckedChanged handler is
                // attached here rather than in InitializeComponent.
                m_exMode[i].Text = m_exMode[i].RB.Text;
                m_exMode[i].RB.CheckedChanged += this.Event_ExtensionMode_CheckedChanged;
            }
        }


        //--------------------------

        /// <summary>
        /// 材質選択.
        /// </summary>
        private void lstMaterial_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                // The list index is used directly as the material index, relying on the one-to-one
                // order built in InitializeMaterialList.
                if (m_initFlag) { return; }
                if (m_pmxDraw == null) { return; }

                int idx = lstMaterial.SelectedIndex;
                if (idx < 0) { return; }
                this.m_pmxDraw.ExtensionEdit_MaterialIndex = idx;

            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// ボーン種類選択.
        /// </summary>
        private void cmbBoneType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (m_initFlag) { return; }
                if (m_pmxDraw == null) { return; }

                if (cmbBoneType.SelectedIndex < 0) { return; }

                int tIdx = cmbBoneType.SelectedIndex;
                if (tIdx < 0) { return; }
                // Combo position equals bone kind index, as built in Initialze_cmbBoneType.
                this.m_pmxDraw.ExtensionEdit_BoneType = tIdx;


            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 剛体種類選択.
        /// </summary>
        private void cmbBodyMode_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (m_initFlag) { return; }
                if (cmbBodyMode.SelectedIndex < 0) { return; }

                int rIdx = cmbBodyMode.SelectedIndex;
                if (rIdx < 0) { return; }
                // Index 0 to 2 follows the three body mode entries set in InitializeComponent.
                this.m_pmxDraw.ExtensionEdit_BodyMode = rIdx;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 剛体形状選択.
        /// </summary>
        private void cmbBodyKind_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (m_initFlag) { return; }

                if (cmbBoneType.SelectedIndex < 0) { return; }

                int rIdx = cmbBodyKind.SelectedIndex;
                if (rIdx < 0) { return; }
                // Index 0 to 2 follows the three shape entries, the same order that
                // MenuItem_Body_SetKind casts to BoxKind.
                this.m_pmxDraw.ExtensionEdit_BodyKind = rIdx;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 剛体グループ選択.
        /// </summary>
        private void cmbBodyGroup_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (m_initFlag) { return; }
                if (cmbBodyGroup.SelectedIndex < 0) { return; }

                int rIdx = cmbBodyGroup.SelectedIndex;
                if (rIdx < 0) { return; }
                // Index 0 to 15 is sent as the group number, with "G1" as 0.
                this.m_pmxDraw.ExtensionEdit_BodyGroup = rIdx;
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// 表面生成を連続するかチェック.
        /// </summary>
        private void chkRunFace_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (m_initFlag) { return; }
                // Sent only on user changes; btnAddNewMaterial_Click also sends it unconditionally
                // before adding a material.
                m_pmxDraw.ExtensionEdit_RunCreateFace = chkRunFace.Checked;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 新規材質ボタン.
        /// </summary>
        private void btnAddNewMaterial_Click(object sender, System.EventArgs e)
        {
            try
            {
                //連続作成チェック.
                m_pmxDraw.ExtensionEdit_RunCreateFace = chkRunFace.Checked;

                //新規作成.
                var mat = new PmxLib.PmxMaterial();
                // The new material gets a name from GetNewMaterialName over the existing list,
                // opaque white diffuse, white ambient, power 5 and the edge flag.
                mat.Name = PmxEditor.CE.GetNewMaterialName(m_pmxDraw.Pmx.MaterialList);
                mat.Diffuse = new PEPlugin.SDX.V4(1.0f, 1.0f, 1.0f, 1.0f);
                mat.Ambient = new PEPlugin.SDX.V3(1.0f, 1.0f, 1.0f);
                mat.Power = 5.0f;
                mat.SetFlag(PmxLib.PmxMaterial.MaterialFlags.Edge, true);

                // The undo record is made before MaterialList.Add, so undo covers the addition.
                m_pmxDraw.UndoManager.SetUndo(PmxEditor.LegacyUndoType.Material_AddOrRemove, -1);
                //材質追加
                m_pmxDraw.Pmx.MaterialList.Add(mat);

                // The model update comes first, and the Material update flag is set after it.
                m_pmxDraw.UpdateModel();
                m_pmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Matetial, true);

                //追加材質を選択状態にする.
                lstMaterial.SelectedIndex = (m_pmxDraw.Pmx.MaterialList.Count - 1);

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 頂点-表面 - Reset.
        /// </summary>
        private void btnExVertexReset_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Each reset button calls its editor method and then UpdateDraw, so the view drops
                // the pending construction at once.
                m_pmxDraw.ExtensionEdit_CancelCreateFace();
                m_pmxDraw.UpdateDraw();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// ボーン系列 - 確定.
        /// </summary>
        private void btnExBoneSeriesSet_Click(object sender, System.EventArgs e)
        {
            try
            {
                
                // Commits the current bone series in the editor, then redraws.
                m_pmxDraw.ExtensionEdit_SetBoneSeries();
                m_pmxDraw.UpdateDraw();


            }
            catch (Exception) { }
        }

        /// <summary>
        /// ボーン系列 - Reset.
        /// </summary>
        private void btnExBoneReset_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_pmxDraw.ExtensionEdit_CancelBoneSeries();
                m_pmxDraw.UpdateDraw();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// ボーン系列 - remove last
        /// </summary>
        private void btnExBoneRemoveTail_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Removes the last bone of the pending series; the editor's series event then
                // refreshes lstExBone.
                m_pmxDraw.ExtensionEdit_BoneSeries_RemoveTail();
                m_pmxDraw.UpdateDraw();
            }
            catch (Exception) { }
        }


        /// <summary>
        /// 剛体大きさ初期化.
        /// </summary>
        private void lblBodySize_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                if (e.Button != MouseButtons.Right) { return; }
                if ((System.Windows.Forms.Control.ModifierKeys & Keys.Shift) != 0)
                {
                    // Shift plus right click restores the sizes captured in Initialize, then
                    // commits them through a synthetic Return.
                    txtBodySizeX.Text = m_initBodySize.X.ToString("0.0");
                    txtBodySizeY.Text = m_initBodySize.Y.ToString("0.0");
                    txtBodySizeZ.Text = m_initBodySize.Z.ToString("0.0");

                    KeyEventArgs e1 = new KeyEventArgs(Keys.Return);
                    Event_BodySizeTextKeyDown(this, e1);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 種類リセット.
        /// </summary>
        private void rdEX_Body3_Mode_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try 
            {
                if (e.Button != MouseButtons.Right) { return; }
                if ((System.Windows.Forms.Control.ModifierKeys & Keys.Shift) != 0)
                {
                    // Shift plus right click resets the combo to its first entry; its
                    // SelectedIndexChanged handler then sends index 0 to the editor.
                    cmbBodyMode.SelectedIndex = 0;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 形状リセット.
        /// </summary>
        private void rdEX_Body4_Kind_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try 
            {
                if (e.Button != MouseButtons.Right) { return; }
                if ((System.Windows.Forms.Control.ModifierKeys & Keys.Shift) != 0)
                {
                    // Same reset for the shape combo.
                    cmbBodyKind.SelectedIndex = 0;
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// グループリセット.
        /// </summary>
        private void rdEX_Body5_Group_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                if (e.Button != MouseButtons.Right) { return; }
                if ((System.Windows.Forms.Control.ModifierKeys & Keys.Shift) != 0)
                {
                    // Same reset for the group combo, back to "G1".
                    cmbBodyGroup.SelectedIndex = 0;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 種類リセット.
        /// </summary>
        private void rdEX_Bone4_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                if (e.Button != MouseButtons.Right) { return; }
                if ((System.Windows.Forms.Control.ModifierKeys & Keys.Shift) != 0)
                {
                    // Same reset for the bone type combo.
                    cmbBoneType.SelectedIndex = 0;
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// 剛体編集 - Reset.
        /// </summary>
        private void btnExBodyReset_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Cancels the pending body edit, then redraws.
                m_pmxDraw.ExtensionEdit_CancelBodyEdit();
                m_pmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// ボーンの種類を選択ボーンに対して設定する.
        /// </summary>
        private void MenuItem_Bone_SetType_Click(object sender, System.EventArgs e)
        {
            try
            {
                //対象.
                if (m_pmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Bone) <= 0) { return; }
                // The early return above runs before SetUndo, so an empty selection creates no
                // undo record.
                m_pmxDraw.UndoManager.SetUndo(PmxEditor.LegacyUndoType.Bone_Preference, -1);
                int[] list = m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
                // Math.Max turns an empty combo selection of -1 into kind 0.
                int typeIdx = Math.Max(this.cmbBoneType.SelectedIndex, 0);

                foreach (var b in list)
                {
                    // Each selected bone is reset from the chosen kind, with 0, 0 and false as the
                    // remaining arguments.
                    PmxEditor.PmxConvert.SetPmxBoneFromKind(m_pmxDraw.Pmx.BoneList[b], (PmxEditor.PMD_Bone.KindType)typeIdx, 0, 0, false);
                }
                //モデル更新
                m_pmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Bone = true });
                // The bone-only update comes first, and the Bone update flag is set after it.
                m_pmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Bone, true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 剛体形状を選択した剛体に対して設定する.
        /// </summary>
        private void MenuItem_Body_SetMode_Click(object sender, System.EventArgs e)
        {
            try
            {
                //対象.
                if (m_pmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Body) <= 0) { return; }
                m_pmxDraw.UndoManager.SetUndo(PmxEditor.LegacyUndoType.Body_Param, -1);
                int[] list = m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Body, true);
                // The cast relies on the combo order matching the ModeType values; -1 becomes 0
                // through Math.Max.
                PmxLib.PmxBody.ModeType mode = (PmxLib.PmxBody.ModeType)Math.Max(this.cmbBodyMode.SelectedIndex, 0);

                foreach (var b in list)
                {
                    m_pmxDraw.Pmx.BodyList[b].Mode = mode;
                }

                //モデル更新
                m_pmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Body = true });
                m_pmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Body, true);
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// 剛体形状を選択した剛体に対して設定する.
        /// </summary>
        private void MenuItem_Body_SetKind_Click(object sender, System.EventArgs e)
        {
            try
            {
                //対象.
                if (m_pmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Body) <= 0) { return; }
                m_pmxDraw.UndoManager.SetUndo(PmxEditor.LegacyUndoType.Body_Param, -1);
                int[] list = m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Body, true);
                // Same clamp and cast as the mode command, using BoxKind.
                PmxLib.PmxBody.BoxKind kind = (PmxLib.PmxBody.BoxKind)Math.Max(this.cmbBodyKind.SelectedIndex, 0);

                foreach (var b in list)
                {
                    m_pmxDraw.Pmx.BodyList[b].BoxType = kind;
                }
                //モデル更新
                m_pmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Body = true });
                m_pmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Body, true);
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// 剛体グループを選択した剛体に対して設定する.
        /// </summary>
        private void MenuItem_Body_SetGroup_Click(object sender, System.EventArgs e)
        {
            try
            {
                //対象.
                if (m_pmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Body) <= 0) { return; }
                m_pmxDraw.UndoManager.SetUndo(PmxEditor.LegacyUndoType.Body_Param, -1);
                int[] list = m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Body, true);
                // The combo index is stored as the group number, so "G1" writes 0.
                int group = Math.Max(this.cmbBodyGroup.SelectedIndex, 0);

                foreach (var b in list)
                {
                    m_pmxDraw.Pmx.BodyList[b].Group = group;
                }
                //モデル更新
                m_pmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Body = true });
                m_pmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Body, true);
            }
            catch (Exception)
            {
            }
        }



        //-----------------------------------------------
        /// <summary>
        /// フォーム表示状態参照.
        /// </summary>
        bool PEPlugin.View.IPEBaseWindowConnector.Visible
        {
            // Forwards the plugin connector's Visible to the form, so setting it raises
            // VisibleChanged and its cursor handling.
            get { return this.Visible; }
            set { this.Visible = value; }
        }
        /// <summary>
        /// フォーム位置アクセサ.
        /// </summary>
        System.Drawing.Point PEPlugin.View.IPEBaseWindowConnector.Location
        {
            get { return Location; }
            // Reading returns the raw location; writing passes the value through
            // LimitPos_ScreenSize with 10 and 10 before applying it.
            set { Location = PmxEditor.CE.LimitPos_ScreenSize(this, value, 10, 10); }
        }
        /// <summary>
        /// フォームフォーカス.
        /// </summary>
        bool PEPlugin.View.IPEBaseWindowConnector.Focus()
        {
            // Returns the form's own Focus result.
            return this.Focus();
        }



        #region フォームデザイナで生成されたコード
        /// <summary>
        /// Standard form disposal: container components are disposed only on explicit disposal,
        /// then the base form is released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out every control and wires most event handlers. The extension radios'
        /// CheckedChanged is wired later, in InitializeExMode. The initial states set here are what
        /// Initialize reads: rdEX_VF1, rdEX_Bone1, rdEX_Body0_ChainBody, chkRunFace and
        /// chkKnife_EnableMorph start checked.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStrip1 = new System.Windows.Forms.ExtMenuStrip();
            this.MenuItem_Edit = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Undo = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Redo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Bone = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Bone_SetType = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Body = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Body_SetMode = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Body_SetKind = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Body_SetGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.grpKnife = new System.Windows.Forms.GroupBox();
            this.chkKnife_EnableMorph = new System.Windows.Forms.CheckBox();
            this.chkKnife_Faced = new System.Windows.Forms.CheckBox();
            this.chkKnifeStart = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.txtOrgZ = new System.Windows.Forms.TextBox();
            this.txtOrgY = new System.Windows.Forms.TextBox();
            this.txtOrgX = new System.Windows.Forms.TextBox();
            this.lblPosImag = new System.Windows.Forms.Label();
            this.lblImagPosOrg = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tabObjectType = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.btnExVertexReset = new System.Windows.Forms.Button();
            this.chkRunFace = new System.Windows.Forms.CheckBox();
            this.btnAddNewMaterial = new System.Windows.Forms.Button();
            this.lstExVertex = new System.Windows.Forms.ListBox();
            this.label4 = new System.Windows.Forms.Label();
            this.lstMaterial = new System.Windows.Forms.ListBox();
            this.rdEX_VF3 = new System.Windows.Forms.RadioButton();
            this.rdEX_VF2 = new System.Windows.Forms.RadioButton();
            this.rdEX_VF1 = new System.Windows.Forms.RadioButton();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.label6 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblExSelectbone = new System.Windows.Forms.Label();
            this.btnExBoneRemoveTail = new System.Windows.Forms.Button();
            this.btnExBoneSeriesSet = new System.Windows.Forms.Button();
            this.btnExBoneReset = new System.Windows.Forms.Button();
            this.lstExBone = new System.Windows.Forms.ListBox();
            this.cmbBoneType = new System.Windows.Forms.ComboBox();
            this.rdEX_Bone2 = new System.Windows.Forms.RadioButton();
            this.rdEX_Bone4 = new System.Windows.Forms.RadioButton();
            this.rdEX_Bone3 = new System.Windows.Forms.RadioButton();
            this.rdEX_Bone1 = new System.Windows.Forms.RadioButton();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.btnExBodyReset = new System.Windows.Forms.Button();
            this.txtBodySizeZ = new System.Windows.Forms.TextBox();
            this.txtBodySizeY = new System.Windows.Forms.TextBox();
            this.lblBodySize = new System.Windows.Forms.Label();
            this.txtBodySizeX = new System.Windows.Forms.TextBox();
            this.cmbBodyGroup = new System.Windows.Forms.ComboBox();
            this.cmbBodyKind = new System.Windows.Forms.ComboBox();
            this.cmbBodyMode = new System.Windows.Forms.ComboBox();
            this.rdEX_Body2 = new System.Windows.Forms.RadioButton();
            this.rdEX_Body5_Group = new System.Windows.Forms.RadioButton();
            this.rdEX_Body4_Kind = new System.Windows.Forms.RadioButton();
            this.rdEX_Body3_Mode = new System.Windows.Forms.RadioButton();
            this.rdEX_Joint2 = new System.Windows.Forms.RadioButton();
            this.rdEX_Joint1 = new System.Windows.Forms.RadioButton();
            this.rdEX_Body0_ChainBody = new System.Windows.Forms.RadioButton();
            this.rdEX_Body1 = new System.Windows.Forms.RadioButton();
            this.chkExtensionStart = new System.Windows.Forms.CheckBox();
            this.grpExtension = new System.Windows.Forms.GroupBox();
            this.lblExtensionText = new System.Windows.Forms.Label();
            this.menuStrip1.SuspendLayout();
            this.grpKnife.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabObjectType.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.grpExtension.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Edit});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(262, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // MenuItem_Edit
            // 
            this.MenuItem_Edit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Undo,
            this.MenuItem_Redo,
            this.toolStripMenuItem1,
            this.MenuItem_Bone,
            this.MenuItem_Body});
            this.MenuItem_Edit.Name = "MenuItem_Edit";
            this.MenuItem_Edit.Size = new System.Drawing.Size(57, 20);
            this.MenuItem_Edit.Text = "編集(&E)";
            // 
            // MenuItem_Undo
            // 
            this.MenuItem_Undo.Name = "MenuItem_Undo";
            this.MenuItem_Undo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this.MenuItem_Undo.Size = new System.Drawing.Size(173, 22);
            this.MenuItem_Undo.Text = "元に戻す(&U)";
            this.MenuItem_Undo.Click += new System.EventHandler(this.MenuItem_Undo_Click);
            // 
            // MenuItem_Redo
            // 
            this.MenuItem_Redo.Name = "MenuItem_Redo";
            this.MenuItem_Redo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y)));
            this.MenuItem_Redo.Size = new System.Drawing.Size(173, 22);
            this.MenuItem_Redo.Text = "やり直し(&R)";
            this.MenuItem_Redo.Click += new System.EventHandler(this.MenuItem_Redo_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(170, 6);
            // 
            // MenuItem_Bone
            // 
            this.MenuItem_Bone.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Bone_SetType});
            this.MenuItem_Bone.Name = "MenuItem_Bone";
            this.MenuItem_Bone.Size = new System.Drawing.Size(173, 22);
            this.MenuItem_Bone.Text = "選択ボーン(&B)";
            // 
            // MenuItem_Bone_SetType
            // 
            this.MenuItem_Bone_SetType.Name = "MenuItem_Bone_SetType";
            this.MenuItem_Bone_SetType.Size = new System.Drawing.Size(236, 22);
            this.MenuItem_Bone_SetType.Text = "現在のボーン種類で一括設定(&M)";
            this.MenuItem_Bone_SetType.Click += new System.EventHandler(this.MenuItem_Bone_SetType_Click);
            // 
            // MenuItem_Body
            // 
            this.MenuItem_Body.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Body_SetMode,
            this.MenuItem_Body_SetKind,
            this.MenuItem_Body_SetGroup});
            this.MenuItem_Body.Name = "MenuItem_Body";
            this.MenuItem_Body.Size = new System.Drawing.Size(173, 22);
            this.MenuItem_Body.Text = "選択剛体(&D)";
            // 
            // MenuItem_Body_SetMode
            // 
            this.MenuItem_Body_SetMode.Name = "MenuItem_Body_SetMode";
            this.MenuItem_Body_SetMode.Size = new System.Drawing.Size(241, 22);
            this.MenuItem_Body_SetMode.Text = "現在の剛体種類で一括設定(&M)";
            this.MenuItem_Body_SetMode.Click += new System.EventHandler(this.MenuItem_Body_SetMode_Click);
            // 
            // MenuItem_Body_SetKind
            // 
            this.MenuItem_Body_SetKind.Name = "MenuItem_Body_SetKind";
            this.MenuItem_Body_SetKind.Size = new System.Drawing.Size(241, 22);
            this.MenuItem_Body_SetKind.Text = "現在の剛体形状で一括設定(&K)";
            this.MenuItem_Body_SetKind.Click += new System.EventHandler(this.MenuItem_Body_SetKind_Click);
            // 
            // MenuItem_Body_SetGroup
            // 
            this.MenuItem_Body_SetGroup.Name = "MenuItem_Body_SetGroup";
            this.MenuItem_Body_SetGroup.Size = new System.Drawing.Size(241, 22);
            this.MenuItem_Body_SetGroup.Text = "現在の剛体グループで一括設定(&G)";
            this.MenuItem_Body_SetGroup.Click += new System.EventHandler(this.MenuItem_Body_SetGroup_Click);
            // 
            // grpKnife
            // 
            this.grpKnife.Controls.Add(this.chkKnife_EnableMorph);
            this.grpKnife.Controls.Add(this.chkKnife_Faced);
            this.grpKnife.Controls.Add(this.chkKnifeStart);
            this.grpKnife.Location = new System.Drawing.Point(6, 29);
            this.grpKnife.Name = "grpKnife";
            this.grpKnife.Size = new System.Drawing.Size(251, 53);
            this.grpKnife.TabIndex = 1;
            this.grpKnife.TabStop = false;
            this.grpKnife.Text = "ナイフ （※重いので注意／パースOFF推奨）";
            // 
            // chkKnife_EnableMorph
            // 
            this.chkKnife_EnableMorph.AutoSize = true;
            this.chkKnife_EnableMorph.Checked = true;
            this.chkKnife_EnableMorph.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkKnife_EnableMorph.Location = new System.Drawing.Point(161, 25);
            this.chkKnife_EnableMorph.Name = "chkKnife_EnableMorph";
            this.chkKnife_EnableMorph.Size = new System.Drawing.Size(75, 16);
            this.chkKnife_EnableMorph.TabIndex = 1;
            this.chkKnife_EnableMorph.Text = "モーフ調整";
            this.chkKnife_EnableMorph.UseVisualStyleBackColor = true;
            this.chkKnife_EnableMorph.CheckedChanged += new System.EventHandler(this.chkKnife_EnableMorph_CheckedChanged);
            // 
            // chkKnife_Faced
            // 
            this.chkKnife_Faced.AutoSize = true;
            this.chkKnife_Faced.Location = new System.Drawing.Point(92, 25);
            this.chkKnife_Faced.Name = "chkKnife_Faced";
            this.chkKnife_Faced.Size = new System.Drawing.Size(60, 16);
            this.chkKnife_Faced.TabIndex = 1;
            this.chkKnife_Faced.Text = "正面側";
            this.chkKnife_Faced.UseVisualStyleBackColor = true;
            this.chkKnife_Faced.CheckedChanged += new System.EventHandler(this.chkKnife_Faced_CheckedChanged);
            // 
            // chkKnifeStart
            // 
            this.chkKnifeStart.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkKnifeStart.Location = new System.Drawing.Point(12, 20);
            this.chkKnifeStart.Name = "chkKnifeStart";
            this.chkKnifeStart.Size = new System.Drawing.Size(65, 24);
            this.chkKnifeStart.TabIndex = 0;
            this.chkKnifeStart.Text = "開始";
            this.chkKnifeStart.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkKnifeStart.UseVisualStyleBackColor = true;
            this.chkKnifeStart.CheckedChanged += new System.EventHandler(this.chkKnifeStart_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.txtOrgZ);
            this.groupBox2.Controls.Add(this.txtOrgY);
            this.groupBox2.Controls.Add(this.txtOrgX);
            this.groupBox2.Controls.Add(this.lblPosImag);
            this.groupBox2.Controls.Add(this.lblImagPosOrg);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Location = new System.Drawing.Point(6, 351);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(251, 74);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "カーソル位置";
            // 
            // txtOrgZ
            // 
            this.txtOrgZ.Location = new System.Drawing.Point(183, 44);
            this.txtOrgZ.Name = "txtOrgZ";
            this.txtOrgZ.Size = new System.Drawing.Size(48, 19);
            this.txtOrgZ.TabIndex = 5;
            this.txtOrgZ.Text = "0";
            this.txtOrgZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtOrgY
            // 
            this.txtOrgY.Location = new System.Drawing.Point(129, 44);
            this.txtOrgY.Name = "txtOrgY";
            this.txtOrgY.Size = new System.Drawing.Size(48, 19);
            this.txtOrgY.TabIndex = 4;
            this.txtOrgY.Text = "0";
            this.txtOrgY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtOrgX
            // 
            this.txtOrgX.Location = new System.Drawing.Point(75, 44);
            this.txtOrgX.Name = "txtOrgX";
            this.txtOrgX.Size = new System.Drawing.Size(48, 19);
            this.txtOrgX.TabIndex = 3;
            this.txtOrgX.Text = "0";
            this.txtOrgX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblPosImag
            // 
            this.lblPosImag.AutoSize = true;
            this.lblPosImag.Location = new System.Drawing.Point(74, 24);
            this.lblPosImag.Name = "lblPosImag";
            this.lblPosImag.Size = new System.Drawing.Size(51, 12);
            this.lblPosImag.TabIndex = 1;
            this.lblPosImag.Text = "( 0, 0, 0 )";
            // 
            // lblImagPosOrg
            // 
            this.lblImagPosOrg.AutoSize = true;
            this.lblImagPosOrg.Location = new System.Drawing.Point(9, 47);
            this.lblImagPosOrg.Name = "lblImagPosOrg";
            this.lblImagPosOrg.Size = new System.Drawing.Size(59, 12);
            this.lblImagPosOrg.TabIndex = 2;
            this.lblImagPosOrg.Text = "仮想中心 :";
            this.lblImagPosOrg.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblImagPosOrg_MouseDown);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "仮想座標 :";
            // 
            // tabObjectType
            // 
            this.tabObjectType.Controls.Add(this.tabPage1);
            this.tabObjectType.Controls.Add(this.tabPage2);
            this.tabObjectType.Controls.Add(this.tabPage3);
            this.tabObjectType.Location = new System.Drawing.Point(6, 49);
            this.tabObjectType.Name = "tabObjectType";
            this.tabObjectType.SelectedIndex = 0;
            this.tabObjectType.Size = new System.Drawing.Size(240, 208);
            this.tabObjectType.TabIndex = 2;
            this.tabObjectType.SelectedIndexChanged += new System.EventHandler(this.tabObjectType_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage1.Controls.Add(this.btnExVertexReset);
            this.tabPage1.Controls.Add(this.chkRunFace);
            this.tabPage1.Controls.Add(this.btnAddNewMaterial);
            this.tabPage1.Controls.Add(this.lstExVertex);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.lstMaterial);
            this.tabPage1.Controls.Add(this.rdEX_VF3);
            this.tabPage1.Controls.Add(this.rdEX_VF2);
            this.tabPage1.Controls.Add(this.rdEX_VF1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(232, 182);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "頂点-面";
            // 
            // btnExVertexReset
            // 
            this.btnExVertexReset.Location = new System.Drawing.Point(173, 4);
            this.btnExVertexReset.Name = "btnExVertexReset";
            this.btnExVertexReset.Size = new System.Drawing.Size(46, 23);
            this.btnExVertexReset.TabIndex = 4;
            this.btnExVertexReset.Text = "Reset";
            this.btnExVertexReset.UseVisualStyleBackColor = true;
            this.btnExVertexReset.Click += new System.EventHandler(this.btnExVertexReset_Click);
            // 
            // chkRunFace
            // 
            this.chkRunFace.AutoSize = true;
            this.chkRunFace.Checked = true;
            this.chkRunFace.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkRunFace.Location = new System.Drawing.Point(69, 55);
            this.chkRunFace.Name = "chkRunFace";
            this.chkRunFace.Size = new System.Drawing.Size(48, 16);
            this.chkRunFace.TabIndex = 3;
            this.chkRunFace.Text = "連続";
            this.chkRunFace.UseVisualStyleBackColor = true;
            this.chkRunFace.CheckedChanged += new System.EventHandler(this.chkRunFace_CheckedChanged);
            // 
            // btnAddNewMaterial
            // 
            this.btnAddNewMaterial.Location = new System.Drawing.Point(163, 76);
            this.btnAddNewMaterial.Name = "btnAddNewMaterial";
            this.btnAddNewMaterial.Size = new System.Drawing.Size(63, 23);
            this.btnAddNewMaterial.TabIndex = 6;
            this.btnAddNewMaterial.Text = "新規材質";
            this.btnAddNewMaterial.UseVisualStyleBackColor = true;
            this.btnAddNewMaterial.Click += new System.EventHandler(this.btnAddNewMaterial_Click);
            // 
            // lstExVertex
            // 
            this.lstExVertex.FormattingEnabled = true;
            this.lstExVertex.ItemHeight = 12;
            this.lstExVertex.Location = new System.Drawing.Point(132, 30);
            this.lstExVertex.Name = "lstExVertex";
            this.lstExVertex.Size = new System.Drawing.Size(87, 40);
            this.lstExVertex.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(4, 86);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(41, 12);
            this.label4.TabIndex = 7;
            this.label4.Text = "追加先";
            // 
            // lstMaterial
            // 
            this.lstMaterial.FormattingEnabled = true;
            this.lstMaterial.ItemHeight = 12;
            this.lstMaterial.Location = new System.Drawing.Point(6, 101);
            this.lstMaterial.Name = "lstMaterial";
            this.lstMaterial.ScrollAlwaysVisible = true;
            this.lstMaterial.Size = new System.Drawing.Size(220, 76);
            this.lstMaterial.TabIndex = 8;
            this.lstMaterial.SelectedIndexChanged += new System.EventHandler(this.lstMaterial_SelectedIndexChanged);
            // 
            // rdEX_VF3
            // 
            this.rdEX_VF3.AutoSize = true;
            this.rdEX_VF3.Location = new System.Drawing.Point(8, 55);
            this.rdEX_VF3.Name = "rdEX_VF3";
            this.rdEX_VF3.Size = new System.Drawing.Size(55, 16);
            this.rdEX_VF3.TabIndex = 2;
            this.rdEX_VF3.Text = "面貼り";
            this.rdEX_VF3.UseVisualStyleBackColor = true;
            // 
            // rdEX_VF2
            // 
            this.rdEX_VF2.AutoSize = true;
            this.rdEX_VF2.Location = new System.Drawing.Point(8, 31);
            this.rdEX_VF2.Name = "rdEX_VF2";
            this.rdEX_VF2.Size = new System.Drawing.Size(92, 16);
            this.rdEX_VF2.TabIndex = 1;
            this.rdEX_VF2.Text = "頂点のみ追加";
            this.rdEX_VF2.UseVisualStyleBackColor = true;
            // 
            // rdEX_VF1
            // 
            this.rdEX_VF1.AutoSize = true;
            this.rdEX_VF1.Checked = true;
            this.rdEX_VF1.Location = new System.Drawing.Point(8, 7);
            this.rdEX_VF1.Name = "rdEX_VF1";
            this.rdEX_VF1.Size = new System.Drawing.Size(97, 16);
            this.rdEX_VF1.TabIndex = 0;
            this.rdEX_VF1.TabStop = true;
            this.rdEX_VF1.Text = "頂点 - 面作成";
            this.rdEX_VF1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage2.Controls.Add(this.label6);
            this.tabPage2.Controls.Add(this.label1);
            this.tabPage2.Controls.Add(this.label5);
            this.tabPage2.Controls.Add(this.label3);
            this.tabPage2.Controls.Add(this.lblExSelectbone);
            this.tabPage2.Controls.Add(this.btnExBoneRemoveTail);
            this.tabPage2.Controls.Add(this.btnExBoneSeriesSet);
            this.tabPage2.Controls.Add(this.btnExBoneReset);
            this.tabPage2.Controls.Add(this.lstExBone);
            this.tabPage2.Controls.Add(this.cmbBoneType);
            this.tabPage2.Controls.Add(this.rdEX_Bone2);
            this.tabPage2.Controls.Add(this.rdEX_Bone4);
            this.tabPage2.Controls.Add(this.rdEX_Bone3);
            this.tabPage2.Controls.Add(this.rdEX_Bone1);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(232, 182);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "ボーン";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.ForeColor = System.Drawing.Color.Blue;
            this.label6.Location = new System.Drawing.Point(129, 26);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(97, 12);
            this.label6.TabIndex = 7;
            this.label6.Text = "なる場合があります.";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.Blue;
            this.label1.Location = new System.Drawing.Point(129, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(87, 12);
            this.label1.TabIndex = 6;
            this.label1.Text = "Index順が不正に";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ForeColor = System.Drawing.Color.Blue;
            this.label5.Location = new System.Drawing.Point(116, 14);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(17, 12);
            this.label5.TabIndex = 5;
            this.label5.Text = "※";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 102);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(72, 12);
            this.label3.TabIndex = 8;
            this.label3.Text = "[選択ボーン] :";
            // 
            // lblExSelectbone
            // 
            this.lblExSelectbone.Location = new System.Drawing.Point(80, 102);
            this.lblExSelectbone.Name = "lblExSelectbone";
            this.lblExSelectbone.Size = new System.Drawing.Size(149, 12);
            this.lblExSelectbone.TabIndex = 9;
            this.lblExSelectbone.Text = "-";
            // 
            // btnExBoneRemoveTail
            // 
            this.btnExBoneRemoveTail.Location = new System.Drawing.Point(181, 161);
            this.btnExBoneRemoveTail.Name = "btnExBoneRemoveTail";
            this.btnExBoneRemoveTail.Size = new System.Drawing.Size(46, 20);
            this.btnExBoneRemoveTail.TabIndex = 13;
            this.btnExBoneRemoveTail.Text = "↑del";
            this.btnExBoneRemoveTail.UseVisualStyleBackColor = true;
            this.btnExBoneRemoveTail.Click += new System.EventHandler(this.btnExBoneRemoveTail_Click);
            // 
            // btnExBoneSeriesSet
            // 
            this.btnExBoneSeriesSet.Location = new System.Drawing.Point(181, 117);
            this.btnExBoneSeriesSet.Name = "btnExBoneSeriesSet";
            this.btnExBoneSeriesSet.Size = new System.Drawing.Size(46, 20);
            this.btnExBoneSeriesSet.TabIndex = 11;
            this.btnExBoneSeriesSet.Text = "確定";
            this.btnExBoneSeriesSet.UseVisualStyleBackColor = true;
            this.btnExBoneSeriesSet.Click += new System.EventHandler(this.btnExBoneSeriesSet_Click);
            // 
            // btnExBoneReset
            // 
            this.btnExBoneReset.Location = new System.Drawing.Point(181, 139);
            this.btnExBoneReset.Name = "btnExBoneReset";
            this.btnExBoneReset.Size = new System.Drawing.Size(46, 20);
            this.btnExBoneReset.TabIndex = 12;
            this.btnExBoneReset.Text = "Reset";
            this.btnExBoneReset.UseVisualStyleBackColor = true;
            this.btnExBoneReset.Click += new System.EventHandler(this.btnExBoneReset_Click);
            // 
            // lstExBone
            // 
            this.lstExBone.FormattingEnabled = true;
            this.lstExBone.ItemHeight = 12;
            this.lstExBone.Location = new System.Drawing.Point(6, 117);
            this.lstExBone.Name = "lstExBone";
            this.lstExBone.ScrollAlwaysVisible = true;
            this.lstExBone.Size = new System.Drawing.Size(171, 64);
            this.lstExBone.TabIndex = 10;
            // 
            // cmbBoneType
            // 
            this.cmbBoneType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbBoneType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBoneType.FormattingEnabled = true;
            this.cmbBoneType.Location = new System.Drawing.Point(85, 78);
            this.cmbBoneType.Name = "cmbBoneType";
            this.cmbBoneType.Size = new System.Drawing.Size(134, 20);
            this.cmbBoneType.TabIndex = 4;
            this.cmbBoneType.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbBoneType_DrawItem);
            this.cmbBoneType.SelectedIndexChanged += new System.EventHandler(this.cmbBoneType_SelectedIndexChanged);
            // 
            // rdEX_Bone2
            // 
            this.rdEX_Bone2.AutoSize = true;
            this.rdEX_Bone2.Location = new System.Drawing.Point(8, 31);
            this.rdEX_Bone2.Name = "rdEX_Bone2";
            this.rdEX_Bone2.Size = new System.Drawing.Size(97, 16);
            this.rdEX_Bone2.TabIndex = 1;
            this.rdEX_Bone2.Text = "ボーンのみ追加";
            this.rdEX_Bone2.UseVisualStyleBackColor = true;
            // 
            // rdEX_Bone4
            // 
            this.rdEX_Bone4.AutoSize = true;
            this.rdEX_Bone4.Location = new System.Drawing.Point(8, 79);
            this.rdEX_Bone4.Name = "rdEX_Bone4";
            this.rdEX_Bone4.Size = new System.Drawing.Size(71, 16);
            this.rdEX_Bone4.TabIndex = 3;
            this.rdEX_Bone4.Text = "種類設定";
            this.rdEX_Bone4.UseVisualStyleBackColor = true;
            this.rdEX_Bone4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rdEX_Bone4_MouseDown);
            // 
            // rdEX_Bone3
            // 
            this.rdEX_Bone3.AutoSize = true;
            this.rdEX_Bone3.Location = new System.Drawing.Point(8, 55);
            this.rdEX_Bone3.Name = "rdEX_Bone3";
            this.rdEX_Bone3.Size = new System.Drawing.Size(131, 16);
            this.rdEX_Bone3.TabIndex = 2;
            this.rdEX_Bone3.Text = "系列（親子関係）設定";
            this.rdEX_Bone3.UseVisualStyleBackColor = true;
            // 
            // rdEX_Bone1
            // 
            this.rdEX_Bone1.AutoSize = true;
            this.rdEX_Bone1.Checked = true;
            this.rdEX_Bone1.Location = new System.Drawing.Point(8, 7);
            this.rdEX_Bone1.Name = "rdEX_Bone1";
            this.rdEX_Bone1.Size = new System.Drawing.Size(100, 16);
            this.rdEX_Bone1.TabIndex = 0;
            this.rdEX_Bone1.TabStop = true;
            this.rdEX_Bone1.Text = "系列ボーン追加";
            this.rdEX_Bone1.UseVisualStyleBackColor = true;
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage3.Controls.Add(this.btnExBodyReset);
            this.tabPage3.Controls.Add(this.txtBodySizeZ);
            this.tabPage3.Controls.Add(this.txtBodySizeY);
            this.tabPage3.Controls.Add(this.lblBodySize);
            this.tabPage3.Controls.Add(this.txtBodySizeX);
            this.tabPage3.Controls.Add(this.cmbBodyGroup);
            this.tabPage3.Controls.Add(this.cmbBodyKind);
            this.tabPage3.Controls.Add(this.cmbBodyMode);
            this.tabPage3.Controls.Add(this.rdEX_Body2);
            this.tabPage3.Controls.Add(this.rdEX_Body5_Group);
            this.tabPage3.Controls.Add(this.rdEX_Body4_Kind);
            this.tabPage3.Controls.Add(this.rdEX_Body3_Mode);
            this.tabPage3.Controls.Add(this.rdEX_Joint2);
            this.tabPage3.Controls.Add(this.rdEX_Joint1);
            this.tabPage3.Controls.Add(this.rdEX_Body0_ChainBody);
            this.tabPage3.Controls.Add(this.rdEX_Body1);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(232, 182);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "剛体／Joint";
            // 
            // btnExBodyReset
            // 
            this.btnExBodyReset.Location = new System.Drawing.Point(179, 4);
            this.btnExBodyReset.Name = "btnExBodyReset";
            this.btnExBodyReset.Size = new System.Drawing.Size(46, 25);
            this.btnExBodyReset.TabIndex = 6;
            this.btnExBodyReset.Text = "Reset";
            this.btnExBodyReset.UseVisualStyleBackColor = true;
            this.btnExBodyReset.Click += new System.EventHandler(this.btnExBodyReset_Click);
            // 
            // txtBodySizeZ
            // 
            this.txtBodySizeZ.Location = new System.Drawing.Point(192, 47);
            this.txtBodySizeZ.Name = "txtBodySizeZ";
            this.txtBodySizeZ.Size = new System.Drawing.Size(35, 19);
            this.txtBodySizeZ.TabIndex = 10;
            this.txtBodySizeZ.Text = "0";
            this.txtBodySizeZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtBodySizeY
            // 
            this.txtBodySizeY.Location = new System.Drawing.Point(154, 47);
            this.txtBodySizeY.Name = "txtBodySizeY";
            this.txtBodySizeY.Size = new System.Drawing.Size(35, 19);
            this.txtBodySizeY.TabIndex = 9;
            this.txtBodySizeY.Text = "0";
            this.txtBodySizeY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblBodySize
            // 
            this.lblBodySize.AutoSize = true;
            this.lblBodySize.Location = new System.Drawing.Point(109, 33);
            this.lblBodySize.Name = "lblBodySize";
            this.lblBodySize.Size = new System.Drawing.Size(70, 12);
            this.lblBodySize.TabIndex = 7;
            this.lblBodySize.Text = "-剛体サイズ-";
            this.lblBodySize.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblBodySize_MouseDown);
            // 
            // txtBodySizeX
            // 
            this.txtBodySizeX.Location = new System.Drawing.Point(116, 47);
            this.txtBodySizeX.Name = "txtBodySizeX";
            this.txtBodySizeX.Size = new System.Drawing.Size(35, 19);
            this.txtBodySizeX.TabIndex = 8;
            this.txtBodySizeX.Text = "0";
            this.txtBodySizeX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // cmbBodyGroup
            // 
            this.cmbBodyGroup.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbBodyGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBodyGroup.FormattingEnabled = true;
            this.cmbBodyGroup.Location = new System.Drawing.Point(126, 126);
            this.cmbBodyGroup.Name = "cmbBodyGroup";
            this.cmbBodyGroup.Size = new System.Drawing.Size(93, 20);
            this.cmbBodyGroup.TabIndex = 13;
            this.cmbBodyGroup.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbBodyGroup_DrawItem);
            this.cmbBodyGroup.SelectedIndexChanged += new System.EventHandler(this.cmbBodyGroup_SelectedIndexChanged);
            // 
            // cmbBodyKind
            // 
            this.cmbBodyKind.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbBodyKind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBodyKind.FormattingEnabled = true;
            this.cmbBodyKind.Items.AddRange(new object[] {
            "0 : 球",
            "1 : 箱",
            "2 : カプセル"});
            this.cmbBodyKind.Location = new System.Drawing.Point(105, 102);
            this.cmbBodyKind.Name = "cmbBodyKind";
            this.cmbBodyKind.Size = new System.Drawing.Size(114, 20);
            this.cmbBodyKind.TabIndex = 12;
            this.cmbBodyKind.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbBodyKind_DrawItem);
            this.cmbBodyKind.SelectedIndexChanged += new System.EventHandler(this.cmbBodyKind_SelectedIndexChanged);
            // 
            // cmbBodyMode
            // 
            this.cmbBodyMode.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbBodyMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBodyMode.DropDownWidth = 130;
            this.cmbBodyMode.FormattingEnabled = true;
            this.cmbBodyMode.Items.AddRange(new object[] {
            "0 : ボーン追従",
            "1 : 物理演算",
            "2 : +ボーン位置合わせ"});
            this.cmbBodyMode.Location = new System.Drawing.Point(105, 78);
            this.cmbBodyMode.Name = "cmbBodyMode";
            this.cmbBodyMode.Size = new System.Drawing.Size(114, 20);
            this.cmbBodyMode.TabIndex = 11;
            this.cmbBodyMode.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbBodyMode_DrawItem);
            this.cmbBodyMode.SelectedIndexChanged += new System.EventHandler(this.cmbBodyMode_SelectedIndexChanged);
            // 
            // rdEX_Body2
            // 
            this.rdEX_Body2.AutoSize = true;
            this.rdEX_Body2.Location = new System.Drawing.Point(8, 55);
            this.rdEX_Body2.Name = "rdEX_Body2";
            this.rdEX_Body2.Size = new System.Drawing.Size(100, 16);
            this.rdEX_Body2.TabIndex = 2;
            this.rdEX_Body2.Text = "関連ボーン連結";
            this.rdEX_Body2.UseVisualStyleBackColor = true;
            // 
            // rdEX_Body5_Group
            // 
            this.rdEX_Body5_Group.AutoSize = true;
            this.rdEX_Body5_Group.Location = new System.Drawing.Point(8, 127);
            this.rdEX_Body5_Group.Name = "rdEX_Body5_Group";
            this.rdEX_Body5_Group.Size = new System.Drawing.Size(109, 16);
            this.rdEX_Body5_Group.TabIndex = 5;
            this.rdEX_Body5_Group.Text = "剛体グループ設定";
            this.rdEX_Body5_Group.UseVisualStyleBackColor = true;
            this.rdEX_Body5_Group.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rdEX_Body5_Group_MouseDown);
            // 
            // rdEX_Body4_Kind
            // 
            this.rdEX_Body4_Kind.AutoSize = true;
            this.rdEX_Body4_Kind.Location = new System.Drawing.Point(8, 103);
            this.rdEX_Body4_Kind.Name = "rdEX_Body4_Kind";
            this.rdEX_Body4_Kind.Size = new System.Drawing.Size(95, 16);
            this.rdEX_Body4_Kind.TabIndex = 4;
            this.rdEX_Body4_Kind.Text = "剛体形状設定";
            this.rdEX_Body4_Kind.UseVisualStyleBackColor = true;
            this.rdEX_Body4_Kind.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rdEX_Body4_Kind_MouseDown);
            // 
            // rdEX_Body3_Mode
            // 
            this.rdEX_Body3_Mode.AutoSize = true;
            this.rdEX_Body3_Mode.Location = new System.Drawing.Point(8, 79);
            this.rdEX_Body3_Mode.Name = "rdEX_Body3_Mode";
            this.rdEX_Body3_Mode.Size = new System.Drawing.Size(95, 16);
            this.rdEX_Body3_Mode.TabIndex = 3;
            this.rdEX_Body3_Mode.Text = "剛体種類設定";
            this.rdEX_Body3_Mode.UseVisualStyleBackColor = true;
            this.rdEX_Body3_Mode.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rdEX_Body3_Mode_MouseDown);
            // 
            // rdEX_Joint2
            // 
            this.rdEX_Joint2.AutoSize = true;
            this.rdEX_Joint2.Location = new System.Drawing.Point(87, 157);
            this.rdEX_Joint2.Name = "rdEX_Joint2";
            this.rdEX_Joint2.Size = new System.Drawing.Size(121, 16);
            this.rdEX_Joint2.TabIndex = 15;
            this.rdEX_Joint2.Text = "Joint関連剛体連結";
            this.rdEX_Joint2.UseVisualStyleBackColor = true;
            // 
            // rdEX_Joint1
            // 
            this.rdEX_Joint1.AutoSize = true;
            this.rdEX_Joint1.Location = new System.Drawing.Point(8, 157);
            this.rdEX_Joint1.Name = "rdEX_Joint1";
            this.rdEX_Joint1.Size = new System.Drawing.Size(73, 16);
            this.rdEX_Joint1.TabIndex = 14;
            this.rdEX_Joint1.Text = "Joint追加";
            this.rdEX_Joint1.UseVisualStyleBackColor = true;
            // 
            // rdEX_Body0_ChainBody
            // 
            this.rdEX_Body0_ChainBody.AutoSize = true;
            this.rdEX_Body0_ChainBody.Checked = true;
            this.rdEX_Body0_ChainBody.Location = new System.Drawing.Point(8, 7);
            this.rdEX_Body0_ChainBody.Name = "rdEX_Body0_ChainBody";
            this.rdEX_Body0_ChainBody.Size = new System.Drawing.Size(157, 16);
            this.rdEX_Body0_ChainBody.TabIndex = 0;
            this.rdEX_Body0_ChainBody.TabStop = true;
            this.rdEX_Body0_ChainBody.Text = "連結物理剛体／Joint追加";
            this.rdEX_Body0_ChainBody.UseVisualStyleBackColor = true;
            // 
            // rdEX_Body1
            // 
            this.rdEX_Body1.AutoSize = true;
            this.rdEX_Body1.Location = new System.Drawing.Point(8, 31);
            this.rdEX_Body1.Name = "rdEX_Body1";
            this.rdEX_Body1.Size = new System.Drawing.Size(71, 16);
            this.rdEX_Body1.TabIndex = 1;
            this.rdEX_Body1.Text = "剛体追加";
            this.rdEX_Body1.UseVisualStyleBackColor = true;
            // 
            // chkExtensionStart
            // 
            this.chkExtensionStart.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkExtensionStart.Location = new System.Drawing.Point(12, 18);
            this.chkExtensionStart.Name = "chkExtensionStart";
            this.chkExtensionStart.Size = new System.Drawing.Size(65, 24);
            this.chkExtensionStart.TabIndex = 0;
            this.chkExtensionStart.Text = "開始";
            this.chkExtensionStart.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkExtensionStart.UseVisualStyleBackColor = true;
            this.chkExtensionStart.CheckedChanged += new System.EventHandler(this.chkExtensionStart_CheckedChanged);
            // 
            // grpExtension
            // 
            this.grpExtension.Controls.Add(this.lblExtensionText);
            this.grpExtension.Controls.Add(this.tabObjectType);
            this.grpExtension.Controls.Add(this.chkExtensionStart);
            this.grpExtension.Location = new System.Drawing.Point(6, 88);
            this.grpExtension.Name = "grpExtension";
            this.grpExtension.Size = new System.Drawing.Size(251, 257);
            this.grpExtension.TabIndex = 2;
            this.grpExtension.TabStop = false;
            this.grpExtension.Text = "追加／設定";
            // 
            // lblExtensionText
            // 
            this.lblExtensionText.AutoSize = true;
            this.lblExtensionText.Location = new System.Drawing.Point(90, 24);
            this.lblExtensionText.Name = "lblExtensionText";
            this.lblExtensionText.Size = new System.Drawing.Size(11, 12);
            this.lblExtensionText.TabIndex = 1;
            this.lblExtensionText.Text = "-";
            // 
            // PmxViewEditExtension
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(262, 430);
            this.Controls.Add(this.grpExtension);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.grpKnife);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PmxViewEditExtension";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "拡張編集";
            this.VisibleChanged += new System.EventHandler(this.PmxViewEditExtension_VisibleChanged);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.grpKnife.ResumeLayout(false);
            this.grpKnife.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tabObjectType.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.grpExtension.ResumeLayout(false);
            this.grpExtension.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region メンバ
        /// <summary>
        /// Null until Initialize runs; every handler dereferences it.
        /// </summary>
        private PMXDrawEdit m_pmxDraw; //描画・編集クラス.
        /// <summary>
        /// True while handlers for editor events set controls, so control handlers do not send
        /// those values back to the editor.
        /// </summary>
        private bool m_initFlag; //初期化中.

        //状態取得用.
        private bool m_preWire; //前回のワイヤーフラグ.
        //カラー.
        private System.Drawing.Color[] m_boneTypeCol; //ボーン色.
        /// <summary>
        /// Colours for the body mode combo, indexed by item position.
        /// </summary>
        private System.Drawing.Color[] m_bodyModeCol; //mode色.
        /// <summary>
        /// Three colours for the three body shape entries.
        /// </summary>
        private System.Drawing.Color[] m_bodyKindCol; //kind色.
        /// <summary>
        /// Colours for the sixteen body group entries.
        /// </summary>
        private System.Drawing.Color[] m_bodyGroupCol; //group色.

        /// <summary>
        /// Body size read once in Initialize, used by the Shift plus right click reset on
        /// lblBodySize.
        /// </summary>
        private SlimDX.Vector3 m_initBodySize;
        /// <summary>
        /// Fifteen entries linking each extension radio to its mode, ordered by tab.
        /// </summary>
        private ExModeData[] m_exMode;


        /// <summary>
        /// Component container disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ExtMenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Edit;
        private System.Windows.Forms.GroupBox grpKnife;
        private System.Windows.Forms.CheckBox chkKnifeStart;
        private System.Windows.Forms.CheckBox chkKnife_Faced;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox txtOrgZ;
        private System.Windows.Forms.TextBox txtOrgY;
        private System.Windows.Forms.TextBox txtOrgX;
        private System.Windows.Forms.Label lblPosImag;
        private System.Windows.Forms.Label lblImagPosOrg;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TabControl tabObjectType;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.CheckBox chkExtensionStart;
        private System.Windows.Forms.RadioButton rdEX_VF3;
        private System.Windows.Forms.RadioButton rdEX_VF1;
        private System.Windows.Forms.ListBox lstMaterial;
        private System.Windows.Forms.RadioButton rdEX_Bone2;
        private System.Windows.Forms.RadioButton rdEX_Bone4;
        private System.Windows.Forms.RadioButton rdEX_Bone3;
        private System.Windows.Forms.RadioButton rdEX_Bone1;
        private System.Windows.Forms.RadioButton rdEX_Body2;
        private System.Windows.Forms.RadioButton rdEX_Body3_Mode;
        private System.Windows.Forms.RadioButton rdEX_Body1;
        private System.Windows.Forms.RadioButton rdEX_Joint1;
        private System.Windows.Forms.RadioButton rdEX_VF2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ListBox lstExVertex;
        private System.Windows.Forms.ComboBox cmbBoneType;
        private System.Windows.Forms.ComboBox cmbBodyMode;
        private System.Windows.Forms.ComboBox cmbBodyGroup;
        private System.Windows.Forms.ComboBox cmbBodyKind;
        private System.Windows.Forms.RadioButton rdEX_Body5_Group;
        private System.Windows.Forms.RadioButton rdEX_Body4_Kind;
        private System.Windows.Forms.RadioButton rdEX_Joint2;
        private System.Windows.Forms.Button btnAddNewMaterial;
        private System.Windows.Forms.RadioButton rdEX_Body0_ChainBody;
        private System.Windows.Forms.GroupBox grpExtension;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Bone;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Bone_SetType;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Body;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Body_SetMode;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Body_SetKind;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Body_SetGroup;
        private System.Windows.Forms.Label lblExtensionText;
        private System.Windows.Forms.ListBox lstExBone;
        private System.Windows.Forms.CheckBox chkRunFace;
        private System.Windows.Forms.Button btnExVertexReset;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Undo;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Redo;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.Button btnExBoneReset;
        private System.Windows.Forms.Label lblBodySize;
        private System.Windows.Forms.TextBox txtBodySizeZ;
        private System.Windows.Forms.TextBox txtBodySizeY;
        private System.Windows.Forms.TextBox txtBodySizeX;
        private System.Windows.Forms.Button btnExBoneRemoveTail;
        private System.Windows.Forms.Label lblExSelectbone;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnExBoneSeriesSet;
        private System.Windows.Forms.Button btnExBodyReset;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private CheckBox chkKnife_EnableMorph;
        #endregion
    }
}
