/*
 * Builds a 3D manipulator gizmo from twelve handle meshes (move, rotate and scale for each axis,
 * plus three alternative center handles), draws it over the scene each frame and finds which
 * handle lies under a screen point. Construction loads meshes from embedded resources, makes the Y
 * and Z variants by rotating rotated copies of the X mesh, colors them and snapshots each material
 * so that selection highlighting can be undone. Draw aligns the handles to the camera when
 * FitScreen is set, rescales them to a view-normalized size at Position, and draws the axis lines
 * and then the meshes. SelectPoint casts a ray, keeps the nearest permitted hit and rewrites the
 * selection flags and CrossPoint. The line drawer is released and recreated through the manager's
 * device reset events.
 */
using System;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using System.Drawing;
using PmxEditor;
using PmxLib;
using System.IO;
using PmxEditorCore.Properties;

namespace PmxViewForm
{
    /// <summary>
    /// Renders through the Draw override of DrawOption. Dispose releases the twelve models and the
    /// line drawer.
    /// </summary>
    class DrawHandleObject : DrawOption, IDisposable
    {
        /// <summary>
        /// ハンドルオブジェクト各種デフォルト長さ
        /// </summary>
        public const float DefaultLineLength = 15.0f;
        /// <summary>
        /// Axis line length used when move handles are off but scale handles are on. It equals the
        /// 5-unit offset given to the scale boxes in InitializeObject.
        /// </summary>
        public const float DefaultLineLength_Short = 5.0f;

        /// <summary>
        /// ハンドルオブジェクト
        /// 
        /// 0-2 : MoveX, MoveY, MoveZ
        /// 3-5 : RotateX, RotateY, RotateZ
        /// 6-8 : ScaleX, ScaleY, ScaleZ
        /// 9-11 : CenterMove, CenterRotate, CenterScale
        /// </summary>
        public PmxModel[] HandleObject { get; private set; }
        
        #region Handle accessor
        /// <summary>
        /// These indices are fixed. SelectPoint hard-codes 6 to 8 as the scale handles, and
        /// CenterType hard-codes 9 to 11.
        /// </summary>
        public PmxModel MoveX { get { return HandleObject[0]; } private set { HandleObject[0] = value; } }
        public PmxModel MoveY { get { return HandleObject[1]; } private set { HandleObject[1] = value; } }
        public PmxModel MoveZ { get { return HandleObject[2]; } private set { HandleObject[2] = value; } }
        public PmxModel RotateX { get { return HandleObject[3]; } private set { HandleObject[3] = value; } }
        public PmxModel RotateY { get { return HandleObject[4]; } private set { HandleObject[4] = value; } }
        public PmxModel RotateZ { get { return HandleObject[5]; } private set { HandleObject[5] = value; } }
        public PmxModel ScaleX { get { return HandleObject[6]; } private set { HandleObject[6] = value; } }
        public PmxModel ScaleY { get { return HandleObject[7]; } private set { HandleObject[7] = value; } }
        public PmxModel ScaleZ { get { return HandleObject[8]; } private set { HandleObject[8] = value; } }
        public PmxModel CenterMove { get { return HandleObject[9]; } private set { HandleObject[9] = value; } }
        public PmxModel CenterRotate { get { return HandleObject[10]; } private set { HandleObject[10] = value; } }
        public PmxModel CenterScale { get { return HandleObject[11]; } private set { HandleObject[11] = value; } }
        
        /// <summary>
        /// Resolves through the current CenterType, so both get and set act on whichever of slots 9
        /// to 11 is active.
        /// </summary>
        public PmxModel Center { get { return HandleObject[GetCenterIndex(CenterType)]; } private set { HandleObject[GetCenterIndex(CenterType)] = value; } }

        CenterObjectType m_centerType;
        public CenterObjectType CenterType
        {
            get { return m_centerType; }
            // After the set, exactly one of the three center handles is enabled. For example,
            // setting Rotate disables 9, 10 and 11 and then re-enables 10. Null falls through to
            // index 11, so CenterScale is shown.
            set
            {
                m_centerType = value;
                HandleObject[9].Enable = false;
                HandleObject[10].Enable = false;
                HandleObject[11].Enable = false;
                HandleObject[GetCenterIndex(m_centerType)].Enable = true;
            }
        }
        public int GetCenterIndex(CenterObjectType ct)
        {
            // The default covers Null and any unlisted value: with twelve handles it is 11.
            int ret = HandleObject.Length - 1;
            switch (ct)
            {
                case CenterObjectType.Move:
                    ret = 9;
                    break;
                case CenterObjectType.Rotate:
                    ret = 10;
                    break;
                case CenterObjectType.Scale:
                    ret = 11;
                    break;
            }
            return ret;
        }
        public int GetCenterIndex()
        { 
            return GetCenterIndex(CenterType);
        }
        #endregion

        #region LineDrawer
        public Color4 LineColor;
        /// <summary>
        /// Null between ResetUnload and ResetLoad, while the device is being reset.
        /// </summary>
        Line m_line;
        /// <summary>
        /// Index 0 is the origin, and indices 1 to 3 are the endpoints of the X, Y and Z axis lines
        /// in handle-local space.
        /// </summary>
        Vector3[] m_linePos; //ハンドルオブジェクトの座標位置

        public float LineLength
        {
            // Reads only the X endpoint. The setter keeps all three axes equal, so this stands for
            // all of them.
            get { return m_linePos[1].X; }
            set
            {
                m_linePos[1] = new Vector3(value, 0, 0);
                m_linePos[2] = new Vector3(0, value, 0);
                // Z points to negative Z, which matches the direction the X mesh is rotated into
                // for the Z handles. A length of 0 makes Draw skip the lines.
                m_linePos[3] = new Vector3(0, 0, -value);
            }
        }
        #endregion

        /// <summary>
        /// 中心座標(親ボーンがない場合)
        /// </summary>
        public Vector3 Position;

        /// <summary>
        /// ハンドルオブジェクトの向きを操作します
        /// PMDエディタ準拠(Original, World, View)に対応
        /// </summary>
        public Matrix Rotation
        {
            get; private set;
        }


        /// <summary>
        /// ハンドルオブジェクトの向きを変更します
        /// PMDエディタ準拠(Original, World, View)に対応
        /// </summary>
        /// <param name="rm"></param>
        public void SetRotation(ref Matrix rm)
        {
            // Every handle gets the same rotation, so handle 0's world matrix (LocalWorldMatrix)
            // stays valid for the whole gizmo.
            for (int i = 0; i < HandleObject.Length; i++)
            {
                //回転行列を適用させてからワールド行列の作成
                //行列計算が入っているので処理としては重い部類
                HandleObject[i].Parameter.RotateMatrix = rm;
                HandleObject[i].UpdateWorldMatrix();
            }
            Rotation = rm;
        }

        /// <summary>
        /// ハンドルオブジェクト長さ
        /// </summary>
        public float Size { get; set; }


        /// <summary>
        /// Each handle's unhighlighted material, restored when it is deselected. SetObjectColor and
        /// InitializeObject refresh it.
        /// </summary>
        PmxMaterial[] m_orgMaterial; //オブジェクトの元々の色
        bool[] m_selected; //オブジェクトのセレクトフラグ
        /// <summary>
        /// 選択状態の色
        /// </summary>
        public PEPlugin.SDX.V4 SelectMaterialColor
        { 
            get; set;
        }
        
        /// <summary>
        /// 指定オブジェクトのセレクトフラグの取得、変更を行います
        /// </summary>
        /// <param name="ix"></param>
        /// <param name="flag"></param>
        public void SetSelected(int ix, bool flag)
        {
            // Returning on no change skips redundant material updates. It also means a restore
            // only happens on a true-to-false transition.
            if (m_selected[ix] == flag) { return; }
            m_selected[ix] = flag;

            if (flag)
            {
                // Highlighting edits the live material in place. Diffuse takes the selection color
                // with its alpha, and Ambient takes its RGB part.
                HandleObject[ix].Pmx.MaterialList[0].Diffuse = SelectMaterialColor;
                HandleObject[ix].Pmx.MaterialList[0].Ambient = SelectMaterialColor.ToV3();
            }
            else
            {
                // Deselecting installs a clone of the snapshot instead of editing the colors back.
                HandleObject[ix].Pmx.MaterialList[0] = m_orgMaterial[ix].Clone();
            }
            // Pushes the changed material to the model; without this call the color change would
            // not be drawn.
            HandleObject[ix].UpdateModel(PmxModel.UpdateType.Material);
        }
        public bool GetSelected(int ix)
        {
            return m_selected[ix];
        }
        public void SetAllSelected(bool flag)
        {
            for (int i = 0; i < m_selected.Length; i++)
                SetSelected(i, flag);
        }

        #region Select accessor

        public bool Selected_MoveX { get { return GetSelected(0); } set { SetSelected(0, value); } }
        public bool Selected_MoveY { get { return GetSelected(1); } set { SetSelected(1, value); } }
        public bool Selected_MoveZ { get { return GetSelected(2); } set { SetSelected(2, value); } }
        public bool Selected_RotateX { get { return GetSelected(3); } set { SetSelected(3, value); } }
        public bool Selected_RotateY { get { return GetSelected(4); } set { SetSelected(4, value); } }
        public bool Selected_RotateZ { get { return GetSelected(5); } set { SetSelected(5, value); } }
        public bool Selected_ScaleX { get { return GetSelected(6); } set { SetSelected(6, value); } }
        public bool Selected_ScaleY { get { return GetSelected(7); } set { SetSelected(7, value); } }
        public bool Selected_ScaleZ { get { return GetSelected(8); } set { SetSelected(8, value); } }
        /// <summary>
        /// Follows the current CenterType, so the flag it reads changes when CenterType changes.
        /// </summary>
        public bool Selected_Center { get { return GetSelected(GetCenterIndex(CenterType)); } set { SetSelected(GetCenterIndex(CenterType), value); } }
        #endregion

        /// <summary>
        /// 選択状態を返します
        /// </summary>
        public bool ExistSelected
        {
            get
            {
                // True as soon as any of the twelve flags is set, and false for an all-clear
                // array.
                bool ret = false;
                for (int i = 0; i < m_selected.Length; i++)
                {
                    if (m_selected[i])
                    {
                        ret = true;
                        break;
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// 操作のハンドルオブジェクトの選択状態を返します
        /// </summary>
        /// <returns></returns>
        public SelectType GetSelectType()
        {
            // The first set flag in index order wins, with the active center checked last. If
            // MoveY and the center were both flagged, MoveY would be returned. SelectPoint leaves
            // at most one flag set.
            SelectType ret = SelectType.None;
            if (Selected_MoveX) { ret = SelectType.MoveX; }
            else if (Selected_MoveY) { ret = SelectType.MoveY; }
            else if (Selected_MoveZ) { ret = SelectType.MoveZ; }
            else if (Selected_RotateX) { ret = SelectType.RotateX; }
            else if (Selected_RotateY) { ret = SelectType.RotateY; }
            else if (Selected_RotateZ) { ret = SelectType.RotateZ; }
            else if (Selected_ScaleX) { ret = SelectType.ScaleX; }
            else if (Selected_ScaleY) { ret = SelectType.ScaleY; }
            else if (Selected_ScaleZ) { ret = SelectType.ScaleZ; }
            else if (Selected_Center) { ret = SelectType.Center; }
            return ret;
        }

        /// <summary>
        /// When true, SelectPoint stops scanning as soon as the active center handle is the nearest
        /// hit so far.
        /// </summary>
        public bool FirstSelectCenter { get; set; }

        public enum SelectType
        {
            None,
            MoveX,
            MoveY,
            MoveZ,
            RotateX,
            RotateY,
            RotateZ,
            ScaleX,
            ScaleY,
            ScaleZ,
            Center,
        }

        public enum CenterObjectType
        {
            /// <summary>
            /// GetCenterIndex maps Null to index 11 through its default branch.
            /// </summary>
            Null,
            Move,
            Rotate,
            Scale,
        }

        /// <summary>
        /// 選択時のハンドルとの交点
        /// </summary>
        public Vector3 CrossPoint { get; private set; }

        /// <summary>
        /// Size multiplied by the camera's normalization factor at Position, recomputed on every
        /// SetNormalizeScale call.
        /// </summary>
        public float ViewScale { get; private set; }
        /// <summary>
        /// When true, Draw replaces Rotation with the camera's screen-fit matrix every frame.
        /// </summary>
        public bool FitScreen { get; set; }

        /// <summary>
        /// Applied to every handle's diffuse alpha during initialization and captured in the
        /// material snapshots.
        /// </summary>
        float m_alpha_nonSelect = 0.7f; //非選択オブジェクトに対する透過

        public DrawHandleObject (SDXLib.D3DManager manager)
            :base(manager)
        {
            // Both arrays are sized before InitializeObject, because it indexes them through the
            // accessors and loops over their length.
            const int lineCount = 12;
            HandleObject = new PmxModel[lineCount];
            FirstSelectCenter = true;
            m_selected = new bool[lineCount];

            InitializeObject();

            Manager.ResetUnload += Event_ResetUnload;
            Manager.ResetLoad += Event_ResetLoad;
        }

        /// <summary>
        /// Releases the line drawer before the device reset so it can be rebuilt on the new device.
        /// </summary>
        void Event_ResetUnload(object sender, EventArgs e)
        {
            if (m_line != null)
            {
                m_line.Dispose();
                m_line = null;
            }
        }
        void Event_ResetLoad(object sender, EventArgs e)
        {
            // Recreates the drawer on the current device with the same antialias setting used in
            // InitializeObject.
            m_line = new Line(Manager.Direct3DDevice);
            m_line.Antialias = true;
        }

        void InitializeObject()
        {
            //回転行列で軸を変更
            float pi90 = (float)(Math.PI * 0.5);
            // With SlimDX row vectors, RotationZ by 90 degrees turns +X into +Y, and RotationY by
            // 90 degrees turns +X into -Z. So cz becomes the Y handle and cx the Z handle.
            var kaitenXY = Matrix.RotationY(pi90);
            var kaitenXZ = Matrix.RotationZ(pi90);

            // These only set Diffuse. Ambient is derived from Diffuse later, in the material loop.
            Action<PmxS> colR = pmx =>
                {
                    pmx.MaterialList[0].Diffuse = (new PEPlugin.SDX.V4(0.8f, 0, 0, 1.0f));
                };
            Action<PmxS> colG = pmx =>
                {
                    pmx.MaterialList[0].Diffuse = (new PEPlugin.SDX.V4(0, 0.8f, 0, 1.0f));
                };
            Action<PmxS> colB = pmx =>
                {
                    pmx.MaterialList[0].Diffuse = (new PEPlugin.SDX.V4(0, 0, 0.8f, 1.0f));
                };

            //移動ハンドルの生成
            var cy = new PmxS();
            using (var mem = new MemoryStream(PmxEditorCore.Properties.Resources.opMovX))
                cy.FromStreamEx(mem);
            colR(cy);

            // Each variant is cloned from the X mesh before transforming, so cy itself stays along
            // X.
            var cz = cy.Clone();
            TransformPmx(cz, kaitenXZ);
            colG(cz);

            var cx = cy.Clone();
            TransformPmx(cx, kaitenXY);
            colB(cx);

            //回転ハンドルの生成
            var rotx = new PmxS();
            using (var mem = new MemoryStream(PmxEditorCore.Properties.Resources.opRotX))
                rotx.FromStreamEx(mem);
            colR(rotx);

            var roty = rotx.Clone();
            TransformPmx(roty, kaitenXZ);
            colG(roty);
            
            var rotz = rotx.Clone();
            TransformPmx(rotz, kaitenXY);
            colB(rotz);

            //拡大縮小の基礎生成
            var bo = new PmxS();
            using (var mem = new MemoryStream(PmxEditorCore.Properties.Resources.opBox))
                bo.FromStreamEx(mem);

            //Yを基点に平行移動、回転の後にセレクトカラー
            var cent = bo.Clone();
            // The box is moved 5 units along +X before the Y and Z copies are rotated, so each
            // scale box sits 5 units out on its axis. The untouched bo stays at the origin and
            // becomes CenterScale.
            var transla = Matrix.Translation(5, 0, 0);     // translation(designated position)
            TransformPmx(cent, transla);
            colR(cent);

            var scaly = cent.Clone();
            TransformPmx(scaly, kaitenXZ);
            colG(scaly);
            
            var scalz = cent.Clone();
            TransformPmx(scalz, kaitenXY);
            colB(scalz);

            var hb_cmove = new PmxS();
            using (var mem = new MemoryStream(PmxEditorCore.Properties.Resources.opCry))
                hb_cmove.FromStreamEx(mem);

            var hb_crotate = new PmxS();
            using (var mem = new MemoryStream(PmxEditorCore.Properties.Resources.opSph))
                hb_crotate.FromStreamEx(mem);

            // The models must exist before the accessors below call InitializePMX on them.
            for (int i = 0; i < HandleObject.Length; i++)
                HandleObject[i] = new PmxModel(Manager, false);

            MoveX.InitializePMX(cy);
            MoveY.InitializePMX(cz);
            MoveZ.InitializePMX(cx);
            RotateX.InitializePMX(rotx);
            RotateY.InitializePMX(roty);
            RotateZ.InitializePMX(rotz);
            ScaleX.InitializePMX(cent);
            ScaleY.InitializePMX(scaly);
            ScaleZ.InitializePMX(scalz);
            CenterMove.InitializePMX(hb_cmove);
            CenterRotate.InitializePMX(hb_crotate);
            CenterScale.InitializePMX(bo);

            //元色格納
            m_orgMaterial = new PmxMaterial[HandleObject.Length];
            // The 0.8 alpha is kept on highlight, because SetSelected copies the whole color into
            // Diffuse.
            SelectMaterialColor = new PEPlugin.SDX.V4(1.0f, 1.0f, 0, 0.8f); //黄色

            // m_orgMaterial must already be allocated, since SetObjectColor writes into it. The
            // loop below takes a fresh snapshot anyway.
            SetObjectColor(9, new PEPlugin.SDX.V4(0f, 1.0f, 0.5f, 1.0f));	//水色
            SetObjectColor(10, new PEPlugin.SDX.V4(0.75f, 0, 1.0f, 1.0f));	//紫色
            SetObjectColor(11, new PEPlugin.SDX.V4(0.2f, 0.2f, 0.2f, 1.0f));	//灰色

            for (int i = 0; i < HandleObject.Length; i++)
            {
                // This enables all twelve handles. CenterType and SetEditEnable at the end then
                // switch the unused ones off.
                HandleObject[i].Enable = true;
                PmxMaterial mat = HandleObject[i].Pmx.MaterialList[0];
                // Ambient is taken before the alpha change. For example, center move diffuse (0,
                // 1, 0.5, 1) gives ambient (0, 1, 0.5), then diffuse alpha becomes 0.7 and that
                // state is snapshotted.
                mat.Ambient = mat.Diffuse.ToColor3();
                mat.Diffuse.Alpha = m_alpha_nonSelect;
                HandleObject[i].UpdateModel(PmxModel.UpdateType.Material);
                m_orgMaterial[i] = HandleObject[i].Pmx.MaterialList[0].Clone();
            }


            //大きさ
            Size = 1.0f;

            //線描画部分の初期化
            m_line = new Line(Manager.Direct3DDevice);
            m_line.Antialias = true;
            // Holds the origin plus the +X, +Y and -Z endpoints that LineLength fills in.
            m_linePos = new Vector3[4]; //原点と{X上, Y上, Z下}を描画
            m_linePos[0] = new Vector3(0, 0, 0);
            LineColor = new Color4(Color.Pink);
            // Leaves CenterMove as the only enabled center handle.
            CenterType = CenterObjectType.Move;
            // Also sets LineLength, so it must run after m_linePos is allocated.
            SetEditEnable(true, true, true);
        }

        /// <summary>
        /// Handle meshes have no bone weights, so only positions and normals are touched.
        /// </summary>
        void TransformPmx(PmxS pmx, Matrix m)
        {
            //頂点と法線を変換
            //bvもあるけどハンドルには使わないので
            for (int i = 0; i < pmx.VertexList.Count; i++)
            {
                var v = pmx.VertexList[i];
                v.Position = Vector3.TransformCoordinate(v.Position, m);
                // TransformNormal ignores translation, so the 5-unit shift of the scale boxes
                // leaves their normals unchanged.
                v.Normal = Vector3.TransformNormal(v.Normal, m);
            }
        }
        /// <summary>
        /// Sets Diffuse and Ambient and refreshes the snapshot. No UpdateModel call is made here,
        /// and the non-selected alpha is not applied.
        /// </summary>
        public void SetObjectColor(int index, PEPlugin.SDX.V4 col)
        {
            HandleObject[index].Pmx.MaterialList[0].Diffuse=(col);
            HandleObject[index].Pmx.MaterialList[0].Ambient = col.ToColor3();
            m_orgMaterial[index] = HandleObject[index].Pmx.MaterialList[0].Clone();
        }

        public void SetNormalizeScale()
        {
            // Keeps the gizmo a constant apparent size. For example, with Size 1 and a camera
            // factor of 0.02, each handle is scaled by 0.02 on all axes.
            float scale = Size * Manager.Camera.GetNormalizeScale(ref Position);
            var s = new Vector3(scale, scale, scale);

            ViewScale = scale;

            for (int i = 0; i < HandleObject.Length; i++)
            {
                HandleObject[i].Parameter.Position = Position;
                HandleObject[i].Parameter.Scale = s;
                // Position and Scale are written to every handle so that they stay aligned with
                // LocalWorldMatrix.
                HandleObject[i].UpdateWorldMatrix();
            }
        }

        /// <summary>
        /// Handle 0 stands for the whole gizmo, because SetRotation and SetNormalizeScale give
        /// every handle the same parameters.
        /// </summary>
        public Matrix LocalWorldMatrix { get { return HandleObject[0].WorldMatrix;} }

        public void SetEditEnable(bool move, bool rotate, bool scale)
        {
            MoveX.Enable = move;
            MoveY.Enable = move;
            MoveZ.Enable = move;
            RotateX.Enable = rotate;
            RotateY.Enable = rotate;
            RotateZ.Enable = rotate;
            ScaleX.Enable = scale;
            ScaleY.Enable = scale;
            ScaleZ.Enable = scale;

            // Move handles get full-length lines, scale-only gets short ones, and rotate-only gets
            // none, which Draw then skips.
            if (move) { LineLength = DefaultLineLength; }
            else if (scale) { LineLength = DefaultLineLength_Short; }
            else { LineLength = 0; }
        }
        public void GetEditEnable(out bool move, out bool rotate, out bool scale)
        {
            // The X handles are read as representatives, since SetEditEnable always sets all three
            // axes of a group together.
            move = MoveX.Enable;
            rotate = RotateX.Enable;
            scale = ScaleX.Enable;
        }

        protected override void Draw(object sender, SDXLib.D3DManager.RenderEventArgs e)
        {
            if (!Enable) { return; }
            try
            {
                var device = Manager.Direct3DDevice;

                //Zバッファのクリア
                device.Clear(ClearFlags.ZBuffer, 0, 1.0f, 0);

                //zソート
                Manager.SetZEnableState(false);

                //アンビエント色を変更
                //余計なシェーダ呼び出しを減らすためにライトのアンビエントカラーを白に固定
                Manager.SetAmbientState(System.Drawing.Color.White);
                //ライトカラー変更
                var prevlightcol = Manager.GetLightColor();
                Manager.SetLightColor(new Color4(Color.Gray));

                //スクリーン座標ならカメラの方向に回転をかける
                if (FitScreen)
                {
                    // Must run before SetNormalizeScale, which rebuilds the world matrices again
                    // with this rotation.
                    var mat = Manager.Camera.GetScreenFitMatrix();
                    SetRotation(ref mat);
                }

                //正規化した大きさでオブジェクトの場所まで移動
                SetNormalizeScale();


                #region 軸描画
                if (LineLength > 0)
                {
                    // The axis endpoints are local, so handle 0's world matrix is combined with
                    // the device view and projection matrices.
                    var worldViewProjection = LocalWorldMatrix * device.GetTransform(TransformState.View) * device.GetTransform(TransformState.Projection);
                    var isDraw = new bool[m_linePos.Length];
                    var apex2D = new Vector2[m_linePos.Length];

                    for (int i = 0; i < m_linePos.Length; i++)
                    {
                        var apex = Vector3.Project(m_linePos[i], device.Viewport.X, device.Viewport.Y,
                            device.Viewport.Width, device.Viewport.Height, device.Viewport.MinZ, device.Viewport.MaxZ, worldViewProjection);
                        // A projected depth within 0 to 1 counts as drawable. A line is drawn only
                        // when both the origin and its endpoint pass this test.
                        isDraw[i] = ((0 <= apex.Z) && (apex.Z <= 1));
                        apex2D[i] = new Vector2(apex.X, apex.Y);
                    }

                    if (isDraw[0])
                    {
                        if (isDraw[1]) { m_line.Draw(new[] { apex2D[0], apex2D[1] }, LineColor); }
                        if (isDraw[2]) { m_line.Draw(new[] { apex2D[0], apex2D[2] }, LineColor); }
                        if (isDraw[3]) { m_line.Draw(new[] { apex2D[0], apex2D[3] }, LineColor); }
                    }
                }
                #endregion

                // The meshes are drawn after the lines, so handles appear over the axis lines.
                for (int i = 0; i < HandleObject.Length; i++)
                    HandleObject[i].Draw(this, e);

                // Restores the depth, ambient and light state changed at the start of Draw.
                Manager.ResetZEnableState();
                Manager.ResetAmbientState();
                Manager.SetLightColor(prevlightcol);
            }
            catch (Exception ){}
        }

        void PointToRay(System.Drawing.Point p, out Vector3 org, out Vector3 dir)
        {
            var device = Manager.Direct3DDevice;
            var world = device.GetTransform(TransformState.World);
            // The device world transform is swapped to LocalWorldMatrix only for the duration of
            // the CE.GetScreenZRay call, and the previous one is put back.
            device.SetTransform(TransformState.World, LocalWorldMatrix);
            CE.GetScreenZRay(device, p, out org, out dir);
            device.SetTransform(TransformState.World, world);
        }

        /// <summary>
        /// 指定座標のハンドルオブジェクトを選択します
        /// </summary>
        public bool SelectPoint(System.Drawing.Point p)
        {
            // -1 and float.MaxValue mean no hit yet.
            int selectIndex = -1;
            float selectDistance = float.MaxValue;
            Vector3 org, dir;

            PointToRay(p, out org, out dir);

            var centerIdx = GetCenterIndex(CenterType);
            // The scan runs from 11 down to 0, so the center handles are tested before the scale
            // handles, and both before the rotate and move handles. A break when the active center
            // is the nearest so far (with FirstSelectCenter) makes it win over any handle tested
            // later. A break on a scale box likewise skips every handle below it.
            for (int i = HandleObject.Length - 1; i >= 0; i--)
            {
                if (!HandleObject[i].Enable) { continue; }

                float dist;
                // A non-negative return is treated as a hit, with dist as the ray parameter.
                if (CE.GetRayCrossFace(HandleObject[i].Pmx, org, dir, out dist) >= 0)
                {
                    if (dist < selectDistance)
                    {
                        selectDistance = dist;
                        selectIndex = i;
                        if ((FirstSelectCenter && i == centerIdx) || (i == 6 || i == 7 || i == 8)) { break; }
                    }
                }
            }

            if (selectIndex >= 0)
            {
                // The hit is rebuilt as org + dir * distance and then mapped through
                // LocalWorldMatrix.
                CrossPoint = Vector3.TransformCoordinate(org + dir * selectDistance, LocalWorldMatrix);
            }
            else
            {
                CrossPoint = Vector3.Zero;
            }

            // Finds the lowest selected index, or -1 when none is set.
            int lastIx = -1;
            for (int i = 0; i < m_selected.Length; i++)
            {
                if (m_selected[i])
                {
                    lastIx = i;
                    break;
                }
            }
            bool changed = false;
            // Reports a change only when the picked index differs. Two misses in a row (-1 and -1)
            // return false.
            if (lastIx != selectIndex) { changed = true; }


            // Every flag is cleared before the new one is set. A handle that stays picked is
            // therefore restored and highlighted again.
            for (int i = 0; i < m_selected.Length; i++)
                SetSelected(i, false);

            if (selectIndex >= 0)
                SetSelected(selectIndex, true);
            return changed;
        }

        /// <summary>
        /// オブジェクト解放
        /// </summary>
        public void Dispose()
        {
            // Slots are nulled after disposal, so a second Dispose call skips them.
            for (int i = 0; i < HandleObject.Length; i++)
            {
                if (HandleObject[i] != null)
                {
                    HandleObject[i].Dispose();
                    HandleObject[i] = null;
                }
            }

            if (m_line != null)
            {
                m_line.Dispose();
                m_line = null;
            }
        }
    }
}
