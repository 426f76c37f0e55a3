using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PmxEditor
{
	/// <summary>
	/// コントロールの位置を連動させる
	/// </summary>
	class FollowCtrl
	{
		#region static
		/// <summary>
		/// 画面内に収めるように調整
		/// </summary>
		static Point AdjustWindowPos( Control ctrl, Point p )
		{
			Screen scr = Screen.FromControl( ctrl );
			int xMax = scr.Bounds.Width - ctrl.Width / 2;
			int yMax = scr.Bounds.Height - ctrl.Height / 2;

			Point np = p;
			np.X = Math.Max( 0, Math.Min( xMax, p.X ) );
			np.Y = Math.Max( 0, Math.Min( yMax, p.Y ) );

			return np;
		}
		#endregion


		/// <summary>
		/// 自社
		/// </summary>
		public Control Ctrl { get; private set; }
		
		/// <summary>
		/// 親
		/// </summary>
		public FollowCtrl Parent { get; private set; }

		/// <summary>
		/// 子の辞書
		/// </summary>
		Dictionary<FollowCtrl, int> m_childTable;

		/// <summary>
		/// 有効
		/// </summary>
		public bool Enable
		{
			get { return m_enable; }
			set
			{
				m_enable = value;
                
                foreach ( FollowCtrl c in m_childTable.Keys )
                    c.Enable = m_enable;
			}
		}
		bool m_enable = true;

		/// <summary>
		/// キャンセルキーの種類
		/// </summary>
		public enum CancelModeType
		{
			/// <summary>
			/// なし
			/// </summary>
			None,
			/// <summary>
			/// Shiftキーのとき連動キャンセル
			/// </summary>
			Shift,
			/// <summary>
			/// Shiftキーではないとき連動キャンセル
			/// </summary>
			ShiftRev,
		}
		
		/// <summary>
		/// キャンセルキー
		/// </summary>
		public CancelModeType CancelMode { get; set; }

		/// <summary>
		/// 画面内に収める
		/// </summary>
		public bool InnerAdjust
		{
			get { return m_innerAdjust; }
			set
			{
				m_innerAdjust = value;

				foreach ( FollowCtrl c in m_childTable.Keys )
					c.InnerAdjust = m_innerAdjust;
			}
		}
		bool m_innerAdjust = true;

		/// <summary>
		/// 現在位置にカーソル位置を使う
		/// LocationToCursor， shift
		/// </summary>
		public bool LocationToCursor { get; set; }
		

		Size m_offset;

		Point m_preLocation;


		public FollowCtrl( Control ctrl, FollowCtrl parent = null )
		{
			Ctrl = ctrl;
			Parent = null;
			m_childTable = new Dictionary<FollowCtrl, int>();
			m_offset = new Size();
			m_preLocation = Ctrl.Location;
			CancelMode = CancelModeType.Shift;
			LocationToCursor = true;

			Ctrl.VisibleChanged += Event_VisibleChanged;

			if ( parent != null )
				SetParent( parent );
		}

		/// <summary>
		/// コントロールから子を作る
		/// </summary>
		public FollowCtrl CreateChild( Control ctrl )
		{
			return new FollowCtrl( ctrl, this );
		}


		/// <summary>
		/// 自社の表示状態が変わったら子の表示状態を変える
		/// </summary>
		void Event_VisibleChanged( object sender, EventArgs e )
		{
			try
			{
				if ( !Enable )
					return;

				if ( Ctrl.Visible )
				{
					if ( LocationToCursor && ( Control.ModifierKeys & Keys.Shift ) == Keys.Shift )
					{
						Ctrl.Location = Cursor.Position;
						m_offset = new Size();
					}

					if ( m_offset.Width != 0 || m_offset.Height != 0 )
					{
						Point np = Ctrl.Location + m_offset;

						if ( InnerAdjust )
							np = AdjustWindowPos( Ctrl, np );

						Ctrl.Location = np;
						m_offset.Width = 0;
						m_offset.Height = 0;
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
		/// VisibleChangedの登録解除
		/// </summary>
		public void ClearVisibleChangedEvent()
		{
			if ( Ctrl != null )
				Ctrl.VisibleChanged -= Event_VisibleChanged;
		}
		
		
		/// <summary>
		/// 移動
		/// </summary>
		public void Move( int x, int y )
		{
			foreach ( FollowCtrl child in m_childTable.Keys )
				if ( child.Ctrl.Visible )
				{
					Point np = new Point( child.Ctrl.Location.X + x, child.Ctrl.Location.Y + y );

					if ( InnerAdjust )
						np = AdjustWindowPos( child.Ctrl, np );

					child.Ctrl.Location = np;
				}
				else
				{
					child.m_offset.Width += x;
					child.m_offset.Height += y;
				}
		}


		/// <summary>
		/// 自コントロールの位置が変更されたらリンクしている子を移動させる
		/// </summary>
		void Event_LocationChanged( object sender, EventArgs e )
		{
			try
			{
				int x = Ctrl.Location.X - m_preLocation.X;
				int y = Ctrl.Location.Y - m_preLocation.Y;

				m_preLocation = Ctrl.Location;

				if ( !Enable )
					return;

				switch ( CancelMode )
				{
					case CancelModeType.Shift:
                        if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
							return;
						break;
					case CancelModeType.ShiftRev:
                        if ((Control.ModifierKeys & Keys.Shift) != Keys.Shift)
							return;
						break;
				}

				Move( x, y );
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
		/// LocationChangedの登録
		/// </summary>
		public void SetLocationChangedEvant()
		{
			if ( Ctrl != null )
				Ctrl.LocationChanged += Event_LocationChanged;
		}
		/// <summary>
		/// LocationChangedの登録解除
		/// </summary>
		public void ClearLocationChangedEvant()
		{
			if ( Ctrl != null )
				Ctrl.LocationChanged -= Event_LocationChanged;
		}

		
		/// <summary>
		/// 親を設定する
		/// </summary>
		public void SetParent( FollowCtrl parent )
		{
			if ( Parent != null )
				Parent.RemoveChild( this );

			Parent = parent;

			if ( Parent != null )
				Parent.AddChild( this );
		}

		/// <summary>
		/// 親設定を解除する
		/// </summary>
		public void ClearParent()
		{
			SetParent( null );
		}

		
		/// <summary>
		/// 自社に登録
		/// </summary>
		void AddChild( FollowCtrl c )
		{
			if ( !m_childTable.ContainsKey( c ) )
				m_childTable.Add( c, 0 );
		}

		/// <summary>
		/// 自社から登録解除
		/// </summary>
		void RemoveChild( FollowCtrl c )
		{
			if ( m_childTable.ContainsKey( c ) )
				m_childTable.Remove( c );
		}
	}
}
