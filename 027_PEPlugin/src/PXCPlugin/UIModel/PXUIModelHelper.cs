/*
 * Attaches interactive behaviour to an IPXUIModel through its event listener and drives text
 * rendered into a material texture. SetMouseOverColor swaps material colors between the A set
 * (restored on leave) and the B set (applied on enter), described by MaterialColorEvPara.
 * SetMouseDragMove shares a world matrix snapshot and a saved view cursor between its handlers, so
 * a drag moves the model relative to where it was at MouseDown. TextControl owns a bitmap and
 * font; the usual order is Clear, then DrawText, then UpdateTextImage, because drawing only
 * changes the bitmap until it is pushed to the model.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;

using PEPlugin;
using PEPlugin.SDX;
using PEPlugin.Pmx;
using PEPlugin.Vmd;
using PXCPlugin.Event;

namespace PXCPlugin.UIModel
{
    public static class PXUIModelHelper
    {
        /// <summary>
        /// Holds one material's colors: the A values are applied on mouse leave and the B values on
        /// mouse enter, and the Enable flags choose which channels are touched at all.
        /// </summary>
        public sealed class MaterialColorEvPara
        {
            public int MaterialIndex { get; set; }

            public bool EnableDiffuse { get; set; }
            public V4 DiffuseA{ get; set; }
            public V4 DiffuseB { get; set; }

            public bool EnableSpecular { get; set; }
            public V4 SpecularA { get; set; }
            public V4 SpecularB { get; set; }

            public bool EnableAmbient { get; set; }
            public V3 AmbientA { get; set; }
            public V3 AmbientB { get; set; }

            /// <summary>
            /// Starts from Clear, so every flag is false and every color has a defined value before
            /// any other constructor runs.
            /// </summary>
            public MaterialColorEvPara() { Clear(); }
            /// <summary>
            /// Enables diffuse only and stores the Clone() results rather than the caller's V4
            /// objects.
            /// </summary>
            public MaterialColorEvPara(int mx, V4 difA, V4 difB) : this()
            {
                this.MaterialIndex = mx;
                this.EnableDiffuse = true;
                this.DiffuseA = difA.Clone();
                this.DiffuseB = difB.Clone();
            }
            public MaterialColorEvPara(int mx, V4 difA, V4 difB, V3 ambA, V3 ambB) : this(mx, difA, difB)
            {
                this.EnableAmbient = true;
                this.AmbientA = ambA.Clone();
                this.AmbientB = ambB.Clone();
            }
            /// <summary>
            /// Reads the current material colors into both A and B, but leaves every Enable flag
            /// false, so nothing is applied until the caller enables a channel and changes B.
            /// </summary>
            public MaterialColorEvPara(int mx, IPXPmx pmx) : this()
            {
                this.MaterialIndex = mx;
                IPXMaterial mat = PmxLib.CP.SafeGet(pmx.Material, mx);
                // If the lookup yields null, the index is kept but all colors stay at the Clear
                // defaults.
                if (mat == null) return;

                this.DiffuseA = mat.Diffuse.Clone();
                this.DiffuseB = this.DiffuseA.Clone();
                this.AmbientA = mat.Ambient.Clone();
                this.AmbientB = this.AmbientA.Clone();
                // Packs specular RGB with Power in W; for example, specular (0.5, 0.5, 0.5) with
                // power 10 becomes (0.5, 0.5, 0.5, 10).
                this.SpecularA = new V4((Vector3)mat.Specular, mat.Power);
                this.SpecularB = this.SpecularA.Clone();
            }
            public void Clear()
            {
                // Diffuse and specular reset to black with W = 1, and ambient to a zero V3.
                this.MaterialIndex = 0;
                this.EnableDiffuse = false;
                this.DiffuseA = new V4(0, 0, 0, 1);
                this.DiffuseB = new V4(0, 0, 0, 1);
                this.EnableSpecular = false;
                this.SpecularA = new V4(0, 0, 0, 1);
                this.SpecularB = new V4(0, 0, 0, 1);
                this.EnableAmbient = false;
                this.AmbientA = new V3();
                this.AmbientB = new V3();
            }
        }
        public static void SetMouseOverColor(IPXUIModel uim, IPXUIModelEventListener listener, params MaterialColorEvPara[] para)
        {
            // The para array is captured, so changes to its elements after registration affect
            // later events.
            listener.MouseEnter += (object sender, PXEventArgs.UIModelMouse e) => {
                try
                {
                    foreach (MaterialColorEvPara mcep in para)
                    {
                        int mx = mcep.MaterialIndex;
                        // Channel 0 is paired with diffuse, 1 with specular and 2 with ambient;
                        // ambient is widened to a V4 with W = 1.
                        if (mcep.EnableDiffuse) uim.UpdateMaterialColor(mx, 0, mcep.DiffuseB);
                        if (mcep.EnableSpecular) uim.UpdateMaterialColor(mx, 1, mcep.SpecularB);
                        if (mcep.EnableAmbient) uim.UpdateMaterialColor(mx, 2, new V4(mcep.AmbientB, 1));
                    }
                    // Called once after all materials are updated, not once per material.
                    uim.UpdateTransform();
                }
                catch (Exception) { }
            };
            listener.MouseLeave += (object sender, PXEventArgs.UIModelMouse e) => {
                try
                {
                    foreach (MaterialColorEvPara mcep in para)
                    {
                        int mx = mcep.MaterialIndex;
                        if (mcep.EnableDiffuse) uim.UpdateMaterialColor(mx, 0, mcep.DiffuseA);
                        if (mcep.EnableSpecular) uim.UpdateMaterialColor(mx, 1, mcep.SpecularA);
                        if (mcep.EnableAmbient) uim.UpdateMaterialColor(mx, 2, new V4(mcep.AmbientA, 1));
                    }
                    uim.UpdateTransform();
                }
                catch (Exception) { }
            };
        }
        public static void SetMouseDragMove(IPXUIModel uim, IPXUIModelEventListener listener, IPXViewControl viewCtrl = null)
        {
            // Shared by the handlers below: stm is the world matrix at the start of the drag, and
            // vp is the view cursor to restore.
            M stm = new M();
            V3 vp = new V3();
            listener.MouseDown += (object sender, PXEventArgs.UIModelMouse e) => {
                try
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        // Only a left-button press takes the snapshot; the other handlers also
                        // ignore other buttons.
                        stm = uim.GetWorld();
                        if (viewCtrl != null)
                        {
                            vp = viewCtrl.VCursorPosition;
                            // Moves the view cursor to the model's translation (M41..M43) while
                            // the drag lasts.
                            viewCtrl.VCursorPosition = new V3(stm.M41, stm.M42, stm.M43);
                        }
                    }
                }
                catch (Exception) { }
            };
            listener.MouseDrag += (object sender, PXEventArgs.UIModelMouseDrag e) => {
                try
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        // Copies the snapshot so stm stays the drag origin: a start translation of
                        // (1, 0, 0) with VDrag (0.5, 0, 0) gives (1.5, 0, 0) on every event with
                        // that VDrag.
                        M _new = new M(stm);
                        _new.M41 += e.VDrag.X;
                        _new.M42 += e.VDrag.Y;
                        _new.M43 += e.VDrag.Z;
                        uim.SetWorld(_new);
                    }
                }
                catch (Exception) { }
            };
            // The cursor only needs restoring when a view control was given, so this handler is
            // registered only in that case.
            if (viewCtrl != null)
            {
                listener.MouseDragEnd += (object sender, PXEventArgs.UIModelMouseDrag e) => {
                    try
                    {
                        if (e.Button == MouseButtons.Left)
                        {
                            viewCtrl.VCursorPosition = vp;
                        }
                    }
                    catch (Exception) { }
                };
            }
        }
        public sealed class TextControl : IDisposable
        {
            public IPXUIModel UIModel { get; private set; }
            public int MaterialIndex { get; private set; }
            public Bitmap Image { get; private set; }
            public Color BackColor;
            public Color ForeColor;
            private Font m_font;
            public Font Font
            {
                get
                {
                    // Created on first read, so a control never assigned a font still draws with a
                    // default one.
                    if (m_font == null) m_font = new Font("MS UI Gothic", 10);
                    return m_font;
                }
                // Disposes the previous font; the control owns whichever font is assigned, and
                // Dispose releases it.
                set { if (m_font != null) m_font.Dispose(); m_font = value; }
            }

            public TextControl(IPXUIModel uim, int mx, Bitmap bmp)
            {
                this.UIModel = uim;
                this.MaterialIndex = mx;
                this.Image = bmp;
                this.BackColor = Color.White;
                this.ForeColor = Color.Black;
            }
            public void Clear()
            {
                using (Graphics g = Graphics.FromImage(this.Image))
                using (Brush back = new SolidBrush(this.BackColor))
                {
                    // Fills the whole bitmap with BackColor, erasing earlier text; the model
                    // texture does not change until UpdateTextImage runs.
                    g.FillRectangle(back, 0, 0, this.Image.Width, this.Image.Height);
                }
            }
            public void DrawText(string text, Brush br = null, Font f = null)
            {
                DrawText(text, new Point(0, 0), br, f);
            }
            public void DrawText(string text, Point pos, Brush br = null, Font f = null)
            {
                // The rectangle runs from pos to the bitmap's bottom-right corner; on a 256x64
                // image, pos (10, 5) gives (10, 5, 246, 59).
                Rectangle rect = new Rectangle(pos.X, pos.Y,
                    this.Image.Width - pos.X, this.Image.Height - pos.Y);
                DrawText(text, rect, br, f);
            }
            public void DrawText(string text, Rectangle rect, Brush br = null, Font f = null)
            {
                // A null font falls back to the Font property, which may create the default font.
                if (f == null) f = this.Font;
                bool flg = false;
                // A brush made here is disposed afterwards, but a brush passed in by the caller is
                // left for the caller to dispose.
                if (br == null) { br = new SolidBrush(this.ForeColor); flg = true; }
                using (Graphics g = Graphics.FromImage(this.Image))
                {
                    g.DrawString(text, f, br, rect);
                }
                if (flg) { br.Dispose(); br = null; }
            }
            public void UpdateTextImage()
            {
                // Pushes the current bitmap to the material; draws and clears are not visible on
                // the model until this is called.
                this.UIModel.UpdateBitmapTexture(this.MaterialIndex, this.Image);
            }
            #region IDisposable メンバ

            public void Dispose()
            {
                // Releases the font and bitmap but not the UIModel, which the control only
                // references.
                if (m_font != null) { m_font.Dispose(); m_font = null; }
                if (Image != null) { Image.Dispose(); Image = null; }
            }

            #endregion
        }
        public static TextControl CreateTextControl(IPXUIModel uim, int mx,
            int width, int height, Color backCol, Font f = null)
        {
            // The new bitmap is not filled with backCol here; call Clear first to paint the
            // background.
            Bitmap bmp = new Bitmap(width, height);
            // Registers the same bitmap that TextControl will draw into, so later UpdateTextImage
            // calls refresh this material.
            uim.SetBitmapTexture(mx, bmp, 1);
            TextControl htc = new TextControl(uim, mx, bmp);
            htc.BackColor = backCol;
            if (f != null) htc.Font = f;
            return htc;
        }
    }
}
