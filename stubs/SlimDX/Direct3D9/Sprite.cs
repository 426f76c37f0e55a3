// Stand-in for the outside library SlimDX (Direct3D: plain stand-in, nothing is rendered).
// Sprites, fonts and lines hold what they are given; drawing with them does nothing.
using System;
using System.Drawing;

namespace SlimDX.Direct3D9
{
    public class Sprite : IDisposable
    {
        private readonly Device m_device;

        public Sprite(Device device)
        {
            m_device = device;
        }

        public void Begin(SpriteFlags flags) { }
        public void Draw(Texture texture, Rectangle sourceRectangle, Vector3 center, Vector3 position, Color4 color) { }
        public void End() { }

        public void Dispose() { }
    }

    public class Font : IDisposable
    {
        private readonly Device m_device;
        private readonly System.Drawing.Font m_font;

        public Font(Device device, System.Drawing.Font font)
        {
            m_device = device;
            m_font = font;
        }

        public void DrawString(Sprite sprite, string text, int x, int y, Color4 color) { }
        public void DrawString(Sprite sprite, string text, Rectangle rect, DrawTextFormat format, Color4 color) { }

        public void Dispose() { }
    }

    public class Line : IDisposable
    {
        private readonly Device m_device;

        public Line(Device device)
        {
            m_device = device;
        }
        public bool Antialias { get; set; }
        /// <summary>
        /// Starts at 0 here; a Direct3D line starts with a width of 1.
        /// </summary>
        public float Width { get; set; }

        public void Begin() { }
        public void Draw(Vector2[] vertices, Color4 color) { }
        public void End() { }

        public void Dispose() { }
    }
}
