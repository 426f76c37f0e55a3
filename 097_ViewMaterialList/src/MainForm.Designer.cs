namespace ViewMaterialList
{
    partial class MainForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.UpdateMaterilaList = new System.Windows.Forms.Button();
            this.SelectSameMaterials = new System.Windows.Forms.Button();
            this.ChangeView1 = new System.Windows.Forms.Button();
            this.ChangeView2 = new System.Windows.Forms.Button();
            this.ChangeView3 = new System.Windows.Forms.Button();
            this.MaterialList = new System.Windows.Forms.DataGridView();
            this.SelectSameTexs = new System.Windows.Forms.Button();
            this.SelectSameSphs = new System.Windows.Forms.Button();
            this.SelectSameToons = new System.Windows.Forms.Button();
            this.UpdateTopMost = new System.Windows.Forms.Button();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.CellCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.CellPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.CellClear = new System.Windows.Forms.ToolStripMenuItem();
            this.UpdateOpacity = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.MaterialList)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // UpdateMaterilaList
            // 
            this.UpdateMaterilaList.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.UpdateMaterilaList.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.UpdateMaterilaList.Location = new System.Drawing.Point(12, 12);
            this.UpdateMaterilaList.Name = "UpdateMaterilaList";
            this.UpdateMaterilaList.Size = new System.Drawing.Size(148, 23);
            this.UpdateMaterilaList.TabIndex = 1;
            this.UpdateMaterilaList.Text = "材質リスト更新";
            this.UpdateMaterilaList.UseVisualStyleBackColor = false;
            this.UpdateMaterilaList.Click += new System.EventHandler(this.UpdateMaterilaList_Click);
            // 
            // SelectSameMaterials
            // 
            this.SelectSameMaterials.Location = new System.Drawing.Point(166, 12);
            this.SelectSameMaterials.Name = "SelectSameMaterials";
            this.SelectSameMaterials.Size = new System.Drawing.Size(121, 23);
            this.SelectSameMaterials.TabIndex = 3;
            this.SelectSameMaterials.Text = "同一材質を選択";
            this.SelectSameMaterials.UseVisualStyleBackColor = true;
            this.SelectSameMaterials.Click += new System.EventHandler(this.SelectSameMaterials_Click);
            // 
            // ChangeView1
            // 
            this.ChangeView1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChangeView1.Location = new System.Drawing.Point(927, 12);
            this.ChangeView1.Name = "ChangeView1";
            this.ChangeView1.Size = new System.Drawing.Size(61, 23);
            this.ChangeView1.TabIndex = 4;
            this.ChangeView1.Text = "View1";
            this.ChangeView1.UseVisualStyleBackColor = true;
            this.ChangeView1.Click += new System.EventHandler(this.ChangeView1_Click);
            // 
            // ChangeView2
            // 
            this.ChangeView2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChangeView2.Location = new System.Drawing.Point(994, 12);
            this.ChangeView2.Name = "ChangeView2";
            this.ChangeView2.Size = new System.Drawing.Size(61, 23);
            this.ChangeView2.TabIndex = 5;
            this.ChangeView2.Text = "View2";
            this.ChangeView2.UseVisualStyleBackColor = true;
            this.ChangeView2.Click += new System.EventHandler(this.ChangeView2_Click);
            // 
            // ChangeView3
            // 
            this.ChangeView3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChangeView3.Location = new System.Drawing.Point(1061, 12);
            this.ChangeView3.Name = "ChangeView3";
            this.ChangeView3.Size = new System.Drawing.Size(61, 23);
            this.ChangeView3.TabIndex = 6;
            this.ChangeView3.Text = "View3";
            this.ChangeView3.UseVisualStyleBackColor = true;
            this.ChangeView3.Click += new System.EventHandler(this.ChangeView3_Click);
            // 
            // MaterialList
            // 
            this.MaterialList.AllowUserToAddRows = false;
            this.MaterialList.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            this.MaterialList.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.MaterialList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.MaterialList.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.MaterialList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.MaterialList.Location = new System.Drawing.Point(13, 41);
            this.MaterialList.Name = "MaterialList";
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.Gainsboro;
            this.MaterialList.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.MaterialList.RowTemplate.Height = 21;
            this.MaterialList.Size = new System.Drawing.Size(1108, 420);
            this.MaterialList.TabIndex = 0;
            this.MaterialList.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.MaterialList_CellDoubleClick);
            this.MaterialList.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.MaterialList_CellMouseClick);
            this.MaterialList.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.MaterialList_CellMouseDoubleClick);
            this.MaterialList.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.MaterialList_CellValueChanged);
            this.MaterialList.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.MaterialList_DataError);
            this.MaterialList.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.MaterialList_RowEnter);
            this.MaterialList.Click += new System.EventHandler(this.MaterialList_Click);
            // 
            // SelectSameTexs
            // 
            this.SelectSameTexs.Location = new System.Drawing.Point(293, 12);
            this.SelectSameTexs.Name = "SelectSameTexs";
            this.SelectSameTexs.Size = new System.Drawing.Size(121, 23);
            this.SelectSameTexs.TabIndex = 7;
            this.SelectSameTexs.Text = "同一テクスチャを選択";
            this.SelectSameTexs.UseVisualStyleBackColor = true;
            this.SelectSameTexs.Click += new System.EventHandler(this.SelectSameTexs_Click);
            // 
            // SelectSameSphs
            // 
            this.SelectSameSphs.Location = new System.Drawing.Point(547, 12);
            this.SelectSameSphs.Name = "SelectSameSphs";
            this.SelectSameSphs.Size = new System.Drawing.Size(121, 23);
            this.SelectSameSphs.TabIndex = 8;
            this.SelectSameSphs.Text = "同一スフィアを選択";
            this.SelectSameSphs.UseVisualStyleBackColor = true;
            this.SelectSameSphs.Click += new System.EventHandler(this.SelectSameSphs_Click);
            // 
            // SelectSameToons
            // 
            this.SelectSameToons.Location = new System.Drawing.Point(420, 12);
            this.SelectSameToons.Name = "SelectSameToons";
            this.SelectSameToons.Size = new System.Drawing.Size(121, 23);
            this.SelectSameToons.TabIndex = 9;
            this.SelectSameToons.Text = "同一Toonを選択";
            this.SelectSameToons.UseVisualStyleBackColor = true;
            this.SelectSameToons.Click += new System.EventHandler(this.SelectSameToons_Click);
            // 
            // UpdateTopMost
            // 
            this.UpdateTopMost.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.UpdateTopMost.Location = new System.Drawing.Point(793, 12);
            this.UpdateTopMost.Name = "UpdateTopMost";
            this.UpdateTopMost.Size = new System.Drawing.Size(61, 23);
            this.UpdateTopMost.TabIndex = 10;
            this.UpdateTopMost.Text = "最前面へ";
            this.UpdateTopMost.UseVisualStyleBackColor = true;
            this.UpdateTopMost.Click += new System.EventHandler(this.UpdateTopMost_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Enabled = false;
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CellCopy,
            this.CellPaste,
            this.CellClear});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(130, 70);
            // 
            // CellCopy
            // 
            this.CellCopy.Enabled = false;
            this.CellCopy.Name = "CellCopy";
            this.CellCopy.Size = new System.Drawing.Size(129, 22);
            this.CellCopy.Text = "CellCopy";
            this.CellCopy.Click += new System.EventHandler(this.CellCopy_Click);
            // 
            // CellPaste
            // 
            this.CellPaste.Enabled = false;
            this.CellPaste.Name = "CellPaste";
            this.CellPaste.Size = new System.Drawing.Size(129, 22);
            this.CellPaste.Text = "CellPaste";
            this.CellPaste.Click += new System.EventHandler(this.CellPaste_Click);
            // 
            // CellClear
            // 
            this.CellClear.Enabled = false;
            this.CellClear.Name = "CellClear";
            this.CellClear.Size = new System.Drawing.Size(129, 22);
            this.CellClear.Text = "CellClear";
            this.CellClear.Click += new System.EventHandler(this.CellClear_Click);
            // 
            // UpdateOpacity
            // 
            this.UpdateOpacity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.UpdateOpacity.Location = new System.Drawing.Point(860, 12);
            this.UpdateOpacity.Name = "UpdateOpacity";
            this.UpdateOpacity.Size = new System.Drawing.Size(61, 23);
            this.UpdateOpacity.TabIndex = 11;
            this.UpdateOpacity.Text = "透明化";
            this.UpdateOpacity.UseVisualStyleBackColor = true;
            this.UpdateOpacity.Click += new System.EventHandler(this.UpdateOpacity_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1133, 476);
            this.Controls.Add(this.UpdateOpacity);
            this.Controls.Add(this.UpdateTopMost);
            this.Controls.Add(this.SelectSameToons);
            this.Controls.Add(this.SelectSameSphs);
            this.Controls.Add(this.SelectSameTexs);
            this.Controls.Add(this.MaterialList);
            this.Controls.Add(this.ChangeView3);
            this.Controls.Add(this.UpdateMaterilaList);
            this.Controls.Add(this.ChangeView2);
            this.Controls.Add(this.SelectSameMaterials);
            this.Controls.Add(this.ChangeView1);
            this.Name = "MainForm";
            this.Text = "MaterialList";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.MaterialList)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button UpdateMaterilaList;
        private System.Windows.Forms.Button SelectSameMaterials;
        private System.Windows.Forms.Button ChangeView2;
        private System.Windows.Forms.Button ChangeView1;
        private System.Windows.Forms.Button ChangeView3;
        private System.Windows.Forms.DataGridView MaterialList;
        private System.Windows.Forms.Button SelectSameTexs;
        private System.Windows.Forms.Button SelectSameSphs;
        private System.Windows.Forms.Button SelectSameToons;
        private System.Windows.Forms.Button UpdateTopMost;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem CellCopy;
        private System.Windows.Forms.ToolStripMenuItem CellPaste;
        private System.Windows.Forms.ToolStripMenuItem CellClear;
        private System.Windows.Forms.Button UpdateOpacity;
    }
}
