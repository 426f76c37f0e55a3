/*
 * Dialog for entering a UV start point and end point over an optional background image. The caller
 * sets UMin, VMin, UMax and VMax, shows the form, and reads the four values back as floats once OK
 * or Cancel sets DialogResult. The image loaded through the button is held by the picture box and
 * disposed when it is replaced or when the form is disposed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SlimDX.Direct3D9;

namespace PmxViewForm
{
    /// <summary>
    /// 特殊UVマッピングの範囲設定ダイアログ
    /// </summary>
    internal class DecalUVView : Form
    {
        Device m_device;

        /// <summary>
        /// Values round-trip as text: the setters format with ToString and the getters parse with
        /// float.TryParse, both in the current culture.
        /// </summary>
        public float UMin { get { return GetValue(txtUMin); } set { txtUMin.Text = value.ToString(); } }
        public float VMin { get { return GetValue(txtVMin); } set { txtVMin.Text = value.ToString(); } }
        public float UMax { get { return GetValue(txtUMax); } set { txtUMax.Text = value.ToString(); } }
        public float VMax { get { return GetValue(txtVMax); } set { txtVMax.Text = value.ToString(); } }

        /// <summary> 読み込んだ背景画像のパス </summary>
        public string LoadImagePath { get; private set; }

        public DecalUVView()
        {
            this.InitializeComponent();
            this.LoadImagePath = "";
        }

        public void SetDXDevice(Device device)
        {
            m_device = device;
        }

        /// <summary>
        /// 背景画像の読込み
        /// </summary>
        public void LoadImage(string path)
        {
            if (pictImage.Image != null) pictImage.Image.Dispose();
            pictImage.Image = Image.FromFile(path);
            LoadImagePath = path;
        }

        /// <summary>
        /// Text that does not parse yields 0, e.g. an empty box or "abc" reads as 0.
        /// </summary>
        static float GetValue(TextBox txt)
        {
            float v;
            float.TryParse(txt.Text, out v);
            return v;
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            try
            {
                using (var dlg = new OpenFileDialog())
                {
                    // LoadImagePath changes only when an image actually loads; cancelling the
                    // dialog keeps the previous image and path.
                    if (dlg.ShowDialog(this) == DialogResult.OK) LoadImage(dlg.FileName);
                }
            }
            catch (Exception) { }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && pictImage.Image != null) pictImage.Image.Dispose();
            base.Dispose(disposing);
        }

        #region Win Form

        private void InitializeComponent()
        {
            this.pictImage = new System.Windows.Forms.PictureBox();
            this.txtUMin = new System.Windows.Forms.TextBox();
            this.txtVMin = new System.Windows.Forms.TextBox();
            this.txtUMax = new System.Windows.Forms.TextBox();
            this.txtVMax = new System.Windows.Forms.TextBox();
            this.lblMin = new System.Windows.Forms.Label();
            this.lblMax = new System.Windows.Forms.Label();
            this.btnLoad = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictImage)).BeginInit();
            this.SuspendLayout();
            // 
            // pictImage
            // 
            this.pictImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictImage.Location = new System.Drawing.Point(12, 12);
            this.pictImage.Name = "pictImage";
            this.pictImage.Size = new System.Drawing.Size(256, 256);
            this.pictImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // lblMin
            // 
            this.lblMin.AutoSize = true;
            this.lblMin.Location = new System.Drawing.Point(12, 279);
            this.lblMin.Name = "lblMin";
            this.lblMin.Text = "UV始点";
            // 
            // txtUMin
            // 
            this.txtUMin.Location = new System.Drawing.Point(72, 276);
            this.txtUMin.Name = "txtUMin";
            this.txtUMin.Size = new System.Drawing.Size(60, 19);
            this.txtUMin.TabIndex = 0;
            // 
            // txtVMin
            // 
            this.txtVMin.Location = new System.Drawing.Point(138, 276);
            this.txtVMin.Name = "txtVMin";
            this.txtVMin.Size = new System.Drawing.Size(60, 19);
            this.txtVMin.TabIndex = 1;
            // 
            // lblMax
            // 
            this.lblMax.AutoSize = true;
            this.lblMax.Location = new System.Drawing.Point(12, 304);
            this.lblMax.Name = "lblMax";
            this.lblMax.Text = "UV終点";
            // 
            // txtUMax
            // 
            this.txtUMax.Location = new System.Drawing.Point(72, 301);
            this.txtUMax.Name = "txtUMax";
            this.txtUMax.Size = new System.Drawing.Size(60, 19);
            this.txtUMax.TabIndex = 2;
            // 
            // txtVMax
            // 
            this.txtVMax.Location = new System.Drawing.Point(138, 301);
            this.txtVMax.Name = "txtVMax";
            this.txtVMax.Size = new System.Drawing.Size(60, 19);
            this.txtVMax.TabIndex = 3;
            // 
            // btnLoad
            // 
            this.btnLoad.Location = new System.Drawing.Point(204, 274);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(64, 23);
            this.btnLoad.TabIndex = 4;
            this.btnLoad.Text = "画像読込";
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(112, 332);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(193, 332);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "キャンセル";
            // 
            // DecalUVView
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(280, 367);
            this.Controls.Add(this.pictImage);
            this.Controls.Add(this.lblMin);
            this.Controls.Add(this.txtUMin);
            this.Controls.Add(this.txtVMin);
            this.Controls.Add(this.lblMax);
            this.Controls.Add(this.txtUMax);
            this.Controls.Add(this.txtVMax);
            this.Controls.Add(this.btnLoad);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DecalUVView";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "特殊UVマッピング範囲";
            ((System.ComponentModel.ISupportInitialize)(this.pictImage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        PictureBox pictImage;
        TextBox txtUMin;
        TextBox txtVMin;
        TextBox txtUMax;
        TextBox txtVMax;
        Label lblMin;
        Label lblMax;
        Button btnLoad;
        Button btnOK;
        Button btnCancel;

        #endregion
    }
}
