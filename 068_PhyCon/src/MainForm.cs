/*
 * Rotates the rigid bodies and joints selected in the main view about their own local X, Y or Z
 * axis by an angle in degrees. Rotate_Click reads the current model and builds one local rotation
 * matrix. For each selected item, it composes that matrix with the item's Euler rotation through
 * RotateLocal and stores the result. The edited model then goes back to the host before the list
 * and view are refreshed. SetHostArgs must run before the button is used.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmx;
using SlimDX;

namespace PhyCon
{
    /// <summary>
    /// 剛体・JointのLocal軸回転コントロール: ビューで選択した剛体・Jointを、それぞれのLocal軸周りに回転する
    /// </summary>
    public class MainForm : Form
    {
        private IPERunArgs args;
        private RadioButton AxisX;
        private RadioButton AxisY;
        private RadioButton AxisZ;
        private NumericUpDown Angle;
        private Button Rotate;

        public MainForm()
        {
            // NewAxis adds each button to Controls at x=12, 62 and 112. Radio buttons in the same
            // container exclude each other, and X starts checked.
            this.AxisX = NewAxis("AxisX", "X軸", 12);
            this.AxisY = NewAxis("AxisY", "Y軸", 62);
            this.AxisZ = NewAxis("AxisZ", "Z軸", 112);
            this.AxisX.Checked = true;

            this.Angle = new NumericUpDown();
            this.Angle.Name = "Angle";
            this.Angle.DecimalPlaces = 1;
            // The range is -360 to 360 degrees with one decimal, starting at 90.
            this.Angle.Minimum = -360;
            this.Angle.Maximum = 360;
            this.Angle.Value = 90;
            this.Angle.Location = new Point(12, 40);
            this.Angle.Size = new Size(70, 19);
            Label label1 = new Label();
            label1.Text = "度";
            label1.Location = new Point(86, 43);
            label1.AutoSize = true;

            this.Rotate = new Button();
            this.Rotate.Name = "Rotate";
            this.Rotate.Text = "回転";
            this.Rotate.Location = new Point(112, 38);
            this.Rotate.Size = new Size(60, 23);
            this.Rotate.Click += new EventHandler(this.Rotate_Click);

            this.Controls.Add(this.Angle);
            this.Controls.Add(label1);
            this.Controls.Add(this.Rotate);
            this.ClientSize = new Size(184, 72);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Text = "Local軸回転";
            this.FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
        }

        private RadioButton NewAxis(string name, string text, int x)
        {
            RadioButton r = new RadioButton();
            r.Name = name;
            r.Text = text;
            r.Location = new Point(x, 12);
            r.Size = new Size(48, 16);
            this.Controls.Add(r);
            return r;
        }

        public void SetHostArgs(IPERunArgs args)
        {
            this.args = args;
        }

        private void Rotate_Click(object sender, EventArgs e)
        {
            IPEConnector connect = args.Host.Connector;
            IPXPmx pmx = connect.Pmx.GetCurrentState();

            // Local軸周りの回転は元の姿勢より先に掛ける(行ベクトル)
            float rad = (float)this.Angle.Value * (float)Math.PI / 180f;
            // If neither X nor Y is checked, Z is used. For example, 90 degrees gives rad = 90 × π
            // / 180 ≈ 1.5708.
            Matrix local = this.AxisX.Checked ? Matrix.RotationX(rad) : this.AxisY.Checked ? Matrix.RotationY(rad) : Matrix.RotationZ(rad);

            // Selected indices index straight into pmx.Body and pmx.Joint, so they must refer to
            // the model just read.
            foreach (int i in connect.View.PmxView.GetSelectedBodyIndices())
            {
                pmx.Body[i].Rotation = RotateLocal(pmx.Body[i].Rotation, local);
            }
            foreach (int i in connect.View.PmxView.GetSelectedJointIndices())
            {
                pmx.Joint[i].Rotation = RotateLocal(pmx.Joint[i].Rotation, local);
            }

            // The edited state is written back first; only then are the list and the view
            // refreshed, so both show the new rotations.
            connect.Pmx.Update(pmx);
            connect.Form.UpdateList(PEPlugin.Pmd.UpdateObject.All);
            connect.View.PmxView.UpdateModel();
            connect.View.PmxView.UpdateView();
        }

        private static Vector3 RotateLocal(Vector3 rotation, Matrix local)
        {
            // The stored rotation holds radians, with Y as yaw, X as pitch and Z as roll. With row
            // vectors, local × orientation applies the local turn first, in the item's own frame.
            // The product is then decomposed back into angles in Z-X-Y order.
            Matrix m = local * Matrix.RotationYawPitchRoll(rotation.Y, rotation.X, rotation.Z);
            return PmxLib.CMath.MatrixToEuler_ZXY(ref m);
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // ×で閉じても破棄せずに隠す(プラグイン側で表示を切り替える)
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Visible = false;
            }
        }
    }
}
