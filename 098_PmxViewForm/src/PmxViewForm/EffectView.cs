/*
 * Edits a view's effect settings: which effect file to use (or the built-in default, always combo
 * index 0), whether to watch the file and whether edges are drawn internally. FxInfo is the
 * serializable record of these values. GetEffectInfo reads the controls into one and SetEffectInfo
 * writes one back. Loading, saving, the default-setting file, drag-and-drop, the browse button and
 * the Enter key all go through those two methods or AddFxPath, and the UI handlers silently
 * swallow exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using CommonLib;
using PmxEditor;

namespace PmxViewForm {
	[Serializable]
	public class FxInfo {
		public bool Enable { get; set; }
		public bool IsDefault { get; set; }
		public bool WatchFx { get; set; }
		public bool EdgeDraw { get; set; }
		/// <summary>
		/// Empty when IsDefault is true, because GetEffectInfo only stores the combo text for a
		/// non-default selection.
		/// </summary>
		public string FxPath { get; set; }

		public static FxInfo Load(string path) {
			return CommonLib.Serialize.SerializeHelper.DeSerialize<FxInfo>(path);
		}

		public static void Save(string path, FxInfo info) {
			CommonLib.Serialize.SerializeHelper.Serialize<FxInfo>(path, info);
		}
	}

	/// <summary>
	/// エフェクト設定フォーム
	/// </summary>
	internal partial class EffectView : Form {
		/// <summary>
		/// Maps each added effect path to its index in cmbPath.Items. Index 0 is the default entry
		/// and is never in the table.
		/// </summary>
		Dictionary<string, int> m_fxTable;

		public bool IsDefaultEffect {
			get { return this.cmbPath.SelectedIndex == 0; }
		}

		public string EffectPath {
			// While the default entry is selected this returns the entry's display text, not a
			// path, which is why GetEffectInfo checks IsDefault first.
			get { return cmbPath.Text; }
		}

		/// <summary>
		/// Not bound to any control; it is only carried between FxInfo and the caller.
		/// </summary>
		public bool EffectEnable { get; set; }

		public bool IsCheckFx {
			get { return chkCheckFx.Checked; }
			set { chkCheckFx.Checked = value; }
		}

		public bool IsEdgeDraw {
			get { return chkEdgeDraw.Checked; }
			set { chkEdgeDraw.Checked = value; }
		}

		public string FxSettingPath {
			get { return ( CommonPath.ViewSettingFolder + @"\" + FxSettingFileName ); }
		}

		public string FxSettingFileName = "fx.xml";

		/// <summary>
		/// 標準設定の有無
		/// </summary>
		/// <returns></returns>
		public bool ExistDefaultSetting() {
			return File.Exists(this.FxSettingPath);
		}

		/// <summary>
		/// 標準設定の読み込み
		/// </summary>
		/// <returns></returns>
		public FxInfo LoadDefaultSetting(bool reg = true) {
			// Returns null when the default file is absent; with reg true, a loaded record is also
			// pushed into the controls.
			if(this.ExistDefaultSetting()) {
				var cfg = FxInfo.Load(this.FxSettingPath);
				if(reg && cfg != null) this.SetEffectInfo(cfg);
				return cfg;
			}
			return (FxInfo)null;
		}

		#region コンストラクタ
		public EffectView() {
			InitializeComponent();

			m_fxTable = new Dictionary<string, int>();

			//標準エフェクトが選択されていることを
			this.cmbPath.Items.Add("[デフォルトエフェクト]");
			// Selecting index 0 makes a new form start on the default effect.
			this.cmbPath.SelectedIndex = 0;
		}
		#endregion

		public FxInfo GetEffectInfo() {
			FxInfo info = new FxInfo() {
				Enable = EffectEnable,
				IsDefault = IsDefaultEffect,
				WatchFx = IsCheckFx,
				EdgeDraw = IsEdgeDraw,
			};
			info.FxPath = (info.IsDefault == false) ? (EffectPath) : ("");
			return info;
		}

		public void SetEffectInfo(FxInfo info) {
			this.EffectEnable = info.Enable;

			if(info.IsDefault) {
				this.cmbPath.SelectedIndex = 0;
			} else {
				// AddFxPath ignores a path whose file no longer exists, so in that case the combo
				// keeps its current selection.
				this.AddFxPath(info.FxPath);
			}

			this.IsCheckFx = info.WatchFx;
			this.IsEdgeDraw = info.EdgeDraw;
		}

		#region 設定項目取得
		/// <summary>
		/// FXを開く
		/// </summary>
		private void btnOpenFile_Click(object sender, EventArgs e) {
			try {
				using(OpenFileDialog ofd = new OpenFileDialog()) {
					// Seeds the dialog with the current custom path only if that file still
					// exists.
					if(this.IsDefaultEffect == false && string.IsNullOrEmpty(this.cmbPath.Text) == false) {
						string current = this.cmbPath.Text;
						if(File.Exists(current)) {
							ofd.FileName = current;
						}
					}

					ofd.Filter = "FXファイル (*.fx)|*.fx|すべてのファイル (*.*)|*.*";
					ofd.AddExtension = true;
					if(ofd.ShowDialog() == DialogResult.OK) {
						this.AddFxPath(ofd.FileName);
					}
				}
			} catch(Exception) {
			}
		}

		public void AddFxPath(string fx) {
			//追加
			if(File.Exists(fx) == false) {
				return;
			}


			// A path already in the table is not added again; the existing entry is simply
			// reselected. For example, if "a.fx" is at index 1 and is added a second time, the
			// combo still selects 1.
			if(m_fxTable.ContainsKey(fx) == false) {
				// The new path's index is the count taken before the Add, which is the slot the
				// Add is about to fill.
				m_fxTable.Add(fx, this.cmbPath.Items.Count);
				this.cmbPath.Items.Add(fx);
			}

			//選択
			this.cmbPath.SelectedIndex = m_fxTable[fx];
		}

		private void cmbPath_KeyDown(object sender, KeyEventArgs e) {
			try {
				if(e.KeyCode == Keys.Return) {
					// Pressing Enter registers whatever path has been typed, subject to the
					// file-exists check in AddFxPath.
					this.AddFxPath(cmbPath.Text);
				}
			} catch(Exception) {
			}
		}

		#endregion

		#region ドラッグドロップ

		/// <summary>
		/// DragEnterイベント
		/// </summary>
		private void Event_DragEnter(object sender, DragEventArgs e) {
			if(e.Data.GetDataPresent(DataFormats.FileDrop) == true) {
				//ファイルのドラッグ＆ドロップ
				e.Effect = DragDropEffects.Copy;
			} else {
				e.Effect = DragDropEffects.None;
			}
		}

		/// <summary>
		/// DragDropイベント
		/// </summary>
		private void Event_DragDrop(object sender, DragEventArgs e) {
			try {
				// Only the first dropped file is used; the extension is lower-cased so ".FX" and
				// ".fx" match.
				string path = ((string[])e.Data.GetData(DataFormats.FileDrop, false))[0];
				string ext = System.IO.Path.GetExtension(path).ToLower();

				if(ext == ".fx" || ext == ".cfx") {
					this.AddFxPath(path);
				}

				// A dropped .xml file is treated as a saved settings record, not as an effect.
				if(ext == ".xml") {
					this.LoadSetting(path);
				}

			} catch {
			}
		}

		#endregion

		private void MenuItem_Load_Click(object sender, EventArgs e) {
			try {
				using(OpenFileDialog ofd = new OpenFileDialog()) {
					ofd.Filter = "XMLファイル (*.xml)|*.xml|すべてのファイル (*.*)|*.*";
					ofd.AddExtension = true;
					if(ofd.ShowDialog() == DialogResult.OK) {
						this.LoadSetting(ofd.FileName);
					}
				}
			} catch(Exception) {
			}
		}

		public void LoadSetting(string path) {
			FxInfo info = FxInfo.Load(path);

			if(info != null) {
				// A null result falls through to the warning message below.
				this.SetEffectInfo(info);
				this.EffectEnable = info.Enable;
				return;
			}

			//読み出し失敗
			MessageBox.Show("読み込みに失敗しました.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		private void MenuItem_SaveAs_Click(object sender, EventArgs e) {
			try {
				using(SaveFileDialog sfd = new SaveFileDialog()) {
					sfd.Filter = "XMLファイル (*.xml)|*.xml|すべてのファイル (*.*)|*.*";
					sfd.AddExtension = true;
					if(sfd.ShowDialog() == DialogResult.OK) {
						FxInfo.Save(sfd.FileName, this.GetEffectInfo());
					}
				}
			} catch(Exception) {
			}
		}

		private void MenuItem_SaveDefault_Click(object sender, EventArgs e) {
			try {
				if(MessageBox.Show("標準設定に保存してもよろしいですか？", "確認",
						MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) {
					return;

				}
				// Overwrites the shared default file that LoadDefaultSetting reads, and only after
				// the user answers Yes.
				FxInfo.Save(this.FxSettingPath, this.GetEffectInfo());

			} catch(Exception) {
			}
		}
	}
}
