namespace PmxEditor {
	partial class PmxForm {
		private void InitializeComponentPart8() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PmxEditor.PmxForm));
			this.groupBox6.Controls.Add(this.lblSoftBodyG15);
			this.groupBox6.Controls.Add(this.lblSoftBodyG7);
			this.groupBox6.Controls.Add(this.txtSoftBody_PassGroups);
			this.groupBox6.Controls.Add(this.lblSoftBodyG14);
			this.groupBox6.Controls.Add(this.lblSoftBodyG6);
			this.groupBox6.Controls.Add(this.lblSoftBodyG13);
			this.groupBox6.Controls.Add(this.lblSoftBodyG5);
			this.groupBox6.Controls.Add(this.lblSoftBodyG12);
			this.groupBox6.Controls.Add(this.lblSoftBodyG4);
			this.groupBox6.Controls.Add(this.lblSoftBodyG11);
			this.groupBox6.Controls.Add(this.lblSoftBodyG3);
			this.groupBox6.Controls.Add(this.lblSoftBodyG10);
			this.groupBox6.Controls.Add(this.lblSoftBodyG2);
			this.groupBox6.Controls.Add(this.lblSoftBodyG9);
			this.groupBox6.Controls.Add(this.lblSoftBodyG1);
			this.groupBox6.Controls.Add(this.chkSoftBody_PassGroup16);
			this.groupBox6.Controls.Add(this.chkSoftBody_PassGroup8);
			this.groupBox6.Controls.Add(this.chkSoftBody_PassGroup15);
			this.groupBox6.Controls.Add(this.chkSoftBody_PassGroup7);
			this.groupBox6.Controls.Add(this.chkSoftBody_PassGroup14);
			this.groupBox6.Controls.Add(this.chkSoftBody_PassGroup6);
			this.groupBox6.Controls.Add(this.chkSoftBody_PassGroup13);
			this.groupBox6.Controls.Add(this.chkSoftBody_PassGroup5);
			this.groupBox6.Controls.Add(this.chkSoftBody_PassGroup12);
			this.groupBox6.Controls.Add(this.chkSoftBody_PassGroup4);
			this.groupBox6.Controls.Add(this.chkSoftBody_PassGroup11);
			this.groupBox6.Controls.Add(this.chkSoftBody_PassGroup3);
			this.groupBox6.Controls.Add(this.chkSoftBody_PassGroup10);
			this.groupBox6.Controls.Add(this.chkSoftBody_PassGroup2);
			this.groupBox6.Controls.Add(this.chkSoftBody_PassGroup9);
			this.groupBox6.Controls.Add(this.chkSoftBody_PassGroup1);
			this.groupBox6.Location = new System.Drawing.Point(180, 185);
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Size = new System.Drawing.Size(148, 117);
			this.groupBox6.TabIndex = 19;
			this.groupBox6.TabStop = false;
			this.groupBox6.Text = "非衝突グループ";
			// 
			// lblSoftBodyG16
			// 
			this.lblSoftBodyG16.AutoSize = true;
			this.lblSoftBodyG16.Location = new System.Drawing.Point(122, 49);
			this.lblSoftBodyG16.Name = "lblSoftBodyG16";
			this.lblSoftBodyG16.Size = new System.Drawing.Size(17, 12);
			this.lblSoftBodyG16.TabIndex = 23;
			this.lblSoftBodyG16.Text = "16";
			// 
			// lblSoftBodyG8
			// 
			this.lblSoftBodyG8.AutoSize = true;
			this.lblSoftBodyG8.Location = new System.Drawing.Point(122, 16);
			this.lblSoftBodyG8.Name = "lblSoftBodyG8";
			this.lblSoftBodyG8.Size = new System.Drawing.Size(11, 12);
			this.lblSoftBodyG8.TabIndex = 7;
			this.lblSoftBodyG8.Text = "8";
			// 
			// lblSoftBodyG15
			// 
			this.lblSoftBodyG15.AutoSize = true;
			this.lblSoftBodyG15.Location = new System.Drawing.Point(106, 49);
			this.lblSoftBodyG15.Name = "lblSoftBodyG15";
			this.lblSoftBodyG15.Size = new System.Drawing.Size(17, 12);
			this.lblSoftBodyG15.TabIndex = 22;
			this.lblSoftBodyG15.Text = "15";
			// 
			// lblSoftBodyG7
			// 
			this.lblSoftBodyG7.AutoSize = true;
			this.lblSoftBodyG7.Location = new System.Drawing.Point(105, 16);
			this.lblSoftBodyG7.Name = "lblSoftBodyG7";
			this.lblSoftBodyG7.Size = new System.Drawing.Size(11, 12);
			this.lblSoftBodyG7.TabIndex = 6;
			this.lblSoftBodyG7.Text = "7";
			// 
			// txtSoftBody_PassGroups
			// 
			this.txtSoftBody_PassGroups.Enabled = false;
			this.txtSoftBody_PassGroups.Location = new System.Drawing.Point(11, 89);
			this.txtSoftBody_PassGroups.Name = "txtSoftBody_PassGroups";
			this.txtSoftBody_PassGroups.Size = new System.Drawing.Size(80, 19);
			this.txtSoftBody_PassGroups.TabIndex = 32;
			// 
			// lblSoftBodyG14
			// 
			this.lblSoftBodyG14.AutoSize = true;
			this.lblSoftBodyG14.Location = new System.Drawing.Point(90, 49);
			this.lblSoftBodyG14.Name = "lblSoftBodyG14";
			this.lblSoftBodyG14.Size = new System.Drawing.Size(17, 12);
			this.lblSoftBodyG14.TabIndex = 21;
			this.lblSoftBodyG14.Text = "14";
			// 
			// lblSoftBodyG6
			// 
			this.lblSoftBodyG6.AutoSize = true;
			this.lblSoftBodyG6.Location = new System.Drawing.Point(90, 16);
			this.lblSoftBodyG6.Name = "lblSoftBodyG6";
			this.lblSoftBodyG6.Size = new System.Drawing.Size(11, 12);
			this.lblSoftBodyG6.TabIndex = 5;
			this.lblSoftBodyG6.Text = "6";
			// 
			// lblSoftBodyG13
			// 
			this.lblSoftBodyG13.AutoSize = true;
			this.lblSoftBodyG13.Location = new System.Drawing.Point(74, 49);
			this.lblSoftBodyG13.Name = "lblSoftBodyG13";
			this.lblSoftBodyG13.Size = new System.Drawing.Size(17, 12);
			this.lblSoftBodyG13.TabIndex = 20;
			this.lblSoftBodyG13.Text = "13";
			// 
			// lblSoftBodyG5
			// 
			this.lblSoftBodyG5.AutoSize = true;
			this.lblSoftBodyG5.Location = new System.Drawing.Point(74, 16);
			this.lblSoftBodyG5.Name = "lblSoftBodyG5";
			this.lblSoftBodyG5.Size = new System.Drawing.Size(11, 12);
			this.lblSoftBodyG5.TabIndex = 4;
			this.lblSoftBodyG5.Text = "5";
			// 
			// lblSoftBodyG12
			// 
			this.lblSoftBodyG12.AutoSize = true;
			this.lblSoftBodyG12.Location = new System.Drawing.Point(58, 49);
			this.lblSoftBodyG12.Name = "lblSoftBodyG12";
			this.lblSoftBodyG12.Size = new System.Drawing.Size(17, 12);
			this.lblSoftBodyG12.TabIndex = 19;
			this.lblSoftBodyG12.Text = "12";
			// 
			// lblSoftBodyG4
			// 
			this.lblSoftBodyG4.AutoSize = true;
			this.lblSoftBodyG4.Location = new System.Drawing.Point(58, 16);
			this.lblSoftBodyG4.Name = "lblSoftBodyG4";
			this.lblSoftBodyG4.Size = new System.Drawing.Size(11, 12);
			this.lblSoftBodyG4.TabIndex = 3;
			this.lblSoftBodyG4.Text = "4";
			// 
			// lblSoftBodyG11
			// 
			this.lblSoftBodyG11.AutoSize = true;
			this.lblSoftBodyG11.Location = new System.Drawing.Point(42, 49);
			this.lblSoftBodyG11.Name = "lblSoftBodyG11";
			this.lblSoftBodyG11.Size = new System.Drawing.Size(17, 12);
			this.lblSoftBodyG11.TabIndex = 18;
			this.lblSoftBodyG11.Text = "11";
			// 
			// lblSoftBodyG3
			// 
			this.lblSoftBodyG3.AutoSize = true;
			this.lblSoftBodyG3.Location = new System.Drawing.Point(42, 16);
			this.lblSoftBodyG3.Name = "lblSoftBodyG3";
			this.lblSoftBodyG3.Size = new System.Drawing.Size(11, 12);
			this.lblSoftBodyG3.TabIndex = 2;
			this.lblSoftBodyG3.Text = "3";
			// 
			// lblSoftBodyG10
			// 
			this.lblSoftBodyG10.AutoSize = true;
			this.lblSoftBodyG10.Location = new System.Drawing.Point(26, 49);
			this.lblSoftBodyG10.Name = "lblSoftBodyG10";
			this.lblSoftBodyG10.Size = new System.Drawing.Size(17, 12);
			this.lblSoftBodyG10.TabIndex = 17;
			this.lblSoftBodyG10.Text = "10";
			// 
			// lblSoftBodyG2
			// 
			this.lblSoftBodyG2.AutoSize = true;
			this.lblSoftBodyG2.Location = new System.Drawing.Point(26, 16);
			this.lblSoftBodyG2.Name = "lblSoftBodyG2";
			this.lblSoftBodyG2.Size = new System.Drawing.Size(11, 12);
			this.lblSoftBodyG2.TabIndex = 1;
			this.lblSoftBodyG2.Text = "2";
			// 
			// lblSoftBodyG9
			// 
			this.lblSoftBodyG9.AutoSize = true;
			this.lblSoftBodyG9.Location = new System.Drawing.Point(10, 49);
			this.lblSoftBodyG9.Name = "lblSoftBodyG9";
			this.lblSoftBodyG9.Size = new System.Drawing.Size(11, 12);
			this.lblSoftBodyG9.TabIndex = 16;
			this.lblSoftBodyG9.Text = "9";
			// 
			// lblSoftBodyG1
			// 
			this.lblSoftBodyG1.AutoSize = true;
			this.lblSoftBodyG1.Location = new System.Drawing.Point(10, 16);
			this.lblSoftBodyG1.Name = "lblSoftBodyG1";
			this.lblSoftBodyG1.Size = new System.Drawing.Size(11, 12);
			this.lblSoftBodyG1.TabIndex = 0;
			this.lblSoftBodyG1.Text = "1";
			// 
			// chkSoftBody_PassGroup16
			// 
			this.chkSoftBody_PassGroup16.AutoSize = true;
			this.chkSoftBody_PassGroup16.Location = new System.Drawing.Point(124, 64);
			this.chkSoftBody_PassGroup16.Name = "chkSoftBody_PassGroup16";
			this.chkSoftBody_PassGroup16.Size = new System.Drawing.Size(15, 14);
			this.chkSoftBody_PassGroup16.TabIndex = 31;
			this.chkSoftBody_PassGroup16.UseVisualStyleBackColor = true;
			// 
			// chkSoftBody_PassGroup8
			// 
			this.chkSoftBody_PassGroup8.AutoSize = true;
			this.chkSoftBody_PassGroup8.Location = new System.Drawing.Point(124, 31);
			this.chkSoftBody_PassGroup8.Name = "chkSoftBody_PassGroup8";
			this.chkSoftBody_PassGroup8.Size = new System.Drawing.Size(15, 14);
			this.chkSoftBody_PassGroup8.TabIndex = 15;
			this.chkSoftBody_PassGroup8.UseVisualStyleBackColor = true;
			// 
			// chkSoftBody_PassGroup15
			// 
			this.chkSoftBody_PassGroup15.AutoSize = true;
			this.chkSoftBody_PassGroup15.Location = new System.Drawing.Point(108, 64);
			this.chkSoftBody_PassGroup15.Name = "chkSoftBody_PassGroup15";
			this.chkSoftBody_PassGroup15.Size = new System.Drawing.Size(15, 14);
			this.chkSoftBody_PassGroup15.TabIndex = 30;
			this.chkSoftBody_PassGroup15.UseVisualStyleBackColor = true;
			// 
			// chkSoftBody_PassGroup7
			// 
			this.chkSoftBody_PassGroup7.AutoSize = true;
			this.chkSoftBody_PassGroup7.Location = new System.Drawing.Point(108, 31);
			this.chkSoftBody_PassGroup7.Name = "chkSoftBody_PassGroup7";
			this.chkSoftBody_PassGroup7.Size = new System.Drawing.Size(15, 14);
			this.chkSoftBody_PassGroup7.TabIndex = 14;
			this.chkSoftBody_PassGroup7.UseVisualStyleBackColor = true;
			// 
			// chkSoftBody_PassGroup14
			// 
			this.chkSoftBody_PassGroup14.AutoSize = true;
			this.chkSoftBody_PassGroup14.Location = new System.Drawing.Point(92, 64);
			this.chkSoftBody_PassGroup14.Name = "chkSoftBody_PassGroup14";
			this.chkSoftBody_PassGroup14.Size = new System.Drawing.Size(15, 14);
			this.chkSoftBody_PassGroup14.TabIndex = 29;
			this.chkSoftBody_PassGroup14.UseVisualStyleBackColor = true;
			// 
			// chkSoftBody_PassGroup6
			// 
			this.chkSoftBody_PassGroup6.AutoSize = true;
			this.chkSoftBody_PassGroup6.Location = new System.Drawing.Point(92, 31);
			this.chkSoftBody_PassGroup6.Name = "chkSoftBody_PassGroup6";
			this.chkSoftBody_PassGroup6.Size = new System.Drawing.Size(15, 14);
			this.chkSoftBody_PassGroup6.TabIndex = 13;
			this.chkSoftBody_PassGroup6.UseVisualStyleBackColor = true;
			// 
			// chkSoftBody_PassGroup13
			// 
			this.chkSoftBody_PassGroup13.AutoSize = true;
			this.chkSoftBody_PassGroup13.Location = new System.Drawing.Point(76, 64);
			this.chkSoftBody_PassGroup13.Name = "chkSoftBody_PassGroup13";
			this.chkSoftBody_PassGroup13.Size = new System.Drawing.Size(15, 14);
			this.chkSoftBody_PassGroup13.TabIndex = 28;
			this.chkSoftBody_PassGroup13.UseVisualStyleBackColor = true;
			// 
			// chkSoftBody_PassGroup5
			// 
			this.chkSoftBody_PassGroup5.AutoSize = true;
			this.chkSoftBody_PassGroup5.Location = new System.Drawing.Point(76, 31);
			this.chkSoftBody_PassGroup5.Name = "chkSoftBody_PassGroup5";
			this.chkSoftBody_PassGroup5.Size = new System.Drawing.Size(15, 14);
			this.chkSoftBody_PassGroup5.TabIndex = 12;
			this.chkSoftBody_PassGroup5.UseVisualStyleBackColor = true;
			// 
			// chkSoftBody_PassGroup12
			// 
			this.chkSoftBody_PassGroup12.AutoSize = true;
			this.chkSoftBody_PassGroup12.Location = new System.Drawing.Point(60, 64);
			this.chkSoftBody_PassGroup12.Name = "chkSoftBody_PassGroup12";
			this.chkSoftBody_PassGroup12.Size = new System.Drawing.Size(15, 14);
			this.chkSoftBody_PassGroup12.TabIndex = 27;
			this.chkSoftBody_PassGroup12.UseVisualStyleBackColor = true;
			// 
			// chkSoftBody_PassGroup4
			// 
			this.chkSoftBody_PassGroup4.AutoSize = true;
			this.chkSoftBody_PassGroup4.Location = new System.Drawing.Point(60, 31);
			this.chkSoftBody_PassGroup4.Name = "chkSoftBody_PassGroup4";
			this.chkSoftBody_PassGroup4.Size = new System.Drawing.Size(15, 14);
			this.chkSoftBody_PassGroup4.TabIndex = 11;
			this.chkSoftBody_PassGroup4.UseVisualStyleBackColor = true;
			// 
			// chkSoftBody_PassGroup11
			// 
			this.chkSoftBody_PassGroup11.AutoSize = true;
			this.chkSoftBody_PassGroup11.Location = new System.Drawing.Point(44, 64);
			this.chkSoftBody_PassGroup11.Name = "chkSoftBody_PassGroup11";
			this.chkSoftBody_PassGroup11.Size = new System.Drawing.Size(15, 14);
			this.chkSoftBody_PassGroup11.TabIndex = 26;
			this.chkSoftBody_PassGroup11.UseVisualStyleBackColor = true;
			// 
			// chkSoftBody_PassGroup3
			// 
			this.chkSoftBody_PassGroup3.AutoSize = true;
			this.chkSoftBody_PassGroup3.Location = new System.Drawing.Point(44, 31);
			this.chkSoftBody_PassGroup3.Name = "chkSoftBody_PassGroup3";
			this.chkSoftBody_PassGroup3.Size = new System.Drawing.Size(15, 14);
			this.chkSoftBody_PassGroup3.TabIndex = 10;
			this.chkSoftBody_PassGroup3.UseVisualStyleBackColor = true;
			// 
			// chkSoftBody_PassGroup10
			// 
			this.chkSoftBody_PassGroup10.AutoSize = true;
			this.chkSoftBody_PassGroup10.Location = new System.Drawing.Point(28, 64);
			this.chkSoftBody_PassGroup10.Name = "chkSoftBody_PassGroup10";
			this.chkSoftBody_PassGroup10.Size = new System.Drawing.Size(15, 14);
			this.chkSoftBody_PassGroup10.TabIndex = 25;
			this.chkSoftBody_PassGroup10.UseVisualStyleBackColor = true;
			// 
			// chkSoftBody_PassGroup2
			// 
			this.chkSoftBody_PassGroup2.AutoSize = true;
			this.chkSoftBody_PassGroup2.Location = new System.Drawing.Point(28, 31);
			this.chkSoftBody_PassGroup2.Name = "chkSoftBody_PassGroup2";
			this.chkSoftBody_PassGroup2.Size = new System.Drawing.Size(15, 14);
			this.chkSoftBody_PassGroup2.TabIndex = 9;
			this.chkSoftBody_PassGroup2.UseVisualStyleBackColor = true;
			// 
			// chkSoftBody_PassGroup9
			// 
			this.chkSoftBody_PassGroup9.AutoSize = true;
			this.chkSoftBody_PassGroup9.Location = new System.Drawing.Point(12, 64);
			this.chkSoftBody_PassGroup9.Name = "chkSoftBody_PassGroup9";
			this.chkSoftBody_PassGroup9.Size = new System.Drawing.Size(15, 14);
			this.chkSoftBody_PassGroup9.TabIndex = 24;
			this.chkSoftBody_PassGroup9.UseVisualStyleBackColor = true;
			// 
			// chkSoftBody_PassGroup1
			// 
			this.chkSoftBody_PassGroup1.AutoSize = true;
			this.chkSoftBody_PassGroup1.Location = new System.Drawing.Point(12, 31);
			this.chkSoftBody_PassGroup1.Name = "chkSoftBody_PassGroup1";
			this.chkSoftBody_PassGroup1.Size = new System.Drawing.Size(15, 14);
			this.chkSoftBody_PassGroup1.TabIndex = 8;
			this.chkSoftBody_PassGroup1.UseVisualStyleBackColor = true;
			//
			// cmbSoftBody_Shape
			// 
			this.cmbSoftBody_Shape.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmbSoftBody_Shape.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSoftBody_Shape.FormattingEnabled = true;
			this.cmbSoftBody_Shape.Items.AddRange(new object[] {
            "TriMesh",
            "Rope"});
			this.cmbSoftBody_Shape.Location = new System.Drawing.Point(507, 14);
			this.cmbSoftBody_Shape.Name = "cmbSoftBody_Shape";
			this.cmbSoftBody_Shape.Size = new System.Drawing.Size(91, 20);
			this.cmbSoftBody_Shape.TabIndex = 8;
			// 
			// cmbSoftBody_Preset
			// 
			this.cmbSoftBody_Preset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmbSoftBody_Preset.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSoftBody_Preset.DropDownWidth = 131;
			this.cmbSoftBody_Preset.FormattingEnabled = true;
			this.cmbSoftBody_Preset.Location = new System.Drawing.Point(416, 274);
			this.cmbSoftBody_Preset.Name = "cmbSoftBody_Preset";
			this.cmbSoftBody_Preset.Size = new System.Drawing.Size(131, 20);
			this.cmbSoftBody_Preset.TabIndex = 22;
			// 
			// cmbSoftBody_Material
			// 
			this.cmbSoftBody_Material.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmbSoftBody_Material.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSoftBody_Material.DropDownWidth = 186;
			this.cmbSoftBody_Material.FormattingEnabled = true;
			this.cmbSoftBody_Material.Location = new System.Drawing.Point(262, 43);
			this.cmbSoftBody_Material.Name = "cmbSoftBody_Material";
			this.cmbSoftBody_Material.Size = new System.Drawing.Size(186, 20);
			this.cmbSoftBody_Material.TabIndex = 10;
			// 
			// cmbSoftBody_Group
			// 
			this.cmbSoftBody_Group.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmbSoftBody_Group.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSoftBody_Group.FormattingEnabled = true;
			this.cmbSoftBody_Group.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10",
            "11",
            "12",
            "13",
            "14",
            "15",
            "16"});
			this.cmbSoftBody_Group.Location = new System.Drawing.Point(242, 153);
			this.cmbSoftBody_Group.Name = "cmbSoftBody_Group";
			this.cmbSoftBody_Group.Size = new System.Drawing.Size(61, 20);
			this.cmbSoftBody_Group.TabIndex = 17;
			// 
			// label75
			// 
			this.label75.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label75.AutoSize = true;
			this.label75.Location = new System.Drawing.Point(190, 156);
			this.label75.Name = "label75";
			this.label75.Size = new System.Drawing.Size(49, 12);
			this.label75.TabIndex = 16;
			this.label75.Text = "グループ :";
			// 
			// label27
			// 
			this.label27.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label27.AutoSize = true;
			this.label27.Location = new System.Drawing.Point(469, 17);
			this.label27.Name = "label27";
			this.label27.Size = new System.Drawing.Size(35, 12);
			this.label27.TabIndex = 7;
			this.label27.Text = "形状 :";
			// 
			// lblSoftBody_Preset
			// 
			this.lblSoftBody_Preset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblSoftBody_Preset.AutoSize = true;
			this.lblSoftBody_Preset.ContextMenuStrip = this.contextSoftBodyPreset;
			this.lblSoftBody_Preset.Location = new System.Drawing.Point(334, 277);
			this.lblSoftBody_Preset.Name = "lblSoftBody_Preset";
			this.lblSoftBody_Preset.Size = new System.Drawing.Size(76, 12);
			this.lblSoftBody_Preset.TabIndex = 21;
			this.lblSoftBody_Preset.Text = "性能プリセット :";
			// 
			// contextSoftBodyPreset
			// 
			this.contextSoftBodyPreset.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMenuItem_SoftBodyPreset_Copy,
            this.toolStripMenuItem70,
            this.CMenuItem_SoftBodyPreset_Open,
            this.CMenuItem_SoftBodyPreset_Reload});
			this.contextSoftBodyPreset.Name = "contextSoftBodyPreset";
			this.contextSoftBodyPreset.Size = new System.Drawing.Size(205, 76);
			// 
			// CMenuItem_SoftBodyPreset_Copy
			// 
			this.CMenuItem_SoftBodyPreset_Copy.Name = "CMenuItem_SoftBodyPreset_Copy";
			this.CMenuItem_SoftBodyPreset_Copy.Size = new System.Drawing.Size(204, 22);
			this.CMenuItem_SoftBodyPreset_Copy.Text = "テンプレートコピー(&C)";
			// 
			// toolStripMenuItem70
			// 
			this.toolStripMenuItem70.Name = "toolStripMenuItem70";
			this.toolStripMenuItem70.Size = new System.Drawing.Size(201, 6);
			// 
			// CMenuItem_SoftBodyPreset_Open
			// 
			this.CMenuItem_SoftBodyPreset_Open.Name = "CMenuItem_SoftBodyPreset_Open";
			this.CMenuItem_SoftBodyPreset_Open.Size = new System.Drawing.Size(204, 22);
			this.CMenuItem_SoftBodyPreset_Open.Text = "テンプレートファイルを開く(&O)";
			// 
			// CMenuItem_SoftBodyPreset_Reload
			// 
			this.CMenuItem_SoftBodyPreset_Reload.Name = "CMenuItem_SoftBodyPreset_Reload";
			this.CMenuItem_SoftBodyPreset_Reload.Size = new System.Drawing.Size(204, 22);
			this.CMenuItem_SoftBodyPreset_Reload.Text = "リロード(&L)";
			// 
			// txtSoftBody_Mass
			// 
			this.txtSoftBody_Mass.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtSoftBody_Mass.Location = new System.Drawing.Point(262, 87);
			this.txtSoftBody_Mass.Name = "txtSoftBody_Mass";
			this.txtSoftBody_Mass.Size = new System.Drawing.Size(61, 19);
			this.txtSoftBody_Mass.TabIndex = 13;
			this.txtSoftBody_Mass.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lblSoftBody_Material
			// 
			this.lblSoftBody_Material.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblSoftBody_Material.AutoSize = true;
			this.lblSoftBody_Material.Location = new System.Drawing.Point(196, 46);
			this.lblSoftBody_Material.Name = "lblSoftBody_Material";
			this.lblSoftBody_Material.Size = new System.Drawing.Size(59, 12);
			this.lblSoftBody_Material.TabIndex = 9;
			this.lblSoftBody_Material.Text = "関連材質 :";
			// 
			// txtSoftBody_Name
			// 
			this.txtSoftBody_Name.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtSoftBody_Name.Location = new System.Drawing.Point(262, 14);
			this.txtSoftBody_Name.Name = "txtSoftBody_Name";
			this.txtSoftBody_Name.Size = new System.Drawing.Size(121, 19);
			this.txtSoftBody_Name.TabIndex = 5;
			// 
			// label80
			// 
			this.label80.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label80.AutoSize = true;
			this.label80.Location = new System.Drawing.Point(186, 17);
			this.label80.Name = "label80";
			this.label80.Size = new System.Drawing.Size(70, 12);
			this.label80.TabIndex = 4;
			this.label80.Text = "SoftBody名 :";
			//
			// ledSoftBody
			// 
			this.ledSoftBody.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.ledSoftBody.Location = new System.Drawing.Point(10, 292);
			this.ledSoftBody.Name = "ledSoftBody";
			this.ledSoftBody.Size = new System.Drawing.Size(160, 20);
			this.ledSoftBody.TabIndex = 3;
			// 
			// jeSoftBodyName
			// 
			this.jeSoftBodyName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.jeSoftBodyName.Location = new System.Drawing.Point(389, 13);
			this.jeSoftBodyName.Name = "jeSoftBodyName";
			this.jeSoftBodyName.Size = new System.Drawing.Size(50, 20);
			this.jeSoftBodyName.TabIndex = 6;
			// 
			// lstSoftBody
			// 
			this.lstSoftBody.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.lstSoftBody.ContextMenuStrip = this.contextSoftBody;
			this.lstSoftBody.FormattingEnabled = true;
			this.lstSoftBody.ItemHeight = 12;
			this.lstSoftBody.Location = new System.Drawing.Point(10, 30);
			this.lstSoftBody.Name = "lstSoftBody";
			this.lstSoftBody.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lstSoftBody.Size = new System.Drawing.Size(160, 256);
			this.lstSoftBody.TabIndex = 2;
			// 
			// contextSoftBody
			// 
			this.contextSoftBody.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMenuItem_SoftBody_Add,
            this.CMenuItem_SoftBody_AddTail,
            this.toolStripSeparator15,
            this.CMenuItem_SoftBody_Remove,
            this.toolStripSeparator16,
            this.CMenuItem_SoftBody_Up,
            this.CMenuItem_SoftBody_Down,
            this.toolStripSeparator17,
            this.CMenuItem_SoftBody_SelectAll,
            this.toolStripMenuItem85,
            this.CMenuItem_SoftBody_NameEdit,
            this.toolStripSeparator18,
            this.CMenuItem_SoftBody_Save,
            this.CMenuItem_SoftBody_Load,
            this.toolStripSeparator19,
            this.CMenuItem_SoftBody_SaveClip,
            this.CMenuItem_SoftBody_LoadClip});
			this.contextSoftBody.Name = "contextBone2";
			this.contextSoftBody.Size = new System.Drawing.Size(264, 282);
			// 
			// CMenuItem_SoftBody_Add
			// 
			this.CMenuItem_SoftBody_Add.Name = "CMenuItem_SoftBody_Add";
			this.CMenuItem_SoftBody_Add.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.I)));
			this.CMenuItem_SoftBody_Add.Size = new System.Drawing.Size(263, 22);
			this.CMenuItem_SoftBody_Add.Text = "この位置に追加(&I)";
			// 
			// CMenuItem_SoftBody_AddTail
			// 
			this.CMenuItem_SoftBody_AddTail.Name = "CMenuItem_SoftBody_AddTail";
			this.CMenuItem_SoftBody_AddTail.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
			this.CMenuItem_SoftBody_AddTail.Size = new System.Drawing.Size(263, 22);
			this.CMenuItem_SoftBody_AddTail.Text = "最後尾に追加(&P)";
			// 
			// toolStripSeparator15
			// 
			this.toolStripSeparator15.Name = "toolStripSeparator15";
			this.toolStripSeparator15.Size = new System.Drawing.Size(260, 6);
			// 
			// CMenuItem_SoftBody_Remove
			// 
			this.CMenuItem_SoftBody_Remove.Name = "CMenuItem_SoftBody_Remove";
			this.CMenuItem_SoftBody_Remove.ShortcutKeys = System.Windows.Forms.Keys.Delete;
			this.CMenuItem_SoftBody_Remove.Size = new System.Drawing.Size(263, 22);
			this.CMenuItem_SoftBody_Remove.Text = "削除(&R)";
			// 
			// toolStripSeparator16
			// 
			this.toolStripSeparator16.Name = "toolStripSeparator16";
			this.toolStripSeparator16.Size = new System.Drawing.Size(260, 6);
			// 
			// CMenuItem_SoftBody_Up
			// 
			this.CMenuItem_SoftBody_Up.Name = "CMenuItem_SoftBody_Up";
			this.CMenuItem_SoftBody_Up.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.Space | System.Windows.Forms.Keys.MButton)
						| System.Windows.Forms.Keys.RButton)
						| System.Windows.Forms.Keys.Control)));
			this.CMenuItem_SoftBody_Up.Size = new System.Drawing.Size(263, 22);
			this.CMenuItem_SoftBody_Up.Text = "上へ移動(&U)";
			// 
			// CMenuItem_SoftBody_Down
			// 
			this.CMenuItem_SoftBody_Down.Name = "CMenuItem_SoftBody_Down";
			this.CMenuItem_SoftBody_Down.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Space | System.Windows.Forms.Keys.Back) 
						| System.Windows.Forms.Keys.Control)));
			this.CMenuItem_SoftBody_Down.Size = new System.Drawing.Size(263, 22);
			this.CMenuItem_SoftBody_Down.Text = "下へ移動(&D)";
			// 
			// toolStripSeparator17
			// 
			this.toolStripSeparator17.Name = "toolStripSeparator17";
			this.toolStripSeparator17.Size = new System.Drawing.Size(260, 6);
			// 
			// CMenuItem_SoftBody_SelectAll
			// 
			this.CMenuItem_SoftBody_SelectAll.Name = "CMenuItem_SoftBody_SelectAll";
			this.CMenuItem_SoftBody_SelectAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
			this.CMenuItem_SoftBody_SelectAll.Size = new System.Drawing.Size(263, 22);
			this.CMenuItem_SoftBody_SelectAll.Text = "全て選択(&A)";
			// 
			// toolStripMenuItem85
			// 
			this.toolStripMenuItem85.Name = "toolStripMenuItem85";
			this.toolStripMenuItem85.Size = new System.Drawing.Size(260, 6);
			// 
			// CMenuItem_SoftBody_NameEdit
			// 
			this.CMenuItem_SoftBody_NameEdit.Name = "CMenuItem_SoftBody_NameEdit";
			this.CMenuItem_SoftBody_NameEdit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R)));
			this.CMenuItem_SoftBody_NameEdit.Size = new System.Drawing.Size(263, 22);
			this.CMenuItem_SoftBody_NameEdit.Text = "名称の一括編集(&R)";
			// 
			// toolStripSeparator18
			// 
			this.toolStripSeparator18.Name = "toolStripSeparator18";
			this.toolStripSeparator18.Size = new System.Drawing.Size(260, 6);
			// 
			// CMenuItem_SoftBody_Save
			// 
			this.CMenuItem_SoftBody_Save.Name = "CMenuItem_SoftBody_Save";
			this.CMenuItem_SoftBody_Save.Size = new System.Drawing.Size(263, 22);
			this.CMenuItem_SoftBody_Save.Text = "CSVファイルへ保存(&S)";
			// 
			// CMenuItem_SoftBody_Load
			// 
			this.CMenuItem_SoftBody_Load.Name = "CMenuItem_SoftBody_Load";
			this.CMenuItem_SoftBody_Load.Size = new System.Drawing.Size(263, 22);
			this.CMenuItem_SoftBody_Load.Text = "CSVファイルから追加／更新(&O)";
			// 
			// toolStripSeparator19
			// 
			this.toolStripSeparator19.Name = "toolStripSeparator19";
			this.toolStripSeparator19.Size = new System.Drawing.Size(260, 6);
			// 
			// CMenuItem_SoftBody_SaveClip
			// 
			this.CMenuItem_SoftBody_SaveClip.Name = "CMenuItem_SoftBody_SaveClip";
			this.CMenuItem_SoftBody_SaveClip.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
			this.CMenuItem_SoftBody_SaveClip.Size = new System.Drawing.Size(263, 22);
			this.CMenuItem_SoftBody_SaveClip.Text = "クリップボードへ複製(&C)";
			// 
			// CMenuItem_SoftBody_LoadClip
			// 
			this.CMenuItem_SoftBody_LoadClip.Name = "CMenuItem_SoftBody_LoadClip";
			this.CMenuItem_SoftBody_LoadClip.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
			this.CMenuItem_SoftBody_LoadClip.Size = new System.Drawing.Size(263, 22);
			this.CMenuItem_SoftBody_LoadClip.Text = "クリップボードから追加／更新&V)";
			// 
			// lblSoftBody_Count
			// 
			this.lblSoftBody_Count.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblSoftBody_Count.Location = new System.Drawing.Point(120, 15);
			this.lblSoftBody_Count.Name = "lblSoftBody_Count";
			this.lblSoftBody_Count.Size = new System.Drawing.Size(50, 12);
			this.lblSoftBody_Count.TabIndex = 2;
			this.lblSoftBody_Count.Text = "0";
			this.lblSoftBody_Count.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtSoftBody_Jump
			// 
			this.txtSoftBody_Jump.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.txtSoftBody_Jump.Location = new System.Drawing.Point(10, 8);
			this.txtSoftBody_Jump.Name = "txtSoftBody_Jump";
			this.txtSoftBody_Jump.Size = new System.Drawing.Size(40, 19);
			this.txtSoftBody_Jump.TabIndex = 0;
			this.txtSoftBody_Jump.Text = "0";
			this.txtSoftBody_Jump.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// PmxForm
			// 
			this.AllowDrop = true;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(644, 366);
			this.Controls.Add(this.tabPmxData);
			this.Controls.Add(this.menuStrip1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.menuStrip1;
			this.MinimumSize = new System.Drawing.Size(660, 405);
			this.Name = "PmxForm";
			this.Text = DefaultFormText;
			this.Activated += new System.EventHandler(this.PmxForm_Activated);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Event_FormClosing);
			this.Load += new System.EventHandler(this.PmxForm_Load);
			this.Shown += new System.EventHandler(this.PmxForm_Shown);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.Event_DragDrop);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.Event_DragEnter);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.tabPmxData.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.grpInfo.ResumeLayout(false);
			this.grpInfo.PerformLayout();
			this.tabPage2.ResumeLayout(false);
			this.tabPage2.PerformLayout();
			this.contextVertex.ResumeLayout(false);
			this.grpVertex_Edge.ResumeLayout(false);
			this.grpVertex_Edge.PerformLayout();
			this.grpVertex_Common.ResumeLayout(false);
			this.grpVertex_Common.PerformLayout();
			this.grpVertex_UV.ResumeLayout(false);
			this.grpVertex_UV.PerformLayout();
			this.grpVertex_Weight.ResumeLayout(false);
			this.grpVertex_Weight.PerformLayout();
			this.pnlVertex_BonePara.ResumeLayout(false);
			this.pnlVertex_SDEF.ResumeLayout(false);
			this.pnlVertex_SDEF.PerformLayout();
			this.tabPage3.ResumeLayout(false);
			this.tabPage3.PerformLayout();
			this.grpFaceProc.ResumeLayout(false);
			this.grpFaceProc.PerformLayout();
			this.tabPage4.ResumeLayout(false);
			this.tabPage4.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictToon)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictSph)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictTex)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictMaterial_EdgeCol)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictMaterial_Amb)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictMaterial_Spe)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictMaterial_Dif)).EndInit();
			this.contextMaterial.ResumeLayout(false);
			this.tabPage5.ResumeLayout(false);
			this.tabPage5.PerformLayout();
			this.grpBone_IK.ResumeLayout(false);
			this.grpBone_IK.PerformLayout();
			this.pnlIKLink.ResumeLayout(false);
			this.pnlIKLink.PerformLayout();
			this.contextIKLink.ResumeLayout(false);
			this.grpBone_To.ResumeLayout(false);
			this.grpBone_To.PerformLayout();
			this.contextBone.ResumeLayout(false);
			this.tabPage7.ResumeLayout(false);
			this.tabPage7.PerformLayout();
			this.pnlMorph_Index.ResumeLayout(false);
			this.pnlMorph_Index.PerformLayout();
			this.grpMorph_Offset.ResumeLayout(false);
			this.grpMorph_Offset.PerformLayout();
			this.contextMorphOffset.ResumeLayout(false);
			this.contextMorph.ResumeLayout(false);
			this.tabPage8.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.pnlNode_AddBone.ResumeLayout(false);
			this.pnlNode_AddBone.PerformLayout();
			this.grpNode_BoneMask.ResumeLayout(false);
			this.grpNode_BoneMask.PerformLayout();
			this.grpNode_MorphMask.ResumeLayout(false);
			this.grpNode_MorphMask.PerformLayout();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			this.contextNode.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.contextNodeElement.ResumeLayout(false);
			this.tabPage9.ResumeLayout(false);
			this.tabPage9.PerformLayout();
			this.groupBox18.ResumeLayout(false);
			this.groupBox18.PerformLayout();
			this.groupBox17.ResumeLayout(false);
			this.groupBox17.PerformLayout();
			this.pnlBody_BodyType.ResumeLayout(false);
			this.pnlBody_BodyType.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictBodyMode3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictBodyMode2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictBodyMode1)).EndInit();
			this.groupBox16.ResumeLayout(false);
			this.groupBox16.PerformLayout();
			this.groupBox15.ResumeLayout(false);
			this.groupBox15.PerformLayout();
			this.contextBody.ResumeLayout(false);
			this.tabPage10.ResumeLayout(false);
			this.tabPage10.PerformLayout();
			this.grpJoint_Limit.ResumeLayout(false);
			this.grpJoint_Limit.PerformLayout();
			this.grpJoint_Sp.ResumeLayout(false);
			this.grpJoint_Sp.PerformLayout();
			this.grpJoint_PosRot.ResumeLayout(false);
			this.grpJoint_PosRot.PerformLayout();
			this.contextJoint.ResumeLayout(false);
			this.tabPage11.ResumeLayout(false);
			this.tabPage11.PerformLayout();
			this.groupBox8.ResumeLayout(false);
			this.groupBox8.PerformLayout();
			this.groupBox7.ResumeLayout(false);
			this.groupBox7.PerformLayout();
			this.contextSoftBodyAnchor.ResumeLayout(false);
			this.groupBox6.ResumeLayout(false);
			this.groupBox6.PerformLayout();
			this.contextSoftBodyPreset.ResumeLayout(false);
			this.contextSoftBody.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
