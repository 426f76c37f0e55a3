namespace PmxViewForm
{
    partial class StateView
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StateView));
            this.txtMessage = new System.Windows.Forms.TextBox();
            this.btnProc = new System.Windows.Forms.Button();
            this.cmState = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MenuItem_BackColor = new System.Windows.Forms.ToolStripMenuItem();
            this.chkType0 = new System.Windows.Forms.CheckBox();
            this.chkType1 = new System.Windows.Forms.CheckBox();
            this.chkType2 = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblIndexObject = new System.Windows.Forms.Label();
            this.btnJump = new System.Windows.Forms.Button();
            this.pnlProc = new System.Windows.Forms.Panel();
            this.cmState.SuspendLayout();
            this.pnlProc.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtMessage
            // 
            this.txtMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMessage.Location = new System.Drawing.Point(12, 12);
            this.txtMessage.Multiline = true;
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.ReadOnly = true;
            this.txtMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtMessage.Size = new System.Drawing.Size(546, 466);
            this.txtMessage.TabIndex = 0;
            this.txtMessage.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtMessage_KeyDown);
            this.txtMessage.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtMessage_KeyUp);
            this.txtMessage.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtMessage_MouseUp);
            // 
            // btnProc
            // 
            this.btnProc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnProc.Location = new System.Drawing.Point(3, 5);
            this.btnProc.Name = "btnProc";
            this.btnProc.Size = new System.Drawing.Size(75, 23);
            this.btnProc.TabIndex = 1;
            this.btnProc.Text = "検証";
            this.btnProc.UseVisualStyleBackColor = true;
            // 
            // cmState
            // 
            this.cmState.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_BackColor});
            this.cmState.Name = "cmState";
            this.cmState.Size = new System.Drawing.Size(126, 26);
            // 
            // MenuItem_BackColor
            // 
            this.MenuItem_BackColor.Name = "MenuItem_BackColor";
            this.MenuItem_BackColor.Size = new System.Drawing.Size(125, 22);
            this.MenuItem_BackColor.Text = "背景色(&B)";
            this.MenuItem_BackColor.Click += new System.EventHandler(this.MenuItem_BackColor_Click);
            // 
            // chkType0
            // 
            this.chkType0.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkType0.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkType0.AutoSize = true;
            this.chkType0.Checked = true;
            this.chkType0.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkType0.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.chkType0.Location = new System.Drawing.Point(130, 3);
            this.chkType0.Name = "chkType0";
            this.chkType0.Size = new System.Drawing.Size(32, 25);
            this.chkType0.TabIndex = 3;
            this.chkType0.Text = "○";
            this.chkType0.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkType0.UseVisualStyleBackColor = true;
            // 
            // chkType1
            // 
            this.chkType1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkType1.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkType1.AutoSize = true;
            this.chkType1.Checked = true;
            this.chkType1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkType1.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.chkType1.Location = new System.Drawing.Point(163, 3);
            this.chkType1.Name = "chkType1";
            this.chkType1.Size = new System.Drawing.Size(32, 25);
            this.chkType1.TabIndex = 3;
            this.chkType1.Text = "△";
            this.chkType1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkType1.UseVisualStyleBackColor = true;
            // 
            // chkType2
            // 
            this.chkType2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkType2.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkType2.AutoSize = true;
            this.chkType2.Checked = true;
            this.chkType2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkType2.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.chkType2.Location = new System.Drawing.Point(196, 3);
            this.chkType2.Name = "chkType2";
            this.chkType2.Size = new System.Drawing.Size(32, 25);
            this.chkType2.TabIndex = 3;
            this.chkType2.Text = "×";
            this.chkType2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkType2.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(93, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(31, 12);
            this.label1.TabIndex = 4;
            this.label1.Text = "filter:";
            // 
            // lblIndexObject
            // 
            this.lblIndexObject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblIndexObject.Location = new System.Drawing.Point(298, 10);
            this.lblIndexObject.Name = "lblIndexObject";
            this.lblIndexObject.Size = new System.Drawing.Size(251, 12);
            this.lblIndexObject.TabIndex = 5;
            this.lblIndexObject.Text = "-";
            // 
            // btnJump
            // 
            this.btnJump.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnJump.Location = new System.Drawing.Point(257, 5);
            this.btnJump.Name = "btnJump";
            this.btnJump.Size = new System.Drawing.Size(35, 23);
            this.btnJump.TabIndex = 6;
            this.btnJump.Text = "→";
            this.btnJump.UseVisualStyleBackColor = true;
            this.btnJump.Click += new System.EventHandler(this.btnJump_Click);
            // 
            // pnlProc
            // 
            this.pnlProc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlProc.Controls.Add(this.btnJump);
            this.pnlProc.Controls.Add(this.lblIndexObject);
            this.pnlProc.Controls.Add(this.label1);
            this.pnlProc.Controls.Add(this.chkType2);
            this.pnlProc.Controls.Add(this.chkType1);
            this.pnlProc.Controls.Add(this.chkType0);
            this.pnlProc.Controls.Add(this.btnProc);
            this.pnlProc.Location = new System.Drawing.Point(9, 481);
            this.pnlProc.Name = "pnlProc";
            this.pnlProc.Size = new System.Drawing.Size(558, 37);
            this.pnlProc.TabIndex = 7;
            // 
            // StateView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(570, 519);
            this.ContextMenuStrip = this.cmState;
            this.Controls.Add(this.pnlProc);
            this.Controls.Add(this.txtMessage);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "StateView";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "状態";
            this.cmState.ResumeLayout(false);
            this.pnlProc.ResumeLayout(false);
            this.pnlProc.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnProc;
        private System.Windows.Forms.ContextMenuStrip cmState;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_BackColor;
        private System.Windows.Forms.CheckBox chkType0;
        private System.Windows.Forms.CheckBox chkType1;
        private System.Windows.Forms.CheckBox chkType2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblIndexObject;
        private System.Windows.Forms.Button btnJump;
        private System.Windows.Forms.Panel pnlProc;
        public System.Windows.Forms.TextBox txtMessage;
    }
}
