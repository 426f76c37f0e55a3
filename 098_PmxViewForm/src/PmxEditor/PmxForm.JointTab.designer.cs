using System.Windows.Forms;
using System.Drawing;

namespace PmxEditor
{
    partial class PmxForm : Form, PEPlugin.Pmx.IPXPmxConnector, PEPlugin.Pmd.IPEPmdConnector, PEPlugin.Form.IPEFormConnector
    {
        private void InitializeComponentPart7()
        {
            this.CMenuItem_Body_NameEdit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.R | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Body_NameEdit.Size = new System.Drawing.Size(268, 22);
            this.CMenuItem_Body_NameEdit.Text = "名称の一括編集(&R)";
            // 
            // toolStripMenuItem58
            // 
            this.toolStripMenuItem58.Name = "toolStripMenuItem58";
            this.toolStripMenuItem58.Size = new System.Drawing.Size(265, 6);
            // 
            // CMenuItem_Body_Save
            // 
            this.CMenuItem_Body_Save.Name = "CMenuItem_Body_Save";
            this.CMenuItem_Body_Save.Size = new System.Drawing.Size(268, 22);
            this.CMenuItem_Body_Save.Text = "CSVファイルへ保存(&S)";
            // 
            // CMenuItem_Body_Load
            // 
            this.CMenuItem_Body_Load.Name = "CMenuItem_Body_Load";
            this.CMenuItem_Body_Load.Size = new System.Drawing.Size(268, 22);
            this.CMenuItem_Body_Load.Text = "CSVファイルから追加／更新(&O)";
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(265, 6);
            // 
            // CMenuItem_Body_SaveClip
            // 
            this.CMenuItem_Body_SaveClip.Name = "CMenuItem_Body_SaveClip";
            this.CMenuItem_Body_SaveClip.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Body_SaveClip.Size = new System.Drawing.Size(268, 22);
            this.CMenuItem_Body_SaveClip.Text = "クリップボードへ複製(&C)";
            // 
            // CMenuItem_Body_LoadClip
            // 
            this.CMenuItem_Body_LoadClip.Name = "CMenuItem_Body_LoadClip";
            this.CMenuItem_Body_LoadClip.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Body_LoadClip.Size = new System.Drawing.Size(268, 22);
            this.CMenuItem_Body_LoadClip.Text = "クリップボードから追加／更新&V)";
            // lblBody_Count
            // 
            this.lblBody_Count.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
            this.lblBody_Count.Location = new System.Drawing.Point(120, 15);
            this.lblBody_Count.Name = "lblBody_Count";
            this.lblBody_Count.Size = new System.Drawing.Size(50, 12);
            this.lblBody_Count.TabIndex = 2;
            this.lblBody_Count.Text = "0";
            this.lblBody_Count.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtBody_Jump
            // 
            this.txtBody_Jump.Font = new System.Drawing.Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.txtBody_Jump.Location = new System.Drawing.Point(10, 8);
            this.txtBody_Jump.Name = "txtBody_Jump";
            this.txtBody_Jump.Size = new System.Drawing.Size(40, 19);
            this.txtBody_Jump.TabIndex = 0;
            this.txtBody_Jump.Text = "0";
            this.txtBody_Jump.TextAlign = HorizontalAlignment.Right;
            // 
            // tabPage10
            // 
            this.tabPage10.BackColor = SystemColors.Control;
            this.tabPage10.Controls.Add(this.txtJoint_Find);
            this.tabPage10.Controls.Add(this.btnJoint_Explain);
            this.tabPage10.Controls.Add(this.lblJoint_AxisDir);
            this.tabPage10.Controls.Add(this.btnJoint_InitLimit);
            this.tabPage10.Controls.Add(this.btnJoint_InitPara);
            this.tabPage10.Controls.Add(this.btnJoint_SetBonePos);
            this.tabPage10.Controls.Add(this.grpJoint_Limit);
            this.tabPage10.Controls.Add(this.grpJoint_Sp);
            this.tabPage10.Controls.Add(this.grpJoint_PosRot);
            this.tabPage10.Controls.Add(this.cmbJoint_AxisDir);
            this.tabPage10.Controls.Add(this.cmbJoint_Bone);
            this.tabPage10.Controls.Add(this.cmbJoint_Mode);
            this.tabPage10.Controls.Add(this.cmbJoint_BodyB);
            this.tabPage10.Controls.Add(this.cmbJoint_BodyA);
            this.tabPage10.Controls.Add(this.lblJoint_BodyB);
            this.tabPage10.Controls.Add(this.lblJoint_BodyA);
            this.tabPage10.Controls.Add(this.txtJoint_Name);
            this.tabPage10.Controls.Add(this.label64);
            this.tabPage10.Controls.Add(this.label120);
            this.tabPage10.Controls.Add(this.ledJoint);
            this.tabPage10.Controls.Add(this.jeJointName);
            this.tabPage10.Controls.Add(this.lstJoint);
            this.tabPage10.Controls.Add(this.lblJoint_Count);
            this.tabPage10.Controls.Add(this.txtJoint_Jump);
            this.tabPage10.Location = new System.Drawing.Point(4, 22);
            this.tabPage10.Name = "tabPage10";
            this.tabPage10.Size = new System.Drawing.Size(636, 316);
            this.tabPage10.TabIndex = 9;
            this.tabPage10.Text = "Joint";
            // 
            // txtJoint_Find
            // 
            this.txtJoint_Find.Location = new System.Drawing.Point(54, 8);
            this.txtJoint_Find.Name = "txtJoint_Find";
            this.txtJoint_Find.Size = new System.Drawing.Size(60, 19);
            this.txtJoint_Find.TabIndex = 1;
            // 
            // btnJoint_Explain
            // 
            this.btnJoint_Explain.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnJoint_Explain.FlatStyle = FlatStyle.Popup;
            this.btnJoint_Explain.Location = new System.Drawing.Point(539, 284);
            this.btnJoint_Explain.Name = "btnJoint_Explain";
            this.btnJoint_Explain.Size = new System.Drawing.Size(94, 23);
            this.btnJoint_Explain.TabIndex = 24;
            this.btnJoint_Explain.Text = "↓パラメータ説明";
            this.btnJoint_Explain.UseVisualStyleBackColor = true;
            // 
            // lblJoint_AxisDir
            // 
            this.lblJoint_AxisDir.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.lblJoint_AxisDir.AutoSize = true;
            this.lblJoint_AxisDir.Location = new System.Drawing.Point(508, 123);
            this.lblJoint_AxisDir.Name = "lblJoint_AxisDir";
            this.lblJoint_AxisDir.Size = new System.Drawing.Size(41, 12);
            this.lblJoint_AxisDir.TabIndex = 16;
            this.lblJoint_AxisDir.Text = "←軸向";
            // 
            // btnJoint_InitLimit
            // 
            this.btnJoint_InitLimit.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnJoint_InitLimit.Location = new System.Drawing.Point(526, 226);
            this.btnJoint_InitLimit.Name = "btnJoint_InitLimit";
            this.btnJoint_InitLimit.Size = new System.Drawing.Size(100, 23);
            this.btnJoint_InitLimit.TabIndex = 20;
            this.btnJoint_InitLimit.Text = "↑制限値初期化";
            this.btnJoint_InitLimit.UseVisualStyleBackColor = true;
            // 
            // btnJoint_InitPara
            // 
            this.btnJoint_InitPara.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnJoint_InitPara.Location = new System.Drawing.Point(510, 255);
            this.btnJoint_InitPara.Name = "btnJoint_InitPara";
            this.btnJoint_InitPara.Size = new System.Drawing.Size(107, 23);
            this.btnJoint_InitPara.TabIndex = 21;
            this.btnJoint_InitPara.Text = "パラメータ初期化";
            this.btnJoint_InitPara.UseVisualStyleBackColor = true;
            // 
            // btnJoint_SetBonePos
            // 
            this.btnJoint_SetBonePos.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnJoint_SetBonePos.Location = new System.Drawing.Point(508, 93);
            this.btnJoint_SetBonePos.Name = "btnJoint_SetBonePos";
            this.btnJoint_SetBonePos.Size = new System.Drawing.Size(109, 23);
            this.btnJoint_SetBonePos.TabIndex = 15;
            this.btnJoint_SetBonePos.Text = "←ボーン位置設定";
            this.btnJoint_SetBonePos.UseVisualStyleBackColor = true;
            // 
            // grpJoint_Limit
            // 
            this.grpJoint_Limit.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.grpJoint_Limit.Controls.Add(this.txtJoint_Limit_RotZ_H);
            this.grpJoint_Limit.Controls.Add(this.txtJoint_Limit_MovZ_H);
            this.grpJoint_Limit.Controls.Add(this.txtJoint_Limit_RotY_H);
            this.grpJoint_Limit.Controls.Add(this.txtJoint_Limit_MovY_H);
            this.grpJoint_Limit.Controls.Add(this.txtJoint_Limit_RotX_H);
            this.grpJoint_Limit.Controls.Add(this.txtJoint_Limit_MovX_H);
            this.grpJoint_Limit.Controls.Add(this.txtJoint_Limit_RotZ_L);
            this.grpJoint_Limit.Controls.Add(this.txtJoint_Limit_MovZ_L);
            this.grpJoint_Limit.Controls.Add(this.label143);
            this.grpJoint_Limit.Controls.Add(this.label133);
            this.grpJoint_Limit.Controls.Add(this.txtJoint_Limit_RotY_L);
            this.grpJoint_Limit.Controls.Add(this.txtJoint_Limit_MovY_L);
            this.grpJoint_Limit.Controls.Add(this.label142);
            this.grpJoint_Limit.Controls.Add(this.label126);
            this.grpJoint_Limit.Controls.Add(this.txtJoint_Limit_RotX_L);
            this.grpJoint_Limit.Controls.Add(this.label141);
            this.grpJoint_Limit.Controls.Add(this.txtJoint_Limit_MovX_L);
            this.grpJoint_Limit.Controls.Add(this.lblJoint_Limit_RotZ);
            this.grpJoint_Limit.Controls.Add(this.label134);
            this.grpJoint_Limit.Controls.Add(this.lblJoint_Limit_MovZ);
            this.grpJoint_Limit.Controls.Add(this.lblJoint_Limit_RotY);
            this.grpJoint_Limit.Controls.Add(this.lblJoint_Limit_Rot);
            this.grpJoint_Limit.Controls.Add(this.lblJoint_Limit_MovY);
            this.grpJoint_Limit.Controls.Add(this.lblJoint_Limit_RotX);
            this.grpJoint_Limit.Controls.Add(this.lblJoint_Limit_Mov);
            this.grpJoint_Limit.Controls.Add(this.lblJoint_Limit_MovX);
            this.grpJoint_Limit.Location = new System.Drawing.Point(186, 153);
            this.grpJoint_Limit.Name = "grpJoint_Limit";
            this.grpJoint_Limit.Size = new System.Drawing.Size(440, 67);
            this.grpJoint_Limit.TabIndex = 18;
            this.grpJoint_Limit.TabStop = false;
            this.grpJoint_Limit.Text = "制限／パラメータ";
            // 
            // txtJoint_Limit_RotZ_H
            // 
            this.txtJoint_Limit_RotZ_H.Location = new System.Drawing.Point(381, 40);
            this.txtJoint_Limit_RotZ_H.Name = "txtJoint_Limit_RotZ_H";
            this.txtJoint_Limit_RotZ_H.Size = new System.Drawing.Size(50, 19);
            this.txtJoint_Limit_RotZ_H.TabIndex = 25;
            this.txtJoint_Limit_RotZ_H.TextAlign = HorizontalAlignment.Right;
            // 
            // txtJoint_Limit_MovZ_H
            // 
            this.txtJoint_Limit_MovZ_H.Location = new System.Drawing.Point(381, 15);
            this.txtJoint_Limit_MovZ_H.Name = "txtJoint_Limit_MovZ_H";
            this.txtJoint_Limit_MovZ_H.Size = new System.Drawing.Size(50, 19);
            this.txtJoint_Limit_MovZ_H.TabIndex = 12;
            this.txtJoint_Limit_MovZ_H.TextAlign = HorizontalAlignment.Right;
            // 
            // txtJoint_Limit_RotY_H
            // 
            this.txtJoint_Limit_RotY_H.Location = new System.Drawing.Point(250, 40);
            this.txtJoint_Limit_RotY_H.Name = "txtJoint_Limit_RotY_H";
            this.txtJoint_Limit_RotY_H.Size = new System.Drawing.Size(50, 19);
            this.txtJoint_Limit_RotY_H.TabIndex = 21;
            this.txtJoint_Limit_RotY_H.TextAlign = HorizontalAlignment.Right;
            // 
            // txtJoint_Limit_MovY_H
            // 
            this.txtJoint_Limit_MovY_H.Location = new System.Drawing.Point(250, 15);
            this.txtJoint_Limit_MovY_H.Name = "txtJoint_Limit_MovY_H";
            this.txtJoint_Limit_MovY_H.Size = new System.Drawing.Size(50, 19);
            this.txtJoint_Limit_MovY_H.TabIndex = 8;
            this.txtJoint_Limit_MovY_H.TextAlign = HorizontalAlignment.Right;
            // 
            // txtJoint_Limit_RotX_H
            // 
            this.txtJoint_Limit_RotX_H.Location = new System.Drawing.Point(120, 40);
            this.txtJoint_Limit_RotX_H.Name = "txtJoint_Limit_RotX_H";
            this.txtJoint_Limit_RotX_H.Size = new System.Drawing.Size(50, 19);
            this.txtJoint_Limit_RotX_H.TabIndex = 17;
            this.txtJoint_Limit_RotX_H.TextAlign = HorizontalAlignment.Right;
            // 
            // txtJoint_Limit_MovX_H
            // 
            this.txtJoint_Limit_MovX_H.Location = new System.Drawing.Point(120, 15);
            this.txtJoint_Limit_MovX_H.Name = "txtJoint_Limit_MovX_H";
            this.txtJoint_Limit_MovX_H.Size = new System.Drawing.Size(50, 19);
            this.txtJoint_Limit_MovX_H.TabIndex = 4;
            this.txtJoint_Limit_MovX_H.TextAlign = HorizontalAlignment.Right;
            // 
            // txtJoint_Limit_RotZ_L
            // 
            this.txtJoint_Limit_RotZ_L.Location = new System.Drawing.Point(318, 40);
            this.txtJoint_Limit_RotZ_L.Name = "txtJoint_Limit_RotZ_L";
            this.txtJoint_Limit_RotZ_L.Size = new System.Drawing.Size(50, 19);
            this.txtJoint_Limit_RotZ_L.TabIndex = 23;
            this.txtJoint_Limit_RotZ_L.TextAlign = HorizontalAlignment.Right;
            // 
            // txtJoint_Limit_MovZ_L
            // 
            this.txtJoint_Limit_MovZ_L.Location = new System.Drawing.Point(318, 15);
            this.txtJoint_Limit_MovZ_L.Name = "txtJoint_Limit_MovZ_L";
            this.txtJoint_Limit_MovZ_L.Size = new System.Drawing.Size(50, 19);
            this.txtJoint_Limit_MovZ_L.TabIndex = 10;
            this.txtJoint_Limit_MovZ_L.TextAlign = HorizontalAlignment.Right;
            // 
            // label143
            // 
            this.label143.AutoSize = true;
            this.label143.Location = new System.Drawing.Point(370, 43);
            this.label143.Name = "label143";
            this.label143.Size = new System.Drawing.Size(11, 12);
            this.label143.TabIndex = 24;
            this.label143.Text = "-";
            // 
            // label133
            // 
            this.label133.AutoSize = true;
            this.label133.Location = new System.Drawing.Point(370, 18);
            this.label133.Name = "label133";
            this.label133.Size = new System.Drawing.Size(11, 12);
            this.label133.TabIndex = 11;
            this.label133.Text = "-";
            // 
            // txtJoint_Limit_RotY_L
            // 
            this.txtJoint_Limit_RotY_L.Location = new System.Drawing.Point(187, 40);
            this.txtJoint_Limit_RotY_L.Name = "txtJoint_Limit_RotY_L";
            this.txtJoint_Limit_RotY_L.Size = new System.Drawing.Size(50, 19);
            this.txtJoint_Limit_RotY_L.TabIndex = 19;
            this.txtJoint_Limit_RotY_L.TextAlign = HorizontalAlignment.Right;
            // 
            // txtJoint_Limit_MovY_L
            // 
            this.txtJoint_Limit_MovY_L.Location = new System.Drawing.Point(187, 15);
            this.txtJoint_Limit_MovY_L.Name = "txtJoint_Limit_MovY_L";
            this.txtJoint_Limit_MovY_L.Size = new System.Drawing.Size(50, 19);
            this.txtJoint_Limit_MovY_L.TabIndex = 6;
            this.txtJoint_Limit_MovY_L.TextAlign = HorizontalAlignment.Right;
            // 
            // label142
            // 
            this.label142.AutoSize = true;
            this.label142.Location = new System.Drawing.Point(239, 43);
            this.label142.Name = "label142";
            this.label142.Size = new System.Drawing.Size(11, 12);
            this.label142.TabIndex = 20;
            this.label142.Text = "-";
            // 
            // label126
            // 
            this.label126.AutoSize = true;
            this.label126.Location = new System.Drawing.Point(239, 18);
            this.label126.Name = "label126";
            this.label126.Size = new System.Drawing.Size(11, 12);
            this.label126.TabIndex = 7;
            this.label126.Text = "-";
            // 
            // txtJoint_Limit_RotX_L
            // 
            this.txtJoint_Limit_RotX_L.Location = new System.Drawing.Point(57, 40);
            this.txtJoint_Limit_RotX_L.Name = "txtJoint_Limit_RotX_L";
            this.txtJoint_Limit_RotX_L.Size = new System.Drawing.Size(50, 19);
            this.txtJoint_Limit_RotX_L.TabIndex = 15;
            this.txtJoint_Limit_RotX_L.TextAlign = HorizontalAlignment.Right;
            // 
            // label141
            // 
            this.label141.AutoSize = true;
            this.label141.Location = new System.Drawing.Point(109, 43);
            this.label141.Name = "label141";
            this.label141.Size = new System.Drawing.Size(11, 12);
            this.label141.TabIndex = 16;
            this.label141.Text = "-";
            // 
            // txtJoint_Limit_MovX_L
            // 
            this.txtJoint_Limit_MovX_L.Location = new System.Drawing.Point(57, 15);
            this.txtJoint_Limit_MovX_L.Name = "txtJoint_Limit_MovX_L";
            this.txtJoint_Limit_MovX_L.Size = new System.Drawing.Size(50, 19);
            this.txtJoint_Limit_MovX_L.TabIndex = 2;
            this.txtJoint_Limit_MovX_L.TextAlign = HorizontalAlignment.Right;
            // 
            // lblJoint_Limit_RotZ
            // 
            this.lblJoint_Limit_RotZ.AutoSize = true;
            this.lblJoint_Limit_RotZ.Location = new System.Drawing.Point(305, 43);
            this.lblJoint_Limit_RotZ.Name = "lblJoint_Limit_RotZ";
            this.lblJoint_Limit_RotZ.Size = new System.Drawing.Size(10, 12);
            this.lblJoint_Limit_RotZ.TabIndex = 22;
            this.lblJoint_Limit_RotZ.Text = "z";
            // 
            // label134
            // 
            this.label134.AutoSize = true;
            this.label134.Location = new System.Drawing.Point(109, 18);
            this.label134.Name = "label134";
            this.label134.Size = new System.Drawing.Size(11, 12);
            this.label134.TabIndex = 3;
            this.label134.Text = "-";
            // 
            // lblJoint_Limit_MovZ
            // 
            this.lblJoint_Limit_MovZ.AutoSize = true;
            this.lblJoint_Limit_MovZ.Location = new System.Drawing.Point(305, 18);
            this.lblJoint_Limit_MovZ.Name = "lblJoint_Limit_MovZ";
            this.lblJoint_Limit_MovZ.Size = new System.Drawing.Size(10, 12);
            this.lblJoint_Limit_MovZ.TabIndex = 9;
            this.lblJoint_Limit_MovZ.Text = "z";
            // 
            // lblJoint_Limit_RotY
            // 
            this.lblJoint_Limit_RotY.AutoSize = true;
            this.lblJoint_Limit_RotY.Location = new System.Drawing.Point(173, 43);
            this.lblJoint_Limit_RotY.Name = "lblJoint_Limit_RotY";
            this.lblJoint_Limit_RotY.Size = new System.Drawing.Size(11, 12);
            this.lblJoint_Limit_RotY.TabIndex = 18;
            this.lblJoint_Limit_RotY.Text = "y";
            // 
            // lblJoint_Limit_Rot
            // 
            this.lblJoint_Limit_Rot.AutoSize = true;
            this.lblJoint_Limit_Rot.Location = new System.Drawing.Point(7, 43);
            this.lblJoint_Limit_Rot.Name = "lblJoint_Limit_Rot";
            this.lblJoint_Limit_Rot.Size = new System.Drawing.Size(35, 12);
            this.lblJoint_Limit_Rot.TabIndex = 13;
            this.lblJoint_Limit_Rot.Text = "回転 :";
            // 
            // lblJoint_Limit_MovY
            // 
            this.lblJoint_Limit_MovY.AutoSize = true;
            this.lblJoint_Limit_MovY.Location = new System.Drawing.Point(173, 18);
            this.lblJoint_Limit_MovY.Name = "lblJoint_Limit_MovY";
            this.lblJoint_Limit_MovY.Size = new System.Drawing.Size(11, 12);
            this.lblJoint_Limit_MovY.TabIndex = 5;
            this.lblJoint_Limit_MovY.Text = "y";
            // 
            // lblJoint_Limit_RotX
            // 
            this.lblJoint_Limit_RotX.AutoSize = true;
            this.lblJoint_Limit_RotX.Location = new System.Drawing.Point(43, 43);
            this.lblJoint_Limit_RotX.Name = "lblJoint_Limit_RotX";
            this.lblJoint_Limit_RotX.Size = new System.Drawing.Size(11, 12);
            this.lblJoint_Limit_RotX.TabIndex = 14;
            this.lblJoint_Limit_RotX.Text = "x";
            // 
            // lblJoint_Limit_Mov
            // 
            this.lblJoint_Limit_Mov.AutoSize = true;
            this.lblJoint_Limit_Mov.Location = new System.Drawing.Point(7, 18);
            this.lblJoint_Limit_Mov.Name = "lblJoint_Limit_Mov";
            this.lblJoint_Limit_Mov.Size = new System.Drawing.Size(35, 12);
            this.lblJoint_Limit_Mov.TabIndex = 0;
            this.lblJoint_Limit_Mov.Text = "移動 :";
            // 
            // lblJoint_Limit_MovX
            // 
            this.lblJoint_Limit_MovX.AutoSize = true;
            this.lblJoint_Limit_MovX.Location = new System.Drawing.Point(43, 18);
            this.lblJoint_Limit_MovX.Name = "lblJoint_Limit_MovX";
            this.lblJoint_Limit_MovX.Size = new System.Drawing.Size(11, 12);
            this.lblJoint_Limit_MovX.TabIndex = 1;
            this.lblJoint_Limit_MovX.Text = "x";
            // 
            // grpJoint_Sp
            // 
            this.grpJoint_Sp.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.grpJoint_Sp.Controls.Add(this.txtJoint_Cf_RotZ);
            this.grpJoint_Sp.Controls.Add(this.txtJoint_Cf_MovZ);
            this.grpJoint_Sp.Controls.Add(this.txtJoint_Cf_RotX);
            this.grpJoint_Sp.Controls.Add(this.lblJoint_SpCf_RotZ);
            this.grpJoint_Sp.Controls.Add(this.txtJoint_Cf_MovX);
            this.grpJoint_Sp.Controls.Add(this.txtJoint_Cf_RotY);
            this.grpJoint_Sp.Controls.Add(this.lblJoint_SpCf_MovZ);
            this.grpJoint_Sp.Controls.Add(this.lblJoint_SpCf_RotY);
            this.grpJoint_Sp.Controls.Add(this.txtJoint_Cf_MovY);
            this.grpJoint_Sp.Controls.Add(this.lblJoint_SpCf_RotX);
            this.grpJoint_Sp.Controls.Add(this.lblJoint_SpCf_MovY);
            this.grpJoint_Sp.Controls.Add(this.lblJoint_SpCf_Rot);
            this.grpJoint_Sp.Controls.Add(this.lblJoint_SpCf_Mov);
            this.grpJoint_Sp.Controls.Add(this.lblJoint_SpCf_MovX);
            this.grpJoint_Sp.Location = new System.Drawing.Point(186, 229);
            this.grpJoint_Sp.Name = "grpJoint_Sp";
            this.grpJoint_Sp.Size = new System.Drawing.Size(318, 67);
            this.grpJoint_Sp.TabIndex = 19;
            this.grpJoint_Sp.TabStop = false;
            this.grpJoint_Sp.Text = "ばね";
            // 
            // txtJoint_Cf_RotZ
            // 
            this.txtJoint_Cf_RotZ.Location = new System.Drawing.Point(235, 40);
            this.txtJoint_Cf_RotZ.Name = "txtJoint_Cf_RotZ";
            this.txtJoint_Cf_RotZ.Size = new System.Drawing.Size(67, 19);
            this.txtJoint_Cf_RotZ.TabIndex = 13;
            this.txtJoint_Cf_RotZ.TextAlign = HorizontalAlignment.Right;
            // 
            // txtJoint_Cf_MovZ
            // 
            this.txtJoint_Cf_MovZ.Location = new System.Drawing.Point(235, 15);
            this.txtJoint_Cf_MovZ.Name = "txtJoint_Cf_MovZ";
            this.txtJoint_Cf_MovZ.Size = new System.Drawing.Size(67, 19);
            this.txtJoint_Cf_MovZ.TabIndex = 6;
            this.txtJoint_Cf_MovZ.TextAlign = HorizontalAlignment.Right;
            // 
            // txtJoint_Cf_RotX
            // 
            this.txtJoint_Cf_RotX.Location = new System.Drawing.Point(57, 40);
            this.txtJoint_Cf_RotX.Name = "txtJoint_Cf_RotX";
            this.txtJoint_Cf_RotX.Size = new System.Drawing.Size(67, 19);
            this.txtJoint_Cf_RotX.TabIndex = 9;
            this.txtJoint_Cf_RotX.TextAlign = HorizontalAlignment.Right;
            // 
            // lblJoint_SpCf_RotZ
            // 
            this.lblJoint_SpCf_RotZ.AutoSize = true;
            this.lblJoint_SpCf_RotZ.Location = new System.Drawing.Point(223, 43);
            this.lblJoint_SpCf_RotZ.Name = "lblJoint_SpCf_RotZ";
            this.lblJoint_SpCf_RotZ.Size = new System.Drawing.Size(10, 12);
            this.lblJoint_SpCf_RotZ.TabIndex = 12;
            this.lblJoint_SpCf_RotZ.Text = "z";
            // 
            // txtJoint_Cf_MovX
            // 
            this.txtJoint_Cf_MovX.Location = new System.Drawing.Point(57, 15);
            this.txtJoint_Cf_MovX.Name = "txtJoint_Cf_MovX";
            this.txtJoint_Cf_MovX.Size = new System.Drawing.Size(67, 19);
            this.txtJoint_Cf_MovX.TabIndex = 2;
            this.txtJoint_Cf_MovX.TextAlign = HorizontalAlignment.Right;
            // 
            // txtJoint_Cf_RotY
            // 
            this.txtJoint_Cf_RotY.Location = new System.Drawing.Point(147, 40);
            this.txtJoint_Cf_RotY.Name = "txtJoint_Cf_RotY";
            this.txtJoint_Cf_RotY.Size = new System.Drawing.Size(67, 19);
            this.txtJoint_Cf_RotY.TabIndex = 11;
            this.txtJoint_Cf_RotY.TextAlign = HorizontalAlignment.Right;
            // 
            // lblJoint_SpCf_MovZ
            // 
            this.lblJoint_SpCf_MovZ.AutoSize = true;
            this.lblJoint_SpCf_MovZ.Location = new System.Drawing.Point(223, 18);
            this.lblJoint_SpCf_MovZ.Name = "lblJoint_SpCf_MovZ";
            this.lblJoint_SpCf_MovZ.Size = new System.Drawing.Size(10, 12);
            this.lblJoint_SpCf_MovZ.TabIndex = 5;
            this.lblJoint_SpCf_MovZ.Text = "z";
            // 
            // lblJoint_SpCf_RotY
            // 
            this.lblJoint_SpCf_RotY.AutoSize = true;
            this.lblJoint_SpCf_RotY.Location = new System.Drawing.Point(134, 43);
            this.lblJoint_SpCf_RotY.Name = "lblJoint_SpCf_RotY";
            this.lblJoint_SpCf_RotY.Size = new System.Drawing.Size(11, 12);
            this.lblJoint_SpCf_RotY.TabIndex = 10;
            this.lblJoint_SpCf_RotY.Text = "y";
            // 
            // txtJoint_Cf_MovY
            // 
            this.txtJoint_Cf_MovY.Location = new System.Drawing.Point(147, 15);
            this.txtJoint_Cf_MovY.Name = "txtJoint_Cf_MovY";
            this.txtJoint_Cf_MovY.Size = new System.Drawing.Size(67, 19);
            this.txtJoint_Cf_MovY.TabIndex = 4;
            this.txtJoint_Cf_MovY.TextAlign = HorizontalAlignment.Right;
            // 
            // lblJoint_SpCf_RotX
            // 
            this.lblJoint_SpCf_RotX.AutoSize = true;
            this.lblJoint_SpCf_RotX.Location = new System.Drawing.Point(43, 43);
            this.lblJoint_SpCf_RotX.Name = "lblJoint_SpCf_RotX";
            this.lblJoint_SpCf_RotX.Size = new System.Drawing.Size(11, 12);
            this.lblJoint_SpCf_RotX.TabIndex = 8;
            this.lblJoint_SpCf_RotX.Text = "x";
            // 
            // lblJoint_SpCf_MovY
            // 
            this.lblJoint_SpCf_MovY.AutoSize = true;
            this.lblJoint_SpCf_MovY.Location = new System.Drawing.Point(134, 18);
            this.lblJoint_SpCf_MovY.Name = "lblJoint_SpCf_MovY";
            this.lblJoint_SpCf_MovY.Size = new System.Drawing.Size(11, 12);
            this.lblJoint_SpCf_MovY.TabIndex = 3;
            this.lblJoint_SpCf_MovY.Text = "y";
            // 
            // lblJoint_SpCf_Rot
            // 
            this.lblJoint_SpCf_Rot.AutoSize = true;
            this.lblJoint_SpCf_Rot.Location = new System.Drawing.Point(7, 43);
            this.lblJoint_SpCf_Rot.Name = "lblJoint_SpCf_Rot";
            this.lblJoint_SpCf_Rot.Size = new System.Drawing.Size(35, 12);
            this.lblJoint_SpCf_Rot.TabIndex = 7;
            this.lblJoint_SpCf_Rot.Text = "回転 :";
            // 
            // lblJoint_SpCf_Mov
            // 
            this.lblJoint_SpCf_Mov.AutoSize = true;
            this.lblJoint_SpCf_Mov.Location = new System.Drawing.Point(7, 18);
            this.lblJoint_SpCf_Mov.Name = "lblJoint_SpCf_Mov";
            this.lblJoint_SpCf_Mov.Size = new System.Drawing.Size(35, 12);
            this.lblJoint_SpCf_Mov.TabIndex = 0;
            this.lblJoint_SpCf_Mov.Text = "移動 :";
            // 
            // lblJoint_SpCf_MovX
            // 
            this.lblJoint_SpCf_MovX.AutoSize = true;
            this.lblJoint_SpCf_MovX.Location = new System.Drawing.Point(43, 18);
            this.lblJoint_SpCf_MovX.Name = "lblJoint_SpCf_MovX";
            this.lblJoint_SpCf_MovX.Size = new System.Drawing.Size(11, 12);
            this.lblJoint_SpCf_MovX.TabIndex = 1;
            this.lblJoint_SpCf_MovX.Text = "x";
            // 
            // grpJoint_PosRot
            // 
            this.grpJoint_PosRot.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.grpJoint_PosRot.Controls.Add(this.txtJoint_RotZ);
            this.grpJoint_PosRot.Controls.Add(this.txtJoint_PosZ);
            this.grpJoint_PosRot.Controls.Add(this.txtJoint_RotX);
            this.grpJoint_PosRot.Controls.Add(this.label122);
            this.grpJoint_PosRot.Controls.Add(this.txtJoint_PosX);
            this.grpJoint_PosRot.Controls.Add(this.txtJoint_RotY);
            this.grpJoint_PosRot.Controls.Add(this.label123);
            this.grpJoint_PosRot.Controls.Add(this.label124);
            this.grpJoint_PosRot.Controls.Add(this.txtJoint_PosY);
            this.grpJoint_PosRot.Controls.Add(this.label127);
            this.grpJoint_PosRot.Controls.Add(this.label129);
            this.grpJoint_PosRot.Controls.Add(this.lblJoint_Rotation);
            this.grpJoint_PosRot.Controls.Add(this.lblJoint_Position);
            this.grpJoint_PosRot.Controls.Add(this.label132);
            this.grpJoint_PosRot.Location = new System.Drawing.Point(186, 72);
            this.grpJoint_PosRot.Name = "grpJoint_PosRot";
            this.grpJoint_PosRot.Size = new System.Drawing.Size(316, 72);
            this.grpJoint_PosRot.TabIndex = 13;
            this.grpJoint_PosRot.TabStop = false;
            this.grpJoint_PosRot.Text = "位置／回転";
            // 
            // txtJoint_RotZ
            // 
            this.txtJoint_RotZ.Location = new System.Drawing.Point(235, 45);
            this.txtJoint_RotZ.Name = "txtJoint_RotZ";
            this.txtJoint_RotZ.Size = new System.Drawing.Size(67, 19);
            this.txtJoint_RotZ.TabIndex = 12;
            this.txtJoint_RotZ.TextAlign = HorizontalAlignment.Right;
            // 
            // txtJoint_PosZ
            // 
            this.txtJoint_PosZ.Location = new System.Drawing.Point(235, 19);
            this.txtJoint_PosZ.Name = "txtJoint_PosZ";
            this.txtJoint_PosZ.Size = new System.Drawing.Size(67, 19);
            this.txtJoint_PosZ.TabIndex = 5;
            this.txtJoint_PosZ.TextAlign = HorizontalAlignment.Right;
            // 
            // txtJoint_RotX
            // 
            this.txtJoint_RotX.Location = new System.Drawing.Point(57, 45);
            this.txtJoint_RotX.Name = "txtJoint_RotX";
            this.txtJoint_RotX.Size = new System.Drawing.Size(67, 19);
            this.txtJoint_RotX.TabIndex = 8;
            this.txtJoint_RotX.TextAlign = HorizontalAlignment.Right;
            // 
            // label122
            // 
            this.label122.AutoSize = true;
            this.label122.Location = new System.Drawing.Point(223, 48);
            this.label122.Name = "label122";
            this.label122.Size = new System.Drawing.Size(10, 12);
            this.label122.TabIndex = 11;
            this.label122.Text = "z";
            // 
            // txtJoint_PosX
            // 
            this.txtJoint_PosX.Location = new System.Drawing.Point(57, 19);
            this.txtJoint_PosX.Name = "txtJoint_PosX";
            this.txtJoint_PosX.Size = new System.Drawing.Size(67, 19);
            this.txtJoint_PosX.TabIndex = 1;
            this.txtJoint_PosX.TextAlign = HorizontalAlignment.Right;
            // 
            // txtJoint_RotY
            // 
            this.txtJoint_RotY.Location = new System.Drawing.Point(147, 45);
            this.txtJoint_RotY.Name = "txtJoint_RotY";
            this.txtJoint_RotY.Size = new System.Drawing.Size(67, 19);
            this.txtJoint_RotY.TabIndex = 10;
            this.txtJoint_RotY.TextAlign = HorizontalAlignment.Right;
            // 
            // label123
            // 
            this.label123.AutoSize = true;
            this.label123.Location = new System.Drawing.Point(223, 22);
            this.label123.Name = "label123";
            this.label123.Size = new System.Drawing.Size(10, 12);
            this.label123.TabIndex = 4;
            this.label123.Text = "z";
            // 
            // label124
            // 
            this.label124.AutoSize = true;
            this.label124.Location = new System.Drawing.Point(134, 48);
            this.label124.Name = "label124";
            this.label124.Size = new System.Drawing.Size(11, 12);
            this.label124.TabIndex = 9;
            this.label124.Text = "y";
            // 
            // txtJoint_PosY
            // 
            this.txtJoint_PosY.Location = new System.Drawing.Point(147, 19);
            this.txtJoint_PosY.Name = "txtJoint_PosY";
            this.txtJoint_PosY.Size = new System.Drawing.Size(67, 19);
            this.txtJoint_PosY.TabIndex = 3;
            this.txtJoint_PosY.TextAlign = HorizontalAlignment.Right;
            // 
            // label127
            // 
            this.label127.AutoSize = true;
            this.label127.Location = new System.Drawing.Point(43, 48);
            this.label127.Name = "label127";
            this.label127.Size = new System.Drawing.Size(11, 12);
            this.label127.TabIndex = 7;
            this.label127.Text = "x";
            // 
            // label129
            // 
            this.label129.AutoSize = true;
            this.label129.Location = new System.Drawing.Point(134, 22);
            this.label129.Name = "label129";
            this.label129.Size = new System.Drawing.Size(11, 12);
            this.label129.TabIndex = 2;
            this.label129.Text = "y";
            // 
            // lblJoint_Rotation
            // 
            this.lblJoint_Rotation.AutoSize = true;
            this.lblJoint_Rotation.Location = new System.Drawing.Point(7, 48);
            this.lblJoint_Rotation.Name = "lblJoint_Rotation";
            this.lblJoint_Rotation.Size = new System.Drawing.Size(35, 12);
            this.lblJoint_Rotation.TabIndex = 6;
            this.lblJoint_Rotation.Text = "回転 :";
            // 
            // lblJoint_Position
            // 
            this.lblJoint_Position.AutoSize = true;
            this.lblJoint_Position.Location = new System.Drawing.Point(7, 22);
            this.lblJoint_Position.Name = "lblJoint_Position";
            this.lblJoint_Position.Size = new System.Drawing.Size(35, 12);
            this.lblJoint_Position.TabIndex = 0;
            this.lblJoint_Position.Text = "位置 :";
            // 
            // label132
            // 
            this.label132.AutoSize = true;
            this.label132.Location = new System.Drawing.Point(43, 22);
            this.label132.Name = "label132";
            this.label132.Size = new System.Drawing.Size(11, 12);
            this.label132.TabIndex = 1;
            this.label132.Text = "x";
            // 
            // cmbJoint_AxisDir
            // 
            this.cmbJoint_AxisDir.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.cmbJoint_AxisDir.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbJoint_AxisDir.FormattingEnabled = true;
            this.cmbJoint_AxisDir.Items.AddRange(new object[] {
            "-",
            "X",
            "-X",
            "Y",
            "-Y",
            "Z",
            "-Z"});
            this.cmbJoint_AxisDir.Location = new System.Drawing.Point(551, 120);
            this.cmbJoint_AxisDir.Name = "cmbJoint_AxisDir";
            this.cmbJoint_AxisDir.Size = new System.Drawing.Size(75, 20);
            this.cmbJoint_AxisDir.TabIndex = 17;
            // 
            // cmbJoint_Bone
            // 
            this.cmbJoint_Bone.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.cmbJoint_Bone.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbJoint_Bone.DropDownWidth = 102;
            this.cmbJoint_Bone.FormattingEnabled = true;
            this.cmbJoint_Bone.Location = new System.Drawing.Point(528, 71);
            this.cmbJoint_Bone.Name = "cmbJoint_Bone";
            this.cmbJoint_Bone.Size = new System.Drawing.Size(102, 20);
            this.cmbJoint_Bone.TabIndex = 14;
            // 
            // cmbJoint_Mode
            // 
            this.cmbJoint_Mode.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.cmbJoint_Mode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbJoint_Mode.FormattingEnabled = true;
            this.cmbJoint_Mode.Items.AddRange(new object[] {
            "ﾊﾞﾈ付6DOF (標準)",
            "6DOF",
            "P2P (点結合)",
            "ConeTwist (錐回転)",
            "Slider (軸移動)",
            "Hinge (軸回転)"});
            this.cmbJoint_Mode.Location = new System.Drawing.Point(510, 14);
            this.cmbJoint_Mode.Name = "cmbJoint_Mode";
            this.cmbJoint_Mode.Size = new System.Drawing.Size(118, 20);
            this.cmbJoint_Mode.TabIndex = 8;
            // 
            // cmbJoint_BodyB
            // 
            this.cmbJoint_BodyB.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.cmbJoint_BodyB.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbJoint_BodyB.DropDownWidth = 122;
            this.cmbJoint_BodyB.FormattingEnabled = true;
            this.cmbJoint_BodyB.Location = new System.Drawing.Point(466, 44);
            this.cmbJoint_BodyB.Name = "cmbJoint_BodyB";
            this.cmbJoint_BodyB.Size = new System.Drawing.Size(122, 20);
            this.cmbJoint_BodyB.TabIndex = 12;
            // 
            // cmbJoint_BodyA
            // 
            this.cmbJoint_BodyA.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.cmbJoint_BodyA.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbJoint_BodyA.DropDownWidth = 122;
            this.cmbJoint_BodyA.FormattingEnabled = true;
            this.cmbJoint_BodyA.Location = new System.Drawing.Point(258, 44);
            this.cmbJoint_BodyA.Name = "cmbJoint_BodyA";
            this.cmbJoint_BodyA.Size = new System.Drawing.Size(122, 20);
            this.cmbJoint_BodyA.TabIndex = 10;
            // 
            // lblJoint_BodyB
            // 
            this.lblJoint_BodyB.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.lblJoint_BodyB.AutoSize = true;
            this.lblJoint_BodyB.Location = new System.Drawing.Point(393, 47);
            this.lblJoint_BodyB.Name = "lblJoint_BodyB";
            this.lblJoint_BodyB.Size = new System.Drawing.Size(67, 12);
            this.lblJoint_BodyB.TabIndex = 11;
            this.lblJoint_BodyB.Text = "接続剛体B :";
            // 
            // lblJoint_BodyA
            // 
            this.lblJoint_BodyA.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.lblJoint_BodyA.AutoSize = true;
            this.lblJoint_BodyA.Location = new System.Drawing.Point(185, 47);
            this.lblJoint_BodyA.Name = "lblJoint_BodyA";
            this.lblJoint_BodyA.Size = new System.Drawing.Size(67, 12);
            this.lblJoint_BodyA.TabIndex = 9;
            this.lblJoint_BodyA.Text = "接続剛体A :";
            // 
            // txtJoint_Name
            // 
            this.txtJoint_Name.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.txtJoint_Name.Location = new System.Drawing.Point(237, 14);
            this.txtJoint_Name.Name = "txtJoint_Name";
            this.txtJoint_Name.Size = new System.Drawing.Size(146, 19);
            this.txtJoint_Name.TabIndex = 5;
            // 
            // label64
            // 
            this.label64.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.label64.AutoSize = true;
            this.label64.Location = new System.Drawing.Point(443, 18);
            this.label64.Name = "label64";
            this.label64.Size = new System.Drawing.Size(61, 12);
            this.label64.TabIndex = 7;
            this.label64.Text = "Joint種類 :";
            // 
            // label120
            // 
            this.label120.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.label120.AutoSize = true;
            this.label120.Location = new System.Drawing.Point(184, 17);
            this.label120.Name = "label120";
            this.label120.Size = new System.Drawing.Size(49, 12);
            this.label120.TabIndex = 4;
            this.label120.Text = "Joint名 :";
            // 
            // ledJoint
            // 
            this.ledJoint.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.ledJoint.Location = new System.Drawing.Point(10, 292);
            this.ledJoint.Name = "ledJoint";
            this.ledJoint.Size = new System.Drawing.Size(160, 20);
            this.ledJoint.TabIndex = 3;
            // 
            // jeJointName
            // 
            this.jeJointName.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.jeJointName.Location = new System.Drawing.Point(389, 13);
            this.jeJointName.Name = "jeJointName";
            this.jeJointName.Size = new System.Drawing.Size(50, 20);
            this.jeJointName.TabIndex = 6;
            // 
            // lstJoint
            // 
            this.lstJoint.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.lstJoint.ContextMenuStrip = this.contextJoint;
            this.lstJoint.FormattingEnabled = true;
            this.lstJoint.ItemHeight = 12;
            this.lstJoint.Location = new System.Drawing.Point(10, 30);
            this.lstJoint.Name = "lstJoint";
            this.lstJoint.SelectionMode = SelectionMode.MultiExtended;
            this.lstJoint.Size = new System.Drawing.Size(160, 256);
            this.lstJoint.TabIndex = 2;
            // 
            // contextJoint
            // 
            this.contextJoint.Items.AddRange(new ToolStripItem[] {
            this.CMenuItem_Joint_Add,
            this.CMenuItem_Joint_AddTail,
            this.toolStripSeparator8,
            this.CMenuItem_Joint_Remove,
            this.toolStripSeparator9,
            this.CMenuItem_Joint_Up,
            this.CMenuItem_Joint_Down,
            this.toolStripMenuItem37,
            this.CMenuItem_Joint_SelectAll,
            this.toolStripMenuItem65,
            this.CMenuItem_Joint_SetNameFromBody,
            this.toolStripMenuItem79,
            this.CMenuItem_Joint_SelectView,
            this.CMenuItem_Joint_NameEdit,
            this.toolStripMenuItem60,
            this.CMenuItem_Joint_Save,
            this.CMenuItem_Joint_Load,
            this.toolStripSeparator10,
            this.CMenuItem_Joint_SaveClip,
            this.CMenuItem_Joint_LoadClip});
            this.contextJoint.Name = "contextBone2";
            this.contextJoint.Size = new System.Drawing.Size(274, 332);
            // 
            // CMenuItem_Joint_Add
            // 
            this.CMenuItem_Joint_Add.Name = "CMenuItem_Joint_Add";
            this.CMenuItem_Joint_Add.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.I | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Joint_Add.Size = new System.Drawing.Size(273, 22);
            this.CMenuItem_Joint_Add.Text = "この位置に追加(&I)";
            // 
            // CMenuItem_Joint_AddTail
            // 
            this.CMenuItem_Joint_AddTail.Name = "CMenuItem_Joint_AddTail";
            this.CMenuItem_Joint_AddTail.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.P | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Joint_AddTail.Size = new System.Drawing.Size(273, 22);
            this.CMenuItem_Joint_AddTail.Text = "最後尾に追加(&P)";
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(270, 6);
            // 
            // CMenuItem_Joint_Remove
            // 
            this.CMenuItem_Joint_Remove.Name = "CMenuItem_Joint_Remove";
            this.CMenuItem_Joint_Remove.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Delete));
            this.CMenuItem_Joint_Remove.Size = new System.Drawing.Size(273, 22);
            this.CMenuItem_Joint_Remove.Text = "削除(&R)";
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(270, 6);
            // 
            // CMenuItem_Joint_Up
            // 
            this.CMenuItem_Joint_Up.Name = "CMenuItem_Joint_Up";
            this.CMenuItem_Joint_Up.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.MButton) 
            | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Joint_Up.Size = new System.Drawing.Size(273, 22);
            this.CMenuItem_Joint_Up.Text = "上へ移動(&U)";
            // 
            // CMenuItem_Joint_Down
            // 
            this.CMenuItem_Joint_Down.Name = "CMenuItem_Joint_Down";
            this.CMenuItem_Joint_Down.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.Back | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.Control))));
            this.CMenuItem_Joint_Down.Size = new System.Drawing.Size(273, 22);
            this.CMenuItem_Joint_Down.Text = "下へ移動(&D)";
            // 
            // toolStripMenuItem37
            // 
            this.toolStripMenuItem37.Name = "toolStripMenuItem37";
            this.toolStripMenuItem37.Size = new System.Drawing.Size(270, 6);
            // 
            // CMenuItem_Joint_SelectAll
            // 
            this.CMenuItem_Joint_SelectAll.Name = "CMenuItem_Joint_SelectAll";
            this.CMenuItem_Joint_SelectAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Joint_SelectAll.Size = new System.Drawing.Size(273, 22);
            this.CMenuItem_Joint_SelectAll.Text = "全て選択(&A)";
            // 
            // toolStripMenuItem65
            // 
            this.toolStripMenuItem65.Name = "toolStripMenuItem65";
            this.toolStripMenuItem65.Size = new System.Drawing.Size(270, 6);
            // 
            // CMenuItem_Joint_SetNameFromBody
            // 
            this.CMenuItem_Joint_SetNameFromBody.Name = "CMenuItem_Joint_SetNameFromBody";
            this.CMenuItem_Joint_SetNameFromBody.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.B | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Joint_SetNameFromBody.Size = new System.Drawing.Size(273, 22);
            this.CMenuItem_Joint_SetNameFromBody.Text = "Joint名を接続剛体Bから設定(&B)";
            // 
            // toolStripMenuItem79
            // 
            this.toolStripMenuItem79.Name = "toolStripMenuItem79";
            this.toolStripMenuItem79.Size = new System.Drawing.Size(270, 6);
            // 
            // CMenuItem_Joint_SelectView
            // 
            this.CMenuItem_Joint_SelectView.Name = "CMenuItem_Joint_SelectView";
            this.CMenuItem_Joint_SelectView.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.W | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Joint_SelectView.Size = new System.Drawing.Size(273, 22);
            this.CMenuItem_Joint_SelectView.Text = "Viewで絞込み表示(&W)";
            // 
            // CMenuItem_Joint_NameEdit
            // 
            this.CMenuItem_Joint_NameEdit.Name = "CMenuItem_Joint_NameEdit";
            this.CMenuItem_Joint_NameEdit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.R | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Joint_NameEdit.Size = new System.Drawing.Size(273, 22);
            this.CMenuItem_Joint_NameEdit.Text = "名称の一括編集(&R)";
            // 
            // toolStripMenuItem60
            // 
            this.toolStripMenuItem60.Name = "toolStripMenuItem60";
            this.toolStripMenuItem60.Size = new System.Drawing.Size(270, 6);
            // 
            // CMenuItem_Joint_Save
            // 
            this.CMenuItem_Joint_Save.Name = "CMenuItem_Joint_Save";
            this.CMenuItem_Joint_Save.Size = new System.Drawing.Size(273, 22);
            this.CMenuItem_Joint_Save.Text = "CSVファイルへ保存(&S)";
            // 
            // CMenuItem_Joint_Load
            // 
            this.CMenuItem_Joint_Load.Name = "CMenuItem_Joint_Load";
            this.CMenuItem_Joint_Load.Size = new System.Drawing.Size(273, 22);
            this.CMenuItem_Joint_Load.Text = "CSVファイルから追加／更新(&O)";
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(270, 6);
            // 
            // CMenuItem_Joint_SaveClip
            // 
            this.CMenuItem_Joint_SaveClip.Name = "CMenuItem_Joint_SaveClip";
            this.CMenuItem_Joint_SaveClip.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Joint_SaveClip.Size = new System.Drawing.Size(273, 22);
            this.CMenuItem_Joint_SaveClip.Text = "クリップボードへ複製(&C)";
            // 
            // CMenuItem_Joint_LoadClip
            // 
            this.CMenuItem_Joint_LoadClip.Name = "CMenuItem_Joint_LoadClip";
            this.CMenuItem_Joint_LoadClip.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Joint_LoadClip.Size = new System.Drawing.Size(273, 22);
            this.CMenuItem_Joint_LoadClip.Text = "クリップボードから追加／更新(&V)";
            // lblJoint_Count
            // 
            this.lblJoint_Count.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.lblJoint_Count.Location = new System.Drawing.Point(120, 15);
            this.lblJoint_Count.Name = "lblJoint_Count";
            this.lblJoint_Count.Size = new System.Drawing.Size(50, 12);
            this.lblJoint_Count.TabIndex = 2;
            this.lblJoint_Count.Text = "0";
            this.lblJoint_Count.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtJoint_Jump
            // 
            this.txtJoint_Jump.Font = new System.Drawing.Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.txtJoint_Jump.Location = new System.Drawing.Point(10, 8);
            this.txtJoint_Jump.Name = "txtJoint_Jump";
            this.txtJoint_Jump.Size = new System.Drawing.Size(40, 19);
            this.txtJoint_Jump.TabIndex = 0;
            this.txtJoint_Jump.Text = "0";
            this.txtJoint_Jump.TextAlign = HorizontalAlignment.Right;
            // 
            // tabPage11
            // 
            this.tabPage11.BackColor = SystemColors.Control;
            this.tabPage11.Controls.Add(this.txtSoftBody_Find);
            this.tabPage11.Controls.Add(this.chkSoftBody_MaterialSelector);
            this.tabPage11.Controls.Add(this.btnSoftBody_ShowConfigPanel);
            this.tabPage11.Controls.Add(this.groupBox8);
            this.tabPage11.Controls.Add(this.groupBox7);
            this.tabPage11.Controls.Add(this.label8);
            this.tabPage11.Controls.Add(this.txtSoftBody_Margin);
            this.tabPage11.Controls.Add(this.label6);
            this.tabPage11.Controls.Add(this.groupBox6);
            this.tabPage11.Controls.Add(this.cmbSoftBody_Shape);
            this.tabPage11.Controls.Add(this.cmbSoftBody_Preset);
            this.tabPage11.Controls.Add(this.cmbSoftBody_Material);
            this.tabPage11.Controls.Add(this.cmbSoftBody_Group);
            this.tabPage11.Controls.Add(this.label75);
            this.tabPage11.Controls.Add(this.label27);
            this.tabPage11.Controls.Add(this.lblSoftBody_Preset);
            this.tabPage11.Controls.Add(this.txtSoftBody_Mass);
            this.tabPage11.Controls.Add(this.lblSoftBody_Material);
            this.tabPage11.Controls.Add(this.txtSoftBody_Name);
            this.tabPage11.Controls.Add(this.label80);
            this.tabPage11.Controls.Add(this.ledSoftBody);
            this.tabPage11.Controls.Add(this.jeSoftBodyName);
            this.tabPage11.Controls.Add(this.lstSoftBody);
            this.tabPage11.Controls.Add(this.lblSoftBody_Count);
            this.tabPage11.Controls.Add(this.txtSoftBody_Jump);
            this.tabPage11.Location = new System.Drawing.Point(4, 22);
            this.tabPage11.Name = "tabPage11";
            this.tabPage11.Size = new System.Drawing.Size(636, 316);
            this.tabPage11.TabIndex = 10;
            this.tabPage11.Text = "SoftBody";
            // 
            // txtSoftBody_Find
            // 
            this.txtSoftBody_Find.Location = new System.Drawing.Point(54, 8);
            this.txtSoftBody_Find.Name = "txtSoftBody_Find";
            this.txtSoftBody_Find.Size = new System.Drawing.Size(60, 19);
            this.txtSoftBody_Find.TabIndex = 1;
            // 
            // chkSoftBody_MaterialSelector
            // 
            this.chkSoftBody_MaterialSelector.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.chkSoftBody_MaterialSelector.AutoSize = true;
            this.chkSoftBody_MaterialSelector.Location = new System.Drawing.Point(469, 45);
            this.chkSoftBody_MaterialSelector.Name = "chkSoftBody_MaterialSelector";
            this.chkSoftBody_MaterialSelector.Size = new System.Drawing.Size(107, 16);
            this.chkSoftBody_MaterialSelector.TabIndex = 11;
            this.chkSoftBody_MaterialSelector.Text = "材質表示絞込み";
            this.chkSoftBody_MaterialSelector.UseVisualStyleBackColor = true;
            // 
            // btnSoftBody_ShowConfigPanel
            // 
            this.btnSoftBody_ShowConfigPanel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnSoftBody_ShowConfigPanel.FlatStyle = FlatStyle.Popup;
            this.btnSoftBody_ShowConfigPanel.Location = new System.Drawing.Point(558, 273);
            this.btnSoftBody_ShowConfigPanel.Name = "btnSoftBody_ShowConfigPanel";
            this.btnSoftBody_ShowConfigPanel.Size = new System.Drawing.Size(75, 23);
            this.btnSoftBody_ShowConfigPanel.TabIndex = 23;
            this.btnSoftBody_ShowConfigPanel.Text = "↓詳細設定";
            this.btnSoftBody_ShowConfigPanel.UseVisualStyleBackColor = true;
            // 
            // groupBox8
            // 
            this.groupBox8.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.groupBox8.Controls.Add(this.btnSoftBody_InitPinVertex);
            this.groupBox8.Controls.Add(this.btnSoftBody_SelectPinVertex);
            this.groupBox8.Controls.Add(this.txtSoftBody_PinVertex);
            this.groupBox8.Controls.Add(this.btnSoftBody_AddSelectedPinVertex);
            this.groupBox8.Location = new System.Drawing.Point(336, 176);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(292, 80);
            this.groupBox8.TabIndex = 20;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Pin(固定)頂点 - (Enter確定)";
            // 
            // btnSoftBody_InitPinVertex
            // 
            this.btnSoftBody_InitPinVertex.Location = new System.Drawing.Point(177, 47);
            this.btnSoftBody_InitPinVertex.Name = "btnSoftBody_InitPinVertex";
            this.btnSoftBody_InitPinVertex.Size = new System.Drawing.Size(60, 23);
            this.btnSoftBody_InitPinVertex.TabIndex = 2;
            this.btnSoftBody_InitPinVertex.Text = "*初期化";
            this.btnSoftBody_InitPinVertex.UseVisualStyleBackColor = true;
            // 
            // btnSoftBody_SelectPinVertex
            // 
            this.btnSoftBody_SelectPinVertex.Location = new System.Drawing.Point(244, 47);
            this.btnSoftBody_SelectPinVertex.Name = "btnSoftBody_SelectPinVertex";
            this.btnSoftBody_SelectPinVertex.Size = new System.Drawing.Size(42, 23);
            this.btnSoftBody_SelectPinVertex.TabIndex = 3;
            this.btnSoftBody_SelectPinVertex.Text = "選択";
            this.btnSoftBody_SelectPinVertex.UseVisualStyleBackColor = true;
            // 
            // txtSoftBody_PinVertex
            // 
            this.txtSoftBody_PinVertex.Location = new System.Drawing.Point(10, 20);
            this.txtSoftBody_PinVertex.Multiline = true;
            this.txtSoftBody_PinVertex.Name = "txtSoftBody_PinVertex";
            this.txtSoftBody_PinVertex.ScrollBars = ScrollBars.Vertical;
            this.txtSoftBody_PinVertex.Size = new System.Drawing.Size(161, 50);
            this.txtSoftBody_PinVertex.TabIndex = 0;
            // 
            // btnSoftBody_AddSelectedPinVertex
            // 
            this.btnSoftBody_AddSelectedPinVertex.Location = new System.Drawing.Point(177, 18);
            this.btnSoftBody_AddSelectedPinVertex.Name = "btnSoftBody_AddSelectedPinVertex";
            this.btnSoftBody_AddSelectedPinVertex.Size = new System.Drawing.Size(108, 23);
            this.btnSoftBody_AddSelectedPinVertex.TabIndex = 1;
            this.btnSoftBody_AddSelectedPinVertex.Text = "+選択頂点追加";
            this.btnSoftBody_AddSelectedPinVertex.UseVisualStyleBackColor = true;
            // 
            // groupBox7
            // 
            this.groupBox7.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.groupBox7.Controls.Add(this.chkSoftBody_AnchorBodyNear);
            this.groupBox7.Controls.Add(this.btnSoftBody_SetSelectedVertex);
            this.groupBox7.Controls.Add(this.lstSoftBody_AnchorBody);
            this.groupBox7.Controls.Add(this.cmbSoftBody_AnchorBody);
            this.groupBox7.Controls.Add(this.btnSoftBody_UpdateAnchorBody);
            this.groupBox7.Controls.Add(this.btnSoftBody_AddAnchorBody);
            this.groupBox7.Controls.Add(this.label37);
            this.groupBox7.Controls.Add(this.txtSoftBody_AnchorBody_Vertex);
            this.groupBox7.Controls.Add(this.label38);
            this.groupBox7.Location = new System.Drawing.Point(336, 69);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(292, 101);
            this.groupBox7.TabIndex = 18;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "アンカー剛体";
            // 
            // chkSoftBody_AnchorBodyNear
            // 
            this.chkSoftBody_AnchorBodyNear.AutoSize = true;
            this.chkSoftBody_AnchorBodyNear.Location = new System.Drawing.Point(164, 76);
            this.chkSoftBody_AnchorBodyNear.Name = "chkSoftBody_AnchorBodyNear";
            this.chkSoftBody_AnchorBodyNear.Size = new System.Drawing.Size(48, 16);
            this.chkSoftBody_AnchorBodyNear.TabIndex = 7;
            this.chkSoftBody_AnchorBodyNear.Text = "Near";
            this.chkSoftBody_AnchorBodyNear.UseVisualStyleBackColor = true;
            // 
            // btnSoftBody_SetSelectedVertex
            // 
            this.btnSoftBody_SetSelectedVertex.Location = new System.Drawing.Point(211, 72);
            this.btnSoftBody_SetSelectedVertex.Name = "btnSoftBody_SetSelectedVertex";
            this.btnSoftBody_SetSelectedVertex.Size = new System.Drawing.Size(75, 23);
            this.btnSoftBody_SetSelectedVertex.TabIndex = 8;
            this.btnSoftBody_SetSelectedVertex.Text = "選択頂点↑";
            this.btnSoftBody_SetSelectedVertex.UseVisualStyleBackColor = true;
            // 
            // lstSoftBody_AnchorBody
            // 
            this.lstSoftBody_AnchorBody.ContextMenuStrip = this.contextSoftBodyAnchor;
            this.lstSoftBody_AnchorBody.FormattingEnabled = true;
            this.lstSoftBody_AnchorBody.ItemHeight = 12;
            this.lstSoftBody_AnchorBody.Location = new System.Drawing.Point(11, 18);
            this.lstSoftBody_AnchorBody.Name = "lstSoftBody_AnchorBody";
            this.lstSoftBody_AnchorBody.SelectionMode = SelectionMode.MultiExtended;
            this.lstSoftBody_AnchorBody.Size = new System.Drawing.Size(101, 76);
            this.lstSoftBody_AnchorBody.TabIndex = 0;
            // 
            // contextSoftBodyAnchor
            // 
            this.contextSoftBodyAnchor.Items.AddRange(new ToolStripItem[] {
            this.CMenuItem_SoftBodyAnchor_Remove,
            this.toolStripSeparator20,
            this.CMenuItem_SoftBodyAnchor_Up,
            this.CMenuItem_SoftBodyAnchor_Down,
            this.toolStripSeparator21,
            this.CMenuItem_SoftBodyAnchor_SelectAll});
            this.contextSoftBodyAnchor.Name = "contextIK_Bone";
            this.contextSoftBodyAnchor.Size = new System.Drawing.Size(201, 104);
            // 
            // CMenuItem_SoftBodyAnchor_Remove
            // 
            this.CMenuItem_SoftBodyAnchor_Remove.Name = "CMenuItem_SoftBodyAnchor_Remove";
            this.CMenuItem_SoftBodyAnchor_Remove.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Delete));
            this.CMenuItem_SoftBodyAnchor_Remove.Size = new System.Drawing.Size(200, 22);
            this.CMenuItem_SoftBodyAnchor_Remove.Text = "削除(&R)";
            // 
            // toolStripSeparator20
            // 
            this.toolStripSeparator20.Name = "toolStripSeparator20";
            this.toolStripSeparator20.Size = new System.Drawing.Size(197, 6);
            // 
            // CMenuItem_SoftBodyAnchor_Up
            // 
            this.CMenuItem_SoftBodyAnchor_Up.Name = "CMenuItem_SoftBodyAnchor_Up";
            this.CMenuItem_SoftBodyAnchor_Up.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.MButton) 
            | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_SoftBodyAnchor_Up.Size = new System.Drawing.Size(200, 22);
            this.CMenuItem_SoftBodyAnchor_Up.Text = "上へ移動(&U)";
            // 
            // CMenuItem_SoftBodyAnchor_Down
            // 
            this.CMenuItem_SoftBodyAnchor_Down.Name = "CMenuItem_SoftBodyAnchor_Down";
            this.CMenuItem_SoftBodyAnchor_Down.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.Back | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.Control))));
            this.CMenuItem_SoftBodyAnchor_Down.Size = new System.Drawing.Size(200, 22);
            this.CMenuItem_SoftBodyAnchor_Down.Text = "下へ移動(&D)";
            // 
            // toolStripSeparator21
            // 
            this.toolStripSeparator21.Name = "toolStripSeparator21";
            this.toolStripSeparator21.Size = new System.Drawing.Size(197, 6);
            // 
            // CMenuItem_SoftBodyAnchor_SelectAll
            // 
            this.CMenuItem_SoftBodyAnchor_SelectAll.Name = "CMenuItem_SoftBodyAnchor_SelectAll";
            this.CMenuItem_SoftBodyAnchor_SelectAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_SoftBodyAnchor_SelectAll.Size = new System.Drawing.Size(200, 22);
            this.CMenuItem_SoftBodyAnchor_SelectAll.Text = "全て選択(&A)";
            // cmbSoftBody_AnchorBody
            // 
            this.cmbSoftBody_AnchorBody.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbSoftBody_AnchorBody.DropDownWidth = 122;
            this.cmbSoftBody_AnchorBody.FormattingEnabled = true;
            this.cmbSoftBody_AnchorBody.Items.AddRange(new object[] {
            ""});
            this.cmbSoftBody_AnchorBody.Location = new System.Drawing.Point(163, 21);
            this.cmbSoftBody_AnchorBody.Name = "cmbSoftBody_AnchorBody";
            this.cmbSoftBody_AnchorBody.Size = new System.Drawing.Size(122, 20);
            this.cmbSoftBody_AnchorBody.TabIndex = 2;
            // 
            // btnSoftBody_UpdateAnchorBody
            // 
            this.btnSoftBody_UpdateAnchorBody.Location = new System.Drawing.Point(115, 73);
            this.btnSoftBody_UpdateAnchorBody.Name = "btnSoftBody_UpdateAnchorBody";
            this.btnSoftBody_UpdateAnchorBody.Size = new System.Drawing.Size(43, 23);
            this.btnSoftBody_UpdateAnchorBody.TabIndex = 6;
            this.btnSoftBody_UpdateAnchorBody.Text = "*更新";
            this.btnSoftBody_UpdateAnchorBody.UseVisualStyleBackColor = true;
            // 
            // btnSoftBody_AddAnchorBody
            // 
            this.btnSoftBody_AddAnchorBody.Location = new System.Drawing.Point(115, 46);
            this.btnSoftBody_AddAnchorBody.Name = "btnSoftBody_AddAnchorBody";
            this.btnSoftBody_AddAnchorBody.Size = new System.Drawing.Size(43, 23);
            this.btnSoftBody_AddAnchorBody.TabIndex = 3;
            this.btnSoftBody_AddAnchorBody.Text = "+追加";
            this.btnSoftBody_AddAnchorBody.UseVisualStyleBackColor = true;
            // 
            // label37
            // 
            this.label37.AutoSize = true;
            this.label37.Location = new System.Drawing.Point(123, 24);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(35, 12);
            this.label37.TabIndex = 1;
            this.label37.Text = "剛体 :";
            // 
            // txtSoftBody_AnchorBody_Vertex
            // 
            this.txtSoftBody_AnchorBody_Vertex.Location = new System.Drawing.Point(205, 48);
            this.txtSoftBody_AnchorBody_Vertex.Name = "txtSoftBody_AnchorBody_Vertex";
            this.txtSoftBody_AnchorBody_Vertex.Size = new System.Drawing.Size(80, 19);
            this.txtSoftBody_AnchorBody_Vertex.TabIndex = 5;
            this.txtSoftBody_AnchorBody_Vertex.TextAlign = HorizontalAlignment.Right;
            // 
            // label38
            // 
            this.label38.AutoSize = true;
            this.label38.Location = new System.Drawing.Point(164, 51);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(35, 12);
            this.label38.TabIndex = 4;
            this.label38.Text = "頂点 :";
            // 
            // label8
            // 
            this.label8.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(183, 120);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(73, 12);
            this.label8.TabIndex = 14;
            this.label8.Text = "衝突マージン :";
            // 
            // txtSoftBody_Margin
            // 
            this.txtSoftBody_Margin.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.txtSoftBody_Margin.Location = new System.Drawing.Point(262, 117);
            this.txtSoftBody_Margin.Name = "txtSoftBody_Margin";
            this.txtSoftBody_Margin.Size = new System.Drawing.Size(61, 19);
            this.txtSoftBody_Margin.TabIndex = 15;
            this.txtSoftBody_Margin.TextAlign = HorizontalAlignment.Right;
            // 
            // label6
            // 
            this.label6.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(209, 90);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(47, 12);
            this.label6.TabIndex = 12;
            this.label6.Text = "総質量 :";
            // 
            // groupBox6
            // 
            this.groupBox6.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.groupBox6.Controls.Add(this.lblSoftBodyG16);
            this.groupBox6.Controls.Add(this.lblSoftBodyG8);
        }
    }
}
