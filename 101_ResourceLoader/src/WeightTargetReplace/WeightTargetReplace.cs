/*
 * A PEPlugin plugin that opens one window for moving vertex bone references from chosen bones to
 * other bones. The plugin class registers a menu entry and, on Run, creates the form only while
 * the static Shown flag is false; closing the form clears that flag. On load and on every
 * activation, the form fills four bone combo boxes and a material checklist from the host's
 * current model, rebuilding each list only when names or counts have changed. The execute button
 * picks vertices that no unchecked material uses and rewrites matching bone references. It then
 * writes the model back to the host and refreshes the host's lists and views.
 */
using System;
using System.Collections.Generic;
using PEPlugin;
using PEPlugin.Pmd;

namespace WeightTargetReplace
{
    public class WeightTargetReplace : IPEPlugin
    {
        private Form1 frm;

        public void Run(IPERunArgs args)
        {
            // Shown is static, so repeated Run calls never open a second window while one is open.
            if (!Form1.Shown)
            {
                frm = new Form1(args.Host);
                Form1.Shown = true;
                frm.Show();
            }
        }

        public string Name
        {
            get { return "WeightTargetReplace"; }
        }

        public string Description
        {
            get { return ""; }
        }

        /// <summary>
        /// Reported from the executing assembly's version.
        /// </summary>
        public string Version
        {
            get
            {
                System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
                Version ver = asm.GetName().Version;
                return ver.ToString();
            }
        }

        /// <summary>
        /// A new option object is returned on every access.
        /// </summary>
        public IPEPluginOption Option
        {
            get { return new option(); }
        }

        public void Dispose()
        {
        }

        private class option : IPEPluginOption
        {
            #region IPEPluginOption メンバ

            /// <summary>
            /// The plugin is not run at host startup, but it does get a menu item with the text
            /// below.
            /// </summary>
            public bool Bootup
            {
                get { return false; }
            }

            public bool RegisterMenu
            {
                get { return true; }
            }

            public string RegisterMenuText
            {
                get { return "权重对象骨骼置换"; }
            }

            #endregion
        }
    }

    public class Form1 : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbBoneSrc1;
        private System.Windows.Forms.ComboBox cbBoneSrc2;
        private System.Windows.Forms.ComboBox cbBoneDst2;
        private System.Windows.Forms.ComboBox cbBoneDst1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckedListBox listMaterials;
        private System.Windows.Forms.Button btnSelectAll;
        private System.Windows.Forms.Button btnGo;
        private System.Windows.Forms.CheckBox checkDualBone;
        private System.Windows.Forms.Label lblMessage;

        private IPEPluginHost Host;
        private IPEXPmd pmd;

        /// <summary>
        /// Shared between the plugin class, which sets it, and the form, which clears it on close.
        /// </summary>
        public static bool Shown;

        /// <summary>
        /// 使用されているリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.cbBoneSrc1 = new System.Windows.Forms.ComboBox();
            this.cbBoneSrc2 = new System.Windows.Forms.ComboBox();
            this.cbBoneDst2 = new System.Windows.Forms.ComboBox();
            this.cbBoneDst1 = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.listMaterials = new System.Windows.Forms.CheckedListBox();
            this.btnSelectAll = new System.Windows.Forms.Button();
            this.btnGo = new System.Windows.Forms.Button();
            this.checkDualBone = new System.Windows.Forms.CheckBox();
            this.lblMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(25, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "置換元ボーン:";
            this.cbBoneSrc1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBoneSrc1.FormattingEnabled = true;
            this.cbBoneSrc1.Location = new System.Drawing.Point(103, 18);
            this.cbBoneSrc1.Name = "cbBoneSrc1";
            this.cbBoneSrc1.Size = new System.Drawing.Size(150, 20);
            this.cbBoneSrc1.TabIndex = 1;
            this.cbBoneSrc2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBoneSrc2.Enabled = false;
            this.cbBoneSrc2.FormattingEnabled = true;
            this.cbBoneSrc2.Location = new System.Drawing.Point(266, 18);
            this.cbBoneSrc2.Name = "cbBoneSrc2";
            this.cbBoneSrc2.Size = new System.Drawing.Size(150, 20);
            this.cbBoneSrc2.TabIndex = 2;
            this.cbBoneDst2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBoneDst2.Enabled = false;
            this.cbBoneDst2.FormattingEnabled = true;
            this.cbBoneDst2.Location = new System.Drawing.Point(266, 72);
            this.cbBoneDst2.Name = "cbBoneDst2";
            this.cbBoneDst2.Size = new System.Drawing.Size(150, 20);
            this.cbBoneDst2.TabIndex = 5;
            this.cbBoneDst1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBoneDst1.FormattingEnabled = true;
            this.cbBoneDst1.Location = new System.Drawing.Point(103, 72);
            this.cbBoneDst1.Name = "cbBoneDst1";
            this.cbBoneDst1.Size = new System.Drawing.Size(150, 20);
            this.cbBoneDst1.TabIndex = 4;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(25, 75);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "置換先ボーン:";
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(136, 48);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(17, 12);
            this.label3.TabIndex = 6;
            this.label3.Text = "↓";
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(290, 48);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(17, 12);
            this.label4.TabIndex = 7;
            this.label4.Text = "↓";
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(25, 109);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(55, 12);
            this.label5.TabIndex = 8;
            this.label5.Text = "対象材質:";
            this.listMaterials.CheckOnClick = true;
            this.listMaterials.FormattingEnabled = true;
            this.listMaterials.Location = new System.Drawing.Point(21, 124);
            this.listMaterials.Name = "listMaterials";
            this.listMaterials.Size = new System.Drawing.Size(253, 172);
            this.listMaterials.TabIndex = 9;
            this.btnSelectAll.Location = new System.Drawing.Point(292, 124);
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Size = new System.Drawing.Size(70, 26);
            this.btnSelectAll.TabIndex = 10;
            this.btnSelectAll.Text = "全選択";
            this.btnSelectAll.UseVisualStyleBackColor = true;
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            this.btnGo.Location = new System.Drawing.Point(292, 270);
            this.btnGo.Name = "btnGo";
            this.btnGo.Size = new System.Drawing.Size(124, 26);
            this.btnGo.TabIndex = 11;
            this.btnGo.Text = "実行";
            this.btnGo.UseVisualStyleBackColor = true;
            this.btnGo.Click += new System.EventHandler(this.btnGo_Click);
            this.checkDualBone.AutoSize = true;
            this.checkDualBone.Location = new System.Drawing.Point(327, 47);
            this.checkDualBone.Name = "checkDualBone";
            this.checkDualBone.Size = new System.Drawing.Size(89, 16);
            this.checkDualBone.TabIndex = 13;
            this.checkDualBone.Text = "両ボーン比較";
            this.checkDualBone.UseVisualStyleBackColor = true;
            this.checkDualBone.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            this.lblMessage.Location = new System.Drawing.Point(296, 219);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(119, 39);
            this.lblMessage.TabIndex = 14;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(428, 313);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.checkDualBone);
            this.Controls.Add(this.btnGo);
            this.Controls.Add(this.btnSelectAll);
            this.Controls.Add(this.listMaterials);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cbBoneDst2);
            this.Controls.Add(this.cbBoneDst1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbBoneSrc2);
            this.Controls.Add(this.cbBoneSrc1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form1";
            this.Text = "权重对象骨骼置换";
            this.Activated += new System.EventHandler(this.Form1_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
            ResourceLoader.ResourceApplier.load_resources(this);

        }

        #endregion

        /// <summary>
        /// InitializeComponent also calls load_resources, so resource overrides are in place before
        /// the host is stored.
        /// </summary>
        public Form1(IPEPluginHost host)
        {
            InitializeComponent();
            Host = host;
        }

        /// <summary>
        /// Compares the cached model with a fresh snapshot and rebuilds a list only if the count
        /// differs or a name differs at any index. When the model is unchanged, selections and
        /// checks survive reactivation.
        /// </summary>
        private void RefreshModelInfo()
        {
            int i;
            bool refreshBone = false;
            bool refreshMaterial = false;
            IPEXPmd newPmd = Host.Connector.Pmd.GetCurrentStateEx();

            if (pmd == null)
            {
                refreshBone = true;
                refreshMaterial = true;
            }
            else
            {
                if (pmd.Bone.Count != newPmd.Bone.Count)
                {
                    refreshBone = true;
                }
                else
                {
                    for (i = 0; i < pmd.Bone.Count; i++)
                        if (pmd.Bone[i].Name != newPmd.Bone[i].Name)
                        {
                            refreshBone = true;
                            break;
                        }
                }

                if (pmd.Material.Count != newPmd.Material.Count)
                {
                    refreshMaterial = true;
                }
                else
                {
                    for (i = 0; i < pmd.Material.Count; i++)
                        if (pmd.Material[i].Name != newPmd.Material[i].Name)
                        {
                            refreshMaterial = true;
                            break;
                        }
                }
            }

            System.Windows.Forms.ComboBox[] cb =
                { cbBoneSrc1, cbBoneSrc2, cbBoneDst1, cbBoneDst2 };

            if (refreshBone)
            {
                for (int j = 0; j < cb.Length; j++)
                {
                    cb[j].Items.Clear();
                    for (i = 0; i < newPmd.Bone.Count; i++)
                    {
                        // Example: bone 7 named "arm" appears as "  7: arm", so the item index
                        // equals the bone index.
                        cb[j].Items.Add(i.ToString().PadLeft(3) + ": " + newPmd.Bone[i].Name);
                    }
                    // Each box starts on the host's selected bone, falling back to the first item
                    // if nothing is selected.
                    cb[j].SelectedIndex = Host.Connector.Form.SelectedBoneIndex;
                    if ((cb[j].SelectedIndex < 0) && (cb[j].Items.Count > 0)) cb[j].SelectedIndex = 0;
                }
            }

            if (refreshMaterial)
            {
                listMaterials.Items.Clear();
                for (i = 0; i < newPmd.Material.Count; i++)
                {
                    listMaterials.Items.Add(i.ToString().PadLeft(3) + ": " + newPmd.Material[i].Name);
                    // After a rebuild, every material starts checked.
                    listMaterials.SetItemChecked(i, true);
                }
            }

            // This cached snapshot is what btnGo_Click edits and writes back.
            pmd = newPmd;
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            RefreshModelInfo();
        }

        private void Form1_Activated(object sender, EventArgs e)
        {
            RefreshModelInfo();
            lblMessage.Text = "";
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // The second source and target boxes can only be edited in dual-bone mode.
            cbBoneSrc2.Enabled = checkDualBone.Checked;
            cbBoneDst2.Enabled = checkDualBone.Checked;
        }

        /// <summary>
        /// Removes the checked materials and keeps the unchecked ones. A vertex is returned only if
        /// no face of any unchecked material uses it. Example: with materials 0 to 2 and only
        /// material 1 checked, a vertex shared by materials 1 and 2 is excluded. The cost grows
        /// with vertex count times the face count of the unchecked materials.
        /// </summary>
        private List<IPEXVertex> GetTargetVertexs()
        {
            int i;

            List<IPEXMaterial> materials = new List<IPEXMaterial>();
            materials.AddRange(pmd.Material);

            // Marking with null first keeps the list positions equal to the checklist indices
            // while the marks are set.
            foreach (int index in listMaterials.CheckedIndices)
                materials[index] = null;

            // Removing backward keeps the remaining indices from shifting during the loop.
            for (i = materials.Count - 1; i >= 0; i--)
                if (materials[i] == null) materials.RemoveAt(i);

            List<IPEXVertex> targetVertexes = new List<IPEXVertex>();

            bool isInListedMaterial = false;
            foreach (IPEXVertex checkVertex in pmd.Vertex)
            {
                isInListedMaterial = false;
                foreach (IPEXMaterial m in materials)
                {
                    foreach (IPEXFace f in m.Faces)
                    {
                        // 素直には、 if(f.Vertex1 == checkVertex || ... でよい
                        if (f.Vertex1.Equals(checkVertex) || f.Vertex2.Equals(checkVertex) || f.Vertex3.Equals(checkVertex))
                        {
                            isInListedMaterial = true;
                            break;
                        }
                    }
                    if (isInListedMaterial) break;
                }
                if (!isInListedMaterial) targetVertexes.Add(checkVertex);
            }

            return targetVertexes;
        }

        private void btnGo_Click(object sender, EventArgs e)
        {
            lblMessage.Text = "处理中...";
            // Lets the label repaint before the loop blocks the UI thread.
            System.Windows.Forms.Application.DoEvents();

            System.Windows.Forms.ComboBox[] cb =
                { cbBoneSrc1, cbBoneSrc2, cbBoneDst1, cbBoneDst2 };

            foreach (System.Windows.Forms.ComboBox cbb in cb)
            {
                // All four boxes must have a selection, even when dual-bone mode is off.
                if (cbb.SelectedIndex < 0)
                {
                    lblMessage.Text = "骨骼没有被选中。";
                    return;
                }
            }

            IPEXBone boneSrc1 = pmd.Bone[cbBoneSrc1.SelectedIndex];
            IPEXBone boneDst1 = pmd.Bone[cbBoneDst1.SelectedIndex];
            IPEXBone boneSrc2 = pmd.Bone[cbBoneSrc2.SelectedIndex];
            IPEXBone boneDst2 = pmd.Bone[cbBoneDst2.SelectedIndex];

            List<IPEXVertex> targetVertexes = GetTargetVertexs();
            int counter = 0;

            // In single mode, any reference to source 1 in Bone1 or Bone2 becomes target 1. In
            // dual mode, the pair (source 1, source 2) in either order becomes (target 1, target
            // 2) with the same orientation. Example: Bone1=B, Bone2=A with sources A,B and targets
            // C,D gives Bone1=D, Bone2=C. The counter counts replacements, so a vertex whose two
            // bones both equal source 1 counts twice in single mode.
            foreach (IPEXVertex v in targetVertexes)
            {
                // 素直には if (v.Bone1 == boneSrc1) でよい
                if (v.Bone1.Equals(boneSrc1))
                {
                    if (checkDualBone.Checked)
                    {
                        if (v.Bone2.Equals(boneSrc2))
                        {
                            v.Bone1 = boneDst1;
                            v.Bone2 = boneDst2;
                            counter++;
                        }
                    }
                    else
                    {
                        v.Bone1 = boneDst1;
                        counter++;
                    }
                }
                // This check reads Bone1 and Bone2 after the first branch may already have
                // rewritten them.
                if (v.Bone2.Equals(boneSrc1))
                {
                    if (checkDualBone.Checked)
                    {
                        if (v.Bone1.Equals(boneSrc2))
                        {
                            v.Bone2 = boneDst1;
                            v.Bone1 = boneDst2;
                            counter++;
                        }
                    }
                    else
                    {
                        v.Bone2 = boneDst1;
                        counter++;
                    }
                }

                // When both references end up equal, the weight is set to 100.
                if (v.Bone1.Equals(v.Bone2))
                {
                    v.Weight = 100;
                }
            }

            lblMessage.Text = counter.ToString() + "个顶点改写完成了。";
            // Writes the edited snapshot back, then refreshes the host's lists, the model view and
            // the transform view.
            Host.Connector.Pmd.UpdateEx(pmd);
            Host.Connector.Form.UpdateList(UpdateObject.All);
            Host.Connector.View.PMDView.UpdateModel();
            Host.Connector.View.PMDView.UpdateView();
            Host.Connector.View.TransformView.UpdateView();
        }

        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            // Works as a toggle: if any item is unchecked, all items are checked; if all are
            // checked, all are unchecked.
            bool check = (listMaterials.Items.Count != listMaterials.CheckedItems.Count);

            for (int i = 0; i < listMaterials.Items.Count; i++)
                listMaterials.SetItemChecked(i, check);
        }

        private void Form1_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // Clearing the flag lets the next Run create a new window.
            Shown = false;
        }
    }
}
