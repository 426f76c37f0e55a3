/*
 * Builds the windows around the main PMX editor form and keeps its 3D view and its data lists in
 * step. InitializeView creates the PMXView, the texture, sphere and toon views and the follow
 * controller. It then hooks handlers that mirror view selections into list rows, rebuild the lists
 * after structural changes, and apply a texture path to the selected material. The info, shortcut,
 * tag, undo-buffer and name-edit windows are created lazily on first property read. The tag,
 * undo-buffer and name-edit windows attach to m_followCtrl, so they must first be read after
 * InitializeView. ReleaseView closes the windows, and the UpdateView family either redraws now or
 * records a pending update.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

using PmxLib;

namespace PmxEditor
{
	#region ビュー外縁部分
	partial class PmxForm
	{
		// InfoView プロパティ
		public PmxViewForm.StateView InfoView
		{
			// The status window is built on the first read, and the same instance is returned
			// until ReleaseView clears the field. It gets a delegate rather than the model, so
			// each time it asks it reads whatever Pmx holds then.
			get
			{
				if(m_infoView == null)
				{
					// ステータス画面作成
					m_infoView = new PmxViewForm.StateView(() => Pmx);
					m_infoView.Text = "PMXデータの状態確認";
					m_infoView.Size = new System.Drawing.Size(570, 550);
					m_infoView.ProcVisible = true;
					m_infoView.ProcButton.Click += Event_InfoView_ProcClick;
					m_infoView.JumpEvent += delegate(object sender, PmxViewForm.StateView.JumpEventArgs e)
					{
						try
						{
							// The tag is unboxed as an int and lowered by one to give the tab
							// index, and anything below zero is clamped to the first tab. For
							// example, a tag of 3 selects tab 2, and tags of 0 and 1 both select
							// tab 0. A tag that is not a boxed int throws, and the empty catch
							// drops the jump.
							int tabPage = (int)e.Tag - 1;
							if(tabPage < 0)
							{
								tabPage = 0;
							}
							// The tab switch happens even when the enum value matches no case
							// below, in which case no row is selected.
							tabPmxData.SelectedIndex = tabPage;

							switch((TabPage)tabPage)
							{
								case TabPage.Vertex:
									SafeSetSelectedIndices(lstVertex, e.Index);
									break;
								case TabPage.Face:
									SafeSetSelectedIndices(lstFace, e.Index);
									break;
								case TabPage.Material:
									SafeSetSelectedIndices(lstMaterial, e.Index);
									break;
								case TabPage.Bone:
									SafeSetSelectedIndices(lstBone, e.Index);
									break;
								case TabPage.Morph:
									SafeSetSelectedIndices(lstMorph, e.Index);
									break;
								case TabPage.Node:
									SafeSetSelectedIndices(lstNode, e.Index);
									break;
								case TabPage.Body:
									SafeSetSelectedIndices(lstBody, e.Index);
									break;
								case TabPage.Joint:
									SafeSetSelectedIndices(lstJoint, e.Index);
									break;
								case TabPage.SoftBody:
									SafeSetSelectedIndices(lstSoftBody, e.Index);
									break;
							}
						}
						catch(Exception)
						{
						}
					};
				}
				return m_infoView;
			}
		}

		// ScKeyView プロパティ
		public PmxViewForm.StateView ScKeyView
		{
			// Built on the first read. The message is the shortcut key file read as UTF-8, and if
			// that file does not exist the window is created with no message set.
			get
			{
				if(m_scKeyView == null)
				{
					// ショートカットキー一覧画面作成
					m_scKeyView = new PmxViewForm.StateView();
					m_scKeyView.Text = "ショートカットキー一覧";
					m_scKeyView.SetStateMessageBackColor(Color.White);
					m_scKeyView.txtMessage.Font = new Font("MS Gothic", 10);
					if(System.IO.File.Exists(CommonPath.ShortcutKeyTextPath))
					{
						m_scKeyView.SetStateMessage(System.IO.File.ReadAllText(CommonPath.ShortcutKeyTextPath, Encoding.UTF8));
					}
				}
				return m_scKeyView;
			}
		}

		// TagEdit プロパティ
		public TagEditForm TagEdit
		{
			// Built on the first read with the shared UndoManager and two delegates, one for the
			// current model and one for the indices selected in the material list. The editor
			// therefore reads live state at each call instead of values captured here.
			get
			{
				if(m_tagEdit == null)
				{
					// タグエディタ作成
					m_tagEdit = new TagEditForm(
						() => { return Pmx; },
						() => { return GetSelectedIndices(lstMaterial, true); }
						, UndoManager);
					// Keeps the menu item's check mark equal to the editor's visibility, however
					// the window was shown or hidden.
					m_tagEdit.VisibleChanged += delegate(object sender, EventArgs e)
					{
						try
						{
							MenuItem_TagEdit.Checked = m_tagEdit.Visible;
						}
						catch(Exception)
						{
						}
						return;
					};
					m_tagEdit.Owner = this;
					// A changed model comment refreshes the model info controls. A changed
					// material memo makes every material in MaterialList re-derive its attributes
					// from its memo, and after that ReSelectListCtrl re-applies the material list
					// selection.
					m_tagEdit.Event_ChangedPmx += delegate(object sender, TagEditForm.ChangedPmxEventArgs e)
					{
						try
						{
							// モデルコメントが変更
							if(e.Comment)
							{
								SetCtrl_ModelInfo();
							}
							// マテリアルのメモが変更
							if(e.Material)
							{
								// m_pmx is cast to PmxLib.Pmx here and in the other handlers, and
								// a failed cast ends in the empty catch.
								foreach(PmxMaterial mat in ((PmxLib.Pmx)m_pmx).MaterialList)
								{
									mat.UpdateAttributeFromMemo();
								}
								ReSelectListCtrl(lstMaterial, null);
							}
						}
						catch(Exception)
						{
						}
						return;
					};

					// フォロー
					m_followCtrl.CreateChild(m_tagEdit);
				}
				return m_tagEdit;
			}
		}

		// UndoBufferView プロパティ
		public UndoBufferForm UndoBufferView
		{
			// Built on the first read around the shared UndoManager, owned by this form and
			// attached to m_followCtrl, so like TagEdit it must not be read before InitializeView.
			get
			{
				if(m_undoBufferView == null)
				{
					// 作成
					m_undoBufferView = new UndoBufferForm(UndoManager);
					m_undoBufferView.Owner = this;

					// フォロー
					m_followCtrl.CreateChild(m_undoBufferView);
				}
				return m_undoBufferView;
			}
		}

		// NameEdit プロパティ
		public PmxViewForm.NameEditView NameEdit
		{
			get
			{
				if(m_nameEdit == null)
				{
					// 作成
					m_nameEdit = new PmxViewForm.NameEditView(() => Pmx, UndoManager);
					m_nameEdit.Owner = this;

					// フォロー
					m_followCtrl.CreateChild(m_nameEdit);

					// The subscription sits inside the null check, so each created instance gets
					// the handler once.
					m_nameEdit.NameUpdated += Event_NameUpdated;
				}
				return m_nameEdit;
			}
		}

		/// <summary>
		/// NameEditView内で名称変更イベント.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Event_NameUpdated(object sender, PmxViewForm.NameEditView.NameUpdatedEventArgs e)
		{
			// Each renamed object kind rebuilds its own list and then re-applies that list's
			// selection through ReSelectListCtrl. Kinds without a case here are ignored, and so is
			// any exception.
			try
			{
				switch(e.UpdateType)
				{
					case PmxViewForm.NameEditView.ObjectType.Material:
						UpdateList_Material();
						ReSelectListCtrl(lstMaterial, null);
						break;
					case PmxViewForm.NameEditView.ObjectType.Bone:
						UpdateList_Bone();
						ReSelectListCtrl(lstBone, null);
						break;
					case PmxViewForm.NameEditView.ObjectType.Morph:
						UpdateList_Morph();
						ReSelectListCtrl(lstMorph, null);
						break;
					case PmxViewForm.NameEditView.ObjectType.Node:
						UpdateList_Node();
						ReSelectListCtrl(lstNode, null);
						break;
					case PmxViewForm.NameEditView.ObjectType.Body:
						UpdateList_Body();
						ReSelectListCtrl(lstBody, null);
						break;
					case PmxViewForm.NameEditView.ObjectType.Joint:
						UpdateList_Joint();
						ReSelectListCtrl(lstJoint, null);
						break;
					case PmxViewForm.NameEditView.ObjectType.SoftBody:
						UpdateList_SoftBody();
						ReSelectListCtrl(lstSoftBody, null);
						break;
				}
			}
			catch(Exception)
			{
			}
		}
	}
	#endregion

	/// <summary>
	/// 各ビューと操作切り分け
	/// </summary>
	partial class PmxForm
	{
		/// <summary>
		/// リストの自動複数選択フラグ
		/// </summary>
		public class ViewMultiSelectFlags
		{
			/// <summary>
			/// There is one flag per list that may copy a multi-object selection from the 3D view.
			/// The SelectedChanged handler in InitializeView reads them, and the matching menu
			/// items write them.
			/// </summary>
			public bool Vertex;
			public bool Face;
			public bool Bone;
			public bool Body;
			public bool Joint;

			public ViewMultiSelectFlags()
			{
				// Vertex and face copying start off, because those two menu items ask for
				// confirmation before turning on. Bone, body and joint copying start on.
				Vertex = false;
				Face = false;
				Bone = true;
				Body = true;
				Joint = true;
			}
		}

		/// <summary>
		/// ビュー制御に関する初期化
		/// </summary>
		private void InitializeView()
		{
			// 多重選択フラグ初期化
			MultiSelectFlags = new ViewMultiSelectFlags();

			// ビュー作成
			PmxView = new PmxViewForm.PMXView();
			SetEvent_SyncVisibleMenu(PmxView, MenuItem_View_ShowView);
			SetEvent_ClickOnVisible(PmxView, MenuItem_View_ShowView);
			PmxView.PmxDraw.OperateModeChanged += delegate(object sender, EventArgs e)
			{
				// 操作モードが変更されたら表題を更新
				SetFormText_EditSymbol();
			};
			PmxView.ExEditStateChanged += delegate(object sender, EventArgs e)
			{
				// ExEditStateが変更されたら表題を更新
				SetFormText_EditSymbol();
			};

			// 選択インデックス変更イベント追加
			PmxView.PmxDraw.SelectedChanged += delegate(object sender, PmxViewForm.PMXDraw.SelectedChangedEventArgs e)
			{
				try
				{
					// Without m_listUpdateFlag the handler does nothing. Returning here still runs
					// the finally, which sets m_viewUpdateFlag to true even though it was never
					// cleared.
					if(!m_listUpdateFlag)
						return;

					// 画面更新操作ロック
					m_viewUpdateFlag = false;

					// A view selection is copied only into the list of the same kind, and only
					// while that kind's tab is showing: tab 1 for vertices, 2 for faces, 4 for
					// bones, 7 for bodies and 8 for joints. Any other kind or tab leaves the lists
					// alone, and m_viewUpdateFlag stays false until the finally restores it, even
					// after a swallowed exception.
					int tabIndex = tabPmxData.SelectedIndex;

					// Vertex
					if(e.SelectObject == PmxViewForm.PMXDraw.SelectObjectType.Vertex && tabIndex == 1)
					{
						// With more than one object selected, the whole selection is copied only
						// if the vertex flag is on; otherwise the list keeps its previous
						// selection. With exactly one, just that row is selected, and with zero
						// nothing changes.
						int idxCount = PmxView.PmxDraw.GetSelectedCount(PmxViewForm.PMXDraw.SelectObjectType.Vertex);
						if(idxCount > 1)
						{
							if(MultiSelectFlags.Vertex)
							{
								MultiSelect_VertexList();
							}
						}
						else if(idxCount == 1)
						{
							int idx = PmxView.PmxDraw.GetSelectedIndex(PmxViewForm.PMXDraw.SelectObjectType.Vertex);
							// The row is set only if the list does not already hold exactly that
							// one row, which avoids a redundant selection change, and only if the
							// index lies inside the list. An index of -1 or of Items.Count is
							// ignored.
							if((lstVertex.SelectedItems.Count != 1 || lstVertex.SelectedIndex != idx)
								&& 0 <= idx && idx < lstVertex.Items.Count)
							{
								lstVertex.SelectedItems.Clear();
								lstVertex.SelectedIndex = idx;
							}
						}
					}
					// Face
					else if(e.SelectObject == PmxViewForm.PMXDraw.SelectObjectType.Face && tabIndex == 2)
					{
						int idxCount = PmxView.PmxDraw.GetSelectedCount(PmxViewForm.PMXDraw.SelectObjectType.Face);
						if(idxCount > 1)
						{
							if(MultiSelectFlags.Face)
							{
								MultiSelect_FaceList();
							}
						}
						else if(idxCount == 1)
						{
							// The view's face index is divided by three to get the list row,
							// because the list has one row per three FaceList entries. A selected
							// index of 7 gives row 2, and 6, 7 and 8 all give that same row.
							int idx = PmxView.PmxDraw.GetSelectedIndex(PmxViewForm.PMXDraw.SelectObjectType.Face) / 3;
							if((lstFace.SelectedItems.Count != 1 || lstFace.SelectedIndex != idx)
								&& 0 <= idx && idx < lstFace.Items.Count)
							{
								lstFace.SelectedItems.Clear();
								lstFace.SelectedIndex = idx;
							}
						}
					}
					// Bone
					else if(e.SelectObject == PmxViewForm.PMXDraw.SelectObjectType.Bone && tabIndex == 4)
					{
						int idxCount = PmxView.PmxDraw.GetSelectedCount(PmxViewForm.PMXDraw.SelectObjectType.Bone);
						if(idxCount > 1)
						{
							if(MultiSelectFlags.Bone)
							{
								MultiSelect_BoneList();
							}
						}
						else if(idxCount == 1)
						{
							int idx = PmxView.PmxDraw.GetSelectedIndex(PmxViewForm.PMXDraw.SelectObjectType.Bone);
							if((lstBone.SelectedItems.Count != 1 || lstBone.SelectedIndex != idx)
								&& 0 <= idx && idx < lstBone.Items.Count)
							{
								lstBone.SelectedItems.Clear();
								lstBone.SelectedIndex = idx;
							}
						}
					}
					// Body
					else if(e.SelectObject == PmxViewForm.PMXDraw.SelectObjectType.Body && tabIndex == 7)
					{
						int idxCount = PmxView.PmxDraw.GetSelectedCount(PmxViewForm.PMXDraw.SelectObjectType.Body);
						if(idxCount > 1)
						{
							if(MultiSelectFlags.Body)
							{
								MultiSelect_BodyList();
							}
						}
						else if(idxCount == 1)
						{
							int idx = PmxView.PmxDraw.GetSelectedIndex(PmxViewForm.PMXDraw.SelectObjectType.Body);
							if((lstBody.SelectedItems.Count != 1 || lstBody.SelectedIndex != idx)
								&& 0 <= idx && idx < lstBody.Items.Count)
							{
								lstBody.SelectedItems.Clear();
								lstBody.SelectedIndex = idx;
							}
						}
					}
					// Joint
					else if(e.SelectObject == PmxViewForm.PMXDraw.SelectObjectType.Joint
						&& tabIndex == 8)
					{
						int idxCount = PmxView.PmxDraw.GetSelectedCount(PmxViewForm.PMXDraw.SelectObjectType.Joint);
						if(idxCount > 1)
						{
							if(MultiSelectFlags.Joint)
							{
								MultiSelect_JointList();
							}
						}
						else if(idxCount == 1)
						{
							int idx = PmxView.PmxDraw.GetSelectedIndex(PmxViewForm.PMXDraw.SelectObjectType.Joint);
							// Same rule as the other kinds, written as nested ifs, so the range
							// check runs only when the selection differs.
							if(lstJoint.SelectedItems.Count != 1 || lstJoint.SelectedIndex != idx)
							{
								if(0 <= idx && idx < lstJoint.Items.Count)
								{
									lstJoint.SelectedItems.Clear();
									lstJoint.SelectedIndex = idx;
								}
							}
						}
					}
				}
				catch(Exception)
				{
				}
				finally
				{
					// ロックを解除
					m_viewUpdateFlag = true;
				}
			};

			// マテリアル変更イベントをハンドリング
			PmxView.MaterialChanged += delegate(object sender, EventArgs e)
			{
				// マテリアルリスト更新
				UpdateList_Material();
			};

			// キー操作
			PmxView.KeyDown += delegate(object sender, KeyEventArgs e)
			{
				// Ctrl+S pressed while the 3D view has focus saves through the same handler as the
				// save menu item.
				if(e.Control && e.KeyCode == Keys.S)
				{
					MenuItem_Save_Click(sender, e);
				}
			};

			// 自動複数選択の切替
			bool wanningFlag = false;
			// Returns true when the user declines, which tells the caller to undo the check. A Yes
			// returns false.
			Func<bool> warnningProc = () =>
			{
				if(MessageBox.Show("頂点／面リストの自動複数選択は非常に重い処理になる可能性があります.有効化してもよろしいですか?",
					"確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					// 有効
					return false;
				}
				return true;
			};
			// wanningFlag is shared by the vertex and face items, so the warning is asked at most
			// once for the two together: after a Yes for either, checking the other applies
			// without asking. On No the item is unchecked, which raises CheckedChanged again with
			// Checked false, and that nested call writes false to the flag before this call
			// returns.
			MenuItem_EnableMultiListSelect_Vertex.CheckedChanged += delegate(object sender, EventArgs e)
			{
				try
				{
					if(!wanningFlag && MenuItem_EnableMultiListSelect_Vertex.Checked)
					{
						if(warnningProc())
						{
							MenuItem_EnableMultiListSelect_Vertex.Checked = false;
							return;
						}
						wanningFlag = true;
					}
					MultiSelectFlags.Vertex = MenuItem_EnableMultiListSelect_Vertex.Checked;
				}
				catch(Exception)
				{
				}
			};
			MenuItem_EnableMultiListSelect_Face.CheckedChanged += delegate(object sender, EventArgs e)
			{
				try
				{
					if(!wanningFlag && MenuItem_EnableMultiListSelect_Face.Checked)
					{
						if(warnningProc())
						{
							MenuItem_EnableMultiListSelect_Face.Checked = false;
							return;
						}
						wanningFlag = true;
					}
					MultiSelectFlags.Face = MenuItem_EnableMultiListSelect_Face.Checked;
				}
				catch(Exception)
				{
				}
			};
			// The bone, body and joint items copy their check state straight into the flags, with
			// no confirmation.
			MenuItem_EnableMultiListSelect_Bone.CheckedChanged += delegate(object sender, EventArgs e)
			{
				try
				{
					MultiSelectFlags.Bone = MenuItem_EnableMultiListSelect_Bone.Checked;
				}
				catch(Exception)
				{
				}
			};
			MenuItem_EnableMultiListSelect_Body.CheckedChanged += delegate(object sender, EventArgs e)
			{
				try
				{
					MultiSelectFlags.Body = MenuItem_EnableMultiListSelect_Body.Checked;
				}
				catch(Exception)
				{
				}
			};
			MenuItem_EnableMultiListSelect_Joint.CheckedChanged += delegate(object sender, EventArgs e)
			{
				try
				{
					MultiSelectFlags.Joint = MenuItem_EnableMultiListSelect_Joint.Checked;
				}
				catch(Exception)
				{
				}
			};
			
			// UndoDataの受け渡し
			PmxView.SetUndoManager(UndoManager);

			// ビューのドラッグアンドドロップイベント
			PmxView.DragEnter += Event_DragEnter;
			// Files dropped on the view and files dragged onto its TransView both go to
			// Event_DragDrop.
			PmxView.DragDrop += Event_DragDrop;
			// ドロップ操作も可能に
			PmxView.AllowDrop = true;
			PmxView.TransView.OnDragFiles += Event_DragDrop;
			
			// ExEditLockの有効化
			PmxView.OptionVisible = true;
			// This is the second ExEditStateChanged handler and runs after the title refresh
			// subscribed earlier. It acts only when the state being left was TransformSync. It
			// then compares each model list's count with its list control's row count, counting
			// faces at three entries per row. Any mismatch rebuilds all lists through
			// UpdateList_All, while equal counts skip the rebuild.
			PmxView.ExEditStateChanged += delegate
			{
				try
				{
					if(PmxView.PreExEditState == PmxViewForm.PMXView.ExEditMode.TransformSync)
					{
						// For example, 300 FaceList entries match a face list of 100 rows, and 301
						// entries force the rebuild.
						if(((PmxLib.Pmx)m_pmx).VertexList.Count != lstVertex.Items.Count
							|| ((PmxLib.Pmx)m_pmx).FaceList.Count != lstFace.Items.Count * 3
							|| ((PmxLib.Pmx)m_pmx).MaterialList.Count != lstMaterial.Items.Count
							|| ((PmxLib.Pmx)m_pmx).BoneList.Count != lstBone.Items.Count
							|| ((PmxLib.Pmx)m_pmx).MorphList.Count != lstMorph.Items.Count
							|| ((PmxLib.Pmx)m_pmx).NodeList.Count != lstNode.Items.Count
							|| ((PmxLib.Pmx)m_pmx).BodyList.Count != lstBody.Items.Count
							|| ((PmxLib.Pmx)m_pmx).JointList.Count != lstJoint.Items.Count
							|| ((PmxLib.Pmx)m_pmx).SoftBodyList.Count != lstSoftBody.Items.Count)
						{
							// PMX構造の同期
							UpdateList_All();
						}
					}
				}
				catch(Exception)
				{
				}
			};

			// マテリアルビューの作成
			TexView = new PmxViewForm.TexView(PmxView.PmxDraw.Manager.Direct3DDevice);
			// The texture view uses the draw manager's Direct3D device, so PmxView must exist
			// before it. It is owned by this form and reads its setting from
			// CommonPath.TexEditPath.
			TexView.Owner = this;
			TexView.Text += " - テクスチャ";
			TexView.LoadEditAppPathConfig(CommonPath.TexEditPath);

			// ビューの関連付け
			pictTex.Click += delegate(object sender, EventArgs e)
			{
				try
				{
					// Each click on the thumbnail flips the window's visibility. When the window
					// becomes visible and a material is selected, SetMaterial_TexView loads it,
					// and with no selection the window opens with whatever it held.
					TexView.Visible = !TexView.Visible;
					if(TexView.Visible)
					{
						int matIx = lstMaterial.SelectedIndex;
						if(matIx >= 0)
						{
							SetMaterial_TexView(matIx);
						}
					}
				}
				catch(Exception)
				{
				}
			};
			// テクスチャメニューを同時切替
			SetEvent_SyncVisibleMenu(TexView, MenuItem_Material_ShowTexture);
			SetEvent_ClickOnVisible(TexView, MenuItem_Material_ShowTexture);

			// モデル更新
			Action<int> updateMaterial = new Action<int>(matIx =>
			{
				// A visible view redraws at once through UpdateView, and a hidden one only records
				// that an update is pending.
				if(PmxView.Visible)
				{
					UpdateView();
				}
				else
				{
					PmxView.RegisterUpdate();
				}
			});

			// 確認画面
			Func<bool> isChangeTex = new Func<bool>(() =>
			{
				// Returns true only for Yes, and only then does the texture change go ahead.
				return MessageBox.Show("現在のテクスチャへ変更してもよろしいですか？",
					"確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
			});

			// テクスチャ
			TexView.TexChangeEvent += new Func<Action<string, int>, EventHandler<PmxViewForm.TexView.TexChangeEventArgs>>(
				(Action<string, int> texSetProc) =>
				{
					// The outer lambda is invoked at once with a setter and returns the handler
					// that is actually subscribed. The texture, sphere and toon views share this
					// handler body and differ only in the setter passed in.
					return new EventHandler<PmxViewForm.TexView.TexChangeEventArgs>((sender, e) =>
					{
						try
						{
							int matIx = -1;
							matIx = lstMaterial.SelectedIndex;
							// Nothing changes without a selected material, and after that the user
							// must still confirm the change.
							if(matIx < 0)
							{
								// 一応
								return;
							}
							if(!isChangeTex())
							{
								return;
							}
							// The path is passed to CE.GetPathNameFromRoot with the folder of the
							// model file as root. A model with no file path passes an empty root.
							string rootPath = "";
							if(!string.IsNullOrEmpty(((PmxLib.Pmx)m_pmx).FilePath))
							{
								rootPath = System.IO.Path.GetDirectoryName(((PmxLib.Pmx)m_pmx).FilePath);
							}
							// The undo entry for this material is recorded before the setter runs,
							// so it captures the state from before the change.
							UndoManager.SetUndo(LegacyUndoType.Material, matIx);
							texSetProc(CE.GetPathNameFromRoot(e.TexPath, rootPath), matIx);
							// The draw manager's texture cache is emptied before updateMaterial
							// redraws or schedules a redraw.
							PmxView.PmxDraw.Manager.TextureManager.Clear();
							updateMaterial(matIx);
							// Deselecting and then reselecting the same row makes the list raise a
							// selection change even though the index ends where it was, so its
							// selection handling runs again.
							lstMaterial.SelectedIndex = -1;
							lstMaterial.SelectedIndex = matIx;
						}
						catch(Exception)
						{
						}
					});
				})(
				(string name, int ix) =>
				{
					((PmxLib.Pmx)m_pmx).MaterialList[ix].Tex = name;
				});

			// スフィアテクスチャ
			TexSphView = new PmxViewForm.TexView(PmxView.PmxDraw.Manager.Direct3DDevice);
			TexSphView.Owner = this;
			TexSphView.Text += " - スフィア";
			TexSphView.LoadEditAppPathConfig(CommonPath.TexEditPath);

			// ビューの関連付け
			pictSph.Click += delegate(object sender, EventArgs e)
			{
				try
				{
					// Same toggle as the texture thumbnail; all three thumbnails call
					// SetMaterial_TexView with the selected material.
					TexSphView.Visible = !TexSphView.Visible;
					if(TexSphView.Visible)
					{
						int matIx = lstMaterial.SelectedIndex;
						if(matIx >= 0)
						{
							SetMaterial_TexView(matIx);
						}
					}
				}
				catch(Exception)
				{
				}
			};
			// テクスチャメニューを同時切替
			SetEvent_SyncVisibleMenu(TexSphView, MenuItem_Material_ShowSphereTexture);
			SetEvent_ClickOnVisible(TexSphView, MenuItem_Material_ShowSphereTexture);

			// スフィアテクスチャ
			TexSphView.TexChangeEvent += new Func<Action<string, int>, EventHandler<PmxViewForm.TexView.TexChangeEventArgs>>(
				(Action<string, int> texSetProc) =>
				{
					// Same handler body as the texture view's, here given a setter that writes
					// Sphere and may change SphereMode.
					return new EventHandler<PmxViewForm.TexView.TexChangeEventArgs>((sender, e) =>
					{
						try
						{
							int matIx = -1;
							matIx = lstMaterial.SelectedIndex;
							if(matIx < 0)
							{
								// 一応
								return;
							}
							if(!isChangeTex())
							{
								return;
							}
							string rootPath = "";
							if(!string.IsNullOrEmpty(((PmxLib.Pmx)m_pmx).FilePath))
							{
								rootPath = System.IO.Path.GetDirectoryName(((PmxLib.Pmx)m_pmx).FilePath);
							}
							UndoManager.SetUndo(LegacyUndoType.Material, matIx);
							texSetProc(CE.GetPathNameFromRoot(e.TexPath, rootPath), matIx);
							PmxView.PmxDraw.Manager.TextureManager.Clear();
							updateMaterial(matIx);
							lstMaterial.SelectedIndex = -1;
							lstMaterial.SelectedIndex = matIx;
						}
						catch(Exception)
						{
						}
					});
				})(
				(string name, int ix) =>
				{
					((PmxLib.Pmx)m_pmx).MaterialList[ix].Sphere = name;
					// The mode comes from PMD_Material.GetSphereMode applied to the new name.
					// Multi maps to Mul and Additive to Add, and any other result leaves
					// SphereMode as it was.
					switch(PMD_Material.GetSphereMode(name))
					{
						case PMD_Material.SphereModeType.Multi:
							((PmxLib.Pmx)m_pmx).MaterialList[ix].SphereMode = PmxMaterial.SphereModeType.Mul;
							break;
						case PMD_Material.SphereModeType.Additive:
							((PmxLib.Pmx)m_pmx).MaterialList[ix].SphereMode = PmxMaterial.SphereModeType.Add;
							break;
					}
				});


			
			// トゥーンテクスチャ
			TexToonView = new PmxViewForm.TexView(PmxView.PmxDraw.Manager.Direct3DDevice);
			TexToonView.Owner = this;
			TexToonView.Text += " - Toon";
			TexToonView.LoadEditAppPathConfig(CommonPath.TexEditPath);

			// ビューの関連付け
			pictToon.Click += delegate(object sender, EventArgs e)
			{
				try
				{
					TexToonView.Visible = !TexToonView.Visible;
					if(TexToonView.Visible)
					{
						int matIx = lstMaterial.SelectedIndex;
						if(matIx >= 0)
						{
							SetMaterial_TexView(matIx);
						}
					}
				}
				catch(Exception)
				{
				}
			};
			// テクスチャメニューを同時切替
			SetEvent_SyncVisibleMenu(TexToonView, MenuItem_Material_ShowToonTexture);
			SetEvent_ClickOnVisible(TexToonView, MenuItem_Material_ShowToonTexture);

			// トゥーンテクスチャ
			TexToonView.TexChangeEvent += new Func<Action<string, int>, EventHandler<PmxViewForm.TexView.TexChangeEventArgs>>(
				(Action<string, int> texSetProc) =>
				{
					// Same handler body again, with a setter that writes only the Toon field.
					return new EventHandler<PmxViewForm.TexView.TexChangeEventArgs>((sender, e) =>
					{
						try
						{
							int matIx = -1;
							matIx = lstMaterial.SelectedIndex;
							if(matIx < 0)
							{
								// 一応
								return;
							}
							if(!isChangeTex())
							{
								return;
							}
							string rootPath = "";
							if(!string.IsNullOrEmpty(((PmxLib.Pmx)m_pmx).FilePath))
							{
								rootPath = System.IO.Path.GetDirectoryName(((PmxLib.Pmx)m_pmx).FilePath);
							}
							UndoManager.SetUndo(LegacyUndoType.Material, matIx);
							texSetProc(CE.GetPathNameFromRoot(e.TexPath, rootPath), matIx);
							PmxView.PmxDraw.Manager.TextureManager.Clear();
							updateMaterial(matIx);
							lstMaterial.SelectedIndex = -1;
							lstMaterial.SelectedIndex = matIx;
						}
						catch(Exception)
						{
						}
					});
				})(
				(string name, int ix) =>
				{
					((PmxLib.Pmx)m_pmx).MaterialList[ix].Toon = name;
				});


			// ファイル更新確認
			MenuItem_Material_WatchTexFile.Click += delegate(object sender, EventArgs e)
			{
				try
				{
					// Each click of the watch menu item flips EnableTexUpdate.
					EnableTexUpdate = !EnableTexUpdate;
				}
				catch(Exception)
				{
				}
			};


			// ビュー追随コントロールを初期化
			m_followCtrl = new FollowCtrl(this, null);
			// 親フォームが移動したときのイベントを追加
			m_followCtrl.SetLocationChangedEvant();
			// The follow controller is created only here, after the three texture views, which are
			// attached now. The lazily built windows attach to it later, when they are first read.
			m_followCtrl.CreateChild(TexView);
			m_followCtrl.CreateChild(TexSphView);
			m_followCtrl.CreateChild(TexToonView);
		}

		/// <summary>
		/// ビュー解放
		/// </summary>
		private void ReleaseView()
		{
			// Each window has CloseHide.Enable switched off before Close, and each field is set to
			// null. For the lazily built windows, a later property read then creates a new
			// instance.
			if(TexView != null)
			{
				TexView.CloseHide.Enable = false;
				TexView.Close();
				TexView = null;
			}
			if(TexSphView != null)
			{
				TexSphView.CloseHide.Enable = false;
				TexSphView.Close();
				TexSphView = null;
			}
			if(TexToonView != null)
			{
				TexToonView.CloseHide.Enable = false;
				TexToonView.Close();
				TexToonView = null;
			}
			if(m_nameEdit != null)
			{
				m_nameEdit.CloseHide.Enable = false;
				m_nameEdit.Close();
				m_nameEdit = null;
			}
			if(m_undoBufferView != null)
			{
				m_undoBufferView.CloseHide.Enable = false;
				m_undoBufferView.Close();
				m_undoBufferView = null;
			}
			if(m_tagEdit != null)
			{
				m_tagEdit.CloseHide.Enable = false;
				m_tagEdit.Close();
				m_tagEdit = null;
			}
			if(m_scKeyView != null)
			{
				m_scKeyView.CloseHide.Enable = false;
				m_scKeyView.Close();
				m_scKeyView = null;
			}
			if(m_infoView != null)
			{
				m_infoView.CloseHide.Enable = false;
				m_infoView.Close();
				m_infoView = null;
			}
		}

		/// <summary>
		/// 下手にいじるとビューポートが狂うので要注意…
		/// </summary>
		/// <param name="forced"></param>
		private void UpdateView(bool forced = false)
		{
			// forced draws even while the view is hidden. Otherwise a hidden view only registers
			// an update through RegisterViewUpdate.
			if(PmxView.Visible | forced)
			{
				PmxView.PmxDraw.UpdateModel();
			}
			else
			{
				RegisterViewUpdate();
			}
		}
		private void UpdateView_Vertex(bool forced = false)
		{
			if(PmxView.Visible | forced)
			{
				// The group variants apply the same visibility and forced rule, but pass
				// UpdatedEventArgs with a single group flag set.
				PmxView.PmxDraw.UpdateModel_Group(new PmxViewForm.PMXDraw.UpdatedEventArgs { Vertex = true });
			}
			else
			{
				RegisterViewUpdate();
			}
		}
		private void UpdateView_Bone(bool forced = false)
		{
			if(PmxView.Visible | forced)
			{
				PmxView.PmxDraw.UpdateModel_Group(new PmxViewForm.PMXDraw.UpdatedEventArgs { Bone = true });
			}
			else
			{
				RegisterViewUpdate();
			}
		}		
		private void UpdateView_Body(bool forced = false)
		{
			if(PmxView.Visible | forced)
			{
				PmxView.PmxDraw.UpdateModel_Group(new PmxViewForm.PMXDraw.UpdatedEventArgs { Body = true });
			}
			else
			{
				RegisterViewUpdate();
			}
		}
		private void UpdateView_Joint(bool forced = false)
		{
			if(PmxView.Visible | forced)
			{
				PmxView.PmxDraw.UpdateModel_Group(new PmxViewForm.PMXDraw.UpdatedEventArgs { Joint = true });
			}
			else
			{
				RegisterViewUpdate();
			}
		}
		private void UpdateView_Anchor(bool forced = false)
		{
			if(PmxView.Visible | forced)
			{
				PmxView.PmxDraw.UpdateModel_Group(new PmxViewForm.PMXDraw.UpdatedEventArgs { Anchor = true });
			}
			else
			{
				RegisterViewUpdate();
			}
		}
		private void UpdateView_SoftBody(bool forced = false)
		{
			if(PmxView.Visible | forced)
			{
				// The soft body variant sets the Body group flag, the same flag UpdateView_Body
				// sets.
				PmxView.PmxDraw.UpdateModel_Group(new PmxViewForm.PMXDraw.UpdatedEventArgs { Body = true });
			}
			else
			{
				RegisterViewUpdate();
			}
		}
		/// <summary>
		/// Both this method and the hidden branch of updateMaterial end in PmxView.RegisterUpdate.
		/// </summary>
		private void RegisterViewUpdate()
		{
			// アップデートが必要であることを知らせる
			PmxView.RegisterUpdate();
		}
	}
}
