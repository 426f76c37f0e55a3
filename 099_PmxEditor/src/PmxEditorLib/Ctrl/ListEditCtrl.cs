/*
 * A strip of six buttons for list editing: move to top, up one, down one, to bottom, add and
 * delete. The control does no list work itself. Each button's Click is raised again as one of the
 * public Event_ events, with the button as sender, so the owning form decides what each press
 * does. Tooltips are attached after the buttons are laid out.
 */
using System;
using System.Windows.Forms;

namespace PmxEditorLib.Ctrl
{
    /// <summary>
    /// リスト操作コントロールクラス
    /// </summary>
    class ListEditCtrl : UserControl
    {
        private ToolTip m_tip;

        private System.ComponentModel.IContainer components = null;
        public Button btnTop;
        public Button btnUp;
        public Button btnDown;
        public Button btnBottom;
        public Button btnAdd;
        public Button btnDelete;

        public event EventHandler Event_Top;
        public event EventHandler Event_Up;
        public event EventHandler Event_Bottom;
        public event EventHandler Event_Down;
        public event EventHandler Event_Add;
        public event EventHandler Event_Delete;

        public ListEditCtrl()
        {
            InitializeComponent();

            // Handlers are wired after InitializeComponent, because the buttons do not exist
            // before it runs.
            btnTop.Click += new EventHandler(Event_btnTop_Click);
            btnUp.Click += new EventHandler(Event_btnUp_Click);
            btnBottom.Click += new EventHandler(Event_btnBottom_Click);
            btnDown.Click += new EventHandler(Event_btnDown_Click);
            btnAdd.Click += new EventHandler(Event_btnAdd_Click);
            btnDelete.Click += new EventHandler(Event_btnDelete_Click);

            m_tip = new ToolTip();
            // A single ToolTip instance serves all six buttons.
            PmxEditor.CE.SetToolTipParam(m_tip, true, 300, 10);

            m_tip.SetToolTip(this.btnTop, "先頭へ移動");
            m_tip.SetToolTip(this.btnUp, "一つ上へ移動");
            m_tip.SetToolTip(this.btnBottom, "末尾へ移動");
            m_tip.SetToolTip(this.btnDown, "一つ下へ移動");
            m_tip.SetToolTip(this.btnAdd, "新規追加");
            m_tip.SetToolTip(this.btnDelete, "削除");
        }

        private void Event_btnTop_Click(object sender, EventArgs e)
        {
            try
            {
                // The null check makes a press with no subscriber do nothing. Any exception thrown
                // by a subscriber is caught and dropped here, so it never propagates out of the
                // button's Click.
                if (this.Event_Top != null) { this.Event_Top(sender, e); }
            }
            catch (Exception) { }
        }

        private void Event_btnUp_Click(object sender, EventArgs e)
        {
            try
            {
                // Same pattern for the other five buttons: forward if subscribed, and swallow any
                // exception.
                if (this.Event_Up != null) { this.Event_Up(sender, e); }
            }
            catch (Exception) { }
        }

        private void Event_btnBottom_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.Event_Bottom != null) { this.Event_Bottom(sender, e); }
            }
            catch (Exception) { }
        }

        private void Event_btnDown_Click(object sender, EventArgs e)
        {
            try
            {
                if(this.Event_Down != null){this.Event_Down(sender, e);}
            }catch(Exception){}
        }

        private void Event_btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                if(this.Event_Add != null){this.Event_Add(sender, e);}
            }catch(Exception){}
        }

        private void Event_btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.Event_Delete != null) { this.Event_Delete(sender, e); }
            }catch(Exception){}
        }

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

        #region コンポーネント デザイナーで生成されたコード

        /// <summary>
        /// Buttons are 26 x 20, placed side by side from x = 2 in steps of 26, so the last one ends
        /// at 158 inside the 160 x 20 control. AutoScaleMode None keeps these pixel sizes fixed.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnTop = new System.Windows.Forms.Button();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.btnBottom = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnTop
            // 
            this.btnTop.Location = new System.Drawing.Point(2, 0);
            this.btnTop.Margin = new System.Windows.Forms.Padding(0);
            this.btnTop.Name = "btnTop";
            this.btnTop.Size = new System.Drawing.Size(26, 20);
            this.btnTop.TabIndex = 0;
            this.btnTop.Text = "頂";
            this.btnTop.UseVisualStyleBackColor = true;
            // 
            // btnUp
            // 
            this.btnUp.Location = new System.Drawing.Point(28, 0);
            this.btnUp.Margin = new System.Windows.Forms.Padding(0);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(26, 20);
            this.btnUp.TabIndex = 1;
            this.btnUp.Text = "↑";
            this.btnUp.UseVisualStyleBackColor = true;
            // 
            // btnDown
            // 
            this.btnDown.Location = new System.Drawing.Point(54, 0);
            this.btnDown.Margin = new System.Windows.Forms.Padding(0);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(26, 20);
            this.btnDown.TabIndex = 2;
            this.btnDown.Text = "↓";
            this.btnDown.UseVisualStyleBackColor = true;
            // 
            // btnBottom
            // 
            this.btnBottom.Location = new System.Drawing.Point(80, 0);
            this.btnBottom.Margin = new System.Windows.Forms.Padding(0);
            this.btnBottom.Name = "btnBottom";
            this.btnBottom.Size = new System.Drawing.Size(26, 20);
            this.btnBottom.TabIndex = 3;
            this.btnBottom.Text = "底";
            this.btnBottom.UseVisualStyleBackColor = true;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(106, 0);
            this.btnAdd.Margin = new System.Windows.Forms.Padding(0);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(26, 20);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.Text = "+";
            this.btnAdd.UseVisualStyleBackColor = true;
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(132, 0);
            this.btnDelete.Margin = new System.Windows.Forms.Padding(0);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(26, 20);
            this.btnDelete.TabIndex = 5;
            this.btnDelete.Text = "×";
            this.btnDelete.UseVisualStyleBackColor = true;
            // 
            // ListEditCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnBottom);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.btnTop);
            this.Name = "ListEditCtrl";
            this.Size = new System.Drawing.Size(160, 20);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
