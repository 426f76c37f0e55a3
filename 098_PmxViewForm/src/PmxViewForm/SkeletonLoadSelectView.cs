/*
 * Asks which parts of a skeleton to load and which existing parts to delete, through nine check
 * boxes whose initial states come from a default SkeletonLoadParameter. OK and Cancel set the
 * dialog result, so the caller shows the dialog modally. On OK, the caller reads the choices back
 * with GetLoadParameter.
 */
using System;
using System.Windows.Forms;
using PmxEditor;

namespace PmxViewForm
{
    /// <summary>
    /// スケルトン読み込み項目の選択ダイアログ
    /// </summary>
    internal class SkeletonLoadSelectView : Form
    {
        public SkeletonLoadSelectView(PmxS pmx, SkeletonData data)
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Each call builds a new parameter object from the check boxes' current states, so it
        /// reflects whatever the user left ticked.
        /// </summary>
        public SkeletonLoadParameter GetLoadParameter()
        {
            return new SkeletonLoadParameter()
            {
                LoadBone = chkBone.Checked,
                LoadBoneMorph = chkBoneMorph.Checked,
                LoadBody = chkBody.Checked,
                LoadJoint = chkJoint.Checked,
                LoadAnchor = chkAnchor.Checked,
                ClearBone = chkClearBone.Checked,
                ClearBody = chkClearBody.Checked,
                ClearJoint = chkClearJoint.Checked,
                ClearAnchor = chkClearAnchor.Checked,
            };
        }

        #region Win Form

        private CheckBox chkBone;
        private CheckBox chkBoneMorph;
        private CheckBox chkBody;
        private CheckBox chkJoint;
        private CheckBox chkAnchor;
        private CheckBox chkClearBone;
        private CheckBox chkClearBody;
        private CheckBox chkClearJoint;
        private CheckBox chkClearAnchor;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// Adds the box to the form as soon as it is made, which is why InitializeComponent adds
        /// only the two buttons by hand.
        /// </summary>
        private CheckBox CreateCheck(string text, bool check, int x, int y)
        {
            var chk = new CheckBox();
            chk.AutoSize = true;
            chk.Checked = check;
            chk.Location = new System.Drawing.Point(x, y);
            chk.Text = text;
            this.Controls.Add(chk);
            return chk;
        }

        private void InitializeComponent()
        {
            var def = new SkeletonLoadParameter();
            this.SuspendLayout();
            this.chkBone = CreateCheck("ボーン", def.LoadBone, 12, 12);
            this.chkBoneMorph = CreateCheck("ボーンモーフ", def.LoadBoneMorph, 12, 34);
            this.chkBody = CreateCheck("剛体", def.LoadBody, 12, 56);
            this.chkJoint = CreateCheck("Joint", def.LoadJoint, 12, 78);
            this.chkAnchor = CreateCheck("アンカー", def.LoadAnchor, 12, 100);
            this.chkClearBone = CreateCheck("既存ボーンを削除", def.ClearBone, 130, 12);
            this.chkClearBody = CreateCheck("既存剛体を削除", def.ClearBody, 130, 56);
            this.chkClearJoint = CreateCheck("既存Jointを削除", def.ClearJoint, 130, 78);
            this.chkClearAnchor = CreateCheck("既存アンカーを削除", def.ClearAnchor, 130, 100);
            this.btnOK = new Button();
            this.btnCancel = new Button();
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(130, 130);
            this.btnOK.Size = new System.Drawing.Size(60, 23);
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(196, 130);
            this.btnCancel.Size = new System.Drawing.Size(70, 23);
            this.btnCancel.Text = "キャンセル";
            // 
            // SkeletonLoadSelectView
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(280, 162);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SkeletonLoadSelectView";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "スケルトン読み込み";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
