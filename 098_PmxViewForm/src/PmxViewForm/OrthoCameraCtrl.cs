/*
 * Three small labels that drive the camera of a PMXDraw. The first label flips the current
 * orthographic plane between its front and back side on a left click. The second turns a drag into
 * a middle-button down, move and up on the camera controller. The third turns vertical drag steps
 * into mouse-wheel deltas. A right click on the second or third label opens a menu whose item
 * sends a right-button double click to the controller. Every handler does nothing until SetPMXDraw
 * has supplied the draw target, and CC resolves the controller afresh on each call using
 * TargetCameraControler.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing;

using PEPlugin;

using PmxEditor;
using PmxEditorLib.Properties;

namespace PmxViewForm
{
	/// <summary>
	/// 3面カメラボタン操作用コントロール
	/// </summary>
	internal partial class OrthoCameraCtrl : UserControl
	{
		/// <summary>
		/// XY平面軸カラー
		/// </summary>
		readonly Color PLANE_XY_COLOR = Color.FromArgb(0, 0, 255);
		/// <summary>
		/// XY平面軸背面カラー
		/// </summary>
		readonly Color PLANE_XY_COLOR_SEL = Color.FromArgb(0, 0, 127);
		/// <summary>
		/// YZ平面軸カラー
		/// </summary>
		readonly Color PLANE_YZ_COLOR = Color.FromArgb(255, 0, 0);
		/// <summary>
		/// YZ平面軸背面カラー
		/// </summary>
		readonly Color PLANE_YZ_COLOR_SEL = Color.FromArgb(255, 0, 0);
		/// <summary>
		/// XZ平面軸カラー
		/// </summary>
		readonly Color PLANE_XZ_COLOR = Color.FromArgb(0, 127, 0);
		/// <summary>
		/// XZ平面軸背面カラー
		/// </summary>
		readonly Color PLANE_XZ_COLOR_SEL = Color.FromArgb(0, 63, 0);

		/// <summary>
		/// 平面状態時背景色
		/// </summary>
		readonly Color PLANE_BACK_COLOR = Color.FromArgb(235, 235, 235);
		/// <summary>
		/// 平面状態時背面背景色
		/// </summary>
		readonly Color PLANE_BACK_COLOR_SEL = Color.FromArgb(198, 198, 198);

		/// <summary>
		/// ボタン2用の画像
		/// </summary>
		Bitmap m_bmp2;
		/// <summary>
		/// ボタン3用の画像
		/// </summary>
		Bitmap m_bmp3;

		/// <summary>
		/// 前面
		/// </summary>
		const string PLANE_XY_NAME = "前";
		/// <summary>
		/// 右面
		/// </summary>
		const string PLANE_YZ_NAME = "右";
		/// <summary>
		/// 上面
		/// </summary>
		const string PLANE_XZ_NAME = "上";
		/// <summary>
		/// 後面
		/// </summary>
		const string PLANE_IXY_NAME = "後";
		/// <summary>
		/// 左面
		/// </summary>
		const string PLANE_IYZ_NAME = "左";
		/// <summary>
		/// 下面
		/// </summary>
		const string PLANE_IXZ_NAME = "下";

		/// <summary>
		/// 平面用ラベルのラベル名
		/// </summary>
		public System.Windows.Forms.Label DLCamera1 { get { return dlCmIcon1; } }

		/// <summary>
		/// カメラパン用虫眼鏡平面
		/// </summary>
		public DragLabel DLCamera2 { get { return dlCmIcon2; } }

		/// <summary>
		/// ズーム用アイコン
		/// </summary>
		public DragLabel DLCamera3 { get { return dlCmIcon3; } }

		/// <summary>
		/// 操作1(平面)を許可するか否か
		/// </summary>
		public bool EnableOp1 { get; set; }
		/// <summary>
		/// 操作2(パン)を許可するか否か
		/// </summary>
		public bool EnableOp2 { get; set; }
		/// <summary>
		/// 操作3(拡大)を許可するか否か
		/// </summary>
		public bool EnableOp3 { get; set; }
		
		/// <summary>
		/// 操作ボタン3用のコンテキストメニュー
		/// </summary>
		public ContextMenuStrip ContextCameraMenu { get { return ctxMenu; } }


		/// <summary>
		/// 操作対象になっているカメラコントローラ
		/// </summary>
		public int TargetCameraControler { get; set; }

		/// <summary>
		/// Chosen on each read: in multi-camera mode the controller of
		/// CameraPara[TargetCameraControler], otherwise the draw's single CC. Callers check
		/// m_pmxDraw for null before reading this.
		/// </summary>
		public SDXLib.CameraControler CC
		{
			get
			{
				SDXLib.CameraControler cc = null;
				if (m_pmxDraw.IsMultiCamera)
				{
					cc = m_pmxDraw.CameraPara[TargetCameraControler].CC;
				}
				else
				{
					cc = m_pmxDraw.CC;
				}
				return cc;
			}
		}

		/// <summary>
		/// True when the plane label shows the reverse side; it also picks the darker label
		/// background.
		/// </summary>
		bool m_planeIconSelected;
		/// <summary>
		/// Last plane passed to SetPlaneType, kept so the PlaneIconSelected setter can redraw the
		/// label text and colour.
		/// </summary>
		PmxDrawOrthoCameraPlaneType m_tp;

		public bool PlaneIconSelected
		{
			get { return m_planeIconSelected; }
			set
			{
				m_planeIconSelected = value;
				if (m_planeIconSelected)
				{
					dlCmIcon1.BackColor = PLANE_BACK_COLOR_SEL;
				}
				else
				{
					dlCmIcon1.BackColor = PLANE_BACK_COLOR;
				}
				// Re-applies the stored plane so text and foreground follow the new flag. For
				// example, XY with true shows "後" in PLANE_XY_COLOR_SEL.
				SetPlaneType(m_tp);
			}
		}
		/// <summary>
		/// Sets the label text and colour from the plane and the PlaneIconSelected flag. A value
		/// matching none of the cases leaves the label as it is but is still stored in m_tp.
		/// </summary>
		public void SetPlaneType(PmxDrawOrthoCameraPlaneType tp)
		{
			switch (tp)
			{
				case PmxDrawOrthoCameraPlaneType.XY:
					DLCamera1.Text = PlaneIconSelected ? PLANE_IXY_NAME : PLANE_XY_NAME;
					DLCamera1.ForeColor = PlaneIconSelected ? PLANE_XY_COLOR_SEL : PLANE_XY_COLOR;
					break;
				case PmxDrawOrthoCameraPlaneType.YZ:
					DLCamera1.Text = PlaneIconSelected ? PLANE_IYZ_NAME : PLANE_YZ_NAME;
					DLCamera1.ForeColor = PlaneIconSelected ? PLANE_YZ_COLOR_SEL : PLANE_YZ_COLOR;
					break;
				case PmxDrawOrthoCameraPlaneType.XZ:
					DLCamera1.Text = PlaneIconSelected ? PLANE_IXZ_NAME : PLANE_XZ_NAME;
					DLCamera1.ForeColor = PlaneIconSelected ? PLANE_XZ_COLOR_SEL : PLANE_XZ_COLOR;
					break;
			}
			m_tp = tp;
		}

		/// <summary>
		/// 描画先
		/// </summary>
		PMXDraw m_pmxDraw;

		/// <summary>
		/// 3面カメラ操作用コントロールの初期化
		/// </summary>
		public OrthoCameraCtrl()
		{
			// Must run first, because the calls below use the labels the designer creates.
			InitializeComponent();
			// 3面カメラ操作用コントロールの初期化
			this.TargetCameraControler = 0;
			this.EnableOp1 = true;
			this.EnableOp2 = true;
			this.EnableOp3 = true;
			this.InitializeCameraIcon();
			this.InitializeEvent();
		}

		/// <summary>
		/// 操作ボタンの初期化
		/// </summary>
		private void InitializeCameraIcon()
		{
			// Stores XY in m_tp before the next line's setter re-applies it.
			this.SetPlaneType(PmxDrawOrthoCameraPlaneType.XY);								// XY平面
			this.PlaneIconSelected = false;													// PlaneIconではないようにしておく
			// Copies the resource into a bitmap owned by this control so MakeTransparent can
			// change it; Dispose releases m_bmp2 and m_bmp3.
			m_bmp2 = new Bitmap(PmxEditorLib.Properties.Resources.cic2_mov);				// 詳細設定用カメラ平行移動（簡易・左/中クリックドラッグか、ドロップのみのボタン）
			m_bmp2.MakeTransparent(Color.White);											// イレギュラーな角度でも画像を回転させて表示させるため
			dlCmIcon2.Image = m_bmp2;
			// Replaces the designer's Orange press colour.
			dlCmIcon2.SelectedBackColor = Color.LightCyan;
			m_bmp3 = new Bitmap(PmxEditorLib.Properties.Resources.cic3_z);					// 詳細設定用カメラズーム（簡易・左/中クリックドラッグか、ドロップのみのボタン）
			m_bmp3.MakeTransparent(Color.White);											// イレギュラーな角度でも画像を回転させて表示させるため
			dlCmIcon3.Image = m_bmp3;
			dlCmIcon3.SelectedBackColor = Color.LightCyan;
		}

		/// <summary>
		/// 3面カメラ操作用コントロールの初期化用ドロー先セット
		/// </summary>
		/// <param name="pmxDraw">影付きモデル描画用コントロール</param>
		public void SetPMXDraw(PMXDraw pmxDraw)
		{
			// Uses camera controller index 0.
			this.SetPMXDraw(pmxDraw, 0);
		}

		/// <summary>
		/// 3面カメラ操作用コントロールの初期化用ドロー先セット
		/// </summary>
		/// <param name="pmxDraw">影付きモデル描画用コントロール</param>
		public void SetPMXDraw(PMXDraw pmxDraw, int target)
		{
			// 描画先の指定
			m_pmxDraw = pmxDraw;
			this.TargetCameraControler = target;
		}

		/// <summary>
		/// 3面カメラ操作用コントロールのイベント初期化用ドロー先セット
		/// </summary>
		private void InitializeEvent()
		{
			// The first read of EventManager creates the manager, so DragLabel's own colour
			// handlers are attached before these.
			this.DLCamera2.EventManager.Event_Down += new EventHandler<DragEventManager.DragEventArgs>(this.dlCmIcon2_LabelDown);
			this.DLCamera2.EventManager.Event_Up += new EventHandler<DragEventManager.DragEventArgs>(this.dlCmIcon2_LabelUp);
			this.DLCamera2.EventManager.Event_Drag += new EventHandler<DragEventManager.DragEventArgs>(this.dlCmIcon2_LabelDrag);
			this.DLCamera3.EventManager.Event_Drag += new EventHandler<DragEventManager.DragEventArgs>(this.dlCmIcon3_LabelDrag);

			// The first label is a plain Label, so it handles raw MouseDown rather than drag
			// events.
			this.DLCamera1.MouseDown += new MouseEventHandler(this.Event_Plane_MouseDown);
			this.DLCamera2.MouseDown += new MouseEventHandler(this.Event_MouseDown_Menu);
			this.DLCamera3.MouseDown += new MouseEventHandler(this.Event_MouseDown_Menu);
		}

		/// <summary>
		/// カメラ面設定イベント
		/// </summary>
		/// <param name="sender">オブジェクト</param>
		/// <param name="e">イベント引数</param>
		private void Event_Plane_MouseDown(object sender, MouseEventArgs e)
		{
			if (m_pmxDraw == null) return;
			if (!EnableOp1) return;

			if (e.Button == MouseButtons.Left)
			{
				// The label state is read back from the draw target after the toggle, so the icon
				// follows that target's state and is not flipped on its own.
				m_pmxDraw.ReverseOrthoCamera(m_tp);
				PlaneIconSelected = m_pmxDraw.GetOrthoCameraReverse(m_tp);
			}
		}

		/// <summary>
		/// メニュー表示
		/// </summary>
		/// <param name="sender">オブジェクト</param>
		/// <param name="e">イベント引数</param>
		private void Event_MouseDown_Menu(object sender, MouseEventArgs e)
		{
			try
			{
				if (m_pmxDraw == null) return;

				if (e.Button == MouseButtons.Right)
				{
					// Show(Point) takes screen coordinates, so the click point is converted out of
					// the label's own coordinates.
					Point pos = (sender as System.Windows.Forms.Control).PointToScreen(e.Location);
					ctxMenu.Show(pos);
				}
			}
			catch (System.Exception)
			{
			}
		}

		private void dlCmIcon2_LabelDown(object sender, DragEventManager.DragEventArgs e)
		{
			try
			{
				if (m_pmxDraw == null) return;
				if (!EnableOp2) return;

				// The press is reported at the drag start point as a middle-button event.
				MouseEventArgs cev = new MouseEventArgs(MouseButtons.Middle, e.EventArgs.Clicks, e.Start.X, e.Start.Y, e.EventArgs.Delta);
				CC.OnMouseDown(sender, cev);
			}
			catch (System.Exception) { }
		}

		private void dlCmIcon2_LabelUp(object sender, DragEventManager.DragEventArgs e)
		{
			try
			{
				if (m_pmxDraw == null) return;
				if (!EnableOp2) return;

				MouseEventArgs cev = new MouseEventArgs(MouseButtons.Middle, e.EventArgs.Clicks, e.EventArgs.X, e.EventArgs.Y, e.EventArgs.Delta);
				CC.OnMouseUp(sender, cev);
			}
			catch (System.Exception) { }
		}

		private void dlCmIcon2_LabelDrag(object sender, DragEventManager.DragEventArgs e)
		{
			try
			{
				if (m_pmxDraw == null) return;
				if (!EnableOp2) return;

				// The move point is start plus total drag offset. For example, a start of (10,12)
				// and a gap of (5,-3) give a move at (15,9).
				MouseEventArgs cev = new MouseEventArgs(MouseButtons.Middle, e.EventArgs.Clicks, e.Start.X + e.Gap.X, e.Start.Y + e.Gap.Y, e.EventArgs.Delta);
				CC.OnMouseMove(sender, cev);
			}
			catch (System.Exception) { }
		}

		private void dlCmIcon3_LabelDrag(object sender, DragEventManager.DragEventArgs e)
		{
			try
			{
				if (m_pmxDraw == null) return;
				if (!EnableOp3) return;

				// Each drag step becomes a wheel delta. For example, moving up 4 pixels (GapOnce.Y
				// = -4) gives 120, and moving down gives a negative value.
				int delta = -e.GapOnce.Y * 30;	// ホイール回転にして渡す必要がある
				// WheelAreaFlag is cleared only for this call and then restored, so the controller
				// keeps its own setting.
				bool flag = CC.WheelAreaFlag;
				CC.WheelAreaFlag = false;
				MouseEventArgs cev = new MouseEventArgs(MouseButtons.Middle, e.EventArgs.Clicks, 0, 0, delta);
				CC.OnMouseWheel(sender, cev);
				CC.WheelAreaFlag = flag;
			}
			catch (System.Exception) { }
		}

		private void MenuItem_InitCamera_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_pmxDraw == null) return;

				// カメラ初期化
				MouseEventArgs cev = new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0);
				// Sends a right-button double click with one click at (0,0).
				CC.OnMouseDoubleClick(sender, cev);
			}
			catch (System.Exception) { }
		}
	}
}
