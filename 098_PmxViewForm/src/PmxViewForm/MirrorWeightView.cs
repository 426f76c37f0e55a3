/*
 * Runs MirrorWeight.Weighting on a background thread for a set of vertex indices and an effect
 * count, and shows its progress in a small dialog. InitializeView must run before the start button
 * is used, because it creates the MirrorWeight instance and the timer that the start path and
 * ChangeState rely on. The worker reports each step through WeightLoop, which marshals the latest
 * event args onto the UI thread. A 200 ms timer then paints those args into the label and progress
 * bar. Cancelling sets a shared flag that WeightLoop hands back through e.Cancel, and completion
 * closes the form with CloseState set to Exec.
 */
using PmxEditor;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace PmxViewForm
{
    internal class MirrorWeightView : Form
    {
        public enum CloseStateType
        {
            Cancel,
            Exec
        }
        /// <summary>
        /// The setter mirrors the value into the text box, and Event_FormClosing parses it back, so
        /// edits made in the dialog survive closing.
        /// </summary>
        public int EffectCount
        {
            get { return m_effectCount; }
            set
            {
                if (m_effectCount == value)
                    return;

                m_effectCount = value;
                txtEffectCount.Text = m_effectCount.ToString();
            }
        }

        PmxS m_pmx;
        int[] m_vertexIndex;
        int m_effectCount;
        MirrorWeight m_mirror;
        MirrorWeight.WeightLoopEventArgs m_e;
        bool m_startFlag;
        bool m_cancelFlag;

        public MirrorWeightView()
        {
            InitializeComponent();

            FormClosing += Event_FormClosing;
        }

        /// <summary>
        /// All exceptions are swallowed, so a failure here leaves the form without a mirror or
        /// timer rather than raising.
        /// </summary>
        public void InitializeView(PmxS pmx, int[] vertexIndex, int effectCount)
        {
            try
            {
                m_pmx = pmx;
                m_vertexIndex = vertexIndex;
                EffectCount = effectCount;

                // Detaches the previous instance so an older MirrorWeight no longer reports into
                // this form after re-initialisation.
                if (m_mirror != null)
                    m_mirror.WeightLoop -= WeightLoop;
                m_mirror = new MirrorWeight(m_pmx);
                m_mirror.WeightLoop += WeightLoop;
                m_mirror.WeightLoopEnd += WeightLoopEnd;

                if (m_timer != null)
                {
                    m_timer.Stop();
                    m_timer.Dispose();
                    m_timer = null;
                }
                m_timer = new System.Windows.Forms.Timer();
                m_timer.Tick += TimerProc;
                m_timer.Interval = 200;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// TryParse writes its out value even on failure, so non-numeric text leaves EffectCount at
        /// 0. A running worker is asked to stop, and the UI thread blocks on Join until Weighting
        /// returns.
        /// </summary>
        private void Event_FormClosing(object sender, FormClosingEventArgs e)
        {
            int.TryParse(txtEffectCount.Text, out m_effectCount);

            if (m_thread != null && m_thread.IsAlive)
            {
                m_cancelFlag = true;
                m_thread.Join();
            }
        }

        /// <summary>
        /// Left at its default, Cancel (the first enum value), unless WeightLoopEnd sets Exec.
        /// </summary>
        public CloseStateType CloseState;


        private void btnStart_Click(object sender, EventArgs e)
        {
            try
            {
                // Blocks a second start while a run is flagged or the thread is still alive.
                if (m_startFlag || (m_thread != null && m_thread.IsAlive))
                    return;

                m_cancelFlag = false;
                m_effectCount = 1;
                // On failure TryParse sets the out value to 0, so text such as "abc" passes 0 to
                // Weighting, not the 1 assigned above.
                int.TryParse(txtEffectCount.Text, out m_effectCount);

                m_thread = new Thread(() =>
                {
                    m_mirror.Weighting(m_vertexIndex, m_effectCount);
                });

                // ChangeState runs first so m_startFlag and the timer are active before the worker
                // can raise its first event.
                ChangeState( true);
                m_thread.Start();
            }
            catch (Exception) { }
        }

        void WeightLoop(object sender, MirrorWeight.WeightLoopEventArgs e)
        {
            // Raised on the worker thread and marshalled to the UI thread. Cancel is passed back
            // through e.Cancel, so the worker may run one more iteration before it sees the flag.
            if (m_cancelFlag)
                e.Cancel = true;
            // m_e is written only on the UI thread, the same thread the timer reads it on.
            this.BeginInvoke(new InvokeDelegate(()=>
            {
                if(m_cancelFlag)
                {
                    e.Cancel = true;
                    ChangeState( false);
                }

                m_e = e;
            }));
        }

        /// <summary>
        /// Posted to the UI thread because Close and the controls must be touched there.
        /// </summary>
        void WeightLoopEnd(object sender, MirrorWeight.WeightLoopEventArgs e)
        {
            this.BeginInvoke(new InvokeDelegate(()=>
            {
                ChangeState(false);
                CloseState = CloseStateType.Exec;

                Close();
            }));
        }

        /// <summary>
        /// Only sets the flag. The worker stops once a later WeightLoop passes e.Cancel back to it.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (!m_startFlag)
                    return;

                m_cancelFlag = true;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// true locks the input panel and enables the progress group. false reverses this and
        /// resets the bar to 0 and the label to "0/0".
        /// </summary>
        void ChangeState( bool start)
        {
            if (start == true)
            {
                panel1.Enabled = false;
                groupBox1.Enabled = true;
                m_startFlag = true;
                m_timer.Start();
            }
            else
            {
                panel1.Enabled = true;
                groupBox1.Enabled = false;
                progressBar1.Value = 0;
                lblCount.Text = "0/0";
                m_startFlag = false;
                m_timer.Stop();
            }
        }

        void TimerProc(object sender, EventArgs e)
        {
            try
            {
                if (!m_startFlag)
                    return;

                lblCount.Text = GetCurCount(m_e);
                // For example, LoopIndex 37 of MaxCount 150 gives 3700/150 = 24 percent. A null
                // m_e before the first event, or a MaxCount of 0, throws and is caught below.
                progressBar1.Value = m_e.LoopIndex * 100 / m_e.MaxCount;
                Application.DoEvents();
            }
            catch (Exception) { }
        }

        string GetCurCount(MirrorWeight.WeightLoopEventArgs e)
        {
            // Produces text like "37 / 150", spaced differently from the initial "0/0".
            return e.LoopIndex.ToString() + " / " + e.MaxCount.ToString();
        }

        /// <summary>
        /// The timer is released whether or not disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (m_timer != null)
            {
                m_timer.Stop();
                m_timer.Dispose();
                m_timer = null;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Lets the lambdas in WeightLoop and WeightLoopEnd be passed to BeginInvoke.
        /// </summary>
        public delegate void InvokeDelegate();

        #region Win Form

        private IContainer components = null;
        private System.Windows.Forms.Timer m_timer;

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.txtEffectCount = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnStart = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.lblCount = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "近似頂点数";
            // 
            // txtEffectCount
            // 
            this.txtEffectCount.Location = new System.Drawing.Point(83, 11);
            this.txtEffectCount.Name = "txtEffectCount";
            this.txtEffectCount.Size = new System.Drawing.Size(64, 19);
            this.txtEffectCount.TabIndex = 1;
            this.txtEffectCount.Text = "0";
            this.txtEffectCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.btnStart);
            this.panel1.Controls.Add(this.txtEffectCount);
            this.panel1.Location = new System.Drawing.Point(1, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(244, 40);
            this.panel1.TabIndex = 0;
            // 
            // btnStart
            // 
            this.btnStart.Location = new System.Drawing.Point(173, 9);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(65, 23);
            this.btnStart.TabIndex = 2;
            this.btnStart.Text = "開始";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(182, 38);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(56, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "中断";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(12, 40);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(164, 18);
            this.progressBar1.TabIndex = 1;
            // 
            // lblCount
            // 
            this.lblCount.Location = new System.Drawing.Point(10, 22);
            this.lblCount.Name = "lblCount";
            this.lblCount.Size = new System.Drawing.Size(166, 15);
            this.lblCount.TabIndex = 0;
            this.lblCount.Text = "0/0";
            this.lblCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnCancel);
            this.groupBox1.Controls.Add(this.lblCount);
            this.groupBox1.Controls.Add(this.progressBar1);
            this.groupBox1.Location = new System.Drawing.Point(7, 58);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(249, 73);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "経過";
            // 
            // MirrorWeightView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(264, 143);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MirrorWeightView";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "鏡像ウェイト処理";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        Label label1;
        TextBox txtEffectCount;
        Panel panel1;
        Button btnStart;
        Button btnCancel;
        ProgressBar progressBar1;
        Thread m_thread;
        Label lblCount;
        GroupBox groupBox1;

        #endregion
    }
}
