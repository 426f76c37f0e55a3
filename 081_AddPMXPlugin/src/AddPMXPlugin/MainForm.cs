/*
 * A window that sets either the local axes or a fixed-axis type on the bones selected in the view.
 * Both buttons go through Apply. Apply builds a Bone helper from args, runs the chosen action on
 * each selected bone and calls Update once at the end. Any exception becomes a warning box.
 * SetHostArgs must run before either button is used.
 */
using System;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmx;

namespace AddPMXPlugin{
	/// <summary>
	/// 選択ボーンのLocal軸/軸制限の設定(処理はBoneクラス)
	/// </summary>
	public class MainForm : Form{
		private IPERunArgs args;
		public Button btLocalAxis;
		public ComboBox cbFixAxis;
		public Button btFixAxis;

		public MainForm(){
			this.Text = "ボーンのLocal軸/軸制限の設定";
			this.ClientSize = new System.Drawing.Size(220, 70);
			this.btLocalAxis = new Button();
			this.btLocalAxis.Name = "btLocalAxis";
			this.btLocalAxis.Text = "Local軸設定";
			this.btLocalAxis.SetBounds(10, 8, 200, 23);
			this.btLocalAxis.Click += new EventHandler(this.btLocalAxis_Click);
			this.cbFixAxis = new ComboBox();
			this.cbFixAxis.Name = "cbFixAxis";
			this.cbFixAxis.DropDownStyle = ComboBoxStyle.DropDownList;
			// There are seven fixed choices, and DropDownList allows no free text. The chosen text
			// is passed unchanged to SetFixAxis, and index 0 ("GX") is the default.
			this.cbFixAxis.Items.AddRange(new object[]{"GX", "GY", "GZ", "LX", "LY", "LZ", "NO"});
			this.cbFixAxis.SelectedIndex = 0;
			this.cbFixAxis.SetBounds(10, 38, 60, 23);
			this.btFixAxis = new Button();
			this.btFixAxis.Name = "btFixAxis";
			this.btFixAxis.Text = "軸制限設定";
			this.btFixAxis.SetBounds(80, 38, 130, 23);
			this.btFixAxis.Click += new EventHandler(this.btFixAxis_Click);
			this.Controls.Add(this.btLocalAxis);
			this.Controls.Add(this.cbFixAxis);
			this.Controls.Add(this.btFixAxis);
			this.FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
		}

		public void SetHostArgs(IPERunArgs args){
			this.args = args;
		}

		private void btLocalAxis_Click(object sender, EventArgs e){
			this.Apply(delegate(Bone bone, IPXBone b){ bone.SetLocalAxis(b); });
		}

		private void btFixAxis_Click(object sender, EventArgs e){
			// The choice is read once at click time, and the delegate captures that string.
			string type = (string)this.cbFixAxis.SelectedItem;
			this.Apply(delegate(Bone bone, IPXBone b){ bone.SetFixAxis(b, type); });
		}

		/// <summary>
		/// 選択ボーンそれぞれに設定してモデルを更新
		/// </summary>
		private void Apply(Action<Bone, IPXBone> set){
			try{
				Bone bone = new Bone(this.args);
				// Selection indices from the helper's view index into the same helper's PMX bones.
				foreach(int i in bone.PMDView.GetSelectedBoneIndices()){
					set(bone, bone.PMX.Bone[i]);
				}
				// Update runs once after all bones. If any call throws, the remaining bones are
				// skipped and Update does not run.
				bone.Update();
			}catch(Exception ex){
				MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		// ×ボタンでは閉じずに隠す(Runで再表示)
		private void MainForm_FormClosing(object sender, FormClosingEventArgs e){
			// Other close reasons, such as shutdown, are not cancelled and dispose the form.
			if(e.CloseReason == CloseReason.UserClosing){
				e.Cancel = true;
				this.Visible = false;
			}
		}
	}
}
