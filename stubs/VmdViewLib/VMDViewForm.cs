// Stand-in for the motion viewer library VmdViewLib (outside code, not part of this project):
// a plain window with the members the editor calls; it plays frame numbers and draws nothing.
using System;
using System.Windows.Forms;
using PmxLib;

namespace VmdViewLib
{
    /// <summary>
    /// Motion preview window opened from the model view. This is a plain window: it holds the
    /// model and the motion and plays the motion's frames at 30 per second, showing the frame
    /// number; it does not draw the model. devicePara are the drawing device switches of the
    /// opening view ("-d0", "-v1" …) and slave tells whether the window follows that view; both
    /// are only kept.
    /// </summary>
    class VMDViewForm : Form
    {
        private readonly string[] m_devicePara;
        private readonly bool m_slave;
        private Pmx m_pmx;
        private Vmd m_vmd;
        private string m_vmdPath;
        private int m_frame;
        private int m_lastFrame;
        private readonly Timer m_timer;
        private readonly Label m_label;

        public VMDViewForm(string[] devicePara, bool slave)
        {
            this.m_devicePara = devicePara;
            this.m_slave = slave;
            this.Text = "VMD View";
            this.ClientSize = new System.Drawing.Size(320, 60);
            this.m_label = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };
            this.Controls.Add(this.m_label);
            this.m_timer = new Timer { Interval = 1000 / 30 };
            this.m_timer.Tick += (sender, e) => this.NextFrame();
            this.FormClosed += (sender, e) => this.m_timer.Dispose();
            this.UpdateLabel();
        }

        /// <summary>
        /// True while the motion is playing.
        /// </summary>
        public bool IsPlaying
        {
            get { return this.m_timer.Enabled; }
        }

        public void OpenPMX(Pmx pmx)
        {
            this.m_pmx = pmx;
            this.UpdateLabel();
        }

        /// <summary>
        /// Sets the motion (read from path) and plays it from frame 0, looping at its last key.
        /// </summary>
        public void SetBuf(Vmd vmd, string path)
        {
            this.m_vmd = vmd;
            this.m_vmdPath = path;
            this.m_frame = 0;
            this.m_lastFrame = LastFrame(vmd);
            this.m_timer.Start();
            this.UpdateLabel();
        }

        /// <summary>
        /// Stops playback at the current frame.
        /// </summary>
        public void PlayStop()
        {
            this.m_timer.Stop();
            this.UpdateLabel();
        }

        private void NextFrame()
        {
            this.m_frame = this.m_frame >= this.m_lastFrame ? 0 : this.m_frame + 1;
            this.UpdateLabel();
        }

        private static int LastFrame(Vmd vmd)
        {
            int last = 0;
            foreach (var k in vmd.MotionList) last = Math.Max(last, k.FrameIndex);
            foreach (var k in vmd.MorphList) last = Math.Max(last, k.FrameIndex);
            foreach (var k in vmd.CameraList) last = Math.Max(last, k.FrameIndex);
            foreach (var k in vmd.LightList) last = Math.Max(last, k.FrameIndex);
            foreach (var k in vmd.SelfShadowList) last = Math.Max(last, k.FrameIndex);
            foreach (var k in vmd.VisibleIKList) last = Math.Max(last, k.FrameIndex);
            return last;
        }

        private void UpdateLabel()
        {
            string model = this.m_pmx != null ? this.m_pmx.ModelInfo.ModelName : "";
            string motion = this.m_vmdPath ?? "";
            this.m_label.Text = model + Environment.NewLine + motion + Environment.NewLine
                + (this.m_vmd != null ? this.m_frame + " / " + this.m_lastFrame : "");
        }
    }
}
