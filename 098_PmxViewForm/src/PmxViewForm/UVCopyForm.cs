/*
 * Modal dialog for choosing a UV copy source and target; after OK, callers read the selected combo
 * box indices through UVFrom and UVTo.
 */
using System;
using System.Windows.Forms;

namespace PmxViewForm
{
    /// <summary>
    /// UVコピー元/先の選択ダイアログ
    /// </summary>
    internal class UVCopyForm : Form
    {
        /// <summary> コピー元 (0:UV, 1-4:UVA1-4, 5-8:UVA1-4のzw) </summary>
        public int UVFrom { get { return cmbFrom.SelectedIndex; } }

        /// <summary> コピー先 (0:UV, 1-4:UVA1-4) </summary>
        public int UVTo { get { return cmbTo.SelectedIndex; } }

        public UVCopyForm()
        {
            this.InitializeComponent();
            // The item order defines the indices that UVFrom and UVTo report, so reordering these
            // strings changes their meaning for callers.
            cmbFrom.Items.AddRange(new object[] { "UV", "UVA1", "UVA2", "UVA3", "UVA4", "UVA1(zw)", "UVA2(zw)", "UVA3(zw)", "UVA4(zw)" });
            cmbTo.Items.AddRange(new object[] { "UV", "UVA1", "UVA2", "UVA3", "UVA4" });
            cmbFrom.SelectedIndex = 0;
            // The defaults differ: source UV (0), target UVA1 (1).
            cmbTo.SelectedIndex = 1;
        }

        #region Win Form

        private void InitializeComponent()
        {
            this.lblFrom = new System.Windows.Forms.Label();
            this.cmbFrom = new System.Windows.Forms.ComboBox();
            this.lblTo = new System.Windows.Forms.Label();
            this.cmbTo = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblFrom
            // 
            this.lblFrom.AutoSize = true;
            this.lblFrom.Location = new System.Drawing.Point(12, 15);
            this.lblFrom.Name = "lblFrom";
            this.lblFrom.Text = "コピー元";
            // 
            // cmbFrom
            // 
            this.cmbFrom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFrom.Location = new System.Drawing.Point(72, 12);
            this.cmbFrom.Name = "cmbFrom";
            this.cmbFrom.Size = new System.Drawing.Size(120, 20);
            this.cmbFrom.TabIndex = 0;
            // 
            // lblTo
            // 
            this.lblTo.AutoSize = true;
            this.lblTo.Location = new System.Drawing.Point(12, 41);
            this.lblTo.Name = "lblTo";
            this.lblTo.Text = "コピー先";
            // 
            // cmbTo
            // 
            this.cmbTo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTo.Location = new System.Drawing.Point(72, 38);
            this.cmbTo.Name = "cmbTo";
            this.cmbTo.Size = new System.Drawing.Size(120, 20);
            this.cmbTo.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(36, 70);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(117, 70);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "キャンセル";
            // 
            // UVCopyForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(206, 105);
            this.Controls.Add(this.lblFrom);
            this.Controls.Add(this.cmbFrom);
            this.Controls.Add(this.lblTo);
            this.Controls.Add(this.cmbTo);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UVCopyForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "UVコピー";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        Label lblFrom;
        ComboBox cmbFrom;
        Label lblTo;
        ComboBox cmbTo;
        Button btnOK;
        Button btnCancel;

        #endregion
    }
}
