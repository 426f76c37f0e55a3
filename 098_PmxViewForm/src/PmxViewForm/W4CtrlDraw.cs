/*
 * Draws a two-dimensional position picker into a bitmap that is shown by a PictureBox. The
 * position is held as fractions of the control's width and height. When events are enabled, a
 * DragEventManager feeds mouse down and drag events into Event_Drag. Event_Drag converts the pixel
 * location to fractions, clamps them to 0–1, redraws the cursor and raises Event_MouseMove.
 * Dispose releases the cursor brush and the bitmap.
 */
using PmxEditor;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PmxViewForm
{
    /// <summary>
    /// 2次元位置コントロールの描画クラスです
    /// </summary>
    internal class W4CtrlDraw : IDisposable
    {
        /// <summary>
        /// Carries the clamped fractions computed in Event_Drag, not pixel positions.
        /// </summary>
        public class MouseMoveEventArgs : EventArgs
        {
            public double PosX { get; private set; }
            public double PosY { get; private set; }
            public MouseMoveEventArgs(double x, double y)
            {
                PosX = x;
                PosY = y;
            }
        }

        /// <summary>
        /// カーソル位置
        /// </summary>
        public double PosX { get; set; }
        /// <summary>
        /// PosX and PosY are fractions. ToCtrlPos turns them into pixels for drawing.
        /// </summary>
        public double PosY { get; set; }

        /// <summary>
        /// 描画対象
        /// </summary>
        public PictureBox PictCtrl { get; private set; }

        /// <summary>
        /// 描画先のImageです
        /// </summary>
        public Bitmap Imag { get; private set; }

        /// <summary>
        /// Image、及びPictCtrlのサイズです
        /// </summary>
        public Size ImagSize { get; private set; }

        /// <summary>
        /// バックカラーです
        /// </summary>
        public Color BackColor { get; set; }

        /// <summary>
        /// カーソルが表示されているかです
        /// </summary>
        public bool IsCursorVisible { get; private set; }
        #region Cursor

        private Color m_curCol;
        /// <summary>
        /// カーソルカラー
        /// </summary>
        public Color CursorColor {
            get { return m_curCol; }
            // Each assignment replaces the brush that Draw fills with, so a new colour shows on
            // the next Draw.
            set {
                m_curCol = value;

                if (m_curBrush != null)
                {
                    m_curBrush.Dispose();
                    m_curBrush = null;
                }
                m_curBrush = new SolidBrush(m_curCol);
            }
        }
        /// <summary>
        /// カーソル半径
        /// </summary>
        public Size CursorSize { get; set; }

        private Brush m_curBrush;

        #endregion

        /// <summary>
        /// MouseDrag時にマウスイベント処理をするかどうかです
        /// </summary>
        public bool EnableMouseUpdate { get; set; }

        /// <summary>
        /// DragEventManagerで利用しているものです
        /// </summary>
        DragEventManager m_drag;

        /// <summary>
        /// MouseDrag時に処理されるイベントです
        /// </summary>
        public event EventHandler<MouseMoveEventArgs> Event_MouseMove;

        /// <summary>
        /// 2次元位置コントロールを初期化します
        /// </summary>
        public W4CtrlDraw(PictureBox ctrl, bool setEv = true)
        {
            BackColor = Color.FromArgb(192, 192, 255);
            // Set through the property so that m_curBrush exists before any Draw call.
            CursorColor = Color.Yellow;
            CursorSize = new Size(3, 3);
            IsCursorVisible = false;

            PictCtrl = ctrl;
            // The bitmap and ImagSize are fixed at construction. Resizing the PictureBox later
            // does not change the pixel-to-fraction mapping.
            Imag = new Bitmap(ctrl.Width, ctrl.Height);
            ImagSize = ctrl.Size;
            PictCtrl.Image = Imag;

            PosX = 0.0;
            PosY = 0.0;

            EnableMouseUpdate = false;
            // With setEv false, no drag manager is created and the caller positions the cursor
            // through Draw(x, y).
            if (setEv)
            {
                //DragEventをセットする
                m_drag = new DragEventManager(PictCtrl);
                m_drag.FixPosition = false;
                m_drag.HideCursor = false;

                // down/dragどっちも同じイベント
                m_drag.Event_Down += Event_Drag;
                m_drag.Event_Drag += Event_Drag;

                EnableMouseUpdate = true;
            }
        }

        /// <summary>
        /// ポジションをコントロール上の比率に変換する
        /// </summary>
        public void CtrlPosTo(Point pos, out double x, out double y)
        {
            // For example, pixel 50 on a 200-wide image gives 0.25.
            x = (double)pos.X / ImagSize.Width;
            y = (double)pos.Y / ImagSize.Height;
        }
        public Point ToCtrlPos()
        {
            // Truncates toward zero. 0.25 × 200 gives 50, and 0.999 × 200 gives 199.
            return new Point((int)(PosX * ImagSize.Width), (int)(PosY * ImagSize.Height));
        }


        /// <summary>
        /// 現在の位置でカーソルを書く
        /// </summary>
        public void Draw()
        {
            using (var g = Graphics.FromImage(Imag))
            {
                g.Clear(BackColor);

                var pos = ToCtrlPos();
                // For a cursor at pixel 50 with CursorSize 3, the square starts at 46 and is 6
                // wide.
                pos.X = pos.X - CursorSize.Width- 1;
                pos.Y = pos.Y - CursorSize.Height - 1;
                int wd = CursorSize.Width * 2;
                int hi = CursorSize.Height * 2;
                g.FillRectangle(m_curBrush, pos.X, pos.Y, wd, hi);
                g.DrawRectangle(Pens.Gray, pos.X , pos.Y, wd, hi);

                IsCursorVisible = true;
            }

            // Without Invalidate the PictureBox would keep showing its last painted bitmap.
            PictCtrl.Invalidate();
        }

        /// <summary>
        /// 位置を指定して書く
        /// </summary>
        public void Draw(double x, double y)
        {
            PosX = x;
            PosY = y;
            Draw();
        }

        /// <summary>
        /// カーソルを書かない
        /// </summary>
        public void DrawNonCursor()
        {
            using (var g = Graphics.FromImage(Imag))
            {
                // Only the image is cleared. PosX and PosY keep their values for the next Draw().
                g.Clear(BackColor);
                IsCursorVisible = false;
            }

            PictCtrl.Invalidate();
        }

        // PictureBoxに対して行う処理

        /// <summary>
        /// ドラッグ時のイベント
        /// </summary>
        void Event_Drag(object sender, DragEventManager.DragEventArgs e)
        {
            try
            {
                if (!EnableMouseUpdate) return;

                double x, y;
                CtrlPosTo(e.EventArgs.Location, out x, out y);
                // Clamping keeps drags past the edges in range. For example, x = -10 on width 200
                // gives -0.05, which becomes 0.
                x = x < 0 ? 0 : x;
                x = x > 1 ? 1 : x;
                y = y < 0 ? 0 : y;
                y = y > 1 ? 1 : y;


                Draw(x, y);

                if (Event_MouseMove != null)
                {
                    // Exceptions thrown by handlers are swallowed by the catch below, as are
                    // conversion errors.
                    Event_MouseMove(this, new MouseMoveEventArgs(x, y));
                }
            }
            catch (Exception) { }
        }



        /// <summary>
        /// Fields are nulled after disposal, so a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (m_curBrush != null)
            {
                m_curBrush.Dispose();
                m_curBrush = null;
            }
            if (Imag != null)
            {
                Imag.Dispose();
                Imag = null;
            }
        }
    }
}
