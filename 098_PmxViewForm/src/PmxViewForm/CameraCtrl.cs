/*
 * Shows four 24-pixel icons side by side and turns drags on them into synthetic mouse events for
 * the camera controller of a PMXDraw. It also offers a right-click menu for reset, lock,
 * store/restore and reset-position settings. SetPmxDraw has to be called first: until then every
 * handler returns early, and anything that reaches CC fails inside the handler's empty catch. CC
 * is resolved on every read, so changing TargetCameraControler or the multi-camera mode redirects
 * the next event. Icons 1 and 4 send right-button events, with icon 4 forcing Z rotation, icon 2
 * sends middle-button events, and icon 3 sends wheel deltas. The lock items recolor the icons.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PEPlugin;
using SlimDX;
using SlimDX.Direct3D9;
using System.Xml.Serialization;
using PmxEditor;

namespace PmxViewForm
{
	/// <summary>
	/// カメラ操作用コントローラ
	/// （マウスで基本構成の描画画面をマウスで操作するためのもの）
	/// </summary>
	internal class CameraCtrl : UserControl
	{
		#region member
		/// <summary>カメラアイコン1</summary>
		public DragLabel DLCamera1 { get { return dlCmIcon1; } }
		/// <summary>カメラアイコン2</summary>
		public DragLabel DLCamera2 { get { return dlCmIcon2; } }
		/// <summary>カメラアイコン3</summary>
		public DragLabel DLCamera3 { get { return dlCmIcon3; } }
		/// <summary>カメラアイコン4</summary>
		public DragLabel DLCamera4 { get { return dlCmIcon4; } }
		/// <summary>アイコン1の操作を行うかどうか</summary>
		public bool EnableOp1 { get; set; }
		/// <summary>アイコン2の操作を行うかどうか</summary>
		public bool EnableOp2 { get; set; }
		/// <summary>アイコン3の操作を行うかどうか</summary>
		public bool EnableOp3 { get; set; }
		/// <summary>アイコン4の操作を行うかどうか</summary>
		public bool EnableOp4 { get; set; }

		/// <summary>アイコンのコンテキストメニュー</summary>
		public ToolStripItem[] AppendContextMenuItems(ContextMenuItem p, params ContextMenuItem[] cs)
		{
			#region Comment
			/* CameraControlごとの初期設定時は、
			 * 事前に複数メニューの登録に対応した後、
			 * こちら↓で、メニューを追加する
			 */
			#endregion
			var createMenu = new Action<ToolStripItem, ContextMenuItem>((menu, item) => {
				// Each copy gets the source item's name with "_2" appended, its size and text, and
				// its shortcut keys when the source is a menu item. The source's Click handler is
				// attached to the copy, so both items run the same code.
				menu.Name = item.Menu.Name+"_2"; menu.Size = item.Menu.Size; menu.Text = item.Menu.Text;
				var mu = item.Menu as ToolStripMenuItem;
				if (mu != null) { (menu as ToolStripMenuItem).ShortcutKeys = mu.ShortcutKeys; }
				if (item.Handler != null) { menu.Click += item.Handler; }
			});

			// MenuItem_CameraInitOp
			var Menu2 = new ToolStripMenuItem();
			// The parent entry p becomes one new top-level item, and every entry of cs is placed
			// under it.
			createMenu(Menu2, p);

			// The array has one slot per entry of cs, in the same order. A separator source yields
			// a new separator, a menu-item source a new menu item, and any other item type leaves
			// its slot null. An empty cs gives an empty drop-down.
			ToolStripItem[] Menu2_Sub = new ToolStripItem[cs.Length];
			for (int i = 0; i < cs.Length; i++) {
				if (cs[i].Menu as ToolStripSeparator != null) {		// MenuItem_CameraInitOp_Sep
					var ms = new ToolStripSeparator();
					createMenu(ms, cs[i]);
					Menu2_Sub[i] = ms;
				} else							// MenuItem_CameraInit_Lock
				if (cs[i].Menu as ToolStripMenuItem != null) {
					var mt = new ToolStripMenuItem();
					createMenu(mt, cs[i]);
					Menu2_Sub[i] = mt;
				}
			}

			// Menu2 へまとめ
			Menu2.DropDownItems.AddRange(Menu2_Sub);

			// The new item is added after the designer's items, so it appears below the trailing
			// separator toolStripMenuItem1.
			ctxMenu.Items.Add(Menu2);

			// The copied sub-items are returned rather than Menu2, so the caller can reach the
			// copies after they are attached.
			return Menu2_Sub;
		}

		/// <summary>操作対象のカメラ操作ハンドラ参照先（Multi指定時はその参照先）</summary>
		public int TargetCameraControler { get; set; }
		/// <summary>操作対象のカメラ操作ハンドラ</summary>
		public SDXLib.CameraControler CC {
			// In multi-camera mode TargetCameraControler indexes CameraPara, and otherwise the
			// single controller is used. Reading this while m_pmxDraw is null throws, which is why
			// every handler checks for null or catches.
			get {
				SDXLib.CameraControler ret = null;
				if (m_pmxDraw.IsMultiCamera){
					ret = m_pmxDraw.CameraPara[TargetCameraControler].CC;
				} else {
					ret = m_pmxDraw.CC;
				}
				return ret;
			}
		}

		///<summary>アイコン1キャプチャ</summary>
		private Bitmap m_bmp1;
		///<summary>アイコン2キャプチャ</summary>
		private Bitmap m_bmp2;
		///<summary>アイコン3キャプチャ</summary>
		private Bitmap m_bmp3;
		///<summary>アイコン4キャプチャ</summary>
		private Bitmap m_bmp4;
		///<summary>描画オブジェクト</summary>
		private PMXDraw m_pmxDraw;
		///<summary>アイコン描画色</summary>
		private Color m_dlBackCol;
		///<summary>アイコン描画色（編集中）</summary>
		private Color m_dlCol = Color.LightCyan;
		///<summary>アイコン描画色（操作不可）</summary>
		private Color m_dlCol_unable = Color.DarkGray;
		/// <summary>
		/// Holds the snapshot taken by the store menu item. It stays null until the first store,
		/// and restore does nothing before then.
		/// </summary>
		private SDXLib.CameraParameter m_storePara;
		#endregion

		#region constructor
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CameraCtrl()
		{
			InitializeComponent();

			// Defaults: the first controller and all four icons enabled.
			TargetCameraControler = 0;
			EnableOp1 = true;
			EnableOp2 = true;
			EnableOp3 = true;
			EnableOp4 = true;

			// Must run after InitializeComponent, because the dlCmIcon fields and ctxMenu are
			// created there.
			InitializeCameraIcon();
			InitializeEvent();
		}

		/// <summary>
		/// アイコンnをキャプチャする
		/// </summary>
		private void InitializeCameraIcon()
		{
			// A new Bitmap is made from the resource so that MakeTransparent turns white
			// transparent on this control's own copy. Dispose releases these copies.
			m_bmp1 = new Bitmap(PmxEditorLib.Properties.Resources.cic1_rot);
			m_bmp1.MakeTransparent(Color.White);
			dlCmIcon1.Image = m_bmp1;
			dlCmIcon1.SelectedBackColor = m_dlCol;
			// The designer back color of icon 1 is saved here. SetDLColor uses it to restore every
			// icon after a lock is lifted.
			m_dlBackCol = dlCmIcon1.BackColor;

			m_bmp2 = new Bitmap(PmxEditorLib.Properties.Resources.cic2_mov);
			m_bmp2.MakeTransparent(Color.White);
			dlCmIcon2.Image = m_bmp2;
			dlCmIcon2.SelectedBackColor = m_dlCol;

			m_bmp3 = new Bitmap(PmxEditorLib.Properties.Resources.cic3_z);
			m_bmp3.MakeTransparent(Color.White);
			dlCmIcon3.Image = m_bmp3;
			dlCmIcon3.SelectedBackColor = m_dlCol;

			m_bmp4 = new Bitmap(PmxEditorLib.Properties.Resources.cic4_rz);
			m_bmp4.MakeTransparent(Color.White);
			dlCmIcon4.Image = m_bmp4;
			dlCmIcon4.SelectedBackColor = m_dlCol;
		}

		/// <summary>
		/// 描画用の PMXDraw オブジェクトの設定
		/// </summary>
		/// <param name="pmxDraw"></param>
		public void SetPmxDraw(PMXDraw pmxDraw)
		{
			SetPmxDraw(pmxDraw, 0);
		}
		/// <summary>
		/// 描画用の PMXDraw オブジェクトの設定
		/// </summary>
		/// <param name="pmxDraw"></param>
		public void SetPmxDraw(PMXDraw pmxDraw, int target)
		{
			// Only stores the references; the next mouse or menu event picks up the new target
			// through CC.
			m_pmxDraw = pmxDraw;
			TargetCameraControler = target;
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		private void InitializeEvent()
		{
			// Icons 1, 2 and 4 forward the down, drag and up events as a press-move-release
			// sequence.
			dlCmIcon1.EventManager.Event_Down += dlCmIcon1_LabelDown;
			dlCmIcon1.EventManager.Event_Up += dlCmIcon1_LabelUp;
			dlCmIcon1.EventManager.Event_Drag += dlCmIcon1_LabelDrag;

			dlCmIcon2.EventManager.Event_Down += dlCmIcon2_LabelDown;
			dlCmIcon2.EventManager.Event_Up += dlCmIcon2_LabelUp;
			dlCmIcon2.EventManager.Event_Drag += dlCmIcon2_LabelDrag;

			// Icon 3 only needs Drag, because a wheel step has no press or release.
			dlCmIcon3.EventManager.Event_Drag += dlCmIcon3_LabelDrag;

            dlCmIcon4.EventManager.Event_Down += dlCmIcon4_LabelDown;
            dlCmIcon4.EventManager.Event_Up += dlCmIcon4_LabelUp;
            dlCmIcon4.EventManager.Event_Drag += dlCmIcon4_LabelDrag;
			
			// The same handler serves all four icons, so any of them opens the shared context
			// menu.
			DLCamera1.MouseDown += Event_MouseDown_Menu;
			DLCamera2.MouseDown += Event_MouseDown_Menu;
			DLCamera3.MouseDown += Event_MouseDown_Menu;
			DLCamera4.MouseDown += Event_MouseDown_Menu;
		}

		/// <summary>
		/// コンテキストメニュー表示
		/// </summary>
		private void Event_MouseDown_Menu(object sender, MouseEventArgs e){
			try {
				if (m_pmxDraw == null) { return; }

				// e.Location is relative to the clicked icon, so it is converted to screen
				// coordinates before the menu is shown there.
				if (e.Button == MouseButtons.Right) {
					Point p  = ((Control)sender).PointToScreen(e.Location);
					ctxMenu.Show(p);
				}
			} catch (Exception) { }
		}
		/// <summary>
		/// アイコン1の処理開始
		/// </summary>
		private void dlCmIcon1_LabelDown(object sender, DragEventManager.DragEventArgs e)
		{
			try
			{
				if (m_pmxDraw == null) { return; }
				if (!EnableOp1) { return; }

				// The press is reported at the drag start point e.Start with the right button,
				// whatever button was actually used. The controller therefore treats a drag on
				// icon 1 as a right-button drag.
				var mea = new MouseEventArgs(MouseButtons.Right, e.EventArgs.Clicks, e.Start.X, e.Start.Y, e.EventArgs.Delta);
				CC.OnMouseDown(sender, mea);
			} catch (Exception) { }
		}
		/// <summary>
		/// アイコン1の処理終了
		/// </summary>
		private void dlCmIcon1_LabelUp(object sender, DragEventManager.DragEventArgs e)
		{
			try
			{
				if (m_pmxDraw == null) { return; }
				if (!EnableOp1) { return; }

				// The release uses the position carried by the current mouse event, not Start plus
				// Gap as the drag handler does.
				var mea = new MouseEventArgs(MouseButtons.Right, e.EventArgs.Clicks, e.EventArgs.X, e.EventArgs.Y, e.EventArgs.Delta);
				CC.OnMouseUp(sender, mea);
			} catch (Exception) { }
		}
		/// <summary>
		/// アイコン1のドラッグ
		/// </summary>
		private void dlCmIcon1_LabelDrag(object sender, DragEventManager.DragEventArgs e)
		{
			try
			{
				if (m_pmxDraw == null) { return; }
				if (!EnableOp1) { return; }

				// The position is rebuilt as the start point plus the accumulated gap. For
				// example, start (10,12) with gap (5,-3) gives (15,9), relative to the icon.
				var mea = new MouseEventArgs(MouseButtons.Right, e.EventArgs.Clicks, e.Start.X + e.Gap.X, e.Start.Y + e.Gap.Y, e.EventArgs.Delta);
				CC.OnMouseMove(sender, mea);
			} catch (Exception) { }
		}

		/// <summary>
		/// アイコン2の処理開始
		/// </summary>
		private void dlCmIcon2_LabelDown(object sender, DragEventManager.DragEventArgs e)
		{
			try
			{
				if (m_pmxDraw == null) { return; }
				if (!EnableOp2) { return; }

				// Icon 2 follows the same down, drag and up sequence as icon 1, but sends the
				// middle button instead.
				var mea = new MouseEventArgs(MouseButtons.Middle, e.EventArgs.Clicks, e.Start.X, e.Start.Y, e.EventArgs.Delta);
				CC.OnMouseDown(sender, mea);
			} catch (Exception) { }
		}
		/// <summary>
		/// アイコン2の処理終了
		/// </summary>
		private void dlCmIcon2_LabelUp(object sender, DragEventManager.DragEventArgs e)
		{
			try
			{
				if (m_pmxDraw == null) { return; }
				if (!EnableOp2) { return; }

				var mea = new MouseEventArgs(MouseButtons.Middle, e.EventArgs.Clicks, e.EventArgs.X, e.EventArgs.Y, e.EventArgs.Delta);
				CC.OnMouseUp(sender, mea);
			} catch (Exception) { }
		}
		/// <summary>
		/// アイコン2のドラッグ
		/// </summary>
		private void dlCmIcon2_LabelDrag(object sender, DragEventManager.DragEventArgs e)
		{
			try
			{
				if (m_pmxDraw == null) { return; }
				if (!EnableOp2) { return; }

				var mea = new MouseEventArgs(MouseButtons.Middle, e.EventArgs.Clicks, e.Start.X + e.Gap.X, e.Start.Y + e.Gap.Y, e.EventArgs.Delta);
				CC.OnMouseMove(sender, mea);
			} catch (Exception) { }
		}

		/// <summary>
		/// アイコン3のドラッグ
		/// </summary>
		private void dlCmIcon3_LabelDrag(object sender, DragEventManager.DragEventArgs e)
		{
			try
			{
				if (m_pmxDraw == null) { return; }
				if (!EnableOp3) { return; }

				// Vertical motion becomes a wheel delta of -30 per pixel. A GapOnce.Y of -2
				// (moving up) gives +60, and +1 (moving down) gives -30.
				int add = -e.GapOnce.Y * 30;
				// WheelAreaFlag is saved, cleared for this single call and restored, so the
				// controller's own wheel setting is unchanged afterwards. The position is a fixed
				// (0,0).
				bool bak = CC.WheelAreaFlag;
				CC.WheelAreaFlag = false;
				var mea = new MouseEventArgs(MouseButtons.Middle, e.EventArgs.Clicks, 0, 0, add);
				CC.OnMouseWheel(sender, mea);
				CC.WheelAreaFlag = bak;
			} catch (Exception) { }
		}

        /// <summary>
        /// アイコン4の処理開始
        /// </summary>
        private void dlCmIcon4_LabelDown(object sender, DragEventManager.DragEventArgs e)
        {
            try
            {
                if (m_pmxDraw == null) { return; }
				if (!EnableOp4) { return; }

                // Icon 4 sends the same right-button press as icon 1. Only its drag handler
                // differs.
                var mea = new MouseEventArgs(MouseButtons.Right, e.EventArgs.Clicks, e.Start.X, e.Start.Y, e.EventArgs.Delta);
                CC.OnMouseDown(sender, mea);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// アイコン4の処理終了
        /// </summary>
        private void dlCmIcon4_LabelUp(object sender, DragEventManager.DragEventArgs e)
        {
            try
            {
                if (m_pmxDraw == null) { return; }
				if (!EnableOp4) { return; }

                var mea = new MouseEventArgs(MouseButtons.Right, e.EventArgs.Clicks, e.EventArgs.X, e.EventArgs.Y, e.EventArgs.Delta);
                CC.OnMouseUp(sender, mea);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// アイコン4のドラッグ
        /// </summary>
        private void dlCmIcon4_LabelDrag(object sender, DragEventManager.DragEventArgs e)
        {
            try
            {
                if (m_pmxDraw == null) { return; }
				if (!EnableOp4) { return; }

                // ForceRotateZ is set only around the move call and then restored. Down and up for
                // icon 4 send plain right-button events.
                bool bak = CC.ForceRotateZ;
                CC.ForceRotateZ = true;
                var mea = new MouseEventArgs(MouseButtons.Right, e.EventArgs.Clicks, e.Start.X + e.Gap.X, e.Start.Y + e.Gap.Y, e.EventArgs.Delta);
                CC.OnMouseMove(sender, mea);
                CC.ForceRotateZ = bak;
            }
            catch (Exception) { }
        }

		/// <summary>
		/// カメラリセットメニュー
		/// </summary>
		private void MenuItem_ResetCamera_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_pmxDraw == null) { return; }

				// The camera is reset by sending the controller a synthetic right-button
				// double-click at (0,0).
				var mea = new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0);
				CC.OnMouseDoubleClick(sender, mea);	// 編集画面と同じ動作
			} catch (Exception) { }
		}
		/// <summary>
		/// リセット直前状態へ戻すメニュー
		/// </summary>
		private void MenuItem_PreResetCamera_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_pmxDraw == null) { return; }

				CC.PreResetSync(true);
			} catch (Exception) { }
		}

		/// <summary>
		/// カメラ操作メニュー
		/// </summary>
		private void MenuItem_CameraOp_DropDownOpening(object sender, EventArgs e)
		{
			try
			{
				// The check marks are not kept in this control. They are read from the current
				// target's controller each time the menu opens, so switching targets shows that
				// camera's state.
				MenuItem_CameraOp_Lock.Checked = CC.Lock;
				MenuItem_CameraOp_LockRotate.Checked = CC.LockRotate;
			} catch (Exception) { }
		}
		/// <summary>
		/// リセット設定メニュー
		/// </summary>
		private void MenuItem_CameraInitOp_DropDownOpening(object sender, EventArgs e)
		{
			try
			{
				// The reset-settings checks are refreshed the same way when that submenu opens.
				MenuItem_CameraInit_Lock.Checked = CC.LockInitialize;
				MenuItem_CameraInit_SetCurrent.Checked = CC.UserReset;
			} catch (Exception) { }
		}

		/// <summary>
		/// When enabled, the icon gets the light-cyan pressed color and the saved normal back
		/// color. When disabled, both colors become dark gray, so pressing the icon shows no
		/// change.
		/// </summary>
		private void SetDLColor(DragLabel dl, bool enable)
		{
			if (enable){
				dl.SelectedBackColor = m_dlCol;
				dl.BackColor = m_dlBackCol;
			} else {
				dl.SelectedBackColor = m_dlCol_unable;
				dl.BackColor = m_dlCol_unable;
			}
		}

		/// <summary>
		/// ロック設定
		/// </summary>
		private void MenuItem_CameraOp_Lock_Click(object sender, EventArgs e)
		{
			try
			{
				// Lock and LockRotate are kept mutually exclusive: turning Lock on clears
				// LockRotate. All four icons are then grayed or restored together. Only colors
				// change here; the EnableOp flags are left as they are.
				CC.Lock = !CC.Lock;
				if (CC.Lock && CC.LockRotate) {
					CC.LockRotate = false;
				}

				bool enable = !CC.Lock;
				SetDLColor(DLCamera1, enable);
				SetDLColor(DLCamera2, enable);
				SetDLColor(DLCamera3, enable);
				SetDLColor(DLCamera4, enable);
			} catch (Exception) { }
		}
		/// <summary>
		/// 回転のみロック設定
		/// </summary>
		private void MenuItem_CameraOp_LockRotate_Click(object sender, EventArgs e)
		{
			try
			{
				// This mirrors the Lock toggle: turning LockRotate on clears Lock. All icons are
				// restored first, then icons 1 and 4, the right-button icons, are grayed while
				// rotation is locked.
				CC.LockRotate = !CC.LockRotate;
				if (CC.Lock && CC.LockRotate) {
					CC.Lock = false;
				}

				SetDLColor(DLCamera1, true);
				SetDLColor(DLCamera2, true);
				SetDLColor(DLCamera3, true);
				SetDLColor(DLCamera4, true);

				if (CC.LockRotate) {
					SetDLColor(DLCamera1, false);
					SetDLColor(DLCamera4, false);
				}
			} catch (Exception) { }
		}
		/// <summary>
		/// 状態保存
		/// </summary>
		private void MenuItem_CameraOp_Store_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_storePara == null) {
					m_storePara = new SDXLib.CameraParameter();
				}

				// Later stores overwrite the same instance created on the first store.
				SDXLib.CameraParameter.CopyParameter(CC.Camera, m_storePara, false);
			} catch (Exception) { }
		}
		/// <summary>
		/// 復元
		/// </summary>
		private void MenuItem_CameraOp_Restore_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_storePara == null) { return; }

				// Applies the last stored snapshot to the current target's controller, which may
				// differ from the one it was taken from.
				CC.SetCameraParameter(m_storePara, true, true);
			} catch (Exception) { }
		}

		/// <summary>
		/// リセット位置無効設定
		/// </summary>
		private void MenuItem_CameraInit_Lock_Click(object sender, EventArgs e)
		{
			try
			{
				// Toggles the controller's LockInitialize flag. The check mark is updated the next
				// time the submenu opens.
				CC.LockInitialize = !CC.LockInitialize;
			} catch (Exception) { }
		}

		/// <summary>
		/// ユーザ設定リセット指定
		/// </summary>
		private void MenuItem_CameraInit_SetCurrent_Click(object sender, EventArgs e)
		{
			try {
				// Records the current camera as the reset position before marking the user reset
				// as active.
				CC.SetUserInitializeCameraAtCurrent();
				CC.UserReset = true;
			} catch (Exception) { }
		}
		/// <summary>
		/// ユーザ設定リセット指定解除
		/// </summary>
		private void MenuItem_CameraInit_Reset_Click(object sender, EventArgs e)
		{
			try {
				// Nothing happens unless a user reset position is active. Answering No keeps it.
				// Answering Yes only clears the flag and leaves the recorded position in place.
				if (!CC.UserReset) { return; }

				if (MessageBox.Show("リセット位置を初期状態へ戻します.よろしいですか？", "確認",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes
				){
					CC.UserReset = false;
				}
			} catch (Exception) { }
		}
		#endregion

		#region dispose
		/// <summary>
		/// The icon bitmaps are released whether disposing is true or false. Setting the fields to
		/// null makes a second Dispose skip them.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (m_bmp1 != null) {
				m_bmp1.Dispose();
				m_bmp1 = null;
			}
			if (m_bmp2 != null) {
				m_bmp2.Dispose();
				m_bmp2 = null;
			}
			if (m_bmp3 != null) {
				m_bmp3.Dispose();
				m_bmp3 = null;
			}
			if (m_bmp4 != null) {
				m_bmp4.Dispose();
				m_bmp4 = null;
			}
			
			if (disposing && (components != null)) { components.Dispose(); }
			base.Dispose(disposing);
		}
		#endregion

		#region designer

		/// <summary>
		/// Designer layout puts the icons left to right as 1, 2, 3, 4 at x = 0, 24, 48 and 72,
		/// inside a 96 by 24 control.
		/// </summary>
		private DragLabel dlCmIcon1;
		private DragLabel dlCmIcon4;
		private DragLabel dlCmIcon3;
		private DragLabel dlCmIcon2;

		private ContextMenuStrip ctxMenu;
		private ToolStripMenuItem MenuItem_ResetCamera;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripMenuItem MenuItem_CameraOp;
		private ToolStripMenuItem MenuItem_CameraOp_Lock;
		private ToolStripMenuItem MenuItem_CameraOp_LockRotate;
		private ToolStripSeparator toolStripMenuItem56;
		private ToolStripMenuItem MenuItem_CameraOp_Store;
		private ToolStripMenuItem MenuItem_CameraOp_Restore;
		private ToolStripMenuItem MenuItem_CameraInitOp;
		private ToolStripMenuItem MenuItem_CameraInit_Lock;
		private ToolStripMenuItem MenuItem_CameraInit_SetCurrent;
		private ToolStripMenuItem MenuItem_CameraInit_Reset;
		private ToolStripSeparator toolStripMenuItem2;
		private ToolStripMenuItem MenuItem_PreResetCamera;
		private ToolStripSeparator toolStripMenuItem3;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ctxMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.MenuItem_ResetCamera = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_PreResetCamera = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItem_CameraOp = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_CameraOp_Lock = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_CameraOp_LockRotate = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem56 = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItem_CameraOp_Store = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_CameraOp_Restore = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_CameraInitOp = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_CameraInit_Lock = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItem_CameraInit_SetCurrent = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_CameraInit_Reset = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.dlCmIcon1 = new PmxViewForm.DragLabel();
			this.dlCmIcon4 = new PmxViewForm.DragLabel();
			this.dlCmIcon3 = new PmxViewForm.DragLabel();
			this.dlCmIcon2 = new PmxViewForm.DragLabel();
			this.ctxMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctxMenu
			// 
			this.ctxMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_ResetCamera,
            this.MenuItem_PreResetCamera,
            this.toolStripMenuItem3,
            this.MenuItem_CameraOp,
            this.MenuItem_CameraInitOp,
            this.toolStripMenuItem1});
			this.ctxMenu.Name = "contextMenuStrip1";
			this.ctxMenu.Size = new System.Drawing.Size(204, 104);
			// 
			// MenuItem_ResetCamera
			// 
			this.MenuItem_ResetCamera.Name = "MenuItem_ResetCamera";
			this.MenuItem_ResetCamera.Size = new System.Drawing.Size(203, 22);
			this.MenuItem_ResetCamera.Text = "カメラリセット(&R)";
			this.MenuItem_ResetCamera.Click += new System.EventHandler(this.MenuItem_ResetCamera_Click);
			// 
			// MenuItem_PreResetCamera
			// 
			this.MenuItem_PreResetCamera.Name = "MenuItem_PreResetCamera";
			this.MenuItem_PreResetCamera.Size = new System.Drawing.Size(203, 22);
			this.MenuItem_PreResetCamera.Text = "リセット直前状態へ戻す(&P)";
			this.MenuItem_PreResetCamera.Click += new System.EventHandler(this.MenuItem_PreResetCamera_Click);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new System.Drawing.Size(200, 6);
			// 
			// MenuItem_CameraOp
			// 
			this.MenuItem_CameraOp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_CameraOp_Lock,
            this.MenuItem_CameraOp_LockRotate,
            this.toolStripMenuItem56,
            this.MenuItem_CameraOp_Store,
            this.MenuItem_CameraOp_Restore});
			this.MenuItem_CameraOp.Name = "MenuItem_CameraOp";
			this.MenuItem_CameraOp.Size = new System.Drawing.Size(203, 22);
			this.MenuItem_CameraOp.Text = "カメラ操作(&V)";
			this.MenuItem_CameraOp.DropDownOpening += new System.EventHandler(this.MenuItem_CameraOp_DropDownOpening);
			// 
			// MenuItem_CameraOp_Lock
			// 
			this.MenuItem_CameraOp_Lock.Name = "MenuItem_CameraOp_Lock";
			this.MenuItem_CameraOp_Lock.Size = new System.Drawing.Size(159, 22);
			this.MenuItem_CameraOp_Lock.Text = "ロック(&L)";
			this.MenuItem_CameraOp_Lock.Click += new System.EventHandler(this.MenuItem_CameraOp_Lock_Click);
			// 
			// MenuItem_CameraOp_LockRotate
			// 
			this.MenuItem_CameraOp_LockRotate.Name = "MenuItem_CameraOp_LockRotate";
			this.MenuItem_CameraOp_LockRotate.Size = new System.Drawing.Size(159, 22);
			this.MenuItem_CameraOp_LockRotate.Text = "回転のみロック(&T)";
			this.MenuItem_CameraOp_LockRotate.Click += new System.EventHandler(this.MenuItem_CameraOp_LockRotate_Click);
			// 
			// toolStripMenuItem56
			// 
			this.toolStripMenuItem56.Name = "toolStripMenuItem56";
			this.toolStripMenuItem56.Size = new System.Drawing.Size(156, 6);
			// 
			// MenuItem_CameraOp_Store
			// 
			this.MenuItem_CameraOp_Store.Name = "MenuItem_CameraOp_Store";
			this.MenuItem_CameraOp_Store.Size = new System.Drawing.Size(159, 22);
			this.MenuItem_CameraOp_Store.Text = "状態保存(&S)";
			this.MenuItem_CameraOp_Store.Click += new System.EventHandler(this.MenuItem_CameraOp_Store_Click);
			// 
			// MenuItem_CameraOp_Restore
			// 
			this.MenuItem_CameraOp_Restore.Name = "MenuItem_CameraOp_Restore";
			this.MenuItem_CameraOp_Restore.Size = new System.Drawing.Size(159, 22);
			this.MenuItem_CameraOp_Restore.Text = "復元(&R)";
			this.MenuItem_CameraOp_Restore.Click += new System.EventHandler(this.MenuItem_CameraOp_Restore_Click);
			// 
			// MenuItem_CameraInitOp
			// 
			this.MenuItem_CameraInitOp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_CameraInit_Lock,
            this.toolStripMenuItem2,
            this.MenuItem_CameraInit_SetCurrent,
            this.MenuItem_CameraInit_Reset});
			this.MenuItem_CameraInitOp.Name = "MenuItem_CameraInitOp";
			this.MenuItem_CameraInitOp.Size = new System.Drawing.Size(203, 22);
			this.MenuItem_CameraInitOp.Text = "リセット設定(&I)";
			this.MenuItem_CameraInitOp.DropDownOpening += new System.EventHandler(this.MenuItem_CameraInitOp_DropDownOpening);
			// 
			// MenuItem_CameraInit_Lock
			// 
			this.MenuItem_CameraInit_Lock.Name = "MenuItem_CameraInit_Lock";
			this.MenuItem_CameraInit_Lock.Size = new System.Drawing.Size(271, 22);
			this.MenuItem_CameraInit_Lock.Text = "カメラリセットの抑制(&L)";
			this.MenuItem_CameraInit_Lock.Click += new System.EventHandler(this.MenuItem_CameraInit_Lock_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(268, 6);
			// 
			// MenuItem_CameraInit_SetCurrent
			// 
			this.MenuItem_CameraInit_SetCurrent.Name = "MenuItem_CameraInit_SetCurrent";
			this.MenuItem_CameraInit_SetCurrent.Size = new System.Drawing.Size(271, 22);
			this.MenuItem_CameraInit_SetCurrent.Text = "リセット位置を現在のカメラ位置に変更(&S)";
			this.MenuItem_CameraInit_SetCurrent.Click += new System.EventHandler(this.MenuItem_CameraInit_SetCurrent_Click);
			// 
			// MenuItem_CameraInit_Reset
			// 
			this.MenuItem_CameraInit_Reset.Name = "MenuItem_CameraInit_Reset";
			this.MenuItem_CameraInit_Reset.Size = new System.Drawing.Size(271, 22);
			this.MenuItem_CameraInit_Reset.Text = "リセット位置を初期状態へ戻す(&R)";
			this.MenuItem_CameraInit_Reset.Click += new System.EventHandler(this.MenuItem_CameraInit_Reset_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(200, 6);
			// 
			// dlCmIcon1
			// 
			this.dlCmIcon1.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
			this.dlCmIcon1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.dlCmIcon1.Location = new System.Drawing.Point(0, 0);
			this.dlCmIcon1.Margin = new System.Windows.Forms.Padding(0);
			this.dlCmIcon1.Name = "dlCmIcon1";
			this.dlCmIcon1.SelectedBackColor = System.Drawing.Color.Orange;
			this.dlCmIcon1.SelectedForeColor = System.Drawing.Color.Black;
			this.dlCmIcon1.Size = new System.Drawing.Size(24, 24);
			this.dlCmIcon1.TabIndex = 0;
			this.dlCmIcon1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// dlCmIcon4
			// 
			this.dlCmIcon4.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
			this.dlCmIcon4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.dlCmIcon4.Location = new System.Drawing.Point(72, 0);
			this.dlCmIcon4.Margin = new System.Windows.Forms.Padding(0);
			this.dlCmIcon4.Name = "dlCmIcon4";
			this.dlCmIcon4.SelectedBackColor = System.Drawing.Color.Orange;
			this.dlCmIcon4.SelectedForeColor = System.Drawing.Color.Black;
			this.dlCmIcon4.Size = new System.Drawing.Size(24, 24);
			this.dlCmIcon4.TabIndex = 3;
			this.dlCmIcon4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// dlCmIcon3
			// 
			this.dlCmIcon3.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
			this.dlCmIcon3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.dlCmIcon3.Location = new System.Drawing.Point(48, 0);
			this.dlCmIcon3.Margin = new System.Windows.Forms.Padding(0);
			this.dlCmIcon3.Name = "dlCmIcon3";
			this.dlCmIcon3.SelectedBackColor = System.Drawing.Color.Orange;
			this.dlCmIcon3.SelectedForeColor = System.Drawing.Color.Black;
			this.dlCmIcon3.Size = new System.Drawing.Size(24, 24);
			this.dlCmIcon3.TabIndex = 2;
			this.dlCmIcon3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// dlCmIcon2
			// 
			this.dlCmIcon2.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
			this.dlCmIcon2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.dlCmIcon2.Location = new System.Drawing.Point(24, 0);
			this.dlCmIcon2.Margin = new System.Windows.Forms.Padding(0);
			this.dlCmIcon2.Name = "dlCmIcon2";
			this.dlCmIcon2.SelectedBackColor = System.Drawing.Color.Orange;
			this.dlCmIcon2.SelectedForeColor = System.Drawing.Color.Black;
			this.dlCmIcon2.Size = new System.Drawing.Size(24, 24);
			this.dlCmIcon2.TabIndex = 1;
			this.dlCmIcon2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// CameraCtrl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.dlCmIcon1);
			this.Controls.Add(this.dlCmIcon4);
			this.Controls.Add(this.dlCmIcon3);
			this.Controls.Add(this.dlCmIcon2);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "CameraCtrl";
			this.Size = new System.Drawing.Size(96, 24);
			this.ctxMenu.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>コンテキストメニューの初期化引数</summary>
		public class ContextMenuItem
		{
			/// <summary>登録するコンテキストメニューアイテム</summary>
			public ToolStripItem Menu { get; set; }
			/// <summary>登録するコンテキストメニューの操作イベント</summary>
			public EventHandler Handler { get; set; }
			/// <summary>
			/// The handler is optional. With null, the copies made by AppendContextMenuItems get no
			/// Click handler.
			/// </summary>
			public ContextMenuItem(ToolStripItem menu, EventHandler handler = null)
			{
				Menu = menu;
				Handler = handler;
			}
		}
	}
}
