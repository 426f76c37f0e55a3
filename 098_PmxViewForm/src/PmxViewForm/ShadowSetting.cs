/*
 * Edits a shadow model's self-shadow and floor-shadow strength, shadow-map size, blur on/off and
 * amount, and shadow-map display, and pushes every edit straight back into the model. SetPmxModel
 * must come first, because both RefParameter and the shared change handler dereference m_model.
 * RefParameter copies model values into the controls while m_initFlag is raised, so the handler
 * does not echo them back. After that, any user change writes the control values into the model
 * and raises ValueChanged.
 */
using System;
using System.Windows.Forms;
using PmxEditor;
using PmxLib;

namespace PmxViewForm
{
    /// <summary>
    /// セルフシャドウ設定ウィンドウ (影の濃さ / シャドウマップ / ぼかし)
    /// </summary>
    internal class ShadowSetting : Form
    {
        public FormCloseHide CloseHide { get; private set; }

        /// <summary> 設定値の変更後 </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// The model that is read and written. It stays null until SetPmxModel is called.
        /// </summary>
        PmxModelEf m_model;

        /// <summary>
        /// True only while RefParameter fills the controls, so the change events it fires are
        /// ignored.
        /// </summary>
        bool m_initFlag;

        public ShadowSetting()
        {
            this.InitializeComponent();
            this.CloseHide = new FormCloseHide(this);

            // All six controls share one handler, so a change to any of them rewrites the model's
            // strength, blur and display values together.
            numSelfStrength.ValueChanged += Event_ValueChanged;
            numFloorStrength.ValueChanged += Event_ValueChanged;
            cmbMapSize.SelectedIndexChanged += Event_ValueChanged;
            chkBlur.CheckedChanged += Event_ValueChanged;
            numBlur.ValueChanged += Event_ValueChanged;
            chkShowMap.CheckedChanged += Event_ValueChanged;
        }

        public void SetPmxModel(PmxModelEf model)
        {
            m_model = model;
        }

        /// <summary>
        /// モデルの現在値をUIへ反映する
        /// </summary>
        public void RefParameter()
        {
            m_initFlag = true;
            // The model value must lie within the control's range (0 to 1 here, 0 to 1000 for
            // blur), because NumericUpDown.Value throws outside Minimum and Maximum.
            numSelfStrength.Value = (decimal)m_model.SelfShadowStrength;
            numFloorStrength.Value = (decimal)m_model.FloorShadowStrength;
            // The enum's numeric value is used directly as the list index, so the enum order must
            // match the four entries "512" to "4096".
            cmbMapSize.SelectedIndex = (int)m_model.ZTexSizeType;
            chkBlur.Checked = m_model.EnableShadowBlur;
            numBlur.Value = (decimal)m_model.ShadowBlueCf;
            chkShowMap.Checked = m_model.DrawShadowMap;
            m_initFlag = false;
        }

        private void Event_ValueChanged(object sender, EventArgs e)
        {
            if (m_initFlag) return;
            m_model.SelfShadowStrength = (float)numSelfStrength.Value;
            m_model.FloorShadowStrength = (float)numFloorStrength.Value;
            // The map size is written only when the combo box raised the event, so changing any
            // other control leaves ZTexSizeType as it was.
            if (sender == cmbMapSize)
                m_model.ZTexSizeType = (PmxModelEf.ZTexSizeKind)cmbMapSize.SelectedIndex;
            m_model.EnableShadowBlur = chkBlur.Checked;
            m_model.ShadowBlueCf = (float)numBlur.Value;
            m_model.DrawShadowMap = chkShowMap.Checked;
            if (ValueChanged != null)
                ValueChanged(this, EventArgs.Empty);
        }

        #region Win Form

        private Label lblSelfStrength;
        private NumericUpDown numSelfStrength;
        private Label lblFloorStrength;
        private NumericUpDown numFloorStrength;
        private Label lblMapSize;
        private ComboBox cmbMapSize;
        private CheckBox chkBlur;
        private NumericUpDown numBlur;
        private CheckBox chkShowMap;

        /// <summary>
        /// Builds a spinner with two decimals and a minimum of 0. The strength spinners use a
        /// maximum of 1 with a step of 0.05, and the blur spinner uses 1000 with a step of 1.
        /// </summary>
        private static NumericUpDown CreateNumeric(int x, int y, decimal max, decimal inc)
        {
            var num = new NumericUpDown();
            num.DecimalPlaces = 2;
            num.Increment = inc;
            num.Minimum = 0;
            num.Maximum = max;
            num.Location = new System.Drawing.Point(x, y);
            num.Size = new System.Drawing.Size(70, 19);
            return num;
        }

        private void InitializeComponent()
        {
            this.lblSelfStrength = new Label();
            this.numSelfStrength = CreateNumeric(110, 10, 1M, 0.05M);
            this.lblFloorStrength = new Label();
            this.numFloorStrength = CreateNumeric(110, 35, 1M, 0.05M);
            this.lblMapSize = new Label();
            this.cmbMapSize = new ComboBox();
            this.chkBlur = new CheckBox();
            this.numBlur = CreateNumeric(110, 85, 1000M, 1M);
            this.chkShowMap = new CheckBox();
            this.SuspendLayout();
            // 
            // lblSelfStrength
            // 
            this.lblSelfStrength.AutoSize = true;
            this.lblSelfStrength.Location = new System.Drawing.Point(10, 13);
            this.lblSelfStrength.Text = "セルフシャドウ濃度";
            // 
            // lblFloorStrength
            // 
            this.lblFloorStrength.AutoSize = true;
            this.lblFloorStrength.Location = new System.Drawing.Point(10, 38);
            this.lblFloorStrength.Text = "地面影濃度";
            // 
            // lblMapSize
            // 
            this.lblMapSize.AutoSize = true;
            this.lblMapSize.Location = new System.Drawing.Point(10, 63);
            this.lblMapSize.Text = "シャドウマップ";
            // 
            // cmbMapSize
            // 
            this.cmbMapSize.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbMapSize.Items.AddRange(new object[] { "512", "1024", "2048", "4096" });
            this.cmbMapSize.Location = new System.Drawing.Point(110, 60);
            this.cmbMapSize.Size = new System.Drawing.Size(70, 20);
            // 
            // chkBlur
            // 
            this.chkBlur.AutoSize = true;
            this.chkBlur.Location = new System.Drawing.Point(12, 87);
            this.chkBlur.Text = "ぼかし";
            // 
            // chkShowMap
            // 
            this.chkShowMap.AutoSize = true;
            this.chkShowMap.Location = new System.Drawing.Point(12, 112);
            this.chkShowMap.Text = "シャドウマップを表示";
            // 
            // ShadowSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(200, 140);
            this.Controls.Add(this.lblSelfStrength);
            this.Controls.Add(this.numSelfStrength);
            this.Controls.Add(this.lblFloorStrength);
            this.Controls.Add(this.numFloorStrength);
            this.Controls.Add(this.lblMapSize);
            this.Controls.Add(this.cmbMapSize);
            this.Controls.Add(this.chkBlur);
            this.Controls.Add(this.numBlur);
            this.Controls.Add(this.chkShowMap);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "ShadowSetting";
            this.ShowInTaskbar = false;
            this.Text = "セルフシャドウ設定";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
