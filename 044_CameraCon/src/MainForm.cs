/*
 * Mirrors the main view's camera into six numeric boxes and writes them back. The top row holds
 * the look-at point and the second row the eye position, in X, Y, Z order. SetHostArgs must run
 * before either button is clicked, because both handlers go through args; it also fills the boxes
 * straight away. "取得" re-reads the camera. "設定" builds two vectors from the boxes, sets them with
 * a fixed +Y up vector and redraws.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.SDX;
using PEPlugin.View;


namespace CameraCon
{
    /// <summary>
    /// カメラコントロール: メインビューの注視点とカメラ位置を読み取り、数値で設定する
    /// </summary>
    public class MainForm : Form
    {
        private IPERunArgs args;
        private NumericUpDown TargetX;
        private NumericUpDown TargetY;
        private NumericUpDown TargetZ;
        private NumericUpDown PositionX;
        private NumericUpDown PositionY;
        private NumericUpDown PositionZ;
        private Button GetCamera;
        private Button SetCamera;

        public MainForm()
        {
            // NewValue already adds each box to Controls. Columns x=70, 150 and 230 are X, Y and
            // Z; rows y=12 and y=40 are the look-at point and the position.
            this.TargetX = NewValue(70, 12);
            this.TargetY = NewValue(150, 12);
            this.TargetZ = NewValue(230, 12);
            this.PositionX = NewValue(70, 40);
            this.PositionY = NewValue(150, 40);
            this.PositionZ = NewValue(230, 40);
            this.TargetX.Name = "TargetX";
            this.TargetY.Name = "TargetY";
            this.TargetZ.Name = "TargetZ";
            this.PositionX.Name = "PositionX";
            this.PositionY.Name = "PositionY";
            this.PositionZ.Name = "PositionZ";
            this.Controls.Add(NewLabel("注視点", 12));
            this.Controls.Add(NewLabel("位置", 40));

            this.GetCamera = new Button();
            this.GetCamera.Name = "GetCamera";
            this.GetCamera.Text = "取得";
            this.GetCamera.Location = new Point(150, 70);
            this.GetCamera.Size = new Size(75, 23);
            this.GetCamera.Click += new EventHandler(this.GetCamera_Click);
            this.Controls.Add(this.GetCamera);

            this.SetCamera = new Button();
            this.SetCamera.Name = "SetCamera";
            this.SetCamera.Text = "設定";
            this.SetCamera.Location = new Point(230, 70);
            this.SetCamera.Size = new Size(75, 23);
            this.SetCamera.Click += new EventHandler(this.SetCamera_Click);
            this.Controls.Add(this.SetCamera);

            this.ClientSize = new Size(320, 105);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Text = "カメラコントロール";
            this.FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
        }

        /// <summary>
        /// Each box shows two decimals and accepts -100000 to 100000; any value read from the
        /// camera has to fit this range.
        /// </summary>
        private NumericUpDown NewValue(int x, int y)
        {
            NumericUpDown n = new NumericUpDown();
            n.DecimalPlaces = 2;
            n.Minimum = -100000;
            n.Maximum = 100000;
            n.Location = new Point(x, y);
            n.Size = new Size(75, 19);
            this.Controls.Add(n);
            return n;
        }

        /// <summary>
        /// Unlike NewValue, this does not add the label to Controls; the constructor does. The y+2
        /// offset lines the text up with the boxes of the same row.
        /// </summary>
        private Label NewLabel(string text, int y)
        {
            Label l = new Label();
            l.Text = text;
            l.Location = new Point(12, y + 2);
            l.Size = new Size(55, 12);
            return l;
        }

        /// <summary>
        /// ホスト引数を設定し、現在のカメラを表示する
        /// </summary>
        public void SetHostArgs(IPERunArgs args)
        {
            this.args = args;
            ReadCamera();
        }

        /// <summary>
        /// The float-to-decimal cast feeds the Value setter, which throws
        /// ArgumentOutOfRangeException for a coordinate outside ±100000. Coordinates are shown to
        /// two decimals.
        /// </summary>
        private void ReadCamera()
        {
            IPXPmxViewConnector view = args.Host.Connector.View.PmxView;
            IPEVector3 target = view.CameraTarget;
            V3 position = view.CameraPosition;
            this.TargetX.Value = (decimal)target.X;
            this.TargetY.Value = (decimal)target.Y;
            this.TargetZ.Value = (decimal)target.Z;
            this.PositionX.Value = (decimal)position.X;
            this.PositionY.Value = (decimal)position.Y;
            this.PositionZ.Value = (decimal)position.Z;
        }

        private void GetCamera_Click(object sender, EventArgs e)
        {
            ReadCamera();
        }

        private void SetCamera_Click(object sender, EventArgs e)
        {
            IPXPmxViewConnector view = args.Host.Connector.View.PmxView;
            // Decimal values become the nearest float; for example, 12.34 in a box is sent as
            // 12.34f.
            V3 target = new V3((float)this.TargetX.Value, (float)this.TargetY.Value, (float)this.TargetZ.Value);
            V3 position = new V3((float)this.PositionX.Value, (float)this.PositionY.Value, (float)this.PositionZ.Value);
            // The up vector is fixed at (0, 1, 0), so the camera is set without roll whatever the
            // view had before.
            view.SetCameraView(target, position, new V3(0f, 1f, 0f));
            // The view is redrawn only here, so the new camera appears after this call.
            view.UpdateView();
        }

        /// <summary>
        /// Only user closes are cancelled. Closes for other reasons, such as application shutdown,
        /// go ahead and dispose the form.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // ×で閉じても破棄せずに隠す(プラグイン側で表示を切り替える)
            if (e.CloseReason == CloseReason.UserClosing) {
                e.Cancel = true;
                this.Visible = false;
            }
        }
    }
}
