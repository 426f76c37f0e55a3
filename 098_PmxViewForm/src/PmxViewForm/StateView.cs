/*
 * Shows a read-only text report in which, while the lower panel is visible, each click or key
 * release re-reads the caret's line, takes the number inside parentheses under the caret, and
 * finds the nearest earlier "■" header line to learn which object list that number indexes. The
 * object is looked up in the model returned by the delegate given to the second constructor, and
 * its name goes into lblIndexObject. The found tag and index are kept in m_tag and m_ix, which the
 * jump button or the J key hands to JumpEvent subscribers. Lookups need the delegate constructor,
 * since the parameterless one leaves m_pmxProc unset.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using PmxLib;
using directory = PmxEditor.PmxAnalyzeText.KeyTag;

namespace PmxViewForm
{
    internal partial class StateView : Form
    {
        /// <summary>
        /// Callers attach their own Click handler here; the filter checkboxes re-run it through
        /// PerformClick.
        /// </summary>
        public Button ProcButton { get { return this.btnProc; } }
        public bool ProcVisible
        {
            get
            {
                return this.pnlProc.Visible;
            }
            // Resizes the text box so it either stops 3 pixels above the panel or, with the panel
            // hidden, leaves a bottom margin equal to its top offset. With the designer layout,
            // shown gives 481 - 12 - 3 = 466 and hidden gives 519 - 12 * 2 = 495.
            set
            {
                int txtHeight = this.txtMessage.Size.Height;
                if (value)
                {
                    txtHeight = this.pnlProc.Location.Y - this.txtMessage.Location.Y - 3;
                }
                else
                {
                    txtHeight = this.ClientSize.Height - this.txtMessage.Location.Y * 2;
                }
                this.txtMessage.Size = new System.Drawing.Size(this.txtMessage.Size.Width, txtHeight);
                this.pnlProc.Visible = value;
            }
        }



        public FormCloseHide CloseHide { get; private set; }

        private ColorDialog m_colDlg;
        /// <summary>
        /// Created on first use and then reused by the background colour menu item.
        /// </summary>
        public ColorDialog ColorDlg
        {
            get
            {
                if (this.m_colDlg == null) this.m_colDlg = new ColorDialog();
                return this.m_colDlg;
            }
        }

        /// <summary>
        /// When true, toggling any filter checkbox clicks btnProc; setting it false lets the
        /// checkboxes be changed without re-running the process.
        /// </summary>
        public bool RunEventFilterTypeChecked { get; set; }
        public bool Checked_FilterType0 { get { return this.chkType0.Checked; } }
        public bool Checked_FilterType1 { get { return this.chkType1.Checked; } }
        public bool Checked_FilterType2 { get { return this.chkType2.Checked; } }

        /// <summary>
        /// Called on every lookup to fetch the model the indexes refer to.
        /// </summary>
        private Func<Pmx> m_pmxProc;
        private ToolTip m_tip;
        //数字を表す文字列(,区切りも)
        private Regex m_reg;
        //タグ文字列からTagTypeを取得する
        private Dictionary<string, directory.TagType> m_tagTable;

        /// <summary>
        /// Reset at the start of each lookup; can stay set even when the object lookup later fails,
        /// so btnJump also checks m_ix.
        /// </summary>
        directory.TagType m_tag = directory.TagType.UnKnown; //SetIndexObjectText()で検出したタグ
        /// <summary>
        /// Only becomes non-negative once an object was actually found.
        /// </summary>
        int m_ix = -1; //SetIndexObjectText()で検出した対象index


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public StateView()
        {
            InitializeComponent();

            this.CloseHide = new FormCloseHide(this);
            this.RunEventFilterTypeChecked = false;
            // Hides the panel and stretches the text box, so lookups and the J key stay inactive
            // in this form.
            this.ProcVisible = false;
        }

        /// <summary>
        /// 別スレッドからUIのコントロール(txtMessage)の値を読み出すことができないので、
        /// 元PmxViewerからPmx情報を取得するための関数サロゲートを作る
        /// </summary>
        /// <param name="pmxProc"></param>
        public StateView(Func<Pmx> pmxProc)
        {
            InitializeComponent();

            this.CloseHide = new FormCloseHide(this);
            // Only this constructor enables the filter re-run by default.
            this.RunEventFilterTypeChecked = true;
            this.m_pmxProc = pmxProc;

            // One shared handler, so any of the three toggles re-runs the process.
            EventHandler filterHandler = (s, e) =>
            {
                if (this.RunEventFilterTypeChecked) this.btnProc.PerformClick();
            };
            this.chkType0.CheckedChanged += filterHandler;
            this.chkType1.CheckedChanged += filterHandler;
            this.chkType2.CheckedChanged += filterHandler;

            this.m_tip = new ToolTip();
            PmxEditor.CE.SetToolTipParam(this.m_tip, true, 300, 10);
            this.m_tip.SetToolTip(this.btnJump, "Index(番号)にカーソルを合わせると→に対象名を表示(有効な場合はこのボタン(またはJキー)で移動可)");

        }

        /// <summary>
        /// Moves the caret to the start so a later lookup begins from the top of the new text.
        /// </summary>
        public void SetStateMessage(string msg)
        {
            this.txtMessage.Text = msg;
            this.txtMessage.SelectionStart = 0;
            this.txtMessage.SelectionLength = 0;
        }

        public void SetStateMessageBackColor(Color c)
        {
            this.txtMessage.BackColor = c;
        }

        /// <summary>
        /// Failures while showing the dialog are ignored and the colour is left unchanged.
        /// </summary>
        private void MenuItem_BackColor_Click(object sender, EventArgs e)
        {
            try
            {
                this.ColorDlg.Color = this.txtMessage.BackColor;
                this.ColorDlg.FullOpen = true;
                if (this.ColorDlg.ShowDialog(this) == DialogResult.OK)
                {
                    this.txtMessage.BackColor = this.ColorDlg.Color;
                }
            }
            catch (Exception) { }
        }





        /// <summary>
        /// Clears the label and target first, so every early return leaves "-" shown and nothing
        /// jumpable.
        /// </summary>
        private void SetIndexObjectText()
        {
            this.lblIndexObject.Text = "-";
            this.m_tag = directory.TagType.UnKnown;
            this.m_ix = -1;

            // Index(***) の文字列を検出する
            int selectCPos = this.txtMessage.SelectionStart; //対象文字の位置

            //対象文字が存在する行を探す
            int selectLineHeadPos = this.txtMessage.Text.LastIndexOf(Environment.NewLine, selectCPos, selectCPos + 1);
            // The backward search covers the text from the caret to the start; the line begins
            // just after the newline found, or at 0 on the first line.
            int selectLineHead = selectLineHeadPos < 0 ? 0 : selectLineHeadPos + Environment.NewLine.Length;
            int selectLineEndPos = this.txtMessage.Text.IndexOf(Environment.NewLine, selectCPos);
            // Despite its name this holds the line length; if the caret sits on the line break
            // itself, both searches find the same break, the length goes negative and the method
            // returns.
            int selectLineEnd = (selectLineEndPos < 0 ? this.txtMessage.Text.Length : selectLineEndPos) - selectLineHead;


            if (selectLineEnd < 0) return;
            //選択行
            string selectLineText = this.txtMessage.Text.Substring(selectLineHead, selectLineEnd);
            selectLineText = selectLineText.Trim();

            // Matches a parenthesised run of digits and commas such as "(12,34)" or "()"; built
            // once and kept.
            if (this.m_reg == null) this.m_reg = new Regex("\\([\\d\\,]*?\\)");

            //Indexの場所を探す
            if (!this.m_reg.Match(selectLineText).Success) return;
            // Caret offset within the line, clamped to at least 1 so the backward searches start
            // at index 0 or later.
            int selectLinePos = selectCPos - selectLineHead;
            selectLinePos = Math.Max(1, selectLinePos);
            // Finds the nearest "," or "(" before the caret and the next "," or ")" after it. For
            // "Index(12,34)" with the caret on '3' (offset 9): head is ',' at 8, end is ')' at 11,
            // giving Substring(9, 2) = "34"; with the caret on the comma (offset 8) it yields
            // "12".
            int indexOfHead = selectLineText.LastIndexOf(",", selectLinePos - 1, selectLinePos);
            int indexOfHead2 = selectLineText.LastIndexOf("(", selectLinePos - 1, selectLinePos);
            int headPos = Math.Max(indexOfHead, indexOfHead2);
            int indexOfEnd = selectLineText.IndexOf(",", headPos + 1);
            if (indexOfEnd < 0) indexOfEnd = selectLineText.Length - 1;
            int indexOfEnd2 = selectLineText.IndexOf(")", headPos + 1);
            if (indexOfEnd2 < 0) indexOfEnd2 = selectLineText.Length - 1;
            int endPos = Math.Min(indexOfEnd, indexOfEnd2) - (headPos + 1);
            if (endPos < 0) return;
            string indexStr = selectLineText.Substring(headPos + 1, endPos);
            int selectIndex = -1;
            // On a failed parse no object is looked up.
            if (!int.TryParse(indexStr, out selectIndex)) return;

            // 対象箇所が■???から始まっているかチェック

            //タグ取得
            if (this.m_tagTable == null) this.m_tagTable = directory.CreateTagTable();

            // A caret anywhere after the first "■追加検証" section ends the lookup.
            if (this.txtMessage.Text.IndexOf("■追加検証") >= 0 &&
                this.txtMessage.Text.IndexOf("■追加検証") < selectCPos) return;

            string tagLead = "■";
            // The nearest "■" at or before the caret starts the header; the header text runs to
            // its line's end and must match a table key exactly, otherwise the lookup stops.
            int selectObjectHeadPos = this.txtMessage.Text.LastIndexOf(tagLead, selectCPos, selectCPos + 1);
            int selectObjectHead = selectObjectHeadPos < 0 ? 0 : selectObjectHeadPos;
            int selectObjectEndPos = this.txtMessage.Text.IndexOf(Environment.NewLine, selectObjectHead + 1);
            int selectObjectEnd = (selectObjectEndPos < 0 ? this.txtMessage.Text.Length : selectObjectEndPos) - selectObjectHead;
            if (selectObjectEnd < 0) return;
            string selectObjectTag = this.txtMessage.Text.Substring(selectObjectHead, selectObjectEnd);
            if (this.m_tagTable.ContainsKey(selectObjectTag))
            {
                if (this.m_tagTable[selectObjectTag] == directory.TagType.UnKnown) return;
                this.m_tag = this.m_tagTable[selectObjectTag];
            }
            else
            {
                return;
            }




            //該当タグ＋Index検出
            // m_tag, selectIndex
            string typeStr = "";

            // Fetched afresh on each lookup; a null result in any case leaves the label at "-" and
            // m_ix at -1.
            Pmx pmx = this.m_pmxProc();
            switch (this.m_tag)
            {
                case directory.TagType.mat:
                    PmxMaterial mat = CP.SafeGet(pmx.MaterialList, selectIndex);
                    if (mat == null) return;
                    typeStr = "■材質: " + mat.Name;
                    break;
                case directory.TagType.bone:
                    PmxBone bone = CP.SafeGet(pmx.BoneList, selectIndex);
                    if (bone == null) return;
                    typeStr = "■ボーン: " + bone.Name;
                    break;
                case directory.TagType.morph:
                    PmxMorph morph = CP.SafeGet(pmx.MorphList, selectIndex);
                    if (morph == null) return;
                    typeStr = "■モーフ: " + morph.Name;
                    break;
                case directory.TagType.node:
                    PmxNode node = CP.SafeGet(pmx.NodeList, selectIndex);
                    if (node == null) return;
                    typeStr = "■表示枠: " + node.Name;
                    break;
                case directory.TagType.body:
                    PmxBody body = CP.SafeGet(pmx.BodyList, selectIndex);
                    if (body == null) return;
                    typeStr = "■剛体: " + body.Name;
                    break;
                case directory.TagType.joint:
                    PmxJoint joint = CP.SafeGet(pmx.JointList, selectIndex);
                    if (joint == null) return;
                    typeStr = "■Joint: " + joint.Name;
                    break;
                case directory.TagType.softbody:
                    PmxSoftBody softbody = CP.SafeGet(pmx.SoftBodyList, selectIndex);
                    if (softbody == null) return;
                    typeStr = "■SoftBody: " + softbody.Name;
                    break;
                default:
                    // Tags without a list mapping clear the target so the jump button does
                    // nothing.
                    this.m_tag = directory.TagType.UnKnown;
                    return;
            }

            if (string.IsNullOrEmpty(typeStr)) return;
            // Drops the leading "■", so a bone at index 3 is shown as "ボーン: " plus its name and "
            // [3]".
            typeStr = typeStr.Substring(1);



            //表示変更
            this.m_ix = selectIndex;
            this.lblIndexObject.Text = typeStr + " [" + this.m_ix.ToString() + "]";
        }

        /// <summary>
        /// Messageテキストボックス内でのマウスクリック検出
        /// Index(***) の文字列を検出し、その番号から対象を割り出す
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtMessage_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                // Lookups run only while the process panel is shown.
                if (!this.ProcVisible) return;

                this.SetIndexObjectText();
            }
            catch (Exception) { }
        }

        private void txtMessage_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (!this.ProcVisible) return;

                this.SetIndexObjectText();
            }
            catch (Exception) { }
        }

        #region Class JumpEventArgs

        /// <summary>
        /// ジャンプ処理通知イベント用
        /// </summary>
        public class JumpEventArgs : EventArgs
        {
            /// <summary>対象のindex番号</summary>
            public int Index { get; set; }
            /// <summary>対象の種類</summary>
            public directory.TagType Tag { get; set; }
        }
        #endregion

        /// <summary>
        /// ジャンプボタン処理イベント
        /// </summary>
        public event EventHandler<JumpEventArgs> JumpEvent;

        private void btnJump_Click(object sender, EventArgs e)
        {
            try
            {
                // Requires a completed lookup; without one the click does nothing.
                if (this.m_tag == directory.TagType.UnKnown || this.m_ix < 0) return;

                // Nothing is raised when no handler is attached.
                if (this.JumpEvent != null)
                {
                    this.JumpEvent(this, new JumpEventArgs()
                    {
                        Index = this.m_ix,
                        Tag = this.m_tag,
                    });
                }
            }
            catch (Exception) { }
        }

        private void txtMessage_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (!this.ProcVisible) return;

                // J triggers the jump for the target found by the previous lookup; the key release
                // that follows runs the lookup again for the current caret.
                switch (e.KeyCode)
                {
                    case Keys.J:
                        this.btnJump.PerformClick();
                        break;
                }
            }
            catch (Exception) { }
        }

    }
}
