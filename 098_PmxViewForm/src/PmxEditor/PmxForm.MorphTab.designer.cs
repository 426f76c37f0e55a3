namespace PmxEditor
{
    internal partial class PmxForm : System.Windows.Forms.Form, PEPlugin.Pmx.IPXPmxConnector, PEPlugin.Pmd.IPEPmdConnector, PEPlugin.Form.IPEFormConnector
    {
        private void InitializeComponentPart5()
        {
            this.lblBone_AppendRatio.Name = "lblBone_AppendRatio";
            this.lblBone_AppendRatio.Size = new System.Drawing.Size(47, 12);
            this.lblBone_AppendRatio.TabIndex = 27;
            this.lblBone_AppendRatio.Text = "付与率 :";
            // 
            // txtBone_AxisX
            // 
            this.txtBone_AxisX.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.txtBone_AxisX.Location = new System.Drawing.Point(245, 235);
            this.txtBone_AxisX.Name = "txtBone_AxisX";
            this.txtBone_AxisX.Size = new System.Drawing.Size(40, 19);
            this.txtBone_AxisX.TabIndex = 34;
            this.txtBone_AxisX.Text = "0";
            this.txtBone_AxisX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtBone_LocalZ_X.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.txtBone_LocalZ_X.Location = new System.Drawing.Point(266, 285);
            this.txtBone_LocalZ_X.Name = "txtBone_LocalZ_X";
            this.txtBone_LocalZ_X.Size = new System.Drawing.Size(42, 19);
            this.txtBone_LocalZ_X.TabIndex = 45;
            this.txtBone_LocalZ_X.Text = "0";
            this.txtBone_LocalZ_X.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtBone_LocalX_X.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.txtBone_LocalX_X.Location = new System.Drawing.Point(266, 264);
            this.txtBone_LocalX_X.Name = "txtBone_LocalX_X";
            this.txtBone_LocalX_X.Size = new System.Drawing.Size(42, 19);
            this.txtBone_LocalX_X.TabIndex = 41;
            this.txtBone_LocalX_X.Text = "0";
            this.txtBone_LocalX_X.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtBone_PosX.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.txtBone_PosX.Location = new System.Drawing.Point(219, 42);
            this.txtBone_PosX.Name = "txtBone_PosX";
            this.txtBone_PosX.Size = new System.Drawing.Size(54, 19);
            this.txtBone_PosX.TabIndex = 17;
            this.txtBone_PosX.Text = "0";
            this.txtBone_PosX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.chkBone_Local.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.chkBone_Local.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkBone_Local.AutoSize = true;
            this.chkBone_Local.Location = new System.Drawing.Point(178, 261);
            this.chkBone_Local.Name = "chkBone_Local";
            this.chkBone_Local.Size = new System.Drawing.Size(63, 22);
            this.chkBone_Local.TabIndex = 38;
            this.chkBone_Local.Text = "ﾛｰｶﾙ軸 :";
            this.chkBone_Local.UseVisualStyleBackColor = true;
            this.chkBone_AfterPhysics.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.chkBone_AfterPhysics.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkBone_AfterPhysics.AutoSize = true;
            this.chkBone_AfterPhysics.Location = new System.Drawing.Point(577, 11);
            this.chkBone_AfterPhysics.Name = "chkBone_AfterPhysics";
            this.chkBone_AfterPhysics.Size = new System.Drawing.Size(51, 22);
            this.chkBone_AfterPhysics.TabIndex = 9;
            this.chkBone_AfterPhysics.Text = "物理後";
            this.chkBone_AfterPhysics.UseVisualStyleBackColor = true;
            this.chkBone_ExtKey.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.chkBone_ExtKey.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkBone_ExtKey.AutoSize = true;
            this.chkBone_ExtKey.Location = new System.Drawing.Point(437, 279);
            this.chkBone_ExtKey.Name = "chkBone_ExtKey";
            this.chkBone_ExtKey.Size = new System.Drawing.Size(51, 22);
            this.chkBone_ExtKey.TabIndex = 49;
            this.chkBone_ExtKey.Text = "外部親";
            this.chkBone_ExtKey.UseVisualStyleBackColor = true;
            this.chkBone_Axis.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.chkBone_Axis.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkBone_Axis.AutoSize = true;
            this.chkBone_Axis.Location = new System.Drawing.Point(179, 233);
            this.chkBone_Axis.Name = "chkBone_Axis";
            this.chkBone_Axis.Size = new System.Drawing.Size(57, 22);
            this.chkBone_Axis.TabIndex = 33;
            this.chkBone_Axis.Text = "軸制限 :";
            this.chkBone_Axis.UseVisualStyleBackColor = true;
            this.chkBone_Flag_Enable.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.chkBone_Flag_Enable.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkBone_Flag_Enable.AutoSize = true;
            this.chkBone_Flag_Enable.Location = new System.Drawing.Point(591, 40);
            this.chkBone_Flag_Enable.Name = "chkBone_Flag_Enable";
            this.chkBone_Flag_Enable.Size = new System.Drawing.Size(39, 22);
            this.chkBone_Flag_Enable.TabIndex = 15;
            this.chkBone_Flag_Enable.Text = "操作";
            this.chkBone_Flag_Enable.UseVisualStyleBackColor = true;
            this.chkBone_Flag_Visible.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.chkBone_Flag_Visible.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkBone_Flag_Visible.AutoSize = true;
            this.chkBone_Flag_Visible.Location = new System.Drawing.Point(549, 40);
            this.chkBone_Flag_Visible.Name = "chkBone_Flag_Visible";
            this.chkBone_Flag_Visible.Size = new System.Drawing.Size(39, 22);
            this.chkBone_Flag_Visible.TabIndex = 14;
            this.chkBone_Flag_Visible.Text = "表示";
            this.chkBone_Flag_Visible.UseVisualStyleBackColor = true;
            this.chkBone_Flag_Trans.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.chkBone_Flag_Trans.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkBone_Flag_Trans.AutoSize = true;
            this.chkBone_Flag_Trans.Location = new System.Drawing.Point(479, 40);
            this.chkBone_Flag_Trans.Name = "chkBone_Flag_Trans";
            this.chkBone_Flag_Trans.Size = new System.Drawing.Size(39, 22);
            this.chkBone_Flag_Trans.TabIndex = 12;
            this.chkBone_Flag_Trans.Text = "移動";
            this.chkBone_Flag_Trans.UseVisualStyleBackColor = true;
            this.chkBone_Flag_Rot.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.chkBone_Flag_Rot.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkBone_Flag_Rot.AutoSize = true;
            this.chkBone_Flag_Rot.Location = new System.Drawing.Point(437, 40);
            this.chkBone_Flag_Rot.Name = "chkBone_Flag_Rot";
            this.chkBone_Flag_Rot.Size = new System.Drawing.Size(39, 22);
            this.chkBone_Flag_Rot.TabIndex = 11;
            this.chkBone_Flag_Rot.Text = "回転";
            this.chkBone_Flag_Rot.UseVisualStyleBackColor = true;
            this.label30.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(399, 45);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(35, 12);
            this.label30.TabIndex = 10;
            this.label30.Text = "性能 :";
            this.label34.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.label34.AutoSize = true;
            this.label34.Location = new System.Drawing.Point(453, 16);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(59, 12);
            this.label34.TabIndex = 7;
            this.label34.Text = "変形階層 :";
            this.label29.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(182, 181);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(35, 12);
            this.label29.TabIndex = 24;
            this.label29.Text = "付与 :";
            this.lblBone_ExtKey.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.lblBone_ExtKey.AutoSize = true;
            this.lblBone_ExtKey.Location = new System.Drawing.Point(494, 285);
            this.lblBone_ExtKey.Name = "lblBone_ExtKey";
            this.lblBone_ExtKey.Size = new System.Drawing.Size(42, 12);
            this.lblBone_ExtKey.TabIndex = 50;
            this.lblBone_ExtKey.Text = "親Key :";
            this.lblBone_AppendParent.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.lblBone_AppendParent.AutoSize = true;
            this.lblBone_AppendParent.Location = new System.Drawing.Point(182, 208);
            this.lblBone_AppendParent.Name = "lblBone_AppendParent";
            this.lblBone_AppendParent.Size = new System.Drawing.Size(47, 12);
            this.lblBone_AppendParent.TabIndex = 29;
            this.lblBone_AppendParent.Text = "付与親 :";
            this.label32.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.label32.AutoSize = true;
            this.label32.Location = new System.Drawing.Point(182, 73);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(52, 12);
            this.label32.TabIndex = 20;
            this.label32.Text = "親ボーン :";
            this.txtBone_Name.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.txtBone_Name.Location = new System.Drawing.Point(237, 14);
            this.txtBone_Name.Name = "txtBone_Name";
            this.txtBone_Name.Size = new System.Drawing.Size(146, 19);
            this.txtBone_Name.TabIndex = 5;
            this.lblBone_Position.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.lblBone_Position.AutoSize = true;
            this.lblBone_Position.Location = new System.Drawing.Point(181, 45);
            this.lblBone_Position.Name = "lblBone_Position";
            this.lblBone_Position.Size = new System.Drawing.Size(35, 12);
            this.lblBone_Position.TabIndex = 16;
            this.lblBone_Position.Text = "位置 :";
            this.lblBone_Parent.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.lblBone_Parent.Location = new System.Drawing.Point(289, 73);
            this.lblBone_Parent.Name = "lblBone_Parent";
            this.lblBone_Parent.Size = new System.Drawing.Size(105, 12);
            this.lblBone_Parent.TabIndex = 22;
            this.lblBone_Parent.Text = "-";
            this.label17.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(181, 17);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(52, 12);
            this.label17.TabIndex = 4;
            this.label17.Text = "ボーン名 :";
            this.ledBone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ledBone.Location = new System.Drawing.Point(10, 292);
            this.ledBone.Name = "ledBone";
            this.ledBone.Size = new System.Drawing.Size(160, 20);
            this.ledBone.TabIndex = 3;
            this.jeBoneName.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.jeBoneName.Location = new System.Drawing.Point(389, 13);
            this.jeBoneName.Name = "jeBoneName";
            this.jeBoneName.Size = new System.Drawing.Size(50, 20);
            this.jeBoneName.TabIndex = 6;
            this.lstBone.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top |
                System.Windows.Forms.AnchorStyles.Bottom) 
                |System.Windows.Forms.AnchorStyles.Left) 
                |System.Windows.Forms.AnchorStyles.Right)));
            this.lstBone.ContextMenuStrip = this.contextBone;
            this.lstBone.FormattingEnabled = true;
            this.lstBone.ItemHeight = 12;
            this.lstBone.Location = new System.Drawing.Point(10, 30);
            this.lstBone.Name = "lstBone";
            this.lstBone.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstBone.Size = new System.Drawing.Size(160, 256);
            this.lstBone.TabIndex = 2;
            this.contextBone.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMenuItem_Bone_AddNode,
            this.CMenuItem_BoneRemove,
            this.toolStripSeparator3,
            this.CMenuItem_BoneUp,
            this.CMenuItem_BoneDown,
            this.toolStripMenuItem43,
            this.CMenuItem_Bone_SelectAll,
            this.toolStripMenuItem29,
            this.CMenuItem_Bone_IndexCopy,
            this.CMenuItem_Bone_SelectView,
            this.CMenuItem_Bone_NameEdit,
            this.toolStripMenuItem14,
            this.CMenuItem_Bone_WeightBoneCol,
            this.CMenuItem_Bone_SetFromPmdKind,
            this.toolStripMenuItem22,
            this.CMenuItem_Bone_Save,
            this.CMenuItem_Bone_Load,
            this.toolStripSeparator7,
            this.CMenuItem_Bone_SaveClip,
            this.CMenuItem_Bone_LoadClip});
            this.contextBone.Name = "contextBone2";
            this.contextBone.Size = new System.Drawing.Size(268, 348);
            // 
            // CMenuItem_Bone_AddNode
            // 
            this.CMenuItem_Bone_AddNode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMenuItem_BoneAddTail,
            this.CMenuItem_BoneAdd,
            this.toolStripSeparator2,
            this.CMenuItem_BoneAddCopy,
            this.CMenuItem_BoneAddCopy2,
            this.toolStripMenuItem5,
            this.CMenuItem_BoneAddLink});
            this.CMenuItem_Bone_AddNode.Name = "CMenuItem_Bone_AddNode";
            this.CMenuItem_Bone_AddNode.Size = new System.Drawing.Size(267, 22);
            this.CMenuItem_Bone_AddNode.Text = "追加(&I)";
            // 
            // CMenuItem_BoneAddTail
            // 
            this.CMenuItem_BoneAddTail.Name = "CMenuItem_BoneAddTail";
            this.CMenuItem_BoneAddTail.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.P | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_BoneAddTail.Size = new System.Drawing.Size(232, 22);
            this.CMenuItem_BoneAddTail.Text = "最後尾に追加(&P)";
            // 
            // CMenuItem_BoneAdd
            // 
            this.CMenuItem_BoneAdd.Name = "CMenuItem_BoneAdd";
            this.CMenuItem_BoneAdd.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.I | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_BoneAdd.Size = new System.Drawing.Size(232, 22);
            this.CMenuItem_BoneAdd.Text = "この位置に追加(&I)";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(229, 6);
            // 
            // CMenuItem_BoneAddCopy
            // 
            this.CMenuItem_BoneAddCopy.Name = "CMenuItem_BoneAddCopy";
            this.CMenuItem_BoneAddCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.D | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_BoneAddCopy.Size = new System.Drawing.Size(232, 22);
            this.CMenuItem_BoneAddCopy.Text = "複製を追加(&X)";
            // 
            // CMenuItem_BoneAddCopy2
            // 
            this.CMenuItem_BoneAddCopy2.Name = "CMenuItem_BoneAddCopy2";
            this.CMenuItem_BoneAddCopy2.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.E | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_BoneAddCopy2.Size = new System.Drawing.Size(232, 22);
            this.CMenuItem_BoneAddCopy2.Text = "複製を最後尾に追加(&N)";
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(229, 6);
            // 
            // CMenuItem_BoneAddLink
            // 
            this.CMenuItem_BoneAddLink.Name = "CMenuItem_BoneAddLink";
            this.CMenuItem_BoneAddLink.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.L | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_BoneAddLink.Size = new System.Drawing.Size(232, 22);
            this.CMenuItem_BoneAddLink.Text = "接続先を追加(&C)";
            // 
            // CMenuItem_BoneRemove
            // 
            this.CMenuItem_BoneRemove.Name = "CMenuItem_BoneRemove";
            this.CMenuItem_BoneRemove.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.CMenuItem_BoneRemove.Size = new System.Drawing.Size(267, 22);
            this.CMenuItem_BoneRemove.Text = "削除(&R)";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(264, 6);
            // 
            // CMenuItem_BoneUp
            // 
            this.CMenuItem_BoneUp.Name = "CMenuItem_BoneUp";
            this.CMenuItem_BoneUp.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.MButton) 
            | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_BoneUp.Size = new System.Drawing.Size(267, 22);
            this.CMenuItem_BoneUp.Text = "上へ移動(&U)";
            // 
            // CMenuItem_BoneDown
            // 
            this.CMenuItem_BoneDown.Name = "CMenuItem_BoneDown";
            this.CMenuItem_BoneDown.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Back | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_BoneDown.Size = new System.Drawing.Size(267, 22);
            this.CMenuItem_BoneDown.Text = "下へ移動(&D)";
            // 
            // toolStripMenuItem43
            // 
            this.toolStripMenuItem43.Name = "toolStripMenuItem43";
            this.toolStripMenuItem43.Size = new System.Drawing.Size(264, 6);
            // 
            // CMenuItem_Bone_SelectAll
            // 
            this.CMenuItem_Bone_SelectAll.Name = "CMenuItem_Bone_SelectAll";
            this.CMenuItem_Bone_SelectAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Bone_SelectAll.Size = new System.Drawing.Size(267, 22);
            this.CMenuItem_Bone_SelectAll.Text = "全て選択(&A)";
            // 
            // toolStripMenuItem29
            // 
            this.toolStripMenuItem29.Name = "toolStripMenuItem29";
            this.toolStripMenuItem29.Size = new System.Drawing.Size(264, 6);
            // 
            // CMenuItem_Bone_IndexCopy
            // 
            this.CMenuItem_Bone_IndexCopy.Name = "CMenuItem_Bone_IndexCopy";
            this.CMenuItem_Bone_IndexCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.X | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Bone_IndexCopy.Size = new System.Drawing.Size(267, 22);
            this.CMenuItem_Bone_IndexCopy.Text = "Indexコピー(&X)";
            // 
            // CMenuItem_Bone_SelectView
            // 
            this.CMenuItem_Bone_SelectView.Name = "CMenuItem_Bone_SelectView";
            this.CMenuItem_Bone_SelectView.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.W | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Bone_SelectView.Size = new System.Drawing.Size(267, 22);
            this.CMenuItem_Bone_SelectView.Text = "Viewで絞込み表示(&W)";
            // 
            // CMenuItem_Bone_NameEdit
            // 
            this.CMenuItem_Bone_NameEdit.Name = "CMenuItem_Bone_NameEdit";
            this.CMenuItem_Bone_NameEdit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.R | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Bone_NameEdit.Size = new System.Drawing.Size(267, 22);
            this.CMenuItem_Bone_NameEdit.Text = "名称の一括編集(&R)";
            // 
            // toolStripMenuItem14
            // 
            this.toolStripMenuItem14.Name = "toolStripMenuItem14";
            this.toolStripMenuItem14.Size = new System.Drawing.Size(264, 6);
            // 
            // CMenuItem_Bone_WeightBoneCol
            // 
            this.CMenuItem_Bone_WeightBoneCol.Name = "CMenuItem_Bone_WeightBoneCol";
            this.CMenuItem_Bone_WeightBoneCol.Size = new System.Drawing.Size(267, 22);
            this.CMenuItem_Bone_WeightBoneCol.Text = "ウェイトボーン色設定(&L)";
            // 
            // CMenuItem_Bone_SetFromPmdKind
            // 
            this.CMenuItem_Bone_SetFromPmdKind.Name = "CMenuItem_Bone_SetFromPmdKind";
            this.CMenuItem_Bone_SetFromPmdKind.Size = new System.Drawing.Size(267, 22);
            this.CMenuItem_Bone_SetFromPmdKind.Text = "PMDボーン種類で設定(&T)";
            // 
            // toolStripMenuItem22
            // 
            this.toolStripMenuItem22.Name = "toolStripMenuItem22";
            this.toolStripMenuItem22.Size = new System.Drawing.Size(264, 6);
            // 
            // CMenuItem_Bone_Save
            // 
            this.CMenuItem_Bone_Save.Name = "CMenuItem_Bone_Save";
            this.CMenuItem_Bone_Save.Size = new System.Drawing.Size(267, 22);
            this.CMenuItem_Bone_Save.Text = "CSVファイルへ保存(&S)";
            // 
            // CMenuItem_Bone_Load
            // 
            this.CMenuItem_Bone_Load.Name = "CMenuItem_Bone_Load";
            this.CMenuItem_Bone_Load.Size = new System.Drawing.Size(267, 22);
            this.CMenuItem_Bone_Load.Text = "CSVファイルから追加／更新(&O)";
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(264, 6);
            // 
            // CMenuItem_Bone_SaveClip
            // 
            this.CMenuItem_Bone_SaveClip.Name = "CMenuItem_Bone_SaveClip";
            this.CMenuItem_Bone_SaveClip.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Bone_SaveClip.Size = new System.Drawing.Size(267, 22);
            this.CMenuItem_Bone_SaveClip.Text = "クリップボードへ複製(&C)";
            // 
            // CMenuItem_Bone_LoadClip
            // 
            this.CMenuItem_Bone_LoadClip.Name = "CMenuItem_Bone_LoadClip";
            this.CMenuItem_Bone_LoadClip.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Bone_LoadClip.Size = new System.Drawing.Size(267, 22);
            this.CMenuItem_Bone_LoadClip.Text = "クリップボードから追加／更新(&V)";
            // 
            // lblBone_Count
            // 
            this.lblBone_Count.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.lblBone_Count.Location = new System.Drawing.Point(120, 15);
            this.lblBone_Count.Name = "lblBone_Count";
            this.lblBone_Count.Size = new System.Drawing.Size(50, 13);
            this.lblBone_Count.TabIndex = 2;
            this.lblBone_Count.Text = "0";
            this.lblBone_Count.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.txtBone_Jump.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txtBone_Jump.Location = new System.Drawing.Point(10, 8);
            this.txtBone_Jump.Name = "txtBone_Jump";
            this.txtBone_Jump.Size = new System.Drawing.Size(40, 19);
            this.txtBone_Jump.TabIndex = 0;
            this.txtBone_Jump.Text = "0";
            this.txtBone_Jump.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tabPage7.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage7.Controls.Add(this.txtMorph_Find);
            this.tabPage7.Controls.Add(this.ledMorphOffset);
            this.tabPage7.Controls.Add(this.ledMorph);
            this.tabPage7.Controls.Add(this.pnlMorph_Index);
            this.tabPage7.Controls.Add(this.lblMorph_Kind);
            this.tabPage7.Controls.Add(this.btnMorph_KindTo);
            this.tabPage7.Controls.Add(this.grpMorph_Offset);
            this.tabPage7.Controls.Add(this.cmbMorph_KindTo);
            this.tabPage7.Controls.Add(this.lblMorphOffset_Count);
            this.tabPage7.Controls.Add(this.cmbMorph_Panel);
            this.tabPage7.Controls.Add(this.txtMorph_Name);
            this.tabPage7.Controls.Add(this.label46);
            this.tabPage7.Controls.Add(this.label48);
            this.tabPage7.Controls.Add(this.label53);
            this.tabPage7.Controls.Add(this.label45);
            this.tabPage7.Controls.Add(this.jeMorphName);
            this.tabPage7.Controls.Add(this.txtMorphOffset_Jump);
            this.tabPage7.Controls.Add(this.elementHost3);
            this.tabPage7.Controls.Add(this.lstMorph);
            this.tabPage7.Controls.Add(this.lblMorph_Count);
            this.tabPage7.Controls.Add(this.txtMorph_Jump);
            this.tabPage7.Location = new System.Drawing.Point(4, 22);
            this.tabPage7.Name = "tabPage7";
            this.tabPage7.Size = new System.Drawing.Size(636, 316);
            this.tabPage7.TabIndex = 6;
            this.tabPage7.Text = "モーフ";
            this.txtMorph_Find.Location = new System.Drawing.Point(54, 8);
            this.txtMorph_Find.Name = "txtMorph_Find";
            this.txtMorph_Find.Size = new System.Drawing.Size(60, 19);
            this.txtMorph_Find.TabIndex = 1;
            this.ledMorphOffset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ledMorphOffset.Location = new System.Drawing.Point(182, 292);
            this.ledMorphOffset.Name = "ledMorphOffset";
            this.ledMorphOffset.Size = new System.Drawing.Size(160, 20);
            this.ledMorphOffset.TabIndex = 22;
            this.ledMorph.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ledMorph.Location = new System.Drawing.Point(10, 292);
            this.ledMorph.Name = "ledMorph";
            this.ledMorph.Size = new System.Drawing.Size(160, 20);
            this.ledMorph.TabIndex = 22;
            this.pnlMorph_Index.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.pnlMorph_Index.Controls.Add(this.lblMorph_Index);
            this.pnlMorph_Index.Controls.Add(this.label51);
            this.pnlMorph_Index.Controls.Add(this.txtMorph_Index);
            this.pnlMorph_Index.Location = new System.Drawing.Point(384, 79);
            this.pnlMorph_Index.Name = "pnlMorph_Index";
            this.pnlMorph_Index.Size = new System.Drawing.Size(242, 54);
            this.pnlMorph_Index.TabIndex = 21;
            this.lblMorph_Index.Location = new System.Drawing.Point(143, 19);
            this.lblMorph_Index.Name = "lblMorph_Index";
            this.lblMorph_Index.Size = new System.Drawing.Size(98, 12);
            this.lblMorph_Index.TabIndex = 18;
            this.lblMorph_Index.Text = "-";
            this.label51.AutoSize = true;
            this.label51.Location = new System.Drawing.Point(3, 19);
            this.label51.Name = "label51";
            this.label51.Size = new System.Drawing.Size(62, 12);
            this.label51.TabIndex = 16;
            this.label51.Text = "対象Index :";
            this.txtMorph_Index.Location = new System.Drawing.Point(71, 16);
            this.txtMorph_Index.Name = "txtMorph_Index";
            this.txtMorph_Index.Size = new System.Drawing.Size(64, 19);
            this.txtMorph_Index.TabIndex = 17;
            this.txtMorph_Index.Text = "0";
            this.txtMorph_Index.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.lblMorph_Kind.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.lblMorph_Kind.Location = new System.Drawing.Point(251, 48);
            this.lblMorph_Kind.Name = "lblMorph_Kind";
            this.lblMorph_Kind.Size = new System.Drawing.Size(125, 12);
            this.lblMorph_Kind.TabIndex = 20;
            this.lblMorph_Kind.Text = "-";
            this.btnMorph_KindTo.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.btnMorph_KindTo.Location = new System.Drawing.Point(389, 45);
            this.btnMorph_KindTo.Name = "btnMorph_KindTo";
            this.btnMorph_KindTo.Size = new System.Drawing.Size(63, 23);
            this.btnMorph_KindTo.TabIndex = 10;
            this.btnMorph_KindTo.Text = "<< 変更";
            this.btnMorph_KindTo.UseVisualStyleBackColor = true;
            this.grpMorph_Offset.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.grpMorph_Offset.Controls.Add(this.chkMorph_Local);
            this.grpMorph_Offset.Controls.Add(this.btnMorph_EditMaterial);
            this.grpMorph_Offset.Controls.Add(this.txtMorph_TW);
            this.grpMorph_Offset.Controls.Add(this.txtMorph_RZ);
            this.grpMorph_Offset.Controls.Add(this.txtMorph_TZ);
            this.grpMorph_Offset.Controls.Add(this.lblMorph_M);
            this.grpMorph_Offset.Controls.Add(this.lblMorph_G);
            this.grpMorph_Offset.Controls.Add(this.lblMorph_R);
            this.grpMorph_Offset.Controls.Add(this.txtMorph_RY);
            this.grpMorph_Offset.Controls.Add(this.txtMorph_Ratio);
            this.grpMorph_Offset.Controls.Add(this.lblMorph_T);
            this.grpMorph_Offset.Controls.Add(this.txtMorph_RX);
            this.grpMorph_Offset.Controls.Add(this.txtMorph_TY);
            this.grpMorph_Offset.Controls.Add(this.txtMorph_TX);
            this.grpMorph_Offset.Location = new System.Drawing.Point(389, 133);
            this.grpMorph_Offset.Name = "grpMorph_Offset";
            this.grpMorph_Offset.Size = new System.Drawing.Size(238, 165);
            this.grpMorph_Offset.TabIndex = 19;
            this.grpMorph_Offset.TabStop = false;
            this.grpMorph_Offset.Text = "オフセット量";
            this.chkMorph_Local.AutoSize = true;
            this.chkMorph_Local.Location = new System.Drawing.Point(174, 82);
            this.chkMorph_Local.Name = "chkMorph_Local";
            this.chkMorph_Local.Size = new System.Drawing.Size(51, 16);
            this.chkMorph_Local.TabIndex = 9;
            this.chkMorph_Local.Text = "Local";
            this.chkMorph_Local.UseVisualStyleBackColor = true;
            this.btnMorph_EditMaterial.Location = new System.Drawing.Point(81, 136);
            this.btnMorph_EditMaterial.Name = "btnMorph_EditMaterial";
            this.btnMorph_EditMaterial.Size = new System.Drawing.Size(49, 23);
            this.btnMorph_EditMaterial.TabIndex = 13;
            this.btnMorph_EditMaterial.Text = "編集";
            this.btnMorph_EditMaterial.UseVisualStyleBackColor = true;
            this.txtMorph_TW.Location = new System.Drawing.Point(171, 38);
            this.txtMorph_TW.Name = "txtMorph_TW";
            this.txtMorph_TW.Size = new System.Drawing.Size(49, 19);
            this.txtMorph_TW.TabIndex = 4;
            this.txtMorph_TW.Text = "0";
            this.txtMorph_TW.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtMorph_RZ.Location = new System.Drawing.Point(119, 80);
            this.txtMorph_RZ.Name = "txtMorph_RZ";
            this.txtMorph_RZ.Size = new System.Drawing.Size(49, 19);
            this.txtMorph_RZ.TabIndex = 8;
            this.txtMorph_RZ.Text = "0";
            this.txtMorph_RZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtMorph_TZ.Location = new System.Drawing.Point(119, 38);
            this.txtMorph_TZ.Name = "txtMorph_TZ";
            this.txtMorph_TZ.Size = new System.Drawing.Size(49, 19);
            this.txtMorph_TZ.TabIndex = 3;
            this.txtMorph_TZ.Text = "0";
            this.txtMorph_TZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.lblMorph_M.AutoSize = true;
            this.lblMorph_M.Location = new System.Drawing.Point(13, 141);
            this.lblMorph_M.Name = "lblMorph_M";
            this.lblMorph_M.Size = new System.Drawing.Size(62, 12);
            this.lblMorph_M.TabIndex = 12;
            this.lblMorph_M.Text = "材質モーフ :";
            this.lblMorph_G.AutoSize = true;
            this.lblMorph_G.Location = new System.Drawing.Point(13, 111);
            this.lblMorph_G.Name = "lblMorph_G";
            this.lblMorph_G.Size = new System.Drawing.Size(136, 12);
            this.lblMorph_G.TabIndex = 10;
            this.lblMorph_G.Text = "フリップ／グループ(影響度) :";
            this.lblMorph_R.AutoSize = true;
            this.lblMorph_R.Location = new System.Drawing.Point(13, 65);
            this.lblMorph_R.Name = "lblMorph_R";
            this.lblMorph_R.Size = new System.Drawing.Size(194, 12);
            this.lblMorph_R.TabIndex = 5;
            this.lblMorph_R.Text = "ボーン回転／インパルストルク (X/Y/Z) :";
            this.txtMorph_RY.Location = new System.Drawing.Point(67, 80);
            this.txtMorph_RY.Name = "txtMorph_RY";
            this.txtMorph_RY.Size = new System.Drawing.Size(49, 19);
            this.txtMorph_RY.TabIndex = 7;
            this.txtMorph_RY.Text = "0";
            this.txtMorph_RY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtMorph_Ratio.Location = new System.Drawing.Point(155, 108);
            this.txtMorph_Ratio.Name = "txtMorph_Ratio";
            this.txtMorph_Ratio.Size = new System.Drawing.Size(49, 19);
            this.txtMorph_Ratio.TabIndex = 11;
            this.txtMorph_Ratio.Text = "0";
            this.txtMorph_Ratio.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.lblMorph_T.AutoSize = true;
            this.lblMorph_T.Location = new System.Drawing.Point(13, 23);
            this.lblMorph_T.Name = "lblMorph_T";
            this.lblMorph_T.Size = new System.Drawing.Size(211, 12);
            this.lblMorph_T.TabIndex = 0;
            this.lblMorph_T.Text = "頂点／ボーン移動／インパルス速度／UV :";
            this.txtMorph_RX.Location = new System.Drawing.Point(15, 80);
            this.txtMorph_RX.Name = "txtMorph_RX";
            this.txtMorph_RX.Size = new System.Drawing.Size(49, 19);
            this.txtMorph_RX.TabIndex = 6;
            this.txtMorph_RX.Text = "0";
            this.txtMorph_RX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtMorph_TY.Location = new System.Drawing.Point(67, 38);
            this.txtMorph_TY.Name = "txtMorph_TY";
            this.txtMorph_TY.Size = new System.Drawing.Size(49, 19);
            this.txtMorph_TY.TabIndex = 2;
            this.txtMorph_TY.Text = "0";
            this.txtMorph_TY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtMorph_TX.Location = new System.Drawing.Point(15, 38);
            this.txtMorph_TX.Name = "txtMorph_TX";
            this.txtMorph_TX.Size = new System.Drawing.Size(49, 19);
            this.txtMorph_TX.TabIndex = 1;
            this.txtMorph_TX.Text = "0";
            this.txtMorph_TX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.cmbMorph_KindTo.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.cmbMorph_KindTo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMorph_KindTo.FormattingEnabled = true;
            this.cmbMorph_KindTo.Items.AddRange(new object[] {
            "グループ",
            "頂点",
            "ボーン",
            "UV",
            "追加UV1",
            "追加UV2",
            "追加UV3",
            "追加UV4",
            "フリップ"});
            this.cmbMorph_KindTo.Location = new System.Drawing.Point(457, 47);
            this.cmbMorph_KindTo.Name = "cmbMorph_KindTo";
            this.cmbMorph_KindTo.Size = new System.Drawing.Size(123, 20);
            this.cmbMorph_KindTo.TabIndex = 11;
            this.lblMorphOffset_Count.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.lblMorphOffset_Count.Location = new System.Drawing.Point(274, 102);
            this.lblMorphOffset_Count.Name = "lblMorphOffset_Count";
            this.lblMorphOffset_Count.Size = new System.Drawing.Size(100, 12);
            this.lblMorphOffset_Count.TabIndex = 14;
            this.lblMorphOffset_Count.Text = "0";
            this.lblMorphOffset_Count.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cmbMorph_Panel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.cmbMorph_Panel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMorph_Panel.FormattingEnabled = true;
            this.cmbMorph_Panel.Items.AddRange(new object[] {
            "左下(まゆ)",
            "左上(目)",
            "右上(ﾘｯﾌﾟ)",
            "右下(その他)"});
            this.cmbMorph_Panel.Location = new System.Drawing.Point(502, 14);
            this.cmbMorph_Panel.Name = "cmbMorph_Panel";
            this.cmbMorph_Panel.Size = new System.Drawing.Size(107, 20);
            this.cmbMorph_Panel.TabIndex = 7;
            this.txtMorph_Name.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.txtMorph_Name.Location = new System.Drawing.Point(237, 14);
            this.txtMorph_Name.Name = "txtMorph_Name";
            this.txtMorph_Name.Size = new System.Drawing.Size(146, 19);
            this.txtMorph_Name.TabIndex = 4;
            this.label46.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.label46.AutoSize = true;
            this.label46.Location = new System.Drawing.Point(455, 17);
            this.label46.Name = "label46";
            this.label46.Size = new System.Drawing.Size(41, 12);
            this.label46.TabIndex = 6;
            this.label46.Text = "パネル :";
            this.label48.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.label48.AutoSize = true;
            this.label48.Location = new System.Drawing.Point(180, 80);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(53, 12);
            this.label48.TabIndex = 12;
            this.label48.Text = "オフセット :";
            this.label53.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.label53.AutoSize = true;
            this.label53.Location = new System.Drawing.Point(183, 48);
            this.label53.Name = "label53";
            this.label53.Size = new System.Drawing.Size(62, 12);
            this.label53.TabIndex = 8;
            this.label53.Text = "モーフ種類 :";
            this.label45.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.label45.AutoSize = true;
            this.label45.Location = new System.Drawing.Point(183, 17);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(50, 12);
            this.label45.TabIndex = 3;
            this.label45.Text = "モーフ名 :";
            this.jeMorphName.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.jeMorphName.Location = new System.Drawing.Point(389, 13);
            this.jeMorphName.Name = "jeMorphName";
            this.jeMorphName.Size = new System.Drawing.Size(50, 20);
            this.jeMorphName.TabIndex = 5;
            this.txtMorphOffset_Jump.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.txtMorphOffset_Jump.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txtMorphOffset_Jump.Location = new System.Drawing.Point(182, 95);
            this.txtMorphOffset_Jump.Name = "txtMorphOffset_Jump";
            this.txtMorphOffset_Jump.Size = new System.Drawing.Size(54, 19);
            this.txtMorphOffset_Jump.TabIndex = 13;
            this.txtMorphOffset_Jump.Text = "0";
            this.txtMorphOffset_Jump.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.elementHost3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.elementHost3.ContextMenuStrip = this.contextMorphOffset;
            this.elementHost3.Location = new System.Drawing.Point(182, 118);
            this.elementHost3.Name = "elementHost3";
            this.elementHost3.Size = new System.Drawing.Size(192, 174);
            this.elementHost3.TabIndex = 15;
            this.elementHost3.Text = "elementHost3";
            this.elementHost3.Child = this.lstMorphOffsetHost;
            this.contextMorphOffset.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMenuItem_MorphOffset_Add,
            this.CMenuItem_MorphOffset_Duplicate,
            this.toolStripMenuItem66,
            this.CMenuItem_MorphOffset_Remove,
            this.toolStripSeparator11,
            this.CMenuItem_MorphOffset_Up,
            this.CMenuItem_MorphOffset_Down,
            this.toolStripMenuItem16,
            this.CMenuItem_MorphOffset_SelectAll,
            this.toolStripMenuItem47,
            this.CMenuItem_MorphOffset_IndexCopy,
            this.CMenuItem_MorphOffset_AddFromIndex});
            this.contextMorphOffset.Name = "contextIK";
            this.contextMorphOffset.Size = new System.Drawing.Size(226, 204);
            this.CMenuItem_MorphOffset_Add.Name = "CMenuItem_MorphOffset_Add";
            this.CMenuItem_MorphOffset_Add.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.P | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_MorphOffset_Add.Size = new System.Drawing.Size(225, 22);
            this.CMenuItem_MorphOffset_Add.Text = "追加(&P)";
            this.CMenuItem_MorphOffset_Duplicate.Name = "CMenuItem_MorphOffset_Duplicate";
            this.CMenuItem_MorphOffset_Duplicate.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.D | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_MorphOffset_Duplicate.Size = new System.Drawing.Size(225, 22);
            this.CMenuItem_MorphOffset_Duplicate.Text = "複製(&C)";
            this.toolStripMenuItem66.Name = "toolStripMenuItem66";
            this.toolStripMenuItem66.Size = new System.Drawing.Size(222, 6);
            this.CMenuItem_MorphOffset_Remove.Name = "CMenuItem_MorphOffset_Remove";
            this.CMenuItem_MorphOffset_Remove.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.CMenuItem_MorphOffset_Remove.Size = new System.Drawing.Size(225, 22);
            this.CMenuItem_MorphOffset_Remove.Text = "削除(&R)";
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(222, 6);
            this.CMenuItem_MorphOffset_Up.Name = "CMenuItem_MorphOffset_Up";
            this.CMenuItem_MorphOffset_Up.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.MButton) 
            | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_MorphOffset_Up.Size = new System.Drawing.Size(225, 22);
            this.CMenuItem_MorphOffset_Up.Text = "上へ移動(&U)";
            this.CMenuItem_MorphOffset_Down.Name = "CMenuItem_MorphOffset_Down";
            this.CMenuItem_MorphOffset_Down.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Back | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_MorphOffset_Down.Size = new System.Drawing.Size(225, 22);
            this.CMenuItem_MorphOffset_Down.Text = "下へ移動(&D)";
            this.toolStripMenuItem16.Name = "toolStripMenuItem16";
            this.toolStripMenuItem16.Size = new System.Drawing.Size(222, 6);
            this.CMenuItem_MorphOffset_SelectAll.Name = "CMenuItem_MorphOffset_SelectAll";
            this.CMenuItem_MorphOffset_SelectAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_MorphOffset_SelectAll.Size = new System.Drawing.Size(225, 22);
            this.CMenuItem_MorphOffset_SelectAll.Text = "全て選択(&A)";
            this.toolStripMenuItem47.Name = "toolStripMenuItem47";
            this.toolStripMenuItem47.Size = new System.Drawing.Size(222, 6);
            this.CMenuItem_MorphOffset_IndexCopy.Name = "CMenuItem_MorphOffset_IndexCopy";
            this.CMenuItem_MorphOffset_IndexCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.X | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_MorphOffset_IndexCopy.Size = new System.Drawing.Size(225, 22);
            this.CMenuItem_MorphOffset_IndexCopy.Text = "Indexコピー(&X)";
            this.CMenuItem_MorphOffset_AddFromIndex.Name = "CMenuItem_MorphOffset_AddFromIndex";
            this.CMenuItem_MorphOffset_AddFromIndex.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_MorphOffset_AddFromIndex.Size = new System.Drawing.Size(225, 22);
            this.CMenuItem_MorphOffset_AddFromIndex.Text = "Indexコピーから追加(&V)";
            this.lstMorph.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstMorph.ContextMenuStrip = this.contextMorph;
            this.lstMorph.FormattingEnabled = true;
            this.lstMorph.ItemHeight = 12;
            this.lstMorph.Location = new System.Drawing.Point(10, 30);
            this.lstMorph.Name = "lstMorph";
            this.lstMorph.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstMorph.Size = new System.Drawing.Size(160, 256);
            this.lstMorph.TabIndex = 2;
            this.contextMorph.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMenuItem_Morph_Cerate,
            this.CMenuItem_Morph_Update,
            this.CMenuItem_Morph_Duplicate,
            this.toolStripMenuItem23,
            this.CMenuItem_Morph_JoinToGroup,
            this.CMenuItem_Morph_JoinToFlip,
            this.CMenuItem_Morph_Join,
            this.CMenuItem_Morph_Join2,
            this.toolStripMenuItem11,
            this.CMenuItem_Morph_Remove,
            this.toolStripMenuItem8,
            this.CMenuItem_Morph_Up,
            this.CMenuItem_Morph_Down,
            this.toolStripMenuItem44,
            this.CMenuItem_Morph_SelectAll,
            this.toolStripMenuItem9,
            this.CMenuItem_Morph_IndexCopy,
            this.CMenuItem_Morph_NameEdit,
            this.toolStripMenuItem57,
            this.CMenuItem_Morph_Save,
            this.CMenuItem_Morph_Load,
            this.toolStripSeparator14,
            this.CMenuItem_Morph_SaveClip,
            this.CMenuItem_Morph_LoadClip});
            this.contextMorph.Name = "contextIK_Bone";
            this.contextMorph.Size = new System.Drawing.Size(286, 420);
            this.CMenuItem_Morph_Cerate.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMenuItem_Morph_Cerate_VertexUV,
            this.CMenuItem_Morph_Cerate_Bone,
            this.CMenuItem_Morph_Cerate_Impulse,
            this.CMenuItem_Morph_Cerate_Material,
            this.toolStripMenuItem18,
            this.CMenuItem_Morph_Cerate_Flip,
            this.CMenuItem_Morph_Cerate_Group});
            this.CMenuItem_Morph_Cerate.Name = "CMenuItem_Morph_Cerate";
            this.CMenuItem_Morph_Cerate.Size = new System.Drawing.Size(285, 22);
            this.CMenuItem_Morph_Cerate.Text = "新規モーフ作成(&N)";
            this.CMenuItem_Morph_Cerate_VertexUV.Name = "CMenuItem_Morph_Cerate_VertexUV";
            this.CMenuItem_Morph_Cerate_VertexUV.Size = new System.Drawing.Size(140, 22);
            this.CMenuItem_Morph_Cerate_VertexUV.Text = "頂点／UV(&V)";
            this.CMenuItem_Morph_Cerate_Bone.Name = "CMenuItem_Morph_Cerate_Bone";
            this.CMenuItem_Morph_Cerate_Bone.Size = new System.Drawing.Size(140, 22);
            this.CMenuItem_Morph_Cerate_Bone.Text = "ボーン(&B)";
            this.CMenuItem_Morph_Cerate_Impulse.Name = "CMenuItem_Morph_Cerate_Impulse";
            this.CMenuItem_Morph_Cerate_Impulse.Size = new System.Drawing.Size(140, 22);
            this.CMenuItem_Morph_Cerate_Impulse.Text = "インパルス(&I)";
            this.CMenuItem_Morph_Cerate_Material.Name = "CMenuItem_Morph_Cerate_Material";
            this.CMenuItem_Morph_Cerate_Material.Size = new System.Drawing.Size(140, 22);
            this.CMenuItem_Morph_Cerate_Material.Text = "材質(&M)";
            this.toolStripMenuItem18.Name = "toolStripMenuItem18";
            this.toolStripMenuItem18.Size = new System.Drawing.Size(137, 6);
            this.CMenuItem_Morph_Cerate_Flip.Name = "CMenuItem_Morph_Cerate_Flip";
            this.CMenuItem_Morph_Cerate_Flip.Size = new System.Drawing.Size(140, 22);
            this.CMenuItem_Morph_Cerate_Flip.Text = "フリップ(&F)";
            this.CMenuItem_Morph_Cerate_Group.Name = "CMenuItem_Morph_Cerate_Group";
            this.CMenuItem_Morph_Cerate_Group.Size = new System.Drawing.Size(140, 22);
            this.CMenuItem_Morph_Cerate_Group.Text = "グループ(&G)";
            this.CMenuItem_Morph_Update.Name = "CMenuItem_Morph_Update";
            this.CMenuItem_Morph_Update.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.E | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Morph_Update.Size = new System.Drawing.Size(285, 22);
            this.CMenuItem_Morph_Update.Text = "頂点／UVモーフ編集(&E)";
            this.CMenuItem_Morph_Duplicate.Name = "CMenuItem_Morph_Duplicate";
            this.CMenuItem_Morph_Duplicate.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.D | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Morph_Duplicate.Size = new System.Drawing.Size(285, 22);
            this.CMenuItem_Morph_Duplicate.Text = "複製(&C)";
            this.toolStripMenuItem23.Name = "toolStripMenuItem23";
            this.toolStripMenuItem23.Size = new System.Drawing.Size(282, 6);
            this.CMenuItem_Morph_JoinToGroup.Name = "CMenuItem_Morph_JoinToGroup";
            this.CMenuItem_Morph_JoinToGroup.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.G | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Morph_JoinToGroup.Size = new System.Drawing.Size(285, 22);
            this.CMenuItem_Morph_JoinToGroup.Text = "グループモーフにまとめる(&G)";
            this.CMenuItem_Morph_JoinToFlip.Name = "CMenuItem_Morph_JoinToFlip";
            this.CMenuItem_Morph_JoinToFlip.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Morph_JoinToFlip.Size = new System.Drawing.Size(285, 22);
            this.CMenuItem_Morph_JoinToFlip.Text = "フリップモーフにまとめる(&F)";
            this.CMenuItem_Morph_Join.Name = "CMenuItem_Morph_Join";
            this.CMenuItem_Morph_Join.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.J | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Morph_Join.Size = new System.Drawing.Size(285, 22);
            this.CMenuItem_Morph_Join.Text = "同一種類モーフを結合(重複加算)(&J)";
            this.CMenuItem_Morph_Join2.Name = "CMenuItem_Morph_Join2";
            this.CMenuItem_Morph_Join2.Size = new System.Drawing.Size(285, 22);
            this.CMenuItem_Morph_Join2.Text = "同一種類モーフを結合(&K)";
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem11.Size = new System.Drawing.Size(282, 6);
            this.CMenuItem_Morph_Remove.Name = "CMenuItem_Morph_Remove";
            this.CMenuItem_Morph_Remove.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.CMenuItem_Morph_Remove.Size = new System.Drawing.Size(285, 22);
            this.CMenuItem_Morph_Remove.Text = "削除(&R)";
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(282, 6);
            this.CMenuItem_Morph_Up.Name = "CMenuItem_Morph_Up";
            this.CMenuItem_Morph_Up.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.MButton) 
            | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Morph_Up.Size = new System.Drawing.Size(285, 22);
            this.CMenuItem_Morph_Up.Text = "上へ移動(&U)";
            this.CMenuItem_Morph_Down.Name = "CMenuItem_Morph_Down";
            this.CMenuItem_Morph_Down.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Back | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Morph_Down.Size = new System.Drawing.Size(285, 22);
            this.CMenuItem_Morph_Down.Text = "下へ移動(&D)";
            this.toolStripMenuItem44.Name = "toolStripMenuItem44";
            this.toolStripMenuItem44.Size = new System.Drawing.Size(282, 6);
            this.CMenuItem_Morph_SelectAll.Name = "CMenuItem_Morph_SelectAll";
            this.CMenuItem_Morph_SelectAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Morph_SelectAll.Size = new System.Drawing.Size(285, 22);
            this.CMenuItem_Morph_SelectAll.Text = "全て選択(&A)";
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(282, 6);
            this.CMenuItem_Morph_IndexCopy.Name = "CMenuItem_Morph_IndexCopy";
            this.CMenuItem_Morph_IndexCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.X | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Morph_IndexCopy.Size = new System.Drawing.Size(285, 22);
            this.CMenuItem_Morph_IndexCopy.Text = "Indexコピー(&X)";
            this.CMenuItem_Morph_NameEdit.Name = "CMenuItem_Morph_NameEdit";
            this.CMenuItem_Morph_NameEdit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.R | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Morph_NameEdit.Size = new System.Drawing.Size(285, 22);
            this.CMenuItem_Morph_NameEdit.Text = "名称の一括編集(&R)";
            this.toolStripMenuItem57.Name = "toolStripMenuItem57";
            this.toolStripMenuItem57.Size = new System.Drawing.Size(282, 6);
            this.CMenuItem_Morph_Save.Name = "CMenuItem_Morph_Save";
            this.CMenuItem_Morph_Save.Size = new System.Drawing.Size(285, 22);
            this.CMenuItem_Morph_Save.Text = "CSVファイルへ保存(&S)";
            this.CMenuItem_Morph_Load.Name = "CMenuItem_Morph_Load";
            this.CMenuItem_Morph_Load.Size = new System.Drawing.Size(285, 22);
            this.CMenuItem_Morph_Load.Text = "CSVファイルから追加／更新(&O)";
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            this.toolStripSeparator14.Size = new System.Drawing.Size(282, 6);
            this.CMenuItem_Morph_SaveClip.Name = "CMenuItem_Morph_SaveClip";
            this.CMenuItem_Morph_SaveClip.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Morph_SaveClip.Size = new System.Drawing.Size(285, 22);
            this.CMenuItem_Morph_SaveClip.Text = "クリップボードへ複製(&C)";
            this.CMenuItem_Morph_LoadClip.Name = "CMenuItem_Morph_LoadClip";
            this.CMenuItem_Morph_LoadClip.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Morph_LoadClip.Size = new System.Drawing.Size(285, 22);
            this.CMenuItem_Morph_LoadClip.Text = "クリップボードから追加／更新(&V)";
            this.lblMorph_Count.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.lblMorph_Count.Location = new System.Drawing.Point(120, 15);
            this.lblMorph_Count.Name = "lblMorph_Count";
            this.lblMorph_Count.Size = new System.Drawing.Size(50, 12);
            this.lblMorph_Count.TabIndex = 2;
            this.lblMorph_Count.Text = "0";
            this.lblMorph_Count.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.txtMorph_Jump.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txtMorph_Jump.Location = new System.Drawing.Point(10, 8);
            this.txtMorph_Jump.Name = "txtMorph_Jump";
            this.txtMorph_Jump.Size = new System.Drawing.Size(40, 19);
            this.txtMorph_Jump.TabIndex = 0;
            this.txtMorph_Jump.Text = "0";
            this.txtMorph_Jump.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tabPage8.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage8.Controls.Add(this.panel1);
            this.tabPage8.Location = new System.Drawing.Point(4, 22);
            this.tabPage8.Name = "tabPage8";
            this.tabPage8.Size = new System.Drawing.Size(636, 316);
            this.tabPage8.TabIndex = 7;
            this.tabPage8.Text = "表示枠";
            this.panel1.Controls.Add(this.pnlNode_AddBone);
            this.panel1.Controls.Add(this.label63);
            this.panel1.Controls.Add(this.grpNode_MorphMask);
            this.panel1.Controls.Add(this.cmbNode_Morph);
            this.panel1.Controls.Add(this.splitContainer1);
            this.panel1.Controls.Add(this.btnNode_AddMorph);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(636, 316);
            this.panel1.TabIndex = 8;
            this.pnlNode_AddBone.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.pnlNode_AddBone.Controls.Add(this.lblNode_AddBone);
            this.pnlNode_AddBone.Controls.Add(this.grpNode_BoneMask);
            this.pnlNode_AddBone.Controls.Add(this.cmbNode_Bone);
            this.pnlNode_AddBone.Controls.Add(this.btnNode_AddBone);
            this.pnlNode_AddBone.Location = new System.Drawing.Point(392, 154);
            this.pnlNode_AddBone.Name = "pnlNode_AddBone";
            this.pnlNode_AddBone.Size = new System.Drawing.Size(243, 108);
            this.pnlNode_AddBone.TabIndex = 8;
            this.lblNode_AddBone.AutoSize = true;
            this.lblNode_AddBone.Location = new System.Drawing.Point(3, 19);
            this.lblNode_AddBone.Name = "lblNode_AddBone";
            this.lblNode_AddBone.Size = new System.Drawing.Size(40, 12);
            this.lblNode_AddBone.TabIndex = 4;
            this.lblNode_AddBone.Text = "ボーン :";
            this.grpNode_BoneMask.Controls.Add(this.chkNodeBone_Disable);
            this.grpNode_BoneMask.Controls.Add(this.chkNodeBone_Invisible);
            this.grpNode_BoneMask.Location = new System.Drawing.Point(5, 42);
            this.grpNode_BoneMask.Name = "grpNode_BoneMask";
            this.grpNode_BoneMask.Size = new System.Drawing.Size(177, 50);
            this.grpNode_BoneMask.TabIndex = 7;
            this.grpNode_BoneMask.TabStop = false;
            this.grpNode_BoneMask.Text = "ボーンマスク(追加表示)";
            this.chkNodeBone_Disable.AutoSize = true;
            this.chkNodeBone_Disable.Location = new System.Drawing.Point(83, 22);
            this.chkNodeBone_Disable.Name = "chkNodeBone_Disable";
            this.chkNodeBone_Disable.Size = new System.Drawing.Size(72, 16);
            this.chkNodeBone_Disable.TabIndex = 1;
            this.chkNodeBone_Disable.Text = "操作不可";
            this.chkNodeBone_Disable.UseVisualStyleBackColor = true;
            this.chkNodeBone_Invisible.AutoSize = true;
            this.chkNodeBone_Invisible.Location = new System.Drawing.Point(17, 22);
            this.chkNodeBone_Invisible.Name = "chkNodeBone_Invisible";
            this.chkNodeBone_Invisible.Size = new System.Drawing.Size(60, 16);
            this.chkNodeBone_Invisible.TabIndex = 0;
            this.chkNodeBone_Invisible.Text = "非表示";
            this.chkNodeBone_Invisible.UseVisualStyleBackColor = true;
            this.cmbNode_Bone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNode_Bone.DropDownWidth = 127;
            this.cmbNode_Bone.FormattingEnabled = true;
            this.cmbNode_Bone.Location = new System.Drawing.Point(49, 16);
            this.cmbNode_Bone.Name = "cmbNode_Bone";
            this.cmbNode_Bone.Size = new System.Drawing.Size(127, 20);
            this.cmbNode_Bone.TabIndex = 5;
            this.btnNode_AddBone.Location = new System.Drawing.Point(185, 16);
            this.btnNode_AddBone.Name = "btnNode_AddBone";
            this.btnNode_AddBone.Size = new System.Drawing.Size(55, 23);
            this.btnNode_AddBone.TabIndex = 6;
            this.btnNode_AddBone.Text = "+追加";
            this.btnNode_AddBone.UseVisualStyleBackColor = true;
            this.label63.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.label63.AutoSize = true;
            this.label63.Location = new System.Drawing.Point(395, 41);
            this.label63.Name = "label63";
            this.label63.Size = new System.Drawing.Size(38, 12);
            this.label63.TabIndex = 0;
            this.label63.Text = "モーフ :";
            this.grpNode_MorphMask.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.grpNode_MorphMask.Controls.Add(this.cmbNodeMorph_Panel);
            this.grpNode_MorphMask.Controls.Add(this.cmbNodeMorph_Kind);
            this.grpNode_MorphMask.Controls.Add(this.chkNodeMorph_Panel);
            this.grpNode_MorphMask.Controls.Add(this.chkNodeMorph_Kind);
            this.grpNode_MorphMask.Location = new System.Drawing.Point(393, 67);
            this.grpNode_MorphMask.Name = "grpNode_MorphMask";
            this.grpNode_MorphMask.Size = new System.Drawing.Size(240, 82);
            this.grpNode_MorphMask.TabIndex = 3;
            this.grpNode_MorphMask.TabStop = false;
            this.grpNode_MorphMask.Text = "モーフマスク";
            this.cmbNodeMorph_Panel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNodeMorph_Panel.FormattingEnabled = true;
            this.cmbNodeMorph_Panel.Items.AddRange(new object[] {
            "左下(まゆ)",
            "左上(目)",
            "右上(ﾘｯﾌﾟ)",
            "右下(その他)"});
            this.cmbNodeMorph_Panel.Location = new System.Drawing.Point(97, 50);
            this.cmbNodeMorph_Panel.Name = "cmbNodeMorph_Panel";
            this.cmbNodeMorph_Panel.Size = new System.Drawing.Size(137, 20);
            this.cmbNodeMorph_Panel.TabIndex = 3;
            this.cmbNodeMorph_Kind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNodeMorph_Kind.FormattingEnabled = true;
            this.cmbNodeMorph_Kind.Items.AddRange(new object[] {
            "グループ",
            "頂点",
            "ボーン",
            "UV",
            "追加UV1",
            "追加UV2",
            "追加UV3",
            "追加UV4"});
            this.cmbNodeMorph_Kind.Location = new System.Drawing.Point(97, 21);
            this.cmbNodeMorph_Kind.Name = "cmbNodeMorph_Kind";
            this.cmbNodeMorph_Kind.Size = new System.Drawing.Size(137, 20);
            this.cmbNodeMorph_Kind.TabIndex = 1;
            this.chkNodeMorph_Panel.AutoSize = true;
            this.chkNodeMorph_Panel.Location = new System.Drawing.Point(16, 52);
            this.chkNodeMorph_Panel.Name = "chkNodeMorph_Panel";
            this.chkNodeMorph_Panel.Size = new System.Drawing.Size(54, 16);
            this.chkNodeMorph_Panel.TabIndex = 2;
            this.chkNodeMorph_Panel.Text = "パネル";
            this.chkNodeMorph_Panel.UseVisualStyleBackColor = true;
            this.chkNodeMorph_Kind.AutoSize = true;
            this.chkNodeMorph_Kind.Location = new System.Drawing.Point(16, 23);
            this.chkNodeMorph_Kind.Name = "chkNodeMorph_Kind";
            this.chkNodeMorph_Kind.Size = new System.Drawing.Size(75, 16);
            this.chkNodeMorph_Kind.TabIndex = 0;
        }
    }
}
