/*
 * Wraps a Direct3D 9 font that draws strings at a default position and colour, and rebuilds the
 * font whenever its name or size changes. The string-based CreateFont overload builds a
 * System.Drawing.Font and hands it to the overload that takes one. That overload disposes the
 * previous font and records the device, rounded point size and family name. The DrawText overloads
 * fall back to X, Y and Color, and draw nothing when disabled or when there is no device or font.
 * Sprite is never created here, but Dispose releases it along with the font.
 */
using System;
using SlimDX;
using SlimDX.Direct3D9;

namespace SDXLib
{
	// 文字描画クラスの設定拡張
	internal class Text : IDisposable
	{
		// フィールド
		private Device m_d3d = null;
		public Font Font = null;
		public Sprite Sprite = null;

		public int X = 0;
		public int Y = 0;
		private string m_fontName;
		private int m_size;

		/// <summary>
		/// Each setter rebuilds the font on the stored device; setting FontName keeps the current
		/// size, and setting Size keeps the current name.
		/// </summary>
		public string FontName { get { return m_fontName; } set { CreateFont(m_d3d, value, m_size); } }
		public int Size { get { return m_size; } set { CreateFont(m_d3d, m_fontName, value); } }
		public string DefaultFont { get { return "ＭＳ ゴシック"; } }
		public int DefaultSize { get { return 12; } }

		public System.Drawing.Color Color = System.Drawing.Color.Black;
		public bool Enable = true;

		// コンストラクタ
		public Text(Device d3d)
		{
			CreateFont(d3d, DefaultFont, DefaultSize);
		}
		public Text(Device d3d, string fontName, int fontSize)
		{
			CreateFont(d3d, fontName, fontSize);
		}
		public Text(Device d3d, System.Drawing.Font f)
		{
			CreateFont(d3d, f);
		}

		// フォント変更
		public void CreateFont(Device d3d, System.Drawing.Font f)
		{
			if (Font != null) {
				Font.Dispose();
				Font = null;
			}
			Font = new Font(d3d, f);
			m_d3d = d3d;
			// Math.Round rounds halves to even, so 10.5 points is stored as 10 and 11.5 as 12.
			m_size = (int) Math.Round(f.SizeInPoints);
			m_fontName = f.FontFamily.Name;
		}
		public void CreateFont(Device d3d, string fontName, int fontSize)
		{
			System.Drawing.Font newFont = new System.Drawing.Font(fontName, fontSize);
			CreateFont(d3d, newFont);
		}

		// 標準メソッド
		// ------------
		public void DrawText(string text)
		{
			DrawText(text, X, Y, Color);
		}
		public void DrawText(string text, int x, int y)
		{
			DrawText(text, x, y, Color);
		}
		public void DrawText(string text, int x, int y, System.Drawing.Color color)
		{
			if (!Enable || m_d3d == null || Font == null)
				return;
			Font.DrawString(Sprite, text, x, y, (Color4) color);
		}
		public void DrawText(string text, System.Drawing.Rectangle rect, DrawTextFormat format, System.Drawing.Color color)
		{
			if (!Enable || m_d3d == null || Font == null)
				return;
			Font.DrawString(Sprite, text, rect, format, (Color4) color);
		}
		/// <summary>
		/// Disposal errors are discarded, and nulling the fields lets a second call do nothing.
		/// </summary>
		public void Dispose()
		{
			try {
				if (Font != null) {
					Font.Dispose();
					Font = null;
				}
				if (Sprite != null) {
					Sprite.Dispose();
					Sprite = null;
				}
			} catch (Exception) {
			}
		}
	}
}
