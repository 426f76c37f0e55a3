/*
 * Lets the user pose a PMX model's bones and morphs without changing the loaded model. SetPMX
 * keeps the incoming model as FixPmx, the rest pose, and gives the viewer a clone. It also builds
 * the TransformModel, TransformMorphing and undo state from FixPmx. Mouse handlers and the
 * on-screen handle write rotations and translations into TransformModel, and each change goes
 * through UpdateTransform. That method applies morph weights, optional VMD motion and physics,
 * sends bone matrices and morph offsets to PmxModel, and rewrites the displayed bone, body, joint
 * and vertex positions. Two optional frame threads call UpdateTransform on the form thread at
 * RealtimeUpdateFPS, and while they run, every other UpdateTransform call returns at once.
 */
using CommonLib.Common;
using PEPlugin.SDX;
using PmxEditor;
using PmxLib;
using SDXLib;
using SlimDX;
using SlimDX.Direct3D9;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

#pragma warning disable 618

namespace PmxViewForm
{
    /// <summary>
    /// PmxモデルにTransformのみ適用クラス
    /// </summary>
    internal class PMXDrawTransform : PMXDraw
    {
        /// <summary>
        /// Per-bone pose state shared by the mouse handlers, the undo manager, the motion player
        /// and physics. Every bone index in this class indexes its Transform array, which SetPMX
        /// initializes from FixPmx.
        /// </summary>
        private TransformModel m_transModel = new TransformModel();
        public TransformModel TransformModel { get { return m_transModel; } }
        /// <summary>
        /// Morph evaluator. UpdateTransform passes it MorphRate, and it produces the vertex, UV,
        /// material, bone and impulse offsets that the rest of the update reads.
        /// </summary>
        private TransformMorphing m_transMorph = new TransformMorphing();
        public TransformMorphing TransformMorph { get { return m_transMorph; } }

        /// <summary>
        /// Reference copy of the model. UpdateModelShape and the SDEF/QDEF step copy positions from
        /// it on every update, so each pose is applied to these rest positions and does not pile up
        /// on the previous result.
        /// </summary>
        public PmxS FixPmx { get; private set; }//モデル最初の状態のPMX

        /// <summary>
        /// Scratch vertex list cloned from FixPmx in SetPMX. UpdateTransform overwrites its
        /// positions and normals before each SDEF/QDEF pass, so its count has to match
        /// FixPmx.VertexList.
        /// </summary>
        private List<PmxVertex> m_fixVertexList;

        /// <summary>
        /// One weight per morph, indexed like FixPmx.MorphList. SetPMX replaces it with a zeroed
        /// array of that length, and callers write into it before calling UpdateTransform. A
        /// nonzero entry puts the morph into TransformedMorphTable.
        /// </summary>
        public float[] MorphRate = new float[0];

        /// <summary> トランスフォームハンドラー </summary>
        public DrawHandleObject TransformHandle { get; private set; }
        /// <summary>
        /// Translation of the selected bone when a handle drag starts. Axis moves add their
        /// projected offset to this value, not to the live translation, so the result depends on
        /// the whole drag and not on each step.
        /// </summary>
        private Vector3 m_stTrans;

        /// <summary>
        /// True from a mouse-down on a handle part until the next mouse-up. While it is set, mouse
        /// moves go to the drag manager and not to the handle hover test.
        /// </summary>
        public bool IsHandleTransform { get; private set; }
        /// <summary>
        /// One matrix per bone, built from the bone's local axes in SetPMX, or identity. When
        /// EnableLocalAxis is set, it is multiplied in front of the bone matrix to orient the
        /// handle axes and the drag directions.
        /// </summary>
        private Matrix[] m_initBoneRotate;

        /// <summary> ハンドルの中心を有効にするか </summary>
        public bool EnableHandleCenter { get; set; }
        /// <summary> ローカル軸でハンドルを操作するか </summary>
        public bool EnableLocalAxis { get; set; }
        /// <summary> トランスフォームのアンドゥ管理 </summary>
        public TransformUndoManager TransUndoManager { get; private set; }
        /// <summary> トランスフォーム回数 </summary>
        public int TransformedCount { get; set; }

        /// <summary>
        /// Counts consecutive UpdateTransform failures while RealtimeUpdate is on. Any successful
        /// update resets it, and five failures in a row stop realtime updating.
        /// </summary>
        private int m_errCount = 0;
        /// <summary>
        /// 初期位置などをバックアップ
        /// </summary>
        public class BackupParameter
        {
            /// <summary>
            /// Parallel arrays: the first three are indexed by bone and MorphRatios by morph.
            /// StoreTransform fills them and RestoreTransform reads them back.
            /// </summary>
            public Quaternion[] Rotations;
            public Vector3[] Translations;
            public Vector3[] Scales;
            public float[] MorphRatios;

            public BackupParameter(int bone, int morph)
            {
                Rotations = new Quaternion[bone];
                Translations = new Vector3[bone];
                Scales = new Vector3[bone];
                MorphRatios = new float[morph];
                // Fills neutral values at once, so an entry never written restores to the rest
                // pose: zero translation, identity rotation, unit scale and zero morph weight.
                this.Clear();
            }
            /// <summary>
            /// 全パラメータの初期化
            /// </summary>
            public void Clear()
            {
                this.ClearBone();
                this.ClearMorph();
            }
            /// <summary>
            /// ボーンの初期化
            /// </summary>
            public void ClearBone()
            {
                // Each array is checked on its own, so the others are still reset if one public
                // field has been set to null.
                if (Translations != null)
                {
                    for (int i = 0; i < Translations.Length; i++)
                    {
                        Translations[i] = Vector3.Zero;
                    }
                }
                if (Rotations != null)
                {
                    for (int i = 0; i < Rotations.Length; i++)
                    {
                        Rotations[i] = Quaternion.Identity;
                    }
                }
                if (Scales != null)
                {
                    // One value is enough, because Vector3 is a struct and each element gets its
                    // own copy.
                    Vector3 v = new Vector3(1, 1, 1);
                    for (int i = 0; i < Scales.Length; i++)
                    {
                        Scales[i] = v;
                    }
                }
            }
            /// <summary>
            /// モーフの初期化
            /// </summary>
            public void ClearMorph()
            {
                if (MorphRatios != null)
                {
                    for (int i = 0; i < MorphRatios.Length; i++)
                    {
                        MorphRatios[i] = 0;
                    }
                }
            }
        }
        /// <summary>
        /// Null until StoreTransform runs. RestoreTransform reads it inside its try block, so a
        /// restore before any store ends in the catch and changes nothing.
        /// </summary>
        private BackupParameter m_bkup;//パラメータバックアップ

        /// <summary> 変形行列(毎フレーム配列を作成しないように) </summary>
        private Matrix[] m_mx;

        #region 更新パラメータ

        /// <summary>
        /// 変形状態の更新内容を指定するパラメータ
        /// </summary>
        public class UpdateParameter
        {
            /// <summary> 描画を更新するか </summary>
            public bool UpdateDraw { get; set; }
            /// <summary> 頂点を変形するか </summary>
            public bool VertexTransform { get; set; }
            /// <summary> ローカル軸を更新するか </summary>
            public bool LocalAxis { get; set; }
            /// <summary> 表示オプションに従うか </summary>
            public bool VisibleOption { get; set; }
            /// <summary> リアルタイム更新からの呼び出しか </summary>
            public bool RealtimeUpdate { get; set; }

            /// <summary>
            /// The defaults describe an ordinary interactive update: redraw on, vertex and
            /// local-axis rewrite off, display options respected, and not a call from the realtime
            /// thread.
            /// </summary>
            public UpdateParameter()
            {
                this.UpdateDraw = true;
                this.VertexTransform = false;
                this.LocalAxis = false;
                this.VisibleOption = true;
                this.RealtimeUpdate = false;
            }

            /// <summary> 通常の更新 </summary>
            public static UpdateParameter Default
            {
                get { return new UpdateParameter(); }
            }
            /// <summary> モデル保存用の更新 </summary>
            public static UpdateParameter ForSaveModel
            {
                get
                {
                    // Preset for saving: vertices and local axes are rewritten and display options
                    // are ignored. UpdateTransform therefore updates bodies, joints and anchors
                    // even when they are hidden, and nothing is redrawn.
                    return new UpdateParameter()
                    {
                        UpdateDraw = false,
                        VertexTransform = true,
                        LocalAxis = true,
                        VisibleOption = false,
                    };
                }
            }
            /// <summary> 描画を行わない更新 </summary>
            public static UpdateParameter NoDraw
            {
                get
                {
                    // Differs from Default only in turning drawing off. Vertex and local-axis
                    // updates stay off, and the display options still decide what is updated.
                    return new UpdateParameter()
                    {
                        UpdateDraw = false,
                        VertexTransform = false,
                        LocalAxis = false,
                        VisibleOption = true,
                    };
                }
            }
            /// <summary> リアルタイム更新 </summary>
            public static UpdateParameter Realtime
            {
                get
                {
                    // Same as Default except RealtimeUpdate. That flag lets UpdateTransform run
                    // while the realtime threads are active and marks the group update as
                    // realtime.
                    return new UpdateParameter()
                    {
                        RealtimeUpdate = true,
                    };
                }
            }
        }

        /// <summary>
        /// 変形軸
        /// </summary>
        public enum TransformAxis
        {
            /// <summary>
            /// TransformRotate and TransformTranslate switch on these values to pick a unit axis or
            /// a vector component.
            /// </summary>
            X = 0,
            Y = 1,
            Z = 2,
        }

        #endregion

        #region マウスイベント用

        /// <summary> ハンドル操作開始時のマウス座標 </summary>
        private Point m_downPos;

        /// <summary> FAI操作を開始したか </summary>
        private bool m_faiDragSt = false;

        /// <summary>
        /// トランスフォーム操作中に選択ハンドル以外を選択できないようにする
        /// </summary>
        public bool IsTransformDragging { get { return (m_faiDragSt || IsHandleTransform); } }

        /// <summary> トランスフォームハンドラーのドラッグマネージャ </summary>
        public DragEventManager TransformHandleDragManager { get; private set; }
        /// <summary> トランスフォームハンドラーの座標更新を行うモードフラグ </summary>
        public bool ShowTransformHandle { get; set; }
        /// <summary>
        /// 操作開始時のtransform結果を保存
        /// </summary>
        protected Vector3 m_stHandlePos;
        /// <summary> 操作開始時のカーソル交点座標 </summary>
        protected Vector3 m_stCrossPos;
        /// <summary>
        /// 操作開始時のカーソル交点座標とハンドラー座標の差
        /// </summary>
        protected Vector3 m_stPosOffset;
        /// <summary> 操作開始時のビュー変換行列 </summary>
        protected Matrix m_stWVP, m_stIWVP;
        /// <summary> 操作開始時のビューポート行列 </summary>
        protected Matrix m_stIVP;
        /// <summary>
        /// マウス座標をワールド座標に投影した値を返す
        /// </summary>
        /// <returns></returns>
        public Vector3 GetWorldPosition_OnDrag(Point pos)
        {
            // Projects the cross point recorded at drag start to find its depth after projection.
            // The mouse point is placed at that same depth, so the drag moves along a plane
            // parallel to the screen through the grabbed point.
            Vector3 posProj = Vector3.TransformCoordinate(m_stCrossPos, m_stWVP);
            // Maps the pixel position through the inverse of the matrix built from the viewport
            // width and height. The Z of 0 is replaced on the next line.
            Vector3 posS = Vector3.TransformCoordinate(new Vector3(pos.X, pos.Y, 0), m_stIVP);
            posS.Z = posProj.Z;
            // Unprojects with the inverse world-view-projection matrix captured at drag start, so
            // camera changes during the drag do not change the mapping.
            return Vector3.TransformCoordinate(posS, m_stIWVP);
        }

        /// <summary>
        /// デバイスのステートから行列を記録
        /// </summary>
        protected void CreateDeviceStateMatrix()
        {
            // Called once at the start of a handle drag, so GetWorldPosition_OnDrag uses the same
            // camera for the whole drag.
            Device ss = Manager.Direct3DDevice;
            Matrix world = ss.GetTransform(TransformState.World);
            Matrix view = ss.GetTransform(TransformState.View);
            Matrix projection = ss.GetTransform(TransformState.Projection);
            // Row-vector order as in Direct3D 9: a point goes through world first, then view, then
            // projection.
            m_stWVP = world * view * projection;
            m_stIWVP = Matrix.Invert(m_stWVP);
            Matrix vp = CMath.CreateViewportMatrix(ss.Viewport.Width, ss.Viewport.Height);
            m_stIVP = Matrix.Invert(vp);
        }

        #endregion

        /// <summary>
        /// No device exists yet, so the constructor only sets options. The handle, physics and FPS
        /// text are created later in InitializeDeviceProc.
        /// </summary>
        public PMXDrawTransform(Form form, Control view, D3DManager parent = null)
            : base(form, view, parent)
        {
            this.EnableHandleCenter = true;

            // 30 updates per second is below 60, so by default MoveNextFrame advances two frames
            // per tick and TransformPhysics takes a second step.
            this.RealtimeUpdateFPS = 30;
            this.ForcePostBody = false;

            this.EnableLocalAxis = true;

            InitializeMotionParameter();

            // Has to exist before the first UpdateTransform, which clears and refills it.
            this.TransformedMorphTable = new Dictionary<int, int>();

            this.TransUndoManager = new TransformUndoManager(this);
            // Maximum number of undo entries kept for transform edits.
            this.TransUndoManager.MaxUndoSize = 512;
        }
        /// <summary>
        /// デバイス・3Dオブジェクトの初期化を行う
        /// </summary>
        protected override void InitializeDeviceProc()
        {
            // The base call runs first, because the lines below use PmxModel, Manager and
            // ControlView.
            base.InitializeDeviceProc();

            this.PmxModel.EnableTransform = true;

            //マウスクリックで操作する
            this.PrimaryMoveBoneAtSelect = true;

            this.TransformHandle = new DrawHandleObject(this.Manager);
            this.TransformHandle.Enable = false;
            // PhiSelectCancel follows the handle's Enable state each time that state changes.
            // Exceptions from the setter are ignored.
            this.TransformHandle.EnableChanged += (sender, e) =>
            {
                try
                {
                    this.PhiSelectCancel = this.TransformHandle.Enable;
                }
                catch (Exception)
                {
                }
            };

            // Creates the drag manager before the mouse handlers are attached, because
            // Event_Transform_MouseDown forwards presses to it.
            this.InitializeTransformHandle(this.ControlView);

            // The three handlers share m_downPos, IsHandleTransform and m_faiDragSt. They use
            // these to tell a click from a drag, and a handle drag from a free bone drag.
            this.ControlView.MouseDown += Event_Transform_MouseDown;
            this.ControlView.MouseUp += Event_Transform_MouseUp;
            this.ControlView.MouseMove += Event_Transform_MouseMove;

            this.SelectedChanged += Event_SelectedChanged;

            // The physics object is recreated here, so a new device initialization drops any
            // earlier physics state.
            this.InitializePhysics();

            //テキスト
            this.Manager.ResetUnload += Event_ResetUnload;
            // On a device reset, ResetUnload disposes the FPS text and pauses the render thread,
            // and ResetLoad recreates the text and resumes the thread.
            this.Manager.ResetLoad += Event_ResetLoad;
            this.InitializeFPSText();
            this.Manager.Draw += DrawFPS;
            this.m_showFPS = true;

            // Runs last, because it sets TransformHandle.Size and needs the handle created above.
            this.InitializeSetting();
        }
        /// <summary>
        /// デバイス・3Dオブジェクトの解放を行う
        /// </summary>
        protected override void ReleaseDeviceProc()
        {
            base.ReleaseDeviceProc();

            // Released after the base release. Both fields are set to null, so a later reset or
            // Dispose skips them.
            if (this.m_fpsText != null)
            {
                this.m_fpsText.Dispose();
                this.m_fpsText = null;
            }
            if (this.TransformHandle != null)
            {
                this.TransformHandle.Dispose();
                this.TransformHandle = null;
            }
        }
        /// <summary>
        /// イベントの登録/解除を行う
        /// </summary>
        /// <param name="flag"></param>
        protected override void RegisterEvent(bool flag)
        {
            base.RegisterEvent(flag);
            // Attaches or detaches the handle's draw handler together with the base registration.
            if (flag)
            {
                this.TransformHandle.RegisterDrawEvent(true);
            }
            else
            {
                this.TransformHandle.RegisterDrawEvent(false);
            }
        }
        #region 初期化

        /// <summary>
        /// デフォルト設定
        /// </summary>
        private void InitializeSetting()
        {
            // Defaults for posing: bones are shown, vertex markers and selected faces are hidden,
            // and only bones can be selected, one at a time by point.
            this.Option_Bone.Enable = true;
            this.Option_VertexEf.EnableVertex = false;
            this.Option_VertexEf.EnableSelectedVertex = false;
            this.Option_VertexEf.EnableVertexIndex = false;
            this.Option_SelectedFace.Enable = false;

            this.EnableSelectObject = true;
            // All selection types are turned off first, and then bones alone are turned back on.
            this.SetAllEnableSelect(false);
            this.EnableSelect_Bone = true;

            this.TransformHandle.Size = 0.7f;

            this.ShowTransformHandle = true;

            this.SelectMode = PMXDraw.SelectModeType.Point;
            this.MultiSelect = false;

            // Each handler is removed before it is added, so repeated calls leave one subscription
            // per event. Every one of these option changes reruns UpdateTransform, which reads the
            // options to decide whether vertices, bodies and joints need updating.
            try
            { this.Option_VertexEf.EnableVertexChanged -= Event_EnableOptionChanged; }
            catch { }
            this.Option_VertexEf.EnableVertexChanged += Event_EnableOptionChanged;

            try
            { this.Option_VertexEf.EnableNormalChanged -= Event_EnableOptionChanged; }
            catch { }
            this.Option_VertexEf.EnableNormalChanged += Event_EnableOptionChanged;

            try
            { this.Option_VertexEf.EnableSelectedVertexChanged -= Event_EnableOptionChanged; }
            catch { }
            this.Option_VertexEf.EnableSelectedVertexChanged += Event_EnableOptionChanged;

            try
            { this.Option_VertexEf.EnableSelectedNormalChanged -= Event_EnableOptionChanged; }
            catch { }
            this.Option_VertexEf.EnableSelectedNormalChanged += Event_EnableOptionChanged;

            try
            { this.Option_SelectedFace.EnableChanged -= Event_EnableOptionChanged; }
            catch { }
            this.Option_SelectedFace.EnableChanged += Event_EnableOptionChanged;

            try
            { this.Option_Body.EnableChanged -= Event_EnableOptionChanged; }
            catch { }
            this.Option_Body.EnableChanged += Event_EnableOptionChanged;

            try
            { this.Option_Body.EnableSolidChanged -= Event_EnableOptionChanged; }
            catch { }
            this.Option_Body.EnableSolidChanged += Event_EnableOptionChanged;

            try
            { this.Option_Joint.EnableChanged -= Event_EnableOptionChanged; }
            catch { }
            this.Option_Joint.EnableChanged += Event_EnableOptionChanged;
        }

        /// <summary>
        /// ハンドラーの初期化を行う
        /// </summary>
        private void InitializeTransformHandle(Control view)
        {
            // Starts with a free, visible cursor. SetTransformDragHide changes FixPosition and
            // HideCursor for the handle part grabbed at each drag start.
            this.TransformHandleDragManager = new DragEventManager(view, false);
            this.TransformHandleDragManager.FixPosition = false;
            this.TransformHandleDragManager.HideCursor = false;
            this.TransformHandleDragManager.Event_Drag += Event_TransformHandleEvent_Drag;
            this.TransformHandleDragManager.Event_Up += Event_TransformHandleEvent_Up;
        }

        #endregion

        #region メソッド

        /// <summary>
        /// オブジェクト破棄
        /// </summary>
        public void Dispose()
        {
            // Physics is released and the realtime threads are stopped before the base dispose
            // releases the viewer.
            this.ReleasePhysics();
            this.EndRealtimeUpdate();
            base.Dispose();
        }

        /// <summary>
        /// 操作を追加するモデル[文字列なしモデル]
        /// </summary>
        public void SetPMX(PmxS pmx)
        {
            // Pauses the render thread, if it runs, while the model is replaced. Resume at the end
            // restarts it.
            this.Suspend();

            // Changes the caller's model in place before it becomes FixPmx.
            pmx.NormalizeVertex_SDEF_C0();

            this.FixPmx = pmx;
            this.m_fixVertexList = CP.CloneList(this.FixPmx.VertexList);
            // The viewer receives a clone, so FixPmx stays the unposed reference that later
            // updates copy from.
            this.SetPMX(pmx.CloneWithSkeleton(), pmx);
            this.m_transModel.InitializeTransformModel(this.FixPmx);
            this.m_transMorph.SetPMX(this.FixPmx);
            // One zero weight per morph. Any earlier weights are discarded.
            this.MorphRate = new float[this.FixPmx.MorphList.Count];
            this.TransUndoManager.SetPmx(this.FixPmx);

            // Local frame matrix per bone: rows 1 to 3 hold the normalized LocalX, LocalY and
            // LocalZ. A bone without the LocalFrame flag gets identity, and so does a flagged bone
            // whose three axes are all zero. For example, LocalX (0,0,1), LocalY (0,1,0) and
            // LocalZ (-1,0,0) give a matrix whose first row points along +Z.
            this.m_initBoneRotate = new Matrix[this.FixPmx.BoneList.Count];
            for (int i = 0; i < this.FixPmx.BoneList.Count; i++)
            {
                bool flag = false;
                var b = this.FixPmx.BoneList[i];
                if (b.GetFlag(PmxBone.BoneFlags.LocalFrame))
                {
                    b.NormalizeLocal();
                    if (b.LocalX.LengthSquared() != 0 || b.LocalY.LengthSquared() != 0 || b.LocalZ.LengthSquared() != 0)
                    {
                        flag = true;
                    }
                }
                if (flag)
                {
                    Matrix mx = Matrix.Identity;
                    mx.M11 = b.LocalX.X;
                    mx.M12 = b.LocalX.Y;
                    mx.M13 = b.LocalX.Z;
                    mx.M21 = b.LocalY.X;
                    mx.M22 = b.LocalY.Y;
                    mx.M23 = b.LocalY.Z;
                    mx.M31 = b.LocalZ.X;
                    mx.M32 = b.LocalZ.Y;
                    mx.M33 = b.LocalZ.Z;
                    m_initBoneRotate[i] = mx;
                }
                else
                {
                    this.m_initBoneRotate[i] = Matrix.Identity;
                }
            }

            // Physics objects are rebuilt from the new rest model only when physics is on. Turning
            // EnablePhysics on later does the same.
            if (this.EnablePhysics)
            {
                this.Physics.ReconstructPhysics();
                this.m_physics.SetObject(this.FixPmx);
            }

            // An existing motion player is given the new model and its VMD is reloaded. If no
            // player exists, the Motion property creates one when it is first read.
            if (this.m_motion != null)
            {
                this.UpdatePmx_Motion();
            }

            // -1 resets every bone and clears the transformed-bone table. ResetMorph then sets
            // every weight to zero.
            this.ResetTransform(-1);
            this.ResetMorph();

            this.Resume();
        }

        #endregion


        #region トランスフォーム操作

        /// <summary>
        /// Bone changed by the current drag, or -1. Mouse-up and the handle drag end use it to
        /// record undo.
        /// </summary>
        private int m_editBone = -1;
        /// <summary>
        /// Bone that received a compensating inverse rotation during a Shift drag, or -1. It is
        /// also recorded for undo.
        /// </summary>
        private int m_editBoneCancel = -1;
        private void Event_Transform_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    // Ctrl with left button passes the bone found under a 1x1 rectangle at the
                    // cursor to SetSelectedIndices. It returns early, so m_downPos keeps its
                    // earlier value.
                    if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                    {
                        //CTRLドラッグで複数選択
                        if (this.EnableSelect_Bone)
                        {
                            int index = this.GetSelectedIndex(SelectObjectType.Bone);
                            m_pPosManager.CreateBonePosition();
                            int[] list = this.Option_Bone.GetIndexList(m_pPosManager.BonePosition,
                                new Rectangle(e.Location, new Size(1, 1)), true, index,
                                this.Option_Bone.ShowUnVisibleBone, true).ToArray();
                            this.SetSelectedIndices(SelectObjectType.Bone, list, true);
                        }
                        return;
                    }
                    else if (this.TransformHandle.Enable)
                    {
                        // A press on a highlighted handle part starts a handle drag. The handle
                        // position, the cursor's hit point on it and their difference are saved so
                        // later moves are measured from the press.
                        if (this.TransformHandle.ExistSelected)
                        {
                            this.IsHandleTransform = true;
                            this.m_stHandlePos = this.TransformHandle.Position;
                            this.m_stCrossPos = this.TransformHandle.CrossPoint;
                            // Offset from the grabbed point to the handle origin. Adding it back
                            // later keeps the handle from jumping to the cursor.
                            this.m_stPosOffset = this.m_stHandlePos - this.m_stCrossPos;

                            int boneIndex = this.GetSelectedIndex(SelectObjectType.Bone);
                            if (boneIndex >= 0)
                            {
                                // With no bone selected, m_stTrans keeps its last value, and the
                                // drag handler returns early.
                                this.m_stTrans = this.m_transModel[boneIndex].Translation;
                            }

                            // The camera matrices and the cursor settings are fixed before the
                            // drag manager sees the press.
                            this.CreateDeviceStateMatrix();
                            this.SetTransformDragHide();
                            this.TransformHandleDragManager.OnMouseDown(sender, e);
                        }
                        else if (this.SelectMode == SelectModeType.Phi)
                        {
                            // Phi mode, handle shown but no part hit: the click reselects by arc
                            // around the cursor and hides the handle. Mouse-up may then show the
                            // handle on the new bone.
                            if (this.EnableSelect_Bone)
                            {
                                this.ArcSelect_Bone(e.Location, SelectArcSize, AppendObject.New, true);
                            }
                            this.TransformHandle.Enable = false;
                            this.UpdateDraw();
                        }
                    }
                    else if (this.SelectMode == SelectModeType.Phi)
                    {
                        // Phi mode without a handle: a press with a bone selected starts a free
                        // drag of that bone. m_dragEditOrigin is the bone's current posed
                        // position, and m_dragEditSt is the cursor point computed relative to it.
                        int index = this.GetSelectedIndex(SelectObjectType.Bone);
                        if (index >= 0)
                        {
                            this.m_dragEditOrigin = this.m_transModel[index].GetTransformedBonePosition();
                            PMXDrawEdit.CalcVCursorLocation(this, e.Location, ref this.m_dragEditOrigin, out this.m_dragEditSt);
                            this.m_faiDragSt = true;
                            // Selection stays off until mouse-up, so the drag cannot change which
                            // bone is selected.
                            this.EnableSelectObject = false;
                        }
                    }
                }
                // Stored for every press except a Ctrl+left click. Mouse-up compares against it to
                // tell a click from a drag.
                this.m_downPos = e.Location;
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Any display option change reruns UpdateTransform, so newly shown vertices, bodies or
        /// joints get current positions.
        /// </summary>
        private void Event_EnableOptionChanged(object sender, EventArgs e)
        {
            try
            { this.UpdateTransform(); }
            catch (Exception)
            { }
        }


        /// <summary>
        /// モーフ編集ドラッグ開始時のカーソル位置
        /// </summary>
        protected Vector3 m_dragEditSt;
        /// <summary>
        /// モーフ編集ドラッグ開始時の頂点位置
        /// </summary>
        protected Vector3 m_dragEditOrigin;


        /// <summary>
        /// Move and center parts keep a free, visible cursor, because their drags map the absolute
        /// cursor position to world space. Every other part pins and hides the cursor, and only the
        /// movement per event is read.
        /// </summary>
        private void SetTransformDragHide()
        {
            bool f = true;
            switch (this.TransformHandle.GetSelectType())
            {
                case DrawHandleObject.SelectType.MoveX:
                    f = false;
                    break;
                case DrawHandleObject.SelectType.MoveY:
                    f = false;
                    break;
                case DrawHandleObject.SelectType.MoveZ:
                    f = false;
                    break;
                case DrawHandleObject.SelectType.Center:
                    f = false;
                    break;
            }

            this.TransformHandleDragManager.FixPosition = f;
            this.TransformHandleDragManager.HideCursor = f;
        }
        /// <summary>
        /// Ends any handle drag first. The drag manager's up event then records undo for
        /// m_editBone.
        /// </summary>
        private void Event_Transform_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                this.TransformHandleDragManager.OnMouseUp(sender, e);
                this.IsHandleTransform = false;

                //FAI操作を完了
                if (this.m_faiDragSt)
                {
                    this.EnableSelectObject = true;
                    this.m_faiDragSt = false;

                    // A free drag that really moved records undo for the dragged bone and any
                    // compensated bone, then returns, so a drag never triggers the reselect below.
                    if (this.m_downPos != e.Location)
                    {
                        if (this.m_editBone >= 0)
                        {
                            this.TransUndoManager.SetUndo_Bone(this.m_editBone);
                        }
                        if (this.m_editBoneCancel >= 0)
                        {
                            this.TransUndoManager.SetUndo_Bone(this.m_editBoneCancel);
                        }
                        return;
                    }
                }

                //FFI操作を選択解除
                if (this.SelectMode == SelectModeType.Phi)
                {
                    // In Phi mode, a left click without movement shows the handle for the selected
                    // bone, unless the press landed on a handle part. SetBoneHandle returns
                    // whether the handle was set up and a redraw is needed.
                    Action action = () =>
                    {
                        int index = this.GetSelectedIndex(SelectObjectType.Bone);
                        if (this.SetBoneHandle(index))
                        {
                            this.UpdateDraw();
                        }
                    };
                    if (e.Button == MouseButtons.Left && this.m_downPos == e.Location)
                    {
                        if (this.TransformHandle.Enable)
                        {
                            if (!this.TransformHandle.ExistSelected)
                            {
                                action();
                            }
                        }
                        else
                        {
                            action();
                        }
                    }
                }

            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Three paths: forward to the drag manager during a handle drag, hover-test the handle
        /// while it is shown, or move the bone during a free Phi drag. Only hover changes and free
        /// drags request a redraw here.
        /// </summary>
        private void Event_Transform_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                bool flag = false;//描画更新フラグ
                if (this.TransformHandle.Enable || this.IsHandleTransform)
                {
                    if (this.IsHandleTransform)
                    {
                        //ドラッグイベント独自処理
                        this.TransformHandleDragManager.OnMouseMove(sender, e);
                    }
                    else
                    {
                        //ハンドルカーソル判定
                        flag = this.TransformHandle.SelectPoint(e.Location);
                        // While the cursor is over a handle part, object selection is off, so a
                        // click grabs the handle instead of picking a bone.
                        this.EnableSelectObject = !this.TransformHandle.ExistSelected;
                    }
                }
                else if (this.m_faiDragSt)
                {
                    //FAI変形操作
                    Vector3 cp;
                    // The cursor point is recomputed relative to the drag origin, and its change
                    // since the press is added to that origin. Example: origin (0,10,0), start
                    // point (1,10,0) and current point (1,12,0) give a target of (0,12,0).
                    PMXDrawEdit.CalcVCursorLocation(this, e.Location, ref this.m_dragEditOrigin, out cp);
                    cp -= this.m_dragEditSt;
                    Vector3 pos = this.m_dragEditOrigin + cp;
                    int index = this.GetSelectedIndex(SelectObjectType.Bone);
                    // Shift also rotates the dragged bone back by the inverse of the ancestor's
                    // rotation; see Transform_TranslateBone.
                    bool ik = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
                    // Returns the bone actually changed, which may be an ancestor, or -1.
                    this.m_editBone = this.Transform_TranslateBone(index, ref pos, ik);
                    if (this.m_editBone >= 0)
                    {
                        this.AddTransformedBone(this.m_editBone);
                    }
                    // Transform_TranslateBone sets m_editBoneCancel only in the Shift case.
                    if (ik && this.m_editBoneCancel >= 0)
                    {
                        this.AddTransformedBone(this.m_editBoneCancel);
                    }
                    this.UpdateTransform();
                    flag = true;
                }

                if (flag)
                {
                    this.UpdateDraw();
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Called by the drag manager for each movement in a handle drag. Rotation parts turn the
        /// selected bone about one axis of its current bone matrix. Axis move parts set its
        /// translation from the absolute cursor position. The center part moves the bone, or
        /// rotates an ancestor, toward the cursor.
        /// </summary>
        private void Event_TransformHandleEvent_Drag(object sender, DragEventManager.DragEventArgs e)
        {
            try
            {
                if (!this.IsHandleTransform)
                {
                    return;
                }

                this.m_editBone = this.GetSelectedIndex(SelectObjectType.Bone);
                if (this.m_editBone < 0)
                {
                    return;
                }

                DrawHandleObject.SelectType t = this.TransformHandle.GetSelectType();
                // Uses horizontal movement only, with the sign flipped and four degrees per unit:
                // a gap of 3 to the right gives -12 degrees.
                float dif = -((DragEventManager.DragEventArgsF)(object)e).GapOnceF.X * 4;//操作単位は適当
                switch (t)
                {
                    case DrawHandleObject.SelectType.RotateX:
                    case DrawHandleObject.SelectType.RotateY:
                    case DrawHandleObject.SelectType.RotateZ:
                        {
                            // The axis comes from the bone's current matrix, so the turn is about
                            // the bone's own posed axis. With EnableLocalAxis, the bone's local
                            // frame is applied in front.
                            Matrix mx = this.m_transModel[this.m_editBone].BoneMatrix;
                            if (this.EnableLocalAxis)
                            {
                                mx = this.m_initBoneRotate[this.m_editBone] * mx;
                            }
                            Quaternion q = this.m_transModel[this.m_editBone].Rotation;
                            if (t == DrawHandleObject.SelectType.RotateX)
                            {
                                Vector3 v = new Vector3(mx.M11, mx.M12, mx.M13);
                                v.Normalize();
                                // 0.017453292 is pi/180 and converts degrees to radians. q2 is
                                // multiplied after the current rotation.
                                Quaternion q2 = Quaternion.RotationAxis(v, dif * 0.017453292f);
                                this.TransformRotate(q * q2, this.m_editBone);
                            }
                            if (t == DrawHandleObject.SelectType.RotateY)
                            {
                                Vector3 v = new Vector3(mx.M21, mx.M22, mx.M23);
                                v.Normalize();
                                Quaternion q2 = Quaternion.RotationAxis(v, dif * 0.017453292f);
                                this.TransformRotate(q * q2, this.m_editBone);
                            }
                            if (t == DrawHandleObject.SelectType.RotateZ)
                            {
                                Vector3 v = new Vector3(mx.M31, mx.M32, mx.M33);
                                v.Normalize();
                                Quaternion q2 = Quaternion.RotationAxis(v, dif * 0.017453292f);
                                this.TransformRotate(q * q2, this.m_editBone);
                            }
                        }
                        break;
                    case DrawHandleObject.SelectType.MoveX:
                    case DrawHandleObject.SelectType.MoveY:
                    case DrawHandleObject.SelectType.MoveZ:
                    case DrawHandleObject.SelectType.Center:
                        {
                            // World point under the cursor on the plane fixed at drag start.
                            Vector3 p = this.GetWorldPosition_OnDrag(e.EventArgs.Location);
                            if (t == DrawHandleObject.SelectType.Center)
                            {
                                // Center part: the cursor point is the target. When an ancestor
                                // was rotated, its index replaces m_editBone for undo and for the
                                // transformed table. When nothing changed, the selected bone is
                                // kept.
                                int chg = this.Transform_TranslateBone(this.m_editBone, ref p);
                                if (chg >= 0)
                                {
                                    this.m_editBone = chg;
                                }
                            }
                            else
                            {
                                // Movement of the handle origin since the press: the cursor point
                                // plus the grab offset, minus the handle position at the press.
                                Vector3 cp = p + this.m_stPosOffset - this.m_stHandlePos;
                                Matrix local = PEPlugin.SDX.M.SubRotate(this.m_transModel[this.m_editBone].LocalMatrix);
                                // boneMx is the bone matrix with the inverse local rotation in
                                // front. The projected displacement is passed through it with
                                // TransformNormal, which ignores translation.
                                Matrix boneMx = Matrix.Invert(local) * this.m_transModel[this.m_editBone].BoneMatrix;
                                // boneMx is built before this step, so the local frame changes
                                // only the drag axis direction.
                                if (this.EnableLocalAxis)
                                {
                                    local = this.m_initBoneRotate[this.m_editBone] * local;
                                }
                                Vector3 af = Vector3.Zero;
                                if (t == DrawHandleObject.SelectType.MoveX)
                                {
                                    Vector3 v = new Vector3(local.M11, local.M12, local.M13);
                                    v.Normalize();
                                    // Keeps only the part of the displacement along the chosen
                                    // axis: cp (2,1,0) on axis (1,0,0) gives af (2,0,0).
                                    af = Vector3.Dot(cp, v) * v;
                                }
                                else if (t == DrawHandleObject.SelectType.MoveY)
                                {
                                    Vector3 v = new Vector3(local.M21, local.M22, local.M23);
                                    v.Normalize();
                                    af = Vector3.Dot(cp, v) * v;
                                }
                                else if (t == DrawHandleObject.SelectType.MoveZ)
                                {
                                    Vector3 v = new Vector3(local.M31, local.M32, local.M33);
                                    v.Normalize();
                                    af = Vector3.Dot(cp, v) * v;
                                }
                                af = Vector3.TransformNormal(af, boneMx);

                                // Set from the start translation plus the total displacement, so
                                // repeated drag events do not add up.
                                this.TransformTranslate(this.m_stTrans + af, this.m_editBone);
                            }
                        }
                        break;
                }
                // Marks the bone as transformed, which keeps motion playback off it when
                // ExcludeTransformed is set, then rebuilds the pose.
                this.AddTransformedBone(this.m_editBone);
                this.UpdateTransform();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ボーン位置を強制変換する
        /// </summary>
        /// <param name="boneIndex"></param>
        /// <param name="pos"></param>
        public void ForcedSetBonePosition(int boneIndex, ref Vector3 pos)
        {
            // Writes directly into the translation row of the bone's local matrix, then calls
            // ReParameter_FromLocal on the same bone transform.
            this.m_transModel[boneIndex].LocalMatrix.M41 = pos.X;
            this.m_transModel[boneIndex].LocalMatrix.M42 = pos.Y;
            this.m_transModel[boneIndex].LocalMatrix.M43 = pos.Z;
            this.m_transModel[boneIndex].ReParameter_FromLocal();
        }
        /// <summary>
        /// ボーンを移動し、移動した回転行列を求める
        /// </summary>
        /// <param name="boneIndex"></param>
        /// <param name="pos"></param>
        /// <param name="cr"></param>
        /// <returns></returns>
        private int Transform_TranslateBone(int boneIndex, ref Vector3 pos, bool cr = false)
        {
            // Returns -1 for an index outside the bone list, or when no bone could be changed.
            int c = -1;
            if (!CP.InRange(this.Pmx.BoneList, boneIndex))
            {
                return c;
            }
            PmxBone bn = this.m_transModel[boneIndex].Bone;
            this.m_editBoneCancel = -1;
            // A bone with the Translation flag is placed directly at pos.
            if (bn.GetFlag(PmxBone.BoneFlags.Translation))
            {
                //移動できるボーンなら強制的に移動させる
                this.ForcedSetBonePosition(boneIndex, ref pos);
                c = boneIndex;
            }
            else
            {
                // Otherwise walks up the parent chain to the nearest ancestor that can rotate and
                // has no FixAxis flag. loopTable records visited parents, so a cyclic parent chain
                // ends the search instead of looping. An out-of-range parent such as -1 also ends
                // it.
                int pi = new Func<PmxBone, int>((bone) =>
                {
                    Dictionary<int, int> loopTable = new Dictionary<int, int>();
                    while (bone != null)
                    {
                        int pIndex = bone.Parent;
                        if (!CP.InRange(this.m_transModel.Transform, pIndex) || loopTable.ContainsKey(pIndex)) break;
                        loopTable.Add(pIndex, 0);
                        bone = this.m_transModel[pIndex].Bone;
                        if (bone == null) break;
                        if (bone.GetFlag(PmxBone.BoneFlags.Rotation) && !bone.GetFlag(PmxBone.BoneFlags.FixAxis))
                        {
                            return pIndex;
                        }
                    }
                    return -1;
                })(bn);
                if (pi >= 0)
                {
                    // Both are posed positions. old points from the ancestor to the target, and nw
                    // from the ancestor to the bone as it is now. Both are normalized, so only
                    // their directions count.
                    Vector3 ppos = this.m_transModel[pi].GetTransformedBonePosition();
                    Vector3 bpos = this.m_transModel[boneIndex].GetTransformedBonePosition();

                    Vector3 old = pos - ppos;
                    old.Normalize();
                    Vector3 nw = bpos - ppos;
                    nw.Normalize();

                    Q q = new Q();
                    q.FromMonoDirection(old, nw);

                    // The rotation built from the two directions goes in front of the ancestor's
                    // current rotation, and the ancestor becomes the changed bone.
                    this.TransformRotate(q.ToQuaternion() * this.m_transModel[pi].Rotation, pi);
                    c = pi;

                    // With cr (Shift), the inverse of that rotation goes in front of the dragged
                    // bone's rotation, and the bone is kept in m_editBoneCancel for undo.
                    if (cr)
                    {
                        Quaternion cq = (Quaternion)q;
                        cq.Invert();
                        this.TransformRotate(cq * this.m_transModel[boneIndex].Rotation, boneIndex);
                        this.m_editBoneCancel = boneIndex;
                    }
                }
            }
            return c;
        }
        /// <summary>
        /// Drag end: records one undo entry for the bone changed during the drag, then clears
        /// m_editBone, so a later up without a drag records nothing.
        /// </summary>
        private void Event_TransformHandleEvent_Up(object sender, DragEventManager.DragEventArgs e)
        {
            try
            {
                if (this.m_editBone < 0)
                {
                    return;
                }
                this.TransUndoManager.SetUndo_Bone(this.m_editBone);
                this.m_editBone = -1;
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Outside Phi mode, a new bone selection shows the handle on it at once. In Phi mode this
        /// is left to mouse-up.
        /// </summary>
        private void Event_SelectedChanged(object sender, PMXDraw.SelectedChangedEventArgs e)
        {
            try
            {
                if (e.SelectObject != SelectObjectType.Bone)
                {
                    return;
                }

                if (this.SelectMode == SelectModeType.Phi)
                {
                    return;
                }

                int index = this.GetSelectedIndex(SelectObjectType.Bone);
                if (this.SetBoneHandle(index))
                {
                    this.UpdateDraw();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Hides the handle and returns false when no model is loaded, handles are switched off or
        /// the index is negative. forceTrans turns on the move parts even for bones without the
        /// Translation flag.
        /// </summary>
        public bool SetBoneHandle(int boneIndex, bool forceTrans = false)
        {
            if (this.Pmx == null || !this.ShowTransformHandle || boneIndex < 0)
            {
                this.TransformHandle.Enable = false;
                return false;
            }
            PmxBone bone = this.Pmx.BoneList[boneIndex];
            bool t = false;
            if (forceTrans)
            {
                t = true;
            }
            else if (bone.GetFlag(PmxBone.BoneFlags.Translation))
            {
                t = true;
            }
            this.UpdateBoneHandlePose(boneIndex);
            this.TransformHandle.SetEditEnable(t, true, false);
            this.TransformHandle.CenterType = DrawHandleObject.CenterObjectType.Move;
            // The center part is shown only when EnableHandleCenter is set.
            this.TransformHandle.HandleObject[this.TransformHandle.GetCenterIndex()].Enable = this.EnableHandleCenter;
            this.TransformHandle.Enable = true;
            return true;
        }
        /// <summary>
        /// Places the handle at the bone's position in the displayed model, which UpdateModelShape
        /// keeps posed. It orients the handle by the rotation part of the bone's local matrix, with
        /// the local frame in front when EnableLocalAxis is set. An out-of-range index such as -1
        /// leaves the handle as it was.
        /// </summary>
        public void UpdateBoneHandlePose(int boneIndex)
        {
            if (!CP.InRange(this.Pmx.BoneList, boneIndex))
            {
                return;
            }
            PmxBone bone = this.Pmx.BoneList[boneIndex];
            this.TransformHandle.Position = bone.Position;
            Matrix mx;
            PEPlugin.SDX.M.SubRotate(ref this.m_transModel[boneIndex].LocalMatrix, out mx);
            if (this.EnableLocalAxis)
            {
                mx = this.m_initBoneRotate[boneIndex] * mx;
            }
            this.TransformHandle.SetRotation(ref mx);
        }

        #endregion


        #region 変形データ更新


        /// <summary>
        /// モデルの初期状態を保存
        /// </summary>
        public void StoreTransform()
        {
            try
            {
                // Takes a new snapshot of every bone's translation, rotation and scale plus all
                // morph weights, replacing any earlier snapshot.
                int b = this.m_transModel.Transform.Length;
                int m = this.MorphRate.Length;
                this.m_bkup = new BackupParameter(b, m);
                for (int i = 0; i < b; i++)
                {
                    this.m_bkup.Translations[i] = this.m_transModel[i].Translation;
                    this.m_bkup.Rotations[i] = this.m_transModel[i].Rotation;
                    this.m_bkup.Scales[i] = this.m_transModel[i].Scale;
                }
                for (int i = 0; i < m; i++)
                {
                    this.m_bkup.MorphRatios[i] = this.MorphRate[i];
                }
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// モデルの初期状態に戻す
        /// </summary>
        public void RestoreTransform()
        {
            try
            {
                if (this.m_bkup.Translations == null)
                {
                    return;
                }
                // Weights are copied only up to the shorter array, so a model with a different
                // morph count gets a partial restore.
                int m = Math.Min(this.m_bkup.MorphRatios.Length, this.MorphRate.Length);
                for (int i = 0; i < m; i++)
                {
                    this.MorphRate[i] = this.m_bkup.MorphRatios[i];
                }

                // Bone values are restored only when the bone count still matches. Otherwise the
                // pose stays as it is and only the transformed-bone table is cleared.
                if (this.m_transModel.Transform.Length == this.m_bkup.Translations.Length)
                {
                    int b = Math.Min(this.m_transModel.Transform.Length, this.m_bkup.Translations.Length);
                    for (int i = 0; i < b; i++)
                    {
                        this.m_transModel[i].Translation = this.m_bkup.Translations[i];
                        this.m_transModel[i].Rotation = this.m_bkup.Rotations[i];
                        this.m_transModel[i].Scale = this.m_bkup.Scales[i];
                    }
                }
                else
                {
                    //トランスフォームチェックを初期化
                    this.ClearTransformedBone();
                }
                this.UpdateTransform();
            }
            catch (Exception)
            { }
        }

        #region トランスフォームチェック

        /// <summary>
        /// 変形されたボーンのテーブルをクリア
        /// </summary>
        public void ClearTransformedBone()
        {
            // Keys are bone indices. UpdateMotionState passes this table when ExcludeTransformed
            // is set, so motion leaves hand-posed bones alone.
            this.Option_Bone.TransformedIndexTable.Clear();
        }
        /// <summary>
        /// 変形されたボーンのテーブルに項目を追加
        /// </summary>
        /// <param name="index"></param>
        public void AddTransformedBone(int index, int value = 0)
        {
            // An index that is already present is ignored, so the first value stored for a bone
            // stays.
            if (!this.Option_Bone.TransformedIndexTable.ContainsKey(index))
            {
                this.Option_Bone.TransformedIndexTable.Add(index, value);
            }
        }
        /// <summary>
        /// 変形されたボーンのテーブルから項目を削除
        /// </summary>
        /// <param name="index"></param>
        public void RemoveTransformedBone(int index)
        {
            if (this.Option_Bone.TransformedIndexTable.ContainsKey(index))
            {
                this.Option_Bone.TransformedIndexTable.Remove(index);
            }
        }

        /// <summary>
        /// モーフウェイトが変更された項目を格納するテーブルを取得する
        /// </summary>
        public Dictionary<int, int> TransformedMorphTable { get; private set; }
        /// <summary>
        /// モーフウェイトが変更された項目のテーブルの更新
        /// </summary>
        public void UpdateTransformedMorphTable()
        {
            // Rebuilt from scratch on every update. Keys are the indices of morphs with a nonzero
            // weight: weights {0, 0.5, 0, 1} give keys 1 and 3.
            if (this.MorphRate == null)
            {
                return;
            }
            this.TransformedMorphTable.Clear();
            for (int i = 0; i < this.MorphRate.Length; i++)
            {
                if (this.MorphRate[i] != 0)
                {
                    this.TransformedMorphTable.Add(i, 0);
                }
            }
        }

        #endregion

        /// <summary>
        /// 指定したボーンを指定した軸で角度移動させる
        /// </summary>
        /// <param name="axis"></param>
        /// <param name="value"></param>
        /// <param name="boneIndex"></param>
        public void TransformRotate(TransformAxis axis, float value, int boneIndex)
        {
            try
            {
                Quaternion r = Quaternion.Identity;
                // value is in degrees. A bone with the FixAxis flag turns about its own Axis
                // whatever axis is passed. The increment is multiplied after the current rotation,
                // so value 90 on Y adds a quarter turn to the existing pose.
                if (this.Pmx.BoneList[boneIndex].GetFlag(PmxBone.BoneFlags.FixAxis))
                {
                    //軸制限あり
                    r = Quaternion.RotationAxis(this.Pmx.BoneList[boneIndex].Axis, value * 0.017453292f);
                }
                else
                {
                    //最初の軸（これをたくさん絡める）
                    switch (axis)
                    {
                        case TransformAxis.X:
                            r = Quaternion.RotationAxis(Vector3.UnitX, value * 0.017453292f);
                            break;
                        case TransformAxis.Y:
                            r = Quaternion.RotationAxis(Vector3.UnitY, value * 0.017453292f);
                            break;
                        case TransformAxis.Z:
                            r = Quaternion.RotationAxis(Vector3.UnitZ, value * 0.017453292f);
                            break;
                    }
                }
                this.TransformRotate(this.m_transModel[boneIndex].Rotation * r, boneIndex);
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// 指定したボーンをクォータニオンで回転させる
        /// </summary>
        /// <param name="q"></param>
        /// <param name="boneIndex"></param>
        public void TransformRotate(Quaternion q, int boneIndex)
        {
            try
            {
                // Sets the rotation outright rather than adding to it. An out-of-range index ends
                // in the catch.
                this.m_transModel[boneIndex].Rotation = q;
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// 指定したボーンを指定した軸で並進移動させる
        /// </summary>
        /// <param name="axis"></param>
        /// <param name="value"></param>
        /// <param name="boneIndex"></param>
        public void TransformTranslate(TransformAxis axis, float value, int boneIndex)
        {
            try
            {
                Vector3 v = new Vector3(0, 0, 0);
                // Adds value along the bone's Axis for FixAxis bones, and otherwise along one
                // world component. Y with value 2 adds (0,2,0) to the current translation.
                if (this.Pmx.BoneList[boneIndex].GetFlag(PmxBone.BoneFlags.FixAxis))
                {
                    v = this.Pmx.BoneList[boneIndex].Axis * value;
                }
                else
                {
                    switch (axis)
                    {
                        case TransformAxis.X:
                            v.X = value;
                            break;
                        case TransformAxis.Y:
                            v.Y = value;
                            break;
                        case TransformAxis.Z:
                            v.Z = value;
                            break;
                    }
                }
                this.TransformTranslate(this.m_transModel[boneIndex].Translation + v, boneIndex);
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// 指定したボーンをベクトルで移動させる
        /// </summary>
        /// <param name="v"></param>
        /// <param name="boneIndex"></param>
        public void TransformTranslate(Vector3 v, int boneIndex)
        {
            try
            {
                // Sets the translation outright, like the quaternion overload.
                this.m_transModel[boneIndex].Translation = v;
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// 指定したボーンをべクトルでスケール変形させる
        /// </summary>
        /// <param name="v"></param>
        /// <param name="boneIndex"></param>
        /// <param name="offset"></param>
        public void TransformScale(Vector3 v, int boneIndex, bool offset = false)
        {
            try
            {
                // With offset, v multiplies the current scale per component: (2,1,1) on (1.5,1,1)
                // gives (3,1,1). Without it, v replaces the scale.
                if (offset)
                {
                    Vector3 old = this.m_transModel[boneIndex].Scale;
                    old.X *= v.X;
                    old.Y *= v.Y;
                    old.Z *= v.Z;
                    this.m_transModel[boneIndex].Scale = old;
                }
                else
                {
                    this.m_transModel[boneIndex].Scale = v;
                }
            }
            catch (Exception)
            { }
        }


        /// <summary>
        /// Interactive update with the default options. It does nothing while the realtime threads
        /// run.
        /// </summary>
        public void UpdateTransform()
        {
            this.UpdateTransform(UpdateParameter.Default);
        }
        /// <summary>
        /// 変形状態の即時更新処理
        /// </summary>
        public void UpdateTransform(UpdateParameter para)
        {
            try
            {
                if (this.Pmx == null)
                {
                    return;
                }
                //更新パラメータ取得
                bool dr = para.UpdateDraw;
                bool vr = para.VertexTransform;
                bool lr = para.LocalAxis;
                bool or = para.VisibleOption;
                bool rl = para.RealtimeUpdate;

                // Only calls marked RealtimeUpdate may run while realtime updating is on. Any
                // other call returns here, and its changes to the pose are used by the next
                // realtime tick.
                if (!rl)
                {
                    //リアルタイム更新中にリアルタイム更新を行わない場合
                    if (this.RealtimeUpdate)
                    {
                        return;
                    }
                }

                // Material offsets are cleared first, and set again near the end only when a
                // material morph is active.
                this.PmxModel.ClearMaterialOffset();


                //モーフの変形を更新
                this.m_transMorph.UpdateMorphValue(this.MorphRate, null);

                //トランスフォームモーフ更新
                this.UpdateTransformedMorphTable();

                //モデルの変形を更新
                {
                    // nomalPostBody chooses between two paths. One steps physics inside
                    // TransformBone. The other, PostBodyTransform, resets bodies to the bone pose
                    // without a step.
                    bool nomalPostBody = this.ForcePostBody;
                    if (this.EnableMotion)
                    {
                        int frame = this.CurrentFrame;
                        // UpdateMotionState returns the normalized frame, or -1 when no motion is
                        // loaded. MoveNextFrame then advances from that value.
                        this.CurrentFrame = this.UpdateMotionState(this.CurrentFrame);
                        // A frame that was past 0 and comes back as 0 means playback wrapped to
                        // the start, for example looping from the last frame back to a range start
                        // of 0.
                        if (frame > 0 && this.CurrentFrame == 0 && this.m_physics != null)
                        {
                            //リセットした場合、物理を再設定する必要がある
                            nomalPostBody = true;
                        }
                        this.MoveNextFrame();
                    }

                    // Morph offsets are computed before the bones are transformed, so bone morphs
                    // take part in TransformBone.
                    this.m_transMorph.Transform();
                    if (this.m_transMorph.IsTransformedBone)
                    {
                        this.m_transMorph.UpdateBone(this.m_transModel.Transform);
                    }
                    else
                    {
                        // With no bone morph active, the morph part of every bone is reset
                        // instead.
                        for (int i = 0; i < this.m_transModel.Transform.Length; i++)
                        {
                            this.m_transModel[i].ResetMorph();
                        }
                    }

                    if (nomalPostBody)
                    {
                        this.m_transModel.TransformBone(false, null);
                        this.PostBodyTransform();
                    }
                    else
                    {
                        // Normal path: when EnablePhysics is on, physics runs through the callback
                        // passed to TransformBone.
                        this.m_transModel.TransformBone(this.EnablePhysics, () =>
                        {
                            this.TransformPhysics();
                        });
                    }

                    // Soft body offsets are refreshed after the bone pass, for the upload below.
                    if (this.m_physics != null && this.EnablePhysics)
                    {
                        this.m_physics.UpdateSoftBodyOffset();
                    }
                }

                //ローカル回転のカレントの向きを決定
                if (lr)
                {
                    // Runs only when requested. ForSaveModel is one preset that asks for it.
                    this.m_transModel.TransformLocalFixAxis(this.Pmx.BoneList, this.FixPmx.BoneList);
                }

                //剛体剛性オプションのステータス取得
                bool bd = (or) ? (this.Option_Body.Enable || this.Option_Body.EnableSolid) : true;
                // bd, jt and sk decide whether bodies, joints and skeleton anchors get new
                // positions. With VisibleOption they follow the display options, and without it
                // they are always updated. sk stays false when the model has no Skeleton.
                bool jt = (or) ? (this.Option_Joint.Enable) : true;
                bool sk = false;
                if (this.Pmx.Skeleton != null)
                {
                    sk = (or) ? (this.Option_Anchor.Enable) : true;
                }
                //モーフのV変形UVの変形頂点データ送信
                {
                    // Soft body vertex data is sent only when physics is on and has produced soft
                    // body offsets. In that case the positions and normals from physics go out
                    // together with the morph offsets.
                    this.PmxModel.EnableSoftBody = false;
                    if (this.PmxModel.VertexMorphTex != null)
                    {
                        if (this.EnablePhysics && m_physics.SoftBodyPositionOffset.Length > 0)
                        {
                            this.PmxModel.EnableSoftBody = true;
                            this.PmxModel.VertexMorphTex.SetVertexSoftBodyValue(this.m_transMorph.VertexOffset,
                                this.m_physics.SoftBodyPositionOffset, this.m_physics.SoftBodyNormalOffset);
                        }
                        else
                        {
                            this.PmxModel.VertexMorphTex.SetVertexValue(this.m_transMorph.VertexOffset);
                        }
                    }
                    if (this.PmxModel.UVMorphTex != null)
                    {
                        this.PmxModel.UVMorphTex.SetUVValue(this.m_transMorph.UVOffset);
                    }
                }

                //モデルのボーン姿勢情報を取得し、頂点シェーダのボーンテクスチャに送る
                if (this.PmxModel.MatrixTex != null)
                {
                    int mxl = this.TransformModel.Transform.Length;
                    // The matrix array is reused between updates and created again only when the
                    // bone count changes.
                    if (this.m_mx == null || this.m_mx.Length != mxl)
                    {
                        this.m_mx = new Matrix[mxl];
                    }
                    for (int i = 0; i < mxl; i++)
                    {
                        this.m_mx[i] = this.TransformModel[i].TransformMatrix;
                    }
                    this.PmxModel.MatrixTex.SetMatrix(this.m_mx);
                    //影描画の事前変形
                    if (this.PmxModel.EnableShadow && mxl > 0)
                    {
                        // Bounding matrices are set only when shadows are on and there is at least
                        // one bone.
                        this.PmxModel.SetBoundingMatrix(this.m_mx);
                    }
                }

                //位置計算系の変形モードの変形計算と送信
                if (this.PmxModel.SDEFTex != null)
                {
                    // c counts the SDEF and QDEF passes that run. The first one resets the scratch
                    // list from FixPmx and applies vertex morphs, and the second reuses that list.
                    // Data is sent only when at least one pass ran.
                    int c = 0;//計算フラグ
                    //SDEF
                    if (this.TransformModel.SDEFVertex.Length > 0)
                    {
                        // Resetting from FixPmx each time keeps morph offsets from adding up over
                        // frames.
                        for (int i = 0; i < m_fixVertexList.Count; i++)
                        {
                            m_fixVertexList[i].Position = FixPmx.VertexList[i].Position;
                            m_fixVertexList[i].Normal = FixPmx.VertexList[i].Normal;
                        }
                        this.m_transMorph.UpdateVertex(m_fixVertexList, FixPmx.VertexList, false);
                        this.TransformModel.TransformPosition_SDEF(m_fixVertexList);
                        c++;
                    }
                    //QDEF
                    if (this.TransformModel.QDEFVertex.Length > 0)
                    {
                        if (c <= 0)
                        {
                            for (int i = 0; i < m_fixVertexList.Count; i++)
                            {
                                m_fixVertexList[i].Position = FixPmx.VertexList[i].Position;
                                m_fixVertexList[i].Normal = FixPmx.VertexList[i].Normal;
                            }
                            this.m_transMorph.UpdateVertex(m_fixVertexList, FixPmx.VertexList, false);
                        }
                        this.TransformModel.TransformPosition_QDEF(m_fixVertexList);
                        c++;
                    }
                    //送信
                    if (c > 0)
                    {
                        this.PmxModel.SDEFTex.SetValue(
                            this.TransformModel.SDEFVertex, this.TransformModel.QDEFVertex);
                    }
                }

                //頂点変形更新の必要性判定
                vr = vr || this.Option_VertexEf.EnableVertex || this.Option_VertexEf.EnableSelectedVertex ||
                    this.Option_VertexEf.EnableNormal || this.Option_VertexEf.EnableSelectedNormal ||
                    this.Option_SelectedFace.Enable;

                //座標変形
                this.UpdateModelShape(this.Pmx, vr, lr, bd, jt, sk);

                //マテリアルモーフの事前計算オフセットを送る
                if (this.m_transMorph.IsTransformedMaterial)
                {
                    // Precomputed multiply and add offsets. They are skipped when no material
                    // morph is active, which leaves the cleared state from the top.
                    this.PmxModel.SetMaterialOffset(this.m_transMorph.MaterialMulOffset, this.m_transMorph.MaterialAddOffset);
                }

                //Transformのハンドルを更新
                if (this.TransformHandle.Enable)
                {
                    // Keeps the handle on the selected bone as the bone moves.
                    this.UpdateBoneHandlePose(this.GetSelectedIndex(SelectObjectType.Bone));
                }

                //プロパティ表示の更新
                if (dr)
                {
                    // The vertex property data is refreshed only when vertices were rewritten. The
                    // selected vertex and face indices are then set again from their current
                    // values.
                    if (vr)
                    {
                        this.TransformedVertex.SetFromPmx(this.Pmx, true);
                        this.MaskingWeightVertexIndex();//マスキングしてる
                        this.SetSelectedIndices(SelectObjectType.Vertex,
                            this.GetSelectedIndices(SelectObjectType.Vertex, true), true);
                        this.SetSelectedIndices(SelectObjectType.Face,
                            this.GetSelectedIndices(SelectObjectType.Face, true), true);
                    }

                    //Group・描画更新
                    var args = new UpdatedEventArgs()
                    {
                        Vertex = false,
                        Bone = true,
                        Body = bd,
                        Joint = jt,
                        Realtime = rl,
                    };
                    // The shadow region override is cleared on every redraw, and set to the soft
                    // body bounds only when soft body offsets exist.
                    this.PmxModel.OptionShadowRegion = false;
                    if (this.m_physics != null && this.EnablePhysics && m_physics.SoftBodyPositionOffset.Length > 0)
                    {
                        //ソフトボディの影範囲更新
                        Vector3 min, max;
                        VertexOffsetData.CalcOffsetRegion(this.m_physics.SoftBodyPositionOffset, out min, out max);
                        this.PmxModel.OptionShadowRegion_Min = min;
                        this.PmxModel.OptionShadowRegion_Max = max;
                        this.PmxModel.OptionShadowRegion = true;
                    }
                    this.UpdateModel_Group(args);
                    this.UpdateDraw();
                }

                // A successful pass clears the failure count.
                this.m_errCount = 0;

                // Counts completed updates only; a failed pass does not increase it.
                this.TransformedCount++;//トランスフォーム回数更新
            }
            catch (Exception)
            {
                // Outside realtime mode, exceptions are dropped silently. In realtime mode, five
                // failures in a row set RealtimeUpdate to false, which stops the threads and runs
                // one more UpdateTransform.
                if (this.RealtimeUpdate)
                {
                    this.m_errCount++;
                    if (this.m_errCount >= 5)
                    {
                        this.RealtimeUpdate = false;
                        this.m_errCount = 0;
                    }
                }
            }
            finally
            {
                // ForcePostBody applies to one update only, whether it succeeded or not.
                this.ForcePostBody = false;
            }
        }

        /// <summary>
        /// 形状状態を適用した際のPmxを返す
        /// </summary>
        /// <returns></returns>
        public PmxS GetTransformedShapePmx()
        {
            // Poses a fresh clone of the rest model, updating vertices, local axes, bodies, joints
            // and anchors from the current state.
            PmxS pmx = this.FixPmx.CloneWithSkeleton();
            this.UpdateModelShape(pmx, true, true, true, true, true);
            return pmx;
        }
        /// <summary>
        /// Bakes the current pose into a new model and rebuilds each vertex morph against it.
        /// Vertex morph weights are reset first, so the base shape holds only the pose and the
        /// remaining morphs. Each vertex morph is then applied alone at weight 1, and its new
        /// offsets are the vertices that differ from the base by more than limitValue. Other morphs
        /// are copied unchanged. Returns null if the progress object is cancelled.
        /// </summary>
        public PmxS GetMorphNormalizedPmx(float limitValue, CountProgress pg = null)
        {
            // Group and flip morph weights are reset here as well; see ResetMorph.
            this.ResetMorph(true);
            this.m_transMorph.UpdateMorphValue(this.MorphRate, null);
            this.m_transMorph.Transform();

            PmxS posePmx = this.FixPmx.CloneWithSkeleton();
            this.UpdateModelShape(posePmx, true, true, true, true, true);

            // With no morphs, the posed model is returned as it is.
            if (posePmx.MorphList.Count <= 0)
            {
                return posePmx;
            }

            if (pg != null)
            {
                pg.State = "モーフ正規化";
                pg.MaxCount = posePmx.MorphList.Count;
                pg.Count = 0;
            }

            // New morphs are collected here and put into posePmx only after the loop.
            PmxMorph[] newMorphArr = new PmxMorph[posePmx.MorphList.Count];
            Action<int> conv = (index) =>
            {
                this.MorphRate[index] = 1;
                this.m_transMorph.UpdateMorphValue(this.MorphRate, null);
                this.m_transMorph.Transform();
                // The weight goes back to 0 right after the morph is evaluated, so all vertex
                // morph weights are 0 when the loop ends.
                this.MorphRate[index] = 0;

                // Fresh copy of the rest model, shaped with this one morph applied, to compare
                // against posePmx.
                PmxS oPmx = new PmxS(this.FixPmx, false);
                this.UpdateModelShape(oPmx, true, true, true, true, true);
                List<PmxVertexMorph> vm = PmxEditor.CE.GetVertexMorph_DifferVertex(posePmx.VertexList, oPmx.VertexList, limitValue);
                // The copy keeps the morph's other properties, but its offsets are cleared and
                // replaced with the computed differences.
                PmxMorph newMorph = new PmxMorph(posePmx.MorphList[index], false);
                newMorph.OffsetList.Clear();
                newMorph.OffsetList.AddRange(vm);
                newMorphArr[index] = newMorph;
            };
            for (int i = 0; i < posePmx.MorphList.Count; i++)
            {
                if (pg != null)
                {
                    if (pg.Cancel)
                    {
                        return null;
                    }
                }

                if (posePmx.MorphList[i].IsVertex)
                {
                    conv(i);
                }
                else
                {
                    newMorphArr[i] = posePmx.MorphList[i].Clone();
                }

                if (pg != null)
                {
                    pg.Count = i + 1;
                }
            }

            // Same order as before, so morph indices stay valid.
            posePmx.MorphList.Clear();
            posePmx.MorphList.AddRange(newMorphArr);

            return posePmx;
        }

        /// <summary>
        /// 逆側のボーンに変形を写します
        /// </summary>
        /// <param name="index"></param>
        public int MirrorTransform(int index)
        {
            // Returns the mirror bone index. A negative index, or the same bone, shows a warning
            // and is returned unchanged.
            int mi = CE.GetMirrorBoneFromName(this.Pmx.BoneList, index);
            if (mi < 0 || mi == index)
            {
                MessageBox.Show("逆側のボーンが見付かりませんでした", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return mi;
            }

            // Translation is copied with X negated, mirroring across the YZ plane: (1,2,3) becomes
            // (-1,2,3).
            this.m_transModel[mi].Translation = this.m_transModel[index].Translation;
            this.m_transModel[mi].Translation.X = -this.m_transModel[mi].Translation.X;

            // Mirroring a rotation across the YZ plane flips the sign of the elements that mix X
            // with Y or Z (M12, M13, M21, M31) and keeps the diagonal and the Y-Z block. A turn
            // about Y by angle a becomes a turn by -a, and a turn about X keeps its angle. M14 is
            // 0 for a pure rotation, so negating it leaves it 0.
            Matrix old = Matrix.RotationQuaternion(this.m_transModel[index].Rotation);
            old.M12 = -old.M12;
            old.M13 = -old.M13;
            old.M14 = -old.M14;
            old.M21 = -old.M21;
            old.M31 = -old.M31;
            this.m_transModel[mi].Rotation = Quaternion.RotationMatrix(old);

            this.UpdateTransform();
            return mi;
        }

        /// <summary>
        /// 現在のボーン変形からボーンモーフを作成する
        /// </summary>
        /// <returns></returns>
        public PmxMorph CreateBoneMorph_Current()
        {
            // Creates a morph of kind Bone with a generated name. Bones with identity rotation and
            // zero translation are left out, and scale is not recorded.
            PmxMorph morph = new PmxMorph();
            morph.Kind = PmxMorph.OffsetKind.Bone;
            morph.Name = CE.GetNewMorphName(this.Pmx.MorphList);
            int count = this.m_transModel.Transform.Length;
            for (int i = 0; i < count; i++)
            {
                Quaternion rot = this.m_transModel.Transform[i].Rotation;
                Vector3 trans = this.m_transModel.Transform[i].Translation;
                if (rot != Quaternion.Identity || trans != Vector3.Zero)
                {
                    morph.OffsetList.Add(new PmxBoneMorph() { Index = i, Rotaion = rot, Translation = trans });
                }
            }
            return morph;
        }

        /// <summary>
        /// ウェイトが設定されたボーンモーフのインデックスを取得する
        /// </summary>
        /// <param name="gmList">参照元のグループモーフを格納するリスト</param>
        /// <returns></returns>
        public int[] GetTransformedBoneMorphIndices(List<int> gmList = null)
        {
            // Collects bone morphs with a nonzero weight, either set directly or reached through a
            // group morph with a nonzero weight. Example: group 5 at 0.5 pointing at bone morphs 2
            // and 7 adds keys 2 and 7, and appends 5 to gmList once per entry, so 5 appears twice.
            // Targets that are not bone morphs or are out of range are skipped.
            Dictionary<int, int> table = new Dictionary<int, int>();
            // Checks only indices present in both MorphRate and the model's morph list.
            int count = Math.Min(this.MorphRate.Length, this.Pmx.MorphList.Count);
            for (int i = 0; i < count; i++)
            {
                if (this.MorphRate[i] == 0)
                {
                    continue;
                }
                PmxMorph morph = this.Pmx.MorphList[i];
                if (morph.IsBone)
                {
                    if (!table.ContainsKey(i))
                    {
                        table.Add(i, 0);
                    }
                }
                else if (morph.IsGroup)
                {
                    foreach (PmxBaseMorph offset in morph.OffsetList)
                    {
                        int mi = offset.BaseIndex;
                        if (!CP.InRange(this.Pmx.MorphList, mi) || !this.Pmx.MorphList[mi].IsBone)
                        {
                            continue;
                        }
                        if (!table.ContainsKey(mi))
                        {
                            table.Add(mi, 0);
                        }
                        if (gmList != null)
                        {
                            gmList.Add(i);
                        }
                    }
                }
            }
            return table.Keys.ToArray();
        }

        /// <summary>
        /// ボーンモーフの変形をトランスフォームに移す
        /// </summary>
        /// <param name="mx">対象のモーフインデックス(nullなら自動取得)</param>
        /// <param name="gmList"></param>
        /// <param name="resetMorph">移した後にモーフをリセットするか</param>
        public void ConvertBoneMorphToTransform(int[] mx, List<int> gmList = null, bool resetMorph = true)
        {
            // With mx null, the indices come from GetTransformedBoneMorphIndices, which also fills
            // gmList.
            if (mx == null)
            {
                mx = this.GetTransformedBoneMorphIndices(gmList);
            }
            if (mx.Length == 0)
            {
                return;
            }

            // Set of bones moved by any of the chosen bone morphs, so a bone moved by several
            // morphs is handled once.
            Dictionary<int, int> boneTable = new Dictionary<int, int>();
            foreach (int morphIndex in mx)
            {
                PmxMorph morph = CP.SafeGet(this.Pmx.MorphList, morphIndex);
                if (morph == null || morph.Kind != PmxMorph.OffsetKind.Bone)
                {
                    continue;
                }
                foreach (PmxBaseMorph offset in morph.OffsetList)
                {
                    if (!boneTable.ContainsKey(offset.BaseIndex))
                    {
                        boneTable.Add(offset.BaseIndex, 0);
                    }
                }
            }

            int[] bones = new int[boneTable.Keys.Count];
            boneTable.Keys.CopyTo(bones, 0);
            foreach (int bi in bones)
            {
                // The bone's morph rotation and translation from the last update are folded into
                // its own pose: the rotation is multiplied after, and the translation is added.
                this.m_transModel[bi].Rotation = this.m_transModel[bi].Rotation * this.m_transModel[bi].MorphRotation;
                this.m_transModel[bi].Translation = this.m_transModel[bi].Translation + this.m_transModel[bi].MorphTranslation;
                this.AddTransformedBone(bi);
            }

            // Zeroing the weights afterwards keeps the baked change from being applied a second
            // time in the UpdateTransform below.
            if (resetMorph)
            {
                foreach (int morphIndex in mx)
                {
                    if (CP.InRange(this.MorphRate, morphIndex))
                    {
                        this.MorphRate[morphIndex] = 0;
                    }
                }
                if (gmList != null)
                {
                    foreach (int groupIndex in gmList)
                    {
                        if (CP.InRange(this.MorphRate, groupIndex))
                        {
                            this.MorphRate[groupIndex] = 0;
                        }
                    }
                }
            }
            this.UpdateTransform();
        }

        #endregion

        /// <summary>
        /// モデルの外形を更新する
        /// </summary>
        /// <param name="pmx"></param>
        /// <param name="vertex"></param>
        /// <param name="local"></param>
        /// <param name="body"></param>
        /// <param name="joint"></param>
        /// <param name="sk"></param>
        public void UpdateModelShape(PmxS pmx, bool vertex, bool local, bool body, bool joint, bool sk)
        {
            //ボーン位置変形
            this.m_transModel.TransformBonePosition(pmx.BoneList);

            //ボーンの現在姿勢からPmxへの位置転送
            this.m_transModel.TransformBoneTo(pmx.BoneList, this.FixPmx.BoneList);

            // Local axes are recomputed only when asked, after the bone positions are written.
            if (local)
            {
                //ローカル回転のカレントの向きを決定
                this.m_transModel.TransformLocalFixAxis(pmx.BoneList, this.FixPmx.BoneList);
            }

            //剛体位置修正
            if (body)
            {
                // With physics on, bodies take their simulated poses. Otherwise they follow the
                // bones relative to their rest placement in FixPmx.
                if (this.m_physics != null && this.EnablePhysics)
                {
                    this.m_physics.TransformBodyPose(pmx.BodyList);
                }
                else
                {
                    this.m_transModel.TransformBodyPose(pmx.BodyList, this.FixPmx.BodyList);
                }
            }

            //ジョイント位置修正
            if (joint)
            {
                if (this.m_physics != null && this.EnablePhysics)
                {
                    this.m_physics.TransformJointPose(pmx.JointList);
                }
                else
                {
                    this.m_transModel.TransformJointPose(pmx.JointList, pmx.BodyList, this.FixPmx.JointList);
                }
            }

            // Anchors are moved only when asked and when the rest model has a skeleton.
            if (sk && this.FixPmx.Skeleton != null)
            {
                this.m_transModel.TransformAnchorPosition(pmx.Skeleton.AnchorManager.AnchorList, this.FixPmx.Skeleton.AnchorManager.AnchorList);
            }

            if (vertex)
            {
                //物理と合わせるためにFIXからコピー
                for (int i = 0; i < pmx.VertexList.Count; i++)
                {
                    pmx.VertexList[i].Position = this.FixPmx.VertexList[i].Position;
                    pmx.VertexList[i].Normal = this.FixPmx.VertexList[i].Normal;
                }
                // Vertex morphs are applied to the rest positions copied above, and then the
                // positions are skinned by the bone pose.
                this.m_transMorph.UpdateVertex(pmx.VertexList, this.FixPmx.VertexList, false);
                this.m_transModel.TransformPosition(pmx.VertexList, pmx.VertexList, true);
                // Soft body results replace the skinned position and normal of each listed vertex.
                // Indices outside pmx's vertex list are skipped.
                if (this.m_physics != null && this.EnablePhysics)
                {
                    for (int i = 0; i < this.m_physics.SoftBodyPositionOffset.Length; i++)
                    {
                        int index = this.m_physics.SoftBodyPositionOffset[i].Index;
                        if (CP.InRange(pmx.VertexList, index))
                        {
                            pmx.VertexList[index].Position = this.m_physics.SoftBodyPositionOffset[i].Offset;
                            pmx.VertexList[index].Normal = this.m_physics.SoftBodyNormalOffset[i].Offset;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// モデルを初期化
        /// </summary>
        /// <param name="index"></param>
        public void ResetTransform(int index)
        {
            // A negative index resets every bone and empties the transformed-bone table. Otherwise
            // only that bone is reset and removed from the table.
            if (index < 0)
            {
                this.ClearTransformedBone();
                this.m_transModel.ResetTransform();
            }
            else
            {
                this.RemoveTransformedBone(index);
                this.m_transModel.ResetTransform(index);
            }
        }
        /// <summary>
        /// モーフを初期化
        /// </summary>
        public void ResetMorph(bool onlyVertex = false)
        {
            // With onlyVertex, bone, material and other non-vertex weights keep their values,
            // while vertex, group and flip morph weights are set to 0. Without it, every weight is
            // set to 0.
            for (int i = 0; i < this.MorphRate.Length; i++)
            {
                if (onlyVertex)
                {
                    if (this.Pmx.MorphList[i].IsGroup || this.Pmx.MorphList[i].IsFlip)
                    {
                        PmxMorph m = this.Pmx.MorphList[i];
                        for (int j = 0; j < m.OffsetList.Count; j++)
                        {
                            PmxGroupMorph gm = m.OffsetList[j] as PmxGroupMorph;
                            if (CP.InRange(this.Pmx.MorphList, gm.Index))
                            {
                                if (this.Pmx.MorphList[gm.Index].IsVertex)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    else if (!this.Pmx.MorphList[i].IsVertex)
                    {
                        continue;
                    }
                }
                this.MorphRate[i] = 0;
            }
        }


        /// <summary>
        /// 現在のトランスフォームから信頼度付きVPD情報を取得する
        /// </summary>
        /// <returns></returns>
        public Vpd GetCurrentPose()
        {
            // Builds a pose record that holds only the bones and morphs reported as transformed.
            // GetCurrentPose_All passes null for both lists instead.
            VpdTransform trsf = new VpdTransform(this.Pmx, this.m_transModel);
            //ボーンの捜査は列挙せず直接変形させてるのが良さそう
            int[] b = trsf.GetTransformedBoneIndex();
            trsf.SetMorphValues(this.MorphRate);
            int[] m = trsf.GetTransformedMorphIndex();
            Vpd vpd = trsf.GetVpd(b, m);
            return vpd;
        }
        public Vpd GetCurrentPose_All()
        {
            VpdTransform trsf = new VpdTransform(this.Pmx, this.m_transModel);
            trsf.SetMorphValues(this.MorphRate);
            Vpd vpd = trsf.GetVpd(null, null);
            return vpd;
        }
        /// <summary>
        /// ボーンとモーフをトランスフォームに反映させる
        /// </summary>
        /// <param name="text"></param>
        public void SetCurrentPose(string text)
        {
            // Text not recognised as VPD is ignored.
            if (!Vpd.IsVpdText(text)) return;
            Vpd vpd = new Vpd();
            vpd.FromText(text);
            VpdTransform trsf = new VpdTransform(this.Pmx, this.m_transModel);
            // Writes the bone values into the transform model and the morph weights into
            // MorphRate.
            trsf.SetVpd(vpd, this.MorphRate);
            //トランスフォームが行われたボーンの要素を変形リストに記録する
            int[] transBone = trsf.GetTransformedBoneIndex();
            for (int i = 0; i < transBone.Length; i++)
            {
                this.AddTransformedBone(transBone[i]);
            }
            this.UpdateTransform();
            // One undo entry covers the whole pose.
            this.TransUndoManager.SetUndo_Changed();
        }


        #region モーション機能

        private bool m_enableMotion;
        /// <summary>
        /// Defaults to true, so bones and morphs posed by hand are not overwritten by motion
        /// playback.
        /// </summary>
        private bool m_excludeTransformed = true;

        /// <summary>
        /// モーションを再生するか
        /// </summary>
        public bool EnableMotion
        {
            get { return this.m_enableMotion; }
            set
            {
                // The event is raised only on a real change.
                if (this.m_enableMotion == value)
                {
                    return;
                }
                this.m_enableMotion = value;
                if (this.EnableMotionChanged != null)
                {
                    this.EnableMotionChanged(this, EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// モーション再生ON/OFFイベント
        /// </summary>
        public event EventHandler EnableMotionChanged;

        /// <summary>
        /// IKのON/OFFを更新するか
        /// </summary>
        public bool MotionIKEnable { get; set; }
        /// <summary>
        /// IKが切り替わった通知イベント
        /// </summary>
        public event EventHandler IKEnableChanged;

        /// <summary>
        /// モーションが最後再生後は最初から再生するか
        /// </summary>
        public bool MotionLoop { get; set; }

        /// <summary>
        /// モーション範囲開始
        /// </summary>
        public int MotionRangeSt { get; set; }
        /// <summary>
        /// モーション範囲終了
        /// </summary>
        public int MotionRangeEd { get; set; }
        /// <summary>
        /// 現在のフレーム
        /// </summary>
        public int CurrentFrame { get; set; }
        /// <summary>
        /// 1フレーム進める
        /// </summary>
        public void MoveNextFrame()
        {
            // Advances two frames per call below 60 updates per second and one frame otherwise. At
            // 30 updates per second, 30 calls add 60.
            this.CurrentFrame++;
            if (this.RealtimeUpdateFPS < 60)
            {
                this.CurrentFrame++;
            }
        }
        /// <summary>
        /// 1フレーム戻す
        /// </summary>
        public void MovePrevFrame()
        {
            this.CurrentFrame--;
            if (this.RealtimeUpdateFPS < 60)
            {
                this.CurrentFrame--;
            }
        }

        /// <summary>
        /// モデルのモーションを操作するクラス
        /// </summary>
        public VmdModelMotion Motion
        {
            get
            {
                // Created on first access. A VMD path set earlier is loaded into the new player.
                if (this.m_motion == null)
                {
                    this.InitializeMotion();
                    if (!string.IsNullOrEmpty(this.m_vmdPath))
                    {
                        this.UpdateVmd();
                    }
                }
                return this.m_motion;
            }
        }
        /// <summary>
        /// トランスフォーム操作が行われたボーンとモーフをモーション再生から除外する
        /// </summary>
        public bool ExcludeTransformed
        {
            get { return this.m_excludeTransformed; }
            set
            {
                if (this.m_excludeTransformed == value)
                {
                    return;
                }
                this.m_excludeTransformed = value;
                if (this.ExcludeTransformedChanged != null)
                {
                    this.ExcludeTransformedChanged(this, EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// トランスフォーム操作が行われたボーンとモーフをモーション再生から除外するイベント
        /// </summary>
        public event EventHandler ExcludeTransformedChanged;

        /// <summary> 適用されるVMDのパス </summary>
        public string VmdPath { get { return this.m_vmdPath; } }

        /// <summary>
        /// モーションパラメータの初期化
        /// </summary>
        private void InitializeMotionParameter()
        {
            this.EnableMotion = false;
            this.MotionIKEnable = true;
            this.MotionLoop = true;
            // -1 means no range limit; see NormalizeFrame.
            this.MotionRangeSt = -1;
            this.MotionRangeEd = -1;
            this.CurrentFrame = 0;
        }

        /// <summary>
        /// Empty means no VMD. UpdateVmd and the Motion getter reload from this path.
        /// </summary>
        private string m_vmdPath = "";
        /// <summary>
        /// モーション再生機能クラス
        /// </summary>
        private VmdModelMotion m_motion;

        /// <summary>
        /// モーション再生クラスを初期化する
        /// </summary>
        private void InitializeMotion()
        {
            // The player shares this class's transform model and morph evaluator, so motion writes
            // straight into the pose that UpdateTransform uses.
            this.m_motion = new VmdModelMotion(this.m_transModel, this.m_transMorph);
        }

        /// <summary>
        /// VMDを読み込む
        /// </summary>
        /// <param name="path"></param>
        public void SetVmd(string path)
        {
            // Reads the file at path. The overload below ignores an empty VMD.
            Vmd vmd = new Vmd(path);
            SetVmd(vmd, path);
        }
        /// <summary>
        /// VMDを設定する
        /// </summary>
        /// <param name="vmd"></param>
        /// <param name="path"></param>
        public void SetVmd(Vmd vmd, string path, bool clear = false)
        {
            try
            {
                // An empty VMD is ignored unless clear is set, so ClearVmd still reaches the
                // player with an empty VMD.
                if (!clear && vmd.MotionList.Count <= 0 && vmd.MorphList.Count <= 0)
                {
                    return;
                }
                // Reading Motion creates the player if needed.
                this.Motion.SetVmd(vmd);
                this.m_vmdPath = path;
            }
            catch (Exception)
            {
                // On failure the path is forgotten so it is not reloaded, and the player is
                // cleared.
                this.m_vmdPath = "";
                this.m_motion.Clear();
            }
        }
        /// <summary>
        /// VMDの適用を解除する
        /// </summary>
        public void ClearVmd()
        {
            this.SetVmd(new Vmd(), "", true);
        }

        /// <summary>
        /// モーション再生クラスに現在のモデルを通知する
        /// </summary>
        public void UpdatePmx_Motion()
        {
            // Does nothing until the motion player exists.
            if (this.m_motion != null)
            {
                this.Motion.UpdatePmx(this.Pmx);
                this.UpdateVmd();
            }
        }
        /// <summary>
        /// モーション再生クラスのVMDを更新する
        /// </summary>
        public void UpdateVmd()
        {
            // Reloads from disk. SetVmd(path) ends in the overload that stores the path again.
            if (!string.IsNullOrEmpty(this.m_vmdPath))
            {
                this.SetVmd(this.m_vmdPath);
            }
        }

        /// <summary>
        /// モーションから変形を更新、次回の更新時に変形を組み込める状態になる
        /// </summary>
        /// <param name="frame"></param>
        /// <returns> 調整済み現在フレーム </returns>
        public int UpdateMotionState(int frame)
        {
            // -1 means nothing was applied. UpdateTransform stores it as the current frame before
            // advancing.
            if (!this.Motion.ExistMotions)
            {
                return -1;
            }
            frame = this.NormalizeFrame(frame);
            // Morph weights from the motion go to the motion's morph state. With
            // ExcludeTransformed, the table of hand-set morphs is passed so they are left out.
            this.Motion.Morph.UpdateMorphValue(this.Motion.GetMorphState(frame), this.ExcludeTransformed ? this.TransformedMorphTable : null);
            if (this.MotionIKEnable)
            {
                // IKEnableChanged is raised only when UpdateIKEnable returns true.
                if (this.Motion.UpdateIKEnable(frame))
                {
                    if (this.IKEnableChanged != null)
                    {
                        this.IKEnableChanged(this, EventArgs.Empty);
                    }
                }
            }
            // Hand-posed bones are left out the same way, through the transformed-bone table.
            this.Motion.UpdateBoneState(frame, this.ExcludeTransformed ? this.Option_Bone.TransformedIndexTable : null);
            return frame;
        }

        /// <summary>
        /// Clamps or wraps frame into a range [st, ed] built from MotionRangeSt, MotionRangeEd and
        /// the motion's last frame.
        /// </summary>
        private int NormalizeFrame(int frame)
        {
            int re = frame;

            int st = this.MotionRangeSt;
            int ed = this.MotionRangeEd;
            // A range with only one end set is dropped: st 10 with ed -1 becomes no range.
            if ((st >= 0 && ed < 0) || (st < 0 && ed >= 0))
            {
                st = -1;
                ed = -1;
            }

            if (st >= 0)
            {
                // Reversed ends are swapped: st 50 with ed 10 becomes 10 to 50.
                if (ed < st) CP.Swap(ref st, ref ed);
            }
            else
            {
                st = 0;
            }
            if (ed >= 0)
            {
                // The end is clamped to the motion's last frame. With no range, the whole motion
                // from frame 0 is used.
                if (this.Motion.LastFrame < ed) ed = this.Motion.LastFrame;
            }
            else
            {
                ed = this.Motion.LastFrame;
            }

            if (this.MotionLoop)
            {
                // With looping, any frame outside the range goes back to st: with range 10 to 50,
                // frames 51 and 5 both become 10.
                if (re < st || ed < re) re = st;
            }
            else
            {
                // Without looping, a frame before the range becomes the range start. A
                // frame past the end holds at the end.
                if (re < st) re = st;
                else if (ed < re) re = ed;
            }
            return re;
        }
        #endregion


        #region リアルタイム更新

        private bool m_realtimeUpdate;

        /// <summary>
        /// リアルタイム更新機能を動かすか
        /// </summary>
        public bool RealtimeUpdate
        {
            get { return this.m_realtimeUpdate; }
            set
            {
                // Turning on starts the threads. Turning off stops them and runs one ordinary
                // UpdateTransform so the display matches the final state. The event is raised only
                // on a change.
                if (this.m_realtimeUpdate == value) return;
                if (value)
                    this.StartRealtimeUpdate();
                else
                {
                    this.EndRealtimeUpdate();
                    this.UpdateTransform();
                }
                if (this.RealtimeUpdateChanged != null)
                    this.RealtimeUpdateChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// リアルタイム更新機能の切り替えイベント
        /// </summary>
        public event EventHandler RealtimeUpdateChanged;

        /// <summary> リアルタイム変形を行うフレーム数/s </summary>
        public int RealtimeUpdateFPS { get; private set; }


        /// <summary>
        /// Turning on creates the stopwatch once, and turning off resets it but keeps the instance.
        /// While it is on, each render tick records its duration into m_tpf.
        /// </summary>
        public bool EnableTPF
        {
            get { return this.m_enableTPF; }
            set
            {
                if (value)
                {
                    if (this.m_tpfSw == null)
                    {
                        this.m_tpfSw = new Stopwatch();
                    }
                }
                else
                {
                    if (this.m_tpfSw != null)
                    {
                        this.m_tpfSw.Reset();
                    }
                }
                this.m_enableTPF = value;
            }
        }

        /// <summary>
        /// Changes only whether DrawFPS includes the rate. The event is raised only on a change.
        /// </summary>
        public bool ShowFPS
        {
            get { return this.m_showFPS; }
            set
            {
                if (this.m_showFPS == value)
                {
                    return;
                }
                this.m_showFPS = value;
                if (this.ShowFPSChanged != null)
                {
                    this.ShowFPSChanged(this, EventArgs.Empty);
                }
            }
        }
        public event EventHandler ShowFPSChanged;

        /// <summary>
        /// リアルタイム変形処理をスレッドで動かす
        /// </summary>
        public void StartRealtimeUpdate()
        {
            // Stops any running threads first, so calling this again restarts them with the
            // current RealtimeUpdateFPS.
            this.EndRealtimeUpdate();

            //描画スレッド
            this.m_renderFrame = new FrameThread();
            this.m_renderFrame.FPS = this.RealtimeUpdateFPS;
            this.m_renderFrame.Tick += Event_RenderTick;

            //fpsスレッド
            this.m_fpsFrame = new FrameThread();
            // FPS 1: Event_FPS_Tick samples the render tick count once per period.
            this.m_fpsFrame.FPS = 1;
            this.m_fpsFrame.Tick += Event_FPS_Tick;
            this.m_fpsFrame.Enable = true;
            this.m_fpsFrame.Run();

            // The render thread starts after the FPS thread. m_realtimeUpdate is set directly,
            // which bypasses the RealtimeUpdate setter and its event.
            this.m_renderFrame.Enable = true;
            this.m_renderFrame.Run();

            this.m_realtimeUpdate = true;
        }
        /// <summary>
        /// リアルタイム変形処理のスレッドを終了する
        /// </summary>
        public void EndRealtimeUpdate()
        {
            // Each thread is disabled, stopped, unhooked, disposed and set to null, so Suspend,
            // Resume and SetFPS skip it afterwards. With nothing running, only the flag is
            // cleared.
            if (this.m_fpsFrame != null)
            {
                this.m_fpsFrame.Enable = false;
                this.m_fpsFrame.Stop();
                try { this.m_fpsFrame.Tick -= Event_FPS_Tick; }
                catch { }
                this.m_fpsFrame.Dispose();
                this.m_fpsFrame = null;
            }

            if (this.m_renderFrame != null)
            {
                this.m_renderFrame.Enable = false;
                this.m_renderFrame.Stop();
                try { this.m_renderFrame.Tick -= Event_RenderTick; }
                catch { }
                this.m_renderFrame.Dispose();
                this.m_renderFrame = null;
            }

            this.m_realtimeUpdate = false;
        }

        /// <summary>
        /// 変形状態の即時更新（リアルタイム用）
        /// </summary>
        public void RealtimeUpdateTransform()
        {
            // The Realtime parameter lets this call pass the realtime check in UpdateTransform.
            this.UpdateTransform(UpdateParameter.Realtime);
        }


        /// <summary> リアルタイム用 描画更新のインスタンス </summary>
        private FrameThread m_renderFrame;
        /// <summary> FPS更新用のインスタンス </summary>
        private FrameThread m_fpsFrame;
        /// <summary>
        /// リアルタイム用 FPS変数:取得した値
        /// </summary>
        private int m_fps;
        /// <summary>
        /// リアルタイム用 FPS変数:カウンタ
        /// </summary>
        private int m_fpsCount;
        /// <summary>
        /// リアルタイム更新を行うメソッド
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_RenderTick(object sender, EventArgs e)
        {
            try
            {
                if (this.EnableTPF && this.m_tpfSw != null)
                {
                    this.m_tpfSw.Restart();
                }
                // Without ControlForm nothing is updated or counted. Invoke waits until the update
                // finishes, so the measured tick time includes the whole update.
                if (this.ControlForm != null)
                {
                    //フレームスレッドはForm側のスレッドでは無いので、
                    //デリゲートを使用してForm側でスレッドを動作させる
                    this.ControlForm.Invoke(new MethodInvoker(this.RealtimeUpdateTransform));

                    //FPS更新
                    this.m_fpsCount++;

                    // Lets the form handle pending messages between ticks.
                    System.Windows.Forms.Application.DoEvents();
                }
                if (this.EnableTPF && this.m_tpfSw != null)
                {
                    this.m_tpfSw.Stop();
                    // m_tpf keeps the longest tick, in milliseconds, since the last FPS sample.
                    this.m_tpf = Math.Max(this.m_tpf, this.m_tpfSw.ElapsedMilliseconds);
                }
            }
            catch (Exception)
            {
            }
        }

        private bool m_enableTPF = false;
        private Stopwatch m_tpfSw;
        /// <summary>
        /// m_tpf is the longest tick in the current period, and m_tpfS is the value from the
        /// previous period that DrawFPS shows.
        /// </summary>
        private long m_tpf;
        private long m_tpfS;

        /// <summary>
        /// テクスチャなどのデバイスにアクセスするオブジェクトを解放するイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_ResetUnload(object sender, EventArgs e)
        {
            // Realtime ticks are paused while device objects are released, and Event_ResetLoad
            // resumes them.
            this.Suspend();
            if (this.m_fpsText != null)
            {
                this.m_fpsText.Dispose();
                this.m_fpsText = null;
            }
        }
        /// <summary>
        /// テクスチャなどのデバイスにアクセスするオブジェクトを読み込むイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_ResetLoad(object sender, EventArgs e)
        {
            this.InitializeFPSText();
            //描画スレッドを開始
            this.Resume();
        }
        /// <summary>
        /// 描画スレッドを停止
        /// </summary>
        public void Suspend()
        {
            // Only the Enable flags change, and the threads keep existing. With realtime updating
            // off, nothing happens.
            if (this.m_renderFrame != null)
            {
                this.m_renderFrame.Enable = false;
                this.m_fpsFrame.Enable = false;
            }
        }
        /// <summary>
        /// 描画スレッドを再開
        /// </summary>
        public void Resume()
        {
            if (this.m_renderFrame != null)
            {
                this.m_renderFrame.Enable = true;
                this.m_fpsFrame.Enable = true;
            }
        }

        /// <summary>
        /// 描画スレッドFPS設定
        /// </summary>
        /// <param name="fps"></param>
        public void SetFPS(int fps)
        {
            // The value is always stored, and applied to the render thread when the threads exist.
            // MoveNextFrame and TransformPhysics also read it and behave differently below 60.
            this.RealtimeUpdateFPS = fps;
            //実行中なら反映させておく
            if (this.m_fpsFrame != null)
            {
                this.m_renderFrame.FPS = this.RealtimeUpdateFPS;
            }
        }

        /// <summary>
        /// FPS表示更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_FPS_Tick(object sender, EventArgs e)
        {
            try
            {
                // The rate shown is the number of render ticks counted since the previous FPS
                // tick. Both counters then start again from 0.
                this.m_fps = this.m_fpsCount;
                this.m_fpsCount = 0;

                this.m_tpfS = this.m_tpf;
                this.m_tpf = 0;
            }
            catch (Exception)
            { }
        }

        #region FPS
        /// <summary>
        /// FPS描画文字初期化
        /// </summary>
        private void InitializeFPSText()
        {
            // Created again after each device reset.
            this.m_fpsText = new Text(this.Manager.Direct3DDevice);
            this.m_fpsText.Color = Color.Orange;
            this.m_fpsText.X = 20;
            this.m_fpsText.Y = 20;
        }
        private bool m_showFPS;
        /// <summary> FPS描画 </summary>
        private Text m_fpsText;

        /// <summary>
        /// Builds "FPS : n" when realtime updating and ShowFPS are both on, adding the longest tick
        /// time if EnableTPF is set, then adds the frame when motion is on. Nothing is drawn if the
        /// text stays empty.
        /// </summary>
        private void DrawFPS(object sender, EventArgs e)
        {
            try
            {
                if (this.m_fpsText != null)
                {
                    string fpsText = "";
                    if (this.RealtimeUpdate && this.ShowFPS)
                    {
                        fpsText += "FPS : " + this.m_fps.ToString();
                        if (this.EnableTPF)
                        {
                            fpsText += " (max:" + this.m_tpfS.ToString() + "[ms])";
                        }
                    }
                    if (this.EnableMotion)
                    {
                        if (fpsText.Length > 0)
                        {
                            fpsText += " / ";
                        }
                        // Shows CurrentFrame divided by 2 with integer division: 61 shows 30.
                        fpsText += "Frame : " + (this.CurrentFrame / 2).ToString();
                    }
                    if (fpsText.Length > 0)
                    {
                        this.m_fpsText.DrawText(fpsText);
                    }
                }
            }
            catch (Exception)
            { }
        }
        #endregion

        #endregion

        #region 物理関連

        /// <summary> 物理計算を行うか </summary>
        public bool EnablePhysics
        {
            get { return this.m_enablePhysics; }
            set
            {
                // Turning on with a model loaded rebuilds physics from the rest model. The flag is
                // stored and the event raised on every set, even when the value does not change.
                if (value && this.FixPmx != null)
                {
                    this.Physics.ReconstructPhysics();
                    this.Physics.SetObject(this.FixPmx);
                }
                this.m_enablePhysics = value;
                if (this.EnablePhysicsChanged != null)
                {
                    this.EnablePhysicsChanged(this, EventArgs.Empty);
                }
            }
        }
        /// <summary> 物理計算を行うか 切り替え通知イベント </summary>
        public event EventHandler EnablePhysicsChanged;

        /// <summary>
        /// 物理計算の設定と実行を行うクラス
        /// </summary>
        public TransformPhysics Physics { get { return this.m_physics; } }

        /// <summary>
        /// 物理計算を行うか
        /// </summary>
        private bool m_enablePhysics;
        /// <summary>
        /// 物理計算を行うクラス
        /// </summary>
        private TransformPhysics m_physics;

        /// <summary>
        /// 物理計算クラスを初期化する
        /// </summary>
        private void InitializePhysics()
        {
            // Any earlier instance is disposed before the new one replaces it.
            this.ReleasePhysics();
            this.m_physics = new TransformPhysics();
        }
        private void ReleasePhysics()
        {
            if (this.m_physics != null)
            {
                this.m_physics.Dispose();
                this.m_physics = null;
            }
        }

        /// <summary> 強制的にPostBody処理を行う </summary>
        public bool ForcePostBody { get; set; }

        /// <summary>
        /// 物理インパルスを適用する
        /// </summary>
        private void ApplyImpulse()
        {
            // Impulse offsets are indexed by rigid body. An enabled entry either clears the body's
            // forces or applies two impulse/torque pairs: the world pair with false and the local
            // pair with true.
            for (int i = 0; i < this.m_transMorph.ImpulseOffset.Length; i++)
            {
                if (this.m_transMorph.ImpulseOffset[i].Enable)
                {
                    if (this.m_transMorph.ImpulseOffset[i].ClearForce)
                    {
                        this.m_physics.ClearBodyForce(i);
                    }
                    else
                    {
                        this.m_physics.ApplyBodyImpulse(i, false,
                            ref this.m_transMorph.ImpulseOffset[i].Impulse,
                            ref this.m_transMorph.ImpulseOffset[i].Torque);
                        this.m_physics.ApplyBodyImpulse(i, true,
                            ref this.m_transMorph.ImpulseOffset[i].LocalImpulse,
                            ref this.m_transMorph.ImpulseOffset[i].LocalTorque);
                    }
                }
            }
        }

        /// <summary>
        /// 物理演算を行う
        /// </summary>
        private void TransformPhysics()
        {
            // The order matters: pinned soft body vertices and body transforms are set from the
            // current bones, impulses are applied, the world is stepped, and the simulated results
            // are written back to the bones.
            if (!this.EnablePhysics)
            {
                return;
            }
            this.m_physics.TransformPinVertexPositions(this.TransformModel, true);
            this.m_physics.SetBodyTransform(this.TransformModel, true);
            this.ApplyImpulse();

            // Step(1) returns false on failure. Below 60 updates per second, a second step with
            // fresh impulses follows, so 30 updates per second give 60 steps per second.
            bool flag = this.m_physics.Step(1);
            if (flag && this.RealtimeUpdateFPS < 60)
            {
                //60fps未満なら1フレーム更新を増やす
                this.ApplyImpulse();
                flag = this.m_physics.Step(1);
            }
            if (!flag)
            {
                // A failed step turns physics off through the setter, which also raises
                // EnablePhysicsChanged.
                MessageBox.Show("物理演算に失敗しました.一時的に物理演算をOFFにします.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.EnablePhysics = false;
                return;
            }

            this.m_physics.NearSoftBodyAnchors(this.TransformModel);
            if (this.m_physics.InnerLock)
            {
                this.m_physics.PullFarBodys();
            }
            this.m_physics.UpdateBoneTransform(this.TransformModel, true);

            if (this.m_physics.EnableBoneFit)
            {
                this.m_physics.FitBodyToBone(this.TransformModel);
            }

            //物理で上書きされたボーンのローカルパラメータを再構成
            for (int i = 0; i < this.TransformModel.Transform.Length; i++)
            {
                // Physics overwrote the bone transforms, so each bone's local parameters are
                // recomputed to match, and later edits start from the simulated pose.
                this.TransformModel[i].ReParameter_LocalFromTransform();
            }
        }

        /// <summary>
        /// Post変形後のボーントランスフォームのみ更新
        /// </summary>
        private void PostBodyTransform()
        {
            // Used after a motion wrap or when ForcePostBody is set. Bodies are reset to the
            // current bone pose without a step, joints are normalized and forces cleared, so the
            // next step starts from the bone pose without leftover forces.
            if (!this.EnablePhysics)
            {
                return;
            }

            this.TransformModel.GetTransformMatrix();
            m_physics.SetBodyTransform(this.TransformModel, false);
            m_physics.NormalizeJoint();
            this.m_physics.ClearBodyForces();
        }

        #endregion
    }
}
