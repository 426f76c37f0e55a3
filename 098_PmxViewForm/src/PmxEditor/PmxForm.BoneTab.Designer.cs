namespace PmxEditor {
    internal partial class PmxForm{
        private void InitializeComponentPart4() {
            this.label22.Text = "サイズ :";

            //
            // groupBox1
            //
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.label43);
            this.groupBox1.Controls.Add(this.label78);
            this.groupBox1.Controls.Add(this.label77);
            this.groupBox1.Controls.Add(this.label76);
            this.groupBox1.Controls.Add(this.chkMaterial_SyncDiffAmb);
            this.groupBox1.Controls.Add(this.txtMaterial_Spe_Pw);
            this.groupBox1.Controls.Add(this.txtMaterial_Dif_A);
            this.groupBox1.Controls.Add(this.txtMaterial_Amb_B);
            this.groupBox1.Controls.Add(this.txtMaterial_Spe_B);
            this.groupBox1.Controls.Add(this.txtMaterial_Dif_B);
            this.groupBox1.Controls.Add(this.txtMaterial_Amb_G);
            this.groupBox1.Controls.Add(this.txtMaterial_Spe_G);
            this.groupBox1.Controls.Add(this.txtMaterial_Dif_G);
            this.groupBox1.Controls.Add(this.txtMaterial_Amb_R);
            this.groupBox1.Controls.Add(this.txtMaterial_Spe_R);
            this.groupBox1.Controls.Add(this.txtMaterial_Dif_R);
            this.groupBox1.Controls.Add(this.label20);
            this.groupBox1.Controls.Add(this.label19);
            this.groupBox1.Controls.Add(this.lblMaterial_AmbLabel);
            this.groupBox1.Controls.Add(this.pictMaterial_Amb);
            this.groupBox1.Controls.Add(this.lblMaterial_SpeLabel);
            this.groupBox1.Controls.Add(this.pictMaterial_Spe);
            this.groupBox1.Controls.Add(this.lblMaterial_DifLabel);
            this.groupBox1.Controls.Add(this.pictMaterial_Dif);
            this.groupBox1.Location = new System.Drawing.Point(176, 36);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(446, 88);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "材質色";
            //
            // label43
            //
            this.label43.AutoSize = true;
            this.label43.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label43.Location = new System.Drawing.Point(419, 11);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(12, 11);
            this.label43.TabIndex = 22;
            this.label43.Text = "A";
            //
            // label78
            //
            this.label78.AutoSize = true;
            this.label78.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label78.Location = new System.Drawing.Point(291, 11);
            this.label78.Name = "label78";
            this.label78.Size = new System.Drawing.Size(12, 11);
            this.label78.TabIndex = 2;
            this.label78.Text = "B";
            //
            // label77
            //
            this.label77.AutoSize = true;
            this.label77.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label77.Location = new System.Drawing.Point(229, 11);
            this.label77.Name = "label77";
            this.label77.Size = new System.Drawing.Size(12, 11);
            this.label77.TabIndex = 1;
            this.label77.Text = "G";
            //
            // label76
            //
            this.label76.AutoSize = true;
            this.label76.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label76.Location = new System.Drawing.Point(167, 11);
            this.label76.Name = "label76";
            this.label76.Size = new System.Drawing.Size(12, 11);
            this.label76.TabIndex = 0;
            this.label76.Text = "R";
            //
            // chkMaterial_SyncDiffAmb
            //
            this.chkMaterial_SyncDiffAmb.AutoSize = true;
            this.chkMaterial_SyncDiffAmb.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.chkMaterial_SyncDiffAmb.Location = new System.Drawing.Point(329, 66);
            this.chkMaterial_SyncDiffAmb.Name = "chkMaterial_SyncDiffAmb";
            this.chkMaterial_SyncDiffAmb.Size = new System.Drawing.Size(102, 16);
            this.chkMaterial_SyncDiffAmb.TabIndex = 19;
            this.chkMaterial_SyncDiffAmb.Text = "拡散-環境同期";
            this.chkMaterial_SyncDiffAmb.UseVisualStyleBackColor = true;
            //
            // txtMaterial_Spe_Pw
            //
            this.txtMaterial_Spe_Pw.Location = new System.Drawing.Point(382, 43);
            this.txtMaterial_Spe_Pw.Name = "txtMaterial_Spe_Pw";
            this.txtMaterial_Spe_Pw.Size = new System.Drawing.Size(49, 19);
            this.txtMaterial_Spe_Pw.TabIndex = 18;
            this.txtMaterial_Spe_Pw.Text = "0";
            this.txtMaterial_Spe_Pw.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // txtMaterial_Dif_A
            //
            this.txtMaterial_Dif_A.Location = new System.Drawing.Point(382, 22);
            this.txtMaterial_Dif_A.Name = "txtMaterial_Dif_A";
            this.txtMaterial_Dif_A.Size = new System.Drawing.Size(49, 19);
            this.txtMaterial_Dif_A.TabIndex = 16;
            this.txtMaterial_Dif_A.Text = "0";
            this.txtMaterial_Dif_A.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // txtMaterial_Amb_B
            //
            this.txtMaterial_Amb_B.Location = new System.Drawing.Point(243, 65);
            this.txtMaterial_Amb_B.Name = "txtMaterial_Amb_B";
            this.txtMaterial_Amb_B.Size = new System.Drawing.Size(60, 19);
            this.txtMaterial_Amb_B.TabIndex = 14;
            this.txtMaterial_Amb_B.Text = "0";
            this.txtMaterial_Amb_B.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // txtMaterial_Spe_B
            //
            this.txtMaterial_Spe_B.Location = new System.Drawing.Point(243, 43);
            this.txtMaterial_Spe_B.Name = "txtMaterial_Spe_B";
            this.txtMaterial_Spe_B.Size = new System.Drawing.Size(60, 19);
            this.txtMaterial_Spe_B.TabIndex = 10;
            this.txtMaterial_Spe_B.Text = "0";
            this.txtMaterial_Spe_B.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // txtMaterial_Dif_B
            //
            this.txtMaterial_Dif_B.Location = new System.Drawing.Point(243, 22);
            this.txtMaterial_Dif_B.Name = "txtMaterial_Dif_B";
            this.txtMaterial_Dif_B.Size = new System.Drawing.Size(60, 19);
            this.txtMaterial_Dif_B.TabIndex = 6;
            this.txtMaterial_Dif_B.Text = "0";
            this.txtMaterial_Dif_B.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // txtMaterial_Amb_G
            //
            this.txtMaterial_Amb_G.Location = new System.Drawing.Point(181, 65);
            this.txtMaterial_Amb_G.Name = "txtMaterial_Amb_G";
            this.txtMaterial_Amb_G.Size = new System.Drawing.Size(60, 19);
            this.txtMaterial_Amb_G.TabIndex = 13;
            this.txtMaterial_Amb_G.Text = "0";
            this.txtMaterial_Amb_G.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // txtMaterial_Spe_G
            //
            this.txtMaterial_Spe_G.Location = new System.Drawing.Point(181, 43);
            this.txtMaterial_Spe_G.Name = "txtMaterial_Spe_G";
            this.txtMaterial_Spe_G.Size = new System.Drawing.Size(60, 19);
            this.txtMaterial_Spe_G.TabIndex = 9;
            this.txtMaterial_Spe_G.Text = "0";
            this.txtMaterial_Spe_G.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // txtMaterial_Dif_G
            //
            this.txtMaterial_Dif_G.Location = new System.Drawing.Point(181, 22);
            this.txtMaterial_Dif_G.Name = "txtMaterial_Dif_G";
            this.txtMaterial_Dif_G.Size = new System.Drawing.Size(60, 19);
            this.txtMaterial_Dif_G.TabIndex = 5;
            this.txtMaterial_Dif_G.Text = "0";
            this.txtMaterial_Dif_G.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // txtMaterial_Amb_R
            //
            this.txtMaterial_Amb_R.Location = new System.Drawing.Point(119, 65);
            this.txtMaterial_Amb_R.Name = "txtMaterial_Amb_R";
            this.txtMaterial_Amb_R.Size = new System.Drawing.Size(60, 19);
            this.txtMaterial_Amb_R.TabIndex = 12;
            this.txtMaterial_Amb_R.Text = "0";
            this.txtMaterial_Amb_R.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // txtMaterial_Spe_R
            //
            this.txtMaterial_Spe_R.Location = new System.Drawing.Point(119, 43);
            this.txtMaterial_Spe_R.Name = "txtMaterial_Spe_R";
            this.txtMaterial_Spe_R.Size = new System.Drawing.Size(60, 19);
            this.txtMaterial_Spe_R.TabIndex = 8;
            this.txtMaterial_Spe_R.Text = "0";
            this.txtMaterial_Spe_R.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // txtMaterial_Dif_R
            //
            this.txtMaterial_Dif_R.Location = new System.Drawing.Point(119, 22);
            this.txtMaterial_Dif_R.Name = "txtMaterial_Dif_R";
            this.txtMaterial_Dif_R.Size = new System.Drawing.Size(60, 19);
            this.txtMaterial_Dif_R.TabIndex = 4;
            this.txtMaterial_Dif_R.Text = "0";
            this.txtMaterial_Dif_R.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // label20
            //
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(320, 25);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(59, 12);
            this.label20.TabIndex = 15;
            this.label20.Text = "非透過度 :";
            //
            // label19
            //
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(320, 46);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(59, 12);
            this.label19.TabIndex = 17;
            this.label19.Text = "反射強度 :";
            //
            // lblMaterial_AmbLabel
            //
            this.lblMaterial_AmbLabel.AutoSize = true;
            this.lblMaterial_AmbLabel.Location = new System.Drawing.Point(17, 68);
            this.lblMaterial_AmbLabel.Name = "lblMaterial_AmbLabel";
            this.lblMaterial_AmbLabel.Size = new System.Drawing.Size(47, 12);
            this.lblMaterial_AmbLabel.TabIndex = 11;
            this.lblMaterial_AmbLabel.Text = "環境色 :";
            //
            // pictMaterial_Amb
            //
            this.pictMaterial_Amb.BackColor = System.Drawing.SystemColors.Control;
            this.pictMaterial_Amb.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictMaterial_Amb.Location = new System.Drawing.Point(71, 65);
            this.pictMaterial_Amb.Name = "pictMaterial_Amb";
            this.pictMaterial_Amb.Size = new System.Drawing.Size(37, 19);
            this.pictMaterial_Amb.TabIndex = 21;
            this.pictMaterial_Amb.TabStop = false;
            //
            // lblMaterial_SpeLabel
            //
            this.lblMaterial_SpeLabel.AutoSize = true;
            this.lblMaterial_SpeLabel.Location = new System.Drawing.Point(17, 46);
            this.lblMaterial_SpeLabel.Name = "lblMaterial_SpeLabel";
            this.lblMaterial_SpeLabel.Size = new System.Drawing.Size(47, 12);
            this.lblMaterial_SpeLabel.TabIndex = 7;
            this.lblMaterial_SpeLabel.Text = "反射色 :";
            //
            // pictMaterial_Spe
            //
            this.pictMaterial_Spe.BackColor = System.Drawing.SystemColors.Control;
            this.pictMaterial_Spe.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictMaterial_Spe.Location = new System.Drawing.Point(71, 43);
            this.pictMaterial_Spe.Name = "pictMaterial_Spe";
            this.pictMaterial_Spe.Size = new System.Drawing.Size(37, 19);
            this.pictMaterial_Spe.TabIndex = 21;
            this.pictMaterial_Spe.TabStop = false;
            //
            // lblMaterial_DifLabel
            //
            this.lblMaterial_DifLabel.AutoSize = true;
            this.lblMaterial_DifLabel.Location = new System.Drawing.Point(17, 24);
            this.lblMaterial_DifLabel.Name = "lblMaterial_DifLabel";
            this.lblMaterial_DifLabel.Size = new System.Drawing.Size(47, 12);
            this.lblMaterial_DifLabel.TabIndex = 3;
            this.lblMaterial_DifLabel.Text = "拡散色 :";
            //
            // pictMaterial_Dif
            //
            this.pictMaterial_Dif.BackColor = System.Drawing.SystemColors.Control;
            this.pictMaterial_Dif.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictMaterial_Dif.Location = new System.Drawing.Point(71, 21);
            this.pictMaterial_Dif.Name = "pictMaterial_Dif";
            this.pictMaterial_Dif.Size = new System.Drawing.Size(37, 19);
            this.pictMaterial_Dif.TabIndex = 21;
            this.pictMaterial_Dif.TabStop = false;
            //
            // txtMaterial_Name
            //
            this.txtMaterial_Name.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMaterial_Name.Location = new System.Drawing.Point(237, 14);
            this.txtMaterial_Name.Name = "txtMaterial_Name";
            this.txtMaterial_Name.Size = new System.Drawing.Size(202, 19);
            this.txtMaterial_Name.TabIndex = 4;
            //
            // label15
            //
            this.label15.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(186, 17);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(47, 12);
            this.label15.TabIndex = 3;
            this.label15.Text = "材質名 :";
            //
            // jeMaterialName
            //
            this.jeMaterialName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.jeMaterialName.Location = new System.Drawing.Point(444, 13);
            this.jeMaterialName.Name = "jeMaterialName";
            this.jeMaterialName.Size = new System.Drawing.Size(50, 20);
            this.jeMaterialName.TabIndex = 5;
            //
            // lstMaterial
            //
            this.lstMaterial.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lstMaterial.ContextMenuStrip = this.contextMaterial;
            this.lstMaterial.FormattingEnabled = true;
            this.lstMaterial.ItemHeight = 12;
            this.lstMaterial.Location = new System.Drawing.Point(10, 30);
            this.lstMaterial.Name = "lstMaterial";
            this.lstMaterial.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstMaterial.Size = new System.Drawing.Size(160, 256);
            this.lstMaterial.TabIndex = 2;
            //
            // contextMaterial
            //
            this.contextMaterial.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMenuItem_MaterialConnect,
            this.toolStripMenuItem10,
            this.CMenuItem_Material_Remove,
            this.toolStripMenuItem46,
            this.CMenuItem_Material_Up,
            this.CMenuItem_Material_Down,
            this.toolStripMenuItem13,
            this.CMenuItem_Material_SelectAll,
            this.toolStripMenuItem45,
            this.CMenuItem_Material_IndexCopy,
            this.CMenuItem_Material_SelectView,
            this.CMenuItem_Material_NameEdit,
            this.toolStripMenuItem21,
            this.CMenuItem_Material_Duplicate,
            this.toolStripMenuItem71,
            this.CMenuItem_Material_Copy,
            this.CMenuItem_Material_CopyWithoutName,
            this.CMenuItem_Material_Copy_Node,
            this.CMenuItem_Material_Paste,
            this.toolStripMenuItem36,
            this.CMenuItem_Material_Save,
            this.CMenuItem_Material_Load,
            this.toolStripSeparator13,
            this.CMenuItem_Material_SaveClip,
            this.CMenuItem_Material_LoadClip,
            this.toolStripMenuItem55,
            this.CMenuItem_Material_SaveWithFace});
            this.contextMaterial.Name = "contextMaterial";
            this.contextMaterial.Size = new System.Drawing.Size(268, 454);
            //
            // CMenuItem_MaterialConnect
            //
            this.CMenuItem_MaterialConnect.Name = "CMenuItem_MaterialConnect";
            this.CMenuItem_MaterialConnect.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.J | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_MaterialConnect.Size = new System.Drawing.Size(267, 22);
            this.CMenuItem_MaterialConnect.Text = "材質の結合(&J)";
            //
            // toolStripMenuItem10
            //
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(264, 6);
            //
            // CMenuItem_Material_Remove
            //
            this.CMenuItem_Material_Remove.Name = "CMenuItem_Material_Remove";
            this.CMenuItem_Material_Remove.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.CMenuItem_Material_Remove.Size = new System.Drawing.Size(267, 22);
            this.CMenuItem_Material_Remove.Text = "削除(&R)";
            //
            // toolStripMenuItem46
            //
            this.toolStripMenuItem46.Name = "toolStripMenuItem46";
            this.toolStripMenuItem46.Size = new System.Drawing.Size(264, 6);
            //
            // CMenuItem_Material_Up
            //
            this.CMenuItem_Material_Up.Name = "CMenuItem_Material_Up";
            this.CMenuItem_Material_Up.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.MButton)
                        | System.Windows.Forms.Keys.Space)
                        | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Material_Up.Size = new System.Drawing.Size(267, 22);
            this.CMenuItem_Material_Up.Text = "上へ移動(&U)";
            //
            // CMenuItem_Material_Down
            //
            this.CMenuItem_Material_Down.Name = "CMenuItem_Material_Down";
            this.CMenuItem_Material_Down.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Back | System.Windows.Forms.Keys.Space)
                        | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Material_Down.Size = new System.Drawing.Size(267, 22);
            this.CMenuItem_Material_Down.Text = "下へ移動(&D)";
            //
            // toolStripMenuItem13
            //
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            this.toolStripMenuItem13.Size = new System.Drawing.Size(264, 6);
            //
            // CMenuItem_Material_SelectAll
            //
            this.CMenuItem_Material_SelectAll.Name = "CMenuItem_Material_SelectAll";
            this.CMenuItem_Material_SelectAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Material_SelectAll.Size = new System.Drawing.Size(267, 22);
            this.CMenuItem_Material_SelectAll.Text = "全て選択(&A)";
            //
            // toolStripMenuItem45
            //
            this.toolStripMenuItem45.Name = "toolStripMenuItem45";
            this.toolStripMenuItem45.Size = new System.Drawing.Size(264, 6);
            //
            // CMenuItem_Material_IndexCopy
            //
            this.CMenuItem_Material_IndexCopy.Name = "CMenuItem_Material_IndexCopy";
            this.CMenuItem_Material_IndexCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.X | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Material_IndexCopy.Size = new System.Drawing.Size(267, 22);
            this.CMenuItem_Material_IndexCopy.Text = "Indexコピー(&X)";
            //
            // CMenuItem_Material_SelectView
            //
            this.CMenuItem_Material_SelectView.Name = "CMenuItem_Material_SelectView";
            this.CMenuItem_Material_SelectView.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.W | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Material_SelectView.Size = new System.Drawing.Size(267, 22);
            this.CMenuItem_Material_SelectView.Text = "Viewで絞込み表示(&W)";
            //
            // CMenuItem_Material_NameEdit
            //
            this.CMenuItem_Material_NameEdit.Name = "CMenuItem_Material_NameEdit";
            this.CMenuItem_Material_NameEdit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.R | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Material_NameEdit.Size = new System.Drawing.Size(267, 22);
            this.CMenuItem_Material_NameEdit.Text = "名称の一括編集(&R)";
            //
            // toolStripMenuItem21
            //
            this.toolStripMenuItem21.Name = "toolStripMenuItem21";
            this.toolStripMenuItem21.Size = new System.Drawing.Size(264, 6);
            //
            // CMenuItem_Material_Duplicate
            //
            this.CMenuItem_Material_Duplicate.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMenuItem_Material_Duplicate_Face,
            this.CMenuItem_Material_Duplicate_VertexFace,
            this.toolStripMenuItem73,
            this.CMenuItem_Material_Duplicate_Parts});
            this.CMenuItem_Material_Duplicate.Name = "CMenuItem_Material_Duplicate";
            this.CMenuItem_Material_Duplicate.Size = new System.Drawing.Size(267, 22);
            this.CMenuItem_Material_Duplicate.Text = "材質パーツの複製(&P)";
            //
            // CMenuItem_Material_Duplicate_Face
            //
            this.CMenuItem_Material_Duplicate_Face.Name = "CMenuItem_Material_Duplicate_Face";
            this.CMenuItem_Material_Duplicate_Face.Size = new System.Drawing.Size(260, 22);
            this.CMenuItem_Material_Duplicate_Face.Text = "面のみ複製(&F)";
            //
            // CMenuItem_Material_Duplicate_VertexFace
            //
            this.CMenuItem_Material_Duplicate_VertexFace.Name = "CMenuItem_Material_Duplicate_VertexFace";
            this.CMenuItem_Material_Duplicate_VertexFace.Size = new System.Drawing.Size(260, 22);
            this.CMenuItem_Material_Duplicate_VertexFace.Text = "頂点／面を複製(&V)";
            //
            // toolStripMenuItem73
            //
            this.toolStripMenuItem73.Name = "toolStripMenuItem73";
            this.toolStripMenuItem73.Size = new System.Drawing.Size(257, 6);
            //
            // CMenuItem_Material_Duplicate_Parts
            //
            this.CMenuItem_Material_Duplicate_Parts.Name = "CMenuItem_Material_Duplicate_Parts";
            this.CMenuItem_Material_Duplicate_Parts.Size = new System.Drawing.Size(260, 22);
            this.CMenuItem_Material_Duplicate_Parts.Text = "頂点／面／関連モーフをすべて複製(&A)";
            //
            // toolStripMenuItem71
            //
            this.toolStripMenuItem71.Name = "toolStripMenuItem71";
            this.toolStripMenuItem71.Size = new System.Drawing.Size(264, 6);
            //
            // CMenuItem_Material_Copy
            //
            this.CMenuItem_Material_Copy.Name = "CMenuItem_Material_Copy";
            this.CMenuItem_Material_Copy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.K | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Material_Copy.Size = new System.Drawing.Size(267, 22);
            this.CMenuItem_Material_Copy.Text = "材質のコピー(&C)";
            //
            // CMenuItem_Material_CopyWithoutName
            //
            this.CMenuItem_Material_CopyWithoutName.Name = "CMenuItem_Material_CopyWithoutName";
            this.CMenuItem_Material_CopyWithoutName.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.L | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Material_CopyWithoutName.Size = new System.Drawing.Size(267, 22);
            this.CMenuItem_Material_CopyWithoutName.Text = "材質のコピー(名称以外)(&D)";
            //
            // CMenuItem_Material_Copy_Node
            //
            this.CMenuItem_Material_Copy_Node.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMenuItem_Material_Copy_Name,
            this.CMenuItem_Material_Copy_NameE,
            this.toolStripMenuItem42,
            this.CMenuItem_Material_Copy_Diffuse,
            this.CMenuItem_Material_Copy_Specular,
            this.CMenuItem_Material_Copy_Ambient,
            this.toolStripMenuItem19,
            this.CMenuItem_Material_Copy_Flag,
            this.CMenuItem_Material_Copy_Edge,
            this.toolStripMenuItem4,
            this.CMenuItem_Material_Copy_Texture,
            this.CMenuItem_Material_Copy_Sphere,
            this.CMenuItem_Material_Copy_Toon,
            this.toolStripMenuItem6,
            this.CMenuItem_Material_Copy_Memo});
            this.CMenuItem_Material_Copy_Node.Name = "CMenuItem_Material_Copy_Node";
            this.CMenuItem_Material_Copy_Node.Size = new System.Drawing.Size(267, 22);
            this.CMenuItem_Material_Copy_Node.Text = "個別コピー(&K)";
            //
            // CMenuItem_Material_Copy_Name
            //
            this.CMenuItem_Material_Copy_Name.Name = "CMenuItem_Material_Copy_Name";
            this.CMenuItem_Material_Copy_Name.Size = new System.Drawing.Size(144, 22);
            this.CMenuItem_Material_Copy_Name.Text = "材質名(&N)";
            //
            // CMenuItem_Material_Copy_NameE
            //
            this.CMenuItem_Material_Copy_NameE.Name = "CMenuItem_Material_Copy_NameE";
            this.CMenuItem_Material_Copy_NameE.Size = new System.Drawing.Size(144, 22);
            this.CMenuItem_Material_Copy_NameE.Text = "材質名(英)(&E)";
            //
            // toolStripMenuItem42
            //
            this.toolStripMenuItem42.Name = "toolStripMenuItem42";
            this.toolStripMenuItem42.Size = new System.Drawing.Size(141, 6);
            //
            // CMenuItem_Material_Copy_Diffuse
            //
            this.CMenuItem_Material_Copy_Diffuse.Name = "CMenuItem_Material_Copy_Diffuse";
            this.CMenuItem_Material_Copy_Diffuse.Size = new System.Drawing.Size(144, 22);
            this.CMenuItem_Material_Copy_Diffuse.Text = "拡散色(&D)";
            //
            // CMenuItem_Material_Copy_Specular
            //
            this.CMenuItem_Material_Copy_Specular.Name = "CMenuItem_Material_Copy_Specular";
            this.CMenuItem_Material_Copy_Specular.Size = new System.Drawing.Size(144, 22);
            this.CMenuItem_Material_Copy_Specular.Text = "反射色(&S)";
            //
            // CMenuItem_Material_Copy_Ambient
            //
            this.CMenuItem_Material_Copy_Ambient.Name = "CMenuItem_Material_Copy_Ambient";
            this.CMenuItem_Material_Copy_Ambient.Size = new System.Drawing.Size(144, 22);
            this.CMenuItem_Material_Copy_Ambient.Text = "環境色(&A)";
            //
            // toolStripMenuItem19
            //
            this.toolStripMenuItem19.Name = "toolStripMenuItem19";
            this.toolStripMenuItem19.Size = new System.Drawing.Size(141, 6);
            //
            // CMenuItem_Material_Copy_Flag
            //
            this.CMenuItem_Material_Copy_Flag.Name = "CMenuItem_Material_Copy_Flag";
            this.CMenuItem_Material_Copy_Flag.Size = new System.Drawing.Size(144, 22);
            this.CMenuItem_Material_Copy_Flag.Text = "描画方法(&F)";
            //
            // CMenuItem_Material_Copy_Edge
            //
            this.CMenuItem_Material_Copy_Edge.Name = "CMenuItem_Material_Copy_Edge";
            this.CMenuItem_Material_Copy_Edge.Size = new System.Drawing.Size(144, 22);
            this.CMenuItem_Material_Copy_Edge.Text = "エッジ(&G)";
            //
            // toolStripMenuItem4
            //
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(141, 6);
            //
            // CMenuItem_Material_Copy_Texture
            //
            this.CMenuItem_Material_Copy_Texture.Name = "CMenuItem_Material_Copy_Texture";
            this.CMenuItem_Material_Copy_Texture.Size = new System.Drawing.Size(144, 22);
            this.CMenuItem_Material_Copy_Texture.Text = "テクスチャ(&X)";
            //
            // CMenuItem_Material_Copy_Sphere
            //
            this.CMenuItem_Material_Copy_Sphere.Name = "CMenuItem_Material_Copy_Sphere";
            this.CMenuItem_Material_Copy_Sphere.Size = new System.Drawing.Size(144, 22);
            this.CMenuItem_Material_Copy_Sphere.Text = "スフィア(&P)";
            //
            // CMenuItem_Material_Copy_Toon
            //
            this.CMenuItem_Material_Copy_Toon.Name = "CMenuItem_Material_Copy_Toon";
            this.CMenuItem_Material_Copy_Toon.Size = new System.Drawing.Size(144, 22);
            this.CMenuItem_Material_Copy_Toon.Text = "Toon(&T)";
            //
            // toolStripMenuItem6
            //
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(141, 6);
            //
            // CMenuItem_Material_Copy_Memo
            //
            this.CMenuItem_Material_Copy_Memo.Name = "CMenuItem_Material_Copy_Memo";
            this.CMenuItem_Material_Copy_Memo.Size = new System.Drawing.Size(144, 22);
            this.CMenuItem_Material_Copy_Memo.Text = "メモ(&M)";
            //
            // CMenuItem_Material_Paste
            //
            this.CMenuItem_Material_Paste.Name = "CMenuItem_Material_Paste";
            this.CMenuItem_Material_Paste.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.P | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Material_Paste.Size = new System.Drawing.Size(267, 22);
            this.CMenuItem_Material_Paste.Text = "材質の貼り付け(&P)";
            //
            // toolStripMenuItem36
            //
            this.toolStripMenuItem36.Name = "toolStripMenuItem36";
            this.toolStripMenuItem36.Size = new System.Drawing.Size(264, 6);
            //
            // CMenuItem_Material_Save
            //
            this.CMenuItem_Material_Save.Name = "CMenuItem_Material_Save";
            this.CMenuItem_Material_Save.Size = new System.Drawing.Size(267, 22);
            this.CMenuItem_Material_Save.Text = "CSVファイルへ保存(&S)";
            //
            // CMenuItem_Material_Load
            //
            this.CMenuItem_Material_Load.Name = "CMenuItem_Material_Load";
            this.CMenuItem_Material_Load.Size = new System.Drawing.Size(267, 22);
            this.CMenuItem_Material_Load.Text = "CSVファイルから追加／更新(&O)";
            //
            // toolStripSeparator13
            //
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            this.toolStripSeparator13.Size = new System.Drawing.Size(264, 6);
            //
            // CMenuItem_Material_SaveClip
            //
            this.CMenuItem_Material_SaveClip.Name = "CMenuItem_Material_SaveClip";
            this.CMenuItem_Material_SaveClip.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Material_SaveClip.Size = new System.Drawing.Size(267, 22);
            this.CMenuItem_Material_SaveClip.Text = "クリップボードへ複製(&C)";
            //
            // CMenuItem_Material_LoadClip
            //
            this.CMenuItem_Material_LoadClip.Name = "CMenuItem_Material_LoadClip";
            this.CMenuItem_Material_LoadClip.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Material_LoadClip.Size = new System.Drawing.Size(267, 22);
            this.CMenuItem_Material_LoadClip.Text = "クリップボードから追加／更新(&V)";
            //
            // toolStripMenuItem55
            //
            this.toolStripMenuItem55.Name = "toolStripMenuItem55";
            this.toolStripMenuItem55.Size = new System.Drawing.Size(264, 6);
            //
            // CMenuItem_Material_SaveWithFace
            //
            this.CMenuItem_Material_SaveWithFace.CheckOnClick = true;
            this.CMenuItem_Material_SaveWithFace.Name = "CMenuItem_Material_SaveWithFace";
            this.CMenuItem_Material_SaveWithFace.Size = new System.Drawing.Size(267, 22);
            this.CMenuItem_Material_SaveWithFace.Text = "CSV／クリップボード保存時の面追加(&F)";
            //
            // lblMaterial_Count
            //
            this.lblMaterial_Count.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMaterial_Count.Location = new System.Drawing.Point(120, 15);
            this.lblMaterial_Count.Name = "lblMaterial_Count";
            this.lblMaterial_Count.Size = new System.Drawing.Size(50, 12);
            this.lblMaterial_Count.TabIndex = 2;
            this.lblMaterial_Count.Text = "0";
            this.lblMaterial_Count.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txtMaterial_Jump
            //
            this.txtMaterial_Jump.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txtMaterial_Jump.Location = new System.Drawing.Point(10, 8);
            this.txtMaterial_Jump.Name = "txtMaterial_Jump";
            this.txtMaterial_Jump.Size = new System.Drawing.Size(40, 19);
            this.txtMaterial_Jump.TabIndex = 0;
            this.txtMaterial_Jump.Text = "0";
            this.txtMaterial_Jump.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // tabPage5
            //
            this.tabPage5.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage5.Controls.Add(this.txtBone_Find);
            this.tabPage5.Controls.Add(this.chkBone_AppendLocal);
            this.tabPage5.Controls.Add(this.grpBone_IK);
            this.tabPage5.Controls.Add(this.grpBone_To);
            this.tabPage5.Controls.Add(this.chkBone_AppendRot);
            this.tabPage5.Controls.Add(this.txtBone_Level);
            this.tabPage5.Controls.Add(this.chkBone_AppendTrans);
            this.tabPage5.Controls.Add(this.txtBone_LocalZ_Z);
            this.tabPage5.Controls.Add(this.lblBone_AppendParentName);
            this.tabPage5.Controls.Add(this.chkBone_Flag_IK);
            this.tabPage5.Controls.Add(this.btnBone_SetLocalTo);
            this.tabPage5.Controls.Add(this.btnBone_SetAxisTo);
            this.tabPage5.Controls.Add(this.txtBone_AxisZ);
            this.tabPage5.Controls.Add(this.txtBone_LocalX_Z);
            this.tabPage5.Controls.Add(this.txtBone_PosZ);
            this.tabPage5.Controls.Add(this.txtBone_Parent);
            this.tabPage5.Controls.Add(this.txtBone_ExtKey);
            this.tabPage5.Controls.Add(this.txtBone_AppendParent);
            this.tabPage5.Controls.Add(this.txtBone_AppendRatio);
            this.tabPage5.Controls.Add(this.txtBone_AxisY);
            this.tabPage5.Controls.Add(this.txtBone_LocalZ_Y);
            this.tabPage5.Controls.Add(this.txtBone_LocalX_Y);
            this.tabPage5.Controls.Add(this.txtBone_PosY);
            this.tabPage5.Controls.Add(this.lblBone_LocalZ);
            this.tabPage5.Controls.Add(this.lblBone_LocalX);
            this.tabPage5.Controls.Add(this.lblBone_AppendRatio);
            this.tabPage5.Controls.Add(this.txtBone_AxisX);
            this.tabPage5.Controls.Add(this.txtBone_LocalZ_X);
            this.tabPage5.Controls.Add(this.txtBone_LocalX_X);
            this.tabPage5.Controls.Add(this.txtBone_PosX);
            this.tabPage5.Controls.Add(this.chkBone_Local);
            this.tabPage5.Controls.Add(this.chkBone_AfterPhysics);
            this.tabPage5.Controls.Add(this.chkBone_ExtKey);
            this.tabPage5.Controls.Add(this.chkBone_Axis);
            this.tabPage5.Controls.Add(this.chkBone_Flag_Enable);
            this.tabPage5.Controls.Add(this.chkBone_Flag_Visible);
            this.tabPage5.Controls.Add(this.chkBone_Flag_Trans);
            this.tabPage5.Controls.Add(this.chkBone_Flag_Rot);
            this.tabPage5.Controls.Add(this.label30);
            this.tabPage5.Controls.Add(this.label34);
            this.tabPage5.Controls.Add(this.label29);
            this.tabPage5.Controls.Add(this.lblBone_ExtKey);
            this.tabPage5.Controls.Add(this.lblBone_AppendParent);
            this.tabPage5.Controls.Add(this.label32);
            this.tabPage5.Controls.Add(this.txtBone_Name);
            this.tabPage5.Controls.Add(this.lblBone_Position);
            this.tabPage5.Controls.Add(this.lblBone_Parent);
            this.tabPage5.Controls.Add(this.label17);
            this.tabPage5.Controls.Add(this.ledBone);
            this.tabPage5.Controls.Add(this.jeBoneName);
            this.tabPage5.Controls.Add(this.lstBone);
            this.tabPage5.Controls.Add(this.lblBone_Count);
            this.tabPage5.Controls.Add(this.txtBone_Jump);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Size = new System.Drawing.Size(636, 316);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "ボーン";
            //
            // txtBone_Find
            //
            this.txtBone_Find.Location = new System.Drawing.Point(54, 8);
            this.txtBone_Find.Name = "txtBone_Find";
            this.txtBone_Find.Size = new System.Drawing.Size(60, 19);
            this.txtBone_Find.TabIndex = 1;
            //
            // chkBone_AppendLocal
            //
            this.chkBone_AppendLocal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkBone_AppendLocal.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkBone_AppendLocal.AutoSize = true;
            this.chkBone_AppendLocal.Location = new System.Drawing.Point(229, 203);
            this.chkBone_AppendLocal.Name = "chkBone_AppendLocal";
            this.chkBone_AppendLocal.Size = new System.Drawing.Size(21, 22);
            this.chkBone_AppendLocal.TabIndex = 30;
            this.chkBone_AppendLocal.Text = "L";
            this.chkBone_AppendLocal.UseVisualStyleBackColor = true;
            //
            // grpBone_IK
            //
            this.grpBone_IK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.grpBone_IK.Controls.Add(this.pnlIKLink);
            this.grpBone_IK.Controls.Add(this.txtIK_Target);
            this.grpBone_IK.Controls.Add(this.txtIK_LimitOnce);
            this.grpBone_IK.Controls.Add(this.label50);
            this.grpBone_IK.Controls.Add(this.txtIK_Loop);
            this.grpBone_IK.Controls.Add(this.label49);
            this.grpBone_IK.Controls.Add(this.label35);
            this.grpBone_IK.Controls.Add(this.lblIK_Target);
            this.grpBone_IK.Location = new System.Drawing.Point(410, 66);
            this.grpBone_IK.Name = "grpBone_IK";
            this.grpBone_IK.Size = new System.Drawing.Size(217, 208);
            this.grpBone_IK.TabIndex = 48;
            this.grpBone_IK.TabStop = false;
            this.grpBone_IK.Text = "IK";
            //
            // pnlIKLink
            //
            this.pnlIKLink.Controls.Add(this.btnIK_LimitClear);
            this.pnlIKLink.Controls.Add(this.lblIK_Link);
            this.pnlIKLink.Controls.Add(this.lblIK_LimitZ);
            this.pnlIKLink.Controls.Add(this.lblIK_LimitY);
            this.pnlIKLink.Controls.Add(this.lblIK_LimitX);
            this.pnlIKLink.Controls.Add(this.txtIK_Limit_ZH);
            this.pnlIKLink.Controls.Add(this.txtIK_Limit_ZL);
            this.pnlIKLink.Controls.Add(this.txtIK_Limit_YH);
            this.pnlIKLink.Controls.Add(this.txtIK_Limit_YL);
            this.pnlIKLink.Controls.Add(this.txtIK_Limit_XH);
            this.pnlIKLink.Controls.Add(this.txtIK_Limit_XL);
            this.pnlIKLink.Controls.Add(this.label36);
            this.pnlIKLink.Controls.Add(this.lstIKLink);
            this.pnlIKLink.Controls.Add(this.chkIK_Limit);
            this.pnlIKLink.Location = new System.Drawing.Point(5, 63);
            this.pnlIKLink.Name = "pnlIKLink";
            this.pnlIKLink.Size = new System.Drawing.Size(209, 139);
            this.pnlIKLink.TabIndex = 7;
            //
            // btnIK_LimitClear
            //
            this.btnIK_LimitClear.Location = new System.Drawing.Point(167, 31);
            this.btnIK_LimitClear.Name = "btnIK_LimitClear";
            this.btnIK_LimitClear.Size = new System.Drawing.Size(36, 22);
            this.btnIK_LimitClear.TabIndex = 4;
            this.btnIK_LimitClear.Text = "→0";
            this.btnIK_LimitClear.UseVisualStyleBackColor = true;
            //
            // lblIK_Link
            //
            this.lblIK_Link.Location = new System.Drawing.Point(40, 5);
            this.lblIK_Link.Name = "lblIK_Link";
            this.lblIK_Link.Size = new System.Drawing.Size(164, 12);
            this.lblIK_Link.TabIndex = 1;
            this.lblIK_Link.Text = "-";
            //
            // lblIK_LimitZ
            //
            this.lblIK_LimitZ.AutoSize = true;
            this.lblIK_LimitZ.Location = new System.Drawing.Point(96, 111);
            this.lblIK_LimitZ.Name = "lblIK_LimitZ";
            this.lblIK_LimitZ.Size = new System.Drawing.Size(18, 12);
            this.lblIK_LimitZ.TabIndex = 11;
            this.lblIK_LimitZ.Text = "Z :";
            //
            // lblIK_LimitY
            //
            this.lblIK_LimitY.AutoSize = true;
            this.lblIK_LimitY.Location = new System.Drawing.Point(96, 86);
            this.lblIK_LimitY.Name = "lblIK_LimitY";
            this.lblIK_LimitY.Size = new System.Drawing.Size(18, 12);
            this.lblIK_LimitY.TabIndex = 8;
            this.lblIK_LimitY.Text = "Y :";
            //
            // lblIK_LimitX
            //
            this.lblIK_LimitX.AutoSize = true;
            this.lblIK_LimitX.Location = new System.Drawing.Point(96, 61);
            this.lblIK_LimitX.Name = "lblIK_LimitX";
            this.lblIK_LimitX.Size = new System.Drawing.Size(18, 12);
            this.lblIK_LimitX.TabIndex = 5;
            this.lblIK_LimitX.Text = "X :";
            //
            // txtIK_Limit_ZH
            //
            this.txtIK_Limit_ZH.Location = new System.Drawing.Point(164, 109);
            this.txtIK_Limit_ZH.Name = "txtIK_Limit_ZH";
            this.txtIK_Limit_ZH.Size = new System.Drawing.Size(42, 19);
            this.txtIK_Limit_ZH.TabIndex = 13;
            this.txtIK_Limit_ZH.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // txtIK_Limit_ZL
            //
            this.txtIK_Limit_ZL.Location = new System.Drawing.Point(116, 109);
            this.txtIK_Limit_ZL.Name = "txtIK_Limit_ZL";
            this.txtIK_Limit_ZL.Size = new System.Drawing.Size(42, 19);
            this.txtIK_Limit_ZL.TabIndex = 12;
            this.txtIK_Limit_ZL.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // txtIK_Limit_YH
            //
            this.txtIK_Limit_YH.Location = new System.Drawing.Point(164, 84);
            this.txtIK_Limit_YH.Name = "txtIK_Limit_YH";
            this.txtIK_Limit_YH.Size = new System.Drawing.Size(42, 19);
            this.txtIK_Limit_YH.TabIndex = 10;
            this.txtIK_Limit_YH.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // txtIK_Limit_YL
            //
            this.txtIK_Limit_YL.Location = new System.Drawing.Point(116, 84);
            this.txtIK_Limit_YL.Name = "txtIK_Limit_YL";
            this.txtIK_Limit_YL.Size = new System.Drawing.Size(42, 19);
            this.txtIK_Limit_YL.TabIndex = 9;
            this.txtIK_Limit_YL.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // txtIK_Limit_XH
            //
            this.txtIK_Limit_XH.Location = new System.Drawing.Point(164, 59);
            this.txtIK_Limit_XH.Name = "txtIK_Limit_XH";
            this.txtIK_Limit_XH.Size = new System.Drawing.Size(42, 19);
            this.txtIK_Limit_XH.TabIndex = 7;
            this.txtIK_Limit_XH.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // txtIK_Limit_XL
            //
            this.txtIK_Limit_XL.Location = new System.Drawing.Point(116, 59);
            this.txtIK_Limit_XL.Name = "txtIK_Limit_XL";
            this.txtIK_Limit_XL.Size = new System.Drawing.Size(42, 19);
            this.txtIK_Limit_XL.TabIndex = 6;
            this.txtIK_Limit_XL.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // label36
            //
            this.label36.AutoSize = true;
            this.label36.Location = new System.Drawing.Point(2, 5);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(32, 12);
            this.label36.TabIndex = 0;
            this.label36.Text = "Link :";
            //
            // lstIKLink
            //
            this.lstIKLink.ContextMenuStrip = this.contextIKLink;
            this.lstIKLink.FormattingEnabled = true;
            this.lstIKLink.ItemHeight = 12;
            this.lstIKLink.Location = new System.Drawing.Point(1, 20);
            this.lstIKLink.Name = "lstIKLink";
            this.lstIKLink.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstIKLink.Size = new System.Drawing.Size(91, 112);
            this.lstIKLink.TabIndex = 2;
            //
            // contextIKLink
            //
            this.contextIKLink.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMenuItem_IKLink_Remove,
            this.toolStripMenuItem12,
            this.CMenuItem_IKLink_Up,
            this.CMenuItem_IKLink_Down,
            this.toolStripMenuItem15,
            this.CMenuItem_IKLink_SelectAll,
            this.toolStripMenuItem41,
            this.CMenuItem_IKLink_AddFromIndex});
            this.contextIKLink.Name = "contextIK_Bone";
            this.contextIKLink.Size = new System.Drawing.Size(226, 132);
            //
            // CMenuItem_IKLink_Remove
            //
            this.CMenuItem_IKLink_Remove.Name = "CMenuItem_IKLink_Remove";
            this.CMenuItem_IKLink_Remove.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.CMenuItem_IKLink_Remove.Size = new System.Drawing.Size(225, 22);
            this.CMenuItem_IKLink_Remove.Text = "削除(&R)";
            //
            // toolStripMenuItem12
            //
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.toolStripMenuItem12.Size = new System.Drawing.Size(222, 6);
            //
            // CMenuItem_IKLink_Up
            //
            this.CMenuItem_IKLink_Up.Name = "CMenuItem_IKLink_Up";
            this.CMenuItem_IKLink_Up.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.MButton)
                        | System.Windows.Forms.Keys.Space)
                        | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_IKLink_Up.Size = new System.Drawing.Size(225, 22);
            this.CMenuItem_IKLink_Up.Text = "上へ移動(&U)";
            //
            // CMenuItem_IKLink_Down
            //
            this.CMenuItem_IKLink_Down.Name = "CMenuItem_IKLink_Down";
            this.CMenuItem_IKLink_Down.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Back | System.Windows.Forms.Keys.Space)
                        | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_IKLink_Down.Size = new System.Drawing.Size(225, 22);
            this.CMenuItem_IKLink_Down.Text = "下へ移動(&D)";            //
            // toolStripMenuItem15
            //
            this.toolStripMenuItem15.Name = "toolStripMenuItem15";
            this.toolStripMenuItem15.Size = new System.Drawing.Size(222, 6);
            //
            // CMenuItem_IKLink_SelectAll
            //
            this.CMenuItem_IKLink_SelectAll.Name = "CMenuItem_IKLink_SelectAll";
            this.CMenuItem_IKLink_SelectAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_IKLink_SelectAll.Size = new System.Drawing.Size(225, 22);
            this.CMenuItem_IKLink_SelectAll.Text = "全て選択(&A)";
            //
            // toolStripMenuItem41
            //
            this.toolStripMenuItem41.Name = "toolStripMenuItem41";
            this.toolStripMenuItem41.Size = new System.Drawing.Size(222, 6);
            //
            // CMenuItem_IKLink_AddFromIndex
            //
            this.CMenuItem_IKLink_AddFromIndex.Name = "CMenuItem_IKLink_AddFromIndex";
            this.CMenuItem_IKLink_AddFromIndex.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_IKLink_AddFromIndex.Size = new System.Drawing.Size(225, 22);
            this.CMenuItem_IKLink_AddFromIndex.Text = "Indexコピーから追加(&V)";
            //
            // chkIK_Limit
            //
            this.chkIK_Limit.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkIK_Limit.AutoSize = true;
            this.chkIK_Limit.Location = new System.Drawing.Point(98, 31);
            this.chkIK_Limit.Name = "chkIK_Limit";
            this.chkIK_Limit.Size = new System.Drawing.Size(63, 22);
            this.chkIK_Limit.TabIndex = 3;
            this.chkIK_Limit.Text = "角度制限";
            this.chkIK_Limit.UseVisualStyleBackColor = true;
            //
            // txtIK_Target
            //
            this.txtIK_Target.Location = new System.Drawing.Point(54, 16);
            this.txtIK_Target.Name = "txtIK_Target";
            this.txtIK_Target.Size = new System.Drawing.Size(43, 19);
            this.txtIK_Target.TabIndex = 1;
            this.txtIK_Target.Text = "0";
            this.txtIK_Target.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // txtIK_LimitOnce
            //
            this.txtIK_LimitOnce.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtIK_LimitOnce.Location = new System.Drawing.Point(152, 40);
            this.txtIK_LimitOnce.Name = "txtIK_LimitOnce";
            this.txtIK_LimitOnce.Size = new System.Drawing.Size(57, 19);
            this.txtIK_LimitOnce.TabIndex = 6;
            this.txtIK_LimitOnce.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // label50
            //
            this.label50.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label50.AutoSize = true;
            this.label50.Location = new System.Drawing.Point(101, 43);
            this.label50.Name = "label50";
            this.label50.Size = new System.Drawing.Size(47, 12);
            this.label50.TabIndex = 5;
            this.label50.Text = "単位角 :";
            //
            // txtIK_Loop
            //
            this.txtIK_Loop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtIK_Loop.Location = new System.Drawing.Point(45, 40);
            this.txtIK_Loop.Name = "txtIK_Loop";
            this.txtIK_Loop.Size = new System.Drawing.Size(50, 19);
            this.txtIK_Loop.TabIndex = 4;
            this.txtIK_Loop.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // label49
            //
            this.label49.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label49.AutoSize = true;
            this.label49.Location = new System.Drawing.Point(7, 43);
            this.label49.Name = "label49";
            this.label49.Size = new System.Drawing.Size(35, 12);
            this.label49.TabIndex = 3;
            this.label49.Text = "Loop :";
            //
            // label35
            //
            this.label35.AutoSize = true;
            this.label35.Location = new System.Drawing.Point(10, 19);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(44, 12);
            this.label35.TabIndex = 0;
            this.label35.Text = "Target :";
            //
            // lblIK_Target
            //
            this.lblIK_Target.Location = new System.Drawing.Point(101, 19);
            this.lblIK_Target.Name = "lblIK_Target";
            this.lblIK_Target.Size = new System.Drawing.Size(104, 12);
            this.lblIK_Target.TabIndex = 2;
            this.lblIK_Target.Text = "-";
            //
            // grpBone_To
            //
            this.grpBone_To.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.grpBone_To.Controls.Add(this.btnBone_SetToFromParent);
            this.grpBone_To.Controls.Add(this.rdBone_ToOffset);
            this.grpBone_To.Controls.Add(this.rdBone_ToBone);
            this.grpBone_To.Controls.Add(this.txtBone_ToBone);
            this.grpBone_To.Controls.Add(this.txtBone_ToOffsetX);
            this.grpBone_To.Controls.Add(this.txtBone_ToOffsetZ);
            this.grpBone_To.Controls.Add(this.txtBone_ToOffsetY);
            this.grpBone_To.Controls.Add(this.lblBone_ToBone);
            this.grpBone_To.Location = new System.Drawing.Point(178, 95);
            this.grpBone_To.Name = "grpBone_To";
            this.grpBone_To.Size = new System.Drawing.Size(226, 69);
            this.grpBone_To.TabIndex = 23;
            this.grpBone_To.TabStop = false;
            this.grpBone_To.Text = "表示先(＞)";
            //
            // btnBone_SetToFromParent
            //
            this.btnBone_SetToFromParent.Location = new System.Drawing.Point(196, 18);
            this.btnBone_SetToFromParent.Name = "btnBone_SetToFromParent";
            this.btnBone_SetToFromParent.Size = new System.Drawing.Size(26, 19);
            this.btnBone_SetToFromParent.TabIndex = 3;
            this.btnBone_SetToFromParent.Text = "<<";
            this.btnBone_SetToFromParent.UseVisualStyleBackColor = true;
            //
            // rdBone_ToOffset
            //
            this.rdBone_ToOffset.AutoSize = true;
            this.rdBone_ToOffset.Location = new System.Drawing.Point(14, 43);
            this.rdBone_ToOffset.Name = "rdBone_ToOffset";
            this.rdBone_ToOffset.Size = new System.Drawing.Size(53, 16);
            this.rdBone_ToOffset.TabIndex = 4;
            this.rdBone_ToOffset.TabStop = true;
            this.rdBone_ToOffset.Text = "相対 :";
            this.rdBone_ToOffset.UseVisualStyleBackColor = true;
            //
            // rdBone_ToBone
            //
            this.rdBone_ToBone.AutoSize = true;
            this.rdBone_ToBone.Location = new System.Drawing.Point(14, 19);
            this.rdBone_ToBone.Name = "rdBone_ToBone";
            this.rdBone_ToBone.Size = new System.Drawing.Size(58, 16);
            this.rdBone_ToBone.TabIndex = 0;
            this.rdBone_ToBone.TabStop = true;
            this.rdBone_ToBone.Text = "ボーン :";
            this.rdBone_ToBone.UseVisualStyleBackColor = true;
            //
            // txtBone_ToBone
            //
            this.txtBone_ToBone.Location = new System.Drawing.Point(74, 18);
            this.txtBone_ToBone.Name = "txtBone_ToBone";
            this.txtBone_ToBone.Size = new System.Drawing.Size(42, 19);
            this.txtBone_ToBone.TabIndex = 1;
            this.txtBone_ToBone.Text = "0";
            this.txtBone_ToBone.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // txtBone_ToOffsetX
            //
            this.txtBone_ToOffsetX.Location = new System.Drawing.Point(74, 42);
            this.txtBone_ToOffsetX.Name = "txtBone_ToOffsetX";
            this.txtBone_ToOffsetX.Size = new System.Drawing.Size(42, 19);
            this.txtBone_ToOffsetX.TabIndex = 5;
            this.txtBone_ToOffsetX.Text = "0";
            this.txtBone_ToOffsetX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // txtBone_ToOffsetZ
            //
            this.txtBone_ToOffsetZ.Location = new System.Drawing.Point(170, 42);
            this.txtBone_ToOffsetZ.Name = "txtBone_ToOffsetZ";
            this.txtBone_ToOffsetZ.Size = new System.Drawing.Size(42, 19);
            this.txtBone_ToOffsetZ.TabIndex = 7;
            this.txtBone_ToOffsetZ.Text = "0";
            this.txtBone_ToOffsetZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // txtBone_ToOffsetY
            //
            this.txtBone_ToOffsetY.Location = new System.Drawing.Point(122, 42);
            this.txtBone_ToOffsetY.Name = "txtBone_ToOffsetY";
            this.txtBone_ToOffsetY.Size = new System.Drawing.Size(42, 19);
            this.txtBone_ToOffsetY.TabIndex = 6;
            this.txtBone_ToOffsetY.Text = "0";
            this.txtBone_ToOffsetY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // lblBone_ToBone
            //
            this.lblBone_ToBone.Location = new System.Drawing.Point(120, 21);
            this.lblBone_ToBone.Name = "lblBone_ToBone";
            this.lblBone_ToBone.Size = new System.Drawing.Size(70, 12);
            this.lblBone_ToBone.TabIndex = 2;
            this.lblBone_ToBone.Text = "-";
            //
            // chkBone_AppendRot
            //
            this.chkBone_AppendRot.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkBone_AppendRot.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkBone_AppendRot.AutoSize = true;
            this.chkBone_AppendRot.Location = new System.Drawing.Point(223, 176);
            this.chkBone_AppendRot.Name = "chkBone_AppendRot";
            this.chkBone_AppendRot.Size = new System.Drawing.Size(45, 22);
            this.chkBone_AppendRot.TabIndex = 25;
            this.chkBone_AppendRot.Text = "回転+";
            this.chkBone_AppendRot.UseVisualStyleBackColor = true;
            //
            // txtBone_Level
            //
            this.txtBone_Level.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBone_Level.Location = new System.Drawing.Point(518, 13);
            this.txtBone_Level.Name = "txtBone_Level";
            this.txtBone_Level.Size = new System.Drawing.Size(53, 19);
            this.txtBone_Level.TabIndex = 8;
            this.txtBone_Level.Text = "0";
            this.txtBone_Level.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // chkBone_AppendTrans
            //
            this.chkBone_AppendTrans.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkBone_AppendTrans.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkBone_AppendTrans.AutoSize = true;
            this.chkBone_AppendTrans.Location = new System.Drawing.Point(273, 176);
            this.chkBone_AppendTrans.Name = "chkBone_AppendTrans";
            this.chkBone_AppendTrans.Size = new System.Drawing.Size(45, 22);
            this.chkBone_AppendTrans.TabIndex = 26;
            this.chkBone_AppendTrans.Text = "移動+";
            this.chkBone_AppendTrans.UseVisualStyleBackColor = true;
            //
            // txtBone_LocalZ_Z
            //
            this.txtBone_LocalZ_Z.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBone_LocalZ_Z.Location = new System.Drawing.Point(362, 285);
            this.txtBone_LocalZ_Z.Name = "txtBone_LocalZ_Z";
            this.txtBone_LocalZ_Z.Size = new System.Drawing.Size(42, 19);
            this.txtBone_LocalZ_Z.TabIndex = 47;
            this.txtBone_LocalZ_Z.Text = "0";
            this.txtBone_LocalZ_Z.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // lblBone_AppendParentName
            //
            this.lblBone_AppendParentName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBone_AppendParentName.Location = new System.Drawing.Point(304, 208);
            this.lblBone_AppendParentName.Name = "lblBone_AppendParentName";
            this.lblBone_AppendParentName.Size = new System.Drawing.Size(99, 12);
            this.lblBone_AppendParentName.TabIndex = 32;
            this.lblBone_AppendParentName.Text = "-";
            //
            // chkBone_Flag_IK
            //
            this.chkBone_Flag_IK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkBone_Flag_IK.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkBone_Flag_IK.AutoSize = true;
            this.chkBone_Flag_IK.Location = new System.Drawing.Point(521, 40);
            this.chkBone_Flag_IK.Name = "chkBone_Flag_IK";
            this.chkBone_Flag_IK.Size = new System.Drawing.Size(25, 22);
            this.chkBone_Flag_IK.TabIndex = 13;
            this.chkBone_Flag_IK.Text = "IK";
            this.chkBone_Flag_IK.UseVisualStyleBackColor = true;
            //
            // btnBone_SetLocalTo
            //
            this.btnBone_SetLocalTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBone_SetLocalTo.Location = new System.Drawing.Point(217, 285);
            this.btnBone_SetLocalTo.Name = "btnBone_SetLocalTo";
            this.btnBone_SetLocalTo.Size = new System.Drawing.Size(24, 19);
            this.btnBone_SetLocalTo.TabIndex = 39;
            this.btnBone_SetLocalTo.Text = ">";
            this.btnBone_SetLocalTo.UseVisualStyleBackColor = true;
            //
            // btnBone_SetAxisTo
            //
            this.btnBone_SetAxisTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBone_SetAxisTo.Location = new System.Drawing.Point(381, 235);
            this.btnBone_SetAxisTo.Name = "btnBone_SetAxisTo";
            this.btnBone_SetAxisTo.Size = new System.Drawing.Size(24, 19);
            this.btnBone_SetAxisTo.TabIndex = 37;
            this.btnBone_SetAxisTo.Text = ">";
            this.btnBone_SetAxisTo.UseVisualStyleBackColor = true;
            //
            // txtBone_AxisZ
            //
            this.txtBone_AxisZ.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBone_AxisZ.Location = new System.Drawing.Point(335, 235);
            this.txtBone_AxisZ.Name = "txtBone_AxisZ";
            this.txtBone_AxisZ.Size = new System.Drawing.Size(40, 19);
            this.txtBone_AxisZ.TabIndex = 36;
            this.txtBone_AxisZ.Text = "0";
            this.txtBone_AxisZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // txtBone_LocalX_Z
            //
            this.txtBone_LocalX_Z.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBone_LocalX_Z.Location = new System.Drawing.Point(362, 264);
            this.txtBone_LocalX_Z.Name = "txtBone_LocalX_Z";
            this.txtBone_LocalX_Z.Size = new System.Drawing.Size(42, 19);
            this.txtBone_LocalX_Z.TabIndex = 43;
            this.txtBone_LocalX_Z.Text = "0";
            this.txtBone_LocalX_Z.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // txtBone_PosZ
            //
            this.txtBone_PosZ.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBone_PosZ.Location = new System.Drawing.Point(339, 42);
            this.txtBone_PosZ.Name = "txtBone_PosZ";
            this.txtBone_PosZ.Size = new System.Drawing.Size(54, 19);
            this.txtBone_PosZ.TabIndex = 19;
            this.txtBone_PosZ.Text = "0";
            this.txtBone_PosZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // txtBone_Parent
            //
            this.txtBone_Parent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBone_Parent.Location = new System.Drawing.Point(238, 70);
            this.txtBone_Parent.Name = "txtBone_Parent";
            this.txtBone_Parent.Size = new System.Drawing.Size(45, 19);
            this.txtBone_Parent.TabIndex = 21;
            this.txtBone_Parent.Text = "0";
            this.txtBone_Parent.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // txtBone_ExtKey
            //
            this.txtBone_ExtKey.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBone_ExtKey.Location = new System.Drawing.Point(542, 282);
            this.txtBone_ExtKey.Name = "txtBone_ExtKey";
            this.txtBone_ExtKey.Size = new System.Drawing.Size(61, 19);
            this.txtBone_ExtKey.TabIndex = 51;
            this.txtBone_ExtKey.Text = "0";
            this.txtBone_ExtKey.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // txtBone_AppendParent
            //
            this.txtBone_AppendParent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBone_AppendParent.Location = new System.Drawing.Point(256, 205);
            this.txtBone_AppendParent.Name = "txtBone_AppendParent";
            this.txtBone_AppendParent.Size = new System.Drawing.Size(43, 19);
            this.txtBone_AppendParent.TabIndex = 31;
            this.txtBone_AppendParent.Text = "0";
            this.txtBone_AppendParent.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // txtBone_AppendRatio
            //
            this.txtBone_AppendRatio.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBone_AppendRatio.Location = new System.Drawing.Point(372, 178);
            this.txtBone_AppendRatio.Name = "txtBone_AppendRatio";
            this.txtBone_AppendRatio.Size = new System.Drawing.Size(32, 19);
            this.txtBone_AppendRatio.TabIndex = 28;
            this.txtBone_AppendRatio.Text = "1";
            this.txtBone_AppendRatio.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // txtBone_AxisY
            //
            this.txtBone_AxisY.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBone_AxisY.Location = new System.Drawing.Point(290, 235);
            this.txtBone_AxisY.Name = "txtBone_AxisY";
            this.txtBone_AxisY.Size = new System.Drawing.Size(40, 19);
            this.txtBone_AxisY.TabIndex = 35;
            this.txtBone_AxisY.Text = "0";
            this.txtBone_AxisY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // txtBone_LocalZ_Y
            //
            this.txtBone_LocalZ_Y.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBone_LocalZ_Y.Location = new System.Drawing.Point(314, 285);
            this.txtBone_LocalZ_Y.Name = "txtBone_LocalZ_Y";
            this.txtBone_LocalZ_Y.Size = new System.Drawing.Size(42, 19);
            this.txtBone_LocalZ_Y.TabIndex = 46;
            this.txtBone_LocalZ_Y.Text = "0";
            this.txtBone_LocalZ_Y.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // txtBone_LocalX_Y
            //
            this.txtBone_LocalX_Y.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBone_LocalX_Y.Location = new System.Drawing.Point(314, 264);
            this.txtBone_LocalX_Y.Name = "txtBone_LocalX_Y";
            this.txtBone_LocalX_Y.Size = new System.Drawing.Size(42, 19);
            this.txtBone_LocalX_Y.TabIndex = 42;
            this.txtBone_LocalX_Y.Text = "0";
            this.txtBone_LocalX_Y.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // txtBone_PosY
            //
            this.txtBone_PosY.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBone_PosY.Location = new System.Drawing.Point(279, 42);
            this.txtBone_PosY.Name = "txtBone_PosY";
            this.txtBone_PosY.Size = new System.Drawing.Size(54, 19);
            this.txtBone_PosY.TabIndex = 18;
            this.txtBone_PosY.Text = "0";
            this.txtBone_PosY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // lblBone_LocalZ
            //
            this.lblBone_LocalZ.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBone_LocalZ.AutoSize = true;
            this.lblBone_LocalZ.Location = new System.Drawing.Point(245, 288);
            this.lblBone_LocalZ.Name = "lblBone_LocalZ";
            this.lblBone_LocalZ.Size = new System.Drawing.Size(18, 12);
            this.lblBone_LocalZ.TabIndex = 44;
            this.lblBone_LocalZ.Text = "Z :";
            //
            // lblBone_LocalX
            //
            this.lblBone_LocalX.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBone_LocalX.AutoSize = true;
            this.lblBone_LocalX.Location = new System.Drawing.Point(245, 267);
            this.lblBone_LocalX.Name = "lblBone_LocalX";
            this.lblBone_LocalX.Size = new System.Drawing.Size(18, 12);
            this.lblBone_LocalX.TabIndex = 40;
            this.lblBone_LocalX.Text = "X :";
            //
            // lblBone_AppendRatio
            //
            this.lblBone_AppendRatio.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBone_AppendRatio.AutoSize = true;
            this.lblBone_AppendRatio.Location = new System.Drawing.Point(324, 181);
        }
    }
}
