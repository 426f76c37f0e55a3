/*
 * Lists every rigid body and joint of the current model in two checklists whose checks mirror the
 * main view's visibility flags. SetHostArgs stores args and builds the lists through ReadList,
 * which pairs each name with its entry in the view's visibility arrays. On each check change, a
 * handler reads the whole array again, changes the one entry at the item's position, writes the
 * array back and redraws. Item positions equal body and joint indices, so the lists must be
 * rebuilt with the update button after the model's bodies or joints change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.View;

namespace ChangePhyView
{
    /// <summary>
    /// 剛体・Jointの表示コントロール: チェックした剛体・Jointだけをメインビューに表示する
    /// </summary>
    public class MainForm : Form
    {
        private IPERunArgs args;
        private CheckedListBox BodyList;
        private CheckedListBox JointList;
        private Button UpdateList;

        public MainForm()
        {
            this.BodyList = new CheckedListBox();
            this.BodyList.Name = "BodyList";
            // With CheckOnClick, a single click toggles an item, and each toggle reaches the view
            // at once through ItemCheck.
            this.BodyList.CheckOnClick = true;
            this.BodyList.Location = new Point(12, 24);
            this.BodyList.Size = new Size(150, 260);
            this.BodyList.ItemCheck += new ItemCheckEventHandler(this.BodyList_ItemCheck);

            this.JointList = new CheckedListBox();
            this.JointList.Name = "JointList";
            this.JointList.CheckOnClick = true;
            this.JointList.Location = new Point(170, 24);
            this.JointList.Size = new Size(150, 260);
            this.JointList.ItemCheck += new ItemCheckEventHandler(this.JointList_ItemCheck);

            Label label1 = new Label();
            label1.Text = "剛体";
            label1.Location = new Point(12, 8);
            label1.AutoSize = true;
            Label label2 = new Label();
            label2.Text = "Joint";
            label2.Location = new Point(170, 8);
            label2.AutoSize = true;

            this.UpdateList = new Button();
            this.UpdateList.Name = "UpdateList";
            this.UpdateList.Text = "更新";
            this.UpdateList.Location = new Point(245, 292);
            this.UpdateList.Size = new Size(75, 23);
            this.UpdateList.Click += new EventHandler(this.UpdateList_Click);

            this.Controls.Add(label1);
            this.Controls.Add(label2);
            this.Controls.Add(this.BodyList);
            this.Controls.Add(this.JointList);
            this.Controls.Add(this.UpdateList);
            this.ClientSize = new Size(332, 327);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Text = "剛体・Jointの表示";
            this.FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
        }

        public void SetHostArgs(IPERunArgs args)
        {
            this.args = args;
            ReadList();
        }

        /// <summary>
        /// The view connector is cast on every access; if it does not implement the visibility
        /// interface, the cast throws InvalidCastException.
        /// </summary>
        private IPXBodyJointVisibleChange Visibles
        {
            get { return (IPXBodyJointVisibleChange)args.Host.Connector.View.PmxView; }
        }

        /// <summary>
        /// モデルの剛体・Joint名と現在の表示状態で一覧を作り直す
        /// </summary>
        private void ReadList()
        {
            IPXPmx pmx = args.Host.Connector.Pmx.GetCurrentState();
            // These arrays are indexed by the model's body and joint counts below, so each must be
            // at least as long as pmx.Body and pmx.Joint.
            bool[] body = Visibles.GetBodyVisibles();
            bool[] joint = Visibles.GetJointVisibles();

            // 一覧作成中のチェックはビューへ送らない
            this.BodyList.ItemCheck -= this.BodyList_ItemCheck;
            this.JointList.ItemCheck -= this.JointList_ItemCheck;
            this.BodyList.Items.Clear();
            for (int i = 0; i < pmx.Body.Count; i++)
            {
                // For example, body 3 named "head" shows as "3:head" and starts checked when
                // body[3] is true.
                this.BodyList.Items.Add(i + ":" + pmx.Body[i].Name, body[i]);
            }
            this.JointList.Items.Clear();
            for (int i = 0; i < pmx.Joint.Count; i++)
            {
                this.JointList.Items.Add(i + ":" + pmx.Joint[i].Name, joint[i]);
            }
            // Handlers are attached again only after both lists are filled, so only later user
            // clicks reach the view.
            this.BodyList.ItemCheck += this.BodyList_ItemCheck;
            this.JointList.ItemCheck += this.JointList_ItemCheck;
        }

        /// <summary>
        /// ItemCheck fires before the list stores the new state, so e.NewValue, not the item's
        /// current check, is the value to apply.
        /// </summary>
        private void BodyList_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            bool[] v = Visibles.GetBodyVisibles();
            // Only this entry changes. The others keep the view's current flags, including changes
            // made elsewhere since the list was built.
            v[e.Index] = e.NewValue == CheckState.Checked;
            Visibles.SetBodyVisibles(v);
            args.Host.Connector.View.PmxView.UpdateView();
        }

        private void JointList_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            bool[] v = Visibles.GetJointVisibles();
            v[e.Index] = e.NewValue == CheckState.Checked;
            Visibles.SetJointVisibles(v);
            args.Host.Connector.View.PmxView.UpdateView();
        }

        /// <summary>
        /// Rebuilding drops the current checks and takes names and flags fresh from the model and
        /// view.
        /// </summary>
        private void UpdateList_Click(object sender, EventArgs e)
        {
            ReadList();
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
