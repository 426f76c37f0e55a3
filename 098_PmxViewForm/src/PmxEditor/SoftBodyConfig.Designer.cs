namespace PmxEditor
{
    partial class SoftBodyConfig
    {
        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.chkSoftBody_GenerateBendingLinks = new System.Windows.Forms.CheckBox();
            this.txtSoftBody_BendingLinkDistance = new System.Windows.Forms.TextBox();
            this.chkSoftBody_GenerateClusters = new System.Windows.Forms.CheckBox();
            this.txtSoftBody_ClusterCount = new System.Windows.Forms.TextBox();
            this.chkSoftBody_RandomizeConstraints = new System.Windows.Forms.CheckBox();
            this.lblAeroModel = new System.Windows.Forms.Label();
            this.cmbAeroModel = new System.Windows.Forms.ComboBox();
            this.btnSoftBody_InitConfig = new System.Windows.Forms.Button();
            this.psCtrl_VCF = new PmxViewForm.PSliderCtrl();
            this.psCtrl_DP = new PmxViewForm.PSliderCtrl();
            this.psCtrl_DG = new PmxViewForm.PSliderCtrl();
            this.psCtrl_LF = new PmxViewForm.PSliderCtrl();
            this.psCtrl_PR = new PmxViewForm.PSliderCtrl();
            this.psCtrl_VC = new PmxViewForm.PSliderCtrl();
            this.psCtrl_DF = new PmxViewForm.PSliderCtrl();
            this.psCtrl_MT = new PmxViewForm.PSliderCtrl();
            this.psCtrl_CHR = new PmxViewForm.PSliderCtrl();
            this.psCtrl_KHR = new PmxViewForm.PSliderCtrl();
            this.psCtrl_SHR = new PmxViewForm.PSliderCtrl();
            this.psCtrl_AHR = new PmxViewForm.PSliderCtrl();
            this.psCtrl_SRHR_CL = new PmxViewForm.PSliderCtrl();
            this.psCtrl_SKHR_CL = new PmxViewForm.PSliderCtrl();
            this.psCtrl_SSHR_CL = new PmxViewForm.PSliderCtrl();
            this.psCtrl_SR_SPLT_CL = new PmxViewForm.PSliderCtrl();
            this.psCtrl_SK_SPLT_CL = new PmxViewForm.PSliderCtrl();
            this.psCtrl_SS_SPLT_CL = new PmxViewForm.PSliderCtrl();
            this.psCtrl_V_IT = new PmxViewForm.PSliderCtrl();
            this.psCtrl_P_IT = new PmxViewForm.PSliderCtrl();
            this.psCtrl_D_IT = new PmxViewForm.PSliderCtrl();
            this.psCtrl_C_IT = new PmxViewForm.PSliderCtrl();
            this.psCtrl_LST = new PmxViewForm.PSliderCtrl();
            this.psCtrl_AST = new PmxViewForm.PSliderCtrl();
            this.psCtrl_VST = new PmxViewForm.PSliderCtrl();
            this.SuspendLayout();
            // 
            // chkSoftBody_GenerateBendingLinks
            // 
            this.chkSoftBody_GenerateBendingLinks.AutoSize = true;
            this.chkSoftBody_GenerateBendingLinks.Location = new System.Drawing.Point(3, 5);
            this.chkSoftBody_GenerateBendingLinks.Name = "chkSoftBody_GenerateBendingLinks";
            this.chkSoftBody_GenerateBendingLinks.Size = new System.Drawing.Size(64, 16);
            this.chkSoftBody_GenerateBendingLinks.TabIndex = 0;
            this.chkSoftBody_GenerateBendingLinks.Text = "B-Link";
            this.chkSoftBody_GenerateBendingLinks.UseVisualStyleBackColor = true;
            // 
            // txtSoftBody_BendingLinkDistance
            // 
            this.txtSoftBody_BendingLinkDistance.Location = new System.Drawing.Point(70, 3);
            this.txtSoftBody_BendingLinkDistance.Name = "txtSoftBody_BendingLinkDistance";
            this.txtSoftBody_BendingLinkDistance.Size = new System.Drawing.Size(40, 19);
            this.txtSoftBody_BendingLinkDistance.TabIndex = 1;
            this.txtSoftBody_BendingLinkDistance.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // chkSoftBody_GenerateClusters
            // 
            this.chkSoftBody_GenerateClusters.AutoSize = true;
            this.chkSoftBody_GenerateClusters.Location = new System.Drawing.Point(130, 5);
            this.chkSoftBody_GenerateClusters.Name = "chkSoftBody_GenerateClusters";
            this.chkSoftBody_GenerateClusters.Size = new System.Drawing.Size(64, 16);
            this.chkSoftBody_GenerateClusters.TabIndex = 2;
            this.chkSoftBody_GenerateClusters.Text = "クラスタ";
            this.chkSoftBody_GenerateClusters.UseVisualStyleBackColor = true;
            // 
            // txtSoftBody_ClusterCount
            // 
            this.txtSoftBody_ClusterCount.Location = new System.Drawing.Point(200, 3);
            this.txtSoftBody_ClusterCount.Name = "txtSoftBody_ClusterCount";
            this.txtSoftBody_ClusterCount.Size = new System.Drawing.Size(40, 19);
            this.txtSoftBody_ClusterCount.TabIndex = 3;
            this.txtSoftBody_ClusterCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // chkSoftBody_RandomizeConstraints
            // 
            this.chkSoftBody_RandomizeConstraints.AutoSize = true;
            this.chkSoftBody_RandomizeConstraints.Location = new System.Drawing.Point(260, 5);
            this.chkSoftBody_RandomizeConstraints.Name = "chkSoftBody_RandomizeConstraints";
            this.chkSoftBody_RandomizeConstraints.Size = new System.Drawing.Size(80, 16);
            this.chkSoftBody_RandomizeConstraints.TabIndex = 4;
            this.chkSoftBody_RandomizeConstraints.Text = "リンク交雑";
            this.chkSoftBody_RandomizeConstraints.UseVisualStyleBackColor = true;
            // 
            // lblAeroModel
            // 
            this.lblAeroModel.AutoSize = true;
            this.lblAeroModel.Location = new System.Drawing.Point(3, 31);
            this.lblAeroModel.Name = "lblAeroModel";
            this.lblAeroModel.Size = new System.Drawing.Size(60, 12);
            this.lblAeroModel.TabIndex = 5;
            this.lblAeroModel.Text = "AeroModel";
            // 
            // cmbAeroModel
            // 
            this.cmbAeroModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAeroModel.Items.AddRange(new object[] {
            "V_Point",
            "V_TwoSided",
            "V_OneSided",
            "F_TwoSided",
            "F_OneSided"});
            this.cmbAeroModel.Location = new System.Drawing.Point(70, 27);
            this.cmbAeroModel.Name = "cmbAeroModel";
            this.cmbAeroModel.Size = new System.Drawing.Size(100, 20);
            this.cmbAeroModel.TabIndex = 6;
            // 
            // btnSoftBody_InitConfig
            // 
            this.btnSoftBody_InitConfig.Location = new System.Drawing.Point(330, 25);
            this.btnSoftBody_InitConfig.Name = "btnSoftBody_InitConfig";
            this.btnSoftBody_InitConfig.Size = new System.Drawing.Size(115, 23);
            this.btnSoftBody_InitConfig.TabIndex = 7;
            this.btnSoftBody_InitConfig.Text = "詳細設定初期化";
            this.btnSoftBody_InitConfig.UseVisualStyleBackColor = true;
            // 
            // psCtrl_VCF
            // 
            this.psCtrl_VCF.Name = "psCtrl_VCF";
            this.psCtrl_VCF.TabIndex = 8;
            // 
            // psCtrl_DP
            // 
            this.psCtrl_DP.Name = "psCtrl_DP";
            this.psCtrl_DP.TabIndex = 9;
            // 
            // psCtrl_DG
            // 
            this.psCtrl_DG.Name = "psCtrl_DG";
            this.psCtrl_DG.TabIndex = 10;
            // 
            // psCtrl_LF
            // 
            this.psCtrl_LF.Name = "psCtrl_LF";
            this.psCtrl_LF.TabIndex = 11;
            // 
            // psCtrl_PR
            // 
            this.psCtrl_PR.Name = "psCtrl_PR";
            this.psCtrl_PR.TabIndex = 12;
            // 
            // psCtrl_VC
            // 
            this.psCtrl_VC.Name = "psCtrl_VC";
            this.psCtrl_VC.TabIndex = 13;
            // 
            // psCtrl_DF
            // 
            this.psCtrl_DF.Name = "psCtrl_DF";
            this.psCtrl_DF.TabIndex = 14;
            // 
            // psCtrl_MT
            // 
            this.psCtrl_MT.Name = "psCtrl_MT";
            this.psCtrl_MT.TabIndex = 15;
            // 
            // psCtrl_CHR
            // 
            this.psCtrl_CHR.Name = "psCtrl_CHR";
            this.psCtrl_CHR.TabIndex = 16;
            // 
            // psCtrl_KHR
            // 
            this.psCtrl_KHR.Name = "psCtrl_KHR";
            this.psCtrl_KHR.TabIndex = 17;
            // 
            // psCtrl_SHR
            // 
            this.psCtrl_SHR.Name = "psCtrl_SHR";
            this.psCtrl_SHR.TabIndex = 18;
            // 
            // psCtrl_AHR
            // 
            this.psCtrl_AHR.Name = "psCtrl_AHR";
            this.psCtrl_AHR.TabIndex = 19;
            // 
            // psCtrl_SRHR_CL
            // 
            this.psCtrl_SRHR_CL.Name = "psCtrl_SRHR_CL";
            this.psCtrl_SRHR_CL.TabIndex = 20;
            // 
            // psCtrl_SKHR_CL
            // 
            this.psCtrl_SKHR_CL.Name = "psCtrl_SKHR_CL";
            this.psCtrl_SKHR_CL.TabIndex = 21;
            // 
            // psCtrl_SSHR_CL
            // 
            this.psCtrl_SSHR_CL.Name = "psCtrl_SSHR_CL";
            this.psCtrl_SSHR_CL.TabIndex = 22;
            // 
            // psCtrl_SR_SPLT_CL
            // 
            this.psCtrl_SR_SPLT_CL.Name = "psCtrl_SR_SPLT_CL";
            this.psCtrl_SR_SPLT_CL.TabIndex = 23;
            // 
            // psCtrl_SK_SPLT_CL
            // 
            this.psCtrl_SK_SPLT_CL.Name = "psCtrl_SK_SPLT_CL";
            this.psCtrl_SK_SPLT_CL.TabIndex = 24;
            // 
            // psCtrl_SS_SPLT_CL
            // 
            this.psCtrl_SS_SPLT_CL.Name = "psCtrl_SS_SPLT_CL";
            this.psCtrl_SS_SPLT_CL.TabIndex = 25;
            // 
            // psCtrl_V_IT
            // 
            this.psCtrl_V_IT.Name = "psCtrl_V_IT";
            this.psCtrl_V_IT.TabIndex = 26;
            // 
            // psCtrl_P_IT
            // 
            this.psCtrl_P_IT.Name = "psCtrl_P_IT";
            this.psCtrl_P_IT.TabIndex = 27;
            // 
            // psCtrl_D_IT
            // 
            this.psCtrl_D_IT.Name = "psCtrl_D_IT";
            this.psCtrl_D_IT.TabIndex = 28;
            // 
            // psCtrl_C_IT
            // 
            this.psCtrl_C_IT.Name = "psCtrl_C_IT";
            this.psCtrl_C_IT.TabIndex = 29;
            // 
            // psCtrl_LST
            // 
            this.psCtrl_LST.Name = "psCtrl_LST";
            this.psCtrl_LST.TabIndex = 30;
            // 
            // psCtrl_AST
            // 
            this.psCtrl_AST.Name = "psCtrl_AST";
            this.psCtrl_AST.TabIndex = 31;
            // 
            // psCtrl_VST
            // 
            this.psCtrl_VST.Name = "psCtrl_VST";
            this.psCtrl_VST.TabIndex = 32;
            // 
            // SoftBodyConfig
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.psCtrl_VST);
            this.Controls.Add(this.psCtrl_AST);
            this.Controls.Add(this.psCtrl_LST);
            this.Controls.Add(this.psCtrl_C_IT);
            this.Controls.Add(this.psCtrl_D_IT);
            this.Controls.Add(this.psCtrl_P_IT);
            this.Controls.Add(this.psCtrl_V_IT);
            this.Controls.Add(this.psCtrl_SS_SPLT_CL);
            this.Controls.Add(this.psCtrl_SK_SPLT_CL);
            this.Controls.Add(this.psCtrl_SR_SPLT_CL);
            this.Controls.Add(this.psCtrl_SSHR_CL);
            this.Controls.Add(this.psCtrl_SKHR_CL);
            this.Controls.Add(this.psCtrl_SRHR_CL);
            this.Controls.Add(this.psCtrl_AHR);
            this.Controls.Add(this.psCtrl_SHR);
            this.Controls.Add(this.psCtrl_KHR);
            this.Controls.Add(this.psCtrl_CHR);
            this.Controls.Add(this.psCtrl_MT);
            this.Controls.Add(this.psCtrl_DF);
            this.Controls.Add(this.psCtrl_VC);
            this.Controls.Add(this.psCtrl_PR);
            this.Controls.Add(this.psCtrl_LF);
            this.Controls.Add(this.psCtrl_DG);
            this.Controls.Add(this.psCtrl_DP);
            this.Controls.Add(this.psCtrl_VCF);
            this.Controls.Add(this.btnSoftBody_InitConfig);
            this.Controls.Add(this.cmbAeroModel);
            this.Controls.Add(this.lblAeroModel);
            this.Controls.Add(this.chkSoftBody_RandomizeConstraints);
            this.Controls.Add(this.txtSoftBody_ClusterCount);
            this.Controls.Add(this.chkSoftBody_GenerateClusters);
            this.Controls.Add(this.txtSoftBody_BendingLinkDistance);
            this.Controls.Add(this.chkSoftBody_GenerateBendingLinks);
            this.Name = "SoftBodyConfig";
            this.Size = new System.Drawing.Size(454, 350);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.CheckBox chkSoftBody_GenerateBendingLinks;
        public System.Windows.Forms.TextBox txtSoftBody_BendingLinkDistance;
        public System.Windows.Forms.CheckBox chkSoftBody_GenerateClusters;
        public System.Windows.Forms.TextBox txtSoftBody_ClusterCount;
        public System.Windows.Forms.CheckBox chkSoftBody_RandomizeConstraints;
        private System.Windows.Forms.Label lblAeroModel;
        public System.Windows.Forms.ComboBox cmbAeroModel;
        public System.Windows.Forms.Button btnSoftBody_InitConfig;
        public PmxViewForm.PSliderCtrl psCtrl_VCF;
        public PmxViewForm.PSliderCtrl psCtrl_DP;
        public PmxViewForm.PSliderCtrl psCtrl_DG;
        public PmxViewForm.PSliderCtrl psCtrl_LF;
        public PmxViewForm.PSliderCtrl psCtrl_PR;
        public PmxViewForm.PSliderCtrl psCtrl_VC;
        public PmxViewForm.PSliderCtrl psCtrl_DF;
        public PmxViewForm.PSliderCtrl psCtrl_MT;
        public PmxViewForm.PSliderCtrl psCtrl_CHR;
        public PmxViewForm.PSliderCtrl psCtrl_KHR;
        public PmxViewForm.PSliderCtrl psCtrl_SHR;
        public PmxViewForm.PSliderCtrl psCtrl_AHR;
        public PmxViewForm.PSliderCtrl psCtrl_SRHR_CL;
        public PmxViewForm.PSliderCtrl psCtrl_SKHR_CL;
        public PmxViewForm.PSliderCtrl psCtrl_SSHR_CL;
        public PmxViewForm.PSliderCtrl psCtrl_SR_SPLT_CL;
        public PmxViewForm.PSliderCtrl psCtrl_SK_SPLT_CL;
        public PmxViewForm.PSliderCtrl psCtrl_SS_SPLT_CL;
        public PmxViewForm.PSliderCtrl psCtrl_V_IT;
        public PmxViewForm.PSliderCtrl psCtrl_P_IT;
        public PmxViewForm.PSliderCtrl psCtrl_D_IT;
        public PmxViewForm.PSliderCtrl psCtrl_C_IT;
        public PmxViewForm.PSliderCtrl psCtrl_LST;
        public PmxViewForm.PSliderCtrl psCtrl_AST;
        public PmxViewForm.PSliderCtrl psCtrl_VST;
    }
}
