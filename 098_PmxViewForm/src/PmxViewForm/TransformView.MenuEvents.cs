/*
 * Menu, keyboard, drag-and-drop and plugin-interface handlers for the transform view form; they
 * drive the TransDraw transform renderer and push results back to the main PmxView.PmxDraw model.
 * Saving, adding to the archive and adopting the current pose share one path. When
 * EnableSaveNormalize() is true, a threshold is asked for and a morph-normalized model is built on
 * a background task while a progress form is polled; otherwise TransDraw.GetTransformedShapePmx()
 * is used. Either result goes through NormalizeTransPmx_PreUpdate before use. Most other handlers
 * flip a TransDraw flag and mirror it into a menu check, and nearly every handler ends silently on
 * any exception. The explicit interface members let the plugin host read and set visibility,
 * position, size and body/joint visibility, with position and size adjusted on the way in.
 */
namespace PmxViewForm {
	/// <summary>
	/// トランスフォームビュークラス
	/// </summary>
	internal partial class TransformView : System.Windows.Forms.Form, PEPlugin.View.IPETransformViewConnector, PEPlugin.View.IPESizableWindowConnector, PEPlugin.View.IPEBaseWindowConnector, PEPlugin.View.IPXBodyJointVisibleChange
	{
		#region イベント初期化
		/// <summary>
		/// モデル複製変形保存メニュークリック時処理
		/// </summary>
		private void MenuItem_SaveModel_Click(object sender, System.EventArgs e)
		{
			// The outer catch ends the handler without a message for any exception not handled
			// inside, including ones raised while building the model.
			try
			{
				using (var dlg = new System.Windows.Forms.SaveFileDialog())
				{
					// Sets the filter and, when the loaded model has a path, suggests a file name
					// next to it before the dialog opens.
					InitializeSaveDialog(dlg);
					// ダイアログを表示する
					if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK) {
						PmxEditor.PmxS c = null;
						// 変形組み込み終了モデルを取得
						if (EnableSaveNormalize()) {
							float f;
							if (GetLimitValue(out f)) {
								c = Task_GetMorphNormalizedPmx(f);
							} else {
								return;
							}
						} else {
							c = TransDraw.GetTransformedShapePmx();
						}
						if (c == null) {
							System.Windows.Forms.MessageBox.Show("失敗しました.", "エラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
							return;
						}
						// Runs on the model that is about to be written, so the saved file holds
						// the post-processed data, not the raw result of the transform.
						NormalizeTransPmx_PreUpdate(c);
						// This inner catch gives write errors their own message box; without it,
						// an I/O failure would fall to the outer catch and end the handler
						// silently.
						try {
							c.ToFile(dlg.FileName);
						} catch (System.Exception) {
							System.Windows.Forms.MessageBox.Show("失敗しました.", "エラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
						}
					}
				}
			} catch (System.Exception) {
			}
		}
		//ファイルセーブダイアログ初期化
		private void InitializeSaveDialog(System.Windows.Forms.FileDialog dlg) {
			// The first filter entry is *.pmx, so with AddExtension a name typed without an
			// extension gets .pmx appended.
			dlg.Filter = "拡張モデルファイル (*.pmx)|*.pmx|すべてのファイル (*.*)|*.*";
			dlg.AddExtension = true;
			var m = PmxView.PmxDraw.Pmx;
			// ChangeExtension(path, null) strips the extension. For example, "dir\model.pmx"
			// becomes "dir\model" and the suggested name becomes "dir\model_形状変化.pmx". An empty
			// FilePath leaves FileName unset.
			if (m.FilePath != "") dlg.FileName = System.IO.Path.ChangeExtension(m.FilePath, null) + "_形状変化.pmx";
		}

		/// <summary>
		/// PMXアーカイブに追加ボタンクリック時処理
		/// </summary>
		private void MenuItem_PushArchive_Click(object sender, System.EventArgs e)
		{
			try
			{
				// 変形組み込み終了モデルを取得
				PmxEditor.PmxS pmx = null;
				// Same model-building steps as the save handler; the result is added to the
				// in-memory archive list instead of being written to disk.
				if (EnableSaveNormalize()) {
					float f;
					if (GetLimitValue(out f)) {
						pmx = Task_GetMorphNormalizedPmx(f);
					} else {
						return;
					}
				} else {
					pmx = TransDraw.GetTransformedShapePmx();
				}
				if (pmx == null) {
					System.Windows.Forms.MessageBox.Show("失敗しました.", "エラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
					return;
				}
				NormalizeTransPmx_PreUpdate(pmx);
				// The model is wrapped in a PMXStoreInfo and appended; CompressArchives is then
				// called on the whole archive list before the confirmation is shown.
				PmxEditor.PmxStoreForm.PmxArchives.Add(new PmxEditor.PmxStoreForm.PMXStoreInfo(pmx));
				PmxEditor.PmxStoreForm.CompressArchives();
				System.Windows.Forms.MessageBox.Show("追加しました.", "結果", System.Windows.Forms.MessageBoxButtons.OK);
			} catch (System.Exception) {
			}
		}

		/// <summary>
		/// 現状のポーズで構える 変形状態を反映したモデルへ更新
		/// </summary>
		private void MenuItem_SetupCurrentPose_Click(object sender, System.EventArgs e)
		{
			try
			{
				// 変形組み込み終了モデルを取得
				PmxEditor.PmxS pmx = null;
				// Same model-building steps as the save handler; here the result replaces the
				// model shown in the main view.
				if (EnableSaveNormalize()) {
					float f;
					if (GetLimitValue(out f)) {
						pmx = Task_GetMorphNormalizedPmx(f);
					} else {
						return;
					}
				} else {
					pmx = TransDraw.GetTransformedShapePmx();
				}
				if (pmx == null) {
					System.Windows.Forms.MessageBox.Show("失敗しました.", "エラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
					return;
				}
				// Undo設定
				PmxView.PmxDraw.UndoManager.SetUndo(PmxEditor.LegacyUndoType.Model, -1);
				NormalizeTransPmx_PreUpdate(pmx);
				PmxView.PmxDraw.UpdateModel(pmx);
				// After the main model takes the transformed shape, the bone and morph state of
				// this view are reset.
				ResetBone();
				ResetMorph();
			} catch (System.Exception) {
			}
		}
		/// <summary>
		/// Asks for the threshold with a default of "0.00001". It returns false only when the
		/// dialog is not confirmed with OK.
		/// </summary>
		private bool GetLimitValue(out float val) {
			bool result = false;
			val = 0;
			using (var d = new PmxEditor.InputDialog()) {
				d.Text = "頂点モーフ再計算用閾値";
				d.TextString = "0.00001";
				if (d.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
					// float.TryParse sets val to 0 when the text does not parse, and result is
					// still true, so a non-numeric entry yields a threshold of 0.
					float.TryParse(d.TextString, out val);
					result = true;
				}
			}
			return result;
		}
		/// <summary>
		/// Runs TransDraw.GetMorphNormalizedPmx on a thread-pool task while the UI thread polls the
		/// shared CountProgress and copies its state into a progress form. It returns null when the
		/// work throws or the user cancels.
		/// </summary>
		private PmxEditor.PmxS Task_GetMorphNormalizedPmx(float lim) {
			PmxEditor.PmxS pmx = null;
			var pg = new PmxEditor.CountProgress();
			var f = new PmxEditor.CountProgressForm();
			try {
				// Disabling this form during the wait keeps its menus from starting another
				// operation while DoEvents is pumping messages.
				Enabled = false;
				f.Show(this);
				// Centers the progress form over this form. For example, with Location.X 100,
				// Width 800 and a progress form 300 wide, the X becomes 100 + (800 - 300) / 2 =
				// 350.
				f.Location = new System.Drawing.Point(Location.X + (this.Width - f.Width) / 2, Location.Y + (Size.Height - f.Height) / 2);
				// The cancel button only sets pg.Cancel; the worker is expected to notice it
				// through the CountProgress it was given.
				f.Canceled += (object sender, System.EventArgs e) => {
					pg.Cancel = true;
				};
				// Keeps the progress form open after cancel, so the polling loop keeps running
				// until the task itself ends.
				f.CloseOnCalnce = false;
				bool taskEnd = false;
				var t = System.Threading.Tasks.Task.Factory.StartNew(() => {
					try {
						pmx = TransDraw.GetMorphNormalizedPmx(lim, pg);
					} finally {
						// Set in finally, so the polling loop also exits when
						// GetMorphNormalizedPmx throws.
						taskEnd = true;
					}
				});
				// Every 100 ms, messages are pumped so the cancel button stays responsive, and the
				// worker's state, maximum and count are copied to the form.
				while (!taskEnd) {
					System.Windows.Forms.Application.DoEvents();
					f.State = pg.State;
					f.MaxCount = pg.MaxCount;
					f.Count = pg.Count;
					System.Threading.Thread.Sleep(100);
				}
				// Wait rethrows a worker exception wrapped in an AggregateException. The catch
				// below swallows it, leaving pmx null.
				t.Wait();
				//更新
				f.State = pg.State;
				f.MaxCount = pg.MaxCount;
				f.Count = pg.Count;
				System.Windows.Forms.Application.DoEvents();
				// The final counts are pushed and given 200 ms on screen before the finally block
				// closes the form and re-enables this one.
				System.Threading.Thread.Sleep(200);
			} catch (System.Exception) {
			} finally {
				f.Close();
				Enabled = true;
			}
			// Even if the worker produced a model, a cancel request discards it.
			if (pg.Cancel) pmx = null;
			return pmx;
		}

		/// <summary>
		/// 設定メニューをクリックしたとき
		/// </summary>
		private void MenuItem_Config_Click(object sender, System.EventArgs e)
		{
			SettingView.Visible = !SettingView.Visible;
		}

		/// <summary>
		/// モデルモードカメラ回転原点 初期メニュー
		/// </summary>
		private void MenuItem_CameraRotateOrg_Init_Click(object sender, System.EventArgs e)
		{
			try
			{
				TransDraw.SetCameraOrigin(PMXDraw.CameraOriginType.Init);
			} catch (System.Exception) {
			}
		}
		/// <summary>
		/// モデルモードカメラ回転原点 頂点メニュー
		/// </summary>
		private void MenuItem_CameraRotateOrg_Vertex_Click(object sender, System.EventArgs e)
		{
			try
			{
				TransDraw.SetCameraOrigin(PMXDraw.CameraOriginType.Vertex);
			} catch (System.Exception) {
			}
		}
		/// <summary>
		/// モデルモードカメラ回転原点 ボーンメニュー
		/// </summary>
		private void MenuItem_CameraRotateOrg_Bone_Click(object sender, System.EventArgs e)
		{
			try
			{
				TransDraw.SetCameraOrigin(PMXDraw.CameraOriginType.Bone);
			} catch (System.Exception) {
			}
		}
		/// <summary>
		/// モデルモードカメラ回転原点 表情メニュー
		/// </summary>
		private void MenuItem_CameraRotateOrg_Face_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Besides switching the rotation origin, the Face origin also moves the camera
				// onto the selected face.
				TransDraw.SetCameraOrigin(PMXDraw.CameraOriginType.Face);
				//回転している位置に設定
				TransDraw.FitCamera_SelectedFace();
			} catch (System.Exception) {
			}
		}
		/// <summary>
		/// モデルモードカメラ回転原点 クリップボードからメニュー
		/// </summary>
		private void MenuItem_CameraRotateOrg_VCopy_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Uses the vector last stored in PmxVectorCopy, such as the one copied by the
				// object-position copy menu.
				TransDraw.SetCameraOrigin(PmxEditor.PmxVectorCopy.State.GetValue_Vector3());
			} catch (System.Exception) {
			}
		}

		/// <summary>
		/// ポーズ変形状態をクリップボードへコピーメニュー
		/// </summary>
		private void MenuItem_PoseCopy_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The current pose is serialized as text; the paste handler and VPD loading read
				// the same text form back through SetCurrentPose.
				System.Windows.Forms.Clipboard.SetText(TransDraw.GetCurrentPose().ToString());
			} catch (System.Exception) {
			}
		}

		/// <summary>
		/// クリップボードからポーズを同期メニュー
		/// </summary>
		private void MenuItem_PosePaste_Click(object sender, System.EventArgs e)
		{
			try
			{
				string text = System.Windows.Forms.Clipboard.GetText();
				TransDraw.SetCurrentPose(text);
			} catch (System.Exception) {
			}
		}

		/// <summary>
		/// VPD保存メニュー
		/// </summary>
		private void MenuItem_Vpd_Save_Click(object sender, System.EventArgs e)
		{
			try
			{
				var t = new PmxEditor.VpdTransform(TransDraw.Pmx, TransDraw.TransformModel);
				// When no bone is transformed, the user must confirm with Yes before the save
				// dialog appears.
				if (t.GetTransformedBoneIndex().Length == 0) {
					if (System.Windows.Forms.MessageBox.Show(
						"変形項目がありませんがありませんが保存しますか？", "確認",
						System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) !=
						System.Windows.Forms.DialogResult.Yes) return;
				}
				using (var dlg = new System.Windows.Forms.SaveFileDialog()) {
					dlg.Filter = "MMDポーズファイル (*.vpd)|*.vpd|すべてのファイル (*.*)|*.*";
					dlg.AddExtension = true;
					// Starts the dialog in the model's folder when the model has a path.
					if (PmxView.PmxDraw.Pmx.FilePath != "") dlg.InitialDirectory = System.IO.Path.GetDirectoryName(PmxView.PmxDraw.Pmx.FilePath);
					if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
						var poseVpd = TransDraw.GetCurrentPose();
						// The extended-output flag comes from the menu check at save time. The
						// text is written as Shift_JIS, the same encoding the loader reads.
						poseVpd.Extend = MenuItem_Vpd_ExtSave.Checked;
						System.IO.File.WriteAllText(dlg.FileName, poseVpd.ToString(), System.Text.Encoding.GetEncoding("shift_jis"));
					}
				}
			} catch (System.Exception) {
			}
		}

		/// <summary>
		/// VPD読込メニュー
		/// </summary>
		private void MenuItem_Vpd_Load_Click(object sender, System.EventArgs e)
		{
			try {
				using (var dlg = new System.Windows.Forms.OpenFileDialog()) {
					dlg.Filter = "MMDポーズファイル (*.vpd)|*.vpd|すべてのファイル (*.*)|*.*";
					dlg.AddExtension = true;
					if (PmxView.PmxDraw.Pmx.FilePath != "") dlg.InitialDirectory = System.IO.Path.GetDirectoryName(PmxView.PmxDraw.Pmx.FilePath);
					if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
						var text = System.IO.File.ReadAllText(dlg.FileName, System.Text.Encoding.GetEncoding("shift_jis"));
						TransDraw.SetCurrentPose(text);
					}
				}
			} catch (System.Exception) {
			}
		}

		/// <summary>
		/// 変形ボーン外す
		/// </summary>
		private void MenuItem_Bone_Selecting_Click(object sender, System.EventArgs e)
		{
			try
			{
				// This toggle does nothing when there is no renderer or no loaded model.
				if (TransDraw == null || TransDraw.Pmx == null) return;
				TransDraw.CancelNonBoneSelect = !TransDraw.CancelNonBoneSelect;
				MenuItem_Bone_Selecting.Checked = TransDraw.CancelNonBoneSelect;
			} catch (System.Exception) {
			}
		}

		/// <summary>
		/// オプション表示ボタンメニュー
		/// </summary>
		private void MenuItem_OptionVisible_Click(object sender, System.EventArgs e)
		{
			try
			{
				OptionVisible = !OptionVisible;
			} catch (System.Exception) {
			}
		}

		/// <summary>
		/// 更新ボタンメニュー
		/// </summary>
		private void MenuItem_UpdateSelect_Click(object sender, System.EventArgs e)
		{
			try
			{
				UpdateSelectObject();
			} catch (System.Exception) {
			}
		}
		/// <summary>
		/// オブジェクト位置をコピーボタンメニュー
		/// </summary>
		private void MenuItem_Object_CopyPos_Click(object sender, System.EventArgs e)
		{
			try {
				var seq = new EditSequenceParameter();
				// The center of the current selection in TransDraw is copied into PmxVectorCopy.
				// The set-position and camera-origin menus read it back from there.
				seq.BeginSelected(TransDraw, false);
				PmxEditor.PmxVectorCopy.Copy(new PmxEditor.PmxValueData(seq.GetSeqSelectedCenter()));
			} catch (System.Exception) {
			}
		}
		/// <summary>
		/// Moves every selected bone with a valid index to pos and marks it as transformed. Then
		/// one transform update and one undo entry follow for the whole batch.
		/// </summary>
		private void SetSelectedBonePositoin(ref SlimDX.Vector3 pos) {
			var pmxD = TransDraw;
			int[] selBIndices = pmxD.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
			int len = selBIndices.Length;
			// An empty selection returns before UpdateTransform and before any undo entry is
			// recorded.
			if (len == 0) return;
			// Indices are visited from last to first; those outside BoneList are skipped instead
			// of passed to ForcedSetBonePosition.
			for (int i = len - 1; i >= 0; i--) {
				int bi = selBIndices[i];
				if (PmxLib.CP.InRange(pmxD.Pmx.BoneList, bi)) {
					pmxD.ForcedSetBonePosition(bi, ref pos);
					pmxD.AddTransformedBone(bi, 0);
				}
			}
			pmxD.UpdateTransform();
			pmxD.TransUndoManager.SetUndo_ChangedBones();
		}
		/// <summary>
		/// オブジェクト位置を設定ボタンメニュー
		/// </summary>
		private void MenuItem_Object_SetPos_Click(object sender, System.EventArgs e)
		{
			try {
				// Takes the vector already held by PmxVectorCopy, for example one stored by the
				// copy-position menu.
				var pos = PmxEditor.PmxVectorCopy.State.GetValue_Vector3();
				SetSelectedBonePositoin(ref pos);
			} catch (System.Exception) {
			}
		}
		/// <summary>
		/// オブジェクト位置をコピーから設定ボタンメニュー
		/// </summary>
		private void MenuItem_Object_SetPosFromClip_Click(object sender, System.EventArgs e)
		{
			try {
				// Loads the clipboard into PmxVectorCopy first, so the shared State holds the
				// pasted vector when it is read on the next line.
				PmxEditor.PmxVectorCopy.CopyFromClipboard();
				var pos = PmxEditor.PmxVectorCopy.State.GetValue_Vector3();
				SetSelectedBonePositoin(ref pos);
			} catch (System.Exception) {
			}
		}
		/// <summary>
		/// 補助オブジェクトの選択状態を表示用オブジェクトへ同期
		/// </summary>
		private void UpdateSelectObject()
		{
			// m_updateCancel suppresses the sync completely, leaving the main view's selection
			// unchanged.
			if (m_updateCancel) return;
			// The selected vertices, faces, bones, bodies and joints are copied one type at a time
			// from this view to the main view, followed by a single redraw.
			PmxView.PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, TransDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true), true);
			PmxView.PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Face, TransDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true), true);
			PmxView.PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Bone, TransDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true), true);
			PmxView.PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Body, TransDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Body, true), true);
			PmxView.PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Joint, TransDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Joint, true), true);
			PmxView.PmxDraw.UpdateDraw();
		}

		/// <summary>
		/// ウィンドウを最前面に表示ボタンメニュー
		/// </summary>
		private void MenuItem_TopMost_CheckedChanged(object sender, System.EventArgs e)
		{
			try {
				if (MenuItem_TopMost.Checked) {
					// When TopMost is switched on, each child view that is hidden and whose
					// m_…Visible field is false is shown once and hidden again, before TopMost is
					// applied.
					if (!m_sendVisible && !SendView.Visible) { SendView.Visible = true; SendView.Visible = false; }
					if (!m_sliderVisible && !SliderView.Visible) { SliderView.Visible = true; SliderView.Visible = false; }
					if (!m_mSliderVisible && !MorphSliderView.Visible) { MorphSliderView.Visible = true; MorphSliderView.Visible = false; }
				}
				TopMost = MenuItem_TopMost.Checked;
			} catch (System.Exception) {
			}
		}

		/// <summary>
		/// SDEF計算のスケール変形をチェック
		/// </summary>
		private void MenuItem_EnableSDEFScale_Click(object sender, System.EventArgs e)
		{
			try {
				var t = TransDraw.TransformModel;
				// The transform is recomputed right away so the SDEF scale setting shows without
				// waiting for another change.
				t.EnableSDEFScale = !t.EnableSDEFScale;
				MenuItem_EnableSDEFScale.Checked = t.EnableSDEFScale;
				TransDraw.UpdateTransform();
			} catch (System.Exception) {
			}
		}

		/// <summary>
		/// ボーンモーフを追加
		/// </summary>
		private void MenuItem_AddBoneMorph_Click(object sender, System.EventArgs e)
		{
			try {
				var mo = TransDraw.CreateBoneMorph_Current();
				// An empty offset list means nothing can be recorded, so the user is told and
				// never asked to confirm.
				if (mo.OffsetList.Count <= 0) {
					System.Windows.Forms.MessageBox.Show("ボーンモーフに記録できる変形状態がありません.", "確認", System.Windows.Forms.MessageBoxButtons.OK);
					return;
				}
				if (!PmxEditor.DlgProc.AskYN("現在の変形状態でボーンモーフを追加しますか？")) return;
				PmxView.PmxDraw.AddBoneMorph(mo);
				// Adds the morph to the main model and sets the Morph update flag.
				PmxView.PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Morph, true);
			} catch (System.Exception) {
			}
		}

		/// <summary>
		/// ボーンモーフを通常変形へ変換
		/// </summary>
		private void MenuItem_BoneMorphToNormal_Click(object sender, System.EventArgs e)
		{
			try {
				var boneList = new System.Collections.Generic.List<int>();
				// boneList is passed in empty and filled by the call. It goes to
				// ConvertBoneMorphToTransform together with the returned morph indices.
				var mlist = TransDraw.GetTransformedBoneMorphIndices(boneList);
				if (mlist.Length == 0) {
					System.Windows.Forms.MessageBox.Show("変形されているボーンモーフはありません.", "確認", System.Windows.Forms.MessageBoxButtons.OK);
					return;
				}
				if (!PmxEditor.DlgProc.AskYN("現在のボーンモーフ変形量を通常変形量へ戻しますか？")) return;
				TransDraw.ConvertBoneMorphToTransform(mlist, boneList, true);
				// Records an undo entry after the conversion, then reselects the morph list.
				TransDraw.TransUndoManager.SetUndo_Changed();
				ReselectMorphList();
			} catch (System.Exception) {
			}
		}

		/// <summary>
		/// 複数選択でボーン中心チェック
		/// </summary>
		private void MenuItem_EnableHandleCenter_Click(object sender, System.EventArgs e)
		{
			try {
				// The new value is the negation of the menu's current check. It is then written
				// back to the check, so the two stay equal.
				TransDraw.EnableHandleCenter = !MenuItem_EnableHandleCenter.Checked;
				MenuItem_EnableHandleCenter.Checked = TransDraw.EnableHandleCenter;
				// Re-applies the current bone selection through SetSelectedIndex after the setting
				// changes.
				TransDraw.SetSelectedIndex(PMXDraw.SelectObjectType.Bone, TransDraw.GetSelectedIndex(PMXDraw.SelectObjectType.Bone), true);
			} catch (System.Exception) {
			}
		}
		/// <summary>
		/// リスト表示ボタンメニュー
		/// </summary>
		private void MenuItem_VertexShow_Click(object sender, System.EventArgs e)
		{
			try {
				SelectView.Visible = !SelectView.Visible;
			} catch (System.Exception) {
			}
		}
		/// <summary>
		/// ボーン表示ボタンメニュー
		/// </summary>
		private void MenuItem_ShowAnchor_Click(object sender, System.EventArgs e)
		{
			try {
				// Without a skeleton the toggle is ignored. Each toggle also turns anchor
				// selection off.
				if (TransDraw.Pmx.Skeleton == null) return;
				TransDraw.Option_Anchor.Enable = !TransDraw.Option_Anchor.Enable;
				TransDraw.EnableSelect_Anchor = false;
				MenuItem_ShowAnchor.Checked = TransDraw.Option_Anchor.Enable;
				TransDraw.UpdateDraw();
			} catch (System.Exception) {
			}
		}
		/// <summary>
		/// リアルタイム演算と物理演算を設定
		/// </summary>
		private void SetRealtimeState(bool state, bool autoPhysics = true)
		{
			// Physics follows the realtime state only when autoPhysics is true and the
			// auto-physics menu is checked. Turning physics on also sets ForcePostBody.
			if (autoPhysics && MenuItem_AutoPhysics.Checked) {
				TransDraw.EnablePhysics = state;
				if (TransDraw.EnablePhysics) TransDraw.ForcePostBody = true;
			}
			TransDraw.RealtimeUpdate = state;
		}

		/// <summary>
		/// リアルタイム演算メニュー
		/// </summary>
		private void MenuItem_RealtimeMode_Click(object sender, System.EventArgs e)
		{
			try {
				// Uses the default autoPhysics = true, unlike the Space key, which toggles
				// realtime without touching physics.
				SetRealtimeState(!TransDraw.RealtimeUpdate);
			} catch (System.Exception) {
			}
		}

		/// <summary>
		/// 物理演算メニュー
		/// </summary>
		private void MenuItem_Physics_Click(object sender, System.EventArgs e)
		{
			try {
				TransDraw.EnablePhysics = !TransDraw.EnablePhysics;
			} catch (System.Exception) {
			}
		}

		/// <summary>
		/// 物理演算設定を表示メニュー
		/// </summary>
		private void MenuItem_PhysicsSetting_Click(object sender, System.EventArgs e)
		{
			try {
				PhysicsSetting.Visible = !PhysicsSetting.Visible;
			} catch (System.Exception) {
			}
		}

		/// <summary>
		/// フレームレート表示を表示メニュー
		/// </summary>
		private void MenuItem_FPS_Visible_Click(object sender, System.EventArgs e)
		{
			try {
				TransDraw.ShowFPS = !TransDraw.ShowFPS;
				// Each toggle of the FPS display also sets EnableTPF to true.
				TransDraw.EnableTPF = true;
			} catch (System.Exception) {
			}
		}
		/// <summary>
		/// フレームレート表示をTPFにするメニュー
		/// </summary>
		private void MenuItem_FPS_TPS_Click(object sender, System.EventArgs e)
		{
			try {
				TransDraw.EnableTPF = !TransDraw.EnableTPF;
				MenuItem_FPS_TPS.Checked = TransDraw.EnableTPF;
			} catch (System.Exception) {
			}
		}
		/// <summary>
		/// フレームレートを30fpsにするボタンメニュー
		/// </summary>
		private void MenuItem_FPS_30_Click(object sender, System.EventArgs e)
		{
			try {
				TransDraw.SetFPS(30);
				// The 30 and 60 fps checks are kept mutually exclusive by hand.
				MenuItem_FPS_30.Checked = true;
				MenuItem_FPS_60.Checked = false;
			} catch (System.Exception) {
			}
		}
		/// <summary>
		/// フレームレートを60fpsにするボタンメニュー
		/// </summary>
		private void MenuItem_FPS_60_Click(object sender, System.EventArgs e)
		{
			try {
				TransDraw.SetFPS(60);
				MenuItem_FPS_30.Checked = false;
				MenuItem_FPS_60.Checked = true;
			} catch (System.Exception) {
			}
		}
		/// <summary>
		/// リアルタイム更新がオンのときのみモーションを再生するメニュー
		/// </summary>
		private void MenuItem_MotionPlay_Click(object sender, System.EventArgs e)
		{
			try {
				TransDraw.EnableMotion = !TransDraw.EnableMotion;
			} catch (System.Exception) {
			}
		}
		/// <summary>
		/// 変形結果へバインドされているモーションを適応除外にするメニュー
		/// </summary>
		private void MenuItem_ExcludeMotion_Click(object sender, System.EventArgs e)
		{
			try {
				TransDraw.ExcludeTransformed = !TransDraw.ExcludeTransformed;
			} catch (System.Exception) {
			}
		}
		/// <summary>
		/// IKリンクモーション表示制御メニュー
		/// </summary>
		private void MenuItem_MotionIKEnable_CheckedChanged(object sender, System.EventArgs e)
		{
			try {
				TransDraw.MotionIKEnable = MenuItem_MotionIKEnable.Checked;
			} catch (System.Exception) {
			}
		}
		/// <summary>
		/// モーションリスト表示を表示メニュー
		/// </summary>
		private void MenuItem_VmdList_Click(object sender, System.EventArgs e)
		{
			try {
				VmdList.Visible = !VmdList.Visible;
			} catch (System.Exception) {
			}
		}
		/// <summary>
		/// 強制更新メニュー
		/// </summary>
		private void MenuItem_StepFrame_Click(object sender, System.EventArgs e)
		{
			try {
				TransDraw.UpdateTransform();
			} catch (System.Exception) {
			}
		}
		/// <summary>
		/// 前戻し更新メニュー
		/// </summary>
		private void MenuItem_PrevFrame_Click(object sender, System.EventArgs e)
		{
			try {
				// Calls MovePrevFrame twice before the single UpdateTransform.
				TransDraw.MovePrevFrame();
				TransDraw.MovePrevFrame();
				TransDraw.UpdateTransform();
			} catch (System.Exception) {
			}
		}
		/// <summary>
		/// 初期化更新メニュー
		/// </summary>
		private void MenuItem_MotionFrameInit_Click(object sender, System.EventArgs e)
		{
			try {
				// Rewinds to frame 0 and recomputes the transform at once.
				TransDraw.CurrentFrame = 0;
				TransDraw.UpdateTransform();
			} catch (System.Exception) {
			}
		}
		/// <summary>
		/// ビュー部分クリックでビュー部分にフォーカスを移来
		/// </summary>
		private void pict1_Click(object sender, System.EventArgs e)
		{
			try {
				// If one of these input controls holds focus, clicking the view moves focus to
				// btnResetBone. If none does, focus is left where it is.
				var conts = new System.Windows.Forms.Control[] {
					trkMorphValue, lstBone, lstMorph, clIK, tvNode, tvBoneTree,
					txtIRotateX, txtIRotateY, txtIRotateZ,
					txtIMoveX, txtIMoveY, txtIMoveZ,
					txtIScaleX, txtIScaleY, txtIScaleZ,
					txtMorphValue
				};
				foreach (var t in conts) {
					if (t.ContainsFocus) {
						btnResetBone.Focus();
						return;
					}
				}
			} catch (System.Exception) {
			}
		}
		/// <summary>
		/// コントロール フォーカス取得時
		/// </summary>
		private void Event_TextCtrl_Enter(object sender, System.EventArgs e)
		{
			try {
				// While this is false, the renderer's camera key handling is off, so typing into
				// an input control does not move the camera; Event_TextCtrl_Leave turns it back
				// on.
				TransDraw.EnableCameraKeyEvent = false;
			} catch (System.Exception) {
			}
		}
		/// <summary>
		/// コントロール フォーカス喪失時
		/// </summary>
		private void Event_TextCtrl_Leave(object sender, System.EventArgs e)
		{
			try {
				TransDraw.EnableCameraKeyEvent = true;
			} catch (System.Exception) {
			}
		}
		/// <summary>
		/// 開閉ボタンクリック
		/// </summary>
		private void btnCtrlPanel_Click(object sender, System.EventArgs e)
		{
			try {
				CtrlPanelState = !CtrlPanelState;
			} catch (System.Exception) {
			}
		}
		/// <summary>
		/// IKリセット制御メニュー
		/// </summary>
		private void MenuItem_NonResetIKLink_CheckedChanged(object sender, System.EventArgs e)
		{
			try {
				// The menu text is negated: a checked item turns ResetIKLink off.
				TransDraw.TransformModel.ResetIKLink = !MenuItem_NonResetIKLink.Checked;
			} catch (System.Exception) {
			}
		}
		/// <summary>
		/// 物理演算貫通回避制御メニュー
		/// </summary>
		private void MenuItem_PhysicsIKSlip_CheckedChanged(object sender, System.EventArgs e)
		{
			try {
				TransDraw.TransformModel.SkipPhysicsIK = MenuItem_PhysicsIKSlip.Checked;
			} catch (System.Exception) {
			}
		}
		/// <summary>
		/// ローカル軸変形有効メニュー
		/// </summary>
		private void MenuItem_NgLocalAxis_CheckedChanged(object sender, System.EventArgs e)
		{
			try {
				// Negated as well: a checked item turns local-axis transforms off.
				TransDraw.EnableLocalAxis = !MenuItem_NgLocalAxis.Checked;
			} catch (System.Exception) {
			}
		}
		/// <summary>
		/// モデル簡易表示制御
		/// </summary>
		private void TransformView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			try {
				// Shortcuts act only with no modifier keys held.
				if (e.Control || e.Shift || e.Alt) return;
				var key = e.KeyCode;
				switch (key) {
				case System.Windows.Forms.Keys.H:	// 影モードボーン 表示選択切替
					tbOpC1_Handle.Checked = !tbOpC1_Handle.Checked;
					break;
				case System.Windows.Forms.Keys.D1:	// 選択モード範囲
					TransDraw.SelectMode = PMXDraw.SelectModeType.Point;
					break;
				case System.Windows.Forms.Keys.D2:	// 選択モードボックス
					TransDraw.SelectMode = PMXDraw.SelectModeType.Box;
					break;
				case System.Windows.Forms.Keys.D3:	// 選択モードなげなわ
					TransDraw.SelectMode = PMXDraw.SelectModeType.Free;
					break;
				case System.Windows.Forms.Keys.D4:	// 選択モード円
					TransDraw.SelectMode = PMXDraw.SelectModeType.Arc;
					break;
				case System.Windows.Forms.Keys.D5:	// 選択モード面
					TransDraw.SelectMode = PMXDraw.SelectModeType.Face;
					break;
				case System.Windows.Forms.Keys.D6:	// 選択モード角度
					TransDraw.SelectMode = PMXDraw.SelectModeType.Phi;
					break;
				case System.Windows.Forms.Keys.V:	// 頂点選択
					tbObj1_Vertex.Checked = !tbObj1_Vertex.Checked;
					break;
				case System.Windows.Forms.Keys.F:	// 面選択
					tbObj2_Face.Checked = !tbObj2_Face.Checked;
					break;
				case System.Windows.Forms.Keys.B:	// ボーン選択
					tbObj3_Bone.Checked = !tbObj3_Bone.Checked;
					break;
				case System.Windows.Forms.Keys.D:	// 剛体選択
					tbObj4_Body.Checked = !tbObj4_Body.Checked;
					break;
				case System.Windows.Forms.Keys.J:	// ジョイント選択
					tbObj5_Joint.Checked = !tbObj5_Joint.Checked;
					break;
				case System.Windows.Forms.Keys.X:	// 頂点変形表示
					TransDraw.Option_VertexEf.EnableVertex = !TransDraw.Option_VertexEf.EnableVertex;
					break;
				case System.Windows.Forms.Keys.N:	// 法線ベクトル表示
					TransDraw.Option_VertexEf.EnableNormal = !TransDraw.Option_VertexEf.EnableNormal;
					// Selected-normal display always follows the normal display toggle.
					TransDraw.Option_VertexEf.EnableSelectedNormal = TransDraw.Option_VertexEf.EnableNormal;
					break;
				case System.Windows.Forms.Keys.Z:	// 正面透視図設定
					vtCtrl.TB_FrontVertex.Checked = !vtCtrl.TB_FrontVertex.Checked;
					break;
				case System.Windows.Forms.Keys.W:	// 追加ワイヤーフレーム表示
					TransDraw.ShowWirePlus = !TransDraw.ShowWirePlus;
					// After the wire toggle, SettingView is re-initialized.
					SettingView.InitializeView();
					break;
				case System.Windows.Forms.Keys.O:   // 平行投影視図設定
					vtCtrl.TB_PerseOff.Checked = !vtCtrl.TB_PerseOff.Checked;
					break;
				case System.Windows.Forms.Keys.M:   // 視図設定ドロップダウン表示
					vtCtrl.TB_ShowMode.ShowDropDown();
					break;
				case System.Windows.Forms.Keys.Space:
					// Focus moves to the view first. Realtime is then toggled with autoPhysics
					// false, so the physics setting is not changed.
					pict1.Focus();
					bool autoPhysics = false;
					SetRealtimeState(!TransDraw.RealtimeUpdate, autoPhysics);
					break;
				case System.Windows.Forms.Keys.Escape:
					// Escape runs the same handler as the initialize menu item.
					MenuItem_Initialize_Click(this, System.EventArgs.Empty);
					break;
				// Unhandled keys return without the redraw; every key handled above falls through
				// to UpdateDraw.
				default:
					return;
				}
				TransDraw.UpdateDraw();
			} catch (System.Exception) {
			}
		}
		/// <summary>
		/// 子ボーン連動変形を有効にする
		/// </summary>
		private void MenuItem_FollowChild_Click(object sender, System.EventArgs e)
		{
			try {
				m_followCtrl.Enable = !m_followCtrl.Enable;
				MenuItem_FollowChild.Checked = m_followCtrl.Enable;
			} catch (System.Exception) {
			}
		}
		/// <summary>
		/// 子ボーンのベクトル制限をかける
		/// </summary>
		private void MenuItem_LimitChild_Click(object sender, System.EventArgs e)
		{
			try {
				m_followCtrl.InnerAdjust = !m_followCtrl.InnerAdjust;
				MenuItem_LimitChild.Checked = m_followCtrl.InnerAdjust;
			} catch (System.Exception) {
			}
		}
		/// <summary>
		/// ファイルドラッグイベント
		/// </summary>
		private void Event_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Only file drops are accepted, shown with the copy cursor.
			if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop))
				e.Effect = System.Windows.Forms.DragDropEffects.Copy;
			else
				e.Effect = System.Windows.Forms.DragDropEffects.None;
		}
		/// <summary>
		/// ファイルドロップイベント
		/// </summary>
		private void Event_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			try {
				var files = (string[])e.Data.GetData(System.Windows.Forms.DataFormats.FileDrop, false);
				// Only the first dropped file is used; its extension decides whether it is loaded
				// as a pose, added to the motion list, or passed on.
				var filePath = files[0];
				var ext = System.IO.Path.GetExtension(filePath);
				if (PmxLib.CExt.IsExtPath(filePath, ".vpd")) {
					var text = System.IO.File.ReadAllText(filePath, System.Text.Encoding.GetEncoding("shift_jis"));
					TransDraw.SetCurrentPose(text);
				} else if (PmxLib.CExt.IsExtPath(filePath, ".vmd")) {
					VmdList.AddVmd(filePath, true);
				} else if (OnDragFiles != null) {
					OnDragFiles(this, e);
				}
			} catch (System.Exception) {
			}
		}
		public event System.Windows.Forms.DragEventHandler OnDragFiles;
		#endregion
		#region IPETransformViewConnector
		/// <summary>
		/// When the plugin host requests a view update, UpdateTransformedModel is called.
		/// </summary>
		void PEPlugin.View.IPETransformViewConnector.UpdateView()
		{
			UpdateTransformedModel();
		}
		bool PEPlugin.View.IPEBaseWindowConnector.Visible {
			get { return Visible; }
			set { Visible = value; }
		}
		System.Drawing.Point PEPlugin.View.IPEBaseWindowConnector.Location {
			get { return Location; }
			set {
				// A location from the plugin host goes through PmxEditor.CE.LimitPos_ScreenSize
				// with this form and the arguments 10 and 10 before it is assigned.
				Location = PmxEditor.CE.LimitPos_ScreenSize(this, value, 10, 10);
			}
		}
		bool PEPlugin.View.IPEBaseWindowConnector.Focus()
		{
			return Focus();
		}
		System.Drawing.Size PEPlugin.View.IPESizableWindowConnector.Size
		{
			get { return Size; }
			set {
				var sz = value;
				// Each dimension is raised to at least 10. For example, a requested (5, 300)
				// becomes (10, 300).
				sz.Width = System.Math.Max(sz.Width, 10);
				sz.Height = System.Math.Max(sz.Height, 10);
				Size = sz;
			}
		}
		System.Windows.Forms.FormWindowState PEPlugin.View.IPESizableWindowConnector.WindowState {
			get { return WindowState; }
			set { WindowState = value; }
		}
		/// <summary>
		/// 剛体表示状態を取得する
		/// </summary>
		bool[] PEPlugin.View.IPXBodyJointVisibleChange.GetBodyVisibles() {
			// The visibility getters and setters pass TransDraw to the PMXView helpers. The
			// setters then refresh the matching checkboxes in SelectView.
			return PMXView.GetBodyVisibles(TransDraw);
		}
		/// <summary>
		/// 剛体表示状態を設定する
		/// </summary>
		void PEPlugin.View.IPXBodyJointVisibleChange.SetBodyVisibles(bool[] v) {
			PMXView.SetBodyVisibles(TransDraw, v);
			SelectView.UpdateBodyChecked();
		}
		/// <summary>
		/// ジョイント表示状態を取得する
		/// </summary>
		bool[] PEPlugin.View.IPXBodyJointVisibleChange.GetJointVisibles() {
			return PMXView.GetJointVisibles(TransDraw);
		}
		/// <summary>
		/// ジョイント表示状態を設定する
		/// </summary>
		void PEPlugin.View.IPXBodyJointVisibleChange.SetJointVisibles(bool[] v) {
			PMXView.SetJointVisibles(TransDraw, v);
			SelectView.UpdateJointChecked();
		}
		#endregion
		/// <summary>フォーム終了時の後始末を行います</summary>
		protected override void Dispose(bool disposing)
		{
			// ReleaseView runs on every Dispose call, including the finalizer path where disposing
			// is false.
			ReleaseView();
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
