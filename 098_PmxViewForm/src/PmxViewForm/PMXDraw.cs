/*
 * Builds and drives the Direct3D view of a PMX model. InitializeDevice creates the D3DManager, the
 * cameras, the grid and axis, the model renderer and each overlay helper, and RegisterEvent then
 * chains their handlers onto the manager's draw events in a fixed order. SetPMX feeds one model to
 * all helpers, and UpdateModel_Group refreshes only the parts named by an UpdatedEventArgs before
 * it redraws. DrawModel picks fill, shade and draw mode from ShowState on every render, and
 * UpdateDraw renders one camera or every enabled camera. A stored vertex mask decides which
 * vertices are drawn and can be picked, and ReleaseDevice disposes everything again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using PmxLib;
using PmxEditor;
using PmxEditorLib;

using SlimDX;
using SlimDX.Direct3D9;

using SDXLib;

using Drawing = System.Drawing;
using Windows = System.Windows;

namespace PmxViewForm
{
    // スクリーンマトリックスを利用したり、描画系のイベントが関わったりする描画処理系
    internal partial class PMXDraw : IDisposable
    {
        #region フィールド: 全般

        /// <summary>
        /// Owns the device. It is null before InitializeDevice and after ReleaseDevice, and most
        /// members here dereference it directly, so they may only run while a device exists.
        /// </summary>
        private D3DManager m_manager;
        private Axis m_axis;
        private AxisPlane m_axisPlaneXZ;
        /// <summary>
        /// Model being edited and shown. SetPMX replaces it, and the masking, selection and
        /// camera-origin code read its vertices, faces and bones by index.
        /// </summary>
        protected PmxS m_pmx;
        /// <summary>
        /// Passed to InitializedModel handlers as PmxEventArgs.Reset on each SetPMX.
        /// </summary>
        private bool m_resetFlag;
        /// <summary>
        /// Set by the caller before a load. SetPMX passes it as PmxEventArgs.FirstOpen and then
        /// clears it, so only the first load after it was set reports true.
        /// </summary>
        public bool FirstOpenFlag;
        /// <summary>
        /// The first three selected bone indices, with -1 in unused slots. Every bone selection
        /// refills it, and DrawModel hands the three slots to SetWeightBone in the Weight mode.
        /// </summary>
        private int[] m_weightBoneIndices;
        /// <summary>
        /// Backing field for EnableWeightOnly. While it is true, MaskingWeightVertexIndex narrows
        /// the mask to vertices weighted to a selected bone.
        /// </summary>
        private bool m_enableWeightOnly;
        /// <summary>
        /// Whether the current render goes through the external effect path. DrawModel decides it
        /// at the start of each render and PostDrawModel reads it later in the same render, so both
        /// halves of the effect pass agree.
        /// </summary>
        private bool m_ef;

        #endregion

        #region フィールド: 座標

        /// <summary>
        /// Draggable marker at the camera rotation origin. It is created on first show, only hidden
        /// when switched off, and disposed by ReleaseCameraOriginUIModel.
        /// </summary>
        private DragUIModel m_cameraOrgUIm = null;
        private bool m_cameraOriginUImVisible = false;

        /// <summary>
        /// Default width and height of the marker plane, used when the size file is absent or
        /// cannot be read.
        /// </summary>
        private static float CameraOriginImageUImSize = 0.6f;
        /// <summary>
        /// Marker mesh shared by every PMXDraw instance. LoadCameraOriginUImPmx builds it once and
        /// never rebuilds it, so a changed size file only takes effect in a new process.
        /// </summary>
        private static PEPlugin.Pmx.IPXPmx g_cameraOrgUImPmx = null;

        /// <summary>
        /// Moves the marker without raising CameraOriginChanged, and does nothing until the marker
        /// exists.
        /// </summary>
        public void UpdateCameraOriginUImPosition( Vector3 pos )
        {
            if ( m_cameraOrgUIm == null ) return;
            m_cameraOrgUIm.Position = pos;
        }

        /// <summary>
        /// Builds the shared one-material, one-plane marker mesh on the first call only. Width and
        /// height start at CameraOriginImageUImSize, and each line that CE.SplitCSV turns into at
        /// least two fields overwrites both, so the last such line wins. A field that does not
        /// parse sets that axis to 0, because float.TryParse writes zero on failure. Read errors
        /// are swallowed and keep the values reached so far.
        /// </summary>
        private static void LoadCameraOriginUImPmx()
        {
            if ( g_cameraOrgUImPmx != null ) return;

            g_cameraOrgUImPmx = new PEPlugin.Pmx.PXPmx();
            g_cameraOrgUImPmx.Material.Add( new PEPlugin.Pmx.PXMaterial() );
            var m = g_cameraOrgUImPmx.Material[0];

            m.Diffuse = new PEPlugin.SDX.V4( 1, 1, 1, 0.95f );
            m.Ambient = new PEPlugin.SDX.V3( 1, 1, 1 );
            m.Tex = CommonPath.CameraOriginImagePath;

            float x = CameraOriginImageUImSize;
            float y = CameraOriginImageUImSize;
            {
                try
                {
                    if ( System.IO.File.Exists( CommonPath.CameraOriginTextPath ) )
                    {
                        var lines = System.IO.File.ReadAllLines( CommonPath.CameraOriginTextPath, Encoding.UTF8 );
                        foreach ( var line in lines )
                        {
                            var s = CE.SplitCSV( line );
                            if ( s != null && s.Length >= 2 )
                            {
                                float.TryParse( s[0], out x );
                                float.TryParse( s[1], out y );
                            }
                        }
                    }
                }
                catch ( Exception )
                {
                }
            }

            g_cameraOrgUImPmx.Primitive.AddPlane( 0, (PEPlugin.SDX.V3)Vector3.Zero, x, y, 1, 1, 0, true, null );

        }

        public event EventHandler CameraOriginChanged;

        /// <summary>
        /// Showing creates the marker if needed, moves it to camera 0's rotation origin and makes
        /// it visible. Hiding only hides it and keeps the object for the next show. Writing the
        /// current value returns at once, with no redraw and no event; any real change redraws and
        /// then raises CameraOriginUImVisibleChanged.
        /// </summary>
        public bool CameraOriginUImVisible
        {
            get { return m_cameraOriginUImVisible; }
            set
            {
                if ( m_cameraOriginUImVisible == value ) return;

                if ( value == true ) 
                {
                    InitializeCameraOriginUIModel();
                    UpdateCameraOriginUIModel();
                    m_cameraOrgUIm.Visible = true;
                }
                else
                {
                    if ( m_cameraOrgUIm != null )
                    {
                        m_cameraOrgUIm.Visible = false;
                    }
                }
                UpdateDraw();

                m_cameraOriginUImVisible = value;

                if ( CameraOriginUImVisibleChanged != null )
                {
                    CameraOriginUImVisibleChanged( this, EventArgs.Empty );
                }
            }
        }
        public event EventHandler CameraOriginUImVisibleChanged;

        /// <summary>
        /// Uses PrimaryCC, not CC, so the marker tracks camera 0's rotation origin even while
        /// another view is the render target.
        /// </summary>
        public void UpdateCameraOriginUIModel()
        {
            UpdateCameraOriginUImPosition( this.PrimaryCC.RotateOrg );
        }
        /// <summary>
        /// Creates the marker once. Dragging it moves camera 0's rotation origin to the marker and
        /// raises CameraOriginChanged. The RotateOrgChanged subscription moves the marker back
        /// whenever the origin changes by other means, and it is made on CC, the controller of
        /// whichever camera is the current render target at that moment.
        /// </summary>
        private void InitializeCameraOriginUIModel()
        {
            if ( m_cameraOrgUIm != null ) return;

            LoadCameraOriginUImPmx();

            m_cameraOrgUIm = new DragUIModel( "CameraOriginUIModel", g_cameraOrgUImPmx, false );
            m_cameraOrgUIm.UIModelMoved += ( sender, e ) =>
            {
                try
                {
                    // Exceptions from the drag handler are swallowed, so a failed origin change
                    // leaves the camera where it was and does not raise CameraOriginChanged.
                    SetCameraOrigin( m_cameraOrgUIm.Position );

                    if ( CameraOriginChanged != null )
                    {
                        CameraOriginChanged( this, EventArgs.Empty );
                    }
                }
                catch ( Exception )
                {
                    // No Action
                }
            };
            this.CC.RotateOrgChanged += this.Event_RotateOrgChanged;

            PmxEditor.PluginManager.PluginManagerS.RunInnerCPlugin( m_cameraOrgUIm );
        }
        /// <summary>
        /// Runs on every rotation-origin change. Exceptions are swallowed, so a marker failure
        /// never propagates into the camera's event.
        /// </summary>
        private void Event_RotateOrgChanged( object sender, EventArgs e )
        {
            try
            {
                UpdateCameraOriginUIModel();
            }
            catch ( Exception )
            {
            }
        }
        /// <summary>
        /// Unsubscribes before disposing, so a later origin change cannot reach a disposed marker.
        /// Does nothing when no marker was created.
        /// </summary>
        private void ReleaseCameraOriginUIModel()
        {
            if ( m_cameraOrgUIm != null ) 
            {
                this.CC.RotateOrgChanged -= this.Event_RotateOrgChanged;

                m_cameraOrgUIm.Dispose();
                m_cameraOrgUIm = null;
            }
        }

        #endregion

        #region プロパティ: 全般

        public D3DManager Manager
        {
            get { return m_manager; }
        }

        public Axis Axis
        {
            get { return m_axis; }
        }
        public AxisPlane AxisPlane
        {
            get { return m_axisPlaneXZ; }
        }

        /// <summary>
        /// Reads 0 and drops writes while the grid plane does not exist, that is before
        /// InitializeDevice or after ReleaseDevice.
        /// </summary>
        public float GridSize
        {
            get
            {
                if ( m_axisPlaneXZ != null )
                {
                    return m_axisPlaneXZ.GridSize;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                if ( m_axisPlaneXZ != null )
                {
                    m_axisPlaneXZ.GridSize = value;
                }
            }
        }
        /// <summary>
        /// The getter looks only at the grid plane, but a write switches axis and grid together.
        /// Both must exist, or the write is dropped.
        /// </summary>
        public bool EnableAxis
        {
            get
            {
                return ( ( m_axisPlaneXZ != null ) && ( m_axis != null )
                    && ( m_axisPlaneXZ.Enable ) );
            }
            set
            {
                if ( ( m_axisPlaneXZ != null ) && ( m_axis != null ) )
                {
                    m_axis.Enable = value;
                    m_axisPlaneXZ.Enable = value;
                }
            }
        }

        /// <summary>
        /// Controller of the camera currently being rendered. Outside multi-render this is always
        /// camera 0. In multi-render the manager's MultiRenderTarget holds camera index minus one,
        /// as SetMultiCameraTarget stores it, so one is added back: MultiRenderTarget 1 gives
        /// CameraPara[2].
        /// </summary>
        public CameraControler CC
        {
            get
            {
                int index = 0;
                if ( m_manager.IsMultiRender == true )
                {
                    index = m_manager.MultiRenderTarget + 1;
                }
                return this.CameraPara[index].CC;
            }
        }
        /// <summary>
        /// Camera 0, the perspective view in multi-camera mode. The rotation origin, the
        /// camera-origin marker and FitCamera_SelectedFace always use it.
        /// </summary>
        public CameraControler PrimaryCC
        {
            get
            {
                return this.CameraPara[0].CC;
            }
        }

        public PmxS Pmx
        {
            get { return m_pmx; }
        }
        /// <summary>
        /// Renderer for the loaded model. InitializeModel recreates it and ReleaseDevice disposes
        /// it, so it is null before a device exists.
        /// </summary>
        public PmxModelEf PmxModel { get; private set; }

        public float ModelScale
        {
            get;
            private set;
        }

        /// <summary>
        /// Chooses fill, shade and draw mode in DrawModel at the next render. Setting it neither
        /// redraws nor raises ShowStateChanged; callers call OnShowStateChanged and UpdateDraw
        /// themselves.
        /// </summary>
        public ShowStateType ShowState 
        {
            get;
            set;
        }
        public event EventHandler ShowStateChanged;
        public void OnShowStateChanged()
        {
            if ( ShowStateChanged != null )
            {
                ShowStateChanged( this, EventArgs.Empty );
            }
        }

        /// <summary>
        /// Display modes read by DrawModel. Solid and Flat keep the floor shadow. WireFrame and
        /// EdgeWire switch to wireframe fill. The weight and UV modes switch the renderer's draw
        /// mode and turn effect drawing off for that render.
        /// </summary>
        public enum ShowStateType
        {
            None = 0,
            Solid,
            Flat,
            WireFrame,
            EdgeWire,
            SolidWire,
            Weight,
            WeightType,
            UV,
            UVA,
            /// <summary>
            /// テクスチャ付きUV
            /// </summary>
            UVTex,
            /// <summary>
            /// 着色部ボーンが選択ボーンと同じかどうか
            /// </summary>
            WeightBone,
        }


        /// <summary>
        ///  ワイヤーフレームを面の上に表示する
        /// </summary>
        public bool ShowWirePlus { get; set; }
        /// <summary>
        ///  ワイヤーフレームを面を描画する座標の奥にずらす量
        /// </summary>
        public float WirePlusOffsetZ { get; set; }

        /// <summary>
        ///  色付けの方法
        /// </summary>
        public PmxModel.MaterialColorType ColorType { get; private set; }

        /// <summary>
        /// Form whose MouseWheel and KeyDown events drive the cameras. RegisterEvent attaches to
        /// them.
        /// </summary>
        public Windows.Forms.Form ControlForm { get; private set; }
        /// <summary>
        /// First drawing control. The device is created on it, and it is the current view when only
        /// one camera exists.
        /// </summary>
        public Windows.Forms.Control ControlView { get; private set; }

        /// <summary>
        /// Optional manager given to the new D3DManager in InitializeDevice.
        /// </summary>
        public D3DManager ParentManager { get; private set; }

        /// <summary>
        ///  選択ボーンに関係する頂点のみ表示
        /// </summary>
        public bool EnableWeightOnly
        {
            get { return m_enableWeightOnly; }
            // A real change re-masks at once, so the visible vertices follow the flag before the
            // event fires. Writing the same value does nothing.
            set
            {
                if ( m_enableWeightOnly == value ) return;

                m_enableWeightOnly = value;
                MaskingWeightVertexIndex();

                if ( EnableWeightOnlyChanged != null )
                {
                    EnableWeightOnlyChanged( this, EventArgs.Empty );
                }
            }
        }
        public event EventHandler EnableWeightOnlyChanged;
        /// <summary>
        /// Raised from a Draw handler that is subscribed right after the model pass, so subscribers
        /// draw their UI models over the model.
        /// </summary>
        public event EventHandler DrawUIModel;

        #endregion

        #region プロパティ: 描画

        /// <summary>
        ///  頂点描画
        /// </summary>
        public DrawVertexEffect Option_VertexEf { get; private set; }
        /// <summary>
        ///  変形済み頂点テクスチャ
        /// </summary>
        public TransformedVertexTexture TransformedVertex { get; private set; }
        /// <summary>
        ///  表示面
        /// </summary>
        public DrawFace Option_SelectedFace { get; private set; }
        /// <summary>
        ///　ボーン描画
        /// </summary>
        public DrawBone Option_Bone { get; private set; }
        /// <summary>
        ///  剛体描画
        /// </summary>
        public DrawBody Option_Body { get; private set; }
        /// <summary>
        ///  ジョイント描画
        /// </summary>
        public DrawJoint Option_Joint { get; private set; }
        /// <summary>
        ///  アンカー描画
        /// </summary>
        public DrawAnchor Option_Anchor { get; private set; }
        /// <summary>
        ///  四角枠描画
        /// </summary>
        public DrawFrame BoxFrame { get; private set; }
        /// <summary>
        ///  円枠描画
        /// </summary>
        public DrawArcFrame ArcFrame { get; private set; }

        #endregion

        #region 初期化・解放

        /// <summary>
        /// Single-view constructor. The control is wrapped in a one-element array, which keeps
        /// IsMultiCamera false.
        /// </summary>
        public PMXDraw( Windows.Forms.Form form, Windows.Forms.Control view, D3DManager parent = null )
            : this( form, new Windows.Forms.Control[] { view }, parent )
        {
        }
        /// <summary>
        /// Sets defaults only and does no device work, so InitializeDevice must follow before
        /// anything draws or selects. The length of the view array fixes the camera count for the
        /// object's lifetime, and more than one view turns on multi-camera mode. The UpdatedModel
        /// handler clears the projected-position cache unless the event asks to keep it, as
        /// weight-only updates do.
        /// </summary>
        public PMXDraw( Windows.Forms.Form form, Windows.Forms.Control[] view, D3DManager parent = null )
        {
            this.ControlForm = form;
            this.ControlView = view[0];
            this.ParentManager = parent;

            this.SetCameraParameter( view );
            this.EnableCameraKeyEvent = true;

            m_preSelectBuf = new SelectedObjectBuffer();
            m_preSelected = new SelectedObjectBuffer();

            this.ModelScale = 1f;
            this.ColorType = default( PmxEditor.PmxModel.MaterialColorType );
            this.ShowState = ShowStateType.Solid;
            this.ShowWirePlus = false;
            this.WirePlusOffsetZ = 0.001f;

            // Three slots, matching the three bone arguments of SetWeightBone in DrawModel.
            m_weightBoneIndices = new int[3];
            this.VertexIndexTable = new Dictionary<int, int>();

            this.EnableSelectObject = false;
            this.EnableUnvisibleSelect = false;
            this.MultiSelect = true;
            this.OnlyFrontFaceSelect = true;
            this.PrimaryMoveBoneAtSelect = false;
            this.PhiSelectCancel = false;
            this.EnableMouseSelect = true;

            this.UpdatedModel += ( sender, e ) =>
            {
                if ( ( e.PosManagerReset == true ) && ( m_pPosManager != null ) )
                {
                    m_pPosManager.Reset();
                }
            };
        }

        /// <summary>
        /// Builds everything in dependency order: manager and cameras, grid and axis, model
        /// renderer, overlay helpers, multisampling, the projected-position cache (which takes the
        /// helpers), selection defaults and finally event registration. A second call releases the
        /// previous device first. Any failure shows a message box and leaves whatever was built so
        /// far, without throwing.
        /// </summary>
        public void InitializeDevice()
        {
            try
            {
                ReleaseDevice();

                m_manager = new D3DManager( this.ParentManager );
                m_manager.InitializeDevice( this.ControlView, D3DManager.DefaultParameter );
                m_manager.SetDefaultState();
                m_manager.BackColor = Drawing.Color.White;
                // Near plane 1 and far plane 100000, with the default vertical field of view.
                m_manager.Camera.SetProjection( CameraParameter.DefaultFieldOfViewY_Degree, 1f, 100000f );
                m_manager.Ambient = Drawing.Color.White;
                m_manager.SetLightDirection( new Vector3( -0.5f, -1f, 0.5f ) );
                m_manager.SetLightColor( new Color4( 0.5f, 0.5f, 0.5f ) );

                // The cameras must be bound to the manager before ResetMultiAngle writes their
                // default poses.
                InitializeCameras();
                ResetMultiAngle();

                m_axisPlaneXZ = new SDXLib.AxisPlane( m_manager.Direct3DDevice );
                m_axisPlaneXZ.PlaneRegion = SDXLib.AxisPlane.PlaneType.XZ;
                m_axisPlaneXZ.PlaneSize = 50f;
                m_axisPlaneXZ.GridSize = 5f;

                m_axis = new SDXLib.Axis( m_manager.Direct3DDevice );
                m_axis.LengthZ *= -1f;

                // マルチビューでは各平面に合わせてグリッドを切り替える
                m_manager.MultiRenderTargetChanged += ( sender, e ) =>
                {
                    if ( ( m_manager.IsMultiRender == false ) || ( this.IsMultiCamera == false ) ) return;

                    // MultiRenderTarget holds camera index minus one, so 1 is camera 2 and gets
                    // the Y-Z grid, 2 is camera 3 and gets the X-Y grid, and everything else,
                    // including the perspective view, keeps the X-Z floor grid.
                    if ( m_manager.MultiRenderTarget == 1 )
                    {
                        m_axisPlaneXZ.PlaneRegion = SDXLib.AxisPlane.PlaneType.YZ;
                    }
                    else if ( m_manager.MultiRenderTarget == 2 )
                    {
                        m_axisPlaneXZ.PlaneRegion = SDXLib.AxisPlane.PlaneType.XY;
                    }
                    else
                    {
                        m_axisPlaneXZ.PlaneRegion = SDXLib.AxisPlane.PlaneType.XZ;
                    }
                };

                // The renderer must exist before DrawVertexEffect, which takes it in its
                // constructor.
                InitializeModel();

                this.Option_Bone = new DrawBone( m_manager );
                this.TransformedVertex = new TransformedVertexTexture( m_manager );
                this.Option_VertexEf = new DrawVertexEffect( m_manager, this.PmxModel );
                // No mask is stored yet; SetPMX sets one as soon as a model is loaded.
                this.CurrentFaces = new int[0];
                m_vertexIndexBackup = null;

                this.Option_SelectedFace = new DrawFace( m_manager );
                this.Option_SelectedFace.Enable = false;

                this.Option_Body = new DrawBody( m_manager );
                this.Option_Body.Enable = false;
                this.Option_Body.EnableSolid = false;

                this.Option_Joint = new DrawJoint( m_manager );
                this.Option_Joint.Enable = false;

                this.Option_Anchor = new DrawAnchor( m_manager );
                this.Option_Anchor.Enable = false;

                this.BoxFrame = new DrawFrame( m_manager );
                this.ArcFrame = new DrawArcFrame( m_manager );
                this.ArcFrame.Size = DefaultArcSize;
                this.ArcFrame.LineColor = Drawing.Color.Red;
                this.ArcFrame.Enable = false;

                InitializeMultiSamples();

                // The cache holds references to the helpers created above, so it is rebuilt
                // together with them on each InitializeDevice.
                m_pPosManager = new ProjectedPosManager( this.Option_VertexEf, this.Option_Bone
                    , this.Option_Body, this.Option_Joint, this.Option_Anchor );

                // The SelectMode setter resets m_pPosManager, so the cache must exist before this
                // line.
                this.SelectMode = SelectModeType.Box;
                // Turning every kind off and then vertex back on leaves vertex as the only
                // selectable kind at startup. The setters also switch the matching overlays on or
                // off.
                this.SetAllEnableSelect( false );
                this.EnableSelect_Vertex = true;

                // Hook for derived classes to create their own resources once the base helpers
                // exist and before events are registered.
                InitializeDeviceProc();
                RegisterEvent( true );

                if ( InitializedDevice != null )
                {
                    InitializedDevice( this, EventArgs.Empty );
                }
            }
            catch ( Exception ex )
            {
                Windows.Forms.MessageBox.Show( "Direct3Dの初期化に失敗しました - " + Environment.NewLine + ex.Message, "エラー"
                    , Windows.Forms.MessageBoxButtons.OK, Windows.Forms.MessageBoxIcon.Exclamation );
            }
        }
        protected virtual void InitializeDeviceProc()
        {
        }

        /// <summary>
        /// Disposes helpers, axis, grid, UI models, effect drawing, the renderer and finally the
        /// manager, with rendering switched off so no draw event reaches a half-released object.
        /// Each step checks for null, so a second call or a call before InitializeDevice does
        /// nothing. An exception stops the remaining steps and is swallowed.
        /// </summary>
        public void ReleaseDevice()
        {
            bool enableRender = true;
            if ( m_manager != null )
            {
                enableRender = m_manager.EnableRender;
            }

            try
            {
                if ( m_manager != null )
                {
                    m_manager.EnableRender = false;
                }

                // Derived-class resources go first, while the base helpers they may use still
                // exist.
                ReleaseDeviceProc();

                if ( this.ArcFrame != null )
                {
                    this.ArcFrame.Dispose();
                    this.ArcFrame = null;
                }
                if ( this.BoxFrame != null )
                {
                    this.BoxFrame.Dispose();
                    this.BoxFrame = null;
                }
                if ( this.TransformedVertex != null )
                {
                    this.TransformedVertex.Dispose();
                    this.TransformedVertex = null;
                }
                if ( this.Option_VertexEf != null )
                {
                    this.Option_VertexEf.Dispose();
                    this.Option_VertexEf = null;
                }
                if ( this.Option_SelectedFace != null )
                {
                    this.Option_SelectedFace.Dispose();
                    this.Option_SelectedFace = null;
                }
                if ( this.Option_Anchor != null )
                {
                    this.Option_Anchor.Dispose();
                    this.Option_Anchor = null;
                }
                if ( this.Option_Joint != null )
                {
                    this.Option_Joint.Dispose();
                    this.Option_Joint = null;
                }
                if ( this.Option_Body != null )
                {
                    this.Option_Body.Dispose();
                    this.Option_Body = null;
                }
                if ( this.Option_Bone != null )
                {
                    this.Option_Bone.Dispose();
                    this.Option_Bone = null;
                }
                if ( m_axis != null )
                {
                    m_axis.Dispose();
                    m_axis = null;
                }
                if ( m_axisPlaneXZ != null )
                {
                    m_axisPlaneXZ.Dispose();
                    m_axisPlaneXZ = null;
                }

                ReleaseLightUIModel();
                ReleaseCameraOriginUIModel();
                ReleaseEffectDraw();

                if ( this.PmxModel != null )
                {
                    this.PmxModel.Dispose();
                    this.PmxModel = null;
                }
                // The manager is disposed last, after every object that was created with it.
                if ( m_manager != null )
                {
                    m_manager.Dispose();
                    m_manager = null;
                }
            }
            catch ( Exception )
            {
                // No Action
            }
            finally
            {
                // After a complete release m_manager is null, so the previous EnableRender value
                // is restored only when an exception stopped the release before the manager was
                // disposed.
                if ( m_manager != null )
                {
                    m_manager.EnableRender = enableRender;
                }
            }
        }
        protected virtual void ReleaseDeviceProc()
        {
        }

        /// <summary>
        /// Creates a fresh renderer with the system toon folder and the shadow set up.
        /// InitializeDevice calls it after ReleaseDevice has disposed any earlier renderer.
        /// </summary>
        public void InitializeModel()
        {
            this.PmxModel = new PmxModelEf( m_manager, false, m_fxPath );
            this.PmxModel.SystemToonFolder = CommonParameterS.ToonPath;
            this.PmxModel.InitializeShadow( PmxEditorLib.Properties.Resources.texCopy, false );
        }

        /// <summary>
        /// Prefers four samples and falls back to two. When neither is supported multisampling
        /// stays off, and EnableMultiSamples reports the result.
        /// </summary>
        public void InitializeMultiSamples()
        {
            this.EnableMultiSamples = false;

            int quality;
            if ( m_manager.CheckDeviceMultiSamples( MultisampleType.FourSamples, out quality ) == true )
            {
                m_manager.SetMultiSample( MultisampleType.FourSamples );
                this.EnableMultiSamples = true;
                return;
            }
            if ( m_manager.CheckDeviceMultiSamples( MultisampleType.TwoSamples, out quality ) == true )
            {
                m_manager.SetMultiSample( MultisampleType.TwoSamples );
                this.EnableMultiSamples = true;
            }
        }

        /// <summary>
        /// Runs before the scene and draws the grid, then the axis, inside its own
        /// BeginScene/EndScene pair. Errors are swallowed, so a grid failure does not stop the
        /// model pass.
        /// </summary>
        private void Event_DrawAxisAndPlane( object sender, D3DManager.RenderEventArgs e )
        {
            try
            {
                this.Manager.Direct3DDevice.BeginScene();
                m_axisPlaneXZ.Draw( this, EventArgs.Empty );
                m_axis.Draw( this, EventArgs.Empty );
                this.Manager.Direct3DDevice.EndScene();
            }
            catch ( Exception )
            {
                // No Action
            }
        }

        /// <summary>
        /// Attaches or detaches every input and draw handler. Handlers of a multicast event run in
        /// the order they were added, so each render draws the model, then UI models, bodies,
        /// joints, anchors, bones, selected faces, vertices, the box and circle frames, the delayed
        /// effect script, whatever RegisteredEvent subscribers add, and the screen texture last.
        /// Passing false removes the same subscriptions.
        /// </summary>
        protected virtual void RegisterEvent( bool flag )
        {
            if ( flag == true )
            {
                for ( int i = 0; i < this.CameraPara.Length; i++ )
                {
                    this.ControlForm.MouseWheel += this.CameraPara[i].CC.Event_MouseWheel;
                }
                this.ControlForm.MouseWheel += this.Event_MouseWheel;
                this.ControlForm.KeyDown += this.Event_Camera_KeyDown;

                m_manager.BeforeScene += this.Event_DrawAxisAndPlane;
                m_manager.Draw += this.DrawModel;
                m_manager.Draw += this.Event_DrawUIModel;
                m_manager.ResetUnload += this.Event_DeviceUnload;
                m_manager.ResetLoad += this.Event_DeviceLoad;

                this.Option_Body.RegisterDrawEvent( true );
                this.Option_Joint.RegisterDrawEvent( true );
                this.Option_Anchor.RegisterDrawEvent( true );
                this.Option_Bone.RegisterDrawEvent( true );
                this.Option_SelectedFace.RegisterDrawEvent( true );
                m_manager.Draw += this.Event_Option_VertexEf_Draw;
                this.BoxFrame.RegisterDrawEvent( true );
                this.ArcFrame.RegisterDrawEvent( true );

                // Comes after every overlay above, so the delayed effect script runs once the rest
                // of the scene is drawn.
                m_manager.Draw += this.PostDrawModel;

                if ( RegisteredEvent != null )
                {
                    RegisteredEvent( this, EventArgs.Empty );
                }

                // Added after RegisteredEvent has fired, so the screen texture is drawn after
                // anything its handlers attached.
                m_manager.Draw += this.DrawScreenTexture;
            }
            else
            {
                this.ControlForm.MouseWheel -= this.Event_MouseWheel;
                for ( int i = 0; i < this.CameraPara.Length; i++ )
                {
                    this.ControlForm.MouseWheel -= this.CameraPara[i].CC.Event_MouseWheel;
                }
                this.ControlForm.KeyDown -= this.Event_Camera_KeyDown;

                m_manager.BeforeScene -= this.Event_DrawAxisAndPlane;
                m_manager.Draw -= this.DrawModel;

                this.Option_Body.RegisterDrawEvent( false );
                this.Option_Joint.RegisterDrawEvent( false );
                this.Option_Anchor.RegisterDrawEvent( false );
                this.Option_Bone.RegisterDrawEvent( false );
                this.Option_SelectedFace.RegisterDrawEvent( false );
                m_manager.Draw -= this.Event_Option_VertexEf_Draw;
                this.BoxFrame.RegisterDrawEvent( false );
                this.ArcFrame.RegisterDrawEvent( false );

                m_manager.Draw -= this.Event_DrawUIModel;
                m_manager.Draw -= this.PostDrawModel;

                if ( UnRegisteredEvent != null )
                {
                    UnRegisteredEvent( this, EventArgs.Empty );
                }

                m_manager.Draw -= this.DrawScreenTexture;
            }
        }

        private void Event_Option_VertexEf_Draw( object sender, EventArgs e )
        {
            try
            {
                // Front-only face picking colors one side of each face; turning it off colors both
                // sides, matching what can be picked.
                this.Option_VertexEf.FaceColorDraw_Both = !this.OnlyFrontFaceSelect;
                this.Option_VertexEf.Draw( true );
            }
            catch ( Exception )
            {
                // No Action
            }
        }
        private void Event_DeviceUnload( object sender, EventArgs e )
        {
        }
        /// <summary>
        /// Refills the transformed-vertex texture from the model once the device has been reset.
        /// </summary>
        private void Event_DeviceLoad( object sender, EventArgs e )
        {
            try
            {
                if ( ( this.TransformedVertex != null ) && ( m_pmx != null ) )
                {
                    this.TransformedVertex.SetFromPmx( m_pmx, true );
                }
            }
            catch ( Exception )
            {
                // No Action
            }
        }

        /// <summary>
        /// Loads a model into the renderer and every helper while rendering is paused, then raises
        /// InitializedModel. drawPmx lets the renderer show a different model from the one used for
        /// selection and overlays, and defaults to pmx. A null pmx is ignored. The mask is reset to
        /// all vertices. On failure the renderer is disabled and a message shown, and the previous
        /// EnableRender value is always restored.
        /// </summary>
        public void SetPMX( PmxS pmx, PmxS drawPmx = null )
        {
            if ( pmx == null ) return;

            bool enableRender = this.Manager.EnableRender;
            try
            {
                this.Manager.EnableRender = false;

                m_pmx = null;
                m_pmx = pmx;

                if ( drawPmx == null )
                {
                    drawPmx = pmx;
                }
                this.PmxModel.InitializePMX( drawPmx );

                // With effect drawing on, toon colors are reloaded and the effect manager gets the
                // new model before the color type is applied again.
                if ( ( this.EnableEffectDraw == true ) && ( this.EffectDrawManager != null ) )
                {
                    this.PmxModel.LoadToonColor();
                    this.EffectDrawManager.SetModelParameter( this.Pmx );
                }
                this.PmxModel.ChangeMaterialColorType( this.ColorType );

                this.Option_Bone.SetPMX( m_pmx );
                this.Option_Body.SetPMX( m_pmx );
                this.Option_Joint.SetPMX( m_pmx );
                this.Option_Anchor.SetPMX( m_pmx );
                this.Option_SelectedFace.SetPMX( m_pmx );

                // The texture is sized to the vertex count before it is filled, and the vertex
                // overlay takes the filled texture, so these three calls must keep this order.
                this.TransformedVertex.Initailze( m_pmx.VertexList.Count );
                this.TransformedVertex.SetFromPmx( m_pmx, true );
                this.Option_VertexEf.SetPMX( m_pmx, this.TransformedVertex, false );

                // Null means every vertex, so a newly loaded model starts fully visible.
                this.SetMaskingVertexIndex( null );

                var args = new PmxEventArgs();
                args.Reset = m_resetFlag;
                args.FirstOpen = this.FirstOpenFlag;
                if ( InitializedModel != null )
                {
                    InitializedModel( this, args );
                }
                // Cleared only after handlers have run, so they all see the first-open state.
                this.FirstOpenFlag = false;
            }
            catch ( Exception )
            {
                this.PmxModel.Enable = false;
                Windows.Forms.MessageBox.Show( "描画初期化に失敗しました", "エラー"
                    , Windows.Forms.MessageBoxButtons.OK, Windows.Forms.MessageBoxIcon.Exclamation );
            }
            finally
            {
                this.Manager.EnableRender = enableRender;
            }
        }

        #endregion

        /// <summary>
        /// One redraw-request flag per slot, from Header in slot 0 to SoftBody in slot 10. All,
        /// ExceptFace and None have no slot of their own.
        /// </summary>
        private bool[] m_updateTypeFlags = new bool[11];
        /// <summary>
        /// モデル再描画要求フラグ
        /// </summary>
        public bool GetUpdateTypeFlag( UpdateType type )
        {
            int index = -1;
            // Maps the type to its slot, e.g. Bone to 4. Types without a slot (None, All,
            // ExceptFace) leave the index at -1 and read false.
            switch ( type )
            {
            case UpdateType.Header:
                index = 0;
                break;
            case UpdateType.Vertex:
                index = 1;
                break;
            case UpdateType.Face:
                index = 2;
                break;
            case UpdateType.Matetial:
                index = 3;
                break;
            case UpdateType.Bone:
                index = 4;
                break;
            case UpdateType.IK:
                index = 5;
                break;
            case UpdateType.Morph:
                index = 6;
                break;
            case UpdateType.FrameNode:
                index = 7;
                break;
            case UpdateType.Body:
                index = 8;
                break;
            case UpdateType.Joint:
                index = 9;
                break;
            case UpdateType.SoftBody:
                index = 10;
                break;
            }
            if ( ( 0 <= index ) && ( index < m_updateTypeFlags.Length ) )
            {
                return m_updateTypeFlags[index];
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// モデル再描画要求を設定
        /// </summary>
        public void SetUpdateTypeFlag( UpdateType type, bool flag )
        {
            int index = -1;
            // All writes every slot, ExceptFace writes every slot except 2, the Face slot, each
            // single type writes its own slot, and None changes nothing.
            switch ( type )
            {
            case UpdateType.All:
                int n = m_updateTypeFlags.Length;
                for ( int i = 0; i < n; i++ )
                {
                    m_updateTypeFlags[i] = flag;
                }
                break;
            case UpdateType.ExceptFace:
                n = m_updateTypeFlags.Length;
                for ( int i = 0; i < n; i++ )
                {
                    if ( i != 2 )
                    {
                        m_updateTypeFlags[i] = flag;
                    }
                }
                break;
            case UpdateType.Header:
                index = 0;
                break;
            case UpdateType.Vertex:
                index = 1;
                break;
            case UpdateType.Face:
                index = 2;
                break;
            case UpdateType.Matetial:
                index = 3;
                break;
            case UpdateType.Bone:
                index = 4;
                break;
            case UpdateType.IK:
                index = 5;
                break;
            case UpdateType.Morph:
                index = 6;
                break;
            case UpdateType.FrameNode:
                index = 7;
                break;
            case UpdateType.Body:
                index = 8;
                break;
            case UpdateType.Joint:
                index = 9;
                break;
            case UpdateType.SoftBody:
                index = 10;
                break;
            case UpdateType.None:
            default:
                break;
            }
            if ( ( 0 <= index ) && ( index < m_updateTypeFlags.Length ) )
            {
                m_updateTypeFlags[index] = flag;
            }
        }

        /// <summary>
        /// The enum values do not match slot numbers: Header is 2 here but slot 0, so the two
        /// switch statements are the only mapping between them.
        /// </summary>
        public enum UpdateType
        {
            None = 0,
            All,
            Header,
            Vertex,
            Face,
            Matetial,
            Bone,
            IK,
            Morph,
            FrameNode,
            ExceptFace,
            Body,
            Joint,
            SoftBody
        }
        /// <summary>
        /// Sent with InitializedModel after each SetPMX.
        /// </summary>
        internal class PmxEventArgs : EventArgs
        {
            public bool Reset;
            public bool FirstOpen;
        }
        /// <summary>
        /// Names the parts of the model that changed, for UpdateModel_Group. The same object is
        /// then passed to UpdatedModel handlers, possibly with PosManagerReset cleared on the way.
        /// </summary>
        internal class UpdatedEventArgs : EventArgs
        {
            public bool Vertex;
            public bool Face;
            public bool Bone;
            public bool Weight;
            public bool Body;
            public bool Joint;
            public bool Anchor;
            /// <summary>
            /// ビューアの再生中に実行されているかどうか
            /// </summary>
            public bool Realtime;
            public bool ForcedUpdate;

            public bool IsFalse
            {
                get
                {
                    // True when no part flag is set. Realtime, ForcedUpdate and PosManagerReset
                    // are not looked at, so an event carrying only those does nothing in
                    // UpdateModel_Group.
                    return ( ( Vertex == false ) && ( Face == false ) && ( Bone == false )
                        && ( Weight == false ) && ( Body == false ) && ( Joint == false )
                        && ( Anchor == false ) );
                }
            }

            /// <summary>
            /// Starts true. The constructor's UpdatedModel handler clears the projected-position
            /// cache only while it stays true.
            /// </summary>
            public bool PosManagerReset = true;
        }

        public event EventHandler InitializedDevice;
        public event EventHandler<PmxEventArgs> InitializedModel;
        public event EventHandler RegisteredEvent;
        public event EventHandler UnRegisteredEvent;
        public event EventHandler<UpdatedEventArgs> UpdatedModel;

        /// <summary>
        /// モデルの頂点インデックスとviewerの値を参照するハッシュテーブル
        /// </summary>
        public Dictionary<int, int> VertexIndexTable
        {
            // Keys are the vertices the current mask shows and every value is 0; IsEnableFace and
            // ExtractMaskingVertex use it as a set. MaskingWeightVertexIndex rebuilds it.
            get; 
            private set;
        }

        /// <summary>
        /// Shader path handed to PmxModelEf when InitializeModel creates the renderer.
        /// </summary>
        private string m_fxPath = "";
        public bool EnableMultiSamples
        {
            get;
            private set;
        }
        public int[] CurrentFaces
        {
            // Faces rebuilt from the shown vertices each time the mask is applied. The ray test
            // that sets the camera origin on a double-click only tests these faces.
            get;
            private set;
        }
        /// <summary>
        /// Mask chosen by the caller, before the weight-only filter. It is null until the first
        /// SetPMX, and MaskingWeightVertexIndex does nothing while it is null.
        /// </summary>
        private int[] m_vertexIndexBackup;

        /// <summary>
        /// Makes the next projected-position request recompute even when camera and viewport are
        /// unchanged, for example after vertices moved.
        /// </summary>
        public void SetFroceUpdateToPosManager()
        {
            if ( m_pPosManager != null )
            {
                m_pPosManager.ForceUpdate = true;
            }
        }

        #region 頂点マスキング

        /// <summary>
        /// Caches screen positions of vertices, bones, bodies, joints and anchor vertices for hit
        /// testing. Each kind has its own slot in PreMatrix and PreViewport (0 vertex, 1 bone, 2
        /// body, 3 joint, 4 anchor). It is recomputed only when forced, when the array is empty, or
        /// when the world-view-projection matrix, the viewport or, for vertices and anchors, the
        /// item count changed. Reset empties every array, so the next request recomputes.
        /// </summary>
        public class ProjectedPosManager
        {
            private DrawVertexEffect m_drawVertex;
            private DrawBone m_drawBone;
            private DrawBody m_drawBody;
            private DrawJoint m_drawJoint;
            private DrawAnchor m_drawAnchor;
            public Matrix[] PreMatrix
            {
                get;
                private set;
            }
            public Viewport[] PreViewport
            {
                get;
                private set;
            }

            public VertexIndexPosition[] VertexPosition { get; private set; }
            public int PreVertexPosCount { get; private set; }

            public Vector3[] BonePosition { get; private set; }
            public Vector3[] BodyPosition { get; private set; }
            public Vector3[] JointPosition { get; private set; }

            public VertexIndexPosition[] AnchorVertexPosition { get; private set; }
            public int PreAnchorVertexPosCount { get; private set; }

            /// <summary>
            /// Shared by all five kinds. Whichever Create method runs first after it is set
            /// recomputes and clears it, and the other kinds then rely on their own change checks.
            /// </summary>
            public bool ForceUpdate { get; set; }

            public ProjectedPosManager( DrawVertexEffect drawVertex, DrawBone drawBone
                , DrawBody drawBody, DrawJoint drawJoint, DrawAnchor drawAnchor )
            {
                m_drawVertex = drawVertex;
                m_drawBone = drawBone;
                m_drawBody = drawBody;
                m_drawJoint = drawJoint;
                m_drawAnchor = drawAnchor;

                PreMatrix = new Matrix[5];
                PreViewport = new Viewport[5];
                ForceUpdate = false;

                Reset();
            }
            public void Reset()
            {
                VertexPosition = new VertexIndexPosition[0];
                BonePosition = new Vector3[0];
                BodyPosition = new Vector3[0];
                JointPosition = new Vector3[0];
                AnchorVertexPosition = new VertexIndexPosition[0];
            }

            /// <summary>
            /// Reads the device's current transforms, so the result depends on which camera is
            /// active when a Create method is called. World times View times Projection is the
            /// row-vector order SlimDX uses.
            /// </summary>
            private void GetDeviceParameter( out Matrix wvp, out Viewport vp )
            {
                var device = m_drawVertex.Manager.Direct3DDevice;
                vp = device.Viewport;

                var m = device.GetTransform( TransformState.Projection );
                var m2 = device.GetTransform( TransformState.View );
                var m3 = device.GetTransform( TransformState.World );

                wvp = m3 * m2 * m;
            }

            public void CreateVertexPosition()
            {
                // The visible count is compared with the length stored after the last run, so a
                // mask change that leaves the camera untouched still triggers a recompute.
                int vc = m_drawVertex.VisibleCount;

                Matrix wvp;
                Viewport vp;
                this.GetDeviceParameter( out wvp, out vp );

                if ( ( this.ForceUpdate == true )
                    || ( this.VertexPosition.Length == 0 )
                    || ( wvp != this.PreMatrix[0] )
                    || ( vp != this.PreViewport[0] )
                    || ( this.PreVertexPosCount != vc ) )
                {
                    this.VertexPosition = m_drawVertex.GetVertexPositions( true );
                    this.PreMatrix[0] = wvp;
                    this.PreViewport[0] = vp;
                    this.PreVertexPosCount = this.VertexPosition.Length;
                    this.ForceUpdate = false;
                }
            }
            /// <summary>
            /// There is no count check here, so after bones are added or removed the cache
            /// refreshes only on a camera or viewport change, a forced update or Reset.
            /// </summary>
            public void CreateBonePosition()
            {
                Matrix wvp;
                Viewport vp;
                this.GetDeviceParameter( out wvp, out vp );

                if ( ( this.ForceUpdate == true )
                    || ( this.BonePosition.Length == 0 )
                    || ( wvp != this.PreMatrix[1] )
                    || ( vp != this.PreViewport[1] ) )
                {
                    this.BonePosition = CE.GetProjectedPosition( m_drawBone.BonePositions, ref wvp, ref vp );
                    this.PreMatrix[1] = wvp;
                    this.PreViewport[1] = vp;
                    this.ForceUpdate = false;
                }
            }
            public void CreateBodyPosition()
            {
                Matrix wvp;
                Viewport vp;
                this.GetDeviceParameter( out wvp, out vp );

                if ( ( this.ForceUpdate == true )
                    || ( this.BodyPosition.Length == 0 )
                    || ( wvp != this.PreMatrix[2] )
                    || ( vp != this.PreViewport[2] ) )
                {
                    this.BodyPosition = m_drawBody.GetProjectedBodyPosition( ref wvp, ref vp );
                    this.PreMatrix[2] = wvp;
                    this.PreViewport[2] = vp;
                    this.ForceUpdate = false;
                }
            }
            public void CreateJointPosition()
            {
                Matrix wvp;
                Viewport vp;
                this.GetDeviceParameter( out wvp, out vp );

                if ( ( this.ForceUpdate == true )
                    || ( this.JointPosition.Length == 0 )
                    || ( wvp != this.PreMatrix[3] )
                    || ( vp != this.PreViewport[3] ) )
                {
                    this.JointPosition = m_drawJoint.GetProjectedJointPosition( ref wvp, ref vp );
                    this.PreMatrix[3] = wvp;
                    this.PreViewport[3] = vp;
                    this.ForceUpdate = false;
                }
            }
            public void CreateAnchorVertexPosition()
            {
                // Like the vertex case, the anchor vertex count is compared with the length stored
                // after the last run.
                int ac = m_drawAnchor.GetAnchorVertexCount();

                Matrix wvp;
                Viewport vp;
                this.GetDeviceParameter( out wvp, out vp );

                if ( ( this.ForceUpdate == true )
                    || ( this.AnchorVertexPosition.Length == 0 )
                    || ( wvp != this.PreMatrix[4] )
                    || ( vp != this.PreViewport[4] )
                    || ( this.PreAnchorVertexPosCount != ac ) )
                {
                    this.AnchorVertexPosition = m_drawAnchor.CalcVertexPosition( ref wvp, ref vp );
                    this.PreMatrix[4] = wvp;
                    this.PreViewport[4] = vp;
                    this.PreAnchorVertexPosCount = this.AnchorVertexPosition.Length;
                    this.ForceUpdate = false;
                }
            }
        }

        /// <summary>
        /// Created in InitializeDevice. The selection code uses it without a null check, and the
        /// UpdatedModel handler and the SelectMode setter reset it.
        /// </summary>
        protected ProjectedPosManager m_pPosManager;

        /// <summary>
        /// Full rebuild. SetPMX reloads the whole model and resets the mask to all vertices, then
        /// UpdatedModel is raised with a fresh argument object and the views are redrawn. That
        /// object keeps PosManagerReset true, so the position cache is cleared.
        /// </summary>
        public void UpdateModel()
        {
            if ( m_pmx == null ) return;

            this.SetPMX( m_pmx, null );

            if ( UpdatedModel != null )
            {
                UpdatedModel( this, new UpdatedEventArgs() );
            }

            this.UpdateDraw();
        }
        public void UpdateModel( PmxS pmx )
        {
            // Loads pmx's contents into the existing m_pmx through FromPmxS, so the helpers keep
            // the same model object; a model must already be loaded.
            m_pmx.FromPmxS( pmx, false );
            this.UpdateModel();
        }

        /// <summary>
        /// Partial refresh driven by the flags in e. Vertex rebuilds vertex data, reapplies the
        /// mask and sets the current vertex and face selection again. Weight rebuilds vertices only
        /// when Vertex did not. Bone also refreshes bodies and anchors, so the Body and Anchor
        /// branches skip when Bone is set. Realtime uses the pose-only updates for bodies and
        /// joints. The redraw happens before UpdatedModel is raised.
        /// </summary>
        public void UpdateModel_Group( UpdatedEventArgs e )
        {
            if ( m_pmx == null ) return;
            // An event with no part flag set does nothing, not even a redraw.
            if ( e.IsFalse == true ) return;

            bool updateAnchorVertex = false;

            if ( e.Vertex == true )
            {
                this.PmxModel.UpdateModel( PmxEditor.PmxModel.UpdateType.Vertex );
                this.TransformedVertex.SetFromPmx( this.Pmx, true );

                // The vertex overlay's flag array follows the vertex count; it is rebuilt only
                // when vertices were added or removed.
                if ( this.Option_VertexEf.Flags.Length != this.Pmx.VertexList.Count )
                {
                    this.Option_VertexEf.UpdatePmx();
                }
                
                this.MaskingWeightVertexIndex();
                // Setting each selection to its own value refreshes the overlays against the
                // rebuilt vertex arrays; with callEv true this may also raise SelectedChanged.
                this.SetSelectedIndices( SelectObjectType.Vertex, this.GetSelectedIndices( SelectObjectType.Vertex ), true );
                this.SetSelectedIndices( SelectObjectType.Face, this.GetSelectedIndices( SelectObjectType.Face ), true );
            }
            if ( e.Face == true )
            {
                this.PmxModel.UpdateModel( PmxEditor.PmxModel.UpdateType.Face );
                this.Option_VertexEf.UpdateFaceColorBuf();
            }
            if ( e.Bone == true )
            {
                this.Option_Bone.SetPMX( m_pmx );

                if ( e.Realtime == true )
                {
                    this.Option_Body.UpdateBodyPose();
                }
                else
                {
                    this.Option_Body.SetPMX( m_pmx );
                }

                this.Option_Anchor.SetPMX( m_pmx );
                updateAnchorVertex = true;
            }
            if ( e.Weight == true )
            {
                if ( e.Vertex == false )
                {
                    // 重みの内容が変わったら頂点・法線の更新も
                    this.PmxModel.UpdateModel( PmxEditor.PmxModel.UpdateType.Vertex );
                }
                // Weight edits keep the projected positions, so the UpdatedModel handler leaves
                // the cache alone.
                e.PosManagerReset = false;

                this.Option_VertexEf.UpdateWeight();
                this.MaskingWeightVertexIndex();
                this.SetSelectedIndices( SelectObjectType.Vertex, this.GetSelectedIndices( SelectObjectType.Vertex ), true );
            }
            if ( ( e.Body == true ) && ( e.Bone == false ) )
            {
                if ( e.Realtime == true )
                {
                    this.Option_Body.UpdateBodyPose();
                }
                else
                {
                    this.Option_Body.SetPMX( m_pmx );
                }
            }
            if ( e.Joint == true )
            {
                if ( e.Realtime == true )
                {
                    this.Option_Joint.UpdateJointPose();
                }
                else
                {
                    this.Option_Joint.SetPMX( m_pmx );
                }
            }
            if ( ( e.Anchor == true ) && ( e.Bone == false ) )
            {
                this.Option_Anchor.SetPMX( m_pmx );
            }

            // Only the Bone branch refreshes the effect manager's model parameters.
            if ( ( updateAnchorVertex == true ) && ( this.EnableEffectDraw == true )
                && ( this.EffectDrawManager != null ) )
            {
                this.EffectDrawManager.SetModelParameter( this.Pmx );
            }

            this.UpdateDraw();

            if ( UpdatedModel != null )
            {
                UpdatedModel( this, e );
            }
        }

        /// <summary>
        /// With a single camera this is one render. With several, it renders every enabled camera,
        /// or only target when target is 0 or more, switching the manager's render target for each.
        /// It then resets to the main target and restores the previous render target, camera number
        /// and camera matrices, so callers see no change. A target outside CameraPara throws.
        /// </summary>
        public void UpdateDraw( int target )
        {
            if ( IsMultiCamera == false )
            {
                m_manager.Render();
            }
            else
            {
                int oldmt = m_manager.MultiRenderTarget;
                int oldtc = m_manager.CurrentCameraNum;
                if ( target < 0 )
                {
                    for ( int i = 0; i < this.CameraPara.Length; i++ )
                    {
                        if ( this.CameraPara[i].Enable == true )
                        {
                            this.SetMultiCameraTarget( i );
                            m_manager.Render();
                        }
                    }
                }
                else
                {
                    if ( this.CameraPara[target].Enable == true )
                    {
                        this.SetMultiCameraTarget( target );
                        m_manager.Render();
                    }
                }

                m_manager.MultiRenderTarget = -1;
                m_manager.ResetRenderTarget();
                m_manager.MultiRenderTarget = oldmt;
                m_manager.CurrentCameraNum = oldtc;
                m_manager.Camera.UpdateView();
                m_manager.Camera.UpdateProjection( null );
            }
        }
        public void UpdateDraw()
        {
            this.UpdateDraw( -1 );
        }
        public void ResetCamera()
        {
            this.CC.Reset();
        }

        /// <summary>
        /// Repaints only the camera whose control raised Paint; a control that is not a registered
        /// view maps to camera 0.
        /// </summary>
        private void ViewEvent_Paint( object sender, Windows.Forms.PaintEventArgs e )
        {
            try
            {
                this.UpdateDraw( GetTargetCameraIndex( sender as Windows.Forms.Control ) );
            }
            catch ( Exception )
            {
                // No Action
            }
        }

        /// <summary>
        /// Model pass of each render. ShowState picks shade mode, fill mode and the renderer's draw
        /// mode, and the analysis modes also force m_ef off so effects never draw them. Floor
        /// shadow, edge, culling, shade mode and material drawing are put back afterwards, because
        /// the renderer keeps its settings across renders. With ShowWirePlus a second wireframe
        /// pass is drawn with shifted depth.
        /// </summary>
        private void DrawModel( object sender, D3DManager.RenderEventArgs e )
        {
            if ( PmxModel == null ) return;

            m_ef = this.EnableEffectDraw;

            Device d = m_manager.Direct3DDevice;

            var state_shade = ShadeMode.Gouraud;
            var state_fill = FillMode.Solid;
            bool edge = PmxModel.EnableEdge;
            bool floor = PmxModel.ShowFloorShadow;
            bool shadow = false;

            PmxModel.DrawMode = PmxModelEf.DrawModeType.Normal;
            switch ( ShowState )
            {
            case ShowStateType.Solid:
                shadow = this.PmxModel.ShowFloorShadow;
                break;
            case ShowStateType.Flat:
                shadow = this.PmxModel.ShowFloorShadow;
                state_shade = ShadeMode.Flat;
                break;
            case ShowStateType.WireFrame:
                state_fill = FillMode.Wireframe;
                break;
            case ShowStateType.EdgeWire:
                state_shade = ShadeMode.Flat;
                state_fill = FillMode.Wireframe;
                // EdgeWire draws without materials, without culling and without edges; all three
                // are restored after drawing.
                this.PmxModel.IsNonMaterialDraw = true;
                PmxModel.Culling = Cull.None;
                this.PmxModel.EnableEdge = false;
                break;
            case ShowStateType.Weight:
                PmxModel.DrawMode = PmxModelEf.DrawModeType.Weight0To100;
                if ( m_weightBoneIndices != null )
                {
                    PmxModel.SetWeightBone( m_weightBoneIndices[0], m_weightBoneIndices[1], m_weightBoneIndices[2] );
                }
                // Every analysis mode clears m_ef, so the plain renderer draws it even when effect
                // drawing is on.
                m_ef = false;
                break;
            case ShowStateType.WeightType:
                PmxModel.DrawMode = PmxModelEf.DrawModeType.WeightType;
                m_ef = false;
                break;
            case ShowStateType.WeightBone:
                PmxModel.DrawMode = PmxModelEf.DrawModeType.WeightBone;
                m_ef = false;
                break;
            case ShowStateType.UV:
                PmxModel.DrawMode = PmxModelEf.DrawModeType.UV;
                PmxModel.UVTex = false;
                m_ef = false;
                break;
            case ShowStateType.UVTex:
                PmxModel.DrawMode = PmxModelEf.DrawModeType.UV;
                PmxModel.UVTex = true;
                m_ef = false;
                break;
            case ShowStateType.UVA:
                PmxModel.DrawMode = PmxModelEf.DrawModeType.UVA;
                m_ef = false;
                break;
            case ShowStateType.None:
            default:
                break;
            }
            d.SetRenderState( SlimDX.Direct3D9.RenderState.ShadeMode, state_shade );
            d.SetRenderState( SlimDX.Direct3D9.RenderState.FillMode, state_fill );

            this.PmxModel.ShowFloorShadow = shadow;

            if ( m_ef == true )
            {
                // The effect frame counter advances only on renders whose Target is negative, not
                // once for every render in the pass.
                if ( e.Target < 0 )
                {
                    ProgressEffectFrame();
                }
                UpdateMouseState( e.Target );
                EffectDraw();
            }
            else
            {
                this.PmxModel.Draw( this, e );
            }

            PmxModel.DrawMode = PmxModelEf.DrawModeType.Normal;
            PmxModel.Culling = Cull.Counterclockwise;
            d.SetRenderState( SlimDX.Direct3D9.RenderState.ShadeMode, ShadeMode.Gouraud );

            if ( ShowWirePlus == true )
            {
                var mip = d.GetTransform( TransformState.Projection );
                var temp = mip;

                // Lowering M43 lowers the depth of the wire pass so it passes the depth test over
                // the faces. In orthographic projection only a hundredth of the offset is used:
                // the default 0.001 becomes 0.00001.
                if ( CC.Camera.OrthoProjection == true )
                {
                    temp.M43 -= WirePlusOffsetZ * 0.01f;
                }
                else
                {
                    temp.M43 -= WirePlusOffsetZ;
                }
                try
                {
                    // If the device rejects the shifted matrix, the original is set again and the
                    // wire pass draws with no offset.
                    d.SetTransform( TransformState.Projection, temp );
                }
                catch
                {
                    d.SetTransform( TransformState.Projection, mip );
                }

                d.SetRenderState( SlimDX.Direct3D9.RenderState.FillMode, FillMode.Wireframe );
                PmxModel.IsNonMaterialDraw = true;

                var p = new PmxModelEf.DrawParameter()
                {
                    TecSet = true,
                };
                PmxModel.DrawEffect( p );

                // Puts the projection back so overlays drawn later in the same render are
                // unaffected.
                d.SetTransform( TransformState.Projection, mip );
            }

            d.SetRenderState( SlimDX.Direct3D9.RenderState.FillMode, FillMode.Solid );
            PmxModel.IsNonMaterialDraw = false;

            // 影の描画オプションを戻す
            this.PmxModel.ShowFloorShadow = floor;
            // エッジ
            this.PmxModel.EnableEdge = edge;
        }
        private void Event_DrawUIModel( object sender, D3DManager.RenderEventArgs e )
        {
            if ( DrawUIModel != null )
            {
                DrawUIModel( this, EventArgs.Empty );
            }
        }
        /// <summary>
        /// エフェクトのスクリプトをモデルの描画後に呼ぶために
        /// </summary>
        private void PostDrawModel( object sender, D3DManager.RenderEventArgs e )
        {
            if ( PmxModel == null ) return;

            // Uses m_ef as DrawModel set it for this render, so the analysis modes skip the
            // delayed script as well.
            if ( m_ef == true )
            {
                PostEffectDraw();
            }
        }
        public void ChangeColorType( PmxModel.MaterialColorType type )
        {
            // Ignored until a model is loaded. The stored type is applied again on every SetPMX.
            if ( ( m_pmx == null ) || ( PmxModel == null ) ) return;

            ColorType = type;
            PmxModel.ChangeMaterialColorType( ColorType );
        }

        /// <summary>
        /// Last handler of the draw chain. When the renderer's screen texture is enabled, it is
        /// drawn to the target of the current render buffer.
        /// </summary>
        private void DrawScreenTexture( object sender, D3DManager.RenderEventArgs e )
        {
            if ( PmxModel.ScreenTexture.Enable == true )
            {
                PmxModel.ScreenTexture.DrawScreen( m_manager.GetCurrentRenderBuffer().Target );
            }
        }

        #endregion

        #region メソッド: 描画

        /// <summary>
        /// Loads a DirectX .x skin model and converts it to a PmxS with its material names cleared.
        /// Returns null when loading fails. A device must exist for the temporary model, which is
        /// disposed once conversion is done.
        /// </summary>
        public PmxS FromXFile( string path )
        {
            var tempXModel = new SkinXModel( Manager.Direct3DDevice );
            PmxS resultPmx = null;

            if ( tempXModel.LoadXFile( path ) == true )
            {
                resultPmx = DXPmxConvert.FromSkinX( tempXModel );
                resultPmx.ClearMaterialNames();
            }

            tempXModel.Dispose();
            tempXModel = null;

            return resultPmx;
        }
        public void SetVertexPointSize( float size, bool update )
        {
            // update false lets a caller change several settings and redraw once at the end.
            Option_VertexEf.PointSize = size;
            if ( update == true )
            {
                this.UpdateDraw();
            }
        }
        public void SetNormalLength( float len, bool update )
        {
            Option_VertexEf.NormalLength = len;
            if ( update == true )
            {
                this.UpdateDraw();
            }
        }

        /// <summary>
        /// 描画する頂点を設定(nullの場合はすべて)
        /// </summary>
        public void SetMaskingVertexIndex( int[] vertexIndex )
        {
            // A model must be loaded. Null means vertices 0 to count-1. The array is cloned, so
            // later changes by the caller do not alter the stored mask.
            if ( vertexIndex == null )
            {
                vertexIndex = Enumerable.ToArray( Enumerable.Range( 0, m_pmx.VertexList.Count ) );
            }
            m_vertexIndexBackup = (int[])vertexIndex.Clone();
            MaskingWeightVertexIndex();
        }
        protected void AddMaskingVertex( int[] vertexIndex )
        {
            // Unites the given vertices with the stored mask and sorts the result, e.g. {1,4} plus
            // {4,2} gives {1,2,4}. Only the stored mask changes; the display follows at the next
            // MaskingWeightVertexIndex call. A mask must already be stored.
            var ix = new List<int>( m_vertexIndexBackup );
            var temp = new Dictionary<int, int>( m_vertexIndexBackup.Length );
            for ( int i = 0; i < m_vertexIndexBackup.Length; i++ )
            {
                temp.Add( m_vertexIndexBackup[i], 0 );
            }

            int n = vertexIndex.Length;
            for ( int i = 0; i < n; i++ )
            {
                if ( temp.ContainsKey( vertexIndex[i] ) == false )
                {
                    ix.Add( vertexIndex[i] );
                }
            }
            ix.Sort();
            m_vertexIndexBackup = ix.ToArray();
        }
        /// <summary>
        /// Applies the stored mask to the vertex overlay, filtered to vertices weighted to a
        /// selected bone while EnableWeightOnly is set; with no bone selected that filter leaves no
        /// vertex at all. VertexIndexTable is then rebuilt as the set of shown vertices, and
        /// CurrentFaces from them through CE.GetFaceIndex_Vertex, which face picking and the
        /// camera-origin ray test rely on.
        /// </summary>
        protected void MaskingWeightVertexIndex()
        {
            if ( m_vertexIndexBackup == null ) return;

            int[] target = m_vertexIndexBackup;

            if ( EnableWeightOnly == true )
            {
                target = GetEffectedVertexIndices( m_vertexIndexBackup, GetSelectedIndices( SelectObjectType.Bone ) );
            }
            this.Option_VertexEf.SetMasked( target, false, true );

            this.VertexIndexTable.Clear();
            for ( int i = 0; i < target.Length; i++ )
            {
                // 同一値が存在したら無視
                if ( this.VertexIndexTable.ContainsKey( target[i] ) == false )
                {
                    this.VertexIndexTable.Add( target[i], 0 );
                }
            }
            this.CurrentFaces = CE.GetFaceIndex_Vertex( m_pmx, target );
        }
        protected int[] GetEffectedVertexIndices( int[] vertexIndex, int[] boneIndices )
        {
            // Returns each vertex that has a weight on any of the bones, once. For example, with
            // bones {3}, vertex 10 weighted to bones 3 and 5 and vertex 11 weighted only to 5, the
            // result is {10}. A null or empty bone list gives an empty array.
            if ( ( boneIndices == null ) || ( boneIndices.Length == 0 ) ) return new int[0];

            int n = vertexIndex.Length;
            var hit = new Dictionary<int, int>( n );
            var temp = boneIndices.ToDictionary<int, int>( a => a );

            for ( int i = 0; i < n; i++ )
            {
                foreach ( var weightBone in m_pmx.VertexList[vertexIndex[i]].EnumWeights() )
                {
                    if ( ( temp.ContainsKey( weightBone.Bone ) == true )
                        && ( hit.ContainsKey( vertexIndex[i] ) == false ) )
                    {
                        hit.Add( vertexIndex[i], 0 );
                    }
                }
            }

            var result = new int[hit.Keys.Count];
            hit.Keys.CopyTo( result, 0 );
            return result;
        }

        /// <summary>
        /// 引数の頂点インデックスをマスク対象から外す
        /// </summary>
        public bool ExtractMaskingVertex( int[] vx, bool clearSelected = true )
        {
            // Removes vx from the shown set and stores the rest, sorted, as the new mask. The
            // starting set is VertexIndexTable, which may already be narrowed by the weight-only
            // filter, so that narrowing becomes part of the stored mask. The vertex selection is
            // cleared unless clearSelected is false. An empty vx returns false and changes
            // nothing.
            if ( vx.Length == 0 ) return false;

            // dic is built by CP.ArrayToTable from the shown vertex indices, and the given indices
            // are removed from it.
            var dic = PmxLib.CP.ArrayToTable( VertexIndexTable.Keys.ToArray<int>() );

            for ( int i = 0; i < vx.Length; i++ )
            {
                if ( dic.ContainsKey( vx[i] ) == true )
                {
                    dic.Remove( vx[i] );
                }
            }

            var l = new List<int>( dic.Keys.ToArray() );
            l.Sort();
            SetMaskingVertexIndex( l.ToArray() );

            if ( clearSelected == true )
            {
                SetSelectedIndex( SelectObjectType.Vertex, -1 );
            }

            return true;
        }

        public void Dispose()
        {
            // Same as ReleaseDevice, so the object can be used again after a new InitializeDevice.
            ReleaseDevice();
        }
        #endregion

    }
}
