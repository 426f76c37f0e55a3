/*
 * Draws a circle outline with a small cross at its center as a screen-space sprite. The circle is
 * drawn into a GDI+ bitmap, and that bitmap becomes a Direct3D texture whenever the radius or line
 * color changes. The D3D manager's render callback then draws the texture so that its center falls
 * on Position. On the manager's reset-unload event the texture and sprite are released. On
 * reset-load only the sprite is recreated, and the texture is rebuilt on the next draw.
 */
using System;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using SDXLib;
using PmxLib;

namespace PmxViewForm
{
    class DrawArcFrame : DrawOption, IDisposable
    {
        // 枠
        Point m_pos;            // 左上座標
        int m_size;             // 半径
        Texture m_tex;
        Sprite m_sprite;        // スプライト
        /// <summary>
        /// Source rectangle covering the whole bitmap, whose width and height are both twice the
        /// radius.
        /// </summary>
        Rectangle m_bmpRect;    // 丸枠の描画範囲
        Color m_lineColor = DefaultLineColor;
        static Color DefaultLineColor = Color.FromArgb(127, 127, 127);

        /// <summary>
        /// 中心座標を取得/設定する
        /// </summary>
        public Point Position
        {
            get { return m_pos; }
            // Moving the center needs no new texture, because the offset is applied at draw time.
            set { m_pos = value; }
        }

        /// <summary>
        /// 半径を取得/設定する
        /// </summary>
        public int Size
        {
            get { return m_size; }
            set
            {
                // The bitmap size depends on the radius, so the texture is rebuilt at once; a
                // radius of zero or less keeps the previous texture.
                m_size = value;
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
                // The color is drawn into the bitmap pixels, so the texture must be regenerated.
                m_lineColor = value;
                CreateFrameLine();
            }
        }

        /// <summary>
        /// マルチ描画時に描画するターゲット
        /// </summary>
        public int DrawTargetInMulti { get; set; }

        public DrawArcFrame(D3DManager manager) : base(manager)
        {
            // スプライトを生成
            m_sprite = new Sprite(Manager.Direct3DDevice);
            // These handlers drop the GPU objects before the device resets and recreate the sprite
            // afterwards.
            manager.ResetUnload += new EventHandler(Event_ResetUnload);
            manager.ResetLoad += new EventHandler(Event_ResetLoad);
        }

        private void Event_ResetUnload(object sender, EventArgs e)
        {
            if (m_tex != null)
            {
                m_tex.Dispose();
                m_tex = null;
            }
            if (m_sprite != null)
            {
                m_sprite.Dispose();
                m_sprite = null;
            }
        }

        private void Event_ResetLoad(object sender, EventArgs e)
        {
            // Only the sprite is rebuilt here; m_tex stays null until Draw calls CreateFrameLine.
            m_sprite = new Sprite(Manager.Direct3DDevice);
        }

        private void CreateFrameLine()
        {
            // Example: radius 10 gives a 20x20 bitmap. The circle is drawn in the box 0..19, so
            // its one-pixel edge stays inside the bitmap, and the cross arms run from 8 to 12
            // through the point (10, 10).
            int width = m_size * 2;
            // A zero or negative radius produces no bitmap and keeps whatever texture already
            // exists.
            if (width <= 0) return;

            //テクスチャ作成
            Size s = new Size(width, width);
            Bitmap img = new Bitmap(s.Width, s.Height);

            using (Graphics tg = Graphics.FromImage(img))
            {
                Rectangle r = new Rectangle(0, 0, s.Width - 1, s.Height - 1);
                Pen pen = new Pen(m_lineColor, 1);
                tg.DrawArc(pen, r, 0, 360);

                // Half-length of each arm of the center cross, in pixels.
                int gap = 2;
                int from = m_size - gap;
                int to = m_size + gap;

                tg.DrawLine(pen, new Point(from, m_size), new Point(to, m_size));
                tg.DrawLine(pen, new Point(m_size, from), new Point(m_size, to));
            }

            // The old texture is released before its replacement is assigned.
            if (m_tex != null)
            {
                m_tex.Dispose();
                m_tex = null;
            }
            m_tex = TextureManager.CreateFromBitmap(Manager.Direct3DDevice, img);
            m_bmpRect = new Rectangle(0, 0, s.Width, s.Height);
        }

        /// <summary>
        /// D3Dマネじゃーの描画完了イベント
        /// </summary>
        /// <param name="sender">イベント発生源</param>
        /// <param name="e">登録形式</param>
        protected override void Draw(object sender, D3DManager.RenderEventArgs e)
        {
            if (!Enable) return;

            // The zero-based target plus one is compared, so DrawTargetInMulti counts from 1 and a
            // value of 0 never matches while multi-rendering.
            if (Manager.IsMultiRender && DrawTargetInMulti != Manager.MultiRenderTarget + 1) return;

            // Rebuilds the texture after a device reset has cleared it.
            if (m_tex == null)
            {
                CreateFrameLine();
            }

            // Errors are swallowed, so a failed draw skips this frame instead of propagating out
            // of the render event.
            try
            {
                // スプライトを描画
                m_sprite.Begin(0);

                // 位置補正
                Point p = m_pos;
                // Shift by the radius so that Position is the circle's center.
                p.X -= m_size;
                p.Y -= m_size;

                // White leaves the texture's pixels untinted.
                m_sprite.Draw(
                    m_tex,
                    m_bmpRect,
                    new Vector3(0, 0, 0),
                    new Vector3(p.X, p.Y, 0),
                    Color.White);

                m_sprite.End();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Releases the texture and the sprite; nulling them makes a repeated call do nothing.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (m_tex != null)
                {
                    m_tex.Dispose();
                    m_tex = null;
                }
                if (m_sprite != null)
                {
                    m_sprite.Dispose();
                    m_sprite = null;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
