/*
 * Handles the cameras of the PMX view: one camera per drawing control, with camera 0 as the
 * perspective view and, in multi-camera mode, cameras 1 to 3 as orthographic views of the X-Z, Y-Z
 * and X-Y planes kept in step by MouseControled handlers. The numeric keypad moves camera 0 to
 * preset angles and back to the previous one, and its rotation origin can be set from the mean of
 * selected vertices, faces or bones. Effect drawing through an external effect manager is switched
 * on and off here and split into a model pass and a delayed script pass. A draggable light marker
 * sets the light direction.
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
    // カメラ系の処理
    internal partial class PMXDraw : IDisposable
    {
        // フィールド: カメラ
        private Dictionary<Windows.Forms.Control, int> m_viewTable;
        /// <summary>
        /// Camera state before the last keypad jump. Each jump stores the old state first, so
        /// pressing NumPad7 twice returns to where it started.
        /// </summary>
        private CameraParameter m_preCameraPara;
        /// <summary>
        /// Draggable light marker, present only while shown; hiding disposes it.
        /// </summary>
        private DragUIModel m_lightUIm;

        #region プロパティ: カメラ

        // 複数カメラ
        public bool IsMultiCamera { get; private set; }

        /// <summary>
        /// ビュー切り替えで直交カメラのの位置を一緒にするかどうか
        /// </summary>
        public bool EnableOrthoSync
        {
            get;
            set;
        }

        // デフォルトカメラパラメータ
        public SlimDX.Vector3 DefaultCameraPosition { get; private set; }
        public SlimDX.Vector3 DefaultCameraTarget { get; private set; }
        public SlimDX.Vector3 DefaultCameraUp { get; private set; }

        // マルチビュー
        private int m_multiCameraTarget = -1;
        /// <summary>
        /// The setter goes through SetMultiCameraTarget, which only acts in multi-camera mode with
        /// a manager; otherwise the stored value does not change.
        /// </summary>
        public int MultiCameraTarget
        {
            get { return m_multiCameraTarget; }
            set { this.SetMultiCameraTarget( value ); }
        }
        /// <summary>
        /// Camera whose view last received mouse input. The box and circle frames are drawn in that
        /// view.
        /// </summary>
        public int MultiEditTarget { get; protected set; }

        // 各カメラのパラメータ
        public PmxDrawCameraParameter[] CameraPara { get; private set; }

        /// <summary>
        /// カメラ移動を有効にするかどうか
        /// </summary>
        public bool EnableCameraKeyEvent { get; set; }

        /// <summary>
        /// 現在有効な描画領域
        /// </summary>
        public Windows.Forms.Control CurrentTargetView
        {
            get
            {
                // In multi-camera mode this indexes CameraPara with MultiCameraTarget, so that
                // must already hold a valid camera index.
                if ( this.IsMultiCamera == false )
                {
                    return ControlView;
                }
                return this.CameraPara[this.MultiCameraTarget].TargetControl;
            }
        }
        /// <summary>
        /// 現在編集に使用している描画領域
        /// </summary>
        public Windows.Forms.Control CurrentEditTargetView
        {
            get
            {
                if ( this.IsMultiCamera == false )
                {
                    return ControlView;
                }
                return this.CameraPara[this.MultiEditTarget].TargetControl;
            }
        }

        #endregion

        #region メソッド: カメラ

        /// <summary>
        /// カメラデータから各種座標を算出
        /// </summary>
        private void SetCameraParameter( Windows.Forms.Control[] view )
        {
            // Runs from the constructor, before any device exists. It creates one camera parameter
            // per control and turns multi-camera mode on when there is more than one. Ortho sync
            // starts enabled.
            this.IsMultiCamera = false;
            this.EnableOrthoSync = true;
            this.MultiCameraTarget = 0;
            this.MultiEditTarget = 0;
            m_viewTable = new Dictionary<Windows.Forms.Control, int>();

            var length = view.Length;
            this.CameraPara = new PmxDrawCameraParameter[length];
            for ( int i = 0; i < length; i++ )
            {
                this.CameraPara[i] = new PmxDrawCameraParameter( view[i] );
            }

            if ( view.Length > 1 )
            {
                this.IsMultiCamera = true;
            }
        }

        #region 直交カメラ同期

        /// <summary>
        /// A manager must exist. Hooks paint and mouse events on every view, gives cameras 1 onward
        /// their own swap chains, binds each camera parameter to the manager camera with the same
        /// index, and records which control belongs to which camera. RenderTarget is index minus
        /// one, so camera 0 uses the main target (-1) and camera 2 uses swap chain 1. The sync
        /// handlers address cameras 1 to 3 directly, so multi-camera mode expects four views.
        /// </summary>
        public void InitializeCameras()
        {
            // Default view: from (0,18,-52) toward (0,10,0), 52 units back along Z and 8 units
            // above the target.
            this.DefaultCameraPosition = new Vector3( 0, 18, -52 );
            this.DefaultCameraTarget = new Vector3( 0, 10, 0 );
            this.DefaultCameraUp = new Vector3( 0, 1, 0 );

            int n = this.CameraPara.Length;
            for ( int i = 0; i < n; i++ )
            {
                var cpara = CameraPara[i].TargetControl;
                cpara.Paint += this.ViewEvent_Paint;
                cpara.MouseClick += this.Event_MouseClick;
                cpara.MouseDoubleClick += Event_MouseDoubleClick;
                cpara.MouseMove += this.Event_MouseMove;
                cpara.MouseDown += this.Event_MouseDown;
                cpara.MouseUp += this.Event_MouseUp;
            }

            if ( this.IsMultiCamera == true )
            {
                var vc = new Windows.Forms.Control[n - 1];
                for ( int i = 0; i < vc.Length; i++ )
                {
                    vc[i] = CameraPara[i + 1].TargetControl;
                }
                m_manager.SetMultiRender( vc );
            }
            m_manager.CameraCount = n;

            m_viewTable.Clear();
            for ( int i = 0; i < n; i++ )
            {
                var pnow = CameraPara[i];
                CameraPara[i].SetCamera( m_manager, m_manager.GetCamera( i ), true );
                pnow.CC.RenderTarget = -1 + i;
                pnow.CC.TargetCamera = i;

                m_viewTable.Add( pnow.TargetControl, i );
            }

            // 直交ビュー間同期
            if ( this.IsMultiCamera == true )
            {
                // Moving the X-Z view copies its X into the X-Y view, negated when exactly one of
                // the two is reversed, and turns its height above the target into the shared ortho
                // scale. With the defaults the camera is at Y 62 over a target at Y 10, so scale
                // is -52 and FitOrthoCameraScale receives 52. Only the two other ortho views are
                // then re-rendered.
                this.CameraPara[1].CC.MouseControled += ( sender, e ) =>
                {
                    if ( this.EnableOrthoSync == false ) return;

	                var c1 = CameraPara[1].CC.Camera;
	                var c2 = CameraPara[3].CC.Camera;

                    if ( CameraPara[1].Reverse ^ CameraPara[3].Reverse )
                    {
                        c2.CameraPosition.X = -c1.CameraPosition.X;
                        c2.CameraTarget.X = -c1.CameraTarget.X;
                    }
                    else
                    {
                        c2.CameraPosition.X = c1.CameraPosition.X;
                        c2.CameraTarget.X = c1.CameraTarget.X;
                    }
                    // 直交カメラ以外を動かすとY値が大きくなる ⇒ カメラを動かすほど拡大縮小する

                    var scale = c1.CameraTarget.Y - c1.CameraPosition.Y;
                    this.FitOrthoCameraScale( CameraPara[1].Reverse ? scale : -scale );

                    this.MultiCameraTarget = 2;
                    this.Manager.Render();

                    this.MultiCameraTarget = 3;
                    this.Manager.Render();
                };
                // Moving the Y-Z view copies its height into the X-Y view, and its X distance to
                // the target becomes the scale. With the defaults the camera is at X -52 over a
                // target at X 0, giving 52, or -52 when reversed.
                this.CameraPara[2].CC.MouseControled += ( sender, e ) =>
                {
                    if ( this.EnableOrthoSync == false ) return;

	                var c2 = CameraPara[2].CC.Camera;
	                var c4 = (CameraParameter)CameraPara[3].CC.Camera;

                    c4.CameraPosition.Y = c2.CameraPosition.Y;
                    c4.CameraTarget.Y = c2.CameraTarget.Y;

                    var scale = c2.CameraTarget.X - c2.CameraPosition.X;
                    this.FitOrthoCameraScale( CameraPara[2].Reverse ? -scale : scale );

                    this.MultiCameraTarget = 1;
                    this.Manager.Render();

                    this.MultiCameraTarget = 3;
                    this.Manager.Render();
                };
                // Moving the X-Y view sends its X back to the X-Z view, with the same reversal
                // rule, and its Y to the Y-Z view. The scale comes from its Z distance: the
                // defaults give 0 minus -52, so 52.
                this.CameraPara[3].CC.MouseControled += ( sender, e ) =>
                {
                    if ( this.EnableOrthoSync == false ) return;

	                var c1 = (CameraParameter)CameraPara[1].CC.Camera;
	                var c3 = (CameraParameter)CameraPara[2].CC.Camera;
	                var c4 = CameraPara[3].CC.Camera;

                    if ( CameraPara[1].Reverse ^ CameraPara[3].Reverse )
                    {
                        c1.CameraPosition.X = -c4.CameraPosition.X;
                        c1.CameraTarget.X = -c4.CameraTarget.X;
                    }
                    else
                    {
                        c1.CameraPosition.X = c4.CameraPosition.X;
                        c1.CameraTarget.X = c4.CameraTarget.X;
                    }
                    c3.CameraPosition.Y = c4.CameraPosition.Y;
                    c3.CameraTarget.Y = c4.CameraTarget.Y;

                    var scale = c4.CameraTarget.Z - c4.CameraPosition.Z;
                    this.FitOrthoCameraScale( CameraPara[3].Reverse ? -scale : scale );

                    this.MultiCameraTarget = 1;
                    this.Manager.Render();

                    this.MultiCameraTarget = 2;
                    this.Manager.Render();
                };
            }
        }
        /// <summary>
        /// スケールを変更した際にスケール以外の座標を変更
        /// </summary>
        private void FitOrthoCameraScale( float d )
        {
	        // Puts every ortho camera at distance d from its target along its own axis: up in Y
	        // for X-Z, toward minus X for Y-Z and toward minus Z for X-Y, each side flipped when
	        // reversed. With d 52 and the default targets this gives Y 62, X -52 and Z -52, the
	        // poses ResetMultiAngle sets. Each controller is then updated.
	        var c1 = CameraPara[1].CC.Camera;
	        var c2 = CameraPara[2].CC.Camera;
	        var c3 = CameraPara[3].CC.Camera;
            
            c1.CameraPosition.Y = c1.CameraTarget.Y + ( this.CameraPara[1].Reverse ? -d : d );
            c2.CameraPosition.X = c2.CameraTarget.X + ( this.CameraPara[2].Reverse ? d : -d );
            c3.CameraPosition.Z = c3.CameraTarget.Z + ( this.CameraPara[3].Reverse ? d : -d );

            CameraPara[1].CC.Update( false );
            CameraPara[2].CC.Update( false );
            CameraPara[3].CC.Update( false );
        }

        /// <summary>
        /// Maps a plane to its camera: X-Z to 1, Y-Z to 2, X-Y to 3. Any other value gives -1,
        /// which callers treat as no ortho camera.
        /// </summary>
        private int GetOrthoRevIndex( PmxDrawOrthoCameraPlaneType plane )
        {
            int i = -1;
            switch ( plane )
            {
            case PmxDrawOrthoCameraPlaneType.XZ:
                i = 1;
                break;
            case PmxDrawOrthoCameraPlaneType.YZ:
                i = 2;
                break;
            case PmxDrawOrthoCameraPlaneType.XY:
                i = 3;
                break;
            }
            return i;
        }
        /// <summary>
        /// 直交カメラが反転状態かどうか
        /// </summary>
        public bool GetOrthoCameraReverse( PmxDrawOrthoCameraPlaneType plane )
        {
            int i = this.GetOrthoRevIndex( plane );

            // A plane without an ortho camera reads as not reversed.
            if ( i < 0 ) return false;

            return CameraPara[i].Reverse;
        }
        /// <summary>
        /// 直交カメラの反転状態を逆転
        /// </summary>
        public void ReverseOrthoCamera( PmxDrawOrthoCameraPlaneType plane )
        {
            int i = this.GetOrthoRevIndex( plane );
            if ( i < 0 ) return;

            this.SetOrthoCameraReverse( plane, !CameraPara[i].Reverse );
        }

        /// <summary>
        /// 直交方向
        /// </summary>
        /// <param name="rev">反転する場合はtrue</param>
        public void SetOrthoCameraReverse( PmxDrawOrthoCameraPlaneType plane, bool rev )
        {
            // Does nothing for an unknown plane or when the camera already has the requested
            // state. Every plane flips its scale; X-Z also flips up and down, while Y-Z and X-Y
            // flip left and right.
            int i = this.GetOrthoRevIndex( plane );
            if ( i < 0 ) return;

            if ( CameraPara[i].Reverse == rev ) return;

            bool scale = false;
            bool upside = false;
            bool left = false;
            switch ( i )
            {
            default:
                return;
            case 1: // 平面X-Z
                scale = true;
                upside = true;
                break;
            case 2: // 平面Y-Z
                scale = true;
                left = true;
                break;
            case 3: // 平面X-Y
                scale = true;
                left = true;
                break;
            }

            CameraPara[i].Reverse = !CameraPara[i].Reverse;
            CameraPara[i].CC.ReverseCamera( scale, upside, left, true );
        }
        
        /// <summary>
        /// マルチカメラの視点を初期化
        /// </summary>
        public void ResetMultiAngle()
        {
            // With one camera only camera 0 gets the defaults. With several, camera 0 gets the
            // defaults and cameras 1 to 3 look at (0,10,0) from 52 units away, the Z gap between
            // default position and target: from (0,62,0), (-52,10,0) and (0,10,-52). Each pose is
            // stored as its controller's initial pose, and cameras 1 to 3 get orthographic
            // projection with mouse rotation off.
            if ( m_manager == null ) return;

            var cp = this.DefaultCameraPosition;
            var ct = this.DefaultCameraTarget;
            var cu = this.DefaultCameraUp;

            if ( this.IsMultiCamera == false )
            {
                this.CC.Camera.CameraPosition = cp;
                this.CC.Camera.CameraTarget = ct;
                this.CC.Camera.CameraUpVector = cu;
                this.CC.SetYLevelAtOrthoReset = true;   // 一瞬ビューをマルチカメラにしないといけないので
                this.CC.SetInitializeCameraAtCurrent();
                return;
            }


            var cc = new SDXLib.CameraControler[4];
            for ( int i = 0; i < 4; i++ ) cc[i] = this.CameraPara[i].CC;

            // 通常3Dカメラ
            cc[0].Camera.CameraPosition = cp;
            cc[0].Camera.CameraTarget = ct;
            cc[0].Camera.CameraUpVector = cu;
            cc[0].SetYLevelAtOrthoReset = true;   // 一瞬ビューをマルチカメラにしないといけないので
            cc[0].SetInitializeCameraAtCurrent();

            var tg = new SlimDX.Vector3( 0, 10, 0 );
            var dist = this.DefaultCameraTarget.Z - this.DefaultCameraPosition.Z;

            // 平面X-Z (数値はビューからリセットの値で決め打ち)
	        var ap = new Vector3( 0, tg.Y + dist, 0 );
	        var tp = tg;
	        var tu = new Vector3( 0, 0, 1 );
            cc[1].Camera.CameraPosition = ap;
            cc[1].Camera.CameraTarget = tp;
            cc[1].Camera.CameraUpVector = tu;
            cc[1].SetInitializeCameraAtCurrent();

            // 平面Y-Z
	        ap = new Vector3( tg.X - dist, tg.Y, 0 );
	        tp = tg;
	        tu = new Vector3( 0, 1, 0 );
            cc[2].Camera.CameraPosition = ap;
            cc[2].Camera.CameraTarget = tp;
            cc[2].Camera.CameraUpVector = tu;
            cc[2].SetInitializeCameraAtCurrent();

            // 平面X-Y
	        ap = new Vector3( 0, tg.Y, tg.Z - dist );
	        tp = tg;
	        tu = new Vector3( 0, 1, 0 );
            cc[3].Camera.CameraPosition = ap;
            cc[3].Camera.CameraTarget = tp;
            cc[3].Camera.CameraUpVector = tu;
            cc[3].SetInitializeCameraAtCurrent();

            for ( int i = 1; i < cc.Length; i++ )
        	{
    		    cc[i].Camera.OrthoProjection = true;
                cc[i].EnableMouseRotate = false;
        	}
        }
        /// <summary>
        /// Switches rendering to camera target. The manager's MultiRenderTarget becomes target
        /// minus one (camera 0 gives -1, the main target), and projection and view are recomputed
        /// for that camera. Ignored in single-camera mode or without a manager.
        /// </summary>
        public void SetMultiCameraTarget( int target )
        {
            if ( ( this.IsMultiCamera == false ) || ( m_manager == null ) ) return;

            m_manager.MultiRenderTarget = target - 1;
            m_manager.CurrentCameraNum = target;
            m_manager.Camera.UpdateProjection( null );
            m_manager.Camera.UpdateView();
            m_multiCameraTarget = target;
        }
        public int GetTargetCameraIndex( Windows.Forms.Control view )
        {
            // Any control that is not a registered view, null included, falls back to camera 0.
            int retIndex = 0;
            if ( m_viewTable.ContainsKey( view ) == true )
            {
                retIndex = m_viewTable[view];
            }
            return retIndex;
        }

        #endregion

        private void Event_Camera_KeyDown( object sender, Windows.Forms.KeyEventArgs e )
        {
            // Keypad presets, always for camera 0, because setting MultiCameraTarget to 0 makes CC
            // camera 0. NumPad0 looks from (0,-10,0) with up (0,0,-1). NumPad2 restores the
            // initial pose. NumPad4, 6 and 8 turn the initial position by 90, -90 and 180 degrees
            // about Y. NumPad5 turns it 90 degrees about X and keeps only its Y, for a view from
            // above or below. NumPad7 returns to the previous pose. NumPad9 recentres on the
            // rotation origin. Other keys change nothing.
            if ( Manager == null ) return;
            if ( this.EnableCameraKeyEvent == false ) return;

            try
            {
	            var pos = Vector3.Zero;
	            var dir = new Vector3( 0, 1, 0 );
                var mat = Matrix.Identity;
                
                var oldMulTarget = MultiCameraTarget;
                var temp = new CameraParameter();

                MultiCameraTarget = 0;
                bool set_to_plane = true;
                switch ( e.KeyCode )
                {
                case Windows.Forms.Keys.NumPad0:
                    pos.X = 0;
                    pos.Y = -10;
                    pos.Z = 0;
                    dir.X = 0;
                    dir.Y = 0;
                    dir.Z = -1;

                    temp.CameraPosition = pos;
                    temp.CameraTarget = this.CC.InitialTarget;
                    temp.CameraUpVector = dir;
                    set_to_plane = false;
                    break;
                case Windows.Forms.Keys.NumPad2:
                    temp.CameraPosition = this.CC.InitialPosition;
                    temp.CameraTarget = this.CC.InitialTarget;
                    temp.CameraUpVector = this.CC.InitialUpVector;
                    break;
                case Windows.Forms.Keys.NumPad4:
                    pos = this.CC.InitialPosition;
                    pos = Vector3.TransformCoordinate( pos, Matrix.RotationY( Geometry.DegreeToRadian( 90 ) ) );

                    temp.CameraPosition = pos;
                    temp.CameraTarget = this.CC.InitialTarget;
                    temp.CameraUpVector = this.CC.InitialUpVector;
                    break;
                case Windows.Forms.Keys.NumPad5:
                    mat = Matrix.RotationX( Geometry.DegreeToRadian( 90 ) );
                    pos = this.CC.InitialPosition;
                    pos = Vector3.TransformCoordinate( pos, mat );
                    pos.X = 0;
                    pos.Z = 0;
                    dir = this.CC.InitialUpVector;
                    dir = Vector3.TransformNormal( dir, mat );

                    temp.CameraPosition = pos;
                    temp.CameraTarget = this.CC.InitialTarget;
                    temp.CameraUpVector = dir;
                    set_to_plane = false;
                    break;
                case Windows.Forms.Keys.NumPad6:
                    pos = this.CC.InitialPosition;
                    pos = Vector3.TransformCoordinate( pos, Matrix.RotationY( Geometry.DegreeToRadian( -90 ) ) );

                    temp.CameraPosition = pos;
                    temp.CameraTarget = this.CC.InitialTarget;
                    temp.CameraUpVector = this.CC.InitialUpVector;
                    break;
                case Windows.Forms.Keys.NumPad7:
                    if ( m_preCameraPara != null )
                    {
                        CameraParameter.CopyParameter( m_preCameraPara, temp );
                    }
                    break;
                case Windows.Forms.Keys.NumPad8:
                    pos = this.CC.InitialPosition;
                    pos = Vector3.TransformCoordinate( pos, Matrix.RotationY( Geometry.DegreeToRadian( 180 ) ) );

                    temp.CameraPosition = pos;
                    temp.CameraTarget = this.CC.InitialTarget;
                    temp.CameraUpVector = this.CC.InitialUpVector;
                    break;
                case Windows.Forms.Keys.NumPad9:
                    // 景色そのままで回転中心の位置へ移動
                    var org = this.CC.RotateOrg;
                    // Shifts target and position by the same amount, so the view direction is
                    // kept. For example, with origin (0,5,0), target (0,10,0) and position
                    // (0,18,-52), rel_org is (0,5,0) and the camera moves to (0,13,-52) looking at
                    // (0,5,0).
                    var rel_org = this.CC.Camera.CameraTarget - org;
                    temp.CameraTarget = org;
                    temp.CameraPosition = this.CC.Camera.CameraPosition - rel_org;
                    set_to_plane = false;
                    break;
                default:
                    return;
                }

                // 直交カメラでは上下方向からの視点は無効
                if ( ( set_to_plane == true ) && ( this.CC.Camera.OrthoProjection == true ) )
                {
                    // For NumPad2, 4, 6, 7 and 8 an orthographic camera is levelled to the target
                    // height, e.g. position Y 18 with target Y 10 becomes 10.
                    temp.CameraPosition.Y = temp.CameraTarget.Y;
                }


                // 視点変更前の値を保存
                if ( m_preCameraPara == null )
                {
                    m_preCameraPara = new CameraParameter();
                }
                // The old pose is saved only when the jump really changes it, so pressing the same
                // preset twice does not overwrite the pose NumPad7 returns to.
                if ( ( this.CC.Camera.CameraPosition != temp.CameraPosition )
                    || ( this.CC.Camera.CameraTarget != temp.CameraTarget )
                    || ( this.CC.Camera.CameraUpVector != temp.CameraUpVector ) )
                {
                    CameraParameter.CopyParameter( this.CC.Camera, m_preCameraPara );
                }
                // 反映
                CC.SetCameraParameter( temp, true, false );

                if ( ( this.CC.CCSync != null ) && ( this.CC.CCSync.Enable == true ) )
                {
                    // Synced orthographic controllers are levelled the same way.
                    foreach ( var tempCC in this.CC.CCSync )
                    {
                        if ( ( set_to_plane == true ) && ( tempCC.Camera.OrthoProjection == true ) )
                        {
                            tempCC.Camera.CameraPosition.Y = tempCC.Camera.CameraTarget.Y;
                        }
                    }
                }

                // With a sync group each member updates itself; otherwise one UpdateDraw repaints.
                if ( this.CC.CCSync != null )
                {
                    foreach ( var currentCC in this.CC.CCSync )
                    {
                        currentCC.Update( true );
                    }
                }
                else
                {
                    UpdateDraw();
                }

                MultiCameraTarget = oldMulTarget;
            }
            catch ( Exception )
            {
                // No Action
            }

        }

        #endregion

        #region 回転中心移動

        /// <summary>
        /// カメラの回転中心を設定
        /// </summary>
        public void SetCameraOrigin( CameraOriginType type )
        {
            // Sets camera 0's rotation origin to the mean stored position of the selected
            // vertices, face corners or bones, e.g. vertices at (0,0,0) and (2,4,6) give (1,2,3).
            // Init sets it to the world origin. An empty selection leaves it unchanged. Nothing
            // happens without a model.
            if ( this.Pmx == null ) return;

            var org = new Vector3( 0, 0, 0 );

            int[] indices = null;
            int indexCount = 0;

            switch ( type )
            {
            default:
                return;
            case CameraOriginType.Init:
                this.PrimaryCC.SetRotateOrg( new SlimDX.Vector3( 0, 0, 0 ) );
                break;
            case CameraOriginType.Vertex:
                indices = this.GetSelectedIndices( SelectObjectType.Vertex );
                indexCount = indices.Length;
                for ( int i = 0; i < indexCount; i++ )
                {
                    var v = this.Pmx.VertexList[indices[i]].Position;
                    org.X += v.X;
                    org.Y += v.Y;
                    org.Z += v.Z;
                }
                break;
            case CameraOriginType.Face:
                indices = this.GetSelectedIndices( SelectObjectType.Face );
                indexCount = indices.Length;
                for ( int i = 0; i < indexCount; i++ )
                {
                    // Selected face indices are positions in FaceList, each naming one corner
                    // vertex, so one triangle contributes three samples.
                    var v = this.Pmx.VertexList[this.Pmx.FaceList[indices[i]]].Position;
                    org += v;
                }
                break;
            case CameraOriginType.Bone:
                indices = this.GetSelectedIndices( SelectObjectType.Bone );
                indexCount = indices.Length;
                for ( int i = 0; i < indexCount; i++ )
                {
                    var v = this.Pmx.BoneList[indices[i]].Position;
                    org.X += v.X;
                    org.Y += v.Y;
                    org.Z += v.Z;
                }
                break;
            }

            if ( indexCount > 0 )
            {
                // Multiplying by the reciprocal of the count turns the sum into the mean, e.g. a
                // sum of (2,4,6) over 2 samples becomes (1,2,3).
                var gamma = 1.0f / (float)indexCount;
                org.X *= gamma;
                org.Y *= gamma;
                org.Z *= gamma;

                this.PrimaryCC.SetRotateOrg( org );
            }
        }

        /// <summary>
        /// カメラの回転中心を指定
        /// </summary>
        public void SetCameraOrigin( Vector3 org )
        {
            this.PrimaryCC.SetRotateOrg( org );
        }
        public enum CameraOriginType
        {
            Init = 0,
            Vertex,
            Face,
            Bone
        }

        /// <summary>
        /// 選択された面に視点を合わせる
        /// </summary>
        public void FitCamera_SelectedFace()
        {
            // Takes the selected corner positions in threes, averages the triangles' centres and
            // face normals, and puts camera 0 ten units along the mean normal from the mean
            // centre, looking at it with Y up. Indices left over beyond a multiple of three are
            // ignored. Does nothing without a selected face.
            if ( this.GetSelectedCount( SelectObjectType.Face ) <= 0 ) return;


            var fi = this.GetSelectedIndices( SelectObjectType.Face );
            int fc = fi.Length / 3;
            var acc = new Vector3( 0, 0, 0 );
            var nrm = new Vector3( 0, 0, 0 );

            for ( int i = 0; i < fc; i++ )
            {
                int ix = i * 3;

                var p0 = m_pmx.VertexList[m_pmx.FaceList[fi[ix + 0]]].Position;
                var p1 = m_pmx.VertexList[m_pmx.FaceList[fi[ix + 1]]].Position;
                var p2 = m_pmx.VertexList[m_pmx.FaceList[fi[ix + 2]]].Position;
                var ave = ( p0 + p1 + p2 ) / 3;
                acc += ave;

                var n = CMath.GetFaceNormal( ref p0, ref p1, ref p2 );

                nrm += n;
            }

            var org = acc / (float)fc;
            var normal = nrm / (float)fc;
            normal.Normalize();

            var pos = org + normal * 10;

            // In multi-camera mode this first makes camera 0 the render target.
            this.MultiCameraTarget = 0;

            var temp = new CameraParameter();
            CameraParameter.CopyParameter( this.PrimaryCC.Camera, temp, false );
            temp.CameraPosition = pos;
            temp.CameraTarget = org;
            temp.CameraUpVector = new Vector3( 0, 1, 0 );

            this.PrimaryCC.SetCameraParameter( temp, true, true );
        }

        #endregion

        #region PluginEffect

        public MMEEffectClass.MMEEffectDrawManager EffectDrawManager
        {
            get;
            private set;
        }
        #endregion

        public bool EnableEffectDraw
        {
            get
            {
                if ( ( PmxModel == null )
                    || ( EnableEffectDrawChanged == null ) ) return false;

                return PmxModel.ExtEffectDraw;
            }
            set
            {
                // Turning on loads the effect first and sets the renderer flag only on success; a
                // failed load returns without raising EnableEffectDrawChanged, and EffectErrLog
                // then holds the manager's log. Turning off releases the effect. Nothing happens
                // without a renderer or when the value is unchanged.
                if ( PmxModel == null ) return;
                if ( PmxModel.ExtEffectDraw == value ) return;

                if ( value == true )
                {
                    if ( InitializeEffectDraw() == true )
                    {
                        PmxModel.LoadToonColor();
                        PmxModel.ExtEffectDraw = true;
                    }
                    else return;
                }
                else
                {
                    ReleaseEffectDraw();
                    PmxModel.ExtEffectDraw = false;
                }

                if ( EnableEffectDrawChanged != null )
                {
                    EnableEffectDrawChanged( this, EventArgs.Empty );
                }
            }
        }
        public event EventHandler EnableEffectDrawChanged;

        public string EffectFilePath
        {
            get;
            set;
        }
        public string EffectErrLog
        {
            get;
            private set;
        }

        private bool InitializeEffectDraw()
        {

            // Starts from a released state, then loads the built-in effect when EffectFilePath is
            // empty, a .cfx file from its bytes (the extension is compared in lower case), or any
            // other file by path. A missing file or a null result from a load counts as failure.
            // The device reset handlers are attached only on success; on failure the manager's log
            // is kept in EffectErrLog before the manager is released and false is returned.
            try
            {
                ReleaseEffectDraw();

                this.EffectDrawManager = new MMEEffectClass.MMEEffectDrawManager( this.Manager, true );
                EffectErrLog = "";
                EffectDrawManager.SetModelParameter( this.Pmx );

                // 標準エフェクト
                if ( string.IsNullOrEmpty( EffectFilePath ) == true )
                {
                    EffectDrawManager.AddEffectFromMemory( PmxEditorLib.Properties.Resources.basic, "標準エフェクト", PmxModel );
                }
                else if ( System.IO.File.Exists( EffectFilePath ) == true )
                {
                    if ( System.IO.Path.GetExtension( EffectFilePath ).ToLower() == ".cfx" )
                    {
                        var temp1 = System.IO.File.ReadAllBytes( EffectFilePath );
                        if ( EffectDrawManager.AddEffectFromMemory( temp1, EffectFilePath, PmxModel ) == null )
                        {
                            throw new Exception();
                        }
                    }
                    else
                    {
                        if ( EffectDrawManager.AddEffectFromFile( EffectFilePath, PmxModel ) == null )
                        {
                            throw new Exception();
                        }
                    }
                }
                else
                {
                    throw new Exception();
                }

                this.Manager.ResetUnload += Event_ResetUnLoad;
                this.Manager.ResetLoad += Event_ResetLoad;
            }
            catch ( Exception )
            {
                if ( this.EffectDrawManager != null )
                {
                    EffectErrLog = this.EffectDrawManager.EffectLog.ToString();
                    ReleaseEffectDraw();
                }

                return false;
            }

            return true;
        }
        /// <summary>
        /// Runs before every load and from ReleaseDevice. Removing handlers that were never added
        /// has no effect, so it can run in any state.
        /// </summary>
        private void ReleaseEffectDraw()
        {
            if ( PmxModel != null )
            {
                PmxModel.ExtEffectDraw = false;
            }

            if ( this.Manager != null )
            {
                this.Manager.ResetUnload -= Event_ResetUnLoad;
                this.Manager.ResetLoad -= Event_ResetLoad;
            }

            if ( this.EffectDrawManager != null  )
            {
                this.EffectDrawManager.Dispose();
                this.EffectDrawManager = null;
            }
        }

        /// <summary>
        /// Passes the manager's reset events on to the effect manager; errors are swallowed so one
        /// failure does not stop the device reset.
        /// </summary>
        private void Event_ResetLoad( object sender, EventArgs e )
        {
            try
            {
                if ( this.EffectDrawManager != null )
                {
                    this.EffectDrawManager.OnResetDevice();
                }
            }
            catch ( Exception )
            {
                // No Action
            }
        }
        private void Event_ResetUnLoad( object sender, EventArgs e )
        {
            try
            {
                if ( this.EffectDrawManager != null )
                {
                    this.EffectDrawManager.OnLostDevice();
                }
            }
            catch ( Exception )
            {
                // No Action
            }
        }

        /// <summary>
        /// カーソルの状態を更新
        /// </summary>
        private void UpdateMouseState( int target )
        {
            // Feeds the cursor into the effect's shared mouse state when the effect asks for it.
            // The position is taken relative to the view's centre, scaled by the view size and
            // with Y pointing up: cursor (600,150) in an 800 by 600 view gives (0.25,0.25). Each
            // held button records that position and the current effect frame as its last press.
            if ( ( this.EffectDrawManager == null ) || ( this.EffectDrawManager.ShareObject.EnableMouseState == false ) ) return;

            var mstate = this.EffectDrawManager.ShareObject.MouseState;

            Func<Drawing.Point, Drawing.Size, Vector2> func = ( pp, ws ) =>
            {
                return new Vector2( ( (float)pp.X - 0.5f * ws.Width ) / ws.Width
                    , -( (float)pp.Y - 0.5f * ws.Height ) / (float)ws.Height );
            };

            var p = Windows.Forms.Cursor.Position;
            // スワップチェインがある場合はそこから描画できるようにする
            Windows.Forms.Control pic = null;
            // Target -1 is the main view; other targets are swap chains, and each swap chain's own
            // control gives the frame for the cursor.
            if ( target < 0 ) pic = this.ControlView;
            else pic = this.Manager.SwapChains[target].View;

            mstate.Position = func( pic.PointToClient( p ), pic.ClientSize );

            bool bl = ( Windows.Forms.Control.MouseButtons & Windows.Forms.MouseButtons.Left ) == Windows.Forms.MouseButtons.Left;
            bool br = ( Windows.Forms.Control.MouseButtons & Windows.Forms.MouseButtons.Right ) == Windows.Forms.MouseButtons.Right;
            bool bm = ( Windows.Forms.Control.MouseButtons & Windows.Forms.MouseButtons.Middle ) == Windows.Forms.MouseButtons.Middle;

            // マウス左
            mstate.LeftButtonState.IsDown = bl;
            if ( bl == true )
            {
                mstate.LeftButtonState.LastDownPosition = mstate.Position;
                mstate.LeftButtonState.Time = EffectDrawManager.ShareObject.EffectFrame;
            }
            // マウス右
            mstate.RightButtonState.IsDown = br;
            if ( br == true )
            {
                mstate.RightButtonState.LastDownPosition = mstate.Position;
                mstate.RightButtonState.Time = EffectDrawManager.ShareObject.EffectFrame;

            }
            // マウス中
            mstate.MiddleButtonState.IsDown = bm;
            if ( bm == true )
            {
                mstate.MiddleButtonState.LastDownPosition = mstate.Position;
                mstate.MiddleButtonState.Time = EffectDrawManager.ShareObject.EffectFrame;
            }
        }

        /// <summary>
        /// Counts rendered effect frames; UpdateMouseState uses the count as the time of a button
        /// press.
        /// </summary>
        private void ProgressEffectFrame()
        {
            if ( EffectDrawManager == null ) return;

            EffectDrawManager.ShareObject.EffectFrame++;
        }

        /// <summary>
        /// 第一エフェクトで描画
        /// </summary>
        private void EffectDraw()
        {
            // Draws the model with the first draw of the first loaded effect only. An effect
            // without system parameters counts as Default order. For Postprocess order the draw is
            // told not to delay its script, and PostEffectDraw later runs the script for that same
            // order.
            if ( EffectDrawManager == null ) return;

            var draw1 = EffectDrawManager.EffectList[0].DrawList.SafeGet<MMEEffectClass.MMEEffectDraw>( 0 );
            if ( draw1 == null ) return;
            var order = draw1.EffectObject.SystemParameter != null ?
                    draw1.EffectObject.SystemParameter.Order : MMEEffectClass.MMESystemParameter.SystemOrder.Default;
            bool script_no_delay = ( order == MMEEffectClass.MMESystemParameter.SystemOrder.Postprocess );
            
            PmxModel.SetTransformParameter();
            PmxModel.UpdateAllMaterialMorph();

            draw1.UpdateFrameParameter( true, true );
            draw1.DrawModel( PmxModel.ShowSelfShadow, script_no_delay, null );
        }
        /// <summary>
        /// 第一エフェクトの遅延スクリプトを実行
        /// </summary>
        private void PostEffectDraw()
        {
            // Runs only for effects that declare Postprocess order. Transforms and material morphs
            // are refreshed again before the script runs.
            if ( EffectDrawManager == null ) return;

            var draw1 = EffectDrawManager.EffectList[0].DrawList.SafeGet<MMEEffectClass.MMEEffectDraw>( 0 );
            if ( draw1 == null ) return;

            var order = draw1.EffectObject.SystemParameter != null ?
                    draw1.EffectObject.SystemParameter.Order : MMEEffectClass.MMESystemParameter.SystemOrder.Default;
            if ( ( draw1.EffectObject.SystemParameter == null ) || order != MMEEffectClass.MMESystemParameter.SystemOrder.Postprocess ) return;

            PmxModel.SetTransformParameter();
            PmxModel.UpdateAllMaterialMorph();

            draw1.UpdateFrameParameter( true, true );
            draw1.DrawScript( PmxModel.ShowSelfShadow, true );
        }

        #region UIモデル(ライト)

        public void UpdateLightUImPosition( ref SlimDX.Direct3D9.Light l )
        {
            // Puts the marker LightImageLength units from the origin, opposite the light
            // direction. The default direction (-0.5,-1,0.5) gives about (8.2,16.3,-8.2).
            if ( m_lightUIm == null ) return;

            var n = -l.Direction;
            n.Normalize();
            m_lightUIm.Position = LightImageLength * n;
        }

        private static float LightImageUImSize = 1.2f;
        private static float LightImageLength = 20;

        private static PEPlugin.Pmx.IPXPmx g_lightUImPmx = null;
        /// <summary>
        /// Built like the camera-origin marker, with the light image and the light size file: the
        /// last line with two fields sets width and height, a field that does not parse gives 0,
        /// and read errors are ignored.
        /// </summary>
        private static void LoadLightUImPmx()
        {
            if ( g_lightUImPmx != null ) return;

            g_lightUImPmx = new PEPlugin.Pmx.PXPmx();
            g_lightUImPmx.Material.Add( new PEPlugin.Pmx.PXMaterial() );
            var m = g_lightUImPmx.Material[0];

            m.Diffuse = new PEPlugin.SDX.V4( 1, 1, 1, 0.95f );
            m.Ambient = new PEPlugin.SDX.V3( 1, 1, 1 );
            m.Tex = CommonPath.LightImagePath;

            float x = LightImageUImSize;
            float y = LightImageUImSize;
            {
                try
                {
                    if ( System.IO.File.Exists( CommonPath.LightTextPath ) )
                    {
                        var lines = System.IO.File.ReadAllLines( CommonPath.LightTextPath, Encoding.UTF8 );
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

            g_lightUImPmx.Primitive.AddPlane( 0, (PEPlugin.SDX.V3)Vector3.Zero, x, y, 1, 1, 0, true, null );

        }

        /// <summary>
        /// ライトの位置をUIモデルに反映した場合に呼ばれる
        /// </summary>
        public event EventHandler LightDirectionChanged;

        public void ShowLightUIModel( bool show )
        {
            // Showing creates and places the marker. Hiding disposes it, so the next show builds a
            // new one; hiding expects a marker to exist.
            if ( show == true )
            {
                this.InitializeLightUIModel();
                this.UpdateLightUIModel();
                m_lightUIm.Visible = true;
            }
            else
            {
                m_lightUIm.Visible = false;
                this.ReleaseLightUIModel();
            }
            this.UpdateDraw();
        }

        public void UpdateLightUIModel()
        {
            this.UpdateLightUImPosition( ref this.Manager.Light );
        }
        private void InitializeLightUIModel()
        {
            // Dragging the marker sets the light direction to point from the marker back toward
            // the origin, the inverse of UpdateLightUImPosition, and raises LightDirectionChanged.
            if ( m_lightUIm != null ) return;

            LoadLightUImPmx();

            m_lightUIm = new DragUIModel( "LightUIModel", g_lightUImPmx, false );
            m_lightUIm.UIModelMoved += ( sender, e ) =>
            {
                try
                {
                    m_manager.SetLightDirection( -m_lightUIm.Position );

                    if ( LightDirectionChanged != null )
                    {
                        LightDirectionChanged( this, EventArgs.Empty );
                    }
                }
                catch ( Exception )
                {
                    // No Action
                }
            };

            PluginManager.PluginManagerS.RunInnerCPlugin( m_lightUIm );
        }
        private void ReleaseLightUIModel()
        {
            if ( m_lightUIm != null ) 
            {
                m_lightUIm.Dispose();
                m_lightUIm = null;
            }
        }
        #endregion

    }
}
