// Stand-in for the outside library SlimDX (Direct3D: plain stand-in, nothing is rendered).
using System;
using System.Drawing;

namespace SlimDX.Direct3D9
{
    // An additional swap chain: its own back buffer of the size asked for; presenting does
    // nothing.
    public class SwapChain : IDisposable
    {
        private readonly Surface m_backBuffer;

        public SwapChain(Device device, PresentParameters presentParameters)
        {
            m_backBuffer = Surface.CreateRenderTarget(device, Math.Max(1, presentParameters.BackBufferWidth), Math.Max(1, presentParameters.BackBufferHeight),
                presentParameters.BackBufferFormat, presentParameters.Multisample, presentParameters.MultisampleQuality, false);
        }

        public Surface GetBackBuffer(int index)
        {
            return m_backBuffer;
        }

        public Result Present(Present flags, Rectangle sourceRectangle, Rectangle destinationRectangle, IntPtr windowOverride)
        {
            return ResultCode.Success;
        }

        public void Dispose() { }
    }
}
