/*
 * Draws an antialiased outline on screen with a Direct3D Line. The outline is either a closed
 * rectangle or, in LineMode, a single segment from P0 to P1. Setting FrameRectangle refreshes a
 * five-point path of corners, while the segment and the color are read only when the render
 * callback fires. The Line object is released on the manager's reset-unload event and recreated
 * with antialiasing on reset-load. The path array is plain memory and survives the reset.
 */
using System;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using SDXLib;
using PmxLib;

namespace PmxViewForm
{
    class DrawFrame : DrawOption, IDisposable
    {
        // 枠
        Rectangle m_rect;
        Line m_line;            // ライン
        /// <summary>
        /// Corners in the order top-left, top-right, bottom-right, bottom-left, then top-left again
        /// so the path closes.
        /// </summary>
        Vector2[] m_linePos;    // クアッドで指定してあるラインの配列
        Color m_lineColor = DefaultLineColor;
        static Color DefaultLineColor = Color.FromArgb(127, 127, 127);

        /// <summary>
        /// 矩形を取得/設定する
        /// </summary>
        public Rectangle FrameRectangle
        {
            get { return m_rect; }
            set
            {
                m_rect = value;
                CreateFrameLine();
            }
        }

        /// <summary>
        /// ラインの色を取得/設定する
        /// </summary>
        public Color LineColor
        {
            get { return m_lineColor; }
            set
            {
                // No rebuild is needed, because the color is passed to the Line on each draw.
                m_lineColor = value;
            }
        }

        /// <summary>
        /// マルチ描画時に描画するターゲット
        /// </summary>
        public int DrawTargetInMulti { get; set; }

        /// <summary>
        /// 点から線で描画するモード
        /// trueのとき線
        /// </summary>
        public bool LineMode { get; set; }

        /// <summary>
        /// Segment endpoints, used only when LineMode is true.
        /// </summary>
        public Point P0 { get; set; }
        public Point P1 { get; set; }

        public DrawFrame(D3DManager manager) : base(manager)
        {
            m_line = new Line(manager.Direct3DDevice);
            m_line.Antialias = true;
            LineMode = false;
            // The five points are allocated once here; CreateFrameLine only overwrites them.
            m_linePos = new Vector2[5];
            manager.ResetUnload += new EventHandler(Event_ResetUnload);
            manager.ResetLoad +=new EventHandler(Event_ResetLoad);
        }

        private void Event_ResetUnload(object sender, EventArgs e)
        {
            if (m_line != null)
            {
                m_line.Dispose();
                m_line = null;
            }
        }

        private void Event_ResetLoad(object sender, EventArgs e)
        {
            // Antialiasing has to be set again on the new object.
            m_line = new Line(Manager.Direct3DDevice);
            m_line.Antialias = true;
        }

        private void CreateFrameLine()
        {
            // ラインの座標を更新する
            m_linePos[0].X = m_rect.Left;
            m_linePos[0].Y = m_rect.Top;
            // Right and Bottom are X + Width and Y + Height, so a rectangle (10, 20, 30, 40)
            // yields corners at x 10 and 40 and at y 20 and 60.
            m_linePos[1].X = m_rect.Right;
            m_linePos[1].Y = m_rect.Top;
            m_linePos[2].X = m_rect.Right;
            m_linePos[2].Y = m_rect.Bottom;
            m_linePos[3].X = m_rect.Left;
            m_linePos[3].Y = m_rect.Bottom;
            m_linePos[4].X = m_rect.Left;
            m_linePos[4].Y = m_rect.Top;
        }

        public void ClearFrame()
        {
            // A zero rectangle and coinciding endpoints make Draw skip both modes.
            FrameRectangle = new Rectangle(0, 0, 0, 0);
            P0 = new Point(0, 0);
            P1 = new Point(0, 0);
        }

        /// <summary>
        /// D3Dマネじゃーの描画完了イベント
        /// </summary>
        /// <param name="sender">イベント発生源</param>
        /// <param name="e">登録形式</param>
        protected override void Draw(object sender, D3DManager.RenderEventArgs e)
        {
            if (!Enable) return;
            
            if (m_line == null || m_linePos == null) return;

            // Uses the same 1-based target numbering as the arc frame, so a value of 0 never draws
            // during multi-rendering.
            if (Manager.IsMultiRender && DrawTargetInMulti != Manager.MultiRenderTarget + 1) return;

            try
            {
                // Degenerate shapes are skipped. In rectangle mode this happens only when width
                // and height are both 1 or less, so a 1x5 rectangle is still drawn as a line.
                if (LineMode)
                {
                    // 点が1個の場合は描画不要
                    int x = P0.X - P1.X;
                    int y = P0.Y - P1.Y;
                    // For integer points the squared distance is below 1 only when P0 and P1 are
                    // equal.
                    if (x * x + y * y < 1) return;
                }
                else
                {
                    // 矩形枠につぶしている場合は描画不要
                    if (m_rect.Width <= 1 && m_rect.Height <= 1) return;
                }

                m_line.Begin();
                if (LineMode)
                {
                    // A new two-point array is built each frame from the current endpoints.
                    Vector2[] lary = new SlimDX.Vector2[]
                    {
                        new Vector2(P0.X, P0.Y),
                        new Vector2(P1.X, P1.Y)
                    };
                    if (lary != null) m_line.Draw(lary, m_lineColor);
                }
                else
                {
                    // Draws the four edges as one connected strip through the five stored points.
                    m_line.Draw(m_linePos, m_lineColor);
                }
                m_line.End();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Releases the Line; nulling it makes Draw return early afterwards.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (m_line != null)
                {
                    m_line.Dispose();
                    m_line = null;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
