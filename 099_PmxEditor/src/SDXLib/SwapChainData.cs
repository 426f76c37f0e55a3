/*
 * Manages an extra Direct3D9 swap chain that presents into a given control, together with its back
 * buffer and a matching D24S8 depth-stencil surface. Create must run before drawing; it disposes
 * any earlier chain and can hook the control's Resize event. On resize, the present parameters
 * take the control's client size, the whole chain is rebuilt through ReCreate, and then the
 * Resized event is raised. m_regViewtMap records which controls already carry the handler so that
 * it is not attached twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

namespace SDXLib
{
    class SwapChainData : IDisposable
    {
        public Device Device { get; private set; }
        public SwapChain SwapChain { get; private set; }
        public PresentParameters PresentParameters { get; private set; }
        public Control View { get; private set; }
        public Surface BackBuffer { get; private set; }
        public Surface DepthStencil { get; private set; }
        public bool Enable { get; set; }
        public event EventHandler Resized;

        private Dictionary<Control, int> m_regViewtMap;

        public SwapChainData(Device d)
        {
            Device = d;
        }

        public void Create(PresentParameters pp, Control view, bool regEv = false)
        {
            // Dispose also unhooks the resize handler, so the regEv flag alone decides whether the
            // new chain listens for resizes.
            Dispose();

            SwapChain = new SwapChain(Device, pp);
            PresentParameters = pp;
            View = view;

            BackBuffer = SwapChain.GetBackBuffer(0);

            // Created apart from the swap chain, with the same size and multisample settings as
            // its back buffer, so the two can be bound together by SetDrawBuffer.
            DepthStencil = Surface.CreateDepthStencil(Device, pp.BackBufferWidth, pp.BackBufferHeight, Format.D24S8,
                                                            pp.Multisample, pp.MultisampleQuality, false);
            if (regEv)
                RegisterResizeEvent(true);
        }
        public void ReCreate(PresentParameters pp = null)
        {
            if (pp == null)
                pp = PresentParameters;

            // Read before Create because Create's Dispose removes the view from the map; this
            // carries the resize registration over to the rebuilt chain.
            bool reg = m_regViewtMap != null && m_regViewtMap.ContainsKey(View);
            Create(pp, View, reg);
        }

        /// <summary>
        /// リサイズイベント登録.
        /// </summary>
        /// <param name="reg">登録ならtrue</param>
        private void RegisterResizeEvent(bool reg)
        {
            if (reg)
            {
                if (m_regViewtMap == null)
                    m_regViewtMap = new Dictionary<Control, int>();

                if (m_regViewtMap.ContainsKey(View) == false)
                {
                    // 同じビューに二重にイベントハンドラを登録しないよう、登録済みのビューを記録している .
                    View.Resize += Event_Resize;

                    m_regViewtMap.Add(View, 0);
                }
            }
            else
            {
                if (m_regViewtMap == null)
                    return;

                if (m_regViewtMap.ContainsKey(View))
                {
                    View.Resize -= Event_Resize;

                    m_regViewtMap.Remove(View);
                    // The map is set back to null when empty, so ReCreate's null test treats "no
                    // registrations" the same as a map that was never created.
                    if (m_regViewtMap.Keys.Count <= 0)
                        m_regViewtMap = null;
                }
            }
        }

        private void Event_Resize(object sender, EventArgs e)
        {
            // PresentParameters is a reference type, so the new width and height are written into
            // the object already held and that same object is passed to ReCreate.
            PresentParameters pp = PresentParameters;
            pp.BackBufferWidth = View.ClientRectangle.Width;
            pp.BackBufferHeight = View.ClientRectangle.Height;
            ReCreate(pp);

            if (Resized != null)
                Resized(sender, e);
        }

        /// <summary>
        /// BackBuffer と DepthStencil を描画先に設定(バッファの準備専用)
        /// </summary>
        public void SetDrawBuffer()
        {
            // Binds only render target 0 and the depth surface; it does not present or clear.
            Device.SetRenderTarget(0, BackBuffer);
            Device.DepthStencilSurface = DepthStencil;
        }

        /// <summary>
        /// View のサイズを取得し、パラメータに反映
        /// </summary>
        public void UpdateParameters_ViewSize()
        {
            // Changes only the stored parameters; the chain keeps its old size until Create or
            // ReCreate runs with them.
            PresentParameters.BackBufferWidth = View.ClientRectangle.Width;
            PresentParameters.BackBufferHeight = View.ClientRectangle.Height;
        }

        public void Dispose()
        {
            // Unhooks the handler first, then frees the surfaces and finally the chain that owns
            // the back buffer. Device and View are left alive.
            RegisterResizeEvent(false);
            if (BackBuffer != null)
            {
                BackBuffer.Dispose();
                BackBuffer = null;
            }
            if (DepthStencil != null)
            {
                DepthStencil.Dispose();
                DepthStencil = null;
            }
            if (SwapChain != null)
            {
                SwapChain.Dispose();
                SwapChain = null;
            }
        }
    }
}
