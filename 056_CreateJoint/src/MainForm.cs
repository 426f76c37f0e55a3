/*
 * A one-button window that asks Lib to create a joint from the view's selection and then applies
 * Update. Anything thrown on the way is shown as a warning box instead of leaving the click
 * handler. SetHostArgs must run before the first click, because each click builds a new Lib from
 * args.
 */
using System;
using System.Windows.Forms;

using PEPlugin;

namespace CreateJoint
{
    /// <summary>
    /// 選択した2剛体を接続するJointを作成するフォーム
    /// </summary>
    public class MainForm : Form
    {
        private IPERunArgs args;
        private Button btCreateJoint;

        public MainForm()
        {
            this.btCreateJoint = new Button();
            this.btCreateJoint.Location = new System.Drawing.Point(12, 12);
            this.btCreateJoint.Size = new System.Drawing.Size(200, 23);
            this.btCreateJoint.Text = "Jointを作成";
            this.btCreateJoint.Click += new EventHandler(this.btCreateJoint_Click);
            this.ClientSize = new System.Drawing.Size(224, 47);
            this.Controls.Add(this.btCreateJoint);
            this.Text = "CreateJoint";
            this.FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
        }

        public void SetHostArgs(IPERunArgs args)
        {
            this.args = args;
        }

        private void btCreateJoint_Click(object sender, EventArgs e)
        {
            try
            {
                Lib lib = new Lib(args);
                lib.CreateJointFromView();
                // Update runs only when CreateJointFromView returns without throwing.
                lib.Update();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A user close hides the window instead of disposing it, so the same instance can be
            // shown again.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Visible = false;
            }
        }
    }
}
