namespace PmxEditor
{
    partial class HandleContext
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナーで生成されたコード

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cmHandleMode = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MenuItem_Invisible = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_MRS_Move = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_MRS_Rotate = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_MRS_Scale = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Move = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Rotate = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Rotate_Org = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Scale = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Scale_Org = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_UbMove = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_UbMoveA = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_UbMoveB = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Para = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_VCopy_Pos = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_VCopy_Rot = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_VCopy_X = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_VCopy_Y = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_VCopy_Z = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_VCopySet_Pos = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_VCopySet_Rot = new System.Windows.Forms.ToolStripMenuItem();
            this.cmHandleMode.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmHandleMode
            // 
            this.cmHandleMode.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Invisible,
            this.toolStripMenuItem8,
            this.MenuItem_MRS_Move,
            this.MenuItem_MRS_Rotate,
            this.MenuItem_MRS_Scale,
            this.toolStripMenuItem1,
            this.MenuItem_Move,
            this.MenuItem_Rotate,
            this.MenuItem_Rotate_Org,
            this.MenuItem_Scale,
            this.MenuItem_Scale_Org,
            this.toolStripMenuItem3,
            this.MenuItem_UbMove,
            this.MenuItem_UbMoveA,
            this.MenuItem_UbMoveB,
            this.toolStripMenuItem2,
            this.MenuItem_Para});
            this.cmHandleMode.Name = "contextMenuStrip1";
            this.cmHandleMode.Size = new System.Drawing.Size(209, 336);
            // 
            // MenuItem_Invisible
            // 
            this.MenuItem_Invisible.Name = "MenuItem_Invisible";
            this.MenuItem_Invisible.Size = new System.Drawing.Size(208, 22);
            this.MenuItem_Invisible.Text = "非表示(&Z)";
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(205, 6);
            // 
            // MenuItem_MRS_Move
            // 
            this.MenuItem_MRS_Move.Name = "MenuItem_MRS_Move";
            this.MenuItem_MRS_Move.Size = new System.Drawing.Size(208, 22);
            this.MenuItem_MRS_Move.Text = "複合 - 移動(&1) (Alt+:ｽｹｰﾙ)";
            // 
            // MenuItem_MRS_Rotate
            // 
            this.MenuItem_MRS_Rotate.Name = "MenuItem_MRS_Rotate";
            this.MenuItem_MRS_Rotate.Size = new System.Drawing.Size(208, 22);
            this.MenuItem_MRS_Rotate.Text = "複合 - 回転(&2)";
            // 
            // MenuItem_MRS_Scale
            // 
            this.MenuItem_MRS_Scale.Name = "MenuItem_MRS_Scale";
            this.MenuItem_MRS_Scale.Size = new System.Drawing.Size(208, 22);
            this.MenuItem_MRS_Scale.Text = "複合 - スケール(&3)";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(205, 6);
            // 
            // MenuItem_Move
            // 
            this.MenuItem_Move.Name = "MenuItem_Move";
            this.MenuItem_Move.Size = new System.Drawing.Size(208, 22);
            this.MenuItem_Move.Text = "移動(&M)";
            // 
            // MenuItem_Rotate
            // 
            this.MenuItem_Rotate.Name = "MenuItem_Rotate";
            this.MenuItem_Rotate.Size = new System.Drawing.Size(208, 22);
            this.MenuItem_Rotate.Text = "回転(&R)";
            // 
            // MenuItem_Rotate_Org
            // 
            this.MenuItem_Rotate_Org.Name = "MenuItem_Rotate_Org";
            this.MenuItem_Rotate_Org.Size = new System.Drawing.Size(208, 22);
            this.MenuItem_Rotate_Org.Text = "回転 - 中心移動(&Q)";
            // 
            // MenuItem_Scale
            // 
            this.MenuItem_Scale.Name = "MenuItem_Scale";
            this.MenuItem_Scale.Size = new System.Drawing.Size(208, 22);
            this.MenuItem_Scale.Text = "スケール(&S)";
            // 
            // MenuItem_Scale_Org
            // 
            this.MenuItem_Scale_Org.Name = "MenuItem_Scale_Org";
            this.MenuItem_Scale_Org.Size = new System.Drawing.Size(208, 22);
            this.MenuItem_Scale_Org.Text = "スケール - 中心移動(&W)";
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(205, 6);
            // 
            // MenuItem_UbMove
            // 
            this.MenuItem_UbMove.Name = "MenuItem_UbMove";
            this.MenuItem_UbMove.Size = new System.Drawing.Size(208, 22);
            this.MenuItem_UbMove.Text = "ひっぱり移動(&P)";
            // 
            // MenuItem_UbMoveA
            // 
            this.MenuItem_UbMoveA.Name = "MenuItem_UbMoveA";
            this.MenuItem_UbMoveA.Size = new System.Drawing.Size(208, 22);
            this.MenuItem_UbMoveA.Text = "ひっぱり移動A(&A)";
            // 
            // MenuItem_UbMoveB
            // 
            this.MenuItem_UbMoveB.Name = "MenuItem_UbMoveB";
            this.MenuItem_UbMoveB.Size = new System.Drawing.Size(208, 22);
            this.MenuItem_UbMoveB.Text = "ひっぱり移動B(&B)";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(205, 6);
            // 
            // MenuItem_Para
            // 
            this.MenuItem_Para.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_VCopy_Pos,
            this.MenuItem_VCopy_Rot,
            this.toolStripMenuItem4,
            this.MenuItem_VCopy_X,
            this.MenuItem_VCopy_Y,
            this.MenuItem_VCopy_Z,
            this.toolStripMenuItem7,
            this.MenuItem_VCopySet_Pos,
            this.MenuItem_VCopySet_Rot});
            this.MenuItem_Para.Name = "MenuItem_Para";
            this.MenuItem_Para.Size = new System.Drawing.Size(208, 22);
            this.MenuItem_Para.Text = "状態(&T)";
            // 
            // MenuItem_VCopy_Pos
            // 
            this.MenuItem_VCopy_Pos.Name = "MenuItem_VCopy_Pos";
            this.MenuItem_VCopy_Pos.Size = new System.Drawing.Size(252, 22);
            this.MenuItem_VCopy_Pos.Text = "位置をベクトルコピー(&P)";
            // 
            // MenuItem_VCopy_Rot
            // 
            this.MenuItem_VCopy_Rot.Name = "MenuItem_VCopy_Rot";
            this.MenuItem_VCopy_Rot.Size = new System.Drawing.Size(252, 22);
            this.MenuItem_VCopy_Rot.Text = "向き(XYZ)をベクトルコピー(&R)";
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(249, 6);
            // 
            // MenuItem_VCopy_X
            // 
            this.MenuItem_VCopy_X.Name = "MenuItem_VCopy_X";
            this.MenuItem_VCopy_X.Size = new System.Drawing.Size(252, 22);
            this.MenuItem_VCopy_X.Text = "X軸方向をベクトルコピー(&X)";
            // 
            // MenuItem_VCopy_Y
            // 
            this.MenuItem_VCopy_Y.Name = "MenuItem_VCopy_Y";
            this.MenuItem_VCopy_Y.Size = new System.Drawing.Size(252, 22);
            this.MenuItem_VCopy_Y.Text = "Y軸方向をベクトルコピー(&Y)";
            // 
            // MenuItem_VCopy_Z
            // 
            this.MenuItem_VCopy_Z.Name = "MenuItem_VCopy_Z";
            this.MenuItem_VCopy_Z.Size = new System.Drawing.Size(252, 22);
            this.MenuItem_VCopy_Z.Text = "Z軸方向をベクトルコピー(&Z)";
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(249, 6);
            // 
            // MenuItem_VCopySet_Pos
            // 
            this.MenuItem_VCopySet_Pos.Name = "MenuItem_VCopySet_Pos";
            this.MenuItem_VCopySet_Pos.Size = new System.Drawing.Size(252, 22);
            this.MenuItem_VCopySet_Pos.Text = "位置をクリップボードから設定(&M)";
            // 
            // MenuItem_VCopySet_Rot
            // 
            this.MenuItem_VCopySet_Rot.Name = "MenuItem_VCopySet_Rot";
            this.MenuItem_VCopySet_Rot.Size = new System.Drawing.Size(252, 22);
            this.MenuItem_VCopySet_Rot.Text = "向き(XYZ)をクリップボードから設定(&N)";
            // 
            // HandleContext
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "HandleContext";
            this.cmHandleMode.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip cmHandleMode;
        public System.Windows.Forms.ToolStripMenuItem MenuItem_MRS_Move;
        public System.Windows.Forms.ToolStripMenuItem MenuItem_MRS_Rotate;
        public System.Windows.Forms.ToolStripMenuItem MenuItem_MRS_Scale;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        public System.Windows.Forms.ToolStripMenuItem MenuItem_Move;
        public System.Windows.Forms.ToolStripMenuItem MenuItem_Rotate;
        public System.Windows.Forms.ToolStripMenuItem MenuItem_Rotate_Org;
        public System.Windows.Forms.ToolStripMenuItem MenuItem_Scale;
        public System.Windows.Forms.ToolStripMenuItem MenuItem_Scale_Org;
        public System.Windows.Forms.ToolStripMenuItem MenuItem_Invisible;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        public System.Windows.Forms.ToolStripMenuItem MenuItem_UbMove;
        public System.Windows.Forms.ToolStripMenuItem MenuItem_UbMoveA;
        public System.Windows.Forms.ToolStripMenuItem MenuItem_UbMoveB;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
        public System.Windows.Forms.ToolStripMenuItem MenuItem_Para;
        public System.Windows.Forms.ToolStripMenuItem MenuItem_VCopy_Pos;
        public System.Windows.Forms.ToolStripMenuItem MenuItem_VCopy_Rot;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        public System.Windows.Forms.ToolStripMenuItem MenuItem_VCopy_X;
        public System.Windows.Forms.ToolStripMenuItem MenuItem_VCopy_Y;
        public System.Windows.Forms.ToolStripMenuItem MenuItem_VCopy_Z;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
        public System.Windows.Forms.ToolStripMenuItem MenuItem_VCopySet_Pos;
        public System.Windows.Forms.ToolStripMenuItem MenuItem_VCopySet_Rot;
    }
}
