/*
 * Renders UI models into offscreen surfaces in flat per-material key colors, then reads back one
 * pixel to find which material key lies under a screen point. The constructor builds one render
 * target and depth surface per presentation parameter set of the D3DManager, and hooks the
 * manager's reset events so these surfaces are released before a device reset and rebuilt after
 * it. DrawUIModelEv expects an open scene, since it ends and restarts it.
 * GetMaterialKey_ScreenPoint then reads what that draw left in the matching target.
 * MaterialKeytoColor and ColorToMaterialKey pack a key into and out of three 8-bit color channels.
 */
using PmxEditor;
using PmxLib;
using SDXLib;
using SlimDX;
using SlimDX.Direct3D9;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace PmxViewForm
{
    internal class UIModelEventHelper : IDisposable
    {
        private D3DManager m_manager;

        /// <summary>
        /// Parallel arrays with one entry per presentation parameter set; both are indexed by
        /// MultiRenderTarget + 1.
        /// </summary>
        private Surface[] m_target;
        private Surface[] m_depth;

        public IDObject<uint> MaterialKeys { get; private set; }

        /// <summary>
        /// Disposes every surface and nulls its slot, so a repeated call skips surfaces already
        /// released.
        /// </summary>
        private void ReleaseBuffer()
        {
            if (this.m_target != null)
            {
                for (int i = 0; i < this.m_target.Length; i++)
                {
                    if (this.m_target[i] != null)
                    {
                        this.m_target[i].Dispose();
                        this.m_target[i] = null;
                    }
                }
            }
            if (this.m_depth != null)
            {
                for (int i = 0; i < this.m_depth.Length; i++)
                {
                    if (this.m_depth[i] != null)
                    {
                        this.m_depth[i].Dispose();
                        this.m_depth[i] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Each target matches the width, height and format of its back buffer, and gets a D24S8
        /// depth surface of the same size. The target is created lockable so
        /// GetMaterialKey_ScreenPoint can read pixels from it.
        /// </summary>
        private void UpdateBuffer()
        {
            this.ReleaseBuffer();

            Device device = this.m_manager.Direct3DDevice;

            PresentParameters[] presents = this.m_manager.EnumPresentParameters().ToArray();
            int count = presents.Length;

            this.m_target = new Surface[count];
            this.m_depth = new Surface[count];
            for (int i = 0; i < count; i++)
            {
                PresentParameters present = presents[i];
                this.m_target[i] = Surface.CreateRenderTarget(device, present.BackBufferWidth, present.BackBufferHeight, present.BackBufferFormat, MultisampleType.None, 0, true);
                this.m_depth[i] = Surface.CreateDepthStencil(device, present.BackBufferWidth, present.BackBufferHeight, Format.D24S8, MultisampleType.None, 0, false);
            }
        }

        public UIModelEventHelper(D3DManager manager)
        {
            this.m_manager = manager;
            this.MaterialKeys = new IDObject<uint>(16581375u);

            UpdateBuffer();

            // These surfaces must not exist during a device reset, so they are dropped on
            // ResetUnload and recreated on ResetLoad.
            this.m_manager.ResetUnload += this.Event_ResetUnload;
            this.m_manager.ResetLoad += this.Event_ResetLoad;

        }

        private void Event_ResetUnload(object sender, EventArgs e)
        {
            this.ReleaseBuffer();

        }

        private void Event_ResetLoad(object sender, EventArgs e)
        {
            this.UpdateBuffer();
        }

        public void DrawUIModelEv(IEnumerable<UIModelItem> items)
        {
            Device device = this.m_manager.Direct3DDevice;

            int index = this.m_manager.MultiRenderTarget + 1;

            RenderBuffer model_buf = this.m_manager.GetCurrentRenderBuffer();

            // StretchRectangle is called with the scene ended; the copy puts the main scene's
            // depth and stencil under the UI models.
            device.EndScene();

            device.StretchRectangle(model_buf.DepthStencil, this.m_depth[index], TextureFilter.None);

            device.BeginScene();

            this.m_manager.ChangeRenderTarget(this.m_target[index], this.m_depth[index]);
            device.SetRenderState(RenderState.StencilEnable, false);
            // The clear omits the stencil, so the copied stencil survives. Pixels where no UI
            // model draws keep NonEventMaterialColor, which picking reads as key 0.
            device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, new Color4(UIModelItem.NonEventMaterialColor), 1.0f, 0);
            device.SetRenderState(RenderState.StencilEnable, true);


            // With reference 0 and NotEqual, only pixels whose copied stencil value is nonzero
            // receive UI model colors.
            device.SetRenderState(RenderState.StencilRef, 0);
            device.SetRenderState(RenderState.StencilFunc, Compare.NotEqual);
            device.SetRenderState(RenderState.StencilPass, StencilCaps.Keep);

            // Blending and multisampling are turned off so key colors are written unmixed, then
            // restored to their prior values after the loop.
            bool blend_state = device.GetRenderState<bool>(RenderState.AlphaBlendEnable);
            device.SetRenderState(RenderState.AlphaBlendEnable, false);
            bool antialias_state = device.GetRenderState<bool>(RenderState.MultisampleAntialias);
            device.SetRenderState(RenderState.MultisampleAntialias, false);
            
            foreach (UIModelItem item in items)
            {
                if (item == null || !item.Visible || item.PmxModelEf == null) continue;

                // An item with Depth false ignores the z-test just for its own draw; ZEnable is
                // switched back on afterwards.
                if (!item.Depth)
                {
                    this.m_manager.Direct3DDevice.SetRenderState(RenderState.ZEnable, false);
                }

                // A TopMost item clears the depth buffer, so it draws over everything drawn before
                // it, including the copied scene depth.
                if (item.TopMost)
                {
                    device.Clear(ClearFlags.ZBuffer, 0, 1.0f, 0);
                }

                Vector4[] mc = item.GetMatreialColors();

                // Each material index mx is drawn in the item's event color, and the fixed-color
                // mode is switched off again after the draw.
                item.PmxModelEf.SetFixedColorMode(true, mx => mc[mx]);

                PmxModelEf.DrawParameter param = new PmxModelEf.DrawParameter() { EventExec = false };
                item.PmxModelEf.DrawEffect(param);

                item.PmxModelEf.SetFixedColorMode(false, null);

                if (!item.Depth)
                {
                    this.m_manager.Direct3DDevice.SetRenderState(RenderState.ZEnable, true);
                }
            }

            device.SetRenderState(RenderState.AlphaBlendEnable, blend_state);
            device.SetRenderState(RenderState.MultisampleAntialias, antialias_state);
            device.SetRenderState(RenderState.StencilEnable, false);

            this.m_manager.ResetRenderTarget(true, true, true);

        }

        /// <summary>
        /// Returns 0 for a negative point, a point outside the target, missing surfaces, or a pixel
        /// still holding NonEventMaterialColor.
        /// </summary>
        public uint GetMaterialKey_ScreenPoint(Point p)
        {
            
            if (this.m_target == null || p.X < 0 || p.Y < 0) return 0;

            int index = this.m_manager.MultiRenderTarget + 1;

            if (!this.m_target.InRange(index)) return 0;
            if (this.m_target[index].Description.Width <= p.X || this.m_target[index].Description.Height <= p.Y) return 0;

            // Locks a 1x1 rectangle and reads one 32-bit pixel, which Color4(int) converts to a
            // color.
            DataRectangle data = this.m_target[index].LockRectangle(new Rectangle(p, new Size(1,1)), LockFlags.None);
            int color = data.Data.ReadRange<int>(1)[0];

            this.m_target[index].UnlockRectangle();

            Vector4 vcolor = new Color4(color).ToVector4();

            if (vcolor == UIModelItem.NonEventMaterialColor)
            {
                return 0;
            }

            return ColorToMaterialKey(vcolor);
        }

        /// <summary>
        /// Splits the key into bytes: low byte to X, middle to Y, high to Z. For 0x010203: z = 1, y
        /// = 0x203 / 0x100 = 2, x = 3, giving (3/255, 2/255, 1/255, 1). Key 0 gives
        /// NonEventMaterialColor.
        /// </summary>
        public static Vector4 MaterialKeytoColor(uint id)
        {
            //３バイトカラーとして出力
            uint check = 0;
            uint z = id / 0x10000;
            check += z * 0x10000;
            uint y = (id - check) / 0x100;
            check += y * 0x100;
            uint x = id - check;

            return new Vector4(x / (float)0xff, y / (float)0xff, z / (float)0xff, 1);
        }

        /// <summary>
        /// Inverse of MaterialKeytoColor with rounding: 3/255 * 255 + 0.5 truncates to 3, so a
        /// channel read back as 8 bits returns its exact byte.
        /// </summary>
        public static uint ColorToMaterialKey(Vector4 col)
        {
            uint ix = (uint)(col.X * 0xff + 0.5f);
            uint iy = (uint)(col.Y * 0xff + 0.5f);
            uint iz = (uint)(col.Z * 0xff + 0.5f);
            return ix + iy * 0x100 + iz * 0x10000;
        }

        /// <summary>
        /// Detaches from the manager's reset events before releasing the surfaces, so a later reset
        /// no longer rebuilds them.
        /// </summary>
        public void Dispose()
        {
            if (this.MaterialKeys != null)
            {
                this.MaterialKeys.Clear();
                this.MaterialKeys = null;
            }
            
            this.m_manager.ResetUnload -= this.Event_ResetUnload;
            this.m_manager.ResetLoad -= this.Event_ResetLoad;

            this.ReleaseBuffer();
            
        }
    }

}
