/*
 * Controls a Direct3D camera with the mouse. Right drag rotates the eye and target around a pivot,
 * middle drag pans, the wheel moves the eye toward the target, and a right double-click returns to
 * a stored initial pose. Raw WinForms events pass through Event_ wrappers that discard exceptions
 * and then reach the On methods. When a nested Sync is set and enabled, those methods hand the
 * event to every registered controller; otherwise this controller's private handler runs. Most
 * changes end in Update, which rebuilds the view and projection unless BeginCameraSetting has
 * suspended it until EndCameraSetting. Drawing goes through the D3DManager saved at event
 * registration, and without it nothing is drawn.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

namespace SDXLib
{
	// マウス操作でカメラを制御するクラス
	internal class CameraControler
    {
		#region フィールド・プロパティ・イベントなど
		// ---(フィールド)---
		// カメラ
		private Camera m_camera;
		// リセット解除
		private CameraParameter m_preReset;

		// マウスドラッグフラグなど
		private D3DManager m_manager;
		/// <summary>
		/// Set on a right or middle button down and cleared on the matching button up; while set,
		/// MouseMove applies that drag.
		/// </summary>
		private bool m_flagDragR;
		private bool m_flagDragM;
		/// <summary>
		/// Last mouse position seen in the drag. MouseMove measures from it and then overwrites it,
		/// so each event applies only the motion since the previous one.
		/// </summary>
		private Point m_posDragR;
		private Point m_posDragM;
		/// <summary>
		/// Pivot for right-drag rotation. It is the zero vector until SetRotateOrg or
		/// Sync.SetRotateOrg assigns one.
		/// </summary>
		private Vector3 m_rotateOrg;
		private bool m_updateFlag = true;	// false の間は Update() しない
		
		// ---(プロパティ)---
		// カメラ
		public Camera Camera { get { return m_camera; } }
		// カメラ初期状態のパンや視点など
		public Vector3 InitialPosition { get; private set; }
		/// <summary>
		/// Together with InitialPosition, this is the pose Reset restores when UserReset is false.
		/// It is captured in the constructor, replaced by SetInitializeCameraAtCurrent, and
		/// mirrored by ReverseCamera when init is true; the up vector is never mirrored.
		/// </summary>
		public Vector3 InitialTarget { get; private set; }
		public Vector3 InitialUpVector { get; private set; }
		// 直交投影のとき Reset() で引継がれないのを回避するかどうか
		public bool SetYLevelAtOrthoReset { get; set; }
		/// <summary>
		/// Pose Reset restores instead when UserReset is true; it starts as a copy of the initial
		/// pose.
		/// </summary>
		public Vector3 UserInitialPosition { get; set; }   // お好きな初期位置
		public Vector3 UserInitialTarget { get; set; }     // お好きな初期カメラ注視点
		public Vector3 UserInitialUpVector { get; set; }   // お好きな初期アップベクトル
		public bool UserReset { get; set; }                // お好きな初期位置を初期位置とする
		// カメラ連動クラス
		public Sync CCSync { get; set; }
		
		// マウスによるカメラ操作を無効にする
		public bool Lock { get; set; }
		// ドラッグフラグを渡さない
		public bool LockRotate { get; set; }
		// ホイールによる初期化を無効にする
		public bool LockInitialize { get; set; }
		// ホイール操作を制限する
		public bool WheelAreaFlag { get; set; }	// false にすると常時受け付ける
		// 画面分割の対象とするレンダターゲットを指定する
		public int RenderTarget { get; set; }
		/// <summary>
		/// With RenderTarget at -1 (the constructor default), the wheel handler tests the manager's
		/// main view; any other value selects that swap chain's view. In multi-render mode, Render
		/// switches the manager to RenderTarget and TargetCamera for the duration of the draw.
		/// </summary>
		public int TargetCamera { get; set; }
		// マウス操作を無効にする
		public bool EnableMouseControl { get; set; }
		/// <summary>
		/// Checked inside MouseMove and MouseWheel after EnableMouseControl, so each one turns off
		/// a single gesture.
		/// </summary>
		public bool EnableMouseRotate { get; set; }
		public bool EnableMouseMove { get; set; }
		public bool EnableMouseWheel { get; set; }
		// レンダリングを無効にする
		public bool EnableRender { get; set; }
		// マウスの右ドラッグによる回転をZ軸回転にする
		public bool ForceRotateZ { get; set; }
		// ホイール操作をキャンセルする条件に Alt を追加
		public bool CancelWheelAsAlt { get; set; }

		// カメライベント(見た目が変わったとき呼ばれます)
		public event EventHandler MouseControled;


		#endregion

		// ---メソッド---
		// コンストラクタ
		public CameraControler(Camera camera)
		{
			m_camera = camera;

			// Both the built-in and the user initial pose start as the camera's current pose, so
			// either kind of Reset returns here until one is changed.
			InitialPosition = m_camera.CameraPosition;
			InitialTarget = m_camera.CameraTarget;
			InitialUpVector = m_camera.CameraUpVector;
			UserInitialPosition = InitialPosition;
			UserInitialTarget = InitialTarget;
			UserInitialUpVector = InitialUpVector;
			UserReset = false;
			CCSync = null;

			SetYLevelAtOrthoReset = false;

			// All locks start off and every gesture starts on; WheelAreaFlag true limits the wheel
			// to the area over the view.
			Lock = false;
			LockRotate = false;
			LockInitialize = false;
			WheelAreaFlag = true;
			RenderTarget = -1;

			EnableMouseControl = true;
			EnableMouseRotate = true;
			EnableMouseMove = true;
			EnableMouseWheel = true;
			EnableRender = true;
		}
		/// <summary>
		/// Wraps the manager's camera. With regEvent, the button and move handlers go onto
		/// manager.View and the wheel handler goes onto wheel. The area check in MouseWheel expects
		/// the wheel sender to be a Form.
		/// </summary>
		public CameraControler(D3DManager manager, bool regEvent, Control wheel) : this(manager.Camera)
		{
			if (regEvent) {
				RegisterBaseControlEvent(manager);
				wheel.MouseWheel += new MouseEventHandler(Event_MouseWheel);
			}
		}

		// カメラパラメータのコピー投影行列を含む
		public static void CopyCamera(Camera src, Camera dst)
		{
			// camera 専用
			dst.CameraPosition			= src.CameraPosition;
			dst.CameraTarget			= src.CameraTarget;
			dst.CameraUpVector			= src.CameraUpVector;
			dst.OrthoProjection			= src.OrthoProjection;
			// D3DManager にも存在する
			dst.SetProjection(
				src.FOV,
				src.AspectRatio,
				src.ZNearPlane,
				src.ZFarPlane);
		}

		// カメラのビュー行列とプロジェクション行列を更新（静的カメラでも必要）
		public void Update(bool render = false)
		{
			// While BeginCameraSetting has suspended updates, nothing is rebuilt or drawn even
			// when render is true; EndCameraSetting catches up with a single Update.
			if (m_updateFlag) {
				// カメラ行列の更新
				m_camera.UpdateView();
				// The cast selects the PresentParameters overload of UpdateProjection.
				m_camera.UpdateProjection((PresentParameters) null);
				// 描画するだけ
				if (render)
					Render();
			}
		}

		// 複数行列の更新をまとめて行うときは
		// BeginCameraSetting() で No Update、最後に EndCameraSetting() で更新する
		public void BeginCameraSetting()
		{
			// Methods such as MovePosition or Reset still change the camera fields while this is
			// false; only the matrix rebuild and the drawing inside Update are deferred.
			m_updateFlag = false;
		}
		public void EndCameraSetting()
		{
			m_updateFlag = true;
			// Rebuilds the matrices once but does not draw, because render defaults to false.
			Update();
		}

		// 現状のパンや視点を初期位置とする
		public void SetInitializeCameraAtCurrent()
		{
			// Changes only the built-in initial pose; the user pose and UserReset are left as they
			// are.
			InitialPosition = Camera.CameraPosition;
			InitialTarget = Camera.CameraTarget;
			InitialUpVector = Camera.CameraUpVector;
		}
		public void SetUserInitializeCameraAtCurrent()
		{
			UserInitialPosition = Camera.CameraPosition;
			UserInitialTarget = Camera.CameraTarget;
			UserInitialUpVector = Camera.CameraUpVector;
		}

		// カメラを初期位置に戻す
		public void Reset(bool render = true)
		{
			// Selects the user pose or the built-in pose. The current pose is saved into
			// m_preReset only when it differs from the pose being restored, so a second Reset in a
			// row keeps the pose from before the first Reset for PreReset.
			if (UserReset) {
				// 一時リセットの記録
				if (m_camera.CameraPosition		!= UserInitialPosition ||
					m_camera.CameraTarget		!= UserInitialTarget ||
					m_camera.CameraUpVector		!= UserInitialUpVector) {

					// 一時リセットのバックアップ作成
					if (m_preReset == null)
						m_preReset = new CameraParameter();
					// The same third argument, true, is passed when PreReset copies back, so the
					// same set of parameters is saved and restored.
					CameraParameter.CopyParameter(m_camera, m_preReset, true);
				}
				// リセット
				m_camera.CameraPosition = UserInitialPosition;
				m_camera.CameraTarget	= UserInitialTarget;
				m_camera.CameraUpVector = UserInitialUpVector;
			} else {
				// 一時リセットの記録
				if (m_camera.CameraPosition		!= InitialPosition ||
					m_camera.CameraTarget		!= InitialTarget ||
					m_camera.CameraUpVector		!= InitialUpVector) {

					// 一時リセットのバックアップ作成
					if (m_preReset == null)
						m_preReset = new CameraParameter();
					CameraParameter.CopyParameter(m_camera, m_preReset, true);
				}
				// リセット
				m_camera.CameraPosition = InitialPosition;
				m_camera.CameraTarget	= InitialTarget;
				m_camera.CameraUpVector = InitialUpVector;
				// Applies only to the built-in pose under orthographic projection with
				// SetYLevelAtOrthoReset on. For example, position (0,10,-50) with target (0,5,0)
				// becomes position (0,5,-50), giving a level view.
				if (m_camera.OrthoProjection && SetYLevelAtOrthoReset) {
					// カメラ注視点の高さにパンを揃える
					m_camera.CameraPosition.Y = m_camera.CameraTarget.Y;
				}
			}
			// Reset defaults render to true, so it also draws unless updates are suspended.
			Update(render);
		}
		// カメラ連動を考慮する
		public void ResetSync(bool render = true)
		{
			// With an enabled Sync, each registered controller resets to its own initial pose.
			// This controller takes part only if it was added to the Sync.
			if (CCSync != null && CCSync.Enable) {
				foreach (CameraControler cc in CCSync) {
					cc.Reset(render);
				}
			} else {
				Reset(render);
			}
		}
		// Reset() するまえの状態に戻す
		public void PreReset(bool render = true)
		{
			// 接続対象が、一時リセット状態になかったときは何もしない
			if (m_preReset == null)
				return;
			// 移動分を戻す
			CameraParameter.CopyParameter(m_preReset, m_camera, true);

			// m_preReset is kept after the restore, so repeated PreReset calls return to the same
			// saved pose.
			Update(render);
		}
		// カメラ連動を考慮する
		public void PreResetSync(bool render = true)
		{
			if (CCSync != null && CCSync.Enable) {
				foreach (CameraControler cc in CCSync) {
					cc.PreReset(render);
				}
			} else {
				PreReset(render);
			}
		}

		// 視点を変えずにカメラの対象を変える
		public void ViewTarget(Vector3 target)
		{
			// Only the target moves; the position and up vector stay, so the camera turns toward
			// target from where it stands.
			Camera.CameraTarget = target;
			// 終了
			Update();
		}

		// 回転の中心を指定する
		public Vector3 RotateOrg { get { return m_rotateOrg; } }
		/// <summary>
		/// With an enabled Sync, the pivot goes to every registered controller, and this one
		/// changes only if it is registered. Each controller raises its own RotateOrgChanged, with
		/// the Sync as the sender.
		/// </summary>
		public void SetRotateOrg(Vector3 org)
		{
			if (CCSync != null && CCSync.Enable) {
				CCSync.SetRotateOrg(org);
			} else {
				m_rotateOrg = org;

				if (RotateOrgChanged != null)
					RotateOrgChanged.Invoke(this, EventArgs.Empty);
			}
		}
		// Org が変わったときのイベント
		public event EventHandler RotateOrgChanged;

		// カメラ移動のために一時的な座標軸を取得するメソッド
		public void GetImaginaryAxis(out Vector3 axisX, out Vector3 axisY, out Vector3 axisZ)
		{
			// Screen basis: Z is the viewing direction, Y is the stored up vector as is (not made
			// perpendicular to Z), and X = Cross(Y, Z). For example, position (0,0,-10), target at
			// the origin and up (0,1,0) give Z=(0,0,1), Y=(0,1,0), X=(1,0,0).
			axisZ = Camera.CameraTarget - Camera.CameraPosition;
			axisZ.Normalize();
			axisY = Camera.CameraUpVector;
			axisY.Normalize();
			axisX = Vector3.Cross(axisY, axisZ);
			axisX.Normalize();
		}
		// 現在のカメラ座標系で、原点から dx,dy,dz の向きに進んだ移動ベクトルを計算するメソッド
		public Vector3 ImaginaryMoveVector(Vector3 dv)
		{
			Vector3 axisX, axisY, axisZ;
			GetImaginaryAxis(out axisX, out axisY, out axisZ);
			// With those axes, dv (1,0,0) is one unit toward screen right and (0,0,1) is one unit
			// toward the target.
			return axisX * dv.X + axisY * dv.Y + axisZ * dv.Z;
		}

		// カメラの基本操作
		#region カメラ基本操作
		// カメラを指定した場所に移動させるメソッド
		public void MovePosition(Vector3 dv, bool forScreen)
		{
			// forScreen true reads dv in the camera's own axes; false reads it as a world vector.
			// Moving only the position changes the viewing direction, because the target stays
			// put.
			Vector3 dispDest;
			if (forScreen) {
				// 現在のカメラ座標系から目的の座標へのベクトルを作る
				dispDest = ImaginaryMoveVector(dv);
			} else {
				dispDest = dv;
			}

			// 現在のカメラの座標に移動ベクトル分だけ足して、カメラを移動させるメソッド
			Camera.CameraPosition += dispDest;
			Update();
		}
		public void MoveTarget(Vector3 dv, bool forScreen)
		{
			Vector3 dispDest;
			if (forScreen) {
				// 現在のカメラ座標系から目的の座標へのベクトルを作る
				dispDest = ImaginaryMoveVector(dv);
			} else {
				dispDest = dv;
			}
			Camera.CameraTarget += dispDest;
			Update();
		}
		// 平行移動 位置も注視点も同じベクトルだけ動かす
		public void Translation(Vector3 dv, bool forScreen)
		{
			Vector3 dispDest;
			if (forScreen) {
				// 現在のカメラ座標系から目的の座標へのベクトルを作る
				dispDest = ImaginaryMoveVector(dv);
			} else {
				dispDest = dv;
			}
			// The same offset is added to both points, so the viewing direction and distance are
			// unchanged.
			Camera.CameraPosition += dispDest;
			Camera.CameraTarget += dispDest;
			Update();
		}
		public void MoveUp(float d, bool translation)
		{
			if (translation) {
				// translation true slides the whole view; false moves only the eye while the
				// target stays fixed.
				Translation(new Vector3(0,  d, 0), true);
			} else {
				MovePosition(new Vector3(0,  d, 0), true);
			}
		}
		public void MoveDown(float d, bool translation)
		{
			MoveUp(-d, translation);
		}
		public void MoveRight(float d, bool translation)
		{
			if (translation) {
				Translation(new Vector3( d, 0, 0), true);
			} else {
				MovePosition(new Vector3( d, 0, 0), true);
			}
		}
		public void MoveLeft(float d, bool translation)
		{
			MoveRight(-d, translation);
		}
		public void MoveForward(float d, bool translation)
		{
			if (translation) {
				Translation(new Vector3(0, 0,  d), true);
			} else {
				MovePosition(new Vector3(0, 0,  d), true);
			}
		}
		public void MoveBack(float d, bool translation)
		{
			MoveForward(-d, translation);
		}

		// 回転のための行列を返す
		public Matrix ImaginaryRotationMatrix(Vector3 org, Vector3 rotationDegree)
		{
			// SlimDX multiplies row vectors left to right, so points are shifted so org lies at
			// the origin, rotated, and shifted back, which rotates them about org.
			return
				Matrix.Translation(-org) *
				this.ImaginaryRotationMatrix(rotationDegree) *
				Matrix.Translation(org);
		}
		public Matrix ImaginaryRotationMatrix(Vector3 rotationDegree)
		{
			Vector3 axisX, axisY, axisZ;
			this.GetImaginaryAxis(out axisX, out axisY, out axisZ);
			// Rotates about screen X, then screen Y, then screen Z, with the angles given in
			// degrees.
			return
				Matrix.RotationAxis(axisX, Geometry.DegreeToRadian(rotationDegree.X)) *
				Matrix.RotationAxis(axisY, Geometry.DegreeToRadian(rotationDegree.Y)) *
				Matrix.RotationAxis(axisZ, Geometry.DegreeToRadian(rotationDegree.Z));
		}
		// 座標の回転処理
		private void rotateView(Vector3 org, ref Vector3 pos, ref Vector3 upVector,
			Vector3 rotationDegree, bool forScreen)
		{
			Matrix rotateMat, upRotMat;

			// true rotates about the current screen axes. false uses world yaw (Y), pitch (X) and
			// roll (Z), so a Y rotation always turns about the world vertical.
			if (forScreen) {
				// 指定された回転量を組み入れる
				// org を起点に回転させる変換行列を作る
				upRotMat = this.ImaginaryRotationMatrix(rotationDegree);
				rotateMat = Matrix.Translation(-org) * upRotMat * Matrix.Translation(org);
			} else {
				// だいたい計算通りの動き
				upRotMat =
					Matrix.RotationYawPitchRoll(
						Geometry.DegreeToRadian(rotationDegree.Y),
						Geometry.DegreeToRadian(rotationDegree.X),
						Geometry.DegreeToRadian(rotationDegree.Z));
				rotateMat =
					Matrix.Translation(-org) *
					upRotMat *
					Matrix.Translation(org);
			}
			// 行列を座標へ適用
			pos			= Vector3.TransformCoordinate(pos, rotateMat);
			// The up vector is a direction, so it gets only the rotation part, without the shift
			// about org.
			upVector	= Vector3.TransformCoordinate(upVector, upRotMat);

			// 終了
			Update();
		}
		// カメラの視点を指定した分だけ回転させるメソッド
		public void RotateViewDirection(Vector3 rotationDegree, bool forScreen)
		{
			// The pivot is the eye, so the target swings around it and the camera looks around in
			// place.
			rotateView(Camera.CameraPosition, ref Camera.CameraTarget, ref Camera.CameraUpVector, rotationDegree, forScreen);
		}

		// カメラの座標位置を回転させる
		public void RotateViewPosition(Vector3 rotationDegree, bool forScreen)
		{
			// The pivot is the target, so the eye orbits it.
			rotateView(Camera.CameraTarget, ref Camera.CameraPosition, ref Camera.CameraUpVector, rotationDegree, forScreen);
		}

		// カメラ位置から上下左右にあたりを見回す動作
		public void LookUp(float degree)
		{
			// Negating the angle makes a positive degree raise the target above the eye.
			RotateViewDirection(new Vector3(-degree, 0, 0), true);
		}
		public void LookDown(float degree)
		{
			LookUp(-degree);
		}
		public void LookRight(float degree)
		{
			RotateViewDirection(new Vector3( 0, degree, 0), true);
		}
		public void LookLeft(float degree)
		{
			LookRight(-degree);
		}
		public void InlineRight(float degree)
		{
			// Rolls about the viewing axis; InlineLeft rolls the opposite way.
			RotateViewDirection(new Vector3( 0, 0, -degree), true);
		}
		public void InlineLeft(float degree)
		{
			InlineRight(-degree);
		}

		// カメラの注視点を中心に上下左右に旋回する動作
		public void TurnUp(float degree)
		{
			// A positive degree moves the eye upward around the target.
			RotateViewPosition(new Vector3( degree, 0, 0), true);
		}
		public void TurnDown(float degree)
		{
			TurnUp(-degree);
		}
		public void TurnRight(float degree)//水平右回転
		{
			// With the negation, a positive degree moves the eye toward screen right around the
			// target.
			RotateViewPosition(new Vector3( 0, -degree, 0), true);
		}
		public void TurnLeft(float degree)//水平左回転
		{
			TurnRight(-degree);
		}
		#endregion
		#region カメラ操作イベント
		// デリゲートにメソッド登録する ユーザに不要
		public void RegisterBaseControlEvent(D3DManager manager)
		{
			RegisterBaseControlEvent(manager, manager.View);
		}
		/// <summary>
		/// The manager is saved for Render even when ctrl is null. The button and move handlers go
		/// onto ctrl; the wheel handler is left to the caller. Each registration also resets
		/// ForceRotateZ to false.
		/// </summary>
		public void RegisterBaseControlEvent(D3DManager manager, Control ctrl)
		{
			// 処理を分離
			if (manager != null)
				m_manager = manager;
			// Render で使うので保存しておいて別に登録する
			if (ctrl == null)
				return;

			try {
				ForceRotateZ = false;
				// マウスボタンが押下されたとき
				ctrl.MouseDown += new MouseEventHandler(Event_MouseDown);
				// マウスボタンが解放された時
				ctrl.MouseUp += new MouseEventHandler(Event_MouseUp);
				// マウスが動いた時
				ctrl.MouseMove += new MouseEventHandler(Event_MouseMove);
				// double クリックしたとき
				ctrl.MouseDoubleClick += new MouseEventHandler(Event_MouseDoubleClick);

				// MouseWheel は外部で登録する

			} catch (Exception) {
			}
		}
		public void UnregisterBaseControlEvent()
		{
			// Without a manager from an earlier registration, there is no view to detach from.
			if (m_manager == null)
				return;
			UnregisterBaseControlEvent(m_manager.View);
		}
		public void UnregisterBaseControlEvent(Control ctrl)
		{
			if (ctrl == null)
				return;

			try {
				// Removing a freshly created delegate works because delegates compare equal by
				// target and method.
				ctrl.MouseDown -= new MouseEventHandler(Event_MouseDown);
				ctrl.MouseUp -= new MouseEventHandler(Event_MouseUp);
				ctrl.MouseMove -= new MouseEventHandler(Event_MouseMove);
				ctrl.MouseDoubleClick -= new MouseEventHandler(Event_MouseDoubleClick);
			} catch (Exception) {
			}
		}
		/// <summary>
		/// Shift takes precedence: with Shift and Ctrl both held the factor is 10. For example, dx
		/// 4 becomes 40 with Shift or 0.4 with Ctrl.
		/// </summary>
		private void UpdateOffset_ShiftCtrl(ref float dx, ref float dy)
		{
			// オフセット値を Shift キーで 10 倍，Control キーで 0.1 倍する
			if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift) {
				dx *= 10;
				dy *= 10;
			} else if ((Control.ModifierKeys & Keys.Control) == Keys.Control) {
				dx *= 0.1f;
				dy *= 0.1f;
			}
		}
		private void Render()
		{
			if (m_manager == null || !EnableRender)
				return;
			// Points the manager at this controller's camera and target, sets the projection from
			// that target's back-buffer width over height (800x600 gives 1.333), draws, then
			// restores the manager's previous camera and target.
			if (m_manager.IsMultiRender) {
				// 一時的にアスペクト比を更新する 若干無駄な処理が入るが
				int branch = m_manager.CurrentCameraNum;
				m_manager.CurrentCameraNum = TargetCamera;
				int tmp = m_manager.MultiRenderTarget;
				m_manager.MultiRenderTarget = RenderTarget;
				PresentParameters p = m_manager.RenderTargetParameters;
				float zoom = (float) p.BackBufferWidth / (float) p.BackBufferHeight;
				m_manager.Camera.UpdateProjection(zoom);
				m_manager.Camera.UpdateView();

				m_manager.Render();

				m_manager.CurrentCameraNum = branch;
				m_manager.MultiRenderTarget = tmp;
			} else {
				m_manager.Render();
			}
		}
		// イベント1 ダブルクリックしたとき
		// ダブルクリックしたとき
		private void Event_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			// Any exception from camera handling is discarded here, so it does not reach the
			// WinForms event dispatch.
			try {
				OnMouseDoubleClick(sender, e);
			} catch (Exception) {
			}
		}
		// イベント2 マウスボタンが押下されたとき
		private void Event_MouseDown(object sender, MouseEventArgs e)
		{
			try {
				OnMouseDown(sender, e);
			} catch (Exception) {
			}
		}
		// イベント3 マウスボタンが解放された時
		private void Event_MouseUp(object sender, MouseEventArgs e)
		{
			try {
				OnMouseUp(sender, e);
			} catch (Exception) {
			}
		}
		// イベント4 マウスが動いた時
		private void Event_MouseMove(object sender, MouseEventArgs e)
		{
			try {
				OnMouseMove(sender, e);
			} catch (Exception) {
			}
		}
		// ホイールが回った時
		public void Event_MouseWheel(object sender, MouseEventArgs e)
		{
			// Public so the caller can attach it to whichever control receives the wheel.
			try {
				OnMouseWheel(sender, e);
			} catch (Exception) {
			}
		}

		// 右ダブルクリックでカメラを初期位置に戻す
		private void MouseDoubleClick(object sender, MouseEventArgs e)
		{
			// Any of the three locks blocks the reset. Under a Sync, each member runs this check
			// itself, so locked members keep their pose.
			try {
				if (!EnableMouseControl)
					return;
				if (LockInitialize || Lock || LockRotate)
					return;
				// Only a right double-click without Shift or Ctrl resets the camera.
				if (e.Button == MouseButtons.Right &&
					!IsModifierKeys(Keys.Shift) &&
					!IsModifierKeys(Keys.Control)) {

					Reset(true);
					if (MouseControled != null)
						MouseControled.Invoke(this, EventArgs.Empty);
				}
			} catch (Exception) {
			}
		}
		// ドラッグ開始
		private void MouseDown(object sender, MouseEventArgs e)
		{
			// Lock blocks both drags; LockRotate blocks only the right-button rotation, so
			// middle-button panning still starts.
			try {
				if (!EnableMouseControl)
					return;
				if (Lock)
					return;
				if (e.Button == MouseButtons.Right && !LockRotate) {
					m_flagDragR = true;
					m_posDragR = e.Location;
				}
				if (e.Button == MouseButtons.Middle) {
					m_flagDragM = true;
					m_posDragM = e.Location;
				}
			} catch (Exception) {
			}
		}
		// ドラッグ終了
		private void MouseUp(object sender, MouseEventArgs e)
		{
			try {
				if (!EnableMouseControl)
					return;
				if (Lock)
					return;
				if (e.Button == MouseButtons.Right)
					m_flagDragR = false;
				if (e.Button == MouseButtons.Middle)
					m_flagDragM = false;
			} catch (Exception) {
			}
		}
		// 右ドラッグで回転、中ドラッグで平行移動
		private void MouseMove(object sender, MouseEventArgs e)
		{
			try {
				if (!EnableMouseControl)
					return;
				float dx, dy;
				// The pixel delta is used directly as degrees after Shift/Ctrl scaling; for
				// example, 5 pixels to the right rotates 5 degrees.
				if (m_flagDragR) {
					if (!EnableMouseRotate)
						return;
					dx = e.X - m_posDragR.X;
					dy = e.Y - m_posDragR.Y;
					UpdateOffset_ShiftCtrl(ref dx, ref dy);
					Vector3 rotY = new Vector3(0, dx, 0);
					// The target's rotations act on this throwaway copy, so the camera's up vector
					// is rotated only once per step, by the position's rotation.
					Vector3 upVector = m_camera.CameraUpVector;
					// A Z roll uses dx only; vertical motion is ignored in this mode.
					if (ForceRotateZ || IsModifierKeys(Keys.Alt)) {
						// 画面奥行き方向を軸に回転
						Vector3 rotZ = new Vector3(0, 0, dx);
						rotateView(m_rotateOrg, ref m_camera.CameraTarget, ref upVector, rotZ, true);
						rotateView(m_rotateOrg, ref m_camera.CameraPosition, ref m_camera.CameraUpVector, rotZ, true);
					} else {
						// 横方向はワールドの縦軸まわり
						rotateView(m_rotateOrg, ref m_camera.CameraTarget, ref upVector, rotY, false);
						rotateView(m_rotateOrg, ref m_camera.CameraPosition, ref m_camera.CameraUpVector, rotY, false);
						// 縦方向は画面の横軸まわり
						Vector3 rotX = new Vector3(dy, 0, 0);
						// This rotation reads its screen axes from the camera as left by the
						// previous calls.
						rotateView(m_rotateOrg, ref m_camera.CameraTarget, ref upVector, rotX, true);
						rotateView(m_rotateOrg, ref m_camera.CameraPosition, ref m_camera.CameraUpVector, rotX, true);
					}
					// Update inside rotateView does not draw, so drawing happens here after all
					// the rotations.
					m_posDragR = e.Location;
					Render();
					if (MouseControled != null)
						MouseControled.Invoke(this, EventArgs.Empty);
				}
				if (m_flagDragM) {
					if (!EnableMouseMove)
						return;
					// Panning moves 0.1 world units per pixel; for example, 10 pixels is 1 unit,
					// 10 with Shift, or 0.1 with Ctrl.
					dx = (e.X - m_posDragM.X) * 0.1f;
					dy = (e.Y - m_posDragM.Y) * 0.1f;
					UpdateOffset_ShiftCtrl(ref dx, ref dy);
					// Dragging right moves the camera left, and dragging down (screen Y grows
					// downward) moves it up, so the scene follows the cursor.
					Vector3 move = ImaginaryMoveVector(new Vector3(-dx, dy, 0));
					m_camera.CameraPosition += move;
					m_camera.CameraTarget += move;
					Update();
					m_posDragM = e.Location;
					Render();
					if (MouseControled != null)
						MouseControled.Invoke(this, EventArgs.Empty);
				}
			} catch (Exception) {
			}
		}
		// ホイールで前後に移動
		private void MouseWheel(object sender, MouseEventArgs e)
		{
			try {
				if (!EnableMouseControl)
					return;
				if (!EnableMouseWheel)
					return;
				if (Lock)
					return;
				if (CancelWheelAsAlt && IsModifierKeys(Keys.Alt))
					return;
				// This is the view the cursor must be over; a hidden view ignores the wheel.
				Control view = RenderTarget < 0 ? m_manager.View : m_manager.SwapChains[RenderTarget].View;
				if (!view.Visible)
					return;
				// Treats view.Location as client coordinates of the sending form. A sender that is
				// not a Form leaves form null, and the catch below ends the handler.
				if (WheelAreaFlag) {
					// 描画領域の上にマウスがあるときだけ受け付ける
					Form form = sender as Form;
					Point pos = form.PointToScreen(view.Location);
					Rectangle area = new Rectangle(pos, view.Size);
					if (!area.Contains(form.PointToScreen(e.Location)))
						return;
				}
				// One notch (Delta 120) is one unit toward the target, or 10 with Shift or 0.1
				// with Ctrl; dummy only fills the second parameter.
				float delta = e.Delta / 120f;
				float dummy = 0;
				UpdateOffset_ShiftCtrl(ref delta, ref dummy);
				Vector3 move = ImaginaryMoveVector(new Vector3(0, 0, delta));
				Vector3 current = m_camera.CameraPosition - m_camera.CameraTarget;
				Vector3 next = m_camera.CameraPosition + move - m_camera.CameraTarget;
				// current and next are eye minus target before and after the move; a positive dot
				// product means the eye stays on the same side of the target. For example, with
				// the eye 5 units away, a 1-unit move gives a dot product of 5×4=20, so only the
				// eye moves. A 6-unit move gives -5, so under perspective both points move and
				// under orthographic nothing moves.
				if (Vector3.Dot(current, next) > 0) {
					// 注視点を越えないときは位置だけ動かす
					MovePosition(move, false);
				} else if (!m_camera.OrthoProjection) {
					// 越えるときは注視点ごと動かす
					m_camera.CameraPosition += move;
					m_camera.CameraTarget += move;
					Update();
				}
				// Draws and raises MouseControled even when the orthographic case left the camera
				// unchanged.
				Render();
				if (MouseControled != null)
					MouseControled.Invoke(this, EventArgs.Empty);
			} catch (Exception) {
			}
		}
		#endregion

		private bool IsModifierKeys(Keys key)
		{
			return (Control.ModifierKeys & key) == key;
		}

		// 指定した軸についてカメラを反転させる
		public void ReverseCamera(bool x, bool y, bool z, bool init)
		{
			// Negates the chosen world components of the position and target, mirroring the camera
			// through the origin planes; for example, x turns position (3,2,-10) into (-3,2,-10).
			// With init, the built-in initial pose is mirrored too, so Reset returns to the
			// mirrored pose.
			Vector3 pos = m_camera.CameraPosition;
			Vector3 target = m_camera.CameraTarget;
			Vector3 initPos = InitialPosition;
			Vector3 initTarget = InitialTarget;
			if (x) {
				pos.X *= -1;
				target.X *= -1;
				if (init) {
					initPos.X *= -1;
					initTarget.X *= -1;
				}
			}
			if (y) {
				pos.Y *= -1;
				target.Y *= -1;
				if (init) {
					initPos.Y *= -1;
					initTarget.Y *= -1;
				}
			}
			if (z) {
				pos.Z *= -1;
				target.Z *= -1;
				if (init) {
					initPos.Z *= -1;
					initTarget.Z *= -1;
				}
			}
			m_camera.CameraPosition = pos;
			m_camera.CameraTarget = target;
			InitialPosition = initPos;
			InitialTarget = initTarget;
			// Rebuilds only the view, directly, without checking m_updateFlag.
			m_camera.UpdateView();
			Render();
		}

		// カメラパラメータを設定する カメラ連動を考慮する
		public void SetCameraParameter(CameraParameter para, bool basic = false, bool render = true)
		{
			// Under a Sync, members with Lock or LockRotate set are skipped. Without a Sync, this
			// controller applies para whatever its locks are.
			if (CCSync != null && CCSync.Enable) {
				CCSync.SetCameraParameter(para, basic, render);
			} else {
				SetCameraParameter_Inner(para, basic, render);
			}
		}
		private void SetCameraParameter_Inner(CameraParameter para, bool basic = false, bool render = true)
		{
			// Render is called directly because Update is called without render.
			CameraParameter.CopyParameter(para, m_camera, basic);
			Update();
			if (render)
				Render();
		}

		// マウス操作 カメラ連動を考慮する
		public void OnMouseDown(object sender, MouseEventArgs e)
		{
			// The Event_ wrappers call these entry points. Under an enabled Sync, every registered
			// member's private handler runs, so this controller acts only if it is registered.
			if (CCSync != null && CCSync.Enable) {
				CCSync.OnMouseDown(sender, e);
			} else {
				MouseDown(sender, e);
			}
		}
		public void OnMouseUp(object sender, MouseEventArgs e)
		{
			if (CCSync != null && CCSync.Enable) {
				CCSync.OnMouseUp(sender, e);
			} else {
				MouseUp(sender, e);
			}
		}
		public void OnMouseMove(object sender, MouseEventArgs e)
		{
			if (CCSync != null && CCSync.Enable) {
				CCSync.OnMouseMove(sender, e);
			} else {
				MouseMove(sender, e);
			}
		}
		public void OnMouseWheel(object sender, MouseEventArgs e)
		{
			if (CCSync != null && CCSync.Enable) {
				CCSync.OnMouseWheel(sender, e);
			} else {
				MouseWheel(sender, e);
			}
		}
		public void OnMouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (CCSync != null && CCSync.Enable) {
				CCSync.OnMouseDoubleClick(sender, e);
			} else {
				MouseDoubleClick(sender, e);
			}
		}

		// +++++++++++++++ カメラ連動クラス +++++++++++++++
		/// <summary>
		/// カメラのパラメータを連動させる
		/// </summary>
		internal class Sync
		{
			/// <summary>
			/// Members driven by one Sync; the add method keeps duplicates out, so no controller
			/// handles an event twice.
			/// </summary>
			private List<CameraControler> m_ccList;
			/// <summary>
			/// Starts false; while it is false, controllers do not forward events here and each
			/// handles its own.
			/// </summary>
			public bool Enable { get; set; }

			public Sync()
			{
				Enable = false;
				m_ccList = new List<CameraControler>();
			}
			public void AddCameraControler(CameraControler cc)
			{
				if (!m_ccList.Contains(cc))
					m_ccList.Add(cc);
			}
			public void RemoveCameraControler(CameraControler cc)
			{
				if (m_ccList.Contains(cc))
					m_ccList.Remove(cc);
			}
			/// <summary>
			/// Lets foreach run over a Sync, as ResetSync does; the list must not change during
			/// such a loop.
			/// </summary>
			public IEnumerator<CameraControler> GetEnumerator()
			{
				foreach (CameraControler cc in m_ccList)
					yield return cc;
			}

			// 回転の中心を指定する
			public void SetRotateOrg(Vector3 org)
			{
				if (!Enable)
					return;

				foreach (CameraControler cc in m_ccList) {
					cc.m_rotateOrg = org;
					if (cc.RotateOrgChanged != null)
						cc.RotateOrgChanged.Invoke(this, EventArgs.Empty);
				}
			}
			// カメラ描画指示
			public void SetCameraParameter(
				CameraParameter para, bool basic = false, bool render = true)
			{
				if (!Enable)
					return;

				foreach (CameraControler cc in m_ccList) {
					// Locked members keep their pose.
					if (!cc.Lock && !cc.LockRotate)
						cc.SetCameraParameter_Inner(para, basic, render);
				}
			}
			/// <summary>
			/// マウス関連のメソッドを呼び出す
			/// </summary>
			public void OnMouseDown(object sender, MouseEventArgs e)
			{
				if (!Enable)
					return;

				foreach (CameraControler cc in m_ccList) {
					cc.MouseDown(sender, e);
				}
			}
			public void OnMouseUp(object sender, MouseEventArgs e)
			{
				if (!Enable)
					return;

				foreach (CameraControler cc in m_ccList) {
					cc.MouseUp(sender, e);
				}
			}
			public void OnMouseMove(object sender, MouseEventArgs e)
			{
				if (!Enable)
					return;

				// カメラ回転の中心が揃わないと制御が困難なので FZ フラグは同期する
				bool fz = false;
				// For example, with two members where only one has ForceRotateZ, both roll for
				// this move, and afterwards the second has its own false value back.
				foreach (CameraControler cc in m_ccList) {
					fz |= cc.ForceRotateZ;
				}
				foreach (CameraControler cc in m_ccList) {
					bool tmp = cc.ForceRotateZ;
					cc.ForceRotateZ = fz;

					cc.MouseMove(sender, e);

					cc.ForceRotateZ = tmp;
				}
			}
			public void OnMouseWheel(object sender, MouseEventArgs e)
			{
				if (!Enable)
					return;

				foreach (CameraControler cc in m_ccList) {
					// The area check is turned off so that every member moves, whichever view the
					// cursor is over; each member's own setting is restored afterwards.
					bool tmp = cc.WheelAreaFlag;
					cc.WheelAreaFlag = false;

					cc.MouseWheel(sender, e);

					cc.WheelAreaFlag = tmp;
				}
			}
			public void OnMouseDoubleClick(object sender, MouseEventArgs e)
			{
				if (!Enable)
					return;

				foreach (CameraControler cc in m_ccList) {
					// Each member runs its own lock checks and resets to its own initial pose.
					cc.MouseDoubleClick(sender, e);
				}
			}
		}
	}
}
