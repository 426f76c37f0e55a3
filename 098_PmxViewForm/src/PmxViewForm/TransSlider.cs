/*
 * Provides a pose slider window that blends a model between two poses, A and B. Poses come from
 * VPD files, from the model's current state, or from an SPD slider file. CreateSliderValue pairs
 * the two poses by bone and morph name, keeps only the entries whose values differ, and builds one
 * sub-slider per entry in pnlAp, with morphs first and bones after. Moving the main slider or a
 * sub-slider runs SetSliderValue, which interpolates each entry and writes the result into the
 * parent TransformView's transform model and morph rates, then refreshes the view once.
 * SetParentView must be called before any pose is set, because slider building and value updates
 * reach the model through m_parentView.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using PmxLib;
using PmxEditor;
using SlimDX;
using System.IO;

namespace PmxViewForm
{
    /// <summary>
    /// TransformView用スライダフォーム
    /// </summary>
    internal class TransSlider : Form
    {
        /// <summary>ポーズA</summary>
        public Vpd PoseA { get; private set; }

        /// <summary>ポーズB</summary>
        public Vpd PoseB { get; private set; }

        /// <summary>ボーンスライダ値</summary>
        public PSliderBoneData[] BoneSliderValue { get; private set; }

        /// <summary>PoseSlider可能なモーフ</summary>
        public PSliderMorphData[] MorphSliderValue { get; private set; }

        //----------

        private TransformView m_parentView; // 親View
        /// <summary>
        /// Number of morph sliders at the front of pnlAp.Controls, set by CreateSliderApCtrl. Bone
        /// slider i sits at control index i + m_morphCount, so with 3 morphs bone 0 is control 3.
        /// </summary>
        private int m_morphCount;           // 可変形状モーフ数
        /// <summary>
        /// True only while this class sets a sub-slider value itself. The sub-slider ValueChanged
        /// and ValueUpdated handlers return early while it is set, so a programmatic SetValue
        /// neither re-enters SetSliderValue nor records an undo step.
        /// </summary>
        private bool m_initFlag;            // 初期化時フラグ

        /// <summary>フォームを隠す</summary>
        public FormCloseHide CloseHide { get; private set; }

        //--------------------

        /// <summary>構築</summary>
        public TransSlider()
        {
            InitializeComponent();
            CloseHide = new FormCloseHide(this);

            // Clear touches only controls and local data, not m_parentView, so it can run here
            // before SetParentView. It leaves both poses null and both slider arrays empty.
            this.Clear();
            this.pSlider.CheckMode = false;
            this.pSlider.ValueChanged += pSlider_ValueChanged;
            this.pSlider.ValueUpdated += pSlider_ValueUpdated;

            // The form itself accepts .spd drops through Event_DragDrop, while each pose label
            // accepts a .vpd drop for its own pose. All three share Event_DragEnter.
            this.AllowDrop = true;
            this.DragEnter += Event_DragEnter;
            this.DragDrop += Event_DragDrop;
            lblPoseA.AllowDrop = true;
            lblPoseA.DragEnter += Event_DragEnter;
            lblPoseA.DragDrop += Event_DragDrop_PoseA;
            lblPoseB.AllowDrop = true;
            lblPoseB.DragEnter += Event_DragEnter;
            lblPoseB.DragDrop += Event_DragDrop_PoseB;

            // A left click on a pose label jumps the main slider to that end: 0 for pose A and 1
            // for pose B.
            lblPoseA.MouseDown += (sender, e) =>
            {
                if (e.Button == MouseButtons.Left)
                {
                    pSlider.SetValue(0d);
                }
            };
            lblPoseB.MouseDown += (sender, e) =>
            {
                if (e.Button == MouseButtons.Left)
                {
                    pSlider.SetValue(1d);
                }
            };
        }

        /// <summary>親フォーム指定</summary>
        /// <param name="parentView"></param>
        public void SetParentView(TransformView parentView)
        {
            // Making the view the Owner ties this window to it. The view is also kept because
            // every model, transform and undo access goes through it.
            this.Owner = parentView;

            this.m_parentView = parentView;
            // Undo and Redo start disabled in the designer and are enabled from the undo manager's
            // count events. Exceptions inside these handlers are ignored.
            this.m_parentView.TransDraw.TransUndoManager.UndoCountChanged += (sender, e) =>
            {
                try
                {
                    MenuItem_Undo.Enabled = (m_parentView.TransDraw.TransUndoManager.UndoCount != 0);
                }
                catch (Exception)
                {
                }
            };
            this.m_parentView.TransDraw.TransUndoManager.RedoCountChanged += (sender, e) =>
            {
                try
                {
                    MenuItem_Redo.Enabled = (m_parentView.TransDraw.TransUndoManager.RedoCount != 0);
                }
                catch (Exception)
                {
                }
            };
        }

        private void MenuItem_Undo_Click(object sender, EventArgs e)
        {
            try
            {
                // Delegates to the view's undo manager and ignores any exception. The menu's
                // enabled state follows the count events wired in SetParentView.
                m_parentView.TransDraw.TransUndoManager.Undo();
            }
            catch (Exception)
            {
            }
        }

        private void MenuItem_Redo_Click(object sender, EventArgs e)
        {
            try
            {
                m_parentView.TransDraw.TransUndoManager.Redo();
            }
            catch (Exception)
            {
            }
        }

        //----------------------------

        /// <summary>解放</summary>
        protected override void Dispose(bool disposing)
        {
            // Sub-slider handlers are detached and the panel is emptied before the designer
            // components are disposed.
            this.ClearApSliders();

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>必要なデザイナ変数です。</summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// このメソッドの内容をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.MenuItem_File = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Open = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_LoadVpd_PoseA = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_LoadVpd_PoseB = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Edit = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Init = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Undo = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Redo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SetPoseA = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SetPoseB = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_ClearCheck = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_ReverseAB = new System.Windows.Forms.ToolStripMenuItem();
            this.lblPoseA = new System.Windows.Forms.Label();
            this.lblPoseB = new System.Windows.Forms.Label();
            this.pnlAp = new PmxEditor.SlidePanel();
            this.pSlider = new PmxViewForm.PSliderCtrl();
            this.MenuItem_SyncCheck = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_File,
            this.MenuItem_Edit});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(284, 26);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // MenuItem_File
            // 
            this.MenuItem_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Open,
            this.MenuItem_Save,
            this.toolStripMenuItem2,
            this.MenuItem_LoadVpd_PoseA,
            this.MenuItem_LoadVpd_PoseB});
            this.MenuItem_File.Name = "MenuItem_File";
            this.MenuItem_File.Size = new System.Drawing.Size(85, 22);
            this.MenuItem_File.Text = "ファイル(&F)";
            // 
            // MenuItem_Open
            // 
            this.MenuItem_Open.Name = "MenuItem_Open";
            this.MenuItem_Open.Size = new System.Drawing.Size(293, 22);
            this.MenuItem_Open.Text = "スライダ変形の読み込み(&O)";
            this.MenuItem_Open.Click += new System.EventHandler(this.MenuItem_Open_Click);
            // 
            // MenuItem_Save
            // 
            this.MenuItem_Save.Name = "MenuItem_Save";
            this.MenuItem_Save.Size = new System.Drawing.Size(293, 22);
            this.MenuItem_Save.Text = "スライダ変形の保存(&S)";
            this.MenuItem_Save.Click += new System.EventHandler(this.MenuItem_Save_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(290, 6);
            // 
            // MenuItem_LoadVpd_PoseA
            // 
            this.MenuItem_LoadVpd_PoseA.Name = "MenuItem_LoadVpd_PoseA";
            this.MenuItem_LoadVpd_PoseA.Size = new System.Drawing.Size(293, 22);
            this.MenuItem_LoadVpd_PoseA.Text = "Vpdファイルから取り込み - ポーズA(&A)";
            this.MenuItem_LoadVpd_PoseA.Click += new System.EventHandler(this.MenuItem_LoadVpd_PoseA_Click);
            // 
            // MenuItem_LoadVpd_PoseB
            // 
            this.MenuItem_LoadVpd_PoseB.Name = "MenuItem_LoadVpd_PoseB";
            this.MenuItem_LoadVpd_PoseB.Size = new System.Drawing.Size(293, 22);
            this.MenuItem_LoadVpd_PoseB.Text = "Vpdファイルから取り込み - ポーズB(&B)";
            this.MenuItem_LoadVpd_PoseB.Click += new System.EventHandler(this.MenuItem_LoadVpd_PoseB_Click);
            // 
            // MenuItem_Edit
            // 
            this.MenuItem_Edit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_SyncCheck,
            this.toolStripMenuItem6,
            this.MenuItem_Init,
            this.toolStripMenuItem1,
            this.MenuItem_Undo,
            this.MenuItem_Redo,
            this.toolStripMenuItem3,
            this.MenuItem_SetPoseA,
            this.MenuItem_SetPoseB,
            this.toolStripMenuItem4,
            this.MenuItem_ClearCheck,
            this.toolStripMenuItem5,
            this.MenuItem_ReverseAB});
            this.MenuItem_Edit.Name = "MenuItem_Edit";
            this.MenuItem_Edit.Size = new System.Drawing.Size(61, 22);
            this.MenuItem_Edit.Text = "編集(&E)";
            // 
            // MenuItem_Init
            // 
            this.MenuItem_Init.Name = "MenuItem_Init";
            this.MenuItem_Init.Size = new System.Drawing.Size(237, 22);
            this.MenuItem_Init.Text = "初期化(&I)";
            this.MenuItem_Init.Click += new System.EventHandler(this.MenuItem_Init_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(234, 6);
            // 
            // MenuItem_Undo
            // 
            this.MenuItem_Undo.Enabled = false;
            this.MenuItem_Undo.Name = "MenuItem_Undo";
            this.MenuItem_Undo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this.MenuItem_Undo.Size = new System.Drawing.Size(237, 22);
            this.MenuItem_Undo.Text = "変形状態を戻す(&U)";
            this.MenuItem_Undo.Click += new System.EventHandler(this.MenuItem_Undo_Click);
            // 
            // MenuItem_Redo
            // 
            this.MenuItem_Redo.Enabled = false;
            this.MenuItem_Redo.Name = "MenuItem_Redo";
            this.MenuItem_Redo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y)));
            this.MenuItem_Redo.Size = new System.Drawing.Size(237, 22);
            this.MenuItem_Redo.Text = "変形状態を進める(&R)";
            this.MenuItem_Redo.Click += new System.EventHandler(this.MenuItem_Redo_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(234, 6);
            // 
            // MenuItem_SetPoseA
            // 
            this.MenuItem_SetPoseA.Name = "MenuItem_SetPoseA";
            this.MenuItem_SetPoseA.Size = new System.Drawing.Size(237, 22);
            this.MenuItem_SetPoseA.Text = "現在の形状を取り込み - A(&A)";
            this.MenuItem_SetPoseA.Click += new System.EventHandler(this.MenuItem_SetPoseA_Click);
            // 
            // MenuItem_SetPoseB
            // 
            this.MenuItem_SetPoseB.Name = "MenuItem_SetPoseB";
            this.MenuItem_SetPoseB.Size = new System.Drawing.Size(237, 22);
            this.MenuItem_SetPoseB.Text = "現在の形状を取り込み - B(&B)";
            this.MenuItem_SetPoseB.Click += new System.EventHandler(this.MenuItem_SetPoseB_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(234, 6);
            // 
            // MenuItem_ClearCheck
            // 
            this.MenuItem_ClearCheck.Name = "MenuItem_ClearCheck";
            this.MenuItem_ClearCheck.Size = new System.Drawing.Size(237, 22);
            this.MenuItem_ClearCheck.Text = "全チェック解除(&C)";
            this.MenuItem_ClearCheck.Click += new System.EventHandler(this.MenuItem_ClearCheck_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(234, 6);
            // 
            // MenuItem_ReverseAB
            // 
            this.MenuItem_ReverseAB.Name = "MenuItem_ReverseAB";
            this.MenuItem_ReverseAB.Size = new System.Drawing.Size(237, 22);
            this.MenuItem_ReverseAB.Text = "AB反転(&R)";
            this.MenuItem_ReverseAB.Click += new System.EventHandler(this.MenuItem_ReverseAB_Click);
            // 
            // lblPoseA
            // 
            this.lblPoseA.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblPoseA.Location = new System.Drawing.Point(12, 35);
            this.lblPoseA.Name = "lblPoseA";
            this.lblPoseA.Size = new System.Drawing.Size(49, 31);
            this.lblPoseA.TabIndex = 1;
            this.lblPoseA.Text = "Pose A";
            this.lblPoseA.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblPoseB
            // 
            this.lblPoseB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPoseB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblPoseB.Location = new System.Drawing.Point(223, 35);
            this.lblPoseB.Name = "lblPoseB";
            this.lblPoseB.Size = new System.Drawing.Size(49, 31);
            this.lblPoseB.TabIndex = 1;
            this.lblPoseB.Text = "Pose B";
            this.lblPoseB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnlAp
            // 
            this.pnlAp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlAp.AutoScroll = true;
            this.pnlAp.Location = new System.Drawing.Point(12, 81);
            this.pnlAp.Name = "pnlAp";
            this.pnlAp.Size = new System.Drawing.Size(260, 286);
            this.pnlAp.TabIndex = 5;
            // 
            // pSlider
            // 
            this.pSlider.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pSlider.CheckMode = false;
            this.pSlider.CheckOnEnable = true;
            this.pSlider.IntegerMode = false;
            this.pSlider.Location = new System.Drawing.Point(67, 41);
            this.pSlider.Name = "pSlider";
            this.pSlider.NameLabelText = "-";
            this.pSlider.NameWidth = 0;
            this.pSlider.Size = new System.Drawing.Size(150, 20);
            this.pSlider.SliderMaxValue = 1D;
            this.pSlider.SliderMinValue = 0D;
            this.pSlider.SliderValue = 0;
            this.pSlider.TabIndex = 2;
            // 
            // MenuItem_SyncCheck
            // 
            this.MenuItem_SyncCheck.Checked = true;
            this.MenuItem_SyncCheck.CheckOnClick = true;
            this.MenuItem_SyncCheck.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_SyncCheck.Name = "MenuItem_SyncCheck";
            this.MenuItem_SyncCheck.Size = new System.Drawing.Size(237, 22);
            this.MenuItem_SyncCheck.Text = "チェック同期モード(&S)";
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(234, 6);
            // 
            // TransSlider
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 378);
            this.Controls.Add(this.pnlAp);
            this.Controls.Add(this.pSlider);
            this.Controls.Add(this.lblPoseB);
            this.Controls.Add(this.lblPoseA);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 200);
            this.Name = "TransSlider";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = TitleText;
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private MenuStrip menuStrip1;
        private ToolStripMenuItem MenuItem_File;
        private ToolStripMenuItem MenuItem_Edit;
        private Label lblPoseA;
        private Label lblPoseB;
        /// <summary>
        /// Main slider, set to the range 0 to 1 in InitializeComponent. Its value is the blend
        /// factor between pose A and pose B.
        /// </summary>
        private PSliderCtrl pSlider;
        /// <summary>
        /// Holds one sub-slider per entry, morph rows first and bone rows after. This control order
        /// is the index mapping every handler relies on.
        /// </summary>
        private PmxEditor.SlidePanel pnlAp;
        private ToolStripMenuItem MenuItem_SetPoseA;
        private ToolStripMenuItem MenuItem_SetPoseB;
        private ToolStripMenuItem MenuItem_Init;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem MenuItem_LoadVpd_PoseA;
        private ToolStripMenuItem MenuItem_Open;
        private ToolStripMenuItem MenuItem_Save;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem MenuItem_LoadVpd_PoseB;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem MenuItem_ReverseAB;
        private ToolStripMenuItem MenuItem_Undo;
        private ToolStripMenuItem MenuItem_Redo;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem MenuItem_ClearCheck;
        private ToolStripSeparator toolStripMenuItem5;
        /// <summary>
        /// Checked by default and toggled on click. SetSliderValue reads it to choose the sync
        /// rule.
        /// </summary>
        private ToolStripMenuItem MenuItem_SyncCheck;
        private ToolStripSeparator toolStripMenuItem6;

        //--------------------
        
        /// <summary>タイトルのデフォルト部分</summary>
        public const string TitleText = "PoseSlider";

        /// <summary>タイトル文字列設定</summary>
        /// <param name="name"></param>
        public void SetTitle(string name)
        {
            // A null or empty name leaves only the default title; otherwise a name such as walk
            // gives "PoseSlider - walk".
            if (string.IsNullOrEmpty(name) == true)
            {
                this.Text = TitleText;
            }
            else
            {
                this.Text = TitleText + " - " + name;
            }
        }

        //--------------------

        private string m_path = ""; // 保存用パス保存

        #region データファイル

        /// <summary>データファイル</summary>
        public static class PSliderData
        {
            /// <summary>ヘッダ文字列</summary>
            public const string SPDFileHeader = "[SPD]";

            /// <summary>ヘッダ文字列 - 第2版</summary>
            public const string SPDFileHeader_V2 = "[SPD2]";

            /// <summary>ファイル拡張子</summary>
            public const string SPDFileExt = ".spd";

            /// <summary>フィルタ文字列</summary>
            public const string SPDFileFilter = "スライダ変形ファイル (*.spd)|*.spd|すべてのファイル (*.*)|*.*";

            /// <summary>ファイル保存</summary>
            /// <param name="path"></param>
            /// <param name="ps"></param>
            /// <param name="ms"></param>
            /// <returns></returns>
            public static bool ToFile(string path, PSliderBoneData[] ps, PSliderMorphData[] ms)
            {
                // Writes the [SPD2] header line, then every bone entry, then every morph entry,
                // each as a quoted name line and a comma-separated value line. When there are no
                // bone entries, nothing is written and false is returned, even if morphs exist.
                string boneText = PSliderBoneData.ToText(ps);
                string morphText = PSliderMorphData.ToText(ms);
                if(string.IsNullOrEmpty(boneText) == true)
                {
                    return false;
                }
                string text = SPDFileHeader_V2 + Environment.NewLine + boneText + morphText;
                // WriteAllText replaces any existing file. I/O errors are not caught here and
                // reach the caller.
                File.WriteAllText(path, text);

                return true;
            }

            /// <summary>ファイル読み込み</summary>
            /// <param name="path"></param>
            /// <param name="ps"></param>
            /// <param name="ms"></param>
            /// <returns></returns>
            public static bool FromFile(string path, out PSliderBoneData[] ps, out PSliderMorphData[] ms)
            {
                // Both outputs start null. An [SPD] file fills only ps and leaves ms null, which
                // LoadFromFile treats as no morphs.
                ps = null;
                ms = null;
                try
                {
                    if (File.Exists(path) == false)
                    {
                        return false;
                    }
                    string[] lines = File.ReadAllLines(path);
                    if (lines.Length == 0)
                    {
                        return false;
                    }

                    // The header is compared after trimming, so surrounding spaces are allowed.
                    // The [SPD] format holds bone entries only.
                    if(lines[0].Trim() == SPDFileHeader)
                    {
                        ps = PSliderBoneData.FromLines(lines, 1);
                    }
                    else if (lines[0].Trim() == SPDFileHeader_V2)
                    {
                        // In [SPD2] both parsers scan the same lines from index 1. Bone entries
                        // carry 14 values and morph entries 2, and each parser keeps only entries
                        // with its own count, so the field count alone separates the two lists.
                        ps = PSliderBoneData.FromLines(lines, 1);
                        ms = PSliderMorphData.FromLines(lines, 1);
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception)
                {
                    // Any read or parse exception is reported as false, for example a name line
                    // too short to strip its quotes.
                    return false;
                }
                // Reached only when the file was read and its header recognised.
                return true;
            }
        }

        #endregion

        #region ボーン変形データ管理

        /// <summary>スライダ用ボーン変位データ</summary>
        public class PSliderBoneData
        {
            /// <summary>構築</summary>
            public PSliderBoneData()
            {
                // BoneIndex -1 marks a bone not found in the model. Identity rotations and zero
                // translations make an unset entry produce no movement.
                this.BoneIndex = -1;
                this.BoneName = null;
                this.Value = 0f;
                this.TranslationA = Vector3.Zero;
                this.TranslationB = Vector3.Zero;
                this.RotationA = Quaternion.Identity;
                this.RotationB = Quaternion.Identity;
            }

            /// <summary>ボーンINDEX</summary>
            public int BoneIndex { get; set; }

            /// <summary>ボーン名</summary>
            public string BoneName { get; set; }

            /// <summary>値</summary>
            public float Value { get; set; }

            /// <summary>移動量A</summary>
            public Vector3 TranslationA;

            /// <summary>移動量B</summary>
            public Vector3 TranslationB;

            /// <summary>回転量A</summary>
            public Quaternion RotationA;

            /// <summary>回転量B</summary>
            public Quaternion RotationB;

            /// <summary>移動量取得</summary>
            public Vector3 GetTranslation()
            {
                // Linear interpolation: Value 0 gives A and 1 gives B. For example, A (0,0,0), B
                // (4,0,2) and Value 0.5 give (2,0,1).
                return TranslationA + (float)Value * (TranslationB - TranslationA);
            }

            /// <summary>回転量取得</summary>
            public Quaternion GetRotation()
            {
                // Spherical interpolation between the two rotations using the same Value, so 0
                // yields RotationA and 1 yields RotationB.
                return Quaternion.Slerp(RotationA, RotationB, (float)Value);
            }

            /// <summary>VPDからボーンスライダデータを作成</summary>
            /// <param name="pmx"></param>
            /// <param name="vpdA"></param>
            /// <param name="vpdB"></param>
            /// <returns></returns>
            public static PSliderBoneData[] CreateFromVpd(PmxS pmx, Vpd vpdA, Vpd vpdB)
            {
                // Builds a name-to-position table for each pose. For a name repeated within one
                // pose only its first occurrence is used, and empty names are ignored.
                Dictionary<string, int> tableA = new Dictionary<string, int>(vpdA.PoseList.Count);
                Dictionary<string, int> tableB = new Dictionary<string, int>(vpdB.PoseList.Count);

                //存在名称リスト
                List<string> keyList = new List<string>();

                for (int i = 0; i < vpdA.PoseList.Count; i++)
                {
                    string name = vpdA.PoseList[i].BoneName;
                    if (string.IsNullOrEmpty(name) == false)
                    {
                        if (tableA.ContainsKey(name) == false)
                        {
                            tableA.Add(name, i);
                        }
                    }
                }
                for (int i = 0; i < vpdB.PoseList.Count; i++)
                {
                    string name = vpdB.PoseList[i].BoneName;
                    if (string.IsNullOrEmpty(name) == false)
                    {
                        if (tableB.ContainsKey(name) == false)
                        {
                            tableB.Add(name, i);
                            // A name becomes a candidate only when it appears in both poses.
                            // Candidates follow the order of pose B.
                            if (tableA.ContainsKey(name) == true)
                            {
                                keyList.Add(name);
                            }
                        }
                    }
                }

                int cnt = keyList.Count;
                if (cnt <= 0)
                {
                    // No shared bones gives an empty array rather than null, which keeps the
                    // Length checks in SetSliderValue and the save path valid.
                    return new PSliderBoneData[0];
                }

                List<PSliderBoneData> psList = new List<PSliderBoneData>(cnt);

                //ポーズとして成立している骨のみを対象とする
                var tableBone = CP.ListToTable(pmx.BoneList, ix => pmx.BoneList[ix].Name);
                // Each name is looked up in the table from CP.ListToTable to get the model bone
                // index. A name the model lacks keeps BoneIndex -1 but is still added, and later
                // shows as a disabled slider.
                for (int i = 0; i < cnt; i++)
                {
                    string name = keyList[i];

                    Vector3 tranA = vpdA.PoseList[tableA[name]].Translation;
                    Vector3 tranB = vpdB.PoseList[tableB[name]].Translation;
                    Quaternion rotA = vpdA.PoseList[tableA[name]].Rotation;
                    Quaternion rotB = vpdB.PoseList[tableB[name]].Rotation;

                    // Bones whose translation and rotation are exactly equal in both poses would
                    // not move, so no slider is made for them. Bones left at rest in both poses
                    // drop out this way.
                    if (tranA == tranB && rotA == rotB)
                    {
                        continue;
                    }

                    PSliderBoneData ps = new PSliderBoneData();
                    ps.BoneName = name;
                    if (tableBone.ContainsKey(name) == true)
                    {
                        ps.BoneIndex = tableBone[name];
                    }
                    ps.TranslationA = tranA;
                    ps.RotationA = rotA;
                    ps.TranslationB = tranB;
                    ps.RotationB = rotB;
                    psList.Add(ps);
                }
                return psList.ToArray();
            }

            /// <summary>骨IndexをPMXから更新</summary>
            /// <param name="pmx"></param>
            /// <param name="ps"></param>
            public static void UpdateBoneIndex(PmxS pmx, PSliderBoneData[] ps)
            {
                // For duplicate bone names the first index wins, and empty names are skipped,
                // matching the first-occurrence rule in CreateFromVpd.
                var table = new Dictionary<string, int>(pmx.BoneList.Count);
                for (int i = 0; i < pmx.BoneList.Count; i++)
                {
                    string name = pmx.BoneList[i].Name;
                    if (string.IsNullOrEmpty(name) == false)
                    {
                        if (table.ContainsKey(name) == false)
                        {
                            table.Add(name, i);
                        }
                    }
                }

                // Every entry is re-resolved, so an entry whose bone is absent from the current
                // model is reset to -1 instead of keeping an old index.
                for (int i = 0; i < ps.Length; i++)
                {
                    PSliderBoneData p = ps[i];
                    if (table.ContainsKey(p.BoneName) == true)
                    {
                        p.BoneIndex = table[p.BoneName];
                    }
                    else
                    {
                        p.BoneIndex = -1;
                    }
                }
            }

            /// <summary>ポーズを作成</summary>
            /// <param name="ps"></param>
            /// <param name="poseA"></param>
            /// <param name="poseB"></param>
            public static void UpdatePose(PSliderBoneData[] ps, ref Vpd poseA, ref Vpd poseB)
            {
                // The lists inside the passed Vpd objects are cleared and refilled, so afterwards
                // each pose holds exactly one entry per slider bone, in slider order. The ref
                // parameters themselves are not reassigned.
                poseA.PoseList.Clear();
                poseB.PoseList.Clear();
                for (int i = 0; i < ps.Length; i++)
                {
                    PSliderBoneData p = ps[i];
                    poseA.PoseList.Add(new Vpd.PoseData(p.BoneName, p.RotationA, p.TranslationA));
                    poseB.PoseList.Add(new Vpd.PoseData(p.BoneName, p.RotationB, p.TranslationB));
                }
            }

            /// <summary>データ文字列化</summary>
            /// <param name="ps"></param>
            /// <returns></returns>
            public static string ToText(PSliderBoneData[] ps)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < ps.Length; i++)
                {
                    PSliderBoneData p = ps[i];
                    // Each entry is two lines: the bone name in double quotes, then 14
                    // comma-separated numbers. The order is translation A xyz, translation B xyz,
                    // rotation A xyzw, rotation B xyzw, and FromLines reads them back in the same
                    // order. Value is not stored.
                    sb.AppendLine("\"" + p.BoneName + "\"");
                    sb.AppendLine(
                        p.TranslationA.X.ToString() + "," +
                        p.TranslationA.Y.ToString() + "," +
                        p.TranslationA.Z.ToString() + "," +
                        p.TranslationB.X.ToString() + "," +
                        p.TranslationB.Y.ToString() + "," +
                        p.TranslationB.Z.ToString() + "," +
                        p.RotationA.X.ToString() + "," +
                        p.RotationA.Y.ToString() + "," +
                        p.RotationA.Z.ToString() + "," +
                        p.RotationA.W.ToString() + "," +
                        p.RotationB.X.ToString() + "," +
                        p.RotationB.Y.ToString() + "," +
                        p.RotationB.Z.ToString() + "," +
                        p.RotationB.W.ToString());
                }
                return sb.ToString();
            }

            /// <summary>データ文字列生成</summary>
            /// <param name="lines"></param>
            /// <param name="st">読み取り開始行INDEX</param>
            /// <returns></returns>
            public static PSliderBoneData[] FromLines(string[] lines, int st)
            {
                List<PSliderBoneData> psList = new List<PSliderBoneData>();
                // Walks the entries two lines at a time from st. A blank name line is skipped
                // together with the line after it, and a name line with no following line ends
                // parsing.
                for (int i = st; i < lines.Length; i += 2)
                {
                    if (string.IsNullOrEmpty(lines[i]) == false)
                    {
                        if (i + 1 >= lines.Length)
                        {
                            break;
                        }

                        // Trims the line, then drops its first and last characters, which ToText
                        // writes as double quotes. A line holding Neck in quotes becomes Neck.
                        string name = lines[i].Trim();
                        name = name.Substring(1);
                        name = name.Substring(0, name.Length - 1);
                        PSliderBoneData ps = new PSliderBoneData();
                        ps.BoneName = name;

                        string[] datas = lines[i + 1].Trim().Split(',');
                        if (datas != null)
                        {
                            // Only a value line with exactly 14 fields yields an entry, so in an
                            // [SPD2] file the 2-field morph lines are passed over here. A field
                            // that TryParse cannot read becomes 0.
                            if (datas.Length == 14)
                            {
                                try
                                {
                                    int k = 0;
                                    Single.TryParse(datas[k++], out ps.TranslationA.X);
                                    Single.TryParse(datas[k++], out ps.TranslationA.Y);
                                    Single.TryParse(datas[k++], out ps.TranslationA.Z);
                                    Single.TryParse(datas[k++], out ps.TranslationB.X);
                                    Single.TryParse(datas[k++], out ps.TranslationB.Y);
                                    Single.TryParse(datas[k++], out ps.TranslationB.Z);
                                    Single.TryParse(datas[k++], out ps.RotationA.X);
                                    Single.TryParse(datas[k++], out ps.RotationA.Y);
                                    Single.TryParse(datas[k++], out ps.RotationA.Z);
                                    Single.TryParse(datas[k++], out ps.RotationA.W);
                                    Single.TryParse(datas[k++], out ps.RotationB.X);
                                    Single.TryParse(datas[k++], out ps.RotationB.Y);
                                    Single.TryParse(datas[k++], out ps.RotationB.Z);
                                    Single.TryParse(datas[k++], out ps.RotationB.W);
                                }
                                catch
                                {
                                }
                                psList.Add(ps);
                            }
                        }
                    }
                }
                return psList.ToArray();
            }
        }

        #endregion

        #region モーフデータ管理

        //スライダ用モーフ管理

        /// <summary>スライダ用モーフ管理</summary>
        public class PSliderMorphData
        {
            /// <summary>構築</summary>
            public PSliderMorphData()
            {
                // MorphIndex -1 marks a morph not found in the model. Both weights start at 0.
                this.MorphIndex = -1;
                this.MorphName = null;
                this.Value = 0f;
                this.MorphValueA = 0f;
                this.MorphValueB = 0f;
            }

            /// <summary>モーフINDEX</summary>
            public int MorphIndex { get; set; }

            /// <summary>モーフ名</summary>
            public string MorphName { get; set; }

            /// <summary>値</summary>
            public float Value { get; set; }

            /// <summary>モーフ値A</summary>
            public float MorphValueA;

            /// <summary>モーフ値B</summary>
            public float MorphValueB;

            /// <summary>モーフ値取得</summary>
            public float GetMorphValue()
            {
                // Linear blend of the two morph weights. For example, A 0, B 0.8 and Value 0.25
                // give 0.75*0 + 0.25*0.8 = 0.2.
                return ((1f - Value) * MorphValueA) + (Value * MorphValueB);
            }

            /// <summary>VPDからモーフスライダデータを作成</summary>
            /// <param name="pmx"></param>
            /// <param name="vpdA"></param>
            /// <param name="vpdB"></param>
            /// <returns></returns>
            public static PSliderMorphData[] CreateFromVpd(PmxS pmx, Vpd vpdA, Vpd vpdB)
            {
                // Pairs morphs the same way as the bone version: first occurrence per name,
                // non-empty names only, names present in both poses, in pose B order.
                Dictionary<string, int> tableA = new Dictionary<string, int>(vpdA.MorphList.Count);
                Dictionary<string, int> tableB = new Dictionary<string, int>(vpdB.MorphList.Count);

                //存在名称リスト
                List<string> keyList = new List<string>();

                for (int i = 0; i < vpdA.MorphList.Count; i++)
                {
                    string name = vpdA.MorphList[i].MorphName;
                    if (string.IsNullOrEmpty(name) == false)
                    {
                        if (tableA.ContainsKey(name) == false)
                        {
                            tableA.Add(name, i);
                        }
                    }
                }
                for (int i = 0; i < vpdB.MorphList.Count; i++)
                {
                    string name = vpdB.MorphList[i].MorphName;
                    if (string.IsNullOrEmpty(name) == false)
                    {
                        if (tableB.ContainsKey(name) == false)
                        {
                            tableB.Add(name, i);
                            if (tableA.ContainsKey(name) == true)
                            {
                                keyList.Add(name);
                            }
                        }
                    }
                }

                int cnt = keyList.Count;
                if (cnt <= 0)
                {
                    return new PSliderMorphData[0];
                }

                List<PSliderMorphData> psList = new List<PSliderMorphData>(cnt);

                //値の異なるモーフのみを対象とする
                var tableBone = CP.ListToTable(pmx.MorphList, ix => pmx.MorphList[ix].Name);
                for (int i = 0; i < cnt; i++)
                {
                    string name = keyList[i];

                    float valA = vpdA.MorphList[tableA[name]].Value;
                    float valB = vpdB.MorphList[tableB[name]].Value;

                    // Morphs with equal weights in both poses are dropped. A morph missing from
                    // the model keeps MorphIndex -1 and is shown disabled.
                    if (valA == valB)
                    {
                        continue;
                    }

                    PSliderMorphData ps = new PSliderMorphData();
                    ps.MorphName = name;
                    if (tableBone.ContainsKey(name) == true)
                    {
                        ps.MorphIndex = tableBone[name];
                    }
                    ps.MorphValueA = valA;
                    ps.MorphValueB = valB;
                    psList.Add(ps);
                }
                return psList.ToArray();
            }

            /// <summary>モーフIndexをPMXから更新</summary>
            /// <param name="pmx"></param>
            /// <param name="ps"></param>
            public static void UpdateMorphIndex(PmxS pmx, PSliderMorphData[] ps)
            {
                // Re-resolves every morph by name against the current model. Unmatched names get
                // -1, which SetSliderValue and CreateSliderApCtrl treat as unusable.
                var table = CP.ListToTable(pmx.MorphList, ix => pmx.MorphList[ix].Name);

                for (int i = 0; i < ps.Length; i++)
                {
                    PSliderMorphData p = ps[i];
                    if (table.ContainsKey(p.MorphName) == true)
                    {
                        p.MorphIndex = table[p.MorphName];
                    }
                    else
                    {
                        p.MorphIndex = -1;
                    }
                }
            }

            /// <summary>ポーズを作成</summary>
            /// <param name="ps"></param>
            /// <param name="poseA"></param>
            /// <param name="poseB"></param>
            public static void UpdatePose(PSliderMorphData[] ps, ref Vpd poseA, ref Vpd poseB)
            {
                // Like the bone UpdatePose, this rewrites only the morph lists of the two poses
                // and leaves their bone lists as they are.
                poseA.MorphList.Clear();
                poseB.MorphList.Clear();
                for (int i = 0; i < ps.Length; i++)
                {
                    PSliderMorphData p = ps[i];
                    poseA.MorphList.Add(new Vpd.MorphData(p.MorphName, p.MorphValueA));
                    poseB.MorphList.Add(new Vpd.MorphData(p.MorphName, p.MorphValueB));
                }
            }

            /// <summary>データ文字列化</summary>
            /// <param name="ps"></param>
            /// <returns></returns>
            public static string ToText(PSliderMorphData[] ps)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < ps.Length; i++)
                {
                    PSliderMorphData p = ps[i];
                    // Morph entries use the same two-line layout with two values, weight A then
                    // weight B. They follow the bone entries in the file.
                    sb.AppendLine("\"" + p.MorphName + "\"");
                    sb.AppendLine(
                        p.MorphValueA.ToString() + "," +
                        p.MorphValueB.ToString());
                }
                return sb.ToString();
            }

            /// <summary>データ文字列生成</summary>
            /// <param name="lines"></param>
            /// <param name="st">読み取り開始行INDEX</param>
            /// <returns></returns>
            public static PSliderMorphData[] FromLines(string[] lines, int st)
            {
                List<PSliderMorphData> psList = new List<PSliderMorphData>();
                // Uses the same two-line walk as the bone parser. Only value lines with exactly 2
                // fields yield entries, so 14-field bone entries are passed over.
                for (int i = st; i < lines.Length; i += 2)
                {
                    if (string.IsNullOrEmpty(lines[i]) == false)
                    {
                        if (i + 1 >= lines.Length)
                        {
                            break;
                        }

                        string name = lines[i].Trim();
                        name = name.Substring(1);
                        name = name.Substring(0, name.Length - 1);
                        PSliderMorphData ps = new PSliderMorphData();
                        ps.MorphName = name;

                        string[] datas = lines[i + 1].Trim().Split(',');
                        if (datas != null)
                        {
                            if (datas.Length == 2)
                            {
                                try
                                {
                                    int k = 0;
                                    Single.TryParse(datas[k++], out ps.MorphValueA);
                                    Single.TryParse(datas[k++], out ps.MorphValueB);
                                }
                                catch
                                {
                                }
                                psList.Add(ps);
                            }
                        }
                    }
                }
                return psList.ToArray();
            }
        }

        #endregion

        //--------------------

        #region ポーズリスト操作

        /// <summary>ポーズAをセット</summary>
        /// <param name="pose"></param>
        public void SetPoseA(Vpd pose)
        {
            // Replacing a pose rebuilds both slider arrays and all sub-sliders, so earlier
            // sub-slider positions and check marks are lost.
            PoseA = pose;
            this.CreateSliderValue();
        }

        /// <summary>ポーズBをセット</summary>
        /// <param name="pose"></param>
        public void SetPoseB(Vpd pose)
        {
            PoseB = pose;
            this.CreateSliderValue();
        }

        /// <summary>表示項目と作業用データを初期化</summary>
        public void Clear()
        {
            // Resets to the empty state: no poses, empty arrays and the default title. The arrays
            // are never null, so Length checks elsewhere hold. m_path is kept, so the file dialogs
            // still start at the last file.
            this.ClearApSliders();
            this.PoseA = null;
            this.PoseB = null;
            this.BoneSliderValue = new PSliderBoneData[0];
            this.MorphSliderValue = new PSliderMorphData[0];
            this.SetTitle("");
        }

        /// <summary>追加スライダを解放</summary>
        private void ClearApSliders()
        {
            // Detaches the ValueChanged handler from each sub-slider before the panel is emptied.
            for (int i = 0; i < pnlAp.Controls.Count; i++)
            {
                PSliderCtrl ctrl = pnlAp.Controls[i] as PSliderCtrl;
                if (ctrl != null)
                {
                    ctrl.ValueChanged -= Event_ApSplider_ValueChanged;
                }
            }
            this.pnlAp.Controls.Clear();
        }

        /// <summary>値リストを作る</summary>
        public void CreateSliderValue()
        {
            // Requires SetParentView to have been called. Sub-sliders are cleared even when no
            // model is loaded; in that case the method stops and leaves the old arrays as they
            // were.
            this.ClearApSliders();

            PmxS pmx = this.m_parentView.TransDraw.Pmx;
            if (pmx == null)
            {
                return;
            }

            //ポーズが存在しないなら作る
            if (this.PoseA == null)
            {
                // A missing pose becomes the model's rest pose, with every bone at identity and
                // zero and every morph at 0. So with only pose B loaded, the sliders cover
                // whatever B changes relative to rest.
                this.PoseA = this.CreateDefaultVpd(pmx);
            }
            if (this.PoseB == null)
            {
                this.PoseB = this.CreateDefaultVpd(pmx);
            }
            // Fresh entries all start at Value 0. Nothing is applied to the model until
            // SetSliderValue runs.
            this.BoneSliderValue = PSliderBoneData.CreateFromVpd(pmx, this.PoseA, this.PoseB);
            this.MorphSliderValue = PSliderMorphData.CreateFromVpd(pmx, this.PoseA, this.PoseB);

            this.CreateSliderApCtrl();
        }

        /// <summary>リセットポーズを作る</summary>
        /// <param name="pmx"></param>
        /// <returns></returns>
        private Vpd CreateDefaultVpd(PmxS pmx)
        {
            // Lists every model bone and morph, duplicates included. CreateFromVpd later keeps
            // only the first of each name.
            Vpd v = new Vpd();
            v.ModelName = pmx.ModelInfo.ModelName;
            for (int i = 0; i < pmx.BoneList.Count; i++)
            {
                v.PoseList.Add(new Vpd.PoseData(pmx.BoneList[i].Name, Quaternion.Identity, Vector3.Zero));
            }
            for (int i = 0; i < pmx.MorphList.Count; i++)
            {
                v.MorphList.Add(new Vpd.MorphData(pmx.MorphList[i].Name, 0f));
            }
            return v;
        }

        #endregion

        #region スライダ項目作成

        /// <summary>スライダ項目作成</summary>
        private void CreateSliderApCtrl()
        {
            // Sub-sliders are stacked 20 pixels apart, morphs first and bones after, each as wide
            // as the panel and anchored to stretch with it. For example, 2 morphs and 3 bones give
            // morph rows at y 0 and 20 and bone rows at 40, 60 and 80.
            int maxwidth = this.pnlAp.Width;

            // m_morphCount ends equal to MorphSliderValue.Length and is the offset the bone code
            // uses to find its controls.
            m_morphCount = 0;
            this.pnlAp.SuspendLayout();
            for (int i = 0; i < MorphSliderValue.Length; i++)
            {
                PSliderCtrl apCtrl = new PSliderCtrl();
                apCtrl.Location = new Point(0, 20 * i);
                apCtrl.Name = "pSlider" + i.ToString();
                apCtrl.Size = new Size(maxwidth, 20);
                apCtrl.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                apCtrl.NameWidth = 100;

                string morphName = "M:" + MorphSliderValue[i].MorphName;
                // An entry not found in the model gets a disabled slider with its label wrapped as
                // △(...). SetSliderValue skips such entries.
                if (MorphSliderValue[i].MorphIndex < 0)
                {
                    apCtrl.Enabled = false;
                    morphName = "△(" + morphName + ")";
                }
                apCtrl.NameLabel.Text = morphName;
                // Every sub-slider starts unchecked, so the first main slider move drives all of
                // them together.
                apCtrl.EnableCheck.Checked = false;
                apCtrl.ValueChanged += Event_ApSplider_ValueChanged;
                apCtrl.ValueUpdated += Event_ApSplider_ValueUpdated;
                this.pnlAp.Controls.Add(apCtrl);
                m_morphCount++;
            }

            string boneTypeStr = "";
            // Bone labels get a B: prefix only when morph rows exist to tell them apart. Morph
            // labels always carry M:.
            if (m_morphCount > 0)
            {
                boneTypeStr = "B:";
            }

            for (int i = 0; i < BoneSliderValue.Length; i++)
            {
                int k = i + m_morphCount;
                PSliderCtrl apCtrl = new PSliderCtrl();
                apCtrl.Location = new Point(0, 20 * k);
                apCtrl.Name = "pSlider" + k.ToString();
                apCtrl.Size = new Size(maxwidth, 20);
                apCtrl.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                apCtrl.NameWidth = 100;

                string boneName = boneTypeStr + BoneSliderValue[i].BoneName;
                if (BoneSliderValue[i].BoneIndex < 0)
                {
                    apCtrl.Enabled = false;
                    boneName = "△(" + boneName + ")";
                }
                apCtrl.NameLabel.Text = boneName;
                apCtrl.EnableCheck.Checked = false;
                apCtrl.ValueChanged += Event_ApSplider_ValueChanged;
                apCtrl.ValueUpdated += Event_ApSplider_ValueUpdated;
                this.pnlAp.Controls.Add(apCtrl);
            }
            this.pnlAp.ResumeLayout(false);
            this.pnlAp.PerformLayout();
        }

        /// <summary>追加スライダ値変更イベント</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_ApSplider_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Ignored while this class sets slider values itself. Otherwise a user move on a
                // sub-slider re-applies every entry using the main slider's current value, under
                // the checked and unchecked rules of SetSliderValue.
                if (m_initFlag == true)
                {
                    return;
                }
                this.UpdateSlider_CurValue();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>追加スライダ値変更完了イベント</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_ApSplider_ValueUpdated(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag == true)
                {
                    return;
                }
                // Finishing a sub-slider change records an undo step through SetUndo_ChangedBones,
                // whereas the main slider uses SetUndo_Changed.
                m_parentView.TransDraw.TransUndoManager.SetUndo_ChangedBones();
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region スライダ値更新

        /// <summary>スライダの値を更新する
        /// モーフやボーンの追加削除に合わせて値をリセットする
        /// </summary>
        public void UpdateSliderCtrl()
        {
            // Rebuilds the sliders after the model or poses change while keeping each entry's
            // position by name. Values are captured first because CreateSliderValue replaces the
            // arrays with fresh zero-valued entries.
            int boneValLength = this.BoneSliderValue.Length;

            // 旧ボーン情報保存
            Dictionary<string, float> boneVals = new Dictionary<string, float>(boneValLength);

            // スライダ値を保存
            float mainSliderVal = (float)pSlider.GetValue();
            for (int i = 0; i < boneValLength; i++)
            {
                string boneName = BoneSliderValue[i].BoneName;
                // Keyed by name with the first occurrence winning. An entry whose name is new
                // after the rebuild is left as created.
                if (boneVals.ContainsKey(boneName)==false)
                {
                    boneVals.Add(boneName, this.BoneSliderValue[i].Value);
                }
            }

            // 旧モーフ情報保存
            int morphValLength = this.MorphSliderValue.Length;
            Dictionary<string, float> morphVals = new Dictionary<string, float>(morphValLength);
            for (int i = 0; i < morphValLength; i++)
            {
                string morphName = MorphSliderValue[i].MorphName;
                if (morphVals.ContainsKey(morphName) == false)
                {
                    morphVals.Add(morphName, this.MorphSliderValue[i].Value);
                }
            }

            // スライダ作成
            this.CreateSliderValue();

            // 旧値を適用
            for (int i = 0; i < MorphSliderValue.Length; i++)
            {
                string morphName = MorphSliderValue[i].MorphName;
                if (morphVals.ContainsKey(morphName) == true)
                {
                    // Morph controls sit at indices 0 to n-1 and bone controls follow at i +
                    // MorphSliderValue.Length, which equals m_morphCount after the rebuild.
                    PSliderCtrl ps = (this.pnlAp.Controls[i] as PSliderCtrl);
                    try
                    {
                        // The flag is set around each SetValue and cleared in finally, so an
                        // exception cannot leave sub-slider events permanently ignored.
                        this.m_initFlag = true;
                        ps.SetValue(morphVals[morphName]);
                    }
                    finally
                    {
                        this.m_initFlag = false;
                    }
                }
            }
            for (int i = 0; i < BoneSliderValue.Length; i++)
            {
                string boneName = BoneSliderValue[i].BoneName;
                if (boneVals.ContainsKey(boneName) == true)
                {
                    PSliderCtrl ps = (this.pnlAp.Controls[i + MorphSliderValue.Length] as PSliderCtrl);
                    try
                    {
                        this.m_initFlag = true;
                        ps.SetValue(boneVals[boneName]);
                    }
                    finally
                    {
                        this.m_initFlag = false;
                    }
                }
            }

            // スライダ値を戻す
            try
            {
                // The main slider position read at the start is put back after the sub-sliders are
                // restored.
                this.m_initFlag = true;
                pSlider.SetValue(mainSliderVal);
            }
            finally
            {
                this.m_initFlag = false;
            }
        }

        #endregion

        #region メニュー

        /// <summary>初期化</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_Init_Click(object sender, EventArgs e)
        {
            try
            {
                // Clear drops both poses. The next SetPoseA, SetPoseB or CreateSliderValue fills a
                // missing pose with the rest pose.
                this.Clear();
            }
            catch (Exception)
            {
            }
        }

        #region スライダイベント

        /// <summary>スライダ値変更</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pSlider_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Every change of the main slider re-applies the blend to all entries through
                // SetSliderValue.
                this.UpdateSlider_CurValue();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>スライダ値変更完了</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pSlider_ValueUpdated(object sender, EventArgs e)
        {
            try
            {
                // Finishing a main slider change records an undo step through SetUndo_Changed.
                this.m_parentView.TransDraw.TransUndoManager.SetUndo_Changed();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>現在のスライダ値による値更新</summary>
        public void UpdateSlider_CurValue()
        {
            float v = (float)this.pSlider.GetValue();
            // The slider's double value is narrowed to float; the designer limits it to the range
            // 0 to 1.
            this.SetSliderValue(v);
        }

        /// <summary>スライダ値を更新</summary>
        /// <param name="v">0～1の値</param>
        public void SetSliderValue(float v)
        {
            // With no entries there is nothing to blend, and the model and view are not touched.
            if (BoneSliderValue.Length == 0 && MorphSliderValue.Length == 0)
            {
                return;
            }

            TransformModel transModel = m_parentView.TransDraw.TransformModel;
            // These are the upper bounds for valid indices. Bone entries must fall inside the
            // transform model's array and morph entries inside the model's morph list; entries
            // outside are skipped in every loop below.
            int boneCnt = transModel.Transform.Length;
            int morphCnt = this.m_parentView.TransDraw.Pmx.MorphList.Count;

            //パラメータ設定
            float org = v;      //オリジナル値
            int updateCtrl = 0; //更新骨カウント

            // 自動同期モード
            bool syncMode = false;
            // Sync mode comes from the menu check and is inverted while Shift is held, so a
            // checked menu plus Shift gives non-sync.
            if (this.MenuItem_SyncCheck.Checked == true)
            {
                syncMode = true;
            }
            if ((ModifierKeys & Keys.Shift) == Keys.Shift)
            {
                syncMode = !syncMode;
            }

            int checkCnt = 0;        // チェック数カウント
            PSliderCtrl psCtrl = null;  // 現在のスライダコントロール

            // 値設定処理
            Action CheckIvent = () =>
            {
                try
                {
                    // CheckIvent moves the current sub-slider to the main value v under
                    // m_initFlag, so that control's own ValueChanged returns early instead of
                    // re-entering this method.
                    this.m_initFlag = true;
                    psCtrl.SetValue(v);
                }
                finally
                {
                    this.m_initFlag = false;
                }
            };

            //#### ※セットする値について説明
            //
            // NonCheckCase
            //  未チェックで、チェック項目なしの場合
            //  メインスライダの値をセット
            //  => v
            //
            // NonCheckCase_Sync
            //  未チェックで、チェック項目ありの場合で、同期モードの場合
            //  メインスライダの値をチェック項目にセットして他は値維持
            //  => v or psCtrl.GetValue()
            //
            // NonCheckCase_NonSync
            //  未チェックで、チェック項目ありの場合で、非同期モードの場合
            //  未チェック項目にメインスライダの値をセット
            //  => v
            //
            // CheckCase_Sync
            //  チェック済みで、同期モードの場合
            //  メインスライダ不要でチェック項目をメインスライダと同じに.他は値維持
            //  => v
            //
            // CheckCase_NonSync
            //  チェック済みで、非同期モードの場合
            //  チェック項目は値維持
            //  => psCtrl.GetValue()
            //
            
            // 第1ループ：チェック数カウント

            // モーフ＞骨
            // モーフ項目のカウント
            for (int i = 0; i < MorphSliderValue.Length; i++)
            {
                // The first pass counts only checked rows that have a valid index. Rows skipped
                // for their index never count toward checkCnt.
                PSliderMorphData ms = MorphSliderValue[i];
                if (0 > ms.MorphIndex || morphCnt <= ms.MorphIndex)
                {
                    continue;
                }
                psCtrl = (this.pnlAp.Controls[i] as PSliderCtrl);
                if (psCtrl.EnableCheck.Checked == true)
                {
                    checkCnt++;
                }
            }

            // ボーン項目のカウント
            for (int i = 0; i < BoneSliderValue.Length; i++)
            {
                PSliderBoneData bs = BoneSliderValue[i];
                if (0 > bs.BoneIndex || boneCnt <= bs.BoneIndex)
                {
                    continue;
                }

                psCtrl = (this.pnlAp.Controls[i + this.m_morphCount] as PSliderCtrl);
                if (psCtrl.EnableCheck.Checked == true)
                {
                    checkCnt++;
                }
            }

            // 第2ループ：各変形モーフに対する処理

            // モーフ項目への設定
            for (int i = 0; i < MorphSliderValue.Length; i++)
            {
                PSliderMorphData ms = MorphSliderValue[i];
                if (0 > ms.MorphIndex || morphCnt <= ms.MorphIndex)
                {
                    continue;
                }
                // Example with main value 0.8, row X checked at 0.3 and row Y unchecked at 0.5. In
                // sync mode X moves to 0.8 and Y stays at 0.5; in non-sync mode X stays at 0.3 and
                // Y moves to 0.8. If nothing were checked, both would move to 0.8.
                psCtrl = (this.pnlAp.Controls[i] as PSliderCtrl);

                // 現在チェック項目なし
                if (checkCnt == 0)
                {
                    // メインスライダだけを動かすモード
                    CheckIvent();
                    //NonCheckCase
                }
                // 現在チェック項目あり
                else
                {
                    // 自動同期モード
                    if (syncMode == true)
                    {
                        if (psCtrl.EnableCheck.Checked == true)
                        {
                            // メインスライダと同じに
                            CheckIvent();
                            //NonCheckCase_Sync or CheckCase_Sync
                        }
                        else
                        {
                            // 現在のの値を見て追従
                            v = (float)psCtrl.GetValue();
                            //NonCheckCase_Sync
                        }
                    }
                    // 自動同期しないモード（非同期モード）
                    else
                    {
                        if (psCtrl.EnableCheck.Checked == true)
                        {
                            // 現在のの値を見て追従
                            v = (float)psCtrl.GetValue();
                            //CheckCase_NonSync
                        }
                        else
                        {
                            // メインスライダと同じに
                            CheckIvent();
                            //NonCheckCase_NonSync
                        }
                    }
                }

                // 値更新
                ms.Value = v;
                // v is the value chosen for this row, and the blended weight goes straight into
                // the view's MorphRate at the model morph index. v is then reset to the main value
                // so the next row starts from it.
                m_parentView.TransDraw.MorphRate[ms.MorphIndex] = ms.GetMorphValue();

                //更新カウント
                v = org;
                updateCtrl++;
            }

            // ボーン項目への設定
            for (int i = 0; i < BoneSliderValue.Length; i++)
            {
                PSliderBoneData bs = BoneSliderValue[i];
                if (0 > bs.BoneIndex || boneCnt <= bs.BoneIndex)
                {
                    continue;
                }

                // Bone rows use the same selection rules as morph rows and read their control at i
                // + m_morphCount.
                psCtrl = (this.pnlAp.Controls[i + this.m_morphCount] as PSliderCtrl);

                // 現在チェック項目なし
                if (checkCnt == 0)
                {
                    // メインスライダだけを動かすモード
                    CheckIvent();
                    //NonCheckCase
                }
                // 現在チェック項目あり
                else
                {
                    // 自動同期モード
                    if (syncMode == true)
                    {
                        if (psCtrl.EnableCheck.Checked == true)
                        {
                            // メインスライダと同じに
                            CheckIvent();
                            //NonCheckCase_Sync or CheckCase_Sync
                        }
                        else
                        {
                            // 現在のの値を見て追従
                            v = (float)psCtrl.GetValue();
                            //NonCheckCase_Sync
                        }
                    }
                    // 自動同期しないモード（非同期モード）
                    else
                    {
                        if (psCtrl.EnableCheck.Checked == true)
                        {
                            // 現在のの値を見て追従
                            v = (float)psCtrl.GetValue();
                            //CheckCase_NonSync
                        }
                        else
                        {
                            // メインスライダと同じに
                            CheckIvent();
                            //NonCheckCase_NonSync
                        }
                    }
                }

                // 値更新
                bs.Value = v;
                // The interpolated translation and rotation are written to the transform model
                // entry at BoneIndex, which the bounds check above keeps in range.
                Vector3 posA = bs.GetTranslation();
                Quaternion rotA = bs.GetRotation();
                transModel[bs.BoneIndex].SetTransform(ref posA, ref rotA);

                //更新カウント
                v = org;
                updateCtrl++;
            }

            // The view recomputes once after all rows are written, not once per row. If every
            // entry was skipped as out of range, nothing is refreshed.
            if (updateCtrl > 0)
            {
                this.m_parentView.TransDraw.UpdateTransform();
            }
        }

        #endregion

        #region ポーズ設定

        /// <summary>ポーズAに現在の姿勢を取り込む</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_SetPoseA_Click(object sender, EventArgs e)
        {
            try
            {
                // After confirmation, pose A becomes the view's full current pose and the sliders
                // are rebuilt. Bones that match pose B in this new pose therefore drop out.
                if (MessageBox.Show("現在の姿勢状態をポーズAに取り込みます.よろしいですか？", "確認",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                PoseA = m_parentView.TransDraw.GetCurrentPose_All();
                this.CreateSliderValue();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>ポーズBに現在の姿勢を取り込む</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_SetPoseB_Click(object sender, EventArgs e)
        {
            try
            {
                if (MessageBox.Show("現在の姿勢状態をポーズBに取り込みます.よろしいですか？", "確認",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                PoseB = m_parentView.TransDraw.GetCurrentPose_All();
                this.CreateSliderValue();
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region 反転

        /// <summary>ポーズAとポーズBを反転</summary>
        public void ReverseAB()
        {
            // After the swap, the main slider's 0 end is the old pose B. Because the arrays are
            // rebuilt, every entry's Value restarts at 0 until the next slider change applies it.
            var tmp = PoseA;
            PoseA = PoseB;
            PoseB = tmp;
            this.CreateSliderValue();
        }

        /// <summary>AB反転</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_ReverseAB_Click(object sender, EventArgs e)
        {
            try
            {
                this.ReverseAB();
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region 保存読み込み

        /// <summary>SPDダイアログ初期化</summary>
        /// <param name="dlg"></param>
        private void InitDialog_SPD(FileDialog dlg)
        {
            // The first dialog starts in the pose slider folder. Once a file has been opened or
            // saved, its full path is pre-filled instead.
            if (m_path == "")
            {
                dlg.InitialDirectory = CommonPath.PoseSliderFolder;
            }
            else
            {
                dlg.FileName = m_path;
            }
            dlg.Filter = PSliderData.SPDFileFilter;
            dlg.AddExtension = true;
        }

        /// <summary>ファイルから読み込み</summary>
        /// <param name="path"></param>
        private void LoadFromFile(string path)
        {
            PSliderBoneData[] ps;
            PSliderMorphData[] ms;
            // Any failure becomes an exception with an empty message. The Open handler turns it
            // into a warning box and the drop handler ignores it.
            if (PSliderData.FromFile(path, out ps, out ms) == false)
            {
                throw (new Exception(""));
            }

            // The new poses are built only from the file's entries, so they hold just the slider
            // bones and morphs, with an empty model name.
            Vpd boneA = new Vpd();
            boneA.ModelName = "";
            Vpd boneB = new Vpd();
            boneB.ModelName = "";

            if (ps != null)
            {
                // Indices are resolved against the currently loaded model, so entries for bones or
                // morphs it lacks become disabled rows.
                PSliderBoneData.UpdateBoneIndex(this.m_parentView.TransDraw.Pmx, ps);
                PSliderBoneData.UpdatePose(ps, ref boneA, ref boneB);
                BoneSliderValue = ps;
            }
            else
            {
                BoneSliderValue = new PSliderBoneData[0];
            }

            if (ms != null)
            {
                PSliderMorphData.UpdateMorphIndex(this.m_parentView.TransDraw.Pmx, ms);
                PSliderMorphData.UpdatePose(ms, ref boneA, ref boneB);
                MorphSliderValue = ms;
            }
            else
            {
                MorphSliderValue = new PSliderMorphData[0];
            }


            // Rows are rebuilt directly from the loaded entries rather than through
            // CreateSliderValue, so entries whose A and B values are equal are kept as saved.
            this.PoseA = boneA;
            this.PoseB = boneB;
            ClearApSliders();
            CreateSliderApCtrl();

            // Only a successful load updates m_path and the title.
            m_path = path;
            this.SetTitle(Path.GetFileNameWithoutExtension(m_path));
        }

        /// <summary>開く</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_Open_Click(object sender, EventArgs e)
        {
            try
            {
                using (OpenFileDialog dlg = new OpenFileDialog())
                {
                    InitDialog_SPD(dlg);
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        LoadFromFile(dlg.FileName);
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show("読み込みに失敗しました.",
                    "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>保存</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_Save_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing is saved without bone entries, matching ToFile, which writes no file in
                // that case.
                if (this.BoneSliderValue.Length == 0)
                {
                    return;
                }

                using (SaveFileDialog dlg = new SaveFileDialog())
                {
                    InitDialog_SPD(dlg);
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        PSliderData.ToFile(dlg.FileName, BoneSliderValue, MorphSliderValue);

                        m_path = dlg.FileName;
                        this.SetTitle(Path.GetFileNameWithoutExtension(m_path));
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show("保存に失敗しました.",
                    "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>SPDドロップイベント</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_DragEnter(object sender, DragEventArgs e)
        {
            // Accepts any file drop; the extension is checked only in the drop handlers.
            if (e.Data.GetDataPresent(DataFormats.FileDrop) == true)
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }
        private void Event_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
                string path = files[0];
                // Only the first dropped file is used, and only if its extension is exactly .spd,
                // compared case-sensitively. Load errors are ignored here.
                if (Path.GetExtension(path) == PSliderData.SPDFileExt)
                {
                    LoadFromFile(path);
                }
            }
            catch
            {
            }
        }

        #endregion

        #region VPD読み込み

        /// <summary>VPDダイアログ初期化</summary>
        /// <param name="dlg"></param>
        private void InitDialog_Vpd(FileDialog dlg)
        {
            dlg.Filter = "MMDポーズファイル (*.vpd)|*.vpd|すべてのファイル (*.*)|*.*";
            dlg.AddExtension = true;
        }

        /// <summary>VPD読み込み</summary>
        /// <param name="path"></param>
        /// <param name="poseA"></param>
        /// <returns></returns>
        private bool LoadVpd(string path, bool poseA)
        {
            bool bRet = false;
            // The VPD text is read as Shift_JIS and parsed by Vpd.FromText. If parsing fails, the
            // current poses stay untouched and false is returned.
            string text = File.ReadAllText(path, Encoding.GetEncoding("shift_jis"));
            Vpd vpd = new Vpd();
            if (vpd.FromText(text) == true)
            {
                if (poseA == true)
                {
                    this.SetPoseA(vpd);
                    bRet = true;
                }
                else
                {
                    this.SetPoseB(vpd);
                    bRet = true;
                }
            }
            return bRet;
        }

        /// <summary>VPD読み込み - ポーズA</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_LoadVpd_PoseA_Click(object sender, EventArgs e)
        {
            try
            {
                using (OpenFileDialog dlg = new OpenFileDialog())
                {
                    InitDialog_Vpd(dlg);
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        // A false result from LoadVpd is turned into an exception, so parse
                        // failures and I/O errors show the same warning.
                        if (LoadVpd(dlg.FileName, true) == false)
                        {
                            throw (new Exception(""));
                        }
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show("読み込みに失敗しました.",
                    "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>VPD読み込み - ポーズB</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_LoadVpd_PoseB_Click(object sender, EventArgs e)
        {
            try
            {
                using (OpenFileDialog dlg = new OpenFileDialog())
                {
                    InitDialog_Vpd(dlg);
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        if (LoadVpd(dlg.FileName, false) == false)
                        {
                            throw (new Exception(""));
                        }
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show("読み込みに失敗しました.",
                    "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>Vpdドロップ - ポーズＡ</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_DragDrop_PoseA(object sender, DragEventArgs e)
        {
            try
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
                string path = files[0];
                // The pose A label loads the first dropped .vpd file into pose A. The result of
                // LoadVpd and any exception are ignored.
                if (Path.GetExtension(path) == ".vpd")
                {
                    LoadVpd(path, true);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>Vpdドロップ - ポーズB</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_DragDrop_PoseB(object sender, DragEventArgs e)
        {
            try
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
                string path = files[0];
                // Same as the pose A drop, but the file goes to pose B.
                if (Path.GetExtension(path) == ".vpd")
                {
                    LoadVpd(path, false);
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region 編集

        /// <summary>全チェック解除</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_ClearCheck_Click(object sender, EventArgs e)
        {
            try
            {
                // Unchecks every row, so the next main slider move sets all rows again. Bone rows
                // are found at i + m_morphCount.
                for (int i = 0; i < MorphSliderValue.Length; i++)
                {
                    PSliderCtrl psCtrl = (this.pnlAp.Controls[i] as PSliderCtrl);
                    psCtrl.EnableCheck.Checked = false;
                }
                for (int i = 0; i < BoneSliderValue.Length; i++)
                {
                    PSliderCtrl psCtrl = (this.pnlAp.Controls[i + this.m_morphCount] as PSliderCtrl);
                    psCtrl.EnableCheck.Checked = false;
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #endregion
    }
}
