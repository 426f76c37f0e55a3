/*
 * Main-menu handlers for the PMX editing form: opening, saving, importing and exporting models;
 * undo and redo; display toggles; and repair tools for vertices, materials and bones. The handlers
 * share the loaded model in m_pmx. The save and export paths temporarily replace m_pmx with the
 * model produced by an active TransformSync edit, write it through SaveFromDlg, and put the
 * original back in a finally block. Editing tools follow one order: confirm with the user, record
 * an undo buffer, change m_pmx, then refresh the lists or the 3D view. Most handlers catch and
 * discard every exception, so a failure ends the action silently.
 */
namespace PmxEditor
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.IO;
	using System.Linq;
	using System.Timers;

	using System.Windows.Controls;

	using System.Windows.Forms;

	using SlimDX;

	using PmxLib;
	using PmxEditor;
	using System.Xml.Serialization;

	/// <summary>
	/// Pmx編集画面クラス
	/// </summary>
	internal partial class PmxForm : System.Windows.Forms.Form, PEPlugin.Pmx.IPXPmxConnector, PEPlugin.Pmd.IPEPmdConnector, PEPlugin.Form.IPEFormConnector
	{
		#region ダイアログ系

		/// <summary>
		/// 保存ダイアログ
		/// </summary>
		/// <param name="initProc">初期化処理</param>
		/// <param name="filter">フィルタ文字列</param>
		/// <param name="saveProc">保存処理</param>
		/// <returns>保存成否</returns>
		private bool SaveFromDlg(Action<SaveFileDialog> initProc, string filter, Action<SaveFileDialog> saveProc)
		{
			bool ret = false;
			using (var dlg = new SaveFileDialog())
			{
				// AddExtension is set before initProc runs, so an initProc may override it, while
				// a non-empty filter argument is applied after initProc and therefore wins over
				// any filter initProc set.
				dlg.AddExtension = true;
				if (initProc != null)
				{
					initProc(dlg);
				}
				if (!string.IsNullOrEmpty(filter))
				{
					dlg.Filter = filter;
				}

				// saveProc runs only when the user confirms the dialog. The method returns true
				// once OK is pressed, even if saveProc itself returns early without writing
				// anything.
				if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
				{
					saveProc(dlg);
					ret = true;
				}
			}
			return ret;
		}

		#endregion

		/// <summary>
		/// 同梱readme表示
		/// </summary>
		/// <param name="pmx">対象Pmx</param>
		/// <param name="root">ルートディレクトリ</param>
		private void ShowReadme(PmxLib.Pmx pmx, string root = "")
		{
			// Nothing is shown when there is no model or the model carries no readme tag.
			if (pmx == null || !PmxReadmeTag.ExistReadme(pmx))
			{
				return;
			}

			// Each readme path is handled in turn. Files that do not exist and files whose
			// extension is a key of CExt.ScriptExtTable are skipped without a prompt.
			var paths = PmxReadmeTag.GetReadme(pmx, root);
			foreach (var x in paths)
			{
				if (!File.Exists(x))
				{
					continue;
				}
				if (CExt.ScriptExtTable.ContainsKey(Path.GetExtension(x)))
				{
					continue;
				}

				// Text files open one after another in a modal TextForm, so the next readme
				// appears only after the previous one is closed.
				if (CExt.IsExtPath(x, ".txt"))
				{
					using (var f = new TextForm())
					{
						f.Text = x;
						f.LoadFile(x);
						f.ShowDialog();
					}
				}
				else
				{
					// Any other file type is passed to Process.Start only after an explicit Yes,
					// because that call launches the file with whatever program the system
					// associates with it.
					var result = System.Windows.Forms.MessageBox.Show("テキストファイルではない<readme>対象です. "
						+ Environment.NewLine + Environment.NewLine
						+ x + Environment.NewLine + Environment.NewLine
						+ "開いてもよろしいですか？ ※不正処理に注意してください.", 
						"確認", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
					if (result == System.Windows.Forms.DialogResult.Yes)
					{
						Process.Start(x);
					}
				}
			}
		}

		/// <summary>
		/// ファイルメニュー
		///  新規作成
		/// </summary>
		private void MenuItem_New_Click(object sender, EventArgs e)
		{
			try
			{
				// Initialize runs only on OK. Cancelling or closing the message box keeps the
				// current model untouched.
				var res = System.Windows.Forms.MessageBox.Show("初期化しますか？", "確認", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
				if (res != System.Windows.Forms.DialogResult.OK)
				{
					return;
				}
				Initialize();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// ファイルメニュー
		///  開く
		/// </summary>
		private void MenuItem_Open_Click(object sender, EventArgs e)
		{
			try
			{
				// An extended edit mode must be ended first; if WarningEndExEdit refuses, nothing
				// is loaded.
				if(!PmxView.WarningEndExEdit())
				{
					return;
				}

				// Unsaved edits require a second confirmation before the current model is
				// replaced.
				if (IsEditValue)
				{
					var r = System.Windows.Forms.MessageBox.Show("未保存の編集項目がありますがよろしいですか？", "確認", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
					if (r != System.Windows.Forms.DialogResult.OK)
					{
						return;
					}
				}

				LoadFromDlg(
					dlg => SetDlgInitialPath(dlg, m_pmx.FilePath, true)
					,
					"PMX／PMD／X (*.pmx;*.pmd;*.x)|*.pmx;*.pmd;*.x|すべてのファイル (*.*)|*.*",
					dlg =>
					{
						var ext = Path.GetExtension(dlg.FileName).ToLower();
						// OpenFile receives the selected path with the flags used for interactive
						// opening. The data view jumps back to the first tab only when loading
						// succeeds.
						if (OpenFile(dlg.FileName, -1.0f, false, true, true))
						{
							tabPmxData.SelectedIndex = 0;
						}
					}
				);

			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// ファイルメニュー
		///  名前を付けて保存
		/// </summary>
		private void MenuItem_SaveAs_Click(object sender, EventArgs e)
		{
			// The original model is kept here so the finally block can restore it after m_pmx is
			// swapped for the TransformSync result.
			var pmx = m_pmx;
			try
			{
				// 頂点倍率表示における倍率を反映させる
				if (PmxView.ExEditState == PmxViewForm.PMXView.ExEditMode.TransformSync)
				{
					// In TransformSync mode, a warning can cancel the save. Otherwise the model
					// with the scaling applied is saved in place of the edited one, and it takes
					// over the original's file path so the dialog starts there.
					if (PmxView.TransformSync.WarningAtSave && !PmxViewForm.TransformSyncManager.WarningMsgOut())
					{
						return;
					}
					m_pmx = PmxView.TransformSync.GetUpdatedPmx();
					m_pmx.FilePath = pmx.FilePath;
				}
				else if (PmxView.ExEditState == PmxViewForm.PMXView.ExEditMode.MorphEdit)
				{
					// In morph-edit mode the user must accept a warning before saving continues.
					// The model itself is not swapped in this mode.
					if (!PmxViewForm.MorphEditView.WarningMsgOut())
					{
						return;
					}
				}

				SaveFromDlg(
					dlg =>
					{
						// The suggested name is the current path with its extension forced to
						// .pmx. For example, model.pmd becomes model.pmx.
						var path = m_pmx.FilePath;
						if (Path.GetExtension(m_pmx.FilePath).ToLower() != ".pmx")
						{
							path = Path.ChangeExtension(m_pmx.FilePath, ".pmx");
						}

						SetDlgInitialPath(dlg, path);
					}
					,
					"拡張モデルファイル (*.pmx)|*.pmx|すべてのファイル (*.*)|*.*",
					dlg =>
					{
						// A name without the .pmx extension is still allowed, but only after a Yes
						// answer.
						if (!CExt.IsPmxPath(dlg.FileName))
						{
							if (!DlgProc.AskYN("拡張子が.pmxではありませんが保存してもよろしいですか？"))
							{
								return;
							}
						}

						SavePMX(dlg.FileName);
						// Whatever path m_pmx holds after SavePMX is copied onto the original
						// model object, because finally reinstates that object and it would
						// otherwise keep its old path.
						pmx.FilePath = m_pmx.FilePath;
					}
				);
			}
			catch (Exception)
			{
			}
			finally
			{
				// This runs even when a warning cancels the save or an exception is thrown, so a
				// swapped TransformSync model never stays as the form's model.
				m_pmx = pmx;
			}
		}

		/// <summary>
		/// ファイルメニュー
		///  保存
		/// </summary>
		private void MenuItem_Save_Click(object sender, EventArgs e)
		{
			var pmx = m_pmx;
			try
			{
				// 未確定のファイルパス／未保存済み
				if (!IsSaved || string.IsNullOrEmpty( m_pmx.FilePath) || !CExt.IsPmxPath(m_pmx.FilePath))
				{
					MenuItem_SaveAs_Click(this, EventArgs.Empty);
					return;
				}

				// 頂点倍率表示における倍率を反映させる
				if (PmxView.ExEditState == PmxViewForm.PMXView.ExEditMode.TransformSync)
				{
					if (PmxView.TransformSync.WarningAtSave && !PmxViewForm.TransformSyncManager.WarningMsgOut())
					{
						return;
					}
					// Same swap as in Save As: the TransformSync result is written under the
					// original path, and finally restores the edited model.
					m_pmx = PmxView.TransformSync.GetUpdatedPmx();
					m_pmx.FilePath = pmx.FilePath;
				}
				else if (PmxView.ExEditState == PmxViewForm.PMXView.ExEditMode.MorphEdit)
				{
					if (!PmxViewForm.MorphEditView.WarningMsgOut())
					{
						return;
					}
				}

				// 保存
				SavePMX(m_pmx.FilePath);
			}
			catch (Exception)
			{
			}
			finally
			{
				m_pmx = pmx;
			}
		}

		#region インポート・エクスポート

		/// <summary>
		/// ファイルメニュー
		///  インポート
		/// </summary>
		private void MenuItem_Import_Click(object sender, EventArgs e)
		{
			try
			{
				if(!PmxView.WarningEndExEdit())
				{
					return;
				}

				// Import uses the same initial folder as Open but allows several files at once,
				// with the filter taken from the plugin manager. All chosen paths go to
				// ImportFiles together.
				LoadFromDlg(
					dlg => 
					{
						SetDlgInitialPath(dlg, m_pmx.FilePath, true);
						dlg.Multiselect = true;
					}
					,
					this.PluginManager.DlgFilter_Import
					,
					dlg =>
					{
						ImportFiles(dlg.FileNames, true);
					}
				);

			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// ファイルメニュー
		///  エクスポート
		/// </summary>
		private void MenuItem_Export_Click(object sender, EventArgs e)
		{
			// Export follows the save pattern. The TransformSync result is swapped in temporarily,
			// the morph-edit warning can cancel, and the original model is restored in finally.
			var pmx = m_pmx;
			try
			{
				// 頂点倍率表示における倍率を反映させる
				if (PmxView.ExEditState == PmxViewForm.PMXView.ExEditMode.TransformSync)
				{
					if (PmxView.TransformSync.WarningAtSave && !PmxViewForm.TransformSyncManager.WarningMsgOut())
					{
						return;
					}
					m_pmx = PmxView.TransformSync.GetUpdatedPmx();
					m_pmx.FilePath = pmx.FilePath;
				}
				else if (PmxView.ExEditState == PmxViewForm.PMXView.ExEditMode.MorphEdit)
				{
					if (!PmxViewForm.MorphEditView.WarningMsgOut())
					{
						return;
					}
				}

				SaveFromDlg(
					dlg =>
					{
						// The initial export name is the model path with its extension changed to
						// .x. For example, C:\m\a.pmx becomes C:\m\a.x.
						var path = System.IO.Path.ChangeExtension(m_pmx.FilePath, ".x");
						SetDlgInitialPath(dlg, path);
					}
					,
					this.PluginManager.DlgFilter_Export
					,
					dlg =>
					{
						ExportFile(dlg.FileName);
						return;
					}
				);
				return;
			}
			catch (Exception)
			{
			}
			finally
			{
				m_pmx = pmx;
			}
		}

		#endregion

		/// <summary>
		/// 表示更新
		/// </summary>
		private void MenuItem_UpdateList_Click(object sender, EventArgs e)
		{
			try
			{
				UpdateList_All();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// 逆ジャンプ
		/// </summary>
		private void MenuItem_ReJump_Click(object sender, EventArgs e)
		{
			try
			{
				// Nothing happens until a jump has recorded both a source page and a non-negative
				// index.
				if (m_srcJumpPage == TabPage.Null || m_srcJumpIndex < 0)
				{
					return;
				}

				// The enum value is used directly as the tab index, so TabPage members must stay
				// in the same order as the tabs of tabPmxData.
				tabPmxData.SelectedIndex = (int)m_srcJumpPage;
				switch (m_srcJumpPage)
				{
					case TabPage.Vertex:
						SafeSetSelectedIndices(lstVertex, m_srcJumpIndex);
						break;
					case TabPage.Material:
						SafeSetSelectedIndices(lstMaterial, m_srcJumpIndex);
						break;
					case TabPage.Bone:
						SafeSetSelectedIndices(lstBone, m_srcJumpIndex);
						break;
					case TabPage.Morph:
						SafeSetSelectedIndices(lstMorph, m_srcJumpIndex);
						break;
					case TabPage.Node:
						SafeSetSelectedIndices(lstNode, m_srcJumpIndex);
						break;
					case TabPage.Body:
						SafeSetSelectedIndices(lstBody, m_srcJumpIndex);
						break;
					case TabPage.Joint:
						SafeSetSelectedIndices(lstJoint, m_srcJumpIndex);
						break;
					case TabPage.SoftBody:
						SafeSetSelectedIndices(lstSoftBody, m_srcJumpIndex);
						break;

					// These pages have no list control handled here, so only the tab switch takes
					// effect for them.
					case TabPage.Null:
					case TabPage.Info:
					case TabPage.Face:
					case TabPage.IKLink:
					case TabPage.MorphOffset:
						break;
				}
			}
			catch (Exception)
			{
			}
		}

		#region 編集メニュー => エディット

		/// <summary>
		/// 編集メニュー
		///  戻る
		/// </summary>
		private void MenuItem_Undo_Click(object sender, EventArgs e)
		{
			try
			{
				// Undo and redo do nothing while no UndoManager exists.
				if(UndoManager != null)
				{
					UndoManager.Undo();
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// 編集メニュー
		///  進む
		/// </summary>
		private void MenuItem_Redo_Click(object sender, EventArgs e)
		{
			try
			{
				if(UndoManager != null)
				{
					UndoManager.Redo();
				}
			}
			catch (Exception)
			{
			}
		}

		#region UndoBuffer画面

		/// <summary>
		/// 編集メニュー
		///  バッファ管理
		/// </summary>
		private void MenuItem_UndoBufManage_Click(object sender, EventArgs e)
		{
			try
			{
				if(UndoManager == null)
				{
					System.Windows.Forms.MessageBox.Show("Undoバッファが不正な状態です.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
				// Each click flips the visibility of the undo-buffer window; it is never recreated
				// here.
				UndoBufferView.Visible = !UndoBufferView.Visible;
			}
			catch (Exception)
			{
			}
		}

		#endregion

		#endregion

		/// <summary>
		/// ヘルプメニュー
		///  バージョン情報
		/// </summary>
		private void MenuItem_Version_Click(object sender, EventArgs e)
		{
			try
			{
				using (var f = new VersionForm())
				{
					f.ShowDialog(this);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// verビュー前面表示
		/// </summary>
		private void MenuItem_TopMost_Click(object sender, EventArgs e)
		{
			try
			{
				// The check mark is the source of truth, and the form's TopMost setting mirrors it
				// after each toggle.
				MenuItem_TopMost.Checked = !MenuItem_TopMost.Checked;
				this.TopMost = MenuItem_TopMost.Checked;
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// JE区分を強制変更
		/// </summary>
		/// <param name="j"></param>
		private void ChangeJECtrl(bool j)
		{
			// All eight name editors are switched together. JP and EN are always set to opposite
			// values, so exactly one language is selected in each.
			this.jeModelInfo.JP.Checked = j;
			this.jeMaterialName.JP.Checked = j;
			this.jeBoneName.JP.Checked = j;
			this.jeMorphName.JP.Checked = j;
			this.jeNodeName.JP.Checked = j;
			this.jeBodyName.JP.Checked = j;
			this.jeJointName.JP.Checked = j;
			this.jeSoftBodyName.JP.Checked = j;

			this.jeModelInfo.EN.Checked = !j;
			this.jeMaterialName.EN.Checked = !j;
			this.jeBoneName.EN.Checked = !j;
			this.jeMorphName.EN.Checked = !j;
			this.jeNodeName.EN.Checked = !j;
			this.jeBodyName.EN.Checked = !j;
			this.jeJointName.EN.Checked = !j;
			this.jeSoftBodyName.EN.Checked = !j;
		}

		#region 表示言語系

		/// <summary>
		/// JEフィールド変更
		/// </summary>
		private void MenuItem_ChangeJE_J_Click(object sender, EventArgs e)
		{
			try
			{
				ChangeJECtrl(true);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// JEフィールド強制英語
		/// </summary>
		private void MenuItem_ChangeJE_E_Click(object sender, EventArgs e)
		{
			try
			{
				ChangeJECtrl(false);
			}
			catch (Exception)
			{
			}
		}

		#region 逆ボーン系

		/// <summary>
		/// 逆ボーン(子追従)表示有無変更
		/// </summary>
		private void MenuItem_FollowChild_Click(object sender, EventArgs e)
		{
			try
			{
				// Toggling the follow-child setting also updates the menu check so it shows the
				// new state.
				m_followCtrl.Enable = !m_followCtrl.Enable;
				MenuItem_FollowChild.Checked = m_followCtrl.Enable;
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// 逆ボーン(子追従)制限値調整
		/// </summary>
		private void MenuItem_LimitChild_Click(object sender, EventArgs e)
		{
			try
			{
				// Same toggle pattern, applied to the inner-adjust limit of the follow control.
				m_followCtrl.InnerAdjust = !m_followCtrl.InnerAdjust;
				MenuItem_LimitChild.Checked = m_followCtrl.InnerAdjust;
			}
			catch (Exception)
			{
			}
		}

		#endregion

		#endregion

		#region プラグイン

		#region ツールメニュー


		/// <summary>
		/// ショートカットキー画面表示
		/// </summary>
		private void MenuItem_ShortcutKeyView_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Visibility is inverted by reading the m_scKeyView field and writing the
				// ScKeyView property.
				ScKeyView.Visible = !m_scKeyView.Visible;
			}
			catch (Exception)
			{
			}
		}



		/// <summary>
		/// 面未参照頂点の修正(ウェイト不正ボーン)
		///  不正なボーンを 0 に指向させる
		/// </summary>
		public void MenuItem_VertexRepairBone_Click(Object sender, EventArgs e)
		{
			try
			{
				// 確認
				if (!DlgProc.AskYN("未参照ボーンの修正をおこないますか？"))
				{
					return;
				}

				// Undoバッファ
				var undoBuf = this.UndoManager.ConvertUndoBuffer(LegacyUndoType.VertexList, 0, true);

				// 修正
				int count = 0;
				int max = m_pmx.VertexList.Count;
				for (int i = 0; i < max; i++)
				{
					var v = m_pmx.VertexList[i];
					bool b = false;
					// Each vertex has four weight slots. Slots with a zero weight are skipped even
					// if their bone index is out of range.
					for (int j = 0; j < 4; j++)
					{
						if (v.Weight[j].Value != 0.0f)
						{
							int w = v.Weight[j].Bone;
							// For example, with 10 bones, a slot with weight 0.3 pointing at bone
							// 12 or -1 is redirected to bone 0. The count tallies slots, not
							// vertices, so one vertex can add up to 4.
							if (w < 0 || m_pmx.BoneList.Count <= w)
							{
								v.Weight[j].Bone = 0;
								count++;
								b = true;
							}
						}
					}

					if (b)
					{
						// Weights are renormalized only for vertices that had at least one slot
						// redirected.
						v.NormalizeWeight(false);
					}

				}
				PmxView.RegisterUpdate();

				// 結果報告
				if (count == 0)
				{
					System.Windows.Forms.MessageBox.Show("修正対象はありませんでした.", "結果", MessageBoxButtons.OK);
				}
				else
				{
					UndoManager.SetUndo(undoBuf);
					System.Windows.Forms.MessageBox.Show(count.ToString() + " 個のウェイトボーン設定を初期化しました.", "結果", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// 異常法線修正
		///  面法線と頂点が90°以上かかい離している頂点を修正
		/// </summary>
		public void MenuItem_VertexRepairInvalidNormal_Click(Object sender, EventArgs e)
		{
			try
			{
				// 確認
				if (!DlgProc.AskYN("頂点の法線を検査しますか？(検査時にベクトル長の調整をする場合があります)"))
				{
					return;
				}

				// 検査
				var vList = CE.CheckInvalidVertexNormal(m_pmx.VertexList);
				var vCount = vList.Count;

				if (vCount <= 0)
				{
					System.Windows.Forms.MessageBox.Show("不正な法線は確認できませんでした.", "結果", MessageBoxButtons.OK);
					return;
				}

				if (!DlgProc.AskYN("不正な法線が " + vCount.ToString() + " 個 確認されました.修正しますか？"))
				{
					return;
				}

				// Undoバッファ
				this.UndoManager.SetUndo(UndoManager.CreateVertexsBuffer(vList.ToArray(), false));

				// 修正
				CE.RepairInvalidVertexNormal(this.m_pmx, vList);

				System.Windows.Forms.MessageBox.Show("修正しました.", "完了", MessageBoxButtons.OK);
				PmxView.RegisterUpdate();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// 面非参照頂点を選択する
		/// </summary>
		private void MenuItem_Vertex_SelectNonRefFace_Click(object sender, EventArgs e)
		{
			try
			{
				var list = CE.GetNonRefferFaceVertex(m_pmx);
				if (list.Length == 0)
				{
					System.Windows.Forms.MessageBox.Show("単独(面非参照)頂点は確認できませんでした.", "結果", MessageBoxButtons.OK);
					return;
				}

				// The display filter is forced to All so every selected vertex can be seen, which
				// is why the result message warns that the narrowed view was reset.
				PmxView.SelectView.ShowState = PmxViewForm.PmxViewSelector.VertexShowType.All;
				PmxView.PmxDraw.SetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Vertex, list, true);
				PmxView.PmxDraw.UpdateDraw();
				System.Windows.Forms.MessageBox.Show(list.Length.ToString() + " 件の単独(面非参照)頂点が選択されました." 
					+ Environment.NewLine + "※絞込み表示が全表示に変更されています.ご注意ください.", "確認");
			}
			catch (Exception)
			{
			}
		}

		#region ウェイト正規化系

		/// <summary>
		/// 頂点のウェイト情報を全て正規化する
		/// </summary>
		private void MenuItem_Vertex_Normalize_Click(Object sender, EventArgs e)
		{
			try
			{
				// 確認
				if (!DlgProc.AskYN("頂点のウェイト情報を全て正規化しますか？"))
				{
					return;
				}

				// The whole vertex list is recorded for undo because both the SDEF-C recalculation
				// and the weight normalization may touch every vertex.
				UndoManager.SetUndo(LegacyUndoType.VertexList, 0);
				m_pmx.NormalizeVertex_SDEF_C0();

				// The WeightSum menu check decides which normalization mode NormalizeWeight
				// applies to every vertex.
				bool isWeightSum = this.MenuItem_Vertex_Normalize_WeightSum.Checked;
				for (int i = 0; i < m_pmx.VertexList.Count; i++)
				{
					m_pmx.VertexList[i].NormalizeWeight(isWeightSum);
				}
				System.Windows.Forms.MessageBox.Show("修正しました.", "完了", MessageBoxButtons.OK);
				// The vertex list selection is refreshed so the edit panel shows the normalized
				// values.
				ReSelectListCtrl(lstVertex);
				PmxView.RegisterUpdate();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// SDEF-C値をボーン位置から算出
		/// </summary>
		private void MenuItem_Vertex_NormalizeSDEF_C_Click(Object sender, EventArgs e)
		{
			try
			{
				// 確認
				if (!DlgProc.AskYN("SDEF-C値をボーン位置から正規化しますか？"))
				{
					return;
				}

				UndoManager.SetUndo(LegacyUndoType.VertexList, 0);
				// Only the SDEF-C values are recalculated here; weights are left as they are.
				m_pmx.NormalizeVertex_SDEF_C0();
				System.Windows.Forms.MessageBox.Show("修正しました.", "完了", MessageBoxButtons.OK);
				PmxView.RegisterUpdate();
			}
			catch (Exception)
			{
			}
		}

		#endregion

		/// <summary>
		/// 不正状態SDEF頂点をBDEF2へ変換する
		/// </summary>
		private void MenuItem_Vertex_BadSDEF_To_Click(object sender, EventArgs e)
		{
			try
			{
				// The returned indices are both the undo scope and the set of vertices converted
				// below. For example, 3 indices produce 3 BDEF2 vertices.
				var list = CE.GetSDEFVertex_BadBoneReffer(m_pmx);
				if (list.Count <= 0)
				{
					System.Windows.Forms.MessageBox.Show("不正なSDEF頂点は見付かりませんでした.", "結果");
					return;
				}
				if (System.Windows.Forms.MessageBox.Show("不正なSDEF頂点が " + list.Count.ToString() + " 個見つかりました."
					+ Environment.NewLine + "BDEF2へ変換してもよろしいですか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
				{
					return;
				}

				// Undoバッファ
				this.UndoManager.SetUndo(UndoManager.CreateVertexsBuffer(list.ToArray(), false));

				// 変換
				for (int i = 0; i < list.Count; i++)
				{
					var v = m_pmx.VertexList[list[i]];
					// The deform type and the SDEF flag are changed together so the vertex is no
					// longer treated as SDEF.
					v.Deform = PmxVertex.DeformType.BDEF2;
					v.SDEF = false;
				}
				System.Windows.Forms.MessageBox.Show("変換しました.", "結果");
			}
			catch (Exception)
			{
			}

		}

		#region 材質系

		/// <summary>
		/// 材質をひとつへ
		/// </summary>
		private void MenuItem_Material_JoinMono_Click(Object sender, EventArgs e)
		{
			try
			{
				// そもそも一つだったら何もしない
				if (m_pmx.MaterialList.Count <= 1)
				{
					return;
				}

				if (!DlgProc.AskYN("材質を一つへまとめますか？"))
				{
					return;
				}

				// Every material index from 0 to Count-1 is passed, so all materials are merged
				// into one.
				this.JoinMaterials(Enumerable.Range(0, m_pmx.MaterialList.Count).ToArray());
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// 同一の材質同士を結合する
		/// </summary>
		private void MenuItem_Material_JoinSame_Click(Object sender, EventArgs e)
		{
			try
			{
				if (m_pmx.MaterialList.Count <= 1)
				{
					return;
				}

				if (!DlgProc.AskYN("同一材質を結合しますか？"))
				{
					return;
				}

				// The product is 0.00390625, the same tolerance the colour-specified variant below
				// offers as its default.
				JoinSameMaterial(6.103515625E-05f * 64.0f, true);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// 同一の材質同士を結合する
		/// ※色指定
		/// </summary>
		private void MenuItem_Material_JoinSameC_Click(Object sender, EventArgs e)
		{
			try
			{
				if (m_pmx.MaterialList.Count <= 1)
				{
					return;
				}

				float val = 0.0039062500f;
				using (var f = new InputDialog())
				{
					f.Text = "同一とみなす色値差";
					f.TextString = val.ToString();
					if (f.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
					{
						// If the text cannot be parsed, TryParse sets val to 0, so only materials
						// with exactly equal colour values are joined.
						float.TryParse(f.TextString, out val);

						JoinSameMaterial(val, true);
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// 表示中材質をリストで選択
		/// </summary>
		private void MenuItem_Material_SelectMask_Click(Object sender, EventArgs e)
		{
			try
			{
				if (m_pmx.MaterialList.Count <= 0)
				{
					return;
				}
				// Selection is copied into the material list only while the view is filtered by
				// material and at least one material is checked.
				if (PmxView.SelectView.ShowState != PmxViewForm.PmxViewSelector.VertexShowType.Material)
				{
					return;
				}

				var list = PmxView.SelectView.GetCheckedMaterial();
				if (list.Length == 0)
				{
					return;
				}

				SetSelectedIndices(lstMaterial, list);
			}
			catch (Exception)
			{
			}
		}

		#endregion

		#region ボーン系

		/// <summary>
		/// ボーンマージ
		/// </summary>
		public void MenuItem_Bone_Merge_Click(Object sender, EventArgs e)
		{
			try
			{
				Dictionary<string, int> table;
				List<int> merges;
				// FindSameNameBone returns false when there is nothing to merge. It also fills the
				// name table and the list of bones to merge.
				if (!CE.FindSameNameBone(m_pmx, out table, out merges))
				{
					return;
				}

				int mergeCount = merges.Count;
				// The count shown to the user is merges.Count plus one.
				if (!DlgProc.AskYN("同名ボーンが " + (mergeCount + 1).ToString() + " 個確認されました.マージしますか？"))
				{
					return;
				}

				// Undoバッファ
				this.UndoManager.SetUndo(LegacyUndoType.All, -1);

				// マージ
				CE.MergeSameNameBones(m_pmx, table, merges);

				this.UpdateList_All();
				this.UpdateView(false);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// ～つま先のボーンがあれば「つま先」ボーンと同じ非表示設定
		/// </summary>
		public void MenuItem_Bone_UnvisibleSet_Click(Object sender, EventArgs e)
		{
			try
			{
				var fixedName = new Dictionary<string, int>();
				// These three names end in the same character but are excluded by the name table,
				// so those bones keep their visibility.
				var names = new string[] { "つま先", "左つま先", "右つま先" };

				int en = names.Length;
				for (int i = 0; i < en; i++)
				{
					fixedName.Add(names[i], i);
				}

				// 確認
				var r = System.Windows.Forms.MessageBox.Show("ボーン名「～先」を全て非表示にします.よろしいですか？"
					+ Environment.NewLine + "※同時に子接続を0にします. 尚「(左右)つま先」は除外されます.", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (r != System.Windows.Forms.DialogResult.Yes)
				{
					return;
				}

				var bidxs = new List<int>();
				char chk = '先';
				en = m_pmx.BoneList.Count;
				for (int i = 0; i < en; i++)
				{
					var b = m_pmx.BoneList[i];
					// 「つま先」 
					if (b.Name[b.Name.Length - 1] == chk && !fixedName.ContainsKey(b.Name))
					{
						bidxs.Add(i);
					}
				}

				if (bidxs.Count <= 0)
				{
					return;
				}

				// Undoバッファ
				this.UndoManager.SetUndo(LegacyUndoType.BoneList, 0);

				en = bidxs.Count;
				for (int i = 0; i < en; i++)
				{
					int b = bidxs[i];
					m_pmx.BoneList[b].SetFlag(PmxBone.BoneFlags.Visible, false);
					// The child connection is cleared to -1 only for bones that point at another
					// bone. Bones using an offset keep their offset.
					if (m_pmx.BoneList[b].GetFlag(PmxBone.BoneFlags.ToBone))
					{
						m_pmx.BoneList[b].To_Bone = -1;
					}
				}

				this.UpdateList_Bone();
				this.UpdateView_Bone(false);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// 「～先」ボーンをすべて相対ボーンにする
		/// ※フラグ等強制変更により挙動が変わる可能性があります.ご注意ください
		/// </summary>
		private void MenuItem_Bone_ToOffset_Click(Object sender, EventArgs e)
		{
			try
			{
				// 確認
				if (!DlgProc.AskYN("「～先」ボーン(+非表示／親,付与親,IK参照されていない) を相対表示化してもよろしいですか？(当該ボーンは削除されます)"))
				{
					return;
				}

				// 除外名テーブル
				var fixedName = new Dictionary<string, int>();

				// ターゲットボーンリスト取得
				int bidxmax = m_pmx.BoneList.Count;

				// 親／付与親／IKから参照されているボーンを収集
				var usedBones = new Dictionary<int, int>(bidxmax);
				// Any bone used as a parent, an additional parent, an IK target or an IK link is
				// recorded, so it can never be removed below. Indices outside the bone list are
				// ignored.
				for (int i = 0; i < bidxmax; i++)
				{
					PmxBone target = m_pmx.BoneList[i];
					int pidxs = target.Parent;
					if(CP.InRange(m_pmx.BoneList, pidxs) && !usedBones.ContainsKey(pidxs))
					{
						usedBones.Add(pidxs, 0);
					}
					pidxs = target.AddParent;
					if (CP.InRange(m_pmx.BoneList, pidxs) && !usedBones.ContainsKey(pidxs))
					{
						usedBones.Add(pidxs, 0);
					}
					pidxs = target.IK.Target;
					if (CP.InRange(m_pmx.BoneList, pidxs) && !usedBones.ContainsKey(pidxs))
					{
						usedBones.Add(pidxs, 0);
					}
					int ikidxmax = target.IK.LinkList.Count;
					for (int j = 0; j < ikidxmax; j++)
					{
						pidxs = target.IK.LinkList[j].Bone;
						if (CP.InRange(m_pmx.BoneList, pidxs) && !usedBones.ContainsKey(pidxs))
						{
							usedBones.Add(pidxs, 0);
						}
					}
				}

				var targetBIdxs = new List<int>(bidxmax);
				var checkChar = '先';
				for (int i = 0; i < bidxmax; i++)
				{
					PmxBone target = m_pmx.BoneList[i];
					// A bone is removed only if all of these hold: it is hidden, no other bone
					// refers to it as above, and its name ends with checkChar.
					if (!target.GetFlag(PmxBone.BoneFlags.Visible)
						&& !usedBones.ContainsKey(i)
						&& target.Name[target.Name.Length - 1] == checkChar && !fixedName.ContainsKey(target.Name))
					{
						targetBIdxs.Add(i);
					}
				}
				if (targetBIdxs.Count <= 0)
				{
					System.Windows.Forms.MessageBox.Show("対象はありませんでした.", "結果", MessageBoxButtons.OK);
					return;
				}

				var tableBIdxs = CP.ListToTable(targetBIdxs);

				// Undoバッファ
				this.UndoManager.SetUndo(LegacyUndoType.All, 0);

				// 当該ボーンを参照してるリンク(相対モード)を消去
				for (int i = 0; i < bidxmax; i++)
				{
					PmxBone target = m_pmx.BoneList[i];

					// Each bone that points at a bone being removed switches to offset mode,
					// keeping the same end point. For example, a bone at (0,10,0) pointing at a
					// tip at (0,12,1) gets the offset (0,2,1).
					if (target.GetFlag(PmxBone.BoneFlags.ToBone) && tableBIdxs.ContainsKey(target.To_Bone)
						&& CP.InRange(m_pmx.BoneList, target.To_Bone))
					{
						target.To_Offset = m_pmx.BoneList[target.To_Bone].Position - target.Position;
						target.SetFlag(PmxBone.BoneFlags.ToBone, false);
					}
				}

				// ボーン削除
				RemoveBones(targetBIdxs.ToArray(), true, false);
				System.Windows.Forms.MessageBox.Show(targetBIdxs.Count.ToString() + " 件のボーンを変更しました.", "結果", MessageBoxButtons.OK);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// 相対ボーンのあるボーンに「～先」ボーンを作成して相対ボーンを解除する
		/// </summary>
		private void MenuItem_Bone_ConvertToOffset_Click(Object sender, EventArgs e)
		{
			try
			{
				if (m_pmx.BoneList.Count <= 0)
				{
					return;
				}

				var bidxs = new List<int>();
				for (int i = 0; i < m_pmx.BoneList.Count; i++)
				{
					var b = m_pmx.BoneList[i];
					// Candidates are bones in offset mode whose offset is not zero. A zero offset
					// has no end point to turn into a bone.
					if (!b.GetFlag(PmxBone.BoneFlags.ToBone) && b.To_Offset != Vector3.Zero)
					{
						bidxs.Add(i);
					}
				}

				if (bidxs.Count <= 0)
				{
					System.Windows.Forms.MessageBox.Show("対象ボーンはありません.", "結果", MessageBoxButtons.OK);
					return;
				}

				// 確認
				if (!DlgProc.AskYN("相対表示先を「～先」ボーン(非表示)へ戻します.よろしいですか？"))
				{
					return;
				}

				// Undoバッファ
				this.UndoManager.SetUndo(LegacyUndoType.BoneList, 0);

				for (int i = 0; i < bidxs.Count; i++)
				{
					int bi = bidxs[i];
					var b = m_pmx.BoneList[bi];
					var newb = new PmxBone();
					newb.Name = b.Name + "先";
					newb.Parent = bi;
					// The new hidden tip bone is a child of the source bone and sits at its end
					// point. For example, a bone at (1,5,0) with offset (0,2,0) gets a tip at
					// (1,7,0).
					newb.Position = b.Position + b.To_Offset;
					newb.SetFlag(PmxBone.BoneFlags.Visible, false);
					newb.SetFlag(PmxBone.BoneFlags.ToBone, false);

					// New bones are appended at the end, so existing bone indices and the
					// references to them stay valid.
					m_pmx.BoneList.Add(newb);

					b.SetFlag(PmxBone.BoneFlags.ToBone, true);
					// The source now points at the bone just appended, whose index is Count-1
					// right after the Add.
					b.To_Bone = m_pmx.BoneList.Count - 1;
				}
				// The bone list and the bone view are refreshed once, after all tip bones have
				// been added.
				this.UpdateList_Bone();
				this.UpdateView_Bone(false);

				System.Windows.Forms.MessageBox.Show(bidxs.Count.ToString() + " 件のボーンを追加しました.", "結果", MessageBoxButtons.OK);
			}
			catch (Exception)
			{
			}

		}
		#endregion
		#endregion
		#endregion
	}
}
