/*
 * A Windows Forms dialog that lists every bone name of PMDE.PMX in two combo boxes and, on the run
 * button, passes the two chosen bones to ChangeVertexWeight and then calls Update. InitializeValue
 * builds its Lib from the args stored by SetHostArgs. A close by the user only hides the form, so
 * the same instance can be shown again. Each visibility change, refresh click or successful run
 * makes a new Lib and refills both lists.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PEPlugin;
using SDX = PEPlugin.SDX;
using PEPlugin.Pmx;
using UnvisibleMaterialMorph;

namespace ChangeSelectedVertexWeight
{
    public class MainForm : Form
    {
        private System.ComponentModel.IContainer components;
        private ComboBox FromBone;
        private ComboBox ToBone;
        private Button execWeight;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Button btGetVertex;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.FromBone = new System.Windows.Forms.ComboBox();
            this.ToBone = new System.Windows.Forms.ComboBox();
            this.execWeight = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.btGetVertex = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // FromBone
            // 
            this.FromBone.FormattingEnabled = true;
            this.FromBone.Location = new System.Drawing.Point(36, 61);
            this.FromBone.Name = "FromBone";
            this.FromBone.Size = new System.Drawing.Size(121, 20);
            this.FromBone.TabIndex = 0;
            // 
            // ToBone
            // 
            this.ToBone.FormattingEnabled = true;
            this.ToBone.Location = new System.Drawing.Point(36, 131);
            this.ToBone.Name = "ToBone";
            this.ToBone.Size = new System.Drawing.Size(121, 20);
            this.ToBone.TabIndex = 1;
            // 
            // execWeight
            // 
            this.execWeight.Location = new System.Drawing.Point(36, 186);
            this.execWeight.Name = "execWeight";
            this.execWeight.Size = new System.Drawing.Size(211, 23);
            this.execWeight.TabIndex = 2;
            this.execWeight.Text = "置換実行";
            this.execWeight.UseVisualStyleBackColor = true;
            this.execWeight.Click += new System.EventHandler(this.execWeight_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(85, 93);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(17, 12);
            this.label1.TabIndex = 3;
            this.label1.Text = "↓";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(34, 46);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(82, 12);
            this.label2.TabIndex = 4;
            this.label2.Text = "変更元ボーン名";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(34, 116);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(82, 12);
            this.label3.TabIndex = 5;
            this.label3.Text = "変更先ボーン名";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(24, 9);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(212, 12);
            this.label4.TabIndex = 6;
            this.label4.Text = "選択した頂点のウェイトボーンを置換します。";
            // 
            // btGetVertex
            // 
            this.btGetVertex.Location = new System.Drawing.Point(36, 157);
            this.btGetVertex.Name = "btGetVertex";
            this.btGetVertex.Size = new System.Drawing.Size(211, 23);
            this.btGetVertex.TabIndex = 7;
            this.btGetVertex.Text = "頂点リストを再取得";
            this.btGetVertex.UseVisualStyleBackColor = true;
            this.btGetVertex.Click += new System.EventHandler(this.btGetVertex_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 221);
            this.Controls.Add(this.btGetVertex);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.execWeight);
            this.Controls.Add(this.ToBone);
            this.Controls.Add(this.FromBone);
            this.Name = "MainForm";
            this.Text = "MainForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.VisibleChanged += new System.EventHandler(this.MainForm_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #region Code
        private IPERunArgs args;
        private Lib PMDE;
        public void SetHostArgs(IPERunArgs args)
        {
            this.args = args;

            // Fills the bone lists as soon as the host arguments are known.
            this.InitializeValue();
        }
        public MainForm()
        {
            // Form Init.
            this.InitializeComponent();
        }

        public void InitializeValue()
        {
            // A new Lib on every call, so both lists are rebuilt from the model as it is now.
            PMDE = new Lib(args);

            FromBone.Items.Clear();
            for (int i = 0; i < PMDE.PMX.Bone.Count; i++)
            {
                FromBone.Items.Add(PMDE.PMX.Bone[i].Name);
            }
            ToBone.Items.Clear();
            for (int i = 0; i < PMDE.PMX.Bone.Count; i++)
            {
                ToBone.Items.Add(PMDE.PMX.Bone[i].Name);
            }
        }

        /// <summary>
        /// The parameters hide the combo-box fields of the same names, so inside this method
        /// FromBone and ToBone are bones, not controls.
        /// </summary>
        public void exec(IPXBone FromBone, IPXBone ToBone)
        {
            //上書き。削除して作成してだとなぜか、ボーンの位置が変わって・・・という問題があった。
            PMDE.ChangeVertexWeight(FromBone, ToBone);
            PMDE.Update();
        }
        #endregion

        private void execWeight_Click(object sender, EventArgs e)
        {
            try
            {
                //こうしないと頂点選択されていない時にIndexOutRangeになる。
                if (PMDE.PMDView.GetSelectedVertexIndices().Length > 0)
                {
                    // Each bone is found by its shown name. With no item chosen, SelectedItem is
                    // null and ToString throws, which lands in the catch below.
                    IPXBone _FromBone = PMDE.PMX.Bone[PMDE.GetBoneIndex(FromBone.SelectedItem.ToString(), 0)];
                    IPXBone _ToBone = PMDE.PMX.Bone[PMDE.GetBoneIndex(ToBone.SelectedItem.ToString(), 0)];
                    exec(_FromBone, _ToBone);
                    // Refills both lists after the change, which resets what is selected in them.
                    InitializeValue();
                }
                else
                {
                    MessageBox.Show("選択頂点が取得できません。");
                }
            }
            catch
            {
                // Any exception in the try block, not only a missing bone choice, ends here with
                // this same message.
                MessageBox.Show("ボーンが選択されていません。");
            }
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close started by the user is cancelled and turned into a hide.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Visible = false;
            }
        }

        private void MainForm_VisibleChanged(object sender, EventArgs e)
        {
            // Runs on both show and hide, so the lists are rebuilt each time.
            this.InitializeValue();
        }

        private void btGetVertex_Click(object sender, EventArgs e)
        {
            this.InitializeValue();
        }
    }
}
