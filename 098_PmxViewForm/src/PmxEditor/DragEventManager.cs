using System;
using System.Drawing;
using System.Windows.Forms;


namespace PmxEditor
{
	/// <summary>
	/// コントロールのドラッグを管理するクラス
	/// </summary>
	class DragEventManager
	{
		/// <summary>
		/// ドラッグフラグ
		/// </summary>
		bool m_dragFlag;

		/// <summary>
		/// 現在位置の算出
		/// </summary>
		public delegate Point PointDelegate(Point p);
		
		/// <summary>
		/// 現在位置の取得
		/// </summary>
		public PointDelegate CalcCursorPosition { get; set; }

		/// <summary>
		/// クライアント座標での現在位置の取得
		/// </summary>
		public PointDelegate CalcCursorLocation { get; set; }

		/// <summary>
		/// 対象のコントロール
		/// </summary>
		public Control Parent { get; private set; }

		/// <summary>
		/// 現在ドラッグ中
		/// </summary>
		public bool IsDrag { get { return m_dragFlag; } }

		/// <summary>
		/// ドラッグを開始したときの, マウスポインタ座標
		/// </summary>
		Point m_dragStartPos;
		Point m_prePos;
		/// <summary>
		/// カーソルを非表示にする
		/// </summary>
		public bool HideCursor { get; set; }

		int m_hideCount;

		/// <summary>
		/// 画面全体で座標を固定する
		/// </summary>
		public bool FixPosition { get; set; }
		volatile bool m_posResetFlag;


		Point m_gapSum;
		PointF m_gapSumF;

		/// <summary>
		/// どちらも固定しない
		/// </summary>
		public bool FloatOffset { get; set; }

		/// <summary>
		/// Shiftキーでの倍率
		/// </summary>
		public float ShiftOffset { get; set; }

		/// <summary>
		/// Ctrlキーでの倍率
		/// </summary>
		public float CtrlOffset { get; set; }


		/// <summary>
		/// ドラッグイベント
		/// </summary>
		public event EventHandler<DragEventArgs> Event_Drag;

		/// <summary>
		/// マウスボタンが押されたときのイベント
		/// </summary>
		public event EventHandler<DragEventArgs> Event_Down;

		/// <summary>
		/// マウスボタンが離されたときのイベント
		/// </summary>
		public event EventHandler<DragEventArgs> Event_Up;

		public DragEventManager( Control parent ) : this( parent, true ) { }
		public DragEventManager( Control parent, bool reg )
		{
			ShiftOffset = 10;
			CtrlOffset = 0.1f;

			Parent = parent;

			if ( reg )
			{
				Parent.MouseDown += OnMouseDown;
				Parent.MouseUp += OnMouseUp;
				Parent.MouseMove += OnMouseMove;
			}

			FixPosition = true;
			FloatOffset = true;
			HideCursor = true;
		}

		/// <summary>
        /// ドラッグ開始位置からの差
        /// </summary>
		Point GetGap( Point st, Point cur )
		{
			Point p = new Point( cur.X - st.X, cur.Y - st.Y );

			if ( FixPosition )
			{
				m_gapSum.X += p.X;
				m_gapSum.Y += p.Y;

				return m_gapSum;
			}
			else
				return p;
		}

		Point GetOnceGap( Point st, Point cur )
		{
			return new Point( cur.X - st.X, cur.Y - st.Y );
		}
		
		
		/// <summary>
        /// 倍率を適用したドラッグ開始位置からの差
		/// ボタンが押されている間はシフトを押しても押していなくても取得される
        /// </summary>
		PointF GetOffsetGap( Point st, Point cur, out bool shift, out bool ctrl )
		{
            PointF p = GetOffsetGapOnce(st, cur, out shift, out ctrl);

			if ( FixPosition )
			{
                m_gapSumF.X += p.X;
                m_gapSumF.Y += p.Y;

				return m_gapSumF;
			}
			else
				return p;
		}
        /// <summary>
        /// 倍率を適用したドラッグ開始位置からの差
        /// </summary>
        PointF GetOffsetGapOnce(Point st, Point cur, out bool shift, out bool ctrl)
        {
            Point p0 = new Point(cur.X - st.X, cur.Y - st.Y);

            PointF p = new PointF(p0.X, p0.Y);
            shift = false;
            ctrl = false;

            if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
            {
                p.X *= ShiftOffset;
                p.Y *= ShiftOffset;
                shift = true;
            }
            else if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
            {
                p.X *= CtrlOffset;
                p.Y *= CtrlOffset;
                ctrl = true;
            }

            return p;
        }

		Point GetCurrentLocation()
		{
			if ( CalcCursorLocation == null )
				return Parent.PointToClient( Cursor.Position );
			else
				return CalcCursorLocation( Cursor.Position );
		}

		public void OnMouseDown( object sender, MouseEventArgs e )
		{
			try
			{
				if ( e.Button == MouseButtons.Left )
				{
					m_dragFlag = true;

					m_dragStartPos = FixPosition ? GetCurrentLocation() : e.Location;
					m_prePos = m_dragStartPos;
					m_posResetFlag = false;

					if ( HideCursor )
					{
						while ( m_hideCount >= 0 )
						{
							Cursor.Hide();
							m_hideCount--;
						}
					}

					if ( FixPosition )
					{
						m_gapSum = Point.Empty;
						m_gapSumF = Point.Empty;
					}

					if (Event_Down != null)
					{
						if ( FloatOffset )
							Event_Down( this, new DragEventArgsF( m_dragStartPos, Point.Empty, Point.Empty, e, new PointF(0, 0), new PointF( 0, 0 ), false, false ) );
						else
							Event_Down( this, new DragEventArgs( m_dragStartPos, Point.Empty, Point.Empty, e ) );
					}
				}
			}
			#if DEBUG
			catch ( Exception )
			#else
			catch ( Exception ex )
			#endif
			{
				#if DEBUG
				throw;
				#endif
			}
		}
		
		public void OnMouseUp( object sender, MouseEventArgs e )
		{
			try
			{
				if ( m_dragFlag )
				{
					m_dragFlag = false;
					m_posResetFlag = false;

					if ( Event_Up != null )
					{
						Point cur = FixPosition ? GetCurrentLocation() : e.Location;
						Point gap = GetGap( m_dragStartPos, cur );
						Point gapOnce = GetOnceGap( m_prePos, cur );

						if ( FloatOffset )
						{
							bool shift, ctrl;

							PointF gapF = GetOffsetGap( m_dragStartPos, cur, out shift, out ctrl );
							PointF gapOnceF = GetOffsetGapOnce( m_dragStartPos, cur, out shift, out ctrl );

							Event_Up( this, new DragEventArgsF( m_dragStartPos, gap, gapOnce, e, gapF, gapOnceF, shift, ctrl ) );
						}
						else
							Event_Up( this, new DragEventArgs( m_dragStartPos, gap, gapOnce, e ) );
					}

					while ( m_hideCount < 0 )
					{
						Cursor.Show();
						m_hideCount++;
					}

					if ( HideCursor )
					{
						if ( CalcCursorPosition == null )
							Cursor.Position = Parent.PointToScreen( m_dragStartPos );
						else
							Cursor.Position = CalcCursorPosition( m_dragStartPos );
					}
				}
			}
			#if DEBUG
			catch ( Exception )
			#else
			catch ( Exception ex )
			#endif
			{
				#if DEBUG
				throw;
				#endif
			}
		}
		
		public void OnMouseMove( object sender, MouseEventArgs e )
		{
			try
			{
				if (m_dragFlag && Event_Drag != null )
				{
					if ( m_posResetFlag )
						return;

					Point pos = e.Location;
					if ( FixPosition )
					{
						pos = GetCurrentLocation();

						if ( m_prePos == pos )
							return;
					}

					Point gap = GetGap( m_dragStartPos, pos );
					Point gapOnce = GetOnceGap( m_prePos, pos );

					if ( FloatOffset )
					{
						bool shift, ctrl;

						PointF gapF = GetOffsetGap( m_dragStartPos, pos, out shift, out ctrl );
						PointF gapOnceF = GetOffsetGapOnce( m_dragStartPos, pos, out shift, out ctrl );

						Event_Drag( this, new DragEventArgsF( m_dragStartPos, gap, gapOnce, e, gapF, gapOnceF, shift, ctrl ) );
					}
					else
						Event_Drag( this, new DragEventArgs( m_dragStartPos, gap, gapOnce, e ) );

					m_prePos = pos;

					if ( FixPosition )
					{
						m_posResetFlag = true;

						if ( CalcCursorPosition == null )
							Cursor.Position = Parent.PointToScreen( m_dragStartPos );
						else
							Cursor.Position = CalcCursorPosition( m_dragStartPos );

						Application.DoEvents();
						m_prePos = m_dragStartPos;
						m_posResetFlag = false;
					}
				}
			}
			#if DEBUG
			catch ( Exception )
			#else
			catch ( Exception ex )
			#endif
			{
				#if DEBUG
				throw;
				#endif
			}
		}

		/// <summary>
		/// マウスボタンイベントの引数
		/// </summary>
		public class DragEventArgs : EventArgs
		{
			/// <summary>
			/// ドラッグの開始座標
			/// </summary>
			public Point Start { get; private set; }
			/// <summary>
			/// 開始座標からの距離
			/// </summary>
			public Point Gap { get; private set; }
			/// <summary>
			/// 前回座標からの距離
			/// </summary>
			public Point GapOnce { get; private set; }
			public MouseEventArgs EventArgs { get; protected set; }
			
			public DragEventArgs() { }
			public DragEventArgs( Point st, Point gap, Point gapOnce, MouseEventArgs e )
			{
				Start = st;
				Gap = gap;
				GapOnce = gapOnce;
				EventArgs = e;
			}
		}
		
		
		/// <summary>
		/// マウスボタンイベントの引数
		/// </summary>
		public class DragEventArgsF : DragEventArgs
		{
			/// <summary>
			/// 倍率を適用した開始座標からの距離
			/// </summary>
			public PointF GapF { get; private set; }
			/// <summary>
			/// 開始座標からの距離
			/// </summary>
			public PointF GapOnceF { get; private set; }
			public bool Shift { get; private set; }
			public bool Ctrl { get; private set; }

			public DragEventArgsF() : base() { }
			public DragEventArgsF( Point st, Point gap, Point unitGap, MouseEventArgs e, PointF gapF, PointF gapOnceF, bool shift, bool ctrl )
				: base( st, gap, unitGap, e )
			{
				GapF = gapF;
				GapOnceF = gapOnceF;
				Shift = shift;
				Ctrl = ctrl;
			}
		}
	}
}
