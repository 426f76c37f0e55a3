/*
 * Wires the form's change events. Toggle checkboxes re-run a page's setter for the selected list
 * item, and index text boxes show the referenced element's name in a label. Tab switches refill
 * the body, joint and soft-body combo boxes from the current model, list and combo boxes get
 * owner-drawn color icons, and the node page builds candidate morph and bone lists for adding to a
 * node. The handlers read m_pmx through lambdas at event time, so they see whichever model is
 * loaded then, and most of them swallow exceptions and return. Each SetEvent_ method subscribes
 * with +=, so calling one twice would run every handler twice per event.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CommonLib;
using CommonLib.Control;
using PmxLib;
using PEPlugin.SDX;

namespace PmxEditor
{
	#region Pmxフォーム
	/// <summary>
	/// Pmxフォーム
	/// </summary>
	internal partial class PmxForm : Form, PEPlugin.Pmx.IPXPmxConnector, PEPlugin.Pmd.IPEPmdConnector, PEPlugin.Form.IPEFormConnector
	{
		#region SetEvent - 変更イベント

		#region SetEvent - JECtrl
		/// <summary>
		/// JECtrlの変更タイミングを強制するイベントをセット
		/// </summary>
		void SetEvent_JECtrl()
		{
			// Model info has no list selection, so its toggle calls the setter directly instead of
			// going through SetCtrlEvent_ListPage.
			jeModelInfo.JP.CheckedChanged += delegate { SetCtrl_ModelInfo(); };
			// Each list page re-runs its setter for the item selected in its list box; the list is
			// passed as a lambda, so the list read is the one current when the toggle fires, not
			// when this wiring ran.
			jeMaterialName.JP.CheckedChanged += SetCtrlEvent_ListPage(lstMaterial,
				() => m_pmx.MaterialList, SetCtrl_Material);
			jeBoneName.JP.CheckedChanged += SetCtrlEvent_ListPage(lstBone,
				() => m_pmx.BoneList, SetCtrl_Bone);
			jeMorphName.JP.CheckedChanged += SetCtrlEvent_ListPage(lstMorph,
				() => m_pmx.MorphList, SetCtrl_Morph);
			jeNodeName.JP.CheckedChanged += SetCtrlEvent_ListPage(lstNode,
				() => m_pmx.NodeList, SetCtrl_Node);
			jeBodyName.JP.CheckedChanged += SetCtrlEvent_ListPage(lstBody,
				() => m_pmx.BodyList, SetCtrl_Body);
			jeJointName.JP.CheckedChanged += SetCtrlEvent_ListPage(lstJoint,
				() => m_pmx.JointList, SetCtrl_Joint);
			jeSoftBodyName.JP.CheckedChanged += SetCtrlEvent_ListPage(lstSoftBody,
				() => m_pmx.SoftBodyList, SetCtrl_SoftBody);
		}

		/// <summary>
		/// Builds a handler that reads the list box's selected index and, if it falls inside the
		/// model list, calls proc with that item and its index; a null list, no selection (-1) or
		/// an index past the end does nothing, and exceptions are swallowed.
		/// </summary>
		EventHandler SetCtrlEvent_ListPage<T>(ListBox lstCtrl, Func<List<T>> listProc, Action<T, int> proc)
		{
			return (sender, e) =>
			{
				try
				{
					List<T> list = listProc();
					if (list == null) return;
					int ix = lstCtrl.SelectedIndex;
					if (list.InRange(ix))
					{
						proc(list[ix], ix);
					}
				}
				catch (Exception)
				{
					return;
				}
			};
		}

		/// <summary>
		/// Same logic for a WPF list box, whose SelectedIndex is read the same way.
		/// </summary>
		EventHandler SetCtrlEvent_ListPage<T>(System.Windows.Controls.ListBox lstCtrl, Func<List<T>> listProc, Action<T, int> proc)
		{
			return (sender, e) =>
			{
				try
				{
					List<T> list = listProc();
					if (list == null) return;
					int ix = lstCtrl.SelectedIndex;
					if (list.InRange(ix))
					{
						proc(list[ix], ix);
					}
				}
				catch (Exception)
				{
					return;
				}
			};
		}
		#endregion

		#region SetEvent - テキスト・ラベル名
		/// <summary>
		/// インデックスに対応する名前ラベル表示テキストボックスのテキスト変更イベントをセット
		/// </summary>
		void SetEvent_TextLabelName()
		{
			//ボーン - 親・変形影響元・付与親
			txtBone_Parent.TextChanged += TextLabelNameChanged<PmxBone>(txtBone_Parent, lblBone_Parent,
				() => m_pmx.BoneList, (ix) => m_pmx.BoneList[ix].Name);
			txtBone_ToBone.TextChanged += TextLabelNameChanged<PmxBone>(txtBone_ToBone, lblBone_ToBone,
				() => m_pmx.BoneList, (ix) => m_pmx.BoneList[ix].Name);
			txtBone_AppendParent.TextChanged += TextLabelNameChanged<PmxBone>(txtBone_AppendParent, lblBone_AppendParentName,
				() => m_pmx.BoneList, (ix) => m_pmx.BoneList[ix].Name);
			txtIK_Target.TextChanged += TextLabelNameChanged<PmxBone>(txtIK_Target, lblIK_Target,
				() => m_pmx.BoneList, (ix) => m_pmx.BoneList[ix].Name);

			//モーフ - 各種
			txtMorph_Index.TextChanged += (sender, e) =>
			{
				try
				{
					// "-" stays shown unless a morph and one of its offset rows are selected and
					// the text parses to an index valid for that morph's target list.
					string str = "-";
					int ix = lstMorph.SelectedIndex;
					if (m_pmx.MorphList.InRange(ix))
					{
						PmxMorph morph = m_pmx.MorphList[ix];
						int ixOff = lstMorphOffset.SelectedIndex;
						int n;
						if (morph.OffsetList.InRange(ixOff))
						{
							if (int.TryParse(txtMorph_Index.Text, out n))
							{
								// The index's meaning depends on the morph kind: group and flip
								// offsets point at morphs, bone offsets at bones, impulse offsets
								// at rigid bodies, material offsets at materials, and other kinds
								// leave "-". Example: for a bone morph, text "3" with at least
								// four bones shows bone 3's name.
								if (morph.IsGroup || morph.IsFlip)
								{
									if (m_pmx.MorphList.InRange(n))
										str = m_pmx.MorphList[n].Name;
								}
								else if (morph.IsBone)
								{
									if (m_pmx.BoneList.InRange(n))
										str = m_pmx.BoneList[n].Name;
								}
								else if (morph.IsImpulse)
								{
									if (m_pmx.BodyList.InRange(n))
										str = m_pmx.BodyList[n].Name;
								}
								else if (morph.IsMaterial)
								{
									// -1 lies outside the material list, so it is labeled 全材質
									// instead of being looked up.
									if (n == -1)
										str = "全材質";
									else if (m_pmx.MaterialList.InRange(n))
										str = m_pmx.MaterialList[n].Name;
								}
							}
						}
					}
					lblMorph_Index.Text = str;
				}
				catch (Exception)
				{
				}
			};
		}

		/// <summary>
		/// Builds a handler that parses the text box as an index into the list and shows nameProc's
		/// result in the label. It shows "-" when the list is null, the text is not an integer or
		/// the index is out of range. Example: "2" over five bones shows bone 2's name, while "" or
		/// "9" shows "-".
		/// </summary>
		EventHandler TextLabelNameChanged<T>(TextBox txtCtrl, Label lblCtrl, Func<List<T>> listProc, Func<int, string> nameProc)
		{
			return (sender, e) =>
			{
				try
				{
					var list = listProc();
					int n;
					string str = "-";
					if (list != null && int.TryParse(txtCtrl.Text, out n) && list.InRange(n))
						str = nameProc(n);
					lblCtrl.Text = str;
				}
				catch (Exception)
				{
				}
			};
		}
		#endregion
		
		#region SetEvent - タブコントロール
		/// <summary>
		/// タブコントロールの変更イベントをセット
		/// </summary>
		void SetEvent_TabCtrl()
		{
			tabPmxData.SelectedIndexChanged += (sender, e) =>
			{
				try
				{
					// Raised while the combo items are rebuilt and lowered in the finally block,
					// so it is cleared even if a rebuild throws.
					m_initFlag = true;
					// The tab's SelectedIndex is cast straight to TabPage, so the enum order must
					// match the tab order.
					TabPage tabKind = (TabPage)tabPmxData.SelectedIndex;
					switch (tabKind)
					{
						case TabPage.Node:
							UpdateCtrl_cmbNodeMorph();
							UpdateCtrl_cmbNodeBone();
							break;
						case TabPage.Body:
							{
								// The selection is read before Items.Clear resets it, so it can be
								// restored after the refill.
								int ix = cmbBody_Bone.SelectedIndex;
								var items = new string[m_pmx.BoneList.Count];
								for (int i = 0; i < m_pmx.BoneList.Count; i++)
									items[i] = i.ToString() + " : " + m_pmx.BoneList[i].Name;
								cmbBody_Bone.Items.Clear();
								// The NullBoneName entry sits at index 0 and shifts every bone
								// down by one: bone 0 is combo item 1, and combo index 0 means no
								// bone.
								cmbBody_Bone.Items.Add(PmxBody.NullBoneName);
								cmbBody_Bone.Items.AddRange(items);
								cmbBody_Bone.AdjustDropWidth();
								// Setting SelectedIndex beyond the new item count throws, so a
								// selection that no longer exists falls back to -1, no selection.
								// Example: index 8 after the list shrank to 5 items.
								try { cmbBody_Bone.SelectedIndex = ix; }
								catch { cmbBody_Bone.SelectedIndex = -1; }
							}
							break;
						case TabPage.Joint:
							{
								// Both body combos get the same string array, each after a leading
								// NullBoneName entry, so combo index = body index + 1.
								int ixA = cmbJoint_BodyA.SelectedIndex;
								int ixB = cmbJoint_BodyB.SelectedIndex;
								var bodies = new string[m_pmx.BodyList.Count];
								{
									for (int i = 0; i < m_pmx.BodyList.Count; i++)
										bodies[i] = i.ToString() + " : " + m_pmx.BodyList[i].Name;
								}
								cmbJoint_BodyA.Items.Clear();
								cmbJoint_BodyA.Items.Add(PmxBody.NullBoneName);
								cmbJoint_BodyA.Items.AddRange(bodies);
								cmbJoint_BodyA.AdjustDropWidth();
								cmbJoint_BodyB.Items.Clear();
								cmbJoint_BodyB.Items.Add(PmxBody.NullBoneName);
								cmbJoint_BodyB.Items.AddRange(bodies);
								cmbJoint_BodyB.AdjustDropWidth();
								try { cmbJoint_BodyA.SelectedIndex = ixA; }
								catch { cmbJoint_BodyA.SelectedIndex = -1; }
								try { cmbJoint_BodyB.SelectedIndex = ixB; }
								catch { cmbJoint_BodyB.SelectedIndex = -1; }

								// The joint's bone combo has no null entry, so here combo index
								// equals bone index.
								int ix = cmbJoint_Bone.SelectedIndex;
								bodies = new string[m_pmx.BoneList.Count];
								for (int i = 0; i < m_pmx.BoneList.Count; i++)
									bodies[i] = i.ToString() + " : " + m_pmx.BoneList[i].Name;
								cmbJoint_Bone.Items.Clear();
								cmbJoint_Bone.Items.AddRange(bodies);
								cmbJoint_Bone.AdjustDropWidth();
								try { cmbJoint_Bone.SelectedIndex = ix; }
								catch { cmbJoint_Bone.SelectedIndex = -1; }
							}
							break;
						case TabPage.SoftBody:
							{
								// Materials get the same leading NullBoneName entry, so material i
								// is combo item i + 1; the anchor-body combo below uses the same
								// layout.
								int ixM = cmbSoftBody_Material.SelectedIndex;
								var materials = new string[m_pmx.MaterialList.Count];
								{
									for (int i = 0; i < m_pmx.MaterialList.Count; i++)
										materials[i] = i.ToString() + " : " + m_pmx.MaterialList[i].Name;
								}
								cmbSoftBody_Material.Items.Clear();
								cmbSoftBody_Material.Items.Add(PmxBody.NullBoneName);
								cmbSoftBody_Material.Items.AddRange(materials);
								cmbSoftBody_Material.AdjustDropWidth();
								try { cmbSoftBody_Material.SelectedIndex = ixM; }
								catch { cmbSoftBody_Material.SelectedIndex = -1; }

								ixM = cmbSoftBody_AnchorBody.SelectedIndex;
								materials = new string[m_pmx.BodyList.Count];
								for (int i = 0; i < m_pmx.BodyList.Count; i++)
									materials[i] = i.ToString() + " : " + m_pmx.BodyList[i].Name;
								cmbSoftBody_AnchorBody.Items.Clear();
								cmbSoftBody_AnchorBody.Items.Add(PmxBody.NullBoneName);
								cmbSoftBody_AnchorBody.Items.AddRange(materials);
								cmbSoftBody_AnchorBody.AdjustDropWidth();
								try { cmbSoftBody_AnchorBody.SelectedIndex = ixM; }
								catch { cmbSoftBody_AnchorBody.SelectedIndex = -1; }
							}
							break;
						default:
							break;
					}
				}
				catch (Exception)
				{
					return;
				}
				finally
				{
					m_initFlag = false;
				}
			};
		}
		#endregion

		#region SetEvent - OwnerDraw
		/// <summary>
		/// Switches list and combo boxes to fixed-height owner drawing and supplies, per row index,
		/// the color or color pair drawn as that row's icon; rows outside the model list get white.
		/// </summary>
		void SetEvent_OwnerDraw()
		{
			//リストの色アイコン表示 - マテリアル
			lstMaterial.DrawItem += OwnerDrawProc(
				(ix) =>
				{
					if (!m_pmx.MaterialList.InRange(ix))
						return Color.White;

					PmxMaterial m = m_pmx.MaterialList[ix];
					var baseCol = m.Diffuse;
					var ambCol = new V3(m.Ambient).ToV4();
					// The icon color is the average of diffuse and the ambient color widened to
					// four components. Example: diffuse red 1.0 and ambient red 0.2 give 0.6.
					var color = (0.5f * (baseCol + ambCol)).ToColor4();

					return color.ToColorSafe();
				});
			// DrawItem fires only in an owner-draw mode, so this assignment is what activates the
			// handler above.
			lstMaterial.DrawMode = DrawMode.OwnerDrawFixed;

			//リストの色アイコン表示 - ボーン
			lstBone.DrawItem += OwnerDrawProc(
				(ix) =>
				{
					if (!m_pmx.BoneList.InRange(ix))
						return Color.White;

					PmxBone b = m_pmx.BoneList[ix];
					// With m_boneColorIcon set, colors come from BoneColorManagerS, which is
					// filled on first use when it holds no colors and the model has bones;
					// otherwise the color is chosen by the bone's nearest PMD bone kind.
					if (m_boneColorIcon)
					{
						if (BoneColorManagerS.Class.ColorCount <= 0 && Pmx.BoneList.Count > 0)
							BoneColorManagerS.Class.UpdateColor(Pmx, true);
						return BoneColorManagerS.Class.GetBoneColor(ix);
					}
					else
						return ListItemColor_Bone.GetColor((int)b.GetNearPmdBoneKind());
				});
			lstBone.DrawMode = DrawMode.OwnerDrawFixed;

			//リストの色アイコン表示 - モーフ
			lstMorph.DrawItem += OwnerDrawProc(
				(ix) =>
				{
					// Morph rows carry two colors, one for the offset kind and one for the panel.
					if (!m_pmx.MorphList.InRange(ix))
						return new[] { Color.White, Color.White };

					PmxMorph m = m_pmx.MorphList[ix];

					return new[] 
					{
						ListItemColor_MorphKind.GetColor((int)m.Kind),
						ListItemColor_MorphPanel.GetColor(m.Panel),
					};
				});
			lstMorph.DrawMode = DrawMode.OwnerDrawFixed;

			//コンボボックスの色アイコン表示 - モーフパネル
			cmbMorph_Panel.DrawItem += OwnerDrawProc_cmbCtrl(
				(ix) =>
				{
					// Combo item 0 stands for panel 1, matching the SelectedIndex + 1 mapping used
					// by the node morph filter.
					return ListItemColor_MorphPanel.GetColor(ix + 1);
				});
			cmbMorph_Panel.DrawMode = DrawMode.OwnerDrawFixed;

			//リストの色アイコン表示 - ノード
			lstNodeElement.DrawItem += OwnerDrawProc(
				(ix) =>
				{
					// Element rows are colored from the node selected in lstNode: bone elements
					// get one kind color, morph elements a kind and panel pair, and anything else
					// a single white.
					Color[] cols = new[] { Color.White };

					int ixN = lstNode.SelectedIndex;
					if (ixN < 0)
						return cols;
					if (!m_pmx.NodeList.InRange(ixN))
						return cols;

					PmxNode n = m_pmx.NodeList[ixN];
					if (n.ElementList.InRange(ix))
					{
						PmxNode.NodeElement e = n.ElementList[ix];
						if (e.ElementType == PmxNode.ElementType.Bone)
						{
							if (m_pmx.BoneList.InRange(e.Index))
							{
								var kind = (int)m_pmx.BoneList[e.Index].GetNearPmdBoneKind();
								cols = new[] { ListItemColor_Bone.GetColor(kind) };
							}
						}
						else if (e.ElementType == PmxNode.ElementType.Morph)
						{
							if (m_pmx.MorphList.InRange(e.Index))
							{
								PmxMorph m = m_pmx.MorphList[e.Index];

								cols = new[] 
								{
									ListItemColor_MorphKind.GetColor((int)m.Kind),
									ListItemColor_MorphPanel.GetColor(m.Panel),
								};
							}
						}
					}

					return cols;
				});
			lstNodeElement.DrawMode = DrawMode.OwnerDrawFixed;

			//リストの色アイコン表示 - 剛体
			lstBody.DrawItem += OwnerDrawProc(
				(ix) =>
				{
					if (!m_pmx.BodyList.InRange(ix))
						return new[] { Color.White, Color.White };

					PmxBody b = m_pmx.BodyList[ix];
					return new[] 
					{
						ListItemColor_BodyMode.GetColor((int)b.Mode),
						ListItemColor_BodyGroup.GetColor(b.Group),
					};
				});
			lstBody.DrawMode = DrawMode.OwnerDrawFixed;

			//リストの色アイコン表示 - ジョイント
			lstJoint.DrawItem += OwnerDrawProc(
				(ix) =>
				{
					// Joint rows use one color per joint kind; the mode combo below indexes the
					// same palette directly by combo index.
					return m_pmx.JointList.InRange(ix) ? ListItemColor_JointKind.GetColor((int)m_pmx.JointList[ix].Kind) : Color.White;
				});
			lstJoint.DrawMode = DrawMode.OwnerDrawFixed;

			//コンボボックスの色アイコン表示 - ジョイントモード
			cmbJoint_Mode.DrawItem += OwnerDrawProc_cmbCtrl(
				(ix) =>
				{
					return ListItemColor_JointKind.GetColor(ix);
				});
			cmbJoint_Mode.DrawMode = DrawMode.OwnerDrawFixed;
		}

		/// <summary>
		/// Single-color draw handler for list boxes: skips the -1 index and indexes beyond the
		/// items, then passes the item text, event args and color to ListDrawItem.ColBox.
		/// </summary>
		DrawItemEventHandler OwnerDrawProc(Func<int, Color> colProc)
		{
			return (sender, e) =>
				{
					try
					{
						if (e.Index < 0)
							return;

						ListBox lst = sender as ListBox;

						if (!lst.Items.InRange_Count(e.Index))
							return;

						ListDrawItem.ColBox(lst.Items[e.Index].ToString(), e, colProc(e.Index));
					}
					catch (Exception)
					{
						return;
					}
				};
		}

		/// <summary>
		/// Same as the single-color list version, for combo boxes.
		/// </summary>
		DrawItemEventHandler OwnerDrawProc_cmbCtrl(Func<int, Color> colProc)
		{
			return (sender, e) =>
			{
				try
				{
					if (e.Index < 0)
						return;

					ComboBox lst = sender as ComboBox;

					if (!lst.Items.InRange_Count(e.Index))
						return;

					ListDrawItem.ColBox(lst.Items[e.Index].ToString(), e, colProc(e.Index));
				}
				catch (Exception)
				{
					return;
				}
			};
		}

		/// <summary>
		/// Two-color variant: a length-2 array draws both colors, length 1 draws one, and any other
		/// length draws nothing for that row.
		/// </summary>
		DrawItemEventHandler OwnerDrawProc(Func<int, Color[]> colProc)
		{
			return (sender, e) =>
			{
				try
				{
					if (e.Index < 0)
						return;

					ListBox lst = sender as ListBox;

					if (!lst.Items.InRange_Count(e.Index))
						return;

					string str = lst.Items[e.Index].ToString();
					Color[] cols = colProc(e.Index);
					if (cols.Length == 2)
					{
						ListDrawItem.ColBox(str, e, cols[0], cols[1]);
					}
					else if (cols.Length == 1)
					{
						ListDrawItem.ColBox(str, e, cols[0]);
					}
				}
				catch (Exception)
				{
					return;
				}
			};
		}
		#endregion

		#region SetEvent - ノード要素
		/// <summary>
		/// Wires the node page: filter controls rebuild the morph or bone candidate combos, and the
		/// add buttons append the chosen candidate, or all candidates with Ctrl held, to the node
		/// selected in lstNode.
		/// </summary>
		void SetEvent_NodeElementCtrl()
		{
			//モーフ追加部分
			EventHandler morphChanged = (sender, e) =>
				{
					try
					{
						UpdateCtrl_cmbNodeMorph();
					}
					catch (Exception)
					{
						return;
					}
				};
			chkNodeMorph_Kind.CheckedChanged += morphChanged;
			chkNodeMorph_Panel.CheckedChanged += morphChanged;
			cmbNodeMorph_Kind.SelectedIndexChanged += morphChanged;
			cmbNodeMorph_Panel.SelectedIndexChanged += morphChanged;

			//ボーン追加部分
			EventHandler boneChanged = (sender, e) =>
				{
					try
					{
						UpdateCtrl_cmbNodeBone();
					}
					catch (Exception)
					{
						return;
					}
				};
			chkNodeBone_Invisible.CheckedChanged += boneChanged;
			chkNodeBone_Disable.CheckedChanged += boneChanged;

			btnNode_AddMorph.Click += (sender, e) =>
			{
				try
				{
					//ノードリスト選択
					int ixN = lstNode.SelectedIndex;
					if (!m_pmx.NodeList.InRange(ixN))
						return;

					//モーフリスト選択
					int ixM = cmbNode_Morph.SelectedIndex;
					// MaskedNodeMorphList lines up one to one with cmbNode_Morph items and holds
					// the model's morph indices, so the combo index is checked against it.
					if (!MaskedNodeMorphList.InRange(ixM))
						return;

					//Ctrlキーを押していると全ての候補を一気に追加する
					if ((ModifierKeys & Keys.Control) == Keys.Control)
					{
						if (!DlgProc.AskYN("全ての候補を追加しますか？", "確認"))
							return;
						// After confirmation, every current candidate is passed, not just the
						// selected one.
						AddNodeElements(ixN, MaskedNodeMorphList.ToArray(), PmxNode.ElementType.Morph);
					}
					else
					{
						AddNodeElements(ixN, new[] { MaskedNodeMorphList[ixM] }, PmxNode.ElementType.Morph);
					}

					// Candidates are rebuilt and the old combo index is restored. If the added
					// morph drops out of the list, that index now points at the next candidate:
					// with candidates [2, 5, 9] and 5 added, index 1 lands on 9.
					UpdateCtrl_cmbNodeMorph();
					try { cmbNode_Morph.SelectedIndex = ixM; }
					catch { cmbNode_Morph.SelectedIndex = -1; }
				}
				catch (Exception)
				{
					return;
				}
			};

			btnNode_AddBone.Click += (sender, e) =>
			{
				try
				{
					//ノードリスト選択
					int ixN = lstNode.SelectedIndex;
					if (!m_pmx.NodeList.InRange(ixN))
						return;
					// Bones are not added when the selected node is m_pmx.ExpNode; the morph
					// button has no such check.
					if (m_pmx.NodeList[ixN] == m_pmx.ExpNode)
					{
						return;
					}

					//ボーンリスト選択
					int ixB = cmbNode_Bone.SelectedIndex;
					if (!MaskedNodeBoneList.InRange(ixB))
						return;

					//Ctrlキーを押していると全ての候補を一気に追加する
					if ((ModifierKeys & Keys.Control) == Keys.Control)
					{
						if (!DlgProc.AskYN("全ての候補を追加しますか？", "確認"))
							return;
						AddNodeElements(ixN, MaskedNodeBoneList.ToArray(), PmxNode.ElementType.Bone);
					}
					else
					{
						AddNodeElements(ixN, new[] { MaskedNodeBoneList[ixB] }, PmxNode.ElementType.Bone);
					}

					UpdateCtrl_cmbNodeBone();
					try { cmbNode_Bone.SelectedIndex = ixB; }
					catch { cmbNode_Bone.SelectedIndex = -1; }
				}
				catch (Exception)
				{
					return;
				}
			};
		}

		/// <summary>
		/// Rebuilds cmbNode_Morph and MaskedNodeMorphList together from morphs whose indices are
		/// not keys of CEnum.EnumTable_MorphIndices. The optional kind and panel filters narrow the
		/// list, then the previous selection is restored, or cleared if it is out of range.
		/// </summary>
		void UpdateCtrl_cmbNodeMorph()
		{
			try
			{
				//候補リストの作成
				MaskedNodeMorphList.Clear();

				//現在値保存
				int ixS = cmbNode_Morph.SelectedIndex;
				cmbNode_Morph.Items.Clear();

				//ノードフレーム未登録のものの列挙
				var dic = CEnum.EnumTable_MorphIndices(m_pmx);

				//フラグ取得
				bool filterKind = chkNodeMorph_Kind.Checked;
				PmxMorph.OffsetKind kind = PmxMorph.OffsetKind.Vertex;
				if (filterKind)
				{
					// A checked filter with nothing chosen in its combo is treated as off. The
					// kind combo index is cast to OffsetKind, so the combo's items must follow the
					// enum order.
					if (cmbNodeMorph_Kind.SelectedIndex < 0)
						filterKind = false;
					else
						kind = (PmxMorph.OffsetKind)cmbNodeMorph_Kind.SelectedIndex;
				}
				bool filterPanel = chkNodeMorph_Panel.Checked;
				int panel = 0;
				// Panel combo item k means panel k + 1, so item 0 filters for panel 1.
				if (filterPanel)
				{
					if (cmbNodeMorph_Panel.SelectedIndex < 0)
						filterPanel = false;
					else
						panel = cmbNodeMorph_Panel.SelectedIndex + 1;
				}			

				for (int i = 0; i < m_pmx.MorphList.Count; i++)
				{
					if (!dic.ContainsKey(i))
					{
						//インデックスに対応したモーフの取得
						var mph = m_pmx.MorphList[i];

						//フィルタ
						if (filterKind && mph.Kind != kind)
							continue;
						if (filterPanel && mph.Panel != panel)
							continue;

						//追加
						MaskedNodeMorphList.Add(i);
						// The combo item and the mask entry are appended together, keeping combo
						// index k mapped to morph index MaskedNodeMorphList[k].
						cmbNode_Morph.Items.Add(i.ToString() + " : " + mph.Name);
						dic.Add(i, 0);
					}
				}
				cmbNode_Morph.AdjustDropWidth();

				//選択値を復元
				try { cmbNode_Morph.SelectedIndex = ixS; }
				catch { cmbNode_Morph.SelectedIndex = -1; }
			}
			catch (Exception)
			{
				return;
			}
		}

		/// <summary>
		/// Builds the bone candidates the same way, with the visibility and enabled flags as
		/// filters instead of kind and panel.
		/// </summary>
		void UpdateCtrl_cmbNodeBone()
		{
			try
			{
				//候補リストの作成
				MaskedNodeBoneList.Clear();

				//現在値保存
				int ixS = cmbNode_Bone.SelectedIndex;
				cmbNode_Bone.Items.Clear();

				//ノードフレーム未登録のものの列挙
				var dic = CEnum.EnumTable_BoneIndices(m_pmx);
				
				//フラグ取得
				bool filterV = chkNodeBone_Invisible.Checked;
				// These checkboxes widen the list. When unchecked, bones lacking the Visible or
				// Enabled flag are left out; when checked, they are kept. Example: an invisible
				// but enabled bone appears only while chkNodeBone_Invisible is checked.
				bool filterE = chkNodeBone_Disable.Checked;

				for (int i = 0; i < m_pmx.BoneList.Count; i++)
				{
					if (!dic.ContainsKey(i))
					{
						//インデックスに対応したボーンの取得
						var pb = m_pmx.BoneList[i];

						//フィルタ
						//見えないボーン、使われないボーンは無視
						if (!pb.GetFlag(PmxBone.BoneFlags.Visible) && !filterV)
							continue;
						if (!pb.GetFlag(PmxBone.BoneFlags.Enabled) && !filterE)
							continue;

						//追加
						MaskedNodeBoneList.Add(i);
						cmbNode_Bone.Items.Add(i.ToString() + " : " + pb.Name);
						dic.Add(i, 0);
					}
				}
				cmbNode_Bone.AdjustDropWidth();

				//選択値を復元
				try { cmbNode_Bone.SelectedIndex = ixS; }
				catch { cmbNode_Bone.SelectedIndex = -1; }
			}
			catch (Exception)
			{
				return;
			}
		}
		#endregion
		#endregion
	}
	#endregion
}
