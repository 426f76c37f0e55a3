/*
 * Adds a reference coordinate frame, edit-mode switching, UV channel access, undo capture and
 * mirror-aware edit sequences to the PMX editor view. Selection changes reach
 * Event_VFrameObjectSelected, which derives an axis from the selected faces, vertices, bones,
 * bodies or joints and stores it in VFrameAxis. UpdateVFrameAxis then pushes that rotation to the
 * transform handle, when EnableVFrame and VFrameHandleSync are both on, and to an optional
 * draggable axis model. HandleObject is created in InitializeDeviceProc and disposed in
 * ReleaseDeviceProc, and RegisterEvent uses it, so events are registered only after the device
 * exists. Edits begin with BeginSeq, which snapshots the selection into m_seq and builds the
 * mirrored sequence; CreatePreUndoBuffer and SetPreUndoBuffer capture and then commit the undo
 * data.
 */
using System;
using System.IO;
using System.Collections.Generic;
using PmxLib;
using Point = System.Drawing.Point;
using Keys = System.Windows.Forms.Keys;
using Vector2 = SlimDX.Vector2;
using Vector3 = SlimDX.Vector3;
using Matrix = SlimDX.Matrix;

namespace PmxViewForm
{
    /// <summary>
    /// PMX編集クラス
    /// </summary>
    partial class PMXDrawEdit : PMXDraw
    {
        #region VFrame

        /// <summary>
        /// View plugins first get the chance to see and consume the wheel event. After that, in arc
        /// or phi selection with Alt held, the wheel resizes the selection brush. Any exception is
        /// swallowed, and the finally block clears IsPXEventCalled on every exit path, including
        /// the early returns.
        /// </summary>
        protected override void Event_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                if (EnableMouseSelect == false)
                {
                    return;
                }

                if (m_evManager != null)
                {
                    IsPXEventCalled = true;
                    MultiEditTarget = 0;

                    Vector3 vp = Vector3.Zero;
                    bool vpf = false;
                    // Computes the virtual cursor position at most once per wheel event. vpf
                    // records that vp already holds the result, so a repeated call reuses it
                    // instead of recalculating.
                    Action GetVCursclPos = () =>
                    {
                        if (vpf == false)
                        {
                            vp = this.CalcVCursorLocation(e.Location, VCursorOrigin);
                            vpf = true;
                        }
                    };
                    if (m_evManager.ViewListenerCount > 0)
                    {
                        GetVCursclPos();
                        // vp is passed by ref, so listeners can read and change the cursor
                        // position. A positive return ends the handler only when
                        // PXMouseEventCancel is true; otherwise the wheel still goes on to resize
                        // the brush below.
                        int vparg = m_evManager.CallEvent_ViewMouseProc(PXCPlugin.Event
                            .PXEventType.MouseWheel, e, ref vp);
                        if (vparg > 0 && PXMouseEventCancel)
                        {
                            return;
                        }
                    }
                }

                // Resizing happens only in arc or phi selection while Alt is held. In any other
                // case the wheel does nothing further here.
                if ((this.SelectMode == SelectModeType.Arc || this.SelectMode == SelectModeType.Phi)
                        && ((System.Windows.Forms.Control.ModifierKeys & Keys.Alt) == Keys.Alt))
                {
                    // One wheel notch of Delta 120 changes the size by 5. Delta -240 gives -10,
                    // and integer division makes a Delta of 60 add only 2. The result is clamped
                    // to at least 1, so a size of 3 scrolled down one notch becomes 1, not -2.
                    int l_size = SelectArcSize + (e.Delta * 5) / 120;
                    SelectArcSize = Math.Max(l_size, 1);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsPXEventCalled = false;
            }
        }

        /// <summary>
        /// Current reference frame. The instance is only replaced in the constructor; elsewhere in
        /// this class its axes are changed in place through SetAxis, Clear and RotateAxis.
        /// </summary>
        public PmxEditor.FrameAxis VFrameAxis { get; private set; }
        /// <summary>
        /// Origin of the reference frame. The axis model's drag handler writes it, and
        /// UpdateVFrameAxisPara copies it back to the model. Setting it directly raises no event,
        /// so call UpdateVFrameOrg afterwards.
        /// </summary>
        public Vector3 VFrameOrg { get; set; }
        /// <summary>
        /// The setter does nothing when the value is unchanged. Otherwise it re-syncs the handle
        /// rotation (frame rotation or identity) and redraws before raising EnableVFrameChanged.
        /// </summary>
        public bool EnableVFrame
        {
            get { return m_enableVFrame; }
            set
            {
                if (m_enableVFrame == value) return;
                m_enableVFrame = value;
                UpdateHandle();
                EnableVFrameChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        public event EventHandler EnableVFrameChanged;
        /// <summary>
        /// When this and EnableVFrame are both true, the transform handle takes the frame rotation.
        /// Turning it off resets the handle to identity through UpdateHandle.
        /// </summary>
        public bool VFrameHandleSync
        {
            get { return m_vframeHandleSync; }
            set
            {
                if (m_vframeHandleSync == value) return;
                m_vframeHandleSync = value;
                UpdateHandle();
                VFrameHandleSyncChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        public event EventHandler VFrameHandleSyncChanged;
        /// <summary>
        /// This flag only gates Event_VFrameObjectSelected. Unlike the two flags above, it does not
        /// touch the handle, so the frame keeps its current axes until the next selection change.
        /// </summary>
        public bool VFrameFromSelected
        {
            get { return m_vframeFromSelected; }
            set
            {
                if (m_vframeFromSelected == value) return;
                m_vframeFromSelected = value;
                VFrameFromSelectedChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        public event EventHandler VFrameFromSelectedChanged;

        /// <summary>
        /// Call this after changing VFrameAxis in place; it re-syncs the handle first. When uim is
        /// true and the axis model is visible, it also copies the origin and rotation to that
        /// model. Passing false skips the model, which then keeps its old orientation.
        /// </summary>
        public void UpdateVFrameAxis(bool uim = true)
        {
            UpdateHandle();
            if (uim && m_vfAxisUIm != null && m_vfAxisUIm.Visible)
            {
                UpdateVFrameAxisPara();
            }
            UpdatedVFrameAxis?.Invoke(this, EventArgs.Empty);
        }
        public event EventHandler UpdatedVFrameAxis;

        /// <summary>
        /// Origin changes do not affect the handle rotation, so unlike UpdateVFrameAxis this only
        /// refreshes the axis model and raises the event. The drag handler passes false, so the
        /// model is not repositioned from a value that came from it.
        /// </summary>
        public void UpdateVFrameOrg(bool uim = true)
        {
            if (uim && m_vfAxisUIm != null && m_vfAxisUIm.Visible)
            {
                UpdateVFrameAxisPara();
            }
            UpdatedVFrameOrg?.Invoke(this, EventArgs.Empty);
        }
        public event EventHandler UpdatedVFrameOrg;

        /// <summary>
        /// With rev false, the frame rotation is copied onto the handle. With rev true the copy
        /// goes the other way: the first three rows of the handle's rotation matrix become the
        /// frame's X, Y and Z axes, and those axes are normalized. UpdateVFrameAxis then pushes the
        /// result back to the handle, if sync is on, and redraws.
        /// </summary>
        public void SetVFrameToHandle(bool rev = false)
        {
            if (rev)
            {
                var mat = HandleObject.Rotation;
                var x = mat.get_Rows(0);
                var y = mat.get_Rows(1);
                var z = mat.get_Rows(2);

                var X = new Vector3(x.X, x.Y, x.Z);
                var Y = new Vector3(y.X, y.Y, y.Z);
                var Z = new Vector3(z.X, z.Y, z.Z);

                VFrameAxis.SetAxis(ref X, ref Y, ref Z);
                VFrameAxis.Normalize();

                UpdateVFrameAxis();
                return;
            }

            Matrix m = Matrix.Identity;
            VFrameAxis.GetFrameRotation(out m);

            HandleObject.SetRotation(ref m);
        }

        /// <summary>
        /// Resets the handle to an identity rotation, so its axes line up with world X, Y and Z.
        /// </summary>
        void ClearHandleFrame()
        {
            Matrix m = Matrix.Identity;
            HandleObject.SetRotation(ref m);
        }

        /// <summary>
        /// This is the one place that decides the handle orientation. The handle uses the frame
        /// rotation only when both EnableVFrame and VFrameHandleSync are on, and identity
        /// otherwise. Pass draw false to put off the redraw.
        /// </summary>
        void UpdateHandle(bool draw = true)
        {
            if (EnableVFrame && VFrameHandleSync)
            {
                this.SetVFrameToHandle();
            }
            else
            {
                ClearHandleFrame();
            }
            if (draw)
            {
                this.UpdateDraw();
            }
        }

        /// <summary>
        /// Decides which bone data the selection handler uses when exactly one bone is selected.
        /// Fix uses the bone's Axis, and Local copies its three local axes. To uses the vector from
        /// GetBoneToAxis, Parent uses the vector toward the parent bone, and ToParent uses To with
        /// Parent as a fallback.
        /// </summary>
        public VFrameSelected_BoneType VFrameSelected_Bone { get; private set; }
        public void SetVFrameSelected_Bone(VFrameSelected_BoneType p)
        {
            if (VFrameSelected_Bone == p) return;
            VFrameSelected_Bone = p;
            VFrameSelected_Bone_Changed?.Invoke(this, EventArgs.Empty);
        }
        public event EventHandler VFrameSelected_Bone_Changed;
        /// <summary>
        /// When true, the derived direction always goes through mode 0 below, rather than the mode
        /// returned by CMath.GetNearAxis.
        /// </summary>
        public bool VFrameSelected_LimitX { get; set; }

        /// <summary>
        /// Rebuilds the frame from the selection kind that changed (e.SelectObject). Most branches
        /// reduce the selection to one direction vector, which is normalized and turned into a full
        /// frame at the end. A single body or joint, or a bone in Local mode, sets all three axes
        /// directly and returns early. The frame is cleared when nothing of any kind is selected,
        /// or when the derived vector is zero.
        /// </summary>
        void Event_VFrameObjectSelected(object sender, SelectedChangedEventArgs e)
        {
            if (EnableVFrame == false || VFrameFromSelected == false) return;

            var vxc = GetSelectedCount(SelectObjectType.Vertex);
            var fac = GetSelectedCount(SelectObjectType.Face);
            var bnc = GetSelectedCount(SelectObjectType.Bone);
            var boc = GetSelectedCount(SelectObjectType.Body);
            var joc = GetSelectedCount(SelectObjectType.Joint);
            var avc = GetSelectedCount(SelectObjectType.AnchorVertex);
            // These counts cover every kind, not just e.SelectObject. So if something is still
            // selected in another kind, the frame is rebuilt from the changed kind only.
            if (vxc + fac + bnc + boc + joc + avc == 0)
            {
                VFrameAxis.Clear();
                UpdateVFrameAxis();
                return;
            }

            Vector3 vec = Vector3.Zero;
            var Pmx = this.Pmx;

            if (e.SelectObject == SelectObjectType.Face)
            {
                // Face indices come in groups of three. Each index points into FaceList, whose
                // entries are in turn indices into VertexList.
                int[] selected = GetSelectedIndices(SelectObjectType.Face, true);
                var faces = Pmx.FaceList;
                var vtxs = Pmx.VertexList;
                if (selected.Length == 3)
                {
                    // A single triangle uses its own normal directly, with no averaging.
                    vec = CMath.GetFaceNormal(
                        ref vtxs[faces[selected[0]]].Position,
                        ref vtxs[faces[selected[1]]].Position,
                        ref vtxs[faces[selected[2]]].Position);
                }
                else if (selected.Length > 3)
                {
                    // Averages one normal per triangle. Normals (0,1,0) and (1,0,0) sum to
                    // (1,1,0), and dividing by cnt 2 gives (0.5,0.5,0), which the normalization
                    // below turns into about (0.707,0.707,0). Opposite normals cancel to zero and
                    // clear the frame.
                    int cnt = 0;
                    for (int i = 0; i < selected.Length; i += 3)
                    {
                        vec += CMath.GetFaceNormal(
                            ref vtxs[faces[selected[i + 0]]].Position,
                            ref vtxs[faces[selected[i + 1]]].Position,
                            ref vtxs[faces[selected[i + 2]]].Position);
                        ++cnt;
                    }
                    vec /= cnt;
                }
            }
            else if (e.SelectObject == SelectObjectType.Vertex)
            {
                // While faces are selected, the face-derived frame takes priority, so a change in
                // vertex selection leaves the frame as it is. This return skips UpdateVFrameAxis
                // as well.
                if (fac > 0) return;
                int[] selected = GetSelectedIndices(SelectObjectType.Vertex, true);
                var vtxs = Pmx.VertexList;
                // One vertex uses its normal. Two vertices use the direction from the first
                // returned index to the second. Three or more leave vec at zero, which clears the
                // frame.
                if (selected.Length == 1)
                {
                    vec = vtxs[selected[0]].Normal;
                }
                else if (selected.Length == 2)
                {
                    vec = vtxs[selected[1]].Position - vtxs[selected[0]].Position;
                }
            }
            else if (e.SelectObject == SelectObjectType.Bone)
            {
                int[] selected = GetSelectedIndices(SelectObjectType.Bone, true);
                var bones = Pmx.BoneList;
                if (selected.Length == 1)
                {
                    var bn = bones[selected[0]];

                    if (VFrameSelected_Bone == VFrameSelected_BoneType.Fix)
                    {
                        vec = bn.Axis;
                    }
                    else if (VFrameSelected_Bone == VFrameSelected_BoneType.Local)
                    {
                        // Local mode copies the bone's three stored local axes without normalizing
                        // them and skips the direction-to-frame step below.
                        VFrameAxis.SetAxis(ref bn.LocalX, ref bn.LocalY, ref bn.LocalZ);
                        UpdateVFrameAxis();
                        return;
                    }
                    else
                    {
                        // vecParent points from the bone toward its parent. It stays zero when
                        // Parent is out of range, for example -1, so Parent mode on such a bone
                        // clears the frame.
                        var vecTo = PmxEditor.CE.GetBoneToAxis(bones, selected[0]);
                        Vector3 vecParent = Vector3.Zero;
                        if (CP.InRange(bones, bn.Parent))
                        {
                            vecParent = bones[bn.Parent].Position - bn.Position;
                        }
                        if (VFrameSelected_Bone == VFrameSelected_BoneType.To)
                        {
                            vec = vecTo;
                        }
                        else if (VFrameSelected_Bone == VFrameSelected_BoneType.Parent)
                        {
                            vec = vecParent;
                        }
                        else if (VFrameSelected_Bone == VFrameSelected_BoneType.ToParent)
                        {
                            // ToParent prefers the bone's own direction and falls back to the
                            // parent direction only when that vector is exactly zero.
                            if (vecTo == Vector3.Zero)
                            {
                                vec = vecParent;
                            }
                            else
                            {
                                vec = vecTo;
                            }
                        }
                    }
                }
                else if (selected.Length == 2)
                {
                    // With two bones, bodies or joints, the direction is the position difference
                    // from the first returned index to the second.
                    vec = bones[selected[1]].Position - bones[selected[0]].Position;
                }
            }
            else if (e.SelectObject == SelectObjectType.Body)
            {
                int[] selected = GetSelectedIndices(SelectObjectType.Body, true);
                var bodies = Pmx.BodyList;
                if (selected.Length == 1)
                {
                    var body = bodies[selected[0]];
                    // SlimDX takes yaw, pitch and roll, so the stored Y, X and Z rotation
                    // components are passed in that order. The frame is reset to identity before
                    // rotating, so earlier axes do not build up.
                    var mat = Matrix.RotationYawPitchRoll(body.Rotation.Y, body.Rotation.X, body.Rotation.Z);
                    VFrameAxis.Clear();
                    VFrameAxis.RotateAxis(ref mat);
                    UpdateVFrameAxis();
                    return;
                }
                else if (selected.Length == 2)
                {
                    vec = bodies[selected[1]].Position - bodies[selected[0]].Position;
                }
            }
            else if (e.SelectObject == SelectObjectType.Joint)
            {
                int[] selected = GetSelectedIndices(SelectObjectType.Joint, true);
                var joints = Pmx.JointList;
                if (selected.Length == 1)
                {
                    var joint = joints[selected[0]];
                    // Uses the same construction as for a single body, with the joint's stored
                    // rotation.
                    var mat = Matrix.RotationYawPitchRoll(joint.Rotation.Y, joint.Rotation.X, joint.Rotation.Z);
                    VFrameAxis.Clear();
                    VFrameAxis.RotateAxis(ref mat);
                    UpdateVFrameAxis();
                    return;
                }
                else if (selected.Length == 2)
                {
                    vec = joints[selected[1]].Position - joints[selected[0]].Position;
                }
            }

            // 結論: ベクトルを１つ指定→法線を使う
            if (vec == Vector3.Zero)
            {
                VFrameAxis.Clear();
            }
            else
            {
                // Normalizing makes the averaged vectors and difference vectors unit length before
                // they define the frame. The mode picks which pair setter receives vec, each
                // paired with a different world unit vector as the second direction. A mode
                // outside 0 to 2 changes no axis, but the frame is still refreshed below.
                vec.Normalize();
                int mode = 0;
                if (VFrameSelected_LimitX == false)
                {
                    mode = CMath.GetNearAxis(vec);
                }
                switch (mode)
                {
                    case 0:
                        {
                            var up = Vector3.UnitY;
                            VFrameAxis.SetAxisXY(ref vec, ref up, false);
                        }
                        break;
                    case 1:
                        {
                            var up = Vector3.UnitZ;
                            VFrameAxis.SetAxisYZ(ref vec, ref up, false);
                        }
                        break;
                    case 2:
                        {
                            var up = Vector3.UnitX;
                            // In this mode the setter receives the reversed direction, not the
                            // derived one.
                            vec = -vec;
                            VFrameAxis.SetAxisZX(ref vec, ref up, false);
                        }
                        break;
                }
            }

            UpdateVFrameAxis();
        }

        /// <summary>
        /// Loads the axis model's PMX once into the static g_vfAxisUImPmx, which every instance
        /// shares. A missing file or a load error leaves it null. Because the early return fires
        /// only when it is non-null, the next call tries again.
        /// </summary>
        private static void LoadVFrameAxisUImPmx()
        {
            if (g_vfAxisUImPmx != null) return;
            try
            {
                if (File.Exists(PmxEditor.CommonPath.VFrameAxisPmxPath))
                {
                    g_vfAxisUImPmx = new PEPlugin.Pmx.PXPmx();
                    g_vfAxisUImPmx.FromFile(PmxEditor.CommonPath.VFrameAxisPmxPath);
                }
            }
            catch (Exception)
            {
                g_vfAxisUImPmx = null;
                return;
            }
        }
        /// <summary>
        /// Creates the draggable axis model lazily, on first use. Dragging it writes its position
        /// into VFrameOrg, and double-clicking switches between display modes 1 and 2. Exceptions
        /// in both handlers are swallowed, so they do not leave the model's event callbacks.
        /// </summary>
        private void InitializeVFrameAxisUIModel()
        {
            if (m_vfAxisUIm != null) return;

            LoadVFrameAxisUImPmx();

            m_vfAxisUIm = new DragUIModel("VFrameAxisUIModel", g_vfAxisUImPmx, true);
            m_vfAxisUIm.UIModelMoved += (sender, e) =>
            {
                try
                {
                    VFrameOrg = m_vfAxisUIm.Position;
                    UpdateVFrameOrg(false);
                }
                catch (Exception)
                {
                }
            };
            PmxEditor.PluginManager.PluginManagerS.RunInnerCPlugin(m_vfAxisUIm, "");
            m_vfAxisUIm.UIModel.SetBillboard(0);
            m_vfAxisUIm.EventListener.MouseDoubleClick += (sender, e) =>
            {
                try
                {
                    if (VFrameAxisUIMode == 1)
                    {
                        SetVFrameAxisUIMode(2);
                    }
                    else if (VFrameAxisUIMode == 2)
                    {
                        SetVFrameAxisUIMode(1);
                    }
                }
                catch (Exception)
                {
                }
            };
        }
        /// <summary>
        /// Called from ReleaseDeviceProc. Setting the field to null lets SetVFrameAxisUIMode
        /// rebuild the model after the device is created again.
        /// </summary>
        private void ReleaseVFrameAxisUIModel()
        {
            if (m_vfAxisUIm != null)
            {
                m_vfAxisUIm.Dispose();
                m_vfAxisUIm = null;
            }
        }
        /// <summary>
        /// Mode 0 hides the axis model. Modes 1 and 2 show it with morph 0 at weight 0 or weight 1.
        /// The mode changes only through SetVFrameAxisUIMode.
        /// </summary>
        public int VFrameAxisUIMode { get; private set; }
        public event EventHandler VFrameAxisUIModeChanged;
        /// <summary>
        /// Creates the model on the first call, even for mode 0. For modes 1 and 2, the model is
        /// hidden while its morph weight, transform and pose are updated, then shown again. Any
        /// value other than 0, 1 or 2 returns before the property or the event changes.
        /// </summary>
        public void SetVFrameAxisUIMode(int mode)
        {
            if (m_vfAxisUIm == null)
            {
                InitializeVFrameAxisUIModel();
            }
            switch (mode)
            {
                case 0:
                    m_vfAxisUIm.Visible = false;
                    break;
                case 1:
                    m_vfAxisUIm.Visible = false;
                    m_vfAxisUIm.UIModel.SetMorph(0, 0);
                    m_vfAxisUIm.UIModel.UpdateTransform();
                    UpdateVFrameAxisPara(false);
                    m_vfAxisUIm.Visible = true;
                    break;
                case 2:
                    m_vfAxisUIm.Visible = false;
                    m_vfAxisUIm.UIModel.SetMorph(0, 1);
                    m_vfAxisUIm.UIModel.UpdateTransform();
                    UpdateVFrameAxisPara(false);
                    m_vfAxisUIm.Visible = true;
                    break;
                default:
                    return;
            }
            VFrameAxisUIMode = mode;
            VFrameAxisUIModeChanged?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Copies VFrameOrg and the frame rotation, converted from a matrix to a quaternion, onto
        /// the axis model. It does nothing before the model exists.
        /// </summary>
        private void UpdateVFrameAxisPara(bool draw = true)
        {
            if (m_vfAxisUIm == null) return;

            m_vfAxisUIm.Position = VFrameOrg;

            Matrix mat;
            this.VFrameAxis.GetFrameRotation(out mat);
            m_vfAxisUIm.Rotation = SlimDX.Quaternion.RotationMatrix(mat);

            if (draw) UpdateDraw();
        }
        #endregion

        #region DlgEdit
        //-------------------------------------------------------------------------------
        // 編集ダイアログ用
        //-------------------------------------------------------------------------------

        //-------------------------------------------------------------------------------
        // Handle
        //-------------------------------------------------------------------------------
        public OperateModeType OperateMode
        {
            get
            {
                return m_operateMode;
            }
            // Setting the current mode again does nothing. Otherwise the feature owned by the old
            // mode (weight mapping, knife or extension editing) is turned off before the new
            // mode's feature is turned on. PreOperateMode is assigned before OperateModeChanged
            // fires, so handlers can see which mode was left.
            set
            {
                if (m_operateMode == value) return;
                OperateModeType pre = m_operateMode;
                switch (pre)
                {
                    case OperateModeType.WeightMapping:
                        Mapping.Enable = false;
                        break;
                    case OperateModeType.EditKnife:
                        EnableKnifeEdit = false;
                        break;
                    case OperateModeType.EditExtension:
                        EnableExtensionEdit = false;
                        break;
                    case OperateModeType.None:
                        break;
                    case OperateModeType.Select:
                        break;
                    case OperateModeType.EditHandle:
                        break;
                    case OperateModeType.EditDrag:
                        break;
                }
                m_operateMode = value;
                switch (m_operateMode)
                {
                    case OperateModeType.WeightMapping:
                        Mapping.Enable = true;
                        break;
                    case OperateModeType.EditKnife:
                        EnableKnifeEdit = true;
                        UpdateDraw(); // KnifeBufferの表示を反映するため
                        break;
                    case OperateModeType.EditExtension:
                        EnableExtensionEdit = true;
                        break;
                    case OperateModeType.None:
                        break;
                    case OperateModeType.Select:
                        break;
                    case OperateModeType.EditHandle:
                        break;
                    case OperateModeType.EditDrag:
                        break;
                }
                PreOperateMode = pre;
                OperateModeChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        public event EventHandler OperateModeChanged;

        /// <summary>
        /// The mode that was active before the latest change. Only the OperateMode setter updates
        /// it.
        /// </summary>
        public OperateModeType PreOperateMode { get; private set; }

        /// <summary>
        /// UIModelのドラッグ操作を有効にします
        /// </summary>
        public bool EnableEditDrag { get; set; }

        /// <summary>
        /// 編集モデル用ハンドラ
        /// </summary>
        public DrawHandleObject HandleObject { get; private set; }

        /// <summary>
        /// 編集シーケンス情報
        /// </summary>
        public EditSequenceParameter SequenceParameter
        {
            get
            {
                return m_seq;
            }
        }

        /// <summary>
        /// ミラー編集用シーケンス情報
        /// </summary>
        public EditSequenceParameter SequenceParameterMirror
        {
            get
            {
                return m_seqMirror;
            }
        }

        /// <summary>
        /// 対称モードを自動で実行する
        /// </summary>
        public bool EnableMirrorSequence { get; set; }

        /// <summary>
        /// 範囲ミラーを実行する
        /// </summary>
        public bool RegionMirrorMode { get; set; }

        /// <summary>
        /// 範囲ミラーの対象は編集対象のみ
        /// </summary>
        public bool RegionMirrorOnlyVisible { get; set; }

        /// <summary>
        /// ミラーのインデックスを管理します
        /// </summary>
        public MirrorIndexManager MirrorIndex { get; private set; }

        /// <summary>
        /// UV切れ回避を実行する
        /// </summary>
        public bool UVLoop { get; set; }

        /// <summary>
        /// UV切れ回避時の選択範囲を広げる
        /// </summary>
        public bool UVRangeExpand { get; set; }

        /// <summary>
        /// uv編集対象
        /// </summary>
        public UVObjectType UVAObject { get; set; }

        /// <summary>
        /// 選択されているUVを取得します
        /// </summary>
        /// <param name="vx">対象頂点</param>
        /// <returns></returns>
        public Vector2 GetCurUV(int vx)
        {
            // Each XY or ZW choice reads one half of UVA[0] to UVA[3] as a 2D coordinate. Any
            // other value returns zero.
            switch (UVAObject)
            {
                case UVObjectType.UV:
                    return Pmx.VertexList[vx].UV;
                case UVObjectType.UVA1XY:
                    return new Vector2(Pmx.VertexList[vx].UVA[0].X, Pmx.VertexList[vx].UVA[0].Y);
                case UVObjectType.UVA1ZW:
                    return new Vector2(Pmx.VertexList[vx].UVA[0].Z, Pmx.VertexList[vx].UVA[0].W);
                case UVObjectType.UVA2XY:
                    return new Vector2(Pmx.VertexList[vx].UVA[1].X, Pmx.VertexList[vx].UVA[1].Y);
                case UVObjectType.UVA2ZW:
                    return new Vector2(Pmx.VertexList[vx].UVA[1].Z, Pmx.VertexList[vx].UVA[1].W);
                case UVObjectType.UVA3XY:
                    return new Vector2(Pmx.VertexList[vx].UVA[2].X, Pmx.VertexList[vx].UVA[2].Y);
                case UVObjectType.UVA3ZW:
                    return new Vector2(Pmx.VertexList[vx].UVA[2].Z, Pmx.VertexList[vx].UVA[2].W);
                case UVObjectType.UVA4XY:
                    return new Vector2(Pmx.VertexList[vx].UVA[3].X, Pmx.VertexList[vx].UVA[3].Y);
                case UVObjectType.UVA4ZW:
                    return new Vector2(Pmx.VertexList[vx].UVA[3].Z, Pmx.VertexList[vx].UVA[3].W);
                default:
                    return Vector2.Zero;
            }
        }

        /// <summary>
        /// 選択中のUVにデータを設定します
        /// </summary>
        /// <param name="vx">編集対象頂点</param>
        /// <param name="val">設定する値</param>
        public void SetCurUV(int vx, Vector2 val)
        {
            // Writes val.X and val.Y into the same two components that GetCurUV reads, so a get
            // followed by a set round-trips. An unmatched UVAObject writes nothing.
            switch (UVAObject)
            {
                case UVObjectType.UV:
                    Pmx.VertexList[vx].UV = val;
                    break;
                case UVObjectType.UVA1XY:
                    Pmx.VertexList[vx].UVA[0].X = val.X;
                    Pmx.VertexList[vx].UVA[0].Y = val.Y;
                    break;
                case UVObjectType.UVA1ZW:
                    Pmx.VertexList[vx].UVA[0].Z = val.X;
                    Pmx.VertexList[vx].UVA[0].W = val.Y;
                    break;
                case UVObjectType.UVA2XY:
                    Pmx.VertexList[vx].UVA[1].X = val.X;
                    Pmx.VertexList[vx].UVA[1].Y = val.Y;
                    break;
                case UVObjectType.UVA2ZW:
                    Pmx.VertexList[vx].UVA[1].Z = val.X;
                    Pmx.VertexList[vx].UVA[1].W = val.Y;
                    break;
                case UVObjectType.UVA3XY:
                    Pmx.VertexList[vx].UVA[2].X = val.X;
                    Pmx.VertexList[vx].UVA[2].Y = val.Y;
                    break;
                case UVObjectType.UVA3ZW:
                    Pmx.VertexList[vx].UVA[2].Z = val.X;
                    Pmx.VertexList[vx].UVA[2].W = val.Y;
                    break;
                case UVObjectType.UVA4XY:
                    Pmx.VertexList[vx].UVA[3].X = val.X;
                    Pmx.VertexList[vx].UVA[3].Y = val.Y;
                    break;
                case UVObjectType.UVA4ZW:
                    Pmx.VertexList[vx].UVA[3].Z = val.X;
                    Pmx.VertexList[vx].UVA[3].W = val.Y;
                    break;
            }
        }

        /// <summary>
        /// Undoマネージャ
        /// </summary>
        public PmxEditor.LegacyUndoManager UndoManager
        {
            get
            {
                return m_undoManager;
            }
            // Each assignment adds a handler that refreshes the handle after an undo while handle
            // editing is on. Assigning null stores null and adds no handler.
            set
            {
                m_undoManager = value;
                if (m_undoManager != null)
                {
                    m_undoManager.UndoProc += (sender, e) =>
                    {
                        try
                        {
                            if (EnableHandleEdit)
                            {
                                ShowHandle(false);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    };
                }
            }
        }

        public SequenceOriginData SequenceOrigin { get; private set; }

        /// <summary>
        /// 移動固定時の固定先指定
        /// </summary>
        public Vector3 FixNAxis { get; set; }

        /// <summary>
        /// 現時点での操作後の情報を記録しておきます
        /// </summary>
        public void CreatePreUndoBuffer()
        {
            // Captures the current state of what the current sequence covers into one grouped undo
            // record, kept in m_undoBuffer until SetPreUndoBuffer hands it to the manager. Without
            // a manager, nothing is captured and m_undoBuffer keeps its previous value.
            if (m_undoManager == null)
            {
                // アンドゥ情報が取れない場合
                return;
            }

            var bufferList = new List<PmxEditor.LegacyUndoBuffer>();
            var seq = this.SequenceParameter;

            // Vertices are recorded only for the indices in the sequence. Bones, bodies, joints
            // and anchor positions are recorded as whole lists (index -1) whenever any of them is
            // in the sequence.
            if (seq.VertexIndices.Length > 0)
            {
                // 頂点
                var buffer = m_undoManager.CreateVertexsBuffer(seq.VertexIndices, false);
                bufferList.Add(buffer);
            }

            if (seq.BoneIndices.Length > 0)
            {
                // ボーン
                var buffer = m_undoManager.ConvertUndoBuffer(PmxEditor.LegacyUndoType.BoneList, -1);
                bufferList.Add(buffer);
            }

            if (seq.BodyIndices.Length > 0)
            {
                // 剛体
                var buffer = m_undoManager.ConvertUndoBuffer(PmxEditor.LegacyUndoType.BodyList, -1);
                bufferList.Add(buffer);
            }

            if (seq.JointIndices.Length > 0)
            {
                // ジョイント
                var buffer = m_undoManager.ConvertUndoBuffer(PmxEditor.LegacyUndoType.JointList, -1);
                bufferList.Add(buffer);
            }

            if (seq.AnchorVertexIndices.Length > 0)
            {
                // 自重変形
                var buffer = m_undoManager.ConvertUndoBuffer(PmxEditor.LegacyUndoType.AnchorPosition, -1);
                bufferList.Add(buffer);
            }

            // The mirror sequence's vertices are recorded too, so undoing also restores the
            // vertices that BeginSeq or FixRegionMirror added as mirror targets.
            if (EnableMirrorSequence)
            {
                var seqm = this.SequenceParameterMirror;
                if (seqm.VertexIndices.Length > 0)
                {
                    // 頂点(ミラー)
                    var buffer = m_undoManager.CreateVertexsBuffer(seqm.VertexIndices, false);
                    bufferList.Add(buffer);
                }
            }

            // 記録を作成する
            if (bufferList.Count > 0)
            {
                m_undoBuffer = m_undoManager.CreateGroupBuffer(bufferList.ToArray());
            }
            else
            {
                // When nothing is covered, a None-type record is stored. SetPreUndoBuffer then
                // passes this empty record on, not one left over from an earlier capture.
                m_undoBuffer = new PmxEditor.LegacyUndoBuffer(PmxEditor.LegacyUndoType.None, null, -1);
            }
        }

        /// <summary>
        /// 直前のPreUndoBufferデータを格納します
        /// </summary>
        public void SetPreUndoBuffer()
        {
            // Commits the record from the most recent CreatePreUndoBuffer. m_undoBuffer is not
            // cleared, so calling this twice without a new capture passes the same record again.
            if (m_undoManager == null) return;
            if (m_undoBuffer != null)
            {
                m_undoManager.SetUndo(m_undoBuffer);
            }
        }

        /// <summary>
        /// 左右対象事前修正を行ったときに
        /// 対称位置の頂点を固定するようにします。
        /// </summary>
        public void FixRegionMirror()
        {
            // Builds the mirror region from the current sequence now and sets m_fixMirrorFlag.
            // BeginSeq then refreshes this region instead of building one from the new selection.
            m_seqMirror = EditSequenceParameter.CreateMirrorRegion(this,
                this.m_seq, this.MirrorIndex.MirrorRange, RegionMirrorOnlyVisible);
            m_fixMirrorFlag = true;
        }

        /// <summary>
        /// FixRegionMirror をキャンセルします
        /// </summary>
        public void ReleaseRegionMirror()
        {
            // Drops the fixed region. When mirroring is on, the next BeginSeq builds the mirror
            // sequence from scratch.
            m_seqMirror = null;
            m_fixMirrorFlag = false;
        }

        /// <summary>
        /// 更新の情報種別のビットフラグ
        /// </summary>
        public UpdateSequenceFlags SequenceFlags { get; private set; }
        #endregion

        #region SelectMode
        public override SelectModeType SelectMode
        {
            get
            {
                return base.SelectMode;
            }
            set
            {
                // During knife editing, the auto face-select flag is cleared only for the base
                // setter call and then restored. The base class sees it as off while the mode
                // changes, but the stored setting is kept. Outside knife mode the flag is left
                // untouched.
                bool autoFaceMode = this.m_autoFace_SelectFace;

                bool pc = autoFaceMode && (this.OperateMode == OperateModeType.EditKnife);

                if (pc)
                {
                    m_autoFace_SelectFace = false;
                }

                base.SelectMode = value;

                if (pc)
                {
                    this.m_autoFace_SelectFace = autoFaceMode;
                }
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Sceneコンストラクタ
        /// </summary>
        public PMXDrawEdit(System.Windows.Forms.Form form, System.Windows.Forms.Control view,
            SDXLib.D3DManager parent = null) : this(form, new System.Windows.Forms.Control[] { view }, parent)
        {
        }

        private bool[] m_preSelectEnable = new bool[5];
        private SelectModeType m_preMode = SelectModeType.Box;
        private int[] m_knifeMaskIndex = new int[0];
        private bool m_knifeShowDlg = true;

        /// <summary>
        /// Sceneコンストラクタ
        /// </summary>
        /// <param name="form">フォームのインスタンス</param>
        /// <param name="view">描画先のビュー</param>
        /// <param name="parent">共有リソースを持つマネージャ</param>
        public PMXDrawEdit(System.Windows.Forms.Form form, System.Windows.Forms.Control[] view,
            SDXLib.D3DManager parent = null)  : base(form, view, parent)
        {
            // Weight mapping events are wired here. The model itself reaches Mapping only later,
            // in Event_InitializedModel.
            Mapping = new WeightMapping();
            Mapping.EnableChanged += Event_Mapping_EnableChanged;
            Mapping.MappingModeChenged += Event_Mapping_MappingModeChenged;
            Mapping.SprayProc += Event_Mapping_SprayProc;
            WeightMapping_DirGradLineColor = System.Drawing.Color.Yellow;

            KnifeEdit_EnableMorph = true;
            // Frame, sequence and mirror state are created here, not with the device, so they
            // outlive device release. Only HandleObject and the axis model are disposed in
            // ReleaseDeviceProc.
            VFrameAxis = new PmxEditor.FrameAxis();
            VFrameOrg = Vector3.Zero;
            m_seq = new EditSequenceParameter();
            SequenceOrigin = new SequenceOriginData();
            SequenceFlags = new UpdateSequenceFlags();
            MirrorIndex = new MirrorIndexManager();
            RegionMirrorOnlyVisible = true;

            this.EnableHandleEdit = false;
            m_exPara = new ExtensionEditParameter();
            ExtensionEdit_RunCreateFace = true;
            ExtensionEdit_BodySize = new Vector3(1, 1, 1);

            InitializeHandleContext();

            UVLoop = true;
            UVRangeExpand = false;

            InitializeHandleEdit(ControlView);
            // Goes through the OperateMode setter, so the previous mode's feature is switched off
            // and PreOperateMode is recorded. If the field already equals Select, the setter
            // returns without raising the event.
            OperateMode = OperateModeType.Select;

            EnableEditDrag = true;

            PXMouseEventCancel = false;

            this.InitializedModel += Event_InitializedModel;
        }

        private void Event_InitializedModel(object sender, PmxEventArgs e)
        {
            // Runs each time a model is initialized, so weight mapping is set up again for the
            // newly loaded m_pmx.
            Mapping.Initailize(this.m_pmx);
        }

        protected override void InitializeDeviceProc()
        {
            base.InitializeDeviceProc();
            // HandleObject is null until this runs, and RegisterEvent dereferences it. The handle
            // starts disabled, and HandleMode is assigned only once the handle exists.
            HandleObject = new DrawHandleObject(this.Manager);
            HandleObject.Enable = false;
            HandleMode = HandleModeType.MRS_Move;
        }
        protected override void ReleaseDeviceProc()
        {
            base.ReleaseDeviceProc();
            // The null checks here and in ReleaseVFrameAxisUIModel skip objects that were already
            // released.
            if (HandleObject != null)
            {
                HandleObject.Dispose();
                HandleObject = null;
            }

            ReleaseVFrameAxisUIModel();
        }

        protected override void RegisterEvent(bool flag)
        {
            base.RegisterEvent(flag);
            // The selection handler is added and removed together with the handle's draw events,
            // so the frame follows the selection only while events are registered.
            if (flag)
            {
                HandleObject.RegisterDrawEvent(true);
                this.SelectedChanged += Event_VFrameObjectSelected;
            }
            else
            {
                HandleObject.RegisterDrawEvent(false);
                this.SelectedChanged -= Event_VFrameObjectSelected;
            }
        }

        public override void UndoSelected()
        {
            base.UndoSelected();
            // After the previous selection is restored, ShowHandle refreshes the handle when
            // handle editing is on.
            if (EnableHandleEdit)
            {
                ShowHandle(false);
            }
        }

        public override void SelectAllObject(bool update = true)
        {
            base.SelectAllObject(update);
            // With update false, neither the handle nor the view is refreshed, which leaves that
            // to the caller.
            if (update)
            {
                if (EnableHandleEdit)
                {
                    ShowHandle(false);
                }
                else
                {
                    UpdateDraw();
                }
            }
        }

        /// <summary>
        /// シーケンス情報の更新を開始する
        /// </summary>
        public void BeginSeq()
        {
            // Starts an edit by clearing the change flags and capturing the current selection into
            // m_seq, then prepares m_seqMirror. A fixed region from FixRegionMirror comes first,
            // then region mirroring, then index-based mirroring. With mirroring off, m_seqMirror
            // is cleared.
            this.SequenceFlags.Clear();
            m_seq.BeginSelected(this, true);

            // 対称頂点の作成
            if (EnableMirrorSequence)
            {
                if (m_fixMirrorFlag)
                {
                    // The fixed region is refreshed through UpdateMirrorRegionSequence rather than
                    // rebuilt from m_seq, so its vertex set stays as it was fixed.
                    EditSequenceParameter.UpdateMirrorRegionSequence(this, m_seqMirror);
                }
                else
                {
                    if (RegionMirrorMode)
                    {
                        m_seqMirror = EditSequenceParameter.CreateMirrorRegion(this,
                            this.m_seq, this.MirrorIndex.MirrorRange, RegionMirrorOnlyVisible);
                    }
                    else
                    {
                        // The mirror index table is built on first use and built again whenever
                        // IsChanged reports that the model differs from the last build.
                        if (MirrorIndex.Created == false)
                        {
                            MirrorIndex.Create(m_pmx);
                        }
                        else
                        {
                            if (MirrorIndex.IsChanged(m_pmx))
                            {
                                MirrorIndex.Create(m_pmx);
                            }
                        }
                        m_seqMirror = EditSequenceParameter.CreateMirror(this, m_seq, MirrorIndex);
                        // When no mirror sequence can be built, mirroring is switched off, and
                        // EnableMirrorSequence stays false for later edits until it is set again.
                        if (m_seqMirror == null)
                        {
                            this.EnableMirrorSequence = false;
                        }
                    }
                }
            }
            else
            {
                m_seqMirror = null;
            }
        }
        #endregion
    }
}
