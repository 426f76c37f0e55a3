/*
 * A slider made of a name label, a 0–100 TrackBar, a text box and an enable check box. Moving the
 * track writes the mapped value into the text box and raises ValueChanged. TrackBarUpdater adds
 * ValueUpdated, which fires once per finished change: on left-button release after a drag, or at
 * once for other changes. Pressing Enter in the text box, or calling SetValue, parses the text,
 * clamps it and sets the track while m_initFlag is up, so the track-driven handlers skip and both
 * events are raised once directly. The check box can enable and disable the other parts.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using System.Text;

namespace PmxViewForm
{
    /// <summary>
    /// スライダーコントロール
    /// </summary>
    internal partial class PSliderCtrl : UserControl
    {
        /// <summary>
        /// スライダバーの既定幅
        /// </summary>
        const int DefaultWidth = 120;

        /// <summary>
        /// Child controls are exposed directly, so callers can change them outside this class's
        /// mapping.
        /// </summary>
        public Label NameLabel{get{return lblName;}}
        public TrackBar Slider { get { return trkValue; } }
        public TextBox ValueText { get { return txtValue; } }
        public CheckBox EnableCheck { get { return chkEnable; } }

        /// <summary>
        /// ラベル名
        /// </summary>
        public string NameLabelText { get { return lblName.Text; } set { lblName.Text=value; } }

        /// <summary>
        /// 値が変更されたとき発動するイベント
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// スライダバーの値 0%で最小値、100%で最大値に対応する
        /// </summary>
        public int SliderValue { get { return trkValue.Value; } set { trkValue.Value = value; } }

        /// <summary>
        /// スライダバーの値の入力要求
        /// </summary>
        public void SetValue(double v)
        {
            // Goes through the same path as a typed Enter. The text keeps the formatted value even
            // when the track is clamped; for example, SetValue(2.5) with range 0–1 shows "2.50"
            // with the track at 100.
            this.txtValue.Text = v.ToString(this.SignificantFormat);
            this.Event_KeyDown(this, new KeyEventArgs(System.Windows.Forms.Keys.Return));
        }

        /// <summary>
        /// スライダバーの値
        /// </summary>
        public double GetValue()
        {
            // Reads the text box, not the track. Unparsable text gives 0.0.
            double v = 0.0;
            double.TryParse(this.txtValue.Text, out v);
            return v;
        }

        /// <summary>
        /// スライダバーの値の入力要求
        /// </summary>
        public void SetValue_Integer(int v)
        {
            // Outside IntegerMode, Enter parses this text as a double.
            this.txtValue.Text = v.ToString();
            this.Event_KeyDown(this, new KeyEventArgs(System.Windows.Forms.Keys.Return));
        }

        /// <summary>
        /// スライダバーの値
        /// </summary>
        public int GetValue_Integer()
        {
            int v = 0;
            int.TryParse(this.txtValue.Text, out v);
            return v;
        }

        /// <summary>
        /// スライダバーの最小値
        /// </summary>
        public double SliderMinValue { get; set; }

        /// <summary>
        /// スライダバーの最大値
        /// </summary>
        public double SliderMaxValue { get; set; }

        /// <summary>
        /// 表示桁数
        /// </summary>
        public void SetSignificantLength(int len)
        {
            // Builds a custom numeric format. For example, len 2 gives "0.00", so 0.375 displays
            // as "0.38".
            StringBuilder strb = new StringBuilder("0.");
            for (int i = 0; i < len; i++)
                strb.Append("0");
            this.SignificantFormat = strb.ToString();
        }

        /// <summary>
        /// 整数モードの設定
        /// </summary>
        public bool IntegerMode { get; set; }

        /// <summary>
        /// 表示時の有効桁数設定文字列
        /// </summary>
        string SignificantFormat { get; set; }

        /// <summary>
        /// ユーザーコントロールの初期化
        /// </summary>
        public PSliderCtrl()
        {
            InitializeComponent();
            // スライダバー最小値・最大値は0.00～1.00で初期化
            this.SliderMinValue = 0.0;
            this.SliderMaxValue = 1.0;
            // 有効桁数
            this.SetSignificantLength(2);	// 小数点以下2桁なら"0.00"
            // 整数モードでない
            this.IntegerMode = false;
            // イベント初期化
            CheckOnEnable = true;
            // This control subscribes to trkValue.ValueChanged before TrackUpdater does. So for a
            // non-drag change the text box is rewritten and ValueChanged runs before ValueUpdated.
            trkValue.ValueChanged += new EventHandler(this.Event_ValueChanged);
            // Attaches its own MouseDown, MouseUp and ValueChanged handlers to trkValue.
            TrackUpdater = new TrackBarUpdater(trkValue, new EventHandler(Event_TrackValueUpdated));
            txtValue.KeyDown += new KeyEventHandler(this.Event_KeyDown);
            chkEnable.CheckedChanged += new EventHandler(Event_chkEnable_CheckedChanged);
        }

        /// <summary>
        /// Setting the width moves the track to 2 pixels right of the label and stretches it to the
        /// text box's left edge, never below 0. For example, a label at 24 with width 96 puts the
        /// track at 122 and, with the text box at 242, makes it 120 wide.
        /// </summary>
        public int NameWidth
        {
            get { return lblName.Width; }
            set
            {
                int delta = 2;
                lblName.Width = value;
                trkValue.Location = new Point(lblName.Location.X + lblName.Width + delta, trkValue.Location.Y);
                trkValue.Width = Math.Max(txtValue.Location.X - trkValue.Location.X, 0);
            }
        }

        /// <summary>
        /// スライダー変更イベント
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void Event_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Set by Event_KeyDown while it moves the track itself, so the typed text is not
                // overwritten and events are not raised twice.
                if (m_initFlag) return;	// 初期化中ではない

                if (this.IntegerMode)
                {
                    this.txtValue.Text = this.trkValue.Value.ToString();
                }
                else
                {
                    // Maps the track's percent to the range. For example, min 0, max 1 and track
                    // 37 give 0.37; min -1, max 1 and track 25 give -0.5.
                    double v = (this.SliderMaxValue - this.SliderMinValue) * trkValue.Value * 0.01 + this.SliderMinValue;
                    this.txtValue.Text = v.ToString(this.SignificantFormat);
                }
                if (ValueChanged != null)
                    ValueChanged(this, System.EventArgs.Empty);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// キー入力イベント
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void Event_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Only Return acts; the finally block still clears m_initFlag for every key.
                if (e.KeyCode == Keys.Return)	// エンター
                {
                    // 入力
                    if (this.IntegerMode)
                    {
                        int v = 0;
                        if (int.TryParse(this.txtValue.Text, out v))
                        {
                            // 範囲制限
                            v = (v < this.trkValue.Minimum) ? this.trkValue.Minimum : v;
                            v = (v > this.trkValue.Maximum) ? this.trkValue.Maximum : v;
                            m_initFlag = true;						// 初期化しながらイベントを呼ぶときに処理不要なため
                            trkValue.Value = v;
                            
                            if (ValueChanged != null)
                                ValueChanged(this, System.EventArgs.Empty);
                            if (ValueUpdated != null)
                                ValueUpdated(this, System.EventArgs.Empty);
                        }
                    }
                    else
                    {
                        double v = 0.0;
                        if (double.TryParse(this.txtValue.Text, out v))
                        {
                            // 変換
                            int trkv = 0;
                            // Values at or beyond the ends snap to 0 or 100, so the division below
                            // only runs when max and min differ.
                            if (v <= this.SliderMinValue)							// 最小値以下
                                trkv = 0;
                            else if (this.SliderMaxValue <= v)					// 最大値以上
                                trkv = 100;
                            else
                            {
                                double sdlen = 1.0;
                                if (this.SliderMaxValue != this.SliderMinValue)
                                {
                                    sdlen = this.SliderMaxValue - this.SliderMinValue;
                                }
                                // The cast truncates. For example, 0.379 in the range 0–1 gives
                                // 37, not 38.
                                trkv = (int)((v - this.SliderMinValue) * 100.0 / sdlen);
                            }
                            // 範囲制限
                            trkv = (trkv < 0) ? 0 : trkv;
                            trkv = (trkv > 100) ? 100 : trkv;
                            // Both events below are raised even when the track value does not
                            // change.
                            m_initFlag = true;						// 初期化しながらイベントを呼ぶときに処理不要なため
                            trkValue.Value = trkv;

                            if (ValueChanged != null)
                                ValueChanged(this, System.EventArgs.Empty);
                            if (ValueUpdated != null)
                                ValueUpdated(this, System.EventArgs.Empty);
                        }
                    }
                }
            }
            catch (System.Exception) { }
            finally { m_initFlag = false; }
        }

        /// <summary>
        /// Backing field for CheckOnEnable.
        /// </summary>
        bool m_checkOnEnable;
        /// <summary>
        /// The getter reports whether the box is enabled. The setter forces the box checked, shows
        /// or hides it, moves the label to x 24 or 0, and reassigns NameWidth so the track is
        /// placed again next to the label.
        /// </summary>
        public bool CheckMode 
        {
            get { return chkEnable.Enabled; }
            set 
            {
                chkEnable.Checked = true;
                chkEnable.Enabled = value;
                chkEnable.Visible = value;
                if (value)
                {
                    lblName.Location = new Point(24, lblName.Location.Y);
                    NameWidth = NameWidth;
                }
                else
                {
                    lblName.Location = new Point(0, lblName.Location.Y);
                    NameWidth = NameWidth;
                }
            }
        }

        /// <summary>
        /// When false, the other controls are forced enabled and CheckedChanged stops toggling
        /// them. Setting true does not re-apply the current check state until the box next changes.
        /// </summary>
        public bool CheckOnEnable
        {
            get { return m_checkOnEnable; }
            set
            {
                m_checkOnEnable = value;
                if (!m_checkOnEnable)
                {
                    this.lblName.Enabled = true;
                    this.trkValue.Enabled = true;
                    this.txtValue.Enabled = true;
                }
            }
        }

        void Event_chkEnable_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (!CheckOnEnable)
                {
                    return;
                }

                // Label, track and text box follow the check box together.
                var check = chkEnable.Checked;
                this.lblName.Enabled = check;
                this.trkValue.Enabled = check;
                this.txtValue.Enabled = check;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Up only inside Event_KeyDown; the handlers driven by the track return early while it is
        /// set.
        /// </summary>
        bool m_initFlag;
        /// <summary> バー変更完了イベント </summary>
        public event EventHandler ValueUpdated;
        public TrackBarUpdater TrackUpdater { get; private set; }

        /// <summary>
        /// Forwards a finished track change as ValueUpdated with this control as sender.
        /// </summary>
        void Event_TrackValueUpdated(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) return;	// 初期化中ではない

                if (ValueUpdated != null)
                    ValueUpdated(this, e);
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Turns a TrackBar's stream of ValueChanged events into one Updated per finished change. While
    /// the left button is down, changes are held back, and release fires only if the value differs
    /// from the value at press. Changes made with no press active fire at once.
    /// </summary>
    internal class TrackBarUpdater
    {
        bool m_flag;
        System.Windows.Forms.TrackBar m_trkCtrl;
        /// <summary>
        /// Value at the last left press; -1 until the first press.
        /// </summary>
        int m_val = -1;

        /// <summary> 値変更完了イベント </summary>
        public EventHandler Updated;

        public TrackBarUpdater(System.Windows.Forms.TrackBar trkCtrl, EventHandler ev)
        {
            SetEvent(trkCtrl, ev);
        }

        /// <summary>
        /// Drops handlers on a previously bound TrackBar before binding the new one; the given
        /// handler is added to Updated.
        /// </summary>
        void SetEvent(System.Windows.Forms.TrackBar trkCtrl, EventHandler ev)
        {
            if (m_trkCtrl != null)
            {
                ReleaseEvent(m_trkCtrl);
            }
            trkCtrl.MouseDown += Event_MouseDown;
            trkCtrl.MouseUp += Event_MouseUp;
            trkCtrl.ValueChanged += Event_ValueChanged;
            m_trkCtrl = trkCtrl;
            Updated += ev;
        }

        void Event_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                if(m_trkCtrl == null) return;

                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    m_flag = true;
                    // Records the start value so release can tell whether the drag changed
                    // anything.
                    m_val = m_trkCtrl.Value;
                }
            }
            catch (System.Exception)
            {
            }
        }

        void Event_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                if (m_trkCtrl == null) return;
                // A release with no matching left press is ignored.
                if (!m_flag) return;

                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    if (m_val != m_trkCtrl.Value)
                    {
                        // 変更後がイベントが発生する
                        if (Updated != null) Updated(this, EventArgs.Empty);
                    }
                    // Cleared only on a left release, so other buttons leave a drag in progress.
                    m_flag = false;
                }
            }
            catch (System.Exception)
            {
            }
        }

        void Event_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_trkCtrl == null) return;
                // Outside a left-button drag, each change counts as finished.
                if (!m_flag)
                {
                    if (Updated != null) Updated(this, EventArgs.Empty);
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Detaches the three handlers SetEvent attached.
        /// </summary>
        void ReleaseEvent(System.Windows.Forms.TrackBar trkCtrl)
        {
            trkCtrl.MouseDown -= Event_MouseDown;
            trkCtrl.MouseUp -= Event_MouseUp;
            trkCtrl.ValueChanged -= Event_ValueChanged;
        }
    }
}
