/*
 * Edits the model with an on-screen handle dragged by the mouse, and also adds or changes bones,
 * rigid bodies and joints. A mouse press on a selected handle part saves the handle position, the
 * cross point, the offset between them and the device matrices. It also opens a sequence and an
 * undo buffer, then passes control to HandleEditDragManager. Each drag event turns the cursor into
 * a world point at the pressed point's depth and picks a move, rotate, scale or UbMove routine by
 * HandleMode and the selected part. Mouse up ends the drag and commits undo only if the mouse
 * moved.
 */
using PmxLib;
using SlimDX;
using SlimDX.Direct3D9;
using System;
using System.Linq;
using System.Windows.Forms;

namespace PmxViewForm
{
	/// <summary>
	/// Pmx描画クラス(編集系メンバ含む)
	/// </summary>
	partial class PMXDrawEdit : PMXDraw
	{
		#region 操作モードメンバ
		#region 拡張編集操作メソッド
		/// <summary>
		/// 指定ボーンをモーショングループで編集
		/// </summary>
		private void ExtensionEdit_SetBoneKind(int bx)
		{
			// The value in ExtensionEdit_BoneType is cast to PMD_Bone.KindType and applied to the
			// bone at bx. The bone then becomes the edit index and the selection, the same pattern
			// the body setters below follow.
			PmxEditor.PmxConvert.SetPmxBoneFromKind(Pmx.BoneList[bx], (PmxEditor.PMD_Bone.KindType)ExtensionEdit_BoneType, 0, 0, false);
			m_exPara.EditIndex = bx;
			SetSelectedIndex(SelectObjectType.Bone, m_exPara.EditIndex, true);
		}

		/// <summary>
		/// ボーン(足や腕など系統ボーン群)追加
		/// </summary>
		private void ExtensionEdit_AddBoneSeries(int bx)
		{
			// 初期データがなければバックアップを生成
			if (m_exPara.BoneList.Count <= 0)
			{
				// An empty BoneList marks the start of a new series, so every current bone is
				// copied once, before any tail or parent links are rewritten.
				int bxall = Pmx.BoneList.Count;
				m_exPara.BoneBackup = new PmxBone[bxall];
				for (int i = 0; i < bxall; i++)
					m_exPara.BoneBackup[i] = new PmxBone(Pmx.BoneList[i], false);
			}

			// 新規ボーンを追加
			m_exPara.BoneList.Add(bx);
			// 2個以上追加したらテールで繋げる
			if (m_exPara.BoneList.Count >= 2)
			{
				// The whole chain is relinked on every add, not just the newest pair. For the list
				// [5, 8, 12], bone 5 tails to 8, bone 8 tails to 12, 8's parent becomes 5 and 12's
				// parent becomes 8. The first bone's parent is never touched.
				for (int i = 1; i < m_exPara.BoneList.Count; i++)
				{
					int p = m_exPara.BoneList[i - 1];
					int c = m_exPara.BoneList[i];
					// The ToBone flag is set so that the tail is read from To_Bone as a bone
					// index.
					Pmx.BoneList[p].SetFlag(PmxBone.BoneFlags.ToBone, true);
					Pmx.BoneList[p].To_Bone = c;
					Pmx.BoneList[c].Parent = p;
				}
			}
			// Listeners get a new array of the series indices, so later adds do not change the
			// array they received.
			if (ExtensionEdit_EditBoneSeriesChanged != null)
				ExtensionEdit_EditBoneSeriesChanged(this,
					new ExtensionEditEventArgs { Indeices = m_exPara.BoneList.ToArray() });
		}

		/// <summary>
		/// 剛体を追加
		/// </summary>
		private void ExtensionEdit_AddBody(bool dynamic)
		{
			PmxBody body = new PmxBody();
			body.Name = PmxEditor.CE.GetNewBodyName(Pmx.BodyList);
			// -1 leaves the new body attached to no bone. It is placed at the virtual cursor with
			// the size, shape, mode and group chosen in the ExtensionEdit settings.
			body.Bone = -1; // ボーン解除
			body.Position = VCursorLocation;
			body.BoxSize = ExtensionEdit_BodySize;
			body.Mode = (PmxBody.ModeType)ExtensionEdit_BodyMode;
			// The dynamic flag only upgrades Static to Dynamic; any other mode chosen in
			// ExtensionEdit_BodyMode is kept as it is.
			if (dynamic && body.Mode == PmxBody.ModeType.Static)
				body.Mode = PmxBody.ModeType.Dynamic;
			body.BoxType = (PmxBody.BoxKind)ExtensionEdit_BodyKind;
			body.Group = ExtensionEdit_BodyGroup;
			Pmx.BodyList.Add(body);

			// The body was appended, so its index is Count - 1.
			m_exPara.EditIndex = Pmx.BodyList.Count - 1;
			SetSelectedIndex(SelectObjectType.Body, m_exPara.EditIndex, true);
		}

		/// <summary>
		/// 剛体の動作モードを変更
		/// </summary>
		private void ExtensionEdit_SetBodyMode(int bx)
		{
			// Only the mode is overwritten; position, size and other fields are left as they are.
			Pmx.BodyList[bx].Mode = (PmxBody.ModeType)ExtensionEdit_BodyMode;
			m_exPara.EditIndex = bx;
			SetSelectedIndex(SelectObjectType.Body, m_exPara.EditIndex, true);
		}

		/// <summary>
		/// 剛体の形状を変更
		/// </summary>
		private void ExtensionEdit_SetBodyKind(int bx)
		{
			Pmx.BodyList[bx].BoxType = (PmxBody.BoxKind)ExtensionEdit_BodyKind;
			m_exPara.EditIndex = bx;
			SetSelectedIndex(SelectObjectType.Body, m_exPara.EditIndex, true);
		}

		/// <summary>
		/// 剛体のグループを変更
		/// </summary>
		private void ExtensionEdit_SetBodyGroup(int bx)
		{
			Pmx.BodyList[bx].Group = ExtensionEdit_BodyGroup;
			m_exPara.EditIndex = bx;
			SetSelectedIndex(SelectObjectType.Body, m_exPara.EditIndex, true);
		}

		/// <summary>
		/// ジョイントを追加
		/// </summary>
		private void ExtensionEdit_AddJoint()
		{
			// Only the name and position are set; the other fields keep their PmxJoint defaults.
			PmxJoint jt = new PmxJoint();
			jt.Name = PmxEditor.CE.GetNewJointName(Pmx.JointList);
			jt.Position = VCursorLocation;
			Pmx.JointList.Add(jt);

			m_exPara.EditIndex = Pmx.JointList.Count - 1;
			SetSelectedIndex(SelectObjectType.Joint, m_exPara.EditIndex, true);
		}

		/// <summary>
		/// 剛体、ジョイント拡張編集をキャンセル
		/// </summary>
		public void ExtensionEdit_CancelBodyEdit()
		{
			// BodyToBone clears the pending body list and the selection only when the list has
			// entries. BodyJoint and JointToBody always clear both and also reset EditIndex to -1.
			// Any other mode is left unchanged.
			switch (m_extensionMode)
			{
				case ExtensionModeType.BodyToBone:
					if (m_exPara.BodyList.Count > 0)
					{
						m_exPara.BodyList.Clear();
						ClearSelected();
					}
					break;

				case ExtensionModeType.BodyJoint:
				case ExtensionModeType.JointToBody:
					m_exPara.EditIndex = -1;
					m_exPara.BodyList.Clear();
					ClearSelected();
					break;
			}
		}
		#endregion
		#endregion

		#region 操作ハンドルメンバ
		public bool EnableHandleEdit
		{
			get { return m_enableHandleEdit; }
			set
			{
				// Assigning the same value returns early, so EnableHandleEditChanged fires only on
				// a real change.
				if (m_enableHandleEdit == value)
					return;
				m_enableHandleEdit = value;
				if (EnableHandleEditChanged != null)
					EnableHandleEditChanged(this, EventArgs.Empty);
			}
		}
		public event EventHandler EnableHandleEditChanged;

		/// <summary>
		/// ハンドル編集用ドラッグイベント管理
		/// </summary>
		public PmxEditor.DragEventManager HandleEditDragManager { get; private set; }

		/// <summary>
		/// 編集中にハンドルを表示しない
		/// </summary>
		public bool HideHandle_OnEdit { get; set; }

		/// <summary>
		/// C is the centre part of the handle. In the drag code it means a free screen-plane move,
		/// a uniform scale, or a rotation about the camera's axes.
		/// </summary>
		public enum HandleAxisType
		{
			C,
			X,
			Y,
			Z,
		}

		/// <summary>
		/// 編集モード
		/// </summary>
		public HandleModeType HandleMode
		{
			get { return m_handleMode; }
			set
			{
				// Each mode chooses which handle part groups are enabled (translate, rotate,
				// scale) and which centre object is drawn. The three MRS modes enable all three
				// groups and differ only in their centre. Rotate_Org and Scale_Org add translate
				// arrows, which in the drag code only reposition the handle. UbMove modes enable
				// translate and scale parts. None and unlisted modes disable every part and use a
				// Null centre.
				m_handleMode = value;
				bool tx = false;
				bool rx = false;
				bool sx = false;
				DrawHandleObject.CenterObjectType co = DrawHandleObject.CenterObjectType.Null;
				switch (m_handleMode)
				{
					case HandleModeType.MRS_Move:
						tx = true;
						rx = true;
						sx = true;
						co = DrawHandleObject.CenterObjectType.Move;
						break;
					case HandleModeType.MRS_Rotate:
						tx = true;
						rx = true;
						sx = true;
						co = DrawHandleObject.CenterObjectType.Rotate;
						break;
					case HandleModeType.MRS_Scale:
						tx = true;
						rx = true;
						sx = true;
						co = DrawHandleObject.CenterObjectType.Scale;
						break;
					case HandleModeType.Move:
						tx = true;
						co = DrawHandleObject.CenterObjectType.Move;
						break;
					case HandleModeType.Rotate:
						rx = true;
						co = DrawHandleObject.CenterObjectType.Rotate;
						break;
					case HandleModeType.Rotate_Org:
						tx = true;
						rx = true;
						co = DrawHandleObject.CenterObjectType.Rotate;
						break;
					case HandleModeType.Scale:
						sx = true;
						co = DrawHandleObject.CenterObjectType.Scale;
						break;
					case HandleModeType.Scale_Org:
						tx = true;
						sx = true;
						co = DrawHandleObject.CenterObjectType.Scale;
						break;
					case HandleModeType.UbMove:
					case HandleModeType.UbMoveA:
					case HandleModeType.UbMoveB:
						tx = true;
						sx = true;
						co = DrawHandleObject.CenterObjectType.Move;
						break;
					case HandleModeType.None:
					default:
						break;
				}
				HandleObject.SetEditEnable(tx, rx, sx);
				HandleObject.CenterType = co;
			}
		}

		public PmxEditor.HandleContext HandleContextMenu { get; private set; }

		/// <summary>
		/// 編集ハンドル部分のドラッグ初期化
		/// </summary>
		private void InitializeHandleEdit(Control view)
		{
			HandleEditDragManager = new PmxEditor.DragEventManager(view, false);
			// Combining with + puts the lambda last, and a multicast delegate returns the last
			// call's result. So screen and client conversion goes through the current edit target
			// view under multi-camera, and through ControlView otherwise.
			HandleEditDragManager.CalcCursorPosition = HandleEditDragManager.CalcCursorPosition +
				((p) => { return IsMultiCamera ? CurrentEditTargetView.PointToScreen(p) : ControlView.PointToScreen(p); });
			HandleEditDragManager.CalcCursorLocation = HandleEditDragManager.CalcCursorLocation +
				((p) => { return IsMultiCamera ? CurrentEditTargetView.PointToClient(p) : ControlView.PointToClient(p); });
			// Both start off; SetDragHide sets them together on each press.
			HandleEditDragManager.FixPosition = false;
			HandleEditDragManager.HideCursor = false;
			HandleEditDragManager.Event_Drag += Event_HandleEditEvent_Drag;
			HandleEditDragManager.Event_Up += Event_HandleEditEvent_Up;
		}

		/// <summary>
		/// 編集ハンドルを表示するかどうかを選択物体から決定する
		/// </summary>
		public void HideHandle(bool force)
		{
			// force hides unconditionally. Otherwise the handle is hidden when handle editing is
			// off or no handle part is selected. This method never shows the handle.
			bool hide = false;
			if (force)
				hide = true;
			else if (!EnableHandleEdit)
				hide = true;
			else if (!HandleObject.ExistSelected)
				hide = true;

			if (hide)
			{
				HandleObject.SetAllSelected(false);
				HandleObject.Enable = false;
			}
		}

		/// <summary>
		/// 選択物体を元に編集ハンドルを表示する
		/// </summary>
		public bool ShowHandle(bool autoHide = false)
		{
			// When something is selected for editing, BeginSeq runs first and the handle is then
			// placed at the selection centre. It returns true only in that case. Without autoHide
			// an empty selection leaves the handle unchanged.
			if (!SelectedObjectBuffer.IsSelectedEmptyForEdit(this))
			{
				HandleObject.Enable = true;
				BeginSeq();
				HandleObject.Position = GetSeqSelectedCenter();
				UpdateDraw();
				return true;
			}
			else if (autoHide)
			{
				// 表示するべき物がないのでハンドル非表示
				HideHandle(true);
				UpdateDraw();
			}
			return false;
		}

		/// <summary>
		/// マウス座標からワールド座標位置計算
		/// </summary>
		public Vector3 GetWorldPosition_OnDrag(System.Drawing.Point pos)
		{
			// The press-time cross point is projected to get its screen depth. The mouse pixel is
			// mapped through the inverse viewport matrix, given that depth, and unprojected with
			// the inverse WVP. The result lies on the plane through the cross point parallel to
			// the screen. It depends on CreateDeviceStateMatrix having captured the matrices.
			Vector3 v = Vector3.TransformCoordinate(m_stCrossPos, m_stWVP);
			Vector3 x = Vector3.TransformCoordinate(new Vector3(pos.X, pos.Y, 0.0f), m_stIVP);
			x.Z = v.Z;
			return Vector3.TransformCoordinate(x, m_stIWVP);
		}

		#region デバイスステート管理
		protected void CreateDeviceStateMatrix()
		{
			// The combined WVP, its inverse and the inverse viewport matrix are cached from
			// whatever transforms the device holds now. They stay fixed for a whole drag, so the
			// call must come after the edited view's transforms are set.
			var d = Manager.Direct3DDevice;
			Matrix w = d.GetTransform(TransformState.World);
			Matrix v = d.GetTransform(TransformState.View);
			Matrix p = d.GetTransform(TransformState.Projection);
			m_stWVP = w * v * p;
			m_stIWVP = Matrix.Invert(m_stWVP);
			Matrix vp = PmxLib.CMath.CreateViewportMatrix(d.Viewport.Width, d.Viewport.Height);
			m_stIVP = Matrix.Invert(vp);
		}
		#endregion

		public void UpdateHandleState(object sender)
		{
			// Switching the target view changes the device transforms, so the handle scale and the
			// cached matrices are refreshed after it. A single view needs nothing here.
			if (IsMultiCamera)
			{
				SetCurrentEditTarget(sender, false);
				HandleObject.SetNormalizeScale();
				CreateDeviceStateMatrix();
			}
		}

		/// <summary>
		/// ハンドル編集処理用マウスイベント
		/// </summary>
		private bool HandleEditEvent_MouseDown(object sender, MouseEventArgs e)
		{
			// Returning false lets the caller handle the press some other way when editing or
			// rendering is off.
			if (!EnableHandleEdit || !Manager.EnableRender)
				return false;

			bool Executed = false;
			if (HandleObject.Enable)
			{
				if (HandleObject.ExistSelected)
				{
					// マルチカメラの専有状態解除
					MultiCameraTarget = MultiEditTarget;

					m_stHandlePos = HandleObject.Position;
					m_stCrossPos = HandleObject.CrossPoint;
					// The offset keeps the handle centre where it was relative to the grabbed
					// point, so the handle follows the cursor's displacement instead of jumping
					// its centre onto the cursor.
					m_stPosOffset = m_stHandlePos - m_stCrossPos;
					// The VFrame axes are copied at press, and HandleEdit_Rotate builds its
					// matrices from these copies. Alt-rotation during the drag changes VFrameAxis
					// itself.
					if (EnableVFrame && VFrameHandleSync)
					{
						m_axisX_vf = VFrameAxis.X;
						m_axisY_vf = VFrameAxis.Y;
						m_axisZ_vf = VFrameAxis.Z;
					}

					// This must run before any drag event, because GetWorldPosition_OnDrag reads
					// these matrices.
					CreateDeviceStateMatrix();

					BeginSeq();
					// The three UbMove modes differ only in the factor passed: 1.0, 0.5 or 2.0.
					// Other modes skip this step.
					switch (m_handleMode)
					{
						case HandleModeType.UbMove:
							BeginSeq_UbMove(ref HandleObject.Position, 1.0f);
							break;
						case HandleModeType.UbMoveA:
							BeginSeq_UbMove(ref HandleObject.Position, 0.5f);
							break;
						case HandleModeType.UbMoveB:
							BeginSeq_UbMove(ref HandleObject.Position, 2.0f);
							break;
					}
					SequenceOrigin.SetOrigin(ref HandleObject.Position);

					// The undo snapshot is taken before anything changes. Clearing the flag means
					// a click without movement commits nothing on release.
					CreatePreUndoBuffer();
					m_editChangeFlag = false;

					SetDragHide();

					OperateMode = OperateModeType.EditHandle;
					HandleEditDragManager.OnMouseDown(sender, e);
					if (HideHandle_OnEdit)
						HandleObject.Enable = false;

					Executed = true;
				}
				else
				{
					// The handle is shown but no part was hit. The method returns to Select mode,
					// deselects and hides the handle, and returns false.
					OperateMode = OperateModeType.Select;
					HandleObject.SetAllSelected(false);
					HandleObject.Enable = false;
				}
			}
			return Executed;
		}

		/// <summary>
		/// ドラッグ時のマウスカーソルの表示を制御する
		/// </summary>
		private void SetDragHide()
		{
			// view true fixes and hides the cursor. It stays true for rotate and scale parts, for
			// the centre in MRS_Rotate and MRS_Scale, and in Rotate and Scale modes. It is cleared
			// for axis moves, the MRS_Move centre, Move mode and UbMove modes, where the cursor
			// position maps to a world point.
			bool view = true;
			switch (m_handleMode)
			{
				case HandleModeType.MRS_Move:
				case HandleModeType.MRS_Rotate:
				case HandleModeType.MRS_Scale:
					{
						DrawHandleObject.SelectType select = HandleObject.GetSelectType();
						if (select == DrawHandleObject.SelectType.MoveX)
							view = false;
						else if (select == DrawHandleObject.SelectType.MoveY)
							view = false;
						else if (select == DrawHandleObject.SelectType.MoveZ)
							view = false;
						else if (select == DrawHandleObject.SelectType.Center &&
							m_handleMode == HandleModeType.MRS_Move)
							view = false;
					}
					break;
				case HandleModeType.Move:
					view = false;
					break;
				case HandleModeType.Rotate_Org:
					{
						DrawHandleObject.SelectType select = HandleObject.GetSelectType();
						if (select == DrawHandleObject.SelectType.MoveX)
							view = false;
						else if (select == DrawHandleObject.SelectType.MoveY)
							view = false;
						else if (select == DrawHandleObject.SelectType.MoveZ)
							view = false;
					}
					break;
				case HandleModeType.Scale_Org:
					{
						DrawHandleObject.SelectType select = HandleObject.GetSelectType();
						if (select == DrawHandleObject.SelectType.MoveX)
							view = false;
						else if (select == DrawHandleObject.SelectType.MoveY)
							view = false;
						else if (select == DrawHandleObject.SelectType.MoveZ)
							view = false;
					}
					break;
				case HandleModeType.UbMove:
				case HandleModeType.UbMoveA:
				case HandleModeType.UbMoveB:
					view = false;
					break;
			}
			HandleEditDragManager.FixPosition = view;
			HandleEditDragManager.HideCursor = view;
		}

		private bool HandleEditEvent_MouseUp(object sender, MouseEventArgs e)
		{
			HandleEditDragManager.OnMouseUp(sender, e);

			OperateMode = OperateModeType.Select;
			// Any mouse move while in EditHandle sets the flag, so the undo entry is committed
			// after any movement, even one that changes nothing.
			if (m_editChangeFlag)
			{
				SetPreUndoBuffer();
			}
			if (HideHandle_OnEdit)
				HandleObject.Enable = true;
			return true;
		}

		private bool HandleEditEvent_MouseMove(object sender, MouseEventArgs e)
		{
			#region MouseMove処理
			if (!EnableHandleEdit)
				return false;
			// Moves outside a handle drag are left to other handlers.
			if (OperateMode != OperateModeType.EditHandle)
				return false;

			HandleEditDragManager.OnMouseMove(sender, e);
			m_editChangeFlag = true;
			return HandleEditDragManager.IsDrag;
			#endregion
		}

		/// <summary>
		/// ハンドル処理（ドラッグ確定）
		/// </summary>
		private void Event_HandleEditEvent_Up(object sender, PmxEditor.DragEventManager.DragEventArgs e)
		{
		}

		/// <summary>
		/// ハンドル処理（ドラッグ）
		/// </summary>
		private void Event_HandleEditEvent_Drag(object sender, PmxEditor.DragEventManager.DragEventArgs e)
		{
			try
			{
				if (!EnableHandleEdit || !Manager.EnableRender)
					return;

				// This default is the free screen-plane displacement. In Move mode moveOffset is
				// set whatever part is selected, so an unmatched part leaves this unconstrained
				// value.
				Vector3 mvec = GetWorldPosition_OnDrag(e.EventArgs.Location) - m_stCrossPos;
				DrawHandleObject.SelectType select = HandleObject.GetSelectType();
				bool moveOffset = false;
				var e2 = (PmxEditor.DragEventManager.DragEventArgsF)e;
				switch (m_handleMode)
				{
					case HandleModeType.MRS_Move:
					case HandleModeType.MRS_Rotate:
					case HandleModeType.MRS_Scale:
						if (select == DrawHandleObject.SelectType.MoveX)
						{
							mvec = HandleEdit_Move(HandleAxisType.X, e);
							moveOffset = true;
						}
						else if (select == DrawHandleObject.SelectType.MoveY)
						{
							mvec = HandleEdit_Move(HandleAxisType.Y, e);
							moveOffset = true;
						}
						else if (select == DrawHandleObject.SelectType.MoveZ)
						{
							mvec = HandleEdit_Move(HandleAxisType.Z, e);
							moveOffset = true;
						}
						else if (select == DrawHandleObject.SelectType.RotateX)
						{
							HandleEdit_Rotate(HandleAxisType.X, e2);
						}
						else if (select == DrawHandleObject.SelectType.RotateY)
						{
							HandleEdit_Rotate(HandleAxisType.Y, e2);
						}
						else if (select == DrawHandleObject.SelectType.RotateZ)
						{
							HandleEdit_Rotate(HandleAxisType.Z, e2);
						}
						else if (select == DrawHandleObject.SelectType.ScaleX)
						{
							HandleEdit_Scaling(HandleAxisType.X, e2);
						}
						else if (select == DrawHandleObject.SelectType.ScaleY)
						{
							HandleEdit_Scaling(HandleAxisType.Y, e2);
						}
						else if (select == DrawHandleObject.SelectType.ScaleZ)
						{
							HandleEdit_Scaling(HandleAxisType.Z, e2);
						}
						else if (select == DrawHandleObject.SelectType.Center)
						{
							if (m_handleMode == HandleModeType.MRS_Move)
							{
								// Holding Alt on the centre in MRS_Move scales uniformly instead
								// of moving.
								if ((Control.ModifierKeys & Keys.Alt) == Keys.Alt)
									HandleEdit_Scaling(HandleAxisType.C, e2);
								else
								{
									mvec = HandleEdit_Move(HandleAxisType.C, e);
									moveOffset = true;
								}
							}
							else if (m_handleMode == HandleModeType.MRS_Rotate)
							{
								HandleEdit_Rotate(HandleAxisType.C, e2);
							}
							else if (m_handleMode == HandleModeType.MRS_Scale)
							{
								HandleEdit_Scaling(HandleAxisType.C, e2);
							}
						}
						break;
					case HandleModeType.Move:
						if (select == DrawHandleObject.SelectType.MoveX)
						{
							mvec = HandleEdit_Move(HandleAxisType.X, e);
						}
						else if (select == DrawHandleObject.SelectType.MoveY)
						{
							mvec = HandleEdit_Move(HandleAxisType.Y, e);
						}
						else if (select == DrawHandleObject.SelectType.MoveZ)
						{
							mvec = HandleEdit_Move(HandleAxisType.Z, e);
						}
						else if (select == DrawHandleObject.SelectType.Center)
						{
							mvec = HandleEdit_Move(HandleAxisType.C, e);
						}
						moveOffset = true;
						break;
					case HandleModeType.Rotate:
					case HandleModeType.Rotate_Org:
						if (select == DrawHandleObject.SelectType.RotateX)
						{
							HandleEdit_Rotate(HandleAxisType.X, e2);
						}
						else if (select == DrawHandleObject.SelectType.RotateY)
						{
							HandleEdit_Rotate(HandleAxisType.Y, e2);
						}
						else if (select == DrawHandleObject.SelectType.RotateZ)
						{
							HandleEdit_Rotate(HandleAxisType.Z, e2);
						}
						else if (select == DrawHandleObject.SelectType.Center)
						{
							HandleEdit_Rotate(HandleAxisType.C, e2);
						}
						// In Rotate_Org the move arrows only shift the handle through
						// HandleEdit_MoveOffset without touching the selection. The new position
						// is then passed to SequenceOrigin.SetOrigin below.
						if (m_handleMode == HandleModeType.Rotate_Org)
						{
							if (select == DrawHandleObject.SelectType.MoveX)
							{
								mvec = HandleEdit_MoveOffset(HandleAxisType.X, e);
								moveOffset = true;
							}
							else if (select == DrawHandleObject.SelectType.MoveY)
							{
								mvec = HandleEdit_MoveOffset(HandleAxisType.Y, e);
								moveOffset = true;
							}
							else if (select == DrawHandleObject.SelectType.MoveZ)
							{
								mvec = HandleEdit_MoveOffset(HandleAxisType.Z, e);
								moveOffset = true;
							}
						}
						break;
					case HandleModeType.Scale:
					case HandleModeType.Scale_Org:
						if (select == DrawHandleObject.SelectType.ScaleX)
						{
							HandleEdit_Scaling(HandleAxisType.X, e2);
						}
						else if (select == DrawHandleObject.SelectType.ScaleY)
						{
							HandleEdit_Scaling(HandleAxisType.Y, e2);
						}
						else if (select == DrawHandleObject.SelectType.ScaleZ)
						{
							HandleEdit_Scaling(HandleAxisType.Z, e2);
						}
						else if (select == DrawHandleObject.SelectType.Center)
						{
							HandleEdit_Scaling(HandleAxisType.C, e2);
						}
						if (m_handleMode == HandleModeType.Scale_Org)
						{
							if (select == DrawHandleObject.SelectType.MoveX)
							{
								mvec = HandleEdit_MoveOffset(HandleAxisType.X, e);
								moveOffset = true;
							}
							else if (select == DrawHandleObject.SelectType.MoveY)
							{
								mvec = HandleEdit_MoveOffset(HandleAxisType.Y, e);
								moveOffset = true;
							}
							else if (select == DrawHandleObject.SelectType.MoveZ)
							{
								mvec = HandleEdit_MoveOffset(HandleAxisType.Z, e);
								moveOffset = true;
							}
						}
						break;
					case HandleModeType.UbMove:
					case HandleModeType.UbMoveA:
					case HandleModeType.UbMoveB:
						// Translate parts move the selection through SeqUbMovePosition, while
						// scale parts only shift the handle. moveOffset is forced true, so the
						// handle follows in every case.
						if (select == DrawHandleObject.SelectType.MoveX)
						{
							mvec = HandleEdit_UbMove(HandleAxisType.X, e);
						}
						else if (select == DrawHandleObject.SelectType.MoveY)
						{
							mvec = HandleEdit_UbMove(HandleAxisType.Y, e);
						}
						else if (select == DrawHandleObject.SelectType.MoveZ)
						{
							mvec = HandleEdit_UbMove(HandleAxisType.Z, e);
						}
						else if (select == DrawHandleObject.SelectType.Center)
						{
							mvec = HandleEdit_UbMove(HandleAxisType.C, e);
						}
						else if (select == DrawHandleObject.SelectType.ScaleX)
						{
							mvec = HandleEdit_MoveOffset(HandleAxisType.X, e);
							moveOffset = true;
						}
						else if (select == DrawHandleObject.SelectType.ScaleY)
						{
							mvec = HandleEdit_MoveOffset(HandleAxisType.Y, e);
							moveOffset = true;
						}
						else if (select == DrawHandleObject.SelectType.ScaleZ)
						{
							mvec = HandleEdit_MoveOffset(HandleAxisType.Z, e);
							moveOffset = true;
						}
						moveOffset = true;
						break;
					case HandleModeType.None:
					default:
						break;
				}
				if (moveOffset)
				{
					// Example: with handle (0,1,0) and cross point (0,1.2,0), the offset is
					// (0,-0.2,0). An X drag of 0.5 gives (0.5,1.2,0) + (0,-0.2,0) = (0.5,1,0).
					HandleObject.Position = mvec + m_stCrossPos + m_stPosOffset;
					SequenceOrigin.SetOrigin(ref HandleObject.Position);
				}

				// 描画を更新
				UpdateDraw();

			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// オフセットの移動位置計算
		/// </summary>
		private Vector3 HandleEdit_MoveOffset(HandleAxisType axis, PmxEditor.DragEventManager.DragEventArgs e)
		{
			// The screen-plane displacement is projected onto one axis. With VFrame sync, axis
			// (0.6,0.8,0) and displacement (1,0,0) give dot 0.6, so the result is (0.36,0.48,0).
			// Without sync the other components are zeroed. C returns the displacement
			// unconstrained.
			Vector3 mvec = GetWorldPosition_OnDrag(e.EventArgs.Location) - m_stCrossPos;
			bool mframe = EnableVFrame && VFrameHandleSync;
			switch (axis)
			{
				case HandleAxisType.X:
					if (mframe)
						mvec = Vector3.Dot(VFrameAxis.X, mvec) * VFrameAxis.X;
					else
						mvec = new Vector3(mvec.X, 0, 0);
					break;
				case HandleAxisType.Y:
					if (mframe)
						mvec = Vector3.Dot(VFrameAxis.Y, mvec) * VFrameAxis.Y;
					else
						mvec = new Vector3(0, mvec.Y, 0);
					break;
				case HandleAxisType.Z:
					if (mframe)
						mvec = Vector3.Dot(VFrameAxis.Z, mvec) * VFrameAxis.Z;
					else
						mvec = new Vector3(0, 0, mvec.Z);
					break;
			}
			return mvec;
		}

		/// <summary>
		/// ハンドル移動
		/// </summary>
		private Vector3 HandleEdit_Move(HandleAxisType axis, PmxEditor.DragEventManager.DragEventArgs e)
		{
			Vector3 mvec = HandleEdit_MoveOffset(axis, e);
			// mvec is measured from the press-time cross point, so it is the total displacement
			// since the press, not a per-event step.
			SeqTranslatePosition(ref mvec, true);
			return mvec;
		}

		/// <summary>
		/// ハンドル回転
		/// </summary>
		private void HandleEdit_Rotate(HandleAxisType axis, PmxEditor.DragEventManager.DragEventArgsF e2)
		{
			// One unit of GapF is one degree. GapF.X drives the X, Y and Z rotations and the
			// second C rotation, and GapF.Y drives the first C rotation. The Y and Z angles are
			// negated, X is not.
			const float RotateScale = (float)Math.PI / 180.0f;
			Matrix mat = Matrix.Identity;
			float rot_xz = e2.GapF.X * RotateScale;
			bool mframe = EnableVFrame && VFrameHandleSync;
			switch (axis)
			{
				case HandleAxisType.C:
					{
						Vector3 cz, cx, cy;
						// Centre rotation uses the imaginary axes of the camera at
						// MultiEditTarget: first about cz by the vertical gap, then about cx by
						// the horizontal gap.
						CameraPara[MultiEditTarget].CC.GetImaginaryAxis(out cz, out cx, out cy);
						float rot_y = e2.GapF.Y * RotateScale;
						mat = Matrix.RotationAxis(cz, -rot_y) * Matrix.RotationAxis(cx, -rot_xz);
					}
					break;
				case HandleAxisType.X:
					if (mframe)
						Matrix.RotationAxis(ref m_axisX_vf, rot_xz, out mat);
					else
						mat = Matrix.RotationX(rot_xz);
					break;
				case HandleAxisType.Y:
					if (mframe)
						Matrix.RotationAxis(ref m_axisY_vf, -rot_xz, out mat);
					else
						mat = Matrix.RotationY(-rot_xz);
					break;
				case HandleAxisType.Z:
					if (mframe)
						Matrix.RotationAxis(ref m_axisZ_vf, -rot_xz, out mat);
					else
						mat = Matrix.RotationZ(-rot_xz);
					break;
			}

			// Altを押してたら視錐台フレームを回転させる
			if ((Control.ModifierKeys & Keys.Alt) == Keys.Alt)
			{
				Vector3 vx, vy, vz;
				Vector3.TransformNormal(ref m_axisX_vf, ref mat, out vx);
				Vector3.TransformNormal(ref m_axisY_vf, ref mat, out vy);
				Vector3.TransformNormal(ref m_axisZ_vf, ref mat, out vz);
				VFrameAxis.SetAxis(ref vx, ref vy, ref vz);
				VFrameAxis.Normalize();
				UpdateVFrameAxis(true);
				return;
			}

			SeqRotatePosition(ref mat, true);
		}

		/// <summary>
		/// ハンドルスケール
		/// </summary>
		private void HandleEdit_Scaling(HandleAxisType axis, PmxEditor.DragEventManager.DragEventArgsF e2)
		{
			// The factor is exponential: a gap of 0 gives 1, 100 gives 10 and -100 gives 0.1. It
			// is always positive, so a drag cannot flip or collapse the selection.
			float s = (float)Math.Pow(10, e2.GapF.X * 0.01f);
			Matrix mat = Matrix.Identity;
			switch (axis)
			{
				case HandleAxisType.C:
					mat = Matrix.Scaling(s, s, s);
					break;
				case HandleAxisType.X:
					mat = Matrix.Scaling(s, 1, 1);
					break;
				case HandleAxisType.Y:
					mat = Matrix.Scaling(1, s, 1);
					break;
				case HandleAxisType.Z:
					mat = Matrix.Scaling(1, 1, s);
					break;
			}
			// Under VFrame sync a single-axis scale is wrapped by the frame rotation, so it
			// stretches along the frame's axis rather than the world axis. A uniform C scale is
			// skipped because rotation does not change it.
			if (EnableVFrame && VFrameHandleSync && axis != HandleAxisType.C)
			{
				Matrix rm;
				VFrameAxis.GetFrameRotation(out rm);
				mat = Matrix.Invert(rm) * mat * rm;
			}
			SeqScalingPosition(ref mat, true);
		}

		/// <summary>
		/// UnderBlour座標移動計算
		/// </summary>
		private Vector3 HandleEdit_UbMove(HandleAxisType axis, PmxEditor.DragEventManager.DragEventArgs e)
		{
			// The displacement projected onto the axis is sent to SeqUbMovePosition and returned
			// to the drag handler, so the handle moves with it.
			Vector3 mvec = HandleEdit_MoveOffset(axis, e);
			SeqUbMovePosition(mvec, true);
			return mvec;
		}
		#endregion
	}
}
