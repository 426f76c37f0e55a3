/*
 * Lays out four child controls as a 2×2 grid around a movable cross point, and runs an extended
 * edit mode (transform sync or morph edit) that sets the undo history aside while the mode is
 * active. SplitViewManager keeps the cross position as a width/height ratio in SizeRate;
 * UpdateViewSize turns that ratio into sizes and locations and a hit square, CrossArea. Mouse
 * handlers on all four views drag the border: a press decides which border is being moved, each
 * move resets the ratio and lays out again, and release ends the drag. The ExEditState setter
 * first finishes the previous mode by restoring the saved undo state, then starts the new mode by
 * taking a model snapshot and backing up the undo manager.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.Vmd;
using PEPlugin.View;
using System.Drawing;
using PmxEditor;

//
// フォーム本体
//
namespace PmxViewForm
{
	/// <summary>
	/// 画面メインフォーム, PEPlugin用インターフェースも兼ねる
	/// </summary>
	internal partial class PMXView : Form, IPXPmxViewConnector, IPEPMDViewConnector, IPESizableWindowConnector, IPEBaseWindowConnector, IPXBodyJointVisibleChange
	{
		//----------------------------------------

		/// <summary>
		/// 分割表示の管理を行うクラス
		/// </summary>
		public class SplitViewManager
		{
			/// <summary>
			/// 境界エリアの種類
			/// </summary>
			private enum BorderAreaType
			{
				None,		// 何も無い
				Cross,		// クロス
				Horizontal,	// 水平
				Vertical,	// 垂直
			}

			/// <summary>
			/// 管理対象の親
			/// </summary>
			public Control ParentForm { get; private set; }

			/// <summary>
			/// 管理対象
			/// </summary>
			public Control[] SplitView { get; private set; }

			/// <summary>
			/// 分割表示の状態
			/// </summary>
			public bool IsSplit { get; private set; }

			/// <summary>
			/// 自動リサイズの制御を行う
			/// </summary>
			public bool AutoResize { get; set; }

			/// <summary>
			/// 配置に使う領域の取得
			/// </summary>
			public delegate Rectangle GetRectangleDelegate();

			/// <summary>
			/// 配置に使う領域を指定できる (未指定時は親のクライアント領域)
			/// </summary>
			public GetRectangleDelegate ClientRectangle;
			

			/// <summary>
			/// サイズの割合を指定する
			/// </summary>
			public SizeF SizeRate { get; private set; }

			/// <summary>
			/// リサイズ前のイベント
			/// </summary>
			public event EventHandler Resizing;

			/// <summary>
			/// リサイズ後のイベント
			/// </summary>
			public event EventHandler Resized;

			/// <summary>
			/// 十字の領域
			/// </summary>
			private Rectangle CrossArea { get; set; }

			/// <summary>
			/// 十字の大きさ
			/// </summary>
			private int CrossSize { get; set; }

			/// <summary>
			/// 境界線上に操作があった
			/// </summary>
			private BorderAreaType m_border;

			/// <summary>
			/// 境界線上のイベント状態
			/// </summary>
			private bool m_stFlag;

			/// <summary>
			/// 境界線の変形前のイベント
			/// </summary>
			public event EventHandler BeginBorderChange;

			/// <summary>
			/// 境界線変形後のイベント
			/// </summary>
			public event EventHandler EndBorderChange;

			/// <summary>
			/// 境界線の操作を許可するか
			/// </summary>
			public bool EnableBorderChange { get; set; }

			/// <summary>
			/// 分割表示の切り替え直前
			/// </summary>
			public event EventHandler SplitShowChanging;

			/// <summary>
			/// 分割表示の切り替え直後
			/// </summary>
			public event EventHandler SplitShowChanged;

			/// <summary>
			/// 初期化
			/// </summary>
			public SplitViewManager(Control parentForm, params Control[] view)
			{
				// Index roles come from the layout below: 0 is top-left and is the only view
				// shown, docked to fill, when not split; 1 is top-right, 2 is bottom-left and 3 is
				// bottom-right.
				if (view.Length != 4) throw new Exception("Split数は4のみ対応");

				this.ParentForm = parentForm;

				SplitView = new Control[4];
				for (int i = 0; i < 4; i++) {
					SplitView[i] = view[i];
				}

				// 初期状態では 分割表示を行わない
				IsSplit = false;
				// Sets the ratio to 0.5/0.5 without raising events; no layout happens yet because
				// IsSplit is false and UpdateViewSize returns early.
				ResetSplit(false);

				AutoResize = true;

				// イベントの追加
				// Resize時に実行
				ParentForm.Resize += new EventHandler((s, a) =>
				{
					// With AutoResize off, a parent resize neither lays out the views nor raises
					// Resizing or Resized.
					if (!AutoResize) return;
					if (Resizing != null) Resizing(this, EventArgs.Empty);
					UpdateViewSize();
					if (Resized != null) Resized(this, EventArgs.Empty);
				});

				// Half the side of the hit square around the cross point, so 10 gives a 20×20
				// square; it is set after ResetSplit, which is harmless because that call did no
				// layout.
				CrossSize = 10;

				// 境界線コントロールの登録
				RegisterResizeEvent();
			}

			/// <summary>
			/// 分割表示の状態を切り替える
			/// </summary>
			public bool SplitShow
			{
				get
				{
					return IsSplit;
				}
				set
				{
					// IsSplit is updated before SplitShowChanging fires, so handlers already see
					// the new value; assigning the current value still runs everything.
					IsSplit = value;
					if (SplitShowChanging != null) SplitShowChanging(this, EventArgs.Empty);
					if (value) {
						// Undocking view 0 lets UpdateViewSize place it by Location and Size; that
						// call also makes all four views visible.
						SplitView[0].Dock = DockStyle.None;

						// 境界線の強制更新
						UpdateViewSize();
					} else {
						// 非表示に
						SplitView[1].Visible = false;
						SplitView[2].Visible = false;
						SplitView[3].Visible = false;

						// SizeRate is kept, so switching split on again restores the previous
						// cross position.
						SplitView[0].Dock = System.Windows.Forms.DockStyle.Fill;
					}
					if (SplitShowChanged != null) SplitShowChanged(this, EventArgs.Empty);
				}
			}


			/// <summary>
			/// 割合変化
			/// </summary>
			private void SetSizeRate(float wr, float hr)
			{
				// ０以下は ０に
				wr = (wr < 0) ? 0 : wr;
				wr = (wr < 0) ? 0 : wr;

				// 1より大きいのは 1に
				wr = (wr > 1f) ? 1f : wr;
				// Both ratios end up in [0,1], e.g. (1.3, -0.2) becomes (1, 0).
				hr = (hr < 0) ? 0 : hr;
				hr = (hr > 1f) ? 1f : hr;

				SizeRate = new SizeF(wr, hr);

				UpdateViewSize();
			}

			/// <summary>
			/// ビューのサイズ更新
			/// </summary>
			private void UpdateViewSize()
			{
				if (!IsSplit) return;

				Rectangle r = new Rectangle();

				// A non-null ClientRectangle delegate replaces the parent's client area as the
				// rectangle being divided.
				if (null == ClientRectangle) {
					r = ParentForm.ClientRectangle;
				} else {
					r = ClientRectangle();
				}

				// 親の大きさに割合を掛ける
				Size[] si = new Size[4];
				Point[] sp = new Point[4];
				// Example: r = 800×600 at (0,0) with rate (0.3, 0.5) gives view 0 = 240×300, view
				// 1 = 560×300, view 2 = 240×300, view 3 = 560×300. The int cast truncates, so any
				// remainder goes to the right and bottom views and the sizes always add up to r
				// exactly.
				si[0] = new Size(
					(int)(r.Width * SizeRate.Width),
					(int)(r.Height * SizeRate.Height)
					);

				si[1] = new Size(
					r.Width - si[0].Width,
					si[0].Height
					);

				si[2] = new Size(
					si[0].Width,
					r.Height - si[0].Height
					);

				si[3] = new Size(
					si[1].Width,
					si[2].Height
					);

				// View 1 sits to the right of view 0, view 2 below it, and view 3 diagonally;
				// sp[3] is the cross point.
				sp[0] = new Point(r.Left, r.Top);

				sp[1] = new Point(
					r.Left + si[0].Width,
					sp[0].Y);

				sp[2] = new Point(
					sp[0].X,
					r.Top + si[0].Height);

				sp[3] = new Point(
					sp[1].X,
					sp[2].Y);

				// フォームの表示を一旦無効に
				for (int j = 0; j < 4; j++) {
					// All views are hidden while they are moved and resized, then shown again, so
					// intermediate layouts are not displayed; this also makes views 1–3 visible.
					SplitView[j].Visible = false;
				}

				// フォームの大きさ変更
				for (int j = 0; j < 4; j++) {
					SplitView[j].Location = sp[j];
					SplitView[j].Size = si[j];
				}

				// フォームの表示を戻す
				for (int j = 0; j < 4; j++) {
					SplitView[j].Visible = true;
				}

				// 十字 領域
				int v = CrossSize;
				// A square centred on the cross point, e.g. cross (240,300) with CrossSize 10
				// gives (230,290,20,20); GetBorderArea hit-tests against it.
				CrossArea = new Rectangle(
					sp[3].X - v, sp[3].Y - v,
					v * 2, v * 2
					);
			}

			/// <summary>
			/// ポイント変化
			/// </summary>
			private void SetCrossPoint(Point p)
			{
				Rectangle r = new Rectangle();
				if (null == ClientRectangle) {
					r = ParentForm.ClientRectangle;
				} else {
					r = ClientRectangle();
				}
				// Points outside the area leave SizeRate unchanged. An empty rectangle contains no
				// point, so the divisions below never see a zero width or height.
				if (!r.Contains(p)) return;

				// View 0's MinimumSize clamps the cross on both sides. Example: width 800 at left
				// 0 with minimum width 100: p.X 50 becomes 100, p.X 750 becomes 700, giving a
				// ratio of 0.875. No layout is done here; callers must call UpdateViewSize.
				Size min = SplitView[0].MinimumSize;

				// 値を クライアント領域 の相対座標に
				// 変換して 設定する
				int x = Math.Max(p.X - r.Left, min.Width);
				int y = Math.Max(p.Y - r.Top, min.Height);

				Size s = r.Size - min;
				x = Math.Min(x, s.Width);
				y = Math.Min(y, s.Height);

				SizeRate = new SizeF((float)x / r.Width, (float)y / r.Height);
			}

			/// <summary>
			/// ビュー状態の更新
			/// </summary>
			public void UpdateView()
			{
				// Begin/End events fire even when not split, although UpdateViewSize then does
				// nothing.
				if (BeginBorderChange != null) BeginBorderChange(this, EventArgs.Empty);
				UpdateViewSize();
				if (EndBorderChange != null) EndBorderChange(this, EventArgs.Empty);
			}

			/// <summary>
			/// reset
			/// </summary>
			public void ResetSplit(bool ev = true)
			{
				// The constructor passes false so that no border events fire during setup.
				if (ev && BeginBorderChange != null) BeginBorderChange(this, EventArgs.Empty);
				SizeRate = new SizeF(0.5f, 0.5f);
				UpdateViewSize();
				if (ev && EndBorderChange != null) EndBorderChange(this, EventArgs.Empty);
			}


			/// <summary>
			/// Resizeイベントの登録
			/// </summary>
			private void RegisterResizeEvent()
			{
				// 登録
				for (int i = 0; i < 4; i++) {
					// Every view gets the same handlers, so the border can be grabbed from any
					// view whose edge is near the cross lines.
					SplitView[i].MouseDown += new MouseEventHandler(Event_MouseDown);
					SplitView[i].MouseMove += new MouseEventHandler(Event_MouseMove);
					SplitView[i].MouseUp += new MouseEventHandler(Event_MouseUp);
				}
			}

			/// <summary>
			/// 境界線の状態を解析
			/// </summary>
			private BorderAreaType GetBorderArea(Point p)
			{
				// Cross has priority; otherwise an X inside the square's column band counts as the
				// vertical border and a Y inside its row band as the horizontal one. With
				// CrossArea (230,290,20,20): (235,100) is Vertical, (100,295) is Horizontal,
				// (100,100) is None.
				BorderAreaType tp = BorderAreaType.None;

				if (CrossArea.Contains(p)) {
					tp = BorderAreaType.Cross;
				} else if (CrossArea.Left <= p.X && p.X <= CrossArea.Right) {
					tp = BorderAreaType.Vertical;
				} else if (CrossArea.Top <= p.Y && p.Y <= CrossArea.Bottom) {
					tp = BorderAreaType.Horizontal;
				}
				return tp;
			}

			//////
			// イベント
			//////

			/// <summary>
			/// 境界線上にマウスがあり、そのまま押された時
			/// </summary>
			private void Event_MouseDown(object sender, MouseEventArgs e)
			{

				if (!IsSplit) return;
				if (!EnableBorderChange) return;
			
				// 左クリックの時。
				if (e.Button != System.Windows.Forms.MouseButtons.Left) return;
				// Converts from the sender view's coordinates to the parent's client coordinates,
				// the same space in which CrossArea was built.
				Point p = (sender as Control).PointToScreen(e.Location);
				Point p2 = ParentForm.PointToClient(p);

				// 最初に押された
				if (!m_stFlag) {
					// A drag starts only when the press lands on a border area; m_stFlag keeps
					// later presses from starting another drag or firing BeginBorderChange again.
					m_border = GetBorderArea(p2);
					if (m_border != BorderAreaType.None) {
						m_stFlag = true;
						if (BeginBorderChange != null) BeginBorderChange(this, EventArgs.Empty);
					}
				}
			}

			/// <summary>
			/// マウスが移動した時
			/// </summary>
			private void Event_MouseMove(object sender, MouseEventArgs e)
			{
				if (!IsSplit) return;
				if (!EnableBorderChange) return;
			
				// マウスの位置を修正
				Point p = (sender as Control).PointToScreen(e.Location);
				Point p2 = ParentForm.PointToClient(p);

				// 境界線を動かす
				if (m_stFlag && m_border != BorderAreaType.None) {

					// Moves with any button other than left are ignored, but the drag stays active
					// until MouseUp.
					if (e.Button != System.Windows.Forms.MouseButtons.Left) return;

					// 現在のマウス位置を取得
					SizeF s = SizeRate;
					// s keeps the ratio from before SetCrossPoint, which overwrites both
					// components. The point is shifted 5 pixels, so a mouse at (300,200) targets
					// (305,205) before clamping.
					Point d = new Point(p2.X + 5, p2.Y + 5);
					SetCrossPoint(d);
						
					switch (m_border) {
						case BorderAreaType.Cross:
							break;
						case BorderAreaType.Vertical:
							// A vertical-border drag keeps the old height ratio and a
							// horizontal-border drag keeps the old width ratio, so only one axis
							// moves; a cross drag keeps both new values.
							SizeRate = new SizeF(SizeRate.Width, s.Height);
							break;
						case BorderAreaType.Horizontal:
							SizeRate = new SizeF(s.Width, SizeRate.Height);
							break;
						default:
							return;
					}
						
					UpdateViewSize();
					return;
				}

				// 境界線上かどうか
				m_border = GetBorderArea(p2);
				switch (m_border) {
					case BorderAreaType.Cross:
						System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.SizeAll;
						break;
					case BorderAreaType.Vertical:
						System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.VSplit;
						break;
					case BorderAreaType.Horizontal:
						System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.HSplit;
						break;
					default:
						System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
						break;
				}
			}

			/// <summary>
			/// 境界線を押して離された時
			/// </summary>
			private void Event_MouseUp(object sender, MouseEventArgs e)
			{
				if (!IsSplit) return;
				if (!EnableBorderChange) return;

				// Ends only a drag that actually started, so EndBorderChange pairs with the
				// BeginBorderChange raised in MouseDown.
				if (!m_stFlag) return;
				m_stFlag = false;
				if (EndBorderChange != null) EndBorderChange(this, EventArgs.Empty);
			}
		}

		//----------------------------------------

		public enum ExEditMode
		{
			None,
			TransformSync,
			MorphEdit,
		};

		public ExEditMode ExEditState
		{
			get
			{
				return m_exEditState;
			}
			set
			{
				// Assigning the current mode does nothing: no events fire and PreExEditState is
				// unchanged.
				if (m_exEditState == value) return;

				PreExEditState = m_exEditState;
				m_exEditState = value;

				// ConvertUndoBuffer's result is kept in m_exEditUndoBuf. With add true it is
				// pushed via SetUndo before ToBakucp captures the manager into m_exEditUndoBackup,
				// and the manager is then cleared so the mode starts with empty history.
				Action<bool> backup = (add) => {
					// 履歴 undoを一旦リセットして保存しておく
					m_exEditUndoBuf = m_undoManager.ConvertUndoBuffer(LegacyUndoType.User, 0, true);
					if (add) {
						m_undoManager.SetUndo(m_exEditUndoBuf);
					}
					m_exEditUndoBackup = m_undoManager.ToBakucp(false);
					m_undoManager.Clear();
				};

				// Restores the saved manager state; with del true the entry pushed by backup is
				// removed via RemovePeek. Clearing and nulling the backup makes any second call a
				// no-op.
				Action<bool> undo = del => {
					// 履歴復帰
					// (外部UIの表示がおかしくなるので undoManagerを個別保存復帰する形をとる)
					if (m_exEditUndoBackup == null) return;
					m_undoManager.FromBackup(m_exEditUndoBackup, true, false);
					if (del && m_exEditUndoBuf != null) {
						m_undoManager.RemovePeek(m_exEditUndoBuf);
					}
					m_exEditUndoBackup.Clear();
					m_exEditUndoBackup = null;
				};
					
				// 編集終了
				if (PreExEditState == ExEditMode.TransformSync) {
					TransformSync.Enable = false;
					tbOp5_Weight.ForeColor = m_tbOp5_col;
					// When there is no result or nothing changed, the entry pushed at start is
					// removed, so it stays in history only after real changes.
					bool diff = TransformSync.Result == null || !TransformSync.Result.Changed;
					undo(diff);
				} else if (PreExEditState == ExEditMode.MorphEdit) {
					// Morph edit counts as unchanged when UpdatedCount is zero or less.
					bool diff = MorphEditView.UpdatedCount <= 0;
					undo(diff);
				}

				// 編集開始
				if (m_exEditState == ExEditMode.TransformSync) {
					// The old mode is finished before the new one starts, so switching directly
					// between modes restores history before a fresh backup is taken. Any operate
					// mode other than Select or WeightMapping is forced to Select.
					if (PmxDraw.OperateMode != PMXDrawEdit.OperateModeType.Select &&
						PmxDraw.OperateMode != PMXDrawEdit.OperateModeType.WeightMapping) {
						PmxDraw.OperateMode = PMXDrawEdit.OperateModeType.Select;
					}
					TransformSync.Enable = true;
					// A snapshot of the model taken at mode start; the setter never clears it, so
					// SendExEditShapeToShanpshot can use it later.
					m_exEditShapeTrans = new PmxEditor.PmxSnapshot(PmxDraw.Pmx, PmxEditor.PmxSnapshot.RootAttribute.Object);
					backup(true);
					tbOp5_Weight.ForeColor = Color.Red;
				} else if (m_exEditState == ExEditMode.MorphEdit) {
					if (PmxDraw.OperateMode != PMXDrawEdit.OperateModeType.Select &&
						PmxDraw.OperateMode != PMXDrawEdit.OperateModeType.WeightMapping) {
						PmxDraw.OperateMode = PMXDrawEdit.OperateModeType.Select;
					}
					m_exEditShapeMorph = new PmxEditor.PmxSnapshot(PmxDraw.Pmx, PmxEditor.PmxSnapshot.RootAttribute.Object);
					backup(true);
				}

				// Fires once, after both the ending and the starting steps.
				if (ExEditStateChanged != null) ExEditStateChanged(this, EventArgs.Empty);
			}
		}
		public ExEditMode PreExEditState { get; private set; }

		public event EventHandler ExEditStateChanged;

		public string GetExEditStateText()
		{
			// Null means no extended mode; callers test for null.
			string title = null;
			switch (ExEditState) {
				case ExEditMode.TransformSync: title = "変形同期"; break;
				case ExEditMode.MorphEdit: title = "モーフ編集"; break;
			}
			return title;
		}

		/// <summary>
		/// Returns true at once when no mode is active and false if the user declines. With noneSet
		/// false the mode is left active for the caller to handle.
		/// </summary>
		public bool WarningEndExEdit(string mode = null, bool noneSet = true)
		{
			if (ExEditMode.None == ExEditState) return true;

			if (mode == null) mode = GetExEditStateText();
			if (mode != null) {
				if (MessageBox.Show(
					"現在 " + mode + " 状態です. " +
					"終了して継続しますか？", "確認",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question)
					!= DialogResult.Yes) return false;
			}

			if (noneSet) ExEditState = ExEditMode.None;
			return true;
		}

		/// <summary>
		/// 操作モードが切り替わった時
		/// </summary>
		private void Event_OperateModeChanged(object sender, EventArgs e)
		{
			// Only EditKnife and EditExtension trigger a warning while a mode is active; the
			// operate mode itself is not changed.
			bool t = (ExEditState == ExEditMode.TransformSync);
			bool m = (ExEditState == ExEditMode.MorphEdit);
			if (t || m) {

				string title = GetExEditStateText();
				if (title == null) return;
				string mes = "現在 " + title + " 状態です. " + Environment.NewLine +
					"選択された編集機能は正常に動作しませんのでご注意ください.";

				switch (PmxDraw.OperateMode) {
					case PMXDrawEdit.OperateModeType.EditKnife:
					case PMXDrawEdit.OperateModeType.EditExtension:
						MessageBox.Show(mes, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						break;
				}
			}
		}

		//------------------------------------------------

		public PmxS MorphEditOrgPmx { get; set; }

		//------------------------------------------------

		public TransformSyncManager TransformSync { get; private set; }

		//------------------------------------------------

		public void SendExEditShapeToShanpshot(int type, bool ask = true)
		{
			PmxEditor.PmxSnapshot ss = null;
			string title = "";
			// Type 0 selects the transform-sync snapshot and 1 the morph-edit snapshot; any other
			// value returns silently.
			switch (type) {
				case 0: ss = m_exEditShapeTrans; title = "変形同期"; break;
				case 1: ss = m_exEditShapeMorph; title = "モーフ編集"; break;

				default: return;
			}
			if (ss == null) {
				MessageBox.Show("記憶データはありません.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			if (ask && MessageBox.Show("編集開始時の形状を 個別記憶[オブジェクト操作] へ登録します." +
				Environment.NewLine + "よろしいですか？", "確認",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) {
			    return;
			}

			EditView.AddPmxSnapshot(ss, title + " 開始時形状");
		}

		//------------------------------------------------

		private void InitializeExEdit()
		{
			TransformSync = new TransformSyncManager(PmxDraw);
			// The original colour is stored so that ending transform sync can restore it after the
			// mode turns it red.
			m_tbOp5_col = tbOp5_Weight.ForeColor;

			TransformSync.AsyncUpdateProc += (s, e) =>
			{
				// Any exception from the update is caught and discarded, so none escapes the
				// asynchronous callback.
				try { UpdateTransSync(); } catch (Exception) { }
			};
		}
		private void UpdateTransSync()
		{
			// The counter is reset before the shape is pushed, so each batch of transforms is
			// applied once. m_transUpdated stays true only during UpdateModel and is reset in
			// finally even if that throws.
			if (TransformSync.TransUpdateCount > 0) {
				TransView.UpdateTransformedModel();
			}
			if (TransView.TransDraw.TransformedCount <= 0) return;
			TransView.TransDraw.TransformedCount = 0;

			m_transUpdated = true;
			try {
				PmxDraw.UpdateModel(TransView.TransDraw.GetTransformedShapePmx());
				TransView.SetUpdateFlag(false);
			} finally {
				m_transUpdated = false;
			}
		}
	}
}
