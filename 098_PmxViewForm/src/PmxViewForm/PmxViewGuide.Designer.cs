namespace PmxViewForm
{
    partial class PmxViewGuide
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PmxViewGuide));
            this.btnGetObject = new System.Windows.Forms.Button();
            this.lstVertex = new System.Windows.Forms.ListBox();
            this.btnSelectAll = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.lstFace = new System.Windows.Forms.ListBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.lstBone = new System.Windows.Forms.ListBox();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.lstBody = new System.Windows.Forms.ListBox();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.lstJoint = new System.Windows.Forms.ListBox();
            this.btnSelectObject = new System.Windows.Forms.Button();
            this.btnInitList = new System.Windows.Forms.Button();
            this.lblCount = new System.Windows.Forms.Label();
            this.btnAllInit = new System.Windows.Forms.Button();
            this.grpPos = new System.Windows.Forms.GroupBox();
            this.txtPosZ = new System.Windows.Forms.TextBox();
            this.txtPosY = new System.Windows.Forms.TextBox();
            this.txtPosX = new System.Windows.Forms.TextBox();
            this.tsPreset = new System.Windows.Forms.ExtToolStrip();
            this.tbPreset = new System.Windows.Forms.ToolStripComboBox();
            this.tbPresetAdd = new System.Windows.Forms.ToolStripButton();
            this.tbPresetEdit = new System.Windows.Forms.ToolStripDropDownButton();
            this.MenuItem_PresetEditName = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_PresetUp = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_PresetDown = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_PresetRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_PresetSave = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_PresetSelectAt = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_UndoSelected = new System.Windows.Forms.ToolStripMenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.grpPos.SuspendLayout();
            this.tsPreset.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnGetObject
            // 
            this.btnGetObject.Location = new System.Drawing.Point(8, 38);
            this.btnGetObject.Name = "btnGetObject";
            this.btnGetObject.Size = new System.Drawing.Size(71, 28);
            this.btnGetObject.TabIndex = 0;
            this.btnGetObject.Text = "取得";
            this.btnGetObject.UseVisualStyleBackColor = true;
            this.btnGetObject.Click += new System.EventHandler(this.btnGetObject_Click);
            // 
            // lstVertex
            // 
            this.lstVertex.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstVertex.FormattingEnabled = true;
            this.lstVertex.ItemHeight = 12;
            this.lstVertex.Location = new System.Drawing.Point(0, 0);
            this.lstVertex.Name = "lstVertex";
            this.lstVertex.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstVertex.Size = new System.Drawing.Size(211, 251);
            this.lstVertex.TabIndex = 0;
            this.lstVertex.SelectedIndexChanged += new System.EventHandler(this.lstVertex_SelectedIndexChanged);
            // 
            // btnSelectAll
            // 
            this.btnSelectAll.Location = new System.Drawing.Point(169, 104);
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Size = new System.Drawing.Size(53, 23);
            this.btnSelectAll.TabIndex = 4;
            this.btnSelectAll.Text = "全選択";
            this.btnSelectAll.UseVisualStyleBackColor = true;
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Location = new System.Drawing.Point(4, 133);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(219, 277);
            this.tabControl1.TabIndex = 6;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.Color.Transparent;
            this.tabPage1.Controls.Add(this.lstVertex);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(211, 251);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "頂点";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.Color.Transparent;
            this.tabPage2.Controls.Add(this.lstFace);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(211, 251);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "面";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // lstFace
            // 
            this.lstFace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstFace.FormattingEnabled = true;
            this.lstFace.ItemHeight = 12;
            this.lstFace.Location = new System.Drawing.Point(0, 0);
            this.lstFace.Name = "lstFace";
            this.lstFace.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstFace.Size = new System.Drawing.Size(211, 251);
            this.lstFace.TabIndex = 3;
            this.lstFace.SelectedIndexChanged += new System.EventHandler(this.lstFace_SelectedIndexChanged);
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.Color.Transparent;
            this.tabPage3.Controls.Add(this.lstBone);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(211, 251);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "ボーン";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // lstBone
            // 
            this.lstBone.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstBone.FormattingEnabled = true;
            this.lstBone.ItemHeight = 12;
            this.lstBone.Location = new System.Drawing.Point(0, 0);
            this.lstBone.Name = "lstBone";
            this.lstBone.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstBone.Size = new System.Drawing.Size(211, 251);
            this.lstBone.TabIndex = 3;
            this.lstBone.SelectedIndexChanged += new System.EventHandler(this.lstBone_SelectedIndexChanged);
            // 
            // tabPage4
            // 
            this.tabPage4.BackColor = System.Drawing.Color.Transparent;
            this.tabPage4.Controls.Add(this.lstBody);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(211, 251);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "剛体";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // lstBody
            // 
            this.lstBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstBody.FormattingEnabled = true;
            this.lstBody.ItemHeight = 12;
            this.lstBody.Location = new System.Drawing.Point(0, 0);
            this.lstBody.Name = "lstBody";
            this.lstBody.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstBody.Size = new System.Drawing.Size(211, 251);
            this.lstBody.TabIndex = 3;
            this.lstBody.SelectedIndexChanged += new System.EventHandler(this.lstBody_SelectedIndexChanged);
            // 
            // tabPage5
            // 
            this.tabPage5.BackColor = System.Drawing.Color.Transparent;
            this.tabPage5.Controls.Add(this.lstJoint);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Size = new System.Drawing.Size(211, 251);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "Joint";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // lstJoint
            // 
            this.lstJoint.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstJoint.FormattingEnabled = true;
            this.lstJoint.ItemHeight = 12;
            this.lstJoint.Location = new System.Drawing.Point(0, 0);
            this.lstJoint.Name = "lstJoint";
            this.lstJoint.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstJoint.Size = new System.Drawing.Size(211, 251);
            this.lstJoint.TabIndex = 3;
            this.lstJoint.SelectedIndexChanged += new System.EventHandler(this.lstJoint_SelectedIndexChanged);
            // 
            // btnSelectObject
            // 
            this.btnSelectObject.Location = new System.Drawing.Point(175, 77);
            this.btnSelectObject.Name = "btnSelectObject";
            this.btnSelectObject.Size = new System.Drawing.Size(47, 23);
            this.btnSelectObject.TabIndex = 3;
            this.btnSelectObject.Text = "選択";
            this.btnSelectObject.UseVisualStyleBackColor = true;
            this.btnSelectObject.Click += new System.EventHandler(this.btnSelectObject_Click);
            // 
            // btnInitList
            // 
            this.btnInitList.Location = new System.Drawing.Point(151, 49);
            this.btnInitList.Name = "btnInitList";
            this.btnInitList.Size = new System.Drawing.Size(72, 23);
            this.btnInitList.TabIndex = 2;
            this.btnInitList.Text = "個別クリア";
            this.btnInitList.UseVisualStyleBackColor = true;
            this.btnInitList.Click += new System.EventHandler(this.btnInitList_Click);
            // 
            // lblCount
            // 
            this.lblCount.Location = new System.Drawing.Point(6, 121);
            this.lblCount.Name = "lblCount";
            this.lblCount.Size = new System.Drawing.Size(151, 12);
            this.lblCount.TabIndex = 5;
            this.lblCount.Text = "0";
            // 
            // btnAllInit
            // 
            this.btnAllInit.Location = new System.Drawing.Point(106, 49);
            this.btnAllInit.Name = "btnAllInit";
            this.btnAllInit.Size = new System.Drawing.Size(40, 23);
            this.btnAllInit.TabIndex = 1;
            this.btnAllInit.Text = "クリア";
            this.btnAllInit.UseVisualStyleBackColor = true;
            this.btnAllInit.Click += new System.EventHandler(this.btnAllInit_Click);
            // 
            // grpPos
            // 
            this.grpPos.Controls.Add(this.txtPosZ);
            this.grpPos.Controls.Add(this.txtPosY);
            this.grpPos.Controls.Add(this.txtPosX);
            this.grpPos.Location = new System.Drawing.Point(4, 72);
            this.grpPos.Name = "grpPos";
            this.grpPos.Size = new System.Drawing.Size(159, 46);
            this.grpPos.TabIndex = 7;
            this.grpPos.TabStop = false;
            this.grpPos.Text = "ガイド位置";
            // 
            // txtPosZ
            // 
            this.txtPosZ.Location = new System.Drawing.Point(105, 18);
            this.txtPosZ.Name = "txtPosZ";
            this.txtPosZ.Size = new System.Drawing.Size(45, 19);
            this.txtPosZ.TabIndex = 6;
            this.txtPosZ.Text = "0.00";
            this.txtPosZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtPosY
            // 
            this.txtPosY.Location = new System.Drawing.Point(56, 18);
            this.txtPosY.Name = "txtPosY";
            this.txtPosY.Size = new System.Drawing.Size(45, 19);
            this.txtPosY.TabIndex = 5;
            this.txtPosY.Text = "0.00";
            this.txtPosY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtPosX
            // 
            this.txtPosX.Location = new System.Drawing.Point(7, 18);
            this.txtPosX.Name = "txtPosX";
            this.txtPosX.Size = new System.Drawing.Size(45, 19);
            this.txtPosX.TabIndex = 4;
            this.txtPosX.Text = "0.00";
            this.txtPosX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tsPreset
            // 
            this.tsPreset.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbPreset,
            this.tbPresetAdd,
            this.tbPresetEdit});
            this.tsPreset.Location = new System.Drawing.Point(0, 0);
            this.tsPreset.Name = "tsPreset";
            this.tsPreset.Size = new System.Drawing.Size(226, 25);
            this.tsPreset.TabIndex = 8;
            this.tsPreset.Text = "Preset";
            // 
            // tbPreset
            // 
            this.tbPreset.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tbPreset.Name = "tbPreset";
            this.tbPreset.Size = new System.Drawing.Size(121, 25);
            this.tbPreset.SelectedIndexChanged += new System.EventHandler(this.tbPreset_SelectedIndexChanged);
            // 
            // tbPresetAdd
            // 
            this.tbPresetAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbPresetAdd.Image = ((System.Drawing.Image)(resources.GetObject("tbPresetAdd.Image")));
            this.tbPresetAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbPresetAdd.Name = "tbPresetAdd";
            this.tbPresetAdd.Size = new System.Drawing.Size(35, 22);
            this.tbPresetAdd.Text = "追加";
            this.tbPresetAdd.ToolTipText = "プリセット追加";
            this.tbPresetAdd.Click += new System.EventHandler(this.tbPresetAdd_Click);
            // 
            // tbPresetEdit
            // 
            this.tbPresetEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbPresetEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_PresetEditName,
            this.toolStripMenuItem1,
            this.MenuItem_PresetUp,
            this.MenuItem_PresetDown,
            this.toolStripMenuItem2,
            this.MenuItem_PresetRemove,
            this.toolStripMenuItem3,
            this.MenuItem_PresetSave,
            this.toolStripMenuItem4,
            this.MenuItem_PresetSelectAt,
            this.toolStripMenuItem5,
            this.MenuItem_UndoSelected});
            this.tbPresetEdit.Image = ((System.Drawing.Image)(resources.GetObject("tbPresetEdit.Image")));
            this.tbPresetEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbPresetEdit.Name = "tbPresetEdit";
            this.tbPresetEdit.Size = new System.Drawing.Size(44, 22);
            this.tbPresetEdit.Text = "編集";
            this.tbPresetEdit.ToolTipText = "プリセット編集";
            this.tbPresetEdit.DropDownOpening += new System.EventHandler(this.tbPresetEdit_DropDownOpening);
            // 
            // MenuItem_PresetEditName
            // 
            this.MenuItem_PresetEditName.Name = "MenuItem_PresetEditName";
            this.MenuItem_PresetEditName.Size = new System.Drawing.Size(212, 22);
            this.MenuItem_PresetEditName.Text = "プリセット名変更(&N)";
            this.MenuItem_PresetEditName.Click += new System.EventHandler(this.MenuItem_PresetEditName_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(209, 6);
            // 
            // MenuItem_PresetUp
            // 
            this.MenuItem_PresetUp.Name = "MenuItem_PresetUp";
            this.MenuItem_PresetUp.Size = new System.Drawing.Size(212, 22);
            this.MenuItem_PresetUp.Text = "上へ移動(&U)";
            this.MenuItem_PresetUp.Click += new System.EventHandler(this.MenuItem_PresetUp_Click);
            // 
            // MenuItem_PresetDown
            // 
            this.MenuItem_PresetDown.Name = "MenuItem_PresetDown";
            this.MenuItem_PresetDown.Size = new System.Drawing.Size(212, 22);
            this.MenuItem_PresetDown.Text = "下へ移動(&D)";
            this.MenuItem_PresetDown.Click += new System.EventHandler(this.MenuItem_PresetDown_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(209, 6);
            // 
            // MenuItem_PresetRemove
            // 
            this.MenuItem_PresetRemove.Name = "MenuItem_PresetRemove";
            this.MenuItem_PresetRemove.Size = new System.Drawing.Size(212, 22);
            this.MenuItem_PresetRemove.Text = "削除(&R)";
            this.MenuItem_PresetRemove.Click += new System.EventHandler(this.MenuItem_PresetRemove_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(209, 6);
            // 
            // MenuItem_PresetSave
            // 
            this.MenuItem_PresetSave.Checked = true;
            this.MenuItem_PresetSave.CheckOnClick = true;
            this.MenuItem_PresetSave.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_PresetSave.Name = "MenuItem_PresetSave";
            this.MenuItem_PresetSave.Size = new System.Drawing.Size(212, 22);
            this.MenuItem_PresetSave.Text = "プリセット保存(&S)";
            this.MenuItem_PresetSave.CheckedChanged += new System.EventHandler(this.MenuItem_PresetSave_CheckedChanged);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(209, 6);
            // 
            // MenuItem_PresetSelectAt
            // 
            this.MenuItem_PresetSelectAt.Checked = true;
            this.MenuItem_PresetSelectAt.CheckOnClick = true;
            this.MenuItem_PresetSelectAt.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_PresetSelectAt.Name = "MenuItem_PresetSelectAt";
            this.MenuItem_PresetSelectAt.Size = new System.Drawing.Size(212, 22);
            this.MenuItem_PresetSelectAt.Text = "プリセット選択時全選択(&A)";
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(209, 6);
            // 
            // MenuItem_UndoSelected
            // 
            this.MenuItem_UndoSelected.Name = "MenuItem_UndoSelected";
            this.MenuItem_UndoSelected.Size = new System.Drawing.Size(212, 22);
            this.MenuItem_UndoSelected.Text = "一つ前の取得状態へ戻す(&P)";
            this.MenuItem_UndoSelected.Click += new System.EventHandler(this.MenuItem_UndoSelected_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1.ForeColor = System.Drawing.Color.Blue;
            this.label1.Location = new System.Drawing.Point(84, 35);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(140, 11);
            this.label1.TabIndex = 9;
            this.label1.Text = "取/選 | Shift+追加 Ctrl+削除";
            // 
            // PmxViewGuide
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(226, 413);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tsPreset);
            this.Controls.Add(this.grpPos);
            this.Controls.Add(this.lblCount);
            this.Controls.Add(this.btnAllInit);
            this.Controls.Add(this.btnInitList);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.btnSelectObject);
            this.Controls.Add(this.btnSelectAll);
            this.Controls.Add(this.btnGetObject);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(242, 451);
            this.Name = "PmxViewGuide";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "選択ガイド";
            this.VisibleChanged += new System.EventHandler(this.PmxViewGuide_VisibleChanged);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.grpPos.ResumeLayout(false);
            this.grpPos.PerformLayout();
            this.tsPreset.ResumeLayout(false);
            this.tsPreset.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnGetObject;
        private System.Windows.Forms.ListBox lstVertex;
        private System.Windows.Forms.Button btnSelectAll;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.ListBox lstFace;
        private System.Windows.Forms.ListBox lstBone;
        private System.Windows.Forms.ListBox lstBody;
        private System.Windows.Forms.ListBox lstJoint;
        private System.Windows.Forms.Button btnSelectObject;
        private System.Windows.Forms.Button btnInitList;
        private System.Windows.Forms.Label lblCount;
        private System.Windows.Forms.Button btnAllInit;
        private System.Windows.Forms.GroupBox grpPos;
        private System.Windows.Forms.TextBox txtPosZ;
        private System.Windows.Forms.TextBox txtPosY;
        private System.Windows.Forms.TextBox txtPosX;
        private System.Windows.Forms.ExtToolStrip tsPreset;
        private System.Windows.Forms.ToolStripComboBox tbPreset;
        private System.Windows.Forms.ToolStripButton tbPresetAdd;
        private System.Windows.Forms.ToolStripDropDownButton tbPresetEdit;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_PresetEditName;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_PresetUp;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_PresetDown;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_PresetRemove;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_PresetSave;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_UndoSelected;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_PresetSelectAt;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
    }
}
