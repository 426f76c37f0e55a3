/*
 * Owner-draw helpers for list items. Each one paints the item background, then one or two filled
 * colour swatches at the left, then the text to the right of them, and disposes the brushes it
 * made.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CommonLib.Control
{
    static class ListDrawItem
    {
        public static void ColBox(string txt, DrawItemEventArgs e, Color col)
        {
            ColBox(txt, e, col, false, 0, 1, 0);
        }
        public static void ColBox(string txt, DrawItemEventArgs e, Color col, bool edge, int offsetL, int offsetR, int offsetU)
        {
            e.DrawBackground();

            Brush bs = new SolidBrush(e.ForeColor);

            // Swatch side length is the item height less offsetR. For a 16 px item the default
            // offsets give a 15 px square, and the text starts at x+16.
            int y = e.Bounds.Height - offsetR;

            Brush bg = new SolidBrush(col);
            e.Graphics.FillRectangle(bg, e.Bounds.X + offsetL, e.Bounds.Y + offsetU, y, e.Bounds.Height - offsetR);
            if (edge)
            {
                e.Graphics.DrawRectangle(Pens.Gray, e.Bounds.X + offsetL, e.Bounds.Y + offsetU, y, e.Bounds.Height - offsetR);
            }

            Rectangle rect = e.Bounds;
            rect.X += offsetL+y+offsetR;
            rect.Y += offsetU;
            e.Graphics.DrawString(txt, e.Font, bs, rect);

            bs.Dispose();
            bg.Dispose();
        }
        public static void ColBox(string txt, DrawItemEventArgs e, Color col1, Color col2)
        {
            e.DrawBackground();

            Brush bs = new SolidBrush(e.ForeColor);

            // Each swatch is two thirds of the height less one. A 16 px item gets 10 px wide
            // swatches at x and x+11, and the text starts at x+22.
            int y = (e.Bounds.Height-1) * 2 / 3;

            Brush bg = new SolidBrush(col1);
            e.Graphics.FillRectangle(bg, e.Bounds.X, e.Bounds.Y, y, e.Bounds.Height-1);
            Brush dg = new SolidBrush(col2);
            e.Graphics.FillRectangle(dg, e.Bounds.X + (y+1), e.Bounds.Y, y, e.Bounds.Height-1);

            Rectangle rect = e.Bounds;
            rect.X += (y+1)*2;
            e.Graphics.DrawString(txt, e.Font, bs, rect);

            bs.Dispose();
            bg.Dispose();
            dg.Dispose();
        }
    }
}
