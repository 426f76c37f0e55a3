/*
 * Tool window showing a TransformPhysics object's gravity direction and strength, inner lock and
 * bone-follow settings, and writing each change back immediately. Initial values are loaded before
 * any handler is attached, so loading triggers no SetGravity call.
 */
using System;
using System.Windows.Forms;
using PmxEditor;
using PmxLib;
using SlimDX;

namespace PmxViewForm
{
    /// <summary>
    /// 物理演算設定ウィンドウ (重力 / 内部ロック / ボーン追従)
    /// </summary>
    internal class PhysicsSetting : Form
    {
        public FormCloseHide CloseHide { get; private set; }

        TransformPhysics m_physics;

        public PhysicsSetting(TransformPhysics physics)
        {
            this.InitializeComponent();
            this.CloseHide = new FormCloseHide(this);

            m_physics = physics;
            // Each value must lie within CreateNumeric's range of -1000 to 1000, since
            // NumericUpDown rejects values outside Minimum and Maximum.
            numGravityX.Value = (decimal)physics.GravityDir.X;
            numGravityY.Value = (decimal)physics.GravityDir.Y;
            numGravityZ.Value = (decimal)physics.GravityDir.Z;
            numGravity.Value = (decimal)physics.GravityStrength;
            chkInnerLock.Checked = physics.InnerLock;
            chkBoneFit.Checked = physics.EnableBoneFit;

            // All four controls share one handler.
            numGravityX.ValueChanged += Event_GravityChanged;
            numGravityY.ValueChanged += Event_GravityChanged;
            numGravityZ.ValueChanged += Event_GravityChanged;
            numGravity.ValueChanged += Event_GravityChanged;
            chkInnerLock.CheckedChanged += (sender, e) => m_physics.InnerLock = chkInnerLock.Checked;
            chkBoneFit.CheckedChanged += (sender, e) => m_physics.EnableBoneFit = chkBoneFit.Checked;
        }

        private void Event_GravityChanged(object sender, EventArgs e)
        {
            // Rebuilds the full direction from all three boxes and sends it together with the
            // strength, whichever box changed.
            var dir = new Vector3((float)numGravityX.Value, (float)numGravityY.Value, (float)numGravityZ.Value);
            m_physics.SetGravity(dir, (float)numGravity.Value);
        }

        #region Win Form

        private Label lblGravityDir;
        private NumericUpDown numGravityX;
        private NumericUpDown numGravityY;
        private NumericUpDown numGravityZ;
        private Label lblGravity;
        private NumericUpDown numGravity;
        private CheckBox chkInnerLock;
        private CheckBox chkBoneFit;

        /// <summary>
        /// Shared setup for every numeric box: two decimal places, steps of 0.1 and a range of
        /// ±1000.
        /// </summary>
        private static NumericUpDown CreateNumeric(int x, int y)
        {
            var num = new NumericUpDown();
            num.DecimalPlaces = 2;
            num.Increment = 0.1M;
            num.Minimum = -1000;
            num.Maximum = 1000;
            num.Location = new System.Drawing.Point(x, y);
            num.Size = new System.Drawing.Size(60, 19);
            return num;
        }

        private void InitializeComponent()
        {
            this.lblGravityDir = new Label();
            this.numGravityX = CreateNumeric(80, 10);
            this.numGravityY = CreateNumeric(145, 10);
            this.numGravityZ = CreateNumeric(210, 10);
            this.lblGravity = new Label();
            this.numGravity = CreateNumeric(80, 35);
            this.chkInnerLock = new CheckBox();
            this.chkBoneFit = new CheckBox();
            this.SuspendLayout();
            // 
            // lblGravityDir
            // 
            this.lblGravityDir.AutoSize = true;
            this.lblGravityDir.Location = new System.Drawing.Point(10, 13);
            this.lblGravityDir.Text = "重力方向";
            // 
            // lblGravity
            // 
            this.lblGravity.AutoSize = true;
            this.lblGravity.Location = new System.Drawing.Point(10, 38);
            this.lblGravity.Text = "重力";
            // 
            // chkInnerLock
            // 
            this.chkInnerLock.AutoSize = true;
            this.chkInnerLock.Location = new System.Drawing.Point(12, 65);
            this.chkInnerLock.Text = "剛体を範囲内に留める";
            // 
            // chkBoneFit
            // 
            this.chkBoneFit.AutoSize = true;
            this.chkBoneFit.Location = new System.Drawing.Point(12, 88);
            this.chkBoneFit.Text = "剛体をボーンに追従させる";
            // 
            // PhysicsSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(280, 115);
            this.Controls.Add(this.lblGravityDir);
            this.Controls.Add(this.numGravityX);
            this.Controls.Add(this.numGravityY);
            this.Controls.Add(this.numGravityZ);
            this.Controls.Add(this.lblGravity);
            this.Controls.Add(this.numGravity);
            this.Controls.Add(this.chkInnerLock);
            this.Controls.Add(this.chkBoneFit);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "PhysicsSetting";
            this.ShowInTaskbar = false;
            this.Text = "物理演算設定";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
