/*
 * Connects the context-menu items and list-editor buttons of the material, bone, IK-link, rigid
 * body and joint panels to click handlers. Most handlers come from the factory methods at the
 * bottom. Each factory returns a closure over a list box and callbacks that reads the selection at
 * click time, returns early when nothing is selected, and passes the indices to an editing method.
 * Every handler shown swallows its exceptions. Up/down moves send a single selection to a pairwise
 * swap, and send multiple selections or top/bottom moves to a range swap.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using SlimDX.Direct3D9;
using System.Linq;
using PmxLib;

namespace PmxEditor
{
	partial class PmxForm
	{
		/// <summary>
		/// Material joining uses the generic selected-indices wrapper CMenuRemoveProc, so
		/// JoinMaterials simply receives all selected indices. The up/down handler instances are
		/// shared between the context menu and the ledMaterial buttons.
		/// </summary>
		void SetCMenuEvent_Material()
		{
			//材質
			CMenuItem_MaterialConnect.Click //複数
				+= CMenuRemoveProc(lstMaterial, JoinMaterials);
			//材質上下
			EventHandler eHandler;
			eHandler = CMenuSwapRangeProc(lstMaterial, SwapMaterial, SwapRangeMaterial, true, false);
			CMenuItem_Material_Up.Click += eHandler;
			ledMaterial.Event_Up += eHandler;
			// The top and bottom variants pass edge=true, so even a single selected material goes
			// through SwapRangeMaterial rather than a neighbour swap.
			ledMaterial.Event_Top += CMenuSwapRangeProc(lstMaterial, SwapMaterial, SwapRangeMaterial, true, true); //上
			eHandler = CMenuSwapRangeProc(lstMaterial, SwapMaterial, SwapRangeMaterial, false, false);
			CMenuItem_Material_Down.Click += eHandler;
			ledMaterial.Event_Down += eHandler;
			ledMaterial.Event_Bottom += CMenuSwapRangeProc(lstMaterial, SwapMaterial, SwapRangeMaterial, false, true); //下
			//材質削除
			eHandler = (sender, e) =>
			{
				try
				{
					int count = lstMaterial.SelectedIndices.Count;
					if (count <= 0)
						return;
					if (DlgProc.AskYN("選択材質を削除してもよろしいですか？" + Environment.NewLine + "※関連した頂点／面／モーフなども削除されます."))
					{
						// The selection is copied into a plain array, so RemoveMaterials gets a
						// fixed index set rather than the list box's live selection collection.
						int[] ary = new int[count];
						lstMaterial.SelectedIndices.CopyTo(ary, 0);
						RemoveMaterials(ary);
					}
				}
				catch (Exception /*ex*/) { }
			};
			CMenuItem_Material_Remove.Click += eHandler;
			ledMaterial.Event_Delete += eHandler;
			// The add button is disabled, so materials cannot be created from this list.
			ledMaterial.btnAdd.Enabled = false;
			CMenuItem_Material_SelectAll.Click += CMenuSelectAllProc(lstMaterial);
			CMenuItem_Material_IndexCopy.Click += CMenuItemIndexCopyProc(lstMaterial, PmxIndexKind.Material);
			// Builds the three duplicate handlers. The morph flag takes precedence over the vertex
			// flag when choosing the confirmation text.
			Func<bool, bool, EventHandler> copyProc = (vertex, morph) =>
			{
				return (sender, e) =>
				{
					try
					{
						var indices = GetSelectedIndices(lstMaterial, true);
						if (indices.Length == 0) return;

						string msg = "選択材質をパーツ複製しますか？";
						if (morph)
							msg += Environment.NewLine + "※関連した頂点／面／モーフも複製されます.";
						else if (vertex)
							msg += Environment.NewLine + "※関連した頂点／面も複製されます.";
						else
							msg += Environment.NewLine + "※関連した面も複製されます.";
						if (DlgProc.AskYN(msg))
						{
							// The item count is recorded before duplicating so the new items can
							// be selected afterwards. For example, with 5 materials and 2
							// duplicated, the list grows to 7 and Range(5, 2) selects indices 5
							// and 6.
							int cnt = lstMaterial.Items.Count;
							DuplicateMaterialParts(indices, vertex, morph);
							var rangeAry = Enumerable.Range(cnt, lstMaterial.Items.Count - cnt).ToArray();
							SetSelectedIndices(lstMaterial, rangeAry);
						}
					}
					catch (Exception /*ex*/) { }
				};
			};
			CMenuItem_Material_Duplicate_Face.Click += copyProc(false, false);
			CMenuItem_Material_Duplicate_VertexFace.Click += copyProc(true, false);
			CMenuItem_Material_Duplicate_Parts.Click += copyProc(true, true);
			CMenuItem_Material_SelectView.Click += (sender, e) =>
			{
				try
				{
					if (m_pmx.MaterialList.Count <= 0)
						return;
					var indices = GetSelectedIndices(lstMaterial, true);
					if (indices.Length == 0) return;

					// The selector list is refreshed first, so SetShowState works on current
					// entries. Only the selected materials' vertices are then shown.
					PmxView.SelectView.UpdateList();
					PmxView.SelectView.SetShowState(PmxViewForm.PmxViewSelector.VertexShowType.Material, indices, true);
				}
				catch (Exception /*ex*/) { }
			};
			CMenuItem_Material_NameEdit.Click += CMenuNameEdit(PmxViewForm.NameEditView.ObjectType.Material);
			//ボーンパネル―ビュー表示
			CMenuItem_Bone_SelectView.Click += (sender, e) =>
			{
				try
				{
					if (m_pmx.BoneList.Count <= 0)
						return;
					var indices = GetSelectedIndices(lstBone, true);
					if (indices.Length == 0) return;

					PmxView.SelectView.UpdateList();
					// All bones are hidden first and then only the selected ones are made visible.
					// The selector check boxes are synced, its page is switched only when it is
					// open, and the view is redrawn last.
					PmxView.PmxDraw.Option_Bone.ClearVisible(false);
					for (int i = 0; i < indices.Length; i++)
					{
						PmxView.PmxDraw.Option_Bone.SetBoneVisible(indices[i], true);
					}
					PmxView.SelectView.UpdateBoneChecked();
					if (PmxView.SelectView.Visible)
						PmxView.SelectView.CurrentPage = PmxViewForm.PmxViewSelector.PageType.Bone;
					PmxView.PmxDraw.UpdateDraw();
				}
				catch (Exception /*ex*/) { }
			};
			//剛体パネル―ビュー表示
			CMenuItem_Body_SelectView.Click += (sender, e) =>
			{
				try
				{
					if (m_pmx.BodyList.Count <= 0)
						return;
					var indices = GetSelectedIndices(lstBody, true);
					if (indices.Length == 0) return;

					PmxView.SelectView.UpdateList();
					// The same hide-all, show-selected, sync, redraw sequence as for bones,
					// applied to rigid bodies.
					PmxView.PmxDraw.Option_Body.ClearVisible(false);
					for (int i = 0; i < indices.Length; i++)
					{
						PmxView.PmxDraw.Option_Body.SetBodyVisible(indices[i], true);
					}
					PmxView.SelectView.UpdateBodyChecked();
					if (PmxView.SelectView.Visible)
						PmxView.SelectView.CurrentPage = PmxViewForm.PmxViewSelector.PageType.Body;
					PmxView.PmxDraw.UpdateDraw();
				}
				catch (Exception /*ex*/) { }
			};
			//ジョイントパネル―ビュー表示
			CMenuItem_Joint_SelectView.Click += (sender, e) =>
			{
				try
				{
					if (m_pmx.JointList.Count <= 0)
						return;
					var indices = GetSelectedIndices(lstJoint, true);
					if (indices.Length == 0) return;

					PmxView.SelectView.UpdateList();
					// The same sequence again, applied to joints.
					PmxView.PmxDraw.Option_Joint.ClearVisible(false);
					for (int i = 0; i < indices.Length; i++)
					{
						PmxView.PmxDraw.Option_Joint.SetJointVisible(indices[i], true);
					}
					PmxView.SelectView.UpdateJointChecked();
					if (PmxView.SelectView.Visible)
						PmxView.SelectView.CurrentPage = PmxViewForm.PmxViewSelector.PageType.Joint;
					PmxView.PmxDraw.UpdateDraw();
				}
				catch (Exception /*ex*/) { }
			};
		}

		/// <summary>
		/// Wires bone insertion, cloning, linking, removal, reordering, index copy, PMD-kind setup,
		/// weight colour editing and name editing.
		/// </summary>
		void SetCMenuEvent_Bone()
		{
			//ボーン上下
			EventHandler eHandler;
			//ボーン追加(末尾)
			eHandler = (sender, e) =>
				{
					try
					{
						PmxLib.PmxBone bone = new PmxLib.PmxBone();
						bone.Name = CE.GetNewBoneName(m_pmx.BoneList);
						// Inserting at BoneList.Count appends the new bone after all existing
						// bones.
						InsertBone(bone, m_pmx.BoneList.Count); //末尾に追加
					}
					catch (Exception /*ex*/) { }
				};
			CMenuItem_BoneAddTail.Click += eHandler;
			ledBone.Event_Add += eHandler;
			//ボーン追加
			CMenuItem_BoneAdd.Click += (sender, e) =>
			{
				try
				{
					// With no selection the bone is appended. Otherwise it takes the selected
					// index and the selected bone moves down one place.
					int index = lstBone.SelectedIndex;
					if (index < 0)
						index = m_pmx.BoneList.Count;

					PmxLib.PmxBone bone = new PmxLib.PmxBone();
					bone.Name = CE.GetNewBoneName(m_pmx.BoneList);
					InsertBone(bone, index);
				}
				catch (Exception /*ex*/) { }
			};

			//ボーン複製追加
			CMenuItem_BoneAddCopy.Click += (sender, e) =>
			{
				try
				{
					int index = lstBone.SelectedIndex;
					if (index < 0)
						return;
					// The clone is placed directly after its source. CopyBone2 below appends it at
					// the end instead.
					InsertBone(m_pmx.BoneList[index].Clone(), index + 1);
				}
				catch (Exception /*ex*/) { }
			};
			CMenuItem_BoneAddCopy2.Click += (sender, e) =>
			{
				try
				{
					int index = lstBone.SelectedIndex;
					if (index < 0)
						return;
					InsertBone(m_pmx.BoneList[index].Clone(), m_pmx.BoneList.Count);
				}
				catch (Exception /*ex*/) { }
			};

			//連結ボーン追加
			CMenuItem_BoneAddLink.Click += (sender, e) =>
			{
				try
				{
					int index = lstBone.SelectedIndex;
					if (index < 0)
						return;
					// Creates a child of the selected bone. The clone gets a "+" prefix and is
					// parented to the source. For example, with source 10, the new bone lands at
					// 11 and, if the source uses an index tail, the source's To_Bone is set to 11,
					// so the chain runs source to new bone.
					PmxLib.PmxBone newBone = m_pmx.BoneList[index].Clone();
					newBone.Name = "+" + newBone.Name;
					newBone.Parent = index;
					if (newBone.GetFlag(PmxLib.PmxBone.BoneFlags.ToBoneIndex))
						newBone.To_Bone = m_pmx.BoneList[index].To_Bone + 1; //次ボーン
					InsertBone(newBone, index + 1);

					if (m_pmx.BoneList[index].GetFlag(PmxLib.PmxBone.BoneFlags.ToBoneIndex))
						m_pmx.BoneList[index].To_Bone = index + 1; //次ボーン
				}
				catch (Exception /*ex*/) { }
			};

			//ボーン削除
			eHandler = CMenuRemoveProc(lstBone, ix =>
			{
				// RemoveBones receives every selected index, with both of its flags set to true.
				RemoveBones(ix, true, true);
			});
			CMenuItem_BoneRemove.Click += eHandler;
			ledBone.Event_Delete += eHandler;
			// Bone reordering follows the same single/range split as materials. The top/bottom
			// buttons always use SwapRangeBone.
			eHandler = CMenuSwapRangeProc(lstBone, SwapBone, SwapRangeBone, true, false);
			CMenuItem_BoneUp.Click += eHandler;
			ledBone.Event_Up += eHandler;
			ledBone.Event_Top += CMenuSwapRangeProc(lstBone, SwapBone, SwapRangeBone, true, true); //上
			eHandler = CMenuSwapRangeProc(lstBone, SwapBone, SwapRangeBone, false, false);
			CMenuItem_BoneDown.Click += eHandler;
			ledBone.Event_Down += eHandler;
			ledBone.Event_Bottom += CMenuSwapRangeProc(lstBone, SwapBone, SwapRangeBone, false, true); //下

			//ボーン番号コピー
			CMenuItem_Bone_IndexCopy.Click += CMenuItemIndexCopyProc(lstBone, PmxIndexKind.Bone);
			//ボーン種類からボーン回転設定追加
			CMenuItem_Bone_SetFromPmdKind.Click += (sender, e) =>
			{
				try
				{
					int[] indices = GetSelectedIndices(lstBone, true);
					if (indices.Length == 0) return;
					using (PmdBoneKindForm dlg = new PmdBoneKindForm())
					{
						// The dialog is preset with the PMD kind closest to the first selected
						// bone and opened at the cursor. An Unknown result is ignored, and the
						// chosen kind is applied to all selected bones.
						if (m_pmx.BoneList.InRange(indices[0]))
						{
							var kind = PmxConvert.GetNearPmdBoneKind(m_pmx.BoneList[indices[0]]);
							dlg.SetBoneKind(kind);
						}

						dlg.StartPosition = FormStartPosition.Manual;
						dlg.SetDesktopLocation(Cursor.Position.X, Cursor.Position.Y);
						if (dlg.ShowDialog(this) == DialogResult.OK)
						{
							var kind = dlg.GetBoneKind();
							if (kind != PMD_Bone.KindType.Unknown)
								SetFromPmdBoneKind(indices, kind);
						}
					}
				}
				catch (Exception /*ex*/) { }
			};
			//ボーン全選択
			CMenuItem_Bone_SelectAll.Click += CMenuSelectAllProc(lstBone);
			//ウェイトボーン:ボーン表示色編集
			CMenuItem_Bone_WeightBoneCol.Click += (sender, e) =>
			{
				try
				{
					int[] indices = GetSelectedIndices(lstBone, true);
					if (indices.Length == 0) return;

					// Only the first selected bone's colour is edited. If the manager holds fewer
					// colours than that index requires (for example, ColorCount 5 and index 5), it
					// is rebuilt from the model first.
					int index = indices[0];
					var colMgr = BoneColorManagerS.Class;
					if (colMgr.ColorCount <= index)
						colMgr.UpdateColor(Pmx, true);

					Color inCol = colMgr.GetBoneColor(index);
					Color outCol = Color.Black;
					// The colour is stored and the view refreshed only when the dialog is
					// confirmed.
					if (ShowColorDialog(inCol, ref outCol))
					{
						BoneColorManagerS.Class.SetBoneColor(index, outCol);
						UpdateView(false);
					}
				}
				catch (Exception /*ex*/) { }
			};
			//ボーン名編集
			CMenuItem_Bone_NameEdit.Click += CMenuNameEdit(PmxViewForm.NameEditView.ObjectType.Bone);
		}

		void SetCMenuEvent_IKLink()
		{
			//IKリンク追加(番号から)
			CMenuItem_IKLink_AddFromIndex.Click += (sender, e) =>
			{
				try
				{
					// This proceeds only when the index clipboard currently holds bone indices.
					// Those copied indices are added as IK links of the single selected bone.
					if (PmxIndexCopy.IsCopy(PmxIndexKind.Bone, true))
					{
						int index = lstBone.SelectedIndex;
						if (!m_pmx.BoneList.InRange(index))
							return;
						AddIKLinkFromIndex(index, PmxIndexCopy.GetIndices());
					}
				}
				catch (Exception /*ex*/) { }
			};

			//IKリンク削除
			CMenuItem_IKLink_Remove.Click += CMenuRemoveProc(lstBone, lstIKLink, RemoveIKLinks);

			//IKリンク上下
			EventHandler eHandler;
			// IK links have only up/down moves with edge=false. A single selected link swaps with
			// its neighbour, and several go to SwapRangeIKLink.
			eHandler = CMenuSwapRangeProc(lstBone, lstIKLink, SwapIKLink, SwapRangeIKLink, true, false);
			CMenuItem_IKLink_Up.Click += eHandler;
			eHandler = CMenuSwapRangeProc(lstBone, lstIKLink, SwapIKLink, SwapRangeIKLink, false, false);
			CMenuItem_IKLink_Down.Click += eHandler;

			//IKリンク全選択
			CMenuItem_IKLink_SelectAll.Click += CMenuSelectAllProc(lstIKLink);
		}

		//------------------------------

		CancelEventHandler CMenuOpeningProc(dynamic list, Action pre, Action non, Action<int> uni, Action multi)
		{
			// Hands the list to ListSelected_ProcSelector along with the callbacks for
			// pre-processing and for no, single and multiple selection. The list is typed dynamic,
			// so the overload used is decided at run time.
			return (sender, e) =>
				{
					try
					{
						ListSelected_ProcSelector(list, pre, non, uni, multi);
					}
					catch (Exception /*ex*/) { }
				};
		}

		CancelEventHandler CMenuOpeningProc(dynamic list, ToolStripMenuItem up, ToolStripMenuItem down, ToolStripMenuItem remove, ToolStripMenuItem add)
		{
			// Enables or disables the up, down, remove and add items according to the list's
			// current selection when the menu opens.
			return (sender, e) =>
			{
				try
				{
					SetMenuEnableAtListSelected(list, up, down, remove, add);
				}
				catch (Exception /*ex*/) { }
			};
		}

		//複数選択用
		EventHandler CMenuRemoveProc(ListBox lstCtrl, Action<int[]> rvProc)
		{
			// Despite the name, this works for any action on a multi-selection, and it is also
			// used for material joining. The callback never runs with an empty index array.
			return (sender, e) =>
				{
					try
					{
						int[] indices = GetSelectedIndices(lstCtrl, true);
						if (indices.Length == 0)
							return;
						rvProc(indices);
					}
					catch (Exception /*ex*/) { }
				};
		}

		EventHandler CMenuRemoveProc(ListBox lstCtrl1, ListBox lstCtrl2, Action<int, int[]> rvProc)
		{
			return (sender, e) =>
			{
				try
				{
					int index1 = lstCtrl1.SelectedIndex;
					if (index1 < 0)
						return;
					// Both lists must have a selection. The first list supplies one parent index
					// and the second supplies the item indices.
					if (lstCtrl2.SelectedIndices.Count <= 0)
						return;
					int[] indices = GetSelectedIndices(lstCtrl2, true);
					if (indices.Length == 0)
						return;
					rvProc(index1, indices);
				}
				catch (Exception /*ex*/) { }
			};
		}

		//複数選択上下スワップ用
		EventHandler CMenuSwapRangeProc(ListBox lstCtrl, Action<int, int> swapProc, Action<int[], bool, bool> swapRangeProc, bool up, bool edge)
		{
			// For a single selection without edge, the item swaps with its neighbour: index 3
			// moving up calls swapProc(3, 2), and moving down calls swapProc(3, 4). Any other case
			// goes to swapRangeProc together with the direction and edge flags.
			return (sender, e) =>
			{
				try
				{
					int[] indices = GetSelectedIndices(lstCtrl, true);
					if (indices.Length == 0)
						return;

					if (indices.Length == 1 && !edge) //１個
					{
						if (up)
							swapProc(indices[0], indices[0] - 1);
						else
							swapProc(indices[0], indices[0] + 1);
					}
					else //複数
						swapRangeProc(indices, up, edge);
				}
				catch (Exception /*ex*/) { }
			};
		}

		/// <summary>
		/// This is the two-level form for lists such as IK links. The parent index from the first
		/// list is passed through unchanged, and only the second list's selection is moved.
		/// </summary>
		EventHandler CMenuSwapRangeProc(dynamic lstCtrl1, dynamic lstCtrl2, Action<int, int, int> swapProc, Action<int, int[], bool, bool> swapRangeProc, bool up, bool edge)
		{
			return (sender, e) =>
			{
				try
				{
					int index1 = lstCtrl1.SelectedIndex;
					if (index1 < 0)
						return;
					int[] indices2 = GetSelectedIndices(lstCtrl2, true);
					if (indices2.Length == 0)
						return;

					if (indices2.Length == 1 && !edge) //１個
					{
						if (up)
							swapProc(index1, indices2[0], indices2[0] - 1);
						else
							swapProc(index1, indices2[0], indices2[0] + 1);
					}
					else //複数
						swapRangeProc(index1, indices2, up, edge);
				}
				catch (Exception /*ex*/) { }
			};
		}

		EventHandler CMenuItemIndexCopyProc(ListBox lstCtrl, PmxIndexKind kind)
		{
			// Stores the list's selected indices under the given kind in the index clipboard.
			// Other handlers, such as IK-link add-from-index, read them back.
			return (sender, e) =>
			{
				try
				{
					PmxIndexCopy.Copy(kind, lstCtrl);
				}
				catch (Exception /*ex*/) { }
			};
		}

		EventHandler CMenuSelectAllProc(ListBox lstCtrl)
		{
			return (sender, e) =>
				{
					try
					{
						// BeginUpdate/EndUpdate wrap the loop so the list box is not repainted
						// once for each item as it is selected.
						int count = lstCtrl.Items.Count;
						lstCtrl.BeginUpdate();
						for (int i = 0; i < count; i++)
							lstCtrl.SetSelected(i, true);
						lstCtrl.EndUpdate();
					}
					catch (Exception /*ex*/) { }
				};
		}

		EventHandler CMenuSelectAllProc(System.Windows.Controls.ListBox lstCtrl)
		{
			return (sender, e) =>
			{
				try
				{
					// This overload is for a WPF list box, which selects all items with its own
					// SelectAll.
					lstCtrl.SelectAll();
				}
				catch (Exception /*ex*/) { }
			};
		}

		EventHandler CMenuNameEdit(PmxViewForm.NameEditView.ObjectType type)
		{
			return (sender, e) =>
			{
				try
				{
					// Switches the shared name-edit view to the given object type.
					NameEdit.SetObjectType(type, true);
				}
				catch (Exception /*ex*/) { }
			};
		}
	}
}
