/*
 * Turns mouse input on the 3D view into model edits: adding and dragging vertices, bones, rigid
 * bodies and joints, building faces from picked vertices, and linking bodies, bones and joints.
 * Mouse down picks or creates the target for the current m_extensionMode. Between presses, mouse
 * move highlights what lies under the cursor; during a drag it moves the target to
 * VCursorLocation. Mouse up finishes multi-step work such as a face or a joint between two bodies.
 * State shared across events lives in m_exPara: IsEditStart marks an open drag, EditIndex the
 * dragged item, NoMove blocks dragging of picked items, and VertexList, BoneList and BodyList hold
 * picks waiting for later clicks.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SlimDX;
using PmxLib;
using PmxEditor;

namespace PmxViewForm
{
	/// <summary>
	/// 編集機能付きPMX描画コントロール
	/// </summary>
	unsafe partial class PMXDrawEdit : PMXDraw
	{
		#region マウスイベント内部実装

		/// <summary>拡張編集用 Mouse Down</summary>
		void Event_ExtensionEdit_MouseDown(object sender, MouseEventArgs e)
		{
			// Each of the three handlers returns at once while EnableExtensionEdit is false, so
			// m_exPara and the model are left untouched.
			if (!EnableExtensionEdit) return;

			// 動作中の処理ではない 左クリック時の処理
			if (!m_exPara.IsEditStart && e.Button == MouseButtons.Left)
			{
				m_exPara.StartPos = e.Location;
				// NoMove is reset on every new press, so only the cases that pick an existing item
				// turn dragging off for this drag.
				m_exPara.NoMove = false;

				// FlagUpdate is never changed in this handler, so a press that edits nothing still
				// redraws.
				bool FlagUpdate = true;
				UpdatedEventArgs updated = new UpdatedEventArgs();
				LegacyUndoBuffer undoBuf = null;

				switch (m_extensionMode)
				{
					case ExtensionModeType.VertexFace:
						// 左クリック位置頂点を取得
						PointSelect_Vertex(e.Location, AppendObject.New);
						// The count reflects the hit test just made, so zero means empty space was
						// clicked and a new vertex is placed at the cursor.
						if (GetSelectedCount(SelectObjectType.Vertex) == 0) // 未選択状態なら
						{
							// 編集頂点追加
							m_exPara.UndoBuffer = m_undoManager.ConvertUndoBuffer(LegacyUndoType.VertexAdd, -1, true);
							ExtensionEdit_AddVertex();
							updated.Vertex = true;
						}
						else if (GetSelectedCount(SelectObjectType.Vertex) == 1) // 単独選択状態なら
						{
							// 編集頂点として登録して
							m_exPara.EditIndex = GetSelectedIndex(SelectObjectType.Vertex);
							// A null buffer tells mouse up that no vertex was created on this
							// press, so only a face, if one is completed, goes into undo.
							m_exPara.UndoBuffer = null;
							// The clicked vertex is only a face corner here, so mouse move must
							// not drag it.
							m_exPara.NoMove = true;
							// 条件発生して頂点の追加が出来たら 面の追加に変更 頂点を選んだ時点では UndoBuffer を null にしているので自動で追加される
						}
						break;

					case ExtensionModeType.Vertex:
						// No hit test is made on the press; the selection left by the hover test
						// in mouse move decides, so a vertex under the cursor blocks adding a new
						// one.
						if (GetSelectedCount(SelectObjectType.Vertex) == 0)
						{
							// 作業用頂点を設定する
							undoBuf = m_undoManager.ConvertUndoBuffer(LegacyUndoType.VertexAdd, -1, true);
							ExtensionEdit_AddVertex();
							updated.Vertex = true;
						}
						else
						{
							// -1 fails the range check in mouse move, so pressing on an existing
							// vertex drags nothing.
							m_exPara.EditIndex = -1;
						}
						break;

					case ExtensionModeType.Face:
						// 面追加
						// 左クリック位置頂点を取得
						PointSelect_Vertex(e.Location, AppendObject.New);
						// Only a single hit counts as a face corner; a click on empty space adds
						// nothing.
						if (GetSelectedCount(SelectObjectType.Vertex) == 1)
						{
							if (ExtensionEdit_AddFaceVertex(GetSelectedIndex(SelectObjectType.Vertex), out undoBuf))
							{
								updated.Face = true;
							}
						}
						// The hit test above replaced the selection with the clicked vertex, so
						// the pending corners are selected again to keep them visible.
						if (m_exPara.VertexList.Count > 0)
						{
							SetSelectedIndices(SelectObjectType.Vertex, m_exPara.VertexList.ToArray(), true);
						}
						break;

					case ExtensionModeType.BoneSeries:
						PointSelect_Bone(e.Location, AppendObject.New);
						// Taken in both branches because ExtensionEdit_AddBoneSeries below changes
						// bones whether or not a new bone was created.
						undoBuf = m_undoManager.ConvertUndoBuffer(LegacyUndoType.BoneAdd, -1, true);
						if (GetSelectedCount(SelectObjectType.Bone) == 0) // 未選択状態なら
						{
							// 編集ボーン追加
							ExtensionEdit_AddBone();
						}
						else if (GetSelectedCount(SelectObjectType.Bone) == 1) // 選択状態なら
						{
							// 編集ボーンとして登録して
							m_exPara.EditIndex = GetSelectedIndex(SelectObjectType.Bone);
							m_exPara.NoMove = true;
						}
						// ボーン追加
						ExtensionEdit_AddBoneSeries(m_exPara.EditIndex);
						updated.Bone = true;
						break;

					case ExtensionModeType.Bone:
						// As in Vertex mode, the hovered selection from mouse move decides between
						// adding a bone and doing nothing.
						if (GetSelectedCount(SelectObjectType.Bone) == 0)
						{
							// 編集ボーンたし
							undoBuf = m_undoManager.ConvertUndoBuffer(LegacyUndoType.BoneAdd, -1, true);
							ExtensionEdit_AddBone();
							updated.Bone = true;
						}
						else
						{
							m_exPara.EditIndex = -1;
						}
						break;

					case ExtensionModeType.BoneRelation:
						PointSelect_Bone(e.Location, AppendObject.New);
						// BoneRelation links the clicked existing bone into the series without
						// creating a bone.
						if (GetSelectedCount(SelectObjectType.Bone) == 1) // 選択状態なら
						{
							undoBuf = m_undoManager.ConvertUndoBuffer(LegacyUndoType.BoneAdd, -1, true);
							// ボーン追加
							ExtensionEdit_AddBoneSeries(GetSelectedIndex(SelectObjectType.Bone));
							updated.Bone = true;
						}
						break;

					case ExtensionModeType.BoneType:
						if (GetSelectedCount(SelectObjectType.Bone) == 1) // 選択状態なら
						{
							int bone = GetSelectedIndex(SelectObjectType.Bone);
							// The buffer covers the single bone index that
							// ExtensionEdit_SetBoneKind changes next.
							undoBuf = m_undoManager.ConvertUndoBuffer(LegacyUndoType.BoneError, bone, true);
							// 種類変更
							ExtensionEdit_SetBoneKind(bone);
							updated.Bone = true;
						}
						break;

					case ExtensionModeType.BodyJoint:
						// 物理剛体を繋げる
						m_exPara.UndoBuffer = null;
						PointSelect_Body(e.Location, AppendObject.New);
						if (GetSelectedCount(SelectObjectType.Body) <= 0)
						{
							m_exPara.UndoBuffer = m_undoManager.ConvertUndoBuffer(LegacyUndoType.BodyAdd, -1, true);
							ExtensionEdit_AddBody(true);
							updated.Body = true;
							// Both a new body and a picked one are appended to BodyList; mouse up
							// joins the last two entries with a joint.
							m_exPara.BodyList.Add(m_exPara.EditIndex);
						}
						else
						{
							int body = GetSelectedIndex(SelectObjectType.Body);
							if (body >= 0)
							{
								m_exPara.EditIndex = body;
								m_exPara.NoMove = true;
								m_exPara.BodyList.Add(m_exPara.EditIndex);
							}
							else
							{
								m_exPara.EditIndex = -1;
							}
						}
						// Only the last recorded body is re-selected, matching the hover display
						// in mouse move.
						if (m_exPara.BodyList.Count > 0)
						{
							SetSelectedIndex(SelectObjectType.Body, m_exPara.BodyList[m_exPara.BodyList.Count - 1], true);
						}
						break;

					case ExtensionModeType.Body:
						// 物理剛体編集
						if (GetSelectedCount(SelectObjectType.Body) == 0)
						{
							undoBuf = m_undoManager.ConvertUndoBuffer(LegacyUndoType.BodyAdd, -1, true);
							ExtensionEdit_AddBody(false);
							updated.Body = true;
						}
						else
						{
							m_exPara.EditIndex = -1;
						}
						break;

					// Two clicks: the first records a body in BodyList, the second writes the
					// clicked bone into that body's Bone and clears both the list and the
					// selection.
					case ExtensionModeType.BodyToBone:
						// 剛体を選択させる
						if (m_exPara.BodyList.Count <= 0)
						{
							// 剛体を選択しましょう
							PointSelect_Body(e.Location, AppendObject.New);
							if (GetSelectedCount(SelectObjectType.Body) == 1)
							{
								m_exPara.BodyList.Add(GetSelectedIndex(SelectObjectType.Body));
							}
						}
						else
						{
							// ボーンを選択しましょう
							PointSelect_Bone(e.Location, AppendObject.New);
							if (GetSelectedCount(SelectObjectType.Bone) == 1)
							{
								int body = m_exPara.BodyList[0];
								undoBuf = m_undoManager.ConvertUndoBuffer(LegacyUndoType.BodyError, body, true);
								m_pmx.BodyList[body].Bone = GetSelectedIndex(SelectObjectType.Bone);
								updated.Body = true;
								m_exPara.BodyList.Clear();
								ClearSelected();
							}
						}
						break;

					case ExtensionModeType.BodyMode:
						// 物理剛体のモードを変更する
						if (GetSelectedCount(SelectObjectType.Body) == 1)
						{
							int body = GetSelectedIndex(SelectObjectType.Body);
							undoBuf = m_undoManager.ConvertUndoBuffer(LegacyUndoType.BodyError, body, true);
							ExtensionEdit_SetBodyMode(body);
							updated.Body = true;
						}
						break;

					case ExtensionModeType.BodyKind:
						// 物理剛体の種類を変更する
						if (GetSelectedCount(SelectObjectType.Body) == 1)
						{
							int body = GetSelectedIndex(SelectObjectType.Body);
							undoBuf = m_undoManager.ConvertUndoBuffer(LegacyUndoType.BodyError, body, true);
							ExtensionEdit_SetBodyKind(body);
							updated.Body = true;
						}
						break;

					case ExtensionModeType.BodyGroup:
						// 物理剛体のグループを変更する
						if (GetSelectedCount(SelectObjectType.Body) == 1)
						{
							int body = GetSelectedIndex(SelectObjectType.Body);
							undoBuf = m_undoManager.ConvertUndoBuffer(LegacyUndoType.BodyError, body, true);
							ExtensionEdit_SetBodyGroup(body);
							updated.Body = true;
						}
						break;

					case ExtensionModeType.Joint:
						// ジョイント編集
						if (GetSelectedCount(SelectObjectType.Joint) == 0)
						{
							undoBuf = m_undoManager.ConvertUndoBuffer(LegacyUndoType.JointAdd, -1, true);
							ExtensionEdit_AddJoint();
							updated.Joint = true;
						}
						else
						{
							m_exPara.EditIndex = -1;
						}
						break;

					// Three clicks: a joint into EditIndex, then two bodies; picks 4 then 9 give
					// BodyA 4 and BodyB 9, after which all picks are cleared.
					case ExtensionModeType.JointToBody:
						// ジョイントに剛体を設定する
						if (m_exPara.EditIndex < 0)
						{
							PointSelect_Joint(e.Location, AppendObject.New);
							if (GetSelectedCount(SelectObjectType.Joint) == 1)
							{
								m_exPara.EditIndex = GetSelectedIndex(SelectObjectType.Joint);
							}
						}
						else
						{
							if (m_exPara.BodyList.Count < 2)
							{
								PointSelect_Body(e.Location, AppendObject.New);
								if (GetSelectedCount(SelectObjectType.Body) == 1)
								{
									m_exPara.BodyList.Add(GetSelectedIndex(SelectObjectType.Body));
									if (m_exPara.BodyList.Count >= 2)
									{
										// The buffer is taken once both bodies are known but
										// before BodyA and BodyB are written.
										undoBuf = m_undoManager.ConvertUndoBuffer(LegacyUndoType.JointError, m_exPara.EditIndex, true);
										m_pmx.JointList[m_exPara.EditIndex].BodyA = m_exPara.BodyList[0];
										m_pmx.JointList[m_exPara.EditIndex].BodyB = m_exPara.BodyList[1];
										updated.Joint = true;
										m_exPara.EditIndex = -1;
										m_exPara.BodyList.Clear();
										ClearSelected();
									}
								}
							}
						}
						break;
				}

				// Undo is pushed only when a flag was set; a press that changed nothing adds no
				// undo step.
				if (!updated.IsFalse)
				{
					// PMX更新がおこなわれたので Undo設定をしてやる
					if (undoBuf != null) m_undoManager.SetUndo(undoBuf);

					UpdateModel_Group(updated);

					// After the model refresh the pending vertices or bones are selected again so
					// they stay highlighted.
					switch (m_extensionMode)
					{
						case ExtensionModeType.Face:
							if (m_exPara.VertexList.Count > 0)
							{
								SetSelectedIndices(SelectObjectType.Vertex, m_exPara.VertexList.ToArray(), true);
							}
							break;

						case ExtensionModeType.BoneRelation:
							if (m_exPara.BoneList.Count > 0)
							{
								SetSelectedIndices(SelectObjectType.Bone, m_exPara.BoneList.ToArray(), true);
							}
							break;
					}
				}
				else
				{
					if (FlagUpdate) UpdateDraw();
				}

				// Set even when nothing was edited, so every left press is followed by drag
				// handling in mouse move and mouse up.
				m_exPara.IsEditStart = true;
			}
			else if (e.Button == MouseButtons.Right)
			{
				// A right press during a drag abandons the edit; otherwise only Alt plus right
				// press clears the pending picks of the modes listed.
				if (m_exPara.IsEditStart)
				{
					ClearExtensionEdit(m_extensionMode);
				}
				else
				{
					switch (m_extensionMode)
					{
						case ExtensionModeType.VertexFace:
						case ExtensionModeType.Face:
							// 編集作業用頂点を消す Altが押されていたらリセット
							if ((Control.ModifierKeys & Keys.Alt) == Keys.Alt)
							{
								ClearExtensionEdit(m_extensionMode);
							}
							break;

						case ExtensionModeType.BodyJoint:
						case ExtensionModeType.BodyToBone:
							if ((Control.ModifierKeys & Keys.Alt) == Keys.Alt)
							{
								ExtensionEdit_CancelBodyEdit();
							}
							break;

						case ExtensionModeType.JointToBody:
							// Altが押されていたら追加剛体解除
							if ((Control.ModifierKeys & Keys.Alt) == Keys.Alt)
							{
								ExtensionEdit_CancelBodyEdit();
							}
							break;
					}
				}


				// Any right press ends the drag state and redraws.
				m_exPara.IsEditStart = false;
				UpdateDraw();
			}
		}
		/// <summary>拡張編集用 Mouse Move</summary>
		void Event_ExtensionEdit_MouseMove(object sender, MouseEventArgs e)
		{
			if (!EnableExtensionEdit) return;

			// During a drag the item at EditIndex follows VCursorLocation; each case checks
			// EditIndex against its own list, so -1 or an out-of-range index moves nothing.
			if (m_exPara.IsEditStart)
			{
				// 動かそうとしている
				bool FlagUpdate = true;
				UpdatedEventArgs updated = new UpdatedEventArgs();

				switch (m_extensionMode)
				{
					case ExtensionModeType.VertexFace:
					case ExtensionModeType.Vertex:
						// NoMove keeps items that were picked rather than created at their place.
						if (0 <= m_exPara.EditIndex && m_exPara.EditIndex < m_pmx.VertexList.Count && !m_exPara.NoMove)
						{
							// 頂点移動
							m_pmx.VertexList[m_exPara.EditIndex].Position = VCursorLocation;
							updated.Vertex = true;
						}
						break;

					case ExtensionModeType.BoneSeries:
					case ExtensionModeType.Bone:
						if (0 <= m_exPara.EditIndex && m_exPara.EditIndex < m_pmx.BoneList.Count && !m_exPara.NoMove)
						{
							// ボーン移動
							m_pmx.BoneList[m_exPara.EditIndex].Position = VCursorLocation;
							updated.Bone = true;
						}
						break;

					case ExtensionModeType.BodyJoint:
					case ExtensionModeType.Body:
						if (0 <= m_exPara.EditIndex && m_exPara.EditIndex < m_pmx.BodyList.Count && !m_exPara.NoMove)
						{
							// 剛体移動
							m_pmx.BodyList[m_exPara.EditIndex].Position = VCursorLocation;
							updated.Body = true;
						}
						break;

					case ExtensionModeType.Joint:
						if (0 <= m_exPara.EditIndex && m_exPara.EditIndex < m_pmx.JointList.Count && !m_exPara.NoMove)
						{
							// ジョイント移動
							m_pmx.JointList[m_exPara.EditIndex].Position = VCursorLocation;
							updated.Joint = true;
						}
						break;
				}

				if (!updated.IsFalse)
				{
					UpdateModel_Group(updated);
				}
				else
				{
					// No item moved, so only the view is redrawn.
					if (FlagUpdate) UpdateDraw();
				}
			}
			else
			{
				// 対象頂点を表示するだけ
				switch (m_extensionMode)
				{
					case ExtensionModeType.VertexFace:
					case ExtensionModeType.Vertex:
					case ExtensionModeType.Face:
						// Hover display merges pending corners with the hovered vertex; pending
						// [4,12] with vertex 15 under the cursor selects [4,12,15].
						PointSelect_Vertex(e.Location, AppendObject.New);
						int count = GetSelectedCount(SelectObjectType.Vertex);
						if (m_exPara.VertexList.Count > 0)
						{
							List<int> list = new List<int>(m_exPara.VertexList);
							if (count > 0)
							{
								list.AddRange(GetSelectedIndices(SelectObjectType.Vertex, true));
							}
							SetSelectedIndices(SelectObjectType.Vertex, list.ToArray(), true);
						}
						break;

					case ExtensionModeType.BoneSeries:
					case ExtensionModeType.BoneRelation:
						PointSelect_Bone(e.Location, AppendObject.New);
						// A negative value is treated as no bone under the cursor by the test
						// below.
						ExtensionEdit_SelectedBone = GetSelectedIndex(SelectObjectType.Bone);
						if (m_exPara.BoneList.Count > 0)
						{
							List<int> list = new List<int>(m_exPara.BoneList);
							if (ExtensionEdit_SelectedBone >= 0)
							{
								list.Add(ExtensionEdit_SelectedBone);
							}
							SetSelectedIndices(SelectObjectType.Bone, list.ToArray(), true);
						}
						// Raised on every move in these modes, whether or not the hovered bone
						// changed.
						if (ExtensionEdit_SelectBoneChanged != null) ExtensionEdit_SelectBoneChanged(this, EventArgs.Empty);
						break;

					case ExtensionModeType.Bone:
					case ExtensionModeType.BoneType:
						PointSelect_Bone(e.Location, AppendObject.New);
						ExtensionEdit_SelectedBone = GetSelectedIndex(SelectObjectType.Bone);
						if (ExtensionEdit_SelectBoneChanged != null) ExtensionEdit_SelectBoneChanged(this, EventArgs.Empty);
						break;

					case ExtensionModeType.BodyJoint:
						PointSelect_Body(e.Location, AppendObject.New);
						if (m_exPara.BodyList.Count > 0)
						{
							int count2 = GetSelectedCount(SelectObjectType.Body);
							// Only the last body of BodyList is shown, since it is the one the
							// next body will be joined to.
							List<int> list = new List<int>(new int[] { m_exPara.BodyList[m_exPara.BodyList.Count - 1] });	//最後尾以外表示しない
							if (count2 > 0)
							{
								list.AddRange(GetSelectedIndices(SelectObjectType.Body, true));
							}
							SetSelectedIndices(SelectObjectType.Body, list.ToArray(), true);
						}
						break;

					case ExtensionModeType.Body:
					case ExtensionModeType.BodyMode:
					case ExtensionModeType.BodyKind:
					case ExtensionModeType.BodyGroup:
						PointSelect_Body(e.Location, AppendObject.New);
						break;

					case ExtensionModeType.BodyToBone:
						// Hover follows the same stage as the click: bodies until one is recorded,
						// then bones.
						if (m_exPara.BodyList.Count <= 0)
						{
							PointSelect_Body(e.Location, AppendObject.New);
						}
						else
						{
							PointSelect_Bone(e.Location, AppendObject.New);
						}
						break;

					case ExtensionModeType.Joint:
						PointSelect_Joint(e.Location, AppendObject.New);
						break;

					case ExtensionModeType.JointToBody:
						// Hover follows the click stage: joints until one is chosen, then bodies
						// together with those already picked.
						if (m_exPara.EditIndex < 0)
						{
							PointSelect_Joint(e.Location, AppendObject.New);
						}
						else
						{
							PointSelect_Body(e.Location, AppendObject.New);
							if (m_exPara.BodyList.Count > 0)
							{
								int count2 = GetSelectedCount(SelectObjectType.Body);
								List<int> list = new List<int>(m_exPara.BodyList);
								if (count2 > 0)
								{
									list.AddRange(GetSelectedIndices(SelectObjectType.Body, true));
								}
								SetSelectedIndices(SelectObjectType.Body, list.ToArray(), true);
							}
						}
						break;
				}
				// Hover handling always redraws, even when the selection is unchanged.
				UpdateDraw();
			}
		}
		/// <summary>拡張編集用 Mouse Up</summary>
		void Event_ExtensionEdit_MouseUp(object sender, MouseEventArgs e)
		{
			// Only a left release that ends a drag started by mouse down is handled.
			if (!EnableExtensionEdit) return;

			// 編集中でないなら 処理しない
			if (!m_exPara.IsEditStart) return;
			// 左クリックでないなら 処理しない
			if (e.Button != MouseButtons.Left) return;

			bool FlagUpdate = true;
			UpdatedEventArgs updated = new UpdatedEventArgs();
			LegacyUndoBuffer undoBuf = null;

			switch (m_extensionMode)
			{
				case ExtensionModeType.VertexFace:
					// EditIndex is the vertex created or picked on mouse down and becomes the next
					// face corner; when a face is made, a vertex add from this press is grouped
					// with it so one undo removes both.
					if (ExtensionEdit_AddFaceVertex(m_exPara.EditIndex, out undoBuf))
					{
						// 面が作成されたらモード解除でいい
						updated.Face = true;
						// UndoBuffer (Undo設定はあとではずす UndoBuffer は ExtensionEdit_AddFaceVertex内で
						if (m_exPara.UndoBuffer != null)
						{
							// 頂点追加と面の追加を１つにする
							undoBuf = m_undoManager.CreateGroupBuffer(new LegacyUndoBuffer[] { m_exPara.UndoBuffer, undoBuf, });
						}
					}
					else // 頂点が追加された
					{
						// No face yet: only a newly created vertex gives an undo step; a picked
						// vertex with no face changes nothing.
						if (m_exPara.UndoBuffer != null)
						{
							updated.Vertex = true;
							undoBuf = m_exPara.UndoBuffer;
						}
					}
					m_exPara.UndoBuffer = null;	//現頂点カウントは Undoに影響しないから　これで良い
					break;

				case ExtensionModeType.Face:
					// Face mode did its work on mouse down, so the redraw is skipped.
					FlagUpdate = false;
					break;

				case ExtensionModeType.BodyJoint:
					// bodyA and bodyB are positions in BodyList, not body indices; for BodyList
					// [3,7] they are 0 and 1, joining bodies 3 and 7.
					if (m_exPara.BodyList.Count >= 2)
					{
						int bodyA = m_exPara.BodyList.Count - 2;
						int bodyB = m_exPara.BodyList.Count - 1;

						// The joint-add buffer is taken before ExtensionEdit_AddJoint; when the
						// second body was created on this press its body-add buffer is grouped in
						// so one undo removes both.
						undoBuf = m_undoManager.ConvertUndoBuffer(LegacyUndoType.JointAdd, -1, true);
						if (m_exPara.UndoBuffer != null)
						{
							// 剛体追加と関節追加を１つにする
							undoBuf = m_undoManager.CreateGroupBuffer(new LegacyUndoBuffer[] { m_exPara.UndoBuffer, undoBuf, });
						}
						ExtensionEdit_AddJoint();
						// The new joint is read through EditIndex right after
						// ExtensionEdit_AddJoint.
						PmxJoint joint = m_pmx.JointList[m_exPara.EditIndex];
						joint.BodyA = m_exPara.BodyList[bodyA];
						joint.BodyB = m_exPara.BodyList[bodyB];
						// The joint sits midway between the two bodies: positions (0,0,0) and
						// (2,4,0) give (1,2,0).
						joint.Position = 0.5f * (m_pmx.BodyList[joint.BodyA].Position + m_pmx.BodyList[joint.BodyB].Position);
						updated.Joint = true;
						// BodyList is kept, so the next body clicked is joined to this one,
						// building a chain.
						m_exPara.EditIndex = -1;
					}
					else
					{
						// With fewer than two bodies only the body add, if one happened, is
						// pushed.
						if (m_exPara.UndoBuffer != null)
						{
							undoBuf = m_exPara.UndoBuffer;
						}
						updated.Body = true;	// 上記処理ではVertexやFace更新はしない
					}
					break;

				case ExtensionModeType.Body:
					// 処理なし
					break;

				case ExtensionModeType.BodyToBone:
					// 処理なし
					break;

				case ExtensionModeType.BodyMode:
					// 処理なし
					break;

				case ExtensionModeType.BodyKind:
					// 処理なし
					break;

				case ExtensionModeType.BodyGroup:
					// 処理なし
					break;

				case ExtensionModeType.Joint:
					// 処理なし
					break;

				case ExtensionModeType.JointToBody:
					// 処理なし
					break;
			}

			if (!updated.IsFalse)
			{
				// PMX更新がおこなわれたので Undo設定をしてやる
				if (undoBuf != null) m_undoManager.SetUndo(undoBuf);
				UpdateModel_Group(updated);

				switch (m_extensionMode)
				{
					case ExtensionModeType.VertexFace:
						if (m_exPara.VertexList.Count > 0)
						{
							SetSelectedIndices(SelectObjectType.Vertex, m_exPara.VertexList.ToArray(), true);
						}
						break;
				}
			}
			else
			{
				if (FlagUpdate) UpdateDraw();
			}

			// All six update-type flags are set after every finished left drag, whatever the mode
			// changed.
			SetUpdateTypeFlag(UpdateType.Vertex, true);
			SetUpdateTypeFlag(UpdateType.Face, true);
			SetUpdateTypeFlag(UpdateType.Matetial, true);
			SetUpdateTypeFlag(UpdateType.Bone, true);
			SetUpdateTypeFlag(UpdateType.Body, true);
			SetUpdateTypeFlag(UpdateType.Joint, true);

			// Ends the drag so the next left press starts a new edit.
			m_exPara.IsEditStart = false;
		}
		#endregion

		#region 拡張編集機能用内部処理
		/// <summary>
		/// 拡張編集で作成したVertexをPMXデータに挿入する
		/// </summary>
		void ExtensionEdit_AddVertex()
		{
			// Creates a vertex at the cursor and makes it the dragged item for the rest of the
			// drag.
			PmxVertex pv = new PmxVertex();
			pv.Position = VCursorLocation;
			pv.Normal = new Vector3(0, 1, 0);	// 法線は１にしないと "?" 表示される
			m_pmx.VertexList.Add(pv);
			// The new vertex is last in VertexList, so its index is Count - 1.
			m_exPara.EditIndex = m_pmx.VertexList.Count - 1;
			SetSelectedIndex(SelectObjectType.Vertex, m_exPara.EditIndex, true);
			// The transformed vertex data and Option_VertexEf are rebuilt after the add so they
			// include the new vertex.
			TransformedVertex.SetFromPmx(m_pmx, true);
			Option_VertexEf.SetPMX(m_pmx, TransformedVertex, false);
			AddMaskingVertex(new int[] { m_exPara.EditIndex });
		}
		/// <summary>
		/// 拡張編集で作成した面作成用頂点リストをクリアする
		/// </summary>
		void ExtensionEdit_ClearFaceVertex()
		{
			// Cleared before the notification, so listeners receive an empty array.
			m_exPara.VertexList.Clear();

			// 頂点変更通知
			if (ExtensionEdit_EditFaceVertexChanged != null) ExtensionEdit_EditFaceVertexChanged(this, new ExtensionEditEventArgs() { Indeices = m_exPara.VertexList.ToArray() });
		}
		/// <summary>
		/// 面作成のキャンセル
		/// </summary>
		public void ExtensionEdit_CancelCreateFace()
		{
			ExtensionEdit_ClearFaceVertex();
		}
		/// <summary>
		/// 拡張編集で作成した面作成用頂点リストに頂点を追加する
		/// </summary>
		/// <param name="vx">頂点番号</param>
		/// <param name="buf">新規面追加だった場合 これをUndo設定する</param>
		bool ExtensionEdit_AddFaceVertex(int vx, out LegacyUndoBuffer buf)
		{
			// Returns true only when a triangle was inserted; a repeated pick, fewer than three
			// corners or no usable material all return false.
			bool find = false;
			buf = null;

			//同じ位置の頂点が選ばれた場合は何もしない
			if (m_exPara.VertexList.Contains(vx))
			{
				// A repeated corner returns without adding or notifying.
				return find;
			}

			m_exPara.VertexList.Add(vx);	//追加
			// 頂点が３つたまったら面作成
			if (m_exPara.VertexList.Count >= 3)
			{
				// Without any material there is nowhere to put the face; the corners remain in the
				// list.
				if (m_pmx.MaterialList.Count <= 0)
				{
					return find;
				}

				// The index is clamped to the last material: a request for 5 with 3 materials uses
				// 2; a negative request stays negative and is rejected by the range test below.
				int material = Math.Min(ExtensionEdit_MaterialIndex, m_pmx.MaterialList.Count - 1);
				if (!CP.InRange(m_pmx.MaterialList, material))
				{
					return find;
				}

				// Exactly three corners are used, and the list is trimmed after each face so it
				// never grows past three here; the grouped undo buffer is built before normals and
				// faces change.
				int v1 = m_exPara.VertexList[0];
				int v2 = m_exPara.VertexList[1];
				int v3 = m_exPara.VertexList[2];

				//追加する材質に対して面を生成して登録する
				// Undoはここで追加しとく
				buf = m_undoManager.CreateGroupBuffer(new LegacyUndoBuffer[] {
						m_undoManager.ConvertUndoBuffer(LegacyUndoType.VertexAdd,-1,true),							// 頂点追加
						m_undoManager.ConvertUndoBuffer(LegacyUndoType.FaceAdd,-1,true),							// 面追加
						m_undoManager.ConvertUndoBuffer(LegacyUndoType.MaterialEdit,material,true),}				// 材質変更
					);

				//法線を調整　
				Vector3 fn = CMath.GetFaceNormal(ref m_pmx.VertexList[v1].Position, ref m_pmx.VertexList[v2].Position, ref m_pmx.VertexList[v3].Position);
				// All three corners get the same face normal, replacing their previous normals, so
				// a shared vertex keeps the normal of its latest face.
				m_pmx.VertexList[v1].Normal = fn;
				m_pmx.VertexList[v2].Normal = fn;
				m_pmx.VertexList[v3].Normal = fn;

				int s; int e;
				// The triangle goes at offset s + e in FaceList, and the material's FaceCount
				// rises by 3 to cover the three inserted indices.
				CE.GetFaceRange_Material(m_pmx.MaterialList, material, out s, out e);
				s += e;	// 開始位置調整
				m_pmx.FaceList.Insert(s + 0, v1);
				m_pmx.FaceList.Insert(s + 1, v2);
				m_pmx.FaceList.Insert(s + 2, v3);
				m_pmx.MaterialList[material].FaceCount += 3;
				// 終了
				if (ExtensionEdit_RunCreateFace) m_exPara.VertexList.RemoveAt(1);	// [2]を[1]に転送 [0]と[1]を選択させる
				else m_exPara.VertexList.Clear();													//  全部解除

				// With ExtensionEdit_RunCreateFace set, corners [4,9,12] become [4,12], so a next
				// pick of 15 makes face 4,12,15, a fan around the first corner; otherwise the list
				// empties and the next face starts fresh.
				find = true;
			}

			// 頂点変更通知
			if (ExtensionEdit_EditFaceVertexChanged != null) ExtensionEdit_EditFaceVertexChanged(this, new ExtensionEditEventArgs() { Indeices = m_exPara.VertexList.ToArray() });

			return find;
		}
		/// <summary>
		/// 拡張編集で作成したボーンシリーズ用のリストをクリアして
		/// </summary>
		public void ExtensionEdit_SetBoneSeries()
		{
			// Unlike ExtensionEdit_CancelBoneSeries, no Parent or To_Bone is restored, so the
			// links made by the series are kept.
			m_exPara.BoneList.Clear();

			// ボーンリスト変更通知
			if (ExtensionEdit_EditBoneSeriesChanged != null) ExtensionEdit_EditBoneSeriesChanged(this, new ExtensionEditEventArgs() { Indeices = m_exPara.BoneList.ToArray() });
		}
		/// <summary>
		/// 拡張編集で作成したボーンシリーズの追加をキャンセルして
		/// </summary>
		public void ExtensionEdit_CancelBoneSeries()
		{
			// 親情報を戻しておく
			if (m_exPara.BoneList.Count > 0)
			{
				// Each bone in the series gets its Parent and To_Bone back from BoneBackup;
				// indices outside BoneBackup are skipped.
				for (int i = 0; i < m_exPara.BoneList.Count; i++)
				{
					int bone = m_exPara.BoneList[i];
					if (0 <= bone && bone < m_exPara.BoneBackup.Length)
					{
						m_pmx.BoneList[bone].Parent = m_exPara.BoneBackup[bone].Parent;
						m_pmx.BoneList[bone].To_Bone = m_exPara.BoneBackup[bone].To_Bone;
					}
				}
			}

			m_exPara.BoneList.Clear();

			// ボーンリスト変更通知
			if (ExtensionEdit_EditBoneSeriesChanged != null) ExtensionEdit_EditBoneSeriesChanged(this, new ExtensionEditEventArgs() { Indeices = m_exPara.BoneList.ToArray() });
		}
		/// <summary>
		/// 拡張編集のボーンシリーズリストの末尾を除外する
		/// </summary>
		public void ExtensionEdit_BoneSeries_RemoveTail()
		{
			// An empty list does nothing and raises no event.
			if (m_exPara.BoneList.Count > 0)
			{
				int bone = m_exPara.BoneList[m_exPara.BoneList.Count - 1];
				if (0 <= bone && bone < m_exPara.BoneBackup.Length)
				{
					m_pmx.BoneList[bone].Parent = m_exPara.BoneBackup[bone].Parent;
					m_pmx.BoneList[bone].To_Bone = m_exPara.BoneBackup[bone].To_Bone;
				}
				// The bone before the tail gets only its To_Bone restored; its Parent stays as the
				// series left it.
				if (m_exPara.BoneList.Count >= 2)
				{
					int before = m_exPara.BoneList[m_exPara.BoneList.Count - 2];
					if (0 <= before && before < m_exPara.BoneBackup.Length)
					{
						m_pmx.BoneList[before].To_Bone = m_exPara.BoneBackup[before].To_Bone;
					}
				}
				m_exPara.BoneList.RemoveAt(m_exPara.BoneList.Count - 1);

				// ボーンリスト変更通知
				if (ExtensionEdit_EditBoneSeriesChanged != null) ExtensionEdit_EditBoneSeriesChanged(this, new ExtensionEditEventArgs() { Indeices = m_exPara.BoneList.ToArray() });
			}
		}
		/// <summary>
		/// 拡張編集で作成したボーンをPMXデータに挿入する
		/// </summary>
		void ExtensionEdit_AddBone()
		{
			// New bone placed at the cursor, without a parent, with a name from CE.GetNewBoneName
			// and settings from ExtensionEdit_BoneType.
			PmxBone bone = new PmxBone();
			bone.Name = CE.GetNewBoneName(m_pmx.BoneList);
			bone.Position = VCursorLocation;
			bone.Parent = -1;
			PmxConvert.SetPmxBoneFromKind(bone, (PmxEditor.PMD_Bone.KindType)ExtensionEdit_BoneType, 0, 0, false);
			m_pmx.BoneList.Add(bone);
			// 終了
			m_exPara.EditIndex = m_pmx.BoneList.Count - 1;
			// Its index becomes EditIndex and it is selected, so mouse move drags the new bone.
			SetSelectedIndex(SelectObjectType.Bone, m_exPara.EditIndex, true);
		}
		#endregion
	}
}
