using System.ComponentModel;
using System.Windows.Forms;

namespace SelectVertexList
{
    partial class MainForm
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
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

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.GetSelectedVertexs = new System.Windows.Forms.Button();
            this.ViewVertexList = new System.Windows.Forms.DataGridView();
            this.UpdateOpacity = new System.Windows.Forms.Button();
            this.ChangeView1 = new System.Windows.Forms.Button();
            this.ChangeView2 = new System.Windows.Forms.Button();
            this.ChangeView3 = new System.Windows.Forms.Button();
            this.UpdateTopMost = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.ViewVertexList)).BeginInit();
            this.SuspendLayout();
            // 
            // GetSelectedVertexs
            // 
            this.GetSelectedVertexs.Location = new System.Drawing.Point(12, 2);
            this.GetSelectedVertexs.Name = "GetSelectedVertexs";
            this.GetSelectedVertexs.Size = new System.Drawing.Size(134, 23);
            this.GetSelectedVertexs.TabIndex = 0;
            this.GetSelectedVertexs.Text = "選択頂点リストを取得";
            this.GetSelectedVertexs.UseVisualStyleBackColor = true;
            this.GetSelectedVertexs.Click += new System.EventHandler(this.GetSelectedVertexs_Click);
            // 
            // ViewVertexList
            // 
            this.ViewVertexList.AllowUserToAddRows = false;
            this.ViewVertexList.AllowUserToDeleteRows = false;
            this.ViewVertexList.AllowUserToOrderColumns = true;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.ViewVertexList.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.ViewVertexList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ViewVertexList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.ViewVertexList.Location = new System.Drawing.Point(12, 31);
            this.ViewVertexList.Name = "ViewVertexList";
            this.ViewVertexList.ReadOnly = true;
            this.ViewVertexList.RowTemplate.Height = 21;
            this.ViewVertexList.Size = new System.Drawing.Size(968, 543);
            this.ViewVertexList.TabIndex = 2;
            this.ViewVertexList.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.ViewVertexList_CellDoubleClick);
            this.ViewVertexList.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.ViewVertexList_ColumnHeaderMouseClick);
            this.ViewVertexList.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.ViewVertexList_RowEnter);
            // 
            // UpdateOpacity
            // 
            this.UpdateOpacity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.UpdateOpacity.Location = new System.Drawing.Point(704, 2);
            this.UpdateOpacity.Name = "UpdateOpacity";
            this.UpdateOpacity.Size = new System.Drawing.Size(72, 23);
            this.UpdateOpacity.TabIndex = 3;
            this.UpdateOpacity.Text = "透明化";
            this.UpdateOpacity.UseVisualStyleBackColor = true;
            this.UpdateOpacity.Click += new System.EventHandler(this.UpdateOpacity_Click);
            // 
            // ChangeView1
            // 
            this.ChangeView1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChangeView1.Location = new System.Drawing.Point(782, 2);
            this.ChangeView1.Name = "ChangeView1";
            this.ChangeView1.Size = new System.Drawing.Size(62, 23);
            this.ChangeView1.TabIndex = 4;
            this.ChangeView1.Text = "View1";
            this.ChangeView1.UseVisualStyleBackColor = true;
            this.ChangeView1.Click += new System.EventHandler(this.ChangeView1_Click);
            // 
            // ChangeView2
            // 
            this.ChangeView2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChangeView2.Location = new System.Drawing.Point(850, 2);
            this.ChangeView2.Name = "ChangeView2";
            this.ChangeView2.Size = new System.Drawing.Size(62, 23);
            this.ChangeView2.TabIndex = 5;
            this.ChangeView2.Text = "View2";
            this.ChangeView2.UseVisualStyleBackColor = true;
            this.ChangeView2.Click += new System.EventHandler(this.ChangeView2_Click);
            // 
            // ChangeView3
            // 
            this.ChangeView3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChangeView3.Location = new System.Drawing.Point(918, 2);
            this.ChangeView3.Name = "ChangeView3";
            this.ChangeView3.Size = new System.Drawing.Size(62, 23);
            this.ChangeView3.TabIndex = 6;
            this.ChangeView3.Text = "View3";
            this.ChangeView3.UseVisualStyleBackColor = true;
            this.ChangeView3.Click += new System.EventHandler(this.ChangeView3_Click);
            // 
            // UpdateTopMost
            // 
            this.UpdateTopMost.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.UpdateTopMost.Location = new System.Drawing.Point(626, 2);
            this.UpdateTopMost.Name = "UpdateTopMost";
            this.UpdateTopMost.Size = new System.Drawing.Size(72, 23);
            this.UpdateTopMost.TabIndex = 7;
            this.UpdateTopMost.Text = "最前面へ";
            this.UpdateTopMost.UseVisualStyleBackColor = true;
            this.UpdateTopMost.Click += new System.EventHandler(this.UpdateTopMost_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(994, 586);
            this.Controls.Add(this.UpdateTopMost);
            this.Controls.Add(this.ChangeView3);
            this.Controls.Add(this.ChangeView2);
            this.Controls.Add(this.ChangeView1);
            this.Controls.Add(this.UpdateOpacity);
            this.Controls.Add(this.ViewVertexList);
            this.Controls.Add(this.GetSelectedVertexs);
            this.Name = "MainForm";
            this.Text = "選択頂点リストの個別選択";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.ViewVertexList)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Button GetSelectedVertexs;
        private DataGridView ViewVertexList;
        private Button UpdateOpacity;
        private Button ChangeView1;
        private Button ChangeView2;
        private Button ChangeView3;
        private Button UpdateTopMost;
    }
}
